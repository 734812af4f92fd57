/*
 * Unity screen component that shows the hero picked for a growth room, lets the player add pending
 * growth points to option slots, previews the resulting stats and cost, and sends the result to
 * the server. Init reads the selected room and hero from ManagerCS, fills the hero header and
 * copies the saved growth into tmpHeroGrowth, a working copy. SelectOptionSlot raises one level in
 * that copy and records its level-up cost, then SetOptionSlot rebuilds every slot label, the cost
 * totals and, through CalcAbillity, the stat preview. Network callbacks only store the parsed
 * reply and set a flag, and Update polls those flags each frame to apply the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.GrowthRoom;
using ServerCommon.DataTables;

public class GrowthRoomHeroInfo : MonoBehaviour {

    /// <summary>
    /// Found in Awake through the object named "UIObject"; used for the ticket count, hero updates,
    /// the back button and PopUI.
    /// </summary>
    private UIController _uiController;

    // 영웅 정보
    private int RoomIdx;
    /// <summary>
    /// Stats without growth; CalcAbillity copies it on every refresh so growth is never applied on
    /// top of itself.
    /// </summary>
    private CombatUnitAbilities HeroBaseStat = new CombatUnitAbilities();
    private HeroCompanion HeroData;
    /// <summary>
    /// Growth as saved for the hero; may be null, and every use checks for that.
    /// </summary>
    private HeroGrowth HeroGrowthData;
    /// <summary>
    /// Editable copy of the growth; comparing it with HeroGrowthData decides which slots count as
    /// raised.
    /// </summary>
    private HeroGrowth tmpHeroGrowth = new HeroGrowth();
    /// <summary>
    /// Cap on the sum of all slot levels for the hero's grade.
    /// </summary>
    private int HeroMaxGrowthPoint;
    public UITexture HeroTexture;
    public UISprite HeroBack;
    public UILabel HeroName;
    public UISprite HeroGrade;
    public UISprite HeroType;
    public UISprite HeroRace;
    public UISprite HeroSynastry;

    // 영웅 능력치 정보
    public UILabel Attack;
    public UILabel Defence;
    public UILabel MaxHP;
    public UILabel DodgeRate;
    public UILabel MoveSpeed;
    public UILabel CriticalRate;
    public UILabel AccuracyRate;
    public UILabel SkillPower;
    public UILabel GrowthPoint;

    // 영웅 강화 렙업 정보
    bool bIsGrowthPointUp;
    /// <summary>
    /// point and bSlotLvUp hold one entry per option slot, indexed by option idx minus one.
    /// </summary>
    int[] point;
    bool[] bSlotLvUp;
    /// <summary>
    /// One entry per point added since the last clear, in click order; SetOptionSlot sums them into
    /// the cost fields.
    /// </summary>
    List<GrowthRoomTable.LvUpInfo> tmpLvUpCost = new List<GrowthRoomTable.LvUpInfo>();
    public GameObject InitBtnMask;
    public GameObject[] GrowthOptionSlot;

    // 강화 버튼
    public UISprite CostType;
    public UILabel CostValue;
    public UILabel CostTimeSec;
    public GameObject ClearBtnMask;
    public GameObject StartBtnMask;

    /// <summary>
    /// Totals rebuilt by SetOptionSlot and read by GetTimeText, SelectGrowthStartBtn and
    /// GrowthStart.
    /// </summary>
    int cost_value;
    int cost_ticket;
    int cost_timesec;

    // 네트워크
    GrowthRoom_InitResultParameter GrowthRoom_InitResult;
    /// <summary>
    /// Each flag is set by its network callback and cleared in Update when the stored reply is
    /// handled.
    /// </summary>
    bool bGrowthRoom_InitResult;
    GrowthRoom_SetResultParameter GrowthRoom_SetResult;
    bool bGrowthRoom_SetResult;

    // 파라미터
    List<object> param = new List<object>(); 

    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        // Sized before Init runs, because Init reaches SetOptionSlot, which writes into both
        // arrays.
        point = new int[GrowthOptionSlot.Length];   
        bSlotLvUp = new bool[GrowthOptionSlot.Length];

        Init();
    }

    void Start()
    {
        // SetBackBtn waits one frame before rebinding the back button.
        StartCoroutine(SetBackBtn());
    }

    void Init()
    {
        RoomIdx = ManagerCS.instance.GrowthRoom_SelectedRoomIdx;
        HeroData = ManagerCS.instance.GrowthRoom_SelectedHeroData;

        // With no selected hero the screen pops itself and the rest of the setup is skipped.
        if (HeroData == null)
        {
            // 대기실로 다시 돌아감!
            SelectBackBtn();
            return;
        }

        HeroGrowthData = HeroData.GetHeroGrowth();  // 이전 영웅 강화 정보

        HeroBases Hero = TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx);
        
        // 영웅의 풀 강화 포인트 계산
        HeroMaxGrowthPoint = TableManagerCS.instance.GrowthRoomTable.GetGradeTotalMaxLv(Hero.grade);

        // Hero Status
        string iconName = ManagerCS.instance.GetHeroCostumeIcon(HeroData.idx, HeroData.costidx, HeroData.cosmanidx);
        HeroTexture.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconName);
        HeroBack.color = DefineClass.getHeroBackColor(Hero.grade);
        HeroName.text = Hero.heroname;
        HeroGrade.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, Hero.grade);
        // Sized to the sprite's native pixels first, then shrunk to 0.8.
        HeroGrade.MakePixelPerfect();
        HeroGrade.transform.localScale = Vector3.one * 0.8f;

        #region 영웅 환상타입 아이콘
        HeroType.spriteName = TableManagerCS.instance.FindIconType(Hero.HEROTYPE);
        HeroRace.spriteName = TableManagerCS.instance.FindIconMode(Hero.race);
        
        // 환상 시너지에 따른 위치 변경
        if (Hero.hero_synastry == 0)
        {
            // Without synergy the type and race icons move right into the space of the hidden
            // synergy icon; the race icon takes its y and z from the type icon.
            HeroType.transform.localPosition = new Vector3(31f, HeroType.transform.localPosition.y, HeroType.transform.localPosition.z);
            HeroRace.transform.localPosition = new Vector3(97f, HeroType.transform.localPosition.y, HeroType.transform.localPosition.z);
            HeroSynastry.gameObject.SetActive(false);
        }
        else
        {
            HeroType.transform.localPosition = new Vector3(-2f, HeroType.transform.localPosition.y, HeroType.transform.localPosition.z);
            HeroRace.transform.localPosition = new Vector3(64f, HeroType.transform.localPosition.y, HeroType.transform.localPosition.z);
            HeroSynastry.gameObject.SetActive(true);
            HeroSynastry.spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(Hero.hero_synastry);
        }
        #endregion

        // The reset button mask is shown only when the saved growth totals zero, so there is
        // nothing to reset.
        InitBtnMask.SetActive(GetHeroGrowthTotalPoint(HeroGrowthData) == 0);

        // 영웅 스테이터스 보여주기
        HeroBaseStat = new CombatUnitAbilities();
        TableManagerCS.instance.HeroTable.GetBaseAbility(HeroData, HeroBaseStat);  // 순수한 영웅 스탯

        // 영웅 강화 정보
        if (tmpHeroGrowth == null)
            tmpHeroGrowth = new HeroGrowth();
        if (HeroGrowthData != null)
        {
            for (int i = 0; i < HeroGrowthData.list.Count; ++i)
            {
                HeroGrowthContext tmp = new HeroGrowthContext();
                tmp.idx = HeroGrowthData.list[i].idx;
                tmp.lv = HeroGrowthData.list[i].lv;
                tmpHeroGrowth.list.Add(tmp);
            }
        }

        bIsGrowthPointUp = false;
        // Replaces tmpHeroGrowth with a fresh copy of the saved growth, empties the pending costs
        // and refreshes all slots, labels and stats.
        ClearSelectOption();
    }

    #region 최적화 슬롯 선택
    public void SelectOptionSlot()
    {
        // The option index comes from the name of the clicked object, which must parse as an
        // integer; 570 + idx is the option's localized name.
        int idx = int.Parse(UIEventTrigger.current.name);

        if (tmpHeroGrowth == null)
            tmpHeroGrowth = new HeroGrowth();

        int lv = 0;

        HeroGrowthContext find = tmpHeroGrowth.list.Find(row => row.idx == idx);
        if (find != null)
        {
            lv = find.lv;
        }

        // A slot already at its table maximum shows a popup and stays unchanged.
        if (lv >= TableManagerCS.instance.GrowthRoomTable.GetOptionMaxLv(idx))
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 602, SSLocalization.Get("mainlobby", 570 + idx)));
            return;
        }

        // Once the summed levels reach the grade cap no slot can take another point.
        if (GetHeroGrowthTotalPoint(tmpHeroGrowth) >= HeroMaxGrowthPoint)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 603));
            return;
        }

        GameObject eff = UIEventTrigger.current.transform.FindChild("icon_back/SlotEffect").gameObject;

        if (eff != null)
        {
            // Stops every coroutine on this component, including an earlier effect still in its
            // two-second wait, before replaying the effect.
            StopAllCoroutines();
            StartCoroutine("SlotSelectEffect", eff);
        }

        // A slot gets its entry in the working copy only when its first point is added.
        if (find == null)
        {
            find = new HeroGrowthContext();
            find.idx = idx;
            tmpHeroGrowth.list.Add(find);
        }

        find.lv++;
        // The cost is looked up by the new level: a slot at level 2 clicked once goes to 3 and
        // appends GetLvUpCost(3); two clicks on an empty slot append the costs for levels 1 and 2.
        tmpLvUpCost.Add(TableManagerCS.instance.GrowthRoomTable.GetLvUpCost(find.lv));
        bIsGrowthPointUp = true;
        SetOptionSlot();
    }

    /// <summary>
    /// Turning the effect off first makes a repeated click restart it; it hides itself after two
    /// seconds.
    /// </summary>
    IEnumerator SlotSelectEffect(GameObject _eff)
    {
        if (_eff.activeInHierarchy)
            _eff.SetActive(false);

        _eff.SetActive(true);
        yield return new WaitForSeconds(2f);
        _eff.SetActive(false);
    }
    #endregion

    #region 슬롯 업데이트
    /// <summary>
    /// Rebuilds all slot display state from tmpHeroGrowth and tmpLvUpCost; called after every
    /// change to either.
    /// </summary>
    void SetOptionSlot()
    {
        // 슬롯 초기화
        for (int i = 0; i < GrowthOptionSlot.Length; ++i)
        {
            point[i] = 0;
            bSlotLvUp[i] = false;
        }

        // 슬롯 값 대입
        for (int i = 0; i < tmpHeroGrowth.list.Count; ++i)
        {
            // Option indices start at 1, so option 1 is stored in point[0].
            point[(int)tmpHeroGrowth.list[i].idx - 1] = tmpHeroGrowth.list[i].lv;
            // A slot counts as raised when its working level beats its saved level, e.g. saved 2
            // and working 3, or, with no saved entry, when its level is above zero.
            if (HeroGrowthData != null && HeroGrowthData.list.Find(row => row.idx == tmpHeroGrowth.list[i].idx) != null)
                bSlotLvUp[(int)tmpHeroGrowth.list[i].idx - 1] = tmpHeroGrowth.list[i].lv > (int)(HeroGrowthData.list.Find(row => row.idx == tmpHeroGrowth.list[i].idx).lv) ? true : false;
            else
                bSlotLvUp[(int)tmpHeroGrowth.list[i].idx - 1] = tmpHeroGrowth.list[i].lv > 0 ? true : false;
        }

        // 슬롯 이미지 변경
        for (int i = 0; i < GrowthOptionSlot.Length; ++i)
        {
            // Raised slots get their own colour tags on both labels.
            GrowthOptionSlot[i].transform.FindChild("point").GetComponent<UILabel>().text = string.Format("{0}{1}", bSlotLvUp[i] ? "[870000]" : "[43342B]", point[i]);
            // Description text uses key 588 + i with the option value for slot i + 1 at its
            // current level, rounded to two decimals.
            GrowthOptionSlot[i].transform.FindChild("explain").GetComponent<UILabel>().text = string.Format("{0}{1}", bSlotLvUp[i] ? "[89D033]" : "[D8B980]", SSLocalization.Format("mainlobby", 588 + i, System.Math.Round(TableManagerCS.instance.GrowthRoomTable.GetOptionValue(i + 1, point[i]), 2)));
        }

        // 강화 정보
        cost_value = 0;
        cost_ticket = 0;
        cost_timesec = 0;
        // Money, tickets and time are summed over every pending level-up entry.
        for (int i = 0; i < tmpLvUpCost.Count; ++i)
        {
            cost_value += tmpLvUpCost[i].cost_v1;
            cost_ticket += tmpLvUpCost[i].tickets;
            cost_timesec += tmpLvUpCost[i].timesec;
        }

        CostType.spriteName = TableManagerCS.instance.FindIconName((RewardType)GameConstraints.GrowthRoom_LevelupCostRewardType);
        CostType.MakePixelPerfect();
        CostValue.text = cost_value.ToString();
        CostTimeSec.text = string.Format("{0}\n{1}", SSLocalization.Get("mainlobby", 596), GetTimeText());

        // Both masks stay shown until at least one point has been added.
        ClearBtnMask.SetActive(!bIsGrowthPointUp);
        StartBtnMask.SetActive(!bIsGrowthPointUp);

        // 영웅 스테이터스 업데이트
        CalcAbillity();
    }

    /// <summary>
    /// Shows the two largest units of the total time: 3700 seconds is 1 hour 1 minute with key 598,
    /// and 90000 seconds is 1 day 1 hour with key 597.
    /// </summary>
    string GetTimeText()
    {
        string str = string.Empty;
        System.TimeSpan time = new System.TimeSpan(0, 0, cost_timesec);

        if (time.Days >= 1)
            str = SSLocalization.Format("mainlobby", 597, time.Days, time.Hours);
        else if (time.Hours >= 1)
            str = SSLocalization.Format("mainlobby", 598, time.Hours, time.Minutes);
        else if (time.Minutes >= 1)
            str = SSLocalization.Format("mainlobby", 599, time.Minutes, time.Seconds);
        else
            str = SSLocalization.Format("mainlobby", 600, time.Seconds);
        
        return str;
    }

    /// <summary>
    /// Applies the working growth to a copy of the base stats and writes each label; label colours
    /// read bSlotLvUp at fixed indices 0 to 7, so slot order must match this stat order.
    /// </summary>
    void CalcAbillity()
    {
        CombatUnitAbilities ability = new CombatUnitAbilities();
        ability.CopyFrom(HeroBaseStat);
        TableManagerCS.instance.HeroTable.GetHeroGrowthAbility(tmpHeroGrowth, ability, null, null);

        Attack.text = ability.atkPW.ToString();
        Attack.color = DefineClass.getColor(bSlotLvUp[0] ? "89,D0,33" : "B7,A3,7B");
        Defence.text = ability.defPW.ToString();
        Defence.color = DefineClass.getColor(bSlotLvUp[1] ? "89,D0,33" : "B7,A3,7B");
        MaxHP.text = ability.maxHp.ToString();
        MaxHP.color = DefineClass.getColor(bSlotLvUp[2] ? "89,D0,33" : "B7,A3,7B");

        // 백분율
        DodgeRate.text = string.Format("{0}%", System.Math.Round((ability.dodgeC + ability.g3 * 0.01f), 1));
        DodgeRate.color = DefineClass.getColor(bSlotLvUp[3] ? "89,D0,33" : "B7,A3,7B");
        // g1 scales speed in hundredths of a percent: movSPD 100 with g1 500 gives 100 + 100 × 500
        // × 0.0001 = 105.
        MoveSpeed.text = System.Math.Round((ability.movSPD + ability.movSPD * ability.g1 * 0.01f * 0.01f), 1).ToString();
        MoveSpeed.color = DefineClass.getColor(bSlotLvUp[4] ? "89,D0,33" : "B7,A3,7B");
        CriticalRate.text = string.Format("{0}%", System.Math.Round((ability.criC + ability.criC * ability.g2 * 0.01f * 0.01f), 1));
        CriticalRate.color = DefineClass.getColor(bSlotLvUp[5] ? "89,D0,33" : "B7,A3,7B");
        // Accuracy shows only a1 divided by 100.
        AccuracyRate.text = string.Format("{0}%", System.Math.Round((ability.a1 * 0.01f), 1));
        AccuracyRate.color = DefineClass.getColor(bSlotLvUp[6] ? "89,D0,33" : "B7,A3,7B");
        
        HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx);
        var skillPrimary = TableManagerCS.instance.SkillPrimaryHeroTable.skillList.Find(row => row.uidx == hero.skillprimary);
        // Skill power is the primary skill's base power raised by a2 in hundredths of a percent,
        // rounded to a whole number.
        SkillPower.text = string.Format("{0}%", System.Math.Round(skillPrimary.skillpower + skillPrimary.skillpower * (ability.a2 * 0.01f * 0.01f), 0));
        SkillPower.color = DefineClass.getColor(bSlotLvUp[7] ? "89,D0,33" : "B7,A3,7B");
        
        int point = GetHeroGrowthTotalPoint(tmpHeroGrowth);
        // The point total is colour-tagged while unsent points are pending, and shown over the
        // grade cap.
        GrowthPoint.text = string.Format(SSLocalization.Format("mainlobby", 587, string.Format(bIsGrowthPointUp? "[89D033]{0}[-]" : "{0}", point), HeroMaxGrowthPoint));
    }

    /// <summary>
    /// Clicked object's name is the stat index; keys 621 + idx and 629 + idx give title and body,
    /// and the popup is offset from the clicked object.
    /// </summary>
    public void DetailStatusSmallPopup()
    {
        int idx = int.Parse(UIEventTrigger.current.name);

        PopupManager.instance.MakeSmallPopupJewel(
            SSLocalization.Get("mainlobby", 621 + idx),
            SSLocalization.Get("mainlobby", 629 + idx),
            transform.position,
            UIEventTrigger.current.transform.position + new Vector3(0.15f, 0.25f, 0f),
            3f
        );
    }

    /// <summary>
    /// Discards pending points and costs by rebuilding the working copy from the saved growth.
    /// </summary>
    public void ClearSelectOption()
    {
        // 영웅 강화 정보
        tmpHeroGrowth = new HeroGrowth();
        if (HeroGrowthData != null)
        {
            for (int i = 0; i < HeroGrowthData.list.Count; ++i)
            {
                HeroGrowthContext tmp = new HeroGrowthContext();
                tmp.idx = HeroGrowthData.list[i].idx;
                tmp.lv = HeroGrowthData.list[i].lv;
                tmpHeroGrowth.list.Add(tmp);
            }
        }
        tmpLvUpCost = new List<GrowthRoomTable.LvUpInfo>();
        bIsGrowthPointUp = false;
        SetOptionSlot();
    }
    #endregion

    #region 강화 시작 버튼
    /// <summary>
    /// Confirmation popup with the current totals; GrowthStart runs only if the player accepts.
    /// </summary>
    public void SelectGrowthStartBtn()
    {
        PopupManager.instance.MakeGrowthStartPopup(
            SSLocalization.Format("mainlobby", 611, TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).heroname, GetTimeText()), 
            cost_ticket,
            (RewardType)GameConstraints.GrowthRoom_LevelupCostRewardType,
            cost_value,
            GrowthStart);
    }

    /// <summary>
    /// Ticket count comes from the room enter result held by UIController.
    /// </summary>
    void GrowthStart()
    {
        // 티켓 체크
        if (_uiController.GrowthRoom_EnterResult.ticketcnt < cost_ticket)
        {
            // 티켓이 없으면 티켓 샀는지 물어보기
            RewardValueDesc rwd = TableManagerCS.instance.GrowthRoomTable.GetTicketCost();
            // Without enough tickets a buy popup is offered instead, with the daily purchase limit
            // appended when one exists.
            string str = SSLocalization.Format("mainlobby", 604, rwd.v3, rwd.v1);
            ProtocolDailyActiveLimitContext limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.GrowthRoom_BuyTicketRequestParameter);
            if (limit != null) str = str + "\n" + SSLocalization.Format("mainlobby", 638, limit.cur, limit.max);

            PopupManager.instance.MakeBuyGrowthTicketPopup(str, (RewardType)rwd.type, rwd.v1);
            return;
        }

        // 재료 체크
        if (!ManagerCS.instance.CheckEnoughCost((RewardType)GameConstraints.GrowthRoom_LevelupCostRewardType, cost_value))
            return;

        // 변경된 영웅 강화 정보 서버에 보내기
        param.Clear();
        // Request parameters in order: room index, hero manidx, working growth.
        param.Add(RoomIdx);
        param.Add(HeroData.manidx);
        param.Add(tmpHeroGrowth);

        NetworkCS.instance.Connect(PacketType.GrowthRoom_SetRequestParameter, param, GrowthStartDlg, false);
    }

    /// <summary>
    /// Runs as the network callback, so it only stores the reply and raises the flag for Update.
    /// </summary>
    void GrowthStartDlg(ref string data)
    {
        GrowthRoom_SetResult = Newtonsoft.Json.JsonConvert.DeserializeObject<GrowthRoom_SetResultParameter>(data);
        bGrowthRoom_SetResult = true;
    }

    void GrowthStartReceive()
    {
        if (bGrowthRoom_SetResult)
        {
            bGrowthRoom_SetResult = false;
            // On success the daily limit is updated and the screen closes.
            if (NetworkCS.CheckNetworkError() == true)
            {
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.GrowthRoom_SetRequestParameter, GrowthRoom_SetResult.limit);
                SelectBackBtn();
            }
        }
    }
    #endregion

    #region 영웅 초기화 버튼
    /// <summary>
    /// The reset cost is checked before the confirmation popup, with the daily reset limit appended
    /// when known.
    /// </summary>
    public void SelectInitHeroGrowthBtn()
    {
        // 비용 계산
        RewardValueDesc cost = TableManagerCS.instance.GrowthRoomTable.GetInitCost();

        // 재료 체크
        if (!ManagerCS.instance.CheckEnoughCost((RewardType)cost.type, cost.v1))
            return;

        string HeroName = TableManagerCS.instance.HeroTable.GetHeroName(HeroData.idx);
        string bodyString = SSLocalization.Format("mainlobby", 609, cost.v1, HeroName);

        ProtocolDailyActiveLimitContext limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.GrowthRoom_InitRequestParameter);
        if (limit != null) bodyString = bodyString + "\n" + SSLocalization.Format("mainlobby", 638, limit.cur, limit.max);
        PopupManager.instance.MakeCheckCostPopup(
            bodyString,
            SelectInitHeroGrowth, (RewardType)cost.type, cost.v1
            );
    }

    void SelectInitHeroGrowth()
    {
        param.Clear();
        // The reset request carries only the hero's manidx.
        param.Add(HeroData.manidx);

        NetworkCS.instance.Connect(PacketType.GrowthRoom_InitRequestParameter, param, InitHeroGrowthDlg, false);
    }

    void InitHeroGrowthDlg(ref string data)
    {
        GrowthRoom_InitResult = Newtonsoft.Json.JsonConvert.DeserializeObject<GrowthRoom_InitResultParameter>(data);
        bGrowthRoom_InitResult = true;
    }

    void InitHeroGrowthReceive()
    {
        if (bGrowthRoom_InitResult)
        {
            bGrowthRoom_InitResult = false;
            if (NetworkCS.CheckNetworkError())
            {
                // On success the updated hero replaces the old one in UIController and in the
                // selection, and Init rebuilds the screen from it.
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.GrowthRoom_InitRequestParameter, GrowthRoom_InitResult.limit);

                string HeroName = TableManagerCS.instance.HeroTable.GetHeroName(HeroData.idx);

                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 620, HeroName));

                _uiController.SetHero(GrowthRoom_InitResult.update_hero.manidx, GrowthRoom_InitResult.update_hero);
                ManagerCS.instance.GrowthRoom_SelectedHeroData = GrowthRoom_InitResult.update_hero;
                
                Init();
            }
        }
    }
    #endregion

    public void ChangeHeroBtn()
    {
        // Init is passed as the popup's callback so the screen reloads after the hero choice.
        PopupManager.instance.MakeGrowthRoomEnterPopup(RoomIdx, HeroData.manidx, Init);
    }

    public void SelectGuideBtn()
    {
        PopupManager.instance.MakeGrowthGuidePopup();
    }

    /// <summary>
    /// Sum of all slot levels; null growth counts as zero.
    /// </summary>
    int GetHeroGrowthTotalPoint(HeroGrowth _growth)
    {
        int point = 0;
        if (_growth != null)
        {
            for (int i = 0; i < _growth.list.Count; ++i)
            {
                point += _growth.list[i].lv;
            }
        }
        return point;
    }

    IEnumerator SetBackBtn()
    {
        // Waits one frame before replacing every back button handler with SelectBackBtn.
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        _uiController.PopUI();
    }

    /// <summary>
    /// Polls both reply flags every frame, so results are handled here and not in the network
    /// callbacks.
    /// </summary>
    void Update()
    {
        GrowthStartReceive();
        InitHeroGrowthReceive();
    }
}
