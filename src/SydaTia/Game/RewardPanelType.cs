namespace SydaTia.Game
{
    /// <summary>
    /// Sent as a byte to the reward panel, which reads it as the chest kind (0 = small).
    /// </summary>
    public enum RewardPanelType : byte
    {
        TreasureBox = 0,
    }
}
