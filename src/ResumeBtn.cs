/*
 * Resume button of the pause menu; it does nothing until Enable is called. A mouse press raycast
 * from uiCamera onto any ResumeBtn collider undoes the pause as the pause button does: the pause
 * sprite goes back to off, the pause flag is cleared and the pause menu is hidden.
 */
using UnityEngine;

public class ResumeBtn : MonoBehaviour
{
	public Camera uiCamera;
	public AudioClip pressSFX;

	private static GameObject m_resumeOff;
	private static GameObject m_resumeOn;

	private bool m_bEnable;

	void Awake()
	{
		m_bEnable = false;

		m_resumeOff = GameObject.Find("resumeOff_ex2D");
		m_resumeOn = GameObject.Find("resumeOn_ex2D");
	}

	// Use this for initialization
	void Start()
	{
	}

	void Update()
	{
		if (m_bEnable && Input.GetMouseButtonDown(0))
		{
			Ray mouseRay = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;

			if (Physics.Raycast(mouseRay, out hitInfo))
			{
				ResumeBtn btn = hitInfo.collider.GetComponent<ResumeBtn>();

				if (btn)
				{
					GameObject.Find("pauseOn_ex2D").renderer.enabled = false;
					GameObject.Find("pauseOff_ex2D").renderer.enabled = true;
					BasicGameLogic.SetPause(false);
					BasicGameLogic.HidePauseMenu();
					SoundSystem.PlaySFX(pressSFX);
				}
			}
		}
	}

	public void Enable()
	{
		gameObject.collider.enabled = true;

		m_resumeOff.renderer.enabled = true;
		m_resumeOn.renderer.enabled = false;
		m_bEnable = true;
	}

	public void Disable()
	{
		gameObject.collider.enabled = false;

		m_resumeOff.renderer.enabled = false;
		m_resumeOn.renderer.enabled = false;
		m_bEnable = false;
	}
}
