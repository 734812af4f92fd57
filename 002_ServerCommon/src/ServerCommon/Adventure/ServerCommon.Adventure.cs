using System;

namespace ServerCommon.Adventure
{
    /// <summary>
    /// 좌표보석 판매 정보
    /// </summary>
    public class BoosterSale
    {
        public int         itmidx;      //부스터 인덱서
        public int         saleidx;     //세일 아이디
        public int         rate;        //세일율
        public int         remainTimes; //세일횟수
    }

    /// <summary>
    /// Both dates default to the creation time, so an unfilled record spans zero length.
    /// </summary>
    public class ProgressRaiseFestival
    {
        public long        manidx;
        public int         groupidx;
        public int         fstidx;
        public DateTime    startDate = DateTime.Now;   // 시작시간
        public DateTime    endDate = DateTime.Now;     // 종료시간
    }
}
