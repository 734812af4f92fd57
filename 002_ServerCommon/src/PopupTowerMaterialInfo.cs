/*
 * Fills a scrolling grid with one row per reward material of a tower category, showing its name,
 * explanation text, icon and owned count. Counts come from the tower-rush piece list when the item
 * is a hero piece, and from the lobby hero material list otherwise, or 0 when absent.
 */
using UnityEngine;

public class PopupTowerMaterialInfo : MonoBehaviour
{
    #region UI 변수
    public UIScrollView MasterialScrollView;
    public UIGrid MaterialGrid;
    #endregion

    #region Private 변수
    private GameObject tTowerMaterialInfoList;
    private UIController _uiController;
    private Popup popup;
    #endregion

    //----------------------------------------------------------------------------------------------------
    void Awake()
    {
        // Read later for the piece list and the lobby material list.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 팝업 등록, 데이터 초기화
    /// </summary>
    public void Init(Popup _popup, TowerCategory _category)
    {
        //팝업 등록
        popup = _popup;
        // The category enum value is the key for the reward list.
        createMaterialList(TableManagerCS.instance.TowerRushTable.GetRewardList((int)_category));
    }
    //----------------------------------------------------------------------------------------------------
    /// <summary>
    /// 재료 정보 리스트 생성
    /// </summary>
    /// <param name="_rewardList"></param>
    void createMaterialList(System.Collections.Generic.List<ServerCommon.DataTables.TowerRushTable.RewardInfo> _rewardList)
    {
        if (tTowerMaterialInfoList == null)
        {
            // The row prefab is loaded on first use and kept for later calls.
            tTowerMaterialInfoList = Resmanager.Load("UI/ListItem/TowerMaterialInfoList") as GameObject;
        }

        for (int i = 0; i < _rewardList.Count; i++)
        {
            //VO에 등록될 아이템 정보
            ServerCommon.DataTables.Item item = TableManagerCS.instance.ItemTable.Find(_rewardList[i].materialidx);

            // Rewards whose material is missing from the item table get no row.
            if (item == null)
                continue;

            Transform materialInfoTrans = NGUITools.AddChild(MaterialGrid.gameObject, tTowerMaterialInfoList).transform;
            // The row is named by the reward's orderid.
            materialInfoTrans.name = _rewardList[i].orderid.ToString();

            materialInfoTrans.FindChild("name").GetComponent<UILabel>().text = item.itmnames;
            materialInfoTrans.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Get("towerReady", _rewardList[i].explain_csv);
            materialInfoTrans.FindChild("icon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, item.g_index);
            // The count label is forced visible, since every row shows a count, including 0.
            materialInfoTrans.FindChild("icon/value").gameObject.SetActive(true);

            int itemCnt = 0;
            //조각
            {
                // A material with a matching tower piece definition is a hero piece, counted from
                // the tower-rush piece list. Any other item is counted from the lobby hero
                // material list.
                ServerCommon.DataTables.TowerRushTable.PieceInfo pieceInfo = TableManagerCS.instance.TowerRushTable.towerheropiecelist.Find(row => (row.itemidx == item.uidx));
                if (pieceInfo != null)
                {
                    ServerCommon.ItemArticle itemArticle = _uiController.EnterTowerRushWorldV2Result.piecelist.Find(row => row.idx == item.uidx);
                    if (itemArticle != null)
                        itemCnt = itemArticle.cnt;
                }//아이템
                else
                {
                    ServerCommon.ItemArticle itemArt = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx == item.uidx);
                    if (itemArt != null)
                        itemCnt = itemArt.cnt;
                }
            }

            // The count is wrapped in a bold tag, e.g. 4 becomes "[b]4".
            materialInfoTrans.FindChild("icon/value").GetComponent<UILabel>().text = string.Format("[b]{0}", itemCnt);
        }
    }

    //----------------------------------------------------------------------------------------------------
    #region public 버튼 처리
    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }
    #endregion
}
