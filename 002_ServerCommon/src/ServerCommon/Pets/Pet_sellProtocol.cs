/*
 * Pet sale: the request lists the pets to sell and an optional team save; the result returns the
 * gold earned, finances, removed pet ids and team settings.
 */
using System.Collections.Generic;

namespace ServerCommon.Pets
{
	public class Pet_Sell_Request : ClientProtocolGenenal
	{
		public List<long> petmanidxlist = new List<long>();

		//저장팀정보
		public bool bSetTeam;
		/// <summary>
		/// Defaults to 1.
		/// </summary>
		public int lastteamidx = 1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}

	public class Pet_Sell_Result
	{
		public int incomeGold;
		public FinanceParameter finance = new FinanceParameter();

		public List<Numeric64> erasedPetManidxList = new List<Numeric64>();

		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
}
