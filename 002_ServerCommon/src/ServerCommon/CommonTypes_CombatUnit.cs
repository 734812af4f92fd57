/*
 * Holds shared data for combat units, items and rewards. Numeric64 and Numeric32 wrap a bare
 * number in an object. CombatUnitAbilities keeps a unit's stats: CopyFrom overwrites most of them,
 * Add sums them, and Clone copies every field. A total can therefore be built by copying one set
 * and then adding each further set. CombatUnitAbilityMods does the same for rate modifiers.
 * ItemArticle and EquipItemContext each have a nested Packet that converts to and from them, and
 * equipment copies make fresh JewelSlotContext objects. The reward descriptions are plain field
 * holders.
 */
using System;
using System.Collections.Generic;

namespace ServerCommon
{
    ////////////////////////////////////////////////////////////////////////////
    /// 잡다한 저장 붑혀있는것들??
    public class Numeric64
    {
        /// <summary>
        /// The parameterless constructor leaves this at 0. The other constructor sets it, so one
        /// number can sit where an object is needed, such as an element of List&lt;Numeric64&gt; in
        /// the costume protocol.
        /// </summary>
        public Int64 value;									// 64 bit 숫자
        public Numeric64() { }
        public Numeric64(Int64 v) { value = v; }
    }
    /// <summary>
    /// Same wrapper as Numeric64, but for a 32-bit value.
    /// </summary>
    public class Numeric32
    {
        public Int32 value;									// 32 bit 숫자
        public Numeric32() { }
        public Numeric32(Int32 v) { value = v; }
    }

    // 
    ////////////////////////////////////////////////////////////////////////////
    /// 능력치 
    public class CombatUnitAbilities : ICloneable
    {
        /// <summary>
        /// Neither CopyFrom nor Add touches idx, grade, curHp, skillprimary, skillprimary2,
        /// skillsecondary, resname, nAutoGameSpeed, atkType or heroType, so these keep what the
        /// receiving object already held.
        /// </summary>
        public int idx;							// 몬스터 번호
        public int grade;							// 몬스터 부활 등수
        /// <summary>
        /// Add raises maxHp but leaves curHp alone. Example: maxHp 1000 plus a bonus of 200 gives
        /// 1200, while curHp stays at its old value.
        /// </summary>
        public int curHp;							// 현재 체력
        public int maxHp;							// 최대 체력
        public int atkPW;							// 공격력
        public int atkC;							// 명중
        public int dodgeC;						// 회피
        public int defPW;							// 방어도
        public int atkSPD;						// 공속
        public int movSPD;						// 이속
        public int criC;							// 크확률%
        public int minCriD;						// 최소 데미지%
        public int maxCriD;						// 최대 데미지%
        public int ccres;							// 상태저항%
        public int skillprimary;					// 스킬주
        public int skillprimary2;					// 스킬주2
        public int skillsecondary;				// 스킬보
        public int skillsecondaryChance;			// 스킬 확률%
        public int skillpower; 					// 스킬위력
        public string resname;						// 잡몬 여부는 이것으로 체크함
        public int nAutoSkill;						// 자동전투 스킬 설정
        public int helperUsingTimes;				// helper이 사용가능한 횟수. 0이면 사용 불가, -1이면 무한사용 가능이다
        public int skillcool;						// 궁극기해소 스킬 쿨타임
        public int summontime;					// 소환 유지시간
        /// <summary>
        /// CopyFrom copies both passive skill ids, but Add leaves them unchanged, so adding bonus
        /// sets never changes which passive skills a unit has.
        /// </summary>
        public int PassiveSkillID;                  // first passive skill
        public int PassiveSkillID2;                  // Second passive Skill
        public int resFD;
        public int resID;
        public int resPD;
        public int resED;
        public int resWD;
        public int resAll;
        public int resMelee;
        public int resRanged;

        public int addSkill2sec;
        public int ignoreEnArmor;
        public int decSkillCool;
        public int decSkillCool2;
        public int nAutoGameSpeed;

        public int nHPFullResurrect;
        public int nKillEmAll;

        // 힐량 증가
        public int addHealingRate;
        
        // heroType 특화딜
        public int addDmgToHumanHero;
        public int addDmgToFurryHero;
        public int addDmgToDevilHero;
        public int addDmgToSpiritHero;

        // 딜 로스된 유닛용
        public int 	addSupportDmg;

        // Debuff 저항 확률
        public int silenceReg;
        public int confusionReg;
        public int stunReg;
        public int lapidifyReg;
        public int fearReg;
        public int curseReg;
        public int frostReg;
        public int moveSpeedDownReg;
        public int atkSpeedDownReg;
        public int atkDownReg;
        public int defDownReg;

        public int					secChance;					//<! 세컨 스킬 발동 확률(포인트가 아닌 소숫점의 %)
        public int					secPW;						//<! 세컨 스킬 위력(포인트가 아닌 소숫점의 %)
        public int					spPW;						//<! 궁극기 스킬 위력(포인트가 아닌 소숫점의 %)

        // HeroAttackType couldn't override;
        public HeroAttackType						atkType = HeroAttackType.melee;					// 근거리/원거리
        // HeroCombatRoleType couldn't override;
        public HeroCombatRoleType					heroType = HeroCombatRoleType.atk;				// atk/def/spt/
        /// <summary>
        /// CopyFrom copies race, but Add does not combine it. The atkType and heroType fields above
        /// are touched by neither, so a new object keeps melee and atk until they are set directly.
        /// </summary>
        public RaceType						race;

        public int addSkill2secRate;
        /// <summary>
        /// A float carried by both CopyFrom and Add. Add sums it like the integers, for example
        /// 0.5f plus 0.25f gives 0.75f.
        /// </summary>
        public float curHpPersent; ///  효과를 위해 만들었다.
        #region -- 확장 능력치 (현재는 장비에서만 특수옵션으로 땃만듬) --
        /// <summary>
        /// CopyFrom copies each field in this region and Add sums each one, criCB included.
        /// </summary>
        public int n1;
        public int n2;
        public int n3;
        public int n4;
        public int n5;
        public int n6;
        public int n7;
        public int a1;
        public int a2;
        public int a3;
        public int a4;
        public int a5;
        public int a6;
        public int c1;
        public int c2;
        public int c3;
        public int c4;
        public int c5;
        public int c6;
        public int s1;
        public int s2;
        public int s3;
        public int g1;
        public int g2;
        public int g3;
        public int criCB;
        #endregion

        /// <summary>
        /// Overwrites the listed stats with values from right; right must not be null. Every field
        /// left out here keeps its current value (see the note on idx), so use Clone when a copy of
        /// every field is needed.
        /// </summary>
        public void CopyFrom(CombatUnitAbilities right)
        {
            maxHp = right.maxHp;
            atkPW = right.atkPW;
            atkC = right.atkC;
            dodgeC = right.dodgeC;
            defPW = right.defPW;
            atkSPD = right.atkSPD;
            movSPD = right.movSPD;
            criC = right.criC;
            minCriD = right.minCriD;
            maxCriD = right.maxCriD;
            ccres = right.ccres;
            skillsecondaryChance = right.skillsecondaryChance;
            skillpower = right.skillpower;
            nAutoSkill = right.nAutoSkill;
            helperUsingTimes = right.helperUsingTimes;
            skillcool = right.skillcool;
            summontime = right.summontime;
            resFD = right.resFD;
            resID = right.resID;
            resPD = right.resPD;
            resED = right.resED;
            resWD = right.resWD;
            resAll = right.resAll;
            resMelee = right.resMelee;
            resRanged = right.resRanged;
            addSkill2sec = right.addSkill2sec;
            ignoreEnArmor = right.ignoreEnArmor;
            decSkillCool = right.decSkillCool;
            decSkillCool2 = right.decSkillCool2;
            nHPFullResurrect = right.nHPFullResurrect;
            nKillEmAll = right.nKillEmAll;
            addHealingRate = right.addHealingRate;
            addDmgToHumanHero = right.addDmgToHumanHero;
            addDmgToFurryHero = right.addDmgToFurryHero;
            addDmgToDevilHero = right.addDmgToDevilHero;
            addDmgToSpiritHero = right.addDmgToSpiritHero;
            addSupportDmg = right.addSupportDmg;
            confusionReg = right.confusionReg;
            stunReg = right.stunReg;
            lapidifyReg = right.lapidifyReg;
            fearReg = right.fearReg;
            curseReg = right.curseReg;
            frostReg = right.frostReg;
            moveSpeedDownReg = right.moveSpeedDownReg;
            atkSpeedDownReg = right.atkSpeedDownReg;
            atkDownReg = right.atkDownReg;
            defDownReg = right.defDownReg;
            silenceReg = right.silenceReg;
            secChance = right.secChance;
            secPW = right.secPW;
            spPW = right.spPW;
            race = right.race;
            addSkill2secRate = right.addSkill2secRate;
            curHpPersent = right.curHpPersent;

            n1 = right.n1;
            n2 = right.n2;
            n3 = right.n3;
            n4 = right.n4;
            n5 = right.n5;
            n6 = right.n6;
            n7 = right.n7;
            a1 = right.a1;
            a2 = right.a2;
            a3 = right.a3;
            a4 = right.a4;
            a5 = right.a5;
            a6 = right.a6;
            c1 = right.c1;
            c2 = right.c2;
            c3 = right.c3;
            c4 = right.c4;
            c5 = right.c5;
            c6 = right.c6;
            s1 = right.s1;
            s2 = right.s2;
            s3 = right.s3;
            g1 = right.g1;
            g2 = right.g2;
            g3 = right.g3;
            criCB = right.criCB;

            PassiveSkillID = right.PassiveSkillID;
            PassiveSkillID2 = right.PassiveSkillID2;
        }
        /// <summary>
        /// Sums right into this object field by field, with no bounds check. Example: atkPW 80 plus
        /// 20 gives 100, and resAll 5 plus 3 gives 8. Calling it twice with the same right adds
        /// that set twice.
        /// </summary>
        public void Add(CombatUnitAbilities right)
        {
            maxHp += right.maxHp;
            atkPW += right.atkPW;
            atkC += right.atkC;
            dodgeC += right.dodgeC;
            defPW += right.defPW;
            atkSPD += right.atkSPD;
            movSPD += right.movSPD;
            criC += right.criC;
            minCriD += right.minCriD;
            maxCriD += right.maxCriD;
            ccres += right.ccres;
            skillsecondaryChance += right.skillsecondaryChance;
            skillpower += right.skillpower;
            nAutoSkill += right.nAutoSkill;
            helperUsingTimes += right.helperUsingTimes;
            skillcool += right.skillcool;
            summontime += right.summontime;
            resFD += right.resFD;
            resID += right.resID;
            resPD += right.resPD;
            resED += right.resED;
            resWD += right.resWD;
            resAll += right.resAll;
            resMelee += right.resMelee;
            resRanged += right.resRanged;
            addSkill2sec += right.addSkill2sec;
            ignoreEnArmor += right.ignoreEnArmor;
            decSkillCool += right.decSkillCool;
            decSkillCool2 += right.decSkillCool2;
            nHPFullResurrect += right.nHPFullResurrect;
            nKillEmAll += right.nKillEmAll;
            addHealingRate += right.addHealingRate;
            addDmgToHumanHero += right.addDmgToHumanHero;
            addDmgToFurryHero += right.addDmgToFurryHero;
            addDmgToDevilHero += right.addDmgToDevilHero;
            addDmgToSpiritHero += right.addDmgToSpiritHero;
            addSupportDmg += right.addSupportDmg;
            confusionReg += right.confusionReg;
            stunReg += right.stunReg;
            lapidifyReg += right.lapidifyReg;
            fearReg += right.fearReg;
            curseReg += right.curseReg;
            frostReg += right.frostReg;
            moveSpeedDownReg += right.moveSpeedDownReg;
            atkSpeedDownReg += right.atkSpeedDownReg;
            atkDownReg += right.atkDownReg;
            defDownReg += right.defDownReg;
            silenceReg += right.silenceReg;
            secChance += right.secChance;
            secPW += right.secPW;
            spPW += right.spPW;
            addSkill2secRate += right.addSkill2secRate;
            curHpPersent += right.curHpPersent;

            n1 += right.n1;
            n2 += right.n2;
            n3 += right.n3;
            n4 += right.n4;
            n5 += right.n5;
            n6 += right.n6;
            n7 += right.n7;
            a1 += right.a1;
            a2 += right.a2;
            a3 += right.a3;
            a4 += right.a4;
            a5 += right.a5;
            a6 += right.a6;
            c1 += right.c1;
            c2 += right.c2;
            c3 += right.c3;
            c4 += right.c4;
            c5 += right.c5;
            c6 += right.c6;
            s1 += right.s1;
            s2 += right.s2;
            s3 += right.s3;
            g1 += right.g1;
            g2 += right.g2;
            g3 += right.g3;
            criCB += right.criCB;
        }
        /// <summary>
        /// MemberwiseClone gives a new object of the same runtime type with every field copied,
        /// including those CopyFrom skips. Reference fields such as resname point to the same
        /// objects; strings cannot be changed. Callers cast the returned object.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
    
    /// <summary>
    /// The first three rates are float and the rest are int. CopyFrom and Add each cover all twelve
    /// fields, so a sum is complete. Example: sprtAtkRate 10 plus 5 gives 15.
    /// </summary>
    public class CombatUnitAbilityMods
    {
        public float maxHPRate;
        public float atkPWRate;
        public float defPWRate;
        public int allPWRate;
        public int minCriDRate;
        public int maxCriDRate;
        public int sprtAtkRate;
        public int sprtDefRate;
        public int sprtHPRate;
        public int sprtAllRate;
        public int criCRate;
        public int SkillPowIncRate;

        public void CopyFrom(CombatUnitAbilityMods right)
        {
            maxHPRate = right.maxHPRate;
            atkPWRate = right.atkPWRate;
            defPWRate = right.defPWRate;
            minCriDRate = right.minCriDRate;
            maxCriDRate = right.maxCriDRate;
            allPWRate = right.allPWRate;
            sprtAtkRate = right.sprtAtkRate;
            sprtDefRate = right.sprtDefRate;
            sprtHPRate = right.sprtHPRate;
            sprtAllRate = right.sprtAllRate;
            criCRate = right.criCRate;
            SkillPowIncRate = right.SkillPowIncRate;
        }
        public void Add(CombatUnitAbilityMods right)
        {
            maxHPRate += right.maxHPRate;
            atkPWRate += right.atkPWRate;
            defPWRate += right.defPWRate;
            minCriDRate += right.minCriDRate;
            maxCriDRate += right.maxCriDRate;
            allPWRate += right.allPWRate;
            sprtAtkRate += right.sprtAtkRate;
            sprtDefRate += right.sprtDefRate;
            sprtHPRate += right.sprtHPRate;
            sprtAllRate += right.sprtAllRate;
            criCRate += right.criCRate;
            SkillPowIncRate += right.SkillPowIncRate;
        }
    }

    ////////////////////////////////////////////////////////////////////////////
    /// 아이템
    public class ItemArticle
    {
        public Int64 manidx;							// 유니크 인덱스

        public int idx;									// 아이템 번호
        public int cnt;									// 아이템 개수

        /// <summary>
        /// Transfer form of ItemArticle. The constructor fills m, i and c from manidx, idx and cnt,
        /// and Get reverses this into a new ItemArticle.
        /// </summary>
        public class Packet
        {
            public Int64 m;							// 유니크 인덱스
            public int i;							// 아이템 번호
            public int c;							// 아이템 개수
            public Packet() { }
            public Packet(ItemArticle src) 
            {
                m = src.manidx;
                i = src.idx;
                c = src.cnt;
            }
            /// <summary>
            /// Each call builds a new object. Example: a packet with m=5, i=1001 and c=3 gives
            /// manidx 5, idx 1001 and cnt 3, matching the source it was made from.
            /// </summary>
            public ItemArticle Get()
            {
                ItemArticle right = new ItemArticle()
                {
                    manidx = m,
                    idx = i,
                    cnt = c
                };
                return right;
            }
        }
    }

    ////////////////////////////////////////////////////////////////////////////
    /// 장비
    public class EquipItemContext
    {
        // ItemArticle
        public Int64 manidx;							    // 유니크 인덱스
        public int idx;										// 아이템 번호
        public int slot;										// 소지자 정보			//SC_EQUIP_IN_NONE SC_EQUIP_IN_BAG SC_EQUIP_IN_HERO1~3, 2014 06 17,
        public Int16 tlock;								    // 고급템잠금 정보

        /// <summary>
        /// Starts as an empty list, not null. CopyFrom and Packet walk it without a null check.
        /// </summary>
        public List<JewelSlotContext> slots = new List<JewelSlotContext>();			// 보석 슬롧 정보

        /// <summary>
        /// An equipment slot read as a number is the equipped item's number (idx), 0 for an empty
        /// slot, as screens that keep a hero's weapon, armour and accessory as numbers read it
        /// (wpn != 0, FindAbility(wpn)).
        /// </summary>
        public static implicit operator int(EquipItemContext item)
        {
            // A null reference also reads as 0, so the conversion does not throw. An item whose
            // idx is 0 reads the same as no item.
            return item != null ? item.idx : 0;
        }

        /// <summary>
        /// Copies the scalar fields, then rebuilds slots with a new JewelSlotContext per entry, so
        /// later changes to either object's slots do not reach the other. right and right.slots
        /// must not be null.
        /// </summary>
        public void CopyFrom(EquipItemContext right)
        {
            manidx = right.manidx;								// 유니크 인덱스
            idx = right.idx;										// 아이템 번호
            slot = right.slot;									// 소지자 정보
            tlock = right.tlock;
            // Without clearing, slots already held would stay in front of the copied ones and the
            // count would grow on each copy.
            slots.Clear();
            for (int i = 0; i < right.slots.Count; ++i)
            {
                JewelSlotContext right_slot = right.slots[i];
                JewelSlotContext new_slot = new JewelSlotContext();
                new_slot.CopyFrom(right_slot);
                slots.Add(new_slot);
            }

        }

        /// <summary>
        /// Transfer form of EquipItemContext with short field names. The constructor copies each
        /// jewel slot into sl, so the packet and its source share no slot objects.
        /// </summary>
        public class Packet
        {
            public Int64 m;							// 유니크 인덱스
            public int i;							// 아이템 번호
            public int s;							// 소지자 정보			//SC_EQUIP_IN_NONE SC_EQUIP_IN_BAG SC_EQUIP_IN_HERO1~3, 2014 06 17,
            public Int16 t;							// 고급템잠금 정보
            public List<JewelSlotContext> sl = new List<JewelSlotContext>();			//<! 보석 슬롧 정보
            public Packet() { }
            public Packet(EquipItemContext src)
            {
                m = src.manidx;								// 유니크 인덱스
                i = src.idx;										// 아이템 번호
                s = src.slot;									// 소지자 정보
                t = src.tlock;
                sl.Clear();
                for (int n = 0; n < src.slots.Count; ++n)
                {
                    JewelSlotContext slot_right = src.slots[n];
                    JewelSlotContext new_slot = new JewelSlotContext();
                    new_slot.CopyFrom(slot_right);
                    sl.Add(new_slot);
                }
            }
            /// <summary>
            /// Builds a new context and copies each sl entry, so repeated calls return separate
            /// objects with separate slot lists.
            /// </summary>
            public EquipItemContext Get()
            {
                EquipItemContext right = new EquipItemContext();

                right.manidx = m;								// 유니크 인덱스
                right.idx = i;										// 아이템 번호
                right.slot = s;									// 소지자 정보
                right.tlock = t;

                for (int n = 0; n < sl.Count; ++n)
                {
                    JewelSlotContext slot_right = sl[n];
                    JewelSlotContext new_slot = new JewelSlotContext();
                    new_slot.CopyFrom(slot_right);
                    right.slots.Add(new_slot);
                }


                return right;
            }
        }
    }

    public class JewelSlotContext
    {
        public int no;												// 인덱스
        public ServerCommon.Jewels.JewelPrime jp;												// 보석정보
        /// <summary>
        /// Keeps a null jp as null. Otherwise it makes a fresh JewelPrime filled by its own
        /// CopyFrom, so the two slots do not share the same JewelPrime instance.
        /// </summary>
        public void CopyFrom(JewelSlotContext right)
        {
            no = right.no;
            if (right.jp == null)
            {
                jp = null;
            }
            else
            {
                jp = new ServerCommon.Jewels.JewelPrime();
                jp.CopyFrom(right.jp);
            }
        }
    }

    // 일일접속보상
    public class DailyConnectRewardDesc
    {
        /// <summary>
        /// The daily, comeback and new-user reward classes have the same fields, and each reward
        /// list starts empty.
        /// </summary>
        public int cnt;
        public int csvidx;
        public string iconname;
        public List<RewardValueDesc> reward = new List<RewardValueDesc>();
    }

    // 컴백유져보상
    public class ComeBackUserRewardDesc
    {
        public int cnt;
        public int csvidx;
        public string iconname;
        public List<RewardValueDesc> reward = new List<RewardValueDesc>();
    }

    // 신규유져보상
    public class NewUserRewardDesc
    {
        public int cnt;
        public int csvidx;
        public string iconname;
        public List<RewardValueDesc> reward = new List<RewardValueDesc>();
    } 

    /// <summary>
    /// Holds a value, a rate and a remaining time; it has no methods.
    /// </summary>
    public class SkillImbueSaleBuffInfo
    {
        public int value;														// INC, DEC 값
        public int dcRate;														// 100분위
        public int remainTimes;												// sec 남음
    }	
}
