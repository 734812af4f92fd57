/*
 * Evolution, shaped like enchant and limit break: a base pet, material pets, an optional festival
 * event and a team save go in; the resulting pet, removed ids, finances and settings come out.
 */
using System.Collections.Generic;

namespace ServerCommon.Pets
{
	public class Pet_Evolution_Request : ClientProtocolGenenal
	{
		public long basePetManidx;
		public List<long> materialPetManidxList = new List<long>();
		public int dfevtidx;
		public bool bProgressDF;

		//저장팀정보
		public bool bSetTeam;
		/// <summary>
		/// Team index defaults to 1.
		/// </summary>
		public int lastteamidx = 1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}

	public class Pet_Evolution_Result
	{
		public bool bSync;
		/// <summary>
		/// Null unless assigned.
		/// </summary>
		public DiscountFestival dfInfo;
		public FinanceParameter finance = new FinanceParameter();

		public PetCompanion resultPet = new PetCompanion();

		public List<Numeric64> erasedPetManidxList = new List<Numeric64>();

		public List<Numeric32> successMissionList = new List<Numeric32>();

		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
}
