// Stand-in for the Prime31 Facebook plug-in (Facebook, FacebookCombo, FacebookManager, Prime31.Utils).
// The signed-in account and its friends come from the JSON file FacebookCombo.AccountFile names:
// {"id":"..","name":"..","friends":[{"id":"..","name":"..","installed":true}]}. With no file nobody
// is signed in and graph requests answer an error. Answers are delivered at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class FacebookCombo
{
	// The account file; null (or a missing file) means nobody is signed in.
	public static string AccountFile;

	public static void init () { }

	public static bool isSessionValid () { return !string.IsNullOrEmpty(AccountFile) && File.Exists(AccountFile); }

	public static string getAccessToken ()
	{
		JsonElement? account = Account();
		return account == null ? string.Empty : "token-" + account.Value.GetProperty("id").GetString();
	}

	public static void logout () { AccountFile = null; }

	internal static JsonElement? Account ()
	{
		if (!isSessionValid()) return null;
		return JsonDocument.Parse(File.ReadAllText(AccountFile)).RootElement;
	}
}

public static class FacebookManager
{
	public static event Action<object> graphRequestCompletedEvent;

	internal static void GraphRequestCompleted (object result) { graphRequestCompletedEvent?.Invoke(result); }
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	// Answers "me" and "me/friends", with the fields asked for in "?fields=a,b" (id always).
	public void graphRequest (string path, Prime31.HTTPVerb verb, Action<string, object> completionHandler)
	{
		JsonElement? account = FacebookCombo.Account();
		if (account == null)
		{
			completionHandler("not signed in to Facebook", null);
			return;
		}
		string[] parts = path.Split('?');
		string node = parts[0].Trim('/');
		string[] fields = parts.Length < 2 ? null : parts[1].Split('&').Where(p => p.StartsWith("fields=")).SelectMany(p => p.Substring(7).Split(',')).ToArray();
		object result;
		if (node == "me")
			result = Node(account.Value, fields ?? new[] { "name" });
		else if (node == "me/friends")
			result = new Dictionary<string, object> {
				{ "data", account.Value.GetProperty("friends").EnumerateArray().Select(f => (object)Node(f, fields ?? new[] { "name" })).ToList() } };
		else
		{
			completionHandler("unknown graph path " + path, null);
			return;
		}
		completionHandler(null, result);
		FacebookManager.GraphRequestCompleted(result);
	}

	// A user as the graph gives it: id, the fields asked for; "installed" only when true; no pictures.
	static Dictionary<string, object> Node (JsonElement user, string[] fields)
	{
		var node = new Dictionary<string, object> { { "id", user.GetProperty("id").GetString() } };
		foreach (string field in fields)
		{
			if (field == "installed")
			{
				if (user.TryGetProperty("installed", out JsonElement installed) && installed.GetBoolean()) node["installed"] = true;
			}
			else if (field == "picture") node["picture"] = null;
			else if (user.TryGetProperty(field, out JsonElement value)) node[field] = value.GetString();
		}
		return node;
	}

	public void fetchProfileImageForUserId (string userId, Action<Texture2D> completionHandler)
	{
		completionHandler(null);
	}
}

namespace Prime31
{
	public enum HTTPVerb { GET, POST }

	public static class Utils
	{
		public static void logObject (object obj)
		{
			UnityEngine.Debug.Log(JsonSerializer.Serialize(obj, new JsonSerializerOptions { IncludeFields = true, WriteIndented = true }));
		}
	}
}
