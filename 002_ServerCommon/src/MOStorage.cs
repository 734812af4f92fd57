/*
 * Holds the client-side state fed by the battle-server connection: two FIFO queues for buffered
 * protocol messages and chat lines, plus a MOStorageValues record of the most recent response of
 * each kind. MOProtocolData keeps its own copy of a slice of a receive buffer, so the source
 * buffer can be reused once SetData returns. SpecialFinanceParameter is a one-field holder copied
 * with CopyFrom.
 */
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.Flow;
using ServerCommon.RoomContents.BossRaid.InGameProtocol;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

    public class MOStorage
    {
        /// <summary>
        /// Dequeue order is arrival order. Dequeue on an empty queue throws, so a reader must check
        /// Count first.
        /// </summary>
        public Queue<MOProtocolData> NotificationBuf = new Queue<MOProtocolData>();
        public Queue<ChatSpeaking> CheatingBuf = new Queue<ChatSpeaking>();
        public MOStorageValues Values = new MOStorageValues();
    }
         
    /// <summary>
    /// Response fields start null and are replaced whole by MOServerReceiver callbacks. The b*
    /// flags are not set by those callbacks.
    /// </summary>
    public class MOStorageValues
    {
        public int CurrentpartyNo = 0; //파티번호
        public bool bLeaveRoomResponse = false; // 룸 나가기 체크
        public bool bReadyCombatResponse = false; //준비완료 체크
        public bool bStartCombatResponse = false; //시작시 체크
        public bool bCenemaMovieOnOffResponse = false;// 몇초보스등
        public bool bChooseAdditoryRewadResponse = false;// 추가보상 선택시
        public bool bBuySelectedItemResponse = false;//아이템사기 시
        public bool bAIPlayerCombatResponse = false;//AI설정
        public bool bRefreshInGameResponse = false;//인게임 정보
        public bool bRefreshRoomContextResponse = false;//룸정보 변경
        public bool bTryAgainPlayResponse = false;//다시하기 불렀을시
        public bool bCheckTryAgainPlayResponse = false;//다시하기 체크 정보
        public bool bCancelChooseRewardResponse = false;

    public EnterRoomResponse EnterRoomResponse;
        public ReadyCombatResponse ReadyCombatResponse;
        public RefreshRoomContextResponse RefreshRoomContextResponse;
        public StartCombatNotification StartCombatNotification;
        public EndCombatNotification EndCombatNotification;
        public ChooseAdditoryReward_Response ChooseAdditoryReward_Response;
        public CenemaMovieOnOffResponse CenemaMovieOnOffResponse;
        public BuySelectedItemResponse BuySelectedItemResponse;
        public RefrershInGameResponse RefreshInGameResponse;
        public TryAgainPlay_Response TryAgainPlayResponse;
        public CheckTryAgainPlay_Response CheckTryAgainPlayResponse;
        public SetAIPlayerResponse AIPlayerResponse;
        public CancelChooseReward_Response CancelRewardResponse;
}
   

    public class MOProtocolData
    {
        public RCPacketType type;

        private byte[] protocoldata;
        

        public MOProtocolData()
        {
        }

        /// <summary>
        /// Allocates a fresh array of length bytes and copies buff from startpos into it; for
        /// example, startpos 4 and length 3 copies bytes 4, 5 and 6. Array.Copy throws if that
        /// range runs past buff, and a second call discards the previous copy.
        /// </summary>
        public void SetData(byte[] buff, int startpos, int length)
        {
            protocoldata = new byte[length];
            System.Array.Copy(buff, startpos, protocoldata, 0, length);
        }

        /// <summary>
        /// Returns the internal array itself, so caller edits show up in later calls. The result is
        /// null before SetData.
        /// </summary>
        public byte[] GetData()
        {
            return protocoldata;
        }
         
        /// <summary>
        /// Throws NullReferenceException if SetData has not been called yet.
        /// </summary>
        public int GetLength()
        {
            return protocoldata.Length;
        }
        
    }    


    public class SpecialFinanceParameter
    {
        public int HonorPoint;


        public SpecialFinanceParameter()
        {
        }

        /// <summary>
        /// A null _param throws NullReferenceException.
        /// </summary>
        public void CopyFrom(SpecialFinanceParameter _param)
        {
            HonorPoint = _param.HonorPoint;
        }
    }
