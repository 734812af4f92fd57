/*
 * V2 request and result for readying a tower rush battle. Unlike V1, the request sends retry as an
 * int and can turn on a daily active limit. The result returns the limit context in place of the
 * tower buff day.
 */
using System.Collections.Generic;

namespace ServerCommon.TowerRush
{
    public class ReadyTowerRushCombatV2RequestParameter : ClientProtocolGenenal
    {
        public int retry;
        public int towertype;
        public int towerlv;
        public bool bCash = false;

        /// <summary>
        /// Starts false; the result's limit field has no initializer, so it stays null unless
        /// assigned.
        /// </summary>
        public bool bProtocolDailyActiveLimitOn = false;

        /// <summary>
        /// Initialized to 1, so team 1 is used unless the field is assigned.
        /// </summary>
        public int usingTeamIdx = 1;
    }

    public class ReadyTowerRushCombatV2ResultParameter
    {
        public int trTicket;
        public string mapresname;
        public string imageFileName;
        public int towertype;
        public int towerlv;
        public string winCode;
        public bool bBoss;
        public ProtocolDailyActiveLimitContext limit;
        public FinanceParameter finance = new FinanceParameter();
        public PlayerTowerRushStatus status = new PlayerTowerRushStatus();

        public int usingTeamIdx = 1;

        public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();
        public List<PlayingHeroInfo> usingPetList = new List<PlayingHeroInfo>();

        public CameraNode manualCamera = new CameraNode();
        public CameraNode autoCamera = new CameraNode();
        public List<CombatUnitAbilities> monabillist = new List<CombatUnitAbilities>();
        public List<MonsterPointParameter> monlist = new List<MonsterPointParameter>();

        public List<BossSkillDesc> bossSkillList = new List<BossSkillDesc>();
        public List<BossHPTacticDesc> bossHPTacticList = new List<BossHPTacticDesc>();
        public List<TrapDesc> bossTrapList = new List<TrapDesc>();
    }
}
