using System;
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Guide step driven by events: it waits for any of the events it names, hands it to
    /// HandleEvent, then ends the step.
    /// Parameters: the event enum's type name, then one or more of its member names.
    /// </summary>
    public class EventCommand : AbstractGuideCommand
    {
        private List<int> m_EventList = new List<int>();

        public override void SetParam(object[] param)
        {
            Type enumType = GuideMgr.GetTypeByName((string)param[0]);
            for (int i = 1; i < param.Length; i++)
            {
                m_EventList.Add((int)Enum.Parse(enumType, (string)param[i]));
            }
        }

        protected override void OnStart()
        {
            for (int i = 0; i < m_EventList.Count; i++)
            {
                TSingleton<EventSystem>.S.Register(m_EventList[i], OnEvent);
            }
        }

        protected override void OnFinish(bool forceClean)
        {
            for (int i = 0; i < m_EventList.Count; i++)
            {
                TSingleton<EventSystem>.S.UnRegister(m_EventList[i], OnEvent);
            }
        }

        protected virtual void HandleEvent(int key, params object[] param)
        {
        }

        private void OnEvent(int key, params object[] param)
        {
            HandleEvent(key, param);
            FinishStep();
        }
    }
}
