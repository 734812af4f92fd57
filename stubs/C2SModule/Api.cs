// Stand-in for the publisher's C2SModule SDK: the calls it reports to the callback.
// The project's files name the same call with the names of several SDK versions; names that stand
// for the same call share a value, so a callback matches whichever name the caller recorded.
namespace C2SModule
{
    public enum Api
    {
        NONE = 0,

        // the SDK's start (CommonModuleDelegate.Initialize)
        SNS_INITIALIZE = 1,
        Social_Initialize = SNS_INITIALIZE,

        // Sns.Login
        SNS_LOGIN = 2,

        // Sns.Logout
        LOGOUT = 3,

        // Sns.User
        PLATFORM_USER = 4,
        Sns_User = PLATFORM_USER,
        SnsUser = PLATFORM_USER,
        GetProfiles = PLATFORM_USER,

        // Sns.Friends
        PLATFORM_FRIENDS = 5,
        Sns_Friends = PLATFORM_FRIENDS,

        // Sns.Message
        Sns_Invite = 6,

        // Sns.Show
        SNS = 7,
        UI_SnsClick = SNS,

        // Social.Show
        SOCIAL = 8,

        // Push.Description
        PUSH = 9,

        // Inapp.Prepare
        C2SModule_Inapp_Prepare = 10,
        InappPrepare = C2SModule_Inapp_Prepare,
        PrepareIAP2 = C2SModule_Inapp_Prepare,
        init = C2SModule_Inapp_Prepare,

        // Inapp.Purchase
        C2SModule_Inapp_Purchase = 11,
        PURCHASE = C2SModule_Inapp_Purchase,
        API_INAPP_PURCHASE_SAVE = C2SModule_Inapp_Purchase,
        Prepare = C2SModule_Inapp_Purchase,
        prepare = C2SModule_Inapp_Purchase,

        // Inapp.Restore
        C2SModule_Inapp_Restore = 12,
        RESTORE = C2SModule_Inapp_Restore,
        INAPP_RESTORE = C2SModule_Inapp_Restore,
        Restore = C2SModule_Inapp_Restore,
        InappRestore = C2SModule_Inapp_Restore,
        API_INAPP_PURCHASE_RESTORE_SAVE = C2SModule_Inapp_Restore,
        get = C2SModule_Inapp_Restore,

        // Inapp.Finish
        C2SModule_Inapp_Finish = 13,
        FINISH = C2SModule_Inapp_Finish,
        INAPP_FINISH = C2SModule_Inapp_Finish,
        API_INAPP_FINISH = C2SModule_Inapp_Finish,
        Confirm = C2SModule_Inapp_Finish,
        sys = C2SModule_Inapp_Finish,

        // market answers the callers wait for; the stand-in's market sends none of them
        read = 14,
        GetPosIAPInspectInfo = 15,
        C2SModule_Inapp_GetProductPriceInfo = 16,

        // Promotion.Show (RenewalStoreUI records it by number: 19)
        PROMOTION_SHOW = 19,
        Promotion_Show = PROMOTION_SHOW,
        PROMOTION = PROMOTION_SHOW,
    }
}
