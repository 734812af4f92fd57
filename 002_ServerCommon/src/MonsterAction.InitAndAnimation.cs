/*
 * Sets up a battle monster and drives its animation and navigation. initMonsterAction runs first:
 * it finds the battle manager, creates the NavMeshAgent and AI module, stores the model and
 * costume prefabs, and either builds the model at once or, for spawn-type monsters, hides the
 * shadow and disables navigation until the spawn ends. InitMonsterStat then relies on that state
 * (pNavMesh, AI_Module, IsSpawnType, DieMonster_Data) to apply scale, collider and agent radius,
 * avoidance priority, speed and drop data. InitDevilSpawnData and InitSkillData add entries to
 * SkillDataList. SetAnimation is the single entry for playing a clip; it resets each motion's
 * per-play event flags, and the idle and spawn updates fall back to BATTLE_IDLE when a clip ends.
 */
using UnityEngine;
using System.Collections;
using Soccer;
using System.Collections.Generic;

public partial class MonsterAction : MonoBehaviour 
{
	//----------------------------------------------------------------------------------------------------------------------------

	public void SetLeaderReBorn()
	{
		// Devil, boss and unique monsters play the HIT reaction, and every other type plays
		// DOWN_S. In either case the monster is pushed 5 units backward over one time unit, and
		// IsGameReady is cleared.
		bool _isHit = false;
		
		if(this.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
		{
			_isHit = true;
		}
		if(this.MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE || this.MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE || this.MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE)
		{
			_isHit = true;
		}
		
		if(_isHit == false)
		{
			SetAnimation(DOWN_S_DATA, ActionState.DOWN_S);
			
		}else{
			SetAnimation(HIT_DATA, ActionState.HIT);
		}

		// A start of 0, a move start of 0 and a move end of 1 with distance -5 give an end
		// position of position + forward * -5, so the monster slides back along its facing.
		SetKnockBack(0f, 0f, 1f, -5f, EaseType.easeOutQuad);
		IsGameReady = false;
	}
	/// <summary>
	/// Must run before InitMonsterStat, which reads the agent, the AI module, the spawn flag and
	/// the position index set here. BattleManager is looked up by object name only once and then
	/// cached.
	/// </summary>
	public void initMonsterAction(int _ID_num, int _StageNumber, int _PositionIndex, bool _IsSpawn, float _WaitTime, GameObject _AnimationObject, GameObject _CostumeObject)
	{
		if(pBattleManager == null)
		{
			pBattleManager = GameObject.Find("BattleManager").GetComponent<BattleManager>();
		}

		MonsterID 							= _ID_num;

		DieMonster_Data						= new DieMonsterInfo();
		DieMonster_Data.StageNo				= _StageNumber;
		DieMonster_Data.PositionIndex		= _PositionIndex;

		gameObject.layer 					= LayerMask.NameToLayer("Character_Layer");
		this.CurrentTransform.tag			= "MONSTER";
		CreatureType 						= CREATURE_TYPE.MONSTER_TYPE;
		// initNavMesh reads charController, MoveSpeed and avoidancePriority as they are at this
		// moment; InitMonsterStat later overwrites the radius, priority and speed-related values.
		initNavMesh();
		initMonsterAI();

		// The gauge and model are cleared so the billboard and model are built fresh by
		// setMonsterAnimationObject, which fills HP_Gauge again.
		HP_Gauge 							= null;

		AnimationObject 					= null;
		AnimationResource 					= _AnimationObject;
		CostumeResource 					= _CostumeObject;

		startPos 							= CurrentTransform.position;

		// Faces the monster toward the leader when one exists; otherwise the facing is left
		// unchanged.
		if(ManagerCS.instance.LeaderObject != null)
		{
			SetMonsterDirection(ManagerCS.instance.LeaderObject.transform.position);
		}

		IsSpawnType							= _IsSpawn;
		// Spawn-type monsters get no model yet. Their shadow is hidden and the agent is disabled,
		// and the wait time is stored negated, so a wait of 1.5 gives a SpawnStartTime of -1.5.
		if(IsSpawnType == true)
		{
			Transform _Shadow = ManagerCS.instance.FindTransform(this.CurrentTransform, "Shadow");
			if(_Shadow != null)
			{
				_Shadow.renderer.enabled = false;
			}

			SpawnStartTime					= -_WaitTime;
			pNavMesh.enabled				= false;
		}
		else
		{
			InitMonsterAnimationObject();
		}

		// Only during the basic-play tutorial are the two tutorial-end effects loaded and given
		// unit scale.
		if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.InGameBasicPlay)
		{
			TutorialEndHideEffect							= ManagerCS.instance.LoadInGameResource("Re_Effect/damage/e_tuto_warp") as GameObject;
			TutorialEndHideEffect.transform.localScale		= Vector3.one;
			TutorialEndGenocideEffect						= ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_genocide_item") as GameObject;
			TutorialEndGenocideEffect.transform.localScale	= Vector3.one;
		}

		// Clearing IsSpawnObject lets CreateSpawnEffect play its effect once again for this
		// monster.
		IsSpawnObject						= false;
		IsActionStart						= true;

		// In test mode the stage-index check is skipped, but the game-type check below can still
		// set IsContinent.
		if(pBattleManager.TestMode == false)
		{
			if( ManagerCS.instance.SelectStageIdx > 216 )			// continent grad 21
			{
				IsContinent = true;
			}
		}
	
		// special dungeon awakne
		if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE 
		||  ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE
		||  ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
			IsContinent = true;
		}
	}
	
	/// <summary>
	/// Builds the Main model and the damage-effect objects. It exits early when
	/// setMonsterAnimationObject reports that the Main model is already active, so the effects are
	/// not duplicated.
	/// </summary>
	private void InitMonsterAnimationObject()
	{
		if (this.setMonsterAnimationObject (HeroAnimationResourceType.Main) == false)
		{
			return;
		}
		
		// The mode dungeon uses the big damage prefabs and creates no pet-awaken effects, so those
		// two fields keep whatever they held before.
		if(ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			NormalDamageObject				= Instantiate( pBattleManager.NormalDamageResource ) as GameObject;
			CriticalDamageObject			= Instantiate( pBattleManager.CriticalDamageResource ) as GameObject;
			
			NormalDamagePetAwakenWeaponChangelingObject = Instantiate( pBattleManager.NormalDamagePetAwakenWeaponChangelingResource ) as GameObject;
			CriticalDamagePetAwakenWeaponChangelingObject	= Instantiate( pBattleManager.CriticalDamagePetAwakenWeaponChangelingResource ) as GameObject;
		}
		else
		{
			NormalDamageObject				= Instantiate( pBattleManager.NormalBigDamageResource ) as GameObject;
			CriticalDamageObject			= Instantiate( pBattleManager.CriticalBigDamageResource ) as GameObject;
		}
		
		// The null check in setDontDestoryDamageEffect lets all four effect objects be passed here
		// even when the mode dungeon branch did not create the pet-awaken pair.
		setDontDestoryDamageEffect(NormalDamageObject);
		setDontDestoryDamageEffect(CriticalDamageObject);

		setDontDestoryDamageEffect(NormalDamagePetAwakenWeaponChangelingObject);
		setDontDestoryDamageEffect(CriticalDamagePetAwakenWeaponChangelingObject);
	}

	/// <summary>
	/// Keeps one cached model per resource type in AnimationResourceList, at slot (enum value - 1).
	/// It instantiates a model the first time its type is requested. It then activates only the
	/// requested model, parents it under this transform, and runs type-specific setup. It returns
	/// false, changing nothing, when that type is already the current model.
	/// </summary>
	private bool setMonsterAnimationObject(HeroAnimationResourceType _type)
	{
		var _scale	= Vector3.one;
		
		if (AnimationResourceList[(int)_type - 1] == null)
		{
			// Only Main and Chicken are instantiated. Any other type leaves the slot null, and the
			// later indexing uses that null entry.
			var _animation = null as GameObject;
			
			switch (_type)
			{
			case HeroAnimationResourceType.Main:
				_animation	= Instantiate(AnimationResource) as GameObject;
				// The prefab's own local scale is kept so that reparenting below does not lose it.
				_scale		= AnimationResource.transform.localScale;
				break;
			case HeroAnimationResourceType.Chicken:
				_animation	= Instantiate(ManagerCS.instance.PetAwakenHexChickenAnimationResource) as GameObject;
				_scale		= ManagerCS.instance.PetAwakenHexChickenAnimationResource.transform.localScale;
				break;
			}
			
			AnimationResourceList[(int)_type - 1] = _animation;
		}
		
		if (AnimationObject != null && _AnimtaionResourceType == _type)
		{
			return false;
		}
		
		_AnimtaionResourceType	= _type;
		
		// The loop compares i + 1 with the enum value because slots are offset by one. Null slots
		// are skipped, so types not yet built stay absent.
		for (int i = 0; i < AnimationResourceList.Count; ++i)
		{
			if (AnimationResourceList[i] == null)
			{
				continue;
			}
			
			if (i + 1 == (int)_AnimtaionResourceType)
			{
				AnimationResourceList[i].SetActive(true);
				
			}else{
				
				AnimationResourceList[i].SetActive(false);
			}
		}
		
		AnimationObject						= AnimationResourceList[(int)_AnimtaionResourceType - 1];
		// Strips the "(Clone)" suffix Unity adds on instantiation, so the model name matches the
		// prefab name.
		AnimationObject.name				= AnimationResourceList[(int)_AnimtaionResourceType - 1].name.Replace("(Clone)", string.Empty);
		AnimationObject.transform.parent	= this.CurrentTransform;
		AnimationObject.transform.localPosition = Vector3.zero;
		AnimationObject.transform.localRotation = Quaternion.identity;
		AnimationObject.transform.localScale	= _scale;
		// AlwaysAnimate keeps clips advancing even when the model is off screen, so timing checks
		// such as IsPlayAnimation stay valid.
		AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		
		switch (_AnimtaionResourceType)
		{
		case HeroAnimationResourceType.Main:

			// The costume coroutine runs its whole body before its only yield, so the costume,
			// cubemaps and colors are set when StartCoroutine returns.
			StartCoroutine(CostumeCorutineObject());
			// Height is twice the controller's center y. With a center of 0.9 the height is 1.8,
			// which the billboard uses for its offset.
			MonsterHeight 						= charController.center.y * 2f;
			InitMonsterShader();

			break;
		case HeroAnimationResourceType.Chicken:
			
			// The chicken model has no costume step, so its layer, cubemaps and colors are applied
			// here directly, and it uses a fixed height of 1.6.
			var layerNum = LayerMask.NameToLayer("Character_Layer");
			SetLayerWithChild(AnimationObject.transform, layerNum);
			
			var _transforms = AnimationObject.transform.GetComponentsInChildren<Transform>();
			
			for (int i = 0; i < _transforms.Length; ++i)
			{
				if (_transforms[i].renderer != null)
				{
					ManagerCS.instance.ChangeCubemap(_transforms[i].gameObject);
				}
			}
			
			InitObjectColor();
			MonsterHeight 						= 1.6f;
			
			break;
		}
		
		// Starts BATTLE_IDLE and rebuilds the billboard position from the new MonsterHeight, so
		// switching model types also moves the HP bar.
		SetStartAnimation();
		setBillboardObject();
		
		return true;
	}
	
	/// <summary>
	/// Reuses the existing billboard if there is one and only repositions it. The offset is
	/// MonsterHeight * 0.6 in the mode dungeon and * 0.9 elsewhere; for example, a height of 1.6
	/// gives 0.96 or 1.44.
	/// </summary>
	private void setBillboardObject()
	{
		if(UI_BillboardObject == null)
		{
			UI_BillboardObject			= Instantiate( pBattleManager.BillboardResource ) as GameObject;
		}
		UI_BillboardObject.transform.parent = this.transform;
		UI_BillboardObject.transform.localPosition = Vector3.one;
		if( ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE )
		{
			UI_BillboardObject.transform.localPosition = Vector3.up * ( MonsterHeight * 0.6f);
		}
		else
		{
			UI_BillboardObject.transform.localPosition = Vector3.up * ( MonsterHeight * 0.9f);
		}
		UI_BillboardObject.transform.localRotation = Quaternion.identity;
		ManagerCS.instance.ChangeLayersRecursively(UI_BillboardObject.transform, "SubCamera_Layer");
		
		// Both the E_ and L_ HP gauges start hidden; HP_Gauge keeps a reference to the E_ one.
		HP_Gauge 					= UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
		HP_Gauge.gameObject.SetActive(false);
		UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
		
		// The pool of five damage-number objects is created only while the list is empty, so
		// rebuilding the billboard on a model switch does not grow it.
		if(DamageCountObjectList.Count <= 0)
		{
			GameObject _DamageObj	= null;
			for(int i = 0 ; i < 5 ; i++)
			{
				_DamageObj			= NGUITools.AddChild(UI_BillboardObject, pBattleManager.DamageNumberResource);
				_DamageObj.layer	= LayerMask.NameToLayer("SubCamera_Layer");
				_DamageObj.SetActive(false);
				DamageCountObjectList.Add(_DamageObj);
			}
		}
	}
	
	/// <summary>
	/// Parents a reusable damage effect under the monster and switches it off. EffectDestroy, when
	/// present, is told not to destroy the object, so the effect can be shown again later.
	/// </summary>
	private void setDontDestoryDamageEffect(GameObject _effectObj)
	{
		if(_effectObj == null)	
			return;

		_effectObj.transform.parent = CurrentTransform;

		var _effect = _effectObj.GetComponent<EffectDestroy>();
		if ( _effect != null ) 
			_effect.SetDontDestroy();
		
		_effectObj.SetActive(false);
	}
	
	private IEnumerator CostumeCorutineObject()
	{
		ClothChangeCS _temcloth = AnimationObject.GetComponentInChildren<ClothChangeCS>();
		if(_temcloth != null)
		{
			// The old costume object is detached before Destroy because Destroy takes effect only
			// at the end of the frame. Detaching keeps the object out of the
			// GetComponentsInChildren call below.
			_temcloth.transform.parent = null;
			Destroy(_temcloth.gameObject);
		}
		if(CostumeResource != null)
		{
			// A new child carrying ClothChangeCS applies CostumeResource to the model, and the
			// layer is then pushed to every child, including the costume parts.
			GameObject _ClothLoadObj		= new GameObject();
			_ClothLoadObj.transform.parent	= AnimationObject.transform;
			_ClothLoadObj.name				= AnimationObject.name;
			ClothChangeCS _ClothChange		= _ClothLoadObj.AddComponent<ClothChangeCS>();
			_ClothChange.SetHeroCostume(AnimationObject, CostumeResource);
			var layerNum = LayerMask.NameToLayer("Character_Layer");
			SetLayerWithChild(AnimationObject.transform, layerNum);
		}
		else
		{
			// With no costume resource, an error is logged and the cubemap and color passes still
			// run on the bare model.
			Debug.LogError(this.CurrentTransform.name + " : 코스튬 데이터 없음!");
		}
		
		Transform[] transforms = AnimationObject.transform.GetComponentsInChildren<Transform>();
		for(var i = 0;i < transforms.Length; i++)
		{
			if(transforms[i].renderer != null)
			{
				ManagerCS.instance.ChangeCubemap(transforms[i].gameObject);
			}
		}

		InitObjectColor();
		yield return null;
	}
	
	/// <summary>
	/// Gives boss and unique monsters an outline shader, except in event mode and in the defense
	/// game. It is also called from InitMonsterStat, after MonsterType has been assigned.
	/// </summary>
	public void InitMonsterShader()
	{
		if(pBattleManager.IsEventMode == true)
		{
			return;
		}
		if(AnimationObject == null)
		{
			return;
		}

		if(MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE)
		{
			if(ManagerCS.instance.GameType != GAME_TYPE.DEFENSE_GAME_TYPE)
			{
				Shader _NewShader			= Shader.Find ("Toon/Basic Outline");		
				SkinnedMeshRenderer _SMR 	= AnimationObject.GetComponentInChildren<SkinnedMeshRenderer>();
				_SMR.material.shader 		= _NewShader;
				
				// The outline color is given as 0–255 byte values scaled to 0–1; for example, 244
				// / 255 ≈ 0.957.
				float _ColorR						= (float)244 / (float)255;
				float _ColorG						= (float)168 / (float)255;
				float _ColorB						= (float)32 / (float)255;
				_SMR.material.SetColor("_OutlineColor", new Color(_ColorR, _ColorG, _ColorB));
				_SMR.material.SetFloat("_Outline", 0.002f);

			}
			
		}else if(MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE)
		{
			if(ManagerCS.instance.GameType != GAME_TYPE.DEFENSE_GAME_TYPE)
			{
				Shader _NewShader			= Shader.Find ("Toon/Basic Outline");		
				SkinnedMeshRenderer _SMR 	= AnimationObject.GetComponentInChildren<SkinnedMeshRenderer>();
				_SMR.material.shader 		= _NewShader;
				
				float _ColorR						= (float)178 / (float)255;
				float _ColorG						= (float)0 / (float)255;
				float _ColorB						= (float)0 / (float)255;
				_SMR.material.SetColor("_OutlineColor", new Color(_ColorR, _ColorG, _ColorB));
				_SMR.material.SetFloat("_Outline", 0.002f);
			}
		}
	}

	/// <summary>
	/// Scale is a percentage: 150 gives MonsterScale 1.5, which multiplies the current local scale.
	/// NormalScaleSize and ScaleSize take the resulting x value, and later scale resets return to
	/// it.
	/// </summary>
	public void InitMonsterStat(MONSTER_TYPE _Type, int _Gold, int _EXP, int _Scale, 
			ServerCommon.CombatUnitAbilities _MonsterData, int _AiType, 
			List<ServerCommon.SpecialDungeon.TwistMonsterDropInfo> _DropInfo = null, int _SpawnNum = 0 )
	{
		Datas 							= new CombatUnitAbilities_InGame();
		Datas							= ManagerCS.instance.GetTransferCombatUnitAbilities(_MonsterData);
		MonsterRace 					= _MonsterData.race;
		MonsterHP 						= _MonsterData.curHp;
		MonsterType 					= _Type;
		DropGold 						= _Gold;
		MonsterScale 					= _Scale/100f;
		CurrentTransform.localScale *= MonsterScale;
		
		NormalScaleSize					= CurrentTransform.localScale.x;
		ScaleSize						= NormalScaleSize;

		// Only the height is copied here. The radius depends on the type branch below, and for
		// ordinary monsters it keeps the value set in initNavMesh.
		pNavMesh.height					= charController.height;

		DefenseAiType					= _AiType;

		if(MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
		{
			// The agent radius is computed before the controller radius changes, so both come from
			// the original value and the result does not compound. A radius of 0.4 becomes 0.6,
			// which is 1.5 times the original.
			pNavMesh.radius				= charController.radius + charController.radius / 2f;
			charController.radius		= charController.radius + charController.radius / 2f;
			
			pNavMesh.avoidancePriority	= 40;
			avoidancePriority			= pNavMesh.avoidancePriority;
		}
		else if(MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE)
		{
			// Boss: 0.4 + 0.4 * 3 / 4 = 0.7, which is 1.75 times the original, applied to both the
			// agent and the controller.
			pNavMesh.radius				= charController.radius + charController.radius * 3 / 4;
			charController.radius		= charController.radius + charController.radius * 3 / 4;

			pNavMesh.avoidancePriority	= 40;
			avoidancePriority			= pNavMesh.avoidancePriority;
		}
		else if(MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE)
		{
			// Unique monsters get the 1.75 factor on the agent but only 1.5 on the controller,
			// both taken from the original controller radius.
			pNavMesh.radius				= charController.radius + charController.radius * 3 / 4;
			charController.radius		= charController.radius + charController.radius / 2f;
			
			pNavMesh.avoidancePriority	= 50;
			avoidancePriority			= pNavMesh.avoidancePriority;
		}
		else if(MonsterType == MONSTER_TYPE.MO_BOSS_MONSTER_TYPE)
		{
			pNavMesh.avoidancePriority			= 30;
			avoidancePriority					= pNavMesh.avoidancePriority;
			
			
			MoveSpeed							= 0f;
		}
		else
		{
			pNavMesh.avoidancePriority	= 50;
			avoidancePriority			= pNavMesh.avoidancePriority;
		}
		
		// Spawn-type monsters keep the agent disabled and have no model yet, so the shader is
		// applied later, when setMonsterAnimationObject builds the model.
		if(IsSpawnType == true)
		{
			pNavMesh.enabled			= false;
		}
		else
		{
			InitMonsterShader();
		}
		AI_Module.InitAiData(BattleWaitTime);

		// Later assignments win. The defense game sets speed 4, which overrides the mode dungeon
		// boss's 0, and a LeaderAction on a boss or unique monster overrides both.
		if(ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
		{
			MoveSpeed = 4f;
		}
		
		LeaderAction _LeaderAction = CurrentTransform.GetComponent<LeaderAction>();
		if(_LeaderAction != null)
		{
			if(MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE || MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE)
			{
				MoveSpeed 						= _LeaderAction.MoveSpeed;
			}
		}
		SetExBossMonster();

		if ( ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE )
		{
			// Round is the zero-based scene number plus one. The spawn number is recorded as the
			// kill key, and the monster's position index is copied from DieMonster_Data.
			TwistDropMonsterInfo	= new ServerCommon.SpecialDungeon.TwistDungeonSlayMonsterInfo();
			TwistDropMonsterInfo.round	= ManagerCS.instance.CurrentSceneNumber + 1;
			TwistDropMonsterInfo.km.Add( new ServerCommon.Numeric32(_SpawnNum) );
			
			TwistDropMonsterInfo.posindex = DieMonster_Data.PositionIndex;
			
			if ( _DropInfo != null )
			{
				TwistDropInfo = new List<ServerCommon.RewardValueDesc>();
				// Every drop entry whose idx equals the spawn number contributes all of its
				// rewards, so matching entries are concatenated in list order. With no drop info,
				// TwistDropInfo is left unassigned.
				for ( int i = 0; i < _DropInfo.Count; ++i )
				{
					if( _DropInfo[i].idx == _SpawnNum )
					{
						for( int j = 0; j < _DropInfo[i].dl.Count; ++j )
						{
							TwistDropInfo.Add( _DropInfo[i].dl[j] );
						}
					}
				}
			}
			
		}

		MonSynastryData.Init( MonsterType );
		SynastryHeroType			= MonSynastryData.GetSynastryGroup();
		SynastryKind				= MonSynastryData.GetSynastryType();
		
		_SpecialDungeonBuffManager.Init( MonsterType );
	}

	/// <summary>
	/// Only runs for non-null data flagged as a boss. In the tower rush and guild tower games, a
	/// devil-type monster also gets its buff manager set up.
	/// </summary>
	public void InitDevilSpawnData( TowerRushBossData _DevilSpawnData )
	{
		if( _DevilSpawnData != null && _DevilSpawnData.bBoss )
		{
			switch( ManagerCS.instance.GameType )
			{
				case GAME_TYPE.TOWERRUSH_GAME_TYPE:
				{
					// 보스를 받았지만 무늬만 보스인 경우(!) - 스폰방식이라서...
					if ( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE )
					{
						TowerBuffManager.Init( ManagerCS.instance.TowerFortressBuffList );
					}
				}
				break;
				
				case GAME_TYPE.GUILDTOWER_GAME_TYPE:
				{
					if ( MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE )
					{
						GuildTowerSpecialBuffManager.Init( ManagerCS.instance.GuildTowerInfo.difficult, ManagerCS.instance.GuildTowerRushEndData.towertype );
					}
				}
				break;
			}
			
			// Each boss skill is copied field by field into a new descriptor and appended.
			// SkillDataList is not cleared here, so entries from InitSkillData or earlier calls
			// stay.
			BossHpRateCount = 0;
			for(int i = 0 ; i < _DevilSpawnData.bossSkillList.Count ; i++)
			{
				ServerCommon.TowerRush.BossSkillDesc _BossSkillData 	= new ServerCommon.TowerRush.BossSkillDesc();
				_BossSkillData.skillCool 							= _DevilSpawnData.bossSkillList[i].skillCool;
				_BossSkillData.globalCool 							= _DevilSpawnData.bossSkillList[i].globalCool;
				_BossSkillData.skillprimary 						= _DevilSpawnData.bossSkillList[i].skillprimary;
				_BossSkillData.skillsecondary 						= _DevilSpawnData.bossSkillList[i].skillsecondary;
				_BossSkillData.skillsecondaryChance 				= _DevilSpawnData.bossSkillList[i].skillsecondaryChance;
				SkillDataList.Add(_BossSkillData);
			}
			
			// The HP-tactic list is shared by reference with the spawn data rather than copied.
			bossHPTacticList						= _DevilSpawnData.bossHPTacticList;
		}
	}
	
	/// <summary>
	/// Boss and unique monsters with a positive primary skill get one entry with zero skill and
	/// global cooldowns. Each call appends another entry.
	/// </summary>
	public void InitSkillData()
	{
		if(MonsterType == MONSTER_TYPE.BOSS_MONSTER_TYPE || MonsterType == MONSTER_TYPE.UNIQUE_MONSTER_TYPE)
		{
			if(Datas.skillprimary > 0)
			{
				ServerCommon.TowerRush.BossSkillDesc _BossSkillData	= new ServerCommon.TowerRush.BossSkillDesc();
				_BossSkillData.skillCool							= 0;
				_BossSkillData.globalCool							= 0;
				_BossSkillData.skillprimary							= Datas.skillprimary;
				_BossSkillData.skillsecondary						= Datas.skillsecondary;
				_BossSkillData.skillsecondaryChance					= Datas.skillsecondaryChance;
				SkillDataList.Add(_BossSkillData);
				Debug.LogWarning(this.CurrentTransform.name + " Monster skillCool=" + _BossSkillData.skillCool + " globalCool=" + _BossSkillData.globalCool + " skillprimary=" + _BossSkillData.skillprimary + " skillsecondary=" + _BossSkillData.skillsecondary + " skillsecondaryChance=" + _BossSkillData.skillsecondaryChance);
			}
		}
	}
	
	/// <summary>
	/// The agent starts with acceleration 100, angular speed 360 and no stopping distance. Its
	/// destination is set to its own position, so it holds still until a real destination is given.
	/// </summary>
	private void initNavMesh()
	{
		pNavMesh								= CurrentTransform.GetComponent<NavMeshAgent>();
		if(pNavMesh == null)
		{
			pNavMesh							= gameObject.AddComponent<NavMeshAgent>();
		}
		pNavMesh.enabled						= true;
		pNavMesh.radius							= charController.radius;
		pNavMesh.height							= charController.height;
		
		pNavMesh.speed							= MoveSpeed;
		pNavMesh.acceleration					= 100f;
		pNavMesh.angularSpeed					= 360f;
		
		pNavMesh.stoppingDistance				= 0f;
		pNavMesh.avoidancePriority				= avoidancePriority;
		
		pNavMesh.ResetPath();
		pNavMesh.SetDestination(CurrentTransform.position);
	}	

	private void initMonsterAI()
	{
		// Looks for AI_Monster under the child path AI_DATA/AI_MONSTER. When none is found, it
		// only logs, and AI_Module stays null.
		AI_Module 							= CurrentTransform.Find("AI_DATA/AI_MONSTER").GetComponentInChildren<AI_Monster>();
		if(AI_Module == null)
		{
			Debug.Log(this.CurrentTransform.name + " = AI_MODULE ERROR!");
			return;
		}
	}

	/// <summary>
	/// Walks every renderer under the model. It records the first main texture seen for each
	/// material name, skipping later duplicates. ObjectColor ends as the _Color of the last
	/// material that has one, with its alpha taken from ShadowColor.
	/// </summary>
	private void InitObjectColor()
	{
		Transform[] _AllTransforms = AnimationObject.transform.GetComponentsInChildren<Transform>();
		for(var i = 0; i<_AllTransforms.Length; i++)
		{
			if(_AllTransforms[i].renderer != null)
			{
				var Mtrl			= _AllTransforms[i].renderer.materials;
				if(Mtrl == null || Mtrl.Length <= 0)
				{
					continue;
				}
				for(int j = 0 ; j < Mtrl.Length ; j++)
				{
					if( !MonsterTextureDic.ContainsKey(Mtrl[j].name))
					{
						MonsterTextureDic.Add(Mtrl[j].name, Mtrl[j].mainTexture);
					}
					if(Mtrl[j].HasProperty("_Color") == true)
					{
						ObjectColor 	= Mtrl[j].GetColor("_Color");
						ObjectColor.a 	= ShadowColor.a;
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the spawn effect at most once per initialization. It does nothing when no spawn prefab
	/// exists, when the effect was already played, or when the adventure-seal check and event mode
	/// both hold.
	/// </summary>
	private void CreateSpawnEffect()
	{
		if(pBattleManager.SpawnResource == null)
		{
			return;
		}
		
		if (IsSpawnObject == true)
		{
			return;
		}
		
		if (this.CheckAdventureBeAboveSeal() == true && pBattleManager.IsEventMode == true)
		{
			return;
		}

		Instantiate( pBattleManager.SpawnResource, CurrentTransform.position, pBattleManager.SpawnResource.transform.rotation );
		IsSpawnObject 		= true;
	}

	/// <summary>
	/// A move end time of 0 means no knockback, and the method leaves the state untouched. The end
	/// point is along the current facing, so a negative distance pushes backward.
	/// </summary>
	private void SetKnockBack(float _StartTime, float _MoveStartTime, float _MoveEndTime, float _MoveDistance, EaseType _EaseCurve)
	{
		if(_MoveEndTime == 0f)
		{
			return;
		}
		
		IsKnockBack					= true;
		KnockBack_StartPosition 	= CurrentTransform.position;
		KnockBack_EndPosition 		= CurrentTransform.position + CurrentTransform.forward * _MoveDistance;
		
		KnockBack_PlayStartTime 	= _StartTime;
		KnockBack_MoveStartTime 	= _MoveStartTime;
		KnockBack_MoveEndTime 		= _MoveEndTime;
		
		KnockBack_EaseCurve 		= _EaseCurve;
	}
	
	/// <summary>
	/// Pull variant: the caller supplies the end point, and playback starts at time 0.
	/// </summary>
	private void SetKnockBackPullType(Vector3 _EndPosition, float _MoveStartTime, float _MoveEndTime, EaseType _EaseCurve)
	{
		if(_MoveEndTime == 0f)
		{
			return;
		}
		
		IsKnockBack					= true;
		KnockBack_StartPosition 	= CurrentTransform.position;
		KnockBack_EndPosition 		= _EndPosition;
		
		KnockBack_PlayStartTime 	= 0f;
		KnockBack_MoveStartTime 	= _MoveStartTime;
		KnockBack_MoveEndTime 		= _MoveEndTime;
		
		KnockBack_EaseCurve 		= _EaseCurve;
	}

	/// <summary>
	/// While a movement lock is active, the agent's path and speed are reset instead. The
	/// destination is the current position plus the enemy direction times GetEnemyDistance, and a
	/// negative distance is clamped to 0, so the monster stays in place.
	/// </summary>
	public void UpdateTargetSkillMove( float _SkillMoveSpeed )
	{
		if(GetTroubleMoveLock() == true)
		{
			resetNavMesh();
			return;
		}
		
		if(EnemyObject == null)
		{
			Debug.LogWarning(this.CurrentTransform.name + " UpdateTargetSkillMove() Enemy Null");
			return;
		}
		
		Vector3 _Direction		= (EnemyObject.transform.position - this.CurrentTransform.position).normalized;
		
		float _fEnemyDIstance	= GetEnemyDistance();
		if (_fEnemyDIstance <= 0f)
		{
			_fEnemyDIstance		= 0f;
		}

		Vector3 _destination	= this.CurrentTransform.position + _Direction * _fEnemyDIstance;
		SetDestination(_destination);
		
		if(AnimationObject != null)
		{
			// Movement skills play at normal clip speed, whatever attack-speed scaling was applied
			// before.
			AnimationObject.animation[CurrentAnimationData.Animation_Name].speed = 1f;
		}
		
		pNavMesh.speed 			= _SkillMoveSpeed;//이동 스킬에서 몬스터에 할당 된 이동 속도 값을 인자로 받는다.
	}
	
	/// <summary>
	/// Does nothing while the agent is disabled, so spawn-type or dead monsters keep their agent
	/// state.
	/// </summary>
	public void resetNavMesh()
	{
		if(pNavMesh.enabled == true)
		{
			if(pNavMesh.hasPath == true)
			{
				pNavMesh.ResetPath();
			}

			pNavMesh.speed = MoveSpeed;//이동 스킬에 할당 된 스피드가 다른 몹 이동 속도를 dataChange할 수 있으므로 강제 리셋 
		}
	}
	
	void SetStartAnimation()
	{
		SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
	}
	
	/// <summary>
	/// Silently ignores a null motion, a missing model, stone mode or a clip the model does not
	/// have. Otherwise it plays the clip with a 0.2 s crossfade or a hard restart, and makes the
	/// motion the current one.
	/// </summary>
	void SetAnimation(AnimationData _Motion, ActionState _ActionState)
	{
		if(_Motion == null)
		{
			return;
		}
		if(AnimationObject == null)
		{
			return;
		}
		if(IsStoneMode == true)
		{
			return;
		}
		
		AnimationClip _Clip 				= AnimationObject.animation.GetClip(_Motion.Animation_Name);
		if(_Clip == null)
		{
			return;
		}

		if(_Motion.CrossFade_Mode == true)
		{
			AnimationObject.animation.CrossFade(_Motion.Animation_Name, 0.2f);
		}else{
			AnimationObject.animation.Stop();
			AnimationObject.animation.Play(_Motion.Animation_Name);
		}
		
		if(_Motion.ActionInfo != null)
		{
			if(_Motion.ActionInfo.IsScaleUp == true)
			{
				// The coroutine starts before the scale-up because it records ScaleSize
				// synchronously up to its first yield. It therefore saves the pre-scale size and
				// restores it after ScaleUpTime.
				StartCoroutine(CorutineScaleReset(_Motion.ActionInfo.ScaleUpTime));
				CurrentTransform.localScale *= _Motion.ActionInfo.ScaleUpSize;
			}
		}
		AnimationObject.animation.wrapMode = _Motion.Animation_Wrap;
		// Speed is reset to 1 on every play; UpdateAttackSpeed can raise or lower it afterward for
		// attack clips.
		AnimationObject.animation[_Motion.Animation_Name].speed = 1f;
		_Motion.AnimationStartTime 		= 0f;
		
		_Motion.MoveStartPosition 		= CurrentTransform.position;
		
		switch(_ActionState)
		{
			case ActionState.ATTACK_1:
				_Motion.IsAttackType = true;
				break;
			case ActionState.ATTACK_2:
				_Motion.IsAttackType = true;
				break;
			case ActionState.ATTACK_3:
				_Motion.IsAttackType = true;
				break;
			case ActionState.ATTACK_4:
				_Motion.IsAttackType = true;
				break;
			case ActionState.SKILL_01:
				_Motion.IsAttackType = true;
				break;
			case ActionState.SKILL_02:
				_Motion.IsAttackType = true;
				break;
			case ActionState.SKILL_03:
				_Motion.IsAttackType = true;
				break;
			case ActionState.SKILL_04:
				_Motion.IsAttackType = true;
				break;
			case ActionState.BOSS_RAID_SKILL_ACTIVATING:
				_Motion.IsAttackType = true;
				break;
			case ActionState.BOSS_RAID_SKILL_CASTING:
				_Motion.IsAttackType = true;
				break;
			default:
				_Motion.IsAttackType = false;
				break;
		}

		CurrentAnimationData = _Motion;
		CurrentActionState = _ActionState;
		IsMotionMoveLock = false;
		// A motion's event, effect, sound and move flags are cleared on each play, so a reused
		// AnimationData fires them again from the start.
		for(int i = 0 ; i < _Motion.SendMsgList.Length ; i++)
		{
			_Motion.SendMsgList[i].AlreadyCall = false;
		}
		for(int i = 0 ; i < _Motion.EffectSetting.Length ; i++)
		{
			_Motion.EffectSetting[i].isEffect = false;
		}
		for(int i = 0; i < _Motion.SoundSetting.Length; ++i)
		{
			_Motion.SoundSetting[i].isSoundOn	= false;
		}
		for(int i = 0; i < _Motion.MoveSetting.Length; ++i)
		{
			_Motion.MoveSetting[i].IsMoveStart	= false;
		}
		
		resetPenetrateType();
		
		IsFirstAttack = false;
		
		IsHide	= _Motion.IsHideType;
	}
	
	/// <summary>
	/// Restores a uniform scale of ScaleSize on all three axes, so any non-uniform scale set in
	/// between is dropped.
	/// </summary>
	IEnumerator CorutineScaleReset(float _Time)
	{
		ScaleSize = CurrentTransform.localScale.x;
		
		yield return new WaitForSeconds(_Time);
		
		this.CurrentTransform.localScale = Vector3.one * ScaleSize;
	}
	
	public void EndNavMesh()//사망 시점에 네브메쉬 끄기
	{
		pNavMesh.enabled			= false;
	}
	
	/// <summary>
	/// Adds the base attack speed and all percentage modifiers, then divides by 100. For example,
	/// 100 + 0 + 20 + (-10) + 0 = 110 gives a clip speed of 1.1. The decrease terms lower the speed
	/// only when they hold negative values.
	/// </summary>
	void UpdateAttackSpeed( AnimationData _motion )
	{
		var _CurrentAttackSpeed 		= (Datas.atkSPD + OriginalAttackSpeedPersent + IncreaseAttackSpeedPersent + DecreaseAttackSpeedPersent + AwakenDecreaseAttackSpeedPersent)/100f;
		AnimationObject.animation[_motion.Animation_Name].speed 		= _CurrentAttackSpeed;
	}
	
	bool IsPlayAnimation(AnimationData _AnimationData)
	{
		if(_AnimationData == null)
		{
			return false;
		}
		if(AnimationObject == null)
		{
			return false;
		}
		
		if(AnimationObject.animation.IsPlaying(_AnimationData.Animation_Name) == true)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Cancelling becomes allowed once the elapsed time reaches the cancel time divided by the
	/// speed factor. For example, 0.6 / (150 / 100) = 0.4. A cancel time of zero or less never
	/// cancels, and a successful cancel also restores the scale.
	/// </summary>
	bool IsCancelMotion(AnimationData _motion, float _AttackSpeedPersent)
	{
		if(_motion == null || _motion.ActionInfo == null)
		{
			return false;
		}
		
		if(_motion.ActionInfo.AttackCancelTime <= 0f)
		{
			return false;
		}
		
		if(_motion.AnimationStartTime >= _motion.ActionInfo.AttackCancelTime/(_AttackSpeedPersent/100f))
		{
			CurrentTransform.localScale = Vector3.one * ScaleSize;

			return true;
		}
		
		return false;
	}
	
	public int getMonsterID()
	{
		return MonsterID;
	}
	
	/// <summary>
	/// Returns the monster to BATTLE_IDLE as soon as the current clip has stopped playing.
	/// </summary>
	void UpdateIdleState()
	{
		if(IsPlayAnimation(CurrentAnimationData) != true)
		{		
			//재생 중인 애니메이션이 없다면, 대기 상태 시작
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
	}
	
	/// <summary>
	/// When the spawn clip ends, the monster returns to idle and stops being spawn-type. The path
	/// and speed are reset only if the agent is enabled.
	/// </summary>
	void UpdateSpawnState()
	{
		if(IsPlayAnimation(CurrentAnimationData) != true)
		{
			resetNavMesh();
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			IsSpawnType = false;
		}
	}

	//----------------------------------------------------------------------------------------------------------------------------
}
