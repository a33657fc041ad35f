/*
 * Makes a more-ships button that is either semitransparent and inert or opaque and clickable; when
 * clickable, a click scrolls the ship list to its end. m_bIsSemilucent starts true in Awake, and
 * OnEnable sets it false, so each enable shows the button opaque with its PopButton turned on.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MoreShipBtn : MonoBehaviour, IPointerClickHandler
    {
        private Transform m_trsSelf;
        private Image m_imgSelf;

        [SerializeField]
        private ShipUIListView m_ShipUIListView;

        [SerializeField]
        private PopButton m_PopButton;

        // default : true , that attach mask when is true; it can move;
        private bool m_bIsSemilucent;

        void Awake()
        {
            m_trsSelf = transform;
            m_imgSelf = m_trsSelf.GetComponent<Image>();
            m_bIsSemilucent = true;
        }

        void OnEnable()
        {
            SetSelfImgAlpha(false);
        }

        public void SetSelfImgAlpha(bool _bIsSemilucent)
        {
            // The colour changes only when the state flips, but the PopButton is set on every
            // call. Semitransparent gives alpha 0.4 and disables it; opaque gives alpha 1 and
            // enables it.
            if(m_bIsSemilucent != _bIsSemilucent)
            {
                m_bIsSemilucent = _bIsSemilucent;
                m_imgSelf.color = new Color(1, 1, 1, m_bIsSemilucent == true ? 0.4f : 1);
            }

            SetPopEnable(!m_bIsSemilucent);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if(m_bIsSemilucent == false)
            {
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                m_ShipUIListView.ScrollMove2End();
            }
        }

        private void SetPopEnable(bool isEnable)
        {
            m_PopButton.enabled = isEnable;
        }
    }
}
