/// <summary>
/// NetworkCS.ResultValue of an answer: 0 is success, as ServerCommon.ErrorCode.Success.
/// </summary>
public enum PacketResult
{
    Success = 0,
}
