/*
 * Applies server replies for shop purchases and draws in the store screen. Each receive method
 * deserializes a JSON reply into a result field and raises a matching flag. The paired update
 * method clears the flag and sends a nonzero NetworkCS.ResultValue to setNetworkError. Otherwise
 * it applies the result: it updates purchase timers and buy counts in ManagerCS, redraws the
 * product card in gProductObj, grants heroes, items or pets through _uiController, broadcasts to
 * chat and starts a result popup coroutine. setNetworkError and getShopCashProductData share
 * refresh flags, so an error can ask for a tab rebuild that runs only after fresh product data is
 * applied.
 */
using System;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.RenewShop;
using Newtonsoft.Json;
using ServerCommon.Pets;
using ServerCommon.Tutorials;

public partial class RenewalStoreUI : MonoBehaviour
{	
	/// <summary>
	/// Turns a server error code into UI feedback and recovery. Any code not listed here goes to
	/// NetworkCS.CheckNetworkError with no callback.
	/// </summary>
	void setNetworkError( int _errorCode )
	{
		// Every branch starts from the same state: no open popups, no cash progress overlay, and
		// bShopPurchaseConnect false.
		PopupManager.instance.RemoveAllPops();
		
		InactiveCashProgress();
		bShopPurchaseConnect  = false;
		switch( _errorCode )
		{
		case (int)ServerCommon.ErrorCode.NotEnoughGold:
			PopupManager.instance.MakePopup( PopupType.OKCLR , SSLocalization.Get( "Shop" , 52 ) , () =>
			{
				SelectTabGoldBtn();
			} );
			break;
		case (int)ServerCommon.ErrorCode.NotEnoughGem:
			PopupManager.instance.MakePopup( PopupType.OKCLR , SSLocalization.Get( "Shop" , 51 ) , () =>
			{
				SelectTabDiaBtn();
			} );
			break;
		case (int)ServerCommon.ErrorCode.NotEnoughClover:	//! Clover가 부족합니다.
			PopupManager.instance.MakePopup( PopupType.OK , SSLocalization.Get( "Shop" , 24 ) );
			break;
		case (int)ServerCommon.ErrorCode.AlreadyDonePurchaseProduct:	//! 이미 구매한 구매제품
			// Only this branch turns the progress overlay back on. It also sets bRestartPrepare
			// and zeroes the bPurchaseInfo pref, then finishes the pending in-app purchase instead
			// of showing a popup.
			ActiveCashProgress();
			bRestartPrepare = true;
			PlayerPrefs.SetInt( "bPurchaseInfo" , 0 );
			ApplicationData.saveC2sApi = C2SModule.Api.INAPP_FINISH;
			C2SModule.Error error;
			C2SModule.Parameter param = new C2SModule.Parameter();
			// The purchase is reported to C2SModule as unsuccessful, and saveC2sApi records
			// INAPP_FINISH as the last API used.
			param["isPurchaseSuccess"] = false;
			// If Finish returns false, the error is only logged. No popup is shown, and the
			// overlay turned on above stays up.
			if ( false == C2SModule.Inapp.Finish( param , out error ) )
				CommonModuleDelegate.Log( error );
			break;
		case (int)ServerCommon.ErrorCode.NoExistProduct:				//! 없는 상품
			PopupManager.instance.MakePopup( PopupType.OK , SSLocalization.Get( "Shop" , 215 ) ); //없는 상품입니다.
			break;
		case (int)ServerCommon.ErrorCode.PurchaseAccumulationEvent_Not:
			PopupManager.instance.MakePopup( PopupType.OK , SSLocalization.Format( "Shop" , 229 ) );
			break;
		case (int)ServerCommon.ErrorCode.ReCashProductSync:
			// The flag is set before the popup. getShopCashProductData reads it after fresh
			// product data is applied and rebuilds the Hero tab.
			bRefreshDataForced_NetError = true;
			PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format( "Shop" , 339 ), () =>
			{
				refreshShopCashProductData( true );
			} );
			break;
		case (int)ServerCommon.ErrorCode.ShopDailyBuyLimit_Over:
			// Both daily-limit errors set this flag. Once product data is refreshed,
			// getShopCashProductData resets the Hero, Equip, Func and Gold tabs and then redraws
			// the current tab.
			bRefreshDataForced_LimitCount	=  true;
			PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format( "Shop" , 352 ), () =>
			{
				refreshShopCashProductData( true );
			} );
			break;
		case (int)ServerCommon.ErrorCode.ShopDailyBuyLimit_Differ:
			bRefreshDataForced_LimitCount = true;
			PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format( "Shop" , 353 ), () =>
			{
				refreshShopCashProductData( true );
			} );
			break;
		default:
			NetworkCS.CheckNetworkError();
			break;
		}
	}

	#region ShopApi
	/// <summary>
	/// Stores the parsed product list in TempGetShopCashProduct and raises bGetShopCashProductDlg.
	/// getShopCashProductData copies it into ManagerCS later.
	/// </summary>
	private void getShopCashProductDlg( ref string obj )
	{
		TempGetShopCashProduct = JsonConvert.DeserializeObject<GetShopCashProudctResult>( obj );
		bGetShopCashProductDlg = true;
	}

	private void getShopCashProductData()
	{
		//! 갱신 데이터 확인
		if ( bGetShopCashProductDlg )
		{
			// The flag is cleared before the error check, so a failed reply is dropped and not
			// retried on the next call.
			bGetShopCashProductDlg = false;

			// Data is applied only when CheckNetworkError returns true. _uiController.RestartGame
			// is handed to it as a callback.
			if ( NetworkCS.CheckNetworkError( _uiController.RestartGame ) )
			{
				ManagerCS.instance.GetShopCashProduct = TempGetShopCashProduct;
				// Both local and UTC timestamps of this fetch are stored next to the product data.
				ManagerCS.instance.GetShopCashProductTime = DateTime.Now;
				ManagerCS.instance.GetShopCashProductUTC = DateTime.UtcNow;

				ManagerCS.instance.SetStoreRefreshTimer( TempGetShopCashProduct.sdbl_RemainTimeSec );
				
				// Every free product gets its cooldown timer from remainsec. The loop below does
				// the same for each restricted product through SetStorePurchaseTimer.
				for ( int i = 0; i < ManagerCS.instance.GetShopCashProduct.freelist.Count; i++ )
				{
					ManagerCS.instance.SetStorePurchaseTimer_Free( ManagerCS.instance.GetShopCashProduct.freelist[ i ].pidx, ManagerCS.instance.GetShopCashProduct.freelist[ i ].remainsec );
				}

				for ( int i = 0; i < ManagerCS.instance.GetShopCashProduct.srpilist.Count; i++ )
				{
					ManagerCS.instance.SetStorePurchaseTimer( ManagerCS.instance.GetShopCashProduct.srpilist[ i ].pidx , ManagerCS.instance.GetShopCashProduct.srpilist[ i ].remainsec );
				}
				// tab을 강제로 다시 셋팅해주어야 하는 부분
				if ( bRefreshDataForced_NetError )
				{
					bRefreshDataForced_NetError = false;
					ReInitializeTab(eStoreTabType.Hero);
				}

				// Hides the cash progress overlay and shows a notice. Its OK callback clears all
				// popups, calls ChangeRubyToClover2 and pops the current UI.
				if ( bRefreshDataForced_Norritec )
				{
					bRefreshDataForced_Norritec = false;
					InactiveCashProgress();
					PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Get("Shop", 337), () =>
					{
						PopupManager.instance.RemoveAllPops();
						_uiFinance.ChangeRubyToClover2();
						_uiController.PopUI();
					} );
				}

				// Resets the four tabs, then redraws the tab held in _StoreTabType with a forced
				// refresh.
				if ( bRefreshDataForced_LimitCount )
				{
					bRefreshDataForced_LimitCount = false;
					resetTab( eStoreTabType.Hero );
					resetTab( eStoreTabType.Equip );
					resetTab( eStoreTabType.Func );
					resetTab(eStoreTabType.Gold);
					setStoreTab( _StoreTabType, true );
				}
			}
		}
	}
	#endregion ShopAPi

	#region PickLuckyBox
	/// <summary>
	/// Stores the lucky-box reply and raises bPickLuckyBoxResult for updatePickLuckyBox.
	/// </summary>
	private void receivePickLuckyBox( ref string p )
	{
		PickLuckyBoxResult = JsonConvert.DeserializeObject<PickLuckyBoxResultParameter>( p );
		bPickLuckyBoxResult = true;
	}

	void updatePickLuckyBox( )
	{
		if ( bPickLuckyBoxResult )
		{
			bPickLuckyBoxResult = false;
			// Any nonzero ResultValue is handled as a shop error. The rest of the method runs only
			// when the code is 0 and CheckNetworkError returns true. The other update methods
			// follow the same pattern.
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				// Only restricted products have a buy count. If pIdx is not in srpilist, Find
				// returns null and the card is not redrawn.
				ShopRestrictProductInfo productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
				if( productdata != null )
				{
					IncreaseBuyCount( gProductInfo.pIdx );

					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , false );
				}

				// Only Hero and Equip rewards are granted here. Other reward types go on to the
				// mileage, finance and popup steps without a grant.
				switch ( PickLuckyBoxResult.pickedWhat.type )
				{
					case RewardType.Hero :
						if ( PickLuckyBoxResult.addHero != null )
						{
							// When manidx is 0, the hero is not added through GetHero. Only the
							// lobby's new-message count goes up by one. The Equip case below works
							// the same way.
							if ( PickLuckyBoxResult.addHero.manidx != 0 )
								_uiController.GetHero( PickLuckyBoxResult.addHero , false );
							else
								_uiController.GetEnterLobby.newMsgCnt += 1;
						}
						// Runs whenever the picked type is Hero, even if addHero is null, using
						// pickedWhat.v1.
						NetworkCS.ChatServer.BroadCastPickHero( PickLuckyBoxResult.pickedWhat.v1 );	//! 전역 채팅
						break;
					case RewardType.Equip :
						if ( PickLuckyBoxResult.addItem != null )
						{
							if ( PickLuckyBoxResult.addItem.manidx != 0 )
								_uiController.GetEquipItem( PickLuckyBoxResult.addItem );
							else
								_uiController.GetEnterLobby.newMsgCnt += 1;
						}
						break;
				}

				SetShopMileage( PickLuckyBoxResult.totalMileagePoint );
				// Finance from the reply replaces the lobby copy and the on-screen finance
				// display. The receive time is also recorded in NetworkCS.ReceivedFinaceTimer.
				NetworkCS.ReceivedFinaceTimer = DateTime.Now;
				_uiController.GetEnterLobby.finance = PickLuckyBoxResult.finance;
				_uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace( PickLuckyBoxResult.finance , false );

				// Sets up the item result popup with no wait time and marked as not free, then
				// counts this pick.
				PopupShopResultItem_RewardDesc = PickLuckyBoxResult.pickedWhat;
				bPopupShopResultItem_Free = false;
				Popup_WaitTime = 0.0f;
				StartCoroutine( CoroutineShopResultItemPopup() );

				PopupShopResultItem_PickCount++;
			}
		}
	}
	#endregion PickLuckyBox

	#region PickRandomHeroContinueByGems
	private void receivePickRandomHeroContinueByGems( ref string p )
	{
		PickRandomHeroContinueByGemsResult = JsonConvert.DeserializeObject<PickRandomHeroContinueByGemsResultParameter>( p );
		bPickRandomHeroContinueByGemsResult = true;
	}

	void updatePickRandomHeroContinueByGems( )
	{
		if ( bPickRandomHeroContinueByGemsResult )
		{
			bPickRandomHeroContinueByGemsResult = false;
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				ShopRestrictProductInfo productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
				if( productdata != null )
				{
					IncreaseBuyCount( gProductInfo.pIdx );

					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , false );
				}

				// A positive Popup_WaitTime is taken to mean an earlier pick is still being shown.
				// The effect sound plays, and the open ShopPick popup, if there is one, gets its
				// pick effect.
				if ( Popup_WaitTime > 0.0f )
				{
					SoundPlay.instance.Play( (int)eSFX_DataVariable.ShopPickEffect , SOUND_TYPE.EFFECT_TYPE , 0.0f );
					Popup popup = PopupManager.instance.GetPopup( PopupType.ShopPick );
					if( popup != null )
					{
						popup.GetComponent<PopupShopPick>().SetPickEffect();
					}
				}

				SetShopMileage( PickRandomHeroContinueByGemsResult.totalMileagePoint );
				// One chat broadcast is sent for each hero index in addheroidxlist. The same list
				// feeds the ten-hero result popup.
				for ( int i = 0; i < PickRandomHeroContinueByGemsResult.addheroidxlist.Count; ++i )
				{
					NetworkCS.ChatServer.BroadCastPickHero( PickRandomHeroContinueByGemsResult.addheroidxlist[i] );	//! 전역 채팅
				}
				_uiController.GetHero( PickRandomHeroContinueByGemsResult.addheros );

				PopupShopResultHero10_HeroIdxList = PickRandomHeroContinueByGemsResult.addheroidxlist;
				StartCoroutine( CoroutineShopResultHero10Popup() );

				PopupShopResultHero10_PickCount++;
			}
		}
	}
	#endregion PickRandomHeroContinueByGems

	#region PickRandomHeroByGem
	private void receivePickRandomHeroByGem( ref string p )
	{
		PickRandomHeroByGemResult = JsonConvert.DeserializeObject<PickRandomHeroByGemResultParameter>( p );
		bPickRandomHeroByGemResult = true;
	}

	void updatePickRandomHeroByGem( )
	{
		if ( bPickRandomHeroByGemResult )
		{
			bPickRandomHeroByGemResult = false;
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{	
				ShopRestrictProductInfo productdata = null;
				bool bReset = false;
				bool bFreeReset = false;

				// A free pick resets the cooldown only if the free entry had run out. For example,
				// remainsec 0 with freeCooltime 600 sets the timer to 600 and redraws the card as
				// free. If remainsec is 30, the timer and card are left alone.
				if ( PickRandomHeroByGemResult.bFree )
				{
					productdata = ManagerCS.instance.GetShopCashProduct.freelist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null && productdata.remainsec <= 0 )
					{
						ManagerCS.instance.SetStorePurchaseTimer_Free( gProductInfo.pIdx , PickRandomHeroByGemResult.freeCooltime );
					
						bReset = true;
						bFreeReset = true;
					}
				}
				else
				{
					productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null )
					{						
						// During the PickRandomHeroByGem tutorial the buy count is not increased,
						// but the card is still redrawn.
						if( TutorialManager.instance.CurrentTutorial != TutorialID.PickRandomHeroByGem )
							IncreaseBuyCount( gProductInfo.pIdx );
						bReset = true;
					}
				}
				
				// The card is redrawn only when a timer or buy count changed. bFreeReset tells
				// setStoreHeroItemObj which of the two it was.
				if ( bReset )
				{
					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , bFreeReset );
				}

				if ( Popup_WaitTime > 0.0f )
				{
					SoundPlay.instance.Play( (int)eSFX_DataVariable.ShopPickEffect , SOUND_TYPE.EFFECT_TYPE , 0.0f );
	
					Popup popup = PopupManager.instance.GetPopup(PopupType.ShopPick);
					if( popup != null )
					{
						popup.GetComponent<PopupShopPick>().SetPickEffect();
					}
				}

				NetworkCS.ChatServer.BroadCastPickHero( PickRandomHeroByGemResult.pickedheroidx );	//! 전역 채팅
				SetShopMileage( PickRandomHeroByGemResult.totalMileagePoint );
				PopupShopResultHero_AddHero = PickRandomHeroByGemResult.addhero;
				bPopupShopResultHero_Free = PickRandomHeroByGemResult.bFree;
				_uiController.GetHero( PickRandomHeroByGemResult.addhero , false );
				StartCoroutine( CoroutineShopResultHeroPopup() );

				PopupShopResultHero_PickCount++;
			}
		}
	}
	#endregion PickRandomHeroByGem

	#region PickRandomMidRangeHeroByGold
	private void receivePickRandomMidRangeHeroByGold( ref string p )
	{
		PickRandomMidRangeHeroByGoldResult = JsonConvert.DeserializeObject<PickRandomMidRangeHeroByGoldResultParameter>( p );
		bPickRandomMidRangeHeroByGoldResult = true;
	}

	void updatePickRandomMidRangeHeroByGold( )
	{
		if ( bPickRandomMidRangeHeroByGoldResult )
		{
			bPickRandomMidRangeHeroByGoldResult = false;
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				ShopRestrictProductInfo productdata = null;
				bool bReset = false;
				bool bFreeReset = false;

				// Uses the same free and restricted branches as the gem pick, with this reply's
				// freeCooltime. The buy count is always increased here, with no tutorial check.
				if ( PickRandomMidRangeHeroByGoldResult.bFree )
				{
					productdata = ManagerCS.instance.GetShopCashProduct.freelist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null && productdata.remainsec <= 0 )
					{
						ManagerCS.instance.SetStorePurchaseTimer_Free( gProductInfo.pIdx , PickRandomMidRangeHeroByGoldResult.freeCooltime );
					
						bReset = true;
						bFreeReset = true;
					}
				}
				else
				{
					productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null )
					{
						IncreaseBuyCount( gProductInfo.pIdx );
						bReset = true;
					}
				}
				
				if ( bReset )
				{
					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , bFreeReset );
				}
			
				if ( Popup_WaitTime > 0.0f )
				{
					SoundPlay.instance.Play( (int)eSFX_DataVariable.ShopPickEffect , SOUND_TYPE.EFFECT_TYPE , 0.0f );

					Popup popup = PopupManager.instance.GetPopup(PopupType.ShopPick);
					if( popup != null )
					{
						popup.GetComponent<PopupShopPick>().SetPickEffect();
					}
				}

				SetShopMileage( PickRandomMidRangeHeroByGoldResult.totalMileagePoint );
				NetworkCS.ChatServer.BroadCastPickHero( PickRandomMidRangeHeroByGoldResult.pickedheroidx );	//! 전역 채팅
				_uiController.GetHero( PickRandomMidRangeHeroByGoldResult.addhero , false );
				PopupShopResultHero_AddHero = PickRandomMidRangeHeroByGoldResult.addhero;
				bPopupShopResultHero_Free = PickRandomMidRangeHeroByGoldResult.bFree;
				StartCoroutine( CoroutineShopResultHeroPopup() );

				PopupShopResultHero_PickCount++;
			}
		}
	}
	#endregion PickRandomMidRangeHeroByGold

	#region PickRandomHeroByGold
	private void receivePickRandomHeroByGold( ref string p )
	{
		PickRandomHeroByGoldResult = JsonConvert.DeserializeObject<PickRandomHeroByGoldResultParameter>( p );
		bPickRandomHeroByGoldResult = true;
	}

	void updatePickRandomHeroByGold( )
	{
		if ( bPickRandomHeroByGoldResult )
		{
			bPickRandomHeroByGoldResult = false;
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				ShopRestrictProductInfo productdata = null;
				bool bReset = false;
				bool bFreeReset = false;

				// Same free-cooldown and buy-count handling as the mid-range gold pick.
				if ( PickRandomHeroByGoldResult.bFree )
				{
					productdata = ManagerCS.instance.GetShopCashProduct.freelist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null && productdata.remainsec <= 0 )
					{
						ManagerCS.instance.SetStorePurchaseTimer_Free( gProductInfo.pIdx , PickRandomHeroByGoldResult.freeCooltime );
						
						bReset = true;
						bFreeReset = true;
					}
				}
				else
				{
					productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null )
					{
						IncreaseBuyCount( gProductInfo.pIdx );
						bReset = true;
					}
				}

				if ( bReset )
				{
					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , bFreeReset );
				}

				if ( Popup_WaitTime > 0.0f )
				{
					SoundPlay.instance.Play( (int)eSFX_DataVariable.ShopPickEffect , SOUND_TYPE.EFFECT_TYPE , 0.0f );

					Popup popup = PopupManager.instance.GetPopup(PopupType.ShopPick);
					if( popup != null )
					{
						popup.GetComponent<PopupShopPick>().SetPickEffect();
					}
				}

				SetShopMileage( PickRandomHeroByGoldResult.totalMileagePoint );
				NetworkCS.ChatServer.BroadCastPickHero( PickRandomHeroByGoldResult.pickedheroidx );	//! 전역 채팅
				_uiController.GetHero( PickRandomHeroByGoldResult.addhero , false );
				PopupShopResultHero_AddHero = PickRandomHeroByGoldResult.addhero;
				bPopupShopResultHero_Free = PickRandomHeroByGoldResult.bFree;
				StartCoroutine( CoroutineShopResultHeroPopup() );

				PopupShopResultHero_PickCount++;
			}
		}
	}
	#endregion PickRandomHeroByGold

	#region Pet_BuyRandomPetByGems
	private void receivePet_BuyRandomPetByGems( ref string p )
	{
		BuyRandomPetByGemsResult = JsonConvert.DeserializeObject<BuyRandomPetByGemsResultParameter>( p );
		bBuyRandomPetByGemsResult = true;
	}

	void updatePet_BuyRandomPetByGems( )
	{
		if ( bBuyRandomPetByGemsResult )
		{
			bBuyRandomPetByGemsResult = false;
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				ShopRestrictProductInfo productdata = null;
				bool bReset = false;
				bool bFreeReset = false;

				// Pet draws also look up their card in the hero table of ShopExTable before
				// redrawing it.
				if ( BuyRandomPetByGemsResult.bFree )
				{
					productdata = ManagerCS.instance.GetShopCashProduct.freelist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null && productdata.remainsec <= 0 )
					{
						ManagerCS.instance.SetStorePurchaseTimer_Free( gProductInfo.pIdx , BuyRandomPetByGemsResult.freeCooltime );
				
						bReset = true;
						bFreeReset = true;
					}
				}
				else
				{
					productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
					if( productdata != null )
					{
						IncreaseBuyCount( gProductInfo.pIdx );
						bReset = true;
					}
				}
			
				if ( bReset )
				{
					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , bFreeReset );
				}

				if ( Popup_WaitTime > 0.0f )
				{
					SoundPlay.instance.Play( (int)eSFX_DataVariable.ShopPickEffect , SOUND_TYPE.EFFECT_TYPE , 0.0f );

					Popup popup = PopupManager.instance.GetPopup(PopupType.ShopPick);
					if( popup != null )
					{
						popup.GetComponent<PopupShopPick>().SetPickEffect();
					}
				}

				SetShopMileage( BuyRandomPetByGemsResult.totalMileagePoint );
				_uiController.GetPet( BuyRandomPetByGemsResult.addpet );
				// The pet's idx is broadcast after it is granted. The pet result popup then uses
				// this reply's bFree.
				NetworkCS.ChatServer.BroadCastPickPet( BuyRandomPetByGemsResult.addpet.idx );	//! 전역 채팅
				PopupShopResultPet_AddPet = BuyRandomPetByGemsResult.addpet;
				bPopupShopResultPet_Free = BuyRandomPetByGemsResult.bFree;
				StartCoroutine( CoroutineShopResultPetPopup() );

				PopupShopResultPet_PickCount++;
			}
		}
	}
	#endregion BuyRandomPetByGems

	#region DirectBuyShopHero
	private void receiveDirectBuyShopHero( ref string p )
	{
		DirectBuyShopHeroResult = JsonConvert.DeserializeObject<DirectBuyShopHeroResult>( p );
		bDirectBuyShopHeroResult = true;
	}

	void updateDirectBuyShopHero( )
	{
		if ( bDirectBuyShopHeroResult )
		{
			bDirectBuyShopHeroResult = false;
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				ShopRestrictProductInfo productdata = null;
				bool bReset = false;
				bool bFreeReset = false;

				// Both lists are checked on their own, not with else. A product found in both gets
				// its free timer reset to the reply's remainsec and its buy count increased.
				productdata = ManagerCS.instance.GetShopCashProduct.freelist.Find( row => row.pidx == gProductInfo.pIdx );
				if( productdata != null && productdata.remainsec <= 0 )
				{
					ManagerCS.instance.SetStorePurchaseTimer_Free( gProductInfo.pIdx , DirectBuyShopHeroResult.remainsec );
					
					bReset = true;
					bFreeReset = true;
				}

				productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
				if( productdata != null )
				{
					IncreaseBuyCount( gProductInfo.pIdx );
					bReset = true;
				}
				
				if ( bReset )
				{
					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , bFreeReset );
				}

				SetShopMileage( DirectBuyShopHeroResult.totalMileagePoint );
				// If sync_hero is null, only mileage is updated: no broadcast, no grant, no popup
				// and no pick count.
				if ( DirectBuyShopHeroResult.sync_hero != null )
				{
					NetworkCS.ChatServer.BroadCastPickHero( DirectBuyShopHeroResult.sync_hero.idx );	//! 전역 채팅

					_uiController.GetHero( DirectBuyShopHeroResult.sync_hero , false );
					PopupShopResultHero_AddHero = DirectBuyShopHeroResult.sync_hero;
					// A direct buy always shows the hero popup in its free form, with no wait
					// time.
					bPopupShopResultHero_Free = true;
					Popup_WaitTime = 0.0f;
					StartCoroutine( CoroutineShopResultHeroPopup() );

					PopupShopResultHero_PickCount++;
				}
			}
		}
	}
	#endregion DirectBuyShopHero

	#region MessageBuyShopHero
	private void receiveMessageBuyShopHero( ref string p )
	{
		MessageBuyShopHeroResult = JsonConvert.DeserializeObject<MessageBuyShopHeroResult>( p );
		bMessageBuyShopHeroResult = true;
	}

	void updateMessageBuyShopHero( )
	{
		if ( bMessageBuyShopHeroResult )
		{
			bMessageBuyShopHeroResult = false;
			if( NetworkCS.ResultValue != 0 )
			{
				setNetworkError( NetworkCS.ResultValue );
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				ShopRestrictProductInfo productdata = null;
				bool bReset = false;
				bool bFreeReset = false;

				// Same two independent list checks as a direct buy, using this reply's remainsec
				// for the free timer.
				productdata = ManagerCS.instance.GetShopCashProduct.freelist.Find( row => row.pidx == gProductInfo.pIdx );
				if( productdata != null && productdata.remainsec <= 0 )
				{
					ManagerCS.instance.SetStorePurchaseTimer_Free( gProductInfo.pIdx , MessageBuyShopHeroResult.remainsec );
					
					bReset = true;
					bFreeReset = true;
				}

				productdata = ManagerCS.instance.GetShopCashProduct.srpilist.Find( row => row.pidx == gProductInfo.pIdx );
				if( productdata != null )
				{
					IncreaseBuyCount( gProductInfo.pIdx );
					bReset = true;
				}
				
				if ( bReset )
				{
					ShopExTable.HeroInfo row = TableManagerCS.instance.ShopExTable.hero.Find( row2 => row2.pIdx == gProductInfo.pIdx );
					setStoreHeroItemObj( gProductObj , row , bFreeReset );
				}

				SetShopMileage( MessageBuyShopHeroResult.totalMileagePoint );
				// No hero is granted here. The notice puts the localized product title into Shop
				// string 72.
				PopupManager.instance.MakePopup( PopupType.OK , String.Format( SSLocalization.Get( "Shop" , 72 ) , SSLocalization.Format( "newShop" , gProductInfo.title_csv ) ) );
				_uiController.GetEnterLobby.newMsgCnt += 1;	//! 낙관적 COUNT처리
				// The hero pick count is increased even though no result popup is started.
				PopupShopResultHero_PickCount++;
			}
		}
	}
	#endregion MessageBuyShopHero

	#region PickRandomHeroBestByGems
	/// <summary>
	/// Stores the best-hero gem pick reply and raises bPickRandomHeroBestByGemsResult so the result
	/// is waiting to be applied.
	/// </summary>
	private void receivePickRandomHeroBestByGems( ref string p )
	{
		PickRandomHeroBestByGemsResult = JsonConvert.DeserializeObject<PickRandomHeroBestByGemsResultParameter>( p );
		bPickRandomHeroBestByGemsResult = true;
	}
	#endregion
}
