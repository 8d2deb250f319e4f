/*
 * Sets up a title menu. Awake finds four button objects by name. Start calls FadeInOut.FadeOut
 * with opaque black, enables the four mode buttons and plays titleBGM on loop. HideMainMenu calls
 * FadeIn with the same colour and time and disables the same buttons.
 */
using UnityEngine;

public class iAPLogic : MonoBehaviour {
	
	private static GameObject m_infinityBtnGUI;
	private static GameObject m_oneMinBtnGUI;
	
	private static GameObject m_cubeWarBtnGUI;
	private static GameObject m_linkCubeBtnGUI;
	
	public AudioClip titleBGM;
	/// <summary>
	/// Seconds passed to both fade calls.
	/// </summary>
	public float m_fadeTime = 1.0f;
	
    /// <summary>
    /// GameObject.Find returns null for a missing name, which would make the later GetComponent
    /// calls throw.
    /// </summary>
    void Awake()
    {
        m_infinityBtnGUI                = GameObject.Find("infinityBtn_Dummy");
        m_oneMinBtnGUI                  = GameObject.Find("1MinBtn_Dummy");
        m_cubeWarBtnGUI                 = GameObject.Find("cubeWarBtn_Dummy");
        m_linkCubeBtnGUI                = GameObject.Find("linkCubeBtn_Dummy");
    }
	// Use this for initialization
	void Start () {
		ShowMainMenu();
		SoundSystem.PlayBGM(titleBGM, true);
	}
	
	void ShowMainMenu()
	{
        FadeInOut.FadeOut(new Color(0.0f,0.0f,0.0f,1.0f),m_fadeTime);
		m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Enable();
		m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Enable();
        m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Enable();
        m_linkCubeBtnGUI.GetComponent<LinkCubeBtn>().Enable();
	}
	
	void HideMainMenu()
	{
        FadeInOut.FadeIn(new Color(0.0f,0.0f,0.0f,1.0f),m_fadeTime);
		m_infinityBtnGUI.GetComponent<InfinityModeBtn>().Disable();
		m_oneMinBtnGUI.GetComponent<OneMinModeBtn>().Disable();
        m_cubeWarBtnGUI.GetComponent<CubeWarModeBtn>().Disable();
        m_linkCubeBtnGUI.GetComponent<LinkCubeBtn>().Disable();
	}
}
