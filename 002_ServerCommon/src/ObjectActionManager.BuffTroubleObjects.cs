/*
 * Turns a buff or trouble type into its look on this object. For each type it spawns zero or more
 * effect objects at a body anchor, usually shows a floating text, and picks a tint color. The
 * effect objects and the tint are packed into a BuffEffectData for the caller to keep. The reload
 * flag marks a status being applied again, and most branches use it to skip the floating text,
 * while the shadow branch takes a separate shader path on reload. Pet awaken variants get their
 * asset paths and tints from AwakenPetSkillData instead of fixed strings and colors. Every tint
 * takes its alpha from the shared ShadowColor field, which the shadow reload branch also writes.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class ObjectActionManager : MonoBehaviour
{
    /// <summary>
    /// Checks the type against each branch in turn and stops at the first match, so exactly one
    /// branch runs. With the default NONE_TYPE, or any type not listed, no branch matches and the
    /// result holds an empty list and Color.clear. Each branch fills up to three effect slots and
    /// may set the tint; the shared tail then moves the non-null slots into the list. The one
    /// exception is the pet silence variant, which adds its bone effects to the list directly.
    /// </summary>
    protected BuffEffectData InitBuffTroubleObjects(BUFF_TYPE 	_Type = BUFF_TYPE.NONE_TYPE, bool _IsPetAwakenSkill = false, bool _bReload = false)
    {
        // Collects the objects the caller receives. It stays empty for branches that create no
        // effect object, such as pet stone, pet attack down or pet curse.
        List<GameObject> effectList = new List<GameObject>();
        // Slot for the main effect. Nearly every branch fills it, either from CreateEffectObject
        // or from SetVampireAreaEffectActive.
        GameObject Effect1 = null;
        // Second slot, used where one status needs two anchors, for example the fear effect on the
        // hat and on the ground.
        GameObject Effect2 = null;
        // Third slot. Only the non-pet freeze, attack down and defence down branches use it, each
        // for an extra mesh or head effect.
        GameObject Effect3 = null;
        // Stays Color.clear for every branch that sets no tint: the plain buffs, stun, fear,
        // stone, shadow and the shields, for example.
        Color resultColor = Color.clear;

        if (_Type == BUFF_TYPE.ATK_SPEED_UP_TYPE)
        {
            // The overlap cleanup for this type runs before the new effect is made, so it cannot
            // touch the object this call creates. Only some buff types call it; invincible, anger,
            // magic shield, life steal, electric armor and holy field do not.
            DestroyOverlabBuffEffect(BUFF_TYPE.ATK_SPEED_UP_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/attack_speed", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                // The floating text appears only on first application, so restoring an active buff
                // with the reload flag stays silent.
                CreateEffectText("Re_Effect/re_condition/new_text/ATK Speed Up_text");
            }
        }
        else if (_Type == BUFF_TYPE.MOV_SPEED_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.MOV_SPEED_UP_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/e_speed_up", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Speed Up_text");
            }
        }
        else if (_Type == BUFF_TYPE.ATK_POWER_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.ATK_POWER_UP_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/attack_power", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/ATK Up_text");
            }
        }
        else if (_Type == BUFF_TYPE.DEF_POWER_UP_TYPE) //> 바닥 방어력 증 이펙
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.DEF_POWER_UP_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/defence_up", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/DEF Up_text");
            }
        }
        else if (_Type == BUFF_TYPE.CRI_CHANCE_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.CRI_CHANCE_UP_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/critical", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Critical Up_text");
            }
        }

        /* 버프 */
        else if (_Type == BUFF_TYPE.INVINSIBLE_TYPE)
        {
            Effect1 = CreateEffectObject("Re_Effect/buff/shild_invincible", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Invincible_text");
            }
        }
        else if (_Type == BUFF_TYPE.ANGER_TYPE)
        {
            // Uses the same effect and text paths as the invincible branch above.
            Effect1 = CreateEffectObject("Re_Effect/buff/shild_invincible", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Invincible_text");
            }
        }

        /* 트러블 */
        else if (_Type == BUFF_TYPE.FREEZE_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill == true)
            {
                // The pet freeze builds two ground effects, the create effect first and then the
                // surrounding one, so they land in list order Effect1, Effect2.
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Create), EFFECT_ROOT_TYPE.GROUND_TYPE);
                Effect2 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenPrison_Text));
                }
                // GetEffectColor receives the type and the current ShadowColor alpha, so the pet
                // tint keeps the same alpha as a fixed tint would.
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_ice_smoke_loop", EFFECT_ROOT_TYPE.GROUND_TYPE);
                // This non-pet freeze text has no reload check, so it shows even when the reload
                // flag is set.
                CreateEffectText("Re_Effect/re_condition/new_text/Frozen_text");
                Effect3 = CreateEffectObject("Re_Effect/re_condition/e_ice_mesh", EFFECT_ROOT_TYPE.GROUND_TYPE);
                // The freeze tint keeps the current shadow alpha. With ShadowColor.a at 1 the
                // result is (0.49, 0.81, 0.92, 1). The list holds Effect1 then Effect3, because
                // Effect2 stays null.
                resultColor = new Color(0.49f, 0.81f, 0.92f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.STONE_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                // Pet stone also shows its text on reload, since no check guards it.
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.GoldenStatue_Text));
            }
            else
            {
                // The non-pet stone branch creates no effect object. It only passes the type along
                // with the text path, the same form the shadow branch uses.
                CreateEffectText("Re_Effect/re_condition/new_text/Petrify_text", BUFF_TYPE.STONE_DAMAGE_TYPE);
            }
            // Both stone variants switch the texture, and neither sets a tint, so BuffColor stays
            // Color.clear.
            SetStoneTextureChange(true);
        }
        else if (_Type == BUFF_TYPE.CONFUSION_TYPE)
        {
            if (_IsPetAwakenSkill == true)
            {
                // The leader animation is swapped to the chicken resource before the surrounding
                // effect is spawned.
                SetLeaderAnimationObject(HeroAnimationResourceType.Chicken);
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HexChicken_Text));
                }
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_chaos", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Chaos_text");
                }
                resultColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.STUN_TYPE)
        {
            if(_IsPetAwakenSkill == true)
            {
                // Both stun variants anchor at the head instead of the ground.
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DrunkenMove_Around), EFFECT_ROOT_TYPE.HEAD_TYPE);
                if(!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DrunkenMove_Text));
                }
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_stun_condition_01", EFFECT_ROOT_TYPE.HEAD_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Stun_text");
                }
            }
        }
        else if (_Type == BUFF_TYPE.HORROR_TYPE)
        {
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.SummonGhost_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.SummonGhost_Text));
                }
            }
            else
            {
                // The plain fear status spans two anchors, the upper part on the hat and the lower
                // part on the ground.
                Effect1 = CreateEffectObject("Re_Effect/buff/Fear_up", EFFECT_ROOT_TYPE.HAT_TYPE);
                Effect2 = CreateEffectObject("Re_Effect/buff/Fear_down", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Fear_text");
                }
            }
        }
        else if (_Type == BUFF_TYPE.BURN_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellFire_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellFire_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_fire_condition_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Burn_text");
                }
                // The fixed burn tint. With a shadow alpha of 0.3 it becomes (0.619, 0.364, 0.227,
                // 0.3).
                resultColor = new Color(0.619f, 0.364f, 0.227f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.SHOCK_DAMAGE_TYPE) //감전
        {
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                if(!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DropTheLightning_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_lightning_yellow", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if(!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Shocked_text");
                }

                // Confusion, shock, movement slow and attack slow all share this fixed tint
                // (0.737, 0.686, 0.411).
                resultColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ADDICTION_DAMAGE_TYPE)	//중독
        {
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.PosionOfPhysical_Head), EFFECT_ROOT_TYPE.HEAD_TYPE);
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.PosionOfPhysical_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_green_poison_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Poison_text");
                }
                resultColor = new Color(0.227f, 0.588f, 0.215f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.MOV_SPEED_DOWN_TYPE)
        {
            // From here on, the slow and down troubles and frost run DestroyOverlabTroubleEffect
            // for their own type before spawning. This is the trouble-side counterpart of the buff
            // cleanup above.
            DestroyOverlabTroubleEffect(BUFF_TYPE.MOV_SPEED_DOWN_TYPE);
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellSand_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                if(!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.HellSand_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_slow_condition_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Speed Down_text");
                }
                resultColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ATK_SPEED_DOWN_TYPE)
        {
            DestroyOverlabTroubleEffect(BUFF_TYPE.ATK_SPEED_DOWN_TYPE);
            if (_IsPetAwakenSkill == true)
            {
                // The pet attack slow anchors at the middle of the body, the only branch that uses
                // MIDDLE_TYPE.
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Interruption_Around), EFFECT_ROOT_TYPE.MIDDLE_TYPE);
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Interruption_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_attack_slow_condition_01", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/ATK Speed Down_text");
                }
                resultColor = new Color(0.737f, 0.686f, 0.411f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ATK_POWER_DOWN_TYPE)
        {
            DestroyOverlabTroubleEffect(BUFF_TYPE.ATK_POWER_DOWN_TYPE);
            if (_IsPetAwakenSkill == true)
            {
                // The pet attack down spawns no effect object, only text and tint, so the returned
                // list is empty while BuffColor is set.
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.WeaponChangeling_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_attack", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/ATK Down_text");
                }
                Effect3 = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_attack_01", EFFECT_ROOT_TYPE.HEAD_TYPE);
                // Attack down and defence down share the violet tint (0.294, 0.298, 0.831) and the
                // same pattern of a ground effect plus a head effect.
                resultColor = new Color(0.294f, 0.298f, 0.831f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.DEF_POWER_DOWN_TYPE)
        {
            DestroyOverlabTroubleEffect(BUFF_TYPE.DEF_POWER_DOWN_TYPE);
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Smalling_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                // Unlike its non-pet branch, the pet defence down text has no reload check and
                // always shows.
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.Smalling_Text));
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_defence", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/DEF Down_text");
                }
                Effect3 = CreateEffectObject("Re_Effect/re_condition/e_violet_poison_defence_01", EFFECT_ROOT_TYPE.HEAD_TYPE);
                resultColor = new Color(0.294f, 0.298f, 0.831f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.MAGIC_SHIELD_TYPE)
        {
            Effect1 = CreateEffectObject("Re_Effect/buff/magic_shild", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Magic Shild_text");
            }
        }
        else if (_Type == BUFF_TYPE.SILENCE_TYPE)
        {
            if (_IsPetAwakenSkill == true)
            {
                // Walks numbered head bones until one is missing. findCount starts at 0 and is
                // bumped before each lookup, so the first name tried is "Bip001 Head".
                int findCount = 0;
                bool loop = false;

                while(!loop)
                {
                    string bone = "Bip{0} Head";
                    findCount++;

                    // findCount.ToString("000") pads to three digits, so 1 becomes "Bip001 Head"
                    // and 12 becomes "Bip012 Head". The lookup is done by ManagerCS under
                    // CurrentTransform.
                    Transform bone_findObject = ManagerCS.instance.FindTransform(CurrentTransform, string.Format(bone, findCount.ToString("000")));

                    // The first missing index ends the walk. If Bip001 is absent no bubble is
                    // made, and if Bip002 is absent Bip003 is never tried even when it exists.
                    if(bone_findObject == null)
                    {
                        loop = true;
                    }
                    else
                    {
                        GameObject effectObject = CreateEffectBoneHeadObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_BoneHead), bone_findObject);
                        // Each bubble goes straight into the list, one per found head, because the
                        // shared tail skips this branch.
                        effectList.Add(effectObject);
                    }
                }

                // The text is created after the walk, with no reload check.
                CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.CurseWaterBubble_Text));
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/buff/Silence_down", EFFECT_ROOT_TYPE.GROUND_TYPE);
                Effect2 = CreateEffectObject("Re_Effect/buff/Silence_up", EFFECT_ROOT_TYPE.HEAD_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Silence_text");
                }
            }
        }
        else if (_Type == BUFF_TYPE.CURSE_ADD_DAMAGE_TYPE)
        {
            if (_IsPetAwakenSkill == true)
            {
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.DestroySoul_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/buff/Branding_icon_down", EFFECT_ROOT_TYPE.GROUND_TYPE);
                Effect2 = CreateEffectObject("Re_Effect/buff/Branding_icon_up", EFFECT_ROOT_TYPE.HEAD_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Branding_icon_text");
                }
            }
        }
        else if (_Type == BUFF_TYPE.LIFE_STEAL_TYPE)
        {
            Effect1 = CreateEffectObject("Re_Effect/buff/Blood_5sec", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Life_Steal_text");
            }
        }
        else if (_Type == BUFF_TYPE.SHADOW_TYPE)  //> 반투명 하게 만들자.
        {
            // On reload the shadow state is rebuilt without any effect object or text. That leaves
            // the list empty and the tint clear for this call.
            if (_bReload)
            {
                // Writes the shared alpha to 0.3 before the shader change. Any later call that
                // builds a tint from ShadowColor.a then uses 0.3.
                ShadowColor.a = 0.3f;
                SetShadowShaderChange(true, true);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/buff/hide", EFFECT_ROOT_TYPE.GROUND_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Hide_text", BUFF_TYPE.SHADOW_TYPE);
                // A first application spawns the hide effect and text, then calls the shader
                // change with false as its second argument. The reload path passes true instead.
                SetShadowShaderChange(true, false);
            }
        }
        else if (_Type == BUFF_TYPE.FROST_TYPE)
        {
            DestroyOverlabTroubleEffect(BUFF_TYPE.FROST_TYPE);
            if (_IsPetAwakenSkill == true)
            {
                Effect1 = CreateEffectObject(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenHeart_Around), EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText(AwakenPetSkillData.GetEffectPath(AwakenPetEffectType.FrozenHeart_Text));
                }
                resultColor = AwakenPetSkillData.GetEffectColor(_Type, ShadowColor.a);
            }
            else
            {
                Effect1 = CreateEffectObject("Re_Effect/buff/Frost", EFFECT_ROOT_TYPE.GROUND_TYPE);
                if (!_bReload)
                {
                    CreateEffectText("Re_Effect/re_condition/new_text/Frost_text");
                }
                resultColor = new Color(0.44f, 0.56f, 0.91f, ShadowColor.a);
            }
        }
        else if (_Type == BUFF_TYPE.ELECTRIC_ARMOR_TYPE)
        {
            Effect1 = CreateEffectObject("Re_Effect/buff/Electric_armor_hero", EFFECT_ROOT_TYPE.GROUND_TYPE);
            Effect2 = CreateEffectObject("Re_Effect/buff/Electric_armor_hero_m_e", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Electric_armor_text");
            }
        }
        else if (_Type == BUFF_TYPE.CCRES_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.CCRES_UP_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/e_shield_buff", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/shield_buff_Text");
            }
        }
        else if (_Type == BUFF_TYPE.RESALL_UP_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.RESALL_UP_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/e_shield_element4", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/shield_element4");
            }
        }
        else if (_Type == BUFF_TYPE.SEE_WEEKNESS_TYPE)  //>관찰자의 눈.
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.SEE_WEEKNESS_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/e_weakness_B", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                // The head weakness effect is made only on first application, so a reload returns
                // a list with the ground effect alone.
                Effect2 = CreateEffectObject("Re_Effect/buff/e_weakness", EFFECT_ROOT_TYPE.HEAD_TYPE);
                CreateEffectText("Re_Effect/re_condition/new_text/Weakness_text");
            }
        }
        else if (_Type == BUFF_TYPE.VAMPIRE_AREA_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.VAMPIRE_AREA_TYPE);
            // The vampire area takes its Effect1 from SetVampireAreaEffectActive instead of
            // creating a new effect path object.
            Effect1 = SetVampireAreaEffectActive(BUFF_TYPE.VAMPIRE_AREA_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Vampirearea_text");
            }
        }
        else if (_Type == BUFF_TYPE.SHIELD_OF_REVENGE_TYPE)
        {
            DestroyOverlabBuffEffect(BUFF_TYPE.SHIELD_OF_REVENGE_TYPE);
            Effect1 = CreateEffectObject("Re_Effect/buff/e_Revengeshield_Shield", EFFECT_ROOT_TYPE.GROUND_TYPE);
            Effect2 = CreateEffectObject("Re_Effect/buff/e_Revengeshield_Damagedown", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Revengeshield_text");
            }
        }
        else if (_Type == BUFF_TYPE.HOLYFIELD_TYPE)
        {
            Effect1 = CreateEffectObject("Re_Effect/buff/e_Holyfield_Field", EFFECT_ROOT_TYPE.GROUND_TYPE);
            if (!_bReload)
            {
                CreateEffectText("Re_Effect/re_condition/new_text/Holyfield_text");
            }
        }

        // The pet silence branch leaves all three slots null and has already filled the list with
        // bone effects, so the slot copy is skipped for it.
        if(_Type == BUFF_TYPE.SILENCE_TYPE && _IsPetAwakenSkill == true)
        {
            // nothing
        }
        else
        {
            // Slots are appended in the fixed order Effect1, Effect2, Effect3, and any slot left
            // null is skipped. A two-slot status like fear thus yields a list of two.
            if (Effect1 != null)
            {
                effectList.Add(Effect1);
            }

            if (Effect2 != null)
            {
                effectList.Add(Effect2);
            }

            if (Effect3 != null)
            {
                effectList.Add(Effect3);
            }
        }

        // Every path ends here, so the caller always receives a non-null list, possibly empty,
        // together with the chosen tint.
        return new BuffEffectData() { BuffEffectList = effectList, BuffColor = resultColor };
    }
}
