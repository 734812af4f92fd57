/*
 * Runs the boss-raid side of a MonsterAction unit. Per-frame state handlers wait for the current
 * animation to finish, then return the boss to battle idle or fly idle. The timed skill move
 * interpolates from BossMovingStartPosition to BossMovingEndPostion over BossSkillEndTime seconds.
 * The boss is hidden or shown, and added to or removed from ManagerCS.instance.EnemyList, as its
 * move style changes; burrow effects are kept in MoSpecialEffectObjectList. The boss casting bar
 * and a four-layer HP gauge are driven from the same timers and HP fields. ResetBossRaidSkillInfo
 * and InitSahakan clear the shared timers, positions and flags back to the ground state.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.HitSkillEffects;

[System.Serializable]
public class BossRaidSkill
{
	/// <summary>
	/// Per-skill animation list; the fly-up handler reads entry 6 of BOSS_RAID_SKILL_LIST and
	/// element 1 of this array for its fly-idle motion.
	/// </summary>
	public AnimationData[] BOSS_RAID_SKILL_DATA;
}

public partial class MonsterAction : MonoBehaviour {

	/// <summary>
	/// Tracks one instantiated burrow effect. skillno is the lookup key, and isSetActive decides
	/// whether DeleteOrHideMoBossMoveEffect only hides the object (true) or destroys it and drops
	/// the entry (false).
	/// </summary>
	private class MoSpecialEffect
	{
		public int skillno;
		public GameObject EffectObj;
		public bool isSetActive;
	}

	#region Boss Raid Update Logic
	/// <summary>
	/// Called each frame while the boss performs a timed move skill; once elapsed time passes
	/// BossSkillEndTime it snaps to the end point and goes idle.
	/// </summary>
	private void UpdateBossRaidAction_BossRaidSkillMovingActivating()
	{
		if(BossSkillStartTime <= BossSkillEndTime)
		{
			BossSkillStartTime += Time.deltaTime;
			
			var delaytime = BossSkillEndTime - BossSkillDelayTime;
			
			var normal = (BossSkillStartTime - BossSkillDelayTime) / delaytime;
			normal = BossSkillStartTime / BossSkillEndTime;
				
			// The fraction used is elapsed over total time, so 0.5 s into a 2 s skill gives a
			// point a quarter of the way from start to end, passed through ManagerCS with a linear
			// ease type.
			Vector3 v = ManagerCS.instance.GetEaseCurve(BossMovingStartPosition, BossMovingEndPostion, normal, EaseType.linear);
			
			if(pNavMesh.enabled == true)
				pNavMesh.ResetPath();
			
			// While the delay is still positive the boss only counts it down and stays put.
			// Elapsed time keeps rising in the meantime, so when movement begins the target point
			// is already partway along the path.
			if(BossSkillDelayTime >= 0f)
			{
				BossSkillDelayTime -= Time.deltaTime;
			}
			else if(pNavMesh != null && pNavMesh.enabled == true)
			{
				// NavMeshAgent.Move takes an offset, so the step is the gap between the
				// interpolated point and where the boss stands now.
				pNavMesh.Move(v - CurrentTransform.position);
			}
		}
		else
		{
			//Common End Set
			CurrentTransform.position = BossMovingEndPostion;
			
			if(pNavMesh != null && pNavMesh.enabled == true)
				pNavMesh.ResetPath();
			
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
			
			Debug.LogWarning("BossRaidSkillMovingActivating End :: " + CurrentTransform.position.x + " : " + CurrentTransform.position.y + " : " + CurrentTransform.position.z);
		}
	}
	#endregion

	/// <summary>
	/// Once the take-off animation has stopped, the boss switches to the fly-idle state and drops
	/// out of EnemyList, so it cannot be targeted while airborne.
	/// </summary>
	private void UpdateBossRaidAction_BossRaidMoveToSky()
	{
		if(AnimationObject.animation.isPlaying == false)
		{
			if(pNavMesh.enabled == true)
				pNavMesh.ResetPath();
			
			SetAnimation(BOSS_RAID_SKILL_LIST[6].BOSS_RAID_SKILL_DATA[1], ActionState.BOSS_RAID_FLYIDLE);

			pBattleManager.MoBossObject.transform.FindChild("Shadow").gameObject.SetActive(false);

			if(ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
				ManagerCS.instance.EnemyList.Remove(pBattleManager.MoBossObject);
		}
	}
	
	private void UpdateBossRaidAction_BossRaidMoveToLanding()
	{
		if(AnimationObject.animation.isPlaying == false)
		{
			if(pNavMesh.enabled == true)
				pNavMesh.ResetPath();
			
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
	}
	
	/// <summary>
	/// Both burrow skills hide the model and its shadow once the burrow animation finishes, and the
	/// boss also leaves EnemyList.
	/// </summary>
	private void UpdateBossRaidAction_BossRaidBurrow()
	{
		if(AnimationObject.animation.isPlaying == false)
		{
			if(pNavMesh.enabled == true)
				pNavMesh.ResetPath();
			
			switch(CurrentBossSkill)
			{
			case (int)Mo_Sahakan_SkillNoType.BurrowAttack:
				SetHideBossAnimation(false);
				SetHideBossShadow(false);
				break;
			case (int)Mo_Sahakan_SkillNoType.BurrowDash:
				SetHideBossAnimation(false);
				SetHideBossShadow(false);
				break;
			}
			
			if(ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
				ManagerCS.instance.EnemyList.Remove(pBattleManager.MoBossObject);
		}
	}
	
	private void UpdateBossRaidAction_BossRaidUnBurrow()
	{
		if(AnimationObject.animation.isPlaying == false)
		{
			if(pNavMesh.enabled == true)
				pNavMesh.ResetPath();
			
			SetAnimation(BATTLE_IDLE_DATA, ActionState.BATTLE_IDLE);
		}
	}

	#region OrderTryDealtDamage
	
	/// <summary>
	/// Stamps this unit's cu_id as the target on the attacker's pending damage request before
	/// passing the request to MOConnection.
	/// </summary>
	private void OrderTryDealtDamage(CombatData _AttackCombatData)
	{
		_AttackCombatData.MoTryDealtDamage.target_cu_id = this.cu_id;
		MOConnection.instance.HitSkillEffects_TryDealtDamage(_AttackCombatData.MoTryDealtDamage);
	}
	
	#endregion

	
	#region Update Common Material Effect
	/// <summary>
	/// Fires each effect of a motion once, when AnimationStartTime reaches that effect's
	/// Effect_StartTime; isEffect marks it as fired. For example, with start times 0.2 and 0.5 and
	/// the animation at 0.3, only the first effect fires. An entry with null Effect_Data is never
	/// marked and is checked again on every call.
	/// </summary>
	private void UpdateBossRaidMotionEffect(AnimationData _Motion)
	{
		if(_Motion == null)
			return;
		
		if(IsAnimationPause == true)
			return;
		
		float EventTime = 0f;
		for(int i=0; i<_Motion.EffectSetting.Length; i++)
		{
			if(_Motion.EffectSetting[i].isEffect == true)
				continue;
			
			EventTime = _Motion.EffectSetting[i].Effect_StartTime;
			if(_Motion.AnimationStartTime >= EventTime)
			{
				if(_Motion.EffectSetting[i].Effect_Data != null)
				{
					//AttackMotion, SkillMotion
					_Motion.EffectSetting[i].Effect_Data.setNormalEffect();
					_Motion.EffectSetting[i].Effect_Data.SetEffectCollision(CurrentTransform, PlayCombatData);
					_Motion.EffectSetting[i].isEffect = true;
				}
			}
		}
	}
	#endregion

	#region StopBossRaidCurrentCastingLoop
	/// <summary>
	/// Destroys the spawned instances of every casting-loop effect that has already fired; the
	/// isEffect flags are left as they are.
	/// </summary>
	private void StopBossRaidCurrentCastingLoop()
	{
		if(BossCastingLoopAnimation == null)
			return;
		
		if(BossCastingLoopAnimation.EffectSetting == null)
			return;
		
		if(BossCastingLoopAnimation.EffectSetting.Length == 0)
			return;
		
		for(var _index = 0; _index < BossCastingLoopAnimation.EffectSetting.Length; _index++)
		{
			if(BossCastingLoopAnimation.EffectSetting[_index].Effect_Data != null
			   && BossCastingLoopAnimation.EffectSetting[_index].isEffect == true)
			{
				BossCastingLoopAnimation.EffectSetting[_index].Effect_Data.DestroyInstatiateObject();
			}
		}	
	}
	#endregion

	#region BossRaid Reset
	/// <summary>
	/// Clears the invisibility flag, skill number, timers and move endpoints; InitSahakan calls
	/// this before putting the boss back on the ground.
	/// </summary>
	private void ResetBossRaidSkillInfo()
	{
		bBossRaidInvisible = false;

		CurrentBossSkill = 0;
		
		BossSkillStartTime = 0f;
		BossSkillEndTime = 0f;
		BossSkillDelayTime = 0f;

		BossMovingStartPosition = new Vector3();
		BossMovingEndPostion = new Vector3();
	}
	#endregion
	
	
	#region BossAttackCasting
	/// <summary>
	/// Has an effect only for Enemy_Boss units. The first call turns on the casting bar with its
	/// interrupt child hidden. The flag set at the end is what BossSkillCastingNow reports.
	/// </summary>
	private void SetSkillCastingGauge(bool tf)
	{
		if(this.unitType != UnitCategory.Enemy_Boss)
			return;
		
		if (!pBattleManager.GetBossCastingBar().gameObject.activeSelf)
		{
			pBattleManager.GetBossCastingBar().gameObject.SetActive(true);
			pBattleManager.GetBossCastingBar().transform.FindChild("interrupt").gameObject.SetActive(false);
		}
		
		pBattleManager.GetBossCastingBar().transform.FindChild("front").gameObject.SetActive(tf);
		pBattleManager.GetBossCastingBar().transform.FindChild("frame").gameObject.SetActive(tf);
		pBattleManager.GetBossCastingBar().transform.FindChild("back").gameObject.SetActive(tf);
		
		pBattleManager.GetBossCastingBar().GetComponent<UISprite>().enabled = tf;
		pBattleManager.GetBossCastingLabel().gameObject.SetActive(tf);
		
		if(tf == true)
			bBossSkillCastingNow = true;
		else
			bBossSkillCastingNow = false;
	}
	
	private void UpdateSkillCastingGauge()
	{
		if(this.unitType != UnitCategory.Enemy_Boss)
			return;
		
		if( this.CurrentActionState != ActionState.BOSS_RAID_SKILL_CASTING
		   && this.CurrentActionState != ActionState.BOSS_RAID_SKILL_CASTING_LOOP)
			return;
		
		// The bar fill is elapsed over total casting time. With BossSkillEndTime at 0, the float
		// division gives infinity or NaN instead of throwing.
		pBattleManager.GetBossCastingBar().value = BossSkillStartTime / BossSkillEndTime;
	}
	#endregion
	
	#region Boss HP Gauge
	/// <summary>
	/// Shows boss HP as up to four stacked bars, each covering a quarter of max HP, with an "X"
	/// label for how many layers remain. For example, 600 of 1000 HP gives n = 0.6, so layer 3 and
	/// offset 0.5. Bars 0 and 1 are filled, bar 2 shows (0.6 - 0.5) * 4 = 0.4, and higher bars are
	/// hidden.
	/// </summary>
	private void UpdateMoBossHPGauge()
	{
		if(this.unitType != UnitCategory.Enemy_Boss)
			return;
		
		var _HPBarArray = pBattleManager.GetBossHPBar();
		if(_HPBarArray == null)
			return;
		
		var _HPLabel = pBattleManager.GetBossHPLabel();
		if(_HPLabel == null)
			return;

		var _HPLayer = pBattleManager.GetBossHPLayer();
		if(_HPLayer == null)
			return;
		
		if(this.Datas == null)
			return;
		
		float n = (float)(int)this.MonsterHP / (float)(int)this.Datas.maxHp;
		float _HPBarValue = 0f;
		UIProgressBar _HPBarGauge = null;
		int _layer = 0;
		
		float _complementary = 0f;
		
		// The comparisons are strict, so exactly 75% lands in layer 3 with that bar full (value
		// 1.0) rather than in layer 4 empty.
		if (n > 0.75f) 
		{
			_layer = 4;
			_complementary = 0.75f;
		}
		else if (n > 0.5f)
		{
			_layer = 3;
			_complementary = 0.5f;
		}
		else if (n > 0.25f) 
		{
			_layer = 2;
			_complementary = 0.25f;	
		}
		else if (n > 0f)
		{
			_layer = 1;
			_complementary = 0f;		}
		else // death
		{
			// At zero or negative HP the first bar is emptied, the upper layers are hidden and the
			// method returns early.
			_HPLayer.text = "X0";
			_HPBarArray[0].value = 0f;
			for(int i=1; i<_HPBarArray.Length; i++)
				_HPBarArray[i].gameObject.SetActive(false);
			
			_HPLabel.text = "0" + " / " + this.Datas.maxHp;
			return;
		}
		
		// Bars with an index below _layer are active and the rest are hidden. SetActive is called
		// only when the state really changes.
		for(int i=0; i<_HPBarArray.Length; i++)
		{
			if (i > _layer - 1) 
			{
				if (_HPBarArray[i].gameObject.activeSelf) 
				{
					_HPBarArray[i].gameObject.SetActive(false);
				}
			}
			else 
			{
				if (!_HPBarArray[i].gameObject.activeSelf) 
				{
					_HPBarArray[i].gameObject.SetActive(true);
				}
			}
		}
		
		// Requires the bar array to hold at least _layer entries, up to four.
		_HPBarGauge = _HPBarArray[_layer - 1];
		_HPBarValue = (n - _complementary) * 4;

		_HPLayer.text = "X" + _layer;
		_HPBarGauge.value = _HPBarValue;
		
		for(int i = 0; i < _layer - 1; i++)
			_HPBarArray[i].value = 1f;
		
		_HPLabel.text = this.MonsterHP + " / " + this.Datas.maxHp;
	}
	#endregion
	
	#region InitEntity
	/// <summary>
	/// Sets up this unit as a static object monster with _maxHP as both current and maximum HP. It
	/// clears the death record, sets the layer and tag, and attaches a billboard UI holding the
	/// enemy HP gauge (hidden) and five pooled damage-number objects.
	/// </summary>
	public void initObjectAction(int _maxHP)
	{
		if(pBattleManager == null)
		{
			// BattleManager is looked up by name only when no reference has been assigned yet.
			pBattleManager = GameObject.Find ("BattleManager").GetComponent<BattleManager>();
		}
		
		MonsterID					= 0;
		
		DieMonster_Data				= new DieMonsterInfo();
		DieMonster_Data.StageNo		= 0;
		DieMonster_Data.PositionIndex= 0;
			
		this.gameObject.layer		= LayerMask.NameToLayer("Character_Layer");
		CurrentTransform.tag		= "MONSTER";
		
		initNavMesh();
		
		Datas = new CombatUnitAbilities_InGame();
		Datas.curHp					= (Soccer.Inzaghi)_maxHP;
		Datas.maxHp					= (Soccer.Inzaghi)_maxHP;
		MonsterHP					= (Soccer.Inzaghi)_maxHP;
		
		this.HP_Gauge					= null;

		AnimationObject				= base.gameObject;
		AnimationResource			= null;
		CostumeResource				= null;
		
		startPos					= CurrentTransform.position;
		
		IsSpawnType					= false;
		
		// Height is taken as twice the controller's centre height; a centre at y = 1 gives height
		// 2, and the billboard then sits at 1.8.
		MonsterHeight				= this.charController.center.y * 2f;
		
		UI_BillboardObject			= Instantiate(pBattleManager.BillboardResource) as GameObject;
		UI_BillboardObject.transform.parent			= this.transform;
		UI_BillboardObject.transform.localPosition	= Vector3.up * (MonsterHeight * 0.9f);
		UI_BillboardObject.transform.localRotation	= Quaternion.identity;
		
		//set sub cam target
		ManagerCS.instance.ChangeLayersRecursively(UI_BillboardObject.transform, "SubCamera_Layer");

		HP_Gauge									= UI_BillboardObject.transform.FindChild("E_HP_Gauge").GetComponent<UIProgressBar>();
		HP_Gauge.gameObject.SetActive(false);

		UI_BillboardObject.transform.FindChild("L_HP_Gauge").gameObject.SetActive(false);
		
		GameObject newGO 							= null;
		for (int i = 0; i < 5; i++) {
			newGO 									= NGUITools.AddChild(this.UI_BillboardObject, pBattleManager.DamageNumberResource);
			newGO.layer								= LayerMask.NameToLayer("SubCamera_Layer");
			newGO.SetActive(false);
			
			DamageCountObjectList.Add(newGO);
		}
		
		// Dungeon games use the big damage popups, and other game types use the normal ones. Both
		// are parented to this unit and marked not to be destroyed so they can be reused.
		if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE) {
			NormalDamageObject						= Instantiate (pBattleManager.NormalBigDamageResource) as GameObject;
			CriticalDamageObject					= Instantiate (pBattleManager.CriticalBigDamageResource) as GameObject;
		}
		else {
			NormalDamageObject						= Instantiate (pBattleManager.NormalDamageResource) as GameObject;
			CriticalDamageObject					= Instantiate (pBattleManager.CriticalDamageResource) as GameObject;
		}
		
		NormalDamageObject.transform.parent			= CurrentTransform;
		EffectDestroy _ed = NormalDamageObject.GetComponent<EffectDestroy>();
		if(_ed != null)
			_ed.SetDontDestroy();
		NormalDamageObject.SetActive(false);
		
		CriticalDamageObject.transform.parent		= CurrentTransform;
		_ed = CriticalDamageObject.GetComponent<EffectDestroy>();
		if(_ed != null)
			_ed.SetDontDestroy();
		CriticalDamageObject.SetActive(false);
		
		IsSpawnObject								= false;
		IsActionStart								= true;
		
		MonsterType									= MONSTER_TYPE.MO_OBJECT_TYPE;
	}
	#endregion
	
	/// <summary>
	/// Hands the debuff type and duration to BattleManager.SetBossBuff as a coroutine run on this
	/// component, with the flag set to true.
	/// </summary>
	public void ReceiveDeBuff (HaveDeBuff data) {
		StartCoroutine(pBattleManager.SetBossBuff ((BUFF_TYPE) data.sType, data.duration, true));
	}
	
	/// <summary>
	/// Toggles the model only when its hierarchy state differs from the request.
	/// </summary>
	public void SetHideBossAnimation(bool _active)
	{
		if(this.AnimationObject.activeInHierarchy != _active)
			this.AnimationObject.SetActive(_active);
	}
	
	public void SetHideBossShadow(bool _active)
	{
		if(MoBossShadowObj.activeInHierarchy != _active)
			MoBossShadowObj.SetActive(_active);
	}
	
	public int GetCurrentBossSkill()
	{
		return CurrentBossSkill;
	}
	
	
	private void activeBossRaidFringeMode()
	{
		Texture BossRaidFringeTexture = ManagerCS.instance.LoadInGameResource("ToonLighting/toony_lighting_undead_boss") as Texture;
		
		Transform[] t = AnimationObject.transform.GetComponentsInChildren<Transform>();
		Material[] mat = null;
		for(int i=0; i<t.Length; i++)
		{
			if(t[i].renderer != null)
			{
				mat = t[i].renderer.materials;
				if(mat == null || mat.Length == 0) continue;
				for(int j=0; j<mat.Length; j++)
				{
					mat[j].SetTexture("_ToonShade", BossRaidFringeTexture);
				}
			}
		}
	}
	
	
	private void deactiveBossRaidFringeMode()
	{
		Texture _Original_Fringe_Texture = GameObject.Find("ToonLightTextureData").GetComponent<ToonLightSetCS>().ToonLightTexture; 
		ManagerCS.instance.setToonLightTexture(_Original_Fringe_Texture);
		
		Transform[] t = AnimationObject.transform.GetComponentsInChildren<Transform>();
		for(int i=0; i<t.Length; i++)
		{
			if(t[i].renderer != null)
			{
				ManagerCS.instance.ChangeCubemap(t[i].gameObject);
			}
		}
	}
	
	
	/// <summary>
	/// Instantiates up to three effect prefabs (target, main, dying) registered for the skill
	/// number. Each copy is parented to the boss with unit scale and recorded under that number.
	/// Only the target effect of the two burrow types is marked to be hidden instead of destroyed,
	/// and the dash burrow copy is placed 10 units forward on local z.
	/// </summary>
	private void CreateMoBossMoveEffect(int _skillno)
	{
		var MoBossEffectList = pBattleManager.FindMoBossEffectList(_skillno);
		if(MoBossEffectList == null)
			return;
		
		if(MoBossEffectList.targetEffectObj != null)
		{
			var originalEffectObj = MoBossEffectList.targetEffectObj;
			if(originalEffectObj == null)
				return;

			var _active = false;
			var offset = Vector3.zero;
			
			switch((MoSpeicalEffectNoType)_skillno)
			{
				case MoSpeicalEffectNoType.Sahakan_Burrow:
					_active = true;
					break;
				case MoSpeicalEffectNoType.Sahakan_DashBurrow:
					offset += new Vector3(0, 0, 10f);
					_active = true;
					break;
			}
			

			var _ed = new MoSpecialEffect();
			_ed.EffectObj = Instantiate(originalEffectObj) as GameObject;
			_ed.EffectObj.transform.parent = this.CurrentTransform;
			_ed.EffectObj.transform.localPosition = offset;
			_ed.EffectObj.transform.localScale = Vector3.one;
			
			_ed.skillno = _skillno;
			_ed.isSetActive = _active;
			MoSpecialEffectObjectList.Add(_ed);

		}
		
		if(MoBossEffectList.mainEffectObj != null)
		{
			var originalEffectObj = MoBossEffectList.mainEffectObj;
			if(originalEffectObj == null)
				return;
			
			var _active = false;
			var offset = Vector3.zero;

			var _ed = new MoSpecialEffect();
			_ed.EffectObj = Instantiate(originalEffectObj) as GameObject;
			_ed.EffectObj.transform.parent = this.CurrentTransform;
			_ed.EffectObj.transform.localPosition = offset;
			_ed.EffectObj.transform.localScale = Vector3.one;
			
			_ed.skillno = _skillno;
			_ed.isSetActive = _active;
			MoSpecialEffectObjectList.Add(_ed);
		}
		
		if(MoBossEffectList.dyingEffectObj != null)
		{
			var originalEffectObj = MoBossEffectList.dyingEffectObj;
			if(originalEffectObj == null)
				return;
			
			var _active = false;
			var offset = Vector3.zero;

			var _ed = new MoSpecialEffect();
			_ed.EffectObj = Instantiate(originalEffectObj) as GameObject;
			_ed.EffectObj.transform.parent = this.CurrentTransform;
			_ed.EffectObj.transform.localPosition = offset;
			_ed.EffectObj.transform.localScale = Vector3.one;
			
			_ed.skillno = _skillno;
			_ed.isSetActive = _active;
			MoSpecialEffectObjectList.Add(_ed);
		}
	}
	
	/// <summary>
	/// Effects marked isSetActive are only hidden, by looking up the first entry with the same
	/// skill number. All others are destroyed and removed from the list.
	/// </summary>
	private void DeleteOrHideMoBossMoveEffect(MoSpecialEffect _effect)
	{
		if(_effect.isSetActive == false)
		{
			Destroy(_effect.EffectObj);
			this.MoSpecialEffectObjectList.Remove(_effect);
		}
		else
		{
			SetActiveMoBossMoveEffect((MoSpeicalEffectNoType)_effect.skillno, false);
		}
	}
	
	/// <summary>
	/// Walks the list backwards because entries can be removed during the loop.
	/// </summary>
	private void DeleteOrHideAllMoBossMoveEffect()
	{
		for(int i=MoSpecialEffectObjectList.Count - 1; i>=0; i--)
		{
			DeleteOrHideMoBossMoveEffect(MoSpecialEffectObjectList[i]);
		}
	}
	
	/// <summary>
	/// Does nothing when no effect is registered for the type.
	/// </summary>
	private void SetActiveMoBossMoveEffect(MoSpeicalEffectNoType _type, bool _active)
	{
		var _effect = FindMoBossMoveEffect((int)_type);
		if(_effect == null)
			return;
		
		if(_effect.EffectObj.activeInHierarchy != _active)
			_effect.EffectObj.SetActive(_active);
	}
	
	private MoSpecialEffect FindMoBossMoveEffect(int _skillno)
	{
		return MoSpecialEffectObjectList.Find(row => row.skillno == _skillno);		
	}
	
	private List<MoSpecialEffect> FindMoBossMoveEffectList(int _skillno)
	{
		return MoSpecialEffectObjectList.FindAll(row => row.skillno == _skillno);		
	}
	
	/// <summary>
	/// Runs only in UNDERGROUND_CHARGE. The agent's path is cleared and the boss is pushed straight
	/// toward BossMovingEndPostion at fBossMoveSpeed per second, so speed 10 at 0.02 s per frame
	/// moves 0.2 units. Within 1 unit of the target it stops moving.
	/// </summary>
	private void UpdateBurrowMove()
	{
		if(BossMoveStyle == BossMoveStyle.UNDERGROUND_CHARGE)
		{
			this.pNavMesh.ResetPath();
			
			Vector3 _Dir = this.BossMovingEndPostion - this.CurrentTransform.position;
			
			if(_Dir.magnitude > 1.0f)
			{
				// bMoBossDashHeadUp makes the dash effect get created once per charge rather than
				// every frame, and makes it get hidden once on arrival.
				if(bMoBossDashHeadUp == false)
				{
					bMoBossDashHeadUp = true;
					
					if(FindMoBossMoveEffect((int)MoSpeicalEffectNoType.Sahakan_DashBurrow) == null)
						CreateMoBossMoveEffect((int)MoSpeicalEffectNoType.Sahakan_DashBurrow);
				}

				this.pNavMesh.Move(_Dir.normalized * fBossMoveSpeed * Time.deltaTime);
			}
			else
			{
				if(bMoBossDashHeadUp == true)
				{
					bMoBossDashHeadUp = false;
					
					var _effect = FindMoBossMoveEffect((int)MoSpeicalEffectNoType.Sahakan_DashBurrow);
					if(_effect != null)
					{
						DeleteOrHideMoBossMoveEffect(_effect);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the move style currently held in BossMoveStyle. On the ground the boss is shown, its
	/// burrow effects are cleared and it becomes targetable. Both underground styles set the
	/// invisibility flag, hide the model and shadow, and take the boss out of EnemyList.
	/// </summary>
	public void ReceiveRefreshBossRaid()
	{
		switch(BossMoveStyle)
		{
		case (BossMoveStyle)ServerCommon.Enums.BossMoveStyle.GROUND:
			SetHideBossAnimation(true);
			SetHideBossShadow(true);
			DeleteOrHideAllMoBossMoveEffect();
			
			if(!ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
				ManagerCS.instance.EnemyList.Add(pBattleManager.MoBossObject);
			break;
		case (BossMoveStyle)ServerCommon.Enums.BossMoveStyle.UNDERGROUND:
			bBossRaidInvisible = true;
			SetHideBossAnimation(false);
			SetHideBossShadow(false);
			
			if(ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
				ManagerCS.instance.EnemyList.Remove(pBattleManager.MoBossObject);

			break;
		case (BossMoveStyle)ServerCommon.Enums.BossMoveStyle.UNDERGROUND_CHARGE:
			bBossRaidInvisible = true;
			SetHideBossAnimation(false);
			SetHideBossShadow(false);
			
			if(ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
				ManagerCS.instance.EnemyList.Remove(pBattleManager.MoBossObject);
			break;
		}
	}
	
	public bool BossSkillCastingNow()
	{
		return bBossSkillCastingNow;
	}
	
	//for boss raid update boss hp gauge.
	public void SetBossIdx(int idx)
	{
		boss_Idx = idx;
	}
	public int GetBossIdx()
	{
		return boss_Idx;
	}	
	/// <summary>
	/// Returns the boss to a visible, targetable ground state. It re-initialises movement
	/// components, clears the skill timers and removes or hides all burrow effects.
	/// </summary>
	public void InitSahakan()
	{
		this.InitcharController();
		this.initNavMesh();
		
		this.ResetBossRaidSkillInfo();
		
		if(!ManagerCS.instance.EnemyList.Contains(pBattleManager.MoBossObject))
			ManagerCS.instance.EnemyList.Add(pBattleManager.MoBossObject);
		
		SetHideBossAnimation(true);
		SetHideBossShadow(true);

		BossMoveStyle = BossMoveStyle.GROUND;
		
		DeleteOrHideAllMoBossMoveEffect();
	}
	
	/// <summary>
	/// After re-initialising the controller and navigation agent, the boss is dropped to ground
	/// height y = 0, keeping x and z.
	/// </summary>
	public void ShieldSahakan()
	{
		this.InitcharController();
		this.initNavMesh();

		var _temp = this.CurrentTransform.position;
		_temp.y = 0;
		this.CurrentTransform.position = _temp;
	}
	
	/// <summary>
	/// Counts up while BossSkillActivatingStart is set. When the timer reaches
	/// BossSkillActivatingEndTime it clears the flag, resets the timer and passes false to the
	/// battle manager's leader and pet non-target calls.
	/// </summary>
	private void UpdateMovingActivatingState()
	{
		if(BossSkillActivatingStart == true)
		{
			BossSkillActivatingStartTime += Time.deltaTime;
			if(BossSkillActivatingStartTime >= BossSkillActivatingEndTime)
			{
				BossSkillActivatingStart = false;
				BossSkillActivatingStartTime = 0f;
				
				pBattleManager.AllLeaderNonTarget(false);
				pBattleManager.AllPetNonTarget(false);
			}
		}
	}
}
