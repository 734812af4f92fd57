using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;

/// <summary>
/// ManagerCS helpers (members A-G) that go through the lobby's UIController or other screens.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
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

    /// <summary>Whether the player holds at least _value of the given currency.</summary>
    public bool CheckEnoughCost(RewardType _type, long _value)
    {
        UIController uiController = GetUIController();
        if (uiController == null || uiController.GetEnterLobby == null)
            return false;
        FinanceParameter finance = uiController.GetEnterLobby.finance;
        switch (_type)
        {
            case RewardType.Gold: return finance.gold >= _value;
            case RewardType.Gems: return finance.cash >= _value;
            case RewardType.Ruby: return finance.ruby >= _value;
            case RewardType.Clover: return finance.curClovers >= _value;
            case RewardType.DPlayPoint: return finance.dpinfo.freeCurP >= _value;
        }
        Debug.LogWarning("CheckEnoughCost: no balance for " + _type);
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
