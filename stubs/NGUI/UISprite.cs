// Stand-in for NGUI's UISprite: a widget that shows one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	UIAtlas mAtlas;
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public Texture mainTexture
	{
		get { return mAtlas != null ? mAtlas.texture : null; }
	}

	public Material material
	{
		get { return mAtlas != null ? mAtlas.spriteMaterial : null; }
	}
}
