/*
 * Decides each frame how a leader character moves and sets the character up when it enters a
 * stage. The movement updates check in a fixed order: a movement lock forces battle idle, a
 * joystick order moves directly, a set bEnemyShadow ends the frame with no change, and then
 * auto-move steers the nav mesh agent toward a point chosen by AI_Module. When nothing moves the
 * character, it cycles between the battle-idle and idle animations. Touch and mouse input become
 * either a target to attack or a point to walk to, passed through IsTouchAttackMode,
 * IsTouchMoveMode and PressTargetPosition, which UpdateTouchAttack then consumes. The init methods
 * find scene managers, build shadow, dash, billboard and effect objects, and show or hide them
 * according to the view flag.
 */
using UnityEngine;
using System.Collections.Generic;


public partial class LeaderAction : ObjectActionManager {

	/// <summary>
	/// Returns true only when this call issued an auto-move toward AI_Module.GetRandDavilGatePos;
	/// the lock, joystick, shadow and touch branches all return false, so a caller can tell only
	/// whether the AI path was started this frame.
	/// </summary>
	bool UpdateGateMove () {
		// The lock is checked first so that no later branch can move a locked leader; it clears
		// the nav path and restarts the battle-idle timer that the idle cycle in UpdateMoveMode
		// reads.
		if (IsLeaderMoveLock == true) {
			resetNavMesh ();
			SetAnimation (BATTLE_IDLE_DATA, false);
			BattleIdleStartTime = Time.time;
			SetDashObject (false);
			return false;
		}
		
		// A joystick order wins over auto-move and moves the character at its current MoveSpeed,
		// but it still returns false.
		if (BoolMoveOrder () == true) {
			ManagerCS.instance.IsLeaderMove = true;
			UpdateJoystickMove (MoveSpeed);
			IsMove = true;
			return false;
		}
		
		if(bEnemyShadow==true)
		{
			return false;
		}
		
		// In MODUNGEON_GAME_TYPE this auto-move branch is skipped entirely, whatever
		// IsAutoMoveMode says.
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE && ManagerCS.instance.IsAutoMoveMode == true) {
			if (AI_Module.IsMove_Mode () == true) {
				// A move the player started by touch is left to finish, and the AI destination is
				// not applied over it.
				if (IsTouchMoveMode == true) {
					return false;
				}
				
				IsMove = true;
				ManagerCS.instance.IsLeaderMove = true;

				Vector3 ResultPosition = Vector3.zero;
				
				ResultPosition = AI_Module.GetRandDavilGatePos ();
				
				pNavMesh.SetDestination (ResultPosition);
				SetAnimation (RUN_DATA, false);
				SetLeaderMoveDirection ();
				
				// Accelerated auto-move uses a speed factor of 1.5 and normal auto-move uses 1.0;
				// the dash effect is hidden in both cases.
				if (AI_Module.IsMoveAccel_Mode () == true) {
					SetMoveSpeed (1.5f);
				} else {
					SetMoveSpeed (1.0f);
				}
				
				SetDashObject (false);
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Uses the same priority order as UpdateGateMove, but auto-move heads for a point in front of
	/// the current target, and when no branch moves the leader it runs the idle animation cycle
	/// below.
	/// </summary>
	void UpdateMoveMode () {
		if (IsLeaderMoveLock == true) {
			resetNavMesh ();
			SetAnimation (BATTLE_IDLE_DATA, false);
			BattleIdleStartTime = Time.time;
			SetDashObject (false);
			return;
		}
		
		if (BoolMoveOrder () == true) {
			ManagerCS.instance.IsLeaderMove = true;
			UpdateJoystickMove (MoveSpeed);
			IsMove = true;
			return;
		}
		
		if(bEnemyShadow==true)
		{
			return;
		}
		
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE && ManagerCS.instance.IsAutoMoveMode == true) {
			if (AI_Module.IsMove_Mode () == true) {
				if (IsTouchMoveMode == true) {
					return;
				}
				
				IsMove = true;
				ManagerCS.instance.IsLeaderMove = true;
				
				float Target_A_Distance = GetAttackTargetDistance ();
				
				Vector3 ResultPosition = Vector3.zero;
				
				// The front position is computed from the attack distance, so the leader stops
				// where it can strike; SetDestination also receives the target's own position.
				ResultPosition = AI_Module.Get_TargetFrontPosition (Target_A_Distance);
				SetDestination (ResultPosition, AI_Module.Get_TargetPosition ());
				
				SetAnimation (RUN_DATA, false);
				SetLeaderMoveDirection ();
				
				// 이동하는 자동진행 모드 입니다. 
				if (AI_Module.IsMoveAccel_Mode () == true) {
					SetMoveSpeed (1.5f);
				} else {
					SetMoveSpeed (1.0f);
				}
				
				SetDashObject (false);
				return;
			}
		}
		
		// Reaching this point means nothing moved the leader this frame, so the dash, the nav path
		// and the move acceleration are all cleared before the idle animations are chosen.
		SetDashObject (false);
		resetNavMesh ();
		ResetMoveAccel ();
		
		// bIdleMode true means the relaxed Idle animation was started; once it stops playing, or
		// if some other animation replaced it, the leader returns to Battle_Idle and the 3-second
		// timer restarts.
		if (bIdleMode == true) {
			if (CurrentAnimationData.Animation_Name.Equals ("Idle")) {
				if (IsPlayAnimation (CurrentAnimationData) == false) {
					SetAnimation (BATTLE_IDLE_DATA, false);
					BattleIdleStartTime = Time.time;
					bIdleMode = false;
				}
			} else {
				SetAnimation (BATTLE_IDLE_DATA, false);
				BattleIdleStartTime = Time.time;
				bIdleMode = false;
			}
		} 
			
		else {
			// After Battle_Idle has run for more than 3 seconds, Idle plays; for example, with
			// BattleIdleStartTime at 10.0, a frame at Time.time 13.5 gives 3.5 > 3 and switches to
			// Idle.
			if (CurrentAnimationData.Animation_Name.Equals ("Battle_Idle")) {
				if (Time.time - BattleIdleStartTime > 3) {
					SetAnimation (IDLE_DATA, false);
					bIdleMode = true;
				}
			} 
				
			else {
				// Any other animation, such as RUN_DATA left over from movement, is replaced by
				// Battle_Idle here; this is the only spot in the idle cycle that clears IsMove.
				SetAnimation (BATTLE_IDLE_DATA, false);
				BattleIdleStartTime = Time.time;
				IsMove = false;
				bIdleMode = false;
			}
		}
	}

	/// <summary>
	/// The MODUNGEON variant of UpdateMoveMode: joystick moves also reset the boss nav mesh,
	/// auto-move follows IsMO_AutoMoveMode, and every move or stop is also sent out through
	/// OrderMoMove or OrderMoStop.
	/// </summary>
	void UpdateMOMoveMode () {
		if (IsLeaderMoveLock == true) {
			resetNavMesh ();
			SetAnimation (BATTLE_IDLE_DATA, false);
			BattleIdleStartTime = Time.time;
			SetDashObject (false);
			return;
		}

		if (BoolMoveOrder () == true) {
			AI_Module.BossNavMeshReset();
			ManagerCS.instance.IsLeaderMove = true;
			UpdateJoystickMove (MoveSpeed);
			IsMove = true;
			return;
		}
		
		if(bEnemyShadow==true)
		{
			return;
		}

		if (ManagerCS.instance.IsMO_AutoMoveMode == true) {
			if (AI_Module.IsMove_Mode () == true) {
				
				// Only a character initialized with IsMMO_player true runs the auto-move path;
				// others return here without stopping or sending anything.
				if (IsMMO_player==false) {
					return;
				}

				if(ManagerCS.instance.PhantomObject!=null)
				{
					// PhantomObject must carry a LeaderAction component; while that component's
					// AnimationObject is active, this leader waits instead of auto-moving.
					if(ManagerCS.instance.PhantomObject.GetComponent<LeaderAction>().AnimationObject.activeSelf==true)//환영대장 공격중
							return;
				}

				if (IsTouchMoveMode == true) {
					return;
				}
			
				// When the boss has disappeared and bObjectCreation is false, the leader stops
				// locally and sends OrderMoStop before IsMove would be set, so it stays idle and
				// doesn't walk toward a missing target.
				if(MO_DungeonBossDisappear==true && bObjectCreation==false)
				{
					resetNavMesh ();
					SetBattleIdleAnimation ();
					StopAttack ();
					OrderMoStop();
					
					return;
				}
				
				IsMove = true;
				ManagerCS.instance.IsLeaderMove = true;
				
				float Target_A_Distance = GetAttackTargetDistance ();
				
				Vector3 ResultPosition = Vector3.zero;

				ResultPosition = AI_Module.Get_MOTargetFrontPosition (Target_A_Distance);

				// SetSpeed turns the base factor 1 plus MoveAccel into a percentage that is both
				// added into the predicted step and sent with OrderMoMove.
				float speedpersent = SetSpeed (1f+MoveAccel);
				pNavMesh.SetDestination (ResultPosition);

				// The predicted step is forward * MoveSpeed * (sum of five speed percentages /
				// 100) * MaxTicTime; for example, MoveSpeed 4, percentages adding to 100 and
				// MaxTicTime 0.2 give 0.8 units along forward. It uses the facing from before
				// SetLeaderMoveDirection runs below.
				Vector3 targetPosition = CurrentTransform.forward*MoveSpeed*((speedpersent + IncreaseMoveSpeedPersent + IncreaseMoMoveSpeedPersent + DecreaseMoveSpeedPersent + OriginalMoveSpeedPersent)/100f) * MaxTicTime;
				OrderMoMove (targetPosition, speedpersent);

				SetAnimation (RUN_DATA, false);
				SetLeaderMoveDirection ();



				if (AI_Module.IsMoveAccel_Mode () == true) {
					
					SetMoveSpeed (1.5f);
				} else {
					
					SetMoveSpeed (1.0f);
				}
				
				SetDashObject (false);
				return;
			}
		}
		
		// Reached whenever auto-move did not run; the boss nav mesh is reset, and in
		// MODUNGEON_GAME_TYPE a stop order is sent so other clients see the leader halt.
		AI_Module.BossNavMeshReset();
		
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
			OrderMoStop();
		}
		
		
		SetDashObject (false);
		resetNavMesh ();
		ResetMoveAccel ();
		
		if (bIdleMode == true) {
			if (CurrentAnimationData.Animation_Name.Equals ("Idle")) {
				if (IsPlayAnimation (CurrentAnimationData) == false) {
					SetAnimation (BATTLE_IDLE_DATA, false);
					BattleIdleStartTime = Time.time;
					bIdleMode = false;
				}
			} else {
				SetAnimation (BATTLE_IDLE_DATA, false);
				BattleIdleStartTime = Time.time;
				bIdleMode = false;
			}
		} 
			
		else {
			if (CurrentAnimationData.Animation_Name.Equals ("Battle_Idle")) {
				if (Time.time - BattleIdleStartTime > 3) {
					SetAnimation (IDLE_DATA, false);
					bIdleMode = true;
				}
			} 
				
			else {
				SetAnimation (BATTLE_IDLE_DATA, false);
				BattleIdleStartTime = Time.time;
				IsMove = false;
				bIdleMode = false;
			}
		}
	}
	
	/// <summary>
	/// Turns a new press into a target choice: a hit on a MONSTER, GOBLIN or TREASUREBOX object
	/// selects it for attack or chase, and a hit on MAP_COLLIDER sets a ground point to walk to.
	/// Joypad mode, the movement lock, a hovered UI element and open popups in MODUNGEON all stop
	/// it early.
	/// </summary>
	void UpdateTouchMove () {
		if (ManagerCS.instance.IsJoypadMode == true) {
			return;
		}
		
		if (IsLeaderMoveLock == true) {
			return;
		}
		
		// A non-null UICamera.hoveredObject means the pointer is over a UI widget, so the press
		// belongs to the UI and not to the world.
		if (UICamera.hoveredObject != null) {
			return;
		}
		
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
			if (PopupManager.CurrentPops.Count > 0) {
				return;
			}
		}
		
		// The attack distance is read once and used by every range check in this call.
		float Target_A_Distance = GetAttackTargetDistance ();
		
		// With no press in progress, every active touch is tried in order, and the first whose ray
		// hits a tagged object wins; its fingerId is stored so later frames follow only that
		// finger.
		if (IsTouchPressStart == false) {
			for (int TouchPressCount = 0; TouchPressCount < Input.touchCount; TouchPressCount++) {
				Vector3 touchPos = new Vector3 (Input.touches [TouchPressCount].position.x, Input.touches [TouchPressCount].position.y, 0);
				
				Ray pRay = pBattleManager.GetMainCameraRay (touchPos);
			
				RaycastHit[] hits;
				hits = Physics.RaycastAll (pRay, float.PositiveInfinity);
				// Enemy tags are searched in a full pass before map hits, so a monster standing on
				// the ground wins over the ground behind it, whatever order RaycastAll returns.
				for (int i = 0; i < hits.Length; i++) {
					
					if (hits [i].transform.tag.Equals ("MONSTER") || hits [i].transform.tag.Equals ("GOBLIN") || hits [i].transform.tag.Equals ("TREASUREBOX") ) {
						ResetTouchMove ();
						AI_Module.Set_TargetObject (hits [i].transform.gameObject);
						TouchFingerID = Input.touches [TouchPressCount].fingerId;
						IsTouchPressStart = true;
						
						SetTouchEffect (hits [i].transform.position);
						
						// A target already inside attack distance is attacked in place; otherwise
						// its current position becomes the walk destination.
						if (AI_Module.IsTargetRange (Target_A_Distance) == true) {
							
							IsTouchAttackMode = true;
						}
						
						else {
							PressTargetPosition = hits [i].transform.position;
							IsTouchMoveMode = true;
						}
					
						return;
					}
				}
				
				for (int i = 0; i < hits.Length; i++) {
					
					if (hits [i].transform.tag.Equals ("MAP_COLLIDER")) {
						ResetTouchMove ();
						PressTargetPosition = hits [i].point;
						
						AI_Module.Set_TargetObject (null);
						
						SetTouchEffect (hits [i].point);
						
						TouchFingerID = Input.touches [TouchPressCount].fingerId;
						IsTouchPressStart = true;
						IsTouchMoveMode = true;
						return;
					}
				}
			}
		} 
		
		else {
			// While a press is held, only the tracked finger is re-cast each frame, so dragging it
			// onto another enemy or ground point retargets the leader without a new tap.
			for (int TouchPressCount = 0; TouchPressCount < Input.touchCount; TouchPressCount++) {
				if (Input.touches [TouchPressCount].fingerId == TouchFingerID) {
					Vector3 touchPos = new Vector3 (Input.touches [TouchPressCount].position.x, Input.touches [TouchPressCount].position.y, 0);
					
					Ray pRay = pBattleManager.GetMainCameraRay (touchPos);
					
					RaycastHit[] hits;
					hits = Physics.RaycastAll (pRay, float.PositiveInfinity);
					
					for (int i = 0; i < hits.Length; i++) {
						if (hits [i].transform.tag.Equals ("MONSTER") || hits [i].transform.tag.Equals ("GOBLIN") || hits [i].transform.tag.Equals ("TREASUREBOX")) {
							ResetTouchMove ();
							AI_Module.Set_TargetObject (hits [i].transform.gameObject);
							
							SetTouchEffect (hits [i].transform.position);
							
							if (AI_Module.IsTargetRange (Target_A_Distance) == true) {
								
								IsTouchAttackMode = true;
							}
							
							else {
								PressTargetPosition = hits [i].transform.position;
								IsTouchMoveMode = true;
							}
							
							return;
						}
					}
					
					for (int i = 0; i < hits.Length; i++) {
						if (hits [i].transform.tag.Equals ("MAP_COLLIDER")) {
							ResetTouchMove ();
							PressTargetPosition = hits [i].point;
							
							SetTouchEffect (hits [i].point);
							AI_Module.Set_TargetObject (null);
							
							IsTouchMoveMode = true;
							return;
						}
					}
				}
			}
			
			// Reached when the tracked finger is gone or its ray hit nothing tagged; clearing the
			// flag makes the next frame scan all touches again.
			IsTouchPressStart = false;
		}
		
		
		
		// The left mouse button runs the same two-pass ray test every frame it is held; it is
		// reached only if the touch branches above did not return.
		if (Input.GetMouseButton (0) == true) {
			Ray pRay = pBattleManager.GetMainCameraRay (Input.mousePosition);

			RaycastHit[] hits;
			hits = Physics.RaycastAll (pRay, float.PositiveInfinity);
			
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].transform.tag.Equals ("MONSTER") || hits [i].transform.tag.Equals ("GOBLIN") || hits [i].transform.tag.Equals ("TREASUREBOX") ) {
					ResetTouchMove ();
					AI_Module.Set_TargetObject (hits [i].transform.gameObject);
					
					SetTouchEffect (hits [i].transform.position);
					
					if (AI_Module.IsTargetRange (Target_A_Distance) == true) {
						
						IsTouchAttackMode = true;
					}
					
					else {
						PressTargetPosition = hits [i].transform.position;
						IsTouchMoveMode = true;
					}
					
					return;
				}
			}
		
			for (int i = 0; i < hits.Length; i++) {
				if (hits [i].transform.tag.Equals ("MAP_COLLIDER")) {
					ResetTouchMove ();
					PressTargetPosition = hits [i].point;
					
					SetTouchEffect (hits [i].point);
					AI_Module.Set_TargetObject (null);
					
					IsTouchMoveMode = true;
					
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Consumes the flags set by UpdateTouchMove, in priority order: a held touch attack, a
	/// one-shot counter attack, a walk toward a point, and finally an automatic target search when
	/// auto-move is off and nothing is targeted.
	/// </summary>
	void UpdateTouchAttack () {
		if (ManagerCS.instance.IsJoypadMode == true) {
			return;
		}
		
		float Target_A_Distance = GetAttackTargetDistance ();
		
		if (IsTouchAttackMode == true) {
			// If the target has been removed, all touch state is cleared and the leader stops
			// pursuing.
			if (AI_Module.Get_TargetObject () == null) {
				ResetTouchMove ();
				
				return;
			}

			
			if (AI_Module.IsTargetRange (Target_A_Distance) == true) {
				SetLeaderAttackDirection ();
				StartAttack ();
			}
			else {
				// A target that has moved out of range is chased: touch state is reset and the
				// leader walks to the target's present position.
				ResetTouchMove ();
				
				PressTargetPosition = AI_Module.EnemyObject.transform.position;
				
				IsTouchMoveMode = true;
			}
			return;
		} 
		
		// The counter flag is cleared at once, so a counter attack is tried for one frame only and
		// then continues as a normal touch attack.
		if (IsCounterAttackMode == true) {
			IsCounterAttackMode = false;
		
			if (AI_Module.Get_TargetObject () == null) {
				ResetTouchMove ();
				return;
			}
			
			if (AI_Module.IsTargetRange (Target_A_Distance) == true) {
				SetLeaderAttackDirection ();
				StartAttack ();
				IsTouchAttackMode = true;
			}
			
			else {
				ResetTouchMove ();
				
				PressTargetPosition = AI_Module.EnemyObject.transform.position;
				
				IsTouchMoveMode = true;
			}
			return;
		}
		
		if (IsTouchMoveMode == true) {
			
			float Distance = Vector3.Distance (CurrentTransform.position, PressTargetPosition);
		
			// Arriving within 0.3 units of the destination ends the touch move; for example, a
			// leader 0.25 units from PressTargetPosition stops here.
			if (Distance <= 0.3f) {
				ResetTouchMove ();
				
				return;
			}
			
			// A ground move with no target just continues walking and skips the range check.
			if (AI_Module.Get_TargetObject () == null) {
				return;
			}
			
			// Once the chased target comes within attack distance, the move becomes an attack
			// without waiting to reach PressTargetPosition.
			if (AI_Module.IsTargetRange (Target_A_Distance) == true) {
				ManagerCS.instance.IsLeaderMove = true;
				IsTouchMoveMode = false;
				
				IsTouchAttackMode = true;
				
				SetLeaderAttackDirection ();

					
				StartAttack ();
			}
		}
		
		else if (ManagerCS.instance.IsAutoMoveMode == false && AI_Module.Get_TargetObject () == null) {
			// With manual control and no target, the nearest candidate within attack distance is
			// chosen; if none is found the leader stays put, otherwise it starts walking to that
			// target.
			ManagerCS.instance.IsLeaderMove = true;
			ResetTouchMove ();
			
			GameObject Find_Target = AI_Module.Find_TargetObject_InRange (Target_A_Distance,false);
			
			AI_Module.Set_TargetObject (Find_Target);
			
			if (AI_Module.Get_TargetObject () == null) {
				return;
			}
			
			PressTargetPosition = AI_Module.EnemyObject.transform.position;
			
			IsTouchMoveMode = true;
		}
	}

	/// <summary>
	/// Only the touch effect is instantiated here, and it starts hidden; ScreenDamageEffect and
	/// BackEffectObject keep the loaded resources as is, and the panel is found by name in the
	/// scene.
	/// </summary>
	void LoadEffectObject () {
		ScreenDamageEffect = ManagerCS.instance.LoadInGameResource ("Re_Effect/damage/e_pc_damage_screen") as GameObject;
		ScreenDamageEffectPanel = GameObject.Find ("ParticlePanel");
		
		UI_Touch_Effect_Object = ManagerCS.instance.LoadInGameResource ("Re_Effect/UI/e_UI_touch") as GameObject;
		UI_Touch_Effect_Object = Instantiate (UI_Touch_Effect_Object) as GameObject;
		
		UI_Touch_Effect_Object.SetActive (false);

		BackEffectObject = ManagerCS.instance.LoadInGameResource ("Re_Effect/event/e_back_effect") as GameObject;
	}
	
	/// <summary>
	/// Sets up a leader for a stage. Scene objects named BattleManager and JoystickManager and
	/// child paths AI_DATA/AI_LEADER, Shadow and the billboard gauges must exist, or the lookups
	/// fail; pLeaderData is assigned before Init and InitFirst, which read it.
	/// </summary>
	public void InitLeaderAction (int _SeedNumber, bool _IsView, GameObject _AnimationObject, GameObject _CostumeObject, PlayersData _LeaderData, bool _IsMMO_Player=true, bool _IsTest = false) {
		pBattleManager = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();

		IsMMO_player = _IsMMO_Player;
		
		pJoyStickManager = GameObject.Find ("JoystickManager").GetComponent<Joypad> ();
		
		// cve keeps the seed number; ClearSkillThird matches skills whose hero ID equals cve -
		// 1000, so a seed of 1005 pairs with hero ID 5.
		cve = _SeedNumber;
		
		// Strips the "(Clone)" suffix that Instantiate adds to names, then trims surrounding
		// whitespace.
		CurrentTransform.name = CurrentTransform.name.Replace ("(Clone)", string.Empty);
		CurrentTransform.name = CurrentTransform.name.Trim ();
		
		gameObject.layer = LayerMask.NameToLayer ("Character_Layer");
		CurrentTransform.tag = "LEADER";
		
		CreatureType = CREATURE_TYPE.LEADER_TYPE;
		
		_ObjectActionManagerType = ObjectActionManagerType.LeaderAction;
		
		AI_Module = CurrentTransform.Find ("AI_DATA/AI_LEADER").GetComponentInChildren<AI_Leader> ();
		
		initNavMesh (0.001f, charController.height);
		
		if (_IsTest == false) {
			Vector3 vTargetScale = ManagerCS.instance.FindHeroLocalScale(_LeaderData.Index);
			
			// A zero vector from FindHeroLocalScale is treated as no entry, and the scale falls
			// back to one.
			if(vTargetScale == Vector3.zero)
			{
				transform.localScale = Vector3.one;
			}
			else{
				transform.localScale = vTargetScale;
			}
		}
		
		AnimationResource = _AnimationObject;
		CostumeResource = _CostumeObject;
		
		StartPosition = CurrentTransform.position;
		
		if (pBattleManager.TestMode == false) {
			// The race string from the hero table is parsed by name into RaceType; Enum.Parse
			// throws if the string matches no member. Test mode always uses human.
			LeaderRace = (ServerCommon.RaceType)(int)System.Enum.Parse (typeof(ServerCommon.RaceType), TableManagerCS.instance.HeroTable.FindHeroBase (_LeaderData.Index).race);
		}
		
		
		else {
			LeaderRace = ServerCommon.RaceType.human;
		}
		
		if (_AnimationObject == null) {
			Debug.LogError (CurrentTransform.name + " : AnimationObject is Null ERROR!!!");
		}
		
		InitLeaderAnimationObject ();
		SetLeaderAnimationObject (HeroAnimationResourceType.Main);

		ShadowObject = CurrentTransform.FindChild ("Shadow").gameObject;
		Quaternion rot=new Quaternion();

		// The extra leader shadow is made only for MMO players; the prefab's rotation is read
		// before parenting and reapplied as the local rotation, and the shadow sits 0.008 above
		// the origin.
		if (IsMMO_player == true) {
			UnityEngine.Object Ptemp = ManagerCS.instance.LoadInGameResource ("Re_Effect/shadow/e_shadow_leader");
			ShadowObject_L = Instantiate (Ptemp) as GameObject;
			
			rot=ShadowObject_L.transform.rotation;
			ShadowObject_L.transform.parent = CurrentTransform;
			ShadowObject_L.transform.localPosition = new Vector3 (0f, 0.008f, 0.0f);
			ShadowObject_L.transform.localRotation = rot;
			
		}
		
		// The dash prefab's own position and rotation are reused as the local offset under the
		// leader.
		GameObject Dash_Temp = ManagerCS.instance.LoadInGameResource ("Re_Effect/event/e_dash_effect") as GameObject;
		Vector3 pos=Dash_Temp.transform.position;
			
		rot=Dash_Temp.transform.rotation;
			
		DashObject = Instantiate (Dash_Temp) as GameObject;
		
		DashObject.transform.parent = CurrentTransform;
		DashObject.transform.localPosition = pos;
		DashObject.transform.localRotation = rot;
		
		// Every particle system under the dash effect is collected into a new list on each init,
		// replacing any earlier one.
		ParticleSystem[]	particlesChildren = DashObject.transform.GetComponentsInChildren<ParticleSystem> ();
		
		DashParticles = new List<ParticleSystem> ();
		
		for (int i = 0; i < particlesChildren.Length; i ++) {
			DashParticles.Add(particlesChildren [i]);
		}
		
		SetDashObject (false);
		
		ContinuityLog.LogWarning ("다음 스테이지 들어옴", Time.time);
		
		LoadBillboardObject ();
		
		HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
		
		SetBattleIdleAnimation ();
		
		LoadEffectObject ();
		LoadDamageNumberObject ();
		LoadTalkBallonObject ();
		
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
			LoadNickNameObject ();
		}
		
		pLeaderData = _LeaderData;
		
		Init ();
		
		GravityAreaTarget.Clear ();
		
		// A visible leader gets AI mode, shadows, the HP gauge outside MODUNGEON, an enabled nav
		// agent and IsActionStart true; a hidden leader has all three gauges, its model and its
		// nav agent turned off.
		if (_IsView == true) {
			SetAiMode ();
			
			ShadowObject.SetActive (true);
			
			if (ShadowObject_L != null) {
				ShadowObject_L.SetActive (true);
			}
			
			if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
				HP_Gauge.gameObject.SetActive (false);
			} else {
				HP_Gauge.gameObject.SetActive (true);
			}
				
			AnimationObject.SetActive (true);
			
			pNavMesh.enabled = true;
			
			IsActionStart = true;
		}
		
		else {
			ShadowObject.SetActive (false);
			
			if (ShadowObject_L != null) {
				ShadowObject_L.SetActive (false);
			}
			
			HP_Gauge.gameObject.SetActive (false);
			
			UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive (false);
			UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive (false);
			
			AnimationObject.SetActive (false);
			
			pNavMesh.enabled = false;
			
			IsActionStart = false;
		}
		
		// The normal size is taken from the x scale, which was already set from the hero scale
		// table above.
		SetNormalSize (CurrentTransform.localScale.x);
		SetSize (GetNormalSize ());
		
		SetArrowNavigatorObject ();
		Shield_Gauge = UI_BillboardObject.transform.FindChild("S_HP_Gauge").GetComponent<UIProgressBar>();
		
		Reservation_HPGauge = UI_BillboardObject.transform.FindChild("D_HP_Gauge").GetComponent<UIProgressBar>();
		
		// IsLeaderStart lives on the shared ManagerCS, and InitFirst sets it to true, so after the
		// first leader runs it, later leaders skip it until other code clears the flag.
		if (ManagerCS.instance.IsLeaderStart == false) {
			InitFirst();
		}
		
		// 시너지 초기화
		_LeaderSynastryData.Init(_LeaderData.Index);
		// Both lookups depend on the Init call just above, and all three use the same hero index.
		SynastryHeroType = _LeaderSynastryData.GetSynastryGroup(_LeaderData.Index);
		SynastryKind = _LeaderSynastryData.GetSynastryType(_LeaderData.Index);
	}

	/// <summary>
	/// Replaces the list reference on the leader's data; the call does nothing if it comes before
	/// InitLeaderAction has set pLeaderData.
	/// </summary>
	public void AddPetBuffSkill(List<PetBuffData> _buffdata)
	{
		if (pLeaderData != null)
		{
			pLeaderData.PetBuffSkillData = _buffdata;
		}
	}

	public void AddPetAwakenSkill(List<AwakenPetSkillData> _dataList)
	{
		if (pLeaderData != null)
		{
			pLeaderData.AwakenPetSkillDataList = _dataList;
		}
	}
	
#region TestMode
	/// <summary>
	/// Test version of InitLeaderAction: it instantiates and parents the animation model itself,
	/// applies the costume, cubemaps and colors, and skips the creature type, hero scale lookup and
	/// synergy setup.
	/// </summary>
	public void InitTestPetLeaderAction (int _SeedNumber, bool _IsView, GameObject _AnimationObject, GameObject _CostumeObject, PlayersData _LeaderData, bool _IsMMO_Player=true, bool _IsTest = false) {
		pBattleManager = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();
		
		IsMMO_player = _IsMMO_Player;
		
		pJoyStickManager = GameObject.Find ("JoystickManager").GetComponent<Joypad> ();
		
		cve = _SeedNumber;
		
		CurrentTransform.name = CurrentTransform.name.Replace ("(Clone)", string.Empty);
		CurrentTransform.name = CurrentTransform.name.Trim ();
		
		gameObject.layer = LayerMask.NameToLayer ("Character_Layer");
		CurrentTransform.tag = "LEADER";
		
		AI_Module = CurrentTransform.Find ("AI_DATA/AI_LEADER").GetComponentInChildren<AI_Leader> ();
		
		initNavMesh (0.001f, charController.height);
		
		StartPosition = CurrentTransform.position;

		AnimationObject = Instantiate (_AnimationObject) as GameObject;
		
		if (pBattleManager.TestMode == false) {
			LeaderRace = (ServerCommon.RaceType)(int)System.Enum.Parse (typeof(ServerCommon.RaceType), TableManagerCS.instance.HeroTable.FindHeroBase (_LeaderData.Index).race);
		}
		
		
		else {
			LeaderRace = ServerCommon.RaceType.human;
		}
		
		if (AnimationObject == null) {
			Debug.LogError (CurrentTransform.name + " : AnimationObject is Null ERROR!!!");
		}
		
		else {
			AnimationObject.name = CurrentTransform.name;
			AnimationObject.transform.parent = CurrentTransform;
			AnimationObject.transform.localPosition = Vector3.zero;
			AnimationObject.transform.localRotation = Quaternion.identity;
			AnimationObject.transform.localScale = _AnimationObject.transform.localScale;
			// AlwaysAnimate keeps the legacy Animation component playing even while the model is
			// off screen.
			AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		}
		
		SetCostumeObject (_CostumeObject);
		
		Transform[] allTransform = AnimationObject.transform.GetComponentsInChildren<Transform> ();
		
		// Cubemaps are applied only to child transforms that have a renderer.
		for (int i = 0; i < allTransform.Length; i++) {
			if (allTransform [i].renderer != null) {
				ManagerCS.instance.ChangeCubemap (allTransform [i].gameObject);
			}
		}
		
		InitObjectColor ();
		
		ShadowObject = CurrentTransform.FindChild ("Shadow").gameObject;
		Quaternion rot=new Quaternion();
		if (IsMMO_player == true) {
			UnityEngine.Object Ptemp = ManagerCS.instance.LoadInGameResource ("Re_Effect/shadow/e_shadow_leader");
			ShadowObject_L = Instantiate (Ptemp) as GameObject;
			
			rot=ShadowObject_L.transform.rotation;
			ShadowObject_L.transform.parent = CurrentTransform;
			ShadowObject_L.transform.localPosition = new Vector3 (0f, 0.008f, 0.0f);
			ShadowObject_L.transform.localRotation = rot;
			
		}
		
		GameObject Dash_Temp = ManagerCS.instance.LoadInGameResource ("Re_Effect/event/e_dash_effect") as GameObject;
		Vector3 pos=Dash_Temp.transform.position;
		rot=Dash_Temp.transform.rotation;
		
		DashObject = Instantiate (Dash_Temp) as GameObject;
		
		DashObject.transform.parent = CurrentTransform;
		DashObject.transform.localPosition = pos;
		DashObject.transform.localRotation = rot;
		
		ParticleSystem[]	particlesChildren = DashObject.transform.GetComponentsInChildren<ParticleSystem> ();
		
		DashParticles = new List<ParticleSystem> ();
		
		for (int i = 0; i < particlesChildren.Length; i ++) {
			DashParticles.Add(particlesChildren [i]);
		}
		
		SetDashObject (false);
		
		ContinuityLog.LogWarning ("다음 스테이지 들어옴", Time.time);
		
		
		
		LoadBillboardObject ();
		
		HP_Gauge = UI_BillboardObject.transform.FindChild("L_HP_Gauge").GetComponent<UIProgressBar>();
		
		SetBattleIdleAnimation ();
		
		LoadEffectObject ();
		LoadDamageNumberObject ();
		
		LoadTalkBallonObject ();
		
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
			LoadNickNameObject ();
		}
		
		pLeaderData = _LeaderData;
		
		Init ();
		
		GravityAreaTarget.Clear ();
		
		if (_IsView == true) {
			SetAiMode ();
			
			ShadowObject.SetActive (true);
			
			if (ShadowObject_L != null) {
				ShadowObject_L.SetActive (true);
			}
			
			if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
				HP_Gauge.gameObject.SetActive (false);
			} else {
				HP_Gauge.gameObject.SetActive (true);
			}
				
			AnimationObject.SetActive (true);
			
			pNavMesh.enabled = true;
			
			IsActionStart = true;
		}
		
		else {
			ShadowObject.SetActive (false);
			
			if (ShadowObject_L != null) {
				ShadowObject_L.SetActive (false);
			}
			
			HP_Gauge.gameObject.SetActive (false);
			
			UI_BillboardObject.transform.FindChild("S_HP_Gauge").gameObject.SetActive (false);
			UI_BillboardObject.transform.FindChild("D_HP_Gauge").gameObject.SetActive (false);
			
			AnimationObject.SetActive (false);
			
			pNavMesh.enabled = false;
			
			IsActionStart = false;
		}
		
		SetNormalSize (CurrentTransform.localScale.x);
		SetSize (GetNormalSize ());
		
		SetArrowNavigatorObject ();
		Shield_Gauge = UI_BillboardObject.transform.FindChild("S_HP_Gauge").GetComponent<UIProgressBar>();
		
		Reservation_HPGauge = UI_BillboardObject.transform.FindChild("D_HP_Gauge").GetComponent<UIProgressBar>();
		
		if (ManagerCS.instance.IsLeaderStart == false) {
			InitFirst();
		}
	}
#endregion
	
	/// <summary>
	/// Sets the shared start flag before clearing third skills, so the skill reset runs once per
	/// start cycle.
	/// </summary>
	void InitFirst () {
		ManagerCS.instance.IsLeaderStart = true;
		
		ClearSkillThird ();
	}
	
	/// <summary>
	/// Only a leader with the A6, A10 or A13 passive rebuilds its list: it collects the shared
	/// third-skill entries whose hero ID equals cve - 1000, then clears each one and rebinds it to
	/// this leader's data and game object.
	/// </summary>
	void ClearSkillThird () {
		int Temp;
		if( IsCorrectPassive(AWAKENING_SKILL_TYPE.A6_TYPE, out Temp) 
			|| IsCorrectPassive(AWAKENING_SKILL_TYPE.A10_TYPE, out Temp) 
			|| IsCorrectPassive(AWAKENING_SKILL_TYPE.A13_TYPE, out Temp))			
		{
			skillThirdList.Clear();
			
			for (int i = 0; i < ManagerCS.instance.liSkillThird.Count; i++) {
				if (ManagerCS.instance.liSkillThird[i].GetHeroID() == cve - 1000) {
					skillThirdList.Add(ManagerCS.instance.liSkillThird[i]);
				}
			}
			
			for (int i = 0; i < skillThirdList.Count; i++) {
				skillThirdList [i].Clear ();
				skillThirdList [i].InitTargetData (pLeaderData, this.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Shows or hides the model, shadows and, outside MODUNGEON, the HP gauge; unlike init it
	/// leaves the nav agent and IsActionStart unchanged, and it reloads objects only when showing.
	/// </summary>
	public void SetLeaderView (bool _IsView) {
		AnimationObject.SetActive (_IsView);
		
		if (ManagerCS.instance.GameType != GAME_TYPE.MODUNGEON_GAME_TYPE) {
			HP_Gauge.gameObject.SetActive (_IsView);
		}
		
		ShadowObject.SetActive (_IsView);
		
		if(ShadowObject_L!=null)
		{
			ShadowObject_L.SetActive (_IsView);
		}
		
		if (_IsView == true) {
			SetReloadObjects ();
		}
	}
}
