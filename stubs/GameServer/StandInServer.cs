// Stands in for the game, check and login servers: answers NetworkConnection's frames on 127.0.0.1 (the result class of each request, result 0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MyServerLibCP4;
using ServerCommon;
using SC_LogicLeaderServer;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1:port. Every connection's bytes are cut into frames by the project's
	/// own LLCSocket; each request frame (NetworkConnection.MakeSendPacket: length, type, key and
	/// IV wrapped by the global key, body, checksum) gets one reply frame in the layout
	/// NetworkConnection.DisamField reads: type + 1, result 0, ResultBuilder's body.
	/// </summary>
	public class StandInServer
	{
		readonly TcpListener listener;
		readonly Cryption globalCryption;
		readonly List<Connection> connections = new List<Connection>();
		Thread acceptThread;
		volatile bool stopping;

		/// <summary>
		/// Writes what the server does (requests and replies); null for silence.
		/// </summary>
		public TextWriter Log;

		/// <summary>
		/// A folder of reply files (one JSON object per request type, named as the PacketType:
		/// EnterLobbyRequestParameter.json), laid over each reply: the data a session needs is the
		/// operator's input. The setting GAME_SERVER_REPLIES; null for none.
		/// </summary>
		public string RepliesFolder = Environment.GetEnvironmentVariable("GAME_SERVER_REPLIES");

		/// <summary>
		/// The CDN's address (CdnServer.Address), which the replies name as cdnurl; null for none.
		/// </summary>
		public string CdnUrl;

		/// <summary>
		/// Port 0 takes a free port (Port tells which). The global key comes from the same
		/// settings NetworkCS reads (LoadGlobalCryption).
		/// </summary>
		public StandInServer(int port) : this(port, LoadGlobalCryption())
		{
		}

		public StandInServer(int port, Cryption global)
		{
			globalCryption = global;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		/// <summary>
		/// The key and IV (Base64) that wrap every request's and reply's own key: the environment
		/// variables GAME_GLOBAL_KEY and GAME_GLOBAL_IV, else the two lines of the file named by
		/// GAME_GLOBAL_KEY_FILE, else ServerCommon.GlobalPrivateKey.
		/// </summary>
		public static Cryption LoadGlobalCryption()
		{
			string key = Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY");
			string iv = Environment.GetEnvironmentVariable("GAME_GLOBAL_IV");
			string source = "GAME_GLOBAL_KEY/GAME_GLOBAL_IV";
			if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(iv))
			{
				string path = Environment.GetEnvironmentVariable("GAME_GLOBAL_KEY_FILE");
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
				{
					string[] lines = File.ReadAllLines(path);
					key = lines.Length > 0 ? lines[0].Trim() : string.Empty;
					iv = lines.Length > 1 ? lines[1].Trim() : string.Empty;
					source = path;
				}
				else
				{
					key = GlobalPrivateKey.key;
					iv = GlobalPrivateKey.iv;
					source = "ServerCommon.GlobalPrivateKey";
				}
			}

			try
			{
				return new Cryption(key, iv);
			}
			catch (FormatException)
			{
				throw new InvalidOperationException("No global key and IV (Base64) in " + source + ": set GAME_GLOBAL_KEY and GAME_GLOBAL_IV");
			}
		}

		public void Start()
		{
			listener.Start();
			acceptThread = new Thread(AcceptLoop);
			acceptThread.IsBackground = true;
			acceptThread.Name = "GameServer accept";
			acceptThread.Start();
		}

		public void Stop()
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
				reader.Name = "GameServer connection";
				reader.Start();
			}
		}

		void Forget(Connection connection)
		{
			lock (connections)
			{
				connections.Remove(connection);
			}
		}

		void WriteLog(string line)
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
		/// The reply frame to one whole request frame (length bytes of data, checksum last), or
		/// null when its checksum is wrong.
		/// </summary>
		public byte[] Answer(int length, byte[] data)
		{
			uint sum = 0;
			for (int i = 0; i < length - 4; i++)
				sum += data[i];
			if (sum != BitConverter.ToUInt32(data, length - 4))
			{
				WriteLog("request with a bad checksum dropped");
				return null;
			}

			ReadOnlyPacket request = new ReadOnlyPacket(data, 0, length - 4);
			request.ReadInt();
			PacketType requestType = (PacketType)request.ReadInt();
			string key = globalCryption.Decrypt(Encoding.Default.GetString(request.ReadBytes()));
			string iv = globalCryption.Decrypt(Encoding.Default.GetString(request.ReadBytes()));
			string requestJson = new Cryption(key, iv).Decrypt(Encoding.Default.GetString(request.ReadBytes()));

			PacketType replyType = ResultBuilder.ReplyType(requestType);
			string replyJson = ResultBuilder.Build(requestType, requestJson, globalCryption, RepliesFolder, CdnUrl);
			WriteLog(requestType + " " + requestJson);
			WriteLog(replyType + " " + replyJson);

			Cryption replyCryption = new Cryption();
			byte[] body = Encoding.Default.GetBytes(replyCryption.Encrypt(replyJson));
			Packet reply = new Packet(body.Length + 4096);
			reply.WriteInt(0);
			reply.WriteInt((int)replyType);
			reply.WriteBytes(Encoding.Default.GetBytes(globalCryption.Encrypt(replyCryption.KeyBase64String)));
			reply.WriteBytes(Encoding.Default.GetBytes(globalCryption.Encrypt(replyCryption.IVBase64String)));
			reply.WriteInt(0);
			reply.WriteBytes(body);
			// The length counts the checksum that follows, as MakeSendPacket's does.
			reply.SetInt(reply.PacketLen + 4, 0);
			uint replySum = 0;
			reply.SumBytes(ref replySum);
			reply.WriteUint(replySum);

			byte[] frame = new byte[reply.PacketLen];
			Array.Copy(reply.Buffer, frame, reply.PacketLen);
			return frame;
		}

		/// <summary>
		/// One client: its bytes go through an LLCSocket, which hands whole frames to
		/// notifyMessage; the replies go back on the same stream.
		/// </summary>
		class Connection : INetworkReceiver, INetworkSender
		{
			readonly StandInServer server;
			readonly TcpClient client;
			readonly LLCSocket socket;
			readonly NetworkStream stream;

			public Connection(StandInServer server, TcpClient client)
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

			public void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data)
			{
				byte[] reply = server.Answer(length, data);
				if (reply != null)
					sockdesc.theSender.postingSend(sockdesc, reply.Length, reply);
			}

			public int postingSend(ASSOCKDESC sockdesc, int length, byte[] data)
			{
				try
				{
					lock (this)
					{
						stream.Write(data, 0, length);
					}
					return 0;
				}
				catch (IOException)
				{
					return 2;
				}
				catch (ObjectDisposedException)
				{
					return 2;
				}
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
