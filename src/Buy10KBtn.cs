/*
 * Store button for buying 10000 cubes. A click raycast from uiCamera, ignored during a fade, calls
 * Touched on the button it hits. Touched asks iAPManager to confirm the purchase and shows the
 * pressed sprite for 0.3 seconds. Bought adds the cubes, shows the thanks message and resets the
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class Buy10KBtn : MonoBehaviour {
	
	public Camera uiCamera;
	public AudioClip pressSFX;
	
	public List<Material> JPMat;
	
	/// <summary>
	/// Public statics, so all instances and other scripts share the last pair found in Awake.
	/// </summary>
	public static GameObject tenKCubeOn_ex2D;
	public static GameObject tenKCubeOff_ex2D;
	
	public iAPManager Manager;
	
	public bool DebugMode;
	
	public ThanksMessageObj ThanksMessage;
	
	public KtServer KTServer;
	private GameObject m_ktServerMgr;
	
	private Color m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	private Color m_validColor = new Color(1, 1, 1, 1);
	
	public string androidItemID = "iap_new_cubes10k_";

	// Use this for initialization
	void Awake () {
		m_ktServerMgr = GameObject.Find ("ktServerMgr_Dummy");
		KTServer = m_ktServerMgr.GetComponent<KtServer>();
		
		tenKCubeOn_ex2D = GameObject.Find("10kCubeOn_ex2D");
		tenKCubeOn_ex2D.renderer.enabled = false;
		tenKCubeOff_ex2D = GameObject.Find("10kCubeOff_ex2D");
		tenKCubeOff_ex2D.renderer.enabled = true;	
	}
	
	void Start() {
		if(GlobalConfigObject.GetSysLanguage() == "Japanese") {
			// Index 0 is the off material and index 1 the on material, so the list needs at least
			// two entries.
			tenKCubeOff_ex2D.renderer.material = JPMat[0];
			tenKCubeOn_ex2D.renderer.material = JPMat[1];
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
				Buy10KBtn s = hit.collider.GetComponent<Buy10KBtn>();
				if(s)
				{
					s.Touched();
				}
			}
			
		}
	}
	
	public void Touched() {
		KTServer.DLString = "Touched\n";
		
		Manager.BuyConsumableItemConfirm(androidItemID);

		// Off runs 0.3 seconds later, restoring the unpressed sprite and re-enabling the collider.
		Invoke("Off", 0.3f);		
		SoundSystem.PlaySFX(pressSFX);
		On();
	}
	
	public void Bought() {
		UnityEngine.Debug.Log("Buy 10000 Cubes");

		GlobalConfigObject.SetNumCubesToServer(GlobalConfigObject.GetNumCubes() + 10000);
		
		ShowThanksMessage();
		Invoke("Off", 0.3f);
		// The collider stays off only until the Off scheduled just above runs and enables it
		// again.
		collider.enabled = false;
	}

	public void ShowThanksMessage()
	{
		ThanksMessage.SetActive(true);
		ThanksMessage.SetContent("IAP_2_Thanks");
	}
	
	public void On()
	{
		tenKCubeOn_ex2D.renderer.enabled = true;
		tenKCubeOff_ex2D.renderer.enabled = false;
	}
	
	public void Off()
	{
		tenKCubeOn_ex2D.renderer.enabled = false;
		tenKCubeOff_ex2D.renderer.enabled = true;
		collider.enabled = true;
	}
	
	public void Vaild()
	{
		tenKCubeOff_ex2D.GetComponent<exSprite>().color = m_validColor;
	}
	public void Invaild()
	{
		tenKCubeOff_ex2D.GetComponent<exSprite>().color = m_invalidColor;
	}
	
	/// <summary>
	/// Selecting records this item as the manager's selected one at full colour; deselecting dims
	/// the off sprite to half-alpha grey and hides the pressed one.
	/// </summary>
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
			tenKCubeOff_ex2D.renderer.enabled = true;
			tenKCubeOn_ex2D.renderer.enabled = false;
		}
	}
}
