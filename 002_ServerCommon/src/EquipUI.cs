/*
 * Runs the hero equipment screen on Unity with NGUI. It lists the player's items and runes in
 * tabbed grids, shows the hero's equipped item and rune slots, and lets the player equip, unequip,
 * sell one entry or a batch, sort, and expand storage. A click builds a request list and passes it
 * to NetworkCS.Connect with a callback. Each callback only deserializes the JSON reply into a
 * field and raises a flag; Update calls a handler for every flag each frame, and the handler
 * checks for a network error, then applies the reply to the lobby data held by
 * UIController.GetEnterLobby and to the icons. Icons are ordered by renaming their GameObjects to
 * sortable text keys and letting UIGrid sort alphabetically, and PopupManager popups show a list
 * entry on the right beside the matching equipped piece on the left.
 */
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Runes;
using ServerCommon.Tutorials;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// SetIcons, SetRuneIcons and SetEquipRuneIcon are never called by this class's own Awake or Start,
/// so the item list, rune list and rune slots stay empty until some caller runs them.
/// SetEquipRuneIcon must come before SetRuneIcons and any rune click, because it is the only place
/// EquipRune and EquipRuneIcon are assigned.
/// </summary>
public class EquipUI : MonoBehaviour
{
    public CharModelViewUI _ModelView;

    /// <summary>
    /// Icon grids indexed by the numeric value of SelectedTab, or of an item's EquipCategory in
    /// AddIcons and UnEquipReceive. SetIcons puts gemstone items in index 4 and SetRuneIcons puts
    /// runes there too, and every rune method works on index 4 directly. InitListGridSort sizes
    /// both sort-direction lists from this count, so any value used as an index must be below it.
    /// </summary>
    public List<UIGrid> ListGrid;

    public UIDragScrollView DragScrollView;

    /// <summary>
    /// Hero list stored by TeamManagementDlg and handed to the team management screen by
    /// TeamManagementReceive on the next frame.
    /// </summary>
    private GetHeroListResultParameter GetHeroList;

    [HideInInspector]
    public UIController _uiController;

    /// <summary>
    /// Raised by TeamManagementDlg and cleared by TeamManagementReceive, which then changes the UI
    /// state.
    /// </summary>
    private bool bTeamManagementReceive;

    /// <summary>
    /// Hero identifier. It is the first element of unequip and sell-equipped requests, and it is
    /// stamped on each item icon as SelectHerouidx, which is what EquipItemPopDlg sends as the
    /// hero.
    /// </summary>
    [HideInInspector]
    public long uidx;

    /// <summary>
    /// Hero table key used for grade lookups: the star sprite name in SetHeroItems and the choice
    /// between two messages in RuneSlotActive.
    /// </summary>
    [HideInInspector]
    public int idx;

    /// <summary>
    /// Item icons created by SetIcons and AddIcons. Batch sell and the equip tutorial find icons
    /// here by uidxstring, so each item icon must be added when it is created and removed before or
    /// when it is destroyed.
    /// </summary>
    public List<IconManage> HeroIconList = new List<IconManage>();

    /// <summary>
    /// Anchors for the equipped-slot icons. Awake wires anchor 0 to WeaponBtn, 1 to ArmorBtn, 2 to
    /// Acc1Btn, 3 to Acc2Btn and 4 to Acc3Btn, and SetDisplay swaps these anchors with RuneIconPos
    /// when the rune tab is shown.
    /// </summary>
    public GameObject[] EquipIconPos;

    /// <summary>
    /// Table idx of the equipped weapon, armor and accessory, written by SetHeroItems. A 0 marks an
    /// empty slot, which makes the matching slot button return without opening a popup.
    /// </summary>
    public int[] EquipItem = new int[3];

    /// <summary>
    /// Slot icon components created in Awake; SetHeroItems relabels entries 0 to 2 from the hero's
    /// current gear.
    /// </summary>
    private IconManage[] EquipIcon = new IconManage[3];

    /// <summary>
    /// Slot sent with unequip and sell-equipped requests. Each slot button sets it before opening
    /// its popup, so the popup's buttons act on the slot that was clicked.
    /// </summary>
    private EquipSlot SelectedSlot = EquipSlot.Weapon;

    /// <summary>
    /// Unequip reply stored by UnEquipNetDlg and applied by UnEquipReceive once
    /// bUnEquipResultReceive is seen in Update.
    /// </summary>
    private UnEquipResultParameter UnEquipData;

    private bool bUnEquipResultReceive;

    /// <summary>
    /// Sell-equipped reply stored by SellEquippedItemNetDlg; its postheroinfo replaces the hero's
    /// slots in SellEquippedItemReceive.
    /// </summary>
    private SellEquippedItemResultParameter SellEquippedData;

    private bool bSellEquippedItemReceive;

    /// <summary>
    /// Shows "count/capacity" of the list for the current tab, for example "18/60" for 18 items in
    /// 60 places; every handler that adds, removes or expands rewrites it.
    /// </summary>
    public UILabel SquadListLabel;

    public UILabel SquadListType;

    public UISprite SortGradeBack;

    public UISprite SortLevelBack;

    public UISprite SortGradeArrow;

    public UISprite SortLevelArrow;

    public UISprite LeftStars;

    public HeroCompanion HeroData;

    public UILabel Attack;

    public UILabel Defence;

    public UILabel HP;

    public UILabel PowerLevel;

    public UILabel CriChance;

    public UILabel AvoidChance;

    public UILabel MoveSpeed;

    public UILabel CCImm;

    public UILabel AttackSpeed;

    public UILabel SkillAttack;

    public GameObject DetailTextObject;

    public UILabel DetailText;

    public GameObject Camer3D;

    public GameObject LeftBack;

    public GameObject RightBack;

    /// <summary>
    /// Equip reply. Its postheroinfo carries the hero's slots after equipping, and its itemslotinfo
    /// carries the item pushed out of the slot, with idx 0 when the slot was empty.
    /// </summary>
    private EquipResultParameter EquipResultdata;

    /// <summary>
    /// Item sell reply, used by single and batch sale alike. SellItemNetDlg routes it to
    /// bItemSellReceive or bBatchSellReceive depending on BatchMode at the moment the reply
    /// arrives.
    /// </summary>
    private SellItemResultParameter SellItemResultData;

    private bool bItemSellReceive;

    /// <summary>
    /// Raised by SellItemNetDlg and by SellRuneNetDlg while in batch mode; BatchSellReceive then
    /// reads the rune or the item reply depending on SelectedTab.
    /// </summary>
    private bool bBatchSellReceive;

    private bool bEquipItemReceive;

    private bool bExpandEquip;

    /// <summary>
    /// New item capacity from ExpandEquipDlg, copied into the lobby data by ExpandEquipUpdate.
    /// </summary>
    private int MaxCount;

    /// <summary>
    /// Overlays over the equipped-slot icons, indexed 0 weapon, 1 armor, 2 accessory and 3 gemstone
    /// by OpenRightPop; CloseRightPop hides all of them.
    /// </summary>
    public List<UISprite> IconBlock;

    /// <summary>
    /// Effect object restarted by CalcAbilities whenever the item bonus stats change.
    /// </summary>
    public GameObject EquipEffect;

    public Transform LeftButton;

    public Transform RightButton;

    public Transform RightPanel;

    public Transform RightTab;

    public UIButton SortGradeBtn;

    public UIButton OnBatchModeBtn;

    public UIButton CancelBatchBtn;

    public UIButton BatchSellBtn;

    /// <summary>
    /// When true, clicks on list icons toggle a selection for batch sale instead of opening popups,
    /// and every equipped-slot button returns at once.
    /// </summary>
    private bool BatchMode;

    /// <summary>
    /// Icons picked in batch mode. SetBatchMode and BatchSellReceive clear it, and BatchSellPop,
    /// BatchSellDlg and BatchSellReceive read it.
    /// </summary>
    private List<IconManage> SelectedItem = new List<IconManage>();

    /// <summary>
    /// Current tab. Its numeric value indexes ListGrid and both sort-direction lists, and its
    /// ToString must equal the names of the matching RightTab and RightPanel children for
    /// SetDisplay to highlight and show them.
    /// </summary>
    public EquipMenu SelectedTab;

    /// <summary>
    /// Rune chosen from the list. Equip, change and sell requests send its MANIDX. It is reset to a
    /// new empty article after an equip rather than to null, so later reads of its fields do not
    /// meet a null object.
    /// </summary>
    private RuneArticle RightRuneArticle = new RuneArticle();

    /// <summary>
    /// Equipped rune shown on the left for comparison, and the rune UnEquipRuneBtnDlg asks to
    /// remove; reset to an empty article after an unequip or a cancelled batch prompt.
    /// </summary>
    private RuneArticle LeftRuneArticle = new RuneArticle();

    /// <summary>
    /// One-based rune slot number. Code that indexes EquipRune subtracts one, so slot 1 is
    /// EquipRune[0]; EquipRuneReceive writes the reply into the slot this names, so it must be set
    /// before any equip request is sent.
    /// </summary>
    private int SelectedRuneSlot = 0;

    /// <summary>
    /// Arrow markers over the rune slots, shown while the player must pick a slot; SetRuneSlotArrow
    /// keeps bRuneSlotArrow equal to their active state.
    /// </summary>
    public GameObject[] RuneSlotArrow = new GameObject[3];

    private bool[] bRuneSlotArrow = new bool[3];

    /// <summary>
    /// Target slot for a rune change, which is an unequip of that slot followed by an equip of
    /// RightRuneArticle into it. It must stay set until ChangeRuneReceive sends the equip.
    /// </summary>
    private ServerCommon.Runes.RuneSlotDesc tmpRuneSlot = new ServerCommon.Runes.RuneSlotDesc();

    private bool bRuneList;

    /// <summary>
    /// True while the arrows invite a slot choice. RuneSlotActive then equips or changes instead of
    /// opening a popup, and RuneSelectModeClear leaves the mode on any tab or rune icon click.
    /// </summary>
    private bool bRuneSlotSelectMode;

    private bool bEquipRune;

    private bool bUnEquipRune;

    /// <summary>
    /// Raised by ChangeRuneNetDlg. The unequip reply it goes with is kept in the same
    /// UnEquipRuneResultData field that a plain unequip uses.
    /// </summary>
    private bool bChangeRune;

    private bool bExpandRune;

    private bool bRuneSellReceive;

    public GameObject[] RuneIconPos;

    /// <summary>
    /// Main option text of each equipped rune: the part of the option rule explanation before the
    /// '■' separator. OpenRightRunePop compares a candidate's main option against these to pick
    /// which equipped rune to show on the left.
    /// </summary>
    private string[] EquipRuneMainOpt = new string[3];

    private IconManage[] EquipRuneIcon = new IconManage[3];

    private EquipRuneResultParameter EquipRuneResultData;

    private UnEquipRuneResultParameter UnEquipRuneResultData;

    private SellRuneResultParameter SellRuneResultData;

    private ExpandRuneCabinetResultParameter ExpandRuneCabinetResultData;

    /// <summary>
    /// After SetEquipRuneIcon this is the same List object as HeroData.runeslots, so replacing an
    /// element here also changes the hero's data that FindRuneSlotDesc and CalcAbilities read.
    /// </summary>
    private List<ServerCommon.Runes.RuneSlotDesc> EquipRune;

    /// <summary>
    /// Icon whose popup is open. Equip, sell and unequip handlers read its idx and uidx, and
    /// WeaponBtn, ArmorBtn and Acc1Btn overwrite it with the object that raised the click.
    /// </summary>
    public GameObject OpenedIcon;

    /// <summary>
    /// JSON of the last item bonus stats shown; CalcAbilities replays EquipEffect only when the new
    /// serialized bonus differs from this text.
    /// </summary>
    private string itemstattmp = string.Empty;

    /// <summary>
    /// Per-grid direction of the equipment-type part of the sort key: true writes the category
    /// value, false writes 100 minus it.
    /// </summary>
    private List<bool> bSortLevelUptoDown = new List<bool>();

    /// <summary>
    /// Per-grid grade direction: true writes the grade, false writes 100 minus the grade, and the
    /// grade arrow sprite is rotated to match.
    /// </summary>
    private List<bool> bSortGradeUptoDown = new List<bool>();

    /// <summary>
    /// Creates the equipped-slot icons and wires their clicks, sets the tab to WEAPON when it is
    /// NONE, hides the rune slot arrows and clears the rune main options. InitListGridSort runs
    /// here so the sort lists exist before Start calls SetDisplay, which indexes them by tab.
    /// </summary>
    private void Awake()
    {
        // Every network and lobby-data access goes through this controller, so the scene must hold
        // an object named "UIObject" carrying UIController.
        this._uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        string[] array = new string[]
        {
            "WeaponBtn",
            "ArmorBtn",
            "Acc1Btn",
            "Acc2Btn",
            "Acc3Btn"
        };
        this.InitListGridSort();
        // Each instance is parented to its anchor with zero local position and unit scale, so it
        // sits centred on the anchor at the prefab's own size.
        GameObject original = Resmanager.Load("UI/Icon/IconE", "prefab") as GameObject;
        for (int i = 0; i < this.EquipIconPos.Length; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
            gameObject.transform.parent = this.EquipIconPos[i].transform;
            gameObject.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            this.EquipIcon[i] = gameObject.GetComponent<IconManage>();
            // The click handler is picked by anchor index; see EquipIconPos for which index opens
            // which slot.
            if (i == 0)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.WeaponBtn)));
            }
            else if (i == 1)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.ArmorBtn)));
            }
            else if (i == 2)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.Acc1Btn)));
            }
            else if (i == 3)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.Acc2Btn)));
            }
            else if (i == 4)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.Acc3Btn)));
            }
        }
        if (this.SelectedTab == EquipMenu.NONE)
        {
            this.SelectedTab = EquipMenu.WEAPON;
        }
        // The header label under "right/Sprite/equip" starts with the equipment text; SetDisplay
        // rewrites it for each tab.
        UnityEngine.Transform transform = base.transform.Find("right/Sprite/equip");
        ((UnityEngine.Component)transform).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 9, new object[0]);
        // The arrows start hidden and the main options empty, so no rune slot shows a choice
        // prompt before any rune work.
        for (int j = 0; j < this.bRuneSlotArrow.Length; j++)
        {
            this.SetRuneSlotArrow(j, false);
        }
        for (int k = 0; k < this.EquipRuneMainOpt.Length; k++)
        {
            this.EquipRuneMainOpt[k] = string.Empty;
        }
    }

    /// <summary>
    /// InitButton hides the sort and batch buttons, and SetDisplay then shows the ones the current
    /// tab uses; rebinding the shared back button is deferred by one frame through SetBackBtn.
    /// </summary>
    private void Start()
    {
        this.InitButton();
        this.SetDisplay();
        base.StartCoroutine(this.SetBackBtn());
    }

    /// <summary>
    /// Waits one frame, then clears every click handler on the shared back button before adding
    /// SelectBackBtn, so SelectBackBtn is the only handler left on it.
    /// </summary>
    private IEnumerator SetBackBtn()
    {
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.SelectBackBtn)));
    }

    /// <summary>
    /// Calls ChangeRubyToClover on the top bar's finance controller before popping this screen off
    /// the UI stack.
    /// </summary>
    public void SelectBackBtn()
    {
        base.GetComponent<TopUI>().TopUIObj.GetComponent<UIFinaceController>().ChangeRubyToClover();
        _uiController.PopUI();
    }

    /// <summary>
    /// Network callbacks only store data and raise flags; each frame this calls the handler for
    /// every flag. Each handler clears its own flag before acting, so a reply is applied once even
    /// if the handler returns early on a network error.
    /// </summary>
    private void Update()
    {
        this.TeamManagementReceive();
        this.UnEquipReceive();
        this.SellEquippedItemReceive();
        this.ItemSellReceive();
        this.BatchSellReceive();
        this.EquipItemReceive();
        this.ExpandEquipUpdate();
        this.GetRuneListReceive();
        this.EquipRuneReceive();
        this.UnEquipRuneReceive();
        this.ChangeRuneReceive();
        this.ExpandRuneReceive();
        this.RuneSellReceive();
    }

    /// <summary>
    /// Builds one list icon per lobby item, parents it to the grid for its category, stamps it with
    /// the hero's and the item's ids and wires its click to SelectEquipIcon. It then refreshes the
    /// stat labels and writes the count label, for example "18/60" for 18 icons and a capacity of
    /// 60.
    /// </summary>
    public void SetIcons()
    {
        bool flag = false;
        GameObject original = Resmanager.Load("UI/Icon/IconD", "prefab") as GameObject;
        for (int i = 0; i < _uiController.GetEnterLobby.items.Count; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
            ServerCommon.DataTables.EquipItemAbility equipItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(_uiController.GetEnterLobby.items[i].idx);
            // Category to grid: Weapon goes to 1, Armor to 2, Accessary to 3 and SprtGemstone to
            // 4; any other category leaves the icon without a grid parent.
            if (equipItemAbility.equiptype == EquipCategory.Weapon)
            {
                gameObject.transform.parent = ListGrid[1].transform;
            }
            else if (equipItemAbility.equiptype == EquipCategory.Armor)
            {
                gameObject.transform.parent = ListGrid[2].transform;
            }
            else if (equipItemAbility.equiptype == EquipCategory.Accessary)
            {
                gameObject.transform.parent = ListGrid[3].transform;
            }
            else if (equipItemAbility.equiptype == EquipCategory.SprtGemstone)
            {
                gameObject.transform.parent = ListGrid[4].transform;
            }
            gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            this.HeroIconList.Add(gameObject.GetComponent<IconManage>());
            gameObject.GetComponent<IconManage>().SelectHerouidx = this.uidx;
            // uidx holds the item's manidx, the id sent in sell and equip requests; uidxstring is
            // the same value as text and is what HeroIconList lookups compare.
            gameObject.GetComponent<IconManage>().uidx = _uiController.GetEnterLobby.items[i].manidx;
            gameObject.GetComponent<IconManage>().uidxstring = _uiController.GetEnterLobby.items[i].manidx.ToString();
            gameObject.GetComponent<IconManage>().SetIconLabel(_uiController.GetEnterLobby.items[i].idx, 0f);
            gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.SelectEquipIcon)));
            // During the equip tutorial, only the first item also found in the tutorial's
            // addEquipItemList is tagged "TUTORIAL" and made the "itembtn" trigger; flag stops
            // later matches from being tagged too.
            if (TutorialManager.instance.CurrentTutorial == TutorialID.Equip)
            {
                if (!flag && TutorialManager.instance.StartEquipTutorial.addEquipItemList.Find((ServerCommon.EquipItemContext _row) => _row.manidx == _uiController.GetEnterLobby.items[i].manidx) != null)
                {
                    gameObject.tag = "TUTORIAL";
                    gameObject.AddComponent<TutorialObject>();
                    gameObject.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.Trigger;
                    gameObject.GetComponent<TutorialObject>().idx = "itembtn";
                    flag = true;
                }
            }
        }
        this.CalcAbilities();
        Debug.Log("SquadListLabel : " + SquadListLabel);
        Debug.Log("HeroIconList.Count : " + HeroIconList.Count);
        Debug.Log("_uiController.GetItemList.itemMaxCapacity : " + _uiController.GetEnterLobby.itemMaxCapacity);
        // The count here is the number of icons made in this call added to any already in
        // HeroIconList, over the lobby's item capacity.
        this.SquadListLabel.text = this.HeroIconList.Count + "/" + _uiController.GetEnterLobby.itemMaxCapacity;
    }

    /// <summary>
    /// Adds one list icon per lobby rune to grid 4 and marks its state. It reads EquipRune straight
    /// away, so SetEquipRuneIcon must have run first.
    /// </summary>
    public void SetRuneIcons(List<long> nList)
    {
        if (this.EquipRune.Count > 0)
        {
            for (int i = 0; i < this.EquipRune.Count; i++)
            {
                Debug.Log("HeroData RuneSlot" + i + " : " + this.EquipRune[i].category);
            }
        }
        GameObject original = (GameObject)Resmanager.Load("UI/Icon/IconD", "prefab");
        for (int i = 0; i < _uiController.GetEnterLobby.runes.Count; i++)
        {
            RuneArticle runeArticle = _uiController.GetEnterLobby.runes[i];
            RunePrimeDesc primeInfo = runeArticle.primeInfo;
            GameObject gameObject = NGUITools.AddChild(this.ListGrid[4].gameObject, original);
            gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            // The hero's idx is passed so the icon can be set up against this hero; the last
            // argument is false here and at every other call in this class.
            gameObject.GetComponent<IconManage>().SetRuneIconInfo(runeArticle, this.HeroData.idx, false);
            gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.SelectRuneIcon)));
            // A nonzero equip_runeslot_manidx means the rune sits in some slot. If this hero's
            // EquipRune holds it, the icon gets the "choose" marker and the equipped-by-me flag,
            // which puts it at the front of the rune sort key; otherwise it gets the "otherchoose"
            // marker.
            if (_uiController.GetEnterLobby.runes[i].primeInfo.equip_runeslot_manidx != 0L)
            {
                ServerCommon.Runes.RuneSlotDesc runeSlotDesc = this.EquipRune.Find((ServerCommon.Runes.RuneSlotDesc row) => row.equip_rune_manidx == this._uiController.GetEnterLobby.runes[i].primeInfo.manidx);
                if (runeSlotDesc != null)
                {
                    ((UnityEngine.Component)gameObject.transform.Find("Sprite (backframe)/CharIcon/Sprite (choose)")).gameObject.SetActive(true);
                    gameObject.GetComponent<IconManage>().SetRuneEquipMe(true);
                    gameObject.GetComponent<IconManage>().SetRuneIconInfo(runeArticle, this.HeroData.idx, false);
                }
                else
                {
                    ((UnityEngine.Component)gameObject.transform.Find("Sprite (backframe)/CharIcon/Sprite (otherchoose)")).gameObject.SetActive(true);
                }
            }
            // Runes whose id is listed in the controller's nRuneList show the new marker.
            if (this._uiController.nRuneList.Count > 0 && this._uiController.nRuneList.Contains(gameObject.GetComponent<IconManage>().uidx))
            {
                ((UnityEngine.Component)gameObject.transform.Find("Sprite (backframe)/CharIcon/newicon")).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Gives each RightTab child the tab click handler and hides the sort and batch buttons until
    /// SetDisplay shows the ones that apply.
    /// </summary>
    public void InitButton()
    {
        for (int i = 0; i < this.RightTab.childCount; i++)
        {
            UnityEngine.Transform child = this.RightTab.GetChild(i);
            // NGUI's EventDelegate.Set replaces whatever was in the list, so calling InitButton
            // again does not stack duplicate tab handlers.
            EventDelegate.Set(((UnityEngine.Component)child).GetComponent<UIEventTrigger>().onClick, new EventDelegate.Callback(this.SelectTabBtn));
        }
        ((UnityEngine.Component)this.SortGradeBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)this.OnBatchModeBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)this.CancelBatchBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)this.BatchSellBtn).gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds one true entry per grid to both sort-direction lists, so a new screen starts with the
    /// grade and category written as they are, not as 100 minus them.
    /// </summary>
    private void InitListGridSort()
    {
        for (int i = 0; i < this.ListGrid.Count; i++)
        {
            this.bSortLevelUptoDown.Add(true);
            this.bSortGradeUptoDown.Add(true);
        }
    }

    /// <summary>
    /// Handles a tab click. The tab object's name is parsed as an EquipMenu member, so a tab whose
    /// name is not a member makes Enum.Parse throw.
    /// </summary>
    private void SelectTabBtn()
    {
        this.RuneSelectModeClear();
        EquipMenu menu = (EquipMenu)((int)Enum.Parse(typeof(EquipMenu), UIEventTrigger.current.name));
        // The drag target is retargeted to the clicked tab's scroll view before the same-tab
        // check, so it happens even when the tab does not change.
        UIScrollView component = ((UnityEngine.Component)this.ListGrid[(int)menu].transform.parent).GetComponent<UIScrollView>();
        if (component != null)
        {
            this.DragScrollView.scrollView = component;
        }
        if (this.SelectedTab == menu)
        {
            return;
        }
        SoundPlay.instance.BtnSoundPlay();
        // Entering the rune tab with new runes pending calls ClearNewRuneIcon on the controller.
        // On any other tab, rune icons whose id is no longer in nRuneList lose their new marker.
        if (menu == EquipMenu.RUNE)
        {
            if (this._uiController.nRuneList.Count > 0)
            {
                IconManage[] componentsInChildren = this.ListGrid[4].GetComponentsInChildren<IconManage>(true);
                this._uiController.ClearNewRuneIcon();
            }
        }
        else
        {
            IconManage[] componentsInChildren = this.ListGrid[4].GetComponentsInChildren<IconManage>(true);
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (!this._uiController.nRuneList.Contains(componentsInChildren[i].uidx))
                {
                    ((UnityEngine.Component)componentsInChildren[i].transform.Find("Sprite (backframe)/CharIcon/newicon")).gameObject.SetActive(false);
                }
            }
        }
        // Batch mode is left first, which clears the selection in the old tab's grid; in both
        // branches the tab is then set and the screen redrawn.
        if (this.BatchMode)
        {
            this.BatchCancelDlg();
            this.SelectedTab = menu;
            this.SetDisplay();
        }
        else
        {
            this.SelectedTab = menu;
            this.SetDisplay();
        }
    }

    /// <summary>
    /// Redraws the screen for SelectedTab: closes popups, swaps slot anchors, sets buttons, the
    /// header and the count label, shows the matching right panel and tab, turns the grade arrow
    /// and resets batch marks.
    /// </summary>
    private void SetDisplay()
    {
        this.LeftBack.SetActive(false);
        this.RightBackHandle(false);
        PopupManager.instance.RemoveAllPops();
        UnityEngine.Transform transform = base.transform.Find("right/Sprite/equip");
        // The rune tab shows the rune slot anchors and hides the item slot anchors, and every
        // other tab does the reverse.
        if (this.SelectedTab == EquipMenu.RUNE)
        {
            for (int i = 0; i < this.RuneIconPos.Length; i++)
            {
                this.RuneIconPos[i].SetActive(true);
                this.EquipIconPos[i].SetActive(false);
            }
            ((UnityEngine.Component)this.SortGradeBtn).gameObject.SetActive(true);
            ((UnityEngine.Component)this.OnBatchModeBtn).gameObject.SetActive(true);
            ((UnityEngine.Component)this.CancelBatchBtn).gameObject.SetActive(false);
            ((UnityEngine.Component)this.BatchSellBtn).gameObject.SetActive(false);
            ((UnityEngine.Component)transform).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 25, new object[0]);
            // Rune tab count, for example 12 runes in a capacity of 50 shows "12/50"; other tabs
            // count items against the item capacity.
            this.SquadListLabel.text = this._uiController.GetEnterLobby.runes.Count + "/" + this._uiController.GetEnterLobby.runeMaxCapacity;
        }
        else
        {
            for (int i = 0; i < this.RuneIconPos.Length; i++)
            {
                this.EquipIconPos[i].SetActive(true);
                this.RuneIconPos[i].SetActive(false);
            }
            ((UnityEngine.Component)this.SortGradeBtn).gameObject.SetActive(true);
            ((UnityEngine.Component)this.OnBatchModeBtn).gameObject.SetActive(true);
            ((UnityEngine.Component)this.CancelBatchBtn).gameObject.SetActive(false);
            ((UnityEngine.Component)this.BatchSellBtn).gameObject.SetActive(false);
            ((UnityEngine.Component)transform).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 9, new object[0]);
            this.SquadListLabel.text = this._uiController.GetEnterLobby.items.Count + "/" + this._uiController.GetEnterLobby.itemMaxCapacity;
        }
        // Only the RightPanel child whose name equals the tab's ToString stays active.
        for (int i = 0; i < this.RightPanel.childCount; i++)
        {
            if (this.RightPanel.GetChild(i).gameObject.name.Equals(this.SelectedTab.ToString()))
            {
                ((UnityEngine.Component)this.RightPanel.GetChild(i)).gameObject.SetActive(true);
            }
            else
            {
                ((UnityEngine.Component)this.RightPanel.GetChild(i)).gameObject.SetActive(false);
            }
        }
        // The selected tab is drawn white and raised to y 170, the others gray at y 164.
        for (int i = 0; i < this.RightTab.childCount; i++)
        {
            UnityEngine.Transform child = this.RightTab.GetChild(i);
            if (((UnityEngine.Component)child).gameObject.name == this.SelectedTab.ToString())
            {
                ((UnityEngine.Component)child).GetComponent<UISprite>().color = UnityEngine.Color.white;
                child.transform.localPosition = new UnityEngine.Vector3(((UnityEngine.Component)child).transform.localPosition.x, 170f, 0f);
            }
            else
            {
                ((UnityEngine.Component)child).GetComponent<UISprite>().color = UnityEngine.Color.gray;
                child.transform.localPosition = new UnityEngine.Vector3(((UnityEngine.Component)child).transform.localPosition.x, 164f, 0f);
            }
        }
        // The arrow rotation follows the stored grade direction of this tab, so it matches the
        // order already applied to this grid.
        if (this.bSortGradeUptoDown[(int)this.SelectedTab])
        {
            this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 180f, 0f);
        }
        else
        {
            this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
        }
        // Clears any selection marks in the grid now shown, with BatchMode as it stands.
        this.SetBatchMode();
    }

    /// <summary>
    /// Sums the count and sell price of the selected entries from the rune or item table and asks
    /// for confirmation. For example, three runes selling for 100 each give 3 and 300 to the
    /// message; with nothing selected it returns without a popup.
    /// </summary>
    public void BatchSellPop()
    {
        int num = 0;
        int num2 = 0;
        if (this.SelectedItem.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < this.SelectedItem.Count; i++)
        {
            if (this.SelectedTab == EquipMenu.RUNE)
            {
                num2++;
                num += TableManagerCS.instance.RuneTable.FindBasicInfo(this.SelectedItem[i].GetComponent<IconManage>().idx).sellprice;
            }
            else
            {
                num2++;
                num += TableManagerCS.instance.EquipItemTable.FindAbility(this.SelectedItem[i].GetComponent<IconManage>().idx).sellprice;
            }
        }
        string text = string.Empty;
        if (this.SelectedTab == EquipMenu.RUNE)
        {
            text = SSLocalization.Format("heroEquip", 80, new object[]
            {
                num2,
                num
            });
        }
        else
        {
            text = SSLocalization.Format("heroEquip", 79, new object[]
            {
                num2,
                num
            });
        }
        // OK runs BatchSellDlg; there is no cancel handler.
        PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.BatchSellDlg), null, default(UnityEngine.Vector3), 3f);
    }

    /// <summary>
    /// Sends one sell request with the ids of all selected entries that still exist in the lobby
    /// lists. Ids not found are logged and left out, so the request can carry fewer ids than were
    /// selected.
    /// </summary>
    public void BatchSellDlg()
    {
        if (this.SelectedItem.Count <= 0)
        {
            return;
        }
        List<object> list = new List<object>();
        for (int i = 0; i < this.SelectedItem.Count; i++)
        {
            if (this.SelectedTab == EquipMenu.RUNE)
            {
                RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((RuneArticle _row) => _row.MANIDX == this.SelectedItem[i].uidx);
                if (runeArticle == null)
                {
                    Debug.LogWarning("is null :: " + this.SelectedItem[i].uidx + " :: " + i);
                }
                else
                {
                    list.Add(runeArticle.MANIDX);
                }
            }
            else
            {
                EquipItemContext itemArticle = this._uiController.GetEnterLobby.items.Find((EquipItemContext _row) => _row.manidx == this.SelectedItem[i].uidx);
                if (itemArticle == null)
                {
                    Debug.LogWarning("is null :: " + this.SelectedItem[i].uidx + " :: " + i);
                }
                else
                {
                    list.Add(this.SelectedItem[i].uidx);
                }
            }
        }
        // BatchMode is still true when the reply arrives, so SellRuneNetDlg or SellItemNetDlg
        // routes it to BatchSellReceive.
        if (this.SelectedTab == EquipMenu.RUNE)
        {
            NetworkCS.instance.Connect(PacketType.SellRuneRequestParameter, list, new delegateReceiveMessage(this.SellRuneNetDlg), false);
        }
        else
        {
            NetworkCS.instance.Connect(PacketType.SellItemRequestParameter, list, new delegateReceiveMessage(this.SellItemNetDlg), false);
        }
    }

    /// <summary>
    /// Leaves batch mode: shows the sort and batch-start buttons, hides cancel and sell, and clears
    /// the marks in the current grid.
    /// </summary>
    public void BatchCancelDlg()
    {
        this.BatchMode = false;
        ((UnityEngine.Component)this.SortGradeBtn).gameObject.SetActive(true);
        ((UnityEngine.Component)this.OnBatchModeBtn).gameObject.SetActive(true);
        ((UnityEngine.Component)this.CancelBatchBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)this.BatchSellBtn).gameObject.SetActive(false);
        this.SetBatchMode();
    }

    /// <summary>
    /// Enters batch mode: hides sort and batch-start, shows cancel and sell, and puts the
    /// unselected mark on every icon in the current grid.
    /// </summary>
    public void BatchActiveDlg()
    {
        this.BatchMode = true;
        ((UnityEngine.Component)this.SortGradeBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)this.OnBatchModeBtn).gameObject.SetActive(false);
        ((UnityEngine.Component)this.CancelBatchBtn).gameObject.SetActive(true);
        ((UnityEngine.Component)this.BatchSellBtn).gameObject.SetActive(true);
        this.SetBatchMode();
    }

    /// <summary>
    /// Clears SelectedItem and resets the marks on every icon of the current grid: "Select" off,
    /// and "Deselect" on only in batch mode.
    /// </summary>
    private void SetBatchMode()
    {
        this.SelectedItem.Clear();
        // hideInactive is turned off so GetChildList also returns inactive icons, then turned back
        // on at the end so layout still skips them.
        this.ListGrid[(int)this.SelectedTab].hideInactive = false;
        List<UnityEngine.Transform> childList = this.ListGrid[(int)this.SelectedTab].GetChildList();
        for (int i = 0; i < childList.Count; i++)
        {
            UnityEngine.Transform transform = childList[i].Find("Sprite (backframe)/CharIcon");
            ((UnityEngine.Component)transform.Find("Select")).gameObject.SetActive(false);
            ((UnityEngine.Component)childList[i]).GetComponent<IconManage>().SetIsSelect(false);
            if (this.BatchMode)
            {
                ((UnityEngine.Component)transform.Find("Deselect")).gameObject.SetActive(true);
            }
            else
            {
                ((UnityEngine.Component)transform.Find("Deselect")).gameObject.SetActive(false);
            }
        }
        this.ListGrid[(int)this.SelectedTab].hideInactive = true;
    }

    /// <summary>
    /// Handles a click on an item in the list.
    /// </summary>
    public void SelectEquipIcon()
    {
        if (this.BatchMode)
        {
            UnityEngine.Transform transform = UIEventTrigger.current.gameObject.transform;
            IconManage iconManage = ((UnityEngine.Component)transform).GetComponent<IconManage>();
            // In batch mode a second click on a selected icon deselects it; a new icon is selected
            // only when it is not already in SelectedItem, so the list never holds one icon twice.
            if (((UnityEngine.Component)transform).GetComponent<IconManage>().GetIsSelect())
            {
                UnityEngine.Transform transform2 = transform.Find("Sprite (backframe)/CharIcon");
                ((UnityEngine.Component)transform2.Find("Select")).gameObject.SetActive(false);
                ((UnityEngine.Component)transform2.Find("Deselect")).gameObject.SetActive(true);
                iconManage.SetIsSelect(false);
                if (this.SelectedItem.Contains(iconManage))
                {
                    this.SelectedItem.Remove(iconManage);
                }
            }
            else if (!this.SelectedItem.Contains(((UnityEngine.Component)transform).GetComponent<IconManage>()))
            {
                UnityEngine.Transform transform3 = transform.Find("Sprite (backframe)/CharIcon");
                ((UnityEngine.Component)transform3.Find("Select")).gameObject.SetActive(true);
                ((UnityEngine.Component)transform3.Find("Deselect")).gameObject.SetActive(false);
                iconManage.SetIsSelect(true);
                this.SelectedItem.Add(iconManage);
            }
        }
        else
        {
            // OpenRightPop sets OpenedIcon from the click. If that item is no longer in the lobby
            // list the right side closes again and nothing else opens.
            this.OpenRightPop();
            if (this._uiController.GetEnterLobby.items.Find((EquipItemContext row) => row.manidx == this.OpenedIcon.GetComponent<IconManage>().uidx) == null)
            {
                this.CloseRightPop();
                return;
            }
            // An open equipped-item popup of a different equipment type is removed along with the
            // left side, so the two sides only ever compare items of the same type.
            foreach (Popup current in PopupManager.CurrentPops)
            {
                if (current._PType == PopupType.ITEM2)
                {
                    if (TableManagerCS.instance.EquipItemTable.FindAbility(current.ItemIdx).equiptype != TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).equiptype)
                    {
                        current.RemovePop();
                        this.CloseLeftPop();
                        break;
                    }
                }
            }
            // The ITEM popup's buttons run EquipItemPopDlg, SellItemPopDlg and CloseRightPop2.
            PopupManager.instance.MakeItemPopup(PopupType.ITEM, "aa", new delegatePopupMessage(this.EquipItemPopDlg), new delegatePopupMessage(this.SellItemPopDlg), new delegatePopupMessage(this.CloseRightPop2), this.OpenedIcon.GetComponent<IconManage>().idx, PopupItemSubType.NORMAL);
            // Then the equipped piece of the same category opens on the left for comparison.
            // Weapon opens WeaponBtn, Armor ArmorBtn, Accessary Acc1Btn and SprtGemstone Acc2Btn,
            // the first gemstone slot; each returns without a popup when that slot is empty.
            EquipCategory equiptype = TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).equiptype;
            if (equiptype == EquipCategory.Weapon)
            {
                this.WeaponBtn();
            }
            else if (equiptype == EquipCategory.Armor)
            {
                this.ArmorBtn();
            }
            else if (equiptype == EquipCategory.Accessary)
            {
                this.Acc1Btn();
            }
            else if (equiptype == EquipCategory.SprtGemstone)
            {
                this.Acc2Btn();
            }
        }
    }

    /// <summary>
    /// Handles a click on a rune in the list; any slot-choice prompt is cleared first.
    /// </summary>
    public void SelectRuneIcon()
    {
        this.RuneSelectModeClear();
        UnityEngine.Transform transform = UIEventTrigger.current.gameObject.transform;
        IconManage iconManage = ((UnityEngine.Component)transform).GetComponent<IconManage>();
        if (this.BatchMode)
        {
            if (((UnityEngine.Component)transform).GetComponent<IconManage>().GetIsSelect())
            {
                UnityEngine.Transform transform2 = transform.Find("Sprite (backframe)/CharIcon");
                ((UnityEngine.Component)transform2.Find("Select")).gameObject.SetActive(false);
                ((UnityEngine.Component)transform2.Find("Deselect")).gameObject.SetActive(true);
                iconManage.SetIsSelect(false);
                if (this.SelectedItem.Contains(iconManage))
                {
                    this.SelectedItem.Remove(iconManage);
                }
            }
            else
            {
                // An equipped rune cannot be batch-selected. Instead a prompt offers to unequip it
                // first: OK runs UnEquipRuneBtnDlg on LeftRuneArticle, and cancel resets both rune
                // articles. The rune is not added to the selection either way.
                if (iconManage.GetRuneEquip() || iconManage.GetRuneEquipMe())
                {
                    this.LeftRuneArticle = this._uiController.GetEnterLobby.runes.Find((RuneArticle _row) => _row.MANIDX == iconManage.uidx);
                    PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("heroEquip", 64, new object[0]), new delegatePopupMessage(this.UnEquipRuneBtnDlg), new delegatePopupMessage(this.CancelBatchRuneIconSelect), default(UnityEngine.Vector3), 3f);
                    return;
                }
                if (!this.SelectedItem.Contains(((UnityEngine.Component)transform).GetComponent<IconManage>()))
                {
                    UnityEngine.Transform transform3 = transform.Find("Sprite (backframe)/CharIcon");
                    ((UnityEngine.Component)transform3.Find("Select")).gameObject.SetActive(true);
                    ((UnityEngine.Component)transform3.Find("Deselect")).gameObject.SetActive(false);
                    iconManage.SetIsSelect(true);
                    this.SelectedItem.Add(iconManage);
                }
            }
        }
        else
        {
            // Outside batch mode the rune's data is taken from the lobby list; a missing rune is
            // logged and ignored.
            ServerCommon.Runes.RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle _row) => _row.MANIDX == iconManage.uidx);
            if (runeArticle == null)
            {
                Debug.LogError("Selected Rune is not found.");
                return;
            }
            // A rune equipped on this or another hero opens on the left; an unequipped one opens
            // on the right, which may also bring up the equipped rune with the same main option on
            // the left.
            if (iconManage.GetRuneEquip() || iconManage.GetRuneEquipMe())
            {
                this.LeftRuneArticle = runeArticle;
                this.OpenLeftRunePop(this.LeftRuneArticle);
            }
            else
            {
                this.RightRuneArticle = runeArticle;
                this.OpenRightRunePop(this.RightRuneArticle);
            }
        }
    }

    /// <summary>
    /// Cancel handler of the batch unequip prompt: both articles become new empty ones, so no
    /// earlier rune stays targeted.
    /// </summary>
    private void CancelBatchRuneIconSelect()
    {
        this.LeftRuneArticle = new ServerCommon.Runes.RuneArticle();
        this.RightRuneArticle = new ServerCommon.Runes.RuneArticle();
    }

    /// <summary>
    /// Sends the equip request as [hero uidx taken from the icon's SelectHerouidx, item manidx,
    /// equipment type from the item table]; the reply goes through EquipItemNetDlg.
    /// </summary>
    private void EquipItemPopDlg()
    {
        List<object> list = new List<object>();
        Debug.Log("OpenedIcon : " + this.OpenedIcon);
        Debug.Log("OpenedIcon.GetComponent<IconManage>() : " + this.OpenedIcon.GetComponent<IconManage>());
        Debug.Log("OpenedIcon.GetComponent<IconManage>().SelectHerouidx : " + this.OpenedIcon.GetComponent<IconManage>().SelectHerouidx);
        list.Add(this.OpenedIcon.GetComponent<IconManage>().SelectHerouidx);
        list.Add(this.OpenedIcon.GetComponent<IconManage>().uidx);
        list.Add(TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).equiptype);
        NetworkCS.instance.Connect(PacketType.EquipRequestParameter, list, new delegateReceiveMessage(this.EquipItemNetDlg), false);
    }

    /// <summary>
    /// Closes the comparison and every popup, then asks to sell OpenedIcon's item showing its name
    /// and price; OK runs InvenSellItem and cancel runs CloseRightPop.
    /// </summary>
    private void SellItemPopDlg()
    {
        this.CloseRightPop();
        this.CloseLeftPop();
        PopupManager.instance.RemoveAllPops();
        string text = SSLocalization.Format("heroEquip", 13, new object[]
        {
            TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).names,
            TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).sellprice
        });
        PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.InvenSellItem), new delegatePopupMessage(this.CloseRightPop), default(UnityEngine.Vector3), 3f);
    }

    /// <summary>
    /// Sends a one-element sell request with OpenedIcon's item id. Outside batch mode the reply
    /// goes to ItemSellReceive.
    /// </summary>
    private void InvenSellItem()
    {
        List<object> list = new List<object>();
        list.Add(this.OpenedIcon.GetComponent<IconManage>().uidx);
        NetworkCS.instance.Connect(PacketType.SellItemRequestParameter, list, new delegateReceiveMessage(this.SellItemNetDlg), false);
    }

    /// <summary>
    /// Stores the equip reply and raises the flag EquipItemReceive polls.
    /// </summary>
    private void EquipItemNetDlg(ref string obj)
    {
        this.EquipResultdata = JsonConvert.DeserializeObject<EquipResultParameter>(obj);
        this.bEquipItemReceive = true;
    }

    /// <summary>
    /// Stores the sell reply; BatchMode at the moment of arrival decides whether the single or the
    /// batch handler applies it.
    /// </summary>
    private void SellItemNetDlg(ref string obj)
    {
        this.SellItemResultData = JsonConvert.DeserializeObject<SellItemResultParameter>(obj);
        if (!this.BatchMode)
        {
            this.bItemSellReceive = true;
        }
        else
        {
            this.bBatchSellReceive = true;
        }
    }

    /// <summary>
    /// Applies a single item sale: removes each erased item from the lobby list by manidx, closes
    /// the right side, destroys OpenedIcon and rewrites the count label. List.Remove returns false
    /// without throwing when Find found nothing, so an id the client does not hold is skipped.
    /// </summary>
    private void ItemSellReceive()
    {
        if (this.bItemSellReceive)
        {
            this.bItemSellReceive = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            foreach (ItemArticle current in this.SellItemResultData.eraseditems)
            {
                long manidx = current.manidx;
                this._uiController.GetEnterLobby.items.Remove(this._uiController.GetEnterLobby.items.Find((EquipItemContext _row) => _row.manidx == manidx));
            }
            for (int i = 0; i < this.HeroIconList.Count; i++)
            {
                if (this.HeroIconList[i].uidx == this.uidx)
                {
                    this.HeroIconList.Remove(this.OpenedIcon.GetComponent<IconManage>());
                    break;
                }
            }
            this.CloseRightPop();
            NGUITools.Destroy(this.OpenedIcon);
            this.SquadListLabel.text = this._uiController.GetEnterLobby.items.Count + "/" + this._uiController.GetEnterLobby.itemMaxCapacity;
            // The grid is repositioned at once so the gap left by the destroyed icon closes.
            this.ListGrid[(int)this.SelectedTab].Reposition();
        }
    }

    /// <summary>
    /// Applies a batch sale of runes or items, then shows the gold income popup and leaves batch
    /// mode.
    /// </summary>
    private void BatchSellReceive()
    {
        if (this.bBatchSellReceive)
        {
            this.bBatchSellReceive = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            int count = 0;
            List<GameObject> list = new List<GameObject>();
            if (this.SelectedTab == EquipMenu.RUNE)
            {
                // Runes sold according to donelist are dropped from the lobby list; the rune icons
                // destroyed are the client's SelectedItem, each found in grid 4 by uidx with
                // inactive icons included.
                foreach (long current in SellRuneResultData.donelist)
                {
                    long runeUidx = current;
                    ServerCommon.Runes.RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle row) => row.MANIDX == runeUidx);
                    if (this._uiController.GetEnterLobby.runes.Contains(runeArticle))
                    {
                        this._uiController.GetEnterLobby.runes.Remove(this._uiController.GetEnterLobby.runes.Find((RuneArticle _row) => _row.MANIDX == runeUidx));
                    }
                }
                for (int i = 0; i < this.SelectedItem.Count; i++)
                {
                    long uidx = this.SelectedItem[i].uidx;
                    IconManage[] componentsInChildren2 = this.ListGrid[4].GetComponentsInChildren<IconManage>(true);
                    GameObject gameObject = null;
                    for (int j = 0; j < componentsInChildren2.Length; j++)
                    {
                        if (componentsInChildren2[j].uidx == uidx)
                        {
                            gameObject = componentsInChildren2[j].gameObject;
                            break;
                        }
                    }
                    NGUITools.Destroy(gameObject);
                }
                // incomeGold from the reply is the amount shown in the income popup; the reply
                // field is then set to null.
                count = SellRuneResultData.incomeGold;
                this.SquadListLabel.text = this._uiController.GetEnterLobby.runes.Count + "/" + this._uiController.GetEnterLobby.runeMaxCapacity;
                this.SellRuneResultData = null;
            }
            else
            {
                // Items erased according to eraseditems are dropped from the lobby list; each
                // selected icon is found in HeroIconList by uidxstring, removed from it and
                // destroyed.
                foreach (ItemArticle current2 in this.SellItemResultData.eraseditems)
                {
                    ItemArticle _item = current2;
                    EquipItemContext itemArticle = this._uiController.GetEnterLobby.items.Find((EquipItemContext row) => row.manidx == _item.manidx);
                    if (this._uiController.GetEnterLobby.items.Contains(itemArticle))
                    {
                        this._uiController.GetEnterLobby.items.Remove(this._uiController.GetEnterLobby.items.Find((EquipItemContext _row) => _row.manidx == _item.manidx));
                    }
                }
                for (int k = 0; k < this.SelectedItem.Count; k++)
                {
                    string id = this.SelectedItem[k].uidxstring;
                    GameObject gameObject = this.HeroIconList.Find((IconManage row) => row.uidxstring == id).gameObject;
                    ServerCommon.DataTables.EquipItemAbility equipItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(this.SelectedItem[k].idx);
                    this.HeroIconList.Remove(this.SelectedItem[k]);
                    NGUITools.Destroy(gameObject);
                }
                count = this.SellItemResultData.incomeGold;
                this.SquadListLabel.text = this._uiController.GetEnterLobby.items.Count + "/" + this._uiController.GetEnterLobby.itemMaxCapacity;
                this.SellItemResultData = null;
            }
            // The grid is repositioned before the popup and the reset of the remaining icons.
            this.ListGrid[(int)this.SelectedTab].Reposition();
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroEquip", 32, new object[]
            {
                count
            }), null, null, default(UnityEngine.Vector3), 3f);
            // The remaining icons lose their selection and get the "BlackPlane" sprite;
            // hideInactive is off meanwhile so inactive icons are reset too.
            this.SelectedItem.Clear();
            this.ListGrid[(int)this.SelectedTab].hideInactive = false;
            List<UnityEngine.Transform> childList = this.ListGrid[(int)this.SelectedTab].GetChildList();
            for (int l = 0; l < childList.Count; l++)
            {
                ((UnityEngine.Component)childList[l]).GetComponent<UISprite>().spriteName = "BlackPlane";
                ((UnityEngine.Component)childList[l]).GetComponent<IconManage>().SetIsSelect(false);
            }
            this.ListGrid[(int)this.SelectedTab].hideInactive = true;
            // Leaves batch mode, which also swaps the buttons back.
            this.BatchCancelDlg();
        }
    }

    /// <summary>
    /// Applies an equip: updates the hero's slots, removes the item from the lobby list and from
    /// the grid, returns any replaced item to the list and refreshes order, stats and count.
    /// </summary>
    private void EquipItemReceive()
    {
        if (this.bEquipItemReceive)
        {
            this.bEquipItemReceive = false;
            // Popups are closed before the error check, so the screen is left without popups on
            // failure as well.
            this.CloseRightPop();
            this.CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            this.SetHeroItems(this.EquipResultdata.postheroinfo.wpn, this.EquipResultdata.postheroinfo.amr, this.EquipResultdata.postheroinfo.asr1, this.EquipResultdata.postheroinfo.sprt1, this.EquipResultdata.postheroinfo.sprt2);
            this._uiController.GetEnterLobby.items.Remove(this._uiController.GetEnterLobby.items.Find((EquipItemContext _row) => _row.manidx == this.OpenedIcon.GetComponent<IconManage>().uidx));
            for (int i = 0; i < this.HeroIconList.Count; i++)
            {
                if (this.HeroIconList[i].SelectHerouidx == this.uidx)
                {
                    this.HeroIconList.Remove(this.OpenedIcon.GetComponent<IconManage>());
                    break;
                }
            }
            NGUITools.Destroy(this.OpenedIcon);
            // A nonzero idx means the slot held an item, which now returns to the list in the grid
            // of the newly equipped item's category, as both share one slot type.
            if (this.EquipResultdata.itemslotinfo.idx != 0)
            {
                EquipCategory category = TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).equiptype;
                this.AddIcons(this.EquipResultdata.itemslotinfo, category);
            }
            // Sort rebuilds the name keys of the current grid, CalcAbilities updates the stat
            // labels, and repositionNow asks NGUI to lay the grid out again on its next update.
            this.Sort();
            this.CalcAbilities();
            this.SquadListLabel.text = this._uiController.GetEnterLobby.items.Count + "/" + this._uiController.GetEnterLobby.itemMaxCapacity;
            this.ListGrid[(int)this.SelectedTab].repositionNow = true;
        }
    }

    /// <summary>
    /// Fills the stat labels as "base(+bonus)" and colours each by the sign of the sum of the buffs
    /// that touch that stat. For example a team buff AddAtkPow of 10 with every other term 0 gives
    /// 10, above 0, so the attack value gets the first colour tag; below 0 gets the second; 0 gets
    /// no tag.
    /// </summary>
    public void CalcAbilities()
    {
        CombatUnitAbilities minBaseAbilities = new CombatUnitAbilities();
        CombatUnitAbilities economyBonusAbilities = new CombatUnitAbilities();
        ServerCommon.DataTables.TeamBuffInfo teamBuffInfo = new ServerCommon.DataTables.TeamBuffInfo();
        ServerCommon.DataTables.RoleTypeBuffInfo roleTypeBuffInfo = new ServerCommon.DataTables.RoleTypeBuffInfo();
        teamBuffInfo = this._uiController.CharacterDetailsToHeroTeamBuff;
        roleTypeBuffInfo = this._uiController.CharacterDetailsToGradeTeamBuff;
        bool flag = false;
        // If this hero's idx is in the month-of-hero list, that entry's mods and abilities take
        // part in the sums and in GetAbilityEx; otherwise empty objects do.
        if (this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
        {
            for (int i = 0; i < this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
            {
                if (this.HeroData.idx == this._uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
                {
                    flag = true;
                    break;
                }
            }
        }
        ServerCommon.CombatUnitAbilityMods combatUnitAbilityMods = new ServerCommon.CombatUnitAbilityMods();
        ServerCommon.CombatUnitAbilities abilities = new ServerCommon.CombatUnitAbilities();
        if (flag)
        {
            if (this._uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
            {
                combatUnitAbilityMods = this._uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
            }
            if (this._uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
            {
                abilities = this._uiController.GetEnterLobby.monthOfHeroInfo.cua;
            }
        }
        CombatUnitAbilities minBonusAbilities = new CombatUnitAbilities();
        CombatUnitAbilityMods rangeBonusMods = new CombatUnitAbilityMods();
        CombatUnitAbilities rangeBonusAbilities = new CombatUnitAbilities();
        ServerCommon.DataTables.SupportPassiveBuff supportPassiveBuff = new ServerCommon.DataTables.SupportPassiveBuff();
        // num starts at 6 and becomes the hero's team slot minus one when the hero is in the team
        // in use; for example slotidx 3 gives 2.
        int num = 6;
        TeamSquadParameter.TeamNode teamNode = this._uiController.GetEnterLobby.teams[this._uiController.GetEnterLobby.usingTeamIdx].herolist.Find((TeamSquadParameter.TeamNode row) => row.hsidx == this.HeroData.manidx);
        if (teamNode != null)
        {
            num = teamNode.slotidx - 1;
        }
        float num2 = teamBuffInfo.IncRateAtkPow + teamBuffInfo.AddAtkPow + roleTypeBuffInfo.IncRateAtkPow + roleTypeBuffInfo.AddAtkPow + combatUnitAbilityMods.atkPWRate + abilities.atkPW;
        float num3 = teamBuffInfo.IncRateDefPow + teamBuffInfo.AddDefPow + roleTypeBuffInfo.IncRateDefPow + roleTypeBuffInfo.AddDefPow + combatUnitAbilityMods.defPWRate + abilities.defPW;
        float num4 = teamBuffInfo.IncRateMaxHP + teamBuffInfo.AddMaxLife + roleTypeBuffInfo.IncRateMaxHP + roleTypeBuffInfo.AddMaxLife + combatUnitAbilityMods.maxHPRate + abilities.maxHp;
        int num5 = teamBuffInfo.AddAtkSpd + roleTypeBuffInfo.AddAtkSpd + abilities.atkSPD;
        int num6 = teamBuffInfo.AddMovSpd + roleTypeBuffInfo.AddMovSpd + abilities.movSPD;
        int num7 = teamBuffInfo.AddCriChance + roleTypeBuffInfo.AddCriChance + abilities.criC;
        CombatUnitAbilities combatUnitAbilities = new CombatUnitAbilities();
        // The label text comes from minBaseAbilities and economyBonusAbilities as they stand after
        // GetAbilityEx, which is passed them with the hero, its buffs, the item and set tables,
        // the lobby runes and the costume list.
        TableManagerCS.instance.HeroTable.GetAbilityEx(this.HeroData, minBaseAbilities, economyBonusAbilities, teamBuffInfo, roleTypeBuffInfo, combatUnitAbilityMods, abilities, minBonusAbilities, rangeBonusMods, combatUnitAbilities, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, this._uiController.GetEnterLobby.runes, rangeBonusAbilities, supportPassiveBuff, this._uiController.GetEnterLobby.costumeList, null, null, null, null, 0);
        CostumeStatDesc costumeAbility = TableManagerCS.instance.HeroTable.GetCostumeAbility(this.HeroData, this._uiController.GetEnterLobby.costumeList);
        // The costume stats and the combined abilities are added to the sign sums only; they do
        // not appear in the label text.
        num2 += combatUnitAbilities.atkPW + costumeAbility.atkRate;
        num3 += combatUnitAbilities.defPW + costumeAbility.defRate;
        num4 += combatUnitAbilities.maxHp + costumeAbility.hpRate;
        num5 += combatUnitAbilities.atkSPD + costumeAbility.atkSPD;
        num6 += combatUnitAbilities.movSPD + costumeAbility.movSPD;
        num7 += combatUnitAbilities.criC;
        // With positive sum, base 120 and bonus 30 the attack label reads "[A0FF30]120[-](+30)";
        // [-] ends the colour tag so the bonus uses the label's own colour.
        if (num2 > 0)
        {
            this.Attack.text = string.Concat(new object[]
            {
                "[A0FF30]",
                minBaseAbilities.atkPW,
                "[-](+",
                economyBonusAbilities.atkPW,
                ")"
            });
        }
        else if (num2 < 0)
        {
            this.Attack.text = string.Concat(new object[]
            {
                "[BF1915]",
                minBaseAbilities.atkPW,
                "[-](+",
                economyBonusAbilities.atkPW,
                ")"
            });
        }
        else
        {
            this.Attack.text = string.Concat(new object[]
            {
                minBaseAbilities.atkPW,
                "(+",
                economyBonusAbilities.atkPW,
                ")"
            });
        }
        if (num3 > 0)
        {
            this.Defence.text = string.Concat(new object[]
            {
                "[A0FF30]",
                minBaseAbilities.defPW,
                "[-](+",
                economyBonusAbilities.defPW,
                ")"
            });
        }
        else if (num3 < 0)
        {
            this.Defence.text = string.Concat(new object[]
            {
                "[BF1915]",
                minBaseAbilities.defPW,
                "[-](+",
                economyBonusAbilities.defPW,
                ")"
            });
        }
        else
        {
            this.Defence.text = string.Concat(new object[]
            {
                minBaseAbilities.defPW,
                "(+",
                economyBonusAbilities.defPW,
                ")"
            });
        }
        if (num4 > 0)
        {
            this.HP.text = string.Concat(new object[]
            {
                "[A0FF30]",
                minBaseAbilities.maxHp,
                "[-](+",
                economyBonusAbilities.maxHp,
                ")"
            });
        }
        else if (num4 < 0)
        {
            this.HP.text = string.Concat(new object[]
            {
                "[BF1915]",
                minBaseAbilities.maxHp,
                "[-](+",
                economyBonusAbilities.maxHp,
                ")"
            });
        }
        else
        {
            this.HP.text = string.Concat(new object[]
            {
                minBaseAbilities.maxHp,
                "(+",
                economyBonusAbilities.maxHp,
                ")"
            });
        }
        if (num5 > 0)
        {
            this.AttackSpeed.text = string.Concat(new object[]
            {
                "[A0FF30]",
                minBaseAbilities.atkSPD,
                "[-](+",
                economyBonusAbilities.atkSPD,
                ")"
            });
        }
        else if (num5 < 0)
        {
            this.AttackSpeed.text = string.Concat(new object[]
            {
                "[BF1915]",
                minBaseAbilities.atkSPD,
                "[-](+",
                economyBonusAbilities.atkSPD,
                ")"
            });
        }
        else
        {
            this.AttackSpeed.text = string.Concat(new object[]
            {
                minBaseAbilities.atkSPD,
                "(+",
                economyBonusAbilities.atkSPD,
                ")"
            });
        }
        if (num6 > 0)
        {
            this.MoveSpeed.text = string.Concat(new object[]
            {
                "[A0FF30]",
                minBaseAbilities.movSPD,
                "[-](+",
                economyBonusAbilities.movSPD,
                ")"
            });
        }
        else if (num6 < 0)
        {
            this.MoveSpeed.text = string.Concat(new object[]
            {
                "[BF1915]",
                minBaseAbilities.movSPD,
                "[-](+",
                economyBonusAbilities.movSPD,
                ")"
            });
        }
        else
        {
            this.MoveSpeed.text = string.Concat(new object[]
            {
                minBaseAbilities.movSPD,
                "(+",
                economyBonusAbilities.movSPD,
                ")"
            });
        }
        // The critical chance label adds a percent sign after the closing parenthesis.
        if (num7 > 0)
        {
            this.CriChance.text = string.Concat(new object[]
            {
                "[A0FF30]",
                minBaseAbilities.criC,
                "[-](+",
                economyBonusAbilities.criC,
                ")%"
            });
        }
        else if (num7 < 0)
        {
            this.CriChance.text = string.Concat(new object[]
            {
                "[BF1915]",
                minBaseAbilities.criC,
                "[-](+",
                economyBonusAbilities.criC,
                ")"
            });
        }
        else
        {
            this.CriChance.text = string.Concat(new object[]
            {
                minBaseAbilities.criC,
                "(+",
                economyBonusAbilities.criC,
                ")%"
            });
        }
        // The bonus is compared as serialized JSON text with the previous one; on a change the
        // effect is switched off and on to restart it, and the new text is kept.
        if (JsonConvert.SerializeObject(economyBonusAbilities) != this.itemstattmp)
        {
            this.EquipEffect.SetActive(false);
            this.EquipEffect.SetActive(true);
            this.itemstattmp = JsonConvert.SerializeObject(economyBonusAbilities);
        }
    }

    public void SetHeroSkill()
    {
    }

    /// <summary>
    /// Builds the tooltip text as the title on one line and the explanation on the next, each after
    /// its own colour tag that the NGUI label reads.
    /// </summary>
    private void SetDetailText(string _title, string _explain)
    {
        string text = string.Empty;
        text = text + "[F83C4E]" + _title + "\n";
        text = text + "[EEE9E0]" + _explain;
        this.DetailText.text = text;
    }

    /// <summary>
    /// Shows a skill tooltip. The button's name picks the skill: "1" for primary and "2" for
    /// secondary, and a hero whose table value for that kind is 0 shows nothing. The tooltip is
    /// moved under the button, placed at world origin, and its scale and position tweens restart
    /// from the beginning.
    /// </summary>
    private void SkillBtn(GameObject obj)
    {
        int num = int.Parse(obj.transform.name);
        if (TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroData.idx).skillprimary == 0 && num == 1)
        {
            return;
        }
        if (TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroData.idx).skillsecondary == 0 && num == 2)
        {
            return;
        }
        ServerCommon.DataTables.SkillDesc skillDesc = null;
        ServerCommon.DataTables.SkillOptionDesc skillOptionDesc = null;
        if (num == 1)
        {
            TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroData.idx).skillprimary, ref skillDesc, ref skillOptionDesc);
        }
        else if (num == 2)
        {
            TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(this.HeroData.idx).skillsecondary, ref skillDesc, ref skillOptionDesc);
        }
        this.SetDetailText(skillDesc.skillname, skillDesc.explain);
        this.DetailTextObject.transform.parent = obj.transform;
        this.DetailTextObject.transform.position = new UnityEngine.Vector3(0f, 0f, 0f);
        this.DetailTextObject.SetActive(true);
        this.DetailTextObject.GetComponent<TweenScale>().to = new UnityEngine.Vector3(1f, 1f, 1f);
        this.DetailTextObject.GetComponent<TweenScale>().ResetToBeginning();
        this.DetailTextObject.GetComponent<TweenScale>().PlayForward();
        this.DetailTextObject.GetComponent<TweenPosition>().ResetToBeginning();
        this.DetailTextObject.GetComponent<TweenPosition>().PlayForward();
    }

    public void CloseToolTip()
    {
        this.DetailTextObject.SetActive(false);
    }

    /// <summary>
    /// Creates one list icon for an item coming back from a slot, in the grid given by the
    /// category's numeric value, and registers it in HeroIconList and with the controller through
    /// GetEquipItem. The count label is then rewritten and the grid marked for repositioning.
    /// </summary>
    public void AddIcons(EquipItemContext data, EquipCategory cat)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(Resmanager.Load("UI/Icon/IconD", "prefab")) as GameObject;
        gameObject.transform.parent = this.ListGrid[(int)cat].transform;
        gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        this.HeroIconList.Add(gameObject.GetComponent<IconManage>());
        gameObject.GetComponent<IconManage>().SelectHerouidx = this.uidx;
        gameObject.GetComponent<IconManage>().uidx = data.manidx;
        gameObject.GetComponent<IconManage>().uidxstring = data.manidx.ToString();
        gameObject.GetComponent<IconManage>().SetIconLabel(data.idx, 0f);
        gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.SelectEquipIcon)));
        this._uiController.GetEquipItem(data);
        this.SquadListLabel.text = this._uiController.GetEnterLobby.items.Count + "/" + this._uiController.GetEnterLobby.itemMaxCapacity;
        this.ListGrid[(int)cat].repositionNow = true;
    }

    public void DeleteIcons(long _targetid)
    {
        IconManage[] componentsInChildren = this.ListGrid[(int)this.SelectedTab].GetComponentsInChildren<IconManage>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
        }
    }

    /// <summary>
    /// Switches to the team management screen and hands it the stored hero list. The controller
    /// gets the received object itself, while ServerHeroList gets a copy made by a JSON round trip,
    /// so the two do not share objects.
    /// </summary>
    private void TeamManagementReceive()
    {
        if (this.bTeamManagementReceive)
        {
            this.bTeamManagementReceive = false;
            this._uiController.ChangeUI(UIState.TeamManagement, null, false);
            TeamManagement component = this._uiController.CurStateObject.GetComponent<TeamManagement>();
            component._uiController.GetHeroList = this.GetHeroList;
            string value = JsonConvert.SerializeObject(this.GetHeroList);
            component.ServerHeroList = JsonConvert.DeserializeObject<GetHeroListResultParameter>(value);
            component.SetIcons();
            component.SortGrade2();
        }
    }

    public void BackBtn()
    {
        this._uiController.PopUI();
    }

    /// <summary>
    /// Stores the hero list reply and raises the flag TeamManagementReceive polls.
    /// </summary>
    private void TeamManagementDlg(ref string obj)
    {
        this.GetHeroList = JsonConvert.DeserializeObject<GetHeroListResultParameter>(obj);
        this.bTeamManagementReceive = true;
    }

    /// <summary>
    /// Puts the hero's equipped items into EquipItem, the slot icons, the star sprite and HeroData.
    /// Writing them to HeroData matters because CalcAbilities passes HeroData to GetAbilityEx.
    /// </summary>
    public void SetHeroItems(EquipItemContext weaItem, EquipItemContext armItem, EquipItemContext accItem, int sp1, int sp2)
    {
        // The hero's slots hold the equipped items (null when empty); the icons work on their table idx.
        int wea = (weaItem != null) ? weaItem.idx : 0;
        int arm = (armItem != null) ? armItem.idx : 0;
        int acc = (accItem != null) ? accItem.idx : 0;
        this.EquipItem[0] = wea;
        this.EquipItem[1] = arm;
        this.EquipItem[2] = acc;
        if (wea != 0)
        {
            // A filled slot shows its item; an empty one shows the placeholder for its slot type.
            this.EquipIcon[0].SetIconLabel(wea, 0f);
        }
        else
        {
            this.EquipIcon[0].SetIconLabel(ItemIconType.Weapon);
        }
        if (arm != 0)
        {
            this.EquipIcon[1].SetIconLabel(arm, 0f);
        }
        else
        {
            this.EquipIcon[1].SetIconLabel(ItemIconType.Armor);
        }
        if (acc != 0)
        {
            this.EquipIcon[2].SetIconLabel(acc, 0f);
        }
        else
        {
            this.EquipIcon[2].SetIconLabel(ItemIconType.Acc);
        }
        // The star sprite name is the hero's grade followed by "_star", for example grade 5 gives
        // "5_star"; MakePixelPerfect then sizes it to the sprite's own size.
        this.LeftStars.spriteName = TableManagerCS.instance.HeroTable.GetGrade(this.idx) + "_star";
        this.LeftStars.MakePixelPerfect();
        this.HeroData.wpn = weaItem;
        this.HeroData.amr = armItem;
        this.HeroData.asr1 = accItem;
        this.HeroData.sprt1 = sp1;
        this.HeroData.sprt2 = sp2;
    }

    /// <summary>
    /// Sets all three rune slot icons to the empty look; EquipRuneIcon must already be filled by
    /// SetEquipRuneIcon.
    /// </summary>
    public void SetEquipRuneIcons()
    {
        for (int i = 0; i < this.EquipRuneIcon.Length; i++)
        {
            this.EquipRuneIcon[i].SetNoneRuneIcon();
        }
    }

    private void OpenLeftPop()
    {
        this.LeftBack.SetActive(true);
    }

    /// <summary>
    /// Hides the left background and clears the comparison text on every open ITEM popup by passing
    /// null.
    /// </summary>
    public void CloseLeftPop()
    {
        this.LeftBack.SetActive(false);
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.ITEM)
            {
                PopupManager.CurrentPops[i].UpdateItemText(null);
            }
        }
    }

    /// <summary>
    /// Opens the right side for the clicked list item and highlights the equipped slot of its type.
    /// During the equip tutorial OpenedIcon is looked up in HeroIconList by the clicked icon's
    /// uidxstring instead of being the clicked object itself.
    /// </summary>
    public void OpenRightPop()
    {
        if (TutorialManager.instance.CurrentTutorial == TutorialID.Equip)
        {
            string idstring = UIEventTrigger.current.GetComponent<IconManage>().uidxstring;
            this.OpenedIcon = this.HeroIconList.Find((IconManage row) => row.uidxstring == idstring).gameObject;
        }
        else
        {
            this.OpenedIcon = UIEventTrigger.current.gameObject;
        }
        this.RightBackHandle(true);
        EquipCategory equiptype = TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).equiptype;
        // Category to slot: Weapon 0, Armor 1, Accessary 2, SprtGemstone 3; any other category
        // keeps 99, which matches no overlay, so every slot is covered.
        int num = 99;
        if (equiptype == EquipCategory.Weapon)
        {
            num = 0;
        }
        else if (equiptype == EquipCategory.Armor)
        {
            num = 1;
        }
        else if (equiptype == EquipCategory.Accessary)
        {
            num = 2;
        }
        else if (equiptype == EquipCategory.SprtGemstone)
        {
            num = 3;
        }
        // The matching slot's overlay is hidden and its parent's TweenScale enabled; each other
        // slot keeps its overlay, a 0.9 scale and a disabled tween.
        for (int i = 0; i < this.IconBlock.Count; i++)
        {
            if (i == num)
            {
                ((UnityEngine.Component)this.IconBlock[i]).gameObject.SetActive(false);
                ((TweenScale)((UnityEngine.Component)this.IconBlock[i].transform.parent).GetComponent<TweenScale>()).enabled = true;
            }
            else
            {
                ((UnityEngine.Component)this.IconBlock[i]).gameObject.SetActive(true);
                ((UnityEngine.Component)this.IconBlock[i].transform.parent).GetComponent<TweenScale>().transform.localScale = new UnityEngine.Vector3(0.9f, 0.9f, 1f);
                ((TweenScale)((UnityEngine.Component)this.IconBlock[i].transform.parent).GetComponent<TweenScale>()).enabled = false;
            }
        }
    }

    /// <summary>
    /// Hides the right background and puts every slot back to covered, 0.9 scale and no tween.
    /// </summary>
    public void CloseRightPop()
    {
        this.RightBackHandle(false);
        foreach (UISprite current in this.IconBlock)
        {
            ((UnityEngine.Component)current).gameObject.SetActive(false);
            ((UnityEngine.Component)current.transform.parent).GetComponent<TweenScale>().transform.localScale = new UnityEngine.Vector3(0.9f, 0.9f, 1f);
            ((TweenScale)((UnityEngine.Component)current.transform.parent).GetComponent<TweenScale>()).enabled = false;
        }
    }

    /// <summary>
    /// Close handler of the list item popup: also hides the left background and removes any
    /// equipped-item popup.
    /// </summary>
    public void CloseRightPop2()
    {
        this.CloseRightPop();
        this.LeftBack.SetActive(false);
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.ITEM2)
            {
                PopupManager.CurrentPops[i].RemovePop();
            }
        }
    }

    /// <summary>
    /// Hides the left background and, on each open list rune popup, clears the option comparison
    /// and sets the equip button label back to its plain text.
    /// </summary>
    public void CloseLeftRunePop()
    {
        this.LeftBack.SetActive(false);
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP)
            {
                PopupManager.CurrentPops[i].CompareRuneOptions(null, 0);
                Transform label = PopupManager.CurrentPops[i].transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)").FindChild("equip").FindChild("Label");
                ((UnityEngine.Component)label).GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 40, new object[0]);
            }
        }
    }

    /// <summary>
    /// Close handler of the list rune popup: hides both backgrounds and removes the equipped rune
    /// popup.
    /// </summary>
    public void CloseRightRunePop()
    {
        this.RightBackHandle(false);
        this.LeftBack.SetActive(false);
        for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
        {
            if (PopupManager.CurrentPops[i]._PType == PopupType.RUNEPOP2)
            {
                PopupManager.CurrentPops[i].RemovePop();
            }
        }
    }

    /// <summary>
    /// Hides both backgrounds without touching any popup.
    /// </summary>
    public void CloseRightRunePop2()
    {
        this.RightBackHandle(false);
        this.LeftBack.SetActive(false);
    }

    /// <summary>
    /// Changes the UI state first, so CurStateObject is the fusion screen when its RuneChange
    /// component receives the rune.
    /// </summary>
    public void SelectOpenRuneFusion(ServerCommon.Runes.RuneArticle rune)
    {
        _uiController.ChangeUI(UIState.RuneFusion, null, false);
        _uiController.RuneChangeState = UIState.RuneFusion;
        _uiController.CurStateObject.GetComponent<RuneChange>().SetSelectRune(rune);
    }

    /// <summary>
    /// Same order as SelectOpenRuneFusion, with the change state.
    /// </summary>
    public void SelectOpenRuneChange(ServerCommon.Runes.RuneArticle rune)
    {
        _uiController.ChangeUI(UIState.RuneChange, null, false);
        _uiController.RuneChangeState = UIState.RuneChange;
        _uiController.CurStateObject.GetComponent<RuneChange>().SetSelectRune(rune);
    }

    /// <summary>
    /// Opens the list rune popup for a candidate and, when an equipped rune has the same main
    /// option, the equipped rune on the left for comparison.
    /// </summary>
    public void OpenRightRunePop(ServerCommon.Runes.RuneArticle rune)
    {
        string mainOpt = string.Empty;
        // When several options are in group 1, the last one decides the main option.
        for (int i = 0; i < rune.optionList.Count; i++)
        {
            if (rune.optionList[i].optgroupno == 1)
            {
                string[] array = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[i].optidx).explains.ToString().Split(new char[]
                {
                    '■'
                });
                mainOpt = array[0];
            }
        }
        // An open equipped rune popup with a different main option is removed along with the left
        // side.
        if (PopupManager.CurrentPops.Count > 0)
        {
            for (int j = 0; j < PopupManager.CurrentPops.Count; j++)
            {
                if (PopupManager.CurrentPops[j]._PType == PopupType.RUNEPOP2 && PopupManager.CurrentPops[j].GetRuneMainOpt() != mainOpt)
                {
                    PopupManager.CurrentPops[j].RemovePop();
                    this.CloseLeftRunePop();
                }
            }
        }
        // num is the one-based slot whose main option equals the candidate's, the last match
        // winning, or 0 for none; for example a match with EquipRuneMainOpt[2] gives 3, and
        // EquipRune[2]'s rune opens on the left.
        int num = 0;
        for (int k = 0; k < this.EquipRuneMainOpt.Length; k++)
        {
            if (this.EquipRuneMainOpt[k] == mainOpt)
            {
                num = k + 1;
            }
        }
        this.RightBackHandle(true);
        // The popup's buttons sell, equip, open the change screen, open the fusion screen, or
        // close the right side.
        PopupManager.instance.MakeRunePopup(PopupType.RUNEPOP, rune, this.HeroData.idx, new delegatePopupMessage(this.SellRunePopDlg), new delegatePopupMessage(this.EquipRunePopDlg), delegate
        {
            this.SelectOpenRuneChange(rune);
        }, delegate
        {
            this.SelectOpenRuneFusion(rune);
        }, new delegatePopupMessage(this.CloseRightRunePop), true);
        if (num != 0)
        {
            this.LeftRuneArticle = this.FindRuneArticle(this.EquipRune[num - 1]);
            this.OpenLeftRunePop(this.LeftRuneArticle);
        }
    }

    /// <summary>
    /// Opens an equipped rune on the left; null does nothing.
    /// </summary>
    public void OpenLeftRunePop(ServerCommon.Runes.RuneArticle rune)
    {
        if (rune == null)
        {
            return;
        }
        ServerCommon.Runes.RuneSlotDesc runeSlotDesc = this.FindRuneSlotDesc(rune);
        // A rune not in this hero's slots but equipped elsewhere still opens, offering only
        // unequip; a rune equipped nowhere opens nothing.
        if (runeSlotDesc == null)
        {
            if (rune.primeInfo.equip_runeslot_manidx != 0L)
            {
                this.LeftBack.SetActive(true);
                PopupManager.instance.MakeRunePopup(PopupType.RUNEPOP2, rune, this.HeroData.idx, null, new delegatePopupMessage(this.UnEquipRuneBtnDlg), null, null, new delegatePopupMessage(this.CloseLeftRunePop), true);
            }
            return;
        }
        string mainOpt = string.Empty;
        for (int i = 0; i < rune.optionList.Count; i++)
        {
            if (rune.optionList[i].optgroupno == 1)
            {
                string[] array = TableManagerCS.instance.RuneTable.FindOptRules(rune.optionList[i].optidx).explains.ToString().Split(new char[]
                {
                    '■'
                });
                mainOpt = array[0];
            }
        }
        this.LeftBack.SetActive(true);
        PopupManager.instance.MakeRunePopup(PopupType.RUNEPOP2, rune, this.HeroData.idx, null, new delegatePopupMessage(this.UnEquipRuneBtnDlg), null, null, new delegatePopupMessage(this.CloseLeftRunePop), true);
        // Open list rune popups with a different main option are closed; one with the same main
        // option compares its options with this rune.
        if (PopupManager.CurrentPops.Count > 0)
        {
            for (int j = 0; j < PopupManager.CurrentPops.Count; j++)
            {
                if (PopupManager.CurrentPops[j]._PType == PopupType.RUNEPOP)
                {
                    if (PopupManager.CurrentPops[j].GetRuneMainOpt() != mainOpt)
                    {
                        PopupManager.CurrentPops[j].RemovePop();
                        this.CloseRightRunePop2();
                    }
                    else
                    {
                        PopupManager.CurrentPops[j].CompareRuneOptions(rune, this.HeroData.idx);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the equipped weapon popup on the left, unless the slot is empty or batch mode is on.
    /// </summary>
    public void WeaponBtn()
    {
        if (this.EquipItem[0] == 0 || this.BatchMode)
        {
            return;
        }
        this.SelectedSlot = EquipSlot.Weapon;
        this.OpenedIcon = UIEventTrigger.current.gameObject;
        // The popup offers unequip through UnEquipBtnDlg, and sell, which closes everything and
        // asks for confirmation with the weapon's name and price, then runs SellMaterialBtnDlg for
        // SelectedSlot.
        PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, new delegatePopupMessage(this.UnEquipBtnDlg), delegate
        {
            this.CloseRightPop();
            this.CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            string text = SSLocalization.Format("heroEquip", 13, new object[]
            {
                TableManagerCS.instance.EquipItemTable.FindAbility(this.EquipItem[0]).names,
                TableManagerCS.instance.EquipItemTable.FindAbility(this.EquipItem[0]).sellprice
            });
            PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.SellMaterialBtnDlg), new delegatePopupMessage(this.CloseLeftPop), default(UnityEngine.Vector3), 3f);
        }, new delegatePopupMessage(this.CloseLeftPop), this.EquipItem[0], PopupItemSubType.EQUIPED);
        this.OpenLeftPop();
    }

    /// <summary>
    /// Same as WeaponBtn for the armor slot, EquipItem[1].
    /// </summary>
    public void ArmorBtn()
    {
        if (this.EquipItem[1] == 0 || this.BatchMode)
        {
            return;
        }
        this.SelectedSlot = EquipSlot.Armor;
        this.OpenedIcon = UIEventTrigger.current.gameObject;
        PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, new delegatePopupMessage(this.UnEquipBtnDlg), delegate
        {
            this.CloseRightPop();
            this.CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            string text = SSLocalization.Format("heroEquip", 13, new object[]
            {
                TableManagerCS.instance.EquipItemTable.FindAbility(this.EquipItem[1]).names,
                TableManagerCS.instance.EquipItemTable.FindAbility(this.EquipItem[1]).sellprice
            });
            PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.SellMaterialBtnDlg), new delegatePopupMessage(this.CloseLeftPop), default(UnityEngine.Vector3), 3f);
        }, new delegatePopupMessage(this.CloseLeftPop), this.EquipItem[1], PopupItemSubType.EQUIPED);
        this.OpenLeftPop();
    }

    /// <summary>
    /// Same as WeaponBtn for the accessory slot, EquipItem[2].
    /// </summary>
    public void Acc1Btn()
    {
        if (this.EquipItem[2] == 0 || this.BatchMode)
        {
            return;
        }
        this.SelectedSlot = EquipSlot.Accessary;
        this.OpenedIcon = UIEventTrigger.current.gameObject;
        PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, new delegatePopupMessage(this.UnEquipBtnDlg), delegate
        {
            this.CloseRightPop();
            this.CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            string text = SSLocalization.Format("heroEquip", 13, new object[]
            {
                TableManagerCS.instance.EquipItemTable.FindAbility(this.EquipItem[2]).names,
                TableManagerCS.instance.EquipItemTable.FindAbility(this.EquipItem[2]).sellprice
            });
            PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.SellMaterialBtnDlg), new delegatePopupMessage(this.CloseLeftPop), default(UnityEngine.Vector3), 3f);
        }, new delegatePopupMessage(this.CloseLeftPop), this.EquipItem[2], PopupItemSubType.EQUIPED);
        this.OpenLeftPop();
    }

    /// <summary>
    /// First gemstone slot; the item idx comes from HeroData.sprt1 rather than EquipItem, and
    /// OpenedIcon is left as it was.
    /// </summary>
    public void Acc2Btn()
    {
        if (this.HeroData.sprt1 == 0 || this.BatchMode)
        {
            return;
        }
        this.SelectedSlot = EquipSlot.Sprt_Gem1;
        PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, new delegatePopupMessage(this.UnEquipBtnDlg), delegate
        {
            this.CloseRightPop();
            this.CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            string text = SSLocalization.Format("heroEquip", 13, new object[]
            {
                TableManagerCS.instance.EquipItemTable.FindAbility(this.HeroData.sprt1).names,
                TableManagerCS.instance.EquipItemTable.FindAbility(this.HeroData.sprt1).sellprice
            });
            PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.SellMaterialBtnDlg), new delegatePopupMessage(this.CloseLeftPop), default(UnityEngine.Vector3), 3f);
        }, new delegatePopupMessage(this.CloseLeftPop), this.HeroData.sprt1, PopupItemSubType.EQUIPED);
        this.OpenLeftPop();
    }

    /// <summary>
    /// Second gemstone slot, read from HeroData.sprt2; OpenedIcon is left as it was.
    /// </summary>
    public void Acc3Btn()
    {
        if (this.HeroData.sprt2 == 0 || this.BatchMode)
        {
            return;
        }
        this.SelectedSlot = EquipSlot.Sprt_Gem2;
        PopupManager.instance.MakeItemPopup(PopupType.ITEM2, string.Empty, new delegatePopupMessage(this.UnEquipBtnDlg), delegate
        {
            this.CloseRightPop();
            this.CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            string text = SSLocalization.Format("heroEquip", 13, new object[]
            {
                TableManagerCS.instance.EquipItemTable.FindAbility(this.HeroData.sprt2).names,
                TableManagerCS.instance.EquipItemTable.FindAbility(this.HeroData.sprt2).sellprice
            });
            PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.SellMaterialBtnDlg), new delegatePopupMessage(this.CloseLeftPop), default(UnityEngine.Vector3), 3f);
        }, new delegatePopupMessage(this.CloseLeftPop), this.HeroData.sprt2, PopupItemSubType.EQUIPED);
        this.OpenLeftPop();
    }

    /// <summary>
    /// The rune slot buttons pass one-based slot numbers to RuneSlotActive.
    /// </summary>
    public void RuneSlot1Btn()
    {
        this.RuneSlotActive(1);
    }

    public void RuneSlot2Btn()
    {
        this.RuneSlotActive(2);
    }

    public void RuneSlot3Btn()
    {
        this.RuneSlotActive(3);
    }

    /// <summary>
    /// Sends [hero uidx, SelectedSlot]; the reply goes through UnEquipNetDlg.
    /// </summary>
    private void UnEquipBtnDlg()
    {
        List<object> list = new List<object>();
        list.Add(this.uidx);
        list.Add(this.SelectedSlot);
        NetworkCS.instance.Connect(PacketType.UnEquipRequestParameter, list, new delegateReceiveMessage(this.UnEquipNetDlg), false);
    }

    private void UnEquipNetDlg(ref string p)
    {
        this.UnEquipData = JsonConvert.DeserializeObject<UnEquipResultParameter>(p);
        this.bUnEquipResultReceive = true;
    }

    /// <summary>
    /// Applies an unequip: reactivates the icons in the grid of OpenedIcon's category, updates the
    /// hero's slots, adds the removed item to the list from itemslotinfo, then refreshes stats,
    /// order and count.
    /// </summary>
    private void UnEquipReceive()
    {
        if (this.bUnEquipResultReceive)
        {
            this.bUnEquipResultReceive = false;
            this.CloseRightPop();
            this.CloseLeftPop();
            PopupManager.instance.RemoveAllPops();
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            ServerCommon.DataTables.EquipItemAbility equipItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx);
            UnityEngine.Transform transform = this.ListGrid[(int)equipItemAbility.equiptype].transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                ((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(true);
            }
            this.SetHeroItems(this.UnEquipData.postheroinfo.wpn, this.UnEquipData.postheroinfo.amr, this.UnEquipData.postheroinfo.asr1, this.UnEquipData.postheroinfo.sprt1, this.UnEquipData.postheroinfo.sprt2);
            this.AddIcons(this.UnEquipData.itemslotinfo, equipItemAbility.equiptype);
            this.CalcAbilities();
            this.Sort();
            this.SquadListLabel.text = this._uiController.GetEnterLobby.items.Count + "/" + this._uiController.GetEnterLobby.itemMaxCapacity;
        }
    }

    /// <summary>
    /// Asks to sell OpenedIcon's item; OK runs SellMaterialBtnDlg, which sells what is in
    /// SelectedSlot, and cancel closes the left side.
    /// </summary>
    private void SellEquippedItemBtnDlg()
    {
        string text = SSLocalization.Format("heroEquip", 13, new object[]
        {
            TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).names,
            TableManagerCS.instance.EquipItemTable.FindAbility(this.OpenedIcon.GetComponent<IconManage>().idx).sellprice
        });
        PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.SellMaterialBtnDlg), new delegatePopupMessage(this.CloseLeftPop), default(UnityEngine.Vector3), 3f);
    }

    /// <summary>
    /// Sends [hero uidx, SelectedSlot] as a sell-equipped request.
    /// </summary>
    private void SellMaterialBtnDlg()
    {
        List<object> list = new List<object>();
        list.Add(this.uidx);
        list.Add(this.SelectedSlot);
        NetworkCS.instance.Connect(PacketType.SellEquippedItemRequestParameter, list, new delegateReceiveMessage(this.SellEquippedItemNetDlg), false);
    }

    private void SellEquippedItemNetDlg(ref string p)
    {
        this.SellEquippedData = JsonConvert.DeserializeObject<SellEquippedItemResultParameter>(p);
        this.bSellEquippedItemReceive = true;
    }

    /// <summary>
    /// Applies a sale of an equipped item: closes popups, then on success takes the hero's slots
    /// from the reply and refreshes the stats; no list icon is added or removed.
    /// </summary>
    private void SellEquippedItemReceive()
    {
        if (this.bSellEquippedItemReceive)
        {
            this.CloseLeftPop();
            this.CloseRightPop();
            PopupManager.instance.RemoveAllPops();
            this.bSellEquippedItemReceive = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            this.SetHeroItems(this.SellEquippedData.postheroinfo.wpn, this.SellEquippedData.postheroinfo.amr, this.SellEquippedData.postheroinfo.asr1, this.SellEquippedData.postheroinfo.sprt1, this.SellEquippedData.postheroinfo.sprt2);
            this.CalcAbilities();
        }
    }

    /// <summary>
    /// Flips the category direction of the current grid and rebuilds every icon's name key, then
    /// sorts by name after a 0.1 second delay.
    /// </summary>
    public void SortLevel()
    {
        UnityEngine.Transform transform = this.ListGrid[(int)this.SelectedTab].transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            ((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(true);
        }
        IconManage[] componentsInChildren = this.ListGrid[(int)this.SelectedTab].GetComponentsInChildren<IconManage>();
        this.bSortLevelUptoDown[(int)this.SelectedTab] = !this.bSortLevelUptoDown[(int)this.SelectedTab];
        string equipA = string.Empty;
        string gradeA = string.Empty;
        string stateA = string.Empty;
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (this.bSortLevelUptoDown[(int)this.SelectedTab])
            {
                equipA = "_" + (int)TableManagerCS.instance.EquipItemTable.FindAbility(componentsInChildren[i].idx).equiptype;
            }
            else
            {
                equipA = "_" + (100 - (int)TableManagerCS.instance.EquipItemTable.FindAbility(componentsInChildren[i].idx).equiptype);
            }
            if (this.bSortGradeUptoDown[(int)this.SelectedTab])
            {
                gradeA = "_" + componentsInChildren[i].grade;
            }
            else
            {
                gradeA = "_" + (100 - componentsInChildren[i].grade);
            }
            if (componentsInChildren[i]._State == IconState.None)
            {
                stateA = "00_";
            }
            else
            {
                stateA = "01_";
            }
            // Key layout: state, grade part, category part, idx and uidx. For example an icon in
            // state None with grade 4 ascending and category value 1 descending is named
            // "00__4_99_" followed by its idx, "_" and its uidx; the trailing ids keep names
            // distinct.
            componentsInChildren[i].gameObject.name = string.Concat(new object[]
            {
                stateA,
                gradeA,
                equipA,
                "_",
                componentsInChildren[i].idx,
                "_",
                componentsInChildren[i].uidx
            });
        }
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().ResetPosition();
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().DisableSpring();
        // With Alphabetic sorting UIGrid orders children by name as text, so the key parts set the
        // order; the scroll view is reset first so the list starts at its top.
        this.ListGrid[(int)this.SelectedTab].sorting = UIGrid.Sorting.Alphabetic;
        base.StartCoroutine(this.RepositionIcon(0.1f));
    }

    /// <summary>
    /// Rebuilds the name keys of the current grid without flipping either direction, keeping the
    /// present order after icons are added or removed.
    /// </summary>
    public void Sort()
    {
        UnityEngine.Transform transform = this.ListGrid[(int)this.SelectedTab].transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            ((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(true);
        }
        IconManage[] componentsInChildren = this.ListGrid[(int)this.SelectedTab].GetComponentsInChildren<IconManage>();
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (this.bSortLevelUptoDown[(int)this.SelectedTab])
            {
                text = "_" + (int)TableManagerCS.instance.EquipItemTable.FindAbility(componentsInChildren[i].idx).equiptype;
            }
            else
            {
                text = "_" + (100 - (int)TableManagerCS.instance.EquipItemTable.FindAbility(componentsInChildren[i].idx).equiptype);
            }
            if (this.bSortGradeUptoDown[(int)this.SelectedTab])
            {
                text2 = "_" + componentsInChildren[i].grade;
            }
            else
            {
                text2 = "_" + (100 - componentsInChildren[i].grade);
            }
            if (componentsInChildren[i]._State == IconState.None)
            {
                text3 = "00_";
            }
            else
            {
                text3 = "01_";
            }
            componentsInChildren[i].gameObject.name = string.Concat(new object[]
            {
                text3,
                text2,
                text,
                "_",
                componentsInChildren[i].idx,
                "_",
                componentsInChildren[i].uidx
            });
        }
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().ResetPosition();
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().DisableSpring();
        this.ListGrid[(int)this.SelectedTab].sorting = UIGrid.Sorting.Alphabetic;
        base.StartCoroutine(this.RepositionIcon(0.1f));
    }

    /// <summary>
    /// Waits, then reactivates every child of the current grid and repositions it.
    /// </summary>
    private IEnumerator RepositionIcon(float sec)
    {
        yield return new WaitForSeconds(sec);
        UnityEngine.Transform _t = ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab]).transform;
        for (int i = 0; i < _t.childCount; i++)
        {
            ((UnityEngine.Component)_t.GetChild(i)).gameObject.SetActive(true);
        }
        this.ListGrid[(int)this.SelectedTab].Reposition();
    }

    /// <summary>
    /// Flips the grade direction of the current grid, rebuilds the keys, turns the arrow to the new
    /// direction and sorts after 0.1 seconds.
    /// </summary>
    public void SortGrade()
    {
        UnityEngine.Transform transform = this.ListGrid[(int)this.SelectedTab].transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            ((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(true);
        }
        IconManage[] objs = this.ListGrid[(int)this.SelectedTab].GetComponentsInChildren<IconManage>();
        this.bSortGradeUptoDown[(int)this.SelectedTab] = !this.bSortGradeUptoDown[(int)this.SelectedTab];
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;
        Debug.Log("objs.Length : " + objs.Length);
        for (int j = 0; j < objs.Length; j++)
        {
            if (this.bSortLevelUptoDown[(int)this.SelectedTab])
            {
                text = "_" + (int)TableManagerCS.instance.EquipItemTable.FindAbility(objs[j].idx).equiptype;
            }
            else
            {
                text = "_" + (100 - (int)TableManagerCS.instance.EquipItemTable.FindAbility(objs[j].idx).equiptype);
            }
            if (this.bSortGradeUptoDown[(int)this.SelectedTab])
            {
                text2 = "_" + objs[j].grade;
            }
            else
            {
                text2 = "_" + (100 - objs[j].grade);
            }
            if (objs[j]._State == IconState.None)
            {
                text3 = "00_";
            }
            else
            {
                text3 = "01_";
            }
            objs[j].gameObject.name = string.Concat(new object[]
            {
                text3,
                text2,
                text,
                "_",
                objs[j].idx,
                "_",
                objs[j].uidx
            });
        }
        if (this.bSortGradeUptoDown[(int)this.SelectedTab])
        {
            this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 180f, 0f);
        }
        else
        {
            this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
        }
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().ResetPosition();
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().DisableSpring();
        this.ListGrid[(int)this.SelectedTab].sorting = UIGrid.Sorting.Alphabetic;
        base.StartCoroutine(this.RepositionIcon(0.1f));
    }

    /// <summary>
    /// Flips the grade direction of every grid from index 1 up and sorts each one at once; the
    /// arrow ends up matching the last grid handled.
    /// </summary>
    public void SortGrade2()
    {
        for (int j = 1; j < this.ListGrid.Count; j++)
        {
            UnityEngine.Transform transform = this.ListGrid[j].transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                ((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(true);
            }
            IconManage[] objs = this.ListGrid[j].GetComponentsInChildren<IconManage>();
            this.bSortGradeUptoDown[j] = !this.bSortGradeUptoDown[j];
            string text = string.Empty;
            string text2 = string.Empty;
            string text3 = string.Empty;
            for (int i2 = 0; i2 < objs.Length; i2++)
            {
                if (this.bSortLevelUptoDown[j])
                {
                    text = "_" + (int)TableManagerCS.instance.EquipItemTable.FindAbility(objs[i2].idx).equiptype;
                }
                else
                {
                    text = "_" + (100 - (int)TableManagerCS.instance.EquipItemTable.FindAbility(objs[i2].idx).equiptype);
                }
                if (this.bSortGradeUptoDown[j])
                {
                    text2 = "_" + objs[i2].grade;
                }
                else
                {
                    text2 = "_" + (100 - objs[i2].grade);
                }
                if (objs[i2]._State == IconState.None)
                {
                    text3 = "00_";
                }
                else
                {
                    text3 = "01_";
                }
                objs[i2].gameObject.name = string.Concat(new object[]
                {
                    text3,
                    text2,
                    text,
                    "_",
                    objs[i2].idx,
                    "_",
                    objs[i2].uidx
                });
                // During the equip tutorial, an icon whose id is in the tutorial's item list is
                // renamed to a single space instead of getting a key.
                if (TutorialManager.instance.CurrentTutorial == TutorialID.Equip && TutorialManager.instance.StartEquipTutorial.addEquipItemList.Find((ServerCommon.EquipItemContext row) => row.manidx == objs[i2].uidx) != null)
                {
                    objs[i2].gameObject.name = " ";
                }
            }
            if (this.bSortGradeUptoDown[j])
            {
                this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 180f, 0f);
            }
            else
            {
                this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
            }
            this.ListGrid[j].sorting = UIGrid.Sorting.Alphabetic;
            this.ListGrid[j].Reposition();
        }
    }

    /// <summary>
    /// Flips the rune grid's grade direction, rebuilds the rune keys and sorts at once. When
    /// another tab is showing, the rune scroll view is activated for the duration so the grid can
    /// lay out, and then hidden again.
    /// </summary>
    public void SortGradeRune()
    {
        UnityEngine.Transform parent = this.ListGrid[4].transform.parent;
        UnityEngine.Transform transform = this.ListGrid[4].transform;
        if (this.SelectedTab != EquipMenu.RUNE)
        {
            ((UnityEngine.Component)parent).gameObject.SetActive(true);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            ((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(true);
        }
        IconManage[] objs = ((UnityEngine.Component)transform).GetComponentsInChildren<IconManage>(true);
        this.bSortGradeUptoDown[4] = !this.bSortGradeUptoDown[4];
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;
        string text4 = string.Empty;
        // Rune key: runes equipped to this hero start with "00_00_"; the others start with "01_"
        // then "10_" if equipped elsewhere or "11_" if not. Then "00_" for a match or "01_"
        // otherwise, the grade part, the category, idx and uidx.
        for (int j = 0; j < objs.Length; j++)
        {
            if (this.bSortGradeUptoDown[4])
            {
                text = "_" + objs[j].grade;
                text3 = "_" + (int)objs[j].GetRuneCategory();
            }
            else
            {
                text = "_" + (100 - objs[j].grade);
                text3 = "_" + (int)objs[j].GetRuneCategory();
            }
            if (objs[j].GetRuneEquip())
            {
                text2 = "10_";
            }
            else
            {
                text2 = "11_";
            }
            if (objs[j].GetRuneIsMatch())
            {
                text4 = "00_";
            }
            else
            {
                text4 = "01_";
            }
            // For example an unequipped, matching rune of grade 3 in descending order and category
            // 2 gets "01_11_00__97_2_" followed by idx and uidx.
            if (objs[j].GetRuneEquipMe())
            {
                objs[j].gameObject.name = string.Concat(new object[]
                {
                    "00_00_",
                    text4,
                    text,
                    text3,
                    "_",
                    objs[j].idx,
                    "_",
                    objs[j].uidx
                });
            }
            else
            {
                objs[j].gameObject.name = string.Concat(new object[]
                {
                    "01_",
                    text2,
                    text4,
                    text,
                    text3,
                    "_",
                    objs[j].idx,
                    "_",
                    objs[j].uidx
                });
            }
            // During the equip tutorial a rune whose id is in the tutorial's item list is renamed
            // to a single space instead.
            if (TutorialManager.instance.CurrentTutorial == TutorialID.Equip && TutorialManager.instance.StartEquipTutorial.addEquipItemList.Find((ServerCommon.EquipItemContext row) => row.manidx == objs[j].uidx) != null)
            {
                objs[j].gameObject.name = " ";
            }
        }
        if (this.bSortGradeUptoDown[4])
        {
            this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 180f, 0f);
        }
        else
        {
            this.SortGradeArrow.transform.localRotation = new UnityEngine.Quaternion(0f, 0f, 0f, 0f);
        }
        this.ListGrid[4].sorting = UIGrid.Sorting.Alphabetic;
        this.ListGrid[4].Reposition();
        if (this.SelectedTab != EquipMenu.RUNE)
        {
            ((UnityEngine.Component)parent).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the rune keys without flipping any direction, then repositions grid 4 at once and
    /// the current tab's grid again after 0.1 seconds; the scroll view reset is on the current
    /// tab's grid.
    /// </summary>
    public void SortRuneReposition()
    {
        UnityEngine.Transform transform = this.ListGrid[4].transform;
        for (int i = 0; i < transform.childCount; i++)
        {
            ((UnityEngine.Component)transform.GetChild(i)).gameObject.SetActive(true);
        }
        IconManage[] componentsInChildren = transform.GetComponentsInChildren<IconManage>(true);
        string text = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;
        string text4 = string.Empty;
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (this.bSortGradeUptoDown[4])
            {
                text = "_" + componentsInChildren[i].grade;
                text3 = "_" + (int)componentsInChildren[i].GetRuneCategory();
            }
            else
            {
                text = "_" + (100 - componentsInChildren[i].grade);
                text3 = "_" + (int)componentsInChildren[i].GetRuneCategory();
            }
            if (componentsInChildren[i].GetRuneEquip())
            {
                text2 = "10_";
            }
            else
            {
                text2 = "11_";
            }
            if (componentsInChildren[i].GetRuneIsMatch())
            {
                text4 = "00_";
            }
            else
            {
                text4 = "01_";
            }
            if (componentsInChildren[i].GetRuneEquipMe())
            {
                componentsInChildren[i].gameObject.name = string.Concat(new object[]
                {
                    "00_00_",
                    text4,
                    text,
                    text3,
                    "_",
                    componentsInChildren[i].idx,
                    "_",
                    componentsInChildren[i].uidx
                });
            }
            else
            {
                componentsInChildren[i].gameObject.name = string.Concat(new object[]
                {
                    "01_",
                    text2,
                    text4,
                    text,
                    text3,
                    "_",
                    componentsInChildren[i].idx,
                    "_",
                    componentsInChildren[i].uidx
                });
            }
        }
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().ResetPosition();
        ((UnityEngine.Component)this.ListGrid[(int)this.SelectedTab].transform.parent).GetComponent<UIScrollView>().DisableSpring();
        this.ListGrid[4].sorting = UIGrid.Sorting.Alphabetic;
        base.StartCoroutine(this.RepositionIcon(0.1f));
        this.ListGrid[4].Reposition();
    }

    /// <summary>
    /// Expands storage for the current tab. Too little cash offers the store, a capacity already at
    /// its maximum shows a message, and otherwise a confirmation popup runs ExpandEquip.
    /// </summary>
    public void ExtandBtn()
    {
        if (this.SelectedTab == EquipMenu.RUNE)
        {
            this.ExtandRuneBtn();
            return;
        }
        if (this._uiController._FinaceObject._Finance.cash < GameConstraints.ExpandEquipCabinetGem)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), new delegatePopupMessage(this._uiController._FinaceObject.GoStoreDia), null, default(UnityEngine.Vector3), 3f);
            return;
        }
        if (this._uiController.GetEnterLobby.itemMaxCapacity >= GameConstraints.MaxEquipCabinets)
        {
            string text = SSLocalization.Format("heroEquip", 21, new object[]
            {
                GameConstraints.MaxEquipCabinets
            });
            PopupManager.instance.MakePopup(PopupType.OK, text, null, null, default(UnityEngine.Vector3), 3f);
            return;
        }
        PopupManager.instance.MakeExtendEquipPopup(this._uiController.GetEnterLobby.itemMaxCapacity, new delegatePopupMessage(this.ExpandEquip));
    }

    /// <summary>
    /// The expand request carries no payload.
    /// </summary>
    private void ExpandEquip()
    {
        NetworkCS.instance.Connect(PacketType.ExpandEquipCabinetRequestParameter, null, new delegateReceiveMessage(this.ExpandEquipDlg), false);
    }

    private void ExpandEquipDlg(ref string p)
    {
        this.MaxCount = JsonConvert.DeserializeObject<ExpandEquipCabinetResultParameter>(p).curMaxCapacity;
        this.bExpandEquip = true;
    }

    /// <summary>
    /// Applies the new capacity and rewrites the count label.
    /// </summary>
    private void ExpandEquipUpdate()
    {
        if (this.bExpandEquip)
        {
            this.bExpandEquip = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            this._uiController.GetEnterLobby.itemMaxCapacity = this.MaxCount;
            this.SquadListLabel.text = this._uiController.GetEnterLobby.items.Count + "/" + this._uiController.GetEnterLobby.itemMaxCapacity;
        }
    }

    /// <summary>
    /// Forces the direction to true so SortGradeRune's flip leaves it false; for example a grade 4
    /// rune then gets "_96", so higher grades sort first.
    /// </summary>
    public void SetRuneSort()
    {
        this.bSortGradeUptoDown[4] = true;
        this.SortGradeRune();
    }

    /// <summary>
    /// Keeps the stored flag and the arrow object's active state equal.
    /// </summary>
    private void SetRuneSlotArrow(int i, bool tf)
    {
        this.bRuneSlotArrow[i] = tf;
        this.RuneSlotArrow[i].SetActive(tf);
    }

    /// <summary>
    /// Makes the three rune slot icons from the hero's rune slots and wires their clicks. Slots
    /// beyond the hero's count show the empty look; a filled slot records its rune's main option
    /// and shows the rune.
    /// </summary>
    public void SetEquipRuneIcon()
    {
        // This shares the hero's list object rather than copying it, so later element replacements
        // in EquipRune change HeroData.runeslots too.
        this.EquipRune = this.HeroData.runeslots;
        string[] array = new string[]
        {
            "RuneSlot1Btn",
            "RuneSlot2Btn",
            "RuneSlot3Btn"
        };
        GameObject original = Resmanager.Load("UI/Icon/IconE", "prefab") as GameObject;
        for (int i = 0; i < this.RuneIconPos.Length; i++)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
            gameObject.transform.parent = this.RuneIconPos[i].transform;
            gameObject.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            this.EquipRuneIcon[i] = gameObject.GetComponent<IconManage>();
            // A null entry within the count keeps the prefab's default look.
            if (i >= this.EquipRune.Count)
            {
                this.EquipRuneIcon[i].SetNoneRuneIcon();
            }
            else if (this.EquipRune[i] != null)
            {
                ServerCommon.Runes.RuneArticle runeArticle = this.FindRuneArticle(this.EquipRune[i]);
                if (runeArticle != null)
                {
                    List<RuneOptionDesc> optionList = runeArticle.optionList;
                    for (int j = 0; j < optionList.Count; j++)
                    {
                        if (optionList[j].optgroupno == 1)
                        {
                            string[] array2 = TableManagerCS.instance.RuneTable.FindOptRules(optionList[j].optidx).explains.ToString().Split(new char[]
                            {
                                '■'
                            });
                            this.EquipRuneMainOpt[i] = array2[0];
                        }
                    }
                    this.EquipRuneIcon[i].SetRuneIconInfo(this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle row) => row.MANIDX == this.EquipRune[i].equip_rune_manidx), this.HeroData.idx, false);
                }
                else
                {
                    this.EquipRuneIcon[i].SetRuneIconInfo(null, 0, false);
                }
            }
            // Clicks are wired by index, slot 1 to 3.
            if (i == 0)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.RuneSlot1Btn)));
            }
            else if (i == 1)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.RuneSlot2Btn)));
            }
            else if (i == 2)
            {
                gameObject.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.RuneSlot3Btn)));
            }
        }
    }

    /// <summary>
    /// Redraws one rune slot icon from the lobby rune it holds and updates its main option; an
    /// empty slot gets an empty main option. slotno is one-based, so slot 2 writes index 1.
    /// </summary>
    private void RefreshEquipRuneIcon(ServerCommon.Runes.RuneSlotDesc runeSlot)
    {
        if (runeSlot == null)
        {
            return;
        }
        ServerCommon.Runes.RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle row) => row.MANIDX == runeSlot.equip_rune_manidx);
        this.EquipRuneIcon[runeSlot.slotno - 1].SetRuneIconInfo(runeArticle, this.HeroData.idx, false);
        if (runeArticle != null)
        {
            List<RuneOptionDesc> optionList = this.FindRuneArticle(this.EquipRune[runeSlot.slotno - 1]).optionList;
            for (int i = 0; i < optionList.Count; i++)
            {
                if (optionList[i].optgroupno == 1)
                {
                    string[] array = TableManagerCS.instance.RuneTable.FindOptRules(optionList[i].optidx).explains.ToString().Split(new char[]
                    {
                        '■'
                    });
                    this.EquipRuneMainOpt[runeSlot.slotno - 1] = array[0];
                }
            }
        }
        else
        {
            this.EquipRuneMainOpt[runeSlot.slotno - 1] = string.Empty;
        }
    }

    /// <summary>
    /// Raises bRuneList without storing the reply.
    /// </summary>
    private void GetRuneListDlg(ref string p)
    {
        this.bRuneList = true;
    }

    /// <summary>
    /// Clears the flag and checks for a network error; nothing else is applied.
    /// </summary>
    private void GetRuneListReceive()
    {
        if (this.bRuneList)
        {
            this.bRuneList = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
        }
    }

    /// <summary>
    /// Decides where a list rune goes when the player presses equip.
    /// </summary>
    private void EquipRunePopDlg()
    {
        if (this.EquipRune.Count <= 0)
        {
            // A hero with no rune slots gets a message and the right side closes.
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroEquip", 68, new object[0]), null, null, default(UnityEngine.Vector3), 3f);
            this.CloseRightRunePop();
            return;
        }
        PopupManager.instance.RemoveAllPops();
        this.CloseRightRunePop();
        int num = 0;
        bool[] bSlot = new bool[this.RuneSlotArrow.Length];
        int category = this.RightRuneArticle.primeInfo.category;
        for (int i = 0; i < bSlot.Length; i++)
        {
            bSlot[i] = false;
        }
        // A slot holding a rune of the same category as the candidate takes it: the flow changes
        // that slot, which removes the old rune and equips the new one.
        num = this.EquipRune.Count;
        for (int j = 0; j < this.EquipRune.Count; j++)
        {
            bSlot[j] = true;
            if (this.EquipRune[j].category == category)
            {
                this.SelectedRuneSlot = j + 1;
                this.tmpRuneSlot = this.EquipRune[j];
                this.ChangeRuneDlg();
                this.CloseLeftRunePop();
                this.CloseRightRunePop2();
                return;
            }
        }
        // With more than one slot and no category match, arrows show over every slot the hero has
        // and the player's next slot click finishes the equip in RuneSlotActive.
        if (num > 1)
        {
            for (int k = 0; k < this.RuneSlotArrow.Length; k++)
            {
                if (bSlot[k])
                {
                    this.bRuneSlotSelectMode = true;
                    this.SetRuneSlotArrow(k, true);
                }
            }
        }
        else if (num == 1)
        {
            if (this.EquipRune[0] == null)
            {
                for (int l = 0; l < bSlot.Length; l++)
                {
                    if (bSlot[l])
                    {
                        this.EquipRuneSlotAvailable(this.EquipRune[l]);
                        return;
                    }
                }
            }
            else
            {
                this.tmpRuneSlot = this.EquipRune[0];
                this.SelectedRuneSlot = this.EquipRune[0].slotno;
                this.ChangeRuneDlg();
                this.CloseLeftRunePop();
                this.CloseRightRunePop2();
            }
        }
        else
        {
            // No slot: same message as when the list is empty.
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("heroEquip", 68, new object[0]), null, null, default(UnityEngine.Vector3), 3f);
            this.CloseRightRunePop();
        }
    }

    /// <summary>
    /// Equips RightRuneArticle into the slot numbered SelectedRuneSlot; a slot number the hero does
    /// not have is logged and nothing is sent.
    /// </summary>
    private void EquipRuneSlotSelect()
    {
        ServerCommon.Runes.RuneSlotDesc target = this.EquipRune.Find((ServerCommon.Runes.RuneSlotDesc _row) => _row.slotno == this.SelectedRuneSlot);
        if (target == null)
        {
            Debug.LogWarning("Selected Runeslot have Not exist to hero.");
            return;
        }
        // The equip request is [rune MANIDX, hero manidx, slot manidx].
        List<object> list = new List<object>();
        list.Add(this.RightRuneArticle.MANIDX);
        list.Add(this.HeroData.manidx);
        list.Add(target.manidx);
        NetworkCS.instance.Connect(PacketType.EquipRuneRequestParameter, list, new delegateReceiveMessage(this.EquipRuneNetDlg), false);
    }

    /// <summary>
    /// Equips RightRuneArticle into the given slot and records its number for EquipRuneReceive.
    /// </summary>
    private void EquipRuneSlotAvailable(ServerCommon.Runes.RuneSlotDesc runeSlot)
    {
        this.SelectedRuneSlot = runeSlot.slotno;
        List<object> list = new List<object>();
        list.Add(this.RightRuneArticle.MANIDX);
        list.Add(this.HeroData.manidx);
        list.Add(runeSlot.manidx);
        NetworkCS.instance.Connect(PacketType.EquipRuneRequestParameter, list, new delegateReceiveMessage(this.EquipRuneNetDlg), false);
    }

    /// <summary>
    /// Stores the equip reply and raises the flag EquipRuneReceive polls.
    /// </summary>
    private void EquipRuneNetDlg(ref string p)
    {
        this.EquipRuneResultData = JsonConvert.DeserializeObject<EquipRuneResultParameter>(p);
        this.bEquipRune = true;
    }

    /// <summary>
    /// Applies a rune equip. The list icon of RightRuneArticle gets the "choose" marker and the
    /// equipped-by-me flag, the lobby rune records its slot, and the reply's slot is copied into
    /// EquipRune at SelectedRuneSlot minus one. The slot icon, stats and rune order are then
    /// refreshed and RightRuneArticle is reset.
    /// </summary>
    private void EquipRuneReceive()
    {
        if (this.bEquipRune)
        {
            this.bEquipRune = false;
            this.CloseRightRunePop2();
            this.CloseLeftRunePop();
            PopupManager.instance.RemoveAllPops();
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            IconManage[] componentsInChildren = this.ListGrid[4].GetComponentsInChildren<IconManage>(true);
            IconManage iconManage = null;
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (componentsInChildren[i].uidx == this.RightRuneArticle.MANIDX)
                {
                    iconManage = componentsInChildren[i];
                    break;
                }
            }
            // The rune is looked up by the reply's equiprune manidx; if it is not in the lobby
            // list the handler stops after logging, with popups already closed.
            ServerCommon.Runes.RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle row) => row.primeInfo.manidx == this.EquipRuneResultData.equiprune.manidx);
            if (runeArticle == null)
            {
                Debug.LogWarning("EquipRuneReceive :: Not Found Equiped Rune from 'GetEnterLobby.runes'");
                return;
            }
            ((UnityEngine.Component)iconManage.transform.Find("Sprite (backframe)/CharIcon/Sprite (choose)")).gameObject.SetActive(true);
            iconManage.SetRuneIconInfo(runeArticle, this.HeroData.idx, false);
            iconManage.SetRuneEquipMe(true);
            runeArticle.primeInfo.equip_runeslot_manidx = this.EquipRuneResultData.equiprune.equip_runeslot_manidx;
            this.EquipRune[this.SelectedRuneSlot - 1].CopyFrom(this.EquipRuneResultData.euqipslot);
            this.RefreshEquipRuneIcon(this.EquipRune[this.SelectedRuneSlot - 1]);
            this.CalcAbilities();
            this.SortRuneReposition();
            this.ListGrid[4].repositionNow = true;
            this.RightRuneArticle = new ServerCommon.Runes.RuneArticle();
        }
    }

    /// <summary>
    /// Sends the unequip request with the slot of LeftRuneArticle, but only when that article has
    /// an id and is in a slot; otherwise the request goes with an empty list.
    /// </summary>
    private void UnEquipRuneBtnDlg()
    {
        List<object> list = new List<object>();
        if (this.LeftRuneArticle.MANIDX != 0L && this.LeftRuneArticle.primeInfo.equip_runeslot_manidx != 0L)
        {
            list.Add(this.LeftRuneArticle.primeInfo.equip_runeslot_manidx);
        }
        NetworkCS.instance.Connect(PacketType.UnEquipRuneRequestParameter, list, new delegateReceiveMessage(this.UnEquipRuneNetDlg), false);
    }

    /// <summary>
    /// Stores the unequip reply and raises the flag UnEquipRuneReceive polls.
    /// </summary>
    private void UnEquipRuneNetDlg(ref string p)
    {
        this.UnEquipRuneResultData = JsonConvert.DeserializeObject<UnEquipRuneResultParameter>(p);
        Debug.Log("UnEquipRuneResultData :: " + this.UnEquipRuneResultData.unequip_runemanidx);
        this.bUnEquipRune = true;
    }

    /// <summary>
    /// Applies a plain unequip, then refreshes stats and rune order.
    /// </summary>
    private void UnEquipRuneReceive()
    {
        if (this.bUnEquipRune)
        {
            this.bUnEquipRune = false;
            this.CloseRightRunePop2();
            this.CloseLeftRunePop();
            PopupManager.instance.RemoveAllPops();
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            this.UnEquipRuneReceiveActive();
            this.CalcAbilities();
            this.SortRuneReposition();
            this.ListGrid[4].repositionNow = true;
        }
    }

    /// <summary>
    /// Updates local data after a rune leaves a slot, for both a plain unequip and the first half
    /// of a change; it returns if no reply is stored.
    /// </summary>
    private void UnEquipRuneReceiveActive()
    {
        if (this.UnEquipRuneResultData == null)
        {
            return;
        }
        ServerCommon.Runes.RuneArticle rune = this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle _row) => _row.MANIDX == this.UnEquipRuneResultData.unequip_runemanidx);
        ServerCommon.Runes.RuneSlotDesc runeSlotDesc = this.EquipRune.Find((ServerCommon.Runes.RuneSlotDesc _row) => _row.equip_rune_manidx == rune.primeInfo.manidx);
        IconManage[] componentsInChildren = this.ListGrid[4].GetComponentsInChildren<IconManage>(true);
        IconManage iconManage = null;
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (componentsInChildren[i].uidx == rune.MANIDX)
            {
                iconManage = componentsInChildren[i];
                break;
            }
        }
        // If the slot belongs to this hero it is replaced by a fresh entry that keeps its slot id,
        // number and hero but holds no rune, and its icon and main option are cleared; a rune from
        // another hero only loses its "otherchoose" marker.
        if (runeSlotDesc != null)
        {
            ((UnityEngine.Component)iconManage.transform.Find("Sprite (backframe)/CharIcon/Sprite (choose)")).gameObject.SetActive(false);
            this.EquipRune[runeSlotDesc.slotno - 1] = new ServerCommon.Runes.RuneSlotDesc();
            this.EquipRune[runeSlotDesc.slotno - 1].manidx = this.UnEquipRuneResultData.unequip_slotmanidx;
            this.EquipRune[runeSlotDesc.slotno - 1].slotno = runeSlotDesc.slotno;
            this.EquipRune[runeSlotDesc.slotno - 1].heromanidx = this.HeroData.manidx;
            this.EquipRune[runeSlotDesc.slotno - 1].equip_rune_manidx = 0L;
            this.EquipRuneMainOpt[runeSlotDesc.slotno - 1] = string.Empty;
            this.RefreshEquipRuneIcon(this.EquipRune[runeSlotDesc.slotno - 1]);
        }
        else
        {
            ((UnityEngine.Component)iconManage.transform.Find("Sprite (backframe)/CharIcon/Sprite (otherchoose)")).gameObject.SetActive(false);
        }
        iconManage.SetRuneIconInfo(rune, this.HeroData.idx, false);
        iconManage.SetRuneEquipMe(false);
        iconManage.SetRuneEquip(false);
        // The hero named in the reply also has its slot cleared in the controller's hero list, and
        // the rune's own slot reference is set to 0.
        HeroCompanion heroCompanion = this._uiController.GetHeroList.heroes.Find((HeroCompanion row) => row.manidx == this.UnEquipRuneResultData.heromanidx);
        ServerCommon.Runes.RuneSlotDesc runeSlotDesc2 = heroCompanion.runeslots.Find((ServerCommon.Runes.RuneSlotDesc row) => row.manidx == this.UnEquipRuneResultData.unequip_slotmanidx);
        runeSlotDesc2.equip_rune_manidx = 0L;
        ServerCommon.Runes.RuneArticle runeArticle = this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle row) => row.MANIDX == this.UnEquipRuneResultData.unequip_runemanidx);
        if (runeArticle == null)
        {
            Debug.LogError("UnEquiped Rune Data is Not found from 'GetEnterLobby.runes'");
        }
        else
        {
            runeArticle.primeInfo.equip_runeslot_manidx = 0L;
        }
        this.LeftRuneArticle = new ServerCommon.Runes.RuneArticle();
    }

    /// <summary>
    /// First half of a rune change: sends an unequip for the slot numbered SelectedRuneSlot, with
    /// the reply going to ChangeRuneNetDlg instead of the plain unequip handler.
    /// </summary>
    private void ChangeRuneDlg()
    {
        ServerCommon.Runes.RuneSlotDesc runeSlotDesc = this.EquipRune.Find((ServerCommon.Runes.RuneSlotDesc _row) => _row.slotno == this.SelectedRuneSlot);
        if (runeSlotDesc == null)
        {
            Debug.LogWarning("Not found EquipRuneSlot Object.");
            return;
        }
        List<object> list = new List<object>();
        list.Add(runeSlotDesc.manidx);
        NetworkCS.instance.Connect(PacketType.UnEquipRuneRequestParameter, list, new delegateReceiveMessage(this.ChangeRuneNetDlg), false);
    }

    /// <summary>
    /// Stores the reply in the shared unequip field and raises bChangeRune.
    /// </summary>
    private void ChangeRuneNetDlg(ref string p)
    {
        this.UnEquipRuneResultData = JsonConvert.DeserializeObject<UnEquipRuneResultParameter>(p);
        this.bChangeRune = true;
    }

    /// <summary>
    /// Checks for a network error before sending the follow-up equip, which targets the
    /// slot saved in tmpRuneSlot.
    /// </summary>
    private void ChangeRuneReceive()
    {
        // The unequip is applied locally before the equip is sent, so EquipRune and the icons show
        // the slot empty; the equip reply then goes through EquipRuneReceive like a direct equip.
        if (this.bChangeRune)
        {
            this.bChangeRune = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            this.UnEquipRuneReceiveActive();
            this.SelectedRuneSlot = this.tmpRuneSlot.slotno;
            List<object> list = new List<object>();
            list.Add(this.RightRuneArticle.MANIDX);
            list.Add(this.HeroData.manidx);
            list.Add(this.tmpRuneSlot.manidx);
            NetworkCS.instance.Connect(PacketType.EquipRuneRequestParameter, list, new delegateReceiveMessage(this.EquipRuneNetDlg), false);
        }
    }

    /// <summary>
    /// Rune storage version of ExtandBtn, with the rune gem cost and rune capacity limit.
    /// </summary>
    public void ExtandRuneBtn()
    {
        if (this._uiController._FinaceObject._Finance.cash < GameConstraints.ExpandRuneCabinetGem)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), new delegatePopupMessage(this._uiController._FinaceObject.GoStoreDia), null, default(UnityEngine.Vector3), 3f);
            return;
        }
        if (this._uiController.GetEnterLobby.runeMaxCapacity >= GameConstraints.MaxRunecabinets)
        {
            string text = SSLocalization.Format("heroEquip", 73, new object[]
            {
                GameConstraints.MaxRunecabinets
            });
            PopupManager.instance.MakePopup(PopupType.OK, text, null, null, default(UnityEngine.Vector3), 3f);
            return;
        }
        PopupManager.instance.MakeExtendRunePopup(this._uiController.GetEnterLobby.runeMaxCapacity, new delegatePopupMessage(this.ExpandRune));
    }

    private void ExpandRune()
    {
        NetworkCS.instance.Connect(PacketType.ExpandRuneCabinetRequestParameter, null, new delegateReceiveMessage(this.ExpandRuneDlg), false);
    }

    /// <summary>
    /// Stores the new rune capacity; ExpandRuneReceive applies it on the next frame.
    /// </summary>
    private void ExpandRuneDlg(ref string p)
    {
        this.bExpandRune = true;
        this.ExpandRuneCabinetResultData = JsonConvert.DeserializeObject<ExpandRuneCabinetResultParameter>(p);
    }

    /// <summary>
    /// Applies the new rune capacity and rewrites the count label.
    /// </summary>
    private void ExpandRuneReceive()
    {
        if (this.bExpandRune)
        {
            this.bExpandRune = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            this._uiController.GetEnterLobby.runeMaxCapacity = this.ExpandRuneCabinetResultData.curMaxCapacity;
            this.SquadListLabel.text = this._uiController.GetEnterLobby.runes.Count + "/" + this._uiController.GetEnterLobby.runeMaxCapacity;
        }
    }

    /// <summary>
    /// Closes the rune popups and asks to sell RightRuneArticle, showing its name and sell price;
    /// OK runs ChooseRuneSellItem.
    /// </summary>
    private void SellRunePopDlg()
    {
        this.CloseLeftRunePop();
        this.CloseRightRunePop2();
        PopupManager.instance.RemoveAllPops();
        ServerCommon.DataTables.RuneTable.AppearInfo appearInfo = TableManagerCS.instance.RuneTable.FindAppearInfo(this.RightRuneArticle);
        string text = SSLocalization.Format("heroEquip", 13, new object[]
        {
            appearInfo.name,
            TableManagerCS.instance.RuneTable.FindBasicInfo(this.RightRuneArticle.primeInfo.runeidx).sellprice.ToString()
        });
        PopupManager.instance.MakePopup(PopupType.OKCLR, text, new delegatePopupMessage(this.ChooseRuneSellItem), null, default(UnityEngine.Vector3), 3f);
    }

    /// <summary>
    /// Sends a one-element rune sell request; outside batch mode the reply goes to RuneSellReceive.
    /// </summary>
    private void ChooseRuneSellItem()
    {
        List<object> list = new List<object>();
        list.Add(this.RightRuneArticle.MANIDX);
        NetworkCS.instance.Connect(PacketType.SellRuneRequestParameter, list, new delegateReceiveMessage(this.SellRuneNetDlg), false);
    }

    /// <summary>
    /// Stores the rune sell reply and routes it by BatchMode, as SellItemNetDlg does for items.
    /// </summary>
    private void SellRuneNetDlg(ref string obj)
    {
        this.SellRuneResultData = JsonConvert.DeserializeObject<SellRuneResultParameter>(obj);
        if (!this.BatchMode)
        {
            this.bRuneSellReceive = true;
        }
        else
        {
            this.bBatchSellReceive = true;
        }
    }

    /// <summary>
    /// Applies a single rune sale: for each id in donelist removes the rune from the lobby list and
    /// destroys its icon, found in grid 4 with inactive icons included.
    /// </summary>
    private void RuneSellReceive()
    {
        if (this.bRuneSellReceive)
        {
            this.bRuneSellReceive = false;
            if (!NetworkCS.CheckNetworkError(null))
            {
                return;
            }
            foreach (long current in this.SellRuneResultData.donelist)
            {
                long runeUidx = current;
                this._uiController.GetEnterLobby.runes.Remove(this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle _row) => _row.MANIDX == runeUidx));
                IconManage[] componentsInChildren = this.ListGrid[4].GetComponentsInChildren<IconManage>(true);
                IconManage iconManage = null;
                for (int i = 0; i < componentsInChildren.Length; i++)
                {
                    if (componentsInChildren[i].uidx == runeUidx)
                    {
                        iconManage = componentsInChildren[i];
                        break;
                    }
                }
                NGUITools.Destroy(iconManage.gameObject);
            }
            this.CloseRightPop();
            this.SquadListLabel.text = this._uiController.GetEnterLobby.runes.Count + "/" + this._uiController.GetEnterLobby.runeMaxCapacity;
            this.ListGrid[(int)this.SelectedTab].Reposition();
        }
    }

    /// <summary>
    /// Leaves slot-choice mode: hides every arrow and closes both rune sides; it does nothing when
    /// the mode is off.
    /// </summary>
    private void RuneSelectModeClear()
    {
        if (this.bRuneSlotSelectMode)
        {
            for (int i = 0; i < this.bRuneSlotArrow.Length; i++)
            {
                this.SetRuneSlotArrow(i, false);
            }
            this.CloseLeftRunePop();
            this.CloseRightRunePop2();
            this.bRuneSlotSelectMode = false;
        }
    }

    /// <summary>
    /// Handles a click on rune slot num, which is one-based.
    /// </summary>
    private void RuneSlotActive(int num)
    {
        // A slot the hero has not unlocked shows a small popup near the slot built from num and
        // MaxHeroNormalEnchant + num, for example MaxHeroNormalEnchant + 2 for slot 2; heroes of
        // grade 6 and up get a different message.
        if (this.EquipRune.Count < num)
        {
            string text = string.Empty;
            if (TableManagerCS.instance.HeroTable.GetGrade(this.idx) >= 6)
            {
                text = SSLocalization.Format("heroEquip", 86, new object[]
                {
                    num,
                    GameConstraints.MaxHeroNormalEnchant + num
                });
            }
            else
            {
                text = SSLocalization.Format("heroEquip", 85, new object[]
                {
                    num,
                    GameConstraints.MaxHeroNormalEnchant + num
                });
            }
            // The popup is shifted 0.5 to the side for slots 1 and 3 and not at all for slot 2,
            // and 0.07 down.
            float y = 0f;
            if (num == 2)
            {
                y = 0f;
            }
            else
            {
                y = 0.5f;
            }
            PopupManager.instance.MakePopup(PopupType.SMALLPOP, text, null, null, UIEventTrigger.current.transform.position + new UnityEngine.Vector3(y, -0.07f, 0f), 1f);
            return;
        }
        this.SelectedRuneSlot = num;
        int num2 = num - 1;
        // An empty slot only acts while its arrow is shown: arrows are cleared and the candidate
        // is equipped into this slot; without the arrow the click is ignored.
        if (this.EquipRune[num2].equip_rune_manidx == 0L)
        {
            if (this.bRuneSlotArrow[num2])
            {
                for (int i = 0; i < this.bRuneSlotArrow.Length; i++)
                {
                    this.SetRuneSlotArrow(i, false);
                }
                this.bRuneSlotSelectMode = false;
                this.EquipRuneSlotSelect();
            }
            return;
        }
        // A filled slot in slot-choice mode takes the candidate by a change, with this slot as the
        // target.
        if (this.bRuneSlotSelectMode)
        {
            for (int i = 0; i < this.bRuneSlotArrow.Length; i++)
            {
                this.SetRuneSlotArrow(i, false);
            }
            this.bRuneSlotSelectMode = false;
            this.LeftRuneArticle = this.FindRuneArticle(this.EquipRune[num2]);
            this.tmpRuneSlot = this.EquipRune[num2];
            this.ChangeRuneDlg();
            this.CloseLeftRunePop();
            this.CloseRightRunePop2();
            return;
        }
        // Otherwise the slot's rune opens on the left; LeftRuneArticle is set from the clicked
        // slot icon's id.
        GameObject SelectedRuneIcon = UIEventTrigger.current.gameObject;
        this.LeftRuneArticle = this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle _row) => _row.MANIDX == SelectedRuneIcon.GetComponent<IconManage>().uidx);
        this.OpenLeftRunePop(this.FindRuneArticle(this.EquipRune[num2]));
    }

    /// <summary>
    /// With tf true every tab is dimmed to 0.35 gray while a popup covers the right; with false the
    /// tab at child index SelectedTab minus one is white and the others gray. The right background
    /// follows tf.
    /// </summary>
    private void RightBackHandle(bool tf)
    {
        for (int i = 0; i < this.RightTab.childCount; i++)
        {
            UnityEngine.Transform child = this.RightTab.GetChild(i);
            UnityEngine.Transform transform = child.Find("Label");
            UnityEngine.Color color;
            if (!tf)
            {
                if (i == (int)(this.SelectedTab - 1))
                {
                    color = UnityEngine.Color.white;
                }
                else
                {
                    color = UnityEngine.Color.gray;
                }
            }
            else
            {
                color = new UnityEngine.Color(0.35f, 0.35f, 0.35f);
            }
            ((UnityEngine.Component)child).GetComponent<UISprite>().color = color;
            ((UnityEngine.Component)transform).GetComponent<UILabel>().color = color;
        }
        this.RightBack.SetActive(tf);
    }

    /// <summary>
    /// Opens the screen on a given tab and, for the rune tab with new runes pending, calls
    /// ClearNewRuneIcon.
    /// </summary>
    public void SetMenu(EquipMenu _menu)
    {
        this.SelectedTab = _menu;
        this.SetDisplay();
        if (_menu == EquipMenu.RUNE && this._uiController.nRuneList.Count > 0)
        {
            this._uiController.ClearNewRuneIcon();
        }
    }

    /// <summary>
    /// Sort button handler: the rune tab uses the rune key, every other tab the item key.
    /// </summary>
    public void LeftBtnDlg()
    {
        if (this.SelectedTab == EquipMenu.RUNE)
        {
            this.SortGradeRune();
        }
        else
        {
            this.SortGrade();
        }
    }

    /// <summary>
    /// Finds the lobby rune held by a slot by comparing primeInfo.manidx with the slot's
    /// equip_rune_manidx; null when none matches.
    /// </summary>
    private ServerCommon.Runes.RuneArticle FindRuneArticle(ServerCommon.Runes.RuneSlotDesc desc)
    {
        return this._uiController.GetEnterLobby.runes.Find((ServerCommon.Runes.RuneArticle row) => row.primeInfo.manidx == desc.equip_rune_manidx);
    }

    /// <summary>
    /// Finds which of this hero's slots holds the rune; null means the rune is not on this hero.
    /// </summary>
    private ServerCommon.Runes.RuneSlotDesc FindRuneSlotDesc(ServerCommon.Runes.RuneArticle rune)
    {
        return this.HeroData.runeslots.Find((ServerCommon.Runes.RuneSlotDesc row) => row.equip_rune_manidx == rune.primeInfo.manidx);
    }
}
