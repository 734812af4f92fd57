/*
 * Continued sweep of one didx: the request names the team index, and the result gathers level-up
 * rewards, gold, the heroes, items, runes, jewels and pets gained, synced materials and pieces,
 * guide-quest and mission progress, and the refreshed sweep status. Every reference field is
 * created at construction, so a handler can append to any list without a null check, and a list
 * left untouched reaches the client empty.
 */
using System.Collections.Generic;

namespace ServerCommon
{
	public class ContinueSweepAdventureRequestParameter : ClientProtocolGenenal
	{
		public int didx;
		/// <summary>
		/// Defaults to 1, as in SweepAdventureRequestParameter.
		/// </summary>
		public int usingTeamIdx = 1;
	}

	public class ContinueSweepAdventureResultParameter
	{
		//보상정보
		public bool bPlayerLvUp;
		public int playerLvUpReward_Dia;
		public int playerLvUpReward_Key;
		public int clearGold;
		public int gainGold;
		public bool bTakeGuideQuest;

		public PlayingPlayerLevelStatus curPlayerLevelStatus = new PlayingPlayerLevelStatus();
		/// <summary>
		/// Two separate FinanceParameter objects, addfinance and syncfinance, so writing one never
		/// overwrites the other.
		/// </summary>
		public FinanceParameter addfinance = new FinanceParameter();
		public FinanceParameter syncfinance = new FinanceParameter();
		public SuppliesParameter syncsupplies = new SuppliesParameter();

		public List<RewardValueDesc> sweepRewards = new List<RewardValueDesc>();

		/// <summary>
		/// Runes, jewels and pets use full namespace names because this file imports only
		/// System.Collections.Generic.
		/// </summary>
		public List<ServerCommon.Runes.RuneArticle> gainRunes = new List<ServerCommon.Runes.RuneArticle>();

		public List<HeroCompanion> gainHeroes = new List<HeroCompanion>();
		public List<EquipItemContext> gainItems = new List<EquipItemContext>();
		public List<ServerCommon.Jewels.JewelPrime> gainJewels = new List<ServerCommon.Jewels.JewelPrime>();

		//sync
		public SweepAdventureStatus sweepstatus = new SweepAdventureStatus();

		public List<HeroCompanion> playedHeroes = new List<HeroCompanion>();
		//최초 FullLv 도달영웅을 분간하기 위해 사용
		public List<Numeric64> firstFullLvHeroManidxList = new List<Numeric64>();

		public List<ItemArticle> sync_Materials = new List<ItemArticle>();

		public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>();

		public List<ItemArticle> sync_Pieces = new List<ItemArticle>();

		public List<PerformGuideQuestTask> guideQuestList = new List<PerformGuideQuestTask>();

		public List<Numeric32> successMissionList = new List<Numeric32>();

		public List<ServerCommon.Pets.PetCompanion> add_pets = new List<ServerCommon.Pets.PetCompanion>();
		/// <summary>
		/// prePetList and playedPetList sit beside add_pets and firstFullLvPetManidxList, matching
		/// the hero side's playedHeroes and firstFullLvHeroManidxList.
		/// </summary>
		public List<ServerCommon.Pets.PetCompanion> prePetList = new List<ServerCommon.Pets.PetCompanion>();
		public List<ServerCommon.Pets.PetCompanion> playedPetList = new List<ServerCommon.Pets.PetCompanion>();
		public List<Numeric64> firstFullLvPetManidxList = new List<Numeric64>();
		public ServerCommon.Pets.PetAbilitySupplementReward PASRewards = new ServerCommon.Pets.PetAbilitySupplementReward();
	}
}
