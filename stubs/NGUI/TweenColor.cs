// Stand-in for NGUI's TweenColor: tweens the colour of the widget on the object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;
	bool mCached;
	Color mColor = Color.white;

	UIWidget widget
	{
		get
		{
			if (!mCached)
			{
				mCached = true;
				mWidget = GetComponent<UIWidget>();
			}
			return mWidget;
		}
	}

	// The widget's colour (kept here when the object has no widget).
	Color value
	{
		get { return widget != null ? widget.color : mColor; }
		set
		{
			mColor = value;
			if (widget != null) widget.color = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}

	public override void SetStartToCurrentValue()
	{
		from = value;
	}
}
