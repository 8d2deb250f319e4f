/*
 * One row of the country list. SetData stores the row's number, name and code, picks its flag
 * sprite by number and fixes its base height. Update then places the row at that base plus the
 * shared StandardY every frame, so scrolling only has to change StandardY. Selected and Diselect
 * swap the row background.
 */
using UnityEngine;

public class CountrySelectionObj : MonoBehaviour
{
	private CountrySelectionLogic	CSL;
	public	exSpriteFont	name_ex;
	public	exSpriteFont	nameT_ex;
	public	exSprite		tex_ex;
	public	exSprite		ex;
	public	float			startY;
	public	float			m_PosY;
	
	public LeaderBoardData	m_Data;
	public exAtlas FlagAtlas;
	
	public	AudioClip	pressSound;
	public	CountrySelectionBoard	Confirmation;
	
	// Use this for initialization
	void Start ()
	{
		// Relies on the selection logic being attached to the object named Main Camera.
		CSL = GameObject.Find("Main Camera").GetComponent<CountrySelectionLogic>(); 
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_PosY = startY + CSL.StandardY;
		transform.position = new Vector3 ( transform.position.x, m_PosY, transform.position.z );	
	}

	public void SetData(string Number, string N, string Code)
	{
		m_Data.Name = N;
		m_Data.Number = Number;
		m_Data.Code = Code;
		name_ex.text=m_Data.Name;
		
		tex_ex.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName(Number) );
		
		// Number 003 gives startY -450, so rows stack downward 150 units apart.
		startY = (int.Parse(m_Data.Number)) * -150;
	}

	public void SetData(string Number, string [] N, string Code)
	{
		// Needs at least two parts. The stored name joins them without a space, while the text
		// shows them on two lines.
		m_Data.Name = N[0]+N[1];
		m_Data.Number = Number;
		m_Data.Code = Code;
		name_ex.text=N[0];
		nameT_ex.text=N[1];
		tex_ex.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName(Number) );
		
		startY = (int.Parse(m_Data.Number)) * -150;
	}

	public string Selected()
	{
		ex.SetSprite( FlagAtlas, FlagAtlas.GetIndexByName("LeaderBoard2_On") );	
		SoundSystem.PlaySFX(pressSound);
		
		return m_Data.Code;
	}
	
	public void Diselect()
	{
		ex.SetSprite( FlagAtlas, FlagAtlas.GetIndexByName("LeaderBoard2") );
	}
	
	[System.Serializable]
	public class LeaderBoardData
	{
		public	string		Number;
		public	Texture		Tex;
		public	string		Name="Tester";
		public	string		Code=string.Empty;
	}
}
