/*
 * Runs the team-setup screen shown before entering a scenario stage or one of two special dungeon
 * kinds; the AdventureType stored on UIController decides which widgets, titles, entry checks and
 * requests are used. Awake creates the hero and pet icons and applies per-mode layout, and Start
 * fills the squad, helper list and titles, then starts two one-frame-delayed coroutines for the
 * back button and a running macro. Entry, team-change and helper-list requests go through
 * NetworkCS with callbacks that only deserialize and raise a flag, and Update polls those flags to
 * apply results. Purchases and sweeps share gPacket and gRevParam and are awaited by the
 * NetworkRev coroutine. BtnLocker blocks repeated entry while a request is in flight and is
 * cleared on the failure paths.
 */
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Pets;
using ServerCommon.Tutorials;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HeroTeamBuff = ServerCommon.HeroTeamBuff;

/// <summary>
/// A MonoBehaviour whose behaviour is branched throughout on _uiController.AdventureUIType. Several
/// fields (PetObject, the SD_ widgets, nSpeicalDungeonCurEnterKey) are declared near the end of the
/// class but are already used by Awake and the mode setup methods.
/// </summary>
public class AdventureUI : MonoBehaviour
{
    /// <summary>
    /// Scenario, AwakenSpecialDungeon and SuperAwakenSpecialDungeon each have their own case in
    /// Awake, Init, AdventureStart, SelectBackBtn and IsCorrectHelper; the value is read from
    /// UIController rather than stored here.
    /// </summary>
    public enum AdventureType
    {
        Scenario,
        AwakenSpecialDungeon,
        SuperAwakenSpecialDungeon,
        Adventure,
    }

    [HideInInspector]
    public UIController _uiController;
    /// <summary>
    /// Written by StartDungeonReceive when the scenario start response arrives and read by
    /// UpdateStartDungeon on the next Update that sees DungeonConnectRev set.
    /// </summary>
    private StartDungeonResultParameter DungeonData = null;

    private bool bAutoSelect = true;
    /// <summary>
    /// Team index asked for by ChangeTeam. It is copied into usingTeamIdx only after
    /// SetCurrentTeamUpdate sees a successful response, so a failed request leaves the shown team
    /// as it was.
    /// </summary>
    private int TeamBuf = 0; // 팀 변경시 값을 저장
    /// <summary>
    /// Raised by SetCurrentTeamDlg from the network callback and cleared by SetCurrentTeamUpdate,
    /// which does the UI work from Update.
    /// </summary>
    private bool bSetCurrentTeam = false;
    /// <summary>
    /// Raised by StartDungeonReceive and cleared by UpdateStartDungeon before it handles the
    /// result, so each response is handled once.
    /// </summary>
    private bool DungeonConnectRev = false;

    /// <summary>
    /// Awake instantiates one hero icon under each of these parents and stores its IconLoad in
    /// TeamSquad at the same index, so TeamSquad needs at least as many elements as TeamSquadPos.
    /// </summary>
    public GameObject[] TeamSquadPos;            // 위치 정보 가지고 있음
    public IconLoad[] TeamSquad;

    /// <summary>
    /// Element 0 is the lock label for the third slot and element 1 for the fourth; Init shows them
    /// from the support count, and a sweep level-up hides them.
    /// </summary>
    public List<GameObject> SupportBlock = new List<GameObject>();
    public GameObject[] GradeBlock;

    /// <summary>
    /// Only AdventureState.SELECTFRIEND is acted on, by SetState and CloseUI.
    /// </summary>
    private AdventureState State; // 현재 상태가 어딘가?

    public GameObject FriendBtn;
    public GameObject GameGrid;
    public GameObject SelectedFriend;
    private DateTime endtime = DateTime.Now;

    public UILabel SetText;

    public UILabel AttackText;    //   TeamManagement와 동일한 값을 보여줌
    public UILabel DefenceText;   //   TeamManagement와 동일한 값을 보여줌
    public UILabel HPText;        //   TeamManagement와 동일한 값을 보여줌

    public GameObject UseSkill;
    public GameObject AddSkill;

    /// <summary>
    /// Toggle at index i stands for team index i + 1; SetSquadIcon turns on the one matching
    /// usingTeamIdx and ChangeTeam parses the toggle's object name as the team index.
    /// </summary>
    public UIToggle[] TeamBtnToggle;

    public UISprite FriendGridBG;
    public UISprite FriendGridInnerBG;
    public UISprite FriendGridFrame;

    /// <summary>
    /// Local positions of the star and name children as read from the IconHero prefab in Awake;
    /// SetSquadIcon resets each icon to them before the hero-of-the-month lift, so repeated
    /// refreshes do not stack the 2-unit offset.
    /// </summary>
    Vector3 vecIconStar = new Vector3();
    Vector3 vecIconName = new Vector3();

    //// specialDungeon
    public GameObject SpecialObject;

    /// <summary>
    /// Team buff active for the current squad, chosen by CheckTeamBuff; it holds uidx -1 when no
    /// registered buff fits the squad.
    /// </summary>
    private TeamBuffInfo cCurHeroBuffInfo = new TeamBuffInfo();
    /// <summary>
    /// Table rows for the heroes in the current team, rebuilt by SetCurrTeamHeroBase and read by
    /// SearchForHeroTeam, so it has to be refreshed before CheckTeamBuff runs.
    /// </summary>
    private List<HeroBases> list_CurTeamHeroBases = new List<HeroBases>();

    //// superAwakenSpecialDungeon
    public GameObject SuperAwakenSpecialDungeonBG;

    //// Scenario
    #region // Scenario

    // sweep
    public GameObject SweepModeBtn;
    public GameObject SweepBtn_1;
    public GameObject SweepBtn_5;
    public UILabel TicketCount;
    /// <summary>
    /// True only when the selected stage is at or below the highest cleared stage and its record
    /// has three or more stars (see InitSweep); it decides whether the sweep buttons can become
    /// active.
    /// </summary>
    bool bSweepMode = false;
    
    // Macro
    public GameObject MacroModeBtn;
    public GameObject NextAdventureMacroModeBtn;
    /// <summary>
    /// True when the selected stage is at or below the highest cleared stage; unlike sweep mode it
    /// needs no star grade.
    /// </summary>
    bool bMacroMode = false;

    //
    public List<UILabel> LeaderBuffText;

    /// <summary>
    /// One countdown per helper button; SetGameFriend replaces the list and Update advances every
    /// entry each frame.
    /// </summary>
    public List<CountRef> FriendTimer;

    #endregion
    //// Scenario

    #region // Initialize

    private TopUI _topUI;

    #endregion

    /// <summary>
    /// Set when an entry or sweep request is sent and tested at the top of AdventureStart; the
    /// failure branches of each response handler set it back to false so the buttons work again.
    /// </summary>
    bool BtnLocker = false;

    public UILabel HelpMessage;
    /// <summary>
    /// Raised by SelectLuckyInfo and lowered by SelectCloseLuckyInfo alongside the popup object.
    /// </summary>
    public bool b_showLuckyInfo = false;

    public UILabel KeyCount;
    /// <summary>
    /// Keys one scenario entry costs, from the world map table; checkEnoughKey multiplies it by the
    /// run count, and it stays 0 when the stage has no base info.
    /// </summary>
    private int UseKey = 0; // 쓰는 열쇠 개수

    bool isClear = false;

    //// Skill
    public GameObject Skill;
    public GameObject SkillLockImg;

    //// Icon
    private GameObject tIconSuperAwakenSpecialDungeonSkill = null;

    //// Constructor, Destructor
    void Awake()
    {
        // Find UIController
        this._uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        // Both positions are taken from the shared prefab, not from an instance, so they are the
        // unshifted defaults no matter how many icons were adjusted earlier.
        this.vecIconStar = ManagerCS.instance.IconHero.transform.FindChild("back/star").localPosition;
        this.vecIconName = ManagerCS.instance.IconHero.transform.FindChild("back/name").localPosition;

        // Add TopUI 
        if (base.transform.GetComponent<TopUI>() == null)
        {
            // Added only when missing, so the GetComponent call below always finds a TopUI and
            // _topUI is set for the title code in Init.
            this.gameObject.AddComponent<TopUI>();
        }

        // Get BackUI
        this._topUI = base.transform.GetComponent<TopUI>();

        // Make IconHero
        for (int i = 0; i < this.TeamSquadPos.Length; i++)
        {
            // NGUITools.AddChild instantiates the prefab under the slot parent; only the IconLoad
            // is kept, and NewIconManage is fetched from the same object later.
            GameObject IconHero = NGUITools.AddChild(this.TeamSquadPos[i], ManagerCS.instance.IconHero);
            this.TeamSquad[i] = IconHero.GetComponent<IconLoad>();
        }

        // Make IconHero
        {
            // The pet icon is not stored; SetSquadIcon finds it again as the child named
            // IconHero(Clone) under PetObject.
            GameObject IconHero = NGUITools.AddChild(this.PetObject, ManagerCS.instance.IconHero);
        }
        // Mode layout has to happen here in Awake, before Start builds the squad and friend list
        // on top of it.
        switch (this._uiController.AdventureUIType)
        {
            case AdventureType.Scenario:
                this.setScenarioMode();
                break;
            case AdventureType.AwakenSpecialDungeon:
                this.setAwakenSpecialDungeonMode();
                break;
            case AdventureType.SuperAwakenSpecialDungeon:
                this.setSuperAwakenSpecialDungeonMode();
                break;
        }
    }
    /// <summary>
    /// Scenario layout keeps the friend grid at its normal size and reads the key cost of the
    /// selected stage.
    /// </summary>
    private void setScenarioMode()
    {
        this.SuperAwakenSpecialDungeonBG.SetActive(false);

        this.FriendGridBG.gameObject.SetActive(true);

        if (TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(ManagerCS.instance.SelectStageIdx) != null)
        {
            this.UseKey = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(ManagerCS.instance.SelectStageIdx).needKey;
            // The label shows the cost as a negative figure, e.g. needKey 6 gives "-6".
            this.KeyCount.text = "-" + this.UseKey.ToString();
        }
    }
    /// <summary>
    /// Awakening dungeon layout: macro and sweep buttons are hidden and the freed space goes to the
    /// friend grid, whose three sprites are each made 60 units taller.
    /// </summary>
    private void setAwakenSpecialDungeonMode()
    {
        this.SuperAwakenSpecialDungeonBG.SetActive(false);

        this.SweepModeBtn.SetActive(false);
        this.MacroModeBtn.SetActive(false);
        this.NextAdventureMacroModeBtn.SetActive(false);
        this.SpecialObject.SetActive(true);
        this.FriendGridBG.SetDimensions((int)(this.FriendGridBG.localSize.x), (int)(this.FriendGridBG.localSize.y + 60));
        this.FriendGridInnerBG.SetDimensions((int)(this.FriendGridInnerBG.localSize.x), (int)(this.FriendGridInnerBG.localSize.y + 60));
        this.FriendGridFrame.SetDimensions((int)(this.FriendGridFrame.localSize.x), (int)(this.FriendGridFrame.localSize.y + 60));

        this.FriendGridBG.gameObject.SetActive(true);

        // Free entries left = maxentercnt - entercnt, clamped at 0. Example: max 3 with 5 entries
        // used gives -2, stored as 0, which makes checkEnoughSpecialDungeonKey offer a paid entry.
        this.nSpeicalDungeonCurEnterKey = _uiController.EnterSpecialDungeonModeResult.ADinfo.maxentercnt - _uiController.EnterSpecialDungeonModeResult.ADinfo.entercnt;
        if (this.nSpeicalDungeonCurEnterKey <= 0)
        {
            this.nSpeicalDungeonCurEnterKey = 0;
        }
        // Shows remaining and maximum entries, e.g. 2 of 3, through localized string 88.
        this.SpecialObject.transform.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 88, this.nSpeicalDungeonCurEnterKey, _uiController.EnterSpecialDungeonModeResult.ADinfo.maxentercnt);

        // The key cost marker on the enter button is hidden, since these dungeons count entries
        // instead of spending keys.
        this.transform.FindChild("Camera/Anchor/Panel/enterBtn/key").gameObject.SetActive(false);
    }
    /// <summary>
    /// Super awakening layout: the synastry and buff panels are filled first, then the mode
    /// background is shown and the friend grid hidden; helpers are also excluded by SetGameFriend
    /// and IsCorrectHelper in this mode.
    /// </summary>
    private void setSuperAwakenSpecialDungeonMode()
    {
        this.setSuperAwakenSpecialDungeon_Synastry();
        this.setSuperAwakenSpecialDungeon_BuffSkill();

        this.SuperAwakenSpecialDungeonBG.SetActive(true);

        this.SweepModeBtn.SetActive(false);
        this.MacroModeBtn.SetActive(false);
        this.NextAdventureMacroModeBtn.SetActive(false);
        this.SpecialObject.SetActive(true);
        this.FriendGridBG.gameObject.SetActive(false);

        // Same clamp as the awakening mode, but fed from the SADinfo counters.
        this.nSpeicalDungeonCurEnterKey = _uiController.EnterSpecialDungeonModeResult.SADinfo.maxentercnt - _uiController.EnterSpecialDungeonModeResult.SADinfo.entercnt;
        if (this.nSpeicalDungeonCurEnterKey <= 0)
        {
            this.nSpeicalDungeonCurEnterKey = 0;
        }
        this.SpecialObject.transform.FindChild("text").GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 88, this.nSpeicalDungeonCurEnterKey, _uiController.EnterSpecialDungeonModeResult.SADinfo.maxentercnt);

        this.transform.FindChild("Camera/Anchor/Panel/enterBtn/key").gameObject.SetActive(false);
    }
    /// <summary>
    /// Looks up the synastry row for the selected dungeon by didx and fills the monster, superior
    /// and inferior icons and texts from HeroSynastryTable.
    /// </summary>
    private void setSuperAwakenSpecialDungeon_Synastry()
    {
        SuperAwakeningDungeonTable.SynastryInfo synastryInfo = TableManagerCS.instance.SuperAwakeningDungeonTable.synastry.Find(delegate (SuperAwakeningDungeonTable.SynastryInfo row)
        {
            return row.didx == ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.didx;
        });

        this.SD_MonSynastryImg.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastryInfo.SynastryType);

        HeroSynastryTable.SynastryData hs_data = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(synastryInfo.SynastryType);

        #region 어울림
        HeroSynastryTable.SynastryData hs_data_Superior = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(synastryInfo.SuperiorSynastryType);

        this.SD_SuperiorSynastryImg.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastryInfo.SuperiorSynastryType);

        this.SD_SuperiorSynastryTitleLabel.text = hs_data_Superior.name;
        // Both explanations name the monster's synastry; the superior text passes dmg_up then
        // dmg_down and the inferior text passes them in the opposite order.
        this.SD_SuperiorSynastryExplainLabel.text = SSLocalization.Format("specialDungeon", 252, hs_data.name, synastryInfo.dmg_up, synastryInfo.dmg_down);
        #endregion

        #region 안어울림
        HeroSynastryTable.SynastryData hs_data_Inferior = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(synastryInfo.InferiorSynastryType);

        this.SD_InferiorSynastryImg.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(synastryInfo.InferiorSynastryType);

        this.SD_InferiorSynastryTitleLabel.text = hs_data_Inferior.name;
        this.SD_InferiorSynastryExplainLabel.text = SSLocalization.Format("specialDungeon", 253, hs_data.name, synastryInfo.dmg_down, synastryInfo.dmg_up);
        #endregion
    }
    /// <summary>
    /// Builds one clickable icon per buff linked to the selected dungeon, records each in
    /// SD_BuffSkillPrefabList in the same order, then selects the first.
    /// </summary>
    private void setSuperAwakenSpecialDungeon_BuffSkill()
    {
        if (this.tIconSuperAwakenSpecialDungeonSkill == null)
        {
            this.tIconSuperAwakenSpecialDungeonSkill = Resmanager.Load("UI/Icon/IconSuperAwakenSpecialDungeonSkill", "prefab") as GameObject;
        }

        List<SuperAwakeningDungeonTable.StageLinkedBuffInfo> linkedbuffInfoList = TableManagerCS.instance.SuperAwakeningDungeonTable.GetStageLinkedBuffList(ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.didx);

        //// 스킬 아이콘.
        for (int i = 0; i < linkedbuffInfoList.Count; ++i)
        {
            SuperAwakeningDungeonTable.BuffInfo cCurBuffInfo = TableManagerCS.instance.SuperAwakeningDungeonTable.GetBuffInfo(linkedbuffInfoList[i].BuffIdx);

            Transform tIconSuperAwakenSpecialDungeonSkillTransform = NGUITools.AddChild(this.SD_BuffSkillGrid.gameObject, tIconSuperAwakenSpecialDungeonSkill).transform;
            // Icons are named "1", "2", ... by their 1-based position;
            // selectSuperAwakenSpecialDungeon_BuffSkillIcon parses that name back into an index
            // into SD_BuffSkillPrefabList.
            tIconSuperAwakenSpecialDungeonSkillTransform.name = string.Format("{0}", i + 1);
            tIconSuperAwakenSpecialDungeonSkillTransform.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, cCurBuffInfo.g_index);

            UIEventTrigger skill_UIEventTrigger = tIconSuperAwakenSpecialDungeonSkillTransform.GetComponent<UIEventTrigger>();
            // Clearing before EventDelegate.Set leaves this handler as the only one on the icon's
            // click list.
            skill_UIEventTrigger.onClick.Clear();
            EventDelegate.Set(skill_UIEventTrigger.onClick, this.selectSuperAwakenSpecialDungeon_BuffSkillIcon);


            // Every highlight starts off; setActiveSuperAwakenSpecialDungeon_BuffSkillIcon turns
            // exactly one back on.
            tIconSuperAwakenSpecialDungeonSkillTransform.FindChild("select").gameObject.SetActive(false);

            SD_BuffSkillInfo cur_SD_BuffSkillInfo = new SD_BuffSkillInfo();
            cur_SD_BuffSkillInfo.buffinfo = cCurBuffInfo;
            cur_SD_BuffSkillInfo.linkedbuffInfo = linkedbuffInfoList[i];
            cur_SD_BuffSkillInfo.selectObj = tIconSuperAwakenSpecialDungeonSkillTransform.FindChild("select").gameObject;

            this.SD_BuffSkillPrefabList.Add(cur_SD_BuffSkillInfo);
        }

        // Index 1 is the first icon, so the title and explanation labels are filled as soon as the
        // panel appears.
        this.setActiveSuperAwakenSpecialDungeon_BuffSkillIcon(1);
    }
    /// <summary>
    /// Click handler for the buff icons: reads the 1-based index from the clicked object's name,
    /// ignores a click on the icon already selected, and plays a sound before changing the
    /// selection.
    /// </summary>
    private void selectSuperAwakenSpecialDungeon_BuffSkillIcon()
    {
        Transform tTrans = UIEventTrigger.current.transform;
        int index = int.Parse(tTrans.name);

        if (index == this.selectSD_BuffSkillIconIndex) return;

        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        this.setActiveSuperAwakenSpecialDungeon_BuffSkillIcon(index);
    }
    /// <summary>
    /// Takes a 1-based index; 0, the field's starting value, is ignored. Example: _index 2 turns on
    /// the highlight of list element 1, turns the others off, and fills the labels from element 1's
    /// buff title and linked skill power.
    /// </summary>
    private void setActiveSuperAwakenSpecialDungeon_BuffSkillIcon(int _index)
    {
        if (_index == 0) return;

        this.selectSD_BuffSkillIconIndex = _index;

        for (int i = 0; i < this.SD_BuffSkillPrefabList.Count; ++i)
        {
            if (i + 1 == this.selectSD_BuffSkillIconIndex)
            {
                this.SD_BuffSkillPrefabList[i].selectObj.SetActive(true);
            }
            else
            {
                this.SD_BuffSkillPrefabList[i].selectObj.SetActive(false);
            }
        }

        this.SD_BuffSkillTitleLabel.text = TableManagerCS.instance.SuperAwakeningDungeonTable.GetCSVToString(this.SD_BuffSkillPrefabList[this.selectSD_BuffSkillIconIndex - 1].buffinfo.title_csv);
        this.SD_BuffSkillExplainLabel.text = TableManagerCS.instance.SuperAwakeningDungeonTable.GetBuffExplain(this.SD_BuffSkillPrefabList[this.selectSD_BuffSkillIconIndex - 1].linkedbuffInfo.BuffIdx, this.SD_BuffSkillPrefabList[this.selectSD_BuffSkillIconIndex - 1].linkedbuffInfo.skillPower);
    }

    /// <summary>
    /// Order matters: gPacket is created before any sweep or purchase can use it, and the squad is
    /// drawn before Init sets titles and sweep/macro state.
    /// </summary>
    void Start()
    {
        // InitData
        this.gPacket = new List<object>();

        this.SetSquadIcon();
        this.SetGameFriend();      // 친구 목록 입력
        this.Init();

        // bSortGradeUptoDown starts true, so this first call flips it to false and the initial
        // friend list is sorted with the inverted grade key from SortLevel.
        this.GradeBtn(); // 정렬

        this.BtnLocker = false;

        // Both coroutines yield one frame before doing their work.
        StartCoroutine(this.SetBackBtn());
        StartCoroutine(this.SetMacroSystem());
        
        this.startFirstTutorialMode();
    }
    /// <summary>
    /// Starts the super awakening team-setting tutorial the first time the screen opens in that
    /// mode; the other modes start no tutorial here.
    /// </summary>
    private void startFirstTutorialMode()
    {
        switch (_uiController.AdventureUIType)
        {
            case AdventureType.Scenario:
                break;
            case AdventureType.AwakenSpecialDungeon:
                break;
            case AdventureType.SuperAwakenSpecialDungeon:
                if (TutorialManager.instance.CheckTutorial(TutorialID.SuperAwakeningDungeon_TeamSetting) == false)
                {
                    TutorialManager.instance.StartTutorial(TutorialID.SuperAwakeningDungeon_TeamSetting);
                }
                break;
        }
    }

    /// <summary>
    /// After one frame, removes every existing onClick handler from the shared back button and
    /// binds SelectBackBtn, so only this screen's back logic runs.
    /// </summary>
    private IEnumerator SetBackBtn()
    {
        yield return null;

        this._uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        this._uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.SelectBackBtn));
    }
    /// <summary>
    /// Picks where Back leads. With no previous UI state, the mode decides: world map for
    /// scenarios, or the special dungeon lobby with SpecialDungeonType set to the matching tab.
    /// Otherwise the previous state decides, and most states simply pop this screen.
    /// </summary>
    public void SelectBackBtn()
    {
        PopupManager.instance.RemoveSmallPops();

        if (this._uiController.PreState.Peek() == UIState.None)
        {
            switch (this._uiController.AdventureUIType)
            {
                case AdventureType.Scenario:
                    this._uiController.ChangeUI2(UIState.WorldMap, true);
                    break;
                case AdventureType.AwakenSpecialDungeon:
                    this._uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Awaken;
                    this._uiController.ChangeUI2(UIState.SpecialDungeon, true);
                    break;
                case AdventureType.SuperAwakenSpecialDungeon:
                    this._uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.SuperAwaken;
                    this._uiController.ChangeUI2(UIState.SpecialDungeon, true);
                    break;
            }
        }
        else
        {
            switch (this._uiController.PreState.Peek())
            {
                case UIState.EquipEX:
                    // Coming from the equipment screen, OpenMakeItem sends the player to the world
                    // map instead of popping back.
                    if (this._uiController.OpenMakeItem)
                        this._uiController.ChangeUI2(UIState.WorldMap, true);
                    else
                        this._uiController.PopUI();
                    break;
                case UIState.HeroMix:
                case UIState.HeroMixMaterial:
                    this._uiController.ChangeUI2(UIState.WorldMap, true);
                    break;
                default:
                    this._uiController.PopUI();
                    break;
            }
        }
    }

    /// <summary>
    /// Runs each poll step every frame; each step clears its own flag before acting, so a response
    /// is processed once even though the callback may fire between frames.
    /// </summary>
    private void Update()
    {
        this.UpdateStartDungeon();
        this.AwakeningDungeon_StartUpdate();
        this.SuperAwakeningDungeon_StartUpdate();
        this.SetCurrentTeamUpdate(); // 팀을 바꾸겠다는 패킷을 받았을 경우
        this.GetHelperListUpdate(); // 도우미 리스트 갱신

        for (int i = 0; i < this.FriendTimer.Count; ++i)
        {
            this.FriendTimer[i].CounterUpdate();
            // A timer that has run past zero is held at 0 minutes and 0 seconds so the label does
            // not show negative time.
            if (this.FriendTimer[i].Minutes < 0)
            {
                this.FriendTimer[i].Minutes = 0;
                this.FriendTimer[i].Seconds = 0;
            }

            UILabel timeText = this.FriendTimer[i].targetObj.transform.FindChild("select/time").GetComponent<UILabel>();

            // Minutes can exceed 59, and the TimeSpan normalizes them. Example: 125 minutes and 10
            // seconds gives Hours 2 and Minutes 5, which string 32 shows.
            TimeSpan timeHourMin = new TimeSpan(0, this.FriendTimer[i].Minutes, this.FriendTimer[i].Seconds);

            timeText.text = SSLocalization.Format("battleReady", 32, timeHourMin.Hours, timeHourMin.Minutes);
        }
    }

    /// <summary>
    /// Applies a team change only on a successful response, copying TeamBuf into usingTeamIdx and
    /// redrawing the squad; on error nothing changes.
    /// </summary>
    private void SetCurrentTeamUpdate()
    {
        if (this.bSetCurrentTeam == true)
        {
            this.bSetCurrentTeam = false;

            if(NetworkCS.CheckNetworkError() == true)
            {
                this._uiController.GetEnterLobby.usingTeamIdx = TeamBuf;
                this.SetSquadIcon();
            }
        }
    }

    private void SelectFriendBtn()
    {
        this.SetState(AdventureState.SELECTFRIEND);
    }

    #region // Enter Adventyre

    /// <summary>
    /// Sends the scenario start request. Packet order is fixed: 0, stage index, helper account
    /// index (0 with no helper), team index, and a flag that is true only when the macro type is
    /// AutoRetry and the macro is running.
    /// </summary>
    private void EnterAdventure()
    {
        List<object> gPacket = new List<object>();

        gPacket.Add((int)0);
        gPacket.Add((int)ManagerCS.instance.SelectStageIdx);

        if (this.SelectedFriend != null)
        {
            gPacket.Add((long)this.SelectedFriend.GetComponent<FriendManage>().accidx);
        }
        else
        {
            gPacket.Add((long)0);
        }

        gPacket.Add((int)this._uiController.GetEnterLobby.usingTeamIdx);

        if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
        {
            gPacket.Add(ManagerCS.instance.MacroSystem.isRunning);
        }
        else
        {
            gPacket.Add(false);
        }

        NetworkCS.instance.Connect(PacketType.StartDungeonRequestParameter, gPacket, this.StartDungeonReceive);
    }
	
	/// <summary>
	/// Paid special-dungeon entry confirmed from the price popup. The currency named by the table
	/// row is compared with the price; a shortfall shows a popup, where gems and gold link to their
	/// store tabs and ruby offers no link, and nothing is sent.
	/// </summary>
	private void enterSpecialDungeonAdventureUseCash(AdventureType _type, RewardType rewardType, int spend)
	{
		switch (rewardType)
        {
            case RewardType.Gems:
                if (this._uiController._FinaceObject._Finance.cash < spend)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 112), this._uiController._FinaceObject.GoStoreDia);
                    return;
                }
                break;
            case RewardType.Gold:
                if (this._uiController._FinaceObject._Finance.gold < spend)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113), this._uiController._FinaceObject.GoStoreGold);
                    return;
                }
                break;
            case RewardType.Ruby:
                if (this._uiController._FinaceObject._Finance.ruby < spend)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 114), null);
                    return;
                }
                break;
        }

		// The cash flag tells the server this entry is paid rather than taken from free entries.
		sendSpecialDungeonAdventure(_type, true);
	}
	
	/// <summary>
	/// Free special-dungeon entry: when no free entries remain, checkEnoughSpecialDungeonKey has
	/// already shown the price popup and the buttons are unlocked; otherwise the buttons are locked
	/// and the request goes out.
	/// </summary>
	private void enterSpecialDungeonAdventure(AdventureType _type)
	{
		if(checkEnoughSpecialDungeonKey(_type) == false)
		{
			this.BtnLocker = false;
			
			return;
		}
		
		this.BtnLocker = true;
		sendSpecialDungeonAdventure(_type, false);
	}
	
	/// <summary>
	/// Builds and sends the start request for the given dungeon kind. Both packets start 0, didx,
	/// 0, team index; the awakening packet adds the helper account index before the cash flag,
	/// while the super awakening packet has no helper field.
	/// </summary>
	private void sendSpecialDungeonAdventure(AdventureType _type, bool _bCash)
	{
		switch (_type)
		{
			case AdventureType.AwakenSpecialDungeon:
				{
					List<object> gPacket = new List<object>();

					gPacket.Add((int)0);
					gPacket.Add((int)ManagerCS.instance.SelectAwakenSpecialDungeonData.didx);
					gPacket.Add((int)0);
					gPacket.Add((int)this._uiController.GetEnterLobby.usingTeamIdx);

					if (this.SelectedFriend != null)
					{
						gPacket.Add((long)this.SelectedFriend.GetComponent<FriendManage>().accidx);
					}
					else
					{
						gPacket.Add((long)0);
					}

					gPacket.Add((bool)_bCash);

					NetworkCS.instance.Connect(PacketType.AwakeningDungeon_StartRequestParameter, gPacket, this.AwakeningDungeon_StartDlg);
				}
				break;
			case AdventureType.SuperAwakenSpecialDungeon:
				{
					List<object> gPacket = new List<object>();

					gPacket.Add((int)0);
					gPacket.Add((int)ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.didx);
					gPacket.Add((int)0);
					gPacket.Add((int)this._uiController.GetEnterLobby.usingTeamIdx);

					gPacket.Add((bool)_bCash);

					NetworkCS.instance.Connect(PacketType.SuperAwakeningDungeon_StartRequestParameter, gPacket, this.SuperAwakeningDungeon_StartDlg);
				}
				break;
		}
	}
	
    /// <summary>
    /// Last awakening start response and its arrival flag, written by AwakeningDungeon_StartDlg and
    /// read by AwakeningDungeon_StartUpdate.
    /// </summary>
    private AwakeningDungeon_StartResultParameter AwakeningDungeon_StartResult = null;
    private bool bAwakeningDungeon_StartResult = false;
    /// <summary>
    /// Network callback: only deserializes and raises the flag, leaving all game-state changes to
    /// Update.
    /// </summary>
    private void AwakeningDungeon_StartDlg(ref string obj)
    {
        this.AwakeningDungeon_StartResult = JsonConvert.DeserializeObject<AwakeningDungeon_StartResultParameter>(obj);
        this.bAwakeningDungeon_StartResult = true;
    }
    /// <summary>
    /// Applies an awakening start response. On success the daily limits are updated and the
    /// discount state is checked; if it is in sync, the response fields are copied into a
    /// StartDungeonResultParameter so the shared Recv_ methods can read them, then the in-game
    /// setting, helper cooldown and scene load follow.
    /// </summary>
    private void AwakeningDungeon_StartUpdate()
    {
        if (this.bAwakeningDungeon_StartResult == true)
        {
            this.bAwakeningDungeon_StartResult = false;

            if (NetworkCS.CheckNetworkError() == true)
            {
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.AwakeningDungeon_StartRequestParameter, this.AwakeningDungeon_StartResult.limit);

                // A false result means the server's discount info differs from the client's. The
                // level does not load, and BtnLocker is cleared in that branch.
                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.DUNGEON, PacketType.AwakeningDungeon_StartRequestParameter, this.AwakeningDungeon_StartResult.bSync, this.AwakeningDungeon_StartResult.dfInfo) == true)
                {
                    ManagerCS.instance.dticket = this.AwakeningDungeon_StartResult.dticket; 
                    ManagerCS.instance.clrcode = this.AwakeningDungeon_StartResult.clrcode;

                    // Only the fields read by the Recv_ methods are copied; the reward info is
                    // passed to its own method first.
                    StartDungeonResultParameter tSubObj = new StartDungeonResultParameter();
                    tSubObj.stagelist = this.AwakeningDungeon_StartResult.stagelist;
                    tSubObj.finance = this.AwakeningDungeon_StartResult.finance;
                    tSubObj.monabillist = this.AwakeningDungeon_StartResult.monabillist;
                    tSubObj.usingHeroList = this.AwakeningDungeon_StartResult.usingHeroList;
                    tSubObj.usingPetList = this.AwakeningDungeon_StartResult.usingPetList;
                    tSubObj.friendHero = this.AwakeningDungeon_StartResult.friendHero;
                    tSubObj.friendHero_cosidx = this.AwakeningDungeon_StartResult.friendHero_cosidx;

                    ManagerCS.instance.Recv_AwakenSpecialDungeonRewardDataInfo(this.AwakeningDungeon_StartResult.clrreward);

                    ManagerCS.instance.Recv_DungeonInfo(tSubObj);
                    ManagerCS.instance.Recv_PlayerDataInfo(tSubObj);
                    ManagerCS.instance.Recv_RewardDataInfo(tSubObj);
                    ManagerCS.instance.Recv_PetDataInfo(tSubObj);

                    // Must run before the scene loads, while TeamSquad still shows the chosen
                    // heroes.
                    this.setSpecialDungeonHeroCompanionList();

                    ManagerCS.instance.InitInGameSetting(GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE);

                    if (this.SelectedFriend != null)
                    {
                        long accidx = this.SelectedFriend.GetComponent<FriendManage>().accidx;

                        ManagerCS.instance.FriendHelperUrl = string.Empty;

                        // The chosen helper's list entry is found by account index and its
                        // cooldown set to CoolTime_UsingHelper, so the helper shows as unavailable
                        // when this list is next shown.
                        GetHelperListResultParameter.HelperNode tTrash = NetworkStorageCS.GetGetHelperList().gamehelperlist.Find(delegate(GetHelperListResultParameter.HelperNode row)
                        {
                            return row.accidx == accidx;
                        });
                        NetworkStorageCS.ResetCurrentFriendTimer();
                        tTrash.useCoolTime = GameConstraints.CoolTime_UsingHelper;
                        ManagerCS.instance.FriendHelperidx = this.AwakeningDungeon_StartResult.friendHero.idx;
                        ManagerCS.instance.FriendHelperCosidx = this.AwakeningDungeon_StartResult.friendHero_cosidx;
                    }

                    ManagerCS.instance.bUsedHeroExpPotion = false;
                    ManagerCS.instance.bUsedPlayerExpPotion = false;

                    // Loads the scene at index 0 of SceneInfo_List; the entry key and clear code
                    // stored above are set on ManagerCS before it.
                    StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName));
                }
                else
                {
                    Debug.LogError("할인 동기화~");
                    this.BtnLocker = false;
                }
            }
            else
            {
                this.BtnLocker = false;
            }
        }
    }

    private SuperAwakeningDungeon_StartResultParameter SuperAwakeningDungeon_StartResult = null;
    private bool bSuperAwakeningDungeon_StartResult = false;
    /// <summary>
    /// Network callback for the super awakening start; same flag pattern as the awakening callback.
    /// </summary>
    private void SuperAwakeningDungeon_StartDlg(ref string obj)
    {
        this.SuperAwakeningDungeon_StartResult = JsonConvert.DeserializeObject<SuperAwakeningDungeon_StartResultParameter>(obj);
        this.bSuperAwakeningDungeon_StartResult = true;
    }
    /// <summary>
    /// Same steps as AwakeningDungeon_StartUpdate, minus the helper fields, since this mode sends
    /// no helper.
    /// </summary>
    private void SuperAwakeningDungeon_StartUpdate()
    {
        if (this.bSuperAwakeningDungeon_StartResult == true)
        {
            this.bSuperAwakeningDungeon_StartResult = false;

            if (NetworkCS.CheckNetworkError() == true)
            {
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.SuperAwakeningDungeon_StartRequestParameter, this.SuperAwakeningDungeon_StartResult.limit);

                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.DUNGEON, PacketType.SuperAwakeningDungeon_StartRequestParameter, this.SuperAwakeningDungeon_StartResult.bSync, this.SuperAwakeningDungeon_StartResult.dfInfo) == true)
                {
                    ManagerCS.instance.dticket = this.SuperAwakeningDungeon_StartResult.dticket;
                    ManagerCS.instance.clrcode = this.SuperAwakeningDungeon_StartResult.clrcode;

                    StartDungeonResultParameter tSubObj = new StartDungeonResultParameter();
                    tSubObj.stagelist = this.SuperAwakeningDungeon_StartResult.stagelist;
                    tSubObj.finance = this.SuperAwakeningDungeon_StartResult.finance;
                    tSubObj.monabillist = this.SuperAwakeningDungeon_StartResult.monabillist;
                    tSubObj.usingHeroList = this.SuperAwakeningDungeon_StartResult.usingHeroList;
                    tSubObj.usingPetList = this.SuperAwakeningDungeon_StartResult.usingPetList;

                    ManagerCS.instance.Recv_SuperAwakenSpecialDungeonRewardDataInfo(this.SuperAwakeningDungeon_StartResult.clrreward);

                    ManagerCS.instance.Recv_DungeonInfo(tSubObj);
                    ManagerCS.instance.Recv_PlayerDataInfo(tSubObj);
                    ManagerCS.instance.Recv_RewardDataInfo(tSubObj);
                    ManagerCS.instance.Recv_PetDataInfo(tSubObj);

                    this.setSpecialDungeonHeroCompanionList();

                    ManagerCS.instance.InitInGameSetting(GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE);

                    ManagerCS.instance.bUsedHeroExpPotion = false;
                    ManagerCS.instance.bUsedPlayerExpPotion = false;

                    StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName));
                }
                else
                {
                    Debug.LogError("할인 동기화~");
                    this.BtnLocker = false;
                }
            }
            else
            {
                this.BtnLocker = false;
            }
        }
    }

    /// <summary>
    /// Rebuilds ManagerCS's companion list from the squad icons in slot order; icons with no
    /// companion or with idx 0 are skipped, so the list holds only filled slots.
    /// </summary>
    private void setSpecialDungeonHeroCompanionList()
    {
        ManagerCS.instance.SpecialDungeonHeroCompanionList.Clear();

        for (int i = 0; i < this.TeamSquad.Length; ++i)
        {
            HeroCompanion cur_HC = this.TeamSquad[i].GetComponent<NewIconManage>().heroCompanionData;

            if (cur_HC == null) continue;

            if (cur_HC.idx > 0)
            {
                ManagerCS.instance.SpecialDungeonHeroCompanionList.Add(cur_HC);
            }
        }
    }

    /// EnterAdventure
    #region // Adventure Start

    public void AdventureStart()
    {
        // Ignores presses while an entry or sweep request is pending.
        if (this.BtnLocker == true) return;

        switch (this._uiController.AdventureUIType)
        {
            case AdventureType.Scenario:
                this.enterScenario();
                break;
			case AdventureType.AwakenSpecialDungeon:
			case AdventureType.SuperAwakenSpecialDungeon:
				this.enterSpecialDungeonAdventure(this._uiController.AdventureUIType);
				break;
        }
    }
    /// <summary>
    /// Before a scenario entry outside any tutorial, the first full inventory in the order heroes,
    /// items, runes, pets, jewels shows a three-button popup: go to the team or equipment screen,
    /// or enter anyway through AdventureRealStart.
    /// </summary>
    private void enterScenario()
    {
        bool bCheckTutorial = TutorialManager.instance.CurrentTutorial == TutorialID.None;
        if (bCheckTutorial == true)
        {
            if (this._uiController.GetHeroList.heroes.Count >= this._uiController.GetHeroList.heroMaxCapacity)
            {
                PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 37), SSLocalization.Get("battleReady", 118), SSLocalization.Get("battleReady", 60), this.TeamManagementBtn,this.AdventureRealStart);
				
				return;
            }
            else if (this._uiController.GetEnterLobby.items.Count >= this._uiController.GetEnterLobby.itemMaxCapacity - 2)
            {
                PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 38), SSLocalization.Get("battleReady", 117), SSLocalization.Get("battleReady", 60), this.EquipBtn,this.AdventureRealStart);
				
				return;
            }
            else if (ManagerCS.instance.GetRuneInventoryCount() >= this._uiController.GetEnterLobby.runeMaxCapacity)
            {
                PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 82), SSLocalization.Get("battleReady", 117), SSLocalization.Get("battleReady", 60), this.EquipBtn,this.AdventureRealStart);
				
				return;
            }
            else if (this._uiController.GetEnterLobby.petList.Count >= this._uiController.GetEnterLobby.petMaxCapacity)
            {
                PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 126), SSLocalization.Get("battleReady", 118), SSLocalization.Get("battleReady", 60), this.TeamManagementBtn, this.AdventureRealStart);
				
				return;
            }
			else if(this._uiController.GetEnterLobby.jewellist.Count >= this._uiController.GetEnterLobby.jewelMaxCapacity)
			{
				PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 133), SSLocalization.Get("battleReady", 117), SSLocalization.Get("battleReady", 60), this.EquipBtn,this.AdventureRealStart);
				
				return;
			}
        }

        this.AdventureRealStart();
    }
    /// <summary>
    /// Locks the buttons first. During a tutorial the key check is skipped and the stage starts at
    /// once; otherwise a key shortfall unlocks the buttons again and the purchase popup takes over.
    /// </summary>
    public void AdventureRealStart()
    {
        this.BtnLocker = true;

        // 튜토리얼모드에선 강제적으로 스테이지 시작
        bool bCheckTutorial = TutorialManager.instance.CurrentTutorial != TutorialID.None;
        if (bCheckTutorial == true)
        {
            this.EnterAdventure();
            return;
        }

        // 열쇠 확인
        if (checkEnoughKey(1) == false)
        {
            this.BtnLocker = false;
            return;
        }

        this.EnterAdventure();
    }

    /// <summary>
    /// Returns true when the key timer's current count covers UseKey x _cnt. Example: UseKey 6 and
    /// _cnt 5 needs 30. When short it builds a key purchase popup and returns false; a successful
    /// purchase does not restart the entry, so the player presses again.
    /// </summary>
    private bool checkEnoughKey(int _cnt = 1)
    {
        // 열쇠가 부족함으로
        if (this._uiController._FinaceObject.RefTimer.CurrentPlay < this.UseKey * _cnt)
        {
            // The price row is matched by how many key purchases have been made today; a count not
            // in the table uses the last row.
            DirectBuyTable.BuyKeyInfo tKeyInfo = TableManagerCS.instance.DirectBuyTable.buykey.Find(delegate (DirectBuyTable.BuyKeyInfo row)
            {
                // Matches the row whose initcnt equals today's purchase count.
                return row.initcnt == this._uiController.GetEnterLobby.nextbuykeyinfo.buycnt;
            });
            if (tKeyInfo == null)
                tKeyInfo = TableManagerCS.instance.DirectBuyTable.buykey[TableManagerCS.instance.DirectBuyTable.buykey.Count - 1];

            int keycount = tKeyInfo.keys;
            int price = tKeyInfo.defalutdia;
            int spandprice = tKeyInfo.spenddia;
            
			string tStr = string.Empty;

			// Once the purchase count reaches the number of table rows, string 86 shows only the
			// spend price; before that, string 84 shows key count, list price and spend price.
			if (this._uiController.GetEnterLobby.nextbuykeyinfo.buycnt >= TableManagerCS.instance.DirectBuyTable.buykey.Count)
			{
				tStr = SSLocalization.Format("battleReady", 86, keycount, spandprice);

				ProtocolDailyActiveLimitContext cALInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter);
				if (cALInfo != null)
				{
					// When a daily limit record exists for key purchases, its current and maximum
					// counts are appended on a new line.
					tStr = tStr + "\n" + SSLocalization.Format("mainlobby", 638, cALInfo.cur, cALInfo.max);
				}

				PopupManager.instance.MakePopup(PopupType.OKCLR, tStr, this.BuyKeyDlg);
			}
			else
			{
				tStr = SSLocalization.Format("battleReady", 84, keycount, price, spandprice);

				ProtocolDailyActiveLimitContext cALInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter);
				if (cALInfo != null)
				{
					tStr = tStr + "\n" + SSLocalization.Format("mainlobby", 638, cALInfo.cur, cALInfo.max);
				}

				PopupManager.instance.MakePopup(PopupType.OKCLR, tStr, this.BuyKeyDlg);
			}

            return false;
        }

        return true;
    }

	/// <summary>
	/// Returns true only when free entries remain; Scenario always returns false. With none left it
	/// prices the next paid entry from the dungeon's cashenter table, shows a discount-aware popup,
	/// and returns false.
	/// </summary>
	private bool checkEnoughSpecialDungeonKey(AdventureType _type)
	{
		if (_type == AdventureType.Scenario)
			return false;
			
		if(this.nSpeicalDungeonCurEnterKey <= 0)
		{
			int ticketBuyCount = 0;
			
			//입장권 가격
			RewardType SpendType = RewardType.None;
			int KeyCount = 0;
			int defaultDiaSpend = 0;
			int spendDiaSpend = 0;
			int reset = 0;
			
			PacketType _directsale_packettype = PacketType.FinAck;
			ProtocolDailyActiveLimitContext active_limit = null;
			
			switch (_type)
			{
				case AdventureType.AwakenSpecialDungeon:
					{
						// Paid entry number = entercnt - maxentercnt + 1, capped at the row count.
						// Example: max 3 and 3 used gives paid entry 1; 10 used with 5 rows gives
						// 8, capped to 5.
						ticketBuyCount = this._uiController.EnterSpecialDungeonModeResult.ADinfo.entercnt - this._uiController.EnterSpecialDungeonModeResult.ADinfo.maxentercnt + 1;

						if(ticketBuyCount >= TableManagerCS.instance.AwakeningDungeonTable.cashenter.Count)
						{
							ticketBuyCount = TableManagerCS.instance.AwakeningDungeonTable.cashenter.Count;
						}

						AwakeningDungeonTable.CashEnterInfo tmp = TableManagerCS.instance.AwakeningDungeonTable.cashenter.Find(delegate(AwakeningDungeonTable.CashEnterInfo row)
						{
							return row.entercnt == ticketBuyCount;
						});

						SpendType = tmp.Rewardtype;
						KeyCount = tmp.entercnt;
						defaultDiaSpend = tmp.defaultdia;
						spendDiaSpend = tmp.spenddia;

						// reset is the entercnt of the next row, or the row count when no next row
						// exists. Example: rows 1-5 and KeyCount 2 gives reset 3; KeyCount 5 gives
						// reset 5.
						AwakeningDungeonTable.CashEnterInfo tmp2 = TableManagerCS.instance.AwakeningDungeonTable.cashenter.Find(delegate(AwakeningDungeonTable.CashEnterInfo row)
						{
							return row.entercnt == KeyCount + 1;
						});

						if(tmp2 == null)
						{
							reset = TableManagerCS.instance.AwakeningDungeonTable.cashenter.Count;
						}
						else
						{
							reset = tmp2.entercnt;
						}

						_directsale_packettype = PacketType.AwakeningDungeon_StartRequestParameter;
						// Daily limit record for this start request, appended to the popup text
						// below.
						active_limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.AwakeningDungeon_StartRequestParameter);
					}
					break;
				case AdventureType.SuperAwakenSpecialDungeon:
					{
						ticketBuyCount = this._uiController.EnterSpecialDungeonModeResult.SADinfo.entercnt - this._uiController.EnterSpecialDungeonModeResult.SADinfo.maxentercnt + 1;

						if(ticketBuyCount >= TableManagerCS.instance.SuperAwakeningDungeonTable.cashenter.Count)
						{
							ticketBuyCount = TableManagerCS.instance.SuperAwakeningDungeonTable.cashenter.Count;
						}

						SuperAwakeningDungeonTable.CashEnterInfo tmp = TableManagerCS.instance.SuperAwakeningDungeonTable.cashenter.Find(delegate(SuperAwakeningDungeonTable.CashEnterInfo row)
						{
							return row.entercnt == ticketBuyCount;
						});

						SpendType = tmp.Rewardtype;
						KeyCount = tmp.entercnt;
						defaultDiaSpend = tmp.defaultdia;
						spendDiaSpend = tmp.spenddia;

						SuperAwakeningDungeonTable.CashEnterInfo tmp2 = TableManagerCS.instance.SuperAwakeningDungeonTable.cashenter.Find(delegate(SuperAwakeningDungeonTable.CashEnterInfo row)
						{
							return row.entercnt == KeyCount + 1;
						});

						if(tmp2 == null)
						{
							reset = TableManagerCS.instance.SuperAwakeningDungeonTable.cashenter.Count;
						}
						else
						{
							reset = tmp2.entercnt;
						}

						_directsale_packettype = PacketType.SuperAwakeningDungeon_StartRequestParameter;
						active_limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.SuperAwakeningDungeon_StartRequestParameter);
					}
					break;
			}
			
			string tStr = string.Empty;

			// The discount settings for this category and packet are set first, and the discounted
			// price is then computed from spenddia.
			ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.DUNGEON, _directsale_packettype);
			int oridiaspend = spendDiaSpend;
			int _price = ManagerCS.instance.GetDiscountPrice(oridiaspend);
			switch(SpendType)
			{
				case RewardType.Gems:
					{
						// reset > KeyCount means a later price row exists, and the message then
						// shows both defaultdia and the discounted price; on the last row only the
						// discounted price is shown. The same rule holds for gold and ruby with
						// their own strings.
						if (reset > KeyCount)
						{
							tStr = SSLocalization.Format("battleReady", 106, defaultDiaSpend, _price );
						}
						else
						{
							tStr = SSLocalization.Format("battleReady", 107, _price );
						}
					}
					break;
				case RewardType.Gold:
					{
						if (reset > KeyCount)
						{
							tStr = SSLocalization.Format("battleReady", 108, defaultDiaSpend, _price );
						}
						else
						{
							tStr = SSLocalization.Format("battleReady", 109, _price );
						}
					}
					break;
				case RewardType.Ruby:
					{
						if (reset > KeyCount)
						{
							tStr = SSLocalization.Format("battleReady", 110, defaultDiaSpend, _price );
						}
						else
						{
							tStr = SSLocalization.Format("battleReady", 111, _price );
						}
					}
					break;
			}

			// Both special modes set a packet type above, so the popup appears for either of them.
			if (_directsale_packettype != PacketType.FinAck)
			{
				if (active_limit != null)
				{
					tStr = tStr + "\n" + SSLocalization.Format("mainlobby", 638, active_limit.cur, active_limit.max);
				}

				PopupManager.instance.MakeBagicDiscountPopup(PopupType.OKCLR,
															 tStr,
															 delegate()
				{
					// The closure keeps the mode, currency and discounted price, so confirming
					// runs the currency check and paid entry with the amount shown.
					this.enterSpecialDungeonAdventureUseCash(_type, SpendType, _price);
				}, null, DiscountCategory.DUNGEON, _directsale_packettype );
			}
			
			// False whether or not a popup was made; a paid entry happens only through the confirm
			// callback.
			return false;
		}
		
		return true;
	}

    /// <summary>
    /// Key purchase confirmed from checkEnoughKey's popup: sends an empty packet and lets
    /// NetworkRev wait for RevDelegate to store the reply.
    /// </summary>
    private void BuyKeyDlg()
    {
        gPacket.Clear();
        NetworkCS.instance.Connect(PacketType.DirectBuyKeyRequestParameter, gPacket, this.RevDelegate);
        StartCoroutine(this.NetworkRev(PacketType.DirectBuyKeyRequestParameter)); // 코루틴 실행
    }
    /// <summary>
    /// Sweep ticket purchase confirmed from CheckEnoughSweepTicket's popup; same empty-packet
    /// pattern as BuyKeyDlg.
    /// </summary>
    private void DirectBuyTicketDlg()
    {
        gPacket.Clear();
        NetworkCS.instance.Connect(PacketType.DirectBuySweepTicketRequestParameter, gPacket, this.RevDelegate);
        StartCoroutine(this.NetworkRev(PacketType.DirectBuySweepTicketRequestParameter)); // 코루틴 실행
    }
    /// <summary>
    /// Macro ticket purchase: the packet holds only the table group of the macro ticket item. If
    /// the direct buy table has no such row, nothing is sent.
    /// </summary>
    private void DirectBuyMacroTicketDlg()
    {
        DirectBuyTable.BuyItemList ticket = TableManagerCS.instance.DirectBuyTable.anyitem.Find(delegate (DirectBuyTable.BuyItemList row)
        {
            return row.itemidx == GameConstraints.ScenarioMacroTicketItemIdx;
        });

        if (ticket == null)
        {
            return;
        }

        gPacket.Clear();
        gPacket.Add(ticket.group);
        NetworkCS.instance.Connect(PacketType.DirectBuyItemRequestParameter, gPacket, this.RevDelegate);
        StartCoroutine(this.NetworkRev(PacketType.DirectBuyItemRequestParameter)); // 코루틴 실행
    }
    #endregion
    /// <summary>
    /// While the PickRandomHeroByGem tutorial is unfinished and there is a free hero slot, the
    /// tutorial starts instead of the shop; otherwise the shop opens on its Hero tab.
    /// </summary>
    public void GoShopDlg()
    {
        // 튜토리얼 미완료 and 캐릭터 슬롯을 추가해야 한다.
        bool chk1 = TutorialManager.instance.CheckTutorial(TutorialID.PickRandomHeroByGem) == false;
        if (chk1 == true)
        {
            bool chk2 = this._uiController.GetHeroList.heroes.Count < this._uiController.GetHeroList.heroMaxCapacity;
            if (chk2 == true)
            {
                TutorialManager.instance.StartTutorial(TutorialID.PickRandomHeroByGem);
                return;
            }
        }

        this._uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Hero;
        this._uiController.ChangeUI2(UIState.Shop, false);
    }
    /// <summary>
    /// Same tutorial gate as GoShopDlg, but the shop opens on its Func tab.
    /// </summary>
    public void GoShopKeyDlg()
    {
        // 튜토리얼 미완료 and 캐릭터 슬롯을 추가해야 한다.
        bool chk1 = TutorialManager.instance.CheckTutorial(TutorialID.PickRandomHeroByGem) == false;
        if (chk1 == true)
        {
            bool chk2 = this._uiController.GetHeroList.heroes.Count < this._uiController.GetHeroList.heroMaxCapacity;
            if (chk2 == true)
            {
                TutorialManager.instance.StartTutorial(TutorialID.PickRandomHeroByGem);
                return;
            }
        }

        this._uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Func;
        this._uiController.ChangeUI2(UIState.Shop, false);
    }
    private void StartDungeonReceive(ref string obj) // 통신에 대한 값이 돌아옴
    {
        this.DungeonData = JsonConvert.DeserializeObject<StartDungeonResultParameter>(obj);
        this.DungeonConnectRev = true;
    }
    /// <summary>
    /// Applies a scenario start response. On success it stores the entry key, clear code and clear
    /// level, feeds the Recv_ methods, marks the helper's cooldown, sets potion and goblin flags,
    /// and then either plays the entry story or loads the stage. On error it stops a running macro
    /// and unlocks the buttons.
    /// </summary>
    private void UpdateStartDungeon()
    {
        if (this.DungeonConnectRev == true)
        {
            this.DungeonConnectRev = false;

            if (NetworkCS.CheckNetworkError() == true)
            {
                ManagerCS.instance.dticket = this.DungeonData.dticket;
                ManagerCS.instance.clrcode = this.DungeonData.clrcode;
                ManagerCS.instance.currentclearlevel = this.DungeonData.clrMaxLv;

                ManagerCS.instance.Recv_DungeonInfo(this.DungeonData);
                ManagerCS.instance.Recv_PlayerDataInfo(this.DungeonData);
                ManagerCS.instance.Recv_RewardDataInfo(this.DungeonData);
                ManagerCS.instance.Recv_PetDataInfo(this.DungeonData);

                ManagerCS.instance.InitInGameSetting(GAME_TYPE.ADVENTURE_GAME_TYPE);

                if (this.SelectedFriend != null) // 친구 목록에서 선택한 친구가 있을 때는 강제로 활성화 중지 시키고 다시 활성화 시킴
                {
                    long accidx = this.SelectedFriend.GetComponent<FriendManage>().accidx;

                    ManagerCS.instance.FriendHelperUrl = string.Empty;

                    GetHelperListResultParameter.HelperNode tTrash = NetworkStorageCS.GetGetHelperList().gamehelperlist.Find(delegate(GetHelperListResultParameter.HelperNode row)
                    {
                        return row.accidx == accidx;
                    });
                    NetworkStorageCS.ResetCurrentFriendTimer();
                    tTrash.useCoolTime = GameConstraints.CoolTime_UsingHelper;
                    ManagerCS.instance.FriendHelperidx = this.DungeonData.friendHero.idx;
                    ManagerCS.instance.FriendHelperCosidx = this.DungeonData.friendHero_cosidx;
                }
                // Both flags are reset before the buff list is read, so an empty list leaves them
                // false.
                ManagerCS.instance.bUsedHeroExpPotion = false;
                ManagerCS.instance.bUsedPlayerExpPotion = false;
                // A buff entry with value 1 sets bUsedHeroExpPotion and one with value 2 sets
                // bUsedPlayerExpPotion.
                if (this.DungeonData.playerbufflist.Count > 0)
                {
                    ManagerCS.instance.bUsedHeroExpPotion = this.DungeonData.playerbufflist.Find(delegate (Numeric32 row)
                    {
                        return row.value == 1;
                    }) == null ? false : true;

                    ManagerCS.instance.bUsedPlayerExpPotion = this.DungeonData.playerbufflist.Find(delegate (Numeric32 row)
                    {
                        return row.value == 2;
                    }) == null ? false : true;
                }

                // Any stored preference other than "False", the default when none is saved, turns
                // the auto goblin mode on.
                ManagerCS.instance.IsAutoGoblinMode = !PlayerPrefs.GetString("InGameGoblinTarget", "False").Equals("False");

                // 스토리 보드 체크
                int _stageNum = ManagerCS.instance.SelectStageIdx;
                string _eventId = "enter";
                ScenarioEventDesc tSceneDesc = TableManagerCS.instance.ScenarioTable.FindEventDesc(_stageNum, _eventId);
                // The story plays only when the scenario table has an "enter" event for this stage
                // and no play record of the stage exists; SettingStartDungeon is passed as its
                // callback, so the scene loads after the story.
                if (tSceneDesc != null
                    && NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Find(delegate (AdventureLevelRecord row)
                    {
                        return row.uidx == _stageNum;
                    }) == null
                    )
                {
                    // 스토리 보드 실행
                    StoryBoard.instance.StartStory(_stageNum, _eventId, this.SettingStartDungeon, false);
                }
                else
                {
                    // 로딩 씬으로 넘어감.
                    this.SettingStartDungeon();
                }
                
                // 소모한 아이템에 대한 정보 갱신
                if (ManagerCS.instance.MacroSystem.isRunning == true)
                {
                    // While a macro runs, every cabinet entry with the macro ticket index loses
                    // one from its local count, keeping the shown ticket count in step with the
                    // entry just made.
                    for (int i = 0; i < this._uiController.GetEnterLobby.ConsumeItemCabinetList.Count; ++i)
                    {
                        if (this._uiController.GetEnterLobby.ConsumeItemCabinetList[i].idx == GameConstraints.ScenarioMacroTicketItemIdx)
                        {
                            this._uiController.GetEnterLobby.ConsumeItemCabinetList[i].cnt--;
                        }
                    }
                }
            }
            else
            {
                // 매크로 실행중이였으면 종료 과정을 거친다.
                if(ManagerCS.instance.MacroSystem.isRunning == true)
                {
                    ManagerCS.instance.MacroSystem.isRunning = false;
                }

                this.BtnLocker = false;
            }
        }
    }
    /// <summary>
    /// Callback for StoryBoard and direct path alike; loads the scene at index 0 of SceneInfo_List.
    /// </summary>
    private void SettingStartDungeon()
    {
        StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName));
    }

    #endregion

    /// <summary>
    /// Only the SELECTFRIEND state closes the screen; in any other state the call does nothing.
    /// </summary>
    public void CloseUI()
    {
        switch (this.State)
        {
            case AdventureState.SELECTFRIEND:
                this._uiController.PopUI();
                break;
        }
    }

    /// <summary>
    /// Redraws the current team: hero icons with their hero-of-the-month markers, team buff, leader
    /// skill icons, the team toggles, leader buff labels, total attack, defence and HP, and the pet
    /// slot. The team is looked up by usingTeamIdx and the leader is the hero in slot 1.
    /// </summary>
    void SetSquadIcon() // 팀 저장 후 정보 바꿀 때 부름.
    {
        List<TeamSquadParameter.TeamNode> nodelist = null;
        nodelist = this._uiController.GetHeroList.teams.Find(delegate (TeamSquadParameter row)
        {
            return row.teamidx == this._uiController.GetEnterLobby.usingTeamIdx;
        }).herolist;

        HeroCompanion leader = this.SearchHSIdx(nodelist.Find(delegate (TeamSquadParameter.TeamNode row) { return row.slotidx == 1; }).hsidx);

        //// Support Cnt
        int supportCnt = TableManagerCS.instance.PlayerStatusTable.levellist.Find(delegate (PlayerLevelDesc row)
        {
            return row.uLv == this._uiController.GetEnterLobby.curPlayerLevelInfo.curLv;
        }).sprtCnt;
        bool valueIsPremiumLine = false;
        if (this._uiController.AdventureUIType == AdventureType.SuperAwakenSpecialDungeon)
        {
            valueIsPremiumLine = true;
        }

        //// Setting
        if (this._uiController.GetHeroList.teams.Count <= this._uiController.GetEnterLobby.usingTeamIdx)
        {
            for (int i = 0; i < this.TeamSquad.Length; i++)
            {
                this.TeamSquad[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < this.TeamSquad.Length; i++)
            {
                this.TeamSquad[i].gameObject.SetActive(true);
            }

            // Node i is drawn on icon i only when its slotidx equals i + 1. A node whose hsidx is
            // 0 hides its icon and the loop moves on.
            for (int i = 0; i < nodelist.Count; i++)
            {
                if (nodelist[i].hsidx != 0)
                {
                    if (nodelist[i].slotidx == 1 + i)
                    {
                        this.TeamSquad[i].GetComponent<NewIconManage>().SetHero(this.SearchHSIdx(nodelist[i].hsidx), 0f, false, true);

                        // The month marker is hidden and positions are reset first, so a hero that
                        // left the month list loses the marker and lift.
                        this.TeamSquad[i].transform.FindChild("back/HeroMonthLine").gameObject.SetActive(false);
                        this.TeamSquad[i].transform.FindChild("back/name").localPosition = this.vecIconName;
                        this.TeamSquad[i].transform.FindChild("back/star").localPosition = this.vecIconStar;
                        if (this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
                        {
                            for (int _i = 0; _i < this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; _i++)
                            {
                                if (this.SearchHSIdx(nodelist[i].hsidx).idx == this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[_i].value)
                                {
                                    // A hero-of-the-month has its name and stars raised by 2 units
                                    // to make room for the marker line.
                                    this.TeamSquad[i].transform.FindChild("back/name").localPosition += new Vector3(0, 2, 0);
                                    this.TeamSquad[i].transform.FindChild("back/star").localPosition += new Vector3(0, 2, 0);
                                    this.TeamSquad[i].transform.FindChild("back/HeroMonthLine").gameObject.SetActive(true);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (i > supportCnt || (nodelist[i].hsidx == 0))
                    {
                        this.TeamSquad[i].gameObject.SetActive(false);
                        continue;
                    }
                }
            }

            // SetCurrTeamHeroBase must run before CheckTeamBuff, because SearchForHeroTeam reads
            // the list it builds.
            this.SetCurrTeamHeroBase();

            this.CheckTeamBuff();

            CombatUnitAbilities skillAbility = new CombatUnitAbilities();
            CombatUnitAbilities skillAbility_Support = new CombatUnitAbilities();

            // superVision is true when the leader is in the hero-of-the-month list; only then are
            // the month modifiers and stats used in hMod and hStat.
            bool superVision = false;
            if (this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
            {
                for (int _i = 0; _i < this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; _i++)
                {
                    if (leader.idx == this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[_i].value)
                    {
                        superVision = true;
                        break;
                    }
                }
            }
            CombatUnitAbilityMods hMod = new CombatUnitAbilityMods();
            CombatUnitAbilities hStat = new CombatUnitAbilities();
            if (superVision)
            {
                if (this._uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
                {
                    hMod = this._uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
                }
                if (this._uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
                {
                    hStat = this._uiController.GetEnterLobby.monthOfHeroInfo.cua;
                }
            }

            CombatUnitAbilities grabStat = new CombatUnitAbilities();
            CombatUnitAbilityMods grabMod = new CombatUnitAbilityMods();
            HeroCombatRoleType myType = TableManagerCS.instance.HeroTable.FindHeroBase(leader.idx).HEROTYPE;
            GuildBuffProcessor tGuildBuffProcessor = null;
            // Sums the stats and modifiers of every active guild buff whose processor matches the
            // leader's combat role.
            for (int _i = 0; _i < this._uiController.GetEnterLobby.activatedguildbuffList.Count; ++_i)
            {
                tGuildBuffProcessor = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(this._uiController.GetEnterLobby.activatedguildbuffList[_i].buffidx, this._uiController.GetEnterLobby.activatedguildbuffList[_i].bufflv).processor;
                if (tGuildBuffProcessor != null && tGuildBuffProcessor.IsMatch(myType))
                {
                    if (tGuildBuffProcessor.cua != null) grabStat.Add(tGuildBuffProcessor.cua);
                    if (tGuildBuffProcessor.mod != null) grabMod.Add(tGuildBuffProcessor.mod);
                }
            }
            CombatUnitAbilityMods myEetEquip = new CombatUnitAbilityMods();
            CombatUnitAbilities mySetEquip = new CombatUnitAbilities();
            TeamBuffInfo tbi = new TeamBuffInfo();
            TableManagerCS.instance.TeamBuffTable.CopyFrom(tbi, cCurHeroBuffInfo);
            //팀버프 테이블 연결
            CombatUnitAbilities myJewelEquip = new CombatUnitAbilities();
            SupportPassiveBuff sup = new SupportPassiveBuff();
            CombatUnitAbilities costumeStat = new CombatUnitAbilities();
            // GetAbilityEx fills skillAbility and skillAbility_Support for the leader from all the
            // modifier sets built above; their attack, defence and HP are the base of the totals
            // shown below.
            TableManagerCS.instance.HeroTable.GetAbilityEx(leader, skillAbility, skillAbility_Support, tbi, hMod, hStat, grabStat, grabMod,
                                                            mySetEquip, myEetEquip, costumeStat,
                                                            TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,
                                                            this._uiController.GetEnterLobby.runes, myJewelEquip, sup, this._uiController.GetEnterLobby.costumeList);
            // Each leader skill icon is loaded only when the hero's table entry has that skill:
            // slot "1" from skillprimary, slot "2" from skillsecondary, slot "3" from
            // skillprimary2, with slot 3 released when it has none.
            if (TableManagerCS.instance.HeroTable.FindHeroBase(leader.idx).skillprimary != 0)
            {
                string nIconIndex = "0";
                {
                    SkillDesc skillDesc = null;
                    SkillOptionDesc subDesc = null;
                    TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(leader.idx).skillprimary, ref skillDesc, ref subDesc);
                    nIconIndex = subDesc.g_index;
                }
                this.Skill.transform.FindChild("1").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, nIconIndex);
            }
            if (TableManagerCS.instance.HeroTable.FindHeroBase(leader.idx).skillsecondary != 0)
            {
                string nIconIndex = "0";
                {
                    SkillDesc skillDesc = null;
                    SkillOptionDesc subDesc = null;
                    TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(leader.idx).skillsecondary, ref skillDesc, ref subDesc);
                    nIconIndex = subDesc.g_index;
                }
                this.Skill.transform.FindChild("2").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, nIconIndex);
            }

            if (TableManagerCS.instance.HeroTable.FindHeroBase(leader.idx).skillprimary2 != 0)
            {
                string nIconIndex2 = "0";
                {
                    SkillDesc skillDesc = null;
                    SkillOptionDesc subDesc = null;
                    TableManagerCS.instance.SkillPrimaryHeroTable2.Find(TableManagerCS.instance.HeroTable.FindHeroBase(leader.idx).skillprimary2, ref skillDesc, ref subDesc);
                    nIconIndex2 = subDesc.g_index;
                }
                this.Skill.transform.FindChild("3").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, nIconIndex2);
            }
            else
            {
                this.Skill.transform.FindChild("3").GetComponent<IconLoad>().ReleaseTexture();
            }

            // The lock image shows when the leader's grade is 7 or lower.
            this.SkillLockImg.SetActive(TableManagerCS.instance.HeroTable.GetGrade(leader.idx) <= 7);

            //팀번호 선택
            int nCurTeamIdx = this._uiController.GetEnterLobby.usingTeamIdx;

            // Example: usingTeamIdx 2 turns on toggle index 1; every other toggle is turned off
            // with its UIToggledObjects disabled, which ChangeTeam enables again when that toggle
            // is picked.
            for (int i = 0; i < this.TeamBtnToggle.Length; ++i)
            {
                if (nCurTeamIdx - 1 == i)
                {
                    this.TeamBtnToggle[i].value = true;
                    continue;
                }

                this.TeamBtnToggle[i].startsActive = false;
                this.TeamBtnToggle[i].GetComponent<UIToggledObjects>().enabled = false;
                this.TeamBtnToggle[i].value = false;
                this.TeamBtnToggle[i].Set(false, true);
            }


            //리더 버프
            List<HeroCompanion> myHeros = new List<HeroCompanion>();
            List<TeamSquadParameter.TeamNode> myNodeList = null;
            myNodeList = this._uiController.GetHeroList.teams.Find(delegate (TeamSquadParameter row)
            {
                return row.teamidx == this._uiController.GetEnterLobby.usingTeamIdx;
            }).herolist;
            // Every team node that resolves to an owned hero goes into myHeros; nodes with no
            // matching hero are skipped.
            for (int i = 0; i < myNodeList.Count; i++)
            {
                HeroCompanion tmp = this.SearchHSIdx(myNodeList[i].hsidx);
                if (tmp != null) myHeros.Add(tmp);
            }

            CombatUnitAbilities LeaderStatBuff = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(myHeros, this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList, this._uiController.GetEnterLobby.activatedguildbuffList,
                TableManagerCS.instance.PlayerStatusTable.levellist.Find(delegate (PlayerLevelDesc row) { return row.uLv == this._uiController.GetEnterLobby.curPlayerLevelInfo.curLv; }).sprtCnt,
                TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,
                tbi, this._uiController.GetEnterLobby.monthOfHeroInfo.modInfo, this._uiController.GetEnterLobby.monthOfHeroInfo.cua, this._uiController.GetEnterLobby.runes, this._uiController.GetEnterLobby.costumeList);
            this.LeaderBuffText[0].text = "+" + LeaderStatBuff.atkPW;
            this.LeaderBuffText[1].text = "+" + LeaderStatBuff.defPW;
            this.LeaderBuffText[2].text = "+" + LeaderStatBuff.maxHp;

            CostumeStatDesc costume = TableManagerCS.instance.HeroTable.GetCostumeAbility(leader, this._uiController.GetEnterLobby.costumeList);
            // These sums are used only for their sign: positive, negative or zero picks how the
            // totals below are shown.
            float CalcAtkRate = hMod.atkPWRate + hStat.atkPW + grabMod.atkPWRate + grabStat.atkPW + myEetEquip.atkPWRate + mySetEquip.atkPW + tbi.AddAtkPow + tbi.IncRateAtkPow + myJewelEquip.atkPW + costume.atkRate;
            float CalcDefRate = hMod.defPWRate + hStat.defPW + grabMod.defPWRate + grabStat.defPW + myEetEquip.defPWRate + mySetEquip.defPW + tbi.AddDefPow + tbi.IncRateDefPow + myJewelEquip.defPW + costume.defRate;
            float CalcMaxHpRate = hMod.maxHPRate + hStat.maxHp + grabMod.maxHPRate + grabStat.maxHp + myEetEquip.maxHPRate + mySetEquip.maxHp + tbi.AddMaxLife + tbi.IncRateMaxHP + myJewelEquip.maxHp + costume.hpRate;

            // Called with the same arguments as LeaderStatBuff; its attack, defence and HP are
            // added to the signed sums and to the shown totals.
            CombatUnitAbilities LeaderStatBuff_Support = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(myHeros, this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList, this._uiController.GetEnterLobby.activatedguildbuffList,
                TableManagerCS.instance.PlayerStatusTable.levellist.Find(delegate (PlayerLevelDesc row) { return row.uLv == this._uiController.GetEnterLobby.curPlayerLevelInfo.curLv; }).sprtCnt,
                TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable,
                tbi, this._uiController.GetEnterLobby.monthOfHeroInfo.modInfo, this._uiController.GetEnterLobby.monthOfHeroInfo.cua, this._uiController.GetEnterLobby.runes, this._uiController.GetEnterLobby.costumeList);

            int nSupportAtkPow = LeaderStatBuff_Support.atkPW;
            int nSupportDefPow = LeaderStatBuff_Support.defPW;
            int nSupportMaxHp = LeaderStatBuff_Support.maxHp;

            CalcAtkRate += nSupportAtkPow;
            CalcDefRate += nSupportDefPow;
            CalcMaxHpRate += nSupportMaxHp;

            // 총합 스탯 정보 표시 (리더 버프 정보 포함 )
            if (CalcAtkRate > 0)
            {
                this.AttackText.text = string.Format("[A0FF30]{0}", (int)(skillAbility.atkPW + nSupportAtkPow + skillAbility_Support.atkPW));
            }
            else if (CalcAtkRate < 0)
            {
                this.AttackText.text = string.Format("[BF1915]{0}", (int)(skillAbility.atkPW + nSupportAtkPow + skillAbility_Support.atkPW));
            }
            else
            {
                this.AttackText.text = string.Format("{0}", (int)(skillAbility.atkPW + skillAbility_Support.atkPW));
            }

            if (CalcDefRate > 0)
            {
                this.DefenceText.text = string.Format("[A0FF30]{0}", (int)(skillAbility.defPW + nSupportDefPow + skillAbility_Support.defPW));
            }
            else if (CalcDefRate < 0)
            {
                this.DefenceText.text = string.Format("[BF1915]{0}", (int)(skillAbility.defPW + nSupportDefPow + skillAbility_Support.defPW));
            }
            else
            {
                this.DefenceText.text = string.Format("{0}", (int)(skillAbility.defPW + skillAbility_Support.defPW));
            }

            if (CalcMaxHpRate > 0)
            {
                this.HPText.text = string.Format("[A0FF30]{0}", (int)(skillAbility.maxHp + nSupportMaxHp + skillAbility_Support.maxHp));
            }
            else if (CalcMaxHpRate < 0)
            {
                this.HPText.text = string.Format("[BF1915]{0}", (int)(skillAbility.maxHp + nSupportMaxHp + skillAbility_Support.maxHp));
            }
            else
            {
                this.HPText.text = string.Format("{0}", (int)(skillAbility.maxHp + skillAbility_Support.maxHp));
            }
        }

        // The pet comes from element 0 of the team's pet list; hsidx 0 shows the empty card,
        // anything else hides it and draws the owned pet whose manidx matches.
        long petmanidx = this._uiController.GetEnterLobby.teams.Find(delegate (TeamSquadParameter row)
        {
            return row.teamidx == this._uiController.GetEnterLobby.usingTeamIdx;
        }).petList[0].hsidx;
        if (petmanidx != 0)
        {
            this.PetObject.transform.FindChild("card").gameObject.SetActive(false);

            this.PetObject.transform.FindChild("IconHero(Clone)").GetComponent<NewIconManage>().SetPet(this._uiController.GetEnterLobby.petList.Find(delegate(PetCompanion row) { return row.manidx == petmanidx;}));
        }
        else
        {
            this.PetObject.transform.FindChild("card").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the team buff to an entry with uidx -1, then takes the first registered buff whose
    /// heroes are all in the current team; later matches are not checked.
    /// </summary>
    private void CheckTeamBuff()
    {
        TeamBuffInfo zero = new TeamBuffInfo() { uidx = -1 };
        cCurHeroBuffInfo = zero;

        List<HeroTeamBuff.HeroTeamBuffDesc> cCurBuffList = this._uiController.GetEnterLobby.TB_reglist;
        for (int i = 0; i < cCurBuffList.Count; ++i)
        {
            if (SearchForHeroTeam(cCurBuffList[i].heroidxlist))
            {
                cCurHeroBuffInfo = TableManagerCS.instance.TeamBuffTable.CalcTeamBuffInfo(cCurBuffList[i].heroidxlist);
                break;
            }
        }
    }

    /// <summary>
    /// For each owned hero, compares its manidx with the first five nodes of the current team and
    /// adds the hero's table row on each match. It assumes the team's hero list has at least five
    /// nodes, and looks the team up again on every comparison.
    /// </summary>
    private void SetCurrTeamHeroBase()
    {
        this.list_CurTeamHeroBases.Clear();

        for(int i = 0; i < this._uiController.GetHeroList.heroes.Count; ++i)
        {
            for (int j = 0; j < 5; ++j)
            {
                if (this._uiController.GetHeroList.heroes[i].manidx == this._uiController.GetHeroList.teams.Find(delegate (TeamSquadParameter row)
                                                                                                                   {
                                                                                                                       return row.teamidx == this._uiController.GetEnterLobby.usingTeamIdx;
                                                                                                                   }).herolist[j].hsidx)
                {
                    this.list_CurTeamHeroBases.Add(TableManagerCS.instance.HeroTable.FindHeroBase(this._uiController.GetHeroList.heroes[i].idx));
                }
            }
        }
    }

    /// <summary>
    /// True when every positive hero id in _heroList is found among the current team's rows.
    /// Example: [101, 205, 0] needs 101 and 205 in the team (total 2); with only 101 present, 1
    /// match against 2 gives false. An id listed twice is counted twice on both sides.
    /// </summary>
    private bool SearchForHeroTeam(List<int> _heroList)
    {
        int matchCount = 0;
        int totalCount = 0;
        
        // Total Count
        for (int i = 0; i < _heroList.Count; ++i)
        {
            if (_heroList[i] > 0)
            {
                ++totalCount;
            }
        }

        for (int i = 0; i < _heroList.Count; ++i)
        {
            for (int j = 0; j < this.list_CurTeamHeroBases.Count; ++j)
            {
                if (_heroList[i] == this.list_CurTeamHeroBases[j].uidx)
                {
                    ++matchCount;
                    break;
                }
            }
        }

        if (matchCount == totalCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the owned hero whose manidx equals hsidx, or null when none does.
    /// </summary>
    public HeroCompanion SearchHSIdx(long hsidx)
    {
        return this._uiController.GetHeroList.heroes.Find(delegate(HeroCompanion row) 
        { 
            return row.manidx == hsidx;
        });
    }

    /// <summary>
    /// Stores the state; only SELECTFRIEND triggers extra work, a rebuild of the friend list.
    /// </summary>
    private void SetState(AdventureState state)
    {
        this.State = state;

        switch (state)
        {
            case AdventureState.SELECTFRIEND:
                this.SetFriend();
                break;
        }
    }

    // Team
    public void TeamManagementBtn()
    {
        this._uiController.ChangeUI2(UIState.TeamManagement, false);
    }

    public void EquipBtn()
    {
        this._uiController.ChangeUI2(UIState.EquipEX, false);
    }

    // Friend
    private void SetFriend()
    {
        // Points the friend button template's message target at this object before it is cloned,
        // so the copies send to this screen.
        this.FriendBtn.GetComponent<UIButtonMessage>().target = this.gameObject;

        this.SetGameFriend();

        this.GradeBtn(); // 정렬
    }

    /// <summary>
    /// Rebuilds the helper grid from the cached helper list. FriendTimer is replaced first, so in
    /// super awakening mode, which returns early, it is left empty and the grid untouched. Helpers
    /// rejected by IsCorrectHelper get no button.
    /// </summary>
    public void SetGameFriend()
    {
        this.FriendTimer = new List<CountRef>();

        if (this._uiController.AdventureUIType == AdventureType.SuperAwakenSpecialDungeon)
        {
            return;
        }

        this.InitGrid(this.GameGrid);

        int helperCount = NetworkStorageCS.GetGetHelperList().gamehelperlist.Count; // 칸 갯수

        GameObject friendbtn;
        UIGrid gridObj = this.GameGrid.GetComponent<UIGrid>();
        string iconName = null;
        for (int i = 0; i < helperCount; i++)
        {
            if(!this.IsCorrectHelper(NetworkStorageCS.GetGetHelperList().gamehelperlist[i].accidx))
            {
                continue;
            }

            friendbtn = NGUITools.AddChild(this.GameGrid, this.FriendBtn);
            
            // The button is first named by account index; SortLevel later renames it with its sort
            // key.
            friendbtn.name = NetworkStorageCS.GetGetHelperList().gamehelperlist[i].accidx.ToString();
            friendbtn.transform.FindChild("info/nickname").GetComponent<UILabel>().text = NetworkStorageCS.GetGetHelperList().gamehelperlist[i].nickname;
            friendbtn.transform.FindChild("info/heroname").GetComponent<UILabel>().text = TableManagerCS.instance.HeroTable.GetHeroName(NetworkStorageCS.GetGetHelperList().gamehelperlist[i].hero_idx);
            friendbtn.transform.FindChild("info/level").GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 119, NetworkStorageCS.GetGetHelperList().gamehelperlist[i].hero_lv);
            friendbtn.transform.FindChild("info/star/grade").gameObject.SetActive(true);

            GetHelperListResultParameter.HelperNode tmp = NetworkStorageCS.GetGetHelperList().gamehelperlist[i];

            iconName = ManagerCS.instance.GetHeroCostumeIcon(tmp.hero_idx, tmp.leaderHero_cosidx, 0);

            friendbtn.transform.FindChild("photo").gameObject.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
            friendbtn.transform.FindChild("photo/bg").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(tmp.hero_idx));

            // A cooldown of 0 or less shows the select mark; SelectFriend ignores buttons whose
            // time label is active. Larger values use integer division: 7300 shows 2 (hours,
            // string 47), 150 shows 2 (minutes, string 48), 45 shows 45 (seconds, string 49).
            if (NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i) <= 0) // 쿨타임이 다 끝났을 경우
            {
                friendbtn.transform.FindChild("select/select").gameObject.SetActive(true);
            }
            else
            {
                friendbtn.transform.FindChild("select/time").gameObject.SetActive(true);
                if (NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i) > 3600)
                {
                    friendbtn.transform.FindChild("select/time").gameObject.GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 47, NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i) / 3600);
                }
                else if (NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i) > 60)
                {
                    friendbtn.transform.FindChild("select/time").gameObject.GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 48, NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i) / 60);
                }
                else
                {
                    friendbtn.transform.FindChild("select/time").gameObject.GetComponent<UILabel>().text = SSLocalization.Format("battleReady", 49, NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i));
                }
            }

            CountRef subCount = new CountRef();
            // Each button gets a countdown started now from its cooldown; Update ticks it and
            // rewrites the select/time label every frame.
            subCount.Init(System.DateTime.Now, NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i), 0, 1, 0);
            subCount.targetObj = friendbtn;
            this.FriendTimer.Add(subCount);

            // These FriendManage fields are what SortLevel builds its sort key from, and accidx is
            // what entry requests send.
            friendbtn.GetComponent<FriendManage>().level = NetworkStorageCS.GetGetHelperList().gamehelperlist[i].hero_lv;
            friendbtn.GetComponent<FriendManage>().grade = TableManagerCS.instance.HeroTable.GetGrade(NetworkStorageCS.GetGetHelperList().gamehelperlist[i].hero_idx);
            friendbtn.GetComponent<FriendManage>().time = NetworkStorageCS.GetGetHelperListInGameHelperListCoolTime(i);
            friendbtn.GetComponent<FriendManage>().accidx = NetworkStorageCS.GetGetHelperList().gamehelperlist[i].accidx;

            if (NetworkStorageCS.GetGetHelperList().gamehelperlist != null)
            {
                friendbtn.transform.FindChild("info/star/grade").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, NetworkStorageCS.GetGetHelperList().gamehelperlist[i].hero_maxlv, friendbtn.GetComponent<FriendManage>().grade);
                friendbtn.transform.FindChild("info/star/grade").GetComponent<UISprite>().MakePixelPerfect();
            }

            friendbtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.SelectFriend));
        }
        // Alphabetic sorting here uses the account-index names; Start and GetHelperListUpdate
        // re-sort by SortLevel right after.
        gridObj.sorting = UIGrid.Sorting.Alphabetic;
        gridObj.Reposition();
    }

    /// <summary>
    /// Removes every child of the grid. The loop only ends as childCount falls, so it relies on
    /// NGUITools.Destroy taking the child off its parent immediately.
    /// </summary>
    private void InitGrid(GameObject grid)
    {
        if (grid != null)
        {
            Transform o = grid.transform;
            while (o.childCount > 0)
            {
                NGUITools.Destroy(o.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Click handler for helper buttons. Buttons on cooldown are ignored; clicking the chosen
    /// helper deselects it; otherwise the previous choice gets its normal color and marks back, and
    /// the clicked one becomes SelectedFriend with the highlight color and its select/unselect
    /// marks swapped.
    /// </summary>
    public void SelectFriend()
    {
        GameObject tempObj = UIButton.current.gameObject;

        if (tempObj.transform.FindChild("select/time").gameObject.activeSelf == true)
        {
            return;
        }

        if (this.SelectedFriend == tempObj)
        {
            this.SelectedFriend.GetComponent<UIButton>().defaultColor = DefineClass.getColor(244, 227, 199, 255);
            this.SelectedFriend.transform.FindChild("select/unselect").gameObject.SetActive(false);
            this.SelectedFriend.transform.FindChild("select/select").gameObject.SetActive(true);
            this.SelectedFriend = null;
            return;
        }

        if (this.SelectedFriend != null)
        {
            this.SelectedFriend.GetComponent<UIButton>().defaultColor = DefineClass.getColor(244, 227, 199, 255);
            this.SelectedFriend.transform.FindChild("select/unselect").gameObject.SetActive(false);
            this.SelectedFriend.transform.FindChild("select/select").gameObject.SetActive(true);
        }

        this.SelectedFriend = tempObj;
        this.SelectedFriend.GetComponent<UIButton>().defaultColor = DefineClass.getColor(206, 156, 107, 255);
        this.SelectedFriend.transform.FindChild("select/unselect").gameObject.SetActive(true);
        this.SelectedFriend.transform.FindChild("select/select").gameObject.SetActive(false);
    }

    /// <summary>
    /// Network callback for the team change; only raises the flag handled by SetCurrentTeamUpdate.
    /// </summary>
    private void SetCurrentTeamDlg(ref string p)
    {
        this.bSetCurrentTeam = true;
    }

    // Sort
    private bool bSortLevelUptoDown = false;
    private bool bSortGradeUptoDown = true;
    public UISprite SortGradeArrow = null;
    public UISprite SortLevelArrow = null;
    /// <summary>
    /// Flips the level direction and re-sorts; the grade direction is kept.
    /// </summary>
    public void LevelBtn()
    {
        this.bSortLevelUptoDown = !this.bSortLevelUptoDown;
        this.SortLevel(this.GameGrid.GetComponent<UIGrid>());
    }
    /// <summary>
    /// Flips the grade direction and re-sorts; the level direction is kept.
    /// </summary>
    public void GradeBtn()
    {
        this.bSortGradeUptoDown = !this.bSortGradeUptoDown;
        this.SortLevel(this.GameGrid.GetComponent<UIGrid>());
    }
    /// <summary>
    /// Renames every helper button to a sort key and lets the grid sort names alphabetically. The
    /// key is a group prefix, then grade, level and account index. Accounts below UserAccidxStart
    /// get "00"; others get "01" when their time is negative and "02" otherwise, so these groups
    /// keep that order regardless of direction.
    /// </summary>
    private void SortLevel(UIGrid grid)
    {
        FriendManage[] FriendList = grid.GetComponentsInChildren<FriendManage>(); // 밑에있는 스크립트의 friendmanage스크립트를 불러옴.

        string LevelNumeric = string.Empty;
        string GradeNumeric = string.Empty;
        string AccidxNumeric = string.Empty;

        for (int i = 0; i < FriendList.Length; i++)
        {
            if (FriendList[i].time < 0)
            {
                if (FriendList[i].accidx < GameConstraints.UserAccidxStart)
                {
                    AccidxNumeric = "00";
                }
                else
                {
                    AccidxNumeric = "01";
                }
            }
            else
            {
                if (FriendList[i].accidx < GameConstraints.UserAccidxStart)
                {
                    AccidxNumeric = "00";
                }
                else
                {
                    AccidxNumeric = "02";
                }
            }

            if (this.bSortLevelUptoDown == true)
            {
                // Ascending level is zero-padded to two digits so text order matches number order,
                // e.g. 7 becomes "_07" and sorts before "_40".
                LevelNumeric = "_" + string.Format("{0:00}", FriendList[i].level);
            }
            else
            {
                // The inverted form 100 - level makes higher levels sort first. Example: level 40
                // gives "_60" and level 70 gives "_30".
                LevelNumeric = "_" + (100 - FriendList[i].level);
            }

            if (this.bSortGradeUptoDown == true)
            {
                GradeNumeric = "_" + FriendList[i].grade;
            }
            else
            {
                GradeNumeric = "_" + (100 - FriendList[i].grade);
            }

            // Example: account 12345 above UserAccidxStart, time -1, grade 5, level 40, both
            // directions off gives "01_95_60_12345".
            FriendList[i].gameObject.name = AccidxNumeric + GradeNumeric + LevelNumeric + "_" + FriendList[i].accidx; // 이름을 세분화하여 정렬시킴
        }

        // The arrows switch between two fixed rotations to show the current direction of each
        // sort.
        if (this.bSortLevelUptoDown == true)
        {
            SortLevelArrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        }
        else
        {
            SortLevelArrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }
        
        if (this.bSortGradeUptoDown == true)
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0, 0, 180, 0);
        }
        else
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }

        grid.sorting = UIGrid.Sorting.Alphabetic;
        grid.Reposition();
    }
    /// <summary>
    /// Shows the lock labels of support slots not yet open, then applies the mode's title and
    /// sweep/macro setup. Example: a support count of 2 shows both labels with the levels that open
    /// slots 3 and 4; a count of 3 shows only the second.
    /// </summary>
    public void Init()
    {
        // 각 슬롯의 개방 꼬리표 설정.
        int supportCnt = TableManagerCS.instance.GetSupportCnt(this._uiController.GetEnterLobby.curPlayerLevelInfo.curLv);

        // 잠금된 슬롯이 있을 경우..
        if (supportCnt < 3) // 3개 이상이면 꼬리표는 보여주지 않는다.
        {
            this.SupportBlock[0].SetActive(true);
            this.SupportBlock[0].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 1, TableManagerCS.instance.GetMinLvOfSupport(3));

        }
        if (supportCnt < 4) 
        {
            this.SupportBlock[1].SetActive(true);
            this.SupportBlock[1].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 1, TableManagerCS.instance.GetMinLvOfSupport(4));
        }

        switch (this._uiController.AdventureUIType)
        {
            case AdventureType.Scenario:
                this.initScenario();
                break;
            case AdventureType.AwakenSpecialDungeon:
                this.initAwakenSpecialDungeon();
                break;
            case AdventureType.SuperAwakenSpecialDungeon:
                this.initSuperAwakenSpecialDungeon();
                break;
        }
    }
    /// <summary>
    /// Sets the top title from the current scenario state and area, with a bold subtitle
    /// "area-stage", e.g. area 2 stage 7 gives "[b]2-7". Areas not listed leave the title unset.
    /// Sweep and macro controls are only set up in this mode.
    /// </summary>
    private void initScenario()
    {
        int j = 0;
        int i = 0;
        string k = string.Empty;

        ScenarioState scenario_State = ScenarioState.NONE;

        scenario_State = ManagerCS.instance.Scenario_State;
        //현재 위치.
        i = ManagerCS.instance.GetScenarioArea();
        j = ManagerCS.instance.GetScenarioLocalStageIdx();

        switch (scenario_State)
        {
            case ScenarioState.ARMES:
                switch ((eWorldArea)i)
                {
                    case eWorldArea.AREA1:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 6), "[b]" + i + "-" + j); //문겔 평야
                        break;
                    case eWorldArea.AREA2:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 8), "[b]" + i + "-" + j); //가르텐 숲
                        break;
                    case eWorldArea.AREA3:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 10), "[b]" + i + "-" + j); //무법지대 네버엔드
                        break;
                    case eWorldArea.AREA4:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 12), "[b]" + i + "-" + j); //오크산맥
                        break;
                    case eWorldArea.AREA5:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 14), "[b]" + i + "-" + j); //베이행 요새
                        break;
                    case eWorldArea.AREA6:
                        // Same TopUI that Awake stored in _topUI, fetched again here.
                        base.GetComponent<TopUI>().SetTitle(SSLocalization.Get("Map", 16), "[b]" + i + "-" + j); //어둠의 신전
                        break;
                }
                break;
            case ScenarioState.CONTINENT:
                switch ((eContinentArea)i)
                {
                    case eContinentArea.AREA1:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 69), "[b]" + i + "-" + j); //검은 늪지대
                        break;
                    case eContinentArea.AREA2:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 70), "[b]" + i + "-" + j); //콜록샘 심연
                        break;
                    case eContinentArea.AREA3:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 71), "[b]" + i + "-" + j); //유령 주막
                        break;
                    case eContinentArea.AREA4:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 72), "[b]" + i + "-" + j); //버려진 광산
                        break;
                }
                break;
            case ScenarioState.SEAL:
                switch ((eSealArea)i)
                {
                    case eSealArea.AREA1:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 77), "[b]" + i + "-" + j);
                        break;
                    case eSealArea.AREA2:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 78), "[b]" + i + "-" + j);
                        break;
                    case eSealArea.AREA3:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 79), "[b]" + i + "-" + j);
                        break;
                    case eSealArea.AREA4:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 80), "[b]" + i + "-" + j);
                        break;
                }
                break;
            case ScenarioState.FORGOTTEN_ISLAND:
                switch ((eForgottenIslandArea)i)
                {
                    case eForgottenIslandArea.AREA1:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 95), "[b]" + i + "-" + j);
                        break;
                    case eForgottenIslandArea.AREA2:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 96), "[b]" + i + "-" + j);
                        break;
                    case eForgottenIslandArea.AREA3:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 97), "[b]" + i + "-" + j);
                        break;
                    case eForgottenIslandArea.AREA4:
                        this._topUI.SetTitle(SSLocalization.Get("Map", 98), "[b]" + i + "-" + j);
                        break;
                }
                break;
        }

        this.InitSweep();
        this.InitMacro();		
    }
    /// <summary>
    /// Title comes from the awakening table by the selected dungeon's group and stage number; the
    /// subtitle is empty.
    /// </summary>
    private void initAwakenSpecialDungeon()
    {
        this._topUI.SetTitle(TableManagerCS.instance.AwakeningDungeonTable.GetDungeonTitle(ManagerCS.instance.SelectAwakenSpecialDungeonData.dungeon_group, ManagerCS.instance.SelectAwakenSpecialDungeonData.stageno), string.Empty);
    }
    /// <summary>
    /// Same as the awakening title, using the super awakening table.
    /// </summary>
    private void initSuperAwakenSpecialDungeon()
    {
        this._topUI.SetTitle(TableManagerCS.instance.SuperAwakeningDungeonTable.GetDungeonTitle(ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.dungeon_group, ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.stageno), string.Empty);
    }

    /// <summary>
    /// Toggle handler for the team buttons. UIToggle raises it on both switch-on and switch-off, so
    /// only the toggle becoming active proceeds. It enables the UIToggledObjects that SetSquadIcon
    /// disabled, parses the toggle's name as the team index, keeps it in TeamBuf and sends the team
    /// change.
    /// </summary>
    public void ChangeTeam()
    {
        if (UIToggle.current.value == false) return;

        if (UIToggle.current.GetComponent<UIToggledObjects>().enabled == false)
        {
            UIToggle.current.GetComponent<UIToggledObjects>().enabled = true;
        }

        int changeky = int.Parse(UIToggle.current.name);

        PopupManager.instance.RemoveSmallPops();

        List<object> packet = new List<object>();
        packet.Add((int)changeky);
        this.TeamBuf = changeky;
        NetworkCS.instance.Connect(PacketType.SetCurrentTeamRequestParameter, packet, this.SetCurrentTeamDlg);
    }


    /// <summary>
    /// Shows a small popup for the leader skill whose slot number is the trigger's name: 1 the
    /// primary skill with its cooldown when skillcool &gt; 0, 2 the secondary, 3 the second
    /// primary. When PassiveSkillID2 is 0 or less, slot 3 shows a fixed message instead.
    /// </summary>
    public void SkillBtn()
    {
        int SkillNumber = int.Parse(UIEventTrigger.current.name);

        // The leader is the hero in slot 1 of the current team, found through GetEnterLobby's hero
        // and team lists.
        HeroCompanion tmpHero = this._uiController.GetEnterLobby.heroes.Find(delegate (HeroCompanion row)
        {
            return row.manidx == this._uiController.GetEnterLobby.teams.Find(delegate (TeamSquadParameter row2)
                                                                            {
                                                                                return row2.teamidx == this._uiController.GetEnterLobby.usingTeamIdx;
                                                                            }).herolist.Find(delegate (TeamSquadParameter.TeamNode row3)
                                                                                             {
                                                                                                 return row3.slotidx == 1;
                                                                                             }).hsidx;
        });


        HeroBases heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(tmpHero.idx);

        if (SkillNumber == 1) // 1=강화 스킬
        {
            if (heroBase.skillprimary > 0)
            {
                SkillDesc skillDesc = null;

                SkillOptionDesc subDesc = null;

                TableManagerCS.instance.SkillPrimaryHeroTable.Find(heroBase.skillprimary, ref skillDesc, ref subDesc);

                string descString = skillDesc.explain;
                string NameString = skillDesc.skillname;
                string coolString = string.Empty;

                if (heroBase.skillcool > 0)
                {
                    coolString = string.Format(SSLocalization.Get("battleReady", 50), heroBase.skillcool);
                }

                PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, NameString, coolString, descString, this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f, 0));
            }
        }
        else if (SkillNumber == 2) // 2= 필살기
        {
            if (heroBase.skillsecondary > 0)
            {
                SkillDesc skillDesc = null;

                SkillOptionDesc subDesc = null;

                TableManagerCS.instance.SkillSecondaryHeroTable.Find(heroBase.skillsecondary, ref skillDesc, ref subDesc);

                string descString = skillDesc.explain;
                string NameString = skillDesc.skillname;
                string coolString = string.Empty;

                PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, NameString, coolString, descString, this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f, 0));
            }
        }
        else if (SkillNumber == 3) // 3= 패시브 스킬
        {
            if(tmpHero.PassiveSkillID2 > 0)
            {
                SkillDesc basicActive = null;

                SkillOptionDesc subOption = null;

                TableManagerCS.instance.SkillPrimaryHeroTable2.Find(heroBase.skillprimary2, ref basicActive, ref subOption);

                string descString = basicActive.explain;
                string NameString = basicActive.skillname;
                string coolString = string.Empty;

                PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, NameString, coolString, descString, this.transform.position, UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f, 0));
            }
            else
            {
                PopupManager.instance.MakePopup(PopupType.SMALLPOP2, SSLocalization.Format("Hero_Equip", 102), null, null, UIEventTrigger.current.transform.position + new Vector3(0.7f, -0.05f, 0f), 1f);
            }
        }
    }
    /// <summary>
    /// Locked-slot button: the object named "1" reports the level that opens slot 3; any other name
    /// reports slot 4.
    /// </summary>
    public void SlotBlockBtn()
    {
        if(UIButton.current.name == "1")
        {
            PopupManager.instance.MakePopup(PopupType.OK, string.Format(SSLocalization.Get("battleReady", 51), TableManagerCS.instance.GetMinLvOfSupport(3)));
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, string.Format(SSLocalization.Get("battleReady", 51), TableManagerCS.instance.GetMinLvOfSupport(4)));
        }
    }

    /// <summary>
    /// Opens the info popup with client message 1 and rewinds both tweens before playing them, so
    /// the slide-in runs again on every opening.
    /// </summary>
    public void SelectLuckyInfo()
    {
        this.b_showLuckyInfo = true;

        this.HelpMessage.text = TableManagerCS.instance.ClientMessageTable.clientmessage.Find(delegate (MessageMapDesc row)
        {
            return row.idx == 1;
        }).text;
        PopupManager.instance.RemoveSmallPops();
        this.transform.FindChild("Camera/Anchor/LuckyInfoPopup").gameObject.SetActive(true);

        this.transform.FindChild("Camera/Anchor/LuckyInfoPopup/CB/Texture").GetComponent<TweenPosition>().ResetToBeginning();
        this.transform.FindChild("Camera/Anchor/LuckyInfoPopup/CB/Sprite").GetComponent<TweenPosition>().ResetToBeginning();

        this.transform.FindChild("Camera/Anchor/LuckyInfoPopup/CB/Texture").GetComponent<TweenPosition>().PlayForward();
        this.transform.FindChild("Camera/Anchor/LuckyInfoPopup/CB/Sprite").GetComponent<TweenPosition>().PlayForward();
    }
    public void SelectCloseLuckyInfo()
    {
        this.b_showLuckyInfo = false;
        this.transform.FindChild("Camera/Anchor/LuckyInfoPopup").gameObject.SetActive(false);
    }

    /// <summary>
    /// Filters helpers by account index for the current mode. Scenario stages above 216 exclude
    /// account 1 and the rest exclude account 2, awakening excludes account 2, and super awakening
    /// excludes every helper. Example: stage 217 hides account 1 but shows account 2.
    /// </summary>
    private bool IsCorrectHelper( long helperAccidx )
    {
        bool bRet = true;

        switch (this._uiController.AdventureUIType)
        {
            case AdventureType.Scenario:
                {
                    bool bHighLevel = ManagerCS.instance.SelectStageIdx > 216;
                    if (bHighLevel == true)
                    {
                        if (helperAccidx == 1)
                        {
                            bRet = false;
                        }
                    }
                    else
                    {
                        if (helperAccidx == 2)
                        {
                            bRet = false;
                        }
                    }
                }
                break;
            case AdventureType.AwakenSpecialDungeon:
                {
                    if (helperAccidx == 2)
                    {
                        bRet = false;
                    }
                }
                break;
			case AdventureType.SuperAwakenSpecialDungeon:
				{
					bRet = false;
				}
				break;
        }

        return bRet;
    }

    /// <summary>
    /// Shared request packet for sweeps and purchases; created in Start and cleared before each
    /// use, so only one of these requests should be built at a time.
    /// </summary>
    private List<object> gPacket = null;
    /// <summary>
    /// Null means no reply yet; RevDelegate stores the raw JSON and NetworkRev sets it back to null
    /// when it finishes normally.
    /// </summary>
    private string gRevParam = null;
    private void RevDelegate(ref string param)
    {
        this.gRevParam = param;
    }
    /// <summary>
    /// Waits frame by frame until a reply is stored, then handles it by request type when
    /// NetworkCS.ResultValue is 0; any other value closes popups, unlocks the buttons and runs the
    /// common error check.
    /// </summary>
    private IEnumerator NetworkRev(PacketType pType)
    {
        do
        {
            yield return null;
        }
        while (this.gRevParam == null);

        if (NetworkCS.ResultValue == 0)
        {
            switch (pType)
            {
                // Single sweep: applies player level, supplies, gained heroes with a chat
                // broadcast, items, materials, pets, jewels and finance, shows the loading popup
                // for 3 seconds, then unlocks and handles the level-up. The result popup's button
                // repeats a single sweep.
                case PacketType.SweepAdventureRequestParameter:
                    {
                        SweepAdventureResultParameter res = JsonConvert.DeserializeObject<SweepAdventureResultParameter>(this.gRevParam);
                        this._uiController.GetEnterLobby.curPlayerLevelInfo = res.curPlayerLevelStatus;
                        ManagerCS.instance.bPlayerLvUp = res.bPlayerLvUp;
                        ManagerCS.instance.playerLvUpReward_Dia = res.playerLvUpReward_Dia;
                        ManagerCS.instance.playerLvUpReward_Key = res.playerLvUpReward_Key;
                        ManagerCS.instance.curPlayerLevelStatus = res.curPlayerLevelStatus;

                        {
                            NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies = res.syncsupplies;

                            long currentticket = NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket;
                            this.SetSweepInfo(currentticket);
                        }

                        for (int i = 0; i < res.gainHeroes.Count; ++i)
                        {
                            this._uiController.GetHero(res.gainHeroes[i],false);
                            NetworkCS.ChatServer.BroadCastGetHeroByAdtReward(res.gainHeroes[i].idx);
                        }

                        this._uiController.GetEquipItem(res.gainItems);
                        this._uiController.GetRune(res.gainRunes);
                        this._uiController.GetCraftMaterial(res.sync_Materials);
                        this._uiController.GetHeroMaterial(res.sync_HeroMaterial);
                        this._uiController.GetPets(res.add_pets);
                        this._uiController.GetJewel(res.gainJewels);

                        NetworkCS.ReceivedFinaceTimer = System.DateTime.Now;

                        this._uiController.GetEnterLobby.finance = res.syncfinance;
                        this._uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(res.syncfinance);

                        PopupManager.instance.MakeSweepLoadingPopup();
                        SoundPlay.instance.Play(121, SOUND_TYPE.EFFECT_TYPE);
                        // The loading popup stays up for a fixed 3 seconds before RemoveAllPops
                        // clears it.
                        yield return new WaitForSeconds(3f);
                        PopupManager.instance.RemoveAllPops();
                        this.BtnLocker = false;
                        SoundPlay.instance.Play(122, SOUND_TYPE.EFFECT_TYPE);

                        this.CheckPlayerLevel();

                        // 레벨 업 했을 경우
                        if (res.bPlayerLvUp == true)
                        {
                            // Waits until every popup, including the level-up popup from
                            // CheckPlayerLevel, is closed before applying level-up changes.
                            while (PopupManager.CurrentPops.Count > 0)
                            {
                                yield return null;
                            }

                            this._uiController._FinaceObject.RefTimer.MaximumPlay = TableManagerCS.instance.PlayerStatusTable.GetKeyMax(res.curPlayerLevelStatus.curLv);

                            // A new support count of 3 hides the first lock label and 4 hides
                            // both.
                            if (TableManagerCS.instance.PlayerStatusTable.levellist.Find(delegate (PlayerLevelDesc row) { return row.uLv == res.curPlayerLevelStatus.curLv; }).sprtCnt == 3)
                            {
                                this.SupportBlock[0].SetActive(false);
                            }
                            else if (TableManagerCS.instance.PlayerStatusTable.levellist.Find(delegate (PlayerLevelDesc row) { return row.uLv == res.curPlayerLevelStatus.curLv; }).sprtCnt == 4)
                            {
                                this.SupportBlock[0].SetActive(false);
                                this.SupportBlock[1].SetActive(false);
                            }

                            // When a guide tutorial applies at the new level, the screen goes to
                            // the main lobby and the coroutine ends here, so neither the result
                            // popup nor the guide quest update below runs.
                            if (ManagerCS.instance.CheckGuideLineTutorial(ManagerCS.instance.curPlayerLevelStatus.curLv) == true)
                            {
                                this._uiController.GoMainLobby();
                                yield break;
                            }
                        }

                        PopupManager.instance.MakeSweepResultPopup(res.gainGold, res.clearGold, res.addfinance, res.sweepRewards, res.PASRewards, null, this.SelectSweepBtn_1);

                        if (res.bTakeGuideQuest == true)
                        {
                            this._uiController.GetEnterLobby.guideQuestList = res.guideQuestList;
                            NetworkCS.bUpdateCheckGuideQuest = true;
                        }
                    }

                    // Runs after the case block for this sweep, unless the guide tutorial branch
                    // ended the coroutine.
                    ManagerCS.instance.RenewalGuideQuestUpdate();
                    ManagerCS.instance.MissionNoticePopup();
                    break;
                // Five-run sweep: the same handling as the single sweep, except that the result
                // popup's button repeats a five-run sweep.
                case PacketType.ContinueSweepAdventureRequestParameter:
                    {
                        ContinueSweepAdventureResultParameter res = JsonConvert.DeserializeObject<ContinueSweepAdventureResultParameter>(this.gRevParam);
                        this._uiController.GetEnterLobby.curPlayerLevelInfo = res.curPlayerLevelStatus;
                        ManagerCS.instance.bPlayerLvUp = res.bPlayerLvUp;
                        ManagerCS.instance.playerLvUpReward_Dia = res.playerLvUpReward_Dia;
                        ManagerCS.instance.playerLvUpReward_Key = res.playerLvUpReward_Key;
                        ManagerCS.instance.curPlayerLevelStatus = res.curPlayerLevelStatus;

                        {
                            NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies = res.syncsupplies;

                            long currentticket = NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket;
                            this.SetSweepInfo(currentticket);
                        }

                        for (int i = 0; i < res.gainHeroes.Count; ++i)
                        {
                            this._uiController.GetHero(res.gainHeroes[i],false);
                            NetworkCS.ChatServer.BroadCastGetHeroByAdtReward(res.gainHeroes[i].idx);
                        }

                        this._uiController.GetEquipItem(res.gainItems);
                        this._uiController.GetRune(res.gainRunes);
                        this._uiController.GetCraftMaterial(res.sync_Materials);
                        this._uiController.GetHeroMaterial(res.sync_HeroMaterial);
                        this._uiController.GetPets(res.add_pets);
                        this._uiController.GetJewel(res.gainJewels);

                        NetworkCS.ReceivedFinaceTimer = System.DateTime.Now;

                        this._uiController.GetEnterLobby.finance = res.syncfinance;
                        this._uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(res.syncfinance);

                        PopupManager.instance.MakeSweepLoadingPopup();
                        SoundPlay.instance.Play(121, SOUND_TYPE.EFFECT_TYPE);
                        yield return new WaitForSeconds(3f);
                        PopupManager.instance.RemoveAllPops();
                        this.BtnLocker = false;
                        SoundPlay.instance.Play(122, SOUND_TYPE.EFFECT_TYPE);

                        this.CheckPlayerLevel();

                        // 레벨 업 했을 경우
                        if (res.bPlayerLvUp == true)
                        {
                            while(PopupManager.CurrentPops.Count > 0)
                            {
                                yield return null;
                            }

                            this._uiController._FinaceObject.RefTimer.MaximumPlay = TableManagerCS.instance.PlayerStatusTable.GetKeyMax(res.curPlayerLevelStatus.curLv);

                            if (TableManagerCS.instance.PlayerStatusTable.levellist.Find(delegate (PlayerLevelDesc row) { return row.uLv == res.curPlayerLevelStatus.curLv; }).sprtCnt == 3)
                            {
                                this.SupportBlock[0].SetActive(false);
                            }
                            else if (TableManagerCS.instance.PlayerStatusTable.levellist.Find(delegate (PlayerLevelDesc row) { return row.uLv == res.curPlayerLevelStatus.curLv; }).sprtCnt == 4)
                            {
                                this.SupportBlock[0].SetActive(false);
                                this.SupportBlock[1].SetActive(false);
                            }

                            if (ManagerCS.instance.CheckGuideLineTutorial(ManagerCS.instance.curPlayerLevelStatus.curLv) == true)
                            {
                                this._uiController.GoMainLobby();
                                yield break;
                            }
                        }

                        PopupManager.instance.MakeSweepResultPopup(res.gainGold, res.clearGold, res.addfinance, res.sweepRewards, res.PASRewards, null, this.SelectSweepBtn_5);

                        if (res.bTakeGuideQuest == true)
                        {
                            this._uiController.GetEnterLobby.guideQuestList = res.guideQuestList;
                            NetworkCS.bUpdateCheckGuideQuest = true;
                        }
                    }

                    ManagerCS.instance.RenewalGuideQuestUpdate();
                    ManagerCS.instance.MissionNoticePopup();
                    break;
                // Sweep ticket purchase: stores the next price step and the new supplies,
                // refreshes the ticket buttons, and updates the daily limit. The sweep itself is
                // not retried.
                case PacketType.DirectBuySweepTicketRequestParameter:
                    {
                        DirectBuySweepTicketResultParameter res = JsonConvert.DeserializeObject<DirectBuySweepTicketResultParameter>(this.gRevParam);
                        this._uiController.GetEnterLobby.nextbuysweepinfo = res.nextbuyinfo;

                        NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies = res.syncsupplies;

                        long currentticket = NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket;
                        this.SetSweepInfo(currentticket);

                        // 일일 구매 제한 데이타 갱신
                        ManagerCS.instance.UpdateActiveLimitInfo(PacketType.DirectBuySweepTicketRequestParameter, res.limit);
                    }
                    break;
                // Key purchase: stores the next price step and the new finance, shown through
                // UIFinaceController, and updates the daily limit.
                case PacketType.DirectBuyKeyRequestParameter:
                    {
                        DirectBuyKeyResultParameter res = JsonConvert.DeserializeObject<DirectBuyKeyResultParameter>(this.gRevParam);
                        this._uiController.GetEnterLobby.nextbuykeyinfo = res.nextbuyinfo;

                        NetworkCS.ReceivedFinaceTimer = DateTime.Now;

                        this._uiController.GetEnterLobby.finance = res.finance;
                        this._uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(res.finance);

                        // 일일 구매 제한 데이타 갱신
                        ManagerCS.instance.UpdateActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter, res.limit);
                    }
                    break;
                // Macro ticket purchase: the bought count replaces the count of an existing macro
                // ticket entry, or a new entry is added through GetConsumableItem, then the macro
                // button is redrawn with it.
                case PacketType.DirectBuyItemRequestParameter:
                    {
                        DirectBuyItemResultParameter res = JsonConvert.DeserializeObject<DirectBuyItemResultParameter>(this.gRevParam);

                        DirectBuyItemArticle item = res.ItemList.Find(delegate (DirectBuyItemArticle row)
                        {
                            return row.idx == GameConstraints.ScenarioMacroTicketItemIdx;
                        });

                        if (this._uiController.GetEnterLobby.ConsumeItemCabinetList.Find(delegate (ItemArticle row)
                        {
                            return row.idx == GameConstraints.ScenarioMacroTicketItemIdx;
                        }) != null)
                        {
                            this._uiController.GetEnterLobby.ConsumeItemCabinetList.Find(delegate (ItemArticle row)
                            {
                                return row.idx == GameConstraints.ScenarioMacroTicketItemIdx;
                            }).cnt = item.cnt;
                        }
                        else
                        {
                            ItemArticle tmp = new ItemArticle();
                            tmp.manidx = item.manidx;
                            tmp.idx = item.idx;
                            tmp.cnt = item.cnt;
                            this._uiController.GetConsumableItem(tmp);
                        }
                        this.SetMacroInfo(item.cnt);

                        this._uiController.GetEnterLobby.nextbuyinfolist = res.nextbuyinfoList;

                        // 일일 구매 제한 데이타 갱신
                        ManagerCS.instance.UpdateActiveLimitInfo(PacketType.DirectBuyItemRequestParameter, res.limit);
                    }
                    break;
            }
        }
        else
        {
            // On failure the popups are closed, so error handling starts from a clear screen.
            // BtnLocker is cleared on this path so the buttons respond again.
            PopupManager.instance.RemoveAllPops();
            this.BtnLocker = false;
            NetworkCS.CheckNetworkError();
        }
        this.gRevParam = null;
    }

    /// <summary>
    /// Drops the cached helper list and asks for a fresh one; GetHelperListUpdate rebuilds the grid
    /// when it arrives.
    /// </summary>
    public void RefreshFriendList()
    {
        NetworkStorageCS.RemoveStorage(PacketType.GetHelperListRequestParameter);
        NetworkCS.instance.Connect(PacketType.GetHelperListRequestParameter, null, this.GetHelperListReceive);
    }
    private bool bGetHelperListRev = false;
    /// <summary>
    /// Stores the deserialized list in NetworkStorageCS before raising the flag, so Update reads
    /// the new list.
    /// </summary>
    private void GetHelperListReceive(ref string obj)
    {
        NetworkStorageCS.SetGetHelperList(JsonConvert.DeserializeObject<GetHelperListResultParameter>(obj));

        this.bGetHelperListRev = true;
    }
    /// <summary>
    /// On a successful refresh, rebuilds the grid and re-sorts it with the current directions,
    /// which are not flipped.
    /// </summary>
    private void GetHelperListUpdate()
    {
        if (this.bGetHelperListRev == true)
        {
            this.bGetHelperListRev = false;

            if (NetworkCS.CheckNetworkError() == true)
            {
                this.SetGameFriend();
                this.SortLevel(this.GameGrid.GetComponent<UIGrid>());
            }
        }
    }

    //=========================================== 이벤트 가이드 라인 ====================================
    void CheckPlayerLevel()
    {
        if (ManagerCS.instance.bPlayerLvUp == true)
        {
            ManagerCS.instance.bPlayerLvUp = false;
            PopupManager.instance.MakeUserLevelUPPopup(ManagerCS.instance.curPlayerLevelStatus.curLv, ManagerCS.instance.playerLvUpReward_Dia, ManagerCS.instance.playerLvUpReward_Key);

            C2SModule.Parameter param1 = new C2SModule.Parameter();
            param1["event"] = "UserLv3";
            C2SModule.Error subError1;
            C2SModule.Tracker.SendEvent(param1, out subError1);
        }
    }
    #region // Sweep

    /// <summary>
    /// Sweep setup for scenarios only. Sweep mode needs the stage at or below the highest cleared
    /// stage and a record with 3 or more stars. Example: highest cleared 50, stage 40 with 2 stars
    /// leaves sweep mode off.
    /// </summary>
    void InitSweep()
    {
        if (this._uiController.AdventureUIType == AdventureType.AwakenSpecialDungeon ||
            this._uiController.AdventureUIType == AdventureType.SuperAwakenSpecialDungeon)
        {
            return;
        }

        this.bSweepMode = false;
        
        if (ManagerCS.instance.SelectStageIdx <= NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel) // 최대 클리어보다 낮은 레벨의 모험 일 때
        {
            int star = NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Find(delegate(AdventureLevelRecord row)
            {
                return row.uidx == ManagerCS.instance.SelectStageIdx;
            }).stargrade;

            if (star >= 3)
            {
                this.bSweepMode = true;
            }
        }

        this.SweepModeBtn.SetActive(true);

        long currentticket = NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket;
        this.SetSweepInfo(currentticket);
    }

    /// <summary>
    /// Shows the ticket count and, in sweep mode, enables each button only when enough tickets are
    /// held. Example: 3 tickets turns on the 1-run button and leaves the 5-run button inactive;
    /// outside sweep mode both stay inactive.
    /// </summary>
    void SetSweepInfo( long currentticket )
    {
        this.TicketCount.text = currentticket.ToString();

        if (this.bSweepMode == true)
        {
            this.SweepBtn_1.transform.FindChild("active").gameObject.SetActive(currentticket >= 1);
            this.SweepBtn_1.transform.FindChild("inactive").gameObject.SetActive(currentticket < 1);
            this.SweepBtn_5.transform.FindChild("active").gameObject.SetActive(currentticket >= 5);
            this.SweepBtn_5.transform.FindChild("inactive").gameObject.SetActive(currentticket < 5);
        }
        else
        {
            this.SweepBtn_1.transform.FindChild("active").gameObject.SetActive(false);
            this.SweepBtn_1.transform.FindChild("inactive").gameObject.SetActive(true);
            this.SweepBtn_5.transform.FindChild("active").gameObject.SetActive(false);
            this.SweepBtn_5.transform.FindChild("inactive").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Keys for one run and a ticket are checked first, then inventory space, which leads on to
    /// SweepStart.
    /// </summary>
    public void SelectSweepBtn_1()
    {
        if (this.CheckSweep(1) == true)
        {
            // 가방 체크
            this.CheckInventory(1);
        }
    }

    /// <summary>
    /// Same as the single sweep with a count of 5, so 5 x UseKey keys and 5 tickets are needed.
    /// </summary>
    public void SelectSweepBtn_5()
    {
        if (this.CheckSweep(5) == true)
        {
            // 가방 체크
            this.CheckInventory(5);
        }
    }

    /// <summary>
    /// Handler of the inactive 1-run button: in sweep mode it means tickets are short and opens the
    /// ticket purchase popup; otherwise it flashes the lock info.
    /// </summary>
    public void DisableSweepBtn_1()
    {
        // 일반 모드
        if (this.bSweepMode == true)
        {
            this.CheckEnoughSweepTicket(1);
        }
        // 쓸어담기 모드
        else
        {
            this.LockSweepInfo();
        }
    }
    public void DisableSweepBtn_5()
    {
        // 일반 모드
        if (this.bSweepMode == true)
        {
            this.CheckEnoughSweepTicket(5);
        }
        // 쓸어 담기 모드
        else
        {
            this.LockSweepInfo();
        }
    }

    /// <summary>
    /// Warns when a sweep might overflow an inventory: heroes, runes, pets and jewels need one free
    /// slot per run, items three. Example: item capacity 200 with 5 runs warns above 185 items.
    /// Each warning lets the player leave or sweep anyway.
    /// </summary>
    private void CheckInventory(int _sweepCnt)
    {
        if (this._uiController.GetHeroList.heroes.Count > (this._uiController.GetHeroList.heroMaxCapacity - _sweepCnt * 1))
        {
            PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 37), SSLocalization.Get("battleReady", 118), SSLocalization.Get("battleReady", 60), this.TeamManagementBtn, () =>
            {
                this.SweepStart(_sweepCnt);
            });
            return;
        }
        else if (this._uiController.GetEnterLobby.items.Count > (this._uiController.GetEnterLobby.itemMaxCapacity - _sweepCnt * 3))
        {
            PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 38), SSLocalization.Get("battleReady", 117), SSLocalization.Get("battleReady", 60), this.EquipBtn, () =>
            {
                this.SweepStart(_sweepCnt);
            });
            return;
        }
        else if (ManagerCS.instance.GetRuneInventoryCount() > (this._uiController.GetEnterLobby.runeMaxCapacity - _sweepCnt * 1))
        {
            PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 82), SSLocalization.Get("battleReady", 117), SSLocalization.Get("battleReady", 60), this.EquipBtn, () =>
            {
                this.SweepStart(_sweepCnt);
            });
            return;
        }
        else if (this._uiController.GetEnterLobby.petList.Count > (this._uiController.GetEnterLobby.petMaxCapacity - _sweepCnt * 1))
        {
            PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 126), SSLocalization.Get("battleReady", 118), SSLocalization.Get("battleReady", 60), this.TeamManagementBtn, () =>
            {
                this.SweepStart(_sweepCnt);
            });
            return;
        }
        else if (this._uiController.GetEnterLobby.jewellist.Count > (this._uiController.GetEnterLobby.jewelMaxCapacity - _sweepCnt * 1))
        {
            PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR, SSLocalization.Get("battleReady", 133), SSLocalization.Get("battleReady", 117), SSLocalization.Get("battleReady", 60), this.EquipBtn, () =>
            {
                this.SweepStart(_sweepCnt);
            });
            return;
        }

        this.SweepStart(_sweepCnt);
    }

    /// <summary>
    /// Locks the buttons and sends the stage index and team index; 1 run uses the single sweep
    /// request and 5 runs the continue request, the only counts the callers pass.
    /// </summary>
    private void SweepStart(int _sweepCnt)
    {
        this.BtnLocker = true;

        this.gPacket.Clear();
        this.gPacket.Add((int)ManagerCS.instance.SelectStageIdx);
        this.gPacket.Add(this._uiController.GetEnterLobby.usingTeamIdx);

        if (_sweepCnt == 1)
        {
            NetworkCS.instance.Connect(PacketType.SweepAdventureRequestParameter, this.gPacket, this.RevDelegate);
            StartCoroutine(this.NetworkRev(PacketType.SweepAdventureRequestParameter)); // 코루틴 실행
        }
        else if (_sweepCnt == 5)
        {
            NetworkCS.instance.Connect(PacketType.ContinueSweepAdventureRequestParameter, this.gPacket, this.RevDelegate);
            StartCoroutine(this.NetworkRev(PacketType.ContinueSweepAdventureRequestParameter)); // 코루틴 실행
        }
    }

    /// <summary>
    /// Keys are checked before tickets, and each check shows its own purchase popup, so at most one
    /// popup appears.
    /// </summary>
    private bool CheckSweep(int _cnt)
    {
        // 열쇠 확인
        if (this.checkEnoughKey(_cnt) == false)
        {
            return false;
        }

        // 소탕권 확인
        if (this.CheckEnoughSweepTicket(_cnt) == false)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// When fewer tickets than _cnt are held, offers a purchase priced by the row whose initcnt
    /// equals today's purchase count: string 85 with only the spend price once that count reaches
    /// the row count, otherwise string 83 with list and spend price.
    /// </summary>
    private bool CheckEnoughSweepTicket(int _cnt)
    {
        long have = NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket;

        if (have < _cnt)
        {
            DirectBuyTable.BuySweepTicketInfo tKeyInfo = TableManagerCS.instance.DirectBuyTable.buysweepticket.Find(delegate (DirectBuyTable.BuySweepTicketInfo row)
            {
                return row.initcnt == this._uiController.GetEnterLobby.nextbuysweepinfo.buycnt;
            });

            int ticket = tKeyInfo.sweepticket;
            int price = tKeyInfo.defalutdia;
            int spandprice = tKeyInfo.spenddia;

            string tStr = string.Empty;

			if(this._uiController.GetEnterLobby.nextbuysweepinfo.buycnt >= TableManagerCS.instance.DirectBuyTable.buysweepticket.Count)
			{
				tStr = SSLocalization.Format("battleReady", 85, ticket, spandprice);

				ProtocolDailyActiveLimitContext cALInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuySweepTicketRequestParameter);
				if (cALInfo != null)
				{
					tStr = tStr + "\n" + SSLocalization.Format("mainlobby", 638, cALInfo.cur, cALInfo.max);
				}

				PopupManager.instance.MakePopup(PopupType.OKCLR, tStr, this.DirectBuyTicketDlg);
			}
			else
			{
				tStr = SSLocalization.Format("battleReady", 83, ticket, price, spandprice);

				ProtocolDailyActiveLimitContext cALInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuySweepTicketRequestParameter);
				if (cALInfo != null)
				{
					tStr = tStr + "\n" + SSLocalization.Format("mainlobby", 638, cALInfo.cur, cALInfo.max);
				}

				PopupManager.instance.MakePopup(PopupType.OKCLR, tStr, this.DirectBuyTicketDlg);
			}

            return false;
        }

        return true;
    }


    /// <summary>
    /// Rewinds the lock info tween and sets it to full opacity so the hint shows again from the
    /// start.
    /// </summary>
    void LockSweepInfo()
    {
        TweenAlpha tTweenAlpha = this.SweepModeBtn.transform.FindChild("Panel/Lock_info").GetComponent<TweenAlpha>();
        tTweenAlpha.enabled = true;
        tTweenAlpha.ResetToBeginning();
        tTweenAlpha.value = 1.0f;
    }
    #endregion

    #region // AutoMacroState

    /// <summary>
    /// Macro setup for scenarios only: macro mode needs the stage at or below the highest cleared
    /// stage, and the ticket count comes from the macro ticket entry in the consumable cabinet, 0
    /// when there is none.
    /// </summary>
    void InitMacro()
    {
        if (this._uiController.AdventureUIType == AdventureType.AwakenSpecialDungeon ||
            this._uiController.AdventureUIType == AdventureType.SuperAwakenSpecialDungeon)
        {
            return;
        }

        this.bMacroMode = false;

        if (ManagerCS.instance.SelectStageIdx <= NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel) // 최대 클리어보다 낮은 레벨의 모험 일 때
        {
            this.bMacroMode = true;
        }

        this.MacroModeBtn.SetActive(true);
        this.NextAdventureMacroModeBtn.SetActive(true);


        int currentticket = 0;

        if (this._uiController.GetEnterLobby.ConsumeItemCabinetList.Find(delegate (ItemArticle row)
        {
            return row.idx == GameConstraints.ScenarioMacroTicketItemIdx;
        }) != null)
        {
            currentticket = this._uiController.GetEnterLobby.ConsumeItemCabinetList.Find(delegate (ItemArticle row)
            {
                return row.idx == GameConstraints.ScenarioMacroTicketItemIdx;
            }).cnt;
        }

        this.SetMacroInfo(currentticket);
    }

    /// <summary>
    /// Three looks: macro mode with tickets shows the active button and its count; macro mode
    /// without tickets shows the inactive button with no lock; no macro mode shows the inactive
    /// button with the lock.
    /// </summary>
    void SetMacroInfo(int currentticket)
    {
        GameObject activeObj = this.MacroModeBtn.transform.FindChild("active").gameObject;
        GameObject inactiveObj = this.MacroModeBtn.transform.FindChild("inactive").gameObject;

        if (this.bMacroMode == true)
        {
            if (currentticket >= 1)
            {
                activeObj.SetActive(true);
                activeObj.transform.FindChild("ticket").GetComponent<UILabel>().text = currentticket.ToString();
                inactiveObj.SetActive(false);
            }
            else
            {
                activeObj.SetActive(false);
                inactiveObj.SetActive(true);
                inactiveObj.transform.FindChild("ticket").GetComponent<UILabel>().text = currentticket.ToString();
                inactiveObj.transform.FindChild("lock").gameObject.SetActive(false);
            }
        }
        else
        {
            activeObj.SetActive(false);
            inactiveObj.SetActive(true);
            inactiveObj.transform.FindChild("ticket").GetComponent<UILabel>().text = currentticket.ToString();
            inactiveObj.transform.FindChild("lock").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the macro type to AutoRetry and starts it when CheckMacro passes; if the check or
    /// MacroStart fails, the type goes back to None.
    /// </summary>
    public void SelectMacroBtn()
    {
        if (this.CheckMacro() == true)
        {
            ManagerCS.instance.MacroSystem.Type = MacroType.AutoRetry;

            if (this.MacroStart(MacroType.AutoRetry) == false)
            {
                ManagerCS.instance.MacroSystem.Type = MacroType.None;
            }
        }
        else
        {
            ManagerCS.instance.MacroSystem.Type = MacroType.None;
        }
    }

    /// <summary>
    /// Same as SelectMacroBtn with the AutoNextAdventure type.
    /// </summary>
    public void SelectNextAdventureMacroBtn()
    {
        if (this.CheckMacro() == true)
        {
            ManagerCS.instance.MacroSystem.Type = MacroType.AutoNextAdventure;

            if (this.MacroStart(MacroType.AutoNextAdventure) == false)
            {
                ManagerCS.instance.MacroSystem.Type = MacroType.None;
            }
        }
        else
        {
            ManagerCS.instance.MacroSystem.Type = MacroType.None;
        }
    }

    /// <summary>
    /// Handler of the inactive macro button: in macro mode the ticket check opens the purchase
    /// popup; otherwise the lock info flashes.
    /// </summary>
    public void DisableMacroBtn()
    {
        // 일반 모드
        if (this.bMacroMode == true)
        {
            this.CheckEnoughMacroTicket();
        }
        // 자동 모드
        else
        {
            this.LockMacroInfo();
        }
    }

    /// <summary>
    /// Checks heroes, items (two slots early), runes, pets and jewels in that order, showing a
    /// message chosen by macro type for the first full one, then checks keys; only when all pass
    /// does ManagerCS start the macro and this return true.
    /// </summary>
    public bool MacroStart(MacroType _Type)
    {
        // 가방 체크
        string LogMsg = string.Empty;
        if (this._uiController.GetHeroList.heroes.Count >= this._uiController.GetHeroList.heroMaxCapacity)
        {
            if (_Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 136);
            }
            else if (_Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 100);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }
        else if (this._uiController.GetEnterLobby.items.Count >= (this._uiController.GetEnterLobby.itemMaxCapacity - 2))
        {
            if (_Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 137);
            }
            else if (_Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 101);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }
        else if (ManagerCS.instance.GetRuneInventoryCount() >= this._uiController.GetEnterLobby.runeMaxCapacity)
        {
            if (_Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 138);
            }
            else if (_Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 115);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }
        else if (this._uiController.GetEnterLobby.petList.Count >= this._uiController.GetEnterLobby.petMaxCapacity)
        {
            if(_Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 139);
            }
            else if (_Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 124);
            }
 
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);
            
            return false;
        }
        else if (this._uiController.GetEnterLobby.jewellist.Count >= this._uiController.GetEnterLobby.jewelMaxCapacity)
        {
            if (_Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 140);
            }
            else if (_Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 131);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }

        // 열쇠 확인
        if (this.checkEnoughKey(1) == false)
        {
            return false;
        }
		
        ManagerCS.instance.MacroStart();

        return true;
    }
    /// <summary>
    /// On opening the screen with a macro still running, first switches to chat if the macro asked
    /// for it, then continues the macro when IsAgainMacroSystem passes and stops it otherwise.
    /// </summary>
    private IEnumerator SetMacroSystem()
    {
        yield return null;

        // 초기화면에서 매크로 진행 체크
        if (ManagerCS.instance.MacroSystem.isRunning == true)
        {
            if(ManagerCS.instance.MacroSystem.isChat == true)
            {
                ManagerCS.instance.MacroSystem.isChat = false;
                this._uiController.GoChat();
            }

            if (this.IsAgainMacroSystem() == true)
            {
                ManagerCS.instance.MacroStart();
            }
            else
            {
                ManagerCS.instance.MacroStop();
            }
        }
    }
    /// <summary>
    /// Keys are checked first; the ticket check runs only when the macro type already stored in
    /// MacroSystem is AutoRetry.
    /// </summary>
    private bool CheckMacro()
    {
        // 열쇠 확인
        if (this.checkEnoughKey(1) == false)
        {
            return false;
        }

        // 매크로 식권 확인
        if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
        {
            // 매크로 식권 확인
            if (this.CheckEnoughMacroTicket() == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Decides whether a running macro may go on: tickets for AutoRetry, keys, a failure flag that
    /// is consumed and reported once, then the same five inventory checks as MacroStart with their
    /// own messages.
    /// </summary>
    private bool IsAgainMacroSystem()
    {
        // 매크로 식권 확인
        if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
        {
            // 매크로 식권 확인
            if (this.CheckEnoughMacroTicket() == false)
            {
                return false;
            }
        }
        
        // 열쇠 확인
        if (this.checkEnoughKey(1) == false)
        {
            return false;
        }

        // 매크로에 의한 실패 처리 확인
        if(ManagerCS.instance.MacroSystem.isFailed == true)
        {
            ManagerCS.instance.MacroSystem.isFailed = false;

            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 96));

            return false;
        }

        string LogMsg = string.Empty;
        // 가방 체크
        if (this._uiController.GetHeroList.heroes.Count >= this._uiController.GetHeroList.heroMaxCapacity)
        {
            if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 98);
            }
            else if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 144);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }
        else if (this._uiController.GetEnterLobby.items.Count >= (this._uiController.GetEnterLobby.itemMaxCapacity - 2))
        {
            if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 98);
            }
            else if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 144);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }
        else if (ManagerCS.instance.GetRuneInventoryCount() >= this._uiController.GetEnterLobby.runeMaxCapacity)
        {
            if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 116);
            }
            else if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 145);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }
        else if (this._uiController.GetEnterLobby.petList.Count >= this._uiController.GetEnterLobby.petMaxCapacity)
        {
            if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 125);
            }
            else if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 146);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }
        else if (this._uiController.GetEnterLobby.jewellist.Count >= this._uiController.GetEnterLobby.jewelMaxCapacity)
        {
            if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoRetry)
            {
                LogMsg = SSLocalization.Get("battleReady", 132);
            }
            else if (ManagerCS.instance.MacroSystem.Type == MacroType.AutoNextAdventure)
            {
                LogMsg = SSLocalization.Get("battleReady", 147);
            }
			
            PopupManager.instance.MakePopup(PopupType.OK, LogMsg);

            return false;
        }

        return true;
    }
    /// <summary>
    /// True when a macro ticket entry exists with a positive count. Otherwise it prices the next
    /// purchase from the ticket's item group and shows a popup, returning false in both cases; with
    /// no next-buy record for the group, no popup appears.
    /// </summary>
    private bool CheckEnoughMacroTicket()
    {
        bool bHaveTicket = true;

        ItemArticle tTicket = this._uiController.GetEnterLobby.ConsumeItemCabinetList.Find(delegate (ItemArticle row)
        {
            return row.idx == GameConstraints.ScenarioMacroTicketItemIdx;
        });

        // 티켓 획득 유무 확인
        if (tTicket == null)
        {
            bHaveTicket = false;
        }
        // 식권 유무 체크
        else if (tTicket.cnt <= 0)
        {
            bHaveTicket = false;
        }

        // 소지한 식권이 없습니다. 매크로 식권 구매화면으로 진입합니다
        if (bHaveTicket == false)
        {
            NextDirectBuyItemInfo nextBuyTicketInfo = this._uiController.GetEnterLobby.nextbuyinfolist.Find(delegate (NextDirectBuyItemInfo row)
            {
                return row.group == TableManagerCS.instance.DirectBuyTable.anyitem.Find(delegate (DirectBuyTable.BuyItemList row2)
                {
                    return row2.itemidx == GameConstraints.ScenarioMacroTicketItemIdx;
                }).group;
            });

            if (nextBuyTicketInfo != null)
            {
                List<DirectBuyTable.BuyItemInfoDesc> tList = TableManagerCS.instance.DirectBuyTable.anyitem_sub.FindAll(delegate (DirectBuyTable.BuyItemInfoDesc row)
                {
                    return row.group == nextBuyTicketInfo.group;
                });

                // The row with salepercent 0 is taken out of the list and kept as the fallback
                // price once no row matches today's purchase count.
                DirectBuyTable.BuyItemInfoDesc tExceptionRow = tList.Find(delegate (DirectBuyTable.BuyItemInfoDesc row)
                {
                    return row.salepercent == 0;
                });
                tList.Remove(tExceptionRow);

                DirectBuyTable.BuyItemInfoDesc tGetRow = tList.Find(delegate (DirectBuyTable.BuyItemInfoDesc row)
                {
                    return row.initcnt == nextBuyTicketInfo.buycnt;
                });

                if (tGetRow != null)
                {
                    string tStr = SSLocalization.Format("battleReady", 95, tGetRow.GetCount, tGetRow.defalutdia, tGetRow.spenddia);

                    ProtocolDailyActiveLimitContext cALInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyItemRequestParameter);
                    if (cALInfo != null)
                    {
                        tStr = tStr + "\n" + SSLocalization.Format("mainlobby", 638, cALInfo.cur, cALInfo.max);
                    }

                    PopupManager.instance.MakePopup(PopupType.OKCLR, tStr, this.DirectBuyMacroTicketDlg);
                }
                else
                {
                    // Fallback message 103 shows only the count and spend price of the row without
                    // a sale percent.
                    string tStr = SSLocalization.Format("battleReady", 103, tExceptionRow.GetCount, tExceptionRow.spenddia);

                    ProtocolDailyActiveLimitContext cALInfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyItemRequestParameter);
                    if (cALInfo != null)
                    {
                        tStr = tStr + "\n" + SSLocalization.Format("mainlobby", 638, cALInfo.cur, cALInfo.max);
                    }

                    PopupManager.instance.MakePopup(PopupType.OKCLR, tStr, this.DirectBuyMacroTicketDlg);
                }
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Same rewind-and-show as LockSweepInfo, for the macro button's lock hint.
    /// </summary>
    void LockMacroInfo()
    {
        TweenAlpha tTweenAlpha = this.MacroModeBtn.transform.FindChild("Panel/Lock_info").GetComponent<TweenAlpha>();
        tTweenAlpha.enabled = true;
        tTweenAlpha.ResetToBeginning();
        tTweenAlpha.value = 1.0f;
    }

    #endregion
    //---------------------------------------------------------------------

	//// 스페셜 던전 정보
    public GameObject PetObject;
	/// <summary>
	/// Free special-dungeon entries left, set by the mode setup in Awake and never below 0; 0 makes
	/// entry go through the paid path.
	/// </summary>
	private int nSpeicalDungeonCurEnterKey = 0;
	
	
    //// 클래스 정리. Start

    public UISprite SD_MonSynastryImg;              //// 0. 전설 관계 이미지

    public UISprite SD_SuperiorSynastryImg;         //// 1. 상급 관계 이미지
    public UILabel SD_SuperiorSynastryTitleLabel;   //// 1. 상급 관계 타이틀
    public UILabel SD_SuperiorSynastryExplainLabel; //// 1. 상급 관계 설명 글귀.

    public UISprite SD_InferiorSynastryImg;         //// 2. 하급 관계 이미지
    public UILabel SD_InferiorSynastryTitleLabel;   //// 2. 하급 관계 타이틀
    public UILabel SD_InferiorSynastryExplainLabel; //// 2. 하급 관계 설명 글귀.

    public UIScrollView SD_BuffSkillScrollView;     //// 보너스 스킬 STRT.
    public UIGrid SD_BuffSkillGrid;                 //// 보너스 스킬 목록.
    public UILabel SD_BuffSkillTitleLabel;          //// 보너스 스킬 타이틀.
    public UILabel SD_BuffSkillExplainLabel;        //// 보너스 스킬 설명.

    /// <summary>
    /// 1-based index of the highlighted buff icon; 0 means none yet, and the setter ignores a
    /// request for 0.
    /// </summary>
    int selectSD_BuffSkillIconIndex = 0;            //// 보너스 스킬 아이콘 인덱스.
    //// 클래스 정리. End

    class SD_BuffSkillInfo
    {
        /// <summary>
        /// Pairs a buff icon's highlight object with its table rows; list order matches the icon
        /// names, so the icon named n is element n - 1.
        /// </summary>
        public GameObject selectObj = null;

        public SuperAwakeningDungeonTable.BuffInfo buffinfo = new SuperAwakeningDungeonTable.BuffInfo();

        public SuperAwakeningDungeonTable.StageLinkedBuffInfo linkedbuffInfo = new SuperAwakeningDungeonTable.StageLinkedBuffInfo();
    }
    /// <summary>
    /// Filled by setSuperAwakenSpecialDungeon_BuffSkill and read by
    /// setActiveSuperAwakenSpecialDungeon_BuffSkillIcon with the 1-based index minus one.
    /// </summary>
    List<SD_BuffSkillInfo> SD_BuffSkillPrefabList = new List<SD_BuffSkillInfo>();
}
