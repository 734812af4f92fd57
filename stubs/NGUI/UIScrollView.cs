// Stand-in for NGUI's UIScrollView.
using UnityEngine;

// The content under a clipped panel, moved against the panel's clip region. Moving the content by d moves this
// object by d and the panel's clip offset by -d (NGUIMath.MoveContent).
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Custom,
	}

	public Movement movement = Movement.Horizontal;
	// The directions the content may move in, for Movement.Custom (x: across, y: up and down).
	public Vector2 customMovement = new Vector2(1f, 0f);
	// How far the content glides on after a drag: the glide's speed is the last drag step times this.
	public float momentumAmount = 35f;
	// The speed (local units a second) the content glides at; it slows down and stops by itself.
	public Vector3 currentMomentum = Vector3.zero;
	public bool smoothDragStart = true;
	public bool iOSDragEmulation = true;

	UIPanel mPanel;
	bool mPressed;
	bool mDragged;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging
	{
		get { return mPressed && mDragged; }
	}

	// The box around the content's widgets, in this object's space.
	public Bounds bounds
	{
		get
		{
			Vector4 b = NGUIMath.WidgetBoundsInOwnSpace(transform);
			return new Bounds(new Vector3((b.x + b.z) * 0.5f, (b.y + b.w) * 0.5f, 0f), new Vector3(b.z - b.x, b.w - b.y, 0f));
		}
	}

	bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || (movement == Movement.Custom && customMovement.x != 0f); }
	}

	bool canMoveVertically
	{
		get { return movement == Movement.Vertical || (movement == Movement.Custom && customMovement.y != 0f); }
	}

	// The clip region's edges in this object's space (x = left, y = bottom, z = right, w = top).
	Vector4 clipEdges
	{
		get { return panel != null ? panel.localClipEdges : Vector4.zero; }
	}

	public void MoveRelative(Vector3 relative)
	{
		NGUIMath.MoveContent(this, relative);
	}

	// Moves by a distance in world units.
	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	// Shows the part of the content at x (0: left edge, 1: right edge) and y (0: top edge, 1: bottom edge).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Vector4 b = NGUIMath.WidgetBoundsInOwnSpace(transform);
		Vector4 clip = clipEdges;
		float hx = (clip.z - clip.x) * 0.5f;
		float hy = (clip.w - clip.y) * 0.5f;
		float cx = (clip.x + clip.z) * 0.5f;
		float cy = (clip.y + clip.w) * 0.5f;
		// Where the clip's centre goes for 0 and 1 on each axis.
		float wantX = Mathf.Lerp(b.x + hx, b.z - hx, x);
		float wantY = Mathf.Lerp(b.w - hy, b.y + hy, y);
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = cx - wantX;
		if (canMoveVertically) move.y = cy - wantY;
		MoveRelative(move);
	}

	// The content's top left corner to the clip's top left corner.
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	// Brings content that has left the clip region back: content smaller than the clip sits at its top left,
	// larger content covers the whole clip. Returns whether anything had to move.
	public bool RestrictWithinBounds(bool instant)
	{
		if (panel == null) return false;
		Vector4 b = NGUIMath.WidgetBoundsInOwnSpace(transform);
		Vector3 move = panel.CalculateConstrainOffset(new Vector2(b.x, b.y), new Vector2(b.z, b.w));
		if (!canMoveHorizontally) move.x = 0f;
		if (!canMoveVertically) move.y = 0f;
		move.z = 0f;
		if (move.sqrMagnitude < 0.0001f) return false;
		if (instant)
		{
			DisableSpring();
			MoveRelative(move);
		}
		else
		{
			SpringPanel.Begin(gameObject, transform.localPosition + move, 13f);
		}
		return true;
	}

	// A turn of the mouse wheel: moves the content by delta times the clip region's size along the scroll
	// direction (a positive delta shows what is above or to the left), then keeps it within bounds.
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		Vector4 clip = clipEdges;
		Vector3 move = Vector3.zero;
		if (canMoveVertically) move.y = -delta * (clip.w - clip.y);
		else if (canMoveHorizontally) move.x = delta * (clip.z - clip.x);
		MoveRelative(move);
		RestrictWithinBounds(false);
	}

	void Update()
	{
		if (mPressed || currentMomentum.sqrMagnitude < 0.01f) return;
		float dt = Time.deltaTime;
		MoveRelative(currentMomentum * dt);
		currentMomentum = currentMomentum * (float)System.Math.Exp(-10f * dt);
		if (currentMomentum.sqrMagnitude < 0.01f)
		{
			currentMomentum = Vector3.zero;
			RestrictWithinBounds(false);
		}
	}

	// Press(true) when a finger goes down on the content (it stops gliding), Press(false) when it lifts:
	// then the content glides on, and springs back within the clip.
	public void Press(bool pressed)
	{
		mPressed = pressed;
		mDragged = false;
		if (pressed)
		{
			currentMomentum = Vector3.zero;
			DisableSpring();
		}
		else if (currentMomentum.sqrMagnitude < 0.01f) RestrictWithinBounds(false);
	}

	// A drag of the pressed content by delta (local units), along the directions it may move in.
	internal void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		mDragged = true;
		Vector3 move = Vector3.zero;
		if (canMoveHorizontally) move.x = movement == Movement.Custom ? delta.x * customMovement.x : delta.x;
		if (canMoveVertically) move.y = movement == Movement.Custom ? delta.y * customMovement.y : delta.y;
		MoveRelative(move);
		currentMomentum = move * momentumAmount;
	}
}
