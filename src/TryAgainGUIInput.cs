/*
 * Runs the retry button. Start hides both button sprites and disables the collider, and nothing
 * responds until Enable is called. While enabled, a touch or left click whose raycast from the
 * main camera hits any object carrying this component, or a call to Touched, shows the focused
 * sprite and starts a short countdown. When the countdown passes m_resetDelay, the cubes are
 * rolled back, scene 0 is reloaded and time scale is set back to 1.
 */
using UnityEngine;
public class TryAgainGUIInput : MonoBehaviour {

	/// <summary>
	/// Static, so every instance shares the one pair of sprites found by whichever Start ran last.
	/// </summary>
	static GameObject m_tryAgainFocus;
	static GameObject m_tryAgainUnFocus;
	float m_fDelayTime;
	public float m_resetDelay = 0.3f;
	bool m_bEnable;
	bool m_touchedBtn;
	// Use this for initialization
	void Start () {

		collider.enabled = false;
		m_bEnable = false;
		m_touchedBtn = false;

		m_tryAgainFocus = GameObject.Find("tryagainFocus_ex2D");
		m_tryAgainFocus.renderer.enabled = false;
		
		m_tryAgainUnFocus = GameObject.Find("tryagainUnFocus_ex2D");
		m_tryAgainUnFocus.renderer.enabled = false;
		m_fDelayTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_bEnable) {
			if (m_touchedBtn) {
				// Adds the fixed step rather than the frame time, and the fixed step is not scaled
				// by Time.timeScale, so the countdown advances even while time is paused; with a
				// 0.02 step and the default 0.3 delay it fires after about 15 frames.
				m_fDelayTime += Time.fixedDeltaTime;
				if (m_fDelayTime > m_resetDelay) {
					BasicGameLogic.AllQubeRollBack();
					Application.LoadLevel(0);
					Time.timeScale = 1.0f;
					m_bEnable = false;
				}
			} else {
				foreach (Touch touch in Input.touches){
					if (touch.phase == TouchPhase.Began)
					{
						Ray ray = Camera.main.ScreenPointToRay(touch.position);
						RaycastHit hit;
		
						if (Physics.Raycast(ray, out hit))
						{
							TryAgainGUIInput s = hit.collider.GetComponent<TryAgainGUIInput>();
							if (s) {
								m_touchedBtn = true;
								m_tryAgainFocus.renderer.enabled = true;
								m_tryAgainUnFocus.renderer.enabled = false;
							}
						}
					}
				}
				if (Input.GetMouseButtonDown(0)) {
				 	Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
		
					if (Physics.Raycast(ray, out hit))
					{
						TryAgainGUIInput s = hit.collider.GetComponent<TryAgainGUIInput>();
						if (s) {
							m_touchedBtn = true;
							m_tryAgainFocus.renderer.enabled = true;
							m_tryAgainUnFocus.renderer.enabled = false;
						}
					}
				}
			}
		}
	}
	void OnMouseOver() {
		m_tryAgainFocus.renderer.enabled = true;
		m_tryAgainUnFocus.renderer.enabled = false;
	}
	void OnMouseExit() {
		m_tryAgainFocus.renderer.enabled = false;
		m_tryAgainUnFocus.renderer.enabled = true;
	}
	public void Enable ()
	{
		collider.enabled = true;
		m_bEnable = true;
	}
	public void Disable ()
	{
		collider.enabled = false;
		m_bEnable = false;
	}
	public void Touched() {
		m_touchedBtn = true;
		m_tryAgainFocus.renderer.enabled = true;
		m_tryAgainUnFocus.renderer.enabled = false;
	}
}
