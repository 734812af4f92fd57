/*
 * Adventure record and sweep types reused by the adventure and ranking results: a level record, a
 * sweep state per didx with its next-reset details, and a ranking node that wraps a record.
 */
namespace ServerCommon
{
	public class AdventureLevelRecord
	{
		public int uidx;
		public int clrtimes;
		/// <summary>
		/// Star grade starts at 1, not 0.
		/// </summary>
		public int stargrade = 1;

		//자동 소탕 표기 연출용
		public int remainhp;
		public int gathergold;
	}

	public class NextInitSweepAdventureInfo
	{
		public int initstep;	//speedup(max:2,min:0)
		public int spenddia;
	}

	public class SweepAdventureStatus
	{
		public int didx;
		public int sweepcnt;	//0:disable, 1~:enable
		public int sweepperday;
		/// <summary>
		/// Null unless assigned, unlike record in AdventureSocialRankNode, which starts as a new
		/// object.
		/// </summary>
		public NextInitSweepAdventureInfo nextinfo;
	}

	public class AdventureSocialRankNode
	{
		public long accidx;
		public string nickname;
		public int profile_idx;
		public int remainGiveKeyTime;
		public AdventureLevelRecord record = new AdventureLevelRecord();
	}
}
