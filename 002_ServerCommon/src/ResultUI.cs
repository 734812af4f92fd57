/*
 * Drives the result screen shown after a battle. It covers adventure, event, vortex (dimension),
 * twist, awakening and super-awakening dungeons, and also builds the end screens for tower rush,
 * defense and guild raids. Callers fill the matching End*Result field and then call SetState; its
 * switch either starts a coroutine or builds a panel, and ManagerCS.instance.GameType picks the
 * branch for the current mode. For dungeon modes control runs through StartResultAni, an optional
 * card pick, StartResultReward, the reward popup, CloseRewardPopup and StartEXPGauge, and ends in
 * CheckPlayerLevel or SetResultButtonUI. In awakening modes StartResultReward first sends the
 * chosen card to the server, and NetworkRev restarts it once the reply is in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.TowerRush;
using ServerCommon.DefenseWorld;
using ServerCommon.GuildConquest;
using ServerCommon.VortexDungeon;
using ServerCommon.SpecialDungeon;
using ServerCommon.Pets;
using Newtonsoft.Json;
using Tutorials = ServerCommon.Tutorials;

public class ResultUI : MonoBehaviour
{
    /// <summary>
    /// Adventure or event dungeon result. StartResultAni, StartResultReward and SetResultData read
    /// it without null checks, so in those modes it must be assigned before State reaches
    /// RESULT_ANI.
    /// </summary>
    [HideInInspector]public EndDungeonResultParameter EndDungeonResult = null;
    [HideInInspector] public string TmpEndDungeonResult = null;
    [HideInInspector] public OneMoreAdventureRewardResultParameter OneMoreAdventureRewardResult = null;
    /// <summary>
    /// Tower rush result. TOWER_WIN and TOWERBOSS_WIN read it without a null check: they walk
    /// additionalRewards one popup at a time, then show clrReward and remaintimesecs on the win
    /// layout.
    /// </summary>
    [HideInInspector] public EndTowerRushCombatV2ResultParameter EndTowerRushCombatResult = null;
    /// <summary>
    /// Defense mode result. Only scoreinfo (phase, round, combo and scores) is read, in the
    /// DEFENSE_END branch of SetState.
    /// </summary>
    [HideInInspector] public EndDefenseCombatResultParameter EndDefenseResult = null;
    /// <summary>
    /// Guild raid result shared by the four RAID_* states. rewardlist feeds the ruby label,
    /// grFinance.curTicket decides whether restart or next gets a handler, and towerlv fills the
    /// floor text.
    /// </summary>
    [HideInInspector] public EndGuildRaidCombatResultParameter EndGuildRaidCombatResult = null;
    /// <summary>
    /// Vortex (dimension dungeon) result. It supplies clear time, star grade, played and previous
    /// heroes, the pet bonus and the main rewards.
    /// </summary>
    [HideInInspector] public VortexDungeon_EndGameResultParameter EndVortexDungeonResult = null;
    /// <summary>
    /// Awakening dungeon result. Its clear time, PASRewards and mainRewards are used here; the
    /// clear reward picked on the cards comes from ManagerCS once the server has answered.
    /// </summary>
    [HideInInspector] public AwakeningDungeon_EndResultParameter EndAwakenSpecialDungeonResult = null;
    /// <summary>
    /// Super-awakening counterpart of the field above, read in the same places for that game type.
    /// </summary>
    [HideInInspector] public SuperAwakeningDungeon_EndResultParameter EndSuperAwakenSpecialDungeonResult = null;
    /// <summary>
    /// Twist dungeon result. It supplies clear time, star grade and the mainRewards that are
    /// announced to chat; the popup list itself comes from ManagerCS.instance.TwistRewards_List.
    /// </summary>
    [HideInInspector] public TwistDungeon_EndResultParameter EndTwistDungeonResult = null;

    /// <summary>
    /// Current step of the result flow. SetState ignores a call with the value already held.
    /// SelectCard writes REWARDSELECT here directly, which skips the SetState switch.
    /// </summary>
    public ResultState State;
    /// <summary>
    /// Win or loss flag. It picks the Success or Failure children, controls stars and wait times in
    /// StartResultAni, decides the awakening branches and is passed to MacroDungeonEnd when a macro
    /// runs.
    /// </summary>
    public bool isSuccess = true;
    /// <summary>
    /// Reward cards. Each one needs Cardani and IconManage components and a "pick_eff" child.
    /// SelectCard maps a clicked name of "1", "2" or "3" to index 0, 1 or 2.
    /// </summary>
    public GameObject[] Card;
    /// <summary>
    /// Holder whose child named "2" is shown on AGAIN_OR_DECISION and DECISION and hidden again by
    /// SelectAgain.
    /// </summary>
    public GameObject Btns;

    /// <summary>
    /// Panel holding the cards. Its "Label" child is hidden by SelectCard once a card has been
    /// picked.
    /// </summary>
    public GameObject RewardPanel;
    /// <summary>
    /// Main result panel. Child paths differ by mode: base/CT for dungeons, SuccessTower or
    /// FailureTower for tower rush, Success/... for defense and base/Sprite/... for raids, all
    /// found by name at run time.
    /// </summary>
    public GameObject ResultPanel;
    /// <summary>
    /// Short win/lose animation panel. StartResultAni shows it and hides it again before moving to
    /// the reward step.
    /// </summary>
    public GameObject ResultAniPanel;
    /// <summary>
    /// Reward popup. It holds the Popup/noitem and Popup/touch children, the icon grid under
    /// Popup/Scroll View/Grid and a Back trigger that closes it.
    /// </summary>
    public GameObject ResultRewardPanel;

    /// <summary>
    /// Sub-panels switched per outcome. Raid states reuse them: FirstSuccessPanel for a cleared
    /// floor, Failure1Panel for a failed floor, Failure2Panel for RAID_LOSE and BossSuccessPanel
    /// for RAID_BOSS.
    /// </summary>
    public GameObject SuccessPanel;
    public GameObject Failure1Panel;
    public GameObject Failure2Panel;
    public GameObject FirstSuccessPanel;
    public GameObject BossSuccessPanel;
    public GameObject BossFirstSuccessPanel;

    /// <summary>
    /// Player level row. The Set*ResultData methods set both the previous (p_) and new (n_) values
    /// from the pre-battle status. StartEXPGauge later overwrites the new values, so the row can
    /// animate between them.
    /// </summary>
    public PlayerResult PlayerInfo;
    /// <summary>
    /// Hero rows using the same p_/n_ scheme. Several loops index slots 0 to 4 directly, so at
    /// least five entries are needed; b_blank marks slots with no hero.
    /// </summary>
    public PetResult[] TeamInfo;
    /// <summary>
    /// Hero models for the rows. Slot 0 is built from ManagerCS.instance.LFData[0], and slot i
    /// above 0 from SupporterData[i - 1].
    /// </summary>
    public CharModelViewUI[] TeamModel;
    /// <summary>
    /// Pet model, built from ManagerCS.instance.PetData[0] only when that list has an entry.
    /// </summary>
    public CharModelViewUI PetModel;

    /// <summary>
    /// Index of the card that the player or the auto pick chose; set in SelectCard.
    /// </summary>
    private int FirstPickItem;
    /// <summary>
    /// Index of the first card not chosen during REWARDSELECT. That card's Cardani gets bLowCard
    /// set.
    /// </summary>
    private int LowCardIdx;

    /// <summary>
    /// Owner of every navigation handler the result buttons are wired to, and the argument given to
    /// the tutorial battle check.
    /// </summary>
    public BattleManager _BattleManager;

    private List<RewardValueDesc> SetItemVortexDungeonRewardDescList = new List<RewardValueDesc>();
    
    //--- Reward Panel ---
    public GameObject[] RewardItem;
    public UILabel Tip;

    /// <summary>
    /// Result buttons. Awake hides each one, the Set*UI methods add their click handlers, and
    /// SetResultButtonUI shows the subset for the current game type.
    /// </summary>
    public UIButton RestartBtn;
    public UIButton EnterBtn;
    public UIButton NextBtn;
    public UIButton BeforeBtn;
    public UIButton LobbyBtn;
    public UIButton TeamBtn;
    public UIButton EquipBtn;
    public UIButton DimensionDungeonBtn;
    public UIButton TwistDungeonBtn;
    public UIButton AwakenSpecialDungeonBtn;
    public UIButton SuperAwakenSpecialDungeonBtn;
    /// <summary>
    /// Help object shown only after an adventure loss, while the stored highest cleared level is
    /// below the fixed limit checked in SetResultButtonUI.
    /// </summary>
    public GameObject FailHelpObj;

    /// <summary>
    /// Argument list reused for NetworkCS.Connect. It is cleared before each request, so only the
    /// chosen card index is sent.
    /// </summary>
    private List<object> packet = new List<object>();

    /// <summary>
    /// Seconds spent in AGAIN_OR_DECISION; Update confirms once it reaches 5. A running macro
    /// starts the count at CardDecisionCount, so with 3 the confirm comes about 2 seconds later.
    /// </summary>
    private float DecisionStartTime = 0;

    /// <summary>
    /// Heroes whose lv and exp StartEXPGauge reads as the new values. It must hold an entry for
    /// every TeamInfo slot that is not blank, at the same index.
    /// </summary>
    private List<HeroCompanion> curHeroList = new List<HeroCompanion>();

    /// <summary>
    /// The button fields collected into one list, so Awake can hide them all in one loop.
    /// </summary>
    private List<UIButton> ButtonList = new List<UIButton>();

    private int nSetItemVortexDungeonRewardSelectIdx = 0;

    /// <summary>
    /// Position in EndTowerRushCombatResult.additionalRewards of the popup currently open. The
    /// tower win states reset it to 0, and winTowerDlg or winTowerBossDlg advance it.
    /// </summary>
    private int nTowerEndRewardCount = 0;

    private enum REWARD_STATE
    {
        CARD_REWARD,
        RESULT_REWARD,
    }

    /// <summary>
    /// Raw response text stored by RevDelegate. NetworkRev waits while it is null and sets it back
    /// to null afterwards, so the next request waits for its own reply.
    /// </summary>
    private string revParam = null;

    private ScenarioAutoClearResultParameter ScenarioAutoClearResult = null;
    private bool bScenarioAutoClearResultReceive = false;
    private bool NeedNotMissionNotice = false;

    /// <summary>
    /// Event markers. Index 0 follows the special dungeon event flag in the awakening card setup
    /// methods.
    /// </summary>
    public GameObject[] EventObj;
    /// <summary>
    /// Set once the chosen awakening clear reward has come back from the server. StartResultReward
    /// sends the choose request only while this is false, so the second pass builds the result
    /// panel instead of asking again.
    /// </summary>
    private bool bRewardSelect = false;

    /// <summary>
    /// Pet ability bonus for the current mode, passed to SetRewardIcon to mark and total matching
    /// rewards. Adventure, event, vortex and awakening modes take it from their result; twist sets
    /// it to null.
    /// </summary>
    private PetAbilitySupplementReward petAddReward = null;


    /// <summary>
    /// Runs before any state. It hides the result panel and every assigned button, so only
    /// SetResultButtonUI later decides which buttons appear.
    /// </summary>
    void Awake()
    {
        if(ResultPanel != null)
        {
            ResultPanel.SetActive(false);
        }

        ButtonList.Add(RestartBtn);
        ButtonList.Add(EnterBtn);
        ButtonList.Add(NextBtn);
        ButtonList.Add(BeforeBtn);
        ButtonList.Add(LobbyBtn);
        ButtonList.Add(TeamBtn);
        ButtonList.Add(EquipBtn);
        ButtonList.Add(DimensionDungeonBtn);
        ButtonList.Add(TwistDungeonBtn);
        ButtonList.Add(AwakenSpecialDungeonBtn);
        ButtonList.Add(SuperAwakenSpecialDungeonBtn);

        // Buttons left unassigned in the scene add null entries to the list; the null check skips
        // them.
        for (int nIdx = 0; nIdx < ButtonList.Count; ++nIdx )
        {
            if( null != ButtonList[nIdx] )
            {
                ButtonList[nIdx].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts only while waiting in AGAIN_OR_DECISION. SelectConfirm moves the state to
    /// RESULT_REWARD, so the confirm fires once and the counting stops.
    /// </summary>
    void Update()
    {
        if (State == ResultState.AGAIN_OR_DECISION)
        {
            DecisionStartTime += Time.deltaTime;

            if (DecisionStartTime >= 5f)
            {
                SelectConfirm();
            }
        }
    }

    /// <summary>
    /// Fills the cards for an awakening dungeon from
    /// ManagerCS.instance.awakenSpecialDungeonClrrewardList. Card i gets reward i's type and v1 to
    /// v3 plus the entry's idx. Cards past the end of the list keep what they showed; with three
    /// cards and two rewards, card 2 is left untouched.
    /// </summary>
    public void SetResultAwakenSpecialDungeonUI()
    {
        for (int counter = 0; counter < Card.Length; counter++)
        {
            if (counter >= ManagerCS.instance.awakenSpecialDungeonClrrewardList.Count) continue;

            // A fresh RewardDropNodeDesc gets copies of the four reward values, because
            // SetCardLabel takes that type rather than the list entry.
            RewardDropNodeDesc r = new RewardDropNodeDesc();
            r.type = ManagerCS.instance.awakenSpecialDungeonClrrewardList[counter].reward.type;
            r.v1 = ManagerCS.instance.awakenSpecialDungeonClrrewardList[counter].reward.v1;
            r.v2 = ManagerCS.instance.awakenSpecialDungeonClrrewardList[counter].reward.v2;
            r.v3 = ManagerCS.instance.awakenSpecialDungeonClrrewardList[counter].reward.v3;
            Card[counter].GetComponent<IconManage>().SetCardLabel(r);
            // The list entry's idx is stored on the card so a later step can tell which reward the
            // card stands for.
            Card[counter].GetComponent<IconManage>().idx = ManagerCS.instance.awakenSpecialDungeonClrrewardList[counter].idx;
        }

        // The event marker follows bADEvent only when entry info exists; otherwise EventObj[0]
        // keeps its current state.
        if (ManagerCS.instance.EnterSpecialDungeonsInfo != null)
        {
            bool tEvent = ManagerCS.instance.EnterSpecialDungeonsInfo.bADEvent;
            EventObj[0].SetActive(tEvent);
        }
    }

    /// <summary>
    /// Same card setup as the awakening version, but reads superAwakenSpecialDungeonClrrewardList
    /// and makes the event marker follow bSADEvent.
    /// </summary>
    public void SetResultSuperAwakenSpecialDungeonUI()
    {
        for(int counter = 0; counter < Card.Length; counter++)
        {
            if (counter >= ManagerCS.instance.superAwakenSpecialDungeonClrrewardList.Count) continue;

            RewardDropNodeDesc r = new RewardDropNodeDesc();
            r.type = ManagerCS.instance.superAwakenSpecialDungeonClrrewardList[counter].reward.type;
            r.v1 = ManagerCS.instance.superAwakenSpecialDungeonClrrewardList[counter].reward.v1;
            r.v2 = ManagerCS.instance.superAwakenSpecialDungeonClrrewardList[counter].reward.v2;
            r.v3 = ManagerCS.instance.superAwakenSpecialDungeonClrrewardList[counter].reward.v3;
            Card[counter].GetComponent<IconManage>().SetCardLabel(r);
            Card[counter].GetComponent<IconManage>().idx = ManagerCS.instance.superAwakenSpecialDungeonClrrewardList[counter].idx;
        }

        if(ManagerCS.instance.EnterSpecialDungeonsInfo != null)
        {
            bool tEvent = ManagerCS.instance.EnterSpecialDungeonsInfo.bSADEvent;
            EventObj[0].SetActive(tEvent);
        }
    }

    /// <summary>
    /// Entry point for every step. The new state is stored before the switch, so methods and
    /// coroutines started here already see it. A repeated value returns early, so no coroutine
    /// starts twice and no button handler is added again.
    /// </summary>
    public void SetState(ResultState state)
    {
        Debug.Log("--- setSTATE ==="+State+":"+state);

        if (state == State)
        {
            return;
        }
        else
        {
            State = state;
        }

        switch (State)
        {
            // Starts the win/lose animation. If the macro is running, ManagerCS is also asked to
            // do its card pick.
            case ResultState.RESULT_ANI:
                SoundPlay.instance.Play(2007, SOUND_TYPE.EFFECT_TYPE);

                StartCoroutine(StartResultAni());
                if (ManagerCS.instance.MacroSystem.isRunning)
                {
                    ManagerCS.instance.MacroCardSelect();
                }
                break;
            // Builds the result panel and reward popup through StartResultReward. For awakening
            // modes after a win, this first sends the chosen card to the server.
            case ResultState.RESULT_REWARD:
                StartCoroutine(StartResultReward());
                if (ManagerCS.instance.MacroSystem.isRunning)
                {
                    ManagerCS.instance.MacroCardSelect();
                }
                break;
            // Opens the reward panel and deals the awakening cards, with a 1 second delay before
            // the countdown starts.
            case ResultState.AWAKEN_SPECIALDUNGEON_REWARD_ANI:
                SoundPlay.instance.Play(2021, SOUND_TYPE.EFFECT_TYPE);
                StartAwakenSpecialDungeonCardAni();
                break;
            // Super-awakening variant of the card deal above, with the same delay.
            case ResultState.SUPER_AWAKEN_SPECIALDUNGEON_REWARD_ANI:
                SoundPlay.instance.Play(2021, SOUND_TYPE.EFFECT_TYPE);
                StartSuperAwakenSpecialDungeonCardAni();
                break;
            // Deals the ordinary reward cards, with a 2 second delay before the countdown; a
            // running macro is also asked to pick.
            case ResultState.REWARDANI:
                SoundPlay.instance.Play(2021, SOUND_TYPE.EFFECT_TYPE);
                StartCardAni();
                if (ManagerCS.instance.MacroSystem.isRunning)
                {
                    ManagerCS.instance.MacroCardSelect();
                }
                break;
            // Deals the vortex cards with a 1 second delay. RewardPanel is left as it is.
            case ResultState.VORTEX_REWARD_ANI:
                SoundPlay.instance.Play(2021, SOUND_TYPE.EFFECT_TYPE);
                StartVortexCardAni();
                break;
            // Shows the decision buttons and restarts the timer that Update uses to confirm
            // automatically after 5 seconds.
            case ResultState.AGAIN_OR_DECISION:
                Btns.transform.FindChild("2").gameObject.SetActive(true);
                if (ManagerCS.instance.MacroSystem.isRunning)
                {
                    DecisionStartTime = ManagerCS.instance.MacroSystem.CardDecisionCount;
                }
                else
                {
                    DecisionStartTime = 0;
                }


                break;
            // Deals the cards again after SelectAgain. Unlike REWARDANI, no sound plays and the
            // macro is not asked to pick.
            case ResultState.AGAINANI:
                StartCardAni();
                break;
            // Shows the decision buttons without starting the auto-confirm timer, since Update
            // only counts in AGAIN_OR_DECISION.
            case ResultState.DECISION:
                Btns.transform.FindChild("2").gameObject.SetActive(true);
                break;
            // Releases a held scenario tutorial so it can run its battle check against
            // _BattleManager.
            case ResultState.RESULT:
                if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.ScenarioMode)
                {
                    TutorialManager.instance.bHold = false;
                    TutorialManager.instance.CheckBattleTutorial(_BattleManager);
                }

                break;
            case ResultState.TOWER_WIN:
                // 타워 러쉬 추가 보상이 있으면 이풉에 추가
                nTowerEndRewardCount = 0;
                // Starts a popup chain. The first extra reward opens with winTowerDlg as its close
                // callback, and that method opens the next one until all have been shown. With
                // three extra rewards, popups show entries 0, 1 and 2 and then the win layout;
                // with none, the layout opens at once.
                if (EndTowerRushCombatResult.additionalRewards.Count > 0)
                {
                    PopupManager.instance.MakePiecePopup(EndTowerRushCombatResult.additionalRewards[nTowerEndRewardCount], winTowerDlg);
                }
                else
                {
                    winTowerDlg();
                }

                break;
            // Tower loss. Shows the FailureTower layout with lobby and tower buttons, and hides
            // the fortress button and the three other result layouts.
            case ResultState.TOWER_LOSE:
                ResultPanel.SetActive(true);
                ResultPanel.transform.FindChild("base/lobbyBtn").gameObject.SetActive(true);
                ResultPanel.transform.FindChild("base/towerBtn").gameObject.SetActive(true);
                ResultPanel.transform.FindChild("base/fortressBtn").gameObject.SetActive(false);
                UIButton LobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
                UIButton TowerBtn = ResultPanel.transform.FindChild("base/towerBtn").GetComponent<UIButton>();
                EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
                EventDelegate.Add(TowerBtn.onClick, _BattleManager.SelectTowerBtn);

                ResultPanel.transform.FindChild("SuccessTower").gameObject.SetActive(false);
                ResultPanel.transform.FindChild("FailureTower").gameObject.SetActive(true);
                ResultPanel.transform.FindChild("SuccessFortress").gameObject.SetActive(false);
                ResultPanel.transform.FindChild("FailureFortress").gameObject.SetActive(false);

                SoundPlay.instance.Play(2022, SOUND_TYPE.EFFECT_TYPE);
                break;

            case ResultState.TOWERBOSS_WIN:
                // 타워 러쉬 추가 보상이 있으면 이풉에 추가
                nTowerEndRewardCount = 0;
                // Boss tower version of the popup chain, using winTowerBossDlg as the callback so
                // it ends on the fortress win layout.
                if (EndTowerRushCombatResult.additionalRewards.Count > 0)
                {
                    PopupManager.instance.MakePiecePopup(EndTowerRushCombatResult.additionalRewards[nTowerEndRewardCount], winTowerBossDlg);
                }
                else
                {
                    winTowerBossDlg();
                }

                break;
            // Boss tower loss. Like TOWER_LOSE, but the fortress button takes the place of the
            // tower button and the FailureFortress layout is shown.
            case ResultState.TOWERBOSS_LOSE:
                ResultPanel.SetActive(true);
                ResultPanel.transform.FindChild("base/lobbyBtn").gameObject.SetActive(true);
                ResultPanel.transform.FindChild("base/towerBtn").gameObject.SetActive(false);
                ResultPanel.transform.FindChild("base/fortressBtn").gameObject.SetActive(true);
                UIButton FortressLobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
                UIButton FortressBtn = ResultPanel.transform.FindChild("base/fortressBtn").GetComponent<UIButton>();
                EventDelegate.Add(FortressLobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
                EventDelegate.Add(FortressBtn.onClick, _BattleManager.SelectTowerFortressBtn);

                ResultPanel.transform.FindChild("SuccessTower").gameObject.SetActive(false);
                ResultPanel.transform.FindChild("FailureTower").gameObject.SetActive(false);
                ResultPanel.transform.FindChild("SuccessFortress").gameObject.SetActive(false);
                ResultPanel.transform.FindChild("FailureFortress").gameObject.SetActive(true);

                SoundPlay.instance.Play(2022, SOUND_TYPE.EFFECT_TYPE);
                break;
            // Defense result. Record and combo come from the server result, while the three detail
            // lines come from the scores ManagerCS kept during play.
            case ResultState.DEFENSE_END:
                ResultPanel.SetActive(true);
                UILabel record = ResultPanel.transform.FindChild("Success/record/label").GetComponent<UILabel>();
                UILabel combo = ResultPanel.transform.FindChild("Success/combo/label").GetComponent<UILabel>();
                UILabel total = ResultPanel.transform.FindChild("Success/total/label").GetComponent<UILabel>();
                UILabel dPhase = ResultPanel.transform.FindChild("Success/detail/phase").GetComponent<UILabel>();
                UILabel dRound = ResultPanel.transform.FindChild("Success/detail/round").GetComponent<UILabel>();
                UILabel dCombo = ResultPanel.transform.FindChild("Success/detail/combo").GetComponent<UILabel>();
                record.text = SSLocalization.Format("InDefense", 36, EndDefenseResult.scoreinfo.phase, EndDefenseResult.scoreinfo.round);
                combo.text = SSLocalization.Format("InDefense", 8, EndDefenseResult.scoreinfo.combo);
                // The total starts at "0" and iTween counts it up to the score, calling
                // UpdateDefenseTotalScore by name on each step. For a score of 4800 it runs from 0
                // to 4800 over 0.5 seconds after a 1.5 second delay.
                total.text = "0";

                // The cast cuts scores down to a whole int before it becomes the tween target.
                int score = (int)EndDefenseResult.scoreinfo.scores;
                iTween.ValueTo(
                    gameObject,
                    iTween.Hash(
                        "from", 0,
                        "to", score,
                        "delay", 1.5f,
                        "time", 0.5f,
                        "onupdate", "UpdateDefenseTotalScore"
                    )
                );

                int phaseScore = (int)ManagerCS.instance.CurDefensePhaseScore;
                int roundScore = (int)ManagerCS.instance.CurDefenseRoundScore;
                int comboScore = (int)ManagerCS.instance.CurDefenseComboScore;

                // "#,##0" adds group separators with no decimals, so 12345 shows as 12,345 where
                // the culture groups with commas.
                dPhase.text = phaseScore.ToString("#,##0");
                dRound.text = roundScore.ToString("#,##0");
                dCombo.text = comboScore.ToString("#,##0");

                // Next replays defense mode through GoDefenseMode, and lobby goes through
                // SelectLobbyBtn.
                UIButton nextBtn = ResultPanel.transform.FindChild("base/defenseBtn").GetComponent<UIButton>();
                UIButton lobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
                EventDelegate.Add(nextBtn.onClick, _BattleManager.GoDefenseMode);
                EventDelegate.Add(lobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
                break;
            // Raid boss result. Only BossSuccessPanel stays on among the four raid sub-panels;
            // guild score, own score and entry count are filled from the result.
            case ResultState.RAID_BOSS:
                ResultPanel.SetActive(true);
                Failure1Panel.SetActive(false);
                Failure2Panel.SetActive(false);
                FirstSuccessPanel.SetActive(false);

                UILabel b_guildScore = ResultPanel.transform.FindChild("base/Sprite/BattleSuccess/Num_Guild").GetComponent<UILabel>();
                UILabel b_myScore = ResultPanel.transform.FindChild("base/Sprite/BattleSuccess/Num_Score").GetComponent<UILabel>();
                UILabel b_No = ResultPanel.transform.FindChild("base/Sprite/BattleSuccess/Num_Entry").GetComponent<UILabel>();
                UILabel b_ruby = ResultPanel.transform.FindChild("base/ruby/Num_Ruby").GetComponent<UILabel>();

                b_guildScore.text = SSLocalization.Format("GuildRaidUI", 118, EndGuildRaidCombatResult.guildScore.ToString("#,##0"));
                b_myScore.text = EndGuildRaidCombatResult.myBossScore.ToString("#,##0");
                b_No.text = SSLocalization.Format("GuildRaidUI", 12, EndGuildRaidCombatResult.myBossCombatCnt);

                // Only Ruby entries change the label, so if there are several Ruby entries the
                // last one wins. The other listed types fall through with no effect.
                for (int i = 0; i < EndGuildRaidCombatResult.rewardlist.Count; ++i)
                {
                    switch(EndGuildRaidCombatResult.rewardlist[i].type)
                    {
                        case RewardType.Gold:
                            break;
                        case RewardType.Clover:
                            break;
                        case RewardType.DPlayPoint:
                            break;
                        case RewardType.Gems:
                            break;
                        case RewardType.Equip:
                            break;
                        case RewardType.Hero:
                            break;
                        case RewardType.Pet:
                            break;
                        case RewardType.RandomCoupon:
                            break;
                        case RewardType.Ruby:
                            b_ruby.text = EndGuildRaidCombatResult.rewardlist[i].v1.ToString();
                            break;
                        case RewardType.Rune:
                            break;
                    }
                }
                // An empty list shows 0. A non-empty list with no Ruby entry leaves the label text
                // as it was.
                if(EndGuildRaidCombatResult.rewardlist.Count <=0)
                {
                    int setI = 0;
                    b_ruby.text = setI.ToString();
                }

                // With no tickets left, the restart button's Enable child is shown here. Further
                // down the disable overlay is shown and no restart handler is attached.
                if(EndGuildRaidCombatResult.grFinance.curTicket <= 0)
                {
                    ResultPanel.transform.FindChild("base/restartBtn/Enable").gameObject.SetActive(true);
                }

                BossSuccessPanel.SetActive(true);

                // Builds the leader model in its win pose.
                SetRaidResultData(true);

                UIButton BossSuccessLobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
                EventDelegate.Add(BossSuccessLobbyBtn.onClick, _BattleManager.SelectLobbyBtn);

                // The babel button returns to the guild tower ready screen through
                // SelectGuildTowerReady.
                UIButton b_babelBtn = ResultPanel.transform.FindChild("base/babelBtn").GetComponent<UIButton>();
                EventDelegate.Add(b_babelBtn.onClick, _BattleManager.SelectGuildTowerReady);

                // The boss result offers restart and hides next.
                ResultPanel.transform.FindChild("base/restartBtn").gameObject.SetActive(true);
                ResultPanel.transform.FindChild("base/nextBtn").gameObject.SetActive(false);

                // Restart gets SelectGuildTowerRestart only when at least one ticket remains;
                // otherwise the disable overlay covers it.
                if (EndGuildRaidCombatResult.grFinance.curTicket <= 0)
                {
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(true);
                }
                else 
                {
                    UIButton b_restartBtn = ResultPanel.transform.FindChild("base/restartBtn").GetComponent<UIButton>();
                    EventDelegate.Add(b_restartBtn.onClick, _BattleManager.SelectGuildTowerRestart);
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(false);
                }
                break;
            // Raid loss. Shows Failure2Panel with the ruby total, lobby, babel and restart, and
            // hides next; the ruby and ticket rules match RAID_BOSS.
            case ResultState.RAID_LOSE:
                ResultPanel.SetActive(true);
                Failure1Panel.SetActive(false);
                FirstSuccessPanel.SetActive(false);
                BossSuccessPanel.SetActive(false);

                UILabel r_ruby = ResultPanel.transform.FindChild("base/ruby/Num_Ruby").GetComponent<UILabel>();

                for (int i = 0; i < EndGuildRaidCombatResult.rewardlist.Count; ++i)
                {
                    switch(EndGuildRaidCombatResult.rewardlist[i].type)
                    {
                        case RewardType.Gold:
                            break;
                        case RewardType.Clover:
                            break;
                        case RewardType.DPlayPoint:
                            break;
                        case RewardType.Gems:
                            break;
                        case RewardType.Equip:
                            break;
                        case RewardType.Hero:
                            break;
                        case RewardType.Pet:
                            break;
                        case RewardType.RandomCoupon:
                            break;
                        case RewardType.Ruby:
                            r_ruby.text = EndGuildRaidCombatResult.rewardlist[i].v1.ToString();
                            break;
                        case RewardType.Rune:
                            break;
                    }
                }
                if(EndGuildRaidCombatResult.rewardlist.Count <=0)
                {
                    int setI = 0;
                    r_ruby.text = setI.ToString();
                }

                Failure2Panel.SetActive(true);

                // Builds the leader model in its loss pose.
                SetRaidResultData(false);

                UIButton Failure2LobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
                EventDelegate.Add(Failure2LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);

                UIButton r_babelBtn = ResultPanel.transform.FindChild("base/babelBtn").GetComponent<UIButton>();
                EventDelegate.Add(r_babelBtn.onClick, _BattleManager.SelectGuildTowerReady);

                ResultPanel.transform.FindChild("base/restartBtn").gameObject.SetActive(true);
                ResultPanel.transform.FindChild("base/nextBtn").gameObject.SetActive(false);

                if (EndGuildRaidCombatResult.grFinance.curTicket <= 0)
                {
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(true);
                }
                else 
                {
                    UIButton r_restartBtn = ResultPanel.transform.FindChild("base/restartBtn").GetComponent<UIButton>();
                    EventDelegate.Add(r_restartBtn.onClick, _BattleManager.SelectGuildTowerRestart);
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(false);
                }
                break;
            // Cleared raid floor. Shows FirstSuccessPanel with the floor number from towerlv. Next
            // takes the place of restart and goes to SelectGuildTowerNextStart while a ticket
            // remains.
            case ResultState.RAID_DOOR_SUCCESS:
                ResultPanel.SetActive(true);
                Failure1Panel.SetActive(false);
                Failure2Panel.SetActive(false);
                BossSuccessPanel.SetActive(false);

                UILabel f_floor = ResultPanel.transform.FindChild("base/Sprite/FloorSuccess/Text_Success").GetComponent<UILabel>();
                UILabel s_ruby = ResultPanel.transform.FindChild("base/ruby/Num_Ruby").GetComponent<UILabel>();
                f_floor.text = SSLocalization.Format("GuildRaidUI", 18, EndGuildRaidCombatResult.towerlv);
                for (int i = 0; i < EndGuildRaidCombatResult.rewardlist.Count; ++i)
                {
                    switch(EndGuildRaidCombatResult.rewardlist[i].type)
                    {
                        case RewardType.Gold:
                            break;
                        case RewardType.Clover:
                            break;
                        case RewardType.DPlayPoint:
                            break;
                        case RewardType.Gems:
                            break;
                        case RewardType.Equip:
                            break;
                        case RewardType.Hero:
                            break;
                        case RewardType.Pet:
                            break;
                        case RewardType.RandomCoupon:
                            break;
                        case RewardType.Ruby:
                            s_ruby.text = EndGuildRaidCombatResult.rewardlist[i].v1.ToString();
                            break;
                        case RewardType.Rune:
                            break;
                    }
                }
                if(EndGuildRaidCombatResult.rewardlist.Count <=0)
                {
                    int setI = 0;
                    s_ruby.text = setI.ToString();
                }

                FirstSuccessPanel.SetActive(true);

                SetRaidResultData(true);

                UIButton f_lobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
                EventDelegate.Add(f_lobbyBtn.onClick, _BattleManager.SelectLobbyBtn);

                UIButton f_babelBtn = ResultPanel.transform.FindChild("base/babelBtn").GetComponent<UIButton>();
                EventDelegate.Add(f_babelBtn.onClick, _BattleManager.SelectGuildTowerReady);

                // A cleared floor offers next instead of restart.
                ResultPanel.transform.FindChild("base/nextBtn").gameObject.SetActive(true);
                ResultPanel.transform.FindChild("base/restartBtn").gameObject.SetActive(false);

                if (EndGuildRaidCombatResult.grFinance.curTicket <= 0)
                {
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(true);
                }
                else 
                {
                    UIButton f_nextBtn = ResultPanel.transform.FindChild("base/nextBtn").GetComponent<UIButton>();
                    EventDelegate.Add(f_nextBtn.onClick, _BattleManager.SelectGuildTowerNextStart);
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(false);
                }
                break;
            // Failed raid floor. Shows Failure1Panel with the floor number, and restart instead of
            // next; ticket and ruby handling match the other raid states.
            case ResultState.RAID_DOOR_FAIL:
                ResultPanel.SetActive(true);
                Failure2Panel.SetActive(false);
                FirstSuccessPanel.SetActive(false);
                BossSuccessPanel.SetActive(false);

                UILabel f2_floor = ResultPanel.transform.FindChild("base/Sprite/FloorFail/Text_Fail").GetComponent<UILabel>();
                UILabel f2_ruby = ResultPanel.transform.FindChild("base/ruby/Num_Ruby").GetComponent<UILabel>();
                f2_floor.text = SSLocalization.Format("GuildRaidUI", 16, EndGuildRaidCombatResult.towerlv);

                for (int i = 0; i < EndGuildRaidCombatResult.rewardlist.Count; ++i)
                {
                    switch(EndGuildRaidCombatResult.rewardlist[i].type)
                    {
                        case RewardType.Gold:
                            break;
                        case RewardType.Clover:
                            break;
                        case RewardType.DPlayPoint:
                            break;
                        case RewardType.Gems:
                            break;
                        case RewardType.Equip:
                            break;
                        case RewardType.Hero:
                            break;
                        case RewardType.Pet:
                            break;
                        case RewardType.RandomCoupon:
                            break;
                        case RewardType.Ruby:
                            f2_ruby.text = EndGuildRaidCombatResult.rewardlist[i].v1.ToString();
                            break;
                        case RewardType.Rune:
                            break;
                    }
                }
                if(EndGuildRaidCombatResult.rewardlist.Count <=0)
                {
                    int setI = 0;
                    f2_ruby.text = setI.ToString();
                }

                Failure1Panel.SetActive(true);

                SetRaidResultData(false);

                UIButton d1_lobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
                EventDelegate.Add(d1_lobbyBtn.onClick, _BattleManager.SelectLobbyBtn);

                UIButton f1_babelBtn = ResultPanel.transform.FindChild("base/babelBtn").GetComponent<UIButton>();
                EventDelegate.Add(f1_babelBtn.onClick, _BattleManager.SelectGuildTowerReady);

                ResultPanel.transform.FindChild("base/nextBtn").gameObject.SetActive(false);
                ResultPanel.transform.FindChild("base/restartBtn").gameObject.SetActive(true);
                if (EndGuildRaidCombatResult.grFinance.curTicket <= 0)
                {
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(true);
                }
                else 
                {
                    UIButton f1_restartBtn = ResultPanel.transform.FindChild("base/restartBtn").GetComponent<UIButton>();
                    EventDelegate.Add(f1_restartBtn.onClick, _BattleManager.SelectGuildTowerRestart);
                    ResultPanel.transform.FindChild("base/disable").gameObject.SetActive(false);
                }
                break;
        }
    }

    // 타워 러쉬 승리 처리
    private void winTowerDlg()
    {
        // Called again through the popup callback. Count > n + 1 means another entry follows the
        // one just closed. With two extra rewards, the first call sees 2 > 1, opens entry 1 and
        // returns; the second sees 2 > 2 as false and builds the win layout.
        if (EndTowerRushCombatResult.additionalRewards.Count > nTowerEndRewardCount + 1)
        {
            // 아직 처리하지 않은 보상이 더 남아있는 경우
            nTowerEndRewardCount++;
            PopupManager.instance.MakePiecePopup(EndTowerRushCombatResult.additionalRewards[nTowerEndRewardCount], winTowerDlg);
            return;
        }

        // Builds the win layout the same way TOWER_LOSE builds the loss one, then fills in the
        // reward and the remaining time.
        ResultPanel.SetActive(true);
        ResultPanel.transform.FindChild("base/lobbyBtn").gameObject.SetActive(true);
        ResultPanel.transform.FindChild("base/towerBtn").gameObject.SetActive(true);
        ResultPanel.transform.FindChild("base/fortressBtn").gameObject.SetActive(false);
        UIButton LobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
        UIButton TowerBtn = ResultPanel.transform.FindChild("base/towerBtn").GetComponent<UIButton>();
        EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
        EventDelegate.Add(TowerBtn.onClick, _BattleManager.SelectTowerBtn);

        ResultPanel.transform.FindChild("SuccessTower").gameObject.SetActive(true);
        ResultPanel.transform.FindChild("FailureTower").gameObject.SetActive(false);
        ResultPanel.transform.FindChild("SuccessFortress").gameObject.SetActive(false);
        ResultPanel.transform.FindChild("FailureFortress").gameObject.SetActive(false);

        Transform reward = ResultPanel.transform.FindChild("SuccessTower");
        Transform blackBox = reward.FindChild("reward");
        UILabel rewardTwr = blackBox.FindChild("text").GetComponent<UILabel>();
        UILabel bestTimeTwr = reward.FindChild("Time").GetComponent<UILabel>();
        
            // A null clrReward leaves the reward label as it was. Otherwise ManagerCS sets the
            // icon under the reward box and returns the value text through the ref argument.
            RewardValueDesc rData = EndTowerRushCombatResult.clrReward;
            if (rData != null)
            {

                string rewardIconNameTwr = string.Empty;
                string rewardValue = string.Empty;
                ManagerCS.instance.SetRewardIcon(blackBox, ref rewardIconNameTwr, ref rewardValue, rData.type, rData.v1, rData.v2, rData.v3);
                rewardTwr.text = rewardValue;
            }

        // Remaining seconds become minutes and seconds; 125 gives 02 and 05. TimeSpan.Minutes is
        // only the minutes part, so a value of an hour or more shows without its hours.
        TimeSpan time = new TimeSpan(0, 0, EndTowerRushCombatResult.remaintimesecs);
        bestTimeTwr.text = SSLocalization.Format("TowerIngame", 53, time.Minutes.ToString("00"), time.Seconds.ToString("00"));

        SoundPlay.instance.Play(2006, SOUND_TYPE.EFFECT_TYPE);
    }

    // 보스 타워 러쉬 승리 처리
    private void winTowerBossDlg()
    {
        // Boss tower counterpart of winTowerDlg: the same popup chain, then the fortress win
        // layout with the clear reward and no time label.
        if (EndTowerRushCombatResult.additionalRewards.Count > nTowerEndRewardCount + 1)
        {
            // 아직 처리하지 않은 보상이 더 남아있는 경우
            nTowerEndRewardCount++;
            PopupManager.instance.MakePiecePopup(EndTowerRushCombatResult.additionalRewards[nTowerEndRewardCount], winTowerBossDlg);
            return;
        }
        ResultPanel.SetActive(true);
        ResultPanel.transform.FindChild("base/lobbyBtn").gameObject.SetActive(true);
        ResultPanel.transform.FindChild("base/towerBtn").gameObject.SetActive(false);
        ResultPanel.transform.FindChild("base/fortressBtn").gameObject.SetActive(true);
        UIButton LobbyBtn = ResultPanel.transform.FindChild("base/lobbyBtn").GetComponent<UIButton>();
        UIButton FortressBtn = ResultPanel.transform.FindChild("base/fortressBtn").GetComponent<UIButton>();
        EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
        EventDelegate.Add(FortressBtn.onClick, _BattleManager.SelectTowerFortressBtn);

        ResultPanel.transform.FindChild("SuccessTower").gameObject.SetActive(false);
        ResultPanel.transform.FindChild("FailureTower").gameObject.SetActive(false);
        ResultPanel.transform.FindChild("SuccessFortress").gameObject.SetActive(true);
        ResultPanel.transform.FindChild("FailureFortress").gameObject.SetActive(false);

        // The fortress layout keeps its reward box under Data/reward, one level deeper than the
        // tower layout.
        Transform reward = ResultPanel.transform.FindChild("SuccessFortress");
        Transform blackBox = reward.FindChild("Data/reward");
        UILabel rewardTwr = blackBox.FindChild("text").GetComponent<UILabel>();
        
            RewardValueDesc rData = EndTowerRushCombatResult.clrReward;
            if (rData != null)
            {

                string rewardIconNameTwr = string.Empty;
                string rewardValue = string.Empty;
                ManagerCS.instance.SetRewardIcon(blackBox, ref rewardIconNameTwr, ref rewardValue, rData.type, rData.v1, rData.v2, rData.v3);
                rewardTwr.text = rewardValue;
            }
        
        SoundPlay.instance.Play(2006, SOUND_TYPE.EFFECT_TYPE);
    }

    /// <summary>
    /// Tween callback for the first-clear gold count. The float is cut to an int, so 99.7 shows as
    /// 99.
    /// </summary>
    void UpdateTweenGoldValueFirst(float value)
    {
        FirstSuccessPanel.transform.FindChild("Gold").GetComponent<UILabel>().text = ((int)value).ToString();
    }

    /// <summary>
    /// Tween callback that shows seconds as "mm : ss". 75.9 is cut to 75 and shows "01 : 15".
    /// </summary>
    void UpdateTweenTimeValueFirst(float value)
    {
        TimeSpan time = new TimeSpan(0, 0, (int)value);
        FirstSuccessPanel.transform.FindChild("Time").GetComponent<UILabel>().text = time.Minutes.ToString("00") + " : " + time.Seconds.ToString("00");
    }

    /// <summary>
    /// Same as UpdateTweenGoldValueFirst, but writes to SuccessPanel.
    /// </summary>
    void UpdateTweenGoldValue(float value)
    {
        SuccessPanel.transform.FindChild("Gold").GetComponent<UILabel>().text = ((int)value).ToString();
    }

    /// <summary>
    /// Same time format as UpdateTweenTimeValueFirst, but writes to SuccessPanel.
    /// </summary>
    void UpdateTweenTimeValue(float value)
    {
        TimeSpan time = new TimeSpan(0, 0, (int)value);
        SuccessPanel.transform.FindChild("Time").GetComponent<UILabel>().text = time.Minutes.ToString("00") + " : " + time.Seconds.ToString("00");
    }

    /// <summary>
    /// Called by name from the DEFENSE_END iTween with the current value. It looks the label up on
    /// every call, cuts the value to an int and groups it, so 2400.6 shows 2,400.
    /// </summary>
    void UpdateDefenseTotalScore(float val)
    {
        UILabel score = ResultPanel.transform.FindChild("Success/total/label").GetComponent<UILabel>();
        score.text = ((int)val).ToString("#,##0");
    }

    /// <summary>
    /// Win/lose animation. It picks the Success or Failure child, fills stage name and clear time
    /// per game type, and shows the stamp and stars on a win. It then waits, hides the panel and
    /// moves on to the next state for the mode.
    /// </summary>
    private IEnumerator StartResultAni()
    {
        ResultAniPanel.SetActive(true);
        Transform AniPanel = null;

        // Exactly one of the two children is active, and AniPanel points at it so the record,
        // stamp and star lookups below use the right layout.
        ResultAniPanel.transform.FindChild("Success").gameObject.SetActive(isSuccess);
        ResultAniPanel.transform.FindChild("Failure").gameObject.SetActive(!isSuccess);

        if (isSuccess)
        {
            AniPanel = ResultAniPanel.transform.FindChild("Success");
        }
        else
        {
            AniPanel = ResultAniPanel.transform.FindChild("Failure");
        }

        UILabel stage = ResultAniPanel.transform.FindChild("stage_anchor/stage").GetComponent<UILabel>();                //--- stage ---
        UILabel record = AniPanel.transform.FindChild("record").GetComponent<UILabel>();                                //--- record ---

        // 시간, 신기록, 별
        int min = 0;
        int sec = 0;
        int starGrade = 0;
        bool newRecord = false;
        // Clear time splits into minutes and seconds; 135 seconds gives 2 and 15. Tower rush and
        // PvP fill nothing, so their record shows 0 and 0 and the stage label keeps its text.
        switch(ManagerCS.instance.GameType)
        {
            case GAME_TYPE.ADVENTURE_GAME_TYPE:
            case GAME_TYPE.EVENT_GAME_TYPE:
                min = EndDungeonResult.clrtimesecs / 60;
                sec = EndDungeonResult.clrtimesecs % 60;

                if(ManagerCS.instance.GameType == GAME_TYPE.ADVENTURE_GAME_TYPE)
                {
                    // Adventure stages are looked up in the world map table by SelectStageIdx,
                    // event stages in the event dungeon table; both show the name followed by the
                    // explanation.
                    AdventureLevelBaseInfo mapinfo = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(ManagerCS.instance.SelectStageIdx);
                    stage.text = mapinfo.name + " " + mapinfo.explain;
                }
                else if(ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
                {
                    EventDungeonDesc mapinfo = TableManagerCS.instance.EventDungeonTable.Find(ManagerCS.instance.SelectEventStageIdx);
                    stage.text = mapinfo.name + " " + mapinfo.explain;
                }

                starGrade = EndDungeonResult.starGrade;
                newRecord = EndDungeonResult.bNewRecord;
                break;
            case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
                min = EndVortexDungeonResult.clrtimesecs / 60;
                sec = EndVortexDungeonResult.clrtimesecs % 60;

                // Group and level are matched by index. A missing row leaves its half of the label
                // empty instead of failing.
                VortexDungeonTable.GroupInfo group = TableManagerCS.instance.VortexDungeonTable.groupList.Find(row => row.gIdx == ManagerCS.instance.SelectVortexgIdx);
                VortexDungeonTable.LevelInfo level = TableManagerCS.instance.VortexDungeonTable.levelList.Find(row => row.lIdx == ManagerCS.instance.SelectVortexlIdx);

                string grouptext = string.Empty;
                string leveltext = string.Empty;
                if(group != null)
                {
                    grouptext = SSLocalization.Format("specialDungeon", group.titleCSV);
                }
                if(level != null)
                {
                    leveltext = SSLocalization.Format("specialDungeon", level.difficult_CSV);
                }

                stage.text = grouptext + " " + leveltext;
                starGrade = EndVortexDungeonResult.starGrade;
                break;
            case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
                min = EndTwistDungeonResult.clrtimesecs / 60;
                sec = EndTwistDungeonResult.clrtimesecs % 60;

                // Stage counter "cur/max", where cur is the 1-based scene. When the last scene's
                // boss map has towertype above 4, that scene is left out of max, and on that last
                // scene cur drops by one as well. With 5 scenes and scene index 4, the label shows
                // 4 of 4.
                int cur = ManagerCS.instance.CurrentSceneNumber + 1;
                int max = ManagerCS.instance.MaxSceneNumber;
                if(ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.MaxSceneNumber - 1].bossmap.towertype > 4)
                {
                    max--;

                    if(ManagerCS.instance.CurrentSceneNumber + 1 == ManagerCS.instance.MaxSceneNumber)
                    {
                        cur -= 1;
                    }
                }

                stage.text = SSLocalization.Format("InScenario", 78, cur, max);
                starGrade = EndTwistDungeonResult.starGrade;
                newRecord = false;
                break;
            case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
                min = EndAwakenSpecialDungeonResult.clrtimesecs / 60;
                sec = EndAwakenSpecialDungeonResult.clrtimesecs % 60;

                var groupInfo = TableManagerCS.instance.AwakeningDungeonTable.dungeongroup.Find(row => row.dungeon_group == ManagerCS.instance.SelectAwakenSpecialDungeonData.dungeon_group);
                // The stage label combines the group title from the awakening table with the
                // selected stage number.
                stage.text = SSLocalization.Format("specialDungeon", 209, TableManagerCS.instance.AwakeningDungeonTable.GetCSVToString(groupInfo.title_csv), ManagerCS.instance.SelectAwakenSpecialDungeonData.stageno);

                // Awakening modes always show three stars and no new-record stamp, whatever the
                // result holds.
                starGrade = 3;
                newRecord = false;
                break;
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                min = EndSuperAwakenSpecialDungeonResult.clrtimesecs / 60;
                sec = EndSuperAwakenSpecialDungeonResult.clrtimesecs % 60;

                var groupInfo2 = TableManagerCS.instance.SuperAwakeningDungeonTable.dungeongroup.Find(row => row.dungeon_group == ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.dungeon_group);
                stage.text = SSLocalization.Format("specialDungeon", 209, TableManagerCS.instance.SuperAwakeningDungeonTable.GetCSVToString(groupInfo2.title_csv), ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.stageno);

                starGrade = 3;
                newRecord = false;
                break;
            case GAME_TYPE.TOWERRUSH_GAME_TYPE:
                break;
            case GAME_TYPE.PVP_GAME_TYPE:
                break;
        }

        // The record line is filled for every type, so tower rush and PvP show a zero time here.
        record.text = SSLocalization.Format("TowerIngame", 12, min, sec);

        AniPanel.gameObject.SetActive(true);        // --- success / failure ---

        if (isSuccess)
        {
            GameObject stamp = AniPanel.transform.FindChild("stamp").gameObject;
            GameObject[] star = new GameObject[3];
            star[0] = AniPanel.transform.FindChild("star/1").gameObject;
            star[1] = AniPanel.transform.FindChild("star/2").gameObject;
            star[2] = AniPanel.transform.FindChild("star/3").gameObject;

            //--- new record ---
            if (newRecord)
            {
                // The stamp sound is delayed 2.1 seconds, after the star sounds.
                StartCoroutine(SoundPlayDelay(2028, 2.1f));
                stamp.SetActive(true);
            }
            else
            {
                stamp.SetActive(false);
            }

            //--- star ---
            for(int i = 0; i < star.Length; ++i)
            {
                // All stars are switched off first, so a lower grade than last time does not leave
                // extra stars lit.
                star[i].SetActive(false);
            }

            float[] waittime = new float[] { 0.3f, 0.6f, 0.9f };
            for (int i = 0; i < starGrade; ++i)
            {
                // Star i lights at once, but its sound plays after waittime[i], giving beats at
                // 0.3, 0.6 and 0.9 seconds. starGrade must stay between 0 and 3, since both arrays
                // have three entries.
                StartCoroutine(SoundPlayDelay(2026, waittime[i]));
                star[i].SetActive(true);
            }
        }

        //--- success ---
        if (isSuccess)
        {
            // A new record waits 2.5 seconds instead of 2, which leaves time for the stamp sound
            // that starts at 2.1 seconds.
            yield return new WaitForSeconds(newRecord ? 2.5f : 2f);
        }
        //--- failure ---
        else
        {
            // A loss has no stars or stamp, so it waits only 1.5 seconds.
            yield return new WaitForSeconds(1.5f);
        }

        ResultAniPanel.SetActive(false);

        // Next step per mode. Dungeon modes go straight to the reward screen, awakening modes go
        // to the card pick only after a win, and tower rush and PvP stop here.
        switch(ManagerCS.instance.GameType)
        {
            case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
            case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
            case GAME_TYPE.ADVENTURE_GAME_TYPE:
            case GAME_TYPE.EVENT_GAME_TYPE:
                SetState(ResultState.RESULT_REWARD);
                break;
            case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
                if(isSuccess)
                {
                    SetState(ResultState.AWAKEN_SPECIALDUNGEON_REWARD_ANI);
                }
                else
                {
                    SetState(ResultState.RESULT_REWARD);
                }
                break;
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                if(isSuccess)
                {
                    SetState(ResultState.SUPER_AWAKEN_SPECIALDUNGEON_REWARD_ANI);
                }
                else
                {
                    SetState(ResultState.RESULT_REWARD);
                }
                break;
            case GAME_TYPE.TOWERRUSH_GAME_TYPE:
                break;
            case GAME_TYPE.PVP_GAME_TYPE:
                break;
        } 
    }

    /// <summary>
    /// Reward screen. It first fills the result panel for the mode and collects popup rewards with
    /// v1 above 0. It then shows the popup, animates the icons in, and either closes it for the
    /// macro or waits for a tap.
    /// </summary>
    private IEnumerator StartResultReward()
    {
        //--- 튜토리얼 처리 ---
        if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.ScenarioMode)
        {
            // A held scenario tutorial is released here too, since this step can be reached
            // without passing through the RESULT state.
            TutorialManager.instance.bHold = false;
            TutorialManager.instance.CheckBattleTutorial(_BattleManager);
        }

        List<RewardValueDesc> popupRewards = new List<RewardValueDesc>();

        switch(ManagerCS.instance.GameType)
        {
            case GAME_TYPE.ADVENTURE_GAME_TYPE:
            case GAME_TYPE.EVENT_GAME_TYPE:
                ResultAniPanel.SetActive(false);
                RewardPanel.SetActive(false);
                ResultPanel.SetActive(true);
                SetResultData(isSuccess);
                SetUI(isSuccess);

                // curHeroList and petAddReward are set per mode here and read later by
                // StartEXPGauge and SetRewardIcon.
                curHeroList = EndDungeonResult.playedHeroes;
                petAddReward = EndDungeonResult.PASRewards;

                // Entries with v1 of 0 or below are left out. For item types v1 is the item id, so
                // those stay in whenever the id is positive.
                for (int nIdx = 0; nIdx < EndDungeonResult.mainRewards.Count; ++nIdx)
                {
                    if (EndDungeonResult.mainRewards[nIdx].v1 > 0)
                    {
                        popupRewards.Add(EndDungeonResult.mainRewards[nIdx]);
                    }
                }
                break;
            case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
                ResultAniPanel.SetActive(false);
                RewardPanel.SetActive(false);
                ResultPanel.SetActive(true);
                SetDimensionDungeonResultData(isSuccess);
                SetDimensionDungeonUI(isSuccess);
                curHeroList = EndVortexDungeonResult.playedHeroes;
                petAddReward = EndVortexDungeonResult.PASRewards;
                // 보상 설정
                for (int nIdx = 0; nIdx < EndVortexDungeonResult.mainRewards.Count; ++nIdx)
                {
                    if (EndVortexDungeonResult.mainRewards[nIdx].v1 > 0)
                    {
                        popupRewards.Add(EndVortexDungeonResult.mainRewards[nIdx]);
                    }
                }
                break;
            case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
                ResultAniPanel.SetActive(false);
                RewardPanel.SetActive(false);
                ResultPanel.SetActive(true);
                SetTwistDungeonResultData();
                SetTwistDungeonUI();
                // Twist heroes come from ManagerCS, and no pet bonus applies in this mode.
                curHeroList = ManagerCS.instance.TwistPlayedHeroes;
                petAddReward = null;

                // Sorts twist rewards so consumable items come first, gold next and other types
                // after them. Two consumables or two golds compare by v1, and a pair whose second
                // entry is PieceItem also compares by v1.
                ManagerCS.instance.TwistRewards_List.Sort(delegate(RewardValueDesc x, RewardValueDesc y)
                {
                    if (x.type == RewardType.ConsumableItem)
                    {
                        if (y.type == RewardType.ConsumableItem)
                        {
                            return x.v1.CompareTo(y.v1);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else if (x.type == RewardType.Gold)
                    {
                        if (y.type == RewardType.Gold)
                        {
                            return x.v1.CompareTo(y.v1);
                        }
                        else if (y.type == RewardType.ConsumableItem)
                        {
                            return 1;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (y.type == RewardType.PieceItem)
                        {
                            return x.v1.CompareTo(y.v1);
                        }
                        else
                        {
                            return 1;
                        }
                    }
                });
                // The sorted list is filtered like the others, so only entries with positive v1
                // reach the popup.
                for (int nIdx = 0; nIdx < ManagerCS.instance.TwistRewards_List.Count; ++nIdx)
                {
                    if (ManagerCS.instance.TwistRewards_List[nIdx].v1 > 0)
                    {
                        popupRewards.Add(ManagerCS.instance.TwistRewards_List[nIdx]);
                    }
                }
                break;
            case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
                // First pass after an awakening win: sends the chosen card index and leaves the
                // coroutine. NetworkRev stores the server's clear reward, sets bRewardSelect and
                // starts this coroutine again, and that second pass skips this block.
                if(isSuccess && !bRewardSelect)
                {
                    packet.Clear();
                    packet.Add(ManagerCS.instance.AwakenSpecialDungeonChooseCardIdx);
                    NetworkCS.instance.Connect(PacketType.AwakeningDungeon_ChooseClrRewardsRequestParameter, packet, RevDelegate);
                    StartCoroutine(NetworkRev(PacketType.AwakeningDungeon_ChooseClrRewardsRequestParameter));
                    yield break;
                }

                if(!isSuccess)
                {
                    // 진 경우 clrreward 리셋
                    ManagerCS.instance.AwakenSpecialDungeonClrReward.Clear();
                }

                // Reached on a loss, or on the second pass after the server has answered.
                ResultAniPanel.SetActive(false);
                RewardPanel.SetActive(false);
                ResultPanel.SetActive(true);
                SetAwakenSpecialDungeonResultData(isSuccess);
                SetAwakenSpecialDungeonUI(isSuccess);
                // Awakening heroes come from the special dungeon companion list that
                // SetAwakenSpecialDungeonResultData also reads.
                curHeroList = ManagerCS.instance.SpecialDungeonHeroCompanionList;
                petAddReward = EndAwakenSpecialDungeonResult.PASRewards;

                // Only the first clear reward goes into the popup, and only when its v1 is
                // positive; the main rewards follow it.
                if(ManagerCS.instance.AwakenSpecialDungeonClrReward != null && 0 < ManagerCS.instance.AwakenSpecialDungeonClrReward.Count)
                {
                    if(ManagerCS.instance.AwakenSpecialDungeonClrReward[0].v1 > 0)
                    {
                        popupRewards.Add(ManagerCS.instance.AwakenSpecialDungeonClrReward[0]);
                    }
                }

                for (int nIdx = 0; nIdx < EndAwakenSpecialDungeonResult.mainRewards.Count; ++nIdx)
                {
                    if (EndAwakenSpecialDungeonResult.mainRewards[nIdx].v1 > 0)
                    {
                        popupRewards.Add(EndAwakenSpecialDungeonResult.mainRewards[nIdx]);
                    }
                }
                break;
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                // Super-awakening version of the choose request, with its own packet type and
                // chosen index.
                if(isSuccess && !bRewardSelect)
                {
                    packet.Clear();
                    packet.Add(ManagerCS.instance.SuperAwakenSpecialDungeonChooseCardIdx);
                    NetworkCS.instance.Connect(PacketType.SuperAwakeningDungeon_ChooseClrRewardsRequestParameter, packet, RevDelegate);
                    StartCoroutine(NetworkRev(PacketType.SuperAwakeningDungeon_ChooseClrRewardsRequestParameter));
                    yield break;
                }

                if(!isSuccess)
                {
                    // 진 경우 clrreward 리셋
                    ManagerCS.instance.SuperAwakenSpecialDungeonClrReward.Clear();
                }

                ResultAniPanel.SetActive(false);
                RewardPanel.SetActive(false);
                ResultPanel.SetActive(true);
                // Same panel setup as the awakening branch, using the super-awakening result and
                // clear reward.
                SetSuperAwakenSpecialDungeonResultData(isSuccess);
                SetSuperAwakenSpecialDungeonUI(isSuccess);
                curHeroList = ManagerCS.instance.SpecialDungeonHeroCompanionList;
                petAddReward = EndSuperAwakenSpecialDungeonResult.PASRewards;

                if(ManagerCS.instance.SuperAwakenSpecialDungeonClrReward != null && 0 < ManagerCS.instance.SuperAwakenSpecialDungeonClrReward.Count)
                {
                    if(ManagerCS.instance.SuperAwakenSpecialDungeonClrReward[0].v1 > 0)
                    {
                        popupRewards.Add(ManagerCS.instance.SuperAwakenSpecialDungeonClrReward[0]);
                    }
                }

                for (int nIdx = 0; nIdx < EndSuperAwakenSpecialDungeonResult.mainRewards.Count; ++nIdx)
                {
                    if (EndSuperAwakenSpecialDungeonResult.mainRewards[nIdx].v1 > 0)
                    {
                        popupRewards.Add(EndSuperAwakenSpecialDungeonResult.mainRewards[nIdx]);
                    }
                }
                break;
            case GAME_TYPE.TOWERRUSH_GAME_TYPE:
                break;
            case GAME_TYPE.PVP_GAME_TYPE:
                break;
        }

        // Waits 0.5 seconds before the popup appears, and another 0.5 seconds before icons are
        // added.
        yield return new WaitForSeconds(0.5f);

        // "noitem" is shown only when nothing was collected. The tap hint stays hidden until the
        // icons have finished.
        ResultRewardPanel.transform.FindChild("Popup/noitem").gameObject.SetActive(popupRewards.Count == 0);
        ResultRewardPanel.transform.FindChild("Popup/touch").gameObject.SetActive(false);
        ResultRewardPanel.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        GameObject ResultRewardGrid = ResultRewardPanel.transform.FindChild("Popup/Scroll View/Grid").gameObject;

        if (popupRewards.Count > 0)
        {
            SoundPlay.instance.Play(2006, SOUND_TYPE.EFFECT_TYPE);
            // The icon prefab is loaded once and copied for each reward; null entries are skipped.
            GameObject icon = (GameObject)Resmanager.Load("UI/Icon/Icon_ResultReward", "prefab");

            for (int i = 0; i < popupRewards.Count; ++i)
            {
                if (popupRewards[i] != null)
                {
                    GameObject obj = NGUITools.AddChild(ResultRewardGrid, icon);
                    // Icons start at zero scale so that the tween below grows them in.
                    obj.transform.localScale = Vector3.zero;
                    SetRewardIcon(obj.GetComponent<IconManage>(), popupRewards[i], petAddReward);

                    // The event ribbon is used only for hero materials when special dungeon entry
                    // info exists, and then follows bADEvent; every other icon has it switched
                    // off.
                    if (ManagerCS.instance.EnterSpecialDungeonsInfo != null && popupRewards[i].type == RewardType.HeroMaterial )
                    {
                        obj.transform.FindChild("back/event_ribon").gameObject.SetActive(ManagerCS.instance.EnterSpecialDungeonsInfo.bADEvent);
                    }
                    else
                    {
                        obj.transform.FindChild("back/event_ribon").gameObject.SetActive(false);

                    }

                    TweenScale tween = obj.AddComponent<TweenScale>();
                    tween.from = Vector3.zero;
                    tween.to = Vector3.one;
                    tween.duration = 0.2f;
                    // Each icon grows over 0.2 seconds and starts 0.2 seconds after the one
                    // before, so icon 3 starts at 0.6 seconds.
                    tween.delay = 0.2f * i;
                    tween.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 2f, 2f));
                }
            }
        }

        // The grid is repositioned after all icons are added, so they are laid out while still at
        // zero scale.
        ResultRewardGrid.GetComponent<UIGrid>().Reposition();

        // Waits for the last icon to finish. With 4 rewards the last one starts at 0.6 seconds and
        // ends at 0.8, and the wait is 1.0 second.
        yield return new WaitForSeconds(0.2f * popupRewards.Count + 0.2f);

        if (ManagerCS.instance.MacroSystem.isRunning)
        {
            // The macro closes the popup itself and reports the dungeon end with the win flag.
            CloseRewardPopup();
            ManagerCS.instance.MacroDungeonEnd(isSuccess);
        }
        else
        {
            //--- 터치 메시지 ---
            ResultRewardPanel.transform.FindChild("Popup/touch").gameObject.SetActive(true);
            // Otherwise the Back trigger closes the popup. EventDelegate.Set replaces any handler
            // left from an earlier run.
            EventDelegate.Set(ResultRewardPanel.transform.FindChild("Back").GetComponent<UIEventTrigger>().onClick, CloseRewardPopup);
        }
    }

    /// <summary>
    /// Folds main rewards into the pet bonus list, walking backwards so that removing an entry does
    /// not skip the next one. Gold adds its v1 to the first pet Gold entry; a PieceItem adds its v2
    /// count to the pet entry with the same item id. Matched main entries are removed and pet
    /// entries are changed in place, so main Gold 100 and pet Gold 20 leave pet Gold 120 and no
    /// Gold in main.
    /// </summary>
    private void AddPetReward(ref List<RewardValueDesc> _main, ref List<RewardValueDesc> _pet)
    {
        RewardValueDesc tmp_main = null;
        RewardValueDesc tmp_pet = null;
        for (int i = _main.Count - 1; i >= 0; --i)
        {
            switch (_main[i].type)
            {
                case RewardType.Gold:
                    tmp_main = _main[i];
                    tmp_pet = _pet.Find(row => row.type == tmp_main.type);
                    if (tmp_pet != null)
                    {
                        tmp_pet.v1 += tmp_main.v1;
                        _main.Remove(tmp_main);
                    }
                    break;
                case RewardType.PieceItem:
                    tmp_main = _main[i];
                    tmp_pet = _pet.Find(row => row.type == tmp_main.type && row.v1 == tmp_main.v1);
                    if (tmp_pet != null)
                    {
                        tmp_pet.v2 += tmp_main.v2;
                        _main.Remove(tmp_main);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Closing the popup starts the EXP gauge step.
    /// </summary>
    private void CloseRewardPopup()
    {
        ResultRewardPanel.SetActive(false);
        StartCoroutine(StartEXPGauge());
    }

    /// <summary>
    /// Writes the new player and hero levels and exp into the rows and starts their animation. It
    /// then waits in proportion to the largest level gain before showing the level-up popup or the
    /// buttons.
    /// </summary>
    private IEnumerator StartEXPGauge()
    {
        int maxLvGap = 0;
        int LvGap = 0;

        PlayerInfo.n_level = ManagerCS.instance.curPlayerLevelStatus.curLv;
        PlayerInfo.n_exp = ManagerCS.instance.curPlayerLevelStatus.curExp;
        // SETDATA is set after the new values are written, so the row animates from the p_ values
        // written earlier to these n_ values.
        PlayerInfo.SetPlayerResultState(PlayerResult.PlayerResultState.SETDATA);

        // A gap only raises maxLvGap, which starts at 0, so a lower level never shortens the wait.
        LvGap = PlayerInfo.n_level - PlayerInfo.p_level;

        if (maxLvGap < LvGap)
        {
            maxLvGap = LvGap;
        }

        for (int i = 0; i < 5; ++i)
        {
            // Five slots are read directly, and each non-blank slot i reads curHeroList[i].
            if (TeamInfo[i].b_blank == false)
            {
                TeamInfo[i].n_level = curHeroList[i].lv;
                TeamInfo[i].n_exp = curHeroList[i].exp;
                TeamInfo[i].SetHeroResultState(PetResult.PetResultState.SETDATA);

                LvGap = TeamInfo[i].n_level - TeamInfo[i].p_level;

                if (maxLvGap < LvGap)
                {
                    maxLvGap = LvGap;
                }
            }
        }

        float delayTime = 0f;
        // The wait is 0.1 seconds per level of the largest gain plus 0.2; a hero going from level
        // 10 to 13 gives 0.5 seconds.
        delayTime += (maxLvGap * 0.1f) + 0.2f;

        yield return new WaitForSeconds(delayTime);

        // bPlayerLvUp is checked here and again inside CheckPlayerLevel, which clears it.
        if (ManagerCS.instance.bPlayerLvUp)
        {
            CheckPlayerLevel();
        }
        else
        {
            SetResultButtonUI();
        }
    }

    /// <summary>
    /// Shows the buttons for the current mode, then runs the tutorial, guide-quest and mission
    /// notices. It is called directly when there is no level-up, or as the level-up popup's
    /// callback.
    /// </summary>
    private void SetResultButtonUI()
    {
        //--- Button ---

        switch(ManagerCS.instance.GameType)
        {
            // Adventure shows all seven common buttons, then hides some depending on the outcome.
            case GAME_TYPE.ADVENTURE_GAME_TYPE:
                RestartBtn.gameObject.SetActive(true);
                EnterBtn.gameObject.SetActive(true);
                NextBtn.gameObject.SetActive(true);
                BeforeBtn.gameObject.SetActive(true);
                LobbyBtn.gameObject.SetActive(true);
                TeamBtn.gameObject.SetActive(true);
                EquipBtn.gameObject.SetActive(true);

                if (isSuccess)
                {
                    // After a win, Next is hidden once the stage is at or beyond canMaxLv.
                    if(ManagerCS.instance.SelectStageIdx >= NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv)
                    {
                        NextBtn.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // After a loss, Before is hidden on the first scenario stage, and the help
                    // object appears while the highest cleared level is below the fixed limit.
                    if(ManagerCS.instance.SelectStageIdx == GameConstraints.ScenarioMinStage)
                    {
                        BeforeBtn.gameObject.SetActive(false);
                    }

                    int MaxClearLv = NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel;
                    if(MaxClearLv < 216)
                    {
                        FailHelpObj.SetActive(true);
                    }
                }

                // Asks for the shop-button tutorial every time an adventure result reaches this
                // point; TutorialManager decides whether it runs.
                TutorialManager.instance.StartTutorial(Tutorials.TutorialID.StartLeadShopButtonTouch);
                break;
            case GAME_TYPE.EVENT_GAME_TYPE:
                RestartBtn.gameObject.SetActive(true);
                LobbyBtn.gameObject.SetActive(true);
                TeamBtn.gameObject.SetActive(true);
                EquipBtn.gameObject.SetActive(true);
                break;
            case GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE:
                RestartBtn.gameObject.SetActive(true);
                DimensionDungeonBtn.gameObject.SetActive(true);
                LobbyBtn.gameObject.SetActive(true);
                TeamBtn.gameObject.SetActive(true);
                EquipBtn.gameObject.SetActive(true);
                break;
            case GAME_TYPE.TWISTDUNGEON_GAME_TYPE:
                RestartBtn.gameObject.SetActive(true);
                TwistDungeonBtn.gameObject.SetActive(true);
                LobbyBtn.gameObject.SetActive(true);
                TeamBtn.gameObject.SetActive(true);
                EquipBtn.gameObject.SetActive(true);
                break;
            case GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE:
                RestartBtn.gameObject.SetActive(true);
                AwakenSpecialDungeonBtn.gameObject.SetActive(true);
                LobbyBtn.gameObject.SetActive(true);
                TeamBtn.gameObject.SetActive(true);
                EquipBtn.gameObject.SetActive(true);
                break;
            case GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE:
                RestartBtn.gameObject.SetActive(true);
                SuperAwakenSpecialDungeonBtn.gameObject.SetActive(true);
                LobbyBtn.gameObject.SetActive(true);
                TeamBtn.gameObject.SetActive(true);
                EquipBtn.gameObject.SetActive(true);
                break;
        }

        //--- 매크로 스탑 ---
        if (TutorialManager.instance.CurrentTutorial != Tutorials.TutorialID.None)
        {
            // Any active tutorial stops the macro and skips the guide-quest and mission notices
            // below.
            ManagerCS.instance.MacroStop();
            return;
        }

        //--- 신규 가이드 UI@@ ---
        bool bRenewalGuideQuestUpdateVal = ManagerCS.instance.RenewalGuideQuestUpdate();
        // The mission notice is shown only when RenewalGuideQuestUpdate returns false, so the two
        // never appear together here.
        if (!bRenewalGuideQuestUpdateVal)
        {
            //--- mission notice ---
            ManagerCS.instance.MissionNoticePopup();
        }
    }

    /// <summary>
    /// Clears bPlayerLvUp first so the popup shows only once. If the new level starts a guide-line
    /// tutorial, the macro stops and closing the popup goes to the lobby; otherwise it continues to
    /// SetResultButtonUI. A tracker event is sent in both cases.
    /// </summary>
    void CheckPlayerLevel()
    {
        if (ManagerCS.instance.bPlayerLvUp)
        {
            ManagerCS.instance.bPlayerLvUp = false;

            //--- 유저 레벨 업 팝업 ---
            if (ManagerCS.instance.CheckGuideLineTutorial(ManagerCS.instance.curPlayerLevelStatus.curLv))
            {
                ManagerCS.instance.MacroStop();
                PopupManager.instance.MakeUserLevelUPPopup(ManagerCS.instance.curPlayerLevelStatus.curLv,
                                                            ManagerCS.instance.playerLvUpReward_Dia,
                                                            ManagerCS.instance.playerLvUpReward_Key,
                                                            _BattleManager.SelectLobbyBtn);
            }
            else
            {
                PopupManager.instance.MakeUserLevelUPPopup(ManagerCS.instance.curPlayerLevelStatus.curLv,
                                                            ManagerCS.instance.playerLvUpReward_Dia,
                                                            ManagerCS.instance.playerLvUpReward_Key,
                                                            SetResultButtonUI);
            }

            // The tracker call reports failure through the out parameter, which is not checked
            // here.
            C2SModule.Parameter param = new C2SModule.Parameter();
            param["event"] = "UserLv3";
            C2SModule.Error error;
            C2SModule.Tracker.SendEvent(param, out error);
        }
    }

    /// <summary>
    /// Puts every card in START and starts the countdown after a 2 second delay.
    /// </summary>
    void StartCardAni()
    {
        for (int i = 0; i < Card.Length; i++)
        {
            Card[i].GetComponent<Cardani>().SetCardState(CardState.START);
        }

        StartCoroutine(AutoSelectCard(2f));
    }

    /// <summary>
    /// Awakening variant: also opens RewardPanel, which the ordinary deal does not, and uses a 1
    /// second delay.
    /// </summary>
    void StartAwakenSpecialDungeonCardAni()
    {
        RewardPanel.SetActive(true);
        for (int i = 0; i < Card.Length; i++)
        {
            Card[i].GetComponent<Cardani>().SetCardState(CardState.START);
        }

        StartCoroutine(AutoSelectCard(1f));
    }

    //--- Super Awaken Special Dungeon Effect Start ---

    void StartSuperAwakenSpecialDungeonCardAni()
    {
        // Same as the awakening variant, for super-awakening dungeons.
        RewardPanel.SetActive(true);
        for (int i = 0; i < Card.Length; i++)
        {
            Card[i].GetComponent<Cardani>().SetCardState(CardState.START);
        }

        StartCoroutine(AutoSelectCard(1f));
    }

    //--- Super Awaken Special Dungeon Effect End ---

    void StartVortexCardAni()
    {
        // Vortex cards: START on every card with a 1 second delay, and RewardPanel left as it is.
        for (int i = 0; i < Card.Length; i++)
        {
            Card[i].GetComponent<Cardani>().SetCardState(CardState.START);
        }

        StartCoroutine(AutoSelectCard(1f));
    }

    /// <summary>
    /// Countdown before an automatic pick. It hides the counter for _remain seconds, then counts
    /// down from 5, or from the macro's CardSelectCount with the counter kept hidden. Time adds up
    /// per frame and 1 is taken off per step, so a 1.3 second frame carries 0.3 forward. At 0 it
    /// picks for the player unless a card was already opened.
    /// </summary>
    private IEnumerator AutoSelectCard(float _remain)
    {
        UILabel count = transform.FindChild("Reward/count").GetComponent<UILabel>();
        count.gameObject.SetActive(false);
        yield return new WaitForSeconds(_remain);
        count.gameObject.SetActive(true);

        bool _repeat = true;
        float _time = 0;
        int _cnt = 5;
        if (ManagerCS.instance.MacroSystem.isRunning)
        {
            count.gameObject.SetActive(false);
            _cnt = ManagerCS.instance.MacroSystem.CardSelectCount;
        }

        // The "Label" child shows a localized line with the count, while the count label itself
        // shows the bare number.
        transform.FindChild("Reward/count/Label").GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 68, _cnt);
        count.GetComponent<UILabel>().text = string.Format("{0}", _cnt);

        while (_repeat)
        {
            _time += Time.deltaTime;

            if (_time >= 1)
            {
                _time -= 1;
                _cnt--;
                count.GetComponent<UILabel>().text = string.Format("{0}", _cnt);
                transform.FindChild("Reward/count/Label").GetComponent<UILabel>().text = SSLocalization.Format("InScenario", 68, _cnt);
            }

            // The count can reach 0 and stop in the same frame it drops; the counter is hidden
            // then.
            if (_cnt <= 0)
            {
                _repeat = false;
                count.gameObject.SetActive(false);
            }

            yield return null;
        }

        // SelectCard sets bOpen, so a click during the countdown cancels the auto pick, but the
        // loop itself still runs down to 0.
        if (!bOpen)
        {
            SelectCard(true, true);
        }
    }

    //자주 사용하는 함수는 Update() 대신 Delegate OnClick(), OnClose..., 등을 사용하자. 
    //프로필링 참고하면 함수 하나 호출해도 GC, CPU 많이 먹으므로 조심해야한다. 
    public void DelegateSelectCard()
    {
        // Button handler for the cards. In the three card-deal states, only a click on a card
        // whose Cardani reports FLIPBACK1 goes through, and clicks on cards in any other state are
        // dropped. In other states every click goes on to SelectCard.
        if (State == ResultState.AWAKEN_SPECIALDUNGEON_REWARD_ANI 
            || State == ResultState.SUPER_AWAKEN_SPECIALDUNGEON_REWARD_ANI
            || State == ResultState.VORTEX_REWARD_ANI)
        {
            Transform go = UIButton.current.transform;
            if (go != null)
            {
                CardState _state = go.GetComponent<Cardani>().GetCardState();
                if (_state == CardState.FLIPBACK1)
                {
                    SelectCard(false, false);
                }
                return;
            }
        }

        SelectCard(false, false);
    }


    /// <summary>
    /// Marks that a card has been opened. It is set at the start of every SelectCard call, even
    /// when the state check then returns, and nothing in this class clears it.
    /// </summary>
    bool bOpen = false;
    /// <summary>
    /// Opens the chosen card and reveals the rest. A click uses the button name minus 1 as the
    /// index, and bCard gives 1. In the deal states it moves to REWARDSELECT without SetState and
    /// lists the awakening reward indexes; otherwise GetRandCard supplies the other cards' rewards.
    /// </summary>
    private void SelectCard(bool bCard, bool bAuto = false)
    {
        // The countdown is hidden first, whether the pick is a click or automatic.
        if (transform.FindChild("Reward/count").gameObject.activeSelf)
        {
            transform.FindChild("Reward/count").gameObject.SetActive(false);
        }
        bOpen = true;

        // Only the three deal states, REWARDSELECT and AGAINSELECT accept a pick. Any other state
        // returns here, after the counter has been hidden and bOpen set.
        if (State != ResultState.AWAKEN_SPECIALDUNGEON_REWARD_ANI 
            && State != ResultState.SUPER_AWAKEN_SPECIALDUNGEON_REWARD_ANI
            && State != ResultState.VORTEX_REWARD_ANI
            && State != ResultState.REWARDSELECT 
            && State != ResultState.AGAINSELECT)
        {
            return;
        }

        int idx = 0;

        if (bCard)
        {
            idx = 1;
        }
        else
        {
            // Card buttons are named "1", "2" and so on, so "3" gives index 2.
            idx = int.Parse(UIButton.current.name) - 1;
        }

        if (bAuto)
        {
            // An automatic pick replaces the index with Random.Range(0, 2), which returns only 0
            // or 1.
            int randCnt = UnityEngine.Random.Range(0, 2);
            idx = randCnt;
        }

        bool bVortexSetItem = false;

        List<int> cardlist = new List<int>();
        if (State != ResultState.AWAKEN_SPECIALDUNGEON_REWARD_ANI 
            && State != ResultState.SUPER_AWAKEN_SPECIALDUNGEON_REWARD_ANI
            && State != ResultState.VORTEX_REWARD_ANI)
        {
            // Ordinary path: the two rewards not at clrrewardindex, in random order, for the
            // unchosen cards.
            cardlist = GetRandCard(ManagerCS.instance.clrrewardindex);
        }
        else
        {
            // Written directly, so none of SetState's actions run for REWARDSELECT.
            State = ResultState.REWARDSELECT;

            // The awakening list is just 0 to Count - 1; the cards already show these rewards from
            // the Set*UI card setup.
            if(ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE)
            {
                for (int aidx = 0; aidx < ManagerCS.instance.awakenSpecialDungeonClrrewardList.Count; ++aidx)
                {
                    cardlist.Add(aidx);
                }
            }
            else if(ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
            {
                for(int sidx = 0; sidx < ManagerCS.instance.superAwakenSpecialDungeonClrrewardList.Count; ++sidx)
                {
                    cardlist.Add(sidx);
                }
            }
        }

        bool SetLowCard = false;
        int SetLowCardCount = 0;

        for (int i = 0; i < Card.Length; i++)
        {
            if (i == idx)
            {
                // The chosen card flips front, shows the pick effect and hides the panel's hint
                // label.
                FirstPickItem = i;
                Card[i].GetComponent<Cardani>().bSelected = true;
                Card[i].GetComponent<Cardani>().SetCardState(CardState.FLIPFRONT1);
                Card[i].transform.FindChild("pick_eff").gameObject.SetActive(true);
                RewardPanel.transform.FindChild("Label").gameObject.SetActive(false);

                if (State == ResultState.REWARDSELECT)
                {
                    if (ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE)
                    {
                    }
                    else if(ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
                    {
                    }
                    else if (bVortexSetItem)
                    {
                    }
                    else
                    {
                        // Ordinary path: the chosen card shows the reward at clrrewardindex.
                        Card[i].GetComponent<IconManage>().SetCardLabel(ManagerCS.instance.clrrewardrullets[ManagerCS.instance.clrrewardindex]);
                    }
                }
            }
            else
            {
                if (State == ResultState.REWARDSELECT)
                {
                    // The first card not chosen becomes the low card.
                    if (SetLowCard == false)
                    {
                        SetLowCard = true;
                        LowCardIdx = i;
                        Card[i].GetComponent<Cardani>().bLowCard = true;
                    }

                    // In awakening modes the first unchosen card moves the state to
                    // AGAIN_OR_DECISION and stores the pick. Since State is then no longer
                    // REWARDSELECT, later cards only get OPENALL1, and the closing REWARDSELECT
                    // branch does not run.
                    if(ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_AWAKEN_GAME_TYPE)
                    {
                        SetState(ResultState.AGAIN_OR_DECISION);
                        ManagerCS.instance.AwakenSpecialDungeonChooseCardIdx = idx;
                    }
                    else if(ManagerCS.instance.GameType == GAME_TYPE.SPECIALDUNGEON_SUPER_AWAKEN_GAME_TYPE)
                    {
                        SetState(ResultState.AGAIN_OR_DECISION);
                        ManagerCS.instance.SuperAwakenSpecialDungeonChooseCardIdx = idx;
                    }
                    else if (bVortexSetItem)
                    {
                        SetState(ResultState.AGAIN_OR_DECISION);
                        nSetItemVortexDungeonRewardSelectIdx = idx;
                    }
                    else
                    {
                        // Ordinary path: unchosen cards show the other rewards in GetRandCard
                        // order. With clrrewardindex 2, the chosen card shows reward 2 and the
                        // others show 0 and 1 in random order.
                        Card[i].GetComponent<IconManage>().SetCardLabel(ManagerCS.instance.clrrewardrullets[cardlist[SetLowCardCount]]);
                        SetLowCardCount += 1;
                    }
                }

                // Every unchosen card flips open, in any state.
                Card[i].GetComponent<Cardani>().SetCardState(CardState.OPENALL1);
            }
        }

        // SetState has no case for SELECTANI or AGAINSELECTANI, so these calls only record the
        // state.
        if (State == ResultState.REWARDSELECT)
        {
            SoundPlay.instance.Play(2025, SOUND_TYPE.EFFECT_TYPE);
            SetState(ResultState.SELECTANI);
        }
        else if (State == ResultState.AGAINSELECT)
        {
            SetState(ResultState.AGAINSELECTANI);
        }
    }

    /// <summary>
    /// Deals the cards again and hides the decision buttons.
    /// </summary>
    public void SelectAgain()
    {
        SetState(ResultState.AGAINANI);
        Btns.transform.FindChild("2").gameObject.SetActive(false);
    }

    /// <summary>
    /// Goes to the reward screen. Update calls it when the decision timer runs out, and for
    /// awakening modes this leads to sending the stored pick.
    /// </summary>
    public void SelectConfirm()
    {
        SetState(ResultState.RESULT_REWARD);
    }

    /// <summary>
    /// Waits 2.5 seconds, lights the pick effect on all cards, waits 0.5 seconds more and moves to
    /// DECISION, which shows the decision buttons.
    /// </summary>
    IEnumerator EXCardAnimation()
    {
        yield return new WaitForSeconds(1.5f);
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < Card.Length; i++)
        {
            Card[i].transform.FindChild("pick_eff").gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);
        SetState(ResultState.DECISION);
    }

    private void SetUI(bool bSuccess)
    {
        // The success or failure panel follows the isSuccess field.
        SuccessPanel.SetActive(isSuccess);
        Failure1Panel.SetActive(!isSuccess);

        // Adventure gets all seven handlers; event gets restart through SelectEventDungeonAgainBtn
        // plus lobby, team and equip; other game types get no handlers here.
        if(ManagerCS.instance.GameType == GAME_TYPE.ADVENTURE_GAME_TYPE)
        {
            EventDelegate.Add(RestartBtn.onClick, _BattleManager.SelectAgain);
            EventDelegate.Add(EnterBtn.onClick, _BattleManager.SelectWorldMapBtn);
            EventDelegate.Add(NextBtn.onClick, _BattleManager.SelectNextStage);
            EventDelegate.Add(BeforeBtn.onClick, _BattleManager.SelectPreStage);
            EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
            EventDelegate.Add(TeamBtn.onClick, _BattleManager.SelectTeamManagementBtn);
            EventDelegate.Add(EquipBtn.onClick, _BattleManager.SelectEquipBtn);
        }
        else if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
        {
            EventDelegate.Add(RestartBtn.onClick, _BattleManager.SelectEventDungeonAgainBtn);
            EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
            EventDelegate.Add(TeamBtn.onClick, _BattleManager.SelectTeamManagementBtn);
            EventDelegate.Add(EquipBtn.onClick, _BattleManager.SelectEquipBtn);
        }
    }

    private void SetDimensionDungeonUI(bool bSuccess)
    {
        SuccessPanel.SetActive(bSuccess);
        Failure1Panel.SetActive(!bSuccess);

        // Vortex handlers. The dimension button goes to SelectDimensionReady, and the rest match
        // the adventure wiring.
        EventDelegate.Add(RestartBtn.onClick, _BattleManager.SelectAgain);
        EventDelegate.Add(DimensionDungeonBtn.onClick, _BattleManager.SelectDimensionReady);
        EventDelegate.Add(NextBtn.onClick, _BattleManager.SelectNextStage);
        EventDelegate.Add(BeforeBtn.onClick, _BattleManager.SelectPreStage);
        EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
        EventDelegate.Add(TeamBtn.onClick, _BattleManager.SelectTeamManagementBtn);
        EventDelegate.Add(EquipBtn.onClick, _BattleManager.SelectEquipBtn);
    }

    private void SetTwistDungeonUI()
    {
        // Twist dungeons always show SuccessPanel and wire their own button to
        // SelectTwistDungeonReady.
        SuccessPanel.SetActive(true);

        EventDelegate.Add(RestartBtn.onClick, _BattleManager.SelectAgain);
        EventDelegate.Add(TwistDungeonBtn.onClick, _BattleManager.SelectTwistDungeonReady);
        EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
        EventDelegate.Add(TeamBtn.onClick, _BattleManager.SelectTeamManagementBtn);
        EventDelegate.Add(EquipBtn.onClick, _BattleManager.SelectEquipBtn);
    }

    /// <summary>
    /// Awakening handlers: restart through SelectAgain, and the mode button back to
    /// SelectAwakenSpecialDungeonReady.
    /// </summary>
    private void SetAwakenSpecialDungeonUI(bool bSuccess)
    {
        SuccessPanel.SetActive(bSuccess);
        Failure1Panel.SetActive(!bSuccess);

        EventDelegate.Add(RestartBtn.onClick, _BattleManager.SelectAgain);
        EventDelegate.Add(AwakenSpecialDungeonBtn.onClick, _BattleManager.SelectAwakenSpecialDungeonReady);
        EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
        EventDelegate.Add(TeamBtn.onClick, _BattleManager.SelectTeamManagementBtn);
        EventDelegate.Add(EquipBtn.onClick, _BattleManager.SelectEquipBtn);
    }

    /// <summary>
    /// Super-awakening handlers, matching the awakening ones but with the super-awakening ready
    /// screen.
    /// </summary>
    private void SetSuperAwakenSpecialDungeonUI(bool bSuccess)
    {
        SuccessPanel.SetActive(bSuccess);
        Failure1Panel.SetActive(!bSuccess);

        EventDelegate.Add(RestartBtn.onClick, _BattleManager.SelectAgain);
        EventDelegate.Add(SuperAwakenSpecialDungeonBtn.onClick, _BattleManager.SelectSuperAwakenSpecialDungeonReady);
        EventDelegate.Add(LobbyBtn.onClick, _BattleManager.SelectLobbyBtn);
        EventDelegate.Add(TeamBtn.onClick, _BattleManager.SelectTeamManagementBtn);
        EventDelegate.Add(EquipBtn.onClick, _BattleManager.SelectEquipBtn);
    }

    /// <summary>
    /// Fills a reward icon by type: name, grade color, star sprite and texture from the tables, and
    /// a count label with the v2 amount for stackable items. When the pet bonus has an entry of the
    /// same type, it also shows the pet mark and the total including the bonus.
    /// </summary>
    private void SetRewardIcon(IconManage obj, RewardValueDesc value, PetAbilitySupplementReward _specialPetReward)
    {
        UILabel itemName = obj.NameLabel;
        UILabel iteamAmount = obj.ItemCount;
        UISprite BackSprite = obj.IconBackground;
        UISprite starSprite = obj._Stars;
        UISprite starBoxSprite = obj._StarsBox;
        UITexture CardTexture = obj.CardIcon;
        int grade = 0;
        // Stars and the star box start hidden, and only the graded types below turn them on.
        starSprite.gameObject.SetActive(false);
        starBoxSprite.gameObject.SetActive(false);
        itemName.gameObject.SetActive(true);
        CardTexture.gameObject.SetActive(true);

        // Types not listed here, Ruby for one, leave the name and texture as the prefab had them.
        switch (value.type)
        {
            case RewardType.Hero:
                itemName.text = TableManagerCS.instance.HeroTable.GetHeroName(value.v1);
                grade = TableManagerCS.instance.HeroTable.GetGrade(value.v1);
                BackSprite.color = DefineClass.getHeroBackColor(grade);

                starSprite.gameObject.SetActive(true);
                starSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, grade);
                starSprite.MakePixelPerfect();
                starSprite.transform.localScale = DefineClass.VECTOR_06;

                starBoxSprite.gameObject.SetActive(true);

                // Hero icons load from the 128 icon set by the hero's resource name.
                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(value.v1));
                break;
            case RewardType.Pet:
                // Pet stars come from a transcendence check that also takes the pet's max level
                // into account.
                ServerCommon.DataTables.Pets.PetPrime petData = TableManagerCS.instance.PetTable.FindPetBase(value.v1);
                itemName.text = petData.name;
                grade = petData.grade;
                BackSprite.color = DefineClass.getPetBackColor(grade);

                starSprite.gameObject.SetActive(true);
                starSprite.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, petData.maxLV, grade);
                starSprite.MakePixelPerfect();
                starSprite.transform.localScale = DefineClass.VECTOR_06;

                starBoxSprite.gameObject.SetActive(true);

                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.PetTable.FindPetBase(value.v1).g_index);
                break;
            case RewardType.Equip:
                // Equipment is looked up three times by v1 in the ability table, for name, grade
                // and icon.
                itemName.text = TableManagerCS.instance.EquipItemTable.FindAbility(value.v1).names;
                grade = TableManagerCS.instance.EquipItemTable.FindAbility(value.v1).grade;
                BackSprite.color = DefineClass.getEquipBackColor(grade);

                starSprite.gameObject.SetActive(true);
                starSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, grade);
                starSprite.MakePixelPerfect();
                starSprite.transform.localScale = DefineClass.VECTOR_06;

                starBoxSprite.gameObject.SetActive(true);

                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.EquipItemTable.FindAbility(value.v1).g_index);
                break;
            case RewardType.Rune:
                // Rune name and icon are found from the whole reward value, while the grade comes
                // from the basic info for v1. Runes leave the back color unchanged.
                string name = TableManagerCS.instance.RuneTable.FindRuneNameByRewardValue(value);
                itemName.text = name;

                // RuneTable -> BasicInfo
                RuneTable.BasicInfo basicInfo = TableManagerCS.instance.RuneTable.FindBasicInfo(value.v1);

                grade = basicInfo.runeGrade;

                starSprite.gameObject.SetActive(true);
                starSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Rune, grade);
                starSprite.MakePixelPerfect();
                starSprite.transform.localScale = DefineClass.VECTOR_06;

                starBoxSprite.gameObject.SetActive(true);
                string rIconName =TableManagerCS.instance.RuneTable.FindRuneIconByRewardValue(value);
                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, rIconName);
                break;
            case RewardType.Jewel:
                itemName.text = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(value.v1).name;
                grade = TableManagerCS.instance.JewelTable.FindJewelBaseInfo(value.v1).grade;
                BackSprite.color = DefineClass.getJewelBackColor(grade);

                starSprite.gameObject.SetActive(true);
                starSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Jewel, grade);
                starSprite.MakePixelPerfect();
                starSprite.transform.localScale = DefineClass.VECTOR_06;

                starBoxSprite.gameObject.SetActive(true);

                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.JewelTable.FindJewelBaseInfo(value.v1).g_index);
                break;
            case RewardType.HeroMaterial:
                // Hero materials are found by uidx == v1 in the item table. "[b]" is an NGUI bold
                // tag, so a v2 of 5 shows as a bold 5.
                itemName.text = TableManagerCS.instance.ItemTable.items.Find(ite =>
                    ite.uidx == value.v1).itmnames;
                grade = TableManagerCS.instance.ItemTable.items.Find(ite =>
                    ite.uidx == value.v1).grade;

                iteamAmount.gameObject.SetActive(true);
                iteamAmount.text = "[b]" + value.v2.ToString();

                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.items.Find(ite =>
                    ite.uidx == value.v1).g_index);
                break;
            case RewardType.CraftMaterial:
                // Craft materials use the item table's Find by id and show no grade color or
                // stars.
                itemName.text = TableManagerCS.instance.ItemTable.Find(value.v1).itmnames;

                iteamAmount.gameObject.SetActive(true);
                iteamAmount.text = "[b]" + value.v2.ToString();
                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(value.v1).g_index);
                break;
            case RewardType.Gold:
                // Currencies show the amount v1 as the name, with a fixed icon.
                itemName.text = value.v1.ToString();
                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
                break;
            case RewardType.Gems:
                itemName.text = value.v1.ToString();
                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
                break;
            case RewardType.DPlayPoint:
                itemName.text = value.v1.ToString();
                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "key_e_i");
                break;
            case RewardType.ConsumableItem:
            case RewardType.HeroSoul:
                // Consumable items and hero souls share one lookup by uidx and show the v2 count.
                itemName.text = TableManagerCS.instance.ItemTable.items.Find(ite => ite.uidx == value.v1).itmnames;

                iteamAmount.gameObject.SetActive(true);
                iteamAmount.text = "[b]" + value.v2.ToString();

                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.items.Find(ite =>
                    ite.uidx == value.v1).g_index);
                break;
            case RewardType.PieceItem:
                // Piece items are found in the piece table by uidx and use its resName for the
                // icon.
                itemName.text = TableManagerCS.instance.PieceItemTable.pList.Find(piece => piece.uidx == value.v1).name;

                iteamAmount.gameObject.SetActive(true);
                iteamAmount.text = "[b]" + value.v2.ToString();

                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.PieceItemTable.pList.Find(piece => piece.uidx == value.v1).resName);
                break;
            case RewardType.AlwaysEventToken:
                itemName.text = value.v1.ToString();
                // Event tokens take their icon name from ManagerCS.instance.TokenID.
                CardTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, ManagerCS.instance.TokenID);
                break;
        }

        // 평판 펫 정보 처리
        Transform fpPet = obj.transform.FindChild("back/pet_mark");
        // Icons without a pet_mark child, or without a UITexture on it, stop here. Otherwise the
        // mark starts hidden.
        if (fpPet == null)
        {
            return;
        }
        fpPet.gameObject.SetActive(false);

        UITexture fpTex = fpPet.GetComponent<UITexture>();
        if (fpTex == null)
        {
            return;
        }

        // Only the first bonus entry of the same type is examined. The loop breaks after it even
        // when its item id differs, and in that case nothing is shown.
        if (_specialPetReward != null)
        {
            ServerCommon.DataTables.Pets.PetPrime _petBase = TableManagerCS.instance.PetTable.FindPetBase(_specialPetReward.petidx);
            for (int i = 0; i < _specialPetReward.rewards.Count; ++i)
            {
                if (value.type != _specialPetReward.rewards[i].type)
                {
                    continue;
                }

                if (_petBase != null)
                {
                    // The mark texture is named "result_" plus the pet's g_index; it is loaded
                    // only when the pet is found in the table.
                    fpTex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, string.Format("result_{0}", _petBase.g_index));
                }

                switch (_specialPetReward.rewards[i].type)
                {
                    case RewardType.Gold:
                        {
                            // Currency totals add the bonus to v1. 100 gold with +20 shows 120 in
                            // the positive color, and with -10 shows 90 in the negative one. A
                            // zero bonus keeps the plain name but still shows the mark.
                            int tmpSum = value.v1 + _specialPetReward.rewards[i].v1;
                            if (_specialPetReward.rewards[i].v1 > 0)
                            {
                                itemName.text = string.Format("[A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v1 < 0)
                            {
                                itemName.text = string.Format("[BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.Ruby:
                        {
                            int tmpSum = value.v1 + _specialPetReward.rewards[i].v1;
                            if (_specialPetReward.rewards[i].v1 > 0)
                            {
                                itemName.text = string.Format("[A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v1 < 0)
                            {
                                itemName.text = string.Format("[BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.Gems:
                        {
                            int tmpSum = value.v1 + _specialPetReward.rewards[i].v1;
                            if (_specialPetReward.rewards[i].v1 > 0)
                            {
                                itemName.text = string.Format("[A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v1 < 0)
                            {
                                itemName.text = string.Format("[BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.DPlayPoint:
                        {
                            int tmpSum = value.v1 + _specialPetReward.rewards[i].v1;
                            if (_specialPetReward.rewards[i].v1 > 0)
                            {
                                itemName.text = string.Format("[A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v1 < 0)
                            {
                                itemName.text = string.Format("[BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.CraftMaterial:
                        // Item types must match on the id in v1. The amount v2 then takes the
                        // bonus, so 3 items with +2 show a bold 5.
                        if (value.v1 != _specialPetReward.rewards[i].v1)
                        {
                            break;
                        }
                        {
                            int tmpSum = value.v2 + _specialPetReward.rewards[i].v2;
                            if (_specialPetReward.rewards[i].v2 > 0)
                            {
                                iteamAmount.text = string.Format("[b][A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v2 < 0)
                            {
                                iteamAmount.text = string.Format("[b][BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.AlwaysEventToken:
                        {
                            int tmpSum = value.v1 + _specialPetReward.rewards[i].v1;
                            if (_specialPetReward.rewards[i].v1 > 0)
                            {
                                itemName.text = string.Format("[A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v1 < 0)
                            {
                                itemName.text = string.Format("[BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.ConsumableItem:
                        if (value.v1 != _specialPetReward.rewards[i].v1)
                        {
                            break;
                        }
                        {
                            int tmpSum = value.v2 + _specialPetReward.rewards[i].v2;
                            if (_specialPetReward.rewards[i].v2 > 0)
                            {
                                iteamAmount.text = string.Format("[b][A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v2 < 0)
                            {
                                iteamAmount.text = string.Format("[b][BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.HeroMaterial:
                        if (value.v1 != _specialPetReward.rewards[i].v1)
                        {
                            break;
                        }
                        {
                            int tmpSum = value.v2 + _specialPetReward.rewards[i].v2;
                            if (_specialPetReward.rewards[i].v2 > 0)
                            {
                                iteamAmount.text = string.Format("[b][A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v2 < 0)
                            {
                                iteamAmount.text = string.Format("[b][BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                    case RewardType.PieceItem:
                        if (value.v1 != _specialPetReward.rewards[i].v1)
                        {
                            break;
                        }
                        {
                            int tmpSum = value.v2 + _specialPetReward.rewards[i].v2;
                            if (_specialPetReward.rewards[i].v2 > 0)
                            {
                                iteamAmount.text = string.Format("[b][A0FF30]{0}", tmpSum);
                            }
                            else if (_specialPetReward.rewards[i].v2 < 0)
                            {
                                iteamAmount.text = string.Format("[b][BF1915]{0}", tmpSum);
                            }
                            fpTex.gameObject.SetActive(true);
                        }
                        break;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Returns the two card indexes other than _idx out of 0, 1 and 2, reversed on a coin flip;
    /// _idx 1 gives [0, 2] or [2, 0]. An _idx outside 0 to 2 removes nothing and leaves three
    /// entries.
    /// </summary>
    List<int> GetRandCard(int _idx)
    {
        List<int> cardList = new List<int>();
        cardList.Add(0);
        cardList.Add(1);
        cardList.Add(2);
        cardList.Remove(_idx);

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            cardList.Reverse();
        }

        return cardList;
    }


    /// <summary>
    /// Fills the adventure or event result panel and updates the locally stored adventure records.
    /// It also announces hero and pet rewards, shows the stars, and seeds the player and hero rows
    /// with pre-battle values.
    /// </summary>
    private void SetResultData(bool bSuccess)
    {
        UILabel bestTimeAdv = ResultPanel.transform.FindChild("base/CT/record").GetComponent<UILabel>();
        UILabel bestStageIdxAdv = ResultPanel.transform.FindChild("base/CT/stage").GetComponent<UILabel>();

        // 클리어한 Stage 를 기록하고 있으므로 기존처럼 먼저 있으면 clrtimes 만 갱신하는 방식에서 새로 만드는 방식으로.
        if (EndDungeonResult.clearinfo != null && EndDungeonResult.clearinfo.didx > 0 && ManagerCS.instance.GameType == GAME_TYPE.ADVENTURE_GAME_TYPE)
        {
            // An existing record takes the new clear time when its stored clrtimes is below it,
            // and keeps the higher star grade. A missing record is added and also becomes
            // maxclearlevel. Only adventure results with didx above 0 touch the records.
            if (NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Find(row => row.uidx == EndDungeonResult.clearinfo.didx) != null)
            {
                if (NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Find(row => row.uidx == EndDungeonResult.clearinfo.didx).clrtimes < EndDungeonResult.clrtimesecs)
                {
                    NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Find(row => row.uidx == EndDungeonResult.clearinfo.didx).clrtimes = EndDungeonResult.clrtimesecs; 
                }

                if (NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Find(row => row.uidx == EndDungeonResult.clearinfo.didx).stargrade < EndDungeonResult.starGrade)
                {
                    NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Find(row => row.uidx == EndDungeonResult.clearinfo.didx).stargrade = EndDungeonResult.starGrade;
                }
            }
            else
            {
                AdventureLevelRecord _record = new AdventureLevelRecord();              // 기록 추가
                _record.clrtimes = EndDungeonResult.clrtimesecs;
                _record.stargrade = EndDungeonResult.starGrade;
                _record.uidx = EndDungeonResult.clearinfo.didx;
                NetworkStorageCS.GetEnterAdventureModeResult().advrecords.Add(_record);

                NetworkStorageCS.GetEnterAdventureModeResult().maxclearlevel = EndDungeonResult.clearinfo.didx;
            }
        }

        int min = EndDungeonResult.clrtimesecs / 60;
        int sec = EndDungeonResult.clrtimesecs % 60;

        // Event stages take their label from the event table; every other type reaching here uses
        // the world map table.
        if (ManagerCS.instance.GameType == GAME_TYPE.EVENT_GAME_TYPE)
        {
            EventDungeonDesc mapinfo = TableManagerCS.instance.EventDungeonTable.Find(ManagerCS.instance.SelectEventStageIdx);
            bestStageIdxAdv.text = mapinfo.name + " " + mapinfo.explain;
        }
        else
        {
            AdventureLevelBaseInfo mapinfo = TableManagerCS.instance.WorldMapTable.FindDungeonBaseInfo(ManagerCS.instance.SelectStageIdx);
            bestStageIdxAdv.text = mapinfo.name + " " + mapinfo.explain;            
        }
        
        bestTimeAdv.text = SSLocalization.Format("TowerIngame", 12, min, sec);
        

        // Hero and pet rewards are announced through the chat server; equipment is not.
        for (int i = 0; i < EndDungeonResult.mainRewards.Count; ++i)
        {
            if (EndDungeonResult.mainRewards[i].type == RewardType.Hero)
            {
                NetworkCS.ChatServer.BroadCastGetHeroByAdtReward(EndDungeonResult.mainRewards[i].v1);
            }
            else if (EndDungeonResult.mainRewards[i].type == RewardType.Equip)
            {
            }
            else if (EndDungeonResult.mainRewards[i].type == RewardType.Pet)
            {
                NetworkCS.ChatServer.BroadCastGetPetByAdtReward(EndDungeonResult.mainRewards[i].v1);
            }
        }

        if (bSuccess)
        {
            GameObject stamp = ResultPanel.transform.FindChild("Success/CT/stamp").gameObject;
            GameObject[] star = new GameObject[3];
            star[0] = ResultPanel.transform.FindChild("Success/CT/star/1").gameObject;      // 미션3개 클리어
            star[1] = ResultPanel.transform.FindChild("Success/CT/star/2").gameObject;      // 별 2개 이상 했을때
            star[2] = ResultPanel.transform.FindChild("Success/CT/star/3").gameObject;      // 별 3개 했을때

            // The stamp follows bNewRecord, and star i shows when i < starGrade, so a grade of 2
            // lights stars 0 and 1.
            stamp.SetActive(EndDungeonResult.bNewRecord);
            for (int i = 0; i < star.Length; ++i)
            {
                star[i].SetActive(i < EndDungeonResult.starGrade);
            }
        }
        

        // Previous and new values are the same here. StartEXPGauge later writes the new ones,
        // which gives the gauge its starting point.
        PlayerInfo.p_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.p_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.n_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.n_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.b_blank = false;
        // The exp mark shows only when an exp potion was used.
        PlayerInfo.transform.FindChild("exp").gameObject.SetActive(ManagerCS.instance.bUsedPlayerExpPotion);

        // preHeroes needs at least as many entries as playedHeroes, since slot i reads
        // preHeroes[i].
        for (int i = 0; i < 5; ++i)
        {
            TeamInfo[i].gameObject.SetActive(false);
            if (i < EndDungeonResult.playedHeroes.Count)
            {
                TeamInfo[i].gameObject.SetActive(true);

                if (i == 0)
                {
                    TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.LFData[0], bSuccess, true);
                }
                else
                {
                    TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.SupporterData[i-1], bSuccess, true);
                }

                TeamInfo[i].transform.FindChild("exp").gameObject.SetActive(ManagerCS.instance.bUsedHeroExpPotion);
                
                TeamInfo[i].hidx = EndDungeonResult.preHeroes[i].idx;
                TeamInfo[i].p_level = EndDungeonResult.preHeroes[i].lv;
                TeamInfo[i].p_exp = EndDungeonResult.preHeroes[i].exp;

                TeamInfo[i].n_level = EndDungeonResult.preHeroes[i].lv;
                TeamInfo[i].n_exp = EndDungeonResult.preHeroes[i].exp;
            }
            else
            {
                TeamInfo[i].b_blank = true;
            }
        }

        // The pet model is built only when ManagerCS holds pet data.
        if (ManagerCS.instance.PetData.Count > 0)
        {
            PetModel.MakeModel_LoadedData(ManagerCS.instance.PetData[0], true, true);
        }
    }

    /// <summary>
    /// Raid screens show only the leader model, posed for a win or a loss.
    /// </summary>
    private void SetRaidResultData(bool _bSuccess)
    {
        TeamModel[0].MakeModel_LoadedData(ManagerCS.instance.LFData[0], _bSuccess, true);
    }

    /// <summary>
    /// Vortex version of SetResultData, without the record update; the stamp is always hidden.
    /// </summary>
    private void SetDimensionDungeonResultData(bool bSuccess)
    {
        UILabel bestTimeAdv = ResultPanel.transform.FindChild("base/CT/record").GetComponent<UILabel>();
        UILabel bestStageIdxAdv = ResultPanel.transform.FindChild("base/CT/stage").GetComponent<UILabel>();

        int min = EndVortexDungeonResult.clrtimesecs / 60;
        int sec = EndVortexDungeonResult.clrtimesecs % 60;

        // Group and level are matched by index; a missing row leaves its half of the stage label
        // empty.
        VortexDungeonTable.GroupInfo group = TableManagerCS.instance.VortexDungeonTable.groupList.Find(row => row.gIdx == ManagerCS.instance.SelectVortexgIdx);
        VortexDungeonTable.LevelInfo level = TableManagerCS.instance.VortexDungeonTable.levelList.Find(row => row.lIdx == ManagerCS.instance.SelectVortexlIdx);

        string grouptext = string.Empty;
        string leveltext = string.Empty;

        if (group != null)
        {
            grouptext = SSLocalization.Format("specialDungeon", group.titleCSV);
        }
        if (level != null)
        {
            leveltext = SSLocalization.Format("specialDungeon", level.difficult_CSV);
        }

        bestStageIdxAdv.text = grouptext + " " + leveltext;
        bestTimeAdv.text = SSLocalization.Format("TowerIngame", 12, min, sec);

        for (int i = 0; i < EndVortexDungeonResult.mainRewards.Count; ++i)
        {
            if (EndVortexDungeonResult.mainRewards[i].type == RewardType.Hero)
            {
                NetworkCS.ChatServer.BroadCastGetHeroByAdtReward(EndVortexDungeonResult.mainRewards[i].v1);
            }
            else if (EndVortexDungeonResult.mainRewards[i].type == RewardType.Equip)
            {
            }
            else if (EndVortexDungeonResult.mainRewards[i].type == RewardType.Pet)
            {
                NetworkCS.ChatServer.BroadCastGetPetByAdtReward(EndVortexDungeonResult.mainRewards[i].v1);
            }
        }

        if (bSuccess)
        {
            GameObject stamp = ResultPanel.transform.FindChild("Success/CT/stamp").gameObject;
            GameObject[] star = new GameObject[3];
            star[0] = ResultPanel.transform.FindChild("Success/CT/star/1").gameObject;      // 미션3개 클리어
            star[1] = ResultPanel.transform.FindChild("Success/CT/star/2").gameObject;      // 별 2개 이상 했을때
            star[2] = ResultPanel.transform.FindChild("Success/CT/star/3").gameObject;      // 별 3개 했을때

            stamp.SetActive(false);

            for (int i = 0; i < star.Length; ++i)
            {
                star[i].SetActive(i < EndVortexDungeonResult.starGrade);
            }
        }

        PlayerInfo.p_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.p_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.n_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.n_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.b_blank = false;
        PlayerInfo.transform.FindChild("exp").gameObject.SetActive(ManagerCS.instance.bUsedPlayerExpPotion);

        for (int i = 0; i < 5; ++i)
        {
            TeamInfo[i].gameObject.SetActive(false);
            if (i < EndVortexDungeonResult.playedHeroes.Count)
            {
                TeamInfo[i].gameObject.SetActive(true);

                if (i == 0)
                {
                    TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.LFData[0], bSuccess, true);
                }
                else
                {
                    TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.SupporterData[i - 1], bSuccess, true);
                }

                TeamInfo[i].transform.FindChild("exp").gameObject.SetActive(ManagerCS.instance.bUsedHeroExpPotion);

                TeamInfo[i].hidx = EndVortexDungeonResult.preHeroes[i].idx;
                TeamInfo[i].p_level = EndVortexDungeonResult.preHeroes[i].lv;
                TeamInfo[i].p_exp = EndVortexDungeonResult.preHeroes[i].exp;

                TeamInfo[i].n_level = EndVortexDungeonResult.preHeroes[i].lv;
                TeamInfo[i].n_exp = EndVortexDungeonResult.preHeroes[i].exp;
            }
            else
            {
                TeamInfo[i].b_blank = true;
            }
        }

        if (ManagerCS.instance.PetData.Count > 0)
        {
            PetModel.MakeModel_LoadedData(ManagerCS.instance.PetData[0], true, true);
        }
    }

    /// <summary>
    /// Twist version. It always shows a success, computes the stage counter as StartResultAni does,
    /// and fills hero rows from TwistPlayedHeroes. StartResultReward also uses that list as
    /// curHeroList, so previous and new values come from the same source.
    /// </summary>
    private void SetTwistDungeonResultData()
    {
        UILabel bestTimeAdv = ResultPanel.transform.FindChild("base/CT/record").GetComponent<UILabel>();
        UILabel bestStageIdxAdv = ResultPanel.transform.FindChild("base/CT/stage").GetComponent<UILabel>();

        int cur = ManagerCS.instance.CurrentSceneNumber + 1;
        int max = ManagerCS.instance.MaxSceneNumber;
        if(ManagerCS.instance.TwistStageInfo_List[ManagerCS.instance.MaxSceneNumber - 1].bossmap.towertype > 4)
        {
            max--;

            if(ManagerCS.instance.CurrentSceneNumber + 1 == ManagerCS.instance.MaxSceneNumber)
            {
                cur -= 1;
            }
        }
        bestStageIdxAdv.text = SSLocalization.Format("InScenario", 78, cur, max);

        int min = EndTwistDungeonResult.clrtimesecs / 60;
        int sec = EndTwistDungeonResult.clrtimesecs % 60;
        bestTimeAdv.text = SSLocalization.Format("TowerIngame", 12, min, sec);

        for (int i = 0; i < EndTwistDungeonResult.mainRewards.Count; ++i)
        {
            if (EndTwistDungeonResult.mainRewards[i].type == RewardType.Hero)
            {
                NetworkCS.ChatServer.BroadCastGetHeroByAdtReward(EndTwistDungeonResult.mainRewards[i].v1);
            }
            else if (EndTwistDungeonResult.mainRewards[i].type == RewardType.Equip)
            {
            }
            else if (EndTwistDungeonResult.mainRewards[i].type == RewardType.Pet)
            {
                NetworkCS.ChatServer.BroadCastGetPetByAdtReward(EndTwistDungeonResult.mainRewards[i].v1);
            }
        }

        GameObject stamp = ResultPanel.transform.FindChild("Success/CT/stamp").gameObject;
        GameObject[] star = new GameObject[3];
        star[0] = ResultPanel.transform.FindChild("Success/CT/star/1").gameObject;      // 미션3개 클리어
        star[1] = ResultPanel.transform.FindChild("Success/CT/star/2").gameObject;      // 별 2개 이상 했을때
        star[2] = ResultPanel.transform.FindChild("Success/CT/star/3").gameObject;      // 별 3개 했을때

        // Twist never shows the stamp, and its stars follow starGrade the same way as the other
        // modes.
        stamp.SetActive(false);
        for (int i = 0; i < star.Length; ++i)
        {
            star[i].SetActive(i < EndTwistDungeonResult.starGrade);
        }

        PlayerInfo.p_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.p_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.n_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.n_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.b_blank = false;
        PlayerInfo.transform.FindChild("exp").gameObject.SetActive(ManagerCS.instance.bUsedPlayerExpPotion);

        for (int i = 0; i < 5; ++i)
        {
            TeamInfo[i].gameObject.SetActive(false);
            if (i < ManagerCS.instance.TwistPlayedHeroes.Count)
            {
                TeamInfo[i].gameObject.SetActive(true);

                if (i == 0)
                {
                    TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.LFData[0], true, true);
                }
                else
                {
                    TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.SupporterData[i - 1], true, true);
                }

                TeamInfo[i].transform.FindChild("exp").gameObject.SetActive(ManagerCS.instance.bUsedHeroExpPotion);

                TeamInfo[i].hidx = ManagerCS.instance.TwistPlayedHeroes[i].idx;
                TeamInfo[i].p_level = ManagerCS.instance.TwistPlayedHeroes[i].lv;
                TeamInfo[i].p_exp = ManagerCS.instance.TwistPlayedHeroes[i].exp;

                TeamInfo[i].n_level = ManagerCS.instance.TwistPlayedHeroes[i].lv;
                TeamInfo[i].n_exp = ManagerCS.instance.TwistPlayedHeroes[i].exp;
            }
            else
            {
                TeamInfo[i].b_blank = true;
            }
        }

        if (ManagerCS.instance.PetData.Count > 0)
        {
            PetModel.MakeModel_LoadedData(ManagerCS.instance.PetData[0], true, true);
        }
    }

    /// <summary>
    /// Awakening version. Stars are always lit, exp-potion marks are hidden, and the hero rows are
    /// sized by how many team slots have an Index above 0.
    /// </summary>
    private void SetAwakenSpecialDungeonResultData(bool bSuccess)
    {
        UILabel bestTimeAdv = ResultPanel.transform.FindChild("base/CT/record").GetComponent<UILabel>();
        UILabel bestStageIdxAdv = ResultPanel.transform.FindChild("base/CT/stage").GetComponent<UILabel>();

        int min = EndAwakenSpecialDungeonResult.clrtimesecs / 60;
        int sec = EndAwakenSpecialDungeonResult.clrtimesecs % 60;
        
        var groupInfo = TableManagerCS.instance.AwakeningDungeonTable.dungeongroup.Find(row => row.dungeon_group == ManagerCS.instance.SelectAwakenSpecialDungeonData.dungeon_group);
        bestStageIdxAdv.text = SSLocalization.Format("specialDungeon", 209, TableManagerCS.instance.AwakeningDungeonTable.GetCSVToString(groupInfo.title_csv), ManagerCS.instance.SelectAwakenSpecialDungeonData.stageno);
        bestTimeAdv.text = SSLocalization.Format("TowerIngame", 12, min, sec);

        // Hero and pet rewards among the chosen clear rewards are announced through the chat
        // server.
        for (int i = 0; i < ManagerCS.instance.AwakenSpecialDungeonClrReward.Count; ++i)
        {
            switch (ManagerCS.instance.AwakenSpecialDungeonClrReward[i].type)
            {
                case RewardType.Hero:
                    NetworkCS.ChatServer.BroadCastGetHeroByAdtReward(ManagerCS.instance.AwakenSpecialDungeonClrReward[i].v1);
                    break;
                case RewardType.Pet:
                    NetworkCS.ChatServer.BroadCastGetPetByAdtReward(ManagerCS.instance.AwakenSpecialDungeonClrReward[i].v1);
                    break;
            }
        }

        if (bSuccess)
        {
            GameObject stamp = ResultPanel.transform.FindChild("Success/CT/stamp").gameObject;
            GameObject[] star = new GameObject[3];
            star[0] = ResultPanel.transform.FindChild("Success/CT/star/1").gameObject;      // 미션3개 클리어
            star[1] = ResultPanel.transform.FindChild("Success/CT/star/2").gameObject;      // 별 2개 이상 했을때
            star[2] = ResultPanel.transform.FindChild("Success/CT/star/3").gameObject;      // 별 3개 했을때

            stamp.SetActive(false);

            for (int i = 0; i < star.Length; ++i)
            {
                star[i].SetActive(true);
            }
        }

        // 참여 캐릭터 숫자
        int nJoinCharacterCount = 0;
        // Counts the leader and each supporter with Index above 0; with a leader and two
        // supporters the count is 3, and slots 3 onward are blank. Slots are filled in order, so
        // slot i still uses SupporterData[i - 1].
        if (ManagerCS.instance.LFData[0].Index > 0)
            ++nJoinCharacterCount;
        for (int i = 0; i < ManagerCS.instance.SupporterData.Length; ++i)
        {
            if (ManagerCS.instance.SupporterData[i].Index <= 0)
                continue;

            ++nJoinCharacterCount;
        }

        PlayerInfo.p_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.p_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.n_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.n_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.b_blank = false;
        PlayerInfo.transform.FindChild("exp").gameObject.SetActive(false);

        for (int i = 0; i < TeamInfo.Length; ++i)
        {
            TeamInfo[i].gameObject.SetActive(false);

            if (i >= nJoinCharacterCount)
            {
                TeamInfo[i].b_blank = true;
                continue;
            }

            TeamInfo[i].gameObject.SetActive(true);

            if (i == 0)
            {
                TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.LFData[0], bSuccess, true);
            }
            else
            {
                TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.SupporterData[i - 1], bSuccess, true);
            }

            TeamInfo[i].transform.FindChild("exp").gameObject.SetActive(false);

            // Rows beyond the companion list keep whatever level and exp they held.
            if (i < ManagerCS.instance.SpecialDungeonHeroCompanionList.Count && ManagerCS.instance.SpecialDungeonHeroCompanionList != null)
            {
                TeamInfo[i].hidx = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].idx;
                TeamInfo[i].p_level = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].lv;
                TeamInfo[i].p_exp = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].exp;

                TeamInfo[i].n_level = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].lv;
                TeamInfo[i].n_exp = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].exp;
            }
        }

        if (ManagerCS.instance.PetData.Count > 0)
        {
            PetModel.MakeModel_LoadedData(ManagerCS.instance.PetData[0], true, true);
        }
    }

    /// <summary>
    /// Super-awakening version of the method above, reading the super-awakening result, table and
    /// clear reward.
    /// </summary>
    private void SetSuperAwakenSpecialDungeonResultData(bool bSuccess)
    {
        UILabel bestTimeAdv = ResultPanel.transform.FindChild("base/CT/record").GetComponent<UILabel>();
        UILabel bestStageIdxAdv = ResultPanel.transform.FindChild("base/CT/stage").GetComponent<UILabel>();

        int min = EndSuperAwakenSpecialDungeonResult.clrtimesecs / 60;
        int sec = EndSuperAwakenSpecialDungeonResult.clrtimesecs % 60;

        var groupInfo = TableManagerCS.instance.SuperAwakeningDungeonTable.dungeongroup.Find(row => row.dungeon_group == ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.dungeon_group);
        bestStageIdxAdv.text = SSLocalization.Format("specialDungeon", 209, TableManagerCS.instance.SuperAwakeningDungeonTable.GetCSVToString(groupInfo.title_csv), ManagerCS.instance.SelectSuperAwakenSpecialDungeonData.stageno);
        bestTimeAdv.text = SSLocalization.Format("TowerIngame", 12, min, sec);

        for (int i = 0; i < ManagerCS.instance.SuperAwakenSpecialDungeonClrReward.Count; ++i)
        {
            switch (ManagerCS.instance.SuperAwakenSpecialDungeonClrReward[i].type)
            {
                case RewardType.Hero:
                    NetworkCS.ChatServer.BroadCastGetHeroByAdtReward(ManagerCS.instance.SuperAwakenSpecialDungeonClrReward[i].v1);
                    break;
                case RewardType.Pet:
                    NetworkCS.ChatServer.BroadCastGetPetByAdtReward(ManagerCS.instance.SuperAwakenSpecialDungeonClrReward[i].v1);
                    break;
            }
        }

        if (bSuccess)
        {
            GameObject stamp = ResultPanel.transform.FindChild("Success/CT/stamp").gameObject;
            GameObject[] star = new GameObject[3];
            star[0] = ResultPanel.transform.FindChild("Success/CT/star/1").gameObject;      // 미션3개 클리어
            star[1] = ResultPanel.transform.FindChild("Success/CT/star/2").gameObject;      // 별 2개 이상 했을때
            star[2] = ResultPanel.transform.FindChild("Success/CT/star/3").gameObject;      // 별 3개 했을때

            stamp.SetActive(false);

            for (int i = 0; i < star.Length; ++i)
            {
                star[i].SetActive(true);
            }
        }

        // 참여 캐릭터 숫자
        int nJoinCharacterCount = 0;
        // Counts team slots in the same way as the awakening version.
        if (ManagerCS.instance.LFData[0].Index > 0)
            ++nJoinCharacterCount;
        for (int i = 0; i < ManagerCS.instance.SupporterData.Length; ++i)
        {
            if (ManagerCS.instance.SupporterData[i].Index <= 0)
                continue;

            ++nJoinCharacterCount;
        }

        PlayerInfo.p_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.p_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.n_level = ManagerCS.instance.prePlayerLevelStatus.curLv;
        PlayerInfo.n_exp = ManagerCS.instance.prePlayerLevelStatus.curExp;

        PlayerInfo.b_blank = false;
        PlayerInfo.transform.FindChild("exp").gameObject.SetActive(false);

        for (int i = 0; i < TeamInfo.Length; ++i)
        {
            TeamInfo[i].gameObject.SetActive(false);

            if (i >= nJoinCharacterCount)
            {
                TeamInfo[i].b_blank = true;
                continue;
            }

            TeamInfo[i].gameObject.SetActive(true);

            if (i == 0)
            {
                TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.LFData[0], bSuccess, true);
            }
            else
            {
                TeamModel[i].MakeModel_LoadedData(ManagerCS.instance.SupporterData[i - 1], bSuccess, true);
            }

            TeamInfo[i].transform.FindChild("exp").gameObject.SetActive(false);

            if (i < ManagerCS.instance.SpecialDungeonHeroCompanionList.Count && ManagerCS.instance.SpecialDungeonHeroCompanionList != null)
            {
                TeamInfo[i].hidx = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].idx;
                TeamInfo[i].p_level = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].lv;
                TeamInfo[i].p_exp = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].exp;

                TeamInfo[i].n_level = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].lv;
                TeamInfo[i].n_exp = ManagerCS.instance.SpecialDungeonHeroCompanionList[i].exp;
            }
        }

        if (ManagerCS.instance.PetData.Count > 0)
        {
            PetModel.MakeModel_LoadedData(ManagerCS.instance.PetData[0], true, true);
        }
    }

    /// <summary>
    /// Plays effect idx after delay seconds. It is used to line sounds up with the stars and the
    /// record stamp.
    /// </summary>
    private IEnumerator SoundPlayDelay(int idx, float delay)
    {
        yield return new WaitForSeconds(delay);
        SoundPlay.instance.Play(idx, SOUND_TYPE.EFFECT_TYPE);
    }

    /// <summary>
    /// Network callback. It only stores the text, and NetworkRev picks it up on its next frame.
    /// </summary>
    private void RevDelegate(ref string param)
    {
        revParam = param;
    }

    /// <summary>
    /// Waits one frame at a time until the reply arrives. When NetworkCS.CheckNetworkError returns
    /// true, it stores the chosen clear reward in ManagerCS, sets bRewardSelect and restarts
    /// StartResultReward; otherwise the reward step is not restarted.
    /// </summary>
    private IEnumerator NetworkRev(PacketType pType)
    {
        do
        {
            yield return null;
        } while (null == revParam);

        if (NetworkCS.CheckNetworkError())
        {
            switch (pType)
            {
                case PacketType.AwakeningDungeon_ChooseClrRewardsRequestParameter:
                    {
                        // The awakening reply is read from clrrewards, and the super-awakening one
                        // below from clrreward.
                        var res = JsonConvert.DeserializeObject<AwakeningDungeon_ChooseClrRewardsResultParameter>(revParam);
                        ManagerCS.instance.AwakenSpecialDungeonClrReward = res.clrrewards;
                    }
                    bRewardSelect = true;
                    StartCoroutine(StartResultReward());
                    break;
                case PacketType.SuperAwakeningDungeon_ChooseClrRewardsRequestParameter:
                    {
                        var res = JsonConvert.DeserializeObject<SuperAwakeningDungeon_ChooseClrRewardsResultParameter>(revParam);
                        ManagerCS.instance.SuperAwakenSpecialDungeonClrReward = res.clrreward;
                    }
                    bRewardSelect = true;
                    StartCoroutine(StartResultReward());
                    break;
            }
        }

        // Reset in both outcomes, so a later request waits for its own reply.
        revParam = null;
    }

    /// <summary>
    /// Reads the clicked button's name as a stage index for the failure guide popup. int.Parse
    /// throws FormatException if the name is not numeric.
    /// </summary>
    public void SelectAdventureFailDetailBtn()
    {
        int advIdx = int.Parse(UIButton.current.name);
        PopupManager.instance.MakeAdventureFailGuidePopup(advIdx);
    }
}
