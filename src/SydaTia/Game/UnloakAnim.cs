namespace SydaTia.Game
{
    /// <summary>
    /// World unlock animation slots: one animation per value below UnlockMaxValue.
    /// </summary>
    public enum UnloakAnim
    {
        UnlockDefaultValue = 0,
        UnlockMaxValue = 2,
    }
}
