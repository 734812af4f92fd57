// Stands in for the room servers: the boss raid room (MOConnection, ServerCommon.RoomContents messages) and the real-time arena room (RealTimeArenaConnection, ServerCommon.RealTimeArena messages) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using ServerCommon.RoomContents;
using RTArenaPacketType = ServerCommon.RealTimeArena.RTArenaPacketType;

namespace GameServer
{
	/// <summary>
	/// One room server (ForBossRaid or ForRealTimeArena: each speaks its own message set). Every
	/// message is a binary frame whose header is size, prtver, pn, roomNo. A connection enters the
	/// room its first message names (roomNo not 0) and is numbered there (1 for the first in the
	/// room, who is its master). A ping (KeepAlive, CheckPing) comes back to its sender; a
	/// request (a pn named ...Request followed by a ...Response) is answered with its response
	/// type: the response class at its defaults, its members set from the request's same-named
	/// ones, a normal frame (prtver StartPRTVER, errcode 0), the raid's EnterRoomResponse
	/// naming the member's number and whether it is the master and its ReadyCombatResponse the
	/// member's ready state, toggled by the request; every other message is passed
	/// on, as it came, to the other members of the sender's room. Then the room's own rules
	/// (RoomStandIn.BossRaid.cs, RoomStandIn.Arena.cs) send the notifications the message gives.
	/// A response or notification is composed from the request that caused it (Compose) and
	/// laid over by the room's reply file for its type, if there is one.
	/// </summary>
	public partial class RoomStandIn : FrameServer
	{
		readonly string protocol;
		readonly Type packetTypes;
		readonly int pingType;
		readonly Type messageBase;
		readonly Type responseBase;
		readonly int normalVersion;
		readonly Dictionary<int, Type> messages;
		readonly Dictionary<int, Type> responses;
		readonly Dictionary<Connection, Member> members = new Dictionary<Connection, Member>();
		Rules rules;

		/// <summary>
		/// A folder of reply files (StandInServer.RepliesFolder), the game data only the room server
		/// has: a file named after the room and the message type (&lt;protocol&gt;.&lt;type&gt;.json:
		/// BossRaidRoom.StartCombatNotification.json, ArenaRoom.StartCombatNotification.json) holds
		/// one JSON object whose members replace those of every such message composed. Null for none.
		/// </summary>
		public string RepliesFolder;

		class Member
		{
			public long Room;
			public int Number;
			// The message types the member has sent since its room last went on by them (EveryMemberSent).
			public readonly HashSet<int> Sent = new HashSet<int>();
		}

		// A room's own rules: what the message (number, length bytes of data) from the member gives
		// beyond its answer or pass, under the members lock.
		delegate void Rules(Connection connection, Member member, int number, int length, byte[] data);

		// The raid room's rules (RoomStandIn.BossRaid.cs) and the arena room's (RoomStandIn.Arena.cs).
		partial void BossRaidRules(Connection connection, Member member, int number, int length, byte[] data);
		partial void ArenaRules(Connection connection, Member member, int number, int length, byte[] data);

		RoomStandIn(int port, string protocol, Type packetTypes, int pingType, Type messageBase, Type responseBase, string messageNamespace)
			: base(port, protocol)
		{
			this.protocol = protocol;
			this.packetTypes = packetTypes;
			this.pingType = pingType;
			this.messageBase = messageBase;
			this.responseBase = responseBase;
			normalVersion = (int)messageBase.GetField("StartPRTVER").GetValue(null);
			messages = ClassesByNumber(messageBase, messageNamespace);
			responses = ClassesByNumber(responseBase, messageNamespace);
		}

		/// <summary>
		/// The boss raid room server: MOConnection's RCPacketType messages; KeepAlive is its ping.
		/// </summary>
		public static RoomStandIn ForBossRaid(int port)
		{
			RoomStandIn room = new RoomStandIn(port, "BossRaidRoom", typeof(RCPacketType), (int)RCPacketType.KeepAlive,
				typeof(ProtocolHeader), typeof(ResponseHeader), "ServerCommon.RoomContents.BossRaid");
			room.rules = (connection, member, number, length, data) => room.BossRaidRules(connection, member, number, length, data);
			return room;
		}

		/// <summary>
		/// The real-time arena room server: RealTimeArenaConnection's RTArenaPacketType messages;
		/// CheckPing is its ping.
		/// </summary>
		public static RoomStandIn ForRealTimeArena(int port)
		{
			RoomStandIn room = new RoomStandIn(port, "ArenaRoom", typeof(RTArenaPacketType), (int)RTArenaPacketType.CheckPing,
				typeof(ServerCommon.ProtocolHeader), typeof(ServerCommon.ResponseHeader), "ServerCommon.RealTimeArena");
			room.rules = (connection, member, number, length, data) => room.ArenaRules(connection, member, number, length, data);
			return room;
		}

		// The message classes below baseType in the namespace (and those under it), by the pn
		// their constructor sets.
		static Dictionary<int, Type> ClassesByNumber(Type baseType, string messageNamespace)
		{
			Dictionary<int, Type> byNumber = new Dictionary<int, Type>();
			Type[] types;
			try
			{
				types = baseType.Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			foreach (Type type in types)
			{
				if (type == null || type.IsAbstract || !baseType.IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null
					|| type.Namespace == null || !(type.Namespace + ".").StartsWith(messageNamespace + ".", StringComparison.Ordinal))
					continue;
				int number = (int)baseType.GetField("pn").GetValue(Activator.CreateInstance(type));
				if (!byNumber.ContainsKey(number))
					byNumber.Add(number, type);
			}
			return byNumber;
		}

		string NameOf(int number)
		{
			return Enum.GetName(packetTypes, number) ?? number.ToString();
		}

		bool IsRequest(int number)
		{
			return NameOf(number).EndsWith("Request", StringComparison.Ordinal) && NameOf(number + 1).EndsWith("Response", StringComparison.Ordinal);
		}

		protected override void OnFrame(Connection connection, int length, byte[] data)
		{
			int number = BitConverter.ToInt32(data, 8);
			long roomNo = length >= 20 ? BitConverter.ToInt64(data, 12) : 0;
			lock (members)
			{
				Member member;
				if (!members.TryGetValue(connection, out member))
				{
					member = new Member();
					members.Add(connection, member);
				}
				if (member.Room == 0 && roomNo != 0)
					Enter(member, roomNo);
				WriteLog(protocol + " " + NameOf(number) + " room " + member.Room + " member " + member.Number);

				if (number == pingType)
					connection.Send(data, length);
				else if (IsRequest(number))
				{
					byte[] answer = Answer(number, length, data, member);
					connection.Send(answer, answer.Length);
				}
				else if (member.Room != 0)
				{
					foreach (KeyValuePair<Connection, Member> other in members)
					{
						if (other.Key != connection && other.Value.Room == member.Room)
							other.Key.Send(data, length);
					}
				}
				rules(connection, member, number, length, data);
			}
		}

		// Under the members lock: the member takes the lowest number free in the room.
		void Enter(Member member, long roomNo)
		{
			int number = 1;
			while (members.Values.Any(other => other.Room == roomNo && other.Number == number))
				number++;
			member.Room = roomNo;
			member.Number = number;
		}

		// Under the members lock: the connections in the room.
		List<Connection> MembersOf(long roomNo)
		{
			List<Connection> inRoom = new List<Connection>();
			foreach (KeyValuePair<Connection, Member> pair in members)
			{
				if (pair.Value.Room == roomNo)
					inRoom.Add(pair.Key);
			}
			return inRoom;
		}

		// Under the members lock: the message to every member of the room.
		void SendToRoom(long roomNo, object message)
		{
			byte[] frame = Frame(message);
			foreach (Connection to in MembersOf(roomNo))
				to.Send(frame, frame.Length);
		}

		// Under the members lock: the member has sent a message of this type; true once every
		// member of its room has (and their marks of it are cleared, for the next round).
		bool EveryMemberSent(Member member, int number)
		{
			member.Sent.Add(number);
			foreach (Member other in members.Values)
			{
				if (other.Room == member.Room && !other.Sent.Contains(number))
					return false;
			}
			foreach (Member other in members.Values)
			{
				if (other.Room == member.Room)
					other.Sent.Remove(number);
			}
			return true;
		}

		// The message of the given type (its class, else the bare response or message header)
		// composed from the request that caused it (the message requestNumber, length bytes of
		// data): the request's same-named members, a normal frame's version, then the members the
		// room's reply file for the type names.
		object Compose(int type, int requestNumber, int length, byte[] data)
		{
			Type messageType;
			if (!responses.TryGetValue(type, out messageType) && !messages.TryGetValue(type, out messageType))
				messageType = NameOf(type).EndsWith("Response", StringComparison.Ordinal) ? responseBase : messageBase;
			object message = Activator.CreateInstance(messageType);
			Type requestType;
			if (messages.TryGetValue(requestNumber, out requestType))
			{
				object request = Activator.CreateInstance(requestType);
				requestType.GetMethod("DeserializeFromBytes").Invoke(request, new object[] { data, 0, length });
				foreach (FieldInfo field in messageType.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					FieldInfo same = requestType.GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
					if (same != null && field.FieldType.IsAssignableFrom(same.FieldType))
						field.SetValue(message, same.GetValue(request));
				}
			}
			messageType.GetField("pn").SetValue(message, type);
			messageType.GetField("prtver").SetValue(message, normalVersion);
			LayOver(message, NameOf(type));
			return message;
		}

		// The room's reply file of the name (<protocol>.<name>.json), if there is one, laid over the message: each member it names replaces the message's.
		void LayOver(object message, string name)
		{
			string replyFile = string.IsNullOrEmpty(RepliesFolder) ? null : Path.Combine(RepliesFolder, protocol + "." + name + ".json");
			if (replyFile != null && File.Exists(replyFile))
				JsonConvert.PopulateObject(File.ReadAllText(replyFile), message, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
		}

		// The response to a request, composed from it; the raid's EnterRoomResponse names the
		// member's number and whether it is the master, its ReadyCombatResponse the member's ready
		// state, which the request toggles.
		byte[] Answer(int number, int length, byte[] data, Member member)
		{
			object response = Compose(number + 1, number, length, data);
			ServerCommon.RoomContents.BossRaid.EnterRoomResponse entered = response as ServerCommon.RoomContents.BossRaid.EnterRoomResponse;
			if (entered != null)
			{
				entered.memberNo = member.Number;
				entered.bMaster = member.Number == 1;
			}
			ServerCommon.RoomContents.BossRaid.ReadyCombatResponse ready = response as ServerCommon.RoomContents.BossRaid.ReadyCombatResponse;
			if (ready != null)
				ready.bReady = ToggleReady(member);
			return Frame(response);
		}

		// A message's frame, as its class writes it.
		byte[] Frame(object message)
		{
			Type type = message.GetType();
			byte[] buffer = new byte[1 << 18];
			if ((int)type.GetMethod("SerializeToBytes").Invoke(message, new object[] { buffer, 0, buffer.Length }) == 0)
			{
				// The raid's bare headers write nothing of themselves: the header alone, size first.
				object[] at = { buffer, 0, buffer.Length };
				type.GetMethod("SerializeHeaderToBytes").Invoke(message, at);
				BitConverter.GetBytes((int)at[1]).CopyTo(buffer, 0);
			}
			Array.Resize(ref buffer, BitConverter.ToInt32(buffer, 0));
			WriteLog(protocol + " " + NameOf((int)type.GetField("pn").GetValue(message)) + " " + JsonConvert.SerializeObject(message));
			return buffer;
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
