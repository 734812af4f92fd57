namespace ServerCommon
{
	/// <summary>
	/// The heartbeat NetworkConnection sends on the game connection; it carries nothing of its own.
	/// </summary>
	public class KeepAlive_Request : ClientProtocolGenenal
	{
	}
}
