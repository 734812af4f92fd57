// Stand-in for NGUI's UITable.
using System.Collections.Generic;
using UnityEngine;

// Stacks its active children top to bottom, each after the widgets it holds, with padding.y between them and
// padding.x on the left.
public class UITable : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Alphabetic,
	}

	public Sorting sorting = Sorting.None;
	public Vector2 padding = Vector2.zero;

	bool mReposition = false;

	// Set to place the children at the next Update.
	public bool repositionNow
	{
		get { return mReposition; }
		set { mReposition = value; }
	}

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (mReposition)
		{
			mReposition = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		mReposition = false;
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) NGUIMath.StableSort(list, SortByName);

		float y = 0f;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform child = list[i];
			// x = left, y = bottom, z = right, w = top of the child's widgets, in the child's space.
			Vector4 b = NGUIMath.WidgetBoundsInOwnSpace(child);
			Vector3 scale = child.localScale;
			float top = y + padding.y;
			child.localPosition = new Vector3(padding.x - b.x * scale.x, -top - b.w * scale.y, child.localPosition.z);
			y = top + (b.w - b.y) * scale.y;
		}
	}

	static int SortByName(Transform a, Transform b)
	{
		return string.CompareOrdinal(a.name, b.name);
	}
}
