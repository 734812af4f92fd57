/*
 * Holds rune fusion data: a point value per rune grade, and a set of six rates for each runepoint
 * value. GetFusionPoint turns a grade into points, and GetResultPoints turns an exact point value
 * into its six rates.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class RuneComposeInfoTable
    {
        public class PointInfo
        {
            public int runegrade;
            public int point;
        }
        public List<PointInfo> runepoint = new List<PointInfo>();

        /// <summary>
        /// Returns 0 for a grade with no row, so an unknown grade adds nothing rather than
        /// throwing.
        /// </summary>
        public int GetFusionPoint(int _grade)
        {
            var data = runepoint.Find(row => row.runegrade == _grade);

            if (data == null)
                return 0;

            return data.point;
        }

        public class ResultInfo
        {
            public int runepoint;
            public int rate_1;
            public int rate_2;
            public int rate_3;
            public int rate_4;
            public int rate_5;
            public int rate_6;
        }
        public List<ResultInfo> resultset = new List<ResultInfo>();

        /// <summary>
        /// Always returns a new six-element array. If no row's runepoint equals _point exactly, all
        /// six entries stay 0; for example, a row for 30 does not serve a request for 31.
        /// </summary>
        public int[] GetResultPoints(int _point)
        {
            int[] rates = new int[6];
            for (int i = 0; i < rates.Length; i++)
                rates[i] = 0;

            var data = resultset.Find(row => row.runepoint == _point);

            if (data == null)
                return rates;
            rates[0] = data.rate_1;
            rates[1] = data.rate_2;
            rates[2] = data.rate_3;
            rates[3] = data.rate_4;
            rates[4] = data.rate_5;
            rates[5] = data.rate_6;

            return rates;
        }
    }
}
