/*
 * Configures and opens many kinds of popup on a partial Popup component. Most public Set...Popup
 * methods follow one pattern: set z to (CurrentPops.Count + 1) * -5 so the new popup sits in front
 * of earlier ones, record the PopupType, assign or clear the Btn1Dlg/Btn2Dlg button callbacks,
 * fill widgets from table data or a server result, then call RemoveSmallPops, add this popup to
 * PopupManager.CurrentPops and re-sort cameras. Several setups attach click handlers that later
 * change shared fields such as SellObj or nSynastryType, so the setup must run before those
 * handlers can fire. A separate set of helpers drives a countdown label and reward icons for an
 * accumulation panel, keeping per-frame state in AccureSystemSec and fAccureSystemTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.GiftBox;
using ServerCommon.SpecialDungeon;

public partial class Popup : MonoBehaviour
{
	/// <summary>
	/// Shows a hero's model, equipment and runes. When manidx is -1 the call came from a button:
	/// the hero id is read from the clicked NewIconManage and targetpop is replaced by this popup.
	/// The model goes on targetpop.SetItemPos[1], but the icons always go on this popup's
	/// MakeMaterialRes: slots 0-2 hold weapon, armor and accessory, slots 3-5 hold runes.
	/// </summary>
	private void SetEquipInHero(Popup targetpop, long manidx)
    {
		if (manidx == -1)
		{
			manidx = UIButton.current.GetComponent<NewIconManage>().heroCompanionData.manidx;
			targetpop = GetComponent<Popup>();
		}

		selectedmanidx = manidx;

        UIController uic = GameObject.Find("UIObject").GetComponent<UIController>();
        // Find returns null when no hero has this manidx, and the lines below dereference
        // targethero without a check, so manidx must belong to a hero in the list.
        var targethero = uic.GetHeroList.heroes.Find(row => row.manidx == manidx);

        targetpop.SetItemPos[1].GetComponent<CharModelViewUI>().DestroyModel();
        targetpop.SetItemPos[1].GetComponent<CharModelViewUI>().MakeSimpleModel(targethero.idx, targethero.costidx, targethero.cosmanidx, null);

		// IconManage 
		if (targethero.wpnidx() != 0)
        {
			MakeMaterialRes[0].GetComponent<IconManage>().SetEquipIcon(targethero.wpn);
        }
        else
        {
			MakeMaterialRes[0].GetComponent<IconManage>().SetEquipIcon(ItemIconType.Weapon);
        }

		if (targethero.amridx() != 0)
        {
			MakeMaterialRes[1].GetComponent<IconManage>().SetEquipIcon(targethero.amr);
        }
        else
        {
			MakeMaterialRes[1].GetComponent<IconManage>().SetEquipIcon(ItemIconType.Armor);
        }

		if (targethero.asr1idx() != 0)
        {
			MakeMaterialRes[2].GetComponent<IconManage>().SetEquipIcon(targethero.asr1);
        }
        else
        {
			MakeMaterialRes[2].GetComponent<IconManage>().SetEquipIcon(ItemIconType.Acc);
        }

        // 착용한 룬이 있다면
		{
			// Three rune slots map to MakeMaterialRes[3..5]. An index past runeslots.Count shows
			// the none icon; a non-null slot whose rune is found gets a rune icon; a non-null slot
			// with no matching rune gets a null rune icon; a null slot inside the list leaves its
			// icon unchanged.
			for (int i = 0; i < 3; ++i)
			{
				if (i < targethero.runeslots.Count)
				{
					if (targethero.runeslots[i] != null)
					{
						// This lookup only decides which branch runs, matching on
						// primeInfo.manidx; the icon itself is filled from a second lookup keyed
						// on MANIDX.
						var rune = uic.GetEnterLobby.runes.Find(row => row.primeInfo.manidx == targethero.runeslots[i].equip_rune_manidx);
						if (rune != null)
						{
							var targetrune = uic.GetEnterLobby.runes.Find(row => row.MANIDX == targethero.runeslots[i].equip_rune_manidx);
							MakeMaterialRes[i + 3].GetComponent<IconManage>().SetRuneIconInfo(targetrune, targethero.idx);
						}
						else
						{
							MakeMaterialRes[i + 3].GetComponent<IconManage>().SetRuneIconInfo(null);
						}
					}
				}
				else
				{
					MakeMaterialRes[i + 3].GetComponent<IconManage>().SetNoneRuneIcon();
				}
			}
		}
	}

    /// <summary>
    /// Shows the hero before (preidx) and after (postidx) a refusion side by side, each with its
    /// name and grade marker. Only the first button gets the dlg callback.
    /// </summary>
    public void SetReFusionPopup(int preidx, int postidx, delegatePopupMessage dlg)
    {
        // Example: with two popups already open, z becomes (2 + 1) * -5 = -15, a more negative z
        // than any popup opened before it.
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = PopupType.REFUSION;
        Btn1Dlg = dlg;
        Btn2Dlg = null;

        SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE, 0.0f);
        ModelView.MakeSimpleModel(preidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);
        SubText[0].text = TableManagerCS.instance.HeroTable.GetHeroName(preidx);
        // The grade marker is the child whose name is the grade number; for example, grade 3
        // enables the child named "3". If no such child exists, FindChild returns null and reading
        // gameObject throws.
        SubText[0].transform.FindChild(TableManagerCS.instance.HeroTable.GetGrade(preidx).ToString()).gameObject.SetActive(true);
        ModelView2.MakeSimpleModel(postidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);
        SubText[1].text = TableManagerCS.instance.HeroTable.GetHeroName(postidx);
        SubText[1].transform.FindChild(TableManagerCS.instance.HeroTable.GetGrade(postidx).ToString()).gameObject.SetActive(true);

        // The same closing sequence appears in most setups: small popups are removed, this popup
        // is registered in CurrentPops, and the cameras are re-sorted with it included.
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }
	

    // 재료구매 메시지 UI(용병재료, 아이템재료)
    public void SetMakeStoreBuyPopup(PopupType type, int popupidx, int _targetidx,bool _bUseDictionary)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = type;
        Btn1Dlg = null;
        Btn2Dlg = null;

        // The prefab must contain board and its AwakenDic child; otherwise FindChild returns null
        // and the next line throws.
        Transform bg_trans = this.transform.FindChild("Camera/Anchor/Panel/board");
        GameObject dic_go = bg_trans.FindChild("AwakenDic").gameObject;

        // Only the hero-material type initialises BuyPopupHeroMaterialUI; for other types popupidx
        // and _targetidx are not used here.
        if(type == PopupType.BUYPOPUPHEROMATERIAL)
        {
            transform.GetComponent<BuyPopupHeroMaterialUI>().InitBuyPopupHeroMaterialUI(popupidx, _targetidx);
        }

        // This method only ever hides the dictionary object and never re-enables it.
        if (_bUseDictionary == false)
        {
            dic_go.SetActive(false);
        }

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

	void SelectEXReward(int idx)
    {
        UIController uic = GameObject.Find("UIObject").GetComponent<UIController>();
    }

    /// <summary>
    /// Builds one reward card per SetItemPos slot from rewardlist after sorting it. Picking a card
    /// plays the selection animations and calls dlg; dlg is also stored as the second button
    /// callback.
    /// </summary>
    public void SetExRewardPopup(PopupType type, List<HeroDungonClrReward> rewardlist, delegatePopupMessage dlg)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = type;
        Btn1Dlg = null;
        Btn2Dlg = dlg;

        // The close button first stops the coroutine named ExRewardWork, then runs the normal
        // button handling.
        EventDelegate.Set(this.transform.FindChild("Camera/Anchor/Panel/board/close").GetComponent<UIButton>().onClick, delegate () { StopCoroutine("ExRewardWork"); this.OnPressPopupBtn(); });
		// Any pair involving an entry whose index() is 3 is ordered by index. Every other pair
		// returns a random -1, 0 or 1 (Range's integer upper bound is exclusive), which shuffles
		// the order of those entries.
		System.Comparison<HeroDungonClrReward> comp = delegate (HeroDungonClrReward left, HeroDungonClrReward right)
		{
            if (left.index() == 3 || right.index() == 3)
			{
				return left.index().CompareTo(right.index());
			}
			else 
			{
                return UnityEngine.Random.Range(-1, 2);
            }
        };
		rewardlist.Sort(comp);


        // Copies type and v1..v3 of each reward into the RewardDropNodeDesc form that the card
        // labels take.
        List<RewardDropNodeDesc> reward_item = new List<RewardDropNodeDesc>();

		for (int i = 0; i < rewardlist.Count; ++i)
		{
			var item = new RewardDropNodeDesc();
			item.type = rewardlist[i].reward.type;
			item.v1 = rewardlist[i].reward.v1;
			item.v2 = rewardlist[i].reward.v2;
			item.v3 = rewardlist[i].reward.v3;
			reward_item.Add(item);
		}

        UILabel countLabel = null;

        //카드 만들기.
        for (int i = 0; i < SetItemPos.Length; i++)
        {
            SetItemPos[i].GetComponent<IconManage>().SetCardLabel(reward_item[i]);
            // The handler locates its slot by comparing the clicked button with each slot's choose
            // button. It does not read the loop variable i, which a for-loop closure shares across
            // iterations and would see as SetItemPos.Length.
            EventDelegate.Set(SetItemPos[i].transform.FindChild("choose").GetComponent<UIButton>().onClick, delegate ()
            {
                GameObject go = UIButton.current != null ? UIButton.current.gameObject : null;
                if (go == null)
                {
                    return;
                }

                int targetidx = -1;
                for (int j = 0; j < SetItemPos.Length; j++)
                {
                    if (SetItemPos[j].transform.FindChild("choose").GetComponent<UIButton>().gameObject == go)
                    {
                        targetidx = j;
                        break;
                    }
                }

                SoundPlay.instance.Play(2035, SOUND_TYPE.EFFECT_TYPE, 0.0f);
                GetComponent<Animation>().Play("ex1");
                // Every slot except the chosen one plays an animation named lobby plus its 1-based
                // position; for example, slot 0 plays lobby1 and slot 2 plays lobby3.
                for (int z = 0; z < SetItemPos.Length; z++)
                {
                    if (z != targetidx)
                    {
                        var aniname = "lobby";
                        aniname += z + 1;
                        SetItemPos[z].GetComponent<Animation>().Play(aniname);
                    }
                }
                SetItemPos[targetidx].GetComponent<IconManage>().SetCardLabel(reward_item[targetidx]);
                dlg();
            });

            countLabel = SetItemPos[i].transform.FindChild("value").GetComponent<UILabel>();
            countLabel.gameObject.SetActive(false);
            // Only consumable, hero-material and craft-material rewards show a count, using v2 as
            // the amount; every other type leaves the count label hidden.
            switch (reward_item[i].type)
            {
                case RewardType.ConsumableItem:
                case RewardType.HeroMaterial:
                case RewardType.CraftMaterial:
					// %d개 
					countLabel.text = SSLocalization.Format("popupCS", 61, reward_item[i].v2);
                    countLabel.gameObject.SetActive(true);
                    break;
            }
        }
        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }



    public void SetGiftBoxPopup(PopupType type, GiftBox_GetChoiceListResultParameter res)
    {
        transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = type;
        Btn1Dlg = null;
        Btn2Dlg = null;

        // Only the GIFTBOX type passes the server choice list to PopupEventGiftUI; for other types
        // res is not used.
        if(type == PopupType.GIFTBOX)
		{
			GetComponent<PopupEventGiftUI>().InitPopupEventGiftUI(res);
		}

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    /// <summary>
    /// Turns the popup into a confirm dialog with a cost. The OK and clear callbacks go to the two
    /// buttons, the right button is hidden, and SellObj shows the currency icon and the discounted
    /// price of v1.
    /// </summary>
    public void SetResourcePopup(string str, RewardType rType, int v1, delegatePopupMessage okdlg, delegatePopupMessage clrdlg)
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
        _PType = PopupType.OKCLRRESOURCE;
        Btn1Dlg = okdlg;
        Btn2Dlg = clrdlg;


        RightBtn.SetActive(false);
        SellObj.SetActive(true);

        // Gems, Ruby and Gold each select a currency sprite; any other reward type keeps the
        // sprite that is already set.
        if (rType == RewardType.Gems)
        {
            SellObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "top_dia";
        }
        else if (rType == RewardType.Ruby)
        {
            SellObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "top_ruby";
        }
        else if (rType == RewardType.Gold)
        {
            SellObj.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "top_gold";
        }
        SellObj.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();

		// The discount category is always EQUIP with the equipment unequip packet, whatever rType
		// is.
		ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.AwakeningEquip_UnEquipRequestParameter);
		ManagerCS.instance.SetDiscountTempPrice(v1);
		ManagerCS.instance.SetDiscountTempFormat(SSLocalization.Format("heroEquip", 129, "{0}")); // 떼어내기

		ManagerCS.instance.SetDiscountEventTooltip(transform.FindChild("Camera/Anchor/Panel/discount").gameObject);

		// price is the discounted value of v1, and it is what the value label finally shows.
		int price = ManagerCS.instance.GetDiscountPrice(v1);
		ManagerCS.instance.SetDiscountEventLabel(SellObj.transform.FindChild("value").GetComponent<UILabel>(), price, v1);




        PopupText.text = str; // "장착 하고 있던 장비를 제거합니다.\n제거 시 장비 제거 비용이 소모되며\n캐릭터에서 제거된 장비는\n장비창에 남아있습니다.";
        // This replaces the text that SetDiscountEventLabel just wrote, putting the discounted
        // price into the unequip format.
        SellObj.transform.FindChild("value").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 129, price); // 떼어내기

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }



	/// <summary>
	/// The popup only stacks and registers itself here; the journal content is filled by
	/// PopupGuideQuest from res.
	/// </summary>
	public void SetGuideQuestPopup(PopupType type, GuideQuest_GetJournalListResultParameter res)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

		var popup = GetComponent<PopupGuideQuest>();

		popup.SetPopupGuideQuest(res);

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Same flow as the journal popup, with the reward content delegated to
	/// PopupGuideQuestComplete.
	/// </summary>
	public void SetGuideQuestRewardPopup(PopupType type, GuideQuest_TakeRewardResultParameter res)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

		var popup = GetComponent<PopupGuideQuestComplete>();
		popup.SetRewardPopup(res);

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Overload for the new guide quest reward result. Unlike the other setups it calls
	/// BeforePopupHoldSortCamera instead of SortCamera, then sets this popup's camera depth one
	/// above the depth RenewalGuideQuestUpdated reports, so a reported depth of 1000 gives 1001.
	/// </summary>
	public void SetGuideQuestRewardPopup(PopupType type, NewGuideQuest_TakeRewardResultParameter res)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

		var popup = GetComponent<PopupGuideQuestComplete>();
		popup.SetRewardPopup(res);

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		// gui 번쩍번쩍 팝업 가리기
		PopupManager.instance.BeforePopupHoldSortCamera();
		var cam = transform.FindChild("Camera").gameObject;
		if (cam != null)
		{
			// gui번쩍번쩍 팝업(1000) > 퀘스트 보상 팝업(new q + new d)
			cam.GetComponent<Camera>().depth = RenewalGuideQuestUpdated.instance.GetCameraDepth() + 1;
		}
	}

	/// <summary>
	/// Content for the task help view comes from PopupGuideQuestHelp; this method handles stacking
	/// and registration.
	/// </summary>
	public void SetGuideQuestHelpPopup(PopupType type, PerformGuideQuestTask _currentTask)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

		var popup = GetComponent<PopupGuideQuestHelp>();
		popup.SetGuideQuestHelpPopup(_currentTask);

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Uses the same PopupGuideQuestHelp component as the help popup, but fills the completion
	/// view.
	/// </summary>
	public void SetGuideQuestHelpCompletePopup(PopupType type, PerformGuideQuestTask _currentTask)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

		var popup = GetComponent<PopupGuideQuestHelp>();
		popup.SetGuideQuestHelpCompletePopup(_currentTask);

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Sets no content; the popup shows whatever its prefab contains.
	/// </summary>
	public void SetGuideQuestClearPopup(PopupType type)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	 
	/// <summary>
	/// Lets the user pick an owned item as the prime material for a crafting plan and shows that
	/// item's option tooltips. The representative equipment comes from the plan's first material of
	/// category Equipments and then the first ability row in that group. Btn1Dlg is set only when
	/// at least one item is owned.
	/// </summary>
	public void SetSelectMakeEquipMaterialPopup(PopupType type, ServerCommon.DataTables.EquipCraftingPlanDetailDesc plan, delegatePopupMessage okDlg)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn2Dlg = null;

		UIController uic = GameObject.Find("UIObject").GetComponent<UIController>();

		// 대표 장비 셋팅
		int targetgroup = TableManagerCS.instance.EquipCraftingPlanTable.planMaterials.Find((row) =>
		{
			return row.planNo == plan.basicinfo.planNo && row.category == ItemCategos.Equipments;
		}).itemIdx;

		int targetequip = TableManagerCS.instance.EquipItemTable.ItemAbilities.Find((row) =>
		{
			return row.groupno == targetgroup;
		}).uidx;

		// 대표 장비 셋팅
		{
			MakeMaterialRes[1].GetComponent<IconManage>().SetEquipIcon(targetequip, 0.55f);
			ItemToolTips[0].GetComponent<UILabel>().text = TableManagerCS.instance.EquipItemTable.FindAbility(targetequip).names;
			ItemToolTips[1].GetComponent<UILabel>().text = TableManagerCS.instance.EquipItemTable.FindAbility(targetequip).howtoget;
		}
		// 셀렉트 리스트 호출
		var OwnList = TableManagerCS.instance.EquipCraftingPlanTable.GetOwnPrimeMatList(TableManagerCS.instance.ItemTable, TableManagerCS.instance.EquipItemTable, uic.GetEnterLobby.items, uic.MakeItemPlanDesc.basicinfo.planNo);
		for (int i = 0; i < OwnList.Count; i++)
		{
			// One icon per owned item is added under MakeMaterialRes[0]; the icon stores the owned
			// manidx in uidx and this popup in temp.
			var obj = NGUITools.AddChild(MakeMaterialRes[0], ManagerCS.instance.IconC);
			obj.GetComponent<IconManage>().SetEquipIcon(OwnList[i].idx, 0.55f);
			obj.GetComponent<IconManage>().uidx = OwnList[i].manidx;
			obj.GetComponent<IconManage>().temp = this.gameObject;
	
			// A click moves the highlight: the previous SellObj's state sprite is hidden, the
			// clicked icon becomes SellObj and its sprite is shown, MakeMaterialRes[2] is swapped
			// for [3], and SetItemPos[1] for [0].
			EventDelegate.Set(obj.GetComponent<UIEventTrigger>().onClick, delegate()
			{
				// If SellObj is null there is no earlier highlight to clear.
				if (SellObj != null)
				{
					SellObj.GetComponent<IconManage>().StateSprite.gameObject.SetActive(false);
				}
				SellObj = obj;
				SellObj.GetComponent<IconManage>().StateSprite.gameObject.SetActive(true);

				int tidx = obj.GetComponent<IconManage>().idx;
			
				MakeMaterialRes[2].SetActive(false);
				MakeMaterialRes[3].SetActive(true);


				string prime = TableManagerCS.instance.EquipItemTable.FindAbility(tidx).GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
				var tooltips = TableManagerCS.instance.EquipItemTable.FindAbility(tidx).GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);

				// The marker ■ is stripped from the prime option line and from each other tooltip
				// line.
				ItemToolTipsValue[0].text = prime.Replace("■", string.Empty);

				// Up to three non-prime lines fill ItemToolTipsValue[1..3]; unused rows are hidden
				// and lines past the third are not shown.
				for (int j = 0; j < 3; ++j)
				{
					if (j < tooltips.Count)
					{
						ItemToolTipsValue[1 + j].gameObject.SetActive(true);
						ItemToolTipsValue[1 + j].text = tooltips[j].Replace("■", string.Empty);
					}
					else
					{
						ItemToolTipsValue[1 + j].gameObject.SetActive(false);
					}
				}

				SetItemPos[0].SetActive(true);
				SetItemPos[1].SetActive(false);
			});
		}

		// When nothing is owned, the notice object MakeMaterialRes[4] is shown and the OK button
		// gets no callback.
		if (OwnList.Count == 0) // 장비 재료가 없을 경우
		{
			MakeMaterialRes[4].SetActive(true);
			Btn1Dlg = null;
		}
		else // 장비 재료가 있을 경우
		{
			MakeMaterialRes[4].SetActive(false);
			Btn1Dlg = okDlg;
		}

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Fills two icon rows from synastry groups 1 and 2. The entry at position i goes to child
	/// icon{i+1}; for example, the first entry sets icon1's sprite and icon1/Label's text. Each row
	/// needs at least as many icon children as its group has entries.
	/// </summary>
	public void SetSynastryPopup(PopupType type)
	{
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

        var bg_1 = this.transform.FindChild("Camera/Anchor/Panel/back/back1");
        var syn_1 = TableManagerCS.instance.HeroSynastryTable.GetSynastryGroupList(1);
        for (int i = 0; i < syn_1.Count; i++)
        {
            bg_1.FindChild(string.Format("icon{0}", i + 1)).GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(syn_1[i].synastry_type);
            bg_1.FindChild(string.Format("icon{0}/Label", i + 1)).GetComponent<UILabel>().text = syn_1[i].name;
        }

        var bg_2 = this.transform.FindChild("Camera/Anchor/Panel/back/back2");
        var syn_2 = TableManagerCS.instance.HeroSynastryTable.GetSynastryGroupList(2);
        for (int i = 0; i < syn_2.Count; i++)
        {
            bg_2.FindChild(string.Format("icon{0}", i + 1)).GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(syn_2[i].synastry_type);
            bg_2.FindChild(string.Format("icon{0}/Label", i + 1)).GetComponent<UILabel>().text = syn_2[i].name;
        }

        
        PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
    // 궁합 상세정보 초기화
    private void init_SynastryDetailInfo(int _type)
    {
        if (nSynastryType == _type)
        {
            return;
        }

        nSynastryType = _type;

        // The sound plays only when select_SynastryExplainBtn set the flag before calling; the
        // flag is then cleared, so later calls without a click stay silent.
        if (bSynastryBtnSelect)
        {
            SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0.0f);
            bSynastryBtnSelect = false;
        }

        var panel = this.transform.FindChild("Camera/Anchor/Panel");
        var board = panel.transform.FindChild("board");

        var name = board.FindChild("synastry_name").GetComponent<UILabel>();
        var info = board.FindChild("synastry_info").GetComponent<UILabel>();
        var main = board.FindChild("main_synastry").GetComponent<UISprite>();
        var option = board.FindChild("option").GetComponent<UILabel>();

        // Both Find calls return null when _type has no row, and the lines below would then throw
        // after nSynastryType has already been updated. _type must therefore be a seidx present in
        // both lists.
        SoulEffectTable.BaseInfo infoTable = TableManagerCS.instance.SoulEffectTable.infolist.Find(row => row.seidx == _type);
        SoulEffectTable.ExplainInfo explainTable = TableManagerCS.instance.SoulEffectTable.explainlist.Find(row => row.seidx == _type);

        main.spriteName = infoTable.g_index;
        name.text = SSLocalization.Format("heroEquip", 136, infoTable.name);
        info.text = explainTable.explain;
        option.text = SSLocalization.Format("heroEquip", 142, infoTable.effect);

    }
    // 궁합 이모티콘 버튼 선택
    private void select_SynastryExplainBtn()
    {
        // The clicked button's GameObject name is parsed as the effect id, so button names must be
        // plain integers; int.Parse throws otherwise.
        int type = int.Parse(UIButton.current.name);

        bSynastryBtnSelect = true;
        init_SynastryDetailInfo(type);
    }

    /// <summary>
    /// Adds one list item per SkillThirdTable skill to the grid, showing the skill icon, the
    /// skill's own explain text as the name, and the matching explain row's text as the
    /// description. The close button is rebound to PressCloseBtn.
    /// </summary>
    public void SetPassiveSkillListPopup(PopupType type)
    {
		transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);
		_PType = type;
		Btn1Dlg = null;
		Btn2Dlg = null;

        // 생성할 부모 그룹
        var panel = this.transform.FindChild("Camera/Anchor/Panel");
        var scroll = panel.FindChild("Scroll View").GetComponent<UIScrollView>();
        var grid = panel.FindChild("Scroll View/Grid").GetComponent<UIGrid>();

        // 패시브 정보를 가져와서 돈다
        var EffectList = TableManagerCS.instance.SkillThirdTable.skillList;

        // 아이템 실제 내용을 지닌 Prefab
        var childItem = Resmanager.Load("UI/ListItem/New_PassiveSkillList", "prefab") as GameObject;
        GameObject child = null;

        for (int i = 0; i < EffectList.Count; i++)
        {
            // Items are appended on each call; this method does not remove children created by an
            // earlier call.
            child = NGUITools.AddChild(grid.gameObject, childItem);

            child.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, (EffectList[i].g_idx));
            child.transform.FindChild("skill_name").GetComponent<UILabel>().text = EffectList[i].explain;

            // The lambda reading i runs synchronously inside Find, so it sees this iteration's
            // value. A skill with no matching explain row makes Find return null and the
            // assignment throw.
            child.transform.FindChild("skill_info").GetComponent<UILabel>().text
                = TableManagerCS.instance.SkillThirdTable.explain.Find(row => row.uidx == EffectList[i].uidx).explain;
        }

        // 창닫기
        panel.FindChild("close").GetComponent<UIButton>().onClick.Clear();
        EventDelegate.Set(panel.FindChild("close").GetComponent<UIButton>().onClick, delegate ()
        {
            PressCloseBtn();
        });

        PopupManager.instance.RemoveSmallPops();
        PopupManager.CurrentPops.Add(this);
        PopupManager.instance.SortCamera();
    }

    public void Select_AccureSystem_CloseBtn()
    {
        PressCloseBtn();
    }

    /// <summary>
    /// Closes the accumulation detail popup: it marks the popup closed, shows the black panel, and
    /// destroys grid children until none remain. The loop ends because NGUITools.Destroy detaches
    /// each child from its parent in play mode, so childCount drops at once.
    /// </summary>
    public void Select_AccureSystem_PopupCloseBtn()
    {
        AccureSystemPopupOpen = false;
        AccureSystemBlackPanel.SetActive(true);
        while (AccureSystemPopupGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(AccureSystemPopupGrid.transform.GetChild(0).gameObject);
        }

        AccureSystemPopupTrans.gameObject.SetActive(false);
    }

    public bool Get_AccureSystem_PopupOpen()
    { return AccureSystemPopupOpen;  }

    /// <summary>
    /// Per-frame countdown that runs only while bAccureSystemStart is set. deltaTime accumulates
    /// until it reaches at least one second; the whole seconds are then subtracted and the fraction
    /// is discarded. For example, 0.98 + 0.05 = 1.03 subtracts 1, resets to 0 and loses 0.03 s.
    /// </summary>
    private void updateAccreSystemTime()
    {
        if (bAccureSystemStart == false)
        {
            return;
        }

        fAccureSystemTime += Time.deltaTime;
        if (fAccureSystemTime >= 1.0f)
        {
            AccureSystemSec -= (int)fAccureSystemTime;
            fAccureSystemTime = 0.0f;
        }

        // Counts of a day or more use a days/hours/minutes format, shorter ones
        // hours/minutes/seconds; for example, 90061 s shows as 1 day, 1 hour, 1 minute.
        System.TimeSpan timeInfo = new System.TimeSpan(0, 0, AccureSystemSec);

        if (timeInfo.Days > 0)
        {
            AccureSystemTimeLabel.text = SSLocalization.Format("popupCS", 46, timeInfo.Days, timeInfo.Hours, timeInfo.Minutes);
        }
        else
        {
            AccureSystemTimeLabel.text = SSLocalization.Format("popupCS", 47, timeInfo.Hours, timeInfo.Minutes, timeInfo.Seconds);
        }

        // The countdown stops once the seconds reach zero or below, and the label keeps the last
        // text it was given.
        if (AccureSystemSec <= 0)
        {
            bAccureSystemStart = false;
        }
    }

    
    /// <summary>
    /// Returns the table icon name for the reward, except for DPlayPoint, which always gets a fixed
    /// sprite name.
    /// </summary>
    private string getAccureRewardG_index(RewardValueDesc _desc)
    {
        string icon = TableManagerCS.instance.FindIconName(_desc.type, _desc.v1, _desc.v2, 0, false);

        if (_desc.type == RewardType.DPlayPoint)
        {
            icon = "i_2k_5";
        }        

        return icon;
    }

    /// <summary>
    /// Switches the slot from its texture child to its sprite child, sets the sprite to its pixel
    /// size, then applies the DefineClass.VECTOR_06 scale.
    /// </summary>
    private void setAccureRewardIconSetup(Transform _trans, RewardValueDesc _desc)
    {
        _trans.FindChild("texture").gameObject.SetActive(false);
        _trans.FindChild("sprite").gameObject.SetActive(true);
        _trans.FindChild("sprite").GetComponent<UISprite>().spriteName = getAccureRewardG_index(_desc);
        _trans.FindChild("sprite").GetComponent<UISprite>().MakePixelPerfect();
        _trans.FindChild("sprite").localScale = DefineClass.VECTOR_06;
    }
}
