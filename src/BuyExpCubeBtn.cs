/*
 * Toggle button that selects the cube with ID expCubeID for cubeCost from BuyCubesLogic's running
 * count. Start locates the on and off sprites by name, swaps in Japanese textures when needed and
 * may make the cube free. Each frame Update greys the button when another cube is selected or the
 * price is too high, then passes a click that hits a BuyExpCubeBtn collider to that button's
 * Touched. Touched either buys, refunds or raises the mask.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class BuyExpCubeBtn : MonoBehaviour {
	public Camera uiCamera;
	public BuyCubesLogic BCL;
	public int expCubeID = 5;
	public int cubeCost = 600;
	public AudioClip pressSFX;
	/// <summary>
	/// Static, so all instances share these sprites; Start finds them by name.
	/// </summary>
	private static GameObject m_explosionCubeOn;
	private static GameObject m_explosionCubeOff;
	private Color m_invalidColor;
	private Color m_validColor;	public List<Texture2D> JPMat;

	// Use this for initialization
	void Start () {
		
		if (PlayerPrefs.HasKey("DailyPassEXP")){
			CheckisFree();
		}
		m_explosionCubeOn = GameObject.Find("explosionCubeOn_ex2D");
		m_explosionCubeOn.renderer.enabled = false;
		
		m_explosionCubeOff = GameObject.Find("explosionCubeOff_ex2D");
		m_explosionCubeOff.renderer.enabled = true;
		
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		if (GlobalConfigObject.GetSysLanguage()== "Japanese"){
			m_explosionCubeOff.renderer.material.mainTexture = JPMat[0];
			m_explosionCubeOn.renderer.material.mainTexture = JPMat[1];

		}
		if (GlobalConfigObject.GetNumCubes() < cubeCost) {
			Invaild();
		}	
	}
	
	/// <summary>
	/// Sets the price to 0 when the current UTC time lies inside the day before the daily pass end
	/// time. Adding two days to both the end time and now cancels out, so the test is end minus one
	/// day &lt; now &lt; end. For example, an end at noon frees the cube from noon the day before
	/// until noon.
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
		
		
		
		// Clicks count only while no mask is up. The ray hit may be any BuyExpCubeBtn, and it is
		// that instance's Touched that runs.
		if(!BCL.Blocked)
		{
			if(Input.GetMouseButtonDown(0)){
				// create a ray from the camera
				// and casting it to hitInfo
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo)) {
					BuyExpCubeBtn expCube = hitInfo.collider.GetComponent<BuyExpCubeBtn>();
					if (expCube) {
						expCube.Touched();
					}
				}
			}
		}
	}
	
	public void Touched(){
		if(GlobalConfigObject.GetNumCubes() < cubeCost)
		{
			BCL.ShowMask();
			return;
		}
		// With no ID selected the click buys. Otherwise Update only lets input through when the ID
		// is expCubeID, so the click clears it and refunds cubeCost.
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
		m_explosionCubeOn.renderer.enabled = true;
		m_explosionCubeOff.renderer.enabled = false;
	}
	
	public void Off(){
		m_explosionCubeOn.renderer.enabled = false;		
		m_explosionCubeOff.renderer.enabled = true;
	}
	
	public void Vaild(){
		m_explosionCubeOff.GetComponent<exSprite>().color = m_validColor;
	}
	
	public void Invaild(){
		m_explosionCubeOff.GetComponent<exSprite>().color = m_invalidColor;
	}
}
