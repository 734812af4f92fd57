/*
 * A premium product: the renewal window with seconds left, the store and price data, the month and
 * day lengths, the bonus diamonds, a premium type and the rewards.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.CashProduct
{
    //프리미엄 사용중일때는 가격정보는 사용않함
    public class PremiumCashProductDesc
    {
        //manidx 들 용도가 다름

        public int evtidx;
        public int manidx;

        //갱신기간에서 몇일이 남았는지
        public int remainTimeSec;

        public DateTime stTime;
        public DateTime edTime;



        public string imgurl;

        public string appid;
        public string productid;
        public string titles;
        public float price;
        public string cashChar;

        /// <summary>
        /// month, days and addDia are kept as separate counts; nothing here combines them.
        /// </summary>
        public int month;
        public int days;
        public int addDia;

        /// <summary>
        /// type starts as PremiumTypes.PackageProduct unless the sender changes it.
        /// </summary>
        public PremiumTypes type = PremiumTypes.PackageProduct;

        public List<RewardValueDesc> rwdlist = new List<RewardValueDesc>();
    }
}
