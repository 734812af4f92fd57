/*
 * Request and result for readying a tower rush battle. The request picks a tower and level, a
 * retry flag, a cash flag and a team. The result returns the battle ticket, map, win code, finance
 * and status, the heroes and pets in play, cameras, monster spawn points with their abilities, and
 * boss skills, HP tactics and traps.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.TowerRush
{
    public class ReadyTowerRushCombatRequestParameter : ClientProtocolGenenal
    {
        public Boolean bRetry;
        public int towertype;
        public int towerlv;
        /// <summary>
        /// Starts false, and usingTeamIdx starts at team 1.
        /// </summary>
        public bool bCash = false;

        public int usingTeamIdx = 1;
    }

    public class ReadyTowerRushCombatResultParameter
    {
        /// <summary>
        /// Ticket that the end-battle request sends back as trTicket.
        /// </summary>
        public int trTicket;
        public string mapresname;
        public string imageFileName;
        public int towertype;
        public int towerlv;
        public string winCode;
        public Boolean bBoss;
        public DayOfWeek towerbuff_dayidx;
        public FinanceParameter finance = new FinanceParameter();
        public PlayerTowerRushStatus status = new PlayerTowerRushStatus();

        public int usingTeamIdx = 1;

        public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();
        public List<PlayingHeroInfo> usingPetList = new List<PlayingHeroInfo>();

        /// <summary>
        /// Both cameras start as new instances, unlike the StageParameter cameras, which start
        /// null.
        /// </summary>
        public CameraNode manualCamera = new CameraNode();
        public CameraNode autoCamera = new CameraNode();
        public List<CombatUnitAbilities> monabillist = new List<CombatUnitAbilities>();
        public List<MonsterPointParameter> monlist = new List<MonsterPointParameter>();
        
        public List<BossSkillDesc> bossSkillList = new List<BossSkillDesc>();
        public List<BossHPTacticDesc> bossHPTacticList = new List<BossHPTacticDesc>();
        public List<TrapDesc> bossTrapList = new List<TrapDesc>();
    }
}
