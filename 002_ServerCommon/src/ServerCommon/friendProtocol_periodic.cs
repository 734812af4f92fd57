/*
 * Friend summary types: FriendPrimeInfo holds identity and last play time, and FriendOverviewInfo
 * adds the key and clover timers and an avatar hero.
 */
using System;

namespace ServerCommon
{
	public class FriendPrimeInfo
	{
		public long accidx;
		public string nickname;
		public int profile_idx;
		public int leaderHero_cosidx;
		/// <summary>
		/// DateTime.MinValue unless set.
		/// </summary>
		public DateTime recentPlayTime;
	}

	public class FriendOverviewInfo : FriendPrimeInfo
	{
		public int remainAskKeyTime;
		public int remainGiveKeyTime;
		public int remainGiveCloverTime;
		public HeroCompanion avatar = new HeroCompanion();
	}
}
