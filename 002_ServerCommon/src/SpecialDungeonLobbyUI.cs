using UnityEngine;
using System.Collections;

using ServerCommon.DataTables;

/// <summary>
/// Hosts all three lobbies in one screen and shows only the part for the current dungeon type.
/// </summary>
public class SpecialDungeonLobbyUI : MonoBehaviour
{
	public enum eDungeonType
	{
		None = 0,
		
		Awaken,			//[척성] 영웅
		SuperAwaken,	//[초월] 
		Skewed,			//[왜곡] 의뢰
		
		/// <summary>
		/// Max equals the last real type, so 1-based types map to array slots 0..Max-1 through
		/// (type - 1).
		/// </summary>
		Max = Skewed,
	}
	
	public TopUI topUI;	//돌아가는곳(던전네임, 돌아가기버튼, 깃펜과함께 뽑힌거 컵)
	
	//DungeonResource/Dungeon_Special_Lobby/
	public GameObject[] DungeonInfoObjs;	//각각의 던전버튼들(리소스안에 3가지로 나뉨)
	
	//AwakenSpecialDungeonLobby
	//DungeonResource/Dungeon_Special_Awaken_Lobby/
	public UIScrollView AwakenGroupScrollView;	//(던전그룹) 스크롤 뷰
	public UIGrid AwakenGroupGrid;				//(던전그룹) 던전리스트
	
		public UILabel AwakenRewardLabel;			//(던전그룹) 보상 타이틀
		
		public UIProgressBar AwakenRewardGaugeBar;		//선물주머니 위에 그 아래다가 붙여주기
		public UILabel AwakenRewardGaugeValueLabel;		//정산 포인트 현재치/최대치

		public GameObject AwakenRewardBoxPanel; //선물주머니 현재 위치 그룹
		public UISprite AwakenRewardBoxImg;		//선물주머니 이미지
		public GameObject AwakenRewardEffect;	//선물주머니가 정산이 되었을때 변환될 빨간색의 선물주머니가 움직이는 효과(동작 행동 추가)
	
		public UILabel AwakenSynastryHeroListTitle;		//(던전그룹) 조합영웅 리스트 보기 타이틀
		public UISprite AwakenSynastryHeroListIcon;		//(던전그룹) 조합영웅 리스트 보기 직업 아이콘
		
		public UIButton AwakenSynastryHeroListBtn;		//(던전그룹) 조합영웅 리스트 보기 버튼
		public UIButton AwakenMaterialDicBtn;			//(던전그룹) 제작 재료 도감 버튼
		
	public UIScrollView AwakenStageScrollView;	//(던전스테이지) 스크롤뷰
	public UIGrid AwakenStageGrid;				//(던전스테이지) 던전리스트
	
	//SuperAwakenSpecialDungeonLobby
	//DungeonResource/Dungeon_Special_SuperAwaken_Lobby
	public UIScrollView SuperAwakenGroupScrollView;	//(던전그룹) 스크롤 뷰
	public UIGrid SuperAwakenGroupGrid;				//(던전그룹) 던전리스트
	
		public UILabel SuperAwakenRewardLabel;			//(던전그룹) 보상 타이틀
		
		public UIProgressBar SuperAwakenRewardGaugeBar;			//선물주머니 위에 그 아래다가 붙여주기
		public UILabel SuperAwakenRewardGaugeValueLabel;		//정산 포인트 현재치/최대치

		public GameObject SuperAwakenRewardBoxPanel; 	//선물주머니 현재 위치 그룹
		public UISprite SuperAwakenRewardBoxImg;		//선물주머니 이미지
		public GameObject SuperAwakenRewardEffect;	//선물주머니가 정산이 되었을때 변환될 빨간색의 선물주머니가 움직이는 효과(동작 행동 추가)
	
		public UILabel SuperAwakenSynastryHeroListTitle;		//(던전그룹) 조합영웅 리스트 보기 타이틀
		public UISprite SuperAwakenSynastryHeroListIcon;		//(던전그룹) 조합영웅 리스트 보기 직업 아이콘
		
		public UIButton SuperAwakenSynastryHeroListBtn;		//(던전그룹) 조합영웅 리스트 보기 버튼
		public UIButton SuperAwakenMaterialDicBtn;			//(던전그룹) 제작 재료 도감 버튼 버튼
		
	public UIScrollView SuperAwakenStageScrollView;	//(던전스테이지) 스크롤뷰
	public UIGrid SuperAwakenStageGrid;				//(던전스테이지) 던전리스트
	
	//SkewedSpecialDungeonLobby
	//DungeonResource/Dungeon_Special_Skewed_Lobby
	public GameObject SkewedLevelObj;						//만약 난이도가 하나일 경우 위치 조절해서 비활성화하기 위한 용도
	public UILabel SkewedLevelLabel;						//(왜곡) 현재 난이도 표시
	public Transform SkewedInfoTrans;						//(왜곡) 현재 인원에 관한 정보 위치
	public UILabel SkewedEnterAbleHeroCountLabel;			//(왜곡) 현재 참여 가능한 영웅 수
	
	
	UIController _uiController;
	
	eDungeonType _DungeonType;
	
	public AwakenSpecialDungeonLobby _AwakenSpecialDungeonLobby = new AwakenSpecialDungeonLobby();
	public SuperAwakenSpecialDungeonLobby _SuperAwakenSpecialDungeonLobby = new SuperAwakenSpecialDungeonLobby();
	public SkewedSpecialDungeonLobby _SkewedSpecialDungeonLobby = new SkewedSpecialDungeonLobby();
	
	
	/// <summary>
	/// One flag per dungeon type at index type - 1, so each lobby's list items are built only once.
	/// </summary>
	bool[] binitDungeon;
	

	
	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		
		init();
	}
	
	void Start()
	{
		StartCoroutine( setBackBtn() );
		
		if(TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.None){	//만약에 튜토리얼이 전부 진행된 상태라면
			if(_uiController.EnterSpecialDungeonModeResult != null && _uiController.EnterSpecialDungeonModeResult.ADRewardInfo != null && _uiController.EnterSpecialDungeonModeResult.ADRewardInfo.bRemain){
				PopupManager.instance.MakeSpecialDungeonExitReCountRewardPopup(_uiController.EnterSpecialDungeonModeResult.ADRewardInfo);
			}
		}
	}
	
	/// <summary>
	/// Waits one frame before rebinding the back button, so this handler replaces whatever was
	/// bound in the same frame.
	/// </summary>
	IEnumerator setBackBtn()
	{
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add( new EventDelegate(SelectBackBtn) );
	}
	
	public void SelectBackBtn()	//돌아가기 버튼
	{
		// The back button does nothing while a tutorial runs.
		if(TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None){	//튜토리얼 중이라면
			return;
		}

		if(_uiController != null)
			if (_uiController.GetChatUIEscapeFlag()) {
				_uiController.SetChatUIEscapeFlag(false);
				return;
			}
		
		PopupManager.instance.RemoveSmallPops();
		
		// Clears the entry result before leaving, so the next entry has to load fresh data.
		_uiController.EnterSpecialDungeonModeResult = null;	//정보 초기화
		ManagerCS.instance.EnterSpecialDungeonsInfo = new ManagerCS.EnterSpecialDungeonInfo();
		
		// When the previous state was Battle_Adventure, the return goes to the world map or the
		// adventure screen instead of popping the UI stack.
		if(_uiController.PreState.Peek() == UIState.Battle_Adventure){
			if(ManagerCS.instance.bWorldMapEnterHeroDungeon){	//월드맵에서 넘어온 상태라면
				ManagerCS.instance.bWorldMapEnterHeroDungeon = false;
				_uiController.ChangeUI2(UIState.WorldMap, true);
			}else{	//UIState_Adventure에서 넘어온 상태라면
				_uiController.ChangeUI2(UIState.Battle_Adventure, true);
			}
		}
		else{
			_uiController.PopUI();
		}
	}
	///////////////////////////
	
	void init()
	{
		initDungeon();
		setDungeonState(_uiController.SpecialDungeonType);
	}
	
	void initDungeon()
	{
		binitDungeon = new bool[(int)eDungeonType.Max];
		for(int i = 0; i < (int)eDungeonType.Max; ++i){	//생성했는지 판별
			binitDungeon[i] = false;
		}
		
		_AwakenSpecialDungeonLobby.Init();		//[척성] 영웅 : 초기화-게임오브젝트위치, 선택한 인덱스 초기화
		_SuperAwakenSpecialDungeonLobby.Init();	//[초월] 영웅 : 초기화-게임오브젝트위치, 선택한 인덱스 초기화
		_SkewedSpecialDungeonLobby.Init();		//[왜곡] 의뢰 : 초기화-게임오브젝트위치
	}
	
	void createDungeon(eDungeonType _type)
	{
		// Also called with None, where this index would be -1 and throw; init passes
		// SpecialDungeonType, so that must be a real type.
		if(binitDungeon[(int)_type-1] == true){
			return;
		}
		
		binitDungeon[(int)_type-1] = true;
		
		switch(_type){
			case eDungeonType.Awaken:
				_AwakenSpecialDungeonLobby.CreateDungeon();
				break;
			case eDungeonType.SuperAwaken:
				_SuperAwakenSpecialDungeonLobby.CreateDungeon();
				break;
			case eDungeonType.Skewed:
				break;
		}
	}
	
	///////////////////////////////////////////////
	
	void setDungeonState(eDungeonType _type)
	{
		// _DungeonType starts as None, so the first call always proceeds; the sound plays only
		// when switching from an existing type.
		if(_type == _DungeonType){
			return;
		}
		
		if(_DungeonType != eDungeonType.None)
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0f);	//각각의 씬에서 설정된 사운드 플레이
		}
		
		_DungeonType = _type;
		
		for(int i = 0; i < (int)eDungeonType.Max; ++i){	//던전타입 : 비활성화(불필요한 UI) + 활성화(해당 UI)
			// Slot i is shown only when i + 1 equals the type value.
			DungeonInfoObjs[i].SetActive( ((i+1) == (int)_DungeonType) );
		}
		
		// List items are built when a type is first shown, not up front in init.
		createDungeon(_DungeonType);	//던전 생성하는게 읽을때마다 로딩 문제로 이곳으로 옮김
		
		switch(_DungeonType){
		case eDungeonType.Awaken:
				topUI.SetSpecialDungeonLobby();	//채비한 영웅의 능력치보기 리소스 이용하기 때문에 변경 필요 없음
				
				_AwakenSpecialDungeonLobby.SetUIDungeon();
				
				AwakenRewardBoxPanel.SetActive(true);	//보상정산하는 선물주머니
				SuperAwakenRewardBoxPanel.SetActive(false);	//보상정산하는 선물주머니
				
				break;
			case eDungeonType.SuperAwaken:
				topUI.SetSpecialDungeonLobby();
				
				_SuperAwakenSpecialDungeonLobby.SetUIDungeon();
				
				AwakenRewardBoxPanel.SetActive(false);	//보상정산하는 선물주머니
				SuperAwakenRewardBoxPanel.SetActive(true);	//보상정산하는 선물주머니
				
				break;
			case eDungeonType.Skewed:
				topUI.SetETC();	//기타 메뉴는 리소스 없으면 자동으로 사라짐
				
				_SkewedSpecialDungeonLobby.SetUIDungeon();
				
				AwakenRewardBoxPanel.SetActive(false);	//보상정산하는 선물주머니
				SuperAwakenRewardBoxPanel.SetActive(false);	//보상정산하는 선물주머니
				
				break;
		}
		
		// Saves the shown type back to the controller so a later init opens the same lobby.
		_uiController.SpecialDungeonType = _DungeonType;
	}
	
	//////////////////////////////////////////////////////
	
	/// <summary>
	/// [척성] 영웅 
	/// </summary>
	
	public void SelectAwakenDungeonAccureRewardPopupBtn()
	{
		_AwakenSpecialDungeonLobby.OpenAccureRewardPopup();
	}
	
	public void SelectAwakenDungeonHelpBtn()
	{
		_AwakenSpecialDungeonLobby.OpenHelpPopup();
	}
	
	/// <summary>
	/// [초월] 영웅 
	/// </summary>
	
	public void SelectSuperAwakenDungeonAccureRewardPopupBtn()
	{
		_SuperAwakenSpecialDungeonLobby.OpenAccureRewardPopup();
	}
	
	public void SelectSuperAwakenDungeonHelpBtn()
	{
		_SuperAwakenSpecialDungeonLobby.OpenHelpPopup();
	}
	
	/// <summary>
	/// [왜곡] 의뢰 
	/// </summary>
	
	public void SelectSkewedDungeonHelpBtn()
	{
		_SkewedSpecialDungeonLobby.OpenHelpPopup();
	}
	
	public void SelectSkewedDungeonLvDownBtn()	//레벨 다운
	{
		_SkewedSpecialDungeonLobby.SetLevelDown();
	}
	
	public void SelectSkewedDungeonLvUpBtn()	//레벨 업
	{
		_SkewedSpecialDungeonLobby.SetLevelUp();
	}
	
	public void SelectSkewedDungeonReadyBtn()	//신청하기
	{		
		_uiController.ChangeUI(UIState.SkewedSpecialDungeonReady);
	}
	
	public void SelectSkewedDungeonEquipShopBtn()	//착용 본체 상점(척성의 제단)
	{
		_uiController.ChangeUI2(UIState.AwakeningEquipShop, false);
	}
	
	///////////////////////////

	//초월 던전중 SuperAwakenSpecialDungeonLobby가 아닌 튜토리얼에서만 사용중
	public void SelectTutorialSuperAwakenDungeonStageEnterBtn()
	{
		_SuperAwakenSpecialDungeonLobby.EnterTutorialDungeonStageBtn(UIButton.current.transform);
	}
}
