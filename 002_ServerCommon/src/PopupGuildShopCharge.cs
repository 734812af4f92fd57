/*
 * Lets the player choose how many of each guild shop charge product to buy with guild points, then
 * sends the purchase. Init takes the server product list and the finance data, builds one row per
 * charge-table entry and shows the current guild points. The up and down buttons change a row's
 * count by tapping or holding, with Update driving the hold timers. Each change refreshes the row
 * and recomputes the running total that later checks compare points against. The charge button
 * checks counts, limits and points, asks for confirmation and sends the request; the network
 * callback only sets a flag that Update handles on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Guild;
using Newtonsoft.Json;

public class PopupGuildShopCharge : MonoBehaviour 
{
	public UILabel			GuildPointLabel;
	public UIScrollView 	ProductScrollView;
	public UIGrid 			ProductGrid;

	GameObject				tGuildShopProductSellList			= null;

	Popup					popup								= null;
	UIController			_uiController						= null;

	GuildFinance 			guildFinance;

	/// <summary>
	/// Server product states passed to Init; only SelectChargeBtn reads them, matching entries to
	/// rows by pidx and reading remainCnt.
	/// </summary>
	List<ServerCommon.Guild.GuildCoinShopDesc>		ProductList			= new List<ServerCommon.Guild.GuildCoinShopDesc>();

	/// <summary>
	/// Indexes into a row object's name split on '_': setProductObj builds the name as orderId then
	/// pidx.
	/// </summary>
	enum eGuildProductNameRule
	{
		OrderId,
		Idx,
	}

	//검색 프로덕트
	ChargeProduct Find_EventTrigger_Product()
	{
		// UIEventTrigger.current is the pressed up or down button, and two levels up is its row,
		// named as orderId_pidx, so "007_42" gives pidx 42; int.Parse throws on a non-numeric
		// part, and Find gives null when no row has that pidx.
		Transform t_row = UIEventTrigger.current.transform.parent.parent;
		string[] productName = getProductObjName(t_row.name);
		int pidx = int.Parse(productName[(int)eGuildProductNameRule.Idx]);
		ChargeProduct product = chargeProductList.Find(row => row.info.pidx == pidx);
		return product; 
	}

	string[] getProductObjName( string _name )
	{
		return _name.Split('_');
	}

	//충전 가능한 목록 하나의 prodoct 단위
	class ChargeProduct
	{
		public Transform trans							= null;
		public ServerCommon.DataTables.GuildCoinShopTable.ChargeInfo info 	= null;
		public int count								= 0;
		public long totalPoint							= 0;
		public int title_csv							= 0;
	}

	//충전 가능한 목록
	List<ChargeProduct>		chargeProductList			= new List<ChargeProduct>();

	/// <summary>
	/// The row that the held up or down button acts on; it is replaced on each press and read by
	/// the increase and decrease steps.
	/// </summary>
	ChargeProduct chargeCountingProduct 				= new ChargeProduct();

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	void Update()
	{
		// fPressWaitTime keeps growing while either button is held and is reset only by
		// releaseBtnProduct; bPress turns true once it passes the threshold, which makes the
		// release handlers skip their single tap step. The constant is scaled by 0.01, so a value
		// of 50 means half a second.
		if(bPressChargeCountUp || bPressChargeCountDown)
		{
			fPressWaitTime += Time.deltaTime;
			bPress = false;

			//누르는 듯한동작의 시간이면
			if(fPressWaitTime >= GameConstraints.GuildStoreChargeUnderstandPressTime * 0.01f)
			{
				bPress = true;
			}
		}

		updateProductCountUp();
		updateProductCountDown();

		// Applies a network result here in Update, after the callback has only set a flag.
		updateGuildCoinShopChargeProduct();
	}

	void OnApplicationPause(bool _IsPause)
	{
		// Runs on both pause and resume; clearing the press state keeps a held button from
		// stepping on after the app comes back.
		releaseBtnProduct();
	}

	public void Init(Popup _popup, GuildFinance _finance, List<GuildCoinShopDesc> _productList)
	{
		popup = _popup;
		guildFinance = _finance;
		ProductList = _productList;
		initProductList();

		// Every count starts at zero, so the label shows the full curGP.
		setGuildPoint(guildFinance.curGP);
	}

	//충전 버튼
	public void SelectChargeBtn()
	{
		//1. 최소 한개의 상품이 존재 하는지 확인
		int productTotalCount = 0;
		// Step 1: add up the selected counts; if nothing is selected, only a message is shown.
		for (int i = 0; i < chargeProductList.Count; i++)
		{
			productTotalCount +=  chargeProductList[i].count;
		}

		if(productTotalCount <= 0)
		{
			PopupManager.instance.MakePopup(PopupType.OK, 			    SSLocalization.Get("GuildUI", 291) /*"길드상점 상품 선택이 없다" */, null, null, default(Vector3),3.0f, -1);
			return;
		}

		//2. 구매 제한량 체크 ( 서버내 구매가능 체크 )
		int  OverLimitCount = 0;
		bool IsOverLimit = false;
		string OneProductString = string.Empty;

		ServerCommon.Guild.GuildCoinShopDesc ProductDesc = null;
		for (int i = 0; i < chargeProductList.Count; i++)
		{
			// Rows with no matching server entry are skipped. A row is over its limit when
			// remainCnt plus the chosen count exceeds maxcharge, e.g. maxcharge 5, remainCnt 3 and
			// count 3 give 6 > 5; such rows are set back to zero.
			ProductDesc = ProductList.Find(row => row.pidx == chargeProductList[i].info.pidx);
			if(ProductDesc == null)
			{
				continue;
			}

			//구매 제한량에 도달했는지 확인한다.
			if(chargeProductList[i].info.maxcharge < chargeProductList[i].count + ProductDesc.remainCnt)
			{
				IsOverLimit = true;
				OverLimitCount += 1;
				// Keeps only the name of the last over-limit row; the plural message shows it with
				// the number of others, e.g. three rows give that name and 2.
				OneProductString = SSLocalization.Get("GuildShop", chargeProductList[i].title_csv);

				//구매가능 개수에 도달한 상품의 갯수 초기화
				setProductCount(chargeProductList[i], 0, 0);
			}
		}

		//구매 가능 개수에 도달하여 충전불가능 하면 초기화 후 내용 출력
		if(IsOverLimit)
		{
			// The total is recomputed because rows were just zeroed; nothing is sent, so the
			// player must press again.
			calcProductTotalGuildPoint();

			if(OverLimitCount > 1)
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 326 /*[ffd200]${0} 외 ${1}개의 상품구매 가능횟수를 초과하였습니다.*/, OneProductString, OverLimitCount - 1), null, null, default(Vector3),3.0f, -1);
			}
			else
			{
				PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 318 /*"[ffd200]구매 가능횟수를 초과하였습니다."*/, OneProductString), null, null, default(Vector3),3.0f, -1);
			}

			return;
		}

		//3. 길드포인트 갯수 체크

		if(chargeTotalPoint > guildFinance.curGP)
		{
			// chargeTotalPoint is the sum from the last recalculation.
			PopupManager.instance.MakePopup(PopupType.OK, 			    SSLocalization.Get("GuildUI", 199) /*"길드 포인트가 부족합니다."*/, null, null, default(Vector3),3.0f, -1);
			return;
		}

		PopupManager.instance.MakePopup(PopupType.OKCLR, 
		                                SSLocalization.Format("GuildUI", 319), 
		                                () => { 
											sendGuildProductCharge();
										},null, default(Vector3),3.0f, -1);

	}

	//통신 흐름에 관한 변수
	bool						bChargeBtn					= false;

	/// <summary>
	/// Builds one entry per row with a positive count and sends them all as one request parameter.
	/// bChargeBtn blocks another send until updateGuildCoinShopChargeProduct clears it after the
	/// reply.
	/// </summary>
	void sendGuildProductCharge()
	{
		//더블 조심할수 있는 부분
		if(bChargeBtn == true)
		{
			return;
		}
		
		bChargeBtn = true;


		List<GuildCoinShopChargeInfo> chargeInfoList = new List<GuildCoinShopChargeInfo>();

		for (int i = 0; i < chargeProductList.Count; i++)
		{
			if(chargeProductList[i].count > 0)
			{
				GuildCoinShopChargeInfo info = new GuildCoinShopChargeInfo();
				info.pidx = chargeProductList[i].info.pidx;
				info.chargeCount = chargeProductList[i].count;

				chargeInfoList.Add(info);
			}
		}
		
		List<object> p = new List<object>();
		p.Add(chargeInfoList);
		
		NetworkCS.instance.Connect(PacketType.GuildCoinShopChargeProductRequestParameter, p, receiveGuildCoinShopChargeProduct, false);
	}
	
	GuildCoinShopChargeProductResultParameter GuildCoinShopChargeProductResult;
	void receiveGuildCoinShopChargeProduct(ref string p)
	{
		// Only parses and raises a flag; Update applies the result on a later frame.
		GuildCoinShopChargeProductResult = JsonConvert.DeserializeObject<GuildCoinShopChargeProductResultParameter>(p);
		bGuildCoinShopChargeProductResult = true;
	}

	bool bGuildCoinShopChargeProductResult			= false;
	void updateGuildCoinShopChargeProduct()
	{
		if(bGuildCoinShopChargeProductResult)
		{
			bGuildCoinShopChargeProductResult = false;
			// On success, the new finance and the returned charge entries replace the cached
			// copies in UIController, matched by pidx, and the current GuildShopUI, if any, gets
			// the returned list.
			if (NetworkCS.CheckNetworkError(null) == true)
			{
				guildFinance = GuildCoinShopChargeProductResult.guildfinance;
				_uiController.GetMyGuildInfoResult.guildfinance = guildFinance;

				//길드상점 리스트 중에서 상품리스트에 해당하는 내용을 변경해준다.
				for(int i=0; i<_uiController.GetGuildCoinShopResult.shoplist.Count; ++i)
				{
					for(int j=0; j<GuildCoinShopChargeProductResult.chargelist.Count; ++j)
					{
						if(_uiController.GetGuildCoinShopResult.shoplist[i].pidx == GuildCoinShopChargeProductResult.chargelist[j].pidx)
						{
							// Each shop entry is replaced by at most one returned entry; entries
							// that were not returned stay as they were.
							_uiController.GetGuildCoinShopResult.shoplist[i] = GuildCoinShopChargeProductResult.chargelist[j];
							break;
						}
					}
				}

				if(_uiController.CurStateObject.GetComponent<GuildShopUI>() != null)
				{
					GuildShopUI state_Script = _uiController.CurStateObject.GetComponent<GuildShopUI>();
					state_Script.SetProductList(GuildCoinShopChargeProductResult.chargelist);
				}
			
				PopupManager.instance.RemoveAllPops();
				PopupManager.instance.MakePopup(PopupType.OK, 			    
				                                SSLocalization.Format("GuildUI", 320),
				                                null, null, default(Vector3),3.0f, -1);
			}
			else
			{
				// 실패했을때 다시 돌린다.
				clearChargeProductListCount();
			}

			// Cleared after both success and failure (where all counts were reset), so the next
			// charge can be sent.
			bChargeBtn = false;
		}
	}



	//팝업
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}

	//길드 상점 상품 리스트 ScrollView
	void initProductList()
	{
		createProductList();

		ProductScrollView.ResetPosition();
	}
	
	void createProductList()
	{
		if(tGuildShopProductSellList == null)
		{
			tGuildShopProductSellList = Resmanager.Load("UI/ListItem/GuildShopProductSellList", "prefab") as GameObject;
		}
		
		// Old rows are destroyed and chargeProductList is cleared, so rows and list entries stay
		// one to one.
		for(int i=ProductGrid.transform.childCount-1; i>=0; i--)
		{
			NGUITools.Destroy(ProductGrid.transform.GetChild(i).gameObject);
		}

		chargeProductList.Clear();
	
		ServerCommon.DataTables.GuildCoinShopTable.ShopListInfo shopInfo = null;
		
		//충전 가능한 리스트 생성과 상품 리스트 생성
		for(int i=0; i<TableManagerCS.instance.GuildCoinShopTable.chargeinfo.Count; ++i)
		{
			//충전표에 해당하는 길드상점의 품목을 조회
			shopInfo = TableManagerCS.instance.GuildCoinShopTable.shoplist.Find(row => row.pidx == TableManagerCS.instance.GuildCoinShopTable.chargeinfo[i].pidx);
			// Charge entries with no matching shoplist item get neither a row nor a list entry.
			if(shopInfo == null)
			{
				continue;
			}
			
			Transform t_obj = NGUITools.AddChild(ProductGrid.gameObject , tGuildShopProductSellList).transform;
			
			//상품 정보에 관한 UI 생성
			setProductObj(t_obj, TableManagerCS.instance.GuildCoinShopTable.chargeinfo[i], shopInfo);
			
			//충전 가능한 리스트 생성
			ChargeProduct product 	= new ChargeProduct();
			product.trans			= t_obj;
			product.info 			= TableManagerCS.instance.GuildCoinShopTable.chargeinfo[i];
			product.count 			= 0;
			product.totalPoint 		= 0;
			product.title_csv 		= shopInfo.csv_value;

			chargeProductList.Add(product);
		}
		
		// The order part of the name is padded to three digits so that alphabetic order matches
		// numeric order: "002_" comes before "010_", while unpadded "10" would sort before "2".
		ProductGrid.sorting = UIGrid.Sorting.Alphabetic;
		ProductGrid.Reposition();
	}

	void setProductObj(Transform _trans , ServerCommon.DataTables.GuildCoinShopTable.ChargeInfo _chargeInfo, ServerCommon.DataTables.GuildCoinShopTable.ShopListInfo _shopInfo)
	{
		//이름
		_trans.name = string.Format("{0}_{1}", _chargeInfo.orderId.ToString("000") ,_chargeInfo.pidx);
			
		//상품이름
		_trans.FindChild("name").GetComponent<UILabel>().text = SSLocalization.Get("GuildShop", _shopInfo.csv_value);
		
		//아이콘
		UISprite icon = _trans.FindChild("icon/img_item").GetComponent<UISprite>();
		UISprite icon_s = _trans.FindChild("icon/img_package").GetComponent<UISprite>();
		
		// A sprite name found in the item atlas goes to img_item, and any other name goes to
		// img_package; with no atlas, neither sprite is changed.
		UIAtlas atlas = _trans.FindChild("icon/img_item").GetComponent<UISprite>().atlas;
		if(atlas != null)
		{
			if(atlas.GetListOfSprites().Contains(_shopInfo.imgname) == true)
			{
				icon.gameObject.SetActive(true);
				icon.spriteName = _shopInfo.imgname;
				icon_s.gameObject.SetActive(false);
			}
			else
			{
				icon.gameObject.SetActive(false);
				icon_s.gameObject.SetActive(true);
				icon_s.spriteName = _shopInfo.imgname;
			}
		}

		//누적된 포인트
		_trans.FindChild("point/count").GetComponent<UILabel>().text = string.Format("{0}/{1}", 0, _chargeInfo.spendpoint);

		//누적된 증가수치
		_trans.FindChild("charge/count").GetComponent<UILabel>().text = string.Format("{0}", 0);


		UIEventTrigger upBtn = _trans.FindChild("charge/upBtn").GetComponent<UIEventTrigger>(); 
		upBtn.onPress.Clear();
		EventDelegate.Set(upBtn.onPress, pressProductUpBtn);
		upBtn.onRelease.Clear();
		EventDelegate.Set(upBtn.onRelease, releaseProductUpBtn);

		UIEventTrigger downBtn = _trans.FindChild("charge/downBtn").GetComponent<UIEventTrigger>(); 
		downBtn.onPress.Clear();
		EventDelegate.Set(downBtn.onPress, pressProductDownBtn);
		downBtn.onRelease.Clear();
		EventDelegate.Set(downBtn.onRelease, releaseProductDownBtn);
	}

	//꾸욱 체크버튼( 연속)
	bool bPress				= false;
	float  fPressWaitTime 	= 0.0f;

	/// <summary>
	/// Resets every press flag and timer; called on release, on pause, and to end a hold at a
	/// limit.
	/// </summary>
	void releaseBtnProduct()
	{
		bPress = false;
		fPressWaitTime = 0.0f;
		bPressChargeCountUp = false;
		fPressChargeCountUpTime = 0.0f;
		bPressChargeCountDown = false;
		fPressChargeCountDownTime = 0.0f;
	}

	bool bPressChargeCountUp		= false;
	float fPressChargeCountUpTime	= 0.0f;
	//누루고 있음
	void pressProductUpBtn()
	{
		// If the row can't be found, the flag stays unset and no stepping happens.
		chargeCountingProduct = Find_EventTrigger_Product();
		if(chargeCountingProduct == null)
		{
			return;
		}

		bPressChargeCountUp = true;
	}

	//뗌
	void releaseProductUpBtn()
	{
		// A short tap steps once on release; after a long hold bPress is true, so only the steps
		// made in updateProductCountUp count.
		if(bPressChargeCountUp && !bPress)
		{
			increaseProductCount();
		}

		releaseBtnProduct();
	}

	void updateProductCountUp()
	{
		if(bPressChargeCountUp == false)
		{
			return;
		}

		// Steps once each time this timer passes the scaled repeat interval, then restarts the
		// timer.
		fPressChargeCountUpTime += Time.deltaTime;

		//증가 딜레이 타임 초과하면 증가한다.
		if(fPressChargeCountUpTime >= GameConstraints.GuildStoreChargeCountPressTime * 0.01f)
		{
			increaseProductCount();
			fPressChargeCountUpTime = 0.0f;
		}
	}

	bool bPressChargeCountDown		= false;
	float fPressChargeCountDownTime	= 0.0f;
	void pressProductDownBtn()
	{
		chargeCountingProduct = Find_EventTrigger_Product();
		if(chargeCountingProduct == null)
		{
			return;
		}
		bPressChargeCountDown = true;
	}

	void releaseProductDownBtn()
	{
		if(bPressChargeCountDown && !bPress)
		{
			decreaseProductCount();
		}

		releaseBtnProduct();
	}

	void updateProductCountDown()
	{
		if(bPressChargeCountDown == false)
		{
			return;
		}
		
		fPressChargeCountDownTime += Time.deltaTime;
		
		//감소 딜레이 타임 초과하면 감소한다.
		if(fPressChargeCountDownTime >= GameConstraints.GuildStoreChargeCountPressTime * 0.01f)
		{
			decreaseProductCount();
			fPressChargeCountDownTime = 0.0f;
		}
	}

	/// <summary>
	/// Adds one to the held row, wrapping to zero past maxcharge or when the points can't cover one
	/// more. checkGuildPoint uses chargeTotalPoint from before this step, so the point * 2 test
	/// asks whether the next step will also fit. With spendpoint 100, curGP 250 and no other rows:
	/// from 0 the count goes to 1 (200 ≤ 250, so the hold keeps going); from 1 it goes to 2, but
	/// 100 + 200 &gt; 250, so the hold stops; one more tap wraps it to 0.
	/// </summary>
	void increaseProductCount()
	{
		//------------------------------------------
		//1. 최대 충전치에 도달했는지
		//2. 충전가능개수에 도달했는지
		//3. 길드포인트 상태확인
		int increaseCount = chargeCountingProduct.count + 1;

		//1.카운트치가 한개 늘었을때 최대 충전치에 도달하는지 확인
		if(increaseCount > chargeCountingProduct.info.maxcharge)
        {
         	chargeCountingProduct.count 			= 0;
            chargeCountingProduct.totalPoint 		= 0;
        }
		else
		{
			long   totalPoint		= increaseCount * chargeCountingProduct.info.spendpoint;
			long   point			= chargeCountingProduct.info.spendpoint;

			//2.길드포인트가 부족한지
			//3.해당 카운팅이 최대치거나 , 해당 카운팅을 한번 더 했을때 부족하면 그만 construct
			if(checkGuildPoint(point))
			{
				chargeCountingProduct.count				= increaseCount;
				chargeCountingProduct.totalPoint		= totalPoint;

				//cap 에 도달 했으면
				if(increaseCount == chargeCountingProduct.info.maxcharge)
				{
					// Reaching maxcharge ends the hold, so the next repeat does not wrap to zero.
					releaseBtnProduct();
				}
				else
				{
					//다음 단계를 체크해서, 충분하면 2배를 날리지 않고 아쉽게 +1 을 해주자
					if(checkGuildPoint(point * 2))
					{
						
					}
					else
					{
						releaseBtnProduct();
					}
				}

			}
			else
			{
	            chargeCountingProduct.count 			= 0;
	            chargeCountingProduct.totalPoint 		= 0;
			}
		}
		//------------------------------------------
		
		setProductCount(chargeCountingProduct, chargeCountingProduct.count ,chargeCountingProduct.totalPoint);

		calcProductTotalGuildPoint();	
	}

	/// <summary>
	/// Takes one from the held row. Below zero it wraps to the highest count the points allow, up
	/// to maxcharge. With spendpoint 100, curGP 250, no other rows and maxcharge 3, the loop tries
	/// 1 (fits), 2 (fits) and 3 (300 doesn't fit), leaving 2; if even one doesn't fit, the count
	/// stays 0.
	/// </summary>
	void decreaseProductCount()
	{
		//감소치를 체크해서, 허용하지 않은 감소치까지 줄어들었으면, 재계산해서 돌려준다.
		
		int decreaseCount = chargeCountingProduct.count - 1;

		//허용하지 않은 범위에 도달했으면 읻ㄴ정 허용치에 맞게 리턴해줍니다.
		if(decreaseCount < 0)
		{
			chargeCountingProduct.count 			= 0;
			chargeCountingProduct.totalPoint 		= 0;
			
			int divideCount = 0;
			bool pass = false;

			while(!pass)
			{
				divideCount++;

				//한번 계산
				long   totalPoint		= divideCount * chargeCountingProduct.info.spendpoint;

				//길드포인트가 충분한지
				if(checkGuildPoint(totalPoint))
				{
					chargeCountingProduct.count				= divideCount;
					chargeCountingProduct.totalPoint		= totalPoint;

					//최대치를 체크합니다
					if(divideCount >= chargeCountingProduct.info.maxcharge)
					{
						pass = true;
					}
				}
				else
				{
					pass = true;
				}
			}

		}
		else
		{
			long   totalPoint		= decreaseCount * chargeCountingProduct.info.spendpoint;
			chargeCountingProduct.count				= decreaseCount;
			chargeCountingProduct.totalPoint		= totalPoint;

			//0으로 박고 멈추게한다
			if(decreaseCount == 0)
			{
				releaseBtnProduct();
			}
		}

		setProductCount(chargeCountingProduct, chargeCountingProduct.count ,chargeCountingProduct.totalPoint);
		calcProductTotalGuildPoint();
	}




	//충전하려는 포인트가 모자라는지 체크
	bool checkGuildPoint(long _point)
	{
		//추가되려는 포인트가 남은 GP 보다 많은지를 체크한다.
		if(guildFinance.curGP >= chargeTotalPoint + _point)
		{
			// True when curGP covers the last computed total plus _point; the total is not
			// recomputed here.
			return true;
		}

		return  false;
	}

	//선택된 상품들에 대한 총 포인트
	long						chargeTotalPoint			= 0;
	void calcProductTotalGuildPoint()
	{
		chargeTotalPoint = 0;

		for (int i = 0; i < chargeProductList.Count; i++)
		{
			chargeTotalPoint += chargeProductList[i].totalPoint;
		}

		setGuildPoint(guildFinance.curGP - chargeTotalPoint);
	}

	long						tempMyGuildPoint			= 0;
	void setGuildPoint(long _remainPoint)
	{
		tempMyGuildPoint = _remainPoint;
		// A negative remainder shows as 0; the format adds group separators, so 12345 shows as
		// "12,345".
		if(tempMyGuildPoint <= 0)
			tempMyGuildPoint = 0;
		
		GuildPointLabel.text = tempMyGuildPoint.ToString("#,##0");
	}

	void setProductCount(ChargeProduct _product, int _count, long _point)
	{
		// Writes the count and total to the row and its labels without touching chargeTotalPoint;
		// callers follow with calcProductTotalGuildPoint or setGuildPoint.
		_product.totalPoint = _point;
		_product.count = _count;
		
		//누적된 포인트
		_product.trans.FindChild("point/count").GetComponent<UILabel>().text = string.Format("{0}/{1}", _product.totalPoint.ToString("#,##0"), _product.info.spendpoint);
		
		//누적된 증가수치
		_product.trans.FindChild("charge/count").GetComponent<UILabel>().text = string.Format("{0}", _product.count);
	}

	//충전 리스트 초기화
	void clearChargeProductListCount()
	{
		//하고있던 카운트 초기화
		for (int i = 0; i < chargeProductList.Count; i++)
		{
			// Used after a failed charge: every row goes back to zero and the label back to the
			// full curGP.
			setProductCount(chargeProductList[i], 0, 0);
		}

		//포인트 설정
		setGuildPoint(guildFinance.curGP);
	}

}
