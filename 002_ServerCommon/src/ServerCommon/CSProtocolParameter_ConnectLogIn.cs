using System;
using System.Collections.Generic;

namespace ServerCommon
{
    #region 접속(LogIn)과 전환(Transition)

    //기존 HubLogIn 형태
    public class DRATADEXHive_LogInRequestParameter
    {
        /// <summary>
        /// Every string here defaults to null unless it is given an initializer, so only the fields
        /// set to string.Empty or a literal are non-null when unset.
        /// </summary>
        public string appid;
        public int gameid;
        public string did;
        public string vid;
        public string uid;
        public string sessionkey;
        public bool bGuest;
        public string guid;
        public string version;

        public string pushToken;
        public int mkt;
        public string phoneModel = string.Empty;
        public string macaddress = string.Empty;
        public string osname = string.Empty;
        public string osver = string.Empty;
        /// <summary>
        /// Defaults assume a Korean client; any other locale must set both langCode and country.
        /// </summary>
        public string langCode = "kor";
        public string country = "KR";

        public string game_language = string.Empty;// 게임에서 설정한 언어로 PC의 언어를 지정하는데 적합하지 않다. 로케일 작업이 시급
        public string xigncode_cookie = string.Empty;
        public string client_ip = string.Empty;

        //SPC 체크용.
        public bool isTestServer = false;
        public string usercontrycode = string.Empty;
        /// <summary>
        /// Created on construction so serializing the request never meets a null node.
        /// </summary>
        public ServerCommon.Encryption.FileEncryptNode fNode = new Encryption.FileEncryptNode();
    }

    //HubLogIn 결과
    public class DRATADEXHive_LogInResultParameter
    {
        //접속시에 만들어지는 수치
        public string ctoken;//인증 토큰( gameid + pcid + gamemasterkey MD5sum)
        public long pid;//계정 인덱스
        public int gstate;//계정 상태
        //접속한 를 가진 게임서버 네트워크 정보.
        public string gameserver_ip;
        public int gameserver_port;

        public bool rejectCreate;//생성 제한.

        //점검관련
        public bool bMaintain;
        public class MaintainDesc
        {
            /// <summary>
            /// DateTime values travel without a stated kind, so start and end depend on both sides
            /// agreeing on the time zone.
            /// </summary>
            public DateTime start;
            public DateTime end;
            /// <summary>
            /// Sent as a precomputed count so the client need not compare clocks with the server.
            /// </summary>
            public int remainTimeSecs;
        }
        public MaintainDesc maintainInfo = new MaintainDesc();

        //게스트 계정 사용 제한 상태.
        //0=사용가능,1=불가능하지만 이미 가지고 있으니 계속 할수 있게,2=사용불가능
        public int LimitGuestUserState;

        //계정정보
        public List<ServerCommon.Tutorials.TutorialStatusDesc> tutoriallist = new List<Tutorials.TutorialStatusDesc>();
        public string nickname = String.Empty;

        /// <summary>
        /// Evaluated when the object is built, in local time and the current culture's format, so
        /// the text differs between machines with different settings.
        /// </summary>
        public string mainTime = DateTime.Now.ToString();//version_info확인용
    }


    //전환확인 정보요청
    public class DRATADEXHive_TransCheckRequestParameter
    {
        public string did;
        public string current_vid;
        public string change_vid;
    }

    //전환 확인 결과
    public class DRATADEXHive_TransCheckResultParameter
    {
        public bool bExistHubUID;

        public class AccountOverview
        {
            public string vid;
            public string nickname;
            /// <summary>
            /// Starts at 1 so an account with no data shows a valid level.
            /// </summary>
            public int plv = 1;
        }

        public AccountOverview currentInfo = new AccountOverview();
        public AccountOverview changeInfo = new AccountOverview();
    }

    //전환 수락
    public class DRATADEXHive_TransAcceptRequestParameter
    {
        public string did;
        public string current_vid;//현재계정
        public string change_vid;//전환받을 계정
        public bool bExistHubUID;
        /// <summary>
        /// Its meaning depends on the kind of switch: for guest and uid switches it mirrors
        /// !bExistHubUID, while between two uids true keeps the original account.
        /// </summary>
        public bool bUsePreData;// 게스트-> uid , uid ->게스트 전환시 true는 !bExistHubUID를 의미. //uid -> uid 전환시 true는 본계정 유지, false는 전환한 계정 유지를 의미
    }

    //전환 수락 결과.
    public class DRATADEXHive_TransAcceptResultParameter
    {
        public long accidx;
    }

#endregion

#region 로컬판단(DecisionLocalWorld)

    //로컬서버 선정요청
    public class DecisionLocalWorldRequestParameter
    {
        public string version;
        public int mkt;
        public string langCode = "kor";
        public string country = "KR";
    }

    public class DecisionLocalWorldResultParameter
    {
        public string login_ip;
        public int login_port;

        /// <summary>
        /// Null unless the server fills it in.
        /// </summary>
        public string cdnurl;
        public bool bNeedUpdate;
        public string updateURL;
        public bool bNotice;
        // 무결성 검사하므로 리스트 쌓기 
        public List<string> absProgramList = new List<string>();
    }

#endregion

#region 투표등록

    public class AskVoteGameRequestParameter : ClientProtocolGenenal
    {
        public int mkt;
        /// <summary>
        /// Like the login request, a missing country falls back to "KR".
        /// </summary>
        public string country = "KR";
    }

    public class AskVoteGameResultParameter
    {
        public bool bCanVote;
        public string voteURL = string.Empty;
    }

    //투표등록 리퀘스트
    public class VoteGameRequestParameter : ClientProtocolGenenal
    {
    }

    //투표등록 리질트
    public class VoteGameResultParameter
    {
    }

    public class ReportAbusingRequestParameter : ClientProtocolGenenal
    {
        public string detailmsg;
    }

    public class ReportAbusingResultParameter
    {
    }

#endregion

#region 수집(Collect)

    //히어로 영웅수집 정보
    public class GetHeroCollectionsRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// These two flags are sent separately so hero and pet collections can be marked read on
        /// their own.
        /// </summary>
        public bool bSetNoRead;
        public bool bSetNoReadPet;
    }

    public class GetHeroCollectionsResultParameter
    {
        public List<CollectedHeroDesc> collectedHerolist = new List<CollectedHeroDesc>();
        /// <summary>
        /// Ids of collection sets whose reward has already been taken.
        /// </summary>
        public List<Numeric32> takedcolsetlist = new List<Numeric32>();

        public List<CollectedEquipDesc> collectedEquiplist = new List<CollectedEquipDesc>();

        /// <summary>
        /// Pets reuse the hero collection type, so shape changes to CollectedHeroDesc affect both
        /// lists.
        /// </summary>
        public List<CollectedHeroDesc> collectedPetlist = new List<CollectedHeroDesc>();
        public List<Numeric32> takedcolsetpetlist = new List<Numeric32>();
    }

    //장비 수집
    public class GetEquipCollectionsRequestParameter : ClientProtocolGenenal
    {
    }

    public class GetEquipCollectionsResultParameter
    {
        public List<CollectedEquipDesc> collectedlist = new List<CollectedEquipDesc>();
        public List<Numeric32> takedcolsetlist = new List<Numeric32>();
    }

    public class TakeCollectionRewardRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Echoed back in the result so the reply can be matched to the request.
        /// </summary>
        public int whatid;
    }

    public class TakeCollectionRewardResultParameter
    {
        public int whatid;
        public RewardValueDesc rewardwhat = new RewardValueDesc();

        public FinanceParameter finance = new FinanceParameter();
    }

#endregion

#region 인증관련

    /// <summary>
    /// 허브와 Com2us의 인증키 스트링. 서로 길이는 다르다.
    /// </summary>
    public class GalrarexHubIdentifyDesc
    {
        //기기 식별자는 gameid,platformCode,과 함께 topPID를 식별할수 있는 캐릭터 인덱스
        public string uid;//로그인시 있는 유니큐 아이디!
        public string did;
        public string sessionkey;
        public string guestid;

        /// <summary>
        /// Appears in every login and binding request below, so all of them must use the same value
        /// for one game.
        /// </summary>
        public int gameindex;
    }

    //게스트 로그인
    public class GuestLogInRequestParameter
    {
        public string did;
        public string guestid;
        public int gameindex;

        public string guid;
        public string version;
        public string pushToken;
        public int mkt;
    }

    public class GuestLogInResultParameter
    {
        /// <summary>
        /// Same shape as the legal login result; keep the two in step when fields change.
        /// </summary>
        public string ctoken;
        public long pid;
        public int gstate;
        public string gameserver_ip;
        public int gameserver_port;
    }

    //3자인증 로그인
    public class LegalLogInRequestParameter
    {
        public string uid;//로그인시 있는 유니큐 아이디!

        public string did;
        public string sessionkey;

        public int gameindex;

        public string guid;
        public string version;
        public string pushToken;
        public int mkt;
    }

    public class LegalLogInResultParameter
    {
        public string ctoken;
        public long pid;
        public int gstate;
        public string gameserver_ip;
        public int gameserver_port;
    }

    //3자인증에 대한 게스트 계정 전환 체크 리퀘스트
    public class GuestTransCheckBindRequestParameter
    {
        public string uid;
        public string did;
        public string guestid;
        public int gameindex;
    }

    //3계인증에 대한 게스트 계정 전환 체크 리질트
    //hubid는 com2us에서 필요한 값
    public class GuestTransCheckBindResultParameter
    {
        public string hubid;
        public bool bExistHubUID;
    }

    //게스트 계정에서 3자계정의 전환을 허가
    public class GuestTransitionAcceptRequestParameter
    {
        public string uid;
        public string did;
        public string guestid;
        public int gameindex;

        public bool bExistHubUID;
        /// <summary>
        /// Meaning follows bUsePreData on DRATADEXHive_TransAcceptRequestParameter.
        /// </summary>
        public bool bUsePreData;
    }


    //게스트->3자 계정 전환 허락 리질트
    public class GuestTransitionAcceptResultParameter
    {
    }

    //장비(Device) 인증 체크 리퀘스트
    public class CheckDeviceRequestParameter
    {
        public string did;
    }

    //장비(Device) 인증 체크 리질트
    public class CheckDeviceResultParameter
    {
        public bool bExistDIDLinking;
        public bool bExistUIDLinking;
    }

    //게임접속유지패킷.
    public class KeepAliveRequestParameter : ClientProtocolGenenal
    {
    }

    public class KeepAliveResultParameter
    {
    }
    
    //20140915_anysdk_test_logcsg_v1.3.6
    //클라 크래쉬나 rumtime error 잡았을시.
    public class ClientCrushLog_RequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Starts empty so a crash report with no text still serializes.
        /// </summary>
        public string logtext = string.Empty;
    }

    public class ClientCrushLog_ResultParameter
    {
    }

#endregion

}
