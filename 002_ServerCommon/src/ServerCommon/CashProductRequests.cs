/*
 * Request and result shapes for buying cash products through the store. Every request class
 * derives from CashRequestGeneral except the event sale-info request, which derives from
 * ClientProtocolGenenal directly and carries only the store type; no result class has a base. The
 * basic, event, guerrilla, premium and new-user products each have a prepare request whose result
 * holds a pseq string, and the confirm and cancel requests hold a pseq field of their own. The
 * pack confirm requests reuse the receipt classes nested in
 * ConfirmPurchaseCashProductRequestParameter.
 */
using System.Collections.Generic;

namespace ServerCommon
{
    /// <summary>
    /// Store and device fields shared by the purchase requests; phoneModel, country and language
    /// start as empty, "KR" and "ko", so they keep those values unless a caller sets them.
    /// </summary>
    public class CashRequestGeneral : ClientProtocolGenenal
    {
        public MktType mkt;    //스토어 타입 //본사에 검증에 필요함
        public string device; //모델명
        public string udid;
        public string osversion;
        public string mac; //옵션
        public string mdn; //옵션
        public string androidid; //옵션
        public string device_language; //옵션
        public string game_language; //옵션

        public string phoneModel = string.Empty;        
        public string country = "KR";
        public string language = "ko";
    }

    /// <summary>
    /// Declares nothing beyond the fields of CashRequestGeneral.
    /// </summary>
    public class GetBasicCashProductsRequestParameter : CashRequestGeneral
    {
    }

    public class GetBasicCashProductsResultParameter
    {
        public bool bOpenCashShop;
        /// <summary>
        /// Starts as an empty list, so it is not null when nothing is added.
        /// </summary>
        public List<CashProduct.BasicCashProductDesc> productlist = new List<CashProduct.BasicCashProductDesc>();
    }

    //[[결제 TCP 요청
    public class PreparePurchaseCashProductRequestParameter : CashRequestGeneral
    {
        public int product_manidx;        
    }

    public class PreparePurchaseCashProductResultParameter
    {
        public string pseq = string.Empty;
    }
    //]]결제 TCP 요청

    public class ConfirmPurchaseCashProductRequestParameter : CashRequestGeneral
    {
        public bool bRestore; //복원여부
        public string pid;//storeproductid 
        public IOSInfo ios_data;
        public GoogleInfo google_data;
        public NorritecInfo norritec_data;
        public bool bGooglePromoCode;

        /// <summary>
        /// The same field as the pseq of PreparePurchaseCashProductResultParameter; it is empty
        /// rather than null by default.
        /// </summary>
        public string pseq = string.Empty;
        public class IOSInfo
        {
            public string transaction; //tid
        }
        public class GoogleInfo
        {
            //구글서버에서 받아온 정보
            public string transaction; //tid
            public string signature; //서명(RSA)
            public string orderid;
            public int apiver = 3; //구글 회계 API버전 3부터 추가된 정보
        }

        public class NorritecInfo
        {
            public string tradeno;
            public string memberid;
        }
    }

    public class ConfirmPurchaseCashProductResultParameter
    {
        public int manidx;
        public int addDia;
        public int addRuby;

        public bool bGooglePromoCode;
        
        /// <summary>
        /// Created with the object, so it is not null when left unset.
        /// </summary>
        public FinanceParameter finance = new FinanceParameter();
    }

    /// <summary>
    /// Beyond the CashRequestGeneral fields it holds only pseq; its result class below declares no
    /// fields.
    /// </summary>
    public class CancelPurchaseCashProductRequestParameter : CashRequestGeneral
    {
        public string pseq = string.Empty;
    }

    public class CancelPurchaseCashProductResultParameter
    {
    }
    //]]결제 TCP 요청

    //EventProduct
    public class GetEventCashProductSaleInfoRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Declared here because this request derives from ClientProtocolGenenal, not
        /// CashRequestGeneral.
        /// </summary>
        public MktType mkt;
    }

    public class GetEventCashProductSaleInfoResultParameter
    {
        /// <summary>
        /// Both members are created with the object, so neither is null when unset.
        /// </summary>
        public CashProduct.EventCashProductSaleDesc info = new CashProduct.EventCashProductSaleDesc();
        public List<CashProduct.EventCashProductDesc> productlist = new List<CashProduct.EventCashProductDesc>();
    }

    //[[결제 TCP 요청
    public class PreparePurchaseEventCashPackProductRequestParameter : CashRequestGeneral
    {
        public int product_manidx;
        public int evtidx;
    }

    public class PreparePurchaseEventCashPackProductResultParameter
    {
        public string pseq = string.Empty;
    }
    //]]결제 TCP 요청

    //[[결제 TCP 요청
    public class ConfirmPurchaseEventCashPackProductRequestParameter : CashRequestGeneral
    {
        /// <summary>
        /// Reuses the receipt classes nested in ConfirmPurchaseCashProductRequestParameter; unlike
        /// that request, it has no bRestore, pid or bGooglePromoCode.
        /// </summary>
        public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
        public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
        public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;
        public string pseq = string.Empty;
    }

    public class ConfirmPurchaseEventCashPackProductResultParameter
    {
        public int manidx;
        public int addDia;

        public string titles;

        /// <summary>
        /// The same EventCashProductSaleDesc type as the info of
        /// GetEventCashProductSaleInfoResultParameter.
        /// </summary>
        public CashProduct.EventCashProductSaleDesc info = new CashProduct.EventCashProductSaleDesc();
        public FinanceParameter finance = new FinanceParameter();
        /// <summary>
        /// As in the guerrilla and premium results, rewardlist and finance are created with the
        /// object.
        /// </summary>
        public List<RewardValueDesc> rewardlist = new List<RewardValueDesc>();
    }
    //]]결제 TCP 요청
    
    //GuerrillaProduct
    //[[결제 TCP 요청
    public class PrepareGuerrillaCashPackProductRequestParameter : CashRequestGeneral
    {
        public int product_manidx;
        public int evtidx;
    }

    public class PrepareGuerrillaCashPackProductResultParameter
    {
        public string pseq = string.Empty;
    }
    //]]결제 TCP 요청

    //[[결제 TCP 요청
    public class ConfirmGuerrillaCashPackProductRequestParameter : CashRequestGeneral
    {
        public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
        public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
        public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;

        public string pseq = string.Empty;
    }

    /// <summary>
    /// The same fields as the event pack result, except info.
    /// </summary>
    public class ConfirmGuerrillaCashPackProductResultParameter
    {
        public int manidx;
        public int addDia;
        public string titles;

        public FinanceParameter finance = new FinanceParameter();
        public List<RewardValueDesc> rewardlist = new List<RewardValueDesc>();
    }
    //]]결제 TCP 요청

    //[[결제 TCP 요청
    public class PreparePurchasePremiumPackProductRequestParameter : CashRequestGeneral
    {
        public int product_manidx;
        public int evtidx;
    }

    public class PreparePurchasePremiumPackProductResultParameter
    {
        public string pseq = string.Empty;
    }
    //]]결제 TCP 요청

    //[[결제 TCP 요청
    public class ConfirmPremiumPackProductRequestParameter : CashRequestGeneral
    {
        public ConfirmPurchaseCashProductRequestParameter.IOSInfo ios_data;
        public ConfirmPurchaseCashProductRequestParameter.GoogleInfo google_data;
        public ConfirmPurchaseCashProductRequestParameter.NorritecInfo norritec_data;

        public string pseq = string.Empty;
    }
    
    /// <summary>
    /// Holds pidx where the other confirm results hold manidx.
    /// </summary>
    public class ConfirmPremiumPackProductResultParameter
    {
        public int pidx; //App에서 처리하고 있어서 아직 json명세 유지        
        public int addDia;
        /// <summary>The bought pack's title, shown in the confirmation.</summary>
        public string titles;

        /// <summary>
        /// Has no initializer, so unlike rewardlist and finance it stays null unless set.
        /// </summary>
        public PremiumCabinetDesc premiuminfo;
        public List<RewardValueDesc> rewardlist = new List<RewardValueDesc>();
        public FinanceParameter finance = new FinanceParameter();
    }
    //]]결제 TCP 요청

    //[[결제 TCP 요청
    public class NewUserCashPackProduct_PreparePurchaseRequestParameter : CashRequestGeneral
    {
        /// <summary>
        /// Takes product_manidx and evtidx, like the event, guerrilla and premium prepare requests.
        /// </summary>
        public int product_manidx;
        public int evtidx;
    }

    public class NewUserCashPackProduct_PreparePurchaseResultParameter
    {
        public string pseq = string.Empty;
    }
    //]]결제 TCP 요청
}
