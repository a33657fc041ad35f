namespace SydaTia.Game
{
    /// <summary>
    /// The worlds by their 1-based index.
    /// </summary>
    public enum WorldType
    {
        Tropical = 1,
        Antarctic = 2,
        Arctic = 3,
    }
}
