/// <summary>
/// Holds shared string keys in three groups: module names, social network names, and names of ad
/// network settings. The fields are static readonly rather than const, so other assemblies read
/// each value at run time instead of copying it in when they compile.
/// </summary>
public class Constants
{
    public static readonly string kModule = "Module";
    public static readonly string kModuleManager = "ModuleManager";
    public static readonly string kModuleActiveUser = "ActiveUser";
    public static readonly string kModuleInAppPurchase = "InAppPurchase";
    public static readonly string kModuleSocial = "Social";
    public static readonly string kModulePush = "Push";
    /// <summary>
    /// The three fields after this one share the Cpi prefix in their names, but their values do not
    /// carry it.
    /// </summary>
    public static readonly string kModuleCpi = "Cpi";
    public static readonly string kModuleCpiOfferwall = "Offerwall";
    public static readonly string kModuleCpiNewsbanner2 = "Newsbanner2";
    public static readonly string kModuleCpiMercury = "Mercury";
    public static readonly string kModuleSpider = "Spider";
    public static readonly string kModuleAdMopub = "Mopub";
    public static readonly string kModuleAdTapjoy = "Tapjoy";
    public static readonly string kModuleAdChartboost = "Chartboost";

    /// <summary>
    /// This value does not repeat its field's name, so code that compares keys must use the string,
    /// not the field name.
    /// </summary>
    public static readonly string kSocialHub = "GalraRexHub";
    public static readonly string kSocialKakao = "Kakao";
    public static readonly string kSocialLine = "Line";
    public static readonly string kSocialBand = "Band";
    public static readonly string kSocialFacebook = "Facebook";
    public static readonly string kSocialGooglePlus = "Google+";
    public static readonly string kSocialTwitter = "Twitter";
    public static readonly string kSocialSinaWeibo = "SinaWeibo";

    /// <summary>
    /// These strings only name settings; the secret and signature keys point at credentials stored
    /// elsewhere, never the credentials themselves.
    /// </summary>
    public static readonly string kAdMopubApp = "MopubAppId";
    public static readonly string kAdMopubSecret = "MopubAppSecret";
    public static readonly string kAdMopubSmall = "MopubSmallId";
    public static readonly string kAdMopubMedium = "MopubMediumId";
    public static readonly string kAdMopubLarge = "MopubLargeId";
    public static readonly string kAdMopubFull = "MopubFullId";
    public static readonly string kAdMopubTracking = "MopubTrackingId";
    public static readonly string kAdTapjoyApp = "TapjoyAppId";
    public static readonly string kAdTapjoySecret = "TapjoySecretKey";
    public static readonly string kAdTapjoyCurrency = "TapjoyCurrencyId";
    public static readonly string kAdChartboostApp = "ChartboostAppId";
    public static readonly string kAdChartboostSignature = "ChartboostSignature";
}
