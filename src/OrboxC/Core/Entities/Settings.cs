using System.Collections.Generic;
using System.Linq;

namespace OrboxC.Core.Entities
{
    /// <summary>
    /// The player's settings and progress, saved and loaded whole by Storage.
    /// </summary>
    public class Settings
    {
        public Settings()
        {
            Sound = true;
            Levels = new List<LevelSetting>();
        }

        public bool Sound { get; set; }

        /// <summary>
        /// One entry per level played to a win, holding its best score.
        /// </summary>
        public List<LevelSetting> Levels { get; set; }

        /// <summary>
        /// The entry of level n, counted from 1. A missing entry is made with Value 0.
        /// </summary>
        public LevelSetting this[int level]
        {
            get
            {
                var setting = Levels.FirstOrDefault(item => item.Level == level);
                if (setting == null)
                {
                    setting = new LevelSetting { Level = level };
                    Levels.Add(setting);
                }
                return setting;
            }
        }

        /// <summary>
        /// The highest open level: 1 for a new player, n + 1 once level n is won.
        /// </summary>
        public int LastLevel
        {
            get { return Levels.Count == 0 ? 1 : Levels.Max(item => item.Level) + 1; }
        }
    }

    public class LevelSetting
    {
        public int Level { get; set; }

        public int Value { get; set; }
    }
}
