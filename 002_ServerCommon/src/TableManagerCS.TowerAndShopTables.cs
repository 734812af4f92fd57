using UnityEngine;
using Newtonsoft.Json;
using ServerCommon.DataTables;

/// <summary>
/// Tables the screens read that the main part does not declare. Built on first read, like the others,
/// from bundle slot 88 of ManagerCS.instance.Asset_Datas as JSON.
/// </summary>
public partial class TableManagerCS : MonoBehaviour
{
    protected TowerWorldTable _TowerWorldTable;
    protected GeneralGameSpecialShopTable _GeneralGameSpecialShopTable;

    public TowerWorldTable TowerWorldTable
    {
        get
        {
            if (_TowerWorldTable == null)
            {
                _TowerWorldTable = JsonConvert.DeserializeObject<TowerWorldTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_TowerWorld.xlsx").ToString());
            }

            return _TowerWorldTable;
        }
    }

    public GeneralGameSpecialShopTable GeneralGameSpecialShopTable
    {
        get
        {
            if (_GeneralGameSpecialShopTable == null)
            {
                _GeneralGameSpecialShopTable = JsonConvert.DeserializeObject<GeneralGameSpecialShopTable>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Shop_Special.xlsx").ToString());
            }

            return _GeneralGameSpecialShopTable;
        }
    }

    /// <summary>
    /// The hero mix (ascension) table under the name HeroMixUI reads it by.
    /// </summary>
    public HeroMixTable HeroMixTableProperty
    {
        get { return HeroMix_Table; }
    }
}
