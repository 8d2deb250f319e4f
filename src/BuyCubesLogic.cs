/*
 * Runs the cube purchase screen and keeps the running cube count that the buy buttons change.
 * Awake reads the count from GlobalConfigObject, and Start fades the screen in, enables the back
 * and play buttons, clears any selected cube ID and plays the music. Update redraws the count each
 * frame and fades the mask that buy buttons raise through ShowMask when a cube costs too much.
 */
using UnityEngine;

public class BuyCubesLogic : MonoBehaviour {
	public exSprite Masq;
	public bool Blocked;
	private static GameObject m_buyExpCubeGUI;
	private static GameObject m_buyLaunCubeGUI;
	private static GameObject m_buyTrigCubeGUI;
	private static GameObject m_buyDupCubeGUI;
	private static GameObject m_buyPowCubeGUI;
	private static GameObject m_backBtnGUI;
	private static GameObject m_numCubesGUI;
	private static GameObject m_playBtnGUI;

	/// <summary>
	/// Static, so the buy buttons change it through the static methods without a reference. No
	/// bound is applied. UpdateNumCubesToData sends it to GlobalConfigObject.
	/// </summary>
	private static int m_curNumCubes;


	public Color startColor;
	public Color targetColor;
	public float m_fadeTime = 1.0f;
	public Texture2D JPMat;
	public GameObject Content;
	public AudioClip buycubeBGM;
	public Camera kamera;
	private float progress;
	void Awake(){
		m_backBtnGUI = GameObject.Find("backBtn_Dummy");
		m_playBtnGUI = GameObject.Find("playBtn_Dummy");
		m_numCubesGUI = GameObject.Find("uCubesNum_ex2D");

		m_curNumCubes = GlobalConfigObject.GetNumCubes();

		if (GlobalConfigObject.GetSysLanguage() == "Japanese")
		{
			Content.renderer.material.mainTexture = JPMat;	
		}
	}
	void Start () {
		ShowBuyCubeMenu();
		GlobalConfigObject.SetPurchasedCubeID(-1);
		SoundSystem.PlayBGM(buycubeBGM, true);
	}
	
	// Update is called once per frame
	void Update () {
		m_numCubesGUI.GetComponent<exSpriteFont>().text = m_curNumCubes.ToString();
		// progress grows by 0.5 per second, so the mask reaches targetColor two seconds after
		// ShowMask resets it to 0. For example, after one second it is halfway.
		progress +=0.5f*Time.deltaTime;
		Masq.color = Color.Lerp(startColor, targetColor, progress);
	}

	public void ShowMask()
		
	{
		Masq.gameObject.SetActive(true);
		Blocked = true;
		// While the mask is up, Blocked makes the buy buttons ignore clicks. HideMask clears both
		// after three seconds.
		Invoke("HideMask", 3f);
		progress=0;

	}	

	public void HideMask()
	{
		Masq.gameObject.SetActive(false);
		Blocked = false;
		progress=0;

	}

	private void ShowBuyCubeMenu(){
		FadeInOut.FadeOut(new Color(0, 0, 0, 1), m_fadeTime, false);
	
		m_backBtnGUI.GetComponent<BuyCubeBackBtn>().Enable();
		m_playBtnGUI.GetComponent<BuyCubePlayBtn>().Enable();

	}

	private void HideBuyCubeMenu(){
		FadeInOut.FadeIn(new Color(0, 0, 0, 1), m_fadeTime, false);

		m_backBtnGUI.GetComponent<BuyCubeBackBtn>().Disable();
		m_playBtnGUI.GetComponent<BuyCubePlayBtn>().Disable();

	}

	public static int GetNumCubes(){
		return m_curNumCubes;
	}

	public static void IncreaseCubes(int cubes){
		m_curNumCubes += cubes;
	}

	public static void DecreaseCubes(int cubes){
		m_curNumCubes -= cubes;
	}

	public static void UpdateNumCubesToData(){
		GlobalConfigObject.SetNumCubesToServer(m_curNumCubes);
	}
}
