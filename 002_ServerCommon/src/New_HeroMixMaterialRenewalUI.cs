/*
 * Drives the screen where the player assigns owned heroes as materials for a hero mix and then
 * commits it. Start draws every slot from _uiController.HeroMix_MainHeroInfo, builds a sorted
 * candidate list per material slot in ExistList, and seeds RegisterList with any heroes already
 * assigned to those slots. Picking a candidate in the popup writes its manidx into RegisterList
 * and back into MaterialIdxs. The mix button checks currency and that no slot is empty before
 * sending the commit request. The response callback only stores the result and raises
 * bCommitFinish, and Update later applies it: it removes the used heroes, adds the product hero,
 * shows the completion popup and clears the main hero info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon.HeroAcensions;
using ServerCommon;

public class New_HeroMixMaterialRenewalUI : MonoBehaviour
{
	/// <summary>
	/// Position indices into HeroInfos and CharacterModelObj: the three material slots are 0 to 2
	/// and the main hero is 3.
	/// </summary>
	public enum CharacterPos
	{
		Material_1 = 0,
		Material_2,
		Material_3,
		MainCharacter
	}

	#region UI_SETTINGS
	private UIController _uiController;

	/// <summary>
	/// These lists are indexed by material slot number, with HeroInfos and CharacterModelObj also
	/// holding the main hero at index MainCharacter.
	/// </summary>
	public List<GameObject> HeroInfos;
	public List<GameObject> HeroMaterialBtn;
	public List<GameObject> CharacterModelObj;
	public CharModelViewUI CharModelView;

	public UILabel MixGradeLabel;

	public Transform StartHeroMixTrans;

	public GameObject DiscountTooltip;
	#endregion

	#region GLOBAL_VARIABLES
	/// <summary>
	/// Candidate heroes for one material slot, with GroupIdx recording that slot's index.
	/// </summary>
	public class ExistHeroList
	{
		public List<HeroCompanion> HeroList;
		public int GroupIdx;

		public ExistHeroList(List<HeroCompanion> _List, int _GroupIdx)
		{
			// The list is copied so sorting it here does not reorder the list that was passed in.
			HeroList = new List<HeroCompanion>(_List);
			GroupIdx = _GroupIdx;
		}
	}
	/// <summary>
	/// Has one entry per Hero_Idx or Hero_Grade material in MaterialIdxs order; null means that
	/// slot has no usable candidate.
	/// </summary>
	private List<ExistHeroList> ExistList = new List<ExistHeroList>();
	private GameObject MaterialAddList_Empty;
	private GameObject MaterialAddList_Exist;
	private Popup HaveMaterialPopup;

	/// <summary>
	/// Chosen hero manidx per material slot, in the same order as ExistList; a value of zero or
	/// less marks the slot as empty.
	/// </summary>
	private List<long> RegisterList = new List<long>();
	private HeroAscension_CommitPlanProductionResultParameter HeroMixCommitResult;
	/// <summary>
	/// Set by the network callback and consumed by Update, so the result is applied on a later
	/// frame.
	/// </summary>
	private bool bCommitFinish = false;
	#endregion

	/// <summary>
	/// Loads the two popup row prefabs: one for a hero row and one for the empty placeholder row.
	/// </summary>
	private void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		MaterialAddList_Exist = Resmanager.Load("UI/ListItem/New_HeroMixMaterialList") as GameObject;
		MaterialAddList_Empty = Resmanager.Load("UI/ListItem/New_HeroMixMaterialList2") as GameObject;
	}

	private void Start()
	{
		InitMaterialRenewalUI();

		ExistMaterialCheck();

		StartCoroutine(SetBackBtn());
	}

	/// <summary>
	/// Waits one frame, then clears every click handler on the top bar's back button and binds one
	/// that pops this UI.
	/// </summary>
	private IEnumerator SetBackBtn()
	{
		yield return null;

		_uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	public void SelectBackBtn()
	{
		_uiController.PopUI();
	}

	/// <summary>
	/// Does nothing when no main hero is set. Material slots without a hero are hidden, and a price
	/// and discount setup runs at the end.
	/// </summary>
	private void InitMaterialRenewalUI()
	{
		ServerCommon.DataTables.HeroBases _Hero = null;

		if (_uiController.HeroMix_MainHeroInfo == null)
			return;

		// The localization key is offset by the mix grade; for example, MixGrade 2 reads entry
		// 348.
		MixGradeLabel.text = SSLocalization.Format("heroEquip", 346 + _uiController.HeroMix_MainHeroInfo.MixGrade);

		for (int i = 0; i < _uiController.HeroMix_MainHeroInfo.MaterialIdxs.Count; i++)
		{
			_Hero = null;

			switch (_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Type)
			{
				case HeroMixRenewalUI.HeroMaterialType.Hero_Idx:
				case HeroMixRenewalUI.HeroMaterialType.Hero_Grade:
					// For Hero_Idx, Index is a specific hero id, so its own grade, name and model
					// are shown.
					if (_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Type == HeroMixRenewalUI.HeroMaterialType.Hero_Idx)
					{
						_Hero = TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Index);
						HeroInfos[i].transform.FindChild("grade_star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _Hero.grade);
						HeroInfos[i].transform.FindChild("grade_star").GetComponent<UISprite>().MakePixelPerfect();
						HeroInfos[i].transform.FindChild("hero_name").GetComponent<UILabel>().text = _Hero.heroname;
						CharModelView.MakeSimpleModel(_uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Index, 0, 0, CharacterModelObj[i], LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
					}
					else
					{
						// For Hero_Grade, Index is a grade: the stars show that grade, the name is
						// a formatted grade text, and a generic basic character model stands in.
						HeroInfos[i].transform.FindChild("grade_star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Index);
						HeroInfos[i].transform.FindChild("grade_star").GetComponent<UISprite>().MakePixelPerfect();
						HeroInfos[i].transform.FindChild("hero_name").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 519, _uiController.HeroMix_MainHeroInfo.MaterialIdxs[i].Index);
						CharModelView.MakeSimpleModel(DefineClass.BasicCharacterIdx, 0, 0, CharacterModelObj[i], LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
					}
					break;
				case HeroMixRenewalUI.HeroMaterialType.Not_Material:
					HeroInfos[i].SetActive(false);
					break;
			}
		}

		// The main hero's name sits under heroname_back, unlike the name path used for material
		// slots.
		HeroInfos[(int)CharacterPos.MainCharacter].transform.FindChild("grade_star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _uiController.HeroMix_MainHeroInfo.HeroBases.grade);
		HeroInfos[(int)CharacterPos.MainCharacter].transform.FindChild("grade_star").GetComponent<UISprite>().MakePixelPerfect();
		HeroInfos[(int)CharacterPos.MainCharacter].transform.FindChild("heroname_back/hero_name").GetComponent<UILabel>().text = _uiController.HeroMix_MainHeroInfo.HeroBases.heroname;
		CharModelView.MakeSimpleModel(_uiController.HeroMix_MainHeroInfo.HeroBases.uidx, 0, 0, CharacterModelObj[(int)CharacterPos.MainCharacter], LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		// Prepares discount info for the commit packet type before SettingHeroMixBtn reads the
		// discounted price.
		ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.HeroAscension_CommitPlanProductionRequestParameter, false);
		ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip, false);

		SettingHeroMixBtn();
	}

	private void SettingHeroMixBtn()
	{
		// Reads the recipe row by MixGrade and shows the spend currency icon with the price after
		// GetDiscountPrice, so it matches what SelectHeroMixBtn checks.
		ServerCommon.DataTables.HeroMixTable.recipePlanList _RecipePlanInfo = TableManagerCS.instance.HeroMix_Table.RecipePlanList[_uiController.HeroMix_MainHeroInfo.MixGrade];

		int allPrice_Origin = _RecipePlanInfo.spendValue;
		RewardType Rewardtype = _RecipePlanInfo.spendType;
		int allPrice = ManagerCS.instance.GetDiscountPrice(allPrice_Origin);

		StartHeroMixTrans.FindChild("dia").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(Rewardtype);
		StartHeroMixTrans.FindChild("dia").GetComponent<UISprite>().MakePixelPerfect();
		StartHeroMixTrans.FindChild("dia/Label").GetComponent<UILabel>().text = allPrice.ToString();
	}

	public void SelectHeroMixBtn()
	{
		// Starts ManagerCS's multi-touch guard coroutine before handling the press.
		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch());
		ServerCommon.DataTables.HeroMixTable.recipePlanList _RecipePlanInfo = TableManagerCS.instance.HeroMix_Table.RecipePlanList[_uiController.HeroMix_MainHeroInfo.MixGrade];

		int allPrice_Origin = _RecipePlanInfo.spendValue;
		RewardType Rewardtype = _RecipePlanInfo.spendType;
		int allPrice = ManagerCS.instance.GetDiscountPrice(allPrice_Origin);

		// Compares the discounted price with the matching balance; Gems and Gold shortfalls offer
		// a store shortcut, Ruby only shows OK, and any other spend type is not checked.
		switch (Rewardtype)
		{
			case RewardType.Gems:
				if (_uiController._FinaceObject._Finance.cash < allPrice)
				{
					// 합성에 필요한 보석이 부족합니다! (보석구매창으로)
					PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 112), _uiController._FinaceObject.GoStoreDia);
					return;
				}
				break;
			case RewardType.Gold:
				if (_uiController._FinaceObject._Finance.gold < allPrice)
				{
					// 합성에 필요한 골드가 부족합니다! (골드구매창으로)
					PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113), _uiController._FinaceObject.GoStoreGold);
					return;
				}
				break;
			case RewardType.Ruby:
				if (_uiController._FinaceObject._Finance.ruby < allPrice)
				{
					// 합성에 필요한 루비가 부족합니다!
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 114));
					return;
				}
				break;
		}

		bool bBlankMtrl = false;

		// Any slot still holding zero or less blocks the commit.
		for (int i = 0; i < RegisterList.Count; i++)
		{
			if (RegisterList[i] <= 0)
			{
				bBlankMtrl = true;
				break;
			}
		}

		if (bBlankMtrl)
		{
			// 합성에 필요한 재료가 부족합니다!
			PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("mainlobby", 339), null);
			return;
		}

		// Closes every open popup before showing the mix confirmation, whose OK path runs
		// HeroMixOkDlg.
		PopupManager.instance.RemoveAllPops();

		PopupManager.instance.MakeHeroMixPopup(HeroMixOkDlg, _uiController.HeroMix_MainHeroInfo.HeroBases);
	}

	private void HeroMixOkDlg()
	{
		List<System.Object> objs = new List<System.Object>();
		ServerCommon.DataTables.HeroMixTable.recipePlanList _RecipePlanInfo = TableManagerCS.instance.HeroMix_Table.RecipePlanList[_uiController.HeroMix_MainHeroInfo.MixGrade];

		// The request payload is, in order, the recipe's heroGroupIdx, the main hero's uidx and
		// the whole RegisterList.
		objs.Add(_RecipePlanInfo.heroGroupIdx);
		objs.Add(_uiController.HeroMix_MainHeroInfo.HeroBases.uidx);
		objs.Add(RegisterList);

		NetworkCS.instance.Connect(PacketType.HeroAscension_CommitPlanProductionRequestParameter, objs, CommitPlanPoductionDlg);
	}

	private void CommitPlanPoductionDlg(ref string p)
	{
		// Only stores the parsed result and raises the flag; the UI changes happen in
		// Receive_ResultHeroAscension on the next Update.
		HeroMixCommitResult = JsonConvert.DeserializeObject<HeroAscension_CommitPlanProductionResultParameter>(p);

		bCommitFinish = true;
	}

	private void Receive_ResultHeroAscension()
	{
		// The flag is cleared first so the result is applied only once, even if a later check
		// returns early.
		if (bCommitFinish)
		{
			bCommitFinish = false;

			// When the network check fails, handling stops here; PopUI is handed to it.
			if (!NetworkCS.CheckNetworkError(_uiController.PopUI))
				return;

			if (!ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.HeroAscension_CommitPlanProductionRequestParameter, HeroMixCommitResult.bSync, HeroMixCommitResult.dfInfo))
				return;

			// For as many entries as the result's materials list holds, removes the hero
			// registered in that slot from the controller and zeroes the slot.
			for (int i = 0; i < HeroMixCommitResult.materials.Count; i++)
			{
				_uiController.HeroMixRemoveHeros(RegisterList[i]);
				RegisterList[i] = 0;
			}

			_uiController.GetHero(HeroMixCommitResult.productHero, false);

			PopupManager.instance.MakeHeroMixCompletePopup(_uiController.HeroMix_MainHeroInfo.HeroBases, _uiController.PopUI);

			// Cleared after the completion popup has already received the main hero's HeroBases.
			_uiController.HeroMix_MainHeroInfo = null;
		}
	}

	public void SelectHeroMaterialBtn()
	{
		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch());
		// The pressed button's name is its slot number, so int.Parse throws if a button is named
		// anything else.
		int ListArr = int.Parse(UIButton.current.name);

		// Slots without candidates open no popup.
		if (ExistList[ListArr] == null)
			return;

		HaveMaterialPopup = PopupManager.instance.MakeHeroMixMaterialPopup();

		MakeHaveMaterial(ListArr);
	}

	private void ExistMaterialCheck()
	{
		// 현재 출전 중인 스쿼드에 등록된 캐릭터 비교용 리스트 생성
		List<long> _AwaitingForces = new List<long>();

		// Collects each hsidx in each squad so heroes in a squad can be excluded by manidx.
		List<TeamSquadParameter> _Teams = _uiController.GetHeroList.teams;

		for (int i = 0; i < _Teams.Count; i++)
		{
			for (int j = 0; j < _Teams[i].herolist.Count; j++)
			{
				_AwaitingForces.Add(_Teams[i].herolist[j].hsidx);
			}
		}

		List<HeroMixRenewalUI.HeroMixIconInfo> _MaterialList = _uiController.HeroMix_MainHeroInfo.MaterialIdxs;

		for (int i = 0; i < _MaterialList.Count; i++)
		{
			List<HeroCompanion> _ExistHeroList = null;

			switch (_MaterialList[i].Type)
			{
				case HeroMixRenewalUI.HeroMaterialType.Hero_Idx:
				case HeroMixRenewalUI.HeroMaterialType.Hero_Grade:
					if (_MaterialList[i].Type == HeroMixRenewalUI.HeroMaterialType.Hero_Idx)
					{
						// Hero_Idx slots match owned heroes by idx; the branch below matches
						// Hero_Grade slots by c_grade.
						_ExistHeroList = _uiController.GetEnterLobby.heroes.FindAll(row => row.idx == _MaterialList[i].Index);
					}
					else
					{
						_ExistHeroList = _uiController.GetEnterLobby.heroes.FindAll(row => row.c_grade == _MaterialList[i].Index);
					}

					if (_ExistHeroList == null)
						ExistList.Add(null);
					else
					{
						// Walks backwards so removing an entry does not shift the ones still to be
						// checked.
						for (int j = _ExistHeroList.Count - 1; j >= 0; j--)
						{
							//성장 중인 캐릭터라면 스킵
							if (ManagerCS.instance.CheckGrowingHero(_ExistHeroList[j].manidx))
								_ExistHeroList.Remove(_ExistHeroList[j]);
							else if (_AwaitingForces.Contains(_ExistHeroList[j].manidx))
								_ExistHeroList.Remove(_ExistHeroList[j]);
						}

						if (_ExistHeroList.Count > 0)
						{
							HeroMaterialBtn[i].transform.FindChild("black").gameObject.SetActive(false);
							ExistHeroList _InfoToSave = new ExistHeroList(_ExistHeroList, i);
							ExistList.Add(_InfoToSave);
							SortExistList(i);
						}
						else
							ExistList.Add(null);
					}

					// Seeds the slot with any hero already assigned, and greys the model when none
					// is, using the first-setting mode.
					RegisterList.Add(_MaterialList[i].SetOnManIdx);
					ChangeCharacterState(i, _MaterialList[i].SetOnManIdx > 0 ? false : true, true);

					break;
				case HeroMixRenewalUI.HeroMaterialType.Not_Material:
					break;
			}
		}

		CommitImpossibleCheck_BtnLock();
	}

	/// <summary>
	/// Orders candidates by higher level first, then higher entStep, then higher manidx; for
	/// example, levels 30 and 40 give the level 40 hero first, and two level 30 heroes with entStep
	/// 1 and 2 put entStep 2 first.
	/// </summary>
	private void SortExistList(int ListArr)
	{
		if (ExistList[ListArr] == null)
			return;

		ExistList[ListArr].HeroList.Sort((a, b) =>
			{
				if (a.lv > b.lv) return -1;
				if (a.lv < b.lv) return 1;

				if (a.entStep > b.entStep) return -1;
				if (a.entStep < b.entStep) return 1;

				return -a.manidx.CompareTo(b.manidx);
			});
	}

	private void MakeHaveMaterial(int ListArr)
	{
		UIGrid _Grid = HaveMaterialPopup.CenterBtn.GetComponent<UIGrid>();

		// The first row shows the slot's current choice as selected, or an empty placeholder when
		// nothing is registered.
		if (RegisterList[ListArr] <= 0)
		{
			NGUITools.AddChild(_Grid.gameObject, MaterialAddList_Empty);
		}
		else
		{
			HeroCompanion _Target = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == RegisterList[ListArr]);

			MaterialSelectObjectSetting(NGUITools.AddChild(_Grid.gameObject, MaterialAddList_Exist), true, ListArr, _Target);
		}

		bool bRegistered = false;
		// Lists every candidate not registered in any slot, so one hero cannot fill two slots.
		for (int i = 0; i < ExistList[ListArr].HeroList.Count; i++)
		{
			bRegistered = false;

			for (int j = 0; j < RegisterList.Count; j++)
			{
				if (ExistList[ListArr].HeroList[i].manidx == RegisterList[j])
				{
					bRegistered = true;
					break;
				}
			}

			if (bRegistered)
				continue;

			MaterialSelectObjectSetting(NGUITools.AddChild(_Grid.gameObject, MaterialAddList_Exist), false, ListArr, ExistList[ListArr].HeroList[i]);
		}

		_Grid.Reposition();
	}

	private void MaterialSelectObjectSetting(GameObject Obj, bool bSelect, int ListArr, HeroCompanion Companion = null)
	{
		Obj.transform.FindChild("select_frame").gameObject.SetActive(bSelect);

		ServerCommon.DataTables.HeroBases _Html = TableManagerCS.instance.HeroTable.FindHeroBase(Companion.idx);
		Transform _Trans;
		_Trans = Obj.transform.FindChild("IconHeroMixMaterial");
		_Trans.FindChild("hero_back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(_Html.grade);
		_Trans.FindChild("Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(_Html.uidx));
		_Trans.FindChild("star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _Html.grade);
		_Trans.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();
		_Trans.FindChild("star").localScale = DefineClass.VECTOR_06;
		// Locked heroes get the lock icon and the black overlay, and the click handler below
		// ignores them while that overlay is active.
		_Trans.FindChild("hero_lock").gameObject.SetActive(Companion.c_lock == 1 ? true : false);
		Obj.transform.FindChild("select_btn/black").gameObject.SetActive(Companion.c_lock == 1 ? true : false);

		Obj.transform.FindChild("name").GetComponent<UILabel>().text = _Html.heroname;

		// Shows level alone when entStep is zero or less, otherwise level and entStep.
		if (Companion.entStep <= 0)
			Obj.transform.FindChild("status").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 341, Companion.lv);
		else
			Obj.transform.FindChild("status").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 342, Companion.lv, Companion.entStep);

		if (bSelect)
			Obj.transform.FindChild("select_btn/Label").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 388);
		else
			Obj.transform.FindChild("select_btn/Label").GetComponent<UILabel>().text = SSLocalization.Format("mainLobby", 304);

		EventDelegate.Set(Obj.transform.FindChild("select_btn").GetComponent<UIButton>().onClick, () =>
		{
			if (Obj.transform.FindChild("select_btn/black").gameObject.activeSelf)
				return;

			// Tapping the selected row clears the slot; tapping any other row registers that hero.
			if (bSelect)
			{
				RegisterList[ListArr] = 0;

				PopupManager.instance.RemoveAllPops();

				SaveCommitMaterial(ListArr);
			}
			else
			{
				bool bCheckRune = false;
				if (Companion.runeslots != null)
				{
					for (int i = 0; i < Companion.runeslots.Count; i++)
					{
						if (Companion.runeslots[i].equip_rune_manidx > 0)
						{
							bCheckRune = true;
							break;
						}
					}
				}

				// Registers directly only when no weapon, armor or asr1 item and no rune is
				// equipped; otherwise the player must confirm first.
				if (Companion.wpn == null && Companion.amr == null && Companion.asr1 == null && !bCheckRune)
				{
					RegisterList[ListArr] = Companion.manidx;

					PopupManager.instance.RemoveAllPops();

					SaveCommitMaterial(ListArr);
				}
				else
				{
					// 장착중인 장비또는룬이 있습니다.해당 영웅을 재료로 사용하시겠습니까?
					PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 340), () =>
						{
							RegisterList[ListArr] = Companion.manidx;

							PopupManager.instance.RemoveAllPops();

							SaveCommitMaterial(ListArr);

							return;
						});
				}
			}

			// Runs as soon as the row is tapped, so on the confirmation path it runs before the
			// player answers.
			CommitImpossibleCheck_BtnLock();

			return;
		});
	}

	private void SaveCommitMaterial(int ListArr)
	{
		long _ManIdx = RegisterList[ListArr];

		// Writes the choice back into the shared main hero info, so it is seeded again when this
		// screen is rebuilt.
		_uiController.HeroMix_MainHeroInfo.MaterialIdxs[ListArr].SetOnManIdx = _ManIdx;
		ChangeCharacterState(ListArr, _ManIdx > 0 ? false : true);
	}

	private void ChangeCharacterState(int ListArr, bool On, bool bFirstSetting = false) // bFirstSetting true시 파편이펙트 비활성화
	{
		// On means greyscale, that is, an empty slot. The explosion object is switched off and
		// back on only when a slot goes from grey to filled, which re-runs its enable so the
		// effect plays again.
		if (!bFirstSetting && CharacterModelObj[ListArr].transform.parent.FindChild("Camera").GetComponent<GrayscaleEffect>().enabled != On)
		{
			if (!On)
			{
				CharacterModelObj[ListArr].transform.FindChild("explosion").gameObject.SetActive(On);
				CharacterModelObj[ListArr].transform.FindChild("explosion").gameObject.SetActive(!On);
			}
		}

		CharacterModelObj[ListArr].transform.parent.FindChild("Camera").GetComponent<GrayscaleEffect>().enabled = On;
	}

	private void CommitImpossibleCheck_BtnLock()
	{
		// Only empty slots are checked. A slot is blacked out when it has no candidates, or when
		// every candidate is already registered in some slot; for example, 2 candidates both
		// registered elsewhere gives CompareCount 2, which is at least 2, so the slot is locked.
		for (int i = 0; i < RegisterList.Count; i++)
		{
			if (RegisterList[i] <= 0)
			{
				if (ExistList[i] == null)
				{
					HeroMaterialBtn[i].transform.FindChild("black").gameObject.SetActive(true);
					continue;
				}

				int CompareCount = 0;

				for (int j = 0; j < ExistList[i].HeroList.Count; j++)
				{
					if (RegisterList.Contains(ExistList[i].HeroList[j].manidx))
						CompareCount++;
				}

				if (ExistList[i].HeroList.Count <= CompareCount)
					HeroMaterialBtn[i].transform.FindChild("black").gameObject.SetActive(true);
				else
					HeroMaterialBtn[i].transform.FindChild("black").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Polls every frame for a finished commit response.
	/// </summary>
	private void Update()
	{
		Receive_ResultHeroAscension();
	}
}
