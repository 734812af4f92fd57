using UnityEngine;

/// <summary>
/// A cell of a UIReuseGrid: the grid hands it the data of the place it stands for.
/// </summary>
public abstract class UIReuseScrollViewCell : MonoBehaviour
{
	public abstract int Index { get; set; }

	public abstract void UpdateData(IReuseCellData CellData);
}
