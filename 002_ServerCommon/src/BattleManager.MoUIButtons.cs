/*
 * Builds the boss-raid battle scene from server combat data and wires its in-game UI.
 * SetCharactorLoad splits the unit list into allies and enemies and passes each group to
 * per-category loaders, and leaders are also recorded in MoUserDataList. SetMoUIButton then reads
 * that list, the raid user data and the data tables to bind the buttons, the raid item and raid
 * skill slots, and the party panels. Several parallel lists are built per slot, so one index must
 * address the same slot in each. Button handlers toggle the auto-move and auto-skill flags on
 * ManagerCS or send item and skill requests through MOConnection, and the remaining helpers spawn,
 * expire and remove boss-skill objects and effects.
 */
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;
using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;
using ServerCommon.RoomContents.BossRaid.DataClass;
using ServerCommon;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Creates each PC_Leader unit and appends a MoUserData entry for it in the WAIT connection
    /// state. SetMoUIButton later builds one party panel per entry in this order, except that it
    /// moves the local player to the front.
    /// </summary>
    private void SetLeaderLoad(List<CombatCharacterData> _allyList)
    {
        List<CombatCharacterData> leaders = _allyList.FindAll(x => x.unitType.Equals((int)UnitCategory.PC_Leader));
        for (int i = 0; i < leaders.Count; i++)
        {
            if (leaders[i] != null)
            {
                /**			Create Leader				*/
                InitMoLeaderLoad(leaders[i]);
               
                {
                    MoUserData _MoUserData = new MoUserData();
                    _MoUserData.accidx = leaders[i].accidx;
                    _MoUserData.heroidx = leaders[i].stats.idx;
                    _MoUserData.costumeidx = leaders[i].cosidx;
                    _MoUserData.MoPlayerConnectState = MoPlayerConnectState.WAIT;
                    _MoUserData.maxhp = leaders[i].stats.maxHp;
                    _MoUserData.cu_id = leaders[i].cu_id;
                    // Role and master flag come from the raid-room record for the same account,
                    // looked up by accidx once for each field.
                    _MoUserData.role = ManagerCS.instance.GetBossRaidUserData(leaders[i].accidx).roleType;
                    _MoUserData.bMaster = ManagerCS.instance.GetBossRaidUserData(leaders[i].accidx).bMaster;
                    MoUserDataList.Add(_MoUserData);
                    
                }
            }
        }
    }
    
    /// <summary>
    /// Creates each PC_Support unit. Unlike leaders, supporters get no MoUserData entry, so they
    /// get no party panel.
    /// </summary>
    private void SetSupporterLoad(List<CombatCharacterData> _allyList)
    {
        List<CombatCharacterData> supporters = _allyList.FindAll(x => x.unitType.Equals((int)UnitCategory.PC_Support));
        for (int i = 0; i < supporters.Count; i++)
        {
            if (supporters[i] != null)
            {
                /**			Create Supporter				*/
                InitMoSupporterLoad(supporters[i]);
            }
        }
    }
    
    /// <summary>
    /// Filters with the same Enemy_Normal threshold that SetCharactorLoad already applied, so the
    /// full list and the pre-filtered enemy list give the same units.
    /// </summary>
    private void SetMonsterLoad(List<CombatCharacterData> _enemyList)
    {
        List<CombatCharacterData> enemies = _enemyList.FindAll(x => (int)x.unitType >= (int)UnitCategory.Enemy_Normal);
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] != null)
            {
                /**			Create Monster				*/
                InitMoBossMonsterLoad(enemies[i]);   
            }
        }
    }
    
    /// <summary>
    /// Creates each PC_Pet unit in list order.
    /// </summary>
    private void SetPetLoad(List<CombatCharacterData> _allyList)
    {
        List<CombatCharacterData> pets = _allyList.FindAll(x => x.unitType.Equals((int)UnitCategory.PC_Pet));
        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i] != null)
            {
                /**			Create Pet				*/
                InitMoPetLoad(pets[i]);
            }
        }
    }
    
    /// <summary>
    /// Unit types below Enemy_Normal count as allies and all others as enemies. Allies are created
    /// as leaders, then supporters, then pets, and enemies come last. In this file only
    /// SetLeaderLoad fills MoUserDataList, which SetMoUIButton reads.
    /// </summary>
    private void SetCharactorLoad(List<CombatCharacterData> MoDataList)
    {
        List<CombatCharacterData> allys = MoDataList.FindAll(x => (int)x.unitType < (int)UnitCategory.Enemy_Normal);
        
        
        SetLeaderLoad(allys);
        SetSupporterLoad(allys);
        SetPetLoad(allys);
        
        List<CombatCharacterData> enemys = MoDataList.FindAll(x => (int)x.unitType >= (int)UnitCategory.Enemy_Normal);
        
        SetMonsterLoad(enemys);
    }

    /// <summary>
    /// Binds the UI in a fixed order: attack and skill buttons, awaken icons, raid items, raid
    /// skills, disabled-slot overlays, party panels, AI connection markers, heal target and
    /// auto-mode markers. The overlay step reads RaidSkillCnt, which is set in the raid skill step
    /// just before it. The method expects LeaderObject to carry a LeaderAction and MoUserDataList
    /// to hold an entry for Accidx.
    /// </summary>
    private void SetMoUIButton()
    {
        
        StartCombatNotificationData raidData = JsonConvert.DeserializeObject<StartCombatNotificationData>(NetworkCS.MOStorage.Values.StartCombatNotification.gameDatasJSON);
             
        AttackButton = InGameUI.transform.FindChild("AnchorCD/attbtn");
        UIEventTrigger eventTrigger = AttackButton.GetComponent<UIEventTrigger>();
        // Press starts and release stops the leader's attack, so holding the button attacks
        // continuously. The two delegates work as a pair.
        EventDelegate.Add(eventTrigger.onPress, ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().StartAttack);
        EventDelegate.Add(eventTrigger.onRelease, ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().StopAttack);

        // Slot 0 is the leader skill and slots 1 to 4 go to supporters. Slots 3 and 4 are reused
        // for raid skills further down, where EventDelegate.Set replaces the handlers on those two
        // buttons.
        SkillButtons[0] = InGameUI.transform.FindChild("AnchorCD/skillbtn1");
        SkillButtons[1] = InGameUI.transform.FindChild("AnchorCD/skillbtn2");
        SkillButtons[2] = InGameUI.transform.FindChild("AnchorCD/skillbtn3");
        SkillButtons[3] = InGameUI.transform.FindChild("AnchorCD/skillbtn4");
        SkillButtons[4] = InGameUI.transform.FindChild("AnchorCD/skillbtn5");

        // Overlays 0 and 1 cover supporter slots and 2 and 3 cover raid skill slots. Overlays 4 to
        // 7 are hidden by the loop below, and the last two sit under the raid item buttons.
        SkillOffSprites[0] = InGameUI.transform.FindChild("AnchorCD/skillOff2");
        SkillOffSprites[1] = InGameUI.transform.FindChild("AnchorCD/skillOff3");
        SkillOffSprites[2] = InGameUI.transform.FindChild("AnchorCD/skillOff4");
        SkillOffSprites[3] = InGameUI.transform.FindChild("AnchorCD/skillOff5");
        SkillOffSprites[4] = InGameUI.transform.FindChild("AnchorCD/skillOff6");
        SkillOffSprites[5] = InGameUI.transform.FindChild("AnchorCD/skillOff7");
        SkillOffSprites[6] = InGameUI.transform.FindChild("AnchorCD/raiditem1/skillOff8");
        SkillOffSprites[7] = InGameUI.transform.FindChild("AnchorCD/raiditem2/skillOff9");

        UIButton RaidSkill1Btn = SkillButtons[0].GetComponent<UIButton>();

        LeaderAction leaderAction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();

        /** Leader Skill */
        EventDelegate.Add(RaidSkill1Btn.onClick, leaderAction.SetHeroSkill_btn);

        // AwakenPrimarySkillIcon을 클릭하면 각성기가 실행되도록
        AwakenPrimarySkillIcon[0].GetComponent<UIButton>().onClick.Clear();
        // Clear followed by Set leaves the leader's super-awaken skill as the only click handler
        // on awaken icon 0.
        EventDelegate.Set(AwakenPrimarySkillIcon[0].GetComponent<UIButton>().onClick, leaderAction.SetHeroSuperAwakenSkill_btn);

        /** SupporterSkill*/
        UIButton[] SupporterSkillBtns = new UIButton[4]
        {
            SkillButtons[1].GetComponent<UIButton>(),
            SkillButtons[2].GetComponent<UIButton>(),
            SkillButtons[3].GetComponent<UIButton>(),
            SkillButtons[4].GetComponent<UIButton>()
        };
        
        // Supporter i drives SkillButtons[i + 1] and awaken icon i + 1, because index 0 of both
        // belongs to the leader.
        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction supporterAction = SupportList[i].GetComponent<SupporterAction>();
            
            EventDelegate.Add(SupporterSkillBtns[i].onClick, supporterAction.SetSupporterSkill_btn);

            // AwakenPrimarySkillIcon을 클릭하면 각성기가 실행되도록
            AwakenPrimarySkillIcon[i + 1].GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(AwakenPrimarySkillIcon[i + 1].GetComponent<UIButton>().onClick, supporterAction.SetSupporterSuperAwakenSkill_btn);
        }

        /** RaidItem */
        CurrentUsedItemlist = ManagerCS.instance.BossRaidPlayerConsumeItemList;
        // These lists are recreated empty and filled in step with RaidItemBtn, so a list index
        // equals a raid item slot. SelectRaidBtn relies on this when it maps a button name to a
        // slot.
        RaidItemBtn = new List<GameObject>();
        RaidItemMaxCoolTime = new List<float>();
        RaidItemCoolTime = new List<float>();
        bRaidItemCoolTime = new List<bool>();
        RaidItemRemain = new List<int>();
        // Slot i is filled only when the player carries at least i + 1 consume items. With one
        // item, raiditem1 is set up and raiditem2 is hidden and gets no list entries.
        for (int i = 0; i < 2; i++)
        {
            if (i < CurrentUsedItemlist.Count)
            {
                RaidItemBtn.Add(InGameUI.transform.FindChild("AnchorCD/raiditem" + (i + 1)).gameObject);
                RaidItemBtn[i].transform.FindChild("Sprite").GetComponent<UITexture>().mainTexture
                    = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, CurrentUsedItemlist[i].g_index);
                EventDelegate.Set(RaidItemBtn[i].GetComponent<UIButton>().onClick, SelectRaidBtn);
                // The count and the cooldown come from the base-table row whose itemidx matches
                // the carried item. The timer sprite starts empty, with a fill of zero.
                RaidItemBtn[i].transform.FindChild("value").GetComponent<UILabel>().text 
                    = TableManagerCS.instance.BossRaidBaseTable.consumeitem_status.Find(row => row.itemidx == CurrentUsedItemlist[i].itemidx).count.ToString();
                RaidItemBtn[i].transform.FindChild("time").GetComponent<UISprite>().fillAmount = 0.0f;
                RaidItemCoolTime.Add(0.0f);
                RaidItemMaxCoolTime.Add(TableManagerCS.instance.BossRaidBaseTable.consumeitem_status.Find(row => row.itemidx == CurrentUsedItemlist[i].itemidx).cooltime);
                RaidItemRemain.Add(TableManagerCS.instance.BossRaidBaseTable.consumeitem_status.Find(row => row.itemidx == CurrentUsedItemlist[i].itemidx).count);
                bRaidItemCoolTime.Add(false);
            }
            else
            {
                InGameUI.transform.FindChild("AnchorCD/raiditem" + (i + 1)).gameObject.SetActive(false);
            }
        }

        /** RaidSkillSetting */
        {
            // Each active raid skill of the local account gets one entry in every RaidSkill list,
            // so RaidSkillCnt equals the length of those lists.
            BossRaidUser userdata = ManagerCS.instance.GetBossRaidUserData(Accidx);
            RaidSkillCnt = userdata.raidActiveSkillList.Count;

            RaidSkillCoolTime = new List<float>();
            RaidSkillStartTime = new List<float>();
            RaidSkillTime = new List<float>();
            bRaidSkill = new List<bool>();
            RaidSkillMakeIdx1 = new List<int>();
            RaidSkillMakeIdx2 = new List<int>();
            RaidSkillInfo = new List<BossRaidSkillAnimationTable.BaseInfo>();
            
            for (int i = 0; i < RaidSkillCnt; i++)
            {
                RaidSkillCoolTime.Add(0.0f);
                RaidSkillStartTime.Add(0.0f);
                RaidSkillTime.Add(0.0f);
                bRaidSkill.Add(false);
                RaidSkillMakeIdx1.Add(userdata.raidActiveSkillList[i].makeidx1);
                RaidSkillMakeIdx2.Add(userdata.raidActiveSkillList[i].makeidx2);
                // Picks the animation info in two steps: first the rows for the current hero Idx,
                // then the first of those whose raid_skill matches this skill.
                RaidSkillInfo.Add(TableManagerCS.instance.BossRaidSkillAnimationTable.InfoList
                    .FindAll(row => row.heroidx == Idx).Find(row => row.raid_skill == userdata.raidActiveSkillList[i].skillidx));
                // The cooldown comes from the make-list row whose uidx equals makeidx1. Start
                // time, run time and the busy flag begin at zero or false, which marks the slot as
                // ready.
                RaidSkillCoolTime[i] = TableManagerCS.instance.BossRaidSkillTable.makelist
                    .Find(row => row.uidx == userdata.raidActiveSkillList[i].makeidx1).cooltime;
                // Raid skill i occupies SkillButtons[3 + i], so the first raid skill is skillbtn4
                // and the second is skillbtn5. RaidSkillBtn maps the clicked name back to the slot
                // with the same offset.
                SkillButtons[3 + i].gameObject.SetActive(true);
                SkillEff1[3 + i].SetActive(false);
                SkillEff3[3 + i].SetActive(false);
                string imgname = TableManagerCS.instance.BossRaidSkillTable.skillinfo
                    .Find(row => row.skillidx == userdata.raidActiveSkillList[i].skillidx).g_index;
                SkillButtons[3 + i].FindChild("icon").GetComponent<UITexture>().mainTexture
                    = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, imgname);
                SkillButtons[3 + i].FindChild("Label").gameObject.SetActive(false);
                SkillButtons[3 + i].FindChild("timer").GetComponent<UISprite>().fillAmount = 0.0f;
                EventDelegate.Set(SkillButtons[3 + i].GetComponent<UIButton>().onClick, RaidSkillBtn);
            }
        }

        /** 아이콘 Off 처리 */
        for (int i = 0; i < SkillOffSprites.Length; i++)
        {
            // 장비 슬롯 : 6 ~ 9
            if (i > 3)
            {
                SkillOffSprites[i].gameObject.SetActive(false);
            }
            // 서포터인 : 0 ~ 1
            else if (i < 2)
            {
                // The overlay shows when no supporter fills the slot. With one supporter, Count -
                // 1 is 0, so overlay 0 stays hidden and overlay 1 is shown.
                if (SupportList.Count - 1 < i)
                {
                    SkillOffSprites[i].gameObject.SetActive(true);
                }
                else
                {
                    SkillOffSprites[i].gameObject.SetActive(false);
                }
            }
            // 레이드 스킬 : 2 ~ 3
                else
            {
                // Overlays 2 and 3 map to raid skills 0 and 1. With RaidSkillCnt 1, the test 2 < 2
                // is false and 2 < 3 is true, so overlay 2 is hidden and overlay 3 is shown. With
                // no raid skills, both are shown.
                if (RaidSkillCnt + 1 < i)
                {
                    SkillOffSprites[i].gameObject.SetActive(true);
                }
                else
                {
                    SkillOffSprites[i].gameObject.SetActive(false);
                }
            }
        }

        /** RaidUserSetting */
        // 보스레이드 유저 정보
        RaidUserInfo = new List<GameObject>();
        RaidUserInfoIdx = new List<int>();

        // Moves the local player's entry to index 0 so it fills the first panel. The loop below
        // reads index 0, so an entry for Accidx must exist.
        MoUserData MyData = MoUserDataList.Find(row => row.accidx == Accidx);
        MoUserDataList.Remove(MyData);
        MoUserDataList.Insert(0, MyData);

        string PhotoimgName = null;
        // There are four panels. Users past the fourth get no panel, and panels past the user
        // count are hidden. RaidUserInfo, RaidUserInfoIdx and MoUserDataList share one index from
        // here on.
        for (int i = 0; i < 4; i++)
        {
            Transform RaidUserInfoT = InGameUI.transform.FindChild("AnchorCT/raidusers/" + (i + 1));
            if (i < MoUserDataList.Count)
            {
                RaidUserInfo.Add(RaidUserInfoT.gameObject);
                PhotoimgName = ManagerCS.instance.GetHeroCostumeIcon(MoUserDataList[i].heroidx, MoUserDataList[i].costumeidx, 0L);
                RaidUserInfo[i].transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, PhotoimgName);
                // The cu_id is added before the two calls below because both search
                // RaidUserInfoIdx for it and return silently if it is not there.
                RaidUserInfoIdx.Add(MoUserDataList[i].cu_id);
                // The panel starts at full health. Aggro is passed as 0 of 1, which gives a bar
                // value of 0 and turns the fire effect off.
                SetUserHP_MO(MoUserDataList[i].maxhp, MoUserDataList[i].cu_id);
                SetUserAggro_MO(0, 1, MoUserDataList[i].cu_id);

                // A role other than Dealer, Healer or Tanker leaves the role sprite unchanged.
                if (MoUserDataList[i].role == BossRaidRoleType.Dealer)
                {
                    RaidUserInfo[i].transform.FindChild("role").GetComponent<UISprite>().spriteName = "in_dealer";
                }
                else if (MoUserDataList[i].role == BossRaidRoleType.Healer)
                {
                    RaidUserInfo[i].transform.FindChild("role").GetComponent<UISprite>().spriteName = "in_healer";
                }
                else if (MoUserDataList[i].role == BossRaidRoleType.Tanker)
                {
                    RaidUserInfo[i].transform.FindChild("role").GetComponent<UISprite>().spriteName = "in_tanker";
                }

                if (MoUserDataList[i].bMaster)
                {
                    RaidUserInfo[i].transform.FindChild("party_leader").gameObject.SetActive(true);
                }
                else
                {
                    RaidUserInfo[i].transform.FindChild("party_leader").gameObject.SetActive(false);
                }

                // 지금은 혼자 하는 버전이라 ping에 대한 정의가 없음
                RaidUserInfo[i].transform.FindChild("wifi").gameObject.SetActive(false);
                // Each shown panel starts with its connect marker on, and the AI pass below turns
                // it off for AI users.
                RaidUserInfo[i].transform.FindChild("connect").gameObject.SetActive(true);
            }
            else
            {
                RaidUserInfoT.gameObject.SetActive(false);
            }
        }
        
        /** AI_Update */
        for (int i = 0; i < ManagerCS.instance.GetBossRaidRoom().UserDataList.Count; i++)
        {
            // Only AI-flagged raid-room users are touched, matched to a panel by account index.
            // The bound check skips users in fifth place or later, who have no panel.
            if (ManagerCS.instance.GetBossRaidRoom().UserDataList[i].bAIUnit)
            {
                long _Accidx = ManagerCS.instance.GetBossRaidRoom().UserDataList[i].accidx;
                MoUserData _Data = MoUserDataList.Find(row => row.accidx == _Accidx);
                int _UserIdx = MoUserDataList.IndexOf(_Data);
                if (_Data != null && _UserIdx < RaidUserInfo.Count)
                {
                    RaidUserInfo[_UserIdx].transform.FindChild("connect").gameObject.SetActive(false);
                }
            }
        }

        // The heal target is the numeric name of HeroInfo_UI minus one, so an object named "2"
        // selects target 1. int.Parse throws if the name is not a number.
        if (HeroInfo_UI != null)
        {
            int _MakeIdx = int.Parse(HeroInfo_UI.name);
            setBossRaidHealTarget(_MakeIdx - 1);
        }

        // AI전투버튼 너무 옛날거라 강제로 썼음
        if (ManagerCS.instance.IsMO_AutoMoveMode)
        {
            // The Sprite1 markers mirror the auto flags already held by ManagerCS when the UI is
            // built.
            InGameUI.transform.FindChild("autobtn/Sprite1").gameObject.SetActive(true);
        }
        else
        {
            InGameUI.transform.FindChild("autobtn/Sprite1").gameObject.SetActive(false);
        }

        if (ManagerCS.instance.IsMO_AutoSkillMode)
        {
            InGameUI.transform.FindChild("autoskillbtn/Sprite1").gameObject.SetActive(true);
        }
        else
        {
            InGameUI.transform.FindChild("autoskillbtn/Sprite1").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the panel by a linear search of RaidUserInfoIdx and uses the same index for the max HP
    /// in MoUserDataList, since both lists were filled in the same order. For 750 of 1000 the label
    /// reads 750/1000 and the bar 0.75. An unknown cu_id does nothing. Because the division is in
    /// float, a maxhp of zero gives a non-finite value rather than an exception.
    /// </summary>
    public void SetUserHP_MO(int curhp, int cu_id)
    {
        int _idx = -1;
        for (int i = 0; i < RaidUserInfoIdx.Count; i++)
        {
            if (RaidUserInfoIdx[i] == cu_id)
            {
                _idx = i;
                break;
            }
        }

        if (_idx == -1)
            return;
        RaidUserInfo[_idx].transform.FindChild("hp_num").GetComponent<UILabel>().text = curhp + "/" + MoUserDataList[_idx].maxhp;
        RaidUserInfo[_idx].transform.FindChild("hp").GetComponent<UIProgressBar>().value = (float)curhp / (float)MoUserDataList[_idx].maxhp;
    }

    /// <summary>
    /// Uses the same cu_id search as SetUserHP_MO. The fire effect shows only at exact equality: 50
    /// of 50 gives 1.0 with fire on, 49 of 50 gives 0.98 with fire off, and values above maxaggro
    /// also leave fire off.
    /// </summary>
    public void SetUserAggro_MO(int aggro, int maxaggro, int cu_id)
    {
        int _idx = -1;
        for (int i = 0; i < RaidUserInfoIdx.Count; i++)
        {
            if (RaidUserInfoIdx[i] == cu_id)
            {
                _idx = i;
                break;
            }
        }

        if (_idx == -1)
            return;

        RaidUserInfo[_idx].transform.FindChild("assume").GetComponent<UIProgressBar>().value = (float)aggro / (float)maxaggro;

        if (aggro == maxaggro)
            RaidUserInfo[_idx].transform.FindChild("e_fire").gameObject.SetActive(true);
        else
            RaidUserInfo[_idx].transform.FindChild("e_fire").gameObject.SetActive(false);
    }

    #region Button Events

    /** Auto Battle 버튼 이벤트 */
    public void SetMO_AIButton()
    {

        // 오토 전투중이면 UI 원래대로
        if (ManagerCS.instance.IsMO_AutoMoveMode)
        {
            // Leaving auto move also clears auto skill, so this toggle does not leave auto skill
            // on without auto move. Entering auto move leaves the auto-skill flag unchanged.
            ManagerCS.instance.IsMO_AutoMoveMode = false;
            InGameUI.transform.FindChild("autobtn/Sprite1").gameObject.SetActive(false);

            if (ManagerCS.instance.IsMO_AutoSkillMode)
            {
                ManagerCS.instance.IsMO_AutoSkillMode = false;
                InGameUI.transform.FindChild("autoskillbtn/Sprite1").gameObject.SetActive(false);
            }

        }
        // Manual 전투중이면 UI 자동전투 UI
        else
        {
            ManagerCS.instance.IsMO_AutoMoveMode = true;
            InGameUI.transform.FindChild("autobtn/Sprite1").gameObject.SetActive(true);
        }

        /** 리더 AI 모드 실행 */
        LeaderAction _LeaderAction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        // Runs after the flags change, so the leader's AI mode and the camera arrow follow the new
        // state.
        _LeaderAction.SetAiMode();

        /** 화살표 위치 세팅 */
        SetCameraPosition();
        
        /** MoLeaderDataList */
        for (int i = 0; i < MoLeaderDataList.Count; i++)
        {
            // Only the local account's leader entry repositions the buttons. It uses the new auto
            // flag, the joypad flag and whether that leader is dead.
            if (MoLeaderDataList[i].accidx == Accidx)
            {
                LeaderAction LeaderAction2 = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();
                SetMOUIButtonPosition(ManagerCS.instance.IsMO_AutoMoveMode, ManagerCS.instance.IsJoypadMode, LeaderAction2.IsHeroDeath, false);
            }
        }
    }

    /** AI SKILL Button */
    public void SetMO_AISkillButton()
    {
        // 오토 전투중이면 UI 원래대로
        if (ManagerCS.instance.IsMO_AutoSkillMode)
        {
            // Turning auto skill off leaves auto move as it was.
            ManagerCS.instance.IsMO_AutoSkillMode = false;
            InGameUI.transform.FindChild("autoskillbtn/Sprite1").gameObject.SetActive(false);
        }
        // Manual 전투중이면
        else
        {
            // Turning auto skill on also switches on auto move and its marker, mirroring
            // SetMO_AIButton, which clears auto skill when auto move goes off.
            ManagerCS.instance.IsMO_AutoSkillMode = true;
            InGameUI.transform.FindChild("autoskillbtn/Sprite1").gameObject.SetActive(true);
            
            // AI 모드 실행
            InGameUI.transform.FindChild("autobtn/Sprite1").gameObject.SetActive(true);
            if (ManagerCS.instance.IsMO_AutoMoveMode == false)
            {
                ManagerCS.instance.IsMO_AutoMoveMode = true;
            }
        }

        /** 리더 AI 모드 실행 */
        LeaderAction _LeaderAction = ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>();
        // The same refresh as in SetMO_AIButton follows, using the auto-move flag as just updated.
        _LeaderAction.SetAiMode();

        /** 화살표 위치 세팅 */
        SetCameraPosition();
        
        /** MoLeaderDataList */
        for (int i = 0; i < MoLeaderDataList.Count; i++)
        {
            if (MoLeaderDataList[i].accidx == Accidx)
            {
                LeaderAction LeaderAction2 = MoLeaderDataList[i].MoPlayObject.GetComponent<LeaderAction>();
                SetMOUIButtonPosition(ManagerCS.instance.IsMO_AutoMoveMode, ManagerCS.instance.IsJoypadMode, LeaderAction2.IsHeroDeath, false);
            }
        }
    }

    /// <summary>
    /// Ignored outside GAME_STATE. The name raiditem1 maps to slot 0 and any other name to slot 1,
    /// matching the fill order of RaidItemBtn. A cooling slot is skipped. This method only sends
    /// the request; it does not start the cooldown.
    /// </summary>
    private void SelectRaidBtn()
    {
        if (Mostate != MO_STATE.GAME_STATE)
            return;

        int _SlotIdx = 0;
        if (UIButton.current.name == "raiditem1")
        {
            _SlotIdx = 0;
        }
        else
        {
            _SlotIdx = 1;
        }

        if (bRaidItemCoolTime[_SlotIdx])
        {
            return;
        }

        /** 레이드 아이템 사용 */
        OrderTryUseItem(_SlotIdx, CurrentUsedItemlist[_SlotIdx].itemidx);
    }
    
    /// <summary>
    /// skillbtn4 maps to raid slot 0 and any other name to slot 1, matching SkillButtons[3 + i].
    /// The skill is refused while its slot is busy or the shared cooldown runs.
    /// </summary>
    private void RaidSkillBtn()
    {
        int _SlotIdx = 0;
        if (UIButton.current.name == "skillbtn4")
        {
            _SlotIdx = 0;
        }
        else
        {
            _SlotIdx = 1;
        }

        if (bRaidSkill[_SlotIdx])
        {
            return;
        }
        if (IsTotalCoolTime)
        {
            return;
        }
        BossRaidUser _Data = ManagerCS.instance.GetBossRaidUserData(Accidx);

        List<int> effectidx = new List<int>();
        int cooltime = 0;

        // ActiveMoRaidSkill fills effectidx and cooltime through ref. When it returns false, no
        // cooldown, flag or message follows.
        if (!ManagerCS.instance.LeaderObject.GetComponent<LeaderAction>().ActiveMoRaidSkill(_Data.raidActiveSkillList[_SlotIdx].suidx, cu_id, ref effectidx, ref cooltime))
        {
            return;
        }

        // Runs only after a successful activation. It starts the shared cooldown, marks the slot
        // busy with its timer at zero, and shows SkillEff3 at index 3 + slot, the same offset that
        // setup used to hide it.
        SetTotalCoolTime();
        bRaidSkill[_SlotIdx] = true;
        RaidSkillStartTime[_SlotIdx] = 0.0f;
        SkillEff3[_SlotIdx + 3].SetActive(true);

        // Tells the server the caster, the leader's position and Euler rotation, the skill suidx,
        // and the effects and cooldown produced by ActiveMoRaidSkill.
        MOConnection.instance.UsingSkill(cu_id, ManagerCS.instance.LeaderObject.transform.position, ManagerCS.instance.LeaderObject.transform.rotation.eulerAngles, 2, _Data.raidActiveSkillList[_SlotIdx].suidx, effectidx, cooltime);
    }

    #endregion

    #region ETC
    /// <summary>
    /// 아이템
    /// </summary>
    /// <param name="itemidx"></param> 
    public void OrderTryUseItem(int slotidx, int itemidx)
    {
        // slotidx is the same 0 or 1 slot index used by the raid item lists.
        UsingItem req = new UsingItem();
        req.itemidx = itemidx;
        req.slotno = slotidx;
        MOConnection.instance.UsingItem(req);
    }

    // Effect Data for Boss  
    private void UpdateMoEffectData()
    {
        if (MoEffectObjectList == null)
            return;

        if (MoEffectObjectList.Count == 0)
            return;

        for (int i = 0; i < MoEffectObjectList.Count; i++)
        {
            // Each entry's startTime advances by the frame time, and once it reaches endTime, its
            // effects are destroyed. Entries stay in the list. On later frames Unity's null check
            // reports destroyed objects as null, so they are skipped.
            MoEffectObjectList[i].startTime += Time.deltaTime;
            if (MoEffectObjectList[i].startTime >= MoEffectObjectList[i].endTime)
            {
                if (MoEffectObjectList[i].effectList == null)
                    continue;

                for (int j = 0; j < MoEffectObjectList[i].effectList.Count; j++)
                {
                    if (MoEffectObjectList[i].effectList[j] != null)
                        Destroy(MoEffectObjectList[i].effectList[j]);
                }
            }
        }

        return;
    }

    // Action for Boss Mode
    private void CreateObjectUnit(int _skillno, ServerCommon.RoomContents.BossRaid.DataClass.CombatObjectData _Info)
    {
        // The unit is placed at the server's x and z, with its height fixed at 0.05 regardless of
        // curPos.y.
        Vector3 _Pos = new Vector3(_Info.curPos.x, _Info.curPos.y, _Info.curPos.z);
        MonsterSpawnInfo _MonsterSpawnInfo = new MonsterSpawnInfo();
        _MonsterSpawnInfo.MonsterCreateData = new ServerCommon.MonsterPointParameter();
        _MonsterSpawnInfo.MonsterStatData = new ServerCommon.CombatUnitAbilities();

        Vector3 _Velocity = new Vector3(_Pos.x, 0.05f, _Pos.z);

        // Create Object
        GameObject objMaker = Instantiate(MoObjectUnitResource) as GameObject;
        objMaker.transform.position = _Velocity;
        MoBossEffect _EffectInfo = MoBossEffectList.Find(row => row.skillno == _skillno);
        // These checks run after the unit was instantiated. When no effect is configured, the
        // error is logged and the object stays in the scene, absent from MoSaveDataList and
        // EnemyList.
        if (_EffectInfo == null)
        {
            Debug.LogError("_EffectInfo is null :: CreateObjectUnit :: " + _skillno);
            return;
        }
        GameObject _EffectObj = _EffectInfo.targetEffectObj;
        if (_EffectObj == null)
        {
            Debug.LogError("_EffectObj is null :: CreateObjectUnit :: " + _skillno);
            return;
        }
        GameObject TargetEff = Instantiate(_EffectObj) as GameObject;
        // Parenting makes the effect follow the unit and be destroyed with it.
        TargetEff.transform.parent = objMaker.transform;
        objMaker.name = "ObjectUnit";



        MonsterAction _setMonAction = objMaker.AddComponent<MonsterAction>();
        _setMonAction.initObjectAction(_Info.maxHP);

        // The sphere collider is centred on the unit and takes its radius from the agent returned
        // by GetNavMesh.
        if (objMaker.transform.GetComponent<SphereCollider>() == null)
        {
            SphereCollider _sphereCollider = objMaker.AddComponent<SphereCollider>();
            _sphereCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
            _sphereCollider.radius = _setMonAction.GetNavMesh().radius;
        }
        // A kinematic rigidbody without gravity lets the unit join collision and trigger events
        // while only code moves it.
        if (objMaker.transform.GetComponent<Rigidbody>() == null)
        {
            Rigidbody _rigitbody = objMaker.AddComponent<Rigidbody>();
            _rigitbody.useGravity = false;
            _rigitbody.isKinematic = true;
        }

        /* Check it When Receive */
        MoSaveData _SaveData = new MoSaveData();
        // The record is keyed by cu_id so DeleteObjectUnit can find it, and the unit is also added
        // to EnemyList.
        _SaveData.cu_id = _Info.cu_id;
        _SaveData.accidx = _Info.accidx;
        _SaveData.unitType = (UnitCategory)_Info.unitType;
        _SaveData.MoPlayObject = objMaker;
        MoSaveDataList.Add(_SaveData);
        _setMonAction.InitMoMonsterAction(_SaveData);
        ManagerCS.instance.EnemyList.Add(_SaveData.MoPlayObject);
    }


    private void DeleteObjectUnit(int _skillno, int _CU_ID)
    {
        // An unknown cu_id returns at once, and no effect is spawned.
        MoSaveData _SaveData = MoSaveDataList.Find(row => row.cu_id == _CU_ID);
        if (_SaveData == null)
            return;

        if (ManagerCS.instance.EnemyList.Contains(_SaveData.MoPlayObject))
        {
            ManagerCS.instance.EnemyList.Remove(_SaveData.MoPlayObject);
        }
        // Unity's Destroy takes effect at the end of the frame, so the transform is still readable
        // when the dying effect is placed below. The record is removed before the effect lookup,
        // so a missing effect still leaves the unit fully removed.
        Destroy(_SaveData.MoPlayObject);
        MoSaveDataList.Remove(_SaveData);

        MoBossEffect _EffectInfo = MoBossEffectList.Find(row => row.skillno == _skillno);

        if (_EffectInfo == null)
        {
            Debug.LogError("_EffectInfo is null :: DeleteObjectUnit :: " + _skillno);
            return;
        }
        GameObject _EffectObj = _EffectInfo.dyingEffectObj;
        if (_EffectObj == null)
        {
            Debug.LogError("_EffectObj is null :: DeleteObjectUnit :: " + _skillno);
            return;
        }
        // Create Object
        GameObject DyingEff = Instantiate(_EffectObj, _SaveData.MoPlayObject.transform.position, Quaternion.identity) as GameObject;
    }
    #endregion

}
