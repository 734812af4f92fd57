/*
 * Fills one shared Popup's UI slots (SubText, ItemToolTips, SetItemPos, PopupText, ItemName,
 * SetInfo) for many kinds of popup: hero and pet fusion results, before/after power-up stat
 * comparisons, limit-break previews and results, reward notices, cabinet expansion confirmations
 * and a dice result. Each Set method reads data through TableManagerCS.instance, builds localized
 * text with SSLocalization, and wires buttons either with EventDelegate.Set or by assigning
 * Btn1Dlg/Btn2Dlg. Some methods also place the popup in depth and register it with PopupManager;
 * the others do not do that here. Result popups close through the same three steps: PressOKBtn,
 * then RenewalGuideQuestUpdate, then MissionNoticePopup.
 */
using System.Collections.Generic;
using UnityEngine;
using ServerCommon.DataTables;
using ServerCommon;
using ServerCommon.DataTables.Pets;
using ServerCommon.Pets;

public partial class Popup : MonoBehaviour
{
	/// <summary>
	/// Shows a fused hero's model, name and grade star. With a null recompositiondlg only the plain
	/// OK trigger on SetItemPos[1] is active. Otherwise that trigger is hidden and SetItemPos[0]
	/// shows the re-fusion cost, currency icon, OK and Fusion buttons, and an optional daily-use
	/// counter.
	/// </summary>
	public void SetFusionPopup(int idx, delegatePopupMessage recompositiondlg)
	{
		SoundPlay.instance.Play((int)SOUND_LIST.UI_MAIN_STAR, SOUND_TYPE.EFFECT_TYPE);
		ModelView.MakeSimpleModel(idx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		SubText[0].text = TableManagerCS.instance.HeroTable.GetHeroName(idx);

		// The grade star is the child whose name is the grade's number as text. For example, grade
		// 4 activates child "4". This only switches that child on; no other grade child is
		// switched off here.
		SubText[0].transform.FindChild(TableManagerCS.instance.HeroTable.GetGrade(idx).ToString()).gameObject.SetActive(true);

		// Hidden by default. It is shown again only in the re-fusion branch below, and only when
		// daily limit info exists.
		SubText[1].gameObject.SetActive(false);

		// NGUI's EventDelegate.Set replaces the whole onClick list, so reusing the popup does not
		// stack handlers.
		EventDelegate.Set(SetItemPos[1].GetComponent<UIEventTrigger>().onClick, delegate()
			{
				PressOKBtn();
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			});

		if(recompositiondlg != null)
		{
			SetItemPos[1].SetActive(false);
			SetItemPos[0].SetActive(true);
			
			// The re-fusion price comes from the spend rule row with idx 5, and fV is its base
			// amount. List.Find returns null when no row matches, and reading fV would then throw.
			int CostValue = TableManagerCS.instance.HeroReFusionsTable.reFusionSpendRules.Find(delegate (HeroReFusionsTable.reFusionDesc row) {return row.idx == 5;}).fV;
			// The discounted price is passed to the label helper together with the base price, so
			// the helper receives both values.
			int Cost = ManagerCS.instance.GetDiscountPrice(CostValue);
			ManagerCS.instance.SetDiscountEventLabel(SetItemPos[0].transform.FindChild("Fusion/value").GetComponent<UILabel>(), Cost, CostValue);
			ManagerCS.instance.SetDiscountEventTooltip(this.transform.FindChild("3DUICamera/Anchor/Panel/discount").gameObject, false);

			// This runs after SetDiscountEventLabel, so the label's final text is the discounted
			// number.
			SetItemPos[0].transform.FindChild("Fusion/value").GetComponent<UILabel>().text = Cost.ToString();

			// The same idx 5 row supplies fT, the currency type, which selects the icon sprite. A
			// type not listed below leaves the sprite name unchanged.
			int CostType = TableManagerCS.instance.HeroReFusionsTable.reFusionSpendRules.Find(delegate (HeroReFusionsTable.reFusionDesc row) { return row.idx == 5; }).fT;
			if (CostType == (int)RewardType.Ruby)
				SetItemPos[0].transform.FindChild("Fusion/Sprite").GetComponent<UISprite>().spriteName = "top_gold";
			else if (CostType == (int)RewardType.Gem)
				SetItemPos[0].transform.FindChild("Fusion/Sprite").GetComponent<UISprite>().spriteName = "top_dia";
			else if (CostType == (int)RewardType.StarlightStone)
				SetItemPos[0].transform.FindChild("Fusion/Sprite").GetComponent<UISprite>().spriteName = "top_ruby";
			// Resizes the sprite to the native size of whichever sprite name is now set.
			SetItemPos[0].transform.FindChild("Fusion/Sprite").GetComponent<UISprite>().MakePixelPerfect();

			// In the re-fusion layout, OK runs Btn1Dlg rather than PressOKBtn, followed by the
			// same quest and mission updates.
			EventDelegate.Set(SetItemPos[0].transform.FindChild("OK").GetComponent<UIButton>().onClick, delegate()
				{
					Btn1Dlg();
					ManagerCS.instance.RenewalGuideQuestUpdate();
					ManagerCS.instance.MissionNoticePopup();
				});
			// Fusion calls the caller's re-fusion callback directly, with no quest or mission
			// refresh.
			EventDelegate.Set(SetItemPos[0].transform.FindChild("Fusion").GetComponent<UIButton>().onClick, delegate()
				{
					recompositiondlg();
				});

			// A non-null result means re-composition has a daily cap. Format 638 then shows the
			// current and maximum counts.
			ProtocolDailyActiveLimitContext DailyActive = ManagerCS.instance.GetActiveLimitInfo(PacketType.ReCompositionHeroRequestParameter);
			if (DailyActive != null)
			{
				SubText[1].gameObject.SetActive(true);
				SubText[1].text = SSLocalization.Format("mainlobby", 638, DailyActive.cur, DailyActive.max);
			}
			else
			{
				SubText[1].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Computes full abilities for the hero before and after the upgrade. It shows the entStep
	/// values and the base attack, defense and max HP of each state side by side.
	/// </summary>
	public void SetPowerUPPopup(HeroCompanion _pre, HeroCompanion _post)
	{
		SoundPlay.instance.Play((int)SOUND_LIST.UI_POPUP_LEVELUP, SOUND_TYPE.EFFECT_TYPE);

		#region 강화 전
		CombatUnitAbilities _abilitybase 			= new CombatUnitAbilities();
		CombatUnitAbilities _abilityspecial			= new CombatUnitAbilities();
		CombatUnitAbilities _abilitybuff 			= new CombatUnitAbilities();
		CombatUnitAbilities _abilitydebuff			= new CombatUnitAbilities();
		SupportPassiveBuff _Buff					= new SupportPassiveBuff();

		// GetAbility writes into the objects passed in, so each state needs its own fresh set. The
		// null fills one slot that this call does not collect.
		TableManagerCS.instance.HeroTable.GetAbility(_pre, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _abilitybase, _abilityspecial, _abilitybuff, null, _abilitydebuff, _Buff);
		#endregion
		
		#region 강화 후
		CombatUnitAbilities _abilitybaseNext 		= new CombatUnitAbilities();
		CombatUnitAbilities _abilityspecialNext 	= new CombatUnitAbilities();
		CombatUnitAbilities _abilitybuffNext 		= new CombatUnitAbilities();
		CombatUnitAbilities _abilitydebuffNext		= new CombatUnitAbilities();
		SupportPassiveBuff _BuffNext					= new SupportPassiveBuff();

		TableManagerCS.instance.HeroTable.GetAbility(_post, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _abilitybaseNext, _abilityspecialNext, _abilitybuffNext, null, _abilitydebuffNext, _BuffNext);
		#endregion
		// Format 10 of "popupCS" is used for both steps, so the two labels differ only in the
		// number.
		SubText[0].text = SSLocalization.Format("popupCS", 10, _pre.entStep);
		SubText[1].text = SSLocalization.Format("popupCS", 10, _post.entStep);
		
		// Slots 0 to 2 hold the before values and slots 3 to 5 the matching after values, in the
		// order attack, defense, HP.
		ItemToolTips[0].text = _abilitybase.atkPW.ToString();
		ItemToolTips[1].text = _abilitybase.defPW.ToString();
		ItemToolTips[2].text = _abilitybase.maxHp.ToString();
		
		ItemToolTips[3].text = _abilitybaseNext.atkPW.ToString();
		ItemToolTips[4].text = _abilitybaseNext.defPW.ToString();
		ItemToolTips[5].text = _abilitybaseNext.maxHp.ToString();
		
		// CenterBtn is the only button wired here. It closes the popup and refreshes guide quests
		// and mission notices.
		EventDelegate.Set(CenterBtn.gameObject.GetComponent<UIButton>().onClick, delegate()
			{
				PressOKBtn();
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			});
	}

	/// <summary>
	/// Works like SetPowerUPPopup, but the step shown is specialStep instead of entStep. The stats
	/// shown are still the base attack, defense and max HP.
	/// </summary>
	public void SetSpecialPowerUpSuccessPopup(HeroCompanion _pre, HeroCompanion _post)
	{
		SoundPlay.instance.Play((int)SOUND_LIST.UI_POPUP_LEVELUP, SOUND_TYPE.EFFECT_TYPE);

		CombatUnitAbilities _abilitybase = new CombatUnitAbilities();
		CombatUnitAbilities _abilityspecial = new CombatUnitAbilities();
		CombatUnitAbilities _abilitybuff = new CombatUnitAbilities();
		CombatUnitAbilities _abilitydebuff = new CombatUnitAbilities();
		SupportPassiveBuff _Buff = new SupportPassiveBuff();

		TableManagerCS.instance.HeroTable.GetAbility(_pre, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _abilitybase, _abilityspecial, _abilitybuff, null, _abilitydebuff, _Buff);

		CombatUnitAbilities _abilitybaseNext = new CombatUnitAbilities();
		CombatUnitAbilities _abilityspecialNext = new CombatUnitAbilities();
		CombatUnitAbilities _abilitybuffNext = new CombatUnitAbilities();
		CombatUnitAbilities _abilitydebuffNext = new CombatUnitAbilities();
		SupportPassiveBuff _BuffNext = new SupportPassiveBuff();

		TableManagerCS.instance.HeroTable.GetAbility(_post, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _abilitybaseNext, _abilityspecialNext, _abilitybuffNext, null, _abilitydebuffNext, _BuffNext);

		// Same format as the regular power-up, so only the step source differs between the two
		// popups.
		SubText[0].text = SSLocalization.Format("popupCS", 10, _pre.specialStep);
		SubText[1].text = SSLocalization.Format("popupCS", 10, _post.specialStep);

		ItemToolTips[0].text = _abilitybase.atkPW.ToString();
		ItemToolTips[1].text = _abilitybase.defPW.ToString();
		ItemToolTips[2].text = _abilitybase.maxHp.ToString();

		ItemToolTips[3].text = _abilitybaseNext.atkPW.ToString();
		ItemToolTips[4].text = _abilitybaseNext.defPW.ToString();
		ItemToolTips[5].text = _abilitybaseNext.maxHp.ToString();

		EventDelegate.Set(CenterBtn.gameObject.GetComponent<UIButton>().onClick, delegate()
		{
			PressOKBtn();
			ManagerCS.instance.RenewalGuideQuestUpdate();
			ManagerCS.instance.MissionNoticePopup();
		});
	}

	/// <summary>
	/// Explains a failed special enchant. If the accumulated _bonus has reached the next step's
	/// maxbonusrate, format 71 shows only the bonus. Otherwise format 69 shows the bonus and the
	/// rate added per failure. For example, bonus 30 with max 50 picks 69. A null stat clears the
	/// text. No sound or button wiring is done here.
	/// </summary>
	public void SetSpecialPowerUpFailPopup(int _step, int _bonus)
	{
		SpecialEnchantingTable.SpecialEnchantStat enchantStat = TableManagerCS.instance.SpecialEnchantingTable.GetNextEnchantStat(_step);
		if (enchantStat != null)
		{ 
			if (_bonus >= enchantStat.maxbonusrate)
				SubText[0].text = SSLocalization.Format("heroUpgrade", 71, _bonus);
			else
				SubText[0].text = SSLocalization.Format("heroUpgrade", 69, _bonus, enchantStat.bonusrate);
		}
		else
		{
			SubText[0].text = string.Empty;
		}
	}

	/// <summary>
	/// Pet counterpart of the fusion popup, without a re-fusion branch. The pet's base row supplies
	/// the name and grade. FindPetBase's result is used without a null check.
	/// </summary>
	public void SetPetFusionPopup(int idx, delegatePopupMessage recompositiondlg)
	{
		SoundPlay.instance.Play((int)SOUND_LIST.UI_MAIN_STAR, SOUND_TYPE.EFFECT_TYPE);
		ModelView.MakePetSimpleModel(idx, 0, 0, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		PetPrime _t_PetPrime = TableManagerCS.instance.PetTable.FindPetBase(idx);

		SubText[0].text = _t_PetPrime.name;
		SubText[0].transform.FindChild(_t_PetPrime.grade.ToString()).gameObject.SetActive(true);
		
		// The star sprite depends on both maxLV and grade through GetTranscendenceStarCheck, so a
		// transcended pet can show a different star than its plain grade.
		SubText[0].transform.FindChild(_t_PetPrime.grade.ToString()).GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, _t_PetPrime.maxLV, _t_PetPrime.grade);
		
		SubText[0].transform.FindChild(_t_PetPrime.grade.ToString()).GetComponent<UISprite>().MakePixelPerfect();

		EventDelegate.Set(SetItemPos[1].GetComponent<UIEventTrigger>().onClick, delegate()
			{
				PressOKBtn();
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			});
	}
	
	/// <summary>
	/// Compares a pet's abilities before and after an upgrade, showing attack, attack speed and
	/// critical chance. If GetAbility fails for either state it returns early, leaving the texts,
	/// sound and button untouched.
	/// </summary>
	public void SetPetPowerUPPopup(PetCompanion _pre, PetCompanion _post)
	{
		#region 강화 전
		CombatUnitAbilities abilitysBefore = new CombatUnitAbilities();
		if (!TableManagerCS.instance.PetTable.GetAbility(_pre, abilitysBefore))
			return;
		
		#endregion
		
		#region 강화 후
		CombatUnitAbilities abilitysAfter = new CombatUnitAbilities();
		// The before check passed by this point, but a failure here still returns before anything
		// is written.
		if (!TableManagerCS.instance.PetTable.GetAbility(_post, abilitysAfter))
			return;

		#endregion
		
		SubText[0].text = SSLocalization.Format("popupCS", 10, _pre.entStep);
		SubText[1].text = SSLocalization.Format("popupCS", 10, _post.entStep);
		
		ItemToolTips[0].text = abilitysBefore.atkPW.ToString();
		ItemToolTips[1].text = abilitysBefore.atkSPD.ToString();
		ItemToolTips[2].text = abilitysBefore.criC.ToString();
		
		ItemToolTips[3].text = abilitysAfter.atkPW.ToString();
		ItemToolTips[4].text = abilitysAfter.atkSPD.ToString();
		ItemToolTips[5].text = abilitysAfter.criC.ToString();
		
		// Plays only after all labels are filled, so a failed ability lookup above stays silent.
		SoundPlay.instance.Play((int)SOUND_LIST.UI_POPUP_LEVELUP, SOUND_TYPE.EFFECT_TYPE);
		
		EventDelegate.Set(CenterBtn.GetComponent<UIButton>().onClick, delegate()
			{
				PressOKBtn();
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			});
	}

	/// <summary>
	/// level is the number of levels gained, not the new level. For example, prelv 10 and level 3
	/// show 10, 13 and 3.
	/// </summary>
	public void SetRandomLevelFinish(int prelv, int level)
	{		
		SubText[0].text = SSLocalization.Format("popupCS", 10, prelv);
		SubText[1].text = SSLocalization.Format("popupCS", 10, prelv + level);
		SubText[2].text = SSLocalization.Format("popupCS", 11, level);
	}

	/// <summary>
	/// Fills the limit-break preview from a positional list. Items 0 to 3 are strings for formats
	/// 53 and 54, item 4 is raw text, item 5 is a sprite name and item 6 is the HeroCompanion. The
	/// list's order and types must match these casts exactly.
	/// </summary>
	public void SetPreLimitUPPopup(List<object> obj)
	{
		// Blanks every SubText first, so any slot beyond index 5 is empty rather than left over
		// from earlier use.
		for (int i = 0; i < SubText.Length; ++i)
		{
			SubText[i].text = string.Empty;
		}

		SubText[0].text = SSLocalization.Format("heroUpgrade", 53, (string)obj[0]);
		SubText[1].text = SSLocalization.Format("heroUpgrade", 53, (string)obj[1]);

		SubText[2].text = SSLocalization.Format("heroUpgrade", 54, (string)obj[2]);
		SubText[3].text = SSLocalization.Format("heroUpgrade", 54, (string)obj[3]);
		
		SubText[4].text = (string)obj[4];
		SubText[5].text = SSLocalization.Format("heroUpgrade", 46, GameConstraints.LimitHeroMaxLv);

		ItemTopTipsArrow[0].spriteName = (string)obj[5];

		HeroCompanion _hero = (HeroCompanion)obj[6];
		// The left icon shows the hero as it is now, and the right icon (_box2) shows it after the
		// limit break.
		GameObject _box = NGUITools.AddChild(SetItemPos[0], ManagerCS.instance.IconHero);
		_box.GetComponent<NewIconManage>().SetHero(_hero, 0.8f, false, false, true, false);
		_box.GetComponent<NewIconManage>().SetState(IconState.None, false, false);		
		// With the collider off, NGUI shows the button as disabled. Setting disabledColor to white
		// keeps the icon from being tinted.
		_box.GetComponent<BoxCollider>().enabled = false;
		_box.GetComponent<UIButton>().disabledColor = Color.white;
		
		GameObject _box2 = NGUITools.AddChild(SetItemPos[1], ManagerCS.instance.IconHero);
		_box2.GetComponent<NewIconManage>().SetHero(_hero, 0.8f, false, false, true, false);
		// Finds the hero's base row by uidx to get its grade. If no row matches, the right icon
		// keeps the star that SetHero gave it.
		HeroBases _heroinfo = TableManagerCS.instance.HeroTable.bases.Find(delegate (HeroBases row) { return row.uidx == _hero.idx; });
		if(_heroinfo != null)
		{
			// obj[3] must hold a numeric string, because it is parsed as the post-break level used
			// to choose the star.
			_box2.transform.FindChild("back/star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, int.Parse((string)obj[3]), _heroinfo.grade);
		}
		
		_box2.GetComponent<NewIconManage>().SetState(IconState.None, false, false);
		_box2.GetComponent<BoxCollider>().enabled = false;
		_box2.GetComponent<UIButton>().disabledColor = Color.white;

		// This popup's prefab keeps the discount tooltip under "Camera/...", whereas the fusion
		// popup uses "3DUICamera/...".
		ManagerCS.instance.SetDiscountEventTooltip(this.transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)/discount").gameObject, false);
	}

	/// <summary>
	/// Shows the limit-break result. Item 0 is a string for format 55, item 1 a string for format
	/// 54, item 2 the selected HeroCompanion and item 3 a List&lt;long&gt;. Btn2Dlg is set to
	/// PressOKBtn, so the second button closes the popup.
	/// </summary>
	public void SetLimitUPPopup(List<object> obj)
	{
		Btn2Dlg = PressOKBtn;
		
		SoundPlay.instance.Play((int)SOUND_LIST.UI_POPUP_LEVELUP, SOUND_TYPE.EFFECT_TYPE);
		
		SubText[0].text = SSLocalization.Format("heroUpgrade", 55, (string)obj[0]);
		SubText[1].text = SSLocalization.Format("heroUpgrade", 54, (string)obj[1]);

		// Switches on the ray effect under the after-break label.
		GameObject _eray = SubText[1].transform.FindChild("e_ray").gameObject;
		if (_eray != null)
			_eray.SetActive(true);

		HeroCompanion _selected					= (HeroCompanion)obj[2];
		List<long> _material					= (List<long>)obj[3];

		{ // 유닛 초상화 보이기
			GameObject _box = NGUITools.AddChild(SetItemPos[0], ManagerCS.instance.IconHero);
			// Unlike the preview, the fifth SetHero flag is false here.
			_box.GetComponent<NewIconManage>().SetHero(_selected, 0.8f, false, false, false, false);
			_box.GetComponent<NewIconManage>().SetState(IconState.None, false, false);		
			_box.GetComponent<BoxCollider>().enabled = false;
			_box.GetComponent<UIButton>().disabledColor = Color.white;
		}
	}
	
	/// <summary>
	/// Copies the prepared strings into SubText in order, so str must not have more entries than
	/// SubText has slots. ItemName is visible only for equipment upgrades.
	/// </summary>
	public void SetPrePowerUPPopup(List<string> str, bool bEquip)
	{
		ItemName.gameObject.SetActive(bEquip);
		for (int i = 0; i < str.Count; i++)
		{
			SubText[i].text = ((string)str[i]);
		}

		ManagerCS.instance.SetDiscountEventTooltip(this.transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)/discount").gameObject, false);
	}

	/// <summary>
	/// Same as SetPrePowerUPPopup, but for pets and without the ItemName toggle.
	/// </summary>
	public void SetPetPrePowerUPPopup(List<string> str)
	{
		for (int i = 0; i < str.Count; i++)
		{
			SubText[i].text = ((string)str[i]);
		}
		
		ManagerCS.instance.SetDiscountEventTooltip(this.transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)/discount").gameObject, false);
	}

	/// <summary>
	/// Shows a hero material or tower hero piece. The z position is (open popups + 1) × -5, so with
	/// two open it is -15, placing each new popup in front. It is computed before this popup is
	/// added to CurrentPops.
	/// </summary>
	public void SetPiecePopup(PopupType type, RewardValueDesc piecenum, delegatePopupMessage okdlg, delegatePopupMessage clrdlg)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);
		_PType = type;
		
		SoundPlay.instance.Play((int)SOUND_LIST.UI_TOAST_VALUE, SOUND_TYPE.EFFECT_TYPE);

		// HeroMaterial hides SetInfo and loads the item icon into SetItemPos[0]. TowerHeroPiece
		// does the reverse and puts the icon into SetInfo's sprite. Any other type only gets its
		// callbacks and registration.
		if (piecenum.type == RewardType.HeroMaterial)
		{
			if (PopupText != null)
			{
				PopupText.text = TableManagerCS.instance.ItemTable.Find(piecenum.v1).itmnames;
			}
			
			if (SetInfo != null)
			{
				SetInfo.SetActive(false);
				SetItemPos[0].GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(piecenum.v1).g_index);
			}
			ItemName.text = SSLocalization.Get("TowerIngame", 42);
		}
		else if (piecenum.type == RewardType.TowerHeroPiece)
		{
			if (PopupText != null)
			{
				PopupText.text = TableManagerCS.instance.ItemTable.Find(piecenum.v1).itmnames;
			}
			if(SetInfo != null)
			{
				SetItemPos[0].SetActive(false);
				SetInfo.GetComponent<UISprite>().spriteName = TableManagerCS.instance.ItemTable.Find(piecenum.v1).g_index;
				SetInfo.GetComponent<UISprite>().MakePixelPerfect();
			}
			ItemName.text = SSLocalization.Get("TowerIngame", 17);
		}

		Btn1Dlg = okdlg;
		Btn2Dlg = clrdlg;

		// Registering must come before SortCamera so the sort includes this popup.
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// Announces the bonus for a pet's first max level. The background is tinted by the pet's grade
	/// and the 128px icon is loaded from the pet's g_index. Both button callbacks are set to null,
	/// so nothing set by an earlier use of this popup remains.
	/// </summary>
	public void SetPetFirstMaxLvRewardPopup(PopupType type, int petIdx)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);

		UISprite _back_sprite = transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)/Sprite/BackSprite").GetComponent<UISprite>();
		PetPrime _pet_prime = TableManagerCS.instance.PetTable.FindPetBase(petIdx);
		_back_sprite.color = DefineClass.getPetBackColor(_pet_prime.grade);
		
		_PType = type;

		if (PopupText != null)
		{
			PopupText.text = SSLocalization.Format("mainlobby", 402, _pet_prime.name);
		}
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		this.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.PetTable.FindPetBase(petIdx).g_index);

		// The bonus shown is the fixed constant Pet_ReachMaxLvBonusGem, not a value read from the
		// pet's row.
		SubText[0].text = SSLocalization.Format("popupCS", 13, GameConstraints.Pet_ReachMaxLvBonusGem);

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// Hero version of the max-level reward popup. It looks up monsteridx in the hero table for the
	/// background color, name and icon, and shows HeroReachMaxLvBonusGem as the reward.
	/// </summary>
	public void SetMonsterRewardPopup(PopupType type, int monsteridx)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);

		UISprite _back_sprite = transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)/Sprite/BackSprite").GetComponent<UISprite>();
		HeroBases _hero_Prime = TableManagerCS.instance.HeroTable.FindHeroBase(monsteridx);
		_back_sprite.color = DefineClass.getHeroBackColor(_hero_Prime.grade);

		_PType = type;

		if (PopupText != null)
		{
			PopupText.text = SSLocalization.Format("popupCS", 12, TableManagerCS.instance.HeroTable.GetHeroName(monsteridx));
		}
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		this.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(monsteridx));

		SubText[0].text = SSLocalization.Format("popupCS", 13, GameConstraints.HeroReachMaxLvBonusGem);

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// Confirms an equipment cabinet expansion. Slot 0 shows the current capacity, slot 1 capacity
	/// plus the step, slot 2 the gem price, slot 3 the step text and slot 4 the maximum. For
	/// example, cur 100 with a step of 10 shows 110. Only OK gets a callback.
	/// </summary>
	public void SetExpandEquip(PopupType type, int cur, delegatePopupMessage okdlg)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);

		_PType = type;

		SubText[0].text = cur.ToString();
		SubText[1].text = (cur + GameConstraints.ExpandEquipCabinetCount).ToString();
		SubText[2].text = GameConstraints.ExpandEquipCabinetGem.ToString();
		SubText[3].text = SSLocalization.Format("popupCS", 14, GameConstraints.ExpandEquipCabinetCount);
		SubText[4].text = SSLocalization.Format("popupCS", 15, GameConstraints.MaxEquipCabinets);
		
		Btn1Dlg = okdlg;
		Btn2Dlg = null;
		
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// Same layout as SetExpandEquip, using the hero cabinet constants and "popupCS" formats 16 and
	/// 17.
	/// </summary>
	public void SetExpandHero(PopupType type, int cur, delegatePopupMessage okdlg)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);

		_PType = type;

		SubText[0].text = cur.ToString();
		SubText[1].text = (cur + GameConstraints.ExpandHeroCabinetCount).ToString();
		SubText[2].text = GameConstraints.ExpandHeroCabinetGem.ToString();
		SubText[3].text = SSLocalization.Format("popupCS", 16, GameConstraints.ExpandHeroCabinetCount);
		SubText[4].text = SSLocalization.Format("popupCS", 17, GameConstraints.MaxHeroCabinets);
		
		Btn1Dlg = okdlg;
		Btn2Dlg = null;
		
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// Same layout for pet cabinets, but its texts come from the "Hero_Equip" table, formats 86 and
	/// 87.
	/// </summary>
	public void SetExpandPet(PopupType type, int cur, delegatePopupMessage okdlg)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);

		_PType = type;

		SubText[0].text = cur.ToString();
		SubText[1].text = (cur + GameConstraints.Pet_IncPetCabinetCount).ToString();
		SubText[2].text = GameConstraints.Pet_ExpandCabinetGem.ToString();
		SubText[3].text = SSLocalization.Format("Hero_Equip", 86, GameConstraints.Pet_IncPetCabinetCount);
		SubText[4].text = SSLocalization.Format("Hero_Equip", 87, GameConstraints.Pet_PetCabinetMax);

		Btn1Dlg = okdlg;
		Btn2Dlg = null;

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Same layout for rune cabinets, using "popupCS" formats 37 and 38.
	/// </summary>
	public void SetExpandRune(PopupType type, int cur, delegatePopupMessage okdlg)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);

		_PType = type;

		SubText[0].text = cur.ToString();
		SubText[1].text = (cur + GameConstraints.ExpandRuneCabinetCount).ToString();
		SubText[2].text = GameConstraints.ExpandRuneCabinetGem.ToString();
		SubText[3].text = SSLocalization.Format("popupCS", 37, GameConstraints.ExpandRuneCabinetCount);
		SubText[4].text = SSLocalization.Format("popupCS", 38, GameConstraints.MaxRunecabinets);

		Btn1Dlg = okdlg;
		Btn2Dlg = null;

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Same layout for jewel cabinets. The cap shown comes from Jewel_ExpandCabinetCountLimite.
	/// </summary>
	public void SetExpandJewel(PopupType type, int cur, delegatePopupMessage okdlg)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);

		_PType = type;

		SubText[0].text = cur.ToString();
		SubText[1].text = (cur + GameConstraints.Jewel_IncCabinetCount).ToString();
		SubText[2].text = GameConstraints.Jewel_ExpandCabinetGem.ToString();
		SubText[3].text = SSLocalization.Format("popupCS", 62, GameConstraints.Jewel_IncCabinetCount);
		SubText[4].text = SSLocalization.Format("popupCS", 63, GameConstraints.Jewel_ExpandCabinetCountLimite);

		Btn1Dlg = okdlg;
		Btn2Dlg = null;

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
	
	/// <summary>
	/// Shows a dice roll result as a single-button popup, and the button reruns the roll through
	/// againdlg. SetItemPos[0] shows the reward icon, SetItemPos[1] its name or amount, and
	/// PopupText the gems spent.
	/// </summary>
	public void SetDicePopup(delegatePopupMessage againdlg, int usedia, RewardValueDesc reward)
	{
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);
		_PType = PopupType.OK;
		Btn1Dlg = againdlg;
		
		SetItemPos[0].GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(reward, false);
		SetItemPos[0].GetComponent<UISprite>().MakePixelPerfect();
		// A random coupon shows the coupon's name, looked up by uidx equal to v1; Find gives null
		// if nothing matches. Any other reward shows v1 as a quantity through format 18.
		if (reward.type == RewardType.RandomCoupon)
		{
			SetItemPos[1].GetComponent<UILabel>().text = TableManagerCS.instance.RandomCouponTable.couponlist.Find(delegate(RandomCouponInfo row) { return row.uidx == reward.v1; }).names;
		}
		else
		{
			SetItemPos[1].GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 18, reward.v1);
		}
		
		PopupText.text = usedia.ToString();

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}
}
