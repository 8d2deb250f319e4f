using UnityEngine;
#if UNITY_IOS
#endif

public class LinkCubeBtn : MonoBehaviour
{
	public Camera uiCamera;
	public AudioClip pressSFX;
	
	static GameObject m_linkCubeOff = null;
	static GameObject m_linkCubeOn = null;
	private float m_fTime = 0f;
	public float m_linkDelayTime = 1.0f;
	bool m_bEnable;
	bool m_bTouched;
	public bool isConnectedToInternet ;
	
	// Use this for initialization
	void Awake () 
	{
		m_linkCubeOff = GameObject.Find("linkCubeOff_ex2D");
		m_linkCubeOn = GameObject.Find("linkCubeOn_ex2D");
		m_bEnable = false;
		m_bTouched = false;
	}

	void Start()
	{
		m_fTime = 0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			isConnectedToInternet = true;
		}
		
		if( m_bEnable ) {
			if( FadeInOut.IsFade() )
				 return;
			
			if( m_bTouched ) {
				//파티클링크 Wait 1 sec
				m_fTime += Time.deltaTime;
				if( m_fTime > m_linkDelayTime ) {
					Application.LoadLevel( 6 );
					m_fTime = 0f;
					m_bEnable = false;
					
					SoundSystem.StopBGM();
				}
			}
			else {
				if( Input.GetMouseButtonDown( 0 ) ) {
					Ray ray = uiCamera.ScreenPointToRay( Input.mousePosition );
					RaycastHit hit;
					if( Physics.Raycast( ray, out hit ) )
					{
						LinkCubeBtn i = hit.collider.GetComponent<LinkCubeBtn>();
						if( i ) {
							m_bTouched = true;
							m_linkCubeOff.renderer.enabled = false;
							m_linkCubeOn.renderer.enabled = true;
							FadeInOut.FadeIn(new Color(0, 0, 0, 0), m_linkDelayTime, false);
							
							SoundSystem.PlaySFX(pressSFX);
						}
					}
				}
			}
		}	
	}
	
	public void Enable()
	{
		this.gameObject.collider.enabled = true;
		m_linkCubeOff.renderer.enabled = true;
		m_linkCubeOn.renderer.enabled = false;
		m_bEnable = true;
	}
	public void Disable()
	{
		this.gameObject.collider.enabled = false;
		m_linkCubeOff.renderer.enabled = false;
		m_linkCubeOn.renderer.enabled = false;
		m_bEnable = false;
	}
}
