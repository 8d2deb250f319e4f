/*
 * Shows a thank-you popup. A tap that hits the object named "Mask" hides it, and SetContent picks
 * a sprite by name from the IAP atlas, using the "_JP" variant when the system language is
 * Japanese.
 */
using UnityEngine;

public class ThanksMessageObj : MonoBehaviour {
	
	public exSprite Content;
	public exAtlas iAPAtlas;
	public Camera Kamera;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if ( Input.GetMouseButtonDown(0) )
		{
            // 建立 UI射線 / Ray
            Ray ray = Kamera.ScreenPointToRay( Input.mousePosition ); 

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // 如果是 目標 物件，執行動作
                if (hit.collider.gameObject.name == "Mask")
                {
					// Deactivating the GameObject also stops this Update until SetActive(true) is
					// called from outside.
					SetActive(false);
                }
            }
		}
	}
	
	public void SetContent(string SpriteName)
	{
		Content.SetSprite(iAPAtlas, iAPAtlas.GetIndexByName(SpriteName), false);
		
		if( GlobalConfigObject.GetSysLanguage() == "Japanese" )
		{
			// Replaces the sprite set above, e.g. "Gold" becomes "Gold_JP".
			Content.GetComponent<exSprite>().SetSprite(iAPAtlas , iAPAtlas.GetIndexByName( SpriteName+"_JP" ) , false );
		}
	}

	public void SetActive(bool b)
	{
		gameObject.SetActive(b);
	}
}
