// Stand-in for DOTween (DG.Tweening): tween shortcuts on UI components.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, DOFillAmount here doesn't clamp endValue to 0–1.
    /// </summary>
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return ShortcutExtensions.TweenFloat(target, () => target.color.a, a =>
            {
                Color color = target.color;
                color.a = a;
                target.color = color;
            }, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.TweenFloat(target, () => target.fillAmount, v => target.fillAmount = v,
                endValue, duration);
        }
    }
}
