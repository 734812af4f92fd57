/*
 * Carries the data for starting a normal dungeon run: the client's start request, and the server's
 * result describing the run's stages, monster spawn points, random treasure boxes, boss
 * transformations and the heroes and pets in play. Each StageParameter holds its own spawn-point
 * list, while per-run lists such as monster abilities, random boxes and buffs sit on
 * StartDungeonResultParameter. A box gained during play is looked up again in rndboxlist by stage
 * number and position, and then turned into a reward with ToRewardValueDesc.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon
{
    public class StartDungeonRequestParameter : ClientProtocolGenenal
    {
        public int didx;
        public int retry;
        public int reqno;
        public long friendlyrefidx;
        public bool bUseScenarioMacroTicket;

        /// <summary>
        /// Initialized to 1, so the request names team 1 unless the field is assigned.
        /// </summary>
        public int usingTeamIdx = 1;
    }
		
		    public class MonsterPointParameter
    {
        public int posindex;
        public int usecnt;
        public int monidx;
        public int mtype;        
        public int gold;
        public int exp;        

        public int scalerate;
        public int scalemin;
        public int scalemax;
        public int aprDelay;
        public int regenCnt;
        public int tidx;
        /// <summary>
        /// aprType starts at 1 and time at 60 unless assigned; every other field of a spawn point
        /// starts at 0.
        /// </summary>
        public int aprType = 1;
        public int time = 60;
    }

    public class StageParameter
    {
        public int no;
        public int startposidx;
        public string resname;
        public CameraNode manualCamera;
        public CameraNode autoCamera;
        /// <summary>
        /// Starts as an empty list, so a stage with no spawn points has zero entries rather than
        /// null.
        /// </summary>
        public List<MonsterPointParameter> monlist = new List<MonsterPointParameter>();
    }

    public class TreasureBoxParameter
    {
        public int stgno;
        public int posidx;
        public string gname;
        public int rt;
        public int rv1;
        public int rv2;

        /// <summary>
        /// Copies the raw reward type and its two values into a new RewardValueDesc and leaves
        /// every other member at its default.
        /// </summary>
        public RewardValueDesc ToRewardValueDesc()
        {
            RewardValueDesc rdesc = new RewardValueDesc();
            // An enum cast in C# does not check its range, so an rt with no matching RewardType
            // member passes through unchanged as that number.
            rdesc.type = (RewardType)this.rt;
            rdesc.v1 = this.rv1;
            rdesc.v2 = this.rv2;

            return rdesc;
        }
    }

    public class PlayingHeroInfo
    {
        public HeroCompanion owninfo = new HeroCompanion();
        public CombatUnitAbilities abilities = new CombatUnitAbilities();
    }

    public class GoblinInfo
    {
        public int goldMax;
        public int timeLimit;
        public string salyCode;
        public CombatUnitAbilities abilities = new CombatUnitAbilities();
        public List<RewardValueDesc> dropArtifactList = new List<RewardValueDesc>();
    }
    
    public class StartDungeonResultParameter
    {
        public long dticket;
        public string clrcode;
        public int clrMaxLv;
        public int didx;
        public long friendpid;        
        public int friendHero_cosidx;        
        public Boolean bAppearGoblin;
        /// <summary>
        /// Unlike the list fields, goblin has no initializer and stays null until it is assigned.
        /// </summary>
        public GoblinInfo goblin;

        public int maxGold;        
        public FinanceParameter finance = new FinanceParameter();
        public RewardValueDesc clrreward = new RewardValueDesc();
        public string friendname = string.Empty;
        
        public int usingTeamIdx = 1;

        public List<PlayingHeroInfo> usingHeroList = new List<PlayingHeroInfo>();
        public List<PlayingHeroInfo> usingPetList = new List<PlayingHeroInfo>();

        public CombatUnitAbilities friendHero = new CombatUnitAbilities();
        public List<StageParameter> stagelist = new List<StageParameter>();        
        public List<CombatUnitAbilities> monabillist = new List<CombatUnitAbilities>();
        public List<DungeonBossTransInfo> translist = new List<DungeonBossTransInfo>();
        public List<TreasureBoxParameter> rndboxlist = new List<TreasureBoxParameter>();        
        public List<Numeric32> successMissionList = new List<Numeric32>();
        public List<Numeric32> playerbufflist = new List<Numeric32>();

        public List<RaiseFestivalNode> fstvallist = new List<RaiseFestivalNode>();
        public List<ServerCommon.Guild.GuildBuffPrimeDesc> guildBuffList = new List<ServerCommon.Guild.GuildBuffPrimeDesc>();

        public List<ItemArticle> ConsumeItemCabinetList = new List<ItemArticle>();
        /// <summary>
        /// Scans rndboxlist in order and returns the first box whose stage number and position both
        /// equal the ID's; for boxes (1,3) and (2,3), an ID of stage 2 and position 3 returns the
        /// second box.
        /// </summary>
        public TreasureBoxParameter FindRndTreasureBox(GainTreasureBoxID gtbid)
        {            
            foreach(TreasureBoxParameter p in rndboxlist)
            {
                if (p.stgno == gtbid.stgno && p.posidx == gtbid.posidx)
                {
                    return p;
                }
            }
            // Reached when no box matches, including when rndboxlist is empty, so callers must
            // handle null.
            return null;            
        }
    }
    

    public class DungeonBossTransInfo
    {
        public int tidx;
        public string g_index;
        public int hpCondition;
        public int atkup;
        public int defup;
        public int healHP;
        public string explains;
    }
}
