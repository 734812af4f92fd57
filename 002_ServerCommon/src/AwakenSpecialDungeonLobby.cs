using UnityEngine;
using System.Collections.Generic;

using ServerCommon.DataTables;

/// <summary>
/// Builds the Awaken lobby: one list item per dungeon group plus one stage item per stage, and
/// shows only the stages of the selected group.
/// </summary>
public class AwakenSpecialDungeonLobby
{	
	enum eDungeonGroupNameRule
	{
		OrderId = 0,	//0~999
		GroupNum,		//0~999
	}
	
	enum eDungeonStageNameRule
	{
		GroupNum = 0,	//0~999
		StageNum,		//0~999
	}
	
	/// <summary>
	/// Pairs a spawned group item with its table row and the stage items created under it.
	/// </summary>
	class DungeonGroupListInfo
	{
		public Transform prefab = null;	//자기 개체의 Transform
		public AwakeningDungeonTable.GroupInfo groupInfo = new AwakeningDungeonTable.GroupInfo();	//자신의 던전그룹 정보
		public List<DungeonStageListInfo> stageinfoList = new List<DungeonStageListInfo>();	//자신의 던전상세정보(스테이지)
	}
	
	class DungeonStageListInfo
	{
		public Transform prefab = null;	//자기 개체의 Transform
		public AwakeningDungeonTable.DungeonInfo dungeonInfo = new AwakeningDungeonTable.DungeonInfo();	//자신의 Dungeon 정보
	}
	
	/// <summary>
	/// Starts at 1 and is compared against dungeon_group, so group numbers in the table are
	/// expected to start at 1.
	/// </summary>
	int selectedDungeonListIndex = 0;	//선택한 던전리스트 인덱스(1부터 시작)
	int selectedDungeonSynastryIndex = 0;	//선택한 던전의 시너지 인덱스
	
	/// <summary>
	/// Both numbers are zero-padded to three digits (order 2, group 7 gives "002_007"), so the
	/// grid, which sorts children by name, lists groups in order.
	/// </summary>
	string strDungeonGroupNameRuleFormat = "{0}_{1}";	//형식 : 던전그룹Order_던전그룹No.
	/// <summary>
	/// Group 7, stage 12 gives "007_012"; the click handlers parse this name back, so it must keep
	/// exactly one underscore.
	/// </summary>
	string strDungeonStageNameRuleFormat = "{0}_{1}";	//형식 : 던전그룹No_던전Stage
	
	//////////////////////////////////////////////////////
	
	List<DungeonGroupListInfo> DungeonPrefabList = new List<DungeonGroupListInfo>();	//던전리스트 정보
	
	int nDungeonCurEnterKey = 0;
	
	SpecialDungeonLobbyUI _SpecialDungeonLobbyUI;
	UIController _uiController;
	
	GameObject tSpecialDungeonList = null;	//던전그룹리스트 원본
	GameObject tSpecialDungeonStageList = null;	//던전스테이지리스트 원본
	
	string[] getDungeonListName(string _name)
	{
		return ((string)_name).Split('_');
	}
	
	string[] getDungeonStageListName(string _name)
	{
		return ((string)_name).Split('_');
	}
	
	/// <summary>
	/// Expects "r|g|b" with each part 0..255; fewer than three parts or a value above 255 throws.
	/// </summary>
	Color getDungeonNameRGB(string _textRGB)
	{
		string[] tStringArray = _textRGB.Split('|');
		
		byte r = byte.Parse(tStringArray[0]);
		byte g = byte.Parse(tStringArray[1]);
		byte b = byte.Parse(tStringArray[2]);
		
		return DefineClass.getColor(r, g, b);
	}
	////////////////////////////////////
	
	public void Init()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		_SpecialDungeonLobbyUI = GameObject.Find("SpecialDungeonLobbyUI(Clone)").GetComponent<SpecialDungeonLobbyUI>();
		
		DungeonPrefabList.Clear();
		this.selectedDungeonListIndex = 1;
	}
	
	/// <summary>
	/// Must run after Init, because it reads the grids through _SpecialDungeonLobbyUI and appends
	/// to DungeonPrefabList.
	/// </summary>
	public void CreateDungeon()
	{
		if(this.tSpecialDungeonList == null){
			this.tSpecialDungeonList = Resmanager.Load("UI/ListItem/SpecialDungeonList", "prefab") as GameObject;
		}
		if(this.tSpecialDungeonStageList == null){
			this.tSpecialDungeonStageList = Resmanager.Load("UI/ListItem/SpecialDungeonStageList", "prefab") as GameObject;
		}
		
		// Group items and their stage lists are appended in table order; the lookups later index
		// DungeonPrefabList by group number minus 1, which assumes table position i holds group
		// i+1.
		for(int i = 0; i < TableManagerCS.instance.AwakeningDungeonTable.dungeongroup.Count; ++i){
			Transform spcDgGroup = NGUITools.AddChild(_SpecialDungeonLobbyUI.AwakenGroupGrid.gameObject, tSpecialDungeonList).transform;	//실제 리스트에 그룹 추가
			
			DungeonGroupListInfo groupInfo = new DungeonGroupListInfo();	//그룹 데이터
			groupInfo.groupInfo = TableManagerCS.instance.AwakeningDungeonTable.dungeongroup[i];	//그룹 데이터 내용 추가
			
			spcDgGroup.name = string.Format(this.strDungeonGroupNameRuleFormat, groupInfo.groupInfo.orderidx.ToString("000"), groupInfo.groupInfo.dungeon_group.ToString("000"));	//오브젝트 이름 변경
			spcDgGroup.FindChild("bg").GetComponent<UISprite>().spriteName = groupInfo.groupInfo.bgImg;	//배경 UI변경
			spcDgGroup.FindChild("icon").GetComponent<UISprite>().spriteName = groupInfo.groupInfo.iconImg;	//아이콘 UI변경
			
			spcDgGroup.FindChild("synastry").gameObject.SetActive(false);	//시너지는 우선 미사용
			spcDgGroup.FindChild("name").GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", 201, TableManagerCS.instance.AwakeningDungeonTable.GetCSVToString(groupInfo.groupInfo.title_csv));	//던전그룹 명칭
			
			spcDgGroup.FindChild("name").GetComponent<UILabel>().gradientBottom = getDungeonNameRGB(groupInfo.groupInfo.textRGB);	//컬러입히기
			
			// Clears before Set so a reused prefab never fires an earlier handler as well.
			spcDgGroup.GetComponent<UIEventTrigger>().onClick.Clear();
			EventDelegate.Set(spcDgGroup.GetComponent<UIEventTrigger>().onClick, selectDungeonListBtn);	//던전리스트 클릭시 실행
			
			spcDgGroup.FindChild("select").gameObject.SetActive(false);	//생성과 동시에 선택 이미지는 비활성화
			
			groupInfo.prefab = spcDgGroup;	//Prefab추가
			
			
			//던전 상세정보 던전 스테이지
			List<AwakeningDungeonTable.DungeonInfo> stageinfoList = TableManagerCS.instance.AwakeningDungeonTable.GetDungeonInfoList(groupInfo.groupInfo.dungeon_group);	//현재 그룹의 던전 스테이지 리스트
			
			// All stages of every group go into the same stage grid; setActiveDungeonList hides
			// those outside the selected group.
			for(int j = 0; j < stageinfoList.Count; ++j){
				Transform spcDgStage = NGUITools.AddChild(_SpecialDungeonLobbyUI.AwakenStageGrid.gameObject, tSpecialDungeonStageList).transform;	//실제 리스트에 스테이지 추가
				
				DungeonStageListInfo stageInfo = new DungeonStageListInfo();	//스테이지 데이터
				stageInfo.dungeonInfo = stageinfoList[j];	//스테이지 라스트 내용 추가
				
				spcDgStage.name = string.Format(this.strDungeonStageNameRuleFormat, stageinfoList[j].dungeon_group.ToString("000"), stageinfoList[j].stageno.ToString("000"));	//오브젝트 이름 변경
				
				spcDgStage.FindChild("bossImg").GetComponent<UISprite>().spriteName = stageInfo.dungeonInfo.bossImg;	//보스 캐릭터 이미지
				
				spcDgStage.FindChild("decoLeft").GetComponent<UISprite>().color = getDungeonNameRGB(groupInfo.groupInfo.textRGB);
				spcDgStage.FindChild("decoRight").GetComponent<UISprite>().color = getDungeonNameRGB(groupInfo.groupInfo.textRGB);
				
				spcDgStage.FindChild("name").GetComponent<UILabel>().text = SSLocalization.Format("specialDungeon", 202, stageInfo.dungeonInfo.stageno);	//던전 스테이지 명칭
				
				UIButton enterBtn = spcDgStage.FindChild("enterBtn").GetComponent<UIButton>();	//입장버튼
				enterBtn.onClick.Clear();
				EventDelegate.Set(enterBtn.onClick, selectDungeonStageEnterBtn);
				
				UIButton rewardBtn = spcDgStage.FindChild("rewardBtn").GetComponent<UIButton>();	//보상버튼
				rewardBtn.onClick.Clear();
				EventDelegate.Set(rewardBtn.onClick, selectDungeonStageRewardBtn);
				
				stageInfo.prefab = spcDgStage;	//Prefab추가
				
				groupInfo.stageinfoList.Add(stageInfo);
			}
			
			DungeonPrefabList.Add(groupInfo);	//화면 리스트에 추가
		}
	}
	
	public void SetUIDungeon() //UI 유니티 상에서 표시되는 것들을 셋팅하는 곳
	{
		if( TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.AwakeningDungeon_Enter) == false ){
			TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.AwakeningDungeon_Enter);
		}
		
		this.setActiveDungeonList(this.selectedDungeonListIndex);	//던전리스트 활성화 설정 1번째인덱스 던전이 보여짐
		
		// Remaining entries are max minus used; if used exceeds max the result is clamped to 0
		// below (max 5, used 7 gives 0, not -2).
		nDungeonCurEnterKey = _uiController.EnterSpecialDungeonModeResult.ADinfo.maxentercnt - _uiController.EnterSpecialDungeonModeResult.ADinfo.entercnt;
		
		if(nDungeonCurEnterKey <= 0)
		{
			nDungeonCurEnterKey = 0;
		}
		
		_SpecialDungeonLobbyUI.topUI.SetSpecialDungeonKeyInUI(nDungeonCurEnterKey, _uiController.EnterSpecialDungeonModeResult.ADinfo.maxentercnt);
		
		// 클리어 포인트 셋팅
		SetAccurePoint(_uiController.EnterSpecialDungeonModeResult.ADinfo.point, _uiController.EnterSpecialDungeonModeResult.ADinfo.buypointmax);
		
		//기타버튼 셋팅
		EventDelegate.Set(_SpecialDungeonLobbyUI.AwakenSynastryHeroListBtn.onClick, popupSynastryHeroList);	//조합영웅 리스트 보기
		EventDelegate.Set(_SpecialDungeonLobbyUI.AwakenMaterialDicBtn.onClick, popupAwakenMaterialDic);	//재료 도감 보기
		
	}
	
	/// <summary>
	/// Stores the values back into ADinfo first, because OpenAccureRewardPopup later checks that
	/// stored point against buypointmax.
	/// </summary>
	public void SetAccurePoint(int _cur, int _max)
	{
		_uiController.EnterSpecialDungeonModeResult.ADinfo.point = _cur;
		_uiController.EnterSpecialDungeonModeResult.ADinfo.buypointmax = _max;
		
		_SpecialDungeonLobbyUI.AwakenRewardLabel.text = SSLocalization.Get("specialDungeon", 203);
		
		_SpecialDungeonLobbyUI.AwakenRewardGaugeValueLabel.text = string.Format("{0}/{1}", _cur, _max);
		
		// With _max of 0 the float division gives NaN or infinity rather than throwing.
		_SpecialDungeonLobbyUI.AwakenRewardGaugeBar.value = ((float)_cur / (float)_max);
		
		// Reaching or passing the maximum switches to the full-box sprite and turns on the effect.
		if(_cur >= _max){	//최대 포인트
			_SpecialDungeonLobbyUI.AwakenRewardBoxImg.spriteName = "rewardbox_sss";	//보상상자_빨강
			_SpecialDungeonLobbyUI.AwakenRewardEffect.SetActive(true);
		}
		else{				//포인트 획득중
			_SpecialDungeonLobbyUI.AwakenRewardBoxImg.spriteName = "rewardbox_b";	//보상상자_파랑
			_SpecialDungeonLobbyUI.AwakenRewardEffect.SetActive(false);
		}
	}
	
	public void OpenAccureRewardPopup()
	{
		// The popup opens only when point has reached buypointmax.
		if(_uiController.EnterSpecialDungeonModeResult.ADinfo.point < _uiController.EnterSpecialDungeonModeResult.ADinfo.buypointmax){	//최대치 일때만 사용 가능
			return;
		}
		
		SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0f);	//각각의 씬에서 설정된 사운드 플레이
		PopupManager.instance.MakeSpecialDungeonAccureRewardPopup(SpecialDungeonLobbyUI.eDungeonType.Awaken);
	}
	
	public void OpenHelpPopup()
	{
		PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Get("specialDungeon", 210));
	}
	
	/////////////////////////////////////////////
	
	void selectDungeonListBtn()
	{
		Transform selectedDungeonList = UIEventTrigger.current.transform;
		
		string[] tDgName = getDungeonListName(selectedDungeonList.name);
		// Index 1 of the name is the group number, so the selection is keyed by dungeon_group, not
		// by orderidx.
		int newSelectedDungeonListIndex = int.Parse(tDgName[1]);
		
		if(newSelectedDungeonListIndex == this.selectedDungeonListIndex){
			return;
		}
		
		SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0f);	//각각의 씬에서 설정된 사운드 플레이
		this.setActiveDungeonList(newSelectedDungeonListIndex);	//선택한 던전의 인덱스로 활성화 설정
	}
	
	void selectDungeonStageEnterBtn()	//던전 입장
	{
		// The button sits directly under the stage item, whose name holds "group_stage".
		Transform selectedDungeonStage = UIButton.current.transform.parent;
		string[] tDgName = getDungeonStageListName(selectedDungeonStage.name);	//0: 던전리스트 인덱스, 1: 던전스테이지 인덱스
		
		int dungeonGroupId = int.Parse(tDgName[0]);	//해당 던전리스트 인덱스(1부터 시작)
		int dungeonStageId = int.Parse(tDgName[1]);	//해당 던전스테이지 인덱스(1부터 시작)
		
		// Group and stage numbers are used as 1-based positions; a gap in the numbering would pick
		// the wrong entry or go out of range.
		ManagerCS.instance.SelectAwakenSpecialDungeonData = DungeonPrefabList[dungeonGroupId-1].stageinfoList[dungeonStageId-1].dungeonInfo;	//선택한 척성던전 입장 정보
		_uiController.ChangeUI2(UIState.AwakenSpecialDungeonAdventure, false);	//전투 UI로 이동
	}
	
	void selectDungeonStageRewardBtn()	//던전 보상
	{
		Transform selectedDungeonStage = UIButton.current.transform.parent;
		string[] tDgName = getDungeonStageListName(selectedDungeonStage.name);	//0: 던전리스트 인덱스, 1: 던전스테이지 인덱스
		
		int dungeonGroupId = int.Parse(tDgName[0]);	//해당 던전리스트 인덱스(1부터 시작)
		int dungeonStageId = int.Parse(tDgName[1]);	//해당 던전스테이지 인덱스(1부터 시작)
		
		PopupManager.instance.MakeSpecialDungeonClearRewardPopup(SpecialDungeonLobbyUI.eDungeonType.Awaken, DungeonPrefabList[dungeonGroupId-1].stageinfoList[dungeonStageId-1].dungeonInfo.didx);	//받을 수 있는 보상 리스트
	}
	
	/// <summary>
	/// Marks the chosen group, shows only its stages and hides all others, then refreshes the grids
	/// and the synergy button for that group.
	/// </summary>
	void setActiveDungeonList(int _index)
	{
		selectedDungeonListIndex = _index;	//현재 선택한 던전 리스트 인덱스 업데이트
		
		for(int i = 0; i < DungeonPrefabList.Count; ++i){
			if((i+1) == selectedDungeonListIndex){
				DungeonPrefabList[i].prefab.FindChild("select").gameObject.SetActive(true);	//선택
				
				for(int j = 0; j < DungeonPrefabList[i].stageinfoList.Count; ++j){
					DungeonPrefabList[i].stageinfoList[j].prefab.gameObject.SetActive(true);	//해당 그룹에 포함된 스테이지 오픈
				}
			}
			else{
				DungeonPrefabList[i].prefab.FindChild("select").gameObject.SetActive(false);	//선택안됨
				
				for(int j = 0; j < DungeonPrefabList[i].stageinfoList.Count; ++j){
					DungeonPrefabList[i].stageinfoList[j].prefab.gameObject.SetActive(false);	//해당 그룹에 포함된 스테이지 비활성화
				}
			}
		}
		
		// Reposition runs after the active flags change, because the grid lays out only the
		// children that are active.
		_SpecialDungeonLobbyUI.AwakenGroupGrid.Reposition();//(던전그룹) 그리드 재정렬
		_SpecialDungeonLobbyUI.AwakenStageGrid.Reposition();//(던전스테이지) 그리드 재정렬
		
		_SpecialDungeonLobbyUI.AwakenStageScrollView.ResetPosition();//(던전스테이지) 스크롤뷰 처음 위치로 초기화(1번째)
		
		//기타버튼
		DungeonGroupListInfo groupInfo = new DungeonGroupListInfo();
		// If no row has this group number, Find returns null and the next line throws.
		groupInfo.groupInfo = TableManagerCS.instance.AwakeningDungeonTable.dungeongroup.Find( row => row.dungeon_group == this.selectedDungeonListIndex );
		this.selectedDungeonSynastryIndex = groupInfo.groupInfo.synastry;
		
		_SpecialDungeonLobbyUI.AwakenSynastryHeroListIcon.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(this.selectedDungeonSynastryIndex);	//조합영웅 리스트 보기(아이콘)
		_SpecialDungeonLobbyUI.AwakenSynastryHeroListTitle.text = SSLocalization.Format("specialDungeon", 298, TableManagerCS.instance.HeroSynastryTable.GetSynastryData(this.selectedDungeonSynastryIndex).name);	//조합영웅 리스트 보기(타이틀)
	}
	
	void popupSynastryHeroList()	//시너지 리스트
	{
		PopupManager.instance.MakeSpecialDungeonSynastryHeroListPopup(SpecialDungeonLobbyUI.eDungeonType.Awaken, this.selectedDungeonSynastryIndex);	//선택한 최상단 던전의 시너지 리스트 표시
	}
	
	void popupAwakenMaterialDic()	//재료 도감
	{
		PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.Awaken);
	}
}
