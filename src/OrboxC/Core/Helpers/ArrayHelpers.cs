/*
 * Adds LINQ-style extension methods to two-dimensional arrays. Where is the core: it walks the
 * first index outer and the second inner, skipping null cells. ForEach and OrderBy build on it
 * with an always-true predicate, so they also skip nulls. RemoveAll and Clear change the cells in
 * place and return the same array for chaining.
 */
using System.Collections.Generic;
using System.Linq;
using OrboxC.Core.Entities.GameModels;

namespace OrboxC.Core.Helpers
{
    public static class ArrayHelpers
    {
        public static T[,] ForEach<T>(this T[,] dimention, System.Action<T> action)
        {
            // ToList finishes walking the whole array before any action runs.
            dimention.Where(item=>true).ToList().ForEach(action);
            return dimention;
        }

        public static IEnumerable<T> OrderBy<T, TKey>(this T[,] dimention, System.Func<T, TKey> keySelector)
        {
            return dimention.Where(item => true).OrderBy(keySelector);
        }

        /// <summary>
        /// Lazy: the predicate runs only as the result is enumerated. In a 2x2 array with [0,1]
        /// null, it yields [0,0], [1,0] and [1,1] in that order.
        /// </summary>
        public static IEnumerable<T> Where<T>(this T[,] dimention, System.Func<T, bool> predicate)
        {
            for (var x = 0; x < dimention.GetLength(0); x++)
            {
                for (var y = 0; y < dimention.GetLength(1); y++)
                {
                    if(dimention[x,y] != null && predicate(dimention[x,y]))
                        yield return dimention[x,y]; 
                }
            }
        }

        /// <summary>
        /// Each matching cell is replaced by a Space built from the old figure, given that cell's
        /// indices and loaded. The cast back to T means T must be a type that a Space can be cast
        /// to, such as Figure.
        /// </summary>
        public static T[,] RemoveAll<T>(this T[,] dimention, System.Func<T, bool> predicate)where T:Figure
        {
            for (var x = 0; x < dimention.GetLength(0); x++)
            {
                for (var y = 0; y < dimention.GetLength(1); y++)
                {
                    if (dimention[x, y] != null && predicate(dimention[x, y]))
                    {
                        Figure f = new Space(dimention[x, y]);
                        f.ClientX = x;
                        f.ClientY = y;
                        f.Load();

                        dimention[x, y] = (T)f;
                    }
                }
            }
            return dimention;
        }

        /// <summary>
        /// Sets every non-null cell to the default of T, which is null for reference types.
        /// </summary>
        public static T[,] Clear<T>(this T[,] dimention)
        {
            for (var x = 0; x < dimention.GetLength(0); x++)
            {
                for (var y = 0; y < dimention.GetLength(1); y++)
                {
                    if (dimention[x, y] != null)
                    {
                        dimention[x, y] = default(T);
                    }
                }
            }
            return dimention;
        }
    }
}
