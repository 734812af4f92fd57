using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using ServerCommon.SpecialDungeon;
using ServerCommon.TowerRush;
using ServerCommon.VortexDungeon;
using ServerCommon.RoomContents.BossRaid.DataClass;

/// <summary>
/// ManagerCS battle setup (members H-Z): the Recv_* calls turn a mode's start answer into the
/// scenes (SceneInfo_List), the units (LFData, SupporterData, PetData) and the rewards the battle
/// scene reads; InitInGameSetting, InitReturnUIValues and initTowerValue reset the shared state;
/// the in-game helpers (resources, auto modes, macro, skills) follow.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
    // --- scenes ---

    /// <summary>
    /// One SceneInfo per stage of the answer: its map, start door and cameras, the monsters of its
    /// points (with their stats from monabillist by monster index) and its hidden treasure boxes.
    /// </summary>
    void SetSceneInfoList(List<StageParameter> _stagelist, List<CombatUnitAbilities> _monabillist, List<TreasureBoxParameter> _rndboxlist, List<DungeonBossTransInfo> _translist)
    {
        SceneInfo_List = new List<SceneInfo>();
        if (_stagelist != null)
        {
            for (int i = 0; i < _stagelist.Count; i++)
            {
                StageParameter stage = _stagelist[i];
                SceneInfo scene = new SceneInfo();
                scene.SceneName = stage.resname;
                scene.StartPositionType = stage.startposidx;
                scene.manualCamera = stage.manualCamera;
                scene.autoCamera = stage.autoCamera;
                scene.MobSpawnInfo_List = MakeMonsterSpawnList(stage.no, stage.monlist, _monabillist);
                scene.TreasureBoxInfo_List = _rndboxlist != null ? _rndboxlist.FindAll(row => row.stgno == stage.no) : new List<TreasureBoxParameter>();
                scene.MobTrans_List = _translist != null ? new List<DungeonBossTransInfo>(_translist) : new List<DungeonBossTransInfo>();
                SceneInfo_List.Add(scene);
            }
        }
        CurrentSceneNumber = 0;
        MaxSceneNumber = SceneInfo_List.Count;
    }


    List<MonsterSpawnInfo> MakeMonsterSpawnList(int _stageNo, List<MonsterPointParameter> _monlist, List<CombatUnitAbilities> _monabillist)
    {
        List<MonsterSpawnInfo> list = new List<MonsterSpawnInfo>();
        if (_monlist == null)
            return list;
        for (int i = 0; i < _monlist.Count; i++)
        {
            MonsterSpawnInfo spawn = new MonsterSpawnInfo();
            spawn.StageNo = _stageNo;
            spawn.MonsterCreateData = _monlist[i];
            int monidx = _monlist[i].monidx;
            spawn.MonsterStatData = _monabillist != null ? _monabillist.Find(row => row.idx == monidx) : null;
            list.Add(spawn);
        }
        return list;
    }


    /// <summary>A tower (or guild tower) floor is one scene: its map, cameras, monsters and boss.</summary>
    void SetTowerSceneInfo(string _mapresname, CameraNode _manualCamera, CameraNode _autoCamera, List<MonsterPointParameter> _monlist, List<CombatUnitAbilities> _monabillist,
        bool _bBoss, List<BossSkillDesc> _bossSkillList, List<BossHPTacticDesc> _bossHPTacticList, List<TrapDesc> _bossTrapList)
    {
        SceneInfo scene = new SceneInfo();
        scene.SceneName = _mapresname;
        scene.StartPositionType = 0;
        scene.manualCamera = _manualCamera;
        scene.autoCamera = _autoCamera;
        scene.MobSpawnInfo_List = MakeMonsterSpawnList(1, _monlist, _monabillist);
        scene.TreasureBoxInfo_List = new List<TreasureBoxParameter>();
        scene.MobTrans_List = new List<DungeonBossTransInfo>();
        scene.TowerRushData = new TowerRushBossData();
        scene.TowerRushData.bBoss = _bBoss;
        if (_bossSkillList != null) scene.TowerRushData.bossSkillList = _bossSkillList;
        if (_bossHPTacticList != null) scene.TowerRushData.bossHPTacticList = _bossHPTacticList;
        if (_bossTrapList != null) scene.TowerRushData.bossTrapList = _bossTrapList;

        SceneInfo_List = new List<SceneInfo>();
        SceneInfo_List.Add(scene);
        CurrentSceneNumber = 0;
        MaxSceneNumber = 1;
    }


    // --- units ---

    /// <summary>Fills one battle slot with a hero: its table grade, models (costume as shown), stats and full HP.</summary>
    void SetHeroPlayersData(PlayersData _pData, PlayingHeroInfo _info)
    {
        _pData.InitData();
        if (_info == null || _info.owninfo == null)
            return;

        _pData.Index = _info.owninfo.idx;
        _pData.Level = _info.owninfo.lv;
        HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(_pData.Index);
        if (hero != null)
        {
            _pData.Grade = hero.grade;
            _pData.SetRevisionAtk(hero);
        }

        int cosidx = GetHeroCosIdx(_info.owninfo.idx, _info.owninfo.costidx, _info.owninfo.cosmanidx);
        cosidx = CheckCoustumeVisible(_pData.Index, cosidx, _info.owninfo.cosmanidx);
        _pData.CostumeManidx = _info.owninfo.cosmanidx;
        _pData.PrefabData = GetHeroPrefab(_pData.Index, cosidx);
        _pData.ResourceData = GetHeroResource(_pData.Index, cosidx);
        _pData.CostumeData = GetHeroSkin(_pData.Index, cosidx);

        _pData.Datas = GetTransferCombatUnitAbilities(_info.abilities);
        _pData.CurrentHP = _info.abilities != null ? _info.abilities.maxHp : 0;
        _pData.IsSetOn = true;
    }


    void SetPetPlayersData(PlayersData _pData, PlayingHeroInfo _info)
    {
        _pData.InitData();
        if (_info == null || _info.owninfo == null)
            return;

        _pData.Index = _info.owninfo.idx;
        _pData.Level = _info.owninfo.lv;
        ServerCommon.DataTables.Pets.PetPrime pet = TableManagerCS.instance.PetTable.FindPetBase(_pData.Index);
        if (pet != null)
            _pData.Grade = pet.grade;

        _pData.PrefabData = GetPetPrefab(_pData.Index);
        _pData.ResourceData = GetPetResource(_pData.Index);
        _pData.CostumeData = GetPetSkin(_pData.Index);

        _pData.Datas = GetTransferCombatPetAbilities(_info.abilities);
        _pData.CurrentHP = _info.abilities != null ? _info.abilities.maxHp : 0;
        _pData.AwakenPetSkillDataList = GetPetAwakenInGameDataList(_info.owninfo.PassiveSkillID, _info.owninfo.PassiveSkillID2);
        _pData.IsSetOn = true;
    }


    /// <summary>
    /// The team of the answer: the first hero leads (LFData[LEADER_POS]), the others support in
    /// team order (SupporterData); the friend slot is emptied.
    /// </summary>
    void SetTeamPlayersData(List<PlayingHeroInfo> _usingHeroList)
    {
        for (int i = 0; i < LFData.Length; i++)
        {
            if (LFData[i] == null)
                LFData[i] = new PlayersData();
            LFData[i].InitData();
        }

        int count = _usingHeroList != null ? _usingHeroList.Count : 0;
        SupporterData = new PlayersData[Math.Max(count - 1, 0)];
        for (int i = 0; i < SupporterData.Length; i++)
        {
            SupporterData[i] = new PlayersData();
            SetHeroPlayersData(SupporterData[i], _usingHeroList[i + 1]);
        }

        if (count > 0)
            SetHeroPlayersData(LFData[(int)LEADER_FRIEND_POS.LEADER_POS], _usingHeroList[0]);
    }


    /// <summary>The helper friend's hero in the friend slot (nothing when no friend was picked).</summary>
    void SetFriendPlayersData(long _friendpid, CombatUnitAbilities _friendHero, int _friendHero_cosidx)
    {
        PlayersData friend = LFData[(int)LEADER_FRIEND_POS.FRIEND_POS];
        friend.InitData();
        if (_friendpid <= 0 || _friendHero == null || _friendHero.idx <= 0)
            return;

        PlayingHeroInfo info = new PlayingHeroInfo();
        info.owninfo.manidx = _friendpid;
        info.owninfo.idx = _friendHero.idx;
        info.owninfo.costidx = _friendHero_cosidx;
        info.abilities = _friendHero;
        SetHeroPlayersData(friend, info);
        FriendHelperidx = _friendHero.idx;
        FriendHelperCosidx = _friendHero_cosidx;
    }


    void SetPetListPlayersData(List<PlayingHeroInfo> _usingPetList)
    {
        PetData = new List<PlayersData>();
        if (_usingPetList == null)
            return;
        for (int i = 0; i < _usingPetList.Count; i++)
        {
            PlayersData pet = new PlayersData();
            SetPetPlayersData(pet, _usingPetList[i]);
            PetData.Add(pet);
        }
    }


    List<RewardDropNodeDesc> ToRewardDropList(List<RewardValueDesc> _rewards)
    {
        List<RewardDropNodeDesc> list = new List<RewardDropNodeDesc>();
        for (int i = 0; _rewards != null && i < _rewards.Count; i++)
        {
            if (_rewards[i] == null)
                continue;
            RewardDropNodeDesc node = new RewardDropNodeDesc();
            node.type = _rewards[i].type;
            node.v1 = _rewards[i].v1;
            node.v2 = _rewards[i].v2;
            node.v3 = _rewards[i].v3;
            list.Add(node);
        }
        return list;
    }


    // --- adventure (scenario, event, awakening dungeons) ---

    public void Recv_DungeonInfo(StartDungeonResultParameter _res)
    {
        SetSceneInfoList(_res.stagelist, _res.monabillist, _res.rndboxlist, _res.translist);
        IsAppearGoblin = _res.bAppearGoblin;
        GoblinInfoData = _res.goblin;
    }


    public void Recv_PlayerDataInfo(StartDungeonResultParameter _res)
    {
        SetTeamPlayersData(_res.usingHeroList);
        SetFriendPlayersData(_res.friendpid, _res.friendHero, _res.friendHero_cosidx);
    }


    /// <summary>The stage's clear reward, as the result screen's reward list.</summary>
    public void Recv_RewardDataInfo(StartDungeonResultParameter _res)
    {
        clrrewardrullets = ToRewardDropList(new List<RewardValueDesc> { _res.clrreward });
        clrrewardindex = 0;
    }


    public void Recv_PetDataInfo(StartDungeonResultParameter _res)
    {
        SetPetListPlayersData(_res.usingPetList);
    }


    /// <summary>The cards of the awakening dungeon's clear reward; the pick is cleared.</summary>
    public void Recv_AwakenSpecialDungeonRewardDataInfo(List<AwakeningDungeonClrReward> _clrreward)
    {
        awakenSpecialDungeonClrrewardList = _clrreward != null ? new List<AwakeningDungeonClrReward>(_clrreward) : new List<AwakeningDungeonClrReward>();
        AwakenSpecialDungeonChooseCardIdx = 0;
        AwakenSpecialDungeonClrReward.Clear();
    }


    public void Recv_SuperAwakenSpecialDungeonRewardDataInfo(List<AwakeningDungeonClrReward> _clrreward)
    {
        superAwakenSpecialDungeonClrrewardList = _clrreward != null ? new List<AwakeningDungeonClrReward>(_clrreward) : new List<AwakeningDungeonClrReward>();
        SuperAwakenSpecialDungeonChooseCardIdx = 0;
        SuperAwakenSpecialDungeonClrReward.Clear();
    }


    // --- tutorial ---

    /// <summary>The tutorial dungeon built on the client: its stages, with the boss's stats (not in the answer's list) among the monsters'.</summary>
    public void Recv_TutorialDungeonInfo(StartDungeonResultParameter _res, CombatUnitAbilities _bossData)
    {
        List<CombatUnitAbilities> monabillist = _res.monabillist != null ? new List<CombatUnitAbilities>(_res.monabillist) : new List<CombatUnitAbilities>();
        if (_bossData != null && !monabillist.Exists(row => row.idx == _bossData.idx))
            monabillist.Add(_bossData);
        SetSceneInfoList(_res.stagelist, monabillist, _res.rndboxlist, _res.translist);
        IsAppearGoblin = _res.bAppearGoblin;
        GoblinInfoData = _res.goblin;
    }


    public void Recv_TutorialPlayerDataInfo(StartDungeonResultParameter _res)
    {
        Recv_PlayerDataInfo(_res);
        Recv_PetDataInfo(_res);
    }


    public void Recv_TutorialRewardDataInfo(StartDungeonResultParameter _res)
    {
        Recv_RewardDataInfo(_res);
    }


    // --- dimension (vortex) dungeon ---

    public void Recv_DimensionDungeonInfo(VortexDungeon_StartGameResultParameter _res)
    {
        SetSceneInfoList(_res.stagelist, _res.monabillist, _res.rndboxlist, null);
    }


    public void Recv_DimensionPlayerDataInfo(VortexDungeon_StartGameResultParameter _res)
    {
        SetTeamPlayersData(_res.usingHeroList);
    }


    public void Recv_DimensionPetDataInfo(VortexDungeon_StartGameResultParameter _res)
    {
        SetPetListPlayersData(_res.usingPetList);
    }


    /// <summary>The rest of the answer: the reward roulette and its index, the goblin.</summary>
    public void Recv_DimensionDataInfo(VortexDungeon_StartGameResultParameter _res)
    {
        clrrewardrullets = _res.clrrewardrullets != null ? new List<RewardDropNodeDesc>(_res.clrrewardrullets) : new List<RewardDropNodeDesc>();
        clrrewardindex = _res.clrrewardindex;
        IsAppearGoblin = _res.bAppearGoblin;
        GoblinInfoData = _res.goblin;
    }


    // --- hero (ex) dungeon ---

    public void Recv_ExDungeonInfo(StartExHeroDungeonResultParameter _res)
    {
        SetSceneInfoList(_res.stagelist, _res.monabillist, null, null);
    }


    public void Recv_ExPlayerDataInfo(StartExHeroDungeonResultParameter _res)
    {
        SetTeamPlayersData(_res.usingHeroList);
    }


    public void Recv_ExPetDataInfo(StartExHeroDungeonResultParameter _res)
    {
        SetPetListPlayersData(_res.usingPetList);
    }


    public void Recv_ExRewardDataInfo(List<HeroDungonClrReward> _clrreward)
    {
        List<RewardValueDesc> rewards = new List<RewardValueDesc>();
        for (int i = 0; _clrreward != null && i < _clrreward.Count; i++)
            rewards.Add(_clrreward[i].reward);
        clrrewardrullets = ToRewardDropList(rewards);
        clrrewardindex = 0;
    }


    // --- tower rush ---

    public void Recv_TowerRushDungeonInfo(ReadyTowerRushCombatV2ResultParameter _res)
    {
        SetTowerSceneInfo(_res.mapresname, _res.manualCamera, _res.autoCamera, _res.monlist, _res.monabillist, _res.bBoss, _res.bossSkillList, _res.bossHPTacticList, _res.bossTrapList);
        SetTowerRushEndData(_res.trTicket, _res.winCode, _res.towertype, _res.towerlv);
        UsingTeamIdx = _res.usingTeamIdx;
    }


    public void Recv_TowerRushDungeonInfo(ReadyTowerRushCombatResultParameter _res)
    {
        SetTowerSceneInfo(_res.mapresname, null, null, _res.monlist, _res.monabillist, _res.bBoss, _res.bossSkillList, _res.bossHPTacticList, _res.bossTrapList);
        SetTowerRushEndData(_res.trTicket, _res.winCode, _res.towertype, _res.towerlv);
        UsingTeamIdx = _res.usingTeamIdx;
    }


    /// <summary>The end report of the floor starts from its ticket, code, tower and floor.</summary>
    void SetTowerRushEndData(int _trTicket, string _winCode, int _towertype, int _towerlv)
    {
        TowerRushEndData = new EndTowerRushCombatV2RequestParameter();
        TowerRushEndData.trTicket = _trTicket;
        TowerRushEndData.winCode = _winCode;
        TowerRushEndData.towertype = _towertype;
        TowerRushEndData.towerlv = _towerlv;
    }


    public void Recv_TowerRushPlayerDataInfo(ReadyTowerRushCombatV2ResultParameter _res) { SetTeamPlayersData(_res.usingHeroList); }

    public void Recv_TowerRushPlayerDataInfo(ReadyTowerRushCombatResultParameter _res) { SetTeamPlayersData(_res.usingHeroList); }

    public void Recv_TowerRushPetDataInfo(ReadyTowerRushCombatV2ResultParameter _res) { SetPetListPlayersData(_res.usingPetList); }

    public void Recv_TowerRushPetDataInfo(ReadyTowerRushCombatResultParameter _res) { SetPetListPlayersData(_res.usingPetList); }


    // --- guild raid (guild tower, guild war) ---

    public void Recv_RaidRushDungeonInfo(StartGuildRaidCombatResultParameter _res)
    {
        SetTowerSceneInfo(_res.mapresname, _res.manualCamera, _res.autoCamera, _res.monlist, _res.monabillist, _res.bBoss, _res.bossSkillList, _res.bossHPTacticList, _res.bossTrapList);
        GuildTowerRushStartData = _res;
    }


    public void Recv_RaidRushPlayerDataInfo(StartGuildRaidCombatResultParameter _res) { SetTeamPlayersData(_res.usingHeroList); }

    public void Recv_RaidRushPetDataInfo(StartGuildRaidCombatResultParameter _res) { SetPetListPlayersData(_res.usingPetList); }


    // --- twist dungeon ---

    /// <summary>One SceneInfo per round of the twist map, its monsters carrying their own stats.</summary>
    public void Recv_TwistDungeonInfo(TwistDungeon_StartResultParameter _res)
    {
        TwistStageInfo_List = _res.mapInfo != null ? new List<TwistStageParameter>(_res.mapInfo.stagelist) : new List<TwistStageParameter>();
        SceneInfo_List = new List<SceneInfo>();
        for (int i = 0; i < TwistStageInfo_List.Count; i++)
        {
            TwistStageParameter stage = TwistStageInfo_List[i];
            SceneInfo scene = new SceneInfo();
            scene.SceneName = stage.resname;
            scene.StartPositionType = stage.startposidx;
            scene.manualCamera = stage.manualCamera;
            scene.autoCamera = stage.autoCamera;
            scene.MobSpawnInfo_List = new List<MonsterSpawnInfo>();
            for (int j = 0; j < stage.monlist.Count; j++)
            {
                MonsterSpawnInfo spawn = new MonsterSpawnInfo();
                spawn.StageNo = stage.round;
                spawn.TwistMonsterData = stage.monlist[j];
                spawn.MonsterStatData = stage.monlist[j].monabil;
                scene.MobSpawnInfo_List.Add(spawn);
            }
            scene.TreasureBoxInfo_List = new List<TreasureBoxParameter>();
            scene.MobTrans_List = new List<DungeonBossTransInfo>();
            if (stage.bBossMap && stage.bossmap != null)
            {
                scene.TowerRushData = new TowerRushBossData();
                scene.TowerRushData.bBoss = stage.bossmap.bBoss;
                scene.TowerRushData.bossSkillList = stage.bossmap.bossSkillList;
                scene.TowerRushData.bossHPTacticList = stage.bossmap.bossHPTacticList;
                scene.TowerRushData.bossTrapList = stage.bossmap.bossTrapList;
            }
            SceneInfo_List.Add(scene);
        }
        CurrentSceneNumber = 0;
        MaxSceneNumber = SceneInfo_List.Count;
        TwistSlayMob_List = new List<TwistDungeonSlayMonsterInfo>();
        TwistRewards_List = new List<RewardValueDesc>();
    }


    public void Recv_TwistPlayerDataInfo(TwistDungeon_StartResultParameter _res)
    {
        SetTeamPlayersData(_res.usingHeroList);
        TwistPlayedHeroes = new List<HeroCompanion>();
        for (int i = 0; i < _res.usingHeroList.Count; i++)
            TwistPlayedHeroes.Add(_res.usingHeroList[i].owninfo);
    }


    public void Recv_TwistPetDataInfo(TwistDungeon_StartResultParameter _res) { SetPetListPlayersData(_res.usingPetList); }


    // --- boss raid (MO dungeon) ---

    /// <summary>The raid is fought on one map; the player's own character leads.</summary>
    public void Recv_MoDungeonInfo(List<CombatCharacterData> _characterList)
    {
        SceneInfo scene = new SceneInfo();
        scene.MobSpawnInfo_List = new List<MonsterSpawnInfo>();
        scene.TreasureBoxInfo_List = new List<TreasureBoxParameter>();
        scene.MobTrans_List = new List<DungeonBossTransInfo>();
        SceneInfo_List = new List<SceneInfo>();
        SceneInfo_List.Add(scene);
        CurrentSceneNumber = 0;
        // No cameras come with the raid: none is counted, so the scene's own (AreaInfo) stays.
        MaxSceneNumber = 0;

        long myAccidx = UserData != null ? UserData.accidx : 0;
        CombatCharacterData mine = _characterList != null ? _characterList.Find(row => row.accidx == myAccidx && !row.bAIUnit) : null;
        PlayersData leader = LFData[(int)LEADER_FRIEND_POS.LEADER_POS];
        leader.InitData();
        if (mine != null)
        {
            PlayingHeroInfo info = new PlayingHeroInfo();
            info.owninfo.CopyFrom(mine.owninfo);
            info.owninfo.costidx = mine.cosidx;
            info.abilities = mine.stats;
            SetHeroPlayersData(leader, info);
            leader.cu_id = mine.cu_id;
        }
    }


    // --- resetting shared state ---

    /// <summary>Before a battle: the mode, the stage flow flags and the auto modes saved for the mode.</summary>
    public void InitInGameSetting(GAME_TYPE _type)
    {
        GameType = _type;
        CurrentSceneNumber = 0;
        IsStageStart = false;
        IsLeaderStart = false;
        IsLeaderMove = true;
        IsGameContinue = false;
        IsCreateGoblin = false;
        IsMoLockCamera = false;
        GainGold = 0;
        StageMaxTime = 0;
        TotalDamage = 0;
        DPSTotalDamage = 0;
        DieMonster_List.Clear();
        GainBox_List.Clear();
        liSkillThird.Clear();
        IsPetStart = new bool[PetData.Count];

        LoadAutoModeList("AutoCombatList", AutoCombatList);
        LoadAutoModeList("AutoSkillList", AutoSkillList);
        IsAutoMoveMode = ContainAutoCombatList(_type);
        IsAutoSkillMode = ContainAutoSkillList(_type);
        IsMO_AutoMoveMode = IsAutoMoveMode;
        IsMO_AutoSkillMode = IsAutoSkillMode;
    }


    /// <summary>Back to the lobby's main screen: no screen is asked for after the battle.</summary>
    public void InitReturnUIValues()
    {
        bAgain = false;
        bWorldMap = false;
        bDimensionReady = false;
        bChangePvpUI = false;
        bChangeGuildWarUI = false;
        bChangeArenaTournamentUI = false;
        bGuildTowerReady = false;
        bGuildTowerReadyPause = false;
        bAwakenSpecialDungeonReady = false;
        bSuperAwakenSpecialDungeonReady = false;
        bTwistDungeonReady = false;
        bTower = false;
        bTowerFortress = false;
        bTeammanagement = false;
        bEquip = false;
        bDefenseMode = false;
        bFriendLobby = false;
        bShop = false;
        bBossRaidReady = false;
        bBossRaidParty = false;
        bDirectNavi_RTA = false;
        bDirectEnterGuildLobby = false;
        bEventDungeonAgain = false;
        bMissionDaily = false;
        bMissionAchieve = false;
        bWorldMapEnterHeroDungeon = false;
        bOpenContentsPopup = false;
    }


    public void initTowerValue()
    {
        TowerFortressCategory = TowerCategory.TOWER_NONE;
        TowerFortressLevel = 0;
        TowerFortressBuffList = new List<TowerRushTable.BuffInfo>();
        TowerNormalFloorInfo = null;
    }


    /// <summary>Battle slots emptied between rounds (models, stats), so the next teams load afresh.</summary>
    public void ResetHeroAssetData()
    {
        for (int i = 0; i < LFData.Length; i++)
        {
            if (LFData[i] != null)
                LFData[i].InitData();
        }
        for (int i = 0; i < SupporterData.Length; i++)
        {
            if (SupporterData[i] != null)
                SupporterData[i].InitData();
        }
        PetData.Clear();
    }


    // --- auto modes ---

    public void RemoveAutoCombatList(GAME_TYPE _type)
    {
        AutoCombatList.Remove(_type);
    }


    public void RemoveAutoSkillList(GAME_TYPE _type)
    {
        AutoSkillList.Remove(_type);
    }


    /// <summary>The modes with auto combat on, kept for the next battles (and the next start).</summary>
    public void SaveAutoMoveMode()
    {
        SaveAutoModeList("AutoCombatList", AutoCombatList);
    }


    public void SaveAutoSkillMode()
    {
        SaveAutoModeList("AutoSkillList", AutoSkillList);
    }


    void SaveAutoModeList(string _key, List<GAME_TYPE> _list)
    {
        string[] values = new string[_list.Count];
        for (int i = 0; i < _list.Count; i++)
            values[i] = ((int)_list[i]).ToString();
        PlayerPrefs.SetString(_key, string.Join(",", values));
    }


    void LoadAutoModeList(string _key, List<GAME_TYPE> _list)
    {
        string saved = PlayerPrefs.GetString(_key, string.Empty);
        if (string.IsNullOrEmpty(saved))
            return;
        _list.Clear();
        string[] values = saved.Split(',');
        for (int i = 0; i < values.Length; i++)
        {
            int type;
            if (int.TryParse(values[i], out type) && !_list.Contains((GAME_TYPE)type))
                _list.Add((GAME_TYPE)type);
        }
    }


    // --- automated play (macro) ---

    /// <summary>
    /// A run of the macro starts (from the stage screen's macro button, and again by that screen
    /// when it opens after a battle of the run): its ready timer starts the stage after ReadyCoolTime
    /// seconds through the screen's own start, unless the macro is stopped first.
    /// </summary>
    public void MacroStart()
    {
        MacroSystem.isRunning = true;
        MacroSystem.isFailed = false;
        MacroSystem.MacroStartCount++;
        // the card steps of this battle's result count from none (the result's card countdown)
        MacroSystem.CardSelectCount = 0;
        if (MacroSystem.ReadyTimer != null)
            StopCoroutine(MacroSystem.ReadyTimer);
        MacroSystem.ReadyTimer = MacroReadyTimer();
        StartCoroutine(MacroSystem.ReadyTimer);
    }


    IEnumerator MacroReadyTimer()
    {
        MacroSystem.bReadyTimer = true;
        yield return new WaitForSeconds(MacroSystem.ReadyCoolTime);
        if (!MacroSystem.bReadyTimer || !MacroSystem.isRunning)
            yield break;
        MacroSystem.bReadyTimer = false;
        AdventureUI screen = FindObjectOfType(typeof(AdventureUI)) as AdventureUI;
        if (screen != null)
            screen.AdventureStart();
    }


    public void MacroStop()
    {
        MacroSystem.isRunning = false;
        MacroSystem.bReadyTimer = false;
    }


    public void MacroCardSelect()
    {
        MacroSystem.CardSelectCount++;
    }


    /// <summary>
    /// A dungeon of the run ended; a failed one marks the run failed. The run goes on through the battle's
    /// again route: the lobby reopens the stage screen, which starts the run again (or ends a failed one).
    /// </summary>
    public void MacroDungeonEnd(bool _isSuccess)
    {
        MacroSystem.MacroResultCount++;
        if (!_isSuccess)
            MacroSystem.isFailed = true;
        (FindObjectOfType(typeof(BattleManager)) as BattleManager).SelectAgain();
    }


    /// <summary>In a battle started by the macro, auto combat and auto skill go on once the scene is up.</summary>
    public IEnumerator SetMacroInGame()
    {
        yield return null;
        if (!MacroSystem.isRunning)
            yield break;
        IsAutoMoveMode = true;
        IsAutoSkillMode = true;
        AddAutoCombatList(GameType);
        AddAutoSkillList(GameType);
    }


    // --- skills and damage ---

    /// <summary>The awakened (third) skills of the hero: the battle's entries with that hero id.</summary>
    public void InitSkillThird(PlayersData _playerInfo, int _heroID, List<BaseSkillThird> _skillThirdList)
    {
        _skillThirdList.Clear();
        for (int i = 0; i < liSkillThird.Count; i++)
        {
            if (liSkillThird[i].GetHeroID() == _heroID)
                _skillThirdList.Add(liSkillThird[i]);
        }
    }


    public void InitDPSRank()
    {
        DPSTotalDamage = 0;
    }


    public void SetDPSRank(long _damage)
    {
        DPSTotalDamage += _damage;
        TotalDamage += _damage;
    }


    /// <summary>Hits the leader has taken this battle.</summary>
    int AttackedCount = 0;

    public void SetAttackedCount()
    {
        AttackedCount++;
    }


    /// <summary>The guild tower's extra mode (tower types above 5) asks for the boss's extra buffs.</summary>
    bool GuildTowerBossExMode = false;

    public void SetGuildTowerBossExMode(StartGuildRaidCombatResultParameter _res)
    {
        GuildTowerBossExMode = _res != null && _res.towertype > 5;
    }


    /// <summary>The hero one awakening before this one (-1 when none awakens into it).</summary>
    public int IsAwakenBeforeHeroIdx(int _heroidx)
    {
        AwakeningTable.Rules rule = TableManagerCS.instance.AwakeningTable.rules.Find(row => row.nextheroidx == _heroidx);
        return rule != null ? rule.heroidx : -1;
    }


    public int IsSuperAwakenBeforeHeroIdx(int _heroidx)
    {
        SuperAwakeningTable.Rules rule = TableManagerCS.instance.SuperAwakeningTable.rules.Find(row => row.nextheroidx == _heroidx);
        return rule != null ? rule.heroidx : -1;
    }


    // --- resources ---

    /// <summary>In-battle effects and objects, loaded once per battle and kept until UnloadInGameResource.</summary>
    Dictionary<string, UnityEngine.Object> InGameResources = new Dictionary<string, UnityEngine.Object>();

    public UnityEngine.Object LoadInGameResource(string _path)
    {
        UnityEngine.Object obj;
        if (InGameResources.TryGetValue(_path, out obj) && obj != null)
            return obj;
        obj = Resmanager.Load(_path);
        if (obj != null)
            InGameResources[_path] = obj;
        return obj;
    }


    public void UnloadInGameResource()
    {
        InGameResources.Clear();
        Resources.UnloadUnusedAssets();
    }


    public GameObject TestPetResource(string _name) { return GetMonsterResource(_name); }

    public GameObject TestPetSkin(string _name) { return GetMonsterSkin(_name); }


    /// <summary>Test battles: the leader slot made from the given models.</summary>
    public void SetTestLeaderData(GameObject _prefab, GameObject _resource, GameObject _costume, out PlayersData _pData)
    {
        _pData = new PlayersData();
        _pData.InitData();
        _pData.PrefabData = _prefab;
        _pData.ResourceData = _resource;
        _pData.CostumeData = _costume;
        _pData.IsSetOn = true;
    }


    public void SetTestPetData(GameObject _prefab, GameObject _resource, GameObject _costume, int _number)
    {
        while (PetData.Count <= _number)
            PetData.Add(new PlayersData());
        PlayersData pData;
        SetTestLeaderData(_prefab, _resource, _costume, out pData);
        PetData[_number] = pData;
    }


    public void SetTestSupportData(GameObject _prefab, GameObject _resource, GameObject _costume, int _number)
    {
        if (SupporterData.Length <= _number)
            Array.Resize(ref SupporterData, _number + 1);
        PlayersData pData;
        SetTestLeaderData(_prefab, _resource, _costume, out pData);
        SupporterData[_number] = pData;
    }


    /// <summary>The toon light texture put on character materials (with the cubemap).</summary>
    public void setToonLightTexture(Texture _texture)
    {
        CubemapTexture = _texture;
    }


    /// <summary>Keeps the size before a scale-up and puts the object back to it after _time seconds.</summary>
    public void StartCoroutineScaleReset(ref float _scaleSize, Transform _trans, float _time)
    {
        _scaleSize = _trans.localScale.x;
        StartCoroutine(ScaleReset(_trans, _scaleSize, _time));
    }


    IEnumerator ScaleReset(Transform _trans, float _scaleSize, float _time)
    {
        yield return new WaitForSeconds(_time);
        if (_trans != null)
            _trans.localScale = Vector3.one * _scaleSize;
    }


    public void HidePlayRECObj()
    {
        GameObject obj = GetPlayRECObj();
        if (obj != null)
            obj.SetActive(false);
    }


    public void ShowPlayRECObj()
    {
        GameObject obj = GetPlayRECObj();
        if (obj != null)
            obj.SetActive(true);
    }
}
