using System;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.HeroAcensions;
using UnityEngine;

/// <summary>
/// What the hero mix, tower, arena and hero detail screens keep on the controller between screens.
/// </summary>
public partial class UIController : MonoBehaviour
{
    public RoleTypeBuffInfo CharacterDetailsToGradeTeamBuff = new RoleTypeBuffInfo();

    public ServerCommon.Arena.EnterArenaWorldResultParameter EnterArenaWorldResult;
    public ServerCommon.TowerRush.EnterTowerRushWorldResultParameter EnterTowerRushWorldResult;
    /// <summary>
    /// Set when a hero material's source leads to a tower: the tower category plus 996; 0 when none.
    /// </summary>
    public int HeroMaterialGoTowerNavi = 0;

    public HeroAscension_RefreshPlanList_Result heroMixRefreshPlanListResult;
    public HeroAscension_ExtensionPlanLife_Result heroMixExtensionPlanLifeResult;
    public HeroMixLeftBoard_SaveInfo heroMixLeftBoard_SaveInfo;
    public List<HeroMaterialInfoSetting> heroMatrialInfoList = new List<HeroMaterialInfoSetting>();
    public List<long> materialRegister = new List<long>();
    public List<long> heroDeleteList = new List<long>();
    public List<long> runeDeleteList = new List<long>();
    public List<long> equipItemDeleteList = new List<long>();
    public CountRef heroTimer = new CountRef();
    public CountRef heroSClassTimer = new CountRef();
    public DateTime haRemainTimeChange;
}
