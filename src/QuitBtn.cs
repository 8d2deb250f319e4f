/*
 * Quit button on the game screen; unlike the other menu buttons, it starts enabled. A mouse press
 * raycast from uiCamera onto any QuitBtn collider lights the button, fades over m_quitDelayTime
 * and plays the back-to-title sound. After the delay, the cubes earned this game are added to the
 * stored total and saved with SetNumCubesToServer. The in-game count is then zeroed, all blocks
 * are rolled back and scene 1 is loaded. Time.timeScale is reset to 1 and the music stops.
 */
using UnityEngine;

public class QuitBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip BacktoTitleSFX;

    /// <summary>
    /// These fields are public, but Awake overwrites any Inspector values with the objects found by
    /// name.
    /// </summary>
    public GameObject m_quitOff;
    public GameObject m_quitOn;

    public float m_quitDelayTime = 1;
    private float m_fTime;

    private bool m_bEnable;
    private bool m_bTouched;

    void Awake()
    {
        m_quitOff = GameObject.Find("quitOff_ex2D");
        m_quitOn = GameObject.Find("quitOn_ex2D");

        m_bEnable = true;
        m_bTouched = false;
    }

    void Start()
    {
        m_fTime = 0.0f;

        // The on sprite starts hidden by disabling its exSprite; later code switches the renderer
        // instead.
        m_quitOn.GetComponent<exSprite>().enabled = false;
    }

    void Update()
    {
        if (m_bEnable)
        {
            if (m_bTouched)
            {
                // Time.fixedDeltaTime is not scaled by Time.timeScale, so this delay still elapses
                // while the game is paused.
                m_fTime += Time.fixedDeltaTime;

                if (m_fTime > m_quitDelayTime)
                {
                    int numTotalCubes = BasicGameLogic.GetGameCubes();

                    // For example, 15 cubes earned with double active add 30 to the stored total.
                    if (GlobalConfigObject.GetCubeDouble() == 1)
                    {
                        numTotalCubes = numTotalCubes * 2;

                    }

                    int numCubes = GlobalConfigObject.GetNumCubes() + numTotalCubes;
                    GlobalConfigObject.SetNumCubesToServer(numCubes);
                    // Zeroed right after saving, so the same cubes are not added again.
                    BasicGameLogic.SetGameCubes(0);
                    BasicGameLogic.AllQubeRollBack();
                    Application.LoadLevel(1);
                    Time.timeScale = 1.0f;
                    m_fTime = 0.0f;
                    // Clearing m_bEnable stops Update, so the transfer and the load happen only
                    // once.
                    m_bEnable = false;
                    SoundSystem.StopBGM();
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Ray mouseRay = uiCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hitInfo;

                    if (Physics.Raycast(mouseRay, out hitInfo))
                    {
                        QuitBtn btn = hitInfo.collider.GetComponent<QuitBtn>();

                        if (btn)
                        {
                            m_bTouched = true;
                            m_quitOff.renderer.enabled = false;
                            m_quitOn.renderer.enabled = true;

                            FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_quitDelayTime, true);
                            m_bEnable = true;
                            SoundSystem.PlaySFX(BacktoTitleSFX);

                        }

                    }
                }
            }
        }
    }

    public void Enable()
    {
        gameObject.collider.enabled = true;

        m_quitOff.renderer.enabled = true;
        m_quitOn.renderer.enabled = false;
        m_bEnable = true;
    }

    public void Disable()
    {
        gameObject.collider.enabled = false;

        m_quitOff.renderer.enabled = false;
        m_quitOn.renderer.enabled = false;
        m_bEnable = false;
    }

    /// <summary>
    /// Changes only hit-testing, leaving the sprites and m_bEnable as they are.
    /// </summary>
    public void SetCollider(bool isActive)
    {
        collider.enabled = isActive;

    }
}
