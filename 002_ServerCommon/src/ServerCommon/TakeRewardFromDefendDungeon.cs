using System;
using System.Collections.Generic;
using ServerCommon.DataTables;

namespace ServerCommon
{
	public class GainTreasureBoxID
	{
		public int stgno;
		public int posidx;
	}
	
	public class GoblinEngagementInfo
	{
		public int gainGold;
		public bool bSlay;
		public string salyCode;
	}
	
	/// <summary>
	/// Sent when a dungeon run ends. The server uses these fields to check and grant rewards.
	/// </summary>
	public class EndDungeonRequestParameter : ClientProtocolGenenal
	{
       	//클라에서 시작한 던전 종료 시간으로 저장하는 시간 쿠키
		public Int64 dticket;
		
		/// <summary>
		/// true means the player won, false means the player lost.
		/// </summary>
		public bool bclear;  //전투 승자 : true <-> 패자 : false
		public string clrcode;  // 클라이언트 전투 결과물로 결과 검증용
		
		//전투기록 시간 (분석용)
		public int clrtimesecs;

		public int remainhp;
		
		//골드 획득 종료
		public int gainGold;
		
		//획득된 보물상자 정보 
		public List<GainTreasureBoxID> gainboxlist = new List<GainTreasureBoxID> (); 
		
		//처지한 몬스터 정보
		public List<DefeatMonsterID> slaymonsterlist = new List<DefeatMonsterID> ();
		
		/// <summary>
		/// Goblin fight result. It starts as an empty object rather than null.
		/// </summary>
		public GoblinEngagementInfo combatGoblinInfo = new GoblinEngagementInfo();
		
		/// <summary>
		/// Identifies a defeated monster by stage number and position.
		/// </summary>
		public class DefeatMonsterID
		{
			public int stageno;
			public int posindex;
		}
		
	}
	
	public class EndDungeonResultParameter
	{
		//PLAYER_LEVELUP_REWARD 관련 내용 / 기본 보상 외에 지급되는 보상
		public bool bPlayerLvUp = false;
		/// <summary>
		/// Granted only when bPlayerLvUp is true. Both default to 0.
		/// </summary>
		public int playerLvUpReward_Dia = 0;
		public int playerLvUpReward_Key = 0;
		
		//플레이 결과
		public bool bclear;
		public bool bFirstClear = false;
		
		//전투 기록 남기기
		public int clrtimesecs;
		public bool bNewRecord;

		//마을몬이벤트
		public bool bGuarrilaCashEvent = false; //구걸이벤트 진행유무
		/// <summary>
		/// Both stay null unless bGuarrilaCashEvent is set.
		/// </summary>
		public ServerCommon.CashProduct.EventCashProductSaleDesc guarrilaCashEventInfo = null; //구걸이벤트 캐쉬한정판 판매 정보
		public ServerCommon.CashProduct.EventCashProductDesc guarrilaCashEventProductInfo = null;
		
		//유저 레벨 변동
		public PlayingPlayerLevelStatus curPlayerLevelStatus = new PlayingPlayerLevelStatus();
		
		//첫클리어 보상
		public RewardValueDesc firstClearRewarad = new RewardValueDesc();
		
		public DungeonClearInfo clearinfo = new DungeonClearInfo();
		/// <summary>
		/// Defaults to 1 star.
		/// </summary>
		public int starGrade = 1;
		
		//생존 유지한 영웅
		public List<HeroCompanion> preHeroes = new List<HeroCompanion>();
		
		//전투에 참여했던 영웅
		public List<HeroCompanion> playedHeroes = new List<HeroCompanion>();
		
		//진화한 영웅 목록
		public List<Numeric64> firstFullLvHeroManidxList = new List<Numeric64>();
		
		//추가로 획득 되는 내용 / 승패에 따라 차이가 있을 수 있다.
		public FinanceParameter addfinance = new FinanceParameter();
		
		//전투로 인해 변화된 내용
		public FinanceParameter syncfinance = new FinanceParameter();
		
		//전투로 인해 회득 된 내용
		public List<HeroCompanion> gainHeroes = new List<HeroCompanion>();
		/// <summary>
		/// Equipment gained in this run.
		/// </summary>
		public List<EquipItemContext> gainItems = new List<EquipItemContext>(); //장비
		public List<ItemArticle> sync_HeroMaterial = new List<ItemArticle>(); //영웅마석 전용 동기화
	
		public List<Numeric32> successMissionList = new List<Numeric32>();
		
		//몬스터 원정대
		public List<RewardValueDesc> primeGainContents = new List<RewardValueDesc>();
		
		//장비 분해 획득 포함 기존 재료 획득 포함
		public List<RewardValueDesc> gainMaterials = new List<RewardValueDesc>(); //필드 효과 재료
		
		//별획득 보상 포함 모든 보상
		public List<RewardValueDesc> mainRewards = new List<RewardValueDesc>();
		
		public List<ServerCommon.Runes.RuneArticle> gainRunes = new List<ServerCommon.Runes.RuneArticle>();
		
		////일반 또는 한정 재료 보상 획득. 
		public List<ItemArticle> sync_Materials = new List<ItemArticle>();
		
		public List<ServerCommon.Jewels.JewelPrime> gainJewels = new List<ServerCommon.Jewels.JewelPrime>();
		
		public List<ServerCommon.Pets.PetCompanion> add_pets = new List<ServerCommon.Pets.PetCompanion>();
		public List<ServerCommon.Pets.PetCompanion> prePetList = new List<ServerCommon.Pets.PetCompanion>();
		public List<ServerCommon.Pets.PetCompanion> playedPetList = new List<ServerCommon.Pets.PetCompanion>();
		/// <summary>
		/// Pets that reached full level for the first time, listed the same way as heroes.
		/// </summary>
		public List<Numeric64> firstFullLvPetManidxList = new List<Numeric64>();
		public ServerCommon.Pets.PetAbilitySupplementReward PASRewards = new ServerCommon.Pets.PetAbilitySupplementReward();
		
		public class DungeonClearInfo
		{
			public int didx;
			public int difficult;
		}
	}
}
