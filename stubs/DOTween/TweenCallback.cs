// Stand-in for DOTween (DG.Tweening): the callback delegate of tweens.
namespace DG.Tweening
{
    /// <summary>
    /// Called by a tween, e.g. when it completes.
    /// </summary>
    public delegate void TweenCallback();
}
