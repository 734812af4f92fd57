/*
 * Runs the personal-vendor store popup: it builds a sorted, clickable product grid from the
 * server's product list, shows an info popup for the chosen product, and sends buy or refresh
 * requests. Both requests share one reply slot, revParam, which RevDelegate fills and the
 * NetworkRev coroutine polls until a reply arrives. NetworkRev then either rebuilds the grid or
 * applies the purchase, updating currency labels and showing a result panel from
 * _Popup.SetItemPos. Update shows the shared refresh countdown kept in ManagerCS and fires
 * Callback when it runs out. SetGoblinStore must be called first, since it fills the grid and
 * assigns Callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ServerCommon;
using ServerCommon.PersonalVendor;
using ServerCommon.DataTables;
using ServerCommon.Runes;
using ServerCommon.Tutorials;



// 상점스크립트
public class PopupGoblinStore : MonoBehaviour 
{
	/// <summary>
	/// Fetched in Awake by finding the object named "UIObject". Almost every method reads currency,
	/// inventory and lobby state through it.
	/// </summary>
	private UIController _uiController = null;
	/// <summary>
	/// The Popup component on this object. Its SetItemPos slots hold the result panels: 0 for
	/// items, 1 for heroes, 2 for runes and 3 for the confirm dialog.
	/// </summary>
	private Popup _Popup = null;
	
	/// <summary>
	/// The last full list passed to SetGoblinStore. It is only read there, for the refresh cost
	/// label.
	/// </summary>
	private PersonalVendor_GetProductListResultParameter ProductListData = null;
	
	/// <summary>
	/// One grid entry per product, in the sorted order MakeItemListGoblinStore creates them.
	/// SelectGoblinStoreItem indexes into it, so the two must be rebuilt together.
	/// </summary>
	List < GameObject > GoblinStoreItemList = new List< GameObject >();
	
	public UILabel TimeLabel = null;
	public UILabel GoldValue = null;
	public UILabel DiaValue = null;
	public UILabel RubyValue = null;
	
	/// <summary>
	/// Set in the inspector. A hero product whose model type equals this value gets a different
	/// description line in the info popup.
	/// </summary>
	public int HatchlingModelIdx = 0;
	
	
	/// <summary>
	/// Index of the product whose info popup was opened last. PurchaseGoblinStoreResult uses it to
	/// mark that grid entry sold out.
	/// </summary>
	private int SelectGoblinStoreItem = 0;
	/// <summary>
	/// Stays null until SetGoblinStore runs, so Update fires nothing before the first list arrives.
	/// </summary>
	private EventDelegate.Callback Callback = null;
	
	
	/// <summary>
	/// Reused payload list for requests. It is cleared before each send, so a buy request carries
	/// exactly one product and a refresh request carries none.
	/// </summary>
	List< object > packet = null;
	/// <summary>
	/// Reply text written by RevDelegate. Null means no reply has arrived yet, and NetworkRev
	/// resets it to null when it finishes.
	/// </summary>
	string revParam = null;
	
	int nRefreshCash = 0;	// 상품리스트 새로고침 비용
	
	/// <summary>
	/// Start runs after Awake. It begins the store tutorial the first time, when CheckTutorial
	/// reports it as not yet done.
	/// </summary>
	void Start()
	{
		if( TutorialManager.instance.CheckTutorial(TutorialID.PersonalVendor) == false )
		{
			TutorialManager.instance.StartTutorial(TutorialID.PersonalVendor, null);
		}
	}
	
	void Awake()
	{
		// Awake needs UIController before anything else, because RenewFinanceUI and every handler
		// read _FinaceObject through it.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		_Popup = this.transform.GetComponent<Popup>();
		
		RenewFinanceUI(_uiController._FinaceObject._Finance);
		packet = new List< object >();
		revParam = null;
		
	}
	
	void Update()
	{
		// The countdown value belongs to ManagerCS, so the label keeps tracking it even though it
		// is reset from several places.
		if( ManagerCS.instance.bGoblinStoreTimer == true)
		{
			// The cast drops any fractional seconds. TimeSpan then splits the total into hours,
			// minutes and seconds; for example, 3725 gives 01:02:05.
			TimeSpan SpanTime = new TimeSpan(0, 0, (int)ManagerCS.instance.GoblinStoreCoolTime);

			TimeLabel.text = SSLocalization.Format("Shop", 171
			                                       , SpanTime.Hours.ToString("00"), SpanTime.Minutes.ToString("00"), SpanTime.Seconds.ToString("00"));

			
			// Once the shared countdown hits zero, Callback tears this store down and reopens it
			// with fresh stock.
			if ( ManagerCS.instance.GoblinStoreCoolTime <= 0)
			{
				if(Callback != null)
					Callback();
			}
		}
	}
	
	// 상품리스트 받아와서 셋팅 
	public void SetGoblinStore(PersonalVendor_GetProductListResultParameter info)
	{
		// Call this once a product list has arrived. It builds the grid, resets the refresh
		// countdown, clears the new-product flags, installs the expiry callback and fills the cost
		// and limit labels.
		ProductListData = info;
		
		Transform Grid = this.transform.FindChild("Camera/Anchor/Panel/Sprite/DraggablePanel/Grid");
		// MakeItemListGoblinStore sorts info.products in place, so the stored ProductListData sees
		// the same order.
		MakeItemListGoblinStore( info.products );

		
		// UIGrid lays out its children only when repositioned, so this call must follow adding the
		// entries.
		Grid.GetComponent<UIGrid>().Reposition();
	
		// 상품갱신 가능시간
		ManagerCS.instance.GoblinStoreCoolTime =  info.remainRefreshCoolTimesecs;
		
		ManagerCS.instance.bGoblinStoreNew = false;
		_uiController.GetEnterLobby.bNewPersonalVendorProduct = false;
		
		// The flag is cleared before StartGoblinStoreTimer, presumably so that the timer starts
		// from the new cool time just stored.
		ManagerCS.instance.bGoblinStoreTimer = false;
		
		ManagerCS.instance.StartGoblinStoreTimer();
		
		// Callback runs from Update once the refresh countdown reaches zero. It closes the open
		// sub-panels, removes every popup that is not the store, hides the confirm panel in slot 3,
		// closes this expired store and asks the lobby to reopen the store, which loads a fresh
		// list into a new one.
		Callback = delegate()
		{
			{
				ClosePopup();
				
				for (int i = 0; i < PopupManager.CurrentPops.Count; i++)
				{
					if (PopupManager.CurrentPops[i]._PType != PopupType.GOBLINSTORE)
					{
						PopupManager.CurrentPops[i].RemovePop();
					}
				}
				
				if(_Popup.SetItemPos[3].activeSelf)
				{
					_Popup.SetItemPos[3].SetActive(false);
				}
				
				_Popup.RemovePop();
				_uiController.MainLobbyObj.GetComponent<LobbyUI>().SelectGoblinStoreBtn();
			}
		};
		
		// The refresh button's cost label uses the NGUI bold tag; this value is also kept in
		// nRefreshCash below.
		Transform Change = this.transform.FindChild("Camera/Anchor/Panel/board/Change/cost");
		Change.GetComponent<UILabel>().text = "[b]"  + ProductListData.refreshDia;
		
		// The daily refresh limit is stored in ManagerCS first, then shown. A null plimit switches
		// the button to its plain label.
		ManagerCS.instance.UpdateActiveLimitInfo( PacketType.PersonalVendor_RefreshProductListRequestParameter, info.plimit );
		SetLimitCount(info.plimit);
		
		// 상품갱신 남은시간
		TimeSpan SpanTime = new TimeSpan(0, 0, (int)ManagerCS.instance.GoblinStoreCoolTime);
		// Sets the label once right away, so it is filled before the first Update or even if the
		// timer flag is off.
		TimeLabel.text = SSLocalization.Format("Shop", 171
		                                       , SpanTime.Hours.ToString("00"), SpanTime.Minutes.ToString("00"), SpanTime.Seconds.ToString("00"));

		nRefreshCash = info.refreshDia;

	}
	/// <summary>
	/// Toggles between two button captions. With limit info, Label2 shows "cur / max" through
	/// localized text, for example 2 and 5; without it, the plain Label is shown.
	/// </summary>
	void SetLimitCount( ProtocolDailyActiveLimitContext _limitinfo )
	{
		Transform Renew = this.transform.FindChild("Camera/Anchor/Panel/board/Change");
		if( _limitinfo != null )
		{
			Renew.FindChild("Label").gameObject.SetActive(false);
			Renew.FindChild("Label2").gameObject.SetActive(true);
			Renew.FindChild("Label2/limit").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 642, _limitinfo.cur, _limitinfo.max);
		}
		else
		{
			Renew.FindChild("Label").gameObject.SetActive(true);
			Renew.FindChild("Label2").gameObject.SetActive(false);			
		}
	}

	// 상품리스트 새로고침 확인 팝업
	public void SelectRefreshGoblinStore()
	{
		// Opens the slot-3 confirm dialog with the current refresh cost. RefreshGoblinStoreItem
		// runs only if the player presses the right button.
		MakeOKCLRPopup(SSLocalization.Format("Shop", 191, nRefreshCash), RefreshGoblinStoreItem);
	}
	
	/// <summary>
	/// Sends the refresh request unless the player's cash is below the GameConstraints refresh
	/// price. In that case it offers the diamond shop and returns.
	/// </summary>
	public void RefreshGoblinStoreItem()
	{
		// 현재 보유 캐쉬가 리프레쉬 가능 캐쉬 보다 작으면 캐쉬충전 팝업을 띄워라
		if(_uiController._FinaceObject._Finance.cash < GameConstraints.PersonalVendor_RefreshDia)
		{
			PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Get("arenaReady",13), _uiController._FinaceObject.GoStoreDia);
			return;
		}
		packet.Clear();
		// Connect delivers the reply text to RevDelegate. The coroutine started next waits for it
		// and rebuilds the grid.
		NetworkCS.instance.Connect( PacketType.PersonalVendor_RefreshProductListRequestParameter, packet, RevDelegate);
		StartCoroutine( NetworkRev( PacketType.PersonalVendor_RefreshProductListRequestParameter ) );
	}
	
	
	
	/// <summary>
	/// Rebuilds the grid from a refreshed product list. A remains or dia of 0, the defaults, leaves
	/// the countdown or the refresh cost unchanged.
	/// </summary>
	public void RefreshGoblinStoreListPopup(List< PersonalVendorProduct > item, int remains = 0, int dia = 0 )
	{
		Transform Grid;
		Grid = this.transform.FindChild("Camera/Anchor/Panel/Sprite/DraggablePanel/Grid");
		
		// Children are destroyed from last to first. The old entries are cleared before the new
		// ones are added, so no stale product stays in the grid.
		for ( int i = Grid.childCount; i > 0; i--)
		{
			NGUITools.Destroy(Grid.GetChild( i - 1).gameObject);
		}
		
		// This also clears and refills GoblinStoreItemList, keeping it parallel to the new
		// entries.
		MakeItemListGoblinStore(item);

		Grid.GetComponent<UIGrid>().Reposition();

		// 상품갱신, 상품갱신 비용 새로정보를 적용 시켜준다.
		Transform UI = this.transform.FindChild("Camera/Anchor/Panel/board");
		// 상품갱신 남은시간
		
		if( remains != 0 )
		{
			// A nonzero remaining time restarts the shared countdown the same way SetGoblinStore
			// does, and clears the new-product flags.
			ManagerCS.instance.GoblinStoreCoolTime =  remains;
			ManagerCS.instance.bGoblinStoreTimer = false;
			ManagerCS.instance.bGoblinStoreNew = false;
			_uiController.GetEnterLobby.bNewPersonalVendorProduct = false;
			ManagerCS.instance.StartGoblinStoreTimer();
		}
		
		// Only a nonzero cost updates both the label and the value that the confirm text shows.
		if( dia != 0 )
		{
			UI.FindChild("Change/cost").GetComponent<UILabel>().text =  "[b]" + dia;
			nRefreshCash = dia;
		}
	}
	
	/// <summary>
	/// Checks currency and inventory room locally before the buy request is sent. Any check that
	/// fails returns without contacting the server.
	/// </summary>
	public void PurchaseGoblinStoreItem(PersonalVendorProduct item)
	{
		// 보유하고 있는 재화에 여유가 있는가?
		// 골드 
		if( item.price.type == RewardType.Gold)
		{
			// Gold, Gems (compared against cash) and Ruby are checked. A price of any other type
			// skips the balance check.
			if ( _uiController._FinaceObject._Finance.gold < item.price.cost )
			{
				PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Get("HeroUpgrade",22), _uiController._FinaceObject.GoStoreGold);
				return;				
			}
		}
		else if( item.price.type == RewardType.Gems)
		{
			if ( _uiController._FinaceObject._Finance.cash < item.price.cost )
			{
				PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Get("arenaReady",13), _uiController._FinaceObject.GoStoreDia);
				return;				
			}
		}
		else if( item.price.type == RewardType.Ruby)
		{
			if ( _uiController._FinaceObject._Finance.ruby < item.price.cost )
			{
				PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Get("Shop",149));
				return;				
			}
		}
		
		
		// 구입하려는 아이템의 수량 체크
		if ( item.rvd.type == RewardType.Rune )
		{
			// Each capacity check returns false when there is no room, and the purchase stops.
			// Reward types without a check go straight to the request.
			if ( !_uiController._FinaceObject.IsRuneCapacity() ) 
				return;
			
		}
		else if ( item.rvd.type == RewardType.Hero )
		{
			if ( !_uiController._FinaceObject.IsHeroCapacity() ) 
				return;
			
		}
		else if ( item.rvd.type == RewardType.Equip )
		{
			if ( !_uiController._FinaceObject.IsItemCapacity() ) 
				return;
		}
		else if ( item.rvd.type == RewardType.Pet)
		{
			if ( !_uiController._FinaceObject.IsPetCapacity() ) 
				return;
		}
		// The single product is the whole payload. The server's reply goes through RevDelegate to
		// NetworkRev, which calls PurchaseGoblinStoreResult.
		packet.Clear();
		packet.Add(item);
		NetworkCS.instance.Connect( PacketType.PersonalVendor_BuyProductRequestParameter, packet, RevDelegate);	
		StartCoroutine( NetworkRev( PacketType.PersonalVendor_BuyProductRequestParameter ) );
	}

	/// <summary>
	/// Applies a successful purchase: it adds the reward to local state, opens the result panel
	/// that matches the reward type and marks the bought entry sold out. The _uiController
	/// parameter hides the field of the same name.
	/// </summary>
	public void PurchaseGoblinStoreResult(PersonalVendor_BuyProductResultParameter res, UIController _uiController)
	{
		// 열려있는 팝업을 닫는다.
		ClosePopup();
		
		// When bRefresh is set, the server reports that the list changed. Only a notice is shown,
		// and the entry is not marked sold out.
		if(res.bRefresh)
		{
			PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format("Shop", 190));
			return;
		}
		
		
		// idx selects the result panel in SetItemPos and close is the path to that panel's close
		// button. Both default to the item panel, which most cases use.
		int idx = 0;
		
		string close = "result/close";
	
		// 결과팝업메니저로 넘겨준다.
		switch (res.boughtProduct.type)
		{
		case RewardType.PlayerBuffProducts:	// 포션
		{
			bool isCheck = false;
			// The buff list is searched for an entry with the same buff number. A match only
			// extends the timers; no match appends a new entry first and then extends the timers
			// in the same way.
			for(int i=0; i<_uiController.GetEnterLobby.playerbufflist.Count; ++i )
			{
				if( _uiController.GetEnterLobby.playerbufflist[i].no == res.boughtProduct.v1 )
				{
					int time = 0;
					// v1 selects the timer: 1 for the hero potion, 2 for the player potion. Any
					// other value updates no timer.
					if( res.boughtProduct.v1 == 1 )
					{
						// 기존에 시간이 존재하면 구매한 시간 더하기 
						if( _uiController.HeroPotionTimer.TotalSeconds > 0 )
						{
							time = _uiController.HeroPotionTimer.TotalSeconds;
						}
						
						// Purchased seconds stack on any time left. For example, 600 seconds
						// remaining plus a bought v2 of 3600 restarts the timer at 4200 from now.
						_uiController.HeroPotionTimer.Init(DateTime.Now, time+res.boughtProduct.v2, 0, 1, 0);
					}
					else if(res.boughtProduct.v1 == 2 )
					{
						// 기존에 시간이 존재하면 구매한 시간 더하기 
						if( _uiController.PlayerPotionTimer.TotalSeconds > 0 )
						{
							time = _uiController.PlayerPotionTimer.TotalSeconds;
						}
						_uiController.PlayerPotionTimer.Init(DateTime.Now, time+res.boughtProduct.v2, 0, 1, 0);
					}
					isCheck = true;
					break;
				}
			}
			if( !isCheck )
			{
				// New entry with the bought duration, for a buff the lobby list did not contain
				// yet.
				PlayerBuffDesc buffDesc = new PlayerBuffDesc ();
				
				buffDesc.no = res.boughtProduct.v1;
				buffDesc.remainsecs = res.boughtProduct.v2;
				
				_uiController.GetEnterLobby.playerbufflist.Add(buffDesc);
				
				int time = 0;
				
				if(res.boughtProduct.v1 == 1)
				{
					// 기존에 시간이 존재하면 구매한 시간 더하기 
					if( _uiController.HeroPotionTimer.TotalSeconds > 0 )
					{
						time = _uiController.HeroPotionTimer.TotalSeconds;
					}
					
					_uiController.HeroPotionTimer.Init(DateTime.Now, time+res.boughtProduct.v2, 0, 1, 0);
				}
				else if(res.boughtProduct.v1 == 2)
				{
					// 기존에 시간이 존재하면 구매한 시간 더하기 
					if( _uiController.PlayerPotionTimer.TotalSeconds > 0 )
					{
						time = _uiController.PlayerPotionTimer.TotalSeconds;
					}
					_uiController.PlayerPotionTimer.Init(DateTime.Now, time+res.boughtProduct.v2, 0, 1, 0);
				}
			}
			
			// Tells the lobby to redraw its buff display.
			_uiController.MainLobbyObj.GetComponent<LobbyUI>().bPlayerBuffUpdate = true;
			
			OpenGoblinStoreItemResultPopup(res.boughtProduct);
		}
            break;
		// Hero purchases show their own popup through PopupManager. The shared result-panel setup
		// below is skipped for heroes, so idx and close here are not used by it.
		case RewardType.Hero:
			idx = 1;
			close = "top/close";
			
			// 히어로 추가
			_uiController.GetHero( res.addheroes );
			
			// Only the first added hero is shown in the result popup.
			if( res.addheroes.Count > 0 )
			{
				PopupManager.instance.MakeShopResultHeroPopup(PopupResultGetHero.CallUIState.GoblinShop, res.addheroes[0] );
			}
			break;
		// Rune results use slot 2; the close button sits directly under that panel.
		case RewardType.Rune:
			idx = 2;
			close = "close";
			_uiController.GetRune(res.addrune);
			OpenGoblinStoreRuneResultPopup(res.addrune, res.boughtProduct.v2);
			break;
		case RewardType.Equip:
           
            _uiController.GetEquipItem(res.addEquips);
			OpenGoblinStoreItemResultPopup (res.boughtProduct);
			break;
		case RewardType.SweepTicket:
			// The sweep-ticket count is added to the cached adventure result only if that result
			// exists.
			if( NetworkStorageCS.GetEnterAdventureModeResult() != null )
				NetworkStorageCS.GetEnterAdventureModeResult().syncsupplies.sweepTicket += res.boughtProduct.v1;
				
			OpenGoblinStoreItemResultPopup (res.boughtProduct);
			break;
		case RewardType.CraftMaterial:
			_uiController.GetCraftMaterial(res.sync_Materials);
			OpenGoblinStoreItemResultPopup (res.boughtProduct);
			break;
		case RewardType.HeroMaterial:
			_uiController.GetHeroMaterial(res.sync_HeroMaterials);
			OpenGoblinStoreItemResultPopup (res.boughtProduct);
			break;
		case RewardType.ConsumableItem:
			_uiController.GetConsumableItem(res.sync_Consums);
			OpenGoblinStoreItemResultPopup (res.boughtProduct);
			break;
		// Coupons need no local inventory update here; the result popup raises the lobby message
		// count.
		case RewardType.OptionalCoupon:
		case RewardType.RandomCoupon:
			OpenGoblinStoreItemResultPopup (res.boughtProduct);
			break;
		}
		
		// Turns on the chosen result panel and replaces its close handler, so repeated purchases
		// never stack handlers. The handler hides that same panel.
		if( res.boughtProduct.type != RewardType.Hero )
		{
			_Popup.SetItemPos[idx].SetActive(true);
			_Popup.SetItemPos[idx].transform.FindChild(close).GetComponent<UIButton>().onClick.Clear();
			_Popup.SetItemPos[idx].transform.FindChild(close).GetComponent<UIButton>().onClick.Add( new EventDelegate( delegate()
	                                                                                                                   {
				_Popup.SetItemPos[idx].SetActive(false);
			}));
		}
		
		// 판매완료 표시
		GoblinStoreItemList[SelectGoblinStoreItem].transform.FindChild("SoldOut").gameObject.SetActive(true);
		
	}
	

	/// <summary>
	/// Hides every active child popup of this store except child 0. Returns whether any child was
	/// active.
	/// </summary>
	public bool ClosePopup()
	{
		// FindPopup returns only active children, so the count tells whether anything was open.
		List< GameObject > popList = FindPopup();
		 
		if ( popList.Count > 0 )
		{
			for(int i = 0; i < popList.Count ; i++)
			{
				if(popList[i].activeSelf)
				{
					popList[i].SetActive(false);
				}
			}
			return true;
		}
		return false;
	
	}
	
	/// <summary>
	/// Clears the new-product badges, lets the lobby show any pending guide-quest popup, then
	/// removes this store.
	/// </summary>
	public void PressCloseButton()
	{
		// 새로운 상품이 들어왔는지 체크 해제
		ManagerCS.instance.bGoblinStoreNew = false;
		_uiController.GetEnterLobby.bNewPersonalVendorProduct = false;
		
		LobbyUI Lobby = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
		Lobby.CheckOpenGuideQuestCompletePopup();

		_Popup.RemovePop ();
	}
	
	
	
	
	// 정렬
	int SortRecommendItem( PersonalVendorProduct lhs, PersonalVendorProduct rhs )
	{
		// Recommended products sort before others; within each group, lower product numbers come
		// first. For example, with (no 5, recommended), (no 2) and (no 9, recommended), the order
		// is 5, 9, 2.
		if ( lhs.bRecommand && !rhs.bRecommand)
		{
			return -1;
		}
		else if ( !lhs.bRecommand && rhs.bRecommand)
		{
			return 1;
		}
		else
		{
			if (lhs.no < rhs.no)
				return -1;
			else if (lhs.no > rhs.no)
				return 1;
			else
				return 0;
		}
		
	}
	
	/// <summary>
	/// Creates one prefab entry per product under the grid and fills its icon, background colour,
	/// count, stars, name, price and sold-out mark. The input list is sorted in place.
	/// </summary>
	void MakeItemListGoblinStore ( List< PersonalVendorProduct > item )
	{
		// 아이템들 배치해줌
		Transform Grid;
		Grid = this.transform.FindChild("Camera/Anchor/Panel/Sprite/DraggablePanel/Grid");
		
		// The entry prefab is loaded once and cloned for every product.
		GameObject Item = Resmanager.Load("UI/ListItem/New_GoblinStore", "prefab") as GameObject;
		
		
		// The list is cleared so that index i always matches the i-th entry created below.
		GoblinStoreItemList.Clear();
		
		item.Sort(SortRecommendItem);
		
		for ( int i = 0; i < item.Count; i++)
		{
			GameObject Obj = NGUITools.AddChild(Grid.gameObject, Item);
			
			GoblinStoreItemList.Add(Obj);
			
			string _Name = string.Empty;
			string _Texture = string.Empty;
			int	 _Each = 0;
			int _Grade = 0;
			ASSET_TYPE _Asset = ASSET_TYPE.ASSET_ICON_128;
			
			// The entry's name holds its sorted index. The click handler parses it back to find
			// the product in the sorted list.
			Obj.name = i.ToString();
			
			// The ribbon goes on the first two positions after sorting, whether or not those
			// products are recommended.
			if ( i < 2 )
			{
				Obj.transform.FindChild ("ribon").gameObject.SetActive(true);
			}
			
			// 상품 타입에 따른 정보를 얻어온다.
			switch ( item[i].rvd.type )
			{
				case RewardType.Rune:
					_Name = TableManagerCS.instance.RuneTable.FindRuneNameByRewardValue(item[i].rvd);
					_Texture = TableManagerCS.instance.RuneTable.FindRuneIconByRewardValue(item[i].rvd);
					_Asset = ASSET_TYPE.ASSET_ICON_ITEM;
					_Each = 1;
					_Grade = item[i].rvd.v1;
					break;
				case RewardType.HeroMaterial: // goto 밑에
				case RewardType.CraftMaterial:
					var _item = TableManagerCS.instance.ItemTable.Find( item[i].rvd.v1 );
				
					if( _item != null )
					{
						_Name = _item.itmnames;
						_Texture = _item.g_index;
						_Asset = ASSET_TYPE.ASSET_ICON_ITEM;
						_Each = item[i].rvd.v2;
						_Grade = 0;
					}
					break;
				case RewardType.PlayerBuffProducts:
					if(item[i].rvd.v1 == 1)
					{
						_Texture = "m_exp";
					}
					else if(item[i].rvd.v1 == 2)
					{
						_Texture = "m_exp_user";
					}
					
					string buffname = TableManagerCS.instance.PlayerBuffTable.GetBuffPotionInfo( item[i].rvd.v1 ).names;
					
					// Durations of a day or more are shown in whole days, otherwise in whole
					// hours; remainders are dropped. For example, 90000 seconds shows 1 day, 7200
					// shows 2 hours, and anything under 3600 shows 0 hours.
					if( item[i].rvd.v2 >= 24*60*60 )
					{
						int day = item[i].rvd.v2/(24*60*60);
						_Name = SSLocalization.Format("Shop", 258, buffname, day );
					}
					else
					{
						int hour = item[i].rvd.v2/(60*60);
						_Name = SSLocalization.Format("Shop", 259, buffname, hour );	
					}
					
					
					
					_Each = 1;
					_Asset = ASSET_TYPE.ASSET_ICON_ITEM;
					_Grade = 0;
					break;
				case RewardType.SweepTicket:
					_Name = SSLocalization.Get("Shop",174);
					_Texture = "sweep_i";
					_Asset = ASSET_TYPE.ASSET_ICON_ITEM;
					_Each = item[i].rvd.v1;
					_Grade = 0;
					break;
				case RewardType.Hero:
					HeroBases Hero = TableManagerCS.instance.HeroTable.FindHeroBase( item[i].rvd.v1 );
					if( Hero != null )
					{
						_Name = Hero.heroname;
						_Texture = Hero.g_index;
						_Grade = Hero.grade;
						_Each = 1;
					}
					break;
				case RewardType.Equip:
					EquipItemAbility equipItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(item[i].rvd.v1);
					if ( equipItemAbility != null )
					{
						_Name = equipItemAbility.names;
						_Texture = equipItemAbility.g_index;
						_Asset = ASSET_TYPE.ASSET_ICON_ITEM;
						_Grade = equipItemAbility.grade;
						_Each = 1;
					}
					break;
				case RewardType.RandomCoupon:
					RandomCouponInfo _rand = TableManagerCS.instance.RandomCouponTable.Find( item[i].rvd.v1 );
					if( _rand != null )
					{
						_Name = _rand.names;
						_Texture = _rand.g_index;
						_Grade = 0;
						_Each = 1;
						_Asset = ASSET_TYPE.ASSET_ICON_128;
					}
					break;
				case RewardType.ConsumableItem:
					var _item1 = TableManagerCS.instance.ItemTable.Find( item[i].rvd.v1 );
					
					if( _item1 != null )
					{
						_Name = _item1.itmnames;
						_Texture = _item1.g_index;
						_Asset = ASSET_TYPE.ASSET_ICON_ITEM;
						_Each = item[i].rvd.v2;
						_Grade = 0;
					}
					break;
				case RewardType.OptionalCoupon:
					OptionalCouponTable.CouponGroupDesc _optional = TableManagerCS.instance.OptionalCouponTable.FindCouponGroupDescUseUidx(item[i].rvd.v1);
					if( _optional != null )
					{
						_Name = _optional.name;
						_Texture = _optional.g_index;
						_Grade = 0;
						_Each = 1;
						_Asset = ASSET_TYPE.ASSET_ICON_128;
					}
					break;
			}
			
			// If the reward type matched no case, _Texture stays empty and the default 128 icon
			// asset type is used.
			Obj.transform.FindChild("item/photo").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( _Asset, _Texture);
			
			UISprite back = Obj.transform.FindChild("item").GetComponent<UISprite>();
			
			// The background colour depends on grade for heroes, pets and equipment only; every
			// other type gets the default colour.
			if( item[i].rvd.type == RewardType.Hero )
			{
				back.color = DefineClass.getHeroBackColor(_Grade);
			}
			else if( item[i].rvd.type == RewardType.Pet )
			{
				back.color = DefineClass.getPetBackColor(_Grade);
			}
			else if( item[i].rvd.type == RewardType.Equip )
			{
				back.color = DefineClass.getEquipBackColor(_Grade);	
			}
			else
			{
				back.color = DefineClass.DEFAULT_BGCOLOR;
			}			
			
			// The count badge appears only for stacks larger than one.
			if ( _Each > 1)
			{
				Obj.transform.FindChild("item/num").gameObject.SetActive(true);
				Obj.transform.FindChild("item/num").GetComponent<UILabel>().text =  "[b]" + Convert.ToString(_Each);
			}
			else
			{
				Obj.transform.FindChild("item/num").gameObject.SetActive(false);
			}
				
			
			UISprite star = Obj.transform.FindChild("item/star").GetComponent<UISprite>();
			// A grade of 0 hides both the stars and the bar. Only rune, hero and equipment cases
			// set a nonzero grade.
			if ( _Grade != 0)
			{
                // Maps the reward type to the star category. Every type other than hero, pet and
                // rune uses the item stars.
                DefineClass.ProductType ptype = DefineClass.ProductType.Hero;
                if (item[i].rvd.type == RewardType.Hero)
                {
                    ptype = DefineClass.ProductType.Hero;
                }
                else if (item[i].rvd.type == RewardType.Pet)
                {
                    ptype = DefineClass.ProductType.Pet;
                }
                else if (item[i].rvd.type == RewardType.Rune)
                {
                    ptype = DefineClass.ProductType.Rune;
                }
                else
                {
                    ptype = DefineClass.ProductType.Item;
                }

                star.spriteName = DefineClass.getStarSpriteName(ptype, _Grade);

				star.MakePixelPerfect();
				star.transform.localScale = DefineClass.VECTOR_06;
				star.gameObject.SetActive(true);
				Obj.transform.FindChild("item/bar").gameObject.SetActive(true);
			}
			else 
			{
				star.gameObject.SetActive(false);
				Obj.transform.FindChild("item/bar").gameObject.SetActive(false);
			}
				
			// If a table lookup failed, _Name stays empty and the entry shows no name.
			Obj.transform.FindChild("itemname").GetComponent<UILabel>().text = _Name;
			
			
			// 가격
			Obj.transform.FindChild("PriceBox/Pos/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(item[i].price.type);
			Obj.transform.FindChild("PriceBox/Pos/Sprite").GetComponent<UISprite>().MakePixelPerfect();
			Obj.transform.FindChild("PriceBox/price").GetComponent<UILabel>().text = Convert.ToString(item[i].price.cost);
		
			// 판매완료
			if (item[i].bSold )
				Obj.transform.FindChild("SoldOut").gameObject.SetActive(true);
			
			// 클릭이벤트
			
			Obj.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate( delegate()
			                                                                 {
				// The locals are declared inside the loop, so each handler captures its own
				// entry's values.
				SelectStoreItemInfo(item, int.Parse(Obj.name), _Name, _Texture, _Asset, _Grade, _Each);
			}));
		}
	}
	
	/// <summary>
	/// Fills and opens the info popup that matches the product's reward type. It records the
	/// selection and rewires Buy, Cancel and close to act on this product.
	/// </summary>
	void SelectStoreItemInfo( List< PersonalVendorProduct > item, int idx, string _Name, string _Texture, ASSET_TYPE _Asset, int _Grade, int _Each )
	{
		SelectGoblinStoreItem = idx;
		
		// 상품정보팝업을 엽니다.
		//----------------------------------------------------------------------
		
		Transform _Popup = FindItemInfoPopup(item[idx].rvd.type);
		// All three info popups share the layout under Panel/board. The notice child is optional,
		// so it is checked for null before being hidden.
		Transform UI = _Popup.FindChild("Panel/board");
		
		if ( UI.FindChild("notice") != null )
			UI.FindChild("notice").gameObject.SetActive(false);
		
		UI.FindChild("photo/IconBack/Texture").gameObject.SetActive(true);
		// The texture comes straight from the asset set selected by _Asset, the same pair the grid
		// entry used.
		UI.FindChild("photo/IconBack/Texture").GetComponent<UITexture>().mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[(int)_Asset].Load(_Texture);
		switch ( item[idx].rvd.type )
		{
			case RewardType.Rune:
				UI.FindChild("notice").gameObject.SetActive(false);
				// The localized min/max template is picked by offsetting rvd.v3. For example, v3 =
				// 2 reads the Shop entry at key 179.
				int index = item[idx].rvd.v3 + 177;
				RuneRareRulesTable.BasicInfo rareInfo = new RuneRareRulesTable.BasicInfo();
				
				// Finds the rarity row for this rune whose orderid equals v3. If no row matches,
				// or the row's runeIdx is 0, the range below stays 0 to 0.
				rareInfo = TableManagerCS.instance.RuneRareRulesTable.GetRuneRareList(item[idx].rvd.v1).Find( delegate(RuneRareRulesTable.BasicInfo row)
				                                                                                   {
					return row.runeIdx == item[idx].rvd.v1 && row.orderid == item[idx].rvd.v3;
				});
				
				int minValue = 0;
				int maxValue = 0;
				
				if( rareInfo != null &&  rareInfo.runeIdx != 0)
				{
					minValue = rareInfo.minVal;
					maxValue = rareInfo.maxVal;
				}
				
				// The template is localized first, then string.Format inserts the minimum and
				// maximum.
				string MinMax = string.Format( SSLocalization.Format("Shop", index) , minValue, maxValue);
				
				// The main option line comes from the option-group rule with groupNo 2 for this
				// rune, and the other-option line from groupNo 3. The latter is paired with the
				// name of the hero in rvd.v2.
				string Option = SSLocalization.Format("Shop", 181
				, TableManagerCS.instance.RuneTable.RuneOptionGroupRules.Find ( delegate(RuneTable.OptGroupRules row) {return row.runeIdx == item[idx].rvd.v1 && row.groupNo == 2;}).createOptionNo );
				
				string OtherOption = SSLocalization.Format("Shop", 182
				, TableManagerCS.instance.HeroTable.FindHeroBase( item[idx].rvd.v2).heroname
				, TableManagerCS.instance.RuneTable.RuneOptionGroupRules.Find ( delegate(RuneTable.OptGroupRules row) {return row.runeIdx == item[idx].rvd.v1 && row.groupNo == 3;}).createOptionNo );
				
				UI.FindChild("info1").gameObject.SetActive(false);
				UI.FindChild("info3").gameObject.SetActive(true);
				UI.FindChild("info4").gameObject.SetActive(true);
				UI.FindChild("info4").GetComponent<UILabel>().text = MinMax;
				
				// info2 holds both option blocks, separated by a blank line, each under its own
				// heading.
				UI.FindChild("info2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 176) + "[b][/b]" + "\n" + Option + "\n\n" + SSLocalization.Format("Shop", 177) + "[b][/b]" + "\n" + OtherOption;
				break;
			case RewardType.HeroMaterial:
			case RewardType.CraftMaterial:
				UI.FindChild("info1").gameObject.SetActive(true);
				UI.FindChild("info1").GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(item[idx].rvd.v1).explains;
				UI.FindChild("info2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 189, TableManagerCS.instance.ItemTable.Find(item[idx].rvd.v1).getexplain);
				UI.FindChild("info3").gameObject.SetActive(false);
				UI.FindChild("info4").gameObject.SetActive(false);
				break;
			case RewardType.PlayerBuffProducts:
				UI.FindChild("notice").gameObject.SetActive(true);
				UI.FindChild("info1").gameObject.SetActive(true);
				if(item[idx].rvd.v1 == 1)
				{
					UI.FindChild("info1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 183);
					UI.FindChild("info2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 184);	
				}
				else
				{
					UI.FindChild("info1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 277);
					UI.FindChild("info2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 278);
				}
				UI.FindChild("info3").gameObject.SetActive(false);
				UI.FindChild("info4").gameObject.SetActive(false);
				break;
			case RewardType.SweepTicket:
				UI.FindChild("notice").gameObject.SetActive(false);
				UI.FindChild("info1").gameObject.SetActive(true);
				UI.FindChild("info1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 185);
				UI.FindChild("info2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 186);			
				UI.FindChild("info3").gameObject.SetActive(false);
				UI.FindChild("info4").gameObject.SetActive(false);
				break;
			case RewardType.Equip:
				EquipItemAbility _equipItemAbility = TableManagerCS.instance.EquipItemTable.FindAbility(item[idx].rvd.v1);
				if( _equipItemAbility != null )
				{
					// The prime-option tooltip is shown with every '■' marker removed.
					UI.FindChild("info2").GetComponent<UILabel>().text = _equipItemAbility.GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable).Replace("■", "");
					
					// Each remaining tooltip line holds a label and a value separated by '■'. The
					// first line goes into option1 and value1, the next into option2 and value2,
					// and so on.
					List<string> optionList = _equipItemAbility.GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
					for( int i = 0; i < optionList.Count; i++ )
					{
						string opt =  "option" + (i+ 1);
						string val =  "value" + (i+ 1);
						
						string[] temp = optionList[i].Split('■');
						
						UI.FindChild(opt).GetComponent<UILabel>().text = temp[0];
						UI.FindChild(val).GetComponent<UILabel>().text = temp[1];
						UI.FindChild(opt).gameObject.SetActive(true);
						UI.FindChild(val).gameObject.SetActive(true);
					}
				}				
				break;
			case RewardType.OptionalCoupon:
			case RewardType.RandomCoupon:
				UI.FindChild("notice").gameObject.SetActive(true);
				break;
			case RewardType.ConsumableItem:
				UI.FindChild("notice").gameObject.SetActive(false);
				UI.FindChild("info1").gameObject.SetActive(true);
				UI.FindChild("info3").gameObject.SetActive(false);
				UI.FindChild("info4").gameObject.SetActive(false);
				if( item[idx].rvd.v1 == GameConstraints.ScenarioMacroTicketItemIdx )
				{
					UI.FindChild("info1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 203);
					UI.FindChild("info2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 204);
				}
				else
				{
					UI.FindChild("info1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 201);
					UI.FindChild("info2").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 202);
				}
				break;
			case RewardType.Hero:
				UI.FindChild("notice").gameObject.SetActive(false);
				UI.FindChild("info3").gameObject.SetActive(false);
				UI.FindChild("info4").gameObject.SetActive(false);
				UI.FindChild("info1").gameObject.SetActive(true);
				
				// The hatchling text is chosen by comparing the hero's model type with the
				// inspector-set HatchlingModelIdx.
				int modelidx = TableManagerCS.instance.HeroTable.GetModelType(item[idx].rvd.v1);
				
				if( modelidx == HatchlingModelIdx)
				{
					UI.FindChild("info1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 188);
				}
				else
				{
					UI.FindChild("info1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 205);
				}
				
				// A hero missing from the collection table keeps whatever story text info2 already
				// had.
				HeroRaceCollectionNode node = TableManagerCS.instance.CollectionTable.herolist.Find(delegate( HeroRaceCollectionNode row){return row.heroidx == item[idx].rvd.v1;});
				if( node != null )
				{
					UI.FindChild("info2").GetComponent<UILabel>().text = node.heroStory;
				}
				break;
		}
		
		// Clearing the buttons before adding new handlers keeps one handler per button, even when
		// the popup is reopened for another product.
		UI.FindChild("Buy").GetComponent<UIButton>().onClick.Clear();
		UI.FindChild("Cancel").GetComponent<UIButton>().onClick.Clear();
		UI.FindChild("close").GetComponent<UIButton>().onClick.Clear();
		
		UI.FindChild("ItemName").GetComponent<UILabel>().text = _Name;
		UI.FindChild("board2/value1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 172, _Each);
		UISprite back = UI.FindChild("photo/IconBack").GetComponent<UISprite>();
		
		// Same colour and star rules as the grid entry, applied to the popup's icon.
		if( item[idx].rvd.type == RewardType.Hero )
		{
			back.color = DefineClass.getHeroBackColor(_Grade);
		}
		else if( item[idx].rvd.type == RewardType.Pet )
		{
			back.color = DefineClass.getPetBackColor(_Grade);
		}
		else if( item[idx].rvd.type == RewardType.Equip )
		{
			back.color = DefineClass.getEquipBackColor(_Grade);	
		}
		else
		{
			back.color = DefineClass.DEFAULT_BGCOLOR;
		}		
		
		if ( _Grade != 0)
		{
			UISprite star = UI.FindChild("photo/IconBack/star").GetComponent<UISprite>();
			DefineClass.ProductType ptype = DefineClass.ProductType.Hero;
			
			if (item[idx].rvd.type == RewardType.Hero)
			{
				ptype = DefineClass.ProductType.Hero;
			}
			else if (item[idx].rvd.type == RewardType.Pet)
			{
				ptype = DefineClass.ProductType.Pet;
			}
			else if (item[idx].rvd.type == RewardType.Rune)
			{
				ptype = DefineClass.ProductType.Rune;
			}
			else
			{
				ptype = DefineClass.ProductType.Item;
			}
			
			star.spriteName = DefineClass.getStarSpriteName(ptype, _Grade);

			star.MakePixelPerfect();
			star.transform.localScale = DefineClass.VECTOR_06;
			star.gameObject.SetActive(true);
			UI.FindChild("photo/IconBack/starback").gameObject.SetActive(true);
		}
		else 
		{
			UI.FindChild("photo/IconBack/star").gameObject.SetActive(false);
			UI.FindChild("photo/IconBack/starback").gameObject.SetActive(false);
		}
		
		// 가격
		switch(item[idx].price.type)
		{
			// Exactly one currency icon is shown. Gems map to the dia icon, and any other price
			// type leaves the icons as they were.
			case RewardType.Ruby:
				UI.FindChild("board2/money/ruby").gameObject.SetActive(true);
				UI.FindChild("board2/money/dia").gameObject.SetActive(false);
				UI.FindChild("board2/money/gold").gameObject.SetActive(false);
				break;
			case RewardType.Gems:
				UI.FindChild("board2/money/ruby").gameObject.SetActive(false);
				UI.FindChild("board2/money/dia").gameObject.SetActive(true);
				UI.FindChild("board2/money/gold").gameObject.SetActive(false);
				break;
			case RewardType.Gold:
				UI.FindChild("board2/money/ruby").gameObject.SetActive(false);
				UI.FindChild("board2/money/dia").gameObject.SetActive(false);
				UI.FindChild("board2/money/gold").gameObject.SetActive(true);
				break;
		}
		UI.FindChild("board2/value2").GetComponent<UILabel>().text = Convert.ToString(item[idx].price.cost);
		
		// Buy hides the info popup, then runs the local checks and the request. It also
		// reactivates the store object if that object was inactive.
		UI.FindChild("Buy").GetComponent<UIButton>().onClick.Add( new EventDelegate( delegate()
		{
			// 정보창을 닫는다.
			_Popup.gameObject.SetActive(false);
			PurchaseGoblinStoreItem( item[idx] );
			
			if(!this.transform.gameObject.activeSelf)
				this.transform.gameObject.SetActive(true);
		}));
		
		// 팝업창 닫기
		UI.FindChild("Cancel").GetComponent<UIButton>().onClick.Add( new EventDelegate( delegate ()
		{
			_Popup.gameObject.SetActive(false);
		}));
		UI.FindChild("close").GetComponent<UIButton>().onClick.Add( new EventDelegate( delegate ()
		{
			_Popup.gameObject.SetActive(false);
		}));
		
		_Popup.gameObject.SetActive(true);
	}
	
	// 아이템타입 선택시 띄어지는 상점결과팝업
	void OpenGoblinStoreItemResultPopup(RewardValueDesc desc)
	{
		// Slot 0 is the item result panel. Its name, icon, stars and effects are reset first, so
		// nothing from an earlier result carries over.
		Transform UI = _Popup.SetItemPos[0].transform;
		
		UILabel nameLabel = UI.FindChild("result/Label").GetComponent<UILabel>();
		GameObject itemTexture = UI.FindChild("result/texture").gameObject;
		GameObject itemEffect14 = UI.FindChild("effect/e_14star_item").gameObject;
		GameObject itemEffect56 = UI.FindChild("effect/e_56star_item").gameObject;
		GameObject itemStar = UI.FindChild("result/star").gameObject;
		
		nameLabel.gameObject.SetActive(true);
		itemTexture.SetActive(true);
		itemEffect14.SetActive(false);
		itemEffect56.SetActive(false);
		itemStar.SetActive(false);
		
		UISprite back = UI.Find("result/iconback").GetComponent<UISprite>();
		back.color = DefineClass.DEFAULT_BGCOLOR;
		
		
		// The effect sound plays for every item result, before the type-specific setup.
		SoundPlay.instance.Play(2030, SOUND_TYPE.EFFECT_TYPE);
		switch ( desc.type )
		{
			case RewardType.PlayerBuffProducts:
				string touingName = string.Empty;
				
				if(desc.v1 == 1)
				{
					touingName = "m_exp";
				}
				else if(desc.v1 == 2)
				{
					touingName = "m_exp_user";
				}
				
				itemTexture.GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_ITEM,touingName );
				
				string result = TableManagerCS.instance.PlayerBuffTable.GetBuffPotionInfo( desc.v1 ).names;
				
				// The duration is shown the same way as in the grid: whole days from 86400 seconds
				// up, otherwise whole hours.
				if( desc.v2 >= 24*60*60 )
				{
					int day = desc.v2/(24*60*60);
					nameLabel.text = SSLocalization.Format("Shop", 258, result, day );
				}
				else
				{
					int hour = desc.v2/(60*60);
					nameLabel.text = SSLocalization.Format("Shop", 259, result, hour );	
				}
				
				itemEffect14.SetActive(true);
				break;
			case RewardType.SweepTicket:
				itemTexture.GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_ITEM, "sweep_i" );
				nameLabel.text = SSLocalization.Get("Shop",174) + " x " + desc.v1;
				itemEffect14.SetActive(true);
				break;
			case RewardType.HeroMaterial: // goto 밑에
			case RewardType.CraftMaterial:
				Item _item = TableManagerCS.instance.ItemTable.Find( desc.v1 );
				if(_item != null)
				{
					itemTexture.GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_ITEM, _item.g_index);
					nameLabel.text = _item.itmnames + " x " + desc.v2;
				}
				itemEffect14.SetActive(true);
				break;
			case RewardType.RandomCoupon:
				RandomCouponInfo rand = TableManagerCS.instance.RandomCouponTable.Find( desc.v1 );
				if( rand != null )
				{
					itemTexture.GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_128, rand.g_index);
					nameLabel.text = rand.names;
				}
				itemEffect14.SetActive(true);
				
				// Coupons arrive as messages, so the lobby's unread count goes up by one.
				_uiController.GetEnterLobby.newMsgCnt += 1;
				break;
			case RewardType.OptionalCoupon:
				OptionalCouponTable.CouponGroupDesc coupon = TableManagerCS.instance.OptionalCouponTable.FindCouponGroupDescUseUidx(desc.v1);
				if( coupon != null )
				{
					// 이미지와 이름
					itemTexture.GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_128, coupon.g_index);
					nameLabel.text = coupon.name;
				}
				itemEffect14.SetActive(true);
				
				_uiController.GetEnterLobby.newMsgCnt += 1;
				break;
			case RewardType.ConsumableItem:
				Item item = TableManagerCS.instance.ItemTable.Find( desc.v1 );
				if( item != null )
				{
					itemTexture.GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_ITEM, item.g_index);
					nameLabel.text = item.itmnames;
				}
				itemEffect14.SetActive(true);
				break;
			case RewardType.Equip:
				EquipItemAbility ability = TableManagerCS.instance.EquipItemTable.FindAbility(desc.v1);
				if( ability != null )
				{
					itemTexture.GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_ITEM, ability.g_index);
					nameLabel.text = ability.names;
					itemStar.SetActive(true);
					
					UISprite star1 = itemStar.GetComponent<UISprite>();
					star1.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, ability.grade);
					star1.MakePixelPerfect();
					star1.transform.localScale = Vector3.one * 0.8f;
					
					back.color = DefineClass.getEquipBackColor(ability.grade);
					
					// Grades above 4 get the larger effect, grades up to 4 the smaller one. For
					// example, grade 5 uses e_56star_item and grade 3 uses e_14star_item.
					if(ability.grade > 4)
					{
						itemEffect56.SetActive(true);
					}
					else
					{
						itemEffect14.SetActive(true);
					}
				}
				break;
		}
	}
	
	// 히어로타입 선택시 띄어지는 상점결과팝업
	void OpenGoblinStoreHeroResultPopup(int idx)
	{
		// Slot 1 is the hero result panel. Its model, name, stars and effects are cleared before
		// the delayed reveal.
		Transform panel = _Popup.SetItemPos[1].transform;
		
		CharModelViewUI heromodel = panel.GetComponent<CharModelViewUI>();
		heromodel.DestroyModel();
		
		GameObject heroName = panel.FindChild("top/name").gameObject;
		heroName.gameObject.SetActive(false);
		
		GameObject heroStar = panel.FindChild("top/star").gameObject;
		heroStar.gameObject.SetActive(false);
		
		// Grade selects the sound, the effect and the delay before the model appears. Up to 4
		// waits 0.5 seconds with the small effect; above 4 waits 2.0 seconds with the large
		// effect.
		int grade = TableManagerCS.instance.HeroTable.GetGrade(idx);
		GameObject heroEffect = panel.FindChild("hero/e_56star").gameObject;
		heroEffect.SetActive(false);
		panel.FindChild("hero/e_14star").gameObject.SetActive(false);
		
		if(grade <= 4)
		{
			SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE);
			heroEffect = panel.FindChild("hero/e_14star").gameObject;			
			this.StartCoroutine(MakeHeroInfo(panel, idx, 0.5f));
		}
		else
		{
			SoundPlay.instance.Play(2031, SOUND_TYPE.EFFECT_TYPE);
			this.StartCoroutine(MakeHeroInfo(panel, idx, 2.0f));
		}
		
		// heroEffect was reassigned for low grades, so exactly one of the two effects ends up
		// active.
		heroEffect.SetActive(true);
		
	}

	// 룬 타입 선택시 띄어지는 상점결과팝업
	void OpenGoblinStoreRuneResultPopup (RuneArticle rune, int heroidx)
	{
		// Rune results are drawn by UIController into the info child of slot 2, using the hero
		// index that came with the product.
		Transform Panel = _Popup.SetItemPos[2].transform.FindChild("info");
		_uiController.OpenRunePopupOther(Panel, rune, heroidx);
	}
	
	/// <summary>
	/// Picks the info popup child by reward type. Equipment and coupons have their own popups;
	/// every other type uses PopupItemInfo. A type must be passed, because .Value on a null
	/// argument throws InvalidOperationException.
	/// </summary>
	Transform FindItemInfoPopup(RewardType? _Type = null)
	{
		string name = string.Empty;
		switch(_Type.Value)
		{
			case RewardType.Equip:
				name = "ItemInfoPopup";
				break;
			case RewardType.RandomCoupon:
			case RewardType.OptionalCoupon:
				name = "CouponInfoPopup";
				break;
			default:
				name = "PopupItemInfo";
				break;
		}
		return this.transform.FindChild(name);
	}
	
	/// <summary>
	/// Coroutine for the hero reveal. After the delay it rebuilds the model, moves it to layer 13,
	/// and then shows the hero's name and grade stars.
	/// </summary>
	IEnumerator MakeHeroInfo(Transform panel, int idx, float time)
	{
		yield return new WaitForSeconds(time);
		
		CharModelViewUI heromodel = panel.GetComponent<CharModelViewUI>();
		heromodel.DestroyModel();
		
		// Waiting one frame after DestroyModel lets Unity finish destroying the old model before
		// the new one is built.
		yield return null;
		
		heromodel.MakeSimpleModel(idx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);
		
		// Passing true also includes inactive children, so every part of the new model gets the
		// layer.
		Transform[] temp = panel.FindChild("hero/model").GetChild(0).GetComponentsInChildren<Transform>(true);
		
		for( int i = 0; i < temp.Length; i++)
		{
			temp[i].gameObject.layer = 13;
		}
		
		UILabel heroName = panel.FindChild("top/name").GetComponent<UILabel>();
		heroName.gameObject.SetActive(true);
		heroName.text = TableManagerCS.instance.HeroTable.GetHeroName(idx);
		
		UISprite heroStar = panel.FindChild("top/star").GetComponent<UISprite>();
		heroStar.gameObject.SetActive(true);
		
		heroStar.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, TableManagerCS.instance.HeroTable.GetGrade(idx));

		heroStar.MakePixelPerfect();
	}
	
	
	/// <summary>
	/// Copies the three balances to the labels; cash is shown as diamonds.
	/// </summary>
	void RenewFinanceUI( FinanceParameter finance)
	{
		GoldValue.text = Convert.ToString(finance.gold);
		DiaValue.text = Convert.ToString(finance.cash);
		RubyValue.text = Convert.ToString(finance.ruby);
	}
	
	/// <summary>
	/// Fills the slot-3 confirm dialog. Left only closes it; right runs _okdel and then closes it.
	/// Handlers are cleared first, so each button fires once.
	/// </summary>
	void MakeOKCLRPopup(string _text, delegatePopupMessage _okdel)
	{
		_Popup.SetItemPos[3].transform.FindChild("result/sprite/Label").GetComponent<UILabel>().text = _text;
		_Popup.SetItemPos[3].transform.FindChild("result/left").GetComponent<UIButton>().onClick.Clear();
		_Popup.SetItemPos[3].transform.FindChild("result/left").GetComponent<UIButton>().onClick.Add( new EventDelegate( delegate()
		                                                                                                               	{
			_Popup.SetItemPos[3].SetActive(false);
		}));
		
		_Popup.SetItemPos[3].transform.FindChild("result/right").GetComponent<UIButton>().onClick.Clear();
		_Popup.SetItemPos[3].transform.FindChild("result/right").GetComponent<UIButton>().onClick.Add( new EventDelegate( delegate()
		                                                                                                                	{
			_okdel();
			// 확인창을 닫는다.
			_Popup.SetItemPos[3].SetActive(false);
		}));
		
		_Popup.SetItemPos[3].SetActive(true);
		
	}
	
	/// <summary>
	/// Collects the active children of this object, starting at index 1. Child 0 is never included,
	/// so ClosePopup never hides it.
	/// </summary>
	List< GameObject > FindPopup()
	{
		List< GameObject > popList = new List<GameObject>();
		
		for(int i = 1; i < this.transform.childCount; i++)
		{
			if( this.transform.GetChild(i).gameObject.activeSelf )
			{
				popList.Add(this.transform.GetChild(i).gameObject);
			}
			
		}
		
		return popList;
	}
	
	
	
	/// <summary>
	/// Network reply callback. It only stores the text; NetworkRev does the parsing on a later
	/// frame.
	/// </summary>
	void RevDelegate( ref string param )
	{
		revParam = param;
	}
	
	/// <summary>
	/// Waits for the reply to the request of the given type, applies it, and clears revParam for
	/// the next request. Because revParam is shared, this coroutine takes whatever reply is stored
	/// first.
	/// </summary>
	IEnumerator NetworkRev( PacketType pType )
	{
		// The first yield defers the check by one frame after the request is sent.
		yield return null;
		
		while (revParam == null)
		{
			yield return null;
		}
		
		// The reply is applied only when CheckNetworkError returns true; either way, revParam is
		// reset at the end.
		if(NetworkCS.CheckNetworkError(null) == true)
		{
			// Set only when a purchase added heroes. Refresh replies always leave it false.
			bool bHero = false;
			switch ( pType )
			{
				case PacketType.PersonalVendor_RefreshProductListRequestParameter:
					// The reply JSON is deserialized into the refresh result type with
					// Newtonsoft.Json.
					PersonalVendor_RefreshProductListResultParameter results = Newtonsoft.Json.JsonConvert.DeserializeObject< PersonalVendor_RefreshProductListResultParameter >(revParam);
					
					ManagerCS.instance.UpdateActiveLimitInfo( PacketType.PersonalVendor_RefreshProductListRequestParameter, results.limit );
					
					// The reply is applied once for every open popup of type GOBLINSTORE; all of
					// those calls target this instance, and one store is open at a time (an
					// expired one closes before the lobby opens the next).
					for ( int i = 0; i < PopupManager.CurrentPops.Count; ++i)
					{
						if ( PopupManager.CurrentPops[i]._PType == PopupType.GOBLINSTORE ) 
						{
							RefreshGoblinStoreListPopup(results.products, results.remainRefreshCoolTimesecs, results.refreshDia );
							
							RenewFinanceUI(results.finance);
							SetLimitCount(results.limit);
						}
					}
					
					break;
				case PacketType.PersonalVendor_BuyProductRequestParameter:
					PersonalVendor_BuyProductResultParameter results2 = Newtonsoft.Json.JsonConvert.DeserializeObject< PersonalVendor_BuyProductResultParameter >(revParam);
					
					// PurchaseGoblinStoreResult runs once for each open GOBLINSTORE popup: once,
					// as one store is open at a time.
					for ( int i = 0; i < PopupManager.CurrentPops.Count; ++i)
					{
						if ( PopupManager.CurrentPops[i]._PType == PopupType.GOBLINSTORE ) 
						{							
							PurchaseGoblinStoreResult(results2, _uiController);
							RenewFinanceUI(results2.finance);
						}
					}
					
					// Records whether heroes were added, which decides whether the quest updates
					// below run.
					if ( results2.addheroes.Count > 0 )
						bHero = true;
					
					
					break;
			}
			
			
			// Guide-quest and mission notices run after refreshes and non-hero purchases. After a
			// hero purchase they are skipped, and the hero result popup is shown instead.
			if( bHero == false )
			{
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
			}
		}
		
		// Resetting to null makes the next NetworkRev wait for a new reply instead of reading this
		// one.
		revParam = null;
	}
}
