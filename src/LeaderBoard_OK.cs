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
	static GameObject doubleCubeOn_ex2D = null;
	static GameObject doubleCubeOff_ex2D = null;
	public float m_loginFBDelayTime = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		doubleCubeOn_ex2D = GameObject.Find("OK_btn_On");
		doubleCubeOn_ex2D.renderer.enabled = false;
		doubleCubeOff_ex2D = GameObject.Find("OK_btn_Off");
		doubleCubeOff_ex2D.renderer.enabled = true;
		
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
		doubleCubeOn_ex2D.renderer.enabled = true;	
		doubleCubeOff_ex2D.renderer.enabled = false;
		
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
		doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
		this.collider.enabled = false;
		if(DebugMode)
		{
			this.collider.enabled = true;
		}
	}
	
	public void Off()
	{
		doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
		doubleCubeOn_ex2D.renderer.enabled = false;
		doubleCubeOff_ex2D.renderer.enabled = true;
		this.collider.enabled = true;
	}
	
	public void Vaild()
	{
		doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}
	
	public void Invaild()
	{
		doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
	}
}
