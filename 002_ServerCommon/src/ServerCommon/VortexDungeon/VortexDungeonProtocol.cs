using System.Collections.Generic;

using ServerCommon.Runes;

namespace ServerCommon.VortexDungeon
{
    /// <summary>
    /// Takes no fields beyond the common request base.
    /// </summary>
    public class VortexDungeon_GetRemainEnterCountRequestParameter : ClientProtocolGenenal
    {
    }

    /// <summary>
    /// The field name is kept as spelled, since the serialized key follows it.
    /// </summary>
    public class VortexDungeon_GetRemainEnterCountResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 남은 활동 횟수
        /// </summary>
        public int ramainEnterCount;

        #endregion
    }

    /// <summary>
    /// With retry 0, or any value the summary lists no meaning for, a new game starts.
    /// </summary>
    public class VortexDungeon_StartGameRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 이 값이 1이면 이어하기
        /// 서버상에 이어할 던전이 없으면 신규게임으로 자동으로 들어간다.
        /// 2이면 던전 우상단 나가기 버튼으로 나가서 그 던전에 있는 상태에서 가져가는 패퇴
        /// 3이면 사망해서 그 던전에 있는 상태에서 가져가는 패퇴
        /// </summary>
        public int retry;

        /// <summary>
        /// 나가기 패퇴시 어디던전을 통해서 나왔는지를 인식하기 위해
        /// </summary>
        public int gIidx;

        /// <summary>
        /// 나가기 패퇴시 던전 스테이지 레벨이 어디였는지를 인식하기 위해
        /// </summary>
        public int lIdx;

        /// <summary>
        /// 1~6번 까지 영웅
        /// </summary>
        public List<TeamSquadParameter.TeamNode> herolist = new List<TeamSquadParameter.TeamNode>();

        /// <summary>
        /// Pet slots, sent in the same node form as herolist.
        /// </summary>
        public List<TeamSquadParameter.TeamNode> petList = new List<TeamSquadParameter.TeamNode>();

        #endregion
    }

    /// <summary>
    /// dticket and clrcode must be sent back unchanged in EndGame, or settlement will not match
    /// this instance.
    /// </summary>
    public class VortexDungeon_StartGameResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 금화 던전 입장권
        /// +
        /// 서버가 발급하는 게임 인스턴스의 고유id
        /// 스테이지 보상 결산시 이 티켓을 서버로 보낸다
        /// </summary>
        public long dticket;

        /// <summary>
        /// 클리어 코드
        /// 서버에서 제공해주는 보상 비밀코드
        /// 스테이지 클리어시 클리어에 대한 보상을 이 코드를 포함해서 요청
        /// 서버에서 이 코드를 바탕으로 보상 산정하기때문에 보안 매우 중요함
        /// </summary>
        public string clrcode;

        /// <summary>
        /// 진입 gIdx
        /// </summary>
        public int gIidx;

        /// <summary>
        /// 진입 lIdx
        /// </summary>
        public int lIdx;

        /// <summary>
        /// 일반 스테이지 클리어 보상 정보(3갈래)던전 id
        /// </summary>
        public List<RewardDropNodeDesc> clrrewardrullets = new List<RewardDropNodeDesc>();

        /// <summary>
        /// 선택한 클리어 보상의 인덱스
        /// </summary>
        public int clrrewardindex;

        /// <summary>
        /// 전투에 사용된 영웅 리스트
        /// </summary>
        public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();

        /// <summary>
        /// Pets used in the combat, kept apart from usingHeroList.
        /// </summary>
        public List<PlayingHeroInfo> usingPetList = new List<PlayingHeroInfo>();

        /// <summary>
        /// 스테이지 정보 리스트
        /// </summary>
        public List<StageParameter> stagelist = new List<StageParameter>();

        /// <summary>
        /// 가져가는 상자정보 
        /// 던전에 깔려있는 상자리스트 들
        /// 추첨을 통해서 상자에서 나온 아이템들
        /// </summary>
        public List<TreasureBoxParameter> rndboxlist = new List<TreasureBoxParameter>();

        /// <summary>
        /// 가져가는 몬스터어빌리티 정보
        /// </summary>
        public List<CombatUnitAbilities> monabillist = new List<CombatUnitAbilities>();

        /// <summary>
        /// When this is false, goblin may be left null.
        /// </summary>
        public bool bAppearGoblin;

        /// <summary>
        /// Has no initializer, so it stays null unless the server sets it.
        /// </summary>
        public GoblinInfo goblin;

        #region for Forge Tuto

        /// <summary>
        /// 최대 획득 가능 골드
        /// </summary>
        public int maxGold;

        #endregion for Forge Tuto

        #region for Common Player Data Playing

        /// <summary>
        /// 재화 정보
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();

        #endregion for Common Player Data Playing

        /// <summary>
        /// 플레이어 버프 정보
        /// </summary>
        public List<Numeric32> playerbufflist = new List<Numeric32>();

        #region for Guild Playing

        /// <summary>
        /// 가져가는 길드 버프 정보
        /// </summary>
        public List<Guild.GuildBuffPrimeDesc> guildBuffList = new List<Guild.GuildBuffPrimeDesc>();

        #endregion for Guild Playing

        #endregion

        /// <summary>
        /// Linear search for the box at the same stage number and position; the first match is
        /// returned. Returns null when no box matches or rndboxlist is empty.
        /// </summary>
        public TreasureBoxParameter FindRndTreasureBox(GainTreasureBoxID gtbid)
        {
            foreach (TreasureBoxParameter elem in rndboxlist)
            {
                if (
                    elem.stgno == gtbid.stgno &&
                    elem.posidx == gtbid.posidx
                    )
                {
                    return elem;
                }
            }
            return null;
        }
    }

    public class VortexDungeon_EndGameRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 금화 던전 입장권
        /// +
        /// 서버가 발급하는 게임 인스턴스의 고유id
        /// 스테이지 보상 결산시 이 티켓을 서버로 보낸다
        /// </summary>
        public long dticket;

        /// <summary>
        /// 클리어 했는지 체크
        /// </summary>
        public bool bclear;

        /// <summary>
        /// 클리어 코드
        /// 서버에서 제공해주는 보상 비밀코드
        /// 스테이지 클리어시 클리어에 대한 보상을 이 코드를 포함해서 요청
        /// 서버에서 이 코드를 바탕으로 보상 산정하기때문에 보안 매우 중요함
        /// </summary>
        public string clrcode;

        /// <summary>
        /// 클리어 시간
        /// </summary>
        public int clrtimesecs;

        /// <summary>
        /// 가져간 금액
        /// </summary>
        public int gainGold;

        /// <summary>
        /// 진입 gIdx
        /// </summary>
        public int gIidx;

        /// <summary>
        /// 진입 lIdx
        /// </summary>
        public int lIdx;

        /// <summary>
        /// 댓글입력
        /// </summary>
        public string cmtIIB = string.Empty;

        /// <summary>
        /// 가져간 상자 리스트
        /// </summary>
        public List<GainTreasureBoxID> gainboxlist = new List<GainTreasureBoxID>();

        /// <summary>
        /// 정보 처치한 몬스터 리스트
        /// </summary>
        public List<DefeatMonsterDesc> slaymonsterlist = new List<DefeatMonsterDesc>();

        /// <summary>
        /// Starts as an empty object, so the request never carries a null goblin entry.
        /// </summary>
        public GoblinEngagementInfo combatGoblinInfo = new GoblinEngagementInfo();

        #endregion

        /// <summary>
        /// 처치한 몬스터 정보
        /// </summary>
        public class DefeatMonsterDesc
        {
            /// <summary>
            /// Together with posindex this names one spawn point; cnt is how many were slain there.
            /// </summary>
            public int stageno;

            public int posindex;

            public int cnt;
        }
    }

    /// <summary>
    /// starGrade defaults to 3 unless the server sets another grade.
    /// </summary>
    public class VortexDungeon_EndGameResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 승리 여부
        /// </summary>
        public bool bclear;

        /// <summary>
        /// 클리어 시간
        /// </summary>
        public int clrtimesecs;

        /// <summary>
        /// 별 세기 
        /// </summary>
        public int starGrade = 3;

        /// <summary>
        /// 플레이어 레벨업 처리를 위한 PlayerLevelStatus
        /// </summary>
        public PlayingPlayerLevelStatus curPlayerLevelStatus = new PlayingPlayerLevelStatus();

        /// <summary>
        /// 경험치가 먹혀서 이번에 레벨업이 된 영웅들
        /// </summary>
        public List<HeroCompanion> preHeroes = new List<HeroCompanion>();

        /// <summary>
        /// 전투에 쓰인 영웅리스트
        /// </summary>
        public List<HeroCompanion> playedHeroes = new List<HeroCompanion>();

        /// <summary>
        /// 메인으로 획득한 보상 리스트
        /// </summary>
        public List<RewardValueDesc> mainRewards = new List<RewardValueDesc>();

        /// <summary>
        /// 플레이어 레벨퀘스트 보상
        /// </summary>
        public bool bPlayerLvUp;
        /// <summary>
        /// Diamond reward for a player level-up, set alongside bPlayerLvUp.
        /// </summary>
        public int playerLvUpReward_Dia;
        /// <summary>
        /// Key reward for a player level-up, set alongside bPlayerLvUp.
        /// </summary>
        public int playerLvUpReward_Key;

        /// <summary>
        /// Common Finance Add Parameter
        /// </summary>
        public FinanceParameter sync_finance = new FinanceParameter();
        /// <summary>
        /// The sync_ lists are changes for the client to merge; empty lists mean nothing changed in
        /// that category.
        /// </summary>
        public List<HeroCompanion> sync_addHeroes = new List<HeroCompanion>();
        public List<RuneArticle> sync_addRunes = new List<RuneArticle>();
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<EquipItemContext> sync_Equips = new List<EquipItemContext>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_Consums = new List<ItemArticle>();

        /// <summary>
        /// Pets gained, kept apart from heroes.
        /// </summary>
        public List<Pets.PetCompanion> sync_addPets = new List<Pets.PetCompanion>();

        /// <summary>
        /// Jewels synced after the game.
        /// </summary>
        public List<Jewels.JewelPrime> sync_Jewels = new List<Jewels.JewelPrime>();

        //소탕 시 매 시간마다 지급 해주기 위해 endgame protocol에 넣어주자
        public Pets.PetAbilitySupplementReward PASRewards = new Pets.PetAbilitySupplementReward();

        //for mission reward
        public List<Numeric32> successMissionList = new List<Numeric32>();
        #endregion
    }

    /// <summary>
    /// Index of the chosen path among clrrewardrullets from the start result.
    /// </summary>
    public class VortexDungeon_ChooseClrRewardsRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 몇 갈래 길을 선택했는지
        /// </summary>
        public int clrrewardidx;

        #endregion
    }

    public class VortexDungeon_ChooseClrRewardsResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 보상 리스트
        /// </summary>
        public List<RewardValueDesc> clrreward = new List<RewardValueDesc>();

        /// <summary>
        /// Common Finance Add Parameter
        /// </summary>
        public FinanceParameter sync_finance = new FinanceParameter();
        /// <summary>
        /// Each list holds changes the chosen reward made to the inventory.
        /// </summary>
        public List<HeroCompanion> sync_addHeroes = new List<HeroCompanion>();
        public List<RuneArticle> sync_addRunes = new List<RuneArticle>();
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<EquipItemContext> sync_Equips = new List<EquipItemContext>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_Consums = new List<ItemArticle>();

        /// <summary>
        /// Pets gained from the chosen reward.
        /// </summary>
        public List<Pets.PetCompanion> sync_addPets = new List<Pets.PetCompanion>();

        //for mission reward
        public List<Numeric32> successMissionList = new List<Numeric32>();
        #endregion
    }

    /// <summary>
    /// pickCount defaults to 1, so a request that leaves it unset draws once.
    /// </summary>
    public class VortexDungeon_RandomEquipByPieceItemRequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        /// <summary>
        /// 소모할 장비 조각 인덱스
        /// </summary>
        public int pieceItemIdx;

        /// <summary>
        /// 뽑을 횟수 
        /// </summary>
        public int pickCount = 1;

        #endregion
    }

    /// <summary>
    /// pieceItem shows the piece's state after the draws.
    /// </summary>
    public class VortexDungeon_RandomEquipByPieceItemResultParameter
    {
        #region Definition

        /// <summary>
        /// 보상 드랍에 의해 소모된 piece
        /// </summary>
        public ItemArticle pieceItem = new ItemArticle();

        /// <summary>
        /// 재화 정보
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// 추가/갱신 된 (장비 조합) 아이템 리스트
        /// </summary>
        public List<EquipItemContext> pickedItemList = new List<EquipItemContext>();

        //for mission reward
        public List<Numeric32> successMissionList = new List<Numeric32>();

        #endregion
    }

    /// <summary>
    /// bChooseReward is sent as an int, not a bool.
    /// </summary>
    public class VortexDungeonGroupDesc
    {
        /// <summary>
        /// 게임 모드
        /// </summary>
        public int gIdx;
        
        /// <summary>
        /// 현재 클리어한 스테이지
        /// </summary>
        public int curT;

        /// <summary>
        /// 최대 클리어 한 스테이지
        /// </summary>
        public int maxT;

        /// <summary>
        /// 보상선택 유무
        /// </summary>
        public int bChooseReward;
    }

    /// <summary>
    /// Pairs a reward with its position in the choice list.
    /// </summary>
    public class VortexDungeonClrReward
    {
        /// <summary>
        /// 보상 인덱스
        /// </summary>
        public int index;
        /// <summary>
        /// 드롭 보상 데이터
        /// </summary>
        public RewardValueDesc reward = new RewardValueDesc();
    }
}
