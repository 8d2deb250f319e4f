/*
 * Drives one store button that buys a one-time doubling item by swapping two scene sprites, an On
 * sprite and an Off sprite. A click in Update raycasts through uiCamera and calls Touched on the
 * hit button. Touched starts the purchase through iAPManager and shows the On sprite for 0.3
 * seconds. When the purchase succeeds, the manager calls Bought, which records the flag in
 * GlobalConfigObject and locks the button in its purchased look. The manager uses Selected, Vaild
 * and Invaild to grey the button out when another item is picked.
 */
using UnityEngine;

public class Buy2XBtn : MonoBehaviour {
	
	public Camera uiCamera;
	public AudioClip pressSFX;
	
	/// <summary>
	/// Static, so every Buy2XBtn shares the same two sprites; each Start looks them up by scene
	/// name, and the last instance to start decides what they point at.
	/// </summary>
	static GameObject doubleCubeOn_ex2D;
	static GameObject doubleCubeOff_ex2D;
	
	public iAPManager Manager;
	public string androidItemID = "iap_double_pay2";
	/// <summary>
	/// Set in Start: the invalid colour is mid grey at half alpha (0.5, 0.5, 0.5, 0.5) and the
	/// valid colour is opaque white; both only ever tint the Off sprite.
	/// </summary>
	Color m_invalidColor;
	Color m_validColor;
	
	public bool DebugMode = false;
	
	public System.Collections.Generic.List< Texture > JPMat;
	
	public ThanksMessageObj ThanksMessage;
	public exAtlas iAPAtlas;
	public KtServer KTServer;
	
	GameObject m_ktServerMgr;
	
	/// <summary>
	/// Once true, Off returns early, so the 0.3-second timer from Touched and any later Off call
	/// cannot undo the purchased look.
	/// </summary>
	bool purchased = false;
	
	/// <summary>
	/// Both sprites must exist under these exact names, or the renderer lines throw on null. The
	/// button starts out showing Off, and a Japanese system language swaps both sprites to their
	/// _JP atlas entries.
	/// </summary>
	void Start () {
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		KTServer = m_ktServerMgr.GetComponent(typeof(KtServer)) as KtServer;
		
		
		doubleCubeOn_ex2D = GameObject.Find("doubleCubeOn_ex2D");
		doubleCubeOn_ex2D.renderer.enabled = false;
		
		doubleCubeOff_ex2D = GameObject.Find("doubleCubeOff_ex2D");
		doubleCubeOff_ex2D.renderer.enabled = true;
		
		if ( GlobalConfigObject.GetSysLanguage() == "Japanese" ) {
			doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_1_On_JP") );
			doubleCubeOff_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_1_Off_JP") );
		}
		
		
		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f); 
		m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Clicks are ignored while a screen fade is running.
		if( FadeInOut.IsFade() )
		{
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
		      
	            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
	            RaycastHit hit;
	            // Every enabled instance runs this raycast, and only a collider carrying a
	            // Buy2XBtn leads to Touched; a disabled collider cannot be hit, which is how a
	            // purchased button stops responding.
	            if (Physics.Raycast(ray,out hit)) {
	                Buy2XBtn btn = hit.collider.GetComponent<Buy2XBtn>();
	                
	                if(btn)
	                	btn.Touched();
	            } 	
		}
	}
	
	void isFBAccount()
	{
		if(Application.platform == RuntimePlatform.WindowsEditor)
			return;
		
		if(!GlobalConfigObject.GetSysAcc().Contains("facebook"))
		{
			gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Shows On immediately and schedules Off after 0.3 seconds, giving a brief press flash; if the
	/// item was bought by then, the Off call does nothing because purchased is set.
	/// </summary>
	public void Touched()
	{
		Debug.Log("Touched");
		
		KTServer.DLString = "Touched\n";
		
		SoundSystem.PlaySFX(pressSFX);
		Manager.BuyConsumableItemConfirm(androidItemID);
		Invoke("Off",0.3f);
		On();
	}
	
	/// <summary>
	/// Branches on whether the On sprite is showing. If it is hidden, the code records 1, shows On
	/// and then the thanks text and the purchased sprite. If it is showing, the code records 0 and
	/// returns to Off. Touched keeps On visible until its 0.3-second Off call, so the branch taken
	/// depends on when Bought runs relative to that timer.
	/// </summary>
	public void Bought()
	{
		if(!doubleCubeOn_ex2D.renderer.enabled)
		{
			GlobalConfigObject.UpdateCubeDouble(1);
			
			On();
			ConfirmPurchased();
			SetPurchased();

		}
		else
		{
			GlobalConfigObject.UpdateCubeDouble(0);
			Off();
		}
	}
	
	/// <summary>
	/// Turning debug mode on re-enables the collider so a purchased button can be pressed again;
	/// turning it off leaves the collider as it is.
	/// </summary>
	public void SetDebugMode(bool val)
	{
		DebugMode = val;
		if(val)
			collider.enabled = true;
	}
	/// <summary>
	/// Leaves the collider on only in DebugMode; Bought then calls SetPurchased, which disables it
	/// again.
	/// </summary>
	public void ConfirmPurchased()
	{
		
		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_1_Thanks");
		
		doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_1_Purchased") );
		if ( GlobalConfigObject.GetSysLanguage() == "Japanese" ) {
			doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_1_Purchased_JP") );
		}
		
		
		collider.enabled = false;
		if(DebugMode)
			collider.enabled = true;
	}
	
	public void On()
	{
		doubleCubeOn_ex2D.renderer.enabled = true;
		doubleCubeOff_ex2D.renderer.enabled = false;
	}
	
	public void Off()
	{
		if (purchased) return;
		
		doubleCubeOn_ex2D.renderer.enabled = false;
		doubleCubeOff_ex2D.renderer.enabled = true;
		
		doubleCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
		
		collider.enabled = true;
	}
	public void SetPurchased()
	{
		collider.enabled = false;
		purchased = true;
		doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_1_Purchased") );
		if ( GlobalConfigObject.GetSysLanguage() == "Japanese" ) {
			doubleCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_1_Purchased_JP") );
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
	/// <summary>
	/// True stores this item as the manager's selection, and the manager answers by calling
	/// Selected(false) on the other buttons; false greys the Off sprite and shows it, dropping any
	/// On state.
	/// </summary>
	public void Selected(bool B)
	{
		if( B )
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
