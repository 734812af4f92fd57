// Stands in for the listening side of the game, chat and room servers: accepts connections on 127.0.0.1 and cuts each one's bytes into frames (the project's LLCSocket: each frame's first int is its size).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MyServerLibCP4;
using SC_LogicLeaderServer;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1:port (0 takes a free port). Every connection's bytes go through the
	/// project's own LLCSocket, which hands each whole frame to OnFrame on that connection's
	/// reader thread; a closed connection is handed to OnClosed.
	/// </summary>
	public abstract class FrameServer
	{
		readonly TcpListener listener;
		readonly string name;
		readonly List<Connection> connections = new List<Connection>();
		Thread acceptThread;
		volatile bool stopping;

		/// <summary>
		/// Writes what the server does (requests and replies); null for silence.
		/// </summary>
		public TextWriter Log;

		protected FrameServer(int port, string name)
		{
			this.name = name;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public int Port
		{
			get { return EndPoint.Port; }
		}

		/// <summary>
		/// The address and port the server listens on, as its replies name it.
		/// </summary>
		public IPEndPoint EndPoint
		{
			get { return (IPEndPoint)listener.LocalEndpoint; }
		}

		public void Start()
		{
			listener.Start();
			acceptThread = new Thread(AcceptLoop);
			acceptThread.IsBackground = true;
			acceptThread.Name = name + " accept";
			acceptThread.Start();
		}

		public virtual void Stop()
		{
			stopping = true;
			listener.Stop();
			lock (connections)
			{
				foreach (Connection connection in connections)
					connection.Close();
				connections.Clear();
			}
		}

		void AcceptLoop()
		{
			while (!stopping)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}

				Connection connection = new Connection(this, client);
				lock (connections)
				{
					connections.Add(connection);
				}
				Thread reader = new Thread(connection.ReadLoop);
				reader.IsBackground = true;
				reader.Name = name + " connection";
				reader.Start();
			}
		}

		void Forget(Connection connection)
		{
			lock (connections)
			{
				connections.Remove(connection);
			}
			OnClosed(connection);
		}

		protected void WriteLog(string line)
		{
			TextWriter log = Log;
			if (log != null)
			{
				lock (log)
				{
					log.WriteLine(line);
				}
			}
		}

		/// <summary>
		/// One whole frame (length bytes of data, its size first) from a connection.
		/// </summary>
		protected abstract void OnFrame(Connection connection, int length, byte[] data);

		/// <summary>
		/// The connection has closed (the client left, or the server stopped).
		/// </summary>
		protected virtual void OnClosed(Connection connection)
		{
		}

		/// <summary>
		/// One client: its bytes go through an LLCSocket, which hands whole frames to
		/// notifyMessage; Send writes on the same stream (one frame at a time).
		/// </summary>
		public class Connection : INetworkReceiver, INetworkSender
		{
			readonly FrameServer server;
			readonly TcpClient client;
			readonly LLCSocket socket;
			readonly NetworkStream stream;

			public Connection(FrameServer server, TcpClient client)
			{
				this.server = server;
				this.client = client;
				stream = client.GetStream();
				socket = (LLCSocket)LLCSocket.GetLLCPrototype().Clone();
				socket.tcpclient.Close();
				socket.SetTcpClient(client);
				socket.theDESC.theSender = this;
			}

			public void ReadLoop()
			{
				server.WriteLog("connected " + socket.remoteAddress);
				byte[] buffer = new byte[65536];
				try
				{
					while (true)
					{
						int read = stream.Read(buffer, 0, buffer.Length);
						if (read <= 0)
							break;
						socket.handleReceived(read, buffer, 0, this);
					}
				}
				catch (IOException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
				catch (InvalidOperationException)
				{
				}
				catch (Exception e)
				{
					// A frame that cannot be read (wrong global key, cut short) ends its connection,
					// not the server.
					server.WriteLog("frame not readable, connection closed: " + e.Message);
				}
				server.WriteLog("closed " + socket.remoteAddress);
				Close();
				server.Forget(this);
				ASSocket.releaseUID(socket.theDESC.managedID);
			}

			public void Close()
			{
				client.Close();
			}

			/// <summary>
			/// Writes one frame to this client; false when the connection is gone.
			/// </summary>
			public bool Send(byte[] frame, int length)
			{
				try
				{
					lock (this)
					{
						stream.Write(frame, 0, length);
					}
					return true;
				}
				catch (IOException)
				{
					return false;
				}
				catch (ObjectDisposedException)
				{
					return false;
				}
			}

			public void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data)
			{
				server.OnFrame(this, length, data);
			}

			public int postingSend(ASSOCKDESC sockdesc, int length, byte[] data)
			{
				return Send(data, length) ? 0 : 2;
			}

			public int disconnectSocket(ASSOCKDESC sockdesc)
			{
				Close();
				return 0;
			}

			public void notifyConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex)
			{
			}

			public void notifyReleaseSocket(ASSOCKDESC sockdesc, int errcode)
			{
			}

			public void notifyRegisterSocket(ASSOCKDESC sockdesc, string addressinfo)
			{
			}

			public void writeString(string msg)
			{
				server.WriteLog(msg);
			}
		}
	}
}
