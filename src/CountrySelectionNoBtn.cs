/*
 * Cancel button on the country confirmation board. A press and a release on the same button show
 * its pressed sprite, lock its collider and tell CountrySelectionLogic to drop the current pick.
 * ShowBtn resets the button for the next time the board opens; HideBtn simply deactivates it.
 */
using UnityEngine;

public class CountrySelectionNoBtn : MonoBehaviour
{
	public	CountrySelectionNoBtn	CSO;
	public	CountrySelectionLogic	CSL;
	public	exSprite ON;
	public	AudioClip	pressSound;
	public CountrySelectionConfirm oppo;
	
	public float m_fadeTime = 0.5f;
	
	// Use this for initialization
	void Start ()
	{
		ON.enabled=false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Cleared on every press, then set only if the press hit a button of this type.
			CSO=null;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast (ray,out hit))
			{
				CountrySelectionNoBtn temp = hit.collider.GetComponent<CountrySelectionNoBtn>();
				if(temp)
				{
					CSO=temp;
				}
			}
		}
		
		if(Input.GetMouseButtonUp (0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast (ray,out hit))
			{
				CountrySelectionNoBtn temp = hit.collider.GetComponent<CountrySelectionNoBtn>();
				if(temp && temp==CSO)
				{
					NTouched();
				}
				else
				{
					CSO=null;
				}
			}
			else
			{
				CSO=null;
			}
		}
	}

	
	void NTouched()
	{
		Debug.Log ("NoTouched");
		ON.enabled=true;
		
		collider.enabled=false;
		
		SoundSystem.PlaySFX(pressSound);
		CSL.HideConfirmation();
	}
	
	public void ShowBtn()
	{
		gameObject.SetActive(true);
		ON.enabled=false;
		// Re-enabling the collider undoes the lock that NTouched applied on the previous use.
		collider.enabled=true;
	}
	
	public void HideBtn()
	{
		gameObject.SetActive(false);
	}
}
