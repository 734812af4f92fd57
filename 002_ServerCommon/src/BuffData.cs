using System.Collections.Generic;

/// <summary>
/// A secondary skill's buff or trouble: BuffIndex is the skill, BuffType1 and BuffType2 are the
/// effects it puts on. Chance is a percent on a 0 to 100 scale.
/// </summary>
public class BuffData
{
    public BUFF_TYPE BuffIndex;
    public BUFF_TYPE BuffType1;
    public BUFF_TYPE BuffType2;
    public float BuffSkillChance;
    public float BuffSkillPower1;
    public float BuffSkillPower2;
    public float BuffSkillTime;
    public bool IsAwEquipOpt;
    public bool IsPetAwakenSkill;
    public AwakenPetSkillData AwakenPetSkilldata = new AwakenPetSkillData();

    /// <summary>
    /// Takes chance, time and both powers from the skill table. BuffIndex and the two types are
    /// set by the caller.
    /// </summary>
    public void SetSkillDesc(ServerCommon.DataTables.SkillDesc _SkillDesc)
    {
        BuffSkillChance = _SkillDesc.skillchance;
        BuffSkillTime = _SkillDesc.skilltime;
        BuffSkillPower1 = _SkillDesc.skillpower;
        BuffSkillPower2 = _SkillDesc.skillpower2;
    }

    public void ResetSecondaryData()
    {
        BuffIndex = BUFF_TYPE.NONE_TYPE;
        BuffType1 = BUFF_TYPE.NONE_TYPE;
        BuffType2 = BUFF_TYPE.NONE_TYPE;
        BuffSkillChance = 0;
        BuffSkillPower1 = 0;
        BuffSkillPower2 = 0;
        BuffSkillTime = 0;
        IsAwEquipOpt = false;
        IsPetAwakenSkill = false;
    }

    public void CopyFrom(BuffData right)
    {
        BuffIndex = right.BuffIndex;
        BuffType1 = right.BuffType1;
        BuffType2 = right.BuffType2;
        BuffSkillChance = right.BuffSkillChance;
        BuffSkillPower1 = right.BuffSkillPower1;
        BuffSkillPower2 = right.BuffSkillPower2;
        BuffSkillTime = right.BuffSkillTime;
        IsAwEquipOpt = right.IsAwEquipOpt;
        IsPetAwakenSkill = right.IsPetAwakenSkill;
        AwakenPetSkilldata.CopyFrom(right.AwakenPetSkilldata);
    }
}
