// Stand-in for the Arcalet game backend (ArcaletGame, ArcaletSystem, ArcaletScore): accounts and one
// score leaderboard per leaderboard guid, kept in memory and, when ArcaletGame.DataFile names one, in
// that JSON file (read at first use, written after each change). Answers are queued on the ArcaletGame
// the call was made with and delivered by its EventDispatcher(). Any guid and certificate are accepted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public delegate void OnCallCompletion (int code, object token);
public delegate void OnCallCompletionWithData (int code, object data, object token);

public class ArcaletGame : IDisposable
{
	internal static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
	internal static readonly Dictionary<string, List<KeyValuePair<string, int>>> boards = new Dictionary<string, List<KeyValuePair<string, int>>>();

	// The file that keeps the accounts and leaderboards; null keeps them in memory only.
	public static string DataFile;
	static bool loaded;

	class Saved
	{
		public Dictionary<string, string> Accounts { get; set; }
		public Dictionary<string, List<KeyValuePair<string, int>>> Boards { get; set; }
	}

	// Clears every account and leaderboard.
	public static void Reset ()
	{
		accounts.Clear();
		boards.Clear();
		loaded = false;
	}

	// Reads the file's accounts and leaderboards once; called where a session starts (STALaunch,
	// ApplyNewUser), as the leaderboard calls need a launched session first.
	internal static void Load ()
	{
		if (loaded) return;
		loaded = true;
		if (DataFile == null || !File.Exists(DataFile)) return;
		Saved saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(DataFile));
		foreach (var account in saved.Accounts) accounts[account.Key] = account.Value;
		foreach (var board in saved.Boards) boards[board.Key] = board.Value;
	}

	internal static void Save ()
	{
		if (DataFile != null) File.WriteAllText(DataFile, JsonSerializer.Serialize(new Saved { Accounts = accounts, Boards = boards }));
	}

	public const int Ok = 0, UnknownAccount = 1, WrongPassword = 2, NotLaunched = 3;

	readonly string username, password;
	readonly Queue<Action> queue = new Queue<Action>();
	internal string user;	// the signed-in account, once launched

	public event Action<int, int, ArcaletGame> onStateChanged;
	public event Action<int, ArcaletGame> onCompletion;

	public ArcaletGame () { }

	public ArcaletGame (string username, string password, string gameGuid, string serviceGuid, byte[] certificate)
	{
		this.username = username;
		this.password = password;
	}

	public bool EventDispatcherRequired { get { return queue.Count > 0; } }

	public void EventDispatcher ()
	{
		for (int n = queue.Count; n > 0 && queue.Count > 0; n--) queue.Dequeue()();
	}

	internal void Post (Action callback) { queue.Enqueue(callback); }

	// Signs in with the credentials given at construction.
	public void STALaunch ()
	{
		Load();
		string known;
		int code = !accounts.TryGetValue(username ?? "", out known) ? UnknownAccount : known != password ? WrongPassword : Ok;
		if (code == Ok) user = username;
		Post(() => onCompletion?.Invoke(code, this));
	}

	public void Dispose ()
	{
		user = null;
		queue.Clear();
	}
}

public static class ArcaletSystem
{
	// Makes a new account; the answer is a Hashtable of "userid" and "passwd".
	public static void ApplyNewUser (ArcaletGame game, string gameGuid, byte[] certificate, OnCallCompletionWithData callback, object token, bool generated)
	{
		ArcaletGame.Load();
		string id = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
		string password = Guid.NewGuid().ToString("N").Substring(0, 10);
		ArcaletGame.accounts[id] = password;
		ArcaletGame.Save();
		var data = new Hashtable { { "userid", id }, { "passwd", password } };
		game.Post(() => callback(ArcaletGame.Ok, data, token));
	}
}

public static class ArcaletScore
{
	// Keeps the user's best score on the leaderboard.
	public static void CommitLeaderBoard (ArcaletGame game, string leaderBoardGuid, int tag, string score, OnCallCompletion callback, object token)
	{
		if (game.user == null)
		{
			game.Post(() => callback(ArcaletGame.NotLaunched, token));
			return;
		}
		int value = int.Parse(score);
		List<KeyValuePair<string, int>> board;
		if (!ArcaletGame.boards.TryGetValue(leaderBoardGuid, out board)) ArcaletGame.boards[leaderBoardGuid] = board = new List<KeyValuePair<string, int>>();
		int i = board.FindIndex(e => e.Key == game.user);
		if (i < 0) board.Add(new KeyValuePair<string, int>(game.user, value));
		else if (board[i].Value < value) board[i] = new KeyValuePair<string, int>(game.user, value);
		ArcaletGame.Save();
		game.Post(() => callback(ArcaletGame.Ok, token));
	}

	// Answers the leaderboard, best score first, as a List<Hashtable> of "userid" and "score" (int).
	public static void GetLeaderBoard (ArcaletGame game, string leaderBoardGuid, int kind, int tag, OnCallCompletionWithData callback, object token)
	{
		if (game.user == null)
		{
			game.Post(() => callback(ArcaletGame.NotLaunched, null, token));
			return;
		}
		List<KeyValuePair<string, int>> board;
		ArcaletGame.boards.TryGetValue(leaderBoardGuid, out board);
		List<Hashtable> rows = (board ?? new List<KeyValuePair<string, int>>()).OrderByDescending(e => e.Value)
			.Select(e => new Hashtable { { "userid", e.Key }, { "score", e.Value } }).ToList();
		game.Post(() => callback(ArcaletGame.Ok, rows, token));
	}
}
