/*
 * Flashes this object's renderer and plays warning audio as the highest idle cube rate from
 * BasicGameLogic approaches the limit. A rocket-high state uses its own clip and colour, flashes
 * twice as fast and reaches a higher peak alpha. Each flash waits m_fFilckGap / rate seconds,
 * ramps alpha up to its peak and back to zero, then hides the renderer and starts the next wait.
 */
using UnityEngine;

public class LimitWarning : MonoBehaviour 
{
	
	public float m_fHintFlickRate;
	public float m_fFilckGap;
	public Color warningColor;
	public Color rocketHighColor;
	
	private float m_fCurAlpha = 0f;
	private float m_fAlphaSign = 1f;
	private float m_fTimeDuration = 0f;
	
	public AudioClip warning;
	public AudioClip rocketHigh;
	
	// Use this for initialization
	void Start () 
	{
		m_fCurAlpha = 0f;
		m_fAlphaSign = 1f;
		m_fTimeDuration = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While the game is over or paused, audio is paused and the flash stops where it is.
		if(BasicGameLogic.IsGameOver() || BasicGameLogic.IsPauseGame())
		{
			if(audio.isPlaying)
			{
				audio.Pause();
			}
			return;
		}
		
		float rate = BasicGameLogic.GetHeightestIdleCubeRate();
		
		if(BasicGameLogic.inRocketHigh == true)
		{
			audio.clip = rocketHigh;
			
			if(!audio.isPlaying)
			{
				audio.Play();
			}
			
			m_fTimeDuration += Time.deltaTime;
			// A higher rate shortens the wait: a gap of 1 at a rate of 0.8 waits 1.25 seconds.
			if(m_fTimeDuration > m_fFilckGap / rate)
			{
				gameObject.renderer.material.color = rocketHighColor;
				gameObject.renderer.enabled = true;
				
				// Twice the normal ramp speed, with the direction set by m_fAlphaSign.
				m_fCurAlpha += m_fHintFlickRate * 2f * Time.deltaTime * rate * m_fAlphaSign;
				
				// Reverses at the 0.7 peak. Dropping below zero ends the flash and resets the
				// timer.
				if(m_fCurAlpha > 0.7f)
				{
					m_fAlphaSign = -1f;
					m_fCurAlpha = 0.7f;
				}
				else if(m_fCurAlpha < 0f)
				{
					m_fAlphaSign = 1f;
					m_fCurAlpha = 0f;
					m_fTimeDuration = 0f;
					
					gameObject.renderer.enabled = false;
				}
				
				Color rgba = gameObject.renderer.material.color;
				rgba.a = m_fCurAlpha;
				
				gameObject.renderer.material.color = rgba;
			}
			return;
		}
		
		// Below a rate of 0.7 the warning is hidden and silent.
		if(rate < 0.7f)
		{
			gameObject.renderer.enabled = false;
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		}
		else
		{
			if(!audio.isPlaying)
			{
				audio.clip = warning;
				audio.Play();
			}
			m_fTimeDuration += Time.deltaTime;
			if(m_fTimeDuration > m_fFilckGap / rate)
			{
				gameObject.renderer.material.color = warningColor;
				gameObject.renderer.enabled = true;
				
				// The same ramp as above at normal speed, with a peak of 0.5.
				m_fCurAlpha += m_fHintFlickRate * Time.deltaTime * rate * m_fAlphaSign;
				
				if(m_fCurAlpha > 0.5f)
				{
					m_fAlphaSign = -1f;
					m_fCurAlpha = 0.5f;
				}
				else if(m_fCurAlpha < 0f)
				{
					m_fAlphaSign = 1f;
					m_fCurAlpha = 0f;
					m_fTimeDuration = 0f;
					
					gameObject.renderer.enabled = false;
				}
				
				Color rgba = gameObject.renderer.material.color;
				rgba.a = m_fCurAlpha;
				
				gameObject.renderer.material.color = rgba;
			}			
		}
	}
}
