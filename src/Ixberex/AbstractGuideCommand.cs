using System;

namespace Ixberex
{
    /// <summary>
    /// An action run during a guide step. GuideMgr creates it by class name from the GuideStep
    /// table and hands it the cell's parameters. All commands of a step start together; the first
    /// one to call FinishStep ends the step, and every command of the step then gets OnFinish,
    /// with forceClean true for those that did not finish it themselves.
    /// Derives from UnityEngine.Object so commands can use its statics (FindObjectOfType).
    /// </summary>
    public abstract class AbstractGuideCommand : UnityEngine.Object
    {
        private Action<AbstractGuideCommand> m_Listener;
        private bool m_IsRunning;

        public abstract void SetParam(object[] param);

        public void Start(Action<AbstractGuideCommand> listener)
        {
            m_Listener = listener;
            m_IsRunning = true;
            OnStart();
        }

        /// <summary>
        /// Ends the command once; later calls do nothing.
        /// </summary>
        public void Finish(bool forceClean)
        {
            if (!m_IsRunning)
            {
                return;
            }
            m_IsRunning = false;
            m_Listener = null;
            OnFinish(forceClean);
        }

        /// <summary>
        /// Ends the step this command runs in. Does nothing once the command has finished.
        /// </summary>
        protected void FinishStep()
        {
            if (m_Listener == null)
            {
                return;
            }
            m_Listener.Invoke(this);
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnFinish(bool forceClean)
        {
        }
    }
}
