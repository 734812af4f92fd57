/*
 * Drives an NGUI costume shop screen with four grids: packages, popular items, new items and a
 * per-hero list. The data comes from the shop-entry result and the lobby data held by
 * UIController. Start collects that data and calls InitStore, which rebuilds each grid and picks
 * the opening tab from the ManagerCS store indices. Each icon gets a ribbon from sale-state
 * lookups, and discount timers rebuild their icon when they run out. Buying a package goes through
 * a popup that totals the unowned items, checks the player's funds and sends a request; NetworkRev
 * polls revParam for the reply and then reloads the store. Update ticks the sale-buff countdown
 * every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.Costume;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;

/// <summary>
/// MonoBehaviour for the costume store screen. Rebuilding the screen, via ChangeUI2 to the store
/// state, runs Start again, and ManagerCS carries the chosen tab and item across that rebuild.
/// </summary>
public class CostumeStore : MonoBehaviour
{
    /// <summary>
    /// Indexed by eGridList (Package 0, Hot 1, New 2, List 3), so the array order set in the scene
    /// must match that enum.
    /// </summary>
    public GameObject[] GridList;
    /// <summary>
    /// Holds UIToggle children named "package", "new" and "all", which InitTabBtn, InitPackageList
    /// and CheckCurrentTab look up by name.
    /// </summary>
    public GameObject TapPanel;

    private UIController _uiController;
    /// <summary>
    /// Set from UIController in Start. Every product list, package and sale buff shown by this
    /// screen is read from here.
    /// </summary>
    private Costume_EnterShopResultParameter Costume_EnterShopResult;
    /// <summary>
    /// Costumes the player owns. Used to mark icons as owned and to leave owned items out of
    /// package price totals.
    /// </summary>
    private List<CostumeArticle> costumeList;
    /// <summary>
    /// Heroes the player owns. Used to flag hero-list entries that have no owned hero in their
    /// costume group, and by the owned-first sort.
    /// </summary>
    private List<HeroCompanion> heroList;
    /// <summary>
    /// Icon currently highlighted in the package popup. Its "select" child is hidden when another
    /// icon is clicked.
    /// </summary>
    private GameObject selectPackageCostumeIcon;

    /// <summary>
    /// Reusable request payload list, cleared before each send.
    /// </summary>
    private List<System.Object> packet;
    /// <summary>
    /// Null while a reply is pending. RevDelegate fills it, NetworkRev polls it and sets it back to
    /// null when done.
    /// </summary>
    private string revParam;

    public GameObject SaleBuffObj;
    /// <summary>
    /// Null when there is no running sale buff. SaleBuffTimeUpdate does nothing while it is null.
    /// </summary>
    private CountRef SaleBuffTimer;
    /// <summary>
    /// Remaining-time text passed to the sale-buff popup. SetSaleBuffTimeText sets it to empty once
    /// less than a second remains.
    /// </summary>
    private string SaleBuffTimeText = string.Empty;

    /// <summary>
    /// False means the hero list is in orderid order; true means owned-hero groups are moved to the
    /// front. CostumeHaveHeroSortt flips it.
    /// </summary>
    private bool bCostumeHaveHeroSort = false;
    /// <summary>
    /// Shown only while the "all" tab is active; see CheckCurrentTab.
    /// </summary>
    public GameObject sortSwapBtn;
    
    private void Start()
    {
        // A failure in these lookups is only logged. The packet setup and InitStore below still
        // run afterwards.
        try
        {
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
            costumeList = _uiController.GetEnterLobby.costumeList;
            heroList = _uiController.GetEnterLobby.heroes;
            Costume_EnterShopResult = _uiController.Costume_EnterShopResult;
            // Cleared on every entry to the store.
            _uiController.LastSelectedIconUidx = 0;

            _uiController.bCharactorDetailToCostume = false;

            // The flag is set by NetworkRev after a package purchase and cleared here, so the help
            // popup shows once per flag.
            if(_uiController.bShowCostumePackageHelp)
            {
                PopupManager.instance.MakeCostumePackageHelpPopup();
                _uiController.bShowCostumePackageHelp = false;
            }            

            // Back-button handlers are replaced one frame later, not here; see SetBackBtn.
            StartCoroutine(SetBackBtn());
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
        }

        packet = new List<object>();
        revParam = null;
        // InitStore runs only after packet and revParam are ready, because the handlers it
        // installs can send requests.
        InitStore();
    }

    /// <summary>
    /// Runs every frame, so the sale-buff text stays current while the screen is open.
    /// </summary>
    private void Update()
    {
        SaleBuffTimeUpdate();
    }

    /// <summary>
    /// Turns a remaining-seconds count into the sale-buff label. For 3725 s the TimeSpan is 1 h 2
    /// min 5 s; Minutes is 2, so format 79 gets (1, 2). For 45 s, Minutes is 0 and TotalSeconds is
    /// between 0 and 60, so format 80 gets 45. Below 1 s the text becomes empty.
    /// </summary>
    private void SetSaleBuffTimeText(int _TotalSecond)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, _TotalSecond);

        // Minutes is the minutes part of the span, not the total minutes, so this test looks only
        // at that part.
        if (timeSpan.Minutes >= 1)
        {
            SaleBuffTimeText = SSLocalization.Format("costume", 79, timeSpan.Hours, timeSpan.Minutes);
        }
        else if(timeSpan.TotalSeconds < 60 && timeSpan.TotalSeconds > 0)
        {
            SaleBuffTimeText = SSLocalization.Format("costume", 80, timeSpan.Seconds);
        }        
        else if(timeSpan.TotalSeconds < 1)
        {
            SaleBuffTimeText = string.Empty;
        }
    }

    /// <summary>
    /// Waits one frame and then swaps the shared back button's click handlers, so any handler added
    /// to it before the next frame is removed too.
    /// </summary>
    private IEnumerator SetBackBtn()
    {
        yield return null;
        // Clear removes every handler the previous screen left on the shared button, so a back
        // press runs only SelectBackBtn.
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }
    /// <summary>
    /// Leaves the store by popping the current screen off UIController's UI stack.
    /// </summary>
    public void SelectBackBtn()
    {
        Debug.LogWarning("costume1 back");
       
        _uiController.PopUI();
    }

    /// <summary>
    /// Order matters. Sale data comes first, because the grids read Costume_EnterShopResult. The
    /// tab handlers are added before InitPackageList chooses the opening tab. The popular, new and
    /// hero lists each compare against costumeStoreCosIdx, and the first match clears it, so an
    /// item listed both as popular and new reopens only from the popular grid.
    /// </summary>
    public void InitStore()
    {
        InitSaleData();
        InitTabBtn();
        InitPackageList();
        InitPopulerList();
        InitNewList();
        InitCostumeList();
    }

    /// <summary>
    /// Add appends instead of replacing, so each InitStore call registers one more CheckCurrentTab
    /// handler on every toggle.
    /// </summary>
    void InitTabBtn()
    {
        TapPanel.transform.FindChild("package").GetComponent<UIToggle>().onChange.Add(new EventDelegate(CheckCurrentTab));
        TapPanel.transform.FindChild("new").GetComponent<UIToggle>().onChange.Add(new EventDelegate(CheckCurrentTab));
        TapPanel.transform.FindChild("all").GetComponent<UIToggle>().onChange.Add(new EventDelegate(CheckCurrentTab));
    }

    public void InitSaleData()
    {
        Costume_EnterShopResult.saleBuff = _uiController.Costume_EnterShopResult.saleBuff;
        // Copies the buff's discount rate into the lobby data, or 0 when there is no buff, for use
        // elsewhere.
        _uiController.GetEnterLobby.costume_discount_rate = this.Costume_EnterShopResult.saleBuff != null ? this.Costume_EnterShopResult.saleBuff.dcRate : 0;

        if (this.Costume_EnterShopResult.saleBuff != null)
        {
            // A timer exists only while the buff has remaining seconds. Otherwise the timer is
            // cleared and Update skips it.
            if(this.Costume_EnterShopResult.saleBuff.remainTimes >0)
            {                
                if (SaleBuffTimer != null)
                {
                    // Either way, a new CountRef starts counting down from now with the server's
                    // remaining seconds, replacing any earlier timer.
                    SaleBuffTimer = new CountRef();
                    SaleBuffTimer.Init(DateTime.Now, this.Costume_EnterShopResult.saleBuff.remainTimes);
                }
                else
                {
                    SaleBuffTimer = new CountRef();
                    SaleBuffTimer.Init(DateTime.Now, this.Costume_EnterShopResult.saleBuff.remainTimes);
                }                
            }           
            else
            {
                SaleBuffTimer = null;
            }
        }
        else
        {
            SaleBuffTimer = null;
        }
    }

    /// <summary>
    /// Advances the countdown once per frame. While time remains it refreshes the label; at zero it
    /// retires the buff.
    /// </summary>
    void SaleBuffTimeUpdate()
    {
        if(SaleBuffTimer != null)
        {
            SaleBuffTimer.CounterUpdate();

            if (SaleBuffTimer.TotalSeconds > 0)
            {
                SetSaleBuffTimeText(SaleBuffTimer.TotalSeconds);
            }
            else if (this.Costume_EnterShopResult.saleBuff != null)
            {
                // The expiry reset runs only while the server buff still reports time, so it
                // happens once per buff.
                if (this.Costume_EnterShopResult.saleBuff.remainTimes > 0)
                {
                    this.Costume_EnterShopResult.saleBuff.remainTimes = 0;
                    this.Costume_EnterShopResult.saleBuff = null;
                    // Puts an empty CostumeSaleBuffInfo where the buff was instead of leaving
                    // null, then drops the timer so the countdown stops.
                    this.Costume_EnterShopResult.saleBuff = new CostumeSaleBuffInfo();
                    SaleBuffTimer = null;
                }
            }
        }
    }
    /// <summary>
    /// Opens the sale-buff popup. An active buff (non-null with remaining seconds) gives title 81,
    /// message 74 and its discount rate. Otherwise there is no title, message 75 and a rate of 0.
    /// </summary>
    public void SelectCostumeSaleBuffBtn()
    {
        if (this.Costume_EnterShopResult.saleBuff != null)
        {
            if (this.Costume_EnterShopResult.saleBuff.remainTimes > 0)
            {
                string message = SSLocalization.Format("costume", 74);
                string title = SSLocalization.Format("costume", 81);
                PopupManager.instance.MakeCostumeSaleBuffPopup(title, message, Costume_EnterShopResult.saleBuff.dcRate, SaleBuffTimeText); 
            }
            else
            {
                string message = SSLocalization.Format("costume", 75);
                string title = string.Empty;
                PopupManager.instance.MakeCostumeSaleBuffPopup(title, message,0, SaleBuffTimeText);
            }          
        }
        else
        {
            string message = SSLocalization.Format("costume", 75);
            string title = string.Empty;
            PopupManager.instance.MakeCostumeSaleBuffPopup(title, message, 0, SaleBuffTimeText);
        }
    }

    void InitPackageList()
    {
        // The child count is read once and index 0 is taken on every pass. This relies on each
        // destroyed child leaving the parent right away, so the next child moves to index 0.
        for (int i = GridList[(int)eGridList.Package].transform.childCount; i > 0; --i)
            NGUITools.Destroy(GridList[(int)eGridList.Package].transform.GetChild(0).gameObject);

        List<CostumeProductPackages> packages = Costume_EnterShopResult.packages;

        for (int i = 0; i < packages.Count; i++)
        {
            CostumeProductPackages package = packages[i];
            // Each package names its own prefab under Etc_UI/CostumePackage. If that prefab fails
            // to load, the package is skipped without any message.
            GameObject prefab = Resmanager.AssetLoad(ASSET_TYPE.ETC_UI, "Etc_UI/CostumePackage/" + package.prefabName, "prefab") as GameObject;
            if (prefab != null)
            {
                GameObject child = NGUITools.AddChild(GridList[(int)eGridList.Package], prefab);
                SetPackageObj(child, package);
            }
        }

        // With no packages at all, a single placeholder prefab is added so the grid is not empty.
        if (packages.Count == 0)
        {
            GameObject prefab = Resmanager.Load("UI/Costume/New_CostumePackageDefalt", "prefab") as GameObject;
            GameObject child = NGUITools.AddChild(GridList[(int)eGridList.Package], prefab);
        }

        // Opening tab: costumeStoreIdx 1 selects "new" and 2 selects "all". If neither is set,
        // "new" is used when there are no packages and "package" otherwise. Both indices are then
        // reset to 0, so the choice only applies to this rebuild.
        if (ManagerCS.instance.costumeStoreIdx.Equals(1))
        {
            TapPanel.transform.FindChild("new").GetComponent<UIToggle>().startsActive = true;
        }
        else if (ManagerCS.instance.costumeStoreIdx.Equals(2))
        {
            TapPanel.transform.FindChild("all").GetComponent<UIToggle>().startsActive = true;
        }
        else if (packages.Count == 0)
        {
            TapPanel.transform.FindChild("new").GetComponent<UIToggle>().startsActive = true;
        }
        else
        {
            TapPanel.transform.FindChild("package").GetComponent<UIToggle>().startsActive = true;
        }
        ManagerCS.instance.costumeStoreIdx = 0;
        ManagerCS.instance.tmpcostumeStoreIdx = 0;
        GridList[(int)eGridList.Package].GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Fills the popular grid. The icon prefab is loaded once and reused for every product.
    /// </summary>
    void InitPopulerList()
    {
        for (int i = GridList[(int)eGridList.Hot].transform.childCount; i > 0; --i)
            NGUITools.Destroy(GridList[(int)eGridList.Hot].transform.GetChild(0).gameObject);

        GameObject prefab = Resmanager.Load("UI/Costume/New_CostumeIcon", "prefab") as GameObject;

        List<Numeric64> list = Costume_EnterShopResult.popularProducts;
        for (int i = 0; i < list.Count; i++)
        {
            Numeric64 product = list[i];
            GameObject child = NGUITools.AddChild(GridList[(int)eGridList.Hot], prefab);
            // Clicking opens the equip popup for this costume. It also stores the costume and tab
            // index 1, the value the "new" tab uses, so a rebuild can reopen the same item.
            SetCostumeObj(child, (int)product.value, delegate
            {
                GameObject popup = PopupManager.instance.MakeEquipCostumePopup(null);
                popup.GetComponent<CostumeEquip>().SetSelectCostumeIdx((int)product.value, this);
                ManagerCS.instance.tmpcostumeStoreCosIdx = (int)product.value;
                ManagerCS.instance.tmpcostumeStoreIdx = 1;
            });

            // Reopens the item that was selected before a rebuild by running its click handler.
            // Clearing the index stops any later match, in this grid or the next ones, from
            // opening a second popup.
            if (ManagerCS.instance.costumeStoreCosIdx == (int)product.value)
            {
                EventDelegate.Execute(child.GetComponent<UIButton>().onClick);
                ManagerCS.instance.costumeStoreCosIdx = 0;
            }
        }
        // Reposition lays the grid out now, and repositionNow asks for one more layout pass on the
        // grid's next update.
        GridList[(int)eGridList.Hot].GetComponent<UIGrid>().Reposition();
        GridList[(int)eGridList.Hot].GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Same as InitPopulerList, but fills the new grid from newProducts, and its clicks record the
    /// same tab index 1.
    /// </summary>
    void InitNewList()
    {
        for (int i = GridList[(int)eGridList.New].transform.childCount; i > 0; --i)
            NGUITools.Destroy(GridList[(int)eGridList.New].transform.GetChild(0).gameObject);

        GameObject prefab = Resmanager.Load("UI/Costume/New_CostumeIcon", "prefab") as GameObject;
        List<Numeric64> list = Costume_EnterShopResult.newProducts;
        for (int i = 0; i < list.Count; i++)
        {
            Numeric64 product = list[i];
            GameObject child = NGUITools.AddChild(GridList[(int)eGridList.New], prefab);
            SetCostumeObj(child, (int)product.value, delegate
            {
                GameObject popup = PopupManager.instance.MakeEquipCostumePopup(null);
                popup.GetComponent<CostumeEquip>().SetSelectCostumeIdx((int)product.value, this);
                ManagerCS.instance.tmpcostumeStoreCosIdx = (int)product.value;
                ManagerCS.instance.tmpcostumeStoreIdx = 1;
            });

            // A match here fires only if the popular grid did not already use and clear
            // costumeStoreCosIdx.
            if (ManagerCS.instance.costumeStoreCosIdx == (int)product.value)
            {
                EventDelegate.Execute(child.GetComponent<UIButton>().onClick);
                ManagerCS.instance.costumeStoreCosIdx = 0;
            }
        }
        GridList[(int)eGridList.New].GetComponent<UIGrid>().Reposition();
        GridList[(int)eGridList.New].GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Builds the hero list: one entry per representative hero of the costume groups found in
    /// skinlist.
    /// </summary>
    void InitCostumeList()
    {
        for (int i = GridList[(int)eGridList.List].transform.childCount; i > 0; --i)
            NGUITools.Destroy(GridList[(int)eGridList.List].transform.GetChild(0).gameObject);

        GameObject prefab = Resmanager.Load("UI/Costume/New_CostumeHeroIcon", "prefab") as GameObject;

        // The negated compare sorts by orderid, highest first. For orderids 5, 9, 2 the result is
        // 9, 5, 2.
        Costume_EnterShopResult.skinlist.Sort((a, b) => -a.orderid.CompareTo(b.orderid));

        List<int> list = TableManagerCS.instance.CostumeListTable.GetRepresentationHeroList(Costume_EnterShopResult.skinlist);

        for (int i = 0; i < list.Count; i++)
        {
            int heroidx = list[i];
            GameObject child = NGUITools.AddChild(GridList[(int)eGridList.List], prefab);
            // Clicking goes from hero to group to that group's representative costume. The stored
            // value is heroidx, not a costume index, with tab index 2, because the reopen check
            // below compares against heroidx.
            SetCostumeListHeroObj(child, heroidx, delegate
            {
                GameObject popup = PopupManager.instance.MakeEquipCostumePopup(null);
                int groupidx = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(heroidx);
                int cosidx = TableManagerCS.instance.CostumeListTable.GetRepresentationCostumeIdx(groupidx);
                popup.GetComponent<CostumeEquip>().SetSelectCostumeIdx(cosidx, this);
                ManagerCS.instance.tmpcostumeStoreCosIdx = heroidx;
                ManagerCS.instance.tmpcostumeStoreIdx = 2;
            });

            if (ManagerCS.instance.costumeStoreCosIdx == heroidx)
            {
                EventDelegate.Execute(child.GetComponent<UIButton>().onClick);
                ManagerCS.instance.costumeStoreCosIdx = 0;
            }
        }
        // Sorting None keeps creation order. This undoes the Alphabetic sorting set by the
        // owned-first sort.
        GridList[(int)eGridList.List].GetComponent<UIGrid>().sorting = UIGrid.Sorting.None;
        GridList[(int)eGridList.List].GetComponent<UIGrid>().Reposition();
        GridList[(int)eGridList.List].GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Fills one package card and wires its click handler.
    /// </summary>
    void SetPackageObj(GameObject obj, CostumeProductPackages package)
    {
        Transform transfoR = obj.transform;
        Transform Title = transfoR.FindChild("title");
        Title.GetComponent<UILabel>().text = package.packageName;
        // A first child of the title, if present, gets the same package name.
        if (Title.GetChild(0) != null)

            Title.GetChild(0).GetComponent<UILabel>().text = package.packageName;

        // Both the discount label and its child label get the same format-38 text with the package
        // rate.
        transfoR.FindChild("dc").GetComponent<UILabel>().text = SSLocalization.Format("costume", 38, package.dcRate);
        transfoR.FindChild("dc/Label").GetComponent<UILabel>().text = SSLocalization.Format("costume", 38, package.dcRate);

        if (package.sbType == CostumeSaleBoostType.TimeLimit)
        {
            transfoR.FindChild("time").gameObject.SetActive(true);
            UILabel timeLabel = transfoR.FindChild("time").GetComponent<UILabel>();
            // Time-limited packages count down on the card. The update callback decrements
            // saleInfo.remainTimeSecs each second, so the click check below sees the live value.
            // Other package types never decrement it.
            StartCoroutine(LimitTimer(timeLabel, package.saleInfo.remainTimeSecs, delegate
            {
                package.saleInfo.remainTimeSecs--;
            }));
        }
        else
        {
            transfoR.FindChild("time").gameObject.SetActive(false);
        }

        // Set replaces any earlier handler. An expired package shows message 46, and confirming it
        // reloads the store.
        EventDelegate.Set(transfoR.GetComponent<UIButton>().onClick, new EventDelegate.Callback(delegate
        {
            if (package.saleInfo.remainTimeSecs > 0)
            {
                GameObject popup = PopupManager.instance.MakeCostumePackagePopup();
                SetCostumePackagePopup(popup, package);
            }
            else
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 46), delegate
                {
                    _uiController.ChangeUI2(UIState.CostumeStore, true);
                }, null, new Vector3(), 3, -1);
            }
        }));
    }
    /// <summary>
    /// Fills the package popup. It shows prices only for costumes not yet owned, lists every
    /// costume in the package and sets up the buy button.
    /// </summary>
    void SetCostumePackagePopup(GameObject popup, CostumeProductPackages package)
    {
        Transform panel = popup.transform.FindChild("Camera/Panel");

        panel.FindChild("title").GetComponent<UILabel>().text = package.packageName;

        // Works on a copy, so removing owned costumes leaves package.products complete for the
        // icon grid below.
        List<CostumePackageSaleProduct> products = new List<CostumePackageSaleProduct>();
       
        for (int i = 0; i < package.products.Count; i++)
        {
            products.Add(package.products[i]);
        }

        for (int i = 0; i < costumeList.Count; i++)
        {
            CostumeArticle costume = costumeList[i];
            // Find returns null when the owned costume is not in the package. Remove then finds no
            // match and the list is unchanged.
            var data = products.Find(row => row.cosidx == costume.cosidx);
            products.Remove(data);
        }

        // Sums each currency over the unowned items, at both regular and discounted prices. For
        // dia costs 100, 200 and 300 with the 200 item owned, diaPrice is 400.
        int diaPrice = products.Sum(row => row.dia_regularcost);
        int rubyPrice = products.Sum(row => row.ruby_regularcost);
        int diaDC = products.Sum(row => row.dia_cost);
        int rubyDC = products.Sum(row => row.ruby_cost);

        panel.FindChild("dia").GetComponent<UILabel>().text = diaPrice.ToString();
        panel.FindChild("ruby").GetComponent<UILabel>().text = rubyPrice.ToString();
        panel.FindChild("diaDC").GetComponent<UILabel>().text = diaDC.ToString();
        panel.FindChild("rubyDC").GetComponent<UILabel>().text = rubyDC.ToString();

        Transform subPanel = popup.transform.FindChild("Camera/SubPanel");

        subPanel.FindChild("dc").GetComponent<UILabel>().text = SSLocalization.Format("costume", 38, package.dcRate);
        subPanel.FindChild("dc/Label").GetComponent<UILabel>().text = SSLocalization.Format("costume", 38, package.dcRate);

        UIGrid grid = panel.FindChild("Scroll View/Grid").GetComponent<UIGrid>();

        GameObject prefab = Resmanager.Load("UI/Costume/New_PackageCostumeIcon", "prefab") as GameObject;
        // Every product gets an icon, owned or not. Owned ones carry the ribbon set in
        // SetPackageCostumeIcon.
        for (int i = 0; i < package.products.Count; i++)
        {
            CostumePackageSaleProduct product = package.products[i];
            GameObject child = NGUITools.AddChild(grid.gameObject, prefab);
            SetPackageCostumeIcon(child, product);
            // Clicking the first icon fills the model viewer and stat panel as soon as the popup
            // opens.
            if (i == 0)
                EventDelegate.Execute(child.GetComponent<UIButton>().onClick);
        }

        UIButton btn = panel.FindChild("ok").GetComponent<UIButton>();
        EventDelegate.Set(btn.onClick, new EventDelegate.Callback(delegate
        {
            if (package.saleInfo.remainTimeSecs <= 0)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 46), delegate
                {
                    _uiController.ChangeUI2(UIState.CostumeStore, true);
                }, null, new Vector3(), 3, -1);
            }

            // If every item is already owned there is nothing to buy, so message 40 is shown and
            // the purchase stops.
            if (products.Count <= 0)
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 40), null, null, new Vector3(), 3, -1);
                return;
            }
            // Funds are checked against the discounted totals, not the regular prices.
            if (!CheckFinance(diaDC, rubyDC)) return;

            // If any costume in the package has nAwaken == 1, confirmation message 63 is used
            // instead of 39.
            bool isA = false;
            for (int i = 0; i < package.products.Count; i++)
            {
                if (TableManagerCS.instance.CostumeListTable.FindSkinList(package.products[i].cosidx).nAwaken == 1)
                {
                    isA = true;
                    break;
                }
            }
            // Only the confirm callback sends the request. It rebuilds packet, sends the package's
            // saleInfo as buyWhat, and starts NetworkRev to wait for the reply.
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("costume", isA ? 63 : 39, package.packageName), delegate
                {
                    packet.Clear();
                    Costume_BuyPackageProductRequestParameter p = new Costume_BuyPackageProductRequestParameter();
                    p.ctoken = NetworkCS.UserAccount.ctoken;
                    p.version = ApplicationData.GameVersion;
                    p.langCode = ApplicationData.language;
                    p.sessionKey = ApplicationData.Sessionkey;
                    p.countryCode = ApplicationData.ClientLanguage;

                    p.buyWhat = package.saleInfo;

                    packet.Add(p);
                    NetworkCS.instance.Connect(PacketType.Costume_BuyPackageProductRequestParameter, packet,   RevDelegate, false);
                    StartCoroutine(NetworkRev(PacketType.Costume_BuyPackageProductRequestParameter));
                }, null, new Vector3(), 3, -1);

        }));
    }

    /// <summary>
    /// Checks dia before ruby and stops at the first shortfall. Having exactly the price passes:
    /// cash 500 against dia 500 returns true. A dia shortfall offers a jump to the dia store
    /// through the OK/clear popup; a ruby shortfall only shows a notice.
    /// </summary>
    private bool CheckFinance(int dia, int ruby)
    {
        if (_uiController._FinaceObject._Finance.cash < dia)
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Get("arenaReady", 13), _uiController._FinaceObject.GoStoreDia, null, new Vector3(), 3, -1);           

            return false;
        }
        if (_uiController._FinaceObject._Finance.ruby < ruby)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Shop", 149), null, null, new Vector3(), 3, -1);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fills a package-popup icon with the costume's hero icon. The ribbon shows text 47 only when
    /// the player already owns that costume.
    /// </summary>
    void SetPackageCostumeIcon(GameObject obj, CostumePackageSaleProduct product)
    {
        Transform transform = obj.transform;
        SkinList costume = TableManagerCS.instance.CostumeListTable.FindSkinList(product.cosidx);


        string texturePath = TableManagerCS.instance.CostumeListTable.GetCostumeHeroIcon(product.cosidx);
        transform.FindChild("CharIcon").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, texturePath);
        UISprite ribon = transform.FindChild("ribon").GetComponent<UISprite>();
        UILabel ribonLabel = transform.FindChild("ribon/Label").GetComponent<UILabel>();
        ribon.gameObject.SetActive(false);

        var data = costumeList.Find(row => row.cosidx == costume.cosidx);
        if (data != null)
        {
            ribon.gameObject.SetActive(true);
            ribonLabel.text = SSLocalization.Format("costume", 47);
        }

        GameObject select = transform.FindChild("select").gameObject;
        // Moves the highlight to this icon, hiding the previous icon's "select" child, then shows
        // this costume in the model viewer.
        EventDelegate.Set(obj.GetComponent<UIButton>().onClick, new EventDelegate.Callback(delegate
        {
            if (selectPackageCostumeIcon != null)
                selectPackageCostumeIcon.transform.FindChild("select").gameObject.SetActive(false);

            select.SetActive(true);
            selectPackageCostumeIcon = obj;
            SetModelViewer(costume);
        }));
    }

    /// <summary>
    /// Expects the package popup to be open, because the viewer and sub panel are found inside that
    /// popup.
    /// </summary>
    void SetModelViewer(SkinList costume)
    {
        Popup popup = PopupManager.instance.GetPopup(PopupType.COSTUMEPACKAGE);
        CharModelViewUI modelView = popup.transform.FindChild("Camera/ModelCamera/CharModelView").GetComponent<CharModelViewUI>();

        // The model uses the costume group's representative hero, so the costume is shown on that
        // hero.
        int heroidx = TableManagerCS.instance.CostumeListTable.GetRepresentationHero(costume.group_idx); ;
        modelView.MakeCostumeModel(heroidx, costume.cosidx);

        Transform subPanel = popup.transform.FindChild("Camera/SubPanel");
        CostumeStatDesc statDesc = TableManagerCS.instance.CostumeStatTable.GetCostumeMaxStat(costume.cosidx);

        subPanel.FindChild("name").GetComponent<UILabel>().text = costume.name;

        subPanel.FindChild("Max").gameObject.SetActive(false);

        UIGrid grid = subPanel.FindChild("stat").GetComponent<UIGrid>();
        // Passes the max stats as both values, so the labels show max numbers and the "Max" marker
        // stays hidden.
        SetCostumeStat(grid, statDesc, statDesc);
    }

    /// <summary>
    /// Hides every slot, then fills at most three in a fixed order: attack, defence, HP, attack
    /// speed, move speed. Only stats whose maxStat value is above 0 take a slot. With atk 5, def 0,
    /// hp 3, atkSPD 0 and movSPD 2, the slots become atk, hp, movSPD. A fourth positive stat gets
    /// no slot, and the grid needs at least three children when three stats are positive.
    /// </summary>
    void SetCostumeStat(UIGrid grid, CostumeStatDesc stat, CostumeStatDesc maxStat)
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            grid.transform.GetChild(i).gameObject.SetActive(false);
        }

        int seq = 0;
        if (maxStat.atkRate > 0 && seq < 3)
        {
            UISprite sprite = grid.transform.GetChild(seq).GetComponent<UISprite>();
            sprite.gameObject.SetActive(true);
            UILabel label = sprite.transform.GetChild(0).GetComponent<UILabel>();

            sprite.spriteName = "support_attack_i";
            sprite.MakePixelPerfect();
            label.text = string.Format("+{0}%", stat.atkRate);
            seq++;
        }
        if (maxStat.defRate > 0 && seq < 3)
        {
            UISprite sprite = grid.transform.GetChild(seq).GetComponent<UISprite>();
            sprite.gameObject.SetActive(true);
            UILabel label = sprite.transform.GetChild(0).GetComponent<UILabel>();

            sprite.spriteName = "support_protection_i";
            sprite.MakePixelPerfect();
            label.text = string.Format("+{0}%", stat.defRate);
            seq++;
        }
        if (maxStat.hpRate > 0 && seq < 3)
        {
            UISprite sprite = grid.transform.GetChild(seq).GetComponent<UISprite>();
            sprite.gameObject.SetActive(true);
            UILabel label = sprite.transform.GetChild(0).GetComponent<UILabel>();

            sprite.spriteName = "support_strength_i";
            sprite.MakePixelPerfect();
            label.text = string.Format("+{0}%", stat.hpRate);
            seq++;
        }
        if (maxStat.atkSPD > 0 && seq < 3)
        {
            UISprite sprite = grid.transform.GetChild(seq).GetComponent<UISprite>();
            sprite.gameObject.SetActive(true);
            UILabel label = sprite.transform.GetChild(0).GetComponent<UILabel>();

            sprite.spriteName = "support_ATK_speed_i";
            sprite.MakePixelPerfect();
            label.text = string.Format("+{0}%", stat.atkSPD);
            seq++;
        }
        if (maxStat.movSPD > 0 && seq < 3)
        {
            UISprite sprite = grid.transform.GetChild(seq).GetComponent<UISprite>();
            sprite.gameObject.SetActive(true);
            UILabel label = sprite.transform.GetChild(0).GetComponent<UILabel>();

            sprite.spriteName = "support_mobility_i";
            sprite.MakePixelPerfect();
            label.text = string.Format("+{0}%", stat.movSPD);
            seq++;
        }
        grid.Reposition();
    }

    /// <summary>
    /// Picks one state in priority order: general type gives Basic, event flag gives Event, then
    /// New, Hot, Limit and Sale by lookup, and NotForSale when nothing matches. A costume on both
    /// the new and popular lists counts as New.
    /// </summary>
    eSaleState GetSaleState(SkinList costume)
    {
        if (costume.type == eSkinType.general)
            return eSaleState.Basic;
        else if (costume.nEvent == 1)
            return eSaleState.Event;

        Numeric64 newProduct = Costume_EnterShopResult.newProducts.Find(row => row.value == costume.cosidx);
        if (newProduct != null)
            return eSaleState.New;

        Numeric64 hotProduct = Costume_EnterShopResult.popularProducts.Find(row => row.value == costume.cosidx);
        if (hotProduct != null)
            return eSaleState.Hot;

        Costume_EnterShopResultParameter.CommonTimeLimitProduct limitProduct = Costume_EnterShopResult.TLPrdList.Find(row => row.product.cosidx == costume.cosidx);
        if (limitProduct != null)
            return eSaleState.Limit;

        CostumeSaleProduct product = Costume_EnterShopResult.commonProducts.Find(row => row.cosidx == costume.cosidx);
        if (product != null)
            return eSaleState.Sale;

        return eSaleState.NotForSale;
    }

    /// <summary>
    /// Resets every optional part of the icon on each call. That lets the DC timer's finish
    /// callback redraw the icon by calling this method again.
    /// </summary>
    void SetCostumeObj(GameObject obj, int cosidx, voidDelegate d = null)
    {
        Transform transform = obj.transform;
        SkinList costume = TableManagerCS.instance.CostumeListTable.FindSkinList(cosidx);

        UILabel label = transform.FindChild("name").GetComponent<UILabel>();
        label.text = costume.name;

        UITexture tex = transform.FindChild("costume").GetComponent<UITexture>();
        tex.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, costume.list_icon);

        transform.FindChild("icon").gameObject.SetActive(false);

        UISprite ribon = transform.FindChild("ribon").GetComponent<UISprite>();
        ribon.gameObject.SetActive(false);
        UILabel ribonLabel = transform.FindChild("ribon/text").GetComponent<UILabel>();

        UILabel stateLabel = transform.FindChild("state").GetComponent<UILabel>();
        stateLabel.gameObject.SetActive(false);
        UISprite under = transform.FindChild("under_back").GetComponent<UISprite>();
        under.gameObject.SetActive(false);
        UILabel timeLabel = transform.FindChild("time").GetComponent<UILabel>();
        timeLabel.gameObject.SetActive(false);

        GameObject price = transform.FindChild("price").gameObject;
        price.SetActive(false);

        GameObject _7star = transform.FindChild("7star").gameObject;
        _7star.SetActive(costume.nAwaken == 1);

        eSaleState result = GetSaleState(costume);
        // An entry in dcProducts overrides whatever state GetSaleState returned. A label-less
        // LimitTimer counts down its remaining seconds, and when it finishes the icon is redrawn
        // with the same arguments.
        CostumeCommonDCSale dcProduct = Costume_EnterShopResult.dcProducts.Find(row => row.cosidx == cosidx);
        if (dcProduct != null)
        {
            result = eSaleState.DC;
            StartCoroutine(LimitTimer(null, dcProduct.remainTimes, null, delegate
            {
                SetCostumeObj(obj, cosidx, d);
            }));
        }

        // Basic and Sale have no ribbon. Every other state shows the ribbon with its own colour
        // and text.
        switch (result)
        {
            case eSaleState.Sale:
                break;
            case eSaleState.Event:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(121, 43, 139, 255);
                ribonLabel.text = SSLocalization.Format("costume", 55);
                break;
            case eSaleState.DC:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(248, 88, 29, 255);
                ribonLabel.text = SSLocalization.Format("costume", 52, dcProduct.dcRate);
                break;
            case eSaleState.Hot:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(223, 239, 106, 255);
                ribonLabel.text = SSLocalization.Format("costume", 23);
                break;
            case eSaleState.Limit:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(163, 231, 251, 255);
                ribonLabel.text = SSLocalization.Format("costume", 24);
                break;
            case eSaleState.New:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(251, 194, 92, 255);
                ribonLabel.text = SSLocalization.Format("costume", 22);
                break;
            case eSaleState.NotForSale:
                ribon.gameObject.SetActive(true);
                ribon.color = DefineClass.getColor(163, 40, 40, 255);
                ribonLabel.text = SSLocalization.Format("costume", 25);
                break;
        }

        // Owned costumes get a green under bar and label 49, alongside any sale ribbon.
        CostumeArticle costumeData = costumeList.Find(row => row.cosidx == costume.cosidx);
        if (costumeData != null)
        {
            under.gameObject.SetActive(true);
            under.color = DefineClass.getColor(103, 197, 100, 255);
            stateLabel.gameObject.SetActive(true);
            stateLabel.text = SSLocalization.Format("costume", 49);
        }

        GameObject select = transform.FindChild("select").gameObject;
        select.SetActive(false);
        UIButton btn = transform.GetComponent<UIButton>();
        // Set replaces earlier click handlers. Without a callback, the button keeps whatever
        // handler it already had.
        if (d != null)
        {
            EventDelegate.Set(btn.onClick, new EventDelegate.Callback(()=>
                {
                    d();
                }));
        }
    }

    /// <summary>
    /// Fills a hero-list entry. The base hero fields come first, then the group's costumes decide
    /// the "un" marker and the ribbon.
    /// </summary>
    void SetCostumeListHeroObj(GameObject obj, int heroidx, voidDelegate d = null)
    {
        Transform transform = obj.transform;

        SetBaseHeroObj(obj, heroidx, d);

        int groupidx = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(heroidx);
        List<SkinList> allCostumeList = TableManagerCS.instance.CostumeListTable.GetCostumeList(groupidx);
        allCostumeList.Sort((a, b) => -a.orderid.CompareTo(b.orderid));
        List<GroupList> costumeGroupList = TableManagerCS.instance.CostumeListTable.GetCoustumGroup(groupidx);
        List<HeroCompanion> haveCostumelist = new List<HeroCompanion>();
        // Collects owned heroes that belong to this costume group. If there are none, "un" is
        // shown; this method never hides it again.
        for (int i = 0; i < heroList.Count; i++)
        {
            var hero = heroList[i];
            var data = costumeGroupList.Find(row => row.hero_index == hero.idx);
            if (data != null)
            {
                haveCostumelist.Add(hero);
            }
        }
        if (haveCostumelist.Count <= 0)
            transform.FindChild("un").gameObject.SetActive(true);


        bool dcRibon = false;
        CostumeCommonDCSale dcRibonData = new CostumeCommonDCSale();
        // Checks the group's costumes in descending orderid. The first one with a DC entry
        // supplies the ribbon rate and starts the timer that redraws this entry when it ends.
        for (int i = 0; i < allCostumeList.Count; ++i)
        {
            dcRibonData = Costume_EnterShopResult.dcProducts.Find(row => row.cosidx == allCostumeList[i].cosidx);
            if (dcRibonData != null)
            {
                StartCoroutine(LimitTimer(null, dcRibonData.remainTimes, null, delegate
                {
                    SetCostumeListHeroObj(obj, heroidx, d);
                }));
                dcRibon = true;
                break;
            }
        }

        bool limitRibon = false;
        for (int i = 0; i < allCostumeList.Count; ++i)
        {
            Costume_EnterShopResultParameter.CommonTimeLimitProduct limitData = Costume_EnterShopResult.TLPrdList.Find(row => row.product.cosidx == allCostumeList[i].cosidx);
            if (limitData != null)
            {
                limitRibon = true;
                break;
            }
        }
        bool newRibon = false;
        for (int i = 0; i < allCostumeList.Count; ++i)
        {
            Numeric64 newData = Costume_EnterShopResult.newProducts.Find(row => row.value == allCostumeList[i].cosidx);
            if (newData != null)
            {
                newRibon = true;
                break;
            }
        }
        bool hotRibon = false;
        for (int i = 0; i < allCostumeList.Count; ++i)
        {
            Numeric64 hotData = Costume_EnterShopResult.popularProducts.Find(row => row.value == allCostumeList[i].cosidx);
            if (hotData != null)
            {
                hotRibon = true;
                break;
            }
        }

        UISprite ribon = transform.FindChild("ribon").GetComponent<UISprite>();
        UILabel ribonLabel = transform.FindChild("ribon/Label").GetComponent<UILabel>();
        // Ribbon priority is DC, then time-limited, then new, then popular. With no match, the
        // ribbon stays hidden as SetBaseHeroObj left it.
        if (dcRibon)
        {
            ribon.gameObject.SetActive(true);
            ribon.color = DefineClass.getColor(248, 88, 29, 255);
            ribonLabel.text = SSLocalization.Format("costume", 52, dcRibonData.dcRate);
        }
        else if (limitRibon)
        {
            ribon.gameObject.SetActive(true);
            ribon.color = DefineClass.getColor(163, 231, 251, 255);
            ribonLabel.text = SSLocalization.Format("costume", 24);
        }
        else if (newRibon)
        {
            ribon.gameObject.SetActive(true);
            ribon.color = DefineClass.getColor(251, 194, 92, 255);
            ribonLabel.text = SSLocalization.Format("costume", 22);
        }
        else if (hotRibon)
        {
            ribon.gameObject.SetActive(true);
            ribon.color = DefineClass.getColor(223, 239, 106, 255);
            ribonLabel.text = SSLocalization.Format("costume", 23);
        }
    }

    /// <summary>
    /// Fills the shared hero icon fields by hero index. Star sprite, scale and background colour
    /// come from the hero grade. The ribbon, level, power, select, month line, Max and join parts
    /// are hidden, so a redraw starts from a clean entry.
    /// </summary>
    void SetBaseHeroObj(GameObject obj, int idx, voidDelegate d = null)
    {
        Transform transform = obj.transform;

        HeroBases hero = TableManagerCS.instance.HeroTable.FindHeroBase(idx);

        transform.FindChild("icon").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, hero.g_index);
        transform.FindChild("name").GetComponent<UILabel>().text = hero.heroname;
        UISprite star = transform.FindChild("star").GetComponent<UISprite>();
        star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, hero.grade);
        star.MakePixelPerfect();
        star.transform.localScale = DefineClass.VECTOR_06;
        UISprite back = transform.FindChild("back").GetComponent<UISprite>();
        back.color = DefineClass.getHeroBackColor(hero.grade);

        transform.FindChild("type").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(idx);
        transform.FindChild("ribon").gameObject.SetActive(false);
        transform.FindChild("level").gameObject.SetActive(false);
        transform.FindChild("power").gameObject.SetActive(false);
        transform.FindChild("select").gameObject.SetActive(false);
        transform.FindChild("HeroMonthLine").gameObject.SetActive(false);
        transform.FindChild("Max").gameObject.SetActive(false);
        transform.FindChild("join").gameObject.SetActive(false);
        UIButton btn = transform.GetComponent<UIButton>();
        if (d != null)
        {
            EventDelegate.Set(btn.onClick, new EventDelegate.Callback(()=>
                {
                    d();
            }));
        }
    }
    
    /// <summary>
    /// Coroutine countdown for a time value in seconds. It stops when this component's object is
    /// disabled or destroyed. For 90061 s the label reads 1 day 1 hour (format 27). Under a day but
    /// at least an hour, format 28 shows hours and minutes; below that, format 29 shows minutes and
    /// seconds.
    /// </summary>
    IEnumerator LimitTimer(UILabel label, int time, voidDelegate update = null, voidDelegate onFinish = null)
    {
        float seconds = 0;
        // Do-while: even when time starts at 0 or below, the label is drawn once and one frame
        // passes before onFinish runs.
        do
        {
            TimeSpan span = new TimeSpan(0, 0, time);

            if (label != null)
            {
                if (span.Days > 0)
                {
                    label.text = SSLocalization.Format("costume", 27, span.Days, span.Hours);
                }
                else if (span.Hours > 0)
                {
                    label.text = SSLocalization.Format("costume", 28, span.Hours, span.Minutes);
                }
                else
                {
                    label.text = SSLocalization.Format("costume", 29, span.Minutes, span.Seconds);
                }
            }
            yield return null;
            seconds += Time.deltaTime;
            // At most one second is counted per frame. The remainder is kept (1.03 leaves 0.03),
            // so a long frame's extra time carries over into later frames.
            if (seconds >= 1)
            {
                --time;
                --seconds;
                if (update != null)
                    update();
            }
        } while (time > 0);

        if (onFinish != null)
            onFinish();
    }

    /// <summary>
    /// Runs for toggles turning both on and off, but only the toggle turning on is handled. It
    /// stores the tab index that the item click handlers also use, shows the sort button only on
    /// "all", and starts a tab's tutorial if it has not been completed.
    /// </summary>
    void CheckCurrentTab()
    {
        int before = ManagerCS.instance.tmpcostumeStoreIdx;
        
        if (UIToggle.current.value)
        {
            switch (UIToggle.current.gameObject.name)
            {
                case "package":
                    sortSwapBtn.SetActive(false);
                    ManagerCS.instance.tmpcostumeStoreIdx = 0;
                    break;
                case "new":
                    sortSwapBtn.SetActive(false);
                    ManagerCS.instance.tmpcostumeStoreIdx = 1;
                    if (!TutorialManager.instance.CheckTutorial(TutorialID.CostumeTutorial_NewItem))
                    {
                        TutorialManager.instance.StartTutorial(TutorialID.CostumeTutorial_NewItem);
                    }
                    break;
                case "all":
                    ManagerCS.instance.tmpcostumeStoreIdx = 2;
                    sortSwapBtn.SetActive(true);
                    if (!TutorialManager.instance.CheckTutorial(TutorialID.CostumeTutorial_HeroList))
                    {
                        TutorialManager.instance.StartTutorial(TutorialID.CostumeTutorial_HeroList);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Network callback that stores the raw reply string for NetworkRev to pick up.
    /// </summary>
    void RevDelegate(ref string param)
    {
        revParam = param;
    }

    /// <summary>
    /// Checks revParam once per frame until a reply arrives. Unless CheckNetworkError reports a
    /// problem, the purchase result is handled. revParam is cleared afterwards in either case, so
    /// the next request waits for a new reply.
    /// </summary>
    IEnumerator NetworkRev(PacketType pType)
    {
        do
        {
            yield return null;
        } while (revParam == null);

        if (NetworkCS.CheckNetworkError(null))
        {
            switch (pType)
            {
                case PacketType.Costume_BuyPackageProductRequestParameter:
                    Costume_BuyPackageProductResultParameter res = JsonConvert.DeserializeObject<Costume_BuyPackageProductResultParameter>(revParam);

                    // Appends the bought costumes to the lobby list, then passes them to
                    // UIController and updates the new-product count.
                    for (int i = 0; i < res.sync_Costumes.Count; i++)
                    {
                        _uiController.GetEnterLobby.costumeList.Add(res.sync_Costumes[i]);
                    }
                    _uiController.GetCostume(res.sync_Costumes);

                    _uiController.GetEnterLobby.nCostumeShop_NewProduct = res.nCostumeShop_NewProduct;

                    PopupManager.instance.RemoveAllPops();
                    // Finds the bought package by event index so its name can appear in message
                    // 32.
                    CostumeProductPackages package = Costume_EnterShopResult.packages.Find(row => row.saleInfo.evtidx == res.buyWhat.evtidx);
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("costume", 32, package.packageName), delegate
                    {
                        _uiController.ChangeUI2(UIState.CostumeStore, true);
                        // If the stored opt-out key still has its default "False", the package
                        // help popup is flagged to show when the store reopens.
                        if (PlayerPrefs.GetString("CoustumePackageHelp_Cancel", "False").Equals("False"))
                        {
                            _uiController.bShowCostumePackageHelp = true;
                        }
                    }, null, new Vector3(), 3, -1);
                    break;
            }
        }
        revParam = null;
    }

    /// <summary>
    /// Switches the hero list between orderid order and owned-first order. Turning the mode off
    /// rebuilds the list and sets button text 66. Turning it on renames children and switches to
    /// Alphabetic sorting, with text 65.
    /// </summary>
    public void CostumeHaveHeroSortt()
    {
        UILabel text = sortSwapBtn.transform.FindChild("text").GetComponent<UILabel>();

        if (bCostumeHaveHeroSort)
        {
            InitCostumeList();
            bCostumeHaveHeroSort = false;
            if (text != null)
            {
                text.text = SSLocalization.Format("costume", 66);
            }

        }
        else
        {
            // Applies the same sort as InitCostumeList, so _Result[i] matches the child created at
            // index i.
            Costume_EnterShopResult.skinlist.Sort((a, b) => -a.orderid.CompareTo(b.orderid));

            List<int> _Result = TableManagerCS.instance.CostumeListTable.GetRepresentationHeroList(Costume_EnterShopResult.skinlist);
            int iNameSorting = 10;
            if (_uiController != null && _Result != null)
            {
                for (int i = 0; i < _Result.Count; i++)
                {
                    // Each child is named "ZZ_n" and renamed to plain "n" when an owned hero
                    // belongs to its group, with n counting up from 11. Digits sort before 'Z', so
                    // "12, ZZ_11, ZZ_13" shows the owned group first, and each part keeps its
                    // original order.
                    GridList[(int)eGridList.List].transform.GetChild(i).name = string.Format("ZZ_{0}", ++iNameSorting);
                    int groupidx = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(_Result[i]);
                    List<GroupList> costumeGroupList = TableManagerCS.instance.CostumeListTable.GetCoustumGroup(groupidx);
                    for (int j = 0; j < heroList.Count; j++)
                    {
                        var hero = heroList[j];
                        var data = costumeGroupList.Find(row => row.hero_index == hero.idx);
                        if (data != null)
                        {
                            GridList[(int)eGridList.List].transform.GetChild(i).name = string.Format("{0}", iNameSorting);
                        }
                    }
                }
            }
            GridList[(int)eGridList.List].GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
            GridList[(int)eGridList.List].GetComponent<UIGrid>().Reposition();
            GridList[(int)eGridList.List].GetComponent<UIGrid>().repositionNow = true;
            bCostumeHaveHeroSort = true;
            if (text != null)
            {
                text.text = SSLocalization.Format("costume", 65);
            }
        }
    }

    /// <summary>
    /// Applies the owned-first names and Alphabetic layout again when that mode is on, without
    /// changing the mode. It does nothing in orderid mode.
    /// </summary>
    public void CostumeHaveSort()
    {
        if (bCostumeHaveHeroSort)
        {
            Costume_EnterShopResult.skinlist.Sort((a, b) => -a.orderid.CompareTo(b.orderid));

            List<int> _Result = TableManagerCS.instance.CostumeListTable.GetRepresentationHeroList(Costume_EnterShopResult.skinlist);
            int iNameSorting = 10;
            if (_uiController != null && _Result != null)
            {
                for (int i = 0; i < _Result.Count; i++)
                {
                    GridList[(int)eGridList.List].transform.GetChild(i).name = string.Format("ZZ_{0}", ++iNameSorting);
                    int groupidx = TableManagerCS.instance.CostumeListTable.GetCostumeGroupIdx(_Result[i]);
                    List<GroupList> costumeGroupList = TableManagerCS.instance.CostumeListTable.GetCoustumGroup(groupidx);
                    for (int j = 0; j < heroList.Count; j++)
                    {
                        var hero = heroList[j];
                        var data = costumeGroupList.Find(row => row.hero_index == hero.idx);
                        if (data != null)
                        {
                            GridList[(int)eGridList.List].transform.GetChild(i).name = string.Format("{0}", iNameSorting);
                        }
                    }
                }
            }
            GridList[(int)eGridList.List].GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;
            GridList[(int)eGridList.List].GetComponent<UIGrid>().Reposition();
            GridList[(int)eGridList.List].GetComponent<UIGrid>().repositionNow = true;
        }
    }

    /// <summary>
    /// Indices into GridList. The values must follow the grid order in the scene.
    /// </summary>
    enum eGridList
    {
        Package = 0, Hot, New, List
    }

    /// <summary>
    /// Sale states used by SetCostumeObj. Basic and Sale have no ribbon case there.
    /// </summary>
    enum eSaleState
    {
        Basic,
        Sale,
        Hot,
        Limit,
        New,
        DC,
        Event,
        NotForSale,
    }


    /// <summary>
    /// Parameterless callback used for icon click actions and for LimitTimer's update and finish
    /// hooks.
    /// </summary>
    delegate void voidDelegate();
}
