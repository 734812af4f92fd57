// Stand-in for NGUI's UIToggle.
using System.Collections.Generic;
using UnityEngine;

// An on/off switch; toggles that share a group number (not 0) act as radio buttons: turning one on turns the
// others off, and the one that is on stays on when clicked.
public class UIToggle : MonoBehaviour
{
	// The toggle whose onChange list is running.
	public static UIToggle current;

	// The enabled toggles, searched for the others of a group.
	static readonly List<UIToggle> mEnabled = new List<UIToggle>();

	public int group = 0;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value, true);
		}
	}

	void OnEnable()
	{
		if (!mEnabled.Contains(this)) mEnabled.Add(this);
	}

	void OnDisable()
	{
		mEnabled.Remove(this);
	}

	void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive, true);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	public void Set(bool state, bool notify)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			UIToggle[] others = mEnabled.ToArray();
			for (int i = 0; i < others.Length; ++i)
			{
				UIToggle other = others[i];
				if (other != this && other.group == group) other.Set(false, true);
			}
		}

		mIsActive = state;

		if (notify)
		{
			UIToggle previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}
}
