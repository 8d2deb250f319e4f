/*
 * Acts as a confirm button: a press and release over the same collider lights the ON sprite, plays
 * a sound, blocks further hits and calls CountrySelectionLogic.Confirm.
 */
using UnityEngine;

public class CountrySelectionConfirm : MonoBehaviour {
	public float m_fadeTime = 0.5f;
	public GameObject CSO;
	public CountrySelectionConfirm CSC;
	public CountrySelectionLogic CSL;
	public exSprite ON;

	public AudioClip pressSound;

	public CountrySelectionNoBtn  oppo;

	// Use this for initialization
	void Start () {
		ON.enabled = false;
	}
	void Update () {
		if (Input.GetMouseButtonDown (0) ) {

			// Each press forgets the last target, so a click must start on a confirm button.
			CSC = null;//init
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit))
			{
				CountrySelectionConfirm QS = hit.collider.GetComponent<CountrySelectionConfirm>();
				if( QS ){
					CSC = QS;
				}
			}
		}
		
		if (Input.GetMouseButtonUp (0)) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit))
			{
				GameObject obj = hit.collider.gameObject;
				// The release counts only if it lands on an object with the same name as the
				// pressed one.
				if(CSC && obj.name == CSC.gameObject.name){
					Debug.Log (obj.name);
					Touched();
				}else{
					CSO = null;
				}
			}else
			{
				CSO = null;
			}
		}
		
	}

	void Touched(){
		Debug.Log ("YesTouched");
		ON.enabled = true;
		// With the collider off, raycasts miss the button until ShowBtn turns it back on.
		collider.enabled = false;
		SoundSystem.PlaySFX (pressSound);
		oppo.CSO = null;
		CSL.Confirm ();
	}
	public void ShowBtn(){
		gameObject.SetActive (true);
		ON.enabled = false;
		collider.enabled = true;
	}
	public void HideBtn(){
		gameObject.SetActive (false);
	}

}
