using UnityEngine;

/// <summary>
/// The lobby's battle screen ("New_BattleRenewal"), opened in adventure or arena mode. In adventure
/// mode the devil tower view opens over it (TowerObj), at once when the screen was asked to open on
/// the tower (ManagerCS.eDirectAdventureBattleState). Back closes the tower view first, then leaves
/// the screen.
/// </summary>
public class NewBattleUI : MonoBehaviour
{
    public enum AdventureState
    {
        DevilTower = 1,
    }

    public enum BattleModeState
    {
        Adventure = 0,
        Pvp = 1,
    }

    public GameObject AdventureObj;
    public GameObject PvpObj;
    public GameObject TowerObj;

    BattleModeState Mode = BattleModeState.Adventure;

    UIController _uiController;

    public void InitBattleMode(BattleModeState _mode)
    {
        Mode = _mode;

        if (AdventureObj != null)
        {
            AdventureObj.SetActive(Mode == BattleModeState.Adventure);
        }
        if (PvpObj != null)
        {
            PvpObj.SetActive(Mode == BattleModeState.Pvp);
        }
        if (TowerObj != null)
        {
            TowerObj.SetActive(false);
        }

        if (Mode == BattleModeState.Adventure && ManagerCS.instance.eDirectAdventureBattleState == AdventureState.DevilTower)
        {
            ManagerCS.instance.eDirectAdventureBattleState = default(AdventureState);
            SelectTowerBtn();
        }
    }

    public void SelectTowerBtn()
    {
        if (TowerObj != null)
        {
            TowerObj.SetActive(true);
        }
    }

    public void SelectBackBtn()
    {
        if (TowerObj != null && TowerObj.activeSelf)
        {
            TowerObj.SetActive(false);
            return;
        }

        if (_uiController == null)
        {
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        }
        _uiController.PopUI();
    }
}
