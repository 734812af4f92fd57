/*
 * Fills one reward row from one of three table records: a rank range, a rate range or a join
 * count. Rank and rate rewards share the RankReward panel and the join reward uses the JoinReward
 * panel; each overload switches the other panel off. Only the join overload touches
 * CompleteObject, comparing the player's join count to the requirement.
 */
using UnityEngine;
using ServerCommon.DataTables;

public class RealTimeArenaRewardList : MonoBehaviour
{

	public GameObject RankReward;
	public GameObject JoinReward;
	
	public UILabel RankReward_Condition;
	public UISprite RankReward_RewardIcon;
	public UILabel RankReward_RewardValue;
	
	public UILabel JoinReward_Condition;
	public UISprite JoinReward_RewardIcon;
	public UILabel JoinReward_RewardValue;
	
	public GameObject CompleteObject;
	
	public void SetListItem(GameObject _item, RealTimeArenaTable.RankRewardInfo _info)
	{
		RankReward.SetActive(true);
		JoinReward.SetActive(false);
		
		// Equal bounds show a single rank, e.g. 1–1 as one value; otherwise both bounds go into
		// the range text.
		if (_info.rank_min == _info.rank_max)
		{
			RankReward_Condition.text = SSLocalization.Format("Arena",418, _info.rank_min); 
		}
		else
		{
			RankReward_Condition.text = SSLocalization.Format("Arena",419, _info.rank_min, _info.rank_max); 
		}
		// The int reward type is cast to RewardType to find its icon, and MakePixelPerfect resizes
		// the sprite to its own size.
		RankReward_RewardIcon.spriteName = TableManagerCS.instance.FindIconName((ServerCommon.RewardType)_info.rtype);
		RankReward_RewardIcon.MakePixelPerfect();
		RankReward_RewardValue.text = _info.v1.ToString();
	}
	
	public void SetListItem(GameObject _item, RealTimeArenaTable.RateRewardInfo _info)
	{
		RankReward.SetActive(true);
		JoinReward.SetActive(false);
		
		if (_info.rate_min == _info.rate_max)
		{
			// Rates are stored in tenths: dividing by 10 and formatting "0.0" turns 15 into "1.5"
			// and 100 into "10.0".
			RankReward_Condition.text = SSLocalization.Format("Arena",420, (_info.rate_min/10f).ToString("0.0"));
		}
		else
		{
			RankReward_Condition.text = SSLocalization.Format("Arena",421, (_info.rate_min/10f).ToString("0.0"),
			                                                  (_info.rate_max/10f).ToString("0.0") );
		}
		RankReward_RewardIcon.spriteName = TableManagerCS.instance.FindIconName((ServerCommon.RewardType)_info.rtype);
		RankReward_RewardIcon.MakePixelPerfect();
		RankReward_RewardValue.text = _info.v1.ToString();
	}
	
	public void SetListItem(GameObject _item, RealTimeArenaTable.JoinRewardInfo _info, int _joinCnt)
	{
		RankReward.SetActive(false);
		JoinReward.SetActive(true);

		JoinReward_Condition.text = SSLocalization.Format("Arena",422, _info.joincnt); 
		JoinReward_RewardIcon.spriteName = TableManagerCS.instance.FindIconName((ServerCommon.RewardType)_info.rtype);
		JoinReward_RewardIcon.MakePixelPerfect();
		JoinReward_RewardValue.text = _info.v1.ToString();
		// Marks the reward reached once the player's count meets the requirement, e.g. joincnt 5
		// with _joinCnt 5 shows it and with 4 hides it.
		CompleteObject.SetActive(_info.joincnt <= _joinCnt);
	}
}
