// Stand-in for NGUI's UIAtlas: the named sprites of one texture. No art is loaded, so an atlas starts empty.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	readonly List<UISpriteData> mSprites = new List<UISpriteData>();

	internal Texture texture;
	internal Material spriteMaterial;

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
