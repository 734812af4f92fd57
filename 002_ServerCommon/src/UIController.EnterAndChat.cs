/*
 * Receives server responses as JSON strings, stores each deserialized result in a field and raises
 * a matching bool flag. A separate method later tests that flag, clears it, asks
 * NetworkCS.CheckNetworkError whether the call succeeded, and only then switches the screen with
 * ChangeUI. The shop, hero collection, hero evaluation, world arena, defense world, tower,
 * attendance, helper list and awakening shop responses all follow this two-step path, so a
 * response handler must run before its follow-up method can act. The same partial class also logs
 * into the chat server and opens the chat panel, copies the current screen object as a backup,
 * updates the finance key display and the piece-exchange flag, and fills a rune detail popup. It
 * also keeps the cached hero list in GetHeroList and the pet list in GetEnterLobby in step with
 * server changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public partial class UIController : MonoBehaviour
{
    void ExitGame()
    {
        ManagerCS.ExitGame();
    }

    /// <summary>
    /// Only parks the result in TempGetShopCashProduct and raises the flag. Nothing reaches
    /// ManagerCS until GetShopCashProductData sees the flag.
    /// </summary>
    void GetShopCashProductDlg(ref string obj)
    {
        TempGetShopCashProduct = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.RenewShop.GetShopCashProudctResult>(obj);
        
        bGetShopCashProductDlg = true;
    }

    /// <summary>
    /// Consumes the shop flag. Only when the network check passes does it copy the parked result
    /// into ManagerCS, stamp the receive time, start the refresh and per-product timers, and open
    /// the Shop screen.
    /// </summary>
    void GetShopCashProductData()
    {
        if(bGetShopCashProductDlg)
        {
            // The flag is cleared before the error check, so a failed response is dropped rather
            // than retried on the next call.
            bGetShopCashProductDlg = false;

            // Unlike the other entry points, which pass null, this check hands RestartGame as the
            // popup callback.
            if (NetworkCS.CheckNetworkError(new delegatePopupMessage(RestartGame)))
            {
                ManagerCS.instance.GetShopCashProduct = TempGetShopCashProduct;
                ManagerCS.instance.bInitShopCashProductResult = true;
                // Both a local and a UTC receive time are kept next to the result, so later code
                // can measure elapsed time from either clock.
                ManagerCS.instance.GetShopCashProductTime = DateTime.Now;
                ManagerCS.instance.GetShopCashProductUTC = DateTime.UtcNow;

                // The store refresh timer is started only when the daily buy limit is active.
                // sdbl_RemainTimeSec is passed through unchanged.
                if(TempGetShopCashProduct.bShopDailyBuyLimit)
                    ManagerCS.instance.SetStoreRefreshTimer(TempGetShopCashProduct.sdbl_RemainTimeSec);

                // Each free product starts its own timer from its remaining seconds. For example,
                // an entry with pidx 5 and remainsec 3600 calls SetStorePurchaseTimer_Free(5,
                // 3600).
                for(int i = 0; i < ManagerCS.instance.GetShopCashProduct.freelist.Count; i++)
                {   
                    ManagerCS.instance.SetStorePurchaseTimer_Free(ManagerCS.instance.GetShopCashProduct.freelist[i].pidx
                        , ManagerCS.instance.GetShopCashProduct.freelist[i].remainsec);                    
                }

                // Same per-product timer setup for the srpilist entries, through
                // SetStorePurchaseTimer instead of the free variant.
                for(int i = 0; i < ManagerCS.instance.GetShopCashProduct.srpilist.Count; i++)
                {
                    ManagerCS.instance.SetStorePurchaseTimer(ManagerCS.instance.GetShopCashProduct.srpilist[i].pidx
                        , ManagerCS.instance.GetShopCashProduct.srpilist[i].remainsec);                    
                }

                // The screen changes only after every timer has been set from the new data.
                ChangeUI(UIState.Shop);
            }            
        }        
    }

    /// <summary>
    /// Deserializes the same lobby result type in both branches. NetworkCS.bEnterLobby decides
    /// whether it replaces GetEnterLobby directly or is parked in TmpGetEnterLobby.
    /// </summary>
    void GetPlayerFinaceDlg(ref string obj)
    {
        if(NetworkCS.bEnterLobby)
        {
            ServerCommon.EnterLobbyResultParameter data = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.EnterLobbyResultParameter>(obj);

            // A null deserialization leaves the target context untouched.
            if (data != null)
                GetEnterLobby = new ServerCommon.EnterLobbyContext(data);
        }
        else
        {
            ServerCommon.EnterLobbyResultParameter data = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.EnterLobbyResultParameter>(obj);

            if (data != null)
                TmpGetEnterLobby = new ServerCommon.EnterLobbyContext(data);
        }

        // Raised even when the response deserialized to null, so this flag marks that a reply
        // arrived, not that it held data.
        bGetPlayerFinaceSuccess = true;
    }

    void GetCollectionsDlg(ref string obj)
    {
        // The collections cache is filled only while it is empty. Later responses are ignored once
        // a value is stored.
        if (NetworkStorageCS.GetGetHeroCollections() == null)
            NetworkStorageCS.SetGetHeroCollections(Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.GetHeroCollectionsResultParameter>(obj));

        // Set whether or not the cache was written, so EnterCollection opens the screen from
        // whatever is cached.
        bEnterCollection = true;
    }

    void EnterCollection()
    {
        if(bEnterCollection)
        {
            bEnterCollection = false;

            // No callback is given to the error check, and on failure the flag is still consumed.
            if(NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.Dictionary);
        }
    }

    void GetHeroEvaluationDlg(ref string obj)
    {
        // Parked until EnterHeroPopularity consumes bGetHeroEvaluation.
        tempGetHeroEvaluationList = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.GetHeroEvaluationListResultParameter>(obj);

        bGetHeroEvaluation = true;
    }

    void EnterHeroPopularity()
    {
        if(bGetHeroEvaluation)
        {
            bGetHeroEvaluation = false;

            if(NetworkCS.CheckNetworkError(null))
            {
                // Only the rank list is copied to ManagerCS; the rest of the parked result stays
                // in tempGetHeroEvaluationList.
                ManagerCS.instance.HeroPopularityData = tempGetHeroEvaluationList.ranklist;
                ManagerCS.instance.bInitHeroPopularityData = true;
                
                ChangeUI(UIState.HeroPopularity);
            }                
        }
    }

    void EnterWorldArenaDlg(ref string obj)
    {
        // The receive time is recorded with the result, presumably so later code can count down
        // from the moment the reply arrived.
        WorldArena_EnterResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.WorldArena.WorldArena_EnterResultParameter>(obj);
        ReceivedWorldArenaTimer = DateTime.Now;
        bEnterWorldArena = true;
    }

    void EnterDefenseWorldDlg(ref string obj)
    {
        EnterDefenseWorldResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.DefenseWorld.EnterDefenseWorldResultParameter>(obj);
        ReceivedDefenseTimer = DateTime.Now;
        bEnterDefenseWorld = true;
    }
    /// <summary>
    /// Writes the same EnterDefenseWorldResult field as EnterDefenseWorldDlg; only the flag
    /// differs. A later reply of either kind overwrites the earlier one, and the flag picks
    /// DefenseWorld instead of DefenseLobby.
    /// </summary>
    void EnterDefenseWorldDlg2(ref string obj)
    {
        EnterDefenseWorldResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.DefenseWorld.EnterDefenseWorldResultParameter>(obj);
        ReceivedDefenseTimer = DateTime.Now;
        bEnterDefenseWorld2 = true;
    }

    void EnterTowerDlg(ref string obj)
    {
        EnterTowerRushWorldV2Result = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.TowerRush.EnterTowerRushWorldV2ResultParameter>(obj);
        ReceivedTowerTimer = DateTime.Now;
        bEnterTower = true;
    }

    /// <summary>
    /// Shares EnterTowerRushWorldV2Result and ReceivedTowerTimer with EnterTowerDlg.
    /// bEnterTowerFortress routes to the TowerFortress screen instead of Tower.
    /// </summary>
    void EnterTowerFortressDlg(ref string obj)
    {
        EnterTowerRushWorldV2Result = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.TowerRush.EnterTowerRushWorldV2ResultParameter>(obj);
        ReceivedTowerTimer = DateTime.Now;
        bEnterTowerFortress = true;
    }

    /// <summary>
    /// Stores attendance info that GetAttendanceInfo later turns into a switch to the DICE screen.
    /// </summary>
    void DiceDlg(ref string obj)
    {
        GetAttendanceInfoResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Attendance.GetAttendanceInfoResultParameter>(obj);
        bGetAttendanceInfo = true;
    }

    void EnterWorldArena()
    {
        if(bEnterWorldArena)
        {
            bEnterWorldArena = false;

            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.ArenaMenu);
        }
    }

    void GetAttendanceInfo()
    {
        if(bGetAttendanceInfo)
        {
            bGetAttendanceInfo = false;

            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.DICE);
        }
    }

    void EnterDefenseWorld()
    {
        if(bEnterDefenseWorld)
        {
            bEnterDefenseWorld = false;

            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.DefenseLobby);
        }
    }
    void EnterDefenseWorld2()
    {
        if(bEnterDefenseWorld2)
        {
            bEnterDefenseWorld2 = false;

            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.DefenseWorld);
        }
    }

    void EnterTower()
    {
        if(bEnterTower)
        {
            bEnterTower = false;

            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.Tower);
        }
    }

    void EnterTowerFortress()
    {
        if(bEnterTowerFortress)
        {
            bEnterTowerFortress = false;

            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.TowerFortress);
        }
    }

    /// <summary>
    /// The two flags are tested independently in one call. If both are set, both screen changes
    /// run, and the awaken special dungeon one comes last.
    /// </summary>
    void GetHelperListUpdate()
    {
        if(bGetHelperList)
        {
            bGetHelperList = false;
            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.Adventure);
        }

        if(bGetHelperListAwakenSpecialDungeon)
        {
            bGetHelperListAwakenSpecialDungeon = false;
            if (NetworkCS.CheckNetworkError(null))
                ChangeUI(UIState.AwakenSpecialDungeonAdventure);
        }
    }

    public void GoMainLobby()
    {
        ChangeUI(UIState.MainLobby);
    }

    /// <summary>
    /// Writes the helper list cache only while it is empty, as GetHelperListAwakenSpecialDungeonDlg
    /// also does. Whichever reply arrives first fills it.
    /// </summary>
    void GetHelperListDlg(ref string obj)
    {
        if (NetworkStorageCS.GetGetHelperList() == null)
            NetworkStorageCS.SetGetHelperList(Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.GetHelperListResultParameter>(obj));

        bGetHelperList = true;
    }

    /// <summary>
    /// Shares the helper list cache with GetHelperListDlg. Only the flag, and so the target screen,
    /// differs.
    /// </summary>
    void GetHelperListAwakenSpecialDungeonDlg(ref string obj)
    {
        if (NetworkStorageCS.GetGetHelperList() == null)
            NetworkStorageCS.SetGetHelperList(Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.GetHelperListResultParameter>(obj));

        bGetHelperListAwakenSpecialDungeon = true;
    }

    /// <summary>
    /// Sends the same login as LoginChat, with false as the final argument. It also sets bChatLogin
    /// so ChatUpdate will open the chat panel.
    /// </summary>
    public void GoChat()
    {
        NetworkCS.ChatServer.LogIn(NetworkCS.UserAccount.ctoken
                              , NetworkCS.UserNickName
                              , ApplicationData.HiveCountryFlag
                              , ManagerCS.instance.UserArena
                              , ManagerCS.instance.UserArena_ex
                              , NetworkCS.iGuildIdx
                              , false);

        bChatLogin = true;
    }

    /// <summary>
    /// Logs into chat without raising bChatLogin, so ChatUpdate does not open the panel for this
    /// call.
    /// </summary>
    public void LoginChat()
    {
        NetworkCS.ChatServer.LogIn(NetworkCS.UserAccount.ctoken
                              , NetworkCS.UserNickName
                              , ApplicationData.HiveCountryFlag
                              , ManagerCS.instance.UserArena
                              , ManagerCS.instance.UserArena_ex
                              , NetworkCS.iGuildIdx
                              , false);
    }

    /// <summary>
    /// Runs once per bChatLogin request. If the chat connection is not in the Logined state, it
    /// logs in again with the final argument set to true. It then closes item-related popups and
    /// small popups and shows the chat panel.
    /// </summary>
    void ChatUpdate()
    {
        if(bChatLogin)
        {
            bChatLogin = false;
            // The state is compared right after the clear, so a login sent by GoChat that has not
            // finished yet triggers this second LogIn.
            if(ChattingConnection.State.Logined != NetworkCS.ChatServer.STATE)
            {
                NetworkCS.ChatServer.LogIn(NetworkCS.UserAccount.ctoken
                              , NetworkCS.UserNickName
                              , ApplicationData.HiveCountryFlag
                              , ManagerCS.instance.UserArena
                              , ManagerCS.instance.UserArena_ex
                              , NetworkCS.iGuildIdx
                              , true);
            }

            // Without ChatModule the login still happens, but no popups are closed and no panel is
            // shown.
            if (ChatModule != null)
            {
                if (PopupManager.CurrentPops.Count > 0)
                {
                    // Matching popups are gathered first and closed in a second loop, so the scan
                    // over CurrentPops does not run while popups are being closed.
                    List<Popup> _close = new List<Popup>();
                    for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
                    {
                        if (PopupManager.CurrentPops[i]._PType == PopupType.MAKEITEM
                            || PopupManager.CurrentPops[i]._PType == PopupType.ITEM
                            || PopupManager.CurrentPops[i]._PType == PopupType.ITEM2
                            || PopupManager.CurrentPops[i]._PType == PopupType.ITEMSELL
                            || PopupManager.CurrentPops[i]._PType == PopupType.MATERIALITEM
                            || PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP
                            || PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP2
                            || PopupManager.CurrentPops[i]._PType == PopupType.HEROMATERIALITEM
                            )
                            _close.Add(PopupManager.CurrentPops[i]);
                    }
                    for (int i = 0; i < _close.Count; i++)
                        _close[i].PressCloseBtn();

                    // Small popups are removed only when at least one popup was open at the start
                    // of this step.
                    PopupManager.instance.RemoveSmallPops();
                }

                ChatUI _chatui = ChatModule.GetComponent<ChatUI>();
                // The panel gets OnChat(false) before CheckChat, in that order.
                _chatui.OnChat(false);
                _chatui.CheckChat();
            }
        }
    }   

    /// <summary>
    /// Records the current State and keeps an inactive copy of CurStateObject in BackUPObject, with
    /// isBackUP marking that a backup exists.
    /// </summary>
    public void SetBackUP()
    {
        isBackUP = true;
        BackUpState = State;
        
        // Unity appends "(Clone)" to instantiated objects. Stripping it first keeps names like
        // "Shop(Clone)" from becoming "Shop(Clone)(Clone)" in the copy; the original is renamed to
        // "Shop".
        string name = CurStateObject.name.Replace("(Clone)", string.Empty);
        
        CurStateObject.name = name;
        BackUPObject = Instantiate(CurStateObject) as GameObject;        
        
        // The copy is deactivated at once so it does not show or run next to the live screen
        // object.
        BackUPObject.SetActive(false);
    }

    public bool GetReserveHiveLogin()
    {
        return bReserveHiveLogin;
    }

    public void SetReserveHiveLogin(bool _ReserveHiveLogin)
    {
        bReserveHiveLogin = _ReserveHiveLogin;
    }
    
    public void SetVisibleFinanceKeyInUI(bool active)
    {
        _FinaceObject.SetVisibleKey(active);
    }

    /// <summary>
    /// Saves a JSON snapshot of the current finance data into NetworkCS.tmpFinaceData before
    /// overwriting the free key counts. It then redraws the finance bar from the modified object.
    /// </summary>
    public void SetFinanceKeyInUI(int curKey, int maxKey)
    {
        NetworkCS.tmpFinaceData = Newtonsoft.Json.JsonConvert.SerializeObject(NetworkCS.FinaceData);

        // For example, curKey 3 and maxKey 5 set freeCurP to 3 and freeMaxP to 5 in the shared
        // FinaceData object itself, not in a copy.
        NetworkCS.FinaceData.dpinfo.freeCurP = curKey;
        NetworkCS.FinaceData.dpinfo.freeMaxP = maxKey;

        _FinaceObject.SetFinace(NetworkCS.FinaceData, true);
    }

    /// <summary>
    /// Each call appends one id, and duplicates are kept; only ClearNewRuneIcon empties the list.
    /// </summary>
    public void AddNewRuneIcons(long nicons)
    {
        nRuneList.Add(nicons);
    }
    public void ClearNewRuneIcon()
    {
        nRuneList.Clear();
    }

    /// <summary>
    /// Returns false when ChatModule is null or has no ChatUI component, so callers cannot tell a
    /// missing panel from a cleared flag.
    /// </summary>
    public bool GetChatUIEscapeFlag()
    {   
        if (ChatModule != null)
        {
            ChatUI _chatui = ChatModule.GetComponent<ChatUI>();
            if (_chatui != null)
            {                
                return _chatui.EscapeFlag;     
            }
        }
        return false; 
    }

    /// <summary>
    /// Does nothing when ChatModule or its ChatUI is missing.
    /// </summary>
    public void SetChatUIEscapeFlag(bool tf)
    {        
        if (ChatModule != null)
        {
            ChatUI _chatui = ChatModule.GetComponent<ChatUI>();
            if (_chatui != null)
            {
                _chatui.EscapeFlag = tf;
            }
        }        
    }

    /// <summary>
    /// Sets ManagerCS.instance.bPieceExchange to true when either the gem pieces or the ruby pieces
    /// in the lobby's piece list reach that reward's exchange count. For example, 120 gem pieces
    /// against an exchange count of 100 gives true.
    /// </summary>
    public void CheckPieceExchange()
    {
        bool tf = false;
        ServerCommon.ItemArticle _gems = GetEnterLobby.piecelist.Find(row => row.idx == TableManagerCS.instance.PieceItemTable.FindIdx(ServerCommon.RewardType.Gems));
        ServerCommon.ItemArticle _ruby = GetEnterLobby.piecelist.Find(row => row.idx == TableManagerCS.instance.PieceItemTable.FindIdx(ServerCommon.RewardType.Ruby));

        if (_gems != null)
        {
            int _cg = TableManagerCS.instance.PieceItemTable.FindExchangeCnt(ServerCommon.RewardType.Gems);
            // An exchange count of 0 is treated as "not exchangeable" and skipped, so a zero count
            // can never make the flag true.
            if (_cg != 0)
            {
                if (_gems.cnt >= _cg)
                    tf = true;
            }
        }

        if (_ruby != null)
        {
            int _cr = TableManagerCS.instance.PieceItemTable.FindExchangeCnt(ServerCommon.RewardType.Ruby);
            if (_cr != 0)
            {
                if (_ruby.cnt >= _cr)
                    tf = true;
            }
        }

        // Written on every call, so a later check clears a flag that an earlier one set.
        ManagerCS.instance.bPieceExchange = tf;
    }

    void AwakeningEquip_EnterShopDlg(ref string obj)
    {
        AwakeningEquip_EnterShopResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.AwakeningEquip_EnterShopResultParameter>(obj);
        
        bAwakeningEquip_EnterShopResult = true;
    }

    void AwakeningEquip_EnterShopReceive()
    {
        if (bAwakeningEquip_EnterShopResult)
        {
            bAwakeningEquip_EnterShopResult = false;

            if (NetworkCS.CheckNetworkError(null))
            {
                ChangeUI(UIState.AwakeningEquipShop);
            }
        }
    }

    /// <summary>
    /// Fills a rune detail panel under obj: name, hero-only text, icon, up to seven option lines,
    /// and one or two icons for the heroes the rune is limited to.
    /// </summary>
    public void OpenRunePopupOther(Transform obj, ServerCommon.Runes.RuneArticle rune, int heroidx = 0)
    {
        // The first option in group 3 supplies searchIdx for the hero-limit lookup further down.
        // With no such option, searchIdx stays 0.
        ServerCommon.Runes.RuneOptionDesc _OptOnlyDesc = rune.optionList.Find(row => row.optgroupno == 3);
        int searchIdx = 0;
        if (_OptOnlyDesc != null) searchIdx = _OptOnlyDesc.optidx;

        ServerCommon.DataTables.RuneTable.AppearInfo _Info = TableManagerCS.instance.RuneTable.FindAppearInfo(rune);

        UILabel _name = obj.FindChild("name").GetComponent<UILabel>();
        // Table strings contain a "■" marker that is stripped before display, here and in the
        // option text below.
        _name.text = _Info.name.Replace("■", string.Empty);

        UILabel _only = obj.FindChild("only").GetComponent<UILabel>();
        _only.text = _Info.heroOnly.Replace("■", string.Empty);

        // Slot layout: 0 is the main option, 1 and 2 are default options, and 3 to 6 are hero-only
        // options.
        UILabel[] _opts = new UILabel[7];
        _opts[0] = obj.FindChild("mainOpt1").GetComponent<UILabel>();
        _opts[1] = obj.FindChild("defaultOpt1").GetComponent<UILabel>();
        _opts[2] = obj.FindChild("defaultOpt2").GetComponent<UILabel>();
        _opts[3] = obj.FindChild("onlyOpt1").GetComponent<UILabel>();
        _opts[4] = obj.FindChild("onlyOpt2").GetComponent<UILabel>();
        _opts[5] = obj.FindChild("onlyOpt3").GetComponent<UILabel>();
        _opts[6] = obj.FindChild("onlyOpt4").GetComponent<UILabel>();

        obj.FindChild("IconC").GetComponent<IconManage>().SetRuneIconInfo(rune, heroidx, true);
        
        // Slots are cleared first because the placement below picks the first slot whose text is
        // still empty.
        for (int i = 0; i < _opts.Length; i++)
            _opts[i].text = string.Empty;

        for (int i = 0 ; i < rune.optionList.Count; i ++)
        {
            ServerCommon.DataTables.RuneTable.OptionRules _opt = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[i].optidx);

            int _i = 0;

            // Group 1 always goes to slot 0. Group 2 fills slot 1, then 2. Group 3 fills 3, 4, 5,
            // then 6. Extra entries in a group overwrite its last slot, and any other group number
            // falls back to slot 0.
            switch (rune.optionList[i].optgroupno)
            {
                case 1: _i = 0; break;
                case 2:
                    if (string.IsNullOrEmpty(_opts[1].text)) _i = 1;
                    else _i = 2; break;
                case 3:
                    if (string.IsNullOrEmpty(_opts[3].text)) _i = 3;
                    else if (string.IsNullOrEmpty(_opts[4].text)) _i = 4;
                    else if (string.IsNullOrEmpty(_opts[5].text)) _i = 5;
                    else _i= 6;
                    break;                
            }

            // The option's explains text is a format string that receives optv1 and optv2 as its
            // first and second arguments.
            _opts[_i].text = string.Format(_opt.explains.Replace("■", string.Empty), rune.optionList[i].optv1, rune.optionList[i].optv2);
        }

        // Panels without an AvailableHero1 child stop here, after the option lines, and show no
        // hero icons.
        Transform _ahero1 = obj.FindChild("AvailableHero1");
        if(_ahero1 == null)
            return ;
        // Collects up to two distinct hero ids limited to searchIdx. Removing every row of the
        // first hero before taking the next makes duplicates harmless; rows for heroes 7, 7, 9
        // give [7, 9].
        List<ServerCommon.DataTables.RuneTable.OptHeroLimits> rune_limitHero = TableManagerCS.instance.RuneTable.RuneOptHeroLimits.FindAll(row => row.optIdx ==  searchIdx); 
        List<int> limithero = new List<int>();
        limithero.Add(rune_limitHero[0].heroIdx);
        rune_limitHero.RemoveAll(row => row.heroIdx == limithero[0]);
        if (rune_limitHero.Count > 0) limithero.Add(rune_limitHero[0].heroIdx);
        // With two heroes both icons are shown. With one, AvailableHero1 is hidden and that hero
        // is drawn in AvailableHero2.
        if (limithero.Count > 1)
        {            
            obj.FindChild("AvailableHero1").gameObject.SetActive(true);
            obj.FindChild("AvailableHero1").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).g_index);
            obj.FindChild("AvailableHero1/back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).grade); 
            // Clearing before adding keeps repeated calls from stacking click handlers on the same
            // button.
            obj.FindChild("AvailableHero1").GetComponent<UIButton>().onClick.Clear();
            obj.FindChild("AvailableHero1").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
            {
                // Clicking shows "★" plus grade, a space and the hero name in a small popup,
                // slightly offset from the pressed button, and destroys it after 2 seconds.
                PopupManager.instance.MakePopup(PopupType.SMALLPOP, "★" + TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).grade + " " + TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).heroname
                       , null, null, UIButton.current.transform.position + new Vector3(-0.03f, -0.15f, 0), 2f, -1);
                PopupManager.instance.GetPopup(PopupType.SMALLPOP).DestroyTime = 2f;
            }));

            obj.FindChild("AvailableHero2").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.FindHeroBase(limithero[1]).g_index);
            obj.FindChild("AvailableHero2/back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.FindHeroBase(limithero[1]).grade);
            obj.FindChild("AvailableHero2").GetComponent<UIButton>().onClick.Clear();
            obj.FindChild("AvailableHero2").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
            {
                PopupManager.instance.MakePopup(PopupType.SMALLPOP, "★" + TableManagerCS.instance.HeroTable.FindHeroBase(limithero[1]).grade + " " + TableManagerCS.instance.HeroTable.FindHeroBase(limithero[1]).heroname
                       , null, null, UIButton.current.transform.position + new Vector3(-0.03f, -0.15f, 0), 2f, -1);
                PopupManager.instance.GetPopup(PopupType.SMALLPOP).DestroyTime = 2f;
            }));
        }
        else
        {
            // In the single-hero case the AvailableHero2 icon and its click handler use
            // limithero[0].
            obj.FindChild("AvailableHero1").gameObject.SetActive(false);
            obj.FindChild("AvailableHero2").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).g_index);
            obj.FindChild("AvailableHero2/back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).grade);
            obj.FindChild("AvailableHero2").GetComponent<UIButton>().onClick.Clear();
            obj.FindChild("AvailableHero2").GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
            {
                PopupManager.instance.MakePopup(PopupType.SMALLPOP, "★" + TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).grade + " " + TableManagerCS.instance.HeroTable.FindHeroBase(limithero[0]).heroname
                       , null, null, UIButton.current.transform.position + new Vector3(-0.03f, -0.15f, 0), 2f, -1);
                PopupManager.instance.GetPopup(PopupType.SMALLPOP).DestroyTime = 2f;
            }));
        }        
        
    }

    public void RemoveHeros(int idx)
    {
    }

    /// <summary>
    /// Runes are unequipped first. Then every hero with this manidx is removed, together with its
    /// exploration and client cache entries. The loop runs backwards so removing an entry does not
    /// skip the next one.
    /// </summary>
    public void HeroMixRemoveHeros(long manidx)
    {
        UnEquipRunes(manidx);

        for (int i = GetHeroList.heroes.Count-1; i >= 0; i--)
        {
            if (GetHeroList.heroes[i].manidx == manidx)
            {
                ManagerCS.instance.RemoveAtExplorationArmes(GetHeroList.heroes[i].manidx);
                ManagerCS.instance.RemoveAllClientCatchingHeroData(GetHeroList.heroes[i].manidx);
                GetHeroList.heroes.Remove(GetHeroList.heroes[i]);
            }
        }

        // Raised even when no hero matched, so the squad is marked changed on every call.
        bChangeHeroSquad = true;
    }

    /// <summary>
    /// Same steps as HeroMixRemoveHeros: unequip runes, drop the client caches, remove the hero
    /// entries and flag the squad as changed.
    /// </summary>
    public void RemoveHeros(long manidx)
    {      
        UnEquipRunes(manidx);

        for (int i = GetHeroList.heroes.Count - 1; i >= 0; i--)
        {
            if (GetHeroList.heroes[i].manidx == manidx)
            {
                ManagerCS.instance.RemoveAtExplorationArmes(GetHeroList.heroes[i].manidx);
                ManagerCS.instance.RemoveAllClientCatchingHeroData(GetHeroList.heroes[i].manidx);
                GetHeroList.heroes.Remove(GetHeroList.heroes[i]);
            }
        }

        bChangeHeroSquad = true;
    }

    /// <summary>
    /// Replaces only the first hero whose manidx matches, after filling the client-side c_ fields
    /// from the tables and lobby data. If nothing matches, the list is left unchanged.
    /// </summary>
    public void SetHero(long manidx, ServerCommon.HeroCompanion data)
    {
        for (int i = 0; i < GetHeroList.heroes.Count; i ++)
        {
            if(GetHeroList.heroes[i].manidx == manidx)
            {   
                // 새로 도감등록
                if(null != NetworkStorageCS.GetGetHeroCollections() &&
                    null == NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Find(row => row.idx == data.idx)) 
                {
                    // A new collection entry starts with maxlv 0 and newflag 1, and the lobby's
                    // new-book counter goes up by one.
                    ServerCommon.CollectedHeroDesc _desc = new ServerCommon.CollectedHeroDesc();
                    _desc.idx = data.idx;
                    _desc.maxlv = 0;
                    _desc.newflag = 1;
                    NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Add(_desc);
                    GetEnterLobby.newHCBookCnt++;
                }

                // 추가정보들
                data.c_grade = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == data.idx).grade;

                // c_lock is 1 when this manidx appears in the lobby's locked hero list, otherwise
                // 0.
                if (null != GetEnterLobby.lockedHeromanidxList.Find(row => row.value == data.manidx))
                    data.c_lock = 1;
                else
                    data.c_lock = 0;

                // If the collections cache is not loaded, no collected entry is found.
                // c_max is 1 only when the collected entry has maxlv equal to 1.
                ServerCommon.CollectedHeroDesc _collectedHero = null != NetworkStorageCS.GetGetHeroCollections() ? NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Find(row => row.idx == data.idx) : null;
                if (_collectedHero != null)
                {
                    if (_collectedHero.maxlv == 1)
                        data.c_max = 1;
                    else
                        data.c_max = 0;
                }
                else
                    data.c_max = 0;

                // c_month marks heroes whose table idx is in this month's hero list.
                if (null != GetEnterLobby.monthOfHeroInfo.heroIdList.Find(row => row.value == data.idx))
                    data.c_month = 1;
                else
                    data.c_month = 0;


                // The list slot now holds the data object itself, replacing the previous entry
                // object.
                GetHeroList.heroes[i] = data;
                break;
            }
        }
    }

    /// <summary>
    /// Appends a hero after filling the same client-side c_ fields as SetHero. No check is made for
    /// a hero with the same manidx already in the list.
    /// </summary>
    public void GetHero(ServerCommon.HeroCompanion data, bool bSpecial = false)
    {
        // 새로 도감등록
        if (null != NetworkStorageCS.GetGetHeroCollections() &&
            null == NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Find(row => row.idx == data.idx))
        {
            ServerCommon.CollectedHeroDesc _desc = new ServerCommon.CollectedHeroDesc();
            _desc.idx = data.idx;
            _desc.maxlv = 0;
            _desc.newflag = 1;
            NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Add(_desc);
            GetEnterLobby.newHCBookCnt++;
        }

        // 추가정보들
        data.c_grade = TableManagerCS.instance.HeroTable.bases.Find(row => row.uidx == data.idx).grade;

        if (null != GetEnterLobby.lockedHeromanidxList.Find(row => row.value == data.manidx))
            data.c_lock = 1;
        else
            data.c_lock = 0;

        if (null != GetEnterLobby.monthOfHeroInfo.heroIdList.Find(row => row.value == data.idx))
            data.c_month = 1;
        else
            data.c_month = 0;

        // Here too an unloaded cache yields no collected entry.
        ServerCommon.CollectedHeroDesc _collectedHero = null != NetworkStorageCS.GetGetHeroCollections() ? NetworkStorageCS.GetGetHeroCollections().collectedHerolist.Find(row => row.idx == data.idx) : null;
        if (_collectedHero != null)
        {
            if (_collectedHero.maxlv == 1)
                data.c_max = 1;
            else
                data.c_max = 0;
        }
        else
            data.c_max = 0;

        // Special heroes get c_state -1; otherwise c_state keeps the value the server sent.
        if(bSpecial)
        {
            data.c_state = -1;
        }

        GetHeroList.heroes.Add(data);
    }

    /// <summary>
    /// Adds each hero in order through the single-hero overload, with bSpecial left false.
    /// </summary>
    public void GetHero(List<ServerCommon.HeroCompanion> data)
    {
        for( int i = 0; i < data.Count; i ++)
        {
            GetHero(data[i]);
        }        
    }

    /// <summary>
    /// Matches on the pet's table idx, so every owned pet of that kind is removed along with its
    /// client cache entries, and bChangePetSquad is raised even if none matched.
    /// </summary>
    public void RemoveUseIdxPet(int _idx)
    {
        for (int i = GetEnterLobby.petList.Count - 1; i >= 0; i--)
        {
            if (GetEnterLobby.petList[i].idx == _idx)
            {
                ManagerCS.instance.RemoveAllClientCatchingPetData(GetEnterLobby.petList[i].manidx);
                GetEnterLobby.petList.Remove(GetEnterLobby.petList[i]);
            }
        }


        bChangePetSquad = true;
    }
    /// <summary>
    /// Same removal as RemoveUseIdxPet but keyed on manidx, so normally a single owned pet.
    /// </summary>
    public void RemoveUseManidxPet(long _manidx)
    {
        for (int i = GetEnterLobby.petList.Count - 1; i >= 0; i--)
        {
            if (GetEnterLobby.petList[i].manidx == _manidx)
            {
                ManagerCS.instance.RemoveAllClientCatchingPetData(GetEnterLobby.petList[i].manidx);
                GetEnterLobby.petList.Remove(GetEnterLobby.petList[i]);
            }
        }


        bChangePetSquad = true;
    }
}
