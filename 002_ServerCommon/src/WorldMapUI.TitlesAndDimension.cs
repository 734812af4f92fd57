/*
 * Builds and scrolls the world map's area-title strip for each map mode. It also fills the
 * dimension set-item list and the equipment popup, and switches between the two dimension views.
 * Each InitTitle method clears the TitlePanel grid and creates one cached title prefab per area,
 * with a color pair and localized text. It then lays out the grid again, scrolls so the current
 * area's title is in view, and stores the resulting panel position for later moves.
 * SetDimensionState records the chosen dimension on ManagerCS, hides the other modes' maps and UI,
 * shows the chosen one and rebuilds the bottom buttons.
 */
using UnityEngine;
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.DataTables;


public partial class WorldMapUI : MonoBehaviour
{
	//Init
	void InitTitleArmes()
	{
		// Rebuilds the strip for the six Armes areas. The grid, the cached prefab and the
		// TitlePanel scroll view are shared with every other InitTitle method, so whichever runs
		// last decides what the strip shows.
		Transform gridTransform = TitlePanel.transform.FindChild("Grid");

		// Indices run from last to first, so GetChild(i - 1) always names a child that is still
		// counted while the old titles are removed.
		for (int i = gridTransform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(gridTransform.GetChild(i - 1).gameObject);
		}

		string title = null;

		// The title prefab is loaded on first use and cached in tWorldTitleList, so later rebuilds
		// in any mode reuse it.
		if (tWorldTitleList == null)
		{
			tWorldTitleList = Resmanager.Load("UI/ListItem/New_WorldTitleList", "prefab") as GameObject;
		}

		// Loop index i maps to area value i + 1, so i = 0 is AREA1. ArmesStageColor is indexed by
		// the same i and must hold at least six entries.
		for (int i = 0; i < 6; i++)
		{
			GameObject tObj = NGUITools.AddChild(gridTransform.gameObject, tWorldTitleList);

			switch ((eWorldArea)(i + 1))
			{
			case eWorldArea.AREA1:
				title = SSLocalization.Format("Map", 6);
				break;
			case eWorldArea.AREA2:
				title = SSLocalization.Format("Map", 8);
				break;
			case eWorldArea.AREA3:
				title = SSLocalization.Format("Map", 10);
				break;
			case eWorldArea.AREA4:
				title = SSLocalization.Format("Map", 12);
				break;
			case eWorldArea.AREA5:
				title = SSLocalization.Format("Map", 14);
				break;
			case eWorldArea.AREA6:
				title = SSLocalization.Format("Map", 16);
				break;
			}

			// Each color pair tints the item sprite with image and sets the label's bottom
			// gradient with label.
			tObj.transform.GetComponent<UISprite>().color = ArmesStageColor[i].image;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = ArmesStageColor[i].label;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().text = title;
		}

		// The grid is laid out before the scroll view is reset, so the reset and the following
		// move work from the new items' positions.
		gridTransform.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		gridTransform.GetComponent<UIGrid>().Reposition();

		TitlePanel.GetComponent<UIScrollView>().ResetPosition();

		// The strip steps 240 units per area. CurrentArea 3 gives -480, which moves the strip left
		// by two titles to bring the third into view.
		titlepos = new Vector3((CurrentArea - 1) * -240, 0, 0);

		TitlePanel.GetComponent<UIScrollView>().MoveRelative(titlepos);
		// The computed offset is replaced by the panel's actual local position after the move, so
		// later moves start from where the panel really is.
		titlepos = TitlePanel.transform.localPosition;
        
	}

	/// <summary>
	/// Same build as InitTitleArmes, but for four continent areas, using ContinentStageColor and
	/// keeping the position in continentTitlepos.
	/// </summary>
	void InitTitleContinent()
	{
		Transform gridTransform = TitlePanel.transform.FindChild("Grid");

		for (int i = gridTransform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(gridTransform.GetChild(i - 1).gameObject);
		}

		string title = null;

		if (tWorldTitleList == null)
		{
			tWorldTitleList = Resmanager.Load("UI/ListItem/New_WorldTitleList", "prefab") as GameObject;
		}

		for (int i = 0; i < 4; i++)
		{
			GameObject tObj = NGUITools.AddChild(gridTransform.gameObject, tWorldTitleList);

			switch ((eContinentArea)(i + 1))
			{
			case eContinentArea.AREA1:
				title = SSLocalization.Format("Map", 69);
				break;
			case eContinentArea.AREA2:
				title = SSLocalization.Format("Map", 70);
				break;
			case eContinentArea.AREA3:
				title = SSLocalization.Format("Map", 71);
				break;
			case eContinentArea.AREA4:
				title = SSLocalization.Format("Map", 72);
				break;
			}
			
			tObj.transform.GetComponent<UISprite>().color = ContinentStageColor[i].image;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = ContinentStageColor[i].label;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().text = title;
		}

		gridTransform.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		gridTransform.GetComponent<UIGrid>().Reposition();

		TitlePanel.GetComponent<UIScrollView>().ResetPosition();

		continentTitlepos = new Vector3((CurrentArea - 1) * -240, 0, 0);

		TitlePanel.GetComponent<UIScrollView>().MoveRelative(continentTitlepos);
		continentTitlepos = TitlePanel.transform.localPosition;
	}

	/// <summary>
	/// Same build for the four seal areas, using SealStageColor and keeping the position in
	/// sealTitlepos.
	/// </summary>
	void InitTitleSeal()
	{
		Transform gridTransform = TitlePanel.transform.FindChild("Grid");

		for (int i = gridTransform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(gridTransform.GetChild(i - 1).gameObject);
		}

		string title = null;

		if (null == tWorldTitleList)
		{
			tWorldTitleList = Resmanager.Load("UI/ListItem/New_WorldTitleList", "prefab") as GameObject;
		}

		for (int i = 0; i < 4; i++)
		{
			GameObject tObj = NGUITools.AddChild(gridTransform.gameObject, tWorldTitleList);

			switch ((eSealArea)(i + 1))
			{
			case eSealArea.AREA1:
				title = SSLocalization.Format("Map", 77);
				break;
			case eSealArea.AREA2:
				title = SSLocalization.Format("Map", 78);
				break;
			case eSealArea.AREA3:
				title = SSLocalization.Format("Map", 79);
				break;
			case eSealArea.AREA4:
				title = SSLocalization.Format("Map", 80);
				break;
			}

			tObj.transform.GetComponent<UISprite>().color = SealStageColor[i].image;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = SealStageColor[i].label;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().text = title;
		}

		gridTransform.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		gridTransform.GetComponent<UIGrid>().Reposition();

		TitlePanel.GetComponent<UIScrollView>().ResetPosition();

		sealTitlepos = new Vector3((CurrentArea - 1) * -240, 0, 0);

		TitlePanel.GetComponent<UIScrollView>().MoveRelative(sealTitlepos);
		sealTitlepos = TitlePanel.transform.localPosition;
	}

	/// <summary>
	/// Same build for the four forgotten-island areas, using ForgottenIslandStageColor and keeping
	/// the position in ForgottenIslandTitlepos.
	/// </summary>
	void InitTitleForgottenIsland()
	{
		Transform gridTransform = TitlePanel.transform.FindChild("Grid");

		for (int i = gridTransform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(gridTransform.GetChild(i - 1).gameObject);
		}

		string title = null;

		if (null == tWorldTitleList)
		{
			tWorldTitleList = Resmanager.Load("UI/ListItem/New_WorldTitleList", "prefab") as GameObject;
		}

		for (int i = 0; i < 4; i++)
		{
			GameObject tObj = NGUITools.AddChild(gridTransform.gameObject, tWorldTitleList);

			switch ((eForgottenIslandArea)(i + 1))
			{
			case eForgottenIslandArea.AREA1:
				title = SSLocalization.Format("Map", 95);
				break;
			case eForgottenIslandArea.AREA2:
				title = SSLocalization.Format("Map", 96);
				break;
			case eForgottenIslandArea.AREA3:
				title = SSLocalization.Format("Map", 97);
				break;
			case eForgottenIslandArea.AREA4:
				title = SSLocalization.Format("Map", 98);
				break;
			}

			tObj.transform.GetComponent<UISprite>().color = ForgottenIslandStageColor[i].image;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = ForgottenIslandStageColor[i].label;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().text = title;
		}

		gridTransform.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		gridTransform.GetComponent<UIGrid>().Reposition();

		TitlePanel.GetComponent<UIScrollView>().ResetPosition();

		ForgottenIslandTitlepos = new Vector3((CurrentArea - 1) * -240, 0, 0);

		TitlePanel.GetComponent<UIScrollView>().MoveRelative(ForgottenIslandTitlepos);
		ForgottenIslandTitlepos = TitlePanel.transform.localPosition;
	}

	/// <summary>
	/// Builds the six-title strip for the Armes dimension. Its labels are ordered by DimensionData
	/// rather than fixed per area, and it scrolls to SelectDimensionArea instead of CurrentArea.
	/// </summary>
	void InitTitleDimension()
	{
		string[] Names =
		{
			SSLocalization.Format("Map", 39),
			SSLocalization.Format("Map", 40),
			SSLocalization.Format("Map", 41),
			SSLocalization.Format("Map", 42),
			SSLocalization.Format("Map", 43),
			SSLocalization.Format("Map", 44)
		};
		
		// gIdx is a 1-based index into Names, so each entry must hold 1 to 6; an entry with gIdx 4
		// gets Names[3]. DimensionTitles must be at least as long as DimensionData.
		for (int i = 0; i < DimensionData.Length; i++)
		{
			DimensionTitles[i] = Names[DimensionData[i].gIdx - 1];
		}
		
		Transform gridTransform = TitlePanel.transform.FindChild("Grid");
		
		for (int i = gridTransform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(gridTransform.GetChild(i - 1).gameObject);
		}
		
		if (null == tWorldTitleList)
		{
			tWorldTitleList = Resmanager.Load("UI/ListItem/New_WorldTitleList", "prefab") as GameObject;
		}
		
		// Six items are built whatever DimensionData.Length is, so DimensionTitles needs at least
		// six entries. The Armes color pairs are reused here.
		for (int i = 0; i < 6; i++)
		{
			GameObject tObj = NGUITools.AddChild(gridTransform.gameObject, tWorldTitleList);
			
			tObj.transform.GetComponent<UISprite>().color = ArmesStageColor[i].image;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = ArmesStageColor[i].label;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().text = DimensionTitles[i];
		}
		
		gridTransform.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		gridTransform.GetComponent<UIGrid>().Reposition();

		TitlePanel.GetComponent<UIScrollView>().ResetPosition();

		// For SelectDimensionArea 2 this gives -240, one title to the left.
		dimensiontitlepos = new Vector3((SelectDimensionArea - 1) * -240, 0, 0);

		TitlePanel.GetComponent<UIScrollView>().MoveRelative(dimensiontitlepos);
		dimensiontitlepos = TitlePanel.transform.localPosition;
	}

	/// <summary>
	/// Adds one list item for each piece-table row whose reward is equipment, showing its cost, the
	/// reward's localized name and icons, and three buttons. Items are appended to setItemListGrid
	/// without clearing it, so each call adds another full set.
	/// </summary>
	void CreateSetItemList()
	{
		GameObject tObj = null;
		string name = string.Empty;
		
		ServerCommon.DataTables.PieceItemTable.PieceItemDesc tDesc = null;

		ServerCommon.DataTables.EquipItemAbility tAbility  = null;

		if (null == tDimensionSetItemList)
		{
			tDimensionSetItemList = Resmanager.Load("UI/ListItem/New_DimensionSetItemList", "prefab") as GameObject;
		}
		
		for (int i = 0; i < TableManagerCS.instance.PieceItemTable.pList.Count; i++)
		{
			tDesc = TableManagerCS.instance.PieceItemTable.pList[i];
			
			// Rows with any other reward type get no item.
			if (tDesc.relRewardType == RewardType.Equip)
			{
				tObj = NGUITools.AddChild(setItemListGrid.gameObject, tDimensionSetItemList);
				
				// The row's uidx becomes the object's name, which is what tells one created item
				// from another under the grid.
				tObj.name = tDesc.uidx.ToString();
				
				tObj.transform.FindChild("createBtn/cashImg").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(tDesc.spendType);
				tObj.transform.FindChild("createBtn/cashImg").GetComponent<UISprite>().MakePixelPerfect();
				tObj.transform.FindChild("createBtn/value").GetComponent<UILabel>().text = SSLocalization.Format("Map", 62, tDesc.spendValue);
				
				// All items share the same three handlers. EventDelegate.Set replaces any existing
				// callbacks on a button rather than adding to them.
				EventDelegate.Set(tObj.transform.FindChild("sell_all").GetComponent<UIButton>().onClick, SelectSellAllSetItem);
				EventDelegate.Set(tObj.transform.FindChild("sell_each").GetComponent<UIButton>().onClick, SelectSellEachSetItem);
				EventDelegate.Set(tObj.transform.FindChild("createBtn").GetComponent<UIButton>().onClick, SelectCreateSetItemBtn);
				
				// The ability row whose uidx equals relReward_v1 supplies the name, category and
				// icon. List.Find returns null when no row matches.
				tAbility = TableManagerCS.instance.EquipItemTable.ItemAbilities.Find(delegate(EquipItemAbility row)
				                                                                     {
					return row.uidx == tDesc.relReward_v1;
				}                                                                    );
				
				// The equipment category picks which localized format wraps the ability name.
				switch (tAbility.equiptype)
				{
				case EquipCategory.Weapon:
					name = SSLocalization.Format("Map", 58, tAbility.names);
					break;
				case EquipCategory.Armor:
					name = SSLocalization.Format("Map", 59, tAbility.names);
					break;
				case EquipCategory.Accessary:
					name = SSLocalization.Format("Map", 60, tAbility.names);
					break;
				}
				
				tObj.transform.FindChild("item/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tAbility.g_index);
				
				tObj.transform.FindChild("title").GetComponent<UILabel>().text = name;
				// The piece icon comes from the row's resName, while the main photo uses the
				// ability's g_index.
				tObj.transform.FindChild("piece").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tDesc.resName);
			}
		}
	}
	
	/// <summary>
	/// Fills the equipment popup's info and set sections from list, then shows it. Each pass
	/// rewrites the same labels and icons, so with several entries the popup shows the last one;
	/// with an empty list it opens with whatever it showed before.
	/// </summary>
	void initEquipPopup(List<EquipItemContext> list)
	{
		// This flag marks the equipment popup as open; SelectCloseEquipPopup clears it again.
		bOpenSmallPopup = true;
		
		ServerCommon.DataTables.EquipItemAbility tEquipValue1 = null;
		ServerCommon.DataTables.EquipItemAbility tEquipValue2 = null;
		
		List<int> tEquipIdxList = null;
		ServerCommon.DataTables.SetItemEffect tSetEffect = null;
		
		Transform info = equipPopup.transform.FindChild("info");
		Transform set = equipPopup.transform.FindChild("set");
		
		for (int i = 0; i < list.Count; i++)
		{
			tEquipValue1 = TableManagerCS.instance.EquipItemTable.ItemAbilities.Find(delegate(EquipItemAbility row)
			                                                              {
				return row.uidx == list[i].idx;
			}                                                             );
			
			// Fills tEquipIdxList and tSetEffect by ref from the item's uidx; both are read
			// further down for the set section.
			TableManagerCS.instance.SetItemTable.Find(tEquipValue1.uidx, ref tEquipIdxList, ref tSetEffect, TableManagerCS.instance.EquipItemTable);
			
			info.FindChild("name").GetComponent<UILabel>().text = tEquipValue1.names;
			// The equiptype value indexes this array, so values 0 to 4 are in range: 0 gives an
			// empty string, 1 to 3 a dictionary text and 4 the literal Error.
			string[] grades = new string[]{ string.Empty, SSLocalization.Get("Dictionary", 22), SSLocalization.Get("Dictionary", 23), SSLocalization.Get("Dictionary", 24), "Error" };
			info.FindChild("grade").GetComponent<UILabel>().text = grades[(int)tEquipValue1.equiptype];

			info.FindChild("mainIcon/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tEquipValue1.g_index);
			info.FindChild("mainIcon/star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, tEquipValue1.grade);
			info.FindChild("mainIcon/star").GetComponent<UISprite>().MakePixelPerfect();
			info.FindChild("mainIcon/star").transform.localScale = DefineClass.VECTOR_06;
			
			// The prime option line is put at the front so it lands in abil1, followed by the
			// other tooltip lines in their order.
			List<string> optList = tEquipValue1.GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
			
			optList.Insert(0, tEquipValue1.GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable));
			
			// All five slots are cleared first so lines from a previously shown item do not
			// remain. Only abil2 to abil5 have their stat child cleared here.
			for (int j = 0; j < 5; j++)
			{
				info.FindChild("abil" + (j + 1)).GetComponent<UILabel>().text = string.Empty;
				
				if (j > 0)
				{
					info.FindChild("abil" + (j + 1) + "/stat").GetComponent<UILabel>().text = string.Empty;
				}
			}
			
			for (int j = 0; j < optList.Count; j++)
			{
				// Each line must contain the '■' separator, because both halves are read. With
				// five abil slots, optList may hold at most five lines.
				string[] split = optList[j].Split(new char[] { '■' });
				
				// The first line shows both halves joined in abil1, so "A■B" becomes "AB". Later
				// lines put the first half in the label and the second in its stat child.
				if (j == 0)
				{
					info.FindChild("abil" + (j + 1)).GetComponent<UILabel>().text = string.Format("{0}{1}", split[0], split[1]);
				}
				else
				{
					info.FindChild("abil" + (j + 1)).GetComponent<UILabel>().text = split[0];
					info.FindChild("abil" + (j + 1) + "/stat").GetComponent<UILabel>().text = split[1];
				}
			}
			
			info.FindChild("addinfo").GetComponent<UILabel>().text = TableManagerCS.instance.EquipItemTable.FindGroupDesc(tEquipValue1.groupno).tooltip;
			
			// Set member j fills slot icon j + 1, so the popup needs one icon slot per member in
			// tEquipIdxList.
			for (int j = 0; j < tEquipIdxList.Count; j++)
			{
				tEquipValue2 = TableManagerCS.instance.EquipItemTable.GetParentInfoByItemIdx(tEquipIdxList[j]);
				
				set.FindChild("icon" + (j + 1) + "/photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, tEquipValue2.g_index);
				set.FindChild("icon" + (j + 1) + "/star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, tEquipValue2.grade);
				set.FindChild("icon" + (j + 1) + "/star").GetComponent<UISprite>().MakePixelPerfect();
				set.FindChild("icon" + (j + 1) + "/star").localScale = DefineClass.VECTOR_06;
			}
			
			List<string> setOptList = tSetEffect.GetTooltipLines(TableManagerCS.instance.EquipItemTable);
			
			// Three set-bonus slots are cleared, which bounds setOptList to three lines; each line
			// is split on '■' like the item options.
			for (int j = 0; j < 3; j++)
			{
				set.FindChild("abil" + (j + 1)).GetComponent<UILabel>().text = string.Empty;
				set.FindChild("abil" + (j + 1) + "/stat").GetComponent<UILabel>().text = string.Empty;
			}
			
			for (int j = 0; j < setOptList.Count; j++)
			{
				string[] split = setOptList[j].Split(new char[] { '■' });
				set.FindChild("abil" + (j + 1)).GetComponent<UILabel>().text = split[0];
				set.FindChild("abil" + (j + 1) + "/stat").GetComponent<UILabel>().text = split[1];
			}
		}
		
		equipPopup.SetActive(true);
	}
	
	/// <summary>
	/// Hides the small popup and clears bOpenPopup; the equipment popup is tracked by
	/// bOpenSmallPopup instead.
	/// </summary>
	public void SelectCloseSmallpopup()
	{
		bOpenPopup = false;
		smallpopup.SetActive(false);
	}
	
	/// <summary>
	/// Hides the equipment popup and clears the flag that initEquipPopup set.
	/// </summary>
	public void SelectCloseEquipPopup()
	{
		bOpenSmallPopup = false;
		equipPopup.SetActive(false);
	}
	
	/// <summary>
	/// Builds the four-title strip for the continent dimension, taking labels from Names in order
	/// and scrolling to SelectDimensionArea. The result is kept in ContinentDimensiontitlepos,
	/// which SelectContinentDimensionMoveBtn later shifts in 240-unit steps.
	/// </summary>
	void InitTitleContinentDimension()
	{

		string[] Names =
		{
			SSLocalization.Format("Map", 81),
			SSLocalization.Format("Map", 82),
			SSLocalization.Format("Map", 83),
			SSLocalization.Format("Map", 84)
		};
		
		// Names holds four entries and is indexed by i, so ContinentDimensionData.Length must not
		// exceed four; the display loop below reads the first four titles.
		for (int i = 0; i < ContinentDimensionData.Length; i++)
		{
			ContinentDimensionTitles[i] = Names[i];
		}
		
		Transform gridTransform = TitlePanel.transform.FindChild("Grid");
		
		for (int i = gridTransform.childCount; i > 0; i--)
		{
			NGUITools.Destroy(gridTransform.GetChild(i - 1).gameObject);
		}
		
		if (null == tWorldTitleList)
		{
			tWorldTitleList = Resmanager.Load("UI/ListItem/New_WorldTitleList", "prefab") as GameObject;
		}
		
		for (int i = 0; i < 4; i++)
		{
			GameObject tObj = NGUITools.AddChild(gridTransform.gameObject, tWorldTitleList);
			
			tObj.transform.GetComponent<UISprite>().color = ContinentStageColor[i].image;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = ContinentStageColor[i].label;
			tObj.transform.FindChild("Label").GetComponent<UILabel>().text = ContinentDimensionTitles[i];
		}
		
		gridTransform.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
		gridTransform.GetComponent<UIGrid>().Reposition();
		
		TitlePanel.GetComponent<UIScrollView>().ResetPosition();

		ContinentDimensiontitlepos = new Vector3((SelectDimensionArea - 1) * -240, 0, 0);

		TitlePanel.GetComponent<UIScrollView>().MoveRelative(ContinentDimensiontitlepos);
		ContinentDimensiontitlepos = TitlePanel.transform.localPosition;
	}

	public void SelectContinentDimensionBtn()
	{
		// Enters the world map's dimension mode with the continent dimension chosen; the switch
		// itself is done by SetWorldMapState.
		SetWorldMapState(WorldMapState.DIMENSION, DimensionState.CONTINENT_DIMENSION);
	}
    
	/// <summary>
	/// Toggles between the two dimension views; in any other dimension state nothing changes.
	/// </summary>
	public void DimensionSwap()
	{
		if (ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION)
		{
			SetDimensionState(DimensionState.CONTINENT_DIMENSION);
		}
		else if (ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION)
		{
			SetDimensionState(DimensionState.ARMES_DIMENSION);
		}
    }
	
	/// <summary>
	/// Stores _state on ManagerCS before the switch reads it back. Both cases end with
	/// InitBottomBtns, and any other state gets only that call.
	/// </summary>
	private void SetDimensionState(DimensionState _state)
	{
		ManagerCS.instance.Dimension_State = _state;

		switch (ManagerCS.instance.Dimension_State)
		{
		    case DimensionState.ARMES_DIMENSION :
			// Hiding the other dimension also hides its bottom button group, so only one of
			// DimensionBtns and ContinentDimensionBtns stays active.
			ContinentDimensionsActiveFalse();
				if (null != ContinentMapPanel)
				{
					ContinentMapPanel.transform.FindChild("Floating Continent_1_map").gameObject.SetActive(false);
				}
		        if (null != ContinentUI)
				{
					ContinentUI.SetActive(false);
				}

				if (null != SealUI)
				{
					SealUI.SetActive(false);
				}
				if (null != SealMapPanel)
				{
					SealMapPanel.transform.FindChild("Floating Seal_1_map").gameObject.SetActive(false);
				}
				
				if (null != ForgottenIslandUI)
				{
					ForgottenIslandUI.SetActive(false);
				}
				if (null != ForgottenIslandMapPanel)
				{
					ForgottenIslandMapPanel.transform.FindChild("ForgottenIsland_1").gameObject.SetActive(false);
				}
                  
                // The map is initialised before its image panel and UI are made visible.
                InitDimensionMap();

				DimensionImagePanel.SetActive(true);

			AllCommingSoonRemove();
				
			if (null != DimensionUI)
				DimensionUI.SetActive(true);

			BottomUI.transform.FindChild("DimensionBtns").gameObject.SetActive(true);
		        break;
		    case DimensionState.CONTINENT_DIMENSION :
			// Mirror of the Armes case: the Armes dimension and its bottom buttons are hidden
			// first, along with the other map modes.
			ArmesDimensionsActiveFalse();
				if (null != ArmesMapPanel)
				{
					ArmesMapPanel.transform.FindChild("worldmap").gameObject.SetActive(false);
				}
		        if (null != ArmesWorldUI)
				{
					ArmesWorldUI.SetActive(false);
				}
				if (null != SealUI)
				{
					SealUI.SetActive(false);
				}
				if (null != SealMapPanel)
				{
					SealMapPanel.transform.FindChild("Floating Seal_1_map").gameObject.SetActive(false);
				}
				
				if (null != ForgottenIslandUI)
				{
					ForgottenIslandUI.SetActive(false);
				}
				if (null != ForgottenIslandMapPanel)
				{
					ForgottenIslandMapPanel.transform.FindChild("ForgottenIsland_1").gameObject.SetActive(false);
				}

				InitContinentDimensionMap();

			AllCommingSoonRemove();
			ContinentDimensionImagePanel.SetActive(true);
				
			if (null != ContinentDimensionUI)
				ContinentDimensionUI.SetActive(true);

			BottomUI.transform.FindChild("ContinentDimensionBtns").gameObject.SetActive(true);
		        break;
		}

		InitBottomBtns();
	}
	
	void InitContinentDimensionMap()
	{
	}

	/// <summary>
	/// Creates ten stage buttons under ContinentDimensionStages, each at the parent's origin with
	/// scale 0.7. They are named "1" to "10" by 1-based index and all wired to
	/// SelectContinentDimensionStageBtn.
	/// </summary>
	void CreateContinentDimensionStage()
	{
		GameObject tObj = null;
		
		for (int i = 0; i < 10; i++)
		{
			tObj = Instantiate(tDimensionStageBtn) as GameObject;
			tObj.transform.parent = ContinentDimensionStages.transform;
			tObj.transform.localPosition = Vector3.zero;
			tObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
			tObj.transform.localScale = Vector3.one * 0.7f;
			tObj.name = (i + 1).ToString();

			EventDelegate.Set(tObj.transform.GetComponent<UIButton>().onClick, SelectContinentDimensionStageBtn);
			// Each button's area RenderQueueModifier gets the map's Stage_01 effect texture as its
			// target.
			tObj.transform.FindChild("area").GetComponent<RenderQueueModifier>().m_target = ContinentDimensionMap.transform.FindChild("effect/Stage_01/world_effect").GetComponent<UITexture>();
		}
	}
    
    /// <summary>
    /// Steps the selected continent-dimension area one place left or right, wrapping over four
    /// areas. It hides the area images, stages, open level and ticket, then springs the map to the
    /// new area and the title strip by one cell.
    /// </summary>
    public void SelectContinentDimensionMoveBtn()
	{
		int selectArea = SelectDimensionArea - 1;
		
		if (UIButton.current.name == "left")
		{
			// Adding 3 modulo 4 steps back one with wraparound, so 0-based area 0 becomes 3 and
			// area 1 goes to area 4. The right branch turns 3 into 0, so area 4 goes to area 1.
			selectArea = (selectArea + 3) % 4;
			// The offset accumulates on the stored strip position rather than being recomputed
			// from the area number; moving left shifts the titles right by one cell.
			ContinentDimensiontitlepos = ContinentDimensiontitlepos + new Vector3(240, 0, 0);
		}
		else
		{
			selectArea = (selectArea + 1) % 4;
			ContinentDimensiontitlepos = ContinentDimensiontitlepos - new Vector3(240, 0, 0);
		}
		
		SelectDimensionArea = selectArea + 1;
		
		for (int i = 0; i < ContinentDimensionImage.Length; i++)
		{
			ContinentDimensionImage[i].SetActive(false);
		}
		
		ContinentDimensionStages.SetActive(false);
		ContinentDimensionOpenLevel.SetActive(false);
		ContinentDimensionTicket.gameObject.SetActive(false);
		
		// The map panel's target local position is the negated local position of the chosen area's
		// marker. onMoveFinished runs when the spring settles.
		SpringPosition.Begin(ContinentMapPanel, ContinentAreaPos[selectArea].transform.localPosition * -1, 20.0f).onFinished = onMoveFinished; 
		SpringPanel.Begin(TitlePanel, ContinentDimensiontitlepos, 20.0f);
	}
    
	public void SelectContinentDimensionStageBtn()
	{
	}

	private void SetContinentDimensionStageBtn()
	{
	}

	/// <summary>
	/// Combines an area and a stage number: area is shifted down by 6, then each area after the
	/// first adds 10 on top of a base of 72. Area 7, stage 1 gives 1 + 72 + 0 = 73; area 8, stage 3
	/// gives 3 + 72 + 10 = 85.
	/// </summary>
	private int CalcContinentDimensionStageNumber(int area, int stage)
	{
		area -= 6;
		
		stage += 72;
		stage += 10 * (area - 1);
		
		return stage;
	}

	/// <summary>
	/// Hides the image panel, map and UI of both dimensions. Unlike the two per-dimension helpers
	/// below, it leaves the bottom button groups and DimensionTicket as they are.
	/// </summary>
	void AllDimensionsActiveFalse()
	{
		if (null != ContinentDimensionImagePanel)
		{
			ContinentDimensionImagePanel.SetActive(false);
		}

		if (null != ContinentDimensionMap)
		{
			ContinentDimensionMap.SetActive(false);
		}

		if (null != ContinentDimensionUI)
		{
			ContinentDimensionUI.SetActive(false);
		}
		
		if (null != DimensionImagePanel)
		{
			DimensionImagePanel.SetActive(false);
		}

		if (null != DimensionMap)
		{
			DimensionMap.SetActive(false);
		}

		if (null != DimensionUI)
		{
			DimensionUI.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the continent dimension's panel, map, UI and bottom button group, checking each object
	/// for null first.
	/// </summary>
	void ContinentDimensionsActiveFalse()
	{
		if (null != ContinentDimensionImagePanel)
		{
			ContinentDimensionImagePanel.SetActive(false);
		}
		
		if (null != ContinentDimensionMap)
		{
			ContinentDimensionMap.SetActive(false);
		}
		
		if (null != ContinentDimensionUI)
		{
			ContinentDimensionUI.SetActive(false);
		}
	
		if (null != BottomUI)
		{
			BottomUI.transform.FindChild("ContinentDimensionBtns").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Does the same for the Armes dimension, which also hides DimensionTicket.
	/// </summary>
	void ArmesDimensionsActiveFalse()
	{
		if (null != DimensionImagePanel)
		{
			DimensionImagePanel.SetActive(false);
		}
		
		if (null != DimensionMap)
		{
			DimensionMap.SetActive(false);
		}
		
		if (null != DimensionUI)
		{
			DimensionUI.SetActive(false);
		}
		
		if (null != DimensionTicket)
		{
			DimensionTicket.SetActive(false);
		}
		
		if (null != BottomUI)
		{
			BottomUI.transform.FindChild("DimensionBtns").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// One value per scenario, numbered 0 to 3 in declaration order, with MAX equal to 4 as the
	/// count.
	/// </summary>
	private enum BOTTOM_SCENARIOBTN_STATE : int
	{
		ARMES,
		CONTINENT,
		SEAL,
		FORGOTTEN_ISLAND,
		MAX,
	}
	
	/// <summary>
	/// InitTitleDimension reads gIdx as a 1-based index into its title names.
	/// </summary>
	private struct sDimensionDungeonData
	{
		public int gIdx;
		public int curTicket;
		public int maxTicket;
		public int lv;
	}
	
	private struct sDimensionStageColor
	{
		public Color area;
		public Color middle;
		public Color all;
	}
	
	/// <summary>
	/// image tints a title item's sprite, and label sets the bottom gradient of its text.
	/// </summary>
	private struct sTitleColor
	{
		public Color image;
		public Color label;
	}
	
	private delegate void voidDelegate();
}
