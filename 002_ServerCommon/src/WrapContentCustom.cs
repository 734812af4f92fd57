using UnityEngine;

/// <summary>
/// Keeps only the children of a long grid that lie inside the clipped area of its panel (and one
/// cell around it) active, so a scrolled list draws only what can be seen. Screens call
/// WrapContent after the grid is placed, and DestoryChild to drop one of the children.
/// </summary>
public class WrapContentCustom : MonoBehaviour
{
	public void WrapContent()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null)
			return;

		UIGrid grid = GetComponent<UIGrid>();
		float marginX = grid != null ? grid.cellWidth : 0f;
		float marginY = grid != null ? grid.cellHeight : 0f;

		Vector4 clip = panel.baseClipRegion;
		Vector2 offset = panel.clipOffset;
		float minX = clip.x + offset.x - clip.z * 0.5f - marginX;
		float maxX = clip.x + offset.x + clip.z * 0.5f + marginX;
		float minY = clip.y + offset.y - clip.w * 0.5f - marginY;
		float maxY = clip.y + offset.y + clip.w * 0.5f + marginY;

		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			Vector3 pos = panel.transform.InverseTransformPoint(child.position);
			bool visible = pos.x >= minX && pos.x <= maxX && pos.y >= minY && pos.y <= maxY;
			child.gameObject.SetActive(visible);
		}
	}

	public void DestoryChild(GameObject child)
	{
		child.transform.parent = null;
		Destroy(child);

		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null)
			grid.Reposition();
		WrapContent();
	}
}
