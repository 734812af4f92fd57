/*
 * Fills one special cash-shop product entry of the StoreUI partial class from a
 * SpecialCashProductDesc. SetSpecialProductObj finds the explain row whose no matches desc.no,
 * writes the title, then branches on product_type to fill that layout's own child objects, such as
 * reward icons, value labels, or grade and role summaries. Each branch then runs the same tail: it
 * shows either the buy button (price from GetCashPrice, click opens openSpecialProductInfoPopup)
 * or the completed marker, writes the purchase counter, and wires the help button to the row's
 * explain text. A product type with no case here gets only its title set.
 */
using UnityEngine;
using System;
using System.Linq;
using ServerCommon;
using ServerCommon.CashProduct;
using ServerCommon.DataTables;

/* 특별상품에 대한 UI 관리 스크립트.
 * Resource -> 골드, 루비, 보석 상점, 
 * Heroes -> 영웅 소환권으로 얻을 수 있는 영웅의 정보 표시.
 * Hatzling -> 해츨링 소환권 정보 표시.
 * EquipCounpon -> 착용 쿠폰 정보 표시. 
*/
public partial class StoreUI : MonoBehaviour
{
	private void SetSpecialProductObj(GameObject obj, SpecialCashProductDesc desc)
	{
		Transform parent = obj.transform;
		// The row is captured by every help-button lambda below, so the explain text shown later
		// comes from the row matched here by desc.no.
		GeneralGameSpecialShopTable.ExplainInfo info = TableManagerCS.instance.GeneralGameSpecialShopTable.explain.Find(row => row.no == desc.no);

		UILabel productTitle = parent.FindChild("title").GetComponent<UILabel>();
		// The "[b]" prefix is NGUI markup that makes the title bold.
		productTitle.text = "[b]" + info.title;

		switch (desc.product_type)
		{
			//having icons.
			case SpecialCashProductType.Adventure3:
				{
					Transform icons = parent.FindChild("icons");
					// Icons are collected once and all hidden first, so slots beyond the reward
					// count stay hidden. Each reward i then fills and shows slot i in child order.
					Transform[] iconArr = new Transform[icons.childCount];
					for (int i = 0; i < icons.childCount; ++i)
					{
						iconArr[i] = parent.FindChild("icons").GetChild(i);
						iconArr[i].gameObject.SetActive(false);
					}

					for (int i = 0; i < desc.rewards.Count; ++i)
					{
						// Each icon label shows the count that GetRewardCount resolves from the
						// reward's type and v1..v3, rather than the raw count field.
						iconArr[i].FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 233, ManagerCS.instance.GetRewardCount(desc.rewards[i].type, desc.rewards[i].v1, desc.rewards[i].v2, desc.rewards[i].v3));
						iconArr[i].gameObject.SetActive(true);
					}
					Transform btn = parent.FindChild("btn");
					Transform btnComplete = parent.FindChild("btn_complete");
					btn.gameObject.SetActive(false);
					btnComplete.gameObject.SetActive(false);
					// Both buttons are hidden first, so exactly one ends up active. For example,
					// buycnt 2 with buymax 2 shows btn_complete, while buycnt 1 with buymax 2
					// shows the buy button.
					if (desc.buymax <= desc.buycnt)
					{
						btnComplete.gameObject.SetActive(true);
					}
					else
					{ 
						btn.gameObject.SetActive(true);

						UIButton buyButton = btn.GetComponent<UIButton>();
						// The click handler closes over desc, so a pooled object that is set up
						// again opens the popup for its newest product.
						buyButton.onClick.Clear();
						EventDelegate.Set(buyButton.onClick, () =>
						{
							openSpecialProductInfoPopup(desc);
						});

						UILabel priceLabel = btn.FindChild("price").GetComponent<UILabel>();
						priceLabel.text = GetCashPrice(desc.productid, desc.cashchar);
					}

					// The counter shows buycnt against buymax, whichever button is shown.
					parent.FindChild("buy_number").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 232, desc.buycnt, desc.buymax);
					UIButton helpBtn = parent.FindChild("helpBtn").GetComponent<UIButton>();
					helpBtn.onClick.Clear();
					EventDelegate.Set(helpBtn.onClick, () =>
					{
						SetInfoLabel(info.explain);
						SelectInfoBtn();
					});
					break;
				}
			//Gold
			//Ruby
			//Gem
			case SpecialCashProductType.Resource1:
				{
					UISprite icon = parent.FindChild("icon").GetComponent<UISprite>();
					SpecialCashProductDesc.RewardInfo info2 = null;
					// The loop leaves info2 as the last reward, so only the last entry decides the
					// icon and value. With no rewards it stays null, and the method returns before
					// the buttons, counter and help button are touched.
					for (int i = 0; i < desc.rewards.Count; ++i)
						info2 = desc.rewards[i];

					if (info2 == null)
						return;

					// Reward types other than Gold, Gems and Ruby leave the sprite name as it was.
					switch (info2.type)
					{
						case RewardType.Gold: icon.spriteName = "Gold5"; break;
						case RewardType.Gems: icon.spriteName = "Dia6"; break;
						case RewardType.Ruby: icon.spriteName = "RubyBox"; break;
					}

					int value = ManagerCS.instance.GetRewardCount(info2.type, info2.v1, info2.v2, info2.v3);
					// "#,##0" adds group separators, so 12500 becomes "12,500".
					parent.FindChild("value").GetComponent<UILabel>().text = string.Format("[b]{0}[/b]", value.ToString("#,##0"));

					Transform btn = parent.FindChild("btn");
					Transform btnComplete = parent.FindChild("btn_complete");
					btn.gameObject.SetActive(false);
					btnComplete.gameObject.SetActive(false);
					if (desc.buymax <= desc.buycnt)
					{
						btnComplete.gameObject.SetActive(true);
					}
					else
					{
						btn.gameObject.SetActive(true);

						UIButton buyButton = btn.GetComponent<UIButton>();
						buyButton.onClick.Clear();
						EventDelegate.Set(buyButton.onClick, () =>
						{
							openSpecialProductInfoPopup(desc);
						});

						UILabel priceLabel = btn.FindChild("price").GetComponent<UILabel>();
						priceLabel.text = GetCashPrice(desc.productid, desc.cashchar);
					}
					parent.FindChild("buy_number").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 232, desc.buycnt, desc.buymax);
					UIButton helpBtn = parent.FindChild("helpBtn").GetComponent<UIButton>();
					helpBtn.onClick.Clear();
					EventDelegate.Set(helpBtn.onClick, () =>
					{
						SetInfoLabel(info.explain);
						SelectInfoBtn();
					});
					break;
				}
			case SpecialCashProductType.Rune1:
				{
					int cnt = 0;
					// Min and max both start from the first reward's v1 (the grade here), and the
					// loop also sums each reward's count. For example, v1 values 3, 5, 4 with
					// counts 1, 1, 2 give max 5, min 3 and cnt 4.
					int maxGrade = desc.rewards[0].v1;
					int minGrade = desc.rewards[0].v1;

					for (int i = 0; i < desc.rewards.Count; ++i)
					{
						if (maxGrade <= desc.rewards[i].v1)
						{
							maxGrade = desc.rewards[i].v1;
						}
						if (minGrade >= desc.rewards[i].v1)
						{
							minGrade = desc.rewards[i].v1;
						}
						cnt += desc.rewards[i].count;
					}
					// A single grade uses the one-grade text. A range uses the text that takes
					// both max and min.
					if(maxGrade == minGrade)
						parent.FindChild("valueLabel").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 234, maxGrade, cnt);
					else
						parent.FindChild("valueLabel").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 250, maxGrade, minGrade, cnt);

					
					Transform btn = parent.FindChild("btn");
					Transform btnComplete = parent.FindChild("btn_complete");
					btn.gameObject.SetActive(false);
					btnComplete.gameObject.SetActive(false);
					if (desc.buymax <= desc.buycnt)
					{
						btnComplete.gameObject.SetActive(true);
					}
					else
					{   
						btn.gameObject.SetActive(true);

						UIButton buyButton = btn.GetComponent<UIButton>();
						buyButton.onClick.Clear();
						EventDelegate.Set(buyButton.onClick, () =>
						{
							openSpecialProductInfoPopup(desc);
						});

						UILabel priceLabel = btn.FindChild("price").GetComponent<UILabel>();
						priceLabel.text = GetCashPrice(desc.productid, desc.cashchar);
					}
					parent.FindChild("buy_number").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 232, desc.buycnt, desc.buymax);
					UIButton helpBtn = parent.FindChild("helpBtn").GetComponent<UIButton>();
					helpBtn.onClick.Clear();
					EventDelegate.Set(helpBtn.onClick, () =>
					{
						SetInfoLabel(info.explain);
						SelectInfoBtn();
					});
					break;
				}
			case SpecialCashProductType.EquipCoupon1:
				{
					int cnt = 0;
					for (int i = 0; i < desc.rewards.Count; ++i)
					{
						// Unlike the rune branch, the total comes from GetRewardCount for each
						// reward rather than from the count field.
						cnt += ManagerCS.instance.GetRewardCount(desc.rewards[i].type, desc.rewards[i].v1, desc.rewards[i].v2, desc.rewards[i].v3);
					}
					parent.FindChild("valueLabel").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 235, cnt);

					
					Transform btn = parent.FindChild("btn");
					Transform btnComplete = parent.FindChild("btn_complete");
					btn.gameObject.SetActive(false);
					btnComplete.gameObject.SetActive(false);
					if (desc.buymax <= desc.buycnt)
					{
						btnComplete.gameObject.SetActive(true);
					}
					else
					{
						btn.gameObject.SetActive(true);

						UIButton buyButton = btn.GetComponent<UIButton>();
						buyButton.onClick.Clear();
						EventDelegate.Set(buyButton.onClick, () =>
						{
							openSpecialProductInfoPopup(desc);
						});

						UILabel priceLabel = btn.FindChild("price").GetComponent<UILabel>();
						priceLabel.text = GetCashPrice(desc.productid, desc.cashchar);
					}
					parent.FindChild("buy_number").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 232, desc.buycnt, desc.buymax);
					UIButton helpBtn = parent.FindChild("helpBtn").GetComponent<UIButton>();
					helpBtn.onClick.Clear();
					EventDelegate.Set(helpBtn.onClick, () =>
					{
						SetInfoLabel(info.explain);
						SelectInfoBtn();
					});
					break;
				}
			//Red
			//Green
			//Blue
			//Silver
			//Gold
			case SpecialCashProductType.Hatzling3:
				{
					Transform icons = parent.FindChild("icons");
					Transform[] iconArr = new Transform[icons.childCount];
					for (int i = 0; i < icons.childCount; ++i)
					{
						iconArr[i] = parent.FindChild("icons").GetChild(i);
						iconArr[i].gameObject.SetActive(false);
					}

					for (int i = 0; i < desc.rewards.Count; ++i)
					{
						// v1 is read as a hatchling colour index to choose the icon sprite. Any
						// other value keeps the sprite already on the icon.
						switch ((eHatzlingHeroIdxType)desc.rewards[i].v1)
						{
							case eHatzlingHeroIdxType.RED: iconArr[i].GetComponent<UISprite>().spriteName = "Hatchling1_i"; break;
							case eHatzlingHeroIdxType.GREEN: iconArr[i].GetComponent<UISprite>().spriteName = "Hatchling2_i"; break;
							case eHatzlingHeroIdxType.BLUE: iconArr[i].GetComponent<UISprite>().spriteName = "Hatchling3_i"; break;
							case eHatzlingHeroIdxType.SILVER: iconArr[i].GetComponent<UISprite>().spriteName = "Hatchling4_i"; break;
							case eHatzlingHeroIdxType.GOLD: iconArr[i].GetComponent<UISprite>().spriteName = "Hatchling5_i"; break;
						}
						// The label uses the reward's own count field directly.
						iconArr[i].FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 233, desc.rewards[i].count);
						iconArr[i].gameObject.SetActive(true);
					}
					Transform btn = parent.FindChild("btn");
					Transform btnComplete = parent.FindChild("btn_complete");
					btn.gameObject.SetActive(false);
					btnComplete.gameObject.SetActive(false);
					if (desc.buymax <= desc.buycnt)
					{
						btnComplete.gameObject.SetActive(true);
					}
					else
					{ 
						btn.gameObject.SetActive(true);

						UIButton buyButton = btn.GetComponent<UIButton>();
						buyButton.onClick.Clear();
						EventDelegate.Set(buyButton.onClick, () =>
						{
							openSpecialProductInfoPopup(desc);
						});

						UILabel priceLabel = btn.FindChild("price").GetComponent<UILabel>();
						priceLabel.text = GetCashPrice(desc.productid, desc.cashchar);
					}

					parent.FindChild("buy_number").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 232, desc.buycnt, desc.buymax);
					UIButton helpBtn = parent.FindChild("helpBtn").GetComponent<UIButton>();
					helpBtn.onClick.Clear();
					EventDelegate.Set(helpBtn.onClick, () =>
					{
						SetInfoLabel(info.explain);
						SelectInfoBtn();
					});
					break;
				}
			case SpecialCashProductType.Heroes3:
				{
					Transform icons = parent.FindChild("icons");
					Transform[] iconArr = new Transform[icons.childCount];
					for (int i = 0; i < icons.childCount; ++i)
					{
						iconArr[i] = parent.FindChild("icons").GetChild(i);
						iconArr[i].gameObject.SetActive(false);
					}
					// grade and slot are passed by ref and shared by every SetRewardIcon call in
					// the loop, so whatever one call leaves in them is what the next call
					// receives.
					string slot = string.Empty;
					string grade = string.Empty;
					for (int i = 0; i < desc.rewards.Count; ++i)
					{
						ManagerCS.instance.SetRewardIcon(iconArr[i], ref grade, ref slot, desc.rewards[i].type, desc.rewards[i].v1, desc.rewards[i].v2, desc.rewards[i].v3);
					
						iconArr[i].gameObject.SetActive(true);
					}
					UILabel explainLv = parent.FindChild("explainLv").GetComponent<UILabel>();
					UILabel explainValue = parent.FindChild("explainValue").GetComponent<UILabel>();
					// With no rewards, both explain labels are hidden instead of filled.
					if (desc.rewards.Count > 0)
					{
						// The level and enchant step come from the master step row whose uidx
						// matches the first reward's v2 only. An enchant step above zero picks the
						// text that also shows the step.
						MasterHeroTable.BaseInfo masterInfo = TableManagerCS.instance.MasterHeroTable.mastersteplist.Find(row => 
							row.uidx == desc.rewards[0].v2);
						if (masterInfo.enchantstep > 0)
							explainLv.text = SSLocalization.Format("Shop", 236, masterInfo.level, masterInfo.enchantstep);
						else
							explainLv.text = SSLocalization.Format("Shop", 256, masterInfo.level);

						// heroType counts rewards per hero type, using HEROTYPE minus one as the
						// index into four slots. The same loop tracks the lowest and highest hero
						// grade, starting from the first reward's hero.
						int[] heroType = new int[4];
						HeroBases heroInfo = TableManagerCS.instance.HeroTable.FindHeroBase(desc.rewards[0].v1);
						int minGradeIdx = heroInfo.grade;
						int maxGradeIdx = heroInfo.grade;
						for (int i = 0; i < desc.rewards.Count; ++i)
						{
							heroInfo = TableManagerCS.instance.HeroTable.FindHeroBase(desc.rewards[i].v1);
							heroType[(int)heroInfo.HEROTYPE-1]++;
							if (minGradeIdx >= heroInfo.grade)
							{
								minGradeIdx = heroInfo.grade;
							}
							if (maxGradeIdx <= heroInfo.grade)
							{
								maxGradeIdx = heroInfo.grade;
							}

						}
						string str = string.Empty;
						// One shared grade shows a single grade name. Otherwise both names are
						// combined into a range text that feeds the general summary.
						if (minGradeIdx == maxGradeIdx)
						{
							str = getHeroGradeName(minGradeIdx);
						}
						else
						{
							str = SSLocalization.Format("Shop", 255, getHeroGradeName(minGradeIdx), getHeroGradeName(maxGradeIdx));
						}
						explainValue.text = SSLocalization.Format("Shop", 251, str, desc.rewards.Count);

						// If one type slot holds every reward, the general summary is replaced
						// with a role-specific one, and the slot index plus one is cast back to
						// HeroCombatRoleType to choose the role text. For example, three rewards
						// that all land in slot 1 give heroType[1] == 3, so the role
						// (HeroCombatRoleType)2 is used. The inner break stops the search after
						// the first match.
						for (int i = 0; i < heroType.Length; ++i)
						{
							if (heroType[i] == desc.rewards.Count)
							{
								switch ((HeroCombatRoleType)(i+1))
								{
									case HeroCombatRoleType.atk: explainValue.text = SSLocalization.Format("Shop", 237, str, SSLocalization.Get("Shop", 238), desc.rewards.Count); break;
									case HeroCombatRoleType.def: explainValue.text = SSLocalization.Format("Shop", 237, str, SSLocalization.Get("Shop", 239),desc.rewards.Count); break;
									case HeroCombatRoleType.sup: explainValue.text = SSLocalization.Format("Shop", 237, str, SSLocalization.Get("Shop", 240),desc.rewards.Count); break;
									case HeroCombatRoleType.all: explainValue.text = SSLocalization.Format("Shop", 237, str, SSLocalization.Get("Shop", 241),desc.rewards.Count); break;
								}
								break;
							}
						}
					}
					else
					{
						explainLv.gameObject.SetActive(false);
						explainValue.gameObject.SetActive(false);
					}
					Transform btn = parent.FindChild("btn");
					Transform btnComplete = parent.FindChild("btn_complete");
					btn.gameObject.SetActive(false);
					btnComplete.gameObject.SetActive(false);
					if (desc.buymax <= desc.buycnt)
					{
						btnComplete.gameObject.SetActive(true);
					}
					else
					{ 
						btn.gameObject.SetActive(true);

						UIButton buyButton = btn.GetComponent<UIButton>();
						buyButton.onClick.Clear();
						EventDelegate.Set(buyButton.onClick, () =>
						{
							openSpecialProductInfoPopup(desc);
						});

						UILabel priceLabel = btn.FindChild("price").GetComponent<UILabel>();
						priceLabel.text = GetCashPrice(desc.productid, desc.cashchar);
					}

					// The counter and help wiring run after the buy state, as in the other
					// branches, so they are refreshed each time the object is set up.
					parent.FindChild("buy_number").GetComponent<UILabel>().text = SSLocalization.Format("Shop", 232, desc.buycnt, desc.buymax);
					UIButton helpBtn = parent.FindChild("helpBtn").GetComponent<UIButton>();
					helpBtn.onClick.Clear();
					EventDelegate.Set(helpBtn.onClick, () =>
					{
						SetInfoLabel(info.explain);
						SelectInfoBtn();
					});
					break;
				}
		}
	}
}
