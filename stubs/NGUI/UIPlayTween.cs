// Stand-in for NGUI's UIPlayTween.
using System.Collections.Generic;
using UnityEngine;

// Plays the tweens of a target object (this object when none) together, in the direction asked (reversed when
// playDirection is Reverse, each tween turned round when Toggle); when all have finished it runs onFinished and,
// if disableWhenFinished matches the direction, hides the target.
public class UIPlayTween : MonoBehaviour
{
	// The program's AnimationOrTween numbers (see AnimationOrTweenValue).
	const int Forward = 1;
	const int Toggle = 0;
	const int Reverse = -1;
	const int DisableAfterForward = 1;
	const int DisableAfterReverse = -1;

	public GameObject tweenTarget;
	public AnimationOrTweenValue playDirection = new AnimationOrTweenValue(Forward);
	public AnimationOrTweenValue disableWhenFinished = new AnimationOrTweenValue(0);
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UITweener[] mTweens;
	bool mPlaying;
	bool mForward;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (playDirection.number == Reverse) forward = !forward;
		mForward = forward;
		mTweens = go.GetComponents<UITweener>();
		mPlaying = true;
		if (mTweens.Length == 0)
		{
			Finish();
			return;
		}
		for (int i = 0; i < mTweens.Length; ++i)
		{
			UITweener tw = mTweens[i];
			EventDelegate.Add(tw.onFinished, OnTweenFinished);
			tw.Play(playDirection.number == Toggle ? !tw.playingForward : forward);
		}
	}

	void OnTweenFinished()
	{
		if (!mPlaying) return;
		for (int i = 0; i < mTweens.Length; ++i)
		{
			if (mTweens[i] != null && mTweens[i].enabled) return;
		}
		Finish();
	}

	void Finish()
	{
		mPlaying = false;
		EventDelegate.Execute(onFinished);
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		int disable = disableWhenFinished.number;
		if ((disable == DisableAfterForward && mForward) || (disable == DisableAfterReverse && !mForward)) go.SetActive(false);
	}
}
