namespace MyServerLibCP4
{
	/// <summary>
	/// The service that owns a socket, reached through ASSOCKDESC.theSender. Both return
	/// requesterror.success (0) when accepted.
	/// </summary>
	public interface INetworkSender
	{
		int postingSend(ASSOCKDESC sockdesc, int length, byte[] data);
		int disconnectSocket(ASSOCKDESC sockdesc);
	}
}
