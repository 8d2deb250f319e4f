// The start: dotnet run --project player -- [--gateway URL] [--prefs FILE] [--facebook FILE] [--arcalet FILE] [--seed N] [SCENE]
// Registers every scene, loads SCENE (default 0) and reads commands from standard input.
using System;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "0";
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--gateway": KtServer.GatewayURL = args[++i]; break;
					case "--prefs": PlayerPrefs.FilePath = args[++i]; break;
					case "--facebook": FacebookCombo.AccountFile = args[++i]; break;
					case "--arcalet": ArcaletGame.DataFile = args[++i]; break;
					case "--seed": UnityEngine.Random.seed = int.Parse(args[++i]); break;
					default: scene = args[i]; break;
				}
			}
			Debug.Quiet = true;
			Scenes.RegisterAll();
			Session.Start(scene);
			string line;
			while ((line = Console.ReadLine()) != null) Console.Write(Session.Execute(line));
			return 0;
		}
	}
}
