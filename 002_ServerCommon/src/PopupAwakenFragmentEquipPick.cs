/*
 * Popup for drawing an awakening equipment piece with fragments. Init stores the product and
 * builds one of two panels, chosen by the product's order_id: the title, equipment icon, required
 * fragment sprite and count, and the daily limit. SelectDrawBtn checks inventory space and
 * fragment stock, then either sends a pick request or offers to open the fragment store. The reply
 * is stored by the callback and applied in Update. After a successful draw, every open popup is
 * closed and the result popup is opened with the drawn item.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using UnityEngine;

public class PopupAwakenFragmentEquipPick : MonoBehaviour
{
	/// <summary>
	/// Middle and High match the product's order_id; subtracting Middle gives the PopupTrans index
	/// (Middle 0, High 1).
	/// </summary>
	public enum ePopupType
	{
		None = 0,
		Middle = 1,
		High = 2,
		Max = 2
	}

	public UILabel TitleLabel;
	public Transform[] PopupTrans;
	public UILabel LimitCountLabel;
	private Popup popup;
	private Shop_AwakeningEquip.EquipProductList awakeningEquip;
	private PopupAwakenFragmentEquipPick.ePopupType type;
	private UIController _uiContoller;
	private UIFinaceController _uiFinanceController;
	private AwakeningEquip_PickResultParameter AwakeningEquip_PickResult;
	private bool bAwakeningEquip_PickResult;
	[HideInInspector]
	public bool bBuying;
	private List<object> gPacket = new List<object>();

	private void Awake()
	{
		this._uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
		this._uiFinanceController = this._uiContoller._FinaceObject;
	}

	private void Update()
	{
		this.updateAwakeningEquip_Pick();
	}

	public void Init(Popup _popup, Shop_AwakeningEquip.EquipProductList _awakeningEquip)
	{
		this.popup = _popup;
		this.awakeningEquip = _awakeningEquip;
		this.setUI();
	}

	private void setUI()
	{
		// Both panels are hidden first, so only the panel for the current order ends up visible.
		for (int i = 0; i < 2; i++)
		{
			this.PopupTrans[i].gameObject.SetActive(false);
		}
		string text = string.Empty;
		// v1 is the fragment item index; an index that is not one of the three shards leaves the
		// sprite name empty.
		switch ((ItemTable.eFragmentIndex)this.awakeningEquip.v1)
		{
		case ItemTable.eFragmentIndex.DimensionShard:
			text = "top_DimensionShard";
			break;
		case ItemTable.eFragmentIndex.TimeShard:
			text = "top_TimeShard";
			break;
		case ItemTable.eFragmentIndex.FissureShard:
			text = "top_FissureShard";
			break;
		}
		string equipSprName = this.getEquipSprName(this.awakeningEquip.order_id, this.awakeningEquip.slot);
		this.type = (PopupAwakenFragmentEquipPick.ePopupType)this.awakeningEquip.order_id;
		switch (this.type)
		{
		case PopupAwakenFragmentEquipPick.ePopupType.Middle:
			this.TitleLabel.text = SSLocalization.Format("specialDungeon", 0xa0);
			break;
		case PopupAwakenFragmentEquipPick.ePopupType.High:
			this.TitleLabel.text = SSLocalization.Format("specialDungeon", 0xa1);
			break;
		}
		// For order_id 2 the type is High, so the icon is set on PopupTrans[1]; the two lookups
		// below use the same panel.
		UISprite component = this.PopupTrans[(int)(this.type - PopupAwakenFragmentEquipPick.ePopupType.Middle)].FindChild("icon/img").GetComponent<UISprite>();
		component.spriteName = equipSprName;
		component.MakePixelPerfect();
		UISprite component2 = this.PopupTrans[(int)(this.type - PopupAwakenFragmentEquipPick.ePopupType.Middle)].FindChild("piece_box/piece").GetComponent<UISprite>();
		component2.spriteName = text;
		component2.MakePixelPerfect();
		UILabel component3 = this.PopupTrans[(int)(this.type - PopupAwakenFragmentEquipPick.ePopupType.Middle)].FindChild("piece_box/text").GetComponent<UILabel>();
		// v2 is the fragment cost of one draw.
		component3.text = string.Format("{0}", this.awakeningEquip.v2);
		ProtocolDailyActiveLimitContext activeLimitInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.AwakeningEquip_PickRequestParameter);
		if (activeLimitInfo != null)
		{
			this.LimitCountLabel.gameObject.SetActive(true);
			this.LimitCountLabel.text = SSLocalization.Format("mainlobby", 0x27e, activeLimitInfo.cur, activeLimitInfo.max);
		}
		else
		{
			this.LimitCountLabel.gameObject.SetActive(false);
		}
		// The panel is turned on only after all its child widgets are filled.
		this.PopupTrans[(int)(this.type - PopupAwakenFragmentEquipPick.ePopupType.Middle)].gameObject.SetActive(true);
	}

	/// <summary>
	/// Maps slot (1 sword, 2 defence, 3 accessory) and order (1 or 2, where 2 adds the "2" suffix)
	/// to a sprite name; for example slot 3 with order 2 gives "Awaken_accessory_i2". Any other
	/// pair returns an empty string.
	/// </summary>
	private string getEquipSprName(int _order, int _slot)
	{
		string result = string.Empty;
		if (_slot == 1)
		{
			if (_order == 1)
			{
				result = "Awaken_sword_i";
			}
			else if (_order == 2)
			{
				result = "Awaken_sword_i2";
			}
		}
		else if (_slot == 2)
		{
			if (_order == 1)
			{
				result = "Awaken_defence_i";
			}
			else if (_order == 2)
			{
				result = "Awaken_defence_i2";
			}
		}
		else if (_slot == 3)
		{
			if (_order == 1)
			{
				result = "Awaken_accessory_i";
			}
			else if (_order == 2)
			{
				result = "Awaken_accessory_i2";
			}
		}
		return result;
	}

	public void SelectDrawBtn()
	{
		bool flag = false;
		// IsItemCapacity is checked first; when it fails, nothing else happens here.
		if (!this._uiFinanceController.IsItemCapacity())
		{
			return;
		}
		// The draw is allowed only when the consumable stack whose idx equals v1 holds at least v2
		// fragments; if that stack is missing, the draw is refused.
		ItemArticle itemArticle = this._uiContoller.GetEnterLobby.ConsumeItemCabinetList.Find((ItemArticle row) => row.idx == this.awakeningEquip.v1);
		if (itemArticle != null && itemArticle.cnt >= this.awakeningEquip.v2)
		{
			flag = true;
		}
		if (flag)
		{
			this.bBuying = true;
			this.gPacket.Clear();
			this.gPacket.Add(this.awakeningEquip.pickidx);
			NetworkCS.instance.Connect(PacketType.AwakeningEquip_PickRequestParameter, this.gPacket, new delegateReceiveMessage(this.receiveAwakeningEquip_Pick), false);
		}
		else
		{
			string text = string.Empty;
			ServerCommon.DataTables.Item item = TableManagerCS.instance.ItemTable.Find(this.awakeningEquip.v1);
			if (item != null)
			{
				text = item.itmnames;
			}
			// Maps the fragment item index to the store's fragment type so the store opens on the
			// right shard; other indexes give None.
			ItemTable.eFragmentType fragmentType = ItemTable.eFragmentType.None;
			switch ((ItemTable.eFragmentIndex)this.awakeningEquip.v1)
			{
			case ItemTable.eFragmentIndex.DimensionShard:
				fragmentType = ItemTable.eFragmentType.DimensionShard;
				break;
			case ItemTable.eFragmentIndex.TimeShard:
				fragmentType = ItemTable.eFragmentType.TimeShard;
				break;
			case ItemTable.eFragmentIndex.FissureShard:
				fragmentType = ItemTable.eFragmentType.FissureShard;
				break;
			}
			// On OK, every popup is removed before the fragment store opens.
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("specialDungeon", 0x94, text), delegate()
			{
				PopupManager.instance.RemoveAllPops();
				PopupManager.instance.MakeAwakenFragmentStorePopup(fragmentType);
			}, null, default(Vector3), 3f, -1);
		}
	}

	public void SelectCloseBtn()
	{
		this.popup.PressCloseBtn();
	}

	private void receiveAwakeningEquip_Pick(ref string p)
	{
		this.AwakeningEquip_PickResult = JsonConvert.DeserializeObject<AwakeningEquip_PickResultParameter>(p);
		this.bAwakeningEquip_PickResult = true;
	}

	private void updateAwakeningEquip_Pick()
	{
		if (this.bAwakeningEquip_PickResult)
		{
			this.bAwakeningEquip_PickResult = false;
			// Limits, the new equipment, the consumables and finance are updated only on a
			// successful reply.
			if (NetworkCS.CheckNetworkError(null))
			{
				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.AwakeningEquip_PickRequestParameter, this.AwakeningEquip_PickResult.limit);
				this._uiContoller.GetEquipItem(this.AwakeningEquip_PickResult.additem);
				this._uiContoller.GetConsumableItem(this.AwakeningEquip_PickResult.ConsumeItemCabinetList);
				this._uiFinanceController.SetFragmentFinance();
				// All popups are closed, this one included, so the result popup replaces the whole
				// stack.
				PopupManager.instance.RemoveAllPops();
				PopupManager.instance.MakeAwakenFragmentEquipPickResultPopup(this.awakeningEquip, this.AwakeningEquip_PickResult.additem);
				ManagerCS.instance.RenewalGuideQuestUpdate();
			}
			// Reset outside the success branch, so a failed reply still ends the buying state.
			this.bBuying = false;
		}
	}
}
