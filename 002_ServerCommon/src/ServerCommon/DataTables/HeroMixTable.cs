/*
 * Plain data holders for a hero mix table, with no logic of their own: recipe rows with a hero
 * group index, a count and a cost given as a RewardType and an amount, hero group rows that pair a
 * group and a hero with three type and value pairs, and constraint rows. Each list starts empty,
 * and callers fill and read it directly.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class HeroMixTable
    {
        public class recipePlanList
        {
            public int                      heroGroupIdx;   
            public int                      count;          
            public RewardType               spendType;      
            public int                      spendValue;     
        }

        public class heroGroupList
        {
            public int                      groupIdx;     
            public int                      heroIdx;      
            public int                      mtype1;       
            public int                      mvalue1;      
            public int                      mtype2;       
            public int                      mvalue2;      
            public int                      mtype3;       
            public int                      mvalue3;      
        }
        public List<heroGroupList>  HeroGroupList = new List<heroGroupList>();
        public List<recipePlanList> RecipePlanList = new List<recipePlanList>();

        /// <summary>
        /// What a request (funcID) costs: spendValue of the currency named spendType.
        /// </summary>
        public class Constraints
        {
            public string                   funcID;
            /// <summary>
            /// Unlike recipePlanList.spendType, this cost type is a plain string, so nothing checks
            /// it against RewardType.
            /// </summary>
            public string                   spendType;
            public int                      spendValue;
        }
        public List<Constraints>    constraints = new List<Constraints>();
        


    }
        
    
}
