/*
 * Plays a one-shot scale pulse on its object. The scale grows for the first half of m_swayTime and
 * then shrinks. Once the full time has passed, the original scale is restored and the component
 * removes itself.
 */
using UnityEngine;

public class ObjectSway : MonoBehaviour
{
    public float m_swayTime = 0.2f;
    public float m_swaySize = 0.5f;

    private Vector3 m_origScale;
    private Vector3 m_curScale;

    private float m_Time;
    private float m_halfSwayTime;

    // Use this for initialization
    void Start()
    {
        m_origScale = gameObject.transform.localScale;
        m_halfSwayTime = m_swayTime / 2;
    }

    // Update is called once per frame
    void Update()
    {
        // Frames with no elapsed time are skipped, so the pulse freezes while Time.timeScale is
        // zero.
        if (Time.deltaTime <= 0)
            return;

        m_Time += Time.deltaTime;

        if (m_Time < m_halfSwayTime)
        {
            // With the defaults 0.2 and 0.5, at m_Time 0.05 the factor is 1 + 0.5 * (0.05 / 0.1) =
            // 1.25, reaching 1.5 at 0.1.
            m_curScale = m_origScale * (1.0f + m_swaySize * (m_Time / m_halfSwayTime));
        }
        else
        {
            // With the same defaults, at m_Time 0.15 the factor is 1.5 - 0.5 * (0.05 / 0.1) =
            // 1.25, back to 1 at 0.2.
            m_curScale = m_origScale * (1.0f + m_swaySize - m_swaySize * ((m_Time - m_halfSwayTime) / m_halfSwayTime));
        }

        transform.localScale = m_curScale;

        if (m_Time > m_swayTime)
        {
            transform.localScale = m_origScale;
            // Destroy(this) removes only this component; the GameObject stays.
            Destroy(this);
        }
    }
}
