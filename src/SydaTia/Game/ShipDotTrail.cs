/*
 * Places a short-lived marker dot just outside a ship and returns it to the object pool after a
 * while. When the pooled object is enabled, OnEnable grows the child sprite from m_InitScale to
 * m_MaxScale over m_ScaleChangeTime. Init then sets the dot's position, upright rotation and scale
 * once, and schedules Hide after m_ShowTime seconds. Hide fades the sprite and recycles the
 * object, and OnReset2Cache restores the scale for the next use. The dot has no Update, so it
 * stays where the ship was when Init ran.
 */
using UnityEngine;
using Ixberex;
using DG.Tweening;

namespace SydaTia.Game
{
    public class ShipDotTrail : PoolObjectComponent
    {
        private ShipController m_FollowShip;
        private SpriteRenderer m_SpriteRenderer;

        private float m_InitScale;
        private float m_DeltaPos = 1;

        private float m_ShowTime = 2f;
        private float m_FadeTime = 1f;

        private float m_MaxScale = 2f;
        private float m_ScaleChangeTime = 1.5f;

        public void Init(ShipController ship)
        {
            if (m_SpriteRenderer == null)
            {
                m_SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }

            // The color is reset to opaque white because Hide leaves a recycled dot with alpha
            // near 0.01.
            m_SpriteRenderer.color = Color.white;
            m_FollowShip = ship;
            InitPosition();
            InitRotation();
            InitScale();

            // An empty DOTween sequence serves only as a timer: with SetDelay(m_ShowTime), its
            // OnComplete calls Hide after 2 seconds by default.
            Sequence sOne = DOTween.Sequence();
            sOne.OnComplete(Hide).SetDelay(m_ShowTime);
        }

        private void InitPosition()
        {
            Vector3 dir = m_FollowShip.transform.position - WorldController.S.transform.position;
            // The dot sits m_DeltaPos units further out along the line from the world center
            // through the ship, so it hovers just above the ship.
            transform.position = m_FollowShip.transform.position+dir.normalized*m_DeltaPos;
        }

        private void Hide()
        {
            // Alpha goes to 0.01 over m_FadeTime, and the object is handed back to
            // GameObjectPoolMgr only once that fade has finished.
            m_SpriteRenderer.DOFade(0.01f, m_FadeTime).OnComplete(()=>
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(gameObject);
            });
        }

        private void InitRotation()
        {
            var body = transform;
            var normalRotation = GetNormalRotation(body);
            body.rotation = normalRotation;
        }

        private void InitScale()
        {
            m_SpriteRenderer.transform.localScale = new Vector3(m_InitScale, m_InitScale, m_InitScale);
        }

        private void OnEnable()
        {
            // A new dot is enabled before Init has fetched the renderer.
            if (m_SpriteRenderer == null)
            {
                m_SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }
            m_SpriteRenderer.transform.localScale = new Vector3(m_InitScale, m_InitScale, m_InitScale);
            m_SpriteRenderer.transform.DOScale(new Vector3(m_MaxScale, m_MaxScale, m_MaxScale), m_ScaleChangeTime);
        }

        private static Quaternion GetNormalRotation(Transform body)
        {
            var gravityUp = (body.position - WorldController.S.transform.position).normalized;
            var bodyUp = body.up;
            // FromToRotation turns the current up axis onto the outward direction from the world
            // center and is applied on top of the current rotation, so the body stands upright on
            // the sphere while its heading changes as little as possible.
            var normalRotation = Quaternion.FromToRotation(bodyUp, gravityUp) * body.rotation;
            return normalRotation;
        }

        public override void OnReset2Cache()
        {
            base.OnReset2Cache();
            if (m_SpriteRenderer == null)
            {
                m_SpriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }

            InitScale();
        }
    }
}
