namespace OrboxC.Core.ScreenManager
{
    /// <summary>
    /// Where a screen is in its fade: coming on, shown, going off, or not drawn.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
}
