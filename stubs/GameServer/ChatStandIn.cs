// Stands in for the chat server: answers ChattingConnection's frames on 127.0.0.1 and passes each chat and guild-chat message on to the clients in the sender's channel.
using System.Collections.Generic;
using System.Text;
using MyServerLibCP4;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Chattings;

namespace GameServer
{
	/// <summary>
	/// Every request (ChattingConnection.MakeSendPacket's frame, as the game server's) gets its
	/// result as the game-server stand-in builds it (ResultBuilder, with the same reply files).
	/// The server keeps, for each logged-in client, the login it sent and its channel: the world
	/// (channeltype) and channel (channelidx) of its login / change-channel / change-world
	/// result, and its guild channel (the guild of its login, EnterGuildChatChannel, none after
	/// LeaveGuildChatChannel), and one session an account: the connection the account last sent a
	/// request on (a second login of the account is its retry, and the earlier login gets no more
	/// lines unless it sends again). SendChatMsg goes on as ChatMsgNotificationParameter to every
	/// session in the sender's world and channel, SendGuildChatMsg as
	/// GuildChatMsgNotificationParameter to every session in the sender's guild (the sender
	/// included both times), each naming the sender by its login.
	/// </summary>
	public class ChatStandIn : FrameServer
	{
		readonly Cryption globalCryption;
		readonly Dictionary<Connection, Member> members = new Dictionary<Connection, Member>();
		readonly Dictionary<long, Connection> sessions = new Dictionary<long, Connection>();

		/// <summary>
		/// The reply files laid over the results (StandInServer.RepliesFolder): e.g.
		/// LoginChattingsRequestParameter.json names the channel a login enters.
		/// </summary>
		public string RepliesFolder;

		class Member
		{
			public LoginChattingsRequestParameter Login;
			public int World;
			public int Channel;
			public long Guild;
		}

		/// <summary>
		/// Port 0 takes a free port; the global key as the game server's (StandInServer.LoadGlobalCryption).
		/// </summary>
		public ChatStandIn(int port) : this(port, StandInServer.LoadGlobalCryption())
		{
		}

		public ChatStandIn(int port, Cryption global) : base(port, "ChatServer")
		{
			globalCryption = global;
		}

		protected override void OnFrame(Connection connection, int length, byte[] data)
		{
			PacketType type;
			string json;
			if (!CryptedFrame.Read(globalCryption, Encoding.Unicode, length, data, out type, out json))
			{
				WriteLog("chat request with a bad checksum dropped");
				return;
			}
			PacketType replyType = ResultBuilder.ReplyType(type);
			string reply = ResultBuilder.Build(type, json, globalCryption, RepliesFolder, null);
			WriteLog("chat " + type + " " + json);
			WriteLog("chat " + replyType + " " + reply);

			lock (members)
			{
				Member member;
				members.TryGetValue(connection, out member);
				if (type == PacketType.LoginChattingsRequestParameter)
				{
					LoginChattingsResultParameter result = JsonConvert.DeserializeObject<LoginChattingsResultParameter>(reply);
					member = new Member();
					member.Login = JsonConvert.DeserializeObject<LoginChattingsRequestParameter>(json);
					member.World = result.channeltype;
					member.Channel = result.channelidx;
					member.Guild = member.Login.guildNo;
					members[connection] = member;
				}
				else if (member != null && type == PacketType.ChangeChatChannelRequestParameter)
					member.Channel = JsonConvert.DeserializeObject<ChangeChatChannelResultParameter>(reply).channelidx;
				else if (member != null && type == PacketType.ChangeChatWorldRequestParameter)
				{
					ChangeChatWorldResultParameter result = JsonConvert.DeserializeObject<ChangeChatWorldResultParameter>(reply);
					member.World = result.channeltype;
					member.Channel = result.channelidx;
				}
				else if (member != null && type == PacketType.EnterGuildChatChannelRequestParameter)
					member.Guild = JsonConvert.DeserializeObject<EnterGuildChatChannelRequestParameter>(json).guildidx;
				else if (member != null && type == PacketType.LeaveGuildChatChannelRequestParameter)
					member.Guild = 0;
				// The account's session: the connection it last sent on (a login's retry takes it).
				if (member != null)
					sessions[member.Login.pid] = connection;

				byte[] answer = CryptedFrame.Write(globalCryption, Encoding.Unicode, replyType, reply);
				connection.Send(answer, answer.Length);

				bool guild = type == PacketType.SendGuildChatMsgRequestParameter && member != null && member.Guild > 0;
				if (guild || (member != null && type == PacketType.SendChatMsgRequestParameter))
				{
					// The chat and the guild-chat notification have the same members.
					ChatMsgNotificationParameter note = new ChatMsgNotificationParameter();
					note.chatmsg = JsonConvert.DeserializeObject<SendChatMsgRequestParameter>(json).chatmsg;
					note.sender = member.Login.nickname;
					note.countrycode = member.Login.countrycode;
					note.accidx = member.Login.pid;
					note.prevArenaGrade = member.Login.prevArenaGrade;
					note.prevArenaGrade_ex = member.Login.prevArenaGrade_ex;
					note.channelidx = guild ? (int)member.Guild : member.Channel;
					string noteJson = JsonConvert.SerializeObject(note);
					PacketType noteType = guild ? PacketType.GuildChatMsgNotificationParameter : PacketType.ChatMsgNotificationParameter;
					WriteLog("chat " + noteType + " " + noteJson);
					byte[] frame = CryptedFrame.Write(globalCryption, Encoding.Unicode, noteType, noteJson);
					foreach (KeyValuePair<Connection, Member> pair in members)
					{
						Member to = pair.Value;
						if (sessions[to.Login.pid] == pair.Key && (guild ? to.Guild == member.Guild : to.World == member.World && to.Channel == member.Channel))
							pair.Key.Send(frame, frame.Length);
					}
				}
			}
		}

		protected override void OnClosed(Connection connection)
		{
			lock (members)
			{
				members.Remove(connection);
			}
		}
	}
}
