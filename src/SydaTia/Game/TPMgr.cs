/*
 * Init starts a timer that repeats every 60 real seconds, and each tick sends the online talent
 * points for that minute as an OnAddTPCount event.
 */
namespace SydaTia.Game
{
    using Ixberex;
    using UnityEngine;

    public class TPMgr : TSingleton<TPMgr>
    {
        public void Init()
        {
            StartAddOnlineTP();
        }

        void StartAddOnlineTP()
        {
            Timer.S.Post2Really(OnTimeReach, 60, -1);
        }

        void OnTimeReach(int count)
        {
            // The value is truncated to an int, and ticks with zero send nothing.
            int talentCount = (int)(GameDataMgr.S.GetTalentData().GetOnlineTPValuePerMinute());
            if(talentCount > 0)
            {
                EventSystem.S.Send(EventID.OnAddTPCount, talentCount);
            }
        }
    }
}
