/*
 * Test helper that logs the current region, jumps to scene 0 when gotoInit is set, and offers a
 * button that writes a one-day daily pass into PlayerPrefs.
 */
using UnityEngine;
using System.Globalization;

public class TestingScene : MonoBehaviour {
	
	public bool gotoInit = false;
	// Use this for initialization
	void Start () {
        Debug.Log(System.Globalization.RegionInfo.CurrentRegion);

		if( gotoInit ) Application.LoadLevel(0);
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI()
	{
		if( GUILayout.Button( "ButDailyPass" ) )
		{
			System.DateTime current = System.DateTime.Now;
			PlayerPrefs.SetString("DailyPassStart", current.ToString() );
			// A pass bought now expires exactly 24 hours later; both times are stored with
			// DateTime.ToString in the current culture.
			current = current.AddDays(1);
			PlayerPrefs.SetString("DailyPassEXP", current.ToString() );
			Debug.Log("Buy Expiration : " + current );
		}
	}
	
	/// <summary>
	/// Once the current time passes DailyPassEXP, both pass keys are removed; otherwise
	/// DailyPassStart is moved to now.
	/// </summary>
	void UpdateDailyPass()
	{
		if( System.DateTime.Compare( System.DateTime.Now , System.Convert.ToDateTime(PlayerPrefs.GetString("DailyPassEXP")) ) > 0 )
		{
			Debug.Log( "DailyPassExpired" );
			PlayerPrefs.DeleteKey("DailyPassStart");
			PlayerPrefs.DeleteKey("DailyPassEXP");
		}
		else
		{
			PlayerPrefs.SetString("DailyPassStart", System.DateTime.Now.ToString() );
			Debug.Log( "DailyPass not expired yet,rewrite DailyPassStart to : " + System.DateTime.Now.ToString() );
			
		}
	}
}
