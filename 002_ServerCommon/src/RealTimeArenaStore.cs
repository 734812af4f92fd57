/*
 * Runs the real-time arena reward store: builds one list item per product from the shop data held
 * on the UIController, counts down to the next free refresh, and handles purchases and paid
 * refreshes. Network callbacks only copy the reply string and raise a flag. Update then consumes
 * each flag once, checks for a network error, deserializes the JSON and either updates one item or
 * rebuilds the whole list. Initailize is shared by Awake and both refresh paths, so a change to it
 * affects first display and every refresh alike.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon.RealTimeArena;

public class RealTimeArenaStore : MonoBehaviour
{
    /// <summary>
    /// Located by the scene object name in Awake; it holds the shop result that Initailize reads
    /// and the refresh replies overwrite.
    /// </summary>
    private UIController _uiController;

    /// <summary>
    /// Prefab loaded once in Awake and cloned under the grid for each product.
    /// </summary>
    private GameObject ProductListItem;
    public UIScrollView ProductListScrollView;
    public UIGrid ProductListGrid;
    public UILabel RefreshTimerText;

    /// <summary>
    /// Item scripts currently in the grid; Initailize destroys them before rebuilding, and buy
    /// replies search them by pidx.
    /// </summary>
    private List<ArenaRewardStoreList> ProductList = new List<ArenaRewardStoreList>();

    /// <summary>
    /// Reused for every request, so it is cleared before each send.
    /// </summary>
    private List<object> ProtocolParameter = new List<object>();
    private string ProtocolReceiveString = string.Empty;
    private string BuyReceiveString = string.Empty;
    private string RefreshReceiveString = string.Empty;

    /// <summary>
    /// Countdown to the next free refresh; it stays null until Initailize has run.
    /// </summary>
    private CountRef RefreshTimer;

    /// <summary>
    /// Set by the reply callbacks and cleared by the matching Receive method in Update, so each
    /// reply is handled once.
    /// </summary>
    private bool bRealTimeArena_EnterShopRequest;
    private bool bRealTimeArena_RefreshShopProductRequest;
    private bool bRealTimeArena_BuyShopProductRequest;

    void Awake()
    {
        // Initailize runs from Awake, so RealTimeArena_EnterShopResult must already be filled
        // before this component wakes.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        ProductListItem = Resmanager.Load("UI/ListItem/New_ArenaRewardStoreList", "prefab") as GameObject;

        Initailize();
    }

    void Start()
    {
        StartCoroutine(SetBackBtn());
    }

    IEnumerator SetBackBtn()
    {
        // Waits one frame, then replaces every handler on the shared back button with
        // SelectBackBtn.
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    //이전 UIState로 돌아가기
    public void SelectBackBtn()
    {
        // Coming from Battle_Pvp leads to Battle_Adventure instead of popping back to the previous
        // state.
        if (_uiController.PreState.Peek() == UIState.Battle_Pvp)
        {
            _uiController.ChangeUI2(UIState.Battle_Adventure, true);
        }
        else
            _uiController.PopUI();
    }

    #region Update Region

    /// <summary>
    /// Accumulates frame time so the label and expiry check run about once per second, not every
    /// frame.
    /// </summary>
    float Timer = 0;
    System.DateTime TimeConverter = new System.DateTime();
    System.TimeSpan ts = new System.TimeSpan();
    string timetext;
    void Update()
    {
        if (RefreshTimer != null)
            RefreshTimer.CounterUpdate();

        Timer += Time.deltaTime;

        // At 60 frames per second this passes after about 60 frames; resetting to 0 drops the
        // fraction beyond one second.
        if (Timer >= 1)
        {
            Timer = 0;

            // While the countdown is at or below zero, each one-second tick sends a free
            // enter-shop request until its reply resets the timer through Initailize.
            if (RefreshTimer.TotalSeconds <= 0)
            {
                RefreshStoreData(true);
            }
            else
            {
                RefreshTimerText.text = GetTimeText(RefreshTimer.TotalSeconds);
            }
        }

        // Each Receive method handles at most its own pending reply per frame.
        Receive_EnterShop();
        Receive_RefreshShop();
        Receive_BuyProduct();
    }

    #endregion

    #region RealTimeArena_Init

    private void Initailize()
    {
        // Destroys the old item objects before the list is cleared, so a refresh does not leave
        // stale rows in the grid.
        for (int i = ProductList.Count - 1; i >= 0; i--)
        {
            NGUITools.Destroy(ProductList[i].gameObject);
        }

        ProductList.Clear();

        List<RealTimeArenaShopProduct> products = _uiController.RealTimeArena_EnterShopResult.products;

        // Sorts in place by pidx ascending, which also reorders the list stored on the
        // UIController.
        products.Sort(delegate(RealTimeArenaShopProduct a, RealTimeArenaShopProduct b)
        {
            if (a.pidx > b.pidx) return 1;
            if (a.pidx < b.pidx) return -1;
            return 0;
        });

        GameObject go = null;

        for (int i = 0; i < products.Count; i++)
        {
            go = NGUITools.AddChild(ProductListGrid.gameObject, ProductListItem);
            ArenaRewardStoreList script = go.GetComponent<ArenaRewardStoreList>();

            // A clone without the item script stays in the grid but is not tracked, so buy replies
            // cannot reach it.
            if (script != null)
            {
                script.SetRealTimeArenaStoreProduct(products[i], BuyProductButton);
                ProductList.Add(script);
            }
        }

        // Grid and scroll view are laid out only after all children exist.
        ProductListGrid.Reposition();
        ProductListScrollView.ResetPosition();

        RefreshTimer = new CountRef();
        RefreshTimer.Init(System.DateTime.Now, _uiController.RealTimeArena_EnterShopResult.remainRefreshTimesecs, 0, 1, 0);
        RefreshTimer.CounterUpdate();
        // Fills the label at once instead of leaving it blank until the first one-second tick.
        RefreshTimerText.text = GetTimeText(RefreshTimer.TotalSeconds);
    }

    private void BuyProductButton(RealTimeArenaShopProduct _product)
    {
        // The honor point balance is checked before sending; if it is short, only a popup is
        // shown.
        if (NetworkCS.RealTimeArenaFinanceData.realTimeArenaHonorPoint >= _product.price)
        {
            BuyProduct(_product.pidx);
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("Arena", 417), null, null, Vector3.zero, 3, -1);
        }
    }

    #endregion

    #region SendReceive

    private void BuyProduct(int _pidx)
    {
        ProtocolParameter.Clear();
        ProtocolParameter.Add(_pidx);
        NetworkConnection.instance.NetCommand(ServerCommon.PacketType.RealTimeArena_BuyShopProductRequestParameter, ProtocolParameter, BuyProductDlg, false);
    }

    /// <summary>
    /// Each reply type keeps its own string, so replies arriving in the same frame do not
    /// overwrite one another.
    /// </summary>
    private void BuyProductDlg(ref string data)
    {
        BuyReceiveString = data;
        bRealTimeArena_BuyShopProductRequest = true;
    }

    private void Receive_BuyProduct()
    {
        if (bRealTimeArena_BuyShopProductRequest)
        {
            bRealTimeArena_BuyShopProductRequest = false;

            if (NetworkCS.CheckNetworkError())
            {
                RealTimeArena_BuyShopProductResultParameter result = JsonConvert.DeserializeObject<RealTimeArena_BuyShopProductResultParameter>(BuyReceiveString);

                // Matches the bought product to its row by pidx; if no row matches, nothing
                // changes.
                ArenaRewardStoreList product = ProductList.Find(row => row.ProductInfo.pidx == result.boughtProduct.pidx);

                if(product != null)
                {
                    product.SetBuyComplete(result.boughtProduct);
                }
            }
        }
    }

    public void RefreshButton()
    {
        // Shows the refresh price in a confirm popup; Refresh runs only from its OK callback.
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("Arena", 416, ServerCommon.GameConstraints.RealTimeArena_RefreshShopDia), delegate() { Refresh(); }, null, Vector3.zero, 3, -1);
    }

    private void Refresh()
    {
        if (ManagerCS.instance.CheckEnoughCost(5, ServerCommon.GameConstraints.RealTimeArena_RefreshShopDia))
        {
            RefreshStoreData(false);
        }
    }

    #endregion

    #region RealTimeArena_EnterShop, RefreshShop

    /// <summary>
    /// True sends the enter-shop request used when the countdown expires; false sends the
    /// refresh-product request used by the paid button.
    /// </summary>
    private void RefreshStoreData(bool _bFree)
    {
        if(_bFree)
        {
            NetworkConnection.instance.NetCommand(ServerCommon.PacketType.RealTimeArena_EnterShopRequestParameter, null, EnterShopDlg, false);
        }
        else
        {
            NetworkConnection.instance.NetCommand(ServerCommon.PacketType.RealTimeArena_RefreshShopProductRequestParameter, null, RefreshShopDlg, false);
        }
    }

    private void EnterShopDlg(ref string data)
    {
        ProtocolReceiveString = data;
        bRealTimeArena_EnterShopRequest = true;
    }

    private void Receive_EnterShop()
    {
        if (bRealTimeArena_EnterShopRequest)
        {
            bRealTimeArena_EnterShopRequest = false;

            if (NetworkCS.CheckNetworkError())
            {
                // Replaces the whole stored shop result, then rebuilds from it.
                _uiController.RealTimeArena_EnterShopResult = JsonConvert.DeserializeObject<RealTimeArena_EnterShopResultParameter>(ProtocolReceiveString);
                Initailize();
            }
        }
    }

    private void RefreshShopDlg(ref string data)
    {
        RefreshReceiveString = data;
        bRealTimeArena_RefreshShopProductRequest = true;
    }

    private void Receive_RefreshShop()
    {
        if (bRealTimeArena_RefreshShopProductRequest)
        {
            bRealTimeArena_RefreshShopProductRequest = false;

            if (NetworkCS.CheckNetworkError())
            {
                RealTimeArena_RefreshShopProductResultParameter result = JsonConvert.DeserializeObject<RealTimeArena_RefreshShopProductResultParameter>(RefreshReceiveString);
                // Copies the new cooldown and products into the stored result because Initailize
                // reads only from there.
                _uiController.RealTimeArena_EnterShopResult.remainRefreshTimesecs = result.remainRefreshCoolTimesecs;
                _uiController.RealTimeArena_EnterShopResult.products = result.products;

                Initailize();
            }
        }
    }

    #endregion

    #region GetTime

    /// <summary>
    /// For example 3725 seconds gives 1 h 2 m 5 s; Hours excludes whole days, so 90000 seconds
    /// shows 1 h 0 m 0 s.
    /// </summary>
    private string GetTimeText(int _sec)
    {
        timetext = string.Empty;
        ts = new System.TimeSpan(0, 0, _sec);

        timetext = SSLocalization.Format("Arena", 415, ts.Hours, ts.Minutes, ts.Seconds);

        return timetext;
    }

    #endregion
}
