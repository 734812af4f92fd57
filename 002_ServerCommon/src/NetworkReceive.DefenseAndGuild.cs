/*
 * Builds the JSON request bodies and handles the response strings for tutorials, event dungeons,
 * the defense world, attendance, hero enchanting, guilds, server lookup and premium pack
 * purchases, as one part of the partial NetworkReceive class. Each Req method creates a request
 * parameter object and fills the shared fields from ApplicationData and, for account requests,
 * from NetworkCS.UserAccount. It then copies any caller values out of the untyped _params list by
 * position and returns JsonConvert.SerializeObject of that object. Only RevGoAttendance,
 * RevSuperEnchantingHero, RevCreateGuild and RevJoinGuild deserialize their response, passing
 * mission lists or finance data to SetReceiveMissionDataToUI and SetReceiveFinaceDataToUI. Because
 * position carries the meaning in _params, callers must keep the order and boxed types that each
 * Req method unboxes.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using CodeStage.AntiCheat.ObscuredTypes;
using ServerCommon;
using ServerCommon.Tutorials;
using ServerCommon.DefenseWorld;
using ServerCommon.Attendance;

public partial class NetworkReceive
{
    /// <summary>
    /// Takes no caller input, so the whole body comes from shared state: the account token and
    /// session key from the current account and application data, and the version and countryCode
    /// from ApplicationData. The returned string is the serialized parameter object.
    /// </summary>
    private string ReqStartTowerRushFirstTutorial()
    {
        StartTowerRushFirstTutorialRequestParameter param = new StartTowerRushFirstTutorialRequestParameter();

        // required information
        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.sessionKey = ApplicationData.Sessionkey;
        // The tutorial index is fixed here, while ReqStartCommonTutorial takes it from the caller.
        // Changing this value changes what every caller of this method sends.
        param.tuto_idx = 11;
        // countryCode is filled from ApplicationData.ClientLanguage, not from
        // ApplicationData.country, and the other requests in this class follow the same pattern.
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    /// <summary>
    /// The body is empty, so this handler does not read the response string p. The same holds for
    /// every other Rev method here that has an empty body.
    /// </summary>
    private void RevStartTowerRushFirstTutorial( string p )
    {
    }

    private string ReqStartCommonTutorial( List<System.Object> _params )
    {
        StartCommonTutorialsRequestParameter param = new StartCommonTutorialsRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.sessionKey = ApplicationData.Sessionkey;
        // The cast unboxes, so _params[0] must be a boxed int. A boxed long or short throws
        // InvalidCastException, a null entry throws NullReferenceException, and an empty list
        // throws ArgumentOutOfRangeException.
        param.tuto_idx = (int)_params[ 0 ];
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevStartCommonTutorial( string p )
    {
    }

    /// <summary>
    /// Sends no account token or session key, only version, market, language and country. _params
    /// is never read, so any list, or null, gives the same result.
    /// </summary>
    private string ReqDecisionLocalWorld( List<System.Object> _params )
    {
        DecisionLocalWorldRequestParameter param = new DecisionLocalWorldRequestParameter();

        param.version = ApplicationData.GameVersion;
        // The market type is cast to int, so the request field holds a plain number rather than
        // the enum value.
        param.mkt = (int)ApplicationData.MarketType;
        param.langCode = ApplicationData.language;
        param.country = ApplicationData.country;

        return JsonConvert.SerializeObject( param );
    }

    private void RevDecisionLocalWorld( string p )
    {
    }

    /// <summary>
    /// Expects two entries: a boxed int media id at index 0 and a SocialFriendIDDesc at index 1.
    /// Putting them in the other order fails at the first cast.
    /// </summary>
    private string ReqAskInviteSocialFriend( List<System.Object> _params )
    {
        AskInviteSocialFriendRequestParameter param = new AskInviteSocialFriendRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.country = ApplicationData.country;
        param.sessionKey = ApplicationData.Sessionkey;
        param.media_id = (int)_params[ 0 ];
        param.targetuser = (SocialFriendIDDesc)_params[ 1 ];
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevAskInviteSocialFriend( string p )
{
}

/// <summary>
/// Expects one entry, a string at index 0. Casting a reference type lets a null entry through as a
/// null detailmsg, while a non-string value throws InvalidCastException.
/// </summary>
private string ReqReportAbusing( List<System.Object> _params )
{
    ReportAbusingRequestParameter param = new ReportAbusingRequestParameter ();

    param.ctoken = NetworkCS.UserAccount.ctoken;
    param.version = ApplicationData.GameVersion;
    param.langCode = ApplicationData.language;
    param.sessionKey = ApplicationData.Sessionkey;
    param.detailmsg = ( string )_params[ 0 ];
    param.countryCode = ApplicationData.ClientLanguage;

    return JsonConvert.SerializeObject( param );
}

    private void RevReportAbusing( string p )
{
}

/// <summary>
/// Expects a boxed int event index at index 0. The request carries no langCode, unlike most of the
/// defense and guild requests.
/// </summary>
private string ReqGetEventDungeonFestInfo( List<System.Object> _params )
{
    GetEventDungeonFestInfoRequestParameter param = new GetEventDungeonFestInfoRequestParameter ();

    param.ctoken = NetworkCS.UserAccount.ctoken;
    param.version = ApplicationData.GameVersion;
    param.sessionKey = ApplicationData.Sessionkey;
    param.evtidx = ( int )_params[ 0 ];
    param.countryCode = ApplicationData.ClientLanguage;

    return JsonConvert.SerializeObject( param );
}

    private void RevGetEventDungeonFestInfo( string p )
    {
    }

    /// <summary>
    /// Expects three boxed ints: event index, event dungeon index and team index, in that order.
    /// For example, {3, 7, 0} sends evtidx 3, evt_dungeon_idx 7 and usingTeamIdx 0. All three
    /// entries are ints, so swapping two of them passes every cast and silently sends the wrong
    /// values.
    /// </summary>
    private string ReqStartEventDungeon( List<System.Object> _params )
    {
        StartEventDungeonRequestParameter param = new StartEventDungeonRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.sessionKey = ApplicationData.Sessionkey;
        param.countryCode = ApplicationData.ClientLanguage;

        param.evtidx = ( int )_params[ 0 ];
        param.evt_dungeon_idx = ( int )_params[ 1 ];
        param.usingTeamIdx = ( int )_params[ 2 ];

        return JsonConvert.SerializeObject( param );
    }

    private void RevStartEventDungeon( string p )
    {
    }

    /// <summary>
    /// Expects eight entries in this order: string clear code, long ticket, bool clear flag, int
    /// clear seconds, list of defeated monster ids, list of gained box ids, goblin engagement info
    /// and int gold. The clear data goes into the nested param object, not onto the request itself.
    /// </summary>
    private string ReqEndEventDungeon( List<System.Object> _params )
    {
        EndEventDungeonRequestParameter param = new EndEventDungeonRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.sessionKey = ApplicationData.Sessionkey;

        // The nested param object is written to without being created here, so it must already
        // exist once the request is constructed. Otherwise this line throws
        // NullReferenceException.
        param.param.clrcode = ( string )_params[ 0 ];
        // Index 1 must hold a boxed long. A ticket value boxed as int, such as a literal 5, throws
        // InvalidCastException even though the number would fit.
        param.param.dticket = ( long )_params[ 1 ];
        param.param.bclear = ( bool )_params[ 2 ];
        param.param.clrtimesecs = ( int )_params[ 3 ];
        // The list must be exactly this generic list type. Serialization happens before the method
        // returns, so later changes the caller makes to the list do not affect the returned
        // string.
        param.param.slaymonsterlist = ( List<EndDungeonRequestParameter.DefeatMonsterID> )_params[ 4 ];
        param.param.gainboxlist = ( List<GainTreasureBoxID> )_params[ 5 ];
        param.param.combatGoblinInfo = ( GoblinEngagementInfo )_params[ 6 ];
        param.param.gainGold = ( int )_params[ 7 ];
        param.countryCode = ApplicationData.ClientLanguage;

        // Newtonsoft serializes the whole object graph, nested param object included, into one
        // JSON string.
        return JsonConvert.SerializeObject( param );
    }

    private void RevEndEventDungeon( string p )
    {
    }

    /// <summary>
    /// Expects a boxed int page index at index 0, sent as pageidx.
    /// </summary>
    private string ReqGetNextFriend( List<System.Object> _params )
{
    GetNextSocialFriendRequestParameter param = new GetNextSocialFriendRequestParameter ();

    param.ctoken = NetworkCS.UserAccount.ctoken;
    param.version = ApplicationData.GameVersion;
    param.langCode = ApplicationData.language;
    param.sessionKey = ApplicationData.Sessionkey;

    param.pageidx = ( int )_params[ 0 ];
    param.countryCode = ApplicationData.ClientLanguage;

    return JsonConvert.SerializeObject( param );
}

    private void RevGetNextFriend( string p )
{
}

/// <summary>
/// Takes no caller input. The request holds only the shared account, version, language, session and
/// countryCode fields.
/// </summary>
private string ReqEnterDefenseWorld()
{
    EnterDefenseWorldRequestParameter param = new EnterDefenseWorldRequestParameter ();

    param.ctoken = NetworkCS.UserAccount.ctoken;
    param.version = ApplicationData.GameVersion;
    param.langCode = ApplicationData.language;
    param.sessionKey = ApplicationData.Sessionkey;
    param.countryCode = ApplicationData.ClientLanguage;

    return JsonConvert.SerializeObject( param );
}

    private void RevEnterDefenseWorld( string p )
    {
    }

    /// <summary>
    /// Expects five entries: int team index, bool continue flag, List of ServerCommon.Numeric32
    /// boosters, bool diamond flag and bool auto flag. For example, {2, false, boosters, true,
    /// false} sends team 2, bContinue false and bUseDia true. Entries 1, 3 and 4 are all bools, so
    /// a mix-up among them passes every cast.
    /// </summary>
    private string ReqStartDefenseCombat( List<System.Object> _params )
    {
        StartDefenseCombatRequestParameter param = new StartDefenseCombatRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.usingTeamIdx = ( int )_params[ 0 ];
        param.bContinue = ( bool )_params[ 1 ];
        param.buyBoosterList = ( List<ServerCommon.Numeric32> )_params[ 2 ];
        param.bUseDia = ( bool )_params[ 3 ];
        param.bUseAuto = ( bool )_params[ 4 ];
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevStartDefenseCombat( string p )
    {
    }

    /// <summary>
    /// Expects two DefensePlayScoreRecord values, the score record at index 0 and the start record
    /// at index 1. Both have the same type, so swapping them is never caught by the casts.
    /// </summary>
    private string ReqEndDefenseCombat( List<System.Object> _params )
    {
        EndDefenseCombatRequestParameter param = new EndDefenseCombatRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.scoreinfo = ( ServerCommon.DefenseWorld.DefensePlayScoreRecord )_params[ 0 ];
        param.startinfo = ( ServerCommon.DefenseWorld.DefensePlayScoreRecord )_params[ 1 ];
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevEndDefenseCombat( string p )
    {
    }

    /// <summary>
    /// Takes no caller input. It differs from ReqGetDefenseFriendRank only in the request type it
    /// serializes.
    /// </summary>
    private string ReqGetDefenseWorldRank()
    {
        GetDefenseWorldRankRequestParameter param = new GetDefenseWorldRankRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetDefenseWorldRank( string p )
    {
    }

    private string ReqGetDefenseFriendRank()
    {
        GetDefenseFriendRankRequestParameter param = new GetDefenseFriendRankRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetDefenseFriendRank( string p )
    {
    }

    /// <summary>
    /// Expects a List of DefenseRewardContent at index 0. The list reference goes into the request
    /// as it is and is serialized at once.
    /// </summary>
    private string ReqTakeDefenseReward( List<System.Object> _params )
    {
        TakeDefenseRewardRequestParameter param = new TakeDefenseRewardRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.rewardlist = ( List<ServerCommon.DefenseWorld.DefenseRewardContent> )_params[ 0 ];
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevTakeDefenseReward( string p )
    {
    }

    /// <summary>
    /// Expects the product number as a boxed int at index 0.
    /// </summary>
    private string ReqBuyDefenseShopProduct( List<System.Object> _params )
    {
        BuyDefenseShopProductRequestParameter param = new BuyDefenseShopProductRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.productno = ( int )_params[ 0 ];
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevBuyDefenseShopProduct( string p )
    {
    }

    /// <summary>
    /// Takes no caller input and builds only the shared account and session fields.
    /// </summary>
    private string ReqGetAttendanceInfo()
    {
        GetAttendanceInfoRequestParameter param = new GetAttendanceInfoRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetAttendanceInfo( string p )
    {
    }

    /// <summary>
    /// Expects a bool at index 0, sent as bUseDia. A boxed int such as 1 throws
    /// InvalidCastException, because unboxing does not convert between types.
    /// </summary>
    private string ReqGoAttendance( List<System.Object> _params )
    {
        GoAttendanceRequestParameter param = new GoAttendanceRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.bUseDia = ( bool )_params[ 0 ];
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    /// <summary>
    /// Deserializes the response and passes its successMissionList to the UI setter. If p is the
    /// JSON literal null, DeserializeObject returns null and reading successMissionList throws
    /// NullReferenceException, while malformed JSON makes Newtonsoft throw during deserialization.
    /// </summary>
    private void RevGoAttendance( string p )
    {
        GoAttendanceResultParameter result = JsonConvert.DeserializeObject<GoAttendanceResultParameter>( p );

        SetReceiveMissionDataToUI( result.successMissionList );
    }

    /// <summary>
    /// Expects five entries: long hero id, long consumed hero id, bool team flag, List of
    /// TeamSquadParameter and int last team index. The two ids must be boxed longs, so passing {5,
    /// 9, ...} with int literals throws InvalidCastException at the first cast, while {5L, 9L, ...}
    /// works.
    /// </summary>
    private string ReqSuperEnchantingHero( List<System.Object> _params )
    {
        SuperEnchantingHeroRequestParameter param = new SuperEnchantingHeroRequestParameter ();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.heromanidx = ( long )_params[ 0 ];
        param.consumedheromanidx = ( long )_params[ 1 ];

        param.bSetTeam = ( bool )_params[ 2 ];
        param.settings = ( List<TeamSquadParameter> )_params[ 3 ];

        param.lastteamidx = ( int )_params[ 4 ];

        // The event index and progress flag are read from ManagerCS when the request is built, not
        // supplied by the caller. ReqCreateGuild fills the same two fields the same way.
        param.dfevtidx = ManagerCS.Getdfevtidx();
        param.bProgressDF = ManagerCS.GetbProgressDF();

        param.countryCode = ApplicationData.ClientLanguage;

        // This request also sends the market type as an int, which most account requests here do
        // not include.
        param.mkt = ( int )ApplicationData.MarketType;

        return JsonConvert.SerializeObject( param );
    }

    /// <summary>
    /// Deserializes the response and hands only its finance block to SetReceiveFinaceDataToUI. A
    /// null or malformed p fails in the same way as in RevGoAttendance.
    /// </summary>
    private void RevSuperEnchantingHero( string p )
    {
        SuperEnchantingHeroResultParameter result = JsonConvert.DeserializeObject<SuperEnchantingHeroResultParameter>( p );

        SetReceiveFinaceDataToUI( result.finance );
    }

    #region - guild -

    /// <summary>
    /// Expects three entries in order: int emblem, string guild name and string intro text. A null
    /// string entry passes through as null.
    /// </summary>
    private string ReqCreateGuild( List<System.Object> _params )
    {
        ServerCommon.Guild.CreateGuildRequestParameter param = new ServerCommon.Guild.CreateGuildRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.emblem = ( int )_params[ 0 ];
        param.guildname = ( string )_params[ 1 ];
        param.introstr = ( string )_params[ 2 ];

        param.countryCode = ApplicationData.ClientLanguage;

        param.dfevtidx = ManagerCS.Getdfevtidx();
        param.bProgressDF = ManagerCS.GetbProgressDF();

        return JsonConvert.SerializeObject( param );
    }

    /// <summary>
    /// Uses one deserialized result for both setters, sending finance data first and then the
    /// mission list.
    /// </summary>
    private void RevCreateGuild( string p )
    {
        ServerCommon.Guild.CreateGuildResultParameter result = JsonConvert.DeserializeObject<ServerCommon.Guild.CreateGuildResultParameter>( p );

        SetReceiveFinaceDataToUI( result.finance );

        SetReceiveMissionDataToUI( result.successMissionList );
    }

    /// <summary>
    /// Expects the guild name string at index 0. Only the name is sent, so nothing is created by
    /// this request.
    /// </summary>
    private string ReqCheckGuildName( List<System.Object> _params )
    {
        ServerCommon.Guild.CheckGuildNameRequestParameter param = new ServerCommon.Guild.CheckGuildNameRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.guildname = ( string )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevCheckGuildName( string p )
    {
    }

    /// <summary>
    /// Takes no caller input. ReqRefreshRecommenderGuild builds the same fields but serializes a
    /// different request type.
    /// </summary>
    private string ReqGetRecommenderGuild()
    {
        ServerCommon.Guild.GetRecommenderGuildRequestParameter param = new ServerCommon.Guild.GetRecommenderGuildRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetRecommenderGuild( string p )
    {
    }

    private string ReqRefreshRecommenderGuild()
    {
        ServerCommon.Guild.RefreshRecommenderGuildRequestParameter param = new ServerCommon.Guild.RefreshRecommenderGuildRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevRefreshRecommenderGuild( string p )
    {
    }

    /// <summary>
    /// Expects the search text as a string at index 0. Here it is assigned to guildName, while
    /// CheckGuildName and CreateGuild use the member guildname.
    /// </summary>
    private string ReqSearchGuild( List<System.Object> _params )
    {
        ServerCommon.Guild.SearchGuildRequestParameter param = new ServerCommon.Guild.SearchGuildRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.guildName = ( string )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevSearchGuild( string p )
    {
    }

    /// <summary>
    /// Expects the guild index as a boxed int at index 0.
    /// </summary>
    private string ReqJoinGuild( List<System.Object> _params )
    {
        ServerCommon.Guild.JoinGuildRequestParameter param = new ServerCommon.Guild.JoinGuildRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.guildidx = ( int )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    /// <summary>
    /// Deserializes the response and passes only successMissionList to the UI. Any finance data in
    /// the response is not read here.
    /// </summary>
    private void RevJoinGuild( string p )
    {
        ServerCommon.Guild.JoinGuildResultParameter result = JsonConvert.DeserializeObject<ServerCommon.Guild.JoinGuildResultParameter>( p );

        SetReceiveMissionDataToUI( result.successMissionList );
    }

    /// <summary>
    /// Takes no caller input. The user is identified only by the account token and session key.
    /// </summary>
    private string ReqDisjoinGuild()
    {
        ServerCommon.Guild.DisjoinGuildRequestParameter param = new ServerCommon.Guild.DisjoinGuildRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevDisjoinGuild( string p )
    {
    }

    /// <summary>
    /// Expects the guild index as a boxed int at index 0, in the same shape as ReqJoinGuild but
    /// with a different request type.
    /// </summary>
    private string ReqCancelJoinGuildRequest( List<System.Object> _params )
    {
        ServerCommon.Guild.CancelJoinGuildRequestRequestParameter param = new ServerCommon.Guild.CancelJoinGuildRequestRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.guildidx = ( int )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevCancelJoinGuildRequest( string p )
    {
    }

    /// <summary>
    /// Takes no caller input and, like ReqGetGuildJoinAskList below, sends only the shared fields.
    /// </summary>
    private string ReqGetMyGuildInfo()
    {
        ServerCommon.Guild.GetMyGuildInfoRequestParameter param = new ServerCommon.Guild.GetMyGuildInfoRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetMyGuildInfo( string p )
    {
    }

    private string ReqGetGuildJoinAskList()
    {
        ServerCommon.Guild.GetGuildJoinAskListRequestParameter param = new ServerCommon.Guild.GetGuildJoinAskListRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetGuildJoinAskList( string p )
    {
    }

    /// <summary>
    /// Expects a bool accept flag at index 0 and a boxed long requester id at index 1. For example,
    /// {true, 1234L} sends bAccept true and reqmanidx 1234, whereas {true, 1234} throws
    /// InvalidCastException at the second cast.
    /// </summary>
    private string ReqReplyGuildJoinAsk( List<System.Object> _params )
    {
        ServerCommon.Guild.ReplyGuildJoinAskRequestParameter param = new ServerCommon.Guild.ReplyGuildJoinAskRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.bAccept = ( bool )_params[ 0 ];
        param.reqmanidx = ( long )_params[ 1 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevReplyGuildJoinAsk( string p )
    {
    }

    /// <summary>
    /// Takes no caller input. The guild is not named in the request, so only the shared fields
    /// identify it.
    /// </summary>
    private string ReqDeleteGuild()
    {
        ServerCommon.Guild.DeleteGuildRequestParameter param = new ServerCommon.Guild.DeleteGuildRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevDeleteGuild( string p )
    {
    }

    /// <summary>
    /// Expects the target account index as a boxed long at index 0. ReqBanishGuildMember uses the
    /// same shape.
    /// </summary>
    private string ReqPermissionGuildMaster( List<System.Object> _params )
    {
        ServerCommon.Guild.PermissionGuildMasterRequestParameter param = new ServerCommon.Guild.PermissionGuildMasterRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.target_accidx = ( long )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevPermissionGuildMaster( string p )
    {
    }

    private string ReqBanishGuildMember( List<System.Object> _params )
    {
        ServerCommon.Guild.BanishGuildMemberRequestParameter param = new ServerCommon.Guild.BanishGuildMemberRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.target_accidx = ( long )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevBanishGuildMember( string p )
    {
    }

    /// <summary>
    /// Takes no caller input. The three check-in requests that follow differ only in the request
    /// type they serialize.
    /// </summary>
    private string ReqGuildCheckIn()
    {
        ServerCommon.Guild.GuildCheckInRequestParameter param = new ServerCommon.Guild.GuildCheckInRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGuildCheckIn( string p )
    {
    }

    private string ReqGetGuildCheckInJournal()
    {
        ServerCommon.Guild.GetGuildCheckInJournalRequestParameter param = new ServerCommon.Guild.GetGuildCheckInJournalRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetGuildCheckInJournal( string p )
    {
    }

    private string ReqTakeGuildCheckInReward()
    {
        ServerCommon.Guild.TakeGuildCheckInRewardRequestParameter param = new ServerCommon.Guild.TakeGuildCheckInRewardRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevTakeGuildCheckInReward( string p )
    {
    }

    /// <summary>
    /// Expects the new intro text as a string at index 0. ReqModifyGuildPublicNotice has the same
    /// shape but writes edittext into a different request type.
    /// </summary>
    private string ReqModifyGuildIntro( List<System.Object> _params )
    {
        ServerCommon.Guild.ModifyGuildIntroRequestParameter param = new ServerCommon.Guild.ModifyGuildIntroRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.edittext = ( string )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevModifyGuildIntro( string p )
    {
    }

    private string ReqModifyGuildPublicNotice( List<System.Object> _params )
    {
        ServerCommon.Guild.ModifyGuildPublicNoticeRequestParameter param = new ServerCommon.Guild.ModifyGuildPublicNoticeRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.edittext = ( string )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevModifyGuildPublicNotice( string p )
    {
    }

    private string ReqSetGuildJoinType( List<System.Object> _params )
    {
        ServerCommon.Guild.SetGuildJoinTypeRequestParameter param = new ServerCommon.Guild.SetGuildJoinTypeRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        // The entry is first unboxed to int and then converted to the enum. C# does not check
        // range on that conversion, so an int with no named GuildJoinType member is still sent as
        // that number.
        param.jointype = ( ServerCommon.Guild.GuildJoinType ) (int)_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevSetGuildJoinType( string p )
    {
    }

    /// <summary>
    /// Expects the event index as a boxed int at index 0.
    /// </summary>
    private string ReqGetAlwaysEventDungeon( List<System.Object> _params )
    {
        ServerCommon.GetAlwaysEventDungeonRequestParameter param = new ServerCommon.GetAlwaysEventDungeonRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.evtidx = ( int )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetAlwaysEventDungeon( string p )
    {
    }

    /// <summary>
    /// Builds GetAlwaysEventShopProductRequestParameter, although the method name refers to the
    /// dungeon shop. It takes the event index as a boxed int at index 0.
    /// </summary>
    private string ReqGetAlwaysEventDungeonShop( List<System.Object> _params )
    {
        ServerCommon.GetAlwaysEventShopProductRequestParameter param = new ServerCommon.GetAlwaysEventShopProductRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.evtidx = ( int )_params[ 0 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetAlwaysEventDungeonShop( string p )
    {

    }

    /// <summary>
    /// Expects four boxed ints: retry, event index, event dungeon index and team index. evtidx sits
    /// one position later than in ReqStartEventDungeon, so a caller that reuses that list shape
    /// shifts every value by one without any cast failing.
    /// </summary>
    private string ReqStartAlwaysEventDungeon( List<System.Object> _params )
    {
        ServerCommon.StartAlwaysEventDungeonRequestParameter param = new ServerCommon.StartAlwaysEventDungeonRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;
        param.countryCode = ApplicationData.ClientLanguage;

        param.retry = ( int )_params[ 0 ];
        param.evtidx = ( int )_params[ 1 ];
        param.evt_dungeon_idx = ( int )_params[ 2 ];
        param.usingTeamIdx = ( int )_params[ 3 ];

        return JsonConvert.SerializeObject( param );
    }

    private void RevStartAlwaysEventDungeon( string p )
    {
    }

    /// <summary>
    /// Expects nine entries. The first eight have the same order and types as ReqEndEventDungeon,
    /// and the event index follows as a boxed int at index 8.
    /// </summary>
    private string ReqEndAlwaysEventDungeon( List<System.Object> _params )
    {
        ServerCommon.EndAlwaysEventDungeonRequestParameter param = new EndAlwaysEventDungeonRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.param.clrcode = ( string )_params[ 0 ];
        param.param.dticket = ( long )_params[ 1 ];
        param.param.bclear = ( bool )_params[ 2 ];
        param.param.clrtimesecs = ( int )_params[ 3 ];
        param.param.slaymonsterlist = ( List<EndDungeonRequestParameter.DefeatMonsterID> )_params[ 4 ];
        param.param.gainboxlist = ( List<GainTreasureBoxID> )_params[ 5 ];
        param.param.combatGoblinInfo = ( GoblinEngagementInfo )_params[ 6 ];
        param.param.gainGold = ( int )_params[ 7 ];

        // evtidx goes on the outer request, not into the nested param object that holds the clear
        // data.
        param.evtidx = ( int )_params[ 8 ];

        param.sessionKey = ApplicationData.Sessionkey;
        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevEndAlwaysEventDungeon( string p )
    {
    }

    /// <summary>
    /// Expects three boxed ints: event index, manidx and product index. manidx is unboxed as int
    /// here, so a caller holding it as a long must convert it before boxing.
    /// </summary>
    private string ReqAlwaysEventShopBuyItem( List<System.Object> _params )
    {
        ServerCommon.AlwaysEventShopBuyItemRequestParameter param = new ServerCommon.AlwaysEventShopBuyItemRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.evtidx = ( int )_params[ 0 ];
        param.manidx = ( int )_params[ 1 ];
        param.pidx = ( int )_params[ 2 ];

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevAlwaysEventShopBuyItem( string p )
    {
    }

    /// <summary>
    /// Sends no account token or session key. It adds the client IP from ApplicationData to the
    /// same version, market, language and country fields that ReqDecisionLocalWorld sends.
    /// </summary>
    private string ReqDecisionGeoIP( List<System.Object> _params )
    {
        DecisionGeoIPRequestParameter param = new DecisionGeoIPRequestParameter();

        param.version = ApplicationData.GameVersion;
        param.mkt = ( int )ApplicationData.MarketType;
        param.langCode = ApplicationData.language;
        param.country = ApplicationData.country;
        param.client_ip = ApplicationData.ip_address;

        return JsonConvert.SerializeObject( param );
    }

    private void RevDecisionGeoIP( string p )
    {
    }

    /// <summary>
    /// Builds the same four fields as ReqDecisionLocalWorld, with a different request type, and
    /// does not read _params.
    /// </summary>
    private string ReqGetAdditionServerInfo( List<System.Object> _params )
    {
        GetAdditionServerInfoRequestParameter param = new GetAdditionServerInfoRequestParameter();

        param.version = ApplicationData.GameVersion;
        param.mkt = ( int )ApplicationData.MarketType;
        param.langCode = ApplicationData.language;
        param.country = ApplicationData.country;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetAdditionServerInfo( string p )
    {
    }

    /// <summary>
    /// Reads everything from ApplicationData, not from _params: serverid comes from loginIndex, and
    /// select_worldid is the int value of eSeverType.
    /// </summary>
    private string ReqGetServiceInfo( List<System.Object> _params )
    {
        GetServiceInfoRequestParameter param = new GetServiceInfoRequestParameter();

        param.version = ApplicationData.GameVersion;
        param.mkt = ( int )ApplicationData.MarketType;
        param.langCode = ApplicationData.language;
        param.country = ApplicationData.country;
        param.serverid = ApplicationData.loginIndex;
        param.client_ip = ApplicationData.ip_address;
        param.select_worldid = ( int )ApplicationData.eSeverType;

        return JsonConvert.SerializeObject( param );
    }

    private void RevGetServiceInfo( string p )
    {
}

/// <summary>
/// Expects a boxed int product index at index 0 and a boxed int event index at index 1. The device
/// and locale block is copied from ApplicationData and matches the one
/// ReqConfirmPurchasePremiumProduct builds.
/// </summary>
private string ReqPreparePurchasePremiumPackProduct( List<System.Object> _params )
{
    PreparePurchasePremiumPackProductRequestParameter param = new PreparePurchasePremiumPackProductRequestParameter ();

    param.ctoken = NetworkCS.UserAccount.ctoken;
    param.version = ApplicationData.GameVersion;
    param.sessionKey = ApplicationData.Sessionkey;

    param.countryCode = ApplicationData.ClientLanguage;
    // MarketType is assigned here without the int cast used elsewhere, so this request's mkt field
    // takes the market type in its own type.
    param.mkt = ApplicationData.MarketType;
    param.phoneModel = ApplicationData.phoneModel;
    param.device = ApplicationData.device;
    param.udid = ApplicationData.Hivedid;
    param.osversion = ApplicationData.osversion;
    param.country = ApplicationData.country;
    param.language = ApplicationData.language;
    param.mac = ApplicationData.macAddr;
    param.mdn = ApplicationData.phoneNum;
    param.androidid = ApplicationData.android_id;
    param.device_language = ApplicationData.Device_Language;
    param.game_language = ApplicationData.Game_Language;

    // The product index comes before the event index. This is the reverse of the event-first order
    // used by the always-event shop purchase.
    param.product_manidx = ( int )_params[ 0 ];
    param.evtidx = ( int )_params[ 1 ];

    return JsonConvert.SerializeObject( param );
}

    private void RevPreparePurchasePremiumPackProduct( string p )
    {
}

private string ReqConfirmPurchasePremiumProduct( List<System.Object> _params )
{
    // The device and locale fields below are the same ones ReqPreparePurchasePremiumPackProduct
    // sends, and they are filled in the same order.
    ServerCommon.ConfirmPremiumPackProductRequestParameter param = new ConfirmPremiumPackProductRequestParameter();

    param.ctoken = NetworkCS.UserAccount.ctoken;
    param.version = ApplicationData.GameVersion;
    param.sessionKey = ApplicationData.Sessionkey;

    param.countryCode = ApplicationData.ClientLanguage;
    param.mkt = ApplicationData.MarketType;
    param.phoneModel = ApplicationData.phoneModel;
    param.device = ApplicationData.device;
    param.udid = ApplicationData.Hivedid;
    param.osversion = ApplicationData.osversion;
    param.country = ApplicationData.country;
    param.language = ApplicationData.language;
    param.mac = ApplicationData.macAddr;
    param.mdn = ApplicationData.phoneNum;
    param.androidid = ApplicationData.android_id;
    param.device_language = ApplicationData.Device_Language;
    param.game_language = ApplicationData.Game_Language;

    // The purchase sequence string is taken from index 1, and the receipt values that follow start
    // at index 2.
    param.pseq = ( string )_params[ 1 ];

    // The market type decides which receipt block gets filled. The norritec branch reads indexes 1 and
    // 2 and fills norritec_data. The other branch reads indexes 1 to 4 and fills google_data. Only one
    // block is assigned per request, so a non-norritec caller must pass at least five entries, while
    // three are enough on the norritec path.
    if( ApplicationData.MarketType == ServerCommon.MktType.googleplay_norritec )
    {
        // The receipt block types are nested in ConfirmPurchaseCashProductRequestParameter, not in
        // the premium pack request type.
        param.norritec_data = new ConfirmPurchaseCashProductRequestParameter.NorritecInfo();

        param.norritec_data.tradeno = ( string )_params[ 2 ];

        // The member id comes from ApplicationData, not from _params. A norritec caller therefore
        // supplies only the trade number after the sequence.
        param.norritec_data.memberid = ApplicationData.HiveUid;
    }
    else
    {
        param.google_data = new ConfirmPurchaseCashProductRequestParameter.GoogleInfo();

        // The three Google receipt values are all strings, so they must come in the order
        // transaction, signature, order id. The casts cannot catch a mix-up among them.
        param.google_data.transaction = ( string )_params[ 2 ];
        param.google_data.signature = ( string )_params[ 3 ];
        param.google_data.orderid = ( string )_params[ 4 ];
    }

    return JsonConvert.SerializeObject( param );
}

    private void RevConfirmPurchasePremiumProduct( string p )
{
}

    /// <summary>
    /// Takes a _params list but reads none of it. The request carries only the shared account and
    /// session fields.
    /// </summary>
    private string ReqUpgradeGuildLevel( List<System.Object> _params )
    {
        ServerCommon.Guild.UpgradeGuildLevelRequestParameter param = new ServerCommon.Guild.UpgradeGuildLevelRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;

        param.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject( param );
    }

    private void RevUpgradeGuildLevel( string p )
    {
    }

    /// <summary>
    /// Expects the buff index as a boxed int at index 0, sent as buffidx.
    /// </summary>
    private string ReqUpgradeGuildBuff( List<System.Object> _params )
    {
        ServerCommon.Guild.UpgradeGuildBuffRequestParameter param = new ServerCommon.Guild.UpgradeGuildBuffRequestParameter();

        param.ctoken = NetworkCS.UserAccount.ctoken;
        param.version = ApplicationData.GameVersion;
        param.langCode = ApplicationData.language;
        param.sessionKey = ApplicationData.Sessionkey;
        param.countryCode = ApplicationData.ClientLanguage;
        param.buffidx = ( int )_params[0];

        return JsonConvert.SerializeObject( param );
    }

    private void RevUpgradeGuildBuff( string p )
    {
    }

    #endregion

}
