namespace SydaTia.Game
{
    /// <summary>
    /// Skeleton animation slots, sent as bytes: attacks start at 4 and flees at 7.
    /// </summary>
    public enum AnimType : byte
    {
        Anim1 = 1,
        Anim2 = 2,
        Anim3 = 3,
        Anim1_1 = 4,
        Anim1_2 = 5,
        Anim1_3 = 6,
        Anim2_1 = 7,
        Anim2_2 = 8,
        Anim2_3 = 9,
    }
}
