namespace Ixberex
{
    /// <summary>
    /// The framework's own panel ids. Values stay below 100, clear of the game's UIID values.
    /// </summary>
    public enum EngineUI
    {
        MaskPanel = 1,
    }
}
