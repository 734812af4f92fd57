/*
 * Wraps battle-server connection results, disconnects and received bytes as event objects whose
 * Process calls hand each one to the matching MOConnection handler. MOServerReceiver gets one
 * callback per boss-raid response type. Most callbacks log the response and overwrite the matching
 * field in NetworkCS.MOStorage.Values, so only the latest response of each kind is kept until the
 * next one arrives. Leaving a room moves NetworkCS.MOServer into its disconnect state instead, and
 * a lost connection asks MOConnection.instance to reconnect.
 */
using System;
using UnityEngine;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.Flow;
using ServerCommon.RoomContents.BossRaid.InGameProtocol;
using MyServerLibCP4;

    /// <summary>
    /// processor must be assigned before Process runs, because every subclass dereferences it. The
    /// base Process does nothing.
    /// </summary>
    public class MOEvent{
        public MOConnection processor;//배틀서버연결

        public MOEvent()
        {
        }
        public virtual void Process()
        {
        }
    }

    public class MOConnectResultEvent : MOEvent
    {
        /// <summary>
        /// Defaults to 0 if never set, and is passed unchanged to ProcConnectingResult together
        /// with the outcome flag and exception.
        /// </summary>
        public int requestID=0;
        public ASSOCKDESC sockdesc;
        public bool bSuccess;
        public Exception ex;
        public override void Process()
        {
            processor.ProcConnectingResult(requestID, sockdesc, bSuccess, ex);
           
        }
    }

    public class MODisconnectEvent : MOEvent
    {
        public ASSOCKDESC sockdesc;
        public override void Process()
        {
            processor.ProcReleaseSocket(sockdesc);
        }
    }

    public class MORecvMsgEvent : MOEvent
    {
        public ASSOCKDESC sockdesc;
        public int length;
        /// <summary>
        /// length travels separately from data and is handed to ProcMessage without being checked
        /// against data.Length.
        /// </summary>
        public byte[] data;
        public override void Process()
        {
            processor.ProcMessage(sockdesc, length, data);
        }
    }


    public class MOServerReceiver:IMOConnectionReceiver
    {
	    /// <summary>
	    /// Reconnection is requested before the log line, so an exception inside TryReconnect skips
	    /// the log.
	    /// </summary>
	    public void notifyDisconnected()
        {
            MOConnection.instance.TryReconnect();
            Debug.Log("[MO서버 연결종료]");
        }
        
        /// <summary>
        /// Overwrites any earlier EnterRoomResponse. Code reading Values afterwards sees only the
        /// newest one.
        /// </summary>
        public void responseEnterRoomServer(ServerCommon.RoomContents.BossRaid.EnterRoomResponse res)
        {
            Debug.Log(string.Format("EnterRoomResponse :: ErrorCode[{0}] :: prtver[{1}] :: pn[{2}] :: roomidx:[{3}]", res.errcode, res.prtver, res.pn, res.roomNo));
            NetworkCS.MOStorage.Values.EnterRoomResponse = res;
        }

        public void responseLeaveRoom(ServerCommon.RoomContents.BossRaid.LeaveRoomResponse res)
        {
            Debug.Log("responseLeaveRoom : 나가기성공");
            // Unlike the other responses, nothing is stored here. Leaving the room switches the
            // server connection into its disconnect state instead.
            NetworkCS.MOServer.DisconnectState();
        }

        public void responseReadyCombat(ServerCommon.RoomContents.BossRaid.ReadyCombatResponse res)
        {
            Debug.Log("responseReadyCombat :  레디함");
            NetworkCS.MOStorage.Values.ReadyCombatResponse = res;
        }

        /// <summary>
        /// Only logs. No start-combat response is written into Values.
        /// </summary>
        public void responseStartCombat(ServerCommon.RoomContents.BossRaid.StartCombatResponse res)
        {
            Debug.Log("responseStartCombat :  시작 리스폰스");
        }

        public void responseChooseAdditoryReward(ServerCommon.RoomContents.BossRaid.Flow.ChooseAdditoryReward_Response res)
        {
            Debug.Log("responseChooseAdditoryReward :  추가 보상 선택");
            NetworkCS.MOStorage.Values.ChooseAdditoryReward_Response = res;
        }

        public void responseCenemaMovieOnOff(ServerCommon.RoomContents.BossRaid.CenemaMovieOnOffResponse res)
        {
            Debug.Log("responseCenemaMovieOnOff : 보스 등장 화면 재생 여부");
            NetworkCS.MOStorage.Values.CenemaMovieOnOffResponse = res;
        }

        public void responseBuySelectedItem(ServerCommon.RoomContents.BossRaid.BuySelectedItemResponse res)
        {
            Debug.Log("responseBuySelectedItem :  물건 사기");
            NetworkCS.MOStorage.Values.BuySelectedItemResponse = res;
        }

        //룸정보
        public void responseRefreshRoomContext(ServerCommon.RoomContents.BossRaid.RefreshRoomContextResponse res)
        {
            // Replaces the whole stored room context rather than merging it with the previous one.
            Debug.Log(string.Format("RefreshRoomContextResponse :: ErrorCode[{0}] :: prtver[{1}] :: pn[{2}]", res.errcode, res.prtver, res.pn));
            NetworkCS.MOStorage.Values.RefreshRoomContextResponse = res;
        }

        //인게임정보
        public void responseRefreshInGame(ServerCommon.RoomContents.BossRaid.InGameProtocol.RefrershInGameResponse res)
        {
            Debug.Log("responseRefreshInGame :  인게임 정보 동기화");
            // The RefrershInGameResponse type is stored under the field named
            // RefreshInGameResponse.
            NetworkCS.MOStorage.Values.RefreshInGameResponse = res;
        }

        public void responseTryAgainPlay(ServerCommon.RoomContents.BossRaid.Flow.TryAgainPlay_Response res)
        {
            Debug.Log("responseTryAgainPlay :  다시하기");
            NetworkCS.MOStorage.Values.TryAgainPlayResponse = res;
        }

        public void responseCheckTryAgainPlay(ServerCommon.RoomContents.BossRaid.Flow.CheckTryAgainPlay_Response res)
        {
            Debug.Log("responseCheckTryAgainPlay :  다시하기 체크");
            NetworkCS.MOStorage.Values.CheckTryAgainPlayResponse = res;
        }

        /// <summary>
        /// Stored as AIPlayerResponse, and the log tag reads responseSetAIPlayerResponse rather
        /// than the method name.
        /// </summary>
        public void responseSetAIPlayerCombat(ServerCommon.RoomContents.BossRaid.SetAIPlayerResponse res)
        {
            Debug.Log("responseSetAIPlayerResponse :  AI 체크");
            NetworkCS.MOStorage.Values.AIPlayerResponse = res;
        }

        public void responseCancelChooseReward(ServerCommon.RoomContents.BossRaid.Flow.CancelChooseReward_Response res)
        {
            Debug.Log("CancelChooseReward_Response :  보상받았다");
            // Kept under CancelRewardResponse, replacing any earlier cancel result.
            NetworkCS.MOStorage.Values.CancelRewardResponse = res;
        }
    }
