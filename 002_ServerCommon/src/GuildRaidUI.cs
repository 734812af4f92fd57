/*
 * Drives a Unity/NGUI guild raid screen with two tabbed pages and several popups. The information
 * page is filled from data the UIController already holds, and the ranking page is filled from a
 * server reply. The popups cover the notice board, score rewards, a reward roulette and another
 * guild's details. Every server call follows one pattern: clear and refill the shared packet list,
 * call NetworkCS.instance.Connect with RevDelegate as callback, and start NetworkRev, which waits
 * for RevParam and sends the reply to the matching Init method. Rows built from prefabs carry ids
 * in their GameObject names or a "midx" label, and handlers read them back through
 * UIButton.current. Claiming a reward runs InitRewardTake, which starts the roulette coroutine;
 * when it stops, the roulette closes and the item popup opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Guild;
using ServerCommon.DataTables;
using ServerCommon.GuildConquest;
using static ServerCommon.DataTables.GuildRaidTable;

/// <summary>
/// MonoBehaviour for the guild raid screen; nearly every method dereferences _uiController and the
/// EnterGuildRaidWorldResult or lobby data it holds, so that controller must be found in Awake and
/// already carry those results.
/// </summary>
public class GuildRaidUI : MonoBehaviour {
	/// <summary>
	/// Tab visuals in pairs: SetGuildRaidState turns every element off, then shows element 1 of the
	/// active page's tab and element 0 of the other page's tab. The loop there takes its bound from
	/// GuildRaidInfoTab, so RankInfoTab must be at least as long.
	/// </summary>
	public GameObject[] GuildRaidInfoTab = new GameObject[2];
    public GameObject[] RankInfoTab = new GameObject[2];
    public GameObject GuildRaidInfo;
    public GameObject RankInfo;
    public GameObject RewardPopup;
    public GameObject RewardListPopup;
    public GameObject RewardSlotPopup;
    public GameObject GetItemPopup;
	public GameObject NoticePopup;
    public GameObject GuildInfoPopup;
    /// <summary>
    /// One label shared by the new-notice input and every row's edit input; EditNotice reads the
    /// text to send from here and resets it after each submit.
    /// </summary>
    public UILabel NoticeWriteLabel;

    public GameObject RouletteScroll;
    public GameObject RouletteGrid;
    /// <summary>
    /// One float per roulette slot; InitGuildRewardSlot seeds it with placeholder values so
    /// UpdateRoulette can write by index, then each frame it holds the negated local y of the grid
    /// child at that sibling index.
    /// </summary>
    private List<float> RoulettePositionList = new List<float>();

    UIController _uiController = null;
	
	/// <summary>
	/// Latest notice board reply, assigned in NetworkRev just before InitGuildNotice reads it;
	/// InitGuildNotice depends on it being set first.
	/// </summary>
	private ServerCommon.GuildConquest.GetGuildNoticeBoardResultParameter GetGuildNoticeBoardResult = null;
    /// <summary>
    /// Row and icon prefabs, loaded once in Awake and cloned with NGUITools.AddChild for each row
    /// that is built.
    /// </summary>
    private GameObject tRaidRank = null;
    private GameObject tRaidMember = null;
    private GameObject tRaidScore = null;
    private GameObject tRaidRewardList = null;
    private GameObject tRaidNotice = null;
    private GameObject tIconSiege = null;

    /// <summary>
    /// Own guild index, picked in initGuildRaidUI and sent with the ranking, reward, claim and
    /// notice requests.
    /// </summary>
    private int nGuildIdx = 0;
    /// <summary>
    /// Index of the notice being edited; SelectNoticeChangeBtn stores it and EditNotice sends it
    /// with the modify request.
    /// </summary>
    private long gManIdx = 0;

    /// <summary>
    /// Count of notice rows, set from the board reply and moved up or down by the post and delete
    /// replies; compared with GameConstraints.MaxGuildNoticeBoardPost to choose between makebtn and
    /// dontmakebtn.
    /// </summary>
    private int nNoticeContentCount = 0;
	/// <summary>
	/// Season of the reward list last loaded; SelectRewardTakeBtn sends it together with
	/// nPrevRewardIdx.
	/// </summary>
	private int nPrevSeasonIdx;
	/// <summary>
	/// Grade of the claimable slot built last by InitGuildRaidRewardList; the claim request sends
	/// this value, not one read from the pressed button.
	/// </summary>
	private int nPrevRewardIdx = 0;

    /// <summary>
    /// Tell EditNotice whether the submitted text posts a new notice (bNoticeMake) or edits gManIdx
    /// (bNoticeChange); each is cleared when its request is sent.
    /// </summary>
    private bool bNoticeMake = false;
    private bool bNoticeChange = false;
    /// <summary>
    /// Chooses between the master and default notice panels and whether notice rows get edit,
    /// highlight and delete buttons.
    /// </summary>
    private bool bGuildMaster = false;
    
    /// <summary>
    /// Distance the roulette scroll moves per frame; UpdateRoulette sets it high and lowers it step
    /// by step.
    /// </summary>
    private float fRouletteSpeed = 0.0f;
    /// <summary>
    /// Speed at which the slowdown stopped; UpdateRoulette uses it as the width of both the stop
    /// window and the tick-sound window.
    /// </summary>
    private float fRouletteMiddleSpeed = 0.0f;
    /// <summary>
    /// 1-based position of the winning roulette slot, taken from the orderid of the last rewardsEx
    /// entry.
    /// </summary>
    private int nRouletteReward = 0;
    /// <summary>
    /// Keeps the UpdateRoulette loop running; the loop clears it when the winning slot lands in the
    /// stop window.
    /// </summary>
    private bool bRouletteMove = false;
    /// <summary>
    /// Argument list reused by every request; each sender clears it, then adds arguments in the
    /// order its packet type expects.
    /// </summary>
    private List<object> packet = new List<object>();

    /// <summary>
    /// While either flag is set, Update ignores Escape. bOpenSmallPopup also makes CloseRewardBtn
    /// do nothing, so the reward list cannot close under the reward detail popup.
    /// </summary>
    private bool bOpenPopup = false;
    private bool bOpenSmallPopup = false;

    void Awake() {
        try
        {
            // Wrapped in try/catch, so a missing "UIObject" object or component logs the exception
            // here instead of ending Awake at this line.
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }

        tRaidRank = (GameObject)Resmanager.Load("UI/ListItem/New_GuildRaidRanking", "prefab");
        tRaidMember = (GameObject)Resmanager.Load("UI/ListItem/New_GuildVisitMemberInfo", "prefab");
        tRaidScore = (GameObject)Resmanager.Load("UI/ListItem/New_GuildRaidScore", "prefab");
        tRaidRewardList = (GameObject)Resmanager.Load("UI/ListItem/New_GuildRaidRewardList", "prefab");
        tRaidNotice = (GameObject)Resmanager.Load("UI/ListItem/New_GuildRaidNotice", "prefab");
        tIconSiege = (GameObject)Resmanager.Load("UI/Icon/New_IconSiege", "prefab");

        // Runs after the prefabs load and after _uiController is set, because it reads guild data
        // from the controller and may open the info page at once.
        initGuildRaidUI();
    }

    void Start() {
        // Shows the mission notice popup, then defers the back button rewiring to a coroutine.
        ManagerCS.instance.MissionNoticePopup();
        StartCoroutine(SetBackBtn());
    }
    
    IEnumerator SetBackBtn()
    {
        // Waiting one frame lets the rewrite run after every Start call of this frame.
        yield return null;

        // Clearing before adding leaves SelectBackBtn as the back button's only handler, so the
        // shared finance bar's back button pops this UI.
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        _uiController.PopUI();
    }

    void Update() {
        // Escape pops the screen only when no popup flag is set; this keeps an open popup's
        // content from being torn down with the screen.
        if (Input.GetKeyDown(KeyCode.Escape) && !bOpenPopup && !bOpenSmallPopup) {

            // Escape is ignored while any tutorial is running.
            if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
            {
                return;
            }

            // If the chat UI has raised its escape flag, this press only clears that flag and the
            // screen stays.
            if (_uiController != null && _uiController.GetChatUIEscapeFlag())
            {
                _uiController.SetChatUIEscapeFlag(false);
            }
            else
            {
                _uiController.PopUI();
            }
        }
    }

    void initGuildRaidUI() {
        // Lobby-entry guild info wins when its value is non-zero; otherwise the value comes from
        // GetMyGuildInfoResult. Example: lobby gm_accidx 0 and my-guild gm_accidx equal to the
        // player's pid gives bGuildMaster true.
        if (_uiController.GetEnterLobby.guildInfo.gm_accidx != 0) {
            if (_uiController.GetEnterLobby.guildInfo.gm_accidx == NetworkCS.UserAccount.pid) {
                bGuildMaster = true;
            } else {
                bGuildMaster = false;
            }
        } else {
            if (_uiController.GetMyGuildInfoResult.guildPrimeInfo.gm_accidx == NetworkCS.UserAccount.pid) {
                bGuildMaster = true;
            } else {
                bGuildMaster = false;
            }
        }
        // Same fallback for the guild index: a lobby guildIdx of 0 means the index is read from
        // GetMyGuildInfoResult.
        if (_uiController.GetEnterLobby.guildInfo.guildIdx != 0) {
            nGuildIdx = _uiController.GetEnterLobby.guildInfo.guildIdx;
        } else {
            nGuildIdx = _uiController.GetMyGuildInfoResult.guildPrimeInfo.guildIdx;
        }
        // If GuildInfoPopup is already active when the screen wakes, it opens on the ranking page
        // and sets bOpenPopup so Escape does not pop the screen under that popup.
        if (GuildInfoPopup.activeInHierarchy) {
            bOpenPopup = true;
            SetGuildRaidState(GuildRaidUIState.Ranking);
        } else {
            SetGuildRaidState(GuildRaidUIState.Information);
        }
    }

    public void SelectTab() {
        // Both tab buttons share this handler; the clicked object's name, "info" or "rank", picks
        // the page, and any other name does nothing.
        if (UIEventTrigger.current.gameObject.name.Equals("info")) {
            SetGuildRaidState(GuildRaidUIState.Information);
        } else if (UIEventTrigger.current.gameObject.name.Equals("rank")) {
            SetGuildRaidState(GuildRaidUIState.Ranking);
        }
    }

    GuildRaidUIState _GuildRaidUIState;
    /// <summary>
    /// Hides both pages and every tab visual, then enables the chosen ones. The information page is
    /// filled at once from cached data. The ranking page stays hidden until NetworkRev gets the
    /// rankings reply and activates RankInfo.
    /// </summary>
    private void SetGuildRaidState(GuildRaidUIState _st) {
        if (_GuildRaidUIState.Equals(_st)) return;   // 같은 UI Call 막음

        // The click sound is skipped when the previous state is NONE.
        if (_GuildRaidUIState != GuildRaidUIState.NONE) {
            SoundPlay.instance.BtnSoundPlay();
        }

        _GuildRaidUIState = _st;

        GuildRaidInfo.SetActive(false);
        RankInfo.SetActive(false);

        for (int i = 0; i < GuildRaidInfoTab.Count(); i++) {
            GuildRaidInfoTab[i].SetActive(false);
            RankInfoTab[i].SetActive(false);
        }

        switch (_st) {
            case GuildRaidUIState.Information:
                GuildRaidInfoTab[1].SetActive(true);
                RankInfoTab[0].SetActive(true);

                InitGuildRaidInfo();
                GuildRaidInfo.SetActive(true);

                break;
            case GuildRaidUIState.Ranking:
                GuildRaidInfoTab[0].SetActive(true);
                RankInfoTab[1].SetActive(true);
                // Requests rankings for the own guild; NetworkRev passes the reply to
                // InitRankInfo.
                packet.Clear();
                packet.Add((int)nGuildIdx);
                NetworkCS.instance.Connect(PacketType.GetGuildRaidRankingsRequestParameter, packet, RevDelegate, false);
                StartCoroutine(NetworkRev(PacketType.GetGuildRaidRankingsRequestParameter));
                break;
            default:
                break;
        }
    }

    void InitGuildRaidInfo() {
        // Emblem has one child per tower type, named "1", "2" and so on. All are hidden, then one
        // is shown for each tower with a hall-of-fame entry that is not the current season's
        // tower.
        Transform Emblem = transform.FindChild("main/GuildRaid_info/Left/Emblem");
        for (int i = 0; i < Emblem.childCount; i++) {
            Emblem.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.towercatelist.Count; i++) {
            // Tower types are 1-based while i is 0-based. Example: current towerType 2 with
            // entries for towers 1 and 2 shows only child "1", with that entry's emblem sprite and
            // guild name.
            GuildRaidHallOfFameDesc hFame = _uiController.EnterGuildRaidWorldResult.hallOfFameList.Find(row => row.towerType == i + 1);
            if (hFame == null) continue;
            if (hFame.towerType == _uiController.EnterGuildRaidWorldResult.seasonInfo.towerType) continue;
                
            UISprite iEmblem = Emblem.FindChild((i + 1).ToString()).GetComponent<UISprite>();
            iEmblem.spriteName = "guild_emblem" + hFame.guild_emblemNo;
            Emblem.FindChild((i + 1) + "/name/Label").GetComponent<UILabel>().text = hFame.guild_name;
            Emblem.FindChild((i + 1).ToString()).gameObject.SetActive(true);
        }

        // Texture 
        Transform Bg = transform.FindChild("main/GuildRaid_info/Left/Texture");
        // Texture children are indexed by towerType - 1, and only the current season's background
        // stays on. The loop bound is Emblem.childCount, so Texture needs at least that many
        // children.
        for (int i = 0; i < Emblem.childCount; i++) {
            if (_uiController.EnterGuildRaidWorldResult.seasonInfo.towerType == i + 1) {
                Bg.GetChild(i).gameObject.SetActive(true);
            } else {
                Bg.GetChild(i).gameObject.SetActive(false);
            }
        }
		
		Transform newMsgImg = transform.FindChild ("main/Notice/new");
		// The "new" badge on the notice button follows the bNewNotice flag from the raid world
		// result.
		if (_uiController.EnterGuildRaidWorldResult.bNewNotice) {
			newMsgImg.gameObject.SetActive (true);
		} else { 
			newMsgImg.gameObject.SetActive (false);
		}

        Transform info = transform.FindChild("main/GuildRaid_info/Right/info");
        UILabel tower = info.FindChild("tower/Label").GetComponent<UILabel>();
        tower.text = SSLocalization.Format("GuildRaidUI", _uiController.EnterGuildRaidWorldResult.seasonInfo.towerType);
        UILabel first = info.FindChild("first/Label").GetComponent<UILabel>();
        first.text = _uiController.EnterGuildRaidWorldResult.topGuild.name;
        UILabel HightScore = info.FindChild("HighScore/Label").GetComponent<UILabel>();
        // Scores are formatted with thousands separators, e.g. 1234567 becomes "1,234,567" before
        // going into the localized template.
        HightScore.text = SSLocalization.Format("GuildRaidUI", 5, _uiController.EnterGuildRaidWorldResult.topGuild.scores.ToString("#,##0"));
        UILabel GuildScore = info.FindChild("GuildScore/Label").GetComponent<UILabel>();
        GuildScore.text = SSLocalization.Format("GuildRaidUI", 5, _uiController.EnterGuildRaidWorldResult.myGuildInfo.scores.ToString("#,##0"));
        UILabel Join = info.FindChild("join/Label").GetComponent<UILabel>();
        Join.text = SSLocalization.Format("GuildRaidUI", 6, _uiController.EnterGuildRaidWorldResult.myGuildInfo.joinMembers);
        UILabel MyScore = info.FindChild("MyScore/Label").GetComponent<UILabel>();
        MyScore.text = SSLocalization.Format("GuildRaidUI", 5, _uiController.EnterGuildRaidWorldResult.myScores.ToString("#,##0"));
        UILabel Time = info.FindChild("time/Label").GetComponent<UILabel>();
        // remainTimes is in seconds. Example: 90061 gives 1 day, 1 hour and 1 minute, and the
        // leftover second is not shown. A zero or negative value selects a different localized
        // string.
        TimeSpan sTime = new TimeSpan(0, 0, (int)_uiController.EnterGuildRaidWorldResult.seasonInfo.remainTimes);
        if (sTime.TotalSeconds > 0) {
            Time.text = SSLocalization.Format("GuildRaidUI", 7, sTime.Days, sTime.Hours, sTime.Minutes);
        } else {
            Time.text = SSLocalization.Format("GuildRaidUI", 123);
        }
    }

    void InitRankInfo(GetGuildRaidRankingsResultParameter res) {
        // Fills the right panel from the caller's own guild data, then rebuilds the ranking list
        // on the left.
        Transform Right = transform.FindChild("main/RankInfo/Right");
        UISprite iEmblem = Right.FindChild("guildemblem").GetComponent<UISprite>();
        iEmblem.spriteName = "guild_emblem" + res.myGuildInfo.emblemNo;
        UILabel Lv = Right.FindChild("guildlevel").GetComponent<UILabel>();
        Lv.text = SSLocalization.Format("GuildRaidUI", 33, res.myGuildInfo.lv);
        UILabel Name = Right.FindChild("guildname").GetComponent<UILabel>();
        Name.text = res.myGuildInfo.name;
        UILabel MasterName = Right.FindChild("guildmastername").GetComponent<UILabel>();
        MasterName.text = res.myGuildInfo.mastername;
        UILabel Tower = Right.FindChild("tower/Label").GetComponent<UILabel>();
        Tower.text = SSLocalization.Format("GuildRaidUI", (int)res.seasonInfo.towerType);
        UILabel Rank = Right.FindChild("rank/Label").GetComponent<UILabel>();
        // rate is shown with one decimal, e.g. 12.345 becomes "12.3".
        Rank.text = SSLocalization.Format("GuildRaidUI", 8, res.myGuildInfo.rankNo, res.myGuildInfo.rate.ToString("0.0"));
        UILabel GuildScore = Right.FindChild("guildscore/Label").GetComponent<UILabel>();
        GuildScore.text = SSLocalization.Format("GuildRaidUI", 5, res.myGuildInfo.scores.ToString("#,##0"));
        UILabel Join = Right.FindChild("join/Label").GetComponent<UILabel>();
        Join.text = SSLocalization.Format("GuildRaidUI", 6, res.myGuildInfo.joinMembers);
        UILabel MyScore = Right.FindChild("myscore/Label").GetComponent<UILabel>();
        MyScore.text = SSLocalization.Format("GuildRaidUI", 5, res.myScores.ToString("#,##0"));

        // Guild Ranking
        Transform Grid = transform.FindChild("main/RankInfo/Left/Scroll View/Grid");
        // The loop ends only because NGUITools.Destroy detaches each child from Grid at once, so
        // childCount drops on every pass.
        while (Grid.childCount > 0) {
            NGUITools.Destroy(Grid.GetChild(0).gameObject);
        }
        GameObject rank = null;
        for (int i = 0; i < res.rankList.Count; i++) {
            rank = NGUITools.AddChild(Grid.gameObject, tRaidRank);
            // The row is named by guild idx; SelectGuildInfoBtn parses this name back from the
            // visit button's parent.
            rank.name = res.rankList[i].idx.ToString();
            UILabel lv = rank.transform.FindChild("level").GetComponent<UILabel>();
            lv.text = SSLocalization.Format("GuildRaidUI", 33, res.rankList[i].lv);
            UILabel name = rank.transform.FindChild("name").GetComponent<UILabel>();
            name.text = res.rankList[i].name;
            UILabel score = rank.transform.FindChild("score").GetComponent<UILabel>();
            score.text = res.rankList[i].scores.ToString("#,##0");
            UISprite rankimg = rank.transform.FindChild("rankimg").GetComponent<UISprite>();
            UILabel ranknum = rank.transform.FindChild("ranknum").GetComponent<UILabel>();
            ranknum.gameObject.SetActive(false);
            // Ranks 1 to 3 get medal sprites and hide the number label; any other rank uses
            // "etc_i" with the number shown, e.g. rankNo 7 shows "7".
            if (res.rankList[i].rankNo == 1) {
                rankimg.spriteName = "1st_i";
            } else if (res.rankList[i].rankNo == 2) {
                rankimg.spriteName = "2nd_i";
            } else if (res.rankList[i].rankNo == 3) {
                rankimg.spriteName = "3rd_i";
            } else {
                rankimg.spriteName = "etc_i";
                ranknum.text = res.rankList[i].rankNo.ToString();
                ranknum.gameObject.SetActive(true);
            }
            // Pixel-perfect is applied after the sprite name is set, because the medal and "etc_i"
            // sprites may differ in size.
            rankimg.MakePixelPerfect();
            // The caller's own guild gets no visit button; every other row calls
            // SelectGuildInfoBtn.
            if (res.myGuildInfo.idx == res.rankList[i].idx) {
                rank.transform.FindChild("visitbtn").gameObject.SetActive(false);
            } else {
                rank.transform.FindChild("visitbtn").gameObject.SetActive(true);
                UIButton visitbtn = rank.transform.FindChild("visitbtn").GetComponent<UIButton>();
                EventDelegate.Set(visitbtn.onClick, SelectGuildInfoBtn);
            }
        }
        // Asks UIGrid to lay out the new rows on its next update.
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }
    
    void SelectGuildInfoBtn() {
        // Marks a popup open before the reply arrives, so Escape cannot pop the screen while the
        // guild info request is pending.
        bOpenPopup = true;
        // The button's parent is a ranking row whose name is a guild idx, so int.Parse reads the
        // guild to look up.
        int nIdx = int.Parse(UIButton.current.transform.parent.name);
        packet.Clear();
        packet.Add((int)nIdx);
        NetworkCS.instance.Connect(PacketType.GetGuildVisibleInfoRequestParameter, packet, RevDelegate, false);
        StartCoroutine(NetworkRev(PacketType.GetGuildVisibleInfoRequestParameter));
    }

    public void CloseGuildInfoBtn() {
        bOpenPopup = false;
        Transform tGrid = GuildInfoPopup.transform.FindChild("friendScroll/Grid");
        // Destroys children from last to first so the remaining indices stay valid during the
        // loop.
        for (int i = tGrid.childCount; i > 0; i--) {
            NGUITools.Destroy(tGrid.GetChild(i - 1).gameObject);
        }
        tGrid.GetComponent<UIGrid>().repositionNow = true;
        GuildInfoPopup.SetActive(false);
    }

    void InitGuildInfo(GetGuildVisibleInfoResultParameter res) {
        // Fills the other guild's popup. The member count label uses memberList.Count over
        // maxMembers, while the rows are built from memberListEx.
        GameObject info = GuildInfoPopup.transform.FindChild("info").gameObject;
        UILabel GuildLv = info.transform.FindChild("guildlevel").GetComponent<UILabel>();
        GuildLv.text = SSLocalization.Format("GuildRaidUI", 33, res.guildPrimeInfo.curlv);
        UILabel GuildName = info.transform.FindChild("guildname").GetComponent<UILabel>();
        GuildName.text = res.guildPrimeInfo.name;
        UILabel GuildMasterName = info.transform.FindChild("guildmastername").GetComponent<UILabel>();
        GuildMasterName.text = res.guildPrimeInfo.gm_nickname;
        UILabel GuildIntro = info.transform.FindChild("intro").GetComponent<UILabel>();
        GuildIntro.text = res.guildPrimeInfo.introstr;
        // Only the Free and Ask join types set the type labels; any other value leaves whatever
        // text they already had.
        switch (res.guildPrimeInfo.jointype) {
            case GuildJoinType.Free:
                info.transform.FindChild("typetitle").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 25);
                info.transform.FindChild("typeexplain").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 110);
                break;
            case GuildJoinType.Ask:
                info.transform.FindChild("typetitle").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 26);
                info.transform.FindChild("typeexplain").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 111);
                break;
        }
        info.transform.FindChild("icon").GetComponent<UISprite>().spriteName = "guild_emblem" + res.guildPrimeInfo.emblem;
        // The emblem is made pixel-perfect first, then scaled to 0.38 so it fits the frame.
        info.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
        info.transform.FindChild("icon").localScale = new Vector3(0.38f, 0.38f, 1.0f);
        UIGrid MemberGrid = GuildInfoPopup.transform.FindChild("friendScroll/Grid").GetComponent<UIGrid>();
        info.transform.FindChild("member").GetComponent<UILabel>().text = string.Format("{0} / {1}", res.memberList.Count, res.guildPrimeInfo.maxMembers);
        string LeaderHeroIcon = null;
        GameObject MemberInfo = null;
        for (int i = 0; i < res.memberListEx.Count; i++) {
            MemberInfo = NGUITools.AddChild(MemberGrid.gameObject, tRaidMember);
            // The row is named by account idx; VisitFriend parses it as a long.
            MemberInfo.name = res.memberListEx[i].accidx.ToString();
            UILabel lv = MemberInfo.transform.FindChild("Lv").GetComponent<UILabel>();
            lv.text = SSLocalization.Format("GuildRaidUI", 33, res.memberListEx[i].userLv);
            UILabel name = MemberInfo.transform.FindChild("Name").GetComponent<UILabel>();
            name.text = res.memberListEx[i].nickname;
            // Last-play age picks the largest non-zero unit. Example: 1 day 3 hours shows days
            // (1); 2 hours 5 minutes shows hours (2); 40 minutes shows minutes (40).
            TimeSpan recentLoginDay = DateTime.Now.Subtract(res.memberListEx[i].recentPlayTime);
            string str = string.Empty;
            if (recentLoginDay.Days > 0) {
                str = SSLocalization.Format("GuildUI", 116, recentLoginDay.Days);
            } else if (recentLoginDay.Hours > 0) {
                str = SSLocalization.Format("GuildUI", 117, recentLoginDay.Hours);
            } else {
                str = SSLocalization.Format("GuildUI", 118, recentLoginDay.Minutes);
            }
            UILabel time = MemberInfo.transform.FindChild("Time").GetComponent<UILabel>();
            time.text = str;
            // The member's leader hero and costume give the 128-size icon name, which is loaded as
            // this row's texture.
            LeaderHeroIcon = ManagerCS.instance.GetHeroCostumeIcon(res.memberListEx[i].leaderHeroIdx, res.memberListEx[i].leaderHero_cosidx);
            MemberInfo.transform.FindChild("Sprite/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, LeaderHeroIcon);
            if (res.guildPrimeInfo.gm_accidx == res.memberListEx[i].accidx) {
                MemberInfo.transform.FindChild("master").gameObject.SetActive(true);
            } else {
                MemberInfo.transform.FindChild("master").gameObject.SetActive(false);
            }

            UITexture flag = MemberInfo.transform.FindChild("flag").GetComponent<UITexture>();
            // The flag download runs as a coroutine on this component, so the flag texture may
            // appear after the popup is shown.
            StartCoroutine(ManagerCS.instance.GetCountryFlag(res.memberListEx[i].contrycode, flag));

            // The player's own row hides the visit button; every other member's button calls
            // VisitFriend.
            if (NetworkCS.UserAccount.pid == res.memberListEx[i].accidx) {
                MemberInfo.transform.FindChild("button").gameObject.SetActive(false);
            } else {
                UIButton visitbtn = MemberInfo.transform.FindChild("button").GetComponent<UIButton>();
                EventDelegate.Set(visitbtn.onClick, VisitFriend);
                MemberInfo.transform.FindChild("button").gameObject.SetActive(true);
            }
        }
        MemberGrid.repositionNow = true;
    }

    void VisitFriend() {
        packet.Clear();
        // Sends the clicked row's account idx and false. The reply stores the player's lobby info
        // and switches to the FriendLobby UI.
        packet.Add(long.Parse(UIButton.current.transform.parent.name));
        packet.Add(false);
        NetworkCS.instance.Connect(PacketType.GetPlayerLobbyInfoRequestParameter, packet, RevDelegate, false );
        StartCoroutine(NetworkRev(PacketType.GetPlayerLobbyInfoRequestParameter));
    }

    void InitGuildRaidRewardList(GetGuildRaidRewardInfoResultParameter res) {
        // Builds one slot per score reward table row whose rewardIdx is non-zero. count pairs slot
        // k with res.rewardInfoList[k], so the server list must cover those rows in the same
        // order.
        UIGrid RewardGrid = RewardPopup.transform.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
		int count = 0;

		// Kept for SelectRewardTakeBtn, which sends this season with the claim.
		nPrevSeasonIdx = res.seasonIdx;

        GameObject slot = null;
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.guildRaidScoreRewards.Count; i++) {
			if(TableManagerCS.instance.GuildRaidTable.guildRaidScoreRewards[i].rewardIdx == 0)	continue;
			
			slot = NGUITools.AddChild(RewardGrid.gameObject, tRaidScore);
			// The slot is named by its rewardIdx; SelectRewardInfoBtn parses this name to list the
			// boxes of that grade.
			slot.name = TableManagerCS.instance.GuildRaidTable.guildRaidScoreRewards[i].rewardIdx.ToString();
			string RewardGradeStr = string.Empty;
			string classSpr = string.Empty;
			string BoxSpr = string.Empty;
			// rewardIdx is cast to RewardGrade to pick the grade text and the class and box
			// sprites; a value outside the listed grades leaves all three empty.
			switch ((RewardGrade)(TableManagerCS.instance.GuildRaidTable.guildRaidScoreRewards[i].rewardIdx)) {
				case RewardGrade.Master:
					RewardGradeStr = SSLocalization.Format("GuildRaidUI", 139);
					classSpr = "class_master";
					BoxSpr = "rewardbox_master";
					break;
				case RewardGrade.SSS:
					RewardGradeStr = SSLocalization.Format("GuildRaidUI", 91);
					classSpr = "class_sss3";
					BoxSpr = "rewardbox_sss";
					break;
				case RewardGrade.SS:
					RewardGradeStr = SSLocalization.Format("GuildRaidUI", 92);
					classSpr = "class_ss1";
					BoxSpr = "rewardbox_ss";
					break;
				case RewardGrade.S:
					RewardGradeStr = SSLocalization.Format("GuildRaidUI", 93);
					classSpr = "class_s";
					BoxSpr = "rewardbox_s";
					break;
				case RewardGrade.A:
					RewardGradeStr = SSLocalization.Format("GuildRaidUI", 94);
					classSpr = "class_a1";
					BoxSpr = "rewardbox_a";
					break;
				case RewardGrade.B:
					RewardGradeStr = SSLocalization.Format("GuildRaidUI", 95);
					classSpr = "class_b1";
					BoxSpr = "rewardbox_b";
					break;
				case RewardGrade.C:
					RewardGradeStr = SSLocalization.Format("GuildRaidUI", 96);
					classSpr = "class_c";
					BoxSpr = "rewardbox_c";
					break;
				default:
					break;
			}
			slot.transform.FindChild("point").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 88, TableManagerCS.instance.GuildRaidTable.guildRaidScoreRewards[i].scores.ToString("#,##0"));
			slot.transform.FindChild("class").GetComponent<UISprite>().spriteName = classSpr;
			slot.transform.FindChild("box").GetComponent<UISprite>().spriteName = BoxSpr;
			slot.transform.FindChild("explain").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 89, RewardGradeStr);
			UIButton RwardInfo = slot.transform.FindChild("info").GetComponent<UIButton>();
			EventDelegate.Set(RwardInfo.onClick, SelectRewardInfoBtn);
            // Three display states: taken shows every overlay; claimable wires the reward button
            // and hides rewardoff; not yet reached shows rewardoff over the reward button.
            if (res.rewardInfoList[count].bTaked)
            {
                slot.transform.FindChild("rewardoff").gameObject.SetActive(true);
                slot.transform.FindChild("reward").gameObject.SetActive(true);
                slot.transform.FindChild("clear").gameObject.SetActive(true);
                slot.transform.FindChild("black").gameObject.SetActive(true);
            }
            else {
                slot.transform.FindChild("clear").gameObject.SetActive(false);
                slot.transform.FindChild("black").gameObject.SetActive(false);
                if (res.rewardInfoList[count].bCanTake) {
                    UIButton RwardTakeBtn = slot.transform.FindChild("reward").GetComponent<UIButton>();
                    EventDelegate.Set(RwardTakeBtn.onClick, SelectRewardTakeBtn);
                    slot.transform.FindChild("rewardoff").gameObject.SetActive(false);
                    slot.transform.FindChild("reward").gameObject.SetActive(true);
                    // Overwritten for each claimable slot, so if several are claimable, the one
                    // built last is what SelectRewardTakeBtn claims.
                    nPrevRewardIdx = res.rewardInfoList[count].rewardIdx;
                } else {
                    slot.transform.FindChild("rewardoff").gameObject.SetActive(true);
                    slot.transform.FindChild("reward").gameObject.SetActive(true);
                }
            }
            count++;
        }
    }

	void SelectRewardInfoBtn() {
        // Set on entry so Escape and CloseRewardBtn are blocked while the detail popup is up;
        // CloseGuildRewardInfoBtn clears it.
        bOpenSmallPopup = true;
        // The parent is a reward slot named by its rewardIdx; that grade is used both for the
        // title and as the filter on rewardBoxBoardList.
        int nRewardGrade = int.Parse(UIButton.current.transform.parent.name);
        if (nRewardGrade == 0)   return;
        string RewardGradeStr = string.Empty;
        switch ((RewardGrade)(nRewardGrade)) {
            case RewardGrade.Master:
                RewardGradeStr = SSLocalization.Format("GuildRaidUI", 139);
                break;
            case RewardGrade.SSS:
                RewardGradeStr = SSLocalization.Format("GuildRaidUI", 91);
                break;
            case RewardGrade.SS:
                RewardGradeStr = SSLocalization.Format("GuildRaidUI", 92);
                break;
            case RewardGrade.S:
                RewardGradeStr = SSLocalization.Format("GuildRaidUI", 93);
                break;
            case RewardGrade.A:
                RewardGradeStr = SSLocalization.Format("GuildRaidUI", 94);
                break;
            case RewardGrade.B:
                RewardGradeStr = SSLocalization.Format("GuildRaidUI", 95);
                break;
            case RewardGrade.C:
                RewardGradeStr = SSLocalization.Format("GuildRaidUI", 96);
                break;
            default:
                break;
        }
        RewardListPopup.transform.FindChild(@"Sprite/title").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 39, RewardGradeStr);
        UIGrid RewardListGrid = RewardListPopup.transform.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
        GameObject rewardInfo = null;
        for (int i = 0; i < TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList.Count; i++) {
            if (TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList[i].rewardIdx == nRewardGrade) {
                rewardInfo = NGUITools.AddChild(RewardListGrid.gameObject, tRaidRewardList);
                // Rows are named by orderid and added in table order.
                rewardInfo.name = TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList[i].orderid.ToString();
                rewardInfo.transform.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList[i].iconname;
                rewardInfo.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect();
				// The icon is made pixel-perfect, then scaled to half size.
				rewardInfo.transform.FindChild ("icon").transform.localScale = Vector3.one * 0.5f;
                rewardInfo.transform.FindChild("explain").GetComponent<UILabel>().text = TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList[i].explain;
            }
        }
        RewardListPopup.SetActive(true);
    }

    public void CloseGuildRewardInfoBtn() {
        bOpenSmallPopup = false;
        Transform tscroll = RewardListPopup.transform.FindChild("Scroll View");
        Transform tGrid = RewardListPopup.transform.FindChild("Scroll View/Grid");
        // The scroll position is reset before the rows are destroyed, so the next list starts from
        // the top.
        tscroll.GetComponent<UIScrollView>().ResetPosition();
        for (int i = tGrid.childCount; i > 0; i--) {
            NGUITools.Destroy(tGrid.GetChild(i - 1).gameObject);
        }
        tGrid.GetComponent<UIGrid>().repositionNow = true;
        RewardListPopup.SetActive(false);
    }

    void InitGuildRewardSlot(TakeGuildRaidRewardResultParameter res) {
        // Fills the roulette popup with one slot per rewardBoxBoardList row of the claimed grade,
        // opens it, and starts UpdateRoulette. The slowdown starts after 2.5 seconds, followed by
        // a random coast time.
        GameObject tscroll = RewardSlotPopup.transform.FindChild("Scroll View").gameObject;
        GameObject tGrid = RewardSlotPopup.transform.FindChild("Scroll View/Grid").gameObject;

        string strReward = string.Empty;
        switch ((RewardGrade)(res.rewardIdx)) {
            case RewardGrade.Master:
                strReward = SSLocalization.Format("GuildRaidUI", 139);
                break;
            case RewardGrade.SSS:
                strReward = SSLocalization.Format("GuildRaidUI", 91);
                break;
            case RewardGrade.SS:
                strReward = SSLocalization.Format("GuildRaidUI", 92);
                break;
            case RewardGrade.S:
                strReward = SSLocalization.Format("GuildRaidUI", 93);
                break;
            case RewardGrade.A:
                strReward = SSLocalization.Format("GuildRaidUI", 94);
                break;
            case RewardGrade.B:
                strReward = SSLocalization.Format("GuildRaidUI", 95);
                break;
            case RewardGrade.C:
                strReward = SSLocalization.Format("GuildRaidUI", 96);
                break;
            default:
                break;
        }

        RewardSlotPopup.transform.FindChild(@"Sprite/title").GetComponent<UILabel>().text = SSLocalization.Format("GuildRaidUI", 39, strReward);
        RoulettePositionList.Clear();
        // FindAll keeps table order, so slot i matches table row i of this grade.
        List<GuildRewardBoxBoardList> guildRewardBackup = TableManagerCS.instance.GuildRaidTable.rewardBoxBoardList.FindAll(row => row.rewardIdx == res.rewardIdx);
        for (int i = 0; i < guildRewardBackup.Count; i++) {
            // Placeholder entry so RoulettePositionList has one index per slot before
            // UpdateRoulette writes real positions.
            RoulettePositionList.Add((float)i);
            GameObject slot = NGUITools.AddChild(tGrid, tIconSiege);
            string strIcon = guildRewardBackup[i].iconname;
            // For rows with RewardType 23, every "_i" is removed from the icon name.
            if (guildRewardBackup[i].RewardType == 23)
            {
                strIcon = strIcon.Replace("_i", string.Empty);
            }

            slot.transform.FindChild("icon").GetComponent<UISprite>().spriteName = strIcon;
            slot.transform.FindChild("Label").GetComponent<UILabel>().text = guildRewardBackup[i].title;
        }
        for (int i = 0; i < res.rewardsEx.Count; i++) {
			// Only the last rewardsEx entry's orderid survives the loop; it becomes the 1-based
			// target slot.
			nRouletteReward = res.rewardsEx[i].orderid;
        }
        Debug.Log("GuildReward :::: IDX :: " + res.rewardIdx);
        Debug.Log("GuildReward :::: RewardType :: " + res.rewardsEx[0].type.ToString());
        Debug.Log("GuildReward :::: nRouletteReward :: " + nRouletteReward);

        // Asks UIWrapContent to lay out its children for the current scroll position before the
        // popup opens.
        tGrid.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();

        OpenGuildRewardSlot();

        tscroll.GetComponent<UIScrollView>().ResetPosition();
        // Setting this before starting the coroutine keeps its while loop running.
        bRouletteMove = true;

        float fMoveTime = 0.0f;

        // Five or more slots coast 0 to 0.5 seconds after slowing; fewer slots coast 1 to 1.5
        // seconds.
        if (guildRewardBackup.Count >= 5)
        {
            fMoveTime = UnityEngine.Random.Range(0.0f, 0.5f);
        }
        else
        {
            fMoveTime = UnityEngine.Random.Range(1.0f, 1.5f);
        }
        
        StartCoroutine(UpdateRoulette(2.5f, fMoveTime));
    }

    private void OpenGuildRewardSlot() {
        // Marks a popup open so Escape is ignored while the roulette spins.
        bOpenPopup = true;
        RewardSlotPopup.SetActive(true);
    }

    private void CloseGuildRewardSlot() {
        bOpenPopup = false;
        GameObject tGrid = RewardSlotPopup.transform.FindChild("Scroll View/Grid").gameObject;
        // Destroys the roulette slots from last to first; InitGuildRewardSlot builds new ones on
        // the next claim.
        for (int i = tGrid.transform.childCount; i > 0; i--) {
            NGUITools.Destroy(tGrid.transform.GetChild(i - 1).gameObject);
        }
        RewardSlotPopup.SetActive(false);
    }

    /// <summary>
    /// Runs once per frame while bRouletteMove is set. It moves the scroll down by fRouletteSpeed,
    /// records slot positions, plays tick sounds once the speed is low, and slows down in stages.
    /// After the coast time it stops when the winning slot enters the stop window.
    /// </summary>
    IEnumerator UpdateRoulette(float _SlowTime, float _EndTime) {
        float[] Range = new float[] { 70.0f, 80.0f, 90.0f, 100.0f };
        // The int overload of Random.Range excludes its upper bound, so the index is 0 to 2 and
        // the start speed is 70, 80 or 90.
        fRouletteSpeed = Range[UnityEngine.Random.Range(0, 3)];
        float fsTime = 0.0f;    // 머무는 시간
        float fcTime = 0.0f;
        while (bRouletteMove) {
            fsTime += Time.deltaTime;
            RouletteScroll.transform.GetComponent<UIScrollView>().MoveRelative(Vector3.down * fRouletteSpeed);
            // Children are renamed "1".."n" in current sibling order, and each one's y is negated
            // and stored, so list index i always refers to the child at sibling index i.
            for (int i = 0; i < RouletteGrid.transform.childCount; i++) {
                RouletteGrid.transform.GetChild(i).name = (i + 1).ToString();
                RoulettePositionList[i] = RouletteGrid.transform.GetChild(i).localPosition.y * -1;
            }

            // Below speed 4, a tick plays for each slot whose offset from the scroll lies in the
            // window (-10, fRouletteMiddleSpeed - 10].
            if (fRouletteSpeed <= 4.0f) {
                for (int i = 0; i < RoulettePositionList.Count; i++) {
                    float fnum = RoulettePositionList[i] - RouletteScroll.transform.localPosition.y;
                    if (fnum > -10.0f && fnum <= fRouletteMiddleSpeed-10.0f) {
                        SoundPlay.instance.Play(118, SOUND_TYPE.EFFECT_TYPE);
                    }
                }
            }

            // Trace from 80: before 2.5 s the speed drops 0.5 per frame while it is at least 8, so
            // it settles at 7.5. After that it drops 0.5 per frame down to 3.5, then 0.2 per frame
            // (3.3, 3.1, about 2.9). Below 3 it is frozen into fRouletteMiddleSpeed and fcTime
            // starts counting.
            if (fsTime > _SlowTime) {
                if (fRouletteSpeed >= 4.0f) {
                    fRouletteSpeed -= 0.5f;
                } else if (fRouletteSpeed >= 3.0f) {
                    fRouletteSpeed -= 0.2f;
                } else {
                    fRouletteMiddleSpeed = fRouletteSpeed;
                    fcTime += Time.deltaTime;
                }
            } else {
                if (fRouletteSpeed >= 8.0f) {
                    fRouletteSpeed -= 0.5f;
                }
            }

            if (fcTime > _EndTime) {
                // nRouletteReward is 1-based, so orderid 3 reads index 2. The spin stops once that
                // slot is ahead of the scroll by more than 0 and no more than one frame's
                // movement.
                float sum = RoulettePositionList[(nRouletteReward - 1)] - RouletteScroll.transform.localPosition.y;
                if (sum > 0.0f && sum <= fRouletteMiddleSpeed) {
                    fRouletteSpeed = 0.0f;
                    bRouletteMove = false;
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop").GetComponent<TweenAlpha>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop").GetComponent<TweenAlpha>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/background").GetComponent<TweenAlpha>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/background").GetComponent<TweenAlpha>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/topline").GetComponent<TweenScale>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/topline").GetComponent<TweenScale>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/bottomline").GetComponent<TweenScale>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/bottomline").GetComponent<TweenScale>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/leftline").GetComponent<TweenScale>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/leftline").GetComponent<TweenScale>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/rightline").GetComponent<TweenScale>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/rightline").GetComponent<TweenScale>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centerline").GetComponent<TweenScale>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centerline").GetComponent<TweenScale>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centerline").GetComponent<TweenAlpha>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centerline").GetComponent<TweenAlpha>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centermiddleline").GetComponent<TweenScale>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centermiddleline").GetComponent<TweenScale>().PlayForward();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centermiddleline").GetComponent<TweenAlpha>().ResetToBeginning();
                    RewardSlotPopup.transform.FindChild("EffectPanel/Stop/centermiddleline").GetComponent<TweenAlpha>().PlayForward();
                    // Each stop-effect tween is reset before it plays forward, so the effect
                    // replays in full on every spin.
                    RewardSlotPopup.transform.FindChild("EffectPanel").gameObject.SetActive(true);
                    SoundPlay.instance.Stop();
                    SoundPlay.instance.Play(119, SOUND_TYPE.EFFECT_TYPE);
                    // The result stays visible for 1.75 seconds; then the roulette closes, the
                    // item popup opens, and the loop ends because bRouletteMove is false.
                    yield return new WaitForSeconds(1.75f);
                    CloseGuildRewardSlot();
                    SoundPlay.instance.Play(120, SOUND_TYPE.EFFECT_TYPE);
                    OpenGetItem();
                    fsTime = 0.0f;
                    fcTime = 0.0f;
                }
            }

            yield return null;
        }
    }


    void SelectRewardTakeBtn() {
        // Marks a popup open before the reply. The claim uses the stored season and grade, which
        // InitGuildRaidRewardList must have set.
        bOpenPopup = true;
        packet.Clear();
        packet.Add((int)nPrevSeasonIdx);
		packet.Add((int)nPrevRewardIdx);
		packet.Add((int)nGuildIdx);
        NetworkCS.instance.Connect(PacketType.TakeGuildRaidRewardRequestParameter, packet, RevDelegate, false);
		StartCoroutine(NetworkRev(PacketType.TakeGuildRaidRewardRequestParameter));
    }

    private void OpenGetItem() {
        // The get-item popup keeps bOpenPopup set until CloseGetItemBtn clears it.
        bOpenPopup = true;
        GetItemPopup.SetActive(true);
    }

    public void CloseGetItemBtn() {
        bOpenPopup = false;
        GetItemPopup.SetActive(false);
    }

    void InitRewardTake(TakeGuildRaidRewardResultParameter res) {
        // Each reward rewrites the same GetItemPopup nodes, so with several rewards the last one's
        // values are what remain shown.
        for (int i = 0; i < res.rewardsEx.Count; i++ ) {
            string txtName = string.Empty;
            int grade = 0;
            // Every icon part is hidden first; the branches below turn back on only the parts that
            // fit this reward.
            GetItemPopup.transform.FindChild("Icon/Sprite/item").gameObject.SetActive(false);
            GetItemPopup.transform.FindChild("Icon/Sprite/CharIcon").gameObject.SetActive(false);
            GetItemPopup.transform.FindChild("Icon/Sprite/star").gameObject.SetActive(false);
            GetItemPopup.transform.FindChild("Icon/Sprite/star_back").gameObject.SetActive(false);
            GetItemPopup.transform.FindChild("Icon/Sprite/name").gameObject.SetActive(false);
            switch (res.rewardsEx[i].type) {
                case RewardType.Gold:
                    // For currency-like rewards, v1 is passed into the localized text as the
                    // amount, and grade stays 0.
                    txtName = SSLocalization.Format("GuildRaidUI", 97, res.rewardsEx[i].v1);
                    break;
                case RewardType.Clover:
                    txtName = SSLocalization.Format("GuildRaidUI", 98, res.rewardsEx[i].v1);
                    break;
                case RewardType.DPlayPoint:
                    txtName = SSLocalization.Format("GuildRaidUI", 99, res.rewardsEx[i].v1);
                    break;
                case RewardType.Gems:
                    txtName = SSLocalization.Format("GuildRaidUI", 100, res.rewardsEx[i].v1);
                    break;
                case RewardType.Equip:
                    // Equipment and heroes look up the table row whose uidx equals v1 to get
                    // grade, name and the CharIcon image.
                    grade = TableManagerCS.instance.EquipItemTable.ItemAbilities.Find(row => row.uidx == res.rewardsEx[i].v1).grade;
                    txtName = TableManagerCS.instance.EquipItemTable.ItemAbilities.Find(row => row.uidx == res.rewardsEx[i].v1).names;
                    GetItemPopup.transform.FindChild("Icon/Sprite/CharIcon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.EquipItemTable.FindAbility(res.rewardsEx[i].v1).g_index);
                    break;
                case RewardType.Hero:
                    grade = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == res.rewardsEx[i].v1).grade;
                    txtName = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == res.rewardsEx[i].v1).heroname;
                    GetItemPopup.transform.FindChild("Icon/Sprite/CharIcon").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(res.rewardsEx[i].v1));
                    break;
				case RewardType.RandomCoupon:
					txtName = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == res.rewardsEx[i].v1).names;
					break;
				case RewardType.Ruby:
					txtName = SSLocalization.Format("GuildRaidUI", 134, res.rewardsEx[i].v1);
					break;
				case RewardType.SweepTicket:
					txtName = SSLocalization.Format("GuildRaidUI", 135, res.rewardsEx[i].v1);
					break;
				default:
					break;
            }
            // The generic item sprite is set for every reward type, from the type, v1 and v2.
            GetItemPopup.transform.FindChild("Icon/Sprite/item").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(res.rewardsEx[i].type, res.rewardsEx[i].v1, res.rewardsEx[i].v2, 0);
			
            // The background tint follows the type: the hero and pet tints by grade, the equipment
            // tint by grade, and the default colour otherwise.
            if (res.rewardsEx[i].type == RewardType.Hero) {
                GetItemPopup.transform.FindChild("Icon/Sprite/Background").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Hero, grade);
            } else if (res.rewardsEx[i].type == RewardType.Pet) {
                GetItemPopup.transform.FindChild("Icon/Sprite/Background").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(DefineClass.ProductType.Pet, grade);
            } else if (res.rewardsEx[i].type == RewardType.Equip) {
                GetItemPopup.transform.FindChild("Icon/Sprite/Background").GetComponent<UISprite>().color = DefineClass.getEquipBackColor(grade);
            } else {
                GetItemPopup.transform.FindChild("Icon/Sprite/Background").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
            }
			
            GetItemPopup.transform.FindChild("Icon/Sprite/name").gameObject.SetActive(true);
            GetItemPopup.transform.FindChild("Icon/Sprite/name").GetComponent<UILabel>().text = txtName;
            // A grade of 0 or less shows the plain item sprite with no stars; a positive grade
            // shows stars sized by type and grade over CharIcon.
            if (grade <= 0) {
                GetItemPopup.transform.FindChild("Icon/Sprite/star_back").gameObject.SetActive(false);
				GetItemPopup.transform.FindChild("Icon/Sprite/star").gameObject.SetActive(false);
				GetItemPopup.transform.FindChild("Icon/Sprite/CharIcon").gameObject.SetActive(false);
				
                GetItemPopup.transform.FindChild("Icon/Sprite/item").gameObject.SetActive(true);
            } else {
                GetItemPopup.transform.FindChild("Icon/Sprite/star_back").gameObject.SetActive(true);
                GetItemPopup.transform.FindChild("Icon/Sprite/star").gameObject.SetActive(true);
                DefineClass.ProductType type = DefineClass.ProductType.Hero;
                if (res.rewardsEx[i].type == RewardType.Hero) { type = DefineClass.ProductType.Hero; } 
                else if (res.rewardsEx[i].type == RewardType.Pet) { type = DefineClass.ProductType.Pet; } 
                else if (res.rewardsEx[i].type == RewardType.Rune) { type = DefineClass.ProductType.Rune; } 
                else { type = DefineClass.ProductType.Item; }
                GetItemPopup.transform.FindChild("Icon/Sprite/star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(type, grade);
                GetItemPopup.transform.FindChild("Icon/Sprite/star").GetComponent<UISprite>().MakePixelPerfect();
                // Star size is set after MakePixelPerfect so the fixed VECTOR_06 scale is not
                // overridden.
                GetItemPopup.transform.FindChild("Icon/Sprite/star").localScale = DefineClass.VECTOR_06;
                GetItemPopup.transform.FindChild("Icon/Sprite/CharIcon").gameObject.SetActive(true);
            }
        }
        // After the item popup is prepared, the roulette starts. The mail counter grows by one per
        // reward, e.g. 2 rewards add 2 to newMsgCnt.
        SoundPlay.instance.Play(117, SOUND_TYPE.EFFECT_TYPE);
        InitGuildRewardSlot(res);
        _uiController.GetEnterLobby.newMsgCnt += res.rewardsEx.Count;

    }

    void InitGuildNotice() {
        UIGrid noticegrid = NoticePopup.transform.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
        // The master panel, which holds the make buttons, or the read-only default panel is chosen
        // by bGuildMaster.
        if (bGuildMaster) {
            NoticePopup.transform.FindChild("master").gameObject.SetActive(true);
            NoticePopup.transform.FindChild("default").gameObject.SetActive(false);
        } else {
            NoticePopup.transform.FindChild("master").gameObject.SetActive(false);
            NoticePopup.transform.FindChild("default").gameObject.SetActive(true);
        }
        GameObject notice = null;
        for (int i = 0; i < GetGuildNoticeBoardResult.contentList.Count; i++) {
            notice = NGUITools.AddChild(noticegrid.gameObject, tRaidNotice);
            // ondate goes through UTC and back to local time before display; for a local or
            // unspecified DateTime this yields the same clock time, and a UTC value is shown in
            // local time.
            DateTime time = GetGuildNoticeBoardResult.contentList[i].ondate.ToUniversalTime();
            // The row is named by ondate text, which SortByDesc compares when the grid is sorted.
            notice.name = GetGuildNoticeBoardResult.contentList[i].ondate.ToString();
            UILabel date = notice.transform.FindChild("date").GetComponent<UILabel>();
            date.text = time.ToLocalTime().ToString();
            UILabel bodys = notice.transform.FindChild("bodys").GetComponent<UILabel>();
            bodys.text = GetGuildNoticeBoardResult.contentList[i].bodys;
            UILabel midx = notice.transform.FindChild("midx").GetComponent<UILabel>();
            // The notice's manIdx is kept in a visible label; the edit, highlight and delete
            // handlers read it back through the button's parent.
            midx.text = GetGuildNoticeBoardResult.contentList[i].manIdx.ToString();
            UIButton changebtn = notice.transform.FindChild("changebtn").GetComponent<UIButton>();
            if (bGuildMaster) {
                EventDelegate.Set(changebtn.onClick, SelectNoticeChangeBtn);
                // The edit button is also a UIInput bound to the shared NoticeWriteLabel; pressing
                // Return submits to EditNotice.
                UIInput changeinput = notice.transform.FindChild("changebtn").GetComponent<UIInput>();
                changeinput.label = NoticeWriteLabel;
                changeinput.onReturnKey = UIInput.OnReturnKey.Submit;
                changeinput.characterLimit = GameConstraints.RaidNoticeWriteLimit;
                EventDelegate.Set(changeinput.onSubmit, EditNotice);
                UIButton importantbtn = notice.transform.FindChild("importantbtn").GetComponent<UIButton>();
                EventDelegate.Set(importantbtn.onClick, SelectNoticeImportantBtn);
                UIButton deletebtn = notice.transform.FindChild("deletebtn").GetComponent<UIButton>();
                EventDelegate.Set(deletebtn.onClick, SelectNoticeDeleteBtn);
            } else {
                notice.transform.FindChild("changebtn").gameObject.SetActive(false);
                notice.transform.FindChild("importantbtn").gameObject.SetActive(false);
                notice.transform.FindChild("deletebtn").gameObject.SetActive(false);
            }
        }
		nNoticeContentCount = GetGuildNoticeBoardResult.contentList.Count ();
		// At or above the post limit, makebtn is swapped for dontmakebtn, whose handler only shows
		// a popup.
		if(nNoticeContentCount >= GameConstraints.MaxGuildNoticeBoardPost) {
			NoticePopup.transform.FindChild("master/makebtn").gameObject.SetActive (false);
			NoticePopup.transform.FindChild("master/dontmakebtn").gameObject.SetActive ( true);
		} else {
			NoticePopup.transform.FindChild("master/makebtn").gameObject.SetActive (true);
			NoticePopup.transform.FindChild("master/dontmakebtn").gameObject.SetActive (false);
		}

    }

    void SelectNoticeChangeBtn() {
        bOpenPopup = true;
        string strManIdx = UIButton.current.transform.parent.FindChild("midx").GetComponent<UILabel>().text;
        // Stores the target notice for EditNotice and clears this row's input so typing starts
        // from empty.
        gManIdx = long.Parse(strManIdx);
        NoticeWriteLabel.text = SSLocalization.Format("GuildRaidUI", 101);
        UIButton.current.transform.parent.FindChild("changebtn").GetComponent<UIInput>().value = string.Empty;
        bNoticeChange = true;
    }

    void SelectNoticeImportantBtn() {
        string strManidx = UIButton.current.transform.parent.FindChild("midx").GetComponent<UILabel>().text;
        long manidx = long.Parse(strManidx);
        // Sends the highlight request only when the controller's OpenGuildNotice flag is false;
        // the reply carries nothing to handle.
        if (!_uiController.OpenGuildNotice) {        
            packet.Clear();
            packet.Add(nGuildIdx);
            packet.Add(manidx);
            NetworkCS.instance.Connect(PacketType.RegisterGuildNoticetoGuildPublicChatMSGRequestParameter, packet, RevDelegate, false);
            StartCoroutine(NetworkRev(PacketType.RegisterGuildNoticetoGuildPublicChatMSGRequestParameter));
        }
    }

    void SelectNoticeDeleteBtn() {
        string strManidx = UIButton.current.transform.parent.FindChild("midx").GetComponent<UILabel>().text;
        long manIdx = long.Parse(strManidx);
        // The confirm popup's callback captures manIdx, so the delete request targets the row
        // pressed even if another is pressed later.
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("GuildRaidUI", 102), () => {
            packet.Clear();
            packet.Add((int)nGuildIdx);
            packet.Add(manIdx);
            NetworkCS.instance.Connect(PacketType.DeleteGuildNoticeBoardRequestParameter, packet, RevDelegate, false);
            StartCoroutine(NetworkRev(PacketType.DeleteGuildNoticeBoardRequestParameter));
        });
    }
	
	public void SelectNoticeWrite() {
		// Resets the shared label and the make input, then sets the flag that makes EditNotice
		// post a new notice.
		NoticeWriteLabel.text = SSLocalization.Format("GuildRaidUI", 101);
        NoticePopup.transform.FindChild("master/makebtn").GetComponent<UIInput>().value = string.Empty;
        NoticePopup.transform.FindChild("master/makebtn").GetComponent<UIInput>().characterLimit = GameConstraints.RaidNoticeWriteLimit;
		bNoticeMake = true;
	}
	
	public void SelectNoticeDontWrite() {
		PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 103));
	}

    public void EditNotice() {
		// The abuse filter checks a lower-case copy; the text sent keeps its original case.
		string str = NoticeWriteLabel.text.ToLower();
		// A label still showing its reset string is treated as nothing written, and no request is
		// sent.
		if (NoticeWriteLabel.text.Equals (SSLocalization.Format ("GuildRaidUI", 101))) {
			
		} else if (NoticeWriteLabel.text.Length < 2) {
			PopupManager.instance.MakePopup (PopupType.OK, SSLocalization.Format ("GuildRaidUI", 101));
		} else {
            if (!TableManagerCS.instance.AbuseTextFilterTable.ContainsAbuseTextOfCommonText(str))
            {
                if (bNoticeMake)
                {
                    bNoticeMake = false;
                    packet.Clear();
                    packet.Add((int)nGuildIdx);
                    packet.Add(NoticeWriteLabel.text);
                    NetworkCS.instance.Connect(PacketType.PostGuildNoticeBoardRequestParameter, packet, RevDelegate, false);
                    StartCoroutine(NetworkRev(PacketType.PostGuildNoticeBoardRequestParameter));
                }
                // Both flags can be set, and then both requests go out in turn; each clears the
                // shared packet before adding its arguments.
                if (bNoticeChange)
                {
                    bNoticeChange = false;
                    packet.Clear();
                    packet.Add((int)nGuildIdx);
                    packet.Add((long)gManIdx);
                    packet.Add(NoticeWriteLabel.text);
                    NetworkCS.instance.Connect(PacketType.ModifyGuildNoticeBoardRequestParameter, packet, RevDelegate, false);
                    StartCoroutine(NetworkRev(PacketType.ModifyGuildNoticeBoardRequestParameter));
                }
            }
            else
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 124));
            }
		}
		// Always reset the shared label and the make input at the end, whatever branch ran.
		NoticeWriteLabel.text = SSLocalization.Format("GuildRaidUI", 101);
		NoticePopup.transform.FindChild("master/makebtn").GetComponent<UIInput>().value = string.Empty;		
    }

    public void SelectNoticeBtn() {
        // Loads the notice board; NetworkRev stores the reply, builds the rows and opens the
        // popup.
        bOpenPopup = true;
        packet.Clear();
        packet.Add((int)nGuildIdx);
        NetworkCS.instance.Connect(PacketType.GetGuildNoticeBoardRequestParameter, packet, RevDelegate, false);
        StartCoroutine(NetworkRev(PacketType.GetGuildNoticeBoardRequestParameter));
    }

    public void CloseNoticeBtn() {
        bOpenPopup = false;
        Transform tGrid = NoticePopup.transform.FindChild("Scroll View/Grid");
        // Rows are destroyed from last to first so the next opening starts from an empty grid.
        for (int i = tGrid.childCount; i > 0; i--) {
            NGUITools.Destroy(tGrid.GetChild(i - 1).gameObject);
        }
        tGrid.GetComponent<UIGrid>().repositionNow = true;
        NoticePopup.SetActive(false);
    }

    public void SelectRewardBtn() {
        // Loads reward status for the own guild; the reply builds the slots and opens RewardPopup.
        bOpenPopup = true;
        packet.Clear();
        packet.Add((int)nGuildIdx);
        NetworkCS.instance.Connect(PacketType.GetGuildRaidRewardInfoRequestParameter, packet, RevDelegate, false);
        StartCoroutine(NetworkRev(PacketType.GetGuildRaidRewardInfoRequestParameter));
    }

    public void CloseRewardBtn() {
        // Does nothing while the reward detail popup is open.
        if (bOpenSmallPopup) return;
        bOpenPopup = false;
        Transform tGrid = RewardPopup.transform.FindChild("Scroll View/Grid");
        for (int i = tGrid.childCount; i > 0; i--) {
            NGUITools.Destroy(tGrid.GetChild(i - 1).gameObject);
        }
        tGrid.GetComponent<UIGrid>().repositionNow = true;
        RewardPopup.SetActive(false);
    }

    /// <summary>
    /// Single reply slot shared by every request: RevDelegate writes it, and NetworkRev clears it
    /// after handling.
    /// </summary>
    private string RevParam = null;

    private void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    /// <summary>
    /// Polls once per frame until a reply string arrives, then acts on pType. Because RevParam is
    /// reset at the end, the next NetworkRev waits for a new reply.
    /// </summary>
    IEnumerator NetworkRev(PacketType pType) {
        do
        {
            yield return null;
        } while (RevParam == null);

        // A ResultValue of 0 takes the success path; any other value goes to
        // NetworkCS.CheckNetworkError and nothing is deserialized.
        if (NetworkCS.ResultValue == 0)
        {
            switch (pType) {
                case PacketType.GetPlayerLobbyInfoRequestParameter:
                    _uiController.GetPlayerLobbyInfo = JsonConvert.DeserializeObject<GetPlayerLobbyInfoResultParameter>(RevParam);
                    ManagerCS.instance.SetFriendCostumeArticle(_uiController.GetPlayerLobbyInfo.costumeList);
                    // The backup is taken before ChangeUI2 switches to the friend lobby.
                    _uiController.SetBackUP();

                    _uiController.ChangeUI2(UIState.FriendLobby);
                    break;
                case PacketType.GetGuildRaidRankingsRequestParameter:
                    GetGuildRaidRankingsResultParameter res = JsonConvert.DeserializeObject<GetGuildRaidRankingsResultParameter>(RevParam);
                    InitRankInfo(res);
                    RankInfo.SetActive(true);
                    break;
                case PacketType.GetGuildRaidRewardInfoRequestParameter:
                    GetGuildRaidRewardInfoResultParameter res_0 = JsonConvert.DeserializeObject<GetGuildRaidRewardInfoResultParameter>(RevParam);
                    InitGuildRaidRewardList(res_0);
                    RewardPopup.SetActive(true);

                    RewardPopup.transform.FindChild(@"Scroll View").GetComponent<UIScrollView>().ResetPosition();
                    break;
                case PacketType.GetGuildNoticeBoardRequestParameter:
                    GetGuildNoticeBoardResult = JsonConvert.DeserializeObject<GetGuildNoticeBoardResultParameter>(RevParam);
                    InitGuildNotice();
                    NoticePopup.SetActive(true);

                    NoticePopup.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
                    break;
                case PacketType.GetGuildVisibleInfoRequestParameter:
                    GetGuildVisibleInfoResultParameter res_1 = JsonConvert.DeserializeObject<GetGuildVisibleInfoResultParameter>(RevParam);
                    InitGuildInfo(res_1);
                    GuildInfoPopup.SetActive(true);
                    break;
                case PacketType.TakeGuildRaidRewardRequestParameter:
                    TakeGuildRaidRewardResultParameter res_3 = JsonConvert.DeserializeObject<TakeGuildRaidRewardResultParameter>(RevParam);
                    // The reward list closes before the claimed items are shown and the roulette
                    // starts.
                    CloseRewardBtn();
                    InitRewardTake(res_3);
                    break;
				case PacketType.PostGuildNoticeBoardRequestParameter:
					PostGuildNoticeBoardResultParameter res_5 = JsonConvert.DeserializeObject<PostGuildNoticeBoardResultParameter> (RevParam);
					UIGrid noticegrid = NoticePopup.transform.FindChild ("Scroll View/Grid").GetComponent<UIGrid> ();
					// Builds one row for the new post the same way InitGuildNotice does for a
					// master, except the character limit here is 50.
					GameObject notice = NGUITools.AddChild (noticegrid.gameObject, tRaidNotice);
					DateTime time = res_5.cont.ondate.ToUniversalTime ();
					notice.name = res_5.cont.ondate.ToString ();
					UILabel date = notice.transform.FindChild ("date").GetComponent<UILabel> ();
					date.text = time.ToLocalTime ().ToString();
					UILabel bodys = notice.transform.FindChild ("bodys").GetComponent<UILabel> ();
					bodys.text = res_5.cont.bodys;
					UILabel midx = notice.transform.FindChild ("midx").GetComponent<UILabel> ();
					midx.text = res_5.cont.manIdx.ToString ();
					UIButton changebtn = notice.transform.FindChild ("changebtn").GetComponent<UIButton> ();
					EventDelegate.Set (changebtn.onClick, SelectNoticeChangeBtn);

					UIInput changeinput = notice.transform.FindChild ("changebtn").GetComponent<UIInput> ();
                    changeinput.label = NoticeWriteLabel;
                    changeinput.onReturnKey = UIInput.OnReturnKey.Submit;
                    changeinput.characterLimit = 50;
                    EventDelegate.Set(changeinput.onSubmit, EditNotice);
					UIButton importantbtn = notice.transform.FindChild ("importantbtn").GetComponent<UIButton> ();
					EventDelegate.Set (importantbtn.onClick, SelectNoticeImportantBtn);
					UIButton deletebtn = notice.transform.FindChild ("deletebtn").GetComponent<UIButton> ();
					EventDelegate.Set (deletebtn.onClick, SelectNoticeDeleteBtn);

					NoticePopup.transform.FindChild ("Scroll View").GetComponent<UIScrollView> ().ResetPosition ();
					// A custom descending sort by row name is set before repositioning.
					noticegrid.sorting = UIGrid.Sorting.Custom;
					noticegrid.onCustomSort = SortByDesc;
					noticegrid.repositionNow = true;
					// The count is kept in step with the grid so the make/dontmake swap stays
					// right without reloading the board.
					nNoticeContentCount++;

					if (nNoticeContentCount >= GameConstraints.MaxGuildNoticeBoardPost) {
						NoticePopup.transform.FindChild ("master/makebtn").gameObject.SetActive (false);
						NoticePopup.transform.FindChild ("master/dontmakebtn").gameObject.SetActive ( true);
					} else {
						NoticePopup.transform.FindChild ("master/makebtn").gameObject.SetActive (true);
						NoticePopup.transform.FindChild ("master/dontmakebtn").gameObject.SetActive (false);
					}
					break;
				case PacketType.DeleteGuildNoticeBoardRequestParameter:
					DeleteGuildNoticeBoardResultParameter res_6 = JsonConvert.DeserializeObject<DeleteGuildNoticeBoardResultParameter> (RevParam);
					Transform Grid = NoticePopup.transform.FindChild ("Scroll View/Grid");
					string temManIdx = string.Empty;
					// Removes the first row whose midx label matches the deleted manIdx, then
					// lowers the count and rechecks the post limit.
					for (int i = 0; i < Grid.childCount; i++) {
						temManIdx = Grid.GetChild (i).FindChild ("midx").GetComponent<UILabel> ().text;
						if (temManIdx.Equals (res_6.manIdx.ToString())) {
							NGUITools.Destroy (Grid.GetChild (i).gameObject);
							break;
						}
					}
					NoticePopup.transform.FindChild ("Scroll View/Grid").GetComponent<UIGrid> ().repositionNow = true;
					nNoticeContentCount--;

					if (nNoticeContentCount >= GameConstraints.MaxGuildNoticeBoardPost) {
						NoticePopup.transform.FindChild ("master/makebtn").gameObject.SetActive (false);
						NoticePopup.transform.FindChild ("master/dontmakebtn").gameObject.SetActive ( true);
					} else {
						NoticePopup.transform.FindChild ("master/makebtn").gameObject.SetActive (true);
						NoticePopup.transform.FindChild ("master/dontmakebtn").gameObject.SetActive (false);
					}
					break;
				case PacketType.ModifyGuildNoticeBoardRequestParameter:
					ModifyGuildNoticeBoardResultParameter res_7 = JsonConvert.DeserializeObject<ModifyGuildNoticeBoardResultParameter> (RevParam);
					Grid = NoticePopup.transform.FindChild ("Scroll View/Grid");
					temManIdx = string.Empty;
					// Finds the row by manIdx and rewrites its name, date and body from the reply;
					// renaming it lets the descending sort move it by its new date text.
					for (int i = 0; i < Grid.childCount; i++) {
						temManIdx = Grid.GetChild (i).FindChild ("midx").GetComponent<UILabel> ().text;
						if (temManIdx.Equals (res_7.cont.manIdx.ToString())) {
							Grid.GetChild (i).name = res_7.cont.ondate.ToString ();
							date = Grid.GetChild (i).FindChild ("date").GetComponent<UILabel> ();
							time = res_7.cont.ondate.ToUniversalTime ();
							date.text = time.ToLocalTime ().ToString();
							Grid.GetChild (i).FindChild ("bodys").GetComponent<UILabel> ().text = res_7.cont.bodys;
							Grid.GetChild (i).FindChild ("midx").GetComponent<UILabel> ().text = res_7.cont.manIdx.ToString ();
							break;
						}
					}
					NoticePopup.transform.FindChild ("Scroll View").GetComponent<UIScrollView> ().ResetPosition ();
					NoticePopup.transform.FindChild ("Scroll View/Grid").GetComponent<UIGrid> ().sorting = UIGrid.Sorting.Custom;
					NoticePopup.transform.FindChild ("Scroll View/Grid").GetComponent<UIGrid> ().onCustomSort = SortByDesc;
					NoticePopup.transform.FindChild ("Scroll View/Grid").GetComponent<UIGrid> ().repositionNow = true;
					break;
				case PacketType.RegisterGuildNoticetoGuildPublicChatMSGRequestParameter:
                    // 응답 메시지가 없다.
					break;
				default:
					break;
			}
        } else {
            NetworkCS.CheckNetworkError(null);
        }
        // Cleared on both success and error.
        RevParam = null;
    }
    
    private int SortByDesc(Transform a, Transform b) {
		// Reverses string.Compare on the names, e.g. "2" versus "1" gives 1, which becomes -1, so
		// "2" comes first.
		return string.Compare (a.name, b.name) * (-1);
	}
	
    public void SelectGuildRaidReadyBtn() {
        // Opens the raid ready UI only while the season has time left; otherwise a popup is shown.
        if (_uiController.EnterGuildRaidWorldResult.seasonInfo.remainTimes > 0) {
            _uiController.ChangeUI2(UIState.GuildRaidReady);
        } else {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 104));
            return;
        }
	}
}
