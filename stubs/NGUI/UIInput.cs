// Stand-in for NGUI's UIInput.
using System.Collections.Generic;
using UnityEngine;

// An editable text shown in its label (the default text while empty); onChange runs when the value changes,
// onSubmit when the text is submitted.
public class UIInput : MonoBehaviour
{
	public enum OnReturnKey
	{
		Default,
		Submit,
	}

	// The input whose onChange or onSubmit list is running.
	public static UIInput current;

	public UILabel label;
	public int characterLimit = 0;
	public OnReturnKey onReturnKey = OnReturnKey.Default;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText;
	bool mSelected;

	public string defaultText
	{
		get { InitDefaultText(); return mDefaultText; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			InitDefaultText();
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			Run(onChange);
		}
	}

	public bool isSelected
	{
		get { return mSelected; }
		set
		{
			mSelected = value;
			UpdateLabel();
		}
	}

	// Sends the text: runs onSubmit with this input as current.
	public void Submit()
	{
		Run(onSubmit);
	}

	void Start()
	{
		InitDefaultText();
		UpdateLabel();
	}

	void OnSelect(bool selected)
	{
		isSelected = selected;
	}

	// The label's text at the start is the default text.
	void InitDefaultText()
	{
		if (mDefaultText == null) mDefaultText = label != null ? label.text : "";
	}

	void UpdateLabel()
	{
		if (label == null) return;
		label.text = (mValue.Length == 0 && !mSelected) ? (mDefaultText ?? "") : mValue;
	}

	void Run(List<EventDelegate> list)
	{
		UIInput previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = previous;
		}
	}
}
