/*
 * Coordinates the in-app purchase screen. Awake finds the buy, back and restore buttons by scene
 * name. Start plays the music and calls ShowMainMenu, which initialises the IAP plugin, requests
 * product data and restores each button's purchased state from GlobalConfigObject. When a button
 * is touched it calls BuyConsumableItemConfirm, and the plugin's result callback routes a success
 * back to that button's Bought by product ID. SetSelectedItemID deselects every other button, so
 * only one item looks active.
 */
using UnityEngine;
using System;

public class iAPManager : MonoBehaviour {
	
	/// <summary>
	/// Static and shared by all instances; each Awake overwrites them with the objects found in the
	/// current scene.
	/// </summary>
	private static GameObject doubleCubeBtn;
	
	private static GameObject add10kCubeBtn;
	private static GameObject dailyPassBtn;
	private static GameObject add100kCubeBtn;
	private static GameObject vipBtn;
	private static GameObject backBtn;
	
	private static GameObject buyRestoreBtn;
	
	
	/// <summary>
	/// When set in the inspector, Awake requests a load of scene index 0.
	/// </summary>
	public bool gotoInit = false;
	
	/// <summary>
	/// ShowMainMenu copies this onto the three one-time buttons, letting them stay pressable after
	/// purchase.
	/// </summary>
	public bool DebugMode = false;
	
	public AudioClip iAPBGM;
	
	public KtServer KTServer;
	GameObject m_ktServerMgr;
	
	public float doubleCubePrice 		= 0.99f;
	public float add10kCubePrice 		= 0.99f;
	public float dailyPassPrice 		= 1.99f;
	public float add50kCubePrice 		= 1.99f;
	public float vipPrice 				= 3.99f;
	
	public float m_fadeTime = 1.0f;
	
	/// <summary>
	/// The last ID passed to SetSelectedItemID.
	/// </summary>
	public string SelectedItemID;
	
    void Awake()
    {
        if(gotoInit)
		{
			Application.LoadLevel(0);
		}
		
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		KTServer = m_ktServerMgr.GetComponent(typeof(KtServer)) as KtServer;
		
        doubleCubeBtn               	= GameObject.Find("4_doubleCubeBtn_Dummy");
        add10kCubeBtn               	= GameObject.Find("1_10kCubeBtn_Dummy");
        dailyPassBtn                	= GameObject.Find("3_24hrFreeCubeBtn_Dummy");
        add100kCubeBtn              	= GameObject.Find("2_100kCubeBtn_Dummy");
		vipBtn							= GameObject.Find("5_VIPBtn_Dummy");
		
		backBtn							= GameObject.Find("backBtn_Dummy");
		buyRestoreBtn						= GameObject.Find("restore_buyBtn_Dummy");
    }
	void ShowMainMenu()
	{
		string key ="your public key from the Android developer portal here";
		key = "YOUR_ANDROID_PUBLIC_KEY";
		
		IAP.init( key );
			
		// The same five IDs are requested from both stores; both purchase callbacks and
		// SetSelectedItemID compare against these exact strings.
		string[] iosProducts = new string[] { "iap_new_cubes10k_", "iap_new_cubes100k_", "iap_double_pay2", "iap_daily_pass2", "iap_vip2" };
		string[] androidProducts = new string[] { "iap_new_cubes10k_", "iap_new_cubes100k_", "iap_double_pay2", "iap_daily_pass2", "iap_vip2" };
	
		// pass in the product ids we are going to request from the store. We have an android specific set so they can be different.
		IAP.requestProductData( androidProducts, iosProducts, productList =>
		{
			Debug.Log( "Product list received" );
			Prime31.Utils.logObject( productList );
		});
        
        FadeInOut.FadeOut(new Color(0.0f,0.0f,0.0f,1.0f),m_fadeTime);
        
		// Each one-time item is first set to full colour, then switched to its purchased look when
		// its stored flag is 1.
		doubleCubeBtn.GetComponent<Buy2XBtn>().Vaild();
		if(GlobalConfigObject.GetCubeDouble() == 1){
			doubleCubeBtn.GetComponent<Buy2XBtn>().On();
			doubleCubeBtn.GetComponent<Buy2XBtn>().SetPurchased();
		}
		
		dailyPassBtn.GetComponent<Buy24FreeBtn>().Vaild();
		// The daily pass is shown as purchased only while isDailyPassExpired returns false.
		if(isDailyPassExpired())
		{
			dailyPassBtn.GetComponent<Buy24FreeBtn>().Off();
		}
		else
		{
			dailyPassBtn.GetComponent<Buy24FreeBtn>().On();
			dailyPassBtn.GetComponent<Buy24FreeBtn>().SetPurchased();
		}

		
		add10kCubeBtn.GetComponent<Buy10KBtn>().Vaild();
		add100kCubeBtn.GetComponent<Buy50KBtn>().Vaild();
		
		vipBtn.GetComponent<BuyVIPBtn>().Vaild();
		
		if(GlobalConfigObject.GetVIP() == 1){
			vipBtn.GetComponent<BuyVIPBtn>().On();
			vipBtn.GetComponent<BuyVIPBtn>().SetPurchased();
		}
		
		
		
		backBtn.GetComponent<BuyCubeBackBtn>().Enable();
		
		// Runs after SetPurchased, so in DebugMode the purchased buttons get their colliders back.
		doubleCubeBtn.GetComponent<Buy2XBtn>().SetDebugMode(DebugMode);
		dailyPassBtn.GetComponent<Buy24FreeBtn>().SetDebugMode(DebugMode);
		vipBtn.GetComponent<BuyVIPBtn>().SetDebugMode(DebugMode);
	}
	public void BuyConsumableItemConfirm(string itemID)
	{
		var productId = itemID;
		// Appends every result to KTServer.DLString. On success it compares productId with the
		// five IDs and calls Bought on the matching button. A failure or an unknown ID changes
		// nothing else.
		IAP.purchaseConsumableProduct(productId, didSucceed => {

			KTServer.DLString += "Buy " + productId;
			Debug.Log("purchasing product " + productId + " result: " + didSucceed);
			
			if(didSucceed)
			{
				KTServer.DLString += "Buy " + productId + ":" + didSucceed.ToString();
				
				if(productId == "iap_new_cubes10k_")
				{
					add10kCubeBtn.GetComponent<Buy10KBtn>().Bought();
					return;
				}
				else if(productId == "iap_new_cubes100k_")
				{
					add100kCubeBtn.GetComponent<Buy50KBtn>().Bought();
					return;
				}
				else if(productId == "iap_double_pay2")
				{
					doubleCubeBtn.GetComponent<Buy2XBtn>().Bought();
					return;
				
				}
				else if(productId == "iap_daily_pass2")
				{
					dailyPassBtn.GetComponent<Buy24FreeBtn>().Bought();
					return;
				
				}
				else if(productId == "iap_vip2")
				{
					vipBtn.GetComponent<BuyVIPBtn>().Bought();
					return;
				}
				
			}
		});
	}
		/// <summary>
		/// Follows the consumable path but dispatches only the three one-time items; a successful
		/// cube-pack purchase is only logged.
		/// </summary>
		public void BuyNonConsumableItemConfirm(string itemID)
	{
		var productId = itemID;
		var itemsAsConsumables = true;
		IAP.purchaseNonconsumableProduct(productId, didSucceed => {
			KTServer.DLString += "Buy " + productId;
			Debug.Log("purchasing product " + productId + " result: " + didSucceed);
			
			if(didSucceed)
			{
				KTServer.DLString += "Buy " + productId + ":" + didSucceed.ToString();
				 if(productId == "iap_double_pay2")
				{
					doubleCubeBtn.GetComponent<Buy2XBtn>().Bought();
					return;
				
				}
				else if(productId == "iap_daily_pass2")
				{
					dailyPassBtn.GetComponent<Buy24FreeBtn>().Bought();
					return;
				
				}
				else if(productId == "iap_vip2")
				{
					vipBtn.GetComponent<BuyVIPBtn>().Bought();
					return;
				}
			}
		});
	}
	void HideMainMenu()
	{
		FadeInOut.FadeIn(new Color(0.0f,0.0f,0.0f,1.0f),m_fadeTime);
		
		doubleCubeBtn.GetComponent<Buy2XBtn>().Invaild();
		
		add10kCubeBtn.GetComponent<Buy10KBtn>().Invaild();
		dailyPassBtn.GetComponent<Buy24FreeBtn>().Invaild();
		add100kCubeBtn.GetComponent<Buy50KBtn>().Invaild();
		// The VIP button is not greyed; its component is disabled instead, which stops its Update
		// from handling clicks.
		vipBtn.GetComponent<BuyVIPBtn>().enabled = false;
		
		
		backBtn.GetComponent<BuyCubeBackBtn>().Disable();
	}
	
	/// <summary>
	/// Returns false only when the stored end time lies strictly between now and 24 hours from now.
	/// The +2 days added to both sides cancels, so the tests reduce to end &gt; now and end + 1 day
	/// &lt; now + 2 days. For example, an end 10 hours ahead gives false, while an end 30 hours
	/// ahead or any past end gives true.
	/// </summary>
	bool isDailyPassExpired()
	{
		bool ret = true;
		Debug.Log(GlobalConfigObject.GetDailyPassEndTime());
		
		DateTime dt = GlobalConfigObject.GetDailyPassEndTime();
		dt = GlobalConfigObject.GetDailyPassEndTime().AddDays(2.0f);
		
		DateTime testDate = dt.AddDays(-1.0f);
		
		
		if(DateTime.Compare(dt,DateTime.UtcNow.AddDays(2.0f)) > 0)
		{
			if(DateTime.Compare(testDate,DateTime.UtcNow.AddDays(2.0f)) < 0)
			{
				ret = false;
			}
		}
			
		return ret;
	}
	
	/// <summary>
	/// Starts the looping store music before ShowMainMenu begins the fade.
	/// </summary>
	void Start(){
		SoundSystem.PlayBGM(iAPBGM,true);
		ShowMainMenu();
	}
	void Update(){

	}
	
	/// <summary>
	/// For each known ID, calls Selected(false) on the four other buttons and lightens the restore
	/// button. The chosen button's own Selected(true) has already run. An unknown ID is stored with
	/// no other effect.
	/// </summary>
	public void SetSelectedItemID(string nID)
	{
		SelectedItemID = nID;
		
		if(SelectedItemID == "iap_new_cubes10k_")
		{
			add100kCubeBtn.GetComponent<Buy50KBtn>().Selected(false);
			dailyPassBtn.GetComponent<Buy24FreeBtn>().Selected(false);
			doubleCubeBtn.GetComponent<Buy2XBtn>().Selected(false);
			vipBtn.GetComponent<BuyVIPBtn>().Selected(false);
			buyRestoreBtn.GetComponent<iap_BuyRestoreBtn>().Lighten();
		}
		if(SelectedItemID == "iap_new_cubes100k_")
		{
			add10kCubeBtn.GetComponent<Buy10KBtn>().Selected(false);
			dailyPassBtn.GetComponent<Buy24FreeBtn>().Selected(false);
			doubleCubeBtn.GetComponent<Buy2XBtn>().Selected(false);
			vipBtn.GetComponent<BuyVIPBtn>().Selected(false);
			buyRestoreBtn.GetComponent<iap_BuyRestoreBtn>().Lighten();
		}
		if(SelectedItemID == "iap_daily_pass2")
		{
			add10kCubeBtn.GetComponent<Buy10KBtn>().Selected(false);
			add100kCubeBtn.GetComponent<Buy50KBtn>().Selected(false);
			doubleCubeBtn.GetComponent<Buy2XBtn>().Selected(false);
			vipBtn.GetComponent<BuyVIPBtn>().Selected(false);
			buyRestoreBtn.GetComponent<iap_BuyRestoreBtn>().Lighten();
		}
		if(SelectedItemID == "iap_double_pay2")
		{
			add10kCubeBtn.GetComponent<Buy10KBtn>().Selected(false);
			add100kCubeBtn.GetComponent<Buy50KBtn>().Selected(false);
			dailyPassBtn.GetComponent<Buy24FreeBtn>().Selected(false);
			vipBtn.GetComponent<BuyVIPBtn>().Selected(false);
			buyRestoreBtn.GetComponent<iap_BuyRestoreBtn>().Lighten();
		}
		if(SelectedItemID == "iap_vip2")
		{
			add10kCubeBtn.GetComponent<Buy10KBtn>().Selected(false);
			add100kCubeBtn.GetComponent<Buy50KBtn>().Selected(false);
			dailyPassBtn.GetComponent<Buy24FreeBtn>().Selected(false);
			doubleCubeBtn.GetComponent<Buy2XBtn>().Selected(false);
			buyRestoreBtn.GetComponent<iap_BuyRestoreBtn>().Lighten();
		}
	}
}
