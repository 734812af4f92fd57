/*
 * Runs a screen that fuses a target hero, identified by uidx, with one material hero the player
 * picks from a grid. Init filters the lobby hero list into HeroGrid and binds each cell to
 * SuperPowerIconBtn, which keeps a single selection in CurrentSelectIcon and previews it on the
 * right. StartPowerUPBtn opens a confirm popup whose callback ReadyPopDlg checks gold, locks the
 * UI and sends the request. PowerUPDlg only stores the reply and raises a flag, and Update applies
 * it. The lock (bSuperEnchantTouch, BackBtnHold, TopUIBtnHold, HoldCollider, IsLock) is released
 * when the reply fails or after the success popup appears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using Newtonsoft.Json;
using ServerCommon.Enums;

public class SuperPowerUPUI : MonoBehaviour
{
	public CharModelViewUI _ModelViewLeft, _ModelViewRight;
	public UIGrid ListGrid;
	public UISprite SortGradeArrow, SortLevelArrow;
	public GameObject LeftStars, RightStars;
    public GameObject[] FusionEffect;
    public GameObject[] FusionAni;
    public GameObject SuperEnchantEffect;
    public GameObject HoldCollider;

    /// <summary>
    /// Only ResetRightSelect reads this list, and it clears the FusionRight state on its icons.
    /// </summary>
    public List<IconManage> HeroIconList = new List<IconManage>(); //목표 유닛 리스트

    /// <summary>
    /// Toggled by SortGrade and SortGrade2 and read by all three sort methods to build the grade
    /// part of each icon's name key.
    /// </summary>
    private bool bSortGradeUptoDown = true;
    
    [HideInInspector]
    public UIController _uiController;
    [HideInInspector]
    public long uidx;
    [HideInInspector]
    public int idx;

    /// <summary>
    /// Kept after Update consumes it, because MakeSuccessPopup reads the previous and new hero info
    /// 2.3 seconds later.
    /// </summary>
    private ServerCommon.SuperEnchantingHeroResultParameter SuperEnchantingHeroResult;
    /// <summary>
    /// Set from the network callback and cleared by Update, so each reply is applied once.
    /// </summary>
    private bool bSuperEnchantingHeroResult = false;
    /// <summary>
    /// Input gate: true while idle, false from the request being sent until the reply fails or the
    /// success popup appears.
    /// </summary>
    private bool bSuperEnchantTouch = false;
    public NewIconManage CurrentSelectIcon;
    public UIReuseGrid HeroGrid;

    

    void Awake()
    {
        // Finds the controller by the scene object name "UIObject"; without that object this
        // throws.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        // Starts unlocked and clears any global lock left from an earlier screen.
        bSuperEnchantTouch = true;
        HoldCollider.SetActive(false);
        ManagerCS.instance.IsLock = false;
    }

    void Start()
    {
        StartCoroutine(SetBackBtn());
    }

    public void Init()
    {
        // Recomputes the target's grade from the table and writes it back onto the shared hero
        // object before comparing grades.
        ServerCommon.HeroCompanion hero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == uidx);
        hero.c_grade = TableManagerCS.instance.HeroTable.GetGrade(hero.idx);
        // Holds the manidx of every hero to hide from the grid, starting with the target itself;
        // duplicates do no harm because it is only checked with Contains.
        List<long> listMaxGrade = new List<long>();
        listMaxGrade.Add( uidx);
        for ( int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++ )
        {
            // A hero is hidden if its grade differs, its c_state is non-zero or c_lock is 1.
            // Otherwise a hero with idx 6109 stays eligible whatever its idx. Example: target idx
            // 5001 at grade 3; an unlocked idle grade-3 hero with idx 5002 is hidden, while one
            // with idx 5001 or 6109 is kept.
            if (hero.c_grade != _uiController.GetEnterLobby.heroes[i].c_grade)
                listMaxGrade.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            else if (_uiController.GetEnterLobby.heroes[i].c_state != 0)
                listMaxGrade.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            else if (_uiController.GetEnterLobby.heroes[i].c_lock == 1)
                listMaxGrade.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            else if ( _uiController.GetEnterLobby.heroes[i].idx == 6109 )
                continue;
            else 
            {
                // A hero of the same idx is still hidden when CheckGrowingHero returns true for
                // it.
                if (_uiController.GetEnterLobby.heroes[i].idx != hero.idx )
                    listMaxGrade.Add(_uiController.GetEnterLobby.heroes[i].manidx);
                else if (ManagerCS.instance.CheckGrowingHero(_uiController.GetEnterLobby.heroes[i].manidx))
                    listMaxGrade.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            }
        }

        // The grid is cleared and the list sorted before filling, so each cell's Index is its
        // position in the sorted heroes list.
        HeroGrid.ClearItem(false);
        _uiController.SortHero();
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            if (!listMaxGrade.Contains(_uiController.GetEnterLobby.heroes[i].manidx))
            {
                ItemCellData tempData = new ItemCellData();
                tempData.heroCompanionData = _uiController.GetEnterLobby.heroes[i];
                tempData.Index = i;
                HeroGrid.AddItem(tempData, false);
            }
        }
        
        HeroGrid.UpdateAllCellData();

        // Buttons are collected after UpdateAllCellData, and EventDelegate.Set replaces each
        // onClick list with SuperPowerIconBtn.
        UIButton[] buttons = HeroGrid.GetComponentsInChildren<UIButton>();

        for (int i = 0; i < buttons.Length; i++)
        {
            EventDelegate.Set(buttons[i].onClick, SuperPowerIconBtn);
        }
    }



    private IEnumerator SetBackBtn()
    {
        // Waits one frame, so the rebinding happens after the Start calls of the same frame.
        yield return null;
        // Clearing first means the shared back button then calls only SelectBackBtn.
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {

        // Small popups are removed before this UI is popped.
        PopupManager.instance.RemoveSmallPops();
        _uiController.PopUI();
    }



	void Update()
	{
        // Polls each frame for a reply stored by PowerUPDlg.
        SuperEnchantingHeroReceiveUpdate();
	}

    public void SetIcons()
    {
        // Reads GetHeroList, not the lobby list used by Init. The enchant effect shows only when
        // entStep is past the normal enchant maximum.
        ServerCommon.HeroCompanion hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == uidx);
        if (hero.entStep > GameConstraints.MaxHeroNormalEnchant)
            SuperEnchantEffect.SetActive(true);
    }

    public void StartPowerUPBtn()
    {
        // Ignored while a request is in flight or a result is still being shown.
        if (bSuperEnchantTouch == false) return;
        if (CurrentSelectIcon == null)
        {
            // With no material chosen, a small popup appears 0.2 units above the pressed button.
            PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("Hero_Equip", 68), null, null,
                UIButton.current.transform.position + new Vector3(0, 0.2f, 0), 5f, -1);
            return;
        }
        ServerCommon.HeroCompanion hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == uidx);
        // Both heroes are looked up fresh by manidx, and the popup calls ReadyPopDlg when
        // confirmed.
        ServerCommon.HeroCompanion hero2 = _uiController.GetHeroList.heroes.Find(row => row.manidx == CurrentSelectIcon.heroCompanionData.manidx);
        PopupManager.instance.MakeSuperPowerUPReadyPopup(hero, hero2, ReadyPopDlg);
    }

    public void ReadyPopDlg()
    {
        ServerCommon.HeroCompanion hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == uidx);
        if (hero == null) return;

        // Picks the next rank's cost row: the row whose enchant_index equals the grade of idx and
        // whose rank is entStep + 1. For example, entStep 10 needs the rank 11 row; with no such
        // row nothing happens and the UI stays unlocked.
        ServerCommon.DataTables.HeroEnchantStats ranking = TableManagerCS.instance.HeroTable.enchantstats.Find(row => row.enchant_index == TableManagerCS.instance.HeroTable.GetGrade(idx) && row.rank == hero.entStep + 1);
        if (ranking == null) return;

        // The gold check uses the discounted price, not goldperone itself.
        int discountPrice = ManagerCS.instance.GetDiscountPrice(ranking.goldperone);
        if (_uiController._FinaceObject._Finance.gold < discountPrice)
        {
            // With too little gold, the popup offers the gold store and no lock is taken.
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("HeroUpgrade", 22), _uiController._FinaceObject.GoStoreGold);
            return;
        }

        // Payload order: target uidx, material manidx, a team-changed flag, the team list or null,
        // then usingTeamIdx.
        List<System.Object> objs = new List<System.Object>();
        objs.Add(uidx); //승급할 영웅의 uidx
        objs.Add(CurrentSelectIcon.heroCompanionData.manidx);

        // The lock goes on before sending so no other input can act while the request is pending.
        _uiController.BackBtnHold = true;
        _uiController.TopUIBtnHold = true;
        HoldCollider.SetActive(true);
        ManagerCS.instance.IsLock = true;
        bSuperEnchantTouch = false;

        // Compares each team slot with the teamManagementBeforeTeamSquad snapshot, which must have
        // at least as many teams and slots. The break leaves only the inner loop, but the flag
        // stays true.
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
        // Pet slots are compared only if no hero slot differed.
        for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
        {
            if (_uiController.bTeamManagementBackKeyNetworkCheck == true)
                break;
            for (int j = 0; j < _uiController.GetEnterLobby.teams[i].petList.Count; j++)
            {
                if (_uiController.GetEnterLobby.teams[i].petList[j].hsidx != _uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        // A snapshot index of -1 skips the usingTeamIdx comparison.
        if (_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1) == false)
        {
            if(_uiController.bTeamManagementBackKeyNetworkCheck == false)
            {
                if (_uiController.GetEnterLobby.usingTeamIdx != _uiController.teamManagementBeforeUsingTeamIdx)
                {
                    _uiController.bTeamManagementBackKeyNetworkCheck = true;
                }
            }
        }

        // When anything changed, the current teams travel with the request; otherwise null is sent
        // in that position.
        if (_uiController.bTeamManagementBackKeyNetworkCheck)
        {
            objs.Add(true);
            objs.Add(_uiController.GetEnterLobby.teams);
            objs.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            objs.Add(false);
            objs.Add(null);
            objs.Add(_uiController.GetEnterLobby.usingTeamIdx);
        }

        // PowerUPDlg receives the raw reply string.
        NetworkCS.instance.Connect(ServerCommon.PacketType.SuperEnchantingHeroRequestParameter, objs, PowerUPDlg, false);
    }

    private void PowerUPDlg(ref string p)
    {
        // The reply JSON is only stored here; Update does the work on the next frame.
        SuperEnchantingHeroResult = JsonConvert.DeserializeObject<ServerCommon.SuperEnchantingHeroResultParameter>(p);
        bSuperEnchantingHeroResult = true;
    }

    private void SuperEnchantingHeroReceiveUpdate()
    {
        if (bSuperEnchantingHeroResult)
        {
            // The flag is cleared first so the reply is applied once, and input stays closed while
            // it is handled.
            bSuperEnchantingHeroResult = false;
            bSuperEnchantTouch = false;
            
            // The success path runs only when CheckNetworkError returns true and
            // IsDiscountEventSync also returns true. Every other outcome releases the lock so the
            // player can retry.
            if (NetworkCS.CheckNetworkError() == true)
            {
                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.SuperEnchantingHeroRequestParameter, SuperEnchantingHeroResult.bSync, SuperEnchantingHeroResult.dfInfo) == true)
                {
                    // The consumed heroes are removed, then the target's entry, keyed by its
                    // previous manidx, is replaced with the post-enchant info.
                    _uiController.RemoveHeros(SuperEnchantingHeroResult.erasedheromanidxlist.value);
                    _uiController.SetHero(SuperEnchantingHeroResult.hero_previnfo.manidx, SuperEnchantingHeroResult.hero_postinfo);
                    for (int i = 0; i < FusionEffect.Length; i++)
                    {
                        // Turning the effect off and on restarts it each time.
                        FusionEffect[i].SetActive(false);
                        FusionEffect[i].SetActive(true);
                        FusionAni[i].GetComponent<Spin>().enabled = true;
                        FusionAni[i].GetComponent<TweenScale>().enabled = true;
                    }
                    // The lock stays on until the popup appears 2.3 seconds later.
                    StartCoroutine(MakeSuccessPopup(2.3f));
                    ManagerCS.instance.RenewalGuideQuestUpdate();
                }
                else
                {
                    bSuperEnchantTouch = true;
                    _uiController.BackBtnHold = false;
                    _uiController.TopUIBtnHold = false;
                    HoldCollider.SetActive(false);
                    ManagerCS.instance.IsLock = false;
                }
            }
            else
            {
                bSuperEnchantTouch = true;
                _uiController.BackBtnHold = false;
                _uiController.TopUIBtnHold = false;
                HoldCollider.SetActive(false);
                ManagerCS.instance.IsLock = false;
            }
        }
    }

    IEnumerator MakeSuccessPopup(float sec)
    {
        yield return new WaitForSeconds(sec);
        // The popup's callback, BackBtn, closes this UI.
        PopupManager.instance.MakeSuperPowerUPPopup(SuperEnchantingHeroResult.hero_previnfo, SuperEnchantingHeroResult.hero_postinfo, BackBtn);
        bSuperEnchantTouch = true;
        _uiController.BackBtnHold = false;
        _uiController.TopUIBtnHold = false;
        HoldCollider.SetActive(false);
        ManagerCS.instance.IsLock = false;
    }

    public void BackBtn()
    {
        _uiController.PopUI();
    }

    public void SuperPowerUpBtn()
    {
        // Reads the icon from the button that fired this click.
        if (bSuperEnchantTouch == false) return;
        // 아이콘 경단 클릭시 호출.
        IconManage icon = UIButton.current.GetComponent<IconManage>();

                // A hero in any team is refused: message 72 for Arena teams, 73 for the others.
                for (int i = 0; i < _uiController.GetEnterLobby.teams.Count; i++)
                {
                    if (_uiController.GetEnterLobby.teams[i].teamType == TeamType.Arena)
                    {
                        if (_uiController.GetEnterLobby.teams[i].herolist.Find(row => row.hsidx == icon.uidx) != null)
                        {
                            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("hero_Equip", 72));
                            return;
                        }
                    }
                    else
                    {
                        if (_uiController.GetEnterLobby.teams[i].herolist.Find(row => row.hsidx == icon.uidx) != null)
                        {
                            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("hero_Equip", 73));
                            return;
                        }
                    }
                }
            

        // Icons in FusionLeft state are never marked selected.
        if (icon._State != IconState.FusionLeft)
        {
            icon.IsSelected = true;
        }
    }

    //*** 기준이될 좌측 아이콘 셋팅 ***//
    public void CheckSetHero()
    {
        // Looks the hero up by manidx in GetHeroList.
        ServerCommon.HeroCompanion hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == uidx); //매니지로 아이디체크
        if (hero.entStep > GameConstraints.MaxHeroNormalEnchant)
            SuperEnchantEffect.SetActive(true);

        LeftStars.SetActive(true);
        if (hero != null)
        {
            // The star sprite comes from the hero's maxlv and c_grade, and MakePixelPerfect
            // resizes it to that sprite.
            LeftStars.GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, hero.maxlv, hero.c_grade);
        }
        LeftStars.GetComponent<UISprite>().MakePixelPerfect();
    }

    void ResetRightSelect()
    {
        for (int i = 0; i < HeroIconList.Count; i++ )
        {
            if (HeroIconList[i]._State == IconState.FusionRight)
                HeroIconList[i].SetState(IconState.None);
        }
    }

    /// <summary>
    /// Starts false, so the first SortLevel call switches to ascending.
    /// </summary>
    bool bSortLevelUptoDown = false;
    public void SortLevel()
    {
        // Every child is activated first, because GetComponentsInChildren without includeInactive
        // skips inactive objects.
        Transform childT = ListGrid.transform;
        for (int i = 0; i < childT.childCount; i++)
        {
            childT.GetChild(i).gameObject.SetActive(true);
        }


        IconManage[] objs = ListGrid.GetComponentsInChildren<IconManage>();

        bSortLevelUptoDown = !bSortLevelUptoDown;

        string type1 = string.Empty;
        string type2 = string.Empty;
        string type3 = string.Empty;
        for (int i = 0; i < objs.Length; i++)
        {
            // The name key is state + grade + level + idx + uidx, and the grid sorts
            // alphabetically by it. Example: a None-state icon, grade 3 ascending, level 7
            // ascending, idx 5001, uidx 42 is named "01__3_07_5001_42". Descending level uses 100
            // − level, so level 7 gives "_93" and higher levels sort first.
            if (bSortLevelUptoDown)
                type1 = "_" + string.Format("{0:00}", objs[i].level);
            else
                type1 = "_" + (100 - objs[i].level);

            if (bSortGradeUptoDown)
                type2 = "_" + objs[i].grade;
            else
                type2 = "_" + (100 - objs[i].grade);

            // Icons in any state other than None get "00_", which puts them ahead of the "01_"
            // icons.
            if (objs[i]._State != IconState.None)
                type3 = "00_";
            else
                type3 = "01_";
            
            objs[i].gameObject.name = type3 + type2 + type1 + "_" + objs[i].idx + "_" + objs[i].uidx;
        }

        if (bSortLevelUptoDown)
        {
            // The arrow's rotation shows the current level direction.
            SortLevelArrow.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
        }
        else
        {
            SortLevelArrow.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        }

        // The scroll view is reset and its spring disabled, then sorting is set to Alphabetic so
        // Reposition orders by the new names.
        ListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        ListGrid.transform.parent.GetComponent<UIScrollView>().DisableSpring();
        ListGrid.sorting = UIGrid.Sorting.Alphabetic;
        // The layout is wrapped at once and again 0.1 seconds later, after a full reposition.
        StartCoroutine(RepositionIcon(0.1f));
        ListGrid.GetComponent<WrapContentCustom>().WrapContent();
    }

    private IEnumerator RepositionIcon(float sec)
    {
        yield return new WaitForSeconds(sec);
        Transform _t = ListGrid.transform;
        for (int i = 0; i < _t.childCount; i++)
        {
            // Children are activated again before Reposition and WrapContent run.
            _t.GetChild(i).gameObject.SetActive(true);
        }
        ListGrid.Reposition();
        ListGrid.GetComponent<WrapContentCustom>().WrapContent();
    }

    public void SortGrade()
    {
        Transform childT = ListGrid.transform;
        for (int i = 0; i < childT.childCount; i++)
        {
            childT.GetChild(i).gameObject.SetActive(true);
        }


        IconManage[] objs = ListGrid.GetComponentsInChildren<IconManage>();

        // Flips the grade direction; the level direction is kept, and the name key is built as in
        // SortLevel.
        bSortGradeUptoDown = !bSortGradeUptoDown;


        string type1 = string.Empty;
        string type2 = string.Empty;
        string type3 = string.Empty;

        Debug.Log("objs.Length : " + objs.Length);

        for (int i = 0; i < objs.Length; i++)
        {
            if (bSortLevelUptoDown)
                type1 = "_" + string.Format("{0:00}", objs[i].level);
            else
                type1 = "_" + (100 - objs[i].level);


            if (bSortGradeUptoDown)
                type2 = "_" + objs[i].grade;
            else
                type2 = "_" + (100 - objs[i].grade);

            if (objs[i]._State != IconState.None)
                type3 = "00_";
            else
                type3 = "01_";

            objs[i].gameObject.name = type3 + type2 + type1 + "_" + objs[i].idx + "_" + objs[i].uidx;
        }


                   
        if (bSortGradeUptoDown)
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
        }
        else
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        }

        ListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        ListGrid.transform.parent.GetComponent<UIScrollView>().DisableSpring();
        ListGrid.sorting = UIGrid.Sorting.Alphabetic;
        StartCoroutine(RepositionIcon(0.1f));
        ListGrid.GetComponent<WrapContentCustom>().WrapContent();
    }

    public void SortGrade2()
    {
        Transform childT = ListGrid.transform;
        for (int i = 0; i < childT.childCount; i++)
        {
            childT.GetChild(i).gameObject.SetActive(true);
        }


        IconManage[] objs = ListGrid.GetComponentsInChildren<IconManage>();

        // Builds the same keys as SortGrade but repositions at once, without resetting the scroll
        // view or wrapping content.
        bSortGradeUptoDown = !bSortGradeUptoDown;


        string type1 = string.Empty;
        string type2 = string.Empty;
        string type3 = string.Empty;

        for (int i = 0; i < objs.Length; i++)
        {
            if (bSortLevelUptoDown)
                type1 = "_" + string.Format("{0:00}", objs[i].level);
            else
                type1 = "_" + (100 - objs[i].level);

            if (bSortGradeUptoDown)
                type2 = "_" + objs[i].grade;
            else
                type2 = "_" + (100 - objs[i].grade);

            if (objs[i]._State != IconState.None)
                type3 = "00_";
            else
                type3 = "01_";

            objs[i].gameObject.name = type3 + type2 + type1 + "_" + objs[i].idx + "_" + objs[i].uidx;
        }



        if (bSortGradeUptoDown)
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
        }
        else
        {
            SortGradeArrow.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
        }


        ListGrid.sorting = UIGrid.Sorting.Alphabetic;
        ListGrid.Reposition();
    }

    public void SuperPowerIconBtn()
    {
        // Clicking the selected icon again clears the selection, the right model and the stars.
        if (CurrentSelectIcon == UIButton.current.GetComponent<NewIconManage>())
        {
            CurrentSelectIcon.SetState(IconState.None);
            CurrentSelectIcon = null;
            _ModelViewRight.DestroyModel();
            RightStars.SetActive(false);
            RightStars.GetComponent<UISprite>().MakePixelPerfect();
        }
        else
        {
            // The previous icon returns to None, so at most one icon is in PowerUP state.
            if (CurrentSelectIcon != null)
                CurrentSelectIcon.SetState(IconState.None);

            CurrentSelectIcon = UIButton.current.GetComponent<NewIconManage>();

            ServerCommon.HeroCompanion hero = CurrentSelectIcon.m_heroCompanionData;
            RightStars.SetActive(true);
            if (hero != null)
            {
                // The stars use m_heroCompanionData, while the model below is built from
                // heroCompanionData.
                RightStars.GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, hero.maxlv, hero.c_grade);
            }
            RightStars.GetComponent<UISprite>().MakePixelPerfect();
            _ModelViewRight.DestroyModel();
            CurrentSelectIcon.SetState(IconState.PowerUP);
            _ModelViewRight.MakeSimpleModel(CurrentSelectIcon.heroCompanionData.idx, CurrentSelectIcon.heroCompanionData.costidx, CurrentSelectIcon.heroCompanionData.cosmanidx, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
        }
    }
}
