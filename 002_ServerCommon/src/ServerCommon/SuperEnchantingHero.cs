/*
 * Defines the request and result for a super hero enchant. The request names a target hero and a
 * consumed hero by index, a discount event, an mkt value and optional team settings. The result
 * returns the hero before and after, erased hero indexes, finance, completed missions, rune slot,
 * team settings and awakening cash product offers.
 */
using System;
using System.Collections.Generic;
using ServerCommon.Runes;
using ServerCommon.CashProduct;

namespace ServerCommon
{
    public class SuperEnchantingHeroRequestParameter : ClientProtocolGenenal
    {
        public long heromanidx;
        public long consumedheromanidx;
        public int dfevtidx;
        public Boolean bProgressDF;
        public int mkt;
        public bool bSetTeam;
        /// <summary>
        /// Initialized to 1, so team 1 is used unless the field is assigned.
        /// </summary>
        public int lastteamidx = 1;
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }

    public class SuperEnchantingHeroResultParameter
    {
        public int mulresult;
        /// <summary>
        /// bSync and dfInfo are auto-properties, while the other members are public fields;
        /// serializers that read only fields or only properties will see a different set.
        /// </summary>
        public bool bSync { get; set; }
        public bool isSkillUp;
        public DiscountFestival dfInfo { get; set; }
        public FinanceParameter finance = new FinanceParameter();
        public HeroCompanion hero_previnfo = new HeroCompanion();
        public HeroCompanion hero_postinfo = new HeroCompanion();
        public Numeric64 erasedheromanidxlist = new Numeric64();
        public List<Numeric32> successMissionList = new List<Numeric32>();
        public RuneSlotDesc runeSlot = new RuneSlotDesc();
        /// <summary>
        /// Flag sent alongside awakeningcashinfo and awakeningcashproductlist, both of which start
        /// as empty instances.
        /// </summary>
        public Boolean bAwakeningCashProduct;

        public AwakeningCashProductSaleDesc awakeningcashinfo = new AwakeningCashProductSaleDesc();
        public List<AwakeningCashProductDesc> awakeningcashproductlist = new List<AwakeningCashProductDesc>();
        public List<TeamSquadParameter> settings = new List<TeamSquadParameter>();
    }
}
