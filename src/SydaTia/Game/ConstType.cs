namespace SydaTia.Game
{
    /// <summary>
    /// Keys of the const table; each member name is a row key holding a sound clip name.
    /// </summary>
    public enum ConstType
    {
        SOUND_BUTTONCLICK,
        SOUND_TABSWITCH,
        SOUND_WARNING,
        SOUND_PLAYERLEVELUP,
        SOUND_UNLOCKNSHIP,
        SOUND_UNLOCKLAND,
        SOUND_HIT,
        SOUND_MONSTERHURT,
        SOUND_MONSTERFLEE,
        SOUND_MONSTERAPPEAR,
        SOUND_EARNGOLDSINGLE,
        SOUND_PUTBOATONSEA,
        SOUND_RECYCLESHIP,
        MUSIC_MONSTERBATTLE,
    }
}
