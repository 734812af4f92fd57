// Stand-in for NGUI's UIGrid.
using System.Collections.Generic;
using UnityEngine;

// Places its children in cells, left to right, maxPerLine to a row (0: one row), rows going down; the block of
// cells is placed around the grid after its pivot.
public class UIGrid : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Alphabetic,
		Custom,
	}

	public Sorting sorting = Sorting.None;
	public System.Comparison<Transform> onCustomSort;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	bool mReposition = false;

	// Set to place the children at the next Update.
	public bool repositionNow
	{
		get { return mReposition; }
		set { mReposition = value; }
	}

	// The children that take a cell (the active ones, unless hideInactive is off), in cell order.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) NGUIMath.StableSort(list, SortByName);
		else if (sorting == Sorting.Custom && onCustomSort != null) NGUIMath.StableSort(list, onCustomSort);
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	static int SortByName(Transform a, Transform b)
	{
		return string.CompareOrdinal(a.name, b.name);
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
		List<Transform> list = GetChildList();
		int maxColumn = 0;
		int maxRow = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			int column = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			if (column > maxColumn) maxColumn = column;
			if (row > maxRow) maxRow = row;
		}

		// The cells' centres span [0, maxColumn * cellWidth] x [-maxRow * cellHeight, 0]; the pivot picks
		// which point of that span sits at the grid's origin.
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float offsetX = Mathf.Lerp(0f, maxColumn * cellWidth, po.x);
		float offsetY = Mathf.Lerp(-maxRow * cellHeight, 0f, po.y);

		for (int i = 0; i < list.Count; ++i)
		{
			int column = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			float z = t.localPosition.z;
			t.localPosition = new Vector3(column * cellWidth - offsetX, -row * cellHeight - offsetY, z);
		}
	}
}
