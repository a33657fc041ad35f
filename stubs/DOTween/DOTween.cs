// Stand-in for DOTween (DG.Tweening): the static entry point.
namespace DG.Tweening
{
    /// <summary>
    /// Makes sequences.
    /// </summary>
    public static class DOTween
    {
        /// <summary>A new empty sequence; it starts on the next frame.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }
}
