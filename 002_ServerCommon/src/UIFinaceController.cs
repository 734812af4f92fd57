/*
 * Drives the top bar of the game UI: it shows currency amounts, keeps the play-key, arena-ticket
 * and tower-ticket countdowns running, and routes the bar's buttons to shop, management, help and
 * back navigation. Server packet handlers push data in through the Set methods. SetFinace copies
 * the data into _Finance, redraws the labels and re-seeds RefTimer, while the arena and tower
 * setters build fresh CountRef timers. Update then ticks each timer every frame, redraws counts
 * and remaining time, and saves local push data. Most button handlers do nothing while the UI
 * controller's TopUIBtnHold is set, and most reach screens through the lazily found UIController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using System;
using System.Text;
using ServerCommon.DataTables;
using RealTimeArena = ServerCommon.RealTimeArena;
using TowerRush = ServerCommon.TowerRush;
using Tutorials = ServerCommon.Tutorials;
using WorldArena = ServerCommon.WorldArena;

public class UIFinaceController : MonoBehaviour {
	#region member variants
	/// <summary>
	/// Any of these labels may be left unassigned on a given prefab, so every write to them is
	/// guarded by a null check.
	/// </summary>
	public UILabel RingTime, RingCount, ArenaTime, ArenaCount, TowerTime, TowerCount, GrowthTicketTime, GrowthTicketCount;
    public UILabel GoldText, CashText, CloverText, RubyText, HonorText, Shard1Text, Shard2Text, Shard3Text;
    public UILabel JoinCount, BossRaidCount, RealTimeArenaCount, RealTimeArenaPoint;   
    UIController _uicontrollerInstance;

    /// <summary>
    /// Indexed by casting TopUIType to int, so the array order in the inspector must match that
    /// enum's order.
    /// </summary>
    [SerializeField] UIWidget[] widgets;
    public UILabel TitleText;
    public GameObject BackBtnObj;

    /// <summary>
    /// Resolved lazily with GameObject.Find on first access and cached after that. A scene object
    /// named UIObject must already exist by then, or GetComponent is called on null.
    /// </summary>
    public UIController _uiController
    {
        get
        {
            if (_uicontrollerInstance == null)
            {
                _uicontrollerInstance = GameObject.Find("UIObject").GetComponent<UIController>();
            }

            return _uicontrollerInstance;
        }
    }
    
    CountRef refTimerInstance;
    /// <summary>
    /// Created on first read and never replaced, so callers always get the same instance and it is
    /// never null.
    /// </summary>
    public CountRef RefTimer
    {
        get
        {
            if(refTimerInstance == null)
            {
                refTimerInstance = new CountRef();
            }

            return refTimerInstance;
        }
    }
    public CountRef ArenaTimer;
    public CountRef TowerTimer;
    public CountRef GrowthTicketTimer;

    /// <summary>
    /// Last finance snapshot accepted from the server. SetFinace compares incoming data against it
    /// and copies the data into it instead of replacing the reference.
    /// </summary>
    public FinanceParameter _Finance = new FinanceParameter();
    /// <summary>
    /// Scratch copy that SetTempSpendGold rebuilds from _Finance with the previewed costs
    /// subtracted.
    /// </summary>
    public FinanceParameter _TempFinance = new FinanceParameter();

    /// <summary>
    /// Set only when GoPetTeamManagement actually navigates, and cleared again if the tutorial
    /// redirect takes over.
    /// </summary>
    public bool bGoPetTeamManagement;
    /// <summary>
    /// Chooses whether the clover slot shows the ruby sprite and count or the clover sprite and
    /// cur/max.
    /// </summary>
    bool bRubyMode = false;
    #endregion

    #region mono methods
    /// <summary>
    /// The anchor needs a camera to position against. If the prefab was not wired to one, the
    /// camera is located once the current UI state object exists.
    /// </summary>
    void Start () {

        if(GetComponent<UIAnchor>().uiCamera == null)
            StartCoroutine(FindCamera());        
    }

    IEnumerator FindCamera()
    {
        // Polls once per frame, because the state object may not be created yet when this
        // component starts.
        while (_uiController.CurStateObject == null)
            yield return null;

        if (GetComponent<UIAnchor>().uiCamera == null)
        {
            // The camera is taken from the child path Camera/Camera of the state object; if that
            // child is absent the anchor stays without a camera.
            if(_uiController.CurStateObject.transform.FindChild("Camera/Camera") != null)
                GetComponent<UIAnchor>().uiCamera = _uiController.CurStateObject.transform.FindChild("Camera/Camera").GetComponent<Camera>();
        }

    }        

    void Update () {
        if(_Finance != null)
        {
            // The play-key timer is ticked first so CurrentPlay, Minutes and Seconds reflect
            // elapsed time before anything reads them.
            if (RefTimer != null)
            {
                RefTimer.CounterUpdate();

                if (RingCount != null)
                {
                    // In guild and boss raid states the count label is left untouched by this
                    // per-frame write.
                    if (_uiController.State != UIState.GuildLobby 
                        && _uiController.State != UIState.GuildTower
                        && _uiController.State != UIState.GuildTowerBattle
                        && _uiController.State != UIState.BossRaidMenu
                        && _uiController.State != UIState.BossRaidParty
                        && _uiController.State != UIState.BossRaidReady                        
                        && _uiController.State != UIState.BossRaidTeamSetting)
                    {
                        RingCount.text = string.Format("[b]{0}/{1}[-]", RefTimer.CurrentPlay, RefTimer.MaximumPlay);
                    }                        
                }

                //LocalPush 데이타 셋팅
                saveLocalPushKeyValue(ManagerCS.LocalPushKeyType.AdventureKey, 
                                        RefTimer.CurrentPlay, 
                                        RefTimer.MaximumPlay, 
                                        GameConstraints.PlayingKeyRegenTimeSecs,
                                        RefTimer.TotalSeconds);
                // 선택화면 타이머 ---------------------------------------------------------------------------
                if (RefTimer.CurrentPlay >= RefTimer.MaximumPlay)
                {
                    //LocalPush 초기화
                    initLocalPushKeyRemainSec(ManagerCS.LocalPushKeyType.AdventureKey);

                    if (RingTime != null)
                        RingTime.text = "[b]" + SSLocalization.Format("heroInfo", 4) + "[-]";
                }
                else if (RefTimer.TotalSeconds > 0)
                {
                    // Minutes are unpadded and seconds two digits, so 3 minutes 7 seconds displays
                    // as 3:07. When TotalSeconds is 0 or less and keys are not full, the label
                    // keeps its previous text.
                    string key = "[b]" + String.Format("{0:0}:{1:00}", RefTimer.Minutes, RefTimer.Seconds) + "[-]";
                    if (RingTime != null)
                        RingTime.text = key;
                }
                //----------------------------------------------------------------------------------------------
            }

            // Null until SetArenaTimer has received arena data. It follows the same count, push
            // and countdown steps as the play-key timer, using the world arena recharge period.
            if (ArenaTimer != null)
            {
                ArenaTimer.CounterUpdate();
                if (ArenaCount != null)
                {
                    ArenaCount.text = string.Format("[b]{0}/{1}[-]", ArenaTimer.CurrentPlay, ArenaTimer.MaximumPlay);
                }
                
                // Arena LocalPush 키 정보             
                saveLocalPushKeyValue(ManagerCS.LocalPushKeyType.ArenaKey, 
                                        ArenaTimer.CurrentPlay,
                                        ArenaTimer.MaximumPlay,
                                        GameConstraints.WorldArena_TicketRechargeTime,
                                        ArenaTimer.TotalSeconds);
                //선택화면 타이머
                if (ArenaTimer.CurrentPlay >= ArenaTimer.MaximumPlay)
                {
                    //LocalPush 초기화
                    initLocalPushKeyRemainSec(ManagerCS.LocalPushKeyType.ArenaKey);

                    if (ArenaTime != null)
                        ArenaTime.text = "[b]" + SSLocalization.Format("heroInfo", 4) + "[-]";                    
                }
                else if (ArenaTimer.TotalSeconds > 0)
                {                    
                    string key = "[b]"+ String.Format("{0:0}:{1:00}", ArenaTimer.Minutes, ArenaTimer.Seconds)+"[-]";
                    if (ArenaTime != null) 
                        ArenaTime.text = key;
                }
            }
            
            // Null until SetTowerTimer is called. It is handled the same way, using the tower rush
            // recharge period.
            if (TowerTimer != null)
            {
                TowerTimer.CounterUpdate();
                if (TowerCount != null)
                {
                    TowerCount.text = string.Format("[b]{0}/{1}[-]", TowerTimer.CurrentPlay, TowerTimer.MaximumPlay);
                }

                // Tower LocalPush 키 정보
                saveLocalPushKeyValue(ManagerCS.LocalPushKeyType.TowerKey, 
                                      TowerTimer.CurrentPlay, 
                                      TowerTimer.MaximumPlay,
                                      GameConstraints.TowerRushTicketRechargeTime,
                                      TowerTimer.TotalSeconds);

                //선택화면 타이머
                if (TowerTimer.CurrentPlay >= TowerTimer.MaximumPlay)
                {
                    //LocalPush 초기화
                    initLocalPushKeyRemainSec(ManagerCS.LocalPushKeyType.TowerKey);
                    
                    if (TowerTime != null)
                        TowerTime.text = "[b]" + SSLocalization.Format("heroInfo", 4) + "[-]";
                }
                else if (TowerTimer.TotalSeconds > 0)
                {
                    string key = "[b]" + String.Format("{0:0}:{1:00}", TowerTimer.Minutes, TowerTimer.Seconds) + "[-]";
                    if (TowerTime != null)
                        TowerTime.text = key;
                }
            }
        }       
	}

    /// <summary>
    /// Nothing happens on pause. On resume, finance is applied with bforce set so the labels and
    /// RefTimer are rebuilt even though the data is unchanged. The cached special and arena data
    /// from NetworkCS are then applied again.
    /// </summary>
    void OnApplicationPause(bool _IsPause)
    {
        if (_IsPause == true)
        {
        }
        else
        {
            // 다시 어플리케이션 접속 시 _Finance 정보를 보냄
            if (_Finance != null)
                SetFinace(_Finance, true);

            if (NetworkCS.SpecialFinaceData != null)
                SetSpecialFinace(NetworkCS.SpecialFinaceData);

            if (NetworkCS.ArenaFinaceData != null)
                SetArenaTimer(NetworkCS.ArenaFinaceData);
        }
    }
	#endregion	

	#region invoked methods by server packets
	/// <summary>
	/// Returns early when the data equals the stored snapshot, unless bforce is true. Otherwise it
	/// copies the data, redraws every assigned currency label and re-seeds RefTimer from the new
	/// key values.
	/// </summary>
	public void SetFinace(FinanceParameter data, bool bforce = false)
	{        
		if (!bforce && _Finance != null && _Finance.Equals(data) == true)
			return;

        _Finance.CopyFrom(data);	

        // When the max-key display is on and lobby data is loaded, the shared NetworkCS finance
        // gets current keys and regen seconds from the lobby finance. Its max comes from the
        // player status table for the current player level.
        if (ManagerCS.instance.bShowPlayerMaxKey && 
            _uiController != null &&
            _uiController.GetEnterLobby != null &&
            _uiController.GetEnterLobby.curPlayerLevelInfo != null)
        {
            NetworkCS.FinaceData.dpinfo.freeCurP = _uiController.GetEnterLobby.finance.dpinfo.freeCurP;

            NetworkCS.FinaceData.dpinfo.freeMaxP = TableManagerCS.instance.PlayerStatusTable.GetKeyMax(_uiController.GetEnterLobby.curPlayerLevelInfo.curLv);
            NetworkCS.FinaceData.dpinfo.remainSecRegenFreeP = _uiController.GetEnterLobby.finance.dpinfo.remainSecRegenFreeP;
        }

		if (RingCount != null)
		{
            // The counts come from the incoming data, not from the NetworkCS values adjusted just
            // above.
            RingCount.text = string.Format("[b]{0}/{1}[-]", data.dpinfo.freeCurP, data.dpinfo.freeMaxP);
		}

        if (JoinCount != null)
        {
            JoinCount.text = string.Format("[b]{0}/{1}[-]", data.dpinfo.freeCurP, data.dpinfo.freeMaxP);            
        }

        // Only the full-keys case is drawn here. The countdown text is left for Update to write
        // once the timer ticks.
        if (data.dpinfo.freeCurP >= data.dpinfo.freeMaxP && RingTime != null)
            RingTime.text = "[b]" + SSLocalization.Format("heroInfo", 4) + "[-]";

		if (GoldText != null)
			GoldText.text = string.Format("[b]{0}", data.gold);
        if (CashText != null)
			CashText.text = string.Format("[b]{0}", data.cash);
        if (CloverText != null)
        {
            // The sprite is swapped and resized to its native pixel size so that it matches the
            // value shown in the same slot.
            if(bRubyMode == true)
            {
                CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().spriteName = "top_ruby";
                CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

                CloverText.text = string.Format("[b]{0}", data.ruby);
            }
            else
            {
                CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().spriteName = "top_clover";
                CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

                CloverText.text = string.Format("[b]{0}/{1}", data.curClovers, data.maxClovers);
            }
        }
        if (RubyText != null)
			RubyText.text = string.Format("[b]{0}", data.ruby);

        // 시간 주기가 변경되었을시 타이머 초기화
        SetTimer(data, NetworkCS.ReceivedFinaceTimer, GameConstraints.PlayingKeyRegenTimeSecs);
    }
    public void SetSpecialFinace(SpecialFinanceParameter data)
    {
        if (HonorText != null)
            HonorText.text = string.Format("[b]{0}[-]", data.HonorPoint);
    }

    public void SetRealTimeArenaFinance(RealTimeArena.RealTimeArenaFinanceParameter data)
    {
        if (RealTimeArenaCount != null)
            RealTimeArenaCount.text = string.Format("[b]{0}/{1}", data.curMatchTicket, data.maxMatchTicket);

        if (RealTimeArenaPoint != null)
            RealTimeArenaPoint.text = string.Format("[b]{0}", data.realTimeArenaHonorPoint);
    }

    /// <summary>
    /// A null packet leaves any existing arena timer running. Otherwise a new CountRef replaces the
    /// old one, starting from the current local time and the server's remaining recharge seconds
    /// and ticket counts.
    /// </summary>
    public void SetArenaTimer(WorldArena.WorldArenaFinanceParameter data)
    {
        if (data == null)
            return;
        ArenaTimer = new CountRef();
        ArenaTimer.Init(DateTime.Now, data.remainTimeChargeMatchTicket, data.curMatchTicket, data.maxMatchTicket, GameConstraints.WorldArena_TicketRechargeTime);
        ArenaTimer.MaxPlaySkip = true;
    }

    /// <summary>
    /// Replaces the tower timer with one seeded from the status packet; unlike SetArenaTimer there
    /// is no null check on data.
    /// </summary>
    public void SetTowerTimer(TowerRush.PlayerTowerRushStatus data)
    {
        TowerTimer = new CountRef();
        TowerTimer.Init(DateTime.Now, data.remainsecsRecharge, data.curTicket, data.maxTicket, GameConstraints.TowerRushTicketRechargeTime);
        TowerTimer.MaxPlaySkip = true;
    }

    /// <summary>
    /// The maximum ticket count and the recharge period come from game constants, and only the
    /// current count and remaining seconds come from the caller.
    /// </summary>
    public void SetGrowthTicketTimer(int _ticket, int _remainsec)
    {
        GrowthTicketTimer = new CountRef();
        GrowthTicketTimer.Init(DateTime.Now, _remainsec, _ticket, GameConstraints.GrowthRoom_MaxTicketCnt, GameConstraints.GrowthRoom_TicketRechargeTimeSec);
        GrowthTicketTimer.MaxPlaySkip = true;
    }
    
    /// <summary>
    /// Re-initialises the shared RefTimer in place, anchored at now, from the remaining regen
    /// seconds and current and max free keys in dpinfo, and passes NetworkCS.ReceivedFinaceMAX as
    /// the final Init argument.
    /// </summary>
    public void SetTimer(FinanceParameter data, DateTime now, int max)
    {       
        RefTimer.Init(now, data.dpinfo.remainSecRegenFreeP, data.dpinfo.freeCurP, data.dpinfo.freeMaxP, NetworkCS.ReceivedFinaceMAX);

        RefTimer.MaxPlaySkip = true;
    }

    /// <summary>
    /// Previews a purchase without changing _Finance. For example, with 1000 gold and spendgold 300
    /// the gold label reads 700, and _TempFinance holds 700. ResetCashText undoes the preview on
    /// the labels.
    /// </summary>
    public void SetTempSpendGold(long spendgold, long spenddia = 0, long spendruby = 0)
    {
        // _TempFinance is copied fresh each call, so repeated previews do not add up; each one
        // subtracts from the real snapshot.
        _TempFinance.CopyFrom(_Finance);

        if (GoldText != null)
            GoldText.text = string.Format("[b]{0}[-]", _Finance.gold - spendgold);

        if (CashText != null)
            CashText.text = string.Format("[b]{0}[-]", _Finance.cash - spenddia);

        if (RubyText != null)
            RubyText.text = string.Format("[b]{0}[-]", _Finance.ruby - spendruby);

        _TempFinance.gold -= spendgold;
        // The diamond amount is cast to int before it is subtracted from cash.
        _TempFinance.cash -= (int)spenddia;
        _TempFinance.ruby -= spendruby;
    }

    /// <summary>
    /// Restores gold, cash and ruby labels from the unmodified _Finance snapshot after a
    /// SetTempSpendGold preview.
    /// </summary>
    public void ResetCashText()
    {
        if (GoldText != null)
            GoldText.text = string.Format("[b]{0}[-]", _Finance.gold);
        if (CashText != null)
            CashText.text = string.Format("[b]{0}[-]", _Finance.cash);
        if (RubyText != null)
            RubyText.text = string.Format("[b]{0}[-]", _Finance.ruby);        
    }
	#endregion
	
	#region	
	/// <summary>
	/// When the gem hero-pick tutorial is not done and the hero list still has room, the tutorial
	/// starts and the shop is not opened.
	/// </summary>
	public void GoStoreKey()
	{
        if (_uiController.TopUIBtnHold)
            return;

        if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.PickRandomHeroByGem) == false && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.PickRandomHeroByGem);
            return;
        }

        
        // The store tab is reserved before navigation so the shop opens on it.
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Func;
        if (_uiController.PreState.Count > 0)
        {
            // If the shop sits directly below in the back stack, PopUI returns to it instead of
            // stacking a second shop state.
            if (_uiController.PreState.Peek() == UIState.Shop)
                _uiController.PopUI();
            else
                _uiController.ChangeUI2(UIState.Shop, false);
        }
        else
            _uiController.ChangeUI2(UIState.Shop, false);
	}

    /// <summary>
    /// Same flow as GoStoreKey, with the Gold tab reserved.
    /// </summary>
    public void GoStoreGold()
    {
        if (_uiController.TopUIBtnHold)
            return;

        if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.PickRandomHeroByGem) == false && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.PickRandomHeroByGem);
            return;
        }

        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
        if (_uiController.PreState.Count > 0)
        {
            if (_uiController.PreState.Peek() == UIState.Shop)
                _uiController.PopUI();
            else
                _uiController.ChangeUI2(UIState.Shop, false);
        }
        else
            _uiController.ChangeUI2(UIState.Shop, false);
    }

    /// <summary>
    /// Same flow as GoStoreKey, with the Dia tab reserved.
    /// </summary>
    public void GoStoreDia()
    {
        if (_uiController.TopUIBtnHold)
            return;

        if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.PickRandomHeroByGem) == false && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.PickRandomHeroByGem);
            return;
        }

        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
        if (_uiController.PreState.Count > 0)
        {
            if (_uiController.PreState.Peek() == UIState.Shop)
                _uiController.PopUI();
            else
                _uiController.ChangeUI2(UIState.Shop, false);
        }
        else
            _uiController.ChangeUI2(UIState.Shop, false);
    }

    /// <summary>
    /// After the switch the back stack is cleared and holds only MainLobby, so backing out of team
    /// management always returns to the main lobby.
    /// </summary>
    public void GoTeamManagement()
    {
        if (_uiController.TopUIBtnHold)
            return;

        if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.PickRandomHeroByGem) == false && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.PickRandomHeroByGem);
            return;
        }

        _uiController.LastState = UIState.MainLobby;
        _uiController.ChangeUI2(UIState.TeamManagement, false);
        _uiController.PreState.Clear();
        _uiController.PreState.Push(UIState.MainLobby);
        
    }

    /// <summary>
    /// 바로 펫부대 관리 화면으로 이동
    /// </summary>
    public void GoPetTeamManagement()
    {
        if (_uiController.TopUIBtnHold)
            return;

        // Set before the tutorial check and reset inside it, so it is left true only when
        // navigation to team management goes ahead.
        bGoPetTeamManagement = true;

        if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.PickRandomHeroByGem) == false && _uiController.GetHeroList.heroes.Count < _uiController.GetHeroList.heroMaxCapacity)
        {
            bGoPetTeamManagement = false;
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.PickRandomHeroByGem);
            return;
        }

        // Uses the same back-stack reset as GoTeamManagement.
        _uiController.LastState = UIState.MainLobby;
        _uiController.ChangeUI2(UIState.TeamManagement, false);
        _uiController.PreState.Clear();
        _uiController.PreState.Push(UIState.MainLobby);
    }

    public void GoEquipEx()
    {
        if (_uiController.TopUIBtnHold)
            return;

        _uiController.ChangeUI2(UIState.EquipEX, false);
    }

    /// <summary>
    /// 조각 상점
    /// </summary>
    public void GoPopupAwakenFragmentStore_DimensionShard()
    {
        if (_uiController.TopUIBtnHold)
            return;

        PopupManager.instance.MakeAwakenFragmentStorePopup(ItemTable.eFragmentType.DimensionShard);
    }

    /// <summary>
    /// 조각 상점
    /// </summary>
    public void GoPopupAwakenFragmentStore_TimeShard()
    {
        if (_uiController.TopUIBtnHold)
            return;

        PopupManager.instance.MakeAwakenFragmentStorePopup(ItemTable.eFragmentType.TimeShard);
    }
    /// <summary>
    /// 조각 상점
    /// </summary>
    public void GoPopupAwakenFragmentStore_FissureShard()
    {
        if (_uiController.TopUIBtnHold)
            return;

        PopupManager.instance.MakeAwakenFragmentStorePopup(ItemTable.eFragmentType.FissureShard);
    }

    /// <summary>
    /// Builds the purchase message from the table's ticket cost. When the server has a limit entry
    /// for the buy-ticket packet, it appends the current and maximum counts on a new line.
    /// </summary>
    public void GoPopupBuyGrowthTicket()
    {
        if (_uiController.TopUIBtnHold)
            return;

        //입장권 가격
        var growthCost = TableManagerCS.instance.GrowthRoomTable.GetTicketCost();
        
        //메세지
        string message = SSLocalization.Format("mainlobby", 612, new object[] { growthCost.v3, growthCost.v1 });

        //추가 정보
        var dataPHacl = ManagerCS.instance.GetActiveLimitInfo(PacketType.GrowthRoom_BuyTicketRequestParameter);
        if (dataPHacl != null)
        {
            message += "\n" + SSLocalization.Format("mainlobby", 638, new object[] { dataPHacl.cur, dataPHacl.max });
        }

        // The popup receives the cost type and the v1 cost value, the same value that fills the
        // second slot of the message.
        PopupManager.instance.MakeBuyGrowthTicketPopup(message, growthCost.type, growthCost.v1);
    }

    #endregion

    #region //인벤토리 검사
    /// <summary>
    /// Returns false and shows a popup when the hero list is at or over capacity. The popup's OK
    /// callback goes to team management so the player can make room.
    /// </summary>
    public bool IsHeroCapacity()
    {
        if (_uiController.GetHeroList.heroes.Count >= _uiController.GetHeroList.heroMaxCapacity)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 19), _uiController._FinaceObject.GoTeamManagement, null, default(Vector3));
            
            return false;
        }
        return true;
    }
    /// <summary>
    /// Compares equipment count against item capacity; the popup's callback leads to the EquipEX
    /// screen.
    /// </summary>
    public bool IsItemCapacity()
    {
        if (_uiController.GetEnterLobby.items.Count >= _uiController.GetEnterLobby.itemMaxCapacity)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 20), _uiController._FinaceObject.GoEquipEx, null, default(Vector3));

            return false;
        }
        return true;
    }
    /// <summary>
    /// The rune count comes from ManagerCS rather than from the lobby data.
    /// </summary>
    public bool IsRuneCapacity()
    {
        if (ManagerCS.instance.GetRuneInventoryCount() >= _uiController.GetEnterLobby.runeMaxCapacity)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 21), _uiController._FinaceObject.GoEquipEx, null, default(Vector3));

            return false;
        }
        return true;
    }
    /// <summary>
    /// Full pet storage offers a direct jump to the pet team management screen.
    /// </summary>
    public bool IsPetCapacity()
    {
        if (_uiController.GetEnterLobby.petList.Count >= _uiController.GetEnterLobby.petMaxCapacity)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 32), _uiController._FinaceObject.GoPetTeamManagement, null, default(Vector3));

            return false;
        }
        return true;
    }
    public bool IsJewelCapacity()
    {
        // The capacity is read through the cached _uicontrollerInstance field rather than the lazy
        // property.
        if (_uiController.GetEnterLobby.jewellist.Count >= _uicontrollerInstance.GetEnterLobby.jewelMaxCapacity)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("Mail", 34), _uiController._FinaceObject.GoEquipEx, null, default(Vector3));

            return false;
        }
        return true;
    }
    /// <summary>
    /// Only hero, equip, rune and pet are mapped here. Any other RewardType returns false without
    /// showing a popup.
    /// </summary>
    public bool IsInventoryCapacity(RewardType _type)
    {
        switch(_type)
        {
            case RewardType.Hero:
                return IsHeroCapacity();
            case RewardType.Equip:
                return IsItemCapacity();
            case RewardType.Rune:
                return IsRuneCapacity();
            case RewardType.Pet:
                return IsPetCapacity();
            default:
                return false;
        }
    }
    #endregion

    #region chat func
    public void GoChat()
    {
        // Ignored while the on-screen keyboard is visible.
        if (TouchScreenKeyboard.visible)
            return;

        if (_uiController.TopUIBtnHold)
            return;

        _uiController.GoChat();
    }
    #endregion

    #region helps
    /// <summary>
    /// The help text shown follows the slot's current mode. Ruby mode and the EquipEX state use one
    /// text key, and clover mode uses another.
    /// </summary>
    public void CloverHelp()
    {
        if (_uiController.TopUIBtnHold)
            return;

        if(bRubyMode == true || _uiController.State == UIState.EquipEX)
            PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("managerCS", 22),
                null, null, UIButton.current.transform.position + new Vector3(-0.2f, -0.15f));
        else
            PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("managerCS", 8),
                null, null, UIButton.current.transform.position + new Vector3(-0.2f, -0.15f));
    }

    public void RubyHelp()
    {
        if (_uiController.TopUIBtnHold)
            return;

        PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("managerCS", 22),
            null, null, UIButton.current.transform.position + new Vector3(-0.2f, -0.15f));
    }

    #endregion

    #region other UI func
    /// <summary>
    /// Normally pops one UI state.
    /// </summary>
    public void BackBtn()
    {
        //1. 월드맵 상태에서(맵에서 색상입히기 UI가 돌아가는 중) 뒤로가기 버튼을 눌럿을 때
        if (_uiController.State.Equals(UIState.WorldMap) && _uiController.OpenMakeItem)
        {
            PopupManager.instance.RemoveSmallPops();
            _uiController.ChangeUI2(UIState.MainLobby, true);

        }
        //2. 길드 상태에서(백버튼이 UIState.MainLobby로 이어지되) 홈 버튼을 띄우지 않고 싶을 때
        else if (_uiController.State.Equals(UIState.GuildLobby))
        {
            PopupManager.instance.RemoveSmallPops();
            _uiController.ChangeUI2(UIState.MainLobby, true);
        }
        else
           _uiController.PopUI(); 
    }

    public void ConfigBtn()
    {
        // Each call creates a new copy of the config popup prefab.
        Instantiate(Resmanager.Load("UI/Popup/New_GameConfig", "prefab"));
    }

    /// <summary>
    /// Sets ruby mode and redraws the slot immediately from _Finance. The mode is only set when
    /// CloverText exists, so later SetFinace calls keep drawing rubies.
    /// </summary>
    public void ChangeCloverToRuby()
    {
        if (CloverText != null)
        {
            bRubyMode = true;
            CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().spriteName = "top_ruby";
            CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

            CloverText.text = string.Format("[b]{0}[-]", _Finance.ruby);
        }
    }

    /// <summary>
    /// Reverses ChangeCloverToRuby and redraws the clover cur/max counts from _Finance.
    /// </summary>
    public void ChangeRubyToClover()
    {
        if (CloverText != null)
        {
            bRubyMode = false;
            CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().spriteName = "top_clover";
            CloverText.transform.parent.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

            CloverText.text = string.Format("[b]{0}/{1}[-]", _Finance.curClovers, _Finance.maxClovers);
        }
    }

    /// <summary>
    /// Clears ruby mode without redrawing. The slot keeps showing rubies until the next SetFinace
    /// or ChangeRubyToClover.
    /// </summary>
    public void ChangeRubyToClover2()
    {
        bRubyMode = false;
    }

    /// <summary>
    /// Toggles the parent of the time label, or of the count label when no time label is assigned,
    /// so the whole key group shows or hides together.
    /// </summary>
    public void SetVisibleKey(bool active)
    {
        if (RingTime != null)
            RingTime.transform.parent.gameObject.SetActive(active);
        else if (RingCount != null)
            RingCount.transform.parent.gameObject.SetActive(active);
    }

    /// <summary>
    /// Activates the widget first, then moves it. A width or height of 0 leaves that dimension
    /// unchanged.
    /// </summary>
    public void SetWidgetPosition(TopUIType type, Vector3 localPos, int width = 0, int height = 0, bool innerBtn = true)
    {
        SetWidgetActive(type, true, innerBtn);

        widgets[(int)type].transform.localPosition = localPos;
        if (width != 0)
            widgets[(int)type].width = width;
        if (height != 0)
            widgets[(int)type].height = height;
    }

    public void SetWidgetInactiveAll()
    {
        for(int i=0; i<widgets.Length; i++)
        {
            widgets[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// On activation, a child named Button is shown or hidden according to innerBtn. Deactivation
    /// hides the whole widget and ignores innerBtn.
    /// </summary>
    public void SetWidgetActive(TopUIType type, bool on, bool innerBtn = true)
    {
        if(on == true)
        {
            widgets[(int)type].gameObject.SetActive(true);
            var trans = widgets[(int)type].transform.FindChild("Button");
            if(trans != null)
                trans.gameObject.SetActive(innerBtn);
        }
        else
            widgets[(int)type].gameObject.SetActive(false);
    }
    #endregion

    #region boss raid
    public void BossRaidTicketHelp()
    {
        if (_uiController.TopUIBtnHold)
            return;

        // Uses UIEventTrigger.current for placement, so it must be wired to an event trigger, and
        // the popup is offset to the right instead of the left.
        PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("BossRaidUI", 241), null,
            null, UIEventTrigger.current.transform.position + new Vector3(0.2f, -0.15f));
    }
    #endregion

    #region localPush

    /// <summary>
    /// Estimates the seconds until keys are full: time left on the current key plus one full regen
    /// period for each other missing key. With 2 of 5 keys, 120 s left and a 600 s period, that is
    /// 120 + 600 * 2 = 1320.
    /// </summary>
    private void saveLocalPushKeyValue(ManagerCS.LocalPushKeyType _type, int _curKey, int _maxKey, int _regenTime, int _totalSec)
    {
        int keyType = (int)_type;        
        int remainSec = _totalSec + (_regenTime * (_maxKey - _curKey - 1));
        
        // LocalPush 저장될 남은 키, 키 MAX 값 저장
        ManagerCS.instance.SetLocalPushRemainDPData((ManagerCS.LocalPushKeyType)keyType, _curKey, _maxKey);

        // The time is stored only while keys are missing and the countdown is not negative, so a
        // full count keeps the zero written by initLocalPushKeyRemainSec.
        if(_totalSec >= 0 && _curKey < _maxKey)
        {
            // LocalPush 남은 시간 저장
            ManagerCS.instance.SetLocalPushRemainTimeData((ManagerCS.LocalPushKeyType)keyType, remainSec);
        }
        
    }

    private void initLocalPushKeyRemainSec(ManagerCS.LocalPushKeyType _type)
    {
        ManagerCS.instance.SetLocalPushRemainTimeData(_type, 0);
    }

    #endregion

    #region 타워러시 키
    public void TowerKeyBtn()
    {
        // The recharge time is shown in minutes through integer division, so 1800 seconds displays
        // as 30 and any leftover seconds are dropped.
        string text = SSLocalization.Format("topUI", 13,
                ServerCommon.GameConstraints.TowerRushPlayingTicket,
                ServerCommon.GameConstraints.TowerRushTicketRechargeTime / 60);

        PopupManager.instance.MakePopup(PopupType.SMALLPOP, text,
            null, null, UIEventTrigger.current.transform.position + new Vector3(0.3f, -0.18f, 0f), 1f);
    }
    #endregion

    #region 월드아레나 키
    /// <summary>
    /// Same as TowerKeyBtn, using the arena match ticket count and the world arena recharge period.
    /// </summary>
    public void ArenaKeyBtn()
    {
        string text = SSLocalization.Format("topUI", 14,
                ServerCommon.GameConstraints.ArenaMatchTicket,
                ServerCommon.GameConstraints.WorldArena_TicketRechargeTime / 60);

        PopupManager.instance.MakePopup(PopupType.SMALLPOP, text,
            null, null, UIEventTrigger.current.transform.position + new Vector3(0.3f, -0.18f, 0f), 1f);
    }
    #endregion

    #region Fragment
    /// <summary>
    /// Unlike the other labels, the three shard labels are written without null checks, so all
    /// three must be assigned before this is called.
    /// </summary>
    public void SetFragmentFinance()
    {
        Shard1Text.text = string.Format("[b]{0}[-]", _uiController.GetFragmentCount(5000301));
        Shard2Text.text = string.Format("[b]{0}[-]", _uiController.GetFragmentCount(5000302));
        Shard3Text.text = string.Format("[b]{0}[-]", _uiController.GetFragmentCount(5000303));
    }
    #endregion
}
