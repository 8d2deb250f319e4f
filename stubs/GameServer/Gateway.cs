// Stand-in for the game's gateway server: takes the game's POST form (xml, psc) on a loopback URL and
// answers <Root><Player>...<SK>key</SK></Player></Root>. State (best score per account and mode,
// friends, country, private data, weekly country totals) lives in memory and, when a data file is
// given, in that JSON file, written after each change and read at Start. psc is not checked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>
	/// Holds the gateway's state as Account records under State.Accounts, plus weekly country
	/// totals in State.Weeks, which Save writes whole to the data file. Start must be called first:
	/// it loads State from the file if one exists, then starts a background thread that serves each
	/// request in turn. Serve uses only the form's "xml" field and answers with Handle's text.
	/// Handle runs Command under a lock and appends a new SK, computed with NextKey from the SK
	/// that was sent; a missing or non-numeric SK counts as 0. Stop closes the listener, which
	/// makes GetContext throw and ends the serving loop.
	/// </summary>
	public class Account
	{
		public Dictionary<string, long> Best = new Dictionary<string, long>();
		public List<string> Friends = new List<string>();
		public string Country;
		public string Data;
		public string Blocks;
		public string Games;
		public string Item;
	}

	public class State
	{
		public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		// week's date code -> country code -> total score
		public Dictionary<string, Dictionary<string, long>> Weeks = new Dictionary<string, Dictionary<string, long>>();
	}

	public class Gateway
	{
		// What a new account loads: empty fields, so the game keeps its own values, and the
		// daily-pass text the game reads as "no pass".
		public const string DefaultData = "{\"Nickname\":\"\",\"IAPCubeDouble\":\"\",\"IAPDailyPassEndTime\":\"1/1/0002 12:00:00 AM\",\"IAPVIP\":\"\",\"Cubes\":\"\"}";

		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true,
			Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public State State = new State();
		public string Url { get; private set; }
		string dataFile;
		HttpListener listener;
		readonly object gate = new object();

		public void Start (string url, string dataFile)
		{
			this.dataFile = dataFile;
			if (dataFile != null && File.Exists(dataFile))
				State = JsonSerializer.Deserialize<State>(File.ReadAllText(dataFile), JsonOptions);
			Url = url.EndsWith("/") ? url : url + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop ()
		{
			if (listener != null)
				listener.Close();
			listener = null;
		}

		void Serve ()
		{
			HttpListener l = listener;
			while (true)
			{
				HttpListenerContext context;
				try { context = l.GetContext(); }
				catch (Exception) { return; }
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				string xml = "";
				foreach (string pair in body.Split('&'))
				{
					int eq = pair.IndexOf('=');
					if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == "xml")
						xml = WebUtility.UrlDecode(pair.Substring(eq + 1));
				}
				byte[] reply = Encoding.UTF8.GetBytes(Handle(xml));
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = reply.Length;
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
		}

		/// <summary>The same key step the game takes in GlobalConfigObject.GetNextKey.</summary>
		public static ushort NextKey (ushort key)
		{
			ushort tmp1 = (ushort)((ushort)(key ^ 35172) << 1);
			ushort tmp2 = (ushort)((ushort)(key ^ 4135) >> 1);
			return (ushort)((ushort)(key ^ tmp1 ^ tmp2) + 11);
		}

		/// <summary>A week's code: the date of its Monday, yyyyMMdd.</summary>
		public static string DateCode (DateTime day)
		{
			return day.Date.AddDays(-(((int)day.DayOfWeek + 6) % 7)).ToString("yyyyMMdd");
		}

		public string Handle (string xml)
		{
			XElement player = null;
			try { player = XDocument.Parse(xml ?? "").Root?.Element("Player"); }
			catch (XmlException) { }
			if (player == null)
				return "<Root><Player>" + Tag("Error", "not a gateway request") + "</Player></Root>";

			ushort sent;
			ushort.TryParse((string)player.Element("SK"), out sent);
			string body;
			lock (gate)
			{
				body = Command(player);
			}
			return "<Root><Player>" + body + Tag("SK", NextKey(sent)) + "</Player></Root>";
		}

		string Command (XElement p)
		{
			string command = (string)p.Element("Command");
			string id = (string)p.Element("ID");
			if (string.IsNullOrEmpty(id))
				return Tag("Error", "no ID");
			Account account;
			State.Accounts.TryGetValue(id, out account);
			string thisWeek = DateCode(DateTime.UtcNow);

			switch (command)
			{
			case "UpdateRecord":
			{
				string mode = (string)p.Element("Mode");
				long score;
				if (mode == null || !long.TryParse((string)p.Element("Score"), out score))
					return Tag("Error", "Mode and Score needed");
				account = Make(id);
				long best;
				if (!account.Best.TryGetValue(mode, out best) || score > best)
					account.Best[mode] = score;
				// The game sends its play statistics with the record: games per mode, blocks, items.
				if (p.Element("Games") != null) account.Games = (string)p.Element("Games");
				if (p.Element("Blocks") != null) account.Blocks = (string)p.Element("Blocks");
				if (p.Element("Item") != null) account.Item = (string)p.Element("Item");
				string error = "";
				if (mode == "Country")
				{
					if (string.IsNullOrEmpty(account.Country))
						error = Tag("Error", "no country");
					else
					{
						Dictionary<string, long> week = Week(thisWeek, true);
						long total;
						week.TryGetValue(account.Country, out total);
						week[account.Country] = total + score;
					}
				}
				Save();
				int rank = RankOf(Ranking(id, mode, thisWeek), mode == "Country" ? account.Country : id);
				return error + (rank > 0 ? Tag("Rank", rank) : "");
			}
			case "GetRank":
			{
				string mode = (string)p.Element("Mode") ?? "";
				string code = (string)p.Element("Datecode");
				string weekCode = code == null || code == "Weekly" ? thisWeek : code;
				List<KeyValuePair<string, long>> rows = Ranking(id, mode, weekCode);
				int rank = RankOf(rows, mode == "Country" ? (account == null ? null : account.Country) : id);
				int first = 0, last = rows.Count;
				int count, backward, forward;
				bool hasBackward = int.TryParse((string)p.Element("Backward"), out backward);
				bool hasForward = int.TryParse((string)p.Element("Forward"), out forward);
				if (hasBackward || hasForward)
				{
					// The window around the player's rank, cut at both ends; empty when unranked.
					first = rank > 0 ? Math.Max(0, rank - 1 - backward) : 0;
					last = rank > 0 ? Math.Min(rows.Count, rank + forward) : 0;
				}
				else if (int.TryParse((string)p.Element("Count"), out count))
					last = Math.Min(rows.Count, Math.Max(0, count));

				StringBuilder reply = new StringBuilder();
				if (rank > 0) reply.Append(Tag("Rank", rank));
				string nameTag = mode == "Country" ? "Country" : "Username";
				for (int i = first; i < last; i++)
					reply.Append("<Data>" + Tag("No", i + 1) + Tag(nameTag, rows[i].Key) + Tag("Score", rows[i].Value) + "</Data>");
				if (code == null)
					reply.Append("<Weekly>" + Tag("Datecode", DateCode(DateTime.UtcNow.AddDays(-7))) + "</Weekly>");
				return reply.ToString();
			}
			case "GetRecord":
			{
				string mode = (string)p.Element("Type") ?? "";
				if (account == null)
					return "";
				long best;
				return (account.Best.TryGetValue(mode, out best) ? Tag("Score", best) : "") +
					(account.Blocks != null ? Tag("Blocks", account.Blocks) : "") +
					(account.Games != null ? Tag("Games", account.Games) : "") +
					(account.Item != null ? Tag("Item", account.Item) : "");
			}
			case "AddFriends":
			case "RemoveFriends":
			{
				account = Make(id);
				// Friendship goes both ways.
				foreach (XElement friend in p.Elements("Friend"))
				{
					string name = (string)friend.Element("Username");
					if (string.IsNullOrEmpty(name) || name == id)
						continue;
					Account other = Make(name);
					account.Friends.Remove(name);
					other.Friends.Remove(id);
					if (command == "AddFriends")
					{
						account.Friends.Add(name);
						other.Friends.Add(id);
					}
				}
				Save();
				return Tag("Count", account.Friends.Count);
			}
			case "SavePrivateData":
				Make(id).Data = (string)p.Element("Data") ?? "";
				Save();
				return "";
			case "LoadPrivateData":
				return Tag("Data", account == null || string.IsNullOrEmpty(account.Data) ? DefaultData : account.Data);
			case "UpdateCountry":
			{
				string country = (string)p.Element("Country");
				if (string.IsNullOrEmpty(country))
					return Tag("Error", "no Country");
				Make(id).Country = country;
				Save();
				return Tag("Country", country);
			}
			case "GetCountry":
				return account == null || string.IsNullOrEmpty(account.Country) ? "" : Tag("Country", account.Country);
			}
			return Tag("Error", "unknown command " + command);
		}

		/// <summary>
		/// Rows (name, score) best first, ties by name. Country: the countries' totals of the week.
		/// Friend: the player and the player's friends, 0 for no score. Any other mode: every
		/// account with a score in it.
		/// </summary>
		List<KeyValuePair<string, long>> Ranking (string id, string mode, string weekCode)
		{
			IEnumerable<KeyValuePair<string, long>> rows;
			if (mode == "Country")
				rows = Week(weekCode, false);
			else if (mode == "Friend")
			{
				Account account;
				State.Accounts.TryGetValue(id, out account);
				List<string> names = new List<string> { id };
				if (account != null) names.AddRange(account.Friends);
				rows = names.Select(n => new KeyValuePair<string, long>(n, Best(n, mode)));
			}
			else
				rows = State.Accounts.Where(a => a.Value.Best.ContainsKey(mode))
					.Select(a => new KeyValuePair<string, long>(a.Key, a.Value.Best[mode]));
			return rows.OrderByDescending(r => r.Value).ThenBy(r => r.Key, StringComparer.Ordinal).ToList();
		}

		static int RankOf (List<KeyValuePair<string, long>> rows, string name)
		{
			return rows.FindIndex(r => r.Key == name) + 1;
		}

		long Best (string id, string mode)
		{
			Account account;
			long best;
			return State.Accounts.TryGetValue(id, out account) && account.Best.TryGetValue(mode, out best) ? best : 0;
		}

		Dictionary<string, long> Week (string code, bool make)
		{
			Dictionary<string, long> week;
			if (!State.Weeks.TryGetValue(code, out week))
			{
				week = new Dictionary<string, long>();
				if (make) State.Weeks[code] = week;
			}
			return week;
		}

		Account Make (string id)
		{
			Account account;
			if (!State.Accounts.TryGetValue(id, out account))
				State.Accounts[id] = account = new Account();
			return account;
		}

		void Save ()
		{
			if (dataFile != null)
				File.WriteAllText(dataFile, JsonSerializer.Serialize(State, JsonOptions));
		}

		static string Tag (string name, object value)
		{
			return new XElement(name, value.ToString()).ToString(SaveOptions.DisableFormatting);
		}
	}
}
