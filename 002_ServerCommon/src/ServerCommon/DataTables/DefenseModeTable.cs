using System;
using System.Collections.Generic;
using ServerCommon.DefenseWorld;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Defense mode: start costs, phases, monster spawns per round, monster abilities, the rank
    /// and join rewards shown to the player, and the emblem shop.
    /// </summary>
    public class DefenseModeTable
    {
        public List<SpendListDesc> spendList = new List<SpendListDesc>();
        public List<PhaseDesc> phaseBasicList = new List<PhaseDesc>();
        public List<SpawnDesc> roundMonserSpawnList = new List<SpawnDesc>();
        public List<CombatUnitAbilities> monAbilList = new List<CombatUnitAbilities>();
        public List<RankRewardExplainDesc> rankRewardsForClient = new List<RankRewardExplainDesc>();
        public List<JoinRewardExplainDesc> joinRewardsForClient = new List<JoinRewardExplainDesc>();
        public List<DefenseEmblemShopProductInfo> shopList = new List<DefenseEmblemShopProductInfo>();

        /// <summary>
        /// The cost row of the start type; keyv holds the type's number or its name. Null when
        /// there is none.
        /// </summary>
        public SpendListDesc FinddSpendInfo(StartType type)
        {
            string number = ((int)type).ToString();
            string name = type.ToString();
            return spendList.Find(row => row.keyv != null && (row.keyv.Trim() == number || row.keyv.Trim() == name));
        }

        /// <summary>
        /// One of the monster abilities of monster list mList (rows whose idx is mList), picked
        /// with rand; null when the list has none.
        /// </summary>
        public CombatUnitAbilities ChooseOne(int mList, Random rand)
        {
            List<CombatUnitAbilities> list = monAbilList.FindAll(row => row.idx == mList);
            if (list.Count == 0)
            {
                return null;
            }
            return list[rand.Next(list.Count)];
        }
    }
}
