/*
 * Builds the level list from the importer's file names. Names holding "$" register instruction
 * screens, the rest load as maps, and trial mode stops after 15 map entries.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using OrboxB.Core.Components;
using OrboxC.Core.Components;
using OrboxC.Core.Entities;
using OrboxC.Level;
using OrboxCWP7.Android.Core.Components;

namespace OrboxC.Core.Components
{
    public static class MapReader
    {
         public static IMapImporter MapImporter = new OrboxCWP7.Android.Core.Components.MapImporter();

        public static List<Map> Load(ContentManager content)
        {
            var levels = MapImporter.LoadLevels(content);
            // Cleared before the null check, so an empty import still leaves no stale screens.
            InstructionLevelScreen.Screens = new Dictionary<int, string>();

            var maps = new List<Map>();
            if(levels == null)
                return maps;

            int maxLevelCount = 0;
            foreach (string file in levels.Files)
            {
                if(file.Contains("$"))
                {
                    // Keyed by the count of maps loaded so far, which is the index of the next map
                    // that loads; with files "$intro", "a", Screens[0] becomes "intro".
                    InstructionLevelScreen.Screens[maps.Count] = file.Replace("$", "");
                    continue;
                }

                var map = MapImporter.Load(file, content);
                if(map != null)
                    maps.Add(map);
                maxLevelCount++;
                if (ScreenManager.GameScreen.IsTrial && maxLevelCount >= 15)
                    break;
            }

            return maps;
        }
    }
}
