// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget or panel on the object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	bool mCached;
	float mAlpha = 1f;

	UIRect rect
	{
		get
		{
			if (!mCached)
			{
				mCached = true;
				mRect = GetComponent<UIRect>();
			}
			return mRect;
		}
	}

	// The alpha of the widget or panel (kept here when the object has neither).
	public float value
	{
		get { return rect != null ? rect.alpha : mAlpha; }
		set
		{
			mAlpha = value;
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public override void SetStartToCurrentValue()
	{
		from = value;
	}
}
