/*
 * Colours the talent bars: white when the depended talent is not locked and black when it is. Init
 * reads button states from TalentBtnMgr, so it must run after those buttons are initialised. After
 * that, only the OnTalentUnlocked event changes bars, and it only turns them white.
 */
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class TalentBarMgr : EventObj
    {
        public List<TalentBar> m_TalentBarList = new List<TalentBar> ();

        public void Init ()
        {
            InitTalentBar ();
        }

        protected override void SetInterestEvent()
        {
            m_InterestEvents = new int[] { (int)EventID.OnTalentUnlocked };
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            base.HandleEvent(eventId, param);

            if(eventId == (int)EventID.OnTalentUnlocked)
            {
                // Expects exactly one argument, the talent type as a boxed int; anything else is
                // logged and ignored.
                if(param == null || param.Length != 1)
                {
                    Log.e("Handle msg : OnTalentUnlocked, but param error");
                    return;
                }
                int talent = (int)param[0];
                RefreshTalentBarWhenUnlocked(talent);
            }
        }

        /// <summary>
        /// 初始刷新进度条
        /// </summary>
        private void InitTalentBar ()
        {
            List<TalentBtn> allBtnList = TMonoSingleton<TalentBtnMgr>.S.m_TalentBtnList;
            // Every button is checked against every bar, and several bars may depend on the same
            // type.
            foreach (TalentBtn btn in allBtnList)
            {
                foreach (TalentBar bar in m_TalentBarList)
                {
                    if (bar.m_DependedTalentType == btn.m_TalentType)
                    {
                        if (btn.BtnCurState != TalentBtn.BtnState.Locked)
                        {
                            bar.ShowWhiteBar ();
                        }
                        else
                        {
                            bar.ShowBlackBar ();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 天赋解锁刷新进度条
        /// </summary>
        private void RefreshTalentBarWhenUnlocked (int talentId)
        {
            // All bars whose depended type equals the sent id turn white.
            foreach (TalentBar bar in m_TalentBarList)
            {
                if(bar.m_DependedTalentType == (TalentData.TalentType)talentId)
                {
                    bar.ShowWhiteBar ();
                }
            }
        }
    }
}
