/*
 * Holds costume data and the request and result shapes of the costume protocol. Article, finance
 * and sale classes describe costumes, enhancement resources and shop products, and the protocol
 * classes combine them. Every costume request class here derives from ClientProtocolGenenal and
 * adds only its own fields. Results pair a value with the state to sync, such as finance, costumes
 * or heroes. Most nested objects and lists are created at declaration, so an unfilled result still
 * serializes empty parts rather than nulls. The visibility classes exchange a per-costume visible
 * flag, and the result returns the full list.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon.Costume
{
    public class CostumeArticle
    {
        public Int64 manidx;							// 유니크 인덱스
        public int cosidx;								// 코스튬 번호
        public int en_lv;								// 코스튬 강화 레벨
        public int en_exp;								// 코스튬 강화(물질) 포인트

    }

    public class CostumeFinance
    {
        public int cur_encp;							// 현재 코스튬 강화자원
        public int max_encp;							// 최대 코스튬 강화자원
        public int remainTime_encp;					//	자원 재충전타임
    }

    public class CostumeSaleProduct
    {
        public Int64 prd_midx;						// Costumeshop에서 할당해 놓은 product midx
        public int cosidx;								// 코스튬 번호
        public int cos_enlv;							// 코스튬 강화 레벨
        public int dia_cost;
        public int ruby_cost;
    }
   
    public class CostumeSaleEventSchedule
    {
        public Int64 evtidx;
        public int remainTimeSecs;
    } 

    /// <summary>
    /// Inherits prd_midx, cosidx, cos_enlv, dia_cost and ruby_cost, and adds the regular diamond
    /// and ruby costs. A package entry therefore carries both the charged price and the regular
    /// price.
    /// </summary>
    public class CostumePackageSaleProduct : CostumeSaleProduct
    {
        public int dia_regularcost;
        public int ruby_regularcost;
    }

    ////><! 패키지때문에 상점 캐릭터 프리팹 생성을 위한 프리팹 명 필요
    public class CostumeProductPackages
    {
        public CostumeSaleBoostType sbType;						// Boost type
        public string packageName;
        public string prefabName;
        public int dcRate;
        /// <summary>
        /// Both the schedule and the product list start non-null.
        /// </summary>
        public CostumeSaleEventSchedule saleInfo = new CostumeSaleEventSchedule();
        public List<CostumePackageSaleProduct> products = new List<CostumePackageSaleProduct>();
    }

    public class CostumeFinanceBuyDesc
    { 
        public int curBC;
        public int maxBC;
        public int dia;
        public int defaultdia;
        public int remainTimeInit;              //<! 충전 당시의 Init 시간  미사용
    }

    public class CostumeCommonDCSale
    {
        public int cosidx;
        public int dia_cost;
        public int ruby_cost;

        public int dcRate;
        public Int64 evtidx;
        public int remainTimes;
    }

    public class CostumeSaleBuffInfo
    {
        public int dcRate;								// 100분위
        public int remainTimes;							//	sec 남음
    }
}
namespace ServerCommon.Costume
{
    public class Costume_EquipRequestParameter : ClientProtocolGenenal
    { 
        public Int64 hero_manidx;
        public Int64 costume_manidx;
    }

    public class Costume_EquipResultParameter
    {
        public Int64 hero_manidx;
        public Int64 costume_manidx;

        /// <summary>
        /// Starts empty; the server fills it with the hero states that changed.
        /// </summary>
        public List<HeroCompanion> sync_heroes = new List<HeroCompanion>();         //<! 업데이트 된 영웅 정보		
    }


    public class Costume_UnEquipRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// Each hero manidx is wrapped in a Numeric64.
        /// </summary>
        public List<Numeric64> heromanidxList = new List<Numeric64>();         //<! 1~3
    }

    public class Costume_UnEquipResultParameter
    { 
        public List<HeroCompanion> sync_heroes = new List<HeroCompanion>();         //<! 업데이트 된 영웅 정보		
    }

    public class Costume_EnterShopRequestParameter : ClientProtocolGenenal
    {
    }

    /// <summary>
    /// Every list and nested object here starts non-null, so a shop with no entries of a kind
    /// returns an empty list for it.
    /// </summary>
    public class Costume_EnterShopResultParameter
    {
        public int costume_discount_rate;         
        public List<CostumeSaleProduct> commonProducts = new List<CostumeSaleProduct>();
        public List<Numeric64> newProducts = new List<Numeric64>();                 //<! prdidx for overall event products
        public List<Numeric64> popularProducts = new List<Numeric64>();

        public CostumeSaleEventSchedule commonSaleInfo = new CostumeSaleEventSchedule();

        /// <summary>
        /// Pairs one product with its own sale schedule, giving each time-limited item its own
        /// evtidx and remaining seconds.
        /// </summary>
        public class CommonTimeLimitProduct
        {
            public CostumeSaleProduct product = new CostumeSaleProduct() ;
            public CostumeSaleEventSchedule saleInfo = new CostumeSaleEventSchedule();
        }
        public List<CommonTimeLimitProduct> TLPrdList = new List<CommonTimeLimitProduct>();

        public List<CostumeCommonDCSale> dcProducts = new List<CostumeCommonDCSale>();
        public List<CostumeProductPackages> packages =  new List<CostumeProductPackages>();


        /// <summary>
        /// A costume index with an orderid for the skin list.
        /// </summary>
        public class SkinNode
        {
            public int cosidx;
            public int orderid;
        }
        public List<SkinNode> skinlist = new List<SkinNode>();

        public CostumeSaleBuffInfo saleBuff = new CostumeSaleBuffInfo();                //<! 진행중이지않다면 remaingsec == 0
    }

    //////////////////////////// BUY

    public class Costume_BuyCommonProductRequestParameter : ClientProtocolGenenal
    {
        public bool bSaleBuff;                                          //<! dleagcy 2019 06 28
        public CostumeSaleEventSchedule saleInfo = new CostumeSaleEventSchedule();      //<! 구매이벤트인증
        public CostumeSaleProduct buyWhat = new CostumeSaleProduct();
    }

    public class Costume_BuyCommonProductResultParameter
    {
        public int nCostumeShop_NewProduct;                           //<! 이것을 찍었을 때는 따로 memcached정보를 갱신한다.
        public CostumeSaleProduct buyWhat = new CostumeSaleProduct();
        public FinanceParameter sync_Finance = new FinanceParameter();
        public List<CostumeArticle> sync_Costumes = new List<CostumeArticle>();
        public CostumeSaleBuffInfo saleBuff = new CostumeSaleBuffInfo();                //<! 진행중이지않다면 remaingsec == 0
    }


    public class Costume_BuyPackageProductRequestParameter : ClientProtocolGenenal
    {
        /// <summary>
        /// The package to buy is named by its sale schedule, not by a product.
        /// </summary>
        public CostumeSaleEventSchedule buyWhat = new CostumeSaleEventSchedule();
    }

    public class Costume_BuyPackageProductResultParameter
    {
        public int nCostumeShop_NewProduct;                           //<! 이것을 찍었을 때는 따로 memcached정보를 갱신한다.
        public CostumeSaleEventSchedule buyWhat = new CostumeSaleEventSchedule();
        public FinanceParameter sync_Finance = new FinanceParameter();
        public List<CostumeArticle> sync_Costumes = new List<CostumeArticle>();
    }

    public class Costume_BuyEncPointRequestParameter : ClientProtocolGenenal
    {
        public bool bProtocolDailyActiveLimitOn;
    }

    // 코스튬 재료흭득물품 구입( 강화포인트 ) 처리
    public class Costume_BuyEncPointResultParameter
    {
        public int addPoint;
        /// <summary>
        /// Unlike the other fields, this one has no initializer, so it stays null unless the server
        /// assigns it.
        /// </summary>
        public ProtocolDailyActiveLimitContext limit;
        public FinanceParameter sync_Finance = new FinanceParameter();
        public CostumeFinance sync_cosFinance = new CostumeFinance();
        public CostumeFinanceBuyDesc cosFin_BuyInfo = new CostumeFinanceBuyDesc();
    }

    public class Costume_EnchantRequestParameter : ClientProtocolGenenal
    {
        // 강화할 코스튬 manidx
        public Int64 cosmanidx;
        // 강화에 사용하는 강화 포인트
        public int enc_point;

        public int dfevtidx;												//!< 진행중 할인 이벤트 번호, 아무것도 없는 경우 -1
        public bool bProgressDF;										//!< 할인 진행중 include , 2017년 유럽 DC 축제
    }

    public class Costume_EnchantResultParameter
    {
        // 코스튬 강화 성공
        public Int64 cosmanidx;
        public int enc_point;

        public bool bSync;
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public DiscountFestival dfInfo; 										//!<해당하는 정리된 할인 이벤트 정보, dfevtidx = -1 이면 아무것도 없는것
        public FinanceParameter sync_Finance = new FinanceParameter();
        public CostumeFinance sync_cosFinance = new CostumeFinance();
        public CostumeArticle aUpdateCostume = new CostumeArticle();
    }
    public class Costume_GetFinanceRequestParameter : ClientProtocolGenenal
    {
    }

    public class Costume_GetFinanceResultParameter
    {
        public CostumeFinance cosFinance = new CostumeFinance();                 //<! 코스튬 게이지 상태
        public CostumeFinanceBuyDesc cosFin_BuyInfo = new CostumeFinanceBuyDesc();  //<! 코스튬 게이지를 채워줄 잼 정보
    }
}
namespace ServerCommon.Costume
{
    /// <summary>
    /// bvisible is an int holding 1 or 0, not a bool.
    /// </summary>
    public class CostumeVisibleDesc
    { 
        public int costidx;
        public Int64 costmanidx;
        public int bvisible;												// 보여준다면 1 아니면 0
    }

    public class CostumeSwitchVisibleRequestParameter : ClientProtocolGenenal
    { 
        public int costidx;
        public Int64 cost_manidx;
        public int bvisible;
    }

    // 전체 리스트로 온다
    public class CostumeSwitchVisibleResultParameter
    { 
        /// <summary>
        /// Starts empty.
        /// </summary>
        public List<CostumeVisibleDesc> unvisiblelist = new List<CostumeVisibleDesc>();			
    }
}
