/*
 * Keeps one Arcalet game session alive across scene loads and uses it for a score leaderboard.
 * Login reuses stored system credentials, or first requests a new account whose callback saves
 * them through GlobalConfigObject and then launches. Launch results and state changes arrive as
 * callbacks, dispatched from Update. Writing and loading the leaderboard are asynchronous: callers
 * poll IsLeaderBoardWrited and IsLeaderBoardLoaded, then read the rank strings, which stay "-"
 * until a load succeeds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class arcaletLogin : MonoBehaviour {
	
	const string gguid = "GAME_GUID_PLACEHOLDER";
	const string sguid = "SERVICE_GUID_PLACEHOLDER";
	const string lguid = "LEADERBOARD_GUID_PLACEHOLDER";
	private int ScoreLB_Tag;

	private bool b_ScoreLB_WriteDone;
	private bool b_ScoreLB_LoadDone;

	private int m_curScore;

	private string m_bestRank = "-";
	private string m_globalRank = "-";

	private byte[] certificate = new byte[]
	{
		0x00 // CERTIFICATE_PLACEHOLDER
	};
	
	private ArcaletGame ag;

	private bool onLogin;

	/////////////////////////////////////////////
	// system account
	private static string system_acc = string.Empty;
	private static string system_pw = string.Empty;
	
	void Awake() { 
		// Keeps this object through level loads, so the session and cached ranks persist when a
		// scene is reloaded.
		DontDestroyOnLoad(this);
	}
	
	void Start() {	
		system_acc = GlobalConfigObject.GetSysAcc();
		system_pw = GlobalConfigObject.GetSysPw();

		//=========================================
		// leaderboard
		b_ScoreLB_WriteDone = false;
		b_ScoreLB_LoadDone = false;

		m_bestRank = "-";
		m_globalRank = "-";
		m_curScore = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(ag != null && ag.EventDispatcherRequired) ag.EventDispatcher();
	}
	
	void OnApplicationQuit() {
		if(ag != null) ag.Dispose();
	}


	
	/////////////////////////////////////////////////
	// ArcaletGame
	public void Login () {
		// A non-null ag means a session or an account request is already under way, so repeated
		// calls do nothing; ag is reset to null on logout, on disconnect and in the account
		// callback.
		if(ag != null) return;

		if(string.IsNullOrEmpty(system_acc) || string.IsNullOrEmpty(system_pw)) {
			// request
			GetSysAccount();
		} else {
			ArcaletLaunch(system_acc, system_pw);
		}
	}

	public void Logout() {
		if(ag != null) {
			ag.Dispose();
			ag = null;
		}
	}

	private void ArcaletLaunch (string username, string password) {
		ag = new ArcaletGame(username, password, gguid, sguid, certificate);
		ag.onStateChanged += OnArcaletStateChanged;
		ag.onCompletion += CB_ArcaletLaunch;
		ag.STALaunch();
	}

	private void CB_ArcaletLaunch (int code, ArcaletGame game) {
		if(code == 0) {
			Debug.Log("Login Successed");
			onLogin = true;		
		}else {
	        Debug.LogWarning("Login Failed - Code:" + code);
		}
	}
	
	
	private void OnArcaletStateChanged (int state, int code, ArcaletGame game) {
		Debug.Log("Arcalet State Changed - State:" + state + " Code:" + code);

		// States of 900 and above are handled as a disconnect; clearing ag lets a later Login
		// start over.
		if((state >= 900)) {
			Debug.LogWarning("Arcalet game disconnect");
			ag.Dispose();
			ag = null;			
		}
	}

	
	private void GetSysAccount() {
		// A bare ArcaletGame used only to request the account; it also blocks duplicate Login
		// calls until CB_GetSysAccount clears it.
		ag = new ArcaletGame();
		ArcaletSystem.ApplyNewUser(ag, gguid, certificate, new OnCallCompletionWithData(CB_GetSysAccount), null, true);
		
	}
	private void CB_GetSysAccount (int code, object data, object token) {
		ag = null;
		if(code == 0) {		
			
			Hashtable result = data as Hashtable;
			system_acc = result["userid"].ToString();
			system_pw = result["passwd"].ToString();
			
			Debug.Log("Get Account Successed - Account:"+system_acc);			
			GlobalConfigObject.SetSysAcc(system_acc);
			GlobalConfigObject.SetSysPw(system_pw);		
		
			ArcaletLaunch(system_acc, system_pw);
		} else {
	        Debug.LogWarning("Get Account Failed - Error:" + code);
		}
	}


	//====================================================================
	// leaderboard
	public string GetBestRankStr () {
		return m_bestRank;
	}

	public string GetGlobalRankStr () {
		return m_globalRank;		
	}

	public bool IsLeaderBoardWrited () {
		return b_ScoreLB_WriteDone;
	}
	
	public void WriteLeaderBoard (int val) {
		// Remembered so CB_LoadLeaderBoard can find this exact score among the player's entries.
		m_curScore = val;
		b_ScoreLB_WriteDone = false;
		ArcaletScore.CommitLeaderBoard(ag, lguid, ScoreLB_Tag, val.ToString(), new OnCallCompletion(CB_WriteLeaderBoard), "Token-Score");
	}

	private void CB_WriteLeaderBoard (int code, object token) {
		if(code == 0) {
			string tok = token.ToString();
			Debug.Log("WriteLeaderBoard : " +tok +  " Successed");	
			b_ScoreLB_WriteDone = true;
		} else {
			Debug.LogWarning("WriteLeaderBoard Failed - Error:" + code);
		}
	}

	public bool IsLeaderBoardLoaded () {
		return b_ScoreLB_LoadDone;
	}
	
	public void LoadLeaderBoard () {
		m_bestRank = "-";
		m_globalRank = "-";

		b_ScoreLB_LoadDone = false;
		ArcaletScore.GetLeaderBoard(ag, lguid, 2, 0, new OnCallCompletionWithData(CB_LoadLeaderBoard), null);
	}
	
	private void CB_LoadLeaderBoard (int code, object data, object token) {
		if(code == 0) {
			List<Hashtable> result = data as List<Hashtable>;
			Debug.Log("LoadLeaderBoard Successed - LeaderBoard Count : " + result.Count);
			// Both ranks start one past the end of the list. Example: with five entries where the
			// player appears at index 1 with 900 and at index 3 with 500, and m_curScore is 500,
			// m_bestRank becomes "2" from the first match and m_globalRank becomes "4" where the
			// score matches. If the player is absent, m_bestRank stays "-" and m_globalRank
			// becomes "6".
			int bestRank = result.Count + 1;
			int globalRank = result.Count + 1;

			m_globalRank = globalRank.ToString();

			for(int i = 0 ; i < result.Count ; ++i) {
				if(result[i]["userid"].ToString() == system_acc) {
					if(bestRank > (i + 1)){
						bestRank = i + 1;
						m_bestRank = bestRank.ToString();
					}					
					if(result[i]["score"].ToString() == m_curScore.ToString()) {
						globalRank = i + 1;
						m_globalRank = globalRank.ToString();
						break;
					}
				}
			}

			b_ScoreLB_LoadDone = true;
		} else {
	        Debug.LogWarning("LoadLeaderBoard Failed - Error:" + code);
		}
	}
}
