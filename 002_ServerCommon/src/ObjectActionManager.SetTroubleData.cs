/*
 * Decides whether the secondary skill of an incoming attack lands a debuff on this object and, if
 * it does, records it. SetTroubleData first filters on HP, magic shield mode and the buff index,
 * rolls the skill chance, then rolls a per-debuff resistance built from pLeaderData.Datas plus the
 * ResistAllPlus or CCResistPlus bonus. A debuff that gets through sets mode flags or works out two
 * power values, taken from the attacker's awakened pet skill instead of the skill table when one
 * matches, and adjusts them by synastry according to _ObjectActionManagerType. The result is
 * appended as a BuffObjectData to pLeaderData.TroubleDataList, the object colour is refreshed from
 * that list, and the attacker's Idx is kept in TroubleMonsterID.
 */
using System;
using ServerCommon.DataTables;
using UnityEngine;

public partial class ObjectActionManager : MonoBehaviour
{
	/// <summary>
	/// Returns true only when a new entry was added to pLeaderData.TroubleDataList. Every false
	/// return before a resist roll leaves the object untouched, and a resisted debuff returns false
	/// after spawning feedback effects but before ResetTroubleData, so existing troubles survive a
	/// resist.
	/// </summary>
	protected bool SetTroubleData(Transform _AttackTransform, CombatData _AttackCombatData, bool _IsLeaderType = false)
	{
		// The int cast truncates toward zero, so only an integer part of at least 1 lets a debuff
		// through.
		if ((int)this.pLeaderData.CurrentHP <= 0)
			return false;

		if (IsMagicShieldMode == true)
			return false;

		int ResistProb = 0;

		// Enum comparisons use the underlying numbers: this check drops indexes below
		// FREEZE_DAMAGE_TYPE and the next drops those strictly between ADD_DAMAGE_PK_TYPE and
		// OVERLAP_EFFECT_TYPE, so only the range FREEZE_DAMAGE_TYPE..ADD_DAMAGE_PK_TYPE and
		// OVERLAP_EFFECT_TYPE upward continue.
		if (_AttackCombatData.SecondSkillData.BuffIndex < BUFF_TYPE.FREEZE_DAMAGE_TYPE)
			return false;
		
		if (_AttackCombatData.SecondSkillData.BuffIndex > BUFF_TYPE.ADD_DAMAGE_PK_TYPE && _AttackCombatData.SecondSkillData.BuffIndex < BUFF_TYPE.OVERLAP_EFFECT_TYPE)
			return false;

		bool IsPetAwakenSkill = false;

		// INIT PetAwakenSkillData
		AwakenPetSkillData TempAwakenPet = new AwakenPetSkillData();
		// FindAwakenPetSkillData searches the attacker's AwakenPetSkillDataList for this buff
		// index, fills TempAwakenPet through ref and returns whether it matched; the new instance
		// gives TempAwakenPet a default value to read and copy when nothing matches.
		IsPetAwakenSkill = AwakenPetSkillData.FindAwakenPetSkillData(_AttackCombatData.SecondSkillData.BuffIndex, _AttackCombatData.AwakenPetSkillDataList, ref TempAwakenPet);
        
        // An equipment-option skill always takes the table path, even when a pet entry matched;
        // TempAwakenPet keeps whatever the lookup filled in and is still copied into the stored
        // entry at the end.
        if (_AttackCombatData.SecondSkillData.IsAwEquipOpt == true)
        {
			IsPetAwakenSkill = false;
        }

		// The chance is a percentage; a matched pet skill replaces the table chance with its own
		// SkillChance.
		float tempSkillChance = _AttackCombatData.SecondSkillData.BuffSkillChance;

		if (IsPetAwakenSkill == true)
		{
			tempSkillChance = TempAwakenPet.SkillChance;
		}

		// A zero chance exits before the generator is reseeded and before any roll.
		if (tempSkillChance == 0)
			return false;

		System.DateTime currTime = DateTime.Now;
		// Reseeds Unity's shared generator from the current tick count, truncated to int with
		// unchecked so overflow wraps instead of throwing, plus 0..99 drawn from the current
		// state; every later Random call, including the resist rolls below, follows this seed.
		UnityEngine.Random.seed = unchecked((int)currTime.Ticks) + UnityEngine.Random.Range(0, 100);

		// Unity's float Range is inclusive at both ends, so with chance 30 a roll of 12.4 lands
		// and 30.0 or 71.8 misses; chance 100 misses only on an exact 100.0.
		if (UnityEngine.Random.Range(0.0f, 100.0f) >= tempSkillChance)
			return false;

		// Both powers start at 0 and stay 0 for freeze, stone, confusion, stun, silence and curse,
		// which keep their values in dedicated fields instead.
		float BuffSkillPower1 = 0;
		float BuffSkillPower2 = 0;

		// This chain keys on BuffIndex and handles only resistance and pre-apply steps; elemental
		// debuffs sum an element resistance with resAll and ResistAllPlus, crowd-control ones sum
		// ccres, a specific resistance and CCResistPlus.
		if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.FREEZE_DAMAGE_TYPE)
		{
			// Example: resID 10 + resAll 5 + ResistAllPlus 7.9 truncated to 7 gives 22; the
			// integer Range(0, 100) yields 0..99, so rolls 0..21 resist, 22 chances in 100. A sum
			// of 100 or more always resists and zero or less skips the roll.
			ResistProb = pLeaderData.Datas.resID + pLeaderData.Datas.resAll + (int)ResistAllPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					// Resist feedback: two defence effects at the attacker transform and the
					// resist text, then false, so no flag, power or list entry changes.
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			// Only leader-type calls clear existing troubles, and only once the debuff has passed
			// its resist roll.
			if (_IsLeaderType == true)
				ResetTroubleData();

			// GetTroubleOverlab receives the index for freeze, stone, confusion, stun, horror,
			// burn, shock, addiction and silence; the four stat-down branches, curse and frost do
			// not call it.
			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.STONE_DAMAGE_TYPE)
		{
			// Stone uses the crowd-control formula with lapidifyReg as its specific resistance.
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.lapidifyReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.CONFUSION_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.confusionReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.STUN_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.stunReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.HORROR_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.fearReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE)
		{
			// Burn, shock and addiction use the elemental formula like freeze, with resFD, resED
			// and resPD respectively.
			ResistProb = pLeaderData.Datas.resFD + pLeaderData.Datas.resAll + (int)ResistAllPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
		{
			ResistProb = pLeaderData.Datas.resED + pLeaderData.Datas.resAll + (int)ResistAllPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
		{
			ResistProb = pLeaderData.Datas.resPD + pLeaderData.Datas.resAll + (int)ResistAllPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
		{
			// Move speed, attack speed, attack power and defence power down only roll resistance
			// and optionally reset; they reach no GetTroubleOverlab call.
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.moveSpeedDownReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.atkSpeedDownReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();
	   	}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.atkDownReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();
	   	}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.defDownReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();
	   	}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.SILENCE_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.silenceReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			GetTroubleOverlab(_AttackCombatData.SecondSkillData.BuffIndex);
		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
		{
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.curseReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}

			if (_IsLeaderType == true)
				ResetTroubleData();

			// ResetBuffData runs only in the else branch, when IsMagicShieldMode is false.
			if (IsMagicShieldMode == true)
			{

			}
			else
			{
				ResetBuffData();
			}

		}
		else if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.FROST_TYPE)
		{
			// Frost only rolls resistance, with no reset or overlap call; an accepted index
			// matching none of these branches gets no resist roll at all.
			ResistProb = pLeaderData.Datas.ccres + pLeaderData.Datas.frostReg + (int)CCResistPlus;

			if (ResistProb > 0)
			{
				if (UnityEngine.Random.Range(0, 100) < ResistProb)
				{
					CreateEffectObject("Re_Effect/buff/defence_01", _AttackTransform, true);
					CreateEffectObject("Re_Effect/buff/defence_03", _AttackTransform, false);
					CreateEffectText ("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
					return false;
				}
			}
		}

		// This chain checks BuffType1 and BuffType2 rather than BuffIndex, and only the first
		// matching type in this order is handled, so a skill whose types are freeze and burn gets
		// only the freeze handling.
		if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE ||
		    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE)
		{
			IsFreezeMode = true;

			if (IsPetAwakenSkill == true)
			{
				IsPetAwakenFreezeMode = true;
				PetAwakenFreezeAddDamage_Damage = (float)TempAwakenPet.SkillPower;
			}

			// The position at the moment of freezing is stored; on a Unity NavMeshAgent a lower
			// avoidancePriority number means higher importance (0..99), so 10 makes other agents
			// steer around this one.
			FreezePosition = CurrentTransform.position;
			pNavMesh.avoidancePriority = 10;
		}
		else	if ( _AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
				    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE )
		{
			IsStoneMode = true;

			if (IsPetAwakenSkill == true)
			{
				// Stone damage comes from the power slot whose type equals BuffIndex: slot 1 when
				// BuffType1 matches, otherwise slot 2; the pet path uses SkillPower either way.
				if (_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)
					StoneDamege = (float)TempAwakenPet.SkillPower;
				else StoneDamege = (float)TempAwakenPet.SkillPower;

				// The pet's Trigger value sets the stone count limit; the table path uses
				// GameConstraints.NormalStoneMaxCount.
				StoneMaxCount = TempAwakenPet.Trigger;
				IsPetAwakenGoldenStatueMode = true;
			}
			else
			{
				if (_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)
					StoneDamege = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				else StoneDamege = _AttackCombatData.SecondSkillData.BuffSkillPower2;
				StoneMaxCount = ServerCommon.GameConstraints.NormalStoneMaxCount;
			}

			FreezePosition = CurrentTransform.position;
			pNavMesh.avoidancePriority = 10;
		}
		else if ( _AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||
				    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.CONFUSION_TYPE )
		{
			IsConfusionMode = true;

			if (IsPetAwakenSkill == true)
			{
				IsPetAwakenConfusionMode = true;
				PetAwakenConfusionAddDamage_Damage = (float)TempAwakenPet.SkillPower;
			}

			// Confusion movement state restarts at 0 for each newly applied confusion.
			ConfusionMoveState = 0;
	   	}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.STUN_TYPE ||
		    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.STUN_TYPE)
		{
			IsStunMode = true;

			if (IsPetAwakenSkill == true)
			{
				IsPetAwakenStunMode = true;
				PetAwakenStunAddDamage_Damage = (float)TempAwakenPet.SkillPower;
			}

			pNavMesh.avoidancePriority = 10;
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.HORROR_TYPE || 
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.HORROR_TYPE)
		{
			IsHorrorMode = true;

			if (IsPetAwakenSkill == true)
			{
				// The pet value fills only the slots whose table power is positive: table powers 0
				// and 12 with pet SkillPower 20 give 0 and 20. TempSkillPower2 is SkillPower2
				// percent of atkPW.
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = (float)TempAwakenPet.SkillPower;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = (float)TempAwakenPet.SkillPower;

				TempAwakenPet.TempSkillPower2 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower2 / 100.0f;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffSkillPower2 = _AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.BURN_DAMAGE_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.BURN_DAMAGE_TYPE) {
			// Damage-over-time powers are percentages of the attacker's atkPW: atkPW 500 with
			// power 8 gives 500 * 8 / 100 = 40; the pet path again fills only slots whose table
			// power is positive.
			if (IsPetAwakenSkill == true)
			{
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower / 100.0f;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower / 100.0f;
			}
	        else
	        {
				BuffSkillPower1 = _AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower1 / 100.0f;
				BuffSkillPower2 = _AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower2 / 100.0f;
	        }
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.SHOCK_DAMAGE_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
		{
			if (IsPetAwakenSkill == true)
			{
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower / 100.0f;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower / 100.0f;

				// Shock with a pet skill also derives TempSkillPower3 as SkillPower3 percent of
				// atkPW.
				TempAwakenPet.TempSkillPower3 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower3 / 100.0f;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower1 / 100.0f;
				BuffSkillPower2 = _AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower2 / 100.0f;
			}
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
		{
			if (IsPetAwakenSkill == true)
			{
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower / 100.0f;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower / 100.0f;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower1 / 100.0f;
				BuffSkillPower2 = _AttackCombatData.atkPW * _AttackCombatData.SecondSkillData.BuffSkillPower2 / 100.0f;
			}
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
		{
			// Move speed down keeps its powers unscaled by atkPW, and its pet path also derives
			// TempSkillPower2 from atkPW like horror.
			if (IsPetAwakenSkill == true)
			{
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = (float)TempAwakenPet.SkillPower;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = (float)TempAwakenPet.SkillPower;

				TempAwakenPet.TempSkillPower2 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower2 / 100.0f;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffSkillPower2 = _AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
		{
			if (IsPetAwakenSkill == true)
			{
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = (float)TempAwakenPet.SkillPower;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = (float)TempAwakenPet.SkillPower;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffSkillPower2 = _AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
		{
			if (IsPetAwakenSkill == true)
			{
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = (float)TempAwakenPet.SkillPower;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = (float)TempAwakenPet.SkillPower;
				
				// A pet-driven attack power down also raises IsPetAwakenWeaponChangeling.
				IsPetAwakenWeaponChangeling = true;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffSkillPower2 = _AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
		{
			if (IsPetAwakenSkill == true)
			{
				if (_AttackCombatData.SecondSkillData.BuffSkillPower1 > 0)
					BuffSkillPower1 = (float)TempAwakenPet.SkillPower;
				if (_AttackCombatData.SecondSkillData.BuffSkillPower2 > 0)
					BuffSkillPower2 = (float)TempAwakenPet.SkillPower;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffSkillPower2 = _AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.SILENCE_TYPE ||
		    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.SILENCE_TYPE)
		{
			IsSilenceMode = true;

			// Silence sets no power slots; a pet skill only derives TempSkillPower as SkillPower
			// percent of atkPW.
			if (IsPetAwakenSkill == true)
				TempAwakenPet.TempSkillPower = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower / 100.0f;
		}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE ||
		    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)	
		{
			// Curse damage follows the same slot rule as stone, and a pet skill also raises
			// IsPetAwakenDestroySoul.
			IsCurseAddDamageMode = true;

			if (IsPetAwakenSkill == true)
			{
				IsPetAwakenDestroySoul = true;
				if (_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)
					CurseAddDamage_Damage = (float)TempAwakenPet.SkillPower;
	            else CurseAddDamage_Damage = (float)TempAwakenPet.SkillPower;
	        }
	        else
	        {
				if (_AttackCombatData.SecondSkillData.BuffType1 == _AttackCombatData.SecondSkillData.BuffIndex)
					CurseAddDamage_Damage = _AttackCombatData.SecondSkillData.BuffSkillPower1;
	            else CurseAddDamage_Damage = _AttackCombatData.SecondSkillData.BuffSkillPower2;
	        }
	   	}
		else if (_AttackCombatData.SecondSkillData.BuffType1 == BUFF_TYPE.FROST_TYPE ||
			    _AttackCombatData.SecondSkillData.BuffType2 == BUFF_TYPE.FROST_TYPE)
		{

			if (IsPetAwakenSkill == true)
			{
				// Unlike the other pet paths, frost takes SkillPower and SkillPower2 as-is without
				// checking the table slots.
				BuffSkillPower1 = (float)TempAwakenPet.SkillPower;
				BuffSkillPower2 = (float)TempAwakenPet.SkillPower2;
			}
			else
			{
				BuffSkillPower1 = _AttackCombatData.SecondSkillData.BuffSkillPower1;
				BuffSkillPower2 = _AttackCombatData.SecondSkillData.BuffSkillPower2;
			}
		}

		// Keyed on BuffIndex rather than the types, so TempSkillPower3 is set for a frost index
		// whichever type branch ran above.
		if (_AttackCombatData.SecondSkillData.BuffIndex == BUFF_TYPE.FROST_TYPE)
		{
			if (IsPetAwakenSkill == true)
			{
				TempAwakenPet.TempSkillPower3 = _AttackCombatData.atkPW * (float)TempAwakenPet.SkillPower3 / 100.0f;
			}
		}

		// Synastry adjustment depends on this manager's type; types not listed here keep the
		// powers computed above.
		switch(_ObjectActionManagerType)
		{
		case ObjectActionManagerType.LeaderAction:

			switch(_AttackCombatData.CreatureType)
			{
			case CREATURE_TYPE.MONSTER_TYPE:

				// Adjustment needs a MonsterAction on the attacker transform; every power,
				// including the pet fields whether or not a pet skill applied, passes through
				// GetDamageData with the attacker data.
				MonsterAction _monsterAction = _AttackTransform.GetComponent<MonsterAction>();

				if (_monsterAction != null)
				{
					BuffSkillPower1 = _LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, BuffSkillPower1);
					BuffSkillPower2 = _LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, BuffSkillPower2);

					TempAwakenPet.SkillPower = _LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, TempAwakenPet.SkillPower);
					TempAwakenPet.SkillPower2 = _LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, TempAwakenPet.SkillPower2);
					TempAwakenPet.SkillPower3 =_LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, TempAwakenPet.SkillPower3);

					TempAwakenPet.TempSkillPower = _LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, TempAwakenPet.TempSkillPower);
					TempAwakenPet.TempSkillPower2 = _LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, TempAwakenPet.TempSkillPower2);
					TempAwakenPet.TempSkillPower3 = _LeaderSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, TempAwakenPet.TempSkillPower3);
				}

			break;
			}

			break;

		case ObjectActionManagerType.PvpAction:
		case ObjectActionManagerType.RTAAction:

			switch(_AttackCombatData.CreatureType)
			{
			// Only hero attackers are adjusted in PvP and RTA; other creature types keep their
			// powers.
			case CREATURE_TYPE.HERO_TYPE:

				HeroSynastryTable.HeroSynastryData heroSynastryTableData = null;
                SYNASTRY_HERO EnemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
                SYNASTRY_KIND EnemySynastryKind = SYNASTRY_KIND.NONE_TYPE;

                // Linear search of HeroTable.bases for the row whose uidx equals the attacker Idx;
                // no match leaves both enemy values at NONE_TYPE.
                HeroBases _heroBases = TableManagerCS.instance.HeroTable.bases.Find(delegate (HeroBases row) {
					return row.uidx == _AttackCombatData.Idx;
				});

				if (_heroBases != null)
				{
					// Category example: hero_synastry 2 maps to NORMAL_TYPE, 5 to DEVILRAID_TYPE,
					// 0 to NONE_TYPE.
					if (_heroBases.hero_synastry.Equals(0) == true )
                    {
						EnemySynastryHeroType = SYNASTRY_HERO.NONE_TYPE;
                    }
						else if (0 < _heroBases.hero_synastry && _heroBases.hero_synastry <= 3)
                    {
						EnemySynastryHeroType = SYNASTRY_HERO.NORMAL_TYPE;
                    }
						else if (3 < _heroBases.hero_synastry && _heroBases.hero_synastry <= 6)
                    {
						EnemySynastryHeroType = SYNASTRY_HERO.DEVILRAID_TYPE;
                    }
					// The kind is the raw hero_synastry value cast to the enum, even outside 1..6,
					// where the category stays NONE_TYPE and no adjustment can follow.
					EnemySynastryKind = (SYNASTRY_KIND)_heroBases.hero_synastry;
				}

                if (EnemySynastryKind != SYNASTRY_KIND.NONE_TYPE)
                {
    				// Finds the synastry row whose synastry_type equals the attacker's kind; null
    				// when none exists, which blocks any adjustment.
    				heroSynastryTableData = TableManagerCS.instance.HeroSynastryTable.hero_synastry.Find(delegate (HeroSynastryTable.HeroSynastryData row) {
    					return row.synastry_type == (int)EnemySynastryKind;
    				});

                }

				// Branches on this object's own category; powers change only when the attacker's
				// category equals it and a synastry row was found.
				switch(SynastryHeroType)
				{
				case SYNASTRY_HERO.NONE_TYPE:

					break;

				case SYNASTRY_HERO.NORMAL_TYPE:

					if (heroSynastryTableData != null && EnemySynastryHeroType == SYNASTRY_HERO.NORMAL_TYPE)
					{
                        // Only positive values are transformed, each by getSynastryChangePower
                        // with the attacker's row and this object's SynastryKind; zero or negative
                        // values are kept.
                        if (BuffSkillPower1 > 0)
                            BuffSkillPower1 = getSynastryChangePower(BuffSkillPower1, heroSynastryTableData, SynastryKind);
                        if (BuffSkillPower2 > 0)
                            BuffSkillPower2 = getSynastryChangePower(BuffSkillPower2, heroSynastryTableData, SynastryKind);

                        if (TempAwakenPet.SkillPower > 0)
                            TempAwakenPet.SkillPower = getSynastryChangePower(TempAwakenPet.SkillPower, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.SkillPower2 > 0)
                            TempAwakenPet.SkillPower2 = getSynastryChangePower(TempAwakenPet.SkillPower2, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.SkillPower3 > 0)
                            TempAwakenPet.SkillPower3 = getSynastryChangePower(TempAwakenPet.SkillPower3, heroSynastryTableData, SynastryKind);

                        if (TempAwakenPet.TempSkillPower > 0)
                            TempAwakenPet.TempSkillPower = getSynastryChangePower(TempAwakenPet.TempSkillPower, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.TempSkillPower2 > 0)
                            TempAwakenPet.TempSkillPower2 = getSynastryChangePower(TempAwakenPet.TempSkillPower2, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.TempSkillPower3 > 0)
                            TempAwakenPet.TempSkillPower3 = getSynastryChangePower(TempAwakenPet.TempSkillPower3, heroSynastryTableData, SynastryKind);
					}

					break;

				case SYNASTRY_HERO.DEVILRAID_TYPE:

					// Same positive-only transformation for two DEVILRAID_TYPE sides.
					if (heroSynastryTableData != null && EnemySynastryHeroType == SYNASTRY_HERO.DEVILRAID_TYPE)
					{
                        if (BuffSkillPower1 > 0)
                            BuffSkillPower1 = getSynastryChangePower(BuffSkillPower1, heroSynastryTableData, SynastryKind);
                        if (BuffSkillPower2 > 0)
                            BuffSkillPower2 = getSynastryChangePower(BuffSkillPower2, heroSynastryTableData, SynastryKind);

                        if (TempAwakenPet.SkillPower > 0)
    						TempAwakenPet.SkillPower = getSynastryChangePower(TempAwakenPet.SkillPower, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.SkillPower2 > 0)
                            TempAwakenPet.SkillPower2 = getSynastryChangePower(TempAwakenPet.SkillPower2, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.SkillPower3 > 0)
                            TempAwakenPet.SkillPower3 = getSynastryChangePower(TempAwakenPet.SkillPower3, heroSynastryTableData, SynastryKind);

                        if (TempAwakenPet.TempSkillPower > 0)
						    TempAwakenPet.TempSkillPower = getSynastryChangePower(TempAwakenPet.TempSkillPower, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.TempSkillPower2 > 0)
                            TempAwakenPet.TempSkillPower2 = getSynastryChangePower(TempAwakenPet.TempSkillPower2, heroSynastryTableData, SynastryKind);
                        if (TempAwakenPet.TempSkillPower3 > 0)
                            TempAwakenPet.TempSkillPower3 = getSynastryChangePower(TempAwakenPet.TempSkillPower3, heroSynastryTableData, SynastryKind);
					}

					break;
				}

				break;
			}
			break;
		}

		BuffObjectData _CurrentBuffObjectData = new BuffObjectData();
		// Trouble objects are built from the buff index and whether a pet skill applied.
		_CurrentBuffObjectData.BuffObjectList = InitBuffTroubleObjects(_AttackCombatData.SecondSkillData.BuffIndex, IsPetAwakenSkill, false);
		_CurrentBuffObjectData.BuffIndex = _AttackCombatData.SecondSkillData.BuffIndex;
		_CurrentBuffObjectData.BuffType1 = _AttackCombatData.SecondSkillData.BuffType1;
		_CurrentBuffObjectData.BuffSkillPower1 = BuffSkillPower1;
		_CurrentBuffObjectData.BuffType2 = _AttackCombatData.SecondSkillData.BuffType2;
		_CurrentBuffObjectData.BuffSkillPower2 = BuffSkillPower2;
		_CurrentBuffObjectData.uIdx = _AttackCombatData.Idx;
		_CurrentBuffObjectData.CreatureType = _AttackCombatData.CreatureType;

		// A pet skill's SkillTime replaces the table duration.
		float fBuffSkillTime = _AttackCombatData.SecondSkillData.BuffSkillTime;

		if (IsPetAwakenSkill == true)
		{
			fBuffSkillTime = TempAwakenPet.SkillTime;
		}
		
		_CurrentBuffObjectData.BuffSkillTime = fBuffSkillTime;
		_CurrentBuffObjectData.BuffSkillChance = tempSkillChance;
		// Start times begin at 0 for the new entry.
		_CurrentBuffObjectData.BuffStartTime = 0.0f;
		_CurrentBuffObjectData.BuffTicStartTime = 0.0f;
		_CurrentBuffObjectData.IsPetAwakenSkill = IsPetAwakenSkill;
		// CopyFrom stores the pet data including any synastry-adjusted values from above.
		_CurrentBuffObjectData.AwakenPetSkilldata.CopyFrom(TempAwakenPet);

		// Added before recolouring so GetTroubleDataColor sees the new entry with all earlier
		// ones.
		pLeaderData.TroubleDataList.Add(_CurrentBuffObjectData);

		setObjectColor( GetTroubleDataColor(pLeaderData.TroubleDataList) );

		// Each successful debuff overwrites TroubleMonsterID with this attacker's Idx.
		TroubleMonsterID = _AttackCombatData.Idx;

		// Logs the attacker name and Idx on each successful debuff.
		Debug.LogWarning(_AttackTransform.name + " :::: _AttackCombatData:" + _AttackCombatData.Idx); 

		return true;
	}
}
