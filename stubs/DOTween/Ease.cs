// Stand-in for DOTween (DG.Tweening): ease types. Only linear and the default ease are kept.
namespace DG.Tweening
{
    /// <summary>
    /// How a tween moves from its start to its end value.
    /// </summary>
    public enum Ease
    {
        Linear,
        /// <summary>Starts fast, slows down at the end (the default of every tween).</summary>
        OutQuad,
    }
}
