/*
 * Holds rune data rows in lists and answers lookups over them, with localized text columns chosen
 * by ServerCommonProperties.country. FindAppearInfo and FindRunesHeroAbility both resolve a rune's
 * group-3 option through RuneOptHeroLimits to a hero index. FindRunesHeroAbility then walks a
 * hero's equipped slots. For each option it uses FindOptRules to pick a CombatUnitAbilities or
 * CombatUnitAbilityMods field by name, filters by squad position, and adds the option value to
 * that field through reflection. The reward-value helpers map a reward's v1, v2 and v3 onto an
 * appearance row to get its icon or name.
 */
using System.Collections.Generic;
using ServerCommon.Runes;

namespace ServerCommon.DataTables
{
	public class RuneTable
	{
		public class BasicInfo
		{
			public int		runeIdx;
			public int		runeGrade;
			public int		rarity;
			public int		sellprice;
			public int		transprice;
			public RewardType transpricetype;								// 변신이 필요한 재화 종류
			public int		composegold;
			public int		revisegem;
			public RewardType changepricetype;								// 옵션 변경이 필요한 재화 종류
			public int		changeprice;

			public string	explainsKR;
			public string	explainsUS;
			public string	explainsJP;
			public string	explainsCN;
			public string	explainsTW;
			public string	explainsDE;
			public string	explainsFR ;
			public string	explainsRU  ;
			public string	explainsES  ;
			public string	explainsPT  ;
			public string	explainsID  ;
			public string	explainsVN  ;
			public string	explainsIR  ;
			public string	explainsMY  ;

			public int howtoget;

			/// <summary>
			/// Returns the column for the current country code. Any code not listed, including
			/// null, falls back to explainsUS. OptionRules, MainOptMapsInfo and AppearInfo pick
			/// their text the same way.
			/// </summary>
			public string explains
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return explainsKR;
						case "US": return explainsUS;
						case "JP": return explainsJP;
						case "CN": return explainsCN;
						case "TW": return explainsTW;
						case "DE": return explainsDE;
						case "FR":return explainsFR;
						case "RU":return explainsRU;
						case "ES":return explainsES;
						case "PT":return explainsPT;
						case "ID":return explainsID;
						case "VN":return explainsVN;
						case "IR":return explainsIR;
						case "MY":return explainsMY;
							default: return explainsUS;
					}
				}
			}
		}
		/// <summary>
		/// Maps an option index to how it is applied: cua_attr or mod_attr names the field it adds
		/// to, and combatpostype limits which squad positions receive it.
		/// </summary>
		public class OptionRules
		{
			public int		optIdx;
			public int		heroLimit;
			public int		optcategory;
			/// <summary>
			/// Holds the literal text "null" when the option targets mod_attr instead.
			/// FindRunesHeroAbility compares against that string, not against a null reference.
			/// </summary>
			public string	cua_attr;
			public string	mod_attr;

			public string	explainsKR;
			public string	explainsUS;
			public string	explainsJP;
			public string	explainsCN;
			public string	explainsTW;
			public string	explainsDE;
			public string	explainsFR ;
			public string	explainsRU  ;
			public string	explainsES  ;
			public string	explainsPT  ;
			public string	explainsID  ;
			public string	explainsVN  ;
			public string	explainsIR  ;
			public string	explainsMY  ;

			public string	combatpostype;  /* N : 일반, L : 리더에게만, S : 서포터에게만 */
			public int		applypvp;		
			public string explains
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return explainsKR;
						case "US": return explainsUS;
						case "JP": return explainsJP;
						case "CN": return explainsCN;
						case "TW": return explainsTW;
						case "DE": return explainsDE;
						case "FR":return explainsFR;
						case "RU":return explainsRU;
						case "ES":return explainsES;
						case "PT":return explainsPT;
						case "ID":return explainsID;
						case "VN":return explainsVN;
						case "IR":return explainsIR;
						case "MY":return explainsMY;
						default: return explainsUS;
					}
				}
			}
		}

		public class MainOptMapsInfo
		{
			public int		optcategory;
			public int		optIdx;
			public string	nameKR;
			public string	nameUS;
			public string	nameJP;
			public string	nameCN;
			public string	nameTW;
			public string	nameDE;
			public string	nameFR ;
			public string	nameRU  ;
			public string	nameES  ;
			public string	namePT  ;
			public string	nameID  ;
			public string	nameVN  ;
			public string	nameIR  ;
			public string	nameMY  ;

			public string name
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return nameKR;
						case "US": return nameUS;
						case "JP": return nameJP;
						case "CN": return nameCN;
						case "TW": return nameTW;
						case "DE": return nameDE;
						case "FR":return nameFR;
						case "RU":return nameRU;
						case "ES":return nameES;
						case "PT":return namePT;
						case "ID":return nameID;
						case "VN":return nameVN;
						case "IR":return nameIR;
						case "MY":return nameMY;
						default: return nameUS;
					}
				}
			}
		}

		/// <summary>
		/// Links an option index to a hero index. A rune whose group-3 option appears here counts
		/// as that hero's own rune in FindRunesHeroAbility and selects that hero's row in
		/// FindAppearInfo.
		/// </summary>
		public class OptHeroLimits
		{
			public int		heroIdx;
			public int		optIdx;
		}

		public class OptGroupRules
		{
			public int		runeIdx;
			public int		groupNo;
			public int		orderid;
			public int		createOptionNo;
			public int		createOptionRate;
		}

		public class AppearInfo
		{
			public int		runeIdx;
			public int		matchHeroIdx;
			public string	uImageATK;
			public string	uImageDEF;
			public string	uImageHP;
			public string	dImageATK;
			public string	dImageDEF;
			public string	dImageHP;
			
			
			public string	nameKR;
			public string	nameUS;
			public string	nameJP;
			public string	nameCN;
			public string	nameTW;
			public string	nameDE;
			public string	nameFR ;
			public string	nameRU  ;
			public string	nameES  ;
			public string	namePT  ;
			public string	nameID  ;
			public string	nameVN  ;
			public string	nameIR  ;
			public string	nameMY  ;
			
			public string	explainKR;
			public string	explainUS;
			public string	explainJP;
			public string	explainCN;
			public string	explainTW;
			public string	explainDE;
			public string	explainFR ;
			public string	explainRU  ;
			public string	explainES  ;
			public string	explainPT  ;
			public string	explainID  ;
			public string	explainVN  ;
			public string	explainIR  ;
			public string	explainMY  ;
			
			public string	heroOnlyKR;
			public string	heroOnlyUS;
			public string	heroOnlyJP;
			public string	heroOnlyCN;
			public string	heroOnlyTW;
			public string	heroOnlyDE;
			public string	heroOnlyFR ;
			public string	heroOnlyRU  ;
			public string	heroOnlyES  ;
			public string	heroOnlyPT  ;
			public string	heroOnlyID  ;
			public string	heroOnlyVN  ;
			public string	heroOnlyIR  ;
			public string	heroOnlyMY  ;

			public string name
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return nameKR;
						case "US": return nameUS;
						case "JP": return nameJP;
						case "CN": return nameCN;
						case "TW": return nameTW;
						case "DE": return nameDE;
						case "FR":return nameFR;
						case "RU":return nameRU;
						case "ES":return nameES;
						case "PT":return namePT;
						case "ID":return nameID;
						case "VN":return nameVN;
						case "IR":return nameIR;
						case "MY":return nameMY;
						default: return nameUS;
					}
				}
			}

			public string explain
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return explainKR;
						case "US": return explainUS;
						case "JP": return explainJP;
						case "CN": return explainCN;
						case "TW": return explainTW;
						case "DE": return explainDE;
						case "FR":return explainFR;
						case "RU":return explainRU;
						case "ES":return explainES;
						case "PT":return explainPT;
						case "ID":return explainID;
						case "VN":return explainVN;
						case "IR":return explainIR;
						case "MY":return explainMY;
						default: return explainUS;
					}
				}
			}

			public string heroOnly
			{
				get
				{
					switch (ServerCommonProperties.country)
					{
						case "KR": return heroOnlyKR;
						case "US": return heroOnlyUS;
						case "JP": return heroOnlyJP;
						case "CN": return heroOnlyCN;
						case "TW": return heroOnlyTW;
						case "DE": return heroOnlyDE;
						case "FR":return heroOnlyFR;
						case "RU":return heroOnlyRU;
						case "ES":return heroOnlyES;
						case "PT":return heroOnlyPT;
						case "ID":return heroOnlyID;
						case "VN":return heroOnlyVN;
						case "IR":return heroOnlyIR;
						case "MY":return heroOnlyMY;
						default: return heroOnlyUS;
					}
				}
			}
		}

		public class Evolution
		{
			public int RuneCnt;
			public int RuneUpRate;
		}

		public class RuneUpgradeAccrueInfo
		{
			public int runeidx;
			public int material_runeidx;
			public int pecent;
		}

		public class RuneUpgradePriceInfo
		{
			public int runeidx;
			public int acc_percent;
			public int max_accpercent;
			public RewardType evolution_spendtype;
			public int evolution_spendv1;
			public int evolution_spendv2;
			public int evolution_spendv3;
		}
		
		/// <summary>
		/// Lookups below use List.Find, which returns the first matching row or null. With
		/// duplicate keys, only the earliest row is ever reached.
		/// </summary>
		public List<BasicInfo> RuneBasicInfoList = new List<BasicInfo>();
		public List<OptionRules> RuneOptRules = new List<OptionRules>();
		public List<MainOptMapsInfo> MainOptMaps = new List<MainOptMapsInfo>();
		public List<OptHeroLimits> RuneOptHeroLimits = new List<OptHeroLimits>();
		public List<OptGroupRules> RuneOptionGroupRules = new List<OptGroupRules>();
		public List<AppearInfo>	RuneAppearInfo = new List<AppearInfo>();
		public List<Evolution> RuneEvolution = new List<Evolution>();
		public List<RuneUpgradeAccrueInfo> RuneUpgrade = new List<RuneUpgradeAccrueInfo>();
		public List<RuneUpgradePriceInfo> RuneUpgradeInfo = new List<RuneUpgradePriceInfo>();

		public BasicInfo FindBasicInfo(int runeIdx)
		{
			return RuneBasicInfoList.Find(row => row.runeIdx == runeIdx);
		}

		public OptionRules FindOptRules(int optIdx)
		{
			return RuneOptRules.Find(row => row.optIdx == optIdx);
		}

		/// <summary>
		/// The group-3 option's optidx (0 if the rune has none) is looked up in RuneOptHeroLimits
		/// to get a hero index (0 if unlisted). The result must match both that hero index and the
		/// rune's runeidx. A rune without a hero-limited option therefore gets its matchHeroIdx 0
		/// row, or null if no such row exists.
		/// </summary>
		public AppearInfo FindAppearInfo(RuneArticle rune)
		{
			// 고유 옵션이 있는지 찾는다 
			var tmpe = rune.optionList.Find(row => row.optgroupno == 3);
			int searchIdx = 0;
			if (tmpe != null)
			{
				searchIdx = tmpe.optidx;
			}
			var tmpr = RuneOptHeroLimits.Find(row => row.optIdx == searchIdx);
			int idx = 0;
			if (tmpr != null)
			{
				idx = tmpr.heroIdx;
			}

			return RuneAppearInfo.Find(row => row.matchHeroIdx == idx
				&& row.runeIdx == rune.primeInfo.runeidx);
		}

		/// <summary>
		/// Adds the options of each rune equipped on hc into runestat and runemod in place, so
		/// callers can pass totals that already hold other bonuses. squadidx is the position value
		/// tested by the filters in CalcAbilityCua and CalcAbilityMod.
		/// </summary>
		public void FindRunesHeroAbility(CombatUnitAbilities runestat,CombatUnitAbilityMods runemod,
			List<RuneArticle> runes, HeroCompanion hc, HeroTable htbl,
			SupportPassiveBuff sprtbuff, int squadidx = 0)
		{
			if (hc.runeslots.Count <= 0)
			{
				return;
			}

			int count = 0;
			{
				count = hc.runeslots.Count;
			}

			for (int i = 0; i < count; i++)
			{
				// A manidx of 0 marks an empty slot.
				if (hc.runeslots[i].equip_rune_manidx == 0) continue;

				if (runes == null) return;

				var rune = runes.Find(row => row.primeInfo.manidx == hc.runeslots[i].equip_rune_manidx);
				if (rune == null) return;
				
				var opt = rune.optionList;
				bool isMyRune = false;	// 이 보석이 내 보석인가? 즉 옵션 적용 제한 걸린 보석인지 체크 

				var tmpe = rune.optionList.Find(row => row.optgroupno == 3);
				int searchidx = 0;
				if (tmpe != null)
				{
					searchidx = tmpe.optidx;
				}
				// isMyRune is true when the rune's group-3 option index is listed for this hero.
				// For example, with hc.idx 12, a limit row (12, 305) and a group-3 optidx of 305,
				// it is true.
				var myHero = TableManagerCS.instance.RuneTable.RuneOptHeroLimits.FindAll(row => row.heroIdx == hc.idx);
				if (myHero.Find(row => row.optIdx == searchidx) != null)
				{
					isMyRune = true;
				}

				for (int j = 0; j < opt.Count; j++)
				{
					if (opt[j].optgroupno == 3 && isMyRune == false) continue;	// 고유 옵션인데 이 보석이 자신의 옵션이 아니면 무시 

					var rule = FindOptRules(opt[j].optidx);

					// cua_attr takes priority whenever it is not "null"; otherwise the option goes
					// to mod_attr. One option therefore never feeds both totals.
					if (rule.cua_attr != "null")
					{
						CalcAbilityCua(rule.cua_attr, runestat, opt[j], rule.combatpostype, squadidx);
					}
					else
					{
						CalcAbilityMod(rule.mod_attr, runemod, opt[j], rule.combatpostype, squadidx);
					}
				}
			}
		}

		/// <summary>
		/// Adds the option's optv1 to the field of cua named fname; an unknown name does nothing.
		/// The field must be an int, because its boxed value is unboxed as int.
		/// </summary>
		private void CalcAbilityCua(string fname, CombatUnitAbilities cua, RuneOptionDesc rdesc, string postype, int sidx)
		{
			var t = typeof(CombatUnitAbilities);
			var info = t.GetField(fname);
			if (info == null) return;

			var val = info.GetValue(cua);
			if (val == null) return;

			// Position filter: "S" options skip sidx 0 and 6, "L" options skip sidx 1 to 5, and
			// any other type always applies. For example, sidx 3 takes an "S" option and drops an
			// "L" one.
			if (postype == "S")
			{
				if (sidx == 0 || sidx == 6) return;
			}
			else if (postype == "L")
			{
				if (sidx > 0 && sidx < 6) return;;
			}

			info.SetValue(cua, ((int)val + rdesc.optv1));
		}

		/// <summary>
		/// Uses the same scheme as CalcAbilityCua, applied to CombatUnitAbilityMods, but with a
		/// different filter. Here "S" skips only sidx 0 and "L" skips any sidx above 0, so sidx 6
		/// takes "S" options.
		/// </summary>
		private void CalcAbilityMod(string fname, CombatUnitAbilityMods mod, RuneOptionDesc rdesc, string postype, int sidx)
		{
			var t = typeof(CombatUnitAbilityMods);
			var info = t.GetField(fname);
			if (info == null) return;

			var val = info.GetValue(mod);
			if (val == null) return;

			if (postype == "S")
			{
				if (sidx == 0) return;
			}
			else if (postype == "L")
			{
				if (sidx > 0) return;
			}

			// These three fields are unboxed as float and the rest as int, so each must be
			// declared with that type. For example, an atkPWRate of 0.5 plus an optv1 of 10
			// becomes 10.5.
			if (info.Name.Equals("atkPWRate") || info.Name.Equals("defPWRate") || info.Name.Equals("maxHPRate"))
			{
				info.SetValue(mod, ((float)val + rdesc.optv1));
			}
			else
			{
				info.SetValue(mod, (int)val + rdesc.optv1);
			}
		}

		/// <summary>
		/// Finds the appearance row for rune v1 and hero v2, then v3 picks the uImage column: 1
		/// gives ATK, 2 gives DEF, 3 gives HP. Any other v3, or a missing row, returns an empty
		/// string.
		/// </summary>
		public string FindRuneIconByRewardValue(RewardValueDesc _desc)
		{
			var tmp = RuneAppearInfo.Find(row => row.runeIdx == _desc.v1 && row.matchHeroIdx == _desc.v2);
			if (tmp != null)
			{

				if (_desc.v3 == 1)
				{
					return tmp.uImageATK;
				}
				else if (_desc.v3 == 2)
				{
					return tmp.uImageDEF;
				}
				else if (_desc.v3 == 3)
				{
					return tmp.uImageHP;
				}
				else
				{
					return string.Empty;
				}
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns the localized name of the appearance row for rune v1 and hero v2. If the row is
		/// missing, it logs the reward type and all three values through Unity's error log and
		/// returns an empty string.
		/// </summary>
		public string FindRuneNameByRewardValue(RewardValueDesc _desc)
		{
			var tmp = RuneAppearInfo.Find(row=> row.runeIdx ==  _desc.v1  && row.matchHeroIdx == _desc.v2);
			if (tmp == null)
			{
				UnityEngine.Debug.LogError(_desc.type + " :: " + _desc.v1 + " :: " + _desc.v2 + " :: " + _desc.v3);
				return string.Empty;
			}
			else
			{
				return RuneAppearInfo.Find(row => row.runeIdx == _desc.v1 && row.matchHeroIdx == _desc.v2).name;
			}
		}
    }
}
