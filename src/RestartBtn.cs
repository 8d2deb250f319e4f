/*
 * Restart button that does nothing until Enable is called. A mouse press raycast from uiCamera
 * onto any RestartBtn collider lights the button, fades over m_restartDelayTime and plays the
 * press sound. After the delay, the earned cubes are added to the stored total, the in-game count
 * is zeroed and the blocks are rolled back. The scene for the current mode is then loaded: scene 2
 * for ONEMIN or CUBEWAR, scene 3 for any other mode. Finally the time scale is reset and the music
 * stops.
 */
using UnityEngine;

public class RestartBtn : MonoBehaviour
{
    public Camera uiCamera;
    public AudioClip pressSFX;
    
    /// <summary>
    /// These sprite references are static, so every instance shares them and each Awake overwrites
    /// them.
    /// </summary>
    private static GameObject m_restartOff;
    private static GameObject m_restartOn;

    public float m_restartDelayTime = 0.3f;
    private float m_fTime;

    private bool m_bEnable;
    private bool m_bTouched;

    void Awake()
    {
        m_bEnable = false;
        m_bTouched = false;

        m_restartOff = GameObject.Find("restartOff_ex2D");
        m_restartOn = GameObject.Find("restartOn_ex2D");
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
            if (m_bTouched)
            {
                // The timer advances by the unscaled Time.fixedDeltaTime once per frame, so it
                // keeps counting from a paused game.
                m_fTime += Time.fixedDeltaTime;

                if (m_fTime > m_restartDelayTime)
                {
                    int numTotalCubes = BasicGameLogic.GetGameCubes();
                    if (GlobalConfigObject.GetCubeDouble() == 1)
                    {

                        // For example, 15 earned cubes with double active add 30.
                        numTotalCubes = numTotalCubes * 2;
                    }
                    int numCubes = GlobalConfigObject.GetNumCubes() + numTotalCubes;
                    // The total is stored with SetNumCubes here, whereas QuitBtn uses
                    // SetNumCubesToServer.
                    GlobalConfigObject.SetNumCubes(numCubes);
                    // Zeroed right after storing, so the same cubes are not counted again.
                    BasicGameLogic.SetGameCubes(0);
                    BasicGameLogic.AllQubeRollBack();

                    ///////////////////////////////////////////////////////////////////////////////////////
                    // 게임모드에 따라서 다른 화면 띄워주기
                    if (GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN || GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR)
                    {
                        Application.LoadLevel(2);
                    }
                    else
                    {
                        Application.LoadLevel(3);
                    }
                    // Reset so the next scene runs at normal speed whatever scale was set before.
                    Time.timeScale = 1.0f;
                    m_fTime = 0.0f;
                    // Clearing m_bEnable stops Update, so the restart fires only once.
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
                        RestartBtn btn = hitInfo.collider.GetComponent<RestartBtn>();

                        if (btn)
                        {
                            // Once m_bTouched is set, further presses are ignored and only the
                            // delay timer runs.
                            m_bTouched = true;
                            m_restartOff.renderer.enabled = false;
                            m_restartOn.renderer.enabled = true;

                            //bg도 화면을 꺼줍니다.
                            FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_restartDelayTime, true);
                            SoundSystem.PlaySFX(pressSFX);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enable restores the collider as well, so the button can be hit again after Disable.
    /// </summary>
    public void Enable()
    {
        gameObject.collider.enabled = true;

        m_restartOff.renderer.enabled = true;
        m_restartOn.renderer.enabled = false;
        m_bEnable = true;
    }

    public void Disable()
    {
        gameObject.collider.enabled = false;

        m_restartOff.renderer.enabled = false;
        m_restartOn.renderer.enabled = false;
        m_bEnable = false;
    }
}
