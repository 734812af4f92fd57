/*
 * Drives the rune part of the hero equipment screen: equipping, swapping, unequipping, selling and
 * batch-selling runes, expanding the rune cabinet, and opening the rune fusion, change,
 * option-change and upgrade screens. Each server action follows the same two-step pattern. A
 * *NetDlg callback deserializes the JSON reply into a result field and raises a b* flag. The
 * matching *Receive method then clears the flag, checks NetworkCS.CheckNetworkError, and updates
 * the lobby rune list, the hero's runeslots, the icons in EquipGrid[1] and the hero ability
 * display. Slot numbers are 1-based, so runeslots, EquipRuneIcon and EquipRuneMainOpt are indexed
 * with slotno - 1.
 */
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Jewels;
using ServerCommon.Runes;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EquipEXUI : MonoBehaviour
{
	/// <summary>
	/// Applies a rune swap reply. It does the unequip half first, adding a cabinet icon for the
	/// rune that left the slot and zeroing its slot id. It then does the equip half, destroying the
	/// incoming rune's cabinet icon and writing its slot id and slot data.
	/// </summary>
	private void ChangeRuneReceive()
	{
		if (this.bChangeRune)
		{
			this.bChangeRune = false;
			if (NetworkCS.CheckNetworkError(null))
			{
				this.CloseRightRunePop2();
				this.CloseLeftRunePop();
				PopupManager.instance.RemoveAllPops();
				// unEquCabinetmanidx names the rune that left the slot; the rune, slot and prime
				// info looked up here feed the new cabinet icon below.
				RuneArticle rune = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == this.EquipRuneResultData.unEquCabinetmanidx);
				RuneSlotDesc runeSlotDesc = this.HeroData.runeslots.Find((RuneSlotDesc row) => row.equip_rune_manidx == rune.primeInfo.manidx);
				RunePrimeDesc primeInfo = rune.primeInfo;
				GameObject gameObject = NGUITools.AddChild(this.EquipGrid[1].gameObject, ManagerCS.instance.IconItem);
				gameObject.transform.localScale = Vector3.one;
				gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.SelectRuneIcon)));
				IconManage component = gameObject.GetComponent<IconManage>();
				component.SetRuneIconInfo(rune, this.HeroData.idx, true);
				component.SetRuneEquipMe(false);
				component.SetRuneEquip(false);
				RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == this.EquipRuneResultData.unEquCabinetmanidx);

                if (runeArticle == null)
                {
                    Debug.LogError("UnEquiped Rune Data is Not found from 'GetEnterLobby.runes'");
                }
                else
                {
                    runeArticle.primeInfo.equip_runeslot_manidx = 0L;
                }

				// The swapped-out rune is no longer selected on the left side.
				this.LeftRuneArticle = new RuneArticle();
				// Only the first icon whose uidx matches the newly equipped rune is destroyed,
				// because that rune now shows in the hero slot instead of the cabinet grid.
				IconManage[] componentsInChildren = this.EquipGrid[1].GetComponentsInChildren<IconManage>(true);
				int i = 0;
				while (i < componentsInChildren.Length)
				{
					if (componentsInChildren[i].uidx == this.EquipRuneResultData.equiprune.manidx)
					{
						NGUITools.Destroy(componentsInChildren[i].gameObject);
						break;
					}
					i++;
				}
				RuneArticle runeArticle2 = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.primeInfo.manidx == this.EquipRuneResultData.equiprune.manidx);
				if (runeArticle2 == null)
				{
					Debug.LogWarning("EquipRuneReceive :: Not Found Equiped Rune from 'GetEnterLobby.runes'");
				}
				else
				{
					runeArticle2.primeInfo.equip_runeslot_manidx = this.EquipRuneResultData.equiprune.equip_runeslot_manidx;
					// SelectedRuneSlot must still hold the slot the request was sent for; the
					// server's slot description overwrites that runeslots entry in place.
					this.HeroData.runeslots[this.SelectedRuneSlot - 1].CopyFrom(this.EquipRuneResultData.euqipslot);
					this.RefreshEquipRuneIcon(this.HeroData.runeslots[this.SelectedRuneSlot - 1]);
					this.SetHeroAbility();
					this.Sort(this.SelectedTab);
					this.EquipGrid[1].repositionNow = true;
					this.RightRuneArticle = new RuneArticle();
					this.SetSquadListCount();
					ManagerCS.instance.RenewalGuideQuestUpdate();
				}
			}
		}
	}

	/// <summary>
	/// Sends an equip request for RightRuneArticle into the slot whose slotno equals
	/// SelectedRuneSlot. The parameter order is rune manidx, hero manidx, slot manidx.
	/// </summary>
	private void EquipRuneSlotSelect()
	{
		RuneSlotDesc runeSlotDesc = this.HeroData.runeslots.Find((RuneSlotDesc row) => row.slotno == this.SelectedRuneSlot);
		if (runeSlotDesc == null)
		{
			Debug.LogWarning("Selected Runeslot have Not exist to hero.");
			return;
		}
		List<object> list = new List<object>();
		list.Add(this.RightRuneArticle.MANIDX);
		list.Add(this.HeroData.manidx);
		list.Add(runeSlotDesc.manidx);
		NetworkCS.instance.Connect(PacketType.EquipRuneRequestParameter, list, new delegateReceiveMessage(this.EquipRuneNetDlg), false);
	}

	/// <summary>
	/// Same request as EquipRuneSlotSelect, but it first records the given slot as SelectedRuneSlot
	/// so that EquipRuneReceive writes its reply into that slot.
	/// </summary>
	private void EquipRuneSlotAvailable(RuneSlotDesc runeSlot)
	{
		this.SelectedRuneSlot = runeSlot.slotno;
		List<object> list = new List<object>();
		list.Add(this.RightRuneArticle.MANIDX);
		list.Add(this.HeroData.manidx);
		list.Add(runeSlot.manidx);
		NetworkCS.instance.Connect(PacketType.EquipRuneRequestParameter, list, new delegateReceiveMessage(this.EquipRuneNetDlg), false);
	}

	/// <summary>
	/// Runs when the server replies; it only stores the result and raises bEquipRune for
	/// EquipRuneReceive.
	/// </summary>
	private void EquipRuneNetDlg(ref string p)
	{
		this.EquipRuneResultData = JsonConvert.DeserializeObject<EquipRuneResultParameter>(p);
		this.bEquipRune = true;
	}

	/// <summary>
	/// Applies an equip reply. The rune's icon is removed from the cabinet grid, and its slot id
	/// and the hero's slot data are updated. Then the slot icon, hero ability, sort order, grid
	/// layout and counts are refreshed.
	/// </summary>
	private void EquipRuneReceive()
	{
		if (this.bEquipRune)
		{
			this.bEquipRune = false;
			if (NetworkCS.CheckNetworkError(null))
			{
				this.CloseRightRunePop2();
				this.CloseLeftRunePop();
				PopupManager.instance.RemoveAllPops();
				if (!NetworkCS.CheckNetworkError(null))
				{
					return;
				}
				// Only the first icon matching the equipped rune's manidx is destroyed.
				IconManage[] componentsInChildren = this.EquipGrid[1].GetComponentsInChildren<IconManage>(true);
				int i = 0;
				while (i < componentsInChildren.Length)
				{
					if (componentsInChildren[i].uidx == this.EquipRuneResultData.equiprune.manidx)
					{
						NGUITools.Destroy(componentsInChildren[i].gameObject);
						break;
					}
					i++;
				}
				RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.primeInfo.manidx == this.EquipRuneResultData.equiprune.manidx);
				if (runeArticle == null)
				{
					Debug.LogWarning("EquipRuneReceive :: Not Found Equiped Rune from 'GetEnterLobby.runes'");
				}
				else
				{
					runeArticle.primeInfo.equip_runeslot_manidx = this.EquipRuneResultData.equiprune.equip_runeslot_manidx;
					this.HeroData.runeslots[this.SelectedRuneSlot - 1].CopyFrom(this.EquipRuneResultData.euqipslot);
					this.RefreshEquipRuneIcon(this.HeroData.runeslots[this.SelectedRuneSlot - 1]);
					this.SetHeroAbility();
					this.Sort(this.SelectedTab);
					this.EquipGrid[1].repositionNow = true;
					this.RightRuneArticle = new RuneArticle();
					this.SetSquadListCount();
					ManagerCS.instance.RenewalGuideQuestUpdate();
				}
			}
		}
	}

	/// <summary>
	/// Redraws one hero slot icon from the lobby rune list and recomputes that slot's main option
	/// text. A null slot is ignored, and an empty slot clears the text.
	/// </summary>
	private void RefreshEquipRuneIcon(RuneSlotDesc runeSlot)
	{
		if (runeSlot == null)
		{
			return;
		}
		RuneArticle rune = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == runeSlot.equip_rune_manidx);
		this.EquipRuneIcon[runeSlot.slotno - 1].SetRuneIconInfo(rune, this.HeroData.idx, false);
		if (rune != null)
		{
			// Only options with optgroupno 1 give the main option. If several match, the last one
			// wins, because each match overwrites the entry.
			List<RuneOptionDesc> optionList = this.FindRuneArticle(this.HeroData.runeslots[runeSlot.slotno - 1]).optionList;
			string[] array = null;
			for (int i = 0; i < optionList.Count; i++)
			{
				if (optionList[i].optgroupno == 1)
				{
					// The option explanation is split on the '■' character and only the part
					// before the first one is kept as the short main option label.
					array = TableManagerCS.instance.RuneTable.FindOptRules(optionList[i].optidx).explains.ToString().Split(new char[]

					{
						'■'
					});
					this.EquipRuneMainOpt[runeSlot.slotno - 1] = array[0];
				}
			}
		}
		else
		{
			this.EquipRuneMainOpt[runeSlot.slotno - 1] = string.Empty;
		}
	}

	/// <summary>
	/// Sends an unequip request unless CheckRuneCount refuses. The slot id is added only when
	/// LeftRuneArticle is a real rune that is equipped; otherwise the request goes out with an
	/// empty list.
	/// </summary>
	private void UnEquipRuneBtnDlg()
	{
		if (!this.CheckRuneCount())
		{
			return;
		}
		this.SortListHide();
		List<object> list = new List<object>();
		if (this.LeftRuneArticle.MANIDX != 0L && this.LeftRuneArticle.primeInfo.equip_runeslot_manidx != 0L)
		{
			list.Add(this.LeftRuneArticle.primeInfo.equip_runeslot_manidx);
		}
		NetworkCS.instance.Connect(PacketType.UnEquipRuneRequestParameter, list, new delegateReceiveMessage(this.UnEquipRuneNetDlg), false);
	}

	/// <summary>
	/// Stores the unequip reply and raises bUnEquipRune; the log line prints the returned rune id.
	/// </summary>
	private void UnEquipRuneNetDlg(ref string p)
	{
		this.UnEquipRuneResultData = JsonConvert.DeserializeObject<UnEquipRuneResultParameter>(p);
		Debug.Log("UnEquipRuneResultData :: " + this.UnEquipRuneResultData.unequip_runemanidx);
		this.bUnEquipRune = true;
	}

	/// <summary>
	/// Closes the rune popups, applies the unequip through UnEquipRuneReceiveActive, and then
	/// refreshes ability, sort order, grid layout and counts.
	/// </summary>
	private void UnEquipRuneReceive()
	{
		if (this.bUnEquipRune)
		{
			this.bUnEquipRune = false;
			if (NetworkCS.CheckNetworkError(null))
			{
				this.CloseRightRunePop2();
				this.CloseLeftRunePop();
				PopupManager.instance.RemoveAllPops();
				this.UnEquipRuneReceiveActive();
				this.SetHeroAbility();
				this.Sort(this.SelectedTab);
				this.EquipGrid[1].repositionNow = true;
				this.SetSquadListCount();
			}
		}
	}

	/// <summary>
	/// Moves the unequipped rune back into the cabinet. A new icon is added to EquipGrid[1] and the
	/// hero's slot is replaced with an empty one. The matching slot in the hero list copy and the
	/// rune's own slot id are also cleared.
	/// </summary>
	private void UnEquipRuneReceiveActive()
	{
		if (this.UnEquipRuneResultData == null)
		{
			return;
		}
		RuneArticle rune = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == this.UnEquipRuneResultData.unequip_runemanidx);
		// The slot is found by the rune it still holds, so this lookup must run before the slot is
		// reset below.
		RuneSlotDesc runeSlotDesc = this.HeroData.runeslots.Find((RuneSlotDesc row) => row.equip_rune_manidx == rune.primeInfo.manidx);
		RunePrimeDesc primeInfo = rune.primeInfo;
		GameObject gameObject = NGUITools.AddChild(this.EquipGrid[1].gameObject, ManagerCS.instance.IconItem);
		gameObject.transform.localScale = Vector3.one;
		gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.SelectRuneIcon)));
		IconManage component = gameObject.GetComponent<IconManage>();
		if (runeSlotDesc != null)
		{
			// A fresh RuneSlotDesc replaces the old one, keeping only the slot number, the slot
			// manidx returned by the server and the hero id; equip_rune_manidx 0 marks it empty.
			this.HeroData.runeslots[runeSlotDesc.slotno - 1] = new RuneSlotDesc();
			this.HeroData.runeslots[runeSlotDesc.slotno - 1].manidx = this.UnEquipRuneResultData.unequip_slotmanidx;
			this.HeroData.runeslots[runeSlotDesc.slotno - 1].slotno = runeSlotDesc.slotno;
			this.HeroData.runeslots[runeSlotDesc.slotno - 1].heromanidx = this.HeroData.manidx;
			this.HeroData.runeslots[runeSlotDesc.slotno - 1].equip_rune_manidx = 0L;
			this.EquipRuneMainOpt[runeSlotDesc.slotno - 1] = string.Empty;
			this.RefreshEquipRuneIcon(this.HeroData.runeslots[runeSlotDesc.slotno - 1]);
		}
		component.SetRuneIconInfo(rune, this.HeroData.idx, true);
		component.SetRuneEquipMe(false);
		component.SetRuneEquip(false);
		// The hero list keeps its own copy of each hero's rune slots, so it is cleared separately,
		// by the slot manidx from the reply.
		HeroCompanion heroCompanion = this._uiController.GetHeroList.heroes.Find((HeroCompanion row) => row.manidx == this.UnEquipRuneResultData.heromanidx);
		RuneSlotDesc runeSlotDesc2 = heroCompanion.runeslots.Find((RuneSlotDesc row) => row.manidx == this.UnEquipRuneResultData.unequip_slotmanidx);
		runeSlotDesc2.equip_rune_manidx = 0L;
		runeSlotDesc2.category = 0;
		RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == this.UnEquipRuneResultData.unequip_runemanidx);

        if (runeArticle == null)
        {
            Debug.LogError("UnEquiped Rune Data is Not found from 'GetEnterLobby.runes'");
        }
        else
        {
            runeArticle.primeInfo.equip_runeslot_manidx = 0L;
        }

		this.LeftRuneArticle = new RuneArticle();
	}

	/// <summary>
	/// Checks before showing the cabinet expansion popup. If cash is below ExpandRuneCabinetGem, a
	/// popup offers the store. If runeMaxCapacity has already reached MaxRunecabinets, a notice
	/// shows that maximum. Otherwise the expansion confirmation opens, and confirming it calls
	/// ExpandRune.
	/// </summary>
	public void ExpandRuneBtn()
	{
		if (this._uiController._FinaceObject._Finance.cash < GameConstraints.ExpandRuneCabinetGem)
		{
			PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), new delegatePopupMessage(this._uiController._FinaceObject.GoStoreDia), null, default(Vector3), 3f, -1);
		}
		else if (this._uiController.GetEnterLobby.runeMaxCapacity >= GameConstraints.MaxRunecabinets)
		{
			string msg = SSLocalization.Format("heroEquip", 73, new object[]

			{
				GameConstraints.MaxRunecabinets
			});
			PopupManager.instance.MakePopup(PopupType.OK, msg, null, null, default(Vector3), 3f, -1);
		}
		else
		{
			PopupManager.instance.MakeExpandRunePopup(this._uiController.GetEnterLobby.runeMaxCapacity, new delegatePopupMessage(this.ExpandRune));
		}
	}

	private void ExpandRune()
	{
		// The expansion request carries no parameters.
		NetworkCS.instance.Connect(PacketType.ExpandRuneCabinetRequestParameter, null, new delegateReceiveMessage(this.ExpandRuneDlg), false);
	}

	private void ExpandRuneDlg(ref string p)
	{
		this.ExpandRuneCabinetResultData = JsonConvert.DeserializeObject<ExpandRuneCabinetResultParameter>(p);
		this.bExpandRune = true;
	}

	/// <summary>
	/// The server's curMaxCapacity replaces the local capacity instead of adding to it, so a
	/// repeated reply cannot count twice.
	/// </summary>
	private void ExpandRuneReceive()
	{
		if (this.bExpandRune)
		{
			this.bExpandRune = false;
			if (NetworkCS.CheckNetworkError(null))
			{
				this._uiController.GetEnterLobby.runeMaxCapacity = this.ExpandRuneCabinetResultData.curMaxCapacity;
				this.SetSquadListCount();
			}
		}
	}

	/// <summary>
	/// Closes other popups and asks for confirmation to sell RightRuneArticle, showing its name and
	/// table sell price. Confirming calls ChooseRuneSellItem.
	/// </summary>
	private void SellRunePopDlg()
	{
		this.SortListHide();
		this.CloseLeftRunePop();
		this.CloseRightRunePop2();
		PopupManager.instance.RemoveAllPops();
		RuneTable.AppearInfo runeAppear = TableManagerCS.instance.RuneTable.FindAppearInfo(this.RightRuneArticle);
		string text = SSLocalization.Format("heroEquip", 13, new object[]

		{
			runeAppear.name,
			TableManagerCS.instance.RuneTable.FindBasicInfo(this.RightRuneArticle.primeInfo.runeidx).sellprice.ToString()
		});
		PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.ChooseRuneSellItem), null, default(Vector3), 3f, -1);
	}

	/// <summary>
	/// Opens the left-side detail popup for a rune. A null rune is ignored. A rune not in this
	/// hero's slots opens the popup only if it is equipped somewhere, meaning equip_runeslot_manidx
	/// is not 0. For the hero's own rune, any open right-hand RUNEPOP is then checked against it.
	/// </summary>
	public void OpenLeftRunePop(RuneArticle rune)
	{
		if (rune == null)
		{
			return;
		}
		RuneSlotDesc runeSlotDesc = this.FindRuneSlotDesc(rune);
		if (runeSlotDesc == null)
		{
			if (rune.primeInfo.equip_runeslot_manidx != 0L)
			{
				this.LeftBack.SetActive(true);
				IconManage[] componentsInChildren = this.EquipGrid[1].GetComponentsInChildren<IconManage>(true);
				IconManage icon = null;
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					if (componentsInChildren[i].uidx == rune.MANIDX)
					{
						icon = componentsInChildren[i];
						break;
					}
				}
				PopupManager.instance.MakeRunePopup(PopupType.RUNEPOP2, icon, rune, this.HeroData.idx, null, new delegatePopupMessage(this.UnEquipRuneBtnDlg), null, null, null, new delegatePopupMessage(this.CloseLeftRunePop), null, true);
			}
			return;
		}
		// Main option text of this rune, built like RefreshEquipRuneIcon's; it stays empty when no
		// option has optgroupno 1.
		string text = string.Empty;
		for (int j = 0; j < rune.optionList.Count; j++)
		{
			if (rune.optionList[j].optgroupno == 1)
			{
				string[] array = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[j].optidx).explains.ToString().Split(new char[]
				{
					'■'
				});
				text = array[0];
			}
		}
		this.LeftBack.SetActive(true);
		IconManage[] componentsInChildren2 = this.EquipGrid[1].GetComponentsInChildren<IconManage>(true);
		IconManage icon2 = null;
		for (int k = 0; k < componentsInChildren2.Length; k++)
		{
			if (componentsInChildren2[k].uidx == rune.MANIDX)
			{
				icon2 = componentsInChildren2[k];
				break;
			}
		}
		PopupManager.instance.MakeRunePopup(PopupType.RUNEPOP2, icon2, rune, this.HeroData.idx, null, new delegatePopupMessage(this.UnEquipRuneBtnDlg), null, null, null, new delegatePopupMessage(this.CloseLeftRunePop), null, true);
		// Each open RUNEPOP with a different main option is removed, because the two runes cannot
		// be compared. One with the same main option is asked to compare options against this
		// rune.
		if (PopupManager.CurrentPops.Count > 0)
		{
			for (int l = 0; l < PopupManager.CurrentPops.Count; l++)
			{
				if (PopupManager.CurrentPops[l]._PType == PopupType.RUNEPOP)
				{
					if (PopupManager.CurrentPops[l].GetRuneMainOpt() != text)
					{
						PopupManager.CurrentPops[l].RemovePop();
						this.CloseRightRunePop2();
					}
					else
					{
						PopupManager.CurrentPops[l].CompareRuneOptions(rune, this.HeroData.idx);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sends a single-rune sell request with just the rune's manidx.
	/// </summary>
	private void ChooseRuneSellItem()
	{
		List<object> list = new List<object>();
		list.Add(this.RightRuneArticle.MANIDX);
		NetworkCS.instance.Connect(PacketType.SellRuneRequestParameter, list, new delegateReceiveMessage(this.SellRuneNetDlg), false);
	}

	/// <summary>
	/// The same reply type serves single and batch sells, and BatchMode at arrival time decides
	/// which receive flag is raised.
	/// </summary>
	private void SellRuneNetDlg(ref string obj)
	{
		this.SellRuneResultData = JsonConvert.DeserializeObject<SellRuneResultParameter>(obj);
		if (!this.BatchMode)
		{
			this.bRuneSellReceive = true;
		}
		else
		{
			this.bBatchSellReceive = true;
		}
	}

	/// <summary>
	/// For each sold id in donelist, the rune is removed from the lobby list and the first matching
	/// icon in EquipGrid[1] is destroyed. After that the right popup closes and the current tab's
	/// grid is laid out again.
	/// </summary>
	private void RuneSellReceive()
	{
		if (this.bRuneSellReceive)
		{
			this.bRuneSellReceive = false;
			if (NetworkCS.CheckNetworkError(null))
			{
				IconManage[] array = null;
				IconManage iconManage = null;
				for (int i = 0; i < this.SellRuneResultData.donelist.Count; i++)
				{
					RuneArticle item = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == this.SellRuneResultData.donelist[i]);
					this._uiController.GetEnterLobby.runes.Remove(item);
					// The icon array is re-read on each pass, after the previous icon was
					// destroyed.
					array = this.EquipGrid[1].GetComponentsInChildren<IconManage>(true);
					iconManage = null;
					for (int j = 0; j < array.Length; j++)
					{
						if (array[j].uidx == this.SellRuneResultData.donelist[i])
						{
							iconManage = array[j];
							break;
						}
					}
					NGUITools.Destroy(iconManage.gameObject);
				}
				this.CloseRightPop();
				this.SetSquadListCount();
				this.EquipGrid[(int)this.SelectedTab].Reposition();
			}
		}
	}

	/// <summary>
	/// The four Open* methods switch the UI state and record it in RuneChangeState. They then pass
	/// the rune to the RuneChange component of the new state object, so ChangeUI must have built
	/// that object first.
	/// </summary>
	public void SelectOpenRuneFusion(RuneArticle rune)
	{
		this._uiController.ChangeUI(UIState.RuneFusion, null, false);
		this._uiController.RuneChangeState = UIState.RuneFusion;
		this._uiController.CurStateObject.GetComponent<RuneChange>().SetSelectRune(rune);
	}

	public void SelectOpenRuneChange(RuneArticle rune)
	{
		this._uiController.ChangeUI(UIState.RuneChange, null, false);
		this._uiController.RuneChangeState = UIState.RuneChange;
		this._uiController.CurStateObject.GetComponent<RuneChange>().SetSelectRune(rune);
	}

	public void SelectOpenRuneOptionChange(RuneArticle rune)
	{
		this._uiController.ChangeUI(UIState.RuneOptionChange, null, false);
		this._uiController.RuneChangeState = UIState.RuneOptionChange;
		this._uiController.CurStateObject.GetComponent<RuneChange>().SetSelectRune(rune);
	}

	public void SelectOpenRuneUpgrade(RuneArticle rune)
	{
		// When runeidx is at or above MaxRuneGrade, only a message is shown and the upgrade screen
		// is not opened.
		if (GameConstraints.MaxRuneGrade <= rune.primeInfo.runeidx)
		{
			string msg = SSLocalization.Format("heroEquip", 171, new object[0]);
			PopupManager.instance.MakeBasicOKPopup(msg, null);
			return;
		}
		this._uiController.ChangeUI(UIState.RuneUpgrade, null, false);
		this._uiController.RuneChangeState = UIState.RuneUpgrade;
		this._uiController.CurStateObject.GetComponent<RuneChange>().SetSelectRune(rune);
	}

	/// <summary>
	/// Leaves slot-select mode: hides every slot arrow, closes both rune popups and clears the
	/// flag. Sort list and small popups are closed even when not in that mode.
	/// </summary>
	public void RuneSelectModeClear()
	{
		this.SortListHide();
		PopupManager.instance.RemoveSmallPops();
		if (this.bRuneSlotSelectMode)
		{
			for (int i = 0; i < this.bRuneSlotArrow.Length; i++)
			{
				this.SetRuneSlotArrow(i, false);
			}
			this.CloseLeftRunePop();
			this.CloseRightRunePop2();
			this.bRuneSlotSelectMode = false;
		}
	}

	public void RuneSlot1Btn()
	{
		this.SortListHide();
		this.RuneSlotActive(1);
	}

	public void RuneSlot2Btn()
	{
		this.SortListHide();
		this.RuneSlotActive(2);
	}

	public void RuneSlot3Btn()
	{
		this.SortListHide();
		this.RuneSlotActive(3);
	}

	/// <summary>
	/// Handles a tap on slot num (1 to 3). If the hero lacks that slot, a small popup shows num and
	/// MaxHeroNormalEnchant + num. An empty slot whose arrow is shown receives RightRuneArticle. An
	/// occupied slot in select mode starts a swap; otherwise its detail popup opens.
	/// </summary>
	private void RuneSlotActive(int num)
	{
		if (this.HeroData.runeslots.Count < num)
		{
			string msg = string.Empty;
			// Heroes of grade 6 or more get a different message text, but the same numbers.
			if (TableManagerCS.instance.HeroTable.GetGrade(this.HeroData.idx) >= 6)
			{
				msg = SSLocalization.Format("heroEquip", 86, new object[]

				{
					num,
					GameConstraints.MaxHeroNormalEnchant + num
				});
			}
			else
			{
				msg = SSLocalization.Format("heroEquip", 85, new object[]

				{
					num,
					GameConstraints.MaxHeroNormalEnchant + num
				});
			}
			float horizontalOffset = 0f;
			// The popup is shifted 0.5 to the right for slots 1 and 3 and not for slot 2, then
			// placed 0.07 below the tapped object.
			if (num != 2)
			{
				horizontalOffset = 0f + 0.5f;
			}
			PopupManager.instance.MakePopup(PopupType.SMALLPOP, msg, null, null, UIEventTrigger.current.transform.position + new Vector3(horizontalOffset, -0.07f, 0f), 1f, -1);
			return;
		}
		this.SelectedRuneSlot = num;
		int num2 = num - 1;
		// equip_rune_manidx 0 means the slot is empty. The equip is only sent when this slot's
		// arrow is on, i.e. select mode offered it.
		if (this.HeroData.runeslots[num2].equip_rune_manidx == 0L)
		{
			if (this.bRuneSlotArrow[num2])
			{
				for (int i = 0; i < this.bRuneSlotArrow.Length; i++)
				{
					this.SetRuneSlotArrow(i, false);
				}
				this.bRuneSlotSelectMode = false;
				this.EquipRuneSlotSelect();
			}
		}
		else
		{
			if (this.bRuneSlotSelectMode)
			{
				for (int j = 0; j < this.bRuneSlotArrow.Length; j++)
				{
					this.SetRuneSlotArrow(j, false);
				}
				this.bRuneSlotSelectMode = false;
				// Swap path: the slot's current rune becomes LeftRuneArticle and the slot is kept
				// in tmpRuneSlot before ChangeRuneDlg runs.
				this.LeftRuneArticle = this.FindRuneArticle(this.HeroData.runeslots[num2]);
				this.tmpRuneSlot = this.HeroData.runeslots[num2];
				this.ChangeRuneDlg();
				this.CloseLeftRunePop();
				this.CloseRightRunePop2();
				return;
			}
			GameObject SelectedRuneIcon = UIEventTrigger.current.gameObject;
			// LeftRuneArticle is taken from the tapped icon's uidx, while the popup is opened for
			// the rune found through the slot.
			this.LeftRuneArticle = this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == SelectedRuneIcon.GetComponent<IconManage>().uidx);
			this.OpenLeftRunePop(this.FindRuneArticle(this.HeroData.runeslots[num2]));
		}
	}

	/// <summary>
	/// Fills all three slot icons and main option labels from slots. Indexes past slots.Count get
	/// the no-rune icon, and a slot with no matching rune gets an empty icon. A null entry leaves
	/// its icon untouched.
	/// </summary>
	private void SetHeroRunes(List<RuneSlotDesc> slots)
	{
		// A new array resets all three labels to null before the loop fills the ones that have
		// runes.
		this.EquipRuneMainOpt = new string[3];
		RuneArticle runeArticle = null;
		List<RuneOptionDesc> list = null;
		string[] array = null;
		for (int i = 0; i < 3; i++)
		{
			if (i < slots.Count)
			{
				if (slots[i] != null)
				{
					runeArticle = this.FindRuneArticle(slots[i]);
					if (runeArticle != null)
					{
						list = runeArticle.optionList;
						for (int j = 0; j < list.Count; j++)
						{
							if (list[j].optgroupno == 1)
							{
								array = TableManagerCS.instance.RuneTable.FindOptRules(list[j].optidx).explains.ToString().Split(new char[]

								{
									'■'
								});
								this.EquipRuneMainOpt[i] = array[0];
							}
						}
						this.EquipRuneIcon[i].SetRuneIconInfo(this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.MANIDX == slots[i].equip_rune_manidx), this.HeroData.idx, false);
					}
					else
					{
						this.EquipRuneIcon[i].SetRuneIconInfo(null, 0, false);
					}
				}
			}
			else
			{
				this.EquipRuneIcon[i].SetNoneRuneIcon();
			}
		}
	}

	/// <summary>
	/// Both finders match on primeInfo.manidx and return null when nothing matches.
	/// </summary>
	private RuneArticle FindRuneArticle(RuneSlotDesc desc)
	{
		return this._uiController.GetEnterLobby.runes.Find((RuneArticle row) => row.primeInfo.manidx == desc.equip_rune_manidx);
	}

	private RuneSlotDesc FindRuneSlotDesc(RuneArticle rune)
	{
		return this.HeroData.runeslots.Find((RuneSlotDesc row) => row.equip_rune_manidx == rune.primeInfo.manidx);
	}

	/// <summary>
	/// The tapped button's name picks the action: "batchsell" toggles batch mode, and "basic" opens
	/// the batch sell confirmation.
	/// </summary>
	public void SelectSellBtn()
	{
		this.SortListHide();
		if (UIButton.current == null)
		{
			return;
		}
		if (UIButton.current.name == "batchsell")
		{
			this.SetBatchMode(false);
		}
		else if (UIButton.current.name == "basic")
		{
			this.BatchSellPop();
		}
	}

	public void SelectBatchCancelBtn()
	{
		this.SetBatchMode(true);
	}

	/// <summary>
	/// With bcancel true, batch mode always ends; otherwise it toggles. Either way the selection is
	/// cleared, every icon's Select mark is hidden, and Deselect marks show only in batch mode. The
	/// sort/cancel and sell buttons are then swapped to match.
	/// </summary>
	private void SetBatchMode(bool bcancel = false)
	{
		this.BatchMode = !bcancel && !this.BatchMode;
		this.SelectedItem.Clear();
		// hideInactive is turned off so GetChildList also returns inactive icons, then turned back
		// on after the loop.
		this.EquipGrid[(int)this.SelectedTab].hideInactive = false;
		List<Transform> childList = this.EquipGrid[(int)this.SelectedTab].GetChildList();
		Transform transform = null;
		for (int i = 0; i < childList.Count; i++)
		{
			transform = childList[i].FindChild("back");
			transform.FindChild("Select").gameObject.SetActive(false);
			childList[i].GetComponent<IconManage>().SetIsSelect(false);
			transform.FindChild("Deselect").gameObject.SetActive(this.BatchMode);
		}
		this.EquipGrid[(int)this.SelectedTab].hideInactive = true;
		this.RightBtnTrans.FindChild("batchsell").gameObject.SetActive(!this.BatchMode);
		this.RightBtnTrans.FindChild("basic").gameObject.SetActive(this.BatchMode);
		this.LeftBtnTrans.FindChild("SortBtn").gameObject.SetActive(!this.BatchMode);
		this.LeftBtnTrans.FindChild("Cancel").gameObject.SetActive(this.BatchMode);
	}

	/// <summary>
	/// Sums sell prices of the selected items from the table for the current tab and asks for
	/// confirmation. For example, two runes priced 100 and 250 give count 2 and total 350. An empty
	/// selection shows a tab-specific notice instead.
	/// </summary>
	private void BatchSellPop()
	{
		int num = 0;
		int num2 = 0;
		if (this.SelectedItem.Count <= 0)
		{
			switch (this.SelectedTab)
			{
			case EquipMenu.EQUIP:
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroEquip", 144), null, null, default(Vector3), 3f, -1);
				break;
			case EquipMenu.RUNE:
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroEquip", 145), null, null, default(Vector3), 3f, -1);
				break;
			case EquipMenu.JEWEL:
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("heroEquip", 193), null, null, default(Vector3), 3f, -1);
				break;
			}
			return;
		}
		for (int i = 0; i < this.SelectedItem.Count; i++)
		{
			switch (this.SelectedTab)
			{
			case EquipMenu.EQUIP:
				num2++;
				num += TableManagerCS.instance.EquipItemTable.FindAbility(this.SelectedItem[i].GetComponent<IconManage>().idx).sellprice;
				break;
			case EquipMenu.RUNE:
				num2++;
				num += TableManagerCS.instance.RuneTable.FindBasicInfo(this.SelectedItem[i].GetComponent<IconManage>().idx).sellprice;
				break;
			case EquipMenu.JEWEL:
				num2++;
				num += TableManagerCS.instance.JewelTable.FindJewelGradeInfo(this.SelectedItem[i].GetComponent<IconManage>().idx).sell_gold;
				break;
			}
		}
		string msg = string.Empty;
		switch (this.SelectedTab)
		{
		case EquipMenu.EQUIP:
			// When CheckEquipJewel returns true for the selection, a different message text is
			// used, with the same count and total.
			if (this.CheckEquipJewel(this.SelectedItem))
			{
				msg = SSLocalization.Format("heroEquip", 215, new object[]

				{
					num2,
					num
				});
			}
			else
			{
				msg = SSLocalization.Format("heroEquip", 79, new object[]

				{
					num2,
					num
				});
			}
			break;
		case EquipMenu.RUNE:
			msg = SSLocalization.Format("heroEquip", 80, new object[]

			{
				num2,
				num
			});
			break;
		case EquipMenu.JEWEL:
			msg = SSLocalization.Format("heroEquip", 194, new object[]

			{
				num2,
				num
			});
			break;
		}
		// Confirming calls BatchSellDlg, which sends the sale.
		PopupManager.instance.MakePopup(PopupType.OKCLR, msg, new delegatePopupMessage(this.BatchSellDlg), null, default(Vector3), 3f, -1);
	}
}
