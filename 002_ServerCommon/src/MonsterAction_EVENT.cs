/*
 * Resolves one incoming hit on a monster, from the checks that can void it through damage,
 * on-screen feedback, status effects and the hit reaction. In the MODUNGEON game type the damage
 * is only computed, written into the attack's MoTryDealtDamage and sent through
 * OrderTryDealtDamage, with MonsterHP left untouched here. In every other game type the damage is
 * built from bonus damage, armor-ignore and critical rolls, stone and dodge checks, then
 * modifiers, and taken off MonsterHP. The jewel helpers read the monster's trouble flags and
 * TroubleDataList. AddDamage applies the extra damage lines with the same guild-tower HP rule as
 * the main hit.
 */
using UnityEngine;
using System;

using ServerCommon.RoomContents.BossRaid;


public partial class MonsterAction : MonoBehaviour 
{
	/// <summary>
	/// Called per hit with the attack's animation data, the attacker's transform and combat data,
	/// and the attacker's creature type. Every path that reaches the damage display sets
	/// _IsFirstHit to true; this method never sets it back to false.
	/// </summary>
	public void setHit( AttackData _AD, Transform _AttackTransform, CombatData _AttackCombatData,
					    CREATURE_TYPE _ObjectType,  ref bool _IsFirstHit)
	{
		// True means the monster takes damage and status effects but skips the hit animation and
		// knockback at the end. The current action state sets it below.
		bool bChangeAction = false;
		if( AnimationObject == null )
			return;
		
		if( !IsActionStart )
			return;
		if( (int)MonsterHP <= 0 )
			return;

		// An AWAKEN_FATAL_BLOW attack skips only the invincibility and eye-catching checks;
		// hidden, invincible-action, game-end and game-ready states still void it.
		if( _AttackCombatData.CollisionAfterSpecialSkillType != COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW )
		{
			if( IsInvensible == true )
				return;
			if( bEyeCatchingActive == true )
				return;
		}

		if( IsHide == true )
			return;

		if (IsActionInvensibleType(CurrentAnimationData) == true)
			return;

		//내가 공격을 안했는데 맞았다고 뜨는 버그떄문에 추가
		if (pBattleManager.IsGameEndState())
			return;

		if( IsGameReady == true )
			return;

		int NomalDamage = 0;
		int iAtkPlus = 0;

		// Null when the attacker has no LeaderAction, such as a pet or supporter, so each later
		// use checks for null first.
		LeaderAction OtherLeaderAction = _AttackTransform.GetComponent<LeaderAction>();

		// In this game type the hit only produces a damage value for OrderTryDealtDamage and
		// returns; HP, critical, dodge and status effects are not handled here.
		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			if( bBossRaidInvisible == true ) 
				return;

			NomalDamage = 0;
			iAtkPlus = 0;
			iAtkPlus += _AttackCombatData.addSupportDmg;

			// Basic attack: the pet multi-damage buff can roll a bonus, and the result gets a ±5%
			// spread. Example: atkPW 200 plus iAtkPlus 20 gives 220, times 0.95 to 1.05, so 209 to
			// 231.
			if( _AttackCombatData.MoTryDealtDamage.actType == (int)ACT_TYPEEnum.ATTACK1 )
			{
				for( int i = 0; i < _AttackCombatData.PetBuffSkillData.Count; ++i )	
				{
					if( _AttackCombatData.PetBuffSkillData[i].BuffIndex == BUFF_TYPE.MULTI_DAMAGE_TYPE && 
						_ObjectType == CREATURE_TYPE.HERO_TYPE )
					{
						// Each MULTI_DAMAGE_TYPE entry rolls on its own for a hero attacker.
						// Chance 30 passes on rolls 0 to 29; power 50 with atkPW 200 adds 100.
						if( UnityEngine.Random.Range( 0, 100 ) < _AttackCombatData.PetBuffSkillData[i].BuffSkillChance )
							iAtkPlus += (int)( _AttackCombatData.atkPW * _AttackCombatData.PetBuffSkillData[i].BuffSkillPower * 0.01f );
					}
				}

				NomalDamage = (int)( (_AttackCombatData.atkPW + iAtkPlus) * UnityEngine.Random.Range( 0.95f, 1.05f ) );
				if( NomalDamage < 0 )
					NomalDamage = 0;

				// Scales by the revision percent for combo step 1, 2 or 3. RevisionAtk2 of 120
				// turns 230 into 276. Any other AttackNum leaves the damage as it is.
				switch( _AttackCombatData.AttackNum )
				{
				case 1:
					NomalDamage = (int)(NomalDamage * ( _AttackCombatData.RevisionAtk1 * 0.01f ));
					break;
				case 2:
					NomalDamage = (int)(NomalDamage * ( _AttackCombatData.RevisionAtk2 * 0.01f ));
					break;
				case 3:
					NomalDamage = (int)(NomalDamage * ( _AttackCombatData.RevisionAtk3 * 0.01f ));
					break;
				default:
					break;
				}

				// skillPower is set to zero on both branches, so only atkPW carries damage to
				// OrderTryDealtDamage.
				_AttackCombatData.MoTryDealtDamage.skillPower = 0;
			}
			else
			{
				// Skill attacks have no random spread here; PRIMARY1 scales by its percent and
				// adds skillpower, PRIMARY2 only scales, and any other kind keeps the raw value.
				NomalDamage = _AttackCombatData.atkPW + iAtkPlus;

				if( NomalDamage < 0 )
					NomalDamage = 0;

				if( _AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1 )
					NomalDamage = (int)( NomalDamage * ( _AttackCombatData.PrimarySkillData.SkillPowerPersent 	* 0.01f ) ) + _AttackCombatData.skillpower;
				else if( _AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2 )
					NomalDamage = (int)( NomalDamage * ( _AttackCombatData.PrimarySkillData2.SkillPowerPersent 	* 0.01f ) );

				_AttackCombatData.MoTryDealtDamage.skillPower = 0;
			}
			//마이너스 방어력일 경우 감소량 보정
			if( _AttackCombatData.MoTryDealtDamage.atkPW < 100 )
			{
				// The bracket comes from the atkPW already in MoTryDealtDamage, read before it is
				// overwritten below. Integer Random.Range excludes its upper bound, so this gives
				// 1 to 5, the next line -2 to 2, and the last 90% to 110% (150 becomes 135 to
				// 165).
				if( NomalDamage <= 3 )
					NomalDamage = UnityEngine.Random.Range( 1, 6 );
				else if( NomalDamage < 20 )
					NomalDamage += UnityEngine.Random.Range( -2, 3 );
				else
					NomalDamage = NomalDamage * UnityEngine.Random.Range( 90, 111 ) / 100;
			}
			else if( _AttackCombatData.MoTryDealtDamage.atkPW < 200 )
			{
				// Same pattern with a higher floor for the middle bracket: damage of 6 or less
				// becomes 2 to 10.
				if( NomalDamage <= 6 )
					NomalDamage = UnityEngine.Random.Range( 2, 11 );
				else if( NomalDamage < 20 )
					NomalDamage += UnityEngine.Random.Range( -2, 3 );
				else
					NomalDamage = NomalDamage * UnityEngine.Random.Range( 90, 111 ) / 100;
			}
			else
			{
				// Top bracket: damage of 10 or less becomes 5 to 15.
				if( NomalDamage <= 10 )
					NomalDamage = UnityEngine.Random.Range( 5, 16 );
				else if( NomalDamage < 20 )
					NomalDamage += UnityEngine.Random.Range( -2, 3 );
				else
					NomalDamage = NomalDamage * UnityEngine.Random.Range( 90, 111 ) / 100;
			}

			// Overwrites the value that picked the bracket above, so the computed damage is what
			// OrderTryDealtDamage receives.
			_AttackCombatData.MoTryDealtDamage.atkPW = NomalDamage;
			
			OrderTryDealtDamage(_AttackCombatData);
			
			// Looks up the attacker by giver_cu_id. Sound plays only for player leader, support or
			// pet units, and the color flash only when the attacker's accidx matches the local
			// account pid.
			MoSaveData attacker = pBattleManager.GetMoSaveDataList()
				.Find(row => row.cu_id == _AttackCombatData.MoTryDealtDamage.giver_cu_id);
			
			if( attacker != null )
			{
				if( attacker.unitType == UnitCategory.PC_Leader ||			
				    attacker.unitType == UnitCategory.PC_Support ||
				   	attacker.unitType == UnitCategory.PC_Pet )
				{
					SoundPlay.instance.Play( 113, SOUND_TYPE.MONSTER_HIT_TYPE );

					if( attacker.accidx == NetworkCS.UserAccount.pid )
						SetColorChange();
				}
			}
			else
			{
				Debug.LogError("Attacker null error cuid=" + _AttackCombatData.MoTryDealtDamage.giver_cu_id );
			}

			// Only Enemy_Object units show the HP gauge here. HpGaugeStartTime marks when it was
			// shown.
			if( unitType == UnitCategory.Enemy_Object && HP_Gauge != null )
			{
                HP_Gauge.gameObject.SetActive( true );
				HpGaugeStartTime = Time.time;	
			}


			return;
		}

		// Sets bChangeAction from the current state. Attacking battle monsters still react, while
		// devil, boss and unique monsters keep attacking and only take damage. States not listed
		// leave it false.
		switch( CurrentActionState )
		{
		case ActionState.ATTACK_1:	case ActionState.ATTACK_2:
		case ActionState.ATTACK_3:	case ActionState.ATTACK_4:
			if( (int)MonsterType == (int)MONSTER_TYPE.BATTLE_MONSTER_TYPE )
				bChangeAction = false;
			else if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
				 MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE ||
				 MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE )
				bChangeAction = true;
			break;
		// A monster in DOWN_L ignores the hit completely, with no damage.
		case ActionState.DOWN_L:		return;
		case ActionState.WALK:
			// A walking monster reacts when either skill slot is an attack skill; otherwise it
			// only takes damage.
			if( _AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE ||
				 _AttackCombatData.PrimarySkillData2.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE )
				bChangeAction = false;
			else
				bChangeAction = true;
			break;
		case ActionState.SKILL_01:		case ActionState.SKILL_02:
		case ActionState.SKILL_03:		case ActionState.SKILL_04:
			bChangeAction = true;
			break;
		}

		bool IsIgnoreArmor = false;
		bool IsCritical = false;
		NomalDamage = 0;
		iAtkPlus = 0;

		// 종족별 무기가 다른 경우에 대미지 상승 보너스
		switch( MonsterRace )
		{
		case ServerCommon.RaceType.human:		iAtkPlus += (int)( _AttackCombatData.addDmgToHumanHero 	* _AttackCombatData.atkPW * 0.01f );		break;
		case ServerCommon.RaceType.furry:		iAtkPlus += (int)( _AttackCombatData.addDmgToFurryHero 	* _AttackCombatData.atkPW * 0.01f );		break;
		case ServerCommon.RaceType.devil:		iAtkPlus += (int)( _AttackCombatData.addDmgToDevilHero 	* _AttackCombatData.atkPW * 0.01f );		break;
		case ServerCommon.RaceType.spirit:		iAtkPlus += (int)( _AttackCombatData.addDmgToSpiritHero * _AttackCombatData.atkPW * 0.01f );		break;
		}

		if( IsCurseAddDamageMode == true )
			iAtkPlus += (int)( CurseAddDamage_Damage * _AttackCombatData.atkPW * 0.01f );

		// The pet-awaken bonuses apply only while both the base status and its awakened variant
		// are active.
		if( IsFreezeMode == true && IsPetAwakenFreezeMode == true )
			iAtkPlus += (int)( PetAwakenFreezeAddDamage_Damage * _AttackCombatData.atkPW * 0.01f );

		if( IsStunMode == true && IsPetAwakenStunMode == true )
			iAtkPlus += (int)( PetAwakenStunAddDamage_Damage * _AttackCombatData.atkPW * 0.01f );

		if( IsConfusionMode == true && IsPetAwakenConfusionMode == true )
			iAtkPlus += (int)( PetAwakenConfusionAddDamage_Damage * _AttackCombatData.atkPW * 0.01f );

		iAtkPlus += _AttackCombatData.addSupportDmg;

		//CHECK1 방어구관통 확률
		if( UnityEngine.Random.Range( 0, 100 ) < _AttackCombatData.ignoreEnArmor )
			IsIgnoreArmor = true;

		//CHECK1 Critical 확률
		if( UnityEngine.Random.Range( 0f, 100 ) <   _AttackCombatData.criC + ( _AttackCombatData.criCB * _AttackCombatData.g2 ) * 0.0001f )
			IsCritical = true;

		//CHECK1 hit되는 시점 stone상태 수치
		if( IsStoneMode ==  true )
		{
			// Each hit on a stoned monster only adds to StoneCount and plays an effect, then
			// returns without damage until StoneMaxCount is reached.
			StoneCount++;
			if( IsPetAwakenGoldenStatueMode == true )
				Instantiate( ManagerCS.instance.LoadInGameResource( AwakenPetSkillData.GetEffectPath( AwakenPetEffectType.GoldenStatue_Hit ) ),
				             CurrentTransform.position, CurrentTransform.rotation );
			else
				Instantiate( ManagerCS.instance.LoadInGameResource( "Re_Effect/buff/e_Petrify_hit" ),
				             CurrentTransform.position, CurrentTransform.rotation );

			if( StoneCount < StoneMaxCount )
			{
				return;
			}
			else
			{
				//CHECK1 돌 상태 풀리는 시간
				BuffObjectData StoneBuffData = TroubleDataList.Find(row => row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE );
				// Once the count is reached, any stone buff found in either buff slot has its
				// BuffStartTime moved forward by 100000 and the counter resets.
				if(StoneBuffData != null)
					StoneBuffData.BuffStartTime += 100000f;
				StoneBuffData = TroubleDataList.Find(row => row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE );
				if(StoneBuffData != null)
					StoneBuffData.BuffStartTime += 100000f;
				StoneCount = 0;

				if( IsPetAwakenGoldenStatueMode == true )
					Instantiate( ManagerCS.instance.LoadInGameResource( AwakenPetSkillData.GetEffectPath( AwakenPetEffectType.GoldenStatue_Broken ) ),
					             CurrentTransform.position, CurrentTransform.rotation );
				else
					Instantiate( ManagerCS.instance.LoadInGameResource( "Re_Effect/buff/e_Petrify_die" ),
					             CurrentTransform.position, CurrentTransform.rotation );

				// The breaking hit deals StoneDamege percent of attack. StoneDamege 300 with atkPW
				// 100 and iAtkPlus 20 gives 360, passed through MonSynastryData before AddDamage.
				// The method does not return here, so the normal hit is still resolved afterwards.
				NomalDamage = (int)(StoneDamege * ( _AttackCombatData.atkPW+iAtkPlus ) * 0.01f );
				NomalDamage = (int)MonSynastryData.GetDamageData( _AttackCombatData, _AttackTransform, NomalDamage );
				AddDamage(NomalDamage);
			}
		}

		//CHECK1 보석 몹 상태이상 조심
		iAtkPlus += JewelAddDamage( _AttackCombatData );

		// Normal attacks need both skill slots to be attack type. Only this path rolls dodge,
		// applies pet multi-damage and awakened options, and checks life steal; any other
		// combination uses GetSkillDamage.
		if( (int)_AttackCombatData.PrimarySkillData.SkillType == (int)SKILL_TYPE.ATTACK_SKILL_TYPE &&
			 (int)_AttackCombatData.PrimarySkillData2.SkillType == (int)SKILL_TYPE.ATTACK_SKILL_TYPE )
		{
			// g3 and a1 are scaled by 0.01. Example: dodgeC 10, g3 500, DodgeChanceData 2 and a1
			// 300 give 10 + 5 + 2 - 3 = 14. The hit is dodged when the roll is above 86.
			float DodgeChance = Datas.dodgeC + Datas.g3 * 0.01f + DodgeChanceData
				- _AttackCombatData.a1 * 0.01f;
				
			if( DodgeChance < 0 )
				DodgeChance = 0;
			
			float DodgeEnableChance = 100 - DodgeChance;
			
			if( UnityEngine.Random.Range( 0f, 100f ) > DodgeEnableChance )
			{
				bool IsBlock = false;

				// The four devil bosses named below show a block effect on a dodge; every other
				// dodge shows evade text. Either way the hit ends with no damage.
				if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE )
				{
					if( CurrentTransform.name.Contains( "7412_Tyrant_boss" ) == true )
						IsBlock = true;
					else if( CurrentTransform.name.Contains( "7413_Despair_boss" ) == true )
						IsBlock = true;
					else if( CurrentTransform.name.Contains( "7414_Chaos_boss" ) == true )
						IsBlock = true;
					else if( CurrentTransform.name.Contains( "7415_Demolish_boss" ) == true )
						IsBlock = true;
				}
				
				if( IsBlock == true )
				{
					GameObject EffectObject = ManagerCS.instance.LoadInGameResource( "Re_Effect/passive/e_protection_vow_devil" ) as GameObject;
					Instantiate( EffectObject, CurrentTransform.position + EffectObject.transform.position, CurrentTransform.rotation );
				}
				else
				{
					CreateEffectText( "Re_Effect/re_condition/new_text/Evade_text" );
				}
				
				return;
			}

			for( int i = 0; i < _AttackCombatData.PetBuffSkillData.Count; ++i )	
			{
				if( _AttackCombatData.PetBuffSkillData[i].BuffIndex == BUFF_TYPE.MULTI_DAMAGE_TYPE && 
					_ObjectType == CREATURE_TYPE.HERO_TYPE )
				{
					if( UnityEngine.Random.Range( 0, 100 ) < _AttackCombatData.PetBuffSkillData[i].BuffSkillChance )
						iAtkPlus += (int)( _AttackCombatData.atkPW * _AttackCombatData.PetBuffSkillData[i].BuffSkillPower * 0.01f );
				}
			}

			//CHECK1 각성펫 공격 딜레이 감소 옵션 데이터 세팅
			SetAwEquipOptType01( _AttackCombatData );

			SetAwEquipOptType02( _AttackCombatData, _ObjectType, _AttackTransform );

			bool IsPetAttack = false;
			// A PET tag marks the hit as a pet attack for GetNormalDamage.
			if( _AttackTransform.tag == "PET" )
				IsPetAttack = true;

			NomalDamage = GetNormalDamage( IsIgnoreArmor, IsCritical, _AttackCombatData, IsPetAttack, iAtkPlus );
			
			// Life steal needs a leader attacker with life steal active. The Blood effect is
			// started with the computed damage and the leader's life-steal power.
			if( OtherLeaderAction != null && OtherLeaderAction.GetLifeSteal() == true )
			{
				if( _AttackTransform.tag == "LEADER" )
				{
					if( IsInvensible == true && bEyeCatchingActive == true )
					{/*Oops My Leader bug*/}
					else
					{
						GameObject BloodObject = Instantiate( ManagerCS.instance.LoadInGameResource( "Re_Effect/buff/Blood" ),
						                                     CurrentTransform.position, CurrentTransform.rotation ) as GameObject;
						BloodObject.GetComponent<BloodAction>().Init( gameObject, ManagerCS.instance.LeaderObject,
						                                             BLOOD_ACTION_TYPE.MONSTER, NomalDamage,
						                                             OtherLeaderAction.GetLifeStealPower(), 1f, -1 );
					}
				}
			}
		}
		else
		{
			NomalDamage = GetSkillDamage( IsIgnoreArmor, IsCritical, _AttackCombatData, iAtkPlus );
		}

		//약점간파 데미지 추가
		if( OtherLeaderAction != null && OtherLeaderAction.GetSeeWeekness() == true &&
			UnityEngine.Random.Range( 0f, 100f ) < OtherLeaderAction.GetSeeWeeknessChance() )
		{
			// See-weakness damage is a percent of atkPW plus iAtkPlus. It can trigger a Blood
			// effect for leaders and is applied as a separate damage line through synastry and
			// AddDamage.
			int iSeeWeeknessDamage = (int)( OtherLeaderAction.GetSeeWeeknessDamagePower() * ( _AttackCombatData.atkPW+iAtkPlus ) * 0.01f );

			if( _AttackTransform.tag == "LEADER" )
			{
				if( IsInvensible == true && bEyeCatchingActive == true )
				{/*Oops My Leader bug*/}
				else
				{
					GameObject BloodObject = Instantiate( ManagerCS.instance.LoadInGameResource( "Re_Effect/buff/Blood" ),
					                                     CurrentTransform.position, CurrentTransform.rotation ) as GameObject;
					BloodObject.GetComponent<BloodAction>().Init( gameObject, ManagerCS.instance.LeaderObject,
					                                             BLOOD_ACTION_TYPE.MONSTER, iSeeWeeknessDamage,
					                                              OtherLeaderAction.GetSeeWeeknessLifeStealPower(), 1f, -1 );
				}
			}

			iSeeWeeknessDamage = (int)MonSynastryData.GetDamageData( _AttackCombatData, _AttackTransform, iSeeWeeknessDamage );
			AddDamage(iSeeWeeknessDamage);
		}

		//CHECK1 각성펫 ATK_DPMG_RAISE
		NomalDamage = SetAwEquipOptType03( _AttackCombatData, NomalDamage );

		NomalDamage = (int)MonSynastryData.GetDamageData( _AttackCombatData, _AttackTransform, NomalDamage );

		//보석 타입에 대한 증/감 대미지
		NomalDamage = GetJewelTypeAddDamage( _AttackCombatData, NomalDamage );

		//방어력에 의한 증/감 대미지
		NomalDamage = GetCorrectionDamage( NomalDamage, _AttackCombatData.atkPW + iAtkPlus );
		
		//DPS RANK SET
		ManagerCS.instance.SetDPSRank( NomalDamage );

		// In guild tower a devil monster's HP does not drop; its damage is sent through
		// SetGuildTowerDamage instead.
		if(ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE)
		{
			if(MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE)
			{
				MonsterHP = MonsterHP - NomalDamage;
			}
		}
		else
		{
			MonsterHP = MonsterHP - NomalDamage;
		}
		if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE && ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE )
			SetGuildTowerDamage( NomalDamage );
		
		if( IsCritical )
		{ //치명타
			if( pBattleManager.CriticalDamageResource != null )
			{
				// Reuses one pooled critical damage object, moved to half the monster's height and
				// switched on. It is handed to CorutineDamageObject with 2.0 seconds, against 0.3
				// seconds for normal hits.
				GameObject CriticalDamageObj = CriticalDamageObject;
							
				// Destroy-soul hits show a ground effect rotated randomly between -90 and 89
				// degrees instead of switching to the changeling object.
				if( IsPetAwakenDestroySoul == true  ) //CHECK1 몬스터가 각성펫 데미지 3%
				{
					GameObject AwakenEffectObj = CreateEffectObject( AwakenPetSkillData.GetEffectPath( AwakenPetEffectType.DestroySoul_Hit ),
					                                                 EFFECT_ROOT_TYPE.GROUND_TYPE );
					AwakenEffectObj.transform.Rotate( Vector3.up, UnityEngine.Random.Range( -90, 90 ) );
				}
				else if( OtherLeaderAction != null && OtherLeaderAction.GetIsPetAwakenWeaponChangeling() == true &&
						NormalDamagePetAwakenWeaponChangelingObject != null )
				{
					CriticalDamageObj = CriticalDamagePetAwakenWeaponChangelingObject;
				}

				if( CriticalDamageObj != null )
				{
					Vector3 CriticalPosition = new Vector3( CurrentTransform.position.x,
					                                	   CurrentTransform.position.y + ( MonsterHeight / 2 ),
					                                	   CurrentTransform.position.z );
					CriticalDamageObj.transform.position = CriticalPosition;
					CriticalDamageObj.transform.rotation = Quaternion.identity;
					CriticalDamageObj.SetActive( true );
					StartCoroutine( CorutineDamageObject( CriticalDamageObj, 2.0f ) );
				}
				else
				{
					Debug.LogError( "------ Normal Damage Object NULL ERROR ----------" );
				}

				// Critical text is created only when BoolEffectTextList allows it for this
				// resource name; each copy is destroyed after 1.5 seconds.
				bool CheckEffectTextList = pBattleManager.BoolEffectTextList( pBattleManager.CriticalTextResource.name );
				if( CheckEffectTextList == true )
				{
					Vector3 ObjectScale = pBattleManager.CriticalTextResource.transform.localScale;
					GameObject CriticalEffectTextObject = NGUITools.AddChild( UI_BillboardObject, pBattleManager.CriticalTextResource );
					CriticalEffectTextObject.layer = LayerMask.NameToLayer( "SubCamera_Layer" );
					CriticalEffectTextObject.transform.rotation = pBattleManager.CriticalTextResource.transform.rotation;
					CriticalEffectTextObject.transform.localRotation = Quaternion.identity;
					CriticalEffectTextObject.transform.localScale = ObjectScale;
					CriticalEffectTextObject.transform.position = CurrentTransform.position;
					CriticalEffectTextObject.transform.position += Vector3.up * ( MonsterHeight * CurrentTransform.localScale.x +
					                                                             UnityEngine.Random.Range( 0.1f, 0.15f ) );
					
					UILabel CriticalEffectTextDepth = CriticalEffectTextObject.GetComponent<UILabel>();
					// Texts within 1.5 seconds of the last one get increasing depth, so newer ones
					// draw on top. After a longer gap the depth starts again at 30.
					if( Time.time - TextStartTime > 1.5f )
						TextDepth = 30;
					else
						TextDepth++;

					CriticalEffectTextDepth.depth = TextDepth;
					TextStartTime = Time.time;
					Destroy( CriticalEffectTextObject, 1.5f );
					pBattleManager.SetEffectTextList( CriticalEffectTextObject );
				}
			}
			else
			{
				Debug.Log( "Critical Effect resource null!!" );
			}

			// Camera shake is on unless the saved GameCameraAction preference is set to something
			// other than True.
			if( PlayerPrefs.GetString( "GameCameraAction", "True" ).Equals( "True" ) )
				pBattleManager.pMainCamera.GetComponent<ShakeCamera>().SetShakeCamera();

			_IsFirstHit = true;

			//대미지텍스트
			SetDamageCount_Billboard( NomalDamage, true, false );
		}
		else
		{
			// Same placement as the critical branch, but the billboard call marks the damage as
			// not critical.
			GameObject NormalDamageObj = NormalDamageObject;

			if( IsPetAwakenDestroySoul == true  ) //CHECK1 몬스터가 각성펫 데미지 3%
			{
				GameObject AwakenEffectObj = CreateEffectObject( AwakenPetSkillData.GetEffectPath( AwakenPetEffectType.DestroySoul_Hit ),
				                                                 EFFECT_ROOT_TYPE.GROUND_TYPE );
				AwakenEffectObj.transform.Rotate( Vector3.up, UnityEngine.Random.Range( -90, 90 ) );
			}
			else if( OtherLeaderAction != null && OtherLeaderAction.GetIsPetAwakenWeaponChangeling() == true &&
			        NormalDamagePetAwakenWeaponChangelingObject != null )
			{
				NormalDamageObj = NormalDamagePetAwakenWeaponChangelingObject;
			}

			if( NormalDamageObj != null )
			{
				Vector3 CriticalDamagePosition = new Vector3( CurrentTransform.position.x,
				                                	       CurrentTransform.position.y + ( MonsterHeight / 2 ),
				                                	       CurrentTransform.position.z );
				NormalDamageObj.transform.position = CriticalDamagePosition;
				NormalDamageObj.transform.rotation = Quaternion.identity;
				NormalDamageObj.SetActive( true );
				StartCoroutine( CorutineDamageObject( NormalDamageObj, 0.3f ) );
			}
			else
			{
				Debug.LogError( "------ Normal Damage Object NULL ERROR ----------" );
			}
			_IsFirstHit = true;
			//대미지텍스트
			SetDamageCount_Billboard( NomalDamage, false, false );
		}

		//몬스터가 가지고 있던 특정 '대미지 버프'의(대미지0) 현재 대미지 % 추가로 입는다
		if( (int)_AttackCombatData.PrimarySkillData.SkillType == (int)SKILL_TYPE.ATTACK_SKILL_TYPE &&
		   (int)_AttackCombatData.PrimarySkillData2.SkillType == (int)SKILL_TYPE.ATTACK_SKILL_TYPE )
		{
			
			// Each trouble entry carrying SHOCK_DAMAGE_TYPE in either buff slot adds a share of
			// this hit, 5% by default or the awakened skill's SkillPower2. Example: 1000 damage at
			// 5% adds 50 per matching entry.
			for( int i = 0; i < TroubleDataList.Count; ++i )
			{
				if( TroubleDataList[i].BuffType1 == BUFF_TYPE.SHOCK_DAMAGE_TYPE ||
				   TroubleDataList[i].BuffType2 == BUFF_TYPE.SHOCK_DAMAGE_TYPE )
				{
					int SkillPower = 5;
					if( TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE && 
						TroubleDataList[i].IsPetAwakenSkill == true )
					{
						SkillPower = (int)TroubleDataList[i].AwakenPetSkilldata.SkillPower2;
					}

					int ShockDamage = (int)( NomalDamage * ( SkillPower * 0.01f ) );
					AddDamage(ShockDamage);
				}
			}
		}
		

		SoundPlay.instance.Play( 113, SOUND_TYPE.MONSTER_HIT_TYPE );

		SetColorChange();

		// Devil, boss and unique monsters start battle AI only on rolls 0 to 10, which is 11 of
		// 100 values; other monsters start it on every hit.
		if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE ||
		   MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE ||
		   MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE )
		{
			if( UnityEngine.Random.Range( 0, 100 ) <= 10 )
				AI_Module.StartBattleAI();
		}else
		{
			AI_Module.StartBattleAI();
		}

		// A killing blow notifies the leader's or supporter's awakening-skill kill handler and
		// returns, skipping the gauge, status effects and hit reaction.
		if( (int)MonsterHP <= 0 )
		{
			if( _AttackTransform.tag.Equals("LEADER") )
			{
				if( OtherLeaderAction != null )
					OtherLeaderAction.SetKillEnemyAwakeningSkill();
			}
			else if( _AttackTransform.tag.Equals("SUPPORTER") )
			{
				SupporterAction OtherSupporterAction = _AttackTransform.GetComponent<SupporterAction>();
				if( OtherSupporterAction != null )
					OtherSupporterAction.SetKillEnemyAwakeningSkill();
			}

			return;
		}

		// Monster HP Gauge
		if( ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE ||
		   ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE )
		{
            HP_Gauge.gameObject.SetActive( true );
			HpGaugeStartTime = Time.time;
		}
		else if( ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE ||
		        ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE )
		{
			if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE )
			{
                HP_Gauge.gameObject.SetActive( false );
			}
			else
			{
                HP_Gauge.gameObject.SetActive( true );
				HpGaugeStartTime = Time.time;
			}
		}
		else if( MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE && 
				 MonsterType != MONSTER_TYPE.BOSS_MONSTER_TYPE )
		{
            HP_Gauge.gameObject.SetActive( true );
			HpGaugeStartTime = Time.time;
		}

		// 몬스터 트러블 관련
		bool OldTrouble_Fre = IsFreezeMode;
		bool OldTrouble_Stone = IsStoneMode;
		bool OldTrouble_Stun = IsStunMode;
		bool OldTrouble_Fear = IsHorrorMode;
		bool IsChange = SetTroubleData( _AttackTransform, _AttackCombatData );
		if( OldTrouble_Stun == true || OldTrouble_Fre == true ||
		   OldTrouble_Stone == true || OldTrouble_Fear == true )
			return;
		else if( IsChange == true )
			SetTroubleMotion();

		// 가드 할 수 있는 상태이면 데미지만 받는다.
		// 지금은 밀려나기만 벗어나면 가드 상태
		if( bChangeAction == true )
			return;

		// A devil monster hit by a skill with an attack-type slot does not react. A battle monster
		// reacts even to non-attack skills.
		bool IsChangeAction = false;
		if( _AttackCombatData.PrimarySkillData.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE ||
			 _AttackCombatData.PrimarySkillData2.SkillType == SKILL_TYPE.ATTACK_SKILL_TYPE )
		{
			if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE )
				IsChangeAction = false;
			else
				IsChangeAction = true;
		}
		else if( (int)MonsterType == (int)MONSTER_TYPE.BATTLE_MONSTER_TYPE )
		{
			IsChangeAction = true;
		}
		if( IsChangeAction == false )
			return;

		if( _AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_DIRECTION_TYPE )
		{
			// Turns the monster to face the attacker. An attacker yaw of 30 gives 210.
			float AngleY = _AttackTransform.rotation.eulerAngles.y + 180;
			CurrentTransform.rotation = Quaternion.Euler( 0, AngleY, 0 );
			AnimationObject.transform.localRotation = Quaternion.identity;
		}
		else if( _AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_LOOK_TYPE )
		{
			SetMonsterDirection( _AttackTransform.position, 0 ); 
		}

		if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE || 
			 MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE  || 
			 MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE )
		{
			// A boss-class monster plays HIT only when SetTroubleData reported no change, so a new
			// status motion is not replaced.
			if( IsChange == true )
				return;
			
			SetAnimation( HIT_DATA, ActionState.HIT );
		}
		else if( CurrentActionState != ActionState.DOWN_L && 
				 CurrentActionState != ActionState.DOWN_E )
		{
			// Smaller monsters not lying down enter HIT with a random delay of 0 to 0.1 seconds,
			// or fall with DOWN_S and trigger a counterattack.
			if( _AD.Attack_HitAction == HIT_ACTION_TYPE.HIT_TYPE ||
			   IsStoneMode == true )
			{
				CurrentActionState = ActionState.HIT;
				IsHitDelay = true;
				HitDelayStartTime = Time.time;
				HitDelayTime = UnityEngine.Random.Range( 0f, 0.1f );
			}
			else if( _AD.Attack_HitAction == HIT_ACTION_TYPE.DOWN_S_TYPE && DOWN_S_DATA != null )
			{
				SetAnimation( DOWN_S_DATA, ActionState.DOWN_S );
				AI_Module.SetCounterAttack();
			}
		}

		// Pull hits drag the monster toward the attacker's position; all other hits push it back
		// by Attack_HitDistance over Attack_HitDistanceTime.
		if( _AD.Attack_HitDirection == HIT_DIRECTION_TYPE.ATTACKER_PULL_TYPE )
			SetKnockBackPullType( _AttackTransform.position, 0, _AD.Attack_HitDistanceTime, _AD.Attack_EaseCurve );
		else
			SetKnockBack( 0, 0, _AD.Attack_HitDistanceTime, _AD.Attack_HitDistance, _AD.Attack_EaseCurve );

		// Runs after the knockback has been set up.
		resetNavMesh();
	}

	/// <summary>
	/// Adds flat jewel bonuses from the attacker, each added at most once per hit. c1 applies while
	/// any crowd-control state is active, c2 while any damage-over-time trouble is listed, and c5
	/// while any listed debuff is present.
	/// </summary>
	protected int JewelAddDamage( CombatData _AttackCombatData )
	{
		int AddDmg = 0;
		if( IsStunMode == true || IsConfusionMode == true || IsHorrorMode == true || IsFreezeMode == true ||IsStoneMode == true )
			AddDmg += _AttackCombatData.c1;
		
		if( TroubleDataList.Count > 0 )
		{
			bool IsChack = false;
			for( int i = 0; i < TroubleDataList.Count; ++i )
			{
				if( TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE )
				{
					IsChack = true;
					break;
				}
			}
			if( IsChack == true )
				AddDmg += _AttackCombatData.c2;

			IsChack = false;
			for( int i = 0; i < TroubleDataList.Count; ++i )
			{
				if( TroubleDataList[i].BuffIndex == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE ||
				   TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
				   TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
				   TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.FROST_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.SILENCE_TYPE )
				{
					IsChack = true;
					break;
				}
			}
			if( IsChack == true )
				AddDmg += _AttackCombatData.c5;
		}

		return AddDmg;
	}

	/// <summary>
	/// Reduces damage with the monster's own jewel values, scaled by 0.01 then treated as percent.
	/// c3 of 1000 gives (100 - 10) * 0.01 = 0.9, so 1000 damage becomes 900. Each matching group
	/// applies its own factor.
	/// </summary>
	protected int GetJewelDecreaseDamage( CombatData _AttackCombatData, int _DamageNumber )
	{
		int DecreaseDamage = _DamageNumber;

		if( IsStunMode == true || IsConfusionMode == true || IsHorrorMode == true ||IsFreezeMode == true ||IsStoneMode == true )
			DecreaseDamage = ( int )( DecreaseDamage * ( 100 - Datas.c3 * 0.01f ) * 0.01f );

		if( TroubleDataList.Count > 0 )
		{
			bool IsChack = false;
			for( int i = 0; i < TroubleDataList.Count; ++i )
			{
				if( TroubleDataList[i].BuffIndex == BUFF_TYPE.ADDICTION_DAMAGE_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.BURN_DAMAGE_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.SHOCK_DAMAGE_TYPE )
				{
					IsChack = true;
					break;
				}
			}
			if( IsChack == true )
				DecreaseDamage = ( int )( DecreaseDamage * ( 100 - Datas.c4 * 0.01f ) * 0.01f );
			
			IsChack = false;
			for( int i = 0; i < TroubleDataList.Count; ++i )
			{
				if( TroubleDataList[i].BuffIndex == BUFF_TYPE.MOV_SPEED_DOWN_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_SPEED_DOWN_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.ATK_POWER_DOWN_TYPE ||
					TroubleDataList[i].BuffIndex == BUFF_TYPE.DEF_POWER_DOWN_TYPE )
				{
					IsChack = true;
					break;
				}
			}
			if( IsChack == true )
				DecreaseDamage = ( int )( DecreaseDamage * ( 100 - Datas.c6 * 0.01f ) * 0.01f );
		}
		
		return DecreaseDamage;
	}

	/// <summary>
	/// Flat jewel bonus from the attacker: a5 against unique monsters, a6 against bosses. Other
	/// monster types get no bonus.
	/// </summary>
	protected int GetJewelTypeAddDamage( CombatData _AttackCombatData, int _DamageNumber )
	{ // 몬스터 타입 특성별 분리 보석
		int DamageNumber = _DamageNumber;
		if( MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE )
			DamageNumber += _AttackCombatData.a5;
		
		if( MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE )
			DamageNumber += _AttackCombatData.a6;
		
		return DamageNumber;
	}

	/// <summary>
	/// Applies an extra damage line, with the same guild-tower devil rule as the main hit. The
	/// third billboard flag is true so the number is shown as additional damage.
	/// </summary>
	private void AddDamage(int dmg)
	{
		if( ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE )
		{
			if( MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE )
				MonsterHP -= dmg;
		}
		else
		{
			MonsterHP -= dmg;
		}
		SetDamageCount_Billboard( dmg, false, true );
		if( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE && 
		  ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE )
			SetGuildTowerDamage( dmg );
	}
}
