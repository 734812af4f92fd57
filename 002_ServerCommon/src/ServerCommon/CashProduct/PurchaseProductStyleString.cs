/*
 * Names the purchase styles as string constants held in static fields. The casing is mixed: most
 * values are lowercase, such as "basic" and "growthcash2", but AwakeHeroCash, CommonShopCash,
 * DokiDokiCash and MonthlyCash are not. Since equality with == is case-sensitive, use these fields
 * instead of typing the strings.
 */
namespace ServerCommon.CashProduct
{
    public class PurchaseProductStyleString
    {
        public static string Basic = "basic";
        public static string Guarrila = "guarrila";
        public static string Event = "event";
        public static string Premium = "premium";
        public static string NewUser = "newuser";
        public static string Awakening = "awakeningcash";
        public static string SpecialCash = "specialcash";
        public static string GrowthCash = "growthcash";
        public static string AwakeHeroCash = "AwakeHeroCash";

        public static string CommonShopCash = "CommonShopCash";

        public static string DokiDokiCash = "DokiDokiCash";
        public static string MonthlyCash = "MonthlyCash";
        public static string GrowthCash2 = "growthcash2";
    }
}
