#if SERVERBUILD
#else
using UnityEngine;

#endif


namespace ServerCommon.DataTables
{
    public class GradeBuffInfo : TeamBuffInfo
    {
        /// <summary>
        /// 需求品阶
        /// </summary>
        public int needgrade;
        /// <summary>
        /// 需求数量
        /// </summary>
        public int needcount;
    }
}
