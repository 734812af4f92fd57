/*
 * Request and result for entering the tower rush world, and for fetching friends' tower records.
 * Each friend carries the tower category and level they reached. GatherList, written identically
 * in both result types, picks the friends who hold a record at a given category and floor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerCommon.TowerRush
{
    public class EnterTowerRushWorldRequestParameter : ClientProtocolGenenal
    {
        
    }

    public class EnterTowerRushWorldResultParameter
    {
        /// <summary>
        /// Starts at 1; the other result members have no initializer and stay null until assigned.
        /// </summary>
        public int recentTowerType = 1;

        public PlayerTowerRushStatus status;
        public List<TowerRushRecord> towerrecords;
        public List<ItemArticle> piecelist;
        public List<TowerRushFriendDesc> friendlist;        
        public DayOfWeek towerbuff_dayidx;
        public TowerUsableContentDesc contLimit;

        /// <summary>
        /// Each friend is kept once if any of its records has that category and level, in
        /// friendlist order; for A with (1,5) and (2,3) and B with (1,4), GatherList(1,5) returns
        /// only A.
        /// </summary>
        public List<TowerRushFriendDesc> GatherList(int catetype, int floor)
        {
            List<TowerRushFriendDesc> gatherResult = new List<TowerRushFriendDesc>();
            // Throws NullReferenceException if friendlist was never assigned, or if any friend's
            // recordlist is null.
            foreach (var f in this.friendlist)
            {
                // FirstOrDefault returns null when no record matches, because RecordNode is a
                // class.
                var val = f.recordlist.FirstOrDefault(row => (row.tcate == catetype && row.lv == floor));

                if (val != null) gatherResult.Add(f);
            }
            return gatherResult;
        }
    }

    public class TowerRushFriendDesc
    {
        public long accidx;
        public string nickname;
        public FriendCategory friendcate = FriendCategory.Game;
        public int leaderHero_cosidx;
        /// <summary>
        /// Starts at 1 while friendcate starts at Game; the remaining fields start at their
        /// defaults.
        /// </summary>
        public int avataridx = 1;
        public bool bCanGiveClover;
        public DateTime nextCloverTime;

        public List<RecordNode> recordlist = new List<RecordNode>();

        public class RecordNode
        {
            public int tcate;
            public int lv;
        }
    }//------------------------------------------------------------

    public class GetFriendsTowerRushRecordRequestParameter : ClientProtocolGenenal
    { 
        
    }

    public class GetFriendsTowerRushRecordResultParameter
    {   
        public List<TowerRushFriendDesc> friendlist;
        /// <summary>
        /// Same selection as EnterTowerRushWorldResultParameter.GatherList, and it also throws when
        /// friendlist is null.
        /// </summary>
        public List<TowerRushFriendDesc> GatherList(int catetype, int floor)
        {
            List<TowerRushFriendDesc> gatherResult = new List<TowerRushFriendDesc>();
            foreach (var f in this.friendlist)
            {
                var val = f.recordlist.FirstOrDefault(row => (row.tcate == catetype && row.lv == floor));

                if (val != null) gatherResult.Add(f);
            }
            return gatherResult;
        }
    }

}
