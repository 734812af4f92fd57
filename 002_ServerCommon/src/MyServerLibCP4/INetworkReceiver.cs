using System;

namespace MyServerLibCP4
{
	/// <summary>
	/// Events of ASNetService; they arrive on socket threads, not the caller's.
	/// </summary>
	public interface INetworkReceiver
	{
		void notifyConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex);
		/// <summary>
		/// One whole message; data may be reused after the call returns.
		/// </summary>
		void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data);
		void notifyReleaseSocket(ASSOCKDESC sockdesc, int errcode);
		void notifyRegisterSocket(ASSOCKDESC sockdesc, string addressinfo);
		void writeString(string msg);
	}
}
