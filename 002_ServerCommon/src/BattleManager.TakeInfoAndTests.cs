/*
 * Runs the result, reward, test-spawn, fade, chat, countdown and pickup-banner side of the battle
 * manager. Network callbacks only parse a reply and raise a bool flag. A matching Update method
 * later clears that flag and acts only when NetworkCS.CheckNetworkError(null) returns true. Pickup
 * banners are driven by GetItemList: outside twist dungeons the head entry is shown, then removed
 * by the banner coroutine, which resets ShowItemIndex to -1 so the next one can show. In twist
 * dungeon games entries are removed at once and merged into fixed cache slots keyed by
 * ItemRewardValue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Polled handler for the end of a twist dungeon: the body runs once per raising of
    /// bEndTwistDungeon, and the flag is cleared before the network check, so a failed reply is
    /// dropped rather than retried on a later call.
    /// </summary>
    void UpdateEndTwistDungeon()
    {
        if (bEndTwistDungeon == true)
        {
            bEndTwistDungeon = false;

            // The result screen is built only when CheckNetworkError(null) returns true; on false
            // nothing here touches the result UI.
            if (NetworkCS.CheckNetworkError(null) == true)
            {
                LoadResultUI();

                // ResultParameterString holds the raw JSON reply; it is parsed into the twist
                // dungeon end result that the result object reads.
                ResultObject.EndTwistDungeonResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.SpecialDungeon.TwistDungeon_EndResultParameter>(ResultParameterString);

                // Level state is rolled back to the value saved before the run and the level-up
                // flag is cleared, so the result screen starts from the pre-battle level.
                ManagerCS.instance.bPlayerLvUp = false;
                ManagerCS.instance.curPlayerLevelStatus = ManagerCS.instance.prePlayerLevelStatus;
                // The old list is cleared and then replaced by the server's mainRewards reference,
                // so afterwards TwistRewards_List is the same list object held by the parsed
                // result.
                ManagerCS.instance.TwistRewards_List.Clear();
                ManagerCS.instance.TwistRewards_List = ResultObject.EndTwistDungeonResult.mainRewards;

                // The result object is shown and marked a success before its state switches to
                // RESULT_ANI.
                ResultObject.gameObject.SetActive(true);
                ResultObject.isSuccess = true;
                ResultObject.SetState(ResultState.RESULT_ANI);

                // Vibration defaults on: a missing GameVibration preference reads as "True".
                if (PlayerPrefs.GetString("GameVibration", "True").Equals("True") == true)
                    Handheld.Vibrate();
            }
        }
    }

    /// <summary>
    /// Asks the server for one more adventure reward, sending clrcode and then dticket in that
    /// order; the reply arrives in OneMoreAdventureRewardDlg.
    /// </summary>
    public void RewardOneMore()
    {
        List<object> temList = new List<object>();
        temList.Add(ManagerCS.instance.clrcode);
        temList.Add(ManagerCS.instance.dticket);

        NetworkCS.instance.Connect(ServerCommon.PacketType.OneMoreAdventureRewardRequestParameter,
            temList,
            OneMoreAdventureRewardDlg,
            false);
    }

    /// <summary>
    /// Network callback that only stores the parsed reply on the result object and raises a flag,
    /// leaving the UI work to UpdateOneMoreAdventureReward on a later update.
    /// </summary>
    void OneMoreAdventureRewardDlg(ref string p)
    {
        ResultObject.OneMoreAdventureRewardResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.OneMoreAdventureRewardResultParameter>(p);
        bOneMoreAdventureReward = true;
    }

    /// <summary>
    /// Consumes the flag set by OneMoreAdventureRewardDlg; the flag is cleared even when the
    /// network check fails, so an error reply never reaches SelectAgain.
    /// </summary>
    void UpdateOneMoreAdventureReward()
    {
        if (bOneMoreAdventureReward == true)
        {
            bOneMoreAdventureReward = false;
            if (NetworkCS.CheckNetworkError(null) == true)
            {
                ResultObject.SelectAgain();
            }
        }
    }
    /// <summary>
    /// Tries each supporter in list order and stops at the first one whose SetSupportSkill_AI
    /// accepts the skill kind; returns false if none accept or the list is empty.
    /// </summary>
    public bool SetSupporterSkill_AI(SKILL_KIND _SkillKind)
    {
        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction pSupporterAction = SupportList[i].GetComponent<SupporterAction>();
            if (pSupporterAction.SetSupportSkill_AI(_SkillKind) == true)
                return true;
        }
        return false;
    }

    /// <summary>
    /// The bounds check is by count: an idx equal to or above SupportList.Count returns false, e.g.
    /// idx 2 with two supporters. A negative idx is not checked here.
    /// </summary>
    public bool SupporterPrimaryAIForIdx(int idx)
    {
        if (SupportList == null)
        {
            return false;
        }
        if (SupportList.Count <= idx)
        {
            return false;
        }

        // True only when this one supporter accepts its PRIMARY1 skill through SetSupportSkill_AI.
        SupporterAction pSupporterAction = SupportList[idx].GetComponent<SupporterAction>();
        if (pSupporterAction.SetSupportSkill_AI(SKILL_KIND.PRIMARY1) == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same guards as SupporterPrimaryAIForIdx, but requests the PRIMARY2 skill.
    /// </summary>
    public bool SupporterPrimary2AIForIdx(int idx)
    {
        if (SupportList == null)
        {
            return false;
        }
        if (SupportList.Count <= idx)
        {
            return false;
        }

        SupporterAction pSupporterAction = SupportList[idx].GetComponent<SupporterAction>();
        if (pSupporterAction.SetSupportSkill_AI(SKILL_KIND.PRIMARY2) == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only queries IsHealData for PRIMARY1 on the supporter at idx; unlike the AI methods above,
    /// it does not ask the supporter to use the skill.
    /// </summary>
    public bool SupporterPrimaryHealAIForIdx(int idx)
    {
        if (SupportList == null)
        {
            return false;
        }
        if (SupportList.Count <= idx)
        {
            return false;
        }

        SupporterAction pSupporterAction = SupportList[idx].GetComponent<SupporterAction>();
        if (pSupporterAction.IsHealData(SKILL_KIND.PRIMARY1) == true)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Heal query for the PRIMARY2 skill of one supporter, with the same null and count guards.
    /// </summary>
    public bool SupporterPrimary2HealAIForIdx(int idx)
    {
        if (SupportList == null)
        {
            return false;
        }
        if (SupportList.Count <= idx)
        {
            return false;
        }

        SupporterAction pSupporterAction = SupportList[idx].GetComponent<SupporterAction>();
        if (pSupporterAction.IsHealData(SKILL_KIND.PRIMARY2) == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Two passes give PRIMARY2 heals priority over PRIMARY1 heals across all supporters. With
    /// supporter A (PRIMARY1 heal) and supporter B (PRIMARY2 heal), B is tried first even though A
    /// comes earlier in the list. A supporter whose heal skill is refused by SetSupportSkill_AI is
    /// passed over.
    /// </summary>
    public bool SetSupporterSkill_Heal()
    {
        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction pSupporterAction = SupportList[i].GetComponent<SupporterAction>();

            // The && short-circuits, so SetSupportSkill_AI is called only for supporters whose
            // PRIMARY2 is heal data.
            if (pSupporterAction.IsHealData(SKILL_KIND.PRIMARY2) == true && pSupporterAction.SetSupportSkill_AI(SKILL_KIND.PRIMARY2) == true)
                return true;
        }

        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction pSupporterAction = SupportList[i].GetComponent<SupporterAction>();
            if (pSupporterAction.IsHealData(SKILL_KIND.PRIMARY1) == true && pSupporterAction.SetSupportSkill_AI(SKILL_KIND.PRIMARY1) == true)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Read-only twin of SetSupporterSkill_Heal: reports whether any supporter has heal data in
    /// PRIMARY2 or PRIMARY1 without triggering a skill.
    /// </summary>
    public bool SupporterSkillIsHeal()
    {
        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction pSupporterAction = SupportList[i].GetComponent<SupporterAction>();
            if (pSupporterAction.IsHealData(SKILL_KIND.PRIMARY2) == true)
                return true;
        }

        for (int i = 0; i < SupportList.Count; i++)
        {
            SupporterAction pSupporterAction = SupportList[i].GetComponent<SupporterAction>();
            if (pSupporterAction.IsHealData(SKILL_KIND.PRIMARY1) == true)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Leaves the battle for the lobby. IsManagerEnd is set first, so GetManagerEnd reports the
    /// shutdown while objects are destroyed and the lobby level loads.
    /// </summary>
    void SetGoLobby()
    {
        IsManagerEnd = true;
        SetAllObjectDestroy();
        // Nav meshes are turned off only in MODUNGEON games.
        if (ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
        {
            AllNavMeshEnableOff();
        }
        StartCoroutine(CorutineResetHeroAssetData());

        // Screen sleep follows the GameScreenSaver preference. It defaults to "False", which
        // restores the system timeout; only "True" keeps the screen awake.
        Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;

        StartCoroutine(ManagerCS.instance.CorutineLoadLevel("Lobby"));
    }

    public bool GetManagerEnd()
    {
        return IsManagerEnd;
    }

    /// <summary>
    /// Test setup for a single pet: its prefab, resource and costume are registered in PetData slot
    /// 0 and then read back from that slot, so the spawned pet uses whatever SetTestPetData stored.
    /// </summary>
    void SetTestPetLoad()
    {
        GameObject _tempPet = null;
        GameObject _temResource = null;
        GameObject _temCostume = null;
        GameObject _tempPrefab = null;

        //	UI 숨기기
        for (int i = 1; i < SkillIcon.Length; i++)
            SkillIcon[i].gameObject.SetActive(false);

        // With no TestPetPrefab, the skill icons stay hidden and nothing spawns.
        if (TestPetPrefab == null)
        {
            return;
        }

        _temResource = ManagerCS.instance.TestPetResource(TestPetPrefab.name);
        _temCostume = ManagerCS.instance.TestPetSkin(TestPetPrefab.name);

        ManagerCS.instance.SetTestPetData(TestPetPrefab, _temResource, _temCostume, 0);
        _tempPrefab = ManagerCS.instance.PetData[0].PrefabData;
        _temResource = ManagerCS.instance.PetData[0].ResourceData;
        _temCostume = ManagerCS.instance.PetData[0].CostumeData;

        // The pet is spawned at the prefab's own pose, then initialised from slot 0 and given its
        // extra skills.
        _tempPet = Instantiate(_tempPrefab) as GameObject;
        SupporterAction _tempPetAction = _tempPet.GetComponent<SupporterAction>();

        _tempPetAction.InitPetAction(0, _temResource, _temCostume, ManagerCS.instance.PetData[0], true, true);
        SetPetEtcSkill(ManagerCS.instance.PetData[0]);

        PetList.Add(_tempPet);

        // summontime is set on slot 0 after the pet joins PetList; PetList[0] assumes this pet is
        // the first entry in the list.
        ManagerCS.instance.PetData[0].Datas.summontime = 10000;
        PetList[0].GetComponent<SupporterAction>().SetPetScenarioSpawn();
    }

    /// <summary>
    /// Test setup that spawns a pet model as the leader at a portal and makes it the camera target.
    /// </summary>
    void SetTestLeaderPetLoad()
    {
        //	맵 위치 넣기
        Transform _TemTransform = PortalObjectManager.PortalCollider_1.gameObject.transform;
        // Picks the second portal when the current scene starts at position type 1; this choice is
        // overwritten below by TestMapPositionNum.
        if (ManagerCS.instance.MaxSceneNumber > 0 &&
            ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 1)
        {
            _TemTransform = PortalObjectManager.PortalCollider_2.gameObject.transform;
        }

        GameObject _tempLeader = null;
        GameObject _temLeaderPrefab = null;
        GameObject _temResource = null;
        GameObject _temCostume = null;
        LeaderAction _inLeaderAction = null;
        _temLeaderPrefab = TestObjectPetLeaderPrefab;
        _temResource = ManagerCS.instance.TestPetResource(TestObjectPetLeaderPrefab.name);

        // A null or empty TestObjectCustom falls back to the pet skin looked up by prefab name;
        // otherwise the given value is used as the costume.
        if (TestObjectCustom == null || TestObjectCustom.Equals(string.Empty))
        {
            _temCostume = ManagerCS.instance.TestPetSkin(TestObjectPetLeaderPrefab.name);
        }
        else
        {
            _temCostume = TestObjectCustom;
        }

        // The leader data is written straight into LFData slot 0 through the out parameter, then
        // passed to the leader's init.
        ManagerCS.instance.SetTestLeaderData(_temLeaderPrefab, _temResource, _temCostume, out ManagerCS.instance.LFData[0]);
        Debug.Log("Test Object Name : " + TestObjectPetLeaderPrefab.name);

        // The start position is reset to the first portal here, so only TestMapPositionNum decides
        // where the test leader appears.
        _TemTransform = PortalObjectManager.PortalCollider_1.gameObject.transform;

        if (TestMapPositionNum == 1)
        {
            //      두번째 군주 위치에서 테스트
            _TemTransform = PortalObjectManager.PortalCollider_2.gameObject.transform;
        }

        // The leader is added to LeaderList and stored as LeaderObject, which SetTestMonsterLoad
        // later uses as its spawn origin.
        _tempLeader = Instantiate(_temLeaderPrefab, _TemTransform.position, _TemTransform.rotation) as GameObject;
        _inLeaderAction = _tempLeader.GetComponent<LeaderAction>();
        LeaderList.Add(_tempLeader);

        _inLeaderAction.InitTestPetLeaderAction(1000, true, _temResource, _temCostume, ManagerCS.instance.LFData[0], true, true);

        ManagerCS.instance.LeaderObject = _tempLeader;

        InitPlayerCameraTartget();
        _inLeaderAction.SetTestMode();
    }

    /// <summary>
    /// Same flow as SetTestLeaderPetLoad, but resources and skin come from the monster lookups. The
    /// leader is initialised with InitLeaderAction, and the skill button images are loaded for
    /// LFData[0].Index.
    /// </summary>
    void SetTestLeaderLoad()
    {
        //	맵 위치 넣기
        Transform _TemTransform = PortalObjectManager.PortalCollider_1.gameObject.transform;
        if (ManagerCS.instance.MaxSceneNumber > 0 && ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 1)
        {
            _TemTransform = PortalObjectManager.PortalCollider_2.gameObject.transform;
        }

        GameObject _tempLeader = null;
        GameObject _temLeaderPrefab = null;
        GameObject _temResource = null;
        GameObject _temCostume = null;
        LeaderAction _inLeaderAction = null;
        _temLeaderPrefab = TestObjectPrefab;
        _temResource = ManagerCS.instance.GetMonsterResource(TestObjectPrefab.name);

        // The costume override works as in the pet leader test: a null or empty TestObjectCustom
        // uses the monster skin for the prefab name.
        if (TestObjectCustom == null || TestObjectCustom.Equals(string.Empty))
        {
            _temCostume = ManagerCS.instance.GetMonsterSkin(TestObjectPrefab.name);
        }
        else
        {
            _temCostume = TestObjectCustom;
        }

        ManagerCS.instance.SetTestLeaderData(_temLeaderPrefab, _temResource, _temCostume, out ManagerCS.instance.LFData[0]);
        Debug.Log("Test Object Name : " + TestObjectPrefab.name);

        // As in the pet leader test, this reset leaves the scene start-position check above with
        // no effect on the final spawn point.
        _TemTransform = PortalObjectManager.PortalCollider_1.gameObject.transform;

        if (TestMapPositionNum == 1)
        {
            //      두번째 군주 위치에서 테스트
            _TemTransform = PortalObjectManager.PortalCollider_2.gameObject.transform;
        }

        _tempLeader = Instantiate(_temLeaderPrefab, _TemTransform.position, _TemTransform.rotation) as GameObject;
        _inLeaderAction = _tempLeader.GetComponent<LeaderAction>();
        LeaderList.Add(_tempLeader);

        _inLeaderAction.InitLeaderAction(1000, true, _temResource, _temCostume, ManagerCS.instance.LFData[0], true, true);
        ManagerCS.instance.LeaderObject = _tempLeader;
        LoadLeaderSkillButtonImage(ManagerCS.instance.LFData[0].Index);

        InitPlayerCameraTartget();
        _inLeaderAction.SetTestMode();
    }

    /// <summary>
    /// Spawns TestMonsterNumber copies of TestMonster in front of the current leader, only in
    /// TestMode. LeaderObject must already be set, for example by one of the test leader loaders.
    /// </summary>
    void SetTestMonsterLoad()
    {
        if (TestMode == false)
            return;

        if (TestMonster == null)
        {
            return;
        }

        GameObject _tempMonster = null;
        GameObject _temResource = null;
        GameObject _temCostume = null;

        Transform _tempLeader = ManagerCS.instance.LeaderObject.transform;
        float _Rnd = 0;

        // With TestMonsterNumber at 0 or below, no monster spawns, but the DPS rank is still
        // initialised.
        for (int i = 0; i < TestMonsterNumber; i++)
        {
            _tempMonster = null;
            _temResource = null;

            // The integer overload of Random.Range is used, so the distance is a whole number from
            // 5 to 19. For example, 12 places the monster 12 units along the leader's forward
            // vector.
            _Rnd = Random.Range(5, 20);
            _temResource = ManagerCS.instance.GetMonsterResource(TestMonster.name);
            _temCostume = ManagerCS.instance.GetMonsterSkin(TestMonster.name);

            _tempMonster = Instantiate(TestMonster, _tempLeader.position + (_tempLeader.forward * _Rnd), _tempLeader.rotation) as GameObject;
            // The clone keeps the prefab's name, and that name is also written into resname below.
            _tempMonster.name = TestMonster.name;

            MonsterAction _tempMonsterAction = _tempMonster.GetComponent<MonsterAction>();
            // Each monster gets an id of 1000 plus its loop index, so three monsters get 1000,
            // 1001 and 1002.
            _tempMonsterAction.initMonsterAction((1000 + i), 1, 1, false, 0, _temResource, _temCostume);

            // Fixed test stats: 2000 HP, starting at full health, and the same values for every
            // spawned monster.
            ServerCommon.CombatUnitAbilities _temCUA = new ServerCommon.CombatUnitAbilities();
            _temCUA.idx = 1;
            _temCUA.maxHp = 2000;
            _temCUA.curHp = 2000;
            _temCUA.atkC = 10000;
            _temCUA.atkPW = 1;
            _temCUA.defPW = 1;
            _temCUA.atkSPD = 100;
            _temCUA.movSPD = 6;
            _temCUA.skillprimary = 0;
            _temCUA.skillsecondary = 0;
            _temCUA.resname = _tempMonster.name;
            _tempMonsterAction.InitMonsterStat(TestMonsterType, 100, 0, 100, _temCUA, 0, null, 0);
            // Each spawned monster joins EnemyList, and InitDPSRank runs once after the loop.
            ManagerCS.instance.EnemyList.Add(_tempMonster);
        }

        ManagerCS.instance.InitDPSRank();
    }

    /// <summary>
    /// Test setup for one supporter in SupporterData slot 0. It hides the skill icons from index 1
    /// onward and shows icon 1 again only once the supporter is spawned.
    /// </summary>
    void SetTestSupporterLoad()
    {
        GameObject _tempSupport = null;
        GameObject _temResource = null;
        GameObject _temCostume = null;
        GameObject _tempPrefab = null;

        //	UI 숨기기
        for (int i = 1; i < SkillIcon.Length; i++)
            SkillIcon[i].gameObject.SetActive(false);

        // Without TestSupportPrefab, the icons from index 1 stay hidden and SupportList is left
        // unchanged.
        if (TestSupportPrefab == null)
        {
            return;
        }

        _temResource = ManagerCS.instance.GetMonsterResource(TestSupportPrefab.name);
        _temCostume = ManagerCS.instance.GetMonsterSkin(TestSupportPrefab.name);
        ManagerCS.instance.SetTestSupportData(TestSupportPrefab, _temResource, _temCostume, 0);
        _tempPrefab = ManagerCS.instance.SupporterData[0].PrefabData;
        _temResource = ManagerCS.instance.SupporterData[0].ResourceData;
        _temCostume = ManagerCS.instance.SupporterData[0].CostumeData;

        _tempSupport = Instantiate(_tempPrefab) as GameObject;
        SupporterAction _temSupportAction = _tempSupport.GetComponent<SupporterAction>();

        // The entries at index 1 of SkillEff1 and SkillEff3 are switched off before the supporter
        // is initialised.
        SkillEff1[1].SetActive(false);
        SkillEff3[1].SetActive(false);

        _temSupportAction.InitSupporterAction(0, _temResource, _temCostume, ManagerCS.instance.SupporterData[0], true, true);
        SupportList.Add(_tempSupport);
        SkillIcon[1].gameObject.SetActive(true);
    }

    /// <summary>
    /// Converts a screen point, in pixels, into a ray from the main camera.
    /// </summary>
    public Ray GetMainCameraRay(Vector3 _temVector)
    {
        return pMainCamera.ScreenPointToRay(_temVector);
    }

    /// <summary>
    /// Coroutine wrapper so a caller can start the fade-in after the current frame's work instead
    /// of at once.
    /// </summary>
    IEnumerator CorutineFadeIn()
    {
        yield return new WaitForEndOfFrame(); // 프레임이 끝날때까지 대기
        SetFadeInOut(true);
    }

    /// <summary>
    /// Fade in runs the overlay alpha from 1 to 0 over FaidInTime; fade out runs it from 0 to 1
    /// over FaidOutTime. The TweenAlpha component is fetched on the first call and reused
    /// afterwards.
    /// </summary>
    public void SetFadeInOut(bool _IsFadeIn)
    {
        if (TweenAlphaComponent == null)
        {
            TweenAlphaComponent = FadeInOutObject.GetComponent<TweenAlpha>();
        }

        if (_IsFadeIn == true)
        {
            TweenAlphaComponent.from = 1.0f;
            TweenAlphaComponent.to = 0.0f;
            TweenAlphaComponent.duration = FaidInTime;
        }
        else
        {
            TweenAlphaComponent.from = 0.0f;
            TweenAlphaComponent.to = 1.0f;
            TweenAlphaComponent.duration = FaidOutTime;
        }

        // ResetToBeginning before PlayForward restarts the tween from its new from value, even if
        // a previous fade was still running or had finished.
        TweenAlphaComponent.ResetToBeginning();
        TweenAlphaComponent.PlayForward();
    }

    /// <summary>
    /// After the delay, loads the named resource and spawns a copy under the WarningCamera object
    /// as StartEffectObject.
    /// </summary>
    IEnumerator CorutineEffect(string _ResourceName, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);

        GameObject _tem = ManagerCS.instance.LoadInGameResource(_ResourceName) as GameObject;
        Vector3 _position = _tem.transform.position;
        Vector3 _scale = _tem.transform.localScale;

        StartEffectObject = Instantiate(_tem) as GameObject;
        // Position and scale are read from the prefab before parenting and reapplied as local
        // values, because assigning transform.parent alone keeps the world transform.
        StartEffectObject.transform.parent = GameObject.Find("WarningCamera").transform;
        StartEffectObject.transform.localPosition = _position;
        StartEffectObject.transform.localScale = _scale;
    }

    /// <summary>
    /// Plays an effect sound by number after a delay in seconds.
    /// </summary>
    public IEnumerator CorutineSound(int _SoundNumber, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        SoundPlay.instance.Play(_SoundNumber, SOUND_TYPE.EFFECT_TYPE);
    }

    /// <summary>
    /// Optionally delayed wrapper around IdleAllyObjects; with the defaults it waits zero seconds
    /// and sets allies ready.
    /// </summary>
    public IEnumerator CorutineIdleAllyObjects(float _Time = 0f, bool _IsSet = true)
    {
        yield return new WaitForSeconds(_Time);
        IdleAllyObjects(_IsSet);
    }

    /// <summary>
    /// Sets or clears the ready state on allies: living leaders, every non-null supporter, pets
    /// according to the game-type rule below, and the goblin if it has HP left. Null list entries
    /// are skipped.
    /// </summary>
    private void IdleAllyObjects(bool _IsSet)
    {
        LeaderAction _LA = null;
        for (int i = 0; i < LeaderList.Count; i++)
        {
			if (LeaderList[i] == null)
			{
                continue;
            }
            _LA = LeaderList[i].GetComponent<LeaderAction>();
            // Leaders at 0 HP or below keep their current IsGameReady value.
            if (_LA.pLeaderData.CurrentHP > 0)
            {
                _LA.IsGameReady = _IsSet;
            }
        }

        SupporterAction _SA = null;
        for (int i = 0; i < SupportList.Count; i++)
        {
			if (SupportList[i] == null)
			{
                continue;
            }
            _SA = SupportList[i].GetComponent<SupporterAction>();
            _SA.SetGameReady(_IsSet);
        }

        SupporterAction _SA2 = null;
        for (int i = 0; i < PetList.Count; i++)
        {
            // Outside guild tower and twist dungeon games pets always get the ready state. In those
            // two modes the IsGuildTowerRushBoss branch below decides.
            if (ManagerCS.instance.GameType != GAME_TYPE.GUILDTOWER_GAME_TYPE &&
                ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
            {
				if (PetList[i] == null)
				{
                    continue;
                }
                _SA2 = PetList[i].GetComponent<SupporterAction>();
                _SA2.SetGameReady(_IsSet);
            }
            else if (IsGuildTowerRushBoss == true)
            {
				// This branch runs only in guild tower and twist dungeon games, and only while
				// IsGuildTowerRushBoss is true; otherwise pets there are left as they are.
				if (PetList[i] == null)
				{
                    continue;
                }
                _SA2 = PetList[i].GetComponent<SupporterAction>();
                _SA2.SetGameReady(_IsSet);
			}
        }

		// The goblin is optional; when present, it changes state only while GoblinHP is above
		// zero.
		if (GoblinObject != null)
		{
			GoblinAction _GA3 = GoblinObject.GetComponent<GoblinAction>();
			if (_GA3.GoblinHP > 0)
			{
				_GA3.SetGameReady(_IsSet);
			}
		}

	}

    // 채팅서버에 접속한다.
    public void GoChat()
    {
        // During any tutorial, chat is blocked and the first leader shows a localized talk balloon
        // instead; LeaderList must hold at least one leader.
        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
        {
            LeaderList[0].GetComponent<LeaderAction>().SetTalkBallon(SSLocalization.Format("InScenario", 6));
        }
        else
        {
            // The first login passes false as its last argument and raises bChatLogin, so
            // ChatUpdate finishes the job on a later update.
            NetworkCS.ChatServer.LogIn(NetworkCS.UserAccount.ctoken, NetworkCS.UserNickName, ApplicationData.HiveCountryFlag, ManagerCS.instance.UserArena, ManagerCS.instance.UserArena_ex, NetworkCS.iGuildIdx, false);
            bChatLogin = true;
        }
    }

    /// <summary>
    /// Consumes bChatLogin once. If the chat server has not reached Logined by then, login is tried
    /// again with the last argument true, and the chat UI is opened with the joypad disabled.
    /// </summary>
    void ChatUpdate()
    {
        if (bChatLogin == true)
        {
            bChatLogin = false;

            if (NetworkCS.ChatServer.STATE != ChattingConnection.State.Logined)
            {
                NetworkCS.ChatServer.LogIn(NetworkCS.UserAccount.ctoken, NetworkCS.UserNickName, ApplicationData.HiveCountryFlag, ManagerCS.instance.UserArena, ManagerCS.instance.UserArena_ex, NetworkCS.iGuildIdx, true);
            }

            // When ChatModule is missing, the joypad stays enabled and no chat window opens.
            if (ChatModule != null)
            {
                ChatModule.GetComponent<ChatUI>().OnChat();
                pJoyPad.SetJoyPad(false);
            }
        }
    }

    /// <summary>
    /// Turns the joypad back on, the counterpart to the disable done when chat opens.
    /// </summary>
    public void ActiveJoypad()
    {
        pJoyPad.SetJoyPad(true);
    }

    /// <summary>
    /// Countdown for tower rush games, skipped during the boss phase and after the game has ended.
    /// Each call subtracts the frame time and adds bonus time in 0.3 second steps.
    /// </summary>
    void UpdateTowerRushTime()
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.TOWERRUSH_GAME_TYPE)
        {
            return;
        }
        if (IsTowerRushBoss == true)
        {
            return;
        }
        if (IsGameEndState())
        {
            return;
        }
        // The label is looked up by path on every call and reset to white, so the green and red
        // colours below last only for the frame that sets them.
        UILabel FinishTime = InGameUI.transform.FindChild("AnchorCT/time").GetComponent<UILabel>();
        FinishTime.color = new Color32(255, 255, 255, 255);

        StartTimeSpan -= UnityEngine.Time.deltaTime;

        // Bonus time drains 0.3 seconds per call from addTimeSpan into StartTimeSpan. For example,
        // 1.0 second of bonus goes 0.7, 0.4, 0.1, -0.2, showing green for four calls and adding
        // 1.2 seconds in all.
        if (pMobPatternManager.addTimeSpan > 0)
        {
            FinishTime.color = new Color32(0, 255, 0, 255);

            float AddTimeNum = 0.3f;
            pMobPatternManager.addTimeSpan -= AddTimeNum;
            StartTimeSpan += AddTimeNum;
        }

        // The cast truncates toward zero, so 59.9 seconds shows as 00:59, and anything under 1
        // second gives a zero span.
        remain_time = new System.TimeSpan(0, 0, (int)StartTimeSpan);
        // A zero or negative span ends the run by killing the first leader and hiding the label.
        if (remain_time.Minutes <= 0 && remain_time.Seconds <= 0)
        {
            LeaderList[0].GetComponent<LeaderAction>().SetDeath(this);
            FinishTime.gameObject.SetActive(false);
        }
        else if (remain_time.Minutes > 0)
        {
            // From one minute up, the label shows mm:ss, so 125 seconds reads 02:05; the [b][i]
            // prefix is label markup for bold italic text.
            FinishTime.text = "[b][i]" + remain_time.Minutes.ToString("00") + ":" + remain_time.Seconds.ToString("00");
        }
        else
        {
            // Below ten seconds left, the text turns red.
            if (remain_time.Seconds < 10)
                FinishTime.color = Color.red;

            FinishTime.text = "[b][i]00:" + remain_time.Seconds.ToString("00");
        }
    }

    /// <summary>
    /// Twist dungeon games start StartTakeInfoTwistItem on every call while GetItemList has
    /// entries. Other games start StartTakeItemInfo once and use bShowGetItemInfo to avoid starting
    /// a second copy.
    /// </summary>
    void UpdateTakeItemInfo() // 기본 아이템 수령 라벨보여주기
    {
        if (ManagerCS.instance.GameType != GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
        {
            if (bShowGetItemInfo == false && GetItemList.Count > 0)
            {
                bShowGetItemInfo = true;
                StartCoroutine(StartTakeItemInfo());
            }
        }
        else
        {
            if (GetItemList.Count > 0)
            {
                StartCoroutine(StartTakeInfoTwistItem());
            }
        }
    }
    /// <summary>
    /// Shows pickups one at a time. When ShowItemIndex is -1, it takes the head of GetItemList,
    /// resolves its name and icon, and starts a banner coroutine. That banner removes the entry and
    /// resets ShowItemIndex to -1 when done, and the loop then picks the next entry.
    /// </summary>
    IEnumerator StartTakeItemInfo() // 계속 보여주고있는 코루틴
    {
        sItemReward index;

        do
        {
            if (ShowItemIndex == -1)
            {
                index = GetItemList[0];
                // ShowItemIndex holds the reward value of the banner being shown; any value other
                // than -1 makes the loop wait.
                ShowItemIndex = index.ItemRewardValue;

                // Reward types other than Equip, CraftMaterial and PieceItem, and ids missing from
                // their table, leave the name and icon name empty.
                string name = string.Empty;
                string tex_name = string.Empty;

                if (index.ItemRewardType == ServerCommon.RewardType.Equip)
                {
                    ServerCommon.DataTables.EquipItemAbility _temEquip = TableManagerCS.instance.EquipItemTable.FindAbility(index.ItemRewardValue);
                    if(_temEquip != null)
                    {
                        name = _temEquip.names;
                        tex_name = _temEquip.g_index;
                    }
                }
                else if(index.ItemRewardType == ServerCommon.RewardType.CraftMaterial)
                {
                    ServerCommon.DataTables.Item _temItem = TableManagerCS.instance.ItemTable.Find(index.ItemRewardValue);
                    if(_temItem != null)
                    {
                        name = _temItem.itmnames;
                        tex_name = _temItem.g_index;
                    }
                }
                else if(index.ItemRewardType == ServerCommon.RewardType.PieceItem)
                {
                    ServerCommon.DataTables.PieceItemTable.PieceItemDesc _temPiece = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == index.ItemRewardValue);
                    if (_temPiece != null)
                    {
                        name = _temPiece.name;
                        tex_name = _temPiece.resName;
                    }
                }

                Texture2D mTex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tex_name);
                // Dimension dungeon games use a separate banner whose slide distance follows its
                // sprite width; all other games use TakeInfo. Both banners stay up for 3 seconds.
                if (ManagerCS.instance.GameType == GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE)
                {
                    StartCoroutine(ShowTakeDimensionInfo(index, mTex, name, 3.0f));
                }
                else
                {
                    StartCoroutine(ShowTakeInfo(index, mTex, name, 3.0f));
                }
            }

            // Yielding each frame lets the banner coroutine run. The loop ends once the last entry
            // has been removed, then clears bShowGetItemInfo so a later pickup can start it again.
            yield return null;

        } while (GetItemList.Count != 0);

        bShowGetItemInfo = false;
    }

    /// <summary>
    /// Twist dungeon pickups: each entry is removed from GetItemList at once and merged into the
    /// TakeTwistInfoCache slots, so repeated pickups of one item add to a single banner rather than
    /// queueing.
    /// </summary>
    IEnumerator StartTakeInfoTwistItem() // 계속 보여주고있는 코루틴
    {
        sItemReward item;
        do
        {
            item = GetItemList[0];
            GetItemList.Remove(item);

            // Gold gets no banner, and continue jumps to the loop condition without yielding, so
            // consecutive gold entries are consumed within one frame.
            if (item.ItemRewardType == ServerCommon.RewardType.Gold)
                continue;
            else
            {
                string name = string.Empty;
                string tex_name = string.Empty;

                if (item.ItemRewardType == ServerCommon.RewardType.Equip)
                {
                    ServerCommon.DataTables.EquipItemAbility _temEquip = TableManagerCS.instance.EquipItemTable.FindAbility(item.ItemRewardValue);
                    if(_temEquip != null)
                    {
                        name = _temEquip.names;
                        tex_name = _temEquip.g_index;
                    }
                }
                else if(item.ItemRewardType == ServerCommon.RewardType.CraftMaterial)
                {
                    ServerCommon.DataTables.Item _temItem = TableManagerCS.instance.ItemTable.Find(item.ItemRewardValue);
                    if(_temItem != null)
                    {
                        name = _temItem.itmnames;
                        tex_name = _temItem.g_index;
                    }
                }
                else if(item.ItemRewardType == ServerCommon.RewardType.PieceItem)
                {
                    ServerCommon.DataTables.PieceItemTable.PieceItemDesc _temPiece = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == item.ItemRewardValue);
                    if (_temPiece != null)
                    {
                        name = _temPiece.name;
                        tex_name = _temPiece.resName;
                    }
                }
                else if(item.ItemRewardType == ServerCommon.RewardType.ConsumableItem)
                {
                    // ConsumableItem is named from ItemTable here, a type that the non-twist path
                    // leaves unnamed.
                    ServerCommon.DataTables.Item _temFragment = TableManagerCS.instance.ItemTable.Find(item.ItemRewardValue);
                    if (_temFragment != null)
                    {
                        name = _temFragment.itmnames;
                        tex_name = _temFragment.g_index;
                    }
                }

                Texture2D mTex = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tex_name);
                int idx = 0;
                bool contains = false;
                // Slots are matched by ItemRewardValue only; a slot whose value is 0 counts as
                // free.
                for (int i = 0; i < TakeTwistInfoCache.Length; i++)
                {
                    if (TakeTwistInfoCache[i].ItemRewardValue == item.ItemRewardValue)
                    {
                        idx = i;
                        contains = true;
                        break;
                    }
                }
                // A match adds the new count to that slot's pending count and resets its timer to
                // 3 seconds without starting another banner. For example, picking up 2 and then 3
                // of one item leaves 5 pending in a single slot.
                if (contains == true)
                {
                    TakeTwistInfoTmpCnt[idx] += item.ItemRewardCount;
                    TakeTwistInfoTime[idx] = 3.0f;
                }

                else
                {
                    // add starts at 0, so when no free slot is found the new item takes slot 0.
                    int add = 0;
                    for (int i = 0; i < TakeTwistInfoCache.Length; i++)
                    {
                        if (TakeTwistInfoCache[i].ItemRewardValue == 0)
                        {
                            add = i;
                            break;
                        }
                    }
                    TakeTwistInfoCache[add] = item;
                    TakeTwistInfoTmpCnt[add] = item.ItemRewardCount;
                    TakeTwistInfoTime[add] = 3.0f;

                    // The banner coroutine gets the slot index so it can read that slot's merged
                    // count and timer.
                    StartCoroutine(ShowTakeInfoTwistItem(item, mTex, name, add));
                }
                yield return null;
            }
        } while(GetItemList.Count != 0);

        bShowGetItemInfo = false;
    }

    /// <summary>
    /// Slides the TakeInfo banner in, waits the given time, slides it out and waits 1.5 seconds
    /// more, so each banner occupies time plus 1.5 seconds before the next item can show.
    /// </summary>
    public IEnumerator ShowTakeInfo(sItemReward index, Texture2D tex, string str, float time)
    {
        TakeInfo.GetComponent<UILabel>().text = str;
        TakeInfo.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;

        TakeInfo.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(time);

        TakeInfo.GetComponent<TweenPosition>().PlayReverse();
        yield return new WaitForSeconds(1.5f);

        // Removes the first list entry equal to index; since StartTakeItemInfo took it from
        // position 0, that is the entry just shown. Resetting ShowItemIndex to -1 releases
        // StartTakeItemInfo.
        GetItemList.Remove(index);
        ShowItemIndex = -1;
    }

    public IEnumerator ShowTakeDimensionInfo(sItemReward index, Texture2D tex, string str, float time)
    {
        TakeDimensionInfo.GetComponent<UILabel>().text = str;
        TakeDimensionInfo.transform.FindChild("Texture").GetComponent<UITexture>().mainTexture = tex;

        // One frame passes after the new text and texture are set, before the sprite width is
        // read.
        yield return null;

        // The slide target x is the tween's start x plus the sprite width plus 13. For example, a
        // from.x of -300 with a 200-wide sprite gives -87; the target's y and z stay unchanged.
        float toX = TakeDimensionInfo.GetComponent<TweenPosition>().from.x
            + TakeDimensionInfo.transform.FindChild("Sprite").GetComponent<UISprite>().localSize.x
            + 13.0f;

        TakeDimensionInfo.GetComponent<TweenPosition>().to = new Vector3(toX, TakeDimensionInfo.GetComponent<TweenPosition>().to.y, TakeDimensionInfo.GetComponent<TweenPosition>().to.z);
        TakeDimensionInfo.GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(time);

        TakeDimensionInfo.GetComponent<TweenPosition>().PlayReverse();
        yield return new WaitForSeconds(1.5f);

        GetItemList.Remove(index);
        ShowItemIndex = -1;
    }
}
