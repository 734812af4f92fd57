/*
 * Builds the visuals for a status effect placed on a monster. One if/else-if chain on the
 * BUFF_TYPE and the pet-awaken flag picks prefab paths, spawns them at ground, head, hat or middle
 * roots through CreateEffectObject, shows a floating text through CreateEffectText and chooses a
 * tint. Pet-awaken branches get their paths and colors from AwakenPetSkillData, while the other
 * branches use fixed resource paths and fixed RGB values. Some types first call
 * DestroyOverlabBuffEffect or DestroyOverlabTroubleEffect, and a few change the monster's look
 * directly in ways the returned data does not record. The spawned objects and the tint go back to
 * the caller together in a BuffEffectData.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class MonsterAction : MonoBehaviour
{	
    #region Buff

    /// <summary>
    /// Buff Mesh trouble 가져오기 (Troble Object Create)
    /// </summary>
    private BuffEffectData InitBuffTroubleObjects(BUFF_TYPE _Type, bool _IsPetAwakenSkill = false )
    {
        // Collects the spawned objects and becomes BuffEffectList. Normally the order is Obj,
        // OtherObj, SubObj; for the pet silence case it holds one object per head bone found.
        List<GameObject> _Objects = new List<GameObject>();

        // Primary effect object. It stays null for branches that spawn nothing: plain
        // STONE_DAMAGE_TYPE, pet ATK_POWER_DOWN_TYPE, pet CURSE_ADD_DAMAGE_TYPE,
        // BOSSRAID_FRINGE_TYPE, or any unmatched type. It is still added to the list at the end.
        GameObject Obj = null;
        // Second object, set only by the freeze, electric armor and weakness branches; it is added
        // to the list only when non-null.
        GameObject SubObj = null;
        // Extra object, set only by the plain horror, attack-down, defence-down, silence and curse
        // branches; it is added only when non-null.
        GameObject OtherObj = null;

        //Buff Color Setting
        Color _effectColor = Color.clear;

        // Buff
        if (_Type == BUFF_TYPE.ATK_SPEED_UP_TYPE)
        {
            // Called before the new effect is spawned, so whatever it clears for this type cannot
            // include the object created on the next line.
            DestroyOverlabBuffEffect(BUFF_TYPE.ATK_SPEED_UP_TYPE);
            
            // Buff visuals sit at the ground root. Nothing from CreateEffectText is stored in the
            // returned list, so the text is not part of BuffEffectList.
            Obj = CreateEffectObject("Re_Effect/buff/attack_speed", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/ATK Speed Up_text");
        }
        else if (_Type == BUFF_TYPE.MOV_SPEED_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.MOV_SPEED_UP_TYPE);
 
            Obj = CreateEffectObject("Re_Effect/buff/e_speed_up", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Speed Up_text");
        }
        else if (_Type == BUFF_TYPE.ATK_POWER_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.ATK_POWER_UP_TYPE);
 
            Obj = CreateEffectObject("Re_Effect/buff/attack_power", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/ATK Up_text");
        }
        else if (_Type == BUFF_TYPE.DEF_POWER_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.DEF_POWER_UP_TYPE);
 
            Obj = CreateEffectObject("Re_Effect/buff/defence_up", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/DEF Up_text");
        }

        else if (_Type == BUFF_TYPE.CRI_CHANCE_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.CRI_CHANCE_UP_TYPE);
            Obj = CreateEffectObject("Re_Effect/buff/critical", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Critical Up_text");
        }
        else if (_Type == BUFF_TYPE.INVINSIBLE_TYPE)
        {
            // Invincible and anger (the next branch) spawn the same prefab and the same text, and
            // neither clears an earlier effect first.
            Obj = CreateEffectObject("Re_Effect/buff/shild_invincible", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Invincible_text");
        }
        else if (_Type == BUFF_TYPE.ANGER_TYPE)
        {
            Obj = CreateEffectObject("Re_Effect/buff/shild_invincible", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Invincible_text");
        }
        // Trouble
        else if (_Type == BUFF_TYPE.FREEZE_DAMAGE_TYPE)
        {
            // Each trouble type forks on _IsPetAwakenSkill. The pet branch asks AwakenPetSkillData
            // for paths and color and passes ShadowColor.a, so the returned tint keeps the current
            // shadow alpha.
            if (_IsPetAwakenSkill)
            {
                // Pet freeze spawns two ground objects, stored as Obj and SubObj, and both end up
                // in the list.
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Create), EFFECT_ROOT_TYPE.GROUND_TYPE);
                SubObj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);

                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_ice_smoke_loop", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Frozen_text");
                
                SubObj = CreateEffectObject("Re_Effect/re_condition/e_ice_mesh", EFFECT_ROOT_TYPE.GROUND_TYPE);
                
                // Fixed RGB tint; the alpha comes from ShadowColor, so only the color channels are
                // set here. FROST_TYPE's plain branch uses the same values.
                _effectColor = new Color(0.49f, 0.81f, 0.92f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.STONE_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Text));
            }
            else
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Petrify_text");
            }

            // Runs in both the pet and plain petrify branches and changes the monster's texture
            // outside the returned data. The plain branch spawns no object, so Obj stays null and
            // the list holds just that null.
            SetStoneTextureChange(true);
        }
        else if (_Type == BUFF_TYPE.CONFUSION_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                // Swaps the monster's animation object to the Chicken resource before the around
                // effect spawns. This pet branch sets no tint, so BuffColor stays Color.clear.
                setMonsterAnimationObject(HeroAnimationResourceType.Chicken);

                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Text));
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_chaos", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Chaos_text");
                // Confusion, shock, move-speed-down and attack-speed-down share this same fixed
                // tint in their plain branches.
                _effectColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.STUN_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                // Stun attaches to the head root in both branches, and neither branch sets a tint.
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DrunkenMove_Around), EFFECT_ROOT_TYPE.HEAD_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DrunkenMove_Text));

                // _effectColor = 머리에 표시하므로 없음
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_stun_condition_01", EFFECT_ROOT_TYPE.HEAD_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Stun_text");
            }
        }
        else if (_Type == BUFF_TYPE.HORROR_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.SummonGhost_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.SummonGhost_Text));
            }
            else
            {
                // Fear uses two objects: the upper one at the hat root as Obj and the lower one on
                // the ground as OtherObj.
                Obj = CreateEffectObject("Re_Effect/buff/Fear_up", EFFECT_ROOT_TYPE.HAT_TYPE);
                OtherObj = CreateEffectObject("Re_Effect/buff/Fear_down", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Fear_text");
            }
        }

        // Damage type
        else if (_Type == BUFF_TYPE.BURN_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellFire_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellFire_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_fire_condition_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Burn_text");
                _effectColor = new Color(0.619f, 0.364f, 0.227f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.SHOCK_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_lightning_yellow", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Shocked_text");
                _effectColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                // Pet poison goes to the head root while the plain poison goes to the ground, yet
                // both return a tint.
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.PosionOfPhysical_Head), EFFECT_ROOT_TYPE.HEAD_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.PosionOfPhysical_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_green_poison_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Poison_text");
                _effectColor = new Color(0.227f, 0.588f, 0.215f, ShadowColor.a);
            }
        }

        else if (_Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
        {
            // Slow, attack-slow, defence-down and frost call DestroyOverlabTroubleEffect instead
            // of the buff variant. The call comes before the pet/plain split, so both branches run
            // it.
            DestroyOverlabTroubleEffect(BUFF_TYPE.MOV_SPEED_DOWN_TYPE);
            
            if (_IsPetAwakenSkill)
            {
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellSand_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellSand_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_slow_condition_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Speed Down_text");
                _effectColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
        {
            DestroyOverlabTroubleEffect(BUFF_TYPE.ATK_SPEED_DOWN_TYPE);
            
            if (_IsPetAwakenSkill)
            {
                // The pet attack-slow effect is the only one placed at the MIDDLE_TYPE root.
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Interruption_Around), EFFECT_ROOT_TYPE.MIDDLE_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Interruption_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_attack_slow_condition_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/ATK Speed Down_text");
                _effectColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
        {
            // No object is spawned for the pet attack-down case, so Obj stays null and the list
            // gets a null entry, but the tint is still returned.
            if (_IsPetAwakenSkill)
            {
                // 회오리같은건 인게임에서 맞지 않아 보임
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Text));

                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                // Plain attack-down pairs a ground Obj with a head OtherObj and uses the same tint
                // as plain defence-down. Unlike defence-down, this branch does not clear an
                // earlier effect first.
                Obj = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_attack", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/ATK Down_text");
                OtherObj = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_attack_01", EFFECT_ROOT_TYPE.HEAD_TYPE);
                _effectColor = new Color(0.294f, 0.298f, 0.831f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
        {
            DestroyOverlabTroubleEffect(BUFF_TYPE.DEF_POWER_DOWN_TYPE);

            if (_IsPetAwakenSkill)
            {
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Smalling_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Smalling_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_defence", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/DEF Down_text");
                OtherObj = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_defence_01", EFFECT_ROOT_TYPE.HEAD_TYPE);
                _effectColor = new Color(0.294f, 0.298f, 0.831f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.MAGIC_SHIELD_TYPE)
        {
            Obj = CreateEffectObject("Re_Effect/buff/magic_shild", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Magic Shild_text");
        }
        else if (_Type == BUFF_TYPE.SILENCE_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                // Walks numbered head bones starting at 1. Because i is incremented before the
                // lookup and padded by i.ToString("000"), the names tried are Bip001 Head, Bip002
                // Head and so on.
                int i = 0;
                bool isEnd = false;
                do
                {
                    string bodyName = "Bip{0} Head";

                    i++;

                    // FindTransform searches from CurrentTransform, and the first missing number
                    // ends the loop. With Bip001 and Bip002 present, the third lookup (003)
                    // returns null and two bubbles are made. A missing 002 hides any later bones,
                    // and if Bip001 Head is absent the list stays empty.
                    Transform targetBoneTransform = ManagerCS.instance.FindTransform(CurrentTransform, string.Format(bodyName, i.ToString("000")));
                    if (targetBoneTransform == null)
                    {
                        isEnd = true;
                    }
                    else
                    {
                        // Each bubble is created on its bone and goes straight into _Objects,
                        // because Obj stays null in this branch.
                        GameObject boneHeadObj = CreateEffectBoneHeadObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_BoneHead), targetBoneTransform);
                        _Objects.Add(boneHeadObj);
                    }
                }
                while (!isEnd);
                
                // One text is shown after the loop, however many bones were found, including none.
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_Text));                
            }
            else
            {
                // Plain silence uses a ground Obj and a head OtherObj and sets no tint.
                Obj = CreateEffectObject("Re_Effect/buff/Silence_down", EFFECT_ROOT_TYPE.GROUND_TYPE);
                OtherObj = CreateEffectObject("Re_Effect/buff/Silence_up", EFFECT_ROOT_TYPE.HEAD_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Silence_text");
            }
        }
        else if (_Type == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill)
            {
                // Pet curse shows only text and a tint; with no object spawned, a null Obj goes
                // into the list.
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DestroySoul_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/buff/Branding_icon_down", EFFECT_ROOT_TYPE.GROUND_TYPE);
                OtherObj = CreateEffectObject("Re_Effect/buff/Branding_icon_up", EFFECT_ROOT_TYPE.HEAD_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Branding_icon_text");
            }
        }
        else if (_Type == BUFF_TYPE.LIFE_STEAL_TYPE)
        {
            Obj = CreateEffectObject("Re_Effect/buff/Blood_5sec", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Life_Steal_text");
        }
        else if (_Type == BUFF_TYPE.SHADOW_TYPE)
        {
            Obj = CreateEffectObject("Re_Effect/buff/hide", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Hide_text");
            // Switches the monster's shader in addition to spawning the effect; the returned data
            // does not record this change.
            SetShadowShaderChange(true);
        }
        else if (_Type == BUFF_TYPE.FROST_TYPE)
        {
            DestroyOverlabTroubleEffect(BUFF_TYPE.FROST_TYPE);

            if (_IsPetAwakenSkill)
            {
                Obj = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenHeart_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenHeart_Text));
                _effectColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Obj = CreateEffectObject("Re_Effect/buff/Frost", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Frost_text");
                _effectColor = new Color(0.49f, 0.81f, 0.92f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ELECTRIC_ARMOR_TYPE)
        {
            // Electric armor spawns two ground objects as Obj and SubObj and does not clear an
            // earlier effect first.
            Obj = CreateEffectObject("Re_Effect/buff/Electric_armor_hero", EFFECT_ROOT_TYPE.GROUND_TYPE);
            SubObj = CreateEffectObject("Re_Effect/buff/Electric_armor_hero_m_e", EFFECT_ROOT_TYPE.GROUND_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Electric_armor_text");
        }
        else if (_Type == BUFF_TYPE.SEE_WEEKNESS_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.SEE_WEEKNESS_TYPE);

            // Weakness spawns a ground Obj and a head SubObj after clearing the earlier buff
            // effect of this type.
            Obj = CreateEffectObject("Re_Effect/buff/e_weakness_B", EFFECT_ROOT_TYPE.GROUND_TYPE);
            SubObj = CreateEffectObject("Re_Effect/buff/e_weakness", EFFECT_ROOT_TYPE.HEAD_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Weakness_text");
        }
        else if (_Type == BUFF_TYPE.VAMPIRE_AREA_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.VAMPIRE_AREA_TYPE);
            // The vampire area object comes from SetVampireAreaEffectActive instead of
            // CreateEffectObject, but it is returned in Obj like the others.
            Obj = SetVampireAreaEffectActive(BUFF_TYPE.VAMPIRE_AREA_TYPE);
            CreateEffectText("Re_Effect/re_condition/new_text/Vampirearea_text");
        }
        else if (_Type == BUFF_TYPE.BOSSRAID_FRINGE_TYPE)
        {
        }
        // This is a separate if that runs after the chain. Only the pet silence case skips the
        // adds, because its bone objects are already in _Objects and Obj is null.
        if (_Type == BUFF_TYPE.SILENCE_TYPE && _IsPetAwakenSkill)
        {
            // null 넣지 않음
        }
        else
        {
            // Added even when null, so an unmatched type such as BOSSRAID_FRINGE_TYPE yields a
            // list holding a single null element that callers walking BuffEffectList will meet.
            _Objects.Add(Obj);
            if (null != OtherObj)
            {
                // OtherObj is added before SubObj. No branch sets both, so at most two objects
                // come from this block.
                _Objects.Add(OtherObj);
            }

            if (null != SubObj)
            {
                _Objects.Add(SubObj);
            }
        }

        // BuffColor stays Color.clear, with all channels zero, for every branch that never assigns
        // _effectColor. These include the stat-up buffs, stun, petrify, fear, silence, magic
        // shield and pet confusion.
        return new BuffEffectData
        {
            BuffEffectList = _Objects,
            BuffColor = _effectColor
        };
    }
	#endregion
}
