// Stands in for the room servers: the boss raid room (MOConnection, ServerCommon.RoomContents messages) and the real-time arena room (RealTimeArenaConnection, ServerCommon.RealTimeArena messages) on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Reflection;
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
	/// ones, a normal frame (prtver StartPRTVER, errcode 0), and the raid's EnterRoomResponse
	/// naming the member's number and whether it is the master; every other message is passed
	/// on, as it came, to the other members of the sender's room.
	/// </summary>
	public class RoomStandIn : FrameServer
	{
		readonly string protocol;
		readonly Type packetTypes;
		readonly int pingType;
		readonly Type responseBase;
		readonly int normalVersion;
		readonly Dictionary<int, Type> messages;
		readonly Dictionary<int, Type> responses;
		readonly Dictionary<Connection, Member> members = new Dictionary<Connection, Member>();

		class Member
		{
			public long Room;
			public int Number;
		}

		RoomStandIn(int port, string protocol, Type packetTypes, int pingType, Type messageBase, Type responseBase, string messageNamespace)
			: base(port, protocol)
		{
			this.protocol = protocol;
			this.packetTypes = packetTypes;
			this.pingType = pingType;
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
			return new RoomStandIn(port, "BossRaidRoom", typeof(RCPacketType), (int)RCPacketType.KeepAlive,
				typeof(ProtocolHeader), typeof(ResponseHeader), "ServerCommon.RoomContents.BossRaid");
		}

		/// <summary>
		/// The real-time arena room server: RealTimeArenaConnection's RTArenaPacketType messages;
		/// CheckPing is its ping.
		/// </summary>
		public static RoomStandIn ForRealTimeArena(int port)
		{
			return new RoomStandIn(port, "ArenaRoom", typeof(RTArenaPacketType), (int)RTArenaPacketType.CheckPing,
				typeof(ServerCommon.ProtocolHeader), typeof(ServerCommon.ResponseHeader), "ServerCommon.RealTimeArena");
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
					connection.Send(answer, BitConverter.ToInt32(answer, 0));
				}
				else if (member.Room != 0)
				{
					foreach (KeyValuePair<Connection, Member> other in members)
					{
						if (other.Key != connection && other.Value.Room == member.Room)
							other.Key.Send(data, length);
					}
				}
			}
		}

		// Under the members lock: the member takes the lowest number free in the room.
		void Enter(Member member, long roomNo)
		{
			int number = 1;
			foreach (Member other in members.Values)
			{
				if (other.Room == roomNo && other.Number >= number)
					number = other.Number + 1;
			}
			member.Room = roomNo;
			member.Number = number;
		}

		// The response to a request: its class (or the bare header) with the request's
		// same-named members, as a normal frame.
		byte[] Answer(int number, int length, byte[] data, Member member)
		{
			Type responseType;
			object response = Activator.CreateInstance(responses.TryGetValue(number + 1, out responseType) ? responseType : responseBase);
			responseBase.GetField("pn").SetValue(response, number + 1);
			Type requestType;
			if (messages.TryGetValue(number, out requestType))
			{
				object request = Activator.CreateInstance(requestType);
				requestType.GetMethod("DeserializeFromBytes").Invoke(request, new object[] { data, 0, length });
				foreach (FieldInfo field in response.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					FieldInfo same = requestType.GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
					if (field.DeclaringType != responseBase && same != null && field.FieldType.IsAssignableFrom(same.FieldType))
						field.SetValue(response, same.GetValue(request));
				}
			}
			responseBase.GetField("prtver").SetValue(response, normalVersion);
			ServerCommon.RoomContents.BossRaid.EnterRoomResponse entered = response as ServerCommon.RoomContents.BossRaid.EnterRoomResponse;
			if (entered != null)
			{
				entered.memberNo = member.Number;
				entered.bMaster = member.Number == 1;
			}

			byte[] buffer = new byte[length + 65536];
			if ((int)response.GetType().GetMethod("SerializeToBytes").Invoke(response, new object[] { buffer, 0, buffer.Length }) == 0)
			{
				// The raid's bare header writes nothing of itself: its header alone, size first.
				object[] at = { buffer, 0, buffer.Length };
				responseBase.GetMethod("SerializeHeaderToBytes").Invoke(response, at);
				BitConverter.GetBytes((int)at[1]).CopyTo(buffer, 0);
			}
			WriteLog(protocol + " " + NameOf(number + 1) + " " + Newtonsoft.Json.JsonConvert.SerializeObject(response));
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
