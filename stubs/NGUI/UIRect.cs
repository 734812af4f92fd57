// Stand-in for NGUI's UIRect: the base of widgets and panels, with alpha and the four edge anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// One edge's anchor: the edge follows the target's same edge, offset by absolute pixels. It reads and
	// writes its rectangle's own anchor data, so that a copy of the rectangle has its own anchors.
	public class AnchorPoint
	{
		readonly UIRect mRect;
		readonly int mEdge;

		internal AnchorPoint(UIRect rect, int edge)
		{
			mRect = rect;
			mEdge = edge;
		}

		internal Transform target
		{
			get { return mRect.mAnchorTargets[mEdge]; }
		}

		internal float relative
		{
			get { return mRect.mAnchorRelative[mEdge]; }
		}

		public int absolute
		{
			get { return mRect.mAnchorAbsolute[mEdge]; }
			set { mRect.mAnchorAbsolute[mEdge] = value; }
		}

		internal void Set(Transform target, float relative, int absolute)
		{
			mRect.mAnchorTargets[mEdge] = target;
			mRect.mAnchorRelative[mEdge] = relative;
			mRect.mAnchorAbsolute[mEdge] = absolute;
		}
	}

	// Per edge: left, right, bottom, top.
	Transform[] mAnchorTargets = new Transform[4];
	float[] mAnchorRelative = new float[] { 0f, 1f, 0f, 1f };
	int[] mAnchorAbsolute = new int[4];

	public AnchorPoint leftAnchor
	{
		get { return new AnchorPoint(this, 0); }
	}

	public AnchorPoint rightAnchor
	{
		get { return new AnchorPoint(this, 1); }
	}

	public AnchorPoint bottomAnchor
	{
		get { return new AnchorPoint(this, 2); }
	}

	public AnchorPoint topAnchor
	{
		get { return new AnchorPoint(this, 3); }
	}

	public abstract float alpha { get; set; }

	internal bool isAnchored
	{
		get
		{
			for (int i = 0; i < 4; ++i)
			{
				if (mAnchorTargets[i] != null) return true;
			}
			return false;
		}
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
		ResetAnchors();
	}

	public void ResetAnchors()
	{
		OnAnchor();
	}

	// Places the rectangle after its anchors; what that moves depends on the kind of rectangle.
	protected virtual void OnAnchor() { }
}
