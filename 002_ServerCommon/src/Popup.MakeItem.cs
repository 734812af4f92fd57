/*
 * Builds and runs an equipment crafting popup. SetMakeItem fills a category table (SetItemPos[0])
 * with one row per plan sheet, each holding a label per crafting plan, and fills a grid
 * (SetItemPos[3]) with one icon per owned craft material. Both kinds of entry call
 * SetMakeItemRightPop2 on click, and the SetItemPos[2] toggle decides whether that call fills the
 * right panel (SetItemPos[1]) with its "making" view or its "sell" view. SetMakeItemRightPop
 * collapses the table, recolors the plan labels and resets the panel to its "text" view. Every
 * GetPlanDetail call overwrites the shared UIController.MakeItemPlanDesc, and SellObj and
 * MakeItemUIdx carry the selection between clicks.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon;
 
public partial class Popup : MonoBehaviour 
{
	public void SetMakeItem()
	{ 
		// Places the popup in front of the ones already open, 5 units nearer per popup. With 2
		// popups registered, z = (2+1) * -5 = -15. The count is read here, before this popup is
		// added to CurrentPops near the end of the method.
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count+1) * -5.0f);
		_PType = PopupType.MAKEITEM2;

		GameObject obj1 = (GameObject)Resmanager.Load("UI/ListItem/MakeItemList1", "prefab");
		GameObject obj2 = (GameObject)Resmanager.Load("UI/ListItem/MakeItemList2", "prefab");

		UIController _uiController		= GameObject.Find("UIObject").GetComponent<UIController>();	
		// Holds one flag per plan sheet. isHaveEnoughPlanCounter rises once per outer iteration,
		// so it always equals i. A flag becomes true when at least one plan in that sheet has
		// enough materials.
		bool[] isHaveEnoughPlan			= new bool[TableManagerCS.instance.EquipCraftingPlanTable.plansheet.Count];
		int isHaveEnoughPlanCounter = 0;

		for(int i = 0; i < TableManagerCS.instance.EquipCraftingPlanTable.plansheet.Count; i++)//왼쪽 카테고리 갯수만큼
		{
			GameObject go = NGUITools.AddChild(SetItemPos[0].gameObject, obj1); 
			go.transform.FindChild("plus/Label").GetComponent<UILabel>().text = TableManagerCS.instance.EquipCraftingPlanTable.plansheet[i].names;
			// The row name drives the alphabetic UITable sort set after the loop. idx 7 gives
			// "1_07", and the zero padding keeps "1_10" after "1_09".
			go.name = "1_" + string.Format("{0:00}", TableManagerCS.instance.EquipCraftingPlanTable.plansheet[i].idx);

			// During the equipment crafting tutorial, the sheet with idx 1 is renamed "0", so it
			// sorts ahead of every "1_" row, and it becomes the tween target "makeicon".
			if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.EquipCrafting && 
			   TableManagerCS.instance.EquipCraftingPlanTable.plansheet[i].idx == 1)
			{
				go.name = "0";
				go.tag	= "TUTORIAL";
				go.AddComponent<TutorialObject>();
				go.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.Tween;
				go.GetComponent<TutorialObject>().idx	= "makeicon";
			}

			// Collects the plans whose treeGroupNo matches this sheet. FindAll runs the lambda at
			// once, so the captured loop variable i still holds the current sheet index.
			List<EquipCraftingPlanBasicDesc> tab = TableManagerCS.instance.EquipCraftingPlanTable.planlist.FindAll((row) => { return (row.treeGroupNo == TableManagerCS.instance.EquipCraftingPlanTable.plansheet[i].idx); });
			GameObject childInfo = null;

			for( int j = 0 ; j < tab.Count ; j++)
			{	
				// Builds the plan's detail against the owned items and craft materials. The result
				// is written to the shared controller field, so after the loop that field holds
				// the last plan processed.
				_uiController.MakeItemPlanDesc = TableManagerCS.instance.EquipCraftingPlanTable.GetPlanDetail(TableManagerCS.instance.ItemTable, TableManagerCS.instance.EquipItemTable, _uiController.GetEnterLobby.items, _uiController.GetEnterLobby.CraftMaterialList, tab[j].planNo);
				childInfo = NGUITools.AddChild(go.transform.FindChild("tween/Grid").gameObject, obj2); 
				EquipItemAbility info = TableManagerCS.instance.EquipItemTable.FindAbility(tab[j].equipgroup);
				
				// SetMakeItemRightPop2 later passes this name through int.Parse to FindAbility.
				// iBuffer keeps the plan number, which becomes planidx there.
				childInfo.name = _uiController.MakeItemPlanDesc.basicinfo.planNo.ToString();
				childInfo.GetComponent<IntBuffer>().iBuffer = tab[j].planNo;

				if(_uiController.MakeItemPlanDesc.IsHaveEnoughMaterials())
				{
					// sBuffer keeps the color prefix and sBuffer2 the bare name, so the selection
					// highlight can be undone later by joining the two. Craftable plans get the
					// light tag [FFF8E7], and the others get the dark tag [433E31].
					childInfo.GetComponent<IntBuffer>().sBuffer = "[FFF8E7]";
					childInfo.GetComponent<IntBuffer>().sBuffer2 = _uiController.MakeItemPlanDesc.productinfo.names;
					childInfo.GetComponent<UILabel>().text = "[FFF8E7]" + _uiController.MakeItemPlanDesc.productinfo.names;
					isHaveEnoughPlan[isHaveEnoughPlanCounter] = true;
				}
				else
				{
					childInfo.GetComponent<IntBuffer>().sBuffer =  "[433E31]";
					childInfo.GetComponent<IntBuffer>().sBuffer2 = _uiController.MakeItemPlanDesc.productinfo.names;
					childInfo.GetComponent<UILabel>().text = "[433E31]" + _uiController.MakeItemPlanDesc.productinfo.names;
				}
				// The plan with number 1 becomes the second tutorial step "makeicon2" and is
				// marked as a Trigger rather than a Tween.
				if(tab[j].planNo == 1)
				{
					childInfo.tag = "TUTORIAL";
					childInfo.AddComponent<TutorialObject>();
					childInfo.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.Trigger;
					childInfo.GetComponent<TutorialObject>().idx	= "makeicon2";
				}
				// EventDelegate.Set replaces any existing onClick handlers, so each label has
				// exactly one click handler.
				EventDelegate.Set(childInfo.GetComponent<UIEventTrigger>().onClick, SetMakeItemRightPop2);

			}

			// Dims the sheet header (sprite, label outline and background) when none of its plans
			// can be crafted with the materials on hand.
			if(!isHaveEnoughPlan[isHaveEnoughPlanCounter])
			{
				go.transform.FindChild("plus/Sprite").GetComponent<UISprite>().color = DefineClass.getColor(133,118,95,255);
				go.transform.FindChild("plus/Label").GetComponent<UILabel>().effectColor = DefineClass.getColor(118,94,36,255);
				go.transform.FindChild("plus").GetComponent<UISprite>().color = DefineClass.getColor(53,30,4,255);
			}

			isHaveEnoughPlanCounter++;
		}

		// repositionNow asks NGUI to lay out the rows by name on its next update, which places the
		// tutorial row "0" first.
		SetItemPos[0].GetComponent<UITable>().sorting = UITable.Sorting.Alphabetic;
		SetItemPos[0].GetComponent<UITable>().repositionNow = true;

		GameObject childInfo2 = null;
		 
		// Adds one icon per owned craft material, named by its manidx. The sell branch of
		// SetMakeItemRightPop2 parses that name back with long.Parse, so the name must stay a
		// plain number.
		for( int j = 0 ; j < _uiController.GetEnterLobby.CraftMaterialList.Count ; j++)
		{ 
			childInfo2 = NGUITools.AddChild(SetItemPos[3].gameObject, ManagerCS.instance.IconC);
			childInfo2.GetComponent<IconManage>().SetIconMaterialLabel2(_uiController.GetEnterLobby.CraftMaterialList[j],false);
			childInfo2.name = _uiController.GetEnterLobby.CraftMaterialList[j].manidx.ToString();
			childInfo2.GetComponent<IconManage>().uidx = _uiController.GetEnterLobby.CraftMaterialList[j].manidx;
			EventDelegate.Set(childInfo2.GetComponent<UIEventTrigger>().onClick, SetMakeItemRightPop2);
		}
		
		SetItemPos[3].GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
		SetItemPos[3].GetComponent<UIGrid>().repositionNow = true; 
	  
		Btn1Dlg = null;
		Btn2Dlg = null;
		 
		 
		// Closes small popups, registers this popup as open, then reorders the cameras so the
		// popup is drawn with the others.
		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);		
		PopupManager.instance.SortCamera();
	}
	 
	/// <summary>
	/// Collapses every category row: the tween is played forward, rewound and its object hidden.
	/// The plan labels are then recolored by position, which needs the table children in plansheet
	/// order and each Grid's children in FindAll order. GetChild(i) and GetChild(j) do not look
	/// them up by name.
	/// </summary>
	public void SetMakeItemRightPop()
	{
		for(int i = 0; i < SetItemPos[0].transform.childCount; i++)
		{
			UIPlayTween pt = SetItemPos[0].transform.GetChild(i).GetComponent<UIPlayTween>();
			TweenScale ts = SetItemPos[0].transform.GetChild(i).FindChild("tween").GetComponent<TweenScale>();

			if(ts != null)
			{
				ts.PlayForward();
				ts.ResetToBeginning();
				ts.gameObject.SetActive(false); 
			} 
		} 

		UIController _uiController		= GameObject.Find("UIObject").GetComponent<UIController>();	 

		for(int i = 0; i < TableManagerCS.instance.EquipCraftingPlanTable.plansheet.Count; i++)
		{
			PlanSheet tab = TableManagerCS.instance.EquipCraftingPlanTable.plansheet[i];

			List<EquipCraftingPlanBasicDesc> tab2 = TableManagerCS.instance.EquipCraftingPlanTable.planlist.FindAll((row) => { return (row.treeGroupNo == tab.idx); });
			Transform childInfo = SetItemPos[0].transform.GetChild(i).FindChild("tween/Grid");
			 
			for( int j = 0 ; j < tab2.Count ; j++)
			{
				// Overwrites the shared MakeItemPlanDesc for every plan again, so afterwards it
				// refers to the last plan in the last sheet, not to the one the player selected.
				_uiController.MakeItemPlanDesc = TableManagerCS.instance.EquipCraftingPlanTable.GetPlanDetail(TableManagerCS.instance.ItemTable, TableManagerCS.instance.EquipItemTable, _uiController.GetEnterLobby.items, _uiController.GetEnterLobby.CraftMaterialList, tab2[j].planNo);
				Transform childInfo2 = childInfo.GetChild(j);

				if(_uiController.MakeItemPlanDesc.IsHaveEnoughMaterials())
				{
					childInfo2.GetComponent<IntBuffer>().sBuffer = "[FFF8E7]";
					childInfo2.GetComponent<IntBuffer>().sBuffer2 = _uiController.MakeItemPlanDesc.productinfo.names;
					childInfo2.GetComponent<UILabel>().text = "[FFF8E7]" + _uiController.MakeItemPlanDesc.productinfo.names;
				}
				else
				{
					childInfo2.GetComponent<IntBuffer>().sBuffer =  "[433E31]";
					childInfo2.GetComponent<IntBuffer>().sBuffer2 = _uiController.MakeItemPlanDesc.productinfo.names;
					childInfo2.GetComponent<UILabel>().text = "[433E31]" + _uiController.MakeItemPlanDesc.productinfo.names;
				} 
			}
		}

		// Hides the crafting and selling views and shows the placeholder text, so nothing stays
		// selected.
		SetItemPos[1].transform.FindChild("making").gameObject.SetActive(false);
		SetItemPos[1].transform.FindChild("sell").gameObject.SetActive(false);
		SetItemPos[1].transform.FindChild("text").gameObject.SetActive(true);
	}

	/// <summary>
	/// Click handler shared by plan labels and material icons. UIEventTrigger.current is the
	/// clicked object, and its name and IntBuffer identify the plan or material.
	/// </summary>
	public void SetMakeItemRightPop2()
	{
		UIController _uiController		= GameObject.Find("UIObject").GetComponent<UIController>();	 

		if(SetItemPos[2].GetComponent<UIToggle>().value == true)
		{
			// Restores the previously highlighted label from its buffers, then highlights the new
			// one in [FF9A1C]. SellObj is null on the first click, so there is nothing to restore
			// then.
			if(SellObj != null) SellObj.GetComponent<UILabel>().text = SellObj.GetComponent<IntBuffer>().sBuffer + SellObj.GetComponent<IntBuffer>().sBuffer2;
			SellObj = UIEventTrigger.current.gameObject;
			SellObj.GetComponent<UILabel>().text = "[FF9A1C]" + SellObj.GetComponent<IntBuffer>().sBuffer2;

			EquipItemAbility table = TableManagerCS.instance.EquipItemTable.FindAbility(int.Parse(UIEventTrigger.current.name)); 
			int	planidx = UIEventTrigger.current.GetComponent<IntBuffer>().iBuffer;

			SetItemPos[1].transform.FindChild("making").gameObject.SetActive(true);
			SetItemPos[1].transform.FindChild("sell").gameObject.SetActive(false);
			SetItemPos[1].transform.FindChild("text").gameObject.SetActive(false);

			GameObject MakingContents = SetItemPos[1].transform.FindChild("making").gameObject;

			// Loads the clicked plan into the shared field. The make-button closures below read
			// _uiController.MakeItemPlanDesc when they run, so a later overwrite (for example by
			// SetMakeItemRightPop) changes what gets committed.
			_uiController.MakeItemPlanDesc = TableManagerCS.instance.EquipCraftingPlanTable.GetPlanDetail(TableManagerCS.instance.ItemTable, TableManagerCS.instance.EquipItemTable,_uiController.GetEnterLobby.items, _uiController.GetEnterLobby.CraftMaterialList, planidx);
			MakingContents.transform.FindChild("item_info/name").GetComponent<UILabel>().text = _uiController.MakeItemPlanDesc.productinfo.names;

			// Destroys the old icon at once rather than at the end of the frame, so the new icon
			// added next is the only child of that slot.
			if(MakingContents.transform.FindChild("item_info/icon").childCount > 0)
			{
				DestroyImmediate(MakingContents.transform.FindChild("item_info/icon").GetChild(0).gameObject);
			}

			GameObject go = NGUITools.AddChild(MakingContents.transform.FindChild("item_info/icon").gameObject, ManagerCS.instance.IconC);
			go.GetComponent<IconManage>().SetEquipIcon(_uiController.MakeItemPlanDesc.productinfo.uidx,0.55f);

			// result[0] is the prime option's label, result[1] its lowest value and result[2] its
			// highest. For "10" and "15", plantype 1 shows "+10 ~ +15" and plantype 2 shows "+10%
			// ~ +15%". Equal values show a single "+10".
			List<string> result = _uiController.MakeItemPlanDesc.productinfo.GetPrimeOptTooltipEx(TableManagerCS.instance.EquipItemTable);
			ItemToolTips[0].gameObject.SetActive(true);
			ItemToolTipsValue[0].gameObject.SetActive(true);
			ItemToolTips[0].text = result[0];
			ItemToolTipsValue[0].text = "+" + result[1];
			
			int plantype = TableManagerCS.instance.EquipCraftingPlanTable.planlist.Find((row) => { return (row.planNo == planidx); }).plantype;
			if(plantype == 1)
			{
				if(result[1] != result[2])
				{
					ItemToolTipsValue[0].text += " ~"; 
					ItemToolTipsValue[0].text += " +" + result[2];
				} 
			}
			else if(plantype == 2)
			{
				if(result[1] != result[2])
				{
					ItemToolTipsValue[0].text += "% ~"; 
					ItemToolTipsValue[0].text += " +" + result[2] + "%";
				} 
			}

			// Each line has the form label■value and fills one tooltip row. Rows beyond the line
			// count are hidden. A product of rarity 3 shows "???" in place of every value, which
			// the inline comment describes as an unidentified-item check.
			List<string> result2 = _uiController.MakeItemPlanDesc.productinfo.GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);

			for(int i = 0 ; i < SetItemToolTips.Length ; i++)
			{
				if( i < result2.Count)
				{
					string[] item = result2[i].Split(new char[] { '■' });
					
					SetItemToolTips[i].gameObject.SetActive(true);
					SetItemToolTipsValue[i].gameObject.SetActive(true); 
					SetItemToolTips[i].text = item[0];

					//미확인 아이템 체크
					unchecked 
					{
						if(_uiController.MakeItemPlanDesc.productinfo.rarity == 3)
							{ SetItemToolTipsValue[i].text = "???";}
						else{SetItemToolTipsValue[i].text = item[1];}		
					}
				}
				else
				{
					SetItemToolTips[i].gameObject.SetActive(false);
					SetItemToolTipsValue[i].gameObject.SetActive(false); 
				}
			}  
			
			GameObject icon = (GameObject)Resmanager.Load("UI/Icon/IconGauge", "prefab"); 
			// Empties every material slot first, because the new plan may use fewer slots than the
			// previous one.
			for(int i = 0 ; i < MakeMaterialRes.Count ; i++)
			{ 
				if(MakeMaterialRes[i].transform.childCount > 0)
				{
					DestroyImmediate(MakeMaterialRes[i].transform.GetChild(0).gameObject);
				} 
			}

			// Zero means no designated equipment has been chosen yet. The make button refuses
			// plantype 2 while the value is zero.
			MakeItemUIdx = 0;
			// Requires MakeMaterialRes to have at least as many slots as the plan has materials,
			// since slot i is indexed directly.
			for(int i = 0 ; i < _uiController.MakeItemPlanDesc.materiallist.Count ; i++)
			{	
				GameObject go2 = NGUITools.AddChild(MakeMaterialRes[i].gameObject, icon); 
				// For plantype 2, slot 0 is an equipment picker rather than a material. Its
				// callback reads SellObj from the popup named "New_PopupEquip3(Clone)" and stops
				// if nothing was picked. Otherwise it shows that item in slot 0 as 1/1 and stores
				// its manidx in MakeItemUIdx.
				if(plantype == 2 && i == 0)//지정 장비 합성
				{
					go2.transform.FindChild("IconBack/CharIcon/plus_equip").gameObject.SetActive(true);
					go2.transform.FindChild("IconBack/gauge/front").gameObject.SetActive(false);
					go2.transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = SSLocalization.Get("heroEquip",123);
					EventDelegate.Set(go2.GetComponent<UIEventTrigger>().onClick, 
		
					    delegate() 
					    {  
							PopupManager.instance.MakeSelectMakeEquipMaterialPopup(_uiController.MakeItemPlanDesc, 
						                                       delegate()
						           { 
									//아이템 선택해서 합침
									GameObject Bufferobj = GameObject.Find("New_PopupEquip3(Clone)");
									if(Bufferobj.GetComponent<Popup>().SellObj == null) return;

									long target = Bufferobj.GetComponent<Popup>().SellObj.GetComponent<IconManage>().uidx;

									MakeMaterialRes[0].transform.FindChild("IconGauge(Clone)/IconBack/CharIcon/plus_equip").gameObject.SetActive(false);
									MakeMaterialRes[0].transform.FindChild("IconGauge(Clone)/IconBack/gauge/front").gameObject.SetActive(true);
									MakeMaterialRes[0].transform.FindChild("IconGauge(Clone)/IconBack/gauge/value").GetComponent<UILabel>().text = "1/1"; 
									MakeMaterialRes[0].transform.FindChild("IconGauge(Clone)").GetComponent<IconManage>().SetEquipIcon(_uiController.GetEnterLobby.items.Find(row => row.manidx == target),0f);

									MakeItemUIdx = target;
									}
								);
						    }


						);
				}
				else//일반 합성
				{
					// Regular material slot. Materials get a plain background and the
					// SelectMaterialIcon handler. Equipment gets a background and stars for its
					// grade and the SelectEquipIcon handler. go2 is freshly created, so Add starts
					// from an empty handler list.
					IconManage IM = go2.GetComponent<IconManage>(); 
					IM.idx = _uiController.MakeItemPlanDesc.materiallist[i].itmidx;

					//재료 연동
					if(_uiController.MakeItemPlanDesc.materiallist[i].category == ItemCategos.Material)
					{
						IM.SetBackGround(0);
						IM.SetStar(0,0.0f);
						go2.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate (SelectMaterialIcon));
					}
					else if(_uiController.MakeItemPlanDesc.materiallist[i].category == ItemCategos.Equipments)
					{
						IM.SetBackGround(TableManagerCS.instance.EquipItemTable.FindAbility(_uiController.MakeItemPlanDesc.materiallist[i].itmidx).grade);
						IM.SetStar(TableManagerCS.instance.EquipItemTable.FindAbility(_uiController.MakeItemPlanDesc.materiallist[i].itmidx).grade,0.55f);
						go2.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate (SelectEquipIcon));
					}

					go2.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _uiController.MakeItemPlanDesc.materiallist[i].iconname);
					go2.transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = _uiController.MakeItemPlanDesc.materiallist[i].ownCnt + "/" + _uiController.MakeItemPlanDesc.materiallist[i].itemCnt;
					// Shows own/needed and fills the gauge by the same ratio. Owning 3 of 5 gives
					// "3/5" and a value of 0.6. The casts make this float division, so 7 of 5
					// gives 1.4 rather than an integer result.
					go2.transform.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = (float)_uiController.MakeItemPlanDesc.materiallist[i].ownCnt / (float)_uiController.MakeItemPlanDesc.materiallist[i].itemCnt;
				}
			}	 

			//이벤트
			ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, PacketType.CommitEquipCraftingRequestParameter, false);
			ManagerCS.instance.SetDiscountEventTooltip(transform.FindChild("Camera/Anchor/Panel/board/right/making/discount").gameObject, false);

			// The base cost comes from the plan. GetDiscountPrice applies the active equipment
			// discount set up above, and the button shows the discounted figure.
			int price = _uiController.MakeItemPlanDesc.basicinfo.needGold;

			ManagerCS.instance.SetDiscountTempPrice(price); 
			ManagerCS.instance.SetDiscountTempFormat(SSLocalization.Format("heroEquip",104, "{0}"));

			int discount = ManagerCS.instance.GetDiscountPrice(price); 

			ManagerCS.instance.SetDiscountEventLabel( MakingContents.transform.FindChild("make/Label").GetComponent<UILabel>() , SSLocalization.Format("heroEquip",104, discount) , SSLocalization.Format("heroEquip",104, price) );
			
			MakingContents.transform.FindChild("make/Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip",104, discount);
			 
			// Replaces the make handler on every plan click, so only the latest plan's closure
			// runs. plantype and price are fixed per click, while MakeItemPlanDesc is read when
			// the button is pressed.
			EventDelegate.Set(MakingContents.transform.FindChild("make").GetComponent<UIButton>().onClick,delegate() 
		    {
				// The tutorial skips every check and the confirmation. It sends the plan number,
				// an empty equipment list and one use node for every material, whatever its
				// category.
				if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.EquipCrafting)
				{
					List<object> items = new List<object>();
					items.Add(_uiController.MakeItemPlanDesc.basicinfo.planNo);
					
					List<CommitEquipCraftingRequestParameter.UseNode> list2 = new List<CommitEquipCraftingRequestParameter.UseNode>();

					for(int i = 0 ; i < _uiController.MakeItemPlanDesc.materiallist.Count ; i++)
					{
						CommitEquipCraftingRequestParameter.UseNode BufferObject2 = new CommitEquipCraftingRequestParameter.UseNode();
						BufferObject2.category = _uiController.MakeItemPlanDesc.materiallist[i].category;
						BufferObject2.iainfo = _uiController.MakeItemPlanDesc.materiallist[i].ialink;
						
						list2.Add(BufferObject2);
					}
					
					items.Add(new List<EquipItemContext>());
					items.Add(list2);
				
					// The request payload order is plan number, equipment list, then use nodes,
					// the same order the regular path builds further down.
					NetworkCS.instance.Connect(PacketType.CommitEquipCraftingRequestParameter, items, _uiController.CurStateObject.GetComponent<EquipEXUI>().MakeItemNetDlg, false); 
					SoundPlay.instance.Play(115,SOUND_TYPE.EFFECT_TYPE,0);
				}
				else
				{
					//정규 장비 합성
					if(plantype == 1) 
					{
						// Checks run in this order: materials (and the chosen item for plantype
						// 2), gold, inventory space, and finally confirmation. The first failure
						// shows a message and stops.
						if(!_uiController.MakeItemPlanDesc.IsHaveEnoughMaterials())
						{ 
							        PopupManager.instance.MakePopup(PopupType.ITEMSELL2, SSLocalization.Get("Hero_Equip",49));
							        return;
						}
					}
					//지정 장비 합성
					else if(plantype == 2) 
					{
						if(MakeItemUIdx == 0)
						{ 
							PopupManager.instance.MakePopup(PopupType.ITEMSELL2, SSLocalization.Get("Hero_Equip",78));
							return;
						}
						
						if(!_uiController.MakeItemPlanDesc.IsHaveEnoughMaterialsExistEquip())
						{ 
							PopupManager.instance.MakePopup(PopupType.ITEMSELL2, SSLocalization.Get("Hero_Equip",49));
							return;
						}
					}

					// Compares the discounted price, not the base price, with the player's gold.
					// If gold is short, the popup also receives GoStoreGold as its callback.
					if(ManagerCS.instance.GetDiscountPrice(price) > _uiController._FinaceObject._Finance.gold) 
					{
						PopupManager.instance.MakePopup(PopupType.ITEMSELL2, SSLocalization.Get("HeroUpgrade",22), _uiController._FinaceObject.GoStoreGold);
					}
					else
					{
						// Inventory counts as full once items.Count reaches itemMaxCapacity,
						// because crafting adds an item.
						if(_uiController.GetEnterLobby.items.Count >= _uiController.GetEnterLobby.itemMaxCapacity)
						{
							PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Mail",14));
						}
						else
						{
							// Builds and sends the request only after the player confirms the
							// dialog, which shows the product name and the discounted price.
							PopupManager.instance.MakePopup(PopupType.ITEMSELL, string.Format(SSLocalization.Get("Hero_Equip",50), _uiController.MakeItemPlanDesc.productinfo.names, ManagerCS.instance.GetDiscountPrice(price) ) , delegate()
						    {  
								List<object> items = new List<object>();
								items.Add(_uiController.MakeItemPlanDesc.basicinfo.planNo);
																
								List<EquipItemContext> BufferObject = new List<EquipItemContext>();
								List<CommitEquipCraftingRequestParameter.UseNode> list2 = new List<CommitEquipCraftingRequestParameter.UseNode>();

								//정규 장비 합성
								if(plantype == 1)
								{
									// For plantype 1, each equipment requirement becomes the first
									// owned item with that table idx, or null if none is found.
									// Material requirements become use nodes.
									for(int i = 0 ; i < _uiController.MakeItemPlanDesc.materiallist.Count ; i++)
									{
										if(_uiController.MakeItemPlanDesc.materiallist[i].category == ItemCategos.Equipments)
										{
											BufferObject.Add(_uiController.GetEnterLobby.items.Find(row => row.idx == _uiController.MakeItemPlanDesc.materiallist[i].itmidx));
										}
										else if(_uiController.MakeItemPlanDesc.materiallist[i].category == ItemCategos.Material)
										{
											CommitEquipCraftingRequestParameter.UseNode BufferObject2 = new CommitEquipCraftingRequestParameter.UseNode();
											BufferObject2.category = _uiController.MakeItemPlanDesc.materiallist[i].category;
											BufferObject2.iainfo = _uiController.MakeItemPlanDesc.materiallist[i].ialink;

											list2.Add(BufferObject2);
										}
									}
								}
								//지정 장비 합성
								else if(plantype == 2)
								{ 
									// For plantype 2, the picked item, looked up by its manidx, is
									// the only equipment sent. Equipment requirements are skipped,
									// and all other requirements become use nodes.
									BufferObject.Add(_uiController.GetEnterLobby.items.Find(row => row.manidx == MakeItemUIdx));
									
									for(int i = 0 ; i < _uiController.MakeItemPlanDesc.materiallist.Count ; i++)
									{
										if(_uiController.MakeItemPlanDesc.materiallist[i].category != ItemCategos.Equipments)
										{
											CommitEquipCraftingRequestParameter.UseNode BufferObject2 = new CommitEquipCraftingRequestParameter.UseNode();
											BufferObject2.category = _uiController.MakeItemPlanDesc.materiallist[i].category;
											BufferObject2.iainfo = _uiController.MakeItemPlanDesc.materiallist[i].ialink;
											
											list2.Add(BufferObject2);
										}
									}
								}   

								items.Add(BufferObject);
								items.Add(list2);

								NetworkCS.instance.Connect(PacketType.CommitEquipCraftingRequestParameter, items, _uiController.CurStateObject.GetComponent<EquipEXUI>().MakeItemNetDlg, false); 
								SoundPlay.instance.Play(115,SOUND_TYPE.EFFECT_TYPE,0);
						    }
							);
						}
					}
				}
		    }
			);
		}
		else
		{
			// Material branch: the clicked name is the manidx given to the icon in SetMakeItem.
			// Find returns null when no owned material matches.
			ItemArticle mymaterialinfo =  _uiController.GetEnterLobby.CraftMaterialList.Find(row => row.manidx ==  long.Parse(UIEventTrigger.current.name) );
			ServerCommon.DataTables.Item info = TableManagerCS.instance.ItemTable.Find(mymaterialinfo.idx);

			SetItemPos[1].transform.FindChild("making").gameObject.SetActive(false);
			SetItemPos[1].transform.FindChild("sell").gameObject.SetActive(true);
			SetItemPos[1].transform.FindChild("text").gameObject.SetActive(false);

			GameObject SellingContents = SetItemPos[1].transform.FindChild("sell").gameObject;
			SellingContents.transform.FindChild("item_info/name").GetComponent<UILabel>().text = info.itmnames;

			if(SellingContents.transform.FindChild("item_info/icon").childCount > 0)
			{
				DestroyImmediate(SellingContents.transform.FindChild("item_info/icon").GetChild(0).gameObject);
			}
			
			GameObject go = NGUITools.AddChild(SellingContents.transform.FindChild("item_info/icon").gameObject, ManagerCS.instance.IconC);
			go.GetComponent<IconManage>().SetIconMaterialLabel2(mymaterialinfo, true);	//사용 가능 표시	 
			selectedmanidx = mymaterialinfo.manidx;

			SellingContents.transform.FindChild("explain").GetComponent<UILabel>().text = info.explains;
			SellingContents.transform.FindChild("detail/stage").GetComponent<UILabel>().text = info.getexplain;
			SellingContents.transform.FindChild("item_info/value").GetComponent<UILabel>().text = SSLocalization.Format("Mission",25, mymaterialinfo.cnt);

			SellingContents.transform.FindChild("amount/text").GetComponent<UILabel>().text = "1";

			// Resets the sell amount to 1 and records the selected material for the shared selling
			// flow that PopupManager and EquipEXUI use.
			PopupManager.SellCount = 1;
			PopupManager.lastSelectedItem = mymaterialinfo.manidx;

			EventDelegate.Set(SellingContents.transform.FindChild("make").GetComponent<UIButton>().onClick,delegate() 
				{
					// The total is computed when the button is pressed, so amount changes made
					// after selection are included. A sell price of 20 with SellCount 3 gives 60.
					string message = string.Format( SSLocalization.Get("Hero_Equip",38), TableManagerCS.instance.ItemTable.Find(mymaterialinfo.idx).itmnames, TableManagerCS.instance.ItemTable.Find(mymaterialinfo.idx).sellprice * PopupManager.SellCount); 

					PopupManager.instance.MakePopup(PopupType.ITEMSELL,  message, delegate()
				    {   
							// The sale itself is left to EquipEXUI.SellMaterialBtn once the player
							// confirms.
							_uiController.CurStateObject.GetComponent<EquipEXUI>().SellMaterialBtn();
				    }
					);
				}
				);		 
		}
	}
}
