// Stand-in for DOTween (DG.Tweening): chained settings of tweens and sequences.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>Adds a tween at the end of the sequence; the sequence plays it from then on.</summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendTween(t);
            return s;
        }

        /// <summary>Adds a wait at the end of the sequence.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AppendInterval(interval);
            return s;
        }

        /// <summary>Called once when the tween reaches its end (not when killed).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        /// <summary>Seconds to wait before the tween starts.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_Delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_Ease = ease;
            return t;
        }

        /// <summary>Number of times the tween plays, each from its start value; -1 = forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.m_Loops = loops;
            return t;
        }

        /// <summary>The end value becomes an offset from the value the target has when the tween starts.</summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.m_IsRelative = true;
            return t;
        }
    }
}
