using System.Collections.Generic;

namespace ServerCommon.Pets
{
	/// <summary>
	/// Feeds the listed potions to one pet.
	/// </summary>
	public class Pet_HeroExpPotion_Use_Request : ClientProtocolGenenal
	{
		public long petmanidx;
		public List<HeroExpPotionUseInfo> uselist = new List<HeroExpPotionUseInfo>();
	}

	public class Pet_HeroExpPotion_Use_Result
	{
		//최초 FullLv 도달펫을 분간하기 위해 사용
		public bool bFirstFullLv;
		// + 원정대 전투력 변경(updateTeamBattlePoint)
		public PetCompanion updatePetInfo = new PetCompanion();

		/// <summary>
		/// Mission lines completed by this action.
		/// </summary>
		public List<Numeric32> successMissionList = new List<Numeric32>();

		//위 패킷에 의해 변동을 가진 아이템들 값(갯수가 0이되면 삭제)
		public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();
	}
}
