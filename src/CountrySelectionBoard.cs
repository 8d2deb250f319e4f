/*
 * Shows the chosen country's name and flag on a board, along with the confirm and cancel buttons;
 * CancleSelection hides the details again. Names too long for one line are split across two font
 * fields.
 */
using UnityEngine;

public class CountrySelectionBoard : MonoBehaviour {

	public exSpriteFont Name;
	public exSpriteFont Name2;
	public exSprite Content;
	public exSprite JoinContent;
	public exSprite Flag;
	public exSprite JoinTitle;
	public exAtlas FlagAtlas;

	public CountrySelectionLogic CCL;
	public CountrySelectionConfirm ConBtn;
	public CountrySelectionNoBtn NoBtn;


	// Use this for initialization
	void Start () {
		// Overwrites any Inspector value with the component on the object named Main Camera.
		CCL = GameObject.Find("Main Camera").GetComponent<CountrySelectionLogic>();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ToSelection(){
		Content.enabled = false;
		JoinTitle.enabled = false;
	}
	public void ShowSelectedCountry(string CountryCode, string CountryName, string FlagN){
		// Moves the board to a fixed on-screen spot before filling it.
		transform.position = new Vector3 (0f, 125f, -5.5f);
		ConBtn.ShowBtn ();
		NoBtn.ShowBtn ();
		Name.enabled = true;
		JoinContent.enabled = true;
		Flag.enabled = true;
		Debug.Log(FlagN);
		// The flag sprite is looked up by name in FlagAtlas, so FlagN must match an atlas entry.
		Flag.SetSprite(FlagAtlas,FlagAtlas.GetIndexByName(FlagN), false);
		Name.text = CountryName;
		Name.enabled = true;
		// Only these six names use the second line; other names leave Name2 as it was, and
		// CancleSelection leaves it disabled.
		if(CountryName == "Antigua and Barbuda"){
			Name.text = "Antigua";
			Name2.text = "and Barbuda";
			Name2.enabled = true;
		}
		else if(CountryName == "Dominican Republic"){
			Name.text = "Dominican";
			Name2.text = "Republic";
			Name2.enabled = true;
		}
		else if(CountryName == "Sao Tome and Principe"){
			Name.text = "Sao Tome";
			Name2.text = "and Principe";
			Name2.enabled = true;
		}
		else if(CountryName == "St. Vincentand The Grenadines"){
			Name.text = "St. Vincentand";
			Name2.text = "The Grenadines";
			Name2.enabled = true;
		}
		else if(CountryName == "Trinidad and Tobago"){
			Name.text = "Trinidad";
			Name2.text = "and Tobago";
			Name2.enabled = true;
		}
		else if(CountryName == "United Arab Emirates"){
			Name.text = "United ";
			Name2.text = "Arab Emirates";
			Name2.enabled = true;
		}
	}
	public void CancleSelection(){
		NoBtn.HideBtn ();
		Name.enabled = false;
		JoinContent.enabled = false;
		Flag.enabled = false;
		Name.enabled = false;
		Name2.enabled = false;
	}

}
