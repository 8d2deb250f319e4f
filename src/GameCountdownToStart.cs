/*
 * Runs the three-two-one countdown before play. Start hides the three digit sprites, shows the
 * message mask and starts a forced fade from black. Update waits until that fade and any pause are
 * over, then lowers m_fTime from 3 and shows and sounds each digit once as the value enters its
 * one-second band. Below zero it hides every sprite and the mask, marks the game ready in
 * BasicGameLogic and plays the start sound, after which IsGameReady skips the countdown.
 */
using UnityEngine;

public class GameCountdownToStart : MonoBehaviour 
{
	static GameObject m_titleCD_01 = null;
	static GameObject m_titleCD_02 = null;
	static GameObject m_titleCD_03 = null;
	static GameObject m_msgMask = null;
	
	public AudioClip gameStartSFX;
	float m_fTime;
	public float m_fadeTime = 1.0f;
	
	// Use this for initialization
	void Start () 
	{				
		m_titleCD_01 = GameObject.Find("countdown_01_ex2D");
		m_titleCD_01.renderer.enabled = false;
		
		m_titleCD_02 = GameObject.Find("countdown_02_ex2D");
		m_titleCD_02.renderer.enabled = false;
		
		m_titleCD_03 = GameObject.Find("countdown_03_ex2D");
		m_titleCD_03.renderer.enabled = false;
		
		m_msgMask = GameObject.Find("messageMask_ex2D");
		m_msgMask.renderer.enabled = true;
		
		m_fTime = 3.0f;
		// Passing true makes the fade advance by fixedDeltaTime per frame instead of deltaTime.
		FadeInOut.FadeOut(new Color(0, 0, 0, 1.0f), m_fadeTime, true);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(FadeInOut.IsFade())
		return;
		
		if(BasicGameLogic.IsPauseGame()) return;
		
		if(!BasicGameLogic.IsGameReady())
		{
			// The fixed timestep is subtracted once per Update call, so the countdown's real
			// duration follows the frame rate.
			m_fTime -= Time.fixedDeltaTime;
			// Bands: 3 to 2 shows digit 03, 2 to 1 shows 02, 1 to 0 shows 01; for example, 1.4
			// falls in the second band.
			if(m_fTime >= 2.0f)
			{
				// Checking the renderer first makes the swap and sound happen once per band, not
				// on every frame.
				if(!m_titleCD_03.renderer.enabled)
				{
					m_titleCD_01.renderer.enabled = false;
					m_titleCD_02.renderer.enabled = false;
					m_titleCD_03.renderer.enabled = true;
					m_titleCD_03.audio.Play ();
				}
			}
			else if(m_fTime >= 1.0f)
			{
				if(!m_titleCD_02.renderer.enabled)
				{
					m_titleCD_01.renderer.enabled = false;
					m_titleCD_02.renderer.enabled = true;
					m_titleCD_03.renderer.enabled = false;
					m_titleCD_02.audio.Play ();
				}
			}
			else if(m_fTime >= 0.0f)
			{
				if(!m_titleCD_01.renderer.enabled)
				{
					m_titleCD_01.renderer.enabled = true;
					m_titleCD_02.renderer.enabled = false;
					m_titleCD_03.renderer.enabled = false;
					m_titleCD_01.audio.Play ();
				}
			}
			else
			{
				m_titleCD_01.renderer.enabled = false;
				m_titleCD_02.renderer.enabled = false;
				m_titleCD_03.renderer.enabled = false;
				m_msgMask.renderer.enabled = false;
				BasicGameLogic.SetGameReady();
				SoundSystem.PlaySFX(gameStartSFX);
			}
		}
	}
}
