/*
 * Holds one awakened pet passive skill's tuning values and runtime state, and provides static
 * lookups keyed by buff type or effect type. A BUFF_TYPE is first mapped to an
 * AWAKENING_PET_SKILL_TYPE by ConvertAwakenPetToBuffType. GetEffectColor, FindAwakenPetSkillData
 * and CheckAwakenPetSkillData all go through that mapping, and the last two match the result
 * against PassiveType in a list of skill entries. GetEffectPath maps an effect type straight to a
 * resource path string. Init resets an entry for reuse, while CopyFrom moves only the configured
 * values from one entry to another.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwakenPetSkillData
{
	public List<GameObject> PassiveEffectObjectList;
	public float PassiveStartTime;
	public bool IsPassiveActive;
	/// <summary>
	/// PassiveType is the key that every list lookup in this class matches against; Init sets it
	/// back to None.
	/// </summary>
	public AWAKENING_PET_SKILL_TYPE PassiveType;
	public float SkillChance;	// 패시브 확률
	public float SkillTime;		// 패시브 시간
	public float SkillPower;		// 패시브 상수 1
	public float TempSkillPower;	// 돔킹1 사용
	public float SkillPower2;	// 패시브 상수 2
	public float TempSkillPower2;	// 돔킹2 사용
	public float SkillPower3;	// 패시브 상수 3
	public float TempSkillPower3;	// 돔킹3 사용
	public int Trigger;		// 패시브 트리거
	public int TempTrigger;	// 돔킹 트리거

	public AwakenPetSkillData()
	{
	}

	/// <summary>
	/// Returns every value field to zero, false or None and empties the effect object list. The
	/// list must already exist, because it is cleared here, not created.
	/// </summary>
	public void Init()
	{
		PassiveEffectObjectList.Clear();
		
		PassiveStartTime = 0.0f;
		IsPassiveActive = false;
		PassiveType = AWAKENING_PET_SKILL_TYPE.None;
		SkillChance = 0.0f;
		SkillTime = 0.0f;
		SkillPower = 0.0f;
		TempSkillPower = 0.0f;
		SkillPower2 = 0.0f;
		TempSkillPower2 = 0.0f;
		SkillPower3 = 0.0f;
		TempSkillPower3 = 0.0f;
		Trigger = 0;
		TempTrigger = 0;
	}

	/// <summary>
	/// Copies the skill type, chance, time, the three powers, the trigger and their Temp
	/// counterparts from right. The effect list, start time and active flag of this entry keep
	/// their values, so copying does not start or stop a running passive.
	/// </summary>
	public void CopyFrom(AwakenPetSkillData right)
	{
		PassiveType = right.PassiveType;
		SkillChance = right.SkillChance;
		SkillTime = right.SkillTime;
		SkillPower = right.SkillPower;
		SkillPower2 = right.SkillPower2;
		SkillPower3 = right.SkillPower3;
		Trigger = right.Trigger;

		TempSkillPower = right.TempSkillPower;
		TempSkillPower2 = right.TempSkillPower2;
		TempSkillPower3 = right.TempSkillPower3;
		TempTrigger = right.TempTrigger;
	}

	private float IntToFloat(int oriValue)
	{
		return ((int)(oriValue / 10.0f) + 0.1f * (oriValue%10));
	}

	public static string GetEffectPath(AwakenPetEffectType _type)
	{
		// An effect type with no case leaves this empty string as the result, so callers get
		// string.Empty for an unlisted type.
		string result = string.Empty;

		// 패시브 이펙트 출력
		switch (_type)
		{
			// 화염 지옥(2수)
			case AwakenPetEffectType.HellFire_Around:
				// Most skills own several effect types, such as an around effect and a text
				// effect, and some also have hit, create or broken effects, each with its own
				// path.
				result = "Re_Effect/re_condition/e_transcendence_hellfire";
				break;
			case AwakenPetEffectType.HellFire_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_hellfire_text";
				break;

			// 천벌(3수)
			case AwakenPetEffectType.DropTheLightning_Around:
				result = "Re_Effect/re_condition/e_lightning_yellow";
				break;
			case AwakenPetEffectType.DropTheLightning_DropLight:
				result = "Re_Effect/re_condition/e_transcendence_lightning";
				break;
			case AwakenPetEffectType.DropTheLightning_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_lightning_text";
				break;

			// 신체의 독(4수)
			case AwakenPetEffectType.PosionOfPhysical_Head:
				result = "Re_Effect/re_condition/e_transcendence_poison";
				break;
			case AwakenPetEffectType.PosionOfPhysical_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_poison_text";
				break;

			// 얼음 감옥(5수)
			case AwakenPetEffectType.FrozenPrison_Create:
				result = "Re_Effect/re_condition/e_transcendence_freezing_create";
				break;
			case AwakenPetEffectType.FrozenPrison_Around:
				result = "Re_Effect/re_condition/e_transcendence_freezing";
				break;
			case AwakenPetEffectType.FrozenPrison_Broken:
				result = "Re_Effect/re_condition/e_transcendence_freezing_ex";
				break;
			case AwakenPetEffectType.FrozenPrison_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_freezing_text";
				break;

			// 황금 동상(6수)
			case AwakenPetEffectType.GoldenStatue_Texture:
				result = "Re_Effect/buff/e_GoldStatue";
				break;
			case AwakenPetEffectType.GoldenStatue_Around:
				result = "Re_Effect/buff/e_Goldstatue_glitter";
				break;
			case AwakenPetEffectType.GoldenStatue_Hit:
				result = "Re_Effect/buff/e_GoldStatue_hit";
				break;
			case AwakenPetEffectType.GoldenStatue_Broken:
				result = "Re_Effect/buff/e_GoldStatue_die";
				break;
			case AwakenPetEffectType.GoldenStatue_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_goldenStatue_text";
				break;

			// 비틀린 육체(7수)
			case AwakenPetEffectType.DrunkenMove_Around:
				result = "Re_Effect/re_condition/e_transcendence_faint";
				break;
			case AwakenPetEffectType.DrunkenMove_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_faint_text";
				break;

			// 유령 소환(8수)
			case AwakenPetEffectType.SummonGhost_Around:
				result = "Re_Effect/re_condition/e_transcendence_fear";
				break;
			case AwakenPetEffectType.SummonGhost_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_fear_text";
				break;

			// 저주받은 물방울(9수)
			case AwakenPetEffectType.CurseWaterBubble_BoneHead:
				result = "Re_Effect/re_condition/e_transcendence_silence_head";
				break;
			case AwakenPetEffectType.CurseWaterBubble_Broken:
				result = "Re_Effect/re_condition/e_transcendence_silence_ex";
				break;
			case AwakenPetEffectType.CurseWaterBubble_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_silence_text";
				break;

			// 헥스 치킨(10수)
			case AwakenPetEffectType.HexChicken_Around:
				result = "Re_Effect/re_condition/e_transcendence_change";
				break;
			case AwakenPetEffectType.HexChicken_AnimationResource:
				// This is the only path under Prefab/Etc; every other path returned here sits
				// under Re_Effect.
				result = "Prefab/Etc/e_Chicken_Change";
				break;
			case AwakenPetEffectType.HexChicken_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_change_text";
				break;

			// 무기 변환(11수)
			case AwakenPetEffectType.WeaponChangeling_Hit:
				result = "Re_Effect/buff/e_Chick_hit";
				break;
			case AwakenPetEffectType.WeaponChangeling_Critical_Hit:
				result = "Re_Effect/buff/e_Chick_criticalhit";
				break;
			case AwakenPetEffectType.WeaponChangeling_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_weaponchangeling_text";
				break;

			// 쪼그려들기(12수)
			case AwakenPetEffectType.Smalling_Around:
				result = "Re_Effect/re_condition/e_transcendence_DeDeffence";
				break;
			case AwakenPetEffectType.Smalling_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_smalling_text";
				break;

			// 방해(13수)
			case AwakenPetEffectType.Interruption_Around:
				result = "Re_Effect/re_condition/e_transcendence_DeAttack";
				break;
			case AwakenPetEffectType.Interruption_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_interruption_text";
				break;

			// 지옥의 모래(14수)
			case AwakenPetEffectType.HellSand_Around:
				result = "Re_Effect/re_condition/e_transcendence_sandhell";
				break;
			case AwakenPetEffectType.HellSand_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_hellsand_text";
				break;

			// 영혼 파괴(15수)
			case AwakenPetEffectType.DestroySoul_Hit:
				result = "Re_Effect/re_condition/e_transcendence_curse";
				break;
			case AwakenPetEffectType.DestroySoul_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_curse_text";
				break;

			// 추위(16수)
			case AwakenPetEffectType.FrozenHeart_Around:
				result = "Re_Effect/re_condition/e_transcendence_Frost";
				break;
			case AwakenPetEffectType.FrozenHeart_Text:
				result = "Re_Effect/re_condition/new_text/Transcendence_frost_text";
				break;

			// 응원(17수)
			case AwakenPetEffectType.CheerUpPet_Around:
				result = "Re_Effect/re_condition/e_pet_cheerup";
				break;
			case AwakenPetEffectType.CheerUpHero_Around:
				result = "Re_Effect/re_condition/e_pet_cheerup_hero";
				break;
		}

		return result;
	}

	public static Color GetEffectColor(BUFF_TYPE _type, float _alpha)
	{
		// The buff type is translated first, so the colour depends only on the mapped skill. For
		// example, BURN_DAMAGE_TYPE becomes HellPower and gets RGB (0.619, 0.364, 0.227) with the
		// given alpha.
		AWAKENING_PET_SKILL_TYPE petSkillType = ConvertAwakenPetToBuffType(_type);

		Color result;
		// Skill types with no case below, which include None, HexChicken and HellSand, keep this
		// default Color with all four components zero, so _alpha is not applied to them.
		result = new Color();
		switch (petSkillType)
		{
			case AWAKENING_PET_SKILL_TYPE.HellPower:	// 화염 지옥
				result = new Color(0.619f, 0.364f, 0.227f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.DropTheLightning:	// 천벌
				result = new Color(0.737f, 0.686f, 0.411f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.PosionOfPhysical:	// 신체의 독
				result = new Color(0.227f, 0.588f, 0.215f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.FrozenPrison:	// 얼음 감옥
				// Several skills share one colour. FrozenPrison, GoldenStatue, DrunkenMove,
				// SummonGhost, CurseWaterBubble and FrozenHeart all use (0.49, 0.81, 0.92).
				// WeaponChangeling, Smalling and DestroySoul share (0.294, 0.298, 0.831), and
				// DropTheLightning and Interruption share (0.737, 0.686, 0.411).
				result = new Color(0.49f, 0.81f, 0.92f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.GoldenStatue:	// 황금 동상
				result = new Color(0.49f, 0.81f, 0.92f, _alpha);
				break;
			
			case AWAKENING_PET_SKILL_TYPE.DrunkenMove:	// 비틀린 육체
				result = new Color(0.49f, 0.81f, 0.92f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.SummonGhost:	// 유령 소환
				result = new Color(0.49f, 0.81f, 0.92f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.CurseWaterBubble:	// 저주받은 물방울
				result = new Color(0.49f, 0.81f, 0.92f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.WeaponChangeling:	// 무기 변환
				result = new Color(0.294f, 0.298f, 0.831f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.Smalling:	// 쪼그려들기
				result = new Color(0.294f, 0.298f, 0.831f, _alpha);
				break;

			case AWAKENING_PET_SKILL_TYPE.Interruption:	// 방해
				result = new Color(0.737f, 0.686f, 0.411f, _alpha);
				break;
				
			case AWAKENING_PET_SKILL_TYPE.FrozenHeart:	// 추위
				result = new Color(0.49f, 0.81f, 0.92f, _alpha);
				break;
				
			case AWAKENING_PET_SKILL_TYPE.DestroySoul:	// 영혼 파괴
				result = new Color(0.294f, 0.298f, 0.831f, _alpha);
				break;

		}

		return result;
	}

	/// <summary>
	/// On a match, returns true and points _data at the first list entry whose PassiveType equals
	/// the skill mapped from _type. With no match it returns false and leaves _data unchanged.
	/// _data then refers to the list's own entry object, so changes made through it show up in the
	/// list.
	/// </summary>
	public static bool FindAwakenPetSkillData(BUFF_TYPE _type, List<AwakenPetSkillData> _combatList, ref AwakenPetSkillData _data)
	{
		AWAKENING_PET_SKILL_TYPE petSkillType = ConvertAwakenPetToBuffType(_type);
		// An unmapped buff type converts to None, so this search then matches any entry whose
		// PassiveType is None, such as one reset by Init.
		AwakenPetSkillData awakenPetData = _combatList.Find(row => row.PassiveType == petSkillType);
		if (null != awakenPetData)
		{
			_data = awakenPetData;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Same search as FindAwakenPetSkillData, including the None case, but it only reports whether
	/// a match exists.
	/// </summary>
	public static bool CheckAwakenPetSkillData(BUFF_TYPE _type, List<AwakenPetSkillData> _combatList)
	{
		AWAKENING_PET_SKILL_TYPE petSkillType = ConvertAwakenPetToBuffType(_type);
		AwakenPetSkillData awakenPetData = _combatList.Find(row => row.PassiveType == petSkillType);
		if (null != awakenPetData)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Maps a BUFF_TYPE to its paired AWAKENING_PET_SKILL_TYPE. Fifteen buff types have a case, and
	/// every other value yields None.
	/// </summary>
	public static AWAKENING_PET_SKILL_TYPE ConvertAwakenPetToBuffType(BUFF_TYPE _type)
	{
		AWAKENING_PET_SKILL_TYPE petSkillType = AWAKENING_PET_SKILL_TYPE.None;

		switch(_type)
		{
			case BUFF_TYPE.BURN_DAMAGE_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.HellPower;
				break;

			case BUFF_TYPE.SHOCK_DAMAGE_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.DropTheLightning;
				break;

			case BUFF_TYPE.ADDICTION_DAMAGE_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.PosionOfPhysical;
				break;

			case BUFF_TYPE.FREEZE_DAMAGE_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.FrozenPrison;
				break;

			case BUFF_TYPE.STONE_DAMAGE_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.GoldenStatue;
				break;

			case BUFF_TYPE.STUN_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.DrunkenMove;
				break;

			case BUFF_TYPE.HORROR_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.SummonGhost;
				break;

			case BUFF_TYPE.SILENCE_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.CurseWaterBubble;
				break;

			case BUFF_TYPE.CONFUSION_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.HexChicken;
				break;

			case BUFF_TYPE.ATK_POWER_DOWN_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.WeaponChangeling;
				break;

			case BUFF_TYPE.DEF_POWER_DOWN_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.Smalling;
				break;

			case BUFF_TYPE.ATK_SPEED_DOWN_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.Interruption;
				break;

			case BUFF_TYPE.MOV_SPEED_DOWN_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.HellSand;
				break;

			case BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.DestroySoul;
				break;

			case BUFF_TYPE.FROST_TYPE:
				petSkillType = AWAKENING_PET_SKILL_TYPE.FrozenHeart;
				break;

		}

		return petSkillType;
	}
};
