/*
 * Handles the leader's side of the MO dungeon mode: a gate that decides whether the second primary
 * skill may start, per-frame updates for movement, attacks and skills, and handlers that apply
 * moves, stops, attacks, skills, position fixes, stat refreshes, dodges, resists and knockbacks
 * sent by the server. The handlers share flags such as bSkillMode, bAttackMode, IsAttackSpeedUp
 * and IsKnockBack. The move, stop, attack and skill handlers return early while the hero is dead,
 * stunned, stoned or knocked back. A skill message first runs heal or damage bookkeeping when its
 * cu_id matches pBattleManager.cu_id, then plays the skill through ReceiveMoSkillPrimary or
 * ReceiveMoSkillPrimary2. A timer-driven chain lightning also strikes nearby enemies while the
 * holy field is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon.RoomContents;

using ServerCommon;
using Soccer;
using System.Reflection;

public partial class LeaderAction : ObjectActionManager {

	/// <summary>
	/// Returns true and prepares the PRIMARY2 press only when every guard passes; any failing check
	/// returns false. Without a button press, while both auto-move and auto-skill modes are on, a
	/// non-heal skill also needs a target within skill distance. That lookup replaces the AI
	/// module's target even when the method then returns false.
	/// </summary>
	private bool StartMOLeaderPrimary2Skill( bool _IsPressButton ) { //MO 보스레이드 버튼 차단

 		if(IsGameReady||IsTutorialPause) {
 			return false;
 		}

		if(pBattleManager.IsGameEndState()) {
			return false;
		}

		if(GetTroubleMoveLock()) {
			return false;
		}

 		if(IsSilenceMode)	{
 			return false;
 		}

		if(GetReservationReady()) {
			return false;
		}

 		// A running skill blocks this one unless its current animation counts as cancelable.
 		if(bSkillMode && !IsCancelMotion(CurrentAnimationData) ) {
 			Debug.Log("leader skill cancel motion!!");
 			return false;
 		}

 		if(pLeaderData.IsAwakenPrimary2SkillCoolTime) {
 			return false;
 		}

 		if(!GetPrimary2SkillActivePossible()) {
 			return false;
 		}

		if(pBattleManager.IsTotalCoolTime) {
			return false;
		}

 		// InitMoData clears this flag, so the skill stays blocked until the unit is marked as an
 		// MMO player again.
 		if(!IsMMO_player) {
 			return false;
 		}

		if(!_IsPressButton) {
			if(ManagerCS.instance.IsMO_AutoMoveMode && ManagerCS.instance.IsMO_AutoSkillMode) {
				bool _IsSkillHeal = IsHealData( pLeaderData.PrimarySkillData2.SkillType );

				if(!_IsSkillHeal) {
					float _AttackDistance = GetSkillTargetDistance();
					GameObject AI_TargetObject = AI_Module.Find_TargetObject_InRange( _AttackDistance, true );
					AI_Module.Set_TargetObject( AI_TargetObject );
					if(AI_Module.Get_TargetObject()==null) {		return false;		}
					if(!AI_Module.IsTargetRange( _AttackDistance ))		{		return false;		}
				}
			}
		}
		// SKILL_DATA must hold at least two entries, since the receive handlers later index SKILL_DATA[1] for
		// this skill.
		if(SKILL_DATA.Length<2) {
			return false;
		}

		eSkillKind = SKILL_KIND.PRIMARY2;
		PressSkillInit();

		return true;
	}
	//--------------------------------------------
	void UpdateHollyField_Electric() {
		if(!IsHollyField)		return;
		if(pBattleManager.IsGameEndState())	return;
		if(bSuperHeroMode)		return;

		HollyField_ElectricTimer += Time.deltaTime;
		if(HollyField_ElectricTimer > HollyField_Electric_StandardTime) {
			HollyField_ElectricTimer = 0f;

			List<GameObject> ObjectTempList = new List<GameObject>();
			List<GameObject> SelectedObjectList = new List<GameObject>();

			GameObject TargetObject = ManagerCS.instance.LeaderObject;

			if(ManagerCS.instance.EnemyList.Count>0) {
				for(int i =0; i < ManagerCS.instance.EnemyList.Count; i++) {
					if(ManagerCS.instance.EnemyList[i]==null)			continue;
					ObjectTempList.Add( ManagerCS.instance.EnemyList[i] );
				}
			}

			// The goblin joins the pool only when one was created and its object still exists.
			if(ManagerCS.instance.IsCreateGoblin && pBattleManager.GoblinObject!=null) {
				ObjectTempList.Add( pBattleManager.GoblinObject );
			}

			if(ObjectTempList.Count>0) {
				// Fisher-Yates shuffle: slot i swaps with a random slot in [i, Count). With three
				// candidates, i=0 may swap with 0..2, i=1 with 1..2, and i=2 only with itself.
				for (int i = 0; i < ObjectTempList.Count; i++) {
					GameObject tempObject = ObjectTempList[i];
		            int rIndex = UnityEngine.Random.Range(i, ObjectTempList.Count);
					ObjectTempList[i] = ObjectTempList[rIndex];
					ObjectTempList[rIndex] = tempObject;
				}
			} else {
				// The timer has already been reset, so with nothing to strike the next attempt
				// waits a full period.
				return;
			}

			MonsterAction targetMonsterAction = null;
			GoblinAction targetGoblinAction = null;
			NavMeshAgent targetNav = null;

			for(int i = 0; i < ObjectTempList.Count; i++) {
				if(ObjectTempList[i]==null)				continue;
				if(SelectedObjectList.Contains(ObjectTempList[i]))			continue;

				targetMonsterAction = ObjectTempList[i].GetComponent<MonsterAction>();
				targetGoblinAction = ObjectTempList[i].GetComponent<GoblinAction>();

				if(targetMonsterAction==null && targetGoblinAction==null)		continue;	//구분이 불가능한 경우

				if(targetMonsterAction!=null) {
					//몬스터
					if(targetMonsterAction.MonsterHP<=0)					continue;	//몬스터 시체 상태 확인
					if(targetMonsterAction.GetShadowMode())					continue;    //잠입 상태 확인
					if(targetMonsterAction.GetReservationReady())			continue;    //소환 대기 중인 몬스터
				} else if(targetGoblinAction!=null) {
					//고블린
					if(targetGoblinAction.GoblinHP<=0)						continue;	//고블린 시체 상태 확인
				}

				targetNav = ObjectTempList[i].GetComponent<NavMeshAgent>();
				if(targetNav==null)										continue;
				if(!targetNav.enabled)									continue;

				// Distance is taken from the last selected target, the leader at first. With a
				// range of 5, an enemy 4 from the leader is picked, and the next candidate is then
				// measured from that enemy.
				float _distance = Vector3.Distance(TargetObject.transform.position, ObjectTempList[i].transform.position);
				if(_distance <= GetElectricArmorDistance()) {
					SelectedObjectList.Add( ObjectTempList[i] );
					TargetObject = ObjectTempList[i];
				}
			}

			if(SelectedObjectList.Count==0)		return;

			int ElectricUnitCount = SelectedObjectList.Count;

			// The prefab is loaded once and cached for later ticks.
			if(HollyField_ElectricResource==null)			HollyField_ElectricResource = Resources.Load("Re_Effect/buff/e_Holyfield_Lightning") as GameObject;

			for(int i=0; i<ElectricUnitCount; i++) {
				GameObject ElectricObject = Instantiate(HollyField_ElectricResource, SelectedObjectList[i].transform.position, HollyField_ElectricResource.transform.rotation) as GameObject;
					// Parenting makes the effect follow its target.
					ElectricObject.transform.parent = SelectedObjectList[i].transform;

				// Attack power cast to int, scaled by HollyField_AtkPW as a percentage: atkPW 1000
				// with HollyField_AtkPW 30 gives 300. Only the monster branch receives this value.
				float _AtkPW = (int)pLeaderData.Datas.atkPW * (HollyField_AtkPW*0.01f);
				// Only monsters and goblins passed the filter above, so an object without
				// MonsterAction here has a GoblinAction.
				if(SelectedObjectList[i].GetComponent<MonsterAction>()==null) {		//고블린
					SelectedObjectList[i].GetComponent<GoblinAction>().SetElectricDamageCount( ref SelectedObjectList[i].GetComponent<GoblinAction>().GoblinHP, pLeaderData);
				} else {												//몬스터
					SelectedObjectList[i].GetComponent<MonsterAction>().SetElectricDamageCount( SelectedObjectList[i].GetComponent<MonsterAction>(), pLeaderData, (int)_AtkPW, PlayCombatData, CurrentTransform );
				}

				EffectAction ElectricEffect = ElectricObject.GetComponent<EffectAction>();
				ElectricEffect.setEffectAction( ElectricEffect.ParticleDestroyTime, true );
			}
		}
	}
	//--------------------------------------------

    void InitMoData() {
		IsMMO_player = false;
		Mo_TicTimer = 0f;
    }

	/// <summary>
	/// Stores the unit and account ids, then shows the name wrapped in [b] tags on the billboard.
	/// </summary>
	public void InitCuID(string _name, int _cu_id, long _accidx)
	{
		SetCuID(_cu_id, _accidx);

		SetCUID_Billboard("[b]" + _name + "[/b]");
	}

	/// <summary>
	/// Arms the cooldown reset chance used by both skill receive paths: percent is the roll
	/// threshold and dec is the percentage of the cooldown length written as the new cooldown
	/// start.
	/// </summary>
	public void SetResetCoolTime(int percent, int dec)
	{
		bResetCoolTime = true; ResetCoolTime = percent; DecreasePercent = dec;
	}

	/// <summary>
	/// Only in the MO dungeon game type, replaces PlayCombatData.MoTryDealtDamage with a fresh
	/// record attributed to this unit. Skills store the act type and the leader's skill idx; normal
	/// attacks store act type 0 and a 1-based attack number, so CurrentAttackNumber 0 is sent as
	/// skillNo 1.
	/// </summary>
	public void SetMoDealtDamageData(bool _IsSkill, ActType _ActType)
	{
		if(ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			return;
		}
		PlayCombatData.MoTryDealtDamage = new ServerCommon.RoomContents.BossRaid.HitSkillEffects.TryDealtDamage();
		PlayCombatData.MoTryDealtDamage.giver_cu_id = cu_id;
		if(_IsSkill) {
			PlayCombatData.MoTryDealtDamage.actType = (int)_ActType;
			PlayCombatData.MoTryDealtDamage.skillNo = pLeaderData.Datas.idx;
		} else {
			PlayCombatData.MoTryDealtDamage.actType = 0;
			PlayCombatData.MoTryDealtDamage.skillNo = CurrentAttackNumber+1;
		}
		PlayCombatData.MoTryDealtDamage.dmgAttackType = 1;
	}

	public void UpdateMoMove() {
		if(CurrentAnimationData.Animation_Name.Equals("Run")) {
			SetAnimation(RUN_DATA, false);
		}
	}
	/// <summary>
	/// Drives effects, sound and send methods for the current clip, then clears bAttackMode when
	/// that clip matches no attack name or has stopped playing.
	/// </summary>
	public void UpdateMoAttack() {
		IllusionEffect();		//투명도 조절
		UpdateAttackSpeed(CurrentAnimationData);
		UpdateMotionEffect(CurrentAnimationData, false);
		UpdateMotionSound(CurrentAnimationData);
		UpdateMotionSendMethod(CurrentAnimationData);

		//animation end
		bool _IsAttckMotion = false;
		// Contains rather than Equals, so any current name that includes an ATTACK_DATA name
		// counts as an attack motion.
		for(int i=0; i<ATTACK_DATA.Length; i++) {
			if(CurrentAnimationData.Animation_Name.Contains(ATTACK_DATA[i].Animation_Name)) {
				_IsAttckMotion = true;
			}
		}
		if(!_IsAttckMotion)		{
			bAttackMode = false;
			return;
		}
		
		if(!AnimationObject.animation.IsPlaying( CurrentAnimationData.Animation_Name ))	{
			bAttackMode = false;
		}
	}
	public void UpdateMoSkill() {
		UpdateMotionEffect(CurrentAnimationData, false);
		UpdateMotionSound(CurrentAnimationData);
		UpdateMotionSendMethod(CurrentAnimationData);
	}

	public void UpdateMoRaidSkill() {
	}

	/// <summary>
	/// Both the clip speed and the nav speed scale by _speedScalar: MoveSpeed 4 with a scalar of
	/// 1.5 gives a nav speed of 6.
	/// </summary>
	public void ReceiveMoMove(Vector3 _curPos, Vector3 _destPos, float _speedScalar) {
		if(IsHeroDeath) {
			return;
		}
		if(IsStunMode || IsStoneMode || IsKnockBack) {
			return;
		}

		AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = _speedScalar;
		pNavMesh.speed = MoveSpeed * _speedScalar;
		pNavMesh.SetDestination( _destPos );
		Mo_DestPosition = _destPos;

		SetAnimation(RUN_DATA, false);
	}
	/// <summary>
	/// A stop with both vectors zero just idles in place. Otherwise the agent walks to _curPos; a
	/// player unit farther than 1 unit keeps running, while within 1 unit it snaps to the _dirPos
	/// Euler rotation and idles. AI units always idle.
	/// </summary>
	public void ReceiveMoStop(Vector3 _curPos, Vector3 _dirPos) {
		if(IsHeroDeath) {
			return;
		}
		if(IsStunMode || IsStoneMode || IsKnockBack) {
			return;
		}
		pNavMesh.ResetPath();
		if(_curPos==Vector3.zero && _dirPos==Vector3.zero) {
			SetAnimation(BATTLE_IDLE_DATA, false);
		} else {
			pNavMesh.SetDestination(_curPos);
			float _TargetDistance = Vector3.Distance(CurrentTransform.position, _curPos);
			if(!bAIUnit) {
				if(_TargetDistance > 1f) {
					SetAnimation(RUN_DATA, false);
				} else {
					CurrentTransform.rotation = Quaternion.Euler(_dirPos);
					SetAnimation(BATTLE_IDLE_DATA, false);
				}
			} else {
				SetAnimation(BATTLE_IDLE_DATA, false);
			}
			Mo_DestRotation = _dirPos;
			Mo_DestPosition = _curPos;
		}
	}
	/// <summary>
	/// Lines the unit up with the server position first: beyond 5 units it warps there at once,
	/// closer it walks. AI units choose their own target and face it; other units take the sent
	/// Euler rotation.
	/// </summary>
	public void ReceiveMoAttack(int _skillNo, Vector3 _curPos, Vector3 _dirPos) {
		if(IsHeroDeath) {
			return;
		}
		if(IsStunMode || IsStoneMode || IsKnockBack) {
			return;
		}
		resetNavMesh();
		float _TargetDistance = Vector3.Distance(CurrentTransform.position, _curPos);
		if(_TargetDistance > 5f) {
			pNavMesh.Warp(_curPos);
		} else {
			pNavMesh.SetDestination(_curPos);
		}

		if(bAIUnit) {
			AI_Module.AIUnitTargetSetting();
			SetLeaderAttackDirection();
		} else {
			CurrentTransform.rotation = Quaternion.Euler(_dirPos);
		}
		// _skillNo indexes ATTACK_DATA directly, so it must be below ATTACK_DATA.Length. Only
		// attack 0 turns on IsAttackSpeedUp.
		SetAnimation(ATTACK_DATA[_skillNo], true);
		bAttackMode = true;

		if(_skillNo==0) {
			IsAttackSpeedUp = true;
		} else {
			IsAttackSpeedUp = false;
		}

		// Starting an attack ends any skill or raid skill mode.
		bSkillMode = false;
		bRaidSkillMode = false;
	}
	/// <summary>
	/// Bookkeeping runs only for a matching cu_id: heal-type skills take the heal path, others
	/// record dealt damage. The animation part then runs for any sender. An act type other than
	/// ActiveSkill or ActiveSkill2 still records dealt damage for a matching cu_id but plays no
	/// skill.
	/// </summary>
	public void ReceiveMoSkill(int _skillNo, Vector3 _curPos, Vector3 _dirPos, int cu_id, ActType _ActType = ActType.NONE) {
		if(IsHeroDeath) {
			return;
		}
		if(IsStunMode || IsStoneMode || IsKnockBack) {
			return;
		}

		// 스킬별 힐 공격 구분하기
		if (cu_id == pBattleManager.cu_id) 
		{
			bool _IsSkillHeal = false;
			if(_ActType == ActType.ActiveSkill) {
				_IsSkillHeal = IsHealData(pLeaderData.PrimarySkillData.SkillType);
			} else if(_ActType == ActType.ActiveSkill2) {
				_IsSkillHeal = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
			}

			if(_IsSkillHeal) {
				receiveUsingSkillAck_MoHeal(_ActType);
			} else {
				receiveUsingSkillAck_MoAttack(_ActType);
			}
		}

		if(_ActType == ActType.ActiveSkill) {
			ReceiveMoSkillPrimary();
		} else if(_ActType == ActType.ActiveSkill2) {
			ReceiveMoSkillPrimary2();
		}
	}

	/// <summary>
	/// Re-targets within skill distance, faces the target, starts SKILL_DATA[0] and stops the
	/// agent. When this unit's cu_id matches pBattleManager.cu_id, it also starts the skill
	/// cooldown and the shared total cooldown.
	/// </summary>
	public void ReceiveMoSkillPrimary() {
		IsAttackSpeedUp = false;

		float _AttackDistance = GetSkillTargetDistance();
		GameObject AI_TargetObject = AI_Module.Find_TargetObject_InRange(_AttackDistance, true);
		AI_Module.Set_TargetObject( AI_TargetObject );

		SkillStartTime = 0f;
		bSkillMode = true;

		SetLeaderAttackDirection();
		SetAnimation(SKILL_DATA[0], true);
		SetAttackData(true, CurrentAttackNumber+1, ATTACK_KIND.PRIMARY1);
		SetPenetrateType( CurrentAnimationData ); 
		resetNavMesh();

		SetDashObject(false);

		TestBossRaidSkillNumber = 0;
		if(pBattleManager.TestBossRaidSkill && CurrentAnimationData.Animation_Wrap==WrapMode.Loop) {
			StartCoroutine( CorutineTestBossRaidSkill() );
		}

		if( cu_id == pBattleManager.cu_id ) {
			pLeaderData.IsSkillCoolTime = true;
			pLeaderData.SkillCoolStartTime = 0f;
			// With a reset armed, a roll of 0..99 at or below ResetCoolTime sets the cooldown
			// start to skillcool × DecreasePercent / 100: skillcool 20 with DecreasePercent 50
			// gives 10 instead of 0. A threshold of 0 still passes on a roll of 0.
			if(bResetCoolTime) {
				int _percent = UnityEngine.Random.Range(0, 100);
				if(_percent <= ResetCoolTime) {
					float _cool = pLeaderData.Datas.skillcool * DecreasePercent / 100f;
					pLeaderData.SkillCoolStartTime = _cool;
				}
			}
			pBattleManager.SetTotalCoolTime();
			SetCameraZoom();
		}
	}

	/// <summary>
	/// Same steps as ReceiveMoSkillPrimary for the second skill, using SKILL_DATA[1],
	/// ATTACK_KIND.PRIMARY2 and the awaken cooldown, whose reset length comes from
	/// PrimarySkillData2.BPTime rather than skillcool.
	/// </summary>
	public void ReceiveMoSkillPrimary2() {
		IsAttackSpeedUp = false;
		
		float _AttackDistance = GetSkillTargetDistance();
		GameObject AI_TargetObject = AI_Module.Find_TargetObject_InRange(_AttackDistance, true);
		AI_Module.Set_TargetObject( AI_TargetObject );
		
		SkillStartTime = 0f;
		bSkillMode = true;
		
		SetLeaderAttackDirection();
		SetAnimation(SKILL_DATA[1], true);
		SetAttackData(true, CurrentAttackNumber+1, ATTACK_KIND.PRIMARY2);
		SetPenetrateType( CurrentAnimationData ); 
		resetNavMesh();
		
		SetDashObject(false);
		
		TestBossRaidSkillNumber = 0;
		if(pBattleManager.TestBossRaidSkill && CurrentAnimationData.Animation_Wrap==WrapMode.Loop) {
			StartCoroutine( CorutineTestBossRaidSkill() );
		}
		
		if( cu_id == pBattleManager.cu_id ) {
			pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
			pLeaderData.AwakenPrimary2SkillCoolStartTime = 0f;
			if(bResetCoolTime) {
				int _percent = UnityEngine.Random.Range(0, 100);
				if(_percent <= ResetCoolTime) {
					float _cool = pLeaderData.PrimarySkillData2.BPTime * DecreasePercent / 100f;
					pLeaderData.AwakenPrimary2SkillCoolStartTime = _cool;
				}
			}
			pBattleManager.SetTotalCoolTime();
			SetCameraZoom();
		}
	}
	//--------
	private void receiveUsingSkillAck_MoHeal(ActType _ActType) {
		if(_ActType == ActType.ActiveSkill) {
			pLeaderData.IsSkillCoolTime = true;
			pLeaderData.SkillCoolStartTime = 0f;
		} else if(_ActType == ActType.ActiveSkill2) {
			pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
			pLeaderData.AwakenPrimary2SkillCoolStartTime = 0f;
		}

		int _PlusAtk = CalcHeal(_ActType);

		int _targetIdx = pBattleManager.HealTarget;
		if(_targetIdx == -1) {
			for (int i = 0; i < pBattleManager.RaidUserInfoIdx.Count; i++) {
				if (pBattleManager.RaidUserInfoIdx [i] == pLeaderData.cu_id) {
					_targetIdx = i;
					break;
				}
			}
		}
		if(_targetIdx == -1) {
			return;
		}
		
		// The bonus uses the receiving player's addHealingRate, found by cu_id among the saved MO
		// players; if that player or its object is missing, the heal is sent without the bonus.
		MoSaveData _mo_obj = pBattleManager.GetMoSaveDataList().Find(delegate(MoSaveData row) {
			return row.cu_id == pBattleManager.RaidUserInfoIdx[_targetIdx];
		});
		if(_mo_obj != null && _mo_obj.MoPlayObject != null) {
			LeaderAction pLeaderAction = _mo_obj.MoPlayObject.GetComponent<LeaderAction>();
			if(pLeaderAction != null) {
				// Integer math: 200 with addHealingRate 25 adds (int)(200 × 25 × 0.01) = 50,
				// giving 250 before CalcHealv2.
				_PlusAtk += (int)(_PlusAtk*pLeaderAction.pLeaderData.Datas.addHealingRate*0.01f);
			}
		}

		_PlusAtk = CalcHealv2(_PlusAtk);

		// Instant heals send a duration of 0; other heal types send the chosen skill's
		// SkillMaxTime.
		int _skillMaxTime = 0;
		bool _IsSecondSkill = _ActType == ActType.ActiveSkill2;
		if((_IsSecondSkill ? pLeaderData.PrimarySkillData2.SkillType : pLeaderData.PrimarySkillData.SkillType) == SKILL_TYPE.INSTANTLY_HEAL_TYPE) {
			_skillMaxTime = 0;
		} else {
			_skillMaxTime = _IsSecondSkill ? pLeaderData.PrimarySkillData2.SkillMaxTime : pLeaderData.PrimarySkillData.SkillMaxTime;
		}

		OrderTryHealing(pBattleManager.RaidUserInfoIdx[_targetIdx], pLeaderData, _PlusAtk, pLeaderData.Index, _skillMaxTime, _ActType);
	}

	private void receiveUsingSkillAck_MoAttack(ActType _ActType) {
		SetMoDealtDamageData(true, _ActType);
	}
	//--------

	public void ReceiveMoUpdatePosition(Vector3 _curPos, Vector3 _destPos, float _speedScalar) {
		if(IsHeroDeath) {
			return;
		}

		pNavMesh.enabled = true;
		pNavMesh.ResetPath();
		pNavMesh.Warp( _destPos );

		Mo_DestPosition = _destPos;
	}

	/// <summary>
	/// Applies server stat changes by field name; names that are not public fields of
	/// CombatUnitAbilities_InGame are skipped. atkPW is converted to Inzaghi before storing, and
	/// movSPD goes to IncreaseMoMoveSpeedPersent instead of the stats. Any other field is set by
	/// reflection, which throws if v1 cannot be stored in that field's type.
	/// </summary>
	public void ReceiveRefreshInfo(ServerCommon.RoomContents.BossRaid.RefreshInfo res)
	{
		for(int i=0; i < res.ablist.Count; i++)
		{
			Type infoType = typeof(CombatUnitAbilities_InGame);
			FieldInfo fi = infoType.GetField( res.ablist[i].attr );
			
			if(fi == null)
			{
				continue;
			}
			
			if(res.ablist[i].attr == "atkPW")
			{// Inzaghi 값 설정 해줘야 atk파워 올라감
				pLeaderData.Datas.atkPW = (Inzaghi)res.ablist[i].v1;
			}
			else if(res.ablist[i].attr == "movSPD")
			{
				IncreaseMoMoveSpeedPersent = res.ablist[i].v1;
			}
			else
			{
				fi.SetValue(pLeaderData.Datas, res.ablist[i].v1);
			}
		}
	}
	
	/// <summary>
	/// A successful dodge only shows the evade text, and only while alive.
	/// </summary>
	public void ReceiveDodgeHostileSkill(ServerCommon.RoomContents.BossRaid.SuccessDodgeHostileSkill res)
	{
		if(IsHeroDeath) 
		{
			return;
		}
		CreateEffectText("Re_Effect/re_condition/new_text/Evade_text", BUFF_TYPE.NONE_TYPE);
	}
	
	/// <summary>
	/// For the listed harmful buff types, shows defence effects on the MO boss plus a resist text;
	/// other types, or a missing boss object, show nothing.
	/// </summary>
	public void ReceiveResistHitSkillEffects(ServerCommon.RoomContents.BossRaid.SuccessResistHitSkillEffects res)
	{
		if(IsHeroDeath) 
		{
			return;
		}
		
		BUFF_TYPE eBuffType = (BUFF_TYPE)res.sType;
		switch(eBuffType)
		{
		case BUFF_TYPE.ADDICTION_DAMAGE_TYPE:
		case BUFF_TYPE.BURN_DAMAGE_TYPE:
		case BUFF_TYPE.SHOCK_DAMAGE_TYPE:
		case BUFF_TYPE.FREEZE_DAMAGE_TYPE:
		case BUFF_TYPE.CONFUSION_TYPE:
		case BUFF_TYPE.MOV_SPEED_DOWN_TYPE:
		case BUFF_TYPE.ATK_SPEED_DOWN_TYPE:
		case BUFF_TYPE.ATK_POWER_DOWN_TYPE:
		case BUFF_TYPE.DEF_POWER_DOWN_TYPE:
		case BUFF_TYPE.STUN_TYPE:
		case BUFF_TYPE.HORROR_TYPE:
		case BUFF_TYPE.STONE_DAMAGE_TYPE:
		case BUFF_TYPE.SILENCE_TYPE:
		case BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE:
		case BUFF_TYPE.FROST_TYPE:
			if(pBattleManager.MoBossObject != null)
			{
				CreateEffectObject("Re_Effect/buff/defence_01", pBattleManager.MoBossObject.transform, true);
				CreateEffectObject("Re_Effect/buff/defence_03", pBattleManager.MoBossObject.transform, false);
				CreateEffectText("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);
			}
			break;
		}
	}
	
	/// <summary>
	/// Starts a server-driven knockback from curPos to dstPos. The duration is distance divided by
	/// speed: 6 units at speed 12 gives 0.5 s, and zero speed or zero distance leaves it at 0. The
	/// KnockBack_ fields hold the endpoints, timing and easing of the move.
	/// </summary>
	public void ReceiveKnockBackEffects(ServerCommon.RoomContents.BossRaid.HitSkillEffects.KNockBack res)
	{
		if(IsHeroDeath) {
			return;
		}
		
		Vector3 _startPos = new Vector3(res.curPos.x, res.curPos.y, res.curPos.z);
		Vector3 _endPos = new Vector3(res.dstPos.x, res.dstPos.y, res.dstPos.z);
		
		AnimationObject.transform.localRotation = Quaternion.identity;
		IsKnockBack = true;
		KnockBack_StartPosition = _startPos;
		KnockBack_EndPosition = _endPos;
		Vector3 vDistance = _endPos - _startPos;
		float distance = vDistance.magnitude;
		float dueTime = 0f;
		
		if(res.speed > 0f && distance > 0f)
		{
			dueTime = distance / res.speed;
		}
		
		KnockBack_PlayStartTime = 0f;
		KnockBack_MoveStartTime = 0f;
		KnockBack_MoveEndTime = dueTime;
		KnockBack_EaseCurve = EaseType.easeOutSine;
		
		// Stops navigation and idles while knocked back. While IsKnockBack is set, the move, stop,
		// attack and skill handlers ignore messages.
		resetNavMesh();
		SetAnimation(BATTLE_IDLE_DATA, false);
		GameObject KnockBackObject = Instantiate(BackEffectObject) as GameObject;
		KnockBackObject.transform.position = CurrentTransform.position;
		KnockBackObject.transform.parent = CurrentTransform;
		
		bSkillMode = false;
		bRaidSkillMode = false;
	}

}
