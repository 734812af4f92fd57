/*
 * Applies timed status ailments to the unit this manager drives, and scales skill power by hero
 * type affinity. UpdateTroubleData advances every entry in pLeaderData.TroubleDataList by
 * Time.deltaTime. It then removes the expired entries and undoes their side effects: mode flags,
 * scale, stone texture and effect objects. Each remaining entry then applies its damage ticks and
 * stat reductions. Damage from ailments goes through damageDotType, which takes it from divine
 * shield passives instead of HP while bDivineShield is set. ReloadTroubleObjects rebuilds the
 * effect lists of the current entries without touching their timers.
 */
using UnityEngine;

public partial class ObjectActionManager : MonoBehaviour {

	//시너지(수퍼 / 열등 판단 측정)

	float getSynastryChangePower(float _skillPower, ServerCommon.DataTables.HeroSynastryTable.HeroSynastryData _synastryData,SYNASTRY_KIND _type)
	{
		if(_synastryData.inferiority.Equals(_type))//상대타입이 왼쪽 데이터에 속하면 약화
		{
			_skillPower -= (int)(_skillPower * (_synastryData.dmg_down * 0.01f));
		}
		else if(_synastryData.superiority.Equals(_type))
		{
			_skillPower += (int)(_skillPower * (_synastryData.dmg_up * 0.01f));

			// The reinforce and weakening adjustments are both computed from the same boosted
			// value, so their order does not change the result. For example, 150 with dmg_up 10
			// passes 165 to each.
			float _dmM_UP_SUM = _skillPower;

			_skillPower += SynastryReinforceAddDamage(_dmM_UP_SUM);
			_skillPower -= SynastryWeakeningMinusDamage(_dmM_UP_SUM);
		}

		return _skillPower;
	}
	
	/// <summary>
	/// Gives every current ailment entry a new effect list built from its BuffIndex and pet
	/// awakening flag. BuffStartTime and the tick timers are left alone, so the remaining duration
	/// carries over.
	/// </summary>
	void ReloadTroubleObjects()
    {

        for(int i = 0; i<pLeaderData.TroubleDataList.Count; i++)
        {
            // Only the references are dropped here; the entry then gets a freshly built list in
            // its place.
            pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();
            pLeaderData.TroubleDataList[i].BuffObjectList = null;
            pLeaderData.TroubleDataList[i].BuffObjectList = InitBuffTroubleObjects(pLeaderData.TroubleDataList[i].BuffIndex,pLeaderData.TroubleDataList[i].IsPetAwakenSkill,true);
        }
		
    }
	
	
	//디버프 연산
	protected void UpdateTroubleData() 
	{
		// In this game type ailments neither tick, expire nor change color, so entries stay frozen
		// until this guard no longer holds.
		if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
            return;
		}
        
        //디버프 데이터가 없을 때,
		if(pLeaderData.TroubleDataList.Count == 0)
		{
            // With no ailments the object color is restored from the empty list, using the shadow
            // alpha, and no timers need updating.
            ObjectColor.a = ShadowColor.a;
			
			setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
            
            return ;
		}
		
		// Iterates backwards because entries are removed with RemoveAt inside the loop; a forward
		// index would skip the entry that shifts into the removed slot.
		for(int i = pLeaderData.TroubleDataList.Count-1 ; i >= 0 ; i--)
		{
			if(pLeaderData.TroubleDataList[i] == null)
			{
				continue;
			}
			
			// Time elapsed since the ailment was applied. An entry expires on the first frame this
			// reaches BuffSkillTime; with BuffSkillTime 5 that is the frame where the summed
			// deltas first reach 5 seconds.
			pLeaderData.TroubleDataList[i].BuffStartTime += Time.deltaTime;

			// Hides any active effect object on enemy PVP units in shadow mode. This runs every
			// frame, so effects spawned later are hidden as well.
			if(IsShadowMode && CurrentTransform.tag.Equals("PVP_ENEMYTEAM"))
			{
				for(int k = 0 ; k < pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Count ; k++)
				{
					if(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[k] != null)
					{
						if(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[k].activeInHierarchy)
						{
							pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[k].SetActive(false);
						}
					}
				}
			}
			
			
			//디버프 시간제한이 끝나면,
			if(pLeaderData.TroubleDataList[i].BuffStartTime >= pLeaderData.TroubleDataList[i].BuffSkillTime)
			{
				
				//디버프가 저주피해증폭일 때,
				if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE || pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
				{
					// Ending a curse amplification clears the shared curse damage state, including
					// the pet awakening soul flag.
					CurseAddDamage_Damage = 0;
					IsCurseAddDamageMode = false;
					IsPetAwakenDestroySoul = false;
				}
				
				//디버프가 방어력증감일 때,
				if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
				{
					// Scale is restored only when the entry both originates from and carries the
					// defense reduction, matching the condition under which the shrink is applied
					// in the tick loop below.
					if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.DEF_POWER_DOWN_TYPE || pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
					{
						
					
						if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
						{
						    CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Smalling_Around),EFFECT_ROOT_TYPE.GROUND_TYPE);
						}
						
						// Returns the unit to its normal size, undoing the shrink applied while
						// the pet awakening defense reduction was active.
						ScaleSize = NormalScaleSize;
						CurrentTransform.localScale = Vector3.one * ScaleSize;
					}
				}
				
				//버프 오브젝트가 있으면 다 지운다.(해당 버프만)
				for(int buffobject = pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Count-1  ; buffobject >=0 ; buffobject--)
				{
					if(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[buffobject] == null)
					{
						continue;
					}
                    
                    // The effect's name is sent before the object is destroyed, because the name
                    // cannot be read afterwards.
                    Send_RealTimeArenaDamageEffect(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[buffobject].name,EFFECT_ROOT_TYPE.NONE_TYPE,false,AWAKENING_SKILL_TYPE.NONE_TYPE,0,0);
                    
					Destroy(pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList[buffobject]);
				}
				//버프오브젝트지우고 초기화
				pLeaderData.TroubleDataList[i].BuffObjectList.BuffEffectList.Clear();
				
				//현재 오브젝트에 적용되는 디버프가 어떤디버프인가?
				if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.STUN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.SILENCE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.HORROR_TYPE ||
					
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE || 
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.STUN_TYPE || 
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.HORROR_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.SILENCE_TYPE)
				{
					
					
					//stone상태로 들어왔을 때, 상태해제
					if(IsStoneMode)
					{
						// The stone texture is reverted and the stone counter reset before
						// IsStoneMode is cleared below.
						SetStoneTextureChange(false);
                        
                        Send_RealTimeArenaDamageEffect(string.Empty,EFFECT_ROOT_TYPE.NONE_TYPE,false,AWAKENING_SKILL_TYPE.NONE_TYPE,0,20);
						
						InitStoneCount();
					}
					
					//조건에 맞을 때만, 어웨이크닝 펫 효과
					if(IsFreezeMode && pLeaderData.TroubleDataList[i].IsPetAwakenSkill && IsPetAwakenFreezeMode)
					{
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
					
					//조건에 맞을 때만, 어웨이크닝 펫 효과
					if(IsSilenceMode && pLeaderData.TroubleDataList[i].IsPetAwakenSkill && pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
					{
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_Broken), EFFECT_ROOT_TYPE.GROUND_TYPE);
                    }
					
                    
					//조건에 맞을 때만, 어웨이크닝 펫 효과
					if(IsConfusionMode && pLeaderData.TroubleDataList[i].IsPetAwakenSkill && IsPetAwakenConfusionMode)
					{
                        CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
						
						// Restores the main hero model after the pet awakening confusion effect
						// ends.
						SetLeaderAnimationObject(HeroAnimationResourceType.Main);
                    }
                    
					//현재 오브젝트에 적용되는 버프를 초기화시킨다.
					IsStunMode = false;
					IsPetAwakenStunMode = false;
					PetAwakenStunAddDamage_Damage = 0;
					IsHorrorMode = false;
					IsConfusionMode = false;
					IsPetAwakenConfusionMode = false;
					PetAwakenConfusionAddDamage_Damage = 0;
					
					IsFreezeMode = false;
					IsPetAwakenFreezeMode = false;
					PetAwakenFreezeAddDamage_Damage = 0;
					IsStoneMode = false;
					IsPetAwakenGoldenStatueMode = false;
					IsSilenceMode = false;
					// Restores the navigation avoidance priority saved in avoidancePriority.
					pNavMesh.avoidancePriority = avoidancePriority;
					
					SetAnimation(BATTLE_IDLE_DATA, false);
				}
				
				Debug.LogWarning("------상태이상 연산끝 :"+pLeaderData.TroubleDataList[i].BuffType1);
				// Removal comes last, because every step above reads this entry through index i.
				pLeaderData.TroubleDataList.RemoveAt(i);
			}
		}
		
		
		
		// Runs again after expiry because entries may have been removed this frame, which would
		// leave the list empty.
		if(pLeaderData.TroubleDataList.Count == 0)
		{
			Debug.LogWarning("------- 색깔 초기화 -----------------");
			ObjectColor.a = ShadowColor.a;
			
			
			setObjectColor(GetTroubleDataColor(pLeaderData.TroubleDataList));
			
				// Clears the recorded monster ID once no ailment remains.
				TroubleMonsterID = 0;
		}
		
		
		//내부 오브젝트 연산
		for(int i = 0 ; i < pLeaderData.TroubleDataList.Count ; i++)
		{
			if(pLeaderData.TroubleDataList[i] == null)
			{
				continue;
			}
			
			//PVPMODE라면, 이동,스킬등 액션이 전부 취소될때, NAVMESH인거는단순히 이동만,NAVMESH가 아닌건스킬도 포함!
			if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)
			{
				// In these PVP modes the navigation is reset on every frame that a crowd control
				// ailment is present in either slot.
				if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.FREEZE_DAMAGE_TYPE || 
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.CONFUSION_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.STUN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.HORROR_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.SILENCE_TYPE ||
					
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.FREEZE_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.CONFUSION_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.STUN_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.HORROR_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.SILENCE_TYPE)
				{
					resetNavMesh();
				}
			}
			
			// Burn and addiction deal BuffSkillPower1 once per second. The timer is set back to 0
			// rather than reduced by 1, so any time past the second is dropped.
			if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.BURN_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
			{
				pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;

				if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
				{
					pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
					
					damageDotType((int)pLeaderData.TroubleDataList[i].BuffSkillPower1,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
					
					//체력이 종료되면 끝낸다.
					if((int)pLeaderData.CurrentHP <= 0)
					{
						return ;
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
			{
				pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;

				if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
				{
					pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
					
					damageDotType((int)pLeaderData.TroubleDataList[i].BuffSkillPower1,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
					
					
					//체력이 종료되면 끝낸다.
					if((int)pLeaderData.CurrentHP <= 0)
					{
						return ;
					}
				}
				
				// Second timer used only for the pet awakening lightning strikes; entries that are
				// not from a pet awakening keep it at 0.
				pLeaderData.TroubleDataList[i].BuffTicStartTime2 += Time.deltaTime;	
							
				//어웨이크닝 펫 스킬 효과 중복되면 안됨(트리거적용)
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
                    if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                    {
                    	if(pLeaderData.TroubleDataList[i].BuffTicStartTime2 >= 1.5f)
                    	{
							pLeaderData.TroubleDataList[i].BuffTicStartTime2 = 0;

							// TempTrigger counts strikes already dealt and Trigger caps them. With
							// Trigger 3, strikes land near 1.5, 3 and 4.5 seconds. After that the
							// timer keeps resetting with no further damage.
							if(pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempTrigger < pLeaderData.TroubleDataList[i].AwakenPetSkilldata.Trigger)
							{
								CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_DropLight),EFFECT_ROOT_TYPE.GROUND_TYPE);
								
								
								damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower3,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
								pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempTrigger += 1;
							}
							
							//체력이 종료되면 끝낸다.
							if((int)pLeaderData.CurrentHP <= 0)
							{
								return ;
							}
						}
                    }
				}
				else
				{
					pLeaderData.TroubleDataList[i].BuffTicStartTime2 = 0;
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
			{
				// Assigned rather than summed, so when several entries reduce move speed the last
				// one processed this frame sets the value. A power of 30 gives -30.
				DecreaseMoveSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower1;
				
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill && pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
				{
					/*
					이동속도를 감소시킵니다.
				(스킬데미지/ 이동속도 / 데미지)
					*/
					
					pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;	
								
								
					// The pet awakening slow also deals TempSkillPower2 damage once per second.
					if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
					{
						pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
						
						damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
						
						//체력이 종료되면 끝낸다.
						if((int)pLeaderData.CurrentHP <= 0)
						{
							return ;
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
			{
				// Stored as a negative percentage, like the other reductions.
				DecreaseAttackSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower1;
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
			{
				DecreaseAttackPowerPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower1;
					
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
					{
						if(pLeaderData.TroubleDataList[i].BuffSkillPower1 > 0)
						{
							// Set only while the pet awakening attack reduction has a positive
							// power; this pass never clears it.
							IsPetAwakenWeaponChangeling = true;
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
			{
				DecreaseDefensePowerPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower1;
				
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{

					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
					{
						if(pLeaderData.TroubleDataList[i].BuffSkillPower1 > 0)
						{
							// Shrinks the unit to SkillPower2 percent of its normal size, for
							// example 60 gives 0.6 times NormalScaleSize. The transform is then
							// set from ScaleSize. Expiry restores the normal size.
							SetSize(NormalScaleSize * (pLeaderData.TroubleDataList[i].AwakenPetSkilldata.SkillPower2 * 0.01f));
							CurrentTransform.localScale = Vector3.one * ScaleSize;
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.HORROR_TYPE)
			{
				// Horror lowers defense with the same field used by the defense reduction.
				DecreaseDefensePowerPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower1;
				
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
					/*
					적의 방어력을 줄이고 (방어력 스킬 파워) 
					+ 부가효과로 한턴에 조건 횟수 만큼
					(스킬데미지/ 이동속도 / 데미지) 입힙니다
					*/

					
					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.HORROR_TYPE)
					{
						// The pet awakening horror also deals TempSkillPower2 damage once per
						// second.
						pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
			
			
						if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
						{
							pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
							
							damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
							
							//체력이 종료되면 끝낸다.
							if((int)pLeaderData.CurrentHP <= 0)
							{
								return ;
							}
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.FROST_TYPE)
			{
				// Frost lowers attack and move speed by the same amount.
				DecreaseAttackSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower1;
				DecreaseMoveSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower1;
			}
			else if(pLeaderData.TroubleDataList[i].BuffType1 == BUFF_TYPE.SILENCE_TYPE)
			{
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
					{
						pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
					
					
						if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
						{
							pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
							
							// The pet awakening silence ticks with TempSkillPower rather than the
							// numbered powers used elsewhere.
							damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
							
							//체력이 종료되면 끝낸다.
							if((int)pLeaderData.CurrentHP <= 0)
							{
								return ;
							}
						}
					}
				}
			}
		
		
			// Repeats the slot 1 handling for BuffType2 using BuffSkillPower2. Both slots share
			// BuffTicStartTime, so an entry that ticks in both slots advances that timer twice per
			// frame.
			if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.BURN_DAMAGE_TYPE ||
					pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
			{
				// The timer advances here even if slot 1 already advanced it this frame.
				pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;

				if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
				{
					pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
					
					damageDotType((int)pLeaderData.TroubleDataList[i].BuffSkillPower2,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
					
					
					//체력이 종료되면 끝낸다.
					if((int)pLeaderData.CurrentHP <= 0)
					{
						return ;
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
			{
				pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;

				if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
				{
					pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
					
					damageDotType((int)pLeaderData.TroubleDataList[i].BuffSkillPower2,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
					
					
					//체력이 종료되면 끝낸다.
					if((int)pLeaderData.CurrentHP <= 0)
					{
						return ;
					}
				}
				

				// As in slot 1, this timer runs only for pet awakening shock and is reset
				// otherwise.
				pLeaderData.TroubleDataList[i].BuffTicStartTime2 += Time.deltaTime;			
							

				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
                    if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
                    {
                    	if(pLeaderData.TroubleDataList[i].BuffTicStartTime2 >= 1.5f)
                    	{
							pLeaderData.TroubleDataList[i].BuffTicStartTime2 = 0;
							
							// Uses the same TempTrigger counter as slot 1, so strikes from both
							// slots count against one Trigger limit.
							if(pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempTrigger < pLeaderData.TroubleDataList[i].AwakenPetSkilldata.Trigger)
							{
								CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_DropLight),EFFECT_ROOT_TYPE.GROUND_TYPE);

								
								damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower3,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
								pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempTrigger += 1;
							}
							
							//체력이 종료되면 끝낸다.
							if((int)pLeaderData.CurrentHP <= 0)
							{
								return ;
							}
						}
                    }
				}
				else
				{
					pLeaderData.TroubleDataList[i].BuffTicStartTime2 = 0;
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
			{
				// Overwrites any move speed reduction set earlier this frame, including one from
				// slot 1 of the same entry.
				DecreaseMoveSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower2;
				
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill && pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
				{
					/*
					이동속도를 감소시킵니다.(스킬데미지/ 이동속도 / 데미지)
					*/
					
					pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;	
								
					if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
					{
						pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
						
						damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
						
						//체력이 종료되면 끝낸다.
						if((int)pLeaderData.CurrentHP <= 0)
						{
							return ;
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
			{
				DecreaseAttackSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower2;
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
			{
				DecreaseAttackPowerPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower2;
					
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
					{
						if(pLeaderData.TroubleDataList[i].BuffSkillPower2 > 0)
						{
							IsPetAwakenWeaponChangeling = true;
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
			{
				DecreaseDefensePowerPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower2;
				
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{

					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
					{
						if(pLeaderData.TroubleDataList[i].BuffSkillPower2 > 0)
						{
							// Same shrink as slot 1, gated on BuffSkillPower2 instead of
							// BuffSkillPower1.
							SetSize(NormalScaleSize * (pLeaderData.TroubleDataList[i].AwakenPetSkilldata.SkillPower2 * 0.01f));
							CurrentTransform.localScale = Vector3.one * ScaleSize;
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.HORROR_TYPE)
			{
				DecreaseDefensePowerPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower2;
				
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
					/*
					적의 방어력을 줄이고 (방어력 스킬 파워) 
					+ 부가효과로 한턴에 조건 횟수 만큼
					(스킬데미지/ 이동속도 / 데미지) 입힙니다
					*/

					
					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.HORROR_TYPE)
					{
						pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
			
			
						if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
						{
							pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
							
							// Uses the same pet awakening damage value as the slot 1 horror tick.
							damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower2,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
							
							//체력이 종료되면 끝낸다.
							if((int)pLeaderData.CurrentHP <= 0)
							{
								return ;
							}
						}
					}
				}
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.FROST_TYPE)
			{
				// Frost in slot 2 overrides both speed reductions set earlier this frame.
				DecreaseAttackSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower2;
				DecreaseMoveSpeedPersent = -pLeaderData.TroubleDataList[i].BuffSkillPower2;
			}
			else if(pLeaderData.TroubleDataList[i].BuffType2 == BUFF_TYPE.SILENCE_TYPE)
			{
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
					if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE)
					{
						pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
					
					
						if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
						{
							pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
							
							damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
							
							//체력이 종료되면 끝낸다.
							if((int)pLeaderData.CurrentHP <= 0)
							{
								return ;
							}
						}
					}
				}
			}
			
			// This check runs outside the slot chains and is keyed on BuffIndex, so it adds a
			// TempSkillPower3 tick on top of any slot handling. It shares BuffTicStartTime with
			// the slot branches.
			if(pLeaderData.TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE)
			{
				//어웨이크닝 펫 스킬 효과
				if(pLeaderData.TroubleDataList[i].IsPetAwakenSkill)
				{
					pLeaderData.TroubleDataList[i].BuffTicStartTime += Time.deltaTime;
			
			
					if(pLeaderData.TroubleDataList[i].BuffTicStartTime >= 1.0f)
					{
						pLeaderData.TroubleDataList[i].BuffTicStartTime = 0;
						
						damageDotType((int)pLeaderData.TroubleDataList[i].AwakenPetSkilldata.TempSkillPower3,pLeaderData.TroubleDataList[i].uIdx,pLeaderData.TroubleDataList[i].CreatureType);
						
						//체력이 종료되면 끝낸다.
						if((int)pLeaderData.CurrentHP <= 0)
						{
							return ;
						}
					}
				}
			}
		}

		


		// The reductions are negative, so a value below the limit is a stronger debuff; it is
		// raised to the limit. For example, a power of 80 gives -80, which is replaced by the
		// limit whenever the limit is greater than -80.
		if(DecreaseAttackSpeedPersent < ServerCommon.GameConstraints.DeBuffAttackSpeedLimit)
		{
			DecreaseAttackSpeedPersent = ServerCommon.GameConstraints.DeBuffAttackSpeedLimit;
		}

		if(DecreaseMoveSpeedPersent < ServerCommon.GameConstraints.DeBuffMoveSpeedLimit)
		{
			DecreaseMoveSpeedPersent = ServerCommon.GameConstraints.DeBuffMoveSpeedLimit;
		}
	}
	
	/// <summary>
	/// Applies one ailment damage tick. The billboard always shows the amount, but HP is reduced
	/// only when no divine shield is up. While bDivineShield is set, each divine shield passive
	/// loses the full amount. For example, 30 damage with two such passives takes 30 from both
	/// shields and nothing from HP.
	/// </summary>
	void damageDotType(int _skillPower,int _uIdx=-1,CREATURE_TYPE _CreatureType=CREATURE_TYPE.NONE)
	{
		SetDamageCount_Billboard(_skillPower,true,_uIdx,_CreatureType);
		
		if(bDivineShield)
		{
			for(int divine = 0 ; divine < pLeaderData.PassiveSkillList.Count ; divine++)
			{
				if(pLeaderData.PassiveSkillList[divine].PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE)
				{
					pLeaderData.PassiveSkillList[divine].fShieldHP -= _skillPower;
				}
			}
		}
		else
		{
			// HP may go below zero here; the callers test (int)CurrentHP <= 0 after each tick to
			// stop processing.
			pLeaderData.CurrentHP -= _skillPower;
		}
	}
}
