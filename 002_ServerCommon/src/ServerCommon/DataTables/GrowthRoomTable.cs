/*
 * Holds the special-growth tables and turns a hero's growth entries into stat bonuses and costs.
 * Lookups search the row lists linearly and return 0, null or an unfilled RewardValueDesc when
 * nothing matches. GetAbility walks each growth entry and finds the option row for its index and
 * level. It adds that row's value by reflection to a named int field of CombatUnitAbilities and,
 * scaled by 0.01, to a named float field of CombatUnitAbilityMods. Cost getters read only the
 * first row of the ticket, boost and init lists, and the boost cost is multiplied by the number of
 * boost slices the remaining time needs.
 */
namespace ServerCommon.DataTables
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class GrowthRoomTable
    {
        public List<OptionMaxLvInfo> optionmaxlvinfo = new List<OptionMaxLvInfo>();    //!< 옵션별 최고레벨(optidx : 옵션인덱스).

        public List<GradeTotalMaxLvInfo> grademaxlvinfo = new List<GradeTotalMaxLvInfo>();    //!< 등급별 최고 레벨(herograde : 등급, MaxTotalLevel : 최고레벨).

        public List<OptionInfo> optioninfo = new List<OptionInfo>();    //!< 옵션의 레벨별 스펙(optidx : 옵션인덱스, level : 해당레벨, opt_value : 스펙).

        public List<LvUpInfo> levelup_cost = new List<LvUpInfo>();    //!< 특별육성 레벨업 시 비용(level : 육성하기징표 획득량, cost_type : 비용종류, cost_v1 : 비용 v1, cost_v2 : 비용 v2, tickets : 육성하기징표, timesec : 작업소요시간(초단위)).

        public List<TicketCostInfo> ticketbuy_cost = new List<TicketCostInfo>();    //!< 육성하기징표 구매 비용(rtype : 재화종류, v1 : 비용, v2 : ..., ticket : 구매할 육성하기징표 양).

        public List<BoostCostInfo> boost_cost = new List<BoostCostInfo>();    //!< 특별육성 레벨업 부스트시 필요한 비용(rtype : 재화종류, v1 : 비용, v2 : ..., timesec : 1회 부스트에 필요한 시간(초단위)).

        public List<InitializeCostInfo> init_cost = new List<InitializeCostInfo>();    //!< 옵션 초기화 비용(rtype : 재화종류, v1 : 비용, v2 : ...).

        /// <summary>
        /// The first row whose optidx equals _idx gives optlvmax. With no such row the result is 0,
        /// which cannot be told apart from a configured maximum of 0.
        /// </summary>
        public int GetOptionMaxLv(int _idx)
        {
            int _max = 0;

            GrowthRoomTable.OptionMaxLvInfo _info = optionmaxlvinfo.Find((GrowthRoomTable.OptionMaxLvInfo row) =>
            {
                return (row.optidx == _idx);
            });

            if (_info != null)
            {
                _max = _info.optlvmax;
            }

            return _max;
        }

        /// <summary>
        /// Same pattern keyed on herograde: MaxTotalLevel of the first match, or 0 when the grade
        /// has no row.
        /// </summary>
        public int GetGradeTotalMaxLv(int _grade)
        {
            GradeTotalMaxLvInfo info = this.grademaxlvinfo.Find((GradeTotalMaxLvInfo row) =>
            {
                return (row.herograde == _grade);
            });

            if (info == null)
            {
                return 0;
            }

            return info.MaxTotalLevel;
        }

        /// <summary>
        /// Needs a row matching both option and level. opt_value is stored in hundredths, so 150
        /// becomes 1.5f, and a missing pair gives 0.0f.
        /// </summary>
        public float GetOptionValue(int _idx, int _lv)
        {
            float _value = 0.0f;

            OptionInfo _info = this.optioninfo.Find((OptionInfo row) =>
            {
                return (row.optidx == _idx && row.level == _lv);
            });

            if (_info != null)
            {
                _value = (float)_info.opt_value * 0.01f;
            }

            return _value;
        }

        public void GetAbility(HeroGrowth _growth, CombatUnitAbilities _cua, CombatUnitAbilityMods _mod)
        {
            // A null growth adds nothing. A null _cua or _mod is checked further down, and each
            // target is skipped on its own.
            if (_growth == null)
            {
                return;
            }

            // Each entry is looked up on its own. An entry whose idx and lv pair has no row is
            // skipped, and two entries naming the same row both add.
            for (int i = 0; i < _growth.list.Count; i++)
            {
                OptionInfo _opt = this.optioninfo.Find((OptionInfo row) =>
                {
                    return (row.optidx == _growth.list[i].idx && row.level == _growth.list[i].lv);
                });

                if (_opt != null)
                {
                    AddCombatUnitAbilities(_cua, _opt);
                    AddCombatUnitAbilityMods(_mod, _opt);
                }
            }
        }

        /// <summary>
        /// Finds the public field of CombatUnitAbilities named by cua_attr and adds the raw
        /// opt_value to it. An unknown name returns without change.
        /// </summary>
        void AddCombatUnitAbilities(CombatUnitAbilities _cua, OptionInfo _opt)
        {
            if (_cua == null)
            {
                return;
            }

            Type t = typeof(CombatUnitAbilities);
            FieldInfo f = t.GetField(_opt.cua_attr);

            if (f == null)
            {
                return;
            }

            object sourceObj = f.GetValue(_cua);

            if (sourceObj == null)
            {
                return;
            }

            // Unboxing requires the field to be declared int; a field of another type throws
            // InvalidCastException here. Example: a field holding 100 with opt_value 15 ends as
            // 115.
            int sourceValue = (int)sourceObj;
            int value = _opt.opt_value + sourceValue;

            f.SetValue(_cua, value);
        }

        /// <summary>
        /// Mirror of AddCombatUnitAbilities for CombatUnitAbilityMods, located by mod_attr. Here
        /// the field must be float and the value is added as a fraction.
        /// </summary>
        void AddCombatUnitAbilityMods(CombatUnitAbilityMods _mod, OptionInfo _opt)
        {
            if (_mod == null)
            {
                return;
            }

            Type t = typeof(CombatUnitAbilityMods);
            FieldInfo f = t.GetField(_opt.mod_attr);

            if (f == null)
            {
                return;
            }

            object sourceObj = f.GetValue(_mod);

            if (sourceObj == null)
            {
                return;
            }

            // opt_value 15 becomes 0.15f, so a field holding 1.0f ends as 1.15f, while the same
            // row adds a whole 15 to the ability field.
            float mod = (float)_opt.opt_value * 0.01f;
            float sourceValue = (float)sourceObj;
            float value = mod + sourceValue;

            f.SetValue(_mod, value);
        }

        /// <summary>
        /// Returns the first levelup_cost row for _lv, or null when the level has no row.
        /// </summary>
        public LvUpInfo GetLvUpCost(int _lv)
        {
            return this.levelup_cost.Find((LvUpInfo row) =>
            {
                return (row.level == _lv);
            });
        }

        /// <summary>
        /// Only ticketbuy_cost[0] is read and later rows are ignored. An empty list returns the
        /// RewardValueDesc exactly as its parameterless constructor left it.
        /// </summary>
        public RewardValueDesc GetTicketCost()
        {
            RewardValueDesc cost = new RewardValueDesc();

            if (this.ticketbuy_cost.Count > 0)
            {
                cost.type = (RewardType)this.ticketbuy_cost[0].rtype;
                cost.v1 = this.ticketbuy_cost[0].v1;
                cost.v2 = this.ticketbuy_cost[0].v2;
                cost.v3 = this.ticketbuy_cost[0].ticket;
            }

            return cost;
        }

        /// <summary>
        /// Uses boost_cost[0] only, and only when _remainsec is positive; otherwise the untouched
        /// RewardValueDesc comes back.
        /// </summary>
        public RewardValueDesc GetBoostCost(int _remainsec)
        {
            RewardValueDesc cost = new RewardValueDesc();

            if (this.boost_cost.Count > 0)
            {
                if (_remainsec > 0)
                {
                    // Integer division plus one: with timesec 60, 150 s left gives 150/60 + 1 = 3,
                    // so v1 and v2 are tripled, and 120 s also gives 3. A timesec of 0 throws
                    // DivideByZeroException.
                    int cnt = (_remainsec / this.boost_cost[0].timesec) + 1;
                    cost.type = (RewardType)this.boost_cost[0].rtype;
                    cost.v1 = this.boost_cost[0].v1 * cnt;
                    cost.v2 = this.boost_cost[0].v2 * cnt;
                }
            }

            return cost;
        }

        /// <summary>
        /// First init_cost row only, copying type, v1 and v2; an empty list returns the unfilled
        /// RewardValueDesc.
        /// </summary>
        public RewardValueDesc GetInitCost()
        {
            RewardValueDesc cost = new RewardValueDesc();

            if (this.init_cost.Count > 0)
            {
                cost.type = (RewardType)this.init_cost[0].rtype;
                cost.v1 = this.init_cost[0].v1;
                cost.v2 = this.init_cost[0].v2;
            }

            return cost;
        }

        //타입 정의

        //----------------------------------
        // 최대 옵션 레벨
        //----------------------------------
        public class OptionMaxLvInfo
        {
            public int optidx;   // 옵션 인덱스
            public int optlvmax;   // 옵션 최고레벨
        }

        //----------------------------------
        // 최대 총 레벨
        //----------------------------------
        public class GradeTotalMaxLvInfo
        {
            public int herograde;   // 영웅 등급
            public int MaxTotalLevel;   // 최고 레벨
        }

        //----------------------------------
        // 옵션과 레벨별 스펙
        //----------------------------------
        public class OptionInfo
        {
            public int optidx;   // 옵션 인덱스
            public int level;   // 해당 레벨
            public string cua_attr; //!< CombatUnitAbilities 의 필드명.
            public string mod_attr; //!< CombatUnitAbilityMods 의 필드명.
            public int opt_value;   // 해당 레벨의 옵션 스펙
        }

        //----------------------------------
        // 레벨업 시 필요 재화량
        //----------------------------------
        public class LvUpInfo
        {
            public int level;   // 해당 레벨로 레벨업 시 육성하기 징표 획득량
            public int cost_type;   // 재화타입
            public int cost_v1; // v1
            public int cost_v2; // v2
            public int tickets; // 육성하기 징표
            public int timesec; // 작업 종료 시간
        }

        //----------------------------------
        // 재화구매비용 : 육성하기징표
        //----------------------------------
        public class TicketCostInfo
        {
            public int rtype;   // 재화타입
            public int v1;  // 비용v1
            public int v2;  // 비용v2
            public int ticket;  // 획득재화량(ticket)
        }

        //----------------------------------
        // 레벨업 부스트 비용
        //----------------------------------
        public class BoostCostInfo
        {
            public int rtype;   // 재화타입
            public int v1;  // v1
            public int v2;  // v2
            public int timesec; // 1회 부스트에 필요한 시간
        }

        //----------------------------------
        // 초기화 비용
        //----------------------------------
        public class InitializeCostInfo
        {
            public int rtype;   // 재화타입
            public int v1;  // v1
            public int v2;  // v2
        }
    }
}
