using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// Short message shown above every panel for a few seconds. A new message replaces the shown
    /// one and restarts its time.
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        private const float SHOW_SECONDS = 2f;

        private Text m_MsgText;
        private int m_HideTimerId = -1;

        public void ShowMsg(string text)
        {
            if (m_MsgText == null)
            {
                GameObject msgObj = new GameObject("FloatMessage");
                msgObj.AddComponent<RectTransform>();
                msgObj.transform.SetParent(TMonoSingleton<UIMgr>.S.uiRoot, false);
                m_MsgText = msgObj.AddComponent<Text>();
            }
            m_MsgText.text = text;
            m_MsgText.gameObject.SetActive(true);
            m_MsgText.transform.SetAsLastSibling();

            TMonoSingleton<Timer>.S.Cancel(m_HideTimerId);
            m_HideTimerId = TMonoSingleton<Timer>.S.Post2Really(HideMsg, SHOW_SECONDS);
        }

        private void HideMsg(int count)
        {
            m_MsgText.gameObject.SetActive(false);
        }
    }
}
