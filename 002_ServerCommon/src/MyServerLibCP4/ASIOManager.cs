namespace MyServerLibCP4
{
	/// <summary>
	/// What a connection class holds: opens sockets through its own ASNetService, which then
	/// reports to the receiver and is the theSender of every socket it opens.
	/// </summary>
	public class ASIOManager
	{
		ASNetService theService;

		public ASIOManager(INetworkReceiver receiver, string aliasname)
		{
			theService = new ASNetService(receiver, aliasname);
		}

		/// <summary>
		/// 0 (requesterror.success) when the connect has started; the outcome comes later through
		/// receiver.notifyConnectingResult with reqID.
		/// </summary>
		public int connectSocket(int reqID, ASSocket socket, string ipaddress, int port)
		{
			return theService.connectSocket(reqID, socket, ipaddress, port);
		}
	}
}
