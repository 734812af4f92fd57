/*
 * Shared real-time arena state: a queue of notification packets, plus a set of fields holding the
 * latest responses and notifications. One method picks either the room master's user info or the
 * other player's from the stored room-entry notification.
 */
using System.Collections.Generic;
using ServerCommon.RealTimeArena;

public class RealTimeArenaStorage
{
    public Queue<RealTimeArenaProtocolData> NotificationBuf = new Queue<RealTimeArenaProtocolData>();
    public RealTimeArenaStorageValues Values = new RealTimeArenaStorageValues();
}

public class RealTimeArenaStorageValues
{
    public int CurrentpartyNo;       // 인원수
    public bool bLeaveRoomResponse;
    public bool bEnterRoomResponse;
    public EnterRoomResponse EnterRoomResponse;

    public bool bReadyHeroSelectResponse;
    public ReadyHeroSelectResponse ReadyHeroSelectResponse;

    public bool bHeroSelectResponse;
    public HeroSelectResponse HeroSelectResponse;

    public bool bHeroBanResponse;
    public HeroBanResponse HeroBanResponse;

    public bool bSyncSelectBanDataResponse;
    public SyncSelectBanDataResponse SyncSelectBanDataResponse;

    public bool bReadyCombatResponse;
    public ReadyCombatResponse ReadyCombatResponse;

    public bool bReconnectResponse;
    public ReConnectResponse InGameReconnectResponse;

    public bool bSpecialSkillResponse;
    public SpecialSkillResponse SpecialSkillResponse;

    public EnterRoomNotification EnterRoomNotification;
    public StartCombatNotification StartCombatNotification;

    /// <summary>
    /// With _bMaster true, it returns the master. Otherwise it returns whichever of playerA and
    /// playerB is not the master, matching on both accidx and serverID. For example, if the master
    /// is accidx 7 on server 1 and playerA is also 7/1, the result is playerB's info.
    /// </summary>
    public RealTimeArenaUserIdxInfo GetMyUserInfo(bool _bMaster)
    {
        // Until a room-entry notification has been stored, both modes return null.
        if (EnterRoomNotification == null)
            return null;
        RealTimeArenaUserIdxInfo master = EnterRoomNotification.Master;
        if (_bMaster)
            return master;
        else if (EnterRoomNotification.playerA.userInfo.accidx == master.accidx && EnterRoomNotification.playerA.userInfo.serverID == master.serverID)
            return EnterRoomNotification.playerB.userInfo;

        return EnterRoomNotification.playerA.userInfo;
    }
}
