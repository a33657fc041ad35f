/*
 * Shows one of two bar images, black or white, and records the talent type it depends on, which
 * TalentBarMgr uses to find it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class TalentBar : MonoBehaviour
    {
        public TalentData.TalentType m_DependedTalentType;
        public Image m_BlackBar;
        public Image m_WhiteBar;

        public void ShowBlackBar ()
        {
            m_WhiteBar.gameObject.SetActive (false);
            m_BlackBar.gameObject.SetActive (true);
        }

        public void ShowWhiteBar ()
        {
            m_WhiteBar.gameObject.SetActive (true);
            m_BlackBar.gameObject.SetActive (false);
        }
    }
}
