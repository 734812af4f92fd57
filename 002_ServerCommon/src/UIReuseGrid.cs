using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A grid of cells made from one cell prefab and reused: DataList holds the data, CellListData
/// the cells; UpdateAllCellData shows DataList[i] on CellListData[i], makes cells as the list
/// grows, hides those left over, and lets the UIGrid on the same object place them.
/// </summary>
public class UIReuseGrid : MonoBehaviour
{
	// The cell prefab (a UIReuseScrollViewCell, e.g. NewIconManage).
	public GameObject CellPrefab;

	public List<IReuseCellData> DataList = new List<IReuseCellData>();
	public List<UIReuseScrollViewCell> CellListData = new List<UIReuseScrollViewCell>();

	public void AddItem(IReuseCellData data, bool bUpdate = true)
	{
		DataList.Add(data);
		if (bUpdate)
			UpdateAllCellData();
	}

	public void RemoveItem(IReuseCellData data, bool bUpdate = true)
	{
		DataList.Remove(data);
		if (bUpdate)
			UpdateAllCellData();
	}

	public void ChangeItem(List<IReuseCellData> dataList)
	{
		DataList = new List<IReuseCellData>(dataList);
		UpdateAllCellData();
	}

	public void ClearItem(bool bUpdate = true)
	{
		DataList.Clear();
		if (bUpdate)
			UpdateAllCellData();
	}

	/// <summary>
	/// The Index of the data that shows this hero or pet (manidx), or -1.
	/// </summary>
	public int GetIndex(long manidx)
	{
		IReuseCellData data = DataList.Find(row =>
			(row.heroCompanionData != null && row.heroCompanionData.manidx == manidx) ||
			(row.heroCompanionData == null && row.petCompanionData != null && row.petCompanionData.manidx == manidx));
		return data != null ? data.Index : -1;
	}

	public void UpdateAllCellData()
	{
		while (CellListData.Count < DataList.Count)
		{
			GameObject cell = NGUITools.AddChild(gameObject, CellPrefab);
			CellListData.Add(cell.GetComponent<UIReuseScrollViewCell>());
		}

		for (int i = 0; i < CellListData.Count; i++)
		{
			bool used = i < DataList.Count;
			CellListData[i].gameObject.SetActive(used);
			if (used)
				CellListData[i].UpdateData(DataList[i]);
		}

		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null)
			grid.Reposition();
	}
}
