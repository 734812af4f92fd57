using System;
using System.Collections.Generic;

namespace ServerCommon
{
    //친구 관리 플레이어에 대한 정보
    public class PlayerFriendShipStatus
    {
        //오늘 소셜 초대보낸 숫자
        public int socialFriendInvitationCnt = 0;
        //오늘 게임 초대보낸 숫자
        public int gameFriendInvitationCnt = 0;
        //추천해준 횟수
        public int recommDoCnt = 0;
        //추천받은 횟수
        public int recommRecvCnt = 0;

        //추천코드 쿨타임 관련(분단위로 내려감). -1이면 난아직 추천함수를 써본적이 없어. 0이면 나는 써도돼.. 1이상인 수면 몇분인지.
        public int reaminVoteRecommenderTime = 0;
    }

    //친구 관리의 사용유저들
    public class FriendMngUserDesc : FriendPrimeInfo
    {
        //0이상이면 잔여 시간, 0이면 보낼수 있음.
        //테이블 돌면서 1줄이기 해도 되지만 혹시 모르니 행동시마다 갱신해주자.
        public int giveCloverCoolTime = 0;

        public int askKeyCoolTime = 0;
    }

    //내지우기 리스트 출력용으로 쓰이는 최소한의 정보
    public class FriendMngUnfriendUserNode
    {
        public long accidx;
        public string nickname;
        public DateTime recenttime;//최근 플레이 시간
        public int avataridx;
        public int leaderHero_cosidx;
    }

    //SNS 아이디 임시저장 리스트에 쓰이는 단위
    public class SocialFriendIDDesc : IEquatable<SocialFriendIDDesc>
    {
        public string vid = string.Empty;
        public string uid = string.Empty;

        #region IEquatable member func.

        /// <summary>
        /// Compares the strings by value; a null other throws. No matching GetHashCode override, so
        /// hash-based collections won't treat equal entries as duplicates.
        /// </summary>
        public bool Equals(SocialFriendIDDesc other)
        {
            if (this.vid != other.vid)
                return false;

            if (this.uid != other.uid)
                return false;

            return true;
        }

        #endregion
    }

    //소셜친구 목록정보를 저장.
    public class SaveSocialFriendListRequestParameter : ClientProtocolGenenal
    {
        //idlist대신 vid, uid로 보냄
        public List<SocialFriendIDDesc> idlistex = new List<SocialFriendIDDesc>();
        /// <summary>
        /// Kept next to idlistex so that older clients sending bare ids still work.
        /// </summary>
        public List<string> idlist = new List<string>();
    }

    public class SaveSocialFriendListResultParameter
    {
        public class FriendNode
        {
            public long accidx;
            public string idname;//facebook이면 apprequestid
            /// <summary>
            /// Combines vid and uid in one string; facebook friends still use idname.
            /// </summary>
            public string idname2;//vid uid를 합친 형태의 문자열(기상 특성이 처리하기 용이하여) -> 굳이 문자열로 주고받을필요 없어보임; fb는 이전 스타일로
        }

        public List<FriendNode> userlist = new List<FriendNode>();
        public List<string> invitedaccNameList = new List<string>();//이름 리스트
        public List<SocialFriendIDDesc> invitedaccNameListex = new List<SocialFriendIDDesc>();
        public List<string> invitedFBList = new List<string>();//fb친구 리스트
    }

    //친구 관리 초기정보
    public class EnterFriendManagerRequestParameter : ClientProtocolGenenal
    {
        public bool isPageing = false;

        //facebook로그인 선택여부
        public bool bLoginFacebook = false;

        //facebook로그인 선택여부가 true일때, 친구 목록과 앱요청 정보를 기준으로 한 정보가 필요하다.
        public string appscopedid;
        /// <summary>
        /// Both ids are read only when bLoginFacebook is true.
        /// </summary>
        public string invitedAppScopedid;
    }

    public class EnterFriendManagerResultParameter
    {
        //소셜친구 페이징을 위한 소셜친구 총수
        public int totalSocialFriend = 0;

        //facebook로그인 진입이 가능한 상태인지. bLoginFacebook이 true라면 이것도 결과로 같이 돌려주기로 한다.
        public bool bfbEnable = false;

        //친구관리 플레이어관련 정보
        public PlayerFriendShipStatus fsstatus = new PlayerFriendShipStatus();

        //소셜친구목록
        public List<FriendMngUserDesc> socialfriendlist = new List<FriendMngUserDesc>();

        //게임친구목록. socialfriendlist와 같은 형태로 맞춰준다. PlayerLevel, leaderCosIdx를 반영해서 전송
        public List<FriendMngUserDesc> gamefriendlist = new List<FriendMngUserDesc>();

        //해결한 미션
        public RewardValueDesc recommRewardinfo = new RewardValueDesc();
        public RewardValueDesc socinviteRewardinfo = new RewardValueDesc();

        //추천권을 받아간 정보
        public class FriendAchivementDesc
        {
            public int idx = 0;//업적식별
            public int cnt = 0;
            public bool bDone = false;//해결상태
            public bool bTaked = false;//보상상태
        }

        public List<FriendAchivementDesc> rcvrecommAchiveList = new List<FriendAchivementDesc>();
        public List<FriendAchivementDesc> socinviteAchiveList = new List<FriendAchivementDesc>();

        //페북 에서 받은 정보
        public class FaceBookPlayerStatus
        {
            public int acceptcnt = 0;//할수 있는 요청의 총량
            public int missionSuccessCnt = 0;//미션 완료 숫자
        }
        public FaceBookPlayerStatus fbStatus = new FaceBookPlayerStatus();
    }

    //소셜 친구들 페이징 처리시
    public class GetNextSocialFriendRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Paging uses totalSocialFriend from the enter-manager result to find the last page.
        /// </summary>
        public int pageidx = 0;
    }

    public class GetNextSocialFriendResultParameter
    {
        /// <summary>
        /// Zero means the social service is unavailable, so only progress data comes back.
        /// </summary>
        public int totalCount = 0;//결과 데이터가 0이면 해당 서비스가 없으니 지금 경과상황에 대해서만 반환해준다.
        public List<FriendMngUserDesc> socialfriendlist = new List<FriendMngUserDesc>();
    }

    //클로버 보내기
    public class GiveCloverToFriendRequestParameter : ClientProtocolGenenal
    {
        public long whoaccidx;
        /// <summary>
        /// 0 sends a heart and 1 sends a key; other values are not defined here.
        /// </summary>
        public int category = 0;//0은 하트, 1은 키
    }

    public class GiveCloverToFriendResultParameter
    {
        public long accidx;
        public int cooltime = 0;

        public List<Numeric32> successMissionList = new List<Numeric32>();//업적에 도달한 녀석들
    }

    //모든 친구에게 클로버 보내기
    public class GiveCloverToFriendListRequestParameter : ClientProtocolGenenal
    {
        public class CloverFriendSendInfo
        {
            public long whoaccidx;
            public int category = 0;//0은 하트, 1은 키
        }

        /// <summary>
        /// Each entry has its own cooldown in the result list, matched by accidx.
        /// </summary>
        public List<CloverFriendSendInfo> list = new List<CloverFriendSendInfo>();
    }

    public class GiveCloverToFriendListResultParameter
    {
        public class CloverFriendSendResultInfo
        {
            public long accidx;
            public int cooltime = 0;
        }

        public List<CloverFriendSendResultInfo> list = new List<CloverFriendSendResultInfo>();
        public List<Numeric32> successMissionList = new List<Numeric32>();//업적에 도달한 녀석들
    }

    //친구들의 영웅리스트
    public class GetFriendsHeroListRequestParameter : ClientProtocolGenenal
    {
        public long whoaccidx;
    }

    public class GetFriendsHeroListResultParameter
    {
        //누구의 정보인지?
        public long accidx;

        //멤버 구성에 대한 정보
        public int maxHeroCapacity;
        public int petMaxCapacity;
        //참가하고 있는 영웅정보
        public HeroCompanion leader = new HeroCompanion();

        public List<HeroCompanion> heroes = new List<HeroCompanion>();
        /// <summary>
        /// Indices of the heroes in the team; read them against heroes to find members.
        /// </summary>
        public List<Numeric64> joinedheromanidxlist = new List<Numeric64>();

        //코스튬
        //20140515_friend_view_cos_upgrade
        public List<ServerCommon.Costume.CostumeArticle> costumeList = new List<ServerCommon.Costume.CostumeArticle>();

        //20131206 반려동물 발표
        //참가하고 있는 펫 정보
        public List<ServerCommon.Pets.PetCompanion> petList = new List<ServerCommon.Pets.PetCompanion>();
        /// <summary>
        /// Indices of pets in the team, matched against petList.
        /// </summary>
        public List<Numeric64> joinedpetmanidxlist = new List<Numeric64>();
    }

    //게임 친구 던전 요청
    public class GetGameFriendDominionRequestParameter : ClientProtocolGenenal
    {
    }

    public class GetGameFriendDominionResultParameter
    {
        //게임친구를 요청할수 있는 리스트
        public List<FriendMngUnfriendUserNode> invitationlist = new List<FriendMngUnfriendUserNode>();

        //이 플레이어의 최근 플레이 사용자들중에서 게임친구로 추천하는 리스트
        public List<FriendMngUnfriendUserNode> recommlist = new List<FriendMngUnfriendUserNode>();
    }

    //게임친구요청에 대한 프로토콜 리퀘스트
    public class InviteGameFriendRequestParameter : ClientProtocolGenenal
    {
        public long targetaccidx;
    }

    //응답은 그냥 성공과 실패
    public class InviteGameFriendResultParameter
    {
        /// <summary>
        /// Echoed so that the reply can be matched to its request.
        /// </summary>
        public long targetaccidx;
        public List<Numeric32> successMissionList = new List<Numeric32>();//업적에 도달한 녀석들
    }

    //게임친구요청에 대한 응답 리퀘스트
    public class ReplyGameFriendInvitationRequestParameter : ClientProtocolGenenal
    {
        public long inviteaccidx;
        /// <summary>
        /// false declines the invitation from inviteaccidx.
        /// </summary>
        public bool bAccept;
    }

}
