/*
 * Animates a pooled reward number. SetCoinRewardSum resets position, scale and rotation, and sets
 * the text and a font size that depends on boosting. DigitJump then grows it to a random scale of
 * 1 to 1.5 while moving it up 0.7 to 1 units over 0.3 s. When that move ends, SetAlpha fades the
 * text out over 0.8 s and the object is handed back to UILoader.
 */
using Ixberex;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class CoinReward : MonoBehaviour
    {
        [SerializeField]
        RectTransform m_RectTrsSelf;
        [SerializeField]
        Text m_TxtSum;

        float m_ChangeTime = 0.3f;
        float m_HideTime = 0.8f;
        Vector3 m_V3ChangePos = Vector3.zero;
        float m_EndScale;

        public void SetCoinRewardSum(Vector3 pos, long rewardSum)
        {
            if (GameDataMgr.S.GetPlayerInfoData().IsBoosting())
            {
                m_TxtSum.fontSize = 60;
            }
            else
            {
                m_TxtSum.fontSize = 40;
            }
            m_RectTrsSelf.localPosition = pos;
            m_RectTrsSelf.localScale = Vector3.zero;
            m_RectTrsSelf.localEulerAngles = Vector3.zero;
            m_TxtSum.text = "+" + TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(rewardSum);
            // The text must be made opaque again because the object is reused after fading to zero
            // alpha.
            m_TxtSum.DOFade(1, 0.01f);
            DigitJump();
        }

        void DigitJump()
        {
            m_EndScale = Random.Range(1f, 1.5f);
            m_V3ChangePos = new Vector3(0, Random.Range(0.7f, 1f), 0);
            m_RectTrsSelf.DOScale(m_EndScale, m_ChangeTime);
            m_RectTrsSelf.DOMove(m_RectTrsSelf.position + m_V3ChangePos, m_ChangeTime).OnComplete(() =>
            {
                SetAlpha();
            });
        }

        void SetAlpha()
        {
            m_TxtSum.DOKill();
            m_TxtSum.DOFade(0, m_HideTime).OnComplete(() =>
            {
                RecycleSelf();
            });
        }

        void RecycleSelf()
        {
            TSingleton<UILoader>.S.RecycleObj(gameObject);
        }
    }
}
