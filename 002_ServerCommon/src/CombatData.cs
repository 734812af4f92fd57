/*
 * Packs one attack for its target. SetAttackData fills the packet in one call: ids and kinds from
 * its arguments, the worked-out attack and critical values as passed, the other stats from the
 * attacker's in-game abilities, and the skill and pet buff data through their CopyFrom methods.
 * The three skill objects are refilled in place, and the two pet lists are rebuilt with new
 * entries. AwOptData is the one value shared with the attacker, since the list itself is assigned.
 */
using System.Collections.Generic;

/// <summary>
/// What one attack carries to its target: who made it, the attacker's stats as they were when it
/// was made, and copies of the attacker's skills, so that changes made while it hits do not reach
/// the attacker.
/// </summary>
public class CombatData
{
    public int Idx;
    public ATTACK_KIND AttackKind;
    public CREATURE_TYPE CreatureType;
    public SYNASTRY_KIND SynastryType;
    public COLLISION_AFTER_SPECIAL_SKILL CollisionAfterSpecialSkillType;
    public int AttackNum;

    public int atkPW;
    public int criC;
    public int minCriD;
    public int maxCriD;
    public int ignoreEnArmor;
    public int RevisionAtk1;
    public int RevisionAtk2;
    public int RevisionAtk3;

    public ServerCommon.HeroAttackType atkType;
    public int skillpower;
    public int criCB;
    public int a1;
    public int a5;
    public int a6;
    public int c1;
    public int c2;
    public int c5;
    public int g2;
    public int addDmgToHumanHero;
    public int addDmgToFurryHero;
    public int addDmgToDevilHero;
    public int addDmgToSpiritHero;
    public int addSupportDmg;
    public List<AwakenEquipData> AwOptData;
    /// <summary>
    /// SetAttackData never sets this, so it keeps whatever value it held before the call.
    /// </summary>
    public ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryDealtDamage MoTryDealtDamage;

    /// <summary>
    /// These three objects are made once for each CombatData and refilled in place by
    /// SetAttackData, so a reused CombatData keeps the same instances.
    /// </summary>
    public SkillData PrimarySkillData = new SkillData();
    public SkillDataPrimary2 PrimarySkillData2 = new SkillDataPrimary2();
    public BuffData SecondSkillData = new BuffData();
    public List<AwakenPetSkillData> AwakenPetSkillDataList = new List<AwakenPetSkillData>();
    public List<PetBuffData> PetBuffSkillData = new List<PetBuffData>();

    /// <summary>
    /// The attack, defence and critical values come in already worked out by the attacker; the
    /// other stats are read from _Datas. Skills and buff lists are copied.
    /// </summary>
    public void SetAttackData(int _Idx, ATTACK_KIND _AttackKind, CREATURE_TYPE _CreatureType, SYNASTRY_HERO _SynastryHero,
        SYNASTRY_KIND _SynastryKind, COLLISION_AFTER_SPECIAL_SKILL _CollisionAfterSpecialSkill,
        int _AtkPower, int _DefPower, int _CriticalPercent, int _MinCriD, int _MaxCriD, int _CCResPercent,
        int _ResAllPercent, int _IgnoreEnArmor, int _AdditionalSpMp, int _RevisionAtk1, int _RevisionAtk2,
        int _RevisionAtk3, int _AttackNum, CombatUnitAbilities_InGame _Datas, SkillData _PrimarySkillData,
        SkillDataPrimary2 _PrimarySkillData2, BuffData _SecondSkillData, PassiveData _PassiveSkillData,
        PassiveData _PassiveSkillData2, List<AwakenPetSkillData> _AwakenPetSkillDataList, List<PetBuffData> _PetBuffSkillData)
    {
        Idx = _Idx;
        AttackKind = _AttackKind;
        CreatureType = _CreatureType;
        SynastryType = _SynastryKind;
        CollisionAfterSpecialSkillType = _CollisionAfterSpecialSkill;
        AttackNum = _AttackNum;

        atkPW = _AtkPower;
        criC = _CriticalPercent;
        minCriD = _MinCriD;
        maxCriD = _MaxCriD;
        ignoreEnArmor = _IgnoreEnArmor;
        RevisionAtk1 = _RevisionAtk1;
        RevisionAtk2 = _RevisionAtk2;
        RevisionAtk3 = _RevisionAtk3;

        atkType = _Datas.atkType;
        skillpower = _Datas.skillpower;
        criCB = _Datas.criCB;
        a1 = _Datas.a1;
        a5 = _Datas.a5;
        a6 = _Datas.a6;
        c1 = _Datas.c1;
        c2 = _Datas.c2;
        c5 = _Datas.c5;
        g2 = _Datas.g2;
        addDmgToHumanHero = _Datas.addDmgToHumanHero;
        addDmgToFurryHero = _Datas.addDmgToFurryHero;
        addDmgToDevilHero = _Datas.addDmgToDevilHero;
        addDmgToSpiritHero = _Datas.addDmgToSpiritHero;
        addSupportDmg = _Datas.addSupportDmg;
        // The list is assigned, not copied, so changes to it show in both this packet and _Datas.
        AwOptData = _Datas.AwOptData;

        PrimarySkillData.CopyFrom(_PrimarySkillData);
        PrimarySkillData2.CopyFrom(_PrimarySkillData2);
        // BuffData.CopyFrom overwrites each of its fields and refills its own AwakenPetSkilldata,
        // so nothing of an earlier attack's second skill is left.
        SecondSkillData.CopyFrom(_SecondSkillData);

        // A new list is made on each call, so whoever held the old list keeps it unchanged; both
        // source lists must be non-null, since their Count is read, and an empty source gives an
        // empty list.
        AwakenPetSkillDataList = new List<AwakenPetSkillData>();
        for (int i = 0; i < _AwakenPetSkillDataList.Count; i++)
        {
            // Each entry is a new object filled by CopyFrom, so entry i of the copy matches entry
            // i of the source; for example, a source of two gives two new entries in the same
            // order.
            AwakenPetSkillDataList.Add(new AwakenPetSkillData());
            AwakenPetSkillDataList[i].CopyFrom(_AwakenPetSkillDataList[i]);
        }
        PetBuffSkillData = new List<PetBuffData>();
        for (int i = 0; i < _PetBuffSkillData.Count; i++)
        {
            PetBuffSkillData.Add(new PetBuffData());
            PetBuffSkillData[i].CopyFrom(_PetBuffSkillData[i]);
        }
    }
}
