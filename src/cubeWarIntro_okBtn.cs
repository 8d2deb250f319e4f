/*
 * Handles the intro screen's OK button. A left click that raycasts onto any button of this type
 * calls Touched, which swaps the off sprite for the on sprite, disables the collider so the button
 * cannot fire twice, starts a fade and plays the press sound. Update then counts up to
 * m_loginFBDelayTime and switches to the country-competition mode. It loads scene 2 if a country
 * is already saved and the country selection scene if not. The two sprite objects are static, so
 * every instance shares them, and they must exist when Start runs.
 */
using UnityEngine;

public class CubeWarIntro_OkBtn : MonoBehaviour
{
    public Camera	uiCamera;
	public AudioClip	pressSFX;
    public float	m_loginFBDelayTime = 1.0f;
    
    static GameObject	m_okOn;
    static GameObject	m_okOff;

    Color		m_invalidColor;
    Color		m_validColor;
	
	bool		m_bTouched;
	float		m_fTime;
	
	public bool DebugMode;

    // Use this for initialization
    void Start()
    {
		m_okOn = GameObject.Find("OK_btn_On");
		m_okOn.renderer.enabled = false;
		m_okOff = GameObject.Find("OK_btn_Off");
		m_okOff.renderer.enabled = true;
		
        m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update()
	{
		// The timer runs before the fade check below, so it keeps counting while the fade started
		// by Touched is playing.
		if(m_bTouched)
		{
			m_fTime += Time.deltaTime;
			
			if(m_fTime > m_loginFBDelayTime)
			{
				GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CUBEWAR);
				
				if (PlayerPrefs.HasKey("Country"))
				{
					Application.LoadLevel(2);
				}
				else
				{
					Application.LoadLevel("CountrySelection");
				}
				
				m_fTime = 0.0f;
				SoundSystem.StopBGM();
			}
		}
		
		// Clicks are ignored while any fade is running.
		if (FadeInOut.IsFade())
			return;
		
		if (Input.GetMouseButtonDown(0)) {
			Debug.Log("Fire!");
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				CubeWarIntro_OkBtn btn = hit.collider.GetComponent<CubeWarIntro_OkBtn>();
				if (btn) {
					btn.Touched();
				}
			}
		}
	}
	
	public void Touched()
	{
		m_bTouched = true;
		FadeInOut.FadeIn(new Color(0f, 0f, 0f, 0f), m_loginFBDelayTime, false);
		m_okOn.renderer.enabled = true;
		m_okOff.renderer.enabled = false;
		this.collider.enabled = false;
        SoundSystem.PlaySFX(pressSFX);
    }
	
	public void SetDebugMode(bool val)
	{
		DebugMode = val;
		if(val)
		{
			this.collider.enabled = true;
		}
	}
	
	/// <summary>
	/// Dims the off sprite and blocks touches. DebugMode keeps the collider on so the button stays
	/// usable.
	/// </summary>
	public void On()
	{
		m_okOff.GetComponent<exSprite>().color = m_invalidColor;
		this.collider.enabled = false;
		if (DebugMode)
		{
			this.collider.enabled = true;
		}
	}
	
	public void Off()
	{
        m_okOff.GetComponent<exSprite>().color = m_validColor;
		m_okOn.renderer.enabled = false;
		m_okOff.renderer.enabled = true;
		this.collider.enabled = true;
	}

    /// <summary>
    /// Vaild and Invaild only change the off sprite's tint and never touch the collider.
    /// </summary>
    public void Vaild()
    {
        m_okOff.GetComponent<exSprite>().color = m_validColor;
    }

    public void Invaild()
    {
        m_okOff.GetComponent<exSprite>().color = m_invalidColor;
    }
}
