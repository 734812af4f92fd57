/*
 * Builds and drives the super-awakening part of the special dungeon lobby. It creates one list
 * item per dungeon group and one per stage from SuperAwakeningDungeonTable, shows only the
 * selected group's stages, and on a stage click copies that stage's dungeon and synastry data into
 * ManagerCS before switching UI state. Init must run first to find the UI objects and reset the
 * list, then CreateDungeon fills DungeonPrefabList, and only after that can SetUIDungeon apply the
 * selection and the key and reward-gauge counts. Click handlers recover the group and stage from
 * the clicked object's name, built with the two name formats, and index DungeonPrefabList with
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperAwakenSpecialDungeonLobby
{
	/// <summary>
	/// Pairs a created group list item with its table row and with the stage items created for that
	/// group, in table order.
	/// </summary>
	private class DungeonGroupListInfo
	{
		public Transform					prefab						= null;
		public ServerCommon.DataTables.SuperAwakeningDungeonTable.GroupInfo groupInfo							= new ServerCommon.DataTables.SuperAwakeningDungeonTable.GroupInfo();
		public List<DungeonStageListInfo>	stageinfoList				= new List<DungeonStageListInfo>();
	}
	
	private class DungeonStageListInfo
	{
		public Transform					prefab						= null;
		public ServerCommon.DataTables.SuperAwakeningDungeonTable.DungeonInfo	dungeonInfo							= new ServerCommon.DataTables.SuperAwakeningDungeonTable.DungeonInfo();
	}
	
	/// <summary>
	/// Filled by CreateDungeon in the table's group order. Handlers index it as group number minus
	/// one, so a lookup lands on the right group only when group numbers run 1, 2, 3 in that order;
	/// the same holds for stage numbers within stageinfoList.
	/// </summary>
	private List<DungeonGroupListInfo>		DungeonPrefabList			= new List<DungeonGroupListInfo>();
	
	/// <summary>
	/// Holds the selected group's dungeon_group number, which is 1-based, not a list position;
	/// setActiveDungeonList compares it with i + 1.
	/// </summary>
	private int								selectedDungeonListIndex		= 0;
	private int								selectedDungeonSynastryIndex = 0;
	private int								nDungeonCurEnterKey			= 0;

	private SpecialDungeonLobbyUI			_SpecialDungeonLobbyUI			= null;
	private UIController					_uiController					= null;
	
	private GameObject						tSpecialDungeonList				= null;
	private GameObject						tSpecialDungeonStageList		= null;
	
	/// <summary>
	/// Group items are named as zero-padded order index then group number, e.g. orderidx 2 and
	/// group 5 give "002_005". The enum values give each part's position after splitting on '_', so
	/// index 1 is the group number.
	/// </summary>
	private string							strDungeonGroupNameRuleFormat	= "{0}_{1}";
	private enum eDungeonGroupNameRule {OrderId, GroupNum }
	/// <summary>
	/// Stage rows are named group then stage, e.g. group 1 stage 3 gives "001_003"; after splitting
	/// on '_', index 0 is the group and index 1 the stage.
	/// </summary>
	private string							strDungeonStageNameRuleFormat	= "{0}_{1}";
	private enum eDungeonStageNameRule { GroupNum, StageNum }
	
	private string[] getDungeonListName(string _name)
	{
		return _name.Split(new char[] {'_'});
	}
	
	private string[] getDungeonStageListName(string _name)
	{
		return _name.Split(new char[] {'_'});
	}

	/// <summary>
	/// Expects three '|'-separated decimal values, e.g. "255|128|0" yields r 255, g 128, b 0, with
	/// alpha fixed at 255. A value over 255 or fewer than three parts makes parsing throw.
	/// </summary>
	private Color getDungeonNameRGB(string _textRGB)
	{
		string[] DungeonNameRGBBuf = _textRGB.Split(new char[] {'|'});
		
		byte r = byte.Parse(DungeonNameRGBBuf[0]);
		byte g = byte.Parse(DungeonNameRGBBuf[1]);
		byte b = byte.Parse(DungeonNameRGBBuf[2]);
		
		return DefineClass.getColor(r, g, b, 255);
	}

	/// <summary>
	/// Both objects are looked up by scene name, so the lobby UI must already be instantiated under
	/// the name with the (Clone) suffix.
	/// </summary>
	public void Init()
	{
		_uiController							= GameObject.Find("UIObject").GetComponent<UIController>();
		_SpecialDungeonLobbyUI					= GameObject.Find("SpecialDungeonLobbyUI(Clone)").GetComponent<SpecialDungeonLobbyUI>();
		
		// Clearing here means an Init followed by CreateDungeon rebuilds the list from scratch;
		// calling CreateDungeon alone only appends.
		DungeonPrefabList.Clear();
		
		//선택 그룹 미리 활성화
		selectedDungeonListIndex				= 1;
	}
	
	public void CreateDungeon()
	{
		// The prefab templates are loaded once and reused on later calls.
		if (tSpecialDungeonList == null)
			tSpecialDungeonList					= Resmanager.Load("UI/ListItem/SpecialDungeonList", "prefab") as GameObject;
		
		if (tSpecialDungeonStageList == null)
			tSpecialDungeonStageList			= Resmanager.Load("UI/ListItem/SpecialDungeonStageList", "prefab") as GameObject;
		
		for (int i = 0; i < TableManagerCS.instance.SuperAwakeningDungeonTable.dungeongroup.Count; ++i)
		{
			Transform _dgtf						= NGUITools.AddChild(_SpecialDungeonLobbyUI.SuperAwakenGroupGrid.gameObject, tSpecialDungeonList).transform;
			DungeonGroupListInfo _dginfo		= new DungeonGroupListInfo();
			_dginfo.groupInfo					= TableManagerCS.instance.SuperAwakeningDungeonTable.dungeongroup[i];
			// Padding to three digits keeps string order equal to numeric order for numbers up to
			// 999.
			_dgtf.name							= string.Format(strDungeonGroupNameRuleFormat, _dginfo.groupInfo.orderidx.ToString("000"), _dginfo.groupInfo.dungeon_group.ToString("000"));
			_dgtf.FindChild("bg").GetComponent<UISprite>().spriteName			= _dginfo.groupInfo.bgImg;
			_dgtf.FindChild("icon").GetComponent<UISprite>().spriteName		= _dginfo.groupInfo.iconImg;
			_dgtf.FindChild("synastry").GetComponent<UISprite>().spriteName	= TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName((int) _dginfo.groupInfo.SynastryType);
			_dgtf.FindChild("synastry").gameObject.SetActive(true);
			_dgtf.FindChild("name").GetComponent<UILabel>().text				= SSLocalization.Format("specialDungeon", 201, TableManagerCS.instance.AwakeningDungeonTable.GetCSVToString(_dginfo.groupInfo.title_csv));
			_dgtf.FindChild("name").GetComponent<UILabel>().gradientBottom	= this.getDungeonNameRGB(_dginfo.groupInfo.textRGB);
			
			//스테이지 그룹 클릭
			_dgtf.GetComponent<UIEventTrigger>().onClick.Clear();
			// All group items share one handler, which tells them apart by the item's name.
			EventDelegate.Set(_dgtf.GetComponent<UIEventTrigger>().onClick, this.selectDungeonListBtn);
			// Every group starts unselected; setActiveDungeonList later turns on the marker for
			// the chosen group.
			_dgtf.FindChild("select").gameObject.SetActive(false);
			
			_dginfo.prefab						= _dgtf;
			
			List<ServerCommon.DataTables.SuperAwakeningDungeonTable.DungeonInfo> _dinfolist	= TableManagerCS.instance.SuperAwakeningDungeonTable.GetDungeonInfoList(_dginfo.groupInfo.dungeon_group);
			for (int j = 0; j < _dinfolist.Count; ++j)
			{
				Transform _dstf					= NGUITools.AddChild(_SpecialDungeonLobbyUI.SuperAwakenStageGrid.gameObject, tSpecialDungeonStageList).transform;
				DungeonStageListInfo _dsinfo	= new DungeonStageListInfo();
				_dsinfo.dungeonInfo				= _dinfolist[j];
				_dstf.name						= string.Format(strDungeonStageNameRuleFormat, _dinfolist[j].dungeon_group.ToString("000"), _dinfolist[j].stageno.ToString("000"));
				
				_dstf.FindChild("bossImg").GetComponent<UISprite>().spriteName	= _dsinfo.dungeonInfo.bossImg;
				// Stage decorations take the colour of their owning group, not of the stage.
				_dstf.FindChild("decoLeft").GetComponent<UISprite>().color		= this.getDungeonNameRGB(_dginfo.groupInfo.textRGB);
				_dstf.FindChild("decoRight").GetComponent<UISprite>().color		= this.getDungeonNameRGB(_dginfo.groupInfo.textRGB);
				_dstf.FindChild("name").GetComponent<UILabel>().text				= SSLocalization.Format("specialDungeon", 202, _dsinfo.dungeonInfo.stageno);
				
				UIButton _rewardbtn				= _dstf.FindChild("rewardBtn").GetComponent<UIButton>();
				_rewardbtn.onClick.Clear();
				EventDelegate.Set(_rewardbtn.onClick, this.selectDungeonStageRewardBtn);
				UIButton _enterbtn				= _dstf.FindChild("enterBtn").GetComponent<UIButton>();
				_enterbtn.onClick.Clear();
				// While CheckTutorial returns false for the enter tutorial, only the first stage
				// of the first group gets tutorial wiring. Every other enter button, and all of
				// them once the check returns true, go to selectDungeonStageEnterBtn.
				if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.SuperAwakeningDungeon_Enter))
				{
					if (i == 0 && j == 0)
					{
						_enterbtn.tag		= "TUTORIAL";
						_enterbtn.gameObject.AddComponent<TutorialObject>();
						_enterbtn.gameObject.GetComponent<TutorialObject>().idx		= "enterSpecialDungeonSuperAwakenBtn";
						// The enter button takes its row's group_stage name, so its own transform
						// parses in enterDungeonStage the same way the row does when passed to
						// EnterTutorialDungeonStageBtn.
						_enterbtn.name		= string.Format(strDungeonStageNameRuleFormat, _dinfolist[j].dungeon_group.ToString("000"), _dinfolist[j].stageno.ToString("000"));
						EventDelegate.Set(_enterbtn.onClick, _SpecialDungeonLobbyUI.SelectTutorialSuperAwakenDungeonStageEnterBtn);
					}
					else
						EventDelegate.Set(_enterbtn.onClick, this.selectDungeonStageEnterBtn);
				} else EventDelegate.Set(_enterbtn.onClick, this.selectDungeonStageEnterBtn);
				
				_dsinfo.prefab					= _dstf;
				
				_dginfo.stageinfoList.Add(_dsinfo);
			}
			
			DungeonPrefabList.Add(_dginfo);
		}
	}
	
	public void SetUIDungeon()
	{
		// Starts the enter tutorial each time the lobby is set up while CheckTutorial returns
		// false.
		if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.SuperAwakeningDungeon_Enter))
		{
			TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.SuperAwakeningDungeon_Enter);
		}
		
		// Applies the group preselected by Init, or the one chosen last, showing its stages and
		// synastry info.
		setActiveDungeonList(selectedDungeonListIndex);
		
		// Remaining keys are max minus used, floored at zero, e.g. maxentercnt 3 and entercnt 5
		// give -2, which is shown as 0.
		nDungeonCurEnterKey					= (_uiController.EnterSpecialDungeonModeResult.SADinfo.maxentercnt - _uiController.EnterSpecialDungeonModeResult.SADinfo.entercnt);
		if (nDungeonCurEnterKey <= 0) nDungeonCurEnterKey	= 0;
		_SpecialDungeonLobbyUI.topUI.SetSpecialDungeonKeyInUI(nDungeonCurEnterKey, _uiController.EnterSpecialDungeonModeResult.SADinfo.maxentercnt);
		
		SetAccurePoint(_uiController.EnterSpecialDungeonModeResult.SADinfo.point, _uiController.EnterSpecialDungeonModeResult.SADinfo.buypointmax);
		
		// Set replaces any earlier handler, so calling SetUIDungeon again does not stack handlers.
		EventDelegate.Set(_SpecialDungeonLobbyUI.SuperAwakenSynastryHeroListBtn.onClick, this.popupSynastryHeroList);
		EventDelegate.Set(_SpecialDungeonLobbyUI.SuperAwakenMaterialDicBtn.onClick, this.popupSuperAwakenMaterialDic);
	}

	/// <summary>
	/// Stores the values back into SADinfo, so OpenAccureRewardPopup checks the same numbers the
	/// gauge shows.
	/// </summary>
	public void SetAccurePoint(int _cur, int _max)
	{
		_uiController.EnterSpecialDungeonModeResult.SADinfo.point					= _cur;
		_uiController.EnterSpecialDungeonModeResult.SADinfo.buypointmax			= _max;
		
		_SpecialDungeonLobbyUI.SuperAwakenRewardLabel.text 		= SSLocalization.Get("specialDungeon", 203);
		_SpecialDungeonLobbyUI.SuperAwakenRewardGaugeValueLabel.text = string.Format("{0}/{1}", _cur, _max);
		// Uses float division, e.g. 30 of 120 fills the bar to 0.25; with _max 0 the division
		// yields NaN or infinity instead of throwing.
		_SpecialDungeonLobbyUI.SuperAwakenRewardGaugeBar.value		= (float)_cur / (float)_max;
		// Reaching or passing the max switches to the full box sprite and turns the effect on.
		if (_cur >= _max)
		{
			_SpecialDungeonLobbyUI.SuperAwakenRewardBoxImg.spriteName	= "rewardbox_sss";
			_SpecialDungeonLobbyUI.SuperAwakenRewardEffect.SetActive(true);
		}
		else
		{
			_SpecialDungeonLobbyUI.SuperAwakenRewardBoxImg.spriteName	= "rewardbox_b";
			_SpecialDungeonLobbyUI.SuperAwakenRewardEffect.SetActive(false);
		}
	}
	
	public void OpenAccureRewardPopup()
	{
		// Does nothing until the points reach buypointmax, the same threshold that switches the
		// reward box to its full state.
		if (_uiController.EnterSpecialDungeonModeResult.SADinfo.point < _uiController.EnterSpecialDungeonModeResult.SADinfo.buypointmax)
			return;
		
		SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
		PopupManager.instance.MakeSpecialDungeonAccureRewardPopup(SpecialDungeonLobbyUI.eDungeonType.SuperAwaken);
	}
	
	public void OpenHelpPopup()
	{
		PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Get("specialDungeon", 210));
	}
	
	private void selectDungeonListBtn()
	{
		// The group number is the second part of the item name, e.g. "002_005" selects group 5.
		// Clicking the group that is already selected is ignored, with no sound.
		Transform _trans						= UIEventTrigger.current.transform;
		string[] _strarray						= getDungeonListName(_trans.name);
		int _index								= int.Parse(_strarray[1]);
		if (_index == selectedDungeonListIndex)
			return;

		SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

		setActiveDungeonList(_index);
	}
	
	public void EnterTutorialDungeonStageBtn(Transform _trans)
	{
		enterDungeonStage(_trans);
	}
	
	private void selectDungeonStageEnterBtn()
	{
		// The enter button sits under its stage row, so the row's name, read from the parent,
		// carries the group and stage.
		enterDungeonStage(UIButton.current.transform.parent);
	}
	
	private void enterDungeonStage(Transform _trans)
	{
		string[] _strarray							= getDungeonStageListName(_trans.name);
		int _index									= int.Parse(_strarray[0]);
		int _index2									= int.Parse(_strarray[1]);
		// Both numbers are 1-based, e.g. "001_003" picks the third stage of the first group in
		// DungeonPrefabList.
		ManagerCS.instance.SelectSuperAwakenSpecialDungeonData		= DungeonPrefabList[_index - 1].stageinfoList[_index2 - 1].dungeonInfo;
		
		// One flag per monster type. Table types are 1-based, so type 2 sets index 1, and a type
		// outside 1 to 3 would fall outside the array.
		ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryMonsterTypes	= new bool[3] {false, false, false};
		// Relies on a synastry row existing for the selected didx; that row's fields then fill
		// ManagerCS's synastry data.
		ServerCommon.DataTables.SuperAwakeningDungeonTable.SynastryInfo	synastry	= TableManagerCS.instance.SuperAwakeningDungeonTable.synastry.Find(row => row.didx == ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.didx);
		List<int> _synastrymonsters					= TableManagerCS.instance.SuperAwakeningDungeonTable.GetMonsterTypeList(synastry.didx);
		for (int i = 0; i < _synastrymonsters.Count; ++i)
			ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryMonsterTypes[_synastrymonsters[i] - 1]	= true;
		
		ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData.synastry_type		= (int)synastry.SynastryType;
		ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData.inferiority		= (int)synastry.InferiorSynastryType;
		ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData.superiority			= (int)synastry.SuperiorSynastryType;
		ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData.dmg_up				= synastry.dmg_up;
		ManagerCS.instance.SelectSuperAwakenSpecialDungeonSynastryData.dmg_down			= synastry.dmg_down;
		
		// The UI state changes only after all selection data in ManagerCS has been set.
		_uiController.ChangeUI2(UIState.SuperAwakenSpecialDungeonAdventure);
	}
	
	private void selectDungeonStageRewardBtn()
	{
		// Uses the same row-name parsing as enterDungeonStage, but passes only the stage's didx to
		// the clear reward popup.
		Transform _trans						= UIButton.current.transform.parent;
		string[] _strarray						= getDungeonStageListName(_trans.name);
		int _index								= int.Parse(_strarray[0]);
		int _index2								= int.Parse(_strarray[1]);
		
		PopupManager.instance.MakeSpecialDungeonClearRewardPopup(SpecialDungeonLobbyUI.eDungeonType.SuperAwaken, DungeonPrefabList[_index - 1].stageinfoList[_index2 - 1].dungeonInfo.didx);
	}

	/// <summary>
	/// Shows the marker and stage rows of the group whose position plus one equals _index and hides
	/// all others, then re-lays out both grids and resets the stage scroll.
	/// </summary>
	private void setActiveDungeonList(int _index)
	{
		selectedDungeonListIndex				= _index;
		for (int i = 0; i < DungeonPrefabList.Count; ++i)
			if (i + 1 == selectedDungeonListIndex)
			{
				DungeonPrefabList[i].prefab.FindChild("select").gameObject.SetActive(true);
				for (int j = 0; j < DungeonPrefabList[i].stageinfoList.Count; ++j)
					DungeonPrefabList[i].stageinfoList[j].prefab.gameObject.SetActive(true);
			}
			else
			{
				DungeonPrefabList[i].prefab.FindChild("select").gameObject.SetActive(false);
				for (int j = 0; j < DungeonPrefabList[i].stageinfoList.Count; ++j)
					DungeonPrefabList[i].stageinfoList[j].prefab.gameObject.SetActive(false);
			}
		
		_SpecialDungeonLobbyUI.SuperAwakenGroupGrid.Reposition();
		_SpecialDungeonLobbyUI.SuperAwakenStageGrid.Reposition();
		_SpecialDungeonLobbyUI.SuperAwakenStageScrollView.ResetPosition();
		
		DungeonGroupListInfo _selectSynastry	= new DungeonGroupListInfo();
		// Finds the group row by group number rather than by list position. Its synastry value
		// drives the hero list icon, the title and popupSynastryHeroList.
		_selectSynastry.groupInfo				= TableManagerCS.instance.SuperAwakeningDungeonTable.dungeongroup.Find(row => row.dungeon_group == selectedDungeonListIndex);
		selectedDungeonSynastryIndex			= _selectSynastry.groupInfo.synastry;
		_SpecialDungeonLobbyUI.SuperAwakenSynastryHeroListIcon.spriteName	= TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(selectedDungeonSynastryIndex);
		_SpecialDungeonLobbyUI.SuperAwakenSynastryHeroListTitle.text		= SSLocalization.Format("specialDungeon", 298, TableManagerCS.instance.HeroSynastryTable.GetSynastryData(selectedDungeonSynastryIndex).name);
	}
	
	private void popupSynastryHeroList()
	{
		// Uses the synastry of the group last applied by setActiveDungeonList.
		PopupManager.instance.MakeSpecialDungeonSynastryHeroListPopup(SpecialDungeonLobbyUI.eDungeonType.SuperAwaken, selectedDungeonSynastryIndex);
	}
	
	private void popupSuperAwakenMaterialDic()
	{
		PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.SuperAwaken);
	}
}
