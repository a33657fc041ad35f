using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// MonoBehaviour singleton: S finds an active object carrying T, or else makes a GameObject
    /// named T with T added. OnSingletonInit runs once, when S first takes the instance.
    /// </summary>
    public abstract class TMonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                // A destroyed instance compares equal to null, so it is looked up again.
                if (s_Instance == null)
                {
                    s_Instance = Object.FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }

                    TMonoSingleton<T> singleton = s_Instance as TMonoSingleton<T>;
                    if (singleton != null)
                    {
                        singleton.OnSingletonInit();
                    }
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
