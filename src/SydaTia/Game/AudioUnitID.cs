/*
 * Two static int fields, each 0 until some other code assigns it.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class AudioUnitID
    {
        //background
        public static int MUSIC_BGID;
		public static int MUSIC_MONSTERBATTLE;
    }
}
