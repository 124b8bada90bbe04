namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// Loading while the level maps load, then Active.
    /// </summary>
    public enum GameState
    {
        Loading,
        Active
    }
}
