/*
 * Runs the guild coin shop screen: it shows the guild's coin balance and a grid of products, lets
 * a player buy a product, and lets them refresh the list once a countdown runs out. Awake builds
 * the screen from the shop result cached on the shared UIController. Network callbacks only store
 * the response and raise a flag. Update then applies the result to the UI and writes changes back
 * into that same cached result. Each grid row's name stores its sort keys and product index, and
 * both sorting and buy clicks read them back from the name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.Guild;
using static ServerCommon.DataTables.GuildCoinShopTable;

public class GuildShopUI : MonoBehaviour
{
    public UILabel GuildCoinLabel = null;
    public UIScrollView ProductScrollView = null;
    public UIGrid ProductGrid = null;
    public GameObject ChargeBtnObj = null;

    public GameObject RefreshActiveObj = null;
    public GameObject RefreshUnObj = null;
    public UILabel RefreshTimeLabel = null;

    /// <summary>
    /// Row prefab, loaded on the first CreateProductList call and reused for every later rebuild.
    /// </summary>
    private GameObject tGuildShopProductBuyList = null;

    private UIController _uiController = null;

    /// <summary>
    /// True when the guild master's account index equals the player's; only controls whether the
    /// charge button is shown.
    /// </summary>
    private bool bGuildMaster = false;

    /// <summary>
    /// Seconds left before the refresh button works again; 0 means a refresh is allowed.
    /// </summary>
    private int RefreshRemainTimeSec = 0;
    /// <summary>
    /// Frame time gathered since the last whole second was taken off the countdown.
    /// </summary>
    private float fTickTime = 0f;

    /// <summary>
    /// Raised by receiveGetGuildCoinShop and cleared in updateGetGuildCoinShop, so the shop result
    /// is applied in Update.
    /// </summary>
    private bool bGetGuildCoinShopResult = false;

    /// <summary>
    /// Table row of the product picked in selectProductBuyBtn. sendProductBuy and the purchase
    /// result handler read it.
    /// </summary>
    private ShopListInfo BuyShopListInfo = new ShopListInfo();
    private GuildCoinShopBuyProductResultParameter GuildCoinShopBuyProductResult = null;
    private bool bGuildCoinShopBuyProductResult = false;
    /// <summary>
    /// Blocks a second purchase request while one is pending; updateGuildCoinShopBuyProduct clears
    /// it.
    /// </summary>
    private bool bProducyBuyBtn = false;

    private DateTime pauseStartTime = new DateTime();
    
    /// <summary>
    /// Positions of the parts in a row name "remainCnt_orderId_pidx" after it is split on '_'.
    /// </summary>
    private enum eGuildProductNameRule
    {
        Count = 0,
        OrderId,
        Idx
    }

    private string[] getProductObjName(string _name)
    {
        return _name.Split(new char[] { '_' });
    }

    /// <summary>
    /// Scans the grid children in order and returns the first one whose name ends in _pidx, or
    /// null. Every child must have a name written by setProductObj, or int.Parse throws.
    /// </summary>
    private Transform getProductGridObj(int _pidx)
    {
        Transform trans = null;

        for (int i = 0; i < this.ProductGrid.transform.childCount; i++)
        {
            trans = this.ProductGrid.transform.GetChild(i);
            string[] name = getProductObjName(trans.name);

            int pidx = int.Parse(name[(int)eGuildProductNameRule.Idx]);
            if(pidx == _pidx)
            {
                return trans;
            }
        }

        return null;
    }

    /// <summary>
    /// Sort rule for the grid: rows with stock come before sold-out rows, and inside each group
    /// rows are ordered by orderId, then by pidx. Both are compared as strings. Example: counts 3
    /// and 0 are neither both positive nor equal, so the result is -(3.CompareTo(0)) = -1, and the
    /// row in stock goes first.
    /// </summary>
    private int sortByProduct(Transform a, Transform b)
    {
        string[] aName = getProductObjName(a.name);
        string[] bName = getProductObjName(b.name);

        int aCount = int.Parse(aName[(int)eGuildProductNameRule.Count]);
        int bCount = int.Parse(bName[(int)eGuildProductNameRule.Count]);

        // When both rows have stock, the counts themselves are ignored. Two rows with 5 and 2 left
        // are ordered only by orderId and pidx.
        if(aCount > 0 && bCount > 0)
        {
            if (aName[(int)eGuildProductNameRule.OrderId].Equals(bName[(int)eGuildProductNameRule.OrderId]))
            {
                return aName[(int)eGuildProductNameRule.Idx].CompareTo(bName[(int)eGuildProductNameRule.Idx]);
            }
            return aName[(int)eGuildProductNameRule.OrderId].CompareTo(bName[(int)eGuildProductNameRule.OrderId]);
        }
        else if (aCount == bCount)
        {
            if (aName[(int)eGuildProductNameRule.OrderId].Equals(bName[(int)eGuildProductNameRule.OrderId]))
            {
                return aName[(int)eGuildProductNameRule.Idx].CompareTo(bName[(int)eGuildProductNameRule.Idx]);
            }
            return aName[(int)eGuildProductNameRule.OrderId].CompareTo(bName[(int)eGuildProductNameRule.OrderId]);
        }

        return -aCount.CompareTo(bCount);
    }

    void Awake()
    {
        this._uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        // The account comparison decides master status once, when the screen is created; it is not
        // checked again later.
        if(this._uiController.GetEnterLobby.guildInfo.gm_accidx == this._uiController.GetEnterLobby.primeInfo.accidx)
        {
            this.bGuildMaster = true;
        }
        else
        {
            this.bGuildMaster = false;
        }

        RefreshRemainTimeSec = 0;

        // Needs _uiController.GetGuildCoinShopResult to be filled in before this screen is
        // created.
        this.initStore();
    }

    void Start()
    {
        StartCoroutine(CoroutineSetBackBtn());
    }

    void Update()
    {
        this.updateRemainTime();
        this.updateGetGuildCoinShop();
        this.updateGuildCoinShopBuyProduct();
    }

    /// <summary>
    /// Time.deltaTime does not advance while the app is paused, so the paused wall-clock time is
    /// taken off the countdown on resume. Example: 300 s remaining and a 120 s pause leaves 180; a
    /// 400 s pause goes below zero and is clamped to 0.
    /// </summary>
    void OnApplicationPause(bool _IsPause)
    {
        if(_IsPause)
        {
            this.pauseStartTime = DateTime.Now;
        }
        else
        {
            TimeSpan diffTime = DateTime.Now - pauseStartTime;
            int diff_sec = (int)(RefreshRemainTimeSec - diffTime.TotalSeconds);
            if(diff_sec <= 0)
            {
                RefreshRemainTimeSec = 0;
            }
            else
            {
                RefreshRemainTimeSec = diff_sec;
            }
        }
    }

    /// <summary>
    /// After waiting one frame, removes every handler on the shared back button and binds
    /// SelectBackBtn as its only action.
    /// </summary>
    IEnumerator CoroutineSetBackBtn()
    {
        yield return null;

        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(SelectBackBtn)));
    }

    /// <summary>
    /// Does nothing during a tutorial. If the chat escape flag is set, the first press only clears
    /// it; a later press pops this UI.
    /// </summary>
    public void SelectBackBtn()
    {
        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
            return;

        if (this._uiController != null)
        {
            if (this._uiController.GetChatUIEscapeFlag())
            {
                this._uiController.SetChatUIEscapeFlag(false);
            }
            else
            {
                this._uiController.PopUI();
            }
        }
    }

    /// <summary>
    /// Ignored while the countdown is running. The response comes back through
    /// receiveGetGuildCoinShop.
    /// </summary>
    public void SelectRefreshBtn()
    {
        if(this.RefreshRemainTimeSec > 0)
        {
            return;
        }

        NetworkCS.instance.Connect(PacketType.GetGuildCoinShopRequestParameter, null, this.receiveGetGuildCoinShop, false);
    }

    public void SelectHelpBtn()
    {
        PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Get("GuildUI", 290));
    }

    public void SelectChargeBtn()
    {
        // Hands the popup the guild finance data and the current cached shop list.
        PopupManager.instance.MakeGuildShopCharge(this._uiController.GetMyGuildInfoResult.guildfinance, this._uiController.GetGuildCoinShopResult.shoplist);
    }

    private void initStore()
    {
        this.setChargeBtnObj();
        this.setGuildCoin(this._uiController.GetGuildCoinShopResult.remainCoin);
        this.CreateProductList(this._uiController.GetGuildCoinShopResult.shoplist);
    }

    private void setChargeBtnObj()
    {
        if(bGuildMaster)
        {
            this.ChargeBtnObj.SetActive(true);
        }
        else
        {
            this.ChargeBtnObj.SetActive(false);
        }
    }

    private void setGuildCoin(long _coin)
    {
        // "#,##0" adds thousands separators, for example 1234567 becomes "1,234,567", and 0 shows
        // as "0".
        this.GuildCoinLabel.text = _coin.ToString("#,##0");
    }

    /// <summary>
    /// Shows total minutes and leftover seconds, for example 125 s gives "02" and "05". Only
    /// switches the active and inactive refresh objects when the one that should be shown is
    /// hidden.
    /// </summary>
    private void setRemainTime()
    {
        TimeSpan remainTime = new TimeSpan(0, 0, RefreshRemainTimeSec);

        this.RefreshTimeLabel.text = SSLocalization.Format("GuildUI", 286, ((int)remainTime.TotalMinutes).ToString("00"), remainTime.Seconds.ToString("00"));

        if(RefreshRemainTimeSec > 0)
        {
            if(RefreshUnObj.activeSelf == false)
            {
                RefreshUnObj.SetActive(true);
                RefreshActiveObj.SetActive(false);
            }
        }
        else
        {
            if(RefreshActiveObj.activeSelf == false)
            {
                RefreshUnObj.SetActive(false);
                RefreshActiveObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Takes off whole seconds only, then resets the counter, so the fraction is lost. Example:
    /// 1.03 s gathered takes off 1 and drops 0.03. The label is redrawn every frame.
    /// </summary>
    private void updateRemainTime()
    {
        if(RefreshRemainTimeSec > 0)
        {
            fTickTime += Time.deltaTime;
            if (fTickTime >= 1f)
            {
                RefreshRemainTimeSec -= (int)fTickTime;
                fTickTime = 0;
            }
        }

        this.setRemainTime();
    }

    /// <summary>
    /// Destroys all existing rows and builds one row for each list entry that has a matching table
    /// row. Entries without one are skipped silently.
    /// </summary>
    public void CreateProductList(List<GuildCoinShopDesc> _list)
    {
        if(this.tGuildShopProductBuyList == null)
        {
            this.tGuildShopProductBuyList = Resmanager.Load("UI/ListItem/GuildShopProductBuyList", "prefab") as GameObject;
        }

        // Goes backwards so that child indices stay valid while rows are removed.
        for(int i = this.ProductGrid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(this.ProductGrid.transform.GetChild(i).gameObject);
        }

        Transform productObj = null;
        ShopListInfo info = null;
        for(int i = 0; i < _list.Count; i++)
        {
            info = TableManagerCS.instance.GuildCoinShopTable.shoplist.Find(delegate(ShopListInfo row)
            {
                return row.pidx == _list[i].pidx;
            });
            if(info == null)
            {
                continue;
            }

            productObj = NGUITools.AddChild(this.ProductGrid.gameObject, this.tGuildShopProductBuyList).transform;
            this.setProductObj(productObj, _list[i]);
        }
        
        // Every rebuild sets the custom sort again before Reposition, so row order always follows
        // sortByProduct.
        ProductGrid.sorting = UIGrid.Sorting.Custom;
        ProductGrid.onCustomSort = this.sortByProduct;
        ProductGrid.Reposition();
    }

    /// <summary>
    /// Updates rows that already exist, in place, without creating or destroying any. An entry with
    /// no table row or no matching grid row is skipped.
    /// </summary>
    public void SetProductList(List<GuildCoinShopDesc> _list)
    {
        Transform productObj = null;
        ShopListInfo info = null;
        for(int i = 0; i < _list.Count; i++)
        {
            info = TableManagerCS.instance.GuildCoinShopTable.shoplist.Find(delegate(ShopListInfo row)
            {
                return row.pidx == _list[i].pidx;
            });
            if(info == null)
            {
                continue;
            }

            productObj = this.getProductGridObj(info.pidx);
            if(productObj == null)
            {
                continue;
            }

            this.setProductObj(productObj, _list[i]);
        }

        ProductGrid.sorting = UIGrid.Sorting.Custom;
        ProductGrid.onCustomSort = this.sortByProduct;
        ProductGrid.Reposition();
    }

    /// <summary>
    /// Fills one row from its shop entry and table row. The name is written first because sorting
    /// and buy clicks depend on it. Example: remainCnt 5, orderId 12, pidx 301 gives
    /// "000005_012_301".
    /// </summary>
    private void setProductObj(Transform _trans, GuildCoinShopDesc _desc)
    {
        ShopListInfo info = TableManagerCS.instance.GuildCoinShopTable.shoplist.Find(delegate(ShopListInfo row)
        {
            return row.pidx == _desc.pidx;
        });
        if (info == null)
        {
            return;
        }

        _trans.name = string.Format("{0}_{1}_{2}", _desc.remainCnt.ToString("000000"), info.orderId.ToString("000"), info.pidx);

        _trans.FindChild("name").GetComponent<UILabel>().text = SSLocalization.Get("GuildShop", info.csv_value);

        UISprite packageSprite = _trans.FindChild("icon/img_item").GetComponent<UISprite>();
        UISprite boxSprite = _trans.FindChild("icon/img_package").GetComponent<UISprite>();

        // If the item sprite's atlas holds the image name, that sprite is shown. Otherwise the
        // package sprite is shown under the same name.
        UIAtlas atlas = packageSprite.GetComponent<UISprite>().atlas;
        if (atlas != null)
        {
            List<string> spriteList = atlas.GetListOfSprites();
            if (spriteList.Contains(info.imgname))
            {
                packageSprite.gameObject.SetActive(true);
                packageSprite.spriteName = info.imgname;

                boxSprite.gameObject.SetActive(false);
            }
            else
            {
                packageSprite.gameObject.SetActive(false);

                boxSprite.gameObject.SetActive(true);
                boxSprite.spriteName = info.imgname;
            }
        }

        _trans.FindChild("buyBtn/point").GetComponent<UILabel>().text = info.spendcoin.ToString("#,##0");
        _trans.FindChild("countBack/count").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 315, _desc.remainCnt);
        
        // Clears the handlers before binding, so a row that is reused in SetProductList ends up
        // with exactly one buy handler.
        UIButton btn = _trans.FindChild("buyBtn").GetComponent<UIButton>();
        btn.onClick.Clear();
        EventDelegate.Set(btn.onClick, this.selectProductBuyBtn);

        // The "un" overlay is shown only when no stock is left.
        if(_desc.remainCnt > 0)
        {
            _trans.FindChild("buyBtn/un").gameObject.SetActive(false);
        }
        else
        {
            _trans.FindChild("buyBtn/un").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Takes the clicked button's parent, which is the row, and reads pidx from that row's name to
    /// find the table row. If no row matches, no confirmation popup is shown.
    /// </summary>
    private void selectProductBuyBtn()
    {
        Transform trans = UIButton.current.transform.parent;
        string[] parsing = getProductObjName(trans.name);

        int pidx = int.Parse(parsing[(int)eGuildProductNameRule.Idx]);
        this.BuyShopListInfo = TableManagerCS.instance.GuildCoinShopTable.shoplist.Find(delegate(ShopListInfo row)
        {
            return row.pidx == pidx;
        });
        if (this.BuyShopListInfo == null)
        {
            return;
        }

        // sendProductBuy runs only from the confirm callback of this popup.
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("GuildUI", 294, SSLocalization.Get("GuildShop", this.BuyShopListInfo.csv_value)), () =>
        {
            this.sendProductBuy();
        });
    }

    /// <summary>
    /// Checks the price against the cached coin balance before sending, and shows a message if
    /// there are not enough coins.
    /// </summary>
    private void sendProductBuy()
    {
        if(this.BuyShopListInfo == null)
        {
            return;
        }

        //살 수 없으면
        if(this.BuyShopListInfo.spendcoin > this._uiController.GetGuildCoinShopResult.remainCoin)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("GuildUI", 287));
            return;
        }

        // The guard is checked after the coin check, so a player without enough coins still gets
        // the message while a request is pending.
        if (this.bProducyBuyBtn == true)
            return;

        bProducyBuyBtn = true;

        List<object> param = new List<object>();
        param.Add(this.BuyShopListInfo.pidx);

        NetworkCS.instance.Connect(PacketType.GuildCoinShopBuyProductRequestParameter, param, this.receiveGuildCoinShopBuyProduct, false);
    }

    /// <summary>
    /// Replaces the shared cached shop result at once. The screen itself is updated later in
    /// Update.
    /// </summary>
    private void receiveGetGuildCoinShop(ref string p)
    {
        this._uiController.GetGuildCoinShopResult = JsonConvert.DeserializeObject<GetGuildCoinShopResultParameter>(p);
        this.bGetGuildCoinShopResult = true;
    }

    private void updateGetGuildCoinShop()
    {
        if (this.bGetGuildCoinShopResult)
        {
            this.bGetGuildCoinShopResult = false;

            if (NetworkCS.CheckNetworkError(null))
            {
                //상품 갱신
                this.setGuildCoin(this._uiController.GetGuildCoinShopResult.remainCoin);
                this.CreateProductList(this._uiController.GetGuildCoinShopResult.shoplist);

                // The countdown restarts only after a successful refresh, which disables the
                // refresh button again.
                this.RefreshRemainTimeSec = GameConstraints.GuildStoreRefreshTime;
            }
        }
    }

    private void receiveGuildCoinShopBuyProduct(ref string p)
    {
        this.GuildCoinShopBuyProductResult = JsonConvert.DeserializeObject<GuildCoinShopBuyProductResultParameter>(p);
        this.bGuildCoinShopBuyProductResult = true;
    }

    /// <summary>
    /// Applies a purchase result. If brefresh is set, the whole list is replaced after the player
    /// confirms the popup. If not, the returned entries are merged into the cached list by pidx,
    /// and only their rows are updated.
    /// </summary>
    private void updateGuildCoinShopBuyProduct()
    {
        if(this.bGuildCoinShopBuyProductResult)
        {
            this.bGuildCoinShopBuyProductResult = false;

            if (NetworkCS.CheckNetworkError(null))
            {
                string itemName = string.Empty;
                if (this.BuyShopListInfo != null)
                {
                    itemName = SSLocalization.Get("GuildShop", this.BuyShopListInfo.csv_value);
                }

                //상품 갱신.
                if(this.GuildCoinShopBuyProductResult.brefresh)
                {
                    this._uiController.GetGuildCoinShopResult.remainCoin = this.GuildCoinShopBuyProductResult.remainCoin;
                    this.setGuildCoin(this._uiController.GetGuildCoinShopResult.remainCoin);

                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 289, itemName), () =>
                    {
                        // Runs only when the popup's OK is pressed, so until then the grid and
                        // cached list keep the old products.
                        this._uiController.GetGuildCoinShopResult.shoplist = this.GuildCoinShopBuyProductResult.shoplist;
                        this.CreateProductList(this._uiController.GetGuildCoinShopResult.shoplist);
                    });
                }
                //갱신할 필요 없음
                else
                {
                    // Each cached entry is swapped for the first returned entry with the same
                    // pidx. Cached entries with no match stay as they were.
                    for (int i = 0; i < this._uiController.GetGuildCoinShopResult.shoplist.Count; i++)
                    {
                        for (int j = 0; j < this.GuildCoinShopBuyProductResult.shoplist.Count; j++)
                        {
                            if (this._uiController.GetGuildCoinShopResult.shoplist[i].pidx == this.GuildCoinShopBuyProductResult.shoplist[j].pidx)
                            {
                                this._uiController.GetGuildCoinShopResult.shoplist[i] = this.GuildCoinShopBuyProductResult.shoplist[j];
                                break;
                            }
                        }
                    }
                    this.SetProductList(this.GuildCoinShopBuyProductResult.shoplist);

                    this._uiController.GetGuildCoinShopResult.remainCoin = this.GuildCoinShopBuyProductResult.remainCoin;
                    this.setGuildCoin(this._uiController.GetGuildCoinShopResult.remainCoin);

                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 288, itemName));
                }
            }

            // Cleared whether or not the network check passed, so the player can buy again after
            // an error.
            this.bProducyBuyBtn = false;
        }
    }

}
