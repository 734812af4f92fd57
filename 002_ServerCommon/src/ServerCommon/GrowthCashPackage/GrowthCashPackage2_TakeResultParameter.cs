/*
 * Result holding only takelist, which starts empty; unlike GrowthCashPackage_TakeResultParameter,
 * it has no growthpack2 field.
 */
using ServerCommon.CashProduct;
using ServerCommon.RenewShop;
using System.Collections.Generic;

namespace ServerCommon.GrowthCashPackage
{
    public class GrowthCashPackage2_TakeResultParameter
    {
        //반환된 보상들
        public List<GrowthCashPackageRewardDesc> takelist = new List<GrowthCashPackageRewardDesc>();
    }
}
