/*
 * Holds rune option-change cost rows, each giving a rune_grade and change_cnt with a reward type
 * and two values. The table has no lookup of its own.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RuneChangeOptionTable
    {
        public class Cost
        {
            public int rune_grade;
            public int change_cnt;
            public int rewardtype;
            public int v1;
            public int v2;
        }
        public List<Cost> cost = new List<Cost>();
    }
}
