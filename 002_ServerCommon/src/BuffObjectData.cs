using System.Collections.Generic;

/// <summary>
/// One buff or trouble running on a unit: the effect objects shown for it, its source (uIdx and
/// CreatureType) and the start times its duration and ticks are measured from.
/// </summary>
public class BuffObjectData
{
    public int uIdx;
    public CREATURE_TYPE CreatureType;
    public BuffEffectData BuffObjectList;
    public BUFF_TYPE BuffIndex;
    public BUFF_TYPE BuffType1;
    public BUFF_TYPE BuffType2;
    public float BuffSkillChance;
    public float BuffSkillPower1;
    public float BuffSkillPower2;
    public float BuffSkillTime;
    public float BuffStartTime;
    public float BuffTicStartTime;
    public float BuffTicStartTime2;
    public bool IsAwEquipOpt;
    public bool IsPetAwakenSkill;
    public AwakenPetSkillData AwakenPetSkilldata = new AwakenPetSkillData();
}
