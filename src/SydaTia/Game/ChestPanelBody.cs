/*
 * Fills in the reward view of ChestPanel: amount texts for diamonds, coins and TP, a chest icon
 * chosen by box size, and a pingpong animation on the body. The coin and TP rows are hidden when
 * their amount is zero, while the diamond text is always set.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;


namespace SydaTia.Game
{
    public class ChestPanelBody : MonoBehaviour
    {
        [SerializeField]
        private RectTransform m_RectTrsBody;

        [SerializeField]
        private RectTransform m_RectTrsDiamond;
        [SerializeField]
        private RectTransform m_RectTrsCoin;
        [SerializeField]
        private RectTransform m_RectTrsTP;
        [SerializeField]
        private Image m_ImgChestIcon;
        [SerializeField]
        private Text m_TextCoinReward;
        [SerializeField]
        private Text m_TextDiamondReward;
        [SerializeField]
        private Text m_TextTPReward;

        private string m_StrNameChestIcon = string.Empty;

        public void Init()
        {
        }

        public void OnShow( TreasureBoxController.BoxType chestType,int DiamondSum, long coinsSum,int tpSum)
        {
            // Any box type other than Small gets the big chest icon.
            string sptIcon = (chestType == TreasureBoxController.BoxType.Small) ?"ChestSmall": "ChestBig";
            {
                ShowRewardInfo(DiamondSum,coinsSum , sptIcon,tpSum);
            }
            // Runs a pingpong animation on the body through the values 1.1 and 1.
            UIAnimExtern.PlayPingpong(m_RectTrsBody, 0f, 0.1f ,new float[] {1.1f, 1f });
        }

        private void ShowRewardInfo(int diamondSum, long coinSum, string iconName, int tpSum)
        {
            m_TextDiamondReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(diamondSum);
            // A zero coin amount hides the coin row instead of showing 0.
            if (coinSum == 0)
            {
                m_RectTrsCoin.gameObject.SetActive(false);
            }
            else
            {
                m_RectTrsCoin.gameObject.SetActive(true);
                m_TextCoinReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(coinSum);
            }
            if (tpSum == 0)
            {
                m_RectTrsTP.gameObject.SetActive(false);
            }
            else
            {
                m_RectTrsTP.gameObject.SetActive(true);
                m_TextTPReward.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(tpSum);
            }
            // The sprite is looked up and resized only when the icon name differs from the last
            // one applied.
            if (m_StrNameChestIcon != iconName)
            {
                m_StrNameChestIcon = iconName;
                m_ImgChestIcon.sprite = SpriteLoader.S.GetSpriteByName(m_StrNameChestIcon);
                m_ImgChestIcon.SetNativeSize();
            }
        }

    }
}
