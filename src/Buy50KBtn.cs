/*
 * Drives the store button for a repeatable cube pack. A click found by raycast starts the purchase
 * through iAPManager and flashes the On sprite, and a successful purchase adds 100000 cubes
 * through GlobalConfigObject. Unlike the one-time items it keeps no purchased flag, so the
 * 0.3-second Off call after each purchase makes it pressable again. The manager uses Vaild,
 * Invaild and Selected to grey it out when another item is chosen.
 */
using UnityEngine;

public class Buy50KBtn : MonoBehaviour {
	
	public Camera uiCamera;
	public AudioClip pressSFX;
	/// <summary>
	/// Static and shared by all instances; Awake assigns them from the scene objects named
	/// 50kCubeOn_ex2D and 50kCubeOff_ex2D.
	/// </summary>
	static GameObject fiftykCubeOn_ex2D;
	static GameObject fiftykCubeOff_ex2D;
	
	public iAPManager Manager;
	public string androidItemID = "iap_new_cubes100k_";
	Color m_invalidColor;
	Color m_validColor;
	public System.Collections.Generic.List< Texture > JPMat;
	
	public exAtlas iAPAtlas;
	
	
	public bool DebugMode = false;
	public ThanksMessageObj ThanksMessage;
	
	
	public KtServer KTServer;
	GameObject m_ktServerMgr;
	
	/// <summary>
	/// Lookups and colours are set in Awake rather than Start, so they are ready before any Start
	/// runs, including one that calls Vaild on this button.
	/// </summary>
	void Awake()
	{
		
		m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		KTServer = m_ktServerMgr.GetComponent(typeof(KtServer)) as KtServer;
		
		fiftykCubeOn_ex2D = GameObject.Find("50kCubeOn_ex2D");
		fiftykCubeOn_ex2D.renderer.enabled = false;
		Debug.Log("100K Off");
		fiftykCubeOff_ex2D = GameObject.Find("50kCubeOff_ex2D");
		fiftykCubeOff_ex2D.renderer.enabled = true;
		fiftykCubeOn_ex2D.renderer.enabled = false;
		
		

		m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f); 
		m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		
	}
	
	// Use this for initialization
	void Start () {
		// The _JP sprites replace both states only for a Japanese system language; otherwise the
		// sprites already assigned in the scene stay.
		if ( GlobalConfigObject.GetSysLanguage() == "Japanese" ) {
			fiftykCubeOn_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_4_On_JP") );
			fiftykCubeOff_ex2D.GetComponent<exSprite>().SetSprite(iAPAtlas,iAPAtlas.GetIndexByName("IAP_4_Off_JP") );
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if( FadeInOut.IsFade() )
		{
			return;
		}


		if (Input.GetMouseButtonDown(0)) {
		      
	            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
	            RaycastHit hit;
	            
	            if (Physics.Raycast(ray,out hit)) {
	                Buy50KBtn btn = hit.collider.GetComponent<Buy50KBtn>();
	                
	                if(btn)
	                	btn.Touched();
	            }
		}
	}
	public void Touched()
	{
		KTServer.DLString = "Touched\n";
		
		Manager.BuyConsumableItemConfirm(androidItemID);
		Invoke("Off",0.3f);
		SoundSystem.PlaySFX(pressSFX);
		fiftykCubeOn_ex2D.renderer.enabled = true;
		fiftykCubeOff_ex2D.renderer.enabled = false;
	}
	public void Bought()
	{
		Debug.Log("Buy 100000 Cubes");
		// Adds to the current count read from GlobalConfigObject, so 2500 cubes become 102500, and
		// writes the total back through SetNumCubesToServer.
		GlobalConfigObject.SetNumCubesToServer( GlobalConfigObject.GetNumCubes() + 100000 );
		
		On();
		
		// On disabled the collider; this timer restores the Off sprite and the collider, so a
		// further purchase becomes possible.
		Invoke("Off",0.3f);
	}
	public void On()
	{
		Debug.Log("100K ON TRUE");
		fiftykCubeOn_ex2D.renderer.enabled = true;
		fiftykCubeOff_ex2D.renderer.enabled = false;
		
		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_4_Thanks");
		// Blocks further touches while the thanks message is on screen.
		collider.enabled = false;
	}
	
	public void Off()
	{
		Debug.Log("100K ON FALSE");
		fiftykCubeOn_ex2D.renderer.enabled = false;
		fiftykCubeOff_ex2D.renderer.enabled = true;
		collider.enabled = true;
	}
	public void Vaild()
	{
		fiftykCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}
	public void Invaild()
	{
		fiftykCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
	}
	/// <summary>
	/// True registers this product ID with the manager; false greys the Off sprite and forces the
	/// Off state.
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
			fiftykCubeOff_ex2D.renderer.enabled = true;
			fiftykCubeOn_ex2D.renderer.enabled = false;
		}
	}
}
