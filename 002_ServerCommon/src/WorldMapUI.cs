/*
 * Sets up the world map screen of a Unity scene and routes it either to a scenario era or to a
 * dimension dungeon view. Awake fills the per-era title color tables and the dimension stage color
 * tables, then loads the stage reward icon prefab. Start finds the UIController, builds the
 * set-item list, reads the player's progress and picks a map state. SetWorldMapState stores that
 * state in ManagerCS, resets the UI through InitUI and chooses the era from the start position,
 * kept below canMaxLv. A coroutine rebinds the shared back button one frame later, and
 * SelectEscapeBtn sends escape presses to the same SelectBackBtn handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.Tutorials;

public partial class WorldMapUI : MonoBehaviour
{
	[HideInInspector]
	public UIController _uiController;
	/// <summary>
	/// Armes-era map objects. The Continent, Seal and Forgotten Island groups below repeat the same
	/// set: panel, area positions, UI, stages, leader model and boss models.
	/// </summary>
	private GameObject ArmesMapPanel;
	private GameObject[] ArmesAreaPos;

    private GameObject ArmesWorldUI;
    private GameObject ArmesStages;
    private GameObject ArmesLeaderModel;
    private GameObject[] ArmesBossModels;

	public GameObject BottomUI;
	public GameObject TitlePanel;

	public GameObject ArmesLevelbtn;
	public GameObject ContinentLevelbtn;
	public GameObject SealLevelbtn;
	public GameObject ForgottenIslandLevelbtn;

	public GameObject DimensionImagePanel;
	public GameObject[] DimensionImage;
	public GameObject DimensionTicket;
	public GameObject DimensionRewardInfo;

	public GameObject InfoPopup;
	public GameObject ToolTip;
	public GameObject smallpopup;
	public GameObject FCInfoPopup;
	public GameObject setItemPopup;
	public GameObject equipPopup;
	public GameObject sellPopup;
	public UIScrollView setItemListScroll;
	public UIGrid setItemListGrid;

	//select btns
	public UIGrid BottomBtnGrid;
	public GameObject BottomBtnSprite;

	/// <summary>
	/// Area and stage selection start at 1, while CurrentLevel starts at 0.
	/// </summary>
	private int CurrentArea = 1;
	private int CurrnetStage = 1;
	private int CurrentLevel;

	private Vector3 titlepos = Vector3.zero;
	
	//차원던전 이미지, 버튼들
	private GameObject DimensionMap;
	/// <summary>
	/// Sized for six entries, the same count as DimensionTitles and DimensionStageColor, whose six
	/// slots Awake fills.
	/// </summary>
	private sDimensionDungeonData[] DimensionData = new sDimensionDungeonData[6];
	private string[] DimensionTitles = new string[6];
	private GameObject DimensionUI;
	private GameObject DimensionStages;
	private sDimensionStageColor[] DimensionStageColor = new sDimensionStageColor[6];
	private GameObject DimensionOpenLevel;
	private GameObject DimensionSetItemBtn;
	private GameObject[] DimensionComingSoon;

	private Vector3 dimensiontitlepos = Vector3.zero;

	//세트아이템 제작
	private List<ServerCommon.ItemArticle> gPieceList;
	private bool bMakeSetItem;
	public GameObject tDimensionSwapBtn;

	//대륙
	private GameObject ContinentDimensionMap;
	/// <summary>
	/// The continent dimension tables hold four entries each, and Awake fills all four
	/// ContinentDimensionStageColor slots.
	/// </summary>
	private sDimensionDungeonData[] ContinentDimensionData = new sDimensionDungeonData[4];
	private string[] ContinentDimensionTitles = new string[4];
	private GameObject ContinentDimensionUI;
	private GameObject ContinentDimensionStages;
	private Vector3 ContinentDimensiontitlepos = Vector3.zero;
	private sDimensionStageColor[] ContinentDimensionStageColor = new sDimensionStageColor[4];
	
	private GameObject ContinentDimensionOpenLevel;
	private GameObject ContinentDimensionSetItemBtn;

	public GameObject ContinentDimensionImagePanel;
	public GameObject[] ContinentDimensionImage;
	public GameObject ContinentDimensionTicket;
	public GameObject ContinentDimensionRewardInfo;
	
	private GameObject ContinentMapPanel;
	private GameObject[] ContinentAreaPos;
	private GameObject ContinentUI;
	private GameObject ContinentStages;
	private GameObject ContinentLeaderModel;
	private GameObject[] ContinentBossModels;
	private GameObject[] ContinentCommingSoon;
	
	private GameObject SealMapPanel;
	private GameObject[] SealAreaPos;
	private GameObject SealUI;
	private GameObject SealStages;
	private GameObject SealLeaderModel;
	private GameObject[] SealBossModels;
	private GameObject[] SealCommingSoon;
	/// <summary>
	/// Set in Start when the level cap falls in 256..295.
	/// </summary>
	private bool bContinentCommingSoon;
	private List<GameObject> SealHardCommingSoonList = new List<GameObject>();
	private List<GameObject> SealHellCommingSoonList = new List<GameObject>();
	private Vector3 sealTitlepos = Vector3.zero;
	
	private GameObject ForgottenIslandMapPanel;
	private GameObject[] ForgottenIslandAreaPos;
	private GameObject ForgottenIslandUI;
	private GameObject ForgottenIslandStages;
	private GameObject ForgottenIslandLeaderModel;
	private GameObject[] ForgottenIslandBossModels;
	private GameObject[] ForgottenIslandCommingSoon;
	private List<GameObject> ForgottenIslandHardCommingSoonList = new List<GameObject>();
	private List<GameObject> ForgottenIslandHellCommingSoonList = new List<GameObject>();
	private Vector3 ForgottenIslandTitlepos = Vector3.zero;

	//Stage Title Color
	private sTitleColor[] ArmesStageColor = new sTitleColor[6];
	/// <summary>
	/// The title color tables are filled in Awake: six slots for Armes and four for each other era,
	/// each slot with an image color and a label color.
	/// </summary>
	private sTitleColor[] ContinentStageColor = new sTitleColor[4];
	private sTitleColor[] SealStageColor = new sTitleColor[4];
	private sTitleColor[] ForgottenIslandStageColor = new sTitleColor[4];

	private Vector3 continentTitlepos = Vector3.zero;

	private List<GameObject> ContinentCommingSoonList = new List<GameObject>();

	private int SelectDimensionArea;

	public GameObject tSpecialDungeonBtn;
	public GameObject tDimensionBtn;
	public GameObject tScenarioBtn;
	public UIButton[] BottomScenarioBtns;
	private float BottomBtnSpritePosX;
	private bool bSpecialDungeonOpen;

    private Vector3[] armesStagePosition;
	private Vector3[] continentStagePosition;
	private Vector3[] sealStagePosition;

	/// <summary>
	/// While true, SelectEscapeBtn ignores escape presses.
	/// </summary>
	public bool bOpenPopup = false;
	public bool bOpenSmallPopup;
	public bool bOpenSellPopup;

	#region private
	private GameObject tStageBtn;
	private GameObject tDimensionStageBtn;
	private GameObject tCommingSoon;
	private GameObject tDimensionSetItemList;
    #endregion
	private bool bNeedCommingSoon = false;
	private GameObject tWorldTitleList;

    /// <summary>
    /// Reset to an empty list in Start, at the same point revParam is reset to null.
    /// </summary>
    List<object> packet;
    string revParam;

	private GameObject StageRewardicon;

	public GameObject BottomSlideBtn;
	public GameObject BottomSlideObj;
	private bool bWorldMapSelect;
	private bool bOpenSlide;

	private void Awake()
	{
		// Armes slots use different image and label colors. Seal below reuses the Continent values
		// slot by slot, and Forgotten Island uses one color for both image and label.
		ArmesStageColor[0].image = new Color32(90, 212, 231, 255);
		ArmesStageColor[0].label = new Color32(85, 214, 234, 255);

		ArmesStageColor[1].image = new Color32(183, 255, 112, 255);
		ArmesStageColor[1].label = new Color32(146, 219, 73, 255);

		ArmesStageColor[2].image = new Color32(255, 75, 24, 255);
		ArmesStageColor[2].label = new Color32(254, 47, 12, 255);

		ArmesStageColor[3].image = new Color32(202, 105, 255, 255);
		ArmesStageColor[3].label = new Color32(166, 92, 208, 255);

		ArmesStageColor[4].image = new Color32(55, 204, 41, 255);
		ArmesStageColor[4].label = new Color32(19, 167, 4, 255);

		ArmesStageColor[5].image = new Color32(255, 255, 255, 255);
		ArmesStageColor[5].label = new Color32(184, 184, 184, 255);

		ContinentStageColor[0].image = new Color32(21, 255, 173, 255);
		ContinentStageColor[0].label = new Color32(101, 255, 255, 255);
								   
		ContinentStageColor[1].image = new Color32(206, 255, 0, 255);
		ContinentStageColor[1].label = new Color32(220, 255, 0, 255);

		ContinentStageColor[2].image = new Color32(230, 77, 255, 255);
		ContinentStageColor[2].label = new Color32(177, 103, 255, 255);

		ContinentStageColor[3].image = new Color32(255, 69, 81, 255);
		ContinentStageColor[3].label = new Color32(255, 94, 97, 255);


		SealStageColor[0].image = new Color32(21, 255, 173, 255);
		SealStageColor[0].label = new Color32(101, 255, 255, 255);

		SealStageColor[1].image = new Color32(206, 255, 0, 255);
		SealStageColor[1].label = new Color32(220, 255, 0, 255);

		SealStageColor[2].image = new Color32(230, 77, 255, 255);
		SealStageColor[2].label = new Color32(177, 103, 255, 255);

		SealStageColor[3].image = new Color32(255, 69, 81, 255);
		SealStageColor[3].label = new Color32(255, 94, 97, 255);

		ForgottenIslandStageColor[0].image = new Color32(186, 255, 37, 255);
		ForgottenIslandStageColor[0].label = new Color32(186, 255, 37, 255);

		ForgottenIslandStageColor[1].image = new Color32(96, 255, 208, 255);
		ForgottenIslandStageColor[1].label = new Color32(96, 255, 208, 255);
								   
		ForgottenIslandStageColor[2].image = new Color32(255, 253, 96, 255);
		ForgottenIslandStageColor[2].label = new Color32(255, 253, 96, 255);

		ForgottenIslandStageColor[3].image = new Color32(231, 137, 255, 255);
		ForgottenIslandStageColor[3].label = new Color32(231, 137, 255, 255);

		// Dimension stage colors are partly transparent, with alpha from 150 to 198. Most slots
		// use one color for area, middle and all; slot 2 differs in middle, and slot 3 differs in
		// area.
		DimensionStageColor[0].area = new Color32(59, 89, 201, 185);
		DimensionStageColor[0].middle = new Color32(59, 89, 201, 185);
		DimensionStageColor[0].all = new Color32(59, 89, 201, 185);

		DimensionStageColor[1].area = new Color32(78, 156, 101, 160);
		DimensionStageColor[1].middle = new Color32(78, 156, 101, 160);
		DimensionStageColor[1].all = new Color32(78, 156, 101, 160);
		
		DimensionStageColor[2].area = new Color32(206, 117, 59, 150);
		DimensionStageColor[2].middle = new Color32(191, 77, 89, 150);
		DimensionStageColor[2].all = new Color32(206, 117, 59, 150);

		DimensionStageColor[3].area = new Color32(117, 82, 206, 198);
		DimensionStageColor[3].middle = new Color32(81, 59, 201, 185);
		DimensionStageColor[3].all = new Color32(81, 59, 201, 185);

		DimensionStageColor[4].area = new Color32(79, 139, 51, 160);
		DimensionStageColor[4].middle = new Color32(79, 139, 51, 160);
		DimensionStageColor[4].all = new Color32(79, 139, 51, 160);
		
		DimensionStageColor[5].area = new Color32(176, 153, 104, 160);
		DimensionStageColor[5].middle = new Color32(176, 153, 104, 160);
		DimensionStageColor[5].all = new Color32(176, 153, 104, 160);

		// Each of the four continent dimension slots uses a single color for area, middle and all.
		ContinentDimensionStageColor[0].area = new Color32(59, 119, 201, 185);
		ContinentDimensionStageColor[0].middle = new Color32(59, 119, 201, 185);
		ContinentDimensionStageColor[0].all = new Color32(59, 119, 201, 185);
		
		ContinentDimensionStageColor[1].area = new Color32(97, 156, 78, 160);
		ContinentDimensionStageColor[1].middle = new Color32(97, 156, 78, 160);
		ContinentDimensionStageColor[1].all = new Color32(97, 156, 78, 160);
		
		ContinentDimensionStageColor[2].area = new Color32(166, 59, 206, 150);
		ContinentDimensionStageColor[2].middle = new Color32(166, 59, 206, 150);
		ContinentDimensionStageColor[2].all = new Color32(166, 59, 206, 150);
		
		ContinentDimensionStageColor[3].area = new Color32(206, 82, 146, 198);
		ContinentDimensionStageColor[3].middle = new Color32(206, 82, 146, 198);
		ContinentDimensionStageColor[3].all = new Color32(206, 82, 146, 198);

		#region prefab
		// Loaded once per component in Awake, so it is ready before Start runs.
		StageRewardicon = (GameObject)Resmanager.Load("UI/Icon/New_IconWorldmap", "prefab");
		#endregion
	}

    void Start()
    {
		// If no object named UIObject exists, the exception is logged and _uiController is left
		// unassigned. SelectEscapeBtn checks that field for null.
		try
		{
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}
		catch(System.Exception e)
		{
			Debug.Log(e);
		}

		packet = new List<object>();
		revParam = null;

		// The set-item popup's rows are made once here; each opening of the popup refreshes them.
		CreateSetItemList();

		// The special dungeon check runs once here, and the result is kept in bSpecialDungeonOpen.
		bSpecialDungeonOpen = CheckSpecialDungeonOpen();

		SelectDimensionArea = ManagerCS.instance.GetDimensionArea(true);
		
		// When canMaxLv is in 256..295, the loop body runs whenever CalcWorldArea returns 4 or
		// less. Its only effect is to set bContinentCommingSoon to true.
		if(NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv >= 256 && NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv < 296)
		{
			int MaxArea = CalcWorldArea(NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv);
			for(int i = MaxArea-1 ; i < 4; ++i)
			{
				bContinentCommingSoon = true;
			}
		}
		
		//월드맵에서 마지막으로 클리어한 스테이지(DefineClass.WorldMapStartIdx~)로 보내줌
		if(ManagerCS.instance.WorldMap_State == WorldMapState.SCENARIO)
		{
			// Only the 216..295 band checks anything extra. Start positions below 216, in
			// 296..391, or at 392 and above go straight to SetWorldMapState, which picks the era
			// itself.
			if(GetWorldMapStartPos() < 216)
			{
				SetWorldMapState(WorldMapState.SCENARIO);
			}
			else if(GetWorldMapStartPos() >= 216 && GetWorldMapStartPos() < 296)
			{
				//대륙은 1-1 클리어 해야 열림. 첫 진입 체크후 1-1을 아직 클리어 못했으면 아르메스시대로 보내줌.
				if(CheckFirstEnterContinent() == false)
				{
					SetWorldMapState(WorldMapState.SCENARIO);
				}
			}
			else if(GetWorldMapStartPos() >= 296 && GetWorldMapStartPos() < 392)
			{
				SetWorldMapState(WorldMapState.SCENARIO);
			}
			else if(GetWorldMapStartPos() >= 392)
			{
				SetWorldMapState(WorldMapState.SCENARIO);
			}
		}
		else if(ManagerCS.instance.WorldMap_State == WorldMapState.DIMENSION)
		{
			//차원 던전 초기 설정. 클리어한 스테이지에 따라서.
			if(ManagerCS.instance.Dimension_State == DimensionState.None)
			{
				//진행레벨이 1구간 진행중일때.
				if(GetWorldMapStartPos() < 216)
				{
					ManagerCS.instance.Dimension_State = DimensionState.ARMES_DIMENSION;
				}
				//대륙시대 도달 이상
				else
				{
					// For example, a start position of 250 selects CONTINENT_DIMENSION. A stored
					// Dimension_State other than None is kept as it is.
					ManagerCS.instance.Dimension_State = DimensionState.CONTINENT_DIMENSION;
				}
			}

			
			// Any Dimension_State other than these two leaves SetWorldMapState uncalled here.
			if(ManagerCS.instance.Dimension_State == DimensionState.ARMES_DIMENSION)
			{
				SetWorldMapState(WorldMapState.DIMENSION, DimensionState.ARMES_DIMENSION);
			}
			else if(ManagerCS.instance.Dimension_State == DimensionState.CONTINENT_DIMENSION)
			{
				SetWorldMapState(WorldMapState.DIMENSION, DimensionState.CONTINENT_DIMENSION);
			}
		}

		StartCoroutine(SetBackBtn());

		if(TutorialManager.instance.CurrentTutorial == TutorialID.None)
		{
			// Applies only when no tutorial is running. With a start index S, a max clear level of
			// S + 2 or lower starts the ScenarioMode tutorial.
			if(NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel < DefineClass.WorldMapStartIdx + 3)
			{
				TutorialManager.instance.StartTutorial(TutorialID.ScenarioMode);
			}
		}
    }

	/// <summary>
	/// Waits one frame, then clears every onClick delegate on the UIController's back button and
	/// adds SelectBackBtn, so it replaces any earlier handler. It relies on _uiController having
	/// been found in Start.
	/// </summary>
	IEnumerator SetBackBtn()
	{
		yield return null;

		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	/// <summary>
	/// Escape does nothing while bOpenPopup is true or a tutorial is running. If the chat UI escape
	/// flag is set, the press only clears that flag, and the next press reaches SelectBackBtn.
	/// </summary>
	public void SelectEscapeBtn()
	{
		if(bOpenPopup == false)
		{
			if(TutorialManager.instance.CurrentTutorial != TutorialID.None)
			{
				return;
			}

			if((_uiController != null)&&(_uiController.GetChatUIEscapeFlag()))
			{
				_uiController.SetChatUIEscapeFlag(false);
				return;
			}

			SelectBackBtn();
		}
	}

	/// <summary>
	/// _dimensionKind is read only in the DIMENSION case, and scenario callers leave it at None.
	/// </summary>
	private void SetWorldMapState(WorldMapState _state, DimensionState _dimensionKind = DimensionState.None)
	{
		ManagerCS.instance.WorldMap_State = _state;

		// Runs on every call, before the era or dimension setup below.
		InitUI();

		int maxlevel = NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv;
		int startpos = GetWorldMapStartPos();

		// Keeps the start position below the level cap. For example, with canMaxLv 300 and a start
		// position of 310, startpos becomes 299.
		if(startpos >= maxlevel)
		{
			startpos = maxlevel - 1;
		}
		
		switch(ManagerCS.instance.WorldMap_State)
		{
		case WorldMapState.SCENARIO:

			// Era bands are: below 216 Armes, 216..295 Continent, 296..391 Seal, and 392 and up
			// Forgotten Island. The clamped 299 from the example above therefore opens Seal.
			if(startpos < 216)
			{
				SetScenarioState(ScenarioState.ARMES);
			}
			else if(startpos >= 216 && startpos < 296)
			{
				SetScenarioState(ScenarioState.CONTINENT);
			}
			else if(startpos >= 296 && startpos < 392)
			{
				SetScenarioState(ScenarioState.SEAL);
			}
			else if(startpos >= 392)
			{
				SetScenarioState(ScenarioState.FORGOTTEN_ISLAND);
			}

			// The world map buttons are switched on only in the scenario case.
			BottomUI.transform.FindChild("WorldMapBtns").gameObject.SetActive(true);

			break;

		case WorldMapState.DIMENSION:

			// The dimension view hides the bottom scenario buttons before SetDimensionState runs
			// with the requested kind.
			HideBottomScenarioBtns(-1);

			SetDimensionState(_dimensionKind);

			break;
		}
	}
}
