// Tests of the online boards (Facebook login, the Cube War and One-minute leaderboards, country
// selection, the Cube War intro) run from the player's scenes against the gateway server stand-in,
// and of the rules they rest on: the friend rank window and the highlighted, scrolled-to row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BoardTests : IDisposable
	{
		static readonly string[] Others = { "US", "JP", "FR", "DE", "GB", "IT", "ES", "BR", "MX" };
		readonly string facebook = Path.GetTempFileName();

		public void Dispose() { File.Delete(facebook); }

		static Dictionary<string, long> Week(Play.Server gw, int daysAgo)
		{
			var week = new Dictionary<string, long>();
			gw.Gateway.State.Weeks[GameServer.Gateway.DateCode(DateTime.UtcNow.AddDays(-daysAgo))] = week;
			return week;
		}

		// The signed-in Facebook account "Ann" (id 100) and friends: (id, name, installed).
		string SignIn(params (string id, string name, bool installed)[] friends)
		{
			File.WriteAllText(facebook, "{\"id\":\"100\",\"name\":\"Ann\",\"friends\":[" + string.Join(",", friends.Select(f =>
				"{\"id\":\"" + f.id + "\",\"name\":\"" + f.name + "\",\"installed\":" + (f.installed ? "true" : "false") + "}")) + "]}");
			return facebook;
		}

		static List<LeaderBoardContents> Rows() { return Play.Get<LeaderBoardLogic>("Main Camera").Contents; }

		// The Cube War board after a game that scored `score` for Canada (CA).
		static void CubeWarBoard(Play.Server gw, int score)
		{
			Play.Start("LeaderBoard", gw.Url);
			PlayerPrefs.SetString("Country", "CA");
			GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CUBEWAR);
			GlobalConfigObject.SetCurScore(score);
			Play.Do("wait 2");
		}

		// The One-minute board of Ann (signed in, best `score`) among friends who scored 1000, 900, ...
		void FriendBoard(Play.Server gw, int friends, int score)
		{
			var list = Enumerable.Range(1, friends).Select(i => ("20" + i, "F" + i, true)).ToList();
			list.Add(("300", "Nobody", false));
			for (int i = 1; i <= friends; i++)
				gw.Gateway.State.Accounts["facebook:20" + i] = new GameServer.Account { Best = { ["Friend"] = 1100 - 100 * i } };
			Play.Start("LeaderBoard", gw.Url, SignIn(list.ToArray()));
			GlobalConfigObject.SetSysAcc("facebook:100");
			GlobalConfigObject.SetFBName("Ann");
			GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.ONEMIN);
			GlobalConfigObject.SetBestScore(score);
			Play.Do("wait 3");
		}

		// Signed in to Facebook, the login screen makes the account facebook:<id> with the Facebook
		// name, adds the installed friends on the gateway, writes the friend score, gives 10000 cubes and
		// opens the leaderboard.
		[Fact]
		public void FacebookLogin_AccountFriendsScoreCubes_ThenLeaderBoard()
		{
			using var gw = Play.Gateway();
			Play.Start("FacebookLogin", gw.Url, SignIn(("200", "Bob", true), ("300", "Cid", false)));
			int cubes = GlobalConfigObject.GetNumCubes();
			Play.Do("wait 5");
			Assert.Equal("LeaderBoard", Application.loadedLevelName);
			Assert.Equal("facebook:100", GlobalConfigObject.GetSysAcc());
			Assert.Equal("Ann", GlobalConfigObject.GetFBName());
			GameServer.Account account = gw.Gateway.State.Accounts["facebook:100"];
			Assert.Equal(new[] { "facebook:200" }, account.Friends);
			Assert.True(account.Best.ContainsKey("Friend"));
			Assert.Equal(cubes + 10000, GlobalConfigObject.GetNumCubes());
			Assert.Contains("\"Cubes\":\"" + (cubes + 10000) + "\"", account.Data);
			Assert.Contains("\"Nickname\":\"Ann\"", account.Data);
		}

		// The score goes to the player's country; the countries are listed, the player's is
		// highlighted and scrolled to; OK goes to the menu, restart to the shop before the next game.
		[Fact]
		public void CubeWarBoard_ScoreByCountry_RankingHighlightedScrolledTo_OkAndRestart()
		{
			using var gw = Play.Gateway();
			Dictionary<string, long> week = Week(gw, 0);
			for (int i = 0; i < Others.Length; i++) week[Others[i]] = i < 4 ? 1000 - 100 * i : 900 - 100 * i;
			week["CA"] = 100;
			CubeWarBoard(gw, 500);
			Assert.Equal(600, week["CA"]);
			List<LeaderBoardContents> rows = Rows();
			Assert.Equal(10, rows.Count);
			LeaderBoardContents canada = rows[4];
			Assert.Equal(new[] { "5", "Canada", "600", "028", "LeaderBoard_on" },
				new[] { canada.rank_ex.text, canada.name_ex.text, canada.score_ex.text, canada.flag_ex.spriteName, canada.Main.spriteName });
			Assert.Equal(new[] { "LeaderBoard3", "LeaderBoard3", "LeaderBoard3", "LeaderBoard" }, rows.Take(4).Select(r => r.Main.spriteName));
			Assert.Equal(250, canada.transform.position.y, 1);
			Assert.True(Play.Shown("moreInfoUp") && Play.Shown("moreInfoDown"));

			Play.Do("tap LeaderBoard_OK", "wait 1.5");
			Assert.Equal(1, Application.loadedLevel);
			Play.Do("load LeaderBoard", "wait 2", "tap RestartBtn_LeaderBoard", "wait 1");
			Assert.Equal(2, Application.loadedLevel);
		}

		// The One-minute board lists the top three friends, then the window around the player.
		[Fact]
		public void OneMinuteBoard_TopThreeThenTheWindowAroundThePlayer()
		{
			using var gw = Play.Gateway();
			FriendBoard(gw, 5, 750);
			Assert.Equal(750, gw.Gateway.State.Accounts["facebook:100"].Best["Friend"]);
			Assert.Equal(new[] { "1 F1 1000", "2 F2 900", "3 F3 800", "4 Ann 750", "5 F4 700", "6 F5 600" },
				Rows().Select(r => r.rank_ex.text + " " + r.name_ex.text + " " + r.score_ex.text));
			Assert.Equal(new[] { "LeaderBoard3", "LeaderBoard3", "LeaderBoard3", "LeaderBoard_on", "LeaderBoard", "LeaderBoard" },
				Rows().Select(r => r.Main.spriteName));
		}

		// 155 rows, each with a two-letter code; a long name shows on two lines; cancel; drag to
		// scroll, pick, confirm: the country is saved, sent to the gateway and the Cube War intro loads.
		[Fact]
		public void CountrySelection_ListScrollPickCancelConfirm()
		{
			using var gw = Play.Gateway();
			Play.Start("CountrySelection", gw.Url);
			CountrySelectionLogic logic = Play.Get<CountrySelectionLogic>("Main Camera");
			CountrySelectionBoard board = Play.Get<CountrySelectionBoard>("CountrySelectionBoard");
			Play.Do("wait 2", "tap CountrySelectOKBtn", "wait 2");
			Assert.Equal(155, logic.Contents.Count);
			Assert.All(logic.CountryCode, c => Assert.Matches("^[A-Z]{2}$", c.Code));
			Assert.False(Play.Shown("JoinContent"));

			Play.Do("tap 4_Antigua;and Barbuda", "wait 0.1");
			Assert.True(Play.Shown("JoinContent"));
			Assert.Equal(new[] { "005", "Antigua", "and Barbuda" }, new[] { board.Flag.spriteName, board.Name.text, board.Name2.text });
			Assert.True(Play.Shown("CountrySelectionNoBtn") && board.Name2.renderer.enabled);
			Play.Do("tap CountrySelectionNoBtn", "wait 0.1");
			Assert.False(Play.Shown("JoinContent"));
			Assert.Equal("LeaderBoard2", logic.Contents[4].GetComponent<exSprite>().spriteName);

			Play.Do("drag 100", "wait 2");
			GameObject belize = logic.Contents[15];
			Assert.InRange(belize.transform.position.y, -400, 400);
			Play.Do("tap 15_Belize", "wait 0.1");
			Assert.Equal(new[] { "016", "Belize" }, new[] { board.Flag.spriteName, board.Name.text });
			Play.Do("tap CountrySelectionConfirm", "wait 1.5");
			Assert.Equal(11, Application.loadedLevel);
			Assert.Equal("BZ", PlayerPrefs.GetString("Country"));
			Assert.Equal("BZ", gw.Gateway.State.Accounts[GlobalConfigObject.GetSysAcc()].Country);
		}

		// The intro shows last week's champion country and its score and this week's top three;
		// OK goes on to the shop once a country is chosen.
		[Fact]
		public void CubeWarIntro_LastWeeksChampionAndTopThree_OkToTheShop()
		{
			using var gw = Play.Gateway();
			Dictionary<string, long> last = Week(gw, 7), now = Week(gw, 0);
			last["CA"] = 5000;
			last["JP"] = 9000;
			now["US"] = 300;
			now["AG"] = 200;
			now["FR"] = 100;
			now["DE"] = 50;
			Play.Start("CubeWarIntro", gw.Url);
			PlayerPrefs.SetString("Country", "CA");
			Play.Do("wait 2");
			CubeWarIntroLogic intro = Play.Get<CubeWarIntroLogic>("Main Camera");
			Assert.Equal(new[] { "Japan", "9000", "068" }, new[] { intro.ChampName.text, intro.ChampScore.text, intro.Flag.spriteName });
			Assert.Equal(new[] { "1 United States  300 149", "2 Antigua and Barbuda 200 005", "3 France  100 049" },
				intro.TopThree.Select(r => r.rank_ex.text + " " + r.name_ex.text + " " + r.nameT_ex.text + " " + r.score_ex.text + " " + r.flag_ex.spriteName));
			Assert.Equal(0, Play.Get<exSpriteFont>("LoadingText").topColor.a);

			Play.Do("tap cubeWarIntro_okBtn", "wait 1.5");
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(GlobalConfigObject.GameMode.CUBEWAR, GlobalConfigObject.GetGameMode());
		}

		// The friend window: after the top three come three rows from the window Backward 2 / Forward 2
		// around the player, shifted to hold the player and those after; two friends or fewer fill fewer rows.
		[Theory]
		[InlineData(5, 1, "1 2 3")]
		[InlineData(5, 5, "4 5 6")]
		[InlineData(5, 6, "4 5 6")]
		[InlineData(1, 2, "1 2 ")]
		public void FriendWindow_FollowsThePlayersRank(int friends, int rank, string window)
		{
			using var gw = Play.Gateway();
			FriendBoard(gw, friends, 1150 - 100 * rank);
			List<LeaderBoardContents> rows = Rows();
			List<GameObject> all = Play.Get<LeaderBoardLogic>("Main Camera").RankObjs;
			Assert.Equal(window, string.Join(" ", all.Skip(3).Select(r => r.GetComponent<LeaderBoardContents>().rank_ex.text)));
			Assert.All(rows, r => Assert.Equal(r.rank_ex.text == rank.ToString(), r.Main.spriteName.EndsWith("_on")));
		}

		// A second page of five whose window is not centred on the player: its last three rows are shown.
		[Theory]
		[InlineData(3)]
		[InlineData(4)]
		public void FriendWindow_PlayerNearTheEndOfAPageOfFive(int index)
		{
			using var gw = Play.Gateway();
			FriendBoard(gw, 5, 750);
			LeaderBoardLogic board = Play.Get<LeaderBoardLogic>("Main Camera");
			string page = "<Root><Player><Rank>" + (index + 3) + "</Rank>" + string.Concat(Enumerable.Range(0, 5).Select(i =>
				"<Data><No>" + (i + 3) + "</No><Username>facebook:" + (i == index ? "100" : "20" + (i + 1)) + "</Username><Score>" + (900 - 100 * i) + "</Score></Data>")) + "</Player></Root>";
			board.CurNodeString = page;
			board.CurNode = new XMLParser().Parse(page).GetNode("Root>0>Player>0");
			board.ListSecondPart();
			Assert.Equal("5 6 7", string.Join(" ", board.RankObjs.Skip(3).Select(r => r.GetComponent<LeaderBoardContents>().rank_ex.text)));
			Assert.Equal("Ann", board.RankObjs[index + 1].GetComponent<LeaderBoardContents>().name_ex.text);
		}

		// The player's country row is highlighted (gold in the top three) and scrolled into the six-row
		// view, which stops at the first and the last row; six rows or fewer do not scroll.
		[Theory]
		[InlineData(9, 2, "LeaderBoard3_on", 300)]
		[InlineData(9, 10, "LeaderBoard_on", -300)]
		[InlineData(3, 3, "LeaderBoard3_on", 150)]
		public void CountryRow_HighlightedAndScrolledIntoView(int others, int rank, string sprite, float y)
		{
			using var gw = Play.Gateway();
			Dictionary<string, long> week = Week(gw, 0);
			for (int i = 0; i < others; i++) week[Others[i]] = 1000 - 100 * i;
			CubeWarBoard(gw, 1150 - 100 * rank);
			List<LeaderBoardContents> rows = Rows();
			Assert.Equal(others + 1, rows.Count);
			Assert.Equal(new[] { "Canada", sprite }, new[] { rows[rank - 1].name_ex.text, rows[rank - 1].Main.spriteName });
			Assert.Single(rows, r => r.Main.spriteName.EndsWith("_on"));
			Assert.Equal(y, rows[rank - 1].transform.position.y, 1);
			Assert.Equal(others + 1 > 6, Play.Shown("moreInfoUp") || Play.Shown("moreInfoDown"));
		}
	}
}
