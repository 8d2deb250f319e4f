// Stand-in for the ex2D sprite plug-in: sprites, sprite fonts, atlases and clipping planes.
// Nothing is drawn; the components keep the state the scripts set (sprite name, colour, scale, text).
using System.Collections.Generic;
using UnityEngine;

// The base of ex2D's drawn components. As in the plug-in, a sprite needs a renderer (one is added
// if the object has none), and enabling or disabling the component switches that renderer.
public class exPlane : MonoBehaviour
{
	void Awake () { if (!renderer) gameObject.AddComponent<MeshRenderer>(); }
	void OnEnable () { if (renderer) renderer.enabled = true; }
	void OnDisable () { if (renderer) renderer.enabled = false; }
}

public class exSprite : exPlane
{
	public Color color = Color.white;
	public Vector2 scale = Vector2.one;
	public exAtlas atlas;
	public int index = -1;
	// The name of the sprite shown, for the host's show.
	public string spriteName;

	public void SetSprite (exAtlas atlas, int index, bool useTextureOffset = true)
	{
		spriteName = atlas.spriteNames[index];
		this.atlas = atlas;
		this.index = index;
	}
}

public class exSpriteFont : exPlane
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;
}

// An atlas: the names of its sprites, in index order.
public class exAtlas : Object
{
	public readonly List<string> spriteNames;

	public exAtlas (params string[] names) { spriteNames = new List<string>(names); }

	public int GetIndexByName (string name) { return spriteNames.IndexOf(name); }
}

public class exClipping : MonoBehaviour
{
}
