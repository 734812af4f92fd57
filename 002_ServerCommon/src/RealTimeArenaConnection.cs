/*
 * Maintains the client's socket session to a real-time arena server as a singleton that persists
 * across scenes. It connects, serializes outgoing lobby and in-game requests, and routes incoming
 * packets either to a shared notification queue or to IRealTimeArenaConnection_Receiver callbacks.
 * Network callbacks for connect results, messages and socket release are wrapped as
 * RealTimeArenaEvent objects in cmdlist under a lock, and Update drains at most ten of them per
 * frame by calling Process. The RTAState field gates the flow: LogIn connects only from None or
 * Disconnected, and the ConnectRTAServer and ReConnectRTAServer coroutines poll the state each
 * frame. Update enforces a progress timeout and, once StartCheckPing runs, a ping-reply timeout;
 * those timeouts and most failures end in DisconnectState, which drops the socket and destroys the
 * GameObject, while static flags and NetworkCS.RTAStorage outlive the instance.
 */
using UnityEngine;
using System;
using System.Collections;
using MyServerLibCP4;
using ServerCommon;
using ServerCommon.RealTimeArena;
using Position3D = ServerCommon.RoomContents.BossRaid.Position3D;
using System.Collections.Generic;

/// <summary>
/// ProcMessage calls the response methods after deserializing a reply, and only while the stored
/// error code is 0. notifyDisconnected is called when a connect attempt fails and when the socket
/// this instance holds is released.
/// </summary>
public interface IRealTimeArenaConnection_Receiver
{
    void responseEnterRoom(EnterRoomResponse notifyParam);
    void responseReadyHeroSelect(ReadyHeroSelectResponse notifyParam);
    void responseHeroSelect(HeroSelectResponse notifyParam);
    void responseHeroBan(HeroBanResponse notifyParam);
    void responseSyncSelectBanData(SyncSelectBanDataResponse notifyParam);
    void responseReadyCombat(ReadyCombatResponse notifyParam);
    void responseInGameReconnect(ReConnectResponse notifyParam);
    void responseSpecialSkill(SpecialSkillResponse notifyParam);
    void notifyDisconnected();
};

public class RealTimeArenaConnection : MonoBehaviour, INetworkReceiver
{
    // ========== Variables
    // client side members
    protected IRealTimeArenaConnection_Receiver theReceiver = null;
    /// <summary>
    /// Init creates this anew on every call, with this instance as its INetworkReceiver; LogIn
    /// posts the connect through it.
    /// </summary>
    protected ASIOManager netserver = null;
    // state members
    public enum RTAState
    {
        /// <summary>
        /// LogIn connects only from None or Disconnected and moves to WaitConnect. A successful
        /// connect result moves to Logined, and a failed one or a release of the held socket moves
        /// to Disconnected. ReadyCombatResponse sets Logined or FailedConnect, and DisconnectState
        /// resets to None.
        /// </summary>
        None,
        WaitConnect,
        Connected,
        WaitLogined,
        Logined,
        Disconnected,
        FailedConnect,
    };

    // state members
    protected ASSOCKDESC theSockdesc = null; // session id
    protected long RoomNo = 0;
    protected string Server_IP;
    protected int Server_Port;
    /// <summary>
    /// These progress-overlay flags are shared by all instances. ActiveProgress sets
    /// bActiveProgress and records ConnectTime, and setting bHideProgress asks the next Update to
    /// hide the overlay and clear both flags.
    /// </summary>
    public static bool bActiveProgress = false;
    public static bool bHideProgress = false;
    /// <summary>
    /// While this is true, DisconnectState returns at once, and TryReconnect returns after hiding
    /// progress. ResetRTAConnectionData clears it.
    /// </summary>
    public static bool bConnectFailError = false;
    /// <summary>
    /// Time.time when the overlay was last shown. For example, ConnectTime 12.0 with
    /// NetworkWaitTime 10 makes Update time out on the first frame after Time.time passes 22.0.
    /// </summary>
    public static float ConnectTime = 0f;
    /// <summary>
    /// Both connect coroutines share this and clear it at their start; it is checked after their
    /// polling loops, before the success callback runs.
    /// </summary>
    bool bConnecting = false;
    bool bTimeOut = false;
    /// <summary>
    /// Error code from the last error-form packet read in ProcMessage; 0 means no error. It stays
    /// set until CheckRTAConnectionNetworkError shows and clears it, and the response cases in
    /// ProcMessage test it.
    /// </summary>
    public static int RTAConnectionResultValue = 0;
    /// <summary>
    /// Ping and wait timers, all in seconds. fCheckPingSpendTime counts time since the last
    /// CheckPing reply, fCheckPingTickTime counts time since the last ping was sent, and fTimer is
    /// the reconnect coroutine's wait.
    /// </summary>
    bool bCheckPingStart = false;
    float fCheckPingSpendTime = 0.0f;
    float fTimer = 0.0f;
    float fCheckPingTickTime = 0.0f;

    /// <summary>
    /// Request id passed to connectSocket; ProcConnectingResult ignores any result that carries a
    /// different id.
    /// </summary>
    protected int cntReqID = 1;
    /// <summary>
    /// Init appends ten Cryption objects to this list on each call.
    /// </summary>
    protected List<Cryption> prtCryptpools = new List<Cryption>();
    RTAState state = RTAState.None;

    // event queue.
    public Queue<RealTimeArenaEvent> cmdlist = new Queue<RealTimeArenaEvent>();
    // ========== Functions
    // singlton
    static RealTimeArenaConnection s_Instance = null;
    /// <summary>
    /// Returns the cached instance if there is one, else an instance already in the scene. Failing
    /// both, it creates a GameObject, adds this component, calls Init with NetworkCS.RTAReceiver
    /// and keeps the object across scene loads. An instance found in the scene is returned without
    /// Init. Destroyed Unity objects compare equal to null, so the getter builds a fresh instance
    /// once DisconnectState or GoLobby has destroyed the old one.
    /// </summary>
    public static RealTimeArenaConnection instance
    {
        get
        {
            if (null == s_Instance)
            {
                s_Instance = UnityEngine.Object.FindObjectOfType(typeof(RealTimeArenaConnection)) as RealTimeArenaConnection;
            }

            if (null == s_Instance)
            {
                GameObject newobj = new GameObject("RealTimeArenaConnection");
                s_Instance = (RealTimeArenaConnection)newobj.AddComponent(typeof(RealTimeArenaConnection));
                s_Instance.Init(NetworkCS.RTAReceiver, 1);
                DontDestroyOnLoad(newobj);
            }
            return s_Instance;
        }
    }

    public RTAState STATE { get { return state; } }

    /// <summary>
    /// Sets the state directly, without the checks LogIn applies.
    /// </summary>
    public void SetState(RTAState _S)
    {
        state = _S;
    }

    /// <summary>
    /// Stores the receiver and creates a new ASIOManager bound to this instance; a second call
    /// replaces the manager held in netserver.
    /// </summary>
    public void Init(IRealTimeArenaConnection_Receiver receiver, int cntid)
    {
        theReceiver = receiver;
        netserver = new ASIOManager(this, "RealTimeArenaConnection");

        for (int ii = 0; ii < 10; ++ii)
        {
            Cryption prt = new Cryption();
            prtCryptpools.Add(prt);
        }
    }

    /// <summary>
    /// Re-runs Init on the singleton field s_Instance, not on this, so both connect coroutines
    /// reset the network manager of whichever object the singleton points at before logging in.
    /// </summary>
    public void RTAInstance()
    {
        s_Instance.Init(NetworkCS.RTAReceiver, 1);
    }

    void ApplicationQuit()
    {
        if (null != s_Instance)
        {
            s_Instance.Close();
        }
    }

    /// <summary>
    /// Acts only while a socket is held: it stops ping checking, then asks the socket's sender to
    /// disconnect. It does not change state or theSockdesc.
    /// </summary>
    public void Close()
    {
        if (theSockdesc != null)
        {
            EndCheckPing();
            theSockdesc.theSender.disconnectSocket(theSockdesc);
        }
    }

    /// <summary>
    /// Each frame runs four steps in order: apply a pending hide request, check the progress
    /// timeout, drain up to ten queued network events, and advance the ping timers.
    /// </summary>
    void Update()
    {
        //connecting wait progress
        if (bHideProgress == true)
        {
            bActiveProgress = false;
            bHideProgress = false;
            NetworkCS.instance.LoadProgress.SetActive(false);
        }

        if (bActiveProgress == true)
        {
            // Progress timeout: once the overlay has been up longer than NetworkWaitTime seconds,
            // show a retry-or-lobby popup and tear down through DisconnectState.
            if (Time.time - ConnectTime > ManagerCS.NetworkWaitTime)
            {
                // While any popup is open, the timeout is postponed. Returning here also skips
                // this frame's event drain and ping timer.
                if (PopupManager.CurrentPops.Count > 0)
                {
                    Debug.LogWarning("progress true : " + PopupManager.CurrentPops.Count);
                    return;
                }

                Debug.Log("NetworkTimeOut");
                bHideProgress = true;
                ManagerCS.instance.bRTADisconnectToNetwork = true;
                // OK retries through NetworkCS.instance.ReConnectRTAServer, and the other button
                // returns to the lobby through GoLobby.
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 444), NetworkCS.instance.ReConnectRTAServer, () =>
                 {
                     GoLobby();
                 });
                // While bConnectFailError is set, DisconnectState does nothing, but the popup
                // above has already been made.
                DisconnectState();
            }
        }

        try
        {
            // The count is taken once and capped at ten, so events queued during the drain wait
            // for the next frame. For example, 25 queued events are processed as 10, 10 and 5 over
            // three frames.
            int nHeaderCount = cmdlist.Count;
            if (nHeaderCount > 10) { nHeaderCount = 10; }

            for (int nIdx = 0; nIdx < nHeaderCount; ++nIdx)
            {
                RealTimeArenaEvent evt;
                // Only the dequeue is locked, pairing with the locks in the notify callbacks;
                // Process runs outside the lock, so enqueuing callbacks are not held up while an
                // event is handled.
                lock (cmdlist)
                {
                    if (cmdlist.Count <= 0) { break; }

                    evt = cmdlist.Dequeue();
                }
                evt.Process();
            }

            if(bCheckPingStart == true)
            {
                fCheckPingSpendTime += Time.deltaTime;
                fCheckPingTickTime += Time.deltaTime;

                // The tick constant is in milliseconds and is scaled by 0.001 to compare with
                // seconds. For example, a value of 1000 sends a ping about once a second.
                if(fCheckPingTickTime > ServerCommon.GameConstraints.RealTimeArena_CheckPingTickTime * 0.001f)
                {
                    Send_CheckPing();
                    fCheckPingTickTime = 0;
                }

                // fCheckPingSpendTime resets only when a CheckPing packet arrives, so this fires
                // after PingLimitTimeSec seconds without a reply. For example, a 1 s tick and a 5
                // s limit allow about five unanswered pings.
                if(fCheckPingSpendTime > ServerCommon.GameConstraints.RealTimeArena_PingLimitTimeSec)
                {
                    // This is deferred while a popup is open; the timer keeps growing, so the
                    // timeout fires on the first frame with no popup.
                    if(PopupManager.CurrentPops.Count > 0)
                    {
                        return;
                    }

                    Debug.Log("NetworkTimeOut");
                    // Ping checking is stopped before the popup is made, so this timeout is not
                    // raised again on later frames.
                    bCheckPingStart = false;
                    bHideProgress = true;
                    ManagerCS.instance.bRTADisconnectToNetwork = true;
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 434), NetworkCS.instance.ReConnectRTAServer, () =>
                    {
                        GoLobby();
                    });
                    DisconnectState();
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any exception from event processing or pinging is logged, and the rest of this
            // frame's work is dropped; the remaining events stay queued.
            Debug.LogError(ex);
        }
    }

    /// <summary>
    /// Records the target and, only from None or Disconnected, posts an asynchronous connect and
    /// moves to WaitConnect. A return of true means the request was posted, not that a connection
    /// exists; the outcome arrives later as a connect-result event. From any other state it returns
    /// false, and unless the state is Logined it also moves to FailedConnect and hides progress.
    /// For example, a second LogIn during WaitConnect leaves the state at FailedConnect.
    /// </summary>
    public bool LogIn(long roomNo, string ip = "", int port = 0)
    {
        RoomNo = roomNo;
        Server_IP = ip;
        Server_Port = port;

        Debug.LogError(Server_IP);

        switch (state)
        {
            case RTAState.None:
            case RTAState.Disconnected:
                try
                {
                    // A nonzero return means the connect could not be posted. An exception is
                    // treated the same way, and in both cases the state stays at None or
                    // Disconnected.
                    int ret = netserver.connectSocket(cntReqID, SC_LogicLeaderServer.LLCSocket.GetLLCPrototype().Clone(), Server_IP, Server_Port);
                    if (ret != 0)
                    {
                        Debug.LogError(string.Format("[RealTimeArenaConnection] connect fail as noneposting"));
                        return false;
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.LogError(string.Format("[RealTimeArenaConnection] connect fail as Exception : {0}", ex));
                    return false;
                }
                state = RTAState.WaitConnect;
                break;
            default:
                if (state != RTAState.Logined)
                {
                    bHideProgress = true;
                    state = RTAState.FailedConnect;
                }
                Debug.LogError(string.Format("[RealTimeArenaConnection] connect fail as stateerror {0}", state));
                return false;
        }

        Debug.LogError(string.Format("[RealTimeArenaConnection] tryconnect success"));

        return true;
    }

    /// <summary>
    /// Serializes notifyParam into a new Packet according to id and posts it on the held socket.
    /// notifyParam must be of the request type that matches id, because it is cast with as and
    /// serialized without a null check. Only a nonzero postingSend result returns false; unknown
    /// ids, a missing socket and successful sends all return true, and the wrappers in this file
    /// ignore the result.
    /// </summary>
    protected bool MakeSendPacket(int id, ProtocolHeader notifyParam = null)
    {
        Packet p = new Packet();

        int bufflen = 0;

        // With no socket held, the request is dropped before serialization, so sends made while
        // disconnected fail silently.
        if (theSockdesc == null)
        {
            return true;
        }

        // Every case follows one pattern: cast, serialize into p.Buffer with p.Position and
        // p.PacketLen, and keep the returned byte count in bufflen as the send length.
        switch ((RTArenaPacketType)id)
        {
            case RTArenaPacketType.EnterRoomRequest:
                {
                    EnterRoomRequest notify = notifyParam as EnterRoomRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.BackOutRequest:
                {
                    BackOutRequest notify = notifyParam as BackOutRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.ReadyHeroSelectRequest:
                {
                    ReadyHeroSelectRequest notify = notifyParam as ReadyHeroSelectRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.HeroSelectRequest:
                {
                    HeroSelectRequest notify = notifyParam as HeroSelectRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.HeroBanRequest:
                {
                    HeroBanRequest notify = notifyParam as HeroBanRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.SyncSelectBanDataRequest:
                {
                    SyncSelectBanDataRequest notify = notifyParam as SyncSelectBanDataRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.ReadyCombatRequest:
                {
                    ReadyCombatRequest notify = notifyParam as ReadyCombatRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.StartCombatNotification:
                {
                    StartCombatNotification notify = notifyParam as StartCombatNotification;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.LoadComplete:
                {
                    LoadComplete notify = notifyParam as LoadComplete;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.MoveForward:
                {
                    MoveForward notify = notifyParam as MoveForward;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.MoveStop:
                {
                    MoveStop notify = notifyParam as MoveStop;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.CharacterRotate:
                {
                    CharacterRotate notify = notifyParam as CharacterRotate;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.UpdatePosition:
                {
                    UpdatePosition notify = notifyParam as UpdatePosition;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.UsingSkill:
                {
                    UsingSkill notify = notifyParam as UsingSkill;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.Damage:
                {
                    Damage notify = notifyParam as Damage;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.DamageEffect:
                {
                    DamageEffect notify = notifyParam as DamageEffect;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.HeroTag:
                {
                    HeroTag notify = notifyParam as HeroTag;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.CombatResult:
                {
                    CombatResult notify = notifyParam as CombatResult;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.HeroAniState:
                {
                    HeroAniState notify = notifyParam as HeroAniState;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.TimeScale:
                {
                    TimeScale notify = notifyParam as TimeScale;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.TimeSync:
                {
                    TimeSync notify = notifyParam as TimeSync;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.CombatPause:
                {
                    CombatPause notify = notifyParam as CombatPause;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.CheckPing:
                {
                    CheckPing notify = notifyParam as CheckPing;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.ReConnectRequest:
                {
                    ReConnectRequest notify = notifyParam as ReConnectRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.SyncCombatData:
                {
                    SyncCombatData notify = notifyParam as SyncCombatData;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            case RTArenaPacketType.SpecialSkillRequest:
                {
                    SpecialSkillRequest notify = notifyParam as SpecialSkillRequest;
                    bufflen = notify.SerializeToBytes(p.Buffer, p.Position, p.PacketLen);
                    break;
                }
            // Ids without a case are not sent.
            default:
                return true;
        }

        // If the socket is gone at this point, a reconnect popup is raised only while ping
        // checking is active; otherwise the request is dropped.
        if (theSockdesc == null)
        {
            bool bReconnect = false;
            
            if(bCheckPingStart == true)
            {
                bReconnect = true;
            }

            if (bReconnect == true)
            {
                TryReconnect();
            }

            return true;
        }

        if (theSockdesc.theSender == null)
        {
            Debug.LogWarning("theSockdesc.theSender == null");
        }

        if (p == null)
        {
            Debug.LogWarning("p == null");
        }

        // Posts bufflen bytes of p.Buffer on the held socket.
        if (theSockdesc.theSender.postingSend(theSockdesc, bufflen, p.Buffer) != 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Full local teardown: disconnects the socket if one is held, requests the overlay hide, stops
    /// pinging, resets the state to None and destroys this GameObject. After this, instance creates
    /// a new object on its next use.
    /// </summary>
    public void DisconnectState()
    {
        Debug.LogError("DisconnectState - Morgan");
        if (bConnectFailError == true)
        {
            return;
        }

        if (theSockdesc != null)
        {
            theSockdesc.theSender.disconnectSocket(theSockdesc);
        }

        bHideProgress = true;

        EndCheckPing();

        state = RTAState.None;

        // Unity defers Destroy to the end of the frame, so code later in the same frame still runs
        // on this object.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// MakeSendPacket calls this when the socket is gone during ping checking. The progress hide
    /// and the network-loss flag are set before the bConnectFailError check, so they take effect
    /// even when the rest is skipped. Clearing all popups first leaves the retry-or-lobby popup as
    /// the only one, and DisconnectState then tears down.
    /// </summary>
    public void TryReconnect()
    {
        Debug.LogError("TryReconnect - Morgan");
        bHideProgress = true;
        ManagerCS.instance.bRTADisconnectToNetwork = true;

        if (bConnectFailError == true)
        {
            return;
        }
        PopupManager.instance.RemoveAllPops();
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 434), NetworkCS.instance.ReConnectRTAServer, () =>
        {
            GoLobby();
        });
        DisconnectState();
    }

    /// <summary>
    /// Applies a connect result, ignoring results for any other request id. On success the socket
    /// is stored and the state jumps straight to Logined; on failure the state becomes Disconnected
    /// and the receiver is told. An exception while applying the result sets Disconnected and is
    /// rethrown.
    /// </summary>
    public void ProcConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, System.Exception ex)
    {
        try
        {
            if (requestID != cntReqID)
            {
                Debug.Log(string.Format("[RTA] resultconnect fail as reqid not match {0} != {1}", requestID, cntReqID));
                return;
            }

            if (bSuccess == true)
            {
                Debug.Log(string.Format("[RTA] connect success and try send login"));
                // The socket is stored before any send because MakeSendPacket drops requests while
                // theSockdesc is null, and the reconnect request below depends on it.
                theSockdesc = sockdesc;

                // In reconnect mode, the account index and server id for this side (master or not)
                // are read from RTAStorage.Values. ReConnectRTAServer therefore keeps Values,
                // while ConnectRTAServer replaces them.
                if(NetworkCS.bRTAReconnect == true)
                {
                    bool bMaster = ManagerCS.instance.GetRealTimeArenaRoomDesc().bMaster;
                    long accidx = NetworkCS.RTAStorage.Values.GetMyUserInfo(bMaster).accidx;
                    int serverIdx = NetworkCS.RTAStorage.Values.GetMyUserInfo(bMaster).serverID;

                    NetworkCS.RTAServer.Send_Reconnect(accidx, serverIdx);
                }

                // Logined is set as soon as the socket is up, and both connect coroutines treat it
                // as success.
                state = RTAState.Logined;
            }
            else
            {
                // This path reads ex.Message, so a failed result must carry an exception.
                Debug.Log(string.Format("[RTA] connect fail as {0}", ex.Message));
                state = RTAState.Disconnected;
                theReceiver.notifyDisconnected();
            }
        }
        catch (System.Exception internalEx)
        {
            Debug.Log(string.Format("[RTA] resultconnect exception from internal {0}", internalEx.Message));
            state = RTAState.Disconnected;
            throw internalEx;
        }

    }

    /// <summary>
    /// Decodes a received packet. Every packet starts with three 32-bit integers read by
    /// BitConverter in the host's byte order: a version, a value compared with
    /// ProtocolHeader.StartPRTVER, and the packet type. When that second value is at least
    /// StartPRTVER, the whole packet is queued in RTAStorage.NotificationBuf. Otherwise it is an
    /// error form whose fourth integer becomes RTAConnectionResultValue, and in both forms the type
    /// switch below then runs.
    /// </summary>
    public void ProcMessage(ASSOCKDESC sockdesc, int length, byte[] data)
    {
        // Packets that arrive outside Connected, WaitLogined or Logined are logged and dropped.
        switch (state)
        {
            case RTAState.Connected:
            case RTAState.WaitLogined:
            case RTAState.Logined:
                break;
            default:
                Debug.Log(string.Format("[RTA] recv {0} BUT state ERRPR {1}", length, state));
                return;
        }
        // check global
        if (theSockdesc == null)
        {
            return;
        }

        // Layout, for example: bytes 0-3 are the version, 4-7 the compared value and 8-11 the
        // type; in the error form, 12-15 hold the error code.
        int idx = 0;
        int ver = BitConverter.ToInt32(data, idx);
        idx += 4;
        int tmp = BitConverter.ToInt32(data, idx);
        idx += 4;
        int packetfirst = BitConverter.ToInt32(data, idx);
        idx += 4;

        // The queued copy is read later through GetUseUINotificationBuf or
        // GetUseInGameNotificationBuf; response types with a normal header are both queued and
        // handled in the switch.
        if (tmp >= ProtocolHeader.StartPRTVER)
        {
            //primary. goes ui thread.
            RealTimeArenaProtocolData packet = new RealTimeArenaProtocolData();

            packet.type = (RTArenaPacketType)packetfirst;
            // SetData receives the full buffer from offset 0, header included.
            packet.SetData(data, 0, length);
            NetworkCS.RTAStorage.NotificationBuf.Enqueue(packet);
        }


        else
        {
            // An error-form reply also ends any progress wait.
            bHideProgress = true;

            int errorCode = BitConverter.ToInt32(data, idx);
            idx += 4;

            // Normal packets do not reset this, so the zero checks below see whatever code was
            // stored last until CheckRTAConnectionNetworkError clears it.
            RTAConnectionResultValue = errorCode;

            Debug.LogWarning("[RealTimeArenaConnection] Packet : " + (RTArenaPacketType)packetfirst
               + ", ErrorCode : " + RTAConnectionResultValue
               + " -> " + (ServerCommon.ErrorCode)RTAConnectionResultValue);

        }
        // Reset to 0 so each DeserializeFromBytes call parses from the start of the buffer, header
        // included.
        idx = 0;
        switch ((RTArenaPacketType)packetfirst)
        {
            // CommonResponse needs nothing beyond the queueing or error handling above.
            case RTArenaPacketType.CommonResponse:
                break;
            // Each response case follows one pattern: deserialize and pass the reply to the
            // receiver only when the stored code is 0, but set the matching flag in
            // RTAStorage.Values either way, so the flag marks that a reply arrived whether or not
            // it succeeded.
            case RTArenaPacketType.EnterRoomResponse:
                {
                    if (RTAConnectionResultValue == 0)
                    {
                        EnterRoomResponse notify = new EnterRoomResponse();
                        notify.DeserializeFromBytes(data, idx, length);

                        theReceiver.responseEnterRoom(notify);
                    }

                    NetworkCS.RTAStorage.Values.bEnterRoomResponse = true;
                }
                break;
            case RTArenaPacketType.ReadyHeroSelectResponse:
                {
                    if (RTAConnectionResultValue == 0)
                    {
                        ReadyHeroSelectResponse notify = new ReadyHeroSelectResponse();
                        notify.DeserializeFromBytes(data, idx, length);

                        theReceiver.responseReadyHeroSelect(notify);
                    }

                    NetworkCS.RTAStorage.Values.bReadyHeroSelectResponse = true;
                }
                break;
            case RTArenaPacketType.HeroSelectResponse:
                {
                    if (RTAConnectionResultValue == 0)
                    {
                        HeroSelectResponse notify = new HeroSelectResponse();
                        notify.DeserializeFromBytes(data, idx, length);

                        theReceiver.responseHeroSelect(notify);
                    }

                    NetworkCS.RTAStorage.Values.bHeroSelectResponse = true;
                }
                break;
            case RTArenaPacketType.HeroBanResponse:
                {
                    if (RTAConnectionResultValue == 0)
                    {
                        HeroBanResponse notify = new HeroBanResponse();
                        notify.DeserializeFromBytes(data, idx, length);

                        theReceiver.responseHeroBan(notify);
                    }

                    NetworkCS.RTAStorage.Values.bHeroBanResponse = true;
                }
                break;
            case RTArenaPacketType.SyncSelectBanDataResponse:
                {
                    if (RTAConnectionResultValue == 0)
                    {
                        SyncSelectBanDataResponse notify = new SyncSelectBanDataResponse();
                        notify.DeserializeFromBytes(data, idx, length);

                        theReceiver.responseSyncSelectBanData(notify);
                    }

                    NetworkCS.RTAStorage.Values.bSyncSelectBanDataResponse = true;
                }
                break;
            // This response also drives the state: success sets Logined and a stored error code
            // sets FailedConnect. If deserialization or the receiver throws, the state becomes
            // FailedConnect and bReadyCombatResponse is not set.
            case RTArenaPacketType.ReadyCombatResponse:
                {
                    try
                    {
                        if (RTAConnectionResultValue == 0)
                        {
                            ReadyCombatResponse notify = new ReadyCombatResponse();
                            notify.DeserializeFromBytes(data, idx, length);

                            theReceiver.responseReadyCombat(notify);

                            state = RTAState.Logined;
                        }
                        else
                        {
                            state = RTAState.FailedConnect;
                        }

                        NetworkCS.RTAStorage.Values.bReadyCombatResponse = true;
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ex : " + ex);
                        state = RTAState.FailedConnect;
                    }
                }
                break;
            // A successful reconnect reply starts ping checking, which arms the ping timeout in
            // Update.
            case RTArenaPacketType.ReConnectResponse:
                {
                    if (RTAConnectionResultValue == 0)
                    {
                        ReConnectResponse notify = new ReConnectResponse();
                        notify.DeserializeFromBytes(data, idx, length);

                        theReceiver.responseInGameReconnect(notify);
                        StartCheckPing();
                    }

                    NetworkCS.RTAStorage.Values.bReconnectResponse = true;
                }
                break;
            case RTArenaPacketType.SpecialSkillResponse:
                {
                    if (RTAConnectionResultValue == 0)
                    {
                        SpecialSkillResponse notify = new SpecialSkillResponse();
                        notify.DeserializeFromBytes(data, idx, length);

                        theReceiver.responseSpecialSkill(notify);
                    }

                    NetworkCS.RTAStorage.Values.bSpecialSkillResponse = true;
                }
                break;
            // A ping reply only resets the no-reply timer; with a normal header it was also queued
            // to NotificationBuf above.
            case RTArenaPacketType.CheckPing:
                fCheckPingSpendTime = 0.0f;
                break;
        }
    }

    /// <summary>
    /// Acts only when the released socket is the one this instance holds, matched by managedID. In
    /// that case the state becomes Disconnected, the socket reference is cleared and the receiver
    /// gets notifyDisconnected.
    /// </summary>
    public void ProcReleaseSocket(ASSOCKDESC sockdesc)
    {
        Debug.LogError("ReleaseSocket - Morgan");

        if (sockdesc.managedID == theSockdesc.managedID)
        {
            Debug.LogWarning("sockdesc.managedID == theSockdesc.managedID");

            state = RTAState.Disconnected;
            theSockdesc = null;
            theReceiver.notifyDisconnected();
        }
    }

    /// <summary>
    /// Coroutine for a fresh match connection. It points NetworkCS.RTAServer at the singleton if
    /// unset, re-initialises it, discards queued notifications and stored values, shows progress
    /// and calls LogIn, then polls STATE each frame. On failure it shows any stored error, runs
    /// errordlg and calls DisconnectState; on reaching Logined it waits one more frame, clears the
    /// network-loss flag, hides progress and runs okdlg.
    /// </summary>
    public IEnumerator ConnectRTAServer(RealTimeArenaRoomDesc _roomDesc, delegatePopupMessage okdlg, delegatePopupMessage errordlg = null)
    {
        if (NetworkCS.RTAServer == null)
        {
            NetworkCS.RTAServer = instance;
        }

        Debug.LogError("ConnectRTA Server");
        NetworkCS.RTAServer.RTAInstance();
        // Replacing Values here drops the previous match's responses and user info.
        NetworkCS.RTAServer.ClearAllRTAStorage();
        ActiveProgress();
        bool bLogIn = NetworkCS.RTAServer.LogIn(_roomDesc.roomno, _roomDesc.ip, _roomDesc.port);

        bool bFailed = false;
        bConnecting = false;
        // Polls one frame at a time until Logined. It stops early when the connect request was not
        // posted, on Disconnected, or on FailedConnect with a nonzero error code; there is no
        // timeout in this method.
        while (NetworkCS.RTAServer.STATE != RealTimeArenaConnection.RTAState.Logined)
        {
            // A LogIn that could not post (bLogIn false) enters this branch on the first pass.
            if ((NetworkCS.RTAServer.STATE == RealTimeArenaConnection.RTAState.FailedConnect && RTAConnectionResultValue != 0)
                || bLogIn == false
                || NetworkCS.RTAServer.STATE == RealTimeArenaConnection.RTAState.Disconnected)
            {
                // Shows the server error popup only when an error code is stored; the return value
                // is not used here.
                CheckRTAConnectionNetworkError();
                if (errordlg != null)
                    errordlg();
                Debug.LogError("ConnectRTAServer Connect Fail - Morgan");
                DisconnectState();
                bFailed = true;
                break;
            }
            yield return null;
        }

        // bConnecting was cleared before the loop, so this block runs unless another coroutine set
        // it in the meantime; bFailed keeps okdlg from running after a failure.
        if (bConnecting == false)
        {
            bConnecting = true;

            if (bFailed == false)
            {
                // One extra frame passes before the success path runs.
                yield return null;

                ManagerCS.instance.bRTADisconnectToNetwork = false;
                bHideProgress = true;
                if (okdlg != null)
                    okdlg();
            }
        }
    }

    /// <summary>
    /// Coroutine for reconnecting to the same room. Unlike ConnectRTAServer, it clears only
    /// NotificationBuf, keeps RTAStorage.Values, and gives up after NetworkWaitTime seconds. A
    /// LogIn that cannot post, a FailedConnect with a stored code, and a timeout each end in
    /// DisconnectState; the first and last also show a retry-or-lobby popup.
    /// </summary>
    public IEnumerator ReConnectRTAServer(RealTimeArenaRoomDesc _roomDesc, delegatePopupMessage okdlg, delegatePopupMessage errordlg = null)
    {
        if (NetworkCS.RTAServer == null)
        {
            NetworkCS.RTAServer = instance;
        }

        Debug.LogError("ReConnectRTA Server");
        NetworkCS.RTAServer.RTAInstance();
        // Notifications left over from the lost session are discarded before logging in again.
        if (NetworkCS.RTAStorage.NotificationBuf != null)
        {
            NetworkCS.RTAStorage.NotificationBuf.Clear();
        }

        ActiveProgress();
        if (NetworkCS.RTAServer.LogIn(_roomDesc.roomno, _roomDesc.ip, _roomDesc.port) == true)
        {
            bool bFailed = false;
            bConnecting = false;
            bTimeOut = false;
            fTimer = 0.0f;

            // Unlike in ConnectRTAServer, a Disconnected state does not end this loop; only
            // FailedConnect with a stored code or the timeout does. For example, with
            // NetworkWaitTime 10 at 60 frames per second, about 600 frames pass before it gives
            // up.
            while (NetworkCS.RTAServer.STATE != RealTimeArenaConnection.RTAState.Logined)
            {
                if (NetworkCS.RTAServer.STATE == RealTimeArenaConnection.RTAState.FailedConnect && RTAConnectionResultValue != 0)
                {
                    CheckRTAConnectionNetworkError();
                    if (errordlg != null)
                        errordlg();
                    Debug.LogError("ReConnectRTAServer Connect Fail - Morgan");
                    DisconnectState();
                    bFailed = true;
                    break;
                }

                // fTimer is reset before the loop, so only this attempt counts toward the timeout.
                fTimer += Time.deltaTime;
                if (fTimer >= ManagerCS.NetworkWaitTime)
                {
                    bTimeOut = true;
                    bFailed = true;
                    break;
                }

                yield return null;
            }

            // The loop exits once Logined is reached, a failure occurs or the wait times out.
            if (bTimeOut)
            {
                // The timeout uses the same popup text as Update's progress timeout, with the same
                // retry-or-lobby buttons.
                ManagerCS.instance.bRTADisconnectToNetwork = true;
                bHideProgress = true;
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 444), NetworkCS.instance.ReConnectRTAServer, () =>
                {
                    GoLobby();
                });
                Debug.LogError("ReConnectRTAServer Time Out - Morgan");
                DisconnectState();
            }

            if (bConnecting == false)
            {
                bConnecting = true;

                if (bFailed == false)
                {
                    yield return null;

                    ManagerCS.instance.bRTADisconnectToNetwork = false;
                    bHideProgress = true;
                    if (okdlg != null)
                        okdlg();
                }
            }
        }
        else
        {
            // LogIn returned false, so no connect was posted; the popup offers another retry or
            // the lobby.
            ManagerCS.instance.bRTADisconnectToNetwork = true;
            bHideProgress = true;
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 434), NetworkCS.instance.ReConnectRTAServer, () =>
            {
                GoLobby();
            });
            Debug.LogError("ReConnectRTAServer Connect Fail 2 - Morgan");
            DisconnectState();
        }
    }

    /// <summary>
    /// Arms ping checking in Update with both timers at zero, so the first ping goes out one tick
    /// interval later and the timeout counts from now.
    /// </summary>
    public void StartCheckPing()
    {
        Debug.LogError("StartCheckPing - Morgan");
        bCheckPingStart = true;
        fCheckPingTickTime = 0.0f;
        fCheckPingSpendTime = 0.0f;
    }

    /// <summary>
    /// Stops pinging and clears the no-reply timer; the tick timer is left for StartCheckPing to
    /// reset.
    /// </summary>
    public void EndCheckPing()
    {
        Debug.LogError("EndCheckPing - Morgan");
        bCheckPingStart = false;
        fCheckPingSpendTime = 0;
    }

    /// <summary>
    /// Returns true when no error code is stored. Otherwise it shows an OK popup with the table
    /// message for the code, passing okdlg to that popup, then clears the code to 0 and returns
    /// false, so each code is shown once.
    /// </summary>
    public static bool CheckRTAConnectionNetworkError(delegatePopupMessage okdlg = null)
    {
        bool bErrorCheck = false;

        if (RTAConnectionResultValue == 0)
        {
            bErrorCheck = true;
        }
        else
        {
            ErrorCode err = (ErrorCode)RTAConnectionResultValue;
            PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(RTAConnectionResultValue),okdlg);
            RTAConnectionResultValue = 0;
        }
        return bErrorCheck;
    }

    /// <summary>
    /// Static reset of the shared flags: it lets DisconnectState and TryReconnect act again, turns
    /// off reconnect mode and sets the arena game type.
    /// </summary>
    public static void ResetRTAConnectionData()
    {
        bConnectFailError = false;
        NetworkCS.bRTAReconnect = false;
        ManagerCS.instance.GameType = GAME_TYPE.REALTIME_ARENA_GAME_TYPE;
    }

    /// <summary>
    /// Empties pending notifications and replaces the stored values with a new
    /// RealTimeArenaStorageValues, discarding every response flag and stored response.
    /// </summary>
    public void ClearAllRTAStorage()
    {
        if (NetworkCS.RTAStorage.NotificationBuf != null)
        {
            NetworkCS.RTAStorage.NotificationBuf.Clear();
        }

        NetworkCS.RTAStorage.Values = new RealTimeArenaStorageValues();
    }

    /// <summary>
    /// Shows the loading overlay and starts the Update timeout clock only when no hide request is
    /// pending; while a hide request is pending, the overlay stays off.
    /// </summary>
    public void ActiveProgress()
    {
        if (bHideProgress == false)
        {
            bActiveProgress = true;
            NetworkCS.instance.LoadProgress.SetActive(true);
            ConnectTime = Time.time;
        }
    }

    /// <summary>
    /// Leaves the arena flow: it turns off reconnect mode, clears popups, destroys the connection
    /// object found by name and restores the arena game type. With an RTAManager in the scene it
    /// selects the lobby button there; otherwise, if the UIController is in hero select, that
    /// screen exits the room.
    /// </summary>
    void GoLobby()
    {
        NetworkCS.bRTAReconnect = false;

        if (GameObject.Find("RTAManager") != null)
        {
            PopupManager.instance.RemoveAllPops();
            if (GameObject.Find("RealTimeArenaConnection") != null)
                Destroy(GameObject.Find("RealTimeArenaConnection"));
            ManagerCS.instance.GameType = GAME_TYPE.REALTIME_ARENA_GAME_TYPE;
            GameObject.Find("RTAManager").GetComponent<RealTimeArenaManager>().SelectLobbyBtn();
        }
        else
        {
            PopupManager.instance.RemoveAllPops();
            if (GameObject.Find("RealTimeArenaConnection") != null)
                Destroy(GameObject.Find("RealTimeArenaConnection"));
            ManagerCS.instance.GameType = GAME_TYPE.REALTIME_ARENA_GAME_TYPE;
            UIController selectScene = GameObject.Find("UIObject").GetComponent<UIController>();

            if (selectScene.State == UIState.RealTimeArenaHeroSelect)
            {
                selectScene.CurStateObject.GetComponent<RealTimeArenaHeroSelect>().ExitRoom();
            }
        }
    }

    /// <summary>
    /// Lobby-phase requests take the room number from the room descriptor in ManagerCS; this one
    /// also carries the account ctoken, language, nickname, server index and master flag.
    /// </summary>
    public void EnterRealTimeArenaRoom()
    {
        EnterRoomRequest MakePacket = new EnterRoomRequest();

        MakePacket.ctoken = NetworkCS.UserAccount.ctoken;
        MakePacket.countryCode = ApplicationData.ClientLanguage;
        MakePacket.nickname = NetworkCS.UserNickName;
        MakePacket.serverID = ApplicationData.loginIndex;
        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;
        MakePacket.bRoomMaster = ManagerCS.instance.GetRealTimeArenaRoomDesc().bMaster;

        MakeSendPacket((int)RTArenaPacketType.EnterRoomRequest, MakePacket);
    }

    public void ExitRealTimeArenaRoom()
    {
        BackOutRequest MakePacket = new BackOutRequest();

        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;

        MakeSendPacket((int)RTArenaPacketType.BackOutRequest, MakePacket);     
    }

    public void ReadyHeroSelect()
    {
        ReadyHeroSelectRequest MakePacket = new ReadyHeroSelectRequest();

        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;

        MakeSendPacket((int)RTArenaPacketType.ReadyHeroSelectRequest, MakePacket);
    }

    /// <summary>
    /// _manidx is sent as hero_manidx with the descriptor's room number.
    /// </summary>
    public void SelectHero(long _manidx)
    {
        HeroSelectRequest MakePacket = new HeroSelectRequest();

        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;
        MakePacket.hero_manidx = _manidx;

        MakeSendPacket((int)RTArenaPacketType.HeroSelectRequest, MakePacket);
    }

    /// <summary>
    /// _slot is sent as the ban slot unchanged.
    /// </summary>
    public void BanHero(int _slot)
    {
        HeroBanRequest MakePacket = new HeroBanRequest();

        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;
        MakePacket.slot = _slot;

        MakeSendPacket((int)RTArenaPacketType.HeroBanRequest, MakePacket);
    }

    public void SyncSelectBanData()
    {
        SyncSelectBanDataRequest MakePacket = new SyncSelectBanDataRequest();

        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;

        MakeSendPacket((int)RTArenaPacketType.SyncSelectBanDataRequest, MakePacket);
        Debug.LogError("Send SyncSelectBanData - Morgan"); 
    }

    /// <summary>
    /// Like EnterRealTimeArenaRoom, this sends the account ctoken along with the room number.
    /// </summary>
    public void ReadyCombat()
    {
        ReadyCombatRequest MakePacket = new ReadyCombatRequest();

        MakePacket.ctoken = NetworkCS.UserAccount.ctoken;
        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;

        MakeSendPacket((int)RTArenaPacketType.ReadyCombatRequest, MakePacket);
    }

    #region Notification From Server Data
    /// <summary>
    /// Dequeues the oldest queued notification, or returns null when the queue is empty. It shares
    /// one queue with GetUseInGameNotificationBuf, so whichever reads first consumes the item; this
    /// variant also logs every type except CheckPing.
    /// </summary>
    public RealTimeArenaProtocolData GetUseUINotificationBuf()
    {
        if (NetworkCS.RTAStorage.NotificationBuf.Count > 0)
        {
            RealTimeArenaProtocolData data = NetworkCS.RTAStorage.NotificationBuf.Dequeue();

            if(data.type != RTArenaPacketType.CheckPing)
            {
                Debug.LogError("Notification : " + data.type);
            }
            
            return data;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Same dequeue as GetUseUINotificationBuf, without the logging.
    /// </summary>
    public RealTimeArenaProtocolData GetUseInGameNotificationBuf()
    {
        if (NetworkCS.RTAStorage.NotificationBuf.Count > 0)
        {
            RealTimeArenaProtocolData data = NetworkCS.RTAStorage.NotificationBuf.Dequeue();
            return data;
        }
        else
        {
            return null;
        }
    }

    //Notification count 검사용 함수
    public int GetNotificationBufCount()
    {
        // The count includes CheckPing replies, which are queued like any packet with a normal
        // header.
        return NetworkCS.RTAStorage.NotificationBuf.Count;
    }
    #endregion

    #region Send Packet In Game
    /// <summary>
    /// In-game sends take the room number from the StartCombatNotification stored in
    /// RTAStorage.Values rather than from the room descriptor, so they rely on that notification
    /// being stored for the current match.
    /// </summary>
    public void MoveForward(int cu_id, Vector3 curPos, Vector3 destPos, float speed)
    {
        MoveForward MakePacket = new MoveForward();
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        // The existing Position3D fields are set in place; UsingSkill builds new ones instead.
        MakePacket.curPos.Set(curPos.x, curPos.y, curPos.z);
        MakePacket.destPos.Set(destPos.x, destPos.y, destPos.z);
        MakePacket.speedScalar = speed;
        MakePacket.cu_id = cu_id;

        MakeSendPacket((int)RTArenaPacketType.MoveForward, MakePacket);
    }

    public void MoveStop(int cu_id, Vector3 curPos, Vector3 dirPos)
    {
        MoveStop MakePacket = new MoveStop();
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.cu_id = cu_id;
        MakePacket.curPos.Set(curPos.x, curPos.y, curPos.z);
        MakePacket.dirPos.Set(dirPos.x, dirPos.y, dirPos.z);
        MakeSendPacket((int)RTArenaPacketType.MoveStop, MakePacket);
    }

    public void UpdatePosition(int cu_id, Vector3 curPos, Vector3 destPos, float speed)
    {
        UpdatePosition MakePacket = new UpdatePosition();
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.curPos.Set(curPos.x, curPos.y, curPos.z);
        MakePacket.destPos.Set(destPos.x, destPos.y, destPos.z);
        MakePacket.speedScalar = speed;
        MakePacket.cu_id = cu_id;

        MakeSendPacket((int)RTArenaPacketType.UpdatePosition, MakePacket);
    }

    public void InGameLoadComplete(RealTimeArenaUserIdxInfo _UserInfo)
    {
        LoadComplete MakePacket = new LoadComplete();
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.completeUser = _UserInfo;

        MakeSendPacket((int)RTArenaPacketType.LoadComplete, MakePacket);
    }

    /// <summary>
    /// Optional arguments get defaults: a null _UserInfo is replaced by an empty
    /// RealTimeArenaUserIdxInfo, and activeskills, when given, are appended in order to intList.
    /// </summary>
    public void UsingSkill(int cu_id, Vector3 _curPos, Vector3 _dirPos, int actType, int skillNo, List<int> activeskills = null, int target_cu_Id = 0, RealTimeArenaUserIdxInfo _UserInfo = null, bool bSuccess = true)
    {
        UsingSkill MakePacket = new UsingSkill();

        MakePacket.cu_id = cu_id;
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.curPos = new Position3D( _curPos.x, _curPos.y, _curPos.z );
        MakePacket.dirPos = new Position3D( _dirPos.x, _dirPos.y, _dirPos.z );
        MakePacket.actType = actType;
        MakePacket.skillNo = skillNo;
        MakePacket.target_cuid = target_cu_Id;
        MakePacket.user = _UserInfo;
        MakePacket.bRateSuccess = bSuccess;

        if (MakePacket.user == null)
        {
            MakePacket.user = new RealTimeArenaUserIdxInfo();
        }

        if (activeskills != null)
        {
            for (int i = 0; i < activeskills.Count; i++)
            {
                MakePacket.intList.Add(activeskills[i]);
            }
        }

        MakeSendPacket((int)RTArenaPacketType.UsingSkill, MakePacket);
    }

    /// <summary>
    /// damage_type goes into the packet as the enum itself, whereas DamageEffectSetting converts
    /// its enums to int.
    /// </summary>
    public void DamageTextSetting(int target_cu_id, int damage, DamageType damage_type, int skillNo)
    {
        Damage MakePacket = new Damage();
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.skillNo = skillNo;
        MakePacket.target_cu_id = target_cu_id;
        MakePacket.damage = damage;
        MakePacket.damageType = damage_type;

        MakeSendPacket((int)RTArenaPacketType.Damage, MakePacket);
    }

    /// <summary>
    /// Both enums are sent as ints, and giver_cu_id stays 0 unless a giver is passed.
    /// </summary>
    public void DamageEffectSetting(int target_cu_id, string loadedPrefabName, EFFECT_ROOT_TYPE effectPositionType, bool bCreate = true, 
        AWAKENING_SKILL_TYPE awakenType = AWAKENING_SKILL_TYPE.NONE_TYPE, int  passiveCount = 0, int buffType = 0, int giver_cu_id = 0)
    {
        DamageEffect MakePacket = new DamageEffect();
        MakePacket.target_cu_id = target_cu_id;
        MakePacket.giver_cu_id = giver_cu_id; 
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.loadedPrefabName = loadedPrefabName;
        MakePacket.effectPositionType = (int)effectPositionType;
        MakePacket.bCreate = bCreate;
        MakePacket.AwakenigSkillType = (int)awakenType;
        MakePacket.PassiveCount = passiveCount;
        MakePacket.BuffType = buffType;

        MakeSendPacket((int)RTArenaPacketType.DamageEffect, MakePacket);
    }

    public void Send_HeroTag(int in_cuid, int out_cuid)
    {
        HeroTag MakePacket = new HeroTag();
        MakePacket.in_cuid = in_cuid;
        MakePacket.out_cuid = out_cuid;
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;

        MakeSendPacket((int)RTArenaPacketType.HeroTag, MakePacket);
    }

    public void Send_EndResult(RealTimeArenaUserIdxInfo _UserInfo)
    {
        CombatResult MakePacket = new CombatResult();
        MakePacket.userInfo = _UserInfo;
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;

        MakeSendPacket((int)RTArenaPacketType.CombatResult, MakePacket);
    }

    public void Send_AnimationState(int cu_Id, int animation_State)
    {
        HeroAniState MakePacket = new HeroAniState();
        MakePacket.target_cu_id = cu_Id;
        MakePacket.animationState = animation_State;
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;

        MakeSendPacket((int)RTArenaPacketType.HeroAniState, MakePacket);
    }

    public void Send_TimeScale( float timeScale )
    {
        TimeScale MakePacket = new TimeScale();
        MakePacket.value = timeScale;
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;

        MakeSendPacket((int)RTArenaPacketType.TimeScale, MakePacket);
    }

    public void Send_TimeSync(int _InGameRemainTime, int _TagWaitRemainTime)
    {
        TimeSync MakePacket = new TimeSync();
        MakePacket.InGameRemainTime = _InGameRemainTime;
        MakePacket.TagWaitRemainTime = _TagWaitRemainTime;
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;

        MakeSendPacket((int)RTArenaPacketType.TimeSync, MakePacket);
    }

    /// <summary>
    /// The pause length is fixed at 10 in maxPauseTimeSec; the caller supplies only the pausing
    /// user.
    /// </summary>
    public void Send_HeroTagPause(RealTimeArenaUserIdxInfo _UserInfo)
    {
        CombatPause MakePacket = new CombatPause();

        MakePacket.pauseUser = _UserInfo;
        MakePacket.maxPauseTimeSec = 10;
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;

        MakeSendPacket((int)RTArenaPacketType.CombatPause, MakePacket);
    }

    /// <summary>
    /// Update calls this each tick while ping checking runs. It uses the room descriptor's number,
    /// so it does not depend on StartCombatNotification.
    /// </summary>
    public void Send_CheckPing()
    {
        CheckPing MakePacket = new CheckPing();
        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;

        MakeSendPacket((int)RTArenaPacketType.CheckPing, MakePacket);
    }

    /// <summary>
    /// ProcConnectingResult sends this in reconnect mode right after storing the socket; the room
    /// number comes from the room descriptor, as in Send_CheckPing.
    /// </summary>
    public void Send_Reconnect(long _accidx, int _serverIdx)
    {
        ReConnectRequest MakePacket = new ReConnectRequest();
        MakePacket.reConnectUser.accidx = _accidx;
        MakePacket.reConnectUser.serverID = _serverIdx;
        MakePacket.roomNo = ManagerCS.instance.GetRealTimeArenaRoomDesc().roomno;

        MakeSendPacket((int)RTArenaPacketType.ReConnectRequest, MakePacket);

        Debug.LogError("Send_Reconnect - Morgan");
    }

    /// <summary>
    /// The list is placed in the packet by reference, not copied.
    /// </summary>
    public void Send_SyncCombatData(List< RealTimeArenaCombatSyncInfo > combatHeroList)
    {
        SyncCombatData MakePacket = new SyncCombatData();
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.combatHeroList = combatHeroList;

        MakeSendPacket((int)RTArenaPacketType.SyncCombatData, MakePacket);
    }

    public void Send_SpecialSkill( int skillIdx )
    {
        SpecialSkillRequest MakePacket = new SpecialSkillRequest();
        MakePacket.roomNo = NetworkCS.RTAStorage.Values.StartCombatNotification.roomNo;
        MakePacket.specialSkillIdx = skillIdx;

        MakeSendPacket((int)RTArenaPacketType.SpecialSkillRequest, MakePacket);
    }
    #endregion

    public void notifyRegisterSocket(ASSOCKDESC sockdesc, string addressinfo)
    {
        // regist socket.
    }

    /// <summary>
    /// Only queues a disconnect event carrying the socket, so the release is handled later in
    /// Update's drain.
    /// </summary>
    public void notifyReleaseSocket(ASSOCKDESC sockdesc, int ercode)
    {
        // release socket.

        RealTimeArenaDisconnectEvent evt = new RealTimeArenaDisconnectEvent();
        evt.processor = this;
        evt.sockdesc = sockdesc;
        lock (cmdlist)
        {
            this.cmdlist.Enqueue(evt);
        }
    }

    /// <summary>
    /// Queues the connect outcome with its request id and socket for Update's drain.
    /// </summary>
    public void notifyConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, System.Exception ex)
    {
        // notify connect.
        RealTimeArenaConnectResultEvent evt = new RealTimeArenaConnectResultEvent();
        evt.processor = this;
        evt.bSuccess = bSuccess;
        evt.ex = ex;
        evt.requestID = requestID;
        evt.sockdesc = sockdesc;
        lock (cmdlist)
        {
            this.cmdlist.Enqueue(evt);
        }
    }

    /// <summary>
    /// The copy holds exactly length bytes, so later handling sees only this message's bytes.
    /// </summary>
    public void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data)
    {
        // 패킷 새로 복사하여 처리로 넘김.
        RealTimeArenaRecvMsgEvent evt = new RealTimeArenaRecvMsgEvent();
        evt.processor = this;
        evt.data = new byte[length];
        Array.Copy(data, evt.data, length);
        evt.sockdesc = sockdesc;
        evt.length = length;
        lock (cmdlist)
        {
            this.cmdlist.Enqueue(evt);
        }
    }

    public void writeString(string msg)
    {
    }
}
