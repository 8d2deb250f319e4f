/*
 * Keeps game-wide settings and player records in static fields that survive scene loads, mirrored
 * into PlayerPrefs. Start fills them: the system language from the Java default locale, cube
 * count, best scores, account strings, daily pass and cube-double flags, and play and special-cube
 * counters through InitRecord. Other scripts then use static getters and setters; the Set methods
 * write PlayerPrefs, while most Update methods also look up the KtServer component by name and
 * send the value to it. Best scores and play counts are picked by the current GameMode. GetNextKey
 * steps a 16-bit key on each call.
 */
using UnityEngine;
using System;

public class GlobalConfigObject : MonoBehaviour {
	
	public enum GameMode
	{
		INFINITY,
		ONEMIN,
		CUBEWAR,
		LINK
	};
	
	public enum LeaderBoardMode
	{
		GLOBAL,
		PERSONAL
	};
	
	/// <summary>
	/// Null until Start runs.
	/// </summary>
	static string SysLanguage;
	static LeaderBoardMode m_leaderBoardMode;
	static GameMode m_gameMode;
	
	// cube shop
	static int m_PurchasedCubeID;
	static int m_numCubes;

	// various best score
	static int m_infinityBestScore;
	static int m_oneminBestScore;
	static int m_cubewarBestScore;
	static int m_curScore;
	
	// numbers of played the game
	static int m_IninityTimes;
	static int m_OneMinTime;
	static int m_CubeWarTimes;
	
	// numbers of use the special cube
	static int m_ExploideCubeTimes;
	static int m_LaunchCubeTimes;
	static int m_TriggerCubeTimes;
	static int m_DuplicateCubeTimes;
	static int m_PowerCubeTimes;
	static int m_CubesGot;
	
	/// <summary>
	/// Loaded from PlayerPrefs in Start and rewritten together with PlayerPrefs by SetSysAcc and
	/// SetSysPw.
	/// </summary>
	static string sys_acc = string.Empty;
	static string sys_pw = string.Empty;

	
	static string FBName = string.Empty;
    /// <summary>
    /// Keeps the text "Null" when no FBID key has been saved.
    /// </summary>
    static string FBID = "Null";

	/// <summary>
	/// Kept as int so they can be stored with PlayerPrefs.SetInt; isVIP is not read back in Start,
	/// so it begins each run at 0.
	/// </summary>
	static int isCubeDouble;
	static int isVIP;
	/// <summary>
	/// Stays at the default DateTime when no DailyPassEXP key exists.
	/// </summary>
	static System.DateTime dailyPassEndTime;

    /// <summary>
    /// Current value of the sequence advanced by GetNextKey; 0 until one of the SetSecurityKey
    /// overloads runs.
    /// </summary>
    static ushort m_key;

	static KtServer KTServer;
	
	void Awake() {
    // Keeps this object and its Start-time loading alive across scene changes.
    DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () 
	{
		SysLanguage = Application.systemLanguage.ToString();
		// Replaces the Unity language name with the Java default locale's language name, displayed
		// in US English; this part needs the Android Java runtime.
		AndroidJavaClass localeClass = new AndroidJavaClass("java/util/Locale");
		AndroidJavaObject localeObject = localeClass.CallStatic<AndroidJavaObject>("getDefault");
		AndroidJavaObject usObject = localeClass.GetStatic<AndroidJavaObject>("US");
		SysLanguage = localeObject.Call<System.String>("getDisplayLanguage", usObject);
		
		m_gameMode = GameMode.INFINITY;

		// -1 matches none of the IDs counted by AddUsedSpecialCube.
		m_PurchasedCubeID = -1;
		
		// GetInt returns 0 for a missing key, so a first run starts with no cubes and zero best
		// scores.
		m_numCubes = PlayerPrefs.GetInt("CubesGain");
		
		m_infinityBestScore = PlayerPrefs.GetInt("InfinityBestScore");
		m_oneminBestScore = PlayerPrefs.GetInt("OneMinBestScore");
		m_cubewarBestScore = PlayerPrefs.GetInt("CubeWarBestScore");
        m_curScore = 0;
		
        if (PlayerPrefs.HasKey("FBID")) {
            FBID = PlayerPrefs.GetString("FBID");
        }
        else {
            FBID = "Null";
        }
		if (PlayerPrefs.HasKey("FBName"))
		{
			FBName = PlayerPrefs.GetString("FBName");
		}
        
		isCubeDouble = PlayerPrefs.GetInt("isCubeDouble");
		if(PlayerPrefs.HasKey("DailyPassEXP"))
		{
			// Reads back the text that SetDailyPassEndTime wrote with DateTime.ToString; both
			// sides use the current culture's format.
			dailyPassEndTime = Convert.ToDateTime(PlayerPrefs.GetString("DailyPassEXP"));
		}

		sys_acc = PlayerPrefs.GetString("SysAcc");
		sys_pw = PlayerPrefs.GetString("SysPw");

        // An object named ktServerMgr_Dummy with a KtServer component must exist here, or
        // GetComponent on a null result throws.
        KTServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();
		
		InitRecord();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static string GetSysLanguage()
	{
		return SysLanguage;
	}

	/// <summary>
	/// For each counter, a missing key is created with 0 and the field set to 0; otherwise the
	/// saved count is loaded, so later runs take the load branch.
	/// </summary>
	void InitRecord()
	{
		if (!PlayerPrefs.HasKey("InfinityTimes"))
		{
			PlayerPrefs.SetInt("InfinityTimes", 0);
			m_IninityTimes = 0;
		}
		else
		{
			m_IninityTimes = PlayerPrefs.GetInt("InfinityTimes");
		}
		
		if (!PlayerPrefs.HasKey("OneMinTimes"))
		{
			PlayerPrefs.SetInt("OneMinTimes", 0);
			m_OneMinTime = 0;
		}
		else
		{
			m_OneMinTime = PlayerPrefs.GetInt("OneMinTimes");
		}
		
		if (!PlayerPrefs.HasKey("CubeWarTimes"))
		{
			PlayerPrefs.SetInt("CubeWarTimes", 0);
			m_CubeWarTimes = 0;
		}
		else
		{
			m_CubeWarTimes = PlayerPrefs.GetInt("CubeWarTimes");
		}
		
		if (!PlayerPrefs.HasKey("ExploideCubeTimes"))
		{
			PlayerPrefs.SetInt("ExploideCubeTimes", 0);
			m_ExploideCubeTimes = 0;
		}
		else
		{
			m_ExploideCubeTimes = PlayerPrefs.GetInt("ExploideCubeTimes");
		}
		
		if (!PlayerPrefs.HasKey("LaunchCubeTimes"))
		{
			PlayerPrefs.SetInt("LaunchCubeTimes", 0);
			m_LaunchCubeTimes = 0;
		}
		else
		{
			m_LaunchCubeTimes = PlayerPrefs.GetInt("LaunchCubeTimes");
		}
		
		if (!PlayerPrefs.HasKey("TriggerCubeTimes"))
		{
			PlayerPrefs.SetInt("TriggerCubeTimes", 0);
			m_TriggerCubeTimes = 0;
		}
		else
		{
			m_TriggerCubeTimes = PlayerPrefs.GetInt("TriggerCubeTimes");
		}
		
		if (!PlayerPrefs.HasKey("DuplicateCubeTimes"))
		{
			PlayerPrefs.SetInt("DuplicateCubeTimes", 0);
			m_DuplicateCubeTimes = 0;
		}
		else
		{
			m_DuplicateCubeTimes = PlayerPrefs.GetInt("DuplicateCubeTimes");
		}
		
		if (!PlayerPrefs.HasKey("PowerCubeTimes"))
		{
			PlayerPrefs.SetInt("PowerCubeTimes", 0);
			m_PowerCubeTimes = 0;
		}
		else
		{
			m_PowerCubeTimes = PlayerPrefs.GetInt("PowerCubeTimes");
		}
		
		if (!PlayerPrefs.HasKey("CubesGot"))
		{
			PlayerPrefs.SetInt("CubesGot", 0);
			m_CubesGot = 0;
		}
		else
		{
			m_CubesGot = PlayerPrefs.GetInt("CubesGot");
		}
		
	}
	
	/// <summary>
	/// Adds val to the total and saves at once; a negative val lowers it.
	/// </summary>
	public static void AddCubeUsed(int val)
	{
		m_CubesGot += val;
		PlayerPrefs.SetInt("CubesGot", m_CubesGot);
	}
	
	public static string GetCubesGot()
	{
		return m_CubesGot.ToString();
	}
	
	/// <summary>
	/// Counts one use of the selected purchased cube: ID 5 explode, 3 launch, 7 duplicate, 4
	/// trigger, 6 power; any other ID, including -1, changes nothing.
	/// </summary>
	public static void AddUsedSpecialCube()
	{
		if(m_PurchasedCubeID == 5)
		{
			m_ExploideCubeTimes++;
			PlayerPrefs.SetInt("ExploideCubeTimes", m_ExploideCubeTimes);
		}
		else if(m_PurchasedCubeID == 3)
		{
			m_LaunchCubeTimes++;
			PlayerPrefs.SetInt("LaunchCubeTimes", m_LaunchCubeTimes);
		}
		else if(m_PurchasedCubeID == 7)
		{
			m_DuplicateCubeTimes++;
			PlayerPrefs.SetInt("DuplicateCubeTimes", m_DuplicateCubeTimes);
		}
		else if(m_PurchasedCubeID == 4)
		{
			m_TriggerCubeTimes++;
			PlayerPrefs.SetInt("TriggerCubeTimes", m_TriggerCubeTimes);
		}
		else if(m_PurchasedCubeID == 6)
		{
			m_PowerCubeTimes++;
			PlayerPrefs.SetInt("PowerCubeTimes", m_PowerCubeTimes);
		}
	}
	
	/// <summary>
	/// The order here is explode, launch, trigger, duplicate, power, which is not the ID order; for
	/// example "2,0,1,0,3".
	/// </summary>
	public static string GetUsedSpecialCubeTimes()
	{
		
		string val = m_ExploideCubeTimes.ToString();
		val += "," + m_LaunchCubeTimes.ToString();
		val += "," + m_TriggerCubeTimes.ToString();
		val += "," + m_DuplicateCubeTimes.ToString();
		val += "," + m_PowerCubeTimes.ToString();
		
		return val;
	}
	
	/// <summary>
	/// LINK mode has no counter and is not recorded.
	/// </summary>
	public static void AddGameTimes()
	{
		if(GetGameMode() == GameMode.INFINITY)
		{
			m_IninityTimes++;
			PlayerPrefs.SetInt("InfinityTimes", m_IninityTimes);
		}
		else if(GetGameMode() == GameMode.ONEMIN)
		{
			m_OneMinTime++;
			PlayerPrefs.SetInt("OneMinTimes", m_OneMinTime);
		}
		else if(GetGameMode() == GameMode.CUBEWAR)
		{
			m_CubeWarTimes++;
			PlayerPrefs.SetInt("CubeWarTimes", m_CubeWarTimes);
		}
		
	}
	
	public static string GameTimesString()
	{
		// For example "5,2,0" for infinity, one-minute and cube-war plays.
		string val = m_IninityTimes.ToString() + ",";
		val += m_OneMinTime.ToString() + ",";
		val += m_CubeWarTimes.ToString();
		
		return val;
	}
	
	public static GameMode GetGameMode()
	{
		return m_gameMode;
	}
	
	public static void SetGameMode(GameMode gameMode)
	{
		m_gameMode = gameMode;
	}
	
	public static LeaderBoardMode GetLeaderBoardMode()
	{
		return m_leaderBoardMode;
	}
	
	public static void SetLeaderBoardMode(LeaderBoardMode leaderBoardMode)
	{
		m_leaderBoardMode = leaderBoardMode;
	}
	
	public static int GetNumCubes()
	{
		return m_numCubes;
	}
	
	/// <summary>
	/// Saves only locally; SetNumCubesToServer also sends the count through KtServer.
	/// </summary>
	public static void SetNumCubes(int num)
	{
		m_numCubes = num;
		PlayerPrefs.SetInt("CubesGain", m_numCubes);
	}
	
	public static void SetNumCubesToServer(int num)
	{
		KTServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();
		
		m_numCubes = num;
		PlayerPrefs.SetInt("CubesGain", m_numCubes);
		KTServer.UpdateCubeNum(m_numCubes);
	}
	
	public static int GetPurchasedCubeID()
	{
		return m_PurchasedCubeID;
	}
	
	public static void SetPurchasedCubeID(int id)
	{
		m_PurchasedCubeID = id;
	}
	
	public static void SetCurScore(int score)
	{
		m_curScore = score;
	}
	
	public static int GetCurScore()
	{
		return m_curScore;
	}
	
	/// <summary>
	/// Overwrites without comparing, so the caller decides whether score is a new best; LINK mode
	/// stores nothing.
	/// </summary>
	public static void SetBestScore(int score)
	{
		if(m_gameMode == GameMode.INFINITY)
		{
			m_infinityBestScore = score;
			PlayerPrefs.SetInt("InfinityBestScore", m_infinityBestScore);
		}
		else if(m_gameMode == GameMode.ONEMIN)
		{
			m_oneminBestScore = score;
			PlayerPrefs.SetInt("OneMinBestScore", m_oneminBestScore);
		}
		else if(m_gameMode == GameMode.CUBEWAR)
		{
			m_cubewarBestScore = score;
			PlayerPrefs.SetInt("CubeWarBestScore", m_cubewarBestScore);
		}
	}
	
	public static int GetBestScore()
	{
		
		if(m_gameMode == GameMode.INFINITY)
		{
			return m_infinityBestScore;
		}
		else if(m_gameMode == GameMode.ONEMIN)
		{
			return m_oneminBestScore;
		}
		else if(m_gameMode == GameMode.CUBEWAR)
		{
			return m_cubewarBestScore;
		}
		
		// Reached only in LINK mode, which has no best score.
		return 0;
	}
	
	public static void SetSysAcc(string acc)
	{
		sys_acc = acc;
		PlayerPrefs.SetString("SysAcc", sys_acc);
	}

    public static string GetSysAcc()
	{
		return sys_acc;
	}
	
	public static void SetSysPw(string pw)
	{
		sys_pw = pw;
		PlayerPrefs.SetString("SysPw", sys_pw);
	}

    public static string GetSysPw()
	{
		return sys_pw;
	}
	
	/// <summary>
	/// Saves only locally; UpdateCubeDouble also sends the value through KtServer.
	/// </summary>
	public static void SetCubeDouble(int val)
	{
		PlayerPrefs.SetInt("isCubeDouble", val);
		isCubeDouble = val;
	}
	
	public static void UpdateCubeDouble(int val)
	{
		KTServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();
		PlayerPrefs.SetInt("isCubeDouble", val);
		isCubeDouble = val;
		KTServer.UpdateDoubleCube(val);
	}
	
	public static int GetCubeDouble()
	{
		return isCubeDouble;
	}
	
	public static void SetVIP(int val)
	{
		isVIP = val;
	}
	
	public static int GetVIP()
	{
		return isVIP;
	}
	
	public static string GetFBID()
	{
		return FBID;
	}
	
	public static void SetFBName(string FBNAME)
	{
		PlayerPrefs.SetString("FBName", FBNAME);
		FBName = FBNAME;
	}
	
	public static string GetFBName()
	{
		return FBName;
	}
	
	public static void SetFBID(string fbID)
	{
		PlayerPrefs.SetString("FBID", fbID);
		FBID = fbID;
	}
	
    public static void UpdateFBID(string fbID)
    {
        PlayerPrefs.SetString("FBID", fbID);
		FBID = fbID;
		
		// Uses the KtServer cached in Start instead of looking it up again.
		KTServer.UpdateFBID(fbID);
    }
	
	/// <summary>
	/// Unlike SetVIP, this also saves isVIP to PlayerPrefs before sending it.
	/// </summary>
	public static void UpdateVIP(int val)
	{
		KTServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();
		PlayerPrefs.SetInt("isVIP", val);
		isVIP = val;
		KTServer.UpdateVIP(val);
	}
	
	public static void SetDailyPassEndTime(System.DateTime time)
	{
		// Stored as culture-formatted text; Start parses it back with Convert.ToDateTime.
		PlayerPrefs.SetString("DailyPassEXP", time.ToString());
		dailyPassEndTime = time;
	}

	public static void UpdateDailyPassEndTime(System.DateTime time)
	{
		KTServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();
		PlayerPrefs.SetString("DailyPassEXP", time.ToString());
		dailyPassEndTime = time;
		KTServer.UpdateDailyPass(time);
	}
	
	public static System.DateTime GetDailyPassEndTime()
	{
		return dailyPassEndTime;
	}
	
	/// <summary>
	/// Changes only the in-memory count; nothing is saved until SetNumCubes or SetNumCubesToServer
	/// runs.
	/// </summary>
	public static void IncreaseCubes(int cubes)
	{
		m_numCubes += cubes;
	}
	
	public static void DecreaseCubes(int cubes)
	{
		m_numCubes -= cubes;
	}

    public static void SetSecurityKey(ushort key)
    {
        m_key = key;
    }

    public static void SetSecurityKey(string keyString)
    {
        // Null or empty text keeps the current key; ushort.Parse throws on text that is not a
        // whole number from 0 to 65535.
        if(!string.IsNullOrEmpty(keyString))
        m_key = ushort.Parse(keyString);
    }

    /// <summary>
    /// XORs the key with two constants, shifts one result left and one right by a bit with the
    /// ushort casts cutting to 16 bits, XORs both with the key, adds 11, stores the result and
    /// returns it as decimal text. For example, key 1 gives 4810 and 2067, then 1^4810^2067 = 6872,
    /// plus 11 returns "6883".
    /// </summary>
    public static string GetNextKey()
    {
        ushort tmp1 = (ushort)((ushort)((m_key ^ 35172)) << 1);
        ushort tmp2 = (ushort)((ushort)((m_key ^ 4135)) >> 1);
        ushort tmp3 = (ushort)((ushort)((m_key ^ tmp1 ^ tmp2)) + 11);
        SetSecurityKey(tmp3);
        return tmp3.ToString();
    }
}
