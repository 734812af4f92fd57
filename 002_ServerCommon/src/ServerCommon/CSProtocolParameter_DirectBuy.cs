/*
 * Defines the request and result shapes for buying keys, sweep tickets, shop items and boss raid
 * tickets directly. Each result carries a FinanceParameter so the client can resync the player's
 * currency after the purchase. Each result also carries "next" info with the count, price and
 * discount of the following purchase. The item shop returns a list of these entries rather than a
 * single object. The key, sweep-ticket and item requests carry a daily-limit flag, and their
 * results hold a limit context that starts as null.
 */
using ServerCommon.CashProduct;
using System;
using System.Collections.Generic;

namespace ServerCommon
{
    #region buy

    public class NextDirectBuyKeyInfo
    {
        public int buycnt;
        public int spenddia;
        public int salepercent;
    }

    public class NextDirectBuySweepTicketInfo
    {
        public int buycnt;
        public int spenddia;
        public int salepercent;
    }

    public class NextDirectBuyBossRaidTicketInfo
    {
        public int buycnt;
        /// <summary>
        /// Boss raid tickets name their currency through spendtype and two spend values, unlike the
        /// key and sweep ticket structs, which price only in spenddia.
        /// </summary>
        public RewardType spendtype;
        public int spend_v1;
        public int spend_v2;
        public int salepercent;
    }

    public class NextDirectBuyItemInfo
    {
        public int group;
        public RewardType type;
        public int itemidx;
        public int buycnt;
        public int spenddia;
        public int salepercent;
    }

    public class DirectBuyItemArticle
    {
        public RewardType type;
        public Int64 manidx;
        public int idx;
        public int cnt;
    }

    public class DirectBuyKeyRequestParameter : ClientProtocolGenenal
    {
        public bool bProtocolDailyActiveLimitOn = false;
    }

    public class DirectBuyKeyResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();//재정적 부분도 동기화 해준다.
        /// <summary>
        /// Starts as null, so a client must handle a result that carries no next-purchase info.
        /// </summary>
        public NextDirectBuyKeyInfo nextbuyinfo = null;//구매결과에 대한 다음의 정보

        public ProtocolDailyActiveLimitContext limit = null;
    }

    public class DirectBuySweepTicketRequestParameter : ClientProtocolGenenal
    {
        public bool bProtocolDailyActiveLimitOn = false;
    }

    public class DirectBuySweepTicketResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();//재정적 부분도 동기화 해준다.
        public NextDirectBuySweepTicketInfo nextbuyinfo = null;//구매결과에 대한 다음의 정보
        public SuppliesParameter syncsupplies = new SuppliesParameter();

        public ProtocolDailyActiveLimitContext limit = null;
    }

    public class DirectBuyItemRequestParameter : ClientProtocolGenenal
    {
        public int buygroup;//몇번째 그룹의 상점인지.

        public bool bProtocolDailyActiveLimitOn = false;
    }

    public class DirectBuyItemResultParameter
    {
        public ProtocolDailyActiveLimitContext limit = null;

        public FinanceParameter finance = new FinanceParameter();//재정적 부분도 동기화 해준다.
        /// <summary>
        /// Starts as an empty list rather than null, so a purchase with no follow-up entries comes
        /// back as zero items.
        /// </summary>
        public List<NextDirectBuyItemInfo> nextbuyinfoList = new List<NextDirectBuyItemInfo>();//리스트 구조로 되어있으니 다음에 어떤 것들을 보여줘야되는지 알수 있다.
        public List<DirectBuyItemArticle> ItemList = new List<DirectBuyItemArticle>();
    }

    public class DirectBuyBossRaidTicketRequestParameter : ClientProtocolGenenal
    {
    }

    public class DirectBuyBossRaidTicketResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
        public NextDirectBuyBossRaidTicketInfo nextbuyinfo = null;

        /// <summary>
        /// These start at 0 rather than null, so an unfilled result reads as zero tickets and no
        /// charge wait.
        /// </summary>
        public int bossRaidCurTicket = 0;
        public int bossRaidMaxTicket = 0;
        public int bossRaidNextChargeRemainSesc = 0;
    }
    #endregion

}
