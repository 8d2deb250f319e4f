// Tests of the online jobs (start-up, guest login, cloud save, Arcalet board, play statistics, friend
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

		/// <summary>A returning player before the first frame: an Arcalet account in the prefs and its data on the gateway.</summary>
		static string ReturningPlayer(Play.Server gw, string data)
		{
			var game = new ArcaletGame();
			Hashtable account = null;
			ArcaletSystem.ApplyNewUser(game, "", null, (code, answer, token) => account = (Hashtable)answer, null, true);
			game.EventDispatcher();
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

		// Job 1: the logo fades out and in, a new player gets an Arcalet account and the gateway's data, then the tutorial.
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
			string id = PlayerPrefs.GetString("SysAcc");
			Assert.StartsWith("u", id);
			Assert.NotEqual("", PlayerPrefs.GetString("SysPw"));
			Assert.Equal(GameServer.Gateway.DefaultData, Server.DLString);
		}

		// Job 17: login loads the saved data (then the main menu, as the tutorial is done); VIP adds 10000 cubes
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

		// Job 18: a score written to the Arcalet board is ranked among the others.
		[Fact]
		public void ArcaletBoard_WriteLoad_GivesBestAndGlobalRank()
		{
			using var gw = Play.Gateway();
			Play.Start("0", gw.Url);
			var rival = new ArcaletGame();
			Hashtable account = null;
			ArcaletSystem.ApplyNewUser(rival, "", null, (code, answer, token) => account = (Hashtable)answer, null, true);
			rival.EventDispatcher();
			rival = new ArcaletGame(account["userid"].ToString(), account["passwd"].ToString(), "", "", null);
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
