/*
 * Drives a monster's boss raid behavior from incoming Receive calls and a per-frame update, and
 * also handles the awakening passive effects applied to it. Most Receive methods first clear skill
 * state through ResetBossRaidSkillInfo, snap the transform and nav agent to the given position,
 * and store the start point, end point and skill number. They then pick an animation and
 * ActionState, which UpdateMOSystem advances each frame through UpdateBossRaid_ActionState. Skill
 * durations arrive in milliseconds, are stored as seconds and are compared with
 * BossSkillStartTime, which accumulates Time.deltaTime. Buffs stay in GetBuffList until a server
 * removal or a timer coroutine deletes them, and passive stat changes are undone by a coroutine
 * whose handle is kept in CoroutineType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;
using Soccer;
using ServerCommon.DataTables;
using System;
using HitSkillEffects = ServerCommon.RoomContents.BossRaid.HitSkillEffects;

public partial class MonsterAction : MonoBehaviour
{
	// ///////////////////////////
	// 몬스터 시스템 액션 

	public void	RemoveTargetPassiveEffect( AWAKENING_SKILL_TYPE _Type = AWAKENING_SKILL_TYPE.NONE_TYPE )
	{
		// A null list means no passive effect has been attached yet, so there is nothing to
		// destroy.
		if( TargetPassiveEffectObjectList == null )
		{
			return;
		}
		
		// Selects which effect objects to remove by a fragment of their name; NONE_TYPE, the
		// default argument, destroys every attached effect.
		switch( _Type )
		{
			case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE :
				for( int i = 0 ; i < this.TargetPassiveEffectObjectList.Count  ; i++ )
				{
					
					if( this.TargetPassiveEffectObjectList[i].name.Contains("e_gravity_D") )
					{
						Destroy( TargetPassiveEffectObjectList[i] );
						TargetPassiveEffectObjectList[i] = null;
						// RemoveAt with i-- steps the index back, so the element that slides into
						// slot i after the removal is still checked on the next pass.
						TargetPassiveEffectObjectList.RemoveAt( i-- );
					}
				}
				break;
			case AWAKENING_SKILL_TYPE.EYE_CATCHING_TYPE :
				for( int i = 0 ; i < this.TargetPassiveEffectObjectList.Count  ; i++ )
				{
					
					if( this.TargetPassiveEffectObjectList[i].name.Contains("e_Attention_D") )
					{
						Destroy( TargetPassiveEffectObjectList[i] );
						TargetPassiveEffectObjectList[i] = null;
						TargetPassiveEffectObjectList.Remove( TargetPassiveEffectObjectList[i] );
					}
				}
				break;
			
			case AWAKENING_SKILL_TYPE.NONE_TYPE :
				for( int i = 0 ; i < this.TargetPassiveEffectObjectList.Count  ; i++ )
				{
					// Slots that were already nulled are skipped, so Destroy is called only on
					// live objects before the list is cleared below.
					if( TargetPassiveEffectObjectList[i] != null )
					{
						Destroy( TargetPassiveEffectObjectList[i] );
						TargetPassiveEffectObjectList[i] = null;
					}
				}
				TargetPassiveEffectObjectList.Clear();
				break;
		}
	}



	// 특수 스킬 스킬 셋팅 부분들
	public void	SetSkillThirdBuffData( PlayersData _PData )
	{
		// Walks the attacking player's passive skills in order, and each one gets its own roll
		// against SkillChance, a percentage from 0 to 100.
		for( int i = 0 ; i < _PData.PassiveSkillList.Count ; i++ )
		{
			float skillTime = _PData.PassiveSkillList[i].SkillTime;
			float skillChance = _PData.PassiveSkillList[i].SkillChance;

			// A roll above the chance ends the whole method, so entries after the first failed
			// roll are not tried in this call; with SkillChance 30, a roll of 42.5 stops here.
			if( UnityEngine.Random.Range( 0f, 100f ) > skillChance )
			{
				return;
			}

			switch( _PData.PassiveSkillList[i].PassiveType )
			{
				// Only the gravity area passive changes stats here; other passive types pass
				// through without effect.
				case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE :
					ChangePassiveStat( _PData.PassiveSkillList[i], true, false );
					// The remaining duration subtracts the time already elapsed: a SkillTime of 10
					// and a PassiveStartTime of 4 schedule the removal 6 seconds later.
					float remainTime = skillTime - _PData.PassiveSkillList[i].PassiveStartTime;
					// Only the newest coroutine handle is kept in CoroutineType, and that is the
					// one StopEffectCoroutine and OnDestroy stop.
					CoroutineType = StartCoroutine( RemoveSkillThirdBuffData( AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE, remainTime, _PData.PassiveSkillList[i] ) );
					break;
			}
		}
	}

	/// <summary>
	/// Waits out the remaining duration, then reverses the stat change made with the same
	/// PassiveData and removes the gravity effect objects.
	/// </summary>
	IEnumerator	RemoveSkillThirdBuffData( AWAKENING_SKILL_TYPE SkillType, float SkillTime, PassiveData PData )
	{
		yield return new WaitForSeconds( SkillTime );

		switch( SkillType )
		{
			case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE :
				ChangePassiveStat( PData, true, true );
				RemoveTargetPassiveEffect( AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE );
				break;
		}
	}

	/// <summary>
	/// Performs the same reversal as RemoveSkillThirdBuffData without the wait. It does not touch
	/// CoroutineType, so a pending RemoveSkillThirdBuffData for the same data still runs unless
	/// StopEffectCoroutine is called.
	/// </summary>
	public void	RemoveSkillThirdBuffDataNow( AWAKENING_SKILL_TYPE SkillType, PassiveData PData )
	{
		switch( SkillType )
		{
			case AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE :
				ChangePassiveStat( PData, true, true );
				RemoveTargetPassiveEffect( AWAKENING_SKILL_TYPE.GRAVITY_AREA_TYPE );
				break;
		}
	}

	/// <summary>
	/// The flags choose one of three modes: with isAddType false each stat is overwritten with the
	/// skill value, with isAddType true it is added and capped by RateMax, and with isMinus also
	/// true it is subtracted. Only slots whose index is above zero are applied, so an entry with
	/// ReductionIdx 0 skips the third slot.
	/// </summary>
	void	ChangePassiveStat( PassiveData data, bool isAddType = false, bool isMinus = false )
	{
		if( !isAddType )
		{
			if( data.OptionIdx > 0 ) ChangeStat( data.OptionIdx, data.SkillPower );
			if( data.OptionIdx2 > 0 ) ChangeStat( data.OptionIdx2, data.SkillPower2 );
			if( data.ReductionIdx > 0 ) ChangeStat( data.ReductionIdx, data.ReductionrRte );
		}
		else if( !isMinus )
		{
			if( data.OptionIdx > 0 ) ChangeStat( data.OptionIdx, data.SkillPower, data.RateMax );
			if( data.OptionIdx2 > 0 ) ChangeStat( data.OptionIdx2, data.SkillPower2, data.RateMax );
			if( data.ReductionIdx > 0 ) ChangeStat( data.ReductionIdx, data.ReductionrRte, data.RateMax );
		}
		else
		{
			if( data.OptionIdx > 0 ) ChangeStat( data.OptionIdx, -data.SkillPower, data.RateMax );
			if( data.OptionIdx2 > 0 ) ChangeStat( data.OptionIdx2, -data.SkillPower2, data.RateMax );
			if( data.ReductionIdx > 0 ) ChangeStat( data.ReductionIdx, -data.ReductionrRte, data.RateMax );
		}
	}

	/// <summary>
	/// Overwrite form: the stat percentage is set to skillpower outright, replacing any stacked
	/// value. Option values outside the four cases are ignored.
	/// </summary>
	void	ChangeStat( AWAKENING_STAT_OPTION idx, float skillpower )
	{
		switch( idx )
		{
			case AWAKENING_STAT_OPTION.ATK_POWER :
				AwakenDecreaseAttackPowerPersent = skillpower;
				break;
			case AWAKENING_STAT_OPTION.DEF_POWER :
				AwakenDecreaseDefensePowerPersent = skillpower;
				break;
			case AWAKENING_STAT_OPTION.ATK_SPEED :
				AwakenDecreaseAttackSpeedPersent = skillpower;
				break;
			case AWAKENING_STAT_OPTION.MOVE_SPEED :
				AwakenDecreaseMoveSpeedPersent = skillpower;
				break;
		}
	}

	/// <summary>
	/// Additive form used for stacking: the value is added, then lowered to maxpower when maxpower
	/// is positive. With a current value of 10, an added 15 and a max of 20 the result is 20, and a
	/// max of 0 means no cap. A negative skillpower lowers the value with no lower bound.
	/// </summary>
	void	ChangeStat( AWAKENING_STAT_OPTION idx, float skillpower, float maxpower )
	{
		switch( idx )
		{
			case AWAKENING_STAT_OPTION.ATK_POWER :
				AwakenDecreaseAttackPowerPersent += skillpower;
				if( maxpower > 0f && AwakenDecreaseAttackPowerPersent > maxpower ) AwakenDecreaseAttackPowerPersent = maxpower;
				break;
			case AWAKENING_STAT_OPTION.DEF_POWER :
				AwakenDecreaseDefensePowerPersent += skillpower;
				if( maxpower > 0f && AwakenDecreaseDefensePowerPersent > maxpower ) AwakenDecreaseDefensePowerPersent = maxpower;
				break;
			case AWAKENING_STAT_OPTION.ATK_SPEED :
				AwakenDecreaseAttackSpeedPersent += skillpower;
				if( maxpower > 0f && AwakenDecreaseAttackSpeedPersent > maxpower ) AwakenDecreaseAttackSpeedPersent = maxpower;
				break;
			case AWAKENING_STAT_OPTION.MOVE_SPEED :
				AwakenDecreaseMoveSpeedPersent += skillpower;
				if( maxpower > 0f && AwakenDecreaseMoveSpeedPersent > maxpower ) AwakenDecreaseMoveSpeedPersent = maxpower;
				break;
		}
	}

	
	/// <summary>
	/// Stops only the coroutine last started by SetSkillThirdBuffData; earlier ones, and the damage
	/// and healing coroutines, keep running.
	/// </summary>
	public void	StopEffectCoroutine()
		{
		if( CoroutineType != null )
		{
			StopCoroutine( CoroutineType );
		}
	}
	
	/// <summary>
	/// Stops the pending passive reversal as the component goes away, and destroys AnimationObject
	/// along with it.
	/// </summary>
	void	OnDestroy()
	{
		if (CoroutineType != null)
		{
			StopCoroutine(CoroutineType);
		}

		// MonsterAction.cs에서 생성한 객체를 여기서 삭제한다.( 생성과 삭제는 같은 곳에서..)
		if (AnimationObject != null)
		{
			Debug.LogWarning("monsteraction animationobject 삭제 : " + AnimationObject.name);
			Destroy(AnimationObject);
		}

	}



	//----------------------- 보스 레이드 시스템 -------------------------- //

	#region MoBossSystem

	public void		InitMoMonsterAction(MoSaveData _Data)
	{
		cu_id = _Data.cu_id;
		unitType = _Data.unitType;
		// The controller's height and radius are cached here so that InitcharController can
		// restore them after the sky move and burrow set them to zero.
		char_height = charController.height;
		char_radius = charController.radius;

		// 몬스터에 그림자 오브젝트 참조 작업
		if (CurrentTransform.FindChild("Shadow") != null)
		{
			// FindChild is called a second time to take the gameObject; a monster without a Shadow
			// child leaves MoBossShadowObj unset.
			MoBossShadowObj = CurrentTransform.FindChild("Shadow").gameObject;
		}
        
		// 보스레이드 몬스터일 때의 특수 하게 사용할 수 있는 것에 대한 초기화

            CreateMoBossMoveEffect(2001);
				// Both move effects are created up front and hidden: 2001 is paired with
				// Sahakan_Burrow and 2009 with Sahakan_DashBurrow. Later moves can then switch
				// them on instead of creating new ones.
				SetActiveMoBossMoveEffect(MoSpeicalEffectNoType.Sahakan_Burrow, false);

            CreateMoBossMoveEffect(2009);
				SetActiveMoBossMoveEffect(MoSpeicalEffectNoType.Sahakan_DashBurrow, false);
	}

	/// <summary>
	/// Restores the collider size cached by InitMoMonsterAction; it is called when the boss lands
	/// or unburrows.
	/// </summary>
	void	InitcharController()
	{
		charController.height = char_height;
		charController.radius = char_radius;
	}

	void	UpdateMOSystem()
	{
		// 보스가 출력해야 하는 Motion Effect
		UpdateBossRaidMotionEffect(CurrentAnimationData);

		// 보스의 사운드 출력
		updateMotionSound(CurrentAnimationData);

		// 보스가 이동 준비 액션을 하고 있는지에 대한 체크
		UpdateMovingActivatingState();

		// 보스레이드 몬스터 전용. 현재 행동 상태 걱정.
		UpdateBossRaid_ActionState();

		// 보스레이드 몬스터 전용. Skill Casting 시 Progress 값 조정해주어야 함.
		UpdateSkillCastingGauge();

		// 보스 HP Gauge 출력
		UpdateMoBossHPGauge();

		// Facing is updated every frame, so the end point stored by the latest Receive call is
		// also the direction the boss turns toward.
		UpdateBossLookAt();

		UpdateBurrowMove();
	}

	/// <summary>
	/// Eases the facing toward BossMovingEndPostion each frame, at a rate scaled by Time.deltaTime.
	/// </summary>
	void	UpdateBossLookAt()
	{
		float turnSpeed = 5f;

		Quaternion rot = Quaternion.LookRotation(BossMovingEndPostion - CurrentTransform.position);
		// The threshold is tested on the y component of the target quaternion, and above 0.75 the
		// turn rate doubles from 5 to 10.
		if (rot.y > 0.75f)
		{
			turnSpeed = 10f;
		}
		
		// Only the y and w components of the slerped rotation are kept and x and z are zeroed, so
		// the boss turns about the vertical axis and does not tilt.
		CurrentTransform.rotation = new Quaternion(0f, Quaternion.Slerp(CurrentTransform.rotation, rot, Time.deltaTime * turnSpeed).y, 0f, Quaternion.Slerp(CurrentTransform.rotation, rot, Time.deltaTime * turnSpeed).w);
	}

    /// <summary>
    /// Handles a move order, where the style chooses one of three cases: a ground walk, an
    /// underground walk with the burrow effect, or an underground charge that only records the
    /// speed and shows the dash effect.
    /// </summary>
    public void ReceiveMoveBossRaid(Vector3 _curPos, Vector3 _destPos, float _speedScalar, BossMoveStyle _moveStyle)
    {
        ResetBossRaidSkillInfo();

        BossMovingStartPosition = _curPos;
        BossMovingEndPostion = _destPos;
        BossMoveStyle = _moveStyle;

        if (BossMoveStyle == BossMoveStyle.GROUND)
        {

            // The agent runs at 1.5 times the speed scalar, so a scalar of 4 gives a speed of 6.
            pNavMesh.speed = _speedScalar * 1.5f;

            //아직 땅속에서부터 출발이 구성되지 않았기 때문에 땅 위에서 구현 한다.
            SetHideBossAnimation(true);
            // Ground movement passes true to both hide calls and removes the burrow effects, which
            // is the reverse of what the underground branches do.
            SetHideBossShadow(true);
            DeleteOrHideAllMoBossMoveEffect();

            // 돌진 공격을 제외한 일반적인 움직임에 대해서 구현
            SetAnimation(WALK_DATA, ActionState.WALK);
            pNavMesh.SetDestination(_destPos);
        }

        else if (BossMoveStyle == BossMoveStyle.UNDERGROUND)
        {
            pNavMesh.speed = _speedScalar * 1.5f;

            // 땅속에서 일반적인 움직임에 대해서 구현

            SetHideBossAnimation(false);
            SetHideBossShadow(false);
            // Effect 2001 is created only when it is missing; otherwise the existing one is shown
            // again, so repeated moves do not stack copies.
            if (FindMoBossMoveEffect(2001) == null)
            {
                CreateMoBossMoveEffect(2001);
            }
            else
            {
                SetActiveMoBossMoveEffect(MoSpeicalEffectNoType.Sahakan_Burrow, true);
            }

            SetAnimation(WALK_DATA, ActionState.WALK);
            pNavMesh.SetDestination(_destPos);
        }
        else if (BossMoveStyle == BossMoveStyle.UNDERGROUND_CHARGE)
        {
            // The charge keeps the raw speed scalar with no 1.5 factor, and sets no nav
            // destination or animation here.
            fBossMoveSpeed = _speedScalar;

            SetHideBossAnimation(false);
            SetHideBossShadow(false);
            if (FindMoBossMoveEffect(2009) == null)
            {
                CreateMoBossMoveEffect(2009);
            }
            else
            {
                SetActiveMoBossMoveEffect(MoSpeicalEffectNoType.Sahakan_DashBurrow, true);
            }
        }
    }

    public void ReceiveStopBossRaid(Vector3 curPos, Vector3 dirPos)
    {
        ResetBossRaidSkillInfo();

        // The second vector is stored as the end point, which UpdateBossLookAt also uses as the
        // facing target.
        BossMovingStartPosition = curPos;
        BossMovingEndPostion = dirPos;

        initNavMesh();

        CurrentTransform.position = curPos;
        float distance = Vector3.Distance(CurrentTransform.position, curPos);

        if (distance > 1f)
        {
            // 어디선가 위치 벗어남 : 이동한다.
            SetAnimation(WALK_DATA, ActionState.WALK);
        }
        else
        {
            // 몬스터가 Server에서 온 위치에 도착 했으니 IDLE 시킨다.
            SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
            DeleteOrHideAllMoBossMoveEffect();
        }
    }

    public void ReceiveDealtDamage(HitSkillEffects.DealtDamage _Damage)
    {
        // HP is taken from the curHP sent with the hit, rather than being reduced locally by the
        // damage value.
        MonsterHP = _Damage.curHP;

        bool bisCritical = false;

        // An addType of 0 is a normal hit and 1 is a critical; any other value shows no hit popup
        // but still reaches the billboard below.
        if (_Damage.addType == 0)
        {
            bisCritical = false;



            // 이펙트에 등록된 Normal Damage 이펙트 보여주기
            if (NormalDamageObject != null)
            {
                // The popup is placed at half the monster's height above its pivot.
                Vector3 strTextPos = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + (MonsterHeight / 2.0f), CurrentTransform.position.z);

                NormalDamageObject.transform.position = strTextPos;
                NormalDamageObject.transform.rotation = Quaternion.identity;
                NormalDamageObject.SetActive(true);
                // The reused popup object is reactivated and handed to CorutineDamageObject with
                // 0.3 seconds, against 2.0 seconds for the critical popup.
                StartCoroutine(CorutineDamageObject(NormalDamageObject, 0.3f));
            }
            else
            {
                Debug.LogError("------ Normal Damage Object NULL ERROR ----------");
            }

        }
        else if (_Damage.addType == 1)
        {
            bisCritical = true;

            // The critical popup and the critical text both require the battle manager's
            // CriticalDamageResource; without it, only a log line is written.
            if (pBattleManager.CriticalDamageResource != null)
            {

                // 이펙트에 등록된 Critical Damage 이펙트 보여주기
                if (CriticalDamageObject != null)
                {
                    Vector3 strTextPos = new Vector3(CurrentTransform.position.x, CurrentTransform.position.y + (MonsterHeight / 2.0f), CurrentTransform.position.z);

                    CriticalDamageObject.transform.position = strTextPos;
                    CriticalDamageObject.transform.rotation = Quaternion.identity;
                    CriticalDamageObject.SetActive(true);
                    StartCoroutine(CorutineDamageObject(CriticalDamageObject, 2.0f));
                }
                else
                {
                    Debug.LogError("------ Normal Damage Object NULL ERROR ----------");
                }

                // The floating critical text is spawned only when BoolEffectTextList reports true
                // for the resource name.
                bool bExist = pBattleManager.BoolEffectTextList(pBattleManager.CriticalTextResource.name);
                if (bExist)
                {
                    Vector3 scale = pBattleManager.CriticalTextResource.transform.localScale;
                    

                    // NGUITools.AddChild parents the copy under UI_BillboardObject and resets its
                    // local transform, so the scale read beforehand is put back afterwards.
                    GameObject buffTextObj = NGUITools.AddChild(UI_BillboardObject, pBattleManager.CriticalTextResource);
                    buffTextObj.layer = LayerMask.NameToLayer("SubCamera_Layer");

                    buffTextObj.transform.rotation = pBattleManager.CriticalTextResource.transform.rotation;

                    buffTextObj.transform.localRotation = Quaternion.identity;
                    buffTextObj.transform.localScale = scale;

                    buffTextObj.transform.position = CurrentTransform.position;
                    // The height is MonsterHeight times the x scale plus a random 0.1 to 0.15, so
                    // texts from quick successive crits do not sit exactly on top of each other.
                    buffTextObj.transform.position += Vector3.up * ((MonsterHeight * CurrentTransform.localScale.x) + (UnityEngine.Random.Range(0.1f, 0.15f)));


                    // 3D 표시 텍스트 ( 치명타 ) 만들기

                    UILabel normalDamageText = buffTextObj.GetComponent<UILabel>();

                    // The depth resets to 30 after a gap of more than 1.5 seconds and otherwise
                    // counts up. Three crits inside that window therefore draw at 30, 31 and 32,
                    // with the newest on top. The 1.5 second window matches the lifetime given to
                    // Destroy.
                    if ((Time.time - TextStartTime) > 1.5f)
                    {
                        TextDepth = 30;
                    }
                    else
                    {
                        TextDepth++;
                    }

                    normalDamageText.depth = TextDepth;
                    TextStartTime = Time.time;

                    Destroy(buffTextObj, 1.5f);
                    pBattleManager.SetEffectTextList(buffTextObj);
                }
            }
            else
            {
                Debug.Log("Critical Effect resource null!!");
            }

        }

        //무시방어
        if ((_Damage.dmgFlag & 1) == 1)
        {
            // Bit 0 of dmgFlag marks an ignore-defense hit and adds its text; no other bits are
            // checked here.
            CreateEffectText("Re_Effect/re_condition/new_text/Ignore DEF_text");      
        }

        // Billboard 출력
        SetDamageCount_Billboard(_Damage.damage, bisCritical, false);

    }

	/// <summary>
	/// Healing is ignored once the monster is dead; otherwise CoroutineHealling spreads the HP rise
	/// over time.
	/// </summary>
	public void ReceiveHealing(HitSkillEffects.Healing _Heal)
	{
		// 몬스터가 죽어 있는 상태에서는 몬스터 HP 적용시키지 않기
		if (IsMonsterDeath) return;

		// Coroutine 형식으로 바꾸기
		StartCoroutine(CoroutineHealling(_Heal));
	}

	/// <summary>
	/// Adds the heal in steps of one percent of the heal amount every 0.01 seconds, with a step of
	/// 100 when that percent rounds to zero. With a heal of 5000 each step is 50, and the hundredth
	/// step lands exactly on the total. The loop also ends once the running total reaches the
	/// packet's curHP.
	/// </summary>
	private IEnumerator CoroutineHealling(HitSkillEffects.Healing _heal)
	{
		int increaseHp = 0;
		int healpoint = 0;
		while (increaseHp < _heal.curHP)
		{
			yield return new WaitForSeconds(0.01f);

			// 천천히 올라가는 체력
			healpoint = (int)(_heal.heal * 0.01f);
			if (healpoint <= 0)
			{
				healpoint = 100;
			}

			increaseHp += healpoint;

			if (increaseHp >= _heal.heal)
			{
				// The overshoot past heal is taken off the final step, so MonsterHP gains exactly
				// heal in total; with a heal of 30, the single step of 100 is trimmed to 30.
				MonsterHP += (healpoint - (increaseHp - _heal.heal));
				break;
			}
			else
			{
				MonsterHP += healpoint;
			}
		}
	}


    /// <summary>
    /// Skill numbers are 1-based, so skill n uses BOSS_RAID_SKILL_LIST[n - 1]; zero or negative
    /// numbers are dropped before any state is reset.
    /// </summary>
    public void ReceiveSkillActivatingBossRaid(int _SkillNumber, Vector3 _CurPos, Vector3 _DirPos)
    {
        if (_SkillNumber <= 0)
        {
            return;
        }
        ResetBossRaidSkillInfo();

        // 보스 스킬 번호 저장
        CurrentBossSkill = _SkillNumber;

        // 몬스터 시작 위치
        BossMovingStartPosition = _CurPos;
        BossMovingEndPostion = _DirPos;

        // 몬스터의 위치 보정 작업
        CurrentTransform.transform.position = _CurPos;
        // Warp keeps the nav agent's position in step with the snapped transform.
        pNavMesh.Warp(_CurPos);

        // 몬스터가 사용하는 스킬에 따른 Action Data 가져오기
        SetAnimation(BOSS_RAID_SKILL_LIST[CurrentBossSkill - 1].BOSS_RAID_SKILL_DATA[2], ActionState.BOSS_RAID_SKILL_ACTIVATING);
    }

    /// <summary>
    /// In this file, entry 0 of BOSS_RAID_SKILL_DATA is played for casting, entry 1 for the cast
    /// loop and entry 2 for activation.
    /// </summary>
    public void ReceiveSkillCastingBossRaid(int _SkillNumber, int _Duration, Vector3 _CurPos, Vector3 _DirPos)
    {

        // 보호막이 있을 경우 보스 스킬 진행 불가
        if (pBattleManager != null && pBattleManager.bShieldOn)
        {
            // While the shield is up, skill 9 is the only cast that still goes through.
            if (_SkillNumber != 9)
            {
                return;
            }
        }

        if (_SkillNumber <= 0)
        {
            return;
        }
        ResetBossRaidSkillInfo();

        // 몬스터가 사용하는 스킬 번호
        CurrentBossSkill = _SkillNumber;

        // 몬스터 보스 레이드 스킬 종료 시간
        BossSkillEndTime = _Duration * 0.001f;
        // The duration arrives in milliseconds, so 2500 gives an end time of 2.5 seconds; the
        // start time restarts at zero and is advanced by the casting updates.
        BossSkillStartTime = 0f;

        // 몬스터 시작 위치
        BossMovingStartPosition = _CurPos;
        BossMovingEndPostion = _DirPos;

        // 몬스터의 위치 보정 작업
        CurrentTransform.transform.position = _CurPos;
        pNavMesh.Warp(_CurPos);

        // 몬스터의 스킬 캐스팅 이름 표시
        pBattleManager.GetBossCastingLabel().text = TableManagerCS.instance.BossRaidTacticsTable.SkillList.Find(
            row => row.bossidx == Datas.idx && row.skillno == CurrentBossSkill).name;

        // 스킬 캐스팅 Progress bar 출력
        SetSkillCastingGauge(true);

        // 몬스터가 사용하는 스킬에 따른 Action Data 가져오기
        SetAnimation(BOSS_RAID_SKILL_LIST[CurrentBossSkill - 1].BOSS_RAID_SKILL_DATA[0], ActionState.BOSS_RAID_SKILL_CASTING);

    }

    /// <summary>
    /// Used for a moving skill: besides the usual skill timing, it sets BossSkillActivatingStart
    /// with its own end time equal to the duration and a 0.5 second delay, and sets the agent
    /// radius to zero.
    /// </summary>
    public void ReceiveMovingSkillActivatingBossRaid(int _SkillNumber, int _Duration, Vector3 _CurPos, Vector3 _DestPos)
    {
        if (_SkillNumber <= 0)
        {
            return;
        }
        ResetBossRaidSkillInfo();

        // 몬스터가 사용하는 스킬 번호
        CurrentBossSkill = _SkillNumber;

        // 몬스터 보스 레이드 스킬 종료 시간
        BossSkillEndTime = _Duration * 0.001f;
        BossSkillStartTime = 0f;

        // 보스레이드 스킬 지연 시간
        BossSkillDelayTime = 0.5f;

        // 몬스터 시작 위치
        BossMovingStartPosition = _CurPos;
        BossMovingEndPostion = _DestPos;

        // 보스레이드 스킬 액티베이터 사용
        BossSkillActivatingStart = true;
        
        // 돌진 스킬은 Server에서 계산되는 시간으로 처리
        BossSkillActivatingEndTime = _Duration * 0.001f;
        BossSkillActivatingStartTime = 0f;

        // 몬스터의 위치 보정 작업
        CurrentTransform.transform.position = _CurPos;
        pNavMesh.Warp(_CurPos);
        // The radius is also set to zero by the sky move and by burrow, and landing and unburrow
        // call initNavMesh again.
        pNavMesh.radius = 0.0f;

        // 몬스터가 사용하는 스킬에 따른 Action Data 가져오기
        SetAnimation(BOSS_RAID_SKILL_LIST[CurrentBossSkill - 1].BOSS_RAID_SKILL_DATA[2], ActionState.BOSS_RAID_SKILL_MOVING_ACTIVATING);
    }

    /// <summary>
    /// Takes the boss off the field: the collider size and agent radius drop to zero,
    /// bBossRaidInvisible is set, and the seventh skill entry (index 6) plays whatever _SkillNumber
    /// is.
    /// </summary>
    public void ReceiveMoveToSkyBossRaid(int _SkillNumber, int _Duration, Vector3 _CurPos)
    {
        if (_SkillNumber <= 0)
        {
            return;
        }
        ResetBossRaidSkillInfo();

        // 몬스터가 사용하는 스킬 번호
        CurrentBossSkill = _SkillNumber;

        // 몬스터 보스 레이드 스킬 종료 시간
        BossSkillEndTime = _Duration * 0.001f;
        BossSkillStartTime = 0f;

        // 몬스터 시작 위치
        BossMovingStartPosition = _CurPos;

        // 몬스터의 위치 보정 작업
        CurrentTransform.transform.position = _CurPos;
        pNavMesh.Warp(_CurPos);
        pNavMesh.radius = 0.0f;

        // 몬스터의 부피 감소
        this.charController.height = 0.0f;
        this.charController.radius = 0.0f;

        // 몬스터의 모습 감추라는 명령
        bBossRaidInvisible = true;

        // 몬스터가 사용하는 스킬에 따른 Action Data 가져오기
        SetAnimation(BOSS_RAID_SKILL_LIST[6].BOSS_RAID_SKILL_DATA[0], ActionState.BOSS_RAID_MOVE_TO_SKY);
    }

    // 몬스터 배틀 매니저 리스트에 삽입
    public void ReceiveMoveToLandingBossRaid(int _SkillNumber, int _Duration, Vector3 _CurPos, Vector3 _DestPos)
    {
        if (_SkillNumber <= 0)
        {
            return;
        }

        // 몬스터의 근접 여부 판단 작업
        if (!ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
        {
            // The Contains check keeps the boss from being listed twice when it comes back.
            ManagerCS.instance.EnemyList.Add(pBattleManager.MoBossObject);
        }

        // The collider size and nav agent are restored before the skill state is reset and the
        // boss is warped.
        InitcharController();
        initNavMesh();
        ResetBossRaidSkillInfo();

        // 몬스터가 사용하는 스킬 번호
        CurrentBossSkill = _SkillNumber;

        // 몬스터 보스 레이드 스킬 종료 시간
        BossSkillEndTime = _Duration * 0.001f;
        BossSkillStartTime = 0f;

        // 몬스터 시작 위치
        BossMovingStartPosition = _CurPos;
        BossMovingEndPostion = _DestPos;

        // 몬스터의 위치 보정 작업
        CurrentTransform.position = _CurPos;
        pNavMesh.Warp(_CurPos);

        // Landing turns the Shadow child back on directly, rather than through SetHideBossShadow.
        pBattleManager.MoBossObject.transform.FindChild("Shadow").gameObject.SetActive(true);

        // 몬스터가 사용하는 스킬에 따른 Action Data 가져오기
        SetAnimation(BOSS_RAID_SKILL_LIST[6].BOSS_RAID_SKILL_DATA[2], ActionState.BOSS_RAID_MOVE_TO_LANDING);
    }
    /// <summary>
    /// A second death call returns at once. Otherwise it clears trouble, buff and heal data,
    /// shrinks the agent radius and sets HP to zero. It then moves the object to a non-colliding
    /// layer, hides the HP gauge, resets the nav mesh and plays the death animation.
    /// </summary>
    public void ReceiveSetDeath()
    {
        if (IsMonsterDeath)
            return;

        IsMonsterDeath = true;

        ResetTroubleData();
        ResetBuffData();
        ResetHealData();

        // 몬스터 제거시 Navigation 길찾기 & 함께 캐릭터 Collider 제거
        pNavMesh.radius = 0.001f;
        MonsterHP = 0;

        // 몬스터 Layer 설정 ( 충돌 방지 Layer )
        this.gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");

        // 몬스터 Monster HP Gauge 제거
        if (HP_Gauge != null)
        {
            HP_Gauge.gameObject.SetActive(false);
        }

        resetNavMesh();

        // 몬스터 사망 처리
        SetAnimation(DIE_DATA, ActionState.DIE);
    }

    /// <summary>
    /// Handles a cast interruption: it places the interrupt marker along the casting bar, hides the
    /// gauge, ends the loop animation and returns the boss to battle idle.
    /// </summary>
    public void ReceiveInterrupted()
    {
        GameObject effectInterrupt = pBattleManager.GetBossCastingBar().transform.FindChild("interrupt").gameObject;

        // The bar value, from 0 to 1, is mapped to an x offset from -10 to 10, so a bar at 0.75
        // puts the marker at 5.
        float xpos = (pBattleManager.GetBossCastingBar().value - 0.5f) * 20f;
        effectInterrupt.transform.localPosition = new Vector3(xpos, 0f, 0f);

        // 스킬 캐스팅시 Gauge UI Progress 제거
        SetSkillCastingGauge(false);

        // 몬스터 스킬시전 Loop Animation 을 종료시키기 위한 플래그 변화
        StopBossRaidCurrentCastingLoop();

        // Interrupt 상태에 Animation 셋팅
        SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
        BossCastingLoopAnimation = null;

        // Turning the marker off and on again restarts it, even when it is still active from an
        // earlier interrupt.
        effectInterrupt.SetActive(false);
        effectInterrupt.SetActive(true);
    }

    /// <summary>
    /// Uses the same preparation as the sky move, but the animation comes from this skill's own
    /// entry, and no end position is stored.
    /// </summary>
    public void ReceiveBurrow(int _SkillNumber, int _Duration, Vector3 _CurPos, Vector3 _DestPos)
    {
        if (_SkillNumber <= 0)
        {
            return;
        }
        ResetBossRaidSkillInfo();

        // 몬스터가 사용하는 스킬 번호
        CurrentBossSkill = _SkillNumber;

        // 몬스터 보스 레이드 스킬 종료 시간
        BossSkillEndTime = _Duration * 0.001f;
        BossSkillStartTime = 0f;

        // 몬스터 시작 위치
        BossMovingStartPosition = _CurPos;

        // 몬스터의 위치 보정 작업
        CurrentTransform.transform.position = _CurPos;
        pNavMesh.Warp(_CurPos);
        pNavMesh.radius = 0.0f;

        // 몬스터의 부피 감소
        this.charController.height = 0.0f;
        this.charController.radius = 0.0f;

        bBossRaidInvisible = true;

        // 몬스터가 사용하는 스킬에 따른 Action Data 가져오기
        SetAnimation(BOSS_RAID_SKILL_LIST[CurrentBossSkill - 1].BOSS_RAID_SKILL_DATA[0], ActionState.BOSS_RAID_BURROW);
    }

    /// <summary>
    /// Mirrors the end of a burrow: it re-registers the boss as an enemy and restores the collider
    /// and agent. It then sets BossMoveStyle back to GROUND and hides the burrow effects before
    /// playing the skill's activation entry.
    /// </summary>
    public void ReceiveUnBurrow(int _SkillNumber, int _Duration, Vector3 _CurPos, Vector3 _DestPos)
    {
        if (_SkillNumber <= 0)
        {
            return;
        }

        // 몬스터의 근접 여부 판단 작업
        if (!ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
        {
            ManagerCS.instance.EnemyList.Add(pBattleManager.MoBossObject);
        }

        InitcharController();
        initNavMesh();
        ResetBossRaidSkillInfo();

        // 몬스터가 사용하는 스킬 번호
        CurrentBossSkill = _SkillNumber;

        // 몬스터 보스 레이드 스킬 종료 시간
        BossSkillEndTime = _Duration * 0.001f;
        BossSkillStartTime = 0f;

        // 몬스터 시작 위치
        BossMovingStartPosition = _CurPos;
        BossMovingEndPostion = _DestPos;

        // 몬스터의 위치 보정 작업
        CurrentTransform.transform.position = _CurPos;
        pNavMesh.Warp(_CurPos);

        // 몬스터 그림자 나타나는 구문
        SetHideBossAnimation(true);
        SetHideBossShadow(true);
        BossMoveStyle = BossMoveStyle.GROUND;
        DeleteOrHideAllMoBossMoveEffect();

        // 몬스터가 사용하는 스킬에 따른 Action Data 가져오기
        SetAnimation(BOSS_RAID_SKILL_LIST[CurrentBossSkill - 1].BOSS_RAID_SKILL_DATA[2], ActionState.BOSS_RAID_UNBURROW);
    }

    /// <summary>
    /// Copies the buff packet into a GetBuffData, attaches its effect objects and keeps it in
    /// GetBuffList until it is removed.
    /// </summary>
    public void ReceiveBuff(HitSkillEffects.HaveBuff data)
    {
        // 버프를 받을 때 몬스터가 죽어 있는 상태에서는 몬스터 HP 적용시키지 않기
        if (IsMonsterDeath) return;

        GetBuffData newData = new GetBuffData();
        newData.seqid = data.seqid;
        newData.sType = data.sType;
        newData.ablist = data.ablist;
        newData.duration = data.duration;

        // 보스전 보스 몬스터가 특정 공격에 대한 보호막 이펙트 구역 추가
        newData.effObj = InitBuffTroubleObjects((BUFF_TYPE)data.sType, false);

        GetBuffList.Add(newData);

        // 강체 구역 현혹 부분
        switch ((BUFF_TYPE)newData.sType)
        {
            // The fringe buff has no timer and stays until ReceiveRemoveBuff deletes it.
            case BUFF_TYPE.BOSSRAID_FRINGE_TYPE:
                activeBossRaidFringeMode();
                break;

            default:
                // Other buffs remove themselves after their duration plus half a second.
                StartCoroutine(AutoRemoveEffect(newData));
                break;
        }
    }


    public void ReceiveRemoveBuff(HitSkillEffects.RemoveBuff data)
    {
        // 버프를 받을 때 몬스터가 죽어 있는 상태에서는 몬스터 HP 적용시키지 않기
        if (IsMonsterDeath) return;

        // Buffs are matched by seqid, and an unknown seqid is ignored.
        GetBuffData deleteData = GetBuffList.Find(row => row.seqid == data.seqid);

        if (deleteData == null)
        {
            return;
        }

        deleteBuffList(deleteData);
    }

    IEnumerator AutoRemoveEffect(GetBuffData data)
    {
        // The duration is in milliseconds, so a duration of 3000 waits 3.5 seconds.
        yield return new WaitForSeconds((data.duration / 1000f) +0.5f);
        deleteBuffList(data);
    }
    
    /// <summary>
    /// Called by both the server removal and the timer, so the membership check makes the second
    /// call for the same buff do nothing.
    /// </summary>
    void deleteBuffList(GetBuffData data)
    {
        if (GetBuffList.Find(row => row == data) != null)
        {
            if (data.effObj != null)
            {
                // Effect objects are destroyed back to front, and the list itself is left as it
                // is.
                for (int i = data.effObj.BuffEffectList.Count - 1; i >= 0; i--)
                {
                    Destroy(data.effObj.BuffEffectList[i]);
                }
            }
            GetBuffList.Remove(data);
            // 보스 빙의 제어 부분
            bool IsTrue = false;
            // After the removal, any remaining buff with sType 30000 keeps fringe mode on. Only
            // when none is left is fringe mode turned off and ObjectColor restored.
            for (int i = 0; i < GetBuffList.Count; i++)
            {
                if (GetBuffList[i].sType == 30000)
                {
                    IsTrue = true;
                }
            }

            if (IsTrue == false)
            {
                deactiveBossRaidFringeMode();
                setObjectColor(ObjectColor);
            }
        }
    }


	// 몬스터의 보스레이드 액션 제어 함수
	public void	UpdateBossRaid_ActionState()
	{

		// 몬스터가 "보스 레이드" 스킬 Cast Loop 상태가 아니면
		if (CurrentActionState != ActionState.BOSS_RAID_SKILL_CASTING_LOOP &&
			CurrentActionState != ActionState.BOSS_RAID_SKILL_CASTING)
		{
            // Casting Gauge 가 보이는 상태라면... 다른 Action 으로 오는 Case는 Loop 상태시킬 수 없다.
			StopBossRaidCurrentCastingLoop();
			// Outside the two casting states, the loop animation is cleared and the gauge hidden
			// every frame, so any move away from casting drops the cast UI.
			BossCastingLoopAnimation = null;
			
			// 스킬 캐스팅시 Gauge UI Progress 제거
			SetSkillCastingGauge(false);
		}

		// Only the states listed here get per-frame handling; BATTLE_IDLE, DIE and other states
		// wait for the next Receive call.
		switch (CurrentActionState)
		{

		case ActionState.WALK:
			UpdateBossRaidAction_Walk();
			break;
		case ActionState.BOSS_RAID_SKILL_ACTIVATING:
			UpdateBossRaidAction_BossRaidSkillActivating();
			break;
		case ActionState.BOSS_RAID_SKILL_CASTING:
			UpdateBossRaidAction_BossRaidSkillCasting();
			break;
		case ActionState.BOSS_RAID_SKILL_CASTING_LOOP:
			UpdateBossRaidAction_BossRaidSkillCastingLoop();
			break;
		case ActionState.BOSS_RAID_SKILL_MOVING_ACTIVATING:
			UpdateBossRaidAction_BossRaidSkillMovingActivating();
			break;
		case ActionState.BOSS_RAID_MOVE_TO_SKY:
			UpdateBossRaidAction_BossRaidMoveToSky();
			break;
		case ActionState.BOSS_RAID_MOVE_TO_LANDING:
			UpdateBossRaidAction_BossRaidMoveToLanding();
			break;
		case ActionState.BOSS_RAID_BURROW:
			UpdateBossRaidAction_BossRaidBurrow();
			break;
		case ActionState.BOSS_RAID_UNBURROW:
			UpdateBossRaidAction_BossRaidUnBurrow();
			break;
		}
	}

	void	UpdateBossRaidAction_Walk()
	{
		float distance = Vector3.Distance(CurrentTransform.position, this.BossMovingEndPostion);
		// The boss has arrived once it is closer to the end point than the agent's radius.
		if (distance < pNavMesh.radius)
		{
			// 몬스터가 Server에서 온 위치에 도착 했으니 IDLE 시킨다.
			if( pNavMesh.enabled ) pNavMesh.ResetPath();
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
		else if (AnimationObject.animation.isPlaying == false)
		{
			// If the walk clip stops before arrival it is started again, which keeps the walk
			// looping.
			SetAnimation(WALK_DATA, ActionState.WALK);
		}
	}

	void	UpdateBossRaidAction_BossRaidSkillActivating()
	{
		// When the activation clip ends, the path is cleared and the boss returns to battle idle.
		if( AnimationObject.animation.isPlaying == false )
		{
			if( pNavMesh.enabled ) pNavMesh.ResetPath();
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
	}

	void	UpdateBossRaidAction_BossRaidSkillCasting()
	{
		// Cast time starts counting during the cast clip and keeps counting in the loop state, so
		// the whole duration spans both.
		BossSkillStartTime += Time.deltaTime;

        if (AnimationObject.animation.isPlaying == false)
		{
			// When the cast clip ends, entry 1 loops and is remembered in BossCastingLoopAnimation
			// so the loop can be stopped later.
			SetAnimation(BOSS_RAID_SKILL_LIST[CurrentBossSkill-1].BOSS_RAID_SKILL_DATA[1], ActionState.BOSS_RAID_SKILL_CASTING_LOOP);
			BossCastingLoopAnimation = BOSS_RAID_SKILL_LIST[CurrentBossSkill-1].BOSS_RAID_SKILL_DATA[1];
		}
	}

	void	UpdateBossRaidAction_BossRaidSkillCastingLoop()
	{
		// The loop ends once the accumulated time passes BossSkillEndTime, so with a 3000 ms
		// duration the boss goes idle about 3 seconds after the cast starts.
		if (BossSkillStartTime <= BossSkillEndTime)
		{
			BossSkillStartTime += Time.deltaTime;
		}
		else
		{
			if (pNavMesh.enabled) pNavMesh.ResetPath();
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
	}
	#endregion
}
