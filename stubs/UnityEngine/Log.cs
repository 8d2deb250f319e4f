// Part of the engine stand-in (UnityEngine): Debug (to stderr), Screen, and the enums the scripts name.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// Set by the host to silence Log lines (warnings and errors still show).
		public static bool Quiet;

		public static void Log (object message) { if (!Quiet) Console.Error.WriteLine(message); }
		public static void LogWarning (object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError (object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException (Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public enum NetworkReachability
	{
		NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}
}
