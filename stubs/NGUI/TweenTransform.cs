// Stand-in for NGUI's TweenTransform: moves, turns and scales the object from one transform's place to another's.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	Vector3 mStartPos;
	Quaternion mStartRot;
	Vector3 mStartScale;
	bool mHaveStart;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (from == null && !mHaveStart)
		{
			// Without a "from", the tween starts where the object is.
			mHaveStart = true;
			mStartPos = transform.position;
			mStartRot = transform.rotation;
			mStartScale = transform.localScale;
		}
		Vector3 pos = from != null ? from.position : mStartPos;
		Quaternion rot = from != null ? from.rotation : mStartRot;
		Vector3 scale = from != null ? from.localScale : mStartScale;
		transform.position = pos * (1f - factor) + to.position * factor;
		transform.rotation = Quaternion.Slerp(rot, to.rotation, factor);
		transform.localScale = scale * (1f - factor) + to.localScale * factor;
	}
}
