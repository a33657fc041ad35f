namespace SydaTia.Game
{
    /// <summary>
    /// Ship tip kinds, sent as a byte: 0 when the world holds no more ships, 1 when the merge
    /// slots are full.
    /// </summary>
    public enum TipsType : byte
    {
        ShipFullScroll = 0,
        ShipFullContain = 1,
    }
}
