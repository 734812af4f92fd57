/*
 * Drives a Unity screen that lists hero mix plans received from the server and lets the player
 * pick one, view its required materials on a left board, pay to refresh the list or extend its
 * lifetime, and request a new list for free once the plan timer has run out. Server replies never
 * touch the UI directly: each callback deserializes into a result field on the shared UIController
 * and raises a flag, and Update consumes that flag on a later frame, checks the network error
 * state, re-initialises the timers and redraws the HeroMixInfo children. The chosen plan lives in
 * UIController.heroMixLeftBoard_SaveInfo, where null means nothing is selected, so a selection can
 * be restored when the screen is built again. Refresh and extension prices come from HeroMixTable
 * constraints and are held in spendType and spendValue between the confirmation prompt and its OK
 * handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using System;
using ServerCommon.HeroAcensions;
using ServerCommon.Enums;
using Newtonsoft.Json;

public class HeroMixUI : MonoBehaviour {

    /// <summary>
    /// Filled by ListRefreshTouch or ExtensionPlanLife from the matching table constraint and read
    /// later by RefreshPlanListOk or ExtensionPlanLifeOk; both prompts share this pair, so the most
    /// recently opened prompt decides which price the OK handler checks.
    /// </summary>
    string spendType = string.Empty;
    /// <summary>
    /// -1 means no constraint was found, and the prompt is then not shown.
    /// </summary>
    int spendValue = -1;

    /// <summary>
    /// Shared controller that holds the server results, timers, lock and material lists and the
    /// saved selection; several of these outlive this component.
    /// </summary>
    UIController _uiController;

    /// <summary>
    /// Update hides this button and extensionPlanLifeButtonObj and shows freeListRefreshButtonObj
    /// while heroTimer is not positive; the bHeroMixInitNow branch reverses that once a new list
    /// arrives.
    /// </summary>
    public GameObject listRefreshButtonObj;
    public GameObject extensionPlanLifeButtonObj;
    public GameObject freeListRefreshButtonObj;

    /// <summary>
    /// Written every frame by SClassTimeUp from heroSClassTimer.
    /// </summary>
    UILabel Mix_Init_RemainTimeLabel;
    /// <summary>
    /// Written every frame by tmpTimer from heroTimer.
    /// </summary>
    UILabel remainTimeLabel;

    //영웅조합 전체시간 초기값
    int remainFullTimeSecond;

    //영웅조합 정보 배열
    HeroMixInfo[] heroMixInfo;

    //우측 상단 정보
    public GameObject left_boardBigGradeObj;

    //선택시 활성화되는 판
    public GameObject left_boardSelectObj;

    /// <summary>
    /// SetLeftBoardHeroInfo turns on exactly one of these three backgrounds, chosen by the plan
    /// class S, A or B; Update turns all three off when the plan expires or a new list arrives.
    /// </summary>
    public GameObject left_boardSelectSBackObj;
    public GameObject left_boardSelectABackObj;
    public GameObject left_boardSelectBBackObj;

    //재료 등록하기 버튼
    public GameObject materialRegisterDeselectObj;

    #region Left_Board Selected Data

    public UISprite left_boardHeroBackground;   // 영웅 등급 백그라운드

    // 선택되지 않았을시 
    GameObject left_boardDeSelectObj;

    public UITexture characterIcon;             // 영웅 그림
    public GameObject left_boardHeroGrade;      // 영웅 등급 text
    public UISprite typeSprite;                 // 영웅 타입
    public UILabel nameLabel;                   // 영웅 이름

    /// <summary>
    /// Set from the selected hero's grade through DefineClass.getStarSpriteName.
    /// </summary>
    public UISprite starSprite;
    /// <summary>
    /// Indexed by material position in the selected plan; slots past the plan's material count are
    /// hidden by SetLeftBoardHeroInfo.
    /// </summary>
    public GameObject[] left_boardMaterialObj;

    //서버에서 호출했을 때 이벤트에 맞춰 ui갱신
    private bool bExtensionRemainTimeNow;
    /// <summary>
    /// Raised by RefreshPlanListDlg and cleared in Update after the refresh reply is applied; the
    /// same pattern holds for bHeroMixInitNow (ListDlg) and bExtensionRemainTimeNow
    /// (ExtensionPlanLifeDlg).
    /// </summary>
    private bool bHeroRefreshNow;
    private bool bHeroMixInitNow;
    /// <summary>
    /// True while the plan timer is running; IconHeroMixSelect ignores taps while it is false, and
    /// RemainTimeLimitListOk refuses to request a new list while it is true.
    /// </summary>
    private bool bHeroSetting;

    /// <summary>
    /// Set when Update requests a new plan list because sClassRemainTime went negative, and cleared
    /// by ListDlg; while it is set, SClassTimeUp stops copying heroSClassTimer into
    /// sClassRemainTime, so the request goes out once per reset.
    /// </summary>
    private bool bSClassReset;
    #endregion

    /// <summary>
    /// Update shows this overlay whenever left_boardSelectObj is inactive, that is, whenever no
    /// plan is shown on the left board.
    /// </summary>
    public GameObject materialRegistraitionBlackObj;

    /// <summary>
    /// Class of the plan last drawn on the left board; it decides whether the call-count label is
    /// hidden (B) or filled with S or A counts.
    /// </summary>
    HeroAcension_ClassID Hero_Class = HeroAcension_ClassID.B;

    /// <summary>
    /// The order matters here: the children, the labels and both left-board roots must be found
    /// before HeroMixInfoInit, which indexes heroMixInfo and toggles those objects.
    /// </summary>
    void Awake()
    {
        //프리팹 heroMixInfo 찾아오기
        heroMixInfo = GetComponentsInChildren<HeroMixInfo>();
        // Looked up by the scene object name "UIObject"; if that object is absent, GameObject.Find
        // returns null and the GetComponent call throws.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        //보여줄 남은 시간 라벨 찾기
        remainTimeLabel = transform.FindChild("Camera/Anchor/Panel/refresh_time").GetComponentInChildren<UILabel>();
        //보여줄 남은 시간 라벨 찾기
        Mix_Init_RemainTimeLabel = transform.Find("Camera/Anchor/Panel/Mix_numer").GetComponent<UILabel>();

        // Both left-board roots are cached here because HeroMixInfoInit and Update toggle them
        // between the selected and unselected states.
        left_boardSelectObj = transform.FindChild("Camera/Anchor/Panel/left_board/select").gameObject;
        left_boardDeSelectObj = transform.FindChild("Camera/Anchor/Panel/left_board/no_select").gameObject;

        //프리팹 호출해오기
        HeroMixInfoInit();

        EnterLobbyContext elHeroMix = _uiController.GetEnterLobby;

        // Rebuilt from scratch on every Awake: a locked manidx is added once for each hero in the
        // hero list with the same manidx, so ids missing from the hero list are dropped and a
        // value listed twice is added twice.
        _uiController.lockHeroList.Clear();

        //소트 할때쓸 락 리스트에 영웅+칸+개수 넣도록 합니다
        for (int i = 0; i < elHeroMix.lockedHeromanidxList.Count; i++)
        {
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; j++)
            {
                if (elHeroMix.lockedHeromanidxList[i].value == _uiController.GetHeroList.heroes[j].manidx)
                {
                    _uiController.lockHeroList.Add(_uiController.GetHeroList.heroes[j].manidx);
                }
            }
        }

        //이전 값으로 초기화
        _uiController.materialRegister.Clear();
        // Material registration and the three deletion lists on the controller are emptied each
        // time this screen is created, so earlier selections do not carry over.
        _uiController.heroDeleteList.Clear();
        _uiController.runeDeleteList.Clear();
        _uiController.equipItemDeleteList.Clear();
    }
    /// <summary>
    /// Applies heroMixListSettingResult to the children in two passes: first SetHeroInfo for each
    /// plan, then the visibility of each plan's complete, S-grade-lock and deselect markers; in
    /// between it restores a saved selection. It needs at least as many HeroMixInfo children as
    /// there are plans; surplus children keep their earlier state.
    /// </summary>
    void HeroMixInfoInit()
    {
        // remainFullTimeSecond is assigned only in HeroListRefresh and
        // HeroListbExtensionRemainTime, so on the first call from Awake it is still 0 and Update
        // sets bHeroSetting from heroTimer instead.
        if (remainFullTimeSecond > 0)
        {
            bHeroSetting = true;
        }
        // 조합시키고 만들어진 성분분석 리스트 가져오기
        for (int i = 0; i < _uiController.heroMixListSettingResult.planlist.Count; i++)
        {
            //i번 인덱스 안에 표시될 정보들입니다
            heroMixInfo[i].SetHeroInfo(_uiController.heroMixListSettingResult.planlist[i]);
        }

        // Started by name so that Update's StopAllCoroutines can cancel a pending rebind before
        // the next init starts another.
        StartCoroutine("SetBackBtn");
        //이전에 해놨던 값 초기화
        if (_uiController.heroMixListSettingResult.bRefresh)
        {
            // A list flagged bRefresh by the server discards the saved selection, so the restore
            // block below is skipped.
            _uiController.heroMixLeftBoard_SaveInfo = null;
        }
            //백업해둔 인덱스 있는지 체크
        if (_uiController.heroMixLeftBoard_SaveInfo != null)
        {
            //데이터 셋팅해주기
            heroMixInfo[_uiController.heroMixLeftBoard_SaveInfo.idx].selectObj.SetActive(true);
            // Restores the saved plan's highlight and the left board from the HeroMixInfo and
            // HeroBases stored by SetLeftBoardHeroInfo, without looking them up again.
            heroMixInfo[_uiController.heroMixLeftBoard_SaveInfo.idx].deSelectObj.SetActive(false);
            left_boardDeSelectObj.SetActive(false);
            left_boardSelectObj.SetActive(true);


            SetLeftBoardHeroInfo(ManagerCS.instance.Asset_Datas[(int) DefineClass.Asset_Data_Index.GRAPHIC_TILE2],
                                 _uiController.heroMixLeftBoard_SaveInfo.saveHeroInfo,
                                 _uiController.heroMixLeftBoard_SaveInfo.saveHeroBases);
        }
        // The plan class is read back from the grade label text that SetHeroInfo wrote, so "[b]S"
        // and "[b]A" must match that text exactly. Called plans of class S or A depend on the
        // remaining call count; other called plans are shown as completed. An uncalled S or A plan
        // is locked only when its available count is 0. For example, an uncalled S plan with
        // SClassCall_Avail 0 gets completeObj and sGradeDeselect on, and IconHeroMixSelect then
        // ignores taps on it because completeObj is active.
        for (int i = 0; i < _uiController.heroMixListSettingResult.planlist.Count; i++)
        {

            //해당 조합이 잠귿으면?
            if (_uiController.heroMixListSettingResult.planlist[i].bCalled)
            {
                //S,A 등급이면?
                if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]S")
                {
                    MixSClassCompleteCheck(i, true);
                }
                else if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]A")
                {
                    MixSClassCompleteCheck(i, false);
                }
                //나머지 조합리스트 등급이면?
                else
                {
                    //평소 조합하던거라면
                    heroMixInfo[i].completeObj.SetActive(true);
                    heroMixInfo[i].sGradeDeselect.SetActive(false);
                    heroMixInfo[i].deSelectObj.SetActive(true);
                }
            }
            else
            {
                if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]S")
                {
                    if (_uiController.heroMixListSettingResult.primeInfo.SClassCall_Avail.Equals(0))
                    {

                        heroMixInfo[i].completeObj.SetActive(true);
                        heroMixInfo[i].sGradeDeselect.SetActive(true);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }
                    else
                    {
                        heroMixInfo[i].completeObj.SetActive(false);
                        heroMixInfo[i].sGradeDeselect.SetActive(false);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }

                }
                else if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]A")
                {
                    if (_uiController.heroMixListSettingResult.primeInfo.AClassCall_Avail.Equals(0))
                    {

                        heroMixInfo[i].completeObj.SetActive(true);
                        heroMixInfo[i].sGradeDeselect.SetActive(true);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }
                    else
                    {
                        heroMixInfo[i].completeObj.SetActive(false);
                        heroMixInfo[i].sGradeDeselect.SetActive(false);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }

                }
                else
                {
                    // Uncalled B-class plans have all three markers off and stay selectable.
                    heroMixInfo[i].completeObj.SetActive(false);
                    heroMixInfo[i].sGradeDeselect.SetActive(false);
                    heroMixInfo[i].deSelectObj.SetActive(false);
                }
            }

        }
    }
    /// <summary>
    /// Chooses the markers for a called S plan (bSHero true) or A plan from the matching available
    /// count. A count of 2 or 1 gives complete plus deselect, and 0 gives complete plus the grade
    /// lock. Any other value, such as 3 or a negative count, matches no branch and leaves the
    /// markers as they were.
    /// </summary>
    void MixSClassCompleteCheck(int idx, bool bSHero)
    {
        int remainClassCount = -1;
        if (bSHero)
        {
            remainClassCount = _uiController.heroMixListSettingResult.primeInfo.SClassCall_Avail;
        }
        else
        {
            remainClassCount = _uiController.heroMixListSettingResult.primeInfo.AClassCall_Avail;
        }
        if (remainClassCount > -1)
        {
            //남은 횟수가 2이상이면?
            if (remainClassCount.Equals(2))
            {
                //완료 표시는 뜨면서 등급 표시는 뜨지 않음
                heroMixInfo[idx].completeObj.SetActive(true);
                heroMixInfo[idx].sGradeDeselect.SetActive(false);
                heroMixInfo[idx].deSelectObj.SetActive(true);
            }
            else if (remainClassCount.Equals(1))
            {
                //이것도 마찬가지로 조합하기 버튼 활성화
                heroMixInfo[idx].completeObj.SetActive(true);
                heroMixInfo[idx].sGradeDeselect.SetActive(false);
                heroMixInfo[idx].deSelectObj.SetActive(true);

            }
            else if (remainClassCount.Equals(0))
            {
                heroMixInfo[idx].completeObj.SetActive(true);
                heroMixInfo[idx].sGradeDeselect.SetActive(true);
                heroMixInfo[idx].deSelectObj.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Mirrors HeroMixInfoInit for heroMixRefreshPlanListResult, but it also records the new
    /// remaining time, does not restore a saved selection, and clears selectObj on called B plans.
    /// For uncalled S and A plans the lock decision still reads the available counts from
    /// heroMixListSettingResult, the last GetPlanList reply, not from the refresh result.
    /// </summary>
    void HeroListRefresh()
    {
        remainFullTimeSecond = _uiController.heroMixRefreshPlanListResult.primeInfo.remainTime;
        if (remainFullTimeSecond > 0)
        {
            bHeroSetting = true;
        }
        for (int i = 0; i < _uiController.heroMixRefreshPlanListResult.planlist.Count; i++)
        {
            //i번 인덱스 안에 표시될 정보들입니다
            heroMixInfo[i].SetHeroInfo(_uiController.heroMixRefreshPlanListResult.planlist[i]);
        }

        StartCoroutine("SetBackBtn");
        for (int i = 0; i < _uiController.heroMixRefreshPlanListResult.planlist.Count; i++)
        {
            //해당 조합이 잠귿으면?
            if (_uiController.heroMixRefreshPlanListResult.planlist[i].bCalled)
            {
                //S,A 등급이면?
                if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]S")
                {
                    MixSClassCompleteCheck(i, true);
                }
                else if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]A")
                {
                    MixSClassCompleteCheck(i, false);
                }
                //나머지 조합리스트 등급이면?
                else
                {
                    //평소 조합하던거라면
                    heroMixInfo[i].completeObj.SetActive(true);
                    heroMixInfo[i].sGradeDeselect.SetActive(false);
                    heroMixInfo[i].deSelectObj.SetActive(true);
                    heroMixInfo[i].selectObj.SetActive(false);
                }
            }
            else
            {
                if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]S")
                {
                    // Debug output only; the second line prints the S count taken from the last
                    // GetPlanList reply.
                    Debug.Log("안됐다면 여기를 타야해");
                    Debug.Log("몇번남았니? " + _uiController.heroMixListSettingResult.primeInfo.SClassCall_Avail);
                    if (_uiController.heroMixListSettingResult.primeInfo.SClassCall_Avail.Equals(0))
                    {

                        heroMixInfo[i].completeObj.SetActive(true);
                        heroMixInfo[i].sGradeDeselect.SetActive(true);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }
                    else
                    {
                        heroMixInfo[i].completeObj.SetActive(false);
                        heroMixInfo[i].sGradeDeselect.SetActive(false);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }

                }
                else if (heroMixInfo[i].right_Board_GradeObj.GetComponent<UILabel>().text == "[b]A")
                {
                    if (_uiController.heroMixListSettingResult.primeInfo.AClassCall_Avail.Equals(0))
                    {

                        heroMixInfo[i].completeObj.SetActive(true);
                        heroMixInfo[i].sGradeDeselect.SetActive(true);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }
                    else
                    {
                        heroMixInfo[i].completeObj.SetActive(false);
                        heroMixInfo[i].sGradeDeselect.SetActive(false);
                        heroMixInfo[i].deSelectObj.SetActive(false);
                    }

                }
                else
                {
                    heroMixInfo[i].completeObj.SetActive(false);
                    heroMixInfo[i].sGradeDeselect.SetActive(false);
                    heroMixInfo[i].deSelectObj.SetActive(false);
                }
            }

        }

       
    }
  

	/// <summary>
	/// Handles an extension reply: it records the new remaining time and rebinds the back button,
	/// and the plan children are not redrawn.
	/// </summary>
	void HeroListbExtensionRemainTime()
	{
        remainFullTimeSecond = _uiController.heroMixExtensionPlanLifeResult.primeInfo.remainTime;
        if (remainFullTimeSecond > 0)
        {
            bHeroSetting = true;
        }
        StartCoroutine("SetBackBtn");
	}
    /// <summary>
    /// Waits one frame after it is started, then replaces every click handler on the TopUI back
    /// button with SelectBackBtn; clearing first means repeated starts do not stack handlers.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }
    /// <summary>
    /// The back button simply pops the current UI from the controller's stack.
    /// </summary>
    void SelectBackBtn()
    {
        _uiController.PopUI();
    }
	public void HelpTouch()
	{
        PopupManager.instance.MakeHeroMixHelpPopup();
	}
	/// <summary>
	/// Only asks for confirmation; the OK handler RemainTimeLimitListOk requests a new list and
	/// does nothing while bHeroSetting is true.
	/// </summary>
	public void FreeRefreshTouch()
	{
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 333), RemainTimeLimitListOk);
	}

	/// <summary>
	/// Looks up the refresh price in the HeroMixTable constraints and shows its cost before
	/// anything is sent. If several constraints carry the refresh id, the last one wins. A spend
	/// type other than Gems, Ruby or Gold leaves the description empty, and no popup or log
	/// appears.
	/// </summary>
	public void ListRefreshTouch()
    {
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        spendType = string.Empty;
        spendValue = -1;
        // 사용자에게 리스트새로고침때 어떤 재화를 얼마나 사용하는지 알려주려는 새로고침 팝업
        List<ServerCommon.DataTables.HeroMixTable.Constraints> listconstraints = TableManagerCS.instance.HeroMixTableProperty.constraints;
        for(int i=0;i<listconstraints.Count;i++)
        {
            if (listconstraints[i].funcID == "HeroAscension_RefreshPlanList_Request")
            {
                spendType = listconstraints[i].spendType;
                spendValue = listconstraints[i].spendValue;
            }
        }

        if (spendType == string.Empty)
        {
            Debug.Log("재화의 타입이 정해지지 않았습니다.");
            return;
        }

        if (spendValue == -1)
        {
            Debug.Log("재화의 수량이 정해지지 않았습니다.");
            return;
        }

        string spendTypeDescription = string.Empty;

        switch (spendType)
        {
            case "Gems":
                spendTypeDescription = SSLocalization.Format("mainLobby", 336);
                break;

            case "Ruby":
                spendTypeDescription = SSLocalization.Format("mainLobby", 335);
                break;

            case "Gold":
                spendTypeDescription = SSLocalization.Format("mainLobby", 337);
                break;

        }

        if (spendTypeDescription != string.Empty)
        {
            string msg = SSLocalization.Format("mainLobby", 328, spendValue, spendTypeDescription);

            // When the manager has daily-limit info for the refresh packet, its current and
            // maximum counts are appended on a new line.
            ProtocolDailyActiveLimitContext limitContext = ManagerCS.instance.GetActiveLimitInfo(PacketType.HeroAscension_RefreshPlanList_Request);
            if (limitContext != null)
                msg += "\n" + SSLocalization.Format("mainlobby", 638, limitContext.cur, limitContext.max);

            PopupManager.instance.MakePopup(PopupType.OKCLR, msg, RefreshPlanListOk);

        }
    }

    /// <summary>
    /// Runs on OK from the refresh prompt. If heroTimer is under one second the plan has expired,
    /// so the free re-request prompt is offered instead. Otherwise the balance for spendType is
    /// compared with spendValue; an equal balance passes, so 50 cash against a price of 50 sends
    /// the request. A shortfall in gems or gold offers the shop, and a ruby shortfall only shows a
    /// message.
    /// </summary>
    void RefreshPlanListOk()
    {
        //타이머 체크
        if (_uiController.heroTimer.TotalSeconds < 1)
        {
            //폐기된 조합 진행중입니다. 새로운 조합리스트를 지급받아주세요
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 333), RemainTimeLimitListOk);
            return;
        }

        // Sent empty; the GetPlanList and extension requests pass null instead.
        List<object> param = new List<object>();
        switch (spendType)
        {
            case "Gems":
                // The "Gems" spend type is checked against the cash balance.
                if (_uiController._FinaceObject._Finance.cash < spendValue)
                {
                    //다이아가 부족합니다.상점으로 이동 하시겠습니까?
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 330), GoStoreDia);
                }
                else if (_uiController._FinaceObject._Finance.cash >= spendValue)
                {
                    //리스트 새로고침
                    NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_RefreshPlanList_Request, param, RefreshPlanListDlg);
                }
                break;
            case "Gold":
                if (_uiController._FinaceObject._Finance.gold < spendValue)
                {
                    //골드가 부족합니다.상점으로 이동 하시겠습니까?
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 329), GoStoreGold);
                }
                else if (_uiController._FinaceObject._Finance.gold >= spendValue)
                {
                    //리스트 새로고침
                    NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_RefreshPlanList_Request, param, RefreshPlanListDlg);
                }
                break;
            case "Ruby":
                if (_uiController._FinaceObject._Finance.ruby < spendValue)
                {
                    //루비가 부족합니다
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainLobby", 331));
                }
                else if (_uiController._FinaceObject._Finance.ruby >= spendValue)
                {
                    //리스트 새로고침
                    NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_RefreshPlanList_Request, param, RefreshPlanListDlg);
                }
                break;


        }
    }

	/// <summary>
	/// Stores the reply on the controller and raises a flag; Update applies it after checking for a
	/// network error.
	/// </summary>
	void RefreshPlanListDlg(ref string p)
	{
		_uiController.heroMixRefreshPlanListResult = JsonConvert.DeserializeObject<HeroAscension_RefreshPlanList_Result>(p);
		bHeroRefreshNow = true;
	}

    /// <summary>
    /// A new list is requested only after the plan timer has stopped; while it runs the tap is
    /// ignored.
    /// </summary>
    void RemainTimeLimitListOk()
    {
        //활성화 되어있는동안엔 통신하지않음
        if (bHeroSetting)
        {
            return;
        }
        NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_GetPlanList_Request, null, ListDlg);
    }
    void ListDlg(ref string p)
    {
        _uiController.heroMixListSettingResult = JsonConvert.DeserializeObject<HeroAscension_GetPlanListResultParameter>(p);
        bHeroMixInitNow = true;
        // Clearing the reset flag lets SClassTimeUp resume copying heroSClassTimer once Update
        // re-initialises that timer from this reply.
        bSClassReset = false;
    }
	
	
	/// <summary>
	/// Builds the extension prompt the same way ListRefreshTouch builds the refresh prompt, using
	/// the constraint with the extension request id.
	/// </summary>
	public void ExtensionPlanLife()
	{
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        //타이머 체크
        if (_uiController.heroTimer.TotalSeconds < 1)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainLobby", 332));
        }

        // 새로운 시간연장 요청
        spendType = string.Empty;
        spendValue = -1;
        List<ServerCommon.DataTables.HeroMixTable.Constraints> listconstraints = TableManagerCS.instance.HeroMixTableProperty.constraints;
        for (int i = 0; i < listconstraints.Count; i++)
        {
            if (listconstraints[i].funcID == "HeroAscension_ExtensionPlanLife_Request")
            {
                spendType = listconstraints[i].spendType;
                spendValue = listconstraints[i].spendValue;
            }
        }

        if (spendType == string.Empty)
        {
            Debug.Log("재화의 타입이 정해지지 않았습니다.");
            return;
        }

        if (spendValue == -1)
        {
            Debug.Log("재화의 수량이 정해지지 않았습니다.");
            return;
        }
        // The extension length is a count of seconds, but only whole days are shown, so 129600
        // seconds (36 hours) displays as 1.
        TimeSpan t = new TimeSpan(0, 0, ServerCommon.GameConstraints.HeroAscension_ExtensionPlanLifeTime);
        string spendTypeDescription = string.Empty;

        switch (spendType)
        {
            case "Gems":
                spendTypeDescription = SSLocalization.Format("mainLobby", 336);
                break;

            case "Ruby":
                spendTypeDescription = SSLocalization.Format("mainLobby", 335);
                break;

            case "Gold":
                spendTypeDescription = SSLocalization.Format("mainLobby", 337);
                break;
        }
        if (spendTypeDescription != string.Empty)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 327, spendValue, spendTypeDescription, t.Days), ExtensionPlanLifeOk);
        }
	}

	/// <summary>
	/// Same balance checks as RefreshPlanListOk, but without the expiry check, and the request is
	/// sent with a null parameter list.
	/// </summary>
	void ExtensionPlanLifeOk()
	{
        switch (spendType)
        {
            case "Gems":
                if (_uiController._FinaceObject._Finance.cash < spendValue)
                {
                    //다이아가 부족합니다.상점으로 이동 하시겠습니까?
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 330), GoStoreDia);
                }
                else if (_uiController._FinaceObject._Finance.cash >= spendValue)
                {
                    //시간 연장 완료
                    NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_ExtensionPlanLife_Request, null, this.ExtensionPlanLifeDlg);
                }
                break;
            case "Gold":
                if (_uiController._FinaceObject._Finance.gold < spendValue)
                {
                    //골드가 부족합니다.상점으로 이동 하시겠습니까?
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainLobby", 329), GoStoreGold);
                }
                else if (_uiController._FinaceObject._Finance.gold >= spendValue)
                {
                    //시간 연장 완료
                    NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_ExtensionPlanLife_Request, null, this.ExtensionPlanLifeDlg);
                }
                break;
            case "Ruby":
                if (_uiController._FinaceObject._Finance.ruby < spendValue)
                {
                    //루비가 부족합니다
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainLobby", 331));
                }
                else if (_uiController._FinaceObject._Finance.ruby >= spendValue)
                {
                    //시간 연장 완료
                    NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_ExtensionPlanLife_Request, null, this.ExtensionPlanLifeDlg);
                }
                break;
        }
	}
	/// <summary>
	/// Stores the extension reply and raises the flag that Update's extension branch consumes.
	/// </summary>
	void ExtensionPlanLifeDlg(ref string p)
	{
		_uiController.heroMixExtensionPlanLifeResult = JsonConvert.DeserializeObject<HeroAscension_ExtensionPlanLife_Result>(p);
		bExtensionRemainTimeNow = true;
	}
    /// <summary>
    /// The tab is reserved before the UI switches, so the shop can open on the gold tab; GoStoreDia
    /// does the same for the dia tab.
    /// </summary>
    void GoStoreGold()
    {
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
        _uiController.ChangeUI2(UIState.Shop);
    }
    void GoStoreDia()
    {
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
        _uiController.ChangeUI2(UIState.Shop);
    }
    /// <summary>
    /// Moves to the material screen only when the left board is showing a selected plan.
    /// </summary>
    public void MaterialRegistraitionTouch()
    {
        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        //상세정보 선택이 안되어있으면 안넘어가게
        if (!left_boardSelectObj.activeSelf)
        {
            return;
        }


        _uiController.ChangeUI(UIState.HeroMixMaterial);
    }

    //조합 선택해서 왼쪽 상세정보 활성화
    //이전에 해놨던 ui안에 어떤 정보들이 들어가있는지 
    //초기화를 해줘야하는 것 > i번째 인덱스의 조합의 타격횟수를 참조해야하므로 parameter에 정보 넘겨줘
    public void IconHeroMixSelect(HeroMixInfo mixInfo)
    {
		// Taps are ignored while the plan timer is not running, when the plan is already
		// completed, or when it is already the saved selection.
		if (! bHeroSetting)
		{
			return;
		}
        //완료면 리턴
        if (mixInfo.completeObj.activeSelf)
        {
            return;
        }
        if (_uiController.heroMixLeftBoard_SaveInfo != null)
        {
            //같은 조합으로 들어왔으면 리턴
            if (mixInfo == _uiController.heroMixLeftBoard_SaveInfo.saveHeroInfo)
            {
                return;
            }
            // The old save object's link to its plan is dropped before a new save object replaces
            // it below.
            _uiController.heroMixLeftBoard_SaveInfo.saveHeroInfo = null;
        }

        //해당 조합 선택되었습니다 활성화
        //해당 조합에 따른 상세정보 보여주기
        int checkC = -1;

        // Matches by reference against this screen's children; a HeroMixInfo that is not among
        // them leaves checkC at -1, and the method returns without changing the other highlights.
        for (int i = 0; i < heroMixInfo.Length; i++)
        {
            //내 컴포넌트와 좌측 보드가 가지고있는 hero mixinfo와 같으면?
            if (heroMixInfo[i] == mixInfo)
            {
                heroMixInfo[i].selectObj.SetActive(true);
                left_boardDeSelectObj.SetActive(false);
                // A new save object is made for each selection and holds the child index;
                // SetLeftBoardHeroInfo fills in the plan and hero base at its end and depends on
                // this object being non-null.
                _uiController.heroMixLeftBoard_SaveInfo = new HeroMixLeftBoard_SaveInfo();
                _uiController.heroMixLeftBoard_SaveInfo.idx = checkC = i;

                //서버 받아온 heroMixListSettingResult에 들어있는 리스트의
                //i번째 인덱스가 올 것임! > 지금 입력해야 하는 마법숫자타입이 몇번인지 알아 > 그 마법숫자에 맞는영웅을 불러와라
                for (int j = 0; j < TableManagerCS.instance.HeroTable.bases.Count; j++)
                {
                    // The board is drawn for each table base whose uidx equals the plan's heroid;
                    // when there is no match, the board is not redrawn and the new save object
                    // keeps a null plan.
                    if (TableManagerCS.instance.HeroTable.bases[j].uidx == heroMixInfo[i].HeroMixSettingList.heroid)
                    {
                        SetLeftBoardHeroInfo(ManagerCS.instance.Asset_Datas[(int) DefineClass.Asset_Data_Index.GRAPHIC_TILE2],
                                                heroMixInfo[i],
                                                TableManagerCS.instance.HeroTable.bases[j]);
                    }
                }
            }
        }
        if (checkC == -1)
        {
            return;
        }
        // Once the chosen child is found, the highlight is removed from every other child, so
        // exactly one plan shows as selected.
        for (int k = 0; k < heroMixInfo.Length; k++)
        {
            if (k != checkC)
            {
                heroMixInfo[k].selectObj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Draws the left board for one plan: the grade label and background by class, the hero
    /// portrait, type, name and stars, then one slot per material, with a filled mark when an owned
    /// hero, rune or equip item can cover it. It rebuilds heroMatrialInfoList with one entry per
    /// material of a handled type, for use by the material screen. Finally it stores the plan and
    /// base in heroMixLeftBoard_SaveInfo, which must already exist.
    /// </summary>
    void SetLeftBoardHeroInfo(AssetBundle asset, HeroMixInfo heroInfo, ServerCommon.DataTables.HeroBases bases)
    {
        //==================================================================
        //전체 등급 보여주는 오브젝트
        if (!left_boardBigGradeObj.activeSelf || !left_boardSelectObj.activeSelf)
        {
            left_boardBigGradeObj.SetActive(true);
            left_boardSelectObj.SetActive(true);
        }

        //사용하지 않는 재료창 끄기
        for (int i = heroInfo.HeroMixSettingList.materials.Count; i < left_boardMaterialObj.Length; i++)
        {
            // Slots past the plan's material count are hidden here; slots inside that count are
            // reset in the material loop below.
            left_boardMaterialObj[i].SetActive(false);
        }
        // Emptied before the material loop appends one entry per hero, rune or equip material.
        _uiController.heroMatrialInfoList.Clear();
        //전체 등급 보여주는 오브젝트

        UILabel check_GradeLabel = left_boardBigGradeObj.GetComponent<UILabel>();
        UILabel check_GradeLabel_02 = left_boardHeroGrade.GetComponent<UILabel>();

        //조합 등급 설정
        switch (heroInfo.HeroMixSettingList.cls)
        {
            case HeroAcension_ClassID.S:
                check_GradeLabel.text = SSLocalization.Format("mainlobby", 658);
                check_GradeLabel_02.text = SSLocalization.Format("mainlobby", 658);
                left_boardSelectSBackObj.SetActive(true);
                left_boardSelectABackObj.SetActive(false);
                left_boardSelectBBackObj.SetActive(false);
                break;
            case HeroAcension_ClassID.A:
                check_GradeLabel.text = SSLocalization.Format("mainlobby", 659);
                check_GradeLabel_02.text = SSLocalization.Format("mainlobby", 659);
                left_boardSelectSBackObj.SetActive(false);
                left_boardSelectABackObj.SetActive(true);
                left_boardSelectBBackObj.SetActive(false);
                break;
            case HeroAcension_ClassID.B:
                check_GradeLabel.text = SSLocalization.Format("mainlobby", 660);
                check_GradeLabel_02.text = SSLocalization.Format("mainlobby", 660);
                left_boardSelectSBackObj.SetActive(false);
                left_boardSelectABackObj.SetActive(false);
                left_boardSelectBBackObj.SetActive(true);
                break;
        }

        //UI값 저장하기 해야하는 달
        Hero_Class = heroInfo.HeroMixSettingList.cls;
        //==================================================================
        //==================================================================
        //등급도 받아와서 등급별로 색깔 바뀌는 백그라운드 설정해주기
        left_boardHeroBackground.spriteName = "icon_back";
        // The portrait background colour follows the hero base grade, not the plan class.
        left_boardHeroBackground.color = DefineClass.getHeroBackColor(bases.grade);

        //해당 영웅의 그림정보
        Texture2D img = (Texture2D)asset.Load(bases.g_index);
        // The portrait texture is loaded from the passed asset bundle by the base's graphic index.
        characterIcon.mainTexture = img;
        //타입
        typeSprite.spriteName = TableManagerCS.instance.FindIconType(bases.uidx);
        typeSprite.MakePixelPerfect();

        nameLabel.text = bases.heroname;
        //별 등급
        starSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, bases.grade);
        starSprite.MakePixelPerfect();

        //내 영웅 받아와서 내 영웅 중
        //가진 장비 
        List<long> anyHeroRuneManidxList = new List<long>();
        anyHeroRuneManidxList.Clear();

        //빠려서 받아와야 하는 값
        //갖고 있는 장비 넣음
        for (int i = 0; i < _uiController.GetHeroList.heroes.Count; i++)
        {
            // Collects the manidx of every rune equipped on any owned hero, where an equip slot id
            // also appears in the lobby rune list; the rune search below skips these runes.
            for (int j = 0; j < _uiController.GetHeroList.heroes[i].runeslots.Count; j++)
            {
                for (int k = 0; k < _uiController.GetEnterLobby.runes.Count; k++)
                {
                    //0이면 만들어진 방이 없으므로 체크 안함
                    if (_uiController.GetHeroList.heroes[i].runeslots[j].equip_rune_manidx == 0)
                    {
                        // A zero equip id marks an empty rune slot and is skipped.
                        continue;
                    }
                    if (_uiController.GetHeroList.heroes[i].runeslots[j].equip_rune_manidx == _uiController.GetEnterLobby.runes[k].primeInfo.manidx)
                    {
                        anyHeroRuneManidxList.Add(_uiController.GetEnterLobby.runes[k].primeInfo.manidx);
                    }
                }


            }

        }

        //팀정보 가져와서 배운 영웅 리스트에 넣기
        List<long> hsidxList = new List<long>();
        // Collects the hsidx of every hero placed in any team; the hero material search skips
        // heroes whose manidx appears here.
        for (int i = 0; i < _uiController.GetHeroList.teams.Count; i++)
        {
            for (int j = 0; j < _uiController.GetHeroList.teams[i].herolist.Count; j++)
            {
                hsidxList.Add(_uiController.GetHeroList.teams[i].herolist[j].hsidx);
            }
        }

        // heroMixList, runeMatrialList and equipMatrialList each record the owned objects already
        // counted, so no object fills two slots. For example, with two grade-3 hero materials and
        // one free grade-3 hero, the first slot is filled, and the second skips that hero as used
        // and stays unfilled.
        List<long> heroMixList = new List<long>();

        //재료 수만큼 for문 돌림
        //재료보유체크 부분

        //장비불러오기 리스트 for문
        List<long> runeMatrialList = new List<long>();
        List<long> equipMatrialList = new List<long>();
        // Each slot starts hidden and unfilled; only the Hero, Rune and EquipGrade cases turn it
        // back on, so materials of any other type leave their slot hidden.
        for (int i = 0; i < heroInfo.HeroMixSettingList.materials.Count; i++)
        {
            //순서대로 False시켜
            left_boardMaterialObj[i].transform.FindChild("fill").gameObject.SetActive(false);
            left_boardMaterialObj[i].SetActive(false);

            switch ((ServerCommon.RewardType)heroInfo.HeroMixSettingList.materials[i].type)
            {
                case RewardType.Hero:
                    left_boardMaterialObj[i].SetActive(true);
                    left_boardMaterialObj[i].GetComponentInChildren<UILabel>().text = SSLocalization.Format("mainlobby", 519, heroInfo.HeroMixSettingList.materials[i].idx);


                    // Hero entries use kind 0 and store the required grade in idx, while the rune
                    // and equip entries store the material position instead.
                    HeroMaterialInfoSetting hmis = new HeroMaterialInfoSetting();
                    hmis.kind = 0;
                    hmis.idx = heroInfo.HeroMixSettingList.materials[i].idx;
                    _uiController.heroMatrialInfoList.Add(hmis);


                    //해당 재료 넣어줄 영웅 찾기
                    for (int j = 0; j < _uiController.GetEnterLobby.heroes.Count; j++)
                    {
                        // Lobby heroes with a table id of 0 or less are skipped before their base
                        // is looked up.
                        if (_uiController.GetEnterLobby.heroes[j].idx > 0)
                        {
                            // A hero qualifies when its table grade equals the material's idx
                            // value, which here is the required grade.
                            int GRADE = TableManagerCS.instance.HeroTable.FindHeroBase(_uiController.GetEnterLobby.heroes[j].idx).grade;
                            if (GRADE == heroInfo.HeroMixSettingList.materials[i].idx)
                            {

                                if (hsidxList.Contains(_uiController.GetEnterLobby.heroes[j].manidx))
                                {
                                    continue;
                                }
                                //진화중 영웅 확인 
                                if (ManagerCS.instance.CheckGrowingHero(_uiController.GetEnterLobby.heroes[j].manidx))
                                {
                                    continue;
                                }

                                //이미 사용중인 재료 체크
                                heroInfo.MaterialBeingCheck(i);
                                if (heroMixList.Contains(_uiController.GetEnterLobby.heroes[j].manidx))
                                {
                                    continue;
                                }
                                heroMixList.Add(_uiController.GetEnterLobby.heroes[j].manidx);

                                left_boardMaterialObj[i].transform.FindChild("fill").gameObject.SetActive(true);
                                // The first unused matching hero fills the slot, and the search
                                // stops.
                                break;

                            }
                        }
                    }
                    break;
                case RewardType.Rune:
                    left_boardMaterialObj[i].SetActive(true);
                    left_boardMaterialObj[i].GetComponentInChildren<UILabel>().text = SSLocalization.Format("heroEquip", 70, heroInfo.HeroMixSettingList.materials[i].idx);

                    HeroMaterialInfoSetting hmis2 = new HeroMaterialInfoSetting();
                    hmis2.kind = 2;                                                                                 //장비는 2번 인덱스야
                    hmis2.idx = i;
                    hmis2.starSpriteString = DefineClass.getStarSpriteName(DefineClass.ProductType.Rune, heroInfo.HeroMixSettingList.materials[i].idx);
                    _uiController.heroMatrialInfoList.Add(hmis2);

                    // A rune qualifies when its rune index equals the material idx and it is not
                    // equipped on a hero.
                    for (int j = 0; j < _uiController.GetEnterLobby.runes.Count; j++)
                    {
                        //다른 영웅들이 장비를 정보에서 갖고있는거라면?
                        if (anyHeroRuneManidxList.Contains(_uiController.GetEnterLobby.runes[j].MANIDX))
                        {
                            continue;
                        }

                        // Matched on the rune's runeidx, and the first unused match fills the
                        // slot.
                        if (heroInfo.HeroMixSettingList.materials[i].idx == _uiController.GetEnterLobby.runes[j].primeInfo.runeidx)
                        {
                            //이미 사용중인 재료 체크
                            heroInfo.MaterialBeingCheck(i);




                            if (runeMatrialList.Contains(_uiController.GetEnterLobby.runes[j].MANIDX))
                            {
                                continue;
                            }
                            runeMatrialList.Add(_uiController.GetEnterLobby.runes[j].MANIDX);

                            left_boardMaterialObj[i].transform.FindChild("fill").gameObject.SetActive(true);
                            break;

                        }
                    }
                    break;
                case RewardType.EquipGrade:

                    left_boardMaterialObj[i].SetActive(true);
                    left_boardMaterialObj[i].GetComponentInChildren<UILabel>().text = SSLocalization.Format("mainlobby", 326, heroInfo.HeroMixSettingList.materials[i].idx);


                    HeroMaterialInfoSetting hmis3 = new HeroMaterialInfoSetting();
                    // Equip entries use kind 1 and runes use kind 2; both store the material
                    // position in idx.
                    hmis3.kind = 1;
                    hmis3.idx = i;
                    hmis3.starSpriteString = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, heroInfo.HeroMixSettingList.materials[i].idx);
                    _uiController.heroMatrialInfoList.Add(hmis3);

                    for (int j = 0; j < _uiController.GetEnterLobby.items.Count; j++)
                    {
                        // An equip item qualifies when its ability grade from the equip table
                        // equals the material idx; no equipped-state check is made here.
                        ServerCommon.DataTables.EquipItemAbility ea = TableManagerCS.instance.EquipItemTable.FindAbility(_uiController.GetEnterLobby.items[j].idx);

                        //d/b 등급과 해당 장비의 등급이 같으면
                        if (heroInfo.HeroMixSettingList.materials[i].idx == ea.grade)
                        {
                            //이미 사용중인 재료 체크
                            heroInfo.MaterialBeingCheck(i);

                            if (equipMatrialList.Contains(_uiController.GetEnterLobby.items[j].manidx))
                            {
                                continue;
                            }

                            equipMatrialList.Add(_uiController.GetEnterLobby.items[j].manidx);
                            left_boardMaterialObj[i].transform.FindChild("fill").gameObject.SetActive(true);
                            break;
                        }
                    }

                    break;

            }


        }
        // Repositions the grid after slots were shown or hidden, so the visible slots close up.
        left_boardSelectObj.transform.Find("Grid").GetComponent<UIGrid>().Reposition();

        // B plans hide the call-count label; S and A plans show available and maximum calls from
        // the last GetPlanList reply.
        if (Hero_Class == HeroAcension_ClassID.B)
        {
            left_boardSelectObj.transform.FindChild("Label").gameObject.SetActive(false);
        }
        else
        {
            left_boardSelectObj.transform.FindChild("Label").gameObject.SetActive(true);
            if (Hero_Class == HeroAcension_ClassID.S)
            {
                left_boardSelectObj.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 520, _uiController.heroMixListSettingResult.primeInfo.SClassCall_Avail, _uiController.heroMixListSettingResult.primeInfo.SClassCall_Max);
            }
            else if (Hero_Class == HeroAcension_ClassID.A)
            {
                left_boardSelectObj.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 520, _uiController.heroMixListSettingResult.primeInfo.AClassCall_Avail, _uiController.heroMixListSettingResult.primeInfo.AClassCall_Max);
            }
        }
        // Saving both values lets HeroMixInfoInit redraw this board later without another table
        // lookup.
        _uiController.heroMixLeftBoard_SaveInfo.saveHeroInfo = heroInfo;
        _uiController.heroMixLeftBoard_SaveInfo.saveHeroBases = bases;
    }
	
	
	/// <summary>
	/// Formats heroSClassTimer using the largest whole unit. For example, 5400 seconds gives Days 0
	/// and Hours 1 and shows 1 hour; 45 seconds shows 45; 0 or a negative value shows 0 seconds. It
	/// also copies the raw seconds into sClassRemainTime unless a reset request is pending.
	/// </summary>
	void SClassTimeUp()
	{
        TimeSpan checkTime = new TimeSpan(0, 0, _uiController.heroSClassTimer.TotalSeconds);
        if (checkTime.Days >= 1)
        {
            Mix_Init_RemainTimeLabel.text = SSLocalization.Format("mainlobby", 316, checkTime.Days);
        }
        else if (checkTime.Days < 1 && checkTime.Hours >= 1)
        {
            Mix_Init_RemainTimeLabel.text = SSLocalization.Format("mainlobby", 317, checkTime.Hours);
        }
        else if (checkTime.Hours < 1 && checkTime.Minutes >= 1)
        {
            Mix_Init_RemainTimeLabel.text = SSLocalization.Format("mainlobby", 318, checkTime.Minutes);
        }
        else if (checkTime.TotalSeconds < 60 && checkTime.TotalSeconds > 0)
        {
            Mix_Init_RemainTimeLabel.text = SSLocalization.Format("mainlobby", 319, checkTime.Seconds);
        }
        else if (checkTime.TotalSeconds < 1)
        {
            Mix_Init_RemainTimeLabel.text = SSLocalization.Format("mainlobby", 319, 0);
        }
        if (!bSClassReset)
        {
            sClassRemainTime = _uiController.heroSClassTimer.TotalSeconds;
        }
	}
   /// <summary>
   /// Starts at -1, but the first SClassTimeUp call overwrites it before Update checks it, so a
   /// reset request fires only when the copied timer value is negative.
   /// </summary>
   public int sClassRemainTime = -1;
    /// <summary>
    /// Per-frame order matters: SClassTimeUp refreshes sClassRemainTime before the reset check, and
    /// that check returns early so nothing else runs that frame. Next, heroTimer decides between
    /// the running and expired layouts, then the overlay follows the left board, and only then are
    /// pending server replies applied. Each reply flag is cleared whether or not CheckNetworkError
    /// passed, so a reply that fails the check is dropped.
    /// </summary>
    void Update()
    {
        //로그아웃하고 다시 들어온 시간
        SClassTimeUp();
        // With no saved selection, the left board is hidden every frame.
        if (_uiController.heroMixLeftBoard_SaveInfo == null)
        {
            left_boardSelectObj.SetActive(false);
        }
        if (!bSClassReset && sClassRemainTime < 0)
        {
            // A large positive value keeps the reset check from firing again while the GetPlanList
            // reply is pending.
            sClassRemainTime = 1000000;
            bSClassReset = true;
            NetworkCS.instance.Connect(ServerCommon.PacketType.HeroAscension_GetPlanList_Request, null, ListDlg);
            return;
        }

		// While heroTimer is positive the screen is selectable; once it reaches 0, the expired
		// layout below is reapplied every frame, with no selection, all plans deselected, and only
		// the free refresh button shown.
		if (_uiController.heroTimer.TotalSeconds > 0)
		{
			bHeroSetting = true;
		}
		else if (_uiController.heroTimer.TotalSeconds <= 0)
		{
			bHeroSetting = false;
            left_boardBigGradeObj.SetActive(false);
            left_boardSelectObj.SetActive(false);

            left_boardSelectSBackObj.SetActive(false);
            left_boardSelectABackObj.SetActive(false);
            left_boardSelectBBackObj.SetActive(false);
            left_boardDeSelectObj.SetActive(true);

			for (int i = 0; i < heroMixInfo.Length; i++ )
			{
				heroMixInfo[i].selectObj.SetActive(false);
                heroMixInfo[i].deSelectObj.SetActive(true);

			}
            listRefreshButtonObj.SetActive(false);
            extensionPlanLifeButtonObj.SetActive(false);
            freeListRefreshButtonObj.SetActive(true);
		}
        if (!left_boardSelectObj.activeSelf)
        {
            materialRegistraitionBlackObj.SetActive(true);
        }
        else
        {
            materialRegistraitionBlackObj.SetActive(false);
        }

        // Applies a new plan list: restarts heroTimer and heroSClassTimer from the reply, records
        // the remaining time and the change time on the controller, and clears the selection and
        // board before HeroMixInfoInit redraws the children. StopAllCoroutines runs first so that
        // only the new SetBackBtn remains pending.
        if (bHeroMixInitNow)
        {
            if (NetworkCS.CheckNetworkError(null))
            {
                _uiController.GetEnterLobby.haRemainTime = _uiController.heroMixListSettingResult.primeInfo.remainTime;
                _uiController.haRemainTimeChange = DateTime.Now;
                _uiController.heroTimer.Init(DateTime.Now, _uiController.heroMixListSettingResult.primeInfo.remainTime, 0, 1, 0);
                _uiController.heroSClassTimer.Init(DateTime.Now, _uiController.heroMixListSettingResult.primeInfo.SClassCall_Init_RemainTime, 0, 1, 0);
                // Reseeding sClassRemainTime from the reply keeps the reset check from firing
                // again before SClassTimeUp reads the new timer.
                sClassRemainTime = _uiController.heroMixListSettingResult.primeInfo.SClassCall_Init_RemainTime;
                _uiController.heroMixLeftBoard_SaveInfo = null;
                left_boardBigGradeObj.SetActive(false);
                left_boardSelectSBackObj.SetActive(false);
                left_boardSelectABackObj.SetActive(false);
                left_boardSelectBBackObj.SetActive(false);
                left_boardDeSelectObj.SetActive(true);
                left_boardSelectObj.SetActive(false);
                //해당 조합 선택되었습니다 활성화
                //해당 조합에 따른 상세정보 보여주기

                for (int i = 0; i < heroMixInfo.Length; i++)
                {
                    heroMixInfo[i].selectObj.SetActive(false);
                    heroMixInfo[i].deSelectObj.SetActive(false);
                }
                StopAllCoroutines();
                HeroMixInfoInit();

                bHeroSetting = true;
                listRefreshButtonObj.SetActive(true);
                extensionPlanLifeButtonObj.SetActive(true);
                freeListRefreshButtonObj.SetActive(false);
            }
            bHeroMixInitNow = false;
            
        }

        // Applies a paid refresh: updates the daily-limit info from the reply, restarts only
        // heroTimer, clears the board and highlights, and resets the saved plan's materialBeing
        // flags before dropping the selection, then redraws through HeroListRefresh.
        if (bHeroRefreshNow)
        {
            if (NetworkCS.CheckNetworkError(null))
            {
                ManagerCS.instance.UpdateActiveLimitInfo(ServerCommon.PacketType.HeroAscension_RefreshPlanList_Request, _uiController.heroMixRefreshPlanListResult.limit);

                _uiController.GetEnterLobby.haRemainTime = _uiController.heroMixRefreshPlanListResult.primeInfo.remainTime;
                _uiController.haRemainTimeChange = DateTime.Now;
                _uiController.heroTimer.Init(DateTime.Now, _uiController.heroMixRefreshPlanListResult.primeInfo.remainTime, 0, 1, 0);
                left_boardBigGradeObj.SetActive(false);
                left_boardSelectSBackObj.SetActive(false);
                left_boardSelectABackObj.SetActive(false);
                left_boardSelectBBackObj.SetActive(false);
                left_boardDeSelectObj.SetActive(true);
                left_boardSelectObj.SetActive(false);
                //해당 조합 선택되었습니다 활성화
                //해당 조합에 따른 상세정보 보여주기

                for (int i = 0; i < heroMixInfo.Length; i++)
                {
                    heroMixInfo[i].selectObj.SetActive(false);
                }
                if (_uiController.heroMixLeftBoard_SaveInfo != null)
                {
                    // Resets each materialBeing flag on the previously selected plan to false
                    // before that selection is discarded.
                    for (int j = 0; j < _uiController.heroMixLeftBoard_SaveInfo.saveHeroInfo.materialBeing.Count; j++)
                    {
                        _uiController.heroMixLeftBoard_SaveInfo.saveHeroInfo.materialBeing[j] = false;

                    }
                    
                    _uiController.heroMixLeftBoard_SaveInfo = null;
                }
                StopAllCoroutines();
                HeroListRefresh();


                bHeroSetting = true;
            }
            bHeroRefreshNow = false;

        }
        #region 시간연장 케이스
        // An extension only restarts heroTimer; the selection and board stay as they are.
        if (bExtensionRemainTimeNow)
        {
            if (NetworkCS.CheckNetworkError(null))
            {
                _uiController.GetEnterLobby.haRemainTime = _uiController.heroMixExtensionPlanLifeResult.primeInfo.remainTime;
                _uiController.haRemainTimeChange = DateTime.Now;
                _uiController.heroTimer.Init(DateTime.Now, _uiController.heroMixExtensionPlanLifeResult.primeInfo.remainTime, 0, 1, 0);

                StopAllCoroutines();
                HeroListbExtensionRemainTime();
            }
            bExtensionRemainTimeNow = false;
        }
        #endregion

		// Runs last so that the label shows any timer re-initialised earlier in this frame.
		tmpTimer();
    }

    /// <summary>
    /// Formats heroTimer under a heading line, using the largest whole unit with the next units as
    /// detail. For example, 90061 seconds is 1 day 1 hour 1 minute 1 second and takes the first
    /// branch with 1, 1, 1. Under one second, the label holds a single message without the heading.
    /// </summary>
    void tmpTimer()
    {
        TimeSpan checkTime = new TimeSpan(0, 0, _uiController.heroTimer.TotalSeconds);
        if (checkTime.Days >= 1)
        {
            remainTimeLabel.text = string.Format("{0}\n{1}",  SSLocalization.Format("mainlobby", 325),
                                                              SSLocalization.Format("mainlobby", 399, checkTime.Days, checkTime.Hours, checkTime.Minutes));
        }
        else if (checkTime.Days < 1 && checkTime.Hours >= 1)
        {
            remainTimeLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("mainlobby", 325),
                                                             SSLocalization.Format("mainlobby", 321, checkTime.Hours, checkTime.Minutes));
        }
        else if (checkTime.Hours < 1 && checkTime.Minutes >= 1)
        {
            remainTimeLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("mainlobby", 325),
                                                             SSLocalization.Format("mainlobby", 322, checkTime.Minutes, checkTime.Seconds));
        }
        else if (checkTime.TotalSeconds < 60 && checkTime.TotalSeconds > 0)
        {
            remainTimeLabel.text = string.Format("{0}\n{1}", SSLocalization.Format("mainlobby", 325),
                                                             SSLocalization.Format("mainlobby", 323, checkTime.Seconds));
        }
        else if (checkTime.TotalSeconds < 1)
        {
            remainTimeLabel.text = SSLocalization.Format("mainlobby", 381);
        }
    }

    //조합선택 해제
    void RemoveSelect()
	{
        // Clears every highlight, but only when no selection is saved.
        if (_uiController.heroMixLeftBoard_SaveInfo == null)
        {
            for (int i = 0; i < heroMixInfo.Length; i++)
            {
                heroMixInfo[i].selectObj.SetActive(false);
            }
        }
	}
    #region 종료시 코루틴 오류
    /// <summary>
    /// Unity calls OnApplicationQuit before objects are destroyed on quit, so OnDestroy can tell a
    /// quit from ordinary destruction and leaves coroutines alone during a quit.
    /// </summary>
    bool bApplicationQuit = false;
    void OnApplicationQuit()
    {
        bApplicationQuit = true;
    }
    void OnDestroy()
    {
        if (! bApplicationQuit)
        {
            StopAllCoroutines();
        }	
    }
    #endregion
}
