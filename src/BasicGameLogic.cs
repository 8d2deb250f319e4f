using UnityEngine;
using System;

public class BasicGameLogic : MonoBehaviour
{
	private const float UP_LEFT_QUBE_X = -240;
	private const float UP_LEFT_QUBE_Y = 510;
	private const int BlackholeRange = 4;

	public UnityEngine.Camera mainCamera;		// Main camera
	public UnityEngine.Camera uiCamera;

	public AudioClip oneMinModeBGM;
	public AudioClip infinityModeBGM;
	public AudioClip cubewarModeBGM;
	private static AudioClip sBGMClip;
	public AudioClip specialQubeShowSFX;
	public AudioClip specialQubeTriggerSFX;

	public float m_fGameTime;		// game timer
	
	// Y-pos of added qube
	private float g_initYPos  = 610;

	public GameObject QubePrefab;
	public GameObject PyramidQubePerfab;
	public GameObject DiamondQubePerfab;
	public GameObject BlackholeQubePerfab;
	public GameObject PowerQubePerfab;
	public GameObject DuplicateQubePerfab;

	// upper limit of the type of image rendered for qube
	public static int NUM_OF_COL = 9;
	public static int NUM_OF_ROW = 14;
	public static float QUBE_SIZE = 60;
	public static float HALF_QUBE_SIZE = 30;

	// Amount of qubes with basic function ( one image for one type )
	public static int TYPES_OF_NORMAL_QUBE  = 4;

	// Randomly create image of qube
	public static bool RANDOM_COLOR  = false;
		
	// Arrangement of original qubes
	// " If the initial value is 3 3 2 1 "
	// " The quantity of images should be TYPES_OF_NORMAL_QUBE "
	// " NORMAL_QUBE_COLOR_INDEX is illegal when RANDOM_COLOR equals to false "
	// " There should be at least as much as TYPES_OF_NORMAL_QUBE of members in NORMAL_QUBE_COLOR_INDEX "
	public static int[] NORMAL_QUBE_COLOR_INDEX = {0, 1, 2, 3};
	
	// initial value of 'Qube image'
	// "Idx of image of the qube with pyramid special function"
	// "Idx of image of the qube with diamond special function"
	public static int PYRAMID_QUBE_IDX = 5;
	public static int DIAMOND_QUBE_IDX = 6;
	public static int BLACKHOLE_QUBE_IDX = 7;
	public static int POWER_QUBE_IDX = 8;
	public static int DUPLICATE_QUBE_IDX = 9;
	// The Cube War intro scene
	public static int CUBEMODE_SCENE = 11;

	// Amount of seconds of a speed at which qubes appear
	public static float QubeProducePeriod = 0.3f;

	public static int speedPerCubes = 1000;

	// Dropping Speed
	public static float curDropSpeed ;
	
	public float m_fSpeedUpValue;
	static private float s_SpeedUpValue;
	static private bool s_PowerMode;
	private float m_fPowerModeTimeSum ;
	private float m_fPowerModeDuration ;
	public float m_fPowerModeTime = 5;

	public GameObject	m_powScreenEffect;

	public ParticleSystem BGFX;

	public int m_SpecialQubeLoading = 200;

	private float g_fTime;

	private static float[] g_xPos = new float[NUM_OF_COL];				// Relation between x-coordinates of the qube and indexes
	private static float[] g_yPos = new float[NUM_OF_ROW];				// Relation between y-coordinates of the qube and indexes
	
	private static QubeObject[,] g_QubeTable = new QubeObject[NUM_OF_COL,NUM_OF_ROW];	// Save qube

	private static int[] g_yGap = new int[NUM_OF_COL];					// Mark qube at same y as 'lack of qube'.

	private static int m_GameScore = 0;										// Score
	private static int m_GameCubes = 0;
	
	private static GameObject m_scoreLinePlane;							// Dangerous Line
	
	// GUI
	private static GameObject m_scoreGUI;
	private static GameObject m_cubesGainGUI;
	private static GameObject m_timerGUI;
	private static GameObject m_timerBarGUI;
	private static GameObject m_timerLayoutGUI;
	private static GameObject m_restartBtnGUI, m_quitBtnGUI, m_scoreBtnGUI, m_resumeBtnGUI, m_speedupBtnGUI;
	private static GameObject m_pauseMsgGUI, m_gameoverGUI, m_msgMaskGUI, m_timeoutGUI;

	private float m_currentGameTime;
	private static bool m_bGameOver;
	private static bool m_bSpeedUp;
	private static bool m_bGamePaused;
	private static bool m_bGameReady;

	private static bool m_bInfinityMode;
	private static bool m_bOneMinMode;
	private static bool m_bCubeWarMode;

	private static int m_loadingCubes;
	
	public GameObject debugBall;
	public int infiniteLevelGapBase = 10;

	float TIMER_BAR_X_SCALE = 17;
	float TIMER_BAR_Y_SCALE = 1.4f;

	public float rocketHighTime = 10.0f;
	public float rocketHighEndPeriod = 2.0f;

	public static float infiniteLevelGap = 100.0f;
	public static int rocketHighLevel = 1;

	private static int accumulateScoreSinceRocketHigh = 0;

	// rocket high relative
	public static float rocketTimeScore = 1.0f;
	public static int rocketHighEnergy = 0;
	public static bool inRocketHigh = false;
	public static int rocketHighScore= 0;

	public static int ComboTimes = 0;
	
	public bool canProduce = true; 

	public static int DestroyedR = 0;
	public static int DestroyedY = 0;
	public static int DestroyedB = 0;
	// rocket high relative

	public RocketHighHint rocketHighFont;

	public float rocketHighTimePass ;
	public int scoreGainedInRocketHigh ;
	public float periodTimePass ;

	void Awake()
	{
		for(int i = 0; i < NUM_OF_COL; ++i)
		  for(int j = 0; j < NUM_OF_ROW; ++j)
		    g_QubeTable[i, j] = null;

		m_scoreLinePlane = GameObject.Find("scoreLinePlane");
		m_scoreGUI = GameObject.Find("score_ex2D");
		m_cubesGainGUI = GameObject.Find("cubes_ex2D");
		m_timerBarGUI = GameObject.Find("timerBar_ex2D");
		m_timerLayoutGUI = GameObject.Find("timerLayout_ex2D");

		m_msgMaskGUI = GameObject.Find("messageMask_ex2D");
			m_msgMaskGUI.renderer.enabled = false;
		m_gameoverGUI = GameObject.Find("gameOver_ex2D");
			m_gameoverGUI.renderer.enabled = false;
		m_timeoutGUI = GameObject.Find("timeOut_ex2D");
			m_timeoutGUI.renderer.enabled = false;
		m_pauseMsgGUI = GameObject.Find("pause_ex2D");
			m_pauseMsgGUI.renderer.enabled = false;

		m_restartBtnGUI = GameObject.Find("restartBtn_Dummy");
		m_quitBtnGUI = GameObject.Find("quitBtn_Dummy");
		m_scoreBtnGUI = GameObject.Find("scoreBtn_Dummy");
		m_resumeBtnGUI = GameObject.Find("resumeBtn_Dummy");
		m_speedupBtnGUI = GameObject.Find("speedUpBtn_Dummy");
	}


	void Start()
	{
		g_xPos[0] = UP_LEFT_QUBE_X;
		for( int i = 1; i < NUM_OF_COL; ++i )
			g_xPos[i] = g_xPos[i-1] + QUBE_SIZE;

		g_yPos[0] = UP_LEFT_QUBE_Y;
		for( int i = 1; i < NUM_OF_ROW; ++i )
			g_yPos[i] = g_yPos[i-1] - QUBE_SIZE;

		for( int i = 0; i < NUM_OF_COL; ++i )
			g_yGap[i] = 0;

		// Reset the values
		m_GameScore = 0;
		m_GameCubes = 0;
		rocketHighEnergy = 0;
		inRocketHigh = false;
		canProduce = true;
		rocketHighTimePass = 0;
		rocketTimeScore = 1.5f;
		rocketHighScore = 0;
		rocketHighLevel = 1;
		accumulateScoreSinceRocketHigh = 0;
		speedPerCubes = 1000;
		curDropSpeed = 0;
		ComboTimes = 0;
		
		m_bGameOver = false;
		m_bSpeedUp = false;
		m_bGamePaused = false;
		m_bGameReady = false;
		m_bInfinityMode = false;
		m_bOneMinMode = false;
		m_bCubeWarMode = false;


		if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY )
		{
			m_bInfinityMode = true;
			sBGMClip = infinityModeBGM;
			m_timerBarGUI.renderer.enabled = true;
			m_timerLayoutGUI.renderer.enabled = true;

			QubeProducePeriod = 0.5f;

			m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Disable();

			ShowWave();

			TYPES_OF_NORMAL_QUBE = 2;
			RANDOM_COLOR = true;
		}
		else if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN )
		{
			m_bOneMinMode = true;
			sBGMClip = oneMinModeBGM;
			m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Enable();
			TYPES_OF_NORMAL_QUBE = 3;
			m_SpecialQubeLoading = 100;
			#if !UNITY_WEBPLAYER
			if( GlobalConfigObject.GetSysAcc().Contains("facebook") )
			{
			}
			#endif
		}
		else if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR )
		{
			m_bCubeWarMode = true;
			sBGMClip = cubewarModeBGM;
			m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Enable();
			m_SpecialQubeLoading = 100;
			TYPES_OF_NORMAL_QUBE = 3;
		}

		Time.timeScale = 0;
		m_currentGameTime = 0;
		s_SpeedUpValue = m_fSpeedUpValue;
		s_PowerMode = false;
		m_fPowerModeDuration = 0;
		m_fPowerModeTimeSum = 0;
		m_powScreenEffect = null;

		m_loadingCubes = 0;

		m_restartBtnGUI.GetComponent<RestartBtn>().Disable();
		m_quitBtnGUI.GetComponent<QuitBtn>().Disable();
		m_scoreBtnGUI.GetComponent<ScoreBtn>().Disable();
		m_resumeBtnGUI.GetComponent<ResumeBtn>().Disable();
	}

	//Bomb!!
	public static void AllQubeBreak(){
		for( int i = 0; i < NUM_OF_COL; ++i )
		{
			for( int j = 0; j < NUM_OF_ROW; ++j )
			{
				QubeObject qubeObj = GetQubeByIndex(i,j);
				if( qubeObj )
				{
					qubeObj.DestroyQube();
				}
			}
		}
	}

	// Set qube to grey
	public static void AllQubeGrey()
	{
		for( int i = 0; i < NUM_OF_COL; ++i )
		{
			for( int j = 0; j < NUM_OF_ROW; ++j )
			{
				QubeObject qubeObj = g_QubeTable[i, j];
				if( qubeObj )
				{
					qubeObj.renderer.material = qubeObj.g_cdQubeMat;
				}				
			}
		}
	}

	// Previous image of the qube
	public static void AllQubeRollBack()
	{
		for( int i = 0; i < NUM_OF_COL; ++i )
		{
			for( int j = 0; j < NUM_OF_ROW; ++j )
			{
				QubeObject qubeObj = g_QubeTable[i, j];
				if( qubeObj )
				{
					qubeObj.renderer.material = qubeObj.GetOrigMat();
				}
			}
		}
	}




	void Update()
	{
		if(!m_bGameOver )
		{
			if( s_PowerMode )
			{
				if( m_bGamePaused )
				{
					if( m_powScreenEffect.audio.isPlaying )
						m_powScreenEffect.audio.Pause();
				}
				else
				{
					if( !m_powScreenEffect.audio.isPlaying )
						m_powScreenEffect.audio.Play();

					m_fPowerModeDuration += Time.deltaTime;
					if( m_fPowerModeDuration >= m_fPowerModeTimeSum )
					{
						m_fPowerModeDuration = 0;
						m_fPowerModeTimeSum = 0;
						s_PowerMode = false;
						Destroy(m_powScreenEffect);
					}
				}
			}
			if(canProduce){
				ProduceQube();
				ArrangeQubeTable();
			}else{
				periodTimePass += Time.deltaTime;
				if(periodTimePass >= rocketHighEndPeriod){
					SoundSystem.PlayBGM(sBGMClip, true);
					canProduce = true;
					periodTimePass = 0;
				}
			}

			if( !m_bInfinityMode )
			{
				m_currentGameTime += Time.deltaTime;	// get the current time
				if( m_bCubeWarMode && m_fGameTime - m_currentGameTime <= 20 )
				{
					m_bSpeedUp = true;
					m_speedupBtnGUI.GetComponent<SpeedUpBtn>().Disable();
				}

				if( m_currentGameTime >= m_fGameTime )	// count down and change the token bar
				{
					m_currentGameTime = m_fGameTime;
					Vector2 scale = new Vector2(0f, TIMER_BAR_Y_SCALE);
					m_timerBarGUI.GetComponent<exSprite>().scale = scale;
					m_bGameOver = true;
					SoundSystem.StopBGM();
					gameObject.GetComponent<GameOverBehaviour>().SetTimeOut(true);
					gameObject.GetComponent<GameOverBehaviour>().Enable();
					UpdateGameData();
				}
			}
		}

		if( m_bGameOver )
		{
			GameOverUpdate();
		}
		else if( !m_bGamePaused )
		{
			GameUpdate();
		}
	}

	void UpdateGameData()
	{
		GlobalConfigObject.SetCurScore( m_GameScore );
		int lastHighestScore = GlobalConfigObject.GetBestScore();
		GlobalConfigObject.AddGameTimes();
		GlobalConfigObject.AddCubeUsed( m_GameCubes );
		GlobalConfigObject.AddUsedSpecialCube();

		if( m_GameScore > lastHighestScore )
			GlobalConfigObject.SetBestScore( m_GameScore );
	}
	
	public static int GetCurScore()
	{
		return m_GameScore;
	}

	public static bool IsGameOver()
	{
		return m_bGameOver;
	}

	public static void SetSpeedUp(bool b)
	{
		m_bSpeedUp = b;
	}

	public static bool IsSpeedUp()
	{
		return m_bSpeedUp;
	}

	public static void SetPause(bool b)
	{
		m_bGamePaused = b;
	}

	public static bool IsPauseGame()
	{
		return m_bGamePaused;
	}

	public static void SetGameReady()
	{
		m_bGameReady = true;
		Time.timeScale = 1;

		SoundSystem.PlayBGM(sBGMClip, true);
	}

	public static bool IsGameReady()
	{
		return m_bGameReady;
	}

	void GameUpdate()
	{
		InputUpdate();
		TimerBarUpdate();
	}

	void GameOverUpdate()
	{
		if( s_PowerMode && m_powScreenEffect.audio.isPlaying )
		{
			m_powScreenEffect.audio.Pause();
		}
	}

	// Command to produce a qube
	void ProduceQube()
	{
		
		// save many time corresponds to produce interval
		float produceInterval = QubeProducePeriod;

		// Speed up! Speed up!
		if( m_bInfinityMode )
		{
			produceInterval = produceInterval / (1 + m_GameCubes / 500.0f );
		}

		if( m_bSpeedUp )
		{
			produceInterval /= m_fSpeedUpValue;
		}
		
		// timer
		g_fTime += Time.deltaTime;
		if( g_fTime >= produceInterval )
		{
			m_loadingCubes ++;
			int idx_x = UnityEngine.Random.Range(0, NUM_OF_COL);
			int idx_y = 0;
			// get the position of the lastest-producing qube which is 'empty' 
			while( g_QubeTable[idx_x, idx_y] == null )
			{
				idx_y++;
				if( idx_y >= NUM_OF_ROW )
				{
					idx_y = NUM_OF_ROW;
					break;
				}
			}

			// This is called on Game-Over condition
			if( idx_y == 0 )
			{
				m_bGameOver = true;
				SoundSystem.StopBGM();
				UpdateGameData();
				gameObject.GetComponent<GameOverBehaviour>().Enable();
				return;
			}

			// start position of the Qube
			idx_y--;
			Vector3 spawn_position = new Vector3(g_xPos[idx_x], g_initYPos, 0);		

			// Spawn qube
			GameObject qube;

			// Random qube color
			int qubeColorIdx = UnityEngine.Random.Range(0, TYPES_OF_NORMAL_QUBE);
			// Produce a special qube
			if( m_loadingCubes < m_SpecialQubeLoading )
			{
				qube = Instantiate( QubePrefab, spawn_position, QubePrefab.transform.rotation ) as GameObject;

			}
			else 
			{
				int specialQubeIdx = GlobalConfigObject.GetPurchasedCubeID() - TYPES_OF_NORMAL_QUBE;
				if( m_bInfinityMode )
				{
					specialQubeIdx = UnityEngine.Random.Range(0, 5);
				}

				switch( specialQubeIdx )
				{
				case 0:
					qube = Instantiate( PyramidQubePerfab, spawn_position, PyramidQubePerfab.transform.rotation ) as GameObject;
					qubeColorIdx = PYRAMID_QUBE_IDX;
					break;
				case 1:
					qube = Instantiate( DiamondQubePerfab, spawn_position, DiamondQubePerfab.transform.rotation ) as GameObject;
					qubeColorIdx = DIAMOND_QUBE_IDX;
					break;
				case 2:
					qube = Instantiate( BlackholeQubePerfab, spawn_position, BlackholeQubePerfab.transform.rotation ) as GameObject;
					qubeColorIdx = BLACKHOLE_QUBE_IDX;
					break;
				case 3:
					qube = Instantiate( PowerQubePerfab, spawn_position, PowerQubePerfab.transform.rotation ) as GameObject;
					qubeColorIdx = POWER_QUBE_IDX;
					break;
				case 4:
					qube = Instantiate( DuplicateQubePerfab, spawn_position, DuplicateQubePerfab.transform.rotation ) as GameObject;
					qubeColorIdx = DUPLICATE_QUBE_IDX;
					break;
				default:
					qube = Instantiate( QubePrefab, spawn_position, QubePrefab.transform.rotation ) as GameObject;
					break;
				}

				m_loadingCubes = 0;

				if( GlobalConfigObject.GetPurchasedCubeID() != -1 )
					SoundSystem.PlaySFX(specialQubeShowSFX);
			}
			
			if( idx_x == 0 )
			{
				BoxCollider box = qube.GetComponent<BoxCollider>();
				box.center = new Vector3(-0.025f, 0, 0);
				box.size = new Vector3(0.135f, 0.09f, 0.09f); 
			}

			if( idx_x == 8 )
			{
				BoxCollider box = qube.GetComponent<BoxCollider>();
				box.center = new Vector3(0.025f, 0, 0);
				box.size = new Vector3(0.135f, 0.09f, 0.09f); 
			}

			// set properties of the Qube
			QubeObject qubeObj = qube.GetComponent<QubeObject>();
			if( qubeObj )
			{
				qubeObj.SetProps(qubeColorIdx);
				qubeObj.SetQubeTableInfo(idx_x, idx_y, g_xPos[idx_x], g_yPos[idx_y]);
				SetQubeTableByIdx(qubeObj, idx_x, idx_y);
			}

			// reset the timer
			g_fTime = 0;
		}
	}

	public static void SetQubeTableGap(int x, int y )
	{
		if( x < 0 || x >= NUM_OF_COL || y < 0 || y >= NUM_OF_ROW )
			return;

		if( g_yGap[x] < y )
			g_yGap[x] = y;
	}

	// To solve the problem that the seam is brought by qube appearing on the high place.
	private void ArrangeQubeTable()
	{
		for( int iter_x = 0; iter_x < NUM_OF_COL; ++iter_x )
		{
			int iter_y = g_yGap[iter_x];
			// check out whether the seam is below ones
			while( GetQubeByIndex(iter_x, iter_y) == null )
			{
				iter_y -= 1;
				if( iter_y < 0 )
				{
					g_yGap[iter_x] = 0;
					iter_y = 0;
					break;
				}
			}

			QubeObject qubeObj = GetQubeByIndex(iter_x, iter_y);
			if( qubeObj )
			{
				SetQubeTableByIdx(null, iter_x, iter_y);
				SetQubeTableByIdx(qubeObj, iter_x, g_yGap[iter_x]);
				qubeObj.SetQubeTableInfo(iter_x, g_yGap[iter_x], g_xPos[iter_x], g_yPos[g_yGap[iter_x]]);
				if( qubeObj.GetStatus() == QubeObject.QubeStatus.IDLE || qubeObj.GetStatus() == QubeObject.QubeStatus.COOLDOWN )
				{
					qubeObj.StartDrop();
				}

			}

			// to 'the lack qube'
			g_yGap[iter_x]--;
			// find out the position of the qube (not 'empty')
			while( GetQubeByIndex(iter_x, g_yGap[iter_x]) != null )
			{
				g_yGap[iter_x]--;
				if( g_yGap[iter_x] <= 0 )
				{
					g_yGap[iter_x] = 0;
					break;
				}
			}
		}
	}

	public static GameObject GetScoreLinePlane()
	{
		return m_scoreLinePlane;
	}

	public static float GetHeightestIdleCubeRate()
	{
		int heightest = NUM_OF_ROW - 1;
		for( int i = 0; i < NUM_OF_COL; ++i)
		{
			for( int j = heightest; j >= 0; --j )
			{
				if( GetQubeByIndex(i, j) != null )
				{
					if( j < heightest )
						heightest = j;
				}
			}
		}
		return (float)(NUM_OF_ROW-heightest)/NUM_OF_ROW;
	}

	/////////////////////////////////////////////////////////////////////////////
	// On touch event handling
	/////////////////////////////////////////////////////////////////////////////

	public static void SetCoolDownBeforeLaunching(QubeObject tabbedQubeObj, int x, int y)
	{
		for( ; y >=0 ; y-- )
		{
			QubeObject qubeObj = GetQubeByIndex(x, y);
			if( qubeObj && qubeObj.m_qubeStatus == QubeObject.QubeStatus.IDLE)
			{
				qubeObj.SetCoolDownQubeProp();
				qubeObj.m_qubeStatus = QubeObject.QubeStatus.COOLDOWN;
			}
		}
	}

	public static void AdjustQubePos(QubeObject qubeObj)
	{
		int index_x = 0;
		int index_y = 0;

		// calculate the position of the qube on the table

		index_x = (int)((qubeObj.transform.position.x - UP_LEFT_QUBE_X) / QUBE_SIZE);
		index_y = (int)((UP_LEFT_QUBE_Y - qubeObj.transform.position.y) / QUBE_SIZE);

		if( index_x >= 0 && index_x < NUM_OF_COL && index_y >= 0 && index_y < NUM_OF_ROW )
		{
			Vector3 newPos = qubeObj.transform.position;
			newPos.x = g_xPos[index_x];
			newPos.y = g_yPos[index_y];
			qubeObj.transform.position = newPos;

			g_QubeTable[index_x, index_y] = qubeObj;
		}
	}

	// relative qube of the table
	public static QubeObject GetQubeByIndex(int x, int y)
	{
		if( x < 0 || x >= NUM_OF_COL || y < 0 || y >= NUM_OF_ROW )
			return null;

		return g_QubeTable[x, y];
	}

	public static void SetQubeTableByIdx(QubeObject qubeObj, int x, int y)
	{
		if( x < 0 || x >= NUM_OF_COL || y < 0 || y >= NUM_OF_ROW )
			return;

		g_QubeTable[x, y] = qubeObj;
		return;

	}

	public static float GetSpeedUpValue()
	{
		return s_SpeedUpValue;
	}

	public static bool IsPowerMode()
	{
		return s_PowerMode;
	}

	void ProcessNormalQubeImmediately(int idx_x, int idx_y )
	{
		Vector3 spawn_position = new Vector3(g_xPos[idx_x], g_yPos[idx_y], 0);		
		
		// 生成Qubing
		GameObject qube = Instantiate( QubePrefab, spawn_position, QubePrefab.transform.rotation ) as GameObject;
		QubeObject qubeObj = qube.GetComponent<QubeObject>();
		int qubeColorIdx = UnityEngine.Random.Range(0, TYPES_OF_NORMAL_QUBE);
		if( qubeObj )
		{
			qubeObj.SetProps(qubeColorIdx);
			qubeObj.SetQubeTableInfo(idx_x, idx_y, g_xPos[idx_x], g_yPos[idx_y]);
			SetQubeTableByIdx(qubeObj, idx_x, idx_y);
			qubeObj.StopDrop();
		}
	}

	void ProcessQubeImmediately(int idx_x, int idx_y, bool bIsNormal)
	{
		if( bIsNormal )
		{
			ProcessNormalQubeImmediately(idx_x, idx_y);
		}
	}

	// Ability of 'Pyramid-Shape Qube'
	void TabedPyramidQube(QubeObject qubeObj)
	{
		int x = qubeObj.m_qubeTableInfo.x_idx;
		int y = qubeObj.m_qubeTableInfo.y_idx;

		qubeObj.GetComponent<PyramidQubeObject>().LaunchEffect();

		Destroy(qubeObj.gameObject);
		ProcessQubeImmediately(x, y, true);

		for( x = 0; x < NUM_OF_COL; ++x )
		{
			QubeObject neighborQube = GetQubeByIndex(x, y);
			if( neighborQube )
			{
				if( neighborQube.m_qubeStatus == QubeObject.QubeStatus.IDLE )
				{
					neighborQube.GetComponent<LaunchingQube>().SetToPyramidLaunchingPower();
					neighborQube.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;
				}
				else if( neighborQube.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN)
				{
					continue;
				}

				for( int i = y; i < NUM_OF_ROW; ++i )
				{
					QubeObject temp = GetQubeByIndex(x, i);
					if( temp && temp.m_qubeStatus == QubeObject.QubeStatus.IDLE ) 
					{
						temp.m_qubeStatus = QubeObject.QubeStatus.COLLECTING;
						neighborQube.IncreaseQubeCollected();
					}
				}
			}
		}
	}

	// Ability of 'Rhombus-Qube'
	void TabedDiamondQube(QubeObject qubeObj)
	{
		int x = qubeObj.m_qubeTableInfo.x_idx;
		int y = qubeObj.m_qubeTableInfo.y_idx;

		// choose a qube automatic
		int diamondID = qubeObj.GetComponent<DiamondQubeObject>().GetCurDiamondID();

		Destroy(qubeObj.gameObject);
		
		// produce a qube with special ID
		Vector3 spawn_position = new Vector3(g_xPos[x], g_yPos[y], 0);		
		GameObject qube = Instantiate( QubePrefab, spawn_position, QubePrefab.transform.rotation ) as GameObject;
		QubeObject newQube = qube.GetComponent<QubeObject>();
		if( newQube )
		{
			newQube.SetProps(diamondID);
			newQube.SetQubeTableInfo(x, y, g_xPos[x], g_yPos[y]);
			SetQubeTableByIdx(newQube, x, y);
			newQube.StopDrop();
			newQube.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;
		}

		for( int i = 0; i < NUM_OF_COL; ++i )
		{
			for( int j = 0; j < NUM_OF_ROW; ++j )
			{
				if( i == x && j == y )
					continue;

				QubeObject neighborQube = GetQubeByIndex(i, j);
				if( neighborQube && neighborQube.m_qubeStatus == QubeObject.QubeStatus.IDLE && 
					neighborQube.GetQubeID() == diamondID ) 
				{
					neighborQube.m_qubeStatus = QubeObject.QubeStatus.COLLECTING;
					newQube.IncreaseQubeCollected();
				}
			}
		}
	}

	// Ability of 'Blackhold'
	void TabedBlackholdQube(QubeObject qubeObj)
	{
		int x = qubeObj.m_qubeTableInfo.x_idx;
		int y = qubeObj.m_qubeTableInfo.y_idx;

		qubeObj.GetComponent<BlackHoleQubeObject>().Explosion();

		SetQubeTableByIdx(null, x, y);
		SetQubeTableGap(x,y);
		Destroy(qubeObj.gameObject);
		
		// Find qube in the range
		int iter_ymin = y-BlackholeRange;
		int iter_ymax = y+BlackholeRange;
		for( int iter_y = iter_ymin; iter_y <= iter_ymax; iter_y++)
		{
			if( iter_y >= NUM_OF_ROW || iter_y < 0 )
				continue;
			
			int width = BlackholeRange - (Mathf.Abs(iter_y - y));

			int iter_xmin = x - width;
			int iter_xmax = x + width;
			for( int iter_x = iter_xmin; iter_x <= iter_xmax; iter_x++ )
			{	
				if( iter_x >= NUM_OF_COL || iter_x < 0 )
					continue;
					
				QubeObject neighborQube = GetQubeByIndex(iter_x, iter_y);
				if( neighborQube )
				{
					if( neighborQube.m_qubeStatus == QubeObject.QubeStatus.IDLE ||
						neighborQube.m_qubeStatus == QubeObject.QubeStatus.COOLDOWN )
					{
						float ypos = neighborQube.transform.position.y;
						if( ypos >= g_yPos[iter_y]-HALF_QUBE_SIZE )
							neighborQube.m_qubeStatus = QubeObject.QubeStatus.COLLECTING;	
					}
				}
			}
		}
	}

	// Ability of 'Flash'
	void TabedPowerQube(QubeObject qubeObj)
	{
		qubeObj.GetComponent<PowerQubeObject>().PowerEffect();
		if( m_powScreenEffect == null )
			m_powScreenEffect = qubeObj.GetComponent<PowerQubeObject>().PowerModeScreenEffect();

		int x = qubeObj.m_qubeTableInfo.x_idx;
		int y = qubeObj.m_qubeTableInfo.y_idx;
		SetQubeTableByIdx(null, x, y);
		SetQubeTableGap(x,y);
		Destroy(qubeObj.gameObject);
		m_fPowerModeTimeSum += m_fPowerModeTime;
		s_PowerMode = true;
	}

	// Ability of 'Magic Qube'
	void TabedDuplicateQube(QubeObject qubeObj)
	{
		int x = qubeObj.m_qubeTableInfo.x_idx;
		int y = qubeObj.m_qubeTableInfo.y_idx;

		int qubeColorIdx = qubeObj.GetComponent<DuplicateQubeObject>().GetCurDuplicateID();

		Destroy(qubeObj.gameObject);

		Vector3 spawn_position = new Vector3(g_xPos[x], g_yPos[y], 0);		
		GameObject qube = Instantiate( QubePrefab, spawn_position, QubePrefab.transform.rotation ) as GameObject;
		QubeObject newQube = qube.GetComponent<QubeObject>();
		if( newQube )
		{
			newQube.SetProps(qubeColorIdx);
			newQube.SetQubeTableInfo(x, y, g_xPos[x], g_yPos[y]);
			SetQubeTableByIdx(newQube, x, y);
			newQube.StopDrop();
			newQube.m_qubeStatus = QubeObject.QubeStatus.IDLE;
		}

		for( int i = 0; i < NUM_OF_COL; ++i )
		{
			for( int j = 0; j < NUM_OF_ROW; ++j )
			{
				if( i == x && j == y )
					continue;

				QubeObject neighborQube = GetQubeByIndex(i, j);
				if( neighborQube ) 
				{
					if( neighborQube.GetQubeID() >= TYPES_OF_NORMAL_QUBE )
						continue;

					if( neighborQube.m_qubeStatus == QubeObject.QubeStatus.IDLE ) 
					{
						neighborQube.SetProps(qubeColorIdx);
						neighborQube.m_qubeStatus = QubeObject.QubeStatus.IDLE;

						neighborQube.gameObject.AddComponent("ObjectSway");
					}
				}
			}
		}
	}

	void TabedQube(QubeObject qubeObj)
	{
		if( qubeObj.m_qubeStatus != QubeObject.QubeStatus.IDLE )
			return;
		
		if( qubeObj.GetQubeID() < TYPES_OF_NORMAL_QUBE ) 
		{
			if( s_PowerMode )
			{
				qubeObj.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;
			}
			else
			{
				if( qubeObj.QuickCheckNeighborhood() )
				{
					qubeObj.m_qubeStatus = QubeObject.QubeStatus.LOADINGPOWER;
					qubeObj.CollectNeighboringQubes(qubeObj, qubeObj);
				}
			}
		}
		else 
		{
			SoundSystem.PlaySFX(specialQubeTriggerSFX);

			if( qubeObj.GetQubeID() == PYRAMID_QUBE_IDX)
			{
				TabedPyramidQube(qubeObj);
			}
			else if( qubeObj.GetQubeID() == DIAMOND_QUBE_IDX)
			{
				TabedDiamondQube(qubeObj);
			}
			else if( qubeObj.GetQubeID() == BLACKHOLE_QUBE_IDX )
			{
				TabedBlackholdQube(qubeObj);
			}
			else if( qubeObj.GetQubeID() == POWER_QUBE_IDX )
			{
				TabedPowerQube(qubeObj);
			}
			else if( qubeObj.GetQubeID() == DUPLICATE_QUBE_IDX )
			{
				TabedDuplicateQube(qubeObj);
			}
		}
	}

	void InputUpdate()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			// action
			Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if( Physics.Raycast(ray, out hit) )
			{
				QubeObject qubeObj = hit.collider.GetComponent<QubeObject>();
				if( qubeObj )
				{
					TabedQube(qubeObj);
				}
			}
		}
	}

	void TimerBarUpdate()
	{
		if( m_timerBarGUI )
		{
			Vector2 scale;
			if( !m_bInfinityMode )
			{
				scale = new Vector2((1-m_currentGameTime/m_fGameTime)*TIMER_BAR_X_SCALE, TIMER_BAR_Y_SCALE);
			}
			else if( !inRocketHigh )
			{
				float value = rocketHighEnergy/(infiniteLevelGap*rocketHighLevel);
				if(value > 1){
					value = 1;
					InitRocketHigh();
				}
				scale = new Vector2(value*TIMER_BAR_X_SCALE, TIMER_BAR_Y_SCALE);
			}
			else
			{
				rocketHighTimePass += Time.deltaTime;
				if( rocketHighTimePass >= rocketHighTime )
				{
					EndRocketHigh();
					rocketHighTimePass = rocketHighTime;
				}
				scale = new Vector2((1-rocketHighTimePass/rocketHighTime)*TIMER_BAR_X_SCALE, TIMER_BAR_Y_SCALE);
			}
			m_timerBarGUI.GetComponent<exSprite>().scale = scale;
		}
	}

	private void InitRocketHigh(){
		BGFX.enableEmission = false;
		rocketHighFont.StartRocketHigh(rocketTimeScore + rocketHighLevel*0.5f);
		inRocketHigh = true;
		rocketHighTimePass = 0;
		rocketHighEnergy = 0;
		rocketHighLevel ++;
	}
	
	public static int getRocketHighLevel(){
		return rocketHighLevel;
	}
	
	///////////////////////////////////////////
	/// ROCKET HAVE
	private void EndRocketHigh(){
		AllQubeBreak();
		inRocketHigh = false;
		canProduce = false;
		rocketHighFont.EndRocketHigh();
		accumulateScoreSinceRocketHigh = 0;
		SoundSystem.StopBGM();
		BGFX.enableEmission = true;
	}
	
	void TapTryAgain()
	{
	}

	public static void IncreaseGameScore(int point)
	{
		m_GameScore += point;
		m_scoreGUI.GetComponent<exSpriteFont>().text = m_GameScore.ToString();
		if( m_bInfinityMode)
		{
			if( m_GameScore >= 3000 && m_GameScore < 18000 )
			{
				TYPES_OF_NORMAL_QUBE = 3;
			}
			else if( m_GameScore >= 18000 )
			{
				TYPES_OF_NORMAL_QUBE = 4;
			}
			if(inRocketHigh){
				rocketHighScore += (int)(point * (rocketTimeScore + rocketHighLevel*0.5f));
			}
			accumulateScoreSinceRocketHigh += point;
			
			// loading per 1000 point
			if(m_GameScore <= 1000){ // speed up fisrt 1000 point
				QubeProducePeriod = 0.5f;
				speedPerCubes = 2000;
			}
			QubeProducePeriod = 0.5f-accumulateScoreSinceRocketHigh/3000*(rocketHighLevel*0.02f);
		}
	}
	
	public static void IncreaseGameGubes()
	{
		if(!inRocketHigh){
			rocketHighEnergy ++;
		}
		curDropSpeed = (float)m_GameCubes / speedPerCubes;
		m_GameCubes ++;
		m_cubesGainGUI.GetComponent<exSpriteFont>().text = m_GameCubes.ToString();
	}

	public static int GetGameCubes()
	{
		return m_GameCubes;
	}

	public static void SetGameCubes( int i )
	{
		m_GameCubes = i;
	}

	public static void AddComboTimes(int Value)
	{
		ComboTimes += Value;
	}

	public static int GetComboTimes()
	{
		return ComboTimes;
	}

	public static void ShowPauseMenu()
	{
		m_msgMaskGUI.renderer.enabled = true;
		m_pauseMsgGUI.renderer.enabled = true;

		if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR )
		{
			m_quitBtnGUI.transform.position = new Vector3(0, 40, 100);
			m_quitBtnGUI.GetComponent<QuitBtn>().Enable();
			m_restartBtnGUI.transform.position = new Vector3(0, 150, 100);
			m_restartBtnGUI.GetComponent<RestartBtn>().Enable();

			m_resumeBtnGUI.transform.position = new Vector3(0, -70, 100);
		}
		else if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN )
		{
			m_quitBtnGUI.transform.position = new Vector3(0, 40, 100);
			m_quitBtnGUI.GetComponent<QuitBtn>().Enable();
			m_restartBtnGUI.transform.position = new Vector3(0, 150, 100);
			m_restartBtnGUI.GetComponent<RestartBtn>().Enable();

			m_resumeBtnGUI.transform.position = new Vector3(0, -70, 100);
		}
		else
		{
			m_quitBtnGUI.transform.position = new Vector3(0, 40, 100);
			m_quitBtnGUI.GetComponent<QuitBtn>().Enable();
			m_restartBtnGUI.transform.position = new Vector3(0, 150, 100);
			m_restartBtnGUI.GetComponent<RestartBtn>().Enable();

			m_resumeBtnGUI.transform.position = new Vector3(0, -70, 100);
		}

		m_resumeBtnGUI.GetComponent<ResumeBtn>().Enable();
		Time.timeScale = 0;
	}

	public static void HidePauseMenu()
	{
		m_msgMaskGUI.renderer.enabled = false;
		m_pauseMsgGUI.renderer.enabled = false;
		m_restartBtnGUI.GetComponent<RestartBtn>().Disable();
		m_quitBtnGUI.GetComponent<QuitBtn>().Disable();
		m_resumeBtnGUI.GetComponent<ResumeBtn>().Disable();
		if( m_bGameReady )
			Time.timeScale = 1;
	}

	public static void ShowGameOverMenu()
	{
		m_msgMaskGUI.renderer.enabled = true;
		m_gameoverGUI.renderer.enabled = true;
		Debug.Log( GlobalConfigObject.GetGameMode().ToString() );
		if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR )
		{
			m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
		}
		else if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY )
		{
			m_restartBtnGUI.transform.position = new Vector3(0, 60, 100);
			m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
		}
		else
		{
			m_restartBtnGUI.GetComponent<RestartBtn>().Enable();
		}

		m_scoreBtnGUI.GetComponent<ScoreBtn>().Enable();
		Time.timeScale = 0;
	}

	public static void HideGameOverMenu()
	{
		m_msgMaskGUI.renderer.enabled = false;
		m_gameoverGUI.renderer.enabled = false;
		m_restartBtnGUI.GetComponent<RestartBtn>().Disable();
		m_scoreBtnGUI.GetComponent<ScoreBtn>().Disable();
	}

	public static void ShowGameTimeoutMenu()
	{
		m_msgMaskGUI.renderer.enabled = true;
		m_timeoutGUI.renderer.enabled = true;
		Time.timeScale = 0;
	}

	public static void ShowGameTimeoutMenuEnd()
	{
		m_scoreBtnGUI.GetComponent<ScoreBtn>().Enable();
		Time.timeScale = 0;
	}

	public static void HideGameTimeoutMenu()
	{
		m_msgMaskGUI.renderer.enabled = false;
		m_timeoutGUI.renderer.enabled = false;
		m_scoreBtnGUI.GetComponent<ScoreBtn>().Disable();
	}

	private void ShowWave() 
	{
		if( GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.INFINITY )	
		{
			Debug.Log("SSS");
			rocketHighFont.gameObject.SetActive(true);
			StartCoroutine(rocketHighFont.ShowWave());
		}
	}

}
