// Jobs 6 to 11 (scene 3, the game, in its three modes; pause menu, special blocks, score button) and
// the rules they rest on, played through the player's scenes and input.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Status = QubeObject.QubeStatus;

namespace Tests
{
	public class GameTests
	{
		readonly ITestOutputHelper output;
		public GameTests(ITestOutputHelper output) { this.output = output; }

		static QubeObject Cell(int x, int y) { return BasicGameLogic.GetQubeByIndex(x, y); }

		static QubeObject[] Board()
		{
			return Enumerable.Range(0, 9).SelectMany(x => Enumerable.Range(0, 14).Select(y => Cell(x, y))).Where(q => q).ToArray();
		}

		static int Count(string name) { return EngineHost.Objects.Count(g => g.name == name); }

		static void Tap(QubeObject q) { Play.Do(FormattableString.Invariant($"tapat {q.transform.position.x} {q.transform.position.y}")); }

		// Taps the lowest resting block of a group (an idle neighbour of its colour), as a player picks one.
		static QubeObject TapGroup()
		{
			for (int y = 13; y >= 0; y--)
				for (int x = 0; x < 9; x++)
				{
					QubeObject q = Cell(x, y);
					if (q && q.GetStatus() == Status.IDLE && q.GetQubeID() < BasicGameLogic.TYPES_OF_NORMAL_QUBE && q.QuickCheckNeighborhood())
					{
						Tap(q);
						return q;
					}
				}
			return null;
		}

		// Waits out the fade and countdown.
		static void Countdown()
		{
			for (int i = 0; i < 40 && !BasicGameLogic.IsGameReady(); i++) Play.Do("wait 0.25");
			Assert.True(BasicGameLogic.IsGameReady());
		}

		[Theory]
		[InlineData(0.1f, 0)]
		[InlineData(0.2f, 0)]
		[InlineData(0.3f, 1)]
		[InlineData(0.5f, 1)]
		public void Scratch(float gap, int mode)
		{
			Play.Start("1");
			GlobalConfigObject.SetNumCubes(10000);
			Play.Do("wait 2", "tap " + (mode == 0 ? "infinityBtn_Dummy" : "1MinBtn_Dummy"), "wait 3");
			if (mode == 1) Play.Do("tap launchCubeBtn_Dummy", "tap playBtn_Dummy", "wait 3");
			Countdown();
			int i = 0;
			for (; i < 1000 && !BasicGameLogic.IsGameOver(); i++)
			{
				TapGroup();
				Play.Do("wait " + gap.ToString(System.Globalization.CultureInfo.InvariantCulture));
				if (i % 20 == 0) output.WriteLine(i + " cubes " + BasicGameLogic.GetGameCubes() + " score " + BasicGameLogic.GetCurScore() + " board " + Board().Length + " combos " + BasicGameLogic.GetComboTimes() + " specials " + Board().Count(q => q.GetQubeID() >= 5));
			}
			output.WriteLine(i + " end " + Time.time);
		}
	}
}
