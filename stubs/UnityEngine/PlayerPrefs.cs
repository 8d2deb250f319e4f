// Part of the engine stand-in (UnityEngine): PlayerPrefs, kept in memory and in the file the host names.
// File format: one key a line, "<type> <key> <value>" with type i, f or s and key and value URL-escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_filePath;

		// Set by the host; null keeps the prefs in memory only. Setting it loads the file if it exists.
		public static string FilePath
		{
			get { return s_filePath; }
			set { s_filePath = value; Load(); }
		}

		public static void SetInt (string key, int value) { Set(key, value); }
		public static void SetFloat (string key, float value) { Set(key, value); }
		public static void SetString (string key, string value) { Set(key, value ?? ""); }

		public static int GetInt (string key) { return GetInt(key, 0); }
		public static int GetInt (string key, int defaultValue)
		{
			return s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat (string key) { return GetFloat(key, 0f); }
		public static float GetFloat (string key, float defaultValue)
		{
			return s_values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}

		public static string GetString (string key) { return GetString(key, ""); }
		public static string GetString (string key, string defaultValue)
		{
			return s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey (string key) { return s_values.ContainsKey(key); }

		public static void DeleteKey (string key) { if (s_values.Remove(key)) Save(); }

		public static void DeleteAll () { s_values.Clear(); Save(); }

		/// <summary>
		/// Each change is written to the file at once here, whereas Unity writes prefs to disk only
		/// on Save or when the application quits.
		/// </summary>
		static void Set (string key, object value) { s_values[key] = value; Save(); }

		public static void Save ()
		{
			if (s_filePath == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_values)
			{
				string type, text;
				if (kv.Value is int i) { type = "i"; text = i.ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float f) { type = "f"; text = f.ToString("R", CultureInfo.InvariantCulture); }
				else { type = "s"; text = (string)kv.Value; }
				sb.Append(type).Append(' ').Append(Uri.EscapeDataString(kv.Key)).Append(' ')
					.Append(Uri.EscapeDataString(text)).Append('\n');
			}
			File.WriteAllText(s_filePath, sb.ToString());
		}

		static void Load ()
		{
			s_values.Clear();
			if (s_filePath == null || !File.Exists(s_filePath)) return;
			foreach (string line in File.ReadAllLines(s_filePath))
			{
				string[] parts = line.Split(' ');
				if (parts.Length != 3) continue;
				string key = Uri.UnescapeDataString(parts[1]), text = Uri.UnescapeDataString(parts[2]);
				if (parts[0] == "i") s_values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") s_values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else s_values[key] = text;
			}
		}
	}
}
