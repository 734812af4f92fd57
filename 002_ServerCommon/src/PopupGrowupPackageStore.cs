/*
 * Shows one growth cash package. If it has not been bought, Init shows the price, the buy button
 * and the reward rows from the package table. If it has been bought, Init hides buying and lists
 * the take-state rewards with the player's current level and a claim callback. CheckGetReward is
 * that callback: it marks one reward as taken, and once all are taken it sets bTakeAll and calls
 * the refresh delegate.
 */
using UnityEngine;
using ServerCommon.DataTables;
using ServerCommon;
using ServerCommon.RenewShop;
using ServerCommon.CashProduct;

public class PopupGrowupPackageStore : MonoBehaviour
{
	/// <summary>
	/// bRecommended defaults to false; this popup always passes false explicitly.
	/// </summary>
	public delegate void refreshDelegate(bool bRecommended = false);

	private GrowthProduct SaleInfo;
	private GrowthCashPackageRewardTakeState TakeInfo;
	private CashProductCategory Category;

	public UILabel PriceText;
	public UIButton BuyBtn;
	public GameObject ListItemGrid;

	GameObject listItem = null;
	private refreshDelegate RefreshDlg = null;


	// Use this for initialization
	void Awake()
	{
		listItem = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_STORE, "UI_Event_Store/GrowupPackageList", "prefab") as GameObject;
	}

	public void Init(GrowthProduct _saleinfo, GrowthCashPackageRewardTakeState _takeinfo, string _productid, CashProductCategory _cate, refreshDelegate _dlg)
	{
		SaleInfo = _saleinfo;
		TakeInfo = _takeinfo;

		RefreshDlg = _dlg;

		if (false == TakeInfo.bBuy)
		{
			// 가격표시
			PriceText.gameObject.SetActive(true);
			BuyBtn.gameObject.SetActive(true);
			// Without a product id, the price label keeps its existing text.
			if (false == string.IsNullOrEmpty(_productid))
				PriceText.text = ManagerCS.instance.GetCashPrice(_productid);

			// 보상표시
			var rewardlist = TableManagerCS.instance.ShopExGrowthPackageTable.GetRewardList(SaleInfo.pidx);
			if (null != rewardlist)
			{
				// Sorts the returned list in place by ascending orderid, so the rows are added in
				// that order.
				rewardlist.Sort(delegate (ShopExGrowthPackageTable.RewardDesc a, ShopExGrowthPackageTable.RewardDesc b)
				{
					return a.orderid.CompareTo(b.orderid);
				});

				for (int i = 0; i < rewardlist.Count; ++i)
				{
					GameObject newObject = NGUITools.AddChild(ListItemGrid, listItem);
					GrowupPackageListItem script = newObject.GetComponent<GrowupPackageListItem>();
					script.SetListItem(SaleInfo, rewardlist[i]);
				}
			}
		}
		else
		{
			// 가격표시
			PriceText.gameObject.SetActive(false);
			BuyBtn.gameObject.SetActive(false);

			// 보상표시
			UIController UICtrl = GameObject.Find("UIObject").GetComponent<UIController>();
			int curLv = UICtrl.GetEnterLobby.curPlayerLevelInfo.curLv;

			// Sorts the shared TakeInfo list itself, so the orderid values the rows pass back to
			// CheckGetReward refer to this same list.
			TakeInfo.tlist.Sort(delegate (GrowthCashPackageRewardTakeDesc a, GrowthCashPackageRewardTakeDesc b)
			{
				return a.orderid.CompareTo(b.orderid);
			});
			for (int i = 0; i < TakeInfo.tlist.Count; ++i)
			{
				GameObject newObject = NGUITools.AddChild(ListItemGrid, listItem);
				GrowupPackageListItem script = newObject.GetComponent<GrowupPackageListItem>();
				script.SetListItem(SaleInfo, TakeInfo.tlist[i], curLv, CheckGetReward, _cate);
			}
		}
	}

	private void CheckGetReward(int _orderid)
	{
		// Marks the claimed reward on TakeInfo, then scans for any reward still untaken and stops
		// at the first one found.
		TakeInfo.tlist.Find(row => row.orderid == _orderid).bTake = true;

		bool bAllTake = true;
		for (int i = 0; i < TakeInfo.tlist.Count; ++i)
		{
			if (!TakeInfo.tlist[i].bTake)
			{
				bAllTake = false;
				break;
			}
		}

		if (bAllTake)
		{
			TakeInfo.bTakeAll = true;

			// The refresh runs only on the claim that completes the whole package.
			if (null != RefreshDlg)
				RefreshDlg(false);
		}
	}
}
