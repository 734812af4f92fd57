/*
 * Turns socket outcomes (connect result, disconnect, received bytes) into event objects whose
 * Process passes their fields to a RealTimeArenaConnection, and supplies a receiver that stores
 * arena server responses. Each event only carries data: whatever creates it must assign processor,
 * and calling Process then forwards to the matching ProcConnectingResult, ProcReleaseSocket or
 * ProcMessage method. The receiver logs each response and writes it into the matching slot of
 * NetworkCS.RTAStorage.Values. Because each write replaces the earlier value, only the latest
 * response of each kind is kept.
 */
using UnityEngine;
using ServerCommon.RealTimeArena;
using MyServerLibCP4;
using System;

public class RealTimeArenaEvent
{
    /// <summary>
    /// Must be set before Process runs; every override calls a method on it, so a null here throws.
    /// </summary>
    public RealTimeArenaConnection processor = null;
    /// <summary>
    /// The base does nothing; subclasses override it to forward their captured fields.
    /// </summary>
    public virtual void Process()
    {

    }
}

public class RealTimeArenaConnectResultEvent : RealTimeArenaEvent
{
    public int                  requestID;
    public ASSOCKDESC           sockdesc;
    public bool                 bSuccess;
    public System.Exception     ex;

    public RealTimeArenaConnectResultEvent() : base() { }
    public override void Process()
    {
        // The exception is forwarded as it is, so the processor sees why a failed attempt failed.
        processor.ProcConnectingResult(requestID, sockdesc, bSuccess, ex);
    }
}

public class RealTimeArenaDisconnectEvent : RealTimeArenaEvent
{
    public ASSOCKDESC sockdesc;
    public RealTimeArenaDisconnectEvent() : base() { }
    public override void Process()
    {
        processor.ProcReleaseSocket(sockdesc);
    }
}

public class RealTimeArenaRecvMsgEvent : RealTimeArenaEvent
{
    public ASSOCKDESC                   sockdesc;
    public int                          length;
    public byte[]                       data;

    public RealTimeArenaRecvMsgEvent() : base() { }
    public override void Process()
    {
        processor.ProcMessage(sockdesc, length, data);
    }
}

public class RealTimeArenaReceiver : IRealTimeArenaConnection_Receiver
{
    public RealTimeArenaReceiver() : base() { }
    public void notifyDisconnected()   // 비정상 종료
    {
        // A disconnect first asks the shared connection instance to reconnect, and only then logs.
        RealTimeArenaConnection.instance.TryReconnect();
        Debug.Log("[RealTimeArena]_Sever_ForceExit");
    }
    public void responseEnterRoom(EnterRoomResponse res)   // Arena방 입장
    {
        Debug.Log("EnterRoomResponse :  EnterRoomSuccess");
        NetworkCS.RTAStorage.Values.EnterRoomResponse = res;
    }
    public void responseReadyHeroSelect(ReadyHeroSelectResponse res) // 영웅 선택창 입장 준비
    {
        Debug.Log("ReadyHeroSelectResponse :  ReadyHeroSelectSuccess");
        NetworkCS.RTAStorage.Values.ReadyHeroSelectResponse = res;
    }
    public void responseHeroSelect(HeroSelectResponse res) // 선택창에보낼패킷
    {
        Debug.Log("HeroSelectResponse :  HeroSelectSuccess");
        NetworkCS.RTAStorage.Values.HeroSelectResponse = res;
    }
    public void responseHeroBan(HeroBanResponse res)
    {
        Debug.Log("HeroBanResponse :  HeroBanSuccess");
        NetworkCS.RTAStorage.Values.HeroBanResponse = res;
    }
    public void responseSyncSelectBanData(SyncSelectBanDataResponse res)
    {
        Debug.Log("SyncSelectBanDataResponse :  SyncSelectBanDataSuccess");
        NetworkCS.RTAStorage.Values.SyncSelectBanDataResponse = res;
    }
    public void responseReadyCombat(ReadyCombatResponse res)
    {
        Debug.Log("ReadyCombatResponse :  ReadySuccess");
        NetworkCS.RTAStorage.Values.ReadyCombatResponse = res;
    }

    public void responseInGameReconnect(ReConnectResponse res)           //재접속 성공 
    {
        Debug.Log("ReConnectResponse :  ReConnectSuccess");
        NetworkCS.RTAStorage.Values.InGameReconnectResponse = res;
    }

    public void responseSpecialSkill(SpecialSkillResponse res)     //게임 중 커스텀 스킬 패킷 받기
    {
        Debug.Log("SpecialSkillResponse :  SpecialSkillSuccess");
        NetworkCS.RTAStorage.Values.SpecialSkillResponse = res;
    }
}
