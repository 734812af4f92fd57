// Stand-in for NGUI's UIBasicSprite: the common part of sprites and textures (flip, fill amount).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip
	{
		Nothing,
		Vertically,
	}

	protected Flip mFlip = Flip.Nothing;
	protected float mFillAmount = 1f;

	public Flip flip
	{
		get { return mFlip; }
		set { mFlip = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
