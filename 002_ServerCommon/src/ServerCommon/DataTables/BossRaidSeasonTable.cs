/*
 * Holds the boss raid season data rows, one list per row type: per-boss banner text and colors,
 * difficulty entries with boss and map info, shop entries, products and rewards. Each row keeps
 * raw strings and ints. Typed properties parse or cast these on read and fall back to None with an
 * error log. Text properties pick the column for ServerCommonProperties.country and use the US
 * column for any unlisted code. FindMapInfo is the only lookup and turns a boss type and
 * difficulty into a map string.
 */
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Enums;

namespace ServerCommon.DataTables
{
	public class BossRaidSeasonTable
	{
		/// <summary>
		/// Per-boss display row keyed by bosstype: localized sub and head texts, with subcolor and
		/// headcolor kept as raw strings.
		/// </summary>
		public class BaseInfo
		{
			public int bosstype;
			public string g_index;
			public string subcolor;
			public string headcolor;
			
			public string subKR;
			public string subUS;
			public string subJP;
			public string subCN;
			public string subTW;
			public string subDE;
			public string subFR;
			public string subRU;
			public string subPT;
			public string subES;
			public string subID;
			public string subVN;
			public string subIR;
			public string subMY;
			
			public string headKR;
			public string headUS;
			public string headJP;
			public string headCN;
			public string headTW;
			public string headDE;
			public string headFR;
			public string headRU;
			public string headPT;
			public string headES;
			public string headID;
			public string headVN;
			public string headIR;
			public string headMY;

			/// <summary>
			/// Returns the column for ServerCommonProperties.country; unlisted codes and US itself
			/// take the default, subUS.
			/// </summary>
			public string sub
			{
				get
				{
					switch(ServerCommonProperties.country)
					{
						case "KR" : return subKR; break;
						default : return subUS; break;
						case "JP" : return subJP; break;
						case "CN" : return subCN; break;
						case "TW" : return subTW; break;
						case "DE" : return subDE; break;
						case "FR" : return subFR; break;
						case "RU" : return subRU; break;
						case "ES" : return subES; break;
						case "PT" : return subPT; break;
						case "ID" : return subID; break;
						case "VN" : return subVN; break;
						case "IR" : return subIR; break;
						case "MY" : return subMY; break;
					}
				}
			}
			
			/// <summary>
			/// Same country lookup as sub, with headUS as the fallback.
			/// </summary>
			public string head
			{
				get
				{
					switch(ServerCommonProperties.country)
					{
						case "KR" : return headKR; break;
						default : return headUS; break;
						case "JP" : return headJP; break;
						case "CN" : return headCN; break;
						case "TW" : return headTW; break;
						case "DE" : return headDE; break;
						case "FR" : return headFR; break;
						case "RU" : return headRU; break;
						case "ES" : return headES; break;
						case "PT" : return headPT; break;
						case "ID" : return headID; break;
						case "VN" : return headVN; break;
						case "IR" : return headIR; break;
						case "MY" : return headMY; break;
					}
				}
			}
		}
		
		/// <summary>
		/// Ties a bosstype and difficulty to a bossidx and a mapinfo string; difficult starts at 0
		/// when a row sets no value.
		/// </summary>
		public class DifficultInfo
		{
			public int bosstype;
			public int difficult=0;
			public int bossidx;
			public string g_index;
			public string mapinfo;
			
			/// <summary>
			/// Casts the stored int to the enum by number; FindMapInfo compares rows through this
			/// property.
			/// </summary>
			public BossRaidDifficult Difficult
			{
				get
				{
					try
					{
						return (BossRaidDifficult)difficult;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSeasonTable DifficultInfo difficult : None");
						return BossRaidDifficult.None;
					}
				}
			}
		}

		public class ShopInfo
		{
			public int pidx;
			public string g_index;
		}
		
		/// <summary>
		/// Product row linked to a shop by shopidx: what is given (exchange_type with exchange_v1
		/// to v3), what is spent (spend_type with spend_v1 and v2), orderid, localized title and
		/// explain texts, and a bosstype.
		/// </summary>
		public class ProductInfo
		{
			public int pidx;
			public int shopidx;
			public int orderid;
			public string g_index;
			public string exchange_type;
			public int exchange_v1;
			public int exchange_v2;
			public int exchange_v3;
			public string spend_type;
			public int spend_v1;
			public int spend_v2;
			
			public string titleKR;
			public string titleUS;
			public string titleJP;
			public string titleCN;
			public string titleTW;
			public string titleDE;
			public string titleFR;
			public string titleRU;
			public string titlePT;
			public string titleES;
			public string titleID;
			public string titleVN;
			public string titleIR;
			public string titleMY;
			
			public string explainKR;
			public string explainUS;
			public string explainJP;
			public string explainCN;
			public string explainTW;
			public string explainDE;
			public string explainFR;
			public string explainRU;
			public string explainPT;
			public string explainES;
			public string explainID;
			public string explainVN;
			public string explainIR;
			public string explainMY;
			
			public int bosstype;
			
			/// <summary>
			/// Parsed from exchange_type on every read; a null or unknown name logs an error and
			/// returns RewardType.None.
			/// </summary>
			public RewardType ExchangeType
			{
				get
				{
					try
					{
						return (RewardType)Enum.Parse(typeof(RewardType), exchange_type);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSeasonTable ShopInfo exchange_type : None");
						return RewardType.None;
					}
				}
			}
			
			/// <summary>
			/// Parsed from spend_type the same way, with the same None fallback.
			/// </summary>
			public RewardType SpendType
			{
				get
				{
					try
					{
						return (RewardType)Enum.Parse(typeof(RewardType), spend_type);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSeasonTable ShopInfo spend_type : None");
						return RewardType.None;
					}
				}
			}
			
			/// <summary>
			/// Localized title by country code, with titleUS as the fallback.
			/// </summary>
			public string title
			{
				get
				{
					switch(ServerCommonProperties.country)
					{
						case "KR" : return titleKR; break;
						default : return titleUS; break;
						case "JP" : return titleJP; break;
						case "CN" : return titleCN; break;
						case "TW" : return titleTW; break;
						case "DE" : return titleDE; break;
						case "FR" : return titleFR; break;
						case "RU" : return titleRU; break;
						case "ES" : return titleES; break;
						case "PT" : return titlePT; break;
						case "ID" : return titleID; break;
						case "VN" : return titleVN; break;
						case "IR" : return titleIR; break;
						case "MY" : return titleMY; break;
					}
				}
			}
			
			/// <summary>
			/// Localized explain text by country code, with explainUS as the fallback.
			/// </summary>
			public string explain
			{
				get
				{
					switch(ServerCommonProperties.country)
					{
						case "KR" : return explainKR; break;
						default : return explainUS; break;
						case "JP" : return explainJP; break;
						case "CN" : return explainCN; break;
						case "TW" : return explainTW; break;
						case "DE" : return explainDE; break;
						case "FR" : return explainFR; break;
						case "RU" : return explainRU; break;
						case "ES" : return explainES; break;
						case "PT" : return explainPT; break;
						case "ID" : return explainID; break;
						case "VN" : return explainVN; break;
						case "IR" : return explainIR; break;
						case "MY" : return explainMY; break;
					}
				}
			}
		}
		/// <summary>
		/// Reward row for a bosstype and difficulty: rewardtype names the RewardType, with v1 to v3
		/// alongside.
		/// </summary>
		public class RewardInfo
		{
			public int bosstype;
			public string rewardtype;
			public int v1;
			public int v2;
			public int v3;
			public int difficult;
			
			public RewardType RewardType
			{
				get
				{
					try
					{
						return (RewardType)Enum.Parse(typeof(RewardType), rewardtype);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSeasonTable RewardInfo rewardtype : None");
						return ServerCommon.RewardType.None;
					}
				}
			}
			
			/// <summary>
			/// Uses the same number cast as DifficultInfo.Difficult.
			/// </summary>
			public BossRaidDifficult Difficult
			{
				get
				{
					try
					{
						return (BossRaidDifficult)difficult;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidSeasonTable RewardInfo difficult : None");
						return BossRaidDifficult.None;
					}
				}
			}
		}
			
		/// <summary>
		/// Row lists are filled from outside; difficult is the list FindMapInfo searches.
		/// </summary>
		public List<BaseInfo>			infolist = new List<BaseInfo>();
		public List<DifficultInfo>		difficult = new List<DifficultInfo>();
		public List<ShopInfo>			shoplist = new List<ShopInfo>();
		public List<ProductInfo>		productlist = new List<ProductInfo>();
		public List<RewardInfo>			rewardlist = new List<RewardInfo>();
		
		/// <summary>
		/// Returns the mapinfo of the first row that matches both _bosstype and _difficult. With no
		/// match it logs an error and falls back to the first row's mapinfo, whatever boss and
		/// difficulty that row has.
		/// </summary>
		public string FindMapInfo(int _bosstype, BossRaidDifficult _difficult)
		{
			DifficultInfo info = difficult.Find(row=>row.bosstype == _bosstype && row.Difficult == _difficult);
			
			if(info == null)
			{
				UnityEngine.Debug.LogError("[Error] BossRaidSeasonTable FindMapInfo info : null");
				return difficult[0].mapinfo;
			}

			return info.mapinfo;
		}

	}
}
