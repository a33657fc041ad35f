/*
 * Plays the new-game button's Spine sequence and opens the world-unlock panel on click.
 * SetAnimBegin plays Anim1 once, waits 1.5 seconds, then loops Anim2 and shows the effect node.
 * The effect node is hidden at Awake, at Start and in SetAnimClose.
 */
using Ixberex;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 播放重新开始动画
    /// </summary>
    public class PlayNewGameAnimBtn : PlaySkeletonAnim
    {
        [SerializeField]
        private Button m_BtnSelf;
        /// <summary>
        /// 特效父节点
        /// </summary>
        [SerializeField]
        private RectTransform m_TrsEffParent;

        public override void Awake()
        {
            base.Awake();
            SetEffParentActive(false);
        }
        void Start()
        {
            SetEffParentActive(false);
        }

        /// <summary>
        /// 设置播放序列开始
        /// </summary>
        public void SetAnimBegin()
        {
            SetEffParentActive(false);
            // Stopping by name first makes a second call restart the 1.5 second wait. If
            // CurAnimType is still Anim1 from the earlier sequence, the base guard skips replaying
            // Anim1, so only the wait restarts.
            StopCoroutine("IESetAnimBegin");
            StartCoroutine("IESetAnimBegin");
        }

        /// <summary>
        /// 设置播放序列结束
        /// </summary>
        public void SetAnimClose()
        {
            SetEffParentActive(false);
        }

        private IEnumerator IESetAnimBegin()
        {
            PlayAnimByType(AnimType.Anim1, false);
            yield return new WaitForSeconds(1.5f);
            PlayAnimByType(AnimType.Anim2, true);
            SetEffParentActive(true);
        }
        private void SetEffParentActive(bool isActive)
        {
            if (m_TrsEffParent.gameObject.activeSelf != isActive)
            {
                m_TrsEffParent.gameObject.SetActive(isActive);
            }
        }
        private void OnClickNewGameBtn()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.WorldUnlockPanel);

        }
        /// <summary>
        /// Pairing this with RemoveAllListeners in OnDisable keeps one click listener across
        /// repeated enable cycles.
        /// </summary>
        private void OnEnable()
        {
            m_BtnSelf.onClick.AddListener(OnClickNewGameBtn);
        }

        private void OnDisable()
        {
            m_BtnSelf.onClick.RemoveAllListeners();
        }


    }
}
