using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// Toggle button for the cube with ID expCubeID at price cubeCost. A click buys it by storing the
/// ID in GlobalConfigObject and taking the price from BuyCubesLogic's running count, and a second
/// click refunds it. Update greys the button and skips input while a different ID is selected, and
/// also greys it when the stored count is below the price. A click the player can't afford shows
/// BuyCubesLogic's mask.
/// </summary>
public class BuyLaunchCubeBtn : MonoBehaviour {
	public Camera uiCamera;
	public BuyCubesLogic BCL;
	public int expCubeID = 3;
	public int cubeCost = 600;
	public AudioClip pressSFX;
	private static GameObject m_launchCubeOn;
	private static GameObject m_launchCubeOff;
	private Color m_invalidColor;
	private Color m_validColor;
	/// <summary>
	/// Index 0 replaces the off sprite's texture and index 1 the on sprite's, for the Japanese
	/// language only, so two entries are needed.
	/// </summary>
	public List<Texture2D> JPMat;

	// Use this for initialization
	void Start () {
		
		if (PlayerPrefs.HasKey("DailyPassEXP")){
			CheckisFree();
		}
		m_launchCubeOn = GameObject.Find("launchCubeOn_ex2D");
		m_launchCubeOn.renderer.enabled = false;
		
		m_launchCubeOff = GameObject.Find("launchCubeOff_ex2D");
		m_launchCubeOff.renderer.enabled = true;
		
		if (GlobalConfigObject.GetSysLanguage()== "Japanese"){
			m_launchCubeOff.renderer.material.mainTexture = JPMat[0];
			m_launchCubeOn.renderer.material.mainTexture = JPMat[1];

		}
		
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		if (GlobalConfigObject.GetNumCubes() < cubeCost) {
			Invaild();
		}	
	}

	/// <summary>
	/// Sets the price to 0 when the current UTC time lies inside the day before the daily pass end
	/// time. Both sides get the same two days added, so the test reduces to end minus one day &lt;
	/// now &lt; end. For example, an end at 09:00 frees the cube from 09:00 the day before until
	/// 09:00.
	/// </summary>
	private void CheckisFree(){
		DateTime endtime = GlobalConfigObject.GetDailyPassEndTime();
		endtime = GlobalConfigObject.GetDailyPassEndTime().AddDays(2.0f);
		DateTime startTime =endtime.AddDays(-1);
		if (DateTime.Compare(endtime,DateTime.UtcNow.AddDays(2.0f))>0){
			if (DateTime.Compare(startTime,DateTime.UtcNow.AddDays(2.0f))<0){
				cubeCost= 0;
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if (FadeInOut.IsFade()) {
			return;
		}

		//if purchasedCybeID is not none, invalid this button
		if (GlobalConfigObject.GetPurchasedCubeID() != -1 &&
		    GlobalConfigObject.GetPurchasedCubeID() != expCubeID) {
			Invaild();
			return;
		}
		Vaild();
		
		if (GlobalConfigObject.GetNumCubes() < cubeCost) {
			Invaild();
		}
	
		if(!BCL.Blocked)
		{
			if(Input.GetMouseButtonDown(0)){
				// create a ray from the camera
				// and casting it to hitInfo
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo)) {
					BuyLaunchCubeBtn launchCube = hitInfo.collider.GetComponent<BuyLaunchCubeBtn>();
					if (launchCube) {
						launchCube.Touched();
					}
				}
			}
		}
	}
	
	public void Touched(){
		// The check reads GlobalConfigObject.GetNumCubes(), not the running count in BuyCubesLogic
		// that this method changes.
		if(GlobalConfigObject.GetNumCubes() < cubeCost)
		{
			BCL.ShowMask();
			return;
		}
		// With no ID selected the click buys. Otherwise the set ID is expCubeID, since Update
		// skips input for any other ID, and the click refunds cubeCost.
		if (GlobalConfigObject.GetPurchasedCubeID() == -1) {
			On();
			GlobalConfigObject.SetPurchasedCubeID(expCubeID);
			BuyCubesLogic.DecreaseCubes(cubeCost);
		} else {
			Off();
			GlobalConfigObject.SetPurchasedCubeID(-1);
			BuyCubesLogic.IncreaseCubes(cubeCost);
		}
		// play sound
		SoundSystem.PlaySFX(pressSFX);
	}
	
	public void On() {
		m_launchCubeOn.renderer.enabled = true;
		m_launchCubeOff.renderer.enabled = false;
	}

	public void Off(){
		m_launchCubeOn.renderer.enabled = false;		
		m_launchCubeOff.renderer.enabled = true;
	}
	
	public void Vaild(){
		m_launchCubeOff.GetComponent<exSprite>().color = m_validColor;
	}

	public void Invaild(){
		m_launchCubeOff.GetComponent<exSprite>().color = m_invalidColor;
	}
}
