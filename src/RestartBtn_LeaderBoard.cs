/*
 * Restart button for the leaderboard. A click ray-cast through uiCamera calls Touched, which shows
 * the pressed sprite, starts a screen fade and plays a sound. Update then waits
 * m_restartDelayTime, reloads a game scene chosen by mode, restores normal time scale and stops
 * the background music.
 */
using UnityEngine;

public class RestartBtn_LeaderBoard : MonoBehaviour {
	
	private GameObject m_restartOff;
	private GameObject m_restartOn;

	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;
		
	public float m_restartDelayTime = 0.3f;
	public Camera	uiCamera;
	public AudioClip pressSFX;
	
	void Awake() {	
		
		m_bEnable = false;
		m_bTouched = false;
		
		//find 
		m_restartOff = GameObject.Find("restartOff_ex2D");
		m_restartOff.renderer.enabled = true;

		m_restartOn = GameObject.Find("restartOn_ex2D");
		m_restartOn.renderer.enabled = false;
	}
	
	// Use this for initialization
	void Start () {

		m_fTime = 0.0f; 
		m_bEnable = true;
		Enable ();

	}

	void Update () {

		if (m_bEnable == true) {

			if(m_bTouched == true){
				// Advances a fixed step per frame; with 0.02 per step and a 0.3 delay, the scene
				// loads after roughly 16 frames.
				m_fTime+= Time.fixedDeltaTime;
				if (m_fTime > m_restartDelayTime){

					// ONEMIN and CUBEWAR modes load scene index 2; every other mode loads index 3.
					if(GlobalConfigObject.GetGameMode()==GlobalConfigObject.GameMode.ONEMIN||GlobalConfigObject.GetGameMode()==GlobalConfigObject.GameMode.CUBEWAR){
						Application.LoadLevel(2);
					}
					else{
						Application.LoadLevel(3);
					}
					Time.timeScale = 1.0f;
					m_fTime = 0.0f;
					m_bEnable = false;
					SoundSystem.StopBGM();
				}
			}else if (Input.GetMouseButtonDown(0)){

				Debug.Log ("restart ray");
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast( ray, out hit))
				{
					Debug.Log (hit.collider.gameObject.name);
					RestartBtn_LeaderBoard RS = hit.collider.GetComponent<RestartBtn_LeaderBoard>();
					if(RS)
					{
						// Touched runs on whichever button was hit, not necessarily this one.
						RS.Touched();
					}
					
				}
			}
		}
	}

	public void Touched(){
		m_bTouched = true;
		m_restartOff.renderer.enabled = false;
		m_restartOn.renderer.enabled = true;
		FadeInOut.FadeIn(new Color(0f,0f,0f,0f),m_restartDelayTime,true);
		SoundSystem.PlaySFX (pressSFX);
	}
	public void Enable(){
		gameObject.collider.enabled = true;
		m_restartOff.renderer.enabled = true;
		m_restartOn.renderer.enabled = false;
		m_bEnable = true;
	}
	public void Disable(){
		gameObject.collider.enabled = false;
		m_restartOff.renderer.enabled = false;
		m_restartOn.renderer.enabled = false;
		m_bEnable = false;
	}
}
