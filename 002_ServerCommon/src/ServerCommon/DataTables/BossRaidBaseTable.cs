/*
 * Holds the boss raid base data rows in public lists: consumable items and their effects, roles,
 * role levels, status options, tooltips, role-to-hero matches, room roles and supporters. It also
 * offers lookups and an ability calculator over these lists. Each nested row class keeps raw
 * strings and ints and exposes typed views. Enum properties parse or cast on every read and fall
 * back to None with an error log, and text properties pick the column for
 * ServerCommonProperties.country. CalcAbility filters status rows by uidx, checks whether the hero
 * is matched to the role, and applies each row through reflection to a CombatUnitAbilities and a
 * CombatUnitAbilityMods object, changing both in place.
 */
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Enums;

namespace ServerCommon.DataTables
{
	public class BossRaidBaseTable
	{
		/// <summary>
		/// One consumable item row, with spend fields plus localized name and explain text; the
		/// explain text is a format template that GetComsumeItemExplain fills.
		/// </summary>
		public class ConsumeItemInfo
		{
			public int itemidx;
			public string spendtype;
			public int v1;
			public int v2;
			public string g_index;
			
			public string nameKR;
			public string nameUS;
			public string nameJP;
			public string nameCN;
			public string nameTW;
			public string nameDE;
			public string nameFR;
			public string nameRU;
			public string namePT;
			public string nameES;
			public string nameID;
			public string nameVN;
			public string nameIR;
			public string nameMY;
			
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
			
			/// <summary>
			/// Parses spendtype by member name on every read, case-sensitively; a null or unknown
			/// string is caught, logged and turned into RewardType.None.
			/// </summary>
			public RewardType SpendType
			{
				get
				{
					try
					{
						return (RewardType)Enum.Parse(typeof(RewardType), spendtype);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable ItemInfo spendtype : None");
						return RewardType.None;
					}
				}
			}
			
			/// <summary>
			/// Returns the column for ServerCommonProperties.country. Any code not listed,
			/// including US itself, falls to the default and gets nameUS. Where the default label
			/// sits among the cases does not change which case matches.
			/// </summary>
			public string name
			{
				get
				{
					switch(ServerCommonProperties.country)
					{
						case "KR" : return nameKR; break;
						default : return nameUS; break;
						case "JP" : return nameJP; break;
						case "CN" : return nameCN; break;
						case "TW" : return nameTW; break;
						case "DE" : return nameDE; break;
						case "FR" : return nameFR; break;
						case "RU" : return nameRU; break;
						case "ES" : return nameES; break;
						case "PT" : return namePT; break;
						case "ID" : return nameID; break;
						case "VN" : return nameVN; break;
						case "IR" : return nameIR; break;
						case "MY" : return nameMY; break;
					}
				}
			}
			
			/// <summary>
			/// Uses the same country lookup as name; the chosen text is a template that
			/// GetComsumeItemExplain fills with duration as {0}, v1 as {1} and count as {2}.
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
		/// Effect values for a consumable, matched to ConsumeItemInfo by itemidx.
		/// </summary>
		public class ConsumeItemStatusInfo
		{
			public int itemidx;
			public int count;
			public int cooltime;
			public int duration;
			public int v1;
			public ServerCommon.Enums.BossRaidConsumeItemType Type;
		}

		public class RoleInfo
		{
			public int roleidx;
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
			
			/// <summary>
			/// Casts roleidx to the enum by number, so any int yields a value, and lookups compare
			/// rows to a BossRaidRoleType by that number.
			/// </summary>
			public BossRaidRoleType RoleType
			{
				get
				{
					try
					{
						return  (BossRaidRoleType)roleidx;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable RoleInfo roleidx : None");
						return BossRaidRoleType.None;
					}
				}
			}
			
			/// <summary>
			/// Localized title chosen like ConsumeItemInfo.name, with titleUS as the fallback for
			/// unlisted countries.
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
		}

		/// <summary>
		/// One level step of a role: lv and exp, plus a reward described by rwtype, v1 and v2.
		/// GetRoleMaxLevelInfo and GetRoleLevelInfo search these rows by role.
		/// </summary>
		public class LevelInfo
		{
			public int uidx;
			public int roleidx;
			public int lv;
			public int exp;
			public string rwtype;
			public int v1;
			public int v2;
		
			public BossRaidRoleType RoleType
			{
				get
				{
					try 
					{
						return (BossRaidRoleType)roleidx;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable LevelInfo roleidx : None");
						return BossRaidRoleType.None;
					}
				}
			}
			
			/// <summary>
			/// Parsed from rwtype on every read; a null or unparsable string logs an error and
			/// yields RewardType.None.
			/// </summary>
			public RewardType RewardType
			{
				get
				{
					try
					{
						return (RewardType)Enum.Parse(typeof(RewardType), rwtype);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable LevelInfo rwtype : None");
						return ServerCommon.RewardType.None;
					}
				}
			}
		}
		
		/// <summary>
		/// One ability option row for a uidx. attr names a public field on CombatUnitAbilities or
		/// CombatUnitAbilityMods, val is the amount, calcType picks add or subtract, optType and
		/// applyType limit where it applies, and tipidx links to OptTooltipInfo.
		/// </summary>
		public class StatusInfo
		{
			public long uidx;
			public string calcType;
			public string categoty;
			public string attr;
			public int val;
			public string optType;
			public int tipidx;
			public string applyType;
			public int bShow;
			
			/// <summary>
			/// Like the other string-backed enums below, this is parsed on every read; a failed
			/// parse logs and returns None, and a None CalcType or OptionType leaves the ability
			/// value unchanged.
			/// </summary>
			public BossRaidCalcType CalcType
			{
				get
				{
					try
					{
						return (BossRaidCalcType)Enum.Parse(typeof(BossRaidCalcType), calcType);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable StatusInfo calcType : None");
						return BossRaidCalcType.None;
					}
				}
			}

			public BossRaidOptCategory Category
			{
				get
				{
					try
					{
						return (BossRaidOptCategory)Enum.Parse(typeof(BossRaidOptCategory), categoty);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable StatusInfo categoty : None");
						return BossRaidOptCategory.None;
					}
				}
			}
			
			public BossRaidOptType OptionType
			{
				get
				{
					try
					{
						return (BossRaidOptType)Enum.Parse(typeof(BossRaidOptType), optType);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable StatusInfo optType : None");
						return BossRaidOptType.None;
					}
				}
			}
		
			public BossRaidApplyType ApplyType
			{
				get
				{
					try
					{
						return (BossRaidApplyType)Enum.Parse(typeof(BossRaidApplyType), applyType);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable StatusInfo applyType : None");
						return BossRaidApplyType.None;
					}
				}
			}

			/// <summary>
			/// Any nonzero bShow counts as shown; FindListOptToolTipExplain drops rows where this
			/// is false.
			/// </summary>
			public bool Show
			{
				get
				{
					if(bShow == 0) return false;
					return true;
				}
			}
		
		}
		
		/// <summary>
		/// Localized option description keyed by tipidx; explain is a template whose {0} receives
		/// StatusInfo.val.
		/// </summary>
		public class OptTooltipInfo
		{
			public int tipidx;
			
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
		/// Links a hero to a role; CalcAbility uses a matching row to let LIMITED options apply to
		/// that hero.
		/// </summary>
		public class RoleMatchHeroInfo
		{
			public int roleidx;
			public int heroidx;
			
			public BossRaidRoleType RoleType
			{
				get
				{
					try
					{
						return  (BossRaidRoleType)roleidx;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable RoleMatchHeroInfo roleidx : None");
						return BossRaidRoleType.None;
					}
				}
			}
		}

		/// <summary>
		/// Pairs memberno with a roleidx and a localized title, using the same number cast and
		/// country lookup as RoleInfo.
		/// </summary>
		public class RoomInfo
		{
			public int memberno;
			public int roleidx;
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
			
			public BossRaidRoleType RoleType
			{
				get
				{
					try
					{
						return  (BossRaidRoleType)roleidx;
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable RoleMatchHeroInfo roleidx : None");
						return BossRaidRoleType.None;
					}
				}
			}
			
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
		}

		/// <summary>
		/// Supporter rates per grade and herotype, looked up by FindSupporterInfo.
		/// </summary>
		public class SupportersInfo
		{
			public int uidx;
			public int grade;
			public string herotype;
			public int defPWRate;
			public int skillPWRate;
			public int healPWRate;
			
			/// <summary>
			/// Parsed from herotype by name; a failure logs and returns HeroCombatRoleType.none, so
			/// a search for none also matches rows that fail to parse.
			/// </summary>
			public HeroCombatRoleType HeroType
			{
				get
				{
					try
					{
						return (HeroCombatRoleType)Enum.Parse(typeof(HeroCombatRoleType), herotype);
					}
					catch
					{
						UnityEngine.Debug.LogError("[Error] BossRaidBaseTable SupportersInfo herotype : None");
						return HeroCombatRoleType.none;
					}
				}
			}
		}

		/// <summary>
		/// Row lists are filled from outside. Every lookup below scans them in list order, and the
		/// Find calls take the first match.
		/// </summary>
		public List<ConsumeItemInfo> consumeItems = new List<ConsumeItemInfo>();
		public List<ConsumeItemStatusInfo> consumeitem_status = new List<ConsumeItemStatusInfo>();
		public List<LevelInfo> levellist = new List<LevelInfo>();
		public List<RoleInfo> roletype = new List<RoleInfo>();
		public List<StatusInfo> status = new List<StatusInfo>();
		public List<OptTooltipInfo> optTooltiplist = new List<OptTooltipInfo>();
		public List<RoleMatchHeroInfo> rolematchherolist = new List<RoleMatchHeroInfo>();
		public List<RoomInfo> roominroles = new List<RoomInfo>();
		public List<SupportersInfo> supporters = new List<SupportersInfo>();

		/// <summary>
		/// Returns every level row whose roleidx casts to _type, in list order; returns an empty
		/// list when there are none.
		/// </summary>
		public List<LevelInfo> GetRoleMaxLevelInfoList(BossRaidRoleType _type)
		{
			return levellist.FindAll(row=>row.RoleType == _type);
		}

		/// <summary>
		/// Takes the last row of the role's list, not the highest lv, so it returns the top level
		/// only when levellist is stored in ascending lv order. Example: rows with lv 1, 2 and 3
		/// give the lv 3 row. With no rows it returns null.
		/// </summary>
		public LevelInfo GetRoleMaxLevelInfo(BossRaidRoleType _type)
		{
			List<LevelInfo> templist = GetRoleMaxLevelInfoList(_type);
			
			if(templist.Count == 0)
				return null;
			
			return templist[templist.Count-1];
		}
		
		/// <summary>
		/// Finds the first item row and the first status row with _itemidx and fills the item's
		/// localized template. Example: "lasts {0}s, +{1}, x{2}" with duration 30, v1 5 and count 2
		/// gives "lasts 30s, +5, x2".
		/// </summary>
		public string GetComsumeItemExplain(int _itemidx)
		{
			string str = string.Empty;
			
			ConsumeItemInfo info = consumeItems.Find(row=>row.itemidx == _itemidx);

			ConsumeItemStatusInfo statusInfo = consumeitem_status.Find(row=>row.itemidx == _itemidx);
			str = string.Format(info.explain, statusInfo.duration, statusInfo.v1, statusInfo.count);
			return str;
		}

		/// <summary>
		/// Builds one formatted line per status row of _uidx that is shown and has a tooltip with
		/// the same tipidx, with val filling {0}, in status list order. Rows without a tooltip and
		/// hidden rows are dropped, so the result can be shorter than the rows or empty.
		/// </summary>
		public List<string> FindListOptToolTipExplain(int _uidx)
		{
			List<StatusInfo> statuslist = status.FindAll(row=>row.uidx == _uidx);
			List<string> explainList = new List<string>();
			
			for(int i=0 ; i<statuslist.Count ;i++)
			{
				OptTooltipInfo info = optTooltiplist.Find(row=>row.tipidx == statuslist[i].tipidx);
				
				if(info != null && statuslist[i].tipidx == info.tipidx && statuslist[i].Show)
				{
					String str = string.Empty;
					str = string.Format(info.explain, statuslist[i].val);
					explainList.Add(str);
				}
			}
			
			return explainList;
		}
		
		/// <summary>
		/// Applies every status row of _uidx to _cua and _mod in place, in list order, so several
		/// rows on one attr add up. Example, with matching apply types: atk 100 with an ALL Inc 10
		/// row and a LIMITED Dec 5 row gives 110 for a hero not matched to _type and 105 for a
		/// matched one.
		/// </summary>
		public void CalcAbility(long _heroidx, BossRaidApplyType _applyType, BossRaidRoleType _type, long _uidx, 
			CombatUnitAbilities _cua, CombatUnitAbilityMods _mod)
		{
			List<StatusInfo> statuslist = status.FindAll(row=>row.uidx == _uidx);

			bool bSpecial = false;
			// hero idx 로 해당 role 인지 확인해서 special처리
			  
			if(rolematchherolist.Find(row=>row.RoleType == _type && row.heroidx == _heroidx) != null)
				bSpecial = true;
			
			// Each row goes to both targets; an attr that exists on only one of the two types is
			// skipped on the other by the null field check.
			for(int i=0 ; i<statuslist.Count ; i++)
			{
				calcAbilityCua(_cua, statuslist[i], _applyType, bSpecial);
				calcAbilityMod(_mod, statuslist[i], _applyType, bSpecial);
			}
		}
		
		/// <summary>
		/// Finds the public field named by attr on CombatUnitAbilities through reflection; it must
		/// hold an int, because the boxed value is unboxed as int. OptionType ALL changes it for
		/// any hero, LIMITED only when _bSpecial is true, and any other option leaves it alone. A
		/// row whose ApplyType is neither ALL nor the caller's _applyType restores the value read
		/// before, so the field is written back unchanged.
		/// </summary>
		void calcAbilityCua(CombatUnitAbilities _cua, StatusInfo _info, BossRaidApplyType _applyType, bool _bSpecial=false)
		{
		   	Type T = typeof(CombatUnitAbilities);
    		System.Reflection.FieldInfo Fi = T.GetField(_info.attr);
		    
			// With no field by that name, this row has nothing to change on this object.
			if(Fi == null) return;
		
		    Object Object = Fi.GetValue(_cua);
		    if(Object == null) return;
		
			int tmpValue = (int)Object;
			
			if(_info.OptionType == BossRaidOptType.ALL)
				tmpValue = getAbilityValue(tmpValue, _info.CalcType, _info.val);
			else if(_info.OptionType == BossRaidOptType.LIMITED && _bSpecial)
				tmpValue = getAbilityValue(tmpValue, _info.CalcType, _info.val);
			
			if(_info.ApplyType != BossRaidApplyType.ALL && 
				_info.ApplyType != _applyType)
				tmpValue = (int)Object;
			
		    Fi.SetValue(_cua, tmpValue);
		}
		/// <summary>
		/// Follows the same steps as calcAbilityCua on CombatUnitAbilityMods, except that the three
		/// rate fields named below are read and written as float and every other attr as int. For a
		/// float field the int val is widened before the add, so val 5 on an atkPWRate of 1.5 gives
		/// 6.5.
		/// </summary>
		void calcAbilityMod(CombatUnitAbilityMods _mod, StatusInfo _info, BossRaidApplyType _applyType, bool _bSpecial=false)
		{
		   	Type T = typeof(CombatUnitAbilityMods);
    		System.Reflection.FieldInfo Fi = T.GetField(_info.attr);
		    
			if(Fi == null) return;
		
		    Object Object = Fi.GetValue(_mod);
		    if(Object == null) return;

			// This exact, case-sensitive name match picks the float path; the unboxing cast must
			// match the field's real type.
			if( Fi.Name.Equals("atkPWRate") || 
				Fi.Name.Equals("defPWRate") || 
				Fi.Name.Equals("maxHPRate") )
			{
				float tmpValue = (float)Object;
				
				if(_info.OptionType == BossRaidOptType.ALL)
					tmpValue = getAbilityValue(tmpValue, _info.CalcType, _info.val);
				else if(_info.OptionType == BossRaidOptType.LIMITED && _bSpecial)
					tmpValue = getAbilityValue(tmpValue, _info.CalcType, _info.val);

				if(_info.ApplyType != BossRaidApplyType.ALL && 
					_info.ApplyType != _applyType)
					tmpValue = (float)Object;
			
			    Fi.SetValue(_mod, tmpValue);
			}
			else
			{
				int tmpValue = (int)Object;

				if(_info.OptionType == BossRaidOptType.ALL)
					tmpValue = getAbilityValue(tmpValue, _info.CalcType, _info.val);
				else if(_info.OptionType == BossRaidOptType.LIMITED && _bSpecial)
					tmpValue = getAbilityValue(tmpValue, _info.CalcType, _info.val);

				if(_info.ApplyType != BossRaidApplyType.ALL && 
					_info.ApplyType != _applyType)
					tmpValue = (int)Object;

			    Fi.SetValue(_mod, tmpValue);
			}
		}
		
		/// <summary>
		/// Inc adds _val, Dec subtracts it, and any other calc type, including None from a failed
		/// parse, returns the input unchanged. Example: 100 with Dec and 30 gives 70.
		/// </summary>
		int getAbilityValue(int _tmpValue, BossRaidCalcType _type, int _val)
		{
			switch(_type)
			{
				case BossRaidCalcType.Inc:
				_tmpValue += _val;
				break;
				
				case BossRaidCalcType.Dec:
				_tmpValue -= _val;
				break;
			}
			return _tmpValue;
		}

		/// <summary>
		/// Float overload of the int version, picked by overload resolution for the three rate
		/// fields.
		/// </summary>
		float getAbilityValue(float _tmpValue, BossRaidCalcType _type, float _val)
		{
			switch(_type)
			{
				case BossRaidCalcType.Inc:
				_tmpValue += _val;
				break;
				
				case BossRaidCalcType.Dec:
				_tmpValue -= _val;
				break;
			}
			return _tmpValue;
		}

		/// <summary>
		/// Returns the first supporter row whose grade and parsed HeroType both match, or null when
		/// none does.
		/// </summary>
		public SupportersInfo FindSupporterInfo(int _grade, HeroCombatRoleType _type)
		{
			return supporters.Find(row=>row.grade == _grade && row.HeroType == _type);
		}

		/// <summary>
		/// Returns the role's first row whose lv equals _curlv, or null when the role has no such
		/// level.
		/// </summary>
		public LevelInfo GetRoleLevelInfo(BossRaidRoleType _type, int _curlv)
		{
			List<LevelInfo> templist = GetRoleMaxLevelInfoList(_type);

			LevelInfo info = templist.Find(row=>row.lv == _curlv);
			return info;
		}
	}
}
