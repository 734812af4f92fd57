/*
 * Messages for connecting to the service and for the shop. The DecisionGeoIP,
 * GetAdditionServerInfo and GetServiceInfo requests send the client version, market, language and
 * country, with language and country defaulting to "kor" and "KR". Their results give a login
 * address, update flags and URL, a CDN address, a notice window with a computed remaining time,
 * and absProgramList. Of these, only the DecisionGeoIP and GetServiceInfo results carry a
 * SecurityNode and bKorIP. The shop messages cover entering and leaving the shop, random hero and
 * equipment draws paid in gem or gold, and buying gold with gem. Each draw result returns finance,
 * the granted hero or item, mileage values and successMissionList.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

using ServerCommon.Encryption;
using ServerCommon.WorldArena;
using ServerCommon.CashProduct;


namespace ServerCommon {
    public class DecisionGeoIPRequestParameter {
        public string version;

        /// <summary>
        /// Here mkt is a plain int, while EnterShopRequestParameter sends appostype as MktType.
        /// </summary>
        public int mkt = 0;

        //새로 추가 된 패킷

        public string langCode = "kor";
        public string country = "KR";

        public string client_ip = string.Empty;
    }

    public class DecisionGeoIPResultParameter {
        public int loginIndex;
        public bool bRedirect;
        public string login_ip;
        public int login_port;

        public string cdnurl;

        public bool bNeedUpdate;
        public string updateURL;

        public bool bNotice;
        public bool bKor;

        public DateTime startTime;
        public DateTime endTime;
        /// <summary>
        /// Computed on every read from endTime and the local clock via DateTime.Now, so the value
        /// falls as time passes and turns negative once endTime is past. For example, an endTime 90
        /// seconds ahead gives 90, and 30 seconds later it gives 60. The int cast truncates toward
        /// zero, so 59.7 seconds reads as 59.
        /// </summary>
        public int RemainTimeSec { get { return (int)(this.endTime - DateTime.Now).TotalSeconds; } }

        /// <summary>
        /// Unlike the field in GetServiceInfoResultParameter, this node has no initializer and
        /// stays null until it is assigned.
        /// </summary>
        public SecurityNode node;

        //새로 추가 된 응답 패킷
        public bool bKorIP = false;
        public List<string> absProgramList = new List<string>();
    }

    public class GetAdditionServerInfoRequestParameter {
        public string version;

        public int mkt = 0;

        //새로 추가 된 패킷
        public string langCode = "kor";
        public string country = "KR";
    }

    public class GetAdditionServerInfoResultParameter {
        public string cdnurl;

        public bool bNeedUpdate = false;
        public string updateURL;

        public bool bNotice = false;
        public bool bKor;

        public bool bRedirect = false;
        public string login_ip;
        public int login_port;

        public DateTime startTime;
        public DateTime endTime;
        /// <summary>
        /// Computed the same way as DecisionGeoIPResultParameter.RemainTimeSec: seconds from
        /// DateTime.Now to endTime, truncated to int.
        /// </summary>
        public int RemainTimeSec { get { return (int)(endTime - DateTime.Now).TotalSeconds; } }

        //새로 추가 된 응답 패킷
        public List<string> absProgramList = new List<string>();
    }

    public class GetServiceInfoRequestParameter {
        public string version;
        public int mkt;
        /// <summary>
        /// serverid and select_worldid stay 0 if the sender does not set them.
        /// </summary>
        public int serverid = 0;

        //새로 추가 된 패킷
        public string langCode = "kor";
        public string country = "KR";
        public int select_worldid = 0;

        public string client_ip = string.Empty;
    }

    public class GetServiceInfoResultParameter {
        public int serverid;

        public string cdnurl;

        public bool bNeedUpdate = false;
        public string updateURL;

        public bool bNotice = false;
        public bool bKor;
        public bool bRedirect = false;

        public string login_ip;
        public int login_port;
        public DateTime startTime;
        public DateTime endTime;
        public int RemainTimeSec { get { return (int)(endTime - DateTime.Now).TotalSeconds; } }

        //새로 추가 된 응답 패킷
        public bool bKorIP = false;
        public List<string> absProgramList = new List<string>();

        /// <summary>
        /// Allocated up front, so this result always carries a SecurityNode object, unlike
        /// DecisionGeoIPResultParameter.
        /// </summary>
        public SecurityNode node = new SecurityNode();
    }

    /// <summary>
    /// This request has no fields and does not derive from ClientProtocolGenenal, while the
    /// nickname variant below does. The nickname variant's result has no fields, and this result's
    /// bCheck starts false.
    /// </summary>
    public class CheckChinaIPRequestParameter {
    }
    public class CheckChinaIPResultParameter {
        public bool bCheck = false;
    }

    public class CheckChinaIPWithNicknameRequestParameter : ClientProtocolGenenal {
    }
    public class CheckChinaIPWithNicknameResultParameter {
    }

    public class EnterShopRequestParameter : ClientProtocolGenenal {
        public MktType appostype;
    }
    /// <summary>
    /// The sale-event flags default to false. The product lists, including rubylist and spcashlist,
    /// start empty, and the two image names start as empty strings.
    /// </summary>
    public class EnterShopResultParameter {

        public bool bOpenCashShop;

        //첫결재 판매 이벤트.
        public bool bFirstPurchaseSaleEvent;
        //보너스 결재 판매 이벤트.
        public bool bBonusPurchaseSaleEvent;
        
        //결제 누적 상품 판매 이벤트
        public bool PurchaseAccumulationEvent;

        //특별 캐쉬 상품 판매 이벤트.
        public bool bSpecialCashProduct;

        public FinanceParameter finance = new FinanceParameter();

        public List<PickableGameShopProductDesc> picklist = new List<PickableGameShopProductDesc>();
        public List<BasicCashProductDesc> productlist = new List<BasicCashProductDesc>();

        public string firstPurchaseSaleEventImageName = string.Empty;
        
        public string bonusPurchaseSaleEventImageName = string.Empty;


        /// <summary>
        /// 2016/05/11 - 컬리 상점. 리뉴얼
        /// </summary>
        public List<RubyGameShopProductDesc> rubylist = new List<RubyGameShopProductDesc>();

        /// <summary>
        /// 2016/07/13 - 특별 캐시 상점.
        /// </summary>
        public List<SpecialCashProductDesc> spcashlist = new List<SpecialCashProductDesc>();
    }
    public class LeaveShopRequestRequestParameter : ClientProtocolGenenal {
    }
    public class LeaveShopRequestResultParameter {
    }

    /// <summary>
    /// Each draw request sends trycnt, bFree, pidx and bShopDailyBuyLimit; this gem hero request is
    /// the only one that also sends related_tutoidx.
    /// </summary>
    public class PickRandomHeroByGemRequestParameter : ClientProtocolGenenal {
        public int trycnt;
        public int related_tutoidx;

        //2015/12/14 - 일일 무료.
        public bool bFree;

        //2015/05/01 수정.
        public int pidx;

        //일일 한정판매 전용
        public bool bShopDailyBuyLimit;
    }
    public class PickRandomHeroByGemResultParameter {
        /// <summary>
        /// bLucky appears only on the gem hero draw result.
        /// </summary>
        public bool bLucky;
        public int pickedheroidx;

        //2015/12/14 - 일일 무료.
        public bool bFree;
        public int freeCooltime;

        //2016/09/29 - 마일리지
        public int takeMileagePoint;
        /// <summary>
        /// takeMileagePoint is an int, while totalMileagePoint is a long, so the total can exceed
        /// the int range.
        /// </summary>
        public long totalMileagePoint;

        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// addhero is a single always-allocated HeroCompanion rather than a list, so one result
        /// reports one hero.
        /// </summary>
        public HeroCompanion addhero = new HeroCompanion();

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }
    public class PickRandomHeroByGoldRequestParameter : ClientProtocolGenenal {
        public int trycnt;

        //2015/12/14 - 일일 무료.
        public bool bFree;

        //2015/05/01 수정.
        public int pidx;

        //일일 한정판매 전용
        public bool bShopDailyBuyLimit;
    }
    public class PickRandomHeroByGoldResultParameter {
        public int pickedheroidx;

        //2015/12/14 - 일일 무료.
        public bool bFree;
        public int freeCooltime;

        //2016/09/29 - 마일리지
        public int takeMileagePoint;
        public long totalMileagePoint;

        public FinanceParameter finance = new FinanceParameter();

        public HeroCompanion addhero = new HeroCompanion();
        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    public class BuyRandomEquipByGemRequestParameter : ClientProtocolGenenal {
        public int trycnt;

        //2015/12/14 - 일일 무료.
        public bool bFree;

        //2015/05/01 수정.
        public int pidx;

        //일일 한정판매 전용
        public bool bShopDailyBuyLimit;
    }
    public class BuyRandomEquipByGemResultParameter {
        public int pickeditemidx;

        //2015/12/14 - 일일 무료.
        public bool bFree;
        public int freeCooltime;

        //2016/09/29 - 마일리지
        public int takeMileagePoint;
        public long totalMileagePoint;

        public FinanceParameter finance = new FinanceParameter();

        /// <summary>
        /// Like the hero results, this reports a single EquipItemContext rather than a list.
        /// </summary>
        public EquipItemContext additem = new EquipItemContext();

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    public class BuyRandomEquipByGoldRequestParameter : ClientProtocolGenenal {
        public int trycnt;

        //2015/12/14 - 일일 무료.
        public bool bFree;

        //2015/05/01 수정.
        public int pidx;

        //일일 한정판매 전용
        public bool bShopDailyBuyLimit;
    }
    public class BuyRandomEquipByGoldResultParameter {
        public int pickeditemidx;

        //2015/12/14 - 일일 무료.
        public bool bFree;
        public int freeCooltime;

        //2016/09/29 - 마일리지
        public int takeMileagePoint;
        public long totalMileagePoint;

        public FinanceParameter finance = new FinanceParameter();

        public EquipItemContext additem = new EquipItemContext();

        public List<Numeric32> successMissionList = new List<Numeric32>();
    }

    /// <summary>
    /// Unlike the draw requests, this sends no trycnt or bFree, only the product number and the
    /// daily-limit flag.
    /// </summary>
    public class BuyGoldByGemRequestParameter : ClientProtocolGenenal {
        /// <summary>
        /// 4/21
        /// </summary>
        public int buyProductNo;

        public bool bShopDailyBuyLimit;
    }
}
