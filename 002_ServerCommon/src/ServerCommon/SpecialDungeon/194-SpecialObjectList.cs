/*
 * Describes the state and rewards of several special dungeon modes: hero dungeons grouped by
 * rotation, twist dungeons and awakening dungeons. For twist dungeons, the start map
 * (TwistDungeonMapInfo, then stages by round, then spawn points carrying their own abilities and
 * drop lists, plus boss data) is matched by the kill reports, which name a round and a spawn
 * position. Each clear-reward info type starts with its DungeonMode preset to its own mode.
 */
using System;
using System.Collections.Generic;

using ServerCommon.Enums;

namespace ServerCommon.SpecialDungeon
{
    public class HeroDungeonAccumulateReward
    {
        public RewardValueDesc reward;        
    }

    public class HeroDungeonAccumulateRewardStatus
    {
        public int clrcnt;      
    }

    public class HeroDungeonGroupInfo
    {
        public int rotationgroup;
        public Boolean bopen;
        public long remaintimesec;
        /// <summary>
        /// Starts as an empty list, so a group with no dungeons reports zero entries rather than
        /// null.
        /// </summary>
        public List<HeroDungonRecord> dungeonlist = new List<HeroDungonRecord>();        
    }

    public class HeroDungonRecord
    { 
        public int rotationgroup;
        public int didx;
        public int entercnt;
        public int clearcnt;
        public int maxentercnt;
        public Boolean bclear;
        public int predidx;
        public Boolean bavailable;
        public List<HeroDungeonAccumulateRewardStatus> rlist = new List<HeroDungeonAccumulateRewardStatus>();
        
    }

    public class HeroDungonClrRewardInfo
    {
        public Boolean bRemain;
        public List<HeroDungonClrReward> clrreward = new List<HeroDungonClrReward>();
        /// <summary>
        /// Preset to ExHeroDungeon, so the mode only needs assigning when it differs.
        /// </summary>
        public DungeonMode dmode = DungeonMode.ExHeroDungeon;
        
    }

    public class HeroDungonClrReward
    {
        public int idx;
        public RewardValueDesc reward = new RewardValueDesc();

        /// <summary>The reward's card index (idx).</summary>
        public int index()
        {
            return idx;
        }
    }

    public class TwistMonsterDropInfo
    {
        public int idx;
        public List<RewardValueDesc> dl = new List<RewardValueDesc>();
    }

    /// <summary>
    /// Unlike MonsterPointParameter, each point carries a typed MonsterType, its own abilities and
    /// its own drop lists, and has no gold or exp fields; aprType starts at 1 and time at 60.
    /// </summary>
    public class TwistMonsterPointParameter
    {
        public int posindex;
        public int usecnt;        
        public int monidx;
        public MonsterType mtype;        

        public int scalerate;
        public int scalemin;
        public int scalemax;
        public int aprDelay;
        public int regenCnt;
        public List<TwistMonsterDropInfo> drinfo = new List<TwistMonsterDropInfo>();
        public CombatUnitAbilities monabil = new CombatUnitAbilities();
        public int aprType = 1;
        public int time = 60;
    }

    public class TwistBossStageInfo
    {
        public Boolean bBoss;
        public int towertype;
        public List<ServerCommon.TowerRush.BossSkillDesc> bossSkillList = new List<ServerCommon.TowerRush.BossSkillDesc>();
        public List<ServerCommon.TowerRush.BossHPTacticDesc> bossHPTacticList = new List<ServerCommon.TowerRush.BossHPTacticDesc>();
        public List<ServerCommon.TowerRush.TrapDesc> bossTrapList = new List<ServerCommon.TowerRush.TrapDesc>();        
    }


    public class TwistStageParameter
    {
        public int round;
        public int arearesourceid;
        public int startposidx;        
        public string resname;
        public CameraNode manualCamera;
        public CameraNode autoCamera;        
        public TwistDungeonMode mode;
        public int timelimit;
        public int die;
        public Boolean bBossMap;
        
        public List<TwistMonsterPointParameter> monlist = new List<TwistMonsterPointParameter>();

        /// <summary>
        /// A TwistBossStageInfo is created for every stage, so a non-null bossmap does not mark a
        /// boss map; bBossMap and bBoss carry that flag.
        /// </summary>
        public TwistBossStageInfo bossmap = new TwistBossStageInfo();
    }

    public class TwistDungeonMapInfo
    {        
        public string clrcode;
        public List<TwistStageParameter> stagelist = new List<TwistStageParameter>();        
    }

    /// <summary>
    /// Round and posindex together identify one spawn point of the start map, and km holds the kill
    /// entries recorded for that point.
    /// </summary>
    public class TwistDungeonSlayMonsterInfo
    {
        public int round;
        public int posindex;       
        public List<Numeric32> km = new List<Numeric32>(); 
    }

    public class TwistDungeonClearMapInfo
    {        
        public int round;
        public List<TwistDungeonSlayMonsterInfo> kmlist = new List<TwistDungeonSlayMonsterInfo>();         
    }


    public class AwakeningDungonClrRewardInfo
    {
        public Boolean bRemain;
        public List<AwakeningDungeonClrReward> clrreward = new List<AwakeningDungeonClrReward>();
        /// <summary>
        /// Preset to AwakeningDungeon; bEvent is a byte, not a bool, so readers compare it as a
        /// number.
        /// </summary>
        public DungeonMode dmode = DungeonMode.AwakeningDungeon;
        public int didx;
        public byte bEvent;        
    }

    public class AwakeningDungeonClrReward
    {
        public int idx;
        public RewardValueDesc reward = new RewardValueDesc();
        
    }


    public class AwakeningDungeonNumberInfo
    {
        public int didx;
        public int v1;
        public int v2;

    }


    public class AwakeningDungeonContext
    { 
        public int entercnt;
        public int maxentercnt;
        public int point;
        public int buypointmax;
    }

    /// <summary>
    /// Holds the same four counters as AwakeningDungeonContext under a separate type.
    /// </summary>
    public class SuperAwakeningDungonContext
    {
        public int entercnt;
        public int maxentercnt;
        public int point;
        public int buypointmax;
    }


  

    
}
