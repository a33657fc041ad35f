/*
 * Gives a button press feedback by swapping between two scales on pointer down and up, but only
 * while its DOTween animation is not active. SetPop takes the unlocked and total harbor counts and
 * plays the tween when they match, unless the new game index already equals MaxWorldIndex. The
 * OnUnlockWorldBtnPop event, registered in Awake and removed in OnDestroy, sets the same state
 * from a bool argument or from the stored counts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Ixberex;

namespace SydaTia.Game
{
    public class NewGameBtnPop : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private Vector3 m_ClickDownScale = new Vector3(0.95f, 0.95f, 0.95f);
        [SerializeField] private Vector3 m_NormalScale = Vector3.one;
        [SerializeField] private DOTweenAnimation m_DOTweenAnimation;
        /// <summary>
        /// True while the tween plays; it blocks the press scaling, which also writes localScale.
        /// </summary>
        bool m_IsScaleChange;

        private int m_CurUnlockSum;
        private int m_AllHarborSum;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!m_IsScaleChange)
            {
                transform.localScale = m_ClickDownScale;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!m_IsScaleChange)
            {
                transform.localScale = m_NormalScale;
            }
        }

        public void SetPop(int curUnlockSum , int allHarborSum)
        {
            m_CurUnlockSum = curUnlockSum;
            m_AllHarborSum = allHarborSum;

            // With harbors still locked, the scale is reset before the tween is paused.
            if(m_CurUnlockSum != m_AllHarborSum)
            {
                transform.localScale = m_NormalScale;
            }
            SetPop(m_CurUnlockSum == m_AllHarborSum);

        }

        private void SetPop(bool isScaleChange)
        {
            if (isScaleChange)
            {
                // Even with every harbor unlocked, the tween stays paused once the new game index
                // has reached MaxWorldIndex.
                if (GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex == GameDataMgr.S.GetAreaUnlockedData().MaxWorldIndex)
                {
                    m_IsScaleChange = false;
                    m_DOTweenAnimation.DOPause();
                    return;
                }
                m_IsScaleChange = true;
                m_DOTweenAnimation.DOPlay();
            }
            else
            {
                m_IsScaleChange = false;
                m_DOTweenAnimation.DOPause();
            }
        }

        public void HandleEvent(int eventId, params object[] param)
        {
            EventID e = (EventID)eventId;
            switch (e)
            {
                case EventID.OnUnlockWorldBtnPop:
                    bool isScaleChange = false;
                    // A single argument must be a bool or the cast throws. Any other count
                    // compares the stored counts, which are both zero before SetPop first runs, so
                    // that comparison is then true.
                    if (param.Length == 1)
                    {
                        isScaleChange = (bool)param[0];
                    }
                    else
                    {
                        isScaleChange = m_CurUnlockSum == m_AllHarborSum;
                    }
                    SetPop(isScaleChange);
                    break;
                default:
                    Log.e("(EventID)eventId = " + (EventID)eventId);
                    break;
            }

        }

        private void Awake()
        {

            TSingleton<Ixberex.EventSystem>.S.Register<EventID>(EventID.OnUnlockWorldBtnPop, HandleEvent);
        }

        private void OnDestroy()
        {
            TSingleton<Ixberex.EventSystem>.S.UnRegister<EventID>(EventID.OnUnlockWorldBtnPop, HandleEvent);
        }
    }

}
