/*
 * Collects combat helpers for one battle object: synastry damage buffs, revenge-shield and
 * holy-field effects, real-time arena sync messages and boss-raid hit-effect requests. In the
 * real-time arena game type the Send_ methods forward effects, damage text and skill use through
 * RealTimeArenaConnection, and only when RTAManager.Receiver is false. The synastry setters store
 * a flag and a percent that SynastryReinforceAddDamage and SynastryWeakeningMinusDamage read,
 * while the matching effect methods spawn icons tracked in RTA_SpecialSkillEffList and schedule a
 * removal message through RemoveTagBanEffect. The Order methods build HitSkillEffects packets and
 * hand them to MOConnection, and SetHealDataMO applies a received heal to a target's HP. SetCuID
 * fills the cu_id that these messages carry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Math = System.Math;
using Soccer;
using ServerCommon.RoomContents;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.RealTimeArena;
using ServerCommon.RoomContents.RealTimeArena;
using ServerCommon.Arena;
using HitSkillEffects = ServerCommon.RoomContents.BossRaid.HitSkillEffects;

public partial class ObjectActionManager : MonoBehaviour
{
#region SynastryReinforce
    /// <summary>
    /// Pairs an index with a running float total: SetInfo overwrites both fields, PlusReceiveValue
    /// adds to the total, so SetInfo(3, 10) followed by PlusReceiveValue(5) leaves Idx 3 and
    /// ReceiveValue 15.
    /// </summary>
    public class PvpReceiveInfo
    {
        public int Idx = 0;
        public float ReceiveValue = 0.0f;
        public PvpReceiveInfo() { }
        public void SetInfo(int _Idx, float _ReceiveValue) 
        { 
            this.Idx = _Idx;
            this.ReceiveValue = _ReceiveValue;
        }
        public void PlusReceiveValue(float _ReceiveValue) 
        { 
            this.ReceiveValue += _ReceiveValue;
        }
        
    }
#endregion 

    #region will_passive_stat
    /// <summary>
    /// Running totals that CalcWillStat adds into, one per stat option it recognises.
    /// </summary>
    private class Will_Passive_Stat
    {
        public float AtkPower = 0.0f;
        public float DefPower = 0.0f;
        public float MaxHp = 0.0f;
    }
    #endregion


    /// <summary>
    /// Adds skillpower to the field matching idx; any option other than attack, defense or max HP
    /// leaves StatData unchanged.
    /// </summary>
    private void CalcWillStat(AWAKENING_STAT_OPTION idx, float skillpower, ref Will_Passive_Stat StatData)
    {
        switch (idx)
        {
            case AWAKENING_STAT_OPTION.ATK_POWER:
                StatData.AtkPower += skillpower;
                break;
            case AWAKENING_STAT_OPTION.DEF_POWER:
                StatData.DefPower += skillpower;
                break;
            case AWAKENING_STAT_OPTION.MAX_HP:
                StatData.MaxHp += skillpower;
                break;
        }
    }

    #region RealTime_Arean_Send_Sync
    /// <summary>
    /// Outside the real-time arena game type this does nothing; inside it, the object is treated as
    /// a RealTimeArenaAction and the effect is forwarded under this object's cu_id.
    /// </summary>
    protected void Send_RealTimeArenaDamageEffect(string PrefabName, EFFECT_ROOT_TYPE effType = EFFECT_ROOT_TYPE.NONE_TYPE, bool bCreate = true,
        AWAKENING_SKILL_TYPE awakenType = AWAKENING_SKILL_TYPE.NONE_TYPE, int passiveCount = 0, int buffType = 0)
    {        
        if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
        {
            RealTimeArenaAction RTA_Action = this as RealTimeArenaAction;

            if (!RTA_Action.RTAManager.Receiver)
            {
                RealTimeArenaConnection.instance.DamageEffectSetting(cu_id, PrefabName, effType, bCreate,
                    awakenType, passiveCount, buffType, 0);
            }
        }
    }

    public void Send_RealTimeArenaDamageText(float _DmgCount, ServerCommon.RealTimeArena.DamageType _DamageType)
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
        {
            RealTimeArenaAction RTA_Action = this as RealTimeArenaAction;

            if (!RTA_Action.RTAManager.Receiver)
                RealTimeArenaConnection.instance.DamageTextSetting(cu_id, (int)_DmgCount, _DamageType, 0);
        }
    }

    private void Send_RealTimeArenaUsingSkill(ServerCommon.RealTimeArena.ActType _ActType, SKILL_TYPE _SkillType = SKILL_TYPE.NONE_TYPE, AWAKENING_SKILL_TYPE _AwakenSkillType = AWAKENING_SKILL_TYPE.NONE_TYPE)
    {
        if (ManagerCS.instance.GameType == GAME_TYPE.REALTIME_ARENA_GAME_TYPE)
        {
            RealTimeArenaAction RTA_Action = this as RealTimeArenaAction;

            if (!RTA_Action.RTAManager.Receiver)
            {
                int _SkillType_Awaken = 0;

                // Primary skills send the SKILL_TYPE value and awakening skills send the
                // AWAKENING_SKILL_TYPE value in the same int slot; any other act type sends 0.
                switch(_ActType)
                {
                    case ServerCommon.RealTimeArena.ActType.PrimarySkill1:
                    case ServerCommon.RealTimeArena.ActType.PrimarySkill2:
                        _SkillType_Awaken = (int)_SkillType;
                        break;
                    case ServerCommon.RealTimeArena.ActType.AwakeningSkill1:
                    case ServerCommon.RealTimeArena.ActType.AwakeningSkill2:
                        _SkillType_Awaken = (int)_AwakenSkillType;
                        break;
                }

                // Position and Euler rotation go with the act so the other side can place the
                // skill where it was used.
                RealTimeArenaConnection.instance.UsingSkill(cu_id, CurrentTransform.position, CurrentTransform.rotation.eulerAngles,
                    (int)_ActType, _SkillType_Awaken);
            }
        }
    }
    #endregion

    #region BuffArea_Public_Function
    /// <summary>
    /// Only arms the buff; the stored percent takes effect when SynastryReinforceAddDamage is
    /// called, and ResetSynastryReinforce clears both fields.
    /// </summary>
    public void SetSynastryReinforce(int _DamagePercent)
    {
        this.bSynastryDamageReinforce = true;
        this.ReinforceDamagePercent = _DamagePercent;
    }

    public void SetSynastryReinforceEffect()
	{
		CreateEffectObject("Re_Effect/buff/e_buff_attack");
		GameObject obj = CreateEffectObject("Re_Effect/buff/e_buff_attack_icon");
		// Duration comes from the make_skill row with midx 10003, and the same value drives both
		// the icon's EffectDestroy timer and the delayed removal message.
		float time = TableManagerCS.instance.RealTimeArenaSkillTable.make_skill.Find(row => row.midx == 10003).time;
		obj.GetComponent<EffectDestroy>().DestroyTime = time;
		// Tracked so ResetRTA_SpecialSkill can destroy the icon before its timer ends.
		RTA_SpecialSkillEffList.Add(obj);
		// The name passed matches the "(Clone)" suffix Unity gives instantiated objects, so the
		// removal message targets the spawned icon.
		StartCoroutine(RemoveTagBanEffect(time, ("e_buff_attack_icon(Clone)")));
	}

    public void ResetSynastryReinforce()
    {
        this.bSynastryDamageReinforce = false;
        this.ReinforceDamagePercent = 0.0f;
    }

    public void SetSynastryWeakening(int _DamagePercent)
    {
        this.bSynastryDamageWeakening = true;
        this.WeakeningDamagePercent = _DamagePercent;
    }

    public void SetSynastryWeakeningEffect()
	{
		CreateEffectObject("Re_Effect/buff/e_buff_defense");
		GameObject obj = CreateEffectObject("Re_Effect/buff/e_buff_defense_icon");
		float time = TableManagerCS.instance.RealTimeArenaSkillTable.make_skill.Find(row => row.midx == 10004).time;
		obj.GetComponent<EffectDestroy>().DestroyTime = time;
		RTA_SpecialSkillEffList.Add(obj);
		StartCoroutine(RemoveTagBanEffect(time, ("e_buff_defense_icon(Clone)")));
	}

	/// <summary>
	/// Waits _Time seconds, then sends the named effect with bCreate false, telling the other side
	/// to remove it rather than create it.
	/// </summary>
	public IEnumerator RemoveTagBanEffect(float _Time, string _EffectName)
	{
		yield return new WaitForSeconds(_Time);
		Send_RealTimeArenaDamageEffect(_EffectName, EFFECT_ROOT_TYPE.GROUND_TYPE, false, AWAKENING_SKILL_TYPE.NONE_TYPE, 0, 0);
	}

    public void ResetSynastryWeakening()
    {
        this.bSynastryDamageWeakening = false;
        this.WeakeningDamagePercent = 0.0f;
    }
   
    /// <summary>
    /// Returns only the extra damage, not the total: with DamageNumber 200 and
    /// ReinforceDamagePercent 15 it returns 30, and it returns 0 while the flag is off.
    /// </summary>
    protected float SynastryReinforceAddDamage(float DamageNumber)
    {
        if (this.bSynastryDamageReinforce == true)
        {
            return (DamageNumber * (ReinforceDamagePercent * 0.01f));
        }
        return 0;
    }
    /// <summary>
    /// Returns the amount to subtract rather than the reduced damage: 200 damage at 10 percent
    /// gives 20.
    /// </summary>
    protected float SynastryWeakeningMinusDamage(float DamageNumber)
    {
        if (this.bSynastryDamageWeakening == true)
        {
            return (DamageNumber * (WeakeningDamagePercent * 0.01f));
        }
        return 0;
    }

    private void ResetRTA_SpecialSkill()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.REALTIME_ARENA_GAME_TYPE) return;
        // Walking backward keeps the indices still to visit valid while entries are removed.
        for (int i = RTA_SpecialSkillEffList.Count - 1; i >= 0; i--)
        {
            // Entries already destroyed elsewhere compare equal to null and are only dropped from
            // the list.
            if ((RTA_SpecialSkillEffList[i]) == null)
            {
                RTA_SpecialSkillEffList.Remove(RTA_SpecialSkillEffList[i]);
                continue;
            }

            DestroyImmediate(RTA_SpecialSkillEffList[i]);
            RTA_SpecialSkillEffList.Remove(RTA_SpecialSkillEffList[i]);
        }
    }
    #endregion
	
    #region BuffArea_Protected_Function
    /// <summary>
    /// With Damage 150 and a 20 percent reduction: 150 - 30 = 120; the result is truncated toward
    /// zero, so 150.9 without the shield returns 150.
    /// </summary>
    protected int GetShieldOfRevengeDamage(float Damage)
    {
        if (IsShieldOfRevenge == false) return (int)Damage;
        float result = Damage - (Damage * (ShieldOfRevenge_DamageReductionPW * 0.01f));
        return (int)result;
    }

    protected void ShieldOfRevenge_Collision()
    {
        bool bAttackDefenseDeBuff = false;
        UnityEngine.GameObject AreaSkillEffect = new UnityEngine.GameObject();
        AREA_EFFECT_SKILL_TYPE AreaEffectType = AREA_EFFECT_SKILL_TYPE.NONE;

        bAttackDefenseDeBuff = false;
        AreaSkillEffect = CreateEffectObject("Re_Effect/buff/e_Revengeshield_Boom");
        AreaEffectType = AREA_EFFECT_SKILL_TYPE.DOT_DAMAGE;
        // Boom damage is a percent of the leader's attack, rounded up: atkPW 1000 with
        // ShieldOfRevenge_AtkPW 35 gives 350.
        int BoomAtkPower = Mathf.CeilToInt((pLeaderData.Datas.atkPW * (ShieldOfRevenge_AtkPW * 0.01f)));

        // The explosion becomes an area DOT effect at this object's transform, tagged
        // SHIELD_OF_REVENGE_TYPE.
        AreaSkillEffect.AddComponent<AreaEffectSkill>().InitBuffAreaEffectSkill(CurrentTransform, PlayCombatData,
            1, BoomAtkPower, 0.2f, bAttackDefenseDeBuff, null, BUFF_TYPE.SHIELD_OF_REVENGE_TYPE, AreaEffectType);
    }

    /// <summary>
    /// Heal is a percent of the leader's attack rounded up, e.g. atkPW 1234 at
    /// HollyField_RecoveryPW 10 gives 123.4, rounded to 124.
    /// </summary>
    protected void UpdateHollyField_Heal()
    {
        if(IsHollyField == false) return;
        // 힐 계산  
        int HealNumber = Mathf.CeilToInt((pLeaderData.Datas.atkPW * (HollyField_RecoveryPW * 0.01f)));
        int buffcnt = 0;

        // If several buffs carry the holy-field type, the last one's uIdx wins; with none, 0 is
        // passed on.
        for (int i = 0; i < pLeaderData.BuffDataList.Count; i++)
        {
            if( pLeaderData.BuffDataList[i].BuffType1 == BUFF_TYPE.HOLYFIELD_TYPE || 
                pLeaderData.BuffDataList[i].BuffType2 == BUFF_TYPE.HOLYFIELD_TYPE )
            {
                buffcnt = pLeaderData.BuffDataList[i].uIdx;
            }   
        }

        SetHealPoint(pLeaderData, (int)pLeaderData.Datas.maxHp, HealNumber, buffcnt); 
	}
	#endregion
	

    /// <summary>
    /// Copies the id onto pLeaderData too, so packets built from PlayersData, such as the giver in
    /// OrderTryHealing, carry the same id as this object.
    /// </summary>
    protected void SetCuID(int _cu_id, long _accidx)
    {
        cu_id = _cu_id;
        accidx = _accidx;
        pLeaderData.cu_id = _cu_id;
    }

    protected void SetCUID_Billboard(string _name)
    {
        // Adds a nickname label as a child of UI_Billboard_NickName.
        GameObject obj = NGUITools.AddChild(UI_Billboard_NickName, NickNameObject);

        UILabel _label = obj.GetComponent<UILabel>();
        _label.text = _name;

        // Labels of accounts other than the local user's pid are tinted green; the local user's
        // label keeps the prefab colour.
        if (accidx != NetworkCS.UserAccount.pid)
        {
            _label.color = Color.green;
        }
    }

    #region Boss_rush_send_packet
    /// <summary>
    /// Builds a heal request with the giver taken from _GiveObject and sends it; local HP is
    /// changed later, in SetHealDataMO.
    /// </summary>
    public void OrderTryHealing(int _Targetidx, PlayersData _GiveObject, int _Heal, int _SkillNo, int tickcnt, ServerCommon.RoomContents.ActType _actType)
    {
        HitSkillEffects.TryHealing rp = new HitSkillEffects.TryHealing();
        rp.target_cu_id = _Targetidx;
        rp.giver_cu_id = _GiveObject.cu_id;
        rp.heal = _Heal;
        rp.skillNo = _SkillNo;
        rp.actType = (int)_actType;
        rp.tickcnt = tickcnt;
        MOConnection.instance.HitSkillEffects_TryHealing(rp);
    }

    public void OrderTryProvoke(ServerCommon.RoomContents.ActType aType, int tcu_id, int power, int skillno, int duration)
    {
        HitSkillEffects.TryProvoke rp = new HitSkillEffects.TryProvoke();
        rp.actType = (int)aType;
        // Unlike the interrupt, debuff, buff and cure requests, the giver here is always this
        // object rather than a parameter.
        rp.giver_cu_id = cu_id;
        rp.target_cu_id = tcu_id;
        rp.power = power;
        rp.skillNo = skillno;
        rp.duration = duration;

        MOConnection.instance.HitSkillEffects_TryProvoke(rp);
    }

	public void OrderTryInterrupt(ServerCommon.RoomContents.ActType aType, int gcu_id, int tcu_id, int skillno, int stype, int v1)
	{
		HitSkillEffects.TryInterrupt rp = new HitSkillEffects.TryInterrupt();
		rp.actType = (int)aType;
		rp.giver_cu_id = gcu_id;
		rp.target_cu_id = tcu_id;
		rp.skillNo = skillno;
		rp.sType = stype;
		rp.v1 = v1; // 100% 는 1000

		MOConnection.instance.HitSkillEffects_TryInterrupt(rp);
	}

	public void OrderTryInflictDeBuff(ServerCommon.RoomContents.ActType aType, int duration, int gcu_id, int tcu_id, int skillno, ServerCommon.Enums.CombatEffectType stype, int v1)
    {
        HitSkillEffects.TryInflictDeBuff rp = new HitSkillEffects.TryInflictDeBuff();
        rp.actType = (int)aType;
        rp.duration = duration;
        rp.giver_cu_id = gcu_id;
        rp.target_cu_id = tcu_id;
        rp.skillNo = skillno;
        rp.sType = (int)stype;
        rp.v1 = v1; // 100% 는 1000

        MOConnection.instance.HitSkillEffects_TryInflictDeBuff(rp);
    }

    public void OrderTryApplyBuff(ServerCommon.RoomContents.ActType aType, int duration, int gcu_id, int skillno, BUFF_TYPE sType, int tcu_id, int v1)
    {
        HitSkillEffects.TryApplyBuff rp = new HitSkillEffects.TryApplyBuff();
        rp.actType = (int)aType;
        rp.duration = duration;
        rp.giver_cu_id = gcu_id;
        rp.skillNo = skillno;
        rp.sType = (int)sType;
        rp.target_cu_id = tcu_id;
        rp.v1 = v1; // 100% 는 1000

        MOConnection.instance.HitSkillEffects_TryApplyBuff(rp);
    }

    public void OrderTryCureAilment(ServerCommon.RoomContents.ActType aType, int gcu_id, int skillno, int tcu_id)
    {
        HitSkillEffects.TryCureAilment rp = new HitSkillEffects.TryCureAilment();
        rp.actType = (int)aType;
        rp.giver_cu_id = gcu_id;
        rp.skillNo = skillno;
        rp.target_cu_id = tcu_id;

        MOConnection.instance.HitSkillEffects_TryCureAilment(rp);
    }

    public void OrderTryResurrection(ServerCommon.RoomContents.ActType aType, int tcu_id, int power, int skillno)
    {
        HitSkillEffects.TryResurrection rp = new HitSkillEffects.TryResurrection();
        rp.actType = (int)aType;
        // The giver is again this object's own cu_id.
        rp.giver_cu_id = cu_id;
        rp.target_cu_id = tcu_id;
        rp.power = power;
        rp.skillNo = skillno;

        MOConnection.instance.HitSkillEffects_TryResurrection(rp);
    }

    /// <summary>
    /// Applies a heal received from the room to _TargetObjectData and shows its billboard number
    /// and heal objects.
    /// </summary>
    public void SetHealDataMO(PlayersData _TargetObjectData, HitSkillEffects.Healing _Heal)
    {
        int awaken_index;

        // An active reservation passive rejects the heal entirely: a resist effect and text are
        // shown and HP is left as it was.
        if (IsCorrectPassive(AWAKENING_SKILL_TYPE.RESERVATION_TYPE, out awaken_index))
        {
            if (pLeaderData.PassiveSkillList[awaken_index].IsPassiveActive)
            {
                CreateEffectObject("Re_Effect/buff/defence_03", CurrentTransform);
                CreateEffectText("Re_Effect/re_condition/new_text/Resist_text", BUFF_TYPE.NONE_TYPE);

                return;
            }
        }

        int HealCnt = _Heal.heal;

        _TargetObjectData.CurrentHP += HealCnt;                                                //  명중한 상대에게 힐량 만큼 늘림
        // Caps HP at maxHp, so healing 500 on 900 of 1000 leaves 1000, though the billboard still
        // shows 500.
        if (_TargetObjectData.CurrentHP > _TargetObjectData.Datas.maxHp)
        {
            _TargetObjectData.CurrentHP = _TargetObjectData.Datas.maxHp;
        }

        SetHealCount_Billboard(HealCnt);
        bool bLeaderHealing = false;
        // A healCnt of 0 or 1 is treated as the leader's heal for LoadHealObject.
        if (_Heal.healCnt == 0 || _Heal.healCnt == 1)
        {
            bLeaderHealing = true;
        }
        LoadHealObject(_Heal.maxHealCnt, bLeaderHealing);
    }
}
#endregion
