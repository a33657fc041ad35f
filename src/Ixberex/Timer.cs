using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Calls back after an interval, on real (unscaled) or scaled time. The callback gets the
    /// number of ticks so far. repeatCount is how many times it fires (0: never); -1 repeats
    /// until Cancel. Left out, it fires once.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public int repeatCount;
            public bool isScaled;
            public float nextTime;
            public int tickCount;
            public bool isCancelled;
        }

        private int m_NextId = 1;
        private float m_CurrentScaleTime;
        private float m_CurrentUnScaleTime;
        private List<TimerItem> m_ItemList = new List<TimerItem>();

        #region Public

        /// <summary>
        /// Seconds on the scaled clock; it stands still while the time scale is zero.
        /// </summary>
        public float currentScaleTime
        {
            get { return m_CurrentScaleTime; }
        }

        public int Post2Really(Action<int> callback, float interval, int repeatCount = 1)
        {
            return Post(callback, interval, repeatCount, false);
        }

        public int Post2Scale(Action<int> callback, float interval, int repeatCount = 1)
        {
            return Post(callback, interval, repeatCount, true);
        }

        /// <summary>
        /// Unknown, finished or already cancelled ids are ignored.
        /// </summary>
        public void Cancel(int timerId)
        {
            for (int i = 0; i < m_ItemList.Count; ++i)
            {
                if (m_ItemList[i].id == timerId)
                {
                    m_ItemList[i].isCancelled = true;
                    m_ItemList.RemoveAt(i);
                    return;
                }
            }
        }

        #endregion

        #region Private

        private int Post(Action<int> callback, float interval, int repeatCount, bool isScaled)
        {
            TimerItem item = new TimerItem();
            item.id = m_NextId++;
            item.callback = callback;
            item.interval = interval;
            item.repeatCount = repeatCount;
            item.isScaled = isScaled;
            item.nextTime = (isScaled ? m_CurrentScaleTime : m_CurrentUnScaleTime) + interval;
            m_ItemList.Add(item);
            return item.id;
        }

        private void Update()
        {
            m_CurrentScaleTime += Time.deltaTime;
            m_CurrentUnScaleTime += Time.unscaledDeltaTime;

            // Timers posted or cancelled by a callback take effect from the next item on.
            TimerItem[] items = m_ItemList.ToArray();
            for (int i = 0; i < items.Length; ++i)
            {
                TimerItem item = items[i];
                float now = item.isScaled ? m_CurrentScaleTime : m_CurrentUnScaleTime;
                while (!item.isCancelled && now >= item.nextTime)
                {
                    if (item.repeatCount >= 0 && item.tickCount >= item.repeatCount)
                    {
                        Cancel(item.id);
                        break;
                    }
                    item.tickCount++;
                    item.nextTime += item.interval;
                    if (item.repeatCount >= 0 && item.tickCount >= item.repeatCount)
                    {
                        Cancel(item.id);
                    }
                    item.callback(item.tickCount);
                }
            }
        }

        #endregion
    }
}
