// Stand-in for NGUI's UIWrapContent.
using System.Collections.Generic;
using UnityEngine;

// Keeps its children in a row (or column, after the scroll view's movement) itemSize apart, in the order of
// their positions.
public class UIWrapContent : MonoBehaviour
{
	// Distance between two children's centres.
	readonly int itemSize = 100;

	// Orders the children by where they are along the scroll direction and puts them itemSize apart, the first
	// at this object's origin.
	public void SortBasedOnScrollMovement()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		bool horizontal = sv == null || sv.movement != UIScrollView.Movement.Vertical;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) children.Add(transform.GetChild(i));
		if (horizontal) NGUIMath.StableSort(children, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else NGUIMath.StableSort(children, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < children.Count; ++i)
		{
			Transform t = children[i];
			t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
		}
	}
}
