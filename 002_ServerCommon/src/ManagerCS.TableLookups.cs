using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.GuildConquest;

/// <summary>
/// ManagerCS helpers (members A-G) that read the data tables (TableManagerCS) or go through the
/// lobby's UIController and other screens: costumes and character resources, reward texts,
/// guild tower entry, costs and inventory.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
    public GuildRaidTable.GuildRaidBuff GuildTowerBossBuff = new GuildRaidTable.GuildRaidBuff();
    public GuildRaidTable.GuildTowerList GuildTowerInfo = null;

    /// <summary>The asset-list slot of the bundle that holds the scene; -1 when no bundle does.</summary>
    public int GetAssetSceneToIndex(string _SceneName)
    {
        AssetListTable table = TableManagerCS.instance.AssetListTable;
        if (table == null || string.IsNullOrEmpty(_SceneName))
            return -1;

        return table.list.FindIndex(row => row.assetname != null
            && string.Equals(Path.GetFileNameWithoutExtension(row.assetname.Trim()), _SceneName, StringComparison.OrdinalIgnoreCase));
    }

    // --- heroes, pets, monsters: costumes and resources ---

    /// <summary>The costume the hero shows: the given one when it is a costume of this hero, else none (0).</summary>
    public int GetHeroCosIdx(int _heroidx, int _cosidx, long _cosmanidx)
    {
        if (_cosidx <= 0)
            return 0;
        SkinList skin = TableManagerCS.instance.CostumeListTable.FindSkinList(_cosidx);
        if (skin == null || skin.group_idx != TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(_heroidx))
            return 0;
        return _cosidx;
    }

    public int GetPetCosIdx(int _petidx, int _cosidx, long _cosmanidx)
    {
        return GetHeroCosIdx(_petidx, _cosidx, _cosmanidx);
    }

    /// <summary>The icon of the hero, or of its costume when it wears one.</summary>
    public string GetHeroCostumeIcon(int _heroidx, int _cosidx, long _cosmanidx = 0)
    {
        if (_cosidx > 0)
        {
            string icon = TableManagerCS.instance.CostumeListTable.GetCostumeHeroIcon(_cosidx);
            if (!string.IsNullOrEmpty(icon))
                return icon;
        }
        return TableManagerCS.instance.HeroTable.GetResName(_heroidx);
    }

    string GetHeroResName(int _heroidx, int _cosidx)
    {
        if (_cosidx > 0)
        {
            string ani = TableManagerCS.instance.CostumeListTable.GetCostumeAniName(_cosidx);
            if (!string.IsNullOrEmpty(ani))
                return ani;
        }
        return TableManagerCS.instance.HeroTable.GetResName(_heroidx);
    }

    string GetPetResName(int _petidx)
    {
        PetPrime pet = TableManagerCS.instance.PetTable.FindPetBase(_petidx);
        return pet != null ? pet.g_index : string.Empty;
    }

    public GameObject GetHeroPrefab(int _heroidx, int _cosidx) { return LoadCharacter("Character/Prefab", GetHeroResName(_heroidx, _cosidx)); }
    public GameObject GetHeroResource(int _heroidx, int _cosidx) { return LoadCharacter("Character/Resource", GetHeroResName(_heroidx, _cosidx)); }
    public GameObject GetHeroSkin(int _heroidx, int _cosidx) { return LoadCharacter("Character/Skin", GetHeroResName(_heroidx, _cosidx)); }
    public GameObject GetPetPrefab(int _petidx) { return LoadCharacter("Pet/Prefab", GetPetResName(_petidx)); }
    public GameObject GetPetResource(int _petidx) { return LoadCharacter("Pet/Resource", GetPetResName(_petidx)); }
    public GameObject GetPetSkin(int _petidx) { return LoadCharacter("Pet/Skin", GetPetResName(_petidx)); }
    /// <summary>The awakened passive skills of a pet, one per skill id that the table knows.</summary>
    public List<AwakenPetSkillData> GetPetAwakenInGameDataList(int _passiveSkillID, int _passiveSkillID2)
    {
        List<AwakenPetSkillData> list = new List<AwakenPetSkillData>();
        int[] ids = new int[] { _passiveSkillID, _passiveSkillID2 };
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] <= 0)
                continue;
            SkillThirdDesc desc = null;
            SkillThirdExplainDesc explain = null;
            if (!TableManagerCS.instance.SkillThirdTable.Find(ids[i], ref desc, ref explain) || desc == null)
                continue;
            AwakenPetSkillData data = new AwakenPetSkillData();
            data.PassiveEffectObjectList = new List<GameObject>();
            data.PassiveType = (AWAKENING_PET_SKILL_TYPE)desc.OptionIdx;
            data.SkillChance = desc.SkillChance;
            data.SkillTime = desc.SkillTime;
            data.SkillPower = desc.SkillPower;
            data.SkillPower2 = desc.SkillPower2;
            list.Add(data);
        }
        return list;
    }

    /// <summary>"name xcount" of a reward; with _isForShowRandom the count is left out.</summary>
    public string GetRewardExplain(RewardType _type, int _v1, int _v2, int _v3 = 0, bool isForShowRandom = false)
    {
        string title = GetRewardTitle(_type, _v1, _v2, _v3);
        if (isForShowRandom)
            return title;
        return string.Format("{0} x{1}", title, GetRewardCount(_type, _v1, _v2, _v3));
    }

    public string GetRewardExplain(RewardValueDesc _reward)
    {
        if (_reward == null)
            return string.Empty;
        return GetRewardExplain(_reward.type, _reward.v1, _reward.v2, _reward.v3);
    }

    public List<GuildRaidTable.GuildTowerBossSpecialBuffInfo> GetGuildTowerBossSpecialBuffList(int _difficult, int _cateid, bool _bExMode)
    {
        return TableManagerCS.instance.GuildRaidTable.GetTowerBossSpecialBuffList(_difficult, _cateid, _bExMode);
    }

    /// <summary>
    /// Enters a guild-tower floor the server has opened: keeps the guild, the boss buff, the floor
    /// and the start data, prepares the end report, and loads the floor's map.
    /// </summary>
    public void EnterInGameGuildTower(int _guildIdx, int _difficult, GuildRaidTable.GuildRaidBuff _bossBuff, StartGuildRaidCombatResultParameter _res, int _usingTeamIdx)
    {
        GuildIdx = _guildIdx;
        GuildTowerBossBuff = _bossBuff;
        GuildTowerRushStartData = _res;
        GuildTowerInfo = TableManagerCS.instance.GuildRaidTable.towerlist.Find(row => row.twcate == _res.towertype && row.difficult == _difficult && row.twfloor == _res.towerlv);

        EndGuildRaidCombatRequestParameter end = new EndGuildRaidCombatRequestParameter();
        end.guildIdx = _guildIdx;
        end.trTicket = _res.trTicket;
        end.winCode = _res.winCode;
        end.towertype = _res.towertype;
        end.towerlv = _res.towerlv;
        end.bBoss = _res.bBoss;
        end.bossSeqID = _res.bossSeqID;
        GuildTowerRushEndData = end;

        UsingTeamIdx = _usingTeamIdx;
        GainGold = 0;
        GameType = GAME_TYPE.GUILDTOWER_GAME_TYPE;

        StartCoroutine(CorutineLoadLevel(_res.mapresname));
    }

    public UIController GetUIController()
    {
        GameObject obj = GameObject.Find("UIObject");
        return obj != null ? obj.GetComponent<UIController>() : null;
    }

    /// <summary>Popup callback: back to the main lobby screen.</summary>
    public void GoMainLobby()
    {
        UIController uiController = GetUIController();
        if (uiController != null)
            uiController.ChangeUI(UIState.MainLobby);
    }

    /// <summary>The replay recorder of the scene, if there is one.</summary>
    public GameObject GetPlayRECObj()
    {
        PlayRECFunction rec = FindObjectOfType(typeof(PlayRECFunction)) as PlayRECFunction;
        return rec != null ? rec.gameObject : null;
    }

    /// <summary>Whether the player holds at least _value of the given currency (the top bar's finance, which every
    /// reply's finance reaches); a shortage of gems, gold or ruby shows the popup the screens show for it.</summary>
    public bool CheckEnoughCost(RewardType _type, long _value)
    {
        UIController uiController = GetUIController();
        if (uiController == null || uiController._FinaceObject == null)
            return false;
        UIFinaceController finaceObject = uiController._FinaceObject;
        FinanceParameter finance = finaceObject._Finance;
        switch (_type)
        {
            case RewardType.Gold: return finance.gold >= _value || ShortagePopup(113, finaceObject.GoStoreGold);
            case RewardType.Gems: return finance.cash >= _value || ShortagePopup(112, finaceObject.GoStoreDia);
            case RewardType.Ruby: return finance.ruby >= _value || ShortagePopup(114, null);
            case RewardType.Clover: return finance.curClovers >= _value;
            case RewardType.DPlayPoint: return finance.dpinfo.freeCurP >= _value;
        }
        Debug.LogWarning("CheckEnoughCost: no balance for " + _type);
        return false;
    }

    bool ShortagePopup(int _message, delegatePopupMessage _goStore)
    {
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", _message), _goStore);
        return false;
    }

    public bool CheckEnoughCost(int _type, long _value)
    {
        return CheckEnoughCost((RewardType)_type, _value);
    }

    /// <summary>Whether the hero is in a growth room.</summary>
    public bool CheckGrowingHero(long _manidx)
    {
        UIController uiController = GetUIController();
        if (uiController == null || uiController.GrowthRoom_EnterResult == null)
            return false;
        return uiController.GrowthRoom_EnterResult.slots.Exists(row => row.hero_manidx == _manidx);
    }

    public int GetRuneInventoryCount()
    {
        UIController uiController = GetUIController();
        if (uiController == null || uiController.GetEnterLobby == null)
            return 0;
        return uiController.GetEnterLobby.runes.Count;
    }
}
