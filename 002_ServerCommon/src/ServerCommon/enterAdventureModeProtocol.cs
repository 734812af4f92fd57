/*
 * Entry to adventure mode: the request may ask for a refresh, and the result returns clear
 * progress, per-level records, sweep states, booster shop lists, rankings and supplies.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class EnterAdventureModeRequestParameter : ClientProtocolGenenal
	{
		public bool bRefresh;
	}

	public class EnterAdventureModeResultParameter
	{
		//기본정보
		public int maxclearlevel;
		public bool bRefresh;

		/// <summary>
		/// Set to 0 explicitly, which is also the default for an int.
		/// </summary>
		public int randboostpickprice = 0;
		public int boughtRandomBoosterItem;

		public int canMaxLv;
		public List<AdventureLevelRecord> advrecords = new List<AdventureLevelRecord>();

		//소탕가능 정보
		public List<SweepAdventureStatus> sweepstatus = new List<SweepAdventureStatus>();

		//부스터정보
		public class BoostItemDesc
		{
			/// <summary>
			/// Each booster entry holds a uidx, an item id and a gold price; the same shape serves
			/// both booster lists.
			/// </summary>
			public int uidx;
			public int itemid;
			public int priceGold;
		}
		public List<BoostItemDesc> normalboostitemlist = new List<BoostItemDesc>();
		/// <summary>
		/// Kept apart from normalboostitemlist even though both lists hold BoostItemDesc entries.
		/// </summary>
		public List<BoostItemDesc> randomboostitemhiddenlist = new List<BoostItemDesc>();

		//모험마스터 랭킹
		public List<AdventureSocialRankNode> rankings = new List<AdventureSocialRankNode>();

		//추가지원
		public SuppliesParameter syncsupplies = new SuppliesParameter();
	}
}
