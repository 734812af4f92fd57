// Stands in for the boss raid room server's turn-taking (MOConnection's party screen, the master's start, every member's load and the raid's end); no game rules.
using System;
using System.Collections.Generic;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;

namespace GameServer
{
	public partial class RoomStandIn
	{
		// The raid rooms whose combat is on, and when its time is over.
		readonly Dictionary<long, DateTime> combatEnds = new Dictionary<long, DateTime>();

		/// <summary>
		/// The raid room's turn-taking, each notification composed from the message that gave it
		/// (Compose: its same-named members, then the room's reply file): an entrance is told to
		/// the room's other members (PlayerEntranceNotification, its exinfo the member's number and
		/// whether it is the master), and so is a ready (PlayerReadyCombatNotification, slotNo the
		/// member's number); the master's start, once answered, starts the room's combat
		/// (StartCombatNotification to every member); once every member has loaded it
		/// (SuccessfulEntryPlayer) the combat begins (StartInGameCombatNotification, then
		/// ProgressCombatNotification, to every member) for its remainTimeSecs, and the first
		/// message of the room after that time ends it (EndCombatNotification to every member).
		/// </summary>
		partial void BossRaidRules(Connection connection, Member member, int number, int length, byte[] data)
		{
			switch ((RCPacketType)number)
			{
				case RCPacketType.EnterRoomRequest:
					PlayerEntranceNotification entrance = (PlayerEntranceNotification)Compose((int)RCPacketType.PlayerEntranceNotification, number, length, data);
					entrance.who = entrance.who ?? new PlayerDescription();
					entrance.exinfo = entrance.exinfo ?? new PlayerExtendInfo();
					entrance.exinfo.memberNo = member.Number;
					entrance.exinfo.bMaster = member.Number == 1;
					SendToOthers(connection, member.Room, entrance);
					break;
				case RCPacketType.ReadyCombatRequest:
					PlayerReadyCombatNotification ready = (PlayerReadyCombatNotification)Compose((int)RCPacketType.PlayerReadyCombatNotification, number, length, data);
					ready.slotNo = member.Number;
					SendToOthers(connection, member.Room, ready);
					break;
				case RCPacketType.StartCombatRequest:
					SendToRoom(member.Room, Compose((int)RCPacketType.StartCombatNotification, number, length, data));
					break;
				case RCPacketType.SuccessfulEntryPlayer:
					if (EveryMemberSent(member, number))
					{
						StartInGameCombatNotification combat = (StartInGameCombatNotification)Compose((int)RCPacketType.StartInGameCombatNotification, number, length, data);
						SendToRoom(member.Room, combat);
						SendToRoom(member.Room, Compose((int)RCPacketType.ProgressCombatNotification, number, length, data));
						combatEnds[member.Room] = DateTime.Now.AddSeconds(combat.remainTimeSecs);
					}
					break;
				default:
					DateTime end;
					if (combatEnds.TryGetValue(member.Room, out end) && DateTime.Now >= end)
					{
						combatEnds.Remove(member.Room);
						SendToRoom(member.Room, Compose((int)RCPacketType.EndCombatNotification, number, length, data));
					}
					break;
			}
		}

		// Under the members lock: the message to the room's members but the sender.
		void SendToOthers(Connection sender, long roomNo, object message)
		{
			byte[] frame = Frame(message);
			foreach (Connection to in MembersOf(roomNo))
			{
				if (to != sender)
					to.Send(frame, frame.Length);
			}
		}
	}
}
