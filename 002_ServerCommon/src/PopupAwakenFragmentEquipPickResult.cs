/*
 * Shows an awakening equipment item just drawn with fragments and lets the player draw again from
 * the same popup. Init stores the product and the item, and setUI builds the whole view: the item
 * icon, name and option tooltips, the set-item panel, the awakening option text and the fragment
 * cost. It then plays a sound and broadcasts the pick to chat. SelectDrawBtn repeats the same
 * stock check and request as the pick popup. When a repeat draw succeeds, Update swaps in the new
 * item and calls setUI again, so every render has to clear what the previous one left behind.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using UnityEngine;

public class PopupAwakenFragmentEquipPickResult : MonoBehaviour
{
	public UIToggle InfoToggle;
	public Transform MainIconTrans;
	public UILabel MainItemNameLabel;
	public UILabel[] TooltipExplainLabels;
	public UILabel[] TooltipValueLabels;
	public Transform[] SetIconTrans;
	public UILabel SetItemNameLabel;
	public UILabel[] SetEffectExplainLabels;
	public UILabel[] SetEffectValueLabels;
	public GameObject MagicInfoObj;
	public UILabel MagicOptNameLabel;
	public UILabel MagicOptExplainLabel;
	public UISprite SpendImg;
	public UILabel SpendValueLabel;
	public GameObject EffectObj;
	private Popup popup;
	private Shop_AwakeningEquip.EquipProductList awakeningEquip;
	private EquipItemContext additem;
	private UIController _uiContoller;
	private UIFinaceController _uiFinanceController;
	private AwakeningEquip_PickResultParameter AwakeningEquip_PickResult;
	private bool bAwakeningEquip_PickResult;
	/// <summary>
	/// The icon prefab is loaded on the first setUI call and reused for the main icon and the set
	/// icons in later renders.
	/// </summary>
	private GameObject tIconC;
	[HideInInspector]
	public bool bBuying;
	private List<object> gPacket = new List<object>();
	/// <summary>
	/// Original layers of every transform under tIconC, stored in GetComponentsInChildren order.
	/// OnDestroy uses them to put back the layers setUI changed.
	/// </summary>
	private List<int> LayerList = new List<int>();

	private void Awake()
	{
		this._uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
		this._uiFinanceController = this._uiContoller._FinaceObject;
	}

	private void Update()
	{
		this.updateAwakeningEquip_Pick();
	}

	public void Init(Popup _popup, Shop_AwakeningEquip.EquipProductList _awakeningEquip, EquipItemContext _item)
	{
		this.popup = _popup;
		this.awakeningEquip = _awakeningEquip;
		this.additem = _item;
		this.setUI();
	}

	private void setUI()
	{
		// Switched off here and back on at the end of setUI, so its components receive OnEnable
		// again on each render.
		this.EffectObj.SetActive(false);
		// The info toggle is forced on each time, so a new result always opens with it selected.
		if (!this.InfoToggle.value)
		{
			this.InfoToggle.value = true;
		}
		if (this.MainIconTrans.childCount > 0)
		{
			// Children are removed from the last index down to the first, which clears every old
			// icon before the new one is added.
			for (int i = this.MainIconTrans.childCount; i > 0; i--)
			{
				NGUITools.Destroy(this.MainIconTrans.GetChild(i - 1).gameObject);
			}
		}
		int[] array = new int[5];
		EquipItemAbility equipItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(this.additem.idx);
		// The layer of every transform is recorded before being overwritten. This happens only on
		// the first load, so LayerList holds exactly one entry per transform.
		if (this.tIconC == null)
		{
			this.tIconC = (Resmanager.Load("UI/Icon/IconC", "prefab") as GameObject);
			Transform[] componentsInChildren = this.tIconC.GetComponentsInChildren<Transform>(true);
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				this.LayerList.Add(componentsInChildren[j].gameObject.layer);
				componentsInChildren[j].gameObject.layer = 8;
			}
		}
		GameObject gameObject = NGUITools.AddChild(this.MainIconTrans.gameObject, this.tIconC);
		gameObject.GetComponent<IconManage>().SetEquipIcon(this.additem, 0f);
		this.MainItemNameLabel.text = equipItemAbility.names;
		List<string> tooltipLinesExceptPrimeOpt = equipItemAbility.GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
		List<int> tooltipLinesExceptPrimeOptIdx = equipItemAbility.GetTooltipLinesExceptPrimeOptIdx(TableManagerCS.instance.EquipItemTable);
		// All tooltip labels are blanked first, so an item with fewer lines than the last one
		// leaves no stale text behind.
		for (int k = 0; k < this.TooltipExplainLabels.Length; k++)
		{
			this.TooltipExplainLabels[k].text = string.Empty;
			this.TooltipValueLabels[k].text = string.Empty;
		}
		// Each line is "label■value", for example "Attack■+120" gives "Attack" and "+120". These
		// lines fill slots from 1 up; slot 0 is kept for the prime option set below. The label
		// arrays need more entries than there are lines.
		for (int l = 0; l < tooltipLinesExceptPrimeOpt.Count; l++)
		{
			string[] array2 = tooltipLinesExceptPrimeOpt[l].Split(new char[]
			{
				'■'
			});
			this.TooltipExplainLabels[l + 1].text = array2[0];
			this.TooltipValueLabels[l + 1].text = array2[1];
			array[l + 1] = tooltipLinesExceptPrimeOptIdx[l];
		}
		string primeOptTooltip = equipItemAbility.GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
		string[] array3 = primeOptTooltip.Split(new char[]
		{
			'■'
		});
		this.TooltipExplainLabels[0].text = array3[0];
		this.TooltipValueLabels[0].text = array3[1];
		// The prime option's index is found by matching its name in the option tooltip table; slot
		// 0 of the array holds it, and the other option indexes sit at the same positions as their
		// labels.
		array[0] = TableManagerCS.instance.EquipItemTable.optiontooltip.Find((ServerCommon.DataTables.OptionDesc row) => row.names == equipItemAbility.primeOptName).optidx;
		List<int> list = null;
		SetItemEffect setItemEffect = null;
		// Find returns the set members and the set effect through the ref arguments; a null list
		// means the item is not part of a set, and the set panel is then hidden.
		TableManagerCS.instance.SetItemTable.Find(this.additem.idx, ref list, ref setItemEffect, TableManagerCS.instance.EquipItemTable);
		if (list != null)
		{
			this.InfoToggle.gameObject.SetActive(true);
			GameObject gameObject2 = null;
			// Exactly three set piece icons are built, so list must hold at least three entries.
			// Old icons under each slot are destroyed first.
			for (int m = 0; m < 3; m++)
			{
				for (int n = this.SetIconTrans[m].childCount - 1; n >= 0; n--)
				{
					NGUITools.Destroy(this.SetIconTrans[m].GetChild(n).gameObject);
				}
				gameObject2 = NGUITools.AddChild(this.SetIconTrans[m].gameObject, this.tIconC);
				gameObject2.GetComponent<IconManage>().SetEquipIcon(list[m], 0f);
			}
			int setidx = TableManagerCS.instance.SetItemTable.SetItemIdx(this.additem.idx);
			// The set's name comes from the setinfo row whose uidx matches the set index of the
			// drawn item.
			this.SetItemNameLabel.text = TableManagerCS.instance.SetItemTable.setinfo.Find((ServerCommon.DataTables.SetItemSetInfo row) => row.uidx == setidx).setname;
			if (setItemEffect != null)
			{
				List<string> tooltipLines = setItemEffect.GetTooltipLines(TableManagerCS.instance.EquipItemTable);
				// Set effect lines use the same "label■value" split and fill their labels from
				// index 0.
				for (int num = 0; num < tooltipLines.Count; num++)
				{
					string[] array4 = tooltipLines[num].Split(new char[]
					{
						'■'
					});
					this.SetEffectExplainLabels[num].text = array4[0];
					this.SetEffectValueLabels[num].text = array4[1];
				}
			}
		}
		else
		{
			this.InfoToggle.gameObject.SetActive(false);
		}
		// The awakening option section is shown only when the option table has an entry for the
		// item's awOptidx.
		AwakeningEquipOptionTable.ExplainList explainList = TableManagerCS.instance.AwakeningEquipOptionTable.explain.Find((AwakeningEquipOptionTable.ExplainList row) => row.awOptidx == equipItemAbility.awOptidx);
		if (explainList != null)
		{
			this.MagicOptNameLabel.text = explainList.name;
			this.MagicOptExplainLabel.text = TableManagerCS.instance.AwakeningEquipOptionTable.GetExplains(equipItemAbility.awOptidx);
			this.MagicInfoObj.SetActive(true);
		}
		else
		{
			this.MagicInfoObj.SetActive(false);
		}
		string spriteName = string.Empty;
		// Shows which shard a repeat draw costs; an index outside the three shards leaves the
		// sprite name empty.
		switch ((ItemTable.eFragmentIndex)this.awakeningEquip.v1)
		{
		case ItemTable.eFragmentIndex.DimensionShard:
			spriteName = "top_DimensionShard";
			break;
		case ItemTable.eFragmentIndex.TimeShard:
			spriteName = "top_TimeShard";
			break;
		case ItemTable.eFragmentIndex.FissureShard:
			spriteName = "top_FissureShard";
			break;
		}
		this.SpendImg.spriteName = spriteName;
		this.SpendImg.MakePixelPerfect();
		this.SpendValueLabel.text = string.Format("[b]{0}[/b]", this.awakeningEquip.v2);
		this.EffectObj.SetActive(true);
		// The sound and the chat broadcast run on every setUI call, so each successful repeat draw
		// announces its new item.
		SoundPlay.instance.Play(0x7EE, SOUND_TYPE.EFFECT_TYPE, 0f);
		ChattingConnection.instance.BroadCastPickEquip(this.additem.idx);
	}

	/// <summary>
	/// The same stock check and request as the pick popup. Here, though, a successful reply
	/// re-renders this popup in place instead of opening a new one.
	/// </summary>
	public void SelectDrawBtn()
	{
		bool flag = false;
		if (!this._uiFinanceController.IsItemCapacity())
		{
			return;
		}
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
			if (NetworkCS.CheckNetworkError(null))
			{
				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.AwakeningEquip_PickRequestParameter, this.AwakeningEquip_PickResult.limit);
				this._uiContoller.GetEquipItem(this.AwakeningEquip_PickResult.additem);
				this._uiContoller.GetConsumableItem(this.AwakeningEquip_PickResult.ConsumeItemCabinetList);
				this._uiFinanceController.SetFragmentFinance();
				// The new item replaces the old one before setUI runs, so the whole view is
				// rebuilt for it.
				this.additem = this.AwakeningEquip_PickResult.additem;
				this.setUI();
				ManagerCS.instance.RenewalGuideQuestUpdate();
			}
			// Cleared whether or not the reply passed the network check.
			this.bBuying = false;
		}
	}

	private void OnDestroy()
	{
		// Layers are restored by position, which depends on GetComponentsInChildren returning the
		// same transforms in the same order as when LayerList was filled.
		if (this.tIconC != null)
		{
			Transform[] componentsInChildren = this.tIconC.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].gameObject.layer = this.LayerList[i];
			}
		}
	}
}
