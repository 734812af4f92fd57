using UnityEngine;
using System;

/// <summary>
/// Wraps the C2SModule SDK: starts it once with the title's callback, hands the callback to the
/// screen in front (SetCachedCallback), and logs its errors (other messages only when logging was asked for).
/// </summary>
public static class CommonModuleDelegate
{
	private static bool bShowLog = false;
	private static Action<C2SModule.Api, C2SModule.Parameter, C2SModule.Error> CachedCallback;

	public static void Initialize(Action<C2SModule.Api, C2SModule.Parameter, C2SModule.Error> callback, bool bUsingTestServer, bool bLog)
	{
		bShowLog = bLog;
		CachedCallback = callback;
		// The title's callback acts only on the call recorded last, and its pause handler looks
		// for SNS_INITIALIZE while the SDK is starting.
		ApplicationData.saveC2sApi = C2SModule.Api.SNS_INITIALIZE;
		C2SModule.Module.Initialize(OnCallback, bUsingTestServer);
	}

	public static void SetCachedCallback(Action<C2SModule.Api, C2SModule.Parameter, C2SModule.Error> callback)
	{
		CachedCallback = callback;
	}

	private static void OnCallback(C2SModule.Api api, C2SModule.Parameter arg, C2SModule.Error error)
	{
		if (CachedCallback != null)
			CachedCallback(api, arg, error);
	}

	/// <summary>
	/// An in-app error (already purchased, not purchased) is answered by the store screens; the
	/// title's callback passes it by.
	/// </summary>
	public static bool CheckPGSInappError(C2SModule.Error error)
	{
		if (error == null)
			return false;

		C2SModule.ErrorCode code = (C2SModule.ErrorCode)error.code;
		return code == C2SModule.ErrorCode.ITEM_ALREADY_PURCHASED || code == C2SModule.ErrorCode.NOT_PURCHASED;
	}

	public static void Log(C2SModule.Error error)
	{
		if (error == null)
			return;

		Debug.LogWarning("[C2SModule] " + error);
	}

	public static void Log(string message)
	{
		if (bShowLog)
			Debug.Log("[C2SModule] " + message);
	}
}
