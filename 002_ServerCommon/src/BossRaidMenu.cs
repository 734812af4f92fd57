/*
 * Drives the boss raid lobby screen: it shows the current or upcoming boss, counts down the raid
 * and shop windows, and opens a reward popup with one tab per difficulty. All data comes from the
 * season info result held on UIController. Init copies its remaining-second values into local
 * counters, and Update counts them down one whole second at a time. When a counter runs out, one
 * season-info request is sent, and networkRev waits for the reply through RevDelegate. It stores
 * the reply back on UIController and reruns Init, which restarts the countdowns and redraws the
 * labels. The reward popup keeps the shown difficulty in _RewardGradeType and rebuilds its grid
 * whenever that changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ServerCommon.DataTables;
using ServerCommon;
using ServerCommon.Enums;
using ServerCommon.BossRaid;
using ServerCommon.Tutorials;

public class BossRaidMenu : MonoBehaviour
{
    /// <summary>
    /// Shown over the enter button while the raid is closed; initBossRaidEnterMenu sets it from
    /// bRaidOpen on every Init.
    /// </summary>
    public GameObject EnterBtnLock;

    public UILabel BossSubLineLabel;
    public UILabel BossHeadLineLabel;
    public UILabel BossRaidEnterTimeLabel;

    public GameObject RewardPopup;
    public UIScrollView RewardScrollView;
    public UIGrid RewardGrid;

    /// <summary>
    /// One toggle per difficulty, where index n-1 belongs to difficulty value n; each toggle needs
    /// child objects named lock and off.
    /// </summary>
    public Transform[] RewardToggleBtns;

    /// <summary>
    /// Difficulty whose rewards the popup now shows. setToggleRewardState returns early when asked
    /// for this same value, so openRewardPopup sets it to None first to force a rebuild.
    /// </summary>
    BossRaidDifficult _RewardGradeType;

    /// <summary>
    /// Local copy of the server's remaining raid seconds. fEnterTickTime collects frame time until
    /// a whole second can be taken off. The three pairs below work the same way for the next raid
    /// opening, the shop and the next shop opening.
    /// </summary>
    int RaidEnterRemainSec;
    float fEnterTickTime;

    int RaidNextEnterRemainSec;
    float fNextEnterTickTime;

    int RaidStoreRemainSec;
    float fStoreTickTime;

    int RaidNextStoreRemainSec;
    float fNextStoreTickTime;

    /// <summary>
    /// Copied from the server's bNext and bNextShop flags. When false, the matching next-opening
    /// countdown does not run, so it never asks for a refresh.
    /// </summary>
    bool bNextSeason;
    bool bNextStore;

    /// <summary>
    /// Shared by all four countdowns so that at most one season-info request is pending. It is set
    /// before sending and cleared in networkRev's success branch.
    /// </summary>
    bool bConnect;

    bool bRewardExplainSmallPopup;
    float fRewardExplainCloseTime = 1f;
    float fRewardExplainTickTime;

    /// <summary>
    /// True while the reward popup is open; Update then does not treat Escape as a back press.
    /// </summary>
    bool bSmallPopup;
    /// <summary>
    /// Set by the first accepted ready or store press and not cleared in this class, so later
    /// presses on this screen do nothing.
    /// </summary>
    bool bBtnBlock;
    /// <summary>
    /// Set by the difficulty tab handlers so that setToggleRewardState plays its click sound for
    /// user choices and not for the selection made when the popup opens.
    /// </summary>
    bool bBtnSelect;

    private UIController _uiController;

    List<string> RewardExplainStringList = new List<string>();

    /// <summary>
    /// Empty payload reused for every season-info request; it is cleared before each send.
    /// </summary>
    List<object> packet = new List<object>();

    GameObject tIconRaidReward;

    public GameObject HelcardizEffCameraObj;
    public GameObject SahakanEffCameraObj;

    /// <summary>
    /// Raw reply text written by RevDelegate. networkRev polls until it is non-null and then resets
    /// it to null, so the next wait starts fresh.
    /// </summary>
    private string RevParam = default(string);
    /// <summary>
    /// Callback handed to NetworkCS.Connect; it only stores the reply so the polling coroutine can
    /// pick it up.
    /// </summary>
    private void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    /// <summary>
    /// Needs an object named UIObject that carries a UIController, because Init reads the season
    /// info from it right away. The reward icon prefab is loaded once here and reused for every
    /// reward row.
    /// </summary>
    private void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        tIconRaidReward = Resmanager.Load("UI/Icon/New_IconRaidReward", "prefab") as GameObject;

        Init();
    }

    private void Start()
    {
        // Waits one frame, then clears the shared back button's click handlers and adds
        // SelectBackBtn as its only handler.
        StartCoroutine(SetBackBtn());

        //튜토리얼중
        if (TutorialManager.instance.CheckTutorial(TutorialID.BossRaid_Menu) == false)
            TutorialManager.instance.StartTutorial(TutorialID.BossRaid_Menu);
    }

    /// <summary>
    /// Runs from Awake and again after every successful season-info reply. Each run resets all four
    /// counters and flags from UIController, redraws the time label and sets up the boss and shop
    /// parts again.
    /// </summary>
    void Init()
    {
        RaidEnterRemainSec = _uiController.BossRaid_GetBossRaidSeasonInfoResult.RemainSec_Raid;
        RaidNextEnterRemainSec = _uiController.BossRaid_GetBossRaidSeasonInfoResult.rNextTime;
        RaidStoreRemainSec = _uiController.BossRaid_GetBossRaidSeasonInfoResult.RemainSec_RaidShop;
        RaidNextStoreRemainSec = _uiController.BossRaid_GetBossRaidSeasonInfoResult.rNextShopTime;
        bNextSeason = _uiController.BossRaid_GetBossRaidSeasonInfoResult.bNext;
        bNextStore = _uiController.BossRaid_GetBossRaidSeasonInfoResult.bNextShop;
        updateBossRaidEnterTime();

        initBossRaidEnterMenu();
        initBossRaidShopMenu();
    }

    IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(this.SelectBackBtn));
    }

    /// <summary>
    /// Goes straight back to Battle_Adventure when that is the state on top of UIController's
    /// PreState stack; otherwise it pops one screen.
    /// </summary>
    public void SelectBackBtn()
    {
        if (_uiController.PreState.Peek() == UIState.Battle_Adventure)
        {
            _uiController.ChangeUI2(UIState.Battle_Adventure, true);
        }
        else
        {
            _uiController.PopUI();
        }
    }

    /// <summary>
    /// Escape is checked before the timers, and a frame that handles it returns early, so that
    /// frame's time is not counted. Escape does nothing while a tutorial runs, and an Escape
    /// flagged for the chat UI is used up there instead.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape) && !bSmallPopup)
        {
            if (TutorialManager.instance.CurrentTutorial != TutorialID.None)
                return;

            if (_uiController != null && _uiController.GetChatUIEscapeFlag())
            {
                _uiController.SetChatUIEscapeFlag(false);
                return;
            }

            SelectBackBtn();
            return;
        }

        // The raid counter ticks before the label is redrawn, so the label shows the value after
        // this frame's tick.
        UpdateBossRaidEnterState();
        updateBossRaidEnterTime();
        UpdateBossRaidShopState();
    }

    /// <summary>
    /// Checks RemainSec_Raid from the last server reply, not the local countdown, so the raid
    /// counts as enterable until a new reply reports zero.
    /// </summary>
    public void BossRaidReadyBtn()
    {
        // 도전 시간 확인
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.RemainSec_Raid <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 71)); // 도전 가능한 시간이 아닙니다.
            return;
        }

        if (bBtnBlock == false)
        {
            bBtnBlock = true;
            _uiController.ChangeUI2(UIState.BossRaidReady, false);
        }
    }

    /// <summary>
    /// Like the ready button, this gate uses the shop seconds from the last server reply.
    /// </summary>
    public void BossRaidStoreBtn()
    {
        // 교역 시간 확인
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.RemainSec_RaidShop <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 72)); // 현재는 개방되지 않은 교역소 입니다.
            return;
        }

        if (bBtnBlock == false)
        {
            bBtnBlock = true;
            _uiController.ChangeUI2(UIState.BossRaidStore, false);
        }
    }

    public void OpenRewardBtn()
    {
        openRewardPopup();
    }

    public void CloseRewardBtn()
    {
        closeRewardPopup();
    }

    public void SelectRewardEasyBtn()
    {
        bBtnSelect = true;
        setToggleRewardState(BossRaidDifficult.Easy);
    }

    public void SelectRewardNormalBtn()
    {
        bBtnSelect = true;
        setToggleRewardState(BossRaidDifficult.Normal);
    }

    public void SelectRewardHardBtn()
    {
        bBtnSelect = true;
        setToggleRewardState(BossRaidDifficult.Hard);
    }

    /// <summary>
    /// Picks the lowest difficulty from 1 to 3 that the season lists. It uses the current season's
    /// list while the raid is open and the next season's list otherwise. For example, a list with
    /// difficulties 2 and 3 opens on 2, with tab 0 locked. With no difficulty at all, an error
    /// popup appears and the reward popup stays closed.
    /// </summary>
    void openRewardPopup()
    {
        BossRaid_GetBossRaidSeasonInfoResultParameter.DifficultDesc diffcult = null;
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidOpen)
        {
            // Find runs right away on each pass, so the lambda reads the current value of i.
            for (int i = 0; i < 3; i++)
            {
                diffcult = _uiController.BossRaid_GetBossRaidSeasonInfoResult.diffcults.Find(delegate(BossRaid_GetBossRaidSeasonInfoResultParameter.DifficultDesc row) { return row.difficult == i + 1; });
                if (diffcult != null)
                    break;
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                diffcult = _uiController.BossRaid_GetBossRaidSeasonInfoResult.nextdiffcults.Find(delegate(BossRaid_GetBossRaidSeasonInfoResultParameter.DifficultDesc row) { return row.difficult == i + 1; });
                if (diffcult != null)
                    break;
            }
        }

        if (diffcult == null)
        {
            // 정보를 불러오지 못했습니다.
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 224));
            return;
        }

        // Set before the popup shows so that Escape stops acting as a back button while it is
        // open.
        bSmallPopup = true;

        RewardPopup.SetActive(true);

        // A second pass over the same list marks the tabs: a tab's lock child is shown when its
        // difficulty is absent.
        BossRaid_GetBossRaidSeasonInfoResultParameter.DifficultDesc diff1 = null;
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidOpen)
        {
            for (int i = 0; i < 3; i++)
            {
                diff1 = _uiController.BossRaid_GetBossRaidSeasonInfoResult.diffcults.Find(delegate(BossRaid_GetBossRaidSeasonInfoResultParameter.DifficultDesc row) { return row.difficult == i + 1; });
                if (diff1 == null)
                {
                    RewardToggleBtns[i].FindChild("lock").gameObject.SetActive(true);
                }
                else
                {
                    RewardToggleBtns[i].FindChild("lock").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                diff1 = _uiController.BossRaid_GetBossRaidSeasonInfoResult.nextdiffcults.Find(delegate(BossRaid_GetBossRaidSeasonInfoResultParameter.DifficultDesc row) { return row.difficult == i + 1; });
                if (diff1 == null)
                {
                    RewardToggleBtns[i].FindChild("lock").gameObject.SetActive(true);
                }
                else
                {
                    RewardToggleBtns[i].FindChild("lock").gameObject.SetActive(false);
                }
            }
        }

        // Clears the shown difficulty so the call below cannot hit the same-value early return.
        // Without this, reopening the popup on the difficulty it closed with would skip the
        // rebuild and leave an empty grid.
        _RewardGradeType = BossRaidDifficult.None;
        setToggleRewardState((BossRaidDifficult)diffcult.difficult);

        RewardGrid.Reposition();
        RewardScrollView.ResetPosition();
    }

    /// <summary>
    /// Switches the popup to a difficulty. It destroys the old reward rows and turns every tab's
    /// off overlay on. Then it turns the overlay off for the chosen tab, at index value minus one,
    /// and builds the new rows.
    /// </summary>
    void setToggleRewardState(BossRaidDifficult _type)
    {
        if (_RewardGradeType == _type)
            return;

        _RewardGradeType = _type;

        if (bBtnSelect == true)
        {
            SoundPlay.instance.Play(2024);
            bBtnSelect = false;
        }

        // Each pass destroys child 0, not child i. This walks the whole grid only because
        // NGUITools.Destroy unparents the object at once, so the next child moves to index 0.
        for (int i = RewardGrid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(RewardGrid.transform.GetChild(0).gameObject);
        }

        for (int i = 0; i < RewardToggleBtns.Length; i++)
        {
            RewardToggleBtns[i].FindChild("off").gameObject.SetActive(true);
        }

        // Needs a difficulty value from 1 up to the number of tabs.
        RewardToggleBtns[(int)_RewardGradeType - 1].FindChild("off").gameObject.SetActive(false);

        initBossRaidRewardList(_RewardGradeType);
    }

    /// <summary>
    /// Clears the Escape block and destroys the reward rows before hiding the popup. The shown
    /// difficulty is left as is, and openRewardPopup resets it on the next open.
    /// </summary>
    void closeRewardPopup()
    {
        bSmallPopup = false;

        for (int i = RewardGrid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(RewardGrid.transform.GetChild(0).gameObject);
        }

        RewardPopup.SetActive(false);
    }

    /// <summary>
    /// Turns both boss effect cameras off first, so that after a re-init only the camera for the
    /// boss now shown stays on. The boss row comes from the current boss type while the raid is
    /// open and from the next boss type otherwise. If no row matches, the labels keep their old
    /// text and no camera is on.
    /// </summary>
    void initBossRaidEnterMenu()
    {
        HelcardizEffCameraObj.SetActive(false);
        SahakanEffCameraObj.SetActive(false);

        EnterBtnLock.SetActive(!_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidOpen);

        BossRaidSeasonTable.BaseInfo bossRaidSeasonBaseInfo = null;

        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidOpen)
        {
            bossRaidSeasonBaseInfo = TableManagerCS.instance.BossRaidSeasonTable.infolist.Find(delegate(BossRaidSeasonTable.BaseInfo row) { return (int)row.bosstype == (int)_uiController.BossRaid_GetBossRaidSeasonInfoResult.bossType; });
        }
        else
        {
            bossRaidSeasonBaseInfo = TableManagerCS.instance.BossRaidSeasonTable.infolist.Find(delegate(BossRaidSeasonTable.BaseInfo row) { return (int)row.bosstype == (int)_uiController.BossRaid_GetBossRaidSeasonInfoResult.nextbossType; });
        }

        if (bossRaidSeasonBaseInfo != null)
        {
            BossSubLineLabel.text = string.Format("{0}{1}", bossRaidSeasonBaseInfo.subcolor, bossRaidSeasonBaseInfo.sub);
            // The colour prefixes come from the table, and [b] is NGUI bold markup, so the head
            // line prints bold in its colour.
            BossHeadLineLabel.text = string.Format("{0}[b]{1}", bossRaidSeasonBaseInfo.headcolor, bossRaidSeasonBaseInfo.head);

            if ((int)bossRaidSeasonBaseInfo.bosstype == (int)BossRaidBossType.Helcardiz)
            {
                HelcardizEffCameraObj.SetActive(true);
            }
            else if ((int)bossRaidSeasonBaseInfo.bosstype == (int)BossRaidBossType.Sahakan)
            {
                SahakanEffCameraObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// While the shop is open, looks up the shop row for the server's product index; if no row
    /// matches, it logs an error and returns.
    /// </summary>
    void initBossRaidShopMenu()
    {
        string icon_index = string.Empty;

        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidShopOpen)
        {
            BossRaidSeasonTable.ShopInfo shopInfo = TableManagerCS.instance.BossRaidSeasonTable.shoplist.Find(delegate(BossRaidSeasonTable.ShopInfo row) { return (int)row.pidx == (int)_uiController.BossRaid_GetBossRaidSeasonInfoResult.productidx; });
            if (shopInfo == null)
            {
                Debug.LogError("[Error] BossRaidMenu shopInfo is null");
                return;
            }

            icon_index = shopInfo.g_index;
        }
        else
        {
            icon_index = "bossraid_herostore0";
        }
    }

    /// <summary>
    /// Builds one icon row for each reward row that matches the given difficulty and the boss type,
    /// chosen the same way as in the enter menu. Each row is named by its 1-based position and gets
    /// an image and an explain text based on its reward type. A type not listed below gets no image
    /// call and an empty text.
    /// </summary>
    void initBossRaidRewardList(BossRaidDifficult _type)
    {
        List<BossRaidSeasonTable.RewardInfo> rewardlist = new List<BossRaidSeasonTable.RewardInfo>();
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidOpen)
            rewardlist = TableManagerCS.instance.BossRaidSeasonTable.rewardlist.FindAll(delegate (BossRaidSeasonTable.RewardInfo row) { return (int)row.bosstype == (int)_uiController.BossRaid_GetBossRaidSeasonInfoResult.bossType && row.Difficult == _type; });
        else
            rewardlist = TableManagerCS.instance.BossRaidSeasonTable.rewardlist.FindAll(delegate (BossRaidSeasonTable.RewardInfo row) { return (int)row.bosstype == (int)_uiController.BossRaid_GetBossRaidSeasonInfoResult.nextbossType && row.Difficult == _type; });

        GameObject icon = null;

        for (int i = 0; i < rewardlist.Count; i++)
        {
            icon = NGUITools.AddChild(RewardGrid.gameObject, tIconRaidReward);
            icon.name = (i + 1).ToString();

            string explain = string.Empty;
            switch (rewardlist[i].RewardType)
            {
                // For item, hero and equip rewards, v1 is the id looked up in the matching table.
                case RewardType.HeroMaterial:
                case RewardType.HeroSoul:
                    Item itemInfo = TableManagerCS.instance.ItemTable.Find(rewardlist[i].v1);
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, itemInfo.g_index);

                    explain = itemInfo.itmnames;
                    break;

                case RewardType.Hero:
                    HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(rewardlist[i].v1);
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, hero.g_index);

                    explain = SSLocalization.Format("BossRaidUI", 112, hero.grade, hero.heroname);
                    break;

                case RewardType.Equip:
                    EquipItemAbility equip = TableManagerCS.instance.EquipItemTable.FindAbility(rewardlist[i].v1);
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, equip.g_index);

                    explain = SSLocalization.Format("BossRaidUI", 112, equip.grade, equip.names);
                    break;

                case RewardType.RandomCoupon:
                    RandomCouponInfo coupon = TableManagerCS.instance.RandomCouponTable.couponlist.Find(delegate (RandomCouponInfo row) { return row.uidx == rewardlist[i].v1; });
                    // An eventicon of 1 loads the texture straight from the event dungeon list
                    // folder; any other value goes through the usual 128 icon loader.
                    if (coupon.eventicon == 1)
                        icon.GetComponent<IconLoad>().ut.mainTexture = Resmanager.AssetLoad(ASSET_TYPE.UI_EVENT_DUNGEON, "UI_Event_Dungeon/ListItem/" + coupon.g_index, "png") as Texture2D;
                    else
                        icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, coupon.g_index);

                    explain = coupon.names;
                    break;

                // For currencies and sweep tickets, v1 is always shown. A v2 of zero or less picks
                // the one-number string; otherwise both v1 and v2 are shown. For example, gold
                // with v1 1000 and v2 0 uses string 283 with 1000.
                case RewardType.Gold:
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
                    if (rewardlist[i].v2 <= 0)
                        explain = SSLocalization.Format("BossRaidUI", 283, rewardlist[i].v1);
                    else
                        explain = SSLocalization.Format("BossRaidUI", 113, rewardlist[i].v1, rewardlist[i].v2);
                    break;

                case RewardType.Gems:
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
                    if (rewardlist[i].v2 <= 0)
                        explain = SSLocalization.Format("BossRaidUI", 284, rewardlist[i].v1);
                    else
                        explain = SSLocalization.Format("BossRaidUI", 114, rewardlist[i].v1, rewardlist[i].v2);
                    break;

                case RewardType.Ruby:
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, "ruby_e_i");
                    if (rewardlist[i].v2 <= 0)
                        explain = SSLocalization.Format("BossRaidUI", 285, rewardlist[i].v1);
                    else
                        explain = SSLocalization.Format("BossRaidUI", 115, rewardlist[i].v1, rewardlist[i].v2);
                    break;

                case RewardType.SweepTicket:
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, "sweep_i");
                    if (rewardlist[i].v2 <= 0)
                        explain = SSLocalization.Format("BossRaidUI", 286, rewardlist[i].v1);
                    else
                        explain = SSLocalization.Format("BossRaidUI", 116, rewardlist[i].v1, rewardlist[i].v2);
                    break;

                case RewardType.PieceItem:
                    PieceItemTable.PieceItemDesc piece = TableManagerCS.instance.PieceItemTable.pList.Find(delegate (PieceItemTable.PieceItemDesc row) { return row.uidx == rewardlist[i].v1; });
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, piece.resName);

                    // Here v1 is the piece id, and v2 and v3 fill the text. A v3 of 0 is left out
                    // and the shorter string is used; consumable items below follow the same rule.
                    if (rewardlist[i].v3 == 0)
                        explain = SSLocalization.Format("BossRaidUI", 227, rewardlist[i].v2, piece.name);
                    else
                        explain = SSLocalization.Format("BossRaidUI", 225, rewardlist[i].v2, rewardlist[i].v3, piece.name);
                    break;

                case RewardType.OptionalCouponGroup:
                    OptionalCouponTable.CouponGroupDesc optional = TableManagerCS.instance.OptionalCouponTable.couponGroupList.Find(delegate (OptionalCouponTable.CouponGroupDesc row) { return row.gidx == rewardlist[i].v1; });
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, optional.g_index);

                    explain = optional.name;
                    break;

                case RewardType.ConsumableItem:
                    Item consumableItem = TableManagerCS.instance.ItemTable.items.Find(delegate (Item row) { return row.uidx == rewardlist[i].v1; });
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, consumableItem.g_index);

                    if (rewardlist[i].v3 == 0)
                        explain = SSLocalization.Format("BossRaidUI", 232, consumableItem.itmnames, rewardlist[i].v2);
                    else
                        explain = SSLocalization.Format("BossRaidUI", 231, consumableItem.itmnames, rewardlist[i].v2, rewardlist[i].v3);
                    break;
            }

            icon.transform.FindChild("explain").GetComponent<UILabel>().text = explain;
        }


        // Reposition lays out the new rows, and ResetPosition scrolls back to the start so the
        // list does not keep the old scroll offset.
        RewardGrid.Reposition();
        RewardScrollView.ResetPosition();
    }

    /// <summary>
    /// Shows the raid's remaining time while the local raid counter is positive. Otherwise it shows
    /// the time until the next opening, or a preparing text when both counters are zero or less.
    /// The TimeSpan split picks the widest unit. For example, 90061 seconds is 1 day, 1 hour, 1
    /// minute and 1 second and shows days, hours and minutes; 3700 shows 1 hour 1 minute; 125 shows
    /// 2 minutes 5 seconds.
    /// </summary>
    void updateBossRaidEnterTime()
    {
        if (RaidEnterRemainSec <= 0)
        {
            if (RaidNextEnterRemainSec <= 0)
            {
                BossRaidEnterTimeLabel.text = SSLocalization.Format("BossRaidUI", 242); // 준비중
            }
            else
            {
                TimeSpan nextTermEndSec = new TimeSpan(0, 0, RaidNextEnterRemainSec);
                if (nextTermEndSec.Days > 0)
                {
                    BossRaidEnterTimeLabel.text = SSLocalization.Format("BossRaidUI", 246, nextTermEndSec.Days, nextTermEndSec.Hours, nextTermEndSec.Minutes); // 다음 오픈 n일 n시간 n분 전
                }
                else if (nextTermEndSec.Hours > 0)
                {
                    BossRaidEnterTimeLabel.text = SSLocalization.Format("BossRaidUI", 247, nextTermEndSec.Hours, nextTermEndSec.Minutes); // 다음 오픈 n시간 n분 전
                }
                else
                {
                    BossRaidEnterTimeLabel.text = SSLocalization.Format("BossRaidUI", 248, nextTermEndSec.Minutes, nextTermEndSec.Seconds); // 다음 오픈 n분 n초 전
                }
            }
        }
        else
        {
            //남은 일 수
            TimeSpan termEndSec = new TimeSpan(0, 0, RaidEnterRemainSec);

            if (termEndSec.Days > 0)
            {
                BossRaidEnterTimeLabel.text = SSLocalization.Format("BossRaidUI", 109, termEndSec.Days, termEndSec.Hours, termEndSec.Minutes);
            }
            else if (termEndSec.Hours > 0)
            {
                BossRaidEnterTimeLabel.text = SSLocalization.Format("BossRaidUI", 110, termEndSec.Hours, termEndSec.Minutes);
            }
            else
            {
                BossRaidEnterTimeLabel.text = SSLocalization.Format("BossRaidUI", 111, termEndSec.Minutes, termEndSec.Seconds);
            }
        }
    }

    void updateBossRaidEnterOpen()
    {
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidOpen == false)
        {
            initBossRaidEnterMenu();
        }
    }

    /// <summary>
    /// While the raid is open the raid counter runs; otherwise the next-opening counter runs only
    /// when bNextSeason is set. Time is gathered until it reaches a second, then the whole part is
    /// taken off and the fraction dropped. For example, 0.98 plus a 0.05 frame gives 1.03, which
    /// removes 1 second and loses 0.03. When the running counter is zero or less and no request is
    /// pending, the season info is requested again.
    /// </summary>
    void UpdateBossRaidEnterState()
    {
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidOpen)
        {
            if (RaidEnterRemainSec > 0)
            {
                fEnterTickTime += Time.deltaTime;
                if (fEnterTickTime >= 1f)
                {
                    RaidEnterRemainSec -= (int)fEnterTickTime;
                    fEnterTickTime = 0f;
                }
            }
            else
            {
                if (bConnect == false)
                {
                    // Set before sending so that later frames, and the shop countdowns sharing
                    // this flag, do not send a second request.
                    bConnect = true;

                    packet.Clear();
                    NetworkCS.instance.Connect(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter, packet, RevDelegate);
                    StartCoroutine(networkRev(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter));
                }
            }
        }
        else
        {
            if (bNextSeason)
            {
                if (RaidNextEnterRemainSec > 0)
                {
                    fNextEnterTickTime += Time.deltaTime;
                    if (fNextEnterTickTime >= 1f)
                    {
                        RaidNextEnterRemainSec -= (int)fNextEnterTickTime;
                        fNextEnterTickTime = 0f;
                    }
                }
                else
                {
                    if (bConnect == false)
                    {
                        bConnect = true;

                        packet.Clear();
                        NetworkCS.instance.Connect(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter, packet, RevDelegate);
                        StartCoroutine(networkRev(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same scheme for the shop: the shop counter runs while the shop is open, and the next-shop
    /// counter runs while bNextStore is set. Either one running out triggers the shared season-info
    /// refresh.
    /// </summary>
    void UpdateBossRaidShopState()
    {
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bRaidShopOpen)
        {
            if (RaidStoreRemainSec > 0)
            {
                fStoreTickTime += Time.deltaTime;
                if (fStoreTickTime >= 1f)
                {
                    RaidStoreRemainSec -= (int)fStoreTickTime;
                    fStoreTickTime = 0f;
                }
            }
            else
            {
                if (bConnect == false)
                {
                    bConnect = true;

                    packet.Clear();
                    NetworkCS.instance.Connect(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter, packet, RevDelegate);
                    StartCoroutine(networkRev(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter));
                }
            }
        }
        else
        {
            if (bNextStore)
            {
                if (RaidNextStoreRemainSec > 0)
                {
                    fNextStoreTickTime += Time.deltaTime;
                    if (fNextStoreTickTime >= 1f)
                    {
                        RaidNextStoreRemainSec -= (int)fNextStoreTickTime;
                        fNextStoreTickTime = 0f;
                    }
                }
                else
                {
                    if (bConnect == false)
                    {
                        bConnect = true;

                        packet.Clear();
                        NetworkCS.instance.Connect(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter, packet, RevDelegate);
                        StartCoroutine(networkRev(PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Polls each frame until RevDelegate stores a reply. On success it clears bConnect, replaces
    /// UIController's season info with the parsed reply, reruns Init and updates the push settings.
    /// On failure it hands off to NetworkCS.CheckNetworkError, and in both cases RevParam is reset
    /// at the end.
    /// </summary>
    IEnumerator networkRev(PacketType _pType)
    {
        //응답 대기.
        do
        {
            yield return null;
        } while (RevParam == default(string));


        if (NetworkCS.ResultValue == (int)PacketResult.Success)
        {
            switch (_pType)
            {
                case PacketType.BossRaid_GetBossRaidSeasonInfoRequestParameter:
                    {
                        bConnect = false;

                        BossRaid_GetBossRaidSeasonInfoResultParameter res = Newtonsoft.Json.JsonConvert.DeserializeObject<BossRaid_GetBossRaidSeasonInfoResultParameter>(RevParam);
                        _uiController.BossRaid_GetBossRaidSeasonInfoResult = res;

                        // Must follow the assignment above, because Init reads every value from
                        // UIController; counters left at zero would request again on the next
                        // frame.
                        Init();

                        ResetBossraidPush();
                    }
                    break;
            }

        }
        else
        {
            NetworkCS.CheckNetworkError();
        }
        //초기화.
        RevParam = default(string);
    }

    /// <summary>
    /// Sets the raid push state to 1 when the reply has a next season and 0 otherwise. It also
    /// stores the current time alongside the reply's rNextTime, the same seconds value that feeds
    /// the next-opening countdown.
    /// </summary>
    void ResetBossraidPush()
    {
        //레이드 푸쉬
        if (_uiController.BossRaid_GetBossRaidSeasonInfoResult.bNext == false)
            ManagerCS.instance.bRaidPushState = 0;
        else
            ManagerCS.instance.bRaidPushState = 1;

        ManagerCS.instance.GetEnterLobbyTime = DateTime.Now;
        ManagerCS.instance.RaidPushTime = _uiController.BossRaid_GetBossRaidSeasonInfoResult.rNextTime;

        Debug.LogWarning("ManagerCS.instance.bRaidPushState:" + ManagerCS.instance.bRaidPushState);
        Debug.LogWarning("ManagerCS.instance.GetEnterLobbyTime:" + ManagerCS.instance.GetEnterLobbyTime);
        Debug.LogWarning("ManagerCS.instance.RaidPushTime:" + ManagerCS.instance.RaidPushTime);
    }

    public void RaidHelpBtn()
    {
        PopupManager.instance.MakeBossRaidHelpPopup();
    }
}
