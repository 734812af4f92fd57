// Stand-in for NGUI's UIAtlas: the named sprites of one texture, drawn with the atlas's material. No art is loaded,
// so an atlas starts empty; its material is the prefab's (the host puts a blank one).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	readonly List<UISpriteData> mSprites = new List<UISpriteData>();

	internal Texture texture;

	// The material the atlas's sprites draw with, set on the atlas as NGUI's is.
	public Material spriteMaterial { get; set; }

	// The sprite of that name, or null.
	public UISpriteData GetSprite(string name)
	{
		for (int i = 0; i < mSprites.Count; ++i)
		{
			if (mSprites[i].name == name) return mSprites[i];
		}
		return null;
	}

	public List<string> GetListOfSprites()
	{
		List<string> names = new List<string>();
		for (int i = 0; i < mSprites.Count; ++i) names.Add(mSprites[i].name);
		return names;
	}
}
