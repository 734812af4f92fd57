using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public partial class LeaderAction : ObjectActionManager{
    //------------------------------------- Method
	public void SetTarget_Move(float _SkillMoveSpeed){
                // A trouble move lock wins over everything: the agent's path is cleared and no
                // target or speed is applied.
                if (GetTroubleMoveLock()){
                        resetNavMesh();
                        return;
                }
                
                // A dead leader stops here except in MODUNGEON, where movement is still processed
                // at zero HP.
                if( (int)pLeaderData.CurrentHP <= 0 && ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
                    return;
                }

                if (pNavMesh == null) { return; }
                //------------------------
                float targetDistance = GetSkillTargetDistance();
                // Searches for a target within the current skill's reach and stores it on the AI
                // module. Get_TargetPosition below then reads that stored target.
                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
		AI_Module.Set_TargetObject(target);

		SetLeaderAttackDirection();
		// The same position is passed as both arguments, so the leader heads straight for the
		// target.
		SetDestination(AI_Module.Get_TargetPosition(), AI_Module.Get_TargetPosition());
		pNavMesh.speed = _SkillMoveSpeed;
		// Resets the current clip to normal speed in case a hit delay froze it at 0.
		AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1f;
        // Reports the destination and speed through OrderMoUpdatePosition after the local agent
        // has been set up.
        OrderMoUpdatePosition(AI_Module.Get_TargetPosition(), _SkillMoveSpeed);
	}
	
	/// <summary>
	/// Called while a skill allows movement. In auto mode it chases the nearest target in skill
	/// range; otherwise it follows joystick or touch input.
	/// </summary>
	public void UpdateTargetSkillMove(float _SkillMoveSpeed){
       if (GetTroubleMoveLock()){
            resetNavMesh();
            return;
        }

        // Same death rule as SetTarget_Move: zero HP blocks movement except in MODUNGEON.
        if( (int)pLeaderData.CurrentHP <= 0 && ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
            return;
        }

        // Non-MODUNGEON games use IsAutoMoveMode; MODUNGEON uses IsMO_AutoMoveMode and only for
        // the MMO player.
        if ( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE ){
            //-< 싱글
            if( ManagerCS.instance.IsAutoMoveMode ){
                float targetDistance = GetSkillTargetDistance();
                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
                AI_Module.Set_TargetObject(target);

                SetLeaderAttackDirection();
                // Unlike SetTarget_Move, a missing agent here only skips the path and speed; the
                // target and facing are still updated.
                if (pNavMesh != null) {
                    SetDestination(AI_Module.Get_TargetPosition(), AI_Module.Get_TargetPosition());
                    pNavMesh.speed = _SkillMoveSpeed;
                }
                AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1f;
                return;
            }
        } else {
            //-< 멀티
            if(!IsMMO_player) { return ; }             
            // Auto chase for the MMO player in MODUNGEON. It mirrors the non-MODUNGEON branch
            // above but sends no position order.
            if(ManagerCS.instance.IsMO_AutoMoveMode) {
                float targetDistance = GetSkillTargetDistance();
                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
                AI_Module.Set_TargetObject(target);

                SetLeaderAttackDirection();
                if (pNavMesh != null) {
                    SetDestination(AI_Module.Get_TargetPosition(), AI_Module.Get_TargetPosition());
                    pNavMesh.speed = _SkillMoveSpeed;
                }
                AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1f;
                return ;
            }
        }

        // Manual control: the leader is turned toward the touched or joystick direction before any
        // movement is applied.
        SetLeaderDirection_Touched();
        Debug.LogWarning("--- UpdateTargetSkillMove() 방향전환 ---");
                
       // Joystick control only applies to the MMO player and only while the stick is off centre.
       if( ManagerCS.instance.IsJoypadMode ){
            if(!IsMMO_player) { Debug.Log("IsMMO_Player False"); return ; }
                        if( pJoyStickManager == null )
                                return;
                        
                        // Moves straight along the facing, scaled by frame time. For example,
                        // speed 6 and deltaTime 0.02 give a 0.12 unit step.
                        if( pJoyStickManager.GetAxis().x != 0f || pJoyStickManager.GetAxis().y != 0f ){
                                Vector3 motion = CurrentTransform.forward * _SkillMoveSpeed * Time.deltaTime;
                                // The path is cleared first so the agent does not steer against
                                // the manual Move.
                                pNavMesh.ResetPath();
                                pNavMesh.Move(motion);
                                
                                AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1f;
                                // Turns the relative step into a world position before reporting
                                // it.
                                motion += CurrentTransform.position;
                                OrderMoUpdatePosition(motion, _SkillMoveSpeed);
                        }
        } else if( IsTouchMoveMode ){
                        // Touch mode re-paths to the last pressed ground point at the skill's move
                        // speed.
                        pNavMesh.ResetPath();
                        pNavMesh.SetDestination(PressTargetPosition);
                        pNavMesh.speed = _SkillMoveSpeed;
                        AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1f;                      
        }
	}
	
	/// <summary>
	/// Also records BattleIdleStartTime so later code can time how long the leader has idled in
	/// battle.
	/// </summary>
	public void SetBattleIdleAnimation(){
		if( AnimationObject == null ){
                        Debug.LogError("SetBattleIdleAnimation AnimationObject Null Error");
			return;
		}
		
		SetAnimation(BATTLE_IDLE_DATA, false);
		BattleIdleStartTime = Time.time;
	}

	[System.Reflection.Obfuscation(Feature = "renaming")]
	IEnumerator CorutineLobbyIdleAnimation(){
		IsLobbyAnimationPlay = false;

		SetAnimation(BATTLE_IDLE_DATA, false);		
		float _Random = UnityEngine.Random.Range(2f, 8f);

		yield return new WaitForSeconds(_Random);

		SetAnimation(IDLE_DATA, false);
	}
	
	/// <summary>
	/// An inactive object cannot run coroutines, so the call is skipped. Starting it by string name
	/// lets the Set*Animation methods below stop it with StopCoroutine of the same name.
	/// </summary>
	void SetLobbyIdleAnimation(){
		if( !this.gameObject.activeInHierarchy ){
			return;
		}

		StartCoroutine("CorutineLobbyIdleAnimation");
	}
	
	public void SetLobbyIdleAnimation2(){
		IsLobbyAnimationPlay = false;
		SetAnimation(IDLE_DATA, false);
	}
	
	/// <summary>
	/// Marks a lobby animation as playing, which blocks SetLobbyAttackAnimation. It also cancels
	/// any pending idle switch so IDLE_DATA is not overridden.
	/// </summary>
	public void SetLobbyIdle2Animation(){	
		IsLobbyAnimationPlay = true;
	
		StopCoroutine("CorutineLobbyIdleAnimation");
		SetAnimation(IDLE_DATA, false);
	}	
	
	void SetLobbyStunAnimation(){
		IsLobbyAnimationPlay = true;
	
		StopCoroutine("CorutineLobbyIdleAnimation");
		SetAnimation(STUN_DATA, false);
	}
	
	public void SetLobbyRunAnimation(){
		IsLobbyAnimationPlay = true;

		StopCoroutine("CorutineLobbyIdleAnimation");
		SetAnimation(RUN_DATA, false);
	}
	
	/// <summary>
	/// Runs only in lobby mode and only while no other lobby animation is flagged as playing. The
	/// value 0 plays the basic attack, 1 the first skill and 2 the second.
	/// </summary>
	public void SetLobbyAttackAnimation(int _Random){
		if( !IsLobbyMode )
			return;
		
		if( IsLobbyAnimationPlay )
			return;

		IsLobbyAnimationPlay = true;

		StopCoroutine("CorutineLobbyIdleAnimation");
		// Any other value still sets the playing flag and stops the idle coroutine, but starts no
		// new animation.
		if( _Random == 0 ){
			SetAnimation(ATTACK_DATA[0], false);
		} else if( _Random == 1 ){
			SetAnimation(SKILL_DATA[0], false);
		} else if( _Random == 2 ){
			SetAnimation(SKILL_DATA[1], false);
		}
	}

	/// <summary>
	/// Does nothing unless the leader is flagged dead, so repeated calls are harmless.
	/// </summary>
	public void SetLeaderResurrection(){
		if( !IsHeroDeath ){
			return;
		}

		IsHeroDeath = false;
		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;

		// Starts the bSuperHeroMode timer at the moment of revival.
		bSuperHeroMode = true;
		curSuperHeroTime = Time.time;

		// Returns the leader to Character_Layer. This also undoes a NotCollision_Layer left behind
		// by a pass-through skill.
		this.gameObject.layer = LayerMask.NameToLayer("Character_Layer");

		SetAnimation(BATTLE_IDLE_DATA, false);
		BattleIdleStartTime = Time.time;

		HP_Gauge.gameObject.SetActive(true);

		ResetTouchMove();
		ResetTroubleData();
		ResetBuffData();
		ResetHealData();
		ResetPassiveData();
		
		// Revives at full maxHp and clears both skill cooldowns, so both skills are available
		// right away.
		pLeaderData.CurrentHP = pLeaderData.Datas.maxHp;
		bHitMode = false;
		bSkillMode = false;
        IsReservationSkillMode = false;
		pLeaderData.IsSkillCoolTime = false;
        pLeaderData.IsAwakenPrimary2SkillCoolTime = false;

        // The second primary skill is optional, so its awaken point reset runs only when it
        // exists.
        if (pLeaderData.PrimarySkillData2 != null){
            pLeaderData.PrimarySkillData2.ResetSuperAwakenBattlePoint();
        }
		
		bDivineShield = false;
	}
		
	/// <summary>
	/// Switches the leader to NotCollision_Layer when the animation's attack motion is
	/// PASS_ACTION_TYPE. Once bPenetrateType is set, later calls return early until something
	/// clears it.
	/// </summary>
	void SetPenetrateType(AnimationData _AnimaitionData){
		if( bPenetrateType ){
			return;
		}
		
		if( _AnimaitionData.ActionInfo == null ){
			return;
		}
		
		if( _AnimaitionData.ActionInfo.AttackMotionType == ATTACK_MOTION_TYPE.PASS_ACTION_TYPE ){
			bPenetrateType = true;
			this.gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
		}
	}
	
	/// <summary>
	/// Freezes the current clip by setting its speed to 0 and starts a hit delay timer.
	/// </summary>
	void SetDelayAnimation(float maxDelayTime){
		bAniDelayMode = true;
		curHitDelay = Time.time;
		maxHitDelay = maxDelayTime;

		// Shifts the animation's recorded start time back by the delay, so that time spent frozen
		// is not counted against the clip's progress.
		CurrentAnimationData.AnimationStartTime -= maxDelayTime;

		AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 0f;
	}
	
	public void SetRedScreen(){
		if( ScreenDamageEffectPanel == null )
		{
			Debug.Log("RedScreen Panel Load ERROR!!");
			return;
		}
		
		// Each call creates a new effect instance under the panel. It sits 5 units forward in
		// local z with unit scale.
		GameObject red_screen = Instantiate( ScreenDamageEffect ) as GameObject;
		red_screen.transform.parent = ScreenDamageEffectPanel.transform;
		red_screen.transform.localPosition = new Vector3(0f, 0f, 5f);
		red_screen.transform.localScale = Vector3.one;
	}
	
	void SetTouchEffect(Vector3 _PressTargetPosition){
		if( !UI_Touch_Effect_Object.activeSelf ){
			UI_Touch_Effect_Object.SetActive(true);
		}

		// Raises the marker 0.1 units above the pressed point so it is drawn just above the
		// ground.
		UI_Touch_Effect_Object.transform.position = _PressTargetPosition + Vector3.up * 0.1f;	
	}
	
	/// <summary>
	/// Reports whether the player is steering. In joystick mode this is the stick's touch state,
	/// and only for the MMO player. In touch move mode it is always true; otherwise false.
	/// </summary>
	public bool BoolMoveOrder(){
		bool isTouch = false;

		if( ManagerCS.instance.IsJoypadMode ){
			
                    if(!IsMMO_player) { return false; }

                    if( pJoyStickManager == null ){
                            Debug.Log("Joystick ERROR!!!!!!!!!!");
                            return false;
                    }
			
                    isTouch = pJoyStickManager.GetIsTouched();
		} else if( IsTouchMoveMode ){
			isTouch = true;
		}
		
		return isTouch;
	}

	/// <summary>
	/// Clears IsMotionMoveLock, then sets it again if something blocking is directly in front. The
	/// ray starts 1 unit above the leader's position and points along its facing.
	/// </summary>
	void SetFrontRayCheck(){
		IsMotionMoveLock = false;

		// Reach scales with the character. For example, localScale.x 2 and radius 1 give 2 * 0.5 +
		// 1 = 2 units.
		float _length = CurrentTransform.localScale.x * (charController.radius / 2f) + 1f;

		Ray ray = new Ray(CurrentTransform.position + (Vector3.up), CurrentTransform.forward);
		// RaycastAll returns hits in no guaranteed order, so any blocking hit within reach locks
		// movement.
		RaycastHit[] hits = Physics.RaycastAll(ray, _length);

		MonsterAction monsterScript = null;
		for( int i=0; i < hits.Length; i++ ){
			if( hits[i].collider.tag.Equals("MONSTER") ){
				monsterScript = hits[i].collider.GetComponent<MonsterAction>();
				// TORTUOSITIES_TYPE monsters never block; other monsters block only while their HP
				// is above 0.
				if( monsterScript.MonsterType == MONSTER_TYPE.TORTUOSITIES_TYPE ){
					continue;
				}

				if( (int)monsterScript.MonsterHP > 0 ){
					IsMotionMoveLock = true;
					
					resetNavMesh();
					return;
				}

			} else if( hits[i].collider.tag.Equals("TREASUREBOX") ){
				IsMotionMoveLock = true;
				resetNavMesh();
				return;
			} else if( hits[i].collider.tag.Equals("GOBLIN") ){
				IsMotionMoveLock = true;
				resetNavMesh();
				return;
			}
		}
	}

	public NavMeshAgent GetNavMesh(){
		return pNavMesh;
	}
	
	public int GetHeroID(){
		return cve;
	}

	public float GetAnimationLength(){
		return AnimationObject.animation[CurrentAnimationData.Animation_Name].clip.length;
	}

	/// <summary>
	/// Only logs when the list is missing; it may still return null.
	/// </summary>
	public List<BaseSkillThird> GetSkillThirdList(){
		if( skillThirdList == null ){
			Debug.Log("초월스킬 데이터가 없습니다");
		}

		return skillThirdList;
	}

	/// <summary>
	/// Linear search that returns the first entry of the given awakening type, or null if none
	/// matches.
	/// </summary>
	public BaseSkillThird GetSkillThird(AWAKENING_SKILL_TYPE _Type){
		
		BaseSkillThird data = null;

		for( int i=0; i < skillThirdList.Count; i++){
			if( skillThirdList[i].GetSkillType() == _Type ){
				data = skillThirdList[i];
				break;
			}
		}
		
		if( data == null ){
			Debug.Log("각성 스킬이 6번인지 확인");
		}

		return data;
	}
	
	/// <summary>
	/// The leader may move only when it is not hit, using a skill, dead or attacking.
	/// </summary>
	public bool IsNowMove(){
		if( bHitMode || bSkillMode || IsHeroDeath || bAttackMode ){
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Returns true at most once per 0.1 seconds. Each true result restarts the interval from the
	/// current time.
	/// </summary>
	bool IsTicTime(){
		if( Time.time - TicStartTime >= 0.1f ){
			TicStartTime = Time.time;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// True only when movement is allowed and the IsMove flag is set.
	/// </summary>
	bool IsMoveState(){
		if( !IsNowMove() ){
			return false;
		}
		
		if( IsMove ){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Builds a temporary PlayersData as the heal source: spPW 0, and the requested amount in
	/// SkillPowerPersent as an INSTANTLY_HEAL_TYPE skill with SkillMaxTime 1.
	/// </summary>
	public void TutorialHeal(float _increaseHp){
		PlayersData data = new PlayersData();
		data.Datas = new CombatUnitAbilities_InGame();
		data.Datas.spPW = 0;
		data.PrimarySkillData = new SkillData();
		// The cast truncates, so 25.9 becomes 25.
		data.PrimarySkillData.SkillPowerPersent = (int)_increaseHp;
		data.PrimarySkillData.SkillType = SKILL_TYPE.INSTANTLY_HEAL_TYPE;
		data.PrimarySkillData.SkillMaxTime = 1;
		
		SetHealData(pLeaderData, (int)pLeaderData.Datas.maxHp, data, SKILL_KIND.PRIMARY1);
		// Cleared after applying the heal, so the tutorial heal leaves the leader out of skill
		// mode.
		bSkillMode = false;
	}

	/// <summary>
	/// Parks the leader: path cleared, battle idle pose, and IsActionStart turned off.
	/// </summary>
	public void SetWaitLeader(){
		resetNavMesh();
		SetAnimation(BATTLE_IDLE_DATA, false);
		IsActionStart = false;
	}

    /// <summary>
    /// Turns the controlled leader into a hidden friend. It hides the HP gauges and model, disables
    /// the agent, and drops input, attack, skill, buff, heal and trouble state.
    /// </summary>
    public void SetLeaderToFriend() {
        HP_Gauge.gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive(false);
        UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive(false);
        AnimationObject.SetActive(false);
        pNavMesh.enabled = false;
        IsActionStart = false;

        StopAttack();
        ResetTouchMove();

        bHitMode = false;

        UpdateArrowNavigatorObject();

        bPressSkill = false;
        IsReservationSkillMode = false;
        bSkillMode = false;
        bPressAttack = false;
        SetDashObject(false);
        // Sets the global IsLeaderMove flag after this leader's own input state has been cleared.
        ManagerCS.instance.IsLeaderMove = true;

        ResetTroubleData();
        ResetBuffData();
        ResetHealData();
        // Passive effects are removed one by one here; SetFriendToLeader restores them with
        // ReloadPassiveObject.
        for (int i = 0; i < pLeaderData.PassiveSkillList.Count; i++) {
            RemovePassiveEffect(pLeaderData.PassiveSkillList[i].PassiveType);
        }

        if (skillThirdList != null) {
            for (int i = 0; i < skillThirdList.Count; i++) {
                // Only the A3, A10 and A13 awakening skills have their effects turned off.
                if (skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A3_TYPE || skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A10_TYPE || skillThirdList[i].GetSkillType() == AWAKENING_SKILL_TYPE.A13_TYPE) {
                    skillThirdList[i].GetEffectActive(false);
                }
            }
        }

        ShadowObject.SetActive(false);
        if (ShadowObject_L != null) {
            ShadowObject_L.SetActive(false);
        }

        int _idx;
        // The list null check runs first, so GetSkillThird is only reached when the list exists
        // and A13 passes IsCorrectPassive.
        if (skillThirdList != null && IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out _idx)) {
            GetSkillThird(AWAKENING_SKILL_TYPE.A13_TYPE).Stop();
        }
    }

	/// <summary>
	/// Reverses SetLeaderToFriend. The leader reappears at the given position and rotation in AI
	/// mode, with combat state cleared and passives reloaded.
	/// </summary>
	public void SetFriendToLeader(Vector3 _StartPosition, Quaternion _StartRotation){
		SetAiMode();

		ShadowObject.SetActive(true);
		if( ShadowObject_L != null ){
			ShadowObject_L.SetActive(true);
		}

		// The HP gauge stays hidden while a reservation is active.
		if( !GetReservationActive() ){
			HP_Gauge.gameObject.SetActive(true);
		}
		
		AnimationObject.SetActive(true);
		SetBattleIdleAnimation();
		// The agent must be enabled again before its path reset and Warp, because a disabled
		// NavMeshAgent cannot be warped.
		pNavMesh.enabled = true;

		resetNavMesh();
		pNavMesh.Warp(_StartPosition);
		CurrentTransform.rotation = _StartRotation;

		StopAttack();
		ResetTouchMove();

		ResetTroubleData();
		ResetBuffData();
		ResetHealData();
		ReloadPassiveObject();

		IsActionStart = true;

		IsGameReady = false;
		IsTutorialPause = false;

		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;

		IsReservationSkillMode = false;

		bHitMode = false;
		bSkillMode = false;
		bAttackMode = false;
		bPressSkill = false;

		SetDashObject(false);

		int _idx;
		// Restarts the A13 awakening skill that SetLeaderToFriend stopped.
		if( skillThirdList != null && IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out _idx) ){

			for( int i=0; i < skillThirdList.Count; i++ ){
				GetSkillThird(AWAKENING_SKILL_TYPE.A13_TYPE).ReStart();
			}
		}
	}
	
	/// <summary>
	/// Freezes the leader in battle idle with no path and no pending attack. SetLeaderHold_Off
	/// restores action and AI mode.
	/// </summary>
	public void SetLeaderHold_On(){
		IsActionStart = false;					
		SetBattleIdleAnimation();
		resetNavMesh();
		
		StopAttack();
		ResetTouchMove();
	}
	
	public void SetLeaderHold_Off(){
		IsActionStart = true;
		SetAiMode();
		resetNavMesh();
		
		ResetTouchMove();
	}
	
	/// <summary>
	/// Locks leader movement for 0.5 seconds. Overlapping calls each start their own timer, and the
	/// first to finish clears the lock.
	/// </summary>
	public void SetLeaderMoveLock_On(){
		IsLeaderMoveLock = true;
		StartCoroutine(SetLeaderMoveLock_Off());
	}

	IEnumerator SetLeaderMoveLock_Off(){
		yield return new WaitForSeconds(0.5f);
		IsLeaderMoveLock = false;
	}
	
	/// <summary>
	/// Full reset: the combination of SetLeaderMoveResetData and SetLeaderResetData.
	/// </summary>
	public void SetLeaderInit(){
		StopAttack();
		ResetTouchMove();
		
		ResetTroubleData();
		ResetBuffData();
		ResetHealData();
		ResetPassiveData();

		IsActionStart = true;
		IsGameReady = false;
		IsTutorialPause = false;

		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;

		IsReservationSkillMode = false;

		bHitMode = false;
		bSkillMode = false;
		bAttackMode = false;
		bPressSkill = false;
		
		SetDashObject(false);
	}
	
	/// <summary>
	/// Sets speed multiplier 1.5 in accelerated move mode, otherwise 1. Nothing changes when
	/// GetAiModule returns null.
	/// </summary>
	public void baseMoveInit(){
		AI_Leader aiData = GetAiModule();
		if( aiData == null ){
			return;
		}

		if( AI_Module.IsMoveAccel_Mode() ){
			SetMoveSpeed(1.5f);
		} else {
			SetMoveSpeed(1f);
		}
	}

	/// <summary>
	/// Clears input, action and skill flags but keeps trouble, buff, heal and passive data.
	/// </summary>
	public void SetLeaderMoveResetData(){
		StopAttack();
		ResetTouchMove();
		
		IsActionStart = true;
		IsGameReady = false;
		IsTutorialPause = false;

		IsKnockBack = false;
		IsAtkKindAnimationForcedMovement = false;

		IsReservationSkillMode = false;

		bHitMode = false;
		bSkillMode = false;
		bAttackMode = false;
		bPressSkill = false;
		
		SetDashObject(false);
	}
	
	/// <summary>
	/// Clears only combat effect data and leaves action and input flags unchanged.
	/// </summary>
	public void SetLeaderResetData(){
		ResetTroubleData();
		ResetBuffData();
		ResetHealData();
		ResetPassiveData();
	}

	//------------------------------
	public void StartAttack(){
		// Blocked while the game is getting ready, paused for a tutorial, or ended.
		if( IsGameReady || IsTutorialPause )
			return;
				
		if( pBattleManager.IsGameEndState() )
			return;
		
		// An active skill blocks the attack unless its current motion can be cancelled; in that
		// case the skill is ended first.
		if( bSkillMode ){
			if( !IsCancelMotion(CurrentAnimationData)){
                return;
			}
			
		    ResetSkillMode();
		}

		// Stops path movement so the attack starts where the leader stands; bPressAttack is the
		// request that the attack logic consumes.
		resetNavMesh();
		bPressAttack = true;
	}

	public void StopAttack(){
		bPressAttack = false;
	}
	
	public void SetHeroSkill_btn(){
		// Skill input is ignored in the InGameBasicPlay tutorial until its story index reaches 17.
		if( TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay && StoryBoard.instance.storyIdx < 17 ){
			return;
		}

		// A skill already requested but not yet consumed blocks a second press.
		if( bPressSkill ){
			return;
		}
		
		bool isSkill = false;
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
			isSkill = StartLeaderSkill(true);
		} else {
			isSkill = StartMOLeaderSkill(true);
		}

		// On success the combo restarts at 0 and the skill button fill is reset to 0.
		if( isSkill ){
			eSkillKind = SKILL_KIND.PRIMARY1;
			SoundPlay.instance.Play(2033, SOUND_TYPE.EFFECT_TYPE, 0f);

			bAttackMode = false;
			CurrentAttackNumber = 0;

			pBattleManager.ResetPrimarySkillFillAmount(0);
			bPressSkill = true;
		}
	}
	
	/// <summary>
	/// With SKILL_KIND.NONE the awakened second skill is tried first when available, falling back
	/// to the primary. An explicit kind tries only that skill.
	/// </summary>
	public bool SetHeroSkill_AI(SKILL_KIND _SKILL_KIND = SKILL_KIND.NONE){
                if ( ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE ){
                        if( _SKILL_KIND == SKILL_KIND.NONE ){
                                if( GetPrimary2SkillActivePossible() ){
                                        bPressSkill = StartLeaderPrimary2Skill(false);
                                }

                                if( !bPressSkill ){
                                        bPressSkill = StartLeaderSkill(false);
                                }
                        } else if( _SKILL_KIND == SKILL_KIND.PRIMARY1){
                                bPressSkill = StartLeaderSkill(false);
                        } else if( _SKILL_KIND == SKILL_KIND.PRIMARY2){
                                bPressSkill = StartLeaderPrimary2Skill(false);
                        }
                } else {
                        if( _SKILL_KIND == SKILL_KIND.NONE ){
                                if( GetPrimary2SkillActivePossible() ){
                                        bPressSkill = StartMOLeaderPrimary2Skill(false);
                                }

                                if( !bPressSkill ){
                                        bPressSkill = StartMOLeaderSkill(false);
                                }
                        } else if( _SKILL_KIND == SKILL_KIND.PRIMARY1){
                                bPressSkill = StartMOLeaderSkill(false);
                        } else if( _SKILL_KIND == SKILL_KIND.PRIMARY2){
                                bPressSkill = StartMOLeaderPrimary2Skill(false);
                        }
                }

		// Any successful request cancels the normal attack chain and restarts its combo count.
		if( bPressSkill ){
			bAttackMode = false;
			CurrentAttackNumber = 0;
		}
		
		return bPressSkill;
	}

    /// <summary>
    /// Pure gate for the primary skill. It returns false at the first blocking condition and, on
    /// success, only sets eSkillKind; the skill itself is launched later by SetAttackSkill.
    /// </summary>
    private bool StartLeaderSkill(bool _IsPressButton) {
        if (IsGameReady || IsTutorialPause)
            return false;

        if (pBattleManager.IsGameEndState())
            return false;

        if (GetTroubleMoveLock()) {
            return false;
        }

        if (IsSilenceMode) {
            return false;
        }

        if (GetReservationReady()) {
            return false;
        }

        // A running skill blocks a new one unless its motion is cancellable.
        if (bSkillMode) {
            if (!IsCancelMotion(CurrentAnimationData)) {
                Debug.Log("leader skill cancel motion!!");
                return false;
            }
        }

        if (pLeaderData.IsSkillCoolTime)
            return false;

        // IsTotalCoolTime is the shared cooldown that SetAttackSkill and
        // SetAwakenPrimary2AttackSkill start, so skills cannot be chained back to back.
        if (pBattleManager.IsTotalCoolTime) {
            return false;
        }

        // Extra checks apply only to AI requests while auto move and auto skill are both on;
        // button presses skip them.
        if (!_IsPressButton && ManagerCS.instance.IsAutoMoveMode && ManagerCS.instance.IsAutoSkillMode) {
            bool isOperation = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            if (isOperation) {
                // Heal skills wait until HP is at or below 70% of max. For example, with maxHp
                // 1000, 701 HP blocks and 700 HP allows.
                if ((int)pLeaderData.CurrentHP > (int)(pLeaderData.Datas.maxHp * 70f / 100f)) {
                    return false;
                }
            } else {
                float targetDistance = GetSkillTargetDistance();
                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
                AI_Module.Set_TargetObject(target);

                if (AI_Module.Get_TargetObject() == null) {
                    return false;
                }

                // Auto skills are never used on treasure boxes.
                if (ManagerCS.instance.IsAutoSkillMode && target.tag.Equals("TREASUREBOX")) {
                    //상자에는 스킬 금지
                    return false;
                }

                if (!AI_Module.IsTargetRange(targetDistance)) {
                    return false;
                }
            }
        }

        if (SKILL_DATA.Length == 0) {
            return false;
        }

        eSkillKind = SKILL_KIND.PRIMARY1;
        return true;
    }

    /// <summary>
    /// Same gate as StartLeaderSkill, but for the awakened second skill. It also calls
    /// PressSkillInit on success.
    /// </summary>
    private bool StartLeaderPrimary2Skill(bool _IsPressButton) {
        if (IsGameReady || IsTutorialPause)
            return false;

        if (pBattleManager.IsGameEndState())
            return false;

        if (GetTroubleMoveLock()) {
            return false;
        }

        if (IsSilenceMode) {
            return false;
        }

        if (GetReservationReady()) {
            return false;
        }

        if (bSkillMode) {
            if (!IsCancelMotion(CurrentAnimationData)) {
                Debug.Log("leader skill cancel motion!!");
                return false;
            }
        }

        // Test mode skips this skill's own cooldown and availability checks; the shared total
        // cooldown still applies.
        if (!IsTestMode) {
            if (pLeaderData.IsAwakenPrimary2SkillCoolTime) {
                return false;
            }

            if (!GetPrimary2SkillActivePossible()) {
                return false;
            }
        }

        if (pBattleManager.IsTotalCoolTime) {
            return false;
        }

        if (!_IsPressButton && ManagerCS.instance.IsAutoMoveMode && ManagerCS.instance.IsAutoSkillMode) {
            bool isOperation = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
            if (isOperation) {
                if ((int)pLeaderData.CurrentHP > (int)(pLeaderData.Datas.maxHp * 70f / 100f)) {
                    return false;
                }
            } else {
                float targetDistance = GetSkillTargetDistance();
                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
                AI_Module.Set_TargetObject(target);

                if (AI_Module.Get_TargetObject() == null) {
                    return false;
                }

                if (ManagerCS.instance.IsAutoSkillMode && target.tag.Equals("TREASUREBOX")) {
                    //상자에는 스킬 금지
                    return false;
                }

                if (!AI_Module.IsTargetRange(targetDistance)) {
                    return false;
                }
            }
        }

        if (SKILL_DATA.Length == 0) {
            return false;
        }

        eSkillKind = SKILL_KIND.PRIMARY2;
        PressSkillInit();
        
        return true;
    }

    /// <summary>
    /// MODUNGEON version of the primary gate. It requires the MMO player and uses the MO auto
    /// flags, and an auto heal skill passes without the 70% HP condition.
    /// </summary>
    private bool StartMOLeaderSkill(bool _IsPressButton) {
        if (IsGameReady || IsTutorialPause)
            return false;

        if (pBattleManager.IsGameEndState())
            return false;

        if (GetTroubleMoveLock()) {
            return false;
        }

        if (IsSilenceMode) {
            return false;
        }

        if (GetReservationReady()) {
            return false;
        }

        if (bSkillMode) {
            if (!IsCancelMotion(CurrentAnimationData)) {
                Debug.Log("leader skill cancel motion!!");
                return false;
            }
        }

        if (pLeaderData.IsSkillCoolTime)
            return false;

        if (pBattleManager.IsTotalCoolTime) {
            return false;
        }

        if(!IsMMO_player) { return false; }
        if( !_IsPressButton && ManagerCS.instance.IsMO_AutoMoveMode && ManagerCS.instance.IsMO_AutoSkillMode ){
            bool isOperation = IsHealData(pLeaderData.PrimarySkillData.SkillType);
            if( !isOperation ){
                float targetDistance = GetSkillTargetDistance();
                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
                AI_Module.Set_TargetObject(target);

                if( AI_Module.Get_TargetObject() == null ){
                    return false;
                }

                if (!AI_Module.IsTargetRange(targetDistance)) {
                    return false;
                }
            }
        }

        if( SKILL_DATA.Length == 0 ){
            return false;
        }

        eSkillKind = SKILL_KIND.PRIMARY1;
        return true;
    }

	public bool GetSkillCoolTime(){
		return pLeaderData.IsSkillCoolTime;
	}

	/// <summary>
	/// Any kind other than PRIMARY1 or PRIMARY2 returns false.
	/// </summary>
	public bool IsHealSkill(SKILL_KIND _Skill_Kind){
		bool result = false;

		if( _Skill_Kind == SKILL_KIND.PRIMARY2 ){
			result = IsHealData(pLeaderData.PrimarySkillData2.SkillType);
		} else if( _Skill_Kind == SKILL_KIND.PRIMARY1 ){
			result = IsHealData(pLeaderData.PrimarySkillData.SkillType);
		}

		return result;
	}

	/// <summary>
	/// Launches the primary skill. In MODUNGEON it only hands off to OrderMoSkill and sets no local
	/// state.
	/// </summary>
	void SetAttackSkill(){

		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE ){
			OrderMoSkill();
			return;
		}

		IsAttackSpeedUp = false;

                float targetDistance = GetSkillTargetDistance();
                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
		AI_Module.Set_TargetObject(target);
		
		// Starts the skill cooldown from 0, unless the passive below seeds a head start.
		pLeaderData.IsSkillCoolTime = true;
		pLeaderData.SkillCoolStartTime = 0f;
		
		SkillStartTime = 0f;
		bSkillMode = true;
		
		int _idx;
		if( IsCorrectPassive(AWAKENING_SKILL_TYPE.SAGACITY_TYPE, out _idx) ){
			// Range(1, 101) gives 1 to 100, so a SkillChance of 30 triggers 30% of the time.
			int _random = UnityEngine.Random.Range(1, 101);
			if( _random <= pLeaderData.PassiveSkillList[_idx].SkillChance ){
				Debug.Log("총명");
				if( pLeaderData.PassiveSkillList[_idx].ReductionIdx == AWAKENING_STAT_OPTION.SKILL_COOLDOWN ){
					
					// For example, skillcool 10 and a reduction rate of 20 give 10 * 0.2 = 2, so
					// SkillCoolStartTime starts at 2 instead of 0.
					float _DecreaseTime = pLeaderData.Datas.skillcool * (pLeaderData.PassiveSkillList[_idx].ReductionrRte / 100f);
					pLeaderData.SkillCoolStartTime = _DecreaseTime;

					GameObject _Effect = CreateEffectObject("Re_Effect/passive/e_rewind", EFFECT_ROOT_TYPE.HEAD_TYPE);
				}
			}
		}
		
		SetLeaderAttackDirection();

		// Sets the skill animation before the next steps, because SetPenetrateType reads
		// CurrentAnimationData and needs the skill's data.
		SetAnimation(SKILL_DATA[0], true);
		SetAttackData(true, CurrentAttackNumber + 1, ATTACK_KIND.PRIMARY1);
		SetBuffData(pLeaderData);
		SetPenetrateType(CurrentAnimationData);
		pBattleManager.SetTotalCoolTime();
		resetNavMesh();
		SetCameraZoom();
		SetDashObject(false);

		TestBossRaidSkillNumber = 0;
		// The test boss raid coroutine runs only for looping skill animations.
		if( pBattleManager.TestBossRaidSkill && CurrentAnimationData.Animation_Wrap == WrapMode.Loop ){
			StartCoroutine(CorutineTestBossRaidSkill());
		}
	}
	
	/// <summary>
	/// Launches the awakened second skill like SetAttackSkill. It uses SKILL_DATA[1] and the second
	/// skill's cooldown, with no passive cooldown roll.
	/// </summary>
	void SetAwakenPrimary2AttackSkill(){

		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE ){
			OrderMoSkillPrimary2();
			return;
		}

		IsAttackSpeedUp = false;

                float targetDistance = GetSkillTargetDistance();

                GameObject target = AI_Module.Find_TargetObject_InRange(targetDistance, true);
		AI_Module.Set_TargetObject(target);

		pLeaderData.IsAwakenPrimary2SkillCoolTime = true;
		pLeaderData.AwakenPrimary2SkillCoolStartTime = 0f;
		
		SkillStartTime = 0f;
		bSkillMode = true;
		
		SetLeaderAttackDirection();
		
		SetAnimation(SKILL_DATA[1], true);
		SetAttackData(true, CurrentAttackNumber + 1, ATTACK_KIND.PRIMARY2);
		SetBuffData(pLeaderData);
		SetPenetrateType(CurrentAnimationData);
		pBattleManager.SetTotalCoolTime();
		resetNavMesh();
		SetCameraZoom();
		SetDashObject(false);

		TestBossRaidSkillNumber = 0;
		if( pBattleManager.TestBossRaidSkill && CurrentAnimationData.Animation_Wrap == WrapMode.Loop ){
			StartCoroutine(CorutineTestBossRaidSkill());
		}
	}
}
