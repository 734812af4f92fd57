/*
 * Advances the timed buffs on a unit each frame, expires them together with their effect objects
 * and network messages, and then rebuilds the unit's buff flags and stat values from the buffs
 * that remain. UpdateBuffData does the ticking, expiry and rebuilding, and ends by pushing
 * vampire-area damage into the matching area effect. Passive awakening skills take a separate
 * path. SetPassiveData rolls and activates them, copies their values into pLeaderData and writes
 * stats into ObjectAdapterData through ChangePassiveStat and ChangeStat. DeletePassiveData and
 * ResetPassiveData undo them, and RemovePassiveEffect and ReloadPassiveObject manage their effect
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer;


public partial class ObjectActionManager : MonoBehaviour
{	
	/// <summary>
	/// Meant to run once per frame, because BuffStartTime grows by Time.deltaTime. The mode flags
	/// read in the shadow-hiding step come from the previous call, since the flags are only rebuilt
	/// at the end.
	/// </summary>
	protected void UpdateBuffData()
	{
 		// Walks backwards so that RemoveAt(i) on an expired buff does not shift any entry that is
 		// still to be visited.
 		for (int i = pLeaderData.BuffDataList.Count-1; i >=0 ; i--) 
		{
			pLeaderData.BuffDataList[i].BuffStartTime += Time.deltaTime;
			
			// 그림자 모드 중 상대방 그림자 버프와 난독 이펙트 꺼버리기
			if (IsShadowMode && this.CurrentTransform.tag.Equals("PVP_ENEMYTEAM"))
			{
				for (int ii=0; ii<pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Count; ++ii)
				{
					if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[ii] != null)
					{
						// A buff's active effect objects are hidden unless both BuffType1 and
						// BuffType2 are SHADOW_TYPE, so a buff with shadow in only one slot still
						// has its effects hidden.
						if (pLeaderData.BuffDataList[i].BuffType1 != BUFF_TYPE.SHADOW_TYPE ||
						    pLeaderData.BuffDataList[i].BuffType2 != BUFF_TYPE.SHADOW_TYPE)
						{
							if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[ii].activeInHierarchy)
							{
								pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[ii].SetActive(false);
							}
						}
					}
				}
			}
			
            // The test uses >=, so a buff with BuffSkillTime 5 expires on the first frame its
            // accumulated time reaches 5.0 or more, and a BuffSkillTime of zero or below expires
            // on its first update.
            if (pLeaderData.BuffDataList[i].BuffStartTime >= pLeaderData.BuffDataList[i].BuffSkillTime)
            {
				// Null slots are skipped. Every other effect object sends its name; objects
				// without an EffectBuffAction are destroyed, and the rest are reset instead of
				// destroyed.
				for( int k=pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Count-1; k >= 0; k-- )
				{	
					if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[k] == null) continue; 
					
					EffectBuffAction ebaTemp = pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[k].GetComponent<EffectBuffAction>();
					
					// 버프 객체 중 이펙트 액션이 없는 객체는 해제
					if (ebaTemp == null)
					{
						// 버프 객체 강제 제거
						Send_RealTimeArenaDamageEffect(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[k].name);
						Object.Destroy(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList [k]);
					}				
					else // 리셋
					{
						Send_RealTimeArenaDamageEffect(pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[k].name);
	 					ebaTemp.ReSetBuffEffectData();
					}
				}
				
				
				// A buff with shadow in either slot takes this branch and never the
				// shield-of-revenge branch, even if its other slot is SHIELD_OF_REVENGE_TYPE.
				if(pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE || pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
				{
					// Dodge stays at zero until the rebuild below sets it again from another
					// remaining shadow buff.
					DodgeChanceData = 0f;
						
					// 해제 이펙트
					GameObject obEffect = CreateEffectObject( "Re_Effect/buff/hide_out", EFFECT_ROOT_TYPE.GROUND_TYPE ) ;
					EffectAction eActionProcess = obEffect.GetComponent<EffectAction>();
					eActionProcess.setEffectAction(1.0f, true);
					
					bool isOtherShadow = false;
					// Scans every other buff, whether or not its own expiry has been checked this
					// frame. The shader and the hide message are undone only when no other shadow
					// slot is left.
					for (int j=0; j<pLeaderData.BuffDataList.Count; ++j)
					{
						if (i==j) continue;
						
	                    if (pLeaderData.BuffDataList[j].BuffType1 == BUFF_TYPE.SHADOW_TYPE || pLeaderData.BuffDataList[j].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
						{
							isOtherShadow = true;
						}
					}
					
					if (!isOtherShadow)
					{
						SetShadowShaderChange(false);
						Send_RealTimeArenaDamageEffect("hide(Clone)", EFFECT_ROOT_TYPE.NONE_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 26);
					}
					
					// 그림자 모드가 풀려다면 트러블 이펙트 복원
					if (this.CurrentTransform.tag.Equals("PVP_ENEMYTEAM"))
					{
						for (int ii=0; ii<pLeaderData.TroubleDataList.Count; ++ii)
						{
							for (int jj=0; jj < pLeaderData.TroubleDataList[ii].BuffObjectList.BuffEffectList.Count ; ++jj )
							{	
								if (pLeaderData.TroubleDataList[ii].BuffObjectList.BuffEffectList[jj] != null)
								{
									if (!pLeaderData.TroubleDataList[ii].BuffObjectList.BuffEffectList[jj].activeInHierarchy)
									{
										pLeaderData.TroubleDataList[ii].BuffObjectList.BuffEffectList[jj].SetActive(true);												
									}
								}
							}
						}
						
						// 그림자 모드가 풀리면 버프 이펙트 켜기
						for (int ii=0; ii<pLeaderData.BuffDataList.Count; ++ii)
						{
							for (int jj=0; jj < pLeaderData.BuffDataList[ii].BuffObjectList.BuffEffectList.Count ; ++jj )
							{	
								if (pLeaderData.BuffDataList[ii].BuffObjectList.BuffEffectList[jj] != null)
								{
									if (!pLeaderData.BuffDataList[ii].BuffObjectList.BuffEffectList[jj].activeInHierarchy)
									{
										pLeaderData.BuffDataList[ii].BuffObjectList.BuffEffectList[jj].SetActive(true);												
									}
								}
							}
						}
					}
				}
				else if (pLeaderData.BuffDataList [i].BuffType1 == BUFF_TYPE.SHIELD_OF_REVENGE_TYPE || pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.SHIELD_OF_REVENGE_TYPE)
				{
					// Runs once, at the moment a shield-of-revenge buff expires.
					ShieldOfRevenge_Collision();
				}
			
				// Only drops the references. The objects themselves were destroyed above only
				// where they lacked an EffectBuffAction.
				pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Clear();
               	pLeaderData.BuffDataList.RemoveAt(i);
            }
        }
		
		// 초기화
		InitBuffPersent();	
		// InitBuffPersent runs first and then every mode flag is cleared, so a flag stays on only
		// if a remaining buff sets it again in the loop below.
		IsInvensible = false;
		IsMagicShieldMode = false;
		IsShadowMode = false;
		IsLifeSteal = false;
		IsElectricArmorMode = false;
		IsSeeWeekness = false;
		IsVampireArea = false;
		IsShieldOfRevenge = false;
		IsHollyField = false;
		IsPetAwakenWeaponChangeling = false;
		
		
		
		// While IsCurseAddDamageMode is set, the rebuild and UpdateVampireArea are skipped and all
		// the flags above stay false for this frame. Buff timers have still advanced and expired
		// above.
		if (IsCurseAddDamageMode)
			return;

		
		// Each buff is checked twice: slot 1 with BuffSkillPower1 and slot 2 with BuffSkillPower2.
		// Values are assigned, not added, so the last matching buff wins. A slot-1 ATK_POWER_UP at
		// 20 followed by a slot-1 ANGER at 50 leaves IncreaseAttackPowerPersent at 50 and
		// IsInvensible true.
		for (int i=0; i<pLeaderData.BuffDataList.Count; ++i)
		{
			if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.INVINSIBLE_TYPE)
			{
				IsInvensible = true;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.ANGER_TYPE)
			{
				IsInvensible = true;
				IncreaseAttackPowerPersent = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.ATK_SPEED_UP_TYPE)
			{
				IncreaseAttackSpeedPersent = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.MOV_SPEED_UP_TYPE)
			{
				IncreaseMoveSpeedPersent = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.ATK_POWER_UP_TYPE)
			{
				IncreaseAttackPowerPersent = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.DEF_POWER_UP_TYPE)
			{
				IncreaseDefensePowerPersent = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.CRI_CHANCE_UP_TYPE)
			{
				CriticalPersent = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.CCRES_UP_TYPE)
			{
				CCResistPlus = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.RESALL_UP_TYPE)
			{
				ResistAllPlus = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.MAGIC_SHIELD_TYPE)
			{
				IsMagicShieldMode = true;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.LIFE_STEAL_TYPE)
			{
				IsLifeSteal = true;
				LifeStealPower = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SHADOW_TYPE)
			{
				IsShadowMode = true;
				DodgeChanceData = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.ELECTRIC_ARMOR_TYPE)
			{
				IsElectricArmorMode = true;
				ElectricArmorDamagePercent = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SEE_WEEKNESS_TYPE)
			{
				// Reads Power1, Power2 and BuffSkillChance from the same buff whichever slot names
				// it, so the slot-2 branch below copies the same three values.
				IsSeeWeekness = true;
				SeeWeeknessDamagePower = pLeaderData.BuffDataList[i].BuffSkillPower1;
				SeeWeeknessLifeStealPower = pLeaderData.BuffDataList[i].BuffSkillPower2;
				SeeWeeknessChance = pLeaderData.BuffDataList[i].BuffSkillChance;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.VAMPIRE_AREA_TYPE)
			{
				// Slot 1 sets the damage power that UpdateVampireArea uses; slot 2 sets
				// VampireAreaLifeStealPower instead.
				IsVampireArea = true;
				VampireAreaDamagePower = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.SHIELD_OF_REVENGE_TYPE)
			{
				// Shield of revenge and holy field also split by slot: slot 1 gives the reduction
				// or recovery power, and slot 2 gives the attack power.
				IsShieldOfRevenge = true;
				ShieldOfRevenge_DamageReductionPW = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			else if (pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.HOLYFIELD_TYPE) {
				IsHollyField = true;
				HollyField_RecoveryPW = pLeaderData.BuffDataList[i].BuffSkillPower1;
			}
			// 2번 스킬 상태 체크
			if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.INVINSIBLE_TYPE)
			{
				IsInvensible = true;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.ANGER_TYPE)
			{
				IsInvensible = true;
				IncreaseAttackPowerPersent = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.ATK_SPEED_UP_TYPE)
			{
				IncreaseAttackSpeedPersent = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.MOV_SPEED_UP_TYPE)
			{
				IncreaseMoveSpeedPersent = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.ATK_POWER_UP_TYPE)
			{
				IncreaseAttackPowerPersent = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.DEF_POWER_UP_TYPE)
			{
				IncreaseDefensePowerPersent = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.CRI_CHANCE_UP_TYPE)
			{
				CriticalPersent = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.CCRES_UP_TYPE)
			{
				CCResistPlus = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.RESALL_UP_TYPE)
			{
				ResistAllPlus = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.MAGIC_SHIELD_TYPE)
			{
				IsMagicShieldMode = true;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.LIFE_STEAL_TYPE)
			{
				IsLifeSteal = true;
				LifeStealPower = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.SHADOW_TYPE)
			{
				IsShadowMode = true;
				DodgeChanceData = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.ELECTRIC_ARMOR_TYPE)
			{
				IsElectricArmorMode = true;
				ElectricArmorDamagePercent = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.SEE_WEEKNESS_TYPE)
			{
				IsSeeWeekness = true;
				SeeWeeknessDamagePower = pLeaderData.BuffDataList[i].BuffSkillPower1;
				SeeWeeknessLifeStealPower = pLeaderData.BuffDataList[i].BuffSkillPower2;
				SeeWeeknessChance = pLeaderData.BuffDataList[i].BuffSkillChance;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.VAMPIRE_AREA_TYPE)
			{
				IsVampireArea = true;
				VampireAreaLifeStealPower = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.SHIELD_OF_REVENGE_TYPE)
			{
				IsShieldOfRevenge = true;
				ShieldOfRevenge_AtkPW = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
			else if (pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.HOLYFIELD_TYPE) {
				IsHollyField = true;
				HollyField_AtkPW = pLeaderData.BuffDataList[i].BuffSkillPower2;
			}
		}
		// Reached only when the curse check above did not return early.
		UpdateVampireArea();
	}
	
	/// <summary>
	/// Feeds damage to the first AreaEffectSkill reporting VAMPIRE_AREA_TYPE, scanning buffs and
	/// their effect objects in list order. Damage is ceil((int)atkPW * power / 100); for atkPW 333
	/// and power 12.5 that gives 41.625, rounded up to 42. If no such object exists, nothing
	/// changes.
	/// </summary>
	private void UpdateVampireArea()
	{
		if (IsVampireArea)
		{
			bool isFind = false;
			AreaEffectSkill arearEffectTemp =  null;
			for (int i=0; i<pLeaderData.BuffDataList.Count; ++i)
			{
				// The inner break only leaves the effect loop, so this check is what ends the
				// outer loop.
				if (isFind) break;
				for (int j=0; j<pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList.Count; ++j)
				{
					if (pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[j] != null)
					{
						arearEffectTemp = pLeaderData.BuffDataList[i].BuffObjectList.BuffEffectList[j].GetComponent<AreaEffectSkill>();
						if (arearEffectTemp != null && arearEffectTemp.GetBuffType() ==  BUFF_TYPE.VAMPIRE_AREA_TYPE )
						{
							// The (int) cast drops any fraction of atkPW before the percentage is
							// applied; CeilToInt then rounds up.
							int damageData = Mathf.CeilToInt((int)pLeaderData.Datas.atkPW * (VampireAreaDamagePower / 100.0f));
							arearEffectTemp.SetDataSetting(damageData);
							isFind = true;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The same index i addresses both _PData.PassiveSkillList and pLeaderData.PassiveSkillList.
	/// Both lists must therefore hold the same skills in the same order, with pLeaderData's at
	/// least as long.
	/// </summary>
	public void SetPassiveData(PlayersData _PData, AWAKENING_SKILL_TYPE _Awaken_Skill_Type)
	{ 				
		// 스킬 데이터에서 맞는 타입 찾기		 
		for(int i=0;i<_PData.PassiveSkillList.Count;i++)
		{
			if(_PData.PassiveSkillList[i].PassiveType != _Awaken_Skill_Type ) continue;
			// 스킬 파워는 달라지므로 미리 넣어준다.
			float passivePower = _PData.PassiveSkillList[i].SkillPower;		
			float passivePower2 = _PData.PassiveSkillList[i].SkillPower2;			
			float passivePower3 = _PData.PassiveSkillList[i].ReductionrRte;			
			int passiveTime = _PData.PassiveSkillList[i].SkillTime;
			int passiveChance = _PData.PassiveSkillList[i].SkillChance;			

			// 스킬이 발동되지 않았다면 종료
			if (Random.Range(0,100) > passiveChance  ) continue; 
			
	
			// A fresh list replaces the slot's previous one before CreatePassiveEffect runs for
			// index i. Objects referenced only by the old list are not destroyed here.
			pLeaderData.PassiveSkillList[i].PassiveEffectObjectList = new List<GameObject>();

			// 타입에따른 이펙트 추가
			CreatePassiveEffect(_PData.PassiveSkillList[i].PassiveType, false, i);
                
			
			pLeaderData.PassiveSkillList[i].IsPassiveActive = true;


			// 스킬 데이터 복사								
			pLeaderData.PassiveSkillList[i].PassiveType  = _PData.PassiveSkillList[i].PassiveType ;	
			
			// 옵션 1
			pLeaderData.PassiveSkillList[i].OptionIdx = _PData.PassiveSkillList[i].OptionIdx;						
			pLeaderData.PassiveSkillList[i].SkillPower = passivePower;			
			
			// 옵션 2
			pLeaderData.PassiveSkillList[i].OptionIdx2 = _PData.PassiveSkillList[i].OptionIdx2 ;									
			pLeaderData.PassiveSkillList[i].SkillPower2 = passivePower2;	
			
		 	// 리덕션
			pLeaderData.PassiveSkillList[i].ReductionIdx = _PData.PassiveSkillList[i].ReductionIdx;									
			// The reduction rate is stored negated: 10 becomes -10, and that signed value is what
			// reaches ChangeStat.
			pLeaderData.PassiveSkillList[i].ReductionrRte = passivePower3*(-1);

			// hp 기준 수치
			pLeaderData.PassiveSkillList[i].StandardHp = _PData.PassiveSkillList[i].StandardHp;									

			// 시간 기준치
			pLeaderData.PassiveSkillList[i].SkillChance = passiveChance;									
			pLeaderData.PassiveSkillList[i].StandardTime = _PData.PassiveSkillList[i].StandardTime;									
			pLeaderData.PassiveSkillList[i].RateMax = _PData.PassiveSkillList[i].RateMax;									
			pLeaderData.PassiveSkillList[i].SkillTime = passiveTime;					
			// Elapsed time for the passive counts from this activation.
			pLeaderData.PassiveSkillList[i].PassiveStartTime = 0;


			// 스텟 설정
			ChangePassiveStat(pLeaderData.PassiveSkillList[i]);
					
			// 각성기 시전 패킷 전송
			Send_RealTimeArenaUsingSkill(ServerCommon.RealTimeArena.ActType.AwakeningSkill1, SKILL_TYPE.NONE_TYPE, _Awaken_Skill_Type);
		}		
	}	


	//m_nCardAwakeningAttackRate. 장착 카드 강화 갱신하면서 패시브귀 리로드.
	protected void ReloadPassiveObject()
	{
		for (int i=0; i<pLeaderData.PassiveSkillList.Count; ++i)
		{
			if (pLeaderData.PassiveSkillList[i].IsPassiveActive)
			{
				if (pLeaderData.PassiveSkillList[i].PassiveEffectObjectList != null)
				{
					for (int k=0; k < pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Count ; ++k )
					{
						if(pLeaderData.PassiveSkillList[i].PassiveEffectObjectList[k] != null)
						{
							Send_RealTimeArenaDamageEffect(pLeaderData.PassiveSkillList[i].PassiveEffectObjectList[k].name);
						}
					}
					pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Clear();
					CreatePassiveEffect(pLeaderData.PassiveSkillList[i].PassiveType, true, i);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Forwards to every non-null entry of skillThirdList.
	/// </summary>
	public void BeforeInPortal()
	{
		BeforeInPortalSkillThird();
	}

	private void BeforeInPortalSkillThird()
	{
		for(int i = 0; i < skillThirdList.Count; ++i)
		{
			if (skillThirdList[i] != null)
				skillThirdList[i].BeforeInPortal();
		}
	}
	
	/// <summary>
	/// Handles every non-null entry, whether or not IsPassiveActive is set. It clears the
	/// type-specific flags first, then IsOnceActive, then calls DeletePassiveData, which subtracts
	/// stats and may replace the adapter.
	/// </summary>
	protected void ResetPassiveData()
	{
		for (int i=0; i<pLeaderData.PassiveSkillList.Count; ++i)
		{
			// 각성기 사용 동안 플래그 효과 다시 원상복귀
			if ( pLeaderData.PassiveSkillList[i] == null )
				continue;

			switch(pLeaderData.PassiveSkillList[i].PassiveType )
			{
			case AWAKENING_SKILL_TYPE.RESERVATION_TYPE:
				IsReservationReady = false;
				IsReservationActive = false;
				IsInvensible = false;
				// A reservation passive ends with CurrentHP set to 0, and its lighting and
				// reflection settings are restored.
				pLeaderData.CurrentHP = 0;
				
				// 토온 라잇 다시 설정
				Texture ToonLightTexture = GameObject.Find("ToonLightTextureData").GetComponent<ToonLightSetCS>().ToonLightTexture;
				ManagerCS.instance.setToonLightTexture(ToonLightTexture);
				
				// 반사 셋팅 변경 원래 상태 보원
				Transform[] transformArray = AnimationObject.transform.GetComponentsInChildren<Transform>();
				for (int j=0; j<transformArray.Length; ++j)
				{
					if (transformArray[j].renderer != null)
					{
						ManagerCS.instance.ChangeCubemap(transformArray[j].gameObject);
					}
				}	
				break;
			case AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE:
				bDivineShield = false; 
				break;
			case AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE:
				bEyeCatchingActive = false;
				break;
			case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE:
				// In PvP and RTA action modes the gravity flag is left unchanged.
				if (_ObjectActionManagerType != ObjectActionManagerType.PvpAction
				    && _ObjectActionManagerType != ObjectActionManagerType.RTAAction)
				{
					bGravityAreaActive = false;
				}
				break;
			}

			// 한번만 활성화 되는 버프 리셋
			pLeaderData.PassiveSkillList[i].IsOnceActive = false;
			
			// 데이터 초기화
			DeletePassiveData(pLeaderData.PassiveSkillList[i].PassiveType);
			// Checked inside the loop, so this runs once per non-null passive entry.
			if (A11_TYPE_Eff != null)
			{
				Send_RealTimeArenaDamageEffect(A11_TYPE_Eff.name);
				Object.Destroy(A11_TYPE_Eff);
			}
		}
	}
	
	
	/// <summary>
	/// Deactivates every passive of _type, removes its effects, and subtracts its stats when an
	/// adapter exists. It resets the adapter once no passive remains active. NONE_TYPE is ignored.
	/// </summary>
	private void DeletePassiveData(AWAKENING_SKILL_TYPE _type )
	{
		if (_type == AWAKENING_SKILL_TYPE.NONE_TYPE)
			return;
		
		for (int i=0; i<pLeaderData.PassiveSkillList.Count; ++i)
		{
			if (pLeaderData.PassiveSkillList[i].PassiveType == _type)
			{				
				/// 패시브 이펙트 삭제
				RemovePassiveEffect(_type);
				
				pLeaderData.PassiveSkillList[i].IsPassiveActive = false;
				pLeaderData.PassiveSkillList[i].PassiveStartTime = 0;
				
				
				
				// 어뎁터 추가
				// 오브젝트 추가 어뎁터가 있으면, 연산 !!
				if (pLeaderData.ObjectAdapterData != null) 
				{
				    // With isAddType and isMinus both true, each option's power is negated and
				    // passed along with RateMax; a SkillPower of 15 goes in as -15.
				    ChangePassiveStat(pLeaderData.PassiveSkillList[i],true,true);
				}
			}
		}

		// 어뎁터 날리기
		int skillCount = 0;
		// Counts inactive passives. When the count equals the list size, including an empty list
		// where 0 equals 0, the adapter is replaced by a new instance, dropping every adapter
		// stat.
		for (int i=0; i<pLeaderData.PassiveSkillList.Count; ++i)
		{
			if (pLeaderData.PassiveSkillList[i].IsPassiveActive == false)
			{
				skillCount ++;
			}			
		}
		
		// 패시브가 모두 해제 되면
		if (skillCount == pLeaderData.PassiveSkillList.Count)
		{
			// 어뎁터 해제
			pLeaderData.ObjectAdapterData = new CombatUnitFloatAbilities_InGame();

			// 어벤저 치명윽 일격 처리
			PassiveData AvengerFatalBlowData = pLeaderData.PassiveSkillList.Find(row => row.PassiveType == AWAKENING_SKILL_TYPE.A_FATAL_BLOW_TYPE);
			// bActiveFatalBlow is cleared only if the list holds an A_FATAL_BLOW_TYPE passive.
			if(AvengerFatalBlowData != null)
				bActiveFatalBlow = false;
		}
	}
	
	
	/// <summary>
	/// For each passive of _type, sends the name of and destroys each live effect object, nulls its
	/// slot and clears the list. The method returns at the first matching passive whose list is
	/// null, so later entries of that type are not visited.
	/// </summary>
	protected void RemovePassiveEffect(AWAKENING_SKILL_TYPE _type)
	{
		for (int i=0; i<pLeaderData.PassiveSkillList.Count; ++i)
		{
			if (pLeaderData.PassiveSkillList[i].PassiveType == _type)
			{
				if (pLeaderData.PassiveSkillList[i].PassiveEffectObjectList == null) return;
				
				for (int k=0; k < pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Count ; ++k )
				{
					if(pLeaderData.PassiveSkillList[i].PassiveEffectObjectList[k] != null)
					{
						Send_RealTimeArenaDamageEffect(pLeaderData.PassiveSkillList[i].PassiveEffectObjectList[k].name);
						Object.Destroy(pLeaderData.PassiveSkillList[i].PassiveEffectObjectList[k]);						
						pLeaderData.PassiveSkillList[i].PassiveEffectObjectList[k] = null;
					}
				}
				pLeaderData.PassiveSkillList[i].PassiveEffectObjectList.Clear();
			}
		}
	}
	// 패시브의 실제 어뎁터 연산 함수 / isAddType (performPassive에서만 true) 최초적용, isMinus (만료 타임 체크에서만 true)
	private void ChangePassiveStat(PassiveData data,bool isAddType = false, bool isMinus = false)
	{
		// These eight awakening types make no adapter change at all, either on activation or on
		// expiry.
		if (data.PassiveType == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE || 
		    data.PassiveType == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE || 
		    data.PassiveType == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE || 
		    data.PassiveType == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE || 
		    data.PassiveType == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE || 
		    data.PassiveType == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE ||
		    data.PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE ||
		    data.PassiveType == AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE)
		    return;
		
		// Without the add flag, options go through the two-argument ChangeStat. An index of 0 or
		// below marks an unused option, since the literal 0 compares against the enum's underlying
		// value.
		if (!isAddType)
		{
			// 옵션1
		    if (data.OptionIdx > 0)
			    ChangeStat(data.OptionIdx, data.SkillPower);
			
			// 옵션2
		    if (data.OptionIdx2 > 0)
			    ChangeStat(data.OptionIdx2, data.SkillPower2);
			
			// 리덕션
		    if (data.ReductionIdx > 0)
			    ChangeStat(data.ReductionIdx, data.ReductionrRte);
		}
		else
		{
		    // The add path uses the overload that also takes RateMax. The minus path negates each
		    // power, so a reduction stored as -10 is passed as +10.
		    if (isMinus == false)
		    {// 능력치 +
			    if (data.OptionIdx > 0)
				    ChangeStat(data.OptionIdx, data.SkillPower, data.RateMax);
				
			    if (data.OptionIdx2 > 0)
				    ChangeStat(data.OptionIdx2, data.SkillPower2, data.RateMax);
				
			    if (data.ReductionIdx > 0)
				    ChangeStat(data.ReductionIdx, data.ReductionrRte, data.RateMax);
            }
		    else
		    {// 만료시 해당 효과 - 처리
			    if (data.OptionIdx > 0)
				    ChangeStat(data.OptionIdx, (-1 * data.SkillPower), data.RateMax);
				
			    if (data.OptionIdx2 > 0)
				    ChangeStat(data.OptionIdx2, (-1 * data.SkillPower2), data.RateMax);
				
			    if (data.ReductionIdx > 0)
				    ChangeStat(data.ReductionIdx, (-1 * data.ReductionrRte), data.RateMax);
		    }
		}
	
	}
	
	// 실제 스텟 변경 함수
	private void ChangeStat(AWAKENING_STAT_OPTION idx, float skillpower)
	{
		// Assigns to an ObjectAdapterData field rather than adding, so ObjectAdapterData must be
		// non-null. atkPW and maxHp are truncated toward zero by the int cast, so 12.9 becomes 12
		// and -3.7 becomes -3. CRI_DAMAGE writes both min and max, and unlisted options change
		// nothing.
		switch (idx)
		{
		case AWAKENING_STAT_OPTION.ATK_POWER:
			pLeaderData.ObjectAdapterData.atkPW = (int)skillpower;
			break;
		case AWAKENING_STAT_OPTION.DEF_POWER:
			pLeaderData.ObjectAdapterData.defPW = skillpower;
			break;
		case AWAKENING_STAT_OPTION.CURRENT_HP:
			pLeaderData.ObjectAdapterData.curHpPersent = skillpower;
			break;
		case AWAKENING_STAT_OPTION.MAX_HP:
			pLeaderData.ObjectAdapterData.maxHp = (int)skillpower;
			break;
		case AWAKENING_STAT_OPTION.ATK_SPEED:
			pLeaderData.ObjectAdapterData.atkSPD = skillpower;
			break;					
		case AWAKENING_STAT_OPTION.MOVE_SPEED:
			pLeaderData.ObjectAdapterData.movSPD = skillpower;
			break;
		case AWAKENING_STAT_OPTION.CRI_DAMAGE:
			pLeaderData.ObjectAdapterData.minCriD = skillpower;
			pLeaderData.ObjectAdapterData.maxCriD = skillpower;
			break;					
		case AWAKENING_STAT_OPTION.SKILL_COOLDOWN:
			pLeaderData.ObjectAdapterData.decSkillCool = skillpower;
			break;
		// 소환 지속시간
		case AWAKENING_STAT_OPTION.SUPPORT_LIFETIME:
			pLeaderData.ObjectAdapterData.summontime = skillpower;
			break;
		case AWAKENING_STAT_OPTION.SP_POWER:
			pLeaderData.ObjectAdapterData.spPW = skillpower;
			break;
		}
	}
}
