/*
 * Fills and positions one leaderboard row. SetData shows a player's rank, name and score and
 * requests their avatar. SetGlobalData shows a country row with a flag and sets the row's base
 * height from its rank. Update places the row at startY shifted by the StandardY value of the
 * LeaderBoardLogic found on the main camera in Start, while SetGold and SetHighLight swap the
 * row's background sprite.
 */
using UnityEngine;


public class LeaderBoardContents : MonoBehaviour
{

   

    private LeaderBoardLogic LBL;

    public exSprite flag_ex ;
    public exSpriteFont rank_ex;

    public exSpriteFont name_ex;

    public exSpriteFont nameT_ex;

    public exSpriteFont score_ex;

    public exSprite tex_ex;

    public exSprite Main;

    public GameObject avatarPlane;

    public float startY;
    public float m_PosY;
    [System.Serializable]
    public class LeaderBoardData
    {

        public string Rank = "0";
        public string Name = "Tester";
        public string Score = "65535";

        public UnityEngine.Texture Tex ;

        public string userName ;

    }

    public LeaderBoardData m_Data;

    private static KtServer m_ktServerMgr;
    // Use this for initialization
    void Start() 
    {
        LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
        m_ktServerMgr = GameObject.Find("ktServerMgr_Dummy").GetComponent<KtServer>();
    }
    // Update is called once per frame
    void Update()
    {
        // Rows are not repositioned in the cube-mode scene or in one-minute mode.
        if (Application.loadedLevel != BasicGameLogic.CUBEMODE_SCENE &&
            GlobalConfigObject.GetGameMode() != GlobalConfigObject.GameMode.ONEMIN)
        {
            m_PosY = startY - LBL.StandardY ;
            transform.position = new Vector3(transform.position.x, m_PosY, transform.position.z);
        }
    }

    public exAtlas FlagAtlas;

    public string CurTextureName = "LeaderBoard";

    public void SetData(string R, string N, string S,string Username) 
    {
        m_Data.Rank = R;
        m_Data.Name = N;
        m_Data.Score = S;
        m_Data.userName = Username;

        //Update the UIs
        rank_ex.text = m_Data.Rank;
        name_ex.text = m_Data.Name;

        score_ex.text = m_Data.Score;

        // Username must contain a colon: the part after the first colon is passed as the user id,
        // and the avatar is applied only if a texture comes back.
        string[] strSplit = m_Data.userName.Split(':');
        Facebook.instance.fetchProfileImageForUserId(strSplit[1], (tex) =>
        {
			if(tex != null)
            	avatarPlane.renderer.material.mainTexture = tex ;
        });
    }

    public void SetGold()
    {
        Main.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName("LeaderBoard3"));
        // Remembered so that SetHighLight later picks "LeaderBoard3_on".
        CurTextureName = "LeaderBoard3" ;
    }

    public void SetHighLight()
    {
        Main.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName(CurTextureName + "_on"));        
    }

    private KtServer KTServer;
    public void SetGlobalData(string R, string N, string S,string spriteName)
    {
        m_Data.Rank = R;
        m_Data.Name = N;
        m_Data.Score = S;

        //Update the UIs
        rank_ex.text = m_Data.Rank;
        name_ex.text = m_Data.Name;

        // The listed long country names are split over name_ex and nameT_ex; any other name leaves
        // nameT_ex unchanged.
        if (N == "Antigua and Barbuda") {
            name_ex.text = "Antigua";
            nameT_ex.text = "and Barbuda";
        } else if (N == "Dominican Republic") {
            name_ex.text = "Dominican";
            nameT_ex.text = "Republic";
        } else if (N == "Sao Tome and Principe") {
            name_ex.text = "Sao Tome";
            nameT_ex.text = "and Principe";
        } else if (N == "St. Vincentand The Grenadines") {
            name_ex.text = "St. Vincentand";
            nameT_ex.text = "The Grenadines";
        } else if (N == "Trinidad and Tobago") {
            name_ex.text = "Trinidad";
            nameT_ex.text = "and Tobago";
        } else if (N == "United Arab Emirates") {
            name_ex.text = "United ";
            nameT_ex.text = "Arab Emirates";
        }
        flag_ex.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName(spriteName));

        score_ex.text = m_Data.Score;

        // Rows are 150 units apart, so rank "3" gives startY -450. Rank must be an integer string,
        // or int.Parse throws.
        startY = int.Parse(m_Data.Rank) * -150;

    }
}
