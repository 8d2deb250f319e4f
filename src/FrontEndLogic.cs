/*
 * Drives the title screen. Awake looks up four button holder objects by name into static fields,
 * and Start fades the black overlay away, enables each button's script and loops the title music.
 * HideMainMenu does the reverse: it fades to black and disables the same four buttons.
 */
using UnityEngine;

public class FrontEndLogic : MonoBehaviour {
	
	static GameObject m_infinityBtnGUI = null;
	static GameObject m_oneMinBtnGUI = null;
	static GameObject m_cubeWarBtnGUI = null;
	static GameObject m_linkCubeBtnGUI = null;
	
	public AudioClip titleBGM;
	public float m_fadeTime = 1.0f;
	
	// Use this for initialization
	void Awake () 
	{
		// Find returns null for a missing name, and the GetComponent calls in ShowMainMenu would
		// then throw, so these names must match scene objects.
		m_infinityBtnGUI = GameObject.Find ("infinityBtn_Dummy");
		m_oneMinBtnGUI = GameObject.Find ("1MinBtn_Dummy");
		m_cubeWarBtnGUI = GameObject.Find ("cubeWarBtn_Dummy");
		m_linkCubeBtnGUI = GameObject.Find ("ShopBtn_Dummy");
		
	}
	
	void Start () {
		ShowMainMenu();
		SoundSystem.PlayBGM(titleBGM, true);
	}
	
	private void ShowMainMenu()
	{
		// In FadeInOut, FadeOut lowers the overlay alpha from 1 to 0 over m_fadeTime, revealing
		// the menu behind it.
		FadeInOut.FadeOut(new Color(0, 0, 0, 1.0f), m_fadeTime);
		m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Enable();
		m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Enable();
		m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Enable();
		m_linkCubeBtnGUI.GetComponent<LinkCubeBtn>().Enable();
	}
	
	private void HideMainMenu()
	{
		FadeInOut.FadeIn(new Color(0, 0, 0, 1.0f), m_fadeTime);
		m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Disable();
		m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Disable();
		m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Disable();
		m_linkCubeBtnGUI.GetComponent<LinkCubeBtn>().Disable();		
	}
	
		
}
