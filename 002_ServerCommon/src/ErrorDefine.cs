/// <summary>
/// Server result codes the client names on its own side. Each one is the number of the
/// matching ServerCommon.ErrorCode, so it can be compared with NetworkCS.ResultValue.
/// </summary>
public enum ErrorDefine
{
	/// <summary>
	/// The daily use count of a limited action is already used up on the server
	/// (the client's copy of the limit was out of date).
	/// </summary>
	ALREADY_ACTIVE_LIMIT_USE_COUNT = (int)ServerCommon.ErrorCode.ProtocolDailyActiveLimit_Over,
}
