/*
 * Keeps one client connection to a game server and turns typed requests into encrypted,
 * checksummed packets. Callers go through NetCommand, which either replays a stored reply or sends
 * one. When the socket is not up it first connects in a coroutine, and every send is recorded in
 * the static packetList. The socket library calls back through the INetworkReceiver methods:
 * notifyConnectingResult sets the state to Connected or Disconnected, and notifyMessage matches a
 * reply to its pending request, checks the checksum, decrypts the body and passes it to
 * NetworkReciveCalc. Update sends a keep-alive or reconnects on a timer that any outstanding send
 * pauses.
 */
using System;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MyServerLibCP4;
using Newtonsoft.Json;
using Loader = SC_LogicLeaderServer.LLCSocket;

/// <summary>
/// Unity component that acts as the socket library's receiver; ASIOManager gets this instance in
/// Init and calls the notify* methods on it.
/// </summary>
public class NetworkConnection : MonoBehaviour, INetworkReceiver
{
    private const     string connection_name = "NetworkConnection";
    /// <summary>
    /// Life cycle: None or Disconnected, then WaitConnect while connectSocket is pending, then
    /// Connected or Disconnected once notifyConnectingResult runs.
    /// </summary>
    public enum NetState
    {
        None,
        WaitConnect,
        Connected,
        Disconnected,
    }
    private static NetworkConnection s_Instance;

    /// <summary>
    /// Lazy singleton. An existing scene object is used if one is found, but Init only runs on an
    /// object this getter creates, so a component placed in a scene has no netServer until
    /// something calls Init or RebootNetServer.
    /// </summary>
    public static NetworkConnection instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(NetworkConnection)) as NetworkConnection;
            }

            if (s_Instance == null)
            {
                GameObject obj = new GameObject("NetworkConnection");
                s_Instance = obj.AddComponent(typeof(NetworkConnection)) as NetworkConnection;
                s_Instance.Init();
                DontDestroyOnLoad(obj);
            }
            return s_Instance;
        }
    }

    // thwt client connection state
    public NetState CurrentState = NetState.None;
    /// <summary>
    /// Read-only view of CurrentState; the switches and checks in this class read it, while writes
    /// go to CurrentState directly.
    /// </summary>
    public NetState state { get { return CurrentState; } }

    // ip and port
    protected string 	serverIP;
    protected int 		serverPort;

    protected ASIOManager  netServer;
    protected ASSOCKDESC   netSocket;

    /// <summary>
    /// Reused outgoing buffer. MakeSendPacket replaces it on every send, and postingSend is called
    /// right afterwards, so only the latest packet is held.
    /// </summary>
    protected Packet netSendPacket = new Packet();
    /// <summary>
    /// Used as the connect request ID and stamped on every NetPacket. notifyConnectingResult drops
    /// any result whose ID differs from it.
    /// </summary>
    protected int cntReqID = 1;
    private List<Cryption> prtCryptpools = new List<Cryption>();

    /// <summary>
    /// Seconds accumulated from Time.deltaTime since the last heartbeat, successful connect attempt
    /// or matched reply.
    /// </summary>
    private float HeartBeatCheckTimer;
    private float HeartBeatDelayTime = 30; // 30s
    /// <summary>
    /// Set when any command is sent and cleared when a matching reply arrives, so no heartbeat or
    /// reconnect fires while a reply is outstanding.
    /// </summary>
    private bool bHeartBeatStop = false;

    /// <summary>
    /// Each time the timer reaches HeartBeatDelayTime it resets. It then sends KeepAlive if
    /// connected and NetworkCS.bActiveProgress is false, or calls Connect if disconnected. With the
    /// default of 30, a connected idle client pings about every 30 seconds. Any exception in this
    /// pass is swallowed.
    /// </summary>
    private void Update()
    {
        try
        {
            HeartBeatCheckTimer += Time.deltaTime;
            if (HeartBeatCheckTimer >= HeartBeatDelayTime && bHeartBeatStop == false)
            {
                HeartBeatCheckTimer = 0;
                if (state == NetState.Connected && !NetworkCS.bActiveProgress)
                {
                    Debug.LogWarning(" ----- Send NetworkConnecting HeartBeat -----");
                    // The keep-alive also goes through NetCommand_SendPacket, so it sets
                    // bHeartBeatStop itself and pauses further heartbeats until its reply is
                    // matched.
                    NetCommand(ServerCommon.PacketType.KeepAlive_Request, null, HeartBeatNullDelegate);
                }
                else if (state == NetState.Disconnected)
                {
                    Debug.LogWarning(" ----- HeartBeat (Try Connect) -----");
                    Connect();
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Creates the socket manager bound to this receiver and fills the Cryption pool with ten
    /// instances. RebootNetServer calls it again after Close.
    /// </summary>
    private void Init()
    {
        netServer = new ASIOManager(this, connection_name);
        for (int nCntIndex = 0; nCntIndex < 10; nCntIndex++)
        {
            Cryption prtCrypt = new Cryption();
            prtCryptpools.Add(prtCrypt);
        }
    }

    // Close socket
    public void Close()
    {
        try
        {
            // Nothing is done when no socket was ever connected. A return value of 1 from
            // disconnectSocket is treated as a failure and only logged.
            if (null != netSocket && null != netSocket.theSender)
            {
                if (netSocket.theSender.disconnectSocket(netSocket) == 1)
                {
                    Debug.Log(string.Format("[Networks] Socket Close Fail"));
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("[Networks] Socket Close Exception {0}", ex.Message));
        }
    }

    /// <summary>
    /// Resets to a fresh manager and the None state so that the next Connect is allowed. Pending
    /// packetList entries are left untouched.
    /// </summary>
    public void RebootNetServer()
    {
        Close();
        Init();
        CurrentState = NetState.None;
    }
    
    // connect to game server
    public bool Connect()
    {
        // Only None or Disconnected may start a connect. Calling this while waiting fails and
        // leaves the state as it is; calling it while connected forces the state to Disconnected
        // and fails.
        switch (state)
        {
            case NetState.None:
            case NetState.Disconnected:
                {
                    CurrentState = NetState.WaitConnect;
                    try
                    {
                        // Starts an asynchronous connect to NetworkCS's address and port using a
                        // clone of the loader prototype. A nonzero return means the attempt was
                        // not posted. On success the outcome arrives later in
                        // notifyConnectingResult, so returning true only means the attempt
                        // started.
                        if (netServer.connectSocket(cntReqID, Loader.GetLLCPrototype().Clone(), NetworkCS.instance.serverip, NetworkCS.instance.severport) != 0)
                        {
                            CurrentState = NetState.Disconnected;
                            Debug.Log(string.Format("[Networks] connect fail as noneposting"));
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        CurrentState = NetState.Disconnected;
                        Debug.Log(string.Format("[Networks] connect fail as exception : {0}", ex.Message));
                        return false;
                    }
                }
                break;
            case NetState.WaitConnect:
                Debug.Log(string.Format("[Networks] connect fail as stateerror {0}", state));
                return false;
            default:
                CurrentState = NetState.Disconnected;
                Debug.Log(string.Format("[Networks] connect fail as stateerror {0}", state));
                return false;
        }

        Debug.Log(string.Format("[Networks] tryconnect success"));
        // Restarting the heartbeat timer gives the pending connect a full interval before Update
        // may try again.
        HeartBeatCheckTimer = 0;
        return true;
    }

    /// <summary>
    /// Example: with bUseStorage true and a stored entry for the type, the stored result goes into
    /// NetworkCS.ResultValue, and the stored text goes to the receivers (only if the result is 0)
    /// and then to _del, without touching the socket.
    /// </summary>
    public void NetCommand(ServerCommon.PacketType _type, List<object> _param, delegateReceiveMessage _del, bool bUseStorage = false)
    {
         // When a stored reply exists, it is replayed through the same receive path with its stored
         // result and nothing is sent. Storage is filled by NetworkReciveCalc on every reply,
         // including failed ones.
         if (bUseStorage && NetworkStorageCS.IsContainsKey(_type))
         {
             NetworkStorageCS.PacketInfo _info = NetworkStorageCS.GetPacket(_type);
             NetworkCS.ResultValue = _info.result;
             NetworkReciveCalc(_type, _info._data, _info.result, _del);
             return;
         }

        NetCommand_SendPacket(_type, _param, _del);
    }

    /// <summary>
    /// Bookkeeping runs only when NetworkCS is not in the RECONNECT state. The last non-heartbeat
    /// type, parameters and delegate are recorded in NetworkCS, and the ACTIVE_PROGRESS state is
    /// set, with the flag true only for the real-time arena matching check. A keep-alive leaves the
    /// recorded request as it was.
    /// </summary>
    private void NetCommand_SendPacket(ServerCommon.PacketType _type, List<object> _param, delegateReceiveMessage _del)
    {
        bHeartBeatStop = true;
        if (NetworkCS.getReconnectState != ReconnectState.RECONNECT)
        {
            // notifyMessage later reads this flag to decide whether to hide the progress state, so
            // it reflects the most recent send, not the reply being handled.
            NetworkCS.bHeartBeatProtocol = _type == ServerCommon.PacketType.KeepAlive_Request;
            if (!NetworkCS.bHeartBeatProtocol)
            {
                NetworkCS.RecentType = _type;
                NetworkCS.Recentparam = _param;
                NetworkCS.RecentdelegateProc = _del;
                if (_type == ServerCommon.PacketType.RealTimeArena_CheckMatchingRequestParameter)
                {
                    NetworkCS.SetReconnectState(ReconnectState.ACTIVE_PROGRESS, true);
                }
                else
                {
                    NetworkCS.SetReconnectState(ReconnectState.ACTIVE_PROGRESS, false);
                }
            }
        }

        if (state == NetState.Connected)
        {
            // The limit flag must be appended before MakeSendPacket records _param in the
            // NetPacket and serializes it.
            CheckDailyActiveLimitParameter(_type, ref _param);
            MakeSendPacket(_type, _param, _del);
            // A nonzero postingSend result only sets SENDING_FAIL. The NetPacket added to
            // packetList by MakeSendPacket stays there.
            if (netSocket.theSender.postingSend(netSocket, netSendPacket.PacketLen, netSendPacket.Buffer) != 0)
            {
                NetworkCS.SetReconnectErrorState(ReconnectErrorState.SENDING_FAIL);
                Debug.Log(string.Format("[Networks] try send NetCommand fail"));
            }
        }
        else
        {
            StartCoroutine(Retry_Connect(_type, _param, _del));
        }
    }

    /// <summary>
    /// Waits for the connection by polling every 0.5 seconds until Connected, Disconnected, or
    /// ManagerCS.NetworkConnectWaitTime is reached. For example, a wait time of 5 allows at most 10
    /// polls. Connect's return value is ignored, and a refused attempt shows up as the Disconnected
    /// state.
    /// </summary>
    private IEnumerator Retry_Connect(ServerCommon.PacketType _type, List<object> _param, delegateReceiveMessage _del)
    {
        if (state != NetState.Connected)
        {
            Connect();

            float time = 0;
            while (state != NetState.Connected && time < ManagerCS.NetworkConnectWaitTime)
            {
                if (state == NetState.Disconnected)
                {
                    break;
                }
                yield return new WaitForSeconds(0.5f);
                time += 0.5f;
            }
        }

        if (state == NetState.Connected)
        {
            CheckDailyActiveLimitParameter(_type, ref _param);
            MakeSendPacket(_type, _param, _del);
            if (netSocket.theSender.postingSend(netSocket, netSendPacket.PacketLen, netSendPacket.Buffer) != 0)
            {
                NetworkCS.SetReconnectErrorState(ReconnectErrorState.SENDING_FAIL);
                Debug.Log(string.Format("[Networks] try send NetCommand fail"));
                yield break;
            }
        }
        else
        {
            // The request is never recorded in packetList on this path, so no reply can match it
            // later.
            NetworkCS.SetReconnectErrorState(ReconnectErrorState.CONNECTING_FAIL);
        }
    }

    /// <summary>
    /// Static list of sent requests waiting for replies, shared by every instance. notifyMessage
    /// matches and removes entries, and DeleteSendPacket and ClearSendPacket prune it.
    /// </summary>
    public static List<NetPacket> packetList = new List<NetPacket>();

    /// <summary>
    /// Empty callback for keep-alive replies, since the reply only needs to clear the pending entry
    /// and reset the timer.
    /// </summary>
    private void HeartBeatNullDelegate(ref string obj) {  }

    // 일일 이벤트 던전의 재화 구매가 특정값 이상 구매되었는지 확인하도록 공통처리
    private void CheckDailyActiveLimitParameter(ServerCommon.PacketType _pType, ref List<object> _param)
    {
        // For the listed request types, ManagerCS.instance.bDailyActiveLimit is appended as the
        // last parameter. A null list is replaced with a new one. A non-null list is changed in
        // place, so the same list object already stored in NetworkCS.Recentparam also gains the
        // flag.
        switch (_pType)
        {
            case ServerCommon.PacketType.Shop_BuyHeroMaterialRequestParameter:
            case ServerCommon.PacketType.AwakeningEquip_PickRequestParameter:
            case ServerCommon.PacketType.Shop_BuyFragmentRequestParameter:
            case ServerCommon.PacketType.DirectBuySweepTicketRequestParameter:
            case ServerCommon.PacketType.DirectBuyKeyRequestParameter:
            case ServerCommon.PacketType.DirectBuyItemRequestParameter:
            case ServerCommon.PacketType.EvolutionHeroRequestParameter:
            case ServerCommon.PacketType.ReCompositionHeroRequestParameter:
            case ServerCommon.PacketType.GrowthRoom_InitRequestParameter:
            case ServerCommon.PacketType.GrowthRoom_BuyTicketRequestParameter:
            case ServerCommon.PacketType.PassiveSkill_ImbueRequestParameter:
            case ServerCommon.PacketType.ContinueAdventureCombatRequestParameter:
            case ServerCommon.PacketType.TransFormRuneRequestParameter:
            case ServerCommon.PacketType.Rune_ChangeOptionRequestParameter:
            case ServerCommon.PacketType.PersonalVendor_RefreshProductListRequestParameter:
            case ServerCommon.PacketType.LuckyDice_GoGameRequestParameter:
            case ServerCommon.PacketType.Costume_BuyEncPointRequestParameter:
            case ServerCommon.PacketType.WorldArena_RefreshMatchListRequestParameter:
            case ServerCommon.PacketType.WorldArena_StartChallengeRequestParameter:
            case ServerCommon.PacketType.ReadyTowerRushCombatV2RequestParameter:
            case ServerCommon.PacketType.RuneEvolution_RequestParameter:
            case ServerCommon.PacketType.Pet_PassiveSkill_ImbueRequestParameter:
            case ServerCommon.PacketType.Jewel_EvolutionRequestParameter:
            case ServerCommon.PacketType.SuperPassiveSkill_ImbueRequestParameter:
            case ServerCommon.PacketType.AwakeningDungeon_StartRequestParameter:
            case ServerCommon.PacketType.SuperAwakeningDungeon_StartRequestParameter:
            case ServerCommon.PacketType.AwakeningEquip_ChangeEffectRequestParameter:
            case ServerCommon.PacketType.GrowthRoom_SetRequestParameter:
            case ServerCommon.PacketType.GrowthRoom_ForceDoneRequestParameter:
                {
                    if (_param == null)
                        _param = new List<object>();

                    _param.Add(ManagerCS.instance.bDailyActiveLimit);
                }
                break;
        }
    }
    
    /// <summary>
    /// Registers the request in packetList with the socket's managedID and socketDisconnect false,
    /// then builds the wire bytes. The entry is added before any send attempt.
    /// </summary>
    protected void MakeSendPacket(ServerCommon.PacketType _type, List<object> _obj, delegateReceiveMessage _del)
    {
        NetPacket _temp = new NetPacket();
        _temp.requestID = cntReqID;
        _temp.packetType = _type;
        _temp.packetState = PacketState.SEND;
        _temp.param = _obj;
        _temp.socketDisconnect = false;
        _temp.ReceiveDelegate += _del;
        _temp.uID = netSocket.managedID;

        packetList.Add(_temp);
        MakeSendPacket(_type, _obj, _temp);
    }

    private void MakeSendPacket(ServerCommon.PacketType _type, List<object> _obj, NetPacket _pack)
    {
        if (_obj != null)
        {
            // Logs the parameters as JSON before encoding, for every outgoing request.
            Debug.LogWarning(_type + " Make Send Packet param : " + JsonConvert.SerializeObject(_obj));
        }
        else
        {
            Debug.LogWarning(_type + " Make Send Packet Data Null");
        }

        // A new Cryption encrypts this message's body. Its key and IV are sent with the packet,
        // themselves encrypted with NetworkCS.GlobalCryption, so the reader of the packet needs
        // only the global cipher to recover them.
        Cryption newCryption = new Cryption();

        string _json = string.Empty;
        string _result = string.Empty;

        // The receiver's Request_ methods are tried in a fixed order. The first one that returns a
        // non-empty string supplies the JSON body, and if all eight return empty the body is an
        // empty string.
        _result = NetworkCS.receiver.Request_ETC(_pack.packetType, _pack.param);
        if (_result == string.Empty)
        {
            _result = NetworkCS.receiver.Request_Johnny(_pack.packetType, _pack.param);
        }
        if (_result == string.Empty)
        {
            _result = NetworkCS.receiver.Request_Dylan(_pack.packetType, _pack.param);
        }
        if (_result == string.Empty)
        {
            _result = NetworkCS.receiver.Request_Leo(_pack.packetType, _pack.param);
        }
        if (_result == string.Empty)
        {
            _result = NetworkCS.receiver.Request_Syna(_pack.packetType, _pack.param);
        }
        if (_result == string.Empty)
        {
            _result = NetworkCS.receiver.Request_Edgar(_pack.packetType, _pack.param);
        }
        if (_result == string.Empty)
        {
            _result = NetworkCS.receiver.Request_Chase(_pack.packetType, _pack.param);
        }
        if (_result == string.Empty)
        {
            _result = NetworkCS.receiver.Request_Taldalix(_pack.packetType, _pack.param);
        }

        _json = _result;
        
        byte[] main_buffer = Encoding.Default.GetBytes(newCryption.Encrypt(_json));
        // Only the social friend list request gets a buffer sized from the encrypted body plus
        // 4096 bytes. Every other type uses Packet's default size.
        if (_pack.packetType == ServerCommon.PacketType.SaveSocialFriendListRequestParameter)
        {
            netSendPacket = new Packet(main_buffer.Length + 4096);
        }
        else
        {
            netSendPacket = new Packet();
        }
        // Layout: a length slot, the packet type, the encrypted key, the encrypted IV, the
        // encrypted body, and a trailing uint checksum. DisamField and ReceivePacketType read
        // replies in this same order, with a result int after the IV.
        netSendPacket.WriteInt(8);
        netSendPacket.WriteInt((int)_pack.packetType);
        byte[] keybuff = Encoding.Default.GetBytes(NetworkCS.GlobalCryption.Encrypt(newCryption.KeyBase64String));
        byte[] ivbuff = Encoding.Default.GetBytes(NetworkCS.GlobalCryption.Encrypt(newCryption.IVBase64String));
        netSendPacket.WriteBytes(keybuff);
        netSendPacket.WriteBytes(ivbuff);
        netSendPacket.WriteBytes(main_buffer);
        // Overwrites the leading length slot with the current length plus 4, so the total covers
        // the checksum uint that is appended next.
        netSendPacket.SetInt(netSendPacket.PacketLen + 4, 0);
        uint nTot = 0;
        // The checksum is a uint sum computed after the length is fixed, so it covers the final
        // header. ValidChecksum checks replies the same way, summing every byte before the last
        // four.
        netSendPacket.SumBytes(ref nTot);
        netSendPacket.WriteUint(nTot);
    }

    /// <summary>
    /// Scans from the end and removes only the most recently added entry of that type. Older
    /// entries of the same type remain.
    /// </summary>
    public void DeleteSendPacket(ServerCommon.PacketType _type)
    {
        for (int nCntIndex = packetList.Count - 1; nCntIndex >= 0; nCntIndex--)
        {
            if (packetList[nCntIndex].packetType == _type)
            {
                packetList.Remove(packetList[nCntIndex]);
                break;
            }
        }
    }

    public void ClearSendPacket()
    {
        packetList.Clear();
    }

    /// <summary>
    /// IDs that do not match are ignored without a state change. On failure the socket is released
    /// and the state goes to Disconnected so that Connect may run again. An internal exception does
    /// the same, then is rethrown to the caller in the socket library.
    /// </summary>
    public void notifyConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex)
    {
        try
        {
            if (requestID != cntReqID)
            {
                Debug.Log(string.Format("[Networks] resultconnect fail as reqid not match {0} != {1}", requestID, cntReqID));
                return;
            }
            if (bSuccess)
            {
                Debug.Log(string.Format("[Networks] connect success"));

                netSocket = sockdesc;
                CurrentState = NetState.Connected;
            }
            else
            {
                Debug.Log(string.Format("[Networks] connect fail as {0}", ex.Message));

                CurrentState = NetState.Disconnected;
                sockdesc.theSender.disconnectSocket(sockdesc);
            }
        }
        catch (Exception exc)
        {
            Debug.Log(string.Format("[Networks] resultconnect exception from internal {0}", exc.Message));

            CurrentState = NetState.Disconnected;
            sockdesc.theSender.disconnectSocket(sockdesc);
            throw exc;
        }
    }

    public void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data)
    {
        // Data arriving while the client is not connected is dropped and reported as
        // NOTIFYMESSAGE_FAIL. No pending entry is consumed.
        if (CurrentState != NetState.Connected || netSocket == null)
        {
            NetworkCS.SetReconnectErrorState(ReconnectErrorState.NOTIFYMESSAGE_FAIL);

            return;
        }

        // Packet Match 
        bool bPacketMatch = false;
        int matchIndex = 0;
        ServerCommon.PacketType packetType = ReceivePacketType(length, data, 0);
        for (int nIndex = 0; nIndex < (int)packetList.Count; ++nIndex)
        {
            Debug.LogWarning("Client PacketType : [" + packetList[nIndex].packetType + "]");
            Debug.LogWarning("Server PacketType : [" + packetType + "]");
            // A reply's type is its request's type plus one. For example, a reply of type 101
            // matches the first pending entry, in send order, whose type is 100.
            if (packetList[nIndex].packetType == packetType - 1)
            {
                Debug.Log("requestID [" + packetList[nIndex].requestID + "] notifyMessage Success");
                packetList[nIndex].packetState = PacketState.RECEIVE;
                matchIndex = nIndex;
                bPacketMatch = true;
                break;
            }
        }

        //패킷 매치가되면 
        if (bPacketMatch)
        {
            // When the checksum fails, the entry is still removed below, but no result is stored
            // and neither the receivers nor the delegate are called.
            if (ValidChecksum(length, data, 0) == false)
            {
                Debug.Log("Checksum Error");
            }
            else
            {
                Debug.Log("packetList[matchIndex].packetType : " + packetList[matchIndex].packetType);
                ServerCommon.PacketType _type = packetList[matchIndex].packetType;
                string _parse = string.Empty;
                // If the reply's result is nonzero, DisamField returns before decrypting, so
                // _parse stays empty and only the result code reaches NetworkReciveCalc.
                int _result = DisamField(length, data, 0, ref _parse);
                NetworkCS.ResultValue = _result;
                
                if (_parse.Length < 60000) // 60000 byte 까지만 출력
                {
                    Debug.Log("parse data : " + _parse);
                }
                Debug.Log("Result : " + NetworkCS.ResultValue);

                NetworkReciveCalc(_type, _parse, _result, packetList[matchIndex].ReceiveDelegate);
            }
            // A pending entry flagged socketDisconnect closes the socket once its reply is
            // handled.
            if (packetList[matchIndex].socketDisconnect == true)
            {
                sockdesc.theSender.disconnectSocket(sockdesc);
                CurrentState = NetState.Disconnected;
                Debug.Log(string.Format("[Networks] Disconnect"));
            }
            // Removes the pending entry matched above.
            packetList.RemoveAt(matchIndex);
            // A matched reply re-enables the heartbeat and restarts its interval.
            HeartBeatCheckTimer = 0;
            bHeartBeatStop = false;
        }
        else
        {
            // An unmatched reply leaves packetList unchanged and returns before the progress state
            // is cleared.
            NetworkCS.SetReconnectErrorState(ReconnectErrorState.PACKETMATCHERROR);
            Debug.Log("notifyMessage Error");
            return;
        }

        if (!NetworkCS.bHeartBeatProtocol)
        {
            NetworkCS.SetReconnectState(ReconnectState.HIDE_PROGRESS);
        }
    }

    /// <summary>
    /// A negative error code is cast straight to ReconnectErrorState. The socket is released and
    /// the state set to Disconnected only when the managedID matches the current socket, so
    /// releases of older sockets do not affect the live state.
    /// </summary>
    public void notifyReleaseSocket(ASSOCKDESC sockdesc, int errcode)
    {
        Debug.Log("notifyReleaseSocket " + errcode);

        if (errcode < 0)
        {
            NetworkCS.SetReconnectErrorState((ReconnectErrorState)errcode);
        }

        if (netSocket != null && sockdesc.managedID == netSocket.managedID)
        {
            CurrentState = NetState.Disconnected;
            sockdesc.theSender.disconnectSocket(sockdesc);
            Debug.LogError("NetSocket is Null !");
        }
    }

    public void writeString(string msg)
    {
        Debug.Log(msg);
    }

    public void notifyRegisterSocket(ASSOCKDESC sockdesc, string addressinfo)
    {
    }

    /// <summary>
    /// Every reply is stored, including failed ones, so a later NetCommand with bUseStorage replays
    /// it. The eight Receive_ handlers run only for result 0, and the request's delegate runs for
    /// every result, with the text passed by ref.
    /// </summary>
    public void NetworkReciveCalc(ServerCommon.PacketType type, string parse, int result, delegateReceiveMessage dlg)
    {
        NetworkStorageCS.AddStorage(type, parse, result);

        if (result == 0)
        {
            NetworkCS.receiver.Receive_ETC(type, parse);
            NetworkCS.receiver.Receive_Johnny(type, parse);
            NetworkCS.receiver.Receive_Dylan(type, parse);
            NetworkCS.receiver.Receive_Leo(type, parse);
            NetworkCS.receiver.Receive_Syna(type, parse);
            NetworkCS.receiver.Receive_Edgar(type, parse);
            NetworkCS.receiver.Receive_Chase(type, parse);
            NetworkCS.receiver.Receive_Taldalix(type, parse);
        }
        if (dlg != null)
        {
            dlg(ref parse);
        }
    }

    /// <summary>
    /// Requires at least 12 bytes. It sums each byte before the final four into a wrapping UInt32
    /// and compares that sum with the last four bytes read by BitConverter. For example, bytes 1,
    /// 2, 3 followed by the checksum give a sum of 6.
    /// </summary>
    public bool ValidChecksum(int length, byte[] data, int offset)
    {
        if (12 > length)
        {
            Debug.Log("Length : " + length);
            return false;
        }

        UInt32 nTot = 0;
        for (int nCntIndex = offset; nCntIndex < offset + length - 4; nCntIndex++)
        {
            nTot += data[nCntIndex];
        }
        UInt32 nCheck = BitConverter.ToUInt32(data, offset + length - 4);
        if (nTot != nCheck)
        {
            Debug.Log("tot : " + nTot);
            Debug.Log("check : " + nCheck);
            Debug.Log("length : " + length);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Skips the length and type ints, recovers the per-message key and IV with GlobalCryption,
    /// then reads the result. Only when the result is 0 does it decrypt the body into plaint.
    /// Otherwise plaint keeps the caller's value.
    /// </summary>
    public int DisamField(int length, byte[] data, int offset, ref string plaint)
    {
        ReadOnlyPacket head_packet = new ReadOnlyPacket(data, offset, length);
        head_packet.ReadInt();
        head_packet.ReadInt();

        string cryptKey = NetworkCS.GlobalCryption.Decrypt(Encoding.Default.GetString(head_packet.ReadBytes()));
        string cryptIv = NetworkCS.GlobalCryption.Decrypt(Encoding.Default.GetString(head_packet.ReadBytes()));
        int result = head_packet.ReadInt();
        if (result != 0)
        {
            return result;
        }
        string cryptText = Encoding.Default.GetString(head_packet.ReadBytes());
        Cryption prtCrypt = new Cryption(cryptKey, cryptIv);
        plaint = prtCrypt.Decrypt(cryptText);
        return result;
    }

    /// <summary>
    /// Reads the same header but skips the key and IV, returning the remaining bytes as they are,
    /// without decryption, when the result is 0.
    /// </summary>
    public int DisamField(int length, byte[] data, int offset, ref byte[] plaint)
    {
        ReadOnlyPacket head_packet = new ReadOnlyPacket(data, offset, length);
        head_packet.ReadInt();
        head_packet.ReadInt();

        head_packet.ReadBytes();
        head_packet.ReadBytes();
        int result = head_packet.ReadInt();
        if (result != 0)
        {
            return result;
        }

        plaint = head_packet.ReadBytesAll();
        return result;
    }

    /// <summary>
    /// Reads the second int of the header, the position where MakeSendPacket writes the type,
    /// without validating length or checksum.
    /// </summary>
    private ServerCommon.PacketType ReceivePacketType(int length, byte[] data, int offset)
    {
        int packetType = 0;
        ReadOnlyPacket head_packet = new ReadOnlyPacket(data, offset, length);
        head_packet.ReadInt();
        packetType = head_packet.ReadInt();
        return (ServerCommon.PacketType)packetType;
    }
}
