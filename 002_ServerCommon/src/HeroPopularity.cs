/*
 * Shows hero popularity rankings in four tabs, one per game content (scenario, tower, arena, boss
 * raid), plus a detail panel for the chosen hero. Awake loads the row prefab, rewires the shared
 * back button one frame later and opens the scenario tab. SetTab builds a tab's rows once, from
 * the list GetEvalData picks out of ManagerCS.instance.HeroPopularityData by gameMode, then
 * selects the rank 1 hero. SelectHero fills the panel and hooks each skill icon to a small explain
 * popup, which Update closes after a timeout. TabGrid, OnTabObj, OffTabObj, bInit and ListItem are
 * all indexed by the ContentsType value, so their order must match the enum.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ServerCommon;
using ServerCommon.DataTables;



public class HeroPopularity : MonoBehaviour {



	/// <summary>
	/// The non-negative values double as array indexes for the tab arrays; None is only the
	/// starting value of CurrentType and is never used as an index.
	/// </summary>
	private enum ContentsType : int {
		None = -1,
		Scenario = 0,
		Tower = 1,
		Arena = 2,
		BossRaid = 3
	}
	/// <summary>
	/// Chooses which table selectOpenSkillExplainBtn reads; NONE has no case there and would leave
	/// the popup texts empty.
	/// </summary>
	public enum eSkillType : int{
		NONE = 0,
		SKILL = 1,
		ADD_EFFECT = 2,
		SUPPORTER = 3,
		SKILL2 = 4,
	}
	private UIController _uiController;
	private GameObject HeroListItemObj;

	private List<CommonEvaluation> HeroPopularityData;
	private int	SelectedHeroIdx;
	private ContentsType CurrentType;
	/// <summary>
	/// One flag per tab, set by InitTab even when the tab has no data, so each tab is built at most
	/// once.
	/// </summary>
	private bool[] bInit;

	public GameObject[] TabGrid;
	public GameObject[] OnTabObj;
	public GameObject[] OffTabObj;

	/// <summary>
	/// Row components per tab, filled by InitTab; SelectHero walks the current tab's list to move
	/// the highlight.
	/// </summary>
	private List<HeroPopularityListItem>[] ListItem;

	public UILabel SelectedHeroName;
	public UITexture SelectedHeroIcon;
	public UISprite SelectedHeroIconBack;
	public UISprite SelectedHeroStar;
	public UISprite SelectedHeroTypeIcon;
	/// <summary>
	/// Index 0 is the primary skill, 1 the secondary, 2 the supporter buff and 3 the awakening
	/// skill; NoneSkillIcon is walked with this array's length, so it needs at least as many
	/// entries.
	/// </summary>
	public GameObject[] SelectedHeroSkillIcon;

	public UILabel SelectedHeroRanking;

	public UIGrid SkillImageGrid;


	public GameObject LockIcon;
	public GameObject[] NoneSkillIcon;

	public GameObject GuideText;
	public GameObject NoneInfoText;



	// small popup
	bool bSkillExplainSmallPopup = false;
	/// <summary>
	/// Seconds the explain popup has been open; Update closes it once this reaches
	/// fSkillExplainCloseTime.
	/// </summary>
	float fSkillExplainTickTime = 0;
	float fSkillExplainCloseTime = 5;


	/// <summary>
	/// Initializae must run after the prefab load, because its SetTab call goes through InitTab,
	/// which instantiates HeroListItemObj.
	/// </summary>
	public void Awake() {
		_uiController = GameObject.Find ("UIObject").GetComponent<UIController>();
		HeroListItemObj = Resmanager.Load("UI/ListItem/New_HeroPopularityListItem", "prefab") as GameObject;

		StartCoroutine(SetBackBtn());

		Initializae();
	}

	void Update() {
		// 스킬설명창 닫기 처리
		if ( bSkillExplainSmallPopup ) {
			// Counts only while the popup is open; closing resets both flag and timer, so this
			// fires once per opening.
			fSkillExplainTickTime += Time.deltaTime;
			if ( fSkillExplainTickTime >= fSkillExplainCloseTime ) {
				selectCloseSkillExplainBtn();
			}
		}
	}

	private void Initializae() {
		HeroPopularityData = ManagerCS.instance.HeroPopularityData;

		bInit = new bool[TabGrid.Length];
		for ( int ii = 0 ; ii < bInit.Length ; ii ++ ) {
			bInit[ii] = false;
		}

		ListItem = new List<HeroPopularityListItem>[TabGrid.Length];
		for ( int ii = 0 ; ii < ListItem.Length ; ii ++ ) {
			ListItem[ii] = new List<HeroPopularityListItem>();
		}


		// Starting at None keeps SetTab's same-tab early return from skipping the first call.
		CurrentType = ContentsType.None;
		SetTab( ContentsType.Scenario );
	}

	/// <summary>
	/// Adds one row per ranklist entry under the tab's child named Grid, with SelectHero as the
	/// row's click callback, then repositions the grid.
	/// </summary>
	private void InitTab( ContentsType _type ) {
		GameObject obj = null;
		CommonEvaluation _evalData = GetEvalData( _type );
		if ( _evalData != null ) {
			for ( int ii = 0 ; ii < _evalData.ranklist.Count ; ii ++ ) {
				obj = NGUITools.AddChild( TabGrid[(int)_type].transform.FindChild("Grid").gameObject, HeroListItemObj );
				obj.GetComponent<HeroPopularityListItem>().SetListItem(_evalData.ranklist[ii], _evalData.totalcount, new HeroPopularityListItem.SelectListItemDelegate(SelectHero));
				// Names rows by two-digit rank, e.g. rank 7 becomes "07", so names compare in rank
				// order up to 99.
				obj.name = _evalData.ranklist[ii].rank.ToString("00");
				ListItem[(int)_type].Add( obj.GetComponent<HeroPopularityListItem>() );
			}

			TabGrid[(int)_type].transform.FindChild("Grid").GetComponent<UIGrid>().Reposition();
		}
		bInit[(int)_type] = true;
	}

	/// <summary>
	/// Does nothing when the tab is already shown; otherwise builds it on first visit, toggles tab
	/// and on/off objects, scrolls to the top and selects a hero.
	/// </summary>
	private void SetTab( ContentsType _type ) {
		if ( CurrentType == _type )
			return;

		if ( !bInit[(int)_type] )
			InitTab(_type);

		CurrentType = _type;
		for ( int ii = 0 ; ii < TabGrid.Length ; ii ++ ) {
			TabGrid[ii].gameObject.SetActive( ii == (int)_type );		
			OnTabObj[ii].SetActive(ii == (int)_type);	
			OffTabObj[ii].SetActive(ii != (int)_type);	
		}
		TabGrid[(int)_type].GetComponent<UIScrollView>().ResetPosition();

		if ( GetEvalData( _type ) != null ) {
			NoneInfoText.SetActive(false);
			// List.Find returns null when no entry has rank 1, and SelectHero then shows the
			// locked panel just as for a tab without data.
			SelectHero(GetEvalData(_type).ranklist.Find(row => row.rank == 1));
		}
		else{
			NoneInfoText.SetActive(true);
			SelectHero(null );
		}

	}


	/// <summary>
	/// A null entry means nothing to show: text and icons hide, the lock and empty skill
	/// placeholders appear, and skill handlers are removed.
	/// </summary>
	private void SelectHero(EvaluationDesc _data) {

		bool _isLock = (_data == null);

		SelectedHeroName.gameObject.SetActive(!_isLock);
		SelectedHeroIcon.gameObject.SetActive(!_isLock);
		SelectedHeroStar.gameObject.SetActive(!_isLock);
		SelectedHeroTypeIcon.gameObject.SetActive(!_isLock);
		SelectedHeroRanking.gameObject.SetActive(!_isLock);
		LockIcon.gameObject.SetActive(_isLock);
		
		for ( int ii = 0 ; ii < SelectedHeroSkillIcon.Length ; ii ++ ) {
			NoneSkillIcon[ii].gameObject.SetActive(_isLock);
		}
		GuideText.SetActive(!_isLock);

		if ( _data != null ) {

			// Highlights the row whose HeroIdx matches and clears the rest.
			List<HeroPopularityListItem> _list = ListItem[( int )CurrentType];
			for ( int ii = 0 ; ii < _list.Count ; ii ++ ) {
				if ( _list[ii].HeroIdx == _data.heroidx )
					_list[ii].SelectListItem();
				else
					_list[ii].DeselectListItem();

			}

			// Ranks 1 to 3 use fixed localized texts and their own colours; any other rank formats
			// entry 479 with the number, e.g. rank 5 fills in 5.
			if ( _data.rank == 1 ) {
				SelectedHeroRanking.text = SSLocalization.Get("mainlobby",476);
				SelectedHeroRanking.color = DefineClass.getColor("ff,e5,47");
			} 
			else if ( _data.rank == 2 ) {
				SelectedHeroRanking.text = SSLocalization.Get("mainlobby",477);
				SelectedHeroRanking.color = DefineClass.getColor("ff,ff,ff");
			} 
			else if ( _data.rank == 3 ) {
				SelectedHeroRanking.text = SSLocalization.Get("mainlobby",478);
				SelectedHeroRanking.color = DefineClass.getColor("fb,b5,7f");
			} 
			else {
				SelectedHeroRanking.text = SSLocalization.Format("mainlobby",479, _data.rank);
				SelectedHeroRanking.color = DefineClass.getColor("ff,e9,c2");
			}


			// Kept for PopupHeroDetailInfo, which opens details for the last hero shown.
			SelectedHeroIdx = _data.heroidx;
			HeroBases _heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_data.heroidx);
			SelectedHeroName.text = _heroBase.heroname;
			SelectedHeroIcon.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, _heroBase.g_index);
			SelectedHeroIconBack.color = DefineClass.getHeroBackColor(_heroBase.grade);
			SelectedHeroStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, _heroBase.grade);
			SelectedHeroStar.MakePixelPerfect();
			SelectedHeroStar.transform.localScale = DefineClass.VECTOR_06;
				
			SelectedHeroTypeIcon.spriteName = TableManagerCS.instance.FindIconType(_heroBase.HEROTYPE);

			string _skillIconString = string.Empty;
			SkillDesc _sDct = null;
			SkillOptionDesc _optDct = null;

			// 기본스킬
			TableManagerCS.instance.SkillPrimaryHeroTable.Find(_heroBase.skillprimary, out _sDct, out _optDct);
			_skillIconString = _optDct.g_index;
			SelectedHeroSkillIcon[0].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _skillIconString);	

			// Clearing before setting leaves only the current hero's handler; the lambda captures
			// this call's _heroBase.
			SelectedHeroSkillIcon[0].GetComponent<UIEventTrigger>().onClick.Clear();
			EventDelegate.Set(SelectedHeroSkillIcon[0].GetComponent<UIEventTrigger>().onClick, delegate() { 
				selectOpenSkillExplainBtn( _heroBase, eSkillType.SKILL);
			});
			SelectedHeroSkillIcon[0].GetComponent<UIEventTrigger>().onDeselect.Clear();
			// Losing focus on the icon closes the explain popup.
			EventDelegate.Set(SelectedHeroSkillIcon[0].GetComponent<UIEventTrigger>().onDeselect, selectCloseSkillExplainBtn);

			// 보조스킬
			TableManagerCS.instance.SkillSecondaryHeroTable.Find(_heroBase.skillsecondary, out _sDct, out _optDct);
			_skillIconString = _optDct.g_index;
			SelectedHeroSkillIcon[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _skillIconString);	

			SelectedHeroSkillIcon[1].GetComponent<UIEventTrigger>().onClick.Clear();
			EventDelegate.Set(SelectedHeroSkillIcon[1].GetComponent<UIEventTrigger>().onClick, delegate() { 
				selectOpenSkillExplainBtn( _heroBase, eSkillType.ADD_EFFECT);
			});
			SelectedHeroSkillIcon[1].GetComponent<UIEventTrigger>().onDeselect.Clear();
			EventDelegate.Set(SelectedHeroSkillIcon[1].GetComponent<UIEventTrigger>().onDeselect, selectCloseSkillExplainBtn);

			// 서포터

			_skillIconString = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(_heroBase.uidx).bufficon;

			SelectedHeroSkillIcon[2].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _skillIconString);	

			SelectedHeroSkillIcon[2].GetComponent<UIEventTrigger>().onClick.Clear();
			EventDelegate.Set(SelectedHeroSkillIcon[2].GetComponent<UIEventTrigger>().onClick, delegate() { 
				selectOpenSkillExplainBtn( _heroBase, eSkillType.SUPPORTER);
			});
			SelectedHeroSkillIcon[2].GetComponent<UIEventTrigger>().onDeselect.Clear();
			EventDelegate.Set(SelectedHeroSkillIcon[2].GetComponent<UIEventTrigger>().onDeselect, selectCloseSkillExplainBtn);

			// 각성스킬
			if ( _heroBase.grade > 7 ) {
				SkillImageGrid.maxPerLine = 4;
				SelectedHeroSkillIcon[3].gameObject.SetActive(true);
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(_heroBase.skillprimary2, out _sDct, out _optDct);
				_skillIconString = _optDct.g_index;
				SelectedHeroSkillIcon[3].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _skillIconString);	

				SelectedHeroSkillIcon[3].GetComponent<UIEventTrigger>().onClick.Clear();
				EventDelegate.Set(SelectedHeroSkillIcon[3].GetComponent<UIEventTrigger>().onClick, delegate() { 
					selectOpenSkillExplainBtn( _heroBase, eSkillType.SKILL2);
				});	
				SelectedHeroSkillIcon[3].GetComponent<UIEventTrigger>().onDeselect.Clear();
				EventDelegate.Set(SelectedHeroSkillIcon[3].GetComponent<UIEventTrigger>().onDeselect, selectCloseSkillExplainBtn);	
			}
			else {
				SkillImageGrid.maxPerLine = 3;
				SelectedHeroSkillIcon[3].gameObject.SetActive(false);
			}
		}
		else {
			// Locked state: textures and handlers are cleared so tapping an empty icon opens
			// nothing.
			SkillImageGrid.maxPerLine = 4;
			SelectedHeroIconBack.color = DefineClass.DEFAULT_BGCOLOR;
			for ( int ii = 0 ; ii < SelectedHeroSkillIcon.Length ; ii ++ ) {
				SelectedHeroSkillIcon[ii].GetComponent<UITexture>().mainTexture = null;	
				SelectedHeroSkillIcon[ii].GetComponent<UIEventTrigger>().onClick.Clear();
				SelectedHeroSkillIcon[ii].GetComponent<UIEventTrigger>().onDeselect.Clear();
			}
		}

		SkillImageGrid.repositionNow = true;

	}

	/// <summary>
	/// Uses SelectedHeroIdx from the most recent non-null SelectHero.
	/// </summary>
	public void PopupHeroDetailInfo() {
		HeroBases _heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(SelectedHeroIdx);
		PopupManager.instance.MakeShopAwakenHeroPickingDetailInfoPopup(_heroBase);
	}

	public void PopupTipText() {
		PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Get("mainlobby", 466));	
	}

	public void SelectArenaTab() {
		SetTab(ContentsType.Arena);
	}

	public void SelectScenarioTab() {
		SetTab(ContentsType.Scenario);
	}

	public void SelectBossRaidTab() {
		SetTab(ContentsType.BossRaid);
	}

	public void SelectTowerTab() {
		SetTab(ContentsType.Tower);
	}

	/// <summary>
	/// Maps tabs to gameMode values: scenario 1, tower 3, arena 9, boss raid 11; None matches no
	/// case and yields null.
	/// </summary>
	private CommonEvaluation GetEvalData( ContentsType _type ) {
		CommonEvaluation _evalData = null;
		switch ( _type ) {
			case ContentsType.Arena:
				_evalData = HeroPopularityData.Find(row => row.gameMode == 9);
				break;
			case ContentsType.Scenario:
				_evalData = HeroPopularityData.Find(row => row.gameMode == 1);
				break;
			case ContentsType.BossRaid:
				_evalData = HeroPopularityData.Find(row => row.gameMode == 11);
				break;
			case ContentsType.Tower:
				_evalData = HeroPopularityData.Find(row => row.gameMode == 3);
				break;

		}

		if ( _evalData == null )
			return null;

		// Sorts the shared ranklist in place by ascending rank on every call, so rows are added in
		// rank order; equal ranks compare as 0.
		_evalData.ranklist.Sort(delegate(EvaluationDesc x, EvaluationDesc y) {
			if ( x.rank == y.rank )
				return 0;
			else if ( x.rank > y.rank )
				return 1;
			else
				return -1;
		});

		return _evalData;
	}

	private void selectCloseAllSmallPopup() {
		selectCloseSkillExplainBtn();
	}

	/// <summary>
	/// Restarts the close timer, so reopening gives a full timeout again.
	/// </summary>
	private void selectOpenSkillExplainBtn( HeroBases _heroBase, eSkillType _type ) {
		bSkillExplainSmallPopup = true;
		fSkillExplainTickTime = 0;

		string _explain = string.Empty;
		string _title = string.Empty;
		string _cool = string.Empty;
		switch ( _type ) {
			case eSkillType.SKILL:
				SkillDesc _sDct=null;
				SkillOptionDesc _optDct = null;

				TableManagerCS.instance.SkillPrimaryHeroTable.Find(_heroBase.skillprimary, out _sDct, out _optDct);
				_explain = _sDct.explain;
				_title = _sDct.skillname;
				// Cooldown shows as a bracketed formatted value, or a single space when skillcool
				// is 0; ADD_EFFECT and SUPPORTER leave it empty.
				_cool = "[" + string.Format(SSLocalization.Get("Dictionary",18), _heroBase.skillcool) + "]";
				if ( _heroBase.skillcool == 0)
					_cool = " ";
				break;
			case eSkillType.SKILL2:
				SkillDesc _sDct2=null;
				SkillOptionDesc _optDct2 = null;

				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(_heroBase.skillprimary2, out _sDct2, out _optDct2);
				_explain = _sDct2.explain;
				_title = _sDct2.skillname;
				_cool = " ";
				break;
			case eSkillType.ADD_EFFECT:
				SkillDesc _sDct3=null;
				SkillOptionDesc _optDct3 = null;

				TableManagerCS.instance.SkillSecondaryHeroTable.Find(_heroBase.skillsecondary, out _sDct3, out _optDct3);
				_explain = _sDct3.explain;
				_title = _sDct3.skillname;
				break;
			case eSkillType.SUPPORTER:
				_explain = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(_heroBase.uidx).explain;
				_title = SSLocalization.Get("Dictionary",33);
				break;
		}

		// Anchors the popup near the icon that fired the event, read from UIEventTrigger.current,
		// offset by 0.1 right and 0.2 up.
		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, _title, _cool, _explain, this.transform.position, UIEventTrigger.current.transform.position + new Vector3(0.1f, 0.2f, 0), 3f);
	}

	/// <summary>
	/// Clears the flag and timer so Update stops counting, then removes the small popups.
	/// </summary>
	private void selectCloseSkillExplainBtn() {
		bSkillExplainSmallPopup = false;
		fSkillExplainTickTime = 0;
		PopupManager.instance.RemoveSmallPops();
	}

	/// <summary>
	/// Waits one frame before replacing the back button's handlers with SelectBackBtn.
	/// </summary>
	private IEnumerator SetBackBtn()
	{
		yield return null;
		
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Clear ();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton> ().onClick.Add (new EventDelegate(new EventDelegate.Callback( SelectBackBtn )));
	}

	/// <summary>
	/// Sets bOpenContentsPopup on ManagerCS before popping this UI.
	/// </summary>
	public void SelectBackBtn() {
		ManagerCS.instance.bOpenContentsPopup = true;
		_uiController.PopUI();
	}
	
}
