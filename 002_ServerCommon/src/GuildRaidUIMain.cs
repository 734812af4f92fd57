/*
 * Drives a guild raid lobby screen from the ready-combat result that the shared UIController
 * holds, and chooses between a floor-climbing view and a boss view. Awake caches that result, the
 * icon and list-item prefabs and the guild index. Start then calls initRaidInfo once, which fills
 * the left and right panels for the chosen state. Floor clicks, popup buttons and the challenge
 * button all read the same cached result. The challenge button sends a start-combat request, and
 * the NetworkRev coroutine polls the reply that RevDelegate stores, then hands the dungeon,
 * player, buff and leader data to ManagerCS before loading the raid map.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using ServerCommon.GuildConquest;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.GuildRaidTable;
using Newtonsoft.Json;

/// <summary>
/// Screen modes used by SetGuildRaidMainState; the field starts at None so that the first call with
/// Default or Boss is never skipped by the same-state check.
/// </summary>
public enum GuildRaidUIMainState
{
    Default = 0,
    Boss,
    None,
}

public class GuildRaidUIMain : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds the left panel for the Default (floor) view and index 1 the one for the Boss
    /// view; RightInfo uses the same split, and both arrays need two assigned objects because every
    /// state change touches both slots.
    /// </summary>
    public GameObject[] LeftInfo = new GameObject[2];
    public GameObject[] RightInfo = new GameObject[2];
    public GameObject RightObject;
    public GameObject RaidFloorPopup;       // 층별 상세보기
    public GameObject RaidBuffPopup;        // 버프 상세보기
    public GameObject RaidHelpPopup;
    /// <summary>
    /// Found in Awake and used by nearly every method, so its lookup has to succeed for the screen
    /// to work.
    /// </summary>
    private UIController _uiController;

    /// <summary>
    /// Reused argument list for the start-combat request; it is cleared before each send and filled
    /// in the order guild index, floor, team index.
    /// </summary>
    private List<object> packet = new List<object>();

    private GameObject tMonsterIcon;        // 몬스터 아이콘
    private GameObject tFloorIcon;          // 플로어 아이콘
    private GameObject tBattleJoinIcon;     // 플레이어 아이콘
    private GameObject tInfo;               // 층별 상세보기 info
    private GameObject tBuffInfo;           // 버프 상세보기 info

    /// <summary>
    /// Cached reference to the controller's ready-combat result; all panels read floors, members,
    /// scores, buffs and season time from it.
    /// </summary>
    private ReadyGuildRaidCombatResultParameter GetReadyGuildRaidCombatResult;
    private int nGuildIdx;
    /// <summary>
    /// Current view mode; SetGuildRaidMainState compares against it and returns early, so the
    /// panels for a given mode are built at most once.
    /// </summary>
    private GuildRaidUIMainState _GuildRaidUIMainState = GuildRaidUIMainState.None;
    /// <summary>
    /// Boss name objects under LeftInfo[1]/bossname, filled lazily on the first ShowBossName call
    /// and reused after that.
    /// </summary>
    List<GameObject> liNames = new List<GameObject>();          // 보스 name list
    /// <summary>
    /// Buff row picked by initBossBuffInfo; NetworkRev copies its rates into ManagerCS when a
    /// combat starts, or uses a placeholder with buffIdx -1 if it is still null.
    /// </summary>
    private GuildRaidBuff curBuff;
    /// <summary>
    /// True while one of the three popups is open; Update ignores Escape while it is set, and each
    /// Close method clears it.
    /// </summary>
    private bool bOpenPopup = false;        // 팝업 open 상태

    /// <summary>
    /// Runs before Start, so the prefabs, the guild index and the cached result are ready when
    /// initRaidInfo builds the panels.
    /// </summary>
    void Awake()
    {
        try
        {
            // A failed lookup is only logged here, which leaves _uiController null for every later
            // use.
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        tMonsterIcon = Resmanager.Load("UI/Icon/New_IconGuildRaidMonster", "prefab") as GameObject;
        tFloorIcon = Resmanager.Load("UI/Icon/New_IconFloor", "prefab") as GameObject;
        tBattleJoinIcon = Resmanager.Load("UI/Icon/New_IconGuildRaid", "prefab") as GameObject;
        tInfo = Resmanager.Load("UI/ListItem/New_GuildRaidInfo", "prefab") as GameObject;
        tBuffInfo = Resmanager.Load("UI/ListItem/New_GuildRaidBuffInfo", "prefab") as GameObject;

        // The guild index is captured once here and is sent later in the start-combat packet and
        // stored in ManagerCS.GuildIdx.
        nGuildIdx = NetworkCS.iGuildIdx;

        // Start reads this field, so it must be set in Awake or initRaidInfo has nothing to build
        // from.
        GetReadyGuildRaidCombatResult = _uiController.ReadyGuildRaidCombatResult;
    }

    /// <summary>
    /// Builds the panels first, then shows the mission notice, then starts the coroutine that takes
    /// over the back button.
    /// </summary>
    void Start()
    {
        initRaidInfo();


        ManagerCS.instance.MissionNoticePopup(); // 미션 안내 팝업
        StartCoroutine(SetBackBtn());
    }

    /// <summary>
    /// Waits one frame, then strips every onClick handler from the shared back button and makes
    /// SelectBackBtn the only one, so handlers added to that button before this runs no longer
    /// fire.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// If the screen below this one on the controller's PreState stack is the raid lobby, it
    /// switches back to it with ChangeUI2; otherwise it pops this UI like Escape does.
    /// </summary>
    public void SelectBackBtn()
    {
        if (_uiController.PreState.Peek() == UIState.GuildRaidLobby)
        {
            _uiController.ChangeUI2(UIState.GuildRaidLobby, true);
        }
        else
        {
            _uiController.PopUI();
        }
    }

    /// <summary>
    /// Escape closes the screen only when no popup is open, no tutorial is running and the chat UI
    /// has not claimed this key press.
    /// </summary>
    void Update()
    {
        // ESC키 클릭시 취소
        if (Input.GetKeyDown( KeyCode.Escape) && !bOpenPopup)
        {
            if ((TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None))
                return;

            // The chat flag consumes a single Escape: it is reset and the screen stays open, so
            // only the next press pops the UI.
            if (_uiController != null && _uiController.GetChatUIEscapeFlag())
            {
                _uiController.SetChatUIEscapeFlag(false);
                return;
            }

            _uiController.PopUI();
        } 
    }

    /// <summary>
    /// bBoss from the server result picks the mode; this is the only caller of
    /// SetGuildRaidMainState shown here.
    /// </summary>
    void initRaidInfo()
    {
        if (GetReadyGuildRaidCombatResult.bBoss)
            SetGuildRaidMainState(GuildRaidUIMainState.Boss);
        else
            SetGuildRaidMainState(GuildRaidUIMainState.Default);
    }

    /// <summary>
    /// Switches the view by hiding both left and right panel pairs, building the content for the
    /// new mode, and then showing slot 0 (Default) or slot 1 (Boss).
    /// </summary>
    void SetGuildRaidMainState(GuildRaidUIMainState _st)
    {
        if (_GuildRaidUIMainState == _st)
            return;

        _GuildRaidUIMainState = _st;
        // Finds the tower category row for the season's tower type; its name, id and maxfloor
        // drive the Default builders, and maxfloor also drives the floor bar in Boss mode.
        GuildTowerCateList data = TableManagerCS.instance.GuildRaidTable.towercatelist.Find(row => row.cateid == GetReadyGuildRaidCombatResult.seasonInfo.towerType);

        // Both pairs are hidden first so that only the pair for the chosen mode stays visible
        // afterwards.
        LeftInfo[0].SetActive(false);
        LeftInfo[1].SetActive(false);

        RightInfo[0].SetActive(false);
        RightInfo[1].SetActive(false);

        // Default fills floor title and time, monsters, score tiers, the floor bar and the current
        // floor's guild stats; Boss fills boss info, the active buff and the same floor bar.
        switch (_st)
        {
            case GuildRaidUIMainState.Default:
                initFloorInfo(data.towerName);
                initMonsterList(data.cateid);
                initScoreList(data.cateid, data.maxfloor);
                initBattleProgress(data.maxfloor);
                initGuildBattleInfo(GetReadyGuildRaidCombatResult.floor);

                LeftInfo[0].SetActive(true);
                RightInfo[0].SetActive(true);
                break;
            case GuildRaidUIMainState.Boss:
                initBossInfo();
                initBossBuffInfo();
                initBattleProgress(data.maxfloor);

                LeftInfo[1].SetActive(true);
                RightInfo[1].SetActive(true);
                break;
        }
    }

    // 첫화면 몬스터 목록 Init
    void initMonsterList(int _cate)
    {
        // The scroll view object is looked up but not used; monster icons are added only as
        // children of the Grid.
        GameObject sview = LeftInfo[0].transform.FindChild("back/monsterList/Scroll View").gameObject;
        GameObject grid = LeftInfo[0].transform.FindChild("back/monsterList/Scroll View/Grid").gameObject;

        // Picks the tower row whose category and floor match the player's current floor, stopping
        // at the first match; the code after the loop needs such a row to exist.
        GuildTowerList data = null;
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.towerlist.Count; i++)
        {
            if (TableManagerCS.instance.GuildRaidTable.towerlist[i].twcate == _cate &&
                TableManagerCS.instance.GuildRaidTable.towerlist[i].twfloor == GetReadyGuildRaidCombatResult.floor)
            {
                data = TableManagerCS.instance.GuildRaidTable.towerlist[i];
                break;
            }
        }

        List<int> liMonster = new List<int> { data.monster1, data.monster2, data.monster3,
                                                data.monster4, data.monster5, data.monster6 };

        // Each of the six monster slots gets an icon only if its hero id is non-zero, so a floor
        // with three monsters shows three icons.
        for (int i = 0; i < liMonster.Count(); i++)
        {
            if (liMonster[i] != 0)
            {
                GameObject addMonster = NGUITools.AddChild(grid, tMonsterIcon);
                addMonster.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128,
                                            TableManagerCS.instance.HeroTable.GetResName(liMonster[i]));
            }
        }
    }

    // 첫화면 점수 목록 Init
    void initScoreList(int _cate, int _maxfloor)
    {
        // Labels under scoreList must be named "1" to "6"; each matching score row fills the label
        // whose name is the running count.
        GameObject scoreList = LeftInfo[0].transform.FindChild("back/scoreList").gameObject;

        // count numbers the floorScore rows that match the tower type and current floor, in table
        // order, and the loop stops once six have been filled.
        int count = 0;
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.floorScore.Count; i++)
        {
            if ((TableManagerCS.instance.GuildRaidTable.floorScore[i].towertype == _cate) &&
                (TableManagerCS.instance.GuildRaidTable.floorScore[i].floor == GetReadyGuildRaidCombatResult.floor))
            {
                count++;

                // The first and the sixth tier show one member count with format 56; tiers two to
                // five show a range with format 57, from this row's needMembers up to one less
                // than the next row's, e.g. needMembers 5 followed by 10 gives "5" to "9".
                if (count == 1 || count >= 6)
                {
                    scoreList.transform.FindChild(count.ToString()).GetComponent<UILabel>().text = 
                        SSLocalization.Format("GuildRaidUI", 56,
                        TableManagerCS.instance.GuildRaidTable.floorScore[i].needMembers);
                }
                else
                {
                    // Reads floorScore[i + 1], so the row right after each middle tier is expected
                    // to be the next tier of the same tower and floor.
                    scoreList.transform.FindChild(count.ToString()).GetComponent<UILabel>().text = 
                        SSLocalization.Format("GuildRaidUI", 57,
                        TableManagerCS.instance.GuildRaidTable.floorScore[i].needMembers,
                        TableManagerCS.instance.GuildRaidTable.floorScore[i + 1].needMembers - 1);
                }

                scoreList.transform.FindChild(count.ToString() + "/Label").GetComponent<UILabel>().text = 
                    SSLocalization.Format("GuildRaidUI", 58,
                    TableManagerCS.instance.GuildRaidTable.floorScore[i].scores.ToString("#,##0"));
            }

            // The count check sits outside the match test, so the loop also ends on a non-matching
            // row once the sixth tier is done.
            if (count >= 6)
                break;
        }
    }

    // 첫화면 층수 정보 Init
    void initFloorInfo(string _towername)
    {
        // Title shows the tower name with the player's current floor number.
        LeftInfo[0].transform.FindChild("floor").GetComponent<UILabel>().text = 
            SSLocalization.Format("GuildRaidUI", 50,
            _towername, GetReadyGuildRaidCombatResult.floor);

        // remainTimes is a number of seconds; for example 93784 gives 1 day 2 hours, shown with
        // format 48 as days and hours, while 7380 gives 0 days and is shown with format 49 as 2
        // hours 3 minutes.
        TimeSpan ts = new TimeSpan(0, 0, GetReadyGuildRaidCombatResult.seasonInfo.remainTimes);
        if (ts.Days <= 0)
        {
            LeftInfo[0].transform.FindChild("time/Label").GetComponent<UILabel>().text = 
                SSLocalization.Format("GuildRaidUI", 49,
                ts.Hours, ts.Minutes);
        }
        else
        {
            LeftInfo[0].transform.FindChild("time/Label").GetComponent<UILabel>().text = 
                SSLocalization.Format("GuildRaidUI", 48,
                ts.Days, ts.Hours);
        }
    }

    // 우측 층수 표시 init
    void initBattleProgress(int _maxfloor)
    {
        // Builds the horizontal floor bar: one icon per floor, the player's own marker on the
        // current floor, up to five other guild members per floor, then sorts the bar and scrolls
        // it toward the player.
        GameObject sview = RightObject.transform.FindChild("GuildRaidBar/Scroll View").gameObject;
        GameObject grid = RightObject.transform.FindChild("GuildRaidBar/Scroll View/Grid").gameObject;

        string _iconName = string.Empty;
        // The boss sprite name is "g_boss_" plus the tower type, with 4 added when IsExSatan is
        // true; for tower type 2 that gives "g_boss_2" or "g_boss_6".
        if (IsExSatan())
            _iconName = ("g_boss_" + (GetReadyGuildRaidCombatResult.seasonInfo.towerType + 4));
        else
            _iconName = ("g_boss_" + GetReadyGuildRaidCombatResult.seasonInfo.towerType);

        // "1_EndFloor" is a child that already exists in the grid; it shows the boss and, through
        // SortFloorByNumber, always ends up after the numbered floors.
        grid.transform.FindChild("1_EndFloor/Boss").GetComponent<UISprite>().spriteName = _iconName;

        Vector3 movePosition = Vector3.zero;

        // Scroll offsets in pixels for the case analysis below; cell width gives the distance per
        // floor beyond the first steps.
        int _offset1 = -60;     // floor ~ floor end offset (2floor)
        int _offset2 = -140;    // floor ~ floor end offset (end floor)

        // Negated cell width, so moving one cell per floor shifts the scroll view to the left.
        int _celOffset = (int)grid.transform.GetComponent<UIGrid>().cellWidth * -1;
        
        // The player's avatar comes from the first hero of the team in use, resolved through
        // SearchHSIdx; the lookup is repeated to read the cosmetic index as well.
        int HSIdx = SearchHSIdx(_uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx).idx;
        long HSCosmanIdx = SearchHSIdx(_uiController.GetHeroList.teams.Find(row => row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx).cosmanidx;
        string _avaterIcon = ManagerCS.instance.GetHeroCostumeIcon(HSIdx, 0, HSCosmanIdx);

        // Floors run from 1 to _maxfloor while i runs from 0, so floor number is always i + 1
        // below.
        for (int i = 0; i < _maxfloor; i++)
        {
            GameObject floorIcon = NGUITools.AddChild(grid, tFloorIcon);

            GameObject guildGrid = floorIcon.transform.FindChild("guildGrid").gameObject;
            GameObject myGrid = floorIcon.transform.FindChild("myGrid").gameObject;

            // The "0_<floor>" name is what SortFloorByNumber and SelectFloorInfoBtn parse to get
            // the floor number back.
            floorIcon.name = "0_" + (i+1);

            // Each icon first gets its highlight tween, scale, color and effect reset to the idle
            // look; only the player's floor turns them back on.
            floorIcon.transform.FindChild("floor").GetComponent<TweenScale>().enabled = false;
            floorIcon.transform.FindChild("floor").GetComponent<TweenColor>().enabled = false;
            floorIcon.transform.FindChild("floor").localScale = Vector3.one;
            floorIcon.transform.FindChild("floor").GetComponent<UILabel>().color = floorIcon.transform.FindChild("floor").GetComponent<TweenColor>().from;
            floorIcon.transform.FindChild("effect").gameObject.SetActive(false);

            // The player's floor gets the "me" sprite, the active tweens and the player's own
            // marker in myGrid, and it also sets the scroll target.
            if (GetReadyGuildRaidCombatResult.floor == (i + 1))             // 플레이어 위치 floor
            {
                floorIcon.transform.FindChild("floor").GetComponent<TweenScale>().enabled = true;
                floorIcon.transform.FindChild("floor").GetComponent<TweenColor>().enabled = true;
                floorIcon.transform.FindChild("effect").gameObject.SetActive(true);
                floorIcon.transform.GetComponent<UISprite>().spriteName = "guild_bar_me";

                GameObject addJoin = NGUITools.AddChild(myGrid, tBattleJoinIcon);
                addJoin.transform.FindChild("default").gameObject.SetActive(false);
                addJoin.transform.FindChild("me").gameObject.SetActive(true);

                addJoin.transform.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _avaterIcon);

                // When the player is on the top floor, the end-floor cell also takes the "me"
                // sprite.
                if (GetReadyGuildRaidCombatResult.floor == _maxfloor)
                    grid.transform.FindChild("1_EndFloor").GetComponent<UISprite>().spriteName = "guild_bar_me";

                // Scroll target by floor, e.g. with cell width 100 and 10 floors: floor 1 stays at
                // 0, floor 2 (i = 1) moves -60, floor 5 (i = 4) moves -60 + -100 * 3 = -360, and
                // floor 10 (i = 9) moves -140 + -100 * 8 = -940.
                if (GetReadyGuildRaidCombatResult.floor == 1)                   // offset1 >> 0
                {
                    movePosition.x += 0;                 // 처음은 움직이지 않음.
                }
                else if (GetReadyGuildRaidCombatResult.floor == 2)              // offset1 >> 1
                {
                    movePosition.x += ((_offset1) * i);
                }
                else if (GetReadyGuildRaidCombatResult.floor == _maxfloor)      // offset2
                {
                    movePosition.x += ((_offset2) + (_celOffset * (i - 1)));    // i가 0부터 시작하므로 차이가 나 (i - 1)로 계산
                }
                else
                {
                    movePosition.x += ((_offset1) + (_celOffset * (i - 1)));
                }
            }
            else if (GetReadyGuildRaidCombatResult.floor < (i+1))           // 다음 층
                floorIcon.transform.GetComponent<UISprite>().spriteName = "guild_bar";
            else if (GetReadyGuildRaidCombatResult.floor > (i + 1))         // 통과한 층
            {
                // Floors below the player's floor are drawn as cleared.
                floorIcon.transform.GetComponent<UISprite>().spriteName = "guild_bar_clear";
                // On the top floor this sets the end cell back to "guild_bar" whenever a cleared
                // floor is processed, which happens on every pass before the player's own icon is
                // reached.
                if (GetReadyGuildRaidCombatResult.floor == _maxfloor)
                    grid.transform.FindChild("1_EndFloor").GetComponent<UISprite>().spriteName = "guild_bar";
            }

            floorIcon.transform.FindChild("floor").GetComponent<UILabel>().text = 
                SSLocalization.Format("GuildRaidUI", 79, (i + 1));

            // Every floor icon routes clicks to SelectFloorInfoBtn, which reads the clicked icon's
            // name to know which floor was chosen.
            UIEventTrigger _trigger = floorIcon.transform.GetComponent<UIEventTrigger>();
            EventDelegate.Set(_trigger.onClick, SelectFloorInfoBtn);

            // Member markers start at the prefab panel depth and each one adds 1, so later markers
            // on a floor draw above earlier ones.
            int _offsetDepth = tBattleJoinIcon.GetComponent<UIPanel>().depth;

            int personCount = 0;
            string avatarIcon = null;
            // Scans the whole member list for each floor; the entry whose name equals the player's
            // nickname is skipped because the player is already drawn in myGrid.
            for (int j = 0; j < GetReadyGuildRaidCombatResult.memberList.Count; j++)        // 길드원 위치 floor
            {
                if (GetReadyGuildRaidCombatResult.memberList[j].name.Equals(_uiController.GetEnterLobby.primeInfo.nickname))
                    continue;

                if (GetReadyGuildRaidCombatResult.memberList[j].floor == (i + 1))
                {
                    GameObject addJoin = NGUITools.AddChild(guildGrid, tBattleJoinIcon);
                    addJoin.name = GetReadyGuildRaidCombatResult.memberList[j].name;
                    addJoin.transform.FindChild("default").gameObject.SetActive(true);
                    addJoin.transform.FindChild("me").gameObject.SetActive(false);

                    // Each member marker is named after the member and loads its avatar from the
                    // member's avatar index and leader costume index.
                    addJoin.transform.GetComponent<UIPanel>().depth = _offsetDepth;

                    avatarIcon = ManagerCS.instance.GetHeroCostumeIcon(GetReadyGuildRaidCombatResult.memberList[j].avatarIdx,
                                                                    GetReadyGuildRaidCombatResult.memberList[j].leaderHero_cosidx, 0);
                    addJoin.transform.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, avatarIcon);
                    _offsetDepth += 1;
                    personCount += 1;
                }

                // Stops after five markers on this floor; further members on the same floor are
                // not drawn.
                if (personCount >= 5)
                    break;
            }
        }

        // Custom sort by floor number keeps the icons in floor order with the end floor last, and
        // repositionNow lays them out on the grid's next update.
        grid.transform.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Custom;
        grid.transform.GetComponent<UIGrid>().onCustomSort = SortFloorByNumber;
        grid.transform.GetComponent<UIGrid>().repositionNow = true;

        // Applies the offset worked out for the player's floor, which scrolls the bar toward the
        // player's position.
        sview.transform.GetComponent<UIScrollView>().MoveRelative(movePosition);
    }

    // 우측 층별 클릭 이벤트
    void SelectFloorInfoBtn()
    {
        // Gets the floor number from the clicked icon name, e.g. "0_7" gives 7.
        string floor = UIEventTrigger.current.name;
        floor = floor.Replace("0_", string.Empty);
        int _floor = int.Parse(floor);

        GameObject grid = RightObject.transform.FindChild("GuildRaidBar/Scroll View/Grid").gameObject;

        // Starts at child index 1 and compares the child index with the floor number, turning on
        // the highlight for the matching child and resetting all the others to the idle look.
        for (int i = 1; i < grid.transform.childCount; i++)
        {
            if (_floor == i)
            {
                grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenScale>().enabled = true;
                grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenColor>().enabled = true;
                grid.transform.GetChild(i).transform.FindChild("effect").gameObject.SetActive(true);
            }
            else
            {
                grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenScale>().enabled = false;
                grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenColor>().enabled = false;
                grid.transform.GetChild(i).transform.FindChild("floor").localScale = Vector3.one;
                grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<UILabel>().color =
                    grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenColor>().from;
                grid.transform.GetChild(i).transform.FindChild("effect").gameObject.SetActive(false);
            }
        }

        // If the floor info list has no more entries than the clicked floor number, the buff panel
        // is shown; otherwise that floor's guild stats are shown. For example, with 3 entries,
        // floors 1 and 2 show stats and floors 3 and up show the buff.
        if ( GetReadyGuildRaidCombatResult.guildRaidFloorInfoList.Count <= _floor)     // 깨지지 않은 층
        {
            initBossBuffInfo();

            RightInfo[0].SetActive(false);
            RightInfo[1].SetActive(true);
        }
        else                                                                    // 깨진 층
        {
            initGuildBattleInfo(_floor);

            RightInfo[0].SetActive(true);
            RightInfo[1].SetActive(false);
        }
    }

    // 선택한 층 정보 Init (길드 점수, 길드 인원)
    void initGuildBattleInfo(int floorNum)
    {
        // floorNum is 1-based, so floor 1 reads entry 0 of guildRaidFloorInfoList.
        int _score = GetReadyGuildRaidCombatResult.guildRaidFloorInfoList[floorNum - 1].scores;
        int _people = GetReadyGuildRaidCombatResult.guildRaidFloorInfoList[floorNum - 1].clrMembers;

        RightInfo[0].transform.FindChild("infofloor").GetComponent<UILabel>().text =
            SSLocalization.Format("GuildRaidUI", 127, (floorNum));
        RightInfo[0].transform.FindChild("score/Label").GetComponent<UILabel>().text =
            SSLocalization.Format("GuildRaidUI", 58, _score.ToString("#,##0"));
        RightInfo[0].transform.FindChild("people/Label").GetComponent<UILabel>().text =
            SSLocalization.Format("GuildRaidUI", 59, _people);
    }

    // 보스 정보 Init 
    void initBossInfo()
    {
        // Grid is looked up but not used; this method fills only the left boss panel.
        GameObject grid = RightObject.transform.FindChild("GuildRaidBar/Scroll View/Grid").gameObject;

        string _iconName = string.Empty;
        // Same sprite rule as the floor bar: "g_boss_" plus the tower type, plus 4 when IsExSatan
        // is true.
        if (IsExSatan())
            _iconName = ("g_boss_" + (GetReadyGuildRaidCombatResult.seasonInfo.towerType + 4));
        else
            _iconName = ("g_boss_" + GetReadyGuildRaidCombatResult.seasonInfo.towerType);

        LeftInfo[1].transform.FindChild("bossimage").GetComponent<UISprite>().spriteName = _iconName;

        // boss name
        int _name = 0;
        // The boss name slot is the 1-based position of the matching tower category, plus 4 when
        // IsExSatan is true; a match at index 1 gives 2, or 6. If several rows match, the last one
        // wins; with no match it stays 0, which hides every name.
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.towercatelist.Count; i++)
        {
            if (TableManagerCS.instance.GuildRaidTable.towercatelist[i].cateid == GetReadyGuildRaidCombatResult.seasonInfo.towerType)
            {
                if (IsExSatan())
                    _name = i + 4 + 1;
                else
                    _name = i + 1;
            }
        }

        ShowBossName(_name);

        // my rank
        string _rank = string.Empty;
        // guildRewardMaxIdx is cast to RewardGrade; SSS through C each have their own text, and
        // any other value falls back to format 128.
        switch ((RewardGrade)GetReadyGuildRaidCombatResult.guildRewardMaxIdx)                              
        {
            case RewardGrade.SSS:
                _rank = SSLocalization.Format("GuildRaidUI", 91);
                break;
            case RewardGrade.SS:
                _rank = SSLocalization.Format("GuildRaidUI", 92);
                break;
            case RewardGrade.S:
                _rank = SSLocalization.Format("GuildRaidUI", 93);
                break;
            case RewardGrade.A:
                _rank = SSLocalization.Format("GuildRaidUI", 94);
                break;
            case RewardGrade.B:
                _rank = SSLocalization.Format("GuildRaidUI", 95);
                break;
            case RewardGrade.C:
                _rank = SSLocalization.Format("GuildRaidUI", 96);
                break;
            default:
                _rank = SSLocalization.Format("GuildRaidUI", 128);
                break;
        }

        GameObject LInfo = LeftInfo[1].transform.FindChild("back").gameObject;
        LInfo.transform.FindChild("rank/Label").GetComponent<UILabel>().text = _rank;
        // guild score
        LInfo.transform.FindChild("guildscore/Label").GetComponent<UILabel>().text = 
            SSLocalization.Format("GuildRaidUI", 58,
            GetReadyGuildRaidCombatResult.guildScore.ToString("#,##0"));
        // floor score
        long _floor = 0;
        // Floor score is the sum of scores over every floor entry, kept in a long so the total can
        // go past int.
        for (int i = 0; i < GetReadyGuildRaidCombatResult.guildRaidFloorInfoList.Count; i++)
            _floor += GetReadyGuildRaidCombatResult.guildRaidFloorInfoList[i].scores;

        LInfo.transform.FindChild("floorscore/Label").GetComponent<UILabel>().text = 
            SSLocalization.Format("GuildRaidUI", 58,
            _floor.ToString("#,##0"));
        // my score
        LInfo.transform.FindChild("myscore/Label").GetComponent<UILabel>().text = 
            SSLocalization.Format("GuildRaidUI", 58,
            GetReadyGuildRaidCombatResult.myBossScore.ToString("#,##0"));
        // battle count
        LInfo.transform.FindChild("count/Label").GetComponent<UILabel>().text = 
            SSLocalization.Format("GuildRaidUI", 78,
            GetReadyGuildRaidCombatResult.myBossCombatCnt);

        // remainTime
        TimeSpan ts = new TimeSpan(0, 0, GetReadyGuildRaidCombatResult.seasonInfo.remainTimes);
        // Same day/hour versus hour/minute switch as initFloorInfo, written into the boss panel's
        // time label.
        if (ts.Days <= 0)
        {
            LeftInfo[1].transform.FindChild("time/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 49,
                ts.Hours, ts.Minutes);
        }
        else
        {
            LeftInfo[1].transform.FindChild("time/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 48,
                ts.Days, ts.Hours);
        }
    }

    // boss 버프 정보
    void initBossBuffInfo()
    {
        // buffIdx -1 marks "no active buff" so that the check after the loops can tell whether
        // anything matched.
        GuildRaidBuff _data = new GuildRaidBuff();
        _data.buffIdx = -1;
        // For each buff table row, the inner loop looks for that buffIdx among the active buff
        // values; the break only leaves the inner loop, so the last matching row in table order is
        // kept.
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.raidBuff.Count; i++)
        {
            for (int j = 0; j < GetReadyGuildRaidCombatResult.actGuildRaidBuffList.Count; j++)
            {
                if (TableManagerCS.instance.GuildRaidTable.raidBuff[i].buffIdx ==
                    GetReadyGuildRaidCombatResult.actGuildRaidBuffList[j].value)
                {
                    _data = TableManagerCS.instance.GuildRaidTable.raidBuff[i];
                    break;
                }
            }
        }

        // With no active buff, only the "default" child is shown; otherwise the buff level and the
        // attack, defense and HP rates fill the "active" child.
        if (_data.buffIdx == -1)
        {
            RightInfo[1].transform.FindChild("default").gameObject.SetActive(true);
            RightInfo[1].transform.FindChild("active").gameObject.SetActive(false);
        }
        else
        {
            RightInfo[1].transform.FindChild("active/explain").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 67, _data.buffIdx);
            RightInfo[1].transform.FindChild("active/att/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 111, _data.atkIncRate);
            RightInfo[1].transform.FindChild("active/def/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 111, _data.defIncRate);
            RightInfo[1].transform.FindChild("active/hp/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 111, _data.hpIncRate);

            RightInfo[1].transform.FindChild("default").gameObject.SetActive(false);
            RightInfo[1].transform.FindChild("active").gameObject.SetActive(true);
        }

        // Stored even when it is the -1 placeholder, so NetworkRev always copies rates from this
        // row once the boss panel or buff view has been built.
        curBuff = _data;
    }

    // 층별 상세보기 Init
    void initFloorJoinInfo()
    {
        // Fills the floor detail popup with one row per guild member, the player included, and
        // sorts the rows by score from high to low.
        GameObject sview = RaidFloorPopup.transform.FindChild("back/Scroll View").gameObject;
        GameObject grid = RaidFloorPopup.transform.FindChild("back/Scroll View/Grid").gameObject;

        int count = GetReadyGuildRaidCombatResult.memberList.Count;
        string _avatarIcon = null;
        for (int i = 0; i < count; i++)
        {
            GuildRaidMemberInfo tempInfo = GetReadyGuildRaidCombatResult.memberList[i];
            GameObject addItem = NGUITools.AddChild(grid.gameObject, tInfo);

            // The row is named by its score so that SortDesMemberByNumber can parse it; members
            // with equal scores give rows with equal names.
            addItem.name = tempInfo.scores.ToString();
            _avatarIcon = ManagerCS.instance.GetHeroCostumeIcon(tempInfo.avatarIdx, tempInfo.leaderHero_cosidx, 0);
            addItem.transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, _avatarIcon);
            addItem.transform.FindChild("photo").GetComponent<UISprite>().color = 
                DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, TableManagerCS.instance.HeroTable.GetGrade(tempInfo.avatarIdx));

            addItem.transform.FindChild("floor/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 79, tempInfo.floor);
            addItem.transform.FindChild("level").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 33, tempInfo.userLv);
            addItem.transform.FindChild("name").GetComponent<UILabel>().text =
                tempInfo.name;
            addItem.transform.FindChild("score/Label").GetComponent<UILabel>().text =
                tempInfo.scores.ToString("#,##0");

            UITexture country = addItem.transform.FindChild("flag").GetComponent<UITexture>();
            // Each flag loads in its own coroutine, so flags can appear after the rest of the row.
            StartCoroutine(ManagerCS.instance.GetCountryFlag(tempInfo.contrycode, country));
        }

        // Custom descending sort; the layout is applied on the grid's next update through
        // repositionNow.
        grid.transform.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Custom;
        grid.transform.GetComponent<UIGrid>().onCustomSort = SortDesMemberByNumber;
        grid.transform.GetComponent<UIGrid>().repositionNow = true;
    }

    // 버프 상세보기 Init
    void initRaidBuffInfo()
    {
        GameObject sview = RaidBuffPopup.transform.FindChild("back/Scroll View").gameObject;
        GameObject grid = RaidBuffPopup.transform.FindChild("back/Scroll View/Grid").gameObject;

        GameObject addBuff = null;
        // One row per buff table entry, showing level, required member count and the three stat
        // rates.
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.raidBuff.Count; i++)
        {
            addBuff = NGUITools.AddChild(grid.gameObject, tBuffInfo);

            // The row name is the buff index so the grid can order rows by it.
            addBuff.name = TableManagerCS.instance.GuildRaidTable.raidBuff[i].buffIdx.ToString();

            addBuff.transform.FindChild("step").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 81, TableManagerCS.instance.GuildRaidTable.raidBuff[i].buffIdx);
            addBuff.transform.FindChild("explain").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 80, TableManagerCS.instance.GuildRaidTable.raidBuff[i].needMembers);

            addBuff.transform.FindChild("atk/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 111, TableManagerCS.instance.GuildRaidTable.raidBuff[i].atkIncRate);
            addBuff.transform.FindChild("def/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 111, TableManagerCS.instance.GuildRaidTable.raidBuff[i].defIncRate);
            addBuff.transform.FindChild("hp/Label").GetComponent<UILabel>().text =
                SSLocalization.Format("GuildRaidUI", 111, TableManagerCS.instance.GuildRaidTable.raidBuff[i].hpIncRate);
        }

        // Alphabetic sorting compares names as strings, so for example "10" sorts before "2".
        grid.transform.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
        grid.transform.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Custom sort comparer for the floor bar grid. Floor icons are named "0_&lt;floor&gt;", so
    /// stripping "0_" gives the floor number, and they sort ascending by it. "1_EndFloor" always
    /// sorts after every floor icon. Any child name other
    /// than "1_EndFloor" must parse as an int after stripping "0_", or int.Parse throws.
    /// </summary>
    int SortFloorByNumber(Transform a, Transform b)       // 순서대로 정렬
    {
        if (a.name.Equals("1_EndFloor"))
            return b.name.Equals("1_EndFloor") ? 0 : 1;

        if (b.name.Equals("1_EndFloor"))
            return -1;

        string _a = a.name.Replace("0_", string.Empty);
        string _b = b.name.Replace("0_", string.Empty);

        int _numA = int.Parse(_a);
        int _numB = int.Parse(_b);

        if (_numA > _numB)
            return 1;
        else if (_numA < _numB)
            return -1;
        else
            return 0;
    }

    /// <summary>
    /// Orders by the integer value of each transform name, low to high; every name must parse as
    /// int.
    /// </summary>
    int SortAscMemberByNumber(Transform a, Transform b)       // 순서대로 정렬
    {
        int _numA = int.Parse(a.name);
        int _numB = int.Parse(b.name);

        if (_numA > _numB)
            return 1;
        else if (_numA < _numB)
            return -1;
        else
            return 0;
    }

    /// <summary>
    /// Mirror of the ascending comparer, high to low; it is what orders member rows by the score in
    /// their name.
    /// </summary>
    int SortDesMemberByNumber(Transform a, Transform b)       // 역순으로 정렬
    {
        int _numA = int.Parse(a.name);
        int _numB = int.Parse(b.name);

        if (_numA > _numB)
            return -1;
        else if (_numA < _numB)
            return 1;
        else
            return 0;
    }

    // 버튼
    public void FloorInfoBtn()
    {
        // Marks a popup open before building it, so Escape in Update does nothing until
        // CloseFloorInfoBtn clears the flag.
        bOpenPopup = true;
        initFloorJoinInfo();
        RaidFloorPopup.SetActive(true);
    }

    public void BossBuffInfoBtn()
    {
        // The buff rows are rebuilt each time the popup opens; CloseBossBuffInfoBtn destroys them
        // again.
        bOpenPopup = true;
        initRaidBuffInfo();
        RaidBuffPopup.SetActive(true);
    }

    public void HelpBtn()
    {
        bOpenPopup = true;
        // Both tweens are reset before they play forward, so the slide-in animation starts over on
        // every open.
        RaidHelpPopup.transform.FindChild("CB/Texture").GetComponent<TweenPosition>().ResetToBeginning();
        RaidHelpPopup.transform.FindChild("CB/Texture").GetComponent<TweenPosition>().PlayForward();

        RaidHelpPopup.transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().ResetToBeginning();
        RaidHelpPopup.transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().PlayForward();

        RaidHelpPopup.transform.FindChild("CB/Sprite/headline").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 131);
        RaidHelpPopup.transform.FindChild("CB/Sprite/content").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 132);

        RaidHelpPopup.SetActive(true);
    }

    /// <summary>
    /// Switches to team management without returning to this screen's state through the back rule.
    /// </summary>
    public void TeamManagermentBtn()        // 편성관리
    {
        _uiController.ChangeUI2(UIState.TeamManagement, false);
    }
    
    public void EquipBtn()                  // 장비강화
    {
        _uiController.ChangeUI2(UIState.EquipEX, false);
    }

    // 도전하기!!
    public void GuildRaidBattleBtn()        // 도전하기!!
    {
        // Checks the ticket count first and then the remaining season time; each failure shows its
        // own OK popup and returns before anything is sent.
        bool _isTicket = false;
        bool _isLeftTime = false;

        // Ticket and time are read from the controller's result here, not from the cached
        // reference used elsewhere.
        if (_uiController.ReadyGuildRaidCombatResult.grFinance.curTicket > 0)
            _isTicket = true;
        else
        {         
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 108));
            return;
        }

        if (_uiController.ReadyGuildRaidCombatResult.seasonInfo.remainTimes > 0)
            _isLeftTime = true;
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 104));
            return;
        }

        if (_isTicket && _isLeftTime)
        {
            // Packet order matters to the receiver: guild index, current floor, team index in use.
            packet.Clear();
            packet.Add(nGuildIdx);
            packet.Add(GetReadyGuildRaidCombatResult.floor);
            packet.Add(_uiController.GetEnterLobby.usingTeamIdx);

            // The reply arrives through RevDelegate, and NetworkRev is started straight after to
            // wait for it.
            NetworkCS.instance.Connect(PacketType.StartGuildRaidCombatRequestParameter, packet, RevDelegate);
            StartCoroutine(NetworkRev(PacketType.StartGuildRaidCombatRequestParameter));
        }
    }

    /// <summary>
    /// Reply text from the network layer; null means no reply yet, and NetworkRev sets it back to
    /// null when done.
    /// </summary>
    string RevParam;
    void RevDelegate(ref string param)
    {
        RevParam = param;
    }
    /// <summary>
    /// Polls once per frame until RevParam is set, then branches on NetworkCS.ResultValue: 0 is
    /// success, and anything else goes to the error branch.
    /// </summary>
    public IEnumerator NetworkRev(PacketType pType)
    {
        do
        {
            yield return null;
        }
        while (RevParam == null);

        if (NetworkCS.ResultValue == 0)
        {
            switch (pType)
            {
                case PacketType.StartGuildRaidCombatRequestParameter:
                    {
                        StartGuildRaidCombatResultParameter res = JsonConvert.DeserializeObject<StartGuildRaidCombatResultParameter>(RevParam);

                        // Success stores the guild index and buff rates in ManagerCS, passes the
                        // reply to the three raid-rush loaders, records the team and leader hero,
                        // and then loads the map named in the reply.
                        ManagerCS.instance.GuildIdx = nGuildIdx;
                        
                        // A null curBuff is replaced by a placeholder with buffIdx -1 so that the
                        // rate copies below always have a row to read.
                        if (curBuff == null)
                        {
                            GuildRaidBuff temBuff = new ServerCommon.DataTables.GuildRaidTable.GuildRaidBuff();
                            temBuff.buffIdx = -1;
                            curBuff = temBuff;
                        }
                        ManagerCS.instance.GuildRaidBuffAtk = curBuff.atkIncRate;
                        ManagerCS.instance.GuildRaidBuffDef = curBuff.defIncRate;
                        ManagerCS.instance.GuildRaidBuffHp = curBuff.hpIncRate;

                        ManagerCS.instance.Recv_RaidRushDungeonInfo(res);
                        ManagerCS.instance.Recv_RaidRushPlayerDataInfo(res);
                        ManagerCS.instance.Recv_RaidRushPetDataInfo(res);

                        ManagerCS.instance.UsingTeamIdx = _uiController.GetEnterLobby.usingTeamIdx;
                        // Leader avatar index, costume index and cosmetic index all come from the
                        // first hero of the team in use, each looked up again through SearchHSIdx.
                        ManagerCS.instance.LeaderAvaterIdx = (Soccer.Inzaghi)SearchHSIdx(_uiController.GetHeroList.teams.Find(row =>
                                    row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx).idx;
                        ManagerCS.instance.LeaderAvaterCosIdx = SearchHSIdx(_uiController.GetHeroList.teams.Find(row =>
                                    row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx).costidx;
                        ManagerCS.instance.LeaderAvaterCosmanidx = SearchHSIdx(_uiController.GetHeroList.teams.Find(row =>
                                    row.teamidx == _uiController.GetEnterLobby.usingTeamIdx).herolist[0].hsidx).cosmanidx;

                        // Game settings are set up for the raid type before the level load
                        // coroutine starts.
                        ManagerCS.instance.InitInGameSetting(GAME_TYPE.RAID_GAME_TYPE);
                        StartCoroutine(ManagerCS.instance.CorutineLoadLevel(res.mapresname));
                    }
                    break;
            }
        }
        else
        {
            switch (pType)
            {
                case PacketType.StartGuildRaidCombatRequestParameter:
                    {
                        // Result 195 sends the player to the guild lobby and leaves the error
                        // popup to run as changedlg; any other error goes to the generic network
                        // error handler.
                        if (NetworkCS.ResultValue == 195)
                        {
                            _uiController.ChangeUI2(UIState.GuildLobby, false);
                            _uiController.changedlg = NetworkCS.MakeErrorPopup;
                        }
                        else
                        {
                            NetworkCS.CheckNetworkError(null);
                        }
                    }
                    break;
            }
        }

        // Cleared last so that the next request waits for its own reply and does not read this
        // one.
        RevParam = null;
    }

    public void CloseFloorInfoBtn()
    {
        // Clears the popup flag so Escape works again, then resets the scroll position.
        bOpenPopup = false;
        RaidFloorPopup.transform.FindChild("back/Scroll View").GetComponent<UIScrollView>().ResetPosition();

        Transform grid = RaidFloorPopup.transform.FindChild("back/Scroll View/Grid");
        // Destroys the rows from the last child back to the first, so the indexes that are still
        // to be used stay valid while children are removed.
        for (int i = grid.childCount; i > 0; i--)
            NGUITools.Destroy(grid.GetChild(i - 1).gameObject);

        grid.GetComponent<UIGrid>().repositionNow = true;
        RaidFloorPopup.SetActive(false);
    }

    /// <summary>
    /// Same teardown as the floor popup, applied to the buff list.
    /// </summary>
    public void CloseBossBuffInfoBtn()
    {
        bOpenPopup = false;
        RaidBuffPopup.transform.FindChild("back/Scroll View").GetComponent<UIScrollView>().ResetPosition();

        Transform grid = RaidBuffPopup.transform.FindChild("back/Scroll View/Grid");
        for (int i = grid.childCount; i > 0; i--)
            NGUITools.Destroy(grid.GetChild(i - 1).gameObject);

        grid.GetComponent<UIGrid>().repositionNow = true;
        RaidBuffPopup.SetActive(false);
    }

    /// <summary>
    /// The help popup builds no rows, so closing it only clears the flag and hides it.
    /// </summary>
    public void CloseHelpBtn()
    {
        bOpenPopup = false;
        RaidHelpPopup.SetActive(false);
    }


    // HS idx
    HeroCompanion SearchHSIdx(long hsidx)
    {
        // Returns the hero whose manidx equals the given value; the callers read idx, costidx and
        // cosmanidx from the result straight away.
        return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
    }


    // 초월보스인지 구분하는 함수
    private bool IsExSatan()
    {
        // Only curBossSeqID 1 counts as true; it picks the +4 sprite and name offsets, and each
        // call also writes a log line.
        if (GetReadyGuildRaidCombatResult.curBossSeqID == 1)
        {
            ContinuityLog.Log("초월 보스 중.");
            return true;
        }

        ContinuityLog.Log("초월 보스 중 아님.");
        return false;
    }

    // 보스 이름
    void ShowBossName(int num)
    {
        // The first call collects the bossname children named "1", "2", ... in that order; later
        // calls reuse the list.
        if (liNames.Count == 0)
        {
            Transform child = LeftInfo[1].transform.FindChild("bossname");
            int count = child.childCount;

            for (int i = 0; i < count; i++)
            {
                liNames.Add(child.FindChild((i + 1).ToString()).gameObject);
            }
        }

        // Shows only the name at position num, counting from 1, and hides the rest; a num of 0 or
        // one past the end hides them all.
        for (int i = 0; i < liNames.Count; i++)
        {
            if (num == i + 1)
                liNames[i].SetActive(true);
            else
                liNames[i].SetActive(false);
        }
    }
}
