// Stand-in for the Unity engine's player loop: scenes, frames, time, input, level loading and the
// immediate-mode GUI. EngineHost is the host's side of it: the start program (player/) and the tests
// register scenes, load one and drive frames and input through it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static int creation;
		static bool building;
		static string pendingLevel;
		internal static readonly List<string> guiLabels = new List<string>();
		internal static string guiPressed;

		public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }
		/// <summary>The scene's live objects, in the order they were made (prefabs are not among them).</summary>
		public static IReadOnlyList<GameObject> Objects { get { return Live().ToList(); } }
		/// <summary>The labels the GUI drew in the last frame.</summary>
		public static IReadOnlyList<string> GuiLabels { get { return guiLabels.ToList(); } }

		public static void RegisterScene(int index, string name, Action build) { scenes[name] = (index, build); scenes[index.ToString()] = (index, build); }
		public static bool HasScene(string nameOrIndex) { return scenes.ContainsKey(nameOrIndex); }

		/// <summary>Marks an object and its children as an asset: kept out of Find, frames and loads.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>()) { t.gameObject.isPrefab = true; objects.Remove(t.gameObject); }
			return go;
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Number(Component c) { c.order = creation++; }
		internal static void Created(Component c)
		{
			Number(c);
			if (!building && c is MonoBehaviour mb && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Awake(mb);
		}
		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			mb.Send("Awake");
			if (mb.enabled && !mb.destroyed) mb.Send("OnEnable");
		}
		internal static void AwakeAll(GameObject root)
		{
			if (building || root.isPrefab || !root.activeInHierarchy) return;
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>().OrderBy(m => m.order)) if (mb.gameObject.activeInHierarchy) Awake(mb);
		}

		/// <summary>Clears every object, kept or not, and the clock: a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) Kill(go);
			objects.Clear();
			doomed.Clear();
			pendingLevel = null;
			guiLabels.Clear();
			guiPressed = null;
			Time.Reset();
			Input.Reset();
			Application.loadedLevel = 0;
			Application.loadedLevelName = null;
		}

		/// <summary>Loads a registered scene now, as LoadLevel does at the end of a frame.</summary>
		public static void Load(string nameOrIndex)
		{
			if (!scenes.TryGetValue(nameOrIndex, out var scene)) throw new ArgumentException("no scene " + nameOrIndex);
			foreach (GameObject go in Live()) if (!go.transform.root.gameObject.kept) Kill(go);
			objects.RemoveAll(g => g.destroyed);
			Application.loadedLevel = scene.index;
			Application.loadedLevelName = scenes.First(s => s.Value.index == scene.index && !int.TryParse(s.Key, out _)).Key;
			int first = objects.Count;
			building = true;
			try { scene.build(); }
			finally { building = false; }
			foreach (GameObject go in objects.Skip(first).ToList()) if (go.transform.parent == null) AwakeAll(go);
		}

		internal static void LoadLevel(string nameOrIndex) { pendingLevel = nameOrIndex; }

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.time + t));
		}

		static void Kill(Object obj)
		{
			if (obj is Transform) obj = ((Component)obj).gameObject;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Component c) c.gameObject?.components.Remove(c);
			obj.destroyed = true;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).OrderBy(m => m.order).ToList();
		}
		static bool Running(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		/// <summary>Runs one frame of 0.02 s: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, then destroys and loads.</summary>
		public static void Frame()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.awoken && !mb.started && Running(mb)) { mb.started = true; mb.Send("Start"); }
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.fixedDue += Time.deltaTime;
			while (Time.fixedDue >= FrameTime - 1e-5f)
			{
				Time.fixedDue -= FrameTime;
				foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Running(mb)) mb.Send("FixedUpdate");
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Running(mb)) mb.Send("Update");
			foreach (MonoBehaviour mb in Behaviours())
			{
				foreach (var inv in mb.invokes.Where(i => i.Value <= Time.time + 1e-5f).ToList())
				{
					mb.invokes.Remove(inv);
					if (!mb.destroyed) mb.Send(inv.Key);
				}
				foreach (Routine r in mb.routines.ToList()) if (!mb.destroyed && mb.routines.Contains(r) && r.Ready()) r.Step();
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Running(mb)) mb.Send("LateUpdate");
			guiLabels.Clear();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Running(mb)) mb.Send("OnGUI");
			guiPressed = null;
			Input.EndFrame();
			foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-5f).ToList()) { doomed.Remove(d); if (!d.obj.destroyed) Kill(d.obj); }
			objects.RemoveAll(g => g.destroyed);
			Time.time += Time.deltaTime;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		/// <summary>Runs frames for the given unscaled seconds.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame();
		}

		/// <summary>A left-button press at a screen point this frame and a release the next.</summary>
		public static void Click(Vector3 screen)
		{
			Input.mousePosition = screen;
			Input.down = true;
			Frame();
			Input.up = true;
			Frame();
		}

		/// <summary>The screen point of a world point, through the main camera.</summary>
		public static Vector3 ToScreen(Vector3 world)
		{
			Camera cam = Camera.main;
			return cam == null ? world : cam.WorldToScreenPoint(world);
		}

		/// <summary>One frame in which one touch moves by (0, dy).</summary>
		public static void Drag(float dy)
		{
			Input.touchList = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, dy), position = Input.mousePosition } };
			Frame();
		}

		/// <summary>One frame in which the GUI button with this label is pressed.</summary>
		public static void PressGui(string label)
		{
			guiPressed = label;
			Frame();
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
		public static float fixedDeltaTime { get; set; } = EngineHost.FrameTime;
		public static float timeScale { get; set; } = 1f;
		public static float time { get; internal set; }
		internal static float fixedDue;
		internal static void Reset() { time = 0; timeScale = 1; fixedDue = 0; deltaTime = EngineHost.FrameTime; }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool down, up;
		internal static Touch[] touchList = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		internal static void EndFrame() { down = up = false; touchList = new Touch[0]; }
		internal static void Reset() { EndFrame(); mousePosition = new Vector3(); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string lastOpenedURL { get; private set; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = System.Globalization.CultureInfo.CurrentCulture.EnglishName.Split(' ')[0];
				return Enum.TryParse(lang, out SystemLanguage l) ? l : SystemLanguage.English;
			}
		}

		public static void LoadLevel(int index) { EngineHost.LoadLevel(index.ToString()); }
		public static void LoadLevel(string name) { EngineHost.LoadLevel(name); }
		public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
		public static void Quit() { }
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
		public static string TextArea(Rect position, string text) { EngineHost.guiLabels.Add(text); return text; }
	}

	// A button answers true in the frame the host presses its label; every label drawn is recorded.
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			EngineHost.guiLabels.Add(text);
			return EngineHost.guiPressed == text;
		}
		public static void Label(string text, params GUILayoutOption[] options) { EngineHost.guiLabels.Add(text); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
	}

	// Gizmos draw nothing here.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
