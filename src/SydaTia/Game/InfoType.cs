namespace SydaTia.Game
{
    /// <summary>
    /// Player info panel titles; 0 is the player info itself.
    /// </summary>
    public enum InfoType
    {
        SHIP = 1,
        SET = 2,
    }
}
