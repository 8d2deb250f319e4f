// Tests of the front scenes: the main menu (and the iAPLogic menu), the Bezier path, the iTween
// samples, the testing scene and the retry button, driven through the player's scenes and input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Mode = GlobalConfigObject.GameMode;

namespace Tests
{
	public class FrontTests
	{
		static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
		{
			Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", got " + actual);
		}

		// Each button sets its mode and loads its scene, once the menu's fade is over.
		[Theory]
		[InlineData("MainMenu", "ShopBtn_Dummy")]
		[InlineData("IAPMenu", "linkCubeBtn_Dummy")]
		public void MenuButtonsSetTheModeAndLoadTheirScene(string menu, string shop)
		{
			Play.Start(menu);
			Play.Do("tap infinityBtn_Dummy", "wait 3");
			Assert.Equal(menu, Application.loadedLevelName);

			// The game holds the time scale at 0 until its countdown ends, so it comes last.
			var cases = new[] {
				("1MinBtn_Dummy", Mode.ONEMIN, "CubeShop"),
				("cubeWarBtn_Dummy", Mode.CUBEWAR, "CountrySelection"),
				("country", Mode.CUBEWAR, "CubeWarIntro"),
				(shop, Mode.LINK, "Store"),
				("infinityBtn_Dummy", Mode.INFINITY, "RocketQubeGame") };
			foreach (var (button, mode, scene) in cases)
			{
				Play.Do("load " + menu);
				GlobalConfigObject.SetGameMode(Mode.LINK);
				if (button == "country") PlayerPrefs.SetString("Country", "JP");
				Play.Do("wait 2", "tap " + (button == "country" ? "cubeWarBtn_Dummy" : button), "wait 2.5");
				Assert.Equal(scene, Application.loadedLevelName);
				Assert.Equal(mode, GlobalConfigObject.GetGameMode());
			}
		}

		// The walker follows the scene's Bezier path, left to right without turning back, to
		// its end (within the last frame's step of 8) and stops.
		[Fact]
		public void WalkerFollowsTheBezierPath()
		{
			Play.Start("Components");
			BezierWalker walker = Play.Get<BezierWalker>("BezierWalker");
			Play.Do("wait 0.5");
			Assert.True(walker.transform.position.y > 300, "on the first arc: " + walker.transform.position);
			for (int i = 0; i < 50; i++)
			{
				float x = walker.transform.position.x;
				Play.Do("wait 0.1");
				Assert.True(walker.transform.position.x >= x, "turned back at " + walker.transform.position);
			}
			Assert.False(walker.m_running);
			Near(new Vector3(240, 200, 0), walker.transform.position, 8f);
		}

		// The controller's points in each mode, in world space, asked for twice (the walker asks every step).
		[Fact]
		public void ControllerGivesWorldPointsInEachMode()
		{
			Play.Start("Components");
			BezierController controller = Play.Get<BezierController>("BezierController");
			controller.transform.position = new Vector3(100, 0, 0);
			Play.Do("wait 0.04");
			var offset = new Vector3(100, 0, 0);
			List<Vector3> local = controller.controlPoints.ToList();

			controller.m_mode = BezierInterpolationMode.Vertex;
			for (int call = 0; call < 2; call++)
			{
				List<Vector3> points = controller.GetPoints(2);
				Assert.Equal(local.Count, points.Count);
				for (int i = 0; i < local.Count; i++) Near(local[i] + offset, points[i]);
			}

			// Lerp: along the first leg of a group, then along the second.
			controller.m_mode = BezierInterpolationMode.Lerp;
			List<Vector3> lerp = controller.GetPoints(2);
			Assert.Equal(8, lerp.Count);
			Near(local[0] + offset, lerp[0]);
			Near((local[0] + local[1]) * 0.5f + offset, lerp[1]);
			Near(local[1] + offset, lerp[2]);
			Near((local[1] + local[2]) * 0.5f + offset, lerp[3]);

			// Bezier: each curve once, then the end of the last; a point past the last whole group is left out.
			controller.m_mode = BezierInterpolationMode.Bezier;
			List<Vector3> bezier = controller.GetPoints(2);
			Assert.Equal(5, bezier.Count);
			Near(local[0] + offset, bezier[0]);
			Near(local[0] * 0.25f + local[1] * 0.5f + local[2] * 0.25f + offset, bezier[1]);
			Near(local[3] + offset, bezier[2]);
			Near(local[5] + offset, bezier[4]);
			controller.controlPoints.Add(new Vector3(300, 300, 0));
			Assert.Equal(bezier, controller.GetPoints(2));
		}

		// The samples tween back and forth; the info label is drawn and its button opens the link.
		[Fact]
		public void ITweenSamplesPingPongAndInfoOpensTheLink()
		{
			Play.Start("Components");
			Transform move = Play.Find("MoveSample").transform, turn = Play.Find("RotateSample").transform;
			var xs = new List<float>();
			var ups = new List<Vector3>();
			for (int i = 0; i < 150; i++)
			{
				Play.Do("wait 0.02");
				xs.Add(move.position.x);
				ups.Add(turn.up);
			}
			// Frame i ends at 0.02 (i + 1) s. Move: 0.1 s delay, 1 s out by 2, 0.1 s, 1 s back.
			// Turn: 0.4 s delay, 1 s a quarter turn about x, 0.4 s, 1 s back.
			Assert.Equal(-148f, xs.Max(), 2);
			Assert.Equal(-150f, xs[112], 2);
			Near(new Vector3(0, 0, 1), ups[75]);
			Near(new Vector3(0, 1, 0), ups[145]);

			Play.Do("gui http://itween.pixelplacement.com");
			Assert.Contains(EngineHost.GuiLabels, l => l.StartsWith("iTween can spin"));
			Assert.Equal("http://itween.pixelplacement.com", Application.lastOpenedURL);
		}

		// The testing scene's button stores a daily pass that ends a day after it starts.
		[Fact]
		public void TestingSceneStoresAOneDayDailyPass()
		{
			Play.Start("TestingScene");
			Play.Do("wait 0.1", "gui ButDailyPass");
			DateTime start = Convert.ToDateTime(PlayerPrefs.GetString("DailyPassStart"));
			DateTime end = Convert.ToDateTime(PlayerPrefs.GetString("DailyPassEXP"));
			Assert.True(Math.Abs((DateTime.Now - start).TotalMinutes) < 1);
			Assert.Equal(TimeSpan.FromDays(1), end - start);
		}

		// The retry button ignores taps until enabled; then a tap reloads scene 0, even with time stopped.
		[Fact]
		public void RetryButtonOnceEnabledReloadsTheStart()
		{
			Play.Start("Components");
			Play.Do("wait 0.1", "tap TryAgainBtn", "wait 0.5");
			Assert.Equal("Components", Application.loadedLevelName);
			Assert.False(Play.Shown("tryagainFocus_ex2D"));

			Play.Get<TryAgainGUIInput>("TryAgainBtn").Enable();
			Time.timeScale = 0f;
			Play.Do("tap TryAgainBtn");
			Assert.True(Play.Shown("tryagainFocus_ex2D"));
			Play.Do("wait 0.5");
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
