/*
 * Fills a mission reward popup. Init keeps the Popup and adds one list item per reward to the
 * grid, which is then ordered by a numeric key stored in each item's name. SelectCloseBtn closes
 * through the stored Popup, so Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;

public class PopupMissionReward : MonoBehaviour {

    public UIScrollView ScrollView;
    public UIGrid Grid;
	private Popup popup;
    private UIController _uiController;


    private GameObject tMissionRewardList;


	public void Init(Popup _popup, List<RewardValueDesc> _rewardList)
    {
		popup = _popup;
                        
        createRewardList(_rewardList);
    }



    void createRewardList(List<RewardValueDesc> _rewardList)
    {

        if (tMissionRewardList == null)
        {
            // Loaded once per component and reused on later calls.
            tMissionRewardList = Resmanager.Load("UI/ListItem/MissionRewardList", "prefab") as GameObject;
        }

        // SetRewardIcon fills these through ref for each reward; only the explain text is used
        // below.
        string itemName = string.Empty;
        string itemExplainText = string.Empty;      

        GameObject _ListItem = null;
        for (int i = 0; i < _rewardList.Count; i++)
        {
            _ListItem = NGUITools.AddChild(Grid.gameObject, tMissionRewardList);

            //보상
			ManagerCS.instance.SetRewardIcon (_ListItem.transform, ref itemName, ref itemExplainText, _rewardList [i].type, _rewardList [i].v1, _rewardList [i].v2, _rewardList [i].v3);

            // The name is the sort key: the reward type as a number, plus v1 × 0.1 for piece items
            // so that pieces of one type order by v1; for example, a type value of 4 with v1 of 2
            // gives 4.2.
            if (_rewardList[i].type == RewardType.PieceItem)
            {
                _ListItem.name = string.Format("{0}", (float)_rewardList[i].type + (float)_rewardList[i].v1 * 0.1);
            }
            else
            {
                _ListItem.name = string.Format("{0}", (int)_rewardList[i].type);
            }
             
            _ListItem.transform.FindChild("explain").GetComponent<UILabel>().text = itemExplainText;
        }

        // CustomSort parses those names back to floats; Reposition lays out the items, then
        // ResetPosition moves the scroll view back to its start.
        Grid.sorting = UIGrid.Sorting.Custom;
        Grid.onCustomSort = CustomSort;
        Grid.Reposition();

        ScrollView.ResetPosition();
    }

    /// <summary>
    /// Orders ascending by the numeric name; only equal names reach the last line, which then
    /// returns 0.
    /// </summary>
    int CustomSort(Transform a, Transform b)
    {
        float _v1 = (float)float.Parse(a.name);
        float _v2 = (float)float.Parse(b.name);
        
        if (_v1 < _v2) return -1;
        if (_v1 > _v2) return 1;

        // 이부분이 하지 않으면 또 번갈아 소트 되버림. 정상작동하도록 처리
        return -_v1.CompareTo(_v2);
    }

    /// <summary>
    /// Relies on Init having set popup.
    /// </summary>
    public void SelectCloseBtn()
    {
		popup.PressCloseBtn ();
    }
}
