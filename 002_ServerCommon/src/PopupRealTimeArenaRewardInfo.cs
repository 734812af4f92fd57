/*
 * Fills the arena reward popup from the RealTimeArenaTable of TableManagerCS: rank rewards and
 * then rate rewards go into the rank grid, and join rewards go into the join grid, all built from
 * the same list item prefab. Each list is sorted ascending by its index before items are added.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupRealTimeArenaRewardInfo : MonoBehaviour {

    public UIScrollView RankRewardScrollView;
    public UIGrid RankRewardGrid;
    public UIScrollView JoinRewardScrollView;
    public UIGrid JoinRewardGrid;

    public void SetRewardInfo(int _joinCnt)
    {
        GameObject tObj = Resmanager.Load("UI/ListItem/RealTimeArenaRewardList", "prefab") as GameObject;
        GameObject item = null;
        int cnt = 0;

        
        //랭킹 및 승률 보상 정보
        System.Collections.Generic.List<RealTimeArenaTable.RankRewardInfo> rankReward = TableManagerCS.instance.RealTimeArenaTable.rankreward;
        // List.Sort reorders the table's own list in place, so the sorted order stays in the table
        // after this call.
        rankReward.Sort(delegate(RealTimeArenaTable.RankRewardInfo a, RealTimeArenaTable.RankRewardInfo b)
        {
            if (a.rankidx > b.rankidx) return 1;
            else if (a.rankidx < b.rankidx) return -1;
            else return 0;
        });

        for (int i = 0; i < rankReward.Count; i++)
        {
            item = NGUITools.AddChild(RankRewardGrid.gameObject, tObj);
            // Names are zero-padded to two digits, e.g. 7 becomes "07", and the counter keeps
            // running through the rate rewards so their names follow the rank entries.
            item.name = string.Format("{0:D2}", cnt++);
            item.GetComponent<RealTimeArenaRewardList>().SetListItem(item, rankReward[i]);
        }

        System.Collections.Generic.List<RealTimeArenaTable.RateRewardInfo> rateReward = TableManagerCS.instance.RealTimeArenaTable.ratereward;
        rateReward.Sort(delegate(RealTimeArenaTable.RateRewardInfo a, RealTimeArenaTable.RateRewardInfo b)
        {
            if (a.rateidx > b.rateidx) return 1;
            else if (a.rateidx < b.rateidx) return -1;
            else return 0;
        });

        for (int i = 0; i < rateReward.Count; i++)
        {
            item = NGUITools.AddChild(RankRewardGrid.gameObject, tObj);
            item.name = string.Format("{0:D2}", cnt++);
            item.GetComponent<RealTimeArenaRewardList>().SetListItem(item, rateReward[i]);
        }

        RankRewardGrid.Reposition();

        //참여 상자 보상 정보
        cnt = 0;

        System.Collections.Generic.List<RealTimeArenaTable.JoinRewardInfo> joinReward = TableManagerCS.instance.RealTimeArenaTable.joinreward;
        joinReward.Sort(delegate(RealTimeArenaTable.JoinRewardInfo a, RealTimeArenaTable.JoinRewardInfo b)
        {
            if (a.idx > b.idx) return 1;
            else if (a.idx < b.idx) return -1;
            else return 0;
        });

        for (int i = 0; i < joinReward.Count; i++)
        {
            item = NGUITools.AddChild(JoinRewardGrid.gameObject, tObj);
            item.name = string.Format("{0:D2}", cnt++);
            // Join entries also receive the join count passed in.
            item.GetComponent<RealTimeArenaRewardList>().SetListItem(item, joinReward[i], _joinCnt);
        }

        JoinRewardGrid.Reposition();
    }

    public void ChangeTab()
    {
        // UIToggle.current is the toggle that fired; when it turns off, both scroll views go back
        // to their start position.
        if (!UIToggle.current.value)
        {
            RankRewardScrollView.ResetPosition();
            JoinRewardScrollView.ResetPosition();
        }
    }
}
