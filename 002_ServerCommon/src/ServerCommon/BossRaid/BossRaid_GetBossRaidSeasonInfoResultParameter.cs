/*
 * Describes the raid season for the client: whether the raid and shop are open and their time
 * windows, the entry tickets, the difficulty tiers for this season and the next one, and the
 * countdowns to the next raid and shop.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.BossRaid
{ 
    public class BossRaid_GetBossRaidSeasonInfoResultParameter
    {
        //보스 레이드 기본 정보
        public bool bRaidOpen;
        public int bossType;
        public DateTime raidStartTime;
        public DateTime raidEndTime;
        public string raidimgurl;

        //보스 레이드 상점 정보
        public bool bRaidShopOpen;
        public DateTime raidShopStartTime;
        public DateTime raidShopEndTime;
        public int productidx;
        public string raidShopimgurl;

        /// <summary>
        /// The remaining times are whole seconds, unlike the DateTime windows above.
        /// </summary>
        public int RemainSec_Raid;
        public int RemainSec_RaidShop;

        //보스 레이드 기본 입장 정보
        public int curTicket;
        public int maxTicket;
        public int nextChargeRemainSesc;



        //보스 레이드 난이도 정보
        public class DifficultDesc
        {
            /// <summary>
            /// Each tier carries its own bossType, so entries in diffcults and nextdiffcults can be
            /// told apart.
            /// </summary>
            public int bossType;
            public int difficult;
            public int joinLv;
        }

        public List<DifficultDesc> diffcults = new List<DifficultDesc>();
        public FinanceParameter finance = new FinanceParameter();

        public List<DifficultDesc> nextdiffcults = new List<DifficultDesc>();

        /// <summary>
        /// bNext, rNextTime and nextbossType describe the next raid; they read with nextdiffcults.
        /// </summary>
        public bool bNext;
        public int rNextTime;
        public int nextbossType;


        /// <summary>
        /// The shop counterpart of bNext and rNextTime.
        /// </summary>
        public bool bNextShop;
        public int rNextShopTime;
    }
}
