/*
 * Cash-shop catalogue loaded as one list per row type: banner recommendations, packages, and hero,
 * equip, function, gold and dia products. PackageInfo and the product rows each carry a funcid
 * string. Typed properties turn stored integer or text columns into enums when read. Packages are
 * the only rows with a lookup method here, GetPackageInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon.CashProduct;

namespace ServerCommon.DataTables
{
    public class ShopExTable
    {
        /// <summary>
        /// Banner row. linkType and linkSubType stay raw numbers with no enum conversion.
        /// </summary>
        public class RecommandInfo
        {
            public int BannerIdx;
            public string prefab;
            public int linkType;
            public int linkSubType;
            public int orderid;
        }

        public class PackageInfo
        {
            public int pIdx;
            public string type;
            public int orderid;
            public string iconName;
            public string prefabName;
            public string popPrefabName;
            public string funcid;
            public int minLv;
            public int maxLv;
            public int title_csv;
            public int explain_csv;
            public int bLobby;
            public int category; //0은 일반, 1은 별하늘
            public string exposeMkt; 
            public int help_csv; // 도움말

            /// <summary>
            /// Parses the type text by CashProductCategory name on every read. Any failure is
            /// caught, including a null or unknown string, and is logged on every read. The result
            /// is then CashProductCategory.None, so callers see None and never an exception.
            /// </summary>
            public CashProductCategory Type
            {
                get
                {
                    try
                    {                         
                        return (CashProductCategory)Enum.Parse(typeof(CashProductCategory), this.type);
                    }
                    catch
                    {
                        Debug.LogError("ShopExTable PackageInfo type is None");
                        return CashProductCategory.None;
                    }
                }  
            }

            public bool Lobby
            {
                // Any nonzero bLobby counts as true, so 1 and 2 both give true and only 0 gives
                // false.
                get { return this.bLobby == 0 ? false : true; }
            }
        }

        /// <summary>
        /// Hero product row. It has both a spend side and a reward side, and each has a typed
        /// property.
        /// </summary>
        public class HeroInfo
        {
            public int pIdx;
            public int category; //0은 일반, 1은 별하늘
            public string prefabName;
            public int spendType;
            public int spend_v1;
            public int salesSpendValue; //0 이상일 경우 Sales가 productnewtag에 등록 되어 있을 경우 표시해줌.
            public string iconName;
            public int lvRestriction;
            public string funcid;

            //times 상점을 위함
            public string exposeMkt;            
            public int freeCoolTimeMins;
            public int buyTimeGapMin;
            public string getType;
            public int rewardType;
            public int reward_v1;
            public int reward_v2;
            public int orderid;
            public int popupidx;
            public int title_csv ;
            public int explain_csv;
            public int pick_csv;
            public int info_csv;
            public int dcpercent; 

            /// <summary>
            /// Unchecked cast: a spendType with no RewardType member still yields a value.
            /// </summary>
            public RewardType SpendType
            {
                get { return (RewardType)this.spendType; }
            }

            /// <summary>
            /// Same unchecked cast for the reward column.
            /// </summary>
            public RewardType RewardType
            {
                get { return (RewardType)this.rewardType; }       
            }
        }

        /// <summary>
        /// Equip product row. Unlike HeroInfo it has no reward columns, so SpendType is its only
        /// enum property.
        /// </summary>
        public class EquipInfo
        {
            public int pIdx;
            public int category; //0은 일반, 1은 별하늘
            public string prefabName;
            public int awakenpickidx;
            public int spendType;
            public int spend_v1;
            public int salesSpendValue; //0 이상일 경우 Sales가 productnewtag에 등록 되어 있을 경우 표시해줌.
            public string iconName;
            public int lvRestriction;
            public string funcid;

            //times 상점을 위함
            public int freeCoolTimeMins;
            public int buyTimeGapMin;
            public string exposeMkt;
            public int PickRandomCoupon;
            public int orderid;
            public int title_csv;
            public int explain_csv;
            public int pick_csv;
            public int info_csv;

            public RewardType SpendType
            {
                get { return (RewardType)this.spendType; }
            }
        }

        /// <summary>
        /// Function product row with typed spend and reward properties, both unchecked casts like
        /// HeroInfo's.
        /// </summary>
        public class FuncInfo
        {
            public int pIdx;
            public int category; //0은 일반, 1은 별하늘
            public string prefabName;
            public int spendType;
            public int spend_v1; //Spend 값
            public string iconName;
            public int lvRestriction;
            public int rewardType;
            public string exposeMkt;

            //Package 행과의 연결 키
            public string funcid;
            public int orderid;
            public int title_csv;
            public int explain_csv;

            public RewardType SpendType
            {
                get { return (RewardType)this.spendType; }
            }
            public RewardType RewardType
            {
                get { return (RewardType)this.rewardType; }
            }
        }
        /// <summary>
        /// Gold product row. baseValue and bonusValue are separate amounts, and only the spend
        /// column is typed.
        /// </summary>
        public class GoldInfo
        {
            public int pIdx;
            public int category; //0은 일반, 1은 별하늘
            public string prefabName;
            public int spendType;
            public int spend_v1; //Spend 값
            public string iconName;
            public int lvRestriction;
            public int baseValue; //이건 기본 보상 값
            public int bonusValue; //추가 보상 값
            public string exposeMkt;

            //Package 행과의 연결 키
            public string funcid;
            public int orderid;
            public int title_csv;
            public int explain_csv;

            public RewardType SpendType
            {
                get { return (RewardType)this.spendType; }
            }
        }

        /// <summary>
        /// Dia product row. It has no spend columns and no enum properties.
        /// </summary>
        public class DiaInfo
        {
            public int pIdx;
            public int category; //0은 일반, 1은 별하늘
            public string prefabName;

            public string iconName;
            public int baseValue; //무료 다이아
            public int bonusValue; //유료 다이아
            public int bonusRuby; //유료 루비
            public string exposeMkt;

            //Package 행과의 연결 키
            public string funcid;
            public int orderid;
            public int title_csv;
        }

        public List<RecommandInfo> recommand = new List<RecommandInfo>();
        public List<PackageInfo> package = new List<PackageInfo>();
        public List<HeroInfo> hero = new List<HeroInfo>();
        public List<EquipInfo> equip = new List<EquipInfo>(); //times상점에서 필요
        public List<FuncInfo> function = new List<FuncInfo>();
        public List<GoldInfo> gold = new List<GoldInfo>();
        public List<DiaInfo> dia = new List<DiaInfo>();

        /// <summary>
        /// Linear scan returning the first package with this pIdx, or null. Rows after the first
        /// with a duplicate pIdx are never returned.
        /// </summary>
        public PackageInfo GetPackageInfo(int _pidx)
        {
            return package.Find(row => row.pIdx == _pidx);
        }
    }
}
