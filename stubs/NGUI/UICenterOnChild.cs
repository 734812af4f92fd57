// Stand-in for NGUI's UICenterOnChild.
using UnityEngine;

// Springs the scroll view above it so that the child (of this object) nearest the clip region's centre sits at
// that centre.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	// Called with the child being centred.
	public OnCenterCallback onCenter;

	void Start()
	{
		Recenter();
	}

	void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		if (sv == null || sv.panel == null || transform.childCount == 0) return;
		Transform panelTrans = sv.transform;
		Vector4 clip = sv.panel.localClipEdges;
		Vector3 centre = new Vector3((clip.x + clip.z) * 0.5f, (clip.y + clip.w) * 0.5f, 0f);

		Transform closest = null;
		float best = float.MaxValue;
		Vector3 closestPos = Vector3.zero;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			Vector3 p = panelTrans.InverseTransformPoint(t.position);
			p.z = 0f;
			float d = (p - centre).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = t;
				closestPos = p;
			}
		}
		if (closest == null) return;
		SpringPanel.Begin(sv.gameObject, panelTrans.localPosition + (centre - closestPos), springStrength);
		if (onCenter != null) onCenter(closest.gameObject);
	}
}
