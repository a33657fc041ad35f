/*
 * Hosts the shop's gem, member and prop tabs behind three toggles, in that index order. OnUIInit
 * sets the tab labels and builds the gem and prop items. OnPanelOpen attaches the close button and
 * toggle listeners, and OnClose removes them and closes every tab. Turning a toggle on plays a
 * sound, sets the title and opens its tab, and turning it off closes that tab.
 */
using UnityEngine;
using Ixberex;
using UnityEngine.UI;
using  UnityEngine.EventSystems;
using Firebase.Analytics;

namespace SydaTia.Game
{
    public class ShopPanel : AbstractPanel
    {
        #region Fields

        [Header("MyFields")]
        [SerializeField]
        private Button m_BtnCloseUI;

        /// <summary>
        /// Index 0 is the gem tab, 1 the member tab and 2 the prop tab; all three are indexed
        /// directly, so the array needs at least three entries.
        /// </summary>
        [SerializeField]
        private Toggle[] m_Toggles;

        [SerializeField]
        private Text m_Title;

        [SerializeField]
        private Text m_GemTabText;

        [SerializeField]
        private Text m_MemberTabText;

        [SerializeField]
        private Text m_ProTabText;

        [SerializeField]
        private ShopGemTab m_GemTab;

        [SerializeField]
        private ShopVipTab m_VipTab;

        [SerializeField]
        private ShopPropTab m_PropTab;

        #endregion

        #region Methods

        protected override void OnUIInit()
        {
            base.OnUIInit();
            GemTabInit();
            MemberTabInit();
            PropTabInit();
        }

        private void GemTabInit()
        {
            m_GemTabText.GetComponent<AutoTranslation>().SetKey("ShopPanel_GemTab");
            m_GemTab.InitAllItems();
        }

        private void MemberTabInit()
        {
            m_MemberTabText.GetComponent<AutoTranslation>().SetKey("ShopPanel_MemberTab");
        }


        private void PropTabInit()
        {
            m_ProTabText.GetComponent<AutoTranslation>().SetKey("ShopPanel_PropTab");
            m_PropTab.InitAllItems();
        }

        protected override void OnPanelOpen(params object [] args)
        {
            base.OnPanelOpen(args);

            // Listeners are added on every open and removed in OnClose, so the two must stay
            // paired or each handler would run more than once per change.
            m_BtnCloseUI.onClick.AddListener(OnClickCloseBtn);

            m_Toggles[0].onValueChanged.AddListener(OnGEMToggleClicked);
            m_Toggles[1].onValueChanged.AddListener(OnVIPToggleClicked);
            m_Toggles[2].onValueChanged.AddListener(OnPROPToggleClicked);
        }


        protected override void OnClose()
        {
            base.OnClose();
            m_BtnCloseUI.onClick.RemoveAllListeners();
            m_Toggles[0].onValueChanged.RemoveAllListeners();
            m_Toggles[1].onValueChanged.RemoveAllListeners();
            m_Toggles[2].onValueChanged.RemoveAllListeners();
            // Tabs are closed by direct calls, because with the listeners already removed, toggle
            // changes would no longer reach them.
            CloseGemTab(true);
            m_VipTab.OnTabClose();
            ClosePropTab(true);
        }




        /// <summary>
        /// True closes the tab and false opens it. Opening also turns toggle 0 on; a Unity Toggle
        /// raises onValueChanged only when its value changes, so this does not re-enter
        /// OnGEMToggleClicked when the toggle is already on.
        /// </summary>
        public void CloseGemTab(bool isClose)
        {
            if (isClose)
            {
                m_GemTab.OnTabClose();
            }
            else
            {
                m_GemTab.OnTabOpen();
                m_Toggles[0].isOn = true;
            }
        }


        /// <summary>
        /// Same as CloseGemTab, but for the prop tab and toggle 2.
        /// </summary>
        public void ClosePropTab(bool isClose)
        {
            if (isClose)
            {
                m_PropTab.OnTabClose();
            }
            else
            {
                m_PropTab.OnTabOpen();
                m_Toggles[2].isOn = true;
            }
        }

        public void OnGEMToggleClicked(bool isOn)
        {
            if (isOn)
            {
                TMonoSingleton<Ixberex.AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_TABSWITCH,string.Empty));

                m_Title.GetComponent<AutoTranslation>().SetKey("ShopPanel_GemTitle");

                CloseGemTab(false);
            }
            else
            {
                CloseGemTab(true);
            }
        }


        private void OnVIPToggleClicked(bool isOn)
        {
            if (isOn)
            {
                TMonoSingleton<Ixberex.AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_TABSWITCH,string.Empty));
                // The title reuses the member tab's label key.
                m_Title.GetComponent<AutoTranslation>().SetKey("ShopPanel_MemberTab");
                m_VipTab.OnTabOpen();
            }
            else
            {
                m_VipTab.OnTabClose();
            }
        }

        public void OnPROPToggleClicked(bool isOn)
        {
            if (isOn)
            {
                TMonoSingleton<Ixberex.AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_TABSWITCH,string.Empty));

                m_Title.GetComponent<AutoTranslation>().SetKey("ShopPanel_PropTitle");

                ClosePropTab(false);
            }
            else
            {
                ClosePropTab(true);
            }
        }


        private void OnClickCloseBtn()
        {
            TMonoSingleton<Ixberex.AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString<ConstType>(ConstType.SOUND_BUTTONCLICK,string.Empty));

            CloseSelfPanel();
        }

        /// <summary>
        /// Turning an off toggle on from code raises its listener while the panel is open, which
        /// opens that tab.
        /// </summary>
        public void ChangeToggle(int index)
        {
            m_Toggles[index].isOn = true;
        }

        #endregion
    }
}
