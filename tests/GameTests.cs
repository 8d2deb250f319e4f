// The game (scene 3: Infinity, One-minute and Cube War games, pause menu, special blocks, score
// button) and the rules they rest on, played through the player's scenes and input:
// the tests pick blocks to tap by looking at the board, as a player does.
using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Status = QubeObject.QubeStatus;

namespace Tests
{
	public class GameTests
	{
		static QubeObject Cell(int x, int y) { return BasicGameLogic.GetQubeByIndex(x, y); }

		static QubeObject[] Board()
		{
			return Enumerable.Range(0, 9).SelectMany(x => Enumerable.Range(0, 14).Select(y => Cell(x, y))).Where(q => q).ToArray();
		}

		static bool Normal(QubeObject q) { return q.GetQubeID() < BasicGameLogic.TYPES_OF_NORMAL_QUBE; }

		static bool Idle(QubeObject q) { return q && q.GetStatus() == Status.IDLE; }

		static int Count(string name) { return EngineHost.Objects.Count(g => g.name == name); }

		static string Text(string name) { return Play.Get<exSpriteFont>(name).text; }

		static void Tap(QubeObject q) { Play.Do(FormattableString.Invariant($"tapat {q.transform.position.x} {q.transform.position.y}")); }

		static void Wait(float seconds) { Play.Do(FormattableString.Invariant($"wait {seconds}")); }

		// The lowest resting block of a group (with an idle neighbour of its colour), away from
		// special blocks' columns, as a player picks one; or null.
		static QubeObject Group()
		{
			var spared = Board().Where(q => !Normal(q)).Select(q => q.m_qubeTableInfo.x_idx).ToList();
			for (int y = 13; y >= 0; y--)
				for (int x = 0; x < 9; x++)
					if (!spared.Contains(x) && Idle(Cell(x, y)) && Normal(Cell(x, y)) && Cell(x, y).QuickCheckNeighborhood()) return Cell(x, y);
			return null;
		}

		// Plays: taps a group every `gap` seconds until the time is up, the game ends or `until` holds.
		// Each block in the grid keeps its own cell, falling blocks too (a block knowing another
		// cell would empty that one when it goes).
		static void Bot(float seconds, Func<bool> until = null, float gap = 0.3f)
		{
			for (float t = 0; t < seconds && !BasicGameLogic.IsGameOver() && !(until?.Invoke() ?? false); t += gap)
			{
				QubeObject q = Group();
				if (q) Tap(q);
				Wait(gap);
				Assert.All(Board(), b => Assert.Equal(b, Cell(b.m_qubeTableInfo.x_idx, b.m_qubeTableInfo.y_idx)));
			}
		}

		// Waits out the fade and the countdown.
		static void Countdown()
		{
			for (int i = 0; i < 40 && !BasicGameLogic.IsGameReady(); i++) Wait(0.25f);
			Assert.True(BasicGameLogic.IsGameReady());
		}

		// The game opened from the main menu: a mode button, the Cube War intro (country already
		// chosen), the cube shop with a special cube bought if named, play, the countdown.
		static void FromMenu(Play.Server gw, string mode, string cube = null)
		{
			Play.Start("1", gw.Url);
			GlobalConfigObject.SetNumCubes(10000);
			PlayerPrefs.SetString("Country", "TW");
			Play.Do("wait 2", "tap " + mode, "wait 3");
			if (mode == "cubeWarBtn_Dummy") Play.Do("tap cubeWarIntro_okBtn", "wait 3");
			if (cube != null) Play.Do("tap " + cube);
			Play.Do("tap playBtn_Dummy", "wait 3");
			Assert.Equal("RocketQubeGame", Application.loadedLevelName);
			Countdown();
		}

		// The speed of a block falling from the top, over 0.1 s.
		static float DropSpeed()
		{
			QubeObject q = null;
			for (int i = 0; i < 50 && !q; i++)
			{
				q = Board().FirstOrDefault(b => b.GetStatus() == Status.DROP && b.transform.position.y > 450);
				if (!q) Wait(0.02f);
			}
			float y = q.transform.position.y;
			Wait(0.1f);
			return (y - q.transform.position.y) / 0.1f;
		}

		// Waits (unscaled) until the condition holds, at most the given seconds.
		static void Until(Func<bool> condition, float seconds)
		{
			for (float t = 0; t < seconds && !condition(); t += 0.5f) Wait(0.5f);
			Assert.True(condition());
		}

		[Fact]
		public void InfinityGameCollectsAGroupLaunchesItsBlockAndEndsWhenAColumnIsFull()
		{
			using var gw = Play.Gateway();
			Play.Start("3", gw.Url);
			Wait(1.5f);
			Assert.True(Play.Shown("countdown_03_ex2D") && Play.Shown("messageMask_ex2D"));
			Countdown();
			Assert.False(Play.Shown("messageMask_ex2D"));
			Assert.Equal("WAVE 1", Text("rocketHighHint_ex2D"));
			Wait(8);

			QubeObject tapped = Group();
			Tap(tapped);
			int collected = Board().Count(q => q.GetStatus() == Status.COLLECTING);
			Assert.True(collected >= 1);
			Assert.Equal(Status.LOADINGPOWER, tapped.GetStatus());
			Wait(0.2f);
			Assert.Equal(collected, Count("qubeEnergy(Clone)"));
			Assert.Equal((collected * 10).ToString(), Text("score_ex2D"));
			Assert.Equal(collected.ToString(), Text("cubes_ex2D"));
			Wait(0.1f);
			Assert.Equal(Status.LAUNCHING, tapped.GetStatus());
			Assert.True(Play.Shown("launchFire(Clone)"));
			Wait(2);
			Assert.Equal(0, Count("qubeEnergy(Clone)"));

			bool warned = false;
			for (int i = 0; i < 120 && !BasicGameLogic.IsGameOver(); i++)
			{
				Wait(0.5f);
				warned |= Play.Shown("limitWarning");
			}
			Assert.True(warned);
			Assert.True(BasicGameLogic.IsGameOver());
			Until(() => Play.Shown("gameOver_ex2D"), 5);
			Assert.Equal(0, Count("qube(Clone)"));
			Assert.True(Play.Shown("restartOff_ex2D") && Play.Shown("scoreOff_ex2D"));
			Assert.Equal(new Vector3(0, 60, 100), Play.Find("restartBtn_Dummy").transform.position);
		}

		// The combo bonus rule: 25 points a combo, counted in at time-out.
		[Fact]
		public void OneMinuteGameTimesOutGreysTheBoardAndCountsTheComboBonus()
		{
			using var gw = Play.Gateway();
			FromMenu(gw, "1MinBtn_Dummy", "launchCubeBtn_Dummy");
			Play.Do("tap speedUpBtn_Dummy");
			Assert.True(BasicGameLogic.IsSpeedUp() && Play.Shown("speedUpOn_ex2D"));
			Assert.Equal(1200, DropSpeed(), 0);
			Play.Do("tap speedUpBtn_Dummy");
			Assert.False(BasicGameLogic.IsSpeedUp() || Play.Shown("speedUpOn_ex2D"));

			Bot(40, () => Board().Any(q => q.GetQubeID() == BasicGameLogic.PYRAMID_QUBE_IDX));
			Assert.Contains(Board(), q => q.GetQubeID() == BasicGameLogic.PYRAMID_QUBE_IDX);
			Assert.InRange(Play.Get<exSprite>("timerBar_ex2D").scale.x, 17 * 0.3f, 17 * 0.6f);
			Assert.Equal(0, BasicGameLogic.GetComboTimes());
			for (int i = 0; i < 80 && Combo() == 0; i++) Bot(0.3f);
			Assert.True(BasicGameLogic.GetComboTimes() > 0);
			Bot(30);

			Until(() => Play.Shown("timeOut_ex2D"), 3);
			Until(() => Board().All(q => q.renderer.sharedMaterial.name == "qube_cooldown"), 3);
			int before = BasicGameLogic.GetCurScore();
			Until(() => Play.Shown("scoreOff_ex2D"), 8);
			Assert.True(Play.Shown("comboTitle_ex2D") && Play.Shown("comboScoreN_ex2D"));
			Assert.Equal(before + 25 * BasicGameLogic.GetComboTimes(), BasicGameLogic.GetCurScore());
			Assert.Equal(BasicGameLogic.GetCurScore().ToString(), Text("score_ex2D"));
			Assert.Equal(new Vector3(0, -200, 100), Play.Find("scoreBtn_Dummy").transform.position);
			Play.Do("tap scoreBtn_Dummy", "wait 1");
			Assert.Equal("LeaderBoard", Application.loadedLevelName);
		}

		// Taps two groups of one column, the lower first, so the lower launch meets the upper as it
		// launches: a combo. Answers the combos counted, or 0 if no column had two such groups.
		static int Combo()
		{
			for (int x = 0; x < 9; x++)
				for (int y = 13; y > 0; y--)
				{
					QubeObject low = Cell(x, y), high = Cell(x, y - 1);
					if (Idle(low) && Idle(high) && Normal(low) && Normal(high) && low.GetQubeID() != high.GetQubeID() && low.QuickCheckNeighborhood() && high.QuickCheckNeighborhood())
					{
						int before = BasicGameLogic.GetComboTimes();
						Tap(low);
						Tap(high);
						Wait(1);
						return BasicGameLogic.GetComboTimes() - before;
					}
				}
			return 0;
		}

		// Blocks fall faster as blocks are collected; speed-up is forced in the last 20 s.
		[Fact]
		public void CubeWarGameSpeedsUpWithCollectedBlocksAndInTheLastTwentySeconds()
		{
			using var gw = Play.Gateway();
			FromMenu(gw, "cubeWarBtn_Dummy");
			Assert.Equal(GlobalConfigObject.GameMode.CUBEWAR, GlobalConfigObject.GetGameMode());
			Assert.Equal(600, DropSpeed(), 0);
			Bot(35);
			int cubes = BasicGameLogic.GetGameCubes();
			Assert.True(cubes > 20);
			Assert.False(BasicGameLogic.IsSpeedUp());
			Assert.True(DropSpeed() > 600);

			Bot(10);
			Assert.True(BasicGameLogic.IsSpeedUp());
			Assert.False(Play.Find("speedUpBtn_Dummy").collider.enabled);
			Play.Do("tap speedUpBtn_Dummy");
			Assert.True(BasicGameLogic.IsSpeedUp());
			Bot(20);
			Until(() => Play.Shown("scoreOff_ex2D"), 10);
		}

		[Fact]
		public void PauseMenuResumesQuitsWithDoubledCubesAndRestarts()
		{
			using var gw = Play.Gateway();
			Play.Start("3", gw.Url);
			Countdown();
			Wait(5);
			Bot(2);
			Wait(15);
			int earned = BasicGameLogic.GetGameCubes();
			Assert.True(earned > 0);
			Assert.True(Cell(4, 10), "a block lies under the resume button");

			Play.Do("tap pauseBtn_Dummy");
			Assert.True(BasicGameLogic.IsPauseGame());
			Assert.True(new[] { "pause_ex2D", "messageMask_ex2D", "pauseOn_ex2D", "restartOff_ex2D", "quitOff_ex2D", "resumeOff_ex2D" }.All(Play.Shown));
			var frozen = Board().Select(q => q.transform.position).ToList();
			Wait(1);
			Assert.Equal(frozen, Board().Select(q => q.transform.position));
			Play.Do("tap resumeBtn_Dummy");
			Assert.False(BasicGameLogic.IsPauseGame() || Play.Shown("pause_ex2D") || Play.Shown("resumeOff_ex2D"));
			Assert.Equal(1, Time.timeScale);

			GlobalConfigObject.SetCubeDouble(1);
			Play.Do("tap pauseBtn_Dummy", "tap quitBtn_Dummy", "wait 1.5");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal(2 * earned, GlobalConfigObject.GetNumCubes());
			string saved = gw.Gateway.State.Accounts[GlobalConfigObject.GetSysAcc()].Data;
			Assert.Equal((2 * earned).ToString(), JsonDocument.Parse(saved).RootElement.GetProperty("Cubes").GetString());

			Play.Do("load 3");
			Countdown();
			Play.Do("tap pauseBtn_Dummy", "tap restartBtn_Dummy", "wait 0.5");
			Assert.Equal("RocketQubeGame", Application.loadedLevelName);
			Assert.False(BasicGameLogic.IsGameReady());
		}

		// Each special block, bought in the shop, comes with the 100th block of a One-minute game.
		[Theory]
		[InlineData("launchCubeBtn_Dummy")]
		[InlineData("triggerCubeBtn_Dummy")]
		[InlineData("explosionCubeBtn_Dummy")]
		[InlineData("powerCubeBtn_Dummy")]
		[InlineData("duplicateCubeBtn_Dummy")]
		public void SpecialBlockDoesItsDeedWhenTapped(string cube)
		{
			using var gw = Play.Gateway();
			FromMenu(gw, "1MinBtn_Dummy", cube);
			Func<QubeObject> special = () => Board().FirstOrDefault(q => !Normal(q));
			Bot(40, () => Idle(special()));
			QubeObject s = special();
			Assert.True(Idle(s));
			int x = s.m_qubeTableInfo.x_idx, y = s.m_qubeTableInfo.y_idx, id = s.GetQubeID();
			Assert.Equal(GlobalConfigObject.GetPurchasedCubeID() + 2, id);
			var idle = Board().Where(q => Idle(q) && Normal(q)).ToList();
			int colour = id == BasicGameLogic.DIAMOND_QUBE_IDX ? s.GetComponent<DiamondQubeObject>().GetCurDiamondID()
				: id == BasicGameLogic.DUPLICATE_QUBE_IDX ? s.GetComponent<DuplicateQubeObject>().GetCurDuplicateID() : -1;
			Tap(s);
			Assert.False(s);
			switch (id)
			{
			case 5:	// pyramid: the blocks of its row launch, each collecting the blocks under it
				Assert.Equal(2, Count("pyramidLaunchEff(Clone)"));
				Assert.All(idle.Where(q => q.m_qubeTableInfo.y_idx == y), q => Assert.Equal(Status.LOADINGPOWER, q.GetStatus()));
				Assert.All(idle.Where(q => q.m_qubeTableInfo.y_idx > y && Cell(q.m_qubeTableInfo.x_idx, y)), q => Assert.Equal(Status.COLLECTING, q.GetStatus()));
				Assert.Equal(Status.LOADINGPOWER, Cell(x, y).GetStatus());
				break;
			case 6:	// diamond: a block of its current colour in its place collects every block of that colour
				Assert.Equal(colour, Cell(x, y).GetQubeID());
				Assert.Equal(Status.LOADINGPOWER, Cell(x, y).GetStatus());
				Assert.All(idle.Where(q => q.GetQubeID() == colour), q => Assert.Equal(Status.COLLECTING, q.GetStatus()));
				Assert.All(idle.Where(q => q.GetQubeID() != colour), q => Assert.Equal(Status.IDLE, q.GetStatus()));
				break;
			case 7:	// black hole: collects the blocks within four steps
				Assert.Equal(1, Count("blackholeExplosionEff(Clone)"));
				Func<QubeObject, int> steps = q => Math.Abs(q.m_qubeTableInfo.x_idx - x) + Math.Abs(q.m_qubeTableInfo.y_idx - y);
				Assert.All(idle.Where(q => steps(q) <= 4), q => Assert.Equal(Status.COLLECTING, q.GetStatus()));
				Assert.All(idle.Where(q => steps(q) > 4), q => Assert.Equal(Status.IDLE, q.GetStatus()));
				break;
			case 8:	// power: for 5 s any tapped block launches, even alone
				Assert.True(BasicGameLogic.IsPowerMode() && Play.Shown("powerModeScreenEff(Clone)"));
				QubeObject lone = Board().First(q => Idle(q) && Normal(q) && !q.QuickCheckNeighborhood());
				Tap(lone);
				Assert.Equal(Status.LOADINGPOWER, lone.GetStatus());
				Wait(5);
				Assert.False(BasicGameLogic.IsPowerMode() || Play.Shown("powerModeScreenEff(Clone)"));
				break;
			case 9:	// duplicate: every resting block takes its current colour
				Assert.Equal(colour, Cell(x, y).GetQubeID());
				Assert.All(idle, q => Assert.Equal(colour, q.GetQubeID()));
				Assert.All(idle, q => Assert.NotNull(q.GetComponent<ObjectSway>()));
				break;
			}
		}

		[Fact]
		public void ScoreButtonAfterGameOverKeepsTheCubesAndOpensTheLeaderBoard()
		{
			using var gw = Play.Gateway();
			Play.Start("3", gw.Url);
			Countdown();
			Wait(8);
			Bot(2);
			Until(() => Play.Shown("scoreOff_ex2D"), 90);
			int earned = BasicGameLogic.GetGameCubes();
			Assert.True(earned > 0);
			Play.Do("tap scoreBtn_Dummy", "wait 1");
			Assert.Equal("LeaderBoard", Application.loadedLevelName);
			Assert.Equal(earned, GlobalConfigObject.GetNumCubes());
			Assert.Equal(BasicGameLogic.GetCurScore(), GlobalConfigObject.GetCurScore());
		}

		// A lone block ignores taps; a tapped group's block launches with the resting blocks above it
		// as cargo, and each of them scores as it passes the score line.
		[Fact]
		public void LaunchCarriesTheBlocksAboveAndScoresThemAtTheLine()
		{
			Play.Start("3");
			Countdown();
			Wait(10);
			QubeObject lone = Board().First(q => Idle(q) && !q.QuickCheckNeighborhood());
			Tap(lone);
			Assert.Equal(Status.IDLE, lone.GetStatus());
			Assert.Equal("0", Text("score_ex2D"));

			// A group's lowest block in its column, with resting blocks of other colours right above it.
			Func<QubeObject, QubeObject[]> above = q => Enumerable.Range(0, q.m_qubeTableInfo.y_idx).Reverse()
				.Select(y => Cell(q.m_qubeTableInfo.x_idx, y)).TakeWhile(b => Idle(b) && b.GetQubeID() != q.GetQubeID()).ToArray();
			Func<QubeObject, bool> lowest = q => q.m_qubeTableInfo.y_idx == 13 || Cell(q.m_qubeTableInfo.x_idx, q.m_qubeTableInfo.y_idx + 1).GetQubeID() != q.GetQubeID();
			QubeObject tapped = Board().Where(q => Idle(q) && Normal(q) && q.QuickCheckNeighborhood() && lowest(q) && above(q).Length > 0).OrderBy(q => above(q).Length).First();
			var cargo = above(tapped);
			Tap(tapped);
			int collected = Board().Count(q => q.GetStatus() == Status.COLLECTING);
			Wait(0.3f);
			Assert.All(cargo, q => Assert.Equal(Status.CARRIED, q.GetStatus()));
			Until(() => !tapped, 4);
			Assert.All(cargo, q => Assert.False(q));
			Assert.True(BasicGameLogic.GetCurScore() >= 10 * (collected + 1 + cargo.Length));
		}

		// A block in cooldown (as a launch leaves the blocks above its cargo) falls into the gap a
		// block under it leaves, a few units a frame, not at once.
		[Fact]
		public void ACooldownBlockFallsIntoAGapAtTheDropSpeed()
		{
			Play.Start("3");
			Countdown();
			Wait(10);
			QubeObject below = Board().First(q => Idle(q) && Idle(Cell(q.m_qubeTableInfo.x_idx, q.m_qubeTableInfo.y_idx - 1)));
			QubeObject cooled = Cell(below.m_qubeTableInfo.x_idx, below.m_qubeTableInfo.y_idx - 1);
			BasicGameLogic.SetCoolDownBeforeLaunching(below, cooled.m_qubeTableInfo.x_idx, cooled.m_qubeTableInfo.y_idx);
			float y = cooled.transform.position.y, step = 0;
			below.Score();
			for (int i = 0; i < 50 && cooled.GetStatus() == Status.COOLDOWN && cooled.transform.position.y > y - 60; i++)
			{
				float before = cooled.transform.position.y;
				Wait(0.02f);
				step = Math.Max(step, before - cooled.transform.position.y);
			}
			Assert.Equal(y - 60, cooled.transform.position.y, 1);
			Assert.InRange(step, 1, 20);
		}

		// A launcher's cargo list: a block that scores leaves it, wherever it stands, and the others stay
		// in order, new ones joining at the end.
		[Fact]
		public void CargoListLosesOnlyTheBlockThatLeaves()
		{
			Play.Start("3");
			Countdown();
			Wait(3);
			QubeObject[] b = Board().Take(5).ToArray();
			Func<LaunchingQube, QubeObject[]> cargo = l =>
			{
				var list = new System.Collections.Generic.List<QubeObject>();
				for (var node = l.m_carriedQubeNodeRoot; node != null; node = node.m_nextNode) list.Add(node.m_qube);
				return list.ToArray();
			};
			Func<QubeObject[], LaunchingQube> launcher = carried =>
			{
				LaunchingQube l = b[0].GetComponent<LaunchingQube>();
				l.ClearCarriedQubeNodeList();
				foreach (QubeObject q in carried) l.InsertCarrideQube(q);
				return l;
			};

			LaunchingQube first = launcher(new[] { b[1], b[2], b[3] });
			first.RemoveCarriedQube(b[1]);
			first.InsertCarrideQube(b[4]);
			Assert.Equal(new[] { b[2], b[3], b[4] }, cargo(first));

			LaunchingQube last = launcher(new[] { b[1], b[2], b[3] });
			last.RemoveCarriedQube(b[3]);
			Assert.Equal(new[] { b[1], b[2] }, cargo(last));

			LaunchingQube middle = launcher(new[] { b[1], b[2], b[3] });
			middle.RemoveCarriedQube(b[2]);
			middle.InsertCarrideQube(b[4]);
			Assert.Equal(new[] { b[1], b[3], b[4] }, cargo(middle));
		}

		// Infinity: collecting fills the energy bar; when full, rocket high runs for 10 s, then every
		// block breaks and no block comes for 2 s.
		[Fact]
		public void FullEnergyBarStartsRocketHighThatEndsBreakingTheBoard()
		{
			Play.Start("3");
			Countdown();
			Bot(120, () => BasicGameLogic.rocketHighEnergy >= 80, 0.5f);
			int energy = BasicGameLogic.rocketHighEnergy;
			Assert.InRange(Play.Get<exSprite>("timerBar_ex2D").scale.x, 17f * (energy - 3) / 100, 17f * energy / 100);
			Bot(30, () => BasicGameLogic.inRocketHigh, 0.5f);
			Assert.True(BasicGameLogic.inRocketHigh);
			Assert.Equal("ROCKET HIGH x2.0", Text("rocketHighHint_ex2D"));
			Assert.True(Play.Shown("rocketHighHint_ex2D"));
			Assert.False(Play.Get<ParticleSystem>("BGFX").enableEmission);

			for (int i = 0; i < 120 && BasicGameLogic.inRocketHigh; i++) Wait(0.1f);
			Assert.False(BasicGameLogic.inRocketHigh || Play.Shown("rocketHighHint_ex2D"));
			Assert.Empty(Board());
			Wait(1.5f);
			Assert.Empty(Board());
			Wait(1.5f);
			Assert.NotEmpty(Board());
			Assert.Equal(2, BasicGameLogic.getRocketHighLevel());
		}
	}
}
