/*
 * Store button for the 24-hour daily pass, built like the cube button but with sprites taken from
 * iAPAtlas. Touched asks iAPManager to confirm the purchase and shows the pressed sprite, which
 * Off resets after 0.3 seconds. Bought stores the pass start and expiry in PlayerPrefs and reports
 * the end time to GlobalConfigObject; in its first branch it also switches to the purchased
 * sprite. Once purchased is set, Off no longer resets the button.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Buy24FreeBtn : MonoBehaviour {
	
	public Camera uiCamera;
	public AudioClip pressSFX;
	
	public List<Texture> JPMat;
	
	private static GameObject doubleCubeOn_ex2D;
	private static GameObject doubleCubeOff_ex2D;
	
	public iAPManager Manager;
	
	public bool DebugMode;
	
	public ThanksMessageObj ThanksMessage;
	
	public exAtlas iAPAtlas;
	
	public KtServer KTServer;
	private GameObject m_ktServerMgr;
	
	public string androidItemID = "iap_daily_pass2";

	
	private Color m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	private Color m_validColor = new Color(1, 1, 1, 1);
	
	// Use this for initialization
	void Start () {					
		m_ktServerMgr = GameObject.Find ("ktServerMgr_Dummy");
		KTServer = m_ktServerMgr.GetComponent<KtServer>();
		doubleCubeOn_ex2D = GameObject.Find("24hrFreeCubeOn_ex2D");
		doubleCubeOn_ex2D.renderer.enabled = false;
		doubleCubeOff_ex2D = GameObject.Find("24hrFreeCubeOff_ex2D");
		doubleCubeOff_ex2D.renderer.enabled = true;
		
		if(GlobalConfigObject.GetSysLanguage() == "Japanese") {
			
			// Japanese builds swap both sprites by name in the atlas; the purchased sprite is
			// chosen the same way later.
			doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas, iAPAtlas.GetIndexByName("IAP_3_On_JP"), false);

			doubleCubeOff_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas, iAPAtlas.GetIndexByName("IAP_3_Off_JP"), false);			
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(FadeInOut.IsFade()) return;

		if(Input.GetMouseButtonDown(0)){
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
	
			if (Physics.Raycast(ray, out hit))
			{
				Buy24FreeBtn s = hit.collider.GetComponent<Buy24FreeBtn>();
				if(s)
				{
					s.Touched();
				}
			}
			
		}
	}

	private void isFBAccount() {
		if(Application.platform == RuntimePlatform.WindowsEditor) return;
		if(GlobalConfigObject.GetSysAcc().Contains("facebook") == false) {
			gameObject.SetActive(false);
		}
	}
	
	public void Touched() {
		UnityEngine.Debug.Log("Touched");
		
		KTServer.DLString = "Touched\n";
		
		SoundSystem.PlaySFX(pressSFX);
		Manager.BuyConsumableItemConfirm(androidItemID);

		Invoke("Off", 0.3f);
		On();
	}
	
	public void Bought()
	{
		System.DateTime DateTimeNow = System.DateTime.UtcNow;
		// The branch depends on whether the pressed sprite is still showing. When it is hidden,
		// the pass runs one day from now: bought at 10:00 UTC, the expiry stored and passed on is
		// 10:00 UTC the next day. When it is showing, start and expiry are both set to now, and
		// that time is passed on.
		if(!doubleCubeOn_ex2D.renderer.enabled)
		{
			UnityEngine.Debug.Log("SSS : ");
			
			collider.enabled = false;
			// DateTime.ToString uses the current culture's format, so whatever reads these keys
			// must parse them with the same culture.
			PlayerPrefs.SetString("DailyPassStart", DateTimeNow.ToString());
			DateTimeNow = DateTimeNow.AddDays(1);
			PlayerPrefs.SetString("DailyPassEXP", DateTimeNow.ToString());
			ConfirmPurchased();
			SetPurchased();
		}
		else
		{
			PlayerPrefs.SetString("DailyPassStart", DateTimeNow.ToString());
			PlayerPrefs.SetString("DailyPassEXP", DateTimeNow.ToString());
			Off();
		}
		UnityEngine.Debug.Log("Buy Expiration : " + DateTimeNow);
		GlobalConfigObject.UpdateDailyPassEndTime(DateTimeNow);
	}
	
	public void ConfirmPurchased()
	{
		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_3_Thanks");
		
		doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas, iAPAtlas.GetIndexByName("IAP_3_Purchased"), false);
		if(GlobalConfigObject.GetSysLanguage() == "Japanese") {
			doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas, iAPAtlas.GetIndexByName("IAP_3_Purchased_JP"), false);
		}
		
		collider.enabled = false;
	}
	
	public void On()
	{
		doubleCubeOn_ex2D.renderer.enabled = true;
		doubleCubeOff_ex2D.renderer.enabled = false;
	}
	
	public void SetPurchased()
	{
		collider.enabled = false;
		// With this set, Off leaves the purchased sprite and the disabled collider as they are.
		purchased = true;
		
		doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas, iAPAtlas.GetIndexByName("IAP_3_Purchased"), false);
		if(GlobalConfigObject.GetSysLanguage() == "Japanese") {
			doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas, iAPAtlas.GetIndexByName("IAP_3_Purchased_JP"), false);
		}
		
	}
	
	/// <summary>
	/// Turning debug mode on re-enables the collider so the button can be pressed again even after
	/// purchase; turning it off changes nothing else.
	/// </summary>
	public void SetDebugMode(bool val)
	{
		DebugMode = val;
		if(val) {
			collider.enabled = true;
		}
	}
	
	bool purchased = false;
	
	public void Off()
	{
		if(!purchased) {
			doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
			doubleCubeOn_ex2D.renderer.enabled = false;
			doubleCubeOff_ex2D.renderer.enabled = true;
			collider.enabled = true;
		}
	}
	
	public void Vaild()
	{
		doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}
	public void Invaild()
	{
		doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
	}
	
	public void Selected(bool B)
	{
		if(B)
		{
			Manager.SetSelectedItemID(androidItemID);
			Vaild();
		}
		else
		{
			Invaild();
			doubleCubeOff_ex2D.renderer.enabled = true;
			doubleCubeOn_ex2D.renderer.enabled = false;
		}
	}
}
