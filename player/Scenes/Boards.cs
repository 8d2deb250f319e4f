// Scenes: LeaderBoard (5), CountrySelection (7), FacebookLogin (8), CubeWarIntro (11): the online boards.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		// The flag atlas the boards ask by name: "000" (a code no list knows) and "001".."155" (a
		// country's place in the lists), then the board sprites named.
		static exAtlas FlagAtlas(params string[] more)
		{
			return new exAtlas(Enumerable.Range(0, 156).Select(i => i.ToString("000")).Concat(more).ToArray());
		}

		static T BoardUnder<T>(T c, GameObject parent) where T : Component
		{
			c.transform.parent = parent.transform;
			return c;
		}

		// A sprite or font that starts hidden: its component and its renderer off, as the scene saved it.
		static T BoardHidden<T>(T plane) where T : exPlane
		{
			plane.enabled = false;
			plane.renderer.enabled = false;
			return plane;
		}

		static exSprite BoardSprite(string name, float x, float y, float z, GameObject parent = null, string sprite = null)
		{
			exSprite s = Stage.Sprite(name, x, y, z, sprite).GetComponent<exSprite>();
			return parent == null ? s : BoardUnder(s, parent);
		}

		static exSpriteFont BoardFont(string name, float x, float y, float z, GameObject parent, string text = "")
		{
			return BoardUnder(Stage.Font(name, x, y, z, text), parent);
		}

		// The loading plane with its text, drawn over the board until the ranking is listed.
		static LoadingPlane BoardLoading()
		{
			exSprite plane = BoardSprite("LoadingPlane", 0, 0, -20);
			LoadingPlane loading = plane.gameObject.AddComponent<LoadingPlane>();
			loading.Plane = plane;
			loading.LoadingText = BoardFont("LoadingText", 0, 0, -21, plane.gameObject, "Loading...");
			return loading;
		}

		// A button drawn with its own sprite, with its pressed sprite "<name>_ON" as a child.
		static T BoardButton<T>(string name, float x, float y, float z, GameObject parent, out exSprite on) where T : MonoBehaviour
		{
			T button = Stage.Button<T>(name, x, y, 200, 90, null, z);
			button.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Stage.Mat(name);
			button.gameObject.AddComponent<exSprite>().spriteName = name;
			on = BoardHidden(BoardSprite(name + "_ON", x, y, z - 0.1f, button.gameObject));
			if (parent != null) BoardUnder(button.transform, parent);
			return button;
		}

		// A ranking row: rank, score, and a friend's avatar and name or a country's flag and name on one or two
		// lines; on its background "Main" where the board marks gold and highlighted rows.
		static LeaderBoardContents RankRow(string name, float y, exAtlas atlas, bool country, bool background)
		{
			GameObject row = background ? Stage.Sprite(name, 0, y, 1, "LeaderBoard") : Stage.Obj(name, 0, y, 1);
			LeaderBoardContents c = row.AddComponent<LeaderBoardContents>();
			c.m_Data = new LeaderBoardContents.LeaderBoardData();
			c.FlagAtlas = atlas;
			if (background) c.Main = row.GetComponent<exSprite>();
			c.rank_ex = BoardFont("Rank", -260, y, 0.5f, row);
			if (country) c.flag_ex = BoardSprite("Flag", -170, y, 0.5f, row, "000");
			else c.avatarPlane = BoardUnder(Stage.Plane("Avatar", -170, y, 0.5f, "avatar").transform, row).gameObject;
			c.name_ex = BoardFont("Name", 0, country ? y + 20 : y, 0.5f, row);
			if (country) c.nameT_ex = BoardFont("Name2", 0, y - 20, 0.5f, row);
			c.score_ex = BoardFont("Score", 230, y, 0.5f, row);
			return c;
		}

		// The score board: friends (One-minute) or countries (Cube War), six rows from y 450 down.
		static void LeaderBoard()
		{
			Camera cam = Stage.Camera();
			AudioClip press = Stage.Clip("press");
			exAtlas atlas = FlagAtlas("LeaderBoard", "LeaderBoard_on", "LeaderBoard3", "LeaderBoard3_on");
			LeaderBoardLogic logic = cam.gameObject.AddComponent<LeaderBoardLogic>();
			logic.RankingObj = EngineHost.Prefab(RankRow("RankingObj", 0, atlas, false, true).gameObject);
			logic.GlobalRankingObj = EngineHost.Prefab(RankRow("GlobalRankingObj", 0, atlas, true, true).gameObject);
			logic.RankObjs = new List<GameObject>();
			logic.Contents = new List<LeaderBoardContents>();
			logic.FriendsData = new List<LeaderBoardLogic.FriendData>();
			logic.CountryCode = new List<LeaderBoardLogic.CountryData>();
			// Row n sits at -150 n - StandardY: the first row stops at 450, the last at -300.
			logic.Rank1Limit = 450;
			logic.Rank1Target = -600;
			logic.RankLimit = -300;
			logic.RankTarget = 300;
			logic.moreInfoUp = BoardSprite("moreInfoUp", 280, 470, 0);
			logic.moreInfoDown = BoardSprite("moreInfoDown", 280, -370, 0);
			logic.LoadP = BoardLoading();

			Stage.Sprite("OK_btn_Off", -150, -420, -1);
			Stage.Sprite("OK_btn_On", -150, -420, -1);
			Stage.Button<LeaderBoard_OK>("LeaderBoard_OK", -150, -420, 200, 90, cam, -1).pressSFX = press;
			Stage.Sprite("restartOff_ex2D", 150, -420, -1);
			Stage.Sprite("restartOn_ex2D", 150, -420, -1);
			Stage.Button<RestartBtn_LeaderBoard>("RestartBtn_LeaderBoard", 150, -420, 200, 90, cam, -1).pressSFX = press;
		}

		// The country list: the join board with its OK button, then 155 rows to pick from and the
		// board again to confirm the pick.
		static void CountrySelection()
		{
			Camera cam = Stage.Camera();
			AudioClip press = Stage.Clip("press");
			exAtlas atlas = FlagAtlas("LeaderBoard2", "LeaderBoard2_On", "Text_JoinCubeWar", "Text_JoinCubeWar_JP", "Text_CountryConfirm", "Text_CountryConfirm_JP");
			CountrySelectionLogic logic = cam.gameObject.AddComponent<CountrySelectionLogic>();
			logic.FlagAtlas = atlas;
			logic.BGM = Stage.Clip("countryBGM");
			logic.Contents = new List<GameObject>();
			logic.CountryCode = new List<CountrySelectionLogic.CountryData>();
			// Row n sits at StandardY - 150 n: the first row stops at 450, the last at -450.
			logic.Rank1Limit = 450;
			logic.Rank1Target = 600;
			logic.RankLimit = -450;
			logic.RankTarget = -450;
			logic.moreInfoUp = BoardSprite("moreInfoUp", 280, 470, -1);
			logic.moreInfoDown = BoardSprite("moreInfoDown", 280, -470, -1);

			// The row prefab, below the screen until its first Update places it.
			GameObject row = Stage.Sprite("CountryObj", 0, -1000, 1, "LeaderBoard2");
			row.AddComponent<BoxCollider>().size = new Vector3(600, 140, 1);
			CountrySelectionObj obj = row.AddComponent<CountrySelectionObj>();
			obj.m_Data = new CountrySelectionObj.LeaderBoardData();
			obj.FlagAtlas = atlas;
			obj.pressSound = press;
			obj.ex = row.GetComponent<exSprite>();
			obj.tex_ex = BoardSprite("Flag", -200, -1000, 0.5f, row, "000");
			obj.name_ex = BoardFont("Name", 20, -1000, 0.5f, row);
			obj.nameT_ex = BoardFont("Name2", 20, -1040, 0.5f, row);
			logic.CountryObj = EngineHost.Prefab(row);

			// The board: first "join Cube War" with OK, then the picked country with yes and no.
			GameObject join = Stage.Obj("CountrySelectionBoard", 0, 125, -5.5f);
			CountrySelectionBoard board = join.AddComponent<CountrySelectionBoard>();
			board.FlagAtlas = atlas;
			board.JoinTitle = BoardSprite("JoinTitle", 0, 375, -6, join);
			board.Content = BoardSprite("Content", 0, 175, -6, join, "Text_JoinCubeWar");
			board.JoinContent = BoardHidden(BoardSprite("JoinContent", 0, 275, -6, join, "Text_CountryConfirm"));
			board.Flag = BoardHidden(BoardSprite("Flag", -150, 125, -6, join, "000"));
			board.Name = BoardHidden(BoardFont("Name", 50, 145, -6, join));
			board.Name2 = BoardHidden(BoardFont("Name2", 50, 105, -6, join));
			exSprite on;
			CountrySelectOKBtn ok = BoardButton<CountrySelectOKBtn>("CountrySelectOKBtn", 0, -75, -6, join, out on);
			ok.CSL = logic; ok.ON = on; ok.pressSound = press;
			// The engine sets no order between the two buttons; here no looks at each release first.
			CountrySelectionNoBtn no = BoardButton<CountrySelectionNoBtn>("CountrySelectionNoBtn", 120, -75, -6, join, out on);
			no.CSL = logic; no.ON = on; no.pressSound = press;
			CountrySelectionConfirm yes = BoardButton<CountrySelectionConfirm>("CountrySelectionConfirm", -120, -75, -6, join, out on);
			yes.CSL = logic; yes.ON = on; yes.pressSound = press;
			yes.oppo = no; no.oppo = yes;
			yes.gameObject.SetActive(false);
			no.gameObject.SetActive(false);
			board.ConBtn = yes;
			board.NoBtn = no;
			logic.Join = join;
			logic.Confirmation = board;
			logic.UI_Content = board.Content.gameObject;
			logic.UI_ConfirmContent = board.JoinContent.gameObject;
		}

		// Scene 11: last week's champion country and this week's top three; OK to the shop or the country list.
		static void CubeWarIntro()
		{
			Camera cam = Stage.Camera();
			exAtlas atlas = FlagAtlas();
			CubeWarIntroLogic logic = cam.gameObject.AddComponent<CubeWarIntroLogic>();
			logic.LB = GameObject.Find("ktServerMgr_Dummy").GetComponent<LeaderBoardCS>();
			logic.FlagAtlas = atlas;
			logic.CountryCode = new List<CubeWarIntroLogic.CountryData>();
			GameObject champ = Stage.Obj("LastWeekChamp", 100, 300, 0);
			logic.LastWeekChamp = champ;
			logic.Flag = BoardSprite("ChampFlag", -100, 300, -1, champ, "000");
			logic.ChampName = BoardFont("ChampName", 0, 280, -1, champ);
			logic.ChampName2 = BoardFont("ChampName2", 0, 220, -1, champ);
			logic.ChampScore = BoardFont("ChampScore", 0, 150, -1, champ);
			logic.TopThree = new List<LeaderBoardContents>();
			for (int i = 0; i < 3; i++) logic.TopThree.Add(RankRow("TopThree" + (i + 1), -150 * i, atlas, true, false));
			logic.LoadP = BoardLoading();

			Stage.Sprite("OK_btn_Off", 0, -400, -1);
			Stage.Sprite("OK_btn_On", 0, -400, -1);
			Stage.Button<CubeWarIntro_OkBtn>("cubeWarIntro_okBtn", 0, -400, 200, 90, cam, -1).pressSFX = Stage.Clip("press");
		}

		// Facebook sign-in: the login button and the quit button as "no".
		static void FacebookLogin()
		{
			Camera cam = Stage.Camera();
			AudioClip press = Stage.Clip("press");
			FacebookLoginLogic logic = cam.gameObject.AddComponent<FacebookLoginLogic>();
			logic.Content = BoardSprite("Content", 0, 200, 0, null, "Text_FBLogin");
			logic.ContentJP = BoardHidden(BoardSprite("ContentJP", 0, 200, 0, null, "Text_FBLogin_JP"));
			LoadingPlane loading = BoardLoading();

			Stage.Sprite("LoginFBOff_ex2D", 0, -150, -1);
			Stage.Sprite("LoginFBOn_ex2D", 0, -150, -1);
			LoginFBBtn login = Stage.Button<LoginFBBtn>("LoginFBBtn_Dummy", 0, -150, 300, 100, cam, -1);
			login.FLL = logic;
			login.LoadP = loading;
			login.pressSFX = press;
			Stage.Sprite("quitOff_ex2D", 0, -300, -1);
			Stage.Sprite("quitOn_ex2D", 0, -300, -1);
			Stage.Button<QuitBtn>("noBtn_Dummy", 0, -300, 300, 100, cam, -1).BacktoTitleSFX = press;
		}
	}
}
