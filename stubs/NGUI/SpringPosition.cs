// Stand-in for NGUI's SpringPosition.
using UnityEngine;

// Pulls the object's local position to a target, fast at first and slower as it nears (strength: how quickly),
// then stops and calls onFinished.
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	internal Vector3 target = Vector3.zero;
	internal float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 pos = transform.localPosition;
		Vector3 next = NGUIMath.SpringLerp(pos, target, strength, Time.deltaTime);
		if ((next - target).sqrMagnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
			if (onFinished != null) onFinished();
			return;
		}
		transform.localPosition = next;
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
