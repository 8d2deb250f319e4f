/*
 * Runs the country selection screen. It parses the built-in name list, builds one scrolling row
 * per country and handles picking a row. On confirmation it saves the country, sends it to the
 * game server and loads the country-battle scene. ListRanking, called by the OK button, fills
 * Contents and turns on selection; Update then scrolls every row by changing StandardY, which each
 * row reads to place itself. A pick opens the Confirmation board, whose cancel path is
 * HideConfirmation and whose accept path is Confirm. CountryCode must be filled in Start before
 * ListRanking runs, because rows are numbered in its order.
 */
using UnityEngine;
using System.Collections.Generic;

public class CountrySelectionLogic : MonoBehaviour
{
	public	float	speed = 0.1f;
	public	GameObject	CountryObj;
	/// <summary>
	/// Static, so the looked-up server object is shared by all instances. Awake throws if no object
	/// named ktServerMgr_Dummy exists, because GetComponent is then called on null.
	/// </summary>
	static GameObject m_ktServerMgr;
	
	private KtServer KTServer;
	
	public float m_fadeTime = 1.0f;
    public float verticalSpeed = 2f;
    /// <summary>
    /// Scroll velocity, added to StandardY each frame.
    /// </summary>
    public float v;
    /// <summary>
    /// Vertical offset shared by all rows: the row with number n sits at StandardY - 150 * n.
    /// </summary>
    public float StandardY;
	
	public	XMLNode		CurNode;
	public	exClipping	Clip;
	public	List<GameObject> 	Contents;
	public GameObject Join;
	public GameObject UI_Content;
	public GameObject UI_ConfirmContent;
	public Texture2D JPMat;
	public Texture2D JPConfirmMat;
	public	exSprite moreInfoUp;
	public 	exSprite moreInfoDown;
	public	AudioClip	BGM;
	public	float		Rank1Limit;
	public	float		Rank1Target;
	public	float		RankLimit;
	public	float 		RankTarget;
	public	exAtlas		FlagAtlas;
	public	CountrySelectionBoard	Confirmation;
	public	string	selectedCode;
	private	CountrySelectionObj CSO;
	private	CountrySelectionObj SelectedCountry;
	
	private	bool	inSelection;
	
	public	List<CountryData> CountryCode;
	/// <summary>
	/// Each entry is Name:Code. A ';' in the name marks where ListRanking breaks it into two text
	/// lines.
	/// </summary>
	public	List<string>	CountryName = new List<string>(){
		"Albania:AL",
		"Algeria:DZ",
		"Angola:AO",
		"Anguilla:AI",
		"Antigua;and Barbuda:AG",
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
		"Dominican;Republic:DO",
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
		"Sao Tome;and Principe:ST",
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
		"Trinidad;and Tobago:TT",
		"Tunisia:TN",
		"Turkey:TR",
		"Turkmenistan:TM",
		"Turks and Caicos:TC",
		"Uganda:UG",
		"Ukraine:UA",
		"United;Arab Emirates:AE",
		"United Kingdom:GB",
		"United States:US",
		"Uruguay:UY",
		"Uzbekistan:UZ",
		"Venezuela:VE" ,
		"Vietnam:VN",
		"Yemen:YE" ,
		"Zimbabwe:ZW"
	};
	
	/// <summary>
	/// Set by ListRanking; it selects which lower scroll bound Update applies.
	/// </summary>
	private	bool	InitOver;

	bool m_bTouched = false;
	/// <summary>
	/// Time since Confirm; it counts up only while m_bTouched is set.
	/// </summary>
	float m_fTime = 1f;

	void Awake( )
	{
		m_ktServerMgr = GameObject.Find( "ktServerMgr_Dummy" );
		KTServer = m_ktServerMgr.GetComponent<KtServer>();
	}

	// Use this for initialization
	void Start ()
	{
		if (GlobalConfigObject.GetSysLanguage ()=="Japanese")
		{
			UI_Content.GetComponent<exSprite>().SetSprite(FlagAtlas, FlagAtlas.GetIndexByName("Text_JoinCubeWar_JP") );	
			UI_ConfirmContent.GetComponent<exSprite>().SetSprite(FlagAtlas, FlagAtlas.GetIndexByName("Text_CountryConfirm_JP") );
		}

		SoundSystem.PlayBGM( BGM, true );
		
		foreach (string names in CountryName)
		{
			CountryData C = new CountryData();
			// An entry without ':' leaves buf with one element, and buf[1] then throws. Example:
			// Albania:AL gives Name Albania and Code AL.
			string[] buf = names.Split(':');
			C.Name=buf[0];
			C.Code=buf[1];
			CountryCode.Add(C);
		}
		
		StartCoroutine( KTServer.GetCountryCode() );
		
		StandardY = 150;
		
		FadeInOut.FadeOut( new Color(0,0,0,1), m_fadeTime, true );
		m_fTime = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(inSelection)
		{
			if( m_bTouched == true )
			{
				// After Confirm, about one second of accumulated steps lets the fade finish before
				// the scene switch.
				m_fTime += Time.fixedDeltaTime;
				
				if( m_fTime > 1f )
				{
					// 切换场景Mode
					GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CUBEWAR);
					
					Application.LoadLevel(BasicGameLogic.CUBEMODE_SCENE);
					
					m_fTime = 0f;
					
					SoundSystem.StopBGM();
				}
			}
			
			if(Input.touchCount>0)
			{
				if(Input.GetTouch (0).phase==TouchPhase.Moved)
				{
					// A drag adds to the velocity. Each frame the velocity then decays by 10%
					// until it is within 0.05 of zero and snaps to 0; for example 1, 0.9, 0.81 and
					// so on.
					v += verticalSpeed * Input.GetTouch (0).deltaPosition.y;
				}
					
			}
			if(Mathf.Abs ( v )<=0.05f)
			{
				v = 0.0f;
			}
			else
			{
				v *= 0.9f;
			}
			
			// Bounds apply only once every row exists, since both checks read the first and last
			// entries of Contents.
			if(Contents.Count == CountryName.Count)
			{
				if(Contents[Contents.Count-1].transform.position.y>=RankLimit)
				{
					Debug.Log (StandardY + "::" + Contents[Contents.Count-1].transform.position.y);
					
					// When scrolled past the end, the offset is pinned to 150 * count +
					// RankTarget. That puts the last row, which sits at StandardY - 150 * count,
					// exactly at RankTarget.
					if(InitOver)
					{
						StandardY = 150 * Contents.Count;
						Debug.Log (StandardY);
						StandardY = (150 * Contents.Count) + RankTarget;
					}
					else
					{
						StandardY = 150;
						InitOver = true;
					}
					
					moreInfoDown.enabled=false;
					Debug.Log (StandardY + "::" + Contents[Contents.Count-1].transform.position.y);
				}
				else
					
				{
					moreInfoDown.enabled=true;
				}
				
				
				// The first row, at StandardY - 150, is held in place by setting StandardY to
				// Rank1Target once that row drops to Rank1Limit or below.
				if(Contents[0].transform.position.y<=Rank1Limit)
				{
					StandardY = Rank1Target;
					moreInfoUp.enabled=false;
				}
				else
				{	
					moreInfoUp.enabled=true;
				}
			}
				
			// Velocity is applied after the clamps, so in a clamped frame the offset ends at the
			// bound plus v.
			StandardY += v;
			
			
			// A pick needs a press and a release on the same row; releasing on anything else
			// clears the pending row.
			if(Input.GetMouseButtonDown(0))
			{
				CSO=null;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if(Physics.Raycast (ray,out hit))
				{
					CountrySelectionObj temp = hit.collider.GetComponent<CountrySelectionObj>();
					if(temp)
					{
						CSO=temp;
					}
				}
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if(Physics.Raycast (ray,out hit))
				{
					CountrySelectionObj temp = hit.collider.GetComponent<CountrySelectionObj>();
					if(temp != null)
					{
						if( temp == CSO )
						{
							selectedCode = CSO.Selected();
							Debug.Log (selectedCode + "is Selected");
							Join.SetActive(true);
							
							// All row colliders are turned off while the board is shown, so no
							// other row can be picked until HideConfirmation re-enables them.
							Confirmation.ToSelection();
							Confirmation.ShowSelectedCountry(selectedCode, GetCountryName(selectedCode).Replace(";", " "), GetCountryNumber(selectedCode));
							
							DisableAllContents();
							SelectedCountry= CSO;
						}
						else
						{
							CSO = null;
						}
					}
					else
					{
						CSO = null;
					}
				}
				else
				{
					CSO = null;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Linear scan: if codes repeat, the last match wins, and an unknown code yields an empty
	/// string.
	/// </summary>
	public string GetCountryName (string Code)
	{
		string name = string.Empty;
		
		for(int i=0; i<CountryCode.Count; i++)
		{
			if(CountryCode[i].Code==Code)
			name = CountryCode[i].Name;
		}
		
		return name;
	}
	
	/// <summary>
	/// Returns the code's 1-based position in CountryCode, padded to three digits. This is the same
	/// numbering ListRanking gives rows and their flag sprites; for example, index 6 gives 007. The
	/// result is empty when the code is unknown.
	/// </summary>
	public string GetCountryNumber (string Code)
	{
		string Num = string.Empty;
		for(int i=0; i<CountryCode.Count; i++)
		{
			if(Code == CountryCode[i].Code)
			{
				Num = (i+1).ToString();
				
				if(Num.Length==1)
				Num = "00" + Num;
				else if (Num.Length == 2)
				Num = "0" + Num;
			}
		}
		return Num;
	}
	
	public void EnableAllContents()
	{
		foreach(GameObject G in Contents)
		{
			G.collider.enabled=true;
		}
	}
	
	public void DisableAllContents()
	{
		foreach(GameObject G in Contents)
		{
			G.collider.enabled=false;
		}
	}
	
	/// <summary>
	/// Undoes a pick for the cancel button. SelectedCountry is dereferenced, so it must have been
	/// set by an earlier pick.
	/// </summary>
	public void HideConfirmation()
	{
		Debug.Log ("HideConfirmation");
		selectedCode=string.Empty;
		Confirmation.CancleSelection();
		Join.SetActive(false);
		EnableAllContents();
		SelectedCountry.Diselect();
	}
	
	/// <summary>
	/// Does nothing until a row has been picked. It then saves the code under the Country key,
	/// starts the server update, locks the rows, fades to black and sets m_bTouched, so Update
	/// loads the scene about a second later.
	/// </summary>
	public void Confirm()
	{
		if(selectedCode.Length > 0)
		{
			Debug.Log ("Confirm");
        	PlayerPrefs.SetString("Country", selectedCode );
			StartCoroutine( KTServer.UpdateCountryInfo( selectedCode) );
            DisableAllContents(); 
			
			FadeInOut.FadeIn( new Color(0,0,0,1), m_fadeTime, true );
			m_bTouched = true;
		}
	}
	
	public void ListRanking()
	{

		Join.SetActive(false);
		inSelection=true;
		FadeInOut.FadeOut( new Color(0,0,0,1), m_fadeTime, true );
		for(int i=0; i<CountryName.Count; i++)
		{
			// Rows are numbered from 1 in list order. The padded number drives both the row's
			// height and its flag sprite.
			GameObject Temp = Instantiate(CountryObj) as GameObject;
			Temp.name=i.ToString() + "_" + CountryCode[i].Name;
			
			string Number = (i+1).ToString();
			if(Number.Length==1)
				Number = "00" + Number;
			else if (Number.Length == 2)
				Number = "0" + Number;
			
			Temp.GetComponent<CountrySelectionObj>().SetData(Number, CountryCode[i].Name , CountryCode[i].Code);
			
			// Names containing ';' are set again through the array overload, replacing the
			// single-line text with two lines.
			if(CountryName[i].Contains (";"))
			{
				string[] NAMES = CountryCode[i].Name.Split (';');
				Temp.GetComponent<CountrySelectionObj>().SetData(Number, NAMES , CountryCode[i].Code);
			}
			
			Contents.Add (Temp);
			// Resets the list to its top position. With InitOver set below, the lower bound in
			// Update uses the full-list formula.
			StandardY = 150;
		}
		
		InitOver=true;
	}
	
	/// <summary>
	/// One parsed Name:Code pair from CountryName.
	/// </summary>
	[System.Serializable]
	public class CountryData
	{
		public string Name=string.Empty;
		public string Code=string.Empty;
	}
}
