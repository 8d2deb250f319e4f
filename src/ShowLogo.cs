/*
 * Plays the logo splash: a fade out from black, a one-second hold, then a fade back to black while
 * KtServer.Login starts. After that it loads build index 1 if EndTutor exists, or the Tutorial
 * scene otherwise, and removes itself. The state advances only on frames with no fade running, so
 * each fade stage waits for its fade to finish.
 */
using UnityEngine;

public class ShowLogo : MonoBehaviour
{
	enum ShowLogoStage
	{
		LOGO_FADEOUT,
		LOGO_STAY,
		LOGO_FADEIN,
		LOGO_DONE,
	}
	
	ShowLogoStage m_SLState;
    static GameObject m_ktServerMgr;

	float m_Time;
	float m_fadeTime = 1.0f;

	// Use this for initialization
	void Start () 
	{
        m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		FadeInOut.FadeOut(new Color(0f, 0f, 0f, 1f), m_fadeTime, false);
        m_SLState = ShowLogoStage.LOGO_FADEOUT;
		m_Time = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( !FadeInOut.IsFade() )
		{
            switch (m_SLState)
			{
				case ShowLogoStage.LOGO_FADEOUT:

					m_SLState = ShowLogoStage.LOGO_STAY;
				break;

				case ShowLogoStage.LOGO_STAY:

                    // The hold timer starts only after the opening fade has ended.
                    m_Time += Time.deltaTime;
                    if (m_Time >= 1.0f)
                    {
                        m_Time = 0;
                        FadeInOut.FadeIn(new Color(0f, 0f, 0f, 1f), m_fadeTime, false);
                        m_SLState = ShowLogoStage.LOGO_FADEIN;
                        m_ktServerMgr.GetComponent<KtServer>().Login();
                    }
					
				break;

				case ShowLogoStage.LOGO_FADEIN:
					m_SLState = ShowLogoStage.LOGO_DONE;
				break;
					
				case ShowLogoStage.LOGO_DONE:
                    if (PlayerPrefs.HasKey("EndTutor"))
                    {                  
                        Application.LoadLevel(1);
                    }
                    else
                    {
                        Application.LoadLevel("Tutorial");
                    }
					// Removes only this component, so the level load is not requested again on
					// later frames.
					Destroy(this);
				break;
			}
		}
	}
}
