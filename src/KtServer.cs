/*
 * The game's link to its gateway server, on the object ktServerMgr_Dummy, which is kept across
 * scene loads. Awake finds LeaderBoardCS, PrivateDataCS and arcaletLogin on the same object and
 * hands this server to the first two; their requests are run here as coroutines. The gateway's
 * address is the setting GatewayURL, given by whoever starts the game. Every request is the XML
 * form the gateway takes ("xml" and its "psc" digest) and every reply carries the next security
 * key. ID is the player's account. The Update methods save the private data (cubes, 2x, daily
 * pass, VIP, name) after each change; the ranks of the last record write and the last friend
 * ranking load are kept in WriteRank and LoadRank.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class KtServer : MonoBehaviour
{
	public static string GatewayURL = string.Empty;
	
	public string DLString = string.Empty;
	public XMLParser xmlParser = new XMLParser();
	
	public string WriteRank = "-";
	public string LoadRank = "-";
	/// <summary>
	/// The player's country as the gateway last told it, empty when it knows none.
	/// </summary>
	public string CountryCode = string.Empty;
	
	LeaderBoardCS LB;
	PrivateDataCS PD;
	arcaletLogin AL;
	
	public string ID
	{
		get { return GlobalConfigObject.GetSysAcc(); }
	}
	
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		
		LB = GetComponent<LeaderBoardCS>();
		PD = GetComponent<PrivateDataCS>();
		AL = GetComponent<arcaletLogin>();
		LB.SetServer(this);
		PD.SetServer(this);
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	public string GetGatewayURL ()
	{
		return GatewayURL;
	}
	
	public string Hash (string text)
	{
		byte[] digest = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in digest)
			hex.Append(b.ToString("x2"));
		return hex.ToString();
	}
	
	//====================================================================
	// login and private data
	public void Login ()
	{
		StartCoroutine(LoginAndLoad());
	}
	
	IEnumerator LoginAndLoad ()
	{
		// A new player gets the account from Arcalet's callback, some frames later.
		AL.Login();
		while (string.IsNullOrEmpty(ID))
			yield return null;
		
		yield return StartCoroutine(PD.LoadPrivateData(ID));
	}
	
	public void CheckFBAccountExistance (string fbID)
	{
		StartCoroutine(UseFBAccount(fbID));
	}
	
	IEnumerator UseFBAccount (string fbID)
	{
		GlobalConfigObject.SetFBID(fbID);
		GlobalConfigObject.SetSysAcc("facebook:" + fbID);
		
		yield return StartCoroutine(PD.LoadPrivateData(ID));
		
		GameObject loginFBBtn = GameObject.Find("LoginFBBtn_Dummy");
		if (loginFBBtn != null)
			loginFBBtn.GetComponent<LoginFBBtn>().Ready = true;
	}
	
	public void UpdateCubeNum (int num)
	{
		SavePrivateData();
	}
	
	public void UpdateDoubleCube (int val)
	{
		SavePrivateData();
	}
	
	public void UpdateVIP (int val)
	{
		SavePrivateData();
	}
	
	public void UpdateDailyPass (System.DateTime time)
	{
		SavePrivateData();
	}
	
	public void UpdateFBID (string fbID)
	{
		SavePrivateData();
	}
	
	void SavePrivateData ()
	{
		// Nothing to save to before the player has an account.
		if (string.IsNullOrEmpty(ID))
			return;
		
		StartCoroutine(PD.SavePrivateData(ID,
			GlobalConfigObject.GetFBName(),
			GlobalConfigObject.GetCubeDouble().ToString(),
			GlobalConfigObject.GetDailyPassEndTime().ToString(),
			GlobalConfigObject.GetVIP().ToString(),
			GlobalConfigObject.GetNumCubes().ToString()));
	}
	
	//====================================================================
	// leaderboards
	public void WriteLeaderBoard (int score)
	{
		StartCoroutine(WriteCountryRecord(score));
	}
	
	IEnumerator WriteCountryRecord (int score)
	{
		// The gateway adds the score to the player's country, so it is told the country first.
		if (PlayerPrefs.HasKey("Country"))
			yield return StartCoroutine(UpdateCountryInfo(PlayerPrefs.GetString("Country")));
		
		yield return StartCoroutine(LB.UpdateRecord(ID, "Country", score.ToString()));
	}
	
	public void WriteLeaderBoardDown (string rank)
	{
		WriteRank = string.IsNullOrEmpty(rank) ? "-" : rank;
	}
	
	public void LoadLeaderBoardFull ()
	{
		StartCoroutine(LB.GetGlobalRankings(ID, "155"));
	}
	
	public void GetLastWeekDateCode ()
	{
		StartCoroutine(LB.GetDateCode(ID, "155"));
	}
	
	public void WriteFBLeaderBoard (int score)
	{
		StartCoroutine(LB.UpdateFBRecord(ID, score.ToString()));
	}
	
	public void LoadFBLeaderBoard ()
	{
		StartCoroutine(LB.GetFBRanking(ID, "3"));
	}
	
	public void LoadSecondPartFBLeaderBoard ()
	{
		StartCoroutine(LB.GetSecondPartFBRanking(ID));
	}
	
	public void LoadLeaderboardDown (string rank)
	{
		LoadRank = string.IsNullOrEmpty(rank) ? "-" : rank;
	}
	
	public void AddFriend (List<string> friendsUserName)
	{
		StartCoroutine(LB.AddFriend(ID, friendsUserName));
	}
	
	//====================================================================
	// country
	public IEnumerator UpdateCountryInfo (string code)
	{
		WWW www = PostToGateway("<Command>UpdateCountry</Command>" +
			"<ID>" + ID + "</ID>" +
			"<Country>" + code + "</Country>");
		yield return www;
		
		XMLNode reply = ReadReply(www);
		CountryCode = reply.GetValue("Root>0>Player>0>Country>0>_text") ?? string.Empty;
	}
	
	public IEnumerator GetCountryCode ()
	{
		WWW www = PostToGateway("<Command>GetCountry</Command>" +
			"<ID>" + ID + "</ID>");
		yield return www;
		
		XMLNode reply = ReadReply(www);
		CountryCode = reply.GetValue("Root>0>Player>0>Country>0>_text") ?? string.Empty;
	}
	
	WWW PostToGateway (string fields)
	{
		string InputString = "<Root><Player>" + fields +
			"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
			"</Player></Root>";
		Debug.Log(InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", WWW.UnEscapeURL(InputString));
		form.AddField("psc", Hash("YOUR_PSC_SALT:" + InputString));
		return new WWW(GetGatewayURL(), form);
	}
	
	XMLNode ReadReply (WWW www)
	{
		if (!string.IsNullOrEmpty(www.error))
			Debug.Log(www.error);
		Debug.Log(www.text);
		DLString = www.text;
		
		XMLNode reply = xmlParser.Parse(www.text);
		string key = reply.GetValue("Root>0>Player>0>SK>0>_text");
		if (!string.IsNullOrEmpty(key))
			GlobalConfigObject.SetSecurityKey(key);
		return reply;
	}
}
