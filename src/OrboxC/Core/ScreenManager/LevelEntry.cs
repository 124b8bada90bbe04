/*
 * Holds a level's number, score and lock state. New entries start locked.
 */
namespace OrboxC.Core.ScreenManager
{
    public class LevelEntry
    {
        public LevelEntry()
        {
            Locked = true;
        }

        public int Number { get; set; }

        public int Score { get; set; }

        public bool Locked { get; set; }
    }
}
