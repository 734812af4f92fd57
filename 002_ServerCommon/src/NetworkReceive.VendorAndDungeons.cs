/*
 * Builds the JSON request bodies and handles the JSON responses for a long run of game server
 * calls, grouped by feature: guild war, personal vendor, hero recomposition, material sale, hero
 * and vortex dungeons, piece exchange, missions, purchases, potions, coupons, exploration,
 * awakening, passive skills, lucky dice and costumes. Each Req method fills a request parameter
 * object with five session fields read from NetworkCS.UserAccount and ApplicationData, copies any
 * call-specific values out of the positional _params list by direct casts, and returns the
 * JsonConvert serialization. Each Rev method receives the response text; some deserialize it into
 * the matching result type and pass its finance and completed-mission data to
 * SetReceiveFinaceDataToUI and SetReceiveMissionDataToUI, while others have empty bodies. Callers
 * must pack _params in the exact order and boxed types each Req method indexes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public partial class NetworkReceive
{
    #region GuildWarFare

    /// <summary>
    /// Sends a league category for the season reward info. _params[0] is unboxed with (int), so it
    /// must hold a boxed int exactly: a boxed long or short throws InvalidCastException, a null
    /// entry throws NullReferenceException, and an empty list throws ArgumentOutOfRangeException.
    /// </summary>
    private string ReqGetGuildWarSeasonRewardInfo(List<object> _params)
    {
        // ctoken, version, langCode, sessionKey and countryCode are read when the request is
        // built, not when it is sent, so a request built before login or a language change carries
        // the values held at that moment. Every request object in this class repeats this same
        // block.
        var obj = new ServerCommon.WorldGuildWar.WGW_GetGuildWarSeasonRewardInfoRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            leagueCate = (int)_params[0]
        };

        // The returned string is only the request body; this method sends nothing itself.
        return JsonConvert.SerializeObject(obj);
    }
    /// <summary>
    /// The body is empty, so the response text p is not parsed by this handler.
    /// </summary>
    private void RevGetGuildWarSeasonRewardInfo(string p)
    {
    }

    /// <summary>
    /// guildIdx comes from _params[0] and must be a boxed int; the trailing comma in the
    /// initializer is legal C# and adds no field.
    /// </summary>
    private string ReqTakeGuildWarfareReward(List<object> _params)
    {
        var obj = new ServerCommon.WorldGuildWar.WGW_TakeGuildWarfareRewardRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            guildIdx = (int)_params[0],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevTakeGuildWarfareReward(string p)
    {
    }

    /// <summary>
    /// Uses the request type from the GuildConquest.GuildWar namespace rather than WorldGuildWar,
    /// and carries only the session fields; _params is never indexed, so an empty list is accepted.
    /// </summary>
    private string ReqTakeGuildWarSeasonReward(List<object> _params)
    {
        var obj = new ServerCommon.GuildConquest.GuildWar.TakeGuildWarSeasonRewardRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevTakeGuildWarSeasonReward(string p)
    {
    }

    /// <summary>
    /// Same layout as ReqTakeGuildWarfareReward: only guildIdx from _params[0], a boxed int.
    /// </summary>
    private string ReqRefreshGuildWarStatus(List<object> _params)
    {
        var obj = new ServerCommon.WorldGuildWar.WGW_RefreshGuildWarStatusRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            guildIdx = (int)_params[0],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevRefreshGuildWarStatus(string p)
    {
    }
    #endregion

    #region PersonalVendor

    /// <summary>
    /// Carries only the session fields; nothing is read from _params.
    /// </summary>
    private string ReqPersonalVendor_GetProductList(List<object> _params)
    {
        var obj = new ServerCommon.PersonalVendor.PersonalVendor_GetProductListRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }
    /// <summary>
    /// The response is deserialized into a local and nothing from it is passed on, but malformed
    /// JSON still makes JsonConvert throw here.
    /// </summary>
    private void RevPersonalVendor_GetProductList(string p)
    {
        ServerCommon.PersonalVendor.PersonalVendor_GetProductListResultParameter obj = JsonConvert.DeserializeObject<ServerCommon.PersonalVendor.PersonalVendor_GetProductListResultParameter>(p);
    }

    /// <summary>
    /// Unlike the other requests, the product is taken with an as cast: if _params[0] is null or of
    /// another type, buyproduct becomes null instead of throwing, and the null is serialized into
    /// the body.
    /// </summary>
    private string ReqPersonalVendor_BuyProduct(List<object> _params)
    {
        var obj = new ServerCommon.PersonalVendor.PersonalVendor_BuyProductRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            buyproduct = _params[0] as ServerCommon.PersonalVendor.PersonalVendorProduct,
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevPersonalVendor_BuyProduct(string p)
    {
        // If the response deserializes to null, the member accesses below throw before either UI
        // update runs.
        ServerCommon.PersonalVendor.PersonalVendor_BuyProductResultParameter obj = JsonConvert.DeserializeObject<ServerCommon.PersonalVendor.PersonalVendor_BuyProductResultParameter>(p);

        // Completed missions are handed over first, then the finance snapshot.
        SetReceiveMissionDataToUI(obj.successMissionList);
        SetReceiveFinaceDataToUI(obj.finance);
    }

    /// <summary>
    /// bProtocolDailyActiveLimitOn is unboxed from _params[0] with (bool), so a boxed bool is
    /// required; a string such as "true" throws InvalidCastException.
    /// </summary>
    private string ReqPersonalVendor_RefreshProductList(List<object> _params)
    {
        var obj = new ServerCommon.PersonalVendor.PersonalVendor_RefreshProductListRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            bProtocolDailyActiveLimitOn = (bool)_params[0],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevPersonalVendor_RefreshProductList(string p)
    {
        // Only the finance part of the result is passed on.
        ServerCommon.PersonalVendor.PersonalVendor_RefreshProductListResultParameter obj = JsonConvert.DeserializeObject<ServerCommon.PersonalVendor.PersonalVendor_RefreshProductListResultParameter>(p);
        SetReceiveFinaceDataToUI(obj.finance);
    }
    #endregion

    #region HeroReComposition


    /// <summary>
    /// Expects three entries: [0] a boxed int result hero index, [1] a boxed long, [2] a boxed
    /// bool. Index 1 must be boxed as long: adding the literal 5 to the list boxes an int and the
    /// (long) unboxing throws, while 5L works. dfevtidx and bProgressDF are not taken from _params
    /// but read from ManagerCS at build time.
    /// </summary>
    private string ReqReCompositionHero(List<object> _params)
    {
        var obj = new ServerCommon.ReCompositionHeroRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            resultheroidx = (int)_params[0],
            resultmanidx = (long)_params[1],
            bProtocolDailyActiveLimitOn = (bool)_params[2],
            dfevtidx = ManagerCS.Getdfevtidx(),
            bProgressDF = ManagerCS.GetbProgressDF(),
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevReCompositionHero(string p)
    {
        // Here finance is applied before missions, the reverse of the vendor purchase handler.
        var obj = JsonConvert.DeserializeObject<ServerCommon.ReCompositionHeroResultParameter>(p);
        SetReceiveFinaceDataToUI(obj.finance);
        SetReceiveMissionDataToUI(obj.successMissionList);
    }
    #endregion

    #region ResourceExchange

    /// <summary>
    /// Takes no parameter list at all, so callers invoke it without arguments.
    /// </summary>
    private string ReqGetHeroMaterialList()
    {
        var obj = new ServerCommon.GetHeroMaterialListRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }
    /// <summary>
    /// The body is empty, so the material list in the response is not read here.
    /// </summary>
    private void RevGetHeroMaterialList(string p)
    {
    }

    /// <summary>
    /// Expects [0] manidx as a boxed long and [1] cnt as a boxed int; for example new
    /// List&lt;object&gt;{ 1001L, 3 } serializes manidx 1001 and cnt 3.
    /// </summary>
    private string ReqSellHeroMaterial(List<object> _params)
    {
        var obj = new ServerCommon.SellHeroMaterialRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            manidx = (long)_params[0],
            cnt = (int)_params[1],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevSellHeroMaterial(string p)
    {
        // Only finance is passed on from the sale result.
        ServerCommon.SellHeroMaterialResultParameter obj = JsonConvert.DeserializeObject<ServerCommon.SellHeroMaterialResultParameter>(p);
        SetReceiveFinaceDataToUI(obj.finance);
    }
    #endregion

    #region HeroDungeon

    /// <summary>
    /// Expects six entries in this order: dungeon index, retry, request number and team index as
    /// boxed ints, then friendlyrefidx as a boxed long and bUseCash as a boxed bool. Passing an int
    /// at index 4 fails the (long) unboxing.
    /// </summary>
    private string ReqStartHeroDungeon(List<object> _params)
    {
        var obj = new ServerCommon.StartHeroDungeonRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            didx = (int)_params[0],
            retry = (int)_params[1],
            reqno = (int)_params[2],
            usingTeamIdx = (int)_params[3],
            friendlyrefidx = (long)_params[4],
            bUseCash = (bool)_params[5],            
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevStartHeroDungeon(string p)
    {
    }

    /// <summary>
    /// Reads indexes 0 to 4 and then 7, so the list must hold at least eight entries even though
    /// entries 5 and 6 are not read here; a seven-entry list throws ArgumentOutOfRangeException at
    /// index 7. Index 7 is the same gold position used by ReqVortexDungeon_EndGame.
    /// </summary>
    private string ReqEndHeroDungeon(List<object> _params)
    {
        var obj = new ServerCommon.EndHeroDungeonRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            clrcode = (string)_params[0],
            dticket = (long)_params[1],
            bclear = (bool)_params[2],
            clrtimesecs = (int)_params[3],
            slaymonsterlist = (List<ServerCommon.EndDungeonRequestParameter.DefeatMonsterID>)_params[4],
            gainGold = (int)_params[7],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevEndHeroDungeon(string p)
    {
    }
    #endregion

    #region  Hero Dungeon (EX)
    /// <summary>
    /// teamsetting is a class cast from _params[2], so a null entry is sent as null while an object
    /// of another type throws.
    /// </summary>
    private string ReqStartExHeroDungeon(List<object> _params)
    {
        var obj = new ServerCommon.StartExHeroDungeonRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            didx = (int)_params[0],
            retry = (int)_params[1],
            teamsetting = (ServerCommon.TeamSquadParameter)_params[2],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevStartExHeroDungeon(string p)
    {
    }

    /// <summary>
    /// Same eight-entry layout as ReqEndHeroDungeon, indexes 5 and 6 included, and it reuses the
    /// DefeatMonsterID list type nested in EndDungeonRequestParameter.
    /// </summary>
    private string ReqEndExHeroDungeon(List<object> _params)
    {
        var obj = new ServerCommon.EndExHeroDungeonRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            clrcode = (string)_params[0],
            dticket = (long)_params[1],
            bclear = (bool)_params[2],
            clrtimesecs = (int)_params[3],
            slaymonsterlist = (List<ServerCommon.EndDungeonRequestParameter.DefeatMonsterID>)_params[4],
            gainGold = (int)_params[7],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevEndExHeroDungeon(string p)
    {
    }
    #endregion

    #region PieceExchange

    /// <summary>
    /// Takes no parameter list; only the session fields are sent.
    /// </summary>
    private string ReqPieceExchange_Get()
    {
        var obj = new ServerCommon.PieceExchange.PieceExchange_GetRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevPieceExchange_Get(string p)
    {
    }

    /// <summary>
    /// pieceidx is unboxed from _params[0] as int.
    /// </summary>
    private string ReqPieceExchange_Take(List<object> _params)
    {
        var obj = new ServerCommon.PieceExchange.PieceExchange_TakeRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            pieceidx = (int)_params[0],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevPieceExchange_Take(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.PieceExchange.PieceExchange_TakeResultParameter>(p);
        // The finance snapshot sits in the field named fi on this result type, not finance.
        SetReceiveFinaceDataToUI(obj.fi);
    }
    #endregion

    #region VortexDungeon
    /// <summary>
    /// Accepts a list but indexes nothing in it, so an empty list is fine.
    /// </summary>
    private string ReqVortexDungeon_GetRemainEnterCount(List<object> _params)
    {
        ServerCommon.VortexDungeon.VortexDungeon_GetRemainEnterCountRequestParameter obj = new ServerCommon.VortexDungeon.VortexDungeon_GetRemainEnterCountRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevVortexDungeon_GetRemainEnterCount(string p)
    {
    }

    /// <summary>
    /// Expects five entries: retry, gIidx and lIdx as boxed ints, then the hero and pet team lists,
    /// both List&lt;TeamSquadParameter.TeamNode&gt;. The gIidx and lIdx values are sent again at
    /// indexes 8 and 9 of ReqVortexDungeon_EndGame.
    /// </summary>
    private string ReqVortexDungeon_StartGame(List<object> _params)
    {
        ServerCommon.VortexDungeon.VortexDungeon_StartGameRequestParameter obj = new ServerCommon.VortexDungeon.VortexDungeon_StartGameRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            retry = (int)_params[0],
            gIidx = (int)_params[1],
            lIdx = (int)_params[2],
            herolist = (List<ServerCommon.TeamSquadParameter.TeamNode>)_params[3],
            petList = (List<ServerCommon.TeamSquadParameter.TeamNode>)_params[4],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevVortexDungeon_StartGame(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.VortexDungeon.VortexDungeon_StartGameResultParameter>(p);
        // Only the finance from the start result is applied.
        SetReceiveFinaceDataToUI(obj.finance);
    }

    /// <summary>
    /// Reads every index from 0 to 10, so the list needs eleven entries: clear code string, ticket
    /// long, clear flag bool, clear seconds int, monster list, treasure box list, goblin engagement
    /// info, gold int, gIidx int, lIdx int and a string at index 10. The monster list element type
    /// is the DefeatMonsterDesc nested in this request type, unlike the hero dungeon list.
    /// </summary>
    private string ReqVortexDungeon_EndGame(List<object> _params)
    {
        ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter obj = new ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            clrcode = (string)_params[0],
            dticket = (long)_params[1],
            bclear = (bool)_params[2],
            clrtimesecs = (int)_params[3],
            slaymonsterlist = (List<ServerCommon.VortexDungeon.VortexDungeon_EndGameRequestParameter.DefeatMonsterDesc>)_params[4],
            gainboxlist = (List<ServerCommon.GainTreasureBoxID>)_params[5],
            combatGoblinInfo = (ServerCommon.GoblinEngagementInfo)_params[6],
            gainGold = (int)_params[7],
            gIidx = (int)_params[8],
            lIdx = (int)_params[9],
            cmtIIB = (string)_params[10]            
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevVortexDungeon_EndGame(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.VortexDungeon.VortexDungeon_EndGameResultParameter>(p);

        // On this result type the finance field is named sync_finance.
        SetReceiveMissionDataToUI(obj.successMissionList);
        SetReceiveFinaceDataToUI(obj.sync_finance);
    }

    /// <summary>
    /// Expects [0] pieceItemIdx and [1] pickCount as boxed ints; both are sent unchanged.
    /// </summary>
    private string ReqVortexDungeon_RandomEquipByPieceItem(List<object> _params)
    {
        ServerCommon.VortexDungeon.VortexDungeon_RandomEquipByPieceItemRequestParameter obj = new ServerCommon.VortexDungeon.VortexDungeon_RandomEquipByPieceItemRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            pieceItemIdx = (int)_params[0],
            pickCount = (int)_params[1],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevVortexDungeon_RandomEquipByPieceItem(string p)
    {
        // Both mission and finance data come from the result, missions first.
        var obj = JsonConvert.DeserializeObject<ServerCommon.VortexDungeon.VortexDungeon_RandomEquipByPieceItemResultParameter>(p);

        SetReceiveMissionDataToUI(obj.successMissionList);
        SetReceiveFinaceDataToUI(obj.finance);
    }
    #endregion

    #region 히어로 모험 일일 누적 보낼 CT 요청
    /// <summary>
    /// Expects [0] didx and [1] clrcnt as boxed ints.
    /// </summary>
    private string ReqHeroDungeonAccumulateReward_Take(List<object> _params)
    {
        var obj = new ServerCommon.HeroDungeonAccumulateReward_TakeRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            didx = (int)_params[0],
            clrcnt = (int)_params[1],
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevHeroDungeonAccumulateReward_Take(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.HeroDungeonAccumulateReward_TakeResultParameter>(p);

        SetReceiveMissionDataToUI(obj.successMissionList);
        // The finance field on this result type is named syncfinance.
        SetReceiveFinaceDataToUI(obj.syncfinance);
    }
    #endregion

    #region 이벤트 미션 요청
    /// <summary>
    /// Assigns the session fields one statement at a time instead of with an initializer; the
    /// serialized result is the same shape as the other requests.
    /// </summary>
    private string ReqMission_GetEventMissionList()
    {
        var req = new ServerCommon.Mission_GetEventMissionListRequestParameter();

        req.ctoken = NetworkCS.UserAccount.ctoken;
        req.version = ApplicationData.GameVersion;
        req.langCode = ApplicationData.language;
        req.sessionKey = ApplicationData.Sessionkey;
        req.countryCode = ApplicationData.ClientLanguage;

        return JsonConvert.SerializeObject(req);
    }

    private void RevMission_GetEventMissionList(string p)
    {
    }

    #endregion

    #region Daily CONNECT
    /// <summary>
    /// Builds the same request type as ReqMission_GetEventMissionList with the same five fields, so
    /// both methods produce identical JSON bodies.
    /// </summary>
    private string ReqGetDailyConnectReward()
    {
        var obj = new ServerCommon.Mission_GetEventMissionListRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };


        return JsonConvert.SerializeObject(obj);
    }

    private void RevGetDailyConnectReward(string p)
    {
    }
    #endregion

    #region Direct Buy Item Page
    /// <summary>
    /// Expects [0] buygroup as a boxed int and [1] the daily limit flag as a boxed bool.
    /// </summary>
    private string ReqDirectBuyItem(List<object> _params)
    {
        ServerCommon.DirectBuyItemRequestParameter obj = new ServerCommon.DirectBuyItemRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            buygroup = (int)_params[0],
            bProtocolDailyActiveLimitOn = (bool)_params[1]
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevDirectBuyItem(string p)
    {
        ServerCommon.DirectBuyItemResultParameter obj = JsonConvert.DeserializeObject<ServerCommon.DirectBuyItemResultParameter>(p);
        // Only finance is applied after a direct purchase.
        SetReceiveFinaceDataToUI(obj.finance);
    }
    #endregion

    #region 영웅 경험치 포션 사용
    /// <summary>
    /// Expects [0] heromanidx as a boxed long and [1] a List&lt;HeroExpPotionUseInfo&gt;; a null
    /// list passes the cast and is serialized as null.
    /// </summary>
    private string ReqHeroExpPotionUes(List<object> _params)
    {
        ServerCommon.HeroExpPotion_UseRequestParameter obj = new ServerCommon.HeroExpPotion_UseRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            heromanidx = (long)_params[0],
            uselist = (List<ServerCommon.HeroExpPotionUseInfo>)_params[1]
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevHeroExpPotionUes(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.HeroExpPotion_UseResultParameter>(p);
        // Only completed missions are passed on; no finance update is made by this handler.
        SetReceiveMissionDataToUI(obj.successMissionList);
    }
    #endregion

    #region MessageBox_TakeOptionalCoupon
    /// <summary>
    /// Expects [0] manidx as a boxed long and [1] the chosen reward as a RewardValueDesc, cast so
    /// that a mismatched type throws.
    /// </summary>
    private string ReqMessageBox_TakeOptionalCoupon(List<object> _params)
    {
        ServerCommon.MessageBox_TakeOptionalCouponRequestParameter obj = new ServerCommon.MessageBox_TakeOptionalCouponRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            manidx = (long)_params[0],
            chooseInfo = (ServerCommon.RewardValueDesc)_params[1]
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevMessageBox_TakeOptionalCoupon(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.MessageBox_TakeOptionalCouponResultParameter>(p);
        SetReceiveFinaceDataToUI(obj.finance);
        SetReceiveMissionDataToUI(obj.successMissionList);
    }
    #endregion

    #region PieceExchange_CommitEquipCraft
    /// <summary>
    /// useItem is cast from _params[0] to ItemArticle; it is the only call-specific field.
    /// </summary>
    private string ReqPieceExchangeCommitEquipCraft(List<object> _params)
    {
        ServerCommon.PieceExchange.PieceExchange_CommitEquipCraftRequestParameter obj = new ServerCommon.PieceExchange.PieceExchange_CommitEquipCraftRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            useItem = (ServerCommon.ItemArticle)_params[0]
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevPieceExchangeCommitEquipCraft(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.PieceExchange.PieceExchange_CommitEquipCraftResultParameter>(p);
        // Only finance is applied after crafting.
        SetReceiveFinaceDataToUI(obj.finance);
    }
    #endregion  

    #region Exploration_EnterMode
    /// <summary>
    /// Carries only the session fields; _params is not indexed.
    /// </summary>
    private string ReqExploration_EnterMode(List<object> _params)
    {
        ServerCommon.Exploration.Exploration_EnterModeRequestParameter obj = new ServerCommon.Exploration.Exploration_EnterModeRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevExploration_EnterMode(string p)
    {
    }

    /// <summary>
    /// Expects [0] e_idx as a boxed int and [1] the hero list as List&lt;Numeric64&gt;, not
    /// List&lt;long&gt;; a list of longs fails the cast.
    /// </summary>
    private string ReqExploration_SentExplTeam(List<object> _params)
    {
        ServerCommon.Exploration.Exploration_SentExplTeamRequestParameter obj = new ServerCommon.Exploration.Exploration_SentExplTeamRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            e_idx = (int)_params[0],
            heromanidxlist = (List<ServerCommon.Numeric64>)_params[1],
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevExploration_SentExplTeam(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.Exploration.Exploration_SentExplTeamResultParameter>(p);
        // Only completed missions come back from sending a team.
        SetReceiveMissionDataToUI(obj.successMissionList);
    }

    private string ReqExploration_ReturnExplTeam(List<object> _params)
    {
        // Returning a team needs only the exploration index e_idx, a boxed int at _params[0].
        ServerCommon.Exploration.Exploration_ReturnExplTeamRequestParameter obj = new ServerCommon.Exploration.Exploration_ReturnExplTeamRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            e_idx = (int)_params[0],
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevExploration_ReturnExplTeam(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.Exploration.Exploration_ReturnExplTeamResultParameter>(p);
        // Finance comes from sync_finance and is applied before missions.
        SetReceiveFinaceDataToUI(obj.sync_finance);
        SetReceiveMissionDataToUI(obj.successMissionList);
    }

    #endregion

    #region 융합 이벤트 메세지 요청 처리
    /// <summary>
    /// Carries only the session fields.
    /// </summary>
    private string ReqFusionEvent_GetInfo(List<object> _params)
    {
        var obj = new ServerCommon.FusionEvent_GetInfoRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevFusionEvent_GetInfo(string p)
    {
    }
    #endregion

    #region 영웅 각성 처리
    /// <summary>
    /// heromanidx comes from _params[0] as a boxed long; like ReqReCompositionHero, the dfevtidx
    /// and bProgressDF values are read from ManagerCS when the request is built.
    /// </summary>
    private string ReqHeroAwakening_DoAwake(List<object> _params)
    {
        ServerCommon.HeroAwakening_DoAwakeRequestParameter obj = new ServerCommon.HeroAwakening_DoAwakeRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,

            heromanidx = (long)_params[0],
            dfevtidx = ManagerCS.Getdfevtidx(),
            bProgressDF = ManagerCS.GetbProgressDF(),
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevHeroAwakening_DoAwake(string p)
    {
        // Finance then missions are applied; a null result throws before either update.
        var obj = JsonConvert.DeserializeObject<ServerCommon.HeroAwakening_DoAwakeResultParameter>(p);

        SetReceiveFinaceDataToUI(obj.finance);
        SetReceiveMissionDataToUI(obj.successMissionList);
    }
    #endregion

    #region PassiveSkill_Imbue
    /// <summary>
    /// Expects three entries: [0] heromanidx as a boxed long, [1] bSaleBuff and [2] the daily limit
    /// flag, both boxed bools.
    /// </summary>
    private string ReqPassiveSkill_Imbue(List<object> _params)
    {
        var obj = new ServerCommon.PassiveSkill_ImbueRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            heromanidx = (long)_params[0],
            bSaleBuff = (bool)_params[1],
            bProtocolDailyActiveLimitOn = (bool)_params[2]
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevPassiveSkill_Imbue(string p)
    {
        // Only finance is applied; the rest of the result is not read here.
        var obj = JsonConvert.DeserializeObject<ServerCommon.PassiveSkill_ImbueResultParameter>(p);
        SetReceiveFinaceDataToUI(obj.finance);        
    }
    #endregion

    #region PassiveSkill_ConfirmImbue
    /// <summary>
    /// Expects [0] heromanidx as a boxed long and [1] PassiveSkillID as a boxed int.
    /// </summary>
    private string ReqPassiveSkill_ConfirmImbue(List<object> _params)
    {
        var obj = new ServerCommon.PassiveSkill_ConfirmImbueRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            heromanidx = (long)_params[0],
            PassiveSkillID = (int)_params[1]
        };

        return JsonConvert.SerializeObject(obj);
    }
    private void RevPassiveSkill_ConfirmImbue(string p)
    {
    }

    #endregion

    #region GetEventCashProductList
    /// <summary>
    /// mktType is taken from ApplicationData.MarketType and converted with (int), not from _params,
    /// which is not indexed.
    /// </summary>
    private string ReqGetEventCashProductList(List<object> _params)
    {
        var obj = new ServerCommon.GetEventCashProductListRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            mktType = (int)ApplicationData.MarketType
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevGetEventCashProductList(string p)
    {
    }
    #endregion

    #region LuckyDice
    /// <summary>
    /// Takes no parameter list; only the session fields are sent.
    /// </summary>
    private string ReqLuckyDice_GetBoard()
    {
        var obj = new ServerCommon.LuckyDice.LuckyDice_GetBoardRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevLuckyDice_GetBoard(string p)
    {
    }

    /// <summary>
    /// Expects [0] bUseFree and [1] the daily limit flag, both boxed bools.
    /// </summary>
    private string ReqLuckyDice_GoGame(List<object> _params)
    {
        var obj = new ServerCommon.LuckyDice.LuckyDice_GoGameRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            bUseFree = (bool)_params[0],
            bProtocolDailyActiveLimitOn = (bool)_params[1]
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevLuckyDice_GoGame(string p)
    {
        var obj = JsonConvert.DeserializeObject<ServerCommon.LuckyDice.LuckyDice_GoGameResultParameter>(p);

        // This result type names its finance field sync_fin.
        SetReceiveFinaceDataToUI(obj.sync_fin);
        SetReceiveMissionDataToUI(obj.successMissionList);
    }

    #endregion

    #region GetNorritecCashProductList
    /// <summary>
    /// Reuses GetEventCashProductListRequestParameter but does not set mktType, unlike
    /// ReqGetEventCashProductList, so the body carries whatever value that field holds by default.
    /// </summary>
    private string ReqGetNorritecCashProductList()
    {
        var obj = new ServerCommon.GetEventCashProductListRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    /// Takes no response argument, unlike every other handler here.
    /// </summary>
    private void RevGetNorritecCashProductList()
    {
    }
    #endregion

    #region HeroReComposition
    /// <summary>
    /// Expects [0] heromanidx as a boxed long and [1] heroidx as a boxed int.
    /// </summary>
    private string ReqReCompositionHeroConfirm(List<object> _params)
    {
        ServerCommon.ReCompositionHeroConfirmRequestParameter obj = new ServerCommon.ReCompositionHeroConfirmRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
            heromanidx = (long)_params[0],
            heroidx = (int)_params[1]
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevReCompositionHeroConfirm(string p)
    {

    }
    #endregion

    #region Costume
    /// <summary>
    /// Carries only the session fields; _params is not indexed.
    /// </summary>
    private string ReqCostume_EnterShop(List<object> _params)
    {
        var obj = new ServerCommon.Costume.Costume_EnterShopRequestParameter()
        {
            ctoken = NetworkCS.UserAccount.ctoken,
            version = ApplicationData.GameVersion,
            langCode = ApplicationData.language,
            sessionKey = ApplicationData.Sessionkey,
            countryCode = ApplicationData.ClientLanguage,
        };

        return JsonConvert.SerializeObject(obj);
    }

    private void RevCostume_EnterShop(string p)
    {
    }

    private string ReqCostume_Equip(List<object> _params)
    {
       
        // This fresh instance is replaced on the next line, so none of its field values reach the
        // serialized body.
        ServerCommon.Costume.Costume_EquipRequestParameter obj = new ServerCommon.Costume.Costume_EquipRequestParameter();

        // The caller passes a complete Costume_EquipRequestParameter in _params[0] and it is
        // serialized as given, so the caller must fill ctoken and the other session fields itself;
        // a different type throws InvalidCastException.
        obj = (ServerCommon.Costume.Costume_EquipRequestParameter)_params[0];
        return JsonConvert.SerializeObject(obj);
    }

    private void RevCostume_Equip(string p)
    {
    }

    private string ReqCostume_UnEquip(List<object> _params)
    {
        ServerCommon.Costume.Costume_UnEquipRequestParameter obj = new ServerCommon.Costume.Costume_UnEquipRequestParameter();

        // As with equipping, the caller's own request object is serialized as given, so its
        // session fields are the caller's responsibility.
        obj = (ServerCommon.Costume.Costume_UnEquipRequestParameter)_params[0];
        
        return JsonConvert.SerializeObject(obj);
    }

    private void RevCostume_UnEquip(string p)
    {

    }
    #endregion
}
