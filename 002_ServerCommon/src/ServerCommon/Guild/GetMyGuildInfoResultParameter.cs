/*
 * Result describing the caller's guild: check-in timing and count, a sub error code, GuildDesc,
 * notice, members, finance, event, active buffs and raid finance. Reference fields start non-null
 * except masterContryCode. ElderCnt is derived from memberList rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.Guild
{
	public class GetMyGuildInfoResultParameter
	{
		public int remainCheckInTimeSecs;
		public int checkinCnt;
		public ErrorCode subcode;
		public bool bRecentGuildEvent;
		public GuildDesc guildPrimeInfo = new GuildDesc();
		public string guildNoticestr = string.Empty;
		public string masterContryCode;
		public bool bCheckIn;
		public long gulidCoin;
		public bool bChangeGuildMaster;

		public List<GuildMemberFullInfo> memberList = new List<GuildMemberFullInfo>();
		public GuildFinance guildfinance = new GuildFinance();
		public GuildPersonalEvent guildeventInfo = new GuildPersonalEvent();

		public List<GuildBuffPrimeDesc> activatedGuildBuffList = new List<GuildBuffPrimeDesc>();

		//길드레이드
		public ServerCommon.GuildConquest.GuildRaidFinance grFinance = new ServerCommon.GuildConquest.GuildRaidFinance();

		/// <summary>
		/// Recounted on every access with LINQ, so it always reflects the current memberList. An
		/// empty list gives 0. If memberList is set to null, Count throws ArgumentNullException.
		/// </summary>
		public int ElderCnt
		{
			get
			{
				return memberList.Count(row => { return row.mgrade == GuildMemberGrade.Elder; });
			}
		}
	}
}
