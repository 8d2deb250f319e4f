// Stand-in for the game's gateway server: the start program.
// dotnet run --project stubs/GameServer -- --url http://127.0.0.1:PORT/ [--data FILE]
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			string url = null, data = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--url") url = args[i + 1];
				else if (args[i] == "--data") data = args[i + 1];
			}
			if (url == null)
			{
				Console.Error.WriteLine("usage: GameServer --url http://127.0.0.1:PORT/ [--data FILE]");
				return 2;
			}
			Gateway gateway = new Gateway();
			gateway.Start(url, data);
			Console.WriteLine("Gateway listening on " + gateway.Url + (data == null ? "" : ", data in " + data));
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
