using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ServerCommon;
using ServerCommon.Costume;
using ServerCommon.Exploration;
using ServerCommon.RealTimeArena;
using ServerCommon.RoomContents.BossRaid.DataClass;

/// <summary>
/// ManagerCS lobby helpers (members H-Z): discount events, daily limits, shop and store timers,
/// local pushes, costumes, the boss-raid room, explorations, guide quests and missions, and the
/// game's own restart, asset and font handling.
/// </summary>
public partial class ManagerCS : MonoBehaviour
{
    // --- discount events ---

    /// <summary>Base price and text of a popup's discount tooltip ("{0}" is the discounted price).</summary>
    int DiscountTempPrice = 0;
    string DiscountTempFormat = string.Empty;

    bool IsDiscountFestivalRunning(DiscountFestival _festival)
    {
        DateTime now = DateTime.Now;
        return _festival != null && _festival.startDate <= now && now <= _festival.endDate;
    }


    /// <summary>
    /// The discount of the action now on screen: the first running festival content of the
    /// category and protocol (none: null). _bResetTemp drops the tooltip's base price and text.
    /// </summary>
    public void SetDiscountEventInfo(DiscountCategory _category, PacketType _type, bool _bResetTemp = true)
    {
        CurDiscountContent = null;
        for (int i = 0; i < DiscountFestivalList.Count && CurDiscountContent == null; i++)
        {
            if (!IsDiscountFestivalRunning(DiscountFestivalList[i]))
                continue;
            CurDiscountContent = DiscountFestivalList[i].contents.Find(row => row.category == _category && row.protocol_id == _type);
        }
        if (_bResetTemp)
        {
            DiscountTempPrice = 0;
            DiscountTempFormat = string.Empty;
        }
    }


    public void SetDiscountTempPrice(int _price)
    {
        DiscountTempPrice = _price;
    }


    public void SetDiscountTempFormat(string _format)
    {
        DiscountTempFormat = _format;
    }


    /// <summary>
    /// Shows the tooltip while a discount applies: the rate, the discounted base price in the
    /// popup's text when one is set, and with _bShowTime the time the festival has left.
    /// </summary>
    public void SetDiscountEventTooltip(GameObject _tooltip, bool _bShowTime = true)
    {
        if (_tooltip == null)
            return;
        _tooltip.SetActive(CurDiscountContent != null);
        if (CurDiscountContent == null)
            return;

        UILabel label = _tooltip.GetComponentInChildren<UILabel>();
        if (label == null)
            return;

        string text = string.Format("-{0}%", CurDiscountContent.discountrate);
        if (!string.IsNullOrEmpty(DiscountTempFormat))
            text = string.Format(DiscountTempFormat, GetDiscountPrice(DiscountTempPrice)) + " " + text;
        if (_bShowTime)
        {
            DiscountFestival festival = DiscountFestivalList.Find(row => row.evtidx == CurDiscountContent.evtidx);
            if (festival != null)
            {
                TimeSpan left = festival.endDate - DateTime.Now;
                if (left.TotalSeconds > 0)
                    text += string.Format(" {0}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
            }
        }
        label.text = text;
    }


    /// <summary>The price label turns the discount colour when the price is lower than the base, else back to white.</summary>
    public void SetDiscountEventLabel(UILabel _label, int _price, int _basePrice)
    {
        if (_label == null)
            return;
        _label.color = (CurDiscountContent != null && _price < _basePrice) ? Color.green : Color.white;
    }


    /// <summary>The label as above, for prices already written as text: discounted when the texts differ.</summary>
    public void SetDiscountEventLabel(UILabel _label, string _price, string _basePrice)
    {
        if (_label == null)
            return;
        _label.color = (CurDiscountContent != null && _price != _basePrice) ? Color.green : Color.white;
    }


    /// <summary>
    /// Whether the discount the client used is the server's (bSync). When not, the server's
    /// festival replaces the client's (or is dropped when it has none), the action's discount is
    /// chosen again and _resync (the screen's redo with the new price) runs.
    /// </summary>
    public bool IsDiscountEventSync(DiscountCategory _category, PacketType _type, bool _bSync, DiscountFestival _dfInfo, Action _resync = null)
    {
        if (_bSync)
            return true;

        int evtidx = _dfInfo != null ? _dfInfo.evtidx : (CurDiscountContent != null ? CurDiscountContent.evtidx : 0);
        DiscountFestivalList.RemoveAll(row => row.evtidx == evtidx);
        if (_dfInfo != null)
        {
            if (_dfInfo.RemainTimeSec > 0 && _dfInfo.endDate <= _dfInfo.startDate)
            {
                _dfInfo.startDate = DateTime.Now;
                _dfInfo.endDate = DateTime.Now.AddSeconds(_dfInfo.RemainTimeSec);
            }
            DiscountFestivalList.Add(_dfInfo);
        }
        SetDiscountEventInfo(_category, _type, false);
        if (_resync != null)
            _resync();
        return false;
    }


    // --- daily limits ---

    /// <summary>The lobby's daily limits: the shop's daily buy limit and its reset, and the protocols' use counts.</summary>
    public void SetActiveLimitList(bool _bShopDailyBuyLimit, int _remainTimeSec, List<ProtocolDailyActiveLimitContext> _list)
    {
        bDailyActiveLimit = _bShopDailyBuyLimit;
        if (_bShopDailyBuyLimit)
            SetStoreRefreshTimer(_remainTimeSec);
        ActiveLimitList = _list != null ? new List<ProtocolDailyActiveLimitContext>(_list) : new List<ProtocolDailyActiveLimitContext>();
    }


    /// <summary>Keeps the use count the server sent with an answer, in place of the old one.</summary>
    public void UpdateActiveLimitInfo(PacketType _type, ProtocolDailyActiveLimitContext _limit)
    {
        if (_limit == null)
            return;
        _limit.packettype = (int)_type;
        ActiveLimitList.RemoveAll(row => row.packettype == _limit.packettype);
        ActiveLimitList.Add(_limit);
    }


    Action RefreshDailyActiveLimitCallback = null;

    /// <summary>Asks the server for today's limits again, then runs _callback.</summary>
    public void RefreshDailyActiveLimit(Action _callback)
    {
        RefreshDailyActiveLimitCallback = _callback;
        NetworkCS.instance.Connect(PacketType.ProtocolDailyActiveLimitRequestParameter, new List<object>(), ProtocolDailyActiveLimitDlg);
    }


    void ProtocolDailyActiveLimitDlg(ref string _param)
    {
        ProtocolDailyActiveLimitResultParameter res = Newtonsoft.Json.JsonConvert.DeserializeObject<ProtocolDailyActiveLimitResultParameter>(_param);
        if (res != null)
            SetActiveLimitList(res.bShopDailyBuyLimit, res.sdbl_RemainTimeSec, res.list);

        Action callback = RefreshDailyActiveLimitCallback;
        RefreshDailyActiveLimitCallback = null;
        if (callback != null)
            callback();
    }


    // --- shop and store timers ---

    /// <summary>Purchase cool-downs of store products by product index (paid and free ones).</summary>
    Dictionary<int, CountRef> StorePurchaseTimerDic = new Dictionary<int, CountRef>();
    Dictionary<int, CountRef> StorePurchaseFreeTimerDic = new Dictionary<int, CountRef>();
    /// <summary>Premium packages' remaining days by event, and the monthly package's.</summary>
    Dictionary<int, CountRef> PremiumPackageTimerDic = new Dictionary<int, CountRef>();
    CountRef MonthlyPackageTimer = null;
    /// <summary>When the costume store was entered; its sale schedules count from here.</summary>
    DateTime CostumeStoreEnterTime = DateTime.MinValue;

    static CountRef MakeTimer(double _remainSec)
    {
        CountRef timer = new CountRef();
        timer.Init(DateTime.Now, _remainSec);
        return timer;
    }


    public void SetStoreRefreshTimer(int _remainSec)
    {
        GetStoreRefreshTimer = MakeTimer(_remainSec);
    }


    public void SetStorePurchaseTimer(int _pidx, int _remainSec)
    {
        StorePurchaseTimerDic[_pidx] = MakeTimer(_remainSec);
    }


    public void SetStorePurchaseTimer_Free(int _pidx, int _remainSec)
    {
        StorePurchaseFreeTimerDic[_pidx] = MakeTimer(_remainSec);
    }


    public void SetPremiumPackageTimer(int _evtidx, int _remainSec)
    {
        PremiumPackageTimerDic[_evtidx] = MakeTimer(_remainSec);
    }


    public void SetMonthlyPacakgeTimer(int _remainSec)
    {
        MonthlyPackageTimer = MakeTimer(_remainSec);
    }


    public void StartCostumeStoreTimer()
    {
        CostumeStoreEnterTime = DateTime.Now;
    }


    /// <summary>Counts GoblinStoreCoolTime down to 0 (bGoblinStoreTimer while counting, and for one frame at 0, in
    /// which the open store sees its time run out and fetches a new list); then the store has new goods.</summary>
    public void StartGoblinStoreTimer()
    {
        if (bGoblinStoreTimer)
            return;
        bGoblinStoreTimer = true;
        StartCoroutine(GoblinStoreTimer());
    }


    IEnumerator GoblinStoreTimer()
    {
        while (GoblinStoreCoolTime > 0)
        {
            yield return null;
            GoblinStoreCoolTime -= Time.deltaTime;
        }
        GoblinStoreCoolTime = 0;
        bGoblinStoreNew = true;
        yield return null;
        bGoblinStoreTimer = false;
    }


    /// <summary>Counts MarbleDiceCoolTime down to 0; then the free throw is back.</summary>
    public void StartMarbleDiceTimer()
    {
        StartCoroutine(MarbleDiceTimer());
    }


    IEnumerator MarbleDiceTimer()
    {
        while (MarbleDiceCoolTime > 0)
        {
            yield return null;
            MarbleDiceCoolTime -= Time.deltaTime;
        }
        MarbleDiceCoolTime = 0;
        bMarbleDiceNew = true;
    }


    public void SetGrowthRoomTimer(int _roomIdx, int _remainSec)
    {
        GrowthRoomTimerDic[_roomIdx] = MakeTimer(_remainSec);
    }


    public void RemoveGrowthRoomTimer(int _roomIdx)
    {
        GrowthRoomTimerDic.Remove(_roomIdx);
    }


    // --- server time ---

    DateTime ServerTimeAtSet = DateTime.Now;
    DateTime ClientTimeAtSet = DateTime.Now;

    /// <summary>The server's clock: the time it last sent, moved on by the time since.</summary>
    public DateTime ServerTime
    {
        get { return ServerTimeAtSet + (DateTime.Now - ClientTimeAtSet); }
    }


    public void SetServerTime(DateTime _serverTime)
    {
        ServerTimeAtSet = _serverTime;
        ClientTimeAtSet = DateTime.Now;
    }


    // --- local pushes ---

    /// <summary>What a local push of one kind needs: the keys now and at most, and when they are full.</summary>
    class LocalPushData
    {
        public int curKey = 0;
        public int maxKey = 0;
        /// <summary>When the push fires; DateTime.MinValue when none is registered.</summary>
        public DateTime pushTime = DateTime.MinValue;
    }

    Dictionary<LocalPushKeyType, LocalPushData> LocalPushDic = new Dictionary<LocalPushKeyType, LocalPushData>();

    public void InitLocalPushValues()
    {
        LocalPushDic.Clear();
        foreach (LocalPushKeyType type in Enum.GetValues(typeof(LocalPushKeyType)))
            LocalPushDic[type] = new LocalPushData();
    }


    LocalPushData GetLocalPushData(LocalPushKeyType _type)
    {
        LocalPushData data;
        if (!LocalPushDic.TryGetValue(_type, out data))
        {
            data = new LocalPushData();
            LocalPushDic[_type] = data;
        }
        return data;
    }


    public void SetLocalPushRemainDPData(LocalPushKeyType _type, int _curKey, int _maxKey)
    {
        LocalPushData data = GetLocalPushData(_type);
        data.curKey = _curKey;
        data.maxKey = _maxKey;
    }


    /// <summary>The push fires _remainSec from now; 0 registers none.</summary>
    public void SetLocalPushRemainTimeData(LocalPushKeyType _type, int _remainSec)
    {
        GetLocalPushData(_type).pushTime = _remainSec > 0 ? DateTime.Now.AddSeconds(_remainSec) : DateTime.MinValue;
    }


    public void UnRegistKeyLocalPush(LocalPushKeyType _type)
    {
        GetLocalPushData(_type).pushTime = DateTime.MinValue;
    }


    public void UnRegistAllLocalPush()
    {
        foreach (LocalPushData data in LocalPushDic.Values)
            data.pushTime = DateTime.MinValue;
    }


    // --- costumes ---

    public void SetCostumeArticle(List<CostumeArticle> _list)
    {
        MyCostumeArticleList = _list != null ? new List<CostumeArticle>(_list) : new List<CostumeArticle>();
    }


    public void SetCostumeUnvisibleList(List<CostumeVisibleDesc> _list)
    {
        MyCostumeUnvisiblelist = _list != null ? new List<CostumeVisibleDesc>(_list) : new List<CostumeVisibleDesc>();
    }


    public void SetFriendCostumeArticle(List<CostumeArticle> _list)
    {
        FriendCostumeArticleList = _list != null ? new List<CostumeArticle>(_list) : new List<CostumeArticle>();
    }


    // --- boss raid and real-time arena rooms ---

    public void SetBossRaidRoomDesc(ServerCommon.BossRaid.BossRaidRoomDesc _desc)
    {
        CurBossRaidRoom.RoomDesc = _desc;
    }


    public void SetBossRaidRoomCinema(bool _bCinema)
    {
        CurBossRaidRoom.bCinema = _bCinema;
    }


    public void SetBossRaidAI(bool _bAI)
    {
        CurBossRaidRoom.bAIbtn = _bAI;
    }


    public void RemoveBossRaidUserData(long _accidx)
    {
        CurBossRaidRoom.UserDataList.RemoveAll(row => row.accidx == _accidx);
    }


    /// <summary>The camp stats shown to the other members when logging into the raid room.</summary>
    public void SetBossRaidPlayerRaidCampSettingData(string _nickname, string _countryCode, int _atkPW, int _defPW, int _maxHP)
    {
        PlayerRaidCampSettingData data = new PlayerRaidCampSettingData();
        data.nickname = _nickname;
        data.countryCode = _countryCode;
        data.show_AtkPW = _atkPW;
        data.show_DefPW = _defPW;
        data.show_MaxHP = _maxHP;
        PlayerRaidCampSettingData = data;
    }


    public void SetRealTimeArenaRoomDesc(RealTimeArenaRoomDesc _room)
    {
        CurRealTimeArenaRoomDesc = _room;
    }


    // --- explorations and cached heroes ---

    /// <summary>Explorations whose time is up wait for their heroes' return.</summary>
    public void SetExplorationArmesStatus()
    {
        for (int i = 0; ArmesExplorations != null && i < ArmesExplorations.Count; i++)
        {
            ExplorationProgress progress = ArmesExplorations[i];
            if (progress.state == ExplorationProgressState.InExploration && progress.remainTimes <= 0)
                progress.state = ExplorationProgressState.WaitReturn;
        }
    }


    /// <summary>A hero that leaves the player (sold, divided) is taken out of the explorations.</summary>
    public void RemoveAtExplorationArmes(long _manidx)
    {
        for (int i = 0; ArmesExplorations != null && i < ArmesExplorations.Count; i++)
            ArmesExplorations[i].heromanidxlist.RemoveAll(row => row.value == _manidx);
    }


    /// <summary>Forgets what the client keeps about a hero that is gone.</summary>
    public void RemoveAllClientCatchingHeroData(long _manidx)
    {
        firstFullLvHeroManidxList.RemoveAll(row => row.value == _manidx);
        SpecialDungeonHeroCompanionList.RemoveAll(row => row.manidx == _manidx);
        TwistPlayedHeroes.RemoveAll(row => row.manidx == _manidx);
        RemoveAtExplorationArmes(_manidx);
    }


    public void RemoveAllClientCatchingPetData(long _manidx)
    {
        firstFullLvPetManidxList.RemoveAll(row => row.value == _manidx);
    }


    // --- guide quests and missions ---

    /// <summary>
    /// With the guide quests on (bNewGuideQuest), shows or refreshes their banner for the current
    /// unfinished quest (RenewalGuideQuestUpdated.CreateObject). True when the banner shows, so the
    /// guide quest takes the turn (ResultUI then leaves out the mission notice).
    /// </summary>
    public bool RenewalGuideQuestUpdate()
    {
        if (!bNewGuideQuest || guideQuestList == null)
            return false;
        RenewalGuideQuestUpdated.instance.CreateObject();
        return RenewalGuideQuestUpdated.instance.IsActive();
    }


    /// <summary>Rewards of finished missions wait in the lobby: the mission reward popup says so, once.</summary>
    public void MissionNoticePopup()
    {
        UIController uiController = GetUIController();
        if (uiController == null || uiController.GetEnterLobby == null || uiController.GetEnterLobby.newMissionReward <= 0)
            return;
        if (PopupManager.instance.GetPopup(PopupType.MissionReward) != null)
            return;
        uiController.GetEnterLobby.newMissionReward = 0;
        PopupManager.instance.MakePopup(PopupType.MissionReward, string.Empty);
    }


    // --- reward icons ---

    /// <summary>
    /// Puts the reward's icon (from the tables) on the icon's sprite (its own or its "icon"
    /// child's) and hands back the icon name and the reward's name.
    /// </summary>
    public void SetRewardIcon(Transform _icon, ref string _iconName, ref string _rewardName, RewardType _type, int _v1, int _v2, int _v3)
    {
        _iconName = TableManagerCS.instance.FindIconName(_type, _v1, _v2, _v3);
        _rewardName = GetRewardTitle(_type, _v1, _v2, _v3);
        if (_icon == null)
            return;

        UISprite sprite = _icon.GetComponent<UISprite>();
        if (sprite == null)
        {
            Transform child = _icon.FindChild("icon");
            sprite = child != null ? child.GetComponent<UISprite>() : null;
        }
        if (sprite != null)
            sprite.spriteName = _iconName;
    }


    // --- game, assets, fonts ---

    /// <summary>A deep link waiting to be sent once the lobby is up; empty when none.</summary>
    string DeepLinkUrl = string.Empty;

    public void SendDeepLink()
    {
        if (string.IsNullOrEmpty(DeepLinkUrl))
            return;
        Application.OpenURL(DeepLinkUrl);
        DeepLinkUrl = string.Empty;
    }


    /// <summary>The first scene, which starts the game (server choice, title).</summary>
    const string StartSceneName = "SceneStarter";

    /// <summary>
    /// Starts over from the first scene: the macro stops, popups, bundles and tables are dropped,
    /// the login starts again and no screen is asked for. bChangeVersion_SendBGM stops the music
    /// first. bMakeNickNameChange is the callers' flag (true after a shop timeout); nothing here
    /// is known to depend on it.
    /// </summary>
    public void RestartGame(bool bMakeNickNameChange = false, bool bChangeVersion_SendBGM = false)
    {
        if (bChangeVersion_SendBGM)
            SoundBGM.instance.Stop();
        MacroStop();
        PopupManager.instance.RemoveAllPops();
        ResetAssetBundle();
        TableManagerCS.instance.DestroyInstance();
        eLoginState = Login_State.None;
        InitReturnUIValues();
        StartCoroutine(CorutineLoadLevel(StartSceneName));
    }


    /// <summary>Unloads every loaded bundle and drops the slots (Title loads them again).</summary>
    public void ResetAssetBundle()
    {
        if (Asset_Datas == null)
            return;
        for (int i = 0; i < Asset_Datas.Length; i++)
        {
            if (Asset_Datas[i] != null)
            {
                Asset_Datas[i].Unload(true);
                Asset_Datas[i] = null;
            }
        }
        Asset_Datas = null;
    }


    /// <summary>Saves a downloaded bundle under its key in the asset folder.</summary>
    public void SaveAssetFile(byte[] _bytes, string _keystring)
    {
        string path = GetAssetDataPathLocation(_keystring, _keystring);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, _bytes);
    }


    /// <summary>Reads a saved bundle at once (no download).</summary>
    public AssetBundle LoadAssetFileImmediate(string _assetName)
    {
        WWW www = new WWW("file://" + _assetName);
        return www.assetBundle;
    }


    /// <summary>The icon prefabs the screens copy (general, hero, item).</summary>
    public void LoadIconObject()
    {
        IconC = Resmanager.Load("UI/Icon/IconC") as GameObject;
        IconHero = Resmanager.Load("UI/Icon/IconHero") as GameObject;
        IconItem = Resmanager.Load("UI/Icon/IconItem") as GameObject;
    }


    /// <summary>The font of the client's language (Korean keeps the labels' own font).</summary>
    public void SetFontData()
    {
        string language = ApplicationData.ClientLanguage;
        if (language == "JP")
            JapanFont = Resources.Load("Font/JapanFont") as Font;
        else if (language == "CN" || language == "TW")
            ChinaFont = Resources.Load("Font/ChinaFont") as Font;
        else if (language != "KR")
            GlobalFont = Resources.Load("Font/GlobalFont") as Font;
    }
}
