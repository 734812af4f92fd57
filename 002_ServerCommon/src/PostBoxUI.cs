using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;

/// <summary>
/// The post box screen (UIState.PostBox): a row per message of UIController.PostBoxMessage, each
/// row taking its own reward (PostBoxListItem), a button taking them all, and the coupons whose
/// reward a pick popup chose. A taken message leaves the list; the replies' finance reaches the
/// top bar through NetworkReceive.
/// </summary>
public class PostBoxUI : MonoBehaviour
{
	/// <summary>
	/// The tabs (ePostBoxState), each with a "new" mark.
	/// </summary>
	public GameObject[] Tabs;
	public UIGrid Grid;
	public GameObject PostItem;

	/// <summary>
	/// The last rename request handed in (message index, then the new nickname).
	/// </summary>
	public List<object> PickingRenameParams;

	private UIController _uiController;

	TakeAllItemFromMessageBoxResultParameter TakeAllResult;
	bool bTakeAllResult;

	MessageBox_TakeOptionalCouponResultParameter PickingResult;
	bool bPickingResult;

	/// <summary>
	/// Builds the rows: the sender, the title the mail formats make of the message, and the time
	/// left before it expires.
	/// </summary>
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		foreach (MessageBoxItem item in _uiController.PostBoxMessage.list)
		{
			int remainsec = (int)(item.expiredate - ManagerCS.instance.ServerTime).TotalSeconds;
			GameObject row = NGUITools.AddChild(Grid.gameObject, PostItem);
			row.GetComponent<PostBoxListItem>().SetPost(this, item.sender, TableManagerCS.instance.MakeMessageBoxTitle(item), ApplicationData.GetTimeString(remainsec), null, item.manidx);
		}
		Grid.Reposition();
	}

	/// <summary>
	/// Replies only store their result; the rows they took are dropped here.
	/// </summary>
	void Update()
	{
		if (bTakeAllResult)
		{
			bTakeAllResult = false;
			if (NetworkCS.CheckNetworkError())
			{
				foreach (Numeric64 manidx in TakeAllResult.remmanidxlist)
					RemovePost(manidx.value);
			}
		}

		if (bPickingResult)
		{
			bPickingResult = false;
			if (NetworkCS.CheckNetworkError())
				RemovePost(PickingResult.manidx);
		}
	}

	public void SelectTakeAllBtn()
	{
		NetworkCS.instance.Connect(PacketType.TakeAllItemFromMessageBoxRequestParameter, null, TakeAllItemFromMessageBoxReceive);
	}

	void TakeAllItemFromMessageBoxReceive(ref string obj)
	{
		TakeAllResult = JsonConvert.DeserializeObject<TakeAllItemFromMessageBoxResultParameter>(obj);
		bTakeAllResult = true;
	}

	/// <summary>
	/// Takes a coupon's message with the reward picked from it (message index, then the
	/// RewardValueDesc).
	/// </summary>
	public void PickingNetwork(List<object> _params)
	{
		NetworkCS.instance.Connect(PacketType.MessageBox_TakeOptionalCouponRequestParameter, _params, TakeOptionalCouponReceive);
	}

	void TakeOptionalCouponReceive(ref string obj)
	{
		PickingResult = JsonConvert.DeserializeObject<MessageBox_TakeOptionalCouponResultParameter>(obj);
		bPickingResult = true;
	}

	public void PickingRenameNetwork(List<object> _params)
	{
		PickingRenameParams = _params;
	}

	/// <summary>
	/// Drops a taken message: its entry of the lobby's list and its row.
	/// </summary>
	public void RemovePost(long _manidx)
	{
		_uiController.PostBoxMessage.list.RemoveAll(row => row.manidx == _manidx);
		foreach (PostBoxListItem row in Grid.GetComponentsInChildren<PostBoxListItem>())
		{
			if (row._MessageIdx == _manidx)
				NGUITools.Destroy(row.gameObject);
		}
		Grid.Reposition();
	}
}
