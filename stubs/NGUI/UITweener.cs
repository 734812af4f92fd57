// Stand-in for NGUI's UITweener.
using System.Collections.Generic;
using UnityEngine;

// Moves a value from "from" to "to" over duration seconds (after delay) on the engine's clock, forward or in
// reverse; at the end it disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		BounceIn,
	}

	// The tween whose onFinished list is running.
	public static UITweener current;

	public Method method = Method.Linear;
	// Eases the factor further, when set.
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mStartTime = 0f;
	float mFactor = 0f;
	int mDirection = 1;

	// How far the tween has come, from 0 (from) to 1 (to).
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	internal bool playingForward
	{
		get { return mDirection > 0; }
	}

	void Update()
	{
		float time = Time.time;
		if (!mStarted)
		{
			// The first frame only sets the start; the delay counts from here.
			mStarted = true;
			mStartTime = time + delay;
			return;
		}
		if (time < mStartTime) return;

		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step * mDirection;

		if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onFinished);
			}
			finally
			{
				current = previous;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	// Sets the value at a factor of the way (eased by the method and the curve).
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.BounceIn) val = 1f - Bounce(1f - val);
		if (animationCurve != null) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	// A ball dropped from 1 that bounces down to 0 as t goes from 0 to 1, turned over (0 to 1).
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	// Back to the start of the current direction: "from" when playing forward, "to" in reverse.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0 ? 0f : 1f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	public void AddOnFinished(EventDelegate del)
	{
		EventDelegate.Add(onFinished, del);
	}

	// Takes the current value as "from".
	public virtual void SetStartToCurrentValue() { }

	// Starts a tween of type T on go, from its current value, that plays forward at once.
	internal static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
