/*
 * A tap-to-confirm button that opens the country list. A press and a release must both hit the
 * same button collider. The button then fades the screen, shows its pressed sprite and, after half
 * a second, asks CountrySelectionLogic to build the list before destroying itself.
 */
using UnityEngine;

public class CountrySelectOKBtn : MonoBehaviour
{
	private CountrySelectOKBtn CSO;
	public	CountrySelectionLogic	CSL;
	public	exSprite ON;
	public	AudioClip	pressSound;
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
			CSO=null;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if(Physics.Raycast (ray,out hit))
			{
				CountrySelectOKBtn temp = hit.collider.GetComponent<CountrySelectOKBtn>();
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
				CountrySelectOKBtn temp = hit.collider.GetComponent<CountrySelectOKBtn>();
				if(temp && temp==CSO)
				{
					FadeInOut.FadeIn( new Color(0,0,0,1), m_fadeTime, true );
					Touched ();
				}
			}
		}
	}

	
	void Touched()
	{
		ON.enabled=true;
		
		// Disabling the collider keeps a second tap from scheduling ListCountry again during the
		// delay.
		collider.enabled=false;
		
		SoundSystem.PlaySFX(pressSound);
		Invoke ("ListCountry",0.5f);
	}
	
	void ListCountry()
	{
		CSL.ListRanking();
		Destroy (gameObject);
	}
}
