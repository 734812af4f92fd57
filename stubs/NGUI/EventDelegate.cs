// Stand-in for NGUI's EventDelegate: a callback kept in the widgets' event lists (onClick, onChange, onFinished...).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// The MonoBehaviour whose method the callback runs, or null (a lambda of a plain object, a static method).
	public MonoBehaviour target
	{
		get { return mCallback != null ? mCallback.Target as MonoBehaviour : null; }
	}

	// The name of the method the callback runs, as NGUI's.
	public string methodName
	{
		get { return mCallback != null ? mCallback.Method.Name : null; }
	}

	public void Clear()
	{
		mCallback = null;
	}

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A callback may change the list (Set, Clear, Add): run what was there when execution started.
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			if (copy[i] != null) copy[i].Execute();
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].mCallback == callback) return list[i];
		}
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null || del == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null && list[i].mCallback == del.mCallback && del.mCallback != null) return;
		}
		list.Add(del);
	}
}
