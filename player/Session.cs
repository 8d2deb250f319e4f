// Reads the player's commands, one a line, and drives the engine with them.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Session
	{
		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Loads scene 0; for another scene, runs the start-up until it leaves scene 0, then loads that scene.</summary>
		public static void Start(string scene)
		{
			EngineHost.Load("0");
			if (scene == "0" || scene == "Init") return;
			for (int i = 0; i < 1000 && Application.loadedLevel == 0; i++) EngineHost.Frame();
			EngineHost.Load(scene);
		}

		/// <summary>Runs one command; answers what it prints (the listing of show, or an error).</summary>
		public static string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return "";
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "tap":
					GameObject target = EngineHost.Objects.FirstOrDefault(g => g.name == arg && g.activeInHierarchy);
					if (target == null) return "no object " + arg + "\n";
					EngineHost.Click(EngineHost.ToScreen(target.transform.position));
					return "";
				case "tapat":
					string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					EngineHost.Click(EngineHost.ToScreen(new Vector3(Num(xy[0]), Num(xy[1]), 0)));
					return "";
				case "drag": EngineHost.Drag(Num(arg)); return "";
				case "wait": EngineHost.Run(Num(arg)); return "";
				case "gui": EngineHost.PressGui(arg); return "";
				case "load": EngineHost.Load(arg); return "";
				case "show": return Stage.Show();
				default: return "unknown command " + words[0] + "\n";
			}
		}
	}
}
