/*
 * Plays the end-of-round sequence after Enable is called, with SetTimeOut choosing the path and
 * sound first. In timeout mode it visits one row every 0.05 s, starting at row NUM_OF_ROW-1 and
 * going down, turning each qube there into the countdown material and idling it; the first row
 * without a qube ends the sweep and starts the combo bonus display. Otherwise a stage machine
 * waits for each FadeInOut fade: a white flash in, a flash out, destruction of every qube, then,
 * after three progress times, the game over menu and a reset.
 */
using UnityEngine;

public class GameOverBehaviour : MonoBehaviour {
	
	bool m_bEnable;
	bool b_Timeout;
	
	float m_Time;
	public float m_progressTime = 0.5f;	// time for per progress (appear and disappear frag qube)
	int m_updateY;						// for timeout
	
	public ComboBonusFont comboBonusFont;
	
	public AudioClip gameOverSFX;
	public AudioClip timeOutSFX;
	
	enum GameOverStage
	{
		GO_READY,
		GO_FADEIN,
		GO_FADEOUT,
		GO_QUBEBREAK,
		GO_DONE
	}
	
	GameOverStage m_GOStage;
	// Use this for initialization
	void Start () 
	{
		m_bEnable = false;
		b_Timeout = false;
		// Starting at m_progressTime, above 0.05, lets a timeout sweep handle its first row on the
		// first enabled frame.
		m_Time = m_progressTime;
		m_updateY = BasicGameLogic.NUM_OF_ROW-1;
		
		m_GOStage = GameOverStage.GO_READY;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The timer runs even while disabled; every branch that relies on it resets it first.
		m_Time += Time.deltaTime;
		
		if(m_bEnable)
		{
			if(b_Timeout)
			{
				if(m_Time >= 0.05f)
				{
					bool b_isExist = false;
					
					for(int i=0;i<BasicGameLogic.NUM_OF_COL;i++)
					{
						QubeObject qube = BasicGameLogic.GetQubeByIndex(i, m_updateY);
						if(qube)
						{
							qube.renderer.material = qube.g_cdQubeMat;
							b_isExist = true;
							qube.m_qubeStatus = QubeObject.QubeStatus.IDLE;
						}
					}	
					
					m_Time = 0;
					// A row that held a qube moves the sweep down one row; an empty row resets the
					// row index, stops updates and hands over to comboBonusFont.
					if(b_isExist)
					m_updateY--;
					else
					{
						m_updateY = BasicGameLogic.NUM_OF_ROW-1;
						m_bEnable = false;
						comboBonusFont.StartShow();
					}
				}	
			}
			else
			{
				// Each stage waits for the fade started by the stage before it to finish.
				if(FadeInOut.IsFade())
				return;
				
				switch(m_GOStage)
				{
				case GameOverStage.GO_READY:
					FadeInOut.FadeIn(new Color(1, 1, 1, 1.0f), m_progressTime);
					m_GOStage = GameOverStage.GO_FADEIN;
					break;
				case GameOverStage.GO_FADEIN:
					FadeInOut.FadeOut(new Color(1, 1, 1, 1.0f), m_progressTime);
					m_GOStage = GameOverStage.GO_FADEOUT;
					break;
				// This stage only advances, so the qubes are destroyed one frame after the
				// flash-out fade ends.
				case GameOverStage.GO_FADEOUT:
					m_GOStage = GameOverStage.GO_QUBEBREAK;
					break;
				case GameOverStage.GO_QUBEBREAK:
					//destory qube
					for(int i=0;i<BasicGameLogic.NUM_OF_COL;i++)
					{
						for(int j=0;j<BasicGameLogic.NUM_OF_ROW;j++)
						{
							QubeObject qube = BasicGameLogic.GetQubeByIndex(i, j);
							if(qube)
							{
								qube.DestroyQube();
							}
						}
					}
					m_Time = 0;
					m_GOStage = GameOverStage.GO_DONE;
					break;
				case GameOverStage.GO_DONE:
					// With the default 0.5 s progress time, the menu appears 1.5 s after the qubes
					// are destroyed.
					if(m_Time >= m_progressTime*3.0f)
					{
						//show game over menu
						BasicGameLogic.ShowGameOverMenu();
					
						m_GOStage = GameOverStage.GO_READY;
						m_bEnable = false;
						m_Time = 0;
					}
					break;
				default:
					break;
				}
			}
		}

	}
	
	public void Enable()
	{
		m_bEnable = true;
		if(b_Timeout)
		{
			SoundSystem.PlaySFX(timeOutSFX);
		}
		else
		{
			SoundSystem.PlaySFX(gameOverSFX);
		}
	}
	
	public void Disable()
	{
		m_bEnable = false;
	}
	
	public void SetTimeOut(bool b)
	{
		b_Timeout = b;
	}
	
	public bool IsGameOverUpdate()
	{
		return m_bEnable;
	}
}
