/*
 * Country-competition mode button that does nothing until Enable is called. While it is enabled
 * and no fade is running, a left click landing on any button of this type shows the on sprite,
 * starts a fade and plays the press sound. Once m_cubeWarDelayTime has accumulated, the game mode
 * is set. Scene 11 loads if a country is saved, otherwise the country selection scene loads. The
 * sprite objects are static and shared by all instances.
 */
using UnityEngine;

public class CubeWarModeBtn : MonoBehaviour
{
    public Camera		uiCamera;
    public AudioClip	pressSFX;
    public float		m_cubeWarDelayTime = 1.0f;
    
	static GameObject	m_cubeWarOff;
	static GameObject	m_cubeWarOn;
	static GameObject	m_ktServerMgr;
	
	float		m_fTime;
	bool		m_bEnable;
	bool		m_bTouched;
	// Use this for initialization
	void Awake()
    {
        m_cubeWarOff = GameObject.Find("cubeWarOff_ex2D");
        m_cubeWarOn = GameObject.Find("cubeWarOn_ex2D");
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		m_bEnable = false;
		m_bTouched = false;
	}
	
	void Start()
	{
		m_fTime = 0.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(m_bEnable)
		{
			// This check sits before the timer, so the delay only accumulates once the fade has
			// finished.
			if (FadeInOut.IsFade())
                return;
				
			if(m_bTouched)
			{
				m_fTime += Time.deltaTime;
				
				if(m_fTime > m_cubeWarDelayTime)
				{
					GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CUBEWAR);
					
					if (PlayerPrefs.HasKey("Country"))
					{
						Application.LoadLevel(BasicGameLogic.CUBEMODE_SCENE);
					}
					else
					{
						Application.LoadLevel("CountrySelection");
					}
					
					m_fTime = 0.0f;
					// Clearing m_bEnable stops this button from triggering any further loads.
					m_bEnable = false;
					SoundSystem.StopBGM();
                }
			}
			else
			{
				if (Input.GetMouseButtonDown(0))
				{
					Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit))
					{
						CubeWarModeBtn btn = hit.collider.GetComponent<CubeWarModeBtn>();
						if (btn)
						{
							m_bTouched = true;
							
							m_cubeWarOff.renderer.enabled = false;
							m_cubeWarOn.renderer.enabled = true;
							
							FadeInOut.FadeIn(new Color(0f, 0f, 0f, 0f), m_cubeWarDelayTime, false);

                            SoundSystem.PlaySFX(pressSFX);
						}
					}
				}
			}
        }
	}
	
	public void Enable()
	{
		gameObject.collider.enabled = true;
		m_cubeWarOff.renderer.enabled = true;
		m_cubeWarOn.renderer.enabled = false;
		m_bEnable = true;
	}
	
	/// <summary>
	/// Hides both sprites and blocks input until Enable is called again.
	/// </summary>
	public void Disable()
	{
		gameObject.collider.enabled = false;
		m_cubeWarOff.renderer.enabled = false;
		m_cubeWarOn.renderer.enabled = false;
		m_bEnable = false;		
	}
}
