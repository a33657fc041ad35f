using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Runs the guides of the Guide and GuideStep tables, one at a time, lowest unfinished id
    /// first. A guide starts once all its triggers are ready; its steps then run in id order,
    /// each waiting for its own triggers and then running its commands until one of them ends
    /// the step. A guide is finished after its last step, and stays finished across restarts
    /// (PlayerPrefs). Triggers and commands are created by class name from the table cells,
    /// written "ClassName:param,param;OtherClass", and get the params as strings.
    /// </summary>
    public class GuideMgr : TMonoSingleton<GuideMgr>
    {
        #region Private
        /// <summary>
        /// PlayerPrefs key prefix of a guide's finished flag (1 once finished).
        /// </summary>
        private const string GUIDE_FINISH_KEY = "GuideFinish_";

        private static Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();

        private bool m_IsTracking;
        private TDGuide m_CurGuide;
        private List<TDGuideStep> m_StepList;
        private int m_StepIndex = -1;
        private List<ITrigger> m_TriggerList = new List<ITrigger>();
        private bool m_IsWaitingTrigger;
        private bool m_IsStartingTrigger;
        private List<AbstractGuideCommand> m_CommandList = new List<AbstractGuideCommand>();
        #endregion

        #region Public
        public bool IsGuideFinish(int guideId)
        {
            return PlayerPrefs.GetInt(GUIDE_FINISH_KEY + guideId, 0) == 1;
        }

        /// <summary>
        /// Begins running guides; later calls do nothing.
        /// </summary>
        public void StartGuideTrack()
        {
            if (m_IsTracking)
            {
                return;
            }
            m_IsTracking = true;
            TrackNextGuide();
        }

        /// <summary>
        /// A type of the game's assembly by simple or full name.
        /// </summary>
        public static Type GetTypeByName(string typeName)
        {
            Type type;
            if (!s_TypeCache.TryGetValue(typeName, out type))
            {
                foreach (Type t in typeof(GuideMgr).Assembly.GetTypes())
                {
                    if (t.Name == typeName || t.FullName == typeName)
                    {
                        type = t;
                        break;
                    }
                }
                s_TypeCache.Add(typeName, type);
            }
            return type;
        }
        #endregion

        #region Guide
        private void TrackNextGuide()
        {
            m_CurGuide = null;
            List<TDGuide> guideList = TDGuideTable.dataList;
            for (int i = 0; i < guideList.Count; i++)
            {
                if (!IsGuideFinish(guideList[i].id))
                {
                    m_CurGuide = guideList[i];
                    break;
                }
            }
            if (m_CurGuide == null)
            {
                Log.i("GuideMgr: every guide is finished");
                return;
            }

            m_StepList = TDGuideStepTable.GetGuideStepList(m_CurGuide.id);
            m_StepIndex = -1;
            Log.i("GuideMgr: waiting for guide " + m_CurGuide.id);
            WaitTriggers(m_CurGuide.trigger);
        }

        private void FinishGuide()
        {
            int guideId = m_CurGuide.id;
            PlayerPrefs.SetInt(GUIDE_FINISH_KEY + guideId, 1);
            PlayerPrefs.Save();
            Log.i("GuideMgr: guide finished " + guideId);
            TrackNextGuide();
        }
        #endregion

        #region Step
        private void StartStep(int stepIndex)
        {
            m_StepIndex = stepIndex;
            if (m_StepIndex >= m_StepList.Count)
            {
                FinishGuide();
                return;
            }
            WaitTriggers(m_StepList[m_StepIndex].trigger);
        }

        private void RunStep()
        {
            TDGuideStep step = m_StepList[m_StepIndex];
            Log.i("GuideMgr: run step " + step.id);
            foreach (KeyValuePair<string, object[]> entry in ParseCell(step.command))
            {
                AbstractGuideCommand command = (AbstractGuideCommand)CreateByName(entry.Key);
                command.SetParam(entry.Value);
                m_CommandList.Add(command);
            }

            List<AbstractGuideCommand> commandList = new List<AbstractGuideCommand>(m_CommandList);
            for (int i = 0; i < commandList.Count; i++)
            {
                // A command may end the step while the step is still starting its commands.
                if (!m_CommandList.Contains(commandList[i]))
                {
                    break;
                }
                commandList[i].Start(OnCommandFinishStep);
            }
        }

        /// <summary>
        /// Ends the step: the command that asked finishes normally, the others by force.
        /// </summary>
        private void OnCommandFinishStep(AbstractGuideCommand command)
        {
            List<AbstractGuideCommand> commandList = new List<AbstractGuideCommand>(m_CommandList);
            m_CommandList.Clear();
            for (int i = 0; i < commandList.Count; i++)
            {
                commandList[i].Finish(commandList[i] != command);
            }
            Log.i("GuideMgr: step finished " + m_StepList[m_StepIndex].id);
            StartStep(m_StepIndex + 1);
        }
        #endregion

        #region Trigger
        private void WaitTriggers(string cell)
        {
            m_IsWaitingTrigger = true;
            m_IsStartingTrigger = true;
            foreach (KeyValuePair<string, object[]> entry in ParseCell(cell))
            {
                ITrigger trigger = (ITrigger)CreateByName(entry.Key);
                trigger.SetParam(entry.Value);
                m_TriggerList.Add(trigger);
                trigger.Start(OnTriggerStateChange);
            }
            // The first check waits for a report or the next frame's poll, so what opens in the
            // rest of this frame (the main screen at start) is in place first, and the touch that
            // ended the last step is over before the next step clips the screen.
            m_IsStartingTrigger = false;
        }

        private void OnTriggerStateChange(bool isReady, ITrigger trigger)
        {
            if (isReady)
            {
                CheckTriggers();
            }
        }

        /// <summary>
        /// Polled every frame as well, since some triggers never call their listener.
        /// </summary>
        private void Update()
        {
            if (m_IsWaitingTrigger)
            {
                CheckTriggers();
            }
        }

        private void CheckTriggers()
        {
            if (!m_IsWaitingTrigger || m_IsStartingTrigger)
            {
                return;
            }
            for (int i = 0; i < m_TriggerList.Count; i++)
            {
                if (!m_TriggerList[i].isReady)
                {
                    return;
                }
            }

            m_IsWaitingTrigger = false;
            List<ITrigger> triggerList = new List<ITrigger>(m_TriggerList);
            m_TriggerList.Clear();
            for (int i = 0; i < triggerList.Count; i++)
            {
                triggerList[i].Stop();
            }

            if (m_StepIndex < 0)
            {
                Log.i("GuideMgr: guide start " + m_CurGuide.id);
                StartStep(0);
            }
            else
            {
                RunStep();
            }
        }
        #endregion

        #region Table cell
        /// <summary>
        /// "A:p1,p2;B" gives (A, [p1, p2]) and (B, []). An empty cell gives nothing.
        /// </summary>
        private static List<KeyValuePair<string, object[]>> ParseCell(string cell)
        {
            List<KeyValuePair<string, object[]>> result = new List<KeyValuePair<string, object[]>>();
            if (string.IsNullOrEmpty(cell))
            {
                return result;
            }
            foreach (string text in cell.Split(';'))
            {
                int colon = text.IndexOf(':');
                if (colon < 0)
                {
                    result.Add(new KeyValuePair<string, object[]>(text, new object[0]));
                    continue;
                }
                string[] parts = text.Substring(colon + 1).Split(',');
                object[] param = new object[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    param[i] = parts[i];
                }
                result.Add(new KeyValuePair<string, object[]>(text.Substring(0, colon), param));
            }
            return result;
        }

        private static object CreateByName(string typeName)
        {
            return Activator.CreateInstance(GetTypeByName(typeName), true);
        }
        #endregion
    }
}
