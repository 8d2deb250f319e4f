/*
 * Runs the leaderboard screen. In CUBEWAR mode Start posts the current score to KtServer; in
 * ONEMIN mode it asks the Facebook graph for friends who have the game installed and passes their
 * ids on. The public listing methods build or fill rank rows from CurNode and CurNodeString, so
 * both must be set before any of them is called. Friend rows are built only after GotFriendList
 * and ListRankingReady have both fired, and Update checks for that every frame. Every filled row
 * goes into Contents, and Update scrolls by changing StandardY with a touch velocity that slows
 * down over time.
 */
using UnityEngine;
using LitJson;
using System.Linq;
using System.Collections.Generic;
using Prime31;

public class LeaderBoardLogic : MonoBehaviour
{
	public float speed = 0.1f;
	public GameObject RankingObj;
	public GameObject GlobalRankingObj;
	
	/// <summary>
	/// Static, so it is shared by every instance; Awake sets it.
	/// </summary>
	static GameObject m_ktServerMgr = null;
	KtServer KTServer;
	
	/// <summary>
	/// Set by the GetFriendsPlaying callback. Together with canListRanking it makes Update call
	/// StartListRanking once.
	/// </summary>
	public bool GotFriendList;
	public LoadingPlane LoadP;
	
	public float m_fadeTime = 1f;
	
	public float verticalSpeed = 2f;
	/// <summary>
	/// Scroll velocity in units per frame. Touch drags add to it and each frame reduces it.
	/// </summary>
	public float v;
	/// <summary>
	/// Scroll offset that Update clamps and moves by v.
	/// </summary>
	public float StandardY;
	public float TargetY;
	
	/// <summary>
	/// Read with path strings such as "Data&gt;2&gt;Score&gt;0&gt;_text", which selects the text of
	/// the Score element in the third Data entry.
	/// </summary>
	public XMLNode CurNode;
	/// <summary>
	/// Raw response text. Only the number of "&lt;Data&gt;" or "&lt;Country&gt;" tags in it is
	/// used, as the entry count.
	/// </summary>
	public string CurNodeString;
	public XMLNodeList CurNodeList;
	
	public exClipping Clip;
	
	public List<GameObject> RankObjs;
	public List<LeaderBoardContents> Contents;
	
	public exSprite moreInfoUp;
	public exSprite moreInfoDown;
	
	/// <summary>
	/// Only StartListGlobalRanking sets this. Until it is set, Update does not clamp the scroll.
	/// </summary>
	bool InitOver;
	bool canListRanking;
	
	public int myRank;
	/// <summary>
	/// When the first row's y falls to Rank1Limit or below, StandardY is pinned to Rank1Target.
	/// </summary>
	public float Rank1Limit;
	public float Rank1Target;
	
	/// <summary>
	/// When the last row's y reaches RankLimit, StandardY is pinned to -150 × row count +
	/// RankTarget.
	/// </summary>
	public float RankLimit;
	public float RankTarget;
	
	/// <summary>
	/// Makes the top clamp skip the first frame on which the first row is past Rank1Limit.
	/// </summary>
	bool passedFirseAdjust;
	
	/// <summary>
	/// Filled by GetFriendsPlaying and used to turn ids in server usernames into display names.
	/// </summary>
	public List<FriendData> FriendsData;
	
	[System.Serializable]
	public class CountryData
	{
	  public string Name = string.Empty;
	  public string Code = string.Empty;
	}
	
	[System.Serializable]
	public class FriendData
	{
	  public string Name = string.Empty;
	  public string ID = string.Empty;
	}
	
	public class FBData
	{
	  public string Rank = string.Empty;
	  public string Name = string.Empty;
	  public string Score = string.Empty;
	  public string Username = string.Empty;
	}
	
	public List<CountryData> CountryCode;

    /// <summary>
    /// Each entry is "Name:Code". A country's 1-based position in this list becomes its three-digit
    /// code, so reordering the list changes every code sent to SetGlobalData.
    /// </summary>
    public List<string> CountryName = new List<string>()
		{
				"Albania:AL",
				"Algeria:DZ",
				"Angola:AO",
				"Anguilla:AI",
				"Antigua and Barbuda:AG",
				"Argentina:AR",
				"Armenia:AM",
				"Australia:AU",
				"Austria:AT",
				"Azerbaijan:AZ",
				"Bahamas:BS",
				"Bahrain:BH",
				"Barbados:BB",
				"Belarus:BY",
				"Belgium:BE",
				"Belize:BZ",
				"Benin:BJ",
				"Bermuda:BM",
				"Bhutan:BT",
				"Bolivia:BO",
				"Botswana:BW",
				"Brazil:BR",
				"BVI:VG",
				"Brunei:BN",
				"Bulgaria:BG",
				"Burkina Faso:BF",
				"Cambodia:KH",
				"Canada:CA",
				"Cape Verde:CV",
				"Cayman Islands:KY",
				"Chad:TD",
				"Chile:CL",
				"China:CN",
				"Colombia:CO",
				"Congo:CG",
				"Costa Rica:CR",
				"Croatia:HR",
				"Cyprus:CY",
				"Czech Republic:CZ",
				"Denmark:DK",
				"Dominica:DM",
				"Dominican Republic:DO",
				"Ecuador:EC",
				"Egypt:EG",
				"El Salvador:SV",
				"Estonia:EE",
				"Fiji:FJ",
				"Finland:FI",
				"France:FR",
				"Gambia:GM",
				"Germany:DE",
				"Ghana:GH",
				"Greece:GR",
				"Grenada:GD",
				"Guatemala:GT",
				"Guinea-Bissau:GW",
				"Guyana:GY",
				"Honduras:HN",
				"Hong Kong:HK",
				"Hungary:HU",
				"Iceland:IS",
				"India:IN",
				"Indonesia:ID",
				"Ireland:IE",
				"Israel:IL",
				"Italy:IT",
				"Jamaica:JM",
				"Japan:JP",
				"Jordan:JO",
				"Kazakhstan:KZ",
				"Kenya:KE",
				"Kuwait:KW",
				"Kyrgyzstan:KG",
				"Laos:LA",
				"Latvia:LV",
				"Lebanon:LB",
				"Liberia:LR",
				"Lithuania:LT",
				"Luxembourg:LU",
				"Macau:MO",
				"Macedonia:MK",
				"Madagascar:MG",
				"Malawi:MW",
				"Malaysia:MY",
				"Mali:ML",
				"Malta:MT",
				"Mauritania:MR",
				"Mauritius:MU",
				"Mexico:MX",
				"Micronesia:FM",
				"Moldova:MD",
				"Mongolia:MN",
				"Montserrat:MS",
				"Mozambique:MZ",
				"Namibia:NA",
				"Nepal:NP",
				"Netherlands:NL",
				"New Zealand:NZ",
				"Nicaragua:NI",
				"Niger:NE",
				"Nigeria:NG",
				"Norway:NO",
				"Oman:OM",
				"Pakistan:PK",
				"Palau:PW",
				"Panama:PA",
				"Papua New Guinea:PG",
				"Paraguay:PY",
				"Peru:PE",
				"Philippines:PH",
				"Poland:PL",
				"Portugal:PT",
				"Qatar:QA",
				"Romania:RO",
				"Russia:RU",
				"Sao Tome and Principe:ST",
				"Saudi Arabia:SA",
				"Senegal:SN",
				"Seychelles:SC",
				"Sierra Leone:SL",
				"Singapore:SG",
				"Slovakia:SK",
				"Slovenia:SI",
				"Solomon Islands:SB",
				"South Africa:ZA",
				"South Korea:KR",
				"Spain:ES",
				"Sri Lanka:LK",
				"St. Kitts and Nevis:KN",
				"St. Lucia:LC",
				"St. Vincent;and The Grenadines:VC",
				"Suriname:SR",
				"Swaziland:SZ",
				"Sweden:SE",
				"Switzerland:CH",
				"Taiwan:TW",
				"Tajikistan:TJ",
				"Tanzania:TZ",
				"Thailand:TH",
				"Trinidad and Tobago:TT",
				"Tunisia:TN",
				"Turkey:TR",
				"Turkmenistan:TM",
				"Turks and Caicos:TC",
				"Uganda:UG",
				"Ukraine:UA",
				"United Arab Emirates:AE",
				"United Kingdom:GB",
				"United States:US",
				"Uruguay:UY",
				"Uzbekistan:UZ",
				"Venezuela:VE",
				"Vietnam:VN",
				"Yemen:YE",
				"Zimbabwe:ZW"
		};
	
	// Use this for initialization
	
	void Awake()
	{
		// An object with this exact name must exist in the scene. Otherwise Find returns null and
		// GetComponent throws a NullReferenceException.
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
        KTServer = m_ktServerMgr.GetComponent<KtServer>();
		
		FacebookCombo.init();
	}
	
	void Start () 
	{	
		// Logs every completed graph request.
		FacebookManager.graphRequestCompletedEvent += ( result ) =>
		{
			Utils.logObject( result );
		};
		
		// Write Score
		
		if(GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.CUBEWAR)
		{
			// Only CUBEWAR posts a score here and only ONEMIN starts the friend lookup; any other
			// mode does neither.
			KTServer.WriteLeaderBoard(GlobalConfigObject.GetCurScore());
		}
		else if(GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
		{
			// Read Scroe
			GetFriendsPlaying();
		}
		
		// Builds CountryCode in the same order as CountryName, so index x refers to the same
		// country in both lists. For example, "Chad:TD" gives Name "Chad" and Code "TD".
		foreach(string item in CountryName)
		{
			CountryData tempDat = new CountryData();
			// An entry without a ':' would make components[1] throw an IndexOutOfRangeException.
			string[] components = item.Split(':');
			
			tempDat.Name = components[0];
			tempDat.Code = components[1];
			
			CountryCode.Add(tempDat);
		}
		
		// Background update
		FadeInOut.FadeOut(new Color(0, 0, 0, 1), m_fadeTime, true);
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
		// A drag adds verticalSpeed × the finger's y movement. With verticalSpeed 2, a 10-pixel
		// drag adds 20 to v.
		if(Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				v += verticalSpeed * Input.GetTouch(0).deltaPosition.y;
			}
		}
		
		// Friction: v is multiplied by 0.9 each frame and snaps to 0 once it is at most 0.05. A v
		// of 20 comes to rest after about 57 frames.
		if(Mathf.Abs(v) <= 0.05f)
		{
			v = 0;
		}
		else
		{
			v *= 0.9f;
		}
		
		// In ONEMIN the arrows stay hidden and the whole scroll block is skipped, so StandardY
		// never changes in that mode.
		if(GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
		{
			moreInfoDown.enabled = false;
			moreInfoUp.enabled = false;
		}
		else
		{
		
		
		// Six rows fit on screen, so with six or fewer rows scrolling stops and the view is held
		// at -600.
		if(Contents.Count <= 6)
		{
			moreInfoDown.enabled = false;
			moreInfoUp.enabled = false;
			
			v = 0;
			StandardY = -600;
		}
		else
		{
			moreInfoDown.enabled = true;
			moreInfoUp.enabled = true;
		}
		
		if(InitOver && Contents.Count > 6)
		{
			// Bottom clamp. With 10 rows and a RankTarget of 300, StandardY becomes -1500 + 300 =
			// -1200.
			if(Contents[Contents.Count-1].transform.position.y >= RankLimit)
			{
				if(InitOver)
				{
					StandardY = - 150*Contents.Count + RankTarget;
				}
				else
				{
					StandardY = 150;
					InitOver = true;
				}
				
				moreInfoUp.enabled = true;
				moreInfoDown.enabled = false;
			}
			else
			{
				moreInfoDown.enabled = true;
			}
			
			// Top clamp, which takes effect from the second frame on which the first row is at or
			// below Rank1Limit.
			if(Contents[0].transform.position.y <= Rank1Limit)
			{
				if(passedFirseAdjust)
				{
					StandardY = Rank1Target;
				
					moreInfoUp.enabled = false;
				}
				else
				{
					passedFirseAdjust = true;
				}
			}
			else
			{
				moreInfoUp.enabled = true;
			}
		}
		
		// Moves the view by this frame's velocity after any clamp has been applied.
		StandardY -= v;
		}
		
		// Both flags are cleared here, so the rows are built exactly once, whichever flag was set
		// first.
		if(GotFriendList && canListRanking)
		{
			StartListRanking();
			
			canListRanking = false;
			GotFriendList = false;
		}
		
	}
	
	/// <summary>
	/// Only marks readiness. The rows are built in Update once GotFriendList is also true.
	/// </summary>
	public void ListRankingReady()
	{
			canListRanking = true;
	}
	
	/// <summary>
	/// Spawns six friend rows, fills them from the first page of results and then asks the server
	/// for the second page.
	/// </summary>
	void StartListRanking()
	{
		canListRanking = false;
		GotFriendList = false;
		
		// Rows are placed 150 units apart from y 450 down: i = 5 gives y -300. The top three rows
		// are styled gold.
		for(int i = 0; i < 6; ++i)
		{
			GameObject temp = Instantiate(RankingObj) as GameObject;
			temp.transform.position = new Vector3(0, 450-(150*i), 1);
			
			RankObjs.Add(temp);
			
			if(i < 3)
			{
				temp.GetComponent<LeaderBoardContents>().SetGold();
			}
		}
		
		// Seprate WebRequest Strings
		
  		string[] seperateString = System.Text.RegularExpressions.Regex.Split(CurNodeString,"<Data>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		// Splitting on "<Data>" (case-insensitive) gives one more piece than there are tags. Three
		// tags give four pieces, so Length-1 is the entry count.
		Debug.Log("LengthCounter.Length : " + (seperateString.Length-1).ToString());
		
		KTServer.DLString += "LengthCounter.Length : " + seperateString.Length;
		
		// Entry i fills RankObjs[i] and is then added to Contents.
		for(int i = 0; i < seperateString.Length-1; ++i)
		{
			string rank = CurNode.GetValue("Data>"+i.ToString()+">No>0>_text");
			string name = CurNode.GetValue("Data>"+i.ToString()+">Username>0>_text");
			string score = CurNode.GetValue("Data>"+i.ToString()+">Score>0>_text");
			string username = CurNode.GetValue("Data>"+i.ToString()+">Username>0>_text");
			
			// Usernames take the form "prefix:id", such as "facebook:123", and parts[1] is the id.
			// Any entry that is not the player's own must contain a ':'.
			string[] parts = name.Split(':');
			
			// The player's own entry is found by substring match and shown under the player's
			// Facebook name.
			if(name.Contains(GlobalConfigObject.GetSysAcc()))
			{
				name = GlobalConfigObject.GetFBName();
			}
			else
			{
				for( int x = 0; x < FriendsData.Count; ++x )
				{
					if(FriendsData[x].ID == parts[1])
					{
						name = FriendsData[x].Name;
					}
				}
			}
			
			// Longer names are cut to 16 characters plus "...", so at most 19 characters are
			// shown.
			if( name.Length > 16 )
			{
				name = name.Remove(16);
				name = name + "...";
			}
			
			RankObjs[i].name = "Rank : " + rank;
			
			RankObjs[i].GetComponent<LeaderBoardContents>().SetData(rank, name, score, username);
			
			// The highlight check uses exact equality, not the substring test used above for the
			// name.
			if(username == GlobalConfigObject.GetSysAcc())
			{
				RankObjs[i].GetComponent<LeaderBoardContents>().SetHighLight();
			}
			
			Contents.Add(RankObjs[i].GetComponent<LeaderBoardContents>());
		}
		
		// Asks for the second page only after the first-page rows are in Contents.
		KTServer.LoadSecondPartFBLeaderBoard();
	}
	
	/// <summary>
	/// Fills RankObjs[3] onward with a window of up to three entries from the second page, placed
	/// around the player's own rank.
	/// </summary>
	public void ListSecondPart()
	{
		string[] seperateString = System.Text.RegularExpressions.Regex.Split(CurNodeString,"<Data>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		Debug.Log("LengthCounter.Length : " + (seperateString.Length-1).ToString());
		
		// Rank must be an integer or int.Parse throws a FormatException.
		int MyRank = int.Parse(CurNode.GetValue("Rank>0>_text"));
		
		// convey datas
		
		List<FBData> DatArray = new List<FBData>();
		
		for(int i = 0; i < seperateString.Length-1; ++i)
		{
			FBData tempDat = new FBData();
			
			tempDat.Rank = CurNode.GetValue("Data>"+i.ToString()+">No>0>_text");
			tempDat.Name = CurNode.GetValue("Data>"+i.ToString()+">Username>0>_text");
			tempDat.Score = CurNode.GetValue("Data>"+i.ToString()+">Score>0>_text");
			tempDat.Username = CurNode.GetValue("Data>"+i.ToString()+">Username>0>_text");
			
			string[] parts = tempDat.Name.Split(':');
			
			if(tempDat.Name.Contains(GlobalConfigObject.GetSysAcc()))
			{
				tempDat.Name = GlobalConfigObject.GetFBName();
			}
			else
			{
				for(int x = 0; x < FriendsData.Count; ++x)
				{
					if(FriendsData[x].ID == parts[1])
					{
						tempDat.Name = FriendsData[x].Name;
					}
				}
			}
			
			if( tempDat.Name.Length > 16)
			{
				tempDat.Name = tempDat.Name.Remove(16);
				tempDat.Name = tempDat.Name + "...";
			}
			
			DatArray.Add(tempDat);
		}
		
		// Ends as the index of the last entry whose rank equals MyRank. It stays 0 if no entry
		// matches.
		int windowStart = 0;
		
		for(int i = 0; i < seperateString.Length-1; ++i)
		{
			if(DatArray[i].Rank == MyRank.ToString())
			{
				windowStart = i;
			}
		}
		KTServer.DLString += "myPos : " + windowStart.ToString();
		
		// Number of rows written, into RankObjs[3] to RankObjs[3+rowCount-1].
		int rowCount = 3;
		// Moves the window start for short pages. With 4 entries and the player at index 3, the
		// start becomes 1 and entries 1 to 3 are shown. For any count not handled below, the
		// window starts at the player's own entry.
		if(seperateString.Length-1 == 5)
		{
			if(windowStart == 0)
			{
				windowStart = 0;
			}
			else if(windowStart == 1)
			{
				windowStart = 0;
			}
			else if(windowStart == 2)
			{
				windowStart = 2;
			}
			else if(windowStart == 3)
			{
				windowStart = 2;
			}
			else if(windowStart == 4)
			{
				windowStart = 2;
			}
		}
		else if(seperateString.Length-1 == 4)
		{
			if(windowStart == 0)
			{
				windowStart = 0;
			}
			else if(windowStart == 1)
			{
				windowStart = 0;
			}
			else if(windowStart == 2)
			{
				windowStart = 1;
			}
			else if(windowStart == 3)
			{
				windowStart = 1;
			}
		}
		else if(seperateString.Length-1 == 3)
		{
			if(windowStart == 0)
			{
				windowStart = 0;
			}
			else if(windowStart == 1)
			{
				windowStart = 0;
			}
			else if(windowStart == 2)
			{
				windowStart = 0;
			}
		}
		else if(seperateString.Length-1 == 2)
		{
			// With one or two entries, all of them are shown starting from 0.
			windowStart = 0;
			rowCount = 2;
		}
		else if(seperateString.Length-1 == 1)
		{
			windowStart = 0;
			rowCount = 1;
		}
		
		KTServer.DLString += "LengthCounter.Length : " + (seperateString.Length-1).ToString();
		KTServer.DLString += ": " + windowStart.ToString();
		KTServer.DLString += ": " + rowCount.ToString();
		
		for(int i = 0; i < rowCount; ++i)
		{
			RankObjs[i+3].name = "Rank : " + DatArray[i+windowStart].Rank;
			
			RankObjs[i+3].GetComponent<LeaderBoardContents>().SetData(DatArray[i+windowStart].Rank, DatArray[i+windowStart].Name, DatArray[i+windowStart].Score, DatArray[i+windowStart].Username);
			
			if(DatArray[i+windowStart].Username == GlobalConfigObject.GetSysAcc())
			{
				RankObjs[i+3].GetComponent<LeaderBoardContents>().SetHighLight();
			}
			
			Contents.Add(RankObjs[i+3].GetComponent<LeaderBoardContents>());
		}
		
		// Hides the loading plane now that the friend list is complete.
		LoadP.FadeOut(1, false);
	}
	
	/// <summary>
	/// Builds one gold-topped row per Country entry and fills it. It then highlights the player's
	/// row, scrolls to it and enables the clamps through InitOver.
	/// </summary>
	public void StartListGlobalRanking()
	{
		string[] seperateString = System.Text.RegularExpressions.Regex.Split(CurNodeString,"<Country>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		Debug.Log("LengthCounter.Length : " + (seperateString.Length-1).ToString());
		
		// Splitting on "<Country>" gives the entry count as Length-1, the same way as the Data
		// split.
		int length = seperateString.Length-1;
		
		for(int i = 0; i < length; ++i)
		{
			GameObject temp = Instantiate(GlobalRankingObj) as GameObject;
			temp.transform.position = new Vector3(0, 450-(150*i), 1);
			
			RankObjs.Add(temp);
			
			if(i < 3)
			{
				temp.GetComponent<LeaderBoardContents>().SetGold();
			}
		}
		
		for(int i = 0; i < length; ++i)
		{
			string rank = CurNode.GetValue("Data>"+i.ToString()+">No>0>_text");
			Debug.Log(rank);
			
			string country = CurNode.GetValue("Data>"+i.ToString()+">Country>0>_text");
			Debug.Log(country);
			
			string score = CurNode.GetValue("Data>"+i.ToString()+">Score>0>_text");
			Debug.Log(score);
			
			// Get Country Code Number
			
			string countryCode = "0";
			
			// Replaces the code with the country name and takes the 1-based list position as the
			// number. "CA" is the 28th entry, so it becomes "028". An unknown code keeps its raw
			// text and gets "000".
			for(int x = 0; x < CountryName.Count; ++x)
			{
				if(CountryCode[x].Code == country)
				{
					countryCode = (x+1).ToString();
					
					country = CountryCode[x].Name;
				}
			}
			
			// Pads the number to three digits: "7" becomes "007" and "28" becomes "028".
			if(countryCode.Length == 1)
			{
				countryCode = "00" + countryCode;
			}
			else if(countryCode.Length == 2)
			{
				countryCode = "0" + countryCode;
			}
			
			RankObjs[i].name = "Rank : " + rank;
			
			RankObjs[i].GetComponent<LeaderBoardContents>().SetGlobalData(rank, country, score, countryCode);
			
			Contents.Add(RankObjs[i].GetComponent<LeaderBoardContents>());
		}
		
		InitOver = true;
		
		// Must lie between 1 and the row count, or Contents[myRank-1] throws an
		// ArgumentOutOfRangeException.
		myRank = int.Parse(CurNode.GetValue("Rank>0>_text"));
		
		Contents[myRank-1].SetHighLight();
		
		// Scrolls to the player's row. A rank of 5 gives -150 × 4 - 400 = -1000.
		StandardY = -150 * (myRank - 1) - 400;
		
		Debug.Log("StandardY:" + StandardY);
		
		LoadP.FadeOut(1, false);
	}
	
	/// <summary>
	/// Overwrites the existing rows from RankObjs[3] onward, entry i going to row i+3. It adds
	/// nothing to Contents and spawns no rows.
	/// </summary>
	public void ListSecondPartGlobalRanking()
	{
		string[] seperateString = System.Text.RegularExpressions.Regex.Split(CurNodeString,"<Country>",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		
		Debug.Log("LengthCounter.Length : " + (seperateString.Length-1).ToString());
		
		for(int i = 0; i < seperateString.Length-1; ++i)
		{
			string rank = CurNode.GetValue("Data>"+i.ToString()+">No>0>_text");
			Debug.Log(rank);
			
			string country = CurNode.GetValue("Data>"+i.ToString()+">Country>0>_text");
			Debug.Log(country);
			
			string score = CurNode.GetValue("Data>"+i.ToString()+">Score>0>_text");
			Debug.Log(score);
			
			// Get Country Code Number
			
			string countryCode = "0";
			
			for(int x = 0; x < CountryName.Count; ++x)
			{
				if(CountryCode[x].Code == country)
				{
					countryCode = (x+1).ToString();
					
					country = CountryCode[x].Name;
				}
			}
			
			if(countryCode.Length == 1)
			{
				countryCode = "00" + countryCode;
			}
			else if(countryCode.Length == 2)
			{
				countryCode = "0" + countryCode;
			}
			
			RankObjs[i+3].name = "Rank : " + rank;
			
			RankObjs[i+3].GetComponent<LeaderBoardContents>().SetGlobalData(rank, country, score, countryCode);
		}
	}
	
	/// <summary>
	/// Requests the friend list with the installed field. On an error or a null result it returns
	/// without setting GotFriendList, so StartListRanking never runs.
	/// </summary>
	public void GetFriendsPlaying()
	{
		Facebook.instance.graphRequest( "me/friends/?fields=installed,name", HTTPVerb.GET, ( error, obj ) =>
		{
			if( error != null )
				return;
			
			if( obj == null )
				return;
			
			var dict = obj as Dictionary<string,object>;
			
			var data = dict["data"] as List<object>;
			var ret = new List<string>();
			foreach( var account in data )
			{
				var dict2 = account as Dictionary<string,object>;
				
				// Only friends whose record has an "installed" key are kept. Each one yields a
				// server id string and a FriendData entry.
				if( dict2.ContainsKey( "installed" ) )
				{
					// if you are using the facebook:ID login provider
					ret.Add( "facebook:" + dict2["id"].ToString() );
					FriendData tempData = new FriendData();
					tempData.Name = dict2["name"].ToString();
					tempData.ID = dict2["id"].ToString();
					
					FriendsData.Add(tempData);
				}
			}
			KTServer.AddFriend( ret );
			// ret would be sent to KtServer.AddFriend() to add as friends.
			GotFriendList = true;
			
			Utils.logObject( obj );
		} );
	}
	
	/// <summary>
	/// Linear search by id that returns "Empty" when no friend matches.
	/// </summary>
	public string GetFriendNameFromFB(string frFBID)
	{
		for(int i = 0; i < FriendsData.Count; ++i)
		{
			if(FriendsData[i].ID == frFBID)
			{
				return FriendsData[i].Name;
			}
		}
		
		return "Empty";
	}
}
