/*
 * Runs the Play button on the login screen. A tap on any LoginPlayBtn collider shows the pressed
 * sprite, starts a fade lasting m_loginPlayDelayTime, plays the press sound and calls
 * KtServer.Login. Update returns early while any fade runs, so the delay count starts only after
 * that fade ends; with the default 1.0 the scene loads about two seconds after the tap. It loads
 * build index 1, or GotoTestingScene when that is non-empty.
 */
using UnityEngine;

public class LoginPlayBtn : MonoBehaviour
{
	static GameObject m_loginPlayOff;
	static GameObject m_loginPlayOn;
    static GameObject m_ktServerMgr;
	
	private float m_fTime;
	private bool m_bEnable;
	private bool m_bTouched;
	
	public float m_loginPlayDelayTime = 1.0f;
	public Camera uiCamera;
	public AudioClip pressSFX;
	
	/// <summary>
	/// Empty means build index 1 is loaded.
	/// </summary>
	public string GotoTestingScene = "";

	void Awake()
	{
		m_loginPlayOff = GameObject.Find("LoginPlayOff_ex2D");
		m_loginPlayOn = GameObject.Find("LoginPlayOn_ex2D");
        m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		
		m_bEnable = false;	
		m_bTouched = false;
	}

	void Start () 
	{
		m_fTime = 0.0f;
		Enable();
	}
	
	void Update () 
	{
        if (m_bEnable == false)
            return;
		
		if (FadeInOut.IsFade())
			return;
		
		if( m_bTouched )
		{
			m_fTime += Time.deltaTime;
			if( m_fTime > m_loginPlayDelayTime )
			{
				if( GotoTestingScene.Length == 0 )
				{
					Application.LoadLevel(1);
				}
				else
				{
					Application.LoadLevel( GotoTestingScene );
				}
				
				m_fTime = 0.0f;
				// Cleared so the level load is issued only once.
				m_bEnable = false;
                SoundSystem.StopBGM();
			}
		}
		else
		{
			if ( Input.GetMouseButtonDown(0) )
			{
	            // 建立 UI射線 / Ray
	            Ray ray = uiCamera.ScreenPointToRay( Input.mousePosition ); 
	
	            RaycastHit hit;
	            if (Physics.Raycast(ray, out hit))
	            {
	                // 取出 物件上的 LoginPlayBtn script
	                var ui_script = hit.collider.GetComponent< LoginPlayBtn >();
	
	                // 如果是 目標 物件，執行動作
	                if (ui_script)
	                {
	                    m_bTouched = true;
						m_loginPlayOff.renderer.enabled = false;
						m_loginPlayOn.renderer.enabled = true;
						FadeInOut.FadeIn(new Color(0f, 0f, 0f, 0f), m_loginPlayDelayTime, false);
						
						SoundSystem.PlaySFX(pressSFX);
                        m_ktServerMgr.GetComponent<KtServer>().Login();
	                }
	            }
			}
		}
	}

	public void Enable()
	{
		gameObject.collider.enabled = true;
		m_loginPlayOff.renderer.enabled = true;
		m_loginPlayOn.renderer.enabled = false;
		m_bEnable = true;
	}

	public void Disable()
	{
		gameObject.collider.enabled = false;
		m_loginPlayOff.renderer.enabled = false;
		m_loginPlayOn.renderer.enabled = false;
		m_bEnable = false;
	}

}
