/*
 * Runs the boss raid hero store screen. Awake builds one list item per season product under the
 * grid for that product's boss type, fills each with table data and the player's soul counts, and
 * creates the hidden character detail popup. The toggle buttons then switch which boss's scroll
 * view is visible. Clicking a hero item hides this screen and opens the shared popup, while the
 * back button or Escape destroys the popup and pops the UI. bPopupOpen blocks re-entry into the
 * popup and Escape handling until Init clears it.
 */
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;
using UnityEngine;

public class BossRaidHeroStore : MonoBehaviour
{
    public enum eHeroStoreBossType
    {
        None      = 0,
        Helcardiz = 1,
        Sahakan   = 2,
        Max       = 2
    }

    /// <summary>
    /// The toggle, scroll view and grid arrays are indexed by boss type minus one, so Helcardiz
    /// uses slot 0 and Sahakan uses slot 1.
    /// </summary>
    public GameObject[] BossTypeToggleOnBtnObjs;
    public GameObject[] BossTypeToggleOffBtnObjs;
    public UIScrollView[] StoreScrollViews;
    public UIGrid[] StoreGrids;

    GameObject BossRaidCharacterDetail;
    BossRaidCharacterDetail BossRaidCharacterDetailScript;

    private UIController          _uiController;
    /// <summary>
    /// Holds only the rows of the current season's product group, as filtered in Awake.
    /// </summary>
    private List<BossRaidSeasonTable.ProductInfo> ProductList = new List<BossRaidSeasonTable.ProductInfo>();

    GameObject tRaidHeroList;
    GameObject tBossRaidCharacterDetail;

    List<object> packet = new List<object>();
    private eHeroStoreBossType _HeroStoreBossType = eHeroStoreBossType.None;

    private bool bPopupOpen = false;

    private string RevParam = null;
    /// <summary>
    /// Stores the received parameter so that networkRev can stop polling once it becomes non-null.
    /// </summary>
    private void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    private void Awake()
    {
        tRaidHeroList          = Resmanager.Load( "UI/BossRaid/ListItem/New_RaidHeroList"     , "prefab" ) as GameObject;
        tBossRaidCharacterDetail = Resmanager.Load( "UI/Lobby/New_BossRaidCharacterDetail" , "prefab" ) as GameObject;

        _uiController = GameObject.Find( "UIObject" ).GetComponent<UIController>();

        // Keeps only the products whose pidx matches the current season's productidx, so other
        // seasons' items never reach the grids.
        ProductList = TableManagerCS.instance.BossRaidSeasonTable.productlist.FindAll(row => row.pidx == _uiController.BossRaid_GetBossRaidSeasonInfoResult.productidx);

        GameObject obj = null;
        for(int i = 0; i < ProductList.Count; ++i)
        {
            // Each item is named with its shopidx, which is how setProductList and
            // selectRaidCharacterDetail find its table row later. Rows with a boss type other than
            // 1 or 2 get no item.
            switch ((eHeroStoreBossType)ProductList[i].bosstype)
            {
                case eHeroStoreBossType.Helcardiz:
                {
                    obj = NGUITools.AddChild( StoreGrids[0].gameObject, tRaidHeroList );
                    obj.name = ProductList[i].shopidx.ToString();
                }
                break;
                case eHeroStoreBossType.Sahakan:
                {
                    obj = NGUITools.AddChild( StoreGrids[1].gameObject, tRaidHeroList );
                    obj.name = ProductList[i].shopidx.ToString();
                }
                break;
            }        
        }
        
        // The items must exist before they can be filled. The popup must be created before the
        // reopen below uses BossRaidCharacterDetailScript.
        setAllProductList();
        initRaidCharacterDetail();


        // Restores a detail popup that was open when the screen was last left, using the shopidx
        // saved on the controller.
        if (_uiController.bBossRaidCharaterDetailsOpen == true)
        {
            openRaidCharacterDetail(_uiController.nBossRaidCharaterDetailsShopIdx);
        }

        // The season's productidx is cast straight to a boss type, so 1 selects Helcardiz, 2
        // selects Sahakan, and anything else falls back to Helcardiz. _HeroStoreBossType therefore
        // leaves Awake as 1 or 2.
        switch( (eHeroStoreBossType)_uiController.BossRaid_GetBossRaidSeasonInfoResult.productidx )
        {
            case eHeroStoreBossType.Helcardiz: SelectHelcardizTypeHeroToggleBtn(); break;
            case eHeroStoreBossType.Sahakan:   SelectSahakanTypeHeroToggleBtn();   break;
            default:  SelectHelcardizTypeHeroToggleBtn(); break;
        }
    }

    void Start()
    {
        // The back button is rewired in a coroutine instead of here; see SetBackBtn.
        StartCoroutine( SetBackBtn() );

		// 튜토리얼 상점 진입
		if (!TutorialManager.instance.CheckTutorial(TutorialID.BossRaid_Store))
		{
			// Uses the first item in the grid chosen in Awake. With _HeroStoreBossType at 1 or 2,
			// the index is 0 or 1.
			GameObject btn = StoreGrids[(int)_HeroStoreBossType-1].transform.GetChild(0).gameObject;
			if (btn != null)
			{
				btn.tag = "TUTORIAL";
				btn.AddComponent<TutorialObject>();
				btn.GetComponent<TutorialObject>().otype = TutorialManager.ObjectType.Trigger;
				btn.GetComponent<TutorialObject>().idx = "storelistbtn";
				// Turning off drag-scrolling on the tutorial target keeps it from moving away
				// while it is highlighted.
				btn.GetComponent<UIDragScrollView>().enabled = false;
				
				TutorialManager.instance.StartTutorial(TutorialID.BossRaid_Store, null);
			}
		}
    }
    /// <summary>
    /// Called to refresh the screen, for example after returning from the detail popup. It clears
    /// the popup lock and refreshes every item's soul count from the latest shop result.
    /// </summary>
    public void Init()
    {
        bPopupOpen = false;

        setAllProductList();

        switch(_HeroStoreBossType)
        {
            case eHeroStoreBossType.Helcardiz:
            {
                SelectHelcardizTypeHeroToggleBtn();
            }
            break;

            case eHeroStoreBossType.Sahakan:
            {
                SelectSahakanTypeHeroToggleBtn();
            }
            break;
        }
    }

    public void SelectHelcardizTypeHeroToggleBtn()
    {
        setHeroStoreBossTypeState(eHeroStoreBossType.Helcardiz);
    }

    public void SelectSahakanTypeHeroToggleBtn()
    {
        setHeroStoreBossTypeState(eHeroStoreBossType.Sahakan);
    }

    void initRaidCharacterDetail()
    {
        // The popup is created once and reused for each product, and only its fields are reset
        // when it opens.
        if (BossRaidCharacterDetail == null)
        {
            BossRaidCharacterDetail = Instantiate(tBossRaidCharacterDetail) as GameObject;
            BossRaidCharacterDetail.SetActive(false);
            BossRaidCharacterDetailScript = BossRaidCharacterDetail.GetComponent<BossRaidCharacterDetail>();
        }
    }

    void setHeroStoreBossTypeState(eHeroStoreBossType _state)
    {
        // Reselecting the active type does nothing, so the grid and scroll position are not reset.
        if (_state == _HeroStoreBossType) { return; }//바뀌지 않았으면...
    
        _HeroStoreBossType = _state;

        // Loops over slots 0 and 1 and compares i+1 with the type value. For Sahakan (2), slot 1
        // is shown with its on button and slot 0 is hidden.
        for (int i = 0; i < (int)eHeroStoreBossType.Max; ++i)
        {
            if(i+1 == (int)_HeroStoreBossType)
            {
                BossTypeToggleOnBtnObjs[i].SetActive(true);
                BossTypeToggleOffBtnObjs[i].SetActive(false);
                StoreScrollViews[i].gameObject.SetActive(true);
            }
            else
            {
                BossTypeToggleOnBtnObjs[i].SetActive(false);
                BossTypeToggleOffBtnObjs[i].SetActive(true);
                StoreScrollViews[i].gameObject.SetActive(false);
            }
        }

        switch(_HeroStoreBossType)
        {
            case eHeroStoreBossType.Helcardiz:
            {
                // Reposition lays out the children of the grid, and ResetPosition returns the now
                // visible list to its start.
                StoreGrids[0].Reposition();
                    
                StoreScrollViews[0].ResetPosition();
            }
            break;

            case eHeroStoreBossType.Sahakan:
            {
                StoreGrids[1].Reposition();
                    
                StoreScrollViews[1].ResetPosition();
            }
            break;
        }
    }

    void setAllProductList()
    {
        for (int i = 0; i < (int)eHeroStoreBossType.Max; ++i)
        {
            // Converts slot i to type i+1, so grid 0 is filled as Helcardiz and grid 1 as Sahakan.
            setProductList((eHeroStoreBossType)(i+1));
        }
    }

    void setProductList(eHeroStoreBossType _state)
    {
        GameObject obj = null;

        ItemArticle item = null;
        BossRaidSeasonTable.ProductInfo data = null;

        for (int i = 0; i < StoreGrids[(int)_state-1].transform.childCount; ++i)
        {
            obj = StoreGrids[(int)_state-1].transform.GetChild(i).gameObject;
        
            // The item name is parsed back into the shopidx that Awake set. Children with no
            // matching product are skipped.
            data = ProductList.Find( row => row.shopidx == System.Int32.Parse(obj.name));
            
            if(data == null)
            {
                continue;
            }

            obj.transform.FindChild("name").GetComponent<UILabel>().text = "[b]" + data.title;
            obj.transform.FindChild("hero").GetComponent<UITexture>().mainTexture = Resmanager.AssetLoad( ASSET_TYPE.UI_IMAGE, "UI_Image/Persona/" + data.g_index, "png" ) as Texture2D;

            // Item lookup is by the product's spend_v1; if the shop result has no matching soul
            // entry, Find returns null and a count of zero is shown.
            item = _uiController.BossRaid_EnterBossRaidShopResult.herosoullist.Find(row => row.idx == data.spend_v1);
            obj.transform.FindChild("piece" ).GetComponent<UILabel>().text    = SSLocalization.Format( "BossRaidUI", 68, item != null ? item.cnt : 0 );

            // Clearing the handler first leaves one click handler per item, even when Init runs
            // this again.
            obj.GetComponent<UIEventTrigger>().onClick.Clear();
            EventDelegate.Set(obj.GetComponent<UIEventTrigger>().onClick, selectRaidCharacterDetail);
        }
    }

    void selectRaidCharacterDetail()
    {
        // UIEventTrigger.current is the clicked item, and its name is the shopidx. Products whose
        // exchange type is not Hero do nothing on click.
        int shopidx = System.Int32.Parse(UIEventTrigger.current.name);
        BossRaidSeasonTable.ProductInfo data = TableManagerCS.instance.BossRaidSeasonTable.productlist.Find(row => row.shopidx == shopidx);

        if(data.ExchangeType == RewardType.Hero)
        {
            openRaidCharacterDetail( shopidx );
        }
    }


    void openRaidCharacterDetail( int _shopidx )
    {
        // Ignores the call if a popup is already open. Init is what clears the flag again.
        if (bPopupOpen) return;

        bPopupOpen = true;

        BossRaidSeasonTable.ProductInfo data = TableManagerCS.instance.BossRaidSeasonTable.productlist.Find(row => row.shopidx == _shopidx);

        if(data == null)
        {
            Debug.LogError("[Error] BossRaidHeroStore selectRaidCharacterDetail ProductInfo is null");
            return;
        }
        
        // The store hides itself while the popup is shown. It passes itself as BossRaidHeroStore
        // so the popup holds a reference back to this screen.
        this.gameObject.SetActive(false);

        ItemArticle item = _uiController.BossRaid_EnterBossRaidShopResult.herosoullist.Find(row => row.idx == data.spend_v1);
        // With no soul entry in the shop result the detail shows a count of zero.
        if (item == null)
            item = new ItemArticle() { idx = data.spend_v1, cnt = 0 };

        // exchange_v1 is given to the popup as the hero index. spend_v1 identifies the soul item
        // that is spent.
        BossRaidCharacterDetailScript.HeroIdx = data.exchange_v1;
        BossRaidCharacterDetailScript.CostumeIdx = 0;
        BossRaidCharacterDetailScript.SoulPieceItem = item;
        BossRaidCharacterDetailScript.SoulPieceData = data;
        BossRaidCharacterDetailScript.BossRaidHeroStore = this;

        // The popup is activated before Init so that Init runs on an active object.
        BossRaidCharacterDetail.SetActive( true );
        BossRaidCharacterDetailScript.Init();
    }

    IEnumerator SetBackBtn()
    {
        // Waits one frame so that the back button's handlers are replaced after that frame rather
        // than during Start.
        yield return null;

        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        // The popup is created separately by Instantiate, so it has to be destroyed here or it
        // would remain after the store is popped.
        if(BossRaidCharacterDetail != null)
        {
            NGUITools.Destroy( BossRaidCharacterDetail );
        }
        
        _uiController.PopUI();
    }

    void Update()
    {
        // Escape is handled only while no popup is open, and it is ignored while any tutorial is
        // running.
        if( Input.GetKeyDown(KeyCode.Escape) && bPopupOpen == false )
        {
            if(TutorialManager.instance.CurrentTutorial != TutorialID.None) return;

            if (_uiController != null)
            {
                // 패킷 결과처리시 back(esc) 제한
                if (_uiController.GetChatUIEscapeFlag())
                {
                    // The chat escape flag absorbs a single Escape press. It is cleared here, so
                    // the next press goes back.
                    _uiController.SetChatUIEscapeFlag(false);
                    return;
                }
            }

            SelectBackBtn();
        }
    }

    IEnumerator networkRev(PacketType _pType)
    {
        // Polls once per frame until RevDelegate supplies a parameter.
        do
        {
            yield return null;
        } while (RevParam == null);

        var type = NetworkCS.ResultValue == 0 ? _pType : _pType;
        // A non-zero ResultValue is passed to the shared network error check.
        if (NetworkCS.ResultValue != 0)
            NetworkCS.CheckNetworkError(null);

        // Reset so that the next request waits for its own response.
        RevParam = null;
    }
}
