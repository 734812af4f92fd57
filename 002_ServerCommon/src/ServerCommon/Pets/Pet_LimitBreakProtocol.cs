/*
 * Limit break, shaped like enchant: a base pet, material pets, an optional festival event and a
 * team save go in; the updated pet, removed ids, finances and settings come out.
 */
using System.Collections.Generic;

namespace ServerCommon.Pets
{
	public class Pet_LimitBreake_RequestParameter : ClientProtocolGenenal
	{
		public long basePetManidx;
		public List<long> materialPetManidxList = new List<long>();

		public int dfevtidx;
		public bool bProgressDF;

		//저장팀정보
		public bool bSetTeam;
		/// <summary>
		/// Defaults to 1, as in the other pet requests that can save a team.
		/// </summary>
		public int lastteamidx = 1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}

	public class Pet_LimitBreake_ResultParameter
	{
		public bool bSync;
		/// <summary>
		/// Null unless assigned; every other reference field in this result starts initialized.
		/// </summary>
		public DiscountFestival dfInfo;
		public PetCompanion updatepet = new PetCompanion();
		
		public List<Numeric64> erasedPetManidxList = new List<Numeric64>();

		public List<Numeric32> successMissionList = new List<Numeric32>();

		public FinanceParameter sync_finance = new FinanceParameter();
		
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
}
