/*
 * Fades a loading overlay of plane and text in to color In or out from color Out. FadeIn or
 * FadeOut starts the fade, and Update drives it each frame. Fade state is static and shared by
 * every instance, while elapsed time is per instance.
 */
using UnityEngine;

public class LoadingPlane : MonoBehaviour {

	private enum FadeOp {FADEIN=0x0, FADEOUT=0x1, NONE=0x2};	
	private static bool m_bEnable;
	private static bool m_forceUpdate;	//for scaling case
	private float m_Time;
	private static float m_fadeTime;
	private static FadeOp m_fadeOP;	

	public exSpriteFont LoadingText;
	public exSprite Plane;
	public Color In;
	public Color Out;
	public Color curColor;

	// Use this for initialization
	void Start () {
		m_fadeOP = FadeOp.FADEIN;
		LoadingText.enabled = true;
		Plane.enabled = true;

		// In these two scenes the overlay starts hidden and idle.
		if(Application.loadedLevelName == "FacebookLogin"||Application.loadedLevelName == "RocketQubeGame"){
			m_fadeOP = FadeOp.NONE;
			LoadingText.enabled = false;
			Plane.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_bEnable ==true) {
			if(m_forceUpdate == true){
				// forceUpdate advances a fixed step per frame rather than frame time.
				m_Time += Time.fixedDeltaTime;
			}else{
				m_Time += Time.deltaTime;
			}
			
			// With m_fadeTime 0.5 and m_Time 0.25, progress is 0.5, which gives alpha 0.5 in
			// either direction; at the end the op becomes NONE and updates stop.
			float progress = m_Time / m_fadeTime;
			if (progress >= 1.0f)
				progress = 1.0f;
			
			if (m_fadeOP == FadeOp.FADEIN)
			{
				float alpha = progress;
				if (alpha >= 1.0f)
				{
					alpha = 1.0f;
					m_fadeOP = FadeOp.NONE;
					m_bEnable = false;
					m_Time=0.0f;
				}

				curColor = In;
				curColor.a = alpha;
				Plane.color = curColor;
				LoadingText.botColor = curColor;
				LoadingText.topColor = curColor;

			}else if (m_fadeOP == FadeOp.FADEOUT)
			{
				float alpha = 1.0f - progress;
				
				if (alpha <= 0.0f)
				{
					alpha = 0.0f;
					m_fadeOP = FadeOp.NONE;
					m_bEnable = false;
					m_Time=0.0f;
				}
				curColor = Out;
				curColor.a = alpha;
				Plane.color = curColor;
				LoadingText.botColor = curColor;
				LoadingText.topColor = curColor;
			}else
			{
				// Reached only when enabled with op NONE; hides the overlay.
				Plane.enabled = false;
				LoadingText.enabled = false;
				m_bEnable = false;
				m_Time=0.0f;
			}
		}
	}
	public void FadeIn(float fadeTime, bool forceUpdate = false)
	{	
		m_fadeOP = FadeOp.FADEIN;
		LoadingText.enabled = true;
		Plane.enabled = true;
		m_bEnable = true;
		m_forceUpdate = forceUpdate;
		m_fadeTime = fadeTime;
	}
	public void FadeOut(float fadeTime, bool forceUpdate = false)
	{
		// Unlike FadeIn, this does not re-enable the sprites, and neither call resets m_Time.
		m_fadeOP = FadeOp.FADEOUT;
		m_bEnable= true;
		m_forceUpdate = forceUpdate;
		m_fadeTime = fadeTime;
	}
}
