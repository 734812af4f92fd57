/*
 * Handles the world map's button presses, set-piece selling and the building of stage buttons for
 * WorldMapUI. A piece sale starts with a confirm popup, then sends a request through the shared
 * packet field. NetworkRev then polls revParam, which RevDelegate fills, once per frame and
 * handles the reply by packet type. The four region buttons share the bOpenSlide and
 * bWorldMapSelect guards and the "black" overlay state kept by HideBottomScenarioBtns, and they
 * lock regions by maxclearlevel at 216, 296 and 392. SetInfoIcon keeps each reward's tooltip text
 * in a GameObject name, which SetToolTip later shows as a label.
 */
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.PieceExchange;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class WorldMapUI : MonoBehaviour
{
	/// <summary>
	/// Shows a confirm popup for selling _cnt pieces and sends the sale only on OK. A count of zero
	/// returns with no popup. The piece row is found by matching uidx to the article's idx. The
	/// shown total is sellPrice * _cnt, so a price of 50 and a count of 3 shows 150.
	/// </summary>
	private void SellSetItemPiecePopup(ItemArticle _sellPiece, int _cnt)
	{
		if (_cnt == 0)
		{
			return;
		}
		PieceItemTable.PieceItemDesc pItem = TableManagerCS.instance.PieceItemTable.pList.Find((PieceItemTable.PieceItemDesc row) => row.uidx == _sellPiece.idx);
		PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Map", 92, pItem.name, _cnt, pItem.sellPrice * _cnt), delegate
		{
			SellSetItemPiece(_sellPiece, _cnt);
		}, null, default(Vector3), 3f, -1);
	}

	/// <summary>
	/// Clears the shared packet first so no earlier request's values remain, then adds idx before
	/// count. The reply comes back through RevDelegate, and NetworkRev waits for it.
	/// </summary>
	private void SellSetItemPiece(ItemArticle _piece, int _cnt)
	{
		packet.Clear();
		packet.Add(_piece.idx);
		packet.Add(_cnt);
		NetworkCS.instance.Connect(PacketType.PieceExchange_SellPieceRequestParameter, packet, RevDelegate, false);
		StartCoroutine(NetworkRev(PacketType.PieceExchange_SellPieceRequestParameter));
	}

	/// <summary>
	/// Clears the open flag along with hiding the popup, so other code that checks bOpenSellPopup
	/// sees it closed.
	/// </summary>
	public void SelectCloseSellPopup()
	{
		bOpenSellPopup = false;
		sellPopup.SetActive(false);
	}

	/// <summary>
	/// Adds a copy of icon under grid, named by order. The prefab must have child objects named
	/// photo, bar, star, boss, tooltip (with at least one child) and Sprite. The switch loads the
	/// texture for the reward type and sets the star sprite and background color from the grade.
	/// The tooltip text is stored as the name of the tooltip's first child and uses NGUI [rrggbb]
	/// color tags. breward swaps the frame sprite and scales the bar by about 1.136.
	/// </summary>
	private void SetInfoIcon(RewardType type, Transform grid, GameObject icon, int order, int idx, bool appear, bool bBoss, bool breward = false)
	{
		GameObject gameObject = NGUITools.AddChild(grid.gameObject, icon);
		gameObject.name = order.ToString();
		UISprite component = gameObject.GetComponent<UISprite>();
		component.color = DefineClass.DEFAULT_BGCOLOR;
		UITexture component2 = gameObject.transform.FindChild("photo").GetComponent<UITexture>();
		UISprite component3 = gameObject.transform.FindChild("bar").GetComponent<UISprite>();
		UISprite component4 = gameObject.transform.FindChild("star").GetComponent<UISprite>();
		GameObject gameObject2 = gameObject.transform.FindChild("boss").gameObject;
		GameObject tooltipInfo = gameObject.transform.FindChild("tooltip").GetChild(0).gameObject;
		UISprite component5 = gameObject.transform.FindChild("Sprite").GetComponent<UISprite>();
		if (breward)
		{
			component5.spriteName = "photo_f_3";
			component5.MakePixelPerfect();
			component3.transform.localScale = Vector3.one * 1.136368f;
		}
		Texture2D mainTexture = null;
		// Controls whether the click and drag-over tooltip handlers are attached. Only the Hero
		// and Pet cases with appear set clear it, and those cases also hide the bar and star.
		bool flag = true;
		switch (type)
		{
		case RewardType.Hero:
		{
			mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(idx));
			int grade = TableManagerCS.instance.HeroTable.GetGrade(idx);
			if (appear)
			{
				component3.gameObject.SetActive(false);
				component4.gameObject.SetActive(false);
				flag = false;
			}
			else
			{
				component4.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, grade);
				component4.MakePixelPerfect();
				component4.transform.localScale = DefineClass.VECTOR_06;
				component.color = DefineClass.getHeroBackColor(grade);
			}
			gameObject2.SetActive(bBoss);
			// For a grade 5 hero this gives "[f8ff2f]★5 [ffa42f]" plus the hero's name, which is a
			// yellow star and grade followed by an orange name.
			tooltipInfo.name = $"[f8ff2f]★{grade} [ffa42f]{TableManagerCS.instance.HeroTable.GetHeroName(idx)}";
			break;
		}
		case RewardType.Pet:
		{
			PetPrime petPrime = TableManagerCS.instance.PetTable.FindPetBase(idx);
			mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, petPrime.g_index);
			if (appear)
			{
				component3.gameObject.SetActive(false);
				component4.gameObject.SetActive(false);
				flag = false;
			}
			else
			{
				component4.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, petPrime.maxLV, petPrime.grade);
				component4.MakePixelPerfect();
				component4.transform.localScale = DefineClass.VECTOR_06;
				component.color = DefineClass.getPetBackColor(petPrime.grade);
			}
			gameObject2.SetActive(bBoss);
			tooltipInfo.name = $"[f8ff2f]★{petPrime.grade} [ffa42f]{petPrime.name}";
			break;
		}
		case RewardType.Equip:
		{
			mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.EquipItemTable.FindAbility(idx).g_index);
			int grade = TableManagerCS.instance.EquipItemTable.FindAbility(idx).grade;
			// SprtGemstone equipment shows no bar or star and keeps the default background color.
			// Its tooltip further down also leaves out the grade and uses a different color.
			if (TableManagerCS.instance.EquipItemTable.FindAbility(idx).equiptype == EquipCategory.SprtGemstone)
			{
				component3.gameObject.SetActive(false);
				component4.gameObject.SetActive(false);
			}
			else
			{
				component4.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, grade);
				component4.MakePixelPerfect();
				component4.transform.localScale = DefineClass.VECTOR_06;
				component.color = DefineClass.getEquipBackColor(grade);
			}
			gameObject2.SetActive(bBoss);
			if (TableManagerCS.instance.EquipItemTable.FindAbility(idx).equiptype == EquipCategory.SprtGemstone)
			{
				tooltipInfo.name = $"[15c0ff]{TableManagerCS.instance.EquipItemTable.GetParentInfoByItemIdx(idx).names}";
			}
			else
			{
				tooltipInfo.name = $"[f8ff2f]★{grade} {TableManagerCS.instance.EquipItemTable.GetParentInfoByItemIdx(idx).names}";
			}
			break;
		}
		case RewardType.Rune:
			// For runes, idx is used both as the texture suffix and as the star grade. For
			// example, idx 3 loads "none_3" and the grade 3 star sprite.
			mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, "none_" + idx);
			component4.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Rune, idx);
			component4.MakePixelPerfect();
			component4.transform.localScale = DefineClass.VECTOR_06;
			gameObject2.SetActive(bBoss);
			tooltipInfo.name = $"[f8ff2f]★{idx} {SSLocalization.Format("Map", 74)}";
			break;
		case RewardType.Jewel:
		{
			JewelBaseInfo jewelBaseInfo = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(idx);
			mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, jewelBaseInfo.g_index);
			component4.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Jewel, jewelBaseInfo.grade);
			component4.MakePixelPerfect();
			component4.transform.localScale = DefineClass.VECTOR_06;
			gameObject2.SetActive(bBoss);
			tooltipInfo.name = $"[f8ff2f]{jewelBaseInfo.name}";
			break;
		}
		// These three item kinds share one branch that hides the bar and star and shows only the
		// item name.
		case RewardType.CraftMaterial:
		case RewardType.HeroMaterial:
		case RewardType.HeroSoul:
			mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(idx).g_index);
			component3.gameObject.SetActive(false);
			component4.gameObject.SetActive(false);
			gameObject2.SetActive(bBoss);
			tooltipInfo.name = $"[ffa42f]{TableManagerCS.instance.ItemTable.Find(idx).itmnames}";
			break;
		}
		// mainTexture is still null for any RewardType that the switch does not handle, so the
		// photo is left empty.
		component2.mainTexture = mainTexture;
		if (flag)
		{
			// The click handler captures tooltipInfo, so each icon shows its own text. Dragging
			// over the icon hides the shared ToolTip.
			EventDelegate.Add(gameObject.GetComponent<UIEventTrigger>().onClick, delegate
			{
				StartCoroutine(SetToolTip(tooltipInfo));
			});
			EventDelegate.Add(gameObject.GetComponent<UIEventTrigger>().onDragOver, delegate
			{
				ToolTip.SetActive(false);
			});
		}
	}

	private void SelectOnToolTip(GameObject obj)
	{
		StartCoroutine(SetToolTip(obj));
	}

	/// <summary>
	/// Sets the label text from obj.name and places the label at obj's world position through a
	/// viewport round trip. It then moves the label 10 units left and 10 up in local space. Alpha
	/// stays 0 until one frame has passed, so the label is hidden during the frame in which it is
	/// moved and resized.
	/// </summary>
	private IEnumerator SetToolTip(GameObject obj)
	{
		ToolTip.SetActive(true);
		ToolTip.GetComponent<UILabel>().text = obj.name;
		ToolTip.GetComponent<UILabel>().alpha = 0f;
		Camera currentCamera = UICamera.currentCamera;
		ToolTip.transform.position = currentCamera.ViewportToWorldPoint(currentCamera.WorldToViewportPoint(obj.transform.position));
		ToolTip.transform.localPosition += new Vector3(-10f, 10f, 0f);
		yield return null;
		ToolTip.GetComponent<UILabel>().alpha = 1f;
	}

	public void SelectOffToolTip()
	{
		ToolTip.SetActive(false);
	}

	/// <summary>
	/// Does nothing while any tutorial is running, so tutorial steps cannot lose their popup.
	/// </summary>
	public void SelectCloseBtn()
	{
		if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
		{
			return;
		}
		InfoPopup.SetActive(false);
		DimensionRewardInfo.SetActive(false);
		bOpenPopup = false;
	}

	/// <summary>
	/// In SCENARIO state, the stage is stored as SelectStageIdx and Adventure opens. In DIMENSION
	/// state, both handled dimension states store it as SelectDimensionStageIdx and open
	/// DimensionStageReady. Any other dimension state does nothing.
	/// </summary>
	public void SelectReadyBtn()
	{
		if (ManagerCS.instance.WorldMap_State == WorldMapState.SCENARIO)
		{
			ManagerCS.instance.SelectStageIdx = CurrnetStage;
			_uiController.ChangeUI2(UIState.Adventure, false);
		}
		else if (ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION)
		{
			if (ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION)
			{
				ManagerCS.instance.SelectDimensionStageIdx = CurrnetStage;
				ManagerCS.instance.WorldMap_State = WorldMapState.DIMENSION;
				_uiController.ChangeUI(UIState.DimensionStageReady);
			}
			else if (ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION)
			{
				ManagerCS.instance.SelectDimensionStageIdx = CurrnetStage;
				ManagerCS.instance.WorldMap_State = WorldMapState.DIMENSION;
				_uiController.ChangeUI(UIState.DimensionStageReady);
			}
		}
	}

	public void SelectBackBtn()
	{
		// Checking Count before Peek avoids peeking an empty stack. When the world map was opened
		// from HeroMix or HeroMixMaterial, or with OpenMakeItem set, it goes straight to MainLobby
		// instead of popping back.
		if (_uiController.PreState.Count > 0 && _uiController.State.Equals(UIState.WorldMap) && (_uiController.PreState.Peek() == UIState.HeroMix || _uiController.PreState.Peek() == UIState.HeroMixMaterial))
		{
			PopupManager.instance.RemoveSmallPops();
			_uiController.ChangeUI2(UIState.MainLobby, true);
		}
		else if (_uiController.State.Equals(UIState.WorldMap) && _uiController.OpenMakeItem)
		{
			Debug.Log("RemoveSmallPops");
			PopupManager.instance.RemoveSmallPops();
			_uiController.ChangeUI2(UIState.MainLobby, true);
		}
		else
		{
			Debug.Log("팝UI");
			_uiController.PopUI();
		}
	}

	public void CloseWorldMapBtn()
	{
	}

	/// <summary>
	/// Turns on the "black" overlay only for button Idx and turns it off on all others. Returns
	/// true when Idx's overlay was already on, meaning that region is already selected, and callers
	/// then stop. The default of -1 clears every overlay and returns false.
	/// </summary>
	private bool HideBottomScenarioBtns(int Idx = -1)
	{
		bool result = false;
		for (int i = 0; i < BottomScenarioBtns.Length; i++)
		{
			if (i == Idx)
			{
				if (BottomScenarioBtns[i].transform.FindChild("black").gameObject.activeSelf)
				{
					result = true;
				}
				else
				{
					BottomScenarioBtns[i].transform.FindChild("black").gameObject.SetActive(true);
				}
			}
			else
			{
				BottomScenarioBtns[i].transform.FindChild("black").gameObject.SetActive(false);
			}
		}
		return result;
	}

	public void SelectArmesBtn()
	{
		// Acts only while the slide is open and no region selection is in progress.
		// bWorldMapSelect is set before SelectSlideBtn so that repeat presses are ignored.
		if (!bOpenSlide || bWorldMapSelect)
		{
			return;
		}
		if (HideBottomScenarioBtns(0))
		{
			return;
		}
		// Armes has no clear-level gate. Leaving DIMENSION state first rebuilds the UI and shows
		// the bottom world-map buttons again.
		ManagerCS.instance.Scenario_State = ScenarioState.ARMES;
		if (ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION)
		{
			ManagerCS.instance.WorldMap_State = WorldMapState.SCENARIO;
			InitUI();
			BottomUI.transform.FindChild("WorldMapBtns").gameObject.SetActive(true);
		}
		SetScenarioState(ScenarioState.ARMES);
		bWorldMapSelect = true;
		bOpenSlide = true;
		SelectSlideBtn();
	}

	public void SelectContinentBtn()
	{
		if (!bOpenSlide || bWorldMapSelect)
		{
			return;
		}
		// Requires maxclearlevel of at least 216, so a player at 215 gets a message. This check
		// runs before HideBottomScenarioBtns, so a locked region leaves the overlays unchanged.
		if (NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 216)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 73), null, null, default(Vector3), 3f, -1);
			return;
		}
		if (HideBottomScenarioBtns(1))
		{
			return;
		}
		ManagerCS.instance.Scenario_State = ScenarioState.CONTINENT;
		// When the first-entry tutorial starts, the state switch is left to that tutorial's finish
		// callback, which calls SetWorldMapState with SCENARIO.
		if (!CheckFirstEnterContinent())
		{
			if (ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION)
			{
				ManagerCS.instance.WorldMap_State = WorldMapState.SCENARIO;
				InitUI();
				BottomUI.transform.FindChild("WorldMapBtns").gameObject.SetActive(true);
			}
			SetScenarioState(ScenarioState.CONTINENT);
		}
		bWorldMapSelect = true;
		bOpenSlide = true;
		SelectSlideBtn();
	}

	public void SelectSealBtn()
	{
		if (!bOpenSlide || bWorldMapSelect)
		{
			return;
		}
		// Requires maxclearlevel of at least 296. Otherwise a message is shown and nothing else
		// changes.
		if (NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 296)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 76), null, null, default(Vector3), 3f, -1);
			return;
		}
		if (HideBottomScenarioBtns(2))
		{
			return;
		}
		ManagerCS.instance.Scenario_State = ScenarioState.SEAL;
		if (ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION)
		{
			ManagerCS.instance.WorldMap_State = WorldMapState.SCENARIO;
			InitUI();
			BottomUI.transform.FindChild("WorldMapBtns").gameObject.SetActive(true);
		}
		SetScenarioState(ScenarioState.SEAL);
		bWorldMapSelect = true;
		bOpenSlide = true;
		SelectSlideBtn();
	}

	public void SelectForgottenIslandBtn()
	{
		if (!bOpenSlide || bWorldMapSelect)
		{
			return;
		}
		// Requires maxclearlevel of at least 392.
		if (NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < 392)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 99), null, null, default(Vector3), 3f, -1);
			return;
		}
		if (HideBottomScenarioBtns(3))
		{
			return;
		}
		ManagerCS.instance.Scenario_State = ScenarioState.FORGOTTEN_ISLAND;
		// CheckFirstEnterForgottenIsland returns false, so this block runs on every press.
		if (!CheckFirstEnterForgottenIsland())
		{
			if (ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION)
			{
				ManagerCS.instance.WorldMap_State = WorldMapState.SCENARIO;
				InitUI();
				BottomUI.transform.FindChild("WorldMapBtns").gameObject.SetActive(true);
			}
			SetScenarioState(ScenarioState.FORGOTTEN_ISLAND);
		}
		bWorldMapSelect = true;
		bOpenSlide = true;
		SelectSlideBtn();
	}

	public void SelectDimensionBtn()
	{
		SetWorldMapState(WorldMapState.DIMENSION, DimensionState.ARMES_DIMENSION);
	}

	public void SelectHeroDungeonBtn()
	{
		// Below the required player level only a message is shown. Otherwise the world-map entry
		// flag and the Awaken dungeon type are set before the UI changes, so the dungeon lobby can
		// read them.
		if (_uiController.GetEnterLobby.curPlayerLevelInfo.curLv < GameConstraints.SpecialDungeonEnterUserLevel)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("Map", 54), null, null, default(Vector3), 3f, -1);
			return;
		}
		ManagerCS.instance.bWorldMapEnterHeroDungeon = true;
		_uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
		_uiController.ChangeUI2(UIState.SpecialDungeon, false);
	}

	/// <summary>
	/// Network callback that stores the raw JSON reply for NetworkRev to pick up.
	/// </summary>
	private void RevDelegate(ref string param)
	{
		revParam = param;
	}

	/// <summary>
	/// Yields at least once and then once per frame until revParam is set. The reply is parsed by
	/// packet type only when CheckNetworkError returns true. revParam is reset to null in every
	/// case, so the next request waits for a new reply.
	/// </summary>
	private IEnumerator NetworkRev(PacketType pType)
	{
		do
		{
			yield return null;
		}
		while (revParam == null);
		if (NetworkCS.CheckNetworkError())
		{
			switch (pType)
			{
			case PacketType.PieceExchange_GetRequestParameter:
			{
				PieceExchange_GetResultParameter pieceExchange_GetResultParameter = JsonConvert.DeserializeObject<PieceExchange_GetResultParameter>(revParam);
				gPieceList = pieceExchange_GetResultParameter.piecelist;
				bOpenPopup = true;
				setItemPopup.SetActive(true);
				initSetItemPopup(null);
				break;
			}
			case PacketType.PieceExchange_CommitEquipCraftRequestParameter:
			{
				PieceExchange_CommitEquipCraftResultParameter res2 = JsonConvert.DeserializeObject<PieceExchange_CommitEquipCraftResultParameter>(revParam);
				StartCoroutine(CorutineCreateSetItem(res2));
				ManagerCS.instance.RenewalGuideQuestUpdate();
				break;
			}
			case PacketType.PieceExchange_SellPieceRequestParameter:
			{
				// A sale reply refreshes the piece list from the server's returned list and then
				// closes the sell popup.
				PieceExchange_SellPieceResultParameter pieceExchange_SellPieceResultParameter = JsonConvert.DeserializeObject<PieceExchange_SellPieceResultParameter>(revParam);
				initSetItemPopup(pieceExchange_SellPieceResultParameter.piecelist, true);
				SelectCloseSellPopup();
				break;
			}
			}
		}
		revParam = null;
	}

	/// <summary>
	/// Plays the two blacksmith effects for 3 seconds while bMakeSetItem is true. It then shows the
	/// new equipment, passes it to the UI controller and refreshes pieces from sync_piecelist. The
	/// refresh happens only after the effect ends.
	/// </summary>
	private IEnumerator CorutineCreateSetItem(PieceExchange_CommitEquipCraftResultParameter res)
	{
		GameObject BlackSmithEffectBack = UnityEngine.Object.Instantiate(Resources.Load("RE_effect/event/BlacksmithBack")) as GameObject;
		GameObject BlackSmithEffect = UnityEngine.Object.Instantiate(Resources.Load("RE_effect/event/Blacksmith_Set")) as GameObject;
		bMakeSetItem = true;
		yield return new WaitForSeconds(3f);
		UnityEngine.Object.Destroy(BlackSmithEffect);
		UnityEngine.Object.Destroy(BlackSmithEffectBack);
		bMakeSetItem = false;
		initEquipPopup(res.add_equips);
		_uiController.GetEquipItem(res.add_equips);
		initSetItemPopup(res.sync_piecelist, true);
	}

	/// <summary>
	/// Returns true and starts the ScenarioExpention_1 tutorial when CheckTutorial reports it as
	/// not done. Returns false once it has been done.
	/// </summary>
	private bool CheckFirstEnterContinent()
	{
		if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.ScenarioExpention_1))
		{
			TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.ScenarioExpention_1, delegate
			{
				SetWorldMapState(WorldMapState.SCENARIO, DimensionState.None);
				StoryBoard.instance.DestroyStory();
			});
			return true;
		}
		return false;
	}

	private bool CheckFirstEnterForgottenIsland()
	{
		return false;
	}

	/// <summary>
	/// Also stores BottomBtnSprite's current local x in BottomBtnSpritePosX. Returns true only when
	/// the lobby's subsystem list has a SpecialDungeonContents entry with bOpen set.
	/// </summary>
	private bool CheckSpecialDungeonOpen()
	{
		BottomBtnSpritePosX = BottomBtnSprite.transform.localPosition.x;
		ProtocolSubSystemControlDesc protocolSubSystemControlDesc = _uiController.GetEnterLobby.subsysConList.Find((ProtocolSubSystemControlDesc row) => row.id == ProtocolSubSystemID.SpecialDungeonContents);
		if (protocolSubSystemControlDesc != null && protocolSubSystemControlDesc.bOpen)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A SelectStageIdx of 0 means no stage is selected, so maxclearlevel is used. Otherwise it
	/// returns idx - 1, so stage 5 gives 4.
	/// </summary>
	private int GetWorldMapStartPos()
	{
		if (ManagerCS.instance.SelectStageIdx == 0)
		{
			return NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
		}
		return ManagerCS.instance.SelectStageIdx - 1;
	}

	/// <summary>
	/// Each region owns a stage range: Armes 1–216, Continent 217–296, Seal 297–392 and Forgotten
	/// Island 393–488. A selected stage outside the current region's range falls back to
	/// maxclearlevel. For example, in Seal a stage of 250 gives maxclearlevel and 300 gives 299. A
	/// just first-cleared top stage also returns maxclearlevel.
	/// </summary>
	private int GetScenarioStartPos()
	{
		if (ManagerCS.instance.SelectStageIdx == 0)
		{
			return NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
		}
		if (ManagerCS.instance.SelectStageIdx == NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel && ManagerCS.instance.DungeonFirstClear)
		{
			return NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
		}
		if (ManagerCS.instance.Scenario_State == ScenarioState.ARMES)
		{
			if (ManagerCS.instance.SelectStageIdx > 216)
			{
				return NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
			}
		}
		else if (ManagerCS.instance.Scenario_State == ScenarioState.CONTINENT)
		{
			if (ManagerCS.instance.SelectStageIdx <= 216 || ManagerCS.instance.SelectStageIdx > 296)
			{
				return NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
			}
		}
		else if (ManagerCS.instance.Scenario_State == ScenarioState.SEAL)
		{
			if (ManagerCS.instance.SelectStageIdx <= 296 || ManagerCS.instance.SelectStageIdx > 392)
			{
				return NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
			}
		}
		else if (ManagerCS.instance.Scenario_State == ScenarioState.FORGOTTEN_ISLAND && (ManagerCS.instance.SelectStageIdx <= 392 || ManagerCS.instance.SelectStageIdx > 488))
		{
			return NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
		}
		return ManagerCS.instance.SelectStageIdx - 1;
	}

	/// <summary>
	/// Creates the Armes UI and map prefabs only while their fields are null and caches their child
	/// objects. The left and right buttons both call SelectMoveBtn. The four boss slots are filled
	/// from boss1 to boss4. AreaPos children are stored in child order.
	/// </summary>
	private void InitArmes()
	{
		if (ArmesWorldUI == null)
		{
			ArmesWorldUI = NGUITools.AddChild(base.gameObject, Resmanager.Load("UI/worldMap/New_ArmesUI", "prefab") as GameObject);
			UIButton component = ArmesWorldUI.transform.FindChild("left").GetComponent<UIButton>();
			UIButton component2 = ArmesWorldUI.transform.FindChild("right").GetComponent<UIButton>();
			if (component != null)
			{
				EventDelegate.Set(component.onClick, SelectMoveBtn);
			}
			if (component2 != null)
			{
				EventDelegate.Set(component2.onClick, SelectMoveBtn);
			}
		}
		if (ArmesStages == null && ArmesWorldUI != null)
		{
			ArmesStages = ArmesWorldUI.transform.FindChild("stages").gameObject;
		}
		if (ArmesLeaderModel == null && ArmesWorldUI != null)
		{
			ArmesLeaderModel = ArmesWorldUI.transform.FindChild("leader").gameObject;
		}
		if (ArmesBossModels == null)
		{
			ArmesBossModels = new GameObject[4];
			if (ArmesWorldUI != null)
			{
				for (int i = 0; i < 4; i++)
				{
					ArmesBossModels[i] = ArmesWorldUI.transform.FindChild($"boss{i + 1}").gameObject;
				}
			}
		}
		if (ArmesMapPanel == null)
		{
			ArmesMapPanel = NGUITools.AddChild(base.gameObject, Resmanager.Load("UI/worldMap/New_ArmesMap", "prefab") as GameObject);
		}
		if (ArmesAreaPos == null && ArmesMapPanel != null)
		{
			GameObject gameObject = ArmesMapPanel.transform.FindChild("AreaPos").gameObject;
			if (gameObject != null)
			{
				int childCount = gameObject.transform.childCount;
				ArmesAreaPos = new GameObject[childCount];
				for (int j = 0; j < childCount; j++)
				{
					ArmesAreaPos[j] = gameObject.transform.GetChild(j).gameObject;
				}
			}
		}
	}

	/// <summary>
	/// Builds buttons only when the stages node is empty, so repeat calls add nothing. The 12
	/// buttons are named "1" to "12". The first three also get the TUTORIAL tag and TutorialObject
	/// ids stagebtn0 to stagebtn2.
	/// </summary>
	private void CreateArmesStage()
	{
		InitArmes();
		if (ArmesStages.transform.childCount <= 0)
		{
			if (tStageBtn == null)
			{
				tStageBtn = (Resmanager.Load("UI/WorldMap/New_ScenarioStageBtn", "prefab") as GameObject);
			}
			GameObject gameObject = null;
			for (int i = 0; i < 12; i++)
			{
				gameObject = NGUITools.AddChild(ArmesStages, tStageBtn);
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
				gameObject.transform.localScale = Vector3.one * 0.7f;
				gameObject.name = (i + 1).ToString();
				EventDelegate.Set(gameObject.transform.GetComponent<UIButton>().onClick, SelectStageBtn);
				EventDelegate.Set(gameObject.transform.FindChild("fcinfo").GetComponent<UIButton>().onClick, SelectFCInfoBtn);
				if (i <= 2)
				{
					gameObject.tag = "TUTORIAL";
					gameObject.AddComponent<TutorialObject>();
					gameObject.GetComponent<TutorialObject>().idx = "stagebtn" + i;
				}
			}
		}
	}

	/// <summary>
	/// Adds 10 buttons named "1" to "10" on each call, because it does not check for existing
	/// children. Clicks go to SelectContinentStageBtn and the fcinfo child goes to SelectFCInfoBtn.
	/// </summary>
	private void CreateContinentStage()
	{
		GameObject gameObject = null;
		if (tStageBtn == null)
		{
			tStageBtn = (Resmanager.Load("UI/WorldMap/New_ScenarioStageBtn", "prefab") as GameObject);
		}
		for (int i = 0; i < 10; i++)
		{
			gameObject = NGUITools.AddChild(ContinentStages, tStageBtn);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			gameObject.transform.localScale = Vector3.one * 0.7f;
			gameObject.name = (i + 1).ToString();
			EventDelegate.Set(gameObject.transform.GetComponent<UIButton>().onClick, SelectContinentStageBtn);
			EventDelegate.Set(gameObject.transform.FindChild("fcinfo").GetComponent<UIButton>().onClick, SelectFCInfoBtn);
		}
	}

	/// <summary>
	/// Adds 12 Seal buttons on each call, wired like the other regions' buttons.
	/// </summary>
	private void CreateSealStage()
	{
		GameObject gameObject = null;
		if (tStageBtn == null)
		{
			tStageBtn = (Resmanager.Load("UI/WorldMap/New_ScenarioStageBtn", "prefab") as GameObject);
		}
		for (int i = 0; i < 12; i++)
		{
			gameObject = NGUITools.AddChild(SealStages, tStageBtn);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			gameObject.transform.localScale = Vector3.one * 0.7f;
			gameObject.name = (i + 1).ToString();
			EventDelegate.Set(gameObject.transform.GetComponent<UIButton>().onClick, SelectSealStageBtn);
			EventDelegate.Set(gameObject.transform.FindChild("fcinfo").GetComponent<UIButton>().onClick, SelectFCInfoBtn);
		}
	}

	/// <summary>
	/// Adds 12 Forgotten Island buttons on each call.
	/// </summary>
	private void CreateForgottenIslandStage()
	{
		GameObject gameObject = null;
		if (tStageBtn == null)
		{
			tStageBtn = (Resmanager.Load("UI/WorldMap/New_ScenarioStageBtn", "prefab") as GameObject);
		}
		for (int i = 0; i < 12; i++)
		{
			gameObject = NGUITools.AddChild(ForgottenIslandStages, tStageBtn);
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			gameObject.transform.localScale = Vector3.one * 0.7f;
			gameObject.name = (i + 1).ToString();
			EventDelegate.Set(gameObject.transform.GetComponent<UIButton>().onClick, SelectForgottenIslandStageBtn);
			EventDelegate.Set(gameObject.transform.FindChild("fcinfo").GetComponent<UIButton>().onClick, SelectFCInfoBtn);
		}
	}

	/// <summary>
	/// Instantiates tDimensionStageBtn directly and reparents it, instead of using
	/// NGUITools.AddChild. Each button's area RenderQueueModifier targets the map's world_effect
	/// texture.
	/// </summary>
	private void CreateDimensionStage()
	{
		GameObject gameObject = null;
		for (int i = 0; i < 12; i++)
		{
			gameObject = (UnityEngine.Object.Instantiate(tDimensionStageBtn) as GameObject);
			gameObject.transform.parent = DimensionStages.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			gameObject.transform.localScale = Vector3.one * 0.7f;
			gameObject.name = (i + 1).ToString();
			EventDelegate.Set(gameObject.transform.GetComponent<UIButton>().onClick, SelectDimensionStageBtn);
			gameObject.transform.FindChild("area").GetComponent<RenderQueueModifier>().m_target = DimensionMap.transform.FindChild("effect/Stage_01/world_effect").GetComponent<UITexture>();
		}
	}
}
