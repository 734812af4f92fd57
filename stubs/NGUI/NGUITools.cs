// Stand-in for NGUI's NGUITools: helpers to add, find and remove interface objects.
using UnityEngine;

public static class NGUITools
{
	// A copy of prefab (named as the engine names a copy) as the last child of parent, at the parent's origin with no rotation and unit
	// scale, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		// Made under the parent, so that its scripts wake only if the parent is active.
		GameObject go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Destroys an object at the end of the frame; a transform stands for its object. The object leaves its
	// parent at once, so the parent's child count and lists no longer hold it.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		Object.DestroyImmediate(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		while (t.childCount > 0) Destroy(t.GetChild(t.childCount - 1).gameObject);
	}

	// Whether the behaviour is enabled on an object active in the hierarchy.
	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	// The first T on the object or above it.
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	// A box collider (added if missing) around the widgets of the object, so that it takes touches.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		Vector4 b = NGUIMath.WidgetBoundsInOwnSpace(go.transform);
		box.center = new Vector3((b.x + b.z) * 0.5f, (b.y + b.w) * 0.5f, 0f);
		box.size = new Vector3(b.z - b.x, b.w - b.y, 0f);
		return box;
	}
}
