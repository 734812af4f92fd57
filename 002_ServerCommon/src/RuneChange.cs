/*
 * Drives a Unity rune workshop screen with four modes: fusion, change, option change and upgrade.
 * The active mode is kept in the UI controller's RuneChangeState. Clicking a grid icon goes
 * through SelectAddIcon to SetRuneSlot, which fills the shared SelectRune slot list and calls the
 * mode's pricing routine (CalcFusionRune, CalcUpdateRune or HowMuchIsRune) to rebuild the action
 * button. Confirmed actions fill a payload and call NetworkCS.Connect. Fusion, change, upgrade and
 * unequip replies land in gRevParam and are polled by the NetworkRev coroutine, while
 * option-change replies set flags that Update consumes. Each handler then destroys consumed runes,
 * adds the result icon, re-sorts the grid and opens the result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Runes;
using ServerCommon.Enums;
using System;
using System.Linq;
using Runes = ServerCommon.Runes;

/// <summary>
/// MonoBehaviour on the rune screen root. Nearly every scene lookup below is a FindChild path under
/// this transform, such as Panel/RuneList/Grid or Panel/Upgrade/Slots, so renaming or moving one of
/// those children breaks the methods that use it.
/// </summary>
public class RuneChange : MonoBehaviour {

    /// <summary>
    /// Found by name in Awake. Supplies the lobby rune list and bonus point list, the current mode
    /// in RuneChangeState, the top title bar, the finance object and the shop navigation used by
    /// the store prompts.
    /// </summary>
    private UIController _uiController;

    /// <summary>
    /// Set in Awake to the list reference held by the lobby data, so the Sort and Remove calls in
    /// this class act on that list object. Grid icons are named by MANIDX, and every grid sort
    /// orders the icons by the position of their rune in this list.
    /// </summary>
    private List<RuneArticle> Runes;
    /// <summary>
    /// Selection slots, with null meaning empty: 4 entries in fusion, change and option change, and
    /// 5 in upgrade. Change and option change use only slot 0. Upgrade treats slot 0 as the main
    /// rune and slots 1 to 4 as materials. Several methods index slot 0 directly, so the list must
    /// be sized before any selection happens.
    /// </summary>
    private List<RuneArticle> SelectRune = new List<RuneArticle>();

    /// <summary>
    /// Rune to preselect when the screen opens. SetSelectRune writes it and InitUI passes it to
    /// SelectAddIcon; a null value makes that call clear the first empty slot instead.
    /// </summary>
    private RuneArticle FirstSelectRune;


    /// <summary>
    /// True while the result popup or the blocker is up. Escape acts only when Popups[0] is active,
    /// so while only the blocker is shown the key does nothing and the screen stays open.
    /// </summary>
    private bool				    bOpenPopup;
	/// <summary>
	/// Popups[0] is the rune result popup and Popups[1] the input blocker shown by OpenBlocker;
	/// SelectClosePopup hides every entry of the array.
	/// </summary>
	public	GameObject[]		    Popups;
    /// <summary>
    /// Help overlay shown by both help buttons and closed by CloseRuneFusionHelp, directly or
    /// through Escape.
    /// </summary>
    public GameObject				HelpPopup;

    /// <summary>
    /// Raw reply text written by RevDelegate. NetworkRev yields while it is null and sets it back
    /// to null only at its very end, after any effect waits. Only one such request may be
    /// outstanding at a time: a new one started before that reset would find the old text already
    /// present.
    /// </summary>
    private string                  gRevParam;

    /// <summary>
    /// Shared request payload. Each request path clears it before adding fields in the order its
    /// packet type expects.
    /// </summary>
    private List<object>		    gPacket = new List<object>();
    /// <summary>
    /// Effect objects switched on while an option change animation plays. ProcessRuneChange
    /// switches them off again and needs index 1 to carry a TweenAlpha.
    /// </summary>
    public List<GameObject>         RuneChangeEffect;
    /// <summary>
    /// Skips the result animation. A transform started from the change button sets it false, and
    /// one started from the result popup's re-change button sets it true. For option changes, the
    /// reply callback that was passed to Connect decides its value.
    /// </summary>
    private bool                    bSkip = false;

    //rune category
    public GameObject[]                     DiscountTooltip;
    /// <summary>
    /// Category toggle visuals for the transform target. Index i is the button for category value i
    /// + 1, paired with the same index in the off array; only indices 0 to 2 are used.
    /// </summary>
    public GameObject[]						TransformRuneCategoryOnBtnObjs;
    public GameObject[]						TransformRuneCategoryOffBtnObjs;

    //rune fusion bonus gauge
    public UIProgressBar[]                  FusionGaugeBars;
    /// <summary>
    /// One bar and one label per result grade; bar i stands for grade i + 1 in CalcFusionRune.
    /// </summary>
    public UILabel[]                        FusionGaugeLabels;
    /// <summary>
    /// Percent per gauge, sized to the bar count in Awake, written by setRuneFusionGauge and read
    /// by CalcFusionRune to pick the predicted grade.
    /// </summary>
    private float[]                         fFusionGauges;

    /// <summary>
    /// Target category sent with a transform request. It is read at click time, so the category
    /// buttons can change it until the request is sent.
    /// </summary>
    private RuneCategory					_TransformRuneCategory = RuneCategory.NONE;

    //RuneChange option
    private int                             RuneChangeCheckNum;
    /// <summary>
    /// Manidx values of the checked options for option change. SetRuneSlot rebuilds it with every
    /// shown option, the checkboxes edit it, and OptionChangeBtn sends it.
    /// </summary>
    private List<Numeric64>                 RuneOptChangeManIdxList = new List<Numeric64>();
    /// <summary>
    /// Checkbox buttons of the option rows; SetRuneSlot shows and unchecks all of them before
    /// filling the rows.
    /// </summary>
    public List<UIButton> RuneOptChangeCheckBoxList = new List<UIButton>();

    //RuneUpgrade
    private List<Numeric64>                 RuneUpgradeMaterialManIdxList = new List<Numeric64>();
    private Numeric64 RuneUpgradeManIdx;
    /// <summary>
    /// Uncapped final upgrade percent from the last CalcUpdateRune, truncated to int. SetRuneSlot
    /// refuses further materials once it reaches 100.
    /// </summary>
    private int                             RuneUpgradeFinalSucessPercent;
    /// <summary>
    /// Clip added to material slots 2 to 5 under the name card and played on them when an upgrade
    /// reply arrives.
    /// </summary>
    public  AnimationClip CardAnimation;

    /// <summary>
    /// Gate for MainRuneChangeSort. SelectAddIcon sets it when a pick fills slot 0 and clears it
    /// when a pick fills a later slot; the failed-upgrade reply forces it true.
    /// </summary>
    private bool bMainRuneSort = false;

    // Result
    Rune_ChangeOptionResultParameter Rune_ChangeOptionResult;
    /// <summary>
    /// Raised by the option change callbacks and consumed once by RuneOptionChangeReceive from
    /// Update.
    /// </summary>
    private bool bRune_ChangeOptionResult = false;
    /// <summary>
    /// Reply of a rollback request, parsed by optionChangeRollbackDlg.
    /// </summary>
    Rune_ChangeOptionRollbackResultParameter Rune_ChangeOptionRollbackResult;
    /// <summary>
    /// Raised by optionChangeRollbackDlg and consumed once by RuneOptionChangeReceive.
    /// </summary>
    private bool bRune_ChangeOptionRollbackResult = false;

    /// <summary>
    /// Runs before Start, so the controller, the rune list and the gauge buffer exist before InitUI
    /// builds the screen.
    /// </summary>
    void Awake()
    {
        // Requires an active scene object named UIObject that carries a UIController.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        _uiController.EquipExStartingTab = EquipMenu.RUNE;
        // Taken once here; every later change to this list, such as removing consumed runes, is
        // made on this same list object.
        Runes = _uiController.GetEnterLobby.runes;

        // One entry per gauge bar. setRuneFusionGauge writes index i for each bar, and
        // CalcFusionRune maps index i to grade i + 1.
        fFusionGauges = new float[FusionGaugeBars.Length];

        RuneChangeCheckNum = 0;
    }

    // Use this for initialization
    void Start()
    {
        // Hides every popup and releases the input lock before the mode UI is built.
        SelectClosePopup();

        StartCoroutine(SetBackBtn());

        // Opens in the mode already stored on the controller.
        InitUI(_uiController.RuneChangeState);

        // Zeroes every gauge; calcRuneFusionGauge refills them whenever fusion slots change.
        initRuneFusionGauge();
    }

    /// <summary>
    /// Waits one frame, then replaces all click handlers on the shared back button with
    /// SelectBackBtn. The one-frame yield means the binding is made after every Start of the frame
    /// in which this screen appeared. Clearing first leaves SelectBackBtn as the only handler.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        // From here the back button runs SelectBackBtn alone until another screen rebinds it.
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// Back button handler: removes the popup manager's small popups first, then calls the
    /// controller's PopUI to leave the screen.
    /// </summary>
    public void SelectBackBtn()
    {
        PopupManager.instance.RemoveSmallPops();

        _uiController.PopUI();
    }

    // Update is called once per frame
    void Update()
    {
        // Applies option change replies every frame before handling input, because their network
        // callbacks only store the parsed reply and raise a flag.
        RuneOptionChangeReceive();

        // Escape goes to the first layer that claims it, in this order: tutorial, chat, guide
        // quest, option help popup, help overlay, popup manager popups, then this screen's result
        // popup. Only when none of these applies and no Popups entry is open does it leave the
        // screen.
        if (Input.GetKeyDown(KeyCode.Escape) == true)
        {
			// While any tutorial is running, Escape is ignored entirely on this screen.
			if ( TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None )
				return ;
            
            // The chat flag is reset here so the same key press does not also close this screen.
            if (_uiController != null && _uiController.GetChatUIEscapeFlag())
			{
				_uiController.SetChatUIEscapeFlag(false);
                return;
			}

            // When the guide quest state forbids escaping, the key press is dropped.
            if (!ManagerCS.instance.bGuideQuestEscapePossible())
            {
                return;
            }

            // The option help popup is detected by the name of its instantiated clone; while it
            // exists this screen leaves Escape to it.
            if (null != GameObject.Find("PopupRuneOptionHelp(Clone)")) {return;}

            // The help overlay is checked through the child named HelpPopup, and Escape closes it
            // just as its close button does.
            if (this.transform.FindChild("HelpPopup").gameObject.activeSelf)
            {
                CloseRuneFusionHelp();
                return;
            }

            // Any popup still held by the popup manager takes priority over both this screen's
            // popups and leaving the screen.
            if (PopupManager.CurrentPops.Count > 0)
            {
                return;
            }
            
			// With only the blocker up (Popups[0] inactive) nothing happens, so the screen stays
			// open while a request is pending behind the blocker.
			if (bOpenPopup)
			{
				if (Popups[0].activeSelf)
				{
					SelectClosePopup();
				}
			}
			else
            {
                // No popup of this screen is open, so Escape leaves the screen through the
                // controller.
                _uiController.PopUI();
            }
        }
    }

    /// <summary>
    /// Builds the screen for one mode. It stores the state, builds the rune grid and sizes
    /// SelectRune. Then, per mode, it selects the tab toggle, sets the button price and currency
    /// icon, preselects FirstSelectRune, and sets the top title and the discount tooltip. The two
    /// daily-limit labels are filled whichever mode is active.
    /// </summary>
    void InitUI(UIState state)
    {
        // Tab toggles are children of BackPanel/tab named Fusion, Change, OptionChange and
        // Upgrade; SelectTapBtn compares clicked names against the same strings.
        Transform Tap = this.transform.FindChild("BackPanel/tab");

        _uiController.RuneChangeState = state;

        // InitRuneList runs while SelectRune is still empty, so its loop that marks selected icons
        // has nothing to mark here.
        InitRuneList();

        // Upgrade needs five slots (main plus four materials), the other modes four; SelectTapBtn
        // repeats this sizing when switching tabs.
        if (state == UIState.RuneUpgrade)
        {
            for (int i = 0; i < 5; i++)
            {
                SelectRune.Add(null);
            }

            Transform Slots = this.transform.FindChild("Panel/Upgrade/Slots");
            for (int i = 1; i < SelectRune.Count; i++)
            {
                // Material slots 2 to 5 (i from 1 to 4) each get an Animation holding
                // CardAnimation as card, which NetworkRev plays when an upgrade reply arrives.
                Slots.FindChild((i + 1).ToString()).gameObject.AddComponent<Animation>();
                Slots.FindChild((i + 1).ToString()).gameObject.GetComponent<Animation>().AddClip(CardAnimation, "card");
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                SelectRune.Add(null);
            }
        }

        if (state == UIState.RuneFusion)
        {
            // The discount info for this mode's packet type is set before the prices below are
            // passed through GetDiscountPrice.
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.ComposeRuneRequestParameter);
            Tap.FindChild("Fusion").GetComponent<UIToggle>().value = true;
            // With a null FirstSelectRune, SelectAddIcon matches the first empty slot and calls
            // SelectRemoveIcon(null, 0). That call resets the fusion panel through CalcFusionRune
            // to no result and a price of 0.
            SelectAddIcon(FirstSelectRune);

            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 21);

            // Tooltip 0 belongs to fusion, 1 to change, 2 to option change, 3 to the re-change
            // button of the result popup, and 4 to upgrade.
            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 0 ]);
        }
        else if (state == UIState.RuneChange)
        {
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.TransFormRuneRequestParameter);
            Tap.FindChild("Change").GetComponent<UIToggle>().value = true;

            UIButton btn = this.transform.FindChild("Panel/Change/Button").GetComponent<UIButton>();

            RuneTable.BasicInfo BasicInfo = null;
            int Price = 0;
            // Without a preselected rune the price stays 0, and the grade 1 row supplies only the
            // currency icon.
            if (FirstSelectRune != null)
            {
                // The row is matched on runeGrade against the preselected rune's runeidx, and its
                // transprice is discounted for the label.
                BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == FirstSelectRune.primeInfo.runeidx);
                Price = ManagerCS.instance.GetDiscountPrice(BasicInfo.transprice);
            }

            else
            {
                BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == 1);
            }

            // The label shows the discounted price, or 0 when nothing is preselected.
            btn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 59, Price);
            RewardType sType = BasicInfo.transpricetype;

            btn.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName =
                            TableManagerCS.instance.FindIconName(sType);
            btn.transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

            // Puts the rune into slot 0. Unless the rune is locked, SetRuneSlot recomputes the
            // price and handler from the rune's own runeIdx row, replacing the label set above.
            SelectAddIcon(FirstSelectRune);

            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 20);

            // Seeds the target category from the preselected rune's category;
            // setTransformRuneCategoryState returns early if SetRuneSlot already set the same
            // value.
            if (FirstSelectRune != null)
            {
                setTransformRuneCategoryState(
                    (RuneCategory)FirstSelectRune.primeInfo.category);
            }

            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 1 ]);
        }
        else if (state == UIState.RuneOptionChange)
        {
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.Rune_ChangeOptionRequestParameter);
            Tap.FindChild("OptionChange").GetComponent<UIToggle>().value = true;

            UIButton btn = this.transform.FindChild("Panel/OptionChange/Button").GetComponent<UIButton>();

            RuneTable.BasicInfo BasicInfo = null;
            int Price = 0;
            if (FirstSelectRune != null)
            {
                BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == FirstSelectRune.primeInfo.runeidx);
                Price = ManagerCS.instance.GetDiscountPrice(BasicInfo.transprice);
            }
            else
            {
                BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == 1);
            }

            btn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 59, Price);
            RewardType sType = BasicInfo.transpricetype;

            btn.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName =
                            TableManagerCS.instance.FindIconName(sType);
            btn.transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

            // In option change, SetRuneSlot fills the option rows and checks every option, and
            // HowMuchIsRune sets the price.
            SelectAddIcon(FirstSelectRune);

            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 36);

            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 2 ]);
        }
        else if (state == UIState.RuneUpgrade)
        {
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.RuneEvolution_RequestParameter);
            Tap.FindChild("Upgrade").GetComponent<UIToggle>().value = true;

            UIButton btn = this.transform.FindChild("Panel/Upgrade/Button").GetComponent<UIButton>();

            RuneTable.BasicInfo BasicInfo = null;
            int Price = 0;
            if (FirstSelectRune != null)
            {
                BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == FirstSelectRune.primeInfo.runeidx);
                Price = ManagerCS.instance.GetDiscountPrice(BasicInfo.transprice);
            }
            else
            {
                BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == 1);
            }

            btn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 162, Price);
            RewardType sType = BasicInfo.transpricetype;

            // The upgrade button keeps its currency sprite under Label, unlike the other modes'
            // buttons, and uses text key 162 instead of 59.
            btn.transform.FindChild("Label/Sprite").GetComponent<UISprite>().spriteName =
                            TableManagerCS.instance.FindIconName(sType);
            btn.transform.FindChild("Label/Sprite").GetComponent<UISprite>().MakePixelPerfect();

            SelectAddIcon(FirstSelectRune);

            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 44);

            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 4 ]);

            // Sorts only when bMainRuneSort was set, which SelectAddIcon does when it places a
            // rune into slot 0.
            MainRuneChangeSort();
        }

        // Both limit labels are refreshed regardless of mode; a missing limit entry hides the
        // label.
        UILabel limitCount = this.transform.FindChild("Panel/Change/limit").GetComponent<UILabel>();

        if (limitCount != null)
        {
            // The label shows the limit's cur and max values through the mainlobby text 654.
            ProtocolDailyActiveLimitContext limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.TransFormRuneRequestParameter);

            if (limit != null)
            {
                limitCount.gameObject.SetActive(true);
                limitCount.text = SSLocalization.Format("mainlobby", 654, limit.cur, limit.max);
            }
            else
            {
                limitCount.gameObject.SetActive(false);
            }
        }

        limitCount = this.transform.FindChild("Panel/OptionChange/limit").GetComponent<UILabel>();

        if (limitCount != null)
        {
            ProtocolDailyActiveLimitContext limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.Rune_ChangeOptionRequestParameter);

            if (limit != null)
            {
                limitCount.gameObject.SetActive(true);
                limitCount.text = SSLocalization.Format("mainlobby", 654, limit.cur, limit.max);
            }
            else
            {
                limitCount.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Must be called before Start for the preselection to apply, because FirstSelectRune is read
    /// only inside InitUI.
    /// </summary>
    public void SetSelectRune(RuneArticle rune)
    {
        FirstSelectRune = rune;
    }

    /// <summary>
    /// Creates one grid icon per rune, named by its MANIDX. That name is how selection marks,
    /// deletions and custom sorts find an icon, so two runes with equal MANIDX would share one
    /// lookup. Equipped runes show the equip ribbon and, when clicked, prompt to unequip instead of
    /// being selected. Runes listed in the controller's nRuneList show the new marker.
    /// </summary>
    void InitRuneList()
    {
        Transform Grid = this.transform.FindChild("Panel/RuneList/Grid");
        for (int i = 0; i < Runes.Count; i++)
        {
            RuneArticle r = Runes[ i ];
            GameObject obj = NGUITools.AddChild(Grid.gameObject, ManagerCS.instance.IconItem);

            // The MANIDX text is the only link between this icon and its rune.
            obj.name = r.MANIDX.ToString();

            IconManage iconManage = obj.GetComponent<IconManage>();
            iconManage.SetRuneIconInfo(r);
            
            // The lock state is shown on the icon; SetRuneSlot separately refuses locked runes in
            // fusion, change and as upgrade materials.
            iconManage.SetLock(r.primeInfo.tlock);

            // r is declared inside the loop, so each closure keeps its own rune. The equip check
            // runs at click time, after any unequip reply has zeroed the slot index.
            EventDelegate.Set(obj.GetComponent<UIEventTrigger>().onClick, () =>
                                      {
                                          if (r.primeInfo.equip_runeslot_manidx != 0)
                                          {
                                              SelectEquipedIcon(r);
                                          }
                                          else
                                          {
                                              SelectAddIcon(r);
                                          }
                                      });

            if (r.primeInfo.equip_runeslot_manidx != 0)
            {
                obj.transform.Find("back/equip_ribon").gameObject.SetActive(true);
            }

            // Membership is tested by MANIDX in the controller's nRuneList.
            if (_uiController.nRuneList.Contains(r.MANIDX))
            {
                obj.transform.Find("back/newicon").gameObject.SetActive(true);
            }
        }

        // SortRunes orders Runes and then repositions the grid to match it.
        SortRunes();

        for (int i = 0; i < SelectRune.Count; i++)
        {
            if (SelectRune[ i ] != null)
            {
                // Marks the icons of selected runes by their MANIDX path; each selected rune must
                // have an icon in the grid.
                Grid.FindChild(SelectRune[i].MANIDX.ToString() + "/back/Select").gameObject.SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Orders Runes after a successful upgrade, keyed to the new rune's category. Unequipped runes
    /// come first. Next come runes sharing ResultRune's category, higher runeidx first and then
    /// higher MANIDX. For a DEFENSE result the others follow as STAMINA then ATK; for STAMINA, ATK
    /// then DEFENSE; for any other result, ascending category. Example with ResultRune DEFENSE and
    /// unequipped runes ATK 3, STAMINA 2, DEFENSE 1 (category, runeidx): order is DEFENSE 1,
    /// STAMINA 2, ATK 3.
    /// </summary>
    void RuneUpgradeSort(RuneArticle ResultRune)
    {
        Runes.Sort(
            delegate(RuneArticle a, RuneArticle b)
            {
                if (a.primeInfo.equip_runeslot_manidx == 0 && b.primeInfo.equip_runeslot_manidx != 0)
                    return -1;
                if (a.primeInfo.equip_runeslot_manidx != 0 && b.primeInfo.equip_runeslot_manidx == 0)
                    return 1;

                // The key category is re-read on every comparison; ResultRune itself need not be
                // in Runes.
                RuneCategory ATT = (RuneCategory)ResultRune.primeInfo.category;
                RuneCategory A = (RuneCategory)a.primeInfo.category;
                RuneCategory B = (RuneCategory)b.primeInfo.category;

                if (A == ATT && B != ATT) return -1;
                else
                    if (A != ATT && B == ATT) return 1;
                else
                    if (A == ATT && B == ATT)
                    {
                        // Within the key category a higher runeidx comes first, and equal runeidx
                        // falls back to descending MANIDX.
                        if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                            return -1;
                        else
                            if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                return 1;
                        else
                            return (-a.MANIDX.CompareTo(b.MANIDX));
                    }
                
                // Reached only when neither rune has the key category.
                if (ATT == RuneCategory.DEFENSE)
                {
                    if (A == RuneCategory.STAMINA && B != RuneCategory.STAMINA) return -1;
                    else
                        if (A != RuneCategory.STAMINA && B == RuneCategory.STAMINA) return 1;
                    else
                        if (A == RuneCategory.ATK && B != RuneCategory.ATK) return -1;
                    else
                        if (A != RuneCategory.ATK && B == RuneCategory.ATK) return 1;
                    else
                    {
                        if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                             return -1;
                         else
                             if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                 return 1;
                        else
                            return (-a.MANIDX.CompareTo(b.MANIDX));
                    }
                }
                else if (ATT == RuneCategory.STAMINA)
                {
                    if (A == RuneCategory.ATK && B != RuneCategory.ATK) return -1;
                    else
                        if (A != RuneCategory.ATK && B == RuneCategory.ATK) return 1;
                    else
                        if (A == RuneCategory.DEFENSE && B != RuneCategory.DEFENSE) return -1;
                    else
                        if (A != RuneCategory.DEFENSE && B == RuneCategory.DEFENSE) return 1;
                    else
                    {
                        if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                             return -1;
                         else
                             if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                 return 1;
                        else
                            return (-a.MANIDX.CompareTo(b.MANIDX));
                    }
                }
                else
                {
                    // Other key categories fall back to ascending category value, then the same
                    // runeidx and MANIDX tie-breaks.
                    if (A < B) return -1;
                    else
                        if (A > B) return 1;
                    else
                        if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                            return -1;
                        else
                            if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                return 1;
                        else
                            return (-a.MANIDX.CompareTo(b.MANIDX));
                }
            }
        );

        // Grid children are ordered by the index of the rune whose MANIDX text equals the icon
        // name; an icon with no rune in Runes gets -1 and sorts first. repositionNow lets the grid
        // lay out on its next update rather than at once.
        UIGrid f = this.transform.FindChild("Panel/RuneList/Grid").GetComponent<UIGrid>();
        f.onCustomSort = (a, b) => Runes.FindIndex(row => row.MANIDX.ToString() == a.name).CompareTo(Runes.FindIndex(row => row.MANIDX.ToString() == b.name));
        f.repositionNow = true;
        UIScrollView s = this.transform.FindChild("Panel/RuneList").GetComponent<UIScrollView>();

        // The scroll view returns to its start so the top of the resorted list is visible.
        if (s != null) {
            s.ResetPosition();
        }
    }

    /// <summary>
    /// Same ordering as RuneUpgradeSort, keyed to the upgrade main rune in SelectRune[0] and
    /// applied only while bMainRuneSort is set. It snapshots the order first and repositions the
    /// grid only when some MANIDX moved or bFail forces it. Because of that check, repeated calls
    /// from CalcUpdateRune do not reset the scroll position on every slot change. SelectRune must
    /// hold at least one entry.
    /// </summary>
    void MainRuneChangeSort(bool bFail = false)
    {
        if (!bMainRuneSort) { return; }

        // Copy of the current order for the change check below.
        List<RuneArticle> BeforeRunes = new List<RuneArticle>(Runes);

        // With no main rune the list is left as is; a bFail call still repositions the grid.
        if (SelectRune[ 0 ] != null)
        {
            Runes.Sort(
                delegate(RuneArticle a, RuneArticle b)
                {
                    if (a.primeInfo.equip_runeslot_manidx == 0 && b.primeInfo.equip_runeslot_manidx != 0)
                        return -1;
                    if (a.primeInfo.equip_runeslot_manidx != 0 && b.primeInfo.equip_runeslot_manidx == 0)
                        return 1;

                    // The main rune's category is read from slot 0 during each comparison, so slot
                    // 0 must not change while the sort runs.
                    RuneCategory ATT = (RuneCategory)SelectRune[0].primeInfo.category;
                    RuneCategory A = (RuneCategory)a.primeInfo.category;
                    RuneCategory B = (RuneCategory)b.primeInfo.category;

                    if (A == ATT && B != ATT) return -1;
                    else
                        if (A != ATT && B == ATT) return 1;
                    else
                        if (A == ATT && B == ATT)
                        {
                            if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                                return -1;
                            else
                                if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                    return 1;
                            else
                                return (-a.MANIDX.CompareTo(b.MANIDX));
                        }
                
                    if (ATT == RuneCategory.DEFENSE)
                    {
                        if (A == RuneCategory.STAMINA && B != RuneCategory.STAMINA) return -1;
                        else
                            if (A != RuneCategory.STAMINA && B == RuneCategory.STAMINA) return 1;
                        else
                            if (A == RuneCategory.ATK && B != RuneCategory.ATK) return -1;
                        else
                            if (A != RuneCategory.ATK && B == RuneCategory.ATK) return 1;
                        else
                        {
                            if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                                return -1;
                            else
                                if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                    return 1;
                            else
                                return (-a.MANIDX.CompareTo(b.MANIDX));
                        }
                    }
                    else if (ATT == RuneCategory.STAMINA)
                    {
                        if (A == RuneCategory.ATK && B != RuneCategory.ATK) return -1;
                        else
                            if (A != RuneCategory.ATK && B == RuneCategory.ATK) return 1;
                        else
                            if (A == RuneCategory.DEFENSE && B != RuneCategory.DEFENSE) return -1;
                        else
                            if (A != RuneCategory.DEFENSE && B == RuneCategory.DEFENSE) return 1;
                        else
                        {
                            if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                                return -1;
                            else
                                if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                    return 1;
                            else
                                return (-a.MANIDX.CompareTo(b.MANIDX));
                        }
                    }
                    else
                    {
                        if (A < B) return -1;
                        else
                            if (A > B) return 1;
                        else
                            if (a.primeInfo.runeidx > b.primeInfo.runeidx)
                                return -1;
                            else
                                if (a.primeInfo.runeidx < b.primeInfo.runeidx)
                                    return 1;
                            else
                                return (-a.MANIDX.CompareTo(b.MANIDX));
                    }
                }
            );
        }

        // Compares the order by MANIDX, position by position; a count change also counts as a
        // change.
        bool bNotSameTable = true;
        if (BeforeRunes.Count == Runes.Count)
        {
            bNotSameTable = false;
            for (int i = 0; i < Runes.Count; i++)
            {
                if (BeforeRunes[i].MANIDX != Runes[i].MANIDX)
                {
                    bNotSameTable = true;
                    break;
                }
            }
        }

        // When repositioning, the grid uses the same index-in-Runes order as the other sorts and
        // the scroll view is reset.
        if (bNotSameTable || bFail)
        {
            UIGrid f = this.transform.FindChild("Panel/RuneList/Grid").GetComponent<UIGrid>();
            f.onCustomSort = (a, b) => Runes.FindIndex(row => row.MANIDX.ToString() == a.name).CompareTo(Runes.FindIndex(row => row.MANIDX.ToString() == b.name));
            f.repositionNow = true;
            UIScrollView s = this.transform.FindChild("Panel/RuneList").GetComponent<UIScrollView>();

            if (s != null) {
                s.ResetPosition();
            }
        }
    }
    

    /// <summary>
    /// Default grid order outside the upgrade main-rune view: unequipped first, then higher
    /// runeidx, then lower category value, then higher MANIDX. Example: two unequipped runes with
    /// equal runeidx and categories 2 and 1 put category 1 first. Unlike the other sorts, it
    /// repositions the grid at once and does not reset the scroll view.
    /// </summary>
    void SortRunes()
    {
        Runes.Sort(
            delegate(RuneArticle a, RuneArticle b)
            {
                if (a.primeInfo.equip_runeslot_manidx == 0 && b.primeInfo.equip_runeslot_manidx != 0) return -1;
                if (a.primeInfo.equip_runeslot_manidx != 0 && b.primeInfo.equip_runeslot_manidx == 0) return 1;
                if (a.primeInfo.runeidx > b.primeInfo.runeidx) return -1;
                if (a.primeInfo.runeidx < b.primeInfo.runeidx) return 1;
                if (a.primeInfo.category < b.primeInfo.category) return -1;
                if (a.primeInfo.category > b.primeInfo.category) return 1;

                return (-a.MANIDX.CompareTo(b.MANIDX));
            }
        );

        UIGrid f = this.transform.FindChild("Panel/RuneList/Grid").GetComponent<UIGrid>();
        f.onCustomSort = (a, b) => Runes.FindIndex(row => row.MANIDX.ToString() == a.name).CompareTo(Runes.FindIndex(row => row.MANIDX.ToString() == b.name));
        // Reposition lays out the grid immediately, so icons are in place within this call.
        f.Reposition();
    }


    /// <summary>
    /// Recomputes the fusion preview from the filled slots. Gold is the sum of each rune's
    /// composegold, the gauges come from calcRuneFusionGauge, and the predicted grade is the gauge
    /// with the highest percent. It then rebuilds the fusion button handler, so the gold check
    /// reflects the balance when the slots last changed, not at click time. SetRuneSlot and
    /// SelectRemoveIcon call it in fusion mode.
    /// </summary>
    public void CalcFusionRune()
    {
        // 선택한 갯수 확인
        int slotCnt = 0;

        int Gold = 0;

        RuneArticle tempRune = new RuneArticle();
        for (int i = 0; i < SelectRune.Count; i++)
        {
            if (SelectRune[i] != null)
            {
                slotCnt++;
                // composegold is looked up by each rune's runeidx and summed before any discount;
                // e.g. two runes costing 100 and 150 give 250.
                RuneTable.BasicInfo binfo = TableManagerCS.instance.RuneTable.FindBasicInfo(SelectRune[i].primeInfo.runeidx);
                Gold += binfo.composegold;
            }            
        }
        
        // Must run before the grade pick below, which reads fFusionGauges.
        calcRuneFusionGauge(SelectRune);
        
        Transform SlotResult			= this.transform.FindChild("Panel/Fusion/Slots/result").GetChild(0);
        UIButton FusionBtn				= this.transform.FindChild("Panel/Fusion/Button").GetComponent<UIButton>();

        if (slotCnt <= 1)
        {
            // 결과 추측이 불 가능하면 끄기.
            SlotResult.parent.gameObject.SetActive(false);
            // Clearing the handlers leaves the button inert until a second rune is added.
            FusionBtn.onClick.Clear();
            // Zero or one rune gives no prediction: the result slot is hidden and the price reads
            // 0.
            FusionBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 74, 0);
            return;
        }

        float MaxPercent = 0;
        int ResultGrade = 0;

        SlotResult.parent.gameObject.SetActive(true);

        // The comparison uses <=, so on a tie the later gauge wins: [40, 60, 60, 0, 0] gives
        // ResultGrade 3, and all zeros give the bar count as the grade.
        for (int i = 0; i < fFusionGauges.Length; i++ )
        {
            if (MaxPercent <= fFusionGauges[ i ])
            {
                MaxPercent = fFusionGauges[ i ];
                ResultGrade = i + 1;
            }
        }
        
        // 결과 정보
        // 결과 정보에서 유효 그레이드 최대 값 확인.
        if (ResultGrade >= GameConstraints.MaxRuneGrade)
        {
            // Clamps the prediction to the maximum grade, which also switches the percent label
            // below to its max-grade text.
            ResultGrade = GameConstraints.MaxRuneGrade;
        }

        UITexture ResultIcon		= SlotResult.FindChild("CharIcon").GetComponent<UITexture>();
        // The result icon texture name is none_ followed by the grade, e.g. none_3 for grade 3.
        ResultIcon.mainTexture 		= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, string.Format("none_{0}", ResultGrade));
        UISprite ResultGradeSprite	= SlotResult.FindChild("star").GetComponent<UISprite>();
        ResultGradeSprite.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Rune, ResultGrade);
        ResultGradeSprite.MakePixelPerfect();
        ResultGradeSprite.transform.localScale = DefineClass.VECTOR_06;
        UILabel ResultName			= SlotResult.FindChild("name").GetComponent<UILabel>();
        ResultName.text				= SSLocalization.Format("heroEquip", 70, ResultGrade);

        UILabel ResultPercent		= SlotResult.FindChild("Label").GetComponent<UILabel>();

        if (ResultGrade == GameConstraints.MaxRuneGrade) {
            ResultPercent.text				= SSLocalization.Format("heroEquip", 72, ResultGrade);
        }
        else {
            // The up-rate row is chosen by the number of filled slots, e.g. three runes use the
            // row with RuneCnt 3.
            int UpPercent = TableManagerCS.instance.RuneTable.RuneEvolution.Find(row => row.RuneCnt == slotCnt).RuneUpRate;
            ResultPercent.text			= SSLocalization.Format("heroEquip", 71, UpPercent);
        }

        // The discount is applied to the summed gold, and the same discounted value is checked
        // against the balance.
        int discountedPrice = ManagerCS.instance.GetDiscountPrice(Gold);
        FusionBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 74, discountedPrice);

        // When gold is short, the click goes to a prompt whose confirm opens the gold shop;
        // otherwise it asks for confirmation before sending.
        if (NetworkCS.FinaceData.gold < discountedPrice)
        {
            EventDelegate.Set(FusionBtn.onClick, () =>
                {
                    PopupManager.instance.MakePopup (PopupType.OKCLR, SSLocalization.Format("heroEquip", 78), GoStoreGold);
                }
            );   
        }
        else
        {
            EventDelegate.Set(FusionBtn.onClick, () =>
                        {
                            PopupManager.instance.MakePopup (PopupType.OKCLR, SSLocalization.Format("heroEquip", 76), () =>
                                {
                                    // Blocks input and locks the manager before the request;
                                    // NetworkRev releases both through SelectClosePopup.
                                    OpenBlocker();
                                    gPacket.Clear();

                                    // Payload: the MANIDX list of filled slots in slot order, then
                                    // the KeepGrade toggle value read at confirm time.
                                    List<long> runes = new List<long>();
                                    for (int k = 0; k < SelectRune.Count; k++)
                                    {
                                        if (SelectRune[ k ] != null)
                                        {
                                            runes.Add(SelectRune[ k ].MANIDX);
                                        }
                                    }

                                    gPacket.Add(runes);
                                    // The second packet field is the keep-grade toggle state.
                                    gPacket.Add(this.transform.FindChild("Panel/Fusion/KeepGrade").GetComponent<UIToggle>().value);

                                    NetworkCS.instance.Connect(PacketType.ComposeRuneRequestParameter, gPacket, RevDelegate);
                                    // NetworkRev waits for RevDelegate to fill gRevParam and then
                                    // applies the reply for this packet type.
                                    StartCoroutine(NetworkRev(PacketType.ComposeRuneRequestParameter));
                                }
                            );
                        }
            );
        }
    }


    /// <summary>
    /// Recomputes the upgrade preview and rewires the upgrade button. Price and currency come from
    /// the RuneUpgradeInfo row of the main rune's runeidx; with no main rune or no row, the panel
    /// is reset and RuneUpgradeFinalSucessPercent is zeroed. Otherwise it sums material percents
    /// from the accrue table and adds the stored bonus for the main rune. It shows the three capped
    /// percents and keeps the uncapped total for SetRuneSlot's 100 percent check.
    /// </summary>
    public void CalcUpdateRune()
    {
        bool bExistUpdateInfo = false;
        int needCostValue = 0;
        
        // 기준으로 선택한 Rune 으로부터 정보 가지고 오기.
        RewardType needCostType = RewardType.None;
        RuneTable.RuneUpgradePriceInfo RuneBasicInfo = null;
        if (SelectRune[0] != null)
        {
            // The price row is matched on the main rune's runeidx; only the main rune decides the
            // cost, whatever materials are chosen.
            RuneBasicInfo = TableManagerCS.instance.RuneTable.RuneUpgradeInfo.Find( row => row.runeidx == SelectRune[ 0 ].primeInfo.runeidx );
        
            if (RuneBasicInfo != null)
            {
                needCostType = RuneBasicInfo.evolution_spendtype;
                needCostValue = RuneBasicInfo.evolution_spendv1;

                bExistUpdateInfo = true;
            }
        }


        Transform SlotResult			= this.transform.FindChild("Panel/Upgrade/Slots/1").GetChild(0);
        Transform Slots = this.transform.FindChild( "Panel/Upgrade/Slots" ).transform;

        UIButton UpgradeBtn				= this.transform.FindChild("Panel/Upgrade/Button").GetComponent<UIButton>();

        // 조합식이 없거나 main 을 셋팅 하지 않았을 시 비활성화
        if ( !bExistUpdateInfo )
        {
            // Hides the result slot, clears the click handlers and shows NoRewardLabel in place of
            // the price; all three percent labels read 0.
            SlotResult.parent.gameObject.SetActive(false);
            UpgradeBtn.onClick.Clear();
            UpgradeBtn.transform.FindChild("Label").gameObject.SetActive(false);
            UpgradeBtn.transform.FindChild("NoRewardLabel").gameObject.SetActive(true);
            
            Slots.FindChild( "bonus" ).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 168, 0);
            Slots.FindChild( "success" ).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 169, 0);
            Slots.FindChild( "finalsuccess" ).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 170, 0);

            RuneUpgradeFinalSucessPercent = 0;
            return;
        }

        // Resorts the grid around the main rune when bMainRuneSort is set; nothing moves while the
        // order is unchanged.
        MainRuneChangeSort();


        // 결과 시가 정보 확인
        int discountedPrice = ManagerCS.instance.GetDiscountPrice(needCostValue);
        UpgradeBtn.transform.FindChild("Label").gameObject.SetActive(true);
        // The label shows the discounted cost, and the sprite below shows the icon of the row's
        // spend type.
        UpgradeBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 163, discountedPrice );

        UpgradeBtn.transform.FindChild("Label/Sprite").GetComponent<UISprite>().spriteName =
                                TableManagerCS.instance.FindIconName(needCostType);
        UpgradeBtn.transform.FindChild("Label/Sprite").GetComponent<UISprite>().MakePixelPerfect();

        
        UpgradeBtn.transform.FindChild("NoRewardLabel").gameObject.SetActive(false);


        // 선택한 누적룬으로 부터 정보 가지고 오기
        List<RuneTable.RuneUpgradeAccrueInfo> RuneAccrueInfos = TableManagerCS.instance.RuneTable.RuneUpgrade;

        int slotCnt = 0;
        double AccruePercent = 0;
        double ResultPercent = 0;

        bool bInvalid = false;

        // Materials are slots 1 to 4. Each accrue row matching both the main runeidx and the
        // material's runeidx adds pecent * 0.1 percent, e.g. a stored 250 adds 25.0. A material
        // with no matching row adds nothing but still counts in slotCnt.
        for (int i = 1; i < SelectRune.Count; i++)
        {
            if (SelectRune[ i ] != null)
            {
                for (int j = 0; j < RuneAccrueInfos.Count; j++)
                {
                    if (SelectRune[ 0 ].primeInfo.runeidx == RuneAccrueInfos[ j ].runeidx &&
                        SelectRune[ i ].primeInfo.runeidx == RuneAccrueInfos[ j ].material_runeidx)
                    {
                        AccruePercent += (RuneAccrueInfos[ j ].pecent * 0.1);

                        // A matching row worth 0 or less sets bInvalid, which only switches the
                        // confirm text; the request itself is unchanged.
                        if ((RuneAccrueInfos[ j ].pecent * 0.1) <= 0)
                        {
                            bInvalid = true;
                        }
                    }
                }
                slotCnt++;
            }
        }

        // 기준 보너스 확인
        double defaultBonus = 0;
        double AccrueInfo = 0;
        // The carried-over bonus for the main runeidx comes from the lobby pointlist in the same
        // tenths, e.g. accPoint 200 gives 20.0; if several entries match, the last one wins.
        // NetworkRev updates this list after each upgrade reply.
        List<RuneEvolutionAssistantPointDesc> RuneBonusPercent = _uiController.GetEnterLobby.pointlist;
        for (int i = 0; i < RuneBonusPercent.Count; i++)
        {
            if (SelectRune[ 0 ].primeInfo.runeidx == RuneBonusPercent[ i ].runeidx)
            {
                defaultBonus = RuneBonusPercent[ i ].accPoint * 0.1;
            }
        }

        // The bonus label is capped at 100, but the uncapped defaultBonus goes into the final
        // total below.
        AccrueInfo = defaultBonus;
        if (AccrueInfo >= 100)
        {
            AccrueInfo = 100;
        }

        Slots.FindChild( "bonus" ).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 168, AccrueInfo);

        ResultPercent = AccruePercent;
        if (ResultPercent >= 100)
        {
            ResultPercent = 100;
        }

        Slots.FindChild( "success" ).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 169, ResultPercent);

        // Worked case: materials 300 and 250 with accPoint 200 give 55 + 20 = 75 as the final
        // percent. Materials summing 110 with no bonus show 100 in both success and final.
        double finalSuccessPercent = AccruePercent + defaultBonus;
        if (finalSuccessPercent >= 100)
        {
            finalSuccessPercent = 100;
        }

        Slots.FindChild( "finalsuccess" ).GetComponent<UILabel>().text =	SSLocalization.Format("heroEquip", 170, finalSuccessPercent);

        // Stored uncapped and truncated: the 110 case above stores 110, and 55.5 would store 55.
        RuneUpgradeFinalSucessPercent = (int)(AccruePercent + defaultBonus);

        // The button gets a handler only when at least one material is set; otherwise its handlers
        // are cleared.
        if (slotCnt > 0)
        {
            SlotResult.parent.gameObject.SetActive(true);

            // When materials and bonus sum to exactly 0, the button only shows an explanation
            // popup.
            if ( finalSuccessPercent == 0 )
            {
                EventDelegate.Set(UpgradeBtn.onClick, () =>
                                  {
                                     string explain = SSLocalization.Format("heroEquip", 196);
                                      
                                     PopupManager.instance.MakeBasicOKPopup( explain );
                                  }
                                  );
            }
            else
            {
                // bCanRevereb becomes true only when the balance for the cost type covers the
                // discounted price. Gold, Gems and Ruby are checked; for any other type no handler
                // is assigned in this branch.
                bool bCanRevereb = false;
                switch (needCostType)
                {
                   case RewardType.Gold:
                        // Gold and Gems shortfalls offer the matching shop; a Ruby shortfall shows
                        // a plain notice.
                        if (NetworkCS.FinaceData.gold < discountedPrice)
                        {
                            EventDelegate.Set(UpgradeBtn.onClick, () =>
                                               {
                                                   PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 78), GoStoreGold);
                                               }
                                               );   
                        }
                        else
                        {
                            bCanRevereb = true;
                        }
                        break;
                    case RewardType.Gems:
                        if (NetworkCS.FinaceData.cash < discountedPrice)
                        {
                            EventDelegate.Set(UpgradeBtn.onClick, () =>
                                               {
                                                   PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 65), GoStoreDia);
                                               }
                                               );   
                        }
                        else
                        {
                            bCanRevereb = true;
                        }
                        break;
                        
                    case RewardType.Ruby:
                        if (NetworkCS.FinaceData.ruby < discountedPrice)
                        {
                            EventDelegate.Set(UpgradeBtn.onClick, () =>
                                               {
                                                   PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 114));
                                               }
                                               );   
                        }
                        else
                        {
                            bCanRevereb = true;
                        }
                        break;
                }

                if (true == bCanRevereb)
                {
                    // With matched rows worth 0 or less and a positive total, the confirm shows a
                    // different explanation; the request sent is the same.
                    if (finalSuccessPercent > 0 && bInvalid == true)
                    {
                        EventDelegate.Set(UpgradeBtn.onClick,
                        () =>
                        {
                            string explain = SSLocalization.Format("heroEquip", 195);
                            
                            PopupManager.instance.MakePopup(
                                PopupType.OKCLR, 
                                explain,
                                () =>
                                {
                                    OpenBlocker();
                                    gPacket.Clear();
                                        
                                    // Payload: main rune MANIDX first, then the material MANIDX
                                    // list in slot order; slot 0 is excluded from the list.
                                    List<long> runes = new List<long>();
                                    for (int k = 1; k < SelectRune.Count; k++)
                                    {
                                        if (SelectRune[ k ] != null)
                                        {
                                            runes.Add(SelectRune[ k ].MANIDX);
                                        }
                                    }

                                    gPacket.Add(SelectRune[ 0 ].MANIDX);
                                    gPacket.Add(runes);

                                    NetworkCS.instance.Connect(PacketType.RuneEvolution_RequestParameter, gPacket, RevDelegate);
                                    StartCoroutine(NetworkRev(PacketType.RuneEvolution_RequestParameter));
                                });
                            }
                        );
                    }
                    else
                    {	
                        EventDelegate.Set(UpgradeBtn.onClick, () =>
                        {
                            string explain = SSLocalization.Get("heroEquip", 164);

                            // When the manager has a daily limit for upgrades, its current and max
                            // values are appended to the confirm text.
                            ProtocolDailyActiveLimitContext limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.RuneEvolution_RequestParameter);

                            if (limit != null)
                            {
                                explain += ("\n" + SSLocalization.Format("mainlobby", 638, limit.cur, limit.max));
                            }

                            PopupManager.instance.MakePopup(
                                PopupType.OKCLR, 
                                explain,
                                () =>
                                {
                                    OpenBlocker();
                                    gPacket.Clear();

                                    List<long> runes = new List<long>();
                                    for (int k = 1; k < SelectRune.Count; k++)
                                    {
                                        if (SelectRune[ k ] != null)
                                        {
                                            runes.Add(SelectRune[ k ].MANIDX);
                                        }
                                    }

                                    gPacket.Add(SelectRune[ 0 ].MANIDX);
                                    gPacket.Add(runes);

                                    NetworkCS.instance.Connect(PacketType.RuneEvolution_RequestParameter, gPacket, RevDelegate);
                                    StartCoroutine(NetworkRev(PacketType.RuneEvolution_RequestParameter));
                                }
                            );
                        }
                        );
                    }
                }
            }
    	}
        else
        {
            UpgradeBtn.onClick.Clear();
        }
        
    }


    /// <summary>
    /// Adds a grid icon for a rune returned by the server and passes the rune to the controller's
    /// GetRune. It does not append to Runes itself. The sort that follows places the icon by its
    /// index in Runes, and an icon whose rune is not found there gets -1 and sorts first. The new
    /// marker is always shown, and the equip ribbon is never set here.
    /// </summary>
    void AddRune(RuneArticle rune)
    {

        Transform Grid = this.transform.FindChild("Panel/RuneList/Grid");

        _uiController.GetRune(rune);

        GameObject obj = NGUITools.AddChild(Grid.gameObject, ManagerCS.instance.IconItem);
        obj.name = rune.MANIDX.ToString();

        IconManage iconManage = obj.GetComponent<IconManage>();
        iconManage.SetRuneIconInfo(rune);
        iconManage.SetLock(rune.primeInfo.tlock);

        // Same click routing as InitRuneList, with the equip check made at click time.
        EventDelegate.Set(obj.GetComponent<UIEventTrigger>().onClick, () =>
                                  {
                                      if (rune.primeInfo.equip_runeslot_manidx != 0)
                                      {
                                          SelectEquipedIcon(rune);
                                      }
                                      else
                                      {
                                          SelectAddIcon(rune);
                                      }
                                  });

        
        obj.transform.Find("back/newicon").gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the shop on the diamond tab; it is the confirm action of the not-enough-gems prompts.
    /// </summary>
    void GoStoreDia()
    {
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Dia;
        _uiController.ChangeUI2(UIState.Shop);
    }

    /// <summary>
    /// Opens the shop on the gold tab; it is the confirm action of the not-enough-gold prompts.
    /// </summary>
    void GoStoreGold()
    {
        _uiController.ReserveMenu = RenewalStoreUI.eStoreTabType.Gold;
        _uiController.ChangeUI2(UIState.Shop);
    }

    /// <summary>
    /// Removes the rune from Runes and destroys its icon, found by MANIDX name, so the icon must
    /// exist. Reply handlers call SelectRemoveIcon first, so the slot and its Select mark are
    /// cleared before the icon goes.
    /// </summary>
    void DestoryRune(RuneArticle rune)
    {
        Runes.Remove(rune);
        Transform Grid = this.transform.FindChild("Panel/RuneList/Grid");
        NGUITools.Destroy(Grid.FindChild(rune.MANIDX.ToString()).gameObject);

    }

    /// <summary>
    /// Shows the blocker popup, sets bOpenPopup and locks ManagerCS. Fusion, change, upgrade and
    /// option change requests call this before sending; SelectClosePopup undoes all three.
    /// </summary>
    void OpenBlocker()
    {
        //Alpha 막 기
        bOpenPopup = true;
        Popups[1].SetActive(true);

        ManagerCS.instance.IsLock = true;
    }

    /// <summary>
    /// Shows a rune in the result popup. With isTransform true, the close button hides and the
    /// re-change button appears, priced from the rune's runeIdx row. That button is wired either to
    /// a shop or warning prompt or to a repeat transform of the rune. With isTransform false, the
    /// close button shows and the re-change group hides. Both cases end by replaying the title
    /// tween, setting its text key and playing the effect sound.
    /// </summary>
    public void OpenRunePopup(RuneArticle rune, bool isTransform)
    {
        //Alpha 막 기
        bOpenPopup = true;
        Popups[0].SetActive(true);

        if (!isTransform)
        {
            // Tooltip 3 belongs to the re-change button, so it is hidden for every non-transform
            // result.
            DiscountTooltip [ 3 ].SetActive(false);
        }

        Transform info = Popups[0].transform.FindChild("info");
        // The controller fills the popup's info section from the rune.
        _uiController.OpenRunePopupOther(info, rune, 0);

        Transform close = Popups[0].transform.FindChild("close");

        Transform rechange	= Popups[0].transform.FindChild("rechange/rechange");

        if (isTransform)
        {
            if (close != null)
            {
                close.gameObject.SetActive(false);
            }

            if (rechange != null)
            {
                // Unlike InitUI, this price row is matched on runeIdx against the rune's runeidx.
                RuneTable.BasicInfo BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeIdx == rune.primeInfo.runeidx);

                Transform RePriceTf = rechange.transform.Find("Label");
                if (RePriceTf != null)
                {
                    UILabel canvertPrice = RePriceTf.GetComponent<UILabel>();

                    int discountedPrice = ManagerCS.instance.GetDiscountPrice(BasicInfo.transprice);
                                        
                    if (canvertPrice != null)
                    {
                        canvertPrice.text = SSLocalization.Format("heroUpgrade", 39, discountedPrice);
                    }

                    UIButton ActiveBtn = rechange.GetComponent<UIButton>();

                    RewardType sType = BasicInfo.transpricetype;

                    ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.TransFormRuneRequestParameter);

                    // Tooltip 3 is updated for the transform packet's discount right after that
                    // info is set.
                    ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 3 ]);

                    rechange.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(sType);
                    rechange.transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

                    if (ActiveBtn != null)
                    {
                        // Handlers are cleared first because this popup is reused for each result.
                        ActiveBtn.onClick.Clear();
                        // bCanConvert turns true when the balance is short, and the repeat request
                        // handler is added only while it stays false. Cost types other than Gems,
                        // Gold and Ruby leave it false.
                        bool bCanConvert = false;
                        if (sType == RewardType.Gems)
                        {
                            if (NetworkCS.FinaceData.cash < discountedPrice)
                            {
                                bCanConvert = true;
                                EventDelegate.Set(ActiveBtn.onClick, () =>
                                    {
                                        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 65), GoStoreDia);
                                    }
                                ); 
                            }
                        }
                        else if (sType == RewardType.Gold)
                        {
                            if (NetworkCS.FinaceData.gold < discountedPrice)
                            {
                                bCanConvert = true;
                                EventDelegate.Set(ActiveBtn.onClick, () =>
                                    {
                                        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113), GoStoreGold);
                                    }
                                );
                            }
                        }
                        else
                        {
                            if (sType == RewardType.Ruby)
                            {
                                if (NetworkCS.FinaceData.ruby < discountedPrice)
                                {
                                    bCanConvert = true;
                                    EventDelegate.Set(ActiveBtn.onClick, () =>
                                    {
                                        PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 114));
                                    }
                                    );
                                }
                            }
                        }
                        
                        if (!bCanConvert)
                        {
                            // The repeat request reselects the rune into slot 0, where NetworkRev
                            // later takes it as the rune to replace. SelectAddIcon runs before the
                            // payload is built, and SetRuneSlot sets _TransformRuneCategory to the
                            // rune's own category before it is added.
                            ActiveBtn.onClick.Add(new EventDelegate(() =>
                                                                    {
                                        SelectClosePopup();
                                        SelectAddIcon(rune);
                                        
                                        OpenBlocker();
                                        gPacket.Clear();
                                        gPacket.Add(rune.MANIDX);
                                        gPacket.Add(_TransformRuneCategory);
                                        
                                        // bSkip true makes NetworkRev skip the change button tween
                                        // and the 2.5 second effect for this repeat.
                                        bSkip = true;
                                        NetworkCS.instance.Connect(PacketType.TransFormRuneRequestParameter, gPacket, RevDelegate);
                                        StartCoroutine(NetworkRev(PacketType.TransFormRuneRequestParameter));
                                    }
                                    )
                            );
                        }
                    }
                }
                rechange.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            close.gameObject.SetActive(true);
            rechange.parent.gameObject.SetActive(false);
        }

        // Child 1 of the popup is the animated title. Its tween restarts, and its localize
        // component is disabled while the file and key are swapped, then enabled again.
        Transform aniText = Popups[0].transform.GetChild(1);
        aniText.GetComponent<TweenScale>().ResetToBeginning();
        aniText.GetComponent<TweenScale>().PlayForward();
        
        aniText.GetComponent<SSLocalize>().enabled = false;
        aniText.GetComponent<SSLocalize>().LocalFileName = "heroEquip";
        aniText.GetComponent<SSLocalize>().key = "54";
        aniText.GetComponent<SSLocalize>().enabled = true;
        
        // e_ex is switched on here each time because OpenRuneUpgradePopup hides it on a failed
        // upgrade.
        aniText.FindChild("e_ex").gameObject.SetActive(true);

		SoundPlay.instance.Play(2030, SOUND_TYPE.EFFECT_TYPE);
    }


    /// <summary>
    /// Result popup for an upgrade. Success restarts the title tween and shows e_ex; failure
    /// disables the tween and hides e_ex; each outcome has its own text key and sound. It ends with
    /// CalcUpdateRune so the panel reflects the slots left after the reply. On failure those slots
    /// still hold the main rune, now with its updated bonus.
    /// </summary>
    public void OpenRuneUpgradePopup(RuneArticle rune, bool bSuccess)
    {
        //Alpha 막 기
        bOpenPopup = true;
        Popups[0].SetActive(true);
        // Tooltip 3 belongs to the re-change button, which this popup never shows.
        DiscountTooltip [ 3 ].SetActive(false);

        Transform info = Popups[0].transform.FindChild("info");
        _uiController.OpenRunePopupOther(info, rune, 0);

        Transform close		= Popups[0].transform.FindChild("close");
        Transform rechange	= Popups[0].transform.FindChild("rechange/rechange");
        // Upgrade results always offer the close button and never the re-change group.
        close.gameObject.SetActive(true);
        rechange.parent.gameObject.SetActive(false);
        
        
        
        Transform aniText			= Popups[0].transform.GetChild(1);
        aniText.GetComponent<SSLocalize>().enabled = false;
        if (bSuccess)
        {
            aniText.GetComponent<SSLocalize>().LocalFileName = "heroEquip";
            aniText.GetComponent<SSLocalize>().key = "165";
            aniText.GetComponent<TweenScale>().ResetToBeginning();
            aniText.GetComponent<TweenScale>().PlayForward();
            
            aniText.FindChild("e_ex").gameObject.SetActive(true);

			SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE);
        }
        else
        {
            aniText.GetComponent<SSLocalize>().LocalFileName = "heroEquip";
            aniText.GetComponent<SSLocalize>().key = "166";
            // On failure the tween is disabled instead of replayed.
            aniText.GetComponent<TweenScale>().enabled = false;
            
            aniText.FindChild("e_ex").gameObject.SetActive(false);

			SoundPlay.instance.Play(2049, SOUND_TYPE.EFFECT_TYPE);
        }
        aniText.GetComponent<SSLocalize>().enabled = true;

        // Recomputes the panel after the popup is set up; after a success every slot is empty and
        // the panel shows its reset state.
        CalcUpdateRune();
    }



    /// <summary>
    /// Hides every entry in Popups, clears bOpenPopup and releases the ManagerCS lock. NetworkRev
    /// calls it on every reply outcome, including network errors.
    /// </summary>
    public void SelectClosePopup()
    {
        for (int i = 0; i < Popups.Length; i++)
        {
            Popups[ i ].SetActive(false);
        }

        bOpenPopup = false;

        ManagerCS.instance.IsLock = false;
    }

    /// <summary>
    /// Closing from the re-change popup also returns the transform target category to NONE.
    /// </summary>
    public void SelectCloseRechangeRunePopup()
    {
        SelectClosePopup();
        setTransformRuneCategoryState(RuneCategory.NONE);
    }

    /// <summary>
    /// Tab click handler. The clicked tab is identified by UIEventTrigger.current.name, and
    /// clicking the active tab does nothing. It clears the slots while the old state is still set,
    /// so the old mode's panel is reset. Then it resizes SelectRune and switches the state, title
    /// and discount info. It clears the slots again under the new state to reset that panel, and
    /// finally resorts with SortRunes.
    /// </summary>
    public void SelectTapBtn()
    {
        //선택된 것 들을 모두 초기화 하고 다르게 셋팅 할 수 있어야 함.
        if ( _uiController.RuneChangeState == UIState.RuneFusion && UIEventTrigger.current.name == "Fusion" ||
             _uiController.RuneChangeState == UIState.RuneChange && UIEventTrigger.current.name == "Change" ||
             _uiController.RuneChangeState == UIState.RuneOptionChange && UIEventTrigger.current.name == "OptionChange" ||
             _uiController.RuneChangeState == UIState.RuneUpgrade && UIEventTrigger.current.name == "Upgrade")
        {
            return;
        }

        // Runs before RuneChangeState changes, so each call resets the panel of the mode being
        // left.
        for (int i = 0; i < SelectRune.Count; i++)
        {
            SelectRemoveIcon(null, i);
        }

        SelectRune.Clear();

        if (UIEventTrigger.current.name == "Upgrade")
        {
            for (int i = 0; i < 5; i++)
            {
                SelectRune.Add(null);
            }

            Transform Slots = this.transform.FindChild("Panel/Upgrade/Slots");
            for (int i = 1; i < SelectRune.Count; i++)
            {
                // Adds the Animation only when missing, since InitUI has already added it if the
                // screen opened in upgrade mode.
                if (Slots.FindChild((i + 1).ToString()).gameObject.GetComponent<Animation>() == null)
                {
                    Slots.FindChild((i + 1).ToString()).gameObject.AddComponent<Animation>();
                    Slots.FindChild((i + 1).ToString()).gameObject.GetComponent<Animation>().AddClip(CardAnimation, "card");
                }    
            }

            MainRuneChangeSort();
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                SelectRune.Add(null);
            }
        }

        if (UIEventTrigger.current.name == "Fusion")
        {
            _uiController.RuneChangeState = UIState.RuneFusion;
            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 21);
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.ComposeRuneRequestParameter);

            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 0 ]);
        }
        else if (UIEventTrigger.current.name == "Change")
        {
            _uiController.RuneChangeState = UIState.RuneChange;
            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 20);
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.TransFormRuneRequestParameter);
            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 1 ]);
        }
        else if (UIEventTrigger.current.name == "OptionChange")
        {
            _uiController.RuneChangeState = UIState.RuneOptionChange;
            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 36);
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.Rune_ChangeOptionRequestParameter);
            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 2 ]);
        }
        else if (UIEventTrigger.current.name == "Upgrade")
        {
            _uiController.RuneChangeState = UIState.RuneUpgrade;
            _uiController.TopUIObject.transform.FindChild("TopTitle").GetComponent<UILabel>().text = SSLocalization.Format("topUI", 44);
            ManagerCS.instance.SetDiscountEventInfo(DiscountCategory.EQUIP, ServerCommon.PacketType.RuneEvolution_RequestParameter);
            ManagerCS.instance.SetDiscountEventTooltip(DiscountTooltip [ 4 ]);
        }

        // The same reset again under the new state, so the new mode's panel starts empty; in
        // upgrade this also runs CalcUpdateRune, which zeroes its labels.
        for (int i = 0; i < SelectRune.Count; i++)
        {
            SelectRemoveIcon(null, i);
        }

        Transform Grid = this.transform.FindChild("Panel/RuneList/Grid");
        for (int i = 0; i < SelectRune.Count; i++)
        {
            if (SelectRune[ i ] != null)
            {
                RuneArticle r = Runes.Find(row => row == SelectRune[ i ]);
                
                if (r != null)
                {

                    Grid.FindChild(r.MANIDX.ToString() + "/back/Select").gameObject.SetActive(false);
                }
            }
            
            SelectRune[ i ] = null;
        }


        SortRunes();
    }

    /// <summary>
    /// Puts a rune into slot idx and builds the mode's slot UI. The rune is written into SelectRune
    /// before validation so the pricing routines see it, and each rejection writes null back and
    /// returns. Fusion and change refuse locked runes (tlock 1). Upgrade refuses a main rune at or
    /// above the max grade; for materials it refuses locked runes, any new material once the stored
    /// final percent reaches 100, and a category different from the main rune's.
    /// </summary>
    void SetRuneSlot(RuneArticle rune, int idx)
    {
        if (rune == null)
        {
            return;
        }

        SelectRune[ idx ] = rune;

        Transform SlotRune = null;

        if (_uiController.RuneChangeState == UIState.RuneFusion)
        {
            // A rune counts as locked when tlock equals 1; the popup explains the refusal.
            if (rune.primeInfo.tlock.Equals(1))
            {
                SelectRune[ idx ] = null;
                PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106));
                return;
            }

            SlotRune = this.transform.FindChild("Panel/Fusion/Slots/" + (idx + 1)).GetChild(0);

            // CalcFusionRune runs with the new rune already in SelectRune, so the gauges and price
            // include it.
            CalcFusionRune();

            SlotRune.parent.gameObject.SetActive(true);
            SlotRune.name = SelectRune[ idx ].MANIDX.ToString();
            SlotRune.GetComponent<IconManage>().SetRuneIconInfo(SelectRune[ idx ]);
            // Clicking the filled slot icon removes the rune from the same slot index it was
            // placed in.
            EventDelegate.Set(SlotRune.GetComponent<UIEventTrigger>().onClick, () => SelectRemoveIcon(rune, idx));
        }
        else if (_uiController.RuneChangeState == UIState.RuneChange)
        {
            if (rune.primeInfo.tlock.Equals(1))
            {
                SelectRune[ idx ] = null;
                PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106));
                return;
            }

            // The target category starts as the rune's own category; the category buttons can
            // change it afterwards while this slot is shown.
            setTransformRuneCategoryState( (RuneCategory)rune.primeInfo.category );

            SlotRune = this.transform.FindChild("Panel/Change/Slots/slot").GetChild(0); ;
            UIButton Active = this.transform.FindChild("Panel/Change/Button").GetComponent<UIButton>();

            // The price comes from the row whose runeIdx matches the rune, passed through the
            // discount.
            RuneTable.BasicInfo BasicInfo = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeIdx == rune.primeInfo.runeidx);
            
            int Price = ManagerCS.instance.GetDiscountPrice(BasicInfo.transprice);
            
            Active.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 59, Price);
            RewardType sType = BasicInfo.transpricetype;


            Active.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(sType);
            Active.transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();

            // As in OpenRunePopup, bCanConvert true means the balance is short. The request
            // handler is set only while it stays false, and other cost types get no shortage
            // handler.
            bool bCanConvert = false;
            if (sType == RewardType.Gems)
            {
                if (NetworkCS.FinaceData.cash < Price)
                {
                    bCanConvert = true;
                    EventDelegate.Set(Active.onClick, () =>
                                        {
                                            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 65), GoStoreDia);
                                        }
                                      ); 
                }
            }
            else if (sType == RewardType.Gold)
            {
                if (NetworkCS.FinaceData.gold < Price)
                {
                    bCanConvert = true;
                    EventDelegate.Set(Active.onClick, () =>
                                      {
                                          PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113), GoStoreGold);
                                      }
                                      );
                }
            }
            else
            {
                if (sType == RewardType.Ruby)
                {
                    if (NetworkCS.FinaceData.ruby < Price)
                    {
                        bCanConvert = true;
                        EventDelegate.Set(Active.onClick, () =>
                        {
                            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 114));
                        }
                        );
                    }
                }
            }
            
            if (!bCanConvert)
            {
                // Payload: rune MANIDX, then the target category read at click time, so a category
                // button pressed after selection applies. bSkip false keeps the change animation.
                EventDelegate.Set(Active.onClick, () =>
                {
                    OpenBlocker();
                    gPacket.Clear();
                    gPacket.Add(rune.MANIDX);
                    gPacket.Add(_TransformRuneCategory);

                    bSkip = false;
                    NetworkCS.instance.Connect(ServerCommon.PacketType.TransFormRuneRequestParameter, gPacket, RevDelegate);
                    StartCoroutine(NetworkRev(ServerCommon.PacketType.TransFormRuneRequestParameter));
                });
            }

            SlotRune.parent.gameObject.SetActive(true);
            SlotRune.name = SelectRune[ idx ].MANIDX.ToString();
            SlotRune.GetComponent<IconManage>().SetRuneIconInfo(SelectRune[ idx ]);
            EventDelegate.Set(SlotRune.GetComponent<UIEventTrigger>().onClick, () => SelectRemoveIcon(rune, idx));
        }
        else if (_uiController.RuneChangeState == UIState.RuneOptionChange)
        {
            // Option change: every shown option starts checked, and the list of option manidx
            // values and the check count are rebuilt from scratch for this rune.
            RuneOptChangeManIdxList.Clear();
            RuneChangeCheckNum = 0;

            this.transform.FindChild("Panel/OptionChange/info").gameObject.SetActive(true);
            this.transform.FindChild("Panel/OptionChange/info_none").gameObject.SetActive(false);

            SlotRune = this.transform.FindChild("Panel/OptionChange/info/Icon").GetChild(0);
            SlotRune.name = SelectRune[ idx ].MANIDX.ToString();
            SlotRune.GetComponent<IconManage>().SetRuneIconInfo(SelectRune[ idx ]);
            EventDelegate.Set(SlotRune.GetComponent<UIEventTrigger>().onClick, () => SelectRemoveIcon(rune, idx));

            // The displayed name comes from the rune's appear info.
            RuneTable.AppearInfo runeinfo = TableManagerCS.instance.RuneTable.FindAppearInfo(SelectRune[ idx ]);
            this.transform.FindChild("Panel/OptionChange/info/name").GetComponent<UILabel>().text = runeinfo.name;

            RuneOptionDesc option3 = rune.optionList.Find(row => row.optgroupno == 3);
            int lockIDX = 0;

            if (null != option3) { lockIDX = option3.optidx; }
        
            RuneOptionDesc defaultOpt = rune.optionList.Find(row => row.optgroupno == 1);
            RuneTable.OptionRules baseOpt = TableManagerCS.instance.RuneTable.FindOptRules(defaultOpt.optidx);

            UILabel DefaultOptLable1 = this.transform.FindChild("Panel/OptionChange/info/defaultOpt1").GetComponent<UILabel>();
            UILabel DefaultOptLable2 = this.transform.FindChild("Panel/OptionChange/info/defaultOpt2").GetComponent<UILabel>();
            UILabel OnlyOptLable1 = this.transform.FindChild("Panel/OptionChange/info/onlyOpt1").GetComponent<UILabel>();
            UILabel OnlyOptLable2 = this.transform.FindChild("Panel/OptionChange/info/onlyOpt2").GetComponent<UILabel>();
            UILabel OnlyOptLable3 = this.transform.FindChild("Panel/OptionChange/info/onlyOpt3").GetComponent<UILabel>();
            UILabel OnlyOptLable4 = this.transform.FindChild("Panel/OptionChange/info/onlyOpt4").GetComponent<UILabel>();

            // Every checkbox is shown, renamed and unchecked before the rows fill; boxes whose row
            // stays empty are hidden after the loop.
            for(int i = 0; i < RuneOptChangeCheckBoxList.Count; i++)
            {
                RuneOptChangeCheckBoxList [i].gameObject.SetActive(true);
                RuneOptChangeCheckBoxList [i].gameObject.name = "CheckBoxBtn";
                RuneOptChangeCheckBoxList [i].transform.FindChild("Sprite").gameObject.SetActive(false);
            }

            DefaultOptLable1.text = string.Empty;
            DefaultOptLable2.text = string.Empty;
            OnlyOptLable1.text = string.Empty;
            OnlyOptLable2.text = string.Empty;
            OnlyOptLable3.text = string.Empty;
            OnlyOptLable4.text = string.Empty;

            // checkBoxIdx advances once for each option of groups 1 to 3, so for a list holding
            // only those groups it equals the optionList index i. Each used checkbox is renamed to
            // that index, and SelectRuneChangeOptionCheckBox parses the name back to find the
            // option's manidx. Group 1 options advance the index but get no row.
            int checkBoxIdx = 0;
            for (int i = 0; i < rune.optionList.Count; i++)
            {
                RuneTable.OptionRules opt = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[i].optidx);
                
                int optgroupno = rune.optionList[ i ].optgroupno;
        
                // explains splits on ■ into two parts: part 0 is the option text, and part 1 is a
                // format string that receives optv1.
                string[] optExplain = opt.explains.ToString().Split(new char[]{'■'});
                string realValue = string.Empty;
                int realValueInt = 0;
                if (rune.optionList[i] != null)
                {
                    realValue = string.Format(optExplain[ 1 ], rune.optionList[ i ].optv1);
                    realValueInt = rune.optionList[ i ].optv1;
                }

                if (optgroupno == 1)
                {
                    checkBoxIdx++;
                }
                else if (optgroupno == 2)
                {
                    // Group 2 fills up to two default rows; a third group 2 option would overwrite
                    // the second row.
                    if (string.IsNullOrEmpty(DefaultOptLable1.text))
                    {
                        DefaultOptLable1.text = optExplain[ 0 ] + " " + realValue;
                        DefaultOptLable1.transform.GetChild(0).gameObject.name = checkBoxIdx.ToString();
                        DefaultOptLable1.transform.GetChild(0).FindChild("Sprite").gameObject.SetActive(true);
                        DefaultOptLable1.transform.GetChild(0).FindChild("Lock").gameObject.SetActive(false);
                        // The manidx is read from SelectRune[0]; in option change idx is always 0,
                        // so this is the same rune.
                        Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[checkBoxIdx].manidx);
                        RuneOptChangeManIdxList.Add(tempManIdx);
                        // Green marks a checked option; SelectRuneChangeOptionCheckBox turns the
                        // row gray on uncheck.
                        DefaultOptLable1.GetComponent<UILabel>().color = DefineClass.getColor(91, 193, 54, 255);
                        checkBoxIdx++;
                        RuneChangeCheckNum++;
                    }
                    else
                    {
                        DefaultOptLable2.text = optExplain[ 0 ] + " " + realValue;
                        DefaultOptLable2.transform.GetChild(0).gameObject.name = checkBoxIdx.ToString();
                        DefaultOptLable2.transform.GetChild(0).FindChild("Sprite").gameObject.SetActive(true);
                        DefaultOptLable2.transform.GetChild(0).FindChild("Lock").gameObject.SetActive(false);
                        Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[checkBoxIdx].manidx);
                        RuneOptChangeManIdxList.Add(tempManIdx);
                        DefaultOptLable2.GetComponent<UILabel>().color = DefineClass.getColor(91, 193, 54, 255);
                        checkBoxIdx++;
                        RuneChangeCheckNum++;
                    }
                }
                else if (optgroupno == 3)
                {
                    // Group 3 fills up to four rows in order; further group 3 options overwrite
                    // the fourth row.
                    if (string.IsNullOrEmpty(OnlyOptLable1.text))
                    {
                        OnlyOptLable1.text = optExplain[ 0 ] + " " + realValue;
                        OnlyOptLable1.transform.GetChild(0).gameObject.name = checkBoxIdx.ToString();
                        OnlyOptLable1.transform.GetChild(0).FindChild("Sprite").gameObject.SetActive(true);
                        OnlyOptLable1.transform.GetChild(0).FindChild("Lock").gameObject.SetActive(false);
                        Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[checkBoxIdx].manidx);
                        RuneOptChangeManIdxList.Add(tempManIdx);
                        OnlyOptLable1.GetComponent<UILabel>().color = DefineClass.getColor(91, 193, 54, 255);
                        checkBoxIdx++;
                        RuneChangeCheckNum++;
                    }
                    else if (string.IsNullOrEmpty(OnlyOptLable2.text))
                    {
                        OnlyOptLable2.text = optExplain[ 0 ] + " " + realValue;
                        OnlyOptLable2.transform.GetChild(0).gameObject.name = checkBoxIdx.ToString();
                        OnlyOptLable2.transform.GetChild(0).FindChild("Sprite").gameObject.SetActive(true);
                        OnlyOptLable2.transform.GetChild(0).FindChild("Lock").gameObject.SetActive(false);
                        Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[checkBoxIdx].manidx);
                        RuneOptChangeManIdxList.Add(tempManIdx);
                        OnlyOptLable2.GetComponent<UILabel>().color = DefineClass.getColor(91, 193, 54, 255);
                        checkBoxIdx++;
                        RuneChangeCheckNum++;
                    }
                    else if (string.IsNullOrEmpty(OnlyOptLable3.text))
                    {
                        OnlyOptLable3.text = optExplain[ 0 ] + " " + realValue;
                        OnlyOptLable3.transform.GetChild(0).gameObject.name = checkBoxIdx.ToString();
                        OnlyOptLable3.transform.GetChild(0).FindChild("Sprite").gameObject.SetActive(true);
                        OnlyOptLable3.transform.GetChild(0).FindChild("Lock").gameObject.SetActive(false);
                        Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[checkBoxIdx].manidx);
                        RuneOptChangeManIdxList.Add(tempManIdx);
                        OnlyOptLable3.GetComponent<UILabel>().color = DefineClass.getColor(91, 193, 54, 255);
                        checkBoxIdx++;
                        RuneChangeCheckNum++;
                    }
                    else
                    {
                        OnlyOptLable4.text = optExplain[ 0 ] + " " + realValue;
                        OnlyOptLable4.transform.GetChild(0).gameObject.name = checkBoxIdx.ToString();
                        OnlyOptLable4.transform.GetChild(0).FindChild("Sprite").gameObject.SetActive(true);
                        OnlyOptLable4.transform.GetChild(0).FindChild("Lock").gameObject.SetActive(false);
                        Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[checkBoxIdx].manidx);
                        RuneOptChangeManIdxList.Add(tempManIdx);
                        OnlyOptLable4.GetComponent<UILabel>().color = DefineClass.getColor(91, 193, 54, 255);
                        checkBoxIdx++;
                        RuneChangeCheckNum++;
                    }
                }
            }
            
            // Rows left empty hide their checkbox so they cannot be toggled.
            if(DefaultOptLable1.text == string.Empty) { DefaultOptLable1.transform.GetChild(0).gameObject.SetActive(false); }
            if(DefaultOptLable2.text == string.Empty) { DefaultOptLable2.transform.GetChild(0).gameObject.SetActive(false); }
            if(OnlyOptLable1.text == string.Empty) { OnlyOptLable1.transform.GetChild(0).gameObject.SetActive(false); }
            if(OnlyOptLable2.text == string.Empty) { OnlyOptLable2.transform.GetChild(0).gameObject.SetActive(false); }
            if(OnlyOptLable3.text == string.Empty) { OnlyOptLable3.transform.GetChild(0).gameObject.SetActive(false); }
            if(OnlyOptLable4.text == string.Empty) { OnlyOptLable4.transform.GetChild(0).gameObject.SetActive(false); }
            
            // Prices the option change for the count of checked options just built.
            HowMuchIsRune();
        }
        else if (_uiController.RuneChangeState == UIState.RuneUpgrade)
        {
            // Slot 0 is the main rune; its runeidx is compared directly with the max rune grade.
            if (idx == 0)
            {
                if (GameConstraints.MaxRuneGrade <= SelectRune[ idx ].primeInfo.runeidx)
                {
                    string explain = SSLocalization.Format("heroEquip", 171);

					PopupManager.instance.MakeBasicOKPopup( explain );

                    SelectRune[ idx ] = null;
                    return;
                }
            }
            else
            {
                if (rune.primeInfo.tlock.Equals(1))
                {
                    SelectRune[ idx ] = null;
                    PopupManager.instance.MakeBasicOKPopup(SSLocalization.Format("Hero_Equip", 106));
                    return;
                }

                // 100 % 승급을 달성한 강화 Rune 은 재료로 등록하지 못합니다.
                if (RuneUpgradeFinalSucessPercent >= 100)
                {
                    // The stored percent comes from the previous CalcUpdateRune, so the material
                    // that crosses 100 is still accepted: at 95 a 25 percent material is added,
                    // and the next one is refused with no popup.
                    SelectRune[ idx ] = null;
                    return;
                }
            
                // Materials must share the main rune's category; with no main rune this check is
                // skipped.
                if (SelectRune[ 0 ] != null && SelectRune[ idx ].primeInfo.category != SelectRune[ 0 ].primeInfo.category)
                {
                    string explain = SSLocalization.Format("heroEquip", 173);

                    PopupManager.instance.MakeBasicOKPopup(explain);
                    SelectRune[ idx ] = null;
                    return;
                }
            }

            SlotRune = this.transform.FindChild("Panel/Upgrade/Slots/" + (idx + 1)).GetChild(0);
            
            if (idx != 0)
            {
                // Material slots get their scale and rotation reset before reuse; slot 0 is left
                // as is.
                SlotRune.transform.parent.localScale = Vector3.one;
                SlotRune.transform.parent.localRotation = Quaternion.identity;
            }

            // CalcUpdateRune runs before the slot icon is shown and may resort the grid around the
            // main rune.
            CalcUpdateRune();

            SlotRune.parent.gameObject.SetActive(true);
            SlotRune.name = SelectRune[ idx ].MANIDX.ToString();
            SlotRune.GetComponent<IconManage>().SetRuneIconInfo(SelectRune[ idx ]);
            EventDelegate.Set(SlotRune.GetComponent<UIEventTrigger>().onClick, () => SelectRemoveIcon(rune, idx));
        }

        // Reached only when the rune was accepted.
        RefreshDailyActiveLimitCount();
    }

    /// <summary>
    /// Refreshes only the current mode's limit label, and only for change and option change; other
    /// states leave the labels untouched. When the manager has no limit entry, the label is hidden.
    /// </summary>
    void RefreshDailyActiveLimitCount()
    {
        switch (_uiController.RuneChangeState)
        {
            case UIState.RuneChange:
                UILabel changeLimitCount = this.transform.FindChild("Panel/Change/limit").GetComponent<UILabel>();

                if (changeLimitCount != null)
                {
                    ProtocolDailyActiveLimitContext limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.TransFormRuneRequestParameter);

                    if (limit != null)
                    {
                        changeLimitCount.gameObject.SetActive(true);
                        changeLimitCount.text = SSLocalization.Format("mainlobby", 654, limit.cur, limit.max);
                    }
                    else
                    {
                        changeLimitCount.gameObject.SetActive(false);
                    }
                }
                break;

            case UIState.RuneOptionChange:
                UILabel optionChangeLimitCount = this.transform.FindChild("Panel/OptionChange/limit").GetComponent<UILabel>();

                if (optionChangeLimitCount != null)
                {
                    ProtocolDailyActiveLimitContext limit = ManagerCS.instance.GetActiveLimitInfo(PacketType.Rune_ChangeOptionRequestParameter);

                    if (limit != null)
                    {
                        optionChangeLimitCount.gameObject.SetActive(true);
                        optionChangeLimitCount.text = SSLocalization.Format("mainlobby", 654, limit.cur, limit.max);
                    }
                    else
                    {
                        optionChangeLimitCount.gameObject.SetActive(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Checkbox click handler for option change. The clicked button's name is the optionList index
    /// set by SetRuneSlot. Unchecking removes that option's manidx, grays the row, shows the lock
    /// and reprices. Checking adds the manidx back, colors the row green, hides the lock and
    /// reprices.
    /// </summary>
    public void SelectRuneChangeOptionCheckBox()
    {
        if(SelectRune[0] == null)
            return;
        
        //체크 일때
        if(UIButton.current.transform.FindChild("Sprite").gameObject.activeSelf == true)
        {
            // The click is ignored while the list holds one entry or none, so the last checked
            // option stays checked.
            if(RuneOptChangeManIdxList.Count <= 1)
                return;
            
            // Parses the button name set by SetRuneSlot back into the optionList index of the main
            // rune.
            Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[int.Parse(UIButton.current.name)].manidx);
            for(int i = 0 ; i < RuneOptChangeManIdxList.Count ; i ++)
            {
                if(RuneOptChangeManIdxList[i].value == tempManIdx.value)
                {
                    RuneOptChangeManIdxList.Remove(RuneOptChangeManIdxList[i]);
                }
            }

            UIButton.current.transform.parent.GetComponent<UILabel>().color = DefineClass.getColor(180, 180, 180, 255);
            UIButton.current.transform.FindChild("Sprite").gameObject.SetActive(false);
            // The count drives HowMuchIsRune's row lookup, so it must change before the reprice.
            RuneChangeCheckNum --;
            HowMuchIsRune();
            UIButton.current.transform.FindChild("Lock").gameObject.SetActive(true);
        }
        //체크 아닐때
        else
        {
            Numeric64 tempManIdx = new Numeric64(SelectRune[0].optionList[int.Parse(UIButton.current.name)].manidx);
            RuneOptChangeManIdxList.Add(tempManIdx);
            UIButton.current.transform.parent.GetComponent<UILabel>().color = DefineClass.getColor(91, 193, 54, 255);
            UIButton.current.transform.FindChild("Sprite").gameObject.SetActive(true);
            RuneChangeCheckNum ++;
            HowMuchIsRune();
            UIButton.current.transform.FindChild("Lock").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the option change price. The grade comes from the main rune's basic info, and the cost
    /// table row whose rune_grade equals that grade and whose change_cnt equals the check count
    /// supplies the amount and the currency icon. Example: grade 3 with two checked options uses
    /// the row with rune_grade 3 and change_cnt 2. If several rows match the last one wins; if none
    /// matches, the price shown is the discounted 0 and the icon keeps its previous sprite.
    /// </summary>
    public void HowMuchIsRune()
    {
        if(SelectRune[0] == null)
            return;

        int runeGrade = TableManagerCS.instance.RuneTable.FindBasicInfo(SelectRune[0].primeInfo.runeidx).runeGrade;

        List<RuneChangeOptionTable.Cost> tmpCost = TableManagerCS.instance.RuneChangeOptionCostTable.cost;
        
        int price = 0;
        
        for(int i = 0 ; i < tmpCost.Count ; i ++)
        {
            if(runeGrade == tmpCost[i].rune_grade && RuneChangeCheckNum == tmpCost[i].change_cnt)
            {
                price = tmpCost[i].v1;
                this.transform.FindChild("Panel/OptionChange/Button/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)tmpCost[i].rewardtype);
                this.transform.FindChild("Panel/OptionChange/Button/Sprite").GetComponent<UISprite>().MakePixelPerfect();
            }
        }
        
        int finalPrice = ManagerCS.instance.GetDiscountPrice(price);
        // [b] is NGUI bold markup in front of the amount and the localized suffix.
        this.transform.FindChild("Panel/OptionChange/Button/Label").GetComponent<UILabel>().text = string.Format("[b]{0} {1}", finalPrice, SSLocalization.Get("heroEquip", 147));
    }

    /// <summary>
    /// Entry point for grid clicks and preselection. A rune already in a slot is toggled out.
    /// Otherwise fusion and upgrade take the first empty slot, while change and option change
    /// always use slot 0, replacing its rune. A full upgrade selection is ignored silently, and a
    /// full fusion selection shows a popup. After SetRuneSlot, every filled slot's icon gets its
    /// Select mark.
    /// </summary>
    void SelectAddIcon(RuneArticle rune)
    {
        for (int i = 0; i < SelectRune.Count; i++)
        {
            // A null rune matches the first empty slot, so SelectAddIcon(null) clears that slot
            // through SelectRemoveIcon; InitUI reaches this when nothing is preselected.
            if (SelectRune[ i ] == rune)
            {
                SelectRemoveIcon(rune, i);
                return;
            }
        }

        int idx = -1;
        if ( _uiController.RuneChangeState == UIState.RuneFusion || _uiController.RuneChangeState == UIState.RuneUpgrade )
        {
            for (int i = 0; i < SelectRune.Count; i++ )
            {
                if (SelectRune[ i ] == null)
                {
                    if( i == 0 )    // 첫번째 main 로어때문에 sort 를 다르게 써야함 이거 원래 소팅인데 ㅎ;
                    {
                        // bMainRuneSort records whether this pick fills the main slot, and
                        // MainRuneChangeSort acts only while it is true.
                        bMainRuneSort = true;
                    }
                    else
                    {
                        bMainRuneSort = false;
                    }
                    
                    idx = i;
                    break;
                }
            }
        }
        else if (_uiController.RuneChangeState == UIState.RuneChange)
        {
            idx = 0;
        }
        else if (_uiController.RuneChangeState == UIState.RuneOptionChange)
        {
            idx = 0;
        }
        
        // Upgrade returns silently when no slot is free; for change and option change idx is never
        // -1.
        if (_uiController.RuneChangeState == UIState.RuneUpgrade)
        {
            if (idx == -1)
            {
                return;
            }
        }
        else if (idx == -1)
        { // 빈 공간 배열 값이 없음
            // Only fusion can reach this popup, when all four slots are full.
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroEquip", 75), null);
            return;
        }

        Transform Grid = this.transform.FindChild("Panel/RuneList/Grid");
        // In change and option change, the replaced rune's Select mark is turned off here, since
        // SetRuneSlot overwrites slot 0 without doing so.
        if (SelectRune[ idx ] != null)
        {
            Grid.FindChild(SelectRune[ idx ].MANIDX.ToString() + "/back/Select").gameObject.SetActive(false);
        }

        // SetRuneSlot may reject the rune and leave the slot null; the loop below marks only the
        // slots still filled.
        SetRuneSlot(rune, idx);

        for (int i = 0; i < SelectRune.Count; i++)
        {
            if (SelectRune[ i ] != null)
            {
                Grid.FindChild(SelectRune[ i ].MANIDX.ToString() + "/back/Select").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Empties slot idx, turns off its Select mark and resets the mode's panel. Fusion hides the
    /// slot and recomputes. Change clears the price, the handlers and the target category. Option
    /// change swaps to the empty info view with a price of 0. In upgrade, removing the main rune
    /// with bResult false also empties every material slot; with bResult true, used by NetworkRev,
    /// only slot idx is emptied. Upgrade then recomputes through CalcUpdateRune.
    /// </summary>
    void SelectRemoveIcon(RuneArticle rune, int idx, bool bResult = false)
    {
        Transform Grid = this.transform.FindChild("Panel/RuneList/Grid");
        if (SelectRune[ idx ] != null)
        {
            Grid.FindChild(SelectRune[ idx ].MANIDX.ToString() + "/back/Select").gameObject.SetActive(false);
        }

        SelectRune[ idx ] = null;

        if (_uiController.RuneChangeState == UIState.RuneFusion)
        {
            this.transform.FindChild("Panel/Fusion/Slots/" + (idx + 1)).gameObject.SetActive(false);
            CalcFusionRune();
        }
        else if (_uiController.RuneChangeState == UIState.RuneChange)
        {
            UIButton Active = this.transform.FindChild("Panel/Change/Button").GetComponent<UIButton>();

            Active.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 59, 0);
            // Handlers are cleared, so the change button does nothing until a rune is selected
            // again.
            Active.onClick.Clear();

            this.transform.FindChild("Panel/Change/Slots/slot").gameObject.SetActive(false);
            // Resetting to NONE shows all category buttons as off.
            setTransformRuneCategoryState( RuneCategory.NONE );
        }
        else if (_uiController.RuneChangeState == UIState.RuneOptionChange)
        {
            this.transform.FindChild("Panel/OptionChange/info").gameObject.SetActive(false);
            this.transform.FindChild("Panel/OptionChange/info_none").gameObject.SetActive(true);

            this.transform.FindChild("Panel/OptionChange/Button/Label").GetComponent<UILabel>().text = string.Format("[b]{0} {1}", 0, SSLocalization.Get("heroEquip", 147));
        }
        else if (_uiController.RuneChangeState == UIState.RuneUpgrade)
        {
            if (!bResult)
            {
                if (idx == 0)
                {
                    // Slot 0 is already null by this point, so this loop empties only the
                    // materials and hides their slots.
                    for (int i = 0; i < SelectRune.Count; i++)
                    {
                        if ( SelectRune[ i ] != null )
                        {
                            Grid.FindChild(SelectRune[ i ].MANIDX.ToString() + "/back/Select").gameObject.SetActive(false);
                            this.transform.FindChild("Panel/Upgrade/Slots/" + (i + 1)).gameObject.SetActive(false);
                            SelectRune[ i ] = null;
                        }
                    }
                }
                else
                {
                    this.transform.FindChild("Panel/Upgrade/Slots/" + (idx + 1)).gameObject.SetActive(false);
                }
            }
            else
            {
                this.transform.FindChild("Panel/Upgrade/Slots/" + (idx + 1)).gameObject.SetActive(false);
            }

            CalcUpdateRune();
        }
    }

    /// <summary>
    /// Asks for confirmation, then sends an unequip request with the rune's equip slot manidx.
    /// Unlike the other requests it does not open the blocker; NetworkRev applies the reply.
    /// </summary>
    void SelectEquipedIcon(RuneArticle rune)
    {

        PopupManager.instance.MakePopup (PopupType.OKCLR, SSLocalization.Format("heroEquip", 64), () =>
                                         {	
            gPacket.Clear();
            gPacket.Add(rune.primeInfo.equip_runeslot_manidx);
            
            NetworkCS.instance.Connect(PacketType.UnEquipRuneRequestParameter, gPacket, RevDelegate);
            StartCoroutine(NetworkRev(PacketType.UnEquipRuneRequestParameter));
        }
        );
    }

    /// <summary>
    /// Restarts every tween under the help overlay, including those on inactive children, sets the
    /// fusion help text key and shows the overlay. SelectRuneUpgradeHelp differs only in its key,
    /// and CloseRuneFusionHelp hides the overlay for both.
    /// </summary>
    public void SelectRuneFusionHelp()
    {
        UITweener[] mTweens = HelpPopup.transform.GetComponentsInChildren<UITweener>(true);

        for (int i = 0; i < mTweens.Length; i++)
        {
            mTweens[ i ].ResetToBeginning();
            mTweens[ i ].PlayForward();
        }

        // The localize component is disabled while its file and key change, then enabled again, as
        // in the result popup title.
        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().enabled = false;
        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().LocalFileName = "heroEquip";
        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().key = "120";
        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().enabled = true;

        HelpPopup.SetActive(true);
    }

    public void SelectRuneUpgradeHelp()
    {
        UITweener[] mTweens = HelpPopup.transform.GetComponentsInChildren<UITweener>(true);

        for (int i = 0; i < mTweens.Length; i++)
        {
            mTweens[ i ].ResetToBeginning();
            mTweens[ i ].PlayForward();
        }

        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().enabled = false;
        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().LocalFileName = "heroEquip";
        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().key = "172";
        HelpPopup.transform.FindChild("CB/Sprite/Label").GetComponent<SSLocalize>().enabled = true;

        HelpPopup.SetActive(true);
    }

    public void CloseRuneFusionHelp()
    {
        HelpPopup.SetActive(false);
    }

    /// <summary>
    /// Network callback for fusion, change, upgrade and unequip. It only stores the reply text,
    /// which NetworkRev picks up on a later frame.
    /// </summary>
    void RevDelegate(ref string param)
    {
        gRevParam = param;
    }

    /// <summary>
    /// Coroutine started right after each Connect that uses RevDelegate. It yields one frame at a
    /// time until gRevParam is set. When CheckNetworkError returns true, it parses the reply for
    /// pType and applies it; otherwise it only closes the popups. The result effects wait inside
    /// this coroutine, so the reply text stays set until they finish.
    /// </summary>
    IEnumerator NetworkRev(PacketType pType)
    {
        // The do/while yields at least one frame even if a reply is already stored.
        do
        {
            yield return null;
        }
        while (gRevParam == null);

		if (NetworkCS.CheckNetworkError())
        {
            switch (pType)
            {
                case PacketType.UnEquipRuneRequestParameter:
                    // Unequip reply: clears the hero's rune slot when the hero is in the
                    // controller's list, then zeroes the rune's equip slot so later clicks select
                    // it, hides its ribbon and resorts.
                    UnEquipRuneResultParameter RuneUnEquipDesc = JsonConvert.DeserializeObject<UnEquipRuneResultParameter>(gRevParam);
                    RuneArticle rune = Runes.Find(row => row.MANIDX == RuneUnEquipDesc.unequip_runemanidx);

                    HeroCompanion unequiphero = _uiController.GetHeroList.heroes.Find (row => row.manidx == RuneUnEquipDesc.heromanidx);
                    
                    if(null != unequiphero)
                    {
                        // The hero's slot is found by the slot manidx from the reply; its equipped
                        // rune and category are reset to 0.
                        RuneSlotDesc unequipRuneslot= unequiphero.runeslots.Find(row => row.manidx == RuneUnEquipDesc.unequip_slotmanidx);
                        unequipRuneslot.equip_rune_manidx = 0;
                        unequipRuneslot.category = 0;
                    }
                    // The rune must be present in Runes; its equip slot is zeroed even when the
                    // hero is not found.
                    rune.primeInfo.equip_runeslot_manidx = 0;
                    Transform Grid = this.transform.FindChild("Panel/RuneList/Grid");
                    Grid.FindChild(rune.MANIDX.ToString() + "/back/equip_ribon").gameObject.SetActive(false);

                    SelectClosePopup();

                    // Upgrade mode keeps the main-rune order; the other modes use the default
                    // order.
                    if (_uiController.RuneChangeState == UIState.RuneUpgrade)
                    {
                        MainRuneChangeSort();
                    }
                    else
                    {
                        SortRunes();
                    }
                    break;
                case PacketType.TransFormRuneRequestParameter:
                    TransFormRuneResultParameter reChangeRune = JsonConvert.DeserializeObject<TransFormRuneResultParameter>(gRevParam);

                    // The limit is updated from the reply before the discount check, so the
                    // counter changes even when that check fails.
                    ManagerCS.instance.UpdateActiveLimitInfo(PacketType.TransFormRuneRequestParameter, reChangeRune.limit);
                    RefreshDailyActiveLimitCount();

                    // When IsDiscountEventSync returns false, the reply is not applied and only
                    // the popups close.
                    if (ManagerCS.instance.IsDiscountEventSync (DiscountCategory.EQUIP, PacketType.TransFormRuneRequestParameter, reChangeRune.bSync, reChangeRune.dfInfo))
                    {
                        // The rune to replace is whatever sits in slot 0 when the reply arrives.
                        RuneArticle RemoveRune = SelectRune[0];

                        if (true == bSkip)
                        {
                            // skip
                        }
                        else
                        {
                            // Plays the change button tween and effect for 2.5 seconds, then
                            // rewinds the tween targets for the next use.
                            UIPlayTween Tween			= this.transform.FindChild("Panel/Change/Button").GetComponent<UIPlayTween>();
                            Tween.Play(true);
                            this.transform.FindChild("effcam/e_change_active").gameObject.SetActive(true);
                            yield return new WaitForSeconds(2.5f);
                            this.transform.FindChild("effcam/e_change_active").gameObject.SetActive(false);
                            UITweener[] mTweens = Tween.tweenTarget.GetComponentsInChildren<UITweener>();
                            for (int i = 0; i < mTweens.Length; i++)
                            {
                                mTweens[ i ].ResetToBeginning();
                            }
                        }

                        // Kept aside because SelectRemoveIcon in change mode resets the category
                        // to NONE.
                        RuneCategory _curTransformRuneCategory = _TransformRuneCategory;

                        SelectRemoveIcon(RemoveRune, 0);
                        DestoryRune(RemoveRune);
                        
                        // Adds the transformed rune's icon; SortRunes then orders the grid by
                        // Runes.
                        AddRune(reChangeRune.transRune); // Ani
                        SortRunes();
                        
                        SelectClosePopup();

                        // change 는 바뀐 결과의 새로운 카테고리를 설정하는 게 아니라 결과창 다음에 사용하기 편한 재료 카테고리 유지
                        // 결과 팝업 때문에 픽스해줍니다
                        setTransformRuneCategoryState( _curTransformRuneCategory );

                        // isTransform true shows the re-change button for another transform of the
                        // new rune.
                        OpenRunePopup(reChangeRune.transRune, true);

                        // The guide quest update runs only after a reply that passed the discount
                        // check.
                        ManagerCS.instance.RenewalGuideQuestUpdate();
                    }
                    else
                    {
                        SelectClosePopup();
                    }

                    break;
                case PacketType.ComposeRuneRequestParameter:
                    ComposeRuneResultParameter fusionRune = JsonConvert.DeserializeObject<ComposeRuneResultParameter>(gRevParam);

                    if (ManagerCS.instance.IsDiscountEventSync (DiscountCategory.EQUIP, PacketType.ComposeRuneRequestParameter, fusionRune.bSync, fusionRune.dfInfo))
                    {
                        // Fusion reply: after the 2.5 second effect, every filled slot is emptied
                        // and its rune destroyed. The result rune is added and the grid resorted,
                        // the result popup opens without re-change, and the KeepGrade toggle is
                        // reset to false.
                        UIPlayTween Tween			= this.transform.FindChild("Panel/Fusion/Button").GetComponent<UIPlayTween>();
                        Tween.Play(true);
                        this.transform.FindChild("effcam/e_fusion_active").gameObject.SetActive(true);
                        yield return new WaitForSeconds(2.5f);
                        this.transform.FindChild("effcam/e_fusion_active").gameObject.SetActive(false);
                        UITweener[] mTweens = Tween.tweenTarget.GetComponentsInChildren<UITweener>();
                        for (int i = 0; i < mTweens.Length; i++)
                        {
                            mTweens[ i ].ResetToBeginning();
                        }

                        // SelectRemoveIcon in fusion mode recomputes the preview on each removal;
                        // after the last one the panel shows the empty state.
                        for (int i = 0; i < SelectRune.Count; i++)
                        {
                            if (SelectRune[ i ] != null)
                            {
                                RuneArticle RemoveRune = SelectRune[ i ];

                                SelectRemoveIcon(RemoveRune, i);
                                DestoryRune(RemoveRune);
                            }
                        }

                        AddRune(fusionRune.donerune); // Ani

                        SortRunes();

                        SelectClosePopup();

                        OpenRunePopup(fusionRune.donerune, false);

                        this.transform.FindChild("Panel/Fusion/KeepGrade").GetComponent<UIToggle>().value = false;
                            
                        ManagerCS.instance.RenewalGuideQuestUpdate();
                    }
                    else
                    {
                        SelectClosePopup();
                    }

                    break;
                case PacketType.RuneEvolution_RequestParameter:
                    RuneEvolution_ResultParameter runeUpgrade = JsonConvert.DeserializeObject<RuneEvolution_ResultParameter>(gRevParam);

                    // The upgrade limit is updated before the discount check, as in the change
                    // reply.
                    ManagerCS.instance.UpdateActiveLimitInfo(PacketType.RuneEvolution_RequestParameter, runeUpgrade.limit);

                    if (ManagerCS.instance.IsDiscountEventSync (DiscountCategory.EQUIP, PacketType.RuneEvolution_RequestParameter, runeUpgrade.bSync, runeUpgrade.dfInfo))
                    {
                        // Both outcomes play the same material effect. Success then replaces all
                        // slots with the new rune; failure removes only the materials and keeps
                        // the main rune.
                        if (runeUpgrade.bSuccess)
                        {
                            Transform Slots = this.transform.FindChild("Panel/Upgrade/Slots");
                            
                            // Material slot i (1 to 4) maps to effect child i - 1 and to the slot
                            // object named i + 1. Example: materials in slots 1 and 3 give
                            // selectRuneIdx [0, 2], animating effect children 0 and 2 and slots
                            // named 2 and 4.
                            List<int> selectRuneIdx = new List<int>();
                            
                            for (int i = 1; i < SelectRune.Count; i++)
                            {
                                if (SelectRune[ i ] != null)
                                {
                                    selectRuneIdx.Add(i - 1);
                                }
                            }
                            
                            Transform tweenRootTrans = this.transform.FindChild("effcam2/e_upgrade_active").transform;
                            
                            for (int j = 0; j < selectRuneIdx.Count; j++ )
                            {
                                // The card clip plays inside the per-child loop, so a node without
                                // children plays no card animation. Each child with a
                                // TweenPosition or TweenTransform is rewound, enabled and shown.
                                for (int i = 0; i < tweenRootTrans.GetChild(selectRuneIdx[ j ]).childCount; i++)
                                {
                                    tweenRootTrans.GetChild(selectRuneIdx[ j ]).gameObject.SetActive(true);

                                    Slots.FindChild((selectRuneIdx[ j ] + 2).ToString()).gameObject.GetComponent<Animation>().Play("card");
                                    if (tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenPosition>() != null)
                                    {
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenPosition>().ResetToBeginning();
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenPosition>().enabled = true;
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).gameObject.SetActive(true);
                                    }
                                    if (tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenTransform>() != null)
                                    {
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenTransform>().ResetToBeginning();
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenTransform>().enabled = true;
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).gameObject.SetActive(true);
                                    }
                                }

                                // Staggers materials by 0.34 seconds and then waits one more
                                // second before applying the result; three materials take about
                                // 2.02 seconds.
                                yield return new WaitForSeconds(0.34f);
                            }

                            yield return new WaitForSeconds(1.0f);

                            // Success resets the carried-over bonus for the old main runeidx to 0
                            // in the lobby pointlist.
                            List<RuneEvolutionAssistantPointDesc> RuneBonusPercent = _uiController.GetEnterLobby.pointlist;
                            for (int i = 0; i < RuneBonusPercent.Count; i++)
                            {
                                if (SelectRune[ 0 ].primeInfo.runeidx == RuneBonusPercent[ i ].runeidx)
                                {
                                    RuneBonusPercent[ i ].accPoint = 0;
                                }
                            }

                            for (int i = 0; i < SelectRune.Count; i++)
                            {
                                if (SelectRune[ i ] != null)
                                {
                                    RuneArticle RemoveRune = SelectRune[ i ];

                                    // bResult true empties each slot on its own instead of
                                    // triggering the main-rune cascade, so the loop can destroy
                                    // every consumed rune including the main one.
                                    SelectRemoveIcon(RemoveRune, i, true);
                                    DestoryRune(RemoveRune);
                                }
                            }
                        
                            AddRune(runeUpgrade.newRune);
                            // Orders the grid around the new rune's category.
                            RuneUpgradeSort(runeUpgrade.newRune);

                            SelectClosePopup();

                            OpenRuneUpgradePopup(runeUpgrade.newRune, runeUpgrade.bSuccess);
                        }
                        else
                        {
                            Transform Slots = this.transform.FindChild("Panel/Upgrade/Slots");
                            
                            List<int> selectRuneIdx = new List<int>();
                            
                            for (int i = 1; i < SelectRune.Count; i++)
                            {
                                if (SelectRune[ i ] != null)
                                {
                                    selectRuneIdx.Add(i - 1);
                                }
                            }
                            
                            Transform tweenRootTrans = this.transform.FindChild("effcam2/e_upgrade_active").transform;
                            
                            for (int j = 0; j < selectRuneIdx.Count; j++ )
                            {
                                for (int i = 0; i < tweenRootTrans.GetChild(selectRuneIdx[ j ]).childCount; i++)
                                {
                                    tweenRootTrans.GetChild(selectRuneIdx[ j ]).gameObject.SetActive(true);

                                    Slots.FindChild((selectRuneIdx[ j ] + 2).ToString()).gameObject.GetComponent<Animation>().Play("card");
                                    if (tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenPosition>() != null)
                                    {
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenPosition>().ResetToBeginning();
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenPosition>().enabled = true;
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).gameObject.SetActive(true);
                                    }
                                    if (tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenTransform>() != null)
                                    {
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenTransform>().ResetToBeginning();
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).GetComponent<TweenTransform>().enabled = true;
                                        tweenRootTrans.GetChild(selectRuneIdx[ j ]).GetChild(i).gameObject.SetActive(true);
                                    }
                                }

                                yield return new WaitForSeconds(0.34f);
                            }

                            yield return new WaitForSeconds(1.0f);

                            // Failure consumes only the materials in slots 1 to 4; the main rune
                            // stays in slot 0.
                            for (int i = 1; i < SelectRune.Count; i++)
                            {
                                if (SelectRune[ i ] != null)
                                {
                                    RuneArticle RemoveRune = SelectRune[ i ];

                                    SelectRemoveIcon(RemoveRune, i, true);
                                    DestoryRune(RemoveRune);
                                }
                            }

                            // Accrue percent sync
                            bool bRuneInfoExist = false;
                            // Stores the reply's accPercent as the new bonus for the main runeidx,
                            // adding an entry if none exists; CalcUpdateRune reads it back through
                            // pointlist.
                            List<RuneEvolutionAssistantPointDesc> RuneBonusPercent = _uiController.GetEnterLobby.pointlist;
                            for (int i = 0; i < RuneBonusPercent.Count; i++)
                            {
                                if (SelectRune[ 0 ].primeInfo.runeidx == RuneBonusPercent[ i ].runeidx)
                                {
                                    RuneBonusPercent[ i ].accPoint = runeUpgrade.accPercent;
                                    bRuneInfoExist = true;
                                }
                            }

                            if (!bRuneInfoExist)
                            {
                                RuneEvolutionAssistantPointDesc tempRuneData = new RuneEvolutionAssistantPointDesc();
                                tempRuneData.runeidx = SelectRune[ 0 ].primeInfo.runeidx;
                                tempRuneData.accPoint = runeUpgrade.accPercent;
                                _uiController.GetEnterLobby.pointlist.Add(tempRuneData);
                            }

                            // Forces the main-rune sort and a grid reposition even when the order
                            // is unchanged.
                            bMainRuneSort = true;
                            MainRuneChangeSort(true);

                            SelectClosePopup();

                            // Shows the main rune, still in slot 0; OpenRuneUpgradePopup then
                            // recalculates the panel with the new bonus.
                            OpenRuneUpgradePopup(SelectRune[0], runeUpgrade.bSuccess);
                        }
                        // Both outcomes refresh the guide quest once the discount check has
                        // passed.
                        ManagerCS.instance.RenewalGuideQuestUpdate();
                    }
                    else
                    {
                        SelectClosePopup();
                    }

                    break;
            }
        }
        else
        {
            SelectClosePopup();
        }

        // Cleared last, so the next NetworkRev waits for a fresh reply.
        gRevParam = null;
    }

    /// <summary>
    /// Passes the current main rune, or null when none is selected, to the popup manager's option
    /// help.
    /// </summary>
    public void OptionChangeHelpBtn()
    {
        PopupManager.instance.MakeRuneOptionChangeHelp(SelectRune[0]);
    }

    /// <summary>
    /// Sends the option change for the main rune when at least one option is checked. The balance
    /// check uses changeprice and changepricetype from the basic info row for the rune's grade,
    /// discounted, against the finance object's balances. The label comes from HowMuchIsRune's cost
    /// table instead. The reply goes to optionChangeDlg and is applied by Update through
    /// RuneOptionChangeReceive, not by NetworkRev.
    /// </summary>
    public void OptionChangeBtn()
    {
        if(SelectRune[0] == null)
            return;

        if(RuneChangeCheckNum == 0)
            return;

        // Looks the rune up again in the lobby list by MANIDX and uses that entry's runeidx for
        // the grade.
        RuneArticle FindRune = _uiController.GetEnterLobby.runes.Find(row => row.MANIDX == SelectRune [ 0 ].MANIDX);

        int grade = TableManagerCS.instance.RuneTable.FindBasicInfo(FindRune.primeInfo.runeidx).runeGrade;

        // Price and currency type come from the first basic info row with that grade.
        int price = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == grade).changeprice;

        int discountedPrice = ManagerCS.instance.GetDiscountPrice(price);

        RewardType type = TableManagerCS.instance.RuneTable.RuneBasicInfoList.Find(row => row.runeGrade == grade).changepricetype;
        
        // Other cost types skip the balance check and go straight to the request.
        switch (type)
        {
            case RewardType.Gems:
                if (_uiController._FinaceObject._Finance.cash < discountedPrice)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 112), _uiController._FinaceObject.GoStoreDia);
                    return;
                }
                break;

            case RewardType.Gold:
                if (_uiController._FinaceObject._Finance.gold < discountedPrice)
                {
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("battleReady", 113), _uiController._FinaceObject.GoStoreGold);
                    return;
                }
                break;
                
            case RewardType.Ruby:
                if (_uiController._FinaceObject._Finance.ruby < discountedPrice)
                {
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("battleReady", 114));
                    return;
                }
                break;
        }

        if(SelectRune[0] != null)
        {
            List<object> inObjs = new List<object>();
            inObjs.Add(SelectRune[0].MANIDX);
            // Payload: rune MANIDX, then the list of checked option manidx values, added as the
            // list object itself.
            inObjs.Add(RuneOptChangeManIdxList);

            OpenBlocker();

            // No NetworkRev is started here; the callback only parks the parsed reply for Update.
            NetworkCS.instance.Connect(PacketType.Rune_ChangeOptionRequestParameter, inObjs, optionChangeDlg);
        }
    }

    /// <summary>
    /// Reply callback for the normal option change: sets bSkip false so the effect plays, stores
    /// the parsed reply and raises the flag for RuneOptionChangeReceive.
    /// </summary>
    public void optionChangeDlg(ref string p)
    {
        bSkip = false;
        Rune_ChangeOptionResult = JsonConvert.DeserializeObject<Rune_ChangeOptionResultParameter>(p);
        bRune_ChangeOptionResult = true;
    }

    // tween skip call
    public void optionChangeDlg2(ref string p)
    {
        // Same as optionChangeDlg but sets bSkip, so the result popup opens without the effect.
        bSkip = true;
        Rune_ChangeOptionResult = JsonConvert.DeserializeObject<Rune_ChangeOptionResultParameter>(p);
        bRune_ChangeOptionResult = true;
    }

    /// <summary>
    /// Rollback reply callback: stores the parsed result for RuneOptionChangeReceive and raises its
    /// flag.
    /// </summary>
    public void optionChangeRollbackDlg(ref string p)
    {
        Rune_ChangeOptionRollbackResult = JsonConvert.DeserializeObject<Rune_ChangeOptionRollbackResultParameter>(p);
        bRune_ChangeOptionRollbackResult = true;
    }

    /// <summary>
    /// Called from Update every frame. Each flag is cleared before its reply is handled, so every
    /// reply is applied once. A change result that passes CheckNetworkError updates the limit, then
    /// either shows the result at once (bSkip) or first plays the effect through ProcessRuneChange;
    /// afterwards the checked list and count are cleared. A rollback result replaces the rune icon,
    /// reselects the returned rune, resorts and opens the result popup.
    /// </summary>
    private void RuneOptionChangeReceive()
    {
        if(bRune_ChangeOptionResult == true)
        {
            bRune_ChangeOptionResult = false;
            // When CheckNetworkError returns false, the popups simply close and the blocker is
            // released.
            if (NetworkCS.CheckNetworkError())
            {
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.Rune_ChangeOptionRequestParameter, Rune_ChangeOptionResult.limit);
                RefreshDailyActiveLimitCount();

                if (ManagerCS.instance.IsDiscountEventSync (DiscountCategory.EQUIP, PacketType.Rune_ChangeOptionRequestParameter, Rune_ChangeOptionResult.bSync, Rune_ChangeOptionResult.dfInfo))
                {
                    if(bSkip == true)
                    {
                        MakeRuneChangePop();
                    }
                    else
                    {
                        for(int i = 0 ; i < RuneChangeEffect.Count ; i ++)
                        {
                            RuneChangeEffect[i].SetActive(true);
                        }
                        // ProcessRuneChange shows the result one second later, after the effects
                        // have run.
                        StartCoroutine(ProcessRuneChange());
                    }

                    RuneOptChangeManIdxList.Clear();
                    RuneChangeCheckNum = 0;
                    ManagerCS.instance.RenewalGuideQuestUpdate();
                }
                else
                {
                        SelectClosePopup();
                }
            }
            else
            {
                SelectClosePopup();
            }
        }

        if(bRune_ChangeOptionRollbackResult == true)
        {
            bRune_ChangeOptionRollbackResult = false;
            if (NetworkCS.CheckNetworkError())
            {
                // The old rune is found by crunemanidx and removed along with its icon before the
                // returned rune is added.
                DestoryRune(Runes.Find(row => row.MANIDX == Rune_ChangeOptionRollbackResult.crunemanidx));
                AddRune(Rune_ChangeOptionRollbackResult.changeRune);
                
                // Slot 0 is nulled directly, so the stale reference to the destroyed rune is
                // dropped before the returned rune takes slot 0.
                SelectRune[0] = null;
                SelectAddIcon(Rune_ChangeOptionRollbackResult.changeRune);
                SortRunes();
                SelectClosePopup();
                OpenRunePopup(Rune_ChangeOptionRollbackResult.changeRune, false);
            }
            
        }

    }

    /// <summary>
    /// Waits one second, hides all option change effects, replays the TweenAlpha on effect 1 and
    /// then shows the result.
    /// </summary>
    IEnumerator ProcessRuneChange()
    {
        yield return new WaitForSeconds(1.0f);
        for(int i = 0 ; i < RuneChangeEffect.Count ; i ++)
        {
            RuneChangeEffect[i].SetActive(false);
        }
        RuneChangeEffect[1].GetComponent<TweenAlpha>().ResetToBeginning();
        RuneChangeEffect[1].GetComponent<TweenAlpha>().PlayForward();
        MakeRuneChangePop();
    }

    /// <summary>
    /// Shows the option change result popup and swaps the old rune for the changed one in Runes and
    /// the grid. It reselects the new rune into slot 0, which rebuilds the option rows through
    /// SetRuneSlot, then resorts and closes this screen's popups.
    /// </summary>
    private void MakeRuneChangePop()
    {
        PopupManager.instance.MakeRuneOptionChangeResult(Rune_ChangeOptionResult);

        SoundPlay.instance.Play(2030, SOUND_TYPE.EFFECT_TYPE);

        DestoryRune(Runes.Find(row => row.MANIDX == Rune_ChangeOptionResult.crunemanidx));
        AddRune(Rune_ChangeOptionResult.changeRune);
        
        // As in the rollback path, slot 0 is nulled directly so the reference to the destroyed
        // rune is dropped before reselection.
        SelectRune[0] = null;
        SelectAddIcon(Rune_ChangeOptionResult.changeRune);
        SortRunes();
        SelectClosePopup();
    }

    /// <summary>
    /// Reopens the result popup for the rune in slot 0, without the re-change button.
    /// </summary>
    public void MakeOptionChangeRunePop()
    {
        OpenRunePopup(SelectRune[0], false);
    }

    /// <summary>
    /// Sets the transform target and updates the three on/off button pairs. Equal states return
    /// early. Since the two states then differ, at least one is not NONE, so the sound plays on
    /// every real change. Button index i is on when the category value is i + 1; a category outside
    /// 1 to 3 shows all three as off.
    /// </summary>
    void setTransformRuneCategoryState( RuneCategory _state )
    {
        if ( _state == _TransformRuneCategory ) { return; }

        if ( _state != RuneCategory.NONE || _TransformRuneCategory != RuneCategory.NONE )
        {
            SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);
        }

        _TransformRuneCategory = _state;

        for ( int i = 0; i < 3; ++i )
        {
            if ( i + 1 == (int)_TransformRuneCategory )
            {
                TransformRuneCategoryOnBtnObjs[ i ].SetActive( true );
                TransformRuneCategoryOffBtnObjs[ i ].SetActive( false );
            }
            else
            {
                TransformRuneCategoryOnBtnObjs[ i ].SetActive( false );
                TransformRuneCategoryOffBtnObjs[ i ].SetActive( true );
            }
        }
    }

    public void SelectTransformAtkRuneCategoryBtn()
    {
        // Category buttons do nothing unless the change slot shows a rune.
        if ( !this.transform.FindChild("Panel/Change/Slots/slot").gameObject.activeInHierarchy ) { return; }

        setTransformRuneCategoryState( RuneCategory.ATK );
    }
    
    public void SelectTransformDefRuneCategoryBtn()
    {
        if ( !this.transform.FindChild("Panel/Change/Slots/slot").gameObject.activeInHierarchy ) { return; }

        setTransformRuneCategoryState( RuneCategory.DEFENSE );
    }
    
    public void SelectTransformStrRuneCategoryBtn()
    {
        if ( !this.transform.FindChild("Panel/Change/Slots/slot").gameObject.activeInHierarchy ) { return; }

        setTransformRuneCategoryState( RuneCategory.STAMINA );
    }

    /// <summary>
    /// RuneFusion fusion gauge
    /// </summary>
    private void initRuneFusionGauge()
    {
        // Five zero points. FusionGaugeBars must not have more than five entries, since
        // setRuneFusionGauge reads one point per bar.
        setRuneFusionGauge( new int[5] );
    }

    /// <summary>
    /// The parameter Runes hides the field of the same name; callers pass SelectRune. It sums each
    /// filled slot's fusion points by the rune's grade, skipping empty slots and runes with no
    /// basic info, and sets the gauges from GetResultPoints for that total.
    /// </summary>
    private void calcRuneFusionGauge( List<RuneArticle> Runes )
    {
        int gaugeCount = 0;
        RuneTable.BasicInfo tempBasic = null;

        for ( int i = 0; i < Runes.Count; ++i )
        {
            if ( Runes[ i ] == null ) { continue; }

            tempBasic = TableManagerCS.instance.RuneTable.FindBasicInfo(Runes[ i ].primeInfo.runeidx);

            if ( tempBasic == null ) { continue; }

            // Points come from the compose table by grade, so two runes of the same grade add the
            // same amount twice.
            gaugeCount += TableManagerCS.instance.RuneComposeInfoTable.GetFusionPoint( tempBasic.runeGrade );
        }

        setRuneFusionGauge( TableManagerCS.instance.RuneComposeInfoTable.GetResultPoints( gaugeCount ) );
    }
    
    /// <summary>
    /// Points are hundredths of a percent: 4550 gives fFusionGauges 45.5, a bar value of 0.455 and
    /// the label 45.5%. _point needs at least one entry per bar.
    /// </summary>
    private void setRuneFusionGauge( int[] _point )
    {
        for ( int i = 0; i < FusionGaugeBars.Length; ++i )
        {
            fFusionGauges[i] = _point[ i ] * 0.01f;
            FusionGaugeBars[i].value = fFusionGauges[i] * 0.01f;
            // The label rounds to one decimal place, so 45.55 may show as 45.5 or 45.6 depending
            // on float precision.
            FusionGaugeLabels[i].text = string.Format("{0}%", Math.Round( fFusionGauges[i], 1) );
        }
    }
}
