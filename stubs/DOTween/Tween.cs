// Stand-in for DOTween (DG.Tweening): the base of tweens and sequences.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A time-driven animation. It is driven by <see cref="TweenRunner"/> on the engine's frame loop: it begins
    /// on the frame after it was made (so its settings can still be chained), waits its delay, plays its loops,
    /// ends exactly at its end value and then calls OnComplete once. A killed tween stops where it is.
    /// </summary>
    public abstract class Tween
    {
        #region Fields
        internal object m_Target;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_IsRelative;
        internal TweenCallback m_OnComplete;

        /// <summary>False once completed or killed.</summary>
        internal bool m_IsActive = true;
        internal bool m_IsPlaying = true;
        /// <summary>True when a sequence plays it instead of the runner.</summary>
        internal bool m_IsNested;
        internal int m_CreatedFrame;

        /// <summary>Time played so far, delay included.</summary>
        internal float m_Time;
        private bool m_Started;
        #endregion

        protected Tween()
        {
            m_CreatedFrame = Time.frameCount;
        }

        /// <summary>Length of one loop, delay excluded.</summary>
        internal abstract float Duration { get; }

        /// <summary>Called once when the delay is over: start values are taken here.</summary>
        internal abstract void Startup();

        /// <summary>Puts the tween at the given time of its current loop.</summary>
        internal abstract void Goto(float loopTime, bool isEnd);

        /// <summary>Length of the whole tween, delay and loops included (infinite loops count once).</summary>
        internal float FullLength
        {
            get { return m_Delay + Duration * (m_Loops > 1 ? m_Loops : 1); }
        }

        internal bool IsTargetDestroyed()
        {
            Object obj = m_Target as Object;
            return !ReferenceEquals(obj, null) && obj == null;
        }

        /// <summary>Advances the tween; returns true when it has just reached its end.</summary>
        internal bool Advance(float deltaTime)
        {
            m_Time += deltaTime;
            if (m_Time < m_Delay)
            {
                return false;
            }
            EnsureStarted();

            float t = m_Time - m_Delay;
            float duration = Duration;
            if (m_Loops >= 0 && t >= duration * (m_Loops > 1 ? m_Loops : 1))
            {
                Goto(duration, true);
                return true;
            }
            Goto(duration > 0 ? t % duration : duration, false);
            return false;
        }

        /// <summary>Jumps to the end value (OnComplete is left to the caller).</summary>
        internal void Complete()
        {
            EnsureStarted();
            Goto(Duration, true);
        }

        internal void FireComplete()
        {
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
        }

        private void EnsureStarted()
        {
            if (!m_Started)
            {
                m_Started = true;
                Startup();
            }
        }
    }
}
