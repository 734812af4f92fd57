/*
 * Runs the hero fusion screen: Init puts a hero in the left slot and lists eligible material
 * heroes, the player picks one on the right, and a fusion or evolution request goes to the server.
 * Network callbacks only deserialize the reply and raise a flag. Update polls these flags so the
 * follow-up runs inside the component's frame loop: effects play, then a 2.3 second coroutine
 * applies hero changes and shows the result popup. A fusion result of grade 6 offers a paid
 * re-fusion, followed by a confirm request that carries the hero the player keeps. Input holds are
 * set for each fusion or evolution request and released on every outcome.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using Tutorials = ServerCommon.Tutorials;

/// <summary>
/// 합성 UI
/// </summary>
public class FusionUI : MonoBehaviour
{
    /// <summary>
    /// The left view shows the hero passed to Init. The right view shows the material currently
    /// chosen in FusionIconBtn, or the legacy icon picked in Update, and is destroyed whenever that
    /// choice changes.
    /// </summary>
    public CharModelViewUI _ModelViewLeft;                      // 합성시킬 캐릭터 View
    public CharModelViewUI _ModelViewRight;                     // 합성될 캐릭터 View

    /// <summary>
    /// Grid of IconManage icons built by SetIcons and reordered by the sort methods. It is separate
    /// from HeroGrid, which Init fills.
    /// </summary>
    public UIGrid ListGrid;
    [HideInInspector]
    public UIController _uiController;
    /// <summary>
    /// Set by CompositionHeroDlg when the server answers. CompositionHeroReceiveUpdate clears it in
    /// the next Update and does the follow-up.
    /// </summary>
    private bool bCompositionHeroReceive = false;       // 합성요청 받음 여부
    [HideInInspector]
    public long uidx;                                   // 개별식별 idx
    [HideInInspector]
    public int idx;                                     // 합성시킬 캐릭터 idx

    public UISprite SortGradeArrow;                     // 등급정렬 화살표
    public UISprite SortLevelArrow;                     // 레벨정렬 화살표

    public UISprite LeftStars;                          // 선택된 스타
    public UISprite RightStars;                         // 선택된 스타

    /// <summary>
    /// Filled only by SetIcons. Update checks each entry's IsSelected flag every frame.
    /// </summary>
    public List<IconManage> HeroIconList = new List<IconManage>();     // Hero Icon List

    /// <summary>
    /// The effect and animation loops index FusionEffect and FusionAni with the same i up to
    /// FusionEffect.Length, so FusionAni needs at least as many entries.
    /// </summary>
    public GameObject[] FusionEffect;                   // 합성 이펙트
    public GameObject[] FusionAni;                      // 합성 에니메이션 아이콘

    public GameObject BtnControl;                       // 승급/신화 버튼 Group

    /// <summary>
    /// Filled by CompositionHeroDlg, or rebuilt by Start from the copy parked on UIController. The
    /// result popups and ReCompositionHeroBtn read it.
    /// </summary>
    private CompositionHeroResultParameter CompositionHeroResult = null;    // 합성 결과 Data
    /// <summary>
    /// Enabled together with ManagerCS.instance.IsLock while a fusion or evolution request is
    /// pending, and disabled again on each success or error path.
    /// </summary>
    public GameObject HoldCollider;                     // 입력처리 제한 Collider 오브젝트

    /// <summary>
    /// The hero before re-fusion: the first updated hero of the fusion result, stored in
    /// ReCompositionHeroBtn. It is sent when the player picks "select1".
    /// </summary>
    private int ReFusionPreHeroidx = 0;                 // 재합성 이전 캐릭터 Idx
    private long ReFusionPreManidx = 0;                 // 재합성 이전 캐릭터 Manidx
    /// <summary>
    /// The hero produced by re-fusion, stored from updateHero when the re-fusion reply succeeds. It
    /// is sent when the player picks "select2". All four fields return to 0 after the confirm
    /// succeeds.
    /// </summary>
    private int ReFusionPostHeroidx = 0;                // 재합성 이후 캐릭터 Idx
    private long ReFusionPostManidx = 0;                // 재합성 이후 캐릭터 Manidx

    /// <summary>
    /// Set in Init. It is the left hero's server record and is sent as the left side of the ready
    /// popups.
    /// </summary>
    private HeroCompanion HeroCompanionData = null;                 // Hero 서버정보
    /// <summary>
    /// The table row whose uidx equals the hero's idx, found in Init. CheckSetHero reads its grade.
    /// </summary>
    private ServerCommon.DataTables.HeroBases HeroBasesData = null; // Hero 인게임 테이블 정보

    /// <summary>
    /// Null means no material is chosen; FusionBtn and EvolutionBtn then show a small popup and
    /// stop. The manidx of the chosen icon's hero is the second request value.
    /// </summary>
    public NewIconManage CurrentSelectIcon;             // Current Select Icon

    /// <summary>
    /// Filled by Init with only the heroes that may serve as material. FusionIconBtn resolves
    /// clicked cells through it during tutorials.
    /// </summary>
    public UIReuseGrid HeroGrid = null;                 // new hero grid

    /// <summary>
    /// Each result field is paired with a flag. The network callback writes the result and raises
    /// the flag, and the matching update method in Update clears the flag before acting, so each
    /// reply is handled once.
    /// </summary>
    private EvolutionHeroResultParameter EvolutionHeroResult = null;    // 진화 결과 Data
    private bool bEvolutionHeroResult = false;       // 진화요청 받음 여부

    /// <summary>
    /// Reply to the paid re-fusion request. It is read together with CompositionHeroResult to
    /// remove the consumed heroes.
    /// </summary>
    private ReCompositionHeroResultParameter ReCompositionHeroResult = null;        // 재합성 결과 Data
    private bool bReCompositionHeroResult = false;       // 재합성 요청 받음 여부

    /// <summary>
    /// Reply to the confirm request that keeps one of the two heroes.
    /// </summary>
    private ReCompositionHeroConfirmResultParameter ReCompositionHeroConfirmResult = null;   // 재합성 확정 결과 Data
    private bool bReCompositionHeroConfirmResult = false;       // 재합성 확정 요청 받음 여부
	
	/// <summary>
	/// Sort directions. Each sort method flips its own flag before building keys, so the first
	/// SortLevel click sorts level ascending and the first SortGrade click sorts grade descending.
	/// </summary>
	private bool bSortLevelUptoDown = false;
    private bool bSortGradeUptoDown = true;
	
    // Use this for initialization
    void Awake()
    {
        // Resolved by object name at Awake, so UIObject must exist in the scene before this screen
        // is created.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        // Starts with input open, because a hold from an earlier screen would otherwise block this
        // one.
        HoldCollider.SetActive(false);
        ManagerCS.instance.IsLock = false;
    }

    // Use this for initialization
    void Start()
    {	
		// Set by ReCompositionHeroBtn when re-fusion lacked gold or dia and the player was sent
		// away. The fusion result is rebuilt from the copy on UIController so the re-fusion popup
		// can be shown again.
		if (_uiController.bReCompositionFusion)
		{
			// The fusion already happened on the server, so the two animated icons are hidden
			// instead of played.
			FusionAni[0].gameObject.SetActive(false);
			FusionAni[1].gameObject.SetActive(false);

			// Rebuilds the result with the parked hero list, result idx and result manidx, which
			// is everything the popup and ReCompositionHeroBtn read.
			CompositionHeroResult = new CompositionHeroResultParameter();
			for (int i = 0; i < _uiController.nReUpdateheroes.Count; i++)
			{
				CompositionHeroResult.updateheroes.Add(_uiController.nReUpdateheroes[i]);
			}
			CompositionHeroResult.resultheroidx = _uiController.nReCompositionResultHeroIdx;
			CompositionHeroResult.resultmanidx = _uiController.lReCompositionResultManIdx;
			
			// The confirm delegate accepts the fusion result; ReCompositionHeroBtn is passed as
			// the popup's re-fusion action.
			PopupManager.instance.MakeFusionPopup(CompositionHeroResult.resultheroidx, delegate
			{
				// Each updated hero is first removed by manidx. Only entries with a nonzero idx
				// are added back with their new data, so entries with idx 0 end up only removed.
				for (int j = 0; j < CompositionHeroResult.updateheroes.Count; j++)
				{
					_uiController.RemoveHeros(CompositionHeroResult.updateheroes[j].manidx);
					if (CompositionHeroResult.updateheroes[j].idx != 0)
						_uiController.GetHero(CompositionHeroResult.updateheroes[j], false);
				}

				// Broadcasts the first updated hero's idx, sets it as the detail hero for the next
				// screen, clears the park flag and leaves this screen.
				NetworkCS.ChatServer.BroadCastFusionHero((int)CompositionHeroResult.updateheroes[0].idx);
				_uiController.DetailmanIdx = CompositionHeroResult.updateheroes[0].manidx;
				_uiController.bReCompositionFusion = false;
				_uiController.PopUI();
            }, ReCompositionHeroBtn);
			
			// Cleared right away as well, so the parked result is replayed only once even if the
			// popup is never confirmed.
			_uiController.bReCompositionFusion = false;
		}
		
        StartCoroutine(SetBackBtn());
    }

    /// <summary>
    /// Waits one frame, then clears every handler on the shared back button and adds SelectBackBtn.
    /// Clearing first leaves exactly one handler.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// Switches the top finance display back with ChangeRubyToClover before leaving, using the
    /// TopUI component on this object.
    /// </summary>
    public void SelectBackBtn()
    {
        GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
        _uiController.PopUI();
    }

    /// <summary>
    /// Sets up the left hero and fills HeroGrid with material candidates. idx and HeroBasesData
    /// must be set before CheckSetHero runs, because it reads both.
    /// </summary>
    public void Init( HeroCompanion hero)
    {
        HeroCompanionData = hero;
        HeroBasesData = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == HeroCompanionData.idx);

        _ModelViewLeft.MakeSimpleModel(HeroCompanionData.idx, HeroCompanionData.costidx, HeroCompanionData.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        idx = (int)HeroCompanionData.idx;
        uidx = (long)HeroCompanionData.manidx;

        CheckSetHero();

        // Builds the list of manidx values to leave out. The left hero itself goes in first. Any
        // other hero is excluded if its grade differs, it is locked, its state is nonzero, its
        // enchant step is below the table maximum, or its level is below the table maximum. Only
        // same-grade, unlocked, idle, fully enchanted and max-level heroes remain.
        List<long> manidx = new List<long>();
        manidx.Add(hero.manidx);

        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            if (hero.c_grade != _uiController.GetEnterLobby.heroes[i].c_grade)
                manidx.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            else if (_uiController.GetEnterLobby.heroes[i].c_lock == 1)
                manidx.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            else if (_uiController.GetEnterLobby.heroes[i].c_state != 0)
                manidx.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            else if (_uiController.GetEnterLobby.heroes[i].entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(_uiController.GetEnterLobby.heroes[i].idx))
                manidx.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            else if (_uiController.GetEnterLobby.heroes[i].lv < TableManagerCS.instance.HeroTable.GetHeroMaxLv(_uiController.GetEnterLobby.heroes[i].idx))
                manidx.Add(_uiController.GetEnterLobby.heroes[i].manidx);
        }

        // SortHero runs before the fill, so grid order follows the sorted lobby list. Index
        // records the hero's position in that list, not its grid cell.
        HeroGrid.ClearItem(false);
        _uiController.SortHero();
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            if (!manidx.Contains(_uiController.GetEnterLobby.heroes[i].manidx))
            {
                ItemCellData itemcell = new ItemCellData();
                itemcell.heroCompanionData = _uiController.GetEnterLobby.heroes[i];
                itemcell.Index = i;
                HeroGrid.AddItem(itemcell, false);
            }
        }

        // During the fusion tutorial the first grid cell is tagged as the tutorial target, so the
        // filtered list must contain at least one hero here.
        if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.CompositionHero)
        {
            HeroGrid.CellListData[0].tag = "TUTORIAL";
            HeroGrid.CellListData[0].gameObject.AddComponent<TutorialObject>();
            HeroGrid.CellListData[0].GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.NONE;
            HeroGrid.CellListData[0].GetComponent<TutorialObject>().idx = "fusionicon";
        }

        // Buttons are bound after the cell data update. EventDelegate.Set replaces any earlier
        // handler, so each cell calls FusionIconBtn exactly once.
        HeroGrid.UpdateAllCellData();

        UIButton[] btns = HeroGrid.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < btns.Length; ++i)
        {
            EventDelegate.Set(btns[i].onClick, FusionIconBtn);
        }
    }

    /// <summary>
    /// Handles each pending server reply before the legacy icon check. For any icon flagged as
    /// selected, it clears the flag, rebuilds the right model from that hero's costume data and
    /// marks only that icon as FusionRight.
    /// </summary>
    void Update()
    {
        CompositionHeroReceiveUpdate();
        ReCompositionHeroReceiveUpdate();
        EvolutionHeroResultUpdate();
        ReCompositionHeroConfirmReceiveUpdate();
        for (int i = 0; i < HeroIconList.Count; i++)
        {
            if (HeroIconList[i].IsSelected)
            {
                HeroIconList[i].IsSelected = false;

                HeroCompanion data = _uiController.GetHeroList.heroes.Find(row => row.manidx == HeroIconList[i].uidx);

                _ModelViewRight.DestroyModel();
                _ModelViewRight.MakeSimpleModel(HeroIconList[i].idx, data.costidx , data.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
                ResetRightSelect();
                HeroIconList[i].SetState(IconState.FusionRight);
            }
        }
    }

    public void BackBtn()
    {
        _uiController.PopUI();
    }

    // 합성 버튼
    public void FusionBtn()
    {
        if (CurrentSelectIcon == null)
        {
            PopupManager.instance.MakePopup(
                 PopupType.SMALLPOP,
                 SSLocalization.Format("heroCombine", 12),
                 null,
                 null,
                 UIButton.current.transform.position + new Vector3(0, 0.2f, 0),
                 5
             );
            return;
        }

		if (_uiController.GetEnterLobby.lockedHeromanidxList.Find(row => row.value == (long) uidx) != null)
        {
             PopupManager.instance.MakePopup(
                 PopupType.SMALLPOP,
                 SSLocalization.Format("heroCombine", 25),
                 null,
                 null,
                 UIButton.current.transform.position + new Vector3(0, 0.2f, 0),
                 5
             );
            return;
        }

        HeroCompanion l = HeroCompanionData;
        HeroCompanion r = CurrentSelectIcon.heroCompanionData;

        PopupManager.instance.MakeFusionReadyPopup(l, r, FusionPopDlg);
    }

    /// <summary>
    /// 진화 팝업 - 확인
    /// </summary>
    void EvolutionPopDlg()
    {
        List<object> parameter = new List<object>();
        parameter.Add((long)uidx);
        parameter.Add(CurrentSelectIcon.heroCompanionData.manidx);

        _uiController.BackBtnHold = true;
        _uiController.TopUIBtnHold = true;

        HoldCollider.SetActive(true);
        ManagerCS.instance.IsLock = true;	

        // Marks the teams as changed when any hero slot hsidx differs from
        // teamManagementBeforeTeamSquad at the same i and j. That snapshot must have at least as
        // many teams and slots as the current teams. A break only leaves the inner loop, but the
        // flag stays true.
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        // 편성 팀 미저장 체크 - start
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        // The pet slots are compared only when no hero slot differed.
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck)
            {
                break;
            }
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        // A before-index of -1 means no snapshot index is stored, so the using team is compared
        // only otherwise.
        if (!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1))
        {
            if (!_uiController.bTeamManagementBackKeyNetworkCheck && _uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
            {
                _uiController.bTeamManagementBackKeyNetworkCheck = true;
            }
        }
        // 편성 팀 미저장 체크 - end
        if (_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            parameter.Add(true);
            parameter.Add(_uiController.GetEnterLobby.teams);
            parameter.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            parameter.Add(false);
            parameter.Add(null);
            parameter.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }

        NetworkCS.instance.Connect(PacketType.EvolutionHeroRequestParameter, parameter, EvolutionHeroDlg);
    }

    /// <summary>
    /// Runs as the network callback, so it only stores the reply and raises the flag.
    /// EvolutionHeroResultUpdate does the work on the next Update.
    /// </summary>
    void EvolutionHeroDlg(ref string obj)
    {
        EvolutionHeroResult = JsonConvert.DeserializeObject<EvolutionHeroResultParameter>(obj);
        bEvolutionHeroResult = true;
    }

    /// <summary>
    /// After a network success, IsDiscountEventSync decides the path: true plays the effects and
    /// schedules the success popup, false releases input at once. The daily limit info is updated
    /// after either path. A network error only releases input.
    /// </summary>
    void EvolutionHeroResultUpdate()
    {
        if (bEvolutionHeroResult == true)
        {
            bEvolutionHeroResult = false;

			if(NetworkCS.CheckNetworkError()){
	    		if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.EvolutionHeroRequestParameter, EvolutionHeroResult.bSync, EvolutionHeroResult.dfInfo))
	    		{
	                for (int i = 0; i < FusionEffect.Length; i++)
	                {
	                    // Turning each effect off and then on restarts it even if it is still
	                    // active from an earlier run.
	                    FusionEffect[i].SetActive(false);
	                    FusionEffect[i].SetActive(true);
	                    FusionAni[i].GetComponent<Spin>().enabled = true;
	                    FusionAni[i].GetComponent<TweenScale>().enabled = true;
	                }
	                
	                StartCoroutine(MakeEvolutionSuccessPopup(2.3f));	    			    			
	    		}
				else
				{
	                _uiController.BackBtnHold = false;
	                _uiController.TopUIBtnHold = false;
	                
	                HoldCollider.SetActive(false);
	                ManagerCS.instance.IsLock = false;
				}
				
				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.EvolutionHeroRequestParameter, EvolutionHeroResult.limit);
			}
			else
			{
                _uiController.BackBtnHold = false;
                _uiController.TopUIBtnHold = false;
                
                HoldCollider.SetActive(false);
                ManagerCS.instance.IsLock = false;				
			}
        }
    }

    /// <summary>
    /// Waits for the effects, releases input, replaces every updated hero in the shared list and
    /// broadcasts the result hero. The popup's confirm action is BackBtn, which leaves the screen.
    /// </summary>
    IEnumerator MakeEvolutionSuccessPopup(float sec)
    {
        yield return new WaitForSeconds(sec);

        _uiController.BackBtnHold = false;
        _uiController.TopUIBtnHold = false;

        HoldCollider.SetActive(false);
        ManagerCS.instance.IsLock = false;

        for (int i = 0; i < EvolutionHeroResult.updateheroes.Count; i++)
        {
            _uiController.RemoveHeros(EvolutionHeroResult.updateheroes[i].manidx);
            if (EvolutionHeroResult.updateheroes[i].idx != 0)
                _uiController.GetHero(EvolutionHeroResult.updateheroes[i], false);
        }

        NetworkCS.ChatServer.BroadCastGetEvolutionHero((int)EvolutionHeroResult.resultheroidx);
        _uiController.DetailmanIdx = EvolutionHeroResult.updateheroes[0].manidx;

        // 히어로 진화 성공 팝업 display
        PopupManager.instance.MakeFusionPopup(EvolutionHeroResult.updateheroes[0].idx, BackBtn);
    }

    /// <summary>
    /// Sends the fusion request with the same five-value layout and team-change check as
    /// EvolutionPopDlg, under CompositionHeroRequestParameter.
    /// </summary>
    public void FusionPopDlg()
    {
        List<object> parameter = new List<object>();
        parameter.Add((long)uidx);
        parameter.Add(CurrentSelectIcon.heroCompanionData.manidx);

        _uiController.BackBtnHold = true;
        _uiController.TopUIBtnHold = true;
        
        HoldCollider.SetActive(true);
        ManagerCS.instance.IsLock = true;
        // 편성 팀 미저장 체크 - start
        _uiController.bTeamManagementBackKeyNetworkCheck = false;
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].herolist.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].herolist[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck)
            {
                break;
            }
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        if (!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1))
        {
            if (!_uiController.bTeamManagementBackKeyNetworkCheck && _uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
            {
                _uiController.bTeamManagementBackKeyNetworkCheck = true;
            }
        }
        // 편성 팀 미저장 체크 - end
        if (_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            parameter.Add(true);
            parameter.Add(_uiController.GetEnterLobby.teams);
            parameter.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            parameter.Add(false);
            parameter.Add(null);
            parameter.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        NetworkCS.instance.Connect(PacketType.CompositionHeroRequestParameter, parameter, CompositionHeroDlg);
    }

    /// <summary>
    /// Network callback: it only stores the reply and raises the flag for
    /// CompositionHeroReceiveUpdate.
    /// </summary>
    void CompositionHeroDlg(ref string obj)
    {
        CompositionHeroResult = JsonConvert.DeserializeObject<CompositionHeroResultParameter>(obj);
        bCompositionHeroReceive = true;
    }

    /// <summary>
    /// A network success plays the effects and, after 2.3 seconds, shows the result through
    /// MakeSuccessPopup, which releases input. A network error releases input at once.
    /// </summary>
    void CompositionHeroReceiveUpdate()
    {			
        if (bCompositionHeroReceive == true)
        {
            bCompositionHeroReceive = false;

			if(NetworkCS.CheckNetworkError()){
				for (int i = 0; i < FusionEffect.Length; i++)
				{
					FusionEffect[i].SetActive(false);
					FusionEffect[i].SetActive(true);
					FusionAni[i].GetComponent<Spin>().enabled = true;
					FusionAni[i].GetComponent<TweenScale>().enabled = true;
				}
				
				// During the fusion tutorial the new hero's manidx is stored as the last selected
				// icon.
				if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.CompositionHero)
				{
				    _uiController.LastSelectedIconUidx = CompositionHeroResult.resultmanidx;
				}

				StartCoroutine(MakeSuccessPopup(2.3f));
			}
			else{
                _uiController.BackBtnHold = false;
                _uiController.TopUIBtnHold = false;
				
                HoldCollider.SetActive(false);
                ManagerCS.instance.IsLock = false;
			}
        }
    }

    /// <summary>
    /// Branches on the table grade of the first updated hero. Grade 6 resets the re-composition
    /// discount state and opens the popup that also offers re-fusion. Any other grade gets the
    /// plain popup, whose confirm applies the hero changes and leaves the screen.
    /// </summary>
    IEnumerator MakeSuccessPopup(float sec)
    {
        yield return new WaitForSeconds(sec);
		
        _uiController.BackBtnHold = false;
        _uiController.TopUIBtnHold = false;
		
        HoldCollider.SetActive(false);
        ManagerCS.instance.IsLock = false;
		
        if (TableManagerCS.instance.HeroTable.GetGrade((int)CompositionHeroResult.updateheroes[0].idx) == 6)
        {
			ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.ReCompositionHeroRequestParameter, false);
			MakeFusionPopup();
        }
		else
		{
            // 히어로 합성 성공 팝업 display
            PopupManager.instance.MakeFusionPopup((int)CompositionHeroResult.updateheroes[0].idx, delegate
            {
                for (int i = 0; i < CompositionHeroResult.updateheroes.Count; i++)
				{
					_uiController.RemoveHeros(CompositionHeroResult.updateheroes[i].manidx);
					if (CompositionHeroResult.updateheroes[i].idx != 0)
						_uiController.GetHero(CompositionHeroResult.updateheroes[i], false);
				}

                NetworkCS.ChatServer.BroadCastFusionHero((int)CompositionHeroResult.updateheroes[0].idx);
				_uiController.DetailmanIdx = CompositionHeroResult.updateheroes[0].manidx;
				_uiController.PopUI();
            });
		}
    }
	
	/// <summary>
	/// Result popup with a re-fusion option. Besides MakeSuccessPopup, it is the retry target after
	/// a limit refresh or a discount resync, so it must read only CompositionHeroResult.
	/// </summary>
	void MakeFusionPopup()
	{
        PopupManager.instance.MakeFusionPopup((int)CompositionHeroResult.updateheroes[0].idx, delegate
        {
            for (int i = 0; i < CompositionHeroResult.updateheroes.Count; i++)
			{
				_uiController.RemoveHeros(CompositionHeroResult.updateheroes[i].manidx);
				if (CompositionHeroResult.updateheroes[i].idx != 0)
					_uiController.GetHero(CompositionHeroResult.updateheroes[i], false);
			}

            NetworkCS.ChatServer.BroadCastFusionHero((int)CompositionHeroResult.updateheroes[0].idx);
			_uiController.DetailmanIdx = CompositionHeroResult.updateheroes[0].manidx;
			_uiController.bReCompositionFusion = false;
			_uiController.PopUI();
        },ReCompositionHeroBtn);
	}

    // 재합성 필요 재화 체크 후 팝업 노출
    void ReCompositionHeroBtn()
    {
        int m_nValue = TableManagerCS.instance.HeroReFusionsTable.reFusionSpendRules.Find(row => row.idx == 5).fV;
        int m_nCurrencyType = TableManagerCS.instance.HeroReFusionsTable.reFusionSpendRules.Find(row => row.idx == 5).fT;
        int m_nDiscountPrice = ManagerCS.instance.GetDiscountPrice(m_nValue);

        // 금액 기준 체크 - m_nValue
        long m_finaceValue = 0;
        // Picks the balance that matches the currency type. Any other type leaves the balance at
        // 0.
        switch ((HeroReFusionsTable.reFusionType)m_nCurrencyType)
        {
            case HeroReFusionsTable.reFusionType.GOLD: m_finaceValue = _uiController._FinaceObject._Finance.gold; break;
            case HeroReFusionsTable.reFusionType.DIA: m_finaceValue = _uiController._FinaceObject._Finance.cash; break;
            case HeroReFusionsTable.reFusionType.RUBY: m_finaceValue = _uiController._FinaceObject._Finance.ruby; break;
        }
        switch ((HeroReFusionsTable.reFusionType)m_nCurrencyType)
        {
            case HeroReFusionsTable.reFusionType.GOLD: m_finaceValue = _uiController._FinaceObject._Finance.gold; break;
            case HeroReFusionsTable.reFusionType.DIA: m_finaceValue = _uiController._FinaceObject._Finance.cash; break;
            case HeroReFusionsTable.reFusionType.RUBY: m_finaceValue = _uiController._FinaceObject._Finance.ruby; break;
        }
        if (m_finaceValue < m_nDiscountPrice)
        {
            // Only for dia or gold, whose popups lead to the store, the result is parked on
            // UIController so Start can reopen the re-fusion popup when this screen is built
            // again. The ruby popup only informs.
            if (m_nCurrencyType == (int)HeroReFusionsTable.reFusionType.DIA ||
            m_nCurrencyType == (int)HeroReFusionsTable.reFusionType.GOLD)
            {
                _uiController.bReCompositionFusion = true;
                _uiController.nReUpdateheroes = CompositionHeroResult.updateheroes;
                _uiController.nReCompositionResultHeroIdx = CompositionHeroResult.resultheroidx;
                _uiController.lReCompositionResultManIdx = CompositionHeroResult.resultmanidx;
            }

            switch ((HeroReFusionsTable.reFusionType)m_nCurrencyType)
            {
                case HeroReFusionsTable.reFusionType.GOLD:
                     PopupManager.instance.MakePopup(
                         PopupType.OKCLR,
                         SSLocalization.Format("heroCombine", 23),
                         _uiController._FinaceObject.GoStoreGold,
                         null
                     );
                    break;
                 case HeroReFusionsTable.reFusionType.DIA:
                     PopupManager.instance.MakePopup(
                         PopupType.OKCLR,
                         SSLocalization.Format("heroCombine", 19),
                         _uiController._FinaceObject.GoStoreDia,
                         null
                     );
                     break;
                case HeroReFusionsTable.reFusionType.RUBY:
                     PopupManager.instance.MakePopup(
                         PopupType.OK,
                         SSLocalization.Format("heroCombine", 24),
                         null,
                         null
                     );
                    break;
            }
            return;
        }

        // Closes the result popup. The first updated hero is kept as the pre re-fusion choice, and
        // the request carries the fusion result's idx and manidx.
        PopupManager.instance.RemoveAllPops();

        ReFusionPreHeroidx = (int)CompositionHeroResult.updateheroes[0].idx;
        ReFusionPreManidx = (long)CompositionHeroResult.updateheroes[0].manidx;

        List<object> parameter = new List<object>();
        parameter.Add(CompositionHeroResult.resultheroidx);
        parameter.Add(CompositionHeroResult.resultmanidx);

        NetworkCS.instance.Connect(PacketType.ReCompositionHeroRequestParameter, parameter, ReCompositionHeroDlg);
    }

    /// <summary>
    /// Network callback: it only stores the re-fusion reply and raises the flag.
    /// </summary>
    void ReCompositionHeroDlg(ref string obj)
    {
        ReCompositionHeroResult = JsonConvert.DeserializeObject<ReCompositionHeroResultParameter>(obj);
        bReCompositionHeroResult = true;
    }


    /// <summary>
    /// The active limit error shows its message, and after OK it refreshes the daily limit and
    /// reopens the re-fusion offer. On success the limit is updated first, and a discount resync
    /// also reopens the offer through the delegate.
    /// </summary>
    void ReCompositionHeroReceiveUpdate()
    {
        if (bReCompositionHeroResult == true)
        {
            bReCompositionHeroResult = false;

			if(NetworkCS.ResultValue == (int) ErrorDefine.ALREADY_ACTIVE_LIMIT_USE_COUNT)
			{
				PopupManager.instance.MakePopup(
					PopupType.OK, 
					TableManagerCS.instance.GetErrorMsg(NetworkCS.ResultValue),
					delegate{
						ManagerCS.instance.RefreshDailyActiveLimit(MakeFusionPopup);
					},
					null
				);
				return;
			}	

			if(NetworkCS.CheckNetworkError()){
				ManagerCS.instance.UpdateActiveLimitInfo(PacketType.ReCompositionHeroRequestParameter, ReCompositionHeroResult.limit);
				if(ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.ReCompositionHeroRequestParameter, ReCompositionHeroResult.bSync, ReCompositionHeroResult.dfInfo, delegate{
						MakeFusionPopup();
				})){
                    // 새로 합성한 캐릭터를 제외하고 나머지 캐릭터 대상으로 UIManager의 히어로 리스트에서 캐릭터 삭제
                    for (int i = 0; i < CompositionHeroResult.updateheroes.Count; i++)
                    {
                        // Removes every hero from the fusion result except the one whose manidx
                        // equals the re-fusion result manidx.
                        if (ReCompositionHeroResult.resultmanidx != CompositionHeroResult.updateheroes[i].manidx)
                            _uiController.RemoveHeros(CompositionHeroResult.updateheroes[i].manidx);
                    }

                    ReFusionPostHeroidx = (int)ReCompositionHeroResult.updateHero.idx;
                    ReFusionPostManidx = (long)ReCompositionHeroResult.updateHero.manidx;

                    // The choice popup reads the pressed button's name: "select1" keeps the pre
                    // re-fusion hero and "select2" keeps the new one, each sent as [manidx, idx].
                    // For any other button, or none, the list stays empty when it is sent.
                    PopupManager.instance.MakeReFusionPopup((int)ReFusionPreHeroidx, (int)ReFusionPostHeroidx, delegate
                    {
                        List<object> parameter = new List<object>();
                        if (UIButton.current != null)
                        {
                            // 이전 히어로 선택한 경우
                            if (UIButton.current.name == "select1")
                            {
                                parameter.Add(ReFusionPreManidx);
                                parameter.Add((int)ReFusionPreHeroidx);
                            }
                            // 신규 히어로 선택한 경우
                            else if (UIButton.current.name == "select2")
                            {
                                parameter.Add(ReFusionPostManidx);
                                parameter.Add((int)ReFusionPostHeroidx);
                            }
                        }
                        NetworkCS.instance.Connect(PacketType.ReCompositionHeroConfirmRequestParameter, parameter, ReCompositionHeroConfirmDlg);
                    });
				}
			}
        }
    }

    /// <summary>
    /// Network callback: it only stores the confirm reply and raises the flag.
    /// </summary>
    void ReCompositionHeroConfirmDlg(ref string obj)
    {
        ReCompositionHeroConfirmResult = JsonConvert.DeserializeObject<ReCompositionHeroConfirmResultParameter>(obj);
        bReCompositionHeroConfirmResult = true;
    }

    /// <summary>
    /// A network success writes the kept hero into the shared list by manidx, broadcasts it, leaves
    /// the screen and clears the four re-fusion fields.
    /// </summary>
    void ReCompositionHeroConfirmReceiveUpdate()
    {
        if (bReCompositionHeroConfirmResult == true)
        {
            bReCompositionHeroConfirmResult = false;

			if(NetworkCS.CheckNetworkError()){
	            _uiController.SetHero(ReCompositionHeroConfirmResult.updatehero.manidx, ReCompositionHeroConfirmResult.updatehero);
	            NetworkCS.ChatServer.BroadCastFusionHero((int)ReCompositionHeroConfirmResult.updatehero.idx);
	            _uiController.PopUI();

	            ReFusionPreManidx = 0;
	            ReFusionPreHeroidx = 0;
	            ReFusionPostManidx = 0;
	            ReFusionPostHeroidx = 0;
			}
        }
    }

    /// <summary>
    /// Builds IconManage icons in ListGrid from GetHeroList. It leaves out locked heroes, the left
    /// hero, heroes below max level or max enchant step, heroes of a different grade than the left
    /// one, and any hero placed in a team slot with a nonzero hsidx. A hero can be added to the
    /// list more than once; Contains still excludes it.
    /// </summary>
    public void SetIcons()
    {
        List<long> HeroManidxList = new List<long>();

		for (int i = 0; i < _uiController.GetEnterLobby.lockedHeromanidxList.Count; i++)
        {
            HeroManidxList.Add((long)_uiController.GetEnterLobby.lockedHeromanidxList[i].value);
        }

        HeroManidxList.Add(uidx);
        for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
        {
            if (_uiController.GetHeroList.heroes[i].lv < TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.GetHeroList.heroes[i].idx).maxlevel)
            {
                HeroManidxList.Add((long)_uiController.GetHeroList.heroes[i].manidx);
            }
            if (_uiController.GetHeroList.heroes[i].entStep < TableManagerCS.instance.HeroTable.GetMaxEnchantStep(_uiController.GetHeroList.heroes[i].idx))
            {
                HeroManidxList.Add((long)_uiController.GetHeroList.heroes[i].manidx);
            }
            if (TableManagerCS.instance.HeroTable.GetGrade(idx) != TableManagerCS.instance.HeroTable.GetGrade(_uiController.GetHeroList.heroes[i].idx))
            {
                HeroManidxList.Add((long)_uiController.GetHeroList.heroes[i].manidx);
            }
        }

        for (int j = 0; j < _uiController.GetHeroList.teams.Count; j++)
        {
            for ( int i2 = 0; i2 < _uiController.GetHeroList.teams[j].herolist.Count; i2++ )
            {
                if (_uiController.GetHeroList.teams[j].herolist[i2].hsidx != 0 )
                {
                    for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
                    {
                        if (_uiController.GetHeroList.heroes[i].manidx == _uiController.GetHeroList.teams[j].herolist[i2].hsidx )
                        {
                            HeroManidxList.Add((long)_uiController.GetHeroList.heroes[i].manidx);
                        }
                    }
                }
            }
        }

        // One icon prefab is loaded and cloned per remaining hero. Each clone is added to ListGrid
        // and HeroIconList, and FusionIconBtn is added to its onClick.
        GameObject Obj = Resmanager.Load("UI/Icon/Icon", "prefab") as GameObject;
        for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
        {
            if (!HeroManidxList.Contains((long)_uiController.GetHeroList.heroes[i].manidx))
            {
                GameObject NewObj = Instantiate(Obj) as GameObject;
				NewObj.GetComponent<IconManage>().Init();
                NewObj.transform.parent = ListGrid.transform;
                NewObj.transform.localScale = new Vector3(1, 1, 1);

                NewObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(FusionIconBtn));

                HeroIconList.Add(NewObj.GetComponent<IconManage>());

                NewObj.GetComponent<IconManage>().uidx = _uiController.GetHeroList.heroes[i].manidx;
                NewObj.GetComponent<IconManage>().uidxstring = _uiController.GetHeroList.heroes[i].manidx.ToString();
                NewObj.GetComponent<IconManage>().idx = _uiController.GetHeroList.heroes[i].idx;

                NewObj.GetComponent<IconManage>().SetLabel(_uiController.GetHeroList.heroes[i].idx, _uiController.GetHeroList.heroes[i].lv, _uiController.GetHeroList.heroes[i].entStep, _uiController.GetHeroList.heroes[i].costidx,_uiController.GetHeroList.heroes[i].cosmanidx, false);

                // During the fusion tutorial, icons for heroes in the tutorial's addRawHeros list
                // are tagged as tutorial targets.
                if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.CompositionHero && TutorialManager.instance.StartCompositionHeroTutorial.addRawHeros.Find(row => row.manidx == _uiController.GetHeroList.heroes[i].manidx) != null)
                {
                    NewObj.tag = "TUTORIAL";
                    NewObj.AddComponent<TutorialObject>();
                    NewObj.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.NONE;
                    NewObj.GetComponent<TutorialObject>().idx = "fusionicon";
                }
            }
        }
    }

    /// <summary>
    /// Clicking the chosen icon again clears the choice and the right view. Clicking another icon
    /// resets the old one and selects the new one. Outside tutorials the clicked icon is used
    /// directly. In a tutorial, the grid cell whose Index equals HeroGrid.GetIndex of the clicked
    /// hero's manidx is used instead.
    /// </summary>
    public void FusionIconBtn()
    {
        if (CurrentSelectIcon == UIButton.current.GetComponent<NewIconManage>())
        {
            CurrentSelectIcon.SetState(IconState.None, false, false);
            CurrentSelectIcon = null;
            _ModelViewRight.DestroyModel();
            RightStars.gameObject.SetActive(false);
        }
        else
        {
            if (CurrentSelectIcon != null)
                CurrentSelectIcon.SetState(IconState.None, false, false);

            long idx = UIButton.current.GetComponent<NewIconManage>().heroCompanionData.manidx;

            if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.None)
            {
                CurrentSelectIcon = UIButton.current.GetComponent<NewIconManage>();
            }
            else
            {
                CurrentSelectIcon = HeroGrid.CellListData.FirstOrDefault(row => (int)row.Index == (int)HeroGrid.GetIndex(UIButton.current.GetComponent<NewIconManage>().heroCompanionData.manidx)).GetComponent<NewIconManage>();
            }            

            RightStars.gameObject.SetActive(true);
            _ModelViewRight.DestroyModel();
            // The star sprite is first set from the shared list's grade. GetTranscendenceStarCheck
            // then overrides it using maxlv when hero data is present.
            RightStars.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, (int)_uiController.GetHeroList.heroes.Find(row => row.manidx == CurrentSelectIcon.heroCompanionData.manidx).c_grade);

            if (CurrentSelectIcon.heroCompanionData != null)
                RightStars.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, CurrentSelectIcon.heroCompanionData.maxlv, (int)CurrentSelectIcon.heroCompanionData.c_grade);

            RightStars.MakePixelPerfect();
            CurrentSelectIcon.SetState(IconState.PowerUP);
            _ModelViewRight.MakeSimpleModel(CurrentSelectIcon.heroCompanionData.idx,CurrentSelectIcon.heroCompanionData.costidx,CurrentSelectIcon.heroCompanionData.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
        }
    }

    // 합성버튼 or 진화 버튼 체크
    public void CheckSetHero()
    {
        LeftStars.gameObject.SetActive(true);
        LeftStars.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, (int)HeroBasesData.grade);
        if (HeroCompanionData != null)
        {
            LeftStars.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, HeroCompanionData.maxlv, (int)HeroBasesData.grade);
        }
        LeftStars.MakePixelPerfect();

        if (TableManagerCS.instance.HeroFusionTable.Evolution.Find(row => row.heroidx == (int)idx) != null)
        {
            BtnControl.transform.FindChild("fusion").gameObject.SetActive(false);
        }
        else
        {
            BtnControl.transform.FindChild("evolution").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same empty-selection guard as FusionBtn with its own message. It resets the evolution
    /// discount state before the ready popup, whose confirm runs EvolutionPopDlg.
    /// </summary>
    public void EvolutionBtn()
    {
        if (CurrentSelectIcon == null)
        {
            PopupManager.instance.MakePopup(
                 PopupType.SMALLPOP,
                 SSLocalization.Format("heroCombine", 17),
                 null,
                 null,
                 UIButton.current.transform.position + new Vector3(0, 0.2f, 0),
                 5
             );
            return;
        }

        HeroCompanion l = HeroCompanionData;
        HeroCompanion r = CurrentSelectIcon.heroCompanionData;

        ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.HERO, PacketType.EvolutionHeroRequestParameter, false);
        PopupManager.instance.MakeEvolutionReadyPopup(l, r, EvolutionPopDlg);
    }

    /// <summary>
    /// Puts every legacy icon marked FusionRight back to None, so only one right-side icon stays
    /// marked.
    /// </summary>
    void ResetRightSelect()
    {
        for (int i = 0; i < HeroIconList.Count; i++)
        {
            if (HeroIconList[i]._State == IconState.FusionRight)
            {
                HeroIconList[i].SetState(IconState.None);
            }
        }
    }

    /// <summary>
    /// 레벨 정렬
    /// </summary>
    public void SortLevel()
    {
        // Set Active True
        Transform trans = ListGrid.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            trans.GetChild(i).gameObject.SetActive(true);
        }

        IconManage[] objs = ListGrid.GetComponentsInChildren<IconManage>();

        bSortLevelUptoDown = !bSortLevelUptoDown;

        string levelval = string.Empty;
        string gradeval = string.Empty;
        string equipval = string.Empty;

        // Ascending level is padded to two digits, and descending uses 100 minus the level. Level
        // 7 becomes "_07" or "_93", and grade 5 becomes "_5" or "_95". Padding keeps ascending
        // order right for levels 0 to 99.
        for (int i = 0; i < objs.Length; ++i)
        {
            if (bSortLevelUptoDown)
            {
                levelval = "_" + string.Format("{0:00}", objs[i].level);
            }
            else
            {
                levelval = "_" + (100 - objs[i].level);
            }

            if (bSortGradeUptoDown)
            {
                gradeval = "_" + objs[i].grade;
            }
            else
            {
                gradeval = "_" + (100 - objs[i].grade);
            }

            if (objs[i]._State != IconState.None)
            {
                equipval = "00_";
            }
            else
            {
                equipval = "01_";
            }

            // Example key for a stateless grade 5, level 7 icon with idx 1001 and uidx 123, both
            // directions ascending: "01__5__07_1001_123".
            objs[i].gameObject.name = equipval + gradeval + levelval + "_" + objs[i].idx + "_" + objs[i].uidx;
        }


        // The arrow is rotated when the order is ascending and reset otherwise.
        if (bSortLevelUptoDown == true)
            SortLevelArrow.transform.localRotation = new Quaternion(0.0f, 0.0f, 180.0f, 0.0f);
        else
            SortLevelArrow.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        // The scroll view is reset before sorting. The icons are repositioned after 0.1 seconds,
        // and WrapContent runs both now and after that repositioning.
        ListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        ListGrid.transform.parent.GetComponent<UIScrollView>().DisableSpring();
        ListGrid.sorting = UIGrid.Sorting.Alphabetic;

        StartCoroutine(RepositionIcon(0.1f));

        ListGrid.GetComponent<WrapContentCustom>().WrapContent();
    }

    /// <summary>
    /// Reactivates every child icon, because wrapping may have hidden some, then repositions the
    /// grid in key order and wraps again.
    /// </summary>
    IEnumerator RepositionIcon(float sec)
    {
        yield return new WaitForSeconds(sec);
        Transform trans = ListGrid.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            trans.GetChild(i).gameObject.SetActive(true);
        }

        ListGrid.Reposition();

        ListGrid.GetComponent<WrapContentCustom>().WrapContent();
    }

    // 등급 정렬
    public void SortGrade()
    {
        // Set Active True
        Transform trans = ListGrid.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            trans.GetChild(i).gameObject.SetActive(true);
        }

        IconManage[] objs = ListGrid.GetComponentsInChildren<IconManage>();

        bSortGradeUptoDown = !bSortGradeUptoDown;

        string levelval = string.Empty;
        string gradeval = string.Empty;
        string equipval = string.Empty;

        Debug.Log("objs.Length : " + objs.Length);

        for (int i = 0; i < objs.Length; ++i)
        {
            if (bSortLevelUptoDown)
            {
                levelval = "_" + string.Format("{0:00}", objs[i].level);
            }
            else
            {
                levelval = "_" + (100 - objs[i].level);
            }

            if (bSortGradeUptoDown)
            {
                gradeval = "_" + objs[i].grade;
            }
            else
            {
                gradeval = "_" + (100 - objs[i].grade);
            }

            if (objs[i]._State != 0)
            {
                equipval = "00_";
            }
            else
            {
                equipval = "01_";
            }

            objs[i].gameObject.name = equipval + gradeval + levelval + "_" + objs[i].idx + "_" + objs[i].uidx;
        }


        if (bSortGradeUptoDown == true)
            SortGradeArrow.transform.localRotation = new Quaternion(0.0f, 0.0f, 180.0f, 0.0f);
        else
            SortGradeArrow.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        ListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        ListGrid.transform.parent.GetComponent<UIScrollView>().DisableSpring();
        ListGrid.sorting = UIGrid.Sorting.Alphabetic;

        StartCoroutine(RepositionIcon(0.1f));

        ListGrid.GetComponent<WrapContentCustom>().WrapContent();
    }

    // 등급 정렬2
    public void SortGrade2()
    {
        // Set Active True
        Transform trans = ListGrid.transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            trans.GetChild(i).gameObject.SetActive(true);
        }

        IconManage[] objs = ListGrid.GetComponentsInChildren<IconManage>();

        bSortGradeUptoDown = !bSortGradeUptoDown;

        string levelval = string.Empty;
        string gradeval = string.Empty;
        string equipval = string.Empty;

        for (int i = 0; i < objs.Length; ++i)
        {
            if (bSortLevelUptoDown)
            {
                levelval = "_" + string.Format("{0:00}", objs[i].level);
            }
            else
            {
                levelval = "_" + (100 - objs[i].level);
            }

            if (bSortGradeUptoDown)
            {
                gradeval = "_" + objs[i].grade;
            }
            else
            {
                gradeval = "_" + (100 - objs[i].grade);
            }

            if (objs[i]._State != IconState.None)
            {
                equipval = "00_";
            }
            else
            {
                equipval = "01_";
            }

            objs[i].gameObject.name = equipval + gradeval + levelval + "_" + objs[i].idx + "_" + objs[i].uidx;
        }

        if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.CompositionHero)
        {
            for (int i = 0; i < objs.Length; ++i)
            {
                if (TutorialManager.instance.StartCompositionHeroTutorial.addRawHeros.Find(row => row.manidx == objs[i].uidx) == null)
                {
                    objs[i].gameObject.name = string.Format("1{0}",objs[i].gameObject.name);
                }
            }            
        }

        if (bSortGradeUptoDown == true)
            SortGradeArrow.transform.localRotation = new Quaternion(0.0f, 0.0f, 180.0f, 0.0f);
        else
            SortGradeArrow.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        ListGrid.sorting = UIGrid.Sorting.Alphabetic;
        ListGrid.Reposition();
    }


    /// <summary>
    /// Opens the fusion result popup for hero idx 1 with no confirm callback.
    /// </summary>
    public void btnTest()
    {
        PopupManager.instance.MakeFusionPopup(1, null);
    }
}
