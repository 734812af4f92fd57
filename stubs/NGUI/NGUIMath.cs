// Stand-in for NGUI's NGUIMath: pivot offsets, and the rectangle sums the widgets' layout uses.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIMath
{
	// Where the pivot lies in a rectangle, as a fraction of its width (x, from the left) and height (y, from the bottom).
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	// Sorts keeping the order of equal items.
	internal static void StableSort<T>(List<T> list, System.Comparison<T> comparison)
	{
		List<KeyValuePair<int, T>> indexed = new List<KeyValuePair<int, T>>(list.Count);
		for (int i = 0; i < list.Count; ++i) indexed.Add(new KeyValuePair<int, T>(i, list[i]));
		indexed.Sort(delegate (KeyValuePair<int, T> a, KeyValuePair<int, T> b)
		{
			int c = comparison(a.Value, b.Value);
			return c != 0 ? c : a.Key.CompareTo(b.Key);
		});
		for (int i = 0; i < list.Count; ++i) list[i] = indexed[i].Value;
	}

	// The rectangle (x = left, y = bottom, z = right, w = top) around the active widgets under root
	// (root's own included), in root's space; a zero rectangle when there are none. Rotations are not followed.
	internal static Vector4 WidgetBoundsInOwnSpace(Transform root)
	{
		bool any = false;
		Vector4 r = Vector4.zero;
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			Vector4 e = w.localEdges;
			Vector3 min = new Vector3(e.x, e.y, 0f);
			Vector3 max = new Vector3(e.z, e.w, 0f);
			for (Transform t = w.transform; t != root && t != null; t = t.parent)
			{
				min = Vector3.Scale(min, t.localScale) + t.localPosition;
				max = Vector3.Scale(max, t.localScale) + t.localPosition;
			}
			float left = Mathf.Min(min.x, max.x), right = Mathf.Max(min.x, max.x);
			float bottom = Mathf.Min(min.y, max.y), top = Mathf.Max(min.y, max.y);
			if (!any)
			{
				r = new Vector4(left, bottom, right, top);
				any = true;
			}
			else
			{
				r = new Vector4(Mathf.Min(r.x, left), Mathf.Min(r.y, bottom), Mathf.Max(r.z, right), Mathf.Max(r.w, top));
			}
		}
		return r;
	}

	// The target's rectangle (its widget, else its panel's clipping, else its position) in space's
	// coordinates (world coordinates when space is null): x = left, y = bottom, z = right, w = top.
	internal static Vector4 RectInParentSpace(Transform target, Transform space)
	{
		Vector4 e = Vector4.zero;
		UIWidget w = target.GetComponent<UIWidget>();
		if (w != null) e = w.localEdges;
		else
		{
			UIPanel p = target.GetComponent<UIPanel>();
			if (p != null) e = p.localClipEdges;
		}
		Vector3 a = target.TransformPoint(new Vector3(e.x, e.y, 0f));
		Vector3 b = target.TransformPoint(new Vector3(e.z, e.w, 0f));
		if (space != null)
		{
			a = space.InverseTransformPoint(a);
			b = space.InverseTransformPoint(b);
		}
		return new Vector4(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
	}

	// A step of a spring pull from "from" to "to": the remaining way shrinks by e^(-strength * deltaTime).
	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		float t = 1f - (float)System.Math.Exp(-strength * deltaTime);
		return from + (to - from) * t;
	}

	// Moves a clipped panel's content by delta (the object's local position), and its clip offset
	// the other way, so the clip region stays in place while the content scrolls.
	internal static void MoveContent(Component c, Vector3 delta)
	{
		Transform t = c.transform;
		t.localPosition = t.localPosition + delta;
		UIPanel panel = c.GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = panel.clipOffset - new Vector2(delta.x, delta.y);
	}
}
