/*
 * Builds the guild, rune, shop, reward and guild introduction popups that this Popup component can
 * be turned into. Each Set or Make method stacks the popup in front of those already open by
 * setting its z to (open count + 1) * -5. It then sets _PType and assigns or clears the Btn1Dlg,
 * Btn2Dlg and Btn3Dlg handlers, and finishes by calling RemoveSmallPops, adding itself to
 * PopupManager.CurrentPops and calling SortCamera, in that order. Most shop methods hand their
 * arguments to a companion component on the same GameObject through Init. The guild rename and
 * emblem popups share state through ItemIdx, and the rune help popup reuses ItemIdx and
 * RuneMainOptv as inputs for the two option-list methods.
 */
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Runes;
using CashProduct = ServerCommon.CashProduct;

public partial class Popup : MonoBehaviour
{
    #region / ========== 길드 관련 팝업 ========== /
    //길드 이름 변경 팝업
    public void SetGuildNameChangePopup(int pidx, delegateReceiveMessage dlg)
	{
        // With two popups already open the z becomes (2 + 1) * -5 = -15. The count is read before
        // this popup is added to CurrentPops, so the value matches the slot it is about to take.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = PopupType.GuildRename;
		
		// Confirm button. The checks run in order, and the first failure shows an OK popup and
		// returns without sending anything, so only a name that passes all four checks reaches the
		// network request.
		Btn1Dlg = delegate
		{
			// A name equal to the localized Shop entry 262 is rejected with the GuildNameLengthBad
			// message.
			if( ItemName.text == SSLocalization.Format("Shop", 262) )
            {	
				//무명전사는 사용 불가
				PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.GuildNameLengthBad), null);
				return;
			}
			
			// CheckValidText accepts only one or more characters from its allowed ranges, so an
			// empty name or one containing spaces or symbols stops here.
			if( !CheckValidText(ItemName.text) )
            {
                // 사용할 수 없는 문자 사용 불가
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.IrregularGuildName), null);
				return;
			}

            //비안녕어 텍스트에 포함되어 있으면 불가
            if (TableManagerCS.instance.AbuseTextFilterTable.ContainsAbuseTextOfName(ItemName.text))
            {
                PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.IrregularGuildName), null);
                return;
            }

            // ItemIdx holds the emblem index copied in by the emblem popup's confirm button. While
            // it is still 0 the localized Shop entry 284 is shown and nothing is sent.
            if (ItemIdx == 0)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 284), null);
				return;
            }
			
			// Parameters are added in a fixed order: the name, the emblem index, the guild id,
			// then the daily buy limit flag read from the current shop cash product.
			List<object> paramList = new List<object>();
			paramList.Add(ItemName.text);	//입력한 길드 이름
			paramList.Add(ItemIdx);			//선택한 길드 엠블럼
			paramList.Add(pidx);	//길드 id
			paramList.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);
            // The name and emblem are stored on the RenewalStoreUI of the current state object
            // before the request goes out, so they are already in place when dlg handles the
            // reply; that state object must carry a RenewalStoreUI component here.
            GameObject.Find("UIObject").GetComponent<UIController>().CurStateObject.GetComponent<RenewalStoreUI>().tmpNick = ItemName.text;
            GameObject.Find("UIObject").GetComponent<UIController>().CurStateObject.GetComponent<RenewalStoreUI>().tmpEmblem = ItemIdx;
            NetworkCS.instance.Connect(PacketType.Rename_GuildNameRequestParameter, paramList, dlg, false);
		};
		
		//길드 엠블럼 결정해버리면 길드 마크를 누르면 보이도록하고 숨김
		Btn3Dlg = delegate
		{
			// Opens the emblem picker on top of this popup; its confirm button later finds this
			// popup by its GuildRename type and writes the chosen emblem into it.
			PopupManager.instance.MakeGuildEmblemChangePopup();
		};
		
		// RemoveSmallPops runs before this popup is registered, and SortCamera runs only after it
		// is in CurrentPops so the new popup is included in the ordering.
		PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	//길드 엠블렘 변경 팝업
	#region /*            ( (?)POPUP)             */
	public void MakeEmblemPopup()
	{
        // Same depth rule as the other popups: one -5 step further forward for each popup already
        // open.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		
        _PType = PopupType.OK;
		
		// Loads the emblem list item prefab once and instantiates twenty children under
		// ItemIconPos, one for each emblem index from 1 to 20.
		GameObject entrylistRes = (GameObject)Resmanager.Load("UI/ListItem/New_GuildEmblem", "prefab");
		for(int i = 1; i <= 20; i++)
		{
			GameObject emblemList = NGUITools.AddChild(ItemIconPos, entrylistRes);
			// Sprites are looked up as guild_emblem plus the index, so emblem 7 uses
			// guild_emblem7; the rename popup uses the same naming when the choice is copied
			// there.
			emblemList.GetComponent<UISprite>().spriteName = "guild_emblem" + i;
			emblemList.GetComponent<UISprite>().MakePixelPerfect();
			// MakePixelPerfect sets the sprite's native size first, and the half scale is applied
			// on top of it.
			emblemList.transform.localScale = Vector3.one*0.5f;
			if(i == 1)
			{
				// The first emblem starts toggled on, which matches ItemIdx being 1 after the
				// loop.
				emblemList.GetComponent<UIToggle>().value = true;
			}
			
			// Each click goes to GuildMarkDlg, which reads the clicked child's name as its emblem
			// index.
			emblemList.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(GuildMarkDlg));
			// The child is named with its index, for example "12", and GuildMarkDlg parses this
			// name with int.Parse, so the name has to stay numeric.
			emblemList.name = i.ToString();
			// This is set on every pass, so after the loop the selection is emblem 1.
			ItemIdx = 1;
		}
		
		Btn1Dlg = delegate
		{
			// Only the first popup of type GuildRename in CurrentPops receives the selection. If
			// none is open, nothing is written and the button does nothing else.
			for(int i = 0; i < PopupManager.CurrentPops.Count; i++)
			{
				//길드이름 변경 팝업에 선택한 엠블렘 올림
				if(PopupManager.CurrentPops[i]._PType == PopupType.GuildRename)
				{
					if(ItemIdx == 0)
					{
						//선택한 엠블렘이 없으면 잠시 1번 엠블렘 선택
						ItemIdx = 1;
					}
					
					// Hides the un child of the rename popup's icon slot and shows the chosen
					// emblem sprite there. It also copies the index, which is the value that
					// popup's confirm button checks against 0 and then sends.
					PopupManager.CurrentPops[i].ItemIconPos.transform.FindChild("un").gameObject.SetActive(false);
					PopupManager.CurrentPops[i].ItemIconPos.GetComponent<UISprite>().spriteName = "guild_emblem" + ItemIdx;
					PopupManager.CurrentPops[i].ItemIdx = ItemIdx;
					break;
				}
			}
		};

		PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	#endregion
	
	#region / ----- 길드 마크 변경탭에서 선택 ----- /
	void GuildMarkDlg()
	{
		// Clicking the emblem that is already selected turns its toggle off and returns, leaving
		// ItemIdx unchanged.
		if(int.Parse(UIEventTrigger.current.name) == ItemIdx)
		{
			//현재 선택한 엠블렘을 또 선택함
			UIEventTrigger.current.GetComponent<UIToggle>().value = false;
			return;
		}
		//길드 엠블런 새로 선택
		ItemIdx = int.Parse(UIEventTrigger.current.name);
		
		//선택한 엠블렘의 for문 갯수 == 20
		for(int i = ItemIconPos.transform.childCount; i > 0; i--)
		{
			//선택한 엠블렘이 아닌 나머지
			if(ItemIconPos.transform.GetChild(i-1).gameObject != UIEventTrigger.current.gameObject)
			{
				//한번만 선택가능하도록
				ItemIconPos.transform.GetChild(i-1).GetComponent<UIToggle>().value = false;
			}
		}
	}
	#endregion

	//텍스트 확인 유틸
	bool CheckValidText(string lordname)
	{
		// The character class is built from these ranges as written: hangul, eng and num, plus the
		// chi1, chi2, chi3, ilen and nil ranges.
		string hangul = "가-힣";
		string eng = "a-zA-Z";
		string num = "0-9";
		string chi1 = "㐀-䶵";	//CJK 확장영역 A
		string chi2 = "一-龻";	//CJK 통합 한자(CJK Unified Ideographs, 유니코드)
		string chi3 = "豈-頻";	//CJK 호환용 한자(CJK Compatibility Ideographs / 이미 CJK 통합 한자에 존재하는 글자이나 하위호환을 위해 중복 배정해둔 글자들, 유니코드)
		string ilen = "ぁ-ゖ";
		string nil = "ァ-ヿ";
		
		// The pattern is anchored at both ends and needs at least one character, so every
		// character of the string must fall inside the class. For example, Guild01 matches, Guild
		// 01 fails on the space, and an empty string fails outright.
		string pattern = "^(([" + num + eng + ilen + nil + hangul + chi1 + chi2 + chi3 + "])+)$";
		
		// IgnoreCase lets letters match in either case. Regex.Match throws ArgumentNullException
		// on a null input rather than returning false.
		Match m = Regex.Match(lordname, pattern, RegexOptions.IgnoreCase);
		
		return m.Success;
	}

	//통지저장 팝업
	#region /*            ( (?)POPUP)             */

	public void SetPackagePopup( PopupType _type )
	{
        // Depth follows the shared rule of (open count + 1) * -5.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

		// The caller chooses the popup type, and no button handlers are attached by this method.
		_PType = _type;

		Btn1Dlg = null;
		Btn2Dlg = null;

		PopupManager.instance.RemoveSmallPops(); 

        PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	#endregion

	//룬 옵션 정보창
	#region /*            ( (?)POPUP)             */
    public void SetRuneOptionChangeHelpPopup(ServerCommon.Runes.RuneArticle rune)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.OK;

        Btn1Dlg = null;
        Btn2Dlg = null;
        // The rune's grade from its base info is stored in ItemIdx, which both option-list methods
        // read as the grade used to look up min and max values.
        ServerCommon.DataTables.RuneTable.BasicInfo basic = TableManagerCS.instance.RuneTable.FindBasicInfo(rune.primeInfo.runeidx);
        ItemIdx = basic.runeGrade;
        // The appear info's matchHeroIdx goes into RuneMainOptv, the hero index that
        // SelectUseOptionList filters on.
        ServerCommon.DataTables.RuneTable.AppearInfo appear = TableManagerCS.instance.RuneTable.FindAppearInfo(rune);
        RuneMainOptv = appear.matchHeroIdx;
        // Opens on the basic tab. ItemIdx must already hold the grade at this point, because this
        // call reads it.
        SelectBasicOptionList();
        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
	#endregion

	//룬 옵션 선택창
	#region /*            ( (?)POPUP)             */

    public void SetRuneOptionChangeResultPopup(Rune_ChangeOptionResultParameter value)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.OK;

        // Confirm button. It sends a rollback request for the changed rune's MANIDX, and the reply
        // is handled by optionChangeRollbackDlg on the RuneChange component of the current state
        // object.
        Btn1Dlg = delegate()
        {
            UIController UIctrl = GameObject.Find("UIObject").GetComponent<UIController>();

            ServerCommon.Runes.RuneArticle chkRune = UIctrl.GetEnterLobby.runes.Find(row => row.MANIDX == value.changeRune.MANIDX);
            List<object> paramList = new List<object>();
            paramList.Add(value.changeRune.MANIDX);
            NetworkCS.instance.Connect(PacketType.Rune_ChangeOptionRollbackRequestParameter, paramList, UIctrl.CurStateObject.GetComponent<RuneChange>().optionChangeRollbackDlg, false);
        };

        Btn2Dlg = null;

        // Third button. It asks the RuneChange screen on the current state object to show its
        // option change rune popup again.
        Btn3Dlg = delegate()
        {
            UIController UIctrl = GameObject.Find("UIObject").GetComponent<UIController>();
            UIctrl.CurStateObject.GetComponent<RuneChange>().MakeOptionChangeRunePop();
        };

        // Icons and the option comparison are filled before the popup is registered and the camera
        // sorted.
        setRuneChangeResultPopup(value);
        PopupManager.instance.RemoveSmallPops();

        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    void setRuneChangeResultPopup(Rune_ChangeOptionResultParameter value)
    {
        UIController UIctrl = GameObject.Find("UIObject").GetComponent<UIController>();
        // Finds the lobby's copy of the rune by crunemanidx, and both icon slots show this same
        // rune. The changed rune from the result is passed to UpdateRuneItemInfo2 as its second
        // argument.
        ServerCommon.Runes.RuneArticle rune = UIctrl.GetEnterLobby.runes.Find(row => row.MANIDX == value.crunemanidx);
        SetItemPos[0].transform.FindChild("IconC").GetComponent<IconManage>().SetRuneIconInfo(rune, 0, true);
        SetItemPos[1].transform.FindChild("IconC").GetComponent<IconManage>().SetRuneIconInfo(rune, 0, true);
        UpdateRuneItemInfo2(rune, value.changeRune);

        // CompareRuneOptions2 runs only after UpdateRuneItemInfo2 has received both runes.
        CompareRuneOptions2();
    }
    public void SelectBasicOptionList()
    {
            // ItemIconPos serves as the root of the info layout here, and ItemIdx is read as the
            // rune grade.
            GameObject OwnerObj = ItemIconPos;
            int runeRare = ItemIdx;
        // Shows the basic tab as selected and the Exclusive tab as unselected; SelectUseOptionList
        // sets the opposite states.
        OwnerObj.transform.FindChild("right/tab/basic/on").gameObject.SetActive(true);
        OwnerObj.transform.FindChild("right/tab/basic/off").gameObject.SetActive(false);
        OwnerObj.transform.FindChild("right/tab/Exclusive/on").gameObject.SetActive(false);
        OwnerObj.transform.FindChild("right/tab/Exclusive/off").gameObject.SetActive(true);

        string OwnText = string.Empty;

            // Only option rules with heroLimit 0 are taken, and of those the loop lists only
            // optcategory 0.
            List<ServerCommon.DataTables.RuneTable.OptionRules> basiclist = TableManagerCS.instance.RuneTable.RuneOptRules.FindAll(row => row.heroLimit == 0);
            for (int i = 0; i < basiclist.Count; i++)
            {
                if (basiclist[i].optcategory == 0)
                {
                    string addstring = ""; ;
                    ServerCommon.DataTables.RuneRareRulesTable.BasicInfo rules = null;
                    // For addSupportDmg, the placeholder without the percent sign is replaced with
                    // Dictionary entry 51. Every other option replaces the one with the percent
                    // sign using entry 50. Text that does not contain the search string is left as
                    // it is.
                    if (basiclist[i].cua_attr.Equals("addSupportDmg"))
                        addstring = basiclist[i].explains.Replace("■+{0}", SSLocalization.Format("Dictionary", 51));
                    else 
                        addstring = basiclist[i].explains.Replace("■+{0}%", SSLocalization.Format("Dictionary", 50));
                    // Finds this option's range at the rune's grade; an option with no entry for
                    // that grade adds nothing to the text.
                    rules = TableManagerCS.instance.RuneRareRulesTable.GetRuneRareList(runeRare).Find(row => row.optIdx == basiclist[i].optIdx);
                    if (rules == null)
                        continue;
                    // The min and max fill {0} and {1}, so with minVal 3 and maxVal 7 those
                    // placeholders become 3 and 7.
                    addstring = string.Format(addstring, rules.minVal, rules.maxVal);


                    // Entries are joined with newlines, and the last index of basiclist gets no
                    // newline appended.
                    if(i + 1 < basiclist.Count)
                        OwnText += addstring + "\n";
                    else
                        OwnText += addstring;
                }
            }
            OwnerObj.transform.FindChild("right/explain/Scroll View/option1").GetComponent<UILabel>().text = OwnText;
            // ResetPosition runs after the label text changes, so the scroll view is reset for the
            // new content.
            OwnerObj.transform.FindChild("right/explain/Scroll View").GetComponent<UIScrollView>().ResetPosition();
    }
    public void SelectUseOptionList()
    {
        GameObject OwnerObj = ItemIconPos;
        int runeRare = ItemIdx;
        // RuneMainOptv, set by SetRuneOptionChangeHelpPopup, is the hero index that the exclusive
        // options are filtered on.
        int RuneSelectHeroIdx = RuneMainOptv;

        OwnerObj.transform.FindChild("right/tab/basic/on").gameObject.SetActive(false);
        OwnerObj.transform.FindChild("right/tab/basic/off").gameObject.SetActive(true);
        OwnerObj.transform.FindChild("right/tab/Exclusive/on").gameObject.SetActive(true);
        OwnerObj.transform.FindChild("right/tab/Exclusive/off").gameObject.SetActive(false);

        string OwnText = string.Empty;

        // Lists the options tied to this hero index. Each one is resolved to its rule by optIdx,
        // and then to the grade's min and max in the same way as in SelectBasicOptionList.
        List<ServerCommon.DataTables.RuneTable.OptHeroLimits> optionlist = TableManagerCS.instance.RuneTable.RuneOptHeroLimits.FindAll(row => row.heroIdx == RuneSelectHeroIdx);
        for (int i = 0; i < optionlist.Count; i++)
        {
            ServerCommon.DataTables.RuneTable.OptionRules rules = TableManagerCS.instance.RuneTable.RuneOptRules.Find(row => row.optIdx == optionlist[i].optIdx);
            string addstring = "";
            ServerCommon.DataTables.RuneRareRulesTable.BasicInfo RareRules = null;
            if (rules.cua_attr.Equals("addSupportDmg"))
                addstring = rules.explains.Replace("■+{0}", SSLocalization.Format("Dictionary", 51));
            else
                addstring = rules.explains.Replace("■+{0}%", SSLocalization.Format("Dictionary", 50));
            RareRules = TableManagerCS.instance.RuneRareRulesTable.GetRuneRareList(runeRare).Find(row => row.optIdx == rules.optIdx);
            // Options with no range at this grade are skipped.
            if (RareRules == null)
                continue;
            addstring = string.Format(addstring, RareRules.minVal, RareRules.maxVal);


            if (i + 1 < optionlist.Count)
                OwnText += addstring + "\n";
            else
                OwnText += addstring;
        }
        // Both tab methods write to the same label, so switching tabs replaces the list rather
        // than appending to it.
        OwnerObj.transform.FindChild("right/explain/Scroll View/option1").GetComponent<UILabel>().text = OwnText;
        OwnerObj.transform.FindChild("right/explain/Scroll View").GetComponent<UIScrollView>().ResetPosition();
    }

	#endregion
    #endregion

    #region / ========== 상점 관련 팝업 ========== /
    //상점에서 Ask할때 사용하는 팝업
    public void SetShopAskPopup(string _msg, delegatePopupMessage _okdlg, delegatePopupMessage _clrdlg)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopAsk;

        Btn1Dlg = null;
        Btn2Dlg = null;
        // The message and the OK and clear callbacks go to the PopupShopAsk component on this
        // GameObject; this method attaches no button handlers of its own.
        PopupShopAsk popup = ((Component)this.transform).GetComponent<PopupShopAsk>();
        popup.Init(this, _msg, _okdlg, _clrdlg);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 Lucky 상자에서 i버튼을 눌렀을때 보여주는 팝업(정보)
    public void SetShopLuckyInfoPopup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopLuckyInfo;

        Btn1Dlg = null;
        Btn2Dlg = null;

        // Every TweenPosition under the popup is rewound and played forward, so the position
        // tweens replay from the start each time this setup runs.
        TweenPosition[] complex = ((Component)this.transform).GetComponentsInChildren<TweenPosition>();
        for (int i = 0; i < complex.Length; i++)
        {
            complex[i].ResetToBeginning();
            complex[i].PlayForward();
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점에서 추천아이템 Pick 할때 사용하는 팝업
    public void SetShopPickPopup(string _title)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopPick;

        Btn1Dlg = null;
        Btn2Dlg = null;
        // Passes this popup and the title to PopupShopPick on the same GameObject.
        PopupShopPick popup = ((Component)this.transform).GetComponent<PopupShopPick>();
        popup.Init(this, _title);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점에서 추천아이템 Pick 결과를 보여줄때 사용하는 팝업
    public void SetShopPickOkCLRPopup(string _title)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.OKCLR;

        Btn1Dlg = null;
        Btn2Dlg = null;

        // The title is only written when a PopupText label exists on this layout.
        if (PopupText != null)
        {
            PopupText.text = _title;
        }

        UIController UIctrl = GameObject.Find("UIObject").GetComponent<UIController>();
        // The product info is read before the pick count is cleared, and Btn1Dlg later uses its
        // FunType.
        RenewalStoreUI _uiStore = UIctrl.CurStateObject.GetComponent<RenewalStoreUI>();
        RenewalStoreUI.ProductInfo info = _uiStore.GetProductInfo();
        _uiStore.ClearPickCount();
        // Clearing the purchase connection flag lets both buttons below respond; each returns
        // early while the flag is true.
        _uiStore.bShopPurchaseConnect = false;

        // During the PickRandomHeroByGem tutorial, the right button gets a TutorialObject tagged
        // TUTORIAL with idx pickbtn.
        if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem)
        {
            TutorialObject tobj = RightBtn.gameObject.AddComponent<TutorialObject>();
            tobj.tag = "TUTORIAL";
            tobj.idx = "pickbtn";
        }

        // 다시 선택하기 
        Btn1Dlg = delegate()
        {
            if (_uiStore.bShopPurchaseConnect == true)
            {
                return;
            }

            // Resets the store's wait time to 0 and then re-requests with the captured product's
            // FunType.
            _uiStore.Popup_WaitTime = 0;
            _uiStore.ReceivePacket(info.FunType);
        };

        // 결과 확정
        Btn2Dlg = delegate()
        {
            if (_uiStore.bShopPurchaseConnect == true)
            {
                return;
            }

            // During the PickRandomHeroByGem tutorial the result cannot be confirmed with this
            // button, so the popup stays open.
            if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem)
            {
                return;
            }

            // Confirming the result just closes the popup.
            PressCloseBtn();
        };

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 추천상품 특가판매의 자세히보기 팝업
    public void SetShopSpecialDetailPopup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopSpecialDetail;

        Btn1Dlg = null;
        Btn2Dlg = null;
        // PopupShopSpecialDetail is initialized with this popup only.
        PopupShopSpecialDetail popup = ((Component)this.transform).GetComponent<PopupShopSpecialDetail>();
        popup.Init(this);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 아이템 구매 결과창
    public void SetShopResultItemPopup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopResultItem;

        Btn1Dlg = null;
        Btn2Dlg = null;
        // As with the other result popups, the companion component on the same GameObject receives
        // this popup through Init.
        PopupShopResultItem popup = ((Component)this.transform).GetComponent<PopupShopResultItem>();
        popup.Init(this);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 영웅 10회 구매 후 결과창
    public void SetShopResultHero10Popup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopResultHero10;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopResultHero10 popup = ((Component)this.transform).GetComponent<PopupShopResultHero10>();
        popup.Init(this);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 영웅 구매 결과창
    public void SetShopResultHeroPopup(PopupResultGetHero.CallUIState _CallState, HeroCompanion _heroCompanion = null)
    {
        // Unlike the other shop popups, this one is also moved up by 200 units on y.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 200, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopResultHero;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupResultGetHero popup = ((Component)this.transform).GetComponent<PopupResultGetHero>();
        // _heroCompanion defaults to null and is passed on unchanged, together with the calling UI
        // state.
        popup.Init(this, _CallState, _heroCompanion);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 펫 구매 결과창
    public void SetShopResultPetPopup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopResultPet;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopResultPet popup = ((Component)this.transform).GetComponent<PopupShopResultPet>();
        popup.Init(this);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 룬상자 구매 결과창
    public void SetShopResultRunePopup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopResultRune;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopResultRune popup = ((Component)this.transform).GetComponent<PopupShopResultRune>();
        popup.Init(this);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 보석상자 구매 결과창
    public void SetShopResultJewelPopup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopResultJewel;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopResultJewel popup = ((Component)this.transform).GetComponent<PopupShopResultJewel>();
        popup.Init(this);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //상점 각인 파편 구매 결과창
    public void SetAwakenFragmentStorePopup(ServerCommon.DataTables.ItemTable.eFragmentType _type)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.AwakenFragmentStore;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupAwakenFragmentStore popup = ((Component)this.transform).GetComponent<PopupAwakenFragmentStore>();
        // The fragment type is forwarded to PopupAwakenFragmentStore along with this popup.
        popup.Init(this,_type);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    //각인 파편 구매창
    public void SetAwakenFragmentBuyPopup(Shop_AwakeningEquip.FragmentList _fragmentProduct, ServerCommon.DataTables.ItemTable.eFragmentType _type, int _fragmentBuyValue, int _fragmentCntValue)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.AwakenFragmentBuy;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupAwakenFragmentBuy popup = ((Component)this.transform).GetComponent<PopupAwakenFragmentBuy>();
        // The product, type, buy value and count are forwarded to PopupAwakenFragmentBuy.Init in
        // this order.
        popup.Init(this, _fragmentProduct, _type,_fragmentBuyValue, _fragmentCntValue);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    //각인상자 장비 확인창
    public void SetAwakenFragmentEquipPickPopup(Shop_AwakeningEquip.EquipProductList _awakeningEquip)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.AwakenFragmentEquipPick;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupAwakenFragmentEquipPick popup = ((Component)this.transform).GetComponent<PopupAwakenFragmentEquipPick>();
        popup.Init(this, _awakeningEquip);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //각인상자 장비 획득창
    public void SetAwakenFragmentEquipPickResultPopup(Shop_AwakeningEquip.EquipProductList _awakeningEquip, EquipItemContext _item)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.AwakenFragmentEquipPickResult;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupAwakenFragmentEquipPickResult popup = ((Component)this.transform).GetComponent<PopupAwakenFragmentEquipPickResult>();
        // Passes both the box product and the obtained equipment item.
        popup.Init(this, _awakeningEquip,_item);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    //프리미엄 상점 
    //마일리지 도움말 창
    public void SetShopMileageHelpPopup()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopMileageHelp;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopMileageHelp popup = ((Component)this.transform).GetComponent<PopupShopMileageHelp>();
        popup.Init(this);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //마일리지 상점 구매할 때 구매 결과창
    public void SetShopMileageAskPopup(ServerCommon.DataTables.ShopExMileageTable.ProductInfo _info)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopMileageAsk;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopMileageAsk popup = ((Component)this.transform).GetComponent<PopupShopMileageAsk>();
        // The product info chosen in the mileage shop is handed to PopupShopMileageAsk.
        popup.Init(this, _info);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    //마일리지 상점 보급상자 구매완료 후 결과창
    public void SetShopMileageResultPopup(ServerCommon.RenewShop.ExchangeMileageBoxResult _res)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopMileageResult;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopMileageResult popup = ((Component)this.transform).GetComponent<PopupShopMileageResult>();
        // The exchange result is forwarded to PopupShopMileageResult for display.
        popup.Init(this, _res);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    // 상점 각성 픽업
    public void SetShopAwakenHeroPickingPopup(ReformCashShopOrderInfo _info, CashProduct.AwakeningHeroCashProduct _product)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.ShopAwakenHeroPicking;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopAwakenHeroPicking popup = ((Component)this.transform).GetComponent<PopupShopAwakenHeroPicking>();
        // Both the order info and the awakening hero cash product are forwarded to
        // PopupShopAwakenHeroPicking.
        popup.Init(this, _info, _product);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    // 상점 각성 픽업 상세정보
    public void SetShopAwakenHeroPickingDetailInfoPopup(HeroBases _heroBases)
    {
        // Uses a fixed z of 20 instead of the open popup count, so its depth does not depend on
        // how many popups are already stacked.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 20);

        _PType = PopupType.ShopAwakenHeroPickingDetailInfo;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupShopAwakenHeroPickingDetailInfo popup = ((Component)this.transform).GetComponent<PopupShopAwakenHeroPickingDetailInfo>();
        popup.Init(this, _heroBases);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    #endregion

    #region / ========== 두근두근 팝업 ========== /
    // 이벤트 보상 상자 결과 보상 자동 출력
    public void SetDokiDokiPackageRewardPopup( List<RewardValueDesc> _reward, delegatePopupMessage _stopCoroutineDel )
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.DokiDokiPackageReward;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupPresentBoxResult popup = ((Component)this.transform).GetComponent<PopupPresentBoxResult>();
        // Unlike the other companions, PopupPresentBoxResult.Init does not receive this popup; it
        // gets the rewards and the delegate passed in to stop a coroutine.
        popup.Init(_reward, _stopCoroutineDel);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    // 미션 완료 보상
    public void SetMissionRewardPopup(List<RewardValueDesc> _rewardList)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.MissionReward;

        Btn1Dlg = null;
        Btn2Dlg = null;
        PopupMissionReward popup = ((Component)this.transform).GetComponent<PopupMissionReward>();
        // The reward list is passed to PopupMissionReward together with this popup.
        popup.Init(this, _rewardList);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
    #endregion

    // 길드 소개 팝업
    public void SetGuildIntroducePopup(bool _bGuildMaster)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

        _PType = PopupType.GuildIntroduce;

        Btn1Dlg = null;
        Btn2Dlg = null;

        PopupGuildIntroduce popup = ((Component)this.transform).GetComponent<PopupGuildIntroduce>();
        // The guild master flag is forwarded to PopupGuildIntroduce along with this popup.
        popup.Init(this, _bGuildMaster);

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
}
