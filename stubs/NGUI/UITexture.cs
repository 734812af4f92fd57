// Stand-in for NGUI's UITexture: a widget that shows a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Material mMaterial;
	Shader mShader;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	// The shader to draw with: the material's, when there is a material.
	public Shader shader
	{
		get { return mMaterial != null ? mMaterial.shader : mShader; }
		set
		{
			mShader = value;
			if (mMaterial != null) mMaterial.shader = value;
		}
	}

	// Takes the texture's size.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null)
		{
			width = mTexture.width;
			height = mTexture.height;
		}
	}
}
