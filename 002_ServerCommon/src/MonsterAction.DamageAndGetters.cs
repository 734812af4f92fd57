/*
 * Holds a monster's combat helpers. It has formulas for normal and skill damage and a follow-up
 * correction for small results, and it raises boss stat stages from HP percent or elapsed clear
 * time. It swaps shaders for shadow mode and fades their alpha in a coroutine, runs electric-armor
 * pulses that hurt the player leader, and has many plain flag getters and setters.
 * SetShadowShaderChange and UpdateShadowColor share ShadowFadeVersion and ShadowColorMat.
 * BossHpRateCount is shared by both boss stage updaters and only ever grows. HitLeaderIDList
 * records each (attack kind, hero index) pair once.
 */
using UnityEngine;
using System.Collections;
using ServerCommon;
using System.Collections.Generic;

public partial class MonsterAction : MonoBehaviour
{
    #region Private Variables

    /// <summary>
    /// Bumped by every SetShadowShaderChange call. Each UpdateShadowColor coroutine copies the
    /// value when it starts and quits once it differs, so only fades started by the latest call
    /// keep writing colors.
    /// </summary>
    private int ShadowFadeVersion = 0;

    /// <summary>
    /// Walks every transform under AnimationObject, including itself, that has a renderer, and
    /// gives each material the EnemyShadowState shader in both branches. _IsSet only picks whether
    /// the "Shadow" child and the defence-shadow effect are hidden or shown, and which way alpha
    /// fades. A coroutine is started for every material visited, and each one captures whatever
    /// ShadowColorMat holds at that moment.
    /// </summary>
    private void SetShadowShaderChange(bool _IsSet)
    {
        ShadowFadeVersion++;
        Transform[] FindTransformList = AnimationObject.transform.GetComponentsInChildren<Transform>();


        for (int i = 0; i < FindTransformList.Length; i++)
        {
            if(FindTransformList[i].renderer != null)
            {
		        // Renderer.materials returns this renderer's own material instances, so shader
		        // changes here affect only this monster.
		        Material[] FindMaterialList = FindTransformList[i].renderer.materials;

                if (FindMaterialList == null)
                    continue;

                if(FindMaterialList.Length == 0)
                    continue;

                for (int v = 0; v < FindMaterialList.Length; v++)
                {
                    if (_IsSet)
                    {
                        FindMaterialList[v].shader = ManagerCS.instance.EnemyShadowState;

                        if (FindMaterialList[v].HasProperty("_Color"))
                        {
                            // ShadowColorMat is replaced only by materials that expose _Color.
                            // Otherwise the previous one is kept, and that is what the outline
                            // tint and the coroutine below work on.
                            ShadowColorMat = FindMaterialList[v];
                        }


                        CurrentTransform.FindChild("Shadow").gameObject.SetActive(false);

                        // In shadow mode the outline is kept almost transparent, at alpha 0.05.
                        if (ShadowColorMat.HasProperty("_OutlineColor"))
                        {
                            ShadowColorMat.SetColor("_OutlineColor", new Color(0, 0, 0, 0.05f));
                        }

                        if (ManagerCS.instance.FindTransform(CurrentTransform, "e_defence_shadow(Clone)") != null)
                        {
                            ManagerCS.instance.FindTransform(CurrentTransform, "e_defence_shadow(Clone)").renderer.enabled = false;
                        }

                        StartCoroutine(UpdateShadowColor(true));
                    }
                    else
                    {
                        // The shadow shader is set here too. The basic shader comes back only when
                        // the fade-in in UpdateShadowColor reaches full alpha.
                        FindMaterialList[v].shader = ManagerCS.instance.EnemyShadowState;

                        if (FindMaterialList[v].HasProperty("_Color"))
                        {
                            ShadowColorMat = FindMaterialList[v];
                        }

                        CurrentTransform.FindChild("Shadow").gameObject.SetActive(true);

                        if (ManagerCS.instance.FindTransform(CurrentTransform, "e_defence_shadow(Clone)") != null)
                        {
                            ManagerCS.instance.FindTransform(CurrentTransform, "e_defence_shadow(Clone)").renderer.enabled = true;
                        }

                        StartCoroutine(UpdateShadowColor(false));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns a green floating number under UI_BillboardObject and destroys it after 0.7 s.
    /// NumberStartTime and NumberTextDepth are shared with other number popups of this monster so
    /// overlapping numbers draw in order.
    /// </summary>
    public void SetLifeStealCount_Billboard(int _AbsorbCount)
    {
        GameObject NumberObject = NGUITools.AddChild(UI_BillboardObject, pBattleManager.DamageNumberResource);
        NumberObject.layer = LayerMask.NameToLayer("SubCamera_Layer");
        TweenPosition TP = NumberObject.GetComponent<TweenPosition>();
        // Integer Random.Range excludes its max, so the start height is 5, 15, 25 or 35, and the
        // tween rises 200 above it.
        TP.from.y = 5 + ((Random.Range(0, 4)) * 10);
        TP.to.z = -60;
        TP.to.y = 200 + TP.from.y;


        UILabel NumberLabel = NumberObject.GetComponent<UILabel>();
        NumberLabel.text = _AbsorbCount.ToString();

        NumberLabel.color = Color.green;
        NumberObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);

        // A number more than 0.7 s after the previous one resets depth to 5. Quicker ones stack:
        // three numbers within 0.7 s of each other after a pause get depths 5, 6 and 7.
        if ((Time.time - NumberStartTime) > 0.7f)
        {
            NumberTextDepth = 5;
        }
        else
        {
            NumberTextDepth += 1;
        }

        NumberLabel.depth = NumberTextDepth;

        NumberStartTime = Time.time;
        Destroy(NumberObject, 0.7f);


    }

    /// <summary>
    /// Fades _Color alpha of the material captured at start in 0.1 steps every 0.1 s. The RGB comes
    /// from the current trouble-data color (identical to ObjectColor in the first branch), and the
    /// starting alpha from ShadowColor.
    /// </summary>
    private IEnumerator UpdateShadowColor(bool _IsSet)
    {
        Material _TargetMat = ShadowColorMat;
        int _Version = ShadowFadeVersion;
        Color color = new Color(); 

			Color _CurrentColor = GetTroubleDataColor(TroubleDataList);

		
		if (_CurrentColor.Equals(ObjectColor) == true)
		{
			color = new Color(ObjectColor.r,  ObjectColor.g, ObjectColor.b, ShadowColor.a);
		}
		else
		{
			color = new Color(_CurrentColor.r, _CurrentColor.g, _CurrentColor.b, ShadowColor.a);
		}



        // Fade out: from alpha 1.0 it goes 0.9, 0.8 … until it drops to or below 0.02, is clamped
        // there and saved into ShadowColor. That is ten steps, about one second. If the start
        // alpha is already 0.02 or lower, the loop never runs and the material is left unchanged.
        if (_IsSet == true)
        {
            float _ColorAlpha = 0.02f;
            while (color.a > _ColorAlpha)
            {
                yield return new WaitForSeconds(0.1f);
                // A newer shader change ends this fade here, leaving the alpha wherever it
                // stopped.
                if (_Version != ShadowFadeVersion)
                    yield break;
                color.a -= 0.1f;

                if (color.a <= _ColorAlpha)
                {
                    color.a = _ColorAlpha;
                    ShadowColor = color;
                }


                _TargetMat.SetColor("_Color", color);
            }

        }
        else
        {
            // Start from the alpha the material currently has, and take at least one step so the
            // basic shader is always restored.
            if (_TargetMat.HasProperty("_Color"))
                color.a = Mathf.Min(color.a, _TargetMat.GetColor("_Color").a);
            color.a = Mathf.Min(color.a, 0.99f);
            // From 0.02 the alpha climbs 0.12, 0.22 … and after ten steps passes 1.0 and is
            // clamped. Only then is ShadowColor saved and the basic shader put back.
            while (color.a < 1.0f)
            {
                yield return new WaitForSeconds(0.1f);
                if (_Version != ShadowFadeVersion)
                    yield break;
                color.a += 0.1f;

                if (color.a >= 1.0f)
                {
                    color.a = 1.0f;
                    ShadowColor = color;
                    // Restores BasicState on every material of every renderer under
                    // AnimationObject, not only on the faded one. Default GetComponentsInChildren
                    // skips inactive objects.
                    Renderer[] _RendererList = AnimationObject.GetComponentsInChildren<Renderer>();
                    for (int r = 0; r < _RendererList.Length; r++)
                    {
                        Material[] _MaterialList = _RendererList[r].materials;
                        for (int m = 0; m < _MaterialList.Length; m++)
                        {
                            _MaterialList[m].shader = ManagerCS.instance.BasicState;
                        }
                    }
                }

                _TargetMat.SetColor("_Color", color);
            }

        }
    }

	/// <summary>
	/// Moves the monster to NotCollision_Layer for PASS_ACTION_TYPE motions. A null ActionInfo or
	/// any other motion type leaves the layer unchanged.
	/// </summary>
	private void setPenetrateType(AnimationData _AnimaitionData)
	{
		if (_AnimaitionData.ActionInfo == null)
			return;

        if (_AnimaitionData.ActionInfo.AttackMotionType == ATTACK_MOTION_TYPE.PASS_ACTION_TYPE)
        {
			gameObject.layer = LayerMask.NameToLayer("NotCollision_Layer");
        }
	}

	/// <summary>
	/// Reverts only from NotCollision_Layer, so any other layer set elsewhere is kept.
	/// </summary>
	private void resetPenetrateType()
	{
		if (gameObject.layer == LayerMask.NameToLayer("NotCollision_Layer"))
		{
            gameObject.layer = LayerMask.NameToLayer("Character_Layer");
		}
	}

    #endregion

    #region Public Functions

    public GameObject FindTargetObject()
    {
        return EnemyObject;
    }

    /// <summary>
    /// Length in seconds of the clip for the current animation. It needs that animation name to
    /// exist on AnimationObject.
    /// </summary>
    public float GetAnimationLength()
    {
        return AnimationObject.animation[CurrentAnimationData.Animation_Name].clip.length;
    }

    /// <summary>
    /// Sets IsMotionMoveLock when a living leader is right in front. The flag is cleared first, so
    /// the lock holds only while the ray still finds one.
    /// </summary>
    private void SetFrontRayCheck()
    {
        IsMotionMoveLock = false;

        // Reach grows with scale and agent radius: scale 2 and radius 1 give 2 × 0.5 + 1 = 2
        // units, cast from one unit above the monster's feet.
        float _RayDistance = (MonsterScale * (pNavMesh.radius / 2)) + 1.0f;

        Ray TempRay = new Ray(CurrentTransform.position + Vector3.up, CurrentTransform.forward);

        RaycastHit[] hits = Physics.RaycastAll(TempRay, _RayDistance);

       LeaderAction FindLeaderAction = null;

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.tag.Equals("LEADER") == true)
            {
                FindLeaderAction = hits[i].collider.GetComponent<LeaderAction>();


                // Dead leaders do not block, and the loop keeps checking later hits along the ray.
                if (FindLeaderAction.pLeaderData.CurrentHP > 0)
                {
                    IsMotionMoveLock = true;
                    return;
                }
            }
        }

    }

    public void SetTestMode()
    {
        IsTestMode = true;
    }

    /// <summary>
    /// Normal-hit damage against this monster, built in order: attack power plus bonus, with ±5%
    /// random spread unless fixed damage is on; minus scaled defence, floored at 0; critical
    /// multiplier; melee or ranged resistance; per-hit revision. Example without spread: atkPW 100,
    /// defPW 20, defence percents +10 and −30 give 20 × 0.8 = 16, so 84. Resistance 10 gives 75
    /// after truncation, and RevisionAtk1 120 gives 90.
    /// </summary>
    protected int GetNormalDamage(bool _IsDefenceIgnore, bool _IsCritical, CombatData _AttackCombatData, bool ImPet, int _AddAtkPW = 0)
    {
        int DamageAmount = 0;

        if (SceneStarter.bInGameNotRandomDamage == false)
        {
            DamageAmount = (int)((_AttackCombatData.atkPW + _AddAtkPW) * Random.Range(0.95f, 1.05f));
        }
        else
        {
            DamageAmount = (_AttackCombatData.atkPW + _AddAtkPW);
        }

        if (_IsDefenceIgnore == false)
        {
			// Both percent fields are summed, so a negative total lowers the effective defence.
			// Each step truncates toward zero.
			DamageAmount -= (int)((Datas.defPW) * (1.0f + (IncreaseDefensePersent + DecreaseDefensePersent) * 0.01f));

            if (DamageAmount < 0)
            {
                DamageAmount = 0;
            }
        }
        else
        {
            // With defence ignored, the popup text is skipped for stone-mode monsters and for pet
            // attacks.
            if (IsStoneMode == false  && ImPet == false)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Ignore DEF_text");
            }
        }

        if (_IsCritical == true)
        {
            // minCriD and maxCriD are percents: a roll of 150 multiplies the damage by 1.5.
            DamageAmount = (int)(DamageAmount * Random.Range(_AttackCombatData.minCriD, _AttackCombatData.maxCriD) * 0.01f);
        }


        if (_AttackCombatData.atkType == HeroAttackType.melee)
        {
            // Datas.a4 counts in hundredths of a percent point on top of resMelee. _ResValue is
            // floored at 0, so resistance above 100 gives 0 damage rather than a negative value.
            float _ResValue = 100.0f - (Datas.resMelee + Datas.a4 * 0.01f);

            if (_ResValue < 0.0f)
            {
                _ResValue = 0.0f;
            }
            DamageAmount = (int)(DamageAmount * _ResValue * 0.01f);

		
        }
        else
		{
			float _ResValue = 100.0f - (Datas.resRanged + Datas.a4 * 0.01f);

			if (_ResValue < 0.0f)
			{
				_ResValue = 0.0f;
			}
			DamageAmount = (int)(DamageAmount * _ResValue * 0.01f);

        }



        // An AttackNum outside 1–3 leaves the damage unscaled.
        if (_AttackCombatData.AttackNum == 1) //1타 일때 
        {
            DamageAmount = (int)(DamageAmount * (_AttackCombatData.RevisionAtk1 * 0.01f));
        }
        else if (_AttackCombatData.AttackNum == 2) // 2타 일때 
        {
            DamageAmount = (int)(DamageAmount * (_AttackCombatData.RevisionAtk2 * 0.01f));
        }
        else if (_AttackCombatData.AttackNum == 3) // 3타 일때 
        {
            DamageAmount = (int)(DamageAmount * (_AttackCombatData.RevisionAtk3 * 0.01f));
        }

        return DamageAmount;
    }

    /// <summary>
    /// Skill damage, which has no random spread before the critical roll. Only FATAL_BLOW and
    /// AWAKEN_FATAL_BLOW produce damage; any other type stays 0 through the critical and resistance
    /// steps. PRIMARY1 scales by its skill percent and adds flat skillpower; PRIMARY2 scales
    /// without the flat add. Example: atkPW 200, defPW 50, percents 0, PRIMARY1 at 150% and
    /// skillpower 30 give 150 × 1.5 + 30 = 255. With a3 = 1000 (resistance 90) the result is 229.
    /// </summary>
    protected int GetSkillDamage(bool _IsDefenceIgnore, bool _IsCritical, CombatData _AttackCombatData, int _AddAtkPW = 0)
    {
        int DamageAmount = 0;
		
			if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.FATAL_BLOW)
			{
				if (_IsDefenceIgnore == false)
				{
					DamageAmount = _AttackCombatData.atkPW + _AddAtkPW - (int)(Datas.defPW * (1.0f + ((IncreaseDefensePersent + DecreaseDefensePersent) * 0.01f)));

					if (DamageAmount < 0)
					{
						DamageAmount = 0;
					}



					// In the defence path, an attack kind other than PRIMARY1 or PRIMARY2 keeps
					// the post-defence value. In the defence-ignored path such a kind stays 0.
					if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1)
					{
						DamageAmount = (int)(DamageAmount * (_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f)) + _AttackCombatData.skillpower;
					}
					else if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2)
					{
						DamageAmount = (int)(DamageAmount * (_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f));

					}
				}
				else
				{
					if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1)
					{
                        DamageAmount = (int)((_AttackCombatData.atkPW + _AddAtkPW) * (_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f)) + _AttackCombatData.skillpower;
					}
					else if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2)
					{
                        DamageAmount = (int)((_AttackCombatData.atkPW + _AddAtkPW) * (_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f));
					}

					if (IsStoneMode == false)
					{
						CreateEffectText("Re_Effect/re_condition/new_text/Ignore DEF_text");
					}
				}
			}
			else if (_AttackCombatData.CollisionAfterSpecialSkillType == COLLISION_AFTER_SPECIAL_SKILL.AWAKEN_FATAL_BLOW)
			{
				if (_IsDefenceIgnore == false)
				{
					// Unlike FATAL_BLOW, the awakened variant scales defence by
					// DecreaseDefensePersent alone and leaves out IncreaseDefensePersent.
					DamageAmount = _AttackCombatData.atkPW + _AddAtkPW - (int)(Datas.defPW * (1.0f + ((DecreaseDefensePersent) * 0.01f)));

					if (DamageAmount < 0)
					{
						DamageAmount = 0;
					}



					if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1)
					{
						DamageAmount = (int)(DamageAmount * (_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f)) + _AttackCombatData.skillpower;
					}
					else if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2)
					{
						DamageAmount = (int)(DamageAmount * (_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f));

					}
				}
				else
				{
					if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY1)
					{
                        DamageAmount = (int)((_AttackCombatData.atkPW + _AddAtkPW) * (_AttackCombatData.PrimarySkillData.SkillPowerPersent * 0.01f)) + _AttackCombatData.skillpower;
					}
					else if (_AttackCombatData.AttackKind == ATTACK_KIND.PRIMARY2)
					{
                        DamageAmount = (int)((_AttackCombatData.atkPW + _AddAtkPW) * (_AttackCombatData.PrimarySkillData2.SkillPowerPersent * 0.01f));
					}

					if (IsStoneMode == false)
					{
						CreateEffectText("Re_Effect/re_condition/new_text/Ignore DEF_text");
					}
				}
			}

        if (_IsCritical == true)
        {
            DamageAmount = (int)(DamageAmount * Random.Range(_AttackCombatData.minCriD, _AttackCombatData.maxCriD) / 100.0f);
        }

        // One skill resistance for all attack types, in hundredths of a percent point and floored
        // at 0.
        float _ResValue = 100.0f - (Datas.a3 * 0.01f);

        if (_ResValue < 0.0f)
        {
            _ResValue = 0.0f;
        }
        DamageAmount = (int)(DamageAmount * _ResValue * 0.01f);

        return DamageAmount;
    }

    /// <summary>
    /// Post-processes a computed damage number by attacker power tier (atkPW below 100, below 200,
    /// or higher). Tiny results are replaced by a random value, and results under 20 get −2 to +2.
    /// Larger ones vary by 90–110% with integer division unless fixed damage is on.
    /// IsCorrectionDamage is cleared on every call and set only in the first two bands. Example:
    /// atkPW 150 and damage 4 give 2–10, damage 12 gives 10–14, and damage 50 gives 45–55.
    /// </summary>
    protected int GetCorrectionDamage(int _DamageNumber, int atkPW)
    {
        IsCorrectionDamage = false;

        if (atkPW < 100)
        {
            if (_DamageNumber <= 3)
            {
                IsCorrectionDamage = true;
                // The integer Random.Range max is exclusive, so this yields 1–5. The later tiers
                // yield 2–10 and 5–15, and the jitter is −2 to +2.
                _DamageNumber = Random.Range(1, 6);
            }
            else if (_DamageNumber < 20)
            {
                IsCorrectionDamage = true;
                _DamageNumber += Random.Range(-2, 3);

            }
            else
            {
                if (SceneStarter.bInGameNotRandomDamage == false)
                {
                    _DamageNumber = (_DamageNumber * Random.Range(90, 111)) / 100;
                }
            }

        }
        else if (atkPW < 200)
        {
            if (_DamageNumber <= 6)
            {
                IsCorrectionDamage = true;
                _DamageNumber = Random.Range(2, 11);
            }
            else if (_DamageNumber < 20)
            {
                IsCorrectionDamage = true;
                _DamageNumber += Random.Range(-2, 3);

            }
            else
            {
                if (SceneStarter.bInGameNotRandomDamage == false)
                {
                    _DamageNumber = (_DamageNumber * Random.Range(90, 111)) / 100;
                }
            }
        }
        else
        {
            if (_DamageNumber <= 10)
            {
                IsCorrectionDamage = true;
                _DamageNumber = Random.Range(5, 16);
            }
            else if (_DamageNumber < 20)
            {
                IsCorrectionDamage = true;
                _DamageNumber += Random.Range(-2, 3);

            }
            else
            {
                if (SceneStarter.bInGameNotRandomDamage == false)
                {
                    _DamageNumber = (_DamageNumber * Random.Range(90, 111)) / 100;
                }
            }
        }

        return _DamageNumber;
    }


    /// <summary>
    /// DEVIL-type monsters only. The stage is one past the index of the last tactic entry, in list
    /// order, whose hpRate is at or above the current HP percent. The stage's atk and def replace
    /// Datas only when it exceeds BossHpRateCount, so healing never lowers a stage. Example: rates
    /// 70 and 40 reach stage 1 at 55% HP and stage 2 at 35%.
    /// </summary>
    void UpdateBossStat()
    {
        if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE)
        {
            return;
        }

        int NowHpPersent = GetMonsterHpPersent();

        int CurrentCount = 0;

		for (int i = 0; i < bossHPTacticList.Count; i++)
		{
            if (bossHPTacticList[i].hpRate >= NowHpPersent)
            {
                CurrentCount = i + 1;
            }
		}

        if (BossHpRateCount < CurrentCount)
        {
            BossHpRateCount = CurrentCount;

            // Only attack and defence are copied from the stage. The index is stage minus one,
            // which is safe because the stage is then at least 1.
            Datas.atkPW = bossHPTacticList[BossHpRateCount - 1].abilities.atkPW;
            Datas.defPW = bossHPTacticList[BossHpRateCount - 1].abilities.defPW;

            CreateEffectObject("Re_Effect/buff/e_boss_rage", EFFECT_ROOT_TYPE.GROUND_TYPE);

            Debug.LogWarning(BossHpRateCount + " 스탯상태 현재 HP : " + MonsterHP);
        }
    }

    /// <summary>
    /// Same staging as UpdateBossStat, but keyed on entries whose timeSecs has been reached by
    /// ManagerCS.instance.clrtimesecs. Both methods share BossHpRateCount.
    /// </summary>
    void UpdateGuildTowerBossStat()
    {
        if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE)
        {
            return;
        }

        int NowGuildTowerStatTay = 0;

        for (int i = 0; i < bossHPTacticList.Count; i++)
        {
            if (bossHPTacticList[i].timeSecs <= ManagerCS.instance.clrtimesecs)
            {
				NowGuildTowerStatTay = i + 1;
            }
        }

        if (BossHpRateCount < NowGuildTowerStatTay)
        {
            BossHpRateCount = NowGuildTowerStatTay;

			Datas.atkPW = bossHPTacticList[BossHpRateCount - 1].abilities.atkPW;
			Datas.defPW = bossHPTacticList[BossHpRateCount - 1].abilities.defPW;

            CreateEffectObject("Re_Effect/buff/e_boss_rage", EFFECT_ROOT_TYPE.GROUND_TYPE);

            Debug.LogWarning(BossHpRateCount + " 스탯상태 현재 HP : " + MonsterHP);
        }
    }

    /// <summary>
    /// Truncated percent of max HP: 999 of 2000 gives 49. Zero or negative HP returns 0.
    /// </summary>
    public int GetMonsterHpPersent()
    {
        if (MonsterHP <= 0)
        {
            return 0;
        }

        return (int)(((float)MonsterHP * 100.0f) / (float)Datas.maxHp);
    }

    /// <summary>
    /// Casts a ray straight down from one unit above the target point. If no hit carries the
    /// MAP_COLLIDER tag, the agent is sent to EnemyObject's position instead.
    /// </summary>
    void SetDestination(Vector3 _TargetPosition)
    {
        RaycastHit[] _RayHit = Physics.RaycastAll(_TargetPosition + Vector3.up, Vector3.down * 2.0f);

        bool IsSuccess = false;

        for (int i = 0; i < _RayHit.Length; i++)
        {
            if (_RayHit[i].transform.tag.Equals("MAP_COLLIDER") == true)
            {
                IsSuccess = true;
                break;
            }
        }



        if (IsSuccess == false)
        {
            _TargetPosition = EnemyObject.transform.position;
        }

        pNavMesh.SetDestination(_TargetPosition);

    }

    /// <summary>
    /// True only when the animation's ActionInfo has IsInvensible set. Null data or a null
    /// ActionInfo count as false.
    /// </summary>
    private bool IsActionInvensibleType(AnimationData _AnimationData)
    {
        if (_AnimationData == null)
        {
            return false;
        }

        if (_AnimationData.ActionInfo == null)
        {
            return false;
        }


        if (_AnimationData.ActionInfo.IsInvensible)
        {
            return true;
        }

        return false;
    }

    public void SetIntroMode()
    {
        IsBossIntro = true;
    }

	/// <summary>
	/// Centre distance minus 70% of both controller radii, each scaled by its transform's x scale,
	/// when the enemy is a leader or defense crystal. Example: 5 units apart, leader radius 0.5 at
	/// scale 1 and own radius 1 at scale 2 leave 5 − 1.75 = 3.25. The result can go negative when
	/// the two overlap. A hidden leader reports 500.
	/// </summary>
	public float GetEnemyDistance()
	{
		float _Distance = Vector3.Distance(CurrentTransform.position, EnemyObject.transform.position);

        LeaderAction _LeaderChar = EnemyObject.GetComponent<LeaderAction>();

        if (_LeaderChar != null)
        {
			float CharacterRadius = (_LeaderChar.charController.radius * 0.7f * EnemyObject.transform.localScale.x) + (charController.radius * 0.7f * CurrentTransform.localScale.x);
			_Distance -= CharacterRadius;

            if (_LeaderChar.GetHide() == true)
            {
                _Distance = 500;
            }
        }
		else
		{
			DefenseCrystalAction _DefenseChar = EnemyObject.GetComponent<DefenseCrystalAction>();

			if(_DefenseChar != null)
			{
				float CharacterRadius = (_DefenseChar.charController.radius * 0.7f * EnemyObject.transform.localScale.x) + (charController.radius * 0.7f * CurrentTransform.localScale.x);
				_Distance -= CharacterRadius;
			}
		}


		return _Distance;
	}

    /// <summary>
    /// False when the enemy has no LeaderAction, for example a defense crystal.
    /// </summary>
    public bool GetEnemyShadow()
    {
        LeaderAction _LeaderChar = EnemyObject.GetComponent<LeaderAction>();

        if (_LeaderChar != null)
        {
            return _LeaderChar.GetShadowMode();
        }

        return false;
    }

    public bool GetEnemyReservationReady()
    {
        LeaderAction _LeaderChar = EnemyObject.GetComponent<LeaderAction>();

        if (_LeaderChar != null)
        {
            return _LeaderChar.GetReservationReady();
        }

        return false;
    }

    public void SetDefenseMonsterStart()
    {
        SpawnStartTime = 0.0f;
    }

    public float GetDefenseMonsterTime()
    {
        return SpawnStartTime;
    }

    // 방어전 방해 몬스터 속도 가속 디버프

    public void SetDefenseModeTimeDecrease(float _DecreaseTime)
    {
        // Clamped so the value never ends up above 0: −3 plus 5 becomes 0.
        SpawnStartTime += _DecreaseTime;

        if (SpawnStartTime > 0.0f)
        {
            SpawnStartTime = 0.0f;
        }
    }

    public void SetFirstAttack()
    {
        IsFirstAttack = true;
    }

    public bool GetFirstAttack()
    {
        return IsFirstAttack;
    }

    /// <summary>
    /// True when any record matches both the attack kind and the hero index. A null list always
    /// reports false.
    /// </summary>
    public bool GetHitID(ATTACK_KIND _Attack_Kind, int _ID)
    {
        if(HitLeaderIDList == null)
        {
            return false;
        }

        bool _IsSuccess = false;

        for (int i = 0; i < HitLeaderIDList.Count; i++)
        {
            if (HitLeaderIDList[i].AttackKind == _Attack_Kind && HitLeaderIDList[i].HeroIdx == _ID)
            {
                _IsSuccess = true;
            }
        }

        return _IsSuccess;
    }

    /// <summary>
    /// Adds the pair only when no record already matches, so each (kind, hero) appears once. With a
    /// null list nothing is recorded.
    /// </summary>
    public void SetHitID(ATTACK_KIND _Attack_Kind, int _ID)
    {
        if(HitLeaderIDList != null)
        {
            bool _IsSuccess = false;

            for (int i = 0; i < HitLeaderIDList.Count; i++)
            {
                if (HitLeaderIDList[i].AttackKind == _Attack_Kind && HitLeaderIDList[i].HeroIdx == _ID)
                {
                    _IsSuccess = true;
                    break;
                }
            }

            if (_IsSuccess == false)
            {
                Hit_ID_SaveCalss _NewID = new Hit_ID_SaveCalss();

                _NewID.AttackKind = _Attack_Kind;
                _NewID.HeroIdx = _ID;

                HitLeaderIDList.Add(_NewID);
            }

        }
    }

    public bool GetHide()
    {
        return IsHide;
    }

    public bool GetSilenceMode()
    {
        return IsSilenceMode;
    }

    public NavMeshAgent GetNavMesh()
    {
        return pNavMesh;
    }


    /// <summary>
    /// Heals the leader on _target by a life-steal amount. It skips an active RESERVATION passive
    /// on that leader and dead leaders. _target needs a LeaderAction component.
    /// </summary>
    public void SetLifeStealEffect(GameObject _target, int _absorbValue)
    {
        if (_target == null)
            return;

        LeaderAction _synergyItem = _target.GetComponent<LeaderAction>();
        PlayersData _pData = _synergyItem.pLeaderData;
        
        for (int i = 0; i < _pData.PassiveSkillList.Count; i++)
        {
            if (_pData.PassiveSkillList[i].PassiveType == AWAKENING_SKILL_TYPE.RESERVATION_TYPE && _pData.PassiveSkillList[i].IsPassiveActive == true)
            {
                return;
            }
        }

        if (_pData.CurrentHP <= 0)
            return;



        // Integer healing-rate bonus: 50 absorbed at a rate of 20 gives 50 + 1000 / 100 = 60.
        _absorbValue += (_absorbValue * _pData.Datas.addHealingRate / 100);

        // The popup shows the boosted amount even when the heal below is capped at maxHp.
        _synergyItem.SetLifeStealCount_Billboard(_absorbValue, -1);
        
        if((_pData.CurrentHP + _absorbValue) > _pData.Datas.maxHp)
        {
            _pData.CurrentHP = _pData.Datas.maxHp;
        }
        else
        {
            _pData.CurrentHP += _absorbValue;

        }
    }

    public bool GetLifeSteal()
    {
        return IsLifeSteal;
    }

    public float GetLifeStealPower()
    {
        return LifeStealPower;
    }

    public bool GetShadowMode()
    {
        return IsShadowMode;
    }

    public bool GetStoneMode()
    {
        return IsStoneMode;
    }

    public bool GetPetAwakenGoldenStatueMode()
    {
        return IsPetAwakenGoldenStatueMode;
    }

    public bool GetReservationReady()
    {
        return IsReservationReady;
    }

    public bool GetReservationActive()
    {
        return IsReservationActive;
    }

    public bool GetSeeWeekness()
    {
        return IsSeeWeekness;
    }

    public float GetSeeWeeknessDamagePower()
    {
        return SeeWeeknessDamagePower;
    }

    public float GetSeeWeeknessLifeStealPower()
    {
        return SeeWeeknessLifeStealPower;
    }

    public float GetSeeWeeknessChance()
    {      
        return SeeWeeknessChance;
    }

    public bool GetVampireArea()
    {
        return IsVampireArea;
    }

    public float GetVampireAreaLifeStealPower()
    {
        return VampireAreaLifeStealPower;
    }

    public bool GetIsPetAwakenWeaponChangeling()
    {
        return IsPetAwakenWeaponChangeling;
    }

    public bool GetIsPetAwakenDestroySoul()
    {
        return IsPetAwakenDestroySoul;
    }

	#endregion


	#region Unity Functions

	/// <summary>
	/// Per-frame electric-armor pulse. The timer builds up only while the action has started, the
	/// game has not ended and the armor is on. Past ElectricArmorCritTime it fires at the ManagerCS
	/// leader once that leader is alive, visible, not reservation-ready and within
	/// ElectricArmorDistance. The timer resets only on a pulse, so a waiting pulse fires on the
	/// first frame the leader qualifies.
	/// </summary>
	private void UpdateElectricArmorMode()
	{
		if (IsActionStart == false)
		{
			return;
		}

		if (pBattleManager.IsGameEndState() == true)
		{
			return;
		}


		if(IsElectricArmorMode == false)
		{
			return;
		}

		ElectricArmorTimer += Time.deltaTime;

		if(ElectricArmorTimer > ElectricArmorCritTime)
		{
			GameObject TargetObject = ManagerCS.instance.LeaderObject;

			Transform OpponentTransform = CurrentTransform;
			if(TargetObject == null)
			{
				return;
			}

			LeaderAction targetLeaderAction = TargetObject.GetComponent<LeaderAction>();

			if (targetLeaderAction.pLeaderData.CurrentHP <= 0)
			{
                return;
            }


            if (targetLeaderAction.GetShadowMode() == true)
            {
                return;
            }

			if (targetLeaderAction.GetReservationReady() == true)
			{
				return;
			}

			float Distance = Vector3.Distance(OpponentTransform.position, TargetObject.transform.position);

			if (Distance <= ElectricArmorDistance)
			{
				ElectricArmorTimer = 0.0f;

				GameObject ElectricArmor1_Effect = ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Electric_armor_monster") as GameObject;

				GameObject ElectricArmor2_Effect = ManagerCS.instance.LoadInGameResource("Re_Effect/buff/Electric_armor_monster_e") as GameObject;


				GameObject LeaderArmor = Instantiate(ElectricArmor2_Effect, TargetObject.transform.position, TargetObject.transform.rotation) as GameObject;
				LeaderArmor.transform.parent = TargetObject.transform;

				// Beam end points sit at each agent's height × x scale minus 1.3 above its feet. A
				// negative lengthScale, scaled to the gap, stretches the particles, and LookAt
				// aims them at the leader.
				Vector3 Player01_pos = OpponentTransform.position + Vector3.up * (((OpponentTransform.GetComponent<NavMeshAgent>().height * OpponentTransform.localScale.x) - 1.3f));
				Vector3 Player02_pos = TargetObject.transform.position + Vector3.up * ((TargetObject.GetComponent<NavMeshAgent>().height * TargetObject.transform.localScale.x) - 1.3f);

				float length_player = Vector3.Distance(Player01_pos, Player02_pos);

				GameObject ElectricArmorT = Instantiate(ElectricArmor1_Effect, Player01_pos, OpponentTransform.rotation) as GameObject;
				ElectricArmorT.transform.parent = OpponentTransform;

				ElectricArmorT.GetComponent<ParticleSystemRenderer>().lengthScale = -(length_player * 0.35f);

				ElectricArmorT.transform.LookAt(Player02_pos);


				// Damage is a percent of this monster's attack: atkPW 300 at 25% gives 75.
				float resultValue = (((Datas.atkPW) * ElectricArmorDamagePercent) / 100);


				if (targetLeaderAction == null)
				{
					return;
				}

				// Hands the leader this monster's PlayCombatData and transform together with the
				// computed amount.
				targetLeaderAction.SetElectricDamageCount(targetLeaderAction, PlayCombatData, (int)resultValue, CurrentTransform);

				EffectAction EffAct = LeaderArmor.GetComponent<EffectAction>();
				EffectAction EffAct2 = ElectricArmorT.GetComponent<EffectAction>();

				EffAct.setEffectAction(EffAct.ParticleDestroyTime, true);
				EffAct2.setEffectAction(EffAct2.ParticleDestroyTime, true);

			}

		}

	}

	/// <summary>
	/// Electric damage applied to this monster. An eye-catching, invincible or magic-shielded
	/// target takes nothing. Those flags and IsStoneMode are read from target, while StoneCount,
	/// effects and AddDamage use this instance. After damage, the HP gauge is shown per game type
	/// and a blue hit tint starts.
	/// </summary>
	public void SetElectricDamageCount(MonsterAction target, PlayersData pdata, int count, CombatData _AttackCombatData, Transform _AttackTransform)
	{
		if (target.bEyeCatchingActive == true)
		{
			return;
		}

		if (target.IsInvensible == true)
		{
			return;
		}

		if (target.IsMagicShieldMode == true)
		{
			return;
		}


		// Petrified: each hit only raises StoneCount and plays a hit effect, and it returns with
		// no damage until StoneMaxCount is reached. At that count, stone damage and then the
		// regular count are both applied.
		if (target.IsStoneMode == true)
		{
			StoneCount += 1;

			if(target.IsPetAwakenGoldenStatueMode)
			{
				GameObject _Effect = Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Hit))
				                                 , CurrentTransform.position, CurrentTransform.rotation) as GameObject;
			}
			else
			{
				GameObject _Effect = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_hit")
				                                 , CurrentTransform.position, CurrentTransform.rotation) as GameObject;
			}

			if (StoneCount >= StoneMaxCount)
			{
				// Find returns the first buff with the stone-damage type in either slot, so at
				// most one buff per slot has its start time pushed 100000 later.
				BuffObjectData _FindBuffObject = TroubleDataList.Find(delegate(BuffObjectData row) { return row.BuffType1 == BUFF_TYPE.STONE_DAMAGE_TYPE; });

				if (_FindBuffObject != null)
				{
					_FindBuffObject.BuffStartTime += 100000;
				}

				_FindBuffObject = TroubleDataList.Find(delegate(BuffObjectData row) { return row.BuffType2 == BUFF_TYPE.STONE_DAMAGE_TYPE; });

				if (_FindBuffObject != null)
				{
					_FindBuffObject.BuffStartTime += 100000;
				}

				StoneCount = 0;

				if (target.IsPetAwakenGoldenStatueMode)
				{
					GameObject _Effect = Instantiate(ManagerCS.instance.LoadInGameResource(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Broken))
					                                 , CurrentTransform.position, CurrentTransform.rotation) as GameObject;
				}
				else
				{
					GameObject _Effect = Instantiate(ManagerCS.instance.LoadInGameResource("Re_Effect/buff/e_Petrify_die")
                                    , CurrentTransform.position, CurrentTransform.rotation) as GameObject;
				}

                // StoneDamege is a percent of the attacker's atkPW: 200 at atkPW 100 gives 200
                // before the MonSynastryData adjustment.
                int _StoneDamage = (int)((StoneDamege) * _AttackCombatData.atkPW * 0.01f);

				_StoneDamage = (int)MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, _StoneDamage);
				
                AddDamage(_StoneDamage);




			}
			else
			{
				return;
			}
		}


		count = (int)MonSynastryData.GetDamageData(_AttackCombatData, _AttackTransform, count);

		AddDamage(count);


		// Tower-rush and defense games always show the gauge. Guild-tower and twist-dungeon games
		// hide it for DEVIL monsters and show it for the rest. Other modes show it for all but
		// DEVIL and BOSS monsters. Each time it is shown, HpGaugeStartTime is stamped.
		if (ManagerCS.instance.GameType == GAME_TYPE.TOWERRUSH_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
		{
			if (HP_Gauge != null)
			{
				HP_Gauge.gameObject.SetActive(true);
                HpGaugeStartTime = Time.time;
			}
		}
		else if (ManagerCS.instance.GameType == GAME_TYPE.GUILDTOWER_GAME_TYPE || ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
            if (MonsterType == MONSTER_TYPE.DEVIL_MONSTER_TYPE)
            {
                if (HP_Gauge != null)
                {
                    HP_Gauge.gameObject.SetActive(false);
                }
            }
            else
            {
                if (HP_Gauge != null)
                {
                    HP_Gauge.gameObject.SetActive(true);
                    HpGaugeStartTime = Time.time;
                }
            }
		}
		else
		{
			//모험모드	//시그마 모드 
			if (MonsterType != MONSTER_TYPE.DEVIL_MONSTER_TYPE && MonsterType != MONSTER_TYPE.BOSS_MONSTER_TYPE)
			{
				if (HP_Gauge != null)
				{
					HP_Gauge.gameObject.SetActive(true);
                    HpGaugeStartTime = Time.time;
				}
			}
		}

		// No tint starts while IsColorChange is already set or the monster is in shadow mode. The
		// tint keeps ShadowColor's alpha.
		if (IsColorChange == true)
		{
			return;
		}
		if (IsShadowMode == true)
		{
			return;
		}

        StartColorChangeTime = Time.time;
        IsColorChange = true;
        setObjectColor(new Color(0.278f, 0.611f, 1, ShadowColor.a));


	}
	#endregion
}
