using System.Collections.Generic;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// Piece items: what each piece makes (relRewardType, relReward_v1), how many pieces one
    /// exchange takes, and the cost of making and selling it.
    /// </summary>
    public class PieceItemTable
    {
        public List<PieceItemDesc> pList = new List<PieceItemDesc>();

        /// <summary>
        /// The piece that makes rewards of type t, or null.
        /// </summary>
        public PieceItemDesc GetPieceItemDesc(RewardType t)
        {
            return pList.Find(row => row.relRewardType == t);
        }

        /// <summary>
        /// uidx of the piece that makes rewards of type t; 0 when there is none.
        /// </summary>
        public int FindIdx(RewardType t)
        {
            PieceItemDesc desc = GetPieceItemDesc(t);
            return desc == null ? 0 : desc.uidx;
        }

        /// <summary>
        /// Pieces one exchange into type t takes; 0 when there is no such piece.
        /// </summary>
        public int FindExchangeCnt(RewardType t)
        {
            PieceItemDesc desc = GetPieceItemDesc(t);
            return desc == null ? 0 : desc.exCnt;
        }

        /// <summary>
        /// Name of piece uidx in the current language; empty when it is missing.
        /// </summary>
        public string FindName(int uidx)
        {
            PieceItemDesc desc = pList.Find(row => row.uidx == uidx);
            return desc == null ? string.Empty : desc.name;
        }

        public class PieceItemDesc
        {
            public int uidx;
            public string resName;
            public string nameKR;
            public string nameUS;
            public string nameJP;
            public string nameCN;
            public string nameTW;
            public string nameDE;
            public string nameFR;
            public string nameRU;
            public string nameES;
            public string namePT;
            public string nameID;
            public string nameVN;
            public string nameIR;
            public string nameMY;

            public string name
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR": return nameKR;
                        case "JP": return nameJP;
                        case "CN": return nameCN;
                        case "TW": return nameTW;
                        case "DE": return nameDE;
                        case "FR": return nameFR;
                        case "RU": return nameRU;
                        case "ES": return nameES;
                        case "PT": return namePT;
                        case "ID": return nameID;
                        case "VN": return nameVN;
                        case "IR": return nameIR;
                        case "MY": return nameMY;
                        default: return nameUS;
                    }
                }
            }

            public int sellPrice;
            public int exCnt;
            public RewardType spendType;
            public int spendValue;
            public RewardType relRewardType;
            public int relReward_v1;
        }
    }
}
