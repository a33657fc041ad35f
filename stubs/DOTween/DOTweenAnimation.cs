// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): a tween set up in the editor.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// A scale pulse of its own transform set up in the editor (a view may set the fields): on DOPlay it
    /// scales to endValueV3 in duration seconds, looping loops times (-1 = forever); DOPause holds it.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        #region Fields
        public float duration = 1f;
        public Vector3 endValueV3 = Vector3.one;
        public int loops = -1;
        private Tween m_Tween;
        #endregion

        public void DOPlay()
        {
            if (m_Tween == null || !m_Tween.m_IsActive)
            {
                m_Tween = transform.DOScale(endValueV3, duration).SetLoops(loops);
            }
            m_Tween.m_IsPlaying = true;
        }

        public void DOPause()
        {
            if (m_Tween != null)
            {
                m_Tween.m_IsPlaying = false;
            }
        }
    }
}
