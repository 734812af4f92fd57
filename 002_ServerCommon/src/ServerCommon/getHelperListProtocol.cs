/*
 * Helper list query: returns social and game HelperNode lists, booster sales, finances and
 * enterAdventureTime, which defaults to DateTime.Now, the local time at which the result object is
 * built.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon
{
	public class GetHelperListRequestParameter : ClientProtocolGenenal
	{

	}

	public class GetHelperListResultParameter
	{
		/// <summary>
		/// Per-helper hero level, enchant values, max level, useCoolTime and leader costume index,
		/// shared by both helper lists.
		/// </summary>
		public class HelperNode
		{
			public long accidx;
			public string nickname;
			public int hero_idx;
			public int hero_lv;
			public int hero_enchant;
			public int hero_specialenchant;
			public int useCoolTime;
			public int hero_maxlv;
			public int leaderHero_cosidx;
		}

		public List<HelperNode> socialhelperlist = new List<HelperNode>();
		public List<HelperNode> gamehelperlist = new List<HelperNode>();
		public List<ServerCommon.Adventure.BoosterSale> boosterSaleList = new List<ServerCommon.Adventure.BoosterSale>();

		//시간정보
		public DateTime enterAdventureTime = DateTime.Now;

		//지원
		public FinanceParameter finance = new FinanceParameter();
	}
}
