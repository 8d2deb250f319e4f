// Tests of the online parts (start-up, guest login, cloud save, Arcalet board, play statistics, friend
// sync) run from the player's scenes against the gateway server stand-in, and of the rules they rest on.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OnlineTests
	{
		static KtServer Server { get { return Play.Get<KtServer>("ktServerMgr_Dummy"); } }

		/// <summary>Runs the action; answers the errors and exceptions the engine logged meanwhile.</summary>
		static string Errors(Action action)
		{
			TextWriter old = Console.Error;
			var log = new StringWriter();
			Console.SetError(log);
			try { action(); }
			finally { Console.SetError(old); }
			return string.Join("\n", log.ToString().Split('\n').Where(l => l.StartsWith("Error") || l.StartsWith("Exception")));
		}

		/// <summary>A new Arcalet account: its "userid" and "passwd".</summary>
		static Hashtable ArcaletAccount()
		{
			var game = new ArcaletGame();
			Hashtable account = null;
			ArcaletSystem.ApplyNewUser(game, "", null, (code, answer, token) => account = (Hashtable)answer, null, true);
			game.EventDispatcher();
			return account;
		}

		/// <summary>A returning player before the first frame: an Arcalet account in the prefs and its data on the gateway.</summary>
		static string ReturningPlayer(Play.Server gw, string data)
		{
			Hashtable account = ArcaletAccount();
			string id = account["userid"].ToString();
			PlayerPrefs.SetString("SysAcc", id);
			PlayerPrefs.SetString("SysPw", account["passwd"].ToString());
			gw.Gateway.State.Accounts[id] = new GameServer.Account { Data = data };
			return id;
		}

		static string Saved(Play.Server gw, string id, string field)
		{
			return JsonDocument.Parse(gw.Gateway.State.Accounts[id].Data).RootElement.GetProperty(field).GetString();
		}

		// The logo fades out and in, a new player gets an Arcalet account and the gateway's data, then the tutorial.
		[Fact]
		public void StartUp_NewPlayer_GetsAccountAndData_ThenTutorial()
		{
			using var gw = Play.Gateway();
			string errors = Errors(() =>
			{
				Play.Start("0", gw.Url);
				Play.Do("wait 0.5");
				Assert.InRange(Play.Get<GUITexture>("fade").color.a, 0.3f, 0.7f);
				Play.Do("wait 1");
				Assert.False(Play.Shown("fade"));
				Play.Do("wait 2");
			});
			Assert.Equal("", errors);
			Assert.Equal("Tutorial", Application.loadedLevelName);
			var saved = new ArcaletGame(PlayerPrefs.GetString("SysAcc"), PlayerPrefs.GetString("SysPw"), "", "", null);
			int launched = -1;
			saved.onCompletion += (code, game) => launched = code;
			saved.STALaunch();
			saved.EventDispatcher();
			Assert.Equal(ArcaletGame.Ok, launched);
			Assert.Equal(GameServer.Gateway.DefaultData, Server.DLString);
		}

		// On the login screen, play logs in (the gateway's data is loaded) and opens the main menu.
		[Fact]
		public void GuestLogin_TapPlay_LoadsData_MainMenu()
		{
			using var gw = Play.Gateway();
			Play.Start("Login", gw.Url);
			gw.Gateway.State.Accounts[GlobalConfigObject.GetSysAcc()] = new GameServer.Account { Data = GameServer.Gateway.DefaultData.Replace("\"Cubes\":\"\"", "\"Cubes\":\"500\"") };
			string errors = Errors(() => Play.Do("wait 2", "tap LoginPlayBtn_Dummy", "wait 3"));
			Assert.Equal("", errors);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(500, GlobalConfigObject.GetNumCubes());
		}

		// Login loads the saved data (then the main menu, as the tutorial is done); VIP adds 10000 cubes
		// once a day and the change is saved to the gateway.
		[Fact]
		public void CloudSave_LoginLoadsData_VipCubesOnceADay_Saved()
		{
			using var gw = Play.Gateway();
			Play.Start("0", gw.Url);
			PlayerPrefs.SetInt("EndTutor", 1);
			string id = ReturningPlayer(gw, "{\"Nickname\":\"Ann\",\"IAPCubeDouble\":\"1\",\"IAPDailyPassEndTime\":\"1/1/0002 12:00:00 AM\",\"IAPVIP\":\"1\",\"Cubes\":\"300\"}");
			string errors = Errors(() => Play.Do("wait 7"));
			Assert.Equal("", errors);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(1, GlobalConfigObject.GetCubeDouble());
			Assert.Equal(10300, GlobalConfigObject.GetNumCubes());
			Assert.Equal("10300", Saved(gw, id, "Cubes"));
			Assert.Equal("1", Saved(gw, id, "IAPVIP"));

			Server.Login();
			Play.Do("wait 4");
			Assert.Equal(10300, GlobalConfigObject.GetNumCubes());
		}

		// A score written to the Arcalet board is ranked among the others.
		[Fact]
		public void ArcaletBoard_WriteLoad_GivesBestAndGlobalRank()
		{
			using var gw = Play.Gateway();
			Play.Start("0", gw.Url);
			Hashtable account = ArcaletAccount();
			var rival = new ArcaletGame(account["userid"].ToString(), account["passwd"].ToString(), "", "", null);
			rival.STALaunch();
			ArcaletScore.CommitLeaderBoard(rival, "LEADERBOARD_GUID_PLACEHOLDER", 0, "900", (code, token) => { }, null);
			Play.Do("wait 3");
			arcaletLogin board = Play.Get<arcaletLogin>("ktServerMgr_Dummy");

			board.WriteLeaderBoard(500);
			Play.Do("wait 0.1");
			Assert.True(board.IsLeaderBoardWrited());
			board.LoadLeaderBoard();
			Assert.Equal("-", board.GetBestRankStr());
			Play.Do("wait 0.1");
			Assert.True(board.IsLeaderBoardLoaded());
			Assert.Equal("2", board.GetBestRankStr());
			Assert.Equal("2", board.GetGlobalRankStr());
		}

		// A Cube War game with a bought special cube; the score button's board sends the games per mode,
		// special cubes used and blocks got with the record.
		[Fact]
		public void PlayStatistics_SentWithTheRecord()
		{
			using var gw = Play.Gateway();
			Play.Start("2", gw.Url);
			GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.CUBEWAR);
			GlobalConfigObject.SetNumCubes(5000);
			PlayerPrefs.SetString("Country", "TW");
			Play.Do("load 2", "wait 2", "tap explosionCubeBtn_Dummy", "wait 1", "tap playBtn_Dummy", "wait 4");
			for (int i = 0; i < 200 && !Play.Shown("scoreOff_ex2D"); i++)
			{
				QubeObject group = EngineHost.Objects.Select(g => g.GetComponent<QubeObject>())
					.FirstOrDefault(q => q != null && q.GetStatus() == QubeObject.QubeStatus.IDLE && q.QuickCheckNeighborhood());
				if (group != null) Play.Do(FormattableString.Invariant($"tapat {group.transform.position.x} {group.transform.position.y}"));
				Play.Do("wait 0.5");
			}
			Play.Do("tap scoreBtn_Dummy", "wait 3");
			Assert.Equal("LeaderBoard", Application.loadedLevelName);
			GameServer.Account stored = gw.Gateway.State.Accounts[GlobalConfigObject.GetSysAcc()];
			Assert.Equal("0,0,1", stored.Games);
			Assert.Equal("1,0,0,0,0", stored.Item);
			Assert.NotEqual("0", stored.Blocks);
			Assert.Equal(GlobalConfigObject.GetCubesGot(), stored.Blocks);
		}

		// A Facebook account in a One-minute game sends its friends who have the game; the debug panel's
		// buttons show the reply, send again, log out of Facebook and delete the prefs.
		[Fact]
		public void FriendSync_OneMinuteGame_SendsFriends_DebugPanelWorks()
		{
			using var gw = Play.Gateway();
			string facebook = Path.GetTempFileName();
			const string account = "{\"id\":\"100\",\"name\":\"Ann\",\"friends\":[{\"id\":\"200\",\"name\":\"Bob\",\"installed\":true},{\"id\":\"300\",\"name\":\"Cy\"}]}";
			File.WriteAllText(facebook, account);
			try
			{
				Play.Start("3", gw.Url, facebook);
				Server.CheckFBAccountExistance("100");
				GlobalConfigObject.SetGameMode(GlobalConfigObject.GameMode.ONEMIN);
				Play.Do("wait 0.1");
				Assert.Equal(new[] { "facebook:200" }, gw.Gateway.State.Accounts["facebook:100"].Friends);

				File.WriteAllText(facebook, account.Replace("\"Cy\"", "\"Cy\",\"installed\":true"));
				Play.Do("gui FB Func");
				Assert.Contains(EngineHost.GuiLabels, l => l.Contains("200:::::Bob"));
				Play.Do("gui Get Friends Playing", "wait 0.1");
				Assert.Equal(new[] { "facebook:200", "facebook:300" }, gw.Gateway.State.Accounts["facebook:100"].Friends);
				Play.Do("gui Logout");
				Assert.False(FacebookCombo.isSessionValid());
				Play.Do("gui DelAllKey");
				Assert.False(PlayerPrefs.HasKey("SysAcc"));
			}
			finally { File.Delete(facebook); }
		}

		// Rule: each request carries the step of the last key the gateway answered, and the reply's key is kept.
		[Fact]
		public void SecurityKey_RequestCarriesNextKey_ReplyKeyKept()
		{
			using var gw = Play.Gateway();
			Play.Start("0", gw.Url);
			GlobalConfigObject.SetSecurityKey((ushort)1000);
			ushort sent = GameServer.Gateway.NextKey(1000);
			Server.StartCoroutine(Server.GetCountryCode());
			Play.Do("wait 0.1");
			Assert.Contains("<SK>" + GameServer.Gateway.NextKey(sent) + "</SK>", Server.DLString);
			Assert.Equal(GameServer.Gateway.NextKey(GameServer.Gateway.NextKey(sent)).ToString(), GlobalConfigObject.GetNextKey());
		}

		// Rule: a gateway reply read through XMLNode paths; text that is not XML gives an empty node.
		[Fact]
		public void XmlReply_ReadThroughPaths_NotXmlGivesEmptyNode()
		{
			var parser = new XMLParser();
			XMLNode reply = parser.Parse("<Root><Player><Rank>2</Rank><Data><No>1</No><Username>a</Username><Score>90</Score></Data>" +
				"<Data><No>2</No><Username>b</Username><Score>40</Score></Data><SK>517</SK></Player></Root>");
			Assert.Equal("517", reply.GetValue("Root>0>Player>0>SK>0>_text"));
			XMLNode player = reply.GetNode("Root>0>Player>0");
			Assert.Equal(2, player.GetNodeList("Data").Count);
			Assert.Equal("40", player.GetValue("Data>1>Score>0>_text"));
			Assert.Null(player.GetValue("Weekly>0>Datecode>0>_text"));

			XMLNode empty = parser.Parse("<html><body>502 Bad Gateway");
			Assert.Empty(empty);
			Assert.Null(empty.GetValue("Root>0>Player>0>SK>0>_text"));
		}

		// Rule: a gateway that answers something other than XML leaves the key alone and the start-up goes on.
		[Fact]
		public void NotXmlReply_KeyKept_StartUpGoesOn()
		{
			var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			using var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext c = listener.GetContext();
						byte[] body = System.Text.Encoding.UTF8.GetBytes("Server busy, try later");
						c.Response.OutputStream.Write(body, 0, body.Length);
						c.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();

			Play.Start("0", url);
			GlobalConfigObject.SetSecurityKey((ushort)1000);
			Play.Do("wait 4");
			Assert.Equal("Server busy, try later", Server.DLString);
			Assert.Equal("Tutorial", Application.loadedLevelName);
			Assert.Equal(GameServer.Gateway.NextKey(GameServer.Gateway.NextKey(1000)).ToString(), GlobalConfigObject.GetNextKey());
		}
	}
}
