using System;

namespace Ixberex
{
    /// <summary>
    /// Plain C# singleton: S makes the instance on first use and calls OnSingletonInit once.
    /// </summary>
    public abstract class TSingleton<T> where T : TSingleton<T>
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = (T)Activator.CreateInstance(typeof(T), true);
                    s_Instance.OnSingletonInit();
                }
                return s_Instance;
            }
        }

        public virtual void OnSingletonInit()
        {
        }
    }
}
