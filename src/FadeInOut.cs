using UnityEngine;

public class FadeInOut : MonoBehaviour 
{
	enum FadeOp
	{
		FADEIN,
		FADEOUT,
		NONE
	};
	
	static GUITexture m_fadePlanGUITex = null;
	static Color m_fadeColor;
	static Color m_fontColor;
	static FadeOp m_fadeOP;
	static bool m_bEnable;
	static bool m_forceUpdate;
	static float m_fadeTime = 1.0f;
					
	static float m_Time;
	
	void Awake()
	{
		//don't destroy this object across the scene
		GameObject.DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () 
	{
		//get the GUI texture component which would be fading
		m_fadePlanGUITex = gameObject.GetComponent<GUITexture>();
		
		//set it to fit the whole screen
		m_fadePlanGUITex.pixelInset = new Rect(-Screen.width*0.5f, -Screen.height*0.5f, Screen.width, Screen.height);
		
		//don't enable it at first
		m_fadePlanGUITex.enabled = false;
		
		//fade disabled and fade in/out not start
		m_bEnable = false;
		m_forceUpdate = false;
		m_fadeOP = FadeOp.NONE;
		m_Time = 0;
		m_fontColor = Color.white;
		
		gameObject.AddComponent<ShowLogo>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bEnable)
		{
			if(m_forceUpdate)
			m_Time += (Time.fixedDeltaTime);
			else
			m_Time += (Time.deltaTime);
			
			float step = m_Time/m_fadeTime;
			if(step >= 1.0f) step = 1.0f;
			
			if(m_fadeOP == FadeOp.FADEIN)
			{
				float alpha = step;
				if(alpha >= 1.0f)
				{
					alpha = 1.0f;
					m_fadeOP = FadeOp.NONE;
					m_bEnable = false;
					m_Time = 0;
				}
				
				Color tempColor = m_fadeColor;
				tempColor.a = alpha;
				
				m_fadePlanGUITex.color = tempColor;
			}
			else if(m_fadeOP == FadeOp.FADEOUT)
			{
				float alpha = 1.0f - step;
				if(alpha <= 0.0f)
				{
					alpha = 0.0f;
					m_fadeOP = FadeOp.NONE;
					m_bEnable = false;
					m_Time = 0;
					m_fadePlanGUITex.enabled = false;
				}			
				
				Color tempColor = m_fadeColor;
				tempColor.a = alpha;
				
				m_fadePlanGUITex.color = tempColor;
			}
			else
			{
				m_fadePlanGUITex.enabled = false;
				m_bEnable = false;
				m_Time = 0;
			}
		}
	}
	
	public static void FadeIn(Color fadeColor, float fadeTime, bool forceUpdate = false)
	{
		m_bEnable = true;
		m_forceUpdate = forceUpdate;
		m_Time = 0;
		//enable the picture
		m_fadePlanGUITex.enabled = true;
		
		//fade in op
		m_fadeOP = FadeOp.FADEIN;
		
		//fade ready
		m_fadeColor = fadeColor;
		m_fadeTime = fadeTime;
	}
	
	public static void FadeOut(Color fadeColor, float fadeTime, bool forceUpdate = false)
	{
		m_bEnable = true;
		m_forceUpdate = forceUpdate;
		m_Time = 0;
		//enable the picture
		m_fadePlanGUITex.enabled = true;
		
		//fade out op
		m_fadeOP = FadeOp.FADEOUT;
		//fade ready
		m_fadeColor = fadeColor;
		m_fadeTime = fadeTime;
	}
	
	public static bool IsFade()
	{
		if(m_fadeOP == FadeOp.NONE)
		return false;
		
		return true;
	}
}
