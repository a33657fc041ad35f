// Stand-in for DOTween (DG.Tweening): a sequence of tweens and intervals played one after another.
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>
    /// Plays its appended tweens and intervals in order. An empty sequence still runs its delay and completes,
    /// so it can serve as a timer.
    /// </summary>
    public sealed class Sequence : Tween
    {
        #region Fields
        private readonly List<Tween> m_Items = new List<Tween>();
        private readonly List<float> m_StartTimes = new List<float>();
        private readonly List<bool> m_Finished = new List<bool>();
        private float m_Length;
        #endregion

        internal Sequence()
        {
            TweenRunner.S.Add(this);
        }

        internal void AppendTween(Tween tween)
        {
            tween.m_IsNested = true;
            m_Items.Add(tween);
            m_StartTimes.Add(m_Length);
            m_Finished.Add(false);
            m_Length += tween.FullLength;
        }

        internal void AppendInterval(float interval)
        {
            m_Length += interval;
        }

        internal override float Duration
        {
            get { return m_Length; }
        }

        internal override void Startup()
        {
        }

        internal override void Goto(float loopTime, bool isEnd)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Finished[i])
                {
                    continue;
                }
                Tween item = m_Items[i];
                float itemTime = loopTime - m_StartTimes[i];
                if (!isEnd && itemTime < 0)
                {
                    break;
                }

                bool done;
                if (!item.m_IsActive || item.IsTargetDestroyed())
                {
                    m_Finished[i] = true;
                    continue;
                }
                if (isEnd)
                {
                    item.Complete();
                    done = true;
                }
                else
                {
                    done = item.Advance(itemTime - item.m_Time);
                }
                if (done)
                {
                    // In this stub, items marked finished are never reset, so if the sequence
                    // loops, its items play only in the first loop; DOTween replays a looping
                    // sequence's children every loop.
                    m_Finished[i] = true;
                    item.m_IsActive = false;
                    item.FireComplete();
                }
            }
        }

        internal void KillItems()
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                m_Items[i].m_IsActive = false;
            }
        }
    }
}
