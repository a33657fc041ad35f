// Stand-in for DOTween (DG.Tweening): controls on a tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween where it is, OnComplete unfired; with complete, it first jumps to its end and fires it.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.m_IsActive)
            {
                return;
            }
            t.m_IsActive = false;
            Sequence sequence = t as Sequence;
            if (complete)
            {
                t.Complete();
                if (sequence != null)
                {
                    sequence.KillItems();
                }
                t.FireComplete();
            }
            else if (sequence != null)
            {
                sequence.KillItems();
            }
        }
    }
}
