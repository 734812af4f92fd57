/*
 * Holds the hero data tables as in-memory lists and answers lookups, level and enchant
 * progression, and combat stat assembly for a HeroCompanion. A row in bases is found by hero index
 * and links through expindex and enchantindex to rows in exp and enchantstats. Most methods
 * therefore start by finding the base row, and when it is missing they fall back to false, 0,
 * null, an empty string or an early return. The stat methods fill caller-supplied
 * CombatUnitAbilities objects in a fixed order: level and enchant values first, then a snapshot
 * for item awakening, then growth, passive and rune values. After those come percent and flat
 * bonuses through GetETCAbility, and last equipment, jewels and set effects. Several of them also
 * reach other tables through TableManagerCS.instance, which must be set up before they run.
 */
using System.Collections.Generic;
using System.Linq;
using ServerCommon.Enums;

namespace ServerCommon.DataTables
{
    /// <summary>
    /// The public lists are searched with List.Find or LINQ on every call, so each lookup is a
    /// linear scan. When keys are duplicated, the first row in list order wins.
    /// </summary>
    public class HeroTable
    {
        /// <summary>
        /// Hero definition rows keyed by uidx. expindex selects an exp curve, enchantindex selects
        /// an enchant set, and g_index is the key searched by FindHeroBaseByGIndex.
        /// </summary>
        public List<HeroBases> bases = new List<HeroBases>();
        /// <summary>
        /// Per-level stat rows keyed by (uidx, level). If a hero's current level has no row, the
        /// ability methods return early and write nothing.
        /// </summary>
        public List<HeroStats> stats = new List<HeroStats>();
        /// <summary>
        /// Exp curve rows keyed by (uidx matching a base's expindex, level). The needexp of the row
        /// at level L is what a hero at level L-1 must gather to reach L, since exp resets to 0 on
        /// each level-up.
        /// </summary>
        public List<HeroExp> exp = new List<HeroExp>();
        /// <summary>
        /// Enchant rows keyed by (enchant_index, rank, type). NORMAL rows hold the regular steps
        /// and SUPER rows the ranks that follow them. Some lookups here filter by type and some do
        /// not.
        /// </summary>
        public List<HeroEnchantStats> enchantstats = new List<HeroEnchantStats>();
        public List<FirstPickHeroInfo> firstpicklist = new List<FirstPickHeroInfo>();
        /// <summary>
        /// Only the first row is read, by CalcHeroEnchantExpAsNormal, for its arate and multiple
        /// percentages.
        /// </summary>
        public List<HeroEnchatMul> enchantmul = new List<HeroEnchatMul>();
        public List<HeroSkillUpRate> skilluprate = new List<HeroSkillUpRate>();
        /// <summary>
        /// Support passive rows keyed by heroidx. They give the percent of a supporter's stats that
        /// GetLeaderStatBySupportsEx lends to the leader.
        /// </summary>
        public List<SupportPassiveBuff> sprtPassiveBuffRenew = new List<SupportPassiveBuff>();

        /// <summary>
        /// Reads the row of the hero's exp curve for level curlv + 1. needexp is written only when
        /// true is returned, so callers should read it only then. When the curve has no row above
        /// curlv, the result is false and needexp keeps its old value.
        /// </summary>
        public bool GetNeedExp(int hidx, int curlv, ref int needexp)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return false;
            }

            // The base row's expindex, not the hero index, selects the curve, so heroes that share
            // an expindex share their level requirements.
            var expdata = exp.Find(row => row.uidx == basedata.expindex && row.level == curlv + 1);

            if (expdata == null)
            {
                return false;
            }

            needexp = expdata.needexp;

            return true;
        }

        /// <summary>
        /// Same pattern as GetNeedExp, over NORMAL enchant rows. The row with rank curenchantstep +
        /// 1 gives the exp for the next step, so step 0 reads rank 1 and step 4 reads rank 5. SUPER
        /// rows are never matched here.
        /// </summary>
        public bool GetNeedEnchantExp(int hidx, int curenchantstep, ref int needexp)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return false;
            }

            var enchantdata = enchantstats.Find(row => row.enchant_index == basedata.enchantindex && row.rank == curenchantstep + 1 && row.type == (int) ENChantType.NORMAL);


            if (enchantdata == null)
            {
                return false;
            }

            needexp = enchantdata.needexp;

            return true;
        }

        /// <summary>
        /// Adds enchant exp, carrying the surplus across as many NORMAL steps as the rows allow,
        /// and writes the resulting step and exp to a and b. Example: entStep 2, entExp 30, incexp
        /// 100, with rank 3 needing 80 and rank 4 needing 60. First 130 ≥ 80, so the step becomes 3
        /// with 50 left. Then 50 &lt; 60, so entExp becomes 50, giving a = 3 and b = 50.
        /// </summary>
        public void IncEnchantExp(HeroCompanion hero, int incexp, ref int a, ref int b)
        {
            // A zero or negative amount changes nothing and leaves a and b as the caller passed
            // them.
            if (0 >= incexp)
            {
                return;
            }

            var basedata = bases.Find(row => row.uidx == hero.idx);
            if (basedata == null)
            {
                return;
            }

            while (true)
            {
                // Looked up again on each pass because entStep moves. When there is no row for the
                // next rank, the method returns: any remaining exp is dropped, and a and b hold
                // the last step reached (or are untouched if this happens on the first pass).
                var enchantdata = enchantstats.Find(row => row.enchant_index == basedata.enchantindex && row.rank == hero.entStep + 1 && row.type == (int) ENChantType.NORMAL);

                if (enchantdata == null)
                {
                    return;
                }

                int diffexp = hero.entExp + incexp;

                if (enchantdata.needexp > diffexp)
                {
                    hero.entExp += incexp;
                    a = hero.entStep;
                    b = hero.entExp;
                    break;
                }
                else if (enchantdata.needexp == diffexp)
                {
                    hero.entStep += 1;
                    hero.entExp = 0;
                    a = hero.entStep;
                    b = hero.entExp;
                    break;
                }

                // Only the part needed to finish this step is consumed. The rest carries into the
                // next rank's row on the following pass, with entExp reset to 0.
                int usedexp = enchantdata.needexp - hero.entExp;

                a = ++hero.entStep;
                b = hero.entExp = 0;

                incexp -= usedexp;
            }
        }

        public HeroBases FindHeroBase(int idx)
        {
            return bases.Find(row => row.uidx == idx);
        }

        /// <summary>
        /// These getters each call FindHeroBase twice, so the list is scanned twice. When the hero
        /// is missing they log through UnityEngine.Debug and return an empty string or 0 instead of
        /// throwing.
        /// </summary>
        public string GetHeroName(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetHeroName -> FindHeroBase is Null !");
                return string.Empty;
            }
            return FindHeroBase(idx).heroname;
        }

        public string GetResName(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetResName -> FindHeroBase is Null !");
                return string.Empty;
            }
            return FindHeroBase(idx).g_index;
        }

        public int GetBasicSkinNumber(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetBasicSkinNumber -> FindHeroBase is Null !");
                return 0;
            }
            return FindHeroBase(idx).hero_skin;
        }

        public int GetSellPrice(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetSellPrice -> FindHeroBase is Null !");
                return 0;
            }
            return FindHeroBase(idx).sellprice;
        }

        public int GetGrade(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetGrade -> FindHeroBase is Null !");
                return 0;
            }
            return FindHeroBase(idx).grade;
        }

        public int GetHeroMaxLv(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetHeroMaxLv -> FindHeroBase is Null !");
                return 0;
            }
            return FindHeroBase(idx).maxlevel;
        }

        public string GetSexual(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetSexual -> FindHeroBase is Null !");
                return string.Empty;
            }
            return FindHeroBase(idx).sexual;
        }

        public int GetBaseAtkSpd(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetBaseAtkSpd -> FindHeroBase is Null !");
                return 0;
            }
            return FindHeroBase(idx).batkspd;
        }

        public int GetHeroSynastry(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetHeroSynastry -> FindHeroBase is Null !");
                return 0;
            }
            return FindHeroBase(idx).hero_synastry;
        }

        public int GetLimitGroup(int idx)
        {
            if (FindHeroBase(idx) == null)
            {
                UnityEngine.Debug.LogError("GetLimitGroup -> FindHeroBase is Null !");
                return 0;
            }
            return FindHeroBase(idx).limitGroup;
        }

        /// <summary>
        /// Returns goldperone of the NORMAL row for rank curenchantstep + 1. needprice is written
        /// only when true is returned, and it fails the same way GetNeedEnchantExp does.
        /// </summary>
        public bool GetNeedEnchantPrice(int hidx, int curenchantstep, ref int needprice)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return false;
            }

            var enchantdata = enchantstats.Find(row => row.enchant_index == basedata.enchantindex && row.rank == curenchantstep + 1 && row.type == (int) ENChantType.NORMAL);


            if (enchantdata == null)
            {
                return false;
            }

            needprice = enchantdata.goldperone;

            return true;
        }

        /// <summary>
        /// Counts the NORMAL rows of the hero's enchant set. This equals the top NORMAL rank when
        /// the ranks run 1..N without gaps. A result of 0 means either no base row or no NORMAL
        /// rows.
        /// </summary>
        public int GetMaxEnchantStep(int hidx)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return 0;
            }
            int result = enchantstats.Where(row => row.enchant_index == basedata.enchantindex && row.type == (int) ENChantType.NORMAL).Count();

            return result;
        }

        /// <summary>
        /// Counts every row of the set whatever its type, so NORMAL and SUPER rows are added
        /// together: 10 NORMAL plus 5 SUPER rows gives 15.
        /// </summary>
        public int GetHeroMaxEnchantLevel(int hidx)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return 0;
            }
            int result = enchantstats.Where(row => row.enchant_index == basedata.enchantindex).Count();

            return result;
        }

        /// <summary>
        /// A super enchant price applies only once the hero is at least at the NORMAL maximum. With
        /// 10 NORMAL rows, lv 9 fails, and lv 10 reads the SUPER row with rank 11.
        /// </summary>
        public bool GetNeedSuperEnchantPrice(int hidx, int lv, ref int needprice)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return false;
            }

            var maxlv = GetMaxEnchantStep(hidx);

            // Fails when lv is below the NORMAL count, and also when the set has no NORMAL rows at
            // all.
            if (maxlv > lv || maxlv == 0)
            {
                return false;
            }

            var enchantdata = enchantstats.Find(row => row.enchant_index == basedata.enchantindex && row.rank == lv + 1 && row.type == (int)ENChantType.SUPER);


            if (enchantdata == null)
            {
                return false;
            }

            needprice = enchantdata.goldperone;

            return true;
        }

        public int GetMaxSuperEnchantStep(int hidx)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return 0;
            }
            // Sorting by rank descending and taking the first row gives the highest SUPER rank,
            // not a count of SUPER rows. The result is therefore comparable with the ranks that
            // continue after the NORMAL ones, and it is 0 when no SUPER rows exist.
            var res = enchantstats.Where(row => row.enchant_index == basedata.enchantindex && row.type == (int) ENChantType.SUPER).OrderByDescending(row => row.rank).FirstOrDefault();

            if (res == null)
            {
                return 0;
            }

            int result = res.rank;

            return result;
        }

        /// <summary>
        /// Returns true (maxed) in every case it cannot check: a missing base row, a step of zero
        /// or less, or a null enchant list.
        /// </summary>
        public bool IsMaxSuperEnchantStep(int hidx, int step)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return true;
            }

            if (0 >= step)
            {
                return true;
            }

            if (null == enchantstats)
            {
                return true;
            }

            // The step counts as not maxed while this hero's enchant set has a SUPER row at the
            // next rank.
            var enchantdata = enchantstats.Find(row => row.enchant_index == basedata.enchantindex && row.rank == step + 1 && row.type == (int)ENChantType.SUPER);

            if (enchantdata == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when step is past the NORMAL count. With 10 NORMAL rows, step 10 gives false
        /// and step 11 gives true. Missing data and steps of zero or less give false.
        /// </summary>
        public bool IsSuperEnchantState(int hidx, int step)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return false;
            }

            if (0 >= step)
            {
                return false;
            }

            if (null == enchantstats)
            {
                return false;
            }

            // Counts NORMAL rows in the same way as GetMaxEnchantStep, so both methods agree on
            // where super enchanting starts.
            int maxstep = enchantstats.Where(row => row.enchant_index == basedata.enchantindex && row.type == (int)ENChantType.NORMAL).Count();

            if (maxstep >= step)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when step reaches the highest rank of any type in the set. If the ranks go up to
        /// 15, step 14 gives false and step 15 or more gives true. A missing base row or a step of
        /// zero or less gives false.
        /// </summary>
        public bool IsSuperEnchantMaxLv(int hidx, int step)
        {
            var basedata = bases.Find(row => row.uidx == hidx);
            if (basedata == null)
            {
                return false;
            }

            if (0 >= step)
            {
                return false;
            }

            if (null == enchantstats)
            {
                return false;
            }

            // 슈퍼각성 최대 각성단계 찾아오기
            if (null == enchantstats)
            {
                return false;
            }

            // Because the query does not filter by type, NORMAL and SUPER rows are ranked
            // together.
            var maximumenchant = enchantstats.Where(row => row.enchant_index == basedata.enchantindex).OrderByDescending(row => row.rank).FirstOrDefault();

            if (step < maximumenchant.rank)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first support passive row for the hero, or null. GetLeaderStatBySupportsEx
        /// skips any supporter for which this is null.
        /// </summary>
        public SupportPassiveBuff FindSprtPassiveBuff(int hidx)
        {
            return sprtPassiveBuffRenew.Find(row => row.heroidx == hidx);
        }

        public int GetModelType(int idx)
        {
            return FindHeroBase(idx).modeltype;
        }

        /// <summary>
        /// Builds the unbuffed stats. Attack speed, crit chance and move speed are assigned from
        /// the base row, overwriting what basestat held. Attack, defence and HP are added from the
        /// level row, the enchant row for the current step and the special enchant row, on top of
        /// any values already in basestat.
        /// </summary>
        public void GetBaseAbility(HeroCompanion hc, CombatUnitAbilities basestat)
        {

            var basedata = FindHeroBase(hc.idx);
            if (basedata == null)
            {
                return;
            }

            // Without a level row nothing is written, not even the base-row speeds, because the
            // method returns before any assignment.
            var statdata = stats.Find(row => row.uidx == hc.idx && row.level == hc.lv);
            if (statdata == null)
            {
                return;
            }

            basestat.atkSPD = basedata.atkspd;
            basestat.criC = basedata.crichance;
            basestat.movSPD = basedata.movspd;
            basestat.atkPW += statdata.attackpower;
            basestat.defPW += statdata.defensepower;
            basestat.maxHp += statdata.hp;

            // There is no type filter here, so the first row in list order whose rank equals
            // entStep supplies the bonus, whether it is NORMAL or SUPER. At entStep 0, a bonus
            // applies only if the set has a rank 0 row.
            var enchantstat = enchantstats.Find(row => row.enchant_index == basedata.enchantindex && row.rank == hc.entStep);
            if (enchantstat != null)
            {
                basestat.atkPW += enchantstat.attackpower;
                basestat.defPW += enchantstat.defensepower;
                basestat.maxHp += enchantstat.hp;
            }
            // The special enchant bonus comes from the global SpecialEnchantingTable and is looked
            // up by specialStep alone, not by hero.
            var enchantSpecialTable = TableManagerCS.instance.SpecialEnchantingTable;

            var specialStat = enchantSpecialTable.GetEnchantStat(hc.specialStep);
            if (specialStat != null)
            {
                basestat.atkPW += specialStat.attackpower;
                basestat.defPW += specialStat.defensepower;
                basestat.maxHp += specialStat.hp;
            }
        }

        /// <summary>
        /// Applies every outside bonus to basestat in two passes. First, the percent rates from all
        /// sources are summed per stat and applied once to the current value. Then flat amounts are
        /// added, so flat bonuses are never scaled by the rates.
        /// </summary>
        public void GetETCAbility(CombatUnitAbilities basestat, TeamBuffInfo teambuffhero, CombatUnitAbilityMods rateMonthstat, CombatUnitAbilities addMonthstat, CombatUnitAbilities guildcua, CombatUnitAbilityMods guildmod, CombatUnitAbilities growthcua, CombatUnitAbilityMods growthmod, CombatUnitAbilities passivestat, CostumeStatDesc costumestat, BossRaidRoleAbilityInfo bossraidAbilityInfo, CombatUnitAbilities bossraidrolecua, CombatUnitAbilityMods bossraidrolemod, BossRaidBaseTable.SupportersInfo supportersAbilityInfo)
        {
            // Each null source is replaced by a new default instance so the sums below can read
            // every source the same way. These replacements are local variables, so a caller that
            // passed null never sees values computed into them.
            if (null == teambuffhero)
            {
                teambuffhero = new TeamBuffInfo();
            }

            if (null == rateMonthstat)
            {
                rateMonthstat = new CombatUnitAbilityMods();
            }

            if (null == addMonthstat)
            {
                addMonthstat = new CombatUnitAbilities();
            }

            if (null == guildcua)
            {
                guildcua = new CombatUnitAbilities();
            }

            if (null == guildmod)
            {
                guildmod = new CombatUnitAbilityMods();
            }

            if (null == growthcua)
            {
                growthcua = new CombatUnitAbilities();
            }

            if (null == growthmod)
            {
                growthmod = new CombatUnitAbilityMods();
            }

            if (null == passivestat)
            {
                passivestat = new CombatUnitAbilities();
            }

            if (costumestat == null)
            {
                costumestat = new CostumeStatDesc();
            }

            if (null == bossraidrolecua)
            {
                bossraidrolecua = new CombatUnitAbilities();
            }

            if (null == bossraidrolemod)
            {
                bossraidrolemod = new CombatUnitAbilityMods();
            }

            // The boss raid table fills bossraidrolecua and bossraidrolemod here, before the sums
            // below read them. With a null info object they keep whatever they already held.
            if (null != bossraidAbilityInfo)
            {
                TableManagerCS.instance.BossRaidBaseTable.CalcAbility(bossraidAbilityInfo.idx, bossraidAbilityInfo.applyType, bossraidAbilityInfo.roleType, bossraidAbilityInfo.levelidx, bossraidrolecua, bossraidrolemod);
            }

            // The supporters' defence rate is added only to the defence rate sum.
            int supporterDefRate = 0;
            if (null != supportersAbilityInfo)
            {
                supporterDefRate = supportersAbilityInfo.defPWRate;
            }

            // passivestat.atkPW, defPW and maxHp are summed here as percent rates, not as flat
            // values, together with the costume's rate fields and the growth mods.
            float allRateAtkRate = teambuffhero.IncRateAtkPow + rateMonthstat.atkPWRate + guildmod.atkPWRate + passivestat.atkPW + costumestat.atkRate + bossraidrolemod.atkPWRate + growthmod.atkPWRate;
            float allRateDefRate = teambuffhero.IncRateDefPow + rateMonthstat.defPWRate + guildmod.defPWRate + passivestat.defPW + costumestat.defRate + bossraidrolemod.defPWRate + growthmod.defPWRate + supporterDefRate;
            float allRatehpRate = teambuffhero.IncRateMaxHP + rateMonthstat.maxHPRate + guildmod.maxHPRate + passivestat.maxHp + costumestat.hpRate + bossraidrolemod.maxHPRate + growthmod.maxHPRate;
            float allRateAtkSpdRate = (float)teambuffhero.AddAtkSpd + (float)addMonthstat.atkSPD + guildcua.atkSPD + costumestat.atkSPD + bossraidrolecua.atkSPD;
            // growthcua.g1 is counted in hundredths of a percent of move speed, so g1 = 500 adds 5
            // to the move speed rate.
            float allRateMoveSpdRate = (float)teambuffhero.AddMovSpd + (float)addMonthstat.movSPD + guildcua.movSPD + costumestat.movSPD + bossraidrolecua.movSPD + growthcua.movSPD + growthcua.g1 * 0.01f;

            if (0 != allRateAtkRate)
            {
                // Each rate scales the value once, and the cast truncates toward zero. atkPW 1000
                // with rates totalling 15 gains (int)(1000 * 0.15) = 150. With a total of -3 it
                // loses 30. A zero total skips the step.
                basestat.atkPW += (int)(basestat.atkPW * (allRateAtkRate / 100f));
            }

            if (0 != allRateDefRate)
            {
                basestat.defPW += (int)(basestat.defPW * (allRateDefRate / 100f));
            }

            if (0 != allRatehpRate)
            {
                basestat.maxHp += (int)(basestat.maxHp * (allRatehpRate / 100f));
            }

            if (0 != allRateAtkSpdRate)
            {
                basestat.atkSPD += (int)(basestat.atkSPD * (allRateAtkSpdRate / 100f));
            }

            if (0 != allRateMoveSpdRate)
            {
                basestat.movSPD += (int)(basestat.movSPD * (allRateMoveSpdRate / 100f));
            }

            // Flat additions come after the rate step. So an atkPW of 1150 after rates plus a flat
            // +100 gives 1250, and the +100 is not raised by the 15%.
            basestat.atkPW += (teambuffhero.AddAtkPow + addMonthstat.atkPW + guildcua.atkPW + bossraidrolecua.atkPW + growthcua.atkPW);
            basestat.defPW += (teambuffhero.AddDefPow + addMonthstat.defPW + guildcua.defPW + bossraidrolecua.defPW + growthcua.defPW);
            basestat.maxHp += (teambuffhero.AddMaxLife + addMonthstat.maxHp + guildcua.maxHp + bossraidrolecua.maxHp + growthcua.maxHp);
            // growthcua.g2 raises crit chance in proportion, in units of 0.01%: criC 2000 with g2
            // 500 adds (int)(2000 * 500 * 0.0001) = 100, on top of the flat crit sources.
            basestat.criC += (teambuffhero.AddCriChance + addMonthstat.criC + guildcua.criC + bossraidrolecua.criC + growthcua.criC + (int)(basestat.criC * growthcua.g2 * 0.0001f));
            // growthcua.g3 is a flat dodge amount in hundredths, so g3 300 adds (int)3.0 = 3.
            basestat.dodgeC += (teambuffhero.AddDodge + addMonthstat.dodgeC + guildcua.dodgeC + bossraidrolecua.dodgeC + growthcua.dodgeC + (int)(growthcua.g3 * 0.01f));

            basestat.ccres += (teambuffhero.AddCCRes + addMonthstat.ccres + guildcua.ccres + bossraidrolecua.ccres);

            // resAll is updated first, and its new total is then added to each of the five
            // resistances below, so this line must stay ahead of them. For example, resAll 0 plus
            // 10 from the team buff becomes 10, and 10 is then added to resFD, resID, resPD, resED
            // and resWD.
            basestat.resAll += (teambuffhero.AddResAll + addMonthstat.resAll + guildcua.resAll);

            basestat.resFD += (teambuffhero.AddResFD + addMonthstat.resFD + guildcua.resFD + bossraidrolecua.resFD + basestat.resAll);

            basestat.resID += (teambuffhero.AddResID + addMonthstat.resID + guildcua.resID + bossraidrolecua.resID + basestat.resAll);

            basestat.resPD += (teambuffhero.AddResPD + addMonthstat.resPD + guildcua.resPD + bossraidrolecua.resPD + basestat.resAll);

            basestat.resED += (teambuffhero.AddResED + addMonthstat.resED + guildcua.resED + bossraidrolecua.resED + basestat.resAll);

            basestat.resWD += (teambuffhero.AddResWD + addMonthstat.resWD + guildcua.resWD + bossraidrolecua.resWD + basestat.resAll);
        }

        /// <summary>
        /// The growth room table fills _cua and _mod from the hero's growth. If _base is given, the
        /// percent mods are applied to its attack, defence and HP (atkPW 1000 with atkPWRate 4
        /// gains 40), and the g and a values are added as they are.
        /// </summary>
        public void GetHeroGrowthAbility(HeroGrowth _growth, CombatUnitAbilities _base, CombatUnitAbilities _cua, CombatUnitAbilityMods _mod)
        {
            // New objects created for null arguments are local, so with a null _cua or _mod the
            // growth values reach the caller only through _base.
            if (_cua == null)
            {
                _cua = new CombatUnitAbilities();
            }

            if (_mod == null)
            {
                _mod = new CombatUnitAbilityMods();
            }
            TableManagerCS.instance.GrowthRoomTable.GetAbility(_growth, _cua, _mod);

            // GetAbilityEx passes null here and leaves growth to GetETCAbility through growthcua
            // and growthmod. GetAbility passes basestat, so there the growth is applied at once.
            if (_base != null)
            {
                _base.atkPW += (int)(_base.atkPW * (_mod.atkPWRate / 100f));
                _base.defPW += (int)(_base.defPW * (_mod.defPWRate / 100f));
                _base.maxHp += (int)(_base.maxHp * (_mod.maxHPRate / 100f));
                _base.g1 += _cua.g1;
                _base.g2 += _cua.g2;
                _base.g3 += _cua.g3;
                _base.a1 += _cua.a1;
                _base.a2 += _cua.a2;
            }
        }

        /// <summary>
        /// Records both passive skill ids on passiveStat. Each id above zero is looked up in the
        /// SkillThirdTable, and only skills whose uidx is one of the three checked below add their
        /// option and reduction values through AddStat.
        /// </summary>
        public void GetPassiveAbility(CombatUnitAbilities passiveStat, int passiveId, int passiveId2)
        {
            if (null == passiveStat)
            {
                return;
            }

            passiveStat.PassiveSkillID = passiveId;
            passiveStat.PassiveSkillID2 = passiveId2;


            // Find yields null for an id that is missing from the skill list, and that null is
            // still added to the list, which is why the loop checks each entry.
            List<SkillThirdDesc> temp = new List<SkillThirdDesc>();

            if (passiveStat.PassiveSkillID > 0)
                temp.Add(TableManagerCS.instance.SkillThirdTable.skillList.Find(row => row.uidx == passiveStat.PassiveSkillID));

            if(passiveStat.PassiveSkillID2 > 0)
                temp.Add(TableManagerCS.instance.SkillThirdTable.skillList.Find(row => row.uidx == passiveStat.PassiveSkillID2));


            for (int i = 0; i < temp.Count; ++i)
            {
                if (temp[i] != null && (temp[i].uidx == 9 || temp[i].uidx == 7 || temp[i].uidx == 8))
                {
                    if (temp[i] != null)
                    {
                        if (temp[i].OptionIdx > 0)
                        {
                            AddStat(passiveStat, temp[i].OptionIdx, temp[i].SkillPower);
                        }

                        if (temp[i].OptionIdx2 > 0)
                        {
                            AddStat(passiveStat, temp[i].OptionIdx2, temp[i].SkillPower2);
                        }

                        if (temp[i].ReductionIdx > 0)
                        {
                            // The reduction is added negated, so a ReductionrRte of 50 takes 5
                            // away after AddStat's tenths conversion.
                            AddStat(passiveStat, temp[i].ReductionIdx, temp[i].ReductionrRte * -1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same tenths conversion as AddStat but assigns the stat instead of adding to it,
        /// replacing any earlier value for the three options it handles. Any other option index
        /// leaves passiveStat unchanged.
        /// </summary>
        public void ChangeStat(CombatUnitAbilities passiveStat, int idx, int skillpower)
        {
            int sub = (int)((skillpower / 10) + 0.1f * (skillpower % 10));


            switch ((AWAKENING_STAT_OPTION)idx)
            {
                case AWAKENING_STAT_OPTION.ATK_POWER:
                    passiveStat.atkPW = sub;
                    break;
                case AWAKENING_STAT_OPTION.DEF_POWER:
                    passiveStat.defPW = sub;
                    break;
                case AWAKENING_STAT_OPTION.MAX_HP:
                    passiveStat.maxHp = sub;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// skillpower is in tenths. 125 gives 12 + 0.1 * 5 = 12.5, cast to 12, so the fraction is
        /// dropped. -125 gives -12 + (-0.5) = -12.5, cast to -12, truncating toward zero. Only the
        /// attack, defence and max HP options change passiveStat.
        /// </summary>
        public void AddStat(CombatUnitAbilities passiveStat, int idx, int skillpower)
        {
            int add = (int)((skillpower / 10) + 0.1f * (skillpower % 10));

            switch ((AWAKENING_STAT_OPTION)idx)
            {
                case AWAKENING_STAT_OPTION.ATK_POWER:
                    passiveStat.atkPW += add;
                    break;
                case AWAKENING_STAT_OPTION.DEF_POWER:
                    passiveStat.defPW += add;
                    break;
                case AWAKENING_STAT_OPTION.MAX_HP:
                    passiveStat.maxHp += add;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Growth and rune bonuses are applied to basestat before equipment is added. Equipment and
        /// jewels go into itemstat, with awaken values based on cuaItem.
        /// </summary>
        /// <summary>The same without a jewel table: the client's own (TableManagerCS) is used.</summary>
        public void GetAbility(HeroCompanion hc, EquipItemTable equipitmtbl, SetItemTable setitiemtbl, CombatUnitAbilities basestat, CombatUnitAbilities itemstat, CombatUnitAbilities passiveStat, List<ServerCommon.Runes.RuneArticle> runes, CombatUnitAbilities runestat, SupportPassiveBuff runesprbf, int squididx = 0)
        {
            GetAbility(hc, equipitmtbl, setitiemtbl, TableManagerCS.instance.JewelTable, basestat, itemstat, passiveStat, runes, runestat, runesprbf, squididx);
        }

        /// <summary>
        /// Fills four outputs. basestat gets level, enchant and growth values; passiveStat gets
        /// passive skills; runestat gets rune values. itemstat gets equipment, jewels, the set
        /// effect and finally runestat itself. Nothing is written when the hero has no base row or
        /// no level row.
        /// </summary>
        public void GetAbility(HeroCompanion hc, EquipItemTable equipitmtbl, SetItemTable setitiemtbl, JewelTable jeweltbl, CombatUnitAbilities basestat, CombatUnitAbilities itemstat, CombatUnitAbilities passiveStat, List<ServerCommon.Runes.RuneArticle> runes, CombatUnitAbilities runestat, SupportPassiveBuff runesprbf, int squididx = 0)
        {
            var basedata = FindHeroBase(hc.idx);
            if (basedata == null)
            {
                return;
            }

            var statdata = stats.Find(row => row.uidx == hc.idx && row.level == hc.lv);
            if (statdata == null)
            {
                return;
            }

            GetBaseAbility(hc, basestat);
            // cuaItem is a snapshot of basestat taken before growth and runes, so item awakening
            // and jewel options are computed from the level and enchant values alone.
            CombatUnitAbilities cuaItem = new CombatUnitAbilities();
            cuaItem.CopyFrom(basestat);
            GetHeroGrowthAbility(hc.GetHeroGrowth(), basestat, null, null);
            GetPassiveAbility(passiveStat, hc.PassiveSkillID, hc.PassiveSkillID2);
            // Runes run after growth, so their percent rates scale the grown basestat. runesprbf
            // also receives the rune support rates at this point.
            GetRuneAbility(hc, runestat, basestat, runes, runesprbf, squididx);


            // Collects the uidx of each equipped item that has a row, for the set effect lookup
            // after the three slots.
            List<int> setidxlist = new List<int>();
            if (null != hc.wpn)
            {
                // The item row is matched by the id from wpnidx(). An item with no row adds no
                // stats and is left out of the set ids, but its jewels are still applied below.
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.wpnidx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(itemstat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, itemstat);

                }

                // Jewels apply only when the item's slot value is positive, and empty sockets
                // (null jp) are skipped. Each jewel's option is looked up by its weapon option idx
                // and its ent_st, then added to itemstat using the snapshot.
                if (0 < hc.wpn.slot)
                {
                    for (int i = 0; i < hc.wpn.slots.Count; i++)
                    {
                        var jewelprime = hc.wpn.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption( ServerCommon.Enums.JewelApplyType.WEAPON).idx, jewelprime.ent_st);
                        joi.AddOptionValue(itemstat, cuaItem);
                    }
                }
            }

            if (null != hc.amr)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.amridx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(itemstat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, itemstat);
                }

                if (0 < hc.amr.slot)
                {
                    for (int i = 0; i < hc.amr.slots.Count; i++)
                    {
                        var jewelprime = hc.amr.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ARMOR).idx, jewelprime.ent_st);
                        joi.AddOptionValue(itemstat, cuaItem);
                    }
                }
            }

            if (null != hc.asr1)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.asr1idx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(itemstat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, itemstat);
                }

                if (0 < hc.asr1.slot)
                {
                    for (int i = 0; i < hc.asr1.slots.Count; i++)
                    {
                        var jewelprime = hc.asr1.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ACCESSORY).idx, jewelprime.ent_st);
                        joi.AddOptionValue(itemstat, cuaItem);
                    }
                }
            }

            // The set table receives the collected ids by ref, and the matching effect, if any, is
            // added to itemstat.
            var setitem = setitiemtbl.FindSetItemEffect(ref setidxlist);

            if (null != setitem)
            {
                setitem.AddAbilities(itemstat);
            }
            // itemstat ends up holding the rune values as well, so a caller that sums basestat and
            // itemstat already counts runes and must not add runestat again.
            itemstat.Add(runestat);

        }

        /// <summary>
        /// Unlike GetAbility, growth and all other outside bonuses go through GetETCAbility.
        /// growthcua and growthmod are filled and then applied together with the team, monthly,
        /// guild, passive, costume and boss raid bonuses. Equipment, jewels, the set effect and
        /// runes still go to itemstat.
        /// </summary>
        public void GetAbilityEx(HeroCompanion hc,
            CombatUnitAbilities basestat,
            CombatUnitAbilities itemstat,
            TeamBuffInfo teambuffhero,
            CombatUnitAbilityMods rateMonthstat,
            CombatUnitAbilities addMonthstat,
            CombatUnitAbilities guildcua,
            CombatUnitAbilityMods guildmod,
            CombatUnitAbilities growthcua,
            CombatUnitAbilityMods growthmod,
            CombatUnitAbilities passivestat,
            EquipItemTable equipitmtbl,
            SetItemTable setitiemtbl,
            JewelTable jeweltbl,
            List<ServerCommon.Runes.RuneArticle> runes,
            CombatUnitAbilities runecua,
            SupportPassiveBuff runesprbf,
            List<ServerCommon.Costume.CostumeArticle> costumelist,
            BossRaidRoleAbilityInfo bossraidAbilityInfo = null,
            CombatUnitAbilities bossraidrolecua = null,
            CombatUnitAbilityMods bossraidrolemod = null,
            BossRaidBaseTable.SupportersInfo supportersAbilityInfo = null,
            int slotidx = 0)
        {
            var basedata = FindHeroBase(hc.idx);

            if (null == basedata)
            {
                return;
            }

            var statdata = stats.Find(row => row.uidx == hc.idx && row.level == hc.lv);
            if (statdata == null)
            {
                return;
            }

            GetBaseAbility(hc, basestat);
            CombatUnitAbilities cuaItem = new CombatUnitAbilities();
            // The snapshot is taken before costume, growth, runes and the rate bonuses, so
            // awakening and jewels use the level and enchant values only.
            cuaItem.CopyFrom(basestat);

            // The costume bonus is found through the hero's costume id and enters only the rate
            // sums in GetETCAbility.
            var costumestat = GetCostumeAbility(hc, costumelist);

            // Since _base is null here, growth reaches only growthcua and growthmod, which
            // GetETCAbility then reads. With null objects passed in, the growth values are
            // dropped.
            GetHeroGrowthAbility(hc.GetHeroGrowth(), null, growthcua, growthmod);
            GetPassiveAbility(passivestat, hc.PassiveSkillID, hc.PassiveSkillID2);
            // Rune rates are computed from basestat before GetETCAbility scales it. slotidx is
            // passed on as sqdidx to GetRuneAbility and from there to the rune table.
            GetRuneAbility(hc, runecua, basestat, runes, runesprbf, slotidx);

            // Called after runes and before equipment, so the rate bonuses scale basestat but
            // never the item, jewel, set or rune values held in itemstat.
            GetETCAbility(basestat, teambuffhero, rateMonthstat, addMonthstat, guildcua, guildmod, growthcua, growthmod, passivestat, costumestat, bossraidAbilityInfo, bossraidrolecua, bossraidrolemod, supportersAbilityInfo);

            List<int> setidxlist = new List<int>();
            if (null != hc.wpn)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.wpnidx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(itemstat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, itemstat);

                }

                if (0 < hc.wpn.slot)
                {
                    for (int i = 0; i < hc.wpn.slots.Count; i++)
                    {
                        var jewelprime = hc.wpn.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.WEAPON).idx, jewelprime.ent_st);
                        joi.AddOptionValue(itemstat, cuaItem);
                    }
                }
            }

            if (null != hc.amr)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.amridx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(itemstat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, itemstat);
                }

                if (0 < hc.amr.slot)
                {
                    for (int i = 0; i < hc.amr.slots.Count; i++)
                    {
                        var jewelprime = hc.amr.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ARMOR).idx, jewelprime.ent_st);
                        joi.AddOptionValue(itemstat, cuaItem);
                    }
                }
            }

            if (null != hc.asr1)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.asr1idx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(itemstat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, itemstat);
                }

                if (0 < hc.asr1.slot)
                {
                    for (int i = 0; i < hc.asr1.slots.Count; i++)
                    {
                        var jewelprime = hc.asr1.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ACCESSORY).idx, jewelprime.ent_st);
                        joi.AddOptionValue(itemstat, cuaItem);
                    }
                }
            }

            var setitem = setitiemtbl.FindSetItemEffect(ref setidxlist);

            if (null != setitem)
            {
                setitem.AddAbilities(itemstat);
            }
            // As in GetAbility, the rune values are folded into itemstat at the very end.
            itemstat.Add(runecua);

        }

        /// <summary>
        /// The form that takes the hero's role (grade) team buff beside its team buff: both count
        /// as one team buff (their values added), growth adds nothing.
        /// </summary>
        public void GetAbilityEx(HeroCompanion hc,
            CombatUnitAbilities basestat,
            CombatUnitAbilities itemstat,
            TeamBuffInfo teambuffhero,
            RoleTypeBuffInfo rolebuffhero,
            CombatUnitAbilityMods rateMonthstat,
            CombatUnitAbilities addMonthstat,
            CombatUnitAbilities guildcua,
            CombatUnitAbilityMods guildmod,
            CombatUnitAbilities passivestat,
            EquipItemTable equipitmtbl,
            SetItemTable setitiemtbl,
            JewelTable jeweltbl,
            List<ServerCommon.Runes.RuneArticle> runes,
            CombatUnitAbilities runecua,
            SupportPassiveBuff runesprbf,
            List<ServerCommon.Costume.CostumeArticle> costumelist,
            BossRaidRoleAbilityInfo bossraidAbilityInfo = null,
            CombatUnitAbilities bossraidrolecua = null,
            CombatUnitAbilityMods bossraidrolemod = null,
            BossRaidBaseTable.SupportersInfo supportersAbilityInfo = null,
            int slotidx = 0)
        {
            // SumTeamBuff builds a new object, so neither the team buff nor the role buff passed
            // in is changed.
            GetAbilityEx(hc, basestat, itemstat, SumTeamBuff(teambuffhero, rolebuffhero), rateMonthstat, addMonthstat, guildcua, guildmod,
                new CombatUnitAbilities(), new CombatUnitAbilityMods(), passivestat, equipitmtbl, setitiemtbl, jeweltbl, runes, runecua, runesprbf, costumelist,
                bossraidAbilityInfo, bossraidrolecua, bossraidrolemod, supportersAbilityInfo, slotidx);
        }

        /// <summary>
        /// The same without a jewel table: the client's own (TableManagerCS) is used.
        /// </summary>
        public void GetAbilityEx(HeroCompanion hc,
            CombatUnitAbilities basestat,
            CombatUnitAbilities itemstat,
            TeamBuffInfo teambuffhero,
            RoleTypeBuffInfo rolebuffhero,
            CombatUnitAbilityMods rateMonthstat,
            CombatUnitAbilities addMonthstat,
            CombatUnitAbilities guildcua,
            CombatUnitAbilityMods guildmod,
            CombatUnitAbilities passivestat,
            EquipItemTable equipitmtbl,
            SetItemTable setitiemtbl,
            List<ServerCommon.Runes.RuneArticle> runes,
            CombatUnitAbilities runecua,
            SupportPassiveBuff runesprbf,
            List<ServerCommon.Costume.CostumeArticle> costumelist,
            BossRaidRoleAbilityInfo bossraidAbilityInfo,
            CombatUnitAbilities bossraidrolecua,
            CombatUnitAbilityMods bossraidrolemod,
            BossRaidBaseTable.SupportersInfo supportersAbilityInfo,
            int slotidx = 0)
        {
            GetAbilityEx(hc, basestat, itemstat, teambuffhero, rolebuffhero, rateMonthstat, addMonthstat, guildcua, guildmod, passivestat,
                equipitmtbl, setitiemtbl, TableManagerCS.instance.JewelTable, runes, runecua, runesprbf, costumelist,
                bossraidAbilityInfo, bossraidrolecua, bossraidrolemod, supportersAbilityInfo, slotidx);
        }

        /// <summary>
        /// A team buff and a role (grade) team buff as one: every value of the two added; a null
        /// buff adds nothing.
        /// </summary>
        static TeamBuffInfo SumTeamBuff(TeamBuffInfo teambuff, TeamBuffInfo rolebuff)
        {
            // A new object is returned, leaving both inputs unchanged. With both inputs null, the
            // result is a fresh default TeamBuffInfo.
            TeamBuffInfo sum = new TeamBuffInfo();
            TeamBuffInfo[] parts = new TeamBuffInfo[] { teambuff, rolebuff };
            for (int i = 0; i < parts.Length; i++)
            {
                TeamBuffInfo b = parts[i];
                if (null == b)
                {
                    continue;
                }
                sum.AddAtkPow += b.AddAtkPow;
                sum.AddDefPow += b.AddDefPow;
                sum.AddMaxLife += b.AddMaxLife;
                sum.AddCriChance += b.AddCriChance;
                sum.AddDodge += b.AddDodge;
                sum.AddCCRes += b.AddCCRes;
                sum.AddAtkSpd += b.AddAtkSpd;
                sum.AddMovSpd += b.AddMovSpd;
                sum.AddSkillPow += b.AddSkillPow;
                sum.AddResFD += b.AddResFD;
                sum.AddResID += b.AddResID;
                sum.AddResPD += b.AddResPD;
                sum.AddResED += b.AddResED;
                sum.AddResWD += b.AddResWD;
                sum.AddResAll += b.AddResAll;
                sum.AddRresMelee += b.AddRresMelee;
                sum.AddResRanged += b.AddResRanged;
                sum.AddSkill2sec += b.AddSkill2sec;
                sum.AddSumtime += b.AddSumtime;
                sum.AddIgnoreEnArmor += b.AddIgnoreEnArmor;
                sum.AdddecSkillCool += b.AdddecSkillCool;
                sum.IncRateAtkPow += b.IncRateAtkPow;
                sum.IncRateDefPow += b.IncRateDefPow;
                sum.IncRateMaxHP += b.IncRateMaxHP;
                sum.SkillPowIncRate += b.SkillPowIncRate;
            }
            return sum;
        }

        /// <summary>
        /// Builds a single total from level, enchant, equipment, jewels and the set effect, with no
        /// growth, runes, passives or outside bonuses. Returns null when the base row or the level
        /// row is missing.
        /// </summary>
        public CombatUnitAbilities GetTotalAbility(HeroCompanion hc,
                                EquipItemTable equipitmtbl,
                                SetItemTable setitiemtbl,
                                JewelTable jeweltbl)
        {
            var basedata = FindHeroBase(hc.idx);

            if (null == basedata)
            {
                return null;
            }

            var statdata = stats.Find(row => row.uidx == hc.idx && row.level == hc.lv);
            if (statdata == null)
            {
                return null;
            }

            CombatUnitAbilities basestat = new CombatUnitAbilities();
            GetBaseAbility(hc, basestat);

            List<int> setidxlist = new List<int>();
            if (null != hc.wpn)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.wpnidx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(basestat);
                    // basestat is both the awaken source and the target, so each item's awaken
                    // bonus sees what earlier items added. The weapon, armour, accessory order
                    // therefore affects the result.
                    item.AddAwakenCombatUnitAbilities(basestat, basestat);

                }

                if (0 < hc.wpn.slot)
                {
                    for (int i = 0; i < hc.wpn.slots.Count; i++)
                    {
                        var jewelprime =hc.wpn.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.WEAPON).idx, jewelprime.ent_st);
                        // No snapshot is passed to the jewel option here, unlike in the other
                        // ability methods.
                        joi.AddOptionValue(basestat, null);
                    }
                }
            }

            if (null != hc.amr)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.amridx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(basestat);
                    item.AddAwakenCombatUnitAbilities(basestat, basestat);
                }

                if (0 < hc.amr.slot)
                {
                    for (int i = 0; i < hc.amr.slots.Count; i++)
                    {
                        var jewelprime = hc.amr.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ARMOR).idx, jewelprime.ent_st);
                        joi.AddOptionValue(basestat, null);
                    }
                }
            }

            if (null != hc.asr1)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.asr1idx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(basestat);
                    item.AddAwakenCombatUnitAbilities(basestat, basestat);
                }

                if (0 < hc.asr1.slot)
                {
                    for (int i = 0; i < hc.asr1.slots.Count; i++)
                    {
                        var jewelprime = hc.asr1.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ACCESSORY).idx, jewelprime.ent_st);
                        joi.AddOptionValue(basestat, null);
                    }
                }
            }

            var setitem = setitiemtbl.FindSetItemEffect(ref setidxlist);

            if (null != setitem)
            {
                setitem.AddAbilities(basestat);
            }

            return basestat;
        }

        /// <summary>
        /// The form without the supporters' row and the jewel table (the client's own jewel table,
        /// TableManagerCS's, is used; no supporters' defence rate).
        /// </summary>
        public CombatUnitAbilities GetTotalAbilityEx(HeroCompanion hc,
                                                    TeamBuffInfo teamBuffInfo,
                                                    CombatUnitAbilityMods rateMonthstat,
                                                    CombatUnitAbilities addMonthstat,
                                                    CombatUnitAbilities guildcua,
                                                    CombatUnitAbilityMods guildmod,
                                                    CombatUnitAbilities growthcua,
                                                    CombatUnitAbilityMods growthmod,
                                                    CombatUnitAbilities passivestat,
                                                    BossRaidRoleAbilityInfo bossraidAbilityInfo,
                                                    CombatUnitAbilities bossraidrolecua,
                                                    CombatUnitAbilityMods bossraidrolemod,
                                                    EquipItemTable equipitmtbl,
                                                    SetItemTable setitiemtbl)
        {
            return GetTotalAbilityEx(hc, teamBuffInfo, rateMonthstat, addMonthstat, guildcua, guildmod, growthcua, growthmod, passivestat,
                bossraidAbilityInfo, bossraidrolecua, bossraidrolemod, null, equipitmtbl, setitiemtbl, TableManagerCS.instance.JewelTable);
        }

        /// <summary>
        /// Returns one total like GetTotalAbility, but applies GetETCAbility's outside bonuses
        /// before the equipment and uses a cuaItem snapshot for awakening and jewels. Growth comes
        /// only through the growthcua and growthmod passed in. No runes are applied, and no costume
        /// applies either, because an empty costume stat is used.
        /// </summary>
        public CombatUnitAbilities GetTotalAbilityEx(HeroCompanion hc,
                                                    TeamBuffInfo teamBuffInfo,
                                                    CombatUnitAbilityMods rateMonthstat,
                                                    CombatUnitAbilities addMonthstat,
                                                    CombatUnitAbilities guildcua,
                                                    CombatUnitAbilityMods guildmod,
                                                    CombatUnitAbilities growthcua,
                                                    CombatUnitAbilityMods growthmod,
                                                    CombatUnitAbilities passivestat,
                                                    BossRaidRoleAbilityInfo bossraidAbilityInfo,
                                                    CombatUnitAbilities bossraidrolecua,
                                                    CombatUnitAbilityMods bossraidrolemod,
                                                    BossRaidBaseTable.SupportersInfo supportersAbilityInfo,
                                                    EquipItemTable equipitmtbl,
                                                    SetItemTable setitiemtbl,
                                                    JewelTable jeweltbl)
        {
            var basedata = FindHeroBase(hc.idx);

            if (null == basedata)
            {
                return null;
            }

            var statdata = stats.Find(row => row.uidx == hc.idx && row.level == hc.lv);
            if (statdata == null)
            {
                return null;
            }

            CombatUnitAbilities basestat = new CombatUnitAbilities();
            // An empty costume stat, so the costume rates contribute nothing to this total.
            CostumeStatDesc costumestat = new CostumeStatDesc();
            GetBaseAbility(hc, basestat);

            CombatUnitAbilities cuaItem = new CombatUnitAbilities();
            cuaItem.CopyFrom(basestat);

            // The rates scale only the level and enchant values; the item, jewel and set values
            // added after this line are not scaled.
            GetETCAbility(basestat, teamBuffInfo, rateMonthstat, addMonthstat, guildcua, guildmod, growthcua, growthmod, passivestat, costumestat, bossraidAbilityInfo, bossraidrolecua, bossraidrolemod, supportersAbilityInfo);

            List<int> setidxlist = new List<int>();
            if (null != hc.wpn)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.wpnidx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(basestat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, basestat);
                }

                if (0 < hc.wpn.slot)
                {
                    for (int i = 0; i < hc.wpn.slots.Count; i++)
                    {
                        var jewelprime =hc.wpn.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.WEAPON).idx, jewelprime.ent_st);
                        joi.AddOptionValue(basestat, cuaItem);
                    }
                }
            }

            if (null != hc.amr)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.amridx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(basestat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, basestat);
                }

                if (0 < hc.amr.slot)
                {
                    for (int i = 0; i < hc.amr.slots.Count; i++)
                    {
                        var jewelprime =hc.amr.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ARMOR).idx, jewelprime.ent_st);
                        joi.AddOptionValue(basestat, cuaItem);
                    }
                }
            }

            if (null != hc.asr1)
            {
                var item = equipitmtbl.ItemAbilities.Find(row => row.uidx == hc.asr1idx());
                if (null != item)
                {
                    setidxlist.Add(item.uidx);
                    item.AddAbilities(basestat);
                    item.AddAwakenCombatUnitAbilities(cuaItem, basestat);
                }

                if (0 < hc.asr1.slot)
                {
                    for (int i = 0; i < hc.asr1.slots.Count; i++)
                    {
                        var jewelprime =hc.asr1.slots[i].jp;
                        if (null == jewelprime)
                            continue;

                        JewelOptionInfo joi = jeweltbl.FindJewelOptionInfo(jewelprime.GetJewelOption(ServerCommon.Enums.JewelApplyType.ACCESSORY).idx, jewelprime.ent_st);
                        joi.AddOptionValue(basestat, cuaItem);
                    }
                }
            }

            var setitem = setitiemtbl.FindSetItemEffect(ref setidxlist);

            if (null != setitem)
            {
                setitem.AddAbilities(basestat);
            }

            return basestat;
        }

        /// <summary>
        /// Sums the enchant exp gained by consuming the listed heroes. For each hero, its
        /// cumulative enchant exp is scaled by arate percent, its base consume value is added, and
        /// the sum is scaled by multiple percent. Example: cumulative 500 with arate 50 gives 250;
        /// comsumeEnchantExp 20 makes 270; multiple 100 adds 270 to the result.
        /// </summary>
        public int CalcHeroEnchantExpAsNormal(ref List<HeroCompanion> consumelist)
        {
            // enchantmul must have a row even when the list is empty, because it is read before
            // the loop. The list passed by ref is only read.
            HeroEnchatMul a = enchantmul[0];

            int result = 0;

            for (int i = 0; i < consumelist.Count; i++)
            {
                HeroBases basea = null;
                for (int j = 0; j < bases.Count; j++)
                {
                    if (bases[j].uidx == consumelist[i].idx)
                    {
                        basea = bases[j];
                        break;
                    }
                }

                if (basea == null)
                {
                    // A consumed hero without a base row aborts the whole sum with an exception
                    // instead of being skipped.
                    throw new System.Exception("Hero no data " + consumelist[i].idx);
                }

                int totalexp = GetTotalEnchantExp(consumelist[i].idx, consumelist[i].entStep, consumelist[i].entExp);
                // Integer division truncates: a total of 3 with arate 50 gives 150 / 100 = 1, and
                // a total of 1 gives 0.
                totalexp = (totalexp * a.arate) / 100;
                // A hero with any enchant progress keeps at least 1 after the arate cut, so
                // truncation never wipes out its progress entirely.
                if (0 < consumelist[i].entStep || 0 < consumelist[i].entExp)
                {
                    if (1 > totalexp)
                    {
                        totalexp = 1;
                    }
                }

                int inexp = basea.comsumeEnchantExp;

                // The base consume value is also floored at 1, so an unenchanted hero whose
                // consume value is zero still counts as 1 before the multiple is applied.
                if (1 > inexp)
                {
                    inexp = 1;
                }
                result += ((totalexp+inexp) * a.multiple) / 100;
            }
            return result;
        }

        /// <summary>
        /// Cumulative enchant exp: the needexp of every rank from 1 to entStep, plus the current
        /// entExp. With ranks 1 and 2 needing 100 and 150, entStep 2 and entExp 30 give 280.
        /// Missing ranks add nothing, rows are matched without a type filter, and a missing base
        /// row gives 0 even when entExp is nonzero.
        /// </summary>
        public int GetTotalEnchantExp(int hidx, int entStep, int entExp)
        {
            HeroBases basea = bases.Find(row => row.uidx == hidx);
            if (basea == null)
            {
                return 0;
            }

            int result = 0;

            if (0 < entStep)
            {
                int entlv = 1;

                while (entlv <= entStep)
                {
                    var data = enchantstats.Find(row => row.enchant_index == basea.enchantindex && row.rank == entlv);

                    if (data != null)
                    {
                        result += data.needexp;
                    }

                    entlv++;
                }
            }
            result += entExp;

            return result;
        }

        /// <summary>
        /// Level counterpart of IncEnchantExp, working over the hero's exp curve. bLvup is only
        /// ever set to true, so callers must clear it first. Example: lv 5, exp 40, incexp 100,
        /// with level 6 needing 90 and level 7 needing 200. First 140 ≥ 90 gives lv 6 with 50 left.
        /// Then 50 &lt; 200 leaves exp at 50.
        /// </summary>
        public void IncExp(HeroCompanion hero, int incexp, ref bool bLvup)
        {
            if (0 >= incexp)
            {
                return;
            }

            var basedata = bases.Find(row => row.uidx == hero.idx);
            if (basedata == null)
            {
                return;
            }

            while (true)
            {
                var expdata = exp.Find(row => row.uidx == basedata.expindex && row.level == hero.lv + 1);

                // At the end of the curve the loop stops and any remaining exp is discarded, but
                // the levels already gained are kept.
                if (expdata == null)
                {
                    return;
                }

                int diffexp = hero.exp + incexp;

                if (expdata.needexp > diffexp)
                {
                    hero.exp += incexp;
                    return;
                }
                else if (expdata.needexp == diffexp)
                {
                    hero.lv += 1;
                    hero.exp = 0;
                    bLvup = true;
                    return;
                }

                int usedexp = expdata.needexp - hero.exp;

                hero.lv++;
                hero.exp = 0;
                incexp -= usedexp;
                bLvup = true;
            }
        }

        public void RecalcStat(ItemTable itemtable, EquipItemTable equipitmtbl, HeroCompanion hc)
        {

        }

        /// <summary>
        /// Finds the hero's equipped costume by cosmanidx and returns the costume stat row for its
        /// cosidx and en_lv. When there is no matching costume or no row, a new default
        /// CostumeStatDesc is returned instead of null.
        /// </summary>
        public CostumeStatDesc GetCostumeAbility(HeroCompanion hc, List<ServerCommon.Costume.CostumeArticle> costumelist)
        {
            var costume = costumelist.Find(row => row.manidx == hc.cosmanidx);

            CostumeStatDesc result = new CostumeStatDesc();

            if (null != costume)
            {
                var costumestat = TableManagerCS.instance.CostumeStatTable.GetCostumeStat(costume.cosidx, costume.en_lv);

                if (null != costumestat)
                {
                    result = costumestat;
                }
            }

            return result;
        }
        /// <summary>
        /// Computes what the supporters lend the leader. herolist[0] is treated as the leader and
        /// skipped. Entries 1 to srptCnt are each evaluated in full with GetAbilityEx, and a
        /// percent of their attack, defence and HP is summed into result. That percent comes from
        /// each supporter's support passive row and is raised by rune support rates. Each
        /// supporter's boss raid role values are also collected into the optional
        /// bossraidsuprolecua and bossraidsuprolemod.
        /// </summary>
        public CombatUnitAbilities GetLeaderStatBySupportsEx(
            List<HeroCompanion> herolist,
            List<Numeric32> monthHerolist,
            List<ServerCommon.Guild.GuildBuffPrimeDesc> guildbufflist,
            int srptCnt,
            EquipItemTable equipitmtbl,
            SetItemTable setitiemtbl,
            JewelTable jeweltbl,
            TeamBuffInfo teambuffhero,
            CombatUnitAbilityMods rateMonthstat,
            CombatUnitAbilities addMonthstat,
            List<ServerCommon.Runes.RuneArticle> runes,
            List<ServerCommon.Costume.CostumeArticle> costumelist,
            List<BossRaidRoleAbilityInfo> roleAbilityInfoList = null,
            CombatUnitAbilities bossraidsuprolecua = null,
            CombatUnitAbilityMods bossraidsuprolemod = null,
            BossRaidBaseTable.SupportersInfo supportersAbilityInfo = null,
            bool bPassiveRemove = false)
        {
            CombatUnitAbilities result = new CombatUnitAbilities();

            // With fewer than two heroes there are no supporters, and an empty result is returned.
            if (1 < herolist.Count)
            {
                for (int i = 1; i < herolist.Count; i++)
                {
                    // srptCnt caps the supporters by index. With srptCnt 2 and five heroes only
                    // entries 1 and 2 count, and with srptCnt 0 none do.
                    if (srptCnt < i)
                    {
                        break;
                    }

                    var data = FindHeroBase(herolist[i].idx);

                    if (data == null)
                    {
                        continue;
                    }

                    // A supporter without a support passive row lends nothing.
                    SupportPassiveBuff fsprtdata = FindSprtPassiveBuff(herolist[i].idx);
                    if (fsprtdata == null)
                    {
                        continue;
                    }

                    CombatUnitAbilities temp = new CombatUnitAbilities();
                    CombatUnitAbilities sprt_temp = new CombatUnitAbilities();
                    CombatUnitAbilities sprt_temp_etc = new CombatUnitAbilities();

                    bool bftmhero = false;

                    // A supporter listed in monthHerolist receives the monthly rate and flat
                    // bonuses. The objects passed in are used directly, not copied; other
                    // supporters get fresh ones.
                    if (null != monthHerolist)
                    {
                        for (int k = 0; k < monthHerolist.Count; k++)
                        {
                            if (herolist[i].idx == monthHerolist[k].value)
                            {
                                bftmhero = true;
                                break;
                            }
                        }
                    }

                    CombatUnitAbilityMods ftmmod = new CombatUnitAbilityMods();
                    CombatUnitAbilities ftmcua = new CombatUnitAbilities();

                    if (bftmhero)
                    {
                        if (null != rateMonthstat)
                        {
                            ftmmod = rateMonthstat;
                        }

                        if (null != addMonthstat)
                        {
                            ftmcua = addMonthstat;
                        }
                    }

                    CombatUnitAbilities gldcua = new CombatUnitAbilities();
                    CombatUnitAbilityMods gldmod = new CombatUnitAbilityMods();
                    // The role type is read through TableManagerCS.instance.HeroTable, not through
                    // this instance. A guild buff applies only when its processor matches that
                    // role type, and guildbufflist must not be null.
                    HeroCombatRoleType roletype = TableManagerCS.instance.HeroTable.FindHeroBase(herolist[i].idx).HEROTYPE;

                    for (int k = 0; k < guildbufflist.Count; k++)
                    {
                        GuildBuffProcessor tempgbp = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(guildbufflist[k].buffidx, guildbufflist[k].bufflv).processor;

                        if (null != tempgbp && tempgbp.IsMatch(roletype))
                        {
                            if (null != tempgbp.cua)
                            {
                                gldcua.Add(tempgbp.cua);
                            }

                            if (null != tempgbp.mod)
                            {
                                gldmod.Add(tempgbp.mod);
                            }
                        }
                    }

                    // These objects are created fresh for each supporter, so growth, runes and
                    // passives are filled per supporter inside GetAbilityEx and do not leak
                    // between supporters.
                    CombatUnitAbilities growcua = new CombatUnitAbilities();
                    CombatUnitAbilityMods growmod = new CombatUnitAbilityMods();
                    CombatUnitAbilities runecua = new CombatUnitAbilities();
                    CombatUnitAbilities passivestat = new CombatUnitAbilities();
                    // runesprbf starts empty for each supporter. GetRuneAbility adds the rune
                    // support rates into it, and those rates raise the passive percent used below.
                    SupportPassiveBuff runesprbf = new SupportPassiveBuff();
                    CombatUnitAbilities bossraidrolecua = new CombatUnitAbilities();
                    CombatUnitAbilityMods bossraidrolemod = new CombatUnitAbilityMods();
                    BossRaidRoleAbilityInfo bossraidAbilityInfo = new BossRaidRoleAbilityInfo();

                    if (null != roleAbilityInfoList)
                    {
                        // roleAbilityInfoList is indexed by hero position, so it must hold an
                        // entry for every counted index, and entry 0 is never read.
                        bossraidAbilityInfo = roleAbilityInfoList[i];
                    }

                    // When passives are removed, the null passivestat makes GetPassiveAbility
                    // return at once, and GetETCAbility uses an empty instance instead.
                    if (bPassiveRemove)
                    {
                        passivestat = null;
                    }


                    // sprt_temp receives the supporter's base stats after rates, and sprt_temp_etc
                    // receives its items, jewels, set effect and runes. i is passed as the slot
                    // index.
                    GetAbilityEx(herolist[i], sprt_temp, sprt_temp_etc, teambuffhero, ftmmod, ftmcua, gldcua, gldmod, growcua, growmod, passivestat, equipitmtbl, setitiemtbl, jeweltbl, runes, runecua, runesprbf, costumelist, bossraidAbilityInfo, bossraidrolecua, bossraidrolemod, supportersAbilityInfo, i);
                    // The base and item parts are combined before the support percent is applied.
                    temp.atkPW = sprt_temp.atkPW + sprt_temp_etc.atkPW ;
                    temp.defPW = sprt_temp.defPW + sprt_temp_etc.defPW ;
                    temp.maxHp = sprt_temp.maxHp + sprt_temp_etc.maxHp ;

                    // The percent is the passive rate raised by the rune support rate, rounded
                    // half up and cast to int, then multiplied and divided by 100 in integer
                    // maths. Passive 20 with rune 10 gives (int)(20 + 2 + 0.5) = 22, so an atkPW
                    // of 1000 lends 220, plus the supporter's s1 added unscaled.
                    result.atkPW += temp.atkPW * (int)(fsprtdata.IncRateAtkPow + (float)fsprtdata.IncRateAtkPow * (float)runesprbf.IncRateAtkPow * 0.01f + 0.5f) / 100 + sprt_temp_etc.s1;
                    result.defPW += temp.defPW * (int)(fsprtdata.IncRateDefPow + (float)fsprtdata.IncRateDefPow * (float)runesprbf.IncRateDefPow * 0.01f + 0.5f) / 100 + sprt_temp_etc.s2;
                    result.maxHp += temp.maxHp * (int)(fsprtdata.IncRateMaxHP + (float)fsprtdata.IncRateMaxHP * (float)runesprbf.IncRateMaxHP * 0.01f + 0.5f) / 100 + sprt_temp_etc.s3;

                    // Each supporter's boss raid role values are added in, so the caller's objects
                    // end up with the sum over all counted supporters.
                    if(null != bossraidsuprolecua)
                    {
                        bossraidsuprolecua.Add(bossraidrolecua);
                    }

                    if (null != bossraidsuprolemod)
                    {
                        bossraidsuprolemod.Add(bossraidrolemod);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The form that takes the role (grade) team buff beside the team buff: both count as one
        /// team buff (their values added).
        /// </summary>
        public CombatUnitAbilities GetLeaderStatBySupportsEx(
            List<HeroCompanion> herolist,
            List<Numeric32> monthHerolist,
            List<ServerCommon.Guild.GuildBuffPrimeDesc> guildbufflist,
            int srptCnt,
            EquipItemTable equipitmtbl,
            SetItemTable setitiemtbl,
            JewelTable jeweltbl,
            TeamBuffInfo teambuffhero,
            RoleTypeBuffInfo rolebuffhero,
            CombatUnitAbilityMods rateMonthstat,
            CombatUnitAbilities addMonthstat,
            List<ServerCommon.Runes.RuneArticle> runes,
            List<ServerCommon.Costume.CostumeArticle> costumelist,
            List<BossRaidRoleAbilityInfo> roleAbilityInfoList = null,
            CombatUnitAbilities bossraidsuprolecua = null,
            CombatUnitAbilityMods bossraidsuprolemod = null,
            BossRaidBaseTable.SupportersInfo supportersAbilityInfo = null,
            bool bPassiveRemove = false)
        {
            return GetLeaderStatBySupportsEx(herolist, monthHerolist, guildbufflist, srptCnt, equipitmtbl, setitiemtbl, jeweltbl,
                SumTeamBuff(teambuffhero, rolebuffhero), rateMonthstat, addMonthstat, runes, costumelist,
                roleAbilityInfoList, bossraidsuprolecua, bossraidsuprolemod, supportersAbilityInfo, bPassiveRemove);
        }

        /// <summary>
        /// The same without a jewel table: the client's own (TableManagerCS) is used.
        /// </summary>
        public CombatUnitAbilities GetLeaderStatBySupportsEx(
            List<HeroCompanion> herolist,
            List<Numeric32> monthHerolist,
            List<ServerCommon.Guild.GuildBuffPrimeDesc> guildbufflist,
            int srptCnt,
            EquipItemTable equipitmtbl,
            SetItemTable setitiemtbl,
            TeamBuffInfo teambuffhero,
            RoleTypeBuffInfo rolebuffhero,
            CombatUnitAbilityMods rateMonthstat,
            CombatUnitAbilities addMonthstat,
            List<ServerCommon.Runes.RuneArticle> runes,
            List<ServerCommon.Costume.CostumeArticle> costumelist,
            List<BossRaidRoleAbilityInfo> roleAbilityInfoList = null,
            CombatUnitAbilities bossraidsuprolecua = null,
            CombatUnitAbilityMods bossraidsuprolemod = null,
            BossRaidBaseTable.SupportersInfo supportersAbilityInfo = null,
            bool bPassiveRemove = false)
        {
            return GetLeaderStatBySupportsEx(herolist, monthHerolist, guildbufflist, srptCnt, equipitmtbl, setitiemtbl, TableManagerCS.instance.JewelTable,
                teambuffhero, rolebuffhero, rateMonthstat, addMonthstat, runes, costumelist,
                roleAbilityInfoList, bossraidsuprolecua, bossraidsuprolemod, supportersAbilityInfo, bPassiveRemove);
        }

        /// <summary>
        /// The rune table fills a flat ability set and percent mods for the hero. The flat values
        /// go into runestat. The percent rates are applied to basestat's current attack, defence,
        /// HP and crit, and the gains also go into runestat, while basestat itself is left
        /// unchanged.
        /// </summary>
        public void GetRuneAbility(HeroCompanion hc, CombatUnitAbilities runestat, CombatUnitAbilities basestat, List<ServerCommon.Runes.RuneArticle> runes, SupportPassiveBuff spbuff, int sqdidx = 0)
        {
            CombatUnitAbilities runecua = new CombatUnitAbilities();
            CombatUnitAbilityMods runemod = new CombatUnitAbilityMods();
            TableManagerCS.instance.RuneTable.FindRunesHeroAbility(runecua, runemod, runes, hc, TableManagerCS.instance.HeroTable, spbuff, sqdidx);

            runestat.Add(runecua);

            // allPWRate adds to each of the three rates: atkPW 1000 with atkPWRate 5 and allPWRate
            // 3 gains 1000 * 8 / 100 = 80.
            runestat.atkPW += (int)(basestat.atkPW * (runemod.atkPWRate + runemod.allPWRate)) / 100;
            runestat.defPW += (int)(basestat.defPW * (runemod.defPWRate + runemod.allPWRate)) / 100;
            runestat.maxHp += (int)(basestat.maxHp * (runemod.maxHPRate + runemod.allPWRate)) / 100;
            // Crit uses only criCRate, with integer division: criC 2000 with criCRate 5 adds 100.
            runestat.criC += (basestat.criC * runemod.criCRate) / 100;

            // spbuff is changed in place by adding the supporter rates from runes plus the shared
            // all-rate. It must therefore not be null, and repeated calls with the same object
            // keep adding to it.
            spbuff.IncRateAtkPow += runemod.sprtAtkRate + runemod.sprtAllRate;
            spbuff.IncRateDefPow += runemod.sprtDefRate + runemod.sprtAllRate;
            spbuff.IncRateMaxHP += runemod.sprtHPRate + runemod.sprtAllRate;
        }

        /// <summary>
        /// Tries an exact match first. Only when none exists is a case-insensitive comparison in
        /// the current culture used, returning the first matching row or null.
        /// </summary>
        public HeroBases FindHeroBaseByGIndex(string g_index)
        {
            var data = bases.Find(row => row.g_index == g_index);
            if (data == null)
            {
                return bases.Find(row =>
                {
                    bool ignoreCase = true;
                    return row.g_index.Equals(g_index, System.StringComparison.CurrentCultureIgnoreCase) == ignoreCase;
                });
            }
            return data;
        }
    }
}
