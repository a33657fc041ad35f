/*
 * Module that on awake sets the default button click sound from the constant table, then loads the
 * ResHolder loader synchronously.
 */
using SydaTia.Game;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class CommonResModule : AbstractModule
    {
        protected override void OnComAwake()
        {
            HolderCommonAudio();
            TSingleton<ResHolder>.S.loader.LoadSync();
        }

        private void HolderCommonAudio()
        {
            SoundButton.defaultClickSound = TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK, string.Empty);
        }
    }
}
