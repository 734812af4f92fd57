/*
 * Fills and manages a popup's equipment and rune detail views, its button handlers and its
 * teardown. UpdateItemData writes equipment tooltip rows from the equip-item table and records
 * each row's option index in ItemToolTipsIdx. UpdateItemText later reads those indices to color
 * the same rows green or red against a comparison target. Rune popups go through SetRuneItemPopup,
 * which builds an icon, fills the labels through UpdateRuneItemInfo, wires the button callbacks
 * and then registers the popup in PopupManager.CurrentPops before calling SortCamera. RemovePop
 * undoes that registration, and each opener sets the z depth from the current popup count so newer
 * popups sit in front.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public partial class Popup : MonoBehaviour {
	/// <summary>
	/// When the app pauses with a UniWebView component attached, this hides the view, detaches the
	/// same four handlers that the web-view close delegate in OpenWebViewPopup detaches, and then
	/// removes the popup.
	/// </summary>
	void OnApplicationPause(bool state) {
		var webView = GetComponent<UniWebView>();
		if(webView != null) {
			_webView.Hide();
			_webView.OnReceivedMessage -= OnReceivedMessage;
			_webView.OnLoadComplete -= OnLoadComplete;
			_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
			_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;

			_webView = null;
			Destroy(_webView);

			RemovePop();
			Debug.Log("Popup OnApplicationPause webview destroyed");
		}
	}

	/// <summary>
	/// Btn3Dlg runs before teardown, so the caller's close callback still sees a live popup. For
	/// the two event-product types, the texture on Camera/Anchor/Panel/img is unloaded before the
	/// object is destroyed.
	/// </summary>
	public void PressCloseBtn() {
		if (Btn3Dlg != null) {
			Btn3Dlg();
		}
		if (_PType == PopupType.EVENTCASHPRODUCT || _PType == PopupType.EVENTPACKAGE)
		{
			Transform target = transform.FindChild("Camera/Anchor/Panel/img");
			if (target != null)
			{
				UITexture texture = target.GetComponent<UITexture>();
				if (texture != null)
					Resources.UnloadAsset(texture.mainTexture);
			}
		}
		RemovePop();
	}

	/// <summary>
	/// For web-view popups, Btn1Dlg is the teardown delegate assigned in OpenWebViewPopup.
	/// </summary>
	public void PressEventBtn() {
		if (Btn1Dlg != null) {
			Btn1Dlg();
		}
	}

	/// <summary>
	/// Shares Btn3Dlg with the close button, but unlike PressCloseBtn it leaves the popup open.
	/// </summary>
	public void PressEventBtn2() {
		if (Btn3Dlg != null) {
			Btn3Dlg();
		}
	}

	/// <summary>
	/// Returns early when the popup list is null or when the popup is a CHEAT popup. Otherwise it
	/// drops the entry, destroys the object and re-sorts the cameras of the popups that remain.
	/// </summary>
	public void RemovePop() {
		if (PopupManager.CurrentPops == null) {
			return;
		}
		//cheat popup is never removed here
		if (_PType == PopupType.CHEAT) {
			return;
		}

		// Unity's overloaded equality makes a destroyed component compare equal to null; in that
		// case only the list entry is removed and no camera sort runs.
		if (this == null) {
			PopupManager.CurrentPops.Remove(this);
			return;
		}

		PopupManager.CurrentPops.Remove(this);

		if (gameObject != null) {
			Destroy(gameObject);
		}

		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Makes sure the entry is removed from the UIToggledObjects activate list at most once per
	/// popup instance, however many times UpdateItemData runs.
	/// </summary>
	private bool awOptToggleTrimmed;

	/// <summary>
	/// Rows 0 to 3 take the non-prime option lines and row 4 takes the prime option. Every line
	/// must contain the '■' separator, and there can be no more than four non-prime lines, because
	/// the label arrays have five slots.
	/// </summary>
	public void UpdateItemData(int idx)
	{

		List<string> itemTooltips  = TableManagerCS.instance.EquipItemTable.FindAbility(idx).GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
		List<int> itemTooltipsIdx = TableManagerCS.instance.EquipItemTable.FindAbility(idx).GetTooltipLinesExceptPrimeOptIdx(TableManagerCS.instance.EquipItemTable);
		ItemToolTipsIdx = new int[5];

		// Each line splits into a label and a value; for example "A■B" puts "A" in ItemToolTips[i]
		// and "B" in ItemToolTipsValue[i].
		for (int i = 0; i < itemTooltips.Count; i++)
		{
			string[] temptip = itemTooltips[i].Split('■');
			ItemToolTips[i].gameObject.SetActive(true);
			ItemToolTips[i].text = temptip[0];
			ItemToolTipsValue[i].gameObject.SetActive(true);
			ItemToolTipsValue[i].text = temptip[1];
			ItemToolTipsIdx[i] = itemTooltipsIdx[i];
		}

		string PrimeOptTp = TableManagerCS.instance.EquipItemTable.FindAbility(idx).GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
		string[] PrimeoptValue = PrimeOptTp.Split('■');

		ItemToolTips[4].gameObject.SetActive(true);
		ItemToolTips[4].text = PrimeoptValue[0];
		ItemToolTipsValue[4].gameObject.SetActive(true);
		ItemToolTipsValue[4].text = PrimeoptValue[1];
		// Row 4's index comes from the optiontooltip row whose names equals primeOptName. If no
		// row matches, Find returns null and reading optidx throws.
		ItemToolTipsIdx[4] = TableManagerCS.instance.EquipItemTable.optiontooltip.Find(row => row.names == TableManagerCS.instance.EquipItemTable.FindAbility(idx).primeOptName).optidx;

		// The index is equiptype cast to int: 0 gives an empty string, 1 to 3 give localized
		// popupCS texts 32 to 34, and 4 gives "Error". Any other value throws
		// IndexOutOfRangeException.
		string[] eq = new string[5] { string.Empty, SSLocalization.Format("popupCS" , 32), SSLocalization.Format("popupCS", 33), SSLocalization.Format("popupCS", 34), "Error"};
        Itemtype.text = eq[(int)TableManagerCS.instance.EquipItemTable.FindAbility(idx).equiptype];
		LockToggleBtn.startsActive = EquipItemInfo.tlock.Equals((short)1);
        
        int grade = TableManagerCS.instance.EquipItemTable.FindAbility(idx).grade;
        List<int> setitemidx = null;
        SetItemEffect seteffect = null;

        // Find fills setitemidx and seteffect by ref. The null checks below branch on whether it
        // assigned them.
        TableManagerCS.instance.SetItemTable.Find(idx, ref setitemidx, ref seteffect, TableManagerCS.instance.EquipItemTable);

        // Only grade 7 items use the awakening slots SetItemPos[3] to [5]. An awOptidx of 0 hides
        // slots 4 and 5. Slot 3 is hidden when there is no set or no awakening option.
        if (grade == 7)
        {
            int optionidx = TableManagerCS.instance.EquipItemTable.FindAbility(idx).awOptidx;

            if ((setitemidx == null) || optionidx == 0)
                SetItemPos[3].SetActive(false);
            
            if (optionidx == 0)
            {
                SetItemPos[4].SetActive(false);
                SetItemPos[5].SetActive(false);
            }
            else
            {
                SetItemPos[4].transform.FindChild("name").GetComponent<UILabel>().text = TableManagerCS.instance.AwakeningEquipOptionTable.explain.Find(row => row.awOptidx == optionidx).name;
                SetItemPos[4].transform.FindChild("detail").GetComponent<UILabel>().text = TableManagerCS.instance.AwakeningEquipOptionTable.GetExplains(optionidx);

                // With no set, slot 5 shows the discount tooltip on ItemBtnGroup1 when effectgroup
                // is positive. With a set, slot 5 is hidden and the discount goes on ItemBtnGroup2
                // instead.
                if (setitemidx == null)
                {
                    //각성옵션 재조정 이벤트 할인 출력
                    if (ItemAbility != null && ItemAbility.effectgroup > 0)
                    { 
                        SetItemPos[5].SetActive(true);
                        ManagerCS.instance.SetDiscountEventTooltip(ItemBtnGroup1, true);
                    }
                }
                else
                {
                    SetItemPos[5].SetActive(false);

                    if (ItemAbility != null)
                    {
                        if (ItemAbility.effectgroup > 0)
                            ManagerCS.instance.SetDiscountEventTooltip(ItemBtnGroup2, true);
                        else
                        {
                            // With no discount event, the change button is hidden and the last
                            // entry of the toggle's activate list is dropped once per popup.
                            SetItemPos[3].transform.FindChild("unique_option_change_button").gameObject.SetActive(false);
                            var activate = SetItemPos[3].GetComponent<UIToggledObjects>().activate;

                            // The awOptToggleTrimmed flag keeps a second UpdateItemData call on
                            // the same popup from removing another entry from the shared activate
                            // list.
                            if (activate != null && activate.Count > 0 && !awOptToggleTrimmed)
                            {
                                activate.Remove(activate[activate.Count - 1]);
                                awOptToggleTrimmed = true;
                            }
                        }
                    }
                }
            }
        }

        // Set icons are built only while SetItemPos[0] has no children, so repeated calls do not
        // stack icons. setitemidx must hold at least three entries for indices 0 to 2.
        if (setitemidx != null && SetItemPos[0].transform.childCount <= 0)
        {
			SetInfo.SetActive(true);

			for (int i = 0; i < 3; i++)
			{
				GameObject temp = NGUITools.AddChild(SetItemPos[i], ManagerCS.instance.IconC);
				temp.GetComponent<IconManage>().SetEquipIcon(setitemidx[i]);
			}
			if (grade == 7)
			{
				// For grade 7 items, NeedGrade shows the set name from the setinfo row whose uidx
				// matches this item's set index.
				int setidx = TableManagerCS.instance.SetItemTable.SetItemIdx(idx);
				NeedGrade.text = TableManagerCS.instance.SetItemTable.setinfo.Find(row => row.uidx == setidx).setname;
			}
			if (seteffect != null)
			{
				// Set bonus lines split on '■' just like the item lines, into SetItemToolTips and
				// SetItemToolTipsValue.
				List<string> settooltips = seteffect.GetTooltipLines(TableManagerCS.instance.EquipItemTable);
				string[] temptip = null;
				for (int i = 0; i < settooltips.Count; i++)
				{
					temptip = settooltips[i].Split('■');
					SetItemToolTips[i].gameObject.SetActive(true);
					SetItemToolTipsValue[i].gameObject.SetActive(true);
					SetItemToolTips[i].text = temptip[0];
					SetItemToolTipsValue[i].text = temptip[1];
				}
			}
        }
	}

	/// <summary>
	/// A null target means no comparison: an empty ability that carries only primeOptName is used
	/// and the arrow is hidden. ITEM popups then strip the color tags from all five rows and
	/// return. In every other case, MakeCompareEx diffs ItemAbility against the target using the
	/// selected hero's base abilities.
	/// </summary>
	public void UpdateItemText(EquipItemAbility comparetarget = null)
	{
		// These are NGUI color tags and "[-]" closes them. Removing all three restores plain text
		// before any new coloring.
		string betterStr = "[27FF2A]";
		string worseStr = "[FF3434]";

		if (comparetarget == null)
		{
			
			comparetarget = new EquipItemAbility();
			comparetarget.primeOptName = ItemAbility.primeOptName;
			ItemTopTipsArrow[0].gameObject.SetActive(false);

			if (_PType == PopupType.ITEM)
			{
				for (int i = 0; i < 5; i++)
				{
					
					ItemToolTips[i].text = ItemToolTips[i].text.Replace(betterStr, string.Empty).Replace(worseStr, string.Empty).Replace("[-]", string.Empty);
					ItemToolTipsValue[i].text = ItemToolTipsValue[i].text.Replace(betterStr, string.Empty).Replace(worseStr, string.Empty).Replace("[-]", string.Empty);
				}
				return;
			}
		}

		EquipItemAbility targetdiff = new EquipItemAbility();
		EquipItemAbility insrcdiff = new EquipItemAbility();
		CombatUnitAbilities heroAbility = new CombatUnitAbilities();
		UIController uiController = ManagerCS.instance.GetUIController();
		// The selected hero comes from the EquipEXUI component on the current state object, so
		// this path needs that UI to be active.
		HeroCompanion herocom = uiController.GetHeroList.heroes.Find(row => row.manidx == uiController.CurStateObject.GetComponent<EquipEXUI>().SelectedHero);
		TableManagerCS.instance.HeroTable.GetBaseAbility(herocom, heroAbility);
		TableManagerCS.instance.EquipItemTable.MakeCompareEx(ItemAbility, comparetarget, heroAbility, ref targetdiff, ref insrcdiff);

		List<string> tooltips = new List<string>();
		List<int> tooltipsIdx = new List<int>();

		Type eqitemType = typeof(EquipItemAbility);

		// Each optiontooltip name is treated as a field name on EquipItemAbility. Names with no
		// matching field are skipped, and matched fields are unboxed to int, which throws if a
		// field has another type.
		for (int i = 0; i < TableManagerCS.instance.EquipItemTable.optiontooltip.Count; i++)
		{
			System.Reflection.FieldInfo fieldInfo = eqitemType.GetField(TableManagerCS.instance.EquipItemTable.optiontooltip[i].names);

			if (fieldInfo == null)
				continue;

			int diffV = (int)fieldInfo.GetValue(targetdiff);
			if (diffV != 0)
				tooltips.Add(TableManagerCS.instance.EquipItemTable.optiontooltip[i].names);
		}


		// Each option with a non-zero difference is matched against every row through the option
		// index that UpdateItemData stored for that row.
		for (int i = 0; i < tooltips.Count; i++)
		{
			Type eqitemType1 = typeof(EquipItemAbility);
			System.Reflection.FieldInfo fieldInfo1 = eqitemType1.GetField(tooltips[i]);
			int diffV = (int)fieldInfo1.GetValue(targetdiff);


			for (int j = 0; j < ItemToolTips.Length; j++)
			{
				// Rows stored as 601, 602 or 603 also accept tooltip indices 3, 5 or 6
				// respectively. A TipIdx of 0 never matches.
				int TipIdx = TableManagerCS.instance.EquipItemTable.optiontooltip.Find(row2 => row2.names == tooltips[i]).optidx;

				//신화 옵션 특수예외
				if (ItemToolTipsIdx[j] == 601 && TipIdx == 3)
					TipIdx = 601;
				else if (ItemToolTipsIdx[j] == 602 && TipIdx == 5)
					TipIdx = 602;
				else if (ItemToolTipsIdx[j] == 603 && TipIdx == 6)
					TipIdx = 603;

				if (TipIdx == 0)
					continue;
				// If row 2 differs by -15, both of its labels become "[FF3434]" + text + "[-]"; a
				// positive difference uses the green tag, and zero strips the tags. Row 4 also
				// shows the down_a or up_a arrow, or hides it when the difference is zero.
				if (ItemToolTipsIdx[j] == TipIdx)
				{
					ItemToolTips[j].gameObject.SetActive(true);
					ItemToolTipsValue[j].gameObject.SetActive(true);

					//내가 장착중인 아이템보다 수치가 각각 낮은 경우
					if (diffV < 0)
					{
						ItemToolTips[j].text = worseStr + ItemToolTips[j].text + "[-]";
						ItemToolTipsValue[j].text = worseStr + ItemToolTipsValue[j].text + "[-]";

						if (j == 4)
						{
							ItemTopTipsArrow[0].gameObject.SetActive(true);
							ItemTopTipsArrow[0].spriteName = "down_a";
							ItemTopTipsArrow[0].MakePixelPerfect();
						}
					}
					//내가 장착중인 아이템보다 수치가 각각 높은
					else if (diffV > 0)
					{
						ItemToolTips[j].text = betterStr + ItemToolTips[j].text + "[-]";
						ItemToolTipsValue[j].text = betterStr + ItemToolTipsValue[j].text + "[-]";

						if (j == 4)
						{
							ItemTopTipsArrow[0].gameObject.SetActive(true);
							ItemTopTipsArrow[0].spriteName = "up_a";
							ItemTopTipsArrow[0].MakePixelPerfect();
						}
					}
					else
					{
						ItemToolTips[j].text = ItemToolTips[j].text.Replace(betterStr, string.Empty).Replace(worseStr, string.Empty).Replace("[-]", string.Empty);
						ItemToolTipsValue[j].text = ItemToolTipsValue[j].text.Replace(betterStr, string.Empty).Replace(worseStr, string.Empty).Replace("[-]", string.Empty);

						if (j == 4)
						{
							ItemTopTipsArrow[0].gameObject.SetActive(false);
						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Passes a parameter of type "game" to Sns.Show. Neither the failure result nor the error is
	/// acted on.
	/// </summary>
	public void MoreGameBtn() {
		var param = new C2SModule.Parameter();
		param["type"] = "game";

		C2SModule.Error error = null;
		if (!C2SModule.Sns.Show(param, out error)) {
		}
	}

	/// <summary>
	/// KR and every unlisted language open the same community page; only CN opens a different one.
	/// </summary>
	public void GoCafe() {
		if(ApplicationData.ClientLanguage == "KR")
		{
			Application.OpenURL("https://m.cafe.example/game-community");  
		}
		else if(ApplicationData.ClientLanguage == "CN")
		{
			Application.OpenURL("https://tieba.example/f?kw=game-community");
		}
		else
		{
			Application.OpenURL("https://m.cafe.example/game-community");  
		}
	}

	public bool GetOpenItemNavi()
	{
		return bOpenItemNaviUI;
	}

	/// <summary>
	/// Reserves the Hero store tab and then switches the UI to Shop. It does nothing when no object
	/// named UIObject exists.
	/// </summary>
	public void GoShop()
	{
		GameObject uiObject = GameObject.Find("UIObject");
		if (uiObject != null)
		{
			uiObject.GetComponent<UIController>().ReserveMenu = RenewalStoreUI.eStoreTabType.Hero;
			uiObject.GetComponent<UIController>().ChangeUI2(UIState.Shop);
		}
	}

	#region Rune Code..

	/// <summary>
	/// The z depth is the popup count plus one, times -5; with two popups open it is -15.
	/// UIController builds the contents under SmallPop, and small pops are cleared before this
	/// popup is registered.
	/// </summary>
	public void OpenRunePopup(ServerCommon.Runes.RuneArticle rune, int heroidx = 0)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		Transform parent = SmallPop.transform;
		UIController uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		uiController.OpenRunePopupOther(parent, rune, heroidx);

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Btn1Dlg is set to a delegate that hides the web view, detaches its handlers and removes the
	/// popup.
	/// </summary>
	public void OpenWebViewPopup(PopupType _type, string _url)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		_PType = _type;
		SetWebView(_url);

		Btn1Dlg = delegate
		{
			if(_webView != null)
			{
				_webView.Hide();
				_webView.OnReceivedMessage -= OnReceivedMessage;
				_webView.OnLoadComplete -= OnLoadComplete;
				_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
				_webView.InsetsForScreenOreitation -= InsetsForScreenOreitation;

				_webView = null;
				Destroy(_webView);
			}
			RemovePop();
		};



		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

    /// <summary>
    /// Forwards to the full overload with no selected icon.
    /// </summary>
    public void SetRuneItemPopup(PopupType _type, ServerCommon.Runes.RuneArticle rune, int heroidx, delegatePopupMessage selldlg, delegatePopupMessage equipdlg,
		delegatePopupMessage changedlg, delegatePopupMessage fusiondlg, delegatePopupMessage optionchangedlg, delegatePopupMessage closedlg, delegatePopupMessage upgradedlg, bool isOpenSlot = true)
    {
        SetRuneItemPopup(_type, null, rune, heroidx, selldlg, equipdlg, changedlg, fusiondlg, optionchangedlg, closedlg, upgradedlg, isOpenSlot);
    }

    /// <summary>
    /// RUNEPOP shows the full set of owned-rune actions. Any other type shows only an unequip
    /// button and relabels the equip button on every open RUNEPOP popup. Both branches create the
    /// icon before checking rune for null.
    /// </summary>
    public void SetRuneItemPopup(PopupType _type, IconManage selectIcon, ServerCommon.Runes.RuneArticle rune, int heroidx, delegatePopupMessage selldlg, delegatePopupMessage equipdlg,
		delegatePopupMessage changedlg, delegatePopupMessage fusiondlg, delegatePopupMessage optionchangedlg, delegatePopupMessage closedlg, delegatePopupMessage upgradedlg, bool isOpenSlot = true)
	{
		//보유한 룬토글에서 팝업
		if (_type == PopupType.RUNEPOP)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
			_PType = _type;

			GameObject uiObject = GameObject.Find("UIObject");

			GameObject temp = Instantiate(ManagerCS.instance.IconC) as GameObject;

			temp.transform.parent = ItemIconPos.transform;
			temp.transform.localPosition = new Vector3(0, 0, 0);
			temp.transform.localScale = new Vector3(1, 1, 1);

			ItemIcon = temp.GetComponent<IconManage>();
			ItemIcon.SetRuneIconInfo(rune, heroidx, true);

			if (rune == null) {
				Debug.LogWarning("Rune MANIDX reference Null Error");
				return;
			}

            LockToggleBtn.startsActive = rune.primeInfo.tlock.Equals((short)1);
            RuneItemInfo = rune;
			SelectedIcon = selectIcon;

			UpdateRuneItemInfo(rune, heroidx);

			CompareRuneOptions(rune, heroidx);
            
            UIEventTrigger sell = SellObj.transform.FindChild("sell").GetComponent<UIEventTrigger>();
            UIEventTrigger equip = SellObj.transform.FindChild("equip").GetComponent<UIEventTrigger>();
            UIEventTrigger change = SellObj.transform.FindChild("change").GetComponent<UIEventTrigger>();
            UIEventTrigger fusion = SellObj.transform.FindChild("fusion").GetComponent<UIEventTrigger>();

            UIEventTrigger close = SellObj.transform.FindChild("close").GetComponent<UIEventTrigger>();
            var optionChange = SellObj.transform.FindChild("optionchange").GetComponent<UIEventTrigger>();
            var rUpgrade = SellObj.transform.FindChild("upgrade").GetComponent<UIEventTrigger>();

            // Sell, change and fusion are blocked while the rune is locked and show Hero_Equip
            // text 106 instead. Equip and upgrade are not checked, and optionchange runs only when
            // a delegate was supplied.
            EventDelegate.Set(sell.onClick, delegate ()
            {
				if (rune.primeInfo.tlock.Equals((short)1))
				{
					PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106));
				}
				else
				{
					selldlg();
				}
			});

            EventDelegate.Set(equip.onClick, delegate ()
            {
				equipdlg();
			});

            EventDelegate.Set(change.onClick, delegate ()
            {
				if (rune.primeInfo.tlock.Equals((short)1))
				{
					PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106));
				}
				else
				{
					changedlg();
				}
            });

            EventDelegate.Set(fusion.onClick, delegate ()
            {
				if (rune.primeInfo.tlock.Equals((short)1))
				{
					PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106));
				}
				else
				{
					fusiondlg();
				}
            });

            EventDelegate.Set(optionChange.onClick, delegate ()
            {
				if (optionchangedlg != null)
				{
					optionchangedlg();
				}
            });

            EventDelegate.Set(rUpgrade.onClick, delegate ()
            {
                upgradedlg();
            });

            Btn3Dlg = closedlg;
            equip.gameObject.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 40);

			// For a closed slot, the equip button's click handlers are cleared and its "un" child
			// is shown.
			if (!isOpenSlot)
			{
				equip.onClick.Clear();
				equip.transform.FindChild("un").gameObject.SetActive(true);
			}

			PopupManager.CurrentPops.Add(this);
			PopupManager.instance.SortCamera();
		}
		//보유한 룬에서 장착한 룬 이미 장착된거인 경우 애니엔 유니장착
		else
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
			_PType = _type;

			GameObject uiObject = GameObject.Find("UIObject");

			GameObject temp = Instantiate(ManagerCS.instance.IconC) as GameObject;

			temp.transform.parent = ItemIconPos.transform;
			temp.transform.localPosition = new Vector3(0, 0, 0);
			temp.transform.localScale = new Vector3(1, 1, 1);

			ItemIcon = temp.GetComponent<IconManage>();
			ItemIcon.SetRuneIconInfo(rune, heroidx, true);

			if (rune == null)
			{
				Debug.LogWarning("Rune MANIDX reference Null Error");
				return;
			}

            LockToggleBtn.startsActive = rune.primeInfo.tlock.Equals((short)1);
            RuneItemInfo = rune;
			SelectedIcon = selectIcon;

			UpdateRuneItemInfo(rune, heroidx);

			//장착 텍스트를 버튼으로...
			for(int i = 0; i < PopupManager.CurrentPops.Count; ++i) {
				if(PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP) {
					Transform child = PopupManager.CurrentPops[i].transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)")
						.FindChild("equip").FindChild("Label");
					child.GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 67);
				}
			}

			UIEventTrigger unequip = transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)")
				.FindChild("unequip").GetComponent<UIEventTrigger>();
			// Clicks on the unequip button run the equipdlg passed in.
			EventDelegate.Set(unequip.onClick, () => {
				equipdlg();
			});

			Btn3Dlg = closedlg;

			PopupManager.CurrentPops.Add(this);
			PopupManager.instance.SortCamera();
		}
	}

	/// <summary>
	/// RuneExMatch is true when the hero has a limit row for the first group-3 option; when there
	/// is no such option the search uses 0. The labels and arrows are cleared first, and the
	/// empty-label checks below depend on that. The method also stores option names and values in
	/// RuneMainOpt, RuneBaseOptb/v and RuneExOptb/v.
	/// </summary>
	void UpdateRuneItemInfo(ServerCommon.Runes.RuneArticle rune, int heroidx)
    {
		var exopt = rune.optionList.Find(row => row.optgroupno == 3);
		int searchIdx = 0;
		if (exopt != null)
			searchIdx = exopt.optidx;

		var mainInfo = rune.optionList.Find(row => row.optgroupno == 1);
		var mainOpt = TableManagerCS.instance.RuneTable.FindOptRules(mainInfo.optidx);

		var optlimit = TableManagerCS.instance.RuneTable.RuneOptHeroLimits.FindAll(row => row.heroIdx == heroidx);

		// For example, if heroidx 5 has limit rows for options 10 and 11 and the first group-3
		// option is 11, RuneExMatch becomes true.
		if (optlimit.Find(row => row.optIdx == searchIdx) == null)
		{
			RuneExMatch = false;
		}
		else
		{
			RuneExMatch = true;
		}

		var appearInfo = TableManagerCS.instance.RuneTable.FindAppearInfo(rune);
        
		for (int i = 0; i < ItemTopTipsArrow.Length; i++)
		{
			InitArrowAnchorPosition(ItemTopTipsArrow[i], i);
		}
        
		ItemName.text = string.Empty;
		for (int i = 0; i < ItemToolTips.Length; i++)
		{
			ItemToolTips[i].text = string.Empty;
		}
		for (int i = 0; i < SetItemToolTips.Length; i++)
		{
			SetItemToolTips[i].text = string.Empty;
		}
		for (int i = 0; i < ItemTopTipsArrow.Length; i++)
		{
			ItemTopTipsArrow[i].gameObject.SetActive(false);
		}

		ItemName.text = appearInfo.name;
		// ItemToolTips[3] holds the hero-only text and is not written by the option loop.
		ItemToolTips[3].text = appearInfo.heroOnly;

		int optgroup = 0;
		int optNo = 0;

		for (int i = 0; i < rune.optionList.Count; i++)
		{
			var info = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[i].optidx);
			optgroup = rune.optionList[i].optgroupno;
			// explain[0] is the option name and explain[1] is a format string whose {0} receives
			// optv1; "X■+{0}" with optv1 12 gives "X +12".
			string[] explain = info.explains.ToString().Split('■');

			string explain1 = string.Empty;

			optNo = 0;
			if (rune.optionList[i] != null)
			{
				explain1 = string.Format(explain[1], rune.optionList[i].optv1);
				optNo = rune.optionList[i].optv1;
			}

			if (optgroup == 1)
			{
				RuneMainOpt = explain[0];
				RuneMainOptv = optNo;
				ItemToolTips[0].text = explain[0] + " " + explain1;
			}
			else if (optgroup == 2)
			{
				// Group-2 options fill rows 1 and then 2 in order. Group-3 options take the first
				// empty SetItemToolTips slot, and any option after the fourth overwrites slot 3.
				if (string.IsNullOrEmpty(ItemToolTips[1].text))
				{
					RuneBaseOptb[0] = explain[0];
					RuneBaseOptv[0] = optNo;
					ItemToolTips[1].text = explain[0] + " " + explain1;
				}
				else
				{
					RuneBaseOptb[1] = explain[0];
					RuneBaseOptv[1] = optNo;
					ItemToolTips[2].text = explain[0] + " " + explain1;
				}
			}
			else if (optgroup == 3)
			{
				if (string.IsNullOrEmpty(SetItemToolTips[0].text))
				{
					RuneExOptb[0] = explain[0];
					RuneExOptv[0] = optNo;
					SetItemToolTips[0].text = explain[0] + " " + explain1;
				}
				else if (string.IsNullOrEmpty(SetItemToolTips[1].text))
				{
					RuneExOptb[1] = explain[0];
					RuneExOptv[1] = optNo;
					SetItemToolTips[1].text = explain[0] + " " + explain1;
				}
				else if (string.IsNullOrEmpty(SetItemToolTips[2].text))
				{
					RuneExOptb[2] = explain[0];
					RuneExOptv[2] = optNo;
					SetItemToolTips[2].text = explain[0] + " " + explain1;
				}
				else
				{
					RuneExOptb[3] = explain[0];
					RuneExOptv[3] = optNo;
					SetItemToolTips[3].text = explain[0] + " " + explain1;
				}
			}
		}
    }
	#endregion
}
