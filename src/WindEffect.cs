/*
 * Sets up a wind effect by resetting its local pose and mapping a strength value onto the
 * texture's vertical offset. The Root object shows only when the value is above -1.
 */
using UnityEngine;

public class WindEffect : MonoBehaviour
{
    [Header("强度"), Range(-1.0f, -0.45f)]
    [SerializeField] private float m_OffsetValue = 0f;
    [SerializeField] private Renderer m_Render;
    [SerializeField] private ParticleSystem m_Particel;
    [SerializeField] private GameObject m_Root;

    public void SetColor(Color color)
    {
        m_Render.material.SetColor("_Color", color);
    }

    public void SetBoostRate(float rate)
    {
        // Takes effect only on the next Init, which clamps the value.
        m_OffsetValue = rate;
    }

    public void Init()
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        // 限制范围
        m_OffsetValue = Mathf.Clamp(m_OffsetValue, -1.0f, -0.45f);
        Vector2 UvOffset = new Vector2(0f, m_OffsetValue);
        m_Render.material.mainTextureOffset = UvOffset;
        // The default of 0 clamps to -0.45 and leaves the root active, while a rate of -2 clamps
        // to -1 and hides it.
        m_Root.SetActive(m_OffsetValue > -1f);
    }
}
