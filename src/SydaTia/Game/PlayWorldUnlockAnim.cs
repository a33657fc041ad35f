/*
 * Plays a Spine unlock animation chosen by a byte index into an inspector-filled name array. The
 * array is expected to hold one entry per UnloakAnim value below UnlockMaxValue.
 */
using UnityEngine;
using SydaTia.Game;
using Spine.Unity;
using Ixberex;
namespace SydaTia.Game
{
    public class PlayWorldUnlockAnim: PlaySkeletonAnimBase
    {
        [SpineAnimation]
        public string[] UnloakAnimcAnim;
        [SpineAnimation]
        public string AnimDefudfltName;
        public override void Awake()
        {
            base.Awake();
            // A size mismatch is only logged, and PlayAnimByByte still indexes the array as if
            // every slot existed.
            if(UnloakAnimcAnim.Length!=(int)UnloakAnim.UnlockMaxValue)
            {
                Log.e("UnloakAnimcAnim.Length  = "+ UnloakAnimcAnim.Length+ "   (int)UnloakAnim.UnlockMaxValue= "+ (int)UnloakAnim.UnlockMaxValue);
            }
        }
        public override void PlayAnimByByte(byte byteAnimType, bool isLoop)
        {
            // Only indices below UnlockMaxValue select their own slot. Any other value plays the
            // UnlockDefaultValue entry and is logged with its enum cast.
            if (byteAnimType< (byte)UnloakAnim.UnlockMaxValue&& byteAnimType>=0)
            {
                PlayAnimByName(UnloakAnimcAnim[byteAnimType], isLoop);
            }
            else
            {
                PlayAnimByName(UnloakAnimcAnim[(int)UnloakAnim.UnlockDefaultValue], isLoop);
                Log.e("byteAnimType ="+ byteAnimType + "   UnloakAnim= "+ (UnloakAnim)byteAnimType);
            }
        }
    }
}
