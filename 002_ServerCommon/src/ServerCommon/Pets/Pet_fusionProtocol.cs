/*
 * Pet fusion: the request lists the pets to combine and an optional team save, and the result
 * returns the new pet, removed pet ids, completed missions and team settings.
 */
using System.Collections.Generic;

namespace ServerCommon.Pets
{
	public class Pet_Fusion_Request : ClientProtocolGenenal
	{
		public List<long> petmanidxlist = new List<long>();

		//저장팀정보
		public bool bSetTeam;
		/// <summary>
		/// Defaults to 1, like the other pet requests.
		/// </summary>
		public int lastteamidx = 1;
		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}

	public class Pet_Fusion_Result
	{
		public PetCompanion resultPet = new PetCompanion();

		public List<Numeric64> erasedPetManidxList = new List<Numeric64>();

		public List<Numeric32> successMissionList = new List<Numeric32>();

		public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
	}
}
