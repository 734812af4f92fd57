/*
 * Builds the per-slot hero and pet battle data for a PvP match from server hero info. It also
 * drives automatic skill casting and the cooldown display for both teams. SetPvpData and
 * SetPetPvpData fill the shared ManagerCS player and pet lists from table lookups, costumes and
 * abilities. On each call the skill-order methods let at most one member per team cast, chosen
 * either by a heal-first priority list or by a custom order, and a successful cast starts a shared
 * three-second team cooldown through SetTotalCoolTime. UpdateCoolTime advances that team timer and
 * refreshes each member's own skill timers only while the team timer is not running.
 */
using UnityEngine;
using Soccer;
using System.Collections.Generic;
using System.Linq;
using ServerCommon.DataTables.Pets;

public partial class PvpManager : MonoBehaviour
{
    /// <summary>
    /// Fills the pre-existing LFData slot at _Number for one hero, so the slot must already exist
    /// in ManagerCS.instance.LFData before this is called.
    /// </summary>
    void SetPvpData(ServerCommon.PlayingHeroInfo PInfo, int _Number, bool _IsFriend, bool bMyTeam = false)
    {
        // The slot is reset first so that values from a previous match do not survive when the
        // hero fields below are skipped.
        ManagerCS.instance.LFData[_Number].InitData();
        PlayersData pData = ManagerCS.instance.LFData[_Number];

        ServerCommon.DataTables.HeroBases HBase = null;

        // Only entries with a positive manidx are filled and flagged IsSetOn; any other entry
        // leaves the slot in its freshly reset state.
        if(PInfo.owninfo.manidx > 0)
        {
            pData.Index = PInfo.owninfo.idx;
            pData.Level = PInfo.owninfo.lv;
            HBase = TableManagerCS.instance.HeroTable.FindHeroBase(pData.Index);
            // Grade and attack revision come from the hero base table, so a hero index missing
            // from that table keeps the reset defaults for both.
            if(HBase != null)
            {
                pData.Grade = (byte)HBase.grade;

				pData.SetRevisionAtk(HBase);
            }

            // Resolves the costume from the hero index, costume index and costume management
            // index, and for the player's own team passes it through CheckCoustumeVisible, which
            // may swap it before prefab, resource and skin are looked up with the same index.
            int _CostumeIndex = ManagerCS.instance.GetHeroCosIdx(PInfo.owninfo.idx, PInfo.owninfo.costidx, PInfo.owninfo.cosmanidx);
            if(bMyTeam)
                _CostumeIndex = ManagerCS.instance.CheckCoustumeVisible(pData.Index, _CostumeIndex);

            pData.PrefabData = ManagerCS.instance.GetHeroPrefab(pData.Index, _CostumeIndex);
            pData.ResourceData = ManagerCS.instance.GetHeroResource(pData.Index, _CostumeIndex);
            pData.CostumeData = ManagerCS.instance.GetHeroSkin(pData.Index, _CostumeIndex);

            // Combat abilities are converted first and the awakening equipment options are
            // attached afterwards, so AwOptData must be set after Datas is replaced or it would be
            // lost.
            pData.Datas = ManagerCS.instance.GetTransferCombatUnitAbilities(PInfo.abilities);
            pData.Datas.AwOptData = TableManagerCS.instance.AwakeningEquipOptionTable.GetAwakenEquipData(PInfo.owninfo.wpnidx(),
                PInfo.owninfo.amridx(), PInfo.owninfo.asr1idx());

            // Every hero starts the match at full health, taken from the ability block's maxHp.
            pData.CurrentHP = PInfo.abilities.maxHp;

            // The skill data setters receive pData by ref and read the same ability block, so they
            // run only after Datas and CurrentHP are in place.
            SetPrimaryAndPrimary2Data(PInfo.abilities, ref pData);
            SetSecondaryData(PInfo.abilities, ref pData);

            SetPassive1AndPassive2Data(PInfo.abilities, ref pData);

			pData.IsSetOn = true;
        }
    }

    /// <summary>
    /// Builds pet battle data in the shared ManagerCS PetData list from the same hero info shape
    /// used for heroes, adding up to two buff skills and the awakening passives.
    /// </summary>
    void SetPetPvpData(ServerCommon.PlayingHeroInfo PInfo, int _Number, bool _IsFriend)
    {
        List<PlayersData> petData = ManagerCS.instance.PetData;

        // Appends _Number + 1 new entries to the shared pet list on each call, so the list is long
        // enough for index _Number to be valid below.
        for(int i = 0; i <_Number + 1 ; i++)
        {
            PlayersData _LFData = new PlayersData();
            petData.Add(_LFData);
        }

        ServerCommon.DataTables.Pets.PetPrime PBase = null;

        for(int i = 0; i < petData.Count ; i++)
        {
            // Each pass fills the entry at index _Number, resetting it first with InitData.
            PlayersData pData = petData[_Number];
            pData.InitData();

            pData.Index = PInfo.owninfo.idx;
            pData.Level = PInfo.owninfo.lv;
            PBase = TableManagerCS.instance.PetTable.FindPetBase(pData.Index);
       
            // Grade and attack revision are applied only when the pet base table has the index.
            if(PBase != null)
            {
                pData.Grade = (byte)PBase.grade; 		
				pData.SetRevisionAtk(PBase);
            }

            pData.PrefabData = ManagerCS.instance.GetPetPrefab(pData.Index);
            pData.ResourceData = ManagerCS.instance.GetPetResource(pData.Index);
			pData.CostumeData = ManagerCS.instance.GetPetSkin(pData.Index);

            pData.Datas = ManagerCS.instance.GetTransferCombatPetAbilities(PInfo.abilities);
            pData.CurrentHP = PInfo.abilities.maxHp;

            // These two lookup holders are passed by ref to both table searches below, so the
            // secondary lookup reuses them, while each found skill gets its own new PetBuffData so
            // the list entries stay separate.
            ServerCommon.DataTables.Pets.PetAbilityInfo _info = new ServerCommon.DataTables.Pets.PetAbilityInfo();
            ServerCommon.DataTables.Pets.PetAbilityPrime _op = new ServerCommon.DataTables.Pets.PetAbilityPrime();

            PetBuffData _buffSkillData = null;

            // A skill id of zero means no skill in this slot and no table lookup is made.
            if(PInfo.abilities.skillprimary != 0)
            {
                bool _suc = TableManagerCS.instance.PetAbilitiesTable.Find(PInfo.abilities.skillprimary, ref _info, ref _op);
                if(_suc)
                {
                    if(_info != null && _op != null)
                    {
                        _buffSkillData = new PetBuffData();
                        // Maps the table row into buff data: the option index becomes the buff
                        // type, and a1 to a4 become chance, power, duration and an extra value, in
                        // that order.
                        _buffSkillData.BuffIndex = (BUFF_TYPE)_op.optIdx;
                        _buffSkillData.BuffSkillChance = _info.a1;
                        _buffSkillData.BuffSkillPower = _info.a2;
                        _buffSkillData.BuffSkillTime = _info.a3;			
						_buffSkillData.BuffSkillEtcValue = _info.a4;
                        pData.PetBuffSkillData.Add(_buffSkillData);
                    }                    
                }
            }

            // Same mapping as the primary skill; a pet with both skill ids set ends up with two
            // entries in PetBuffSkillData, primary first.
            if(PInfo.abilities.skillsecondary != 0)
            {
                bool _suc = TableManagerCS.instance.PetAbilitiesTable.Find(PInfo.abilities.skillsecondary, ref _info, ref _op);

                if(_suc)
                {
                    if(_info != null && _op != null)
                    {
                        _buffSkillData = new PetBuffData();
                        _buffSkillData.BuffIndex = (BUFF_TYPE)_op.optIdx;
                        _buffSkillData.BuffSkillChance = _info.a1;
                        _buffSkillData.BuffSkillPower = _info.a2;
                        _buffSkillData.BuffSkillTime = _info.a3;
						_buffSkillData.BuffSkillEtcValue = _info.a4;
                        pData.PetBuffSkillData.Add(_buffSkillData);
                    }                    
                }
            }

            // Awakening passives are built from both passive skill ids in one call.
            pData.AwakenPetSkillDataList = ManagerCS.instance.GetPetAwakenInGameDataList(PInfo.owninfo.PassiveSkillID,
                PInfo.owninfo.PassiveSkillID2);
			
			pData.IsSetOn = true;
        }
    }
    
    void SetUIButton()
    {
    }

    void SetUIButtonPosition(bool _IsAuto)
    {
        
    }

    /// <summary>
    /// Starts the shared three-second team cooldown by raising the team flag and zeroing its
    /// elapsed time; any type other than PVP_MYTEAM is treated as the enemy team.
    /// </summary>
    public void SetTotalCoolTime(CREATURE_TYPE _pvpType)
    {
        if (_pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            IsMyTeamTotalCoolTime = true;
            MyTeamTotalCoolStartTime = 0f;
        }
        else
        {
            IsEnemyTeamTotalCoolTime = true;
            EnemyTeamTotalCoolStartTime = 0f;
        }
     
    }
    //==================================================================
    //+++++++++++++++++++++++++++++++++++++
    //2차스킬에 대한 예전타이머 쿨타임 바 처리
    //+++++++++++++++++++++++++++++++++++++
    void MyTeamPrimary2CoollTimeCheck()
    {
        // Advances every present member's secondary skill cooldown counter, including dead heroes,
        // and then shows or hides the awakening effect only for living ones.
        PvpAction _PvpAction = null;
        int curTimeNum = 0;
        float skillDelay = 0;
        for (int i = 0; i < MyTeam.Length; i++)
        {
            if (MyTeam[i] != null)
            {
                _PvpAction = MyTeam[i].GetComponent<PvpAction>();

                // The counter update runs before the death check so dead heroes' timers still
                // advance.
                _PvpAction.UpdatePrimary2SkillCoolTimeNumber(false, out curTimeNum, out skillDelay);

                // Dead heroes are skipped here, so their effect keeps whatever
                // CheckAwakenPrimary2SkillBtnEff set earlier in the same UpdateCoolTime pass.
                if (_PvpAction.IsHeroDeath == true)
                {
                    continue;    
                }
        
    
                if(true == _PvpAction.GetPrimary2SkillActivePossible())
                {
                    AwakenPrimary2SkillBtnEff[i].SetActive(true);

                }
                else
                {
                    
                    DeActiveAwakenPrimary2SkillBtnEff(i);
                }

        }

            
    }
               
    }
    //------------------------------------------------------------
    void CheckAwakenPrimary2SkillBtnEff()
    {
        // Turns the awakening effect on each present member's button on or off from whether the
        // secondary skill is currently usable, without checking health.
        PvpAction _PvpAction = null;
         for (int i = 0; i < MyTeam.Length; i++)
         {
             if (MyTeam[i] != null)
             {
                 _PvpAction = MyTeam[i].GetComponent<PvpAction>();

                 if (true == _PvpAction.GetPrimary2SkillActivePossible())
                 {
                     AwakenPrimary2SkillBtnEff[i].SetActive(true);

                 }
                 else
                 {
                     AwakenPrimary2SkillBtnEff[i].SetActive(false);
                 }

             }


         }

    }

    void EnemyTeamPrimary2CoollTimeCheck()
    {
        // Advances the enemy team's secondary skill cooldown counters; the enemy side has no
        // button effects, so the outputs are not used.
        PvpAction _PvpAction = null;
        int curTimeNum = 0;
        float skillDelay = 0;
        for (int i = 0; i < EnemyTeam.Length; i++)
        {
            if (EnemyTeam[i] != null)
            {
                _PvpAction = EnemyTeam[i].GetComponent<PvpAction>();

                _PvpAction.UpdatePrimary2SkillCoolTimeNumber(false, out curTimeNum, out skillDelay);

                

            }


        }
    }

    /// <summary>
    /// Picks one caster per team when no custom order is active, building a priority list and
    /// casting from it, and starts that team's shared cooldown on success.
    /// </summary>
    void UpdateSkillOrder()
    {
        // The player's team is driven here only in auto mode without a custom order and while its
        // shared cooldown is idle.
        if (IsAutoMode == true && bCustomSkillOrder == false && IsMyTeamTotalCoolTime == false)
        {
            // 팀에서 pvpAction
            PvpAction p = null;

            if (IsMyTeamTotalCoolTime == true)
                return;

            // The list is built in four passes: ready heal-type secondary skills, then heal-type
            // primary skills, then any other ready secondary skill, then non-heal primary skills.
            // Each present member with a PvpAction lands in it exactly once. Example: A has a heal
            // primary, B a ready heal secondary, C a non-heal primary with a ready secondary; the
            // list becomes B, A, C.
            List<PvpAction> HealActionList = new List<PvpAction>();
         
            for (int i = 0; i < MyTeam.Length; i++)
            {
                if (MyTeam[i] != null)
                {
                    PvpAction pvp = MyTeam[i].GetComponent<PvpAction>();

                    if (null != pvp)
                    {
                        if (pvp.pLeaderData.PrimarySkillData2.optionidx > 0 && pvp.GetPrimary2SkillActivePossible() == true)
                        {
                            if (pvp.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE
                                               || pvp.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                HealActionList.Add(pvp);
                            }
                        }
                    }
                }
            }
            
            for (int i = 0; i < MyTeam.Length; i++)
            {
                if (MyTeam[i] != null)
                {
                    PvpAction pvp = MyTeam[i].GetComponent<PvpAction>();

                    if (null != pvp)
                    {
                        if (false == HealActionList.Contains(pvp))
                        {
                            if (pvp.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE
                                || pvp.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                HealActionList.Add(pvp);
                            }
                        }
                    }
                }
            }

            // The repeated Contains check keeps a member from being added twice when it already
            // qualified in an earlier pass.
            for (int i = 0; i < MyTeam.Length; i++)
            {
                if (MyTeam[i] != null)
                {
                    PvpAction pvp = MyTeam[i].GetComponent<PvpAction>();
                    if (null != pvp)
                    {
                        if (false == HealActionList.Contains(pvp))
                        {
                            if (pvp.pLeaderData.PrimarySkillData2.optionidx > 0 && pvp.GetPrimary2SkillActivePossible() == true)
                            {
                                if (false == HealActionList.Contains(pvp))
                                {
                                    HealActionList.Add(pvp);
                                }
                            }
                        }
                    }
                }
            }


            // Because the second pass took every heal-type primary, this pass adds all remaining
            // members, completing the list.
            for (int i = 0; i < MyTeam.Length; i++)
            {
                if (MyTeam[i] != null)
                {
                    PvpAction pvp = MyTeam[i].GetComponent<PvpAction>();
                    if (null != pvp)
                    {
                        if (false == HealActionList.Contains(pvp))
                        {
                            if (pvp.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.INSTANTLY_HEAL_TYPE
                                && pvp.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                HealActionList.Add(pvp);
                            }
                        }
                    }
                }
            }

            // First tries a secondary skill cast down the whole list; only if none succeeds does
            // the second loop try primary skills in the same order. The first success starts the
            // team cooldown and stops further casting this call.
            bool Primary2SkillState = false;
            for (int i = 0; i < HealActionList.Count; i++)
            {
                if (HealActionList[i] == null)
                {
                    continue;
                }

                p = HealActionList[i].GetComponent<PvpAction>();

                if (p.pLeaderData.PrimarySkillData2.optionidx > 0)
                {
                    if (p.SetPvpSkill_AI(SKILL_KIND.PRIMARY2) == true)
                    {
                        SetTotalCoolTime(CREATURE_TYPE.PVP_MYTEAM);
                        Primary2SkillState = true;
                        break;
                    }
                }
            }

            if (Primary2SkillState == false)
            {
                for (int i = 0; i < HealActionList.Count; i++)
                {
                    if (HealActionList[i] == null)
                    {
                        continue;
                    }

                    p = HealActionList[i].GetComponent<PvpAction>();

                    if (p.SetPvpSkill_AI(SKILL_KIND.PRIMARY1) == true)
                    {
                        SetTotalCoolTime(CREATURE_TYPE.PVP_MYTEAM);
                        break;
                    }
                }
            }
            
        }

        // The enemy side runs the same priority logic without any auto-mode check, whenever its
        // own custom order is off and its shared cooldown is idle.
        if (IsEnemyTeamTotalCoolTime == false && bEnemyCustomSkillOrder == false)
        {
            if (IsEnemyTeamTotalCoolTime == true)
                return;

            PvpAction p = null;

            // Same four-pass ordering as the player's team: ready heal secondary, heal primary,
            // other ready secondary, then non-heal primary.
            List<PvpAction> HealActionList = new List<PvpAction>();

            for (int i = 0; i < EnemyTeam.Length; i++)
            {
                if (EnemyTeam[i] != null)
                {
                    PvpAction pvp = EnemyTeam[i].GetComponent<PvpAction>();

                    if (null != pvp)
                    {
                        if (pvp.pLeaderData.PrimarySkillData2.optionidx > 0 && pvp.GetPrimary2SkillActivePossible() == true)
                        {
                            if (pvp.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE
                                               || pvp.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                HealActionList.Add(pvp);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < EnemyTeam.Length; i++)
            {
                if (EnemyTeam[i] != null)
                {
                    PvpAction pvp = EnemyTeam[i].GetComponent<PvpAction>();

                    if (null != pvp)
                    {
                        if (false == HealActionList.Contains(pvp))
                        {
                            if (pvp.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE
                                || pvp.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                HealActionList.Add(pvp);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < EnemyTeam.Length; i++)
            {
                if (EnemyTeam[i] != null)
                {
                    PvpAction pvp = EnemyTeam[i].GetComponent<PvpAction>();
                    if (null != pvp)
                    {
                        if (false == HealActionList.Contains(pvp))
                        {
                            if (pvp.pLeaderData.PrimarySkillData2.optionidx > 0 && pvp.GetPrimary2SkillActivePossible() == true)
                            {
                                if (false == HealActionList.Contains(pvp))
                                {
                                    HealActionList.Add(pvp);
                                }
                            }
                        }
                    }
                }
            }


            for (int i = 0; i < EnemyTeam.Length; i++)
            {
                if (EnemyTeam[i] != null)
                {
                    PvpAction pvp = EnemyTeam[i].GetComponent<PvpAction>();
                    if (null != pvp)
                    {
                        if (false == HealActionList.Contains(pvp))
                        {
                            if (pvp.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.INSTANTLY_HEAL_TYPE
                                && pvp.pLeaderData.PrimarySkillData.SkillType != SKILL_TYPE.TICK_HEAL_TYPE)
                            {
                                HealActionList.Add(pvp);
                            }
                        }
                    }
                }
            }

            // Secondary skill attempt first, primary skill fallback second; a success starts the
            // enemy team's shared cooldown.
            bool Primary2SkillState = false;
            for (int i = 0; i < HealActionList.Count; i++)
            {
                if (HealActionList[i] == null)
                {
                    continue;
                }

                p = HealActionList[i].GetComponent<PvpAction>();

                if (p.pLeaderData.PrimarySkillData2.optionidx > 0)
                {
                    if (p.SetPvpSkill_AI(SKILL_KIND.PRIMARY2) == true)
                    {
                        SetTotalCoolTime(CREATURE_TYPE.PVP_ENEMYTEAM);
                        Primary2SkillState = true;
                        break;
                    }
                }
            }

            if (Primary2SkillState == false)
            {
                for (int i = 0; i < HealActionList.Count; i++)
                {
                    if (HealActionList[i] == null)
                    {
                        continue;
                    }

                    p = HealActionList[i].GetComponent<PvpAction>();

                    if (p.SetPvpSkill_AI(SKILL_KIND.PRIMARY1) == true)
                    {
                        SetTotalCoolTime(CREATURE_TYPE.PVP_ENEMYTEAM);
                        break;
                    }
                }
            }
        }

    }
    //------------------------------------------------------------
    void UpdateCustomSkillOrder()
    {
        // The player's custom order is used only in auto mode, while the enemy's custom order runs
        // whenever it is enabled; both require the team's shared cooldown to be idle.
        if (IsAutoMode == true && bCustomSkillOrder == true && IsMyTeamTotalCoolTime == false)
        {
            SetCutomSkillOrder(CREATURE_TYPE.PVP_MYTEAM, MyTeam, CustomSkillOrder, ref CustomStartPos, ref bOrderOnce);    

        }

        if (bEnemyCustomSkillOrder == true && IsEnemyTeamTotalCoolTime == false)
        {
            SetCutomSkillOrder(CREATURE_TYPE.PVP_ENEMYTEAM, EnemyTeam, EnemyCustomSkillOrder, ref EnemyCustomStartPos, ref bEnemyOrderOnce);

        }
    }

   

    /// <summary>
    /// Casts at most one skill for a team following a custom slot order. _CustomSkillOrder must
    /// hold at least as many entries as the team array, each a valid slot index. _CustomStartPos
    /// and _bOrderOnce are caller-owned state updated by ref.
    /// </summary>
    void SetCutomSkillOrder(CREATURE_TYPE _pvpType, GameObject[] _TeamArray, List<int> _CustomSkillOrder, ref int _CustomStartPos, ref bool _bOrderOnce)
    {
        if (_pvpType == CREATURE_TYPE.PVP_MYTEAM)
        {
            if (IsMyTeamTotalCoolTime == true)
                return;
        }
        else if (_pvpType == CREATURE_TYPE.PVP_ENEMYTEAM)            
        {
            if (IsEnemyTeamTotalCoolTime == true)
                return;
        }

        GameObject go = null;
        bool ret = false;

        // Low-team-health and heal-found flags are set inside the loops and not cleared between
        // iterations, so once raised they stay raised for the rest of this call, including the
        // primary skill phase.
        bool HealTamiLow = false;
        bool bHPMax = false;

        int HealNumber = -1;
        int MyNumber = 0;

        PvpAction pvpAct = null;

        // First phase tries secondary skills: each outer step either takes a found healer or the
        // slot at order position j.
        for (int j = 0; j < _TeamArray.Length; j++)
        {
            // Scans living members in custom order and raises the low flag as soon as one has an
            // HP gauge of 0.7 or less, for example a member at 65 percent health.
            for (int i = 0; i < _TeamArray.Length; i++)
            {
                go = _TeamArray[_CustomSkillOrder[i]];
                if (go == null) continue;

                pvpAct = go.GetComponent<PvpAction>();

                if ((int)pvpAct.pLeaderData.CurrentHP <= 0)
                    continue;

                if (pvpAct.GetHPGauge().value <= 0.7f )
                {
                    HealTamiLow = true;
                    break;
                }

            }

            go = null;
            pvpAct = null;

            // When someone is low, the first member in custom order whose ready secondary skill is
            // a heal, who is alive, not move-locked and not in an uncancellable skill motion
            // becomes the caster.
            if (HealTamiLow)
            {
                for (int i = 0; i < _TeamArray.Length; i++)
                {
                    go = _TeamArray[_CustomSkillOrder[i]];
                    if (go == null) continue;

                    pvpAct = go.GetComponent<PvpAction>();
                    if (pvpAct.pLeaderData.PrimarySkillData2.optionidx > 0 && pvpAct.GetPrimary2SkillActivePossible() == true)
                    {
                        if (pvpAct.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.TICK_HEAL_TYPE
                            || pvpAct.pLeaderData.PrimarySkillData2.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE)
                        {
                            if ((int)pvpAct.pLeaderData.CurrentHP <= 0)
                                continue;

                            if (pvpAct.GetTroubleMoveLock() == true)
                                continue;

                            if (pvpAct.GetbSkillMode() == true && pvpAct.IsCancelMotion(pvpAct.CurrentAnimationData) == false)
                                continue;

                            if (false == pvpAct.GetPrimary2SkillActivePossible())
                                continue;

                                bHPMax = true;
                                HealNumber = _CustomSkillOrder[i];

                            break;
                        }
                    }
                }
            }

            // Choice of caster: a found healer wins; otherwise, until the order has been fully
            // used once, steps beyond _CustomStartPos are skipped. Example: three slots, start
            // position 1, order not yet used once, nobody low: j = 0 and j = 1 use order[0] and
            // order[1], and j = 2 is skipped.
            if (HealTamiLow && bHPMax)
            {
                MyNumber = HealNumber;

            }
            else if (_bOrderOnce == false && j > _CustomStartPos)
            {
                continue;
            }
            else
            {
                MyNumber = _CustomSkillOrder[j];
            }

            // An empty slot advances the team's order position and restarts the start position at
            // zero.
            if (_TeamArray[MyNumber] == null)
            {
                SetNextSkillOrderPos(_pvpType);
                _CustomStartPos = 0;
            }
            else                
            {
                pvpAct = _TeamArray[MyNumber].GetComponent<PvpAction>();

                // Any blocker on the chosen member (dead, move-locked, busy in an uncancellable
                // skill, secondary not usable) advances the order position instead of casting.
                if ((int)pvpAct.pLeaderData.CurrentHP <= 0)
                    SetNextSkillOrderPos(_pvpType);
                else if (pvpAct.GetTroubleMoveLock() == true)
                    SetNextSkillOrderPos(_pvpType);
                else if (pvpAct.GetbSkillMode() == true && pvpAct.IsCancelMotion(pvpAct.CurrentAnimationData) == false)
                    SetNextSkillOrderPos(_pvpType);
                else if (false == pvpAct.GetPrimary2SkillActivePossible())
                    SetNextSkillOrderPos(_pvpType);
                else if (pvpAct.pLeaderData.PrimarySkillData2.optionidx > 0 && pvpAct.SetPvpSkill_AI(SKILL_KIND.PRIMARY2) == true)
                {
                    SetTotalCoolTime(_pvpType);            
                    _CustomStartPos = 0;
                    ret = true;
                    break;
                }
            }
           
        }

        // Second phase runs only when no secondary skill was cast, using the same selection rules
        // but with primary skills and the member's own IsSkillCoolTime flag as the readiness test.
        if (ret == false)
        {
            _CustomStartPos = 0;
            for (int j = 0; j < _TeamArray.Length; j++)
            {
                for (int i = 0; i < _TeamArray.Length; i++)
                {
                    go = _TeamArray[_CustomSkillOrder[i]];
                    if (go == null) continue;

                    pvpAct = go.GetComponent<PvpAction>();
                    if ((int)pvpAct.pLeaderData.CurrentHP <= 0)
                        continue;

                    if (pvpAct.GetHPGauge().value <= 0.7f )
                    {
                        HealTamiLow = true;
                        break;
                    }
                }

                pvpAct = null;
                go = null;

                if (HealTamiLow)
                {
                    for (int i = 0; i < _TeamArray.Length; i++)
                    {
                        go = _TeamArray[_CustomSkillOrder[i]];
                        if (go == null) continue;

                        pvpAct = go.GetComponent<PvpAction>();
                        // Unlike the first phase, a heal-type primary skill qualifies the member
                        // without any secondary skill readiness check.
                        if (pvpAct.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.TICK_HEAL_TYPE
                            || pvpAct.pLeaderData.PrimarySkillData.SkillType == SKILL_TYPE.INSTANTLY_HEAL_TYPE)
                        {
                            if ((int)pvpAct.pLeaderData.CurrentHP <= 0)
                                continue;

                            if (pvpAct.GetTroubleMoveLock() == true)
                                continue;

                            if (pvpAct.GetbSkillMode() == true && pvpAct.IsCancelMotion(pvpAct.CurrentAnimationData) == false)
                                continue;

                            if (pvpAct.pLeaderData.IsSkillCoolTime == true)
                                continue;

                            bHPMax = true;
                            HealNumber = _CustomSkillOrder[i];

                            break;
                        }
                    }
                }


                // Same caster choice as the first phase; the start position was reset to zero
                // above, so before the order is fully used once only step j = 0 passes the skip
                // test unless a healer was found.
                if (HealTamiLow && bHPMax)
                {
                    MyNumber = HealNumber;

                }
                else if (_bOrderOnce == false && j > _CustomStartPos)
                {
                    continue;
                }
                else
                {
                    MyNumber = _CustomSkillOrder[j];
                }

                if (_TeamArray[MyNumber] == null)
                {
                    SetNextSkillOrderPos(_pvpType);
                    _CustomStartPos = 0;
                }
                else
                {
                    pvpAct = _TeamArray[MyNumber].GetComponent<PvpAction>();
                    if ((int)pvpAct.pLeaderData.CurrentHP <= 0)
                        SetNextSkillOrderPos(_pvpType); 
                    else if (pvpAct.GetTroubleMoveLock() == true)
                        SetNextSkillOrderPos(_pvpType);
                    else if (pvpAct.GetbSkillMode() == true && pvpAct.IsCancelMotion(pvpAct.CurrentAnimationData) == false)
                        SetNextSkillOrderPos(_pvpType);
                    else if (pvpAct.pLeaderData.IsSkillCoolTime == true)
                        SetNextSkillOrderPos(_pvpType);
                    else if (pvpAct.SetPvpSkill_AI(SKILL_KIND.PRIMARY1) == true)
                    {
                        SetTotalCoolTime(_pvpType);
                        _CustomStartPos = 0;
                        break;
                    }
                }
            }
        }

        // Counts slots that cannot cast a primary skill right now: empty, dead, or on their own
        // cooldown. Example: three slots with one empty and two cooling down gives Total = 3.
        PvpAction _PvpA = null;
        int Total = 0;
        for (int i = 0; i < _TeamArray.Length; i++)
        {
            if (_TeamArray[_CustomSkillOrder[i]] == null)
            {
                Total += 1;
            }
            else
            {
                _PvpA = _TeamArray[_CustomSkillOrder[i]].GetComponent<PvpAction>();
                if ((int)_PvpA.pLeaderData.CurrentHP <= 0)
                    Total += 1;
                else if (_PvpA.pLeaderData.IsSkillCoolTime == true)
                    Total += 1;
            }

            
        }

        // When every slot is counted, the order is marked as fully used once (provided at least
        // one slot is present), which removes the start-position skip in later calls.
        if (Total >= _TeamArray.Length)
        {
            for (int i = 0; i < _TeamArray.Length; i++)
            {
                if (_TeamArray[_CustomSkillOrder[i]] != null)
                {
                    _PvpA = _TeamArray[_CustomSkillOrder[i]].GetComponent<PvpAction>();
                    _bOrderOnce = true;
                }

            }
        }
    }

    /// <summary>
    /// Runs the player's shared three-second team cooldown and returns whether it is still active,
    /// so UpdateCoolTime knows whether to skip per-member cooldown updates.
    /// </summary>
    bool MyTeamTotalCoolTimeCheck()
    {
        int curTimeNum = 0;
        float skillDelay = 0;

        PvpAction _PvpAction = null;

        bool primary2State = false;

        if (true == IsMyTeamTotalCoolTime)
        {
            // Elapsed time grows by the frame time only while the flag is raised, so
            // SetTotalCoolTime must have zeroed it when the cooldown began.
            MyTeamTotalCoolStartTime += Time.deltaTime;

            // When three seconds have passed, the timer overlays on skill buttons and awakening
            // icons are cleared and the flag drops, so the method returns false on that same
            // frame.
            if (MyTeamTotalCoolStartTime >= 3f)
            {
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    if (MyTeam[i] == null)
                        continue;

                    _PvpAction = MyTeam[i].GetComponent<PvpAction>();

                    SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 0f;
                    AwakenPrimarySkillIcon[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 0f;
                }

                IsMyTeamTotalCoolTime = false;
            }
            else
            {
                for (int i = 0; i < MyTeam.Length; i++)
                {
                    if (MyTeam[i] == null)
                        continue;

                    _PvpAction = MyTeam[i].GetComponent<PvpAction>();

                    // Member cooldown counters keep advancing during the team cooldown; the return
                    // value is not used here.
                    primary2State = _PvpAction.UpdatePrimarySkillCoolTimeNumber(false, out curTimeNum, out skillDelay);

                    // Dead heroes show a fully covered button with its label hidden.
                    if ((int)_PvpAction.pLeaderData.CurrentHP <= 0)
                    {
                        SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 1f;
                        SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(false);
                    }
                    else
                    {
                        AwakenPrimarySkillIcon[i].transform.FindChild("timer").GetComponent<UISprite>().gameObject.SetActive(true);
                        // Living heroes show the remaining team cooldown as a shrinking fill:
                        // after 1.5 of 3 seconds the fill is 1 - 0.5 = 0.5.
                        AwakenPrimarySkillIcon[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 1f - (MyTeamTotalCoolStartTime / 3f);

                        SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 1f - (MyTeamTotalCoolStartTime / 3f);
                        SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(false);
                    }
                }
            }
        }

        return IsMyTeamTotalCoolTime;
    }

    /// <summary>
    /// Enemy counterpart of the team cooldown with no UI: it advances elapsed time, releases the
    /// flag after three seconds and otherwise keeps member cooldown counters moving.
    /// </summary>
    bool EnemyTeamTotalCoolTimeCheck()
    {
        int curTimeNum = 0;
        float skillDelay = 0;

        PvpAction _PvpAction = null;

        if (true == IsEnemyTeamTotalCoolTime)
        {
            EnemyTeamTotalCoolStartTime += Time.deltaTime;

            if (EnemyTeamTotalCoolStartTime >= 3f)
            {
                IsEnemyTeamTotalCoolTime = false;
            }
            else
            {
                for (int i = 0; i < EnemyTeam.Length; i++)
                {
                    if (EnemyTeam[i] == null)
                        continue;

                    _PvpAction = EnemyTeam[i].GetComponent<PvpAction>();

                    _PvpAction.UpdatePrimarySkillCoolTimeNumber(false, out curTimeNum, out skillDelay);
                }
            }
        }

        return IsEnemyTeamTotalCoolTime;
    }

    /// <summary>
    /// Shows each player member's secondary skill charge as a fill: a scale of 0.4 shows 0.4, and a
    /// scale of 1 or more clears the overlay to 0.
    /// </summary>
    void Primary1kill2BackImageUpdate()
    {
        PvpAction _PvpAction = null;

        for (int i = 0; i < MyTeam.Length; i++)
        {
            if (MyTeam[i] == null)
                continue;

            _PvpAction = MyTeam[i].GetComponent<PvpAction>();

            // 2차스킬 쿨타임 표시 계산
            if (_PvpAction.pLeaderData.PrimarySkillData2.GetBPScale() >= 1f)
            {
                Primary2TimeSprite[i].fillAmount = 0f;
            }
            else
            {
                float BPScale = _PvpAction.pLeaderData.PrimarySkillData2.GetBPScale();

                Primary2TimeSprite[i].fillAmount = BPScale;
            }
                
        }
    }

    /// <summary>
    /// Advances the enemy team's primary skill cooldown counters; the returned state and out values
    /// are not shown anywhere.
    /// </summary>
    void EnemySkillCoolTimeUpdate()
    {
        int curTimeNum = 0;
        float skillDelay = 0;
        PvpAction _PvpAction = null;

        for (int i = 0; i < EnemyTeam.Length; i++)
        {
            if (EnemyTeam[i] == null)
                continue;

            _PvpAction = EnemyTeam[i].GetComponent<PvpAction>();

            bool primary2State = _PvpAction.UpdatePrimarySkillCoolTimeNumber(false, out curTimeNum, out skillDelay);
        }
    }

    /// <summary>
    /// Updates each player member's primary skill button from its cooldown state: fill amount plus
    /// a countdown label.
    /// </summary>
    void MyTeamSkillCoolTimeUpdate()
    {
        int curTimeNum = 0;
        float skillDelay = 0;
        PvpAction _PvpAction = null;
        bool primary2State = false;

        for (int i = 0; i < MyTeam.Length; i++)
        {
            if (MyTeam[i] == null)
                continue;

            _PvpAction = MyTeam[i].GetComponent<PvpAction>();

            primary2State = _PvpAction.UpdatePrimarySkillCoolTimeNumber(false, out curTimeNum, out skillDelay);

            // Order of checks matters: death wins over everything, then a true return from the
            // cooldown update, which fully covers the button without touching the label.
            if ((int)_PvpAction.pLeaderData.CurrentHP <= 0)
            {
                SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 1f;
                SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(false);
            }
            else if (primary2State == true)
            {
                SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 1f;
            }
            else if (skillDelay == 0f)
            {
                if (_PvpAction.bStopPrimary1Timer == true)
                {
                    SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 1f - skillDelay;
                    SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(true);
                    SkillBtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = curTimeNum.ToString();
                    if (curTimeNum <= 0)
                    {
                        SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(false);
                    }
                    else
                    {

                    }
                }
                else
                {
                    SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 0f;
                    SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(false);
                }
            }
            else
            {
                // While a delay remains the fill is 1 - skillDelay with the countdown label: a
                // delay of 0.25 with count 3 gives a fill of 0.75 and the label "3".
                SkillBtns[i].transform.FindChild("timer").GetComponent<UISprite>().fillAmount = 1f - skillDelay;
                SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(true);
                SkillBtns[i].transform.FindChild("Label").GetComponent<UILabel>().text = curTimeNum.ToString();
                if (curTimeNum <= 0)
                {
                    SkillBtns[i].transform.FindChild("Label").gameObject.SetActive(false);
                }
            }
        }
    }
    //------------------------------------------------------------
    void UpdateCoolTime()
    {
        // Charge fill and awakening effects are refreshed first and unconditionally, before either
        // team's cooldown gate.
        Primary1kill2BackImageUpdate();

        //==================================================================
        /// 2차 각성의 스킬 만족 여부에 대한 처리
        //--------------------------
        CheckAwakenPrimary2SkillBtnEff();

        // Per-member cooldown updates for a team run only when its shared team cooldown is not
        // active, including the frame on which it just ended.
        if (!EnemyTeamTotalCoolTimeCheck())
        {
            EnemySkillCoolTimeUpdate();
            EnemyTeamPrimary2CoollTimeCheck();
        }

        // MyTeamPrimary2CoollTimeCheck runs after CheckAwakenPrimary2SkillBtnEff, so its on or off
        // state wins for living heroes.
        if (!MyTeamTotalCoolTimeCheck())
        {
            MyTeamSkillCoolTimeUpdate();
            MyTeamPrimary2CoollTimeCheck();
        }

    }

    //==================================================================
    //+++++++++++++++++++++++++++++++++++++
    //2차스킬에 대한 예전타이머 쿨타임 바 처리
    //+++++++++++++++++++++++++++++++++++++
    public void ResetPrimarySkill2FillAmount(int CurBtnNum)
    {
        // Clears the secondary skill charge overlay for one button index, which must be a valid
        // index into Primary2TimeSprite.
        Primary2TimeSprite[CurBtnNum].fillAmount = 0f;
    }

    //==================================================================
    //+++++++++++++++++++++++++++++++++++++
    //2차스킬에 대한 예전타이머 쿨타임 바 처리
    //+++++++++++++++++++++++++++++++++++++
    public void DeActiveAwakenPrimary2SkillBtnEff(int CurBtnNum)
    {
        // Hides the awakening effect for one button index, which must be a valid index into
        // AwakenPrimary2SkillBtnEff.
        AwakenPrimary2SkillBtnEff[CurBtnNum].SetActive(false);
    }


    //================================================================
    /// Auto On 모드일때 1차 스킬이 2차스킬로 바뀐것이 애니메이션되도록 체크함.
    void CheckAutoModePrimary2SkillActive()
    {
        // Shows each present player member's awakening icon exactly while its secondary skill is
        // usable, and hides it otherwise.
        PvpAction _PvpAction = null;
        for (int i = 0; i < MyTeam.Length; i++)
        {
            if (MyTeam[i] == null)
                continue;

            _PvpAction = MyTeam[i].GetComponent<PvpAction>();

            if (true == _PvpAction.GetPrimary2SkillActivePossible())
            {
                AwakenPrimarySkillIcon[i].gameObject.SetActive(true);

            }
            else
            {
                AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
            }
        }
    }

}
