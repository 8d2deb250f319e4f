// Stand-in for the Unity engine's built-in components and assets: renderers, colliders, materials,
// textures, audio, animation, particles, GUI textures and the orthographic camera. They keep state only.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_material;
		bool m_owned;

		public Material sharedMaterial { get { return m_material; } set { m_material = value; m_owned = false; } }
		// As in Unity, reading material gives this renderer its own copy of a shared material.
		public Material material
		{
			get
			{
				if (m_material != null && !m_owned) { m_material = new Material(m_material); m_owned = true; }
				return m_material;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;

		public System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();

		/// <summary>
		/// The string is kept as the material's name, unlike Unity, where this constructor takes
		/// shader source.
		/// </summary>
		public Material(string name) { this.name = name; }
		/// <summary>
		/// Colours set here go only to the colors table and never change color, unlike Unity, where
		/// the _Color property is material.color.
		/// </summary>
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			colors = new System.Collections.Generic.Dictionary<string, Color>(source.colors);
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		public AudioClip(string name) { this.name = name; }
	}

	// Sound is not played: the source keeps what it was told (clip, playing, paused).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip shot) { }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip = new AnimationClip();
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play always answers true and isPlaying stays true until Stop, unlike Unity, which
		/// answers false without a clip and stops at the clip's end.
		/// </summary>
		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying = true;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	// Orthographic, one world unit a pixel, the screen centred on the camera's position.
	public class Camera : Behaviour
	{
		public bool orthographic = true;

		public static Camera main
		{
			// Found by the object's name, unlike Unity, which looks for the MainCamera tag.
			get { GameObject go = GameObject.Find("Main Camera"); return go == null ? null : go.GetComponent<Camera>(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public static class Physics
	{
		// The nearest enabled box collider of an active object whose world box holds the ray's x, y and
		// does not lie wholly behind its origin.
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		/// <summary>
		/// The ray's direction is ignored and the cast always runs along +z, unlike Unity, which
		/// casts along the given direction.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in EngineHost.Live())
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				Vector3 s = go.transform.lossyScale;
				Vector3 c = go.transform.position + go.transform.rotation * new Vector3(box.center.x * s.x, box.center.y * s.y, box.center.z * s.z);
				Vector3 half = Abs(go.transform.rotation * new Vector3(box.size.x * s.x, box.size.y * s.y, box.size.z * s.z)) * 0.5f;
				if (Math.Abs(ray.origin.x - c.x) > half.x || Math.Abs(ray.origin.y - c.y) > half.y) continue;
				if (c.z + half.z < ray.origin.z) continue;
				float d = c.z - half.z - ray.origin.z;
				if (d < 0) d = 0;
				if (d > distance || d >= best) continue;
				best = d;
				hit = new RaycastHit { collider = box, distance = d, point = new Vector3(ray.origin.x, ray.origin.y, ray.origin.z + d) };
			}
			return hit.collider != null;
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}
}
