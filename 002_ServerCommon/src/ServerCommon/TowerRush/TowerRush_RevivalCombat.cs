/*
 * Request and result for reviving in a tower rush battle; the request has no fields and the result
 * returns only updated finance.
 */
namespace ServerCommon.TowerRush
{
    public class RevivalTowerRushCombatRequestParameter : ClientProtocolGenenal
    {
       
    }

    public class RevivalTowerRushCombatResultParameter
    {
        public FinanceParameter finance = new FinanceParameter();
    }

}
