/*
 * Two plain stat records for a combat unit in a running game: an integer version with many extra
 * slots, and a float version with a smaller matching set. Neither class computes anything. Callers
 * fill the public fields and duplicate whole records with the copy methods, which always read from
 * the argument into the instance they are called on. The integer copy rebuilds the awakened pet
 * skill list element by element but shares the AwOptData list. The float copy handles only scalar
 * stats and the two enums, and no method converts between the two classes.
 */
using System.Collections.Generic;


[System.Reflection.ObfuscationAttribute(Feature = "Apply to member * when method or constructor: virtualization", Exclude = false)]
public class CombatUnitAbilities_InGame
{
	public int idx;
	public int grade;
	/// <summary>
	/// curHp, maxHp, atkPW and helperUsingTimes use Soccer.Inzaghi rather than int. The constructor
	/// assigns integer literals to them, so the type accepts an implicit conversion from int.
	/// </summary>
	public Soccer.Inzaghi curHp;
	public Soccer.Inzaghi maxHp;
	public Soccer.Inzaghi atkPW;
	public int atkC;
	public int dodgeC;
	public int defPW;
	public int atkSPD;
	public int movSPD;
	public int criC;
	public int minCriD;
	public int maxCriD;
	public int ccres;
	public int skillprimary;
	public int skillprimary2;
	public int skillsecondary;
	public int skillsecondaryChance;
	public int skillpower;
	public string resname;
	public int nAutoSkill;
	public int skillcool;
	public int summontime;
	public int PassiveSkillID;
	public int PassiveSkillID2;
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
	public Soccer.Inzaghi helperUsingTimes;
	public ServerCommon.HeroAttackType atkType;
	public ServerCommon.HeroCombatRoleType heroType;
	public List<AwakenEquipData> AwOptData;
	public int nAutoGameSpeed;
	public int nHPFullResurrect;
	public int nKillEmAll;
	public int addHealingRate;
	public int addDmgToHumanHero;
	public int addDmgToFurryHero;
	public int addDmgToDevilHero;
	public int addDmgToSpiritHero;
	public int addSupportDmg;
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
	public int secChance;
	public int secPW;
	public int spPW;

	public int addSkill2secRate;
	/// <summary>
	/// A percentage of current HP is held as a float even in this integer record. CopyTo carries it
	/// over unchanged alongside curHp, and nothing in this class recomputes one from the other.
	/// </summary>
	public float curHpPersent;

	public int n1;
	public int n2;
	public int n3;
	public int n4;
	public int n5;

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

	public ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryDealtDamage MoTryDealtDamage;

	public int criCB;                   //크리티컬 변경 버프
	public List<AwakenPetSkillData> AwakenPetSkillDataList;

	/// <summary>
	/// Numeric fields keep the language default of zero; only the Inzaghi values, the two enums and
	/// the two lists are set. Creating both lists here means a fresh record can serve as the source
	/// for CopyTo without a null list reaching its loop.
	/// </summary>
	public CombatUnitAbilities_InGame()
	{
		curHp = 0;
		maxHp = 0;
		atkPW = 0;
		helperUsingTimes = 0;
		atkType = ServerCommon.HeroAttackType.melee;
		heroType = ServerCommon.HeroCombatRoleType.atk;
		AwOptData = new List<AwakenEquipData>();
		AwakenPetSkillDataList = new List<AwakenPetSkillData>();
	}

	/// <summary>
	/// Despite the name, values flow from _Datas into this instance, and _Datas is not written to.
	/// Every field is assigned in turn, so afterwards this record matches the source field for
	/// field, except that the pet skill list holds new element objects. _Datas must be non-null,
	/// and so must its AwakenPetSkillDataList, or the loop throws NullReferenceException.
	/// </summary>
	public void CopyTo(CombatUnitAbilities_InGame _Datas)
	{
		addDmgToDevilHero = _Datas.addDmgToDevilHero;
		addDmgToFurryHero = _Datas.addDmgToFurryHero;
		addDmgToHumanHero = _Datas.addDmgToHumanHero;
		addDmgToSpiritHero = _Datas.addDmgToSpiritHero;
		addHealingRate = _Datas.addHealingRate;
		addSkill2sec = _Datas.addSkill2sec;
		addSkill2secRate = _Datas.addSkill2secRate;
		addSupportDmg = _Datas.addSupportDmg;
		atkC = _Datas.atkC;
		atkDownReg = _Datas.atkDownReg;
		atkPW = _Datas.atkPW;
		atkSPD = _Datas.atkSPD;
		atkSpeedDownReg = _Datas.atkSpeedDownReg;
		atkType = _Datas.atkType;
		// Only the list reference is copied, so both records now point at the same AwOptData list
		// and an Add through either is seen by both.
		AwOptData = _Datas.AwOptData;
		ccres = _Datas.ccres;
		confusionReg = _Datas.confusionReg;
		criC = _Datas.criC;
		curHp = _Datas.curHp;
		curHpPersent = _Datas.curHpPersent;
		curseReg = _Datas.curseReg;
		decSkillCool = _Datas.decSkillCool;
		defDownReg = _Datas.defDownReg;
		defPW = _Datas.defPW;
		dodgeC = _Datas.dodgeC;
		fearReg = _Datas.fearReg;
		frostReg = _Datas.frostReg;
		grade = _Datas.grade;
		helperUsingTimes = _Datas.helperUsingTimes;
		heroType = _Datas.heroType;
		idx = _Datas.idx;
		ignoreEnArmor = _Datas.ignoreEnArmor;
		lapidifyReg = _Datas.lapidifyReg;
		maxCriD = _Datas.maxCriD;
		maxHp = _Datas.maxHp;
		minCriD = _Datas.minCriD;
		MoTryDealtDamage = _Datas.MoTryDealtDamage;
		moveSpeedDownReg = _Datas.moveSpeedDownReg;
		movSPD = _Datas.movSPD;
		n1 = _Datas.n1;
		n2 = _Datas.n2;
		n3 = _Datas.n3;
		n4 = _Datas.n4;
		n5 = _Datas.n5;
		a1 = _Datas.a1;
		a2 = _Datas.a2;
		a3 = _Datas.a3;
		a4 = _Datas.a4;
		a5 = _Datas.a5;
		a6 = _Datas.a6;
		c1 = _Datas.c1;
		c2 = _Datas.c2;
		c3 = _Datas.c3;
		c4 = _Datas.c4;
		c5 = _Datas.c5;
		c6 = _Datas.c6;
		s1 = _Datas.s1;
		s2 = _Datas.s2;
		s3 = _Datas.s3;
		g1 = _Datas.g1;
		g2 = _Datas.g2;
		g3 = _Datas.g3;
		nAutoGameSpeed = _Datas.nAutoGameSpeed;
		nAutoSkill = _Datas.nAutoSkill;
		nHPFullResurrect = _Datas.nHPFullResurrect;
		nKillEmAll = _Datas.nKillEmAll;
		skillprimary2 = _Datas.skillprimary2;
		decSkillCool2 = _Datas.decSkillCool2;
		criCB = _Datas.criCB;
		PassiveSkillID = _Datas.PassiveSkillID;
		PassiveSkillID2 = _Datas.PassiveSkillID2;
		resAll = _Datas.resAll;
		resED = _Datas.resED;
		resFD = _Datas.resFD;
		resID = _Datas.resID;
		resMelee = _Datas.resMelee;
		resname = _Datas.resname;
		resPD = _Datas.resPD;
		resRanged = _Datas.resRanged;
		resWD = _Datas.resWD;
		secChance = _Datas.secChance;
		secPW = _Datas.secPW;
		silenceReg = _Datas.silenceReg;
		skillcool = _Datas.skillcool;
		skillpower = _Datas.skillpower;
		skillprimary = _Datas.skillprimary;
		skillsecondary = _Datas.skillsecondary;
		skillsecondaryChance = _Datas.skillsecondaryChance;
		spPW = _Datas.spPW;
		stunReg = _Datas.stunReg;
		summontime = _Datas.summontime;

		// A new list is created instead of clearing the old one, so any list this record held
		// before, possibly shared with another record, is left as it was. Each entry is a fresh
		// AwakenPetSkillData filled through CopyFrom, so the two records hold different element
		// objects. Example: a source with 3 entries yields a new list of 3 separate objects.
		AwakenPetSkillDataList = new List<AwakenPetSkillData>();
		for (int i = 0; i < _Datas.AwakenPetSkillDataList.Count; ++i)
		{
			AwakenPetSkillDataList.Add(new AwakenPetSkillData());
			// Index i is valid because the list started empty and exactly one element is added per
			// pass, so element i is the one just created.
			AwakenPetSkillDataList[i].CopyFrom(_Datas.AwakenPetSkillDataList[i]);
		}
	}
}


/// <summary>
/// A float counterpart of the integer record, using Soccer.Figo for the HP, attack power and
/// helper-use values. It has no skillprimary2, decSkillCool2 or criCB, and none of the numbered
/// slots beyond n2.
/// </summary>
public class CombatUnitFloatAbilities_InGame
{
	public int idx;
	public int grade;
	public Soccer.Figo curHp;
	public Soccer.Figo maxHp;
	public Soccer.Figo atkPW;
	public float atkC;
	public float dodgeC;
	public float defPW;
	public float atkSPD;
	public float movSPD;
	public float criC;
	public float minCriD;
	public float maxCriD;
	public float ccres;
	public float skillprimary;
	public float skillsecondary;
	public float skillsecondaryChance;
	public float skillpower;
	public string resname;
	public int nAutoSkill;
	public float skillcool;
	public float summontime;
	public int PassiveSkillID;
	public int PassiveSkillID2;
	public float resFD;
	public float resID;
	public float resPD;
	public float resED;
	public float resWD;
	public float resAll;
	public float resMelee;
	public float resRanged;
	public float addSkill2sec;
	public float ignoreEnArmor;
	public float decSkillCool;
	public Soccer.Figo helperUsingTimes;
	public ServerCommon.HeroAttackType atkType;
	public ServerCommon.HeroCombatRoleType heroType;
	public List<AwakenEquipData> AwOptData;
	public int nAutoGameSpeed;
	public int nHPFullResurrect;
	public int nKillEmAll;
	public float addHealingRate;
	public float addDmgToHumanHero;
	public float addDmgToFurryHero;
	public float addDmgToDevilHero;
	public float addDmgToSpiritHero;
	public float addSupportDmg;
	public float silenceReg;
	public float confusionReg;
	public float stunReg;
	public float lapidifyReg;
	public float fearReg;
	public float curseReg;
	public float frostReg;
	public float moveSpeedDownReg;
	public float atkSpeedDownReg;
	public float atkDownReg;
	public float defDownReg;
	public float secChance;
	public float secPW;
	public float spPW;

	public float addSkill2secRate;
	public float curHpPersent;

	public float n1;
	public float n2;

	public ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryDealtDamage MoTryDealtDamage;
	public List<AwakenPetSkillData> AwakenPetSkillDataList;

	/// <summary>
	/// Mirrors the integer constructor with float literals, so Soccer.Figo accepts an implicit
	/// conversion from float. Both lists start empty.
	/// </summary>
	public CombatUnitFloatAbilities_InGame()
	{
		curHp = 0.0F;
		maxHp = 0.0F;
		atkPW = 0.0F;
		helperUsingTimes = 0.0F;
		atkType = ServerCommon.HeroAttackType.melee;
		heroType = ServerCommon.HeroCombatRoleType.atk;
		AwOptData = new List<AwakenEquipData>();
		AwakenPetSkillDataList = new List<AwakenPetSkillData>();
	}
	
	/// <summary>
	/// Reads from Right into this instance, like CopyTo in the integer record. resname, nAutoSkill,
	/// AwOptData, MoTryDealtDamage and AwakenPetSkillDataList are not assigned, so they keep
	/// whatever this instance held. On a freshly constructed target, the two lists stay empty and
	/// resname stays null. Right must be non-null.
	/// </summary>
	public void BagicStatCopyTo(CombatUnitFloatAbilities_InGame Right)
	{
		idx = Right.idx;
		grade = Right.grade;
		curHp = Right.curHp;
		maxHp = Right.maxHp;
		atkPW = Right.atkPW;
		atkC = Right.atkC;
		dodgeC = Right.dodgeC;
		defPW = Right.defPW;
		atkSPD = Right.atkSPD;
		movSPD = Right.movSPD;
		criC = Right.criC;
		minCriD = Right.minCriD;
		maxCriD = Right.maxCriD;
		ccres = Right.ccres;
		skillprimary = Right.skillprimary;
		skillsecondary = Right.skillsecondary;
		skillsecondaryChance = Right.skillsecondaryChance;
		skillpower = Right.skillpower;
		helperUsingTimes = Right.helperUsingTimes;
		skillcool = Right.skillcool;
		summontime = Right.summontime;
		PassiveSkillID = Right.PassiveSkillID;
		PassiveSkillID2 = Right.PassiveSkillID2;
		resFD = Right.resFD;
		resID = Right.resID;
		resPD = Right.resPD;
		resED = Right.resED;
		resWD = Right.resWD;
		resAll = Right.resAll;
		resMelee = Right.resMelee;
		resRanged = Right.resRanged;
		addSkill2sec = Right.addSkill2sec;
		ignoreEnArmor = Right.ignoreEnArmor;
		decSkillCool = Right.decSkillCool;
		atkType = Right.atkType;
		heroType = Right.heroType;
		nAutoGameSpeed = Right.nAutoGameSpeed;
		nHPFullResurrect = Right.nHPFullResurrect;
		nKillEmAll = Right.nKillEmAll;
		addHealingRate = Right.addHealingRate;
		addDmgToHumanHero = Right.addDmgToHumanHero;
		addDmgToFurryHero = Right.addDmgToFurryHero;
		addDmgToDevilHero = Right.addDmgToDevilHero;
		addDmgToSpiritHero = Right.addDmgToSpiritHero;
		addSupportDmg = Right.addSupportDmg;
		silenceReg = Right.silenceReg;
		confusionReg = Right.confusionReg;
		stunReg = Right.stunReg;
		lapidifyReg = Right.lapidifyReg;
		fearReg = Right.fearReg;
		curseReg = Right.curseReg;
		frostReg = Right.frostReg;
		moveSpeedDownReg = Right.moveSpeedDownReg;
		atkSpeedDownReg = Right.atkSpeedDownReg;
		atkDownReg = Right.atkDownReg;
		defDownReg = Right.defDownReg;
		secChance = Right.secChance;
		secPW = Right.secPW;
		spPW = Right.spPW;
		addSkill2secRate = Right.addSkill2secRate;
		curHpPersent = Right.curHpPersent;
		n1 = Right.n1;
		n2 = Right.n2;
	}
}
