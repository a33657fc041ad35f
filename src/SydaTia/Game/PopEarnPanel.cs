/*
 * Offline-earnings popup shell that sets the translation keys of its four texts once at UI init
 * and initialises the body. On each open it passes args[0], the elapsed time, to
 * PopEarnPanelBody.OnShow, which computes and shows the reward.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class PopEarnPanel : AbstractPanel
    {
        [SerializeField]
        PopEarnPanelBody m_PopEarnPanelBody;

        [SerializeField]
        Text m_TitleText;
        [SerializeField]
        Text m_TipText;
        [SerializeField]
        Text m_AdText;
        [SerializeField]
        Text m_DiamondText;

        bool m_IsSelected;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            TextInit();
            m_PopEarnPanelBody.Init();
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // The cast throws if args is empty or if args[0] is not a boxed int.
            int time = (int)args[0];
            m_PopEarnPanelBody.OnShow(time);
        }

        void TextInit()
        {
            m_TitleText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_Title");
            m_AdText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_ADButton");
            m_DiamondText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_DiamondButton");
            m_TipText.GetComponent<AutoTranslation>().SetKey("OfflinePanel_Tip");
        }
    }
}
