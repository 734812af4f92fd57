// Stand-in for NGUI's UIButton.
using System.Collections.Generic;
using UnityEngine;

// A clickable widget whose onClick list runs when it is clicked while enabled; its state (normal or disabled)
// shows in the colour and sprite of the widget on its object.
public class UIButton : MonoBehaviour
{
	// The button whose onClick list is running.
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	Color mDefaultColor = Color.white;
	Color mDisabledColor = Color.grey;
	Color mHover = Color.white;
	Color mPressed = Color.white;
	string mNormalSprite;
	bool mIsEnabled = true;
	bool mDefaultColorSet;
	UIWidget mWidget;

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; mDefaultColorSet = true; ShowState(); }
	}

	public Color disabledColor
	{
		get { Init(); return mDisabledColor; }
		set { Init(); mDisabledColor = value; ShowState(); }
	}

	public Color hover
	{
		get { return mHover; }
		set { mHover = value; }
	}

	public Color pressed
	{
		get { return mPressed; }
		set { mPressed = value; }
	}

	public string normalSprite
	{
		get { Init(); return mNormalSprite; }
		set { Init(); mNormalSprite = value; ShowState(); }
	}

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			Init();
			mIsEnabled = value;
			ShowState();
		}
	}

	void Awake()
	{
		Init();
	}

	// The widget's colour and sprite when the button first finds it are the normal state's.
	void Init()
	{
		if (mWidget != null) return;
		mWidget = GetComponent<UIWidget>();
		if (mWidget == null) return;
		if (!mDefaultColorSet) mDefaultColor = mWidget.color;
		UISprite sprite = mWidget as UISprite;
		if (sprite != null && mNormalSprite == null) mNormalSprite = sprite.spriteName;
	}

	void ShowState()
	{
		if (mWidget == null) return;
		mWidget.color = mIsEnabled ? mDefaultColor : mDisabledColor;
		UISprite sprite = mWidget as UISprite;
		if (sprite != null && mIsEnabled && !string.IsNullOrEmpty(mNormalSprite)) sprite.spriteName = mNormalSprite;
	}

	// The click message (sent by the input or by SendMessage("OnClick")).
	void OnClick()
	{
		if (!isEnabled) return;
		UIButton previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = previous;
		}
	}
}
