/*
 * Keeps rune option rules in six lists, one for each grade from 1 to 6. Each row gives a rune, an
 * order, an option and a min–max value range, and GetRuneRareList picks the list for a grade.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RuneRareRulesTable
    {
        public class BasicInfo
        {
            public int runeIdx;
            public int orderid;
            public int optIdx;
            public int minVal;
            public int maxVal;
        }
        public List<BasicInfo> rare_1 = new List<BasicInfo>();
        public List<BasicInfo> rare_2 = new List<BasicInfo>();
        public List<BasicInfo> rare_3 = new List<BasicInfo>();
        public List<BasicInfo> rare_4 = new List<BasicInfo>();
        public List<BasicInfo> rare_5 = new List<BasicInfo>();
        public List<BasicInfo> rare_6 = new List<BasicInfo>();

        /// <summary>
        /// Returns the table's own list, not a copy, so adding or removing rows through the result
        /// changes the table. Any grade outside 1 to 6 returns null.
        /// </summary>
        public List<BasicInfo> GetRuneRareList(int _grade)
        {
            switch (_grade)
            {
                case 1:
                    return rare_1;
                case 2:
                    return rare_2;
                case 3:
                    return rare_3;
                case 4:
                    return rare_4;
                case 5:
                    return rare_5;
                case 6:
                    return rare_6;
            }

            return null;
        }

    }
}
