/*
 * Keeps at most one RenewValue per RenewValueType in a list created on the first AddTimer; adding
 * a type already present updates that entry with SetValue instead of appending. Contains and Find
 * read the list directly, so they need AddTimer to have run first.
 */
using System.Collections.Generic;

public class RenewValueList 
{
	public List<RenewValue> liRenewValue;
	
	public void AddTimer(RenewValue renewValue)
	{
		if (liRenewValue == null)
			liRenewValue = new List<RenewValue>();

		if (Contains(renewValue.type) == true)
		{
			ContinuityLog.Log(renewValue.type, "timer 가 존재합니다. 기존 값을 수정합니다.");
			Find(renewValue.type).SetValue(renewValue);
			return;
		}

		liRenewValue.Add(renewValue);
	}
	
	public void RemoveTimer (RenewValue.RenewValueType timerType)
	{
		if (liRenewValue == null)
			return;
		if (! Contains(timerType))
			return;
		
		liRenewValue.Remove(Find(timerType));
	}
	
	public bool Contains(RenewValue.RenewValueType type)
	{
		RenewValue temp = liRenewValue.Find(o=>o.type == type);
		if (temp == null)
			return false;

		return true;
	}
	
	public RenewValue Find(RenewValue.RenewValueType type)
	{
		RenewValue temp = liRenewValue.Find(o=>o.type == type);
		if (temp == null)
		{
			ContinuityLog.LogWarning("값이 없습니다.");
			return null;
		}

		else
			return temp;
	}
}
