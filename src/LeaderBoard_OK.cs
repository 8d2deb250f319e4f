/*
 * Acts as the leaderboard's OK button. A click, raycast through uiCamera, that hits this collider
 * calls Touched, which swaps the On and Off sprites, disables the collider, plays a sound and
 * starts a fade. Once m_loginFBDelayTime has built up, Update loads scene 1 and stops the
 * background music. On, Off, Vaild, Invaild and SetDebugMode let other code grey out or re-enable
 * the button.
 */
using UnityEngine;

public class LeaderBoard_OK : MonoBehaviour
{
	public Camera uiCamera;
	public AudioClip pressSFX;
	
	/// <summary>
	/// Static and found by name in Start, so every instance shares the same two sprite objects.
	/// </summary>
	static GameObject m_okOn = null;
	static GameObject m_okOff = null;
	public float m_loginFBDelayTime = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		m_okOn = GameObject.Find("OK_btn_On");
		m_okOn.renderer.enabled = false;
		m_okOff = GameObject.Find("OK_btn_Off");
		m_okOff.renderer.enabled = true;
		
		m_invalidColor = new Color(0.5F, 0.5F, 0.5F, 0.5F);
		m_validColor = new Color(1.0F, 1.0F, 1.0F, 1.0F);
	}
	
	private Color m_invalidColor;
	private Color m_validColor;
	
	private bool m_bTouched = false;
	private float m_fTime = 0f;
	public bool DebugMode;
	
	// Update is called once per frame
	void Update () 
	{
		if( m_bTouched )
		{
			// Adds the frame's elapsed time, so the scene loads after the delay in seconds, as the
			// fade of the same length ends.
			m_fTime += Time.deltaTime;
			if( m_fTime > m_loginFBDelayTime )
			{
				Application.LoadLevel( 1 );
				m_fTime = 0f;
				SoundSystem.StopBGM();
			}
		}
		
		// Clicks are ignored while a fade runs, but the countdown above keeps going.
		if( FadeInOut.IsFade() )
			 return;
				
				if( Input.GetMouseButtonDown( 0 ) )
				{
					Debug.Log("Fire!");
					Ray ray = uiCamera.ScreenPointToRay( Input.mousePosition );
					RaycastHit hit;
					if( Physics.Raycast( ray, out hit ) )
					{
						LeaderBoard_OK i = hit.collider.GetComponent<LeaderBoard_OK>();
						if( i )
							i.Touched();
					}
				}
	}
		
	public void Touched()
	{
		m_bTouched = true;
		FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_loginFBDelayTime, false);
		m_okOn.renderer.enabled = true;	
		m_okOff.renderer.enabled = false;
		
		// Disabling the collider stops a second click from restarting the fade.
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
	/// Greys the button and disables it, unless DebugMode keeps it clickable.
	/// </summary>
	public void On()
	{
		m_okOff.GetComponent<exSprite>().color = m_invalidColor;
		this.collider.enabled = false;
		if(DebugMode)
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
	
	public void Vaild()
	{
		m_okOff.GetComponent<exSprite>().color = m_validColor;
	}
	
	public void Invaild()
	{
		m_okOff.GetComponent<exSprite>().color = m_invalidColor;
	}
}
