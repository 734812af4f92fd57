using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

/// <summary>
/// The awakening equip shop (UIState.AwakeningEquipShop), opened on the AwakeningEquip_EnterShop
/// reply (UIController.AwakeningEquip_EnterShopResult): a row per equip product of the reply, each
/// against its Shop_AwakeningEquip row by pickidx, whose buy opens the pick popup on that row (as
/// the store's awakening products do); a row per fragment of the reply, whose buy opens the
/// fragment store on that shard (FragmentShop's row order is the fragment type). Its back button
/// returns to the main lobby.
/// </summary>
public class AwakeningEquipShopUI : MonoBehaviour
{
	public UIGrid EquipGrid;
	public GameObject EquipItem;
	public UIGrid FragmentGrid;
	public GameObject FragmentItem;

	/// <summary>
	/// Rows are named by the product's pickidx (equips) or the shard's item index (fragments).
	/// </summary>
	void Awake()
	{
		AwakeningEquip_EnterShopResultParameter shop = GameObject.Find("UIObject").GetComponent<UIController>().AwakeningEquip_EnterShopResult;

		foreach (AwakeningEquipShopInfo info in shop.equips)
		{
			Shop_AwakeningEquip.EquipProductList product = TableManagerCS.instance.Shop_AwakeningEquip.AwakeningEquipShop.Find(row => row.pickidx == info.pickidx);
			if (product == null)
				continue;
			GameObject item = NGUITools.AddChild(EquipGrid.gameObject, EquipItem);
			item.name = info.pickidx.ToString();
			item.transform.FindChild("explain").GetComponent<UILabel>().text = product.explains;
			item.transform.FindChild("btn/value").GetComponent<UILabel>().text = string.Format("[b]{0}", info.price.v2);
			EventDelegate.Set(item.transform.FindChild("btn").GetComponent<UIButton>().onClick, () =>
			{
				PopupManager.instance.MakeAwakenFragmentEquipPickPopup(product);
			});
		}
		EquipGrid.Reposition();

		foreach (FragmentShopInfo info in shop.fragements)
		{
			int type = TableManagerCS.instance.Shop_AwakeningEquip.FragmentShop.FindIndex(row => row.itemidx == info.itemidx) + 1;
			if (type == 0)
				continue;
			GameObject item = NGUITools.AddChild(FragmentGrid.gameObject, FragmentItem);
			item.name = info.itemidx.ToString();
			item.transform.FindChild("name").GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(info.itemidx).itmnames;
			item.transform.FindChild("btn/value").GetComponent<UILabel>().text = string.Format("[b]{0}", info.price.v1);
			EventDelegate.Set(item.transform.FindChild("btn").GetComponent<UIButton>().onClick, () =>
			{
				PopupManager.instance.MakeAwakenFragmentStorePopup((ItemTable.eFragmentType)type);
			});
		}
		FragmentGrid.Reposition();
	}

	public void SelectEscapeBtn()
	{
		GameObject.Find("UIObject").GetComponent<UIController>().ChangeUI(UIState.MainLobby);
	}
}
