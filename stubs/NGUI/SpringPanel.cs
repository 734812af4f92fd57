// Stand-in for NGUI's SpringPanel.
using UnityEngine;

// Pulls a clipped panel's content (a scroll view) to a local position like SpringPosition, moving the panel's
// clip offset the other way so the clip stays where it is on screen.
public class SpringPanel : MonoBehaviour
{
	internal Vector3 target = Vector3.zero;
	internal float strength = 10f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		NGUIMath.MoveContent(this, after - before);
		if (done) enabled = false;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
