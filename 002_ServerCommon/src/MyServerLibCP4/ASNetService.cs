/*
 * Runs asynchronous TCP sockets keyed by managedID, both outgoing connects and accepted clients,
 * and reports data, logs and lifecycle events to an INetworkReceiver. connectSocket or
 * registerSocket adds a socket to theSockets and starts a read loop in ResultRead, while
 * postingSend queues frames on the socket's sendlist and ResultWrite sends them one at a time.
 * Each read loop or send chain takes an enterIO count, and ReleaseSocket drops one. The socket is
 * removed and the receiver notified once exitIO returns zero or less. lock(this) guards theSockets
 * and the send queues.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;


namespace MyServerLibCP4
{
	class ASNetService : INetworkSender
	{
		INetworkReceiver theReceiver;
		/// <summary>
		/// Prefix for log lines; empty unless given to the constructor.
		/// </summary>
		public string aliasname = string.Empty;
		/// <summary>
		/// Live sockets; connectSocket refuses a managedID already present, and registerSocket's
		/// Add throws on one.
		/// </summary>
		Dictionary<long, ASSocket> theSockets = new Dictionary<long, ASSocket>();

		public ASNetService(INetworkReceiver receiver)
		{
			theReceiver = receiver;
		}
		
		public ASNetService(INetworkReceiver receiver, string n)
		{
			theReceiver = receiver;
			aliasname = n;
		}
		
		static internal void Test()
		{

		}

		#region INetworkSender implementations
		/// <summary>
		/// Returns 0 when the frame is started or queued, 1 for an unknown managedID, and 2 when
		/// starting the send throws. Only the head of sendlist is in flight; while isSending is
		/// set, new frames just wait for ResultWrite to reach them.
		/// </summary>
		public int postingSend(ASSOCKDESC sockdesc, int length, byte[] data)
		{
			lock ( this )
			{
				if (theSockets.ContainsKey(sockdesc.managedID) == false)
					return (int)1;

				ASSocket target = theSockets[sockdesc.managedID];
				if (target == null)
					return (int)1;

				IOFrame frame = new IOFrame();
				frame.packet = new Packet( data, 0, length );
				frame.socket = target;
				frame.reqByte = length;

				if (target.isSending == false)
				{
					try
					{
						// The send chain holds one IO count until ResultWrite drains the queue.
						target.enterIO();

						target.sendlist.Add(frame);
						target.isSending = true;
						target.tcpclient.Client.BeginSend(frame.packet.Buffer, 0, length, SocketFlags.None, ResultWrite, frame);
					}
					catch ( Exception e )
					{
						theReceiver.writeString(string.Format("[MySocketLib] {0} {1} send fail", aliasname, e.Message));

						target.isSending = false;
						ReleaseSocket(target, 1);
						return (int)2;
					}
				}
				else
				{
					target.sendlist.Add(frame);	
				}
			}
			return (int)0;
		}

		/// <summary>
		/// Only closes the client; removal and the release notice are left to ReleaseSocket in the
		/// completion callbacks. Returns 1 for an unknown ID.
		/// </summary>
		public int disconnectSocket (ASSOCKDESC sockdesc)
		{
			lock ( this )
			{
				ASSocket target = null;
				theSockets.TryGetValue(sockdesc.managedID, out target);
				if (target == null)
					return (int)1;

				Debug.LogWarning( string.Format( "Disconnected Socket : [{0} {1}]", aliasname, target.theDESC.managedID ) );
				target.tcpclient.Close();
			}
			return (int)0;
		}
		
		/// <summary>
		/// Returns 1 for a duplicate managedID. The socket is registered before connecting; if
		/// setup throws, the entry is removed and the exception rethrown. The outcome is reported
		/// later by ResultConnect.
		/// </summary>
		public int connectSocket(int reqID, ASSocket socket, string ipaddress, int port)
		{
			lock ( this )
			{
				theReceiver.writeString(string.Format("[MySocketLib] {0} TryConnect : {1}", aliasname, socket.theDESC.managedID));
				
				if (theSockets.ContainsKey(socket.theDESC.managedID))
				{
					NGUIDebug.Log(" -------- theSockets.ContainsKey(socket.theDESC.managedID) == true -------");
					theReceiver.writeString(string.Format("[MySocketLib] {0} manid exists", socket.theDESC.managedID));
					return (int)1;
				}

				theSockets.Add(socket.theDESC.managedID, socket);

				try
				{
				ConnectFrame frame = new ConnectFrame();
				frame.reqID = reqID;
				frame.socket = socket;
				frame.socket.theDESC.theSender = this;

				IPAddress ipResult = null;
				if (IPAddress.TryParse(ipaddress, out ipResult) == true)
				{
					if (ipResult.AddressFamily == AddressFamily.InterNetworkV6)
					{
						socket.tcpclient = new TcpClient(AddressFamily.InterNetworkV6);
					}
					else
					{
						socket.tcpclient = new TcpClient();
					}
					socket.tcpclient.BeginConnect(ipaddress, port, ResultConnect, frame);
				}
				else
				{
					// For a host name, the first IPv6 address from DNS wins and IPv4 is used only
					// when none exists; with neither, ipaddr stays null and the access below
					// throws into the catch.
					IPHostEntry ipInfo = Dns.GetHostEntry(ipaddress);
					IPAddress ipaddr = null;
					bool bFounded = false;
					for (int i = 0; i < ipInfo.AddressList.Length; ++i)
					{
						if (ipInfo.AddressList[i].AddressFamily == AddressFamily.InterNetworkV6)
						{
							ipaddr = ipInfo.AddressList[i];
							bFounded = true;
							break;
						}	
					}

					if (bFounded == false)
					{
						for (int i = 0; i < ipInfo.AddressList.Length; ++i)
						{
							if (ipInfo.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
							{
								ipaddr = ipInfo.AddressList[i];
								break;
							}	
						}
					}
					
					if (ipaddr.AddressFamily == AddressFamily.InterNetworkV6)
					{
						socket.tcpclient = new TcpClient(ipaddr.AddressFamily);
					}
					else
					{
						socket.tcpclient = new TcpClient();
					}
					socket.tcpclient.BeginConnect(ipaddr, port, ResultConnect, frame);
				}
				}
				catch
				{
					theSockets.Remove(socket.theDESC.managedID);
					throw;
				}
			}
			
			return (int)0;
		}

		/// <summary>
		/// Hands managedID back to ASSocket's UID pool.
		/// </summary>
		public int releaseASSOCKDESC(ASSOCKDESC sockdesc)
		{
			ASSocket.releaseUID(sockdesc.managedID);
			return (int)0;
		}

		#endregion

		/// <summary>
		/// The copy is registered and announced before its first read; that read loop holds one IO
		/// count, released with -2 if BeginRead throws.
		/// </summary>
		public int registerSocket(TcpClient acceptedclient, ASSocket prototype)
		{
			lock ( this )
			{
				ASSocket newer = prototype.Clone();
				newer.SetTcpClient(acceptedclient);
				newer.theDESC.theSender = this;
				theSockets.Add(newer.theDESC.managedID, newer);

				theReceiver.notifyRegisterSocket(newer.theDESC, newer.remoteAddress);
				newer.enterIO();
				try
				{
					IOFrame frame = new IOFrame();
					frame.packet = new Packet();
					frame.socket = newer;
					newer.tcpclient.GetStream().BeginRead(frame.packet.Buffer, 0, frame.packet.Buffer.Length, ResultRead, frame);
				}
				catch ( Exception e )
				{
					theReceiver.writeString(string.Format("[MySocketLib] {0} First BeginRead error {1}", aliasname, e.Message));
					ReleaseSocket(newer, -2);
				}
			}
			
			return (int)0;
		}

		/// <summary>
		/// A positive count goes to handleReceived, then the same frame reads again, so one read is
		/// pending per socket. Zero bytes means the peer closed (code 1); an exception gives -3.
		/// </summary>
		void ResultRead(IAsyncResult ar)
		{
			theReceiver.writeString(string.Format("[MySocketLib] [{0}] Invoked BeginRead", aliasname));
			IOFrame ioFrame = ar.AsyncState as IOFrame;

			try
			{
				NetworkStream netStrm = ioFrame.socket.tcpclient.GetStream();
				int recved = netStrm.EndRead(ar);
				theReceiver.writeString(string.Format("[MySocketLib] [{0}] ResultRead {1}", aliasname, recved));

				if (0 < recved)
				{
					ioFrame.socket.handleReceived(recved, ioFrame.packet.Buffer, 0, theReceiver);
					ioFrame.packet.Reset();
					ioFrame.socket.tcpclient.GetStream().BeginRead(ioFrame.packet.Buffer, 0, ioFrame.packet.Buffer.Length, ResultRead, ioFrame);
				}
				else
				{
					ReleaseSocket(ioFrame.socket);
				}
			}
			catch ( Exception e )
			{
				theReceiver.writeString(string.Format("[MySocketLib] ResultRead exception {0}", e.Message));
				ReleaseSocket(ioFrame.socket, -3);
			}
		}

		/// <summary>
		/// Resumes partial sends from goingByte: with reqByte 100 and 60 bytes sent, the next send
		/// starts at offset 60 with length 40.
		/// </summary>
		void ResultWrite(IAsyncResult ar)
		{
			theReceiver.writeString(string.Format("[MySocketLib] [{0}] Invoked BeginWrite", aliasname));
			IOFrame ioFrame = ar.AsyncState as IOFrame;

			try
			{
				lock ( this )
				{
					int sent = ioFrame.socket.tcpclient.Client.EndSend(ar);

					if (0 < sent)
					{
						ioFrame.goingByte += sent;

						// Head frame finished: start the next one, or end the chain and give back
						// its IO count.
						if ((ioFrame.goingByte >= ioFrame.reqByte))
						{
							ioFrame.socket.sendlist.RemoveAt(0);
							
							if (0 < ioFrame.socket.sendlist.Count)
							{
								IOFrame first = ioFrame.socket.sendlist[0];
								first.socket.tcpclient.Client.BeginSend(first.packet.Buffer, 0, first.reqByte , SocketFlags.None, ResultWrite, first);
							}
							else
							{
								ioFrame.socket.isSending = false;
								ReleaseSocket(ioFrame.socket);
							}
						}
						else
						{
							ioFrame.socket.tcpclient.Client.BeginSend(ioFrame.packet.Buffer, ioFrame.goingByte, (ioFrame.reqByte - ioFrame.goingByte) , SocketFlags.None, ResultWrite, ioFrame);
						}
					}
					else
					{
						theReceiver.writeString(string.Format("[MySocketLib] {0} Send 0 byte", aliasname));
						ReleaseSocket(ioFrame.socket);
					}
				}
			}
			catch ( Exception e )
			{
				theReceiver.writeString(string.Format("[MySocketLib] {0} ResultWrite exception {1}", aliasname, e.Message));
				// Code -4, and the client is closed too.
				ReleaseSocket(ioFrame.socket, -4);
				disconnectSocket(ioFrame.socket.theDESC);
			}
		}

		/// <summary>
		/// On success the receiver is told before the read loop starts with its own IO count.
		/// bNofyCalled splits failures: one before that notice yields a failed result carrying the
		/// exception, one after it (raised from the callback) yields a release notice with -5.
		/// Either way the socket leaves theSockets and its tcpclient is set to null.
		/// </summary>
		void ResultConnect(IAsyncResult ar)
		{
			theReceiver.writeString(string.Format("[MySocketLib] {0} Invoked Connect", aliasname));
			ConnectFrame cFrame = ar.AsyncState as ConnectFrame;

			ASSOCKDESC sockdesc = new ASSOCKDESC();
			sockdesc.createTick = cFrame.socket.theDESC.createTick;
			sockdesc.managedID = cFrame.socket.theDESC.managedID;
			sockdesc.theSender = cFrame.socket.theDESC.theSender;
			
			bool bNofyCalled = false;
			try 
			{
				cFrame.socket.tcpclient.EndConnect(ar);
				theReceiver.writeString(string.Format("[MySocketLib] {0} ResultConnect", aliasname));

				bNofyCalled = true;
				theReceiver.notifyConnectingResult(cFrame.reqID, sockdesc, true, null);

				theReceiver.writeString(string.Format("[MySocketLib] {0} Try FirstRead", aliasname));
				cFrame.socket.enterIO();
				try
				{
					IOFrame frame = new IOFrame();
					frame.packet = new Packet();
					frame.socket = cFrame.socket;
					cFrame.socket.tcpclient.GetStream().BeginRead(frame.packet.Buffer, 0, frame.packet.Buffer.Length, ResultRead, frame);
				}
				catch ( Exception e )
				{
					theReceiver.writeString(string.Format("[MySocketLib] {0} First BeginRead error {1}", aliasname, e.Message));
					ReleaseSocket(cFrame.socket, -2);
				}
			}
			catch ( Exception e )
			{
				try
				{
					theReceiver.writeString(string.Format("[MySocketLib] {0} ResultConnect exception {1}", aliasname, e.Message));
					lock ( this )
					{
						theSockets.Remove(sockdesc.managedID);
					}

					if (bNofyCalled == true)
					{
						theReceiver.writeString(string.Format("[MySocketLib] {0} notified ResultConnect but exception from callback scope", aliasname));
						theReceiver.notifyReleaseSocket(sockdesc, -5);
					}
					else
					{
						theReceiver.notifyConnectingResult(cFrame.reqID, sockdesc, false, e);
					}
				}
				catch ( Exception e1 )
				{
					theReceiver.writeString(string.Format("[MySocketLib] {0} {1} ResultConnect exception exception", aliasname, e1.Message));
				}

				cFrame.socket.tcpclient = null;
			}
		}

		/// <summary>
		/// When exitIO returns zero or less, no operation uses the socket any more, so its queue is
		/// cleared, it leaves theSockets and the receiver gets a descriptor copy with errcode.
		/// </summary>
		void ReleaseSocket(ASSocket socket, int errcode = 1)
		{
			lock ( this )
			{
				theReceiver.writeString(string.Format("[MySocketLib] {0} ReleaseSocket", aliasname));
				int finalIO = socket.exitIO();
				if (0 >= finalIO)
				{
					//보낼 대상이 없어짐, socket close 등
					socket.sendlist.Clear();
					theSockets.Remove(socket.theDESC.managedID);

					ASSOCKDESC sockdesc = new ASSOCKDESC();
					sockdesc.createTick = socket.theDESC.createTick;
					sockdesc.managedID = socket.theDESC.managedID;
					sockdesc.theSender = socket.theDESC.theSender;

					theReceiver.notifyReleaseSocket(sockdesc, errcode);
				}
			}
		}
	}
}
