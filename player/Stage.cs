// Helpers the scene builders share: objects with placeholder art (named materials, sprite names),
// buttons with box colliders, fonts, cameras, and the one-line-an-object listing of `show`.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Player
{
	public static class Stage
	{
		static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
		static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		/// <summary>A placeholder material, one per name.</summary>
		public static Material Mat(string name)
		{
			if (!materials.TryGetValue(name, out Material m)) materials[name] = m = new Material(name);
			return m;
		}

		/// <summary>A silent placeholder clip, one per name.</summary>
		public static AudioClip Clip(string name)
		{
			if (!clips.TryGetValue(name, out AudioClip c)) clips[name] = c = new AudioClip(name);
			return c;
		}

		public static List<Material> Mats(params string[] names) { return names.Select(Mat).ToList(); }

		public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0)
		{
			var go = new GameObject(name);
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		/// <summary>An object drawn with a placeholder material.</summary>
		public static GameObject Plane(string name, float x, float y, float z = 0, string material = null)
		{
			GameObject go = Obj(name, x, y, z);
			go.AddComponent<MeshRenderer>().sharedMaterial = Mat(material ?? name);
			return go;
		}

		/// <summary>An ex2D sprite showing the named sprite.</summary>
		public static GameObject Sprite(string name, float x, float y, float z = 0, string sprite = null)
		{
			GameObject go = Plane(name, x, y, z);
			go.AddComponent<exSprite>().spriteName = sprite ?? name;
			return go;
		}

		/// <summary>An ex2D sprite font with its text.</summary>
		public static exSpriteFont Font(string name, float x, float y, float z = 0, string text = "")
		{
			GameObject go = Plane(name, x, y, z, "font");
			exSpriteFont font = go.AddComponent<exSpriteFont>();
			font.text = text;
			return font;
		}

		/// <summary>A hit box of w x h pixels; the caller adds the button's script.</summary>
		public static GameObject Box(string name, float x, float y, float w, float h, float z = 0)
		{
			GameObject go = Obj(name, x, y, z);
			go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
			return go;
		}

		/// <summary>A hit box carrying the button script T, with its uiCamera field pointed at the camera.</summary>
		public static T Button<T>(string name, float x, float y, float w, float h, Camera cam, float z = 0) where T : MonoBehaviour
		{
			T button = Box(name, x, y, w, h, z).AddComponent<T>();
			System.Reflection.FieldInfo field = typeof(T).GetField("uiCamera");
			if (field != null) field.SetValue(button, cam);
			return button;
		}

		/// <summary>An orthographic camera at the origin (all cameras share it, so a screen point means one world point).</summary>
		public static Camera Camera(string name = "Main Camera")
		{
			return Obj(name, 0, 0, -100).AddComponent<UnityEngine.Camera>();
		}

		static string F(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }

		/// <summary>Is the object drawn: active, with an enabled renderer, sprite font or GUI texture.</summary>
		public static bool Visible(GameObject go)
		{
			if (!go.activeInHierarchy) return false;
			GUITexture gui = go.GetComponent<GUITexture>();
			if (gui != null) return gui.enabled;
			Renderer r = go.renderer;
			return r != null && r.enabled;
		}

		/// <summary>The `show` listing: the scene, then each drawn object, then the GUI labels.</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
			foreach (GameObject go in EngineHost.Objects.Where(Visible))
			{
				Vector3 p = go.transform.position;
				sb.Append(go.name).Append(" @ ").Append(F(p.x)).Append(',').Append(F(p.y));
				exSprite sprite = go.GetComponent<exSprite>();
				exSpriteFont font = go.GetComponent<exSpriteFont>();
				GUITexture gui = go.GetComponent<GUITexture>();
				Color color = new Color(1, 1, 1, 1);
				if (sprite != null) { sb.Append(" sprite=").Append(sprite.spriteName); color = sprite.color; }
				else if (go.renderer != null && go.renderer.sharedMaterial != null) { sb.Append(" mat=").Append(go.renderer.sharedMaterial.name); color = go.renderer.sharedMaterial.color; }
				if (font != null) { sb.Append(" text=\"").Append(font.text).Append('"'); color = font.topColor; }
				if (gui != null) color = gui.color;
				if (color.a < 1) sb.Append(" alpha=").Append(F(color.a));
				sb.AppendLine();
			}
			foreach (string label in EngineHost.GuiLabels) sb.Append("gui: ").AppendLine(label);
			return sb.ToString();
		}
	}
}
