/*
 * Drives a hero detail panel that is returned from to the awaken-hero picking popup. Init stores
 * the popup and hero record and builds the model. setHeroInfo then fills the name, grade, type,
 * race, skill icons, synastry button and story, and calls setHeroAbility for the stat labels. Four
 * button handlers step a preview wake-up level and enchant step within their limits, and each
 * re-runs setHeroAbility, which rebuilds the combat stats from the tables. Skill buttons open a
 * small explanation popup, which closes on deselect or when Update's timer runs out; a
 * month's-featured hero uses lobby-supplied modifiers and tinted stats.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupShopAwakenHeroPickingDetailInfo : MonoBehaviour
{
	/// <summary>
	/// Indices into AbilityLabels; setHeroAbility writes each stat to the label at its value, so
	/// the array order in the scene must match this order.
	/// </summary>
	public enum eAbilityType		: int
	{
		ATK_POWER	= 0,
		DEFENCE		= 1,
		HP			= 2,
		ATK_SPEED	= 3,
		MOVE_SPEED	= 4,
		CRITICAL	= 5,
	}

	/// <summary>
	/// Values matched against the numeric GameObject name of the clicked skill button in
	/// selectOpenSkillExplainBtn; only SKILL, SKILL2, ADD_EFFECT and SUPPORTER have a case there.
	/// </summary>
	public enum eSkillType	: int
	{
		NONE		= 0,
		SKILL		= 1,
		ADD_EFFECT	= 2,
		SUPPORTER	= 3,
		PASSIVE1	= 4,
		SKILL2		= 5,
		PASSIVE2	= 6,
	}

	public	CharModelViewUI			ModelView;
	public	UILabel					HeroNickNameLabel;
	public	GameObject				MonthOfEvent;
	public	UISprite				HeroGradeSprite;
	public	UISprite				HeroTypeSprite;
	public	UILabel					HeroTypeLabel;
	public	UISprite				HeroRaceSprite;
	public	UILabel					HeroRaceLabel;
	public	UILabel					HeroLvLabel;
	public	UILabel					UpgradeLvLabel;
	public	UISprite				UpgradeLvSprite;
	public	GameObject				TranscendenceEffect;
	public	GameObject				EvolutionEffect;
	public	GameObject				Nomarl_Creation_Eff;
	public	GameObject				Nomarl_Destruction_Eff;
	public	GameObject				Nomarl_Peace_Eff;
	public	UILabel[]				AbilityLabels;
	public	UILabel					ExplainLabel;
	public	UIGrid					SkillGrid;
	public	GameObject[]			SkillObjs;
	public	UIEventTrigger[]		SkillBtns;
	public	GameObject				SynastryBtn;

	/// <summary>
	/// Set by setHeroInfo when the hero id is in the lobby's month-of-hero list; setHeroAbility
	/// reads it to choose the modifiers and the label colour.
	/// </summary>
	private	bool					bMonthHero			= false;
	public	GameObject				WakeUp_LevelUpBtn;
	public 	GameObject				WakeUp_LevelDownBtn;
	/// <summary>
	/// Upper bound for nWakeUpLevel; Awake recomputes it from the game constraints.
	/// </summary>
	private int						WAKEUP_MAXLEVEL		= 10;
	private	int						nWakeUpLevel		= 0;		// 각성레벨
	private int						nUpgradeEnchantLevel= 0;		// 초월레벨
	/// <summary>
	/// Filled by setHeroInfo from the hero table; until then it is 0, so SelectNextGradeBtn clamps
	/// the step back to 0.
	/// </summary>
	private int						nUpgradeEnchantMaxLevel = 0;	// 초월레벨 MAX
	
	/// <summary>
	/// True while a skill explanation popup is open; Update only advances the timer while it is
	/// set.
	/// </summary>
	private bool					bSkillExplainSmallPopup			= false;
	private float					fSkillExplainTickTime			= 0.0f;
	private float					fSkillExplainCloseTime			= 5.0f;
	private Popup					popup;
	private	HeroBases				HeroBase						= new HeroBases();
	private	UIController			_uiController;

	void Awake()
	{
		_uiController						= GameObject.Find("UIObject").GetComponent<UIController>();
		// The wake-up range is the gap between the hero level limit and the normal max level. For
		// example, limits of 70 and 60 allow wake-up levels 0 to 10.
		WAKEUP_MAXLEVEL						= (int)(GameConstraints.LimitHeroMaxLv - GameConstraints.HeroNormalMaxLevel);
	}
	
	void Update()
	{
		if(bSkillExplainSmallPopup)
		{
			fSkillExplainTickTime			+= Time.deltaTime;
			if(fSkillExplainTickTime >= fSkillExplainCloseTime)
			{
				// Auto-close once the accumulated time reaches the close time, roughly 300 frames
				// at 60 fps for the 5 second default.
				selectCloseSkillExplainBtn();
			}
		}
	}

	/// <summary>
	/// Must run before any button handler, since they all read HeroBase and popup.
	/// </summary>
	public void	Init(Popup _popup, HeroBases _heroBases)
	{
		popup								= _popup;
		HeroBase							= _heroBases;
		
		CheckVisibleWakeUpLevelBtn();

		// The reset matters when the component is reused: setHeroInfo only ever sets bMonthHero to
		// true, and setHeroAbility reads both counters.
		nWakeUpLevel						= 0;
		nUpgradeEnchantLevel				= 0;
		bMonthHero							= false;

		ModelView.MakeModel(HeroBase.uidx, 0, 0, true);
		setHeroInfo();
	}

	void CheckVisibleWakeUpLevelBtn()
	{
		// Wake-up stepping is only offered from grade 6, matching the grade test in
		// setHeroAbility's level formula.
		WakeUp_LevelUpBtn.SetActive(HeroBase.grade >= 6);
		WakeUp_LevelDownBtn.SetActive(HeroBase.grade >= 6);
	}

	public void SelectPrevLevelBtn()
	{
		nWakeUpLevel--;
		// Clamp at 0, so pressing at level 0 leaves it unchanged.
		if (nWakeUpLevel <= 0)
			nWakeUpLevel = 0;

		setHeroAbility(HeroBase.uidx);
	}

	public void SelectNextLevelBtn()
	{
		nWakeUpLevel++;
		// Clamp to WAKEUP_MAXLEVEL. With a max of 10, pressing at 10 gives 11 and then back to 10.
		if (nWakeUpLevel >= WAKEUP_MAXLEVEL)
			nWakeUpLevel = (int)WAKEUP_MAXLEVEL;

		setHeroAbility(HeroBase.uidx);
	}

	public void SelectPrevGradeBtn()
	{
		nUpgradeEnchantLevel--;
		if (nUpgradeEnchantLevel <= 0)
			nUpgradeEnchantLevel = 0;

		setHeroAbility(HeroBase.uidx);
	}

	public void SelectNextGradeBtn()
	{
		nUpgradeEnchantLevel++;
		// Clamp to the hero's max enchant step loaded in setHeroInfo.
		if (nUpgradeEnchantLevel >= nUpgradeEnchantMaxLevel)
			nUpgradeEnchantLevel = (int)nUpgradeEnchantMaxLevel;

		setHeroAbility(HeroBase.uidx);
	}

	public void SelectOpenPassivePopupBtn()
	{
		// Clears any open small popup before opening the passive list.
		PopupManager.instance.RemoveSmallPops();
		PopupManager.instance.MakePassiveSkillListPopup();
	}

	void selectCloseAllSmallPopup()
	{
		selectCloseSkillExplainBtn();
	}

	void selectOpenSkillExplainBtn()
	{
		// The clicked trigger's GameObject name must be a number equal to an eSkillType value;
		// int.Parse throws on any other name.
		int eIndex										= int.Parse(UIEventTrigger.current.name);
		// Restarts the auto-close timer that Update checks.
		bSkillExplainSmallPopup							= true;
		fSkillExplainTickTime							= 0.0f;

		string explain									= string.Empty;
		string skillname								= string.Empty;
		string time										= string.Empty;
		// Indices with no case leave all three strings empty, and the popup still opens.
		switch( eIndex )
		{
		case (int)eSkillType.SKILL:
			{
				SkillDesc _out1							= null;
				SkillOptionDesc _out2					= null;
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(HeroBase.skillprimary, ref _out1, ref _out2);
				explain									= _out1.explain;
				skillname								= _out1.skillname;
				time									= string.Format("[{0}]", string.Format(SSLocalization.Get("Dictionary", 18), HeroBase.skillcool));
				// A cooldown of 0 shows a blank space instead of the formatted cooldown.
				if(HeroBase.skillcool == 0)
				{
					time								= " ";
				}
			}
			break;

		case (int)eSkillType.SKILL2:
			{
				SkillDesc _out1							= null;
				SkillOptionDesc _out2					= null;
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(HeroBase.skillprimary2, ref _out1, ref _out2);

				explain									= _out1.explain;
				skillname								= _out1.skillname;
				// The second skill never shows cooldown text.
				time									= " ";
			}
			break;

		case (int)eSkillType.ADD_EFFECT:
			{
				SkillDesc _out1							= null;
				SkillOptionDesc _out2					= null;
				// ADD_EFFECT leaves the time text empty.
				TableManagerCS.instance.SkillSecondaryHeroTable.Find(HeroBase.skillsecondary, ref _out1, ref _out2);
				explain									= _out1.explain;
				skillname								= _out1.skillname;
			}
			break;

		case (int)eSkillType.SUPPORTER:
			{
				explain									= TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(HeroBase.uidx).explain;
				skillname								= SSLocalization.Get("Dictionary", 33);				// 지원능력	
			}
			break;
		}

		// Anchors the small popup slightly left of and above the clicked button.
		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, skillname, time, explain, transform.position, UIEventTrigger.current.transform.position + new Vector3(-1.0f, 0.2f, 0.0f), 3.0f);
	}

	void selectCloseSkillExplainBtn()
	{
		// Called by Update's timeout, by selectCloseAllSmallPopup and as the onDeselect handler of
		// skill slots 0 to 2.
		bSkillExplainSmallPopup							= false;
		fSkillExplainTickTime							= 0.0f;
		PopupManager.instance.RemoveSmallPops();
	}

	void setHeroInfo()
	{
		// Loaded before setHeroAbility runs at the end of this method, so the grade buttons have a
		// limit from the first display.
		nUpgradeEnchantMaxLevel							= TableManagerCS.instance.HeroTable.GetHeroMaxEnchantLevel(HeroBase.uidx);

		HeroNickNameLabel.text							= HeroBase.heroname;
		HeroGradeSprite.spriteName						= DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, (int)HeroBase.grade);
		HeroGradeSprite.MakePixelPerfect();
		HeroTypeLabel.text								= TableManagerCS.instance.FindIconTypeStr(HeroBase.uidx);
		HeroTypeSprite.spriteName						= TableManagerCS.instance.FindIconType(HeroBase.uidx);
		HeroTypeSprite.MakePixelPerfect();
		HeroRaceLabel.text								= TableManagerCS.instance.FindIconModeStr(HeroBase.uidx);
		HeroRaceSprite.spriteName						= TableManagerCS.instance.FindIconMode(HeroBase.uidx);
		HeroRaceSprite.MakePixelPerfect();
		// Linear scan of the lobby's month-of-hero ids; a null list leaves bMonthHero false.
		if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
		{
			for( int i=0; i<_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++ )
			{
				if( HeroBase.uidx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value )
				{
					bMonthHero = true;
					break;
				}
			}
		}

		if (bMonthHero)													// 이달의 영웅이라면?
		{
			MonthOfEvent.SetActive(true);
		}
		else
		{
			MonthOfEvent.SetActive(false);
		}

		string		_str								= string.Empty;
		SkillDesc	_skillInfo							= null;
		SkillOptionDesc _optionInfo						= null;

		// Slot 0 shows the primary skill icon named by its option row's g_index. Slots 0 to 2 have
		// their click and deselect lists cleared and then set, so each only opens and closes the
		// explanation.
		TableManagerCS.instance.SkillPrimaryHeroTable.Find(HeroBase.skillprimary, ref _skillInfo, ref _optionInfo);

		_str											= _optionInfo.g_index;			// 고유스킬
		SkillObjs[0].GetComponent<UITexture>().mainTexture			= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _str);
		SkillBtns[0].onClick.Clear();
		EventDelegate.Set( SkillBtns[0].onClick, selectOpenSkillExplainBtn );
		SkillBtns[0].onDeselect.Clear();
		EventDelegate.Set( SkillBtns[0].onDeselect, selectCloseSkillExplainBtn );

		SkillDesc	_skillInfo2							= null;
		SkillOptionDesc _optionInfo2					= null;

		TableManagerCS.instance.SkillSecondaryHeroTable.Find(HeroBase.skillsecondary, ref _skillInfo2, ref _optionInfo2);

		_str											= _optionInfo2.g_index;			// 부가
		SkillObjs[1].GetComponent<UITexture>().mainTexture			= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _str);
		SkillBtns[1].onClick.Clear();
		EventDelegate.Set( SkillBtns[1].onClick, selectOpenSkillExplainBtn );
		SkillBtns[1].onDeselect.Clear();
		EventDelegate.Set( SkillBtns[1].onDeselect, selectCloseSkillExplainBtn );

		// The supporter slot uses the passive buff's own icon name rather than a skill option row.
		_str											= TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(HeroBase.uidx).bufficon;		// 서포터	
		SkillObjs[2].GetComponent<UITexture>().mainTexture			= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _str);
		SkillBtns[2].onClick.Clear();
		EventDelegate.Set( SkillBtns[2].onClick, selectOpenSkillExplainBtn );
		SkillBtns[2].onDeselect.Clear();
		EventDelegate.Set( SkillBtns[2].onDeselect, selectCloseSkillExplainBtn );

		// Slots 3 to 5 depend on grade. Grade 7 shows slot 3 with a default passive icon. Above 7,
		// slots 3 and 5 are passives numbered 1 and 2, and slot 4 shows the second primary skill.
		// Below 7, all three are hidden.
		if (HeroBase.grade >= 7)
		{
			if (HeroBase.grade == 7)									// 진화 시켰을 때 패시브 능력
			{
				_str									= "PS00_Default";
				SkillObjs[3].GetComponent<UITexture>().mainTexture	= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _str);
				SkillObjs[3].SetActive(true);
				SkillObjs[3].transform.FindChild("Label").GetComponent<UILabel>().text	= SSLocalization.Format("heroinfo", 67);

				SkillObjs[5].SetActive(false);
				SkillObjs[4].SetActive(false);
			}
			else if (HeroBase.grade > 7)								// 진화 시켰을 때 패시브 능력					
			{
				_str									= "PS00_Default";
				SkillObjs[3].GetComponent<UITexture>().mainTexture			= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _str);
				SkillObjs[3].SetActive(true);
				SkillObjs[3].transform.FindChild("Label").GetComponent<UILabel>().text	= SSLocalization.Format("heroinfo", 110, "1");

				SkillObjs[5].GetComponent<UITexture>().mainTexture			= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _str);
				SkillObjs[5].SetActive(true);
				SkillObjs[5].transform.FindChild("Label").GetComponent<UILabel>().text	= SSLocalization.Format("heroinfo", 110, "2");

				// Reuses the _skillInfo2 and _optionInfo2 locals for the second primary skill
				// lookup.
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(HeroBase.skillprimary2, ref _skillInfo2, ref _optionInfo2);

				Texture2D tex								= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _optionInfo2.g_index);
				SkillObjs[4].GetComponent<UITexture>().mainTexture	= tex;
				SkillObjs[4].SetActive(true);

				// Among slots 3 to 5, only slot 4 gets a click handler, and it gets no deselect
				// handler.
				SkillBtns[4].onClick.Clear();
				EventDelegate.Set( SkillBtns[4].onClick, selectOpenSkillExplainBtn );
			}
		}
		else
		{
			SkillObjs[3].SetActive(false);
			SkillObjs[5].SetActive(false);
			SkillObjs[4].SetActive(false);
		}

		// Repositions after toggling slots so the grid closes the gaps left by hidden ones.
		SkillGrid.Reposition();

		SynastryBtn.SetActive(false);
		// A synastry of 0 leaves the button hidden.
		if (HeroBase.hero_synastry != 0)
		{
			SynastryBtn.SetActive(true);
			SynastryBtn.GetComponent<UISprite>().spriteName			= TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(HeroBase.hero_synastry);
			SynastryBtn.transform.FindChild("Label").GetComponent<UILabel>().text	= TableManagerCS.instance.HeroSynastryTable.GetSynastryData(HeroBase.hero_synastry).name;
		}

		// Turns every synastry effect and the evolution effect off here, because setHeroAbility
		// only switches them on.
		Nomarl_Creation_Eff.SetActive(false);
		Nomarl_Destruction_Eff.SetActive(false);
		Nomarl_Peace_Eff.SetActive(false);
		EvolutionEffect.SetActive(false);

		setHeroAbility(HeroBase.uidx);

		string _hero_story									= string.Empty;

		// The story comes from this hero's collection table row; with no row, the label is cleared
		// to empty.
		HeroRaceCollectionNode node							= TableManagerCS.instance.CollectionTable.herolist.Find(row => row.heroidx == HeroBase.uidx);
		if (node != null)
		{
			_hero_story										= node.heroStory;
		}
		ExplainLabel.text									= _hero_story;
	}

	/// <summary>
	/// Builds a temporary HeroCompanion from the preview counters, totals its stats from the
	/// tables, and writes them to AbilityLabels, the level label and the enchant label and effects.
	/// </summary>
	private void setHeroAbility(int _idx)
	{
		HeroCompanion _comp									= new HeroCompanion();
		_comp.idx											= _idx;
		// For example, maxlevel 60 at grade 6 with nWakeUpLevel 3 gives lv 63; at grade 5 the
		// counter is ignored and lv stays 60.
		_comp.lv											= HeroBase.maxlevel + (int)(HeroBase.grade < 6 ? 0 : nWakeUpLevel);
		_comp.entStep										= nUpgradeEnchantLevel;

		// Empty modifiers by default; each is replaced by the lobby's month-hero value only when
		// the hero is featured and that value is not null.
		CombatUnitAbilityMods modInfo						= new CombatUnitAbilityMods();
		CombatUnitAbilities cua								= new CombatUnitAbilities();

		if (bMonthHero)
		{
			if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
			{
				modInfo										= _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
			}
			if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
			{
				cua											= _uiController.GetEnterLobby.monthOfHeroInfo.cua;
			}
		}

		// Only the companion, the modifiers and the three item tables are passed; every other
		// input is null.
		CombatUnitAbilities tCombatUnitAbility				= TableManagerCS.instance.HeroTable.GetTotalAbilityEx(_comp, null, modInfo, cua, null, null, null, null, null, null, null, null, null,
																													TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable);
		if (bMonthHero)
		{
			// An NGUI colour tag tints attack, defence and HP for the month's hero; the speed and
			// critical labels stay plain.
			AbilityLabels[(int)eAbilityType.ATK_POWER].text	= "[A0FF30]" + tCombatUnitAbility.atkPW;
			AbilityLabels[(int)eAbilityType.DEFENCE].text	= "[A0FF30]" + tCombatUnitAbility.defPW;
			AbilityLabels[(int)eAbilityType.HP].text			= "[A0FF30]" + tCombatUnitAbility.maxHp;
			AbilityLabels[(int)eAbilityType.ATK_SPEED].text	= tCombatUnitAbility.atkSPD.ToString();
			AbilityLabels[(int)eAbilityType.MOVE_SPEED].text	= tCombatUnitAbility.movSPD.ToString();
			AbilityLabels[(int)eAbilityType.CRITICAL].text	= tCombatUnitAbility.criC.ToString();
		}
		else
		{
			AbilityLabels[(int)eAbilityType.ATK_POWER].text	= tCombatUnitAbility.atkPW.ToString();
			AbilityLabels[(int)eAbilityType.DEFENCE].text	= tCombatUnitAbility.defPW.ToString();
			AbilityLabels[(int)eAbilityType.HP].text			= tCombatUnitAbility.maxHp.ToString();
			AbilityLabels[(int)eAbilityType.ATK_SPEED].text	= tCombatUnitAbility.atkSPD.ToString();
			AbilityLabels[(int)eAbilityType.MOVE_SPEED].text	= tCombatUnitAbility.movSPD.ToString();
			AbilityLabels[(int)eAbilityType.CRITICAL].text	= tCombatUnitAbility.criC.ToString();
		}

		HeroLvLabel.text							= SSLocalization.Format("Shop", 256, _comp.lv);

		// Starts from the normal enchant look; the branch below overrides colour, text and
		// gradient when the step counts as transcendence.
		UpgradeLvSprite.color						= new Color(0.19215687f, 0.13333334f, 0.07058824f);
		UpgradeLvLabel.text							= SSLocalization.Format("Dictionary", 20, nUpgradeEnchantLevel);
		UpgradeLvLabel.gradientTop					= new Color32(254, 217, 107, 255);
		UpgradeLvLabel.gradientBottom				= new Color32(254, 217, 107, 255);

		if( TableManagerCS.instance.HeroTable.IsSuperEnchantState(HeroBase.uidx, nUpgradeEnchantLevel) == true )	// 초월 레벨 연출
		{
			TranscendenceEffect.SetActive(true);

			UpgradeLvSprite.color					= new Color(0.27058825f, 0.11372549f, 0.078431375f);
			UpgradeLvLabel.text						= SSLocalization.Format("Dictionary", 21, nUpgradeEnchantLevel);
			UpgradeLvLabel.gradientTop				= new Color32(255, 159, 82, 255);
			UpgradeLvLabel.gradientBottom			= new Color32(248, 47, 0, 255);
		}
		else
		{
			TranscendenceEffect.SetActive(false);
		}

		if( HeroBase != null )																				// 진화연출
		{
			// Above grade 6, the evolution effect replaces the transcendence effect. Above 7,
			// evolution is swapped for one effect chosen by synastry, with the creation effect for
			// any value other than 2 or 3.
			if (HeroBase.grade > 6)
			{
				TranscendenceEffect.SetActive(false);
				EvolutionEffect.SetActive(true);

				if (HeroBase.grade > 7)
				{
					EvolutionEffect.SetActive(false);
					switch( HeroBase.hero_synastry )
					{
					case 1:	Nomarl_Creation_Eff.SetActive(true);	break;
					case 2:	Nomarl_Destruction_Eff.SetActive(true);	break;
					case 3:	Nomarl_Peace_Eff.SetActive(true);		break;
					default: Nomarl_Creation_Eff.SetActive(true); break;
					}
				}
			}
		}
	}

	public void SelectCloseBtn()
	{
		PopupManager.instance.RemoveSmallPops();

		// Re-shows the picking popup, if there is one, before this detail popup closes.
		Popup		_popup = PopupManager.instance.GetPopup(PopupType.ShopAwakenHeroPicking);
		if(_popup != null)
		    _popup.gameObject.SetActive (true);
		popup.PressCloseBtn();
	}

	public void SelectSynastryPopupBtn()
	{
		// Does nothing when the hero has no synastry.
		if (HeroBase.hero_synastry != 0)
		{
			PopupManager.instance.RemoveSmallPops();
			PopupManager.instance.MakeSynastryPopup();
		}
	}
}
