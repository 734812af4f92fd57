/*
 * Keeps the battle state of one unit in a serializable plain class: its table index, grade, level,
 * combat unit id and costume, the prefab objects, ability values, skill data, skill and summon
 * timers, and the lists of running buffs, troubles and heals. Fields start as zeros, nulls, fresh
 * objects and empty lists, and InitData brings the unit back to that state so the object can be
 * reused. SetMoData and the two SetRevisionAtk overloads each fill only their own fields.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hero, pet or supporter in a battle: its prefabs, stats, skills and the buffs, troubles
/// and heals running on it.
/// </summary>
[System.Serializable]
public class PlayersData
{
    public int Index;
    public int Grade;
    public int Level;
    public int cu_id;
    public long CostumeManidx;
    public bool IsSetOn;

    public GameObject PrefabData;
    public GameObject ResourceData;
    public GameObject CostumeData;

    public CombatUnitAbilities_InGame Datas = new CombatUnitAbilities_InGame();
    public CombatUnitFloatAbilities_InGame ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
    public CombatUnitFloatAbilities_InGame ObjectReverseData = new CombatUnitFloatAbilities_InGame();
    public Soccer.Inzaghi CurrentHP;

    public int RevisionAtk1;
    public int RevisionAtk2;
    public int RevisionAtk3;

    public SkillData PrimarySkillData = new SkillData();
    public SkillDataPrimary2 PrimarySkillData2 = new SkillDataPrimary2();
    public BuffData SecondarySkillData = new BuffData();
    public PassiveData PassiveSkillData = new PassiveData();
    public PassiveData PassiveSkillData2 = new PassiveData();
    public List<PassiveData> PassiveSkillList = new List<PassiveData>();
    public List<PetBuffData> PetBuffSkillData = new List<PetBuffData>();
    public List<AwakenPetSkillData> AwakenPetSkillDataList = new List<AwakenPetSkillData>();

    public bool IsSkillCoolTime;
    public float SkillCoolStartTime;
    public bool IsAwakenPrimary2SkillCoolTime;
    public float AwakenPrimary2SkillCoolStartTime;
    public bool IsSummonMode;
    public float SummonStartTime;

    /// <summary>
    /// Buffs and troubles share one element type and are told apart only by the list that holds
    /// them.
    /// </summary>
    public List<BuffObjectData> BuffDataList = new List<BuffObjectData>();
    public List<BuffObjectData> TroubleDataList = new List<BuffObjectData>();
    public List<HealObjectData> HealDataList = new List<HealObjectData>();
    public HealObjectData HealData13;

    public int TestAtkCount;

    /// <summary>
    /// Assigns new objects and lists instead of clearing the old ones, so a caller still holding a
    /// former list or ability object keeps its contents and no longer sees this unit's changes.
    /// </summary>
    public void InitData()
    {
        Index = 0;
        Grade = 0;
        Level = 0;
        cu_id = 0;
        CostumeManidx = 0;
        IsSetOn = false;
        PrefabData = null;
        ResourceData = null;
        CostumeData = null;
        Datas = new CombatUnitAbilities_InGame();
        ObjectAdapterData = new CombatUnitFloatAbilities_InGame();
        ObjectReverseData = new CombatUnitFloatAbilities_InGame();
        // CurrentHP is reset from the int literal 0, which relies on an implicit conversion to its
        // type.
        CurrentHP = 0;
        RevisionAtk1 = 0;
        RevisionAtk2 = 0;
        RevisionAtk3 = 0;
        PrimarySkillData = new SkillData();
        PrimarySkillData2 = new SkillDataPrimary2();
        SecondarySkillData = new BuffData();
        PassiveSkillData = new PassiveData();
        PassiveSkillData2 = new PassiveData();
        PassiveSkillList = new List<PassiveData>();
        PetBuffSkillData = new List<PetBuffData>();
        AwakenPetSkillDataList = new List<AwakenPetSkillData>();
        IsSkillCoolTime = false;
        SkillCoolStartTime = 0;
        IsAwakenPrimary2SkillCoolTime = false;
        AwakenPrimary2SkillCoolStartTime = 0;
        IsSummonMode = false;
        SummonStartTime = 0;
        BuffDataList = new List<BuffObjectData>();
        TroubleDataList = new List<BuffObjectData>();
        HealDataList = new List<HealObjectData>();
        HealData13 = null;
        TestAtkCount = 0;
    }

    /// <summary>
    /// A unit of a boss raid room is known by the room's combat unit id.
    /// </summary>
    public void SetMoData(int _cu_id, ServerCommon.RoomContents.BossRaid.UnitCategory _UnitCategory)
    {
        // Only the combat unit id is stored; every other field keeps its value.
        cu_id = _cu_id;
    }

    /// <summary>
    /// Both overloads write the same three fields, so the last call wins: a hero base with
    /// RevisionAtk1 12 followed by a pet base with 7 leaves 7.
    /// </summary>
    public void SetRevisionAtk(ServerCommon.DataTables.HeroBases _HeroBase)
    {
        RevisionAtk1 = _HeroBase.RevisionAtk1;
        RevisionAtk2 = _HeroBase.RevisionAtk2;
        RevisionAtk3 = _HeroBase.RevisionAtk3;
    }

    public void SetRevisionAtk(ServerCommon.DataTables.Pets.PetPrime _PetBase)
    {
        RevisionAtk1 = _PetBase.RevisionAtk1;
        RevisionAtk2 = _PetBase.RevisionAtk2;
        RevisionAtk3 = _PetBase.RevisionAtk3;
    }
}
