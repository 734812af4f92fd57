/*
 * Names the package styles as string constants held in static fields. Each member has a
 * counterpart of the same name in PurchaseProductStyleString, but the values differ; for example,
 * Premium here is "PremiumPackage" against "premium" there. Basic exists only in
 * PurchaseProductStyleString. Compare with these fields rather than literals, because C# string
 * equality is case-sensitive.
 */
namespace ServerCommon.CashProduct
{
    public class PackageStyleString
    {
        public static string Guarrila = "GuarrilaPackage";
        public static string Event = "EventPackage";
        public static string Premium = "PremiumPackage";
        public static string NewUser = "NewUserPackage";
        public static string Awakening = "AwakeningPackage";
        public static string SpecialCash = "SpecialCashProduct";
        public static string GrowthCash = "GrowthCashPackages";
        public static string AwakeHeroCash = "AwakeHeroCashPackage";
        public static string CommonShopCash = "CommonShopCashPackage";

        public static string DokiDokiCash = "DokiDokiCashPackage";
        public static string MonthlyCash = "MonthlyCashPackage";
        public static string GrowthCash2 = "GrowthCashPackages2";
    }
}
