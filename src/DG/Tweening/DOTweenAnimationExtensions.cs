/*
 * Extension method that tests whether a component is an instance of T, including subclasses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        // 判断自身或者继承自T类型的组件
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            return t is T;
        }
    }
}
