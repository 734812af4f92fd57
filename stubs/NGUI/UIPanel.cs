// Stand-in for NGUI's UIPanel.
using UnityEngine;

// The area that draws and clips the widgets under it; its clip region is baseClipRegion (x, y = centre, z, w =
// size, in the panel's space) moved by clipOffset.
public class UIPanel : UIRect
{
	float mAlpha = 1f;
	int mDepth = 0;
	Vector4 mClipRange = Vector4.zero;
	Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	// The clip region with its offset: x, y = centre, z, w = size.
	public Vector4 clipRange
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
		set { mClipRange = new Vector4(value.x - mClipOffset.x, value.y - mClipOffset.y, value.z, value.w); }
	}

	internal bool hasClipping
	{
		get { return mClipRange.z > 0f && mClipRange.w > 0f; }
	}

	// The clip region's edges in the panel's space (x = left, y = bottom, z = right, w = top); the
	// screen's size around the origin when the panel does not clip.
	internal Vector4 localClipEdges
	{
		get
		{
			Vector4 cr = clipRange;
			if (!hasClipping) cr = new Vector4(0f, 0f, Screen.width, Screen.height);
			return new Vector4(cr.x - cr.z * 0.5f, cr.y - cr.w * 0.5f, cr.x + cr.z * 0.5f, cr.y + cr.w * 0.5f);
		}
	}

	// How far content spanning min to max (in the panel's space) must move to lie in the clip region:
	// content smaller than the region goes to its top left; larger content is moved to cover it.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 clip = localClipEdges;
		Vector3 offset = Vector3.zero;
		if (max.x - min.x < clip.z - clip.x || min.x > clip.x) offset.x = clip.x - min.x;
		else if (max.x < clip.z) offset.x = clip.z - max.x;
		if (max.y - min.y < clip.w - clip.y || max.y < clip.w) offset.y = clip.w - max.y;
		else if (min.y > clip.y) offset.y = clip.y - min.y;
		return offset;
	}

	public Vector2 GetViewSize()
	{
		if (hasClipping) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	// Brings the anchored widgets under the panel up to date.
	public void Refresh()
	{
		UIRect[] rects = GetComponentsInChildren<UIRect>();
		for (int i = 0; i < rects.Length; ++i)
		{
			if (rects[i] != this && rects[i].isAnchored) rects[i].ResetAnchors();
		}
	}

	public void Update()
	{
		Refresh();
	}
}
