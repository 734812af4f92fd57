/*
 * Declares the tower rush message shapes: a request and result for summoning a tower hero, a
 * combat-end result, per-tower progress records with nested boss state, ticket status, friend
 * records, and descriptors for boss skills, HP tactics, traps and usable content. The types hold
 * no logic and build on each other by embedding; for example, the combat-end result carries a
 * TowerRushRecord, which carries a TowerBossDesc. Every list and object field is created at
 * construction, so a fresh instance has empty collections and default sub-objects rather than
 * nulls.
 */
using System.Collections.Generic;

namespace ServerCommon.TowerRush
{
    public class EndTowerRushCombatV2ResultParameter
    {
        #region Data Definition

        /// <summary>
        /// 승리 여부
        /// </summary>
        public bool bWin;

        public bool bBoss;

        public int towertype;

        public int towerlv;

        public int playingtimesecs;

        public int remaintimesecs;

        public TowerRushRecord record = new TowerRushRecord();

        public RewardValueDesc clrReward = new RewardValueDesc();

        public ItemArticle updatepiece = new ItemArticle();

        //for mission reward
        public List<Numeric32> successMissionList = new List<Numeric32>();

        public List<RewardValueDesc> additionalRewards = new List<RewardValueDesc>();

        /// <summary>
        /// The sync lists are split by item category; heroes use HeroCompanion while every other
        /// category uses ItemArticle.
        /// </summary>
        public List<HeroCompanion> sync_Heroes = new List<HeroCompanion>();
        public List<ItemArticle> sync_Equips = new List<ItemArticle>();
        public List<ItemArticle> sync_Materials = new List<ItemArticle>();
        public List<ItemArticle> sync_Pieces = new List<ItemArticle>();
        public List<ItemArticle> sync_HeroMaterials = new List<ItemArticle>();
        public List<ItemArticle> sync_Consumes = new List<ItemArticle>();

        #endregion
    }

    /// <summary>
    /// This is the only type in this file that derives from ClientProtocolGenenal; the result and
    /// descriptor types are plain classes.
    /// </summary>
    public class SummonTowerHeroV2RequestParameter : ClientProtocolGenenal
    {
        #region Data Definition

        public int cateid;

        public ItemArticle spendpiece = new ItemArticle();

        #endregion
    }

    public class SummonTowerHeroV2ResultParameter
    {
        #region Data Definition

        public int heroidx;

        public HeroCompanion addhero = new HeroCompanion();

        public List<ItemArticle> updatedpiecelist = new List<ItemArticle>();

        //for mission reward
        public List<Numeric32> successMissionList = new List<Numeric32>();

        #endregion
    }

    public class TowerBossDesc
    {
        #region Data Definition

        public int bossidx;

        /// <summary>
        /// curhp and maxhp are long while every other numeric field in this file is int.
        /// </summary>
        public long curhp;

        public long maxhp;

        public int remainsecsFullHp;

        public int combatCnt;

        #endregion
    }

    public class TowerRushRecord
    {
        #region Data Definition

        public int tcate;

        public int lv;

        /// <summary>
        /// The level last played in this tower, where its screen opens.
        /// </summary>
        public int recentlv;

        /// <summary>
        /// The tower's boss as it stands now.
        /// </summary>
        public TowerBossDesc bossinfo = new TowerBossDesc();

        #endregion
    }

    public class PlayerTowerRushStatus
    {
        #region Data Definition

        public int curTicket;

        public int maxTicket;

        public int remainsecsRecharge;

        #endregion
    }

    public class FriendTowerRushRecord
    {
        #region Data Definition

        public long accidx;

        public string nickname = string.Empty;

        public string profileurl = string.Empty;

        public List<TowerInfo> towerlist = new List<TowerInfo>();

        #endregion

        /// <summary>
        /// TowerInfo repeats only tcate and lv from TowerRushRecord, without recentlv or the boss
        /// state.
        /// </summary>
        public class TowerInfo
        {
            public int tcate;

            public int lv;
        }
    }

    public class BossSkillDesc
    {
        #region Data Definition

        public int skillCool;

        public int globalCool;

        public int skillprimary;

        public int skillsecondary;

        public int skillsecondaryChance;

        #endregion
    }

    public class BossHPTacticDesc
    {
        #region Data Definition

        public int hpRate;

        public int timeSecs;

        public CombatUnitAbilities abilities = new CombatUnitAbilities();

        #endregion
    }

    public class TrapDesc
    {
        #region Data Definition

        public int trapGroup;

        public int timeSecs;

        public int actCnt;

        public int attackPower;

        public int coolTime;

        public int firstDelay;

        /// <summary>
        /// hpRate is the only field in this file with a non-zero default of 100; every other int
        /// starts at 0 unless set.
        /// </summary>
        public int hpRate = 100;

        #endregion
    }

    public class TowerUsableContentDesc
    {
        #region Data Definition

        public List<CategoryDesc> list = new List<CategoryDesc>();

        #endregion

        public class CategoryDesc
        {
            public int cateid;

            /// <summary>
            /// comment is left null by default, unlike nickname and profileurl in
            /// FriendTowerRushRecord, which start as string.Empty.
            /// </summary>
            public string comment;
        }
    }
}
