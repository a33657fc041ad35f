using System;

namespace Ixberex
{
    /// <summary>
    /// A start condition of a guide or of a guide step. GuideMgr creates it by class name from the
    /// guide tables, hands it the cell's parameters, starts it, and polls isReady as well as
    /// hearing the listener, since some triggers never call it.
    /// </summary>
    public interface ITrigger
    {
        bool isReady { get; }

        void SetParam(object[] param);

        /// <summary>
        /// Begins watching; the trigger may report its state through the listener.
        /// </summary>
        void Start(Action<bool, ITrigger> listener);

        /// <summary>
        /// Stops watching and drops the listener.
        /// </summary>
        void Stop();
    }
}
