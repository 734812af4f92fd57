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
		// Each raid member's entrance as the room tells it: its account (who) and its exinfo (number, master, ready).
		readonly Dictionary<Member, PlayerEntranceNotification> entrances = new Dictionary<Member, PlayerEntranceNotification>();

		/// <summary>
		/// The raid room's turn-taking, each notification composed from the message that gave it
		/// (Compose: its same-named members, then the room's reply file): an entrance
		/// (PlayerEntranceNotification: who from the reply file of the member's own number,
		/// BossRaidRoom.PlayerEntranceNotification.&lt;memberNo&gt;.json, over the type's; exinfo its
		/// number, whether it is the master, its ready state) is kept, told to the room's other
		/// members, and the entrant is told of each member already there; a ready request toggles
		/// the member's ready state (its response says it) and the others are told
		/// (PlayerReadyCombatNotification: the member's account, number and ready state); the
		/// master's start, once answered, starts the room's combat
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
					LayOver(entrance, NameOf((int)RCPacketType.PlayerEntranceNotification) + "." + member.Number);
					entrance.who = entrance.who ?? new PlayerDescription();
					entrance.exinfo = entrance.exinfo ?? new PlayerExtendInfo();
					entrance.exinfo.memberNo = member.Number;
					entrance.exinfo.bMaster = member.Number == 1;
					entrance.exinfo.bReady = false;
					SendToOthers(connection, member.Room, entrance);
					foreach (Member other in members.Values)
					{
						PlayerEntranceNotification there;
						if (other.Room == member.Room && entrances.TryGetValue(other, out there))
						{
							byte[] frame = Frame(there);
							connection.Send(frame, frame.Length);
						}
					}
					entrances[member] = entrance;
					break;
				case RCPacketType.ReadyCombatRequest:
					PlayerReadyCombatNotification ready = (PlayerReadyCombatNotification)Compose((int)RCPacketType.PlayerReadyCombatNotification, number, length, data);
					ready.slotNo = member.Number;
					PlayerEntranceNotification own;
					if (entrances.TryGetValue(member, out own))
					{
						ready.accidx = own.who.accidx;
						ready.bReady = own.exinfo.bReady;
					}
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

		// Under the members lock: the member's ready state toggled (false for a member that has not entered).
		bool ToggleReady(Member member)
		{
			PlayerEntranceNotification entrance;
			if (!entrances.TryGetValue(member, out entrance))
				return false;
			entrance.exinfo.bReady = !entrance.exinfo.bReady;
			return entrance.exinfo.bReady;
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
