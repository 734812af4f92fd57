// Stands in for the game, check and login servers: answers NetworkConnection's frames on 127.0.0.1 (the result class of each request, result 0).
using System;
using System.IO;
using System.Text;
using MyServerLibCP4;
using ServerCommon;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1:port (FrameServer). Each request frame (NetworkConnection.MakeSendPacket:
	/// length, type, key and IV wrapped by the global key, body, checksum) gets one reply frame in
	/// the layout NetworkConnection.DisamField reads: type + 1, result 0, ResultBuilder's body.
	/// </summary>
	public class StandInServer : FrameServer
	{
		readonly Cryption globalCryption;
		FrameServer[] beside = new FrameServer[0];

		/// <summary>
		/// A folder of reply files (one JSON object per request type, named as the PacketType:
		/// EnterLobbyRequestParameter.json), laid over each reply: the data a session needs is the
		/// operator's input. The setting GAME_SERVER_REPLIES; null for none.
		/// </summary>
		public string RepliesFolder = Environment.GetEnvironmentVariable("GAME_SERVER_REPLIES");

		/// <summary>
		/// The CDN (its starter sets it) and the chat and room stand-ins beside this server
		/// (StartBeside), which its replies name (ServerAddresses.Fill).
		/// </summary>
		public readonly ServerAddresses Addresses = new ServerAddresses();

		/// <summary>
		/// Port 0 takes a free port (Port tells which). The global key comes from the same
		/// settings NetworkCS reads (LoadGlobalCryption).
		/// </summary>
		public StandInServer(int port) : this(port, LoadGlobalCryption())
		{
		}

		public StandInServer(int port, Cryption global) : base(port, "GameServer")
		{
			globalCryption = global;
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

		/// <summary>
		/// The reply frame to one whole request frame (length bytes of data, checksum last), or
		/// null when its checksum is wrong.
		/// </summary>
		public byte[] Answer(int length, byte[] data)
		{
			PacketType requestType;
			string requestJson;
			if (!CryptedFrame.Read(globalCryption, Encoding.Default, length, data, out requestType, out requestJson))
			{
				WriteLog("request with a bad checksum dropped");
				return null;
			}

			PacketType replyType = ResultBuilder.ReplyType(requestType);
			string replyJson = ResultBuilder.Build(requestType, requestJson, globalCryption, RepliesFolder, Addresses);
			WriteLog(requestType + " " + requestJson);
			WriteLog(replyType + " " + replyJson);
			return CryptedFrame.Write(globalCryption, Encoding.Default, replyType, replyJson);
		}

		/// <summary>
		/// Starts the chat, boss raid room and real-time arena room stand-ins on free ports of
		/// 127.0.0.1 (their log and reply files this server's) and
		/// names them in this server's replies; Stop stops them with it.
		/// </summary>
		public void StartBeside()
		{
			ChatStandIn chat = new ChatStandIn(0, globalCryption);
			chat.RepliesFolder = RepliesFolder;
			RoomStandIn raidRoom = RoomStandIn.ForBossRaid(0);
			raidRoom.RepliesFolder = RepliesFolder;
			RoomStandIn arenaRoom = RoomStandIn.ForRealTimeArena(0);
			arenaRoom.RepliesFolder = RepliesFolder;
			beside = new FrameServer[] { chat, raidRoom, arenaRoom };
			foreach (FrameServer other in beside)
			{
				other.Log = Log;
				other.Start();
			}
			Addresses.Chat = chat.EndPoint;
			Addresses.RaidRoom = raidRoom.EndPoint;
			Addresses.ArenaRoom = arenaRoom.EndPoint;
		}

		public override void Stop()
		{
			foreach (FrameServer other in beside)
				other.Stop();
			base.Stop();
		}

		protected override void OnFrame(Connection connection, int length, byte[] data)
		{
			byte[] reply = Answer(length, data);
			if (reply != null)
				connection.Send(reply, reply.Length);
		}
	}
}
