// Stand-in of NGUI's UIAtlas: a named list of sprite rectangles with the atlas material.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	[SerializeField] Material material;
	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	/// <summary>
	/// Material used by the atlas.
	/// </summary>

	public Material spriteMaterial { get { return material; } set { material = value; } }

	/// <summary>
	/// List of sprites within the atlas.
	/// </summary>

	public List<Sprite> spriteList { get { return sprites; } set { sprites = value; } }

	/// <summary>
	/// Convenience function that retrieves a sprite by name.
	/// </summary>

	public Sprite GetSprite (string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				Sprite s = sprites[i];
				if (!string.IsNullOrEmpty(s.name) && name == s.name) return s;
			}
		}
		return null;
	}
}
