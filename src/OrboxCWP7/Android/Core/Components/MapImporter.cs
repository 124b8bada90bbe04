/*
 * Android level loader that reads maps and the level list from the app's bundled assets, so the
 * ContentManager arguments go unused. Load reads every line of a level file, takes the goal from
 * the first line and splits the rest into rows of cell strings. It then fills a Map sized to the
 * widest row. LoadLevels collects the file names listed in the XML header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using OrboxB.Core.Components;
using System.IO;
using Microsoft.Xna.Framework.Content;
using OrboxC.Level;

namespace OrboxCWP7.Android.Core.Components
{
    public class MapImporter : IMapImporter
    {
        /// <summary>
        /// Reads Content/levels/{file}.dat. The first line holds the goal between one leading and
        /// one trailing character, e.g. "[3]" gives 3. Each following line is a row of
        /// space-separated cells.
        /// </summary>
        public Map Load(string file, ContentManager content)
        {
            using (Stream stream = Microsoft.Xna.Framework.Game.Activity.Assets.Open(string.Format("Content/levels/{0}.dat", file)))
                using (var reader = new StreamReader(stream))
                {
                    var lines = new List<string>();
                    while (!reader.EndOfStream)
                    {
                        lines.Add(reader.ReadLine());
                    }

                    // Skips the goal line; every later line becomes one row, and a blank line
                    // still counts as a row with no cells.
                    var rows = ParseLines(lines.Skip(1).ToArray());

                    int goal = int.Parse(lines.First().Substring(1, lines.First().Length - 2));


                    // Width is the longest row and height is the row count, e.g. rows of 3 and 5
                    // cells give a map 5 wide and 2 high; at least one row is needed or Max
                    // throws.
                    Map map = new Map(rows.Max(item => item.Length), rows.Count, goal);
                    for (int i = 0; i < rows.Count; i++)
                    {
                        string[] value = rows[i];
                        for (int j = 0; j < value.Length; j++)
                        {
                            // The column index comes first, then the row index; shorter rows leave
                            // their trailing cells unfilled.
                            map.Add(j, i, value[j]);
                        }
                    }

                    return map;
                }
        }

        public Levels LoadLevels(ContentManager content)
        {
            using (Stream stream = Microsoft.Xna.Framework.Game.Activity.Assets.Open("Content/levels/header.xml"))
            {
                var doc = XElement.Load(stream);
                Levels levels = new Levels { Files = new List<string>() };
                // Only Item elements under Asset/Files of the root are read, and they are added in
                // document order.
                foreach (var item in doc.XPathSelectElements("./Asset/Files/Item"))
                {
                    levels.Files.Add(item.Value);
                }
                return levels;
            }
        }

        IList<string[]> ParseLines(string[] lines)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string line in lines)
            {
                // RemoveEmptyEntries makes runs of spaces act as a single separator and drops
                // leading and trailing spaces.
                rows.Add(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return rows;
        }
    }
}
