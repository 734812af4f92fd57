using UnityEngine;
using System.Collections;
using ServerCommon.DataTables;
using System.Collections.Generic;

/// <summary>
/// Blocks repeated taps by removing this object's click handlers for a few frames, then restoring
/// them.
/// </summary>
public class MultiTouchBlock : MonoBehaviour {

	public void DoesNotSupportMultiTouch()
	{
		UIButton _CurButton = this.GetComponent<UIButton>();
		if(_CurButton != null)
		{
			StartCoroutine(this.DoesNotSupportMultiTouch_Button(_CurButton));
		}

		UIEventTrigger _CurTrigger = this.GetComponent<UIEventTrigger>();
		if(_CurTrigger != null)
		{
			StartCoroutine(this.DoesNotSupportMultiTouch_Trigger(_CurTrigger));
		}
	}

	private IEnumerator DoesNotSupportMultiTouch_Button(UIButton _CurButton)
	{
		if(_CurButton != null)
		{
			if(_CurButton.onClick == null)
			{
				yield break;
			}
			// Copies the handlers before clearing, because the copy is what gets added back.
			List<EventDelegate> ClickEvent = new List<EventDelegate>(_CurButton.onClick);
			_CurButton.onClick.Clear();
			// Taps during these three frames reach no handler at all.
			yield return null;
			yield return null;
			yield return null;
			for(int i = 0; i < ClickEvent.Count; ++i)
			{
				EventDelegate.Add(_CurButton.onClick, ClickEvent[i]);
			}
		}
	}

	private IEnumerator DoesNotSupportMultiTouch_Trigger(UIEventTrigger _CurTrigger)
	{
		if(_CurTrigger != null)
		{
			if(_CurTrigger.onClick == null)
			{
				yield break;
			}
			// Same as the button path: copy, clear, wait three frames, restore.
			List<EventDelegate> TriggerEvent = new List<EventDelegate>(_CurTrigger.onClick);
			_CurTrigger.onClick.Clear();
			yield return null;
			yield return null;
			yield return null;
			for(int i = 0; i < TriggerEvent.Count; ++i)
			{
				EventDelegate.Add(_CurTrigger.onClick, TriggerEvent[i]);
			}
		}
	}
}
