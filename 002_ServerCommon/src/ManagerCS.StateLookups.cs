using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.Costume;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;

/// <summary>
/// ManagerCS helpers (members A-G) that read the H-Z state (ManagerCS.State.cs, ManagerCS.BattleSetup.cs,
/// ManagerCS.LobbyHelpers.cs): intro movie names, costume visibility, scenario and dimension stage
/// numbers, per-account keys.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
    /// <summary>The current intro movie file of the given kind (the last of its list).</summary>
    public string GetIntroName(eIntroType _type)
    {
        string[] names = _type == eIntroType.TITLE_MOVIE ? TitleIntroNameArray : LobbyIntroNameArray;
        if (names == null || names.Length == 0)
            return string.Empty;
        return names[names.Length - 1];
    }

    /// <summary>The costume unless the player has hidden it (then the hero's own look, 0).</summary>
    public int CheckCoustumeVisible(int _heroidx, int _cosidx, long _cosmanidx = 0)
    {
        if (_cosidx <= 0 || MyCostumeUnvisiblelist == null)
            return _cosidx;
        CostumeVisibleDesc desc = MyCostumeUnvisiblelist.Find(row => row.costidx == _cosidx && (_cosmanidx == 0 || row.costmanidx == _cosmanidx));
        if (desc != null && desc.bvisible == 0)
            return 0;
        return _cosidx;
    }

    /// <summary>Region (by Scenario_State) and its stages per area; regions follow each other.</summary>
    void GetScenarioRegion(out int _firstStage, out int _stagesPerArea)
    {
        switch (Scenario_State)
        {
            case ScenarioState.CONTINENT: _firstStage = 217; _stagesPerArea = 20; break;
            case ScenarioState.SEAL: _firstStage = 297; _stagesPerArea = 24; break;
            case ScenarioState.FORGOTTEN_ISLAND: _firstStage = 393; _stagesPerArea = 24; break;
            default: _firstStage = 1; _stagesPerArea = 36; break;
        }
    }

    /// <summary>The area (1-based, within the region) of SelectStageIdx.</summary>
    public int GetScenarioArea()
    {
        int first, perArea;
        GetScenarioRegion(out first, out perArea);
        return (SelectStageIdx - first) / perArea + 1;
    }

    /// <summary>The stage number within its area of SelectStageIdx.</summary>
    public int GetScenarioLocalStageIdx()
    {
        int first, perArea;
        GetScenarioRegion(out first, out perArea);
        return (SelectStageIdx - first) % perArea + 1;
    }

    // Dimension stages: Armes areas 1-6 hold 12 stages each (1-72), continent areas 7-10 hold 10 (73-112).
    const int ArmesDimensionStages = 72;

    /// <summary>
    /// The area of SelectDimensionStageIdx: overall (Armes 1-6 by real slot, continent 7-10), or with
    /// _bLocal as the map shows it (Armes through DimensionRealArea, continent 1-4).
    /// </summary>
    public int GetDimensionArea(bool _bLocal = false)
    {
        int idx = SelectDimensionStageIdx;
        if (idx > ArmesDimensionStages)
        {
            int continentArea = (idx - ArmesDimensionStages - 1) / 10 + 1;
            return _bLocal ? continentArea : continentArea + 6;
        }

        int realArea = (idx - 1) / 12 + 1;
        if (!_bLocal)
            return realArea;
        int shown = Array.IndexOf(DimensionRealArea, realArea);
        return shown >= 0 ? shown + 1 : realArea;
    }

    public int GetDimensionLocalStageIdx()
    {
        int idx = SelectDimensionStageIdx;
        if (idx > ArmesDimensionStages)
            return (idx - ArmesDimensionStages - 1) % 10 + 1;
        return (idx - 1) % 12 + 1;
    }

    /// <summary>A PlayerPrefs key made per account: "{0}" in the key becomes the account number.</summary>
    public string ConvertKey(string _key)
    {
        long accidx = UserData != null ? UserData.accidx : 0;
        return string.Format(_key, accidx);
    }

    /// <summary>The reward's name: the hero's or pet's name from the tables, else the kind of reward.</summary>
    public string GetRewardTitle(RewardType _type, int _v1, int _v2, int _v3)
    {
        switch (_type)
        {
            case RewardType.Hero:
            case RewardType.MasterHero:
                {
                    HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(_v1);
                    if (hero != null) return hero.heroname;
                    break;
                }
            case RewardType.Pet:
                {
                    PetPrime pet = TableManagerCS.instance.PetTable.FindPetBase(_v1);
                    if (pet != null) return pet.name;
                    break;
                }
        }
        return _type.ToString();
    }
}
