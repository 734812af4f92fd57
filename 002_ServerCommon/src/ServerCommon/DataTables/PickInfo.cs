using System;
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// One candidate of a random pick: the picked idx (hero, equipment or pet) and its weight.
    /// ChooseRand draws distinct candidates by weight.
    /// </summary>
    public class PickInfo
    {
        public int idx;
        public int rate;

        static readonly Random random = new Random();

        /// <summary>
        /// Up to count distinct idx values drawn from list, each draw weighted by rate (a rate of 0
        /// or less counts as 1). Fewer come back when the list is shorter.
        /// </summary>
        public static List<int> ChooseRand(List<PickInfo> list, int count)
        {
            List<int> result = new List<int>();
            if (list == null)
            {
                return result;
            }

            List<PickInfo> left = new List<PickInfo>();
            for (int i = 0; i < list.Count; i++)
            {
                if (!left.Exists(row => row.idx == list[i].idx))
                {
                    left.Add(list[i]);
                }
            }

            while (result.Count < count && left.Count > 0)
            {
                long total = 0;
                for (int i = 0; i < left.Count; i++)
                {
                    total += Math.Max(1, left[i].rate);
                }

                long pick = (long)(random.NextDouble() * total);
                int chosen = left.Count - 1;
                for (int i = 0; i < left.Count; i++)
                {
                    pick -= Math.Max(1, left[i].rate);
                    if (pick < 0)
                    {
                        chosen = i;
                        break;
                    }
                }

                result.Add(left[chosen].idx);
                left.RemoveAt(chosen);
            }
            return result;
        }
    }
}
