/*
 * One toggle button in the cube shop, for the cube with ID expCubeID at price cubeCost. A click,
 * when the stored cube count covers the price, records the ID in GlobalConfigObject and takes the
 * price from BuyCubesLogic's running count. A second click clears the ID and refunds the price.
 * While another ID is selected, the button is greyed and ignores input. A click the player can't
 * afford raises BuyCubesLogic's mask instead.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class BuyDupCubeBtn : MonoBehaviour {
	public Camera uiCamera;
	public BuyCubesLogic BCL;

	public List<Texture2D> JPMat;

	public int expCubeID = 7;
	public int cubeCost = 1600;
	public AudioClip pressSFX;
	private static GameObject m_duplicateCubeOn;
	private static GameObject m_duplicateCubeOff;
	private Color m_invalidColor;
	private Color m_validColor;
	// Use this for initialization
	void Start () {
		
		// CheckisFree must run before the affordability check at the end of Start, so that a free
		// cube does not start greyed.
		if (PlayerPrefs.HasKey("DailyPassEXP")){
			CheckisFree();
		}
		m_duplicateCubeOn = GameObject.Find("duplicateCubeOn_ex2D");
		m_duplicateCubeOn.renderer.enabled = false;
		
		m_duplicateCubeOff = GameObject.Find("duplicateCubeOff_ex2D");
		m_duplicateCubeOff.renderer.enabled = true;
		
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
		if (GlobalConfigObject.GetSysLanguage()== "Japanese"){
			m_duplicateCubeOff.renderer.material.mainTexture = JPMat[0];
			m_duplicateCubeOn.renderer.material.mainTexture = JPMat[1];

		}
		
		if (GlobalConfigObject.GetNumCubes() < cubeCost) {
			Invaild();
		}	
	}
	/// <summary>
	/// Sets the price to 0 when the current UTC time lies inside the day before the daily pass end
	/// time. Both sides are shifted by the same two days, which cancels out, so the test is end
	/// minus one day &lt; now &lt; end. For example, an end at 18:00 frees the cube from 18:00 the
	/// day before until 18:00.
	/// </summary>
	private void CheckisFree(){
		Debug.Log(GlobalConfigObject.GetDailyPassEndTime());
		DateTime endtime = GlobalConfigObject.GetDailyPassEndTime();
		endtime = GlobalConfigObject.GetDailyPassEndTime().AddDays(2.0f);
		DateTime startTime =endtime.AddDays(-1);
		Debug.Log("Omega:"+endtime);
		Debug.Log("Now:"+DateTime.UtcNow.AddDays(2.0f));
		Debug.Log("Alpha:"+startTime);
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
		// The tint is reset every frame so that it follows later changes in count or selection.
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
					BuyDupCubeBtn dupCube = hitInfo.collider.GetComponent<BuyDupCubeBtn>();
					if (dupCube) {
						dupCube.Touched();
					}
				}
			}
		}
	}
	
	public void Touched(){
		Debug.Log("Dup");
		if(GlobalConfigObject.GetNumCubes() < cubeCost)
		{
			BCL.ShowMask();
			Debug.Log("Dup2");
			return;
		}

		// With no ID selected the click buys. Otherwise Update only lets input through when the ID
		// is expCubeID, so the click undoes the choice and refunds cubeCost.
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
		m_duplicateCubeOn.renderer.enabled = true;
		m_duplicateCubeOff.renderer.enabled = false;
	}
	
	public void Off(){
		m_duplicateCubeOn.renderer.enabled = false;		
		m_duplicateCubeOff.renderer.enabled = true;
	}
	
	public void Vaild(){
		m_duplicateCubeOff.GetComponent<exSprite>().color = m_validColor;
	}
	
	public void Invaild(){
		m_duplicateCubeOff.GetComponent<exSprite>().color = m_invalidColor;
	}
}
