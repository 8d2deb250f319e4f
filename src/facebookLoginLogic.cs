/*
 * Sets up the social-network login screen. It fades in from black, switches to the Japanese
 * content sprite when the system language is Japanese, finds the quit and login button objects,
 * and enables both. HideLoginMenu fades back to black and disables the buttons, while
 * DisableAllBtn only turns off their colliders so they stay visible.
 */
using UnityEngine;

public class FacebookLoginLogic : MonoBehaviour {
	
	static GameObject m_noBtnGUI;
	static GameObject m_loginFBBtnGUI;
	
	public Material JPMat;
	public exSprite Content;
	public exSprite ContentJP;
	public exAtlas atlas;
	
	public float m_fadeTime = 1.0f;
	
	// Use this for initialization
	void Start () {
		FadeInOut.FadeOut(new Color(0f, 0f, 0f, 1f), m_fadeTime, true);
		
		Debug.Log(GlobalConfigObject.GetSysLanguage());
		
		if (GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			ContentJP.enabled = true;
			Content.enabled = false;
		}
		
		// These statics must be found before ShowLoginMenu uses them, and every instance shares
		// them.
		m_noBtnGUI = GameObject.Find("noBtn_Dummy");
        m_loginFBBtnGUI = GameObject.Find("LoginFBBtn_Dummy");
		ShowLoginMenu();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ShowLoginMenu()
	{
		FadeInOut.FadeOut(new Color(0f, 0f, 0f, 1f), m_fadeTime, false);
		m_noBtnGUI.GetComponent<QuitBtn>().Enable();
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().Enable();
    }

    void HideLoginMenu()
	{
		FadeInOut.FadeIn(new Color(0f, 0f, 0f, 1f), m_fadeTime, false);
		m_noBtnGUI.GetComponent<QuitBtn>().Disable();
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().Disable();
    }
	
	public void DisableAllBtn()
	{
		m_noBtnGUI.GetComponent<QuitBtn>().SetCollider(false);
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().SetCollider(false);
    }
}
