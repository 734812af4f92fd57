/*
 * Static NetworkCS fields keep the player's account, guild, finance, lobby, chat and
 * room-reconnect state as shared values that live for the whole process.
 */
using System;
using System.Collections.Generic;
using ServerCommon;

public partial class NetworkCS
{
    // The player's state as the last replies left it.
    public static string UserNickName = string.Empty;
    public static int VariationProcessData;
    public static int iGuildIdx;
    public static bool bGuildJoin;
    public static int iSkewedDiff;
    public static int EvtMissionNewCnt;
    /// <summary>
    /// Created empty rather than null, so it can be enumerated before any reply fills it.
    /// </summary>
    public static List<Numeric32> MissionData = new List<Numeric32>();

    /// <summary>
    /// Starts null, as do ArenaFinaceData and RealTimeArenaFinanceData; only SpecialFinaceData is
    /// created up front.
    /// </summary>
    public static FinanceParameter FinaceData;
    public static string tmpFinaceData = string.Empty;
    public static bool isFinaceChange;
    /// <summary>
    /// Holds the local time of static initialisation until something assigns it.
    /// </summary>
    public static DateTime ReceivedFinaceTimer = DateTime.Now;
    public static int ReceivedFinaceMAX;
    public static SpecialFinanceParameter SpecialFinaceData = new SpecialFinanceParameter();
    public static ServerCommon.WorldArena.WorldArenaFinanceParameter ArenaFinaceData;
    public static ServerCommon.RealTimeArena.RealTimeArenaFinanceParameter RealTimeArenaFinanceData;

    /// <summary>
    /// Starts true; every other flag in this file starts false.
    /// </summary>
    public static bool bEnterLobby = true;
    public static bool bEnterLobbyForBossRaidNoKick;
    public static bool bHideGame;
    public static bool bUpdateCheckGuideQuest;
    public static bool bUpdateCheckRenewalGuideQuest;

    // Chat: the latest event for the lobby's one-line display.
    public static bool bNewNoticeMessage;
    public static string ReceiveRecentMessage = string.Empty;
    public static long ReceiveRecentAccidx;
    public static int ReceiveRecentHero;
    public static int ReceiveRecentPet;
    public static int ReceiveRecentEquip;
    public static int ReceiveRecentCoupon;
    public static bool bReceiveRecentBossRaidPromotion;
    public static bool bRecentGuild;
    public static int Receiveworldidx;
    /// <summary>
    /// Starts as an empty list, not null.
    /// </summary>
    public static List<BanData> BanList = new List<BanData>();

    /// <summary>
    /// Empty address and port 0 until assigned.
    /// </summary>
    public static string chatserver_ip = string.Empty;
    public static int chatserver_port;

    // Set while a room server is joined again (MOConnection, RealTimeArenaConnection read them).
    public static bool bMoReconnect;
    public static bool bMoReconnectBackUp;
    public static bool bRTAReconnect;
}
