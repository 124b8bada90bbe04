/*
 * Movement directions, with Over as a fifth case; the values run from 0 to 4.
 */
namespace OrboxC.Core.Entities.GameModels.Redirects
{
    public enum Direction
    {
        Left,
        Right,
        Up,
        Down,
        Over
    }
}
