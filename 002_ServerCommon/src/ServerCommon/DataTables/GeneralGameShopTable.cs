using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    public class GeneralGameShopTable
    {
        public System.Collections.Generic.List<ProductInfo> goldlist = new System.Collections.Generic.List<ProductInfo>();

        public System.Collections.Generic.List<ProductInfo> dpkeylist = new System.Collections.Generic.List<ProductInfo>();

        public System.Collections.Generic.List<PickInfo> picklist = new System.Collections.Generic.List<PickInfo>();

        public System.Collections.Generic.List<ProductInfo> viplist = new System.Collections.Generic.List<ProductInfo>();


        // 기존 리스트에squenece를 추가한 클래스
        public System.Collections.Generic.List<ProductInfoEx> picklistEx = new System.Collections.Generic.List<ProductInfoEx>();

        public System.Collections.Generic.List<ProductInfoEx> dpkeylistEx = new System.Collections.Generic.List<ProductInfoEx>();

        public System.Collections.Generic.List<ProductInfoEx> funclistEx = new System.Collections.Generic.List<ProductInfoEx>();

        public System.Collections.Generic.List<ProductInfoEx> goldlistEx = new System.Collections.Generic.List<ProductInfoEx>();

        public System.Collections.Generic.List<ProductInfoEx> rubylistEx = new System.Collections.Generic.List<ProductInfoEx>();

        public System.Collections.Generic.List<ProductInfoEx> dialistEx = new System.Collections.Generic.List<ProductInfoEx>();

        /// <summary>
        /// 프로덕트 찾기, row 의 no하고 같은 것을 찾는다.
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public ProductInfo FindGoldProductInfo(int idx)
        {
            // List.Find returns the first row whose no matches, or null when none does. Duplicate
            // numbers after the first are never reached.
            return this.goldlist.Find(((ProductInfo row) =>
            {
                return (row.no == idx);
            }));
        }

		public ProductInfo FindDPKeyProductInfo(int idx)
		{
			// Searches dpkeylist only, not dpkeylistEx. Returns null when no row matches.
			return this.dpkeylist.Find(((ProductInfo row) =>
			{
				return (row.no == idx);
			}));
		}

        /// <summary>
        /// 경험치패키지 찾기. row 의 no 하고 같은 것을 찾는다
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        public ProductInfo FindExpProductInffo(int idx)
        {
            // Searches viplist, not a separate experience list. Returns the first match, or null.
            return this.viplist.Find((ProductInfo row) =>
            {
                return (row.no == idx);
            });
        }

        /// <summary>
        /// Pickup entry. Text is stored once per country and chosen at read time through title and
        /// explain.
        /// </summary>
        public class PickInfo
        {
            public int no;  // 픽업 번호

            public int spendtype;   // 재화타입 SpendFinanceType

            public int spendvalue;  // 재화량

            public int salesSpendValue; // 재화량

            public string funcid;   // 버튼 함수id

            public string titleKR;

            public string titleUS;

            public string titleJP;

            public string titleCN;

            public string titleTW;

            public string titleDE;

            public string titleFR;

            public string titleRU;

            public string titleES;

            public string titlePT;

            public string titleID;

            public string titleVN;

            public string titleIR;

            public string titleMY;

            public string title
            {
                get
                {
                    // An unlisted or null country falls to the default label, which is stacked on
                    // "US", so unknown countries get the US text. Removing default would make the
                    // getter fail to compile.
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US": return this.titleUS;
                        case "KR": return this.titleKR;
                        case "JP": return this.titleJP;
                        case "CN": return this.titleCN;
                        case "TW": return this.titleTW;
                        case "DE": return this.titleDE;
                        case "FR": return this.titleFR;
                        case "RU": return this.titleRU;
                        case "ES": return this.titleES;
                        case "PT": return this.titlePT;
                        case "ID": return this.titleID;
                        case "VN": return this.titleVN;
                        case "IR": return this.titleIR;
                        case "MY": return this.titleMY;
                    }
                }
            }

            public string explainKR;

            public string explainUS;

            public string explainJP;

            public string explainCN;

            public string explainTW;

            public string explainDE;

            public string explainFR;

            public string explainRU;

            public string explainES;

            public string explainPT;

            public string explainID;

            public string explainVN;

            public string explainIR;

            public string explainMY;

            public string explain
            {
                get
                {
                    // Same country switch as title. Unknown countries get explainUS.
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US": return this.explainUS;
                        case "KR": return this.explainKR;
                        case "JP": return this.explainJP;
                        case "CN": return this.explainCN;
                        case "TW": return this.explainTW;
                        case "DE": return this.explainDE;
                        case "FR": return this.explainFR;
                        case "RU": return this.explainRU;
                        case "ES": return this.explainES;
                        case "PT": return this.explainPT;
                        case "ID": return this.explainID;
                        case "VN": return this.explainVN;
                        case "IR": return this.explainIR;
                        case "MY": return this.explainMY;
                    }
                }
            }

            public string iconurl;  // 픽업 이미지

            public string btnimage; // 버튼 이미지

        }

        /// <summary>
        /// Basic product row. spendtype is the enum here, while PickInfo and ProductInfoEx hold it
        /// as a plain int.
        /// </summary>
        public class ProductInfo
        {
            public int no;

            public SpendFinanceType spendtype;

            public int spendvalue;

            public int amount;

            public string titleKR;

            public string titleUS;

            public string titleJP;

            public string titleCN;

            public string titleTW;

            public string titleDE;

            public string titleFR;

            public string titleRU;

            public string titleES;

            public string titlePT;

            public string titleID;

            public string titleVN;

            public string titleIR;

            public string titleMY;

            public string title
            {
                get
                {
                    // Unknown or null country falls back to titleUS through the stacked default
                    // label.
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US": return this.titleUS;
                        case "KR": return this.titleKR;
                        case "JP": return this.titleJP;
                        case "CN": return this.titleCN;
                        case "TW": return this.titleTW;
                        case "DE": return this.titleDE;
                        case "FR": return this.titleFR;
                        case "RU": return this.titleRU;
                        case "ES": return this.titleES;
                        case "PT": return this.titlePT;
                        case "ID": return this.titleID;
                        case "VN": return this.titleVN;
                        case "IR": return this.titleIR;
                        case "MY": return this.titleMY;
                    }
                }
            }

            public string iconurl;

            public string funcid;

            public string btnImage;
        }

        /// <summary>
        /// Extended product row that adds orderid and display, pricing and reward fields. It has
        /// both a title and an explain getter.
        /// </summary>
        public class ProductInfoEx
        {
            public int orderid;

            public int no;

            /// <summary>The older name of no.</summary>
            [Newtonsoft.Json.JsonIgnore]
            public int idx { get { return no; } set { no = value; } }

            public int fixedpackageproduct_idx;     // 고정 패키지 상품 (SpecialCashProductDesc.idx)

            public string prefab;   // 프리팹 이미지명

            public int spendtype;   // 재화타입 SpendFinanceType

			public int spendvalue;  // 재화량

            public int salesSpendValue;     // 할인된 재화량

			public string spendimg;  // 재화 이미지

            public string iconimg;  // 아이콘 이미지

            public int LvRestriction; // 제한 레벨

			public int basevalue;   // 기본 지급량

            public int bonusvalue;  // 보너스 지급량

			public int freeCoolTimeMins;

            public int pickCSV; // 패키지명과 1:1

            public string exposeMkt; // 패키지 분류

            public string funcid;   // 알림 함수 아이디

            public int buytimegapmin;   // 판매기간.(단위가 달라서 서버에서 분으로 환산)

            public int infoIdx;     // 전시 팝업 idx

            public int ruby;    // 재화공유

            public string rewardtype; // 보상 종류

            public int v1;  // 보상 이름의 value1 값

            public int v2;  // 보상 이름의 value2 값

            public string directget;    // 바로 사용 여부

            public int DcValue;     // DC 백분율 배경 띄우기

            public int popupidx;    // 설명 팝업 idx

            public string title
            {
                get
                {
                    // Unknown country falls back to titleUS. The getter returns null if that field
                    // was not filled.
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US": return this.titleUS;
                        case "KR": return this.titleKR;
                        case "JP": return this.titleJP;
                        case "CN": return this.titleCN;
                        case "TW": return this.titleTW;
                        case "DE": return this.titleDE;
                        case "FR": return this.titleFR;
                        case "RU": return this.titleRU;
                        case "ES": return this.titleES;
                        case "PT": return this.titlePT;
                        case "ID": return this.titleID;
                        case "VN": return this.titleVN;
                        case "IR": return this.titleIR;
                        case "MY": return this.titleMY;
                    }
                }
            }
            public string titleKR;

            public string titleUS;

            public string titleJP;

            public string titleCN;

            public string titleTW;

            public string titleDE;

            public string titleFR;

            public string titleRU;

            public string titleES;

            public string titlePT;

            public string titleID;

            public string titleVN;

            public string titleIR;

            public string titleMY;

            public string explain
            {
                get
                {
                    // Unknown country falls back to explainUS.
                    switch (ServerCommonProperties.country)
                    {
                        default:
                        case "US": return this.explainUS;
                        case "KR": return this.explainKR;
                        case "JP": return this.explainJP;
                        case "CN": return this.explainCN;
                        case "TW": return this.explainTW;
                        case "DE": return this.explainDE;
                        case "FR": return this.explainFR;
                        case "RU": return this.explainRU;
                        case "ES": return this.explainES;
                        case "PT": return this.explainPT;
                        case "ID": return this.explainID;
                        case "VN": return this.explainVN;
                        case "IR": return this.explainIR;
                        case "MY": return this.explainMY;
                    }
                }
            }
            public string explainKR;

            public string explainUS;

            public string explainJP;

            public string explainCN;

            public string explainTW;

            public string explainDE;

            public string explainFR;

            public string explainRU;

            public string explainES;

            public string explainPT;

            public string explainID;

            public string explainVN;

            public string explainIR;

            public string explainMY;
        }

    }
}
