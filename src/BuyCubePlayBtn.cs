/*
 * Play button of the cube purchase screen. It does nothing until Enable is called, which
 * BuyCubesLogic does from its Start. After that, a click on its collider shows the on sprite,
 * plays a sound and starts a fade. Once m_playDelayTime seconds pass, the running cube count is
 * sent through BuyCubesLogic and scene 3 is loaded. Disable hides both sprites and turns the
 * collider off.
 */
using UnityEngine;

public class BuyCubePlayBtn : MonoBehaviour {
	public Camera uiCamera;
	public float m_playDelayTime = 1.0f;
	public AudioClip pressSFX;
	private static GameObject m_playOff;
	private static GameObject m_playOn;
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;

	// Use this for initialization
	void Awake () {
		m_playOff = GameObject.Find("playOff_ex2D");
		m_playOn = GameObject.Find("playOn_ex2D");
		m_bEnable = false;
		m_bTouched = false;
	}

	void Start(){
		m_fTime = 0.0f;	
	}	

	// Update is called once per frame
	void Update () {
		if(m_bEnable) {
			// No input and no countdown while a fade runs, so the delay only starts adding up once
			// the fade started on touch has ended.
			if(FadeInOut.IsFade()){
				return;
			}
			if(m_bTouched){
				m_fTime += Time.deltaTime;
				
				if (m_fTime > m_playDelayTime) {
					// save num cubes
					BuyCubesLogic.UpdateNumCubesToData();

					Application.LoadLevel(3);
					
					m_fTime = 0.0f;
					// Clearing m_bEnable keeps the save and the scene load from repeating on later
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
					BuyCubePlayBtn playBtn = hitInfo.collider.GetComponent<BuyCubePlayBtn>();
					if (playBtn) {
						m_bTouched = true;

						m_playOff.renderer.enabled = false;
						m_playOn.renderer.enabled = true;
						FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_playDelayTime, false);
						SoundSystem.PlaySFX(pressSFX);
					}
				}
			}
		}
	}

	public void Enable(){
		this.gameObject.collider.enabled = true;	
		m_playOff.renderer.enabled = true;
		m_playOn.renderer.enabled = false;
		
		m_bEnable = true;
	}
	
	public void Disable(){
		this.gameObject.collider.enabled = false;
		m_playOff.renderer.enabled = false;
		m_playOn.renderer.enabled = false;
		
		m_bEnable = false;
	}
}
