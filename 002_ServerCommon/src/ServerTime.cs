/*
 * Singleton holding the game's RenewValue timers and advancing them every frame. Init seeds the
 * list with a timer built from the lobby's server time; AddTimer can add more, and a type already
 * held is updated rather than duplicated. Update calls each timer's increase, init and server-time
 * updates in that order.
 */
using UnityEngine;

public class ServerTime : MonoSingleton<ServerTime> 
{
	private RenewValueList renewValueList = new RenewValueList();
	private RenewValue tempRenewValue;
	private UIController uIController;

	private void Update()
	{
		UpdateTimer();
	}

	public void Init(ServerCommon.EnterLobbyContext enterLobby)
	{
		RenewValue serverTimer = new RenewValue(enterLobby.serverTime);

		AddTimer(serverTimer);
	}

	private UIController GetUIController()
	{
		if (uIController == null)
			uIController = GameObject.Find("UIObject").GetComponent<UIController>();
		if (uIController == null)
			ContinuityLog.LogWarning("uicontrol 이 존재하지 않습니다.");

		return uIController;
	}

	public RenewValue GetRenewValue (RenewValue.RenewValueType type)
	{
		// Before any timer is added the list is null, so this returns null with a warning.
		if (renewValueList.liRenewValue == null)
		{
			ContinuityLog.LogWarning("renewValueList.liRenewValue == null");
			return null;
		}

		return renewValueList.Find(type);
	}

	public void AddTimer(params RenewValue[] renewValue)
	{
		for (int i = 0; i < renewValue.Length; ++i)
		{
			renewValueList.AddTimer(renewValue[i]);	
		}
	}

	private void UpdateTimer()
	{
		if (renewValueList.liRenewValue == null)
			return;

		for (int i = 0; i < renewValueList.liRenewValue.Count; ++i)
		{
			renewValueList.liRenewValue[i].UpdateIncreaseType();
			renewValueList.liRenewValue[i].UpdateInitType();
			renewValueList.liRenewValue[i].UpdateServerTime();
		}
	}

}
