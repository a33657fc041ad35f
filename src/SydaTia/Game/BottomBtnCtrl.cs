/*
 * Drives the buy-ship-with-gold button. It shows the current ship's icon and gold price, dims and
 * disables the button while the player's gold is below that price, and passes clicks to
 * BuyShipDataHandler. Handlers for gold changes, ship purchases and world unlocks update the
 * shared current ship id and price. They then re-check affordability at the end of the frame
 * through IESetAlpha. The price holds a default until SetAddBoatGoldSumShow finds a ship item, so
 * affordability checks before that use the default.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Ixberex;

namespace SydaTia.Game
{
    public class BottomBtnCtrl : MonoBehaviour
    {
        [SerializeField]
        private MainGamePanel m_MainGamePanel;

        public Image m_ShipIcon;
        public Image m_GoldIcon;
        [SerializeField]
        private Text m_AddBoatBtnText;
        [SerializeField]
        private Button m_AddBoatBtn;
        private string m_ShipIconName= string.Empty;
        private long m_CurAddBoatBtnGoldSum = 20;//default value
        /// <summary>
        /// Records whether the button is currently dimmed, so IESetAlpha calls SetAlpha only when
        /// the state has to change.
        /// </summary>
        private bool m_bIsAlpha;
        private int m_CurShipId = 1001;
        
        private float m_AlphaValue= 0.5f;

        public void Awake()
        {
            m_AddBoatBtn.onClick.AddListener(OnClickAddBoatBtn);
            TSingleton<EventSystem>.S.Register(EventID.OnAddGoldCount, EventHandle);
            TSingleton<EventSystem>.S.Register(EventID.OnNewShipBought, EventHandle);
            TSingleton<EventSystem>.S.Register(EventID.OnNewWorldUnlocked, EventHandle);
        }

        private void Start()
        {
            // The world-unlock coroutine runs at the end of this frame, after the two lines below.
            // Its initial ship id is therefore the one applied last.
            EventHandle((int)EventID.OnNewWorldUnlocked, null);
            m_CurShipId= TMonoSingleton<BuyShipDataHandler>.S.LastGoldBuyID;
            SetAddBoatGoldSumShow(m_CurShipId);
        }

        private void EventHandle(int eventId, params object[] param)
        {
            switch ((EventID)eventId)
            {
                case EventID.OnAddGoldCount:
                    StartCoroutine(IESetAlpha());
                    break;
                case EventID.OnNewShipBought:
                    // For a purchase event, param[4] must be a boxed bool and param[1] a boxed
                    // int. Only when the flag is true does the bought ship become the one this
                    // button offers.
                    if ((bool)param[4])
                    {
                        m_CurShipId = (int)param[1];
                        SetAddBoatGoldSumShow(m_CurShipId);
                    }
                    break;
                case EventID.OnNewWorldUnlocked:
                    StartCoroutine(IEOnNewWorldUnlocked());
                   break;
                default:
                    Debug.Log("eventId  =" + eventId);
                    break;
            }
        }

        private IEnumerator IEOnNewWorldUnlocked()
        {
            yield return new WaitForEndOfFrame();
            m_CurShipId = TDShipTable.GetInitShipId();
            SetAddBoatGoldSumShow(m_CurShipId);
        }

        private IEnumerator IESetAlpha()
        {
            yield return new WaitForEndOfFrame();
            // Example: with a price of 20 and 15 gold the button is dimmed, and once gold reaches
            // 20 it is lit again.
            long curGold = GameDataMgr.S.GetPlayerInfoData().GetGoldCount();

            // Gold equal to the price is enough to buy, so it lights the button.
            if (m_CurAddBoatBtnGoldSum <= curGold && m_bIsAlpha == true)
            {
                SetAlpha(false);
            }
            else if (m_bIsAlpha == false && m_CurAddBoatBtnGoldSum > curGold)
            {
                SetAlpha(true);
            }
        }

        public void SetAddBoatGoldSumShow(int shipId)
        {
            BuyShipDataHandler.BuyShipItem buyShipItem = TMonoSingleton<BuyShipDataHandler>.S.GetShipItemByID(shipId);
            // An unknown ship id leaves the price, the text and the icon unchanged.
            if (buyShipItem != null)
            {
                m_CurAddBoatBtnGoldSum = TMonoSingleton<BuyShipDataHandler>.S.GetShipItemByID(m_CurShipId).GoldCost;
                m_AddBoatBtnText.text = TSingleton<DigitMgr>.S.GetShowFormatDigitSumSign(m_CurAddBoatBtnGoldSum);
                string _ShipImgName = TDShipTable.GetShipImgNameById(m_CurShipId);
                UpdateShipIcon(_ShipImgName);
                StartCoroutine(IESetAlpha());
            }
        }

        public void UpdateShipIcon(string _ShipIconName)
        {
            if (_ShipIconName != m_ShipIconName)
            {
                m_ShipIconName = _ShipIconName;
                m_ShipIcon.sprite = SpriteLoader.S.GetSpriteByName(m_ShipIconName);
                m_ShipIcon.SetNativeSize();
                // Shrinks the sprite's native size to 35 percent, so a 200x100 sprite becomes
                // 70x35.
                m_ShipIcon.rectTransform.sizeDelta = m_ShipIcon.rectTransform.sizeDelta * 0.35f;
            }   
        }

        public void SetAlpha(bool _isAlpha)
        {
            m_bIsAlpha = _isAlpha;
            // Dimmed means alpha m_AlphaValue (0.5) on both icons and the text. It also disables
            // the Button component, so clicks are ignored until gold suffices.
            Color color = new Color(1f, 1f, 1f, _isAlpha ? m_AlphaValue : 1f);
            m_ShipIcon.color = color;
            m_GoldIcon.color = color;
            m_AddBoatBtnText.color = color;
            m_AddBoatBtn.enabled = !_isAlpha;
        }

        private void OnDestroy()
        {
            // Removing the listeners stops the global event system from calling into this
            // destroyed object.
            m_AddBoatBtn.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnAddGoldCount, EventHandle);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnNewShipBought, EventHandle);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnNewWorldUnlocked, EventHandle);
        }

        public void OnClickAddBoatBtn()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK), false);
            // Buys whichever ship id this button last displayed.
            TMonoSingleton<BuyShipDataHandler>.S.OnGoldBuyClick(m_CurShipId);
        }
    }
}
