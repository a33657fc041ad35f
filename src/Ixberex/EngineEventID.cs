namespace Ixberex
{
    /// <summary>
    /// Framework event ids on the EventSystem. They stay below 1000; the game's ids start above.
    /// </summary>
    public enum EngineEventID
    {
        /// <summary>Sent by the UI system whenever the set of open panels changes.</summary>
        OnPanelUpdate = 1,
        /// <summary>args[0] is the paused flag.</summary>
        OnApplicationPauseChange,
    }
}
