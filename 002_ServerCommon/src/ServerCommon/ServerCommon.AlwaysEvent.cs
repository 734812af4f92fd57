using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ServerCommon
{
    /// <summary>
    /// 상시 이벤트 던전리스트 요청 파라미터
    /// </summary>
	public class GetAlwaysEventDungeonRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;       // 항상이벤트 스케쥴 idx
    }

    /// <summary>
    /// 상시 이벤트 던전리스트 요청결과 파라미터
    /// </summary>
	public class GetAlwaysEventDungeonResultParameter
    {
        public ServerCommon.AlwaysEvent.AlwaysEventScheduleDesc eventinfo = new ServerCommon.AlwaysEvent.AlwaysEventScheduleDesc();
        public List<ServerCommon.AlwaysEvent.AlwaysEventDungeonInfo> levelist = new List<ServerCommon.AlwaysEvent.AlwaysEventDungeonInfo>();
        public int           remainDailyCount;     // 해당 아이디의 이벤트 던전 남은 횟수
        public long          tokenCnt;             // 보유 입장토큰 개수
    }

    /// <summary>
    /// 상시 이벤트 던전 상점 요청 파라미터
    /// </summary>
	public class GetAlwaysEventShopProductRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;  // 전체 상시 이벤트 리스트 인덱스
    }

    /// <summary>
    /// 상시 이벤트 던전 상점 요청결과 파라미터
    /// </summary>
    public class GetAlwaysEventShopProductResultParameter
    {
        public ServerCommon.AlwaysEvent.AlwaysEventShopInfo shopInfo = new ServerCommon.AlwaysEvent.AlwaysEventShopInfo();
        public List<ServerCommon.AlwaysEvent.EventShopProductDesc> shopProductList = new List<ServerCommon.AlwaysEvent.EventShopProductDesc>();

        /// <summary>
        /// 토큰 아이디 
        /// </summary>
        public string  tokenid;
        public long    tokenCnt;
    }


    /// <summary>
    /// 상시 이벤트 던전 시작 요청 파라미터
    /// </summary>
	public class StartAlwaysEventDungeonRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// 0:신규, 1:재시작
        /// </summary>
        public int		    retry;
        public int          evtidx;             // 전체 상시 이벤트 리스트 인덱스
        public int          evt_dungeon_idx;                  // 상시 이벤트 던전 인덱스
		/// <summary>
		/// Defaults to team 1 when the client does not pick a team.
		/// </summary>
		public int          usingTeamIdx = 1;
    }

    /// <summary>
    /// 상시 이벤트 던전 진입 성공서 결과 파라미터
    /// </summary>
	public class StartAlwaysEventDungeonResultParameter
	{
		public StartDungeonResultParameter resultparam;
	}


    /// <summary>
    /// 상시 이벤트 던전 결과 보고 요청 파라미터
    /// </summary>
	public class EndAlwaysEventDungeonRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;       // 전체 상시 이벤트 리스트 인덱스
		public EndDungeonRequestParameter param = new EndDungeonRequestParameter();
    }


    /// <summary>
    /// 상시 이벤트 던전 결과 보고 파라미터
    /// </summary>
	public class EndAlwaysEventDungeonResultParameter
	{
		public EndDungeonResultParameter resultparam = new EndDungeonResultParameter();
	}



    /// <summary>
    /// 상시 이벤트 상점 아이템 구매 요청 파라미터
    /// </summary>
    public class AlwaysEventShopBuyItemRequestParameter : ClientProtocolGenenal
    {
        public int evtidx;        // 전체 상시 이벤트 리스트 인덱스 
        public int manidx;        // 리스트 인덱스
        public int pidx;          // 상품 인덱스
    }

    /// <summary>
    /// 상시 이벤트 상점 아이템 구매 요결과 파라미터
    /// </summary>
    public class AlwaysEventShopBuyItemResultParameter
    {
        public int evtidx;         // 전체 상시 이벤트 리스트 인덱스 
        public long token;         // 보유토큰수
    }
}

namespace ServerCommon.AlwaysEvent
{

    /// <summary>
    /// 상시 이벤트 스케쥴 정보
    /// </summary>
    public class AlwaysEventScheduleDesc
    {
        public int  evtidx;                  // 이벤트 번호
        public ALWAYS_EVENTTYPE evtType;     // 이벤트 분류 테이블 (AlwaysEventShopTable, AlwaysEventDungeonTable 참조)
        public string  tokenid;              // 입장및 상점을 위한 토큰아이디 
        public bool    bLimitCheck;          // 던전입장 횟수제한 여부
        public int     limitPlayCount;       // 던전 입장 가능 횟수 
        /// <summary>
        /// Computed on each read against the local clock; it goes negative once endDate has passed.
        /// </summary>
        public int     RemainTimeSec         // 이벤트 종료까지 남은시간 : 파라미터로 주지않고 구한다.
        {
            get { return (int)(endDate - DateTime.Now).TotalSeconds; }
        }
        public string  lobbyIcon;            // 아이콘으로 표시될 아이콘번호
        public string  titleImg;             // 던젼설정 타이틀 이미지
        public DateTime startDate;           // 시작시간
        public DateTime endDate;             // 종료시간
    }

    /// <summary>
    /// 상시 이벤트 로컬시간으로 변경된 시간 정보
    /// </summary>
    public class AlwaysEventShopInfo
    {
        public int evtidx;                    // 이벤트 번호
        public int manidx;                    // 상점 번호

        public string  shopIcon;              // 아이콘으로 표시될 아이콘번호
        public int RemainTimeSec              // 판매 종료까지 남은시간 : 파라미터로 주지않고 구한다.
        {
            // Negative after saleOffTime, so callers must treat values at or below zero as closed.
            get { return (int)(saleOffTime - DateTime.Now).TotalSeconds; }
        }
        public DateTime saleOnTime;           // 판매 시작 시간
        public DateTime saleOffTime;          // 판매 종료 시간
        public string   titleImg;             // 던젼설정 타이틀 이미지
    }

    public class EventShopProductDesc
    {
        public int manidx;     // 상점 리스트 인덱스 
        public int pidx;       // 아이템 인덱스
        public int rwdType;    // 흭득 보상
        public int v1;         // 아이템 아이디 & 골드 & 유로 상품 인덱스
        public int v2;         // 아이템 수량
        public int needToken;  // 요구 포인트
    }

    // 이벤트 던전
    public class AlwaysEventDungeonInfo
    {
        public int    didx;              // 던전인덱스
        public int    difficult;         // 난이도
        public string levelImg;          // 설정 이미지         
    }

    /// <summary>
    /// 미니 이벤트 정보
    /// </summary>
    public class MinimumEventDesc
    {
        public int         evtidx;          // 상시 이벤트 인덱스
        public string      iconName;        // 아이콘 이미지명
        public int         remainTimeSecs;  // 이벤트 끝나기까지 남은 시간(초)
    }


    
}
