/*
 * Models a value that changes with local clock time between polls, in one of three modes picked by
 * timerType. Each Update method acts only in its own mode: it measures seconds since tempTime,
 * resets tempTime, and applies them. Increase mode adds one unit to curValue per chargeTime
 * seconds, up to maxValue. Init mode sets curValue to zero when the countdown ends. ServerTime
 * mode pushes startTime forward by the elapsed seconds.
 */
using UnityEngine;
using System;

public class RenewValue 
{
	public enum RenewValueType
	{
		ServerTime,
		CostumeCount,
	}

	public enum TimerType
	{
		Increase,
		Init,
		ServerTime,
	}

	public RenewValueType type;

	public int curValue;
	public int maxValue;
	public float remainTime;
	public int chargeTime;
	public TimerType timerType;
	public DateTime startTime;

	public DateTime tempTime;

	public RenewValue ()
	{
	}

	public RenewValue (DateTime _startTime)
	{
		SetValue (_startTime);

		tempTime = DateTime.Now;
		type = RenewValueType.ServerTime;
		timerType = TimerType.ServerTime;
	}

	public RenewValue (RenewValueType _type, int _curValue, int _maxValue, int _remainTime, int _chargeTime, TimerType _timertype = TimerType.Increase)
	{
		SetValue (_curValue, _maxValue, _remainTime, _chargeTime);
		type = _type;
		timerType = _timertype;
	}

	public void SetValue (int _curValue, int _maxValue, int _remainTime, int _chargeTime)
	{
		curValue = _curValue;
		maxValue = _maxValue;
		remainTime = _remainTime;
		chargeTime = _chargeTime;
		startTime = DateTime.Now;
		tempTime = DateTime.Now;
	}

	public void SetValue (RenewValue renewValue)
	{
		// A server-time source copies only startTime, so this instance's type, timerType and
		// tempTime stay as they were.
		if (renewValue.timerType == TimerType.ServerTime)
			SetValue (renewValue.startTime);
		else
			SetValue (renewValue.curValue, renewValue.maxValue, (int)renewValue.remainTime, renewValue.chargeTime);
	}

	public void SetValue (DateTime _serverTime)
	{
		startTime = _serverTime;
	}

	public void UpdateIncreaseType ()
	{
		if (timerType == TimerType.Increase)
		{
			if (curValue >= maxValue)
				return;

			float elapsedSeconds = (float)(DateTime.Now - tempTime ).TotalSeconds;
			

			tempTime = DateTime.Now;

			remainTime -= elapsedSeconds;

			if (remainTime <= 0)
			{
				// remainTime is zero or negative here, so n is zero or negative and 1 - n units
				// are added up to maxValue: e.g. chargeTime 60, remainTime -130 gives n = -2, three units.
				int n = Mathf.CeilToInt (remainTime / chargeTime);
				curValue = Mathf.Min (curValue + (1 - n), maxValue);
				// C# remainder keeps the sign of remainTime, so -130 % 60 gives -10 and remainTime
				// becomes 50.
				float overTime = remainTime % chargeTime;
				remainTime = chargeTime + overTime;
			}
		}
	}

	public void UpdateInitType ()
	{
		if (timerType == TimerType.Init) {
			float elapsedSeconds = (float)(DateTime.Now - tempTime).TotalSeconds;
			tempTime = DateTime.Now;
			remainTime -= elapsedSeconds;
			if (remainTime <= 0) {
				// Sets curValue to zero however many periods have passed.
				curValue = 0;
				float	overTime = remainTime % chargeTime;
				remainTime = chargeTime + overTime;
			}
		}
	}

	public void UpdateServerTime ()
	{
		if (timerType == TimerType.ServerTime)
		{
			double overTime = (DateTime.Now - tempTime).TotalSeconds;
			// startTime tracks an estimated current server time by adding local elapsed seconds.
			startTime = startTime.AddSeconds(overTime);
			tempTime = DateTime.Now;
		}
	}

	
}
