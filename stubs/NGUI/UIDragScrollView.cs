// Stand-in for NGUI's UIDragScrollView.
using UnityEngine;

// Passes presses and drags on its object to a scroll view (the one set, else the one above it).
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView target
	{
		get
		{
			if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
			return scrollView;
		}
	}

	void OnPress(bool pressed)
	{
		if (enabled && target != null) target.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && target != null) target.Drag(delta);
	}
}
