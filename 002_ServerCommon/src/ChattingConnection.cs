/*
 * Keeps one client connection to a chat server. It connects, logs in, sends chat lines and event
 * broadcasts, and hands decoded server packets to an IChattingConnectionReceiver. Each outgoing
 * request is built by MakeSendPacket into the single shared theSendPacket, which the calling
 * method posts at once. ASIOManager socket callbacks only queue event objects in cmdlist under a
 * lock. Update then takes at most one event per frame, and the Proc methods take the same
 * arguments to handle connect results, messages and socket release. The state field gates the
 * flow: LogIn starts only from None or Disconnected, a successful connect posts the stored login
 * request and moves to WaitLogined, and a zero login result code moves to Logined, which every
 * send method requires.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;	// for Type
using System.Linq;

using ServerCommon;
using MyServerLibCP4;
using Newtonsoft.Json;



/// <summary>
/// Callback surface for chat traffic. The five methods that take a retcode answer this client's own
/// requests, and they receive a null result object whenever retcode is nonzero. The rest are server
/// pushes that ProcMessage deserializes from the decrypted JSON and passes on without looking at
/// the code. notifyDisconnected is raised when the connect fails, when posting the login request
/// fails, and when the current socket is released.
/// </summary>
public interface IChattingConnectionReceiver {
	// 접속 성공시
	void LoginChattingsResult(int retcode, ServerCommon.Chattings.LoginChattingsResultParameter resultdata);
	// 접속 종료시
	void notifyDisconnected();
	
	// 채팅 메시지 공지
	void ChatMsgNotification(ServerCommon.Chattings.ChatMsgNotificationParameter param);
	// 영웅뽑기 정보 공지
	void PickHeroNotification(ServerCommon.Chattings.PickHeroNotificationParameter param);

	// 영웅강화 정보 공지
	void FusionHeroNotification(ServerCommon.Chattings.FusionHeroNotificationParameter param);

	// 공개 메시지 공지
	void PublicMsgNotification(ServerCommon.Chattings.PublicMsgNotificationParameter param);

	// 중요 메시지 공지
	void ImportantMsgNotification(ServerCommon.Chattings.NoticeMsgNotificationParameter param);

	// 영웅가챠 정보 공지
	void GetHeroByAdtRewardNotification(ServerCommon.Chattings.GetHeroByAdtRewardNotificationParameter param);

	// 영웅탑 정보 공지
	void GetHeroByTowerHeroNotification(ServerCommon.Chattings.GetHeroByTowerHeroNotificationParameter param);

	// 쿠폰으로 영웅얻기 정보 공지
	void GetHeroByCouponNotification(ServerCommon.Chattings.GetHeroByCouponNotificationParameter param);

	// 쿠폰으로 장비얻기 정보 공지
	void GetEquipByCouponNotification(ServerCommon.Chattings.GetEquipByCouponNotificationParameter param);

	// 장비제작으로 장비얻기 정보 공지
	void GetEquipByCraftingNotification(ServerCommon.Chattings.GetEquipByCraftingNotificationParameter param);

	// 장비뽑기 정보 공지
	void PickEquipNotification(ServerCommon.Chattings.PickEquipNotificationParameter param);

	// 영웅랜덤레벨업 정보 공지
	void HeroRandomLevelUpNotification(ServerCommon.Chattings.HeroRandomLevelUpNotificationParameter param);

	// 채팅채널변경 응답
	void ChangeChatChannelResult(int retcode, ServerCommon.Chattings.ChangeChatChannelResultParameter resultdata);

	// 길드채팅
	void GuildChatMsgNotification(ServerCommon.Chattings.GuildChatMsgNotificationParameter param);

	// 길드채팅채널입장
	void EnterGuildChatChannelResult(int retcode, ServerCommon.Chattings.EnterGuildChatChannelResultParameter resultdata);

	// 길드채팅채널퇴장
	void LeaveGuildChatChannelResult(int retcode, ServerCommon.Chattings.LeaveGuildChatChannelResultParameter resultdata);

	// 길드레이드 시작 공지
	void StartGuildRaidCombatNormalNotification(ServerCommon.Chattings.StartGuildRaidCombatNormalNotificationParameter resultdata);
	// 길드레이드 클리어시 공지
	void ClearGuildRaidCombatNormalNotification(ServerCommon.Chattings.ClearGuildRaidCombatNormalNotificationParameter resultdata);
	// 길드레이드 실패시 공지
	void FailGuildRaidCombatNormalNotification(ServerCommon.Chattings.FailGuildRaidCombatNormalNotificationParameter resultdata);
	// 길드레이드 보스 조우 공지
	void StartGuildRaidCombatBossNotification(ServerCommon.Chattings.StartGuildRaidCombatBossNotificationParameter resultdata);
	// 길드레이드 보스 결과시 공지
	void EndGuildRaidCombatBossNotification(ServerCommon.Chattings.EndGuildRaidCombatBossNotificationParameter resultdata);

	// 길드대화공지
	void GuildPublicMSGNotification(ServerCommon.Chattings.GuildPublicMSGNotificationParameter resultdata);

	// 길드보물찾기 진행중 대화
	void GuildTreasureHunterChatMsgNotification(ServerCommon.Chattings.GuildTreasureHunterChatMsgNotificationParameter resultdata);
	
	// 영웅깨우기공지
	void GetHeroByHeroAwakeningNotification(ServerCommon.Chattings.GetHeroByHeroAwakeningNotificationParameter resultdata);
	
	// 루비로 영웅진화 공지
	void RubyFusionHeroNotification(ServerCommon.Chattings.RubyFusionHeroNotificationParameter resultdata);
	
	// 운명의주사위(이벤트) 공지
	void GetCouponByLuckydiceNotification(ServerCommon.Chattings.Chat_BroadCastGetCouponByLuckyDiceNotificationParameter resultdata);
	
	// 보스레이드 방공지
	void GetBroadCastBossRaidRoomShoutNotification(ServerCommon.Chattings.BroadCastBossRaidRoomShoutNotificationParameter resultdata);
	
	// 보스레이드 상점 공지
	void GetHeroByBossRaidStoreNotification(ServerCommon.Chattings.BroadCastBossRaidShopPickHeroNotificationParameter resultdata);
	
	// 펫 뽑기 정보 공지
	void PickPetNotification(ServerCommon.Chattings.PickPetNotificationParameter param);
	
	// 펫 가챠 정보 공지
	void GetPetByAdtRewardNotification(ServerCommon.Chattings.GetPetByAdtRewardNotificationParameter param);

	// 펫 강화 정보 공지
	void FusionPetNotification(ServerCommon.Chattings.FusionPetNotificationParameter param);

	// 츠려로 영웅초월 공지
	void GetHeroByHeroSuperAwakeningNotification(ServerCommon.Chattings.GetHeroByHeroSuperAwakeningNotificationParameter param);
	
	// 리스토프 월드 결과
	void ChangeChatWorldResult(int retcode, ServerCommon.Chattings.ChangeChatWorldResultParameter resultdata);
}

/// <summary>
/// Derives from MonoBehaviour so that Update can drain socket events on Unity's main loop, and
/// implements INetworkReceiver so that ASIOManager can call the notify methods further down.
/// </summary>
public class ChattingConnection : MonoBehaviour, INetworkReceiver {
	
	/// <summary>
	/// Recent long messages sent through SendChatMsg, oldest first, used to flag exact repeats; its
	/// size is capped at GameConstraints.SpamTextListCount.
	/// </summary>
	private List<string> SpamTextList;
	/// <summary>
	/// IsSpamTimerStart and SpamStartTime mark when the current run of long messages began; only a
	/// short message ends the run.
	/// </summary>
	private bool IsSpamTimerStart;
	private float SpamStartTime;
	
	/// <summary>
	/// Connection lifecycle. LogIn sets WaitConnect, the connect and login results set WaitLogined
	/// and then Logined, and Close, failures and release set Disconnected. ProcMessage accepts
	/// packets only in Connected, WaitLogined or Logined.
	/// </summary>
	public enum State {
		None,
		
		WaitConnect,

		Connected,
		WaitLogined,
		Logined,

		Disconnected
	};

	/// <summary>
	/// Cached singleton. It is filled on first access of instance and cleared by
	/// CompulsiveInstance.
	/// </summary>
	private static ChattingConnection s_Instance = null;
	
	public static ChattingConnection instance {
		get {
			// A component already present in the scene is reused as it is. This getter calls Init
			// only for an object it creates itself, so a found component needs Init from another
			// path, such as ChatInstance, before LogIn can connect.
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(ChattingConnection)) as ChattingConnection;
			}
			
			if (s_Instance == null) {
				GameObject go = new GameObject("ChattingConnection");
				s_Instance = go.AddComponent(typeof(ChattingConnection)) as ChattingConnection;

				// The receiver and endpoint come from NetworkCS static fields, so these must be
				// set before the first access creates the object.
				s_Instance.Init(NetworkCS.ChatReceiver, NetworkCS.chatserver_ip, NetworkCS.chatserver_port, 1);
				
				// DontDestroyOnLoad keeps the connection, its socket and its event queue alive
				// across scene loads.
				DontDestroyOnLoad(go);
			}

			return s_Instance;
		}
	}

	/// <summary>
	/// Stores the receiver and endpoint and creates a new ASIOManager with this object as its
	/// INetworkReceiver, so calling Init again replaces netserver. It also empties the spam history
	/// and stops the spam timer.
	/// </summary>
	public void Init(IChattingConnectionReceiver receiver, string ip, int port, int cntid) {
		theReceiver = receiver;
		server_ip = ip;
		server_port = port;
		
		netserver = new ASIOManager(this, "ChattingConnection");
	
		// Each call appends ten more Cryption objects to prtCryptpools.
		for (int i = 0; i < 10; ++i) {
			Cryption new_cryption = new Cryption();
			prtCryptpools.Add(new_cryption);
		}
		
		SpamTextList = new List<string>();
		IsSpamTimerStart = false;
		SpamStartTime = 0.0f;
	}
	
	/// <summary>
	/// Acts on the static s_Instance, not necessarily on this object, and needs s_Instance to be
	/// set. It reruns Init with the NetworkCS chat endpoint and receiver.
	/// </summary>
	public void ChatInstance() {
		s_Instance.Init(NetworkCS.ChatReceiver, NetworkCS.chatserver_ip, NetworkCS.chatserver_port, 1);
	}

	/// <summary>
	/// Clears only the static reference; the GameObject and its socket remain. The next instance
	/// access searches the scene again and, if the old object still exists, returns it without
	/// calling Init.
	/// </summary>
	public void CompulsiveInstance() {
		s_Instance = null;
	}

	/// <summary>
	/// Asks the sender to drop the current socket and marks Disconnected at once. theSockdesc is
	/// kept here; if a release callback follows for this socket, ProcReleaseSocket clears it and
	/// notifies the receiver.
	/// </summary>
	public void Close() {
		if ( theSockdesc != null ) {
			theSockdesc.theSender.disconnectSocket( theSockdesc );
		}
		state = State.Disconnected;
	}

	/// <summary>
	/// Owns socket I/O for this connection and is created in Init; LogIn calls connectSocket on it.
	/// </summary>
	protected ASIOManager netserver;
	/// <summary>
	/// Socket of the current session. ProcConnectingResult sets it on a successful connect and
	/// ProcReleaseSocket clears it. The send methods use it directly and rely on the Logined check
	/// to run only after a connect.
	/// </summary>
	protected ASSOCKDESC theSockdesc;
	/// <summary>
	/// Set after each successful post. It is cleared when ProcMessage sees a matching result
	/// packet, on release, and when ProcConnectingResult catches an exception.
	/// </summary>
	protected bool bSending;

	/// <summary>
	/// Request id passed to connectSocket and expected back in ProcConnectingResult; a connect
	/// result that carries any other id is ignored.
	/// </summary>
	int cntReqID = 1;
	/// <summary>
	/// One buffer shared by every send: MakeSendPacket resets and refills it, and the caller posts
	/// it right after, so building a second packet before posting the first would overwrite it.
	/// </summary>
	protected  Packet theSendPacket = new Packet();
	protected List<Cryption> prtCryptpools = new List<Cryption>();
	/// <summary>
	/// Counts packets built by MakeSendPacket, including ones whose post later fails.
	/// </summary>
	protected int sentCnt;
	
	/// <summary>
	/// Written by the public methods and by the main-loop handlers; STATE exposes it read-only.
	/// </summary>
	State state;
	public State STATE {
		get {	return state;	}
	}

	/// <summary>
	/// Target of all results and notifications, set in Init and cleared by CompulsiveClose.
	/// </summary>
	protected IChattingConnectionReceiver theReceiver;
	protected string server_ip;

	protected int server_port;

	/// <summary>
	/// Hand-off between socket callbacks and Update. Every access in this class takes
	/// lock(cmdlist), and the queue is public, so any outside access needs the same lock.
	/// </summary>
	public Queue<ChattingEvent> cmdlist = new Queue<ChattingEvent>();
	
	Packet leftBuffer = new Packet(1024*400);
	Packet tempBuffer = new Packet(1024*400);
	
	/// <summary>
	/// Starts an asynchronous connect and stores the login fields. A true result only means the
	/// connect was posted; the outcome arrives later through ProcConnectingResult and
	/// LoginChattingsResult. LoginFail set to true first forces Disconnected, so a retry is
	/// accepted from any state, and it also keeps the pending ReceiveChatMessage queue instead of
	/// clearing it.
	/// </summary>
	public bool LogIn(string ctoken, string nickname, string langcode, byte prevArenaGrade, byte prevArenaGrade_ex, int guildidx = 0, bool LoginFail = false) {
		if (LoginFail) {state = State.Disconnected;}
		switch ( state ) 
		{
		case State.None:
		case State.Disconnected:
			if (LoginFail == false) {NetworkCS.ReceiveChatMessage.Clear();}
			// long.Parse runs outside the try, so a ctoken that is not a decimal integer in the
			// long range throws to the caller before any connect is tried. The fields are kept in
			// loginParam because the request is only sent once the connect succeeds.
			loginParam.pid = long.Parse(ctoken); loginParam.nickname = nickname; loginParam.langCode = langcode; loginParam.prevArenaGrade = prevArenaGrade; loginParam.prevArenaGrade_ex = prevArenaGrade_ex; loginParam.guildNo = guildidx; loginParam.countrycode = ApplicationData.HiveCountryFlag;
			try
			{
				// A nonzero return means the connect could not be posted. The state is not
				// advanced to WaitConnect, so LogIn can be called again.
				if ( netserver.connectSocket( cntReqID, SC_LogicLeaderServer.LLCSocket.GetLLCPrototype().Clone(), server_ip, server_port ) != 0 ) {
					Debug.Log (string.Format( "[Chattings] connect fail as noneposting" ) );
					return false;
				}
			}
			catch ( Exception e ) {
				// An exception from the connect attempt is logged and reported as false, with the
				// state likewise left before WaitConnect.
				Debug.LogError (string.Format( "[Chattings] connect fail as Exception : {0}", e ) );
				return false;
			}
			// WaitConnect makes further LogIn calls return false and makes ProcMessage drop
			// anything received until the login request is sent.
			state = State.WaitConnect;
			break;
		default:
			return false;
		}

		Debug.Log (string.Format( "[Chattings] tryconnect success" ) );
		return true;
	}

	ServerCommon.Chattings.LoginChattingsRequestParameter loginParam = new ServerCommon.Chattings.LoginChattingsRequestParameter();

	/// <summary>
	/// Requests a move to another chat channel. The answer comes back through
	/// ChangeChatChannelResult, with a null result when the code is nonzero.
	/// </summary>
	public bool ChangeChatChannel(int channelidx) {
		if ( state != State.Logined )
		{	
			Debug.Log (string.Format( "[Chattings] ChangeChatChannel fail as stateerror {0}", state ) );
			return false;
		}
		
		// Channel numbers start at 1, so 0 and negative values are refused locally without
		// sending.
		if ( 1 > channelidx ) {
			Debug.Log (string.Format("[Chattings] ChangeChatChannel fail as channelidx param is under 1"));
			return false;
		}

		ServerCommon.Chattings.ChangeChatChannelRequestParameter param = new ServerCommon.Chattings.ChangeChatChannelRequestParameter();
		param.channelidx = channelidx;;
		MakeSendPacket((int)ServerCommon.PacketType.ChangeChatChannelRequestParameter, param);
		
		// Posting must directly follow MakeSendPacket because theSendPacket is shared. A nonzero
		// return counts as failure and leaves bSending unchanged.
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send ChangeChatChannel fail"));
			return false;
		}
		
		// Marks an outstanding request; ProcMessage clears it when the matching result arrives.
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Same flow as ChangeChatChannel, with worldidx placed in the channeltype field and no range
	/// check. The answer arrives through ChangeChatWorldResult.
	/// </summary>
	public bool ChangeChatWorld(int worldidx) {
		if ( state != State.Logined )
		{	
			Debug.Log (string.Format( "[Chattings] ChangeChatWorld fail as stateerror {0}", state ) );
			return false;
		}
		
		ServerCommon.Chattings.ChangeChatWorldRequestParameter param = new ServerCommon.Chattings.ChangeChatWorldRequestParameter();
		param.channeltype = worldidx;;
		MakeSendPacket((int)ServerCommon.PacketType.ChangeChatWorldRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send ChangeChatChannel fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Sends a world chat line after deciding whether to mark it as spam. A flagged message is
	/// still sent, with bSpam true, so the server receives the decision rather than the client
	/// dropping the line.
	/// </summary>
	public bool SendChatMsg(string chatmsg) {
		if ( state != State.Logined )
		{	
			Debug.Log (string.Format( "[Chattings] SendChatMsg fail as stateerror {0}", state ) );
			return false;
		}
		
		// Null or empty text is refused before any spam bookkeeping, so it neither starts nor
		// resets the timer.
		if ( string.IsNullOrEmpty( chatmsg ) )
		{
			Debug.Log (string.Format("[Chattings] SendChatMsg fail as chatmsg param is null or empty"));
			return false;
		}

		ServerCommon.Chattings.SendChatMsgRequestParameter param = new ServerCommon.Chattings.SendChatMsgRequestParameter();
		param.chatmsg = chatmsg;
		param.bSpam = false;
		
		// Only messages at least SpamTextLength long enter the spam checks. The first one starts
		// the timer. Any later long message sent SpamTextTime seconds or more after that start is
		// flagged, because only a short message resets the timer. With a time of, say, 10 s and a
		// run starting at 100 s, long messages at 105 s pass this test, and those at 111 s and
		// after are flagged until a short one is sent.
		if(chatmsg.Length >= GameConstraints.SpamTextLength) {
			if(IsSpamTimerStart == false) {
				IsSpamTimerStart = true;
				SpamStartTime = Time.time;
			} else if ( (Time.time - SpamStartTime) >= GameConstraints.SpamTextTime ) {
				param.bSpam = true;
				Debug.LogWarning("3. SpamTextTime타임동안 SpamTextLength자가 넘는 텍스트가 들어왔는가 - 스팸");
			}
			
			// A message not already flagged by the timer is compared by exact string equality with
			// the stored history. A repeat is flagged and not stored again, and messages flagged
			// by the timer are never stored.
			if(param.bSpam == false) {
				if(SpamTextList.Exists(x=>x.Equals(chatmsg))) {
					param.bSpam = true;
					Debug.LogWarning("3. 이전 저장된 채팅과 동일 - 스팸");
				} else {
					// New text is appended, and once the list holds more than SpamTextListCount
					// entries the oldest is removed. With a cap of 3, sending A, B, C and D leaves
					// B, C and D, and A can then be sent again without being flagged.
					SpamTextList.Add(chatmsg);
					if(SpamTextList.Count > GameConstraints.SpamTextListCount)
						SpamTextList.RemoveAt(0);
					param.bSpam = false;
				}
			}
		} else {
			// A short message ends the run, so the next long message restarts the timer from its
			// own time. Short messages are not stored for the repeat check.
			IsSpamTimerStart = false;
		}
		MakeSendPacket((int)ServerCommon.PacketType.SendChatMsgRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0) {
			Debug.Log (string.Format("[Chattings] try send SendChatMsg fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Asks the server to announce a hero pick to all players. The grade lookup runs before the
	/// login and zero checks, so a hero below grade 5 returns false without a log even when logged
	/// out. Grade 4 gives 4 &lt; 5 and is dropped; grade 5 and above is sent.
	/// </summary>
	public bool BroadCastPickHero( int heroidx ) {
		// 4성 이하 용병은 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.HeroTable.GetGrade(heroidx) < GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastPickHero fail as stateerror {0}", state ) );
			return false;
		}
		
		// The zero check comes after the grade lookup, so GetGrade(0) is already called before
		// this rejects index 0.
		if ( 0 == heroidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastPickHero fail as heroidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastPickHeroRequestParameter param = new ServerCommon.Chattings.BroadCastPickHeroRequestParameter();
		param.heroidx = heroidx;
		// The request carries only heroidx; the matching BroadCastPickHeroResultParameter just
		// clears bSending in ProcMessage.
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastPickHeroRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastPickHero fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Same filters and check order as BroadCastPickHero, for a hero fusion; only the request type
	/// and log text differ.
	/// </summary>
	public bool BroadCastFusionHero( int heroidx ) {
		// 4성 이하 용병은 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.HeroTable.GetGrade(heroidx) < GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastFusionHero fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == heroidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastFusionHero fail as heroidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastFusionHeroRequestParameter param = new ServerCommon.Chattings.BroadCastFusionHeroRequestParameter();
		param.heroidx = heroidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastFusionHeroRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastFusionHero fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Same grade-5 filter and check order as the other hero broadcasts, sent as
	/// BroadCastGetHeroByAdtRewardRequestParameter.
	/// </summary>
	public bool BroadCastGetHeroByAdtReward(int heroidx) {
		// 4성 이하 용병은 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.HeroTable.GetGrade(heroidx) < GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetHeroByAdtReward fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == heroidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastGetHeroByAdtReward fail as heroidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastGetHeroByAdtRewardRequestParameter param = new ServerCommon.Chattings.BroadCastGetHeroByAdtRewardRequestParameter();
		param.heroidx = heroidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetHeroByAdtRewardRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetHeroByAdtReward fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Same grade-5 filter and check order, announcing a hero obtained through the TowerHero route.
	/// </summary>
	public bool BroadCastGetHeroByTowerHero( int heroidx ) {
		// 4성 이하 용병은 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.HeroTable.GetGrade(heroidx) < GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetHeroByTowerHero fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == heroidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastGetHeroByTowerHero fail as heroidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastGetHeroByTowerHeroRequestParameter param = new ServerCommon.Chattings.BroadCastGetHeroByTowerHeroRequestParameter();
		param.heroidx = heroidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetHeroByTowerHeroRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetHeroByTowerHero fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Same grade-5 filter and check order, announcing a hero obtained from a coupon.
	/// </summary>
	public bool BroadCastGetHeroByCoupon( int heroidx ) {
		// 4성 이하 용병은 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.HeroTable.GetGrade(heroidx) < GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetHeroByCoupon fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == heroidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastGetHeroByCoupon fail as heroidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastGetHeroByCouponRequestParameter param = new ServerCommon.Chattings.BroadCastGetHeroByCouponRequestParameter();
		param.heroidx = heroidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetHeroByCouponRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetHeroByCoupon fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Equipment version of the grade filter. The grade comes from the EquipItemTable FindAbility
	/// result, with the same threshold of 5 and the same order: grade, then login, then the zero
	/// index.
	/// </summary>
	public bool BroadCastGetEquipByCoupon( int equipidx ) {
		// 4성 이하 장비는 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.EquipItemTable.FindAbility(equipidx).grade < GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetEquipByCoupon fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == equipidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastGetEquipByCoupon fail as equipidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastGetEquipByCouponRequestParameter param = new ServerCommon.Chattings.BroadCastGetEquipByCouponRequestParameter();
		param.equipidx = equipidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetEquipByCouponRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetEquipByCoupon fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Same equipment grade filter as BroadCastGetEquipByCoupon, sent as the crafting request type.
	/// </summary>
	public bool BroadCastGetEquipByCrafting( int equipidx ) {
		// 4성 이하 장비는 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.EquipItemTable.FindAbility(equipidx).grade < GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetEquipByCrafting fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == equipidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastGetEquipByCrafting fail as equipidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastGetEquipByCraftingRequestParameter param = new ServerCommon.Chattings.BroadCastGetEquipByCraftingRequestParameter();
		param.equipidx = equipidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetEquipByCraftingRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetEquipByCrafting fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Same equipment grade filter and check order, sent as BroadCastPickEquipRequestParameter.
	/// </summary>
	public bool BroadCastPickEquip( int equipidx ) {
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.EquipItemTable.FindAbility(equipidx).grade < GradeWhiteList) return false;
		
		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastPickEquipRequestParameter fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == equipidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastPickEquipRequestParameter fail as equipidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastPickEquipRequestParameter param = new ServerCommon.Chattings.BroadCastPickEquipRequestParameter();
		param.equipidx = equipidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastPickEquipRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastPickEquipRequestParameter fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Here the threshold applies to the level gain, not to a grade: lvup &lt;= 5 returns false, so
	/// a gain of 5 is dropped and 6 is sent. There is no table lookup and no zero check on heroidx.
	/// </summary>
	public bool BroadCastHeroRandomLevelUp( int heroidx, int lvup ) {
		// 랜덤 레벨업 결과가 6 이상만 세계채팅으로 발생한다.
		int GradeWhiteList = 5;
		if (lvup <= GradeWhiteList) return false;

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastPickEquip fail as stateerror {0}", state ) );
			return false;
		}

		ServerCommon.Chattings.BroadCastHeroRandomLevelUpRequestParameter param = new ServerCommon.Chattings.BroadCastHeroRandomLevelUpRequestParameter();
		param.heroidx = heroidx;
		param.lvup = lvup;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastHeroRandomLevelUpRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastPickEquip fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// No grade or index filter: any call made while Logined sends heroidx together with the
	/// awakened passive skill id.
	/// </summary>
	public bool BroadCastGetAwakenHero(int heroidx, int awakenskill) {
		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetAwakenHero fail as stateerror {0}", state ) );
			return false;
		}
		
		ServerCommon.Chattings.BroadCastGetHeroByHeroAwakeningRequestParameter param = new ServerCommon.Chattings.BroadCastGetHeroByHeroAwakeningRequestParameter();
		param.heroidx = heroidx;
		param.PassiveSkillID = awakenskill;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetHeroByHeroAwakeningRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetAwakenHero fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	// 영웅진화(진화연금서사용)
	public bool BroadCastGetEvolutionHero(int heroidx) {
		// Uses the same BroadCastRubyFusionHeroRequestParameter type as BroadCastRubyFusionHero
		// but skips its grade and zero checks, so a hero of any grade is announced.
		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetEvolutionHero fail as stateerror {0}", state ) );
			return false;
		}
		
		ServerCommon.Chattings.BroadCastRubyFusionHeroRequestParameter param = new ServerCommon.Chattings.BroadCastRubyFusionHeroRequestParameter();
		param.heroidx = heroidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastRubyFusionHeroRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastRubyFusionHeroRequestParameter fail"));
			return false;
		}
		bSending = true;
		return true;
	}
	
	// 영웅초월
	public bool BroadCastGetSuperAwakenHero(int heroidx, int awakenskill1, int awakenskill2) {
		// No grade or index filter; both passive skill ids are sent as given.
		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetAwakenHero fail as stateerror {0}", state ) );
			return false;
		}
		
		ServerCommon.Chattings.BroadCastGetHeroByHeroSuperAwakeningRequestParameter param = new ServerCommon.Chattings.BroadCastGetHeroByHeroSuperAwakeningRequestParameter();
		param.heroidx = heroidx;
		param.PassiveSkillID1 = awakenskill1;
		param.PassiveSkillID2 = awakenskill2;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetHeroByHeroSuperAwakeningRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetHeroByHeroSuperAwakeningRequestParameter fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Joins the chat channel of guildidx with no local range check. The answer arrives through
	/// EnterGuildChatChannelResult, with a null result on a nonzero code.
	/// </summary>
	public bool EnterGuildChatChannel( int guildidx )
	{
		if ( state != State.Logined )
		{	
			Debug.Log (string.Format( "[Chattings] EnterGuildChatChannel fail as stateerror {0}", state ) );
			return false;
		}

		ServerCommon.Chattings.EnterGuildChatChannelRequestParameter param = new ServerCommon.Chattings.EnterGuildChatChannelRequestParameter();
		param.guildidx = guildidx; MakeSendPacket((int)ServerCommon.PacketType.EnterGuildChatChannelRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send EnterGuildChatChannel fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Sends a request parameter with no fields set; the outcome arrives through
	/// LeaveGuildChatChannelResult.
	/// </summary>
	public bool LeaveGuildChatChannel()
	{
		if ( state != State.Logined )
		{	
			Debug.Log (string.Format( "[Chattings] LeaveGuildChatChannel fail as stateerror {0}", state ) );
			return false;
		}

		ServerCommon.Chattings.LeaveGuildChatChannelRequestParameter param = new ServerCommon.Chattings.LeaveGuildChatChannelRequestParameter();
		MakeSendPacket((int)ServerCommon.PacketType.LeaveGuildChatChannelRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send LeaveGuildChatChannel fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Unlike SendChatMsg, there is no empty-text check and no spam marking: the text is serialized
	/// as given.
	/// </summary>
	public bool SendGuildChatMsg( string chatmsg ) {
		if ( state != State.Logined )
		{	
			Debug.Log (string.Format( "[Chattings] SendGuildChatMsg fail as stateerror {0}", state ) );
			return false;
		}

		ServerCommon.Chattings.SendGuildChatMsgRequestParameter param = new ServerCommon.Chattings.SendGuildChatMsgRequestParameter();
		param.chatmsg = chatmsg;
		MakeSendPacket((int)ServerCommon.PacketType.SendGuildChatMsgRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send SendGuildChatMsg fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Same grade-5 filter and zero check as the other hero broadcasts, so only heroes of grade 5
	/// or above reach the server as ruby fusion announcements.
	/// </summary>
	public bool BroadCastRubyFusionHero( int heroidx ) {
		// 4성 이하 용병은 세계공지 하지 않는다.
		int GradeWhiteList = 5;
		if (TableManagerCS.instance.HeroTable.GetGrade(heroidx) < GradeWhiteList) return false;


		if ( state != State.Logined )
		{	
			Debug.Log (string.Format( "[Chattings] BroadCastRubyFusionHero fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == heroidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastRubyFusionHero fail as heroidx param is 0"));
			return false;
		}

		ServerCommon.Chattings.BroadCastRubyFusionHeroRequestParameter param = new ServerCommon.Chattings.BroadCastRubyFusionHeroRequestParameter();
		param.heroidx = heroidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastRubyFusionHeroRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastRubyFusionHero fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// No table filter here: only the login state and a couponId of 0 are checked.
	/// </summary>
	public bool BroadCastGetCouponByLuckyDice(int couponId) {
		if ( state != State.Logined ) {
			Debug.Log (string.Format( "[Chattings] BroadCastGetCouponByLuckyDice fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == couponId ) {
			Debug.Log (string.Format("[Chattings] BroadCastGetCouponByLuckyDice fail as couponId param is 0"));
			return false;
		}
		
		ServerCommon.Chattings.Chat_BroadCastGetCouponByLuckyDiceRequestParameter param = new ServerCommon.Chattings.Chat_BroadCastGetCouponByLuckyDiceRequestParameter();
		param.couponId = couponId;
		MakeSendPacket((int)ServerCommon.PacketType.Chat_BroadCastGetCouponByLuckyDiceRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetCouponByLuckyDice fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Shouts a boss raid room to other players. The difficulty enum is sent as its integer value,
	/// and the room number stays 64-bit.
	/// </summary>
	public bool BroadCastBossRaidRoomShout(Int64 _roomno, int _type, bool _private, ServerCommon.Enums.BossRaidDifficult _difficult) {
		if ( state != State.Logined ) {
			Debug.Log (string.Format( "[Chattings] BroadCastBossRaidRoomShout fail as stateerror {0}", state ) );
			return false;
		}
		
		ServerCommon.Chattings.BroadCastBossRaidRoomShoutRequestParameter param = new ServerCommon.Chattings.BroadCastBossRaidRoomShoutRequestParameter();
		param.roomno = _roomno;
		param.shout_type = _type;
		param.bPrivate = _private;
		param.difficult = (int)_difficult;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastBossRaidRoomShoutRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastBossRaidRoomShout fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	public bool BroadCastGetHeroByBossRaidStore(int heroidx) {
		// Same grade threshold as the other hero broadcasts, written as the literal 5.
		if ( TableManagerCS.instance.HeroTable.GetGrade(heroidx) < 5 ) return false;
		
		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetHeroByBossRaidStore fail as stateerror {0}", state ) );
			return false;
		}
		
		if ( 0 == heroidx ) {
			Debug.Log (string.Format("[Chattings] BroadCastGetHeroByBossRaidStore fail as heroidx param is 0"));
			return false;
		}
		
		ServerCommon.Chattings.BroadCastBossRaidShopPickHeroRequestParameter param = new ServerCommon.Chattings.BroadCastBossRaidShopPickHeroRequestParameter();
		param.heroidx = heroidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastBossRaidShopPickHeroRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetHeroByBossRaidStore fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}

	/// <summary>
	/// Pets use their own threshold. An index for which FindPetBase returns null, or a pet of grade
	/// 3 or lower, returns false, so grade 4 and above is announced. Both checks run before the
	/// login check and return without logging.
	/// </summary>
	public bool BroadCastPickPet( int _petidx ) {
		ServerCommon.DataTables.Pets.PetPrime petBase = TableManagerCS.instance.PetTable.FindPetBase(_petidx);
		if(petBase == null) {
			return false;
		} else {
			if(petBase.grade <= 3) {
				return false;
			}
		}

		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastPickPet fail as stateerror {0}", state ) );
			return false;
		}

		ServerCommon.Chattings.BroadCastPickPetRequestParameter param = new ServerCommon.Chattings.BroadCastPickPetRequestParameter();
		param.petidx = _petidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastPickPetRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastPickPet fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Same pet lookup and grade-4 threshold as BroadCastPickPet, sent as the AdtReward request
	/// type.
	/// </summary>
	public bool BroadCastGetPetByAdtReward( int _petidx ) {
		ServerCommon.DataTables.Pets.PetPrime petBase = TableManagerCS.instance.PetTable.FindPetBase(_petidx);
		if(petBase == null) {
			return false;
		} else {
			if(petBase.grade <= 3) {
				return false;
			}
		}
		
		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastGetPetByAdtRewardRequestParameter fail as stateerror {0}", state ) );
			return false;
		}
		
		ServerCommon.Chattings.BroadCastGetPetByAdtRewardRequestParameter param = new ServerCommon.Chattings.BroadCastGetPetByAdtRewardRequestParameter();
		param.petidx = _petidx;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastGetPetByAdtRewardRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastGetPetByAdtRewardRequestParameter fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Same pet filter, also sending the two passive skill ids from the fusion.
	/// </summary>
	public bool BroadCastFusionPet(int _petidx, int _passiveSkillIdx1, int _passiveSkillIdx2) {
		ServerCommon.DataTables.Pets.PetPrime petBase = TableManagerCS.instance.PetTable.FindPetBase(_petidx);
		if(petBase == null) {
			return false;
		} else {
			if(petBase.grade <= 3) {
				return false;
			}
		}
		
		if ( state != State.Logined )
		{
			Debug.Log (string.Format( "[Chattings] BroadCastFusionPetRequestParameter fail as stateerror {0}", state ) );
			return false;
		}
		
		ServerCommon.Chattings.BroadCastFusionPetRequestParameter param = new ServerCommon.Chattings.BroadCastFusionPetRequestParameter();
		param.petidx = _petidx;
		param.PassiveSkillID1 = _passiveSkillIdx1;
		param.PassiveSkillID2 = _passiveSkillIdx2;
		MakeSendPacket((int)ServerCommon.PacketType.BroadCastFusionPetRequestParameter, param);
		
		if (theSockdesc.theSender.postingSend(theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer) != 0)
		{
			Debug.Log (string.Format("[Chattings] try send BroadCastFusionPetRequestParameter fail"));
			return false;
		}
		
		bSending = true;
		
		return true;
	}
	
	/// <summary>
	/// Builds one request into theSendPacket in this order: the int 8, the packet type id, the
	/// wrapped key, the wrapped IV, the encrypted JSON of paramobj, and finally a uint checksum.
	/// DisamField reads replies with an extra error-code int between the IV and the payload, so
	/// requests and replies do not share one layout.
	/// </summary>
	protected void MakeSendPacket( int id, object paramobj )
	{
		// Each outgoing packet gets a fresh key/IV pair. The pair itself travels in the packet,
		// wrapped by the global cryption, so the receiver needs no agreed rotation.
		Cryption cryption = new Cryption();
		theSendPacket.Reset(); 
		theSendPacket.WriteInt( 8 ); 
		theSendPacket.WriteInt( id );
		theSendPacket.WriteString( NetworkCS.GlobalCryption.Encrypt( cryption.KeyBase64String ) );
		theSendPacket.WriteString( NetworkCS.GlobalCryption.Encrypt( cryption.IVBase64String ) );
		// Newtonsoft serializes the public members of paramobj, and the JSON text is what gets
		// encrypted, not a binary form.
		string plaint_json = JsonConvert.SerializeObject( paramobj );
		theSendPacket.WriteString( cryption.Encrypt( plaint_json ) );
		// The first argument is the length written so far plus the 4 bytes of the uint checksum
		// appended below, which is the final packet size. With 100 bytes written, it is 104.
		theSendPacket.SetInt(theSendPacket.PacketLen + 0 + 4, 0);
		
		uint shsum = 0;
		// SumBytes runs after the size is set and before the checksum is written, so whatever it
		// sums already includes the final size.
		theSendPacket.SumBytes(ref shsum);
		theSendPacket.WriteUint(shsum);
		// The counter is bumped only after the packet is built, so a serialization exception
		// leaves it where it was.
		++sentCnt;
	}
	
	/// <summary>
	/// Only queues the outcome, so that state, theSockdesc and the receiver are touched from
	/// Update. It adds without removing anything, though a later message burst can still evict it.
	/// </summary>
	public void notifyConnectingResult( int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex )
	{
		ChatConnectResultEvent e = new ChatConnectResultEvent();
		e.processor = this; e.bSuccess = bSuccess; e.ex = ex; e.requestID = requestID; e.sockdesc = sockdesc;
		lock (cmdlist) {
			cmdlist.Enqueue(e);
		}
	}

	public void notifyMessage( ASSOCKDESC sockdesc, int length, byte[] data )
	{
		ChatRecvMsgEvent e = new ChatRecvMsgEvent();
		e.processor = this; 
		// Copies exactly length bytes, so the queued event holds its own array independent of
		// whatever happens to the caller's buffer afterwards.
		e.data = new byte[length]; Array.Copy(data, e.data, length); 
		e.sockdesc = sockdesc; e.length = length;
		// The queue keeps at most about 51 pending events. Under a burst the oldest event is
		// dropped, and that may be a login or channel result, not only a chat notice. This
		// callback can run off the main thread while Update dequeues, so the queue is locked.
		lock (cmdlist) {
			if(cmdlist.Count > 50)
			{
				cmdlist.Dequeue();
			}
			cmdlist.Enqueue(e);
		}
	}
	
	/// <summary>
	/// Registration needs no action; a successful connect is handled through
	/// notifyConnectingResult.
	/// </summary>
	public void notifyRegisterSocket( ASSOCKDESC sockdesc, string addressinfo ) {

	}

	/// <summary>
	/// Queues a release event for any socket. ProcReleaseSocket later ignores sockets other than
	/// the current one, and the error code is not passed on.
	/// </summary>
	public void notifyReleaseSocket( ASSOCKDESC sockdesc, int ercode )
	{
		ChatDisconnectEvent e = new ChatDisconnectEvent();
		e.processor = this;	e.sockdesc = sockdesc;
		lock (cmdlist) {
			cmdlist.Enqueue(e);
		}
	}
	
	/// <summary>
	/// Logging hook of INetworkReceiver, forwarding text to the Unity console.
	/// </summary>
	public void writeString(string msg) {
		Debug.Log(msg);
	}

	/// <summary>
	/// Acts on s_Instance rather than this, so it does nothing once CompulsiveInstance has cleared
	/// the reference.
	/// </summary>
	void ApplicationQuit() {
		if (null != s_Instance) {
			s_Instance.Close();
		}
	}

	void Start() {
	}

	// Update is called once per frame
	void Update() {		
		// At most one event is processed per frame. At 60 frames per second the queue drains 60
		// events per second, so a sustained faster inflow of messages keeps evicting the oldest
		// entries.
		try {
			ChattingEvent eventview = null;
			lock (cmdlist) {
				if (0 < cmdlist.Count) {
					// Dequeue happens inside the lock and Process outside it, so a slow handler
					// does not hold the lock while socket callbacks try to enqueue.
					eventview = cmdlist.Dequeue();
				}
			}
			// Any exception from an event is logged and dropped here, so a bad packet loses only
			// that event and the loop keeps running on the next frame.
			if (eventview != null) {
				eventview.Process();
			}
		} catch ( Exception ex ) {
			Debug.LogError(ex);
		}
	}

	/// <summary>
	/// Handles a queued connect outcome. On success it stores the socket, posts the login request
	/// built from loginParam and moves to WaitLogined. On failure, or if the post fails, it moves
	/// to Disconnected and calls notifyDisconnected. An exception inside is logged, marks
	/// Disconnected, clears bSending and is thrown again, and Update then logs it.
	/// </summary>
	public void ProcConnectingResult( int requestID, ASSOCKDESC sockdesc, bool bSuccess, Exception ex ) {
		try
		{
			// cntReqID does not change in this class, so this only filters out results that carry
			// another request id.
			if ( requestID != cntReqID )
			{
				Debug.Log (string.Format( "[Chattings] resultconnect fail as reqid not match {0} != {1}", requestID, cntReqID ) );
				return;
			}

			if (bSuccess)
			{
				Debug.Log (string.Format( "[Chattings] connect success and try send login" ) );
				
				// theSockdesc is set before posting because postingSend takes it, and all later
				// sends and the release check rely on it.
				theSockdesc = sockdesc;
		
				// loginParam still holds the fields stored by the latest LogIn call, so the
				// request reflects that call.
				MakeSendPacket( (int)ServerCommon.PacketType.LoginChattingsRequestParameter, loginParam );
				
				if ( theSockdesc.theSender.postingSend( theSockdesc, theSendPacket.PacketLen, theSendPacket.Buffer ) != 0 ) {
					Debug.Log (string.Format("[Chattings] try send login fail"));
					state = State.Disconnected;
					theReceiver.notifyDisconnected();
					return;
				}
				
				// WaitLogined lets ProcMessage accept the login reply, while the send methods
				// still refuse until Logined.
				state = State.WaitLogined;
				bSending = true;
			}
			else
			{
				Debug.Log (string.Format("[Chattings] connect fail as {0}", ex.Message));
				// Disconnected lets a later LogIn start over.
				state = State.Disconnected;
				
				theReceiver.notifyDisconnected();
			}
		}
		catch ( Exception e )
		{
			Debug.Log (string.Format("[Chattings] resultconnect exception from internal {0}", e.Message));
			state = State.Disconnected;
			bSending = false;
			throw e;
		}
	}

	/// <summary>
	/// Dispatches one received packet by its protocol id. Packets that arrive in None, WaitConnect
	/// or Disconnected, or before a socket is stored, are dropped. When the server's code is
	/// nonzero the plaintext stays empty, and the request-result cases pass null to the receiver.
	/// Protocol ids not listed fall through the switch with no effect.
	/// </summary>
	public void ProcMessage( ASSOCKDESC sockdesc, int length, byte[] data ) {
		switch ( state )
		{
		case State.Connected:
		case State.WaitLogined:
		case State.Logined:
			break;
		default:
			Debug.Log (string.Format("[Chattings] recv {0} BUT state ERRPR {1}", length, state));
			return;
		}

		if ( theSockdesc == null ) {
			return;
		}
		
		int offset = 0;
		// The header is two 4-byte ints, size and protocol id, read in the machine's byte order by
		// BitConverter.
		int allocLen = BitConverter.ToInt32(data, offset); offset += 4;
		int protocol = BitConverter.ToInt32(data, offset);
		
		string plaint = string.Empty;
		// DisamField parses the whole packet again from offset 0 and fills plaint only when the
		// server's code is 0.
		int retcode = DisamField( length, data, 0, ref plaint );
		switch ( (ServerCommon.PacketType) protocol ) {
		case PacketType.LoginChattingsResultParameter:
			{
				// A login reply clears bSending whatever its code. On a nonzero code the receiver
				// gets null and the state stays WaitLogined, so LogIn is refused until LoginFail
				// or a socket release moves the state to Disconnected.
				bSending = false;
				if ( retcode != 0 ) {
					theReceiver.LoginChattingsResult( retcode, null );
					return;
				}
				ServerCommon.Chattings.LoginChattingsResultParameter resultdata = JsonConvert.DeserializeObject<ServerCommon.Chattings.LoginChattingsResultParameter>( plaint );
				// The receiver is called before the state becomes Logined, so inside
				// LoginChattingsResult STATE still reads WaitLogined and the send methods return
				// false.
				theReceiver.LoginChattingsResult( retcode, resultdata );
				state = State.Logined;
			}
			break;
				
		case PacketType.ChatMsgNotificationParameter:
			{
				// Notification packets are deserialized and forwarded without looking at retcode,
				// and they leave bSending alone.
				ServerCommon.Chattings.ChatMsgNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.ChatMsgNotificationParameter>( plaint );
				theReceiver.ChatMsgNotification(param);
			}
			break;
		case PacketType.PickHeroNotificationParameter:
			{
				ServerCommon.Chattings.PickHeroNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.PickHeroNotificationParameter>( plaint );
				theReceiver.PickHeroNotification(param);
			}
			break;
		case PacketType.FusionHeroNotificationParameter:
			{
				ServerCommon.Chattings.FusionHeroNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.FusionHeroNotificationParameter>( plaint );
				theReceiver.FusionHeroNotification(param);
			}
			break;
		case PacketType.PublicMsgNotificationParameter:
			{
				ServerCommon.Chattings.PublicMsgNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.PublicMsgNotificationParameter>(plaint);
				theReceiver.PublicMsgNotification(param);
			}
			break;
		case ServerCommon.PacketType.NoticeMsgNotificationParameter:
			{
				var param = JsonConvert.DeserializeObject<ServerCommon.Chattings.NoticeMsgNotificationParameter>(plaint);
				theReceiver.ImportantMsgNotification(param);
			}
			break;
		case PacketType.GetHeroByAdtRewardNotificationParameter:
			{
				ServerCommon.Chattings.GetHeroByAdtRewardNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetHeroByAdtRewardNotificationParameter>( plaint );
				theReceiver.GetHeroByAdtRewardNotification(param);
			}
			break;
		case PacketType.GetHeroByTowerHeroNotificationParameter:
			{
				ServerCommon.Chattings.GetHeroByTowerHeroNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetHeroByTowerHeroNotificationParameter>( plaint );
				theReceiver.GetHeroByTowerHeroNotification( param );
			}
			break;
		case PacketType.GetHeroByCouponNotificationParameter:
			{
				ServerCommon.Chattings.GetHeroByCouponNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetHeroByCouponNotificationParameter>( plaint );
				theReceiver.GetHeroByCouponNotification(param);
				// This case also writes the decrypted JSON to the log.
				Debug.Log( string.Format( "[Chattings] GGG {0}", plaint));
			}
			break;
		case PacketType.GetEquipByCouponNotificationParameter:
			{
				ServerCommon.Chattings.GetEquipByCouponNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetEquipByCouponNotificationParameter>( plaint );
				theReceiver.GetEquipByCouponNotification(param);
			}
			break;
		case PacketType.GetEquipByCraftingNotificationParameter:
			{
				ServerCommon.Chattings.GetEquipByCraftingNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetEquipByCraftingNotificationParameter>( plaint );
				theReceiver.GetEquipByCraftingNotification(param);
			}
			break;
		case PacketType.PickEquipNotificationParameter:
			{
				ServerCommon.Chattings.PickEquipNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.PickEquipNotificationParameter>( plaint );
				theReceiver.PickEquipNotification(param);
			}
			break;
		case PacketType.HeroRandomLevelUpNotificationParameter:
			{
				ServerCommon.Chattings.HeroRandomLevelUpNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.HeroRandomLevelUpNotificationParameter>( plaint );
				theReceiver.HeroRandomLevelUpNotification(param);
			}
			break;
		case PacketType.SendChatMsgResultParameter:
			{
				// A failed chat send is not passed to the receiver. A system-type ChatMessage with
				// empty name, zeroed ids and localized text is queued in
				// NetworkCS.ReceiveChatMessage instead, and a successful send produces nothing.
				bSending = false;
				if ( retcode != 0 ) {
					ServerCommon.Chattings.SendChatMsgResultParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.SendChatMsgResultParameter>( plaint );

					ChatMessage tmpMessage = new ChatMessage();
					tmpMessage.Type = ChatMessage.ChatType.ChatSystem;
					tmpMessage.Name = string.Empty;
					tmpMessage.HeroIdx = 0;
					tmpMessage.accidx = 0;
					tmpMessage.ArenaIdx = 0;
					tmpMessage.ArenaExIdx = 0;
					tmpMessage.Text = SSLocalization.Format("chat", 38); 
					NetworkCS.ReceiveChatMessage.Enqueue(tmpMessage);
				}
			}
			break;
		case PacketType.BroadCastPickHeroResultParameter:
		case PacketType.BroadCastFusionHeroResultParameter:
		case PacketType.BroadCastGetHeroByAdtRewardResultParameter:
		case PacketType.BroadCastGetHeroByTowerHeroResultParameter:
		case PacketType.BroadCastGetHeroByCouponResultParameter:
		case PacketType.BroadCastPickEquipResultParameter:
		case PacketType.BroadCastGetEquipByCouponResultParameter:
		case PacketType.BroadCastGetEquipByCraftingResultParameter:
		case PacketType.BroadCastHeroRandomLevelUpResultParameter:
		case PacketType.BroadCastGetHeroByHeroAwakeningResultParameter:
		case PacketType.BroadCastRubyFusionHeroResultParameter:
		case PacketType.Chat_BroadCastGetCouponByLuckyDiceResultParameter:
		case PacketType.BroadCastBossRaidRoomShoutRequestParameter:
		case PacketType.BroadCastGetHeroByHeroSuperAwakeningResultParameter:
			// Replies to the broadcast requests only clear bSending; their content is not read.
			bSending = false;
			break;
		case PacketType.ChangeChatChannelResultParameter:
			{
				// Same pattern as the login reply: bSending is cleared first, and a nonzero code
				// reaches the receiver with a null result.
				bSending = false;
				if ( retcode != 0 )
				{
					theReceiver.ChangeChatChannelResult( retcode, null );
					return;
				}

				ServerCommon.Chattings.ChangeChatChannelResultParameter resultdata
					= JsonConvert.DeserializeObject<ServerCommon.Chattings.ChangeChatChannelResultParameter>
					( plaint );
					
				theReceiver.ChangeChatChannelResult( retcode, resultdata );
			}
			break;
		case PacketType.GuildChatMsgNotificationParameter:
			{
				ServerCommon.Chattings.GuildChatMsgNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GuildChatMsgNotificationParameter>( plaint );
				// Guild chat lines are forwarded like the world notifications, with no state
				// change.
				theReceiver.GuildChatMsgNotification(param);
			}
			break;
		case PacketType.EnterGuildChatChannelResultParameter:
			{
				// Entering a guild channel follows the result pattern: bSending is cleared, and
				// the receiver gets null on a nonzero code.
				bSending = false;
				if ( retcode != 0 ) {
					theReceiver.EnterGuildChatChannelResult( retcode, null );
					return;
				}
				ServerCommon.Chattings.EnterGuildChatChannelResultParameter resultdata = JsonConvert.DeserializeObject<ServerCommon.Chattings.EnterGuildChatChannelResultParameter>( plaint );
				theReceiver.EnterGuildChatChannelResult( retcode, resultdata );
			}
			break;
		case PacketType.LeaveGuildChatChannelResultParameter:
			{
				// Leaving a guild channel follows the same result pattern as entering one.
				bSending = false;
				if ( retcode != 0 ) {
					theReceiver.LeaveGuildChatChannelResult( retcode, null );
					return;
				}
				ServerCommon.Chattings.LeaveGuildChatChannelResultParameter resultdata = JsonConvert.DeserializeObject<ServerCommon.Chattings.LeaveGuildChatChannelResultParameter>( plaint );
				theReceiver.LeaveGuildChatChannelResult( retcode, resultdata );
			}
			break;
		case PacketType.StartGuildRaidCombatNormalNotificationParameter:
			{
				// The guild raid notices are pushed by the server and only forwarded; none of them
				// changes the state.
				ServerCommon.Chattings.StartGuildRaidCombatNormalNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.StartGuildRaidCombatNormalNotificationParameter>( plaint );
				theReceiver.StartGuildRaidCombatNormalNotification(param);
			}
			break;
		case PacketType.ClearGuildRaidCombatNormalNotificationParameter:
			{
				ServerCommon.Chattings.ClearGuildRaidCombatNormalNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.ClearGuildRaidCombatNormalNotificationParameter>( plaint );
				theReceiver.ClearGuildRaidCombatNormalNotification(param);
			}
			break;
		case PacketType.FailGuildRaidCombatNormalNotificationParameter:
			{
				ServerCommon.Chattings.FailGuildRaidCombatNormalNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.FailGuildRaidCombatNormalNotificationParameter>( plaint );
				theReceiver.FailGuildRaidCombatNormalNotification(param);
			}
			break;
		case PacketType.StartGuildRaidCombatBossNotificationParameter:
			{
				ServerCommon.Chattings.StartGuildRaidCombatBossNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.StartGuildRaidCombatBossNotificationParameter>( plaint );
				theReceiver.StartGuildRaidCombatBossNotification(param);
			}
			break;
		case PacketType.EndGuildRaidCombatBossNotificationParameter:
			{
				ServerCommon.Chattings.EndGuildRaidCombatBossNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.EndGuildRaidCombatBossNotificationParameter>( plaint );
				theReceiver.EndGuildRaidCombatBossNotification(param);
			}
			break;
		case PacketType.GuildPublicMSGNotificationParameter:
			{
				ServerCommon.Chattings.GuildPublicMSGNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GuildPublicMSGNotificationParameter>( plaint );
				theReceiver.GuildPublicMSGNotification(param);
			}
			break;
		case PacketType.GuildTreasureHunterChatMsgNotificationParameter:
			{
				ServerCommon.Chattings.GuildTreasureHunterChatMsgNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GuildTreasureHunterChatMsgNotificationParameter>( plaint );
				theReceiver.GuildTreasureHunterChatMsgNotification(param);
			}
			break;
		case PacketType.GetHeroByHeroAwakeningNotificationParameter:
			{
				ServerCommon.Chattings.GetHeroByHeroAwakeningNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetHeroByHeroAwakeningNotificationParameter>( plaint );
				theReceiver.GetHeroByHeroAwakeningNotification(param);
			}
			break;
		case PacketType.RubyFusionHeroNotificationParameter:
			{
				ServerCommon.Chattings.RubyFusionHeroNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.RubyFusionHeroNotificationParameter>( plaint );
				theReceiver.RubyFusionHeroNotification(param);
			}
			break;
		case PacketType.Chat_BroadCastGetCouponByLuckyDiceNotificationParameter:
			{
				ServerCommon.Chattings.Chat_BroadCastGetCouponByLuckyDiceNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.Chat_BroadCastGetCouponByLuckyDiceNotificationParameter>( plaint );
				theReceiver.GetCouponByLuckydiceNotification(param);
			}
			break;
		case PacketType.BroadCastBossRaidRoomShoutNotificationParameter:
			{
				ServerCommon.Chattings.BroadCastBossRaidRoomShoutNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.BroadCastBossRaidRoomShoutNotificationParameter>( plaint );
				theReceiver.GetBroadCastBossRaidRoomShoutNotification(param);
			}
			break;
		case PacketType.BroadCastBossRaidShopPickHeroNotificationParameter:
			{
				ServerCommon.Chattings.BroadCastBossRaidShopPickHeroNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.BroadCastBossRaidShopPickHeroNotificationParameter>(plaint);
				theReceiver.GetHeroByBossRaidStoreNotification(param);
			}
			break;
		case PacketType.PickPetNotificationParameter:
			{
				ServerCommon.Chattings.PickPetNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.PickPetNotificationParameter>(plaint);
				theReceiver.PickPetNotification(param);
			}
			break;
		case PacketType.GetPetByAdtRewardNotificationParameter:
			{
				ServerCommon.Chattings.GetPetByAdtRewardNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetPetByAdtRewardNotificationParameter>(plaint);
				theReceiver.GetPetByAdtRewardNotification(param);
			}
			break;
		case PacketType.FusionPetNotificationParameter:
			{
				ServerCommon.Chattings.FusionPetNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.FusionPetNotificationParameter>(plaint);
				theReceiver.FusionPetNotification(param);
			}
			break;
		case PacketType.GetHeroByHeroSuperAwakeningNotificationParameter:
			{
				ServerCommon.Chattings.GetHeroByHeroSuperAwakeningNotificationParameter param = JsonConvert.DeserializeObject<ServerCommon.Chattings.GetHeroByHeroSuperAwakeningNotificationParameter>(plaint);
				theReceiver.GetHeroByHeroSuperAwakeningNotification(param);
			}
			break;
		case PacketType.ChangeChatWorldResultParameter:
			{
				// World-change replies follow the same result pattern as channel changes.
				bSending = false;
				if ( retcode != 0 )
				{
					theReceiver.ChangeChatWorldResult( retcode, null );
					return;
				}
				
				ServerCommon.Chattings.ChangeChatWorldResultParameter resultdata
				= JsonConvert.DeserializeObject<ServerCommon.Chattings.ChangeChatWorldResultParameter>
					( plaint );
				
				theReceiver.ChangeChatWorldResult( retcode, resultdata );
			}
			break;
		}
	}

	public void ProcReleaseSocket( ASSOCKDESC sockdesc ) {
		// Only the release of the current socket, matched by managedID, resets the session: the
		// state becomes Disconnected, theSockdesc becomes null and the receiver is notified. A
		// release for an older socket is ignored, so it cannot tear down a newer session.
		if ( sockdesc.managedID == theSockdesc.managedID ) {
			state = State.Disconnected;
			bSending = false;
			theSockdesc = null;
			theReceiver.notifyDisconnected();
		}
	}
	
	// 받은 버퍼(data)로부터 protocol과 plain그리고 plain의 길이를 알아낸다.
	protected int DisamField( int length, byte[] data, int offset, ref string  plaint ) {
		// Walks the reply layout: size, protocol, wrapped key, wrapped IV, error code, then the
		// encrypted JSON. The key and IV are unwrapped with NetworkCS.GlobalCryption and used to
		// build the Cryption that decrypts the JSON. The offset parameter is where parsing begins
		// in data, and ProcMessage passes 0.
		ReadOnlyPacket buff = new ReadOnlyPacket(data, offset, length);
		buff.ReadInt();	// 4 : 패킷의 크기
		buff.ReadInt();	// 4 : 프로토콜
		
		string keyBase64String = NetworkCS.GlobalCryption.Decrypt( buff.ReadString() ); // 소스상에 있게 되는데 ..ㅡㅡ;;
		string ivBase64String = NetworkCS.GlobalCryption.Decrypt( buff.ReadString() );

		// The error code sits after the key and IV, so both are unwrapped even for a failed reply.
		// A nonzero code returns before the payload is read, leaving plaint as the caller set it.
		int erc = (int)buff.ReadInt();	// 4 : 오류코드
		if ( erc != 0 )
		{
			return erc;
		}

		string cryptedJson = buff.ReadString();
		
		Cryption cryption_client = new Cryption( keyBase64String, ivBase64String);
		plaint = cryption_client.Decrypt(cryptedJson);
		return erc;
	}

	public void CompulsiveClose() {
		// Detaches the receiver only. The socket, state and queue are left as they are, so Close
		// is still needed to drop the connection.
		theReceiver = null;
	}
}
