// Stand-in for NGUI's UIWidget: a rectangle of width x height around its pivot, with colour, alpha and depth.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mWidth = 100;
	protected int mHeight = 100;
	protected int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public virtual Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value < 0 ? 0 : value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value < 0 ? 0 : value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Snaps the widget to whole pixels; kinds that know their art's size also take that size.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		transform.localPosition = pos;
	}

	// The widget's edges in its own transform's space: x = left, y = bottom, z = right, w = top.
	internal Vector4 localEdges
	{
		get
		{
			Vector2 po = NGUIMath.GetPivotOffset(mPivot);
			float left = -po.x * mWidth;
			float bottom = -po.y * mHeight;
			return new Vector4(left, bottom, left + mWidth, bottom + mHeight);
		}
	}

	protected override void OnAnchor()
	{
		Vector4 edges = localEdges;
		Vector3 pos = transform.localPosition;
		float left = pos.x + edges.x;
		float bottom = pos.y + edges.y;
		float right = pos.x + edges.z;
		float top = pos.y + edges.w;

		if (leftAnchor.target != null) left = AnchorEdge(leftAnchor, true);
		if (rightAnchor.target != null) right = AnchorEdge(rightAnchor, true);
		if (bottomAnchor.target != null) bottom = AnchorEdge(bottomAnchor, false);
		if (topAnchor.target != null) top = AnchorEdge(topAnchor, false);

		mWidth = Mathf.Max(0, Mathf.RoundToInt(right - left));
		mHeight = Mathf.Max(0, Mathf.RoundToInt(top - bottom));
		Vector2 po = NGUIMath.GetPivotOffset(mPivot);
		pos.x = left + po.x * mWidth;
		pos.y = bottom + po.y * mHeight;
		transform.localPosition = pos;
	}

	// Where an anchored edge lies in the space of this widget's parent.
	float AnchorEdge(AnchorPoint anchor, bool horizontal)
	{
		Vector4 r = NGUIMath.RectInParentSpace(anchor.target, transform.parent);
		float from = horizontal ? r.x : r.y;
		float to = horizontal ? r.z : r.w;
		return Mathf.Lerp(from, to, anchor.relative) + anchor.absolute;
	}

	protected virtual void Update()
	{
		if (isAnchored) OnAnchor();
	}
}
