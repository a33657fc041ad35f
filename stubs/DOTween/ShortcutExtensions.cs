// Stand-in for DOTween (DG.Tweening): tween shortcuts on engine components.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// DO* shortcuts: each makes a tween whose target is the component it is called on.
    /// </summary>
    public static class ShortcutExtensions
    {
        #region Transform
        /// <summary>
        /// Unlike DOTween's DOMove, this stub's DOMove takes no snapping argument.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenVector3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenVector3(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }

        /// <summary>
        /// DOTween's DOLocalMoveX and DOLocalMoveY also accept a snapping argument, which these
        /// stub versions lack.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return TweenFloat(target, () => target.localPosition.x, x =>
            {
                Vector3 position = target.localPosition;
                position.x = x;
                target.localPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return TweenFloat(target, () => target.localPosition.y, y =>
            {
                Vector3 position = target.localPosition;
                position.y = y;
                target.localPosition = position;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenVector3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>Scales all three axes to the same value.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }
        #endregion

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return TweenFloat(target, () => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration);
        }

        /// <summary>
        /// Kills the running tweens whose target is this component; complete = they first jump to their end and
        /// fire OnComplete. Returns how many were killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            TweenRunner runner = TweenRunner.Current;
            return runner == null ? 0 : runner.Kill(target, complete);
        }

        #region Helpers
        internal static Tweener TweenFloat(object target, System.Func<float> getter, System.Action<float> setter,
            float endValue, float duration)
        {
            return Tweener.Create(target, getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        private static Tweener TweenVector3(object target, System.Func<Vector3> getter, System.Action<Vector3> setter,
            Vector3 endValue, float duration)
        {
            return Tweener.Create(target, getter, setter, endValue, duration,
                (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
        #endregion
    }
}
