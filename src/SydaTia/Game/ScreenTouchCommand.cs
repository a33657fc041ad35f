/*
 * Guide step that finishes at the first EasyTouch touch start anywhere on screen.
 */
using HedgehogTeam.EasyTouch;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class ScreenTouchCommand : AbstractGuideCommand
    {
        public override void SetParam(object[] pv) { }

        protected override void OnStart()
        {
            EasyTouch.On_TouchStart += OnTouchStart;
        }

        /// <summary>
        /// Unsubscribing here stops later touches from calling FinishStep after the step has ended.
        /// </summary>
        protected override void OnFinish(bool forceClean)
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
        }

        private void OnTouchStart(Gesture ges)
        {
            Log.w("=======screen touched======");
            FinishStep();
        }
    }
}
