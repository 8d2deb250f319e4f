/*
 * Sends player record, ranking and friend-list requests to a remote gateway and hands the replies
 * to scene components. Each coroutine builds an XML request whose last element is a key from
 * GlobalConfigObject.GetNextKey. It hashes that request through the shared KtServer, posts it as
 * the xml and psc form fields to KtServer's gateway URL, and waits for the reply. It then parses
 * the reply, stores any returned SK value with GlobalConfigObject.SetSecurityKey and copies the
 * raw reply into ktServer.DLString. Ranking replies also go, as their Root>0>Player>0 node, to
 * LeaderBoardLogic or CubeWarIntroLogic on Main Camera, whose list method runs last.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Holds no state of its own besides the KtServer reference. Every public method is a coroutine, so
/// callers must run it with StartCoroutine; calling it directly only creates the iterator and sends
/// nothing.
/// </summary>
public class LeaderBoardCS : MonoBehaviour {
	
	/// <summary>
	/// Shared by every coroutine for hashing, the gateway URL, the XML parser and DLString. It is
	/// null until SetServer runs or GetLastWeekChamp fills it, and any other coroutine started
	/// before then fails at its first ktServer access.
	/// </summary>
	KtServer ktServer;
	
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Must be called before any coroutine except GetLastWeekChamp, which looks up its own
	/// KtServer.
	/// </summary>
	public void SetServer(KtServer kts)
	{
		ktServer = kts;
	}
	
	/// <summary>
	/// Posts a score for the given mode together with block, game, item and key counters read from
	/// GlobalConfigObject. It then reads the SK key and the Rank from the reply.
	/// </summary>
	public IEnumerator UpdateRecord(	string ID,
										string Mode,
										string Score)
	{
		// The GlobalConfigObject values are read at the moment the string is built, so they
		// reflect the state when the coroutine starts, not when the reply arrives.
		string InputString =
		"<Root><Player><Command>UpdateRecord</Command>" +
		"<ID>" + ID + "</ID>" +
		"<Mode>" + Mode +"</Mode>" +
		"<Score>" + Score + "</Score>" +
		"<Blocks>" + GlobalConfigObject.GetCubesGot() + "</Blocks>" +
		"<Games>" + GlobalConfigObject.GameTimesString() + "</Games>" +
		"<Item>" + GlobalConfigObject.GetUsedSpecialCubeTimes() + "</Item>" +
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);

		// xmlString is what goes into the xml field, while the hash on the next line covers
		// InputString. The two differ whenever an ID or score contains URL escape sequences that
		// UnEscapeURL decodes.
		string xmlString = WWW.UnEscapeURL(InputString);
		// psc is KtServer.Hash of a fixed prefix followed by the request text, so any edit to
		// InputString after this line would not be covered by the hash.
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		// The coroutine suspends here until the POST finishes; nothing below runs before the reply
		// or error is in.
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);	
		
		ktServer.DLString = www.text;
		
		XMLNode recordInfoXML = ktServer.xmlParser.Parse(www.text);
		// The path walks Root, Player and SK at index 0 each to reach the text of the reply's SK
		// element.
		string key =  recordInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		// Only SetSecurityKey depends on the check, so an empty or missing SK leaves the stored
		// key unchanged. The indented log below runs in every case.
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);

		// Rank is taken from the same Player element and passed to WriteLeaderBoardDown even when
		// it is empty.
		string userRank = recordInfoXML.GetValue("Root>0>Player>0>Rank>0>_text");
		ktServer.WriteLeaderBoardDown(userRank);
		
		// Only the Country mode triggers a full leaderboard reload once the record is sent; other
		// modes stop after writing the rank.
		if(Mode == "Country") ktServer.LoadLeaderBoardFull();		
	}
	
	/// <summary>
	/// Sends a Friend-mode score without the block, game and item counters that UpdateRecord adds.
	/// It then reloads the friend leaderboard.
	/// </summary>
	public IEnumerator UpdateFBRecord(string ID, string Score)
	{
		ktServer.DLString = "Sending FB...";
		// The one-second wait happens before GetNextKey is called, so the key is drawn after the
		// pause, not at the call.
		yield return new WaitForSeconds(1);
		
		string InputString =
		"<Root><Player><Command>UpdateRecord</Command>" +
		"<ID>" + ID + "</ID>" +
		"<Mode>Friend" +"</Mode>" +
		"<Score>" + Score + "</Score>" +
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);

		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		// DLString is set again here, just before the wait. Anything that changed it during the
		// one-second pause is overwritten until the reply arrives.
		ktServer.DLString = "Sending FB...";
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);	
		
		ktServer.DLString = www.text;
		
		XMLNode recordInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  recordInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		// Runs after the reply is handled even when the request failed, so the friend board
		// reloads in every case.
		ktServer.LoadFBLeaderBoard();
	}
	
	/// <summary>
	/// Requests a record for a type and level. The reply is used only for its SK key and is stored
	/// raw in DLString; no rank is read and no scene component is told.
	/// </summary>
	public IEnumerator GetRecord(string ID, string Type, string Level)
	{
		string InputString =
		"<Root><Player><Command>GetRecord</Command>" +
		"<ID>" + ID + "</ID>" +
		"<Type>" + Type +"</Type>" +
		"<Level>" + Level +"</Level>" +
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
	
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);	

		XMLNode recordInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  recordInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		// DLString is set after the key is stored here, unlike in most methods, which set it
		// before parsing.
		ktServer.DLString = www.text;
	}
	
	/// <summary>
	/// Requests a Friend-mode ranking list and hands it to LeaderBoardLogic on Main Camera for the
	/// first page of friend rankings.
	/// </summary>
	public IEnumerator GetFBRanking(string ID, string Count)
	{	
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
		// int.Parse throws a FormatException if Count is not an integer, which ends the coroutine
		// before any request is sent.
		if(LBL.FriendsData.Count < int.Parse(Count))
		{
			// Caps the request at one more than the known friend count. For example, with four
			// entries in FriendsData and Count "10", Count becomes "5".
			Count = (LBL.FriendsData.Count + 1).ToString();
		}
		
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<Mode>Friend</Mode>"+
		"<ID>" + ID + "</ID>"+
		"<Count>" + Count + "</Count>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
				
		string userRank = rankInfoXML.GetValue("Root>0>Player>0>Rank>0>_text");
		// Unlike UpdateRecord, this passes the rank to LoadLeaderboardDown rather than
		// WriteLeaderBoardDown.
		ktServer.LoadLeaderboardDown(userRank);			
			
		// CurNodeString and CurNode must both be set before ListRankingReady runs, since that call
		// is the one that consumes them.
		LBL.CurNodeString = www.text; 
		LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");		
		LBL.ListRankingReady();
	}
	
	/// <summary>
	/// Asks for the friend ranking around this player, two entries back and two forward, with no
	/// Count. LeaderBoardLogic then lists the second part.
	/// </summary>
	public IEnumerator GetSecondPartFBRanking(string ID)
	{
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<Mode>Friend</Mode>"+
		"<ID>" + ID + "</ID>"+		
		"<Backward>" + 2 + "</Backward>"+
		"<Forward>" + 2 + "</Forward>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
				
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		string userRank = rankInfoXML.GetValue("Root>0>Player>0>Rank>0>_text");
		ktServer.LoadLeaderboardDown(userRank);		
		
		LBL.CurNodeString = www.text; 
		LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");

		LBL.ListSecondPart();
	}
	
	/// <summary>
	/// Requests a Country ranking of 155 entries without a Datecode element. Only the Weekly
	/// Datecode from the reply is used to start the last-week champion lookup on CubeWarIntroLogic.
	/// </summary>
	public IEnumerator GetDateCode(string ID, string Count)
	{
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<ID>" + ID + "</ID>"+
		"<Mode>Country</Mode>"+	
		"<Count>" + 155 + "</Count>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log("rankInfoXML.count : " + rankInfoXML.Count);	
		
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();	
		CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");	
		// The Datecode is read from the Weekly element under Player and may be empty if the reply
		// lacks it; GetLastWeekChamp on CubeWarIntroLogic is called regardless.
		CIL.CurWeekDatecode =  rankInfoXML.GetValue("Root>0>Player>0>Weekly>0>Datecode>0>_text");
		Debug.Log(CIL.CurWeekDatecode);
		
		CIL.GetLastWeekChamp();
	}
	
	/// <summary>
	/// Requests the weekly Country ranking for 155 entries and starts the global ranking list on
	/// LeaderBoardLogic. The Count argument is not placed in the request.
	/// </summary>
	public IEnumerator GetGlobalRankings(string ID, string Count)
	{
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<ID>" + ID + "</ID>"+
		"<Mode>Country</Mode>"+
		"<Datecode>Weekly</Datecode>"+
		"<Count>" + 155 + "</Count>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log("rankInfoXML.count : " + rankInfoXML.Count);	
		
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();	
		LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		LBL.CurNodeString = www.text;
		// CurNode.Count throws if GetNode found no Player element and returned null, which stops
		// the coroutine before StartListGlobalRanking.
		Debug.Log("CIL.CurNode count : " + LBL.CurNode.Count);
			
		LBL.StartListGlobalRanking();
	}
	
	/// <summary>
	/// Requests the weekly Country ranking with the caller's Count and one entry either side of
	/// this player, for the second part of the global list.
	/// </summary>
	public IEnumerator GetSecondPartGlobalRankings(string ID, string Count)
	{
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<ID>" + ID + "</ID>"+
		"<Mode>Country</Mode>"+	
		"<Datecode>Weekly</Datecode>"+
		"<Count>" + Count + "</Count>"+	
		"<Backward>" + 1 + "</Backward>"+
		"<Forward>" + 1 + "</Forward>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log("rankInfoXML.count : " + rankInfoXML.Count);	
		
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();	
		LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		LBL.CurNodeString = www.text;
		Debug.Log("CIL.CurNode count : " + LBL.CurNode.Count);
			
		LBL.ListSecondPartGlobalRanking();
	}
	
	/// <summary>
	/// Requests the top three of the weekly Country ranking and passes them to
	/// CubeWarIntroLogic.ListGlobalRanking, as GetIntroGlobalRankings does with the same request
	/// body.
	/// </summary>
	public IEnumerator GetCurTopThree(string ID)
	{
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<ID>" + ID + "</ID>"+	
		"<Mode>Country</Mode>"+
		"<Datecode>Weekly</Datecode>"+
		"<Count>" + 3 + "</Count>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log("rankInfoXML.count : " + rankInfoXML.Count);	
		
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();	
		CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		CIL.curNodeString = www.text;
		Debug.Log("CIL.CurNode count : " + CIL.CurNode.Count);
		
		CIL.ListGlobalRanking();
	}
	
	/// <summary>
	/// Requests up to 100 Country entries for a given Datecode and lists them as last week's
	/// champions on CubeWarIntroLogic.
	/// </summary>
	public IEnumerator GetLastWeekChamp(string ID, string DateCode)
	{
		// Replaces the reference set by SetServer with the KtServer on ktServerMgr_Dummy. Later
		// coroutines on this component then use that one too, and this method works even if
		// SetServer was never called.
		ktServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();		
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<ID>" + ID + "</ID>"+
		"<Mode>Country</Mode>"+
		"<Datecode>" + DateCode + "</Datecode>"+
		"<Count>" + 100 + "</Count>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log("rankInfoXML.count : " + rankInfoXML.Count);	
		
		
		CIL.curNodeString = www.text;
		CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		Debug.Log("LBL.CurNode count : " + CIL.CurNode.Count);
		
		CIL.ListLastWeekChamp();
	}	
	
	/// <summary>
	/// Sends the same weekly top-three request as GetCurTopThree and ends in the same
	/// ListGlobalRanking call on CubeWarIntroLogic.
	/// </summary>
	public IEnumerator GetIntroGlobalRankings(string ID)
	{
		string InputString = 
		"<Root><Player><Command>GetRank</Command>"+		
		"<ID>" + ID + "</ID>"+
		"<Mode>Country</Mode>"+
		"<Datecode>Weekly</Datecode>"+
		"<Count>" + 3 + "</Count>"+
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);
		
		string key =  rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log("rankInfoXML.count : " + rankInfoXML.Count);	
		
		
		CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		CIL.curNodeString = www.text;
		Debug.Log("LBL.CurNode count : " + CIL.CurNode.Count);
		
		CIL.ListGlobalRanking();
	}
	
	/// <summary>
	/// Adds one friend by username, then rewrites the friend leaderboard with the best score and
	/// sets the Facebook login button's Ready2 flag.
	/// </summary>
	public IEnumerator AddFriend(string ID, string FriendUserName)
	{
		string InputString = 
		"<Root><Player>" +
		"<Command>AddFriends</Command>" +
		"<ID>" + ID + "</ID>" +
		"<Friend>" +
		"<Username>" + FriendUserName + "</Username>" +
		"</Friend>" +
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		
		XMLNode FriendInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  FriendInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		// Runs whether or not the add succeeded, so the friend board is written with
		// GlobalConfigObject's best score after every attempt.
		ktServer.WriteFBLeaderBoard(GlobalConfigObject.GetBestScore());
		
		// Throws if no object named LoginFBBtn_Dummy exists or it has no LoginFBBtn. Any code
		// waiting on Ready2 then never sees it set.
		GameObject.Find("LoginFBBtn_Dummy").GetComponent<LoginFBBtn>().Ready2 = true;
	}
	
	/// <summary>
	/// List version of AddFriend: sends all usernames in one request, one Friend element each, in
	/// list order.
	/// </summary>
	public IEnumerator AddFriend(string ID, List<string> FriendsUserName)
	{
		string InputString =
		"<Root><Player>" +
		"<Command>AddFriends</Command>" +
		"<ID>" + ID + "</ID>";
		// An empty list produces a request with no Friend elements, and it is still sent.
		// Duplicate names are sent as many times as they appear.
		foreach (string frUsername in FriendsUserName)
		{
	    	InputString += "<Friend>" +
		    	"<Username>" + frUsername + "</Username>" +
			    "</Friend>";
		}
		// The SK element is appended after the loop, so it stays the last child of Player, as in
		// the single-friend request.
		InputString += "<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" + "</Player></Root>";

		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
		Debug.Log(www.text);
		
		XMLNode FriendInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  FriendInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		ktServer.DLString = www.text;
		ktServer.WriteFBLeaderBoard(GlobalConfigObject.GetBestScore());

		GameObject.Find("LoginFBBtn_Dummy").GetComponent<LoginFBBtn>().Ready2 = true;
	}
	
	/// <summary>
	/// Removes one friend by username. Only the SK key and DLString are updated; the friend
	/// leaderboard and login button are left unchanged.
	/// </summary>
	public IEnumerator RemoveFriend(string ID, string FriendUserName)
	{
		string InputString = 
		"<Root><Player>" +
		"<Command>RemoveFriends</Command>" +
		"<ID>" + ID + "</ID>" +
		"<Friend>" + 
		"<Username>" + FriendUserName + "</Username>" +
		"</Friend>" +
		"<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" +
		"</Player></Root>";
		Debug.Log(InputString);
		
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("YOUR_PSC_SALT:" + InputString);
		
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("psc", psc_value);	
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log("psc_value : " + psc_value);
		WWW www = new WWW(ktServer.GetGatewayURL(), form);	
		yield return www;
		if(!string.IsNullOrEmpty(www.error)) Debug.Log(www.error);
			
		XMLNode FriendInfoXML = ktServer.xmlParser.Parse(www.text);
		string key =  FriendInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key)) GlobalConfigObject.SetSecurityKey(key);
			Debug.Log("newKey : " + key);
		
		Debug.Log(www.text);		
		
		// DLString ends up holding the raw reply, or the error body text, of the last request that
		// finished, whichever coroutine sent it.
		ktServer.DLString = www.text;
	}
}
