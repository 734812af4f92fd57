/*
 * Pet enchant: the request names a target pet, the pets consumed, an optional discount-festival
 * event and an optional team layout to save; the result returns the pet before and after, removed
 * pet ids, finances and team settings.
 */
using System.Collections.Generic;

namespace ServerCommon.Pets
{
	public class Pet_Enchant_Request : ClientProtocolGenenal
	{
		public long dest_manidx;
		public List<long> consumedPetManidxList = new List<long>();

		public int dfevtidx;
		public bool bProgressDF;

		//저장팀정보
		public bool bSetTeam;
		/// <summary>
		/// Team index defaults to 1 when the client leaves it unset.
		/// </summary>
		public int lastteamidx = 1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}

	public class Pet_Enchant_Result
	{
		public int mulresult;
		public bool bSync;
		public DiscountFestival dfInfo;

		public FinanceParameter finance = new FinanceParameter();

		public PetCompanion pet_previnfo = new PetCompanion();
		public PetCompanion pet_postinfo = new PetCompanion();
		/// <summary>
		/// Ids are wrapped in Numeric64 here, while the request sends plain long values.
		/// </summary>
		public List<Numeric64> erasedPetManidxList = new List<Numeric64>();
		
		public List<Numeric32> successMissionList = new List<Numeric32>();

		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
}
