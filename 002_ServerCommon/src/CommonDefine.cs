/*
 * Holds battle skill data that is filled from data-table rows (SkillDesc, SkillThirdDesc) and then
 * copied, reset or read during combat. SkillDataPrimary2 keeps a battle-point gauge in CurrentBP
 * that only moves when optionidx is positive: it grows by fixed amounts per action, separately for
 * leader, supporter and PvP roles, and is read back as a raw value or a 0..1 style ratio.
 * SkillData is the reduced four-field form that GetSkillData produces. PassiveData stores table
 * values written as integers in tenths and converts them to floats through write-only setter
 * properties.
 */
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;

#region Battle SkillData

[System.Serializable]
[Obfuscation(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
public class SkillDataPrimary2
{
    public SKILL_TYPE SkillType;
    public int SkillChance;
    public int SkillMaxTime;
    public int SkillPowerPersent;
    public int optionidx;
    public int skilltime;
    public int skillpower;
    public int MaxBP;
    public int BPTime;
    public int AtkBP;
    public int SkillBP;
    public int ChargeBP;
    public int SupBPTime;
    public int SupAtkBP;
    public int SupSkillBP;
    public int SupChargeBP;
    public int ArenaBPTime;
    public int ArenaAtkBP;
    public int ArenaSkillBP;
    public int ArenaChargeBP;
    public int CurrentBP;

    /// <summary>
    /// Copies every configured field except CurrentBP, so the target keeps whatever gauge value it
    /// had already accumulated.
    /// </summary>
    public void CopyFrom(SkillDataPrimary2 right)
    {
        SkillType = right.SkillType;
        SkillChance = right.SkillChance;
        SkillMaxTime = right.SkillMaxTime;
        SkillPowerPersent = right.SkillPowerPersent;

        optionidx = right.optionidx;
        skilltime = right.skilltime;
        skillpower = right.skillpower;
        MaxBP = right.MaxBP;
        BPTime = right.BPTime;
        AtkBP = right.AtkBP;
        SkillBP = right.SkillBP;
        ChargeBP = right.ChargeBP;
        SupBPTime = right.SupBPTime;
        SupAtkBP = right.SupAtkBP;
        SupSkillBP = right.SupSkillBP;
        SupChargeBP = right.SupChargeBP;
        ArenaBPTime = right.ArenaBPTime;
        ArenaAtkBP = right.ArenaAtkBP;
        ArenaSkillBP = right.ArenaSkillBP;
        ArenaChargeBP = right.ArenaChargeBP;
    }

    /// <summary>
    /// Builds a fresh SkillData from the four base fields; the BP settings and the gauge are not
    /// carried over.
    /// </summary>
    public SkillData GetSkillData()
    {
        SkillData tmpData = new SkillData();
        tmpData.SkillChance = this.SkillChance;
        tmpData.SkillMaxTime = this.SkillMaxTime;
        tmpData.SkillPowerPersent = this.SkillPowerPersent;
        tmpData.SkillType = this.SkillType;
        return tmpData;
    }

    /// <summary>
    /// The chained assignments keep SkillMaxTime equal to skilltime and SkillPowerPersent equal to
    /// skillpower. SkillType and SkillChance are left unchanged, so they must be set separately.
    /// </summary>
    public void SetSkillDesc(ServerCommon.DataTables.SkillDesc _SkillDesc)
    {
        optionidx = _SkillDesc.optionidx;
        SkillMaxTime = skilltime = _SkillDesc.skilltime;
        SkillPowerPersent = skillpower = _SkillDesc.skillpower;
        MaxBP = _SkillDesc.MaxBP;
        BPTime = _SkillDesc.BPTime;
        AtkBP = _SkillDesc.AtkBP;
        SkillBP = _SkillDesc.SkillBP;
        ChargeBP = _SkillDesc.ChargeBP;
        SupBPTime = _SkillDesc.SupBPTime;
        SupAtkBP = _SkillDesc.SupAtkBP;
        SupSkillBP = _SkillDesc.SupSkillBP;
        SupChargeBP = _SkillDesc.SupChargeBP;
        ArenaBPTime = _SkillDesc.ArenaBPTime;
        ArenaAtkBP = _SkillDesc.ArenaAtkBP;
        ArenaSkillBP = _SkillDesc.ArenaSkillBP;
        ArenaChargeBP = _SkillDesc.ArenaChargeBP;
    }

    public void ResetPrimarySkillData2()
    {
        SkillType = SKILL_TYPE.NONE_TYPE;
        SkillChance = 0;
        SkillMaxTime = 0;
        SkillPowerPersent = 0;
        optionidx = 0;
        skilltime = 0;
        skillpower = 0;
        MaxBP = 0;
        BPTime = 0;
        AtkBP = 0;
        SkillBP = 0;
        ChargeBP = 0;
        SupBPTime = 0;
        SupAtkBP = 0;
        SupSkillBP = 0;
        SupChargeBP = 0;
        ArenaBPTime = 0;
        ArenaAtkBP = 0;
        ArenaSkillBP = 0;
        ArenaChargeBP = 0;
    }

    /// <summary>
    /// An optionidx of zero or less disables the whole gauge, and this method then does nothing.
    /// Once CurrentBP has reached MaxBP it is pinned to MaxBP and the argument is ignored.
    /// </summary>
    public void SetSuperAwakenBattlePoint(int point)
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP = point;
        }
    }

    public void ResetSuperAwakenBattlePoint()
    {
        if (0 < optionidx)
            CurrentBP = 0;
    }

    /// <summary>
    /// All the Add* methods share one pattern and differ only in which per-action amount they add.
    /// For example, with MaxBP 100, AtkBP 15 and CurrentBP 40, a call gives 55; at CurrentBP 100
    /// the call leaves it at 100.
    /// </summary>
    public void AddLeaderAtkBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += AtkBP;
        }
    }

    public void AddLeaderSkillBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += SkillBP;
        }
    }

    public void AddLeaderChargeBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += ChargeBP;
        }
    }

    /// <summary>
    /// Supporter variants draw on the Sup* amounts instead of the leader amounts.
    /// </summary>
    public void AddSupporterAtkBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += SupAtkBP;
        }
    }

    public void AddSupporterChargeBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += SupChargeBP;
        }
    }

    public void AddSupporterSkillBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += SupSkillBP;
        }
    }

    /// <summary>
    /// PvP variants draw on the Arena* amounts.
    /// </summary>
    public void AddPvPAtkBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += ArenaAtkBP;
        }
    }

    public void AddPvPChargeBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += ArenaChargeBP;
        }
    }

    public void AddPvPSkillBattlePoint()
    {
        if (0 < optionidx)
        {
            if (CurrentBP >= MaxBP)
                CurrentBP = MaxBP;
            else
                CurrentBP += ArenaSkillBP;
        }
    }

    /// <summary>
    /// Returns 0 when either value is zero, which also avoids dividing by a zero MaxBP. For
    /// example, CurrentBP 30 and MaxBP 120 give 0.25.
    /// </summary>
    public float GetBPScale()
    {
        if (CurrentBP == 0 || MaxBP == 0)
        {
            return 0;
        }

        float fScale = (float)CurrentBP / (float)MaxBP;

        return fScale;
    }

    /// <summary>
    /// A return of -1 means the gauge is disabled (optionidx not positive). This lets a caller tell
    /// that case apart from an enabled but empty gauge, which returns 0.
    /// </summary>
    public int GetSuperAwakenBattlePoint()
    {
        if (0 < optionidx)
            return CurrentBP;
        return -1;
    }
}

[System.Serializable]
[Obfuscation(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
public class SkillData
{
    public SKILL_TYPE SkillType;
    public int SkillMaxTime;
    public int SkillPowerPersent;
    public int SkillChance;

    /// <summary>
    /// Unlike SkillDataPrimary2.SetSkillDesc, this method takes SkillChance from the row's
    /// skillchance. SkillType is still left unchanged.
    /// </summary>
    public void SetSkillDesc(ServerCommon.DataTables.SkillDesc _SkillDesc)
    {
        SkillChance = _SkillDesc.skillchance;
        SkillMaxTime = _SkillDesc.skilltime;
        SkillPowerPersent = _SkillDesc.skillpower;
    }

    public void ResetPrimarySkillData()
    {
        SkillType = SKILL_TYPE.NONE_TYPE;
        SkillChance = 0;
        SkillMaxTime = 0;
        SkillPowerPersent = 0;
    }

    public void CopyFrom(SkillData right)
    {
        SkillType = right.SkillType;
        SkillChance = right.SkillChance;
        SkillMaxTime = right.SkillMaxTime;
        SkillPowerPersent = right.SkillPowerPersent;
    }
}

public class PetBuffData
{
    public BUFF_TYPE BuffIndex;
    public float BuffSkillChance;
    public float BuffSkillPower;
    public float BuffSkillTime;
    public float BuffSkillEtcValue;

    public void CopyFrom(PetBuffData right)
    {
        BuffIndex = right.BuffIndex;
        BuffSkillChance = right.BuffSkillChance;
        BuffSkillPower = right.BuffSkillPower;
        BuffSkillTime = right.BuffSkillTime;
        BuffSkillEtcValue = right.BuffSkillEtcValue;
    }
}

[Obfuscation(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
public class BuffEffectData
{
    /// <summary>
    /// Both fields have defaults, so a new instance starts with an empty effect list and the fully
    /// transparent Color.clear.
    /// </summary>
    public List<GameObject>         BuffEffectList = new List<GameObject>();
    public Color                    BuffColor = Color.clear;
}

public class PassiveData
{
    /// <summary>
    /// The list is not created here. Until a caller assigns it, the list stays null, and Init skips
    /// clearing it.
    /// </summary>
    public List<GameObject> PassiveEffectObjectList;
    public float PassiveStartTime;
    public bool IsPassiveActive;
    public bool IsOnceActive;
    /// <summary>
    /// This is runtime state: neither Init nor CopyFrom resets or copies it.
    /// </summary>
    public float fShieldHP;     //보호막 HP

    public AWAKENING_SKILL_TYPE PassiveType;

    public int SkillChance;
    public int SkillTime;
    public AWAKENING_STAT_OPTION OptionIdx;
    public float SkillPower;       //int 
    public AWAKENING_STAT_OPTION OptionIdx2;
    public float SkillPower2;     //int
    public AWAKENING_STAT_OPTION ReductionIdx;
    public float ReductionrRte;   //float 
    public float StandardHp;   //float
    public int StandardTime;
    public float RateMax;   //float

    /// <summary>
    /// These write-only setters take a table integer in tenths and store its float value. Writing
    /// 25 through SkillPowerC stores 2.5 in SkillPower.
    /// </summary>
    public int SkillPowerC{set{SkillPower                 = IntToFloat(value);}}
    public int SkillPower2C{set{SkillPower2               = IntToFloat(value);}}
    public int ReductionrRteC{set{ReductionrRte           = IntToFloat(value);}}
    public int StandardHpC{set{StandardHp                 = IntToFloat(value);}}
    public int RateMaxC{set{RateMax                       = IntToFloat(value);}}

    /// <summary>
    /// Clears the existing effect list in place rather than replacing it, so any other holder of
    /// the same list also sees it emptied. The zero values go through the C setters, which yields
    /// 0.0.
    /// </summary>
    public void Init()
    {
        if (null != PassiveEffectObjectList)
            PassiveEffectObjectList.Clear();
        PassiveStartTime = 0;
        IsPassiveActive = false;
        IsOnceActive = false;

        PassiveType = AWAKENING_SKILL_TYPE.NONE_TYPE;
        SkillChance = 0;
        SkillTime = 0;
        OptionIdx = AWAKENING_STAT_OPTION.NONE;
        SkillPowerC = 0;
        OptionIdx2 = AWAKENING_STAT_OPTION.NONE;
        SkillPower2C = 0;
        ReductionIdx = AWAKENING_STAT_OPTION.NONE;
        ReductionrRteC = 0;
        StandardHpC = 0;
        StandardTime = 0;
        RateMaxC = 0;
    }

    /// <summary>
    /// Copies only the table-derived fields. The effect list, PassiveStartTime, the active flags
    /// and fShieldHP stay as they are on the target.
    /// </summary>
    public void CopyFrom(PassiveData right)
    {
        PassiveType = right.PassiveType;
        SkillChance = right.SkillChance;
        SkillTime = right.SkillTime;
        OptionIdx = right.OptionIdx;
        SkillPower = right.SkillPower;
        OptionIdx2 = right.OptionIdx2;
        SkillPower2 = right.SkillPower2;
        ReductionIdx = right.ReductionIdx;
        ReductionrRte = right.ReductionrRte;
        StandardHp = right.StandardHp;
        StandardTime = right.StandardTime;
        RateMax = right.RateMax;
    }

    public void SetSkillThirdDesc(ServerCommon.DataTables.SkillThirdDesc _SkillThirdDesc)
    {
        // Adding the table integer to a zero-valued enum converts the raw index into the enum
        // type. The value is not checked against the defined members.
        PassiveType = (AWAKENING_SKILL_TYPE)0 + _SkillThirdDesc.uidx;
        SkillChance = _SkillThirdDesc.SkillChance;
        SkillTime = _SkillThirdDesc.SkillTime;
        OptionIdx = (AWAKENING_STAT_OPTION)0 + _SkillThirdDesc.OptionIdx;
        // The raw tenths values from the table pass through the C setters, so every float field
        // here ends up divided by ten.
        SkillPowerC = _SkillThirdDesc.SkillPower;
        OptionIdx2 = (AWAKENING_STAT_OPTION)0 + _SkillThirdDesc.OptionIdx2;
        SkillPower2C = _SkillThirdDesc.SkillPower2;
        ReductionIdx = (AWAKENING_STAT_OPTION)0 + _SkillThirdDesc.ReductionIdx;
        ReductionrRteC = _SkillThirdDesc.ReductionrRte;
        StandardHpC = _SkillThirdDesc.StandardHp;
        StandardTime = _SkillThirdDesc.StandardTime;
        RateMaxC = _SkillThirdDesc.RateMax;
    }

    /// <summary>
    /// Integer division supplies the whole part, and the remainder supplies one decimal digit. For
    /// example, 123 becomes 12 + 0.3 = 12.3. For negative input both parts keep the sign, so -25
    /// becomes -2 + -0.5 = -2.5.
    /// </summary>
    float IntToFloat(int oriValue)
    {
        return oriValue / 10 + 0.1f*(oriValue % 10);
    }
}
#endregion Battle SkillData
