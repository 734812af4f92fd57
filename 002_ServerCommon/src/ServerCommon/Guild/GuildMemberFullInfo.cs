/*
 * Extends GuildMemberShortDesc with the last play time and a check-in flag.
 */
using System;

namespace ServerCommon.Guild
{
    public class GuildMemberFullInfo : GuildMemberShortDesc
    {
		public DateTime recentPlayTime;
		public bool isCheckIn;
	}
}
