/*
 * Drives a garbage bag's Spine animation on top of PlaySkeletonAnim, so that pointer hover
 * switches it to Anim2 only while a ship icon is being moved. Awake subscribes to three global
 * events, and OnDestroy removes the same three. The begin and end move events set and clear
 * m_IsMoveShipIcon, which PlayAnim reads. A recycled ship sends the bag back to Anim1. Start asks
 * for looping Anim1, which the base guard skips if Awake already started that type.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 垃圾袋的Spine动画
    /// </summary>
    public class GarbageSkeletonAnim : PlaySkeletonAnim
    {
        /// <summary>
        /// 是否开始移动船icon
        /// </summary>
        private bool m_IsMoveShipIcon;

        /// <summary>
        /// 烟雾粒子
        /// </summary>
        [SerializeField]
        private ParticleSystem m_particalSystem;
        public override void Awake()
        {
            base.Awake();
            // Each of these registrations needs a matching UnRegister in OnDestroy with the same
            // event ID and handler.
            TSingleton<EventSystem>.S.Register(
                EventID.OnBeginMoveShipIcon, HandleEvent);
            TSingleton<EventSystem>.S.Register(
                EventID.OnEndMoveShipIcon, HandleEvent);
            TSingleton<EventSystem>.S.Register(
              EventID.OnShipBeRecycled, HandleEvent);
        }

        // Use this for initialization
        private void Start()
        {
            PlayAnimByType(AnimType.Anim1, true);
        }
        /// <summary>
        /// 播放垃圾粒子
        /// </summary>
        public void PlayGarbegePartical()
        {
            m_particalSystem.Play();
        }

        /// <summary>
        /// 播放回收袋子的动画
        /// </summary>
        /// <param name="animType"></param>
        public void PlayAnim(AnimType animType)
        {
            // With no icon moving, every request falls back to looping Anim1. For example,
            // OnPointerEnter asks for Anim2 but gets Anim1 unless OnBeginMoveShipIcon came after
            // the last OnEndMoveShipIcon.
            if (m_IsMoveShipIcon)
            {
                PlayAnimByType(animType, true);
            }
            else
            {
                PlayAnimByType(AnimType.Anim1, true);
            }
        }

        /// <summary>
        /// 当指针进入的时候
        /// </summary>
        public void OnPointerEnter()
        {
            PlayAnim(AnimType.Anim2);
        }

        /// <summary>
        /// 当指针离开的时候
        /// </summary>
        public void OnPointerExit()
        {
            PlayAnim(AnimType.Anim1);
        }

        /// <summary>
        /// 处理事件
        /// </summary>
        /// <param name="eventId"></param>
        /// <param name="param"></param>
        private void HandleEvent(int eventId, params object[] param)
        {
            switch ((EventID)eventId)
            {
                case EventID.OnBeginMoveShipIcon:
                    m_IsMoveShipIcon = true;
                    break;

                case EventID.OnEndMoveShipIcon:
                    m_IsMoveShipIcon = false;
                    break;
                case EventID.OnShipBeRecycled:
                    // Reuses the pointer-exit path: PlayAnim(Anim1) gives Anim1 in both branches,
                    // so recycling resets the bag whatever the move flag holds.
                    OnPointerExit();
                    break;
                default:
                    Log.e("(EventID)eventId = " + (EventID)eventId);
                    break;
            }
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(
               EventID.OnBeginMoveShipIcon, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(
               EventID.OnEndMoveShipIcon, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(
               EventID.OnShipBeRecycled, HandleEvent);
        }
    }
}
