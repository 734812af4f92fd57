/*
 * Blocks repeated presses on this object's UIButton and UIEventTrigger for a few frames.
 * DoesNotSupportMultiTouch copies each component's onClick handlers, clears them, and starts a
 * coroutine that re-adds them three frames later. While a coroutine waits, the copied list and its
 * owner are parked in the pending fields, so OnDisable can restore them if the object is disabled
 * mid-wait.
 */
using UnityEngine;
using System.Collections;
using ServerCommon.DataTables;
using System.Collections.Generic;

public class MultiTouchBlock : MonoBehaviour {

	private UIButton m_PendingButton;
	private List<EventDelegate> m_PendingClick;
	private UIEventTrigger m_PendingTrigger;
	private List<EventDelegate> m_PendingTriggerClick;

	void OnDisable()
	{
		// Coroutines stop with the object, so put back any handlers still held.
		if(m_PendingClick != null && m_PendingButton != null)
		{
			for(int i = 0; i < m_PendingClick.Count; ++i)
			{
				EventDelegate.Add(m_PendingButton.onClick, m_PendingClick[i]);
			}
		}
		// Cleared even when nothing was restored, so a later disable cannot add the same handlers
		// twice.
		m_PendingClick = null;
		m_PendingButton = null;
		if(m_PendingTriggerClick != null && m_PendingTrigger != null)
		{
			for(int i = 0; i < m_PendingTriggerClick.Count; ++i)
			{
				EventDelegate.Add(m_PendingTrigger.onClick, m_PendingTriggerClick[i]);
			}
		}
		m_PendingTriggerClick = null;
		m_PendingTrigger = null;
	}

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
			// A null onClick ends the coroutine at once and leaves the pending fields untouched.
			if(_CurButton.onClick == null)
			{
				yield break;
			}
			// The handlers are copied before Clear, so the same EventDelegate objects can be
			// re-added afterwards.
			List<EventDelegate> ClickEvent = new List<EventDelegate>(_CurButton.onClick);
			// An empty list is not parked, so OnDisable has nothing to restore for it.
			if(ClickEvent.Count > 0)
			{
				m_PendingButton = _CurButton;
				m_PendingClick = ClickEvent;
			}
			_CurButton.onClick.Clear();
			yield return null;
			yield return null;
			yield return null;
			for(int i = 0; i < ClickEvent.Count; ++i)
			{
				EventDelegate.Add(_CurButton.onClick, ClickEvent[i]);
			}
			// Reference check: if a newer call replaced the pending list while this one waited,
			// that newer list stays parked for its own coroutine.
			if(m_PendingClick == ClickEvent)
			{
				m_PendingClick = null;
				m_PendingButton = null;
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
			List<EventDelegate> TriggerEvent = new List<EventDelegate>(_CurTrigger.onClick);
			if(TriggerEvent.Count > 0)
			{
				m_PendingTrigger = _CurTrigger;
				m_PendingTriggerClick = TriggerEvent;
			}
			_CurTrigger.onClick.Clear();
			yield return null;
			yield return null;
			yield return null;
			for(int i = 0; i < TriggerEvent.Count; ++i)
			{
				EventDelegate.Add(_CurTrigger.onClick, TriggerEvent[i]);
			}
			if(m_PendingTriggerClick == TriggerEvent)
			{
				m_PendingTriggerClick = null;
				m_PendingTrigger = null;
			}
		}
	}
}
