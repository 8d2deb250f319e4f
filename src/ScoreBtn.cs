/*
 * Score button of the game over and time-out menus; it does nothing until Enable is called. A mouse
 * press raycast from uiCamera onto any ScoreBtn collider lights the button, fades over
 * m_scoreDelayTime and plays the press sound. After the delay the cubes earned this game are kept
 * as the quit button keeps them, and the LeaderBoard scene is loaded.
 */
using UnityEngine;

public class ScoreBtn : MonoBehaviour
{
	public Camera uiCamera;
	public AudioClip pressSFX;

	private static GameObject m_scoreOff;
	private static GameObject m_scoreOn;

	public float m_scoreDelayTime = 0.3f;
	private float m_fTime;

	private bool m_bEnable;
	private bool m_bTouched;

	void Awake()
	{
		m_bEnable = false;
		m_bTouched = false;

		m_scoreOff = GameObject.Find("scoreOff_ex2D");
		m_scoreOn = GameObject.Find("scoreOn_ex2D");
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
				// Unscaled, so the delay elapses while the game over menu holds the time scale at 0.
				m_fTime += Time.fixedDeltaTime;

				if (m_fTime > m_scoreDelayTime)
				{
					int numTotalCubes = BasicGameLogic.GetGameCubes();
					if (GlobalConfigObject.GetCubeDouble() == 1)
					{
						numTotalCubes = numTotalCubes * 2;
					}
					GlobalConfigObject.SetNumCubesToServer(GlobalConfigObject.GetNumCubes() + numTotalCubes);
					BasicGameLogic.SetGameCubes(0);
					BasicGameLogic.AllQubeRollBack();
					Application.LoadLevel("LeaderBoard");
					Time.timeScale = 1.0f;
					m_fTime = 0.0f;
					m_bEnable = false;
					SoundSystem.StopBGM();
				}
			}
			else if (Input.GetMouseButtonDown(0))
			{
				Ray mouseRay = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;

				if (Physics.Raycast(mouseRay, out hitInfo))
				{
					ScoreBtn btn = hitInfo.collider.GetComponent<ScoreBtn>();

					if (btn)
					{
						m_bTouched = true;
						m_scoreOff.renderer.enabled = false;
						m_scoreOn.renderer.enabled = true;

						FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_scoreDelayTime, true);
						SoundSystem.PlaySFX(pressSFX);
					}
				}
			}
		}
	}

	public void Enable()
	{
		gameObject.collider.enabled = true;

		m_scoreOff.renderer.enabled = true;
		m_scoreOn.renderer.enabled = false;
		m_bEnable = true;
	}

	public void Disable()
	{
		gameObject.collider.enabled = false;

		m_scoreOff.renderer.enabled = false;
		m_scoreOn.renderer.enabled = false;
		m_bEnable = false;
	}
}
