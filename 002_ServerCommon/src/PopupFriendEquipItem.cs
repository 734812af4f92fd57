/*
 * Fills a read-only equipment popup from an EquipItemContext. It spawns the item icon, then writes
 * the name, type, main option and sub options looked up in the equip item table. It then decides
 * which of three tabbed panels can exist: awakening option, set option and jewel slots.
 * SetFriendEquipItemPopup sets the flags bAwakenEquip, bMagicOption and bSetOption, and the three
 * Select handlers read them to show one panel, hide its own button and show the other buttons only
 * where their flag allows. SetFriendEquipItemPopup therefore has to run before any of those
 * handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.Jewels;
using ServerCommon;

public class PopupFriendEquipItem : MonoBehaviour
{
	public Transform ItemIconPos;
	public UILabel ItemName;
	public UILabel ItemType;
	public UILabel ItemMainOption;
	public UILabel ItemMainOptionValue;
	/// <summary>
	/// Option-tooltip index of the main option line, taken from the optiontooltip row whose names
	/// equals the item's primeOptName.
	/// </summary>
	private int ItemMainOptionIndex;

	public UILabel[] ItemSubOption;
	public UILabel[] ItemSubOptionValue;
	/// <summary>
	/// One entry per sub-option line, in the same order as the sub-option labels; it is reallocated
	/// on each call to SetFriendEquipItemPopup.
	/// </summary>
	private int[] ItemSubOptionIndex;

	public GameObject MagicOptionGrid;
	public UILabel MagicOptionName;
	public UILabel MagicOptionExplain;

	public GameObject SetOptionGrid;
	public Transform[] SetIconPos;
	public UILabel SetOptionName;
	public UILabel[] SetOption;
	public UILabel[] SetOptionValue;

	public GameObject JewelGrid;
	public Transform[] JewelSlot;

	public UIButton MagicOptionBtn;
	public UIButton SetOptionBtn;
	public UIButton JewelBtn;

	/// <summary>
	/// True only for grade 7 items; it gates the jewel panel and its button in every Select
	/// handler.
	/// </summary>
	private bool bAwakenEquip = false;
	private bool bMagicOption = false;
	private bool bSetOption = false;

	public void SetFriendEquipItemPopup(EquipItemContext _equip)
	{
		// The icon prefab is parented under ItemIconPos and reset to zero offset and unit scale,
		// so it sits exactly on that anchor.
		GameObject newiconobj = Instantiate(ManagerCS.instance.IconC) as GameObject;
		newiconobj.transform.parent = ItemIconPos;
		newiconobj.transform.localPosition = Vector3.zero;
		newiconobj.transform.localScale = Vector3.one;
		IconManage iconmng = newiconobj.GetComponent<IconManage>();
		iconmng.SetEquipIcon(_equip, 0.0f);

		EquipItemAbility baseequip = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx);
		ItemName.text = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).names;

		string mainopt = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
		// The index is found by matching the item's primeOptName against the names of the
		// optiontooltip rows.
		int mainoptidx = TableManagerCS.instance.EquipItemTable.optiontooltip.Find(row => row.names == TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).primeOptName).optidx;
		// Each tooltip line holds a name and a value separated by '■'. Element 0 goes to the
		// option label and element 1 to the value label, so a line without the separator would put
		// index 1 out of range.
		string[] mainoptline = mainopt.Split('■');
		ItemMainOption.gameObject.SetActive(true);
		ItemMainOption.text = mainoptline[0];
		ItemMainOptionValue.gameObject.SetActive(true);
		ItemMainOptionValue.text = mainoptline[1];
		ItemMainOptionIndex = mainoptidx;

		// Sub-option texts and their indexes come from two parallel lists that are paired by
		// position. The loop needs ItemSubOption and ItemSubOptionValue to have at least as many
		// labels as there are lines.
		List<string> suboptlines = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
		List<int> suboptidxs = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).GetTooltipLinesExceptPrimeOptIdx(TableManagerCS.instance.EquipItemTable);
		ItemSubOptionIndex = new int[suboptlines.Count];
		for (int count = 0; count < suboptlines.Count; count++)
		{
			string[] suboptline = suboptlines[count].Split('■');
			ItemSubOption[count].gameObject.SetActive(true);
			ItemSubOption[count].text = suboptline[0];
			ItemSubOptionValue[count].gameObject.SetActive(true);
			ItemSubOptionValue[count].text = suboptline[1];
			ItemSubOptionIndex[count] = suboptidxs[count];
		}

		// Indexed directly by the numeric equiptype. 0 shows nothing, 1 to 3 use popupCS strings
		// 32 to 34, and 4 shows "Error"; any category above 4 would be out of range.
		string[] typestr = new string[5];
		typestr[0] = string.Empty;
		typestr[1] = SSLocalization.Format("popupCS", 32);
		typestr[2] = SSLocalization.Format("popupCS", 33);
		typestr[3] = SSLocalization.Format("popupCS", 34);
		typestr[4] = "Error";
		ItemType.text = typestr[(int)TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).equiptype];

		bAwakenEquip = (7 == TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).grade);

		List<int> _iconIndexes = null;
		SetItemEffect _setEffect = null;
		// Both out values are filled here, and bSetOption below depends only on whether
		// _iconIndexes comes back non-null.
		TableManagerCS.instance.SetItemTable.Find(_equip.idx, out _iconIndexes, out _setEffect, TableManagerCS.instance.EquipItemTable);

		if (bAwakenEquip)
		{
			// 각성 전용 장비
			int optionidx = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).awOptidx;
			// An awOptidx of 0 means the item has no awakening option, so the magic option panel
			// stays unavailable.
			bMagicOption = (0 != optionidx);
			if (bMagicOption)
			{
				MagicOptionName.text = TableManagerCS.instance.AwakeningEquipOptionTable.explain.Find(row => row.awOptidx == optionidx).name;
				MagicOptionExplain.text = TableManagerCS.instance.AwakeningEquipOptionTable.GetExplains(optionidx);
			}

			// Visual slot i is matched to the slot record with no == i. A missing record shows
			// lock, a record whose jp is null shows no_slot, and anything else shows the jewel
			// icon. Example: if records exist for no 0 with a jewel and no 1 without one, slot 0
			// shows the icon, slot 1 shows no_slot and slot 2 onward show lock.
			for (int i = 0; i < JewelSlot.Length; i++)
			{
				JewelSlotContext JewelLoadedData = _equip.slots.Find(row => row.no == i);
				if (JewelLoadedData == null)
				{
					//lock
					JewelSlot[i].FindChild("Icon").gameObject.SetActive(false);
					JewelSlot[i].FindChild("no_slot").gameObject.SetActive(false);
					JewelSlot[i].FindChild("lock").gameObject.SetActive(true);
				}
				else if (JewelLoadedData.jp == null)
				{
					//no slot
					JewelSlot[i].FindChild("Icon").gameObject.SetActive(false);
					JewelSlot[i].FindChild("no_slot").gameObject.SetActive(true);
					JewelSlot[i].FindChild("lock").gameObject.SetActive(false);
				}
				else
				{
					//jewel
					JewelSlot[i].FindChild("Icon").gameObject.SetActive(true);
					JewelSlot[i].FindChild("no_slot").gameObject.SetActive(false);
					JewelSlot[i].FindChild("lock").gameObject.SetActive(false);

					IconManage script = JewelSlot[i].FindChild("Icon").GetComponent<IconManage>();
					script.SetJewelIcon(JewelLoadedData.jp, 0.0f);

					string jewelname = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(JewelLoadedData.jp.jidx).name;

					EquipCategory equiptype = TableManagerCS.instance.EquipItemTable.FindAbility(_equip.idx).equiptype;
					// The jewel's option is picked by matching the option type to the item's equip
					// category, so the same jewel describes a different stat on a different item
					// type.
					JewelOptionDesc loadedOption = JewelLoadedData.jp.optlist.Find(row => (int)row.type == (int)equiptype);
					string jeweloption = TableManagerCS.instance.JewelTable.GetOptionExplain(loadedOption.idx, JewelLoadedData.jp.ent_st);

					// The position, jewelname and jeweloption are captured per iteration, so each
					// click opens the small popup 0.3 units above its own slot with that slot's
					// text.
					Vector3 smallPopPos = JewelSlot[i].position + new Vector3(0.0f, 0.3f, 0.0f);
					EventDelegate.Set(JewelSlot[i].FindChild("Icon").GetComponent<UIEventTrigger>().onClick, delegate () {
						PopupManager.instance.MakeSmallPopupJewel(jewelname, jeweloption, this.transform.position, smallPopPos, 5.0f);
					});

				}
			}

			// Tab buttons are wired only for awakening items, because only those can have more
			// than one panel to switch between.
			EventDelegate.Set(MagicOptionBtn.onClick, SelectMagicOptionBtn);
			EventDelegate.Set(SetOptionBtn.onClick, SelectSetOptionBtn);
			EventDelegate.Set(JewelBtn.onClick, SelectJewelBtn);
		}

		bSetOption = (null != _iconIndexes);
		// The set panel is built only while SetIconPos[0] has no children, so a repeated call does
		// not add duplicate set icons; bSetOption stays true either way. Exactly three icons are
		// created, so _iconIndexes needs at least three entries.
		if (bSetOption && 0 >= SetIconPos[0].transform.childCount)
		{
			SetOptionGrid.SetActive(true);
			for (int i = 0; i < 3; i++)
			{
				GameObject obj = NGUITools.AddChild(SetIconPos[i].gameObject, ManagerCS.instance.IconC);
				IconManage icon = obj.GetComponent<IconManage>();
				icon.SetEquipIcon(_iconIndexes[i]);
			}
			int setidx = TableManagerCS.instance.SetItemTable.SetItemIdx(_equip.idx);
			SetItemSetInfo setinfo = TableManagerCS.instance.SetItemTable.setinfo.Find(row => row.uidx == setidx);
			if (null != _iconIndexes)
			{
				SetOptionName.text = setinfo.setname;
			}
			else
			{
				SetOptionName.text = string.Empty;
			}
			if (null != _setEffect)
			{
				List<string> setoptlines = _setEffect.GetTooltipLines(TableManagerCS.instance.EquipItemTable);
				for (int count = 0; count < setoptlines.Count; count++)
				{
					// Uses the same '■' split into label and value as the item options above.
					string[] setoptline = setoptlines[count].Split('■');
					SetOption[count].gameObject.SetActive(true);
					SetOption[count].text = setoptline[0];
					SetOptionValue[count].gameObject.SetActive(true);
					SetOptionValue[count].text = setoptline[1];
				}
			}
		}

		// Picks the starting panel. Awakening items prefer magic option, then set, then jewels.
		// Set-only items open the set panel and drop the jewel UI. Items with neither hide every
		// panel and button.
		if (bAwakenEquip)
		{
			if (bMagicOption)
			{
				SelectMagicOptionBtn();
			}
			else if (bSetOption)
			{
				SelectSetOptionBtn();
			}
			else
			{
				SelectJewelBtn();
			}
		}
		else if (bSetOption)
		{
			SelectSetOptionBtn();
			JewelGrid.SetActive(false);
			JewelBtn.gameObject.SetActive(false);
		}
		else
		{
			MagicOptionGrid.SetActive(false);
			SetOptionGrid.SetActive(false);
			JewelGrid.SetActive(false);
			MagicOptionBtn.gameObject.SetActive(false);
			SetOptionBtn.gameObject.SetActive(false);
			JewelBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the magic option panel. The remaining buttons move to fixed spots at x 35 and x 160 so
	/// they sit side by side.
	/// </summary>
	private void SelectMagicOptionBtn()
	{
		MagicOptionGrid.SetActive(true);
		SetOptionGrid.SetActive(false);
		JewelGrid.SetActive(false);
		MagicOptionBtn.gameObject.SetActive(false);
		SetOptionBtn.gameObject.SetActive(true && bSetOption);
		JewelBtn.gameObject.SetActive(true && bAwakenEquip);
		SetOptionBtn.transform.localPosition = new Vector3(35.0f, -39.0f, 0.0f);
		JewelBtn.transform.localPosition = new Vector3(160.0f, -39.0f, 0.0f);
	}

	/// <summary>
	/// Shows the set panel and places the magic button at x 35 and the jewel button at x 160.
	/// </summary>
	private void SelectSetOptionBtn()
	{
		MagicOptionGrid.SetActive(false);
		SetOptionGrid.SetActive(true);
		JewelGrid.SetActive(false);
		MagicOptionBtn.gameObject.SetActive(true && bMagicOption);
		SetOptionBtn.gameObject.SetActive(false);
		JewelBtn.gameObject.SetActive(true && bAwakenEquip);
		MagicOptionBtn.transform.localPosition = new Vector3(35.0f, -39.0f, 0.0f);
		JewelBtn.transform.localPosition = new Vector3(160.0f, -39.0f, 0.0f);
	}

	private void SelectJewelBtn()
	{
		MagicOptionGrid.SetActive(false);
		SetOptionGrid.SetActive(false);
		JewelGrid.SetActive(true);
		MagicOptionBtn.gameObject.SetActive(true && bMagicOption);
		SetOptionBtn.gameObject.SetActive(true && bSetOption);
		JewelBtn.gameObject.SetActive(false);
		// With the set button present, magic takes x 35 and set takes x 160. Without it, magic
		// moves to x 160 so no gap is left.
		MagicOptionBtn.transform.localPosition = new Vector3(bSetOption ? 35.0f : 160.0f, -39.0f, 0.0f);
		SetOptionBtn.transform.localPosition = new Vector3(160.0f, -39.0f, 0.0f);
	}
}
