/*
 * Drives an arena team popup that shows hero slots, pet slots and an ordered row of auto-skill
 * icons, and lets the player switch auto-skill on or off and reorder it by tapping two icons in
 * turn. InitDefenseUI builds the slots from a JSON team overview and InitReadyUI from companion
 * arrays; both fill TeamHeroNodes first, because the auto-skill row is then matched against those
 * nodes by heromanidx to build TeamAutoSkillNodesList. Closing in the defense-setting state sends
 * the order to the server, and the popup closes only after Update sees the reply. In the ready
 * state the order is stored on the UI controller and the setup callback runs before closing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.WorldArena;
using Newtonsoft.Json;

public class PopupArenaTeamInfo : MonoBehaviour
{
    public UILabel TitleLabel;
    public Transform[] TeamIconObjs;
    public Transform[] PetIconObjs;
    public TweenPosition AutoSkillPos;
    public TweenAlpha AutoSkillOn;
    public TweenAlpha AutoSkillOff;
    public GameObject AutoSkillTouching;
    public Transform[] AutoSkillIconObjs;
	public GameObject AutoSkillIconTouchUnable;
    private GameObject tArenaSelectArrow;
    private UIController _uiController;
    private Popup Popup;

    /// <summary>
    /// One node per hero slot, index i holding slot i + 1; setTeamListIcon fills them and
    /// isEmptyHeroes and the auto-skill matching read them, so they must be set before the
    /// auto-skill row is built.
    /// </summary>
    private WorldArenaTeamOverviewNode[] TeamHeroNodes = new WorldArenaTeamOverviewNode[5];
    private WorldArenaTeamOverviewNode[] TeamPetNodes = new WorldArenaTeamOverviewNode[5];
    /// <summary>
    /// Hero picked by the first tap on an auto-skill icon; equipAutoSkillIcon replaces it with a
    /// fresh node after a swap, so it always refers to a node rather than null.
    /// </summary>
    private WorldArenaTeamOverviewNode PrevAutoSkillHeroNode = new WorldArenaTeamOverviewNode();
    private bool bAutoSkill = false;
    /// <summary>
    /// True while a first pick is waiting for a second tap, which is also while the "select" arrows
    /// are on screen.
    /// </summary>
    private bool bSelectListIcon = false;
    /// <summary>
    /// Current auto-skill order; its heromanidx values become skillOrders, in list order, both in
    /// the server request and in the ready-state save.
    /// </summary>
    private List<WorldArenaTeamOverviewNode> TeamAutoSkillNodesList = new List<WorldArenaTeamOverviewNode>();
    /// <summary>
    /// Set only by InitReadyUI and called only on the ready-state close path.
    /// </summary>
    private delegatePopupMessage setupMethod;

    #region Server Defense Set
    /// <summary>
    /// Holds the parsed reply until Update applies it; the flag below marks that a reply is
    /// waiting.
    /// </summary>
    private WorldArena_SetDefenseTeamSkillOrderResultParameter WorldArena_SetDefenseTeamSkillOrderResult;
    private bool bWorldArena_SetDefenseTeamSkillOrderResult = false;
    
    /// <summary>
    /// Network reply handler: it only parses and raises the flag, so the popup state is changed
    /// later from Update and not inside the callback.
    /// </summary>
    private void receiveWorldArena_SetDefenseTeamSkillOrder(ref string p)
    {
        WorldArena_SetDefenseTeamSkillOrderResult = JsonConvert.DeserializeObject<WorldArena_SetDefenseTeamSkillOrderResultParameter>(p);
        bWorldArena_SetDefenseTeamSkillOrderResult = true;
    }

    /// <summary>
    /// Polled every frame; clearing the flag first means each reply is applied at most once. When
    /// NetworkCS.CheckNetworkError() returns true, the saved team info becomes the controller's
    /// defense info and the popup closes; otherwise it stays open.
    /// </summary>
    private void updateWorldArena_SetDefenseTeamSkillOrder()
    {
        if (bWorldArena_SetDefenseTeamSkillOrderResult)
        {
            bWorldArena_SetDefenseTeamSkillOrderResult = false;
            if (NetworkCS.CheckNetworkError() == true)
            {
                _uiController.WorldArena_EnterResult.defenseTeamExtInfo = WorldArena_SetDefenseTeamSkillOrderResult.arenaTeamExtInfo;
                Popup.PressCloseBtn();
            }
        }
    }
    #endregion

    #region Tool_Func
    /// <summary>
    /// Looks up the player's owned hero by heromanidx; List.Find gives null when no hero matches.
    /// </summary>
    private HeroCompanion searchHSIdx(long hsidx)
    {
        return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
    }

    private HeroBases searchHeroBases(int _idx)
    {
        return TableManagerCS.instance.HeroTable.FindHeroBase(_idx);
    }

    private PetPrime searchPetBases(int _idx)
    {
        return TableManagerCS.instance.PetTable.FindPetBase(_idx);
    }
    #endregion

    #region Button_Func
    /// <summary>
    /// Clears any pending pick and its arrows before toggling, so a half-finished swap can't carry
    /// over the switch.
    /// </summary>
    public void SelectAutoSkillBtn()
    {
        if(bSelectListIcon)
        {
            setVisibleAutoSkillIconArrow(false);
        }
        changeAutoSkillOnOff(!bAutoSkill);
    }

    /// <summary>
    /// Only the defense-setting state talks to the server, and its close waits for the reply. The
    /// ready state saves locally and closes at once, and any other state just closes.
    /// </summary>
    public void SelectCloseBtn()
    {
        if (_uiController.State == UIState.ArenaDefenseSetting)
            requestToServerTeamInfo();
        else if (_uiController.State == UIState.ArenaReady)
        {
            // Same payload shape as requestToServerTeamInfo; storing it on the controller is what
            // lets InitReadyUI restore this order the next time the popup opens.
            WorldArenaTeamExtInfo teaminfo = new WorldArenaTeamExtInfo();
            teaminfo.bUseSO = bAutoSkill;
            for (int i = 0; i < TeamAutoSkillNodesList.Count; i++)
            {
                Numeric64 skillorder = new Numeric64();
                skillorder.value = (long)TeamAutoSkillNodesList[i].heromanidx;
                teaminfo.skillOrders.Add(skillorder);
            }
            _uiController.ArenaAttackSetAutoSkillInfos = teaminfo;
            setupMethod();
            Popup.PressCloseBtn();
        }
        else
        {
            Popup.PressCloseBtn();
        }
    }

    /// <summary>
    /// Click handler for every auto-skill icon. The icon's GameObject name carries the hero's
    /// heromanidx, or "0" for a locked slot, so the hero is read back from the name.
    /// </summary>
    private void selectEquipAutoSkillBtn()
    {
        // With zero or one hero in the order there is nothing to swap, so taps are ignored.
        if (TeamAutoSkillNodesList.Count <= 1)
            return;

        Transform ThisTransform = UIButton.current.transform;
        long manidx = long.Parse(ThisTransform.name);
        // A "0" name marks an empty, locked slot.
        if (manidx <= 0)
            return;

        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0f);

        WorldArenaTeamOverviewNode heroinfo = TeamAutoSkillNodesList.Find(row => row.heromanidx == manidx);
        if (heroinfo == null)
        {
            setVisibleAutoSkillIconArrow(false);
            return;
        }
        // Refreshes the node's costume id from the player's current hero data, so the redrawn icon
        // shows the costume the hero wears now.
        HeroCompanion herocompan = searchHSIdx(manidx);
        if(herocompan != null)
            heroinfo.cosManidx = herocompan.cosmanidx;

        // Second tap: tapping the same hero again cancels the pick; a different hero is swapped
        // with the first pick, and then the row is redrawn from the list.
        if (bSelectListIcon) 
        {
            if (PrevAutoSkillHeroNode.heromanidx == manidx)
            {
                setVisibleAutoSkillIconArrow(false);
                return;
            }

            setVisibleAutoSkillIconArrow(false);
            equipAutoSkillIcon(heroinfo);
            setTeamAutoSkillIcons();
        }
        else
        {
            // First tap: remember the hero and place arrows on the other icons.
            PrevAutoSkillHeroNode = heroinfo;
            setVisibleAutoSkillIconArrow(true);
        }
    }
    #endregion

    #region Awake_Update_Func
    void Awake()
    {
        try
        {
            // If the UIObject or its controller is missing, the exception is swallowed and
            // _uiController stays null.
            _uiController = GameObject.Find ("UIObject").GetComponent<UIController>();
        }
        catch (Exception)
        {
        }
        // Prefab for the arrows that setVisibleAutoSkillIconArrow places over swappable icons.
        tArenaSelectArrow = Resmanager.Load("UI/ListItem/New_ArenaSelectArrow", "prefab") as GameObject;
    }

    void Update()
    {
        updateWorldArena_SetDefenseTeamSkillOrder();
    }
    #endregion

    #region Create_UI_Func
    /// <summary>
    /// Hero and pet slots are drawn before the auto-skill row, because that row looks heroes up in
    /// the TeamHeroNodes filled by the first step.
    /// </summary>
    public void InitDefenseUI(Popup _popup, string _titleLabel, string _teaminfo, WorldArenaTeamExtInfo _autoskillinfo)
    {
        TitleLabel.text = _titleLabel;
        Popup = _popup;

        #region Set_TeamList_Icon
        initDefenseTeamIcons(_teaminfo);
        #endregion

        #region Set_AutoSkill_Icon
        initDefenseTeamAutoSkillIcons(_autoskillinfo);
        #endregion
    }

    /// <summary>
    /// Unlike the defense path, the saved order is taken from the controller's
    /// ArenaAttackSetAutoSkillInfos, which the ready-state close of a previous opening wrote.
    /// </summary>
    public void InitReadyUI(Popup _popup, string _titleLabel, HeroCompanion[] _herolist, PetCompanion[] _petlist, delegatePopupMessage _setupMethod)
    {
        TitleLabel.text = _titleLabel;
        Popup = _popup;

        setupMethod = _setupMethod;

        #region Set_TeamList_Icon

        initReadyTeamIcons(_herolist);
        initReadyPetIcons(_petlist);
        #endregion

        #region Set_AutoSkill_Icon
        initReadyTeamAutoSkillIcons(_uiController.ArenaAttackSetAutoSkillInfos);
        #endregion
    }
    #endregion

    #region local_Func
    /// <summary>
    /// Starts every slot with default companions so that missing slots draw as "off". A null
    /// overview string leaves all slots empty.
    /// </summary>
    private void initDefenseTeamIcons(string _teamoverview)
    {
        #region Nodes_Init
        for (int i = 0; i < TeamHeroNodes.Length; i++)
            TeamHeroNodes[i] = new WorldArenaTeamOverviewNode();

        for (int i = 0; i < TeamPetNodes.Length; i++)
            TeamPetNodes[i] = new WorldArenaTeamOverviewNode();
        #endregion
        #region Hero_Pet_List_Init
        HeroCompanion[] herolist = new HeroCompanion[TeamHeroNodes.Length];
        PetCompanion[] petlist = new PetCompanion[TeamPetNodes.Length];
        for (int i = 0; i < herolist.Length; i++)
            herolist[i] = new HeroCompanion();
        for (int i = 0; i < petlist.Length; i++)
            petlist[i] = new PetCompanion();
        #endregion

        if (_teamoverview != null)
        {
            #region parsing WorldArenaTeam Overview
            WorldArenaTeamOverview teamOverview = JsonConvert.DeserializeObject<WorldArenaTeamOverview> (_teamoverview);
            WorldArenaTeamOverviewNode HeroEx = null;
            for (int i = 0; i < herolist.Length; i++)
            {
                // Overview slots are 1-based: a node with slot 3 lands in herolist[2]. Slots with
                // no matching node keep their default companion.
                HeroEx = teamOverview.list.Find(row => row.slot == i + 1);
                if (HeroEx != null)
                {
                    HeroCompanion hc = new HeroCompanion();
                    hc.idx = HeroEx.heroidx;
                    hc.manidx = HeroEx.heromanidx;
                    hc.lv = HeroEx.lv;
                    hc.maxlv = HeroEx.maxlv;
                    hc.costidx = HeroEx.costidx;
                    hc.cosmanidx = HeroEx.cosManidx;
                    hc.entStep = HeroEx.entstep;
                    hc.specialStep = HeroEx.specialstep;
                    herolist[i] = hc;
                }
            }
            for (int i = 0; i < petlist.Length; i++)
            {
                // Pets come from the overview's petlist using the same 1-based slot rule, reusing
                // the node type for pet data.
                HeroEx = teamOverview.petlist.Find(row => row.slot == i + 1);
                if (HeroEx != null)
                {
                    PetCompanion pc = new PetCompanion();
                    pc.idx = HeroEx.heroidx;
                    pc.manidx = HeroEx.heromanidx;
                    pc.lv = HeroEx.lv;
                    pc.maxlv = HeroEx.maxlv;
                    pc.entStep = HeroEx.entstep;
                    petlist[i] = pc;
                }
            }
            #endregion
        }

        #region Team_Icons_UI_Setting
        setTeamListIcon(herolist);
        setPetListIcon(petlist);
        #endregion
    }

    /// <summary>
    /// Caller's array is used as given, so every element read by setTeamListIcon must be non-null.
    /// </summary>
    private void initReadyTeamIcons(HeroCompanion[] _herolist)
    {
        #region Nodes_Init
        for (int i = 0; i < TeamHeroNodes.Length; i++)
            TeamHeroNodes[i] = new WorldArenaTeamOverviewNode();
        #endregion

        #region Team_Icons_UI_Setting
        setTeamListIcon(_herolist);
        #endregion
    }

    private void initReadyPetIcons(PetCompanion[] _herolist)
    {
        #region Nodes_Init
        for (int i = 0; i < TeamPetNodes.Length; i++)
            TeamPetNodes[i] = new WorldArenaTeamOverviewNode();
        #endregion

        #region Team_Icons_UI_Setting
        setPetListIcon(_herolist);
        #endregion
    }

    /// <summary>
    /// If every hero slot is empty, auto-skill is forced off and AutoSkillTouching is shown. A null
    /// info returns before any icon is set up, which leaves the row as the scene holds it.
    /// </summary>
    private void initDefenseTeamAutoSkillIcons(WorldArenaTeamExtInfo _autoskillinfo)
    {
        if(isEmptyHeroes())
        {
            changeAutoSkillOnOff(false);
            AutoSkillTouching.SetActive(true);
        }
        else
        {
            AutoSkillTouching.SetActive(false);
        }

        if (_autoskillinfo == null)
            return;

        string icon = null;
        for (int i = 0; i < AutoSkillIconObjs.Length; i++)
        {
            // Order entries beyond the icon count are ignored, and icons beyond the entry count
            // become locked "0" slots.
            if (i < _autoskillinfo.skillOrders.Count)
            {
                #region Search_Node_Check
                WorldArenaTeamOverviewNode curheronode = null;
                for (int j = 0; j < TeamHeroNodes.Length; j++)
                {
                    if (TeamHeroNodes[j].heromanidx == _autoskillinfo.skillOrders[i].value)
                    {
                        curheronode = TeamHeroNodes[j];
                        break;
                    }
                }
                #endregion

                // An order entry whose hero is not on the team leaves a locked icon and is not
                // added to the list. For example, orders [A, X, B] with X absent give icons A,
                // lock, B and list [A, B]; the first redraw after a swap then packs them as A, B.
                if (curheronode != null)
                {
                    AutoSkillIconObjs[i].name = curheronode.heromanidx.ToString();
                    icon = ManagerCS.instance.GetHeroCostumeIcon(curheronode.heroidx, curheronode.costidx, curheronode.cosManidx);
                    AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
                    AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(false);
                    TeamAutoSkillNodesList.Add(curheronode);
                }
                else
                {
                    AutoSkillIconObjs[i].name = "0";
                    AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(true);
                    AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = null;
                }

            }
            else
            {
                AutoSkillIconObjs[i].name = "0";
                AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(true);
                AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = null;
            }

            // Clearing before Set keeps exactly one click handler per icon if the row is built
            // again.
            AutoSkillIconObjs[i].GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(AutoSkillIconObjs[i].GetComponent<UIButton>().onClick, new EventDelegate.Callback(selectEquipAutoSkillBtn));
        }

        // Applies the saved switch state last, so it can override the forced off set above when
        // heroes exist.
        changeAutoSkillOnOff(_autoskillinfo.bUseSO);
    }

    /// <summary>
    /// Same as the defense version, with one extra rule: a matched hero must still be in the
    /// player's hero list with the same idx, otherwise the slot stays locked.
    /// </summary>
    private void initReadyTeamAutoSkillIcons(WorldArenaTeamExtInfo _autoskillinfo)
    {
        if(isEmptyHeroes())
        {
            changeAutoSkillOnOff(false);
            AutoSkillTouching.SetActive(true);
        }
        else
        {
            AutoSkillTouching.SetActive(false);
        }

        if (_autoskillinfo == null)
            return;

        string icon = null;
        for (int i = 0; i < AutoSkillIconObjs.Length; i++)
        {
            if (i < _autoskillinfo.skillOrders.Count)
            {
                #region Search_Node_Check
                WorldArenaTeamOverviewNode curheronode = null;
                for (int j = 0; j < TeamHeroNodes.Length; j++)
                {
                    if (TeamHeroNodes[j].heromanidx == _autoskillinfo.skillOrders[i].value)
                    {
                        if (isCheckGetHero(TeamHeroNodes[j].heroidx, TeamHeroNodes[j].heromanidx) == true)
                            curheronode = TeamHeroNodes[j];

                        // The search stops at the first heromanidx match even when the ownership
                        // check fails, so a second node with the same id is never tried.
                        break;
                    }
                }
                #endregion

                if (curheronode != null)
                {
                    AutoSkillIconObjs[i].name = curheronode.heromanidx.ToString();
                    icon = ManagerCS.instance.GetHeroCostumeIcon(curheronode.heroidx, curheronode.costidx, curheronode.cosManidx);
                    AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
                    AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(false);
                    TeamAutoSkillNodesList.Add(curheronode);
                }
                else
                {
                    AutoSkillIconObjs[i].name = "0";
                    AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(true);
                    AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = null;
                }
            }
            else
            {
                AutoSkillIconObjs[i].name = "0";
                AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(true);
                AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = null;
            }

            AutoSkillIconObjs[i].GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(AutoSkillIconObjs[i].GetComponent<UIButton>().onClick, new EventDelegate.Callback(selectEquipAutoSkillBtn));
        }

        changeAutoSkillOnOff(_autoskillinfo.bUseSO);
    }

    /// <summary>
    /// Redraws the whole row from TeamAutoSkillNodesList: every icon is reset to locked "0", then
    /// the first Count icons get the list's heroes in order. The list length must not exceed
    /// AutoSkillIconObjs.Length.
    /// </summary>
    private void setTeamAutoSkillIcons()
    {
        if (isEmptyHeroes())
        {
            changeAutoSkillOnOff(false);
            AutoSkillTouching.SetActive(true);
        }
        else
        {
            AutoSkillTouching.SetActive(false);
        }

        string icon = null ;
        for (int i = 0; i < AutoSkillIconObjs.Length; i++)
        {
            AutoSkillIconObjs[i].name = "0";
            AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(true);
            AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = null;
        }
        for (int i = 0; i < TeamAutoSkillNodesList.Count; i++)
        {
            AutoSkillIconObjs[i].name = TeamAutoSkillNodesList[i].heromanidx.ToString();
            icon = ManagerCS.instance.GetHeroCostumeIcon(TeamAutoSkillNodesList[i].heroidx, TeamAutoSkillNodesList[i].costidx, TeamAutoSkillNodesList[i].cosManidx);
            AutoSkillIconObjs[i].FindChild("character").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
            AutoSkillIconObjs[i].FindChild("lock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the first-picked hero and the newly tapped one by position. For example, list [A, B,
    /// C] with A picked and C tapped gives prev 0 and cure 2, and the list becomes [C, B, A].
    /// </summary>
    private void equipAutoSkillIcon (WorldArenaTeamOverviewNode heroEx)
    {
        int prev = 0, cure = 0;
        for (int i = 0; i < TeamAutoSkillNodesList.Count; i++)
        {
            if (PrevAutoSkillHeroNode.heromanidx == TeamAutoSkillNodesList[i].heromanidx)
                prev = i;
            if (heroEx.heromanidx == TeamAutoSkillNodesList[i].heromanidx)
                cure = i;
        }

        TeamAutoSkillNodesList[prev] = heroEx;
        TeamAutoSkillNodesList[cure] = PrevAutoSkillHeroNode;

        // Resetting the pick lets the next tap start a new selection.
        PrevAutoSkillHeroNode = new WorldArenaTeamOverviewNode();
    }

    /// <summary>
    /// Plays the switch tweens forward for on and backward for off. AutoSkillIconTouchUnable is
    /// active only while auto-skill is off.
    /// </summary>
    private void changeAutoSkillOnOff(bool _active)
    {
        bAutoSkill = _active;
        if (bAutoSkill)
        {
            AutoSkillPos.PlayForward();
            AutoSkillOn.PlayForward();
            AutoSkillOff.PlayForward();
            AutoSkillIconTouchUnable.SetActive(false);
        }
        else
        {
            AutoSkillPos.PlayReverse();
            AutoSkillOn.PlayReverse();
            AutoSkillOff.PlayReverse();
            AutoSkillIconTouchUnable.SetActive(true);
        }
    }

    /// <summary>
    /// True only when all hero slots have heroidx 0. setTeamListIcon writes only to filled slots,
    /// so empty slots keep the values of the nodes created at init.
    /// </summary>
    private bool isEmptyHeroes()
    {
        bool result = false;
        int count = 0;
        for (int i = 0; i < TeamHeroNodes.Length; i++)
        {
            if (TeamHeroNodes[i].heroidx == 0)
                count++;
        }
        if (count >= TeamHeroNodes.Length)
            result = true;

        return result;
    }

    /// <summary>
    /// Showing adds one arrow child named "select" to each icon inside the list range, except the
    /// picked hero's. Hiding looks for that name, so the name must stay "select"; hiding removes
    /// one such child per icon.
    /// </summary>
    private void setVisibleAutoSkillIconArrow(bool _bVisible)
    {
        bSelectListIcon = _bVisible;
        if (_bVisible)
        {
            for (int i = 0; i < AutoSkillIconObjs.Length; i++)
            {
                if (i < TeamAutoSkillNodesList.Count)
                {
                    if (PrevAutoSkillHeroNode.heromanidx == TeamAutoSkillNodesList[i].heromanidx)
                        continue;
                    
                    GameObject obj = Instantiate (tArenaSelectArrow) as GameObject;
                    obj.name = "select";
                    obj.transform.parent = AutoSkillIconObjs[i] ;
                    obj.transform.localPosition = new Vector3 (0 , 54 , 0) ;
                    obj.transform.localScale = Vector3.one ;
                }
            }                   
        }
        else
        {
            for (int i = 0; i < AutoSkillIconObjs.Length; i++)
            {
                if (AutoSkillIconObjs[i].Find("select") != null)
                    NGUITools.Destroy(AutoSkillIconObjs[i].Find("select").gameObject);
            }
        }
    }
    #endregion

    #region SetNetworkGameToServer
    /// <summary>
    /// Sends the current switch state and hero order as a single WorldArenaTeamExtInfo. The reply
    /// goes to receiveWorldArena_SetDefenseTeamSkillOrder, and Update closes the popup once it is
    /// handled.
    /// </summary>
    private void requestToServerTeamInfo()
    {
        #region Send_Info_Packet_at_Server
        List<object> param = new List<object>();

        WorldArenaTeamExtInfo teaminfo = new WorldArenaTeamExtInfo();
        teaminfo.bUseSO = bAutoSkill;
        for (int i = 0; i < TeamAutoSkillNodesList.Count; i++)
        {
            Numeric64 skillorder = new Numeric64();
            skillorder.value = (long)TeamAutoSkillNodesList[i].heromanidx;
            teaminfo.skillOrders.Add(skillorder);
        }
        param.Add(teaminfo);
        NetworkCS.instance.Connect(PacketType.WorldArena_SetDefenseTeamSkillOrderRequestParameter, param, receiveWorldArena_SetDefenseTeamSkillOrder, false);
        #endregion
    }
    #endregion

    #region SetTeamButtonUI
    /// <summary>
    /// Loops over TeamIconObjs.Length while indexing _herolist and the five TeamHeroNodes, so both
    /// must be at least that long. A slot with idx 0 only shows its "off" cover and leaves its node
    /// unchanged.
    /// </summary>
    private void setTeamListIcon(HeroCompanion[] _herolist)
    {
        HeroBases curhero = null;
        string icon = null;
        for (int i = 0; i < TeamIconObjs.Length; i++)
        {
            if (_herolist[i].idx != 0)
            {
                curhero = searchHeroBases(_herolist[i].idx);
                icon = ManagerCS.instance.GetHeroCostumeIcon(_herolist[i].idx, _herolist[i].costidx, _herolist[i].cosmanidx);
                TeamIconObjs[i].FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
                TeamIconObjs[i].FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, _herolist[i].lv);

                // A special step replaces the enhancement label with a combined number: entStep 10
                // and specialStep 3 show "13". Otherwise "Strong" shows entStep only when it is
                // above 0.
                if (_herolist[i].specialStep > 0)
                {
                    TeamIconObjs[i].FindChild("Strong").gameObject.SetActive(false);
                    TeamIconObjs[i].FindChild("specialpowerLv").gameObject.SetActive(true);
                    TeamIconObjs[i].FindChild("specialpowerLv").GetComponent<UILabel>().text = (_herolist[i].entStep + _herolist[i].specialStep).ToString();
                }
                else
                {
                    TeamIconObjs[i].FindChild("specialpowerLv").gameObject.SetActive(false);
                    if (_herolist[i].entStep <= 0)
                    {
                        TeamIconObjs[i].FindChild("Strong").gameObject.SetActive(false);
                    }
                    else
                    {
                        TeamIconObjs[i].FindChild("Strong").gameObject.SetActive(true);
                        TeamIconObjs[i].FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, _herolist[i].entStep);
                    }
                }
                // Grade alone sets the star sprite first; GetTranscendenceStarCheck then replaces
                // it using maxlv, and MakePixelPerfect resizes it to the final sprite.
                TeamIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, curhero.grade);

                if(_herolist[i] != null)
                {
                    TeamIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, _herolist[i].maxlv, curhero.grade);
                }

                TeamIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
                TeamIconObjs[i].FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(curhero.grade);

                TeamIconObjs[i].FindChild("Synastry").gameObject.SetActive(false);
                if (curhero.hero_synastry != 0)
                {
                    TeamIconObjs[i].FindChild("Synastry").gameObject.SetActive(true);
                    TeamIconObjs[i].FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(curhero.hero_synastry);
                }

                TeamIconObjs[i].FindChild("off").gameObject.SetActive(false);

                // Copies the slot data into the node that the auto-skill matching, isEmptyHeroes
                // and swaps read later; slot is stored 1-based.
                TeamHeroNodes[i].cosManidx = _herolist[i].cosmanidx;
                TeamHeroNodes[i].costidx = _herolist[i].costidx;
                TeamHeroNodes[i].entstep = _herolist[i].entStep;
                TeamHeroNodes[i].specialstep = _herolist[i].specialStep;
                TeamHeroNodes[i].heroidx = _herolist[i].idx;
                TeamHeroNodes[i].heromanidx = _herolist[i].manidx;
                TeamHeroNodes[i].lv = _herolist[i].lv;
                TeamHeroNodes[i].slot = i + 1;
            }
            else
            {
                TeamIconObjs[i].FindChild("off").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Pet counterpart of setTeamListIcon, with the same length preconditions against TeamPetNodes.
    /// The photo comes from the pet table's g_index rather than a costume icon.
    /// </summary>
    private void setPetListIcon(PetCompanion[] _petlist)
    {
        PetPrime curpet = null;
        for (int i = 0; i < PetIconObjs.Length; i++)
        {
            if (_petlist[i].idx != 0)
            {
                curpet = searchPetBases(_petlist[i].idx);
                PetIconObjs[i].FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, curpet.g_index);
                PetIconObjs[i].FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 148, _petlist[i].lv);

                if (_petlist[i].entStep <= 0)
                {
                    PetIconObjs[i].FindChild("Strong").gameObject.SetActive(false);
                }
                else
                {
                    PetIconObjs[i].FindChild("Strong").gameObject.SetActive(true);
                    PetIconObjs[i].FindChild("Strong").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 149, _petlist[i].entStep);
                }
                PetIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, _petlist[i].maxlv, curpet.grade);
                PetIconObjs[i].FindChild("star/Star").GetComponent<UISprite>().MakePixelPerfect();
                PetIconObjs[i].FindChild("back").GetComponent<UISprite>().color = DefineClass.getPetBackColor(curpet.grade);

                PetIconObjs[i].FindChild("off").gameObject.SetActive(false);

                TeamPetNodes[i].entstep = _petlist[i].entStep;
                
                TeamPetNodes[i].heroidx = _petlist[i].idx;
                TeamPetNodes[i].heromanidx = _petlist[i].manidx;
                TeamPetNodes[i].lv = _petlist[i].lv;
                TeamPetNodes[i].slot = i + 1;
            }
            else
            {
                PetIconObjs[i].FindChild("off").gameObject.SetActive(true);
            }
        }
    }
    #endregion

    /// <summary>
    /// True only when the player's hero list holds a hero with this heromanidx whose idx also
    /// matches, so a hero that is no longer owned, or whose id has changed, is rejected.
    /// </summary>
    private bool isCheckGetHero(int _idx, long _manidx)
    {
        HeroCompanion heroex = _uiController.GetHeroList.heroes.Find(row => row.manidx == _manidx);
        if(heroex != null)
        {
            if (heroex.idx == _idx && heroex.manidx == _manidx)
                return true;
        }

        return false;
    }
}
