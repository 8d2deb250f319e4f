// Test helper: a fresh engine, prefs in memory and the scenes of the player, driven by its commands.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Play
	{
		static bool registered;

		/// <summary>Starts the player on a scene, as `dotnet run --project player -- SCENE` does, from a clean state.</summary>
		public static void Start(string scene, string gateway = null, string facebook = null)
		{
			if (!registered) { Scenes.RegisterAll(); registered = true; }
			UnityEngine.Debug.Quiet = true;
			EngineHost.Reset();
			ResetStatics();
			PlayerPrefs.FilePath = null;
			PlayerPrefs.DeleteAll();
			ArcaletGame.Reset();
			IAP.purchaseHandler = id => false;
			KtServer.GatewayURL = gateway ?? "http://127.0.0.1:9/";
			FacebookCombo.AccountFile = facebook;
			UnityEngine.Random.seed = 1;
			Session.Start(scene);
		}

		// A new process starts the game's statics afresh; here each test does: defaults, then the initialisers again.
		static void ResetStatics()
		{
			foreach (Type type in typeof(KtServer).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (type.TypeInitializer == null) continue;
				// The initialiser runs again only when called from code: a method made for the call.
				var rerun = new DynamicMethod("cctor", null, null, type.Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, type.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}

		/// <summary>Runs player commands; answers what they print.</summary>
		public static string Do(params string[] commands) { return string.Concat(commands.Select(Session.Execute)); }

		public static GameObject Find(string name) { return GameObject.Find(name); }

		public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

		/// <summary>Is the named object drawn, as show lists it.</summary>
		public static bool Shown(string name) { return EngineHost.Objects.Any(g => g.name == name && Stage.Visible(g)); }

		/// <summary>A gateway server stand-in on a free loopback port; dispose to stop it.</summary>
		public static Server Gateway() { return new Server(); }

		public sealed class Server : IDisposable
		{
			public readonly GameServer.Gateway Gateway = new GameServer.Gateway();
			public readonly string Url;
			public Server()
			{
				var l = new TcpListener(IPAddress.Loopback, 0);
				l.Start();
				int port = ((IPEndPoint)l.LocalEndpoint).Port;
				l.Stop();
				Url = "http://127.0.0.1:" + port + "/";
				Gateway.Start(Url, null);
			}
			public void Dispose() { Gateway.Stop(); }
		}
	}
}
