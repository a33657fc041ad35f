// Stand-in for DOTween (DG.Tweening): a tween of one value (position, scale, alpha, fill amount).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens one value of a target from the value it has when the tween starts to an end value
    /// (an offset from the start when SetRelative was called).
    /// </summary>
    public class Tweener : Tween
    {
        #region Fields
        private readonly float m_Duration;
        private Action m_Startup;
        private Action<float> m_Apply;
        #endregion

        private Tweener(object target, float duration)
        {
            m_Target = target;
            m_Duration = duration;
        }

        /// <summary>
        /// Makes a tween of the value reached by getter/setter and hands it to the runner.
        /// </summary>
        internal static Tweener Create<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            Tweener tweener = new Tweener(target, duration);
            T start = default(T);
            T end = endValue;
            tweener.m_Startup = () =>
            {
                start = getter();
                end = tweener.m_IsRelative ? add(start, endValue) : endValue;
            };
            tweener.m_Apply = position => setter(position >= 1f ? end : lerp(start, end, position));
            TweenRunner.S.Add(tweener);
            return tweener;
        }

        internal override float Duration
        {
            get { return m_Duration; }
        }

        internal override void Startup()
        {
            m_Startup();
        }

        internal override void Goto(float loopTime, bool isEnd)
        {
            if (isEnd || m_Duration <= 0)
            {
                m_Apply(1f);
                return;
            }
            float position = loopTime / m_Duration;
            if (m_Ease == Ease.OutQuad)
            {
                position = 1f - (1f - position) * (1f - position);
            }
            m_Apply(position);
        }
    }
}
