/*
 * Creates and updates the ground-attached visual effects for a leader's passive awakening skills.
 * Each skill keeps the objects it spawns in its own PassiveEffectObjectList, so later calls can
 * find, swap or remove them by name. CreatePassiveEffect branches on the skill type and on
 * _bReload. Reload calls restore a state already in progress: the reservation timer, the divine
 * shield HP, area effects or eye catching. Fresh calls start effects or coroutines instead. For
 * the attack, defence, HP and crit-based types, a stat is scaled against RateMax and mapped to one
 * of three tier objects, replacing any other tier and reporting each removal through
 * Send_RealTimeArenaDamageEffect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Soccer;

public partial class ObjectActionManager : MonoBehaviour
{
#region PassiveEffect
	/// <summary>
	/// PassiveID is used directly as an index into pLeaderData.PassiveSkillList, so it must be in
	/// range. _bReload selects between restoring a running passive and starting it fresh. Calling
	/// again with an unchanged tier adds nothing for the tiered types. The RESERVATION branch,
	/// however, appends another e_battle_instinct on every call. For SAGACITY, A6, A10, A11, A13,
	/// HELPING_HAND and GRAVITY_AREA, this method only ensures the list exists.
	/// </summary>
	protected void CreatePassiveEffect (  AWAKENING_SKILL_TYPE _Type ,bool _bReload  , int PassiveID) 
	{
		// The list is created lazily because every branch below calls Find, Add or Remove on it,
		// and those calls would throw on a null list.
		if (pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList == null)
			pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList = new List<GameObject> ();

		// Both the reload and the fresh path add the e_battle_instinct object to the tracked list,
		// so it can be found and cleaned up with the skill's other effects.
		if (_Type == AWAKENING_SKILL_TYPE.RESERVATION_TYPE) {
			pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_battle_instinct", EFFECT_ROOT_TYPE.GROUND_TYPE));
			// Reload resumes the reservation from saved timing instead of replaying the fresh
			// start, so the invincibility flag and the _ex burst are not set or spawned again.
			if (_bReload) { //다시로딩
				IsReservationActive = true;
				// Passes the difference of the two stored times. For example, SkillTime 10 and
				// PassiveStartTime 4 give activeReservation the value 6.
				activeReservation(pLeaderData.PassiveSkillList [PassiveID].SkillTime - pLeaderData.PassiveSkillList [PassiveID].PassiveStartTime);
			}else{
				// Fresh activation sets the invincible and ready flags and marks the skill as
				// having fired once. The coroutine is then started on top of that state.
				IsInvensible = true;
				IsReservationReady = true;
				pLeaderData.PassiveSkillList [PassiveID].IsOnceActive = true;
				// This burst object is not added to PassiveEffectObjectList, so nothing in this
				// method tracks or removes it later.
				CreateEffectObject("Re_Effect/passive/e_battle_instinct_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
				StartCoroutine (CoroutineReservation ());
			}

		} else if (_Type == AWAKENING_SKILL_TYPE.SAGACITY_TYPE) {

		} else if (_Type == AWAKENING_SKILL_TYPE.A3_TYPE) 
		{
			// Scales atkPW against RateMax as a percentage and truncates to int. For example,
			// atkPW 45 and RateMax 150 give 30. Because of truncation, a result of 30.9 also
			// becomes 30 and still counts as the first tier.
			int fdata =
							(int)(float)(pLeaderData.ObjectAdapterData.atkPW * (Figo)100f / (Figo)pLeaderData.PassiveSkillList [PassiveID].RateMax);

			// Find with Contains("e_rampage") also matches the tier objects, whose names contain
			// that text. So this branch runs only when no rampage object of any kind is tracked
			// yet. The lookup relies on spawned object names containing these substrings.
			if(pLeaderData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage")) == null){
				pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_rampage", EFFECT_ROOT_TYPE.GROUND_TYPE));
				// First-time setup needs no removals: it adds the base object plus exactly one
				// tier. Tiers are fdata up to 30, 31 to 60, and above 60.
				if(fdata<=30)
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_rampage_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
				else if(fdata<=60)
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_rampage_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
				else
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_rampage_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
			}else{
				// When the base object already exists, only a change of tier does work. If the
				// matching tier object is already present, the whole block is skipped.
				if(fdata<=30){
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_1st")) == null){
						// Both other tiers are looked up because the previous tier could be either
						// of them.
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_2nd"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_3rd"));
						if(RemoveEffect1 != null){
							// Each removed tier's name is reported through
							// Send_RealTimeArenaDamageEffect with NONE types, false and zero
							// values before the local object goes away.
							Send_RealTimeArenaDamageEffect("e_rampage_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							// The entry is removed from the list before Destroy, so later Find
							// calls never see a destroyed object.
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_rampage_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}	
						// The new tier is added only after the old ones are gone, keeping at most
						// one tracked tier object alongside the base object.
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_rampage_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}else if(fdata<=60){
					// Middle tier, for fdata 31 to 60: any first- or third-tier object is swapped
					// for the second.
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_2nd")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_1st"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_3rd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_rampage_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_rampage_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_rampage_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}else{
					// Top tier, for fdata above 60: any first- or second-tier object is swapped
					// for the third.
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_3rd")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_1st"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_rampage_2nd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_rampage_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_rampage_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_rampage_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}
			}

		} else if (_Type == AWAKENING_SKILL_TYPE.A4_TYPE) 
		{
			// Same three-tier scheme as the attack branch, driven by defPW with the e_impregnable
			// objects. This branch uses plain float arithmetic rather than the Figo casts. For
			// example, defPW 90 and RateMax 100 give 90, the third tier.
			int fdata =
							(int)((float)pLeaderData.ObjectAdapterData.defPW * 100f / (float)pLeaderData.PassiveSkillList [PassiveID].RateMax);
		

			// As with rampage, Contains("e_impregnable") also matches the tier objects, so setup
			// runs only when none is tracked.
			if(pLeaderData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable")) == null){
				pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_impregnable", EFFECT_ROOT_TYPE.GROUND_TYPE));
				if(fdata<=30)
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_impregnable_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
				else if(fdata<=60)
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_impregnable_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
				else
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_impregnable_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
			}else{
				// A tier switch removes whichever other tier exists and reports it, then adds this
				// one. Nothing happens if the tier is unchanged.
				if(fdata<=30){
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_1st")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_2nd"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_3rd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_impregnable_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_impregnable_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}	
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_impregnable_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}else if(fdata<=60){
					// Second tier for fdata 31 to 60, replacing the first or third.
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_2nd")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_1st"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_3rd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_impregnable_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_impregnable_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_impregnable_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}else{
					// Third tier for fdata above 60, replacing the first or second.
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_3rd")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_1st"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_impregnable_2nd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_impregnable_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_impregnable_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_impregnable_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}
			}

		} else if (_Type == AWAKENING_SKILL_TYPE.A5_TYPE) 
		{
			// Tier driven by curHpPersent scaled against RateMax. For example, curHpPersent 50 and
			// RateMax 100 give 50, which selects the second tier.
			int fdata =
							(int)((float)pLeaderData.ObjectAdapterData.curHpPersent * 100f / (float)pLeaderData.PassiveSkillList [PassiveID].RateMax);


			// Setup runs only when no e_renaturation object of any tier is tracked, since Contains
			// matches the tier names too.
			if(pLeaderData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation")) == null){
				pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_renaturation", EFFECT_ROOT_TYPE.GROUND_TYPE));
				if(fdata<=30)
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_renaturation_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
				else if(fdata<=60)
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_renaturation_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
				else
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_renaturation_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
			}else{
				// Tier switch, with the same removal order and reporting as the other tiered
				// branches.
				if(fdata<=30){
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_1st")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_2nd"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_3rd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_renaturation_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_renaturation_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}	
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_renaturation_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}else if(fdata<=60){
					// Second tier for fdata 31 to 60.
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_2nd")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_1st"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_3rd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_renaturation_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_renaturation_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_renaturation_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}else{
					// Third tier for fdata above 60.
					if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_3rd")) == null){
						GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_1st"));
						GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_renaturation_2nd"));
						if(RemoveEffect1 != null){
							Send_RealTimeArenaDamageEffect("e_renaturation_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
							Destroy (RemoveEffect1);
						}
						if(RemoveEffect2 != null){
							Send_RealTimeArenaDamageEffect("e_renaturation_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
							pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
							Destroy (RemoveEffect2);
						}
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_renaturation_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
					}
				}
			}

		} else if (_Type == AWAKENING_SKILL_TYPE.A6_TYPE) {

		} else if (_Type == AWAKENING_SKILL_TYPE.WILLE_BITTER_TYPE || _Type == AWAKENING_SKILL_TYPE.WILLE_STEEL_TYPE || _Type == AWAKENING_SKILL_TYPE.WILLE_BALANCE_TYPE) {
			// For the three WILLE types, a reload starts nothing. A fresh call hands the type and
			// 0.3f to the CreateWillePassiveEffect coroutine, so creation happens over frames
			// rather than inside this call.
			if (_bReload) { //다시로딩
			} else {
				StartCoroutine (CreateWillePassiveEffect (_Type , 0.3f));
			}

		} else if (_Type == AWAKENING_SKILL_TYPE.A10_TYPE) {

		} else if (_Type == AWAKENING_SKILL_TYPE.A11_TYPE) {

		} else if (_Type == AWAKENING_SKILL_TYPE.DIVINE_SHIELD_TYPE) 
		{
			// The divine shield is only restored here on reload, using the shield HP stored on the
			// skill entry. A fresh call creates nothing in this method.
			if (_bReload) { //다시로딩
				DivineShieldActive(pLeaderData.PassiveSkillList [PassiveID].fShieldHP);
			}

		} else if (_Type == AWAKENING_SKILL_TYPE.A13_TYPE) {

		} else if (_Type == AWAKENING_SKILL_TYPE.A14_TYPE) 
		{
			// Tier driven by minCriD scaled against RateMax. For example, minCriD 20 and RateMax
			// 50 give 40, the second tier. Unlike the other tiered types, there is no base object
			// and no separate first-time setup: the first call simply finds no tier and adds one.
			int fdata = (int)((float)pLeaderData.ObjectAdapterData.minCriD * 100f / (float)pLeaderData.PassiveSkillList [PassiveID].RateMax);	
			
			// Checks for the first tier, for fdata up to 30.
			if(fdata<=30) {
				// Runs only when the first-tier object is missing, which covers both the first
				// call and a drop from a higher tier.
				if(pLeaderData.PassiveSkillList[PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_1st")) == null) {
					GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_2nd"));
					GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_3rd"));
					if(RemoveEffect1 != null){
						Send_RealTimeArenaDamageEffect("e_inexorable_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
						Destroy (RemoveEffect1);
					}
					if(RemoveEffect2 != null){
						Send_RealTimeArenaDamageEffect("e_inexorable_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
						Destroy (RemoveEffect2);
					}	
					// An untracked e_inexorable_ex burst is spawned on every tier change,
					// including the first. It is never added to the list.
					CreateEffectObject("Re_Effect/passive/e_inexorable_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_inexorable_1st", EFFECT_ROOT_TYPE.GROUND_TYPE));
				}
			}else if(fdata<=60){
				// Second tier for fdata 31 to 60. Any first- or third-tier object is reported and
				// removed before the burst and new tier are spawned.
				if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_2nd")) == null){
					GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_1st"));
					GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_3rd"));
					if(RemoveEffect1 != null){
						Send_RealTimeArenaDamageEffect("e_inexorable_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
						Destroy (RemoveEffect1);
					}
					if(RemoveEffect2 != null){
						Send_RealTimeArenaDamageEffect("e_inexorable_3rd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
						Destroy (RemoveEffect2);
					}	
					// Spawns the same untracked burst as the other tier changes.
					CreateEffectObject("Re_Effect/passive/e_inexorable_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_inexorable_2nd", EFFECT_ROOT_TYPE.GROUND_TYPE));
				}
			}else{
				// Third tier for fdata above 60, replacing the first or second.
				if(pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_3rd")) == null){
					GameObject RemoveEffect1 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_1st"));
					GameObject RemoveEffect2 = pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Find(x => x.name.Contains("e_inexorable_2nd"));
					if(RemoveEffect1 != null){
						Send_RealTimeArenaDamageEffect("e_inexorable_1st" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect1);
						Destroy (RemoveEffect1);
					}
					if(RemoveEffect2 != null){
						Send_RealTimeArenaDamageEffect("e_inexorable_2nd" , EFFECT_ROOT_TYPE.NONE_TYPE , false ,AWAKENING_SKILL_TYPE.NONE_TYPE , 0 , 0);
						pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Remove (RemoveEffect2);
						Destroy (RemoveEffect2);
					}
					// Burst for the third-tier change, again not stored in the list.
					CreateEffectObject("Re_Effect/passive/e_inexorable_ex", EFFECT_ROOT_TYPE.GROUND_TYPE);
					pLeaderData.PassiveSkillList [PassiveID].PassiveEffectObjectList.Add (CreateEffectObject("Re_Effect/passive/e_inexorable_3rd", EFFECT_ROOT_TYPE.GROUND_TYPE));
				}
			}

		} else if (_Type == AWAKENING_SKILL_TYPE.BURNING_AREA_TYPE) {
			// BURNING_AREA re-enables its area effect only on reload. A fresh call does nothing in
			// this method.
			if (_bReload) { //다시로딩
				SetAreaEffectActive (_Type);
			}
		} else if (_Type == AWAKENING_SKILL_TYPE.THUNDER_FURY_TYPE) {
			// THUNDER_FURY follows the same reload-only rule, sharing SetAreaEffectActive with the
			// burning area.
			if (_bReload) { //다시로딩
				SetAreaEffectActive (_Type);
			}
		} else if (_Type == AWAKENING_SKILL_TYPE.HELPING_HAND_TYPE) {
		} else if (_Type == AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE) {
			// Eye catching is reactivated only on reload.
			if (_bReload) { //다시로딩
				EyeCatchingActive();
			}
		} else if (_Type == AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE) 
		{
		}
	}
#endregion
}
