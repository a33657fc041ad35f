using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A module: a component that GameMgr.AddCom puts on the application root. OnComAwake runs
    /// when it is added.
    /// </summary>
    public abstract class AbstractModule : MonoBehaviour
    {
        private void Awake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }
}
