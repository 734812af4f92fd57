/*
 * Drives the guild raid tower screen: on start it reads the ready-combat result held by the UI
 * controller and builds either the normal floor view or the boss view from that result and the
 * guild raid tables. Both views share a floor progress bar on the right, where clicking a floor
 * swaps the right panel between that floor's score info and the boss buff panel. Popups for floor
 * members, buff steps and help fill their grids when opened and empty them when closed, and a flag
 * blocks Escape-back while any popup is open. The battle button sends a start-combat request, and
 * a polling coroutine waits for the reply, hands buff rates and session data to the game manager,
 * then loads the raid map.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soccer;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.GuildRaidTable;
using ServerCommon.GuildConquest;
using Newtonsoft.Json;

public class GuildWarUIMain : MonoBehaviour
{
    /// <summary>
    /// Root of the floor progress bar; initBattleProgress, SelectFloorInfoBtn and initBossInfo all
    /// look up "GuildWarBar/Scroll View/Grid" under it.
    /// </summary>
    public GameObject RightObject;
    public GameObject RaidFloorPopup;
    public GameObject RaidBuffPopup;
    public GameObject RaidHelpPopup;

    /// <summary>
    /// Index 0 is the left panel for the normal floor view and index 1 is the left panel for the
    /// boss view; SetGuildWarMainState shows exactly one of the pair.
    /// </summary>
    public GameObject[] LeftInfo = new GameObject[2];
    /// <summary>
    /// Index 0 shows one floor's score and clear count, and index 1 shows the boss buff;
    /// SelectFloorInfoBtn switches between them after the view is built.
    /// </summary>
    public GameObject[] RightInfo = new GameObject[2];

    private UIController _uiController;
    /// <summary>
    /// Prefab templates loaded in Awake and cloned with NGUITools.AddChild by the builders below,
    /// so Awake must run before any of them.
    /// </summary>
    private GameObject tMonsterIcon;
    private GameObject tFloorIcon;
    private GameObject tBattleJoinIcon;
    private GameObject tInfo;
    private GameObject tBuffInfo;
    /// <summary>
    /// Reply data the whole screen is built from; Start takes it from the UI controller before any
    /// view is built.
    /// </summary>
    private ReadyGuildRaidCombatResultParameter GetReadyGuildRaidCombatResult;
    /// <summary>
    /// Argument list reused for each start-combat request; it is cleared before each send so
    /// arguments from an earlier press are not carried over.
    /// </summary>
    private List<object> packet = new List<object>();
    private int nGuildIdx;
    private GuildWarUIMainState _GuildWarUIMainState;
    /// <summary>
    /// Buff row chosen by initBossBuffInfo; NetworkRev copies its attack, defence and HP rates into
    /// the manager when combat starts.
    /// </summary>
    private GuildRaidBuff curBuff;
    /// <summary>
    /// True while any of the three popups is open; Update checks it so Escape closes the popup path
    /// instead of popping the whole screen.
    /// </summary>
    private bool bOpenPopup = false;

    /// <summary>
    /// Raw reply text stored by RevDelegate; null means no reply yet, and NetworkRev resets it to
    /// null when done so the next request waits again.
    /// </summary>
    private string RevParam;

    private void Awake()
    {
        // Templates are loaded once per screen instance and reused for every icon and list item
        // created later.
        tMonsterIcon = (GameObject)Resmanager.Load("UI/Icon/IconGuildWarMonster", "prefab");
        tFloorIcon = (GameObject)Resmanager.Load("UI/Icon/IconFloor", "prefab");
        tBattleJoinIcon = (GameObject)Resmanager.Load("UI/Icon/IconGuildWar", "prefab");
        tInfo = (GameObject)Resmanager.Load("UI/ListItem/GuildWarInfo", "prefab");
        tBuffInfo = (GameObject)Resmanager.Load("UI/ListItem/GuildWarBuffInfo", "prefab");
    }

    private void Start()
    {
        // If the lookup fails the exception is only logged, and the next lines still read from
        // _uiController.
        try {
            this._uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        } catch (Exception ex) {
            Debug.Log(ex);
        }
        // The guild index is cached here and sent as the first argument of the start-combat
        // request and copied to the manager on success.
        this.nGuildIdx = NetworkCS.iGuildIdx;
        this.GetReadyGuildRaidCombatResult = this._uiController.ReadyGuildRaidCombatResult;

        initRaidInfo();
    }

    private void Update()
    {
        // Escape pops this screen only when no popup is open; with a popup open the key press is
        // ignored here.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!bOpenPopup)
                this._uiController.PopUI();
        }
    }

    private void initRaidInfo()
    {
        // The reply's boss flag picks which of the two view states is built; the choice is made
        // once at start.
        if (GetReadyGuildRaidCombatResult.bBoss)
        {
            SetGuildWarMainState(GuildWarUIMainState.Boss);
        }
        else
        {
            SetGuildWarMainState(GuildWarUIMainState.Default);
        }
    }

    private void SetGuildWarMainState(GuildWarUIMainState _st)
    {
        // Returns early when the requested state is already current, so the views are not built
        // twice.
        if (_GuildWarUIMainState == _st) return;
        _GuildWarUIMainState = _st;

        // Finds the tower category row whose id matches the season's tower type; its name, id and
        // max floor feed the builders below.
        GuildTowerCateList _cateRow = TableManagerCS.instance.GuildRaidTable.towercatelist.FirstOrDefault(row => row.cateid == GetReadyGuildRaidCombatResult.seasonInfo.towerType);

        // All four panels are hidden first so that only the pair for the chosen state is visible
        // afterwards.
        LeftInfo[0].SetActive(false);
        LeftInfo[1].SetActive(false);
        RightInfo[0].SetActive(false);
        RightInfo[1].SetActive(false);

        switch (_st)
        {
            case GuildWarUIMainState.Default:
                // The normal view fills the left panel (floor name, time left, monsters, score
                // steps), builds the progress bar, then shows the current floor's stats on the
                // right.
                initFloorInfo(_cateRow.towerName);
                initMonsterList(_cateRow.cateid);
                initScoreList(_cateRow.cateid, _cateRow.maxfloor);
                initBattleProgress(_cateRow.maxfloor);
                initGuildBattleInfo(GetReadyGuildRaidCombatResult.floor);

                LeftInfo[0].SetActive(true);
                RightInfo[0].SetActive(true);
                break;
            case GuildWarUIMainState.Boss:
                // The boss view fills the left boss panel and the buff panel but not the floor
                // score panel; the progress bar is built in both states.
                initBossInfo();
                initBossBuffInfo();
                initBattleProgress(_cateRow.maxfloor);

                LeftInfo[1].SetActive(true);
                RightInfo[1].SetActive(true);
                break;
        }
    }

    private void initMonsterList(int _cate)
    {
        GameObject parent = LeftInfo[0].transform.FindChild("back/monsterList/Scroll View").gameObject;
        GameObject Grid = LeftInfo[0].transform.FindChild("back/monsterList/Scroll View/Grid").gameObject;

        // Picks the first tower row that matches both the category and the player's current floor.
        GuildTowerList _row = null;
        foreach (GuildTowerList row in TableManagerCS.instance.GuildRaidTable.towerlist)
        {
            if (row.twcate == _cate && row.twfloor == GetReadyGuildRaidCombatResult.floor)
            {
                _row = row;
                break;
            }
        }

        // A tower row holds six monster slots; they are gathered into a list so one loop can
        // create the icons.
        List<int> mIds = new List<int>();
        mIds.Add(_row.monster1);
        mIds.Add(_row.monster2);
        mIds.Add(_row.monster3);
        mIds.Add(_row.monster4);
        mIds.Add(_row.monster5);
        mIds.Add(_row.monster6);

        for (int i = 0; i < mIds.Count(); i++)
        {
            // A zero id marks an empty slot and gets no icon; for example slots 101, 0, 102, 0, 0,
            // 0 give two icons.
            if (mIds[i] != 0)
            {
                GameObject _icon = NGUITools.AddChild(Grid, tMonsterIcon);
                _icon.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[(int)Asset_Type.HeroThum], TableManagerCS.instance.HeroTable.GetResName(mIds[i]));
            }
        }
    }

    private void initScoreList(int _cate, int _maxfloor)
    {
        GameObject parent = LeftInfo[0].transform.FindChild("back/scoreList").gameObject;

        // _idx counts the matching score rows and names the label child to fill, "1" to "6"; the
        // loop stops after the sixth match.
        int _idx = 0;
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.floorScore.Count; i++)
        {
            if (TableManagerCS.instance.GuildRaidTable.floorScore[i].towertype == _cate && TableManagerCS.instance.GuildRaidTable.floorScore[i].floor == GetReadyGuildRaidCombatResult.floor)
            {
                _idx++;
                // The first and the sixth matched rows show only their member count with text 56;
                // rows 2 to 5 show a range with text 57, from their own needMembers to one less
                // than the next row's.
                if (_idx == 1 || _idx >= 6)
                {
                    parent.transform.FindChild(_idx.ToString()).GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 56, TableManagerCS.instance.GuildRaidTable.floorScore[i].needMembers);
                }
                else
                {
                    // The upper end is read from row i + 1, so the rows for one tower type and
                    // floor must sit next to each other in the table; with next needMembers 10 and
                    // this row 5 the range is 5 to 9.
                    parent.transform.FindChild(_idx.ToString()).GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 57, TableManagerCS.instance.GuildRaidTable.floorScore[i].needMembers, (TableManagerCS.instance.GuildRaidTable.floorScore[i + 1].needMembers - 1));
                }
                // Each step's "/Label" child shows the score with thousands separators, e.g. 12500
                // as 12,500.
                parent.transform.FindChild(_idx.ToString() + "/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 58, TableManagerCS.instance.GuildRaidTable.floorScore[i].scores.ToString("#,##0"));
            }

            if (_idx >= 6)
            {
                break;
            }
        }
    }

    private void initFloorInfo(string _towername)
    {
        LeftInfo[0].transform.FindChild("floor").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 50, _towername, GetReadyGuildRaidCombatResult.floor);

        // remainTimes is a count of seconds; e.g. 90000 gives 1 day and 1 hour, and 7200 gives 0
        // days, 2 hours, 0 minutes.
        TimeSpan span = new TimeSpan(0, 0, GetReadyGuildRaidCombatResult.seasonInfo.remainTimes);

        // Under one day the label shows hours and minutes with text 49; from one day on it shows
        // days and hours with text 48.
        if (span.Days <= 0)
        {
            LeftInfo[0].transform.FindChild("time/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 49, span.Hours, span.Minutes);
        }
        else
        {
            LeftInfo[0].transform.FindChild("time/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 48, span.Days, span.Hours);
        }
    }

    private void initBattleProgress(int _maxfloor)
    {
        GameObject parent = RightObject.transform.FindChild("GuildWarBar/Scroll View").gameObject;
        GameObject Grid = RightObject.transform.FindChild("GuildWarBar/Scroll View/Grid").gameObject;
        // The end-of-bar boss sprite name is built from the season's tower type, so each tower
        // type needs a matching "s_g_boss_" sprite.
        Grid.transform.FindChild("1_EndFloor/Boss").GetComponent<UISprite>().spriteName = "s_g_boss_" + GetReadyGuildRaidCombatResult.seasonInfo.towerType;

        UnityEngine.Vector3 offset = UnityEngine.Vector3.zero;
        // Scroll offsets in pixels: firstOffset and secondOffset are fixed steps and gridOffset is
        // one grid cell width, negated so the bar scrolls left.
        int firstOffset = -60;
        int secondOffset = -140;
        int gridOffset = (int)Grid.transform.GetComponent<UIGrid>().cellWidth * -1;

        // Looks up the companion whose manidx matches the first hero of the team in use; its idx
        // selects the thumbnail for the player's own icon.
        int _myFloorIdx = SearchHSIdx(_uiController.GetHeroList.teams[_uiController.GetEnterLobby.usingTeamIdx].herolist[0].hsidx).idx;

        // One icon per floor, named "0_" plus the 1-based floor number; SelectFloorInfoBtn and
        // SortFloorByNumber parse that number back out of the name.
        for (int f = 0; f < _maxfloor; f++)
        {
            GameObject objFloor = NGUITools.AddChild(Grid, tFloorIcon);

            GameObject guildGrid = objFloor.transform.FindChild("guildGrid").gameObject;
            GameObject myGrid = objFloor.transform.FindChild("myGrid").gameObject;

            objFloor.name = "0_" + (f + 1);
            // Every floor starts in the resting look (tweens off, unit scale, the tween's start
            // colour, no effect); only the player's floor is switched on below.
            objFloor.transform.FindChild("floor").GetComponent<TweenScale>().enabled = false;
            objFloor.transform.FindChild("floor").GetComponent<TweenColor>().enabled = false;
            objFloor.transform.FindChild("floor").localScale = UnityEngine.Vector3.one;
            objFloor.transform.FindChild("floor").GetComponent<UILabel>().color = objFloor.transform.FindChild("floor").GetComponent<TweenColor>().from;
            objFloor.transform.FindChild("effect").gameObject.SetActive(false);

            // The player's current floor is highlighted, gets the "guild_bar_me" sprite and holds
            // the player's own icon in myGrid.
            if (GetReadyGuildRaidCombatResult.floor == (f + 1))
            {
                objFloor.transform.FindChild("floor").GetComponent<TweenScale>().enabled = true;
                objFloor.transform.FindChild("floor").GetComponent<TweenColor>().enabled = true;
                objFloor.transform.FindChild("effect").gameObject.SetActive(true);
                objFloor.transform.GetComponent<UISprite>().spriteName = "guild_bar_me";

                GameObject _myIcon = NGUITools.AddChild(myGrid, tBattleJoinIcon);
                _myIcon.transform.FindChild("default").gameObject.SetActive(false);
                _myIcon.transform.FindChild("me").gameObject.SetActive(true);
                _myIcon.transform.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[(int)Asset_Type.HeroThum], TableManagerCS.instance.HeroTable.GetResName(_myFloorIdx));

                // When the player is on the top floor the end-floor piece of the bar is also
                // marked as the player's.
                if (GetReadyGuildRaidCombatResult.floor == _maxfloor)
                {
                    Grid.transform.FindChild("1_EndFloor").GetComponent<UISprite>().spriteName = "guild_bar_me";
                }

                // The scroll offset depends on the current floor; floor 1 leaves it at zero so the
                // bar stays at its start.
                if (GetReadyGuildRaidCombatResult.floor == 1)
                {
                    offset.x = offset.x;
                }
                else if (GetReadyGuildRaidCombatResult.floor == 2)
                {
                    // Floor 2 means f is 1, so the offset is firstOffset once, -60.
                    offset.x += firstOffset * f;
                }
                else if (GetReadyGuildRaidCombatResult.floor == _maxfloor)
                {
                    // On the top floor the offset is secondOffset plus one cell per floor after
                    // the first; with cellWidth 100 and five floors, f is 4 and offset.x is -140 -
                    // 300 = -440.
                    offset.x += secondOffset + gridOffset * (f - 1);
                }
                else
                {
                    // A middle floor uses firstOffset plus one cell per floor after the first;
                    // with cellWidth 100 and floor 3, f is 2 and offset.x is -60 - 100 = -160.
                    offset.x += firstOffset + gridOffset * (f - 1);
                }
            }
            else if (GetReadyGuildRaidCombatResult.floor < (f + 1))
            {
                objFloor.transform.GetComponent<UISprite>().spriteName = "guild_bar";
            }
            else if (GetReadyGuildRaidCombatResult.floor > (f + 1))
            {
                objFloor.transform.GetComponent<UISprite>().spriteName = "guild_bar_clear";

                // When the player is on the top floor the end piece uses the plain bar sprite;
                // this runs for each floor below the top, setting the same value each time.
                if (GetReadyGuildRaidCombatResult.floor == _maxfloor)
                {
                    Grid.transform.FindChild("1_EndFloor").GetComponent<UISprite>().spriteName = "guild_bar";
                }
            }

            objFloor.transform.FindChild("floor").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 79, (f + 1));

            UIEventTrigger trigger = objFloor.transform.GetComponent<UIEventTrigger>();
            // Each floor icon's click calls SelectFloorInfoBtn, which reads the floor from
            // UIEventTrigger.current's name.
            EventDelegate.Set(trigger.onClick, SelectFloorInfoBtn);

            // Member icons on one floor take increasing panel depths starting from the template's
            // depth, so later icons draw above earlier ones.
            int _GuildBattleDepth = tBattleJoinIcon.GetComponent<UIPanel>().depth;
            int _memCount = 0;

            for (int i = 0; i < GetReadyGuildRaidCombatResult.memberList.Count; i++)
            {
                // The player is matched by nickname and skipped because their own icon already
                // sits in myGrid.
                if (GetReadyGuildRaidCombatResult.memberList[i].name.Equals(_uiController.GetEnterLobby.primeInfo.nickname))
                {
                    continue;
                }

                if (GetReadyGuildRaidCombatResult.memberList[i].floor == (f + 1))
                {
                    GameObject _guildIcon = NGUITools.AddChild(guildGrid, tBattleJoinIcon);
                    _guildIcon.name = GetReadyGuildRaidCombatResult.memberList[i].name;
                    _guildIcon.transform.FindChild("default").gameObject.SetActive(true);
                    _guildIcon.transform.FindChild("me").gameObject.SetActive(false);
                    _guildIcon.transform.GetComponent<UIPanel>().depth = _GuildBattleDepth;
                    _guildIcon.transform.GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[(int)Asset_Type.HeroThum], TableManagerCS.instance.HeroTable.GetResName(GetReadyGuildRaidCombatResult.memberList[i].avatarIdx));
                    _GuildBattleDepth++;
                    _memCount++;
                }

                // At most five other members are shown per floor; the scan of memberList stops
                // once five icons exist.
                if (_memCount >= 5)
                {
                    break;
                }
            }
        }

        // The custom sort orders floors by number with the end floor last; repositionNow makes the
        // grid lay out again before the scroll is moved.
        Grid.transform.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Custom;
        Grid.transform.GetComponent<UIGrid>().onCustomSort = SortFloorByNumber;
        Grid.transform.GetComponent<UIGrid>().repositionNow = true;
        parent.transform.GetComponent<UIScrollView>().MoveRelative(offset);
    }

    private void SelectFloorInfoBtn()
    {
        // The clicked icon's name "0_n" is turned back into floor n; e.g. "0_3" gives 3.
        string floor = UIEventTrigger.current.name;
        floor = floor.Replace("0_", string.Empty);
        int _floorIndex = Int32.Parse(floor);

        GameObject Grid = RightObject.transform.FindChild("GuildWarBar/Scroll View/Grid").gameObject;

        // The loop visits grid children by sibling index starting at 1 and compares that index
        // with the floor number; the matching child gets tweens and effect, the rest the resting
        // look.
        for (int i = 1; i < Grid.transform.childCount; i++)
        {
            if (_floorIndex == i)
            {
                Grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenScale>().enabled = true;
                Grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenColor>().enabled = true;
                Grid.transform.GetChild(i).transform.FindChild("effect").gameObject.SetActive(true);
            }
            else
            {
                Grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenScale>().enabled = false;
                Grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenColor>().enabled = false;
                Grid.transform.GetChild(i).transform.FindChild("floor").localScale = UnityEngine.Vector3.one;
                Grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<UILabel>().color = Grid.transform.GetChild(i).transform.FindChild("floor").GetComponent<TweenColor>().from;
                Grid.transform.GetChild(i).transform.FindChild("effect").gameObject.SetActive(false);
            }
        }

        // As in GuildRaidUIMain, a floor at or above the list count (the floor not yet broken)
        // shows the boss buff panel instead of the floor score panel.
        if (GetReadyGuildRaidCombatResult.guildRaidFloorInfoList.Count <= _floorIndex)
        {
            initBossBuffInfo();

            RightInfo[0].SetActive(false);
            RightInfo[1].SetActive(true);
        }
        else
        {
            initGuildBattleInfo(_floorIndex);

            RightInfo[0].SetActive(true);
            RightInfo[1].SetActive(false);
        }
    }

    private void initGuildBattleInfo(int floorNum)
    {
        // floorNum is 1-based and the list is 0-based, so floorNum must lie between 1 and the
        // list's Count.
        int _floorScore = GetReadyGuildRaidCombatResult.guildRaidFloorInfoList[floorNum - 1].scores;
        int _memberClear = GetReadyGuildRaidCombatResult.guildRaidFloorInfoList[floorNum - 1].clrMembers;

        RightInfo[0].transform.FindChild("infofloor").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 127, floorNum);

        RightInfo[0].transform.FindChild("score/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 58, _floorScore.ToString("#,##0"));
        RightInfo[0].transform.FindChild("people/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 59, _memberClear);
    }

    private void initBossInfo()
    {
        GameObject Grid = RightObject.transform.FindChild("GuildWarBar/Scroll View/Grid").gameObject;

        // The boss portrait sprite name is built from the season's tower type.
        LeftInfo[1].transform.FindChild("bossimage").GetComponent<UISprite>().spriteName = "g_boss_" + GetReadyGuildRaidCombatResult.seasonInfo.towerType;

        // Children of "bossname" are named 1, 2, ... after the rows of the category table; all are
        // hidden and only the one at the row whose id matches the tower type is shown.
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.towercatelist.Count; i++)
        {
            LeftInfo[1].transform.FindChild("bossname/" + (i + 1)).gameObject.SetActive(false);
            if (TableManagerCS.instance.GuildRaidTable.towercatelist[i].cateid == GetReadyGuildRaidCombatResult.seasonInfo.towerType)
            {
                LeftInfo[1].transform.FindChild("bossname/" + (i + 1)).gameObject.SetActive(true);
            }
        }

        string _rewardRank = string.Empty;

        // The guild's best reward index is mapped to a grade text; any value outside the six
        // grades falls back to text 128.
        switch (GetReadyGuildRaidCombatResult.guildRewardMaxIdx)
        {
            case (int)RewardGrade.SSS: _rewardRank = SSLocalization.Format("GuildWarUI", 91); break;
            case (int)RewardGrade.SS: _rewardRank = SSLocalization.Format("GuildWarUI", 92); break;
            case (int)RewardGrade.S: _rewardRank = SSLocalization.Format("GuildWarUI", 93); break;
            case (int)RewardGrade.A: _rewardRank = SSLocalization.Format("GuildWarUI", 94); break;
            case (int)RewardGrade.B: _rewardRank = SSLocalization.Format("GuildWarUI", 95); break;
            case (int)RewardGrade.C: _rewardRank = SSLocalization.Format("GuildWarUI", 96); break;
            default: _rewardRank = SSLocalization.Format("GuildWarUI", 128); break;
        }

        GameObject parent = LeftInfo[1].transform.FindChild("back").gameObject;
        parent.transform.FindChild("rank/Label").GetComponent<UILabel>().text = _rewardRank;
        parent.transform.FindChild("guildscore/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 58, GetReadyGuildRaidCombatResult.guildScore.ToString("#,##0"));

        // Floor scores are summed into a long so the total over all broken floors is shown under
        // the floor score label.
        long _raidScore = 0;
        for (int i = 0; i < GetReadyGuildRaidCombatResult.guildRaidFloorInfoList.Count; i++)
        {
            _raidScore += GetReadyGuildRaidCombatResult.guildRaidFloorInfoList[i].scores;
        }
        parent.transform.FindChild("floorscore/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 58, _raidScore.ToString("#,##0"));
        parent.transform.FindChild("myscore/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 58, GetReadyGuildRaidCombatResult.myBossScore.ToString("#,##0"));
        parent.transform.FindChild("count/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 78, GetReadyGuildRaidCombatResult.myBossCombatCnt);

        // Same seconds-to-time rule as in initFloorInfo, written into the boss panel's time label.
        TimeSpan span = new TimeSpan(0, 0, GetReadyGuildRaidCombatResult.seasonInfo.remainTimes);

        if (span.Days <= 0)
        {
            LeftInfo[1].transform.FindChild("time/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 49, span.Hours, span.Minutes);
        }
        else
        {
            LeftInfo[1].transform.FindChild("time/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 48, span.Days, span.Hours);
        }
    }

    private void initBossBuffInfo()
    {
        // A fresh row with buffIdx -1 marks "no active buff"; it stays that way when no table row
        // matches.
        GuildRaidBuff _row= new GuildRaidBuff();
        _row.buffIdx = -1;

        // For each buff table row, the active list is searched for a value equal to its buffIdx;
        // the break leaves only the inner loop, so the last matching table row is the one kept.
        foreach (GuildRaidBuff row in TableManagerCS.instance.GuildRaidTable.raidBuff)
        {
            for (int i = 0; i < GetReadyGuildRaidCombatResult.actGuildRaidBuffList.Count; i++)
            {
                if (row.buffIdx == GetReadyGuildRaidCombatResult.actGuildRaidBuffList[i].value)
                {
                    _row = row;
                    break;
                }
            }
        }

        // With no active buff the panel shows its "default" child; otherwise it shows the step and
        // the three rates with text 111.
        if (_row.buffIdx == -1)
        {
            RightInfo[1].transform.FindChild("default").gameObject.SetActive(true);
            RightInfo[1].transform.FindChild("active").gameObject.SetActive(false);
        }
        else
        {
            RightInfo[1].transform.FindChild("active/explain").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 67, _row.buffIdx);

            RightInfo[1].transform.FindChild("active/att/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 111, _row.atkIncRate);
            RightInfo[1].transform.FindChild("active/def/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 111, _row.defIncRate);
            RightInfo[1].transform.FindChild("active/hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 111, _row.hpIncRate);

            RightInfo[1].transform.FindChild("default").gameObject.SetActive(false);
            RightInfo[1].transform.FindChild("active").gameObject.SetActive(true);
        }

        // Stored even when it is the -1 row, so NetworkRev always has rates to hand to the
        // manager.
        curBuff = _row;
    }

    private void initFloorJoinInfo()
    {
        GameObject parent = RaidFloorPopup.transform.FindChild("back/Scroll View").gameObject;
        GameObject Grid = RaidFloorPopup.transform.FindChild("back/Scroll View/Grid").gameObject;

        // One list item per guild member; each is named by its score so the descending sort puts
        // the highest score on top.
        foreach (GuildRaidMemberInfo row in GetReadyGuildRaidCombatResult.memberList)
        {
            GameObject _info = NGUITools.AddChild(Grid.gameObject, tInfo);
            _info.name = row.scores.ToString();
            _info.transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ManagerCS.instance.Asset_Datas[(int)Asset_Type.HeroThum], TableManagerCS.instance.HeroTable.GetResName(row.avatarIdx));
            _info.transform.FindChild("floor/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 79, row.floor);
            _info.transform.FindChild("level").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 33, row.userLv);
            _info.transform.FindChild("name").GetComponent<UILabel>().text = row.name;
            _info.transform.FindChild("score/Label").GetComponent<UILabel>().text = row.scores.ToString("#,##0");

            UITexture _tex = _info.transform.FindChild("flag").GetComponent<UITexture>();
            // Flags load in their own coroutines, so rows appear first and flags fill in later.
            StartCoroutine(GetCountryFlag(row.contrycode, _tex));
        }

        // The member names are parsed as int by SortDesMemberByNumber, so each score must fit in
        // an int.
        Grid.transform.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Custom;
        Grid.transform.GetComponent<UIGrid>().onCustomSort = SortDesMemberByNumber;
        Grid.transform.GetComponent<UIGrid>().repositionNow = true;
    }

    private void initRaidBuffInfo()
    {
        GameObject parent = RaidBuffPopup.transform.FindChild("back/Scroll View").gameObject;
        GameObject Grid = RaidBuffPopup.transform.FindChild("back/Scroll View/Grid").gameObject;

        // One item per buff table row, named by buffIdx; the alphabetic sort orders items by those
        // names as text.
        foreach (GuildRaidBuff row in TableManagerCS.instance.GuildRaidTable.raidBuff)
        {
            GameObject _info = NGUITools.AddChild(Grid.gameObject, tBuffInfo);
            _info.name = row.buffIdx.ToString();
            _info.transform.FindChild("step").GetComponent <UILabel>().text = SSLocalization.Format("GuildWarUI", 81, row.buffIdx);
            _info.transform.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 80, row.needMembers);

            _info.transform.FindChild("atk/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 111, row.atkIncRate);
            _info.transform.FindChild("def/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 111, row.defIncRate);
            _info.transform.FindChild("hp/Label").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 111, row.hpIncRate);
        }

        Grid.transform.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
        Grid.transform.GetComponent<UIGrid>().repositionNow = true;
    }

    private int SortFloorByNumber(Transform a, Transform b)
    {
        // The end-floor piece always sorts after every numbered floor; two end pieces compare
        // equal.
        if (a.name.Equals("1_EndFloor")) return b.name.Equals("1_EndFloor") ? 0 : 1;
        if (b.name.Equals("1_EndFloor")) return -1;

        // Numbered floors drop the "0_" prefix and compare as integers; "0_3" against "0_12"
        // compares 3 with 12 and gives -1.
        string sa = a.name.Replace("0_", string.Empty);
        string sb = b.name.Replace("0_", string.Empty);

        int ba = int.Parse(sa);
        int bb = int.Parse(sb);

        if (ba > bb)
        {
            return 1;
        }
        else if (ba < bb)
        {
            return -1;
        }

        return 0;
    }

    private int SortAscMemberByNumber(Transform a, Transform b)
    {
        // Names must be plain integers; this orders lowest first.
        int ba = int.Parse(a.name);
        int bb = int.Parse(b.name);

        if (ba > bb)
        {
            return 1;
        }
        else if (ba < bb)
        {
            return -1;
        }

        return 0;
    }

    private int SortDesMemberByNumber(Transform a, Transform b)
    {
        // Reverse of SortAscMemberByNumber: a higher number returns -1, so highest score comes
        // first.
        int ba = int.Parse(a.name);
        int bb = int.Parse(b.name);

        if (ba > bb)
        {
            return -1;
        }
        else if (ba < bb)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Callback handed to NetworkCS.Connect; it only stores the reply text for NetworkRev to pick
    /// up.
    /// </summary>
    private void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    private IEnumerator NetworkRev(PacketType pType)
    {
        // Waits one frame at a time until RevDelegate has stored a reply; it keeps waiting as long
        // as none arrives.
        do
        {
            yield return null;
        } while (RevParam == null);

        // A result value of 0 takes the success path; any other value takes the error path below.
        if (NetworkCS.ResultValue == 0)
        {
            switch (pType)
            {
                case PacketType.StartGuildRaidCombatRequestParameter:
                    {
                        StartGuildRaidCombatResultParameter res = JsonConvert.DeserializeObject<StartGuildRaidCombatResultParameter>(RevParam);

                        ManagerCS.instance.GuildIdx = nGuildIdx;

                        // Without a buff built by initBossBuffInfo, a -1 row is used so the three
                        // rate reads below have an object to read.
                        if (curBuff == null)
                        {
                            GuildRaidBuff _row = new GuildRaidBuff();
                            _row.buffIdx = -1;
                            curBuff = _row;
                        }

                        ManagerCS.instance.GuildRaidBuffAtk = curBuff.atkIncRate;
                        ManagerCS.instance.GuildRaidBuffDef = curBuff.defIncRate;
                        ManagerCS.instance.GuildRaidBuffHp = curBuff.hpIncRate;
                        ManagerCS.instance.Recv_RaidRushDungeonInfo(res);
                        ManagerCS.instance.Recv_RaidRushPlayerDataInfo(res);

                        ManagerCS.instance.IsStageStart = false;
                        ManagerCS.instance.IsGameContinue = false;
                        ManagerCS.instance.IsLeaderMove = true;
                        // usingTeamIdx is 0-based in the lobby data, so the manager gets it plus
                        // one, matching the request argument.
                        ManagerCS.instance.UsingTeamIdx = this._uiController.GetEnterLobby.usingTeamIdx + 1;
                        ManagerCS.instance.GainGold = 0;
                        // Same leader lookup as in initBattleProgress: the companion of the first
                        // hero in the team in use.
                        ManagerCS.instance.LeaderAvaterIdx = SearchHSIdx(_uiController.GetHeroList.teams[_uiController.GetEnterLobby.usingTeamIdx].herolist[0].hsidx).idx;

                        ManagerCS.instance.GameType = GAME_TYPE.RAID_GAME_TYPE;

                        string guildDoorInfoString = PlayerPrefs.GetString("GuildWarDoorInfo" + ApplicationData.loginIndex + "|" + ManagerCS.instance.UserData.accidx, string.Empty);
                        // When no door info exists under the login-index key yet, the value under
                        // the bare key is copied there and the bare key is deleted, so later runs
                        // read the login-index key.
                        if (PlayerPrefs.HasKey("GuildWarDoorInfo" + ApplicationData.loginIndex))
                        {
                            guildDoorInfoString = PlayerPrefs.GetString("GuildWarDoorInfo" + ApplicationData.loginIndex, string.Empty);
                        }
                        else
                        {
                            guildDoorInfoString = PlayerPrefs.GetString("GuildWarDoorInfo", string.Empty);
                            PlayerPrefs.SetString("GuildWarDoorInfo" + ApplicationData.loginIndex, guildDoorInfoString);
                            if (PlayerPrefs.HasKey("GuildWarDoorInfo"))
                                PlayerPrefs.DeleteKey("GuildWarDoorInfo");
                        }
                        // A missing or empty stored value gives null, so a fresh door info object
                        // is made.
                        GuildDoorInfo guildDoorInfo = JsonConvert.DeserializeObject<GuildDoorInfo>(guildDoorInfoString);
                        if (guildDoorInfo == null)
                        {
                            guildDoorInfo = new GuildDoorInfo();
                        }
                        if (guildDoorInfo.seasonNum != res.seasonInfo.seasonNo || guildDoorInfo.floor != res.towerlv)
                        {
                            //회차 또는 층 정보가 다를땐 초기화
                            guildDoorInfo = new GuildDoorInfo();
                            // The reset object records the reply's season number and tower level
                            // and is saved under the key that also includes the account index.
                            guildDoorInfo.seasonNum = res.seasonInfo.seasonNo;
                            guildDoorInfo.floor = res.towerlv;
                            guildDoorInfoString = JsonConvert.SerializeObject(guildDoorInfo);
                            PlayerPrefs.SetString("GuildWarDoorInfo" + ApplicationData.loginIndex + "|" + ManagerCS.instance.UserData.accidx, guildDoorInfoString);
                        }

                        // Loading the raid map is the last step, after every manager field above
                        // is set.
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
                    // Only result value 195 has handling here: the UI returns to the guild lobby
                    // and the error popup maker is queued on the controller; other failures only
                    // clear RevParam below.
                    if (NetworkCS.ResultValue == 195)
                    {
                        this._uiController.ChangeUI2(UIState.GuildLobby);
                        this._uiController.changedlg = NetworkCS.MakeErrorPopup;
                    }
                    break;
            }
        }

        // Clearing the stored reply lets the next request's coroutine wait for a new one.
        RevParam = null;
    }

    /// <summary>
    /// 팝업오픈
    /// </summary>
    public void FloorInfoBtn()
    {
        // Sets the flag before filling the member list and showing the popup; CloseFloorInfoBtn
        // clears it and destroys the list items.
        bOpenPopup = true;
        initFloorJoinInfo();
        RaidFloorPopup.SetActive(true);
    }

    public void BossBuffInfoBtn()
    {
        // Buff items are created on each open; CloseBossBuffInfoBtn destroys them, so items do not
        // pile up across opens.
        bOpenPopup = true;
        initRaidBuffInfo();
        RaidBuffPopup.SetActive(true);
    }

    public void HelpBtn()
    {
        bOpenPopup = true;
        // Both help tweens are reset before playing, so the slide-in runs from the start on every
        // open.
        RaidHelpPopup.transform.FindChild("CB/Texture").GetComponent<TweenPosition>().ResetToBeginning();
        RaidHelpPopup.transform.FindChild("CB/Texture").GetComponent<TweenPosition>().PlayForward();
        RaidHelpPopup.transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().ResetToBeginning();
        RaidHelpPopup.transform.FindChild("CB/Sprite").GetComponent<TweenPosition>().PlayForward();

        RaidHelpPopup.transform.FindChild("CB/Sprite/headline").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 131);
        RaidHelpPopup.transform.FindChild("CB/Sprite/content").GetComponent<UILabel>().text = SSLocalization.Format("GuildWarUI", 132);

        RaidHelpPopup.SetActive(true);
    }

    /// <summary>
    /// 전투준비버튼
    /// </summary>
    public void TeamManagermentBtn()
    {
        this._uiController.ChangeUI2(UIState.TeamManagement);
    }

    /// <summary>
    /// 레이드전투버튼
    /// </summary>
    public void GuildWarBattleBtn()
    {
        bool _ticket = false;
        bool _season = false;

        // A ticket count above zero is required first; with none, text 108 is shown and nothing is
        // sent.
        if (this._uiController.ReadyGuildRaidCombatResult.grFinance.curTicket > 0)
        {
            _ticket = true;
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildWarUI", 108));
            return;
        }

        // The season must have time left; at zero or below, text 104 is shown and nothing is sent.
        if (this._uiController.ReadyGuildRaidCombatResult.seasonInfo.remainTimes > 0)
        {
            _season = true;
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildWarUI", 104));
            return;
        }

        if (_ticket && _season)
        {
            // Arguments are sent in this order: guild index, current floor, team number.
            packet.Clear();
            packet.Add(nGuildIdx);
            packet.Add(GetReadyGuildRaidCombatResult.floor);
            packet.Add(_uiController.GetEnterLobby.usingTeamIdx + 1);//usingTeamIdx 0베이스이므로 보낼때 1더해줌
            NetworkCS.instance.Connect(PacketType.StartGuildRaidCombatRequestParameter, packet, RevDelegate);
            // The polling coroutine starts right after the send and finishes once RevDelegate
            // stores the reply.
            StartCoroutine(NetworkRev(PacketType.StartGuildRaidCombatRequestParameter));
        }
    }

    /// <summary>
    /// 팝업닫기
    /// </summary>
    public void CloseFloorInfoBtn()
    {
        bOpenPopup = false;

        // The scroll view is reset before the items are destroyed so the next open starts at the
        // top.
        RaidFloorPopup.transform.FindChild("back/Scroll View").GetComponent<UIScrollView>().ResetPosition();

        Transform Grid = RaidFloorPopup.transform.FindChild("back/Scroll View/Grid");

        // Children are destroyed from the last index down so each GetChild index still points at a
        // live child during the loop.
        for (int i = Grid.childCount; i > 0; i--)
        {
            NGUITools.Destroy(Grid.GetChild(i - 1).gameObject);
        }

        // The grid lays out again with no children, then the popup hides.
        Grid.GetComponent<UIGrid>().repositionNow = true;
        RaidFloorPopup.SetActive(false);
    }

    public void CloseBossBuffInfoBtn()
    {
        bOpenPopup = false;

        RaidBuffPopup.transform.FindChild("back/Scroll View").GetComponent<UIScrollView>().ResetPosition();

        Transform Grid = RaidBuffPopup.transform.FindChild("back/Scroll View/Grid");

        // Same last-to-first removal as the floor popup, for the buff items.
        for (int i = Grid.childCount; i > 0; i--)
        {
            NGUITools.Destroy(Grid.GetChild(i - 1).gameObject);
        }

        Grid.GetComponent<UIGrid>().repositionNow = true;
        RaidBuffPopup.SetActive(false);
    }

    public void CloseHelpBtn()
    {
        // Only the flag and visibility change; the help text and tweens are set again on the next
        // open.
        bOpenPopup = false;
        RaidHelpPopup.SetActive(false);
    }

    private static bool IsInsideFolder(string baseDir, string path)
    {
        try
        {
            // The base path gets exactly one trailing separator so a sibling such as "/cache2"
            // does not count as inside "/cache".
            string fullBase = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // Both paths are fully resolved before the ordinal prefix test; e.g. base "/cache"
            // with "/cache/../x.png" resolves outside and returns false, and any exception from
            // path resolution also returns false.
            return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    private HeroCompanion SearchHSIdx(long hsidx)
    {
        // Returns the first companion with the given manidx, or null when none matches.
        return this._uiController.GetHeroList.heroes.FirstOrDefault(row => row.manidx == hsidx);
    }

    private IEnumerator GetCountryFlag(string countrycode, UITexture tex)
    {
        // Flags are cached in the app's temporary cache folder under the country code plus ".png".
        string flagName = countrycode + ".png";

        // An empty or null country code leaves the texture unchanged.
        if (!string.IsNullOrEmpty(countrycode))
        {
            // A file name that resolves outside the cache folder ends the coroutine without
            // loading anything.
            if (!IsInsideFolder(Application.temporaryCachePath, Application.temporaryCachePath + "/" + flagName))
            {
                yield break;
            }

            // A cached file is read through a local file URL, and the texture is set only when the
            // load reports no error.
            if (File.Exists(Application.temporaryCachePath + "/" + flagName))
            {
                WWW flagImage = new WWW("file://" + Application.temporaryCachePath + "/" + flagName);
                yield return flagImage;

                if (string.IsNullOrEmpty(flagImage.error))
                {
                    tex.mainTexture = flagImage.texture;
                }
            }
            else
            {
                // Without a cached copy the flag is downloaded and assigned to the texture
                // directly.
                WWW flagdn = new WWW("http://images.example/resources/flag/" + flagName);
                yield return flagdn;
                tex.mainTexture = flagdn.texture;

                // The downloaded bytes are written to the cache only when no file exists yet and
                // the stored flag value reads "false", so later calls take the cached-file branch.
                if (!File.Exists(Application.temporaryCachePath + "/" + flagName) && PlayerPrefs.GetString("Flag" + countrycode, "false").Equals("false"))
                {
                    PlayerPrefs.GetString("Flag" + countrycode, "true");
                    File.WriteAllBytes(Application.temporaryCachePath + "/" + flagName, flagdn.bytes);
                    PlayerPrefs.GetString("Flag" + countrycode, "false");
                }
            }
        }
    }
}
