/*
 * Holds the game's single set of levels, builds one Level per map at Init, and tracks which level
 * is active and the running total of stored best scores. The static Init must run before Current
 * is read. Switch takes a level's stored score out of TotalScore, and SetScore adds back the best
 * of the stored and new score. Next chains saving, scoring and advancing, then queues either the
 * next level screen or the completion screen on the screen manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OrboxC.Core.Components;
using OrboxC.Core.ScreenManager;
using OrboxC.Level;

namespace OrboxC.Core.Entities
{
    public class LevelCollection : IDisposable
    {
        private Settings _settings;
        private List<Level> levelList;

        private ScreenManager.ScreenManager _screenManager;
        private static LevelCollection instance;
        private Level activeLevel;

        /// <summary>
        /// Levels are created in map order, so a level's list position plus one is its 1-based
        /// number used with Settings.
        /// </summary>
        private LevelCollection(ScreenManager.ScreenManager screenManager, IList<Map> levelMaps)
        {
            levelList = new List<Level>();
            _screenManager = screenManager;
            foreach (var item in levelMaps)
            {
                var level = LevelFactory.Create(screenManager.Game, item);
                levelList.Add(level);
            }
            // TotalScore starts as the sum of every stored level score.
            TotalScore = Setting.Levels.Sum(a => a.Value);
        }

        public Settings Setting
        {
            get { return GameScreen.Settings; }
        }

        /// <summary>
        /// A second call replaces the existing instance without disposing it.
        /// </summary>
        public static void Init(ScreenManager.ScreenManager screenManager, List<Map> levelMaps)
        {
            if (levelMaps == null) throw new ArgumentNullException("levelMaps");
            instance = new LevelCollection(screenManager, levelMaps);
        }

        public static LevelCollection Current
        {
            get
            {
                if (instance == null) throw new Exception("Level maps does not loaded");
                return instance;
            }
        }


        /// <summary>
        /// The index is 1-based. The stored score is subtracted so SetScore can add the updated one
        /// back. For example, with a total of 200, a stored 50 and a new score of 70, Switch leaves
        /// 150 and SetScore gives 220.
        /// </summary>
        public void Switch(int index)
        {
            if (index - 1 < levelList.Count)
            {
                activeLevel = levelList[index - 1];
                var score = Setting.Levels.FirstOrDefault(a => a.Level == index);
                if (score != null) TotalScore -= score.Value;

            }
        }

        /// <summary>
        /// Entries are produced lazily, numbered from 1. A level without a stored setting shows
        /// score 0, and it is locked when its number exceeds LastLevel.
        /// </summary>
        public IEnumerable<LevelEntry> GetLevelState()
        {
            var i = 0;
            foreach (var item in levelList)
            {
                ++i;
                var score = 0;
                if (Setting.Levels.Count >= i)
                    score = Setting[i].Value;
                yield return new LevelEntry()
                {
                    Locked = Setting.LastLevel < i,
                    Number = i,
                    Score = score
                };
            }


        }

        public int Index
        {
            get { return levelList.IndexOf(ActiveLevel) + 1; }
        }

        /// <summary>
        /// Only a higher score overwrites the stored value before it is added back to TotalScore.
        /// </summary>
        public void SetScore()
        {
            var setting = Setting[Number];
            if (setting.Value < ActiveLevel.Score)
            {
                setting.Value = ActiveLevel.Score;
            }
            TotalScore += setting.Value;
            ActiveLevel.Restart();
        }


        /// <summary>
        /// Settings are saved before SetScore updates the stored value.
        /// </summary>
        public void Next()
        {
            SaveSettings();
            SetScore();
            ActiveLevel.ExitScreen();
            // With 3 levels and the second active, index becomes 2, so Switch(3) activates the
            // third level. With the third active, index wraps to 0, the first level becomes active
            // and the completion screen is queued instead.
            var index = levelList.IndexOf(ActiveLevel) + 1;
            index = index >= levelList.Count ? 0 : index;
            activeLevel = levelList[(index >= levelList.Count) ? 0 : index];
            if (index > 0)
            {
                Switch(index + 1);
                _screenManager.AddScreen(ActiveLevel);
            }
            else


                _screenManager.AddScreen(new GameCompleteScreen());



        }

        public int TotalScore { get; private set; }

        public int Count
        {
            get { return levelList.Count; }
        }

        public bool IsLastLevel
        {
            get { return Number == levelList.Count; }
        }

        public bool IsEven
        {
            get { return Number % 2 == 0; }
        }

        public int Number
        {
            get { return levelList.IndexOf(ActiveLevel) + 1; }
        }

        public Level ActiveLevel
        {
            // When nothing is selected, the first level is used, or null if the list is empty.
            get { return activeLevel ?? (activeLevel = levelList.FirstOrDefault()); }
        }

        public void SaveSettings()
        {
            Storage.Instance.Save(Setting);
        }

        /// <summary>
        /// Saving and disposing the levels happen only on an explicit Dispose call, and the
        /// finalizer path does nothing.
        /// </summary>
        void Dispose(bool flag)
        {
            if (flag)
            {
                Storage.Instance.Save(Setting);
                levelList.ForEach(item => item.Dispose());
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~LevelCollection()
        {
            Dispose(false);
        }
    }
}
