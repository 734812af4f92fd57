// Stands in for the real-time arena room server's turn-taking (RealTimeArenaConnection's RTArenaPacketType messages): the notifications the arena screens wait on, no game rules.
using System;
using System.Collections.Generic;
using ServerCommon.RealTimeArena;

namespace GameServer
{
	public partial class RoomStandIn
	{
		// The arena members whose EnterRoomRequest named them their room's master (bRoomMaster).
		readonly HashSet<Member> arenaMasters = new HashSet<Member>();

		/// <summary>
		/// The arena room's rules, each notification composed from the message that gives it and
		/// sent to every member of the room: EnterRoomNotification once the room holds two;
		/// ReadyHeroSelectNotification once every member has sent ReadyHeroSelectRequest; for
		/// any other request whose number + 2 is a ...Notification (HeroSelect, HeroBan,
		/// SpecialSkill), that notification, its bMaster the sender's side (a ban's: the side
		/// banned, the other); StartCombatNotification once every member has sent
		/// ReadyCombatRequest, StartInGameCombatNotification once every member has sent
		/// LoadComplete, and CombatResultNotification on a CombatResult.
		/// </summary>
		partial void ArenaRules(Connection connection, Member member, int number, int length, byte[] data)
		{
			RTArenaPacketType type = (RTArenaPacketType)number;
			if (type == RTArenaPacketType.EnterRoomRequest)
			{
				EnterRoomRequest enter = new EnterRoomRequest();
				enter.DeserializeFromBytes(data, 0, length);
				if (enter.bRoomMaster)
					arenaMasters.Add(member);
				if (MembersOf(member.Room).Count == 2)
					SendToRoom(member.Room, Compose((int)RTArenaPacketType.EnterRoomNotification, number, length, data));
			}
			else if (type == RTArenaPacketType.ReadyHeroSelectRequest)
			{
				if (EveryMemberSent(member, number))
					SendToRoom(member.Room, Compose(number + 2, number, length, data));
			}
			else if (IsRequest(number) && NameOf(number + 2).EndsWith("Notification", StringComparison.Ordinal))
			{
				object notification = Compose(number + 2, number, length, data);
				HeroSelectNotification pick = notification as HeroSelectNotification;
				if (pick != null)
					pick.bMaster = arenaMasters.Contains(member);
				HeroBanNotification ban = notification as HeroBanNotification;
				if (ban != null)
					ban.bMaster = !arenaMasters.Contains(member);
				SendToRoom(member.Room, notification);
			}
			else if (type == RTArenaPacketType.ReadyCombatRequest)
			{
				if (EveryMemberSent(member, number))
					SendToRoom(member.Room, Compose((int)RTArenaPacketType.StartCombatNotification, number, length, data));
			}
			else if (type == RTArenaPacketType.LoadComplete)
			{
				if (EveryMemberSent(member, number))
					SendToRoom(member.Room, Compose((int)RTArenaPacketType.StartInGameCombatNotification, number, length, data));
			}
			else if (type == RTArenaPacketType.CombatResult)
				SendToRoom(member.Room, Compose((int)RTArenaPacketType.CombatResultNotification, number, length, data));
		}
	}
}
