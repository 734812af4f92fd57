/*
 * Keeps one Unity-side TCP connection to a boss-raid room server. It turns game actions into typed
 * request packets and turns incoming bytes into receiver callbacks and shared queues. Socket
 * callbacks only put events into cmdlist under a lock; Update takes at most ten per frame, then
 * runs the keep-alive and progress-indicator timeouts. The state field moves from None through
 * WaitConnect and WaitLogined to Logined once an enter or refresh response succeeds. Every sender
 * stamps the current room index and goes through MakeSendPacket, while ProcMessage splits the
 * header, fills NotificationBuf or CheatingBuf and sends responses on to theReceiver.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Enums;
using ServerCommon.BossRaid;
using ServerCommon.DataTables;
using ServerCommon.RoomContents.BossRaid;
using MyServerLibCP4;
using ServerCommon.RoomContents;
using ProtocolHeader = ServerCommon.RoomContents.ProtocolHeader;
using HitSkillEffects = ServerCommon.RoomContents.BossRaid.HitSkillEffects;

/// <summary>
/// Callbacks through which the connection hands deserialized server responses to game code. Each
/// response method is called only when MoConnectionResultValue is zero at dispatch time.
/// notifyDisconnected is called when a connect attempt fails or when the current socket is
/// released.
/// </summary>
public interface IMOConnectionReceiver
{
	void notifyDisconnected();
	void responseEnterRoomServer (EnterRoomResponse param);
	void responseLeaveRoom (LeaveRoomResponse param);
	void responseReadyCombat (ReadyCombatResponse param);
	void responseStartCombat (StartCombatResponse param);
	void responseRefreshInGame (ServerCommon.RoomContents.BossRaid.InGameProtocol.RefrershInGameResponse param);
	void responseCenemaMovieOnOff(CenemaMovieOnOffResponse param);
	void responseRefreshRoomContext (RefreshRoomContextResponse param);
	void responseChooseAdditoryReward(ServerCommon.RoomContents.BossRaid.Flow.ChooseAdditoryReward_Response param);
	void responseBuySelectedItem(BuySelectedItemResponse param);
	void responseSetAIPlayerCombat(SetAIPlayerResponse param);
	void responseTryAgainPlay(ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Response param);
	void responseCheckTryAgainPlay(ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Response param);
	void responseCancelChooseReward(ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Response param);
}

/// <summary>
/// Serves as both the Unity component that owns the connection and the INetworkReceiver given to
/// ASIOManager. The notify methods at the end only queue events. The Proc methods take the same
/// arguments as those events and do the actual state changes.
/// </summary>
public class MOConnection : MonoBehaviour, INetworkReceiver {

	protected	IMOConnectionReceiver	theReceiver;
	protected	string					server_ip;
    protected	int						server_port;
	protected	ASIOManager				netserver;
    protected	ASSOCKDESC				theSockdesc;
	/// <summary>
	/// Request id passed to connectSocket and checked again in ProcConnectingResult. A connect
	/// result that carries any other id is logged and ignored. It starts at 1 and nothing in this
	/// class changes it.
	/// </summary>
	private		int						cntReqID = 1;
	protected	Packet					theSendPacket = new Packet ();
	protected	bool					bSending = false;
	protected	int						sentCnt = 0;
	/// <summary>
	/// Each Init call adds ten new Cryption objects to this list. Calling Init again through
	/// MOInstance therefore grows the list by ten each time instead of replacing it.
	/// </summary>
	protected	List<Cryption>			prtCryptpools = new List<Cryption>();

	/// <summary>
	/// Hand-off queue between the network callbacks and Update. Every Enqueue and Dequeue happens
	/// inside lock(cmdlist). Update reads Count outside the lock only as a per-frame estimate and
	/// checks it again inside.
	/// </summary>
	public Queue<MOEvent>			cmdlist = new Queue<MOEvent>();

	Packet leftBuffer = new Packet(409600);
	Packet tempBuffer = new Packet(409600);

	/// <summary>
	/// Seconds since the last keep-alive was sent, or since startKeepAlive or ActiveProgress reset
	/// it. It is set to zero only when a new request goes out, so it also measures how long the
	/// reply has been awaited.
	/// </summary>
	private float fKeepAliveSpendTime = 0.0f;
	/// <summary>
	/// Interval in seconds between keep-alive requests. startKeepAlive sets it from a millisecond
	/// constant.
	/// </summary>
	private float fKeepAliveTickTime  = 0.0f;

	[HideInInspector] public bool bCheckKeepAlive			= false;
	/// <summary>
	/// Set to DateTime.Now.Ticks, which counts 100-nanosecond units, when keep-alive starts and
	/// each time a keep-alive is sent.
	/// </summary>
	[HideInInspector] public long fKeepAliveResponseStartTime	= 0;
	/// <summary>
	/// True while no keep-alive is outstanding, and Update sends a new one only in that case.
	/// ProcMessage sets it back to true when the KeepAlive reply arrives. A successful
	/// RefreshRoomContextResponse and a failed post in KeepAliveRequest do the same.
	/// </summary>
	public bool bRevKeepAlive = true;

	private bool				bKeepAliveStart = false;

	private bool				bReconnectMode = false;
	private int					ReconnectCount = 0;

	/// <summary>
	/// LogIn fills these two requests and they are kept until the socket connects.
	/// ProcConnectingResult then sends loginParam for a fresh entry, or refreshParam when
	/// NetworkCS.bMoReconnect asks to rejoin the same room.
	/// </summary>
	private EnterRoomRequest loginParam = new EnterRoomRequest();
	private RefreshRoomContextRequest refreshParam = new RefreshRoomContextRequest();

	private static MOConnection	s_Instance = null;
	/// <summary>
	/// Lazy singleton. It reuses any MOConnection already in the scene; otherwise it creates a
	/// persistent GameObject named MOConnection and runs Init on it. GoLobby and
	/// CheckMoConnectionNetworkError find and destroy the object by that exact name, so the two
	/// must stay the same.
	/// </summary>
	public static MOConnection instance
	{
		get
		{
			if ( s_Instance == null )
			{
				s_Instance = FindObjectOfType( typeof( MOConnection ) ) as MOConnection;
			}

			if ( s_Instance == null )
			{
				GameObject obj = new GameObject( "MOConnection" );
				s_Instance = obj.AddComponent( typeof( MOConnection ) ) as MOConnection;
				s_Instance.Init( NetworkCS.MOReceiver, 1 );
				DontDestroyOnLoad(obj);

			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Static handshake for the progress indicator. Any code may set bHideProgress, and the next
	/// Update hides the indicator and clears both flags. ActiveProgress sets bActiveProgress and
	/// ConnectTime so that Update can time out a pending request.
	/// </summary>
	public static bool bHideProgress  = false;
	public static bool bActiveProgress= false;
	public static float ConnectTime = 0.0f;

	/// <summary>
	/// Result code taken from the last error-form packet, meaning one whose header version is below
	/// StartPRTVER. It is static and only CheckMoConnectionNetworkError's default branch sets it
	/// back to zero. A nonzero value therefore keeps ProcMessage from calling the receiver's
	/// response methods until then.
	/// </summary>
	public static int MoConnectionResultValue = 0;
	/// <summary>
	/// While true, DisconnectState returns at once and TryReconnect stops before showing its popup.
	/// CheckMoConnectionNetworkError sets it for its listed error codes, and only
	/// InitMoConnectionData clears it.
	/// </summary>
	public static bool bConnectFailError = false;

	void Update () {

		// Hiding is done here on the main thread, one frame after some other code set the flag.
		// That is also why the flag can be set safely from inside event processing.
		if (bHideProgress == true)
		{
			bActiveProgress = false;
			bHideProgress = false;

			NetworkCS.instance.LoadProgress.SetActive(false);
		}

		// Request timeout check. If the indicator was shown at Time.time 12.0 and NetworkWaitTime
		// is 10, the check fires from 22.0 onward. While a popup is open the whole Update returns
		// here, so queued network events are not processed that frame either.
		if(bActiveProgress && Time.time - ConnectTime > ManagerCS.NetworkWaitTime)
		{
			if(PopupManager.CurrentPops.Count > 0)
			{
				Debug.LogWarning("progress true : " + PopupManager.CurrentPops.Count);
				return;
			}


			Debug.Log("NetworkTimeOut");
			// Requests a hide and marks the raid as disconnected before building the popup, then
			// drops the socket. The popup's OK button returns to the lobby through GoLobby.
			bHideProgress 			= true;
			ManagerCS.instance.bBossRaidDisconnectToNetwork = true;

			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 253, -100) , delegate() {
				GoLobby();
			});

			DisconnectState();
		}

		try
		{
			// Processes at most ten events per frame. With 25 queued, three frames handle 10, 10
			// and 5, and anything that arrives in the meantime waits behind them. The count is
			// checked again under the lock in case the queue shrank.
			int procCnt = cmdlist.Count;
			if (procCnt > 10)
				procCnt = 10;
			for(int index = 0; index < procCnt; index++)
			{
				MOEvent var;
				lock (cmdlist)
				{
					if (cmdlist.Count <= 0) break;
					var = cmdlist.Dequeue();
				}
				// Process runs outside the lock, so network callbacks can keep queueing while a
				// packet is handled on the main thread. An exception from any event is swallowed
				// by the catch below. That exception also skips the remaining events and the
				// keep-alive check for this frame.
				var.Process();
			}


			// Keep-alive loop. Once the timer passes the tick interval and the previous reply has
			// arrived, one request is sent and the timer restarts. If no reply comes, the timer
			// keeps growing from that send.
			if(bKeepAliveStart)
			{
				fKeepAliveSpendTime += Time.deltaTime;
				if(fKeepAliveSpendTime > fKeepAliveTickTime && bRevKeepAlive == true)
				{
					bRevKeepAlive = false;
					KeepAliveRequest(NetworkCS.UserAccount.pid);
					fKeepAliveSpendTime = 0.0f;
				}

				// Reply timeout. Once the timer passes BossRaid_KeepAliveReceiveWaitTime, which is
				// compared directly with the summed frame seconds, keep-alive stops and a popup is
				// shown. If a popup is already open, the check returns and runs again next frame.
				if(fKeepAliveSpendTime > GameConstraints.BossRaid_KeepAliveReceiveWaitTime)
				{
					if(PopupManager.CurrentPops.Count > 0)
					{
						return;
					}

					Debug.Log("NetworkTimeOut");
					bKeepAliveStart = false;
					bHideProgress 			= true;
					ManagerCS.instance.bBossRaidDisconnectToNetwork = true;


					// When the UIObject scene object exists, only a return-to-lobby popup is
					// offered. Otherwise the popup also offers
					// NetworkCS.instance.ReConnectMoServer as its second choice.
					if(GameObject.Find("UIObject") != null)
					{

						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 253, -101) , delegate() {
							GoLobby();
						});

					}
					else
					{
						PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("BossRaidUI", 254, -102) , NetworkCS.instance.ReConnectMoServer, delegate() {
							GoLobby();
						});
					}
					DisconnectState();


				}
			}

		}
		catch (System.Exception)
		{
		}

	}

	/// <summary>
	/// Closes the singleton's socket, if a singleton exists.
	/// </summary>
	void ApplicationQuit()
	{
		if (null != s_Instance)
		{
			s_Instance.Close ();
		}
	}

	/// <summary>
	/// Stores the receiver and creates a new ASIOManager bound to this component. The instance
	/// getter calls it, and MOInstance calls it again at the start of every connect attempt, each
	/// time replacing netserver.
	/// </summary>
	public void Init(IMOConnectionReceiver receiver, int cntid)
	{
		theReceiver = receiver;
		netserver = new ASIOManager (this, "MOConnection");

		for (int index = 0; index < 10; index++)
		{
			Cryption prtCrypt = new Cryption();
			prtCryptpools.Add (prtCrypt);
		}
			
	}

    /// <summary>
    /// Runs Init again on the singleton with NetworkCS.MOReceiver. ConnectMOServer and
    /// ReConnectMOServer call it before LogIn so that connectSocket uses a fresh ASIOManager.
    /// </summary>
    public void MOInstance()
    {
        s_Instance.Init(NetworkCS.MOReceiver, 1);
    }

	/// <summary>
	/// Stops the keep-alive loop and asks the sender to drop the socket. The method itself leaves
	/// state, theSockdesc and the GameObject as they are.
	/// </summary>
	public void Close()
	{
		if (theSockdesc != null)
		{
			endKeepAlive();
			theSockdesc.theSender.disconnectSocket (theSockdesc);
		}
	}



	/// <summary>
	/// The order of the values matters: TryReconnect tests STATE &gt;= Disconnected, which matches
	/// both Disconnected and FailedConnect.
	/// </summary>
	public enum State { None, WaitConnect, Connected, WaitLogined, Logined, Disconnected, FailedConnect }

	public State STATE { get { return state; } }
	State state = State.None;

	bool bConnecting = false;
	bool bTimeOut = false;
	float fTimer = 0.0f;

	/// <summary>
	/// Starts a connect only from None or Disconnected: it fills loginParam and refreshParam, posts
	/// the connect, moves to WaitConnect and returns true. From any other state it returns false,
	/// and unless already Logined it also sets FailedConnect and requests a hide of the indicator.
	/// A true result only means the connect was posted; the outcome arrives later in
	/// ProcConnectingResult.
	/// </summary>
	public bool LogIn(long roomNo, string ticket, string ip, int port)
	{
		server_ip = ip;
		server_port = port;
		switch (state)
		{
		case State.None:
		case State.Disconnected:

			loginParam.ctoken = NetworkCS.UserAccount.ctoken;
			loginParam.roomNo = roomNo;
			loginParam.ticket = ticket;
			loginParam.prtver = 1;
			// The player's camp settings travel as a JSON string inside the enter request.
			loginParam.gameDatasJSON = Newtonsoft.Json.JsonConvert.SerializeObject(ManagerCS.instance.GetPlayerRaidCampSettingData());

			refreshParam.ctoken = NetworkCS.UserAccount.ctoken;
			refreshParam.roomidx = roomNo;
			refreshParam.roomNo = roomNo;


			try
			{
				// On a posting error or an exception the method returns false with state
				// unchanged, so a later LogIn can try again from the same state.
				if (netserver.connectSocket (cntReqID, SC_LogicLeaderServer.LLCSocket.GetLLCPrototype().Clone(), ip, port) != requesterror.success)
				{
					Debug.Log(string.Format("[MO] connect fail as noneposting"));
					return false;
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(string.Format("[MO] connect fail as Exception : {0}", ex));
				return false;
			}
			state = State.WaitConnect;


			break;
		default:
			if (state != State.Logined)
			{
                bHideProgress = true;
				state = State.FailedConnect;
			}
			Debug.Log (string.Format ("[MO] connect fail as stateerror {0}", state));

			return false;
		}

		Debug.Log (string.Format("[MO] tryconnect success"));
		return true;
	}

	/// <summary>
	/// Tears down the session. It drops the socket; then, unless a popup is showing, it requests a
	/// hide, stops keep-alive, resets state to None and destroys this GameObject. With
	/// bConnectFailError set it does nothing. Callers often open a popup just before calling this,
	/// so whether the object gets destroyed depends on whether PopupManager already counts that
	/// popup.
	/// </summary>
	public void DisconnectState()
	{
		if(bConnectFailError)
		{
			return;
		}

		if (theSockdesc != null)
		{
			theSockdesc.theSender.disconnectSocket (theSockdesc);
		}
		else
		{

		}

		if(PopupManager.CurrentPops.Count > 0)
		{
			return;
		}

		bHideProgress 			= true;

		endKeepAlive();
		state = State.None;
		Destroy(gameObject);
	}

	/// <summary>
	/// Sends one keep-alive for the current room and account and records the send time. If posting
	/// fails, bRevKeepAlive is restored so Update retries at the next tick. With no socket,
	/// MakeSendPacket returns true, so the flag stays false until a reply or a refresh restores it.
	/// </summary>
	public void KeepAliveRequest(long _myAccidx)	
	{
		ServerCommon.RoomContents.BossRaid.InGameProtocol.KeepAlive packet = new ServerCommon.RoomContents.BossRaid.InGameProtocol.KeepAlive ();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.accidx = _myAccidx;

		bCheckKeepAlive = true; 
		fKeepAliveResponseStartTime = System.DateTime.Now.Ticks;

		if(MakeSendPacket ((int)RCPacketType.KeepAlive, packet) == false)
			bRevKeepAlive = true;
	}

	/// <summary>
	/// Sends a chat line for the current room, with no progress indicator. Chat that comes back
	/// from the server is queued in CheatingBuf by ProcMessage.
	/// </summary>
	public void ChatSpeakingRequest(long _myAccidx, string _nickname, string _msg)	
	{
		ServerCommon.RoomContents.BossRaid.ChatSpeaking packet = new ServerCommon.RoomContents.BossRaid.ChatSpeaking();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.pid = _myAccidx;
		packet.nickname = _nickname;
		packet.msg = _msg;

		MakeSendPacket ((int)RCPacketType.ChatSpeaking, packet);
	}

	/// <summary>
	/// Leave, ready, start, kick and the other lobby requests below show the progress indicator
	/// through MakeSendPacket. The matching Response packet hides it again in ProcMessage.
	/// </summary>
	public void LeaveRoom(){
		LeaveRoomRequest packet = new LeaveRoomRequest ();

		packet.ctoken = NetworkCS.UserAccount.ctoken;
		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.prtver = 1;
		
		MakeSendPacket ((int)RCPacketType.LeaveRoomRequest, packet);
	}

	/// <summary>
	/// Ready and start carry only ctoken and the room index. Their replies set bReadyCombatResponse
	/// and bStartCombatResponse in MOStorage even when the result code is nonzero.
	/// </summary>
	public void ReadyInLobby(){
		ReadyCombatRequest packet = new ReadyCombatRequest ();

		packet.ctoken = NetworkCS.UserAccount.ctoken;
		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;

		MakeSendPacket ((int)RCPacketType.ReadyCombatRequest, packet);
	}

	public void StartInLobby(){
		StartCombatRequest packet = new StartCombatRequest ();

		packet.ctoken = NetworkCS.UserAccount.ctoken;
		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;

		MakeSendPacket ((int)RCPacketType.StartCombatRequest, packet);
	}

	public void KickPlayerInParty(string _targetPid){
		KickPlayerRequest packet = new KickPlayerRequest ();

		packet.ctoken = NetworkCS.UserAccount.ctoken;
		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.targetpid = _targetPid;

		MakeSendPacket ((int)RCPacketType.KickPlayerRequest, packet);
	}

	/// <summary>
	/// accidx names the player whose cut-scene setting is being switched. The request shows the
	/// progress indicator.
	/// </summary>
	public void CenemaMovieOnOff(long _accidx, bool _bMovieOn){
		CenemaMovieOnOffRequest packet = new CenemaMovieOnOffRequest ();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.bMovieOn = _bMovieOn;
		packet.accidx = _accidx;

		MakeSendPacket ((int)RCPacketType.CenemaMovieOnOffRequest, packet);
	}

	/// <summary>
	/// Fills an AI team into a party slot. The slot number picks a role, and AI teams are looked up
	/// for that role and the room's difficulty.
	/// </summary>
	public void SetAIOnOff(long _AccIdx, int _SelectIdx, bool _bAIOn){
		BossRaidRoleType _BossRaidRoleType = BossRaidRoleType.None;
		// Slot 1 maps to Tanker, slot 2 to Healer, and slots 3 and 4 both to Dealer. Any other
		// number leaves the role as None.
		switch (_SelectIdx) {
		case 1:
			_BossRaidRoleType = BossRaidRoleType.Tanker;
			break;
		case 2:
			_BossRaidRoleType = BossRaidRoleType.Healer;
			break;
		case 3:
			_BossRaidRoleType = BossRaidRoleType.Dealer;
			break;
		case 4:
			_BossRaidRoleType = BossRaidRoleType.Dealer;
			break;
		default:
			break;
		}

		SetAIPlayerRequest packet = new SetAIPlayerRequest ();

		// For this request the account index is sent as text in the ctoken field.
		packet.ctoken = _AccIdx.ToString();
		packet.memberNo = _SelectIdx;
		packet.bSet = _bAIOn;


		BossRaidDifficult difficul = (BossRaidDifficult)ManagerCS.instance.GetBossRaidRoom ().RoomDesc.difficult;

		var AIdataList = TableManagerCS.instance.BossRaidAITable.teams;

		List<ServerCommon.DataTables.BossRaidAIHero.Teams> AIDatas = new List<ServerCommon.DataTables.BossRaidAIHero.Teams> ();

		// Keeps only the table teams whose role matches and whose boss_uidx equals the room
		// difficulty, in table order.
		for(int i=0; i<AIdataList.Count; i++)
		{
			if(AIdataList[i].BossRaidRoleType == (int)_BossRaidRoleType)
			{
				if(AIdataList[i].boss_uidx == (int)difficul)
				{
					AIDatas.Add (AIdataList [i]);
				}
			}
		}

		// Slot 4 takes the second matching team when there are at least two, so the two dealer
		// slots get different teams when the table offers them. Otherwise it falls back to the
		// first. With no match at all, indexing AIDatas[0] throws ArgumentOutOfRangeException and
		// nothing is sent.
		if(_SelectIdx == 4)
		{
			if(AIDatas.Count >= 2)
				packet.ai_teamidx = AIDatas[1].teamidx;
			else
				packet.ai_teamidx = AIDatas[0].teamidx;
		}
		else
		{
			packet.ai_teamidx = AIDatas[0].teamidx;
		}
		packet.roletype = (int)_BossRaidRoleType;

		MakeSendPacket ((int)RCPacketType.SetAIPlayerRequest, packet);
	}

	/// <summary>
	/// Sends the list of chosen item ids for this account and room. The request shows the progress
	/// indicator.
	/// </summary>
	public void BuySelectedItemRequest(long _accidx, List<int> _itemlist){
		BuySelectedItemRequest packet = new BuySelectedItemRequest ();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.accidx = _accidx;
		packet.buyitems = _itemlist;

		MakeSendPacket ((int)RCPacketType.BuySelectedItemRequest, packet);
	}

	public void SuccessfulEntryPlayer(long _myAccidx)
	{
		SuccessfulEntryPlayer packet = new SuccessfulEntryPlayer();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.accidx = _myAccidx;

		MakeSendPacket ((int)RCPacketType.SuccessfulEntryPlayer, packet);
	}

	public void StartInGameCombat()
	{
		ServerCommon.RoomContents.BossRaid.StartInGameCombatNotification packet = new ServerCommon.RoomContents.BossRaid.StartInGameCombatNotification ();
		packet.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;

		MakeSendPacket ((int)RCPacketType.StartInGameCombatNotification, packet);
	}

	/// <summary>
	/// This overload copies the vector components into the packet's existing position fields with
	/// Set. The Position3D overload below assigns the given objects directly. Neither shows the
	/// progress indicator.
	/// </summary>
	public void MoveForward(int cu_id, Vector3 curPos, Vector3 destPos, float speed)
	{
		ServerCommon.RoomContents.BossRaid.MoveForward packet = new ServerCommon.RoomContents.BossRaid.MoveForward();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;
		packet.curPos.Set ( curPos.x, curPos.y, curPos.z );
		packet.destPos.Set ( destPos.x, destPos.y, destPos.z );
		packet.speedScalar = speed;
		packet.cu_id = cu_id;

		MakeSendPacket ((int)RCPacketType.MoveForward, packet);
	}

	public void MoveForward(int cu_id, Position3D curPos, Position3D destPos, float speed)
	{
		ServerCommon.RoomContents.BossRaid.MoveForward packet = new ServerCommon.RoomContents.BossRaid.MoveForward();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;
		packet.curPos = curPos;
		packet.destPos = destPos;
		packet.speedScalar = speed;
		packet.cu_id = cu_id;

		MakeSendPacket ((int)RCPacketType.MoveForward, packet);
	}

	public void MoveStop(int cu_id, Vector3 curPos, Vector3 dirPos)
	{
		ServerCommon.RoomContents.BossRaid.MoveStop packet = new ServerCommon.RoomContents.BossRaid.MoveStop ();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.cu_id = cu_id;
		packet.curPos.Set( curPos.x, curPos.y, curPos.z );
		packet.dirPos.Set( dirPos.x, dirPos.y, dirPos.z );

		MakeSendPacket ((int)RCPacketType.MoveStop, packet);
	}

	public void MoveStop(int cu_id, Position3D curPos, Position3D dirPos)
	{
		ServerCommon.RoomContents.BossRaid.MoveStop packet = new ServerCommon.RoomContents.BossRaid.MoveStop ();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.cu_id = cu_id;
		packet.curPos = curPos;
		packet.dirPos = dirPos;

		MakeSendPacket ((int)RCPacketType.MoveStop, packet);
	}

	/// <summary>
	/// Builds new Position3D values from the vectors and appends each active skill id to intList in
	/// order. A null list sends no ids, and target defaults to 0.
	/// </summary>
	public void UsingSkill(int cu_id, Vector3 _curPos, Vector3 _dirPos, int actType, int skillNo, System.Collections.Generic.List<int> activeskills = null, int target=0)
	{
		ServerCommon.RoomContents.BossRaid.UsingSkill packet = new ServerCommon.RoomContents.BossRaid.UsingSkill ();

		packet.cu_id = cu_id;
		packet.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;
		packet.curPos = new ServerCommon.RoomContents.BossRaid.Position3D (_curPos.x, _curPos.y, _curPos.z);
		packet.dirPos = new ServerCommon.RoomContents.BossRaid.Position3D (_dirPos.x, _dirPos.y, _dirPos.z);
		packet.actType = actType;
		packet.skillNo = skillNo;
		packet.target_cuid = target;

		if( activeskills != null )
		{
			for ( int index = 0; index < activeskills.Count; index++ )
			{
				packet.intList.Add( activeskills[index] );
			}
		}
		MakeSendPacket ((int)RCPacketType.UsingSkill, packet);
	}

	/// <summary>
	/// This method and the HitSkillEffects senders below take a packet the caller has already
	/// filled. They only overwrite roomNo with the current room index before sending.
	/// </summary>
	public void HitSkillEffects_TryDealtDamage( HitSkillEffects.TryDealtDamage param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;

		MakeSendPacket ((int)RCPacketType.HitSkillEffects_TryDealtDamage, param);
	}

	public void HitSkillEffects_TryHealing( HitSkillEffects.TryHealing param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;

		MakeSendPacket ((int)RCPacketType.HitSkillEffects_TryHealing, param);
	}

	public void UsingItem( UsingItem param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;

		MakeSendPacket((int)RCPacketType.UsingItem, param);

	}

	public void ResultChooseAdditoryReward_Request( ServerCommon.RoomContents.BossRaid.Flow.ChooseAdditoryReward_Request param)
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;

		MakeSendPacket ((int)RCPacketType.ChooseAdditoryRewardRequest, param);
	}

	/// <summary>
	/// Besides the room index, this request also needs the account's ctoken, which is filled in
	/// here.
	/// </summary>
	public void RefreshInGameRequest(ServerCommon.RoomContents.BossRaid.InGameProtocol.RefreshInGameRequest param)
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		param.ctoken = NetworkCS.UserAccount.ctoken;

		MakeSendPacket ((int)RCPacketType.RefreshInGameRequest, param);
	}

	/// <summary>
	/// Only accidx is set here, and roomNo is left as the packet type creates it. The request shows
	/// the progress indicator.
	/// </summary>
	public void CancelChooseRewardRequest(long _Accidx)
	{
		ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Request packet = new ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Request ();
		packet.accidx = _Accidx;

		MakeSendPacket ((int)RCPacketType.CancelChooseRewardRequest, packet);
	}

	/// <summary>
	/// These two cheat requests stamp the room index and send without the progress indicator.
	/// </summary>
	public void InGameCheatsSetTactics(SetTactics param)
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		MakeSendPacket ((int)RCPacketType.TDC_SetTactics, param);
	}

	public void InGameCheatsTestEndCombat( ServerCommon.RoomContents.BossRaid.Flow.TestEndCombatReq param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		MakeSendPacket ((int)RCPacketType.TestEndCombat, param);
	}

	public void HitSkillEffects_TryInterrupt( HitSkillEffects.TryInterrupt param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		MakeSendPacket((int)RCPacketType.HitSkillEffects_TryInterrupt, param);
	}

	public void HitSkillEffects_TryInflictDeBuff( HitSkillEffects.TryInflictDeBuff param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		MakeSendPacket((int)RCPacketType.HitSkillEffects_TryInflictDeBuff, param);
	}

	public void HitSkillEffects_TryProvoke( HitSkillEffects.TryProvoke param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		MakeSendPacket((int)RCPacketType.HitSkillEffects_TryProvoke, param);
	}

	public void HitSkillEffects_TryApplyBuff( HitSkillEffects.TryApplyBuff param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		MakeSendPacket( (int)RCPacketType.HitSkillEffects_TryApplyBuff, param);
	}

	public void HitSkillEffects_TryCureAilment( HitSkillEffects.TryCureAilment param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		MakeSendPacket((int)RCPacketType.HitSkillEffects_TryCureAilment, param);
	}

	public void HitSkillEffects_TryResurrection( HitSkillEffects.TryResurrection param )
	{
		param.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;
		MakeSendPacket ((int)RCPacketType.HitSkillEffects_TryResurrection, param);
	}

	/// <summary>
	/// Same as MoveForward, but sent under the UpdatePosition packet kind. Both overloads follow
	/// the same copy-or-assign pattern as MoveForward.
	/// </summary>
	public void UpdatePosition(int cu_id, Vector3 curPos, Vector3 destPos, float speed)
	{
		ServerCommon.RoomContents.BossRaid.UpdatePosition packet = new ServerCommon.RoomContents.BossRaid.UpdatePosition();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;
		packet.curPos.Set ( curPos.x, curPos.y, curPos.z );
		packet.destPos.Set ( destPos.x, destPos.y, destPos.z );
		packet.speedScalar = speed;
		packet.cu_id = cu_id;

		MakeSendPacket ((int)RCPacketType.UpdatePosition, packet);
	}

	public void UpdatePosition(int cu_id, Position3D curPos, Position3D destPos, float speed)
	{
		ServerCommon.RoomContents.BossRaid.UpdatePosition packet = new ServerCommon.RoomContents.BossRaid.UpdatePosition();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom ().RoomDesc.roomidx;
		packet.curPos = curPos;
		packet.destPos = destPos;
		packet.speedScalar = speed;
		packet.cu_id = cu_id;

		MakeSendPacket ((int)RCPacketType.UpdatePosition, packet);
	}

	/// <summary>
	/// Sends the player's attack, defence and maximum HP with the retry request. The progress
	/// indicator is shown.
	/// </summary>
	public void TryAgainPlay(long _accidx, int _atk, int _def, int _hp)
	{
		ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Request packet = new ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Request();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.accidx = _accidx;
		packet.atkPW = _atk;
		packet.defPW = _def;
		packet.maxHP = _hp;

		MakeSendPacket ((int)RCPacketType.TryAgainPlayRequest, packet);
	}

	public void CheckTryAgainPlay(long _accidx)
	{
		ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Request packet = new ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Request();

		packet.roomNo = ManagerCS.instance.GetBossRaidRoom().RoomDesc.roomidx;
		packet.accidx = _accidx;

		MakeSendPacket ((int)RCPacketType.CheckTryAgainPlayRequest, packet);
	}

	/// <summary>
	/// Empties both receive queues and replaces Values with a new MOStorageValues, dropping every
	/// stored response and flag. The connect coroutines call this before LogIn so that packets left
	/// from an earlier session are not read.
	/// </summary>
	public void ClearAllMOStorage(){
		if(NetworkCS.MOStorage.NotificationBuf != null)
			NetworkCS.MOStorage.NotificationBuf.Clear();
		
		if(NetworkCS.MOStorage.CheatingBuf != null)
			NetworkCS.MOStorage.CheatingBuf.Clear ();

		NetworkCS.MOStorage.Values = new MOStorageValues();
	}

	/// <summary>
	/// Resets only the arrived flags and stored responses in the existing Values object. Queued
	/// notifications and chat are kept, unlike in ClearAllMOStorage.
	/// </summary>
	public void ClearValuesMOStorage(){
		NetworkCS.MOStorage.Values.bLeaveRoomResponse = false;
		NetworkCS.MOStorage.Values.bReadyCombatResponse = false;
		NetworkCS.MOStorage.Values.bStartCombatResponse = false;
		NetworkCS.MOStorage.Values.bCenemaMovieOnOffResponse = false;
		NetworkCS.MOStorage.Values.bChooseAdditoryRewadResponse = false;
		NetworkCS.MOStorage.Values.bBuySelectedItemResponse = false;
		NetworkCS.MOStorage.Values.bAIPlayerCombatResponse = false;
		NetworkCS.MOStorage.Values.bRefreshInGameResponse = false;
		NetworkCS.MOStorage.Values.bRefreshRoomContextResponse = false;
		NetworkCS.MOStorage.Values.bTryAgainPlayResponse = false;
		NetworkCS.MOStorage.Values.bCheckTryAgainPlayResponse = false;
		NetworkCS.MOStorage.Values.bCancelChooseRewardResponse = false;


	

		NetworkCS.MOStorage.Values.EnterRoomResponse = null;
		NetworkCS.MOStorage.Values.ReadyCombatResponse = null;
		NetworkCS.MOStorage.Values.RefreshRoomContextResponse = null;
		NetworkCS.MOStorage.Values.StartCombatNotification  = null;
		NetworkCS.MOStorage.Values.EndCombatNotification  = null;
		NetworkCS.MOStorage.Values.ChooseAdditoryReward_Response = null;
		NetworkCS.MOStorage.Values.CenemaMovieOnOffResponse = null;
		NetworkCS.MOStorage.Values.BuySelectedItemResponse = null;
		NetworkCS.MOStorage.Values.RefreshInGameResponse = null;
		NetworkCS.MOStorage.Values.TryAgainPlayResponse = null;
		NetworkCS.MOStorage.Values.CheckTryAgainPlayResponse = null;
		NetworkCS.MOStorage.Values.AIPlayerResponse = null;
		NetworkCS.MOStorage.Values.CancelRewardResponse = null;

	}

	/// <summary>
	/// On success it stores the socket, sends the enter or refresh request and moves to
	/// WaitLogined; the matching response in ProcMessage completes the login. On failure it moves
	/// to Disconnected and notifies the receiver.
	/// </summary>
	public void ProcConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex)
	{
		try
		{
			if (requestID != cntReqID)
			{
				Debug.Log(string.Format("[MO] resultconnect fail as reqid not match {0} != {1}", requestID, cntReqID));
				return;
			}

			if (bSuccess)
			{
				//Connect Success
				Debug.Log(string.Format("[MO] connect success and try send login"));

				theSockdesc = sockdesc;


				// NetworkCS.bMoReconnect selects a rejoin: the saved refreshParam is sent instead
				// of loginParam. bMoReconnectBackUp then tells ConnectMOServer to keep the room
				// description it already has.
				if(NetworkCS.bMoReconnect == true)
				{
					NetworkCS.bMoReconnect = false;
					NetworkCS.bMoReconnectBackUp = true;

					MakeSendPacket ((int)ServerCommon.RoomContents.RCPacketType.RefreshRoomContextRequest , refreshParam);
				}
				else
				{
					NetworkCS.bMoReconnectBackUp = false;

					MakeSendPacket ((int)ServerCommon.RoomContents.RCPacketType.EnterRoomRequest, loginParam);

				}
				state = State.WaitLogined;
				bSending = true;
			}
			else
			{
				Debug.Log( string.Format( "[MO] connect fail as {0}", ex.Message ) );
				state = State.Disconnected;
				theReceiver.notifyDisconnected();
			}
		}
		catch (Exception e)
		{
			Debug.Log(string.Format("[MO] resultconnect exception from internal {0}", e.Message));
			state = State.Disconnected;
			bSending = false;

			// State and bSending are reset before the rethrow, so a later LogIn can start again
			// from Disconnected.
			throw(e);
		}
	}

	/// <summary>
	/// Handles bytes only in Connected, WaitLogined or Logined and only while a socket is held;
	/// otherwise the packet is logged and dropped. The header is three 32-bit ints read with
	/// BitConverter: length, version and kind, which leaves offset at 12.
	/// </summary>
	public void ProcMessage(ASSOCKDESC sockdesc, int length, byte[] data)
	{
		switch (state)
		{
		case State.Connected:
		case State.WaitLogined:
		case State.Logined:
			break;
		default:
			Debug.Log(string.Format("[MO] recv {0} BUT state ERRPR {1}", length, state));
			return;
		}

		if (theSockdesc == null) return;

		int offset = 0;
		int PRTLEN = BitConverter.ToInt32 (data, offset);
		offset += sizeof(int);
		int PRTVER = BitConverter.ToInt32 (data, offset);
		offset += sizeof(int);
		int PRTKIND = BitConverter.ToInt32 (data, offset);
		offset += sizeof(int);

		// Packets whose version is at or above StartPRTVER are normal packets. Anything lower is
		// an error reply whose fourth int holds a result code.
		if(PRTVER >= ProtocolHeader.StartPRTVER)
		{
			// A response ends the wait its request showed the progress indicator for.
			if (((RCPacketType)PRTKIND).ToString().EndsWith("Response"))
				bHideProgress = true;

			// A KeepAlive reply only clears the outstanding flags and is never queued.
			if((int)RCPacketType.KeepAlive == PRTKIND)
			{
				bCheckKeepAlive = false;

				bRevKeepAlive = true;
			}

			else if((int)RCPacketType.ChatSpeaking == PRTKIND)
			{
				// Chat is deserialized from the whole buffer and queued in CheatingBuf, not
				// NotificationBuf.
				ServerCommon.RoomContents.BossRaid.ChatSpeaking _param = new ChatSpeaking ();
				_param.DeserializeFromBytes(data, 0, length);

				NetworkCS.MOStorage.CheatingBuf.Enqueue (_param);
			}

			else
			{

				// Every other normal packet, responses included, is copied into an MOProtocolData
				// and queued in NotificationBuf for the UI or in-game readers. This happens in
				// addition to any handling in the switch below.
				MOProtocolData prt = new MOProtocolData();
				prt.type = (RCPacketType)PRTKIND;
				prt.SetData (data, 0, length);

				NetworkCS.MOStorage.NotificationBuf.Enqueue(prt);

			}
		}
		else
		{
			// An error reply requests a hide and stores the int at offset 12 in the static
			// MoConnectionResultValue. The response switch below then checks that value.
			bHideProgress 			= true;
			int value = BitConverter.ToInt32(data, offset);
			offset += sizeof(int);
			MoConnectionResultValue = value;
			Debug.LogWarning("[MOConnection] Packet : " + (RCPacketType)PRTKIND + ", ErrorCode : " + MoConnectionResultValue + " -> " + (ErrorCode)MoConnectionResultValue);
		}


		// In file-log mode every received packet is logged together with the room state.
		// Keep-alive traffic goes to its own file so it does not flood SeekerLog.txt.
		if(SceneStarter.bFileLogMode == true)
		{
			MOProtocolData prt = new MOProtocolData();
			prt.type = (RCPacketType)PRTKIND;
			prt.SetData (data, 0, length);

			if(PRTKIND == (int)RCPacketType.KeepAlive)
			{
				FileLog.Log("KeepAliveSeekerLog.txt", "[RoomState] : " + ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState + " [ProcMessage] ErrCode :: " + (ErrorCode)MoConnectionResultValue + " :: type :: " + ((RCPacketType)PRTKIND).ToString());
				Debug.Log("[RoomState] : " + ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState + " [ProcMessage] ErrCode :: " + (ErrorCode)MoConnectionResultValue + " :: type :: " + ((RCPacketType)PRTKIND).ToString());
			}
			else
			{
				FileLog.Log("SeekerLog.txt", "[RoomState] : " + ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState + " [ProcMessage] ErrCode :: " + (ErrorCode)MoConnectionResultValue + " :: type :: "+ ((RCPacketType)PRTKIND).ToString());

				Debug.LogWarning("[RoomState] : " + ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState + " [ProcMessage] ErrCode :: " + (ErrorCode)MoConnectionResultValue + " :: type :: " + ((RCPacketType)PRTKIND).ToString());

				// Only when the result code is zero are the listed movement, skill and effect
				// packets deserialized a second time and written as JSON. Other kinds get just the
				// one-line entry above.
				if(MoConnectionResultValue == 0)
				{
					switch ((RCPacketType)PRTKIND)
					{
					case RCPacketType.MoveForward :
						MoveForward packet1 = new MoveForward ();
						packet1.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet1) + "\n");

						break;
					case RCPacketType.MoveStop :
						MoveStop packet2 = new MoveStop ();
						packet2.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet2)+ "\n");

						break;
					case RCPacketType.UpdatePosition :
						UpdatePosition packet3 = new UpdatePosition ();
						packet3.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet3)+ "\n");

						break;
					case RCPacketType.SkillActivating :
						SkillActivating packet4 = new SkillActivating ();
						packet4.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet4)+ "\n");

						break;
					case RCPacketType.SkillCasting :
						SkillCasting packet5 = new SkillCasting ();
						packet5.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet5)+ "\n");

						break;
					case RCPacketType.MovingSkillActivating :
						MovingSkillActivating packet6 = new MovingSkillActivating ();
						packet6.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet6)+ "\n");

						break;
					case RCPacketType.Burrow :
						Burrow packet7 = new Burrow ();
						packet7.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet7)+ "\n");

						break;
					case RCPacketType.UnBurrow :
						UnBurrow packet8 = new UnBurrow ();
						packet8.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet8)+ "\n");

						break;
					case RCPacketType.ProjecTileCreation :
						ProjecTileCreation packet9 = new ProjecTileCreation ();
						packet9.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet9)+ "\n");
						break;
					case RCPacketType.ProjecTileDeletion :
						ProjecTileDeletion packet10 = new ProjecTileDeletion ();
						packet10.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet10)+ "\n");

						break;
					case RCPacketType.GroundUnitCreation :
						GroundUnitCreation packet11 = new GroundUnitCreation ();
						packet11.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet11)+ "\n");

						break;
					case RCPacketType.GroundUnitDeletion :
						GroundUnitDeletion packet12 = new GroundUnitDeletion ();
						packet12.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet12)+ "\n");

						break;	
					case RCPacketType.ShieldCreation:
						ShieldCreation packet13 = new ShieldCreation();
						packet13.DeserializeFromBytes(prt.GetData(), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet13) + "\n");
						break;
					case RCPacketType.ShieldDeletion:
						ShieldDeletion packet14 = new ShieldDeletion();
						packet14.DeserializeFromBytes(prt.GetData(), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet14) + "\n");
						break;
					case RCPacketType.HitSkillEffects_DealtDamage :
						HitSkillEffects.DealtDamage packet15 = new HitSkillEffects.DealtDamage ();
						packet15.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet15)+ "\n");

						break;
					case RCPacketType.HitSkillEffects_Healing :
						HitSkillEffects.Healing packet16 = new HitSkillEffects.Healing ();
						packet16.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet16)+ "\n");

						break;
					case RCPacketType.HitSkillEffects_HaveBuff :
						HitSkillEffects.HaveBuff packet17 = new HitSkillEffects.HaveBuff ();
						packet17.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet17)+ "\n");

						break;
					case RCPacketType.HitSkillEffects_RemoveBuff :
						HitSkillEffects.RemoveBuff packet18 = new HitSkillEffects.RemoveBuff ();
						packet18.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet18)+ "\n");

						break;
					case RCPacketType.HitSkillEffects_HaveCC :
						HitSkillEffects.HaveCC packet19 = new HitSkillEffects.HaveCC ();
						packet19.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet19)+ "\n");

						break;
					case RCPacketType.HitSkillEffects_RemoveCC :
						HitSkillEffects.RemoveCC packet20 = new HitSkillEffects.RemoveCC ();
						packet20.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet20)+ "\n");

						break;
					case RCPacketType.KNockBack :
						HitSkillEffects.KNockBack packet21 = new HitSkillEffects.KNockBack ();
						packet21.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet21)+ "\n");

						break;
					case RCPacketType.ShowGuide :
						ShowGuide packet22 = new ShowGuide ();
						packet22.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet22)+ "\n");

						break;
					case RCPacketType.AOECreation :
						AOECreation packet23 = new AOECreation ();
						packet23.DeserializeFromBytes (prt.GetData (), 0, prt.GetLength());
						FileLog.Log("SeekerLog.txt", ((RCPacketType)PRTKIND).ToString() + " " + Newtonsoft.Json.JsonConvert.SerializeObject(packet23)+ "\n");
						break;
					}
				}
			}
		}

		// Each response type deserializes from offset 0, so it reads the full packet including the
		// 12-byte header. Handlers call theReceiver only when MoConnectionResultValue is zero, but
		// most still set their MOStorage arrived flag so code that polls for the reply sees it
		// either way.
		offset = 0;
		switch((RCPacketType)PRTKIND)
		{
		case RCPacketType.CommonResponse :
			break;
		// Success moves to Logined, which ends the wait loop in ConnectMOServer. A nonzero code,
		// or an exception from deserializing or from the receiver, moves to FailedConnect. This
		// handler sets no MOStorage flag.
		case RCPacketType.EnterRoomResponse :
			try
			{
				if(MoConnectionResultValue == 0)
				{
					EnterRoomResponse prt = new EnterRoomResponse();
					prt.DeserializeFromBytes(data, offset, length);
					theReceiver.responseEnterRoomServer(prt);
					state = State.Logined;
				}
				else
					state = State.FailedConnect;
			}
			catch (Exception ex)
			{
				Debug.Log("ex : " + ex);
				state = State.FailedConnect;
			}

			break;
		// The rejoin path: on success keep-alive sending is allowed again and state becomes
		// Logined, with progress written to SeekerLog.txt. The arrived flag is set on success and
		// failure alike.
		case RCPacketType.RefreshRoomContextResponse:
			try
			{
				if(MoConnectionResultValue == 0)
				{

					bRevKeepAlive = true;
					FileLog.Log("SeekerLog.txt", "[ProcMessage] RefreshRoomContextResponse Success");

					RefreshRoomContextResponse prt = new RefreshRoomContextResponse ();
					prt.DeserializeFromBytes (data, offset, length);
					theReceiver.responseRefreshRoomContext (prt);
					state = State.Logined;

					FileLog.Log("SeekerLog.txt", "[ProcMessage] RefreshRoomContextResponse Success End");
				}
				else
				{
					state = State.FailedConnect;
					FileLog.Log("SeekerLog.txt", "[ProcMessage] RefreshRoomContextResponse Fail Connect");
				}
			}
			catch (Exception ex)
			{
				FileLog.Log("SeekerLog.txt", "[ProcMessage] RefreshRoomContextResponse Exception :: " + ex.Message);
				Debug.Log("ex : " + ex);
				state = State.FailedConnect;
			}
			NetworkCS.MOStorage.Values.bRefreshRoomContextResponse = true;

			break;
		case RCPacketType.LeaveRoomResponse :
			if(MoConnectionResultValue == 0)
			{
				LeaveRoomResponse prt = new ServerCommon.RoomContents.BossRaid.LeaveRoomResponse ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseLeaveRoom(prt);
			}
			NetworkCS.MOStorage.Values.bLeaveRoomResponse = true;

			break;
		case RCPacketType.ReadyCombatResponse :
			if(MoConnectionResultValue == 0)
			{
				ReadyCombatResponse prt = new ReadyCombatResponse ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseReadyCombat(prt);
			}
			NetworkCS.MOStorage.Values.bReadyCombatResponse = true;

			break;
		case RCPacketType.StartCombatResponse :
			if(MoConnectionResultValue == 0)
			{
				StartCombatResponse prt = new StartCombatResponse ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseStartCombat(prt);
			}
			NetworkCS.MOStorage.Values.bStartCombatResponse = true;

			break;
		case RCPacketType.CenemaMovieOnOffResponse :
			if(MoConnectionResultValue == 0)
			{
				CenemaMovieOnOffResponse prt = new CenemaMovieOnOffResponse ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseCenemaMovieOnOff(prt);
			}
			NetworkCS.MOStorage.Values.bCenemaMovieOnOffResponse = true;

			break;
		case RCPacketType.BuySelectedItemResponse :
			if(MoConnectionResultValue == 0)
			{
				BuySelectedItemResponse prt = new BuySelectedItemResponse ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseBuySelectedItem(prt);
			}
			NetworkCS.MOStorage.Values.bBuySelectedItemResponse = true;

			break;
		case RCPacketType.ChooseAdditoryRewadResponse :
			if(MoConnectionResultValue == 0)
			{
				ServerCommon.RoomContents.BossRaid.Flow.ChooseAdditoryReward_Response prt = new ServerCommon.RoomContents.BossRaid.Flow.ChooseAdditoryReward_Response ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseChooseAdditoryReward(prt);
			}
			NetworkCS.MOStorage.Values.bChooseAdditoryRewadResponse = true;

			break;
		case RCPacketType.RefrershInGameResponse :
			if(MoConnectionResultValue == 0)
			{
				ServerCommon.RoomContents.BossRaid.InGameProtocol.RefrershInGameResponse prt = new ServerCommon.RoomContents.BossRaid.InGameProtocol.RefrershInGameResponse ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseRefreshInGame(prt);
			}
			NetworkCS.MOStorage.Values.bRefreshInGameResponse = true;

			break;
		case RCPacketType.TryAgainPlayResponse :
			if(MoConnectionResultValue == 0)
			{
				ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Response prt = new ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Response ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseTryAgainPlay(prt);
			}
			NetworkCS.MOStorage.Values.bTryAgainPlayResponse = true;

			break;
		case RCPacketType.CheckTryAgainPlayResponse :
			if(MoConnectionResultValue == 0)
			{
				ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Response prt = new ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Response ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseCheckTryAgainPlay(prt);
			}
			NetworkCS.MOStorage.Values.bCheckTryAgainPlayResponse = true;

			break;
		case RCPacketType.SetAIPlayerResponse :
			if(MoConnectionResultValue == 0)
			{
				SetAIPlayerResponse prt = new SetAIPlayerResponse ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseSetAIPlayerCombat(prt);
			}
			NetworkCS.MOStorage.Values.bAIPlayerCombatResponse = true;

			break;
		case RCPacketType.CancelChooseRewardResponse :
			if(MoConnectionResultValue == 0)
			{
				ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Response prt = new ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Response ();
				prt.DeserializeFromBytes(data, offset, length);
				theReceiver.responseCancelChooseReward(prt);
			}
			NetworkCS.MOStorage.Values.bCancelChooseRewardResponse = true;
			break;
		}

	}

	/// <summary>
	/// Acts only when the released socket's managedID matches the current one, so a release for
	/// some other socket does not reset this session. On a match it clears the socket, moves to
	/// Disconnected and notifies the receiver.
	/// </summary>
	public void ProcReleaseSocket(ASSOCKDESC sockdesc)
	{
		if (sockdesc.managedID == theSockdesc.managedID) 
		{
			Debug.LogWarning("sockdesc.managedID == theSockdesc.managedID");
			state = State.Disconnected;
			bSending = false;
			theSockdesc = null;
			theReceiver.notifyDisconnected ();
		}
	}

	/// <summary>
	/// Reads kind, length, two strings decrypted with NetworkCS.GlobalCryption, and an error code.
	/// A nonzero code is returned at once, leaving plaint unchanged. Otherwise the next string is
	/// decrypted with a Cryption built from the two decrypted strings and written to plaint, and
	/// zero is returned.
	/// </summary>
	protected int DisamField(int length, byte[] data, int offset, ref string plaint)
	{
		ReadOnlyPacket p = new ReadOnlyPacket (data, offset, length);
		int PRTKIND = p.ReadInt();
		int DATALEN = p.ReadInt ();
		string J = NetworkCS.GlobalCryption.Decrypt(p.ReadString());
		string V = NetworkCS.GlobalCryption.Decrypt(p.ReadString());
		int errcode = p.ReadInt ();

		if (errcode != 0)
			return errcode;

		string encstr = p.ReadString ();

		Debug.Log ("jsons : " + encstr);

		Cryption cryption = new Cryption (J, V);

		plaint = cryption.Decrypt (encstr);

		return errcode;
	}

	/// <summary>
	/// Detaches the receiver only. The socket, state and keep-alive are left untouched.
	/// </summary>
	public void CompulsiveClose()
	{
		theReceiver = null;
	}
	
	/// <summary>
	/// Clears the reconnect request, closes all popups, destroys the MOConnection object and
	/// switches the game type back to adventure. With a BattleManager present it returns to the
	/// boss-raid ready screen. Otherwise UIController either leaves the searching popup, when in
	/// BossRaidReady, or pops the current UI.
	/// </summary>
	private void GoLobby()
	{
		NetworkCS.bMoReconnect = false;
		if(GameObject.Find ("BattleManager") != null)
		{
			PopupManager.instance.RemoveAllPops ();

			if(GameObject.Find("MOConnection") != null)
			{
				Destroy(GameObject.Find("MOConnection"));
			}

			ManagerCS.instance.GameType = GAME_TYPE.ADVENTURE_GAME_TYPE;
			GameObject.Find ("BattleManager").GetComponent<BattleManager> ().SelectBossRaidReady ();
		}
		else
		{
			PopupManager.instance.RemoveAllPops ();

			if(GameObject.Find("MOConnection") != null)
			{
				Destroy(GameObject.Find("MOConnection"));
			}

			ManagerCS.instance.GameType = GAME_TYPE.ADVENTURE_GAME_TYPE;

			UIController UICon = GameObject.Find("UIObject").GetComponent<UIController>();
			if(UICon.State == UIState.BossRaidReady)
			{
				UICon.CurStateObject.GetComponent<BossRaidReady>().exitSearchingPopup();
			}
			else
			{
				GameObject.Find("UIObject").GetComponent<UIController>().PopUI();
			}
		}
	}

	/// <summary>
	/// Serializes paramobj into a new Packet by switching on id, because each request type has its
	/// own SerializeToBytes, then posts addCnt bytes. It returns true when there is no socket or
	/// the id is not listed, in which case nothing is sent. It returns false only when postingSend
	/// reports an error.
	/// </summary>
	protected bool MakeSendPacket(int id, ProtocolHeader paramobj)
	{
		Packet sendPacket = new Packet();

		int addCnt = 0;

		if( theSockdesc == null )
		    return true;

		switch ((RCPacketType)id) {
		case RCPacketType.EnterRoomRequest:
			EnterRoomRequest EnterRoomRequestParam = paramobj as EnterRoomRequest;
			addCnt = EnterRoomRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.ChooseAdditoryRewardRequest:
			ServerCommon.RoomContents.BossRaid.Flow.ChooseAdditoryReward_Request ChooseAdditoryReward_RequestParam = paramobj as ServerCommon.RoomContents.BossRaid.Flow.ChooseAdditoryReward_Request;
			addCnt = ChooseAdditoryReward_RequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;
		
		case RCPacketType.RefreshInGameRequest:
			ServerCommon.RoomContents.BossRaid.InGameProtocol.RefreshInGameRequest RefreshInGameRequestParam = paramobj as ServerCommon.RoomContents.BossRaid.InGameProtocol.RefreshInGameRequest;
			addCnt = RefreshInGameRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.RefreshRoomContextRequest:
			RefreshRoomContextRequest RefreshRoomContextRequestParam = paramobj as RefreshRoomContextRequest;
			addCnt = RefreshRoomContextRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.CheckPingStatusRequest:
			ServerCommon.RoomContents.BossRaid.InGameProtocol.CheckPingStatusRequest CheckPingStatusRequestParam = paramobj as ServerCommon.RoomContents.BossRaid.InGameProtocol.CheckPingStatusRequest;
			addCnt = CheckPingStatusRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.KickPlayerRequest:
			KickPlayerRequest KickPlayerRequestparam = paramobj as KickPlayerRequest;
			addCnt = KickPlayerRequestparam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			// Request kinds that expect a Response show the progress indicator, and ProcMessage
			// hides it when any Response kind arrives.
			ActiveProgress();
			break;
		
		case RCPacketType.LeaveRoomRequest:
			LeaveRoomRequest LeaveRoomRequestparam = paramobj as LeaveRoomRequest;
			addCnt = LeaveRoomRequestparam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;
		
		case RCPacketType.ReadyCombatRequest:
			ReadyCombatRequest ReadyCombatRequestParam = paramobj as ReadyCombatRequest;
			addCnt = ReadyCombatRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.StartCombatRequest:
			StartCombatRequest StartCombatRequestParam = paramobj as StartCombatRequest;
			addCnt = StartCombatRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.CenemaMovieOnOffRequest:
			CenemaMovieOnOffRequest CenemaMovieOnOffRequestParam = paramobj as CenemaMovieOnOffRequest;
			addCnt = CenemaMovieOnOffRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.BuySelectedItemRequest:
			BuySelectedItemRequest BuySelectedItemRequestParam = paramobj as BuySelectedItemRequest;
			addCnt = BuySelectedItemRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.TryAgainPlayRequest:
			ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Request TryAgainPlayRequestParam = paramobj as ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Request;
			addCnt = TryAgainPlayRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.CheckTryAgainPlayRequest:
			ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Request CheckTryAgainPlayRequestParam = paramobj as ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Request;
			addCnt = CheckTryAgainPlayRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.SetAIPlayerRequest:
			SetAIPlayerRequest SetAIPlayerRequestParam = paramobj as SetAIPlayerRequest;
			addCnt = SetAIPlayerRequestParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.CancelChooseRewardRequest:
			ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Request CancelChooseReward_RequestParam = paramobj as ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Request;
			addCnt = CancelChooseReward_RequestParam.SerializeToBytes(sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			ActiveProgress();
			break;

		case RCPacketType.KeepAlive:
			ServerCommon.RoomContents.BossRaid.InGameProtocol.KeepAlive KeepAliveParam = paramobj as ServerCommon.RoomContents.BossRaid.InGameProtocol.KeepAlive;
			addCnt = KeepAliveParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.ChatSpeaking:
			ServerCommon.RoomContents.BossRaid.ChatSpeaking ChatSpeakingParam = paramobj as ServerCommon.RoomContents.BossRaid.ChatSpeaking;
			addCnt = ChatSpeakingParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.MoveForward:
			MoveForward MoveForwardParam = paramobj as MoveForward;
			addCnt = MoveForwardParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.MoveStop:
			MoveStop MoveStopParam = paramobj as MoveStop;
			addCnt = MoveStopParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.SuccessfulEntryPlayer:
			SuccessfulEntryPlayer SuccessfulEntryPlayerParam = paramobj as SuccessfulEntryPlayer;
			addCnt = SuccessfulEntryPlayerParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.ProgressCombatNotification:
			ServerCommon.RoomContents.BossRaid.ProgressCombatNotification ProgressCombatNotificationParam = paramobj as ServerCommon.RoomContents.BossRaid.ProgressCombatNotification;
			addCnt = ProgressCombatNotificationParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.StartInGameCombatNotification:
			ServerCommon.RoomContents.BossRaid.StartInGameCombatNotification StartInGameCombatNotificationParam = paramobj as ServerCommon.RoomContents.BossRaid.StartInGameCombatNotification;
			addCnt = StartInGameCombatNotificationParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);

			break;

		case RCPacketType.UsingSkill:
			UsingSkill UsingSkillParam = paramobj as UsingSkill;
			addCnt = UsingSkillParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.HitSkillEffects_TryDealtDamage:
			HitSkillEffects.TryDealtDamage TryDealtDamageParam = paramobj as HitSkillEffects.TryDealtDamage;
			addCnt = TryDealtDamageParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.HitSkillEffects_TryHealing:
			HitSkillEffects.TryHealing TryHealingParam = paramobj as HitSkillEffects.TryHealing;
			addCnt = TryHealingParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.HitSkillEffects_TryResurrection:
			HitSkillEffects.TryResurrection TryResurrectionParam = paramobj as HitSkillEffects.TryResurrection;
			addCnt = TryResurrectionParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.UsingItem:
			UsingItem UsingItemParam = paramobj as UsingItem;
			addCnt = UsingItemParam.SerializeToBytes(sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.UpdatePosition:
			UpdatePosition UpdatePositionParam = paramobj as UpdatePosition;
			addCnt = UpdatePositionParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.HitSkillEffects_TryProvoke:
			HitSkillEffects.TryProvoke TryProvokeParam = paramobj as HitSkillEffects.TryProvoke;
			addCnt = TryProvokeParam.SerializeToBytes (sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.HitSkillEffects_TryApplyBuff :
			HitSkillEffects.TryApplyBuff TryApplyBuffParam = paramobj as HitSkillEffects.TryApplyBuff;
			addCnt = TryApplyBuffParam.SerializeToBytes( sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.HitSkillEffects_TryCureAilment :
			HitSkillEffects.TryCureAilment TryCureAilmentParam = paramobj as HitSkillEffects.TryCureAilment;
			addCnt = TryCureAilmentParam.SerializeToBytes( sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;

		case RCPacketType.HitSkillEffects_TryInterrupt :
			HitSkillEffects.TryInterrupt TryInterruptParam = paramobj as HitSkillEffects.TryInterrupt;
			addCnt = TryInterruptParam.SerializeToBytes( sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;
		case RCPacketType.HitSkillEffects_TryInflictDeBuff :
			HitSkillEffects.TryInflictDeBuff TryInflictDeBuffParam = paramobj as HitSkillEffects.TryInflictDeBuff;
			addCnt = TryInflictDeBuffParam.SerializeToBytes( sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;
		case RCPacketType.TDC_SetTactics:
			SetTactics TDCSetTacticsParam = paramobj as SetTactics;
			addCnt = TDCSetTacticsParam.SerializeToBytes( sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;
		case RCPacketType.TestEndCombat:
			ServerCommon.RoomContents.BossRaid.Flow.TestEndCombatReq TestEndCombatReqParam = paramobj as ServerCommon.RoomContents.BossRaid.Flow.TestEndCombatReq;
			addCnt = TestEndCombatReqParam.SerializeToBytes( sendPacket.Buffer, sendPacket.Position, sendPacket.PacketLen);
			break;
		default:
			return true;
		}
		
		
		
		// With no socket while keep-alive is running, this path tears the session down and lets
		// TryReconnect choose the popup.
		if( theSockdesc == null )
		{
			bool bKeepAliveTemp = false;
			
			if(bKeepAliveStart == true)
			{
				bKeepAliveTemp = true;
			}

			if(bKeepAliveTemp)
			{
				DisconnectState();
				TryReconnect();
			}
			return true;
		}
		if (theSockdesc.theSender == null)
		{
			Debug.LogWarning("theSockdesc.theSender == null");
		}
		if (sendPacket == null)
		{
			Debug.LogWarning("p == null");
		}
		if (theSockdesc.theSender.postingSend(theSockdesc, addCnt, sendPacket.Buffer) != requesterror.success)
			return false;

		// The sent packet is logged as JSON with ctoken removed, so the token is never written to
		// the log files.
		Newtonsoft.Json.Linq.JObject logObj = Newtonsoft.Json.Linq.JObject.FromObject(paramobj);
		logObj.Remove("ctoken");
		string logJson = logObj.ToString(Newtonsoft.Json.Formatting.None);

		if (id == (int)RCPacketType.KeepAlive)
		{
			FileLog.Log("KeepAliveSeekerLog.txt", "[MakeSendPacket] id :: " + ((RCPacketType)id).ToString() + " :: " + logJson);
		}
		else
		{
			FileLog.Log("SeekerLog.txt", "[MakeSendPacket] id :: " + ((RCPacketType)id).ToString() + " :: " + logJson);
		}
		
		return true;
	}

	/// <summary>
	/// Chooses how to react to a lost connection based on the room's stage. During GAME_READY,
	/// GAME_START or GAME_END it offers a reconnect. During START it does nothing. In any other
	/// stage it sends the player back to the lobby.
	/// </summary>
	public void TryReconnect()
	{
		if(ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_START || ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_READY || ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_END)
		{
			// Reacts only once the connection is Disconnected or FailedConnect. It sets
			// bMoReconnectBackUp and marks the raid disconnected before the bConnectFailError
			// check, so those flags are set even when the popup is skipped.
			if(NetworkCS.MOServer.STATE >= State.Disconnected)
			{
				NetworkCS.bMoReconnectBackUp = true;

				bHideProgress = true;
				ManagerCS.instance.bBossRaidDisconnectToNetwork = true;
				if(bConnectFailError == true)
				{
					return;
				}

				PopupManager.instance.RemoveAllPops ();

				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("BossRaidUI", 254, -103), NetworkCS.instance.ReConnectMoServer, delegate() {
					GoLobby();
				});

				DisconnectState();
			}
		}
		else if(ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
		{
			return;
		}
		else
		{
			// With a popup already open, this path returns before any flags are set, and the next
			// failure gets another chance.
			if(PopupManager.CurrentPops.Count > 0)
			{
				return;
			}

			bHideProgress = true;
			ManagerCS.instance.GameType = GAME_TYPE.ADVENTURE_GAME_TYPE;
			ManagerCS.instance.bBossRaidDisconnectToNetwork = true;

			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 253, -104) , delegate() {
				GoLobby();
			});

			DisconnectState();
		}
	}
	

	/// <summary>
	/// Coroutine that connects and logs in. It starts a fresh ASIOManager, clears storage, shows
	/// the indicator, calls LogIn and waits frame by frame for Logined. It has no timer of its own;
	/// Update's progress timeout covers a server that never answers.
	/// </summary>
	public IEnumerator ConnectMOServer(BossRaidRoomDesc desc, delegatePopupMessage okdlg, delegatePopupMessage errordlg = null) {

		if (NetworkCS.MOServer == null)
			NetworkCS.MOServer = instance;
        Debug.Log("Connect!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
		NetworkCS.MOServer.MOInstance ();

		NetworkCS.MOServer.ClearAllMOStorage ();

		ActiveProgress();

		NetworkCS.MOServer.LogIn (desc.roomidx, "1", desc.roomServerIp, desc.roomServerPort);

		bool bFailed = false;
		bConnecting = false;

		// Leaves the loop early only on FailedConnect with a nonzero result code. FailedConnect
		// with a zero code, as set by an exception in the enter handler, keeps the loop waiting.
		while (NetworkCS.MOServer.STATE != MOConnection.State.Logined) {
			if (NetworkCS.MOServer.STATE == MOConnection.State.FailedConnect && MoConnectionResultValue != 0) {
				CheckMoConnectionNetworkError ();
				if (errordlg != null)
					errordlg ();
				DisconnectState ();
				bFailed = true;
				break;
			}
			yield return null;
		}

		if (!bConnecting) {
			bConnecting = true;

			if (!bFailed) {

				// On the rejoin path the room description already stored is kept; only a fresh
				// entry stores desc.
				if (NetworkCS.bMoReconnectBackUp == true) {
					NetworkCS.bMoReconnectBackUp = false;
				} else {
					ManagerCS.instance.SetBossRaidRoomDesc (desc);
				}

				yield return null;

				ManagerCS.instance.bBossRaidDisconnectToNetwork = false;

				bHideProgress = true;
				// The tick constant is in milliseconds and is scaled to seconds here. For example,
				// a value of 5000 sends a keep-alive every 5.0 seconds.
				startKeepAlive (GameConstraints.BossRaid_KeepAliveTickTime * 0.001f);
				if (okdlg != null)
					okdlg ();
			}
		}
	}

	/// <summary>
	/// Reconnect variant of ConnectMOServer. It checks LogIn's result and bounds the wait with its
	/// own NetworkWaitTime timer. Both a failed LogIn and a timeout show a popup offering another
	/// reconnect or a return to the lobby, and they destroy this GameObject.
	/// </summary>
	public IEnumerator ReConnectMOServer(BossRaidRoomDesc desc, delegatePopupMessage okdlg, delegatePopupMessage errordlg = null) {

		if (NetworkCS.MOServer == null)
			NetworkCS.MOServer = instance;
        Debug.Log("Re Connect!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        NetworkCS.MOServer.MOInstance ();

		NetworkCS.MOServer.ClearAllMOStorage ();

		ActiveProgress();

		if(NetworkCS.MOServer.LogIn (desc.roomidx, "1", desc.roomServerIp, desc.roomServerPort) == true)
		{
			bool bFailed = false;
			bConnecting = false;
			bTimeOut =false;
			fTimer = 0.0f;

			// fTimer adds frame time until NetworkWaitTime; with a wait time of 10 and 60 frames
			// per second, about 600 frames pass before bTimeOut is set.
			while (NetworkCS.MOServer.STATE != MOConnection.State.Logined && bTimeOut == false) {
				if (NetworkCS.MOServer.STATE == MOConnection.State.FailedConnect && MoConnectionResultValue != 0) {
					CheckMoConnectionNetworkError();
					if (errordlg != null)
						errordlg ();
					DisconnectState ();
					bFailed = true;
					break;
				}
				fTimer +=Time.deltaTime;
				if(fTimer >= ManagerCS.NetworkWaitTime)
				{
					bTimeOut = true;
				}
				yield return null;
			}

			if(bTimeOut == true)
			{
				ManagerCS.instance.bBossRaidDisconnectToNetwork = true;
				bHideProgress = true;

				PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("BossRaidUI", 254, -105), NetworkCS.instance.ReConnectMoServer, delegate() {
					GoLobby();
				});

				Destroy (this.gameObject);
			}

			if (!bConnecting) {
				bConnecting = true;
				if (!bFailed) {
					
					yield return null;

					ManagerCS.instance.bBossRaidDisconnectToNetwork = false;

					bHideProgress = true;
					startKeepAlive (GameConstraints.BossRaid_KeepAliveTickTime * 0.001f);
					if (okdlg != null)
						okdlg ();
				}
			}
		}
		else
		{
			ManagerCS.instance.bBossRaidDisconnectToNetwork = true;
			bHideProgress = true;
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("BossRaidUI", 254, -105), NetworkCS.instance.ReConnectMoServer, delegate() {
				GoLobby();
			});

			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Turns on the keep-alive loop in Update with the given interval in seconds and restarts the
	/// timer. The first request therefore goes out one full interval later.
	/// </summary>
	private void startKeepAlive(float _tickTime)
	{
		bKeepAliveStart = true;
		fKeepAliveTickTime = _tickTime;
		fKeepAliveSpendTime = 0.0f;

		fKeepAliveResponseStartTime = System.DateTime.Now.Ticks;
	}

	/// <summary>
	/// Stops the loop in Update. bRevKeepAlive is left as it is, so a reply still outstanding keeps
	/// blocking sends until it arrives.
	/// </summary>
	private void endKeepAlive()
	{
		bKeepAliveStart = false;
		fKeepAliveSpendTime = 0.0f;
	}

	/// <summary>
	/// UI-side reader of NotificationBuf. It returns null during START and otherwise dequeues. In
	/// GAME_READY, GAME_START and GAME_END the in-game reader below can also dequeue, so whichever
	/// is called first takes the next packet.
	/// </summary>
	public MOProtocolData GetUseUINotificationBuf()
	{

		if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.START)
			return null;

		if(NetworkCS.MOStorage.NotificationBuf.Count > 0)
		{
			return NetworkCS.MOStorage.NotificationBuf.Dequeue();
		}

		return null;
	}

	/// <summary>
	/// In-game reader of NotificationBuf. It dequeues only in GAME_READY, GAME_START or GAME_END
	/// and returns null otherwise, or when the queue is empty.
	/// </summary>
	public MOProtocolData GetUseInGameNotificationBuf()
	{
		if (ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_READY ||
		    ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_START ||
		    ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState == BossRaidRoomState.GAME_END)
		{
			if(NetworkCS.MOStorage.NotificationBuf.Count > 0)
			{
				return NetworkCS.MOStorage.NotificationBuf.Dequeue();
			}
		}

		return null;
	}

	public int GetNotificationBufCount()
	{
		return NetworkCS.MOStorage.NotificationBuf.Count;
	}

	/// <summary>
	/// Shows the indicator only when no hide is pending, and records ConnectTime for Update's
	/// timeout. Resetting the keep-alive timer makes the keep-alive reply timeout count from this
	/// request as well.
	/// </summary>
	public void ActiveProgress()
	{
		if(bHideProgress == false)
		{
			bActiveProgress = true;
			NetworkCS.instance.LoadProgress.SetActive(true);

			ConnectTime = Time.time;
			fKeepAliveSpendTime = 0.0f;
		}
	}

	/// <summary>
	/// Turns MoConnectionResultValue into a popup. It returns true only for zero, which shows no
	/// popup.
	/// </summary>
	public static bool CheckMoConnectionNetworkError(delegatePopupMessage okdlg = null)
	{
		bool bActive = false;

		switch(MoConnectionResultValue)
		{
		case 0:
			bActive = true;
			break;

		
			// For these listed codes it sets bConnectFailError, which makes DisconnectState a
			// no-op. The popup's OK returns to the boss-raid ready screen and destroys the
			// MOConnection object. The code is not reset here.
			case 10042 : 
			{
				string msg = TableManagerCS.instance.GetErrorMsg(MoConnectionResultValue);
				bConnectFailError = true;
				PopupManager.instance.MakePopup(PopupType.OK, msg, delegate() {
					GameObject.Find("BattleManager").GetComponent<BattleManager>().SelectBossRaidReady();
					Destroy(GameObject.Find("MOConnection"));
				});
				return false;
			}

		case 10045: 
		case 10047:
		{
				string msg = TableManagerCS.instance.GetErrorMsg(MoConnectionResultValue);
				bConnectFailError = true;
				PopupManager.instance.MakePopup(PopupType.OK, msg, delegate() {
					GameObject.Find("BattleManager").GetComponent<BattleManager>().SelectBossRaidReady();
					Destroy(GameObject.Find("MOConnection"));
				});
				return false;
			}
		// Any other code shows its table message with okdlg and resets the stored code to zero, so
		// later responses are dispatched again. The method still returns false.
		default : 
		{
				PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.GetErrorMsg(MoConnectionResultValue) , okdlg);
			MoConnectionResultValue = 0;
			}
			break;
		}
		return bActive;
	}

	/// <summary>
	/// Wraps each int in a Numeric32 and appends it to NetworkCS.MissionData. Existing entries are
	/// kept, so calling it twice doubles the list.
	/// </summary>
	public void SetReceiveMissionDataToUI(List<int> _param)
	{
		Debug.Log("MoConnection - SetReceiveMissionDataToUI");
		for(int index = 0; index < _param.Count; index++)
		{
			ServerCommon.Numeric32 param = new ServerCommon.Numeric32 ();
			param.value = _param[index];
			NetworkCS.MissionData.Add (param);
		}
	}

	/// <summary>
	/// Clears bConnectFailError and the reconnect request and switches back to the adventure game
	/// type. This is the only place that lets DisconnectState act again after a listed connect
	/// error.
	/// </summary>
	public static void InitMoConnectionData()
	{
		bConnectFailError = false;
		NetworkCS.bMoReconnect = false;
		ManagerCS.instance.GameType = GAME_TYPE.ADVENTURE_GAME_TYPE;
	}


	/// <summary>
	/// Queues the connect outcome, with this connection as its processor, for Update to process on
	/// the main thread.
	/// </summary>
	public void notifyConnectingResult(int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex)
	{
		MOConnectResultEvent var = new MOConnectResultEvent();
		var.processor = this;
		var.bSuccess = bSuccess;
		var.ex = ex;
		var.requestID = requestID;
		var.sockdesc = sockdesc;
		lock (cmdlist)
		{
			cmdlist.Enqueue (var);
		}
	}

	/// <summary>
	/// Copies the first length bytes into a new array so that the queued event owns its bytes no
	/// matter what happens to the caller's buffer afterwards.
	/// </summary>
	public void notifyMessage(ASSOCKDESC sockdesc, int length, byte[] data)
	{
		MORecvMsgEvent var = new MORecvMsgEvent();
		var.processor = this;
		var.data = new byte[length];
		Array.Copy(data, var.data, length);
		var.sockdesc = sockdesc;
		var.length = length;
		lock (cmdlist)
		{
			cmdlist.Enqueue (var);
		}
	}

	public void notifyRegisterSocket(ASSOCKDESC sockdesc, string addressinfo)
	{
	}

	/// <summary>
	/// Queues the release so that socket teardown runs on the main thread in order with any
	/// messages already queued.
	/// </summary>
	public void notifyReleaseSocket(ASSOCKDESC sockdesc, int ercode)
	{
		MODisconnectEvent var = new MODisconnectEvent();
		var.processor = this;
		var.sockdesc = sockdesc;
		lock (cmdlist)
		{
			cmdlist.Enqueue (var);
		}
	}

	public void writeString(string msg)
	{

	}

}
