using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;

/// <summary>
/// The post box screen (UIState.PostBox): a row per message of UIController.PostBoxMessage, each
/// row taking its own reward (PostBoxListItem), a button taking them all, and the coupons: an
/// optional coupon's row opens the pick popup of its choices, a rename coupon's the nickname popup,
/// and the post box takes the coupon with what was picked. A taken message leaves the list; the
/// replies' finance reaches the top bar through NetworkReceive.
/// </summary>
public class PostBoxUI : MonoBehaviour
{
	/// <summary>
	/// The tabs (ePostBoxState), each with a "new" mark.
	/// </summary>
	public GameObject[] Tabs;
	public UIGrid Grid;
	public GameObject PostItem;

	private UIController _uiController;

	TakeAllItemFromMessageBoxResultParameter TakeAllResult;
	bool bTakeAllResult;

	MessageBox_TakeOptionalCouponResultParameter PickingResult;
	bool bPickingResult;

	MessageBox_TakeRenameCouponResultParameter PickingRenameResult;
	bool bPickingRenameResult;

	DataTable_GetOptionalCouponDetailInfoResultParameter CouponDetail;
	bool bCouponDetail;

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

		if (bPickingRenameResult)
		{
			bPickingRenameResult = false;
			if (NetworkCS.CheckNetworkError())
			{
				RemovePost(PickingRenameResult.manidx);
				ManagerCS.instance.UserData.nickname = PickingRenameResult.newnickname;
				NetworkCS.UserNickName = PickingRenameResult.newnickname;
			}
		}

		// The coupon's choices: equipment opens the equipment pick, anything else the hero pick.
		if (bCouponDetail)
		{
			bCouponDetail = false;
			if (NetworkCS.CheckNetworkError())
			{
				if (CouponDetail.contList.Exists(row => row.type == RewardType.Equip))
					PopupManager.instance.MakePickingEquipItemPopup(_uiController.PrevPostBoxManidx, CouponDetail.contList);
				else
					PopupManager.instance.MakePickingHeroPopup(_uiController.PrevPostBoxManidx, CouponDetail.contList);
			}
		}
	}

	/// <summary>
	/// A coupon mail opens its popup (the message is kept in PrevPostBoxManidx while it is open):
	/// an optional coupon asks the server for its choices, a rename coupon asks for the new
	/// nickname. False for any other mail, which its row takes at once.
	/// </summary>
	public bool OpenCouponPopup(long _manidx)
	{
		MessageBoxItem item = _uiController.PostBoxMessage.list.Find(row => row.manidx == _manidx);
		switch ((RewardType)item.rewardtype)
		{
			case RewardType.OptionalCoupon:
			case RewardType.OptionalCouponGroup:
				_uiController.PrevPostBoxManidx = _manidx;
				NetworkCS.instance.Connect(PacketType.DataTable_GetOptionalCouponDetailInfoRequestParameter, new List<object> { item.rewardv1 }, CouponDetailReceive);
				return true;
			case RewardType.RenameCoupon:
				_uiController.PrevPostBoxManidx = _manidx;
				PopupManager.instance.MakeNickChangePopup(_manidx, null);
				return true;
		}
		return false;
	}

	void CouponDetailReceive(ref string obj)
	{
		CouponDetail = JsonConvert.DeserializeObject<DataTable_GetOptionalCouponDetailInfoResultParameter>(obj);
		bCouponDetail = true;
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

	/// <summary>
	/// Takes a rename coupon's message with the new nickname (message index, then the nickname).
	/// </summary>
	public void PickingRenameNetwork(List<object> _params)
	{
		NetworkCS.instance.Connect(PacketType.MessageBox_TakeRenameCouponRequestParameter, _params, TakeRenameCouponReceive);
	}

	void TakeRenameCouponReceive(ref string obj)
	{
		PickingRenameResult = JsonConvert.DeserializeObject<MessageBox_TakeRenameCouponResultParameter>(obj);
		bPickingRenameResult = true;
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
