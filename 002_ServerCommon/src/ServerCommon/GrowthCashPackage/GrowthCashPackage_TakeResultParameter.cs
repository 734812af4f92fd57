/*
 * Result in which growthpack2 starts null and stays null unless assigned, so it needs a check
 * before use. takelist starts empty.
 */
using ServerCommon.CashProduct;
using ServerCommon.RenewShop;
using System.Collections.Generic;

namespace ServerCommon.GrowthCashPackage
{
    public class GrowthCashPackage_TakeResultParameter
    {
        //갱신된 구제 상품
        public GrowthProduct growthpack2 = null;

        //반환된 보상들
        public List<GrowthCashPackageRewardDesc> takelist = new List<GrowthCashPackageRewardDesc>();
    }
}
