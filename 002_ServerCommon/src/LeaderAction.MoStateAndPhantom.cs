using Soccer;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid.DataClass;
using ServerCommon.RoomContents.BossRaid.HitSkillEffects;
using UnityEngine;

public partial class LeaderAction : ObjectActionManager
{
	/// <summary>
	/// Blocked while dead, acting as the phantom, or stunned, stoned or knocked back; unlike
	/// OrderMoSkillPrimary2 it does not check the game type or IsMMO_player. It sends skill code 5
	/// with the current position as both the origin and the target.
	/// </summary>
	public void OrderMoHealSkillPrimary2()
	{
		if (base.IsHeroDeath)
		{
			return;
		}
		if (this.IsPhantom)
		{
			return;
		}
		if (base.IsStunMode || base.IsStoneMode || base.IsKnockBack)
		{
			return;
		}
		// The local cooldown wait starts before the request is sent, not when the server answers.
		this.pBattleManager.SetMoWaitCoolTime();
		MOConnection.instance.UsingSkill(base.pLeaderData.cu_id, base.CurrentTransform.position, base.CurrentTransform.position, 5, base.pLeaderData.Index, null, 0);
	}

	/// <summary>
	/// Sends skill code 1 only in the MO dungeon game type and only for a unit flagged as the MMO
	/// player; the dead and the phantom are skipped.
	/// </summary>
	public void OrderMoSkill()
	{
		if (base.IsHeroDeath)
		{
			return;
		}
		if (this.IsPhantom)
		{
			return;
		}
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			return;
		}
		if (!this.IsMMO_player)
		{
			return;
		}
		this.pBattleManager.SetMoWaitCoolTime();
		MOConnection.instance.UsingSkill(base.pLeaderData.cu_id, base.CurrentTransform.position, base.CurrentTransform.position, 1, base.pLeaderData.Index, null, 0);
	}

	/// <summary>
	/// Same guards as OrderMoSkill but sends skill code 5.
	/// </summary>
	public void OrderMoSkillPrimary2()
	{
		if (base.IsHeroDeath)
		{
			return;
		}
		if (this.IsPhantom)
		{
			return;
		}
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			return;
		}
		if (!this.IsMMO_player)
		{
			return;
		}
		this.pBattleManager.SetMoWaitCoolTime();
		MOConnection.instance.UsingSkill(base.pLeaderData.cu_id, base.CurrentTransform.position, base.CurrentTransform.position, 5, base.pLeaderData.Index, null, 0);
	}

	public void OrderMoRaidSkill()
	{
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			return;
		}
		if (!this.IsMMO_player)
		{
			return;
		}
	}

	public bool GetMMO_Player()
	{
		return this.IsMMO_player;
	}

	/// <summary>
	/// Only the real leader in the MO dungeon reports its position, so the phantom's movement is
	/// never sent to the server.
	/// </summary>
	public void OrderMoUpdatePosition(Vector3 _Offset, float _Speed = 1f)
	{
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			return;
		}
		if (this.IsPhantom)
		{
			return;
		}
		MOConnection.instance.UpdatePosition(base.cu_id, base.CurrentTransform.position, _Offset, _Speed);
	}

	/// <summary>
	/// Waits 3 seconds, then increments the index before using it, so a counter at n plays
	/// SKILL_DATA[n + 1].
	/// </summary>
	private IEnumerator CorutineTestBossRaidSkill()
	{
		yield return new WaitForSeconds(3f);
		this.TestBossRaidSkillNumber++;
		base.SetAnimation(this.SKILL_DATA[this.TestBossRaidSkillNumber], true);
	}

	/// <summary>
	/// The per-frame tick. Everything up to the passive-skill loops runs in every state. After
	/// that, each early return makes the earlier check win: knockback or forced movement, then
	/// freeze or stone, stun or horror, confusion, reservation skill, hit, skill and raid skill.
	/// Only when none of these is active do touch move and attack run.
	/// </summary>
	private new void UpdateMoState()
	{
		// Outside raid skill mode, motion effects always update; inside it, they update only once
		// bRaidSkillAttack is set.
		if (!base.bRaidSkillMode)
		{
			base.UpdateMotionEffect(base.CurrentAnimationData, true);
		}
		else if (base.bRaidSkillAttack)
		{
			base.UpdateMotionEffect(base.CurrentAnimationData, true);
		}
		// Motion-driven movement is skipped only when knockback and forced movement are both true
		// at once.
		if (!base.IsKnockBack || !base.IsAtkKindAnimationForcedMovement)
		{
			base.UpdateMotionMoveCharacter(base.CurrentAnimationData, this.ATTACK_DATA, this.SKILL_DATA);
		}
		base.UpdateMotionSound(base.CurrentAnimationData);
		base.UpdateMotionSendMethod(base.CurrentAnimationData);
		this.UpdateDelayAnimation();
		base.UpdateBuffData();
		base.UpdateTroubleData();
		base.UpdateHealData();
		base.UpdateKillEnemyAwakenSkill();
		this.UpdateRedScreen();
		this.UpdateKnockBack(true);
		this.UpdateSuperHeroMode();
		this.UpdateArrowNavigatorObject();
		this.UpdateHollyField_Electric();
		this.UpdateElectricArmorMode();
		base.UpdateElectricArmorColorChange();
		this.AreaEffectUpdate();
		base.UpdateDivineShield();
		this.UpdateDivineShieldGauge();
		this.UpdateReservationHpGauge();
		int num;
		// The out value is not read; the checks only test whether an A10 or A13 passive is
		// present, and then only third skills of those two types tick.
		if (base.IsCorrectPassive(global::AWAKENING_SKILL_TYPE.A10_TYPE, out num) || base.IsCorrectPassive(global::AWAKENING_SKILL_TYPE.A13_TYPE, out num))
		{
			for (int i = 0; i < this.skillThirdList.Count; i++)
			{
				if ( this.skillThirdList[i].GetSkillType() == global::AWAKENING_SKILL_TYPE.A10_TYPE || this.skillThirdList[i].GetSkillType() == global::AWAKENING_SKILL_TYPE.A13_TYPE )
				{
					this.skillThirdList[i].Update();
				}
			}
		}
		// A6 third skills also switch their effect's visibility to match their parent's
		// IsShowEffect each frame.
		if (base.IsCorrectPassive(global::AWAKENING_SKILL_TYPE.A6_TYPE, out num))
		{
			for (int j = 0; j < this.skillThirdList.Count; j++)
			{
				if (this.skillThirdList[j].GetSkillType() == global::AWAKENING_SKILL_TYPE.A6_TYPE)
				{
					this.skillThirdList[j].Update();
					this.skillThirdList[j].GetEffectActive(this.skillThirdList[j].GetParent6().IsShowEffect());
				}
			}
		}
		// From here on the code handles control, so these states suppress all input handling while
		// the earlier updates still run.
		if (base.IsKnockBack || base.IsAtkKindAnimationForcedMovement)
		{
			return;
		}
		if (base.IsFreezeMode || base.IsStoneMode)
		{
			return;
		}
		if (base.IsStunMode || base.IsHorrorMode)
		{
			base.UpdateStunMode();
			return;
		}
		if (base.IsConfusionMode)
		{
			base.UpdateConfusionMode();
			return;
		}
		// A pressed skill is consumed exactly once: the check runs, the flag is cleared and the
		// leader is marked as moving.
		if (this.bPressSkill)
		{
			this.LeaderMOActiveSkillCheck();
			this.bPressSkill = false;
			ManagerCS.instance.IsLeaderMove = true;
		}
		if (this.IsReservationSkillMode)
		{
			this.UpdateReservationSkillMode();
			return;
		}
		if (this.bHitMode)
		{
			this.UpdateHitMode();
			return;
		}
		if (this.bSkillMode)
		{
			this.UpdateSkillMode();
			return;
		}
		if (base.bRaidSkillMode)
		{
			this.UpdateMOSkillMode();
			return;
		}
		// Idle path: touch input is read, a pressed attack enters attack mode, and an active
		// attack mode takes priority over movement.
		this.UpdateTouchMove();
		this.UpdateTouchAttack();
		if (this.bPressAttack)
		{
			this.SetMOAttackMode();
		}
		this.MO_MoveAttack_Reset();
		if (base.bAttackMode)
		{
			this.UpdateMOAttackMode();
			return;
		}
		this.UpdateEnemyShadowCheck();
		this.UpdateMOMoveMode();
		base.UpdateDivineShield();
	}

	/// <summary>
	/// In auto-move mode, touching the joystick resets the attack combo counter to 0.
	/// </summary>
	private new void MO_MoveAttack_Reset()
	{
		if (ManagerCS.instance.IsMO_AutoMoveMode && this.pJoyStickManager.GetIsTouched())
		{
			this.CurrentAttackNumber = 0;
		}
	}

	/// <summary>
	/// For the first 0.2 s of the skill, the leader keeps turning toward its attack target. After
	/// that, the skill ends early if the animation allows a cancel and a move order exists, in
	/// which case joystick movement takes over in the same frame. Otherwise it ends when the
	/// animation stops playing.
	/// </summary>
	private new void UpdateMOSkillMode()
	{
		this.resetNavMesh();
		this.IllusionEffect();
		base.UpdateAttackSpeed(base.CurrentAnimationData);
		this.SkillStartTime += Time.deltaTime;
		if (this.SkillStartTime <= 0.2f)
		{
			this.SetLeaderAttackDirection();
		}
		if (base.IsCancelMotion(base.CurrentAnimationData) && this.BoolMoveOrder())
		{
			this.UpdateJoystickMove(base.MoveSpeed);
			this.ResetMOSkillMode();
		}
		else
		{
			bool flag = base.IsPlayAnimation(base.CurrentAnimationData);
			if (!flag)
			{
				this.ResetMOSkillMode();
			}
		}
	}

	/// <summary>
	/// Clears both raid skill flags, returns to battle idle and hides the dash effect.
	/// BattleIdleStartTime restarts the idle timer from now.
	/// </summary>
	private new void ResetMOSkillMode()
	{
		base.bRaidSkillMode = false;
		base.bRaidSkillAttack = false;
		this.resetNavMesh();
		base.SetAnimation(BATTLE_IDLE_DATA, false);
		base.BattleIdleStartTime = Time.time;
		this.SetDashObject(false);
	}

	/// <summary>
	/// Runs only if the unit is dead and the raid has not reached GAME_END. It restores life,
	/// collision, navigation and HP, starts super-hero mode from the current time, and clears hit,
	/// skill, reservation and cooldown flags along with all buffs and debuffs.
	/// </summary>
	private IEnumerator SetMOLeaderResurrection(int _target_cu_id, int _curHP, int _duration)
	{
		if (base.IsHeroDeath && ManagerCS.instance.GetBossRaidRoom().BossRaidRoomState != BossRaidRoomState.GAME_END)
		{
			base.IsHeroDeath = false;
			this.pNavMesh.enabled = true;
			base.IsKnockBack = false;
			base.IsAtkKindAnimationForcedMovement = false;
			this.bSuperHeroMode = true;
			this.curSuperHeroTime = Time.time;
			base.gameObject.layer = LayerMask.NameToLayer("Character_Layer");
			base.SetAnimation(BATTLE_IDLE_DATA, false);
			base.BattleIdleStartTime = Time.time;
			base.pLeaderData.CurrentHP = _curHP;
			this.ResetTouchMove();
			this.RemoveAllHavingEffects();
			this.bHitMode = false;
			this.bSkillMode = false;
			this.IsReservationSkillMode = false;
			base.pLeaderData.IsSkillCoolTime = false;
			base.pLeaderData.IsAwakenPrimary2SkillCoolTime = false;
			base.bDivineShield = false;
			this.pBattleManager.SetUserHP_MO(_curHP, _target_cu_id);
			// The phantom is removed only when the revived unit's save data belongs to the
			// logged-in account.
			if (this.pBattleManager.GetMoSaveDataList().Find((MoSaveData row) => row.cu_id == _target_cu_id).accidx == NetworkCS.UserAccount.pid)
			{
				this.SetLeaderPhantom(false, false);
			}
			// While an awaken-skill swap is active, the swap action is triggered once, then the
			// swap button is hidden.
			if (ManagerCS.instance.bSwapAwakenSkill)
			{
				this.pBattleManager.AwakenSkillSwapBtn();
			}
			this.pBattleManager.AwakenSkillSwapBtnObj.SetActive(false);
			GameObject _res = this.pBattleManager.GetRaidEffect("e_revival_me");
			if (_res != null)
			{
				var _retEff = Instantiate(_res) as GameObject;
				_retEff.transform.parent = this.transform;
				_retEff.transform.localPosition = Vector3.zero;
			}
			// The duration arrives in milliseconds and is applied as a buff of sType 6 with a
			// fixed seqid, which is removed one second before it would end. Example: 5000 ms gives
			// 5000 * 0.001 - 1 = 4 s of waiting. A duration of 1000 ms or less gives a wait of
			// zero or less.
			if (_duration > 0)
			{
				HaveBuff res = new HaveBuff
				{
					seqid = 10000001,
					actType = 1,
					sType = 6,
					duration = _duration
				};
				this.ReceiveBuff(res);
				float wait = (float)_duration * 0.001f - 1f;
				yield return new WaitForSeconds(wait);
				RemoveBuff res2 = new RemoveBuff
				{
					seqid = 10000001
				};
				this.ReceiveRemoveBuff(res2);
			}
		}
		yield break;
	}

	/// <summary>
	/// Builds a fresh CombatUnitAbilities_InGame through CopyTo with the given data and keeps it as
	/// the baseline. RemoveAllBuffList and RemoveAllDebuffList later rebuild pLeaderData.Datas from
	/// it.
	/// </summary>
	public void CachedLeaderStatData(CombatUnitAbilities_InGame _Datas)
	{
		this.CachedLeaderData = new CombatUnitAbilities_InGame();
		this.CachedLeaderData.CopyTo(_Datas);
	}

	/// <summary>
	/// Each pass walks GetBuffList from the end, so removing an entry never shifts an index that
	/// has not been visited yet.
	/// </summary>
	private void RemoveAllHavingEffects()
	{
		this.RemoveAllBuffList();
		this.RemoveAllCCList();
		this.RemoveAllDebuffList();
		this.RemoveAllDOTList();
	}

	/// <summary>
	/// Removes entries with sType below 7, from 23 to 27, or above 31; for example 6 and 25 go,
	/// while 7 and 29 stay. The spawned effect objects are destroyed, skipping null slots, before
	/// the entry is dropped. The stats are then rebuilt from the cached baseline, but on an empty
	/// list the early return skips that rebuild.
	/// </summary>
	private void RemoveAllBuffList()
	{
		if (this.GetBuffList.Count <= 0)
		{
			return;
		}
		for (int i = this.GetBuffList.Count - 1; i >= 0; i--)
		{
			if (this.GetBuffList[i].sType < 7 || (this.GetBuffList[i].sType > 22 && this.GetBuffList[i].sType < 28) || this.GetBuffList[i].sType > 31)
			{
				for (int j = this.GetBuffList[i].effObj.BuffEffectList.Count - 1; j >= 0; j--)
				{
					if (!(this.GetBuffList[i].effObj.BuffEffectList[j] == null))
					{
						UnityEngine.Object.Destroy(this.GetBuffList[i].effObj.BuffEffectList[j]);
					}
				}
				this.GetBuffList.Remove(this.GetBuffList[i]);
			}
		}
		// A copy of the cached object is assigned, so later stat changes leave the baseline intact.
		base.pLeaderData.Datas = new CombatUnitAbilities_InGame();
		base.pLeaderData.Datas.CopyTo(this.CachedLeaderData);
		this.setObjectColor(base.ObjectColor);
	}

	/// <summary>
	/// Removes entries with sType 12–15 or 30–31, then rebuilds the stats from the cached baseline
	/// in the same way as RemoveAllBuffList.
	/// </summary>
	private void RemoveAllDebuffList()
	{
		if (this.GetBuffList.Count <= 0)
		{
			return;
		}
		for (int i = this.GetBuffList.Count - 1; i >= 0; i--)
		{
			if ((this.GetBuffList[i].sType > 11 && this.GetBuffList[i].sType < 16) || (this.GetBuffList[i].sType > 29 && this.GetBuffList[i].sType < 32))
			{
				for (int j = this.GetBuffList[i].effObj.BuffEffectList.Count - 1; j >= 0; j--)
				{
					if (!(this.GetBuffList[i].effObj.BuffEffectList[j] == null))
					{
						UnityEngine.Object.Destroy(this.GetBuffList[i].effObj.BuffEffectList[j]);
					}
				}
				this.GetBuffList.Remove(this.GetBuffList[i]);
			}
		}
		base.pLeaderData.Datas = new CombatUnitAbilities_InGame();
		base.pLeaderData.Datas.CopyTo(this.CachedLeaderData);
		this.setObjectColor(base.ObjectColor);
	}

	/// <summary>
	/// Removes entries with sType 10, 11, 16, 17 or 20 without touching the stats. Removing 16 also
	/// ends stun mode; removing 20 ends stone and golden-statue mode and restores the normal
	/// texture. Both restore the navigation avoidance priority.
	/// </summary>
	private void RemoveAllCCList()
	{
		if (this.GetBuffList.Count <= 0)
		{
			return;
		}
		for (int i = this.GetBuffList.Count - 1; i >= 0; i--)
		{
			if (this.GetBuffList[i].sType == 10 || this.GetBuffList[i].sType == 11 || this.GetBuffList[i].sType == 16 || this.GetBuffList[i].sType == 17 || this.GetBuffList[i].sType == 20 || this.GetBuffList[i].sType == 17)
			{
				for (int j = this.GetBuffList[i].effObj.BuffEffectList.Count - 1; j >= 0; j--)
				{
					if (!(this.GetBuffList[i].effObj.BuffEffectList[j] == null))
					{
						UnityEngine.Object.Destroy(this.GetBuffList[i].effObj.BuffEffectList[j]);
					}
				}
				if (this.GetBuffList[i].sType == 16)
				{
					base.IsStunMode = false;
					this.pNavMesh.avoidancePriority = base.avoidancePriority;
				}
				else if (this.GetBuffList[i].sType == 20)
				{
					base.IsStoneMode = false;
					base.IsPetAwakenGoldenStatueMode = false;
					this.pNavMesh.avoidancePriority = base.avoidancePriority;
					base.SetStoneTextureChange(false);
				}
				this.GetBuffList.Remove(this.GetBuffList[i]);
			}
		}
		this.setObjectColor(base.ObjectColor);
	}

	/// <summary>
	/// Removes only entries with sType 7, 8 or 9 and destroys their effect objects; the stats are
	/// left as they are.
	/// </summary>
	private void RemoveAllDOTList()
	{
		if (this.GetBuffList.Count <= 0)
		{
			return;
		}
		for (int i = this.GetBuffList.Count - 1; i >= 0; i--)
		{
			if (this.GetBuffList[i].sType == 7 || this.GetBuffList[i].sType == 8 || this.GetBuffList[i].sType == 9)
			{
				for (int j = this.GetBuffList[i].effObj.BuffEffectList.Count - 1; j >= 0; j--)
				{
					if (!(this.GetBuffList[i].effObj.BuffEffectList[j] == null))
					{
						UnityEngine.Object.Destroy(this.GetBuffList[i].effObj.BuffEffectList[j]);
					}
				}
				this.GetBuffList.Remove(this.GetBuffList[i]);
			}
		}
		this.setObjectColor(base.ObjectColor);
	}

	/// <summary>
	/// Ignored if the unit is already dead. It clears all effects and sets HP to 0, and resets the
	/// super-awaken battle points for the leader and for each supporter that has a SupporterAction.
	/// It also moves the unit to the non-colliding layer, plays the death animation and turns
	/// navigation off.
	/// </summary>
	public new void ReceiveSetDeath(HaveDeath res, bool bResurrection)
	{
		if (base.IsHeroDeath)
		{
			return;
		}
		this.RemoveAllHavingEffects();
		base.pLeaderData.CurrentHP = 0;
		base.pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
		if (this.pBattleManager.SupportList != null)
		{
			for (int i = 0; i < this.pBattleManager.SupportList.Count; i++)
			{
				SupporterAction component = this.pBattleManager.SupportList[i].GetComponent<SupporterAction>();
				if (component != null)
				{
					component.pSupporterData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
				}
			}
		}
		if (ManagerCS.instance.bSwapAwakenSkill)
		{
			this.pBattleManager.AwakenSkillSwapBtn();
		}
		this.pBattleManager.AwakenSkillSwapBtnObj.SetActive(false);
		this.pBattleManager.SetUserHP_MO(0, res.target_cu_id);
		this.resetNavMesh();
		base.gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
		this.setObjectColor(base.GetTroubleDataColor(base.pLeaderData.TroubleDataList));
		base.SetAnimation(DIE_DATA, false);
		base.IsHeroDeath = true;
		this.pNavMesh.enabled = false;
		// The phantom appears only for the local account's own unit, and only when no resurrection
		// is pending.
		if (res != null && this.pBattleManager.GetMoSaveDataList().Find((MoSaveData row) => row.cu_id == res.target_cu_id).accidx == NetworkCS.UserAccount.pid && !bResurrection)
		{
			this.SetLeaderPhantom(true, false);
		}
	}

	/// <summary>
	/// Waits until the death animation stops playing, then one more second, before starting the
	/// resurrection with the HP and invulnerability duration it was given.
	/// </summary>
	private IEnumerator DelayResurrection(AutoResurrection _data)
	{
		while (base.IsPlayAnimation(this.DIE_DATA))
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		base.StartCoroutine(this.SetMOLeaderResurrection(_data.target_cu_id, _data.curHP, _data.unbeatableDuration));
		yield break;
	}

	/// <summary>
	/// Returns a heal amount as a percentage of maxHp, and 0 for any other ActType. Example for
	/// ActiveSkill with SkillPowerPersent 20, spPW 10 and a2 0: 20 + (int)(10 * 20 * 0.01) = 22, so
	/// maxHp 1000 heals 220. For ActiveSkill2 the added term is (int)(20 * 0.01) = 0, so 20 % of
	/// 1000 heals 200.
	/// </summary>
	private new int CalcHeal(ActType _ActType)
	{
		SkillData skillData = null;
		int num = 0;
		if (_ActType == ActType.ActiveSkill)
		{
			skillData = base.pLeaderData.PrimarySkillData;
			num = skillData.SkillPowerPersent + (int)(float)((base.pLeaderData.Datas.spPW + base.pLeaderData.Datas.a2 * 0.01f) * skillData.SkillPowerPersent * 0.01);
		}
		else if (_ActType == ActType.ActiveSkill2)
		{
			skillData = base.pLeaderData.PrimarySkillData2.GetSkillData();
			num = skillData.SkillPowerPersent + (int)(float)(skillData.SkillPowerPersent * 0.01);
		}
		int num2 = (int)((int)(base.pLeaderData.Datas.maxHp * num) / 100f);
		return num2;
	}

	/// <summary>
	/// n1 can only lower the heal (clamped to 0 or below) and n2 can only raise it (clamped to 0 or
	/// above); their sum is a percentage change. Example: heal 200, n1 = -30, n2 = 10 gives -20 %,
	/// so 200 + (int)(-40) = 160. If n1 is 5 it counts as 0.
	/// </summary>
	private int CalcHealv2(int _heal)
	{
		int num = _heal;
		int num2 = base.pLeaderData.Datas.n1;
		int num3 = base.pLeaderData.Datas.n2;
		if (num2 > 0)
		{
			num2 = 0;
		}
		if (num3 < 0)
		{
			num3 = 0;
		}
		int num4 = num2 + num3;
		num += (int)((float)num * ((float)num4 * 0.01f));
		return num;
	}

	/// <summary>
	/// Turns this object into the phantom copy of a leader: renamed, tagged PHANTOM and
	/// non-colliding. The animation model is cloned under it, the race comes from the hero table
	/// (human in test mode), and the costume is applied. Shadows, the dash effect and billboards
	/// are set up. It ends fully hidden, with navigation off and IsActionStart false, until
	/// CallPhantomObject activates it.
	/// </summary>
	public void InitPhantomAction(GameObject _AnimationObject, GameObject _CostumeObject, PlayersData _LeaderData, bool _IsMMO_Player = true)
	{
		this.pBattleManager = GameObject.Find("BattleManager").GetComponent< BattleManager>();
		this.IsMMO_player = _IsMMO_Player;
		this.pJoyStickManager = GameObject.Find("JoystickManager").GetComponent< Joypad>();
		this.CurrentTransform.name = this.CurrentTransform.name.Replace("(Clone)", "(Phantom)");
		base.gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
		this.CurrentTransform.tag = "PHANTOM";
		this.AI_Module = this.CurrentTransform.Find("AI_DATA/AI_LEADER").GetComponentInChildren< AI_Leader>();
		this.initNavMesh(0.001f, this.charController.height);
		this.StartPosition = this.CurrentTransform.position;
		this.AnimationObject = Instantiate(_AnimationObject) as GameObject;
		if (!this.pBattleManager.TestMode)
		{
			// Enum.Parse throws if the table's race string is not a RaceType name.
			this.LeaderRace = (RaceType)(int)Enum.Parse(typeof(RaceType), TableManagerCS.instance.HeroTable.FindHeroBase(_LeaderData.Index).race);
		}
		else
		{
			this.LeaderRace = RaceType.human;
		}
		if (this.AnimationObject == null)
		{
			Debug.LogError(this.CurrentTransform.name + " : AnimationObject is Null ERROR!!!");
		}
		else
		{
			this.AnimationObject.name = this.CurrentTransform.name;
			this.AnimationObject.transform.parent = this.CurrentTransform;
			this.AnimationObject.transform.localPosition = Vector3.zero;
			this.AnimationObject.transform.localRotation = Quaternion.identity;
			this.AnimationObject.transform.localScale = _AnimationObject.transform.localScale;
			this.AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		}
		if (_CostumeObject != null)
		{
			// If the model has no ClothChangeCS, a new child GameObject carrying one is created
			// under the model.
			ClothChangeCS clothChangeCS = this.AnimationObject.GetComponentInChildren< ClothChangeCS>();
			if (clothChangeCS == null)
			{
				clothChangeCS = new GameObject
				{
					transform = 
					{
						parent = this.AnimationObject.transform
					},
					name = this.AnimationObject.name
				}.AddComponent< ClothChangeCS>();
			}
			else
			{
				clothChangeCS.transform.name = this.AnimationObject.name;
			}
			clothChangeCS.SetHeroCostume(this.AnimationObject, _CostumeObject);
		}
		else
		{
			Debug.LogError(this.CurrentTransform.name + " : 코스튬 데이터 없음!");
		}
		Transform[] componentsInChildren = this.AnimationObject.transform.GetComponentsInChildren<Transform>();
		ParticleSystem particleSystem = null;
		// Particle objects inside the model are hidden and deactivated; every other renderer gets
		// the scene cubemap.
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			particleSystem = componentsInChildren[i].gameObject.particleSystem;
			if (particleSystem != null)
			{
				particleSystem.renderer.enabled = false;
				componentsInChildren[i].gameObject.SetActive(false);
			}
			else if (componentsInChildren[i].renderer != null)
			{
				ManagerCS.instance.ChangeCubemap(componentsInChildren[i].gameObject);
			}
		}
		this.InitObjectColor();
		this.ShadowObject = this.CurrentTransform.FindChild("Shadow").gameObject;
		Quaternion quaternion =  new Quaternion();
		// Only an MMO player gets the leader shadow, placed 0.008 above the ground with its prefab
		// rotation kept.
		if (this.IsMMO_player)
		{
			UnityEngine.Object request =  ManagerCS.instance.LoadInGameResource("Re_Effect/shadow/e_shadow_leader");
			this.ShadowObject_L = Instantiate(request) as GameObject;
			quaternion = this.ShadowObject_L.transform.rotation;
			this.ShadowObject_L.transform.parent = this.CurrentTransform;
			this.ShadowObject_L.transform.localPosition = new Vector3(0f, 0.008f, 0f);
			this.ShadowObject_L.transform.localRotation = quaternion;
		}
		// The dash effect uses its prefab's world position and rotation as local offsets under
		// this unit.
		GameObject gameObject = ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_dash_effect") as GameObject;
		Vector3 position = gameObject.transform.position;
		quaternion = gameObject.transform.rotation;
		this.DashObject = Instantiate(gameObject) as GameObject;
		this.DashObject.transform.parent = this.CurrentTransform;
		this.DashObject.transform.localPosition = position;
		this.DashObject.transform.localRotation = quaternion;
		ParticleSystem[] componentsInChildren2 = this.DashObject.transform.GetComponentsInChildren<ParticleSystem>();
		this.DashParticles = new List<ParticleSystem>();
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			this.DashParticles.Add(componentsInChildren2[j]);
		}
		this.SetDashObject(false);
		this.LoadBillboardObject();
		this.HP_Gauge = this.UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
		this.SetBattleIdleAnimation();
		// pLeaderData is assigned just before Init runs.
		base.pLeaderData = _LeaderData;
		this.Init();
		this.GravityAreaTarget.Clear();
		// Every visual is switched off here, so the phantom stays invisible after setup.
		this.ShadowObject.SetActive(false);
		if (this.ShadowObject_L != null)
		{
			this.ShadowObject_L.SetActive(false);
		}
		this.HP_Gauge.gameObject.SetActive(false);
		this.UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);
		this.UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(false);
		this.AnimationObject.SetActive(false);
		this.pNavMesh.enabled = false;
		this.IsActionStart = false;
		base.SetNormalSize(this.CurrentTransform.localScale.x);
		base.SetSize(base.GetNormalSize());
		this.StartEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_in") as GameObject;
		this.EndEffect = ManagerCS.instance.LoadInGameResource("Re_Effect/call/e_call_out") as GameObject;
		this.IsPhantom = true;
	}

	/// <summary>
	/// Does nothing unless both the leader and the phantom object exist. It moves the phantom onto
	/// the leader and schedules its activation, which applies one second later, then updates the
	/// skill "off" overlays and the button layout.
	/// </summary>
	public void SetLeaderPhantom(bool bCreate, bool EndGame)
	{
		if (ManagerCS.instance.LeaderObject == null)
		{
			return;
		}
		if (ManagerCS.instance.PhantomObject == null)
		{
			return;
		}
		ManagerCS.instance.PhantomObject.transform.position = ManagerCS.instance.LeaderObject.transform.position;
		base.StartCoroutine(this.CallPhantomObject(bCreate));
		Transform[] skillOffSprites = this.pBattleManager.GetSkillOffSprites();
		Transform[] skillButtons = this.pBattleManager.GetSkillButtons();
		// While creating, overlays 0–5 are always shown, and overlays above 5 follow whether the
		// matching raiditem(i - 5) UI is active.
		if (bCreate)
		{
			for (int i = 0; i < skillOffSprites.Length; i++)
			{
				if (i > 5)
				{
					int raidActiveSkillPID = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid).raidActiveSkillList.Count;
					if (this.pBattleManager.InGameUI.transform.FindChild("AnchorCD/raiditem" + (i - 5)).gameObject.activeSelf)
					{
						skillOffSprites[i].gameObject.SetActive(true);
					}
					else
					{
						skillOffSprites[i].gameObject.SetActive(false);
					}
				}
				else
				{
					skillOffSprites[i].gameObject.SetActive(true);
				}
			}
			this.pBattleManager.SetMOUIButtonPosition(ManagerCS.instance.IsMO_AutoMoveMode, ManagerCS.instance.IsJoypadMode, bCreate, EndGame);
		}
		else
		{
			// While removing, overlays 0–1 hide per existing supporter, and 2–3 hide per raid
			// active skill. Overlays 4–5 always hide, and overlays above 5 hide only when their
			// raiditem is active. Example: one supporter and one raid skill hide overlays 0 and 2
			// but leave 1 and 3.
			for (int j = 0; j < skillOffSprites.Length; j++)
			{
				if (j > 3)
				{
					if (j > 5)
					{
						if (this.pBattleManager.InGameUI.transform.FindChild("AnchorCD/raiditem" + (j - 5)).gameObject.activeSelf)
						{
							skillOffSprites[j].gameObject.SetActive(false);
						}
					}
					else
					{
						skillOffSprites[j].gameObject.SetActive(false);
					}
				}
				else if (j < 2)
				{
					if (this.pBattleManager.SupportList.Count > j)
					{
						skillOffSprites[j].gameObject.SetActive(false);
					}
				}
				else
				{
					int raidActiveSkillPID4 = ManagerCS.instance.GetBossRaidUserData(NetworkCS.UserAccount.pid).raidActiveSkillList.Count;
					if (raidActiveSkillPID4 + 2 > j)
					{
						skillOffSprites[j].gameObject.SetActive(false);
					}
				}
			}
			this.pBattleManager.SetMOUIButtonPosition(ManagerCS.instance.IsMO_AutoMoveMode, ManagerCS.instance.IsJoypadMode, bCreate, EndGame);
		}
	}

	/// <summary>
	/// Spawns the call-in or call-out effect at this unit's position plus the prefab's own position
	/// offset.
	/// </summary>
	public void CallPhantomEffect(bool bCreate)
	{
		GameObject gameObject = null;
		if (bCreate)
		{
			gameObject = (Instantiate(this.StartEffect, this.CurrentTransform.position + this.StartEffect.transform.position, this.StartEffect.transform.rotation) as GameObject);
		}
		else
		{
			gameObject = (Instantiate(this.EndEffect, this.CurrentTransform.position + this.EndEffect.transform.position, this.EndEffect.transform.rotation) as GameObject);
		}
		EffectAction component = gameObject.GetComponent<EffectAction>();
		component.setEffectAction(3f, false);
	}

	/// <summary>
	/// Acts on the global phantom's LeaderAction, not necessarily on this one. After one second it
	/// sets view, shadow, action start, navigation and the camera target to bCreate. The call-out
	/// effect plays only when removing a phantom whose model is visible.
	/// </summary>
	private IEnumerator CallPhantomObject(bool bCreate)
	{
		yield return new WaitForSeconds(1f);
		LeaderAction _PhantomAction = ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>();
		if (_PhantomAction.AnimationObject.activeSelf && !bCreate)
		{
			_PhantomAction.CallPhantomEffect(bCreate);
		}
		_PhantomAction.SetLeaderView(bCreate);
		_PhantomAction.SetShadowShaderChange(bCreate, false);
		_PhantomAction.IsActionStart = bCreate;
		_PhantomAction.pNavMesh.enabled = bCreate;
		this.pBattleManager.InitCameraTarget(bCreate);
		yield return null;
	}

	/// <summary>
	/// The hit effect spawns at half the navigation agent's height above the feet and follows the
	/// unit; the attacked count rises even if the resource is missing.
	/// </summary>
	private void SetMoHitEffect()
	{
		if (this.pBattleManager.NormalDamageResource != null)
		{
			Vector3 position = new Vector3(this.CurrentTransform.position.x, this.CurrentTransform.position.y + this.pNavMesh.height / 2f, this.CurrentTransform.position.z);
			GameObject gameObject = Instantiate(this.pBattleManager.NormalDamageResource, position, Quaternion.identity) as GameObject;
			gameObject.transform.parent = this.CurrentTransform;
		}
		else
		{
			Debug.Log("Warrior HITed Effect resource null!!");
		}
		ManagerCS.instance.SetAttackedCount();
	}

	public void SetRoleType(ServerCommon.Enums.BossRaidRoleType roleType)
	{
		this.Mo_Role = roleType;
	}

	public ServerCommon.Enums.BossRaidRoleType GetMo_Role()
	{
		return this.Mo_Role;
	}

	// 버프 정보를 가져옵니다.
	public List<GetBuffData> GetHeroBuffInfo() 
	{
		// Returns the live list rather than a copy, so changes made by callers are seen by the
		// removal passes above.
		return GetBuffList;
	}

	/// <summary>
	/// Stores the AI-unit flag that GetAIUnit reads back.
	/// </summary>
	public void SetAIUnit( bool _bAIUnit )
	{
		bAIUnit = _bAIUnit;
	}


	public bool GetAIUnit()
	{
		return bAIUnit;
	}
}
