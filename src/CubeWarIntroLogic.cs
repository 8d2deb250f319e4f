/*
 * Turns the server's leaderboard XML into the intro screen's champion panel and top-three rows.
 * Two-letter country codes are mapped to display names and to zero-padded flag sprite names. Start
 * expands the "Name:Code" strings into CountryCode and asks the server for last week's date code,
 * and GetLastWeekChamp then starts the leaderboard fetch with CurWeekDatecode. ListLastWeekChamp
 * and ListGlobalRanking read CurNode and curNodeString, so both fields must hold the matching
 * response before either method is called. ListLastWeekChamp always goes on to request the current
 * top three.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class CubeWarIntroLogic : MonoBehaviour {

	private KtServer KTServer;
	public LeaderBoardCS LB;
	public XMLNode CurNode;
	public LoadingPlane LoadP;
	public GameObject LastWeekChamp;
	
	public List<LeaderBoardContents> TopThree;
	
	public string CurWeekDatecode;

	public float m_fadeTime = 1.0f;

	public exAtlas FlagAtlas;
	public exSprite Flag;
	public exSpriteFont ChampName;
	public exSpriteFont ChampName2;
	public exSpriteFont ChampScore;

	public string curNodeString;

	[System.Serializable]
	public class CountryData {
		public string Name = string.Empty;
		public string Code = string.Empty;
	}
	/// <summary>
	/// Start fills this in the same order as CountryName, so an entry's index plus one is its flag
	/// sprite number.
	/// </summary>
	public List<CountryData> CountryCode;
	/// <summary>
	/// Each entry is "Name:Code" and Start splits it on the colon, so a name must not itself
	/// contain a colon.
	/// </summary>
	public List<string> CountryName = new List<string>(){
		"Albania:AL","Algeria:DZ","Angola:AO","Anguilla:AI","Antigua and Barbuda:AG","Argentina:AR","Armenia:AM","Australia:AU","Austria:AT","Azerbaijan:AZ",
		"Bahamas:BS","Bahrain:BH","Barbados:BB","Belarus:BY","Belgium:BE","Belize:BZ","Benin:BJ","Bermuda:BM","Bhutan:BT","Bolivia:BO", "Botswana:BW", "Brazil:BR",
		"BVI:VG","Brunei:BN","Bulgaria:BG","Burkina Faso:BF","Cambodia:KH","Canada:CA","Cape Verde:CV","Cayman Islands:KY", "Chad:TD", "Chile:CL", "China:CN", 
		"Colombia:CO","Congo:CG","Costa Rica:CR", "Croatia:HR", "Cyprus:CY", "Czech Republic:CZ","Denmark:DK","Dominica:DM", "Dominican Republic:DO", "Ecuador:EC", "Egypt:EG",
		"El Salvador:SV", "Estonia:EE", "Fiji:FJ", "Finland:FI", "France:FR", "Gambia:GM", "Germany:DE", "Ghana:GH", "Greece:GR", "Grenada:GD", "Guatemala:GT", "Guinea-Bissau:GW",
		"Guyana:GY", "Honduras:HN", "Hong Kong:HK", "Hungary:HU", "Iceland:IS", "India:IN", "Indonesia:ID", "Ireland:IE", "Israel:IL", "Italy:IT", "Jamaica:JM", "Japan:JP",
		"Jordan:JO", "Kazakhstan:KZ", "Kenya:KE", "Kuwait:KW", "Kyrgyzstan:KG", "Laos:LA","Latvia:LV", "Lebanon:LB", "Liberia:LR", "Lithuania:LT", "Luxembourg:LU", "Macau:MO", 
		"Macedonia:MK", "Madagascar:MG","Malawi:MW","Malaysia:MY","Mali:ML","Malta:MT","Mauritania:MR","Mauritius:MU","Mexico:MX","Micronesia:FM","Moldova:MD",
		"Mongolia:MN", "Montserrat:MS","Mozambique:MZ","Namibia:NA","Nepal:NP","Netherlands:NL","New Zealand:NZ","Nicaragua:NI","Niger:NE","Nigeria:NG","Norway:NO",
		"Oman:OM", "Pakistan:PK","Palau:PW","Panama:PA","Papua New Guinea:PG","Paraguay:PY","Peru:PE","Philippines:PH","Poland:PL","Portugal:PT","Qatar:QA",
		"Romania:RO", "Russia:RU","Sao Tome and Principe:ST","Saudi Arabia:SA","Senegal:SN","Seychelles:SC","Sierra Leone:SL","Singapore:SG","Slovakia:SK","Slovenia:SI",
		"Solomon Islands:SB","South Africa:ZA","South Korea:KR","Spain:ES","Sri Lanka:LK","St. Kitts and Nevis:KN","St. Lucia:LC","St. Vincent;and The Grenadines:VC",
		"Suriname:SR", "Swaziland:SZ","Sweden:SE","Switzerland:CH","Taiwan:TW","Tajikistan:TJ","Tanzania:TZ","Thailand:TH","Trinidad and Tobago:TT","Tunisia:TN",
		"Turkey:TR","Turkmenistan:TM","Turks and Caicos:TC","Uganda:UG","Ukraine:UA","United Arab Emirates:AE","United Kingdom:GB",
		"United States:US","Uruguay:UY","Uzbekistan:UZ","Venezuela:VE","Vietnam:VN","Yemen:YE","Zimbabwe:ZW"
	};

	// Use this for initialization
	void Start() {
		KTServer = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();

		foreach (string CName in CountryName) {
			CountryData Cd = new CountryData();
			string[] Name_Code = CName.Split(':');
			Cd.Name = Name_Code[0];
			Cd.Code = Name_Code[1];
			CountryCode.Add(Cd);
		}
		KTServer.GetLastWeekDateCode();

		FadeInOut.FadeOut(new Color(0.0f,0.0f,0.0f, 1.0f), m_fadeTime, true);
	}
	
	// Update is called once per frame
	void Update() {
	
	}

	public void GetLastWeekChamp() {
		StartCoroutine(LB.GetLastWeekChamp(KTServer.ID, CurWeekDatecode));
	}

	public void ListLastWeekChamp() {
		// A response without "Score" text has no champion, so the panel is left as it is and only
		// the top-three fetch starts.
		if (curNodeString.Contains("Score")) {
			string LWCountry = CurNode.GetValue("Data" + ">0" + ">Country" + ">0" + ">_text");
			string LWScore = CurNode.GetValue("Data" + ">0" + ">Score" + ">0" + ">_text");
			string No = "0";

			// Scans every entry with no break, so a code listed twice resolves to its last match.
			// An unknown code leaves No at "0" and keeps the raw code as the displayed name.
			for( int idx = 0; idx < CountryName.Count; idx++ ) {
				if ( CountryCode[idx].Code == LWCountry ) {
					No = (idx+1).ToString();
					LWCountry = CountryCode[idx].Name;
				}

			}
			// Pads to three digits to match the flag sprite names. Albania at index 0 gives "001",
			// Canada at index 27 gives "028", and an unmatched code gives "000".
			if ( No.Length == 1 ) {
				No = "00" + (No);
			} else if ( No.Length == 2 ) {
				No = "0" + (No);
			}
			ChampName.transform.localPosition = new Vector3(-130.74f, -55f, -1f);
			ChampName2.text = string.Empty;
			Flag.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName(No), false);
			ChampName.text = LWCountry;
			ChampScore.text = LWScore;

			// Both branches request the top three, so the ranking loads whether or not a champion
			// was found.
			StartCoroutine(LB.GetCurTopThree(KTServer.ID));
		} else {
			StartCoroutine(LB.GetCurTopThree(KTServer.ID));
		}
	}

	public void ListGlobalRanking() {
		// Splitting on n "<Country>" tags yields n+1 pieces, so Length-1 is the row count: two
		// tags give three pieces and two rows. TopThree needs at least that many entries.
		string[] LengthCounter = Regex.Split(curNodeString, "<Country>", RegexOptions.IgnoreCase);
		Debug.Log("LengthCounter.Length : " + (LengthCounter.Length-1).ToString());

		for ( int idx = 0; idx < LengthCounter.Length-1; idx++ ) {
			string No = CurNode.GetValue("Data>" + idx.ToString() + ">No" + ">0" + ">_text");
			string Country = CurNode.GetValue("Data>" + idx.ToString() + ">Country" + ">0" + ">_text");
			string Score = CurNode.GetValue("Data>" + idx.ToString() + ">Score" + ">0" + ">_text");

			// Uses the same lookup and padding as the champion flag.
			string FlagNo = "0";
			for( int cIdx = 0; cIdx < CountryName.Count; cIdx++ ) {
				if ( CountryCode[cIdx].Code == Country ) {
					FlagNo = (cIdx+1).ToString();
					Country = CountryCode[cIdx].Name;
				}
			}
			if ( FlagNo.Length == 1 ) {
				FlagNo = "00" + FlagNo;
			} else if ( FlagNo.Length == 2 ) {
				FlagNo = "0" + FlagNo;
			}

			TopThree[idx].SetGlobalData(No, Country, Score, FlagNo);
		}
		// The loading plane is hidden only after every row has been filled.
		LoadP.FadeOut(1.0f, false);
	}
}
