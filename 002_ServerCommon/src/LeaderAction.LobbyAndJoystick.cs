/*
 * Sets up a leader or pet model for lobby-style display, reacts to trigger volumes during play,
 * and drives joystick or touch movement. The three Instane_Lobby* methods follow the same
 * sequence: clone the animation prefab under CurrentTransform, locate the AI_Leader, raise the
 * lobby flags, apply the costume, choose a scale, pick a lobby animation, optionally apply a toon
 * texture and switch the AI into lobby mode. CorutineSetLayer waits on the IsLobbyMode flag those
 * methods set. The movement code builds a no-enemy speed boost across frames in the shared
 * MoveAccel and MoveAccelStartTime fields.
 */
using System.Collections;
using System.Collections.Generic;
using ServerCommon.Tutorials;
using UnityEngine;

public partial class LeaderAction : ObjectActionManager
{
	/// <summary>
	/// Polls once per frame until an Instane_Lobby* method sets IsLobbyMode, then applies the
	/// layer. GetComponentsInChildren&lt;Transform&gt;() returns the root itself too, so the loop
	/// re-sets the root; inactive descendants are not returned by this overload and keep their old
	/// layer.
	/// </summary>
	public IEnumerator CorutineSetLayer(int _layerindex)
	{
		while (!IsLobbyMode)
		{
			yield return null;
		}

		this.gameObject.layer = _layerindex;

		Transform[] transforms = this.gameObject.GetComponentsInChildren<Transform>();
		for (int i = 0; i < transforms.Length; i++)
		{
			transforms[i].gameObject.layer = _layerindex;
		}
	}


	/// <summary>
	/// Builds a lobby model from the hero and costume resources for the given indices. _charsize 0
	/// to 3 picks one of four preset scales; any other value leaves CurrentTransform's scale as it
	/// was.
	/// </summary>
	public void Instane_LobbyAnimation(int _HeroIndex, int _CosIndex, int _charsize, LOBBY_ANIMATION_TYPE _anitype, Texture _toonTex)
	{
		GameObject tempAnimationResource = ManagerCS.instance.GetHeroResource(_HeroIndex, _CosIndex);
		GameObject tempCostumeResource = ManagerCS.instance.GetHeroSkin(_HeroIndex, _CosIndex);

		AnimationObject = Instantiate(tempAnimationResource) as GameObject;
		// The instance is named after the prefab with "(Clone)" stripped, so the name checks
		// further down compare against the prefab's name.
		AnimationObject.name = tempAnimationResource.name.Replace("(Clone)", string.Empty);

		AnimationObject.transform.parent = CurrentTransform;
		AnimationObject.transform.localPosition = Vector3.zero;
		AnimationObject.transform.localRotation = Quaternion.identity;
		// Assigning transform.parent keeps the world pose, so local position, rotation and scale
		// are reset afterwards, and the scale is copied from the prefab.
		AnimationObject.transform.localScale = tempAnimationResource.transform.localScale;
		// AlwaysAnimate keeps the animation running even when the model's renderers are off
		// screen.
		AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;

		// Find returns null when the AI_DATA/AI_LEADER path is absent, and the chained call then
		// throws; a missing AI_Leader component only yields null, which is checked before
		// SetLobbyMode.
		AI_Module = CurrentTransform.Find("AI_DATA/AI_LEADER").GetComponentInChildren<AI_Leader>();
		IsLobbyMode = true;
		IsLobbyAnimationPlay = false;
		CurrentTransform.tag = "LEADER";
		SetCostumeObject(tempCostumeResource);
		if(_charsize == 0)
			CurrentTransform.localScale = Vector3.one * LobbyScale;
		else if(_charsize == 1)
			CurrentTransform.localScale = Vector3.one * PostboxScale;
		else if(_charsize == 2)
			CurrentTransform.localScale = Vector3.one * StoreuiScale;
		else if(_charsize == 3)
			CurrentTransform.localScale = Vector3.one * DetailScale;
		// Only the x component is recorded, so the scale is treated as uniform.
		SetNormalSize(CurrentTransform.localScale.x);
		SetSize(GetNormalSize());
		bool _isChagneSizeUnit = false;
		// The first name in array order that the model name contains wins. For example, a name
		// containing "Despair" gives a uniform scale of 0.5. This replaces the _charsize scale,
		// but the normal size was already recorded from the earlier scale.
		string[] cname = {"Tyrant","Despair","Chaos","Demolish"};
		float[] newscale = {0.4f,0.5f,0.6f,0.4f};
		float targetcale = 0.0f;
		for(int i= 0; i< cname.Length; i++)
		{
			_isChagneSizeUnit = AnimationObject.name.Contains(cname[i]);
			if(_isChagneSizeUnit)
			{
				targetcale = newscale[i];
				break;
			}
		}
		if(_isChagneSizeUnit)
		{
			CurrentTransform.localScale = Vector3.one * targetcale;
		}
		// Animation types not listed here leave the current animation untouched.
		switch(_anitype)
		{
			case LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE: 
				SetLobbyIdleAnimation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_TYPE: 
				SetLobbyIdleAnimation2(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE: 
				SetLobbyIdle2Animation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_STUN_TYPE: 
				SetLobbyStunAnimation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_RUN_TYPE: 
				SetLobbyRunAnimation(); 
				break;
		}

		if(_toonTex != null)
			InitLobbyCubeMap(_toonTex);
		
		if(AI_Module != null)
			AI_Module.SetLobbyMode(true);

		tempAnimationResource = null;
		tempCostumeResource = null;
	}

	/// <summary>
	/// Same setup as Instane_LobbyAnimation, but uses already loaded objects. It returns without
	/// changing anything if either object is null.
	/// </summary>
	public void Instane_LobbyAnimation_LoadObject(GameObject _AnimationObject, GameObject _CostumeObject, Vector3 _LocalScale, LOBBY_ANIMATION_TYPE _anitype, Texture _toonTex = null)
	{
		if(_AnimationObject == null || _CostumeObject == null)
			return;
		
		AnimationObject = Instantiate(_AnimationObject) as GameObject;
		AnimationObject.name = _AnimationObject.name.Replace("(Clone)", string.Empty);

		AnimationObject.transform.parent = CurrentTransform;
		AnimationObject.transform.localPosition = Vector3.zero;
		AnimationObject.transform.localRotation = Quaternion.identity;
		AnimationObject.transform.localScale = _AnimationObject.transform.localScale;
		AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;

		AI_Module = CurrentTransform.Find("AI_DATA/AI_LEADER").GetComponentInChildren<AI_Leader>();
		IsLobbyMode = true;
		IsLobbyAnimationPlay = false;
		CurrentTransform.tag = "LEADER";
		SetCostumeObject(_CostumeObject);
		// Vector3.zero means "no scale given", and the clone's own local scale is used instead.
		// Any other value is applied as passed, before the name-based override.
		if(_LocalScale == Vector3.zero)
			CurrentTransform.localScale = AnimationObject.transform.localScale;
		else
			CurrentTransform.localScale = _LocalScale;
		SetNormalSize(CurrentTransform.localScale.x);
		SetSize(GetNormalSize());
		bool _isChagneSizeUnit = false;
		string[] cname = {"Tyrant","Despair","Chaos","Demolish"};
		float[] newscale = {0.4f,0.5f,0.6f,0.4f};
		float targetcale = 0.0f;
		for(int i= 0; i< cname.Length; i++)
		{
			_isChagneSizeUnit = AnimationObject.name.Contains(cname[i]);
			if(_isChagneSizeUnit)
			{
				targetcale = newscale[i];
				break;
			}
		}
		if(_isChagneSizeUnit)
		{
			CurrentTransform.localScale = Vector3.one * targetcale;
		}
		switch(_anitype)
		{
			case LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE: 
				SetLobbyIdleAnimation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_TYPE: 
				SetLobbyIdleAnimation2(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE: 
				SetLobbyIdle2Animation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_STUN_TYPE: 
				SetLobbyStunAnimation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_RUN_TYPE: 
				SetLobbyRunAnimation(); 
				break;
		}	
		if(_toonTex != null)
			InitLobbyCubeMap(_toonTex);
		if(AI_Module != null)
			AI_Module.SetLobbyMode(true);
	}

	/// <summary>
	/// Pet version of the hero setup. _HeroIndex selects both the pet resource and the pet skin,
	/// and there is no costume index.
	/// </summary>
	public void Instane_LobbyPetAnimation(int _HeroIndex, int _charsize, LOBBY_ANIMATION_TYPE _anitype, Texture _toonTex = null)
	{
		GameObject tempAnimationResource = ManagerCS.instance.GetPetResource(_HeroIndex);
		GameObject tempCostumeResource = ManagerCS.instance.GetPetSkin(_HeroIndex);

		AnimationObject = Instantiate(tempAnimationResource) as GameObject;
		AnimationObject.name = tempAnimationResource.name.Replace("(Clone)", string.Empty);

		AnimationObject.transform.parent = CurrentTransform;
		AnimationObject.transform.localPosition = Vector3.zero;
		AnimationObject.transform.localRotation = Quaternion.identity;
		AnimationObject.transform.localScale = tempAnimationResource.transform.localScale;
		AnimationObject.animation.cullingType = AnimationCullingType.AlwaysAnimate;

		AI_Module = CurrentTransform.Find("AI_DATA/AI_LEADER").GetComponentInChildren<AI_Leader>();
		IsLobbyMode = true;
		IsLobbyAnimationPlay = false;
		CurrentTransform.tag = "LEADER";
		SetCostumeObject(tempCostumeResource);
		if(_charsize == 0)
			CurrentTransform.localScale = Vector3.one * LobbyScale;
		else if(_charsize == 1)
			CurrentTransform.localScale = Vector3.one * PostboxScale;
		else if(_charsize == 2)
			CurrentTransform.localScale = Vector3.one * StoreuiScale;
		else if(_charsize == 3)
			CurrentTransform.localScale = Vector3.one * DetailScale;
		SetNormalSize(CurrentTransform.localScale.x);
		SetSize(GetNormalSize());
		bool _isChagneSizeUnit = false;
		string[] _cname = {"Tyrant","Despair","Chaos","Demolish"};
		float[] _newscale = {0.4f,0.5f,0.6f,0.4f};
		float targetcale = 0.0f;
		for(int i= 0; i< _cname.Length; i++)
		{
			_isChagneSizeUnit = AnimationObject.name.Contains(_cname[i]);
			if(_isChagneSizeUnit)
			{
				targetcale = _newscale[i];
				break;
			}
		}
		if(_isChagneSizeUnit)
		{
			CurrentTransform.localScale = Vector3.one * targetcale;
		}
		switch(_anitype)
		{
			case LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE: 
				SetLobbyIdleAnimation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_TYPE: 
				SetLobbyIdleAnimation2(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE: 
				SetLobbyIdle2Animation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_STUN_TYPE: 
				SetLobbyStunAnimation(); 
				break;
			case LOBBY_ANIMATION_TYPE.LOBBY_RUN_TYPE: 
				SetLobbyRunAnimation(); 
				break;
		}	

		if(_toonTex != null)
			InitLobbyCubeMap(_toonTex);

		if(AI_Module != null)
			AI_Module.SetLobbyMode(true);

		tempAnimationResource = null;
		tempCostumeResource = null;
	}

	/// <summary>
	/// Sets the shared toon light texture first, then calls ChangeCubemap on every object under
	/// AnimationObject that has a renderer. AnimationObject must already be instantiated.
	/// </summary>
	public void InitLobbyCubeMap(Texture _temTexture)
	{
		ManagerCS.instance.setToonLightTexture(_temTexture);
		Transform[] transforms = AnimationObject.transform.GetComponentsInChildren<Transform>();
		for(int i = 0; i < transforms.Length; i++)
		{
			if(transforms[i].renderer != null)
				ManagerCS.instance.ChangeCubemap(transforms[i].gameObject);
		}
	}

	/// <summary>
	/// Reuses a ClothChangeCS found under AnimationObject, or creates a child object carrying one,
	/// and names it after the costume before applying the costume. A null costume only logs an
	/// error.
	/// </summary>
	public void SetCostumeObject(GameObject _CostumeResource)
	{
		if(_CostumeResource != null)
		{
			ClothChangeCS myClothChanger = AnimationObject.GetComponentInChildren<ClothChangeCS>();
			if (myClothChanger == null) 
			{
				// Attach Cloth changer to get our costume changed.
				myClothChanger = new GameObject() { transform = { parent = AnimationObject.transform }, name = _CostumeResource.name } .AddComponent<ClothChangeCS>();
			}
			else
			{
				myClothChanger.transform.name = _CostumeResource.name;
			}
			myClothChanger.SetHeroCostume(AnimationObject,_CostumeResource);
		}
		else
		{
			Debug.LogError("CostumeResource Load ERROR");
		}
	}

	void OnTriggerEnter(Collider trigger)
	{	
		_OnTriggerEnter(trigger);
	}

	/// <summary>
	/// Stay is routed to the same handler as Enter, so each tag's action repeats on every physics
	/// step while the colliders overlap. For example, a GATE_COLLIDER pushes the leader again on
	/// each step.
	/// </summary>
	void OnTriggerStay(Collider trigger)
	{
		_OnTriggerEnter(trigger);
	}
	
	void _OnTriggerEnter(Collider trigger)
	{
		// Triggers are ignored until the action has started and for untagged objects.
		if(!IsActionStart)
			return;

		if (trigger.gameObject.CompareTag("Untagged"))
			return;
		
		if(trigger.gameObject.CompareTag("ENEMYSPAWN"))
		{
			trigger.gameObject.GetComponent<MonsterPattern>().SetActivePattern();
		}
		else if(trigger.gameObject.CompareTag("PORTAL"))
		{
			// In the basic-play tutorial with auto move on and storyIdx at 23 or more, reaching
			// the portal pauses the tutorial and does not change the map.
			if(TutorialManager.instance.CurrentTutorial == TutorialID.InGameBasicPlay)
			{
				if(ManagerCS.instance.IsAutoMoveMode && StoryBoard.instance.storyIdx >=23)
				{
					IsTutorialPause = true;
					TutorialManager.instance._BattleManager.SetAIButton();
					return;
				}
			}
			if(IsGameReady || IsTutorialPause)
				return;
			// The portal's parent must hold the PortalManager. The flag on pBattleManager is set
			// after GoNextMap, and the IsGameReady/IsTutorialPause check above blocks the
			// transition.
			trigger.gameObject.transform.parent.GetComponent<PortalManager>().GoNextMap();
			pBattleManager.IsNextSceneStart = true;
		}
		else if(trigger.gameObject.CompareTag("TUTORIAL"))
		{
			// Tutorial-tagged UI elements are skipped so that only world tutorial volumes are
			// handled.
			if(trigger.gameObject.GetComponent<UIButton>() != null)
				return;			
			if(trigger.gameObject.GetComponent<UIEventTrigger>() != null)
				return;
			// Enables the collider of every ENEMYSPAWN whose name equals the tutorial object's
			// idx. It advances the tutorial only if at least one matched, and it destroys the
			// trigger so it fires once.
			if(trigger.GetComponent<BoxCollider>().enabled)
			{
				bool issuccesstutorial = false;
				GameObject[] _tempobject = GameObject.FindGameObjectsWithTag("ENEMYSPAWN");
				if(_tempobject != null)
				{
					for(int i =0; i < _tempobject.Length; i++)
					{
						if(_tempobject[i].name == trigger.GetComponent<TutorialObject>().idx)
						{
							issuccesstutorial = true;
							_tempobject[i].GetComponent<BoxCollider>().enabled = true;
						}
					}
				}
				if(issuccesstutorial)
					StoryBoard.instance.SelectNextTutorial();
				Destroy(trigger.gameObject);
			}
		}
		else if(trigger.gameObject.CompareTag("GATE_ENTER"))
		{
			// Gate triggers sit two levels below the DevilGate. The trigger's parent is passed as
			// the gate piece, with the state taken from the tag.
			trigger.transform.parent.parent.GetComponent<DevilGate>().OpenGate(trigger.transform.parent.gameObject, GateState.ENTER);
		}
		else if(trigger.gameObject.CompareTag("GATE_ACCESS"))
		{
			trigger.transform.parent.parent.GetComponent<DevilGate>().OpenGate(trigger.transform.parent.gameObject, GateState.ACCESS);
		}
		else if(trigger.gameObject.CompareTag("GATE_CLOSE"))
		{
			trigger.transform.parent.parent.GetComponent<DevilGate>().OpenGate(trigger.transform.parent.gameObject, GateState.AWAY);
		}
		else if(trigger.gameObject.CompareTag("GATE_COLLIDER"))
		{
			// Moves the leader 0.3 along world z on each call.
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.3f);
		}
	}

	/// <summary>
	/// Restarts the no-enemy speed boost from zero and restarts its 0.1-second step timer.
	/// </summary>
	private void ResetMoveAccel()
	{
		MoveAccel = 0f;
		MoveAccelStartTime = Time.time;
	}

	private void UpdateJoystickMove(float _MoveSpeed)
	{
		// The direction update runs on every call, before the mode checks and even when the
		// movement itself returns early.
		SetLeaderDirection_Touched();

		if(ManagerCS.instance.IsJoypadMode)
		{
			if(!IsMMO_player)
			{
				Debug.Log("IsMMO_Player False");
				return;
			}

			if(pJoyStickManager == null) 
				return;

			if(pJoyStickManager.GetAxis().x != 0.0f || pJoyStickManager.GetAxis().y != 0.0f)
			{
				pNavMesh.ResetPath();

				// Stat speed deviates from 100 at a third of the rate. For example, movSPD 130
				// gives 100 + 30/3 = 110. The percentage bonuses are added to this, and the total
				// is divided by 100 to give a multiplier.
				float calculatemovspeed = (100.0f + (pLeaderData.Datas.movSPD - 100.0f) / 3.0f);
				Vector3 _CalculateMovSpeed = Vector3.zero;

				// Test mode moves at the plain rate with no boost, no dash effect and no server
				// move order.
				if(pBattleManager.TestMode)
				{
					pNavMesh.Move(CurrentTransform.forward * _MoveSpeed * ((calculatemovspeed 
					                                                        + IncreaseMoveSpeedPersent 
					                                                        + IncreaseMoMoveSpeedPersent 
					                                                        + DecreaseMoveSpeedPersent
					                                                        + OriginalMoveSpeedPersent)/ 100.0f) * Time.deltaTime);
				
					SetMoveSpeed(1.0f);
					SetDashObject(false);
					SetAnimation(RUN_DATA, false);

					return;
				}

				// With no enemies and no MoBossObject, the boost grows by 0.07 once more than 0.1
				// seconds have passed since the last step. It reaches 0.49 after seven steps, and
				// the eighth step clamps it to 0.5.
				if(ManagerCS.instance.EnemyList.Count == 0 && pBattleManager.MoBossObject == null)
				{
					if (Time.time - MoveAccelStartTime > 0.1f)
					{
						MoveAccelStartTime = Time.time;
						MoveAccel += 0.07f;
						if (MoveAccel > 0.5f)
						{
							MoveAccel = 0.5f;
						}
					}
					_CalculateMovSpeed = CurrentTransform.forward * _MoveSpeed * (1.0f + MoveAccel) 
						* ((calculatemovspeed + IncreaseMoveSpeedPersent + IncreaseMoMoveSpeedPersent + DecreaseMoveSpeedPersent + OriginalMoveSpeedPersent)/ 100.0f) 
							* Time.deltaTime;
					
					pNavMesh.Move(_CalculateMovSpeed);
					
					SetMoveSpeed(1.0f + MoveAccel);
					SetDashObject(true);
					
					// In this game type, the same move is also sent through OrderMoMove. The
					// distance is scaled by MaxTicTime instead of the frame time.
					if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
					{
						_CalculateMovSpeed = CurrentTransform.forward * _MoveSpeed * (1.0f + MoveAccel) 
							* ((calculatemovspeed + IncreaseMoveSpeedPersent + IncreaseMoMoveSpeedPersent + DecreaseMoveSpeedPersent + OriginalMoveSpeedPersent) / 100.0f) 
								* MaxTicTime;
						float _tempmovespeed = SetSpeed(1.0f + MoveAccel);	
						OrderMoMove(_CalculateMovSpeed, _tempmovespeed);
					}
				}
				else
				{
					_CalculateMovSpeed = CurrentTransform.forward * _MoveSpeed * ((calculatemovspeed + IncreaseMoveSpeedPersent + IncreaseMoMoveSpeedPersent + DecreaseMoveSpeedPersent + OriginalMoveSpeedPersent)/ 100.0f) * Time.deltaTime;
					pNavMesh.Move(_CalculateMovSpeed);
					SetMoveSpeed(1.0f);

					ResetMoveAccel();
					SetDashObject(false);
					if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
					{
						_CalculateMovSpeed = CurrentTransform.forward * _MoveSpeed * ((calculatemovspeed + IncreaseMoveSpeedPersent + IncreaseMoMoveSpeedPersent + DecreaseMoveSpeedPersent + OriginalMoveSpeedPersent)/ 100.0f) * MaxTicTime;
						// ResetMoveAccel has already run in this branch, so MoveAccel is 0 and
						// SetSpeed receives 1.0.
						float _tempmovespeed = SetSpeed(1.0f + MoveAccel);	
						OrderMoMove(_CalculateMovSpeed, _tempmovespeed);
					}
				}
				
				SetAnimation(RUN_DATA, false);
			}
		}
		else if(IsTouchMoveMode)
		{
			// Touch mode lets the nav agent path to PressTargetPosition. The boost here only
			// changes the animation speed and dash effect, grows by 0.06 per step up to 0.5, and
			// does not check MoBossObject.
			pNavMesh.ResetPath();
			pNavMesh.SetDestination(PressTargetPosition);
			if(pBattleManager.TestMode)
			{
				SetMoveSpeed(1.0f);
				SetDashObject(false);
				SetAnimation(RUN_DATA, false);
				return;
			}
			else
			{
				if(ManagerCS.instance.EnemyList.Count == 0)
				{
					if (Time.time - MoveAccelStartTime > 0.1f)
					{
						MoveAccelStartTime = Time.time;
						MoveAccel += 0.06f;
						if (MoveAccel > 0.5f)
						{
							MoveAccel = 0.5f;
						}
					}
					SetMoveSpeed(1.0f + MoveAccel);
					SetDashObject(true);
				}
				else
				{
					SetMoveSpeed(1.0f);
					ResetMoveAccel();
					SetDashObject(false);
				}
			}
			
			
			SetAnimation(RUN_DATA, false);		
		}
	}
}
