using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace MyServerLibCP4
{
	/// <summary>
	/// One connection: its TcpClient, its descriptor with a managedID unique among live sockets, the
	/// frames waiting to be sent and a count of the IO chains (read loop, send chain) that hold it.
	/// A subclass cuts received bytes into messages.
	/// </summary>
	public abstract class ASSocket
	{
		static UniqueLongGenerator uidGenerator = new UniqueLongGenerator(0L, 1L);

		public TcpClient tcpclient;
		public ASSOCKDESC theDESC;
		public string remoteAddress = string.Empty;

		public bool isSending = false;
		public List<IOFrame> sendlist = new List<IOFrame>();

		int ioCount = 0;

		protected ASSocket()
		{
			theDESC = new ASSOCKDESC();
			lock (uidGenerator)
			{
				theDESC.managedID = uidGenerator.retrieve();
			}
			theDESC.createTick = Environment.TickCount;
		}

		/// <summary>
		/// Gives a managedID back for a later socket to use.
		/// </summary>
		public static void releaseUID(long uid)
		{
			lock (uidGenerator)
			{
				uidGenerator.release(uid);
			}
		}

		/// <summary>
		/// A new socket of the same kind, with its own descriptor and buffers.
		/// </summary>
		public abstract ASSocket Clone();

		/// <summary>
		/// Takes length received bytes from data at offset; data is reused after the call returns.
		/// </summary>
		public abstract void handleReceived(int length, byte[] data, int offset, INetworkReceiver receiver);

		/// <summary>
		/// Takes an accepted, connected client.
		/// </summary>
		public void SetTcpClient(TcpClient client)
		{
			tcpclient = client;
			remoteAddress = client.Client.RemoteEndPoint.ToString();
		}

		public void enterIO()
		{
			Interlocked.Increment(ref ioCount);
		}

		/// <summary>
		/// Returns the count left; 0 means no IO chain holds the socket any more.
		/// </summary>
		public int exitIO()
		{
			return Interlocked.Decrement(ref ioCount);
		}
	}
}
