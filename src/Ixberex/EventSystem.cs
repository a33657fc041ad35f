using System;
using System.Collections.Generic;

namespace Ixberex
{
    public delegate void OnEvent(int key, params object[] param);

    /// <summary>
    /// The message bus. Keys are ints; enum keys go by their int value. Every handler registered
    /// for a key gets Send's arguments in order. Handlers may register or unregister while a send
    /// is running: that send goes on with the handlers it started with.
    /// </summary>
    public class EventSystem : TSingleton<EventSystem>
    {
        private Dictionary<int, List<OnEvent>> m_HandlerMap = new Dictionary<int, List<OnEvent>>();

        public void Register<T>(T key, OnEvent handler)
        {
            int id = ToId(key);
            List<OnEvent> handlers;
            if (!m_HandlerMap.TryGetValue(id, out handlers))
            {
                handlers = new List<OnEvent>();
                m_HandlerMap.Add(id, handlers);
            }
            handlers.Add(handler);
        }

        public void UnRegister<T>(T key, OnEvent handler)
        {
            List<OnEvent> handlers;
            if (m_HandlerMap.TryGetValue(ToId(key), out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void Send<T>(T key, params object[] args)
        {
            int id = ToId(key);
            List<OnEvent> handlers;
            if (!m_HandlerMap.TryGetValue(id, out handlers))
            {
                return;
            }

            OnEvent[] current = handlers.ToArray();
            for (int i = 0; i < current.Length; ++i)
            {
                current[i](id, args);
            }
        }

        private static int ToId<T>(T key)
        {
            return Convert.ToInt32(key);
        }
    }
}
