/*
 * Tints the world background sprite by the current game index. Awake publishes the instance as S,
 * and Start fills a list of three colors. When the InitFinishWhenSceneShow event arrives,
 * SetBgColor runs deferred through CallWithDelay; Init calls it directly.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class WorldBgController : EventObj
    {
        public static WorldBgController S = null;
        private List<Color> m_WorldBgColorList = new List<Color>();

        protected override void Awake()
        {
            base.Awake();
            S = this;
        }

        // Start is called before the first frame update
        void Start()
        {
            m_WorldBgColorList.Add(new Color(1f, 1f, 1f));
            m_WorldBgColorList.Add(new Color(148f / 255, 214f / 255, 192f / 255));
            m_WorldBgColorList.Add(new Color(170f / 255, 146f / 255, 195f / 255));
        }

        protected override void SetInterestEvent()
        {
            m_InterestEvents = new int[] { EventId.InitFinishWhenSceneShow };
        }

        public override void HandleEvent(int eventId, params object[] param)
        {
            base.HandleEvent(eventId, param);

            if (eventId == EventId.InitFinishWhenSceneShow)
            {
                this.CallWithDelay(() =>
                 {
                     SetBgColor();
                 });
            }
        }

        private void SetBgColor()
        {
            var areaUnlockData = GameDataMgr.S.GetAreaUnlockedData();
            // m_NewGameIndex is used as a 1-based index: 1 picks the first color (white) and 3 the
            // last, and any value outside 1..3 throws.
            GetComponent<SpriteRenderer>().color = m_WorldBgColorList[areaUnlockData.m_NewGameIndex - 1];
        }

        public void Init()
        {
            SetBgColor();
        }
    }
}
