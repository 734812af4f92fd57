/*
 * Runs the per-frame checks and effects for a unit's special passive skills, its heals and its two
 * primary-skill cooldowns, all on the shared pLeaderData. Each Update* passive method works the
 * same way: it finds the passive with IsCorrectPassive, clears a chain of guards, stamps the
 * passive with SetPassiveData, then calls a matching *Active method that sets the manager flag and
 * the passive's IsOnceActive/IsPassiveActive and spawns effects. Effects on other units live in
 * TargetPassiveEffectObjectList and are matched by name substring when removed. Removing an effect
 * also calls Send_RealTimeArenaDamageEffect with its name before destroying it locally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Soccer;

public partial class ObjectActionManager : MonoBehaviour {

	#region Divine Shield Effect

	/* Divine Shield Effect */
	protected void UpdateDivineShield()
	{
		// Filled by IsCorrectPassive; it is used as an index into PassiveSkillList, so every later
		// line relies on that call having returned true.
		int PassiveID;
		if(!IsCorrectPassive(AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE, out PassiveID))
			return;
		
		if(bDivineShield)
			return;
		
		if(IsHeroDeath)
			return;
		
		// Fires only once HP drops to the StandardHp percentage of max. For example, maxHp 1000
		// and StandardHp 30 give a 300 HP threshold, so at 301 HP this returns.
		if(pLeaderData.CurrentHP > pLeaderData.Datas.maxHp * (pLeaderData.PassiveSkillList[PassiveID].StandardHp / 100f))
			return;
		
		// IsOnceActive is never cleared here, so the shield can trigger at most once until
		// something outside this method resets it.
		if(pLeaderData.PassiveSkillList[PassiveID].IsOnceActive)
			return;
		
		if (pLeaderData.PassiveSkillList[PassiveID].IsPassiveActive)
			return;
		
		// The shield size is SkillPower percent of max HP. For example, maxHp 1000 and SkillPower
		// 20 give a 200 HP shield, stored in fShieldHP.
		float value = pLeaderData.Datas.maxHp * (pLeaderData.PassiveSkillList[PassiveID].SkillPower / 100f);
		// SetPassiveData runs before DivineShieldActive, so the passive is stamped before its
		// flags and shield value are set.
		SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE);
		DivineShieldActive(value);
		
		CreateEffectObject("Re_Effect/passive/e_divine_protection_start", EFFECT_ROOT_TYPE.GROUND_TYPE); //신성한 보호막 시작
	}
	
	protected void DivineShieldActive(float value)
	{
		// Walks the whole list rather than using the found index, so every DIVINE_SHIELD_TYPE
		// entry gets the same flags, shield value and its own effect.
		for(int i=0; i<pLeaderData.PassiveSkillList.Count; i++)
		{
			if(pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE)
			{
				bDivineShield = true;
				
				pLeaderData.PassiveSkillList[i].IsOnceActive = true;
				pLeaderData.PassiveSkillList[i].IsPassiveActive = true;
				pLeaderData.PassiveSkillList[i].fShieldHP = value;
				
				// Turns on the separate shield gauge under the billboard while the shield holds
				// HP.
				UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(true);
				pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/passive/e_divine_protection"
				                                                                               , EFFECT_ROOT_TYPE.GROUND_TYPE)); //신성한 보호막
			}
		}
	}

	#endregion

	#region AwEquipOpt2 (Trouble, Buff 동시에 없을 때만 & Start 시에만 설치)
	
	// 어빌리티의 AwEquipOptBuff 는 다른 스킬 Buff의 생성 이펙트이므로, Buff 아님.
	public void SetAwEquipOptType02(BuffData Data)
	{
		// Data.BuffIndex is checked against BuffType1 and BuffType2 of the existing buffs. Only a
		// regular buff of the same type blocks this; earlier AwEquipOpt entries do not.
		if(GetAwEquipOptBuffPossibility(Data.BuffIndex))
		{
			BuffObjectData buffobject = new BuffObjectData();
			// 이펙트 생성
			buffobject.BuffObjectList = InitBuffTroubleObjects(Data.BuffIndex, Data.IsPetAwakenSkill, false);
			
			for(int i=0; i<buffobject.BuffObjectList.BuffEffectList.Count; i++)
			{
				// Each spawned effect gets a particle controller timed to BuffSkillTime, so the
				// visual lasts as long as the buff entry.
				buffobject.BuffObjectList.BuffEffectList[i].AddComponent<EffectParticleControl>().InitEffectParticleControl(Data.BuffSkillTime);
			}		
			
			// 이펙트 시간 (BUff 와 동일)
			buffobject.BuffIndex = Data.BuffIndex;
			buffobject.BuffType1 = Data.BuffType1;
			buffobject.BuffSkillPower1 = Data.BuffSkillPower1;
			buffobject.BuffSkillTime = Data.BuffSkillTime;
			buffobject.BuffSkillChance = Data.BuffSkillChance;
			
			// Both timers start at zero, so the entry counts its full BuffSkillTime from the
			// moment it is added.
			buffobject.BuffStartTime = 0.0f;
			buffobject.BuffTicStartTime = 0.0f;
			
			// IsAwEquipOpt marks this entry so GetAwEquipOptBuffPossibility does not treat it as a
			// blocking regular buff.
			buffobject.IsAwEquipOpt = true;
			
			buffobject.IsPetAwakenSkill = Data.IsPetAwakenSkill;
			buffobject.AwakenPetSkilldata.CopyFrom(Data.AwakenPetSkilldata);
			
			pLeaderData.BuffDataList.Add(buffobject);
		}
	}

	/// <summary>
	/// Returns true on an empty list or when no matching buff exists, and false on the first match
	/// that is not an AwEquipOpt entry.
	/// </summary>
	bool GetAwEquipOptBuffPossibility(BUFF_TYPE _Type)
	{
		for(int i=0; i<pLeaderData.BuffDataList.Count; i++)
		{
			if( (pLeaderData.BuffDataList[i].BuffType1 == _Type) ||
			    (pLeaderData.BuffDataList[i].BuffType2 == _Type) )
			{
				if (!pLeaderData.BuffDataList[i].IsAwEquipOpt)
					return false;
			}
		}
		return true;
	}

	#endregion

	#region Trouble Misc

	/// <summary>
	/// Chooses the tint of the trouble that ends soonest, skipping troubles whose colour is clear,
	/// and falls back to ObjectColor. For example, red with 3 s left and blue with 5 s left gives
	/// red.
	/// </summary>
	protected Color GetTroubleDataColor(List<BuffObjectData> _TroubleDataList)
	{
		if(_TroubleDataList.Count <= 0 )
			return ObjectColor;
		
		// Because min starts at 100, a trouble with 100 or more seconds left is never chosen. If
		// no trouble qualifies, troublecolor stays clear and the fallback below applies.
		float min = 100f;
		Color troublecolor = Color.clear;
		
		for(int i=0; i<_TroubleDataList.Count; i++)
		{	
			if(_TroubleDataList[i].BuffObjectList.BuffColor == Color.clear)
				continue;
			
			// The remaining time is the full duration minus the elapsed time held in
			// BuffStartTime.
			float start = _TroubleDataList[i].BuffSkillTime - _TroubleDataList[i].BuffStartTime;

			if(min > start)
			{
				min = start;
				troublecolor = _TroubleDataList[i].BuffObjectList.BuffColor;
			}
		}
		
		if(troublecolor == Color.clear)
			return ObjectColor;

		return troublecolor;
	}

	#endregion

	#region Destroy Overlab Effect

	/// <summary>
	/// For troubles whose BuffIndex equals _Type, this destroys their effect objects so that a new
	/// effect of that type does not stack visually. The trouble entries themselves stay in the
	/// list.
	/// </summary>
	void DestroyOverlabTroubleEffect(BUFF_TYPE _Type)
	{
		// Trouble
		if(pLeaderData.TroubleDataList.Count > 0 )
		{
			for(int i=0; i<pLeaderData.TroubleDataList.Count; i++)
			{
				if(pLeaderData.TroubleDataList[i] != null)
				{
					if(pLeaderData.TroubleDataList[i].BuffIndex == _Type)
					{
						if(pLeaderData.TroubleDataList[i].BuffObjectList != null)
						{
							// Walks backwards through the effects, telling the network side each
							// effect's name before destroying it.
							for(int k=pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Count-1; k>=0; k--)
							{
								if(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[k] != null)
								{
									Send_RealTimeArenaDamageEffect(
										pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[k].name,
										EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
									Destroy(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[k]);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Does the same as the trouble version, but for BuffDataList entries whose BuffIndex equals
	/// _Type.
	/// </summary>
	void DestroyOverlabBuffEffect(BUFF_TYPE _Type)
	{
		// Buff
		if(pLeaderData.BuffDataList.Count > 0 )
		{
			for(int i=0; i<pLeaderData.BuffDataList.Count; i++)
			{
				if(pLeaderData.BuffDataList[i] != null)
				{
					if(pLeaderData.BuffDataList[i].BuffIndex == _Type)
					{
						if(pLeaderData.BuffDataList[i].BuffObjectList != null)
						{
							for(int k=pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Count-1; k>=0; k--)
							{
								if(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[k] != null)
								{
									Send_RealTimeArenaDamageEffect(
										pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[k].name,
										EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
									Destroy(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[k]);
								}
							}
						}
					}
				}
			}
		}
	}

	#endregion

	#region Recovery HP

	/// <summary>
	/// Heals the target by a percentage of _MaxHp. For example, _MaxHp 2000 and percent 15 give 300
	/// HP, capped at the target's own Datas.maxHp.
	/// </summary>
	public void SetHealPercent(PlayersData _TargetObjectData, int _MaxHp, float percent, int _GiveObjectUidx = -1)
	{
		int PassiveID;
		// The RESERVATION_TYPE check reads this manager's pLeaderData, not the target, so an
		// active reservation passive here blocks the whole heal.
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveID))
		{
			if(pLeaderData.PassiveSkillList[PassiveID].IsPassiveActive)
			{
				return;
			}
		}

		float plus = percent * 0.01f;
		int value = (int)(_MaxHp*plus);
		_TargetObjectData.CurrentHP += value;
		
		if(_TargetObjectData.CurrentHP > _TargetObjectData.Datas.maxHp)
		{
			_TargetObjectData.CurrentHP = _TargetObjectData.Datas.maxHp;
		}
		
		// The billboard shows the uncapped heal value, even when the cap cut the actual HP gain.
		SetHealCount_Billboard(value, _GiveObjectUidx);
		LoadHealObject(5, false);
	}
	
	/// <summary>
	/// Works like SetHealPercent, but adds a flat amount, truncated to an int, so 12.9 adds 12.
	/// </summary>
	public void SetHealPoint(PlayersData _TargetObjectData, int _MaxHp, float _Point, int _GiveObjectUidx = -1)
	{
		int PassiveID;
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out PassiveID))
		{
			if(pLeaderData.PassiveSkillList[PassiveID].IsPassiveActive)
			{
				return;
			}
		}

		int value = (int)_Point;
		_TargetObjectData.CurrentHP += value;
		
		if(_TargetObjectData.CurrentHP > _TargetObjectData.Datas.maxHp)
		{
			_TargetObjectData.CurrentHP = _TargetObjectData.Datas.maxHp;
		}
		
		SetHealCount_Billboard(value, _GiveObjectUidx);
		LoadHealObject(5, false);
	}

	#endregion

	#region Other Object Passive Effect (Eye Catching, Gravity Area...)
	
	/// <summary>
	/// Spawns the visual that one hero's passive leaves on this unit. Gravity and depraved-area
	/// effects are added only if none already exists, while the helping-hand effect is added on
	/// every call.
	/// </summary>
	public void CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE _Type, bool _bReload = false, PvpAction pvpAction = null)
	{
		if(TargetPassiveEffectObjectList == null)
			TargetPassiveEffectObjectList = new List<GameObject>();

		if(_Type == AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE)
		{
			TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_Rebirth_B", EFFECT_ROOT_TYPE.GROUND_TYPE));    //도우미 손길 상시
		}
		else if(_Type == AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE)
		{
			// If an attention effect is already present, the branch below destroys it and creates
			// a new one, so a repeat call restarts the effect instead of stacking it.
			if(TargetPassiveEffectObjectList.Find(x => x.name.Contains("e_Attention_D")) == null)
			{
				TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_Attention_D", EFFECT_ROOT_TYPE.BONE_TYPE));    //도발
			}
			else
			{
				for(int i=0; i<TargetPassiveEffectObjectList.Count; i++)
				{
					if(TargetPassiveEffectObjectList[i].name.Contains("e_Attention_D"))
					{
						Send_RealTimeArenaDamageEffect("e_Attention_D",
						                               EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
						Destroy(TargetPassiveEffectObjectList[i]);
						TargetPassiveEffectObjectList[i] = null;
						TargetPassiveEffectObjectList.Remove(TargetPassiveEffectObjectList[i]);
					}
				}

				TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_Attention_D", EFFECT_ROOT_TYPE.BONE_TYPE));    //도발
			}
		}
		else if(_Type == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
		{
			if(TargetPassiveEffectObjectList.Find(x => x.name.Contains("e_gravity_D")) == null)
			{
				TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_gravity_D", EFFECT_ROOT_TYPE.GROUND_TYPE));    //중력장
			}
		}
		else if(_Type == AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE)
		{
			// This hit effect is not added to TargetPassiveEffectObjectList, so
			// RemoveTargetPassiveEffect never removes it.
			CreateEffectObject("Re_Effect/re_condition/e_transcendence_power_hit", EFFECT_ROOT_TYPE.GROUND_TYPE);
		}
		else if(_Type == AWAKENING_SKILL_TYPE.DEPRAVED_AREA)
		{
			if(TargetPassiveEffectObjectList.Find(x => x.name.Contains("e_transcendence_disturb")) == null)
			{
				TargetPassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/re_condition/e_transcendence_disturb", EFFECT_ROOT_TYPE.HEAD_TYPE));
			}
		}
	}
	
	#endregion
	
	#region Invincible Passive (Eyes)

	/// <summary>
	/// Has the same guard chain as the divine shield, plus a random roll through IsBuffChance. A
	/// unit below the HP threshold rerolls on every call until the roll succeeds or the passive is
	/// used.
	/// </summary>
	protected void UpdateEyeCatching()
	{
		int PassiveID;
		if(!IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out PassiveID))
			return;
		
		if(bEyeCatchingActive)
			return;
		
		if(IsHeroDeath)
			return;
		
		if(pLeaderData.CurrentHP > pLeaderData.Datas.maxHp * (pLeaderData.PassiveSkillList[PassiveID].StandardHp / 100f))
			return;
		
		if(pLeaderData.PassiveSkillList[PassiveID].IsOnceActive)
			return;
		
		if (pLeaderData.PassiveSkillList[PassiveID].IsPassiveActive)
			return;
		
		if(!IsBuffChance(PassiveID))
			return;
		
		SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE);
		EyeCatchingActive();
	}

	protected void EyeCatchingActive()
	{
		for(int i=0; i<pLeaderData.PassiveSkillList.Count; i++)
		{
			if(pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE)
			{
				// If the elapsed time in PassiveStartTime has already reached SkillTime, this
				// returns without setting any flag.
				if(pLeaderData.PassiveSkillList[i].PassiveStartTime >= pLeaderData.PassiveSkillList[i].SkillTime)
					return;
				
				bEyeCatchingActive = true;
				// bPassiveEffectStart is shared with gravity area, and other code reads and clears
				// it through GetBPassiveEffectStart and SetBPassiveEffect.
				bPassiveEffectStart = true;
				pLeaderData.PassiveSkillList[i].IsOnceActive = true;
				pLeaderData.PassiveSkillList[i].IsPassiveActive = true;
				
				if(pLeaderData.PassiveSkillList[i].PassiveEffectObjectList == null)
					pLeaderData.PassiveSkillList[i].PassiveEffectObjectList = new List<GameObject>();
				
				pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_Attention", EFFECT_ROOT_TYPE.GROUND_TYPE));   //도발 원
				
				pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/shild_invincible", EFFECT_ROOT_TYPE.GROUND_TYPE));    //무적 보호막
				// Spawns two effects, a taunt circle and an invincibility shield, and tracks both
				// on the passive, plus a floating text that is not tracked.
				CreateEffectText("Re_Effect/re_condition/new_text/Invincible_text", BUFF_TYPE.NONE_TYPE);
			}
		}
	}

	public bool GetBEyeCatchingActive() { return bEyeCatchingActive; }
	
	public bool GetBEyeCatchingActiveEnd() { return bEyeCatchingActiveEnd; }
	
	public void SetBEyeCatchingActiveEnd(bool Active) { bEyeCatchingActiveEnd = Active; }

	public bool GetBPassiveEffectStart() { return bPassiveEffectStart; }

	public void SetBPassiveEffect(bool active = false) { bPassiveEffectStart = active; }

	#endregion
	
	#region GravityArea Passive 1.Set GravityAreaEffect // 2.PassivePower

	/// <summary>
	/// Has no HP threshold, unlike eye catching and the divine shield. It needs only a living hero,
	/// a passive not yet used, and a successful IsBuffChance roll.
	/// </summary>
	protected void UpdateGravityArea()
	{
		int PassiveID;
		if(!IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveID))
			return;
		
		if(bGravityAreaActive)
			return;
		
		if(IsHeroDeath)
			return;
		
		if(pLeaderData.PassiveSkillList[PassiveID].IsOnceActive)
			return;
		
		if (pLeaderData.PassiveSkillList[PassiveID].IsPassiveActive)
			return;
		
		if(!IsBuffChance(PassiveID))
			return;
		
		SetPassiveData(pLeaderData, AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE);
		GravityAreaActive();
	}

	protected void GravityAreaActive()
	{
		for(int i=0; i<pLeaderData.PassiveSkillList.Count; i++)
		{
			if(pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
			{
				if(pLeaderData.PassiveSkillList[i].PassiveStartTime >= pLeaderData.PassiveSkillList[i].SkillTime)
					return;
				
				bGravityAreaActive = true;
				bPassiveEffectStart = true;
				pLeaderData.PassiveSkillList[i].IsOnceActive = true;
				pLeaderData.PassiveSkillList[i].IsPassiveActive = true;
				
				// The type is passed in, but SetGravityAreaEffectActive looks again for every
				// GRAVITY_AREA_TYPE passive on its own.
				SetGravityAreaEffectActive(pLeaderData.PassiveSkillList[i].PassiveType);
			}
		}
	}

	protected void SetGravityAreaEffectActive(AWAKENING_SKILL_TYPE type)
	{
		GameObject TargetObject = new GameObject();
		
		for(int i=0; i<pLeaderData.PassiveSkillList.Count; i++)
		{
			if(pLeaderData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
			{
				if(pLeaderData.PassiveSkillList[i].PassiveEffectObjectList == null)
					pLeaderData.PassiveSkillList[i].PassiveEffectObjectList = new List<GameObject>();
				
				pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Add(CreateEffectObject("Re_Effect/buff/e_gravity_zone", EFFECT_ROOT_TYPE.GROUND_TYPE));    //중력의 장
			}
		}
	}

	public bool GetBGravityAreaActive() { return bGravityAreaActive; }
	
	public void SetBGravityAreaActive(bool _Active) { bGravityAreaActive = _Active; }
	 
	/// <summary>
	/// Applies the gravity-area stat change to _PData and schedules its removal. A failed roll
	/// returns from the whole method, so later list entries are not checked.
	/// </summary>
	public void SetSkillThirdBuffData(PlayersData _PData)
	{
		for(int i=0; i<_PData.PassiveSkillList.Count; i++)
		{
			if(_PData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
			{
				float StatTime = _PData.PassiveSkillList[i].SkillTime;
				float SkillChance = _PData.PassiveSkillList[i].SkillChance;
				
				// Rolls a float in 0–100 against SkillChance. With SkillChance 30, a roll of 30.5
				// returns and a roll of 30 proceeds.
				if(UnityEngine.Random.Range(0.0f, 100.0f) > SkillChance)
					return;
				
				float cooltime;
				
				switch(_PData.PassiveSkillList[i].PassiveType)
				{
				case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE:
					ChangePassiveStat(_PData.PassiveSkillList[i], true, false);	
					// Only the remaining duration is waited for. For example, SkillTime 10 with
					// PassiveStartTime 4 waits 6 seconds.
					cooltime = StatTime - _PData.PassiveSkillList[i].PassiveStartTime;
					// CoroutineType keeps only the latest coroutine, so StopEffectCoroutine and
					// OnDestroy can stop only that one.
					CoroutineType = StartCoroutine(RemoveSkillThirdBuffData(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, cooltime, _PData.PassiveSkillList[i]));
					break;
				}
			}
		}
	}
	
	public void StopEffectCoroutine ()
	{
		if(CoroutineType != null)
		{
			StopCoroutine(CoroutineType);
		}
	}
	
	void OnDestroy ()
	{
		if(CoroutineType != null)
		{
			StopCoroutine(CoroutineType);
		}
	}
	
	/// <summary>
	/// After the wait, this reverses the stat change (its third argument is true here and false
	/// when applied), removes the gravity visuals, and clears bGravityAreaActive so
	/// UpdateGravityArea can run again.
	/// </summary>
	private IEnumerator RemoveSkillThirdBuffData(AWAKENING_SKILL_TYPE SkillType, float SkillTime, PassiveData PData)
	{
		yield return new WaitForSeconds(SkillTime);
		
		switch(SkillType)
		{
		case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE:
			ChangePassiveStat(PData, true, true);
			RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE);
			bGravityAreaActive = false;
			break;
		}
	}
	
	/// <summary>
	/// Does the same teardown at once. It does not stop a coroutine still held in CoroutineType;
	/// StopEffectCoroutine does that.
	/// </summary>
	public void RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE SkillType, PassiveData PData)
	{
		switch(SkillType)
		{
		case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE:
			ChangePassiveStat(PData, true, true);
			RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE);
			bGravityAreaActive = false;
			break;
		}
	}

	public bool GetIsInvensible() { return IsInvensible; }

	#endregion
	
	#region Backup
	/// <summary>
	/// Builds the vampire-area visual and attaches an AreaEffectSkill in DOT_DAMAGE mode, using
	/// e_blood_D as its hit effect. The object is returned, so the caller owns it and must destroy
	/// it.
	/// </summary>
	protected GameObject SetVampireAreaEffectActive(BUFF_TYPE _type)
	{
		GameObject awakenEffect = CreateEffectObject("Re_Effect/passive/e_vampirearea", EFFECT_ROOT_TYPE.GROUND_TYPE);
		GameObject hitobj = ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_blood_D") as GameObject;

		awakenEffect.AddComponent<AreaEffectSkill>().
			InitBuffAreaEffectSkill(CurrentTransform, PlayCombatData,
			                        9999999f, 0, 1.0f, false, 
			                        hitobj, _type, AREA_EFFECT_SKILL_TYPE.DOT_DAMAGE);

		return awakenEffect;
	}
	#endregion

	#region Passive Effect Evasion
	
	/// <summary>
	/// Removes tracked effects by name substring for one passive type. The NONE_TYPE default
	/// destroys every tracked effect and empties the list.
	/// </summary>
	public void RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE _Type = AWAKENING_SKILL_TYPE.NONE_TYPE)
	{
		if(TargetPassiveEffectObjectList == null)
			return;
		
		switch(_Type)
		{
		case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE :
			for(int i=0; i<TargetPassiveEffectObjectList.Count; i++)
			{
				if(TargetPassiveEffectObjectList[i].name.Contains("e_gravity_D"))
				{
					Send_RealTimeArenaDamageEffect(TargetPassiveEffectObjectList[i].name,
					                               EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
					Destroy(TargetPassiveEffectObjectList[i]);
					TargetPassiveEffectObjectList[i] = null;
					TargetPassiveEffectObjectList.Remove(TargetPassiveEffectObjectList[i]);
				}
			}
			break;
		case AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE :
			for(int i=0; i<TargetPassiveEffectObjectList.Count; i++)
			{
				if(TargetPassiveEffectObjectList[i].name.Contains("e_Attention_D"))
				{
					Send_RealTimeArenaDamageEffect(TargetPassiveEffectObjectList[i].name,
					                               EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
					Destroy(TargetPassiveEffectObjectList[i]);
					TargetPassiveEffectObjectList[i] = null;
					TargetPassiveEffectObjectList.Remove(TargetPassiveEffectObjectList[i]);
				}
			}
			break;
		case AWAKENING_SKILL_TYPE.DEPRAVED_AREA :
			for(int i=0; i<TargetPassiveEffectObjectList.Count; i++)
			{
				if(TargetPassiveEffectObjectList[i].name.Contains("e_transcendence_disturb"))
				{
					Send_RealTimeArenaDamageEffect(TargetPassiveEffectObjectList[i].name,
					                               EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
					Destroy(TargetPassiveEffectObjectList[i]);
					TargetPassiveEffectObjectList[i] = null;
					TargetPassiveEffectObjectList.Remove(TargetPassiveEffectObjectList[i]);
				}
			}
			break;
		case AWAKENING_SKILL_TYPE.NONE_TYPE :
			// Skips null slots, sends each remaining name, then clears the list after destroying.
			for(int i=0; i<TargetPassiveEffectObjectList.Count; i++)
			{
				if(TargetPassiveEffectObjectList[i] != null)
				{
					Send_RealTimeArenaDamageEffect(TargetPassiveEffectObjectList[i].name,
					                               EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);		
					Destroy(TargetPassiveEffectObjectList[i]);
					TargetPassiveEffectObjectList[i] = null;
				}
			}
			TargetPassiveEffectObjectList.Clear();
			break;
		}
		
	}
	
	#endregion
	
	#region Reset Normal Passive
	
	/// <summary>
	/// Clears the gravity passive's start time and both use flags, and resets bGravityAreaActive,
	/// so the passive can trigger again.
	/// </summary>
	private void InitGravityArea()
	{
		int PassiveID;
		if(pLeaderData.PassiveSkillList == null)
			return;
		
		if(IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveID))
		{
			pLeaderData.PassiveSkillList[PassiveID].IsPassiveActive = false;
			pLeaderData.PassiveSkillList[PassiveID].PassiveStartTime = 0.0f;
			pLeaderData.PassiveSkillList[PassiveID].IsOnceActive = false;
			bGravityAreaActive = false;
		}
	}
	
	#endregion

	bool IsBuffChance(int PassiveID)
	{
		if(pLeaderData.PassiveSkillList[PassiveID] == null)
		{
			Debug.LogError("PvpAction.PassiveSkilData null!");
			return false;
		}
		
		// Range(1, 101) with ints gives 1–100 inclusive. SkillChance 25 passes on rolls 1 to 25,
		// and SkillChance 0 never passes.
		return UnityEngine.Random.Range(1, 101) <= pLeaderData.PassiveSkillList[PassiveID].SkillChance;
	}
	
	protected IEnumerator CoroutineReceiveEffectPetCheerUp() {
		// The delay is the game constant scaled by 0.1, so a constant of 5 waits half a second.
		yield return new WaitForSeconds(ServerCommon.GameConstraints.LeaderReceiveAwakenPetCheerUpEffectTime * 0.1f);
		CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CheerUpHero_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
	}
	
	#region Super Awaken Skil (Add BattlePoint)
	
	/// <summary>
	/// Adds skill battle points to the second primary skill only while it is not cooling down. The
	/// leader and the PvP/RTA managers call different add methods.
	/// </summary>
	public void UpdateSuperAwakenSkillBattlePoint()
	{
		if(pLeaderData.PrimarySkillData2 == null)
			return;
		
		if(pLeaderData.PrimarySkillData2.optionidx <= 0)
			return;
		
		if(!pLeaderData.IsAwakenPrimary2SkillCoolTime)
		{
			switch(_ObjectActionManagerType)
			{
			case ObjectActionManagerType.LeaderAction :
				pLeaderData.PrimarySkillData2.AddLeaderSkillBattlePoint();
				break;
				
			case ObjectActionManagerType.PvpAction :
			case ObjectActionManagerType.RTAAction :
				pLeaderData.PrimarySkillData2.AddPvPSkillBattlePoint();
				break;
			}
		}
	}
	#endregion
	
	#region Skill Cool Time
	
	/// <summary>
	/// Called once per frame. It returns true only on the frame the primary-skill cooldown ends and
	/// reports whole seconds left and the fraction elapsed.
	/// </summary>
	public bool UpdatePrimarySkillCoolTimeNumber(bool _IsTestMode, out int TimerCount, out float TimerPersent)
	{
		// When a non-leader manager has the timer stopped, this reports progress without advancing
		// the timer.
		if(_ObjectActionManagerType != ObjectActionManagerType.LeaderAction && bStopPrimary1Timer)
		{
			// For example, skillcool 10 and SkillCoolStartTime 3.4 give TimerCount 6 and
			// TimerPersent 0.34.
			TimerCount = (int)(pLeaderData.Datas.skillcool - pLeaderData.SkillCoolStartTime);
			TimerPersent = pLeaderData.SkillCoolStartTime/pLeaderData.Datas.skillcool;
			return false;
		}
		
		TimerCount = 0;
		TimerPersent = 0.0f;
		
		if(!pLeaderData.IsSkillCoolTime)
			return false;
		
		if(_IsTestMode)
		{
			// Test mode ends the cooldown at once but returns false, so no end-of-cooldown event
			// fires.
			pLeaderData.IsSkillCoolTime = false;
			return false;
		}
		
		pLeaderData.SkillCoolStartTime += Time.deltaTime;
		
		// SkillCoolStartTime is not reset here; it keeps its final value until other code restarts
		// the cooldown.
		if(pLeaderData.SkillCoolStartTime >= pLeaderData.Datas.skillcool)
		{
			pLeaderData.IsSkillCoolTime = false;
			return true;
		}
		
		TimerCount = (int)(pLeaderData.Datas.skillcool - pLeaderData.SkillCoolStartTime);
		TimerPersent = pLeaderData.SkillCoolStartTime/pLeaderData.Datas.skillcool;
		return false;
	}
	
	/// <summary>
	/// Works like UpdatePrimarySkillCoolTimeNumber for the second primary skill. The leader waits
	/// BPTime and the PvP/RTA managers wait ArenaBPTime.
	/// </summary>
	public bool UpdatePrimary2SkillCoolTimeNumber(bool _IsTestMode, out int TimerCount, out float TimerPersent)
	{
		TimerCount = 0;
		TimerPersent = 0.0f;
		
		if(pLeaderData.PrimarySkillData2 == null)
			return false;
		
		if(pLeaderData.PrimarySkillData2.optionidx <= 0)
			return false;
		
		bool isPvp = false;
		
		switch(_ObjectActionManagerType)
		{
		case ObjectActionManagerType.PvpAction :
		case ObjectActionManagerType.RTAAction :
			isPvp = true;
			break;
		}
		
		if(!pLeaderData.IsAwakenPrimary2SkillCoolTime)
			return false;
		
		if(_IsTestMode)
		{
			pLeaderData.IsAwakenPrimary2SkillCoolTime = false;
			return false;
		}
		
		pLeaderData.AwakenPrimary2SkillCoolStartTime += Time.deltaTime;
		
		if(!isPvp)
		{
			if(pLeaderData.AwakenPrimary2SkillCoolStartTime >= (pLeaderData.PrimarySkillData2.BPTime))
			{
				pLeaderData.IsAwakenPrimary2SkillCoolTime = false;
				return true;
			}
			
			TimerCount = (int)(pLeaderData.PrimarySkillData2.BPTime - pLeaderData.AwakenPrimary2SkillCoolStartTime);
			TimerPersent = pLeaderData.AwakenPrimary2SkillCoolStartTime/(pLeaderData.PrimarySkillData2.BPTime);
		}
		else
		{
			if(pLeaderData.AwakenPrimary2SkillCoolStartTime >= (pLeaderData.PrimarySkillData2.ArenaBPTime))
			{
				pLeaderData.IsAwakenPrimary2SkillCoolTime = false;
				return true;
			}
			
			TimerCount = (int)(pLeaderData.PrimarySkillData2.ArenaBPTime - pLeaderData.AwakenPrimary2SkillCoolStartTime);
			TimerPersent = pLeaderData.AwakenPrimary2SkillCoolStartTime/(pLeaderData.PrimarySkillData2.ArenaBPTime);
		}

		return false;
	}
	
	public bool GetPrimary2SkillActivePossible()
	{
		if(pLeaderData.PrimarySkillData2 == null)
			return false;
		
		if(pLeaderData.PrimarySkillData2.optionidx <= 0)
			return false;
		
		// The skill is ready only once its battle-point scale reaches 1 and no cooldown is
		// running.
		if(pLeaderData.PrimarySkillData2.GetBPScale() >= 1.0f &&
		   !pLeaderData.IsAwakenPrimary2SkillCoolTime)
		{		
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Adds one charge each time more than one second has built up outside the cooldown. During the
	/// cooldown it resets the battle points and the accumulator.
	/// </summary>
	public void UpdateNaturalRecoveryChargeBP()
	{
		if(pLeaderData.PrimarySkillData2 == null)
			return;
		
		if(pLeaderData.PrimarySkillData2.optionidx <= 0)
			return;
		
		if(!pLeaderData.IsAwakenPrimary2SkillCoolTime)
		{
			NaturalRecoveryBP += Time.deltaTime;
			if(NaturalRecoveryBP > 1.0f)
			{
				switch(_ObjectActionManagerType)
				{
				case ObjectActionManagerType.LeaderAction :
					pLeaderData.PrimarySkillData2.AddLeaderChargeBattlePoint();
					break;
					
				case ObjectActionManagerType.PvpAction :
				case ObjectActionManagerType.RTAAction :
					pLeaderData.PrimarySkillData2.AddPvPChargeBattlePoint();
					break;
				}
				
				// Any time past one second is dropped, so for example 1.02 s yields one charge and
				// starts the count again from zero.
				NaturalRecoveryBP = 0.0f;
			}
		}
		else
		{
			pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
			NaturalRecoveryBP = 0.0f;
		}
	}
	
	public SKILL_KIND GetESkillKind() { return eSkillKind; }
	#endregion

	#region Calc Will Passive Stat Data
	/// <summary>
	/// Adds the will passive's two options and its reduction into StatData through CalcWillStat.
	/// Each part is skipped when its index is 0 or below.
	/// </summary>
	private void CalcWillData(PassiveData data, ref Will_Passive_Stat StatData)
	{
		//option
		if(data.OptionIdx > 0)
			CalcWillStat(data.OptionIdx, data.SkillPower, ref StatData);
		
		//option2
		if(data.OptionIdx2 > 0)
			CalcWillStat(data.OptionIdx2, data.SkillPower2, ref StatData);

		// reduction
		if(data.ReductionIdx > 0)
		{
			// A positive reduction rate is negated, so 15 is passed as -15. A rate that is zero or
			// already negative is passed unchanged.
			if(data.ReductionrRte > 0.0f)
				data.ReductionrRte *= -1.0f;

			CalcWillStat(data.ReductionIdx, data.ReductionrRte, ref StatData);
		}
	}
	#endregion
}
