/*
 * Fills one store product tile from a shop table row and wires its buttons to the matching
 * purchase or pick flow, chosen by parsing the row's funcid as a PacketType. Click handlers check
 * funds and capacity, store the chosen row and tile in the shared gProductInfo and gProductObj
 * fields, then open a popup, so the selection sits in those fields while the popup is shown. Two
 * per-frame coroutines count down a purchase limit and a free-pick cooldown by lowering the
 * seconds field on the server desc object, and switch the tile between waiting and ready states.
 * Helpers format cash prices and open the confirmation popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ServerCommon;
using ServerCommon.DataTables;
using Tutorials = ServerCommon.Tutorials;

public partial class StoreUI : MonoBehaviour {

	/// <summary>
	/// Optional children (explain, value1, value2, discount, lock, restriction, free, bonus/value)
	/// are null-checked, but title, icon, btn and btn/Label are read directly, so the prefab must
	/// contain them. The same obj is returned after it is filled in.
	/// </summary>
	GameObject SetProductObj(GameObject obj, GeneralGameShopTable.ProductInfoEx info, bool bDia = false) {
		Transform t = obj.transform;
		UILabel titleLbl = t.FindChild("title").GetComponent<UILabel>();
		titleLbl.text = "[b]"+info.title;
		UISprite iconSprite = t.FindChild("icon").GetComponent<UISprite>();
		iconSprite.spriteName = info.iconimg;
		Transform explainTm = t.FindChild("explain");
		if (explainTm != null) {
			explainTm.GetComponent<UILabel>().text = info.explain;
		}
		Transform val1Tm = t.FindChild("value1");
		if (val1Tm != null) {
			val1Tm.GetComponent<UILabel>().text = "[b]" + info.basevalue;
		}
		Transform val2Tm = t.FindChild("value2");
		if (val2Tm != null) {
			val2Tm.GetComponent<UILabel>().text = "[b] + " + info.bonusvalue ;
		}
		Transform btnSpendTm = t.FindChild("btn/Sprite");
		UILabel spendVal = t.FindChild("btn/Label").GetComponent<UILabel>();

        // 루비로 구매하는 시스템 기획버전 이전 소스 
		if (info.popupidx.Equals(0)) {
			if (btnSpendTm != null) {
				btnSpendTm.gameObject.SetActive(true);
				btnSpendTm.GetComponent<UISprite>().spriteName = info.spendimg;
				btnSpendTm.GetComponent<UISprite>().MakePixelPerfect();
			}
			spendVal.gameObject.SetActive(true);
			
			if (info.spendvalue.Equals(0)) {
				spendVal.text = "[b]" + SSLocalization.Format("Shop", 59);
			}
			else {
				spendVal.text = "[b]" + info.spendvalue;		

				if (!info.DcValue.Equals(0)) {
					Transform discountTm = t.FindChild("discount");
					UILabel sPriceLbl = discountTm != null ? discountTm.GetComponent<UILabel>() : null;
					if (sPriceLbl != null) {
						sPriceLbl.gameObject.SetActive(true);
						sPriceLbl.text = SSLocalization.Format("Shop", 206, info.DcValue );
					}
				}
			}
		}

        // 구매제한 시간 구하기
        var purchaseObj = _uiController.GetEnterShop.rubylist.Find(row => row.no == info.no);
        
        if (purchaseObj != null && purchaseObj.buytimegapsec > 0) {
            StartCoroutine(SetStorePurchaseTimer(t, info, purchaseObj));
        }

        // For cash products, the price text set above is replaced with the store price found by
        // matching productlist.manidx to this row's no; if no entry matches, the earlier text
        // stays.
        if (bDia) {
			// 서버로부터 구글 상점 등에 등록되어 있는 pid에 해당하는 '현재 판매 가격' 을 인게러너 얻어 옴
			var purchaseCashObj = _uiController.GetEnterShop.productlist.Find(row => row.manidx == info.no);
			if (purchaseCashObj != null) {
			    spendVal.text = GetCashPrice(purchaseCashObj.productid, purchaseCashObj.cashChar);
			}
        }
		Transform btnBonusTm = t.FindChild("bonus/value");
		if (btnBonusTm != null) {
			// The bonus group is hidden first and shown again only for a nonzero ruby value, so a
			// reused tile does not keep a stale bonus.
			btnBonusTm.parent.gameObject.SetActive(false);            
			if (info.ruby != 0) {
				btnBonusTm.parent.gameObject.SetActive(true);
				btnBonusTm.GetComponent<UILabel>().text = "[b] + " + info.ruby;
			}
		}
		Transform btn2Tm = t.FindChild("btn2");
		if (btn2Tm != null && info.infoIdx != 0) {
			UIButton btnClik = btn2Tm.GetComponent<UIButton>();
			EventDelegate.Set(btnClik.onClick, delegate() {
				SetInfoLabel(info.infoIdx);
				SelectInfoBtn();
			});
		}
		Transform freeTm = t.FindChild("free");
		UIButton btnMain = t.FindChild("btn").GetComponent<UIButton>();
		
		// When the row's level requirement is above the player's level, the main button only shows
		// a fading restriction message and no purchase handler is bound. Example: LvRestriction 10
		// with curLv 7 shows the lock with "Lv.10" and grays the icon.
		if (info.LvRestriction > _uiController.GetEnterLobby.curPlayerLevelInfo.curLv) {
			Transform lockTm = t.FindChild("lock");
			if (lockTm != null) {
				lockTm.gameObject.SetActive(true);
				t.FindChild("lock/Label").GetComponent<UILabel>().text = "[b]Lv." +info.LvRestriction;
				iconSprite.color = Color.gray;
			}

			Transform restrictionObj = t.FindChild("restriction");
			if (restrictionObj != null) {
				EventDelegate.Set(btnMain.onClick, delegate() {
					restrictionObj.gameObject.SetActive(true);
					restrictionObj.GetComponent<UILabel>().text = SSLocalization.Format("Shop", 96, info.LvRestriction);
					// Resetting the tween before playing lets repeated clicks restart the fade,
					// and the finish callback hides the label again.
					restrictionObj.GetComponent<TweenAlpha>().ResetToBeginning();
					restrictionObj.GetComponent<TweenAlpha>().PlayForward();
					restrictionObj.GetComponent<TweenAlpha>().SetOnFinished(delegate() { restrictionObj.gameObject.SetActive(false);});
				});
			}
			if (freeTm != null ) {
				freeTm.gameObject.SetActive(false);
			}
		}
		else {
			// Offerwall rows skip the PacketType switch and call the promotion module directly
			// with a server tag chosen by loginIndex; any other index sends an empty
			// additionalInfo.
			if (info.funcid.Equals("offerwall")) {
				EventDelegate.Set(btnMain.onClick, delegate() {
					C2SModule.Parameter parameter = new C2SModule.Parameter();
					parameter["type"] = "offerwall";
					parameter["forced"] = true;

					string addInfo = string.Empty;
					// Extra 정보 전달 {"server":”china”} 또는 {"server":”global”}
					switch (ApplicationData.loginIndex) {
						case 1 :		// KOR
							addInfo = "{\"server\":\"kor\"}";
						break;

						case 2 :		// GLOBAL
							addInfo = "{\"server\":\"global\"}";
						break;

						case 3 :		// ASIA
							addInfo = "{\"server\":\"asia\"}";
						break;

						case 4 :		// CHINA
							addInfo = "{\"server\":\"china\"}";
						break;
					}
					parameter["additionalInfo"] = addInfo;
					// The API id is stored before Show is called; a false return only logs the
					// error object.
					ApplicationData.saveC2sApi = C2SModule.Api.Promotion_Show;

					C2SModule.Error outParam;
					if(!C2SModule.Promotion.Show(parameter, out outParam)) {
						CommonModuleDelegate.Log(outParam);
					}
				});
			}
			else {
				// The free label is hidden first and the cooldown coroutine starts only when the
				// row has a cooldown and its picklist entry reports bCanFree.
				if (freeTm != null ) {
					freeTm.gameObject.SetActive(false);

					if (info.freeCoolTimeMins != 0) {
						var pickObj = _uiController.GetEnterShop.picklist.Find(row => row.no == info.no);

						if (pickObj != null && pickObj.bCanFree) {
							StartCoroutine(SetStoreFreeTimer(t, info, pickObj));
						}
					}
				}
				
				// Enum.Parse throws when funcid is not a PacketType name, and the catch only logs,
				// so such a tile is returned without a main-button handler. fromat_1 is built once
				// and captured by every click closure below.
				try {
					string fromat_1 = String.Format(SSLocalization.Get("Shop", 39), info.title);

					// Each case captures info and obj in a closure, and EventDelegate.Set replaces
					// any earlier handler on the button. A PacketType value with no case here
					// binds nothing.
					switch ((PacketType)Enum.Parse(typeof(PacketType), info.funcid)) {
					case PacketType.PickLuckyBoxRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughPickableValue(info)) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							OpenAskPopup(fromat_1);
						});
						break;
                        
					case PacketType.PickRandomHeroByGemRequestParameter :
						// During this tutorial step the row is parked in the gTemp fields and the
						// named method PickRandomHero is bound, and the button's GameObject is
						// renamed.
						if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.PickRandomHeroByGem) { 
							gTempProductInfo = info;
							gTempProductObj = obj;
							EventDelegate.Set(btnMain.onClick, PickRandomHero);
							btnMain.name = "Tutorial";
						}
						else {
							EventDelegate.Set(btnMain.onClick, delegate() {
								if (!IsEnoughPickableValue(info)) return ;
								if (!_uiController._FinaceObject.IsHeroCapacity()) return ;

								gProductInfo = info;
								gProductObj = obj;
								
								OpenPickPopup();
							});
						}
						break;

					// The continue pick binds with no fund or capacity check.
					case PacketType.PickRandomHeroContinueByGemsRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							gProductInfo = info;
							gProductObj = obj;

							OpenPickPopup();
						});
						break;

					case PacketType.BuyRandomEquipByGemRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughPickableValue(info)) return ;
							if (!_uiController._FinaceObject.IsItemCapacity()) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							
							OpenPickPopup();
						});
						break;

					case PacketType.PickRandomHeroByGoldRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughPickableValue(info)) return ;
							if (!_uiController._FinaceObject.IsHeroCapacity()) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							
							OpenPickPopup();
						});
						break;
					
					case PacketType.BuyRandomEquipByGoldRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughPickableValue(info)) return ;
							if (!_uiController._FinaceObject.IsItemCapacity()) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							
							OpenPickPopup();
						});
						break;

					case PacketType.PickRandomMidRangeHeroByGoldRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughPickableValue(info)) return ;
							if (!_uiController._FinaceObject.IsHeroCapacity()) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							
							OpenPickPopup();
						});
						break;

					case PacketType.BuyPlayingKeyRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughGeneralValue(info)) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							OpenAskPopup(fromat_1);
						});
						break;

					case PacketType.BuyVIPPackRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughGeneralValue(info)) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							OpenAskPopup(fromat_1);
						});
						break;

					case PacketType.BuyGoldByGemRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughGeneralValue(info)) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							OpenAskPopup(fromat_1);
						});
						break;

					// Cash purchases skip the balance check; the packet list is cleared, given
					// only the product number, and tagged with its type before TryInappPrepare
					// runs.
					case PacketType.PreparePurchaseCashProductRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							
							gProductInfo = info;
							gProductObj = obj;
							
							gPacket.Clear();
							gPacket.Add(gProductInfo.no);
							gPacketType = PacketType.PreparePurchaseCashProductRequestParameter;
							
							TryInappPrepare();
						});
						break;

					case PacketType.PickRubyShopRequestParameter :
	                    // 루비 희귀강화같은 경우 구매갯수 제한 리스트에 있지 않을 때 실행
	                    if (purchaseObj == null || purchaseObj.buytimegapsec <= 0) {
							EventDelegate.Set(btnMain.onClick, delegate() { 
								// The click looks up the full row in rubylistEx. For rows whose
								// directget field is true, it checks inventory capacity by reward
								// type before the funds check.
								var rubyObj = TableManagerCS.instance.GeneralGameShopTable.rubylistEx.Find(row => row.no == info.no);
								RewardValueDesc checkReward = new RewardValueDesc((int)Enum.Parse(typeof(RewardType), rubyObj.rewardtype), rubyObj.v1, rubyObj.v2, 0);

								// directget is read through reflection on the public field, and
								// Convert.ToBoolean turns the boxed value into the flag.
								Type myObj = typeof(GeneralGameShopTable.ProductInfoEx);
								FieldInfo myField = myObj.GetField("directget");
								var isDirect = myField.GetValue(rubyObj);

								if (Convert.ToBoolean(isDirect)) {
									if (checkReward.type == RewardType.RandomCoupon) {
										var randomObj = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == checkReward.v1);

										// For random coupons the coupon row's type picks the
										// check: 1 checks hero capacity, 2 item capacity and 23
										// rune capacity; any other type needs no capacity check.
										if (randomObj.coupontype == 1) {
											if (!_uiController._FinaceObject.IsHeroCapacity()) return ;
										}
										else if (randomObj.coupontype == 2) {
											if (!_uiController._FinaceObject.IsItemCapacity()) return ;
										}
										else if (randomObj.coupontype == 23) {
											if (!_uiController._FinaceObject.IsRuneCapacity()) return ;
										}
									}
									else if (checkReward.type == RewardType.Hero) {
										if (!_uiController._FinaceObject.IsHeroCapacity()) return ;
									}
									else if (checkReward.type == RewardType.Equip) {
										if (!_uiController._FinaceObject.IsItemCapacity()) return ;
									}
								}

								if (!IsEnoughGeneralValue(info)) return ;
								
								gProductInfo = info;
								gProductObj = obj;
								OpenAskPopup(fromat_1);
							});
	                    }
						break;

					case PacketType.PickRandomRuneByRubyRequestParameter :
	                    // 루비 희귀강화같은 경우 구매갯수 제한 리스트에 있지 않을 때 실행
	                    if (purchaseObj == null || purchaseObj.buytimegapsec <= 0) {
	                        EventDelegate.Set(btnMain.onClick, delegate() {
	                            gProductInfo = info;
	                            gProductObj = obj;
	                            OpenAskPopup(fromat_1);
	                        });
	                    }
						break;

					case PacketType.BuySweepTicketByGemRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughGeneralValue(info)) return ;
							
							gProductInfo = info;
							gProductObj = obj;
							OpenAskPopup(fromat_1);
						});
						break;

					case PacketType.Shop_BuyHeroMaterialRequestParameter :
						EventDelegate.Set(btnMain.onClick, delegate() {
							// This opens a popup by popupidx and does not set the shared selection
							// fields.
							OpenShownPopup(info.popupidx);
						});
						break;
					case PacketType.Pet_BuyRandomPetByGems_Request :
						EventDelegate.Set(btnMain.onClick, delegate() {
							if (!IsEnoughPickableValue(info)) return ;
							if (!_uiController._FinaceObject.IsPetCapacity()) return ;
	                            
							gProductInfo = info;
							gProductObj = obj;
								
							OpenPickPopup();
						});
						break;
					}
				}
				catch (Exception e) {
					Debug.Log(e);
				}
			}
		}

		// For the StoreItem1 prefab, btn2 is rebound to SelectLuckyInfoBtn, which replaces the
		// infoIdx handler set earlier; this prefab must have a btn2 child.
		switch (info.prefab) {
			case "StoreItem1":
				UIButton btnInfo = t.FindChild("btn2").GetComponent<UIButton>();
				EventDelegate.Set(btnInfo.onClick, SelectLuckyInfoBtn);
			break;
		}

		return obj;
	}

	/// <summary>
	/// Reads the row parked by SetProductObj in gTempProductInfo and gTempProductObj. During the
	/// gem-pick tutorial, failing the fund or capacity check returns before any popup opens;
	/// outside it, the row is copied and the pick popup opens with no checks.
	/// </summary>
	public void PickRandomHero() {
		if (TutorialManager.instance.CurrentTutorial == Tutorials.TutorialID.PickRandomHeroByGem) {
			if (!IsEnoughPickableValue(gTempProductInfo)) return ;
			if (!_uiController._FinaceObject.IsHeroCapacity()) return ;

			gProductInfo = gTempProductInfo;
			gProductObj = gTempProductObj;
			
			OpenPickPopup();
		}
		gProductInfo = gTempProductInfo;
		gProductObj = gTempProductObj;
		
		OpenPickPopup();
	}
        
	/// <summary>
	/// Counts down desc.freeCoolTimeSecs on the shared desc object, so the lowered value stays on
	/// that object after the coroutine ends. While time remains, child "2" shows the remaining
	/// time; at zero, child "1" shows the ready text and the price label shows the free text.
	/// </summary>
	IEnumerator SetStoreFreeTimer(Transform trans, GeneralGameShopTable.ProductInfoEx info, PickableGameShopProductDesc desc) {

		Transform free = trans.FindChild("free");
		free.gameObject.SetActive(true);
		free.FindChild("1").gameObject.SetActive(false);
		UILabel spendvalue = trans.FindChild("btn/Label").GetComponent<UILabel>();
		if (info.spendvalue.Equals(0)) {
			spendvalue.text = "[b]" + SSLocalization.Format("Shop", 59);
		}
		else {
			spendvalue.text = "[b]" + info.spendvalue;		
		}

		float seconds = 0;

		// do-while runs at least one pass, so a cooldown already at zero still shows the ready
		// state before the loop ends.
		do {
			if (desc.freeCoolTimeSecs <= 0) {
				free.FindChild("1").gameObject.SetActive(true);
                free.FindChild("1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 97);
				free.FindChild("2").gameObject.SetActive(false);
				spendvalue.text = "[b]" + SSLocalization.Format("Shop", 59);
			}
			else {
				// The largest nonzero unit picks the format. Example: 93784 seconds is 1 day 2 h 3
				// min 4 s, so the days format gets 1 and 2.
				TimeSpan span = new TimeSpan(0,0, desc.freeCoolTimeSecs);				
				free.FindChild("2").gameObject.SetActive(true);
				
				UILabel time = free.FindChild("2").GetComponent<UILabel>();
				if (span.Days > 0) {
                    time.text = SSLocalization.Format("Shop", 74, span.Days, span.Hours);
				}
				else if (span.Hours > 0) {
                    time.text = SSLocalization.Format("Shop", 75, span.Hours, span.Minutes);
				}
				else if (span.Minutes > 0) {
                    time.text = SSLocalization.Format("Shop", 76, span.Minutes);
				}
				else {
					time.text = SSLocalization.Format("Shop", 77, span.Seconds);
				}
			}

			yield return null;

			// The frame time adds up in seconds and one second is subtracted, not reset, so
			// fractions carry over. Example: frames of 0.4 s give 0.4, 0.8, then 1.2, which lowers
			// the count and leaves 0.2. At most one second is taken per frame.
			seconds += Time.deltaTime;
			if (seconds >= 1.0f) {
				desc.freeCoolTimeSecs--;
				seconds--;
			}

			// Checking again after the decrement shows the ready state in the frame the count
			// reaches zero, before the loop condition ends the coroutine.
			if (desc.freeCoolTimeSecs <= 0) {
				free.FindChild("1").gameObject.SetActive(true);
                free.FindChild("1").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 97);
				free.FindChild("2").gameObject.SetActive(false);
				spendvalue.text = "[b]" + SSLocalization.Format("Shop", 59);
			}
		} while (desc.freeCoolTimeSecs > 0);

		yield break;
	}

	/// <summary>
	/// Counts down desc.buytimegapsec the same way. While time remains, the price is hidden, the
	/// time label is shown and the button is gray. At zero the price returns, the button turns
	/// white and is bound to the purchase prompt.
	/// </summary>
	IEnumerator SetStorePurchaseTimer(Transform trans, GeneralGameShopTable.ProductInfoEx info, RubyGameShopProductDesc desc) {
		Transform spendObj = trans.FindChild("btn/Sprite");
		if (spendObj != null) {
			spendObj.gameObject.SetActive(true);
			spendObj.GetComponent<UISprite>().spriteName = info.spendimg;
			spendObj.GetComponent<UISprite>().MakePixelPerfect();
		}
		UILabel spendvalue = trans.FindChild("btn/Label").GetComponent<UILabel>();
		spendvalue.gameObject.SetActive(true);

		if (info.spendvalue.Equals(0)) {
			spendvalue.text = "[b]" + SSLocalization.Format("Shop", 59);
		}
		else {
			spendvalue.text = "[b]" + info.spendvalue;		
		}

        UILabel time = trans.FindChild("btn/time").GetComponent<UILabel>();
        time.gameObject.SetActive(true);

        UIButton btn = trans.FindChild("btn").GetComponent<UIButton>();
        string fromat_1 = String.Format(SSLocalization.Get("Shop", 39), info.title);
        UISprite btnSprite = btn.GetComponent<UISprite>();
        btnSprite.color = Color.white;
        btn.defaultColor = Color.white;

        // 버튼 클릭 초기화 코드 부분
        btn.onClick.Clear();

        float seconds = 0;

		do {
			// 구매 제한 남은 시간
			if (desc.buytimegapsec <= 0) {
                // spendObj may be null when the tile has no btn/Sprite child, so it is checked
                // before use.
                if (spendObj != null) spendObj.gameObject.SetActive(true);
                spendvalue.gameObject.SetActive(true);
                time.gameObject.SetActive(false);

                btnSprite.color = Color.white;
                btn.defaultColor = Color.white;

                EventDelegate.Set(btn.onClick, delegate() {
					gProductInfo = info;
					gProductObj = trans.gameObject;
					OpenAskPopup(fromat_1);
				});
			}
			else {
				// Example: 3725 seconds is 1 h 2 min 5 s, so the hours format gets 1 and 2; under
				// one minute only the seconds are shown.
				TimeSpan span = new TimeSpan(0, 0, desc.buytimegapsec);
				if (spendObj != null) spendObj.gameObject.SetActive(false);
				spendvalue.gameObject.SetActive(false);
				time.gameObject.SetActive(true);

                btnSprite.color = Color.gray;
                btn.defaultColor = Color.gray;

                if (span.Days > 0) {
                    time.text = SSLocalization.Format("Shop", 127, span.Days, span.Hours);
                }
                else if (span.Hours > 0) {
                    time.text = SSLocalization.Format("Shop", 128, span.Hours, span.Minutes);
                }
                else if (span.Minutes > 0) {
                    time.text = SSLocalization.Format("Shop", 136, span.Minutes, span.Seconds);
                }
                else {
                    time.text = SSLocalization.Format("Shop", 137, span.Seconds);
                }
			}	

			yield return null;

            // 프레임 증가치만큼 초단위로 계싼해서 time 값을 1초에 한번씩 줄이도록
            seconds += Time.deltaTime;
			if (seconds >= 1.0f) {
                 desc.buytimegapsec--;
				seconds--;
			}

			// Checking again after the decrement binds the purchase handler in the same frame the
			// limit reaches zero.
			if (desc.buytimegapsec <= 0) {
				if (spendObj != null) spendObj.gameObject.SetActive(true);
				spendvalue.gameObject.SetActive(true);
				time.gameObject.SetActive(false);

                btnSprite.color = Color.white;
                btn.defaultColor = Color.white;

                EventDelegate.Set(btn.onClick, delegate() {
					gProductInfo = info;
					gProductObj = trans.gameObject;
					OpenAskPopup(fromat_1);
				});
			}
		} while (desc.buytimegapsec > 0);

		yield break;
	}
    
    // 인앱 상품 정보에서 캐시 상품 가격을 조회함
    string GetCashPrice(string pid, string cashChar) {
        string price = string.Empty;
        string[] strPrices;

        // The price is the second element of the InAppList entry for pid. When pid is missing, the
        // price stays empty, so the "l" case returns only the prefix and a space.
        if (ApplicationData.InAppList.TryGetValue(pid, out strPrices)) {
            price = "[b]" + strPrices[1];
        }
        if (cashChar == "l") {
            string strNorritec = "乐币";
            price = strNorritec + " " + price;
        }
        return price;
    }

    /// <summary>
    /// Maps the cash code to a currency sign before the price; "y" and "c" share a sign and any
    /// other code gets the dollar sign. Example: ("w", 1200) gives "[b]￦ 1200".
    /// </summary>
    string GetCashPrice(string cashChar, float price) {
        string value = string.Empty;

        string strUnit = "＄";
        switch (cashChar) {
            case "w" :
				strUnit = "￦";
                break;
			case "y" :
				strUnit = "￥";
                break;
            case "c" :
                strUnit = "￥";
                break;
            case "l" :
                strUnit = "乐币";
                break;
        default:
            strUnit = "＄";
            break;
        }
        value = "[b]" + strUnit + " " + price;
        return value;
    }

	/// <summary>
	/// Uses Popups[1] as the confirm popup and sets bOpenPopup. The enter button runs d when it is
	/// given, and SelectPopupPurchaseBtn otherwise; Set replaces the earlier binding, so a previous
	/// popup's action is not left on the button.
	/// </summary>
	void OpenAskPopup(string text , voidDelegate d = null) {
		bOpenPopup = true;
		Transform popup = Popups[1].transform;
		Popups[1].SetActive(true);
		popup.FindChild("Label").GetComponent<UILabel>().text = text;
		UIButton btn = popup.FindChild("enter").GetComponent<UIButton>();
		if (d != null) {
			EventDelegate.Set(btn.onClick, delegate() {
				d();
			});
		}
		else {
			EventDelegate.Set(btn.onClick, SelectPopupPurchaseBtn);
		}
	}
}
