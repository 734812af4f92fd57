using System.Collections.Generic;

using ServerCommon.SpecialDungeon;

namespace ServerCommon
{
    /// <summary>
    /// State for the special dungeon mode screen, covering hero, extra hero, twist and awakening
    /// dungeons.
    /// </summary>
    public class EnterSpecialDungeonModeResultParameter
    {
        public int                                          remaintimesec = 0;
        /// <summary>
        /// Keyed by an int group key; empty when no groups are open.
        /// </summary>
        public Dictionary<int, HeroDungeonGroupInfo>        herodungeonlist = new Dictionary<int, HeroDungeonGroupInfo>();
        public Dictionary<int, HeroDungeonGroupInfo>        exdungeonlist = new Dictionary<int, HeroDungeonGroupInfo>();

        public bool                                         bADEvent = false;
        public bool                                         bSADEvent = false;
        public HeroDungonClrRewardInfo                      clrrewardinfo = new HeroDungonClrRewardInfo();
        /// <summary>Whether hero dungeon clear rewards are left to take (clrrewardinfo.bRemain), and those rewards.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool                                         bExHeroDungeonRewards { get { return clrrewardinfo.bRemain; } set { clrrewardinfo.bRemain = value; } }
        [Newtonsoft.Json.JsonIgnore]
        public List<HeroDungonClrReward>                    clrreward { get { return clrrewardinfo.clrreward; } }
        public List<TwistDungeonDifficulty>                 activelist = new List<TwistDungeonDifficulty>();
        /// <summary>
        /// Defaults to Normal when no previous difficulty is recorded.
        /// </summary>
        public TwistDungeonDifficulty                       lastdifficuly = TwistDungeonDifficulty.Normal;
        public FinanceParameter                             finance = new FinanceParameter();
        public List<TeamSquadParameter>                     settings = new List<TeamSquadParameter>();
        public List<Numeric64>                              twistheros = new List<Numeric64>();

        /// <summary>
        /// Defaults to team 1.
        /// </summary>
        public int                                          twistTeamIdx = 1;
        public AwakeningDungeonContext                      ADinfo = new AwakeningDungeonContext();
        public SuperAwakeningDungonContext                  SADinfo = new SuperAwakeningDungonContext();

        public AwakeningDungonClrRewardInfo                 ADRewardInfo = new AwakeningDungonClrRewardInfo();
        public List<AwakeningDungeonNumberInfo>             ADNumberInfos = new List<AwakeningDungeonNumberInfo>();
    }
}
