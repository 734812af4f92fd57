using System.Xml.Serialization;
using System;
using ServerCommon;

namespace ServerCommon
{
    //------------------------------------------------------------------------------
    // 일일 던전 플레이 포인트 정보 - 주로 에너지라 불리는 정보 : 유저와 1:1 대응하는 정보, 서버에서 유저의 에너지 충전 관련은 이 정보만 사용합니다
    public class DungeonPlayPoint
	{
        public int freeCurP = 0;
        public int remainSecRegenFreeP = 0;

        // 유저마다 다를 수 있다. 다른 것은 유저별 무한 스테이지 가면 나중에 얻는 에너지 갯수가 많다는 뜻이다.
        // MaxPlayingKeyByRegen 를 최소값으로 한다.
        public int freeMaxP = GameConstraints.MaxPlayingKeyByRegen;

        /// <summary>
        /// Copies values into this existing instance, so references held elsewhere to this object
        /// stay valid.
        /// </summary>
        public void CopyFrom(DungeonPlayPoint right)
        {
            this.freeCurP = right.freeCurP;
            this.freeMaxP = right.freeMaxP;
            this.remainSecRegenFreeP = right.remainSecRegenFreeP;
        }
    }

    // 재정정보
    public class FinanceParameter
    {
        public DungeonPlayPoint dpinfo = new DungeonPlayPoint();
        public int cash = 0;// 유료재화, 영구저장
        public long gold = 0;// [금화] 는 장기저장형, 진행하며 벌어도 일부 제거된다. // 유료재화 제거 or 미제거, 서버재부팅후 20100906 DB에서 로드하며 없던 문제 수정
        public int curClovers = 0;
        public int maxClovers = 0;
        public long ruby = 0;// 유료재활, 영구저장

        public void CopyFrom(FinanceParameter right)
        {
            // dpinfo is copied in place through its own CopyFrom, not replaced, so this and right
            // never share one DungeonPlayPoint.
            this.dpinfo.CopyFrom(right.dpinfo);
            this.cash = right.cash;
            this.gold = right.gold;
            this.curClovers = right.curClovers;
            this.maxClovers = right.maxClovers;
            this.ruby = right.ruby;
        }
    }

	//------------------------------------------------------------------------------
	// 소모품 정보
	public class SuppliesParameter
	{
		public long sweepTicket = 0;
	}

	//---------------------------------------------------------------------	
	public class FusionEventDesc
	{
		public FusionEventState state = FusionEventState.initial;
		public int remainTime = 0;
	}
	public class FusionEventHeroDesc
	{
		public int heroidx = 0;
		public int grade = 0;
		public int uprarity = 0;
	}

	//---------------------------------------------------------------------	

    public class Strings
    {
        public static string AdminName = "[SoulSeeker]";
        public static string CNAdminName = "[圣灵勇士]";
    }

    // 충전 상품 규칙
    public class CashConstraints
    {
        public static readonly int CashProduct_Basic_StartID = 1;
        public static readonly int CashProduct_Basic_EndID = 100000;

        /// <summary>
        /// IDs 100001 to 200000 lie between Basic and EventPack and belong to no range.
        /// </summary>
        public static readonly int CashProduct_EventPack_StartID = 200001;
        public static readonly int CashProduct_EventPack_EndID = 10000000;

        /// <summary>
        /// Each range starts one past the previous range's end, so the ranges never overlap.
        /// Example: Guerrilla covers 10000001 to 20000000.
        /// </summary>
        public static readonly int CashProduct_Guerrilla_StartID = CashProduct_EventPack_EndID + 1;
        /// <summary>
        /// The 10000000-wide blocks run up to SpecialCash, ending at 50000000.
        /// </summary>
        public static readonly int CashProduct_Guerrilla_EndID = CashProduct_Guerrilla_StartID + 10000000 - 1;

        public static readonly int CashProduct_NewUserCash_StartID = CashProduct_Guerrilla_EndID + 1;
        public static readonly int CashProduct_NewUserCash_EndID = CashProduct_NewUserCash_StartID + 10000000 - 1;

        public static readonly int CashProduct_AwakeningCash_StartID = CashProduct_NewUserCash_EndID + 1;
        public static readonly int CashProduct_AwakeningCash_EndID = CashProduct_AwakeningCash_StartID + 10000000 - 1;

        public static readonly int CashProduct_SpecialCash_StartID = CashProduct_AwakeningCash_EndID + 1;
        public static readonly int CashProduct_SpecialCash_EndID = CashProduct_SpecialCash_StartID + 10000000 - 1;

        public static readonly int CashProduct_GrowthCashPackage_StartID = CashProduct_SpecialCash_EndID + 1;
        /// <summary>
        /// From GrowthCashPackage on, the blocks are 1000000 wide. The last block,
        /// GrowthCashPackage2, ends at 54000000, well inside int range.
        /// </summary>
        public static readonly int CashProduct_GrowthCashPackage_EndID = CashProduct_GrowthCashPackage_StartID + 1000000 - 1;

        public static readonly int CashProduct_DokiDokiCashPackage_StartID = CashProduct_GrowthCashPackage_EndID + 1;
        public static readonly int CashProduct_DokiDokiCashPackage_EndID = CashProduct_DokiDokiCashPackage_StartID + 1000000 -1;

        public static readonly int CashProduct_AwakeningHeroCashPackage_StartID = CashProduct_DokiDokiCashPackage_EndID + 1;
        public static readonly int CashProduct_AwakeningHeroCashPackage_EndID = CashProduct_AwakeningHeroCashPackage_StartID + 1000000 - 1;

        public static readonly int CashProduct_GrowthCashPackage2_StartID = CashProduct_AwakeningHeroCashPackage_EndID + 1;
        public static readonly int CashProduct_GrowthCashPackage2_EndID = CashProduct_GrowthCashPackage2_StartID + 1000000 - 1;

    }

    //초월의 탑 시즌 시작 1001 으로 변경이후
    public class TowerRushConstraints
    {
        //630 버전에서 초월의 첨 통합으로 시즌 분리 없어짐.
        public static readonly int Normal_StartID = 101;
        public static readonly int Awakening_StartID = 1001;
    }

    public class VersionProperties
    {
        public static int MultipleOfReleaseNumber = 1000000;
        public static int MultipleOfMajorPNumber = 1000;
        public static int MultipleOfMinorPNumber = 1;

        /// <summary>
        /// Packs major.minor.patch into one comparable int. Example: "1.2.3" gives 1*1000000 +
        /// 2*1000 + 3 = 1002003.
        /// </summary>
        public static int CalcIntValue(string version) //major.minor.patch 매개변수는 major.minor.patch를 의미하는 문자열이다.
        {
            string[] vlist = version.Split('.');

            // Any count of parts other than three returns -1, which sorts below every valid
            // version.
            if (vlist.Length != 3)
                return -1; // string형식으로 넘어오는 버전이 1 2 3 형태의 3개의 버전이 아니면 -1을 return한다.

            // int.Parse throws on a non-numeric part. A minor or patch part of 1000 or more spills
            // into the next field, and a release part of 2148 or more overflows int.
            int returnvalue = int.Parse(vlist[0]) * MultipleOfReleaseNumber + int.Parse(vlist[1]) * MultipleOfMajorPNumber + int.Parse(vlist[2]) * MultipleOfMinorPNumber;
            return returnvalue;
        }
    }

    public class GeneralGameShopProductDesc
    {
        //기간이벤트로 표시하는데 사용한다
        public int no; //인덱스는 1이상 무한 //enum_cashmanu 에서 get하는 idx가 작성 된 경우 title, iconurl 은 표시하지 않는다. 기간이벤트로 인식되며 파라미터를 다시전송해야 한다. 일단 0으로 가능하기는 하나 음의 값은 유효하지 않다.
        public SpendFinanceType spendtype;
        public int spendvalue;
        public RewardValueDesc productinfo = new RewardValueDesc(); // 보상 타입은 골드, 스태미너가 올수 있다.

        public PacketType reqtype;        //거래 서버 체크할때 사용되는 PacketType
        public string title;
        public string iconurl;
        public int freeCoolTimeSecs = 0;

    }

    public class PickableGameShopProductDesc
    {
        public int no;
        public SpendFinanceType spendtype;
        public int spendvalue;
        public int salesSpendValue;
        public PacketType reqtype;
        public string title;
        public string iconurl;
        public int freeCoolTimeSecs = 0;
        public bool bCanFree;
        public int popupidx;
        /// <summary>The pick pool the product draws from (1 random equipment, 10 hero by clover, 20 hero by gold).</summary>
        public int poolkey;
    }
    public class RubyGameShopProductDesc
    {
        /// <summary>The older name of no, the product's index.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public int idx { get { return no; } set { no = value; } }
        public int no; //인덱스는 1이상 무한 //enum_cashmanu 에서 get하는 idx가 작성 된 경우 title, iconurl 은 표시하지 않는다. 기간이벤트로 인식되며 파라미터를 다시전송해야 한다. 일단 0으로 가능하기는 하나 음의 값은 유효하지 않다.
        public SpendFinanceType spendtype; //기본 비용과 판매시 비용
        public int spendvalue;
        public int salesSpendValue;

        public PacketType reqtype;        //거래 서버 체크할때 사용되는 PacketType
        public string title;
        public int buytimegapsec; //기본 1일 86400초

        //소비사운파악.
        public RewardType rewardType;
        public int v1;
        public int v2;

        public int expiredtimesec;

        public bool directGet = false;
    }

    public class AwakeningEquipShopInfo //job_루비상점
    {
        public int pickidx;
        public int slot;
        public int order_id;
        public RewardValueDesc price = new RewardValueDesc();
    }

    //job_HC2596
    public class FragmentShopInfo //프래그먼트 상점 정보
    {
        public int itemidx;
        public int buycnt;
        public int buymax;
        public RewardValueDesc price = new RewardValueDesc();
    }

    //구간누적이벤트
    public class PurchaseAccumulationEventUserInfo //구간누적이벤트
    {
        public bool benable; 	// 이벤트 기간 여부 
        public int evtidx;	// 구간 누적 이벤트 idx 정보
        public int mypoint;	// 해당 유저의 구매 포인트 정보
        public int remaintimesec;	// 이벤트 잔여시간
    }

    //---------------------------------------------------------------------
    //job_오퍼트월(13002) 프로토콜용 파라미터
    public partial class SpecialCashProductDesc
    {
        public int pIdx;
        public string productid;
        public int buycnt;
        /// <summary>The package product index the shop table's rows name (fixedpackageproduct_idx), its prefab and its market.</summary>
        public int idx;
        public string prefab;
        public string exposeMkt;
    }
}
