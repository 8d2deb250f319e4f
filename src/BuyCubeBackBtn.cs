/*
 * Back button of the cube purchase screen. A click that hits this object's collider shows the on
 * sprite, plays a sound and starts a fade. Once m_backDelayTime seconds have passed, Update loads
 * scene 1 and stops the music. Enable and Disable set the collider, both sprites and the m_bEnable
 * flag that gates Update, and Start enables the button itself.
 */
using UnityEngine;

public class BuyCubeBackBtn : MonoBehaviour {
	public Camera uiCamera;
	public AudioClip pressSFX;
	public float m_backDelayTime = 1.0f;
	private static GameObject m_backOff;
	private static GameObject m_backOn;
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;

	// Use this for initialization
	void Awake () {
		m_backOff = GameObject.Find("backOff_ex2D");
		m_backOn = GameObject.Find("backOn_ex2D");
		m_bEnable = false;
		m_bTouched = false;

	}

	void Start(){
		m_fTime = 0.0f;
		// Enable uses the sprites that Awake found by name, so it has to run after Awake, as it
		// does here from Start.
		Enable();
	}	
	
	// Update is called once per frame
	void Update () {
	
		if (m_bEnable) {
			if(FadeInOut.IsFade()){
				return;
			}
			if(m_bTouched){
				m_fTime += Time.deltaTime;
				
				if (m_fTime > m_backDelayTime) {
					Application.LoadLevel(1);
					
					m_fTime = 0.0f;
					// Clearing m_bEnable stops Update from loading the scene again on later
					// frames.
					m_bEnable = false;
					// BGM	
					SoundSystem.StopBGM();
				}
			}
			else if(Input.GetMouseButtonDown(0)){
				// create a ray from the camera
				// and casting it to hitInfo
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo)) {
					BuyCubeBackBtn backBtn = hitInfo.collider.GetComponent<BuyCubeBackBtn>();
					if (backBtn) {
						m_bTouched = true;

						m_backOff.renderer.enabled = false;
						m_backOn.renderer.enabled = true;
						FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_backDelayTime, false);
						SoundSystem.PlaySFX(pressSFX);
					}
				}
			}
		}

	}

	public void Enable(){
		this.gameObject.collider.enabled = true;	
		m_backOff.renderer.enabled = true;
		m_backOn.renderer.enabled = false;
		
		m_bEnable = true;
	}
	
	public void Disable(){
		this.gameObject.collider.enabled = false;
		m_backOff.renderer.enabled = false;
		m_backOn.renderer.enabled = false;
		
		m_bEnable = false;
	}
}
