/*
 * Connects the game to the Facebook plugin and to the game server's friend list. Awake initialises
 * the plugin and finds the KtServer. Start hooks a logger onto every graph request and, for a
 * Facebook account in ONEMIN mode, asks for the friends list. onFriendsPlaying turns that reply
 * into "facebook:" account strings for friends marked as installed, adds the player's own account,
 * and passes the list to KtServer.AddFriend. It also builds DLString as a text dump for the debug
 * panel drawn in OnGUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FBManager : MonoBehaviour
{
    public bool debugMode = true;
    static GameObject m_ktServerMgr;

    public bool FBDebugMode;
    public string FBID;
    private bool FacebookInited;
    public string DLString;
    KtServer KTServer;

    // Use this for initialization
    void Awake()
    {
        m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy");
        FacebookCombo.init();
        KTServer = m_ktServerMgr.GetComponent<KtServer>();
    }

    private bool Ready;

    // Use this for initialization
    void Start()
    {
        // listen for any graph requests completing
        FacebookManager.graphRequestCompletedEvent += result =>
        {
            Prime31.Utils.logObject(result);
        };



        if (GlobalConfigObject.GetSysAcc().Contains("facebook") && GlobalConfigObject.GetGameMode() == GlobalConfigObject.GameMode.ONEMIN)
        {
            GetFriendsPlaying(); // Playing Game
        }
    }

    void Update()
    {
    }

    void OnGUI()
    {
        // Debug panel: DelAllKey wipes every saved preference, including the saved country.
        if (debugMode)
        {
            if (GUI.Button(new Rect(0, 50, 100, 50), "DelAllKey"))
            {
                PlayerPrefs.DeleteAll();
            }
            if (GUILayout.Button("Logout", null))
            {
                FacebookCombo.logout();
            }
            if (GUI.Button(new Rect(0, Screen.height - 50, 100, 50), "FB Func"))
            {
                if (FBDebugMode)
                    FBDebugMode = false;
                else
                    FBDebugMode = true;
            }

            if (FBDebugMode)
            {
                GUI.TextArea(new Rect(300, 20, 400, 600), DLString);
                if (GUILayout.Button("Get Friends Playing", null))
                {
                    GetFriendsPlaying();
                }
            }
        }
    }

    //---------------------------------------------
    public void GetFriendsPlaying()
    {
        Facebook.instance.graphRequest("me/friends/?fields=installed,name", Prime31.HTTPVerb.GET, onFriendsPlaying);
    }

    void onFriendsPlaying(string error, object obj)
    {
        // A failed or empty reply is dropped without notice, and the server is not told about any
        // friends.
        if (error != null)
            return;

        if (obj == null)
            return;

        DLString = string.Empty;

        Dictionary<string, object> dict = obj as Dictionary<string, object>;

        foreach (KeyValuePair<string, object> kvp in dict)
        {
            DLString += ("Key = " + kvp.Key + ", Value = " + kvp.Value + "\n");
        }

        List<object> fbData = dict["data"] as List<object>;
        List<string> accountList = new List<string>();
        foreach (var friend in fbData)
        {
            var friendDict = friend as Dictionary<string, object>;
            // Only the key's presence is checked, not its value.
            if (friendDict.ContainsKey("installed"))
            {
                DLString += (friendDict["id"].ToString() + ":::::" + friendDict["name"].ToString() + "\n");
                accountList.Add(("facebook:" + friendDict["id"].ToString()));
            }

        }

        // The player's own account is always appended, so AddFriend never receives an empty list.
        accountList.Add(GlobalConfigObject.GetSysAcc());

        KTServer.AddFriend(accountList);

        Prime31.Utils.logObject(obj);
    }
}
