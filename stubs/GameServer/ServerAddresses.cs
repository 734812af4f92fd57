// Stands in for what the game server knows of the servers beside it: the CDN, chat and room stand-ins' addresses, put into the replies that name those servers.
using System.Net;
using System.Reflection;
using ServerCommon;
using ServerCommon.BossRaid;
using ServerCommon.RealTimeArena;

namespace GameServer
{
	/// <summary>
	/// The CDN (CdnServer.Address: a reply's cdnurl, DecisionGeoIP / GetServiceInfo), the chat server (EnterLobby's chatserver_ip and chatserver_port), the boss raid room server
	/// (a room a reply holds, BossRaidRoomDesc: the raid party create / join replies) and the
	/// real-time arena room server (RealTimeArenaRoomDesc: the start / check matching replies).
	/// Null where no such stand-in runs: the reply then keeps what it has.
	/// </summary>
	public class ServerAddresses
	{
		public string Cdn;
		public IPEndPoint Chat;
		public IPEndPoint RaidRoom;
		public IPEndPoint ArenaRoom;

		/// <summary>
		/// Names the servers in a reply: the CDN, the lobby's chat server, and the room server of every room
		/// the reply holds (the room itself, its number, comes from the reply file).
		/// </summary>
		public void Fill(object reply)
		{
			FieldInfo cdnurl = reply.GetType().GetField("cdnurl");
			if (cdnurl != null && Cdn != null)
				cdnurl.SetValue(reply, Cdn);

			EnterLobbyResultParameter lobby = reply as EnterLobbyResultParameter;
			if (lobby != null && Chat != null)
			{
				lobby.chatserver_ip = Chat.Address.ToString();
				lobby.chatserver_port = Chat.Port;
			}

			foreach (FieldInfo field in reply.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				BossRaidRoomDesc raidRoom = field.GetValue(reply) as BossRaidRoomDesc;
				if (raidRoom != null && RaidRoom != null)
				{
					raidRoom.roomServerIp = RaidRoom.Address.ToString();
					raidRoom.roomServerPort = RaidRoom.Port;
				}
				RealTimeArenaRoomDesc arenaRoom = field.GetValue(reply) as RealTimeArenaRoomDesc;
				if (arenaRoom != null && ArenaRoom != null)
				{
					arenaRoom.ip = ArenaRoom.Address.ToString();
					arenaRoom.port = ArenaRoom.Port;
				}
			}
		}
	}
}
