/*
 * Runs several PvP battle passives for both sides, plus the custom skill-order gate, working on
 * the shared MyTeam, EnemyTeam, MyPet and EnemyPet arrays of PvpAction holders. Revival brings
 * dead, non-reserved members back through HelpingHandActive and unhides their UI slot.
 * Eye-catching keeps one list of active casters per side, sorts it by passive start time and
 * points every opposing AI at the list head; UpdateEyeCatchingSkillEnd later removes those effects
 * and empties the list once the head has ended or died. Gravity area lets each active caster hold
 * up to four opposing slot indices inside its zone radius, applying a buff when a target is bound
 * and removing it when the target leaves range or the caster dies. Slot position in the team array
 * is the shared key: skill order entries, gravity targets and the SkillBtns, MyState and
 * EnemyState UI arrays are all indexed by it.
 */
using System.Collections.Generic;
using System.Xml.XPath;


using UnityEngine;

using System;


public partial class PvpManager : MonoBehaviour {

	/// <summary>
	/// Returns true when a unit may use its skill under the custom order. The unit's slot in its
	/// team array is looked up in that side's order list, and the unit passes when that list
	/// position is at or before the side's current start position and its leader HP is above zero.
	/// Example: order list [2,0,1] with start position 1; a unit in slot 0 sits at list position 1,
	/// 1 ≤ 1, so it passes if alive; a unit in slot 1 sits at position 2 and is refused.
	/// </summary>
	public bool IsSkillOrderUsed(CREATURE_TYPE _pvpType, PvpAction _pAction)
	{
		

		// When bOrderOnce is set, the gate is bypassed for every unit on both sides, dead or
		// alive.
		if (bOrderOnce)
			return true;

		int Idx = 0;

		

		int Check = 0;

		int TempPos = 0;

		if (_pvpType == CREATURE_TYPE.PVP_MYTEAM)
		{
			Idx = Array.FindIndex(MyTeam, row => row == _pAction.gameObject);
			// FindIndex returns -1 for a slot that is absent from the order list, and -1 is never
			// above the start position, so such a unit passes whenever it is alive.
			Check = CustomSkillOrder.FindIndex(row => row == Idx);

			TempPos = CustomStartPos;

		}
		else
		{
			Idx = Array.FindIndex(EnemyTeam, row => row == _pAction.gameObject);
			Check = EnemyCustomSkillOrder.FindIndex(row => row == Idx);

			TempPos = EnemyCustomStartPos;
		}		

		if (Check <= TempPos)
		{
			// A unit whose leader HP is zero or below is refused even when its turn in the order
			// has come.
			if (_pAction.pLeaderData.CurrentHP > 0)
			{
				return true;
			}
		}
	
	return false;
	}

	/// <summary>
	/// Advances one side's order position and wraps it to 0 once it reaches the team size, so with
	/// five members it runs 0,1,2,3,4,0. IsSkillOrderUsed compares against this position, so each
	/// call lets one more order entry through until the wrap returns to the first.
	/// </summary>
	public void SetNextSkillOrderPos(CREATURE_TYPE _pvpType)
	{
		if(_pvpType == CREATURE_TYPE.PVP_MYTEAM)
		{
			CustomStartPos++;

			if (CustomStartPos >= MyTeam.Length)
			{
				CustomStartPos = 0;
			}
		}
		else
		{
			EnemyCustomStartPos++;

			if (EnemyCustomStartPos >= EnemyTeam.Length)
			{
				EnemyCustomStartPos = 0;
			}
		}
	}

	/// <summary>
	/// Reports whether a side uses a custom order; any type other than PVP_MYTEAM reads the enemy
	/// flag.
	/// </summary>
	public bool IsCustomSkillOrder(CREATURE_TYPE _pType)
	{
		if(_pType == CREATURE_TYPE.PVP_MYTEAM)
		{
			return bCustomSkillOrder;
		}
		else
		{
			return bEnemyCustomSkillOrder;
		}
	}


	/// <summary>
	/// Revives dead members of one side through the passive at PassiveNum in playerData, whose
	/// SkillPower caps how many come back. When more members are dead than the power, that many are
	/// chosen at random; otherwise every dead member is revived. Example: four dead with power 2
	/// gives two random revivals; two dead with power 2 revives both. Each revived member also has
	/// the "hide" child of its UI slot switched off.
	/// </summary>
	public void DeathListRevival( CREATURE_TYPE TeamType, PlayersData playerData, int PassiveNum)
	{
		List<PvpAction> TempExistActions = new List<PvpAction>();
		// Power is a float and the loop below counts while i < Power, so a fractional value rounds
		// up: power 1.5 with three dead revives two, because i takes the values 0 and 1.
		float Power = playerData.PassiveSkillList[PassiveNum].SkillPower;

		GameObject[] TeamInfo;
	
		if(TeamType == CREATURE_TYPE.PVP_MYTEAM)
		{
			TeamInfo = MyTeam;
		}
		else if(TeamType == CREATURE_TYPE.PVP_ENEMYTEAM)
		{
			TeamInfo = EnemyTeam;
		}
		else
		{
			// Any type other than the two team values ends the call with nothing revived.
			return;
		}

		if (TeamInfo != null)
		{
			for (int i = 0; i < TeamInfo.Length; i++)
			{
				// Every slot must hold an object, since GetComponent is called on it directly;
				// slots without a PvpAction component are skipped.
				PvpAction TeamAction = TeamInfo[i].GetComponent<PvpAction>();
				if (TeamAction != null)
				{
					// Members with an active reservation are never candidates, even when they are
					// dead.
					if (TeamAction.GetReservationActive())
					{
						continue;
					}
					if (TeamAction.IsHeroDeath)
					{
						TempExistActions.Add(TeamAction);
					}
				}
			}
		}		

		if(TempExistActions.Count > Power)
		{
			int i = 0;
			while(i < Power)
			{
				// 죽은 애들만 부활시킨다면 최소 한명이기 때문에
				// 그 외 산 애들까지 합치면 카운트가 0이 될 수 있기 때문에
				if ( TempExistActions.Count == 0 )
				{
					break;
				}

				// Random.Range with int bounds excludes the upper bound, so idx is always a valid
				// index into the shrinking candidate list.
				int idx = UnityEngine.Random.Range(0, TempExistActions.Count);
	
				// 산 놈이면 건너뜀.
				if(TempExistActions[idx].IsHeroDeath)
				{					
					// 패시브 부활
					TempExistActions[idx].HelpingHandActive(playerData);
					
					// The revived member's slot is found again by matching accidx, and its
					// position j selects the UI entry to unhide, so the UI arrays must follow the
					// same order as the team array.
					for(int j = 0; j < TeamInfo.Length; j++)
					{
						PvpAction TeamAction = TeamInfo[j].GetComponent<PvpAction>();
						
						if(TempExistActions[idx].accidx == TeamAction.accidx)
						{
							// For the local side, plain PvP unhides the skill button while guild
							// PvP and arena qualifiers unhide the state panel; any other game type
							// changes no UI. The enemy side always uses EnemyState.
							if(TeamType == CREATURE_TYPE.PVP_MYTEAM)
							{
								// PVP에서 탭에서 스킬버튼 켜주는 걸로 사용.
								if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
								{
									SkillBtns[j].transform.Find("hide").gameObject.SetActive(false);
								}
								else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
								{
									MyState[j].transform.Find("hide").gameObject.SetActive(false);
								}
								else if (ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE)// 아레나 예선
								{
									MyState[j].transform.Find("hide").gameObject.SetActive(false);
								}
							}
							else if(TeamType == CREATURE_TYPE.PVP_ENEMYTEAM)
							{
								EnemyState[j].transform.Find("hide").gameObject.SetActive(false);
							}	
						}						
					}
					// Removing the revived member keeps it from being picked again, and i counts
					// only actual revivals, so the loop stops after Power picks or when the list
					// runs out.
					TempExistActions.Remove(TempExistActions[idx]);
					++i;
				}
				else
				{
					continue;
				}
			}
		}
		else
		{
			// 죽은놈에게 패시브를 부활 시킨다.
			for(int i = 0; i < TempExistActions.Count; i++)
			{
				// 패시브 부활
				TempExistActions[i].HelpingHandActive(playerData);
				
				// Same accidx slot lookup and UI unhide as the random branch, applied here to
				// every dead candidate.
				for(int j = 0; j < TeamInfo.Length; j++)
				{
					PvpAction TeamAction = TeamInfo[j].GetComponent<PvpAction>();
					
					if(TempExistActions[i].accidx == TeamAction.accidx)
					{
						if(TeamType == CREATURE_TYPE.PVP_MYTEAM)
						{
							// PVP에서 탭에서 스킬버튼 켜주는 걸로 사용.
							if (ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE)
							{
								SkillBtns[j].transform.Find("hide").gameObject.SetActive(false);
							}
							else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE)
							{
								MyState[j].transform.Find("hide").gameObject.SetActive(false);
							}
							else if (ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE) // 아레나 예선
							{
								MyState[j].transform.Find("hide").gameObject.SetActive(false);
							}
						}
						else if(TeamType == CREATURE_TYPE.PVP_ENEMYTEAM)
						{
							EnemyState[j].transform.Find("hide").gameObject.SetActive(false);
						}	
					}						
				}				
			}
			TempExistActions.Clear();
		}
	}

	// passive 시야 분산 체크
	public void Passive_EyeCatchingCheck(CREATURE_TYPE TeamType, PvpAction PvpAction)
	{
		// Registers PvpAction in its own side's eye-catching list when its eye-catching flag is
		// on, then applies the opposing list's head caster to one side's heroes and pets. Only
		// index 0 of a list is ever applied, so with several casters only the earliest-started one
		// redirects the AI.
		PvpAction TeamAction = PvpAction;
		if( TeamAction == null )
			return;

		if(TeamAction.pvpType == CREATURE_TYPE.PVP_MYTEAM)
		{           	           	
			// Duplicates are detected by leader Index, so a unit is listed at most once however
			// often this is called; a unit whose flag is off is not added.
			if (MyEyeCatchingSkillType_List.Find(x => x.pLeaderData.Index == TeamAction.pLeaderData.Index ) == null)
			{
				if (TeamAction.GetBEyeCatchingActive())
				{
					MyEyeCatchingSkillType_List.Add(TeamAction);
				}
			}
            
		}
		else if(TeamAction.pvpType == CREATURE_TYPE.PVP_ENEMYTEAM)
		{           	           	
			if (EnemyEyeCatchingSkillType_List.Find(x => x.pLeaderData.Index == TeamAction.pLeaderData.Index) == null)
			{
				if (TeamAction != null)
				{
					// 패시브 플러그 on
					if (TeamAction.GetBEyeCatchingActive())
					{
						EnemyEyeCatchingSkillType_List.Add(TeamAction);
					}
				}
			}            
		}

		// The first branch is chosen by TeamType and applies the enemy list to the local side; the
		// second is chosen by the action's own pvpType and applies the local list to the enemy
		// side.
		if(TeamType == CREATURE_TYPE.PVP_MYTEAM)
		{   
			if (EnemyEyeCatchingSkillType_List.Count == 0)
			{
				return;
			}
			else if(EnemyEyeCatchingSkillType_List.Count >= 2)
			{
                // With two or more casters, the earliest PassiveStartTime sorts first and equal
                // times fall back to cu_id; if either unit lacks the eye-catching passive, cu_id
                // alone decides. Example: start times 3.0 and 1.5 put the 1.5 caster at the head.
                EnemyEyeCatchingSkillType_List.Sort((a, b) =>
                {
					PvpAction A = a;
					PvpAction B = b;

                    int aPassiveNum;
                    int bPassiveNum;

                    if (A.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out aPassiveNum) &&
                        B.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out bPassiveNum))
                    {
                        if (A.pLeaderData.PassiveSkillList[aPassiveNum].PassiveStartTime < B.pLeaderData.PassiveSkillList[bPassiveNum].PassiveStartTime)
                        {
                            return -1;
                        }
						else if (A.pLeaderData.PassiveSkillList[aPassiveNum].PassiveStartTime > B.pLeaderData.PassiveSkillList[bPassiveNum].PassiveStartTime)
						{
                            return 1;
						}
						else
						{
							return A.cu_id.CompareTo(B.cu_id); // 그럴 일 없겠지만 만약의 버그 대비하여 다시 정렬함.
						}
                    }
					else
					{
						return A.cu_id.CompareTo(B.cu_id);	// 그럴 일 없겠지만 만약의 버그 대비하여 다시 정렬함.
					}
					                   
                });				

			}
			// 메시 호출 구간 - f because of 가독성을 위해서 
			if (EnemyEyeCatchingSkillType_List.Count >= 1)
			{
				// 메시
				for (int i = 0; i < MyTeam.Length; i++)
				{				
					PvpAction HeroAction = MyTeam[i].GetComponent<PvpAction>();
					if (HeroAction != null)
					{
						if (HeroAction.IsHeroDeath)
						{
							continue;
						}
						// Dead heroes are skipped, while the pet loop below does not check death.
						// ProvocationObject receives the head's current eye-catching flag together
						// with its object.
						HeroAction.GetAiModule().ProvocationObject(EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActive(), EnemyEyeCatchingSkillType_List[0].gameObject);
						if (EnemyEyeCatchingSkillType_List[0].GetBPassiveEffectStart() )
						{
							HeroAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, false, EnemyEyeCatchingSkillType_List[0]);
						}
					}
				}

				// 펫
				for (int i = 0; i < MyPet.Length; i++)
				{
					PvpAction PetAction = MyPet[i].GetComponent<PvpAction>();
					if (PetAction != null)
					{
						PetAction.GetAiModule().ProvocationObject(EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActive(), EnemyEyeCatchingSkillType_List[0].gameObject);
						if (EnemyEyeCatchingSkillType_List[0].GetBPassiveEffectStart())
						{
							PetAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, false, EnemyEyeCatchingSkillType_List[0]);
						}	
					}
				}

                // Clearing the head's effect flag after both loops means later calls still
                // redirect the AI but do not create the visual effect again until something sets
                // that flag.
                EnemyEyeCatchingSkillType_List[0].SetBPassiveEffect(false);
			}
		}
		else if(TeamAction.pvpType == CREATURE_TYPE.PVP_ENEMYTEAM)
		{
			// Mirrors the local branch: nothing happens while the local list is empty, and
			// otherwise its sorted head is applied to EnemyTeam and EnemyPet.
			if (MyEyeCatchingSkillType_List.Count == 0)
			{
				return;
			}
			else if( MyEyeCatchingSkillType_List.Count >= 2)
			{
				MyEyeCatchingSkillType_List.Sort((a, b) =>
				{
					PvpAction A = a;
					PvpAction B = b;

					           
					int aPassiveNum;
					int bPassiveNum;

					if (A.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out aPassiveNum) &&
						B.IsCorrectPassive(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, out bPassiveNum))
					{

						if (A.pLeaderData.PassiveSkillList[aPassiveNum].PassiveStartTime < B.pLeaderData.PassiveSkillList[bPassiveNum].PassiveStartTime)
						{
							return -1;
						}
						else if (A.pLeaderData.PassiveSkillList[aPassiveNum].PassiveStartTime > B.pLeaderData.PassiveSkillList[bPassiveNum].PassiveStartTime)
						{
							return 1;
						}
						else
						{
							return A.cu_id.CompareTo(B.cu_id); // 그럴 일 없겠지만 만약의 버그 대비하여 다시 정렬함.
						}					
					}
					else
					{
						return A.cu_id.CompareTo(B.cu_id); // 그럴 일 없겠지만 만약의 버그 대비하여 다시 정렬함.
					}	
				});
			}

			// 메시 호출 구간 - for because 코드 가독성을 위해서
			if (MyEyeCatchingSkillType_List.Count >= 1)
			{
				// 메시 호출
				for (int i = 0; i < EnemyTeam.Length; i++)
				{
					PvpAction HeroAction = EnemyTeam[i].GetComponent<PvpAction>();			
					if (HeroAction != null)
					{
						if (HeroAction.IsHeroDeath)
						{
							continue;
						}
						HeroAction.GetAiModule().ProvocationObject(MyEyeCatchingSkillType_List[0].GetBEyeCatchingActive(), MyEyeCatchingSkillType_List[0].gameObject);
						if (MyEyeCatchingSkillType_List[0].GetBPassiveEffectStart())
						{
							HeroAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, false, MyEyeCatchingSkillType_List[0]);							
						}
                        
					}
				}

				// 펫
				for (int i = 0; i < EnemyPet.Length; i++)
				{
					PvpAction PetAction = EnemyPet[i].GetComponent<PvpAction>();
					if (PetAction != null)
					{
						PetAction.GetAiModule().ProvocationObject(MyEyeCatchingSkillType_List[0].GetBEyeCatchingActive(), MyEyeCatchingSkillType_List[0].gameObject);
						if (MyEyeCatchingSkillType_List[0].GetBPassiveEffectStart())
						{
							PetAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE, false, MyEyeCatchingSkillType_List[0]);							
						}
					}
				}

                MyEyeCatchingSkillType_List[0].SetBPassiveEffect(false);
			}
		}
	}

	/// <summary>
	/// Runs one update of the gravity-area passive for casters on the TeamType side against the
	/// opposing side. Casters are members whose gravity flag is on; each keeps GravityAreaTarget, a
	/// list of opposing slot indices it has bound. Dead casters release their bound targets first;
	/// then each remaining caster reads its zone radius, unbinds targets that died or left range,
	/// drops candidates other casters hold and binds new ones up to MaxTarget. Binding calls
	/// SetSkillThirdBuffData and creates the effect; unbinding calls RemoveSkillThirdBuffDataNow
	/// and StopEffectCoroutine.
	/// </summary>
	public void Passive_GravityAreaCheck(CREATURE_TYPE TeamType)
	{
		// Each caster holds at most four targets; the branches below compare against MaxTarget +
		// 1, so five or more candidates switch from binding all of them to random picking.
		int MaxTarget = 4;

		GameObject[] Target;
		GameObject[] Caster;

		// Target의 상대팀을 바로 딱딱 지정을 한다.(제약이 있는 로직상 필요함.)
		if(TeamType == CREATURE_TYPE.PVP_MYTEAM)
		{
			Target = EnemyTeam;
			Caster = MyTeam;
		}
		else if(TeamType == CREATURE_TYPE.PVP_ENEMYTEAM)
		{
			Target = MyTeam;
			Caster = EnemyTeam;
		}
		else
		{
			return;
		}


		// 체크용 TeamType Action리스트
		List<PvpAction> CurCasterAction = new List<PvpAction>();
	
		// Caster 리스트 추출
		if(Caster != null)
		{
			for(int i = 0; i < Caster.Length; i++)
			{
				PvpAction CasterAction = Caster[i].GetComponent<PvpAction>();
                
				if (CasterAction != null && CasterAction.GetBGravityAreaActive())
				{
					CurCasterAction.Add(CasterAction);
				}
			}
		}

		// 발동자 체크
		for( int i = 0; i < CurCasterAction.Count; i++ )
		{
			if( CurCasterAction[i].IsHeroDeath )
			{
                // A dead caster that holds no targets has nothing to release, so only its flag is
                // cleared and it is dropped from this call, so it picks no new targets below.
                if( CurCasterAction[i].GravityAreaTarget.Count == 0)
                {
                    CurCasterAction[i].SetBGravityAreaActive(false);
                    CurCasterAction.RemoveAt(i--);
                    continue;
                }

				// Only living targets get their buff removed here; a dead target's index is simply
				// dropped when the whole list is cleared below.
				for (int j = 0; j < Target.Length; j++)
				{
					// 그 사이에 죽은 놈 없는지 체크.
					PvpAction TargetAction = Target[j].GetComponent<PvpAction>();
					if(TargetAction != null )
					{
						if( TargetAction.IsHeroDeath )
						{
							continue;
						}

                        int PassiveNum;
                        // The buff is removed only while the caster still has the gravity passive,
                        // because PassiveNum selects which passive entry's buff data to remove.
                        if (CurCasterAction[i].GravityAreaTarget.Contains(j) && CurCasterAction[i].IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveNum))
                        {
                            TargetAction.StopEffectCoroutine();
                            TargetAction.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, CurCasterAction[i].pLeaderData.PassiveSkillList[PassiveNum]);
                        }

					}
				}

                CurCasterAction[i].SetBGravityAreaActive(false);
                CurCasterAction[i].GravityAreaTarget.Clear();

			}
		}

		// With no active casters left, there is nothing to bind or measure.
		if( CurCasterAction.Count == 0 )
			return;

		// 발동 후 대상 찾기
		#region for
		for (int i = 0; i < CurCasterAction.Count; i++)
		{
			// The range is the radius of the SphereCollider on the gravity passive's effect object
			// whose name contains e_gravity_zone; if several passive entries match, the last one
			// found sets the value.
			PvpAction CasterAction = CurCasterAction[i].GetComponent<PvpAction>();

			float TempRange = 0.0f;
			if (CasterAction != null)
			{
				for (int j = 0; j < CasterAction.pLeaderData.PassiveSkillList.Count; j++)
				{
					if (CasterAction.pLeaderData.PassiveSkillList[j].PassiveType == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE)
					{
						if (CasterAction.pLeaderData.PassiveSkillList[j].PassiveEffectObjectList != null)
						{
							if (CasterAction.pLeaderData.PassiveSkillList[j].PassiveEffectObjectList.Find(x => x.name.Contains("e_gravity_zone")) != null)
							{
								GameObject TempObject =	 CasterAction.pLeaderData.PassiveSkillList[j].PassiveEffectObjectList.Find(x => x.name.Contains("e_gravity_zone"));

								SphereCollider TempSpehere = TempObject.GetComponent<SphereCollider>();
								if (TempSpehere != null)
								{
									TempRange = TempSpehere.radius;
								}

							}
						}
					}
				}

                // A zero radius returns from the whole method, so casters later in the list are
                // not processed on this call.
                if (TempRange == 0.0f)
                    return;

				// 리스트 갱신을 해줘야 하는 경우 발생
				// 현재 팀원중 타겟이 기존 주변에 있던 놈이랑 스왑되면 리스트 삭제도 해줘야 한다.
				// 범위 벗어나면 연계 끊고 다른 target이랑 새롭게 등록해줄 수 있도록 체크해준다.
				List<int> TempTargetList = new List<int>();
				// Builds candidates from living opposing slots strictly inside the radius.
				// Example: with radius 3, a target at 2.5 becomes a candidate, and a held target
				// at 3.2 is unbound; a target at exactly 3 is neither added nor unbound.
				for (int j = 0; j < Target.Length; j++)
				{
					PvpAction TargetAction = Target[j].GetComponent<PvpAction>();
					if (TargetAction != null)
					{
						// A dead target leaves this caster's list without a buff removal call.
						if (TargetAction.IsHeroDeath)
						{
							// 뒤지면서 리스트에서 삭제
                            if (CurCasterAction[i].GravityAreaTarget.Contains(j))
                            {
                                CurCasterAction[i].GravityAreaTarget.Remove(j);
                            }
                            
							continue;
						}
						// Reserved, invincible and eye-catching targets are skipped before the
						// distance test, so a held target in one of these states is neither
						// re-added nor unbound by distance on this pass.
						if (TargetAction.GetReservationActive())
						{
							continue;
						}
						if (TargetAction.GetIsInvensible())
						{
							continue;
						}
						if (TargetAction.GetBEyeCatchingActive())
						{
							continue;
						}
						float _Distance = Vector3.Distance(CasterAction.transform.position, TargetAction.transform.position);
						if (_Distance < TempRange)
						{
							TempTargetList.Add(j);
						}

						// 조건이 되어 붙어있다.
						for (int index = 0; index < CurCasterAction[i].GravityAreaTarget.Count; index++)
						{
                            int PassiveNum;
							// A held target beyond the radius is unbound: its index is removed,
							// then its gravity buff and effect coroutine are stopped, provided the
							// caster still has the gravity passive.
							if (CurCasterAction[i].GravityAreaTarget[index] == j && _Distance > TempRange && CurCasterAction[i].IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveNum))
							{
								CurCasterAction[i].GravityAreaTarget.Remove(j);
                                TargetAction.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, CurCasterAction[i].pLeaderData.PassiveSkillList[PassiveNum]);
                                TargetAction.StopEffectCoroutine();
							}
						}
					}
				}

				// 다른 발동자가 이미 잡고 있는 대상은 제외
				for (int other = 0; other < CurCasterAction.Count; other++)
				{
					// Candidates already held by any other caster are removed, so this caster does
					// not bind a target that another caster holds.
					if (i == other)
					{
						continue;
					}
					for (int index = 0; index < CurCasterAction[other].GravityAreaTarget.Count; index++)
					{
						for (int t = 0; t < TempTargetList.Count; t++)
						{
							if (CurCasterAction[other].GravityAreaTarget[index] == TempTargetList[t])
							{
								TempTargetList.Remove(TempTargetList[t]);
							}
						}
					}
				}

				// 범위안의 대상이 최대 대상 수 이하일 경우
				#region 최대 대상 수 이하
				if (TempTargetList.Count < MaxTarget +1)
				{
                        // With four or fewer candidates every new one is bound, unless the caster
                        // already holds MaxTarget; then continue skips the rest of this caster's
                        // work, including the second pass below.
                        int count = CurCasterAction[i].GravityAreaTarget.Count;

                        if (count >= MaxTarget)
                        {
                            continue;
                        }
						for (int j = 0; j < TempTargetList.Count; j++)
						{
							// 연계 추가
							PvpAction TargetAction = Target[TempTargetList[j]].GetComponent<PvpAction>();
							if (TargetAction != null)
							{
								// Already held indices are skipped so the same caster never buffs
								// a target twice.
								if (CurCasterAction[i].GravityAreaTarget.Contains(TempTargetList[j]))
								{
									continue;
								}
								
                                CurCasterAction[i].GravityAreaTarget.Add(TempTargetList[j]);
                           		TargetAction.SetSkillThirdBuffData(CurCasterAction[i].pLeaderData);
								
                                TargetAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, false, CurCasterAction[i]);
							}
                        }
				}
				#endregion 
				//숫자가 많을 경우
				#region 최대 대상 수 초과
				else if (TempTargetList.Count >= MaxTarget + 1)
				{
                    int count = CurCasterAction[i].GravityAreaTarget.Count;

                    if (count >= MaxTarget)
                    {
                        continue;
                    }

					// With five or more candidates, random picks repeat until the caster holds
					// four, and a pick it already holds just draws again. Example: holding one
					// with six candidates, three new distinct indices are bound.
					int randomstate = 0;
					while (count < MaxTarget)
					{
						randomstate = TempTargetList[UnityEngine.Random.Range(0, TempTargetList.Count)];

						PvpAction TargetAction = Target[randomstate].GetComponent<PvpAction>();

						if (TargetAction != null)
						{
							if (CurCasterAction[i].GravityAreaTarget.Contains(randomstate))
							{
								continue;
							}

							CurCasterAction[i].GravityAreaTarget.Add(randomstate);
                            TargetAction.SetSkillThirdBuffData(CurCasterAction[i].pLeaderData);
							TargetAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, false, CurCasterAction[i]);
						}

						count =CurCasterAction[i].GravityAreaTarget.Count; 
					}
				}
				#endregion 

				// 발동 중일때 계속 사거리 재는 부분
				TempTargetList = new List<int>();
				// The same scan, exclusion and binding run a second time on a fresh candidate
				// list, starting from the bindings the first pass left.
				for (int j = 0; j < Target.Length; j++)
				{
					PvpAction TargetAction = Target[j].GetComponent<PvpAction>();
					if (TargetAction != null)
					{
						if (TargetAction.IsHeroDeath)
						{
							// 뒤지면서 리스트에서 삭제
                            if (CurCasterAction[i].GravityAreaTarget.Contains(j))
                            {
                                CurCasterAction[i].GravityAreaTarget.Remove(j);
                            }

                            
							continue;
						}
						if (TargetAction.GetReservationActive())
						{
							continue;
						}
						if (TargetAction.GetIsInvensible())
						{
							continue;
						}
						if (TargetAction.GetBEyeCatchingActive())
						{
							continue;
						}
						float _Distance = Vector3.Distance(CasterAction.transform.position, TargetAction.transform.position);
						if (_Distance < TempRange)
						{
							TempTargetList.Add(j);
						}

						// 조건이 되어 붙어있다.
						for (int index = 0; index < CurCasterAction[i].GravityAreaTarget.Count; index++)
						{
                            int PassiveNum;
							if (CurCasterAction[i].GravityAreaTarget[index] == j && _Distance > TempRange && CurCasterAction[i].IsCorrectPassive(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, out PassiveNum))
							{
                                CurCasterAction[i].GravityAreaTarget.Remove(j);
                                TargetAction.RemoveSkillThirdBuffDataNow(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, CurCasterAction[i].pLeaderData.PassiveSkillList[PassiveNum]);
                                TargetAction.StopEffectCoroutine();
							}
						}
					}
				}

				// 다른 발동자가 이미 잡고 있는 대상은 제외
				for (int other = 0; other < CurCasterAction.Count; other++)
				{
					if (i == other)
					{
						continue;
					}
					for (int index = 0; index < CurCasterAction[other].GravityAreaTarget.Count; index++)
					{
						for (int t = 0; t < TempTargetList.Count; t++)
						{
							if (CurCasterAction[other].GravityAreaTarget[index] == TempTargetList[t])
							{
								TempTargetList.Remove(TempTargetList[t]);
							}
						}
					}
				}

				// 범위안의 대상이 최대 대상 수 이하일 경우
				#region 최대 대상 수 이하
                if (TempTargetList.Count < MaxTarget + 1)
				{
                    // Same cap and binding rules as the first pass; a caster that already holds
                    // four skips the remainder.
                    int count = CurCasterAction[i].GravityAreaTarget.Count;
                    if (count >= MaxTarget)
                    {
                        continue;
                    }
                    for (int j = 0; j < TempTargetList.Count; j++)
                    {
                        PvpAction TargetAction = Target[TempTargetList[j]].GetComponent<PvpAction>();

                        if (TargetAction != null)
                        {
                            if (CurCasterAction[i].GravityAreaTarget.Contains(TempTargetList[j]))
                            {
                                continue;
                            }

                            CurCasterAction[i].GravityAreaTarget.Add(TempTargetList[j]);
                            TargetAction.SetSkillThirdBuffData(CurCasterAction[i].pLeaderData);
                            TargetAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE,false, CurCasterAction[i]);
                        }
                        
                    }
				}
				#endregion
				//숫자가 많을 경우
				#region 최대 대상 수 초과
                else if (TempTargetList.Count >= MaxTarget + 1)
                {
                    int count = CurCasterAction[i].GravityAreaTarget.Count;
                    if (count >= MaxTarget)
                    {
                        continue;
                    }


                    int randomstate = 0;
                    // Same random fill as the first pass: draws repeat until the caster holds
                    // MaxTarget, and an already held index only causes another draw.
                    while (count < MaxTarget)
                    {
                        randomstate = TempTargetList[UnityEngine.Random.Range(0, TempTargetList.Count)];

                        PvpAction TargetAction = Target[randomstate].GetComponent<PvpAction>();

                        if (TargetAction != null)
                        {
                            if (CurCasterAction[i].GravityAreaTarget.Contains(randomstate))
                            {
                                continue;
                            }

                            CurCasterAction[i].GravityAreaTarget.Add(randomstate);
                            TargetAction.SetSkillThirdBuffData(CurCasterAction[i].pLeaderData);
                            TargetAction.CreateOtherHeroPassiveEffect(AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, false, CurCasterAction[i]);
                        }

                        count = CurCasterAction[i].GravityAreaTarget.Count; 
                    }
				}
				#endregion
			}
		}
		#endregion
	}

	/// <summary>
	/// Removes the eye-catching effect from one unit; a null unit is ignored.
	/// </summary>
	void EndEyeCatching(PvpAction _TargetAction)
	{
        if (_TargetAction == null)
        {
            return;
        }

        _TargetAction.RemoveTargetPassiveEffect(AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE);

		
	}

	// 업데이트 순회를 돌면서 관련 항목 체크 후 disappearEffect 버프클래스 이펙트종료를
	// 호출을 하면 해당 Buff클래스가 종료를 해준다.
	public void UpdateEyeCatchingSkillEnd()
	{		
		// 나의 대상 시야분산 종료체크
		if(MyTeam != null)
		{
			// Each of the four loops ends the effect on one group: my team and my pets read the
			// enemy list head, the enemy team and enemy pets read the local list head. Once the
			// head's end flag is set, the effect is removed from every living member, and the list
			// is reset only at the last slot of the group processed last.
			PvpAction TargetAction = null;
			for(int i = 0; i < MyTeam.Length; i++)
			{
				if(MyTeam[i] == null)
					continue;

				TargetAction = MyTeam[i].GetComponent<PvpAction>();

				// These checks do not depend on the slot, so they break out of the loop: nothing
				// happens while the list is empty or the head has not ended.
				if (EnemyEyeCatchingSkillType_List == null || EnemyEyeCatchingSkillType_List.Count == 0)
					break;

				if (EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == false)
					break;

				if( TargetAction == null )
					continue;

				if( TargetAction.IsHeroDeath )
					continue;

				// Both branches end the effect on this member and reset the list at the last slot;
				// the death branch is simply checked first.
				if( EnemyEyeCatchingSkillType_List[0].IsHeroDeath )
				{
					EndEyeCatching(TargetAction);

					// The reset is done only at the last slot, so earlier slots still see the
					// list, and only when there are no pets; otherwise the pet loop below does it.
					// If the last slot is null or dead, the continue above skips this and the list
					// is kept until a later call.
					if (i == MyTeam.Length - 1 && (MyPet == null || MyPet.Length == 0))
					{
						for (int j = 0; j < EnemyEyeCatchingSkillType_List.Count; j++)
						{
							// Every listed caster has its end flag cleared before the list is
							// emptied, so the break checks above stop firing until a caster is
							// registered and ended again.
							EnemyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}

						EnemyEyeCatchingSkillType_List.Clear();
					}					
				}
				else if (EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd())
				{
					EndEyeCatching(TargetAction);

					if (i == MyTeam.Length - 1 && (MyPet == null || MyPet.Length == 0))
					{
						for (int j = 0; j < EnemyEyeCatchingSkillType_List.Count; j++)
						{
							EnemyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}

						EnemyEyeCatchingSkillType_List.Clear();
					}
				}
			}
		}

		// 나의 펫 시야분산 종료체크
		if(MyPet != null)
		{
			PvpAction TargetAction = null;
			for(int i = 0; i < MyPet.Length; i++)
			{
				if(MyPet[i] == null)
					continue;

				TargetAction = MyPet[i].GetComponent<PvpAction>();

				if (EnemyEyeCatchingSkillType_List == null || EnemyEyeCatchingSkillType_List.Count == 0)
					break;

				if (EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == false)
					break;

				if( TargetAction == null )
					continue;

				if( TargetAction.IsHeroDeath )
					continue;

				if( EnemyEyeCatchingSkillType_List[0].IsHeroDeath )
				{
					EndEyeCatching(TargetAction);

					// The pet loop runs after the team loop, so every team member has already been
					// handled when the last pet resets the list.
					if (i == MyPet.Length - 1)
					{
						for (int j = 0; j < EnemyEyeCatchingSkillType_List.Count; j++)
						{
							EnemyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}
						
						EnemyEyeCatchingSkillType_List.Clear();
					}				
				}
				else if (EnemyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd())
				{					
					EndEyeCatching(TargetAction);

					if (i == MyPet.Length - 1)
					{
						for (int j = 0; j < EnemyEyeCatchingSkillType_List.Count; j++)
						{
							EnemyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}

						EnemyEyeCatchingSkillType_List.Clear();
					}
				}
			}
		}

		// 적의 팀 시야분산 종료체크
		if(EnemyTeam != null)
		{
			PvpAction TargetAction = null;
			for(int i = 0; i < EnemyTeam.Length; i++)
			{
				if(EnemyTeam[i] == null)
					continue;

				TargetAction = EnemyTeam[i].GetComponent<PvpAction>();

				if (MyEyeCatchingSkillType_List == null || MyEyeCatchingSkillType_List.Count == 0)
					break;

				if (MyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == false)
					break;


				if( TargetAction == null )
					continue;

				if( TargetAction.IsHeroDeath )
					continue;

				if( MyEyeCatchingSkillType_List[0].IsHeroDeath )
				{
					EndEyeCatching(TargetAction);

					// Mirrors the local case: without enemy pets, the last enemy slot resets and
					// empties the local list.
					if (i == EnemyTeam.Length - 1 && (EnemyPet == null || EnemyPet.Length == 0))
					{
						for (int j = 0; j < MyEyeCatchingSkillType_List.Count; j++)
						{
							MyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}

						MyEyeCatchingSkillType_List.Clear();
					}					
				}
				else if (MyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd())
				{
					EndEyeCatching(TargetAction);

					if (i == EnemyTeam.Length - 1 && (EnemyPet == null || EnemyPet.Length == 0))
					{
						for (int j = 0; j < MyEyeCatchingSkillType_List.Count; j++)
						{
							MyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}

						MyEyeCatchingSkillType_List.Clear();
					}
				}
			}
		}

		// 적의 펫 시야분산 종료체크
		if(EnemyPet != null)
		{
			PvpAction TargetAction = null;
			for(int i = 0; i < EnemyPet.Length; i++)
			{

				if(EnemyPet[i] == null)
					continue;

				TargetAction = EnemyPet[i].GetComponent<PvpAction>();

				if (MyEyeCatchingSkillType_List == null || MyEyeCatchingSkillType_List.Count == 0)
					break;

				if (MyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd() == false)
					break;

				if( TargetAction == null )
					continue;

				if( TargetAction.IsHeroDeath )
					continue;

				if( MyEyeCatchingSkillType_List[0].IsHeroDeath )
				{
					EndEyeCatching(TargetAction);

					// At the last enemy pet the local list is reset and emptied, ending this
					// side's eye-catching cycle.
					if (i == EnemyPet.Length - 1)
					{
						for (int j = 0; j < MyEyeCatchingSkillType_List.Count; j++)
						{
							MyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}

						MyEyeCatchingSkillType_List.Clear();
					}					
				}
				else if (MyEyeCatchingSkillType_List[0].GetBEyeCatchingActiveEnd())
				{
					EndEyeCatching(TargetAction);

					if (i == EnemyPet.Length - 1)
					{
						for (int j = 0; j < MyEyeCatchingSkillType_List.Count; j++)
						{
							MyEyeCatchingSkillType_List[j].SetBEyeCatchingActiveEnd(false);
						}

						MyEyeCatchingSkillType_List.Clear();
					}
				}
			}
		}	
	}
};
