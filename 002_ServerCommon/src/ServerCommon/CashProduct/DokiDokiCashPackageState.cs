/*
 * Declares a class with no members, so instances carry no state.
 */
using ServerCommon.RoomContents;
using ServerCommon.CashProduct;


namespace ServerCommon.CashProduct
{
    public class DokiDokiCashPackageState
    {
    }
}
