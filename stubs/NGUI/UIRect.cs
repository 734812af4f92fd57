// Stand-in for NGUI's UIRect: the base of widgets and panels, with alpha and the four edge anchors.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// One edge's anchor: the edge follows the target's same edge, offset by absolute pixels.
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	internal bool isAnchored
	{
		get
		{
			return leftAnchor.target != null || rightAnchor.target != null
				|| bottomAnchor.target != null || topAnchor.target != null;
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
