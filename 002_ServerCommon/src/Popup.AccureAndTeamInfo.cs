/*
 * Sets up several kinds of popup on the shared Popup object, one public entry method per kind.
 * Nearly every entry method does the same steps: it stacks the popup in depth by how many popups
 * are already open, stores the popup type, and clears both button delegates. It then fills the
 * view, either itself or through a component on the same object, and finally registers the popup
 * with PopupManager and re-sorts the cameras. The accumulation-event popup builds its tier gauge,
 * reward table and point-info sub-panel here, and leaves countdown state in shared fields. The
 * raid hero-pick popup closes itself on a timer through updateRaidHeroPick, and the nickname popup
 * puts its validation and send logic in Btn1Dlg.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.WorldArena;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.HeroTeamBuff;

public partial class Popup : MonoBehaviour {

	#region 누적이벤트
	/// <summary>
	/// Shows the purchase-accumulation event: the current tier and gauge, one slot per reward tier
	/// with its deduplicated rewards, a help panel listing point sources, and the remaining time.
	/// rewadinfo must have at least one entry, because element 0 is read before any loop.
	/// </summary>
	public void SetAccureSystemPopup(PopupType _type, PurchaseAccumulationEventResultParameter _res)
	{
		// The depth uses the count from before this popup is added below. With two popups open, z
		// is (2+1)*-5 = -15, so each new popup sits 5 units nearer the camera than the one before.
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		// Clearing both delegates stops callbacks left over from an earlier setup of this reused
		// object from firing.
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		// Three prefabs are instanced below: the tier slot, the rows of the point-info panel, and
		// the reward entries inside each slot.
		GameObject tAccuruePointSlot = (GameObject)Resmanager.Load("UI/ListItem/New_AccurueGradeList", "prefab");
		GameObject tAccuruePointList = (GameObject)Resmanager.Load("UI/ListItem/New_AccuruePointList", "prefab");
		GameObject tAccuruePointReward = (GameObject) Resmanager.Load("UI/ListItem/New_AccurueRewardList", "prefab");

		Transform tTrans = transform.FindChild("Camera/Anchor/Panel");
		AccureSystemBlackPanel = tTrans.FindChild("black").gameObject;

		UIProgressBar tGradeGauge = tTrans.FindChild("gauge").GetComponent<UIProgressBar>();
		UILabel tGradeLabel = tTrans.FindChild("grade").GetComponent<UILabel>();
		UILabel tMyPointLabel = tTrans.FindChild("point").GetComponent<UILabel>();

		UIScrollView tRewardScrollView = tTrans.FindChild("Scroll View").GetComponent<UIScrollView>();
		UITable tRewardTable = tTrans.FindChild("Scroll View/Table").GetComponent<UITable>();

		UIButton tHelpBtn = tTrans.FindChild("help").GetComponent<UIButton>();
		UILabel tTimeLabel = tTrans.FindChild("time").GetComponent<UILabel>();
		UIButton tCloseBtn = tTrans.FindChild("close").GetComponent<UIButton>();

		UILabel tTitleLabel = tTrans.FindChild("title").GetComponent<UILabel>();



		// The point-info sub-panel is looked up and hidden here; the help button shows it later.
		AccureSystemPopupTrans = transform.FindChild("Camera/Anchor/Popuppointinfo");
		AccureSystemPopupScrollView = AccureSystemPopupTrans.FindChild("Scroll View").GetComponent<UIScrollView>();
		AccureSystemPopupGrid = AccureSystemPopupTrans.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
		UIButton tPopupCloseBtn = AccureSystemPopupTrans.FindChild("close").GetComponent<UIButton>();
		AccureSystemPopupTrans.gameObject.SetActive(false);


		tTitleLabel.text = "[b]" + _res.info.title;

	
		// These three values choose the tier the player is in and that tier's point range, which
		// the gauge fills against.
		int tGrade = 0;
		int tMySecondGradeStartPoint = 0;
		int tMySecondGradeEndPoint = 0;
	
		// Below the first tier's start, the player is at grade 0 and the gauge runs from 0 to that
		// start. For example, with a first startpoint of 100 and mypoint 50, the gauge is 50/100 =
		// 0.5.
		if (_res.mypoint < _res.info.rewadinfo[0].startpoint)
		{
			tGrade = 0;
			tMySecondGradeStartPoint = 0;
			tMySecondGradeEndPoint = _res.info.rewadinfo[0].startpoint;
		}
		else
		{
			// The loop walks the tiers in list order and stops at the first one whose endpoint is
			// above mypoint. With tiers 100–300 and 300–600 and mypoint 400, it passes the first
			// and stops at the second, giving a gauge of (400-300)/(600-300) ≈ 0.33. If mypoint
			// reaches every endpoint, the last tier stays selected and the ratio can exceed 1.
			for (int i = 0; i < _res.info.rewadinfo.Count; i++)
			{
				tGrade = _res.info.rewadinfo[i].orderid;
				tMySecondGradeStartPoint = _res.info.rewadinfo[i].startpoint;
				tMySecondGradeEndPoint = _res.info.rewadinfo[i].endpoint;
	
				if (_res.mypoint < _res.info.rewadinfo[i].endpoint)
				{
					break;
				}
			}
		}
		
	
		tGradeLabel.text = SSLocalization.Format("popupCS", 45, tGrade);
		tGradeGauge.value = (float)(_res.mypoint - tMySecondGradeStartPoint) / (float)(tMySecondGradeEndPoint - tMySecondGradeStartPoint);
		tMyPointLabel.text = SSLocalization.Format("popupCS", 52, _res.mypoint.ToString("#,##0"));


		GameObject tObj = null;
		GameObject tRObj = null;
		
		
		string tSprite = string.Empty;
		string tPointString = string.Empty;
		
		ServerCommon.RewardValueDesc tRewardDesc = null;
		List<ServerCommon.RewardValueDesc> tPointRewadlist = null;

		// Each tier gets one slot in the table. Its reward grid is filled, the slot's height is
		// stretched to fit, and the grid is laid out before moving to the next tier.
		for (int i = 0; i < _res.info.rewadinfo.Count; i++)
		{
			tObj = NGUITools.AddChild(tRewardTable.gameObject, tAccuruePointSlot);
			// The first slot hides its separator line so that no line appears above the top row.
			if(i == 0)
				tObj.transform.FindChild("line").gameObject.SetActive(false);
			
			tObj.name = _res.info.rewadinfo[i].orderid.ToString();
			
			tObj.transform.FindChild("grade").GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 49, _res.info.rewadinfo[i].orderid);
			// The last tier shows only its starting point (format 53). Every other tier shows its
			// start–end range (format 50).
			if (i == _res.info.rewadinfo.Count - 1)
			{
				tObj.transform.FindChild("price").GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 53, _res.info.rewadinfo[i].startpoint.ToString("#,##0"));
			}
			else
			{
				tObj.transform.FindChild("price").GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 50, _res.info.rewadinfo[i].startpoint.ToString("#,##0"), _res.info.rewadinfo[i].endpoint.ToString("#,##0"));
			}

			
			UIGrid tReardGrid = tObj.transform.FindChild("grid").GetComponent<UIGrid>();
			// These lists are reset for each tier, so the same hero or equipment is deduplicated
			// only within one tier.
			List<int> tPickHeroList = new List<int>();
			List<int> tPickEquipItemList = new List<int>();
			// tSprite and tPointString are declared outside the loops. A case that does not assign
			// tSprite leaves the previous reward's value in it.
			tPointRewadlist = _res.info.rewadinfo[i].rlist;


			for (int j = 0; j < tPointRewadlist.Count; j++)
			{
				tRewardDesc = tPointRewadlist[j];
				
				// tIsSame is set only by the Hero and Equip cases. When it is true, no slot is
				// created for this entry.
				bool tIsSame = false;
				
				switch (tRewardDesc.type)
				{
					case RewardType.Hero:
						// The first entry for a hero adds its uidx to tPickHeroList. Later entries
						// with the same uidx find it there and are skipped.
						HeroBases tHeroBases = TableManagerCS.instance.HeroTable.FindHeroBase(tRewardDesc.v1);
						for (int h = 0; h < tPickHeroList.Count; h++)
						{
							if (tHeroBases.uidx == tPickHeroList[h])
							{
								tIsSame = true;
								break;
							}
						}

						if (tIsSame == false)
						{
							tPickHeroList.Add(tHeroBases.uidx);
						}
						
						
						// The count matches every entry in the tier by v1, so one slot stands for
						// all copies. Three entries for the same hero give one slot labelled with
						// count 3.
						int tHeroCount = 0;
						for (int h = 0; h < tPointRewadlist.Count; h++)
						{
							if (tHeroBases.uidx == tPointRewadlist[h].v1)
							{
								tHeroCount++;
							}
						}
						
						tSprite = tHeroBases.g_index;

						if (tHeroCount > 0)
						{
							tPointString = SSLocalization.Format("popupCS", 51, tHeroBases.heroname, tHeroCount);
						}
						else
						{
							tPointString = tHeroBases.heroname;
						}

						break;
					case RewardType.Equip:
						EquipItemAbility tEquipItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(tRewardDesc.v1);

						for (int t = 0; t < tPickEquipItemList.Count; t++)
						{
							if (tEquipItemAbility.uidx == tPickEquipItemList[t])
							{
								tIsSame = true;
								break;
							}
						}

						if (tIsSame == false)
						{
							tPickEquipItemList.Add(tEquipItemAbility.uidx);
						}
						
						
						// This counts equipment the same way as heroes, by matching v1 against the
						// ability's uidx across the whole tier.
						int tEquipItemCount = 0;
						for (int t = 0; t < tPointRewadlist.Count; t++)
						{
							if (tEquipItemAbility.uidx == tPointRewadlist[t].v1)
							{
								tEquipItemCount++;
							}
						}
						
						tSprite = tEquipItemAbility.g_index;

						if (tEquipItemCount > 0)
						{
							tPointString = SSLocalization.Format("popupCS", 51, tEquipItemAbility.names, tEquipItemCount);
						}
						else
						{
							tPointString = tEquipItemAbility.names;
						}

						break;
					case RewardType.Gold:
						tPointString = SSLocalization.Format("popupCS", 21, tRewardDesc.v1);
						break;
					case RewardType.DPlayPoint:
						tPointString = SSLocalization.Format("popupCS", 24, tRewardDesc.v1);
						break;
					case RewardType.Gems:
						tPointString = SSLocalization.Format("popupCS", 23, tRewardDesc.v1);
						break;
					case RewardType.Clover:
						tPointString = SSLocalization.Format("popupCS", 36, tRewardDesc.v1);
						break;
					case RewardType.RandomCoupon:
						// Coupon and item cases show the table name with v2 as the amount.
						// Currency cases show v1 as the amount.
						tPointString = SSLocalization.Format("popupCS", 51, TableManagerCS.instance.RandomCouponTable.Find(tRewardDesc.v1).names, tRewardDesc.v2);
						break;
					case RewardType.OptionalCouponGroup:
						tPointString = SSLocalization.Format("popupCS", 51, TableManagerCS.instance.OptionalCouponTable.couponGroupList.Find(row => row.gidx == tRewardDesc.v1).name, tRewardDesc.v2);
						break;
					case RewardType.Ruby:
						tPointString = SSLocalization.Format("popupCS", 39, tRewardDesc.v1);
						break;
					case RewardType.ConsumableItem:
						Item tItem = TableManagerCS.instance.ItemTable.Find(tRewardDesc.v1);
						tSprite = tItem.g_index;
						tPointString = SSLocalization.Format("popupCS", 51, tItem.itmnames, tRewardDesc.v2);
						break;
					case RewardType.SweepTicket:
						tPointString = SSLocalization.Format("popupCS", 40, tRewardDesc.v1);
						break;
					case RewardType.PlayerBuffProducts:
						string tPlayerBuffPotionInfo =  TableManagerCS.instance.PlayerBuffTable.GetBuffPotionInfo(tRewardDesc.v1).names;
						// v2 is read as seconds. Values of 86400 or more are shown in whole days
						// by integer division, so 172800 shows 2 and 90000 shows 1. Smaller values
						// are shown in whole hours, so 5400 shows 1.
						if(tRewardDesc.v2 >= 24*60*60)
						{
							
							int tDayTime = tRewardDesc.v2 / (24*60*60);
							tPointString = SSLocalization.Format("Shop", 258, tPlayerBuffPotionInfo, tDayTime);
						}
						else
						{
							int tHourTime = tRewardDesc.v2 / 3600;
							tPointString = SSLocalization.Format("Shop", 259, tPlayerBuffPotionInfo, tHourTime);
						}
						break;
					case RewardType.PieceItem:
						// The piece-item list is searched by uidx, and its resName is used as the
						// icon sprite.
						PieceItemTable.PieceItemDesc tPieceItemDesc = TableManagerCS.instance.PieceItemTable.pList.Find(row => row.uidx == tRewardDesc.v1);
						tSprite = tPieceItemDesc.resName;
						tPointString = SSLocalization.Format("popupCS", 51, tPieceItemDesc.name, tRewardDesc.v2);
						break; 
					case RewardType.HeroSoul:
						Item tHeroSoul = TableManagerCS.instance.ItemTable.Find(tRewardDesc.v1);
						tSprite = tHeroSoul.g_index;
						tPointString = SSLocalization.Format("popupCS", 51, tHeroSoul.itmnames, tRewardDesc.v2);
						break;
					case RewardType.CraftMaterial:
						Item tCraftMaterial = TableManagerCS.instance.ItemTable.Find(tRewardDesc.v1);
						tSprite = tCraftMaterial.g_index;
						tPointString = SSLocalization.Format("popupCS", 51, tCraftMaterial.itmnames, tRewardDesc.v2);
						break;
					case RewardType.HeroMaterial:
						Item tHeroMaterial = TableManagerCS.instance.ItemTable.Find(tRewardDesc.v1);
						tSprite = tHeroMaterial.g_index;
						tPointString = SSLocalization.Format("popupCS", 51, TableManagerCS.instance.ItemTable.Find(tRewardDesc.v1).itmnames, tRewardDesc.v2);
						break;
					// The types below need no tSprite: their icon comes from setAccureRewardIconSetup.
					// Rune materials and costume enchant points have no name table, so they show the
					// reward title with the reward's count.
					case RewardType.Rune:
						tPointString = TableManagerCS.instance.RuneTable.FindRuneNameByRewardValue(tRewardDesc);
						break;
					case RewardType.RuneMaterial:
					case RewardType.CostumeEncPoint:
						tPointString = SSLocalization.Format("popupCS", 51, ManagerCS.instance.GetRewardTitle(tRewardDesc.type, tRewardDesc.v1, tRewardDesc.v2, tRewardDesc.v3), ManagerCS.instance.GetRewardCount(tRewardDesc.type, tRewardDesc.v1, tRewardDesc.v2, tRewardDesc.v3));
						break;
					case RewardType.OptionalCoupon:
						tPointString = SSLocalization.Format("popupCS", 51, TableManagerCS.instance.OptionalCouponTable.FindCouponGroupDescUseUidx(tRewardDesc.v1).name, tRewardDesc.v2);
						break;
					case RewardType.Costume:
						tPointString = TableManagerCS.instance.CostumeListTable.FindSkinList(tRewardDesc.v1).name;
						break;
				
				}
				
				
				// Duplicates are skipped only after the switch, so the first occurrence's label
				// already carries the total count.
				if (tIsSame == true)
				{
					continue;
				}
				
				tRObj = NGUITools.AddChild(tReardGrid.gameObject, tAccuruePointReward);
				// Entries are named by their index in the tier's full list. When duplicates are
				// skipped, the names can leave gaps, such as 1 and 3.
				tRObj.name = (j + 1).ToString();
				
				// Hero icons load from the 128 icon set. Equip, material, piece and soul rewards
				// load from the item icon set using the sprite chosen in the switch. Every other
				// type is drawn by setAccureRewardIconSetup.
				if (tRewardDesc.type == RewardType.Hero)
				{
					tRObj.transform.FindChild("texture").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, tSprite);
				}
				else if (tRewardDesc.type == RewardType.Equip
				         || tRewardDesc.type == RewardType.HeroMaterial
				         || tRewardDesc.type == RewardType.CraftMaterial
				         || tRewardDesc.type == RewardType.PieceItem
				         || tRewardDesc.type == RewardType.HeroSoul)
				{
					tRObj.transform.FindChild("texture").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tSprite);
				}
				else if (tRewardDesc.type == RewardType.ConsumableItem)
				{
					// Consumable items are looked up again so their group number can be checked.
					// Only group 5000301 uses the item sprite directly.
					Item tItem = TableManagerCS.instance.ItemTable.Find(tRewardDesc.v1);
					
					if (tItem.groupno == 5000301)
					{
						tRObj.transform.FindChild("texture").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tSprite);
					}
					else
					{
						setAccureRewardIconSetup(tRObj.transform, tRewardDesc);
					}
				}
				else
				{
					setAccureRewardIconSetup(tRObj.transform, tRewardDesc);
				}
				tRObj.transform.FindChild("name").GetComponent<UILabel>().text = tPointString;
			}
			
			
			// The slot grows by one grid cell for each reward after the first. With a base height
			// of 100, a cell height of 40 and 3 rewards, the height becomes 100 + 40*2 = 180.
			if (tReardGrid.transform.childCount > 0)
			{
				tObj.transform.GetComponent<UIWidget>().height = (int)tObj.transform.GetComponent<UIWidget>().localSize.y + ((int)tReardGrid.cellHeight * (tReardGrid.transform.childCount - 1));
			}
			tReardGrid.Reposition();
		}
		// The table is laid out once at the end, after every slot's height has been set, so the
		// rows stack using their final sizes.
		tRewardTable.Reposition();

		// Each button's onClick is cleared before its handler is set. This reused popup then holds
		// only the handler from this call.
		tHelpBtn.onClick.Clear();
		EventDelegate.Set(tHelpBtn.onClick, delegate ()
		                  {
			// Sets AccureSystemPopupOpen and hides the black panel, then fills the grid with one
			// row per pointinfo entry (price text and formatted point) before showing the panel.
			AccureSystemPopupOpen = true;
			AccureSystemBlackPanel.SetActive(false);
			
			
			GameObject tPointInfoObj = null;
			for (int i = 0; i < _res.info.pointinfo.Count; i++)
			{
				// The rows are added each time the help button is clicked; nothing in this handler
				// removes earlier rows.
				tPointInfoObj = NGUITools.AddChild(AccureSystemPopupGrid.gameObject, tAccuruePointList);
				tPointInfoObj.transform.FindChild("price").GetComponent<UILabel>().text = _res.info.pointinfo[i].priceinfo;
				tPointInfoObj.transform.FindChild("point").GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 48, _res.info.pointinfo[i].point.ToString("#,##0"));
			}
			
			AccureSystemPopupTrans.gameObject.SetActive(true);
			// The grid is repositioned after the panel is activated, so it lays out the rows just
			// added.
			AccureSystemPopupGrid.Reposition();
		});

		tCloseBtn.onClick.Clear();
		EventDelegate.Set(tCloseBtn.onClick, delegate ()
		                  {
			Select_AccureSystem_CloseBtn();
		});

		tPopupCloseBtn.onClick.Clear();
        EventDelegate.Set(tPopupCloseBtn.onClick, delegate ()
		                  {
			Select_AccureSystem_PopupCloseBtn();
		});


		// The label and remaining seconds are kept in fields so the countdown can run after this
		// method returns. The elapsed accumulator is reset and bAccureSystemStart turns the
		// countdown on.
		AccureSystemTimeLabel  = tTimeLabel;
		AccureSystemSec = _res.remaintimesec;
        fAccureSystemTime = 0f;
        bAccureSystemStart = true;



		// Registration comes last so the depth set at the top used the count from before this
		// popup was added.
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// While bRaidHeroPickDestroy is set, each call adds the frame's deltaTime. With a destroy time
	/// of 3, the popup closes on the first call at which the total reaches 3 seconds. Clearing the
	/// flag afterwards keeps the close from running more than once.
	/// </summary>
	void updateRaidHeroPick()
	{
		if(bRaidHeroPickDestroy == true)
		{
			fRaidHeroPickTickTime += Time.deltaTime;
			if(fRaidHeroPickTickTime >= fRaidHeroPickDestroyTime)
			{
				closeRaidHeroPickPopup();
				bRaidHeroPickDestroy = false;
			}
		}
	}

	void closeRaidHeroPickPopup()
	{
		PressCloseBtn();
	}

	/// <summary>
	/// Shows the picked hero's icon and a grade-and-name label, then starts the auto-close timer
	/// that updateRaidHeroPick advances.
	/// </summary>
	public void SetRaidHeroPickPopup(PopupType _type, ServerCommon.DataTables.HeroBases _herobases, float _fDestroyTime)
	{
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;

		Transform tTrans = transform.FindChild("Camera/panel/result");

		UITexture tHeroIcon = tTrans.FindChild("heroicon").GetComponent<UITexture>();
		UILabel tHeroInfoLabel = tTrans.FindChild("heroname").GetComponent<UILabel>();

		tHeroIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _herobases.g_index);
		tHeroInfoLabel.text = SSLocalization.Format("BossRaidUI", 245, _herobases.grade, _herobases.heroname);

		// The tick total is reset before the flag is set, so a popup object that is reused starts
		// timing from zero.
		fRaidHeroPickTickTime = 0.0f;
		fRaidHeroPickDestroyTime = _fDestroyTime;
		bRaidHeroPickDestroy = true;

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// This overload passes a team-info string and auto-skill data to
	/// PopupArenaTeamInfo.InitDefenseUI. The overload below passes hero and pet arrays, with a
	/// setup callback, to InitReadyUI.
	/// </summary>
	public void SetArenaTeamInfoPopup(PopupType _type, string _titleLabel, string _teaminfo, WorldArenaTeamExtInfo _autoskillinfo)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupArenaTeamInfo tPAT = this.GetComponent<PopupArenaTeamInfo>();
		tPAT.InitDefenseUI(this, _titleLabel, _teaminfo, _autoskillinfo);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	public void SetArenaTeamInfoPopup(PopupType _type, string _titleLabel, HeroCompanion[] _herolist, ServerCommon.Pets.PetCompanion[] _petlist, delegatePopupMessage _setupMethod)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupArenaTeamInfo tPAT = this.GetComponent<PopupArenaTeamInfo>();
		tPAT.InitReadyUI(this, _titleLabel, _herolist, _petlist, _setupMethod);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// PopupArenaSimpleTeamInfo gets the player's country, server, level, nickname and team JSON.
	/// DestroyTime is set to 10, but this method does not read that field.
	/// </summary>
	public void SetArenaSimpleTeamInfoPopup(PopupType _type, string _country, int _serverid, int _userlv, string _nickname, string _teamJson)
	{
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupArenaSimpleTeamInfo tPAT = this.GetComponent<PopupArenaSimpleTeamInfo>();
		tPAT.Init(this, _country, _serverid, _userlv, _nickname, _teamJson);

		DestroyTime = 10f;

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}


	public void SetArenaHeroInfoPopup(PopupType _type, HeroBases _herobase, WorldArenaTeamOverviewNode _node)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupArenaHeroInfo tPAH = this.GetComponent<PopupArenaHeroInfo>();
		tPAH.Init(this, _herobase, _node);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	public void SetArenaGradeInfoPopup(PopupType _type, int _curGrade)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupArenaGradeInfo tPAG = this.GetComponent<PopupArenaGradeInfo>();
		tPAG.Init(this, _curGrade);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// The popup type is fixed to TeamBuff rather than passed in. _bTeamManagement defaults to
	/// false and is passed straight through to PopupTeamBuffRenewal.Init.
	/// </summary>
	public void SetTeamBuffPopup(List<long> _curHeroList, TeamBuffHeroAutoSettingDlg _autoEquipDlg, bool _bTeamManagement = false)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = PopupType.TeamBuff;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupTeamBuffRenewal tPTL = this.GetComponent<PopupTeamBuffRenewal>();
		tPTL.Init(_curHeroList, _autoEquipDlg, _bTeamManagement);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// The three SetTeamBuffCheckPopup overloads differ only in their input: a buff description
	/// with a return delegate, a buff info with a register delegate, or a hero-id list with a
	/// register delegate. Each forwards its arguments to the matching SetTeamBuffInfo overload and
	/// fixes the type to TeamBuffCheck.
	/// </summary>
	public void SetTeamBuffCheckPopup(HeroTeamBuffDesc _teambuff, TeamBuffCheckPopupState _state, Return_HeroTeamBuffDescDelegate _returnDlg)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = PopupType.TeamBuffCheck;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupTeamBuffRenewalCheck tPIR = this.GetComponent<PopupTeamBuffRenewalCheck>();
		tPIR.SetTeamBuffInfo(_teambuff, _state, _returnDlg);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	public void SetTeamBuffCheckPopup(TeamBuffInfo _teambuff, TeamBuffCheckPopupState _state, HeroTeamBuff_RegisterDelegate _regDlg)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = PopupType.TeamBuffCheck;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupTeamBuffRenewalCheck tPIR = this.GetComponent<PopupTeamBuffRenewalCheck>();
		tPIR.SetTeamBuffInfo(_teambuff, _state, _regDlg);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	public void SetTeamBuffCheckPopup(List<int> _herolist, TeamBuffCheckPopupState _state, HeroTeamBuff_RegisterDelegate _regDlg)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = PopupType.TeamBuffCheck;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupTeamBuffRenewalCheck tPIR = this.GetComponent<PopupTeamBuffRenewalCheck>();
		tPIR.SetTeamBuffInfo(_herolist, _state, _regDlg);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	public void SetSynastryDetailPopup(PopupType _type, int _synastry)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupSynastryDetail psdetail = this.GetComponent<PopupSynastryDetail>();
		psdetail.Init(this, _synastry);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// Two labelled buttons and their delegates are handed to PopupOKButton3. The popup's own
	/// Btn1Dlg and Btn2Dlg stay null.
	/// </summary>
	public void SetOkButtonTriple(PopupType _type, string _msg, string _btn1msg, string _btn2msg, delegatePopupMessage _btn1msgdlg, delegatePopupMessage _btn2msgdlg)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupOKButton3 tPOB = this.GetComponent<PopupOKButton3>();
		tPOB.Init(this, _msg, _btn1msg, _btn2msg, _btn1msgdlg, _btn2msgdlg);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// The message, reward type, display value and two button delegates are forwarded to
	/// PopupResOKCLR. The popup's own delegates stay null.
	/// </summary>
	public void SetResOKCLRPopup(PopupType _type, string _msg, RewardType _rewardtype, string _value, delegatePopupMessage _btn1dlg, delegatePopupMessage _btn2dlg)
	{
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupResOKCLR tPOB = this.GetComponent<PopupResOKCLR>();
		tPOB.Init(this, _msg, _rewardtype, _value, _btn1dlg, _btn2dlg);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// midx and the optional-coupon reward list go to PopupPickingEquipItem, which builds the
	/// picking view.
	/// </summary>
	public void SetPickingEquipItemPopup(PopupType _type, long midx, List<DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc> _conList)
	{		
		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupPickingEquipItem tPER = this.GetComponent<PopupPickingEquipItem>();
		
		tPER.Init(this, midx, _conList);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	#endregion

	public void SetArenaPetInfoPopup(PopupType _type, PetPrime _petbases, WorldArenaTeamOverviewNode _node)
	{		
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = _type;
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupArenaPetInfo tPAH = this.GetComponent<PopupArenaPetInfo>();
		tPAH.Init(this, _petbases, _node);
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Checks the typed nickname when button 1 is pressed and sends it according to the current UI
	/// screen. The popup type is OK, and Btn2Dlg is null.
	/// </summary>
	public void SetNickChangePopup(long pidx, delegateReceiveMessage dlg)
	{
		this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, (float)(PopupManager.CurrentPops.Count + 1) * -5f);
		this._PType = PopupType.OK;
		
		Btn1Dlg = delegate()
		{
			// The checks run in order and each one returns after showing its own error popup.
			// First, text equal to the Shop 262 localized string is reported as a length error.
			// Then the name must pass CheckValidText, and finally the name-abuse filter.
			if(ItemName.text == SSLocalization.Format("Shop", 262))
			{
				PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.NotAllowedNameLength));
				return;
			}
			if(CheckValidText(ItemName.text) == false)
			{
				PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.NotAllowedName));
				return;
			}
			if(TableManagerCS.instance.AbuseTextFilterTable.ContainsAbuseTextOfName( ItemName.text ) == true )
			{	// 사용할 수 없는 문자열이 닉네임으로 들어온 경우
				PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ErrorCode.NotAllowedName));
				return;
			}

			UIController tUICon = GameObject.Find("UIObject").GetComponent<UIController>();
	
			// Only the Shop and PostBox screens send anything. On any other screen, pressing the
			// button does nothing after validation.
			if(tUICon.State == UIState.Shop)
			{
				// The two branches order their lists differently. Shop sends the name, pidx cast
				// to int, and the daily-buy-limit flag. PostBox passes pidx as a long, then the
				// name.
				List<object> list = new List<object>();
				list.Add(ItemName.text);
				list.Add((int)pidx);
				list.Add(ManagerCS.instance.GetShopCashProduct.bShopDailyBuyLimit);

				// The name is stored on RenewalStoreUI before the request is sent, and dlg
				// receives the response.
				tUICon.CurStateObject.GetComponent<RenewalStoreUI>().tmpNick = ItemName.text;

				NetworkCS.instance.Connect(PacketType.Rename_AccountNickNameRequestParameter, list, dlg, false);
			}
			else if(tUICon.State == UIState.PostBox)
			{
				List<object> list = new List<object>();
				list.Add(pidx);
				list.Add(ItemName.text);

				tUICon.CurStateObject.GetComponent<PostBoxUI>().PickingRenameNetwork(list);
			}
		};
		Btn2Dlg = null;
		
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
}
