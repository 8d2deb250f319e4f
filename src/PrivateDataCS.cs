/*
 * Saves and loads the player's private data through the KtServer gateway. SetServer must be called
 * before either coroutine, since both use ktServer for hashing, the gateway URL and XML parsing.
 * Each call wraps a command, the player ID and the next key from GlobalConfigObject in XML, posts
 * it together with a hash as "xml" and "psc", and stores any SK value in the reply as the new
 * security key. Loading parses the JSON held in the reply's Data element into GlobalConfigObject,
 * then waits three seconds and runs the daily VIP cube check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class PrivateDataCS : MonoBehaviour {
    KtServer ktServer;
	// Use this for initialization
	void Start () {
	
	}

    
    public void SetServer( KtServer kts )
    {
        ktServer = kts;
    }
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// All values are passed as strings and written unchanged into the JSON fields.
    /// </summary>
    public System.Collections.IEnumerator SavePrivateData(string ID, string Nickname, string CubeDouble, string DailyPassEndTime, string VIP, string CubesOwned)
    {
        Debug.Log(CubesOwned);
        Debug.Log(CubesOwned);
        Debug.Log(CubesOwned);
        Debug.Log(CubesOwned);
        // Built only for the log line below; the request carries the JSON form.
        string DataString = "<Nickname>" + Nickname + "</Nickname><IAPCubeDouble>" + CubeDouble + "</IAPCubeDouble><IAPDailyPassEndTime>" + DailyPassEndTime +
            "</IAPDailyPassEndTime><IAPVIP>" + VIP + "</IAPVIP><Cubes>" + CubesOwned + "</Cubes>";

        

        JsonData privateData = new JsonData();
        privateData["Nickname"] = Nickname;
        privateData["IAPCubeDouble"] = CubeDouble;
        privateData["IAPDailyPassEndTime"] = DailyPassEndTime;
        privateData["IAPVIP"] = VIP;
        privateData["Cubes"] = CubesOwned;

        string strJson = privateData.ToJson();


        Debug.Log("From:"+DataString);


        // The JSON text goes directly inside the Data element.
        string InputString = "<Root><Player><ID>" + ID + "</ID><Command>" + "SavePrivateData" + "</Command><Data>" + strJson + "</Data>" + "<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" + "</Player></Root>";
        // UnEscapeURL is applied before hashing, so the psc hash covers exactly the xml field that
        // is sent.
        string xmlString = WWW.UnEscapeURL(InputString);

        Debug.Log("To:"+xmlString);


        string psc_value = ktServer.Hash("RocketCube:" + xmlString);

        WWWForm form = new WWWForm();
        form.AddField("xml", xmlString);
        form.AddField("psc", psc_value);
        Debug.Log("psc_value : " + psc_value);
        WWW www = new WWW(ktServer.GetGatewayURL(), form);
        yield return www;

        // Unlike LoadPrivateData, a failed request does not stop here; the response text is still
        // parsed.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        Debug.Log(www.text);
        ktServer.DLString = www.text;
        XMLNode pdXML = ktServer.xmlParser.Parse(www.text);
        // An empty or missing SK keeps the current security key.
        string key = pdXML.GetValue("Root>0>Player>0>SK>0>_text");

        if (!string.IsNullOrEmpty(key))
        {
            GlobalConfigObject.SetSecurityKey(key);
        }

        ktServer.DLString += "SavePrivateData";
        
    
    }

    public IEnumerator LoadPrivateData(string ID)
    {
        string InputString = "<Root><Player><ID>" + ID + "</ID><Command>" + "LoadPrivateData" + "</Command>"+ "<SK>" + GlobalConfigObject.GetNextKey() + "</SK>" + "</Player></Root>";
        Debug.Log(InputString);
        string xmlString = WWW.UnEscapeURL(InputString);
        string psc_value = ktServer.Hash("RocketCube:" + xmlString);

        WWWForm form = new WWWForm();
        form.AddField("xml", xmlString);
        form.AddField("psc", psc_value);
        Debug.Log("xmlString: " + xmlString);
        Debug.Log("psc_value : " + psc_value);
        WWW www = new WWW(ktServer.GetGatewayURL(), form);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            yield break;
        }
        Debug.Log(www.text);
        ktServer.DLString = www.text;
        XMLNode pdXML = ktServer.xmlParser.Parse(www.text);
        string key = pdXML.GetValue("Root>0>Player>0>SK>0>_text");
        if(!string.IsNullOrEmpty(key))
        {
            GlobalConfigObject.SetSecurityKey(key);
        }

        // Load Data
        string DataString = pdXML.GetValue("Root>0>Player>0>Data>0>_text");
        Debug.Log(DataString);

        JsonData LoadedData = JsonMapper.ToObject(DataString);

        ktServer.DLString = DataString;

        Debug.Log(DataString);
        
        XMLNode dataXML = ktServer.xmlParser.Parse(DataString);
        string cubeDouble = LoadedData["IAPCubeDouble"].ToString();
        Debug.Log("cubeDouble:" + cubeDouble);
        string dailyPassEndTime = LoadedData["IAPDailyPassEndTime"].ToString();
        Debug.Log("DailyPass:" + dailyPassEndTime);
        string vip = LoadedData["IAPVIP"].ToString();
        Debug.Log("VIP:" + vip);
        string cubes = LoadedData["Cubes"].ToString();
        Debug.Log("Cubes:" + cubes);

        if (!string.IsNullOrEmpty(cubeDouble))
        {
            // int.Parse throws on non-numeric text, which ends the coroutine.
            GlobalConfigObject.SetCubeDouble(int.Parse(cubeDouble));
            GlobalConfigObject.SetSecurityKey(GlobalConfigObject.GetNextKey());
        }

        // This exact string counts as "no pass" and removes the local DailyPassEXP key; any other
        // value is parsed by Convert.ToDateTime using the current culture.
        if (dailyPassEndTime == "1/1/0002 12:00:00 AM")
        {
            if(PlayerPrefs.HasKey("DailyPassEXP")) PlayerPrefs.DeleteKey("DailyPassEXP");
        }
        else
        {
            GlobalConfigObject.SetDailyPassEndTime(System.Convert.ToDateTime(dailyPassEndTime));
        }
        Debug.Log("GetEXP : " + dailyPassEndTime);

        if (!string.IsNullOrEmpty(vip))
        {
            GlobalConfigObject.SetVIP(int.Parse(vip));
        }

        Debug.Log("GetCubes : " + cubes);

        if (!string.IsNullOrEmpty(cubes))
        {
            // The local count and the server count are both set to the loaded value.
            GlobalConfigObject.SetNumCubes( int.Parse(cubes) );        
            GlobalConfigObject.SetNumCubesToServer( int.Parse(cubes) );
        }
        yield return new WaitForSeconds(3.0f);
        CheckVIP();

    }
	
	/// <summary>
	/// Awards VIP cubes only when VIP is 1 and LastLoginDay is missing or earlier than today; e.g.
	/// a record from yesterday compares below 0 and awards, while today's record compares as 0 and
	/// does not.
	/// </summary>
	void CheckVIP()
	{
		Debug.Log("VIP Today is " + System.DateTime.Today);
		if( GlobalConfigObject.GetVIP() == 1 )
		{
			if( PlayerPrefs.HasKey("LastLoginDay") == false )
			{
				AddVIPCubes();
				Debug.Log("No Vip record");
			}
			else
			{
				Debug.Log("With Vip record");
				Debug.Log("Last Login record : " + System.Convert.ToDateTime( PlayerPrefs.GetString("LastLoginDay")));
				Debug.Log("Today : " + System.DateTime.Today);
				if( System.DateTime.Compare( System.Convert.ToDateTime( PlayerPrefs.GetString("LastLoginDay")) , System.DateTime.Today ) < 0 )
				{
					Debug.Log("Get VIP Cubes");
					AddVIPCubes();
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the local count plus 10000 to the server without changing the local count, and stores
	/// today's date so later checks on the same day skip the award.
	/// </summary>
	void AddVIPCubes()
	{
        GlobalConfigObject.SetNumCubesToServer( GlobalConfigObject.GetNumCubes() + 10000 );
        Debug.Log("Add 10000 Cubes By VIP Function : " + GlobalConfigObject.GetNumCubes());
        PlayerPrefs.SetString( "LastLoginDay", System.DateTime.Today.ToString() );
        
	}
}
