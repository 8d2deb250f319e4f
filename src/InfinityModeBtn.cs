/*
 * Handles a tap on the infinity-mode button. While the button is enabled, a click whose ray
 * through uiCamera hits any collider carrying this component swaps the off/on sprites, starts a
 * fade and plays a sound. Once m_infinityDelayTime has passed, it sets infinity mode, loads scene
 * index 3 and stops the music. Enable must be called before Update reacts at all.
 */
using UnityEngine;

public class InfinityModeBtn : MonoBehaviour {
	public Camera uiCamera;
	public AudioClip pressSFX;
	public float m_infinityDelayTime = 1.0f;
	
	/// <summary>
	/// Static, so every instance shares the pair found by the most recent Awake.
	/// </summary>
	private static GameObject m_infinityOff;
	private static GameObject m_infinityOn;	
		
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;

	void Awake() {
		m_infinityOff = GameObject.Find("infinityOff_ex2D");
		m_infinityOn = GameObject.Find("infinityOn_ex2D");
		m_bEnable = false;
		m_bTouched = false;		
	}
	// Use this for initialization
	void Start () {
		m_fTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bEnable) {
			// Nothing here runs while a fade is active, including the countdown after a touch.
			if(FadeInOut.IsFade())
			{
				return;
			}
			if(m_bTouched)
			{
				m_fTime += Time.deltaTime;
				if(m_fTime > m_infinityDelayTime) {
					GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.INFINITY);
					Application.LoadLevel(3);
					m_fTime = 0.0f;
					m_bEnable = false;			
					SoundSystem.StopBGM();
				}

			} else if(Input.GetMouseButtonDown (0)) {
				Ray r = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(r, out hit)) {	
					InfinityModeBtn testObj = hit.collider.GetComponent<InfinityModeBtn>();
					if (testObj) {
						m_bTouched = true;
						m_infinityOff.renderer.enabled = false;
						m_infinityOn.renderer.enabled = true;
						FadeInOut.FadeIn(new Color(0.0f, 0.0f, 0.0f, 0.0f), m_infinityDelayTime, false);
						SoundSystem.PlaySFX(pressSFX);
					}
				}
			}
		}
	}
	
	public void Enable() {
		gameObject.collider.enabled = true;
		m_infinityOff.renderer.enabled = true;
		m_infinityOn.renderer.enabled = false;
		m_bEnable = true;			
	} 
	
	public void Disable() {
		gameObject.collider.enabled = false;
		m_infinityOff.renderer.enabled = false;
		m_infinityOn.renderer.enabled = false;	
		m_bEnable = false;			
	}	
}
