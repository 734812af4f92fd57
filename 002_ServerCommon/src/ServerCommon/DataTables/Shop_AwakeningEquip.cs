/*
 * Awakening equip shop data: product rows per pick index and slot, fragment rows, and speech rows.
 * The explains and speech properties pick a text column by ServerCommonProperties.country, which
 * is read again on every access. A change of country therefore changes the returned text without
 * reloading any rows. Here rewardtype is typed as RewardType directly, not cast from an integer in
 * a property.
 */
using System.Collections.Generic;

namespace ServerCommon.DataTables
{
	public class Shop_AwakeningEquip
	{
        /// <summary>
        /// One shop entry, placed by pickidx and slot, with its reward and per-country explanation
        /// text.
        /// </summary>
        public class EquipProductList
        {
            public int pickidx;
            public int slot;
            public int order_id; //하급 3, 중급 2, 상급 1
            public RewardType rewardtype;
            public int v1;
            public int v2;
            public string explainsKR;
            public string explainsUS;
            public string explainsJP;
            public string explainsCN;
            public string explainsTW;
            public string explainsDE;
            public string explainsFR;
            public string explainsRU;
            public string explainsES;
            public string explainsPT;
            public string explainsID;
            public string explainsVN;
            public string explainsIR;
            public string explainsMY;

            /// <summary>
            /// Maps the country code to its column. "US", any code not listed, and null all fall to
            /// the default and return explainsUS. Example: "JP" returns explainsJP, while "BR"
            /// returns explainsUS. Matching is case-sensitive, so "jp" also gives the US text. An
            /// empty column for a listed country is returned as is, with no fallback to the US
            /// text. Adding a language means adding a field and a case here and in the speech
            /// getter.
            /// </summary>
            public string explains
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR":
                            return this.explainsKR;
                        case "JP":
                            return this.explainsJP;
                        case "CN":
                            return this.explainsCN;
                        case "TW":
                            return this.explainsTW;
                        case "DE":
                            return this.explainsDE;
                        case "FR":
                            return this.explainsFR;
                        case "RU":
                            return this.explainsRU;
                        case "ES":
                            return this.explainsES;
                        case "PT":
                            return this.explainsPT;
                        case "ID":
                            return this.explainsID;
                        case "VN":
                            return this.explainsVN;
                        case "IR":
                            return this.explainsIR;
                        case "MY":
                            return this.explainsMY;
                        default:
                            return this.explainsUS;
                    }
                }
            }
        }

        /// <summary>
        /// Fragment shop row. buycnt and buymax are plain values, and this class has no logic that
        /// reads or limits them.
        /// </summary>
        public class FragmentList
        {
            public int itemidx;
            public int buycnt;
            public int buymax;
            public RewardType rewardtype;
            public int v1;
            public int v2;
        }
        
        /// <summary>
        /// One speech line per idx, with a text column per country.
        /// </summary>
        public class SpeechList
        {
            public int idx;
            public string speechKR;
            public string speechUS;
            public string speechJP;
            public string speechCN;
            public string speechTW;
            public string speechDE;
            public string speechFR;
            public string speechRU;
            public string speechES;
            public string speechPT;
            public string speechID;
            public string speechVN;
            public string speechIR;
            public string speechMY;


            /// <summary>
            /// Same country switch as explains, over the speech columns, with the same US default
            /// for unlisted codes or null.
            /// </summary>
            public string speech
            {
                get
                {
                    switch (ServerCommonProperties.country)
                    {
                        case "KR":
                            return this.speechKR;
                        case "JP":
                            return this.speechJP;
                        case "CN":
                            return this.speechCN;
                        case "TW":
                            return this.speechTW;
                        case "DE":
                            return this.speechDE;
                        case "FR":
                            return this.speechFR;
                        case "RU":
                            return this.speechRU;
                        case "ES":
                            return this.speechES;
                        case "PT":
                            return this.speechPT;
                        case "ID":
                            return this.speechID;
                        case "VN":
                            return this.speechVN;
                        case "IR":
                            return this.speechIR;
                        case "MY":
                            return this.speechMY;
                        default:
                            return this.speechUS;
                    }
                }
            }
        }

        /// <summary>
        /// Lists filled with rows. Any ordering or lookup is done by code outside these classes.
        /// </summary>
        public List<EquipProductList> AwakeningEquipShop = new List<EquipProductList>();
        public List<FragmentList> FragmentShop = new List<FragmentList>();
        public List<SpeechList> speechlist = new List<SpeechList>();
	}
}
