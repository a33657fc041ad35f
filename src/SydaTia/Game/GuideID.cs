namespace SydaTia.Game
{
    /// <summary>
    /// Guide table ids the code checks by name.
    /// </summary>
    public enum GuideID
    {
        GuideSevenFingerBreak = 7,
    }
}
