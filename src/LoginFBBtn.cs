/*
 * Runs a Facebook login button and a staged login chain driven from Update. Once the Facebook
 * session is valid, RequestMe fetches the "me" profile, hands the id to KtServer and shows the
 * loading plane. When the public Ready flag is set, GetFriends sends friends who have the app to
 * KtServer. When Ready2 is set, an extra 10000 cubes are sent to the server and the countdown to
 * the LeaderBoard scene starts. The Done flags are set before each request goes out, so Update
 * issues each request only once, and the sprite objects are static and shared by every instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class LoginFBBtn : MonoBehaviour
{
    /// <summary>
    /// Located by name in Awake and shared by all LoginFBBtn instances; Enable, Disable and Cancle
    /// switch their renderers.
    /// </summary>
    static GameObject m_loginFBOff;
    static GameObject m_loginFBOn;
    /// <summary>
    /// Awake reads its KtServer component straight away, so an object with this name must exist in
    /// the scene or Awake throws.
    /// </summary>
    static GameObject m_ktServerMgr;
	
    private float m_fTime;
    private bool m_bEnable;
    /// <summary>
    /// Set only by the Ready2 stage in Update, not by a tap; once true, Update stops reading taps
    /// and counts toward loading LeaderBoard.
    /// </summary>
    private bool m_bTouched;
	
    public FacebookLoginLogic FLL;
    public bool DebugMode = false;
    public bool FBDebugMode = false;
    public float m_loginFBDelayTime = 1.0f;
    public Camera uiCamera;
    public AudioClip pressSFX;
    public LoadingPlane LoadP;
	
    public string FBID;
    private bool FacebookInited = false;
    /// <summary>
    /// Text shown in the debug TextArea; each graph callback overwrites or extends it.
    /// </summary>
    public string DLString;
	
    KtServer KTServer;

	/// <summary>
	/// Ready and Ready2 are only read in this class; they gate the friend request and the cube
	/// award.
	/// </summary>
	public bool Ready = false;
	public bool Ready2 = false;
	/// <summary>
	/// Ready3 makes the cube award run once, and RequestDone and GetFriendsDone stop Update from
	/// re-sending a request every frame while its reply is pending.
	/// </summary>
	private bool Ready3 = false;
	private bool RequestDone = false;
	private bool GetFriendsDone = false;

    void Awake()
    {
        m_loginFBOff = GameObject.Find("LoginFBOff_ex2D");
        m_loginFBOn = GameObject.Find("LoginFBOn_ex2D");
        m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
		
        m_bEnable = false;
        m_bTouched = false;

        // Initialised in Awake so that isSessionValid can already be queried on the first Update.
        FacebookCombo.init();

        KTServer = m_ktServerMgr.GetComponent<KtServer>();
    }

    void Start()
    {
		FacebookManager.graphRequestCompletedEvent += result =>
		{
			Prime31.Utils.logObject( result );
		};

        m_fTime = 0.0f;
        Enable();
    }
	
	void Update () 
	{
		// Step one: a valid session triggers a single "me" request.
		if( FacebookCombo.isSessionValid() && !Ready && !RequestDone )
		{
			RequestMe();
		}

		// Step two: runs once Ready is set and the friend request has not yet gone out.
		if( Ready && !Ready2 && !GetFriendsDone )
		{
			GetFriends();
		}

		if( Ready2 && !Ready3 )
		{
            // Step three: sends the local count plus 10000, e.g. 250 cubes go to the server as
            // 10250; the local count is not changed here.
            GlobalConfigObject.SetNumCubesToServer( GlobalConfigObject.GetNumCubes() + 10000 );
			Ready3 = true;
            // Starts the countdown below that leads to the LeaderBoard scene.
            m_bTouched = true;
		}

        // The three steps above run even while disabled or fading; only input handling and the
        // scene change are gated.
        if (m_bEnable == false)
            return;
		
		if (FadeInOut.IsFade())
			return;
		
		if( m_bTouched )
		{
			// With the default delay of 1.0 at 60 fps, about 61 frames pass before the load.
			m_fTime += Time.deltaTime;
			if( m_fTime > m_loginFBDelayTime )
			{
				Application.LoadLevel( "LeaderBoard" );
				// Cleared so the load is not requested again while the scene change is pending.
				m_bEnable = false;
                SoundSystem.StopBGM();
			}
		}
		else
		{
			if ( Input.GetMouseButtonDown(0) )
			{
				// 建立 UI射線 / Ray
				Ray ray = uiCamera.ScreenPointToRay( Input.mousePosition ); 
				
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					// 取出 物件上的 LoginFBBtn script
					var ui_script = hit.collider.GetComponent< LoginFBBtn >();
					
					// 如果是 目標 物件，執行動作
					if (ui_script)
					{
                        // A tap calls RequestMe without checking RequestDone; the flag is still
                        // set, so Update will not send a second request.
                        RequestMe();
                        m_loginFBOff.renderer.enabled = false;
                        m_loginFBOn.renderer.enabled = true;
						
                        // A tap does not set m_bTouched, so after Cancle restores the idle sprite
                        // three seconds later the button can be pressed again.
                        Invoke("Cancle", 3.0f);

                        SoundSystem.PlaySFX(pressSFX);
					}
				}
			}
		}
	}

    /// <summary>
    /// Restores the idle look only; any graph request already sent keeps running.
    /// </summary>
    void Cancle()
    {
        m_loginFBOff.renderer.enabled = true;
        m_loginFBOn.renderer.enabled = false;
    }

    void OnGUI()
    {
        if (DebugMode) 
        {

            // Clears every PlayerPrefs key, including EndTutor and LastLoginDay, which other
            // scripts read.
            if (GUI.Button(new Rect(0, 50, 100, 50), "DelAllKey"))
            {
				
				PlayerPrefs.DeleteAll();
				
            }

            if (GUI.Button (new Rect (0, Screen.height - 50, 100, 50), "FB Func")) 
            {
                if (FBDebugMode) FBDebugMode = false;
                else FBDebugMode = true;
            }

            if (FBDebugMode)
            {
                GUI.TextArea(new Rect(300, 20, 400, 600), DLString);

                // GUILayout buttons stack from the top-left on their own, apart from the
                // fixed-Rect buttons above.
                if (GUILayout.Button("Is Session Valid?"))
                {
                    var bol = FacebookCombo.isSessionValid();
                    DLString = "Facebook is session valid: " + bol;
                    Debug.Log("Facebook is session valid: " + bol);
                }

                if (GUILayout.Button("Get Access Token"))
                {
                    var at = FacebookCombo.getAccessToken();
                    DLString = FacebookCombo.getAccessToken();
                    Debug.Log("access token received: " + !string.IsNullOrEmpty(at));
                }

                if (GUILayout.Button("Get Friends"))
                {
                    // Lists every top-level key of the reply, then one "id:::::name" line per
                    // entry in the "data" list, then the total count.
                    Facebook.instance.graphRequest(
                                        "me/friends",
                                        HTTPVerb.GET,
                                        (error, obj) =>
                                        {
                                            if (error != null) return;
                                            if (obj == null) return;

                                            DLString = string.Empty;

                                            var dict = obj as Dictionary<string, object>;

                                            foreach (KeyValuePair<string, object> item in dict)
                                            {
                                                DLString += "Key = " + item.Key + ", Value = " + item.Value + "\n";
                                            }


                                            var frList = dict["data"] as List<object>;
                                            foreach (var v in frList)
                                            {
                                                var da = v as Dictionary<string, object>;
                                                DLString += da["id"].ToString() + ":::::" + da["name"].ToString() + "\n";
                                            }

                                            DLString += "FriendListCount" + frList.Count.ToString();

                                            Debug.Log("me Graph Request finished: ");
                                            Prime31.Utils.logObject(obj);
                                        }
                                    );
                }
                
                if (GUILayout.Button("Get Friends Playing"))
                {
                }
                if (GUILayout.Button("Graph Request (me)"))
                {
                    RequestMe();
                }
                if (GUILayout.Button("Logout"))
                {
                    FacebookCombo.logout();
                }
            }
        }

    }

    /// <summary>
    /// Sets GetFriendsDone before sending, asks for the installed, name and picture fields, and
    /// passes the matching ids plus the player's own system account to KtServer.AddFriend; on an
    /// error or an empty reply AddFriend is not called.
    /// </summary>
    void GetFriends()
    {
		GetFriendsDone = true;
		
		Facebook.instance.graphRequest(
        "me/friends/?fields=installed,name,picture",
        HTTPVerb.GET,
        (error, obj) =>
        {
            if (error != null) return;
            if (obj == null) return;

            DLString = string.Empty;

            var dict = obj as Dictionary<string, object>;


            foreach (KeyValuePair<string, object> item in dict)
            {
                DLString += "Key = " + item.Key + ", Value = " + item.Value + "\n";
            }

            var frList = dict["data"] as List<object>;
            List<string> FriendIDs = new List<string>();
            foreach (var v in frList)
            {

                var da = v as Dictionary<string, object>;

                // Only the presence of the "installed" key is tested, not its value.
                if( da.ContainsKey("installed") == true )
                {

                  DLString += da["id"].ToString() + ":::::" + da["name"].ToString() + "\n";
                  // An id such as 123 is stored as "facebook:123".
                  FriendIDs.Add( "facebook:"+da["id"].ToString() );

                  var picPath = da["picture"] as List<object>; // picture
                  DLString += "frPic : " + picPath;
                  Debug.Log( "frPic : " + picPath );              
                }
            }
          // Added after the loop, so the list holds at least this one entry even when no friend
          // has the app.
          FriendIDs.Add( GlobalConfigObject.GetSysAcc() );

          KTServer.AddFriend( FriendIDs );

            // Counts every friend returned, not only those added to FriendIDs.
            DLString += "FriendListCount" + frList.Count.ToString();

            Debug.Log("Get Friends Playing finished: ");
            Prime31.Utils.logObject(obj);
        }
    );
    }

    /// <summary>
    /// Sets RequestDone, then fetches "me"; on success the id goes to
    /// KtServer.CheckFBAccountExistance, the name is stored in GlobalConfigObject, the loading
    /// plane fades in and FLL's buttons are disabled. On an error or empty reply only the "Start"
    /// marker is appended and nothing else changes.
    /// </summary>
    void RequestMe()
    {
		RequestDone = true;
		
        KTServer.DLString += "Start";
        Facebook.instance.graphRequest(
                            "me",
                            HTTPVerb.GET,
                            (error, obj) =>
                            {
                                KTServer.DLString += "Start";
                                if (error != null) return;
                                if (obj == null) return;

                                var dict = obj as Dictionary<string, object>;

                                // DLString starts with the id; the key/value pairs are appended
                                // after it with no separator.
                                DLString = dict["id"].ToString();
				
                                KTServer.CheckFBAccountExistance(dict["id"].ToString());
				GlobalConfigObject.SetFBName(dict["name"].ToString());
				
                                foreach (KeyValuePair<string, object> item in dict)
                                {
                                    DLString += "Key = " + item.Key + ", Value = " + item.Value;
                                }

                                LoadP.FadeIn(1.0f, true);

                                FLL.DisableAllBtn();

                                Debug.Log("me Graph Request finished: ");
                                Prime31.Utils.logObject(obj);
                            }
         );
    }

    /// <summary>
    /// Re-arms the collider and input handling and shows the idle sprite.
    /// </summary>
    public void Enable()
    {
        gameObject.collider.enabled = true;
        m_loginFBOff.renderer.enabled = true;
        m_loginFBOn.renderer.enabled = false;
        m_bEnable = true;
    }

    public void Disable()
    {
        gameObject.collider.enabled = false;
        m_loginFBOff.renderer.enabled = false;
        m_loginFBOn.renderer.enabled = false;
        m_bEnable = false;
    }

    /// <summary>
    /// Changes only the collider; m_bEnable and the sprites stay as they are.
    /// </summary>
    public void SetCollider(bool isActive)
    {
        collider.enabled = isActive;
    }
}
