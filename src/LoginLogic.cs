/*
 * Shows the login screen when its scene starts. Awake finds the two login button objects by name
 * and stores them in static fields. Start then fades the black overlay out and enables both
 * buttons. HideLoginMenu does the reverse: it fades back to black and disables both buttons.
 */
using UnityEngine;

public class LoginLogic : MonoBehaviour
{
    private static GameObject m_loginPlayBtnGUI;
    private static GameObject m_loginFBBtnGUI;

    public float m_fadeTime = 1;

    void Awake()
    {
		// Awake runs before Start, so both references are set by the time ShowLoginMenu reads
		// them.
		m_loginPlayBtnGUI = GameObject.Find("LoginPlayBtn_Dummy");	
		m_loginFBBtnGUI = GameObject.Find("LoginFBBtn_Dummy");	
    }

	// Use this for initialization
	void Start () {
		ShowLoginMenu();
    }

	private void ShowLoginMenu() {
        FadeInOut.FadeOut(new Color(0, 0, 0, 1), m_fadeTime, false);
        m_loginPlayBtnGUI.GetComponent<LoginPlayBtn>().Enable();
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().Enable();
	}

    private void HideLoginMenu()
    { 
        FadeInOut.FadeIn(new Color(0, 0, 0, 1), m_fadeTime, false);
        m_loginPlayBtnGUI.GetComponent<LoginPlayBtn>().Disable();
        m_loginFBBtnGUI.GetComponent<LoginFBBtn>().Disable();
    }
}
