/*
 * Button that starts the one-minute mode. It does nothing until Enable is called. A mouse press is
 * raycast from uiCamera, and any hit collider carrying OneMinModeBtn counts as a tap. A tap swaps
 * the off sprite for the on sprite, starts a fade over m_oneMinDelayTime and plays the press
 * sound. After that delay the game mode is recorded as ONEMIN, scene 2 is loaded and background
 * music stops. Taps are ignored while any fade is running.
 */
using UnityEngine;

public class OneMinModeBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;

    /// <summary>
    /// These sprite references are static, so every instance shares them and each instance's Awake
    /// overwrites them.
    /// </summary>
    private static GameObject m_oneMinOff;
    private static GameObject m_oneMinOn;

    public float m_oneMinDelayTime = 1;
    private float m_fTime;

    private bool m_bEnable;
    private bool m_bTouched;

    void Awake()
    {
        m_oneMinOff = GameObject.Find("1MinOff_ex2D");
        m_oneMinOn = GameObject.Find("1MinOn_ex2D");

        m_bEnable = false;
        m_bTouched = false;
    }

    // Use this for initialization
    void Start()
    {
        m_fTime = 0.0f;
    }

    void Update()
    {
        if (m_bEnable)
        {
            if (FadeInOut.IsFade())
                return;

            if (m_bTouched)
            {
                // The frame's elapsed time is added once per Update call, so the wait lasts the delay
                // in seconds at any frame rate.
                m_fTime += Time.deltaTime;

                if (m_fTime > m_oneMinDelayTime)
                {
                    GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.ONEMIN);

                    Application.LoadLevel(2);
                    m_fTime = 0.0f;

                    // Clearing m_bEnable stops further Update work, so the mode is set and the
                    // level loaded only once.
                    m_bEnable = false;
                    SoundSystem.StopBGM();
                }
            }
            else
            {
                // Any collider with an OneMinModeBtn component triggers this instance, not only
                // this button's own collider.
                if (Input.GetMouseButtonDown(0))
                {
                    Ray mouseRay = uiCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitInfo;

                    if (Physics.Raycast(mouseRay, out hitInfo))
                    {
                        OneMinModeBtn btn = hitInfo.collider.GetComponent<OneMinModeBtn>();

                        if (btn)
                        {
                            m_bTouched = true;
                            m_oneMinOff.renderer.enabled = false;
                            m_oneMinOn.renderer.enabled = true;

                            FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_oneMinDelayTime, false);
                            SoundSystem.PlaySFX(pressSFX);
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Enable and Disable also switch the collider, so a disabled button cannot be hit by the
    /// raycast.
    /// </summary>
    public void Enable()
    {
        gameObject.collider.enabled = true;

        m_oneMinOff.renderer.enabled = true;
        m_oneMinOn.renderer.enabled = false;
        m_bEnable = true;
    }

    public void Disable()
    {
        gameObject.collider.enabled = false;

        m_oneMinOff.renderer.enabled = false;
        m_oneMinOn.renderer.enabled = false;
        m_bEnable = false;
    }
}
