using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Pets;

/// <summary>
/// The Make...Popup methods from MakeMake... to MakeWorship...: each makes its popup from its
/// prefab (UI/Popup/New_Popup..., the naming of the prefabs the code looks for, as
/// New_PopupEquip3 and New_PopupWorshipResult) and hands it to the Popup Set... method that
/// fills it. Most Set methods place the popup and push it on CurrentPops themselves; for those
/// that only fill the widgets (the ready, power-up and limit-up popups, the icon popups) the
/// Make method places and pushes it (StackPopup).
/// </summary>
public partial class PopupManager
{
	const string PopupDir = "UI/Popup/";

	/// <summary>
	/// Stacks a popup whose Set method does not: it goes 5 units nearer the camera than the
	/// popup below it, gets its type and callbacks (OK: okdlg, cancel: clrdlg), closes the small
	/// popups and draws on top.
	/// </summary>
	void StackPopup(Popup popup, PopupType type, delegatePopupMessage okdlg, delegatePopupMessage clrdlg)
	{
		PlacePopup(popup);
		popup._PType = type;
		popup.Btn1Dlg = okdlg;
		popup.Btn2Dlg = clrdlg;
		popup.MakeTime = Time.time;
		PushPopup(popup);
	}

	/// <summary>
	/// The buttons of a popup made from its own prefab: the left and centre buttons accept
	/// (PressOKBtn), the right one cancels (PressCLRBtn). A Set method may wire a button again.
	/// </summary>
	static void WirePopupButtons(Popup popup)
	{
		if (popup.CenterBtn != null && popup.CenterBtn.GetComponent<UIButton>() != null)
		{
			EventDelegate.Set(popup.CenterBtn.GetComponent<UIButton>().onClick, popup.PressOKBtn);
		}
		if (popup.LeftBtn != null && popup.LeftBtn.GetComponent<UIButton>() != null)
		{
			EventDelegate.Set(popup.LeftBtn.GetComponent<UIButton>().onClick, popup.PressOKBtn);
		}
		if (popup.RightBtn != null && popup.RightBtn.GetComponent<UIButton>() != null)
		{
			EventDelegate.Set(popup.RightBtn.GetComponent<UIButton>().onClick, popup.PressCLRBtn);
		}
	}

	/// <summary>
	/// A popup of its own prefab that only shows a notice or a help page (its art carries the
	/// text): the basic popup set-up stacks it, its close button closes it.
	/// </summary>
	Popup MakeNoticePopup(string _prefab)
	{
		Popup popup = CreatePopup(_prefab);
		if (popup != null)
			popup.SetMakeBagicPopup();
		return popup;
	}

	#region equipment crafting

	/// <summary>
	/// The crafting screen (its categories on the left, the plans on the right).
	/// </summary>
	public Popup MakeMakeItemPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupMakeItem");
		if (popup != null)
			popup.SetMakeItem();
		return popup;
	}

	/// <summary>
	/// A crafting plan: the product, its options and the materials. okdlg crafts, closedlg runs
	/// when the popup closes; msg goes to the popup's text where the prefab has one.
	/// </summary>
	public Popup MakeMakePopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, delegatePopupMessage closedlg, EquipCraftingPlanDetailDesc plan)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupMakeItemInfo");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		if (popup.PopupText != null)
		{
			popup.PopupText.text = msg;
		}
		popup.SetMakeIcon(plan, PopupItemSubType.NORMAL, closedlg);
		StackPopup(popup, type, okdlg, clrdlg);
		return popup;
	}

	/// <summary>
	/// A crafting material: its icon, count and where it is found. clrdlg sells (the popup
	/// stays open), closedlg runs when it closes; the sell count starts at one.
	/// </summary>
	public Popup MakeMaterialPopup(PopupType type, string msg, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, delegatePopupMessage closedlg, ItemArticle item)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupMaterial");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		if (popup.PopupText != null)
		{
			popup.PopupText.text = msg;
		}
		SellCount = 1;
		popup.SetMaterialIcon(item, PopupItemSubType.NORMAL, closedlg);
		StackPopup(popup, type, okdlg, clrdlg);
		return popup;
	}

	/// <summary>
	/// The pick of the equipment that goes into a plan (New_PopupEquip3, the name the crafting
	/// list looks for); okDlg runs with the pick.
	/// </summary>
	public Popup MakeSelectMakeEquipMaterialPopup(EquipCraftingPlanDetailDesc plan, delegatePopupMessage okDlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupEquip3");
		if (popup != null)
			popup.SetSelectMakeEquipMaterialPopup(PopupType.OKCLR, plan, okDlg);
		return popup;
	}

	#endregion

	#region hero and pet growth

	public Popup MakeMissionRewardPopup(List<RewardValueDesc> _rewardList)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupMissionReward");
		if (popup != null)
			popup.SetMissionRewardPopup(_rewardList);
		return popup;
	}

	/// <summary>
	/// A hero reached its max level for the first time: the bonus gems.
	/// </summary>
	public Popup MakeMonsterRewardPopup(int monsteridx)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupMonsterReward");
		if (popup != null)
		{
			WirePopupButtons(popup);
			popup.SetMonsterRewardPopup(PopupType.OK, monsteridx);
		}
		return popup;
	}

	/// <summary>
	/// The pet evolution to confirm: the pet, its material, the evolved pet and the price; okdlg evolves.
	/// </summary>
	public Popup MakePetEvolutionReadyPopup(PetCompanion _left, PetCompanion _right, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetEvolutionReady");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		popup.SetPetEvolutionReady(_left, _right);
		return popup;
	}

	/// <summary>
	/// A pet reached its max level for the first time: the bonus gems.
	/// </summary>
	public Popup MakePetFirstMaxLvRewardPopup(int petIdx)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetFirstMaxLvReward");
		if (popup != null)
		{
			WirePopupButtons(popup);
			popup.SetPetFirstMaxLvRewardPopup(PopupType.OK, petIdx);
		}
		return popup;
	}

	/// <summary>
	/// The pet a fusion or an evolution made (idx); okdlg runs on OK.
	/// </summary>
	public Popup MakePetFusionPopup(int idx, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetFusion");
		if (popup == null)
		{
			return null;
		}
		StackPopup(popup, PopupType.FUSION, okdlg, null);
		popup.SetPetFusionPopup(idx, null);
		return popup;
	}

	/// <summary>
	/// The pet fusion to confirm: the pet and its material; okdlg fuses.
	/// </summary>
	public Popup MakePetFusionReadyPopup(PetCompanion _left, PetCompanion _right, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetFusionReady");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		popup.SetPetFusionReady(_left, _right);
		return popup;
	}

	/// <summary>
	/// The raised level cap of a pet; okdlg runs when it is closed.
	/// </summary>
	public Popup MakePetLimitUpPopup(int _nUpLimitStage, PetCompanion _companion, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetLimitUp");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		StackPopup(popup, PopupType.LimitResult, okdlg, null);
		popup.SetPetLimitUpPopup(_nUpLimitStage, _companion);
		return popup;
	}

	/// <summary>
	/// The pet limit break to confirm: the cap before and after and its cost; okdlg breaks it.
	/// </summary>
	public Popup MakePetPreLimitUPPopup(int _nFirstInLimitStage, int _nUpLimitStage, PetCompanion _companion, RewardType _valueType, int _value, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetPreLimitUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetPetPreLimitUPPopup(_nFirstInLimitStage, _nUpLimitStage, _companion, _valueType, _value);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		return popup;
	}

	/// <summary>
	/// A pet's enchant result: its stats before and after.
	/// </summary>
	public Popup MakePetPowerUPPopup(PetCompanion _pre, PetCompanion _post)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetPowerUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		StackPopup(popup, PopupType.OK, null, null);
		popup.SetPetPowerUPPopup(_pre, _post);
		return popup;
	}

	/// <summary>
	/// The pet enchant to confirm; str holds the labels in order. okdlg enchants.
	/// </summary>
	public Popup MakePetPrePowerUPPopup(List<string> str, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPetPrePowerUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetPetPrePowerUPPopup(str);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		return popup;
	}

	/// <summary>
	/// A hero's enchant result: its stats before and after.
	/// </summary>
	public Popup MakePowerUPPopup(HeroCompanion _pre, HeroCompanion _post)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPowerUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		StackPopup(popup, PopupType.OK, null, null);
		popup.SetPowerUPPopup(_pre, _post);
		return popup;
	}

	/// <summary>
	/// The hero enchant to confirm; str holds the labels in order, bEquip shows the equipment
	/// notice. okdlg enchants.
	/// </summary>
	public Popup MakePrePowerUPPopup(List<string> str, bool bEquip, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPrePowerUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetPrePowerUPPopup(str, bEquip);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		return popup;
	}

	/// <summary>
	/// The hero limit break to confirm (obj as SetPreLimitUPPopup reads it). okdlg breaks it.
	/// </summary>
	public Popup MakePreLimitUPPopup(List<object> obj, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPreLimitUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetPreLimitUPPopup(obj);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		return popup;
	}

	/// <summary>
	/// The super enchant to confirm: the two heroes and the gold it costs. okdlg enchants.
	/// </summary>
	public Popup MakeSuperPowerUPReadyPopup(HeroCompanion _left, HeroCompanion _right, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSuperPowerUPReady");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetFusionReady(_left, _right, true);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		return popup;
	}

	/// <summary>
	/// The super enchant result: the hero's stats before and after; okdlg runs when it closes.
	/// </summary>
	public Popup MakeSuperPowerUPPopup(HeroCompanion _pre, HeroCompanion _post, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSuperPowerUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		StackPopup(popup, PopupType.OK, okdlg, null);
		popup.SetPowerUPPopup(_pre, _post);
		return popup;
	}

	/// <summary>
	/// The special enchant to confirm: the target, the material and the gold. okdlg enchants.
	/// </summary>
	public Popup MakeSpecialPowerUpReadyPopup(HeroCompanion _left, HeroCompanion _right, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialPowerUpReady");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetSpecialEnchantReady(_left, _right);
		StackPopup(popup, PopupType.OKCLR, okdlg, null);
		return popup;
	}

	/// <summary>
	/// A special enchant that worked: the special step and stats before and after.
	/// </summary>
	public Popup MakeSpecialPowerUpPopup(HeroCompanion _pre, HeroCompanion _post, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialPowerUp");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		StackPopup(popup, PopupType.OK, okdlg, null);
		popup.SetSpecialPowerUpSuccessPopup(_pre, _post);
		return popup;
	}

	/// <summary>
	/// A special enchant that failed: the bonus rate the next try gets.
	/// </summary>
	public Popup MakeSpecialPowerUpFailPopup(int _step, int _bonus, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialPowerUpFail");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetSpecialPowerUpFailPopup(_step, _bonus);
		StackPopup(popup, PopupType.OK, okdlg, null);
		return popup;
	}

	/// <summary>
	/// The random level-up to confirm: msg and its gem cost. okdlg levels up.
	/// </summary>
	public Popup MakeRandomLevelPopup(PopupType type, string msg, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupRandomLevel");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		if (popup.PopupText != null)
		{
			popup.PopupText.text = msg;
		}
		popup.SetRandom();
		StackPopup(popup, type, okdlg, null);
		return popup;
	}

	/// <summary>
	/// The random level-up result: the hero's level before (_pre) and the levels gained.
	/// _post is the hero after it.
	/// </summary>
	public Popup MakeRandomLevelFinishPopup(HeroCompanion _pre, HeroCompanion _post, int upLv)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupRandomLevelFinish");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetRandomLevelFinish(_pre.lv, upLv);
		StackPopup(popup, PopupType.OK, null, null);
		return popup;
	}

	public Popup MakeReFusionPopup(int preidx, int postidx, delegatePopupMessage dlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupReFusion");
		if (popup != null)
			popup.SetReFusionPopup(preidx, postidx, dlg);
		return popup;
	}

	/// <summary>
	/// The rune shown from the rune list or a hero's slot. This form has no option change or
	/// upgrade button.
	/// </summary>
	public Popup MakeRunePopup(PopupType _type, ServerCommon.Runes.RuneArticle rune, int heroidx, delegatePopupMessage selldlg, delegatePopupMessage equipdlg,
		delegatePopupMessage changedlg, delegatePopupMessage fusiondlg, delegatePopupMessage closedlg, bool isOpenSlot = true)
	{
		return MakeRunePopup(_type, null, rune, heroidx, selldlg, equipdlg, changedlg, fusiondlg, null, closedlg, null, isOpenSlot);
	}

	/// <summary>
	/// The rune shown from the rune list (RUNEPOP, on the right) or a hero's slot (RUNEPOP2, on
	/// the left); selectIcon is the icon tapped.
	/// </summary>
	public Popup MakeRunePopup(PopupType _type, IconManage selectIcon, ServerCommon.Runes.RuneArticle rune, int heroidx, delegatePopupMessage selldlg, delegatePopupMessage equipdlg,
		delegatePopupMessage changedlg, delegatePopupMessage fusiondlg, delegatePopupMessage optionchangedlg, delegatePopupMessage closedlg, delegatePopupMessage upgradedlg, bool isOpenSlot = true)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupRune");
		if (popup != null)
			popup.SetRuneItemPopup(_type, selectIcon, rune, heroidx, selldlg, equipdlg, changedlg, fusiondlg, optionchangedlg, closedlg, upgradedlg, isOpenSlot);
		return popup;
	}

	/// <summary>
	/// The hero picked for equipment (change hero, close).
	/// </summary>
	public Popup MakeSelectHero(long manidx, delegatePopupMessage dlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSelectHero");
		if (popup != null)
			popup.SetSelectHero(manidx, dlg);
		return popup;
	}

	/// <summary>
	/// The guide to the ways of making a hero, a piece of equipment or a pet stronger, opened on
	/// SelectIdx.
	/// </summary>
	public Popup MakeStrongGuidePopup(GuidePopType type, int SelectIdx = 0)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupStrongGuide");
		if (popup != null)
			popup.SetStrongGuidePopup(type, SelectIdx);
		return popup;
	}

	/// <summary>
	/// The hero material purchase (BuyPopupHeroMaterialUI) for popupidx; _targetidx is the hero
	/// it is for (0 from the store), _bUseDictionary shows the material dictionary button.
	/// </summary>
	public Popup MakeStoreBuyPopup(int popupidx, int _targetidx, bool _bUseDictionary = false)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupBuyHeroMaterial");
		if (popup != null)
			popup.SetMakeStoreBuyPopup(PopupType.BUYPOPUPHEROMATERIAL, popupidx, _targetidx, _bUseDictionary);
		return popup;
	}

	#endregion

	#region synastry and skills

	/// <summary>
	/// Every synastry group. SynastryType: the synastry the caller shows (every group is listed,
	/// so the popup does not use it).
	/// </summary>
	public Popup MakeSynastryPopup(int SynastryType = 0)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSynastry");
		if (popup != null)
			popup.SetSynastryPopup(PopupType.OK);
		return popup;
	}

	public Popup MakeSynastryDetailPopup(int _synastry)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSynastryDetail");
		if (popup != null)
			popup.SetSynastryDetailPopup(PopupType.OK, _synastry);
		return popup;
	}

	public Popup MakePassiveSkillListPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPassiveSkillList");
		if (popup != null)
			popup.SetPassiveSkillListPopup(PopupType.OK);
		return popup;
	}

	#endregion

	#region small popups

	/// <summary>
	/// A small popup (bubble at pos) with a title, a second line (cool time) and its text.
	/// basePos is the calling screen's position.
	/// </summary>
	public Popup MakeSmallPopupSkill(PopupType type, string title, string cool, string explain, Vector3 basePos, Vector3 pos, float destroytime = 0f)
	{
		return MakeSmallPopupSkill(type, title, cool, explain, pos, destroytime);
	}

	public Popup MakeSmallPopupSkill(PopupType type, string title, string cool, string explain, Vector3 pos, float destroytime = 0f)
	{
		Popup popup = MakePopup(type, explain, null, null, pos, destroytime);
		if (popup == null)
		{
			return null;
		}
		if (popup.ItemName != null)
		{
			popup.ItemName.text = title;
		}
		if (popup.SubText != null && popup.SubText.Length > 0 && popup.SubText[0] != null)
		{
			popup.SubText[0].text = cool;
		}
		return popup;
	}

	/// <summary>
	/// A piece of equipment (its table idx) in a small popup: its name and its options.
	/// </summary>
	public Popup MakeSmallPopupItem(PopupType type, int itemidx, Vector3 basePos, Vector3 pos, float destroytime = 0f)
	{
		return MakeSmallPopupItem(type, itemidx, pos, destroytime);
	}

	public Popup MakeSmallPopupItem(PopupType type, int itemidx, Vector3 pos, float destroytime)
	{
		EquipItemAbility ability = TableManagerCS.instance.EquipItemTable.FindAbility(itemidx);
		if (ability == null)
		{
			return null;
		}

		List<string> lines = ability.GetTooltipLines(TableManagerCS.instance.EquipItemTable);
		List<string> texts = new List<string>();
		for (int i = 0; i < lines.Count; i++)
		{
			texts.Add(lines[i].Replace('■', ' '));
		}
		return MakeSmallPopupSkill(type, ability.names, string.Empty, string.Join("\n", texts.ToArray()), pos, destroytime);
	}

	/// <summary>
	/// A rune in a small popup: its name and its options.
	/// </summary>
	public Popup MakeSmallPopupRune(PopupType type, ServerCommon.Runes.RuneArticle rune, Vector3 basePos, Vector3 pos, float destroytime = 0f)
	{
		return MakeSmallPopupRune(type, rune, pos, destroytime);
	}

	public Popup MakeSmallPopupRune(PopupType type, ServerCommon.Runes.RuneArticle rune, Vector3 pos, float destroytime)
	{
		RuneTable.BasicInfo basicInfo = TableManagerCS.instance.RuneTable.FindBasicInfo(rune.primeInfo.runeidx);
		List<string> texts = new List<string>();
		for (int i = 0; i < rune.optionList.Count; i++)
		{
			RuneTable.OptionRules rules = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[i].optidx);
			if (rules != null)
			{
				texts.Add(rules.explains.Split('■')[0] + " +" + rune.optionList[i].optv1);
			}
		}
		return MakeSmallPopupSkill(type, basicInfo != null ? basicInfo.explains : string.Empty, string.Empty, string.Join("\n", texts.ToArray()), pos, destroytime);
	}

	/// <summary>
	/// A jewel (or a growth stat) in a small popup: its name and its option.
	/// </summary>
	public Popup MakeSmallPopupJewel(string name, string option, Vector3 basePos, Vector3 pos, float destroytime)
	{
		return MakeSmallPopupSkill(PopupType.SMALLPOP, name, string.Empty, option, pos, destroytime);
	}

	/// <summary>
	/// A mission's reward in a small popup.
	/// </summary>
	public Popup MakeSmallPopupMission(PopupType type, string msg, Vector3 basePos, Vector3 pos)
	{
		return MakePopup(type, msg, null, null, pos);
	}

	/// <summary>
	/// The daily, weekly or monthly all-clear reward in a small popup.
	/// </summary>
	public Popup MakeSmallPopupMission2(PopupType type, string msg, Vector3 basePos, Vector3 pos)
	{
		return MakePopup(type, msg, null, null, pos);
	}

	#endregion

	#region message popups

	/// <summary>
	/// A message with three buttons: the first two run their callbacks, the third cancels.
	/// </summary>
	public Popup MakeOkButtonTriple(PopupType _type, string _msg, string _btn1msg, string _btn2msg, delegatePopupMessage _btn1msgdlg, delegatePopupMessage _btn2msgdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupOKButton3");
		if (popup != null)
			popup.SetOkButtonTriple(_type, _msg, _btn1msg, _btn2msg, _btn1msgdlg, _btn2msgdlg);
		return popup;
	}

	/// <summary>
	/// A purchase to confirm that shows the currency owned (_value) beside its icon.
	/// </summary>
	public Popup MakeResOKCLRPopup(PopupType _type, string _msg, RewardType _rewardtype, string _value, delegatePopupMessage _btn1dlg, delegatePopupMessage _btn2dlg = null)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupResOKCLR");
		if (popup != null)
			popup.SetResOKCLRPopup(_type, _msg, _rewardtype, _value, _btn1dlg, _btn2dlg);
		return popup;
	}

	/// <summary>
	/// A payment to confirm (str) with its price (rType, v1) on the OK button.
	/// </summary>
	public Popup MakeResourcePopup(string str, RewardType rType, int v1, delegatePopupMessage okdlg, delegatePopupMessage clrdlg = null)
	{
		Popup popup = CreatePopup(CommonPopupPrefab);
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		// The common popup shows its buttons as MakePopup does for a two-button message; the
		// resource set-up then hides the right one and shows the price.
		if (popup.CenterBtn != null)
		{
			popup.CenterBtn.SetActive(false);
		}
		if (popup.LeftBtn != null)
		{
			popup.LeftBtn.SetActive(true);
		}
		if (popup.SmallPop != null)
		{
			popup.SmallPop.SetActive(false);
		}
		popup.SetResourcePopup(str, rType, v1, okdlg, clrdlg);
		return popup;
	}

	public Popup MakeNickChangePopup(long pidx, delegateReceiveMessage dlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupNickChange");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetNickChangePopup(pidx, dlg);
		return popup;
	}

	/// <summary>
	/// The player's new level and its rewards; okdlg runs on OK.
	/// </summary>
	public Popup MakeUserLevelUPPopup(int targetlv, int getdia, int getkey, delegatePopupMessage okdlg = null)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupUserLevelUP");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetUserLevelUPPopup(PopupType.OK, targetlv, getdia, getkey, okdlg);
		return popup;
	}

	/// <summary>
	/// A piece the tower battle gave (hero material or tower hero piece); okdlg runs on OK.
	/// </summary>
	public Popup MakePiecePopup(RewardValueDesc piece, delegatePopupMessage okdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPiece");
		if (popup == null)
		{
			return null;
		}
		WirePopupButtons(popup);
		popup.SetPiecePopup(PopupType.OK, piece, okdlg, null);
		return popup;
	}

	// The notices of the adventure difficulties: hard and hell open, normal, hard and hell
	// cleared.
	public Popup MakePopupHardOpen()
	{
		return MakeNoticePopup(PopupDir + "New_PopupHardOpen");
	}

	public Popup MakePopupHellOpen()
	{
		return MakeNoticePopup(PopupDir + "New_PopupHellOpen");
	}

	public Popup MakePopupNormalClear()
	{
		return MakeNoticePopup(PopupDir + "New_PopupNormalClear");
	}

	public Popup MakePopupHardClear()
	{
		return MakeNoticePopup(PopupDir + "New_PopupHardClear");
	}

	public Popup MakePopupHellClear()
	{
		return MakeNoticePopup(PopupDir + "New_PopupHellClear");
	}

	/// <summary>
	/// The guild worship result (New_PopupWorshipResult, the name the back key looks for); the
	/// caller fills it with PopupWorshipResult.Init, which closes it after three seconds.
	/// </summary>
	public PopupWorshipResult MakeWorshipResult()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupWorshipResult");
		if (popup == null)
		{
			return null;
		}
		popup.SetWorshipPopup(PopupType.OK);
		return popup.GetComponent<PopupWorshipResult>();
	}

	#endregion

	#region adventure sweep

	public Popup MakeSweepLoadingPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSweepLoading");
		if (popup != null)
			popup.SetSweepLoading(PopupType.SWEEPLOADING);
		return popup;
	}

	/// <summary>
	/// The sweep's gold and rewards; okdlg runs on OK, restartdlg sweeps again.
	/// </summary>
	public Popup MakeSweepResultPopup(int gainGold, int clearGold, FinanceParameter addfinance, List<RewardValueDesc> sweepRewards, PetAbilitySupplementReward PASRewards, delegatePopupMessage okdlg, delegatePopupMessage restartdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSweepResult");
		if (popup != null)
			popup.SetSweepResult(PopupType.SWEEPRESULT, gainGold, clearGold, addfinance, sweepRewards, PASRewards, okdlg, restartdlg);
		return popup;
	}

	#endregion

	#region post box

	/// <summary>
	/// An optional coupon mail's heroes to pick one from (its choices); the pick is taken through the post box.
	/// </summary>
	public Popup MakePickingHeroPopup(long midx, List<DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc> _conList)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPickingHero");
		if (popup != null)
			popup.SetPickingHeroPopup(PopupType.PICKINGHERO, midx, _conList);
		return popup;
	}

	/// <summary>
	/// An optional coupon mail's equipment to pick one from (its choices); the pick is taken through the post box.
	/// </summary>
	public Popup MakePickingEquipItemPopup(long midx, List<DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc> _conList)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPickingEquipItem");
		if (popup != null)
			popup.SetPickingEquipItemPopup(PopupType.PICKINGEQUIPITEM, midx, _conList);
		return popup;
	}

	#endregion

	#region real-time arena

	public Popup MakeRealTimeArenaHelpPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupRealTimeArenaHelp");
		if (popup != null)
			popup.SetRealTimeArenaHelpPopup();
		return popup;
	}

	public Popup MakeRealTimeArenaRankRewardPopup(int _rank, double _rate, int _value)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupRealTimeArenaRankReward");
		if (popup != null)
			popup.SetRealTimeArenaRankRewardPopup(_rank, _rate, _value);
		return popup;
	}

	public Popup MakeRealTimeArenaRewardInfoPopup(int _joinCnt)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupRealTimeArenaRewardInfo");
		if (popup != null)
			popup.SetRealTimeArenaRewardInfoPopup(_joinCnt);
		return popup;
	}

	public Popup MakeRealTimeArenaSkillInfoPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupRealTimeArenaSkillInfo");
		if (popup != null)
			popup.SetRealTimeArenaSkillInfoPopup();
		return popup;
	}

	#endregion

	#region shop

	public Popup MakeShopAskPopup(string _msg, delegatePopupMessage _okdlg, delegatePopupMessage _clrdlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopAsk");
		if (popup != null)
			popup.SetShopAskPopup(_msg, _okdlg, _clrdlg);
		return popup;
	}

	public Popup MakeShopLuckyInfoPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopLuckyInfo");
		if (popup != null)
			popup.SetShopLuckyInfoPopup();
		return popup;
	}

	public Popup MakeShopPickOkCLRPopup(string _title)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopPickOkCLR");
		if (popup != null)
			popup.SetShopPickOkCLRPopup(_title);
		return popup;
	}

	public Popup MakeShopResultHeroPopup(PopupResultGetHero.CallUIState _CallState, HeroCompanion _heroCompanion = null)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopResultHero");
		if (popup != null)
			popup.SetShopResultHeroPopup(_CallState, _heroCompanion);
		return popup;
	}

	public Popup MakeShopResultHero10Popup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopResultHero10");
		if (popup != null)
			popup.SetShopResultHero10Popup();
		return popup;
	}

	public Popup MakeShopResultItemPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopResultItem");
		if (popup != null)
			popup.SetShopResultItemPopup();
		return popup;
	}

	public Popup MakeShopResultPetPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopResultPet");
		if (popup != null)
			popup.SetShopResultPetPopup();
		return popup;
	}

	public Popup MakeShopResultRunePopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopResultRune");
		if (popup != null)
			popup.SetShopResultRunePopup();
		return popup;
	}

	public Popup MakeShopResultJewelPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopResultJewel");
		if (popup != null)
			popup.SetShopResultJewelPopup();
		return popup;
	}

	public Popup MakeShopMileageHelpPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopMileageHelp");
		if (popup != null)
			popup.SetShopMileageHelpPopup();
		return popup;
	}

	public Popup MakeShopMileageAskPopup(ShopExMileageTable.ProductInfo _info)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopMileageAsk");
		if (popup != null)
			popup.SetShopMileageAskPopup(_info);
		return popup;
	}

	public Popup MakeShopMileageResultPopup(ServerCommon.RenewShop.ExchangeMileageBoxResult _res)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopMileageResult");
		if (popup != null)
			popup.SetShopMileageResultPopup(_res);
		return popup;
	}

	/// <summary>
	/// The package shop over ManagerCS.PackageShopProduct (fetched before); _setCallBackDlg runs when the back key
	/// closes it.
	/// </summary>
	public Popup MakePackageShopPopup(bool _bRecommended, delegatePopupMessage _setCallBackDlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupPackageShop");
		if (popup != null)
			popup.SetPackageShopPopup(_bRecommended, _setCallBackDlg);
		return popup;
	}

	public Popup MakeShopAwakenHeroPickingPopup(ReformCashShopOrderInfo _info, ServerCommon.CashProduct.AwakeningHeroCashProduct _product)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopAwakenHeroPicking");
		if (popup != null)
			popup.SetShopAwakenHeroPickingPopup(_info, _product);
		return popup;
	}

	public Popup MakeShopAwakenHeroPickingDetailInfoPopup(HeroBases _heroBases)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupShopAwakenHeroPickingDetailInfo");
		if (popup != null)
			popup.SetShopAwakenHeroPickingDetailInfoPopup(_heroBases);
		return popup;
	}

	#endregion

	#region special dungeons

	public Popup MakeSkewedHelpPopup()
	{
		return MakeNoticePopup(PopupDir + "New_PopupSkewedHelp");
	}

	public Popup MakeSpecialDungeonAccureRewardPopup(SpecialDungeonLobbyUI.eDungeonType _type)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialDungeonAccureReward");
		if (popup != null)
			popup.SetSpecialDungeonAccureRewardPopup(_type);
		return popup;
	}

	public Popup MakeSpecialDungeonAccureRewardOkPopup(List<RewardValueDesc> _list)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialDungeonAccureRewardOk");
		if (popup != null)
			popup.SetSpecialDungeonAccureRewardOkPopup(_list);
		return popup;
	}

	public Popup MakeSpecialDungeonClearRewardPopup(SpecialDungeonLobbyUI.eDungeonType _type, int _didx)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialDungeonClearReward");
		if (popup != null)
			popup.SetSpecialDungeonClearRewardPopup(_type, _didx);
		return popup;
	}

	public Popup MakeSpecialDungeonExitReCountRewardPopup(ServerCommon.SpecialDungeon.AwakeningDungonClrRewardInfo _rewardInfo)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialDungeonExitReCountReward");
		if (popup != null)
			popup.SetSpecialDungeonExitReCountRewardPopup(_rewardInfo);
		return popup;
	}

	public Popup MakeSpecialDungeonSynastryHeroListPopup(SpecialDungeonLobbyUI.eDungeonType _type, int _synastry)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupSpecialDungeonSynastryHeroList");
		if (popup != null)
			popup.SetSpecialDungeonSynastryHeroListPopup(_type, _synastry);
		return popup;
	}

	public Popup MakeVortexDungeonHeroListPopup(List<VortexDungeonTable.HeroReqInfo> heroReqList)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupVortexDungeonHeroList");
		if (popup != null)
			popup.SetVortexDungeonHeroListPopup(heroReqList);
		return popup;
	}

	public Popup MakeVortexDungeonSetItemCreaftPopup()
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupVortexDungeonSetItemCraft");
		if (popup != null)
			popup.SetVortexDungeonSetItemCraftPopup();
		return popup;
	}

	public Popup MakeVortexDungeonSetItemResultPopup(EquipItemAbility _equip, bool bResult)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupVortexDungeonSetItemResult");
		if (popup != null)
			popup.SetVortexDungeonSetItemResultPopup(_equip, bResult);
		return popup;
	}

	#endregion

	#region team buff and tower

	public Popup MakeTeamBuffRenewalPopup(List<long> _curHeroList, TeamBuffHeroAutoSettingDlg _autoEquipDlg, bool _bTeamManagement = false)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupTeamBuffRenewal");
		if (popup != null)
			popup.SetTeamBuffPopup(_curHeroList, _autoEquipDlg, _bTeamManagement);
		return popup;
	}

	public Popup MakeTeamBuffRenewalCheckPopup(ServerCommon.HeroTeamBuff.HeroTeamBuffDesc _teambuff, TeamBuffCheckPopupState _state, Return_HeroTeamBuffDescDelegate _returnDlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupTeamBuffRenewalCheck");
		if (popup != null)
			popup.SetTeamBuffCheckPopup(_teambuff, _state, _returnDlg);
		return popup;
	}

	public Popup MakeTeamBuffRenewalCheckPopup(TeamBuffInfo _teambuff, TeamBuffCheckPopupState _state, HeroTeamBuff_RegisterDelegate _regDlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupTeamBuffRenewalCheck");
		if (popup != null)
			popup.SetTeamBuffCheckPopup(_teambuff, _state, _regDlg);
		return popup;
	}

	public Popup MakeTeamBuffRenewalCheckPopup(List<int> _herolist, TeamBuffCheckPopupState _state, HeroTeamBuff_RegisterDelegate _regDlg)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupTeamBuffRenewalCheck");
		if (popup != null)
			popup.SetTeamBuffCheckPopup(_herolist, _state, _regDlg);
		return popup;
	}

	public Popup MakeTowerBossCharacterDetailPopup(int linksummonboss)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupTowerBossCharacterDetail");
		if (popup != null)
			popup.SetTowerBossCharacterDetailPopup(linksummonboss);
		return popup;
	}

	public Popup MakeTowerMaterialInfoPopup(TowerCategory _category)
	{
		Popup popup = CreatePopup(PopupDir + "New_PopupTowerMaterialInfo");
		if (popup != null)
			popup.SetTowerMaterialInfoPopup(_category);
		return popup;
	}

	#endregion
}
