/*
 * Builds two arena tournament reward popups on the shared Popup class. Each method first places
 * the popup in depth and registers it with PopupManager, then walks a reward table in order and
 * fills a scroll grid with one header row per rank group followed by one item row per reward
 * entry. The first method reads rankReward into the left grid and then sets up three claim buttons
 * from the flags in the result parameter. The second reads cheerrankreward into the right grid and
 * shows a gold amount, with no buttons. Rows are grouped only by consecutive equal rankidx, so a
 * rankidx that comes back after a different one gets a second header.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static ServerCommon.DataTables.Arenatournament;
using ServerCommon.ArenaTournament;

public partial class Popup : MonoBehaviour
{
	//아레나 내전 보상 popup
	public void SetArenaTourmentGiveRewardPopup(ArenaTournamentGetRewardResultParameter RewardInfo ,delegatePopupMessage TopDlg, delegatePopupMessage BottomLeftDlg, delegatePopupMessage BottomRightDlg)
	{
		// The depth is worked out before this popup is added to CurrentPops, so the count covers
		// only the popups already open. With two open, z becomes (2 + 1) * -5 = -15, so each new
		// popup sits 5 units further along negative z than the one before it.
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);
		
		// Clears both button delegates so any handlers left from an earlier setup of this Popup
		// object are dropped.
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		// Runs before this popup joins CurrentPops, so this popup cannot be part of what is
		// removed here.
		PopupManager.instance.RemoveSmallPops();
		
		PopupManager.CurrentPops.Add(this);
        PopupManager.instance.BeforePopupHoldSortCamera();

		string icon_sprite = string.Empty;
		
		//Arenatournament.RankReward.
		List<RankReward> List_rankReward = TableManagerCS.instance.ArenatournamentTable.rankReward;
		// Header and item rows are added as children of this grid, in the same order as the table.
		GameObject g = transform.FindChild("Camera/Anchor/Panel/board/Left/Scroll View/Grid").gameObject;
		GameObject itemPrefab = Resmanager.Load<GameObject>("UI/ListItem/New_ArenaTournamentRewardTopList", "prefab");
		GameObject itemPrefab_1 = Resmanager.Load<GameObject>("UI/ListItem/New_ArenaTournamentRewardList", "prefab");
		
		GameObject item = null;
		GameObject item_1 = null;

		// A header is created at the first entry and again whenever rankidx differs from the entry
		// before it. For rankidx values 1, 1, 2 this gives header 1, item, item, header 2, item.
		// After the first pass, item keeps pointing at the latest header until a new one replaces
		// it.
		for (int i = 0; i < List_rankReward.Count; i++)
		{
			if (i <= 0)
			{
				item = NGUITools.AddChild(g, itemPrefab);
			}
			else if (List_rankReward[i].rankidx != List_rankReward[i - 1].rankidx)
			{
				item = NGUITools.AddChild(g, itemPrefab);
			}
			
			if (item != null)
			{
				// Coupon rewards replace the generic icon with the g_index of the
				// RandomCouponTable row whose uidx equals v1.
				icon_sprite = TableManagerCS.instance.FindIconName((ServerCommon.RewardType)List_rankReward[i].rewardtype, List_rankReward[i].v1, List_rankReward[i].v2, List_rankReward[i].v3);
				
				//이미지 변경.
				if((ServerCommon.RewardType)List_rankReward[i].rewardtype == ServerCommon.RewardType.Coupon)
				{
					icon_sprite = TableManagerCS.instance.RandomCouponTable.couponlist.Find((row) => { return row.uidx == List_rankReward[i].v1; }).g_index;
				}
				
				// Ranks 1, 2 and 3 each get their own tint on both header sprites, and the label
				// is formatted from Arena 296 with the rank number. A rankidx below 1 also takes
				// this branch, gets the label, but keeps the prefab's colour.
				if(List_rankReward[i].rankidx < 4)
				{
					if (List_rankReward[i].rankidx == 1)
					{
						item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(255, 231, 86, 255);
						item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(255, 231, 86, 255);
					}
					else if (List_rankReward[i].rankidx == 2)
					{
						item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(255, 255, 255, 255);
						item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(255, 255, 255, 255);
					}
					else if (List_rankReward[i].rankidx == 3)
					{
						item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(184, 137, 77, 255);
						item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(184, 137, 77, 255);
					}
				
					//sprite와 label 변경.
					item.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("Arena" , 296, List_rankReward[i].rankidx);
				}
				else
				{
					// Rank 4 and above share a grey tint.
					item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(137, 137, 137, 255);
					item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(137, 137, 137, 255);
					
					// The inner string key counts down as the rank rises: rankidx 4 uses key 208,
					// 5 uses 207, 6 uses 206. That text is then placed into the Arena 297 format.
					string format = SSLocalization.Format("Arena" , 297, SSLocalization.Format("Arena" , 208 - (List_rankReward[i].rankidx - 4)));
					// Removes the bold markup tags so the label for ranks 4 and above shows as
					// plain text.
					format = format.Replace("[b]", string.Empty);
					format = format.Replace("[/b]", string.Empty);
					item.transform.FindChild("Label").GetComponent<UILabel>().text = format;
				}
				
				// Every table entry gets its own item row, added after its group's header so it
				// appears below it.
				item_1 = NGUITools.AddChild(g, itemPrefab_1);
				
				if (item_1 != null)
				{				
					item_1.transform.FindChild("item").GetComponent<UISprite>().spriteName = icon_sprite;
					item_1.transform.FindChild("item").GetComponent<UISprite>().MakePixelPerfect();
					// The sprite is first set to its native size, then scaled by VECTOR_04.
					item_1.transform.FindChild("item").GetComponent<UISprite>().transform.localScale = DefineClass.VECTOR_04;

					//쿠폰의 이름 변경.
					if((ServerCommon.RewardType)List_rankReward[i].rewardtype == ServerCommon.RewardType.Opcoupon)
					{
						// The name depends on the reward type. Opcoupon uses the group name whose
						// gidx equals v1, and Coupon uses the names of the row whose uidx equals
						// v1. Coin formats mainlobby 230 with v1, and every other type formats
						// popupCS 18 with v1.
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = TableManagerCS.instance.OptionalCouponTable.couponGroupList.Find((row) => { return row.gidx == List_rankReward[i].v1; }).name;
					}
					//랜덤 쿠폰 이름 변경.
					else if((ServerCommon.RewardType)List_rankReward[i].rewardtype == ServerCommon.RewardType.Coupon)
					{
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = TableManagerCS.instance.RandomCouponTable.couponlist.Find((row) => { return row.uidx == List_rankReward[i].v1; }).names;
					}
					//코인
					else if((ServerCommon.RewardType)List_rankReward[i].rewardtype == ServerCommon.RewardType.Coin)
					{
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 230, List_rankReward[i].v1);
					}
					else
					{
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 18, List_rankReward[i].v1);
					}												
				}
			}
		}

		// Right_top holds the rank reward button, and Right_bottom holds slots 1 and 2 for the two
		// cheer rewards.
		GameObject Top = SetInfo.transform.FindChild("Right_top").gameObject;
		GameObject Bottom = SetInfo.transform.FindChild("Right_bottom").gameObject;

		// A click handler is added only when the matching flag is set. Otherwise the "un" overlay
		// and no_reward are shown, Sprite1 and Label1 are hidden, and this method attaches no
		// handler.
		if(RewardInfo.bRankRwd)
			EventDelegate.Add(Top.transform.FindChild("btn").GetComponent<UIButton>().onClick, delegate ()
	    	{
           		// The coroutine is started with the clicked button and runs until its first yield.
           		// Then TopDlg is called right away, without waiting for the coroutine to finish.
           		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current, null));
				TopDlg();
	    	});
		else
		{
			Top.transform.FindChild("btn/un").gameObject.SetActive(true);
			Top.transform.FindChild("Sprite1").gameObject.SetActive(false);
			Top.transform.FindChild("Label1").gameObject.SetActive(false);
			Top.transform.FindChild("no_reward").gameObject.SetActive(true);
		}

		// Slot 1 of the bottom area follows bCheerRwd and calls BottomLeftDlg, using the same
		// pattern as the top button.
		if(RewardInfo.bCheerRwd)
			EventDelegate.Add(Bottom.transform.FindChild("1/btn").GetComponent<UIButton>().onClick, delegate ()
	    	{
           		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current, null));
				BottomLeftDlg();
	    	});
		else
		{
			Bottom.transform.FindChild("1/btn/un").gameObject.SetActive(true);
			Bottom.transform.FindChild("1/Sprite1").gameObject.SetActive(false);
			Bottom.transform.FindChild("1/Label1").gameObject.SetActive(false);
			Bottom.transform.FindChild("1/no_reward").gameObject.SetActive(true);
		}

		// Slot 2 follows bCheerRankRwd and calls BottomRightDlg.
		if(RewardInfo.bCheerRankRwd)
			EventDelegate.Add(Bottom.transform.FindChild("2/btn").GetComponent<UIButton>().onClick, delegate ()
	    	{
           		ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current, null));
				BottomRightDlg();
	    	});
		else
		{
			Bottom.transform.FindChild("2/btn/un").gameObject.SetActive(true);
			Bottom.transform.FindChild("2/Sprite1").gameObject.SetActive(false);
			Bottom.transform.FindChild("2/Label1").gameObject.SetActive(false);
			Bottom.transform.FindChild("2/no_reward").gameObject.SetActive(true);
		}
	}

	//아레나 내전 리워드 정보 popup
	public void SetArenaTourmentRewardInfoPopup(int _Gold)
	{
		// Uses the same depth, delegate reset and registration order as the rank reward popup.
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5.0f);
		
		Btn1Dlg = null;
		Btn2Dlg = null;
		
		PopupManager.instance.RemoveSmallPops();
		
		PopupManager.CurrentPops.Add(this);
        PopupManager.instance.BeforePopupHoldSortCamera();

		string icon_sprite = string.Empty;
		
		//Cheerrankreward
		List<Cheerrankreward> List_cheerReward = TableManagerCS.instance.ArenatournamentTable.cheerrankreward;
		// Fills the right board's grid instead of the left one.
		GameObject g = transform.FindChild("Camera/Anchor/Panel/board/Right/Scroll View/Grid").gameObject;
		GameObject itemPrefab = Resmanager.Load<GameObject>("UI/ListItem/New_ArenaTournamentRewardTopList", "prefab");
		GameObject itemPrefab_1 = Resmanager.Load<GameObject>("UI/ListItem/New_ArenaTournamentRewardList", "prefab");
		
		GameObject item = null;
		GameObject item_1 = null;
		
		// The gold amount is formatted with Arena 317 and shown in ItemName before the list is
		// built.
		ItemName.text = SSLocalization.Format("Arena" , 317, _Gold.ToString());
		
		// Uses the same grouping as the rank list. For example, cheer entries with rankidx 1, 2, 2
		// give header 1, item, header 2, item, item.
		for (int i = 0; i < List_cheerReward.Count; i++)
		{
			if (i <= 0)
			{
				item = NGUITools.AddChild(g, itemPrefab);
			}
			else if (List_cheerReward[i].rankidx != List_cheerReward[i - 1].rankidx)
			{
				item = NGUITools.AddChild(g, itemPrefab);
			}
			
			if (item != null)
			{
				icon_sprite = TableManagerCS.instance.FindIconName((ServerCommon.RewardType)List_cheerReward[i].rewardtype, List_cheerReward[i].v1, List_cheerReward[i].v2, List_cheerReward[i].v3);
				
				//이미지 변경.
				if((ServerCommon.RewardType)List_cheerReward[i].rewardtype == ServerCommon.RewardType.Coupon)
				{
					// As in the rank list, Coupon icons come from the RandomCouponTable row whose
					// uidx equals v1.
					icon_sprite = TableManagerCS.instance.RandomCouponTable.couponlist.Find((row) => { return row.uidx == List_cheerReward[i].v1; }).g_index;
				}
				
				if(List_cheerReward[i].rankidx < 4)
				{
					if (List_cheerReward[i].rankidx == 1)
					{
						item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(255, 231, 86, 255);
						item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(255, 231, 86, 255);
					}
					else if (List_cheerReward[i].rankidx == 2)
					{
						item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(255, 255, 255, 255);
						item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(255, 255, 255, 255);
					}
					else if (List_cheerReward[i].rankidx == 3)
					{
						item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(184, 137, 77, 255);
						item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(184, 137, 77, 255);
					}
				
					//sprite와 label 변경.
					item.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("Arena" , 296, List_cheerReward[i].rankidx);
				}
				else
				{
					item.transform.FindChild("Sprite1").GetComponent<UISprite>().color = DefineClass.getColor(137, 137, 137, 255);
					item.transform.FindChild("Sprite2").GetComponent<UISprite>().color = DefineClass.getColor(137, 137, 137, 255);
					
					// Uses the same countdown key as the rank list, so rankidx 5 looks up Arena
					// 207 before formatting with 297.
					string format = SSLocalization.Format("Arena" , 297, SSLocalization.Format("Arena" , 208 - (List_cheerReward[i].rankidx - 4)));
					format = format.Replace("[b]", string.Empty);
					format = format.Replace("[/b]", string.Empty);
					item.transform.FindChild("Label").GetComponent<UILabel>().text = format;
				}
				
				item_1 = NGUITools.AddChild(g, itemPrefab_1);
				
				if (item_1 != null)
				{				
					item_1.transform.FindChild("item").GetComponent<UISprite>().spriteName = icon_sprite;
					item_1.transform.FindChild("item").GetComponent<UISprite>().MakePixelPerfect();
					item_1.transform.FindChild("item").GetComponent<UISprite>().transform.localScale = DefineClass.VECTOR_04;

					//쿠폰의 이름 변경.
					if((ServerCommon.RewardType)List_cheerReward[i].rewardtype == ServerCommon.RewardType.Opcoupon)
					{
						// The name rules match the rank list: optional coupon group, random
						// coupon, coin amount, then the generic popupCS 18 format.
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = TableManagerCS.instance.OptionalCouponTable.couponGroupList.Find((row) => { return row.gidx == List_cheerReward[i].v1; }).name;
					}
					//랜덤 쿠폰 이름 변경.
					else if((ServerCommon.RewardType)List_cheerReward[i].rewardtype == ServerCommon.RewardType.Coupon)
					{
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = TableManagerCS.instance.RandomCouponTable.couponlist.Find((row) => { return row.uidx == List_cheerReward[i].v1; }).names;
					}
					//코인
					else if((ServerCommon.RewardType)List_cheerReward[i].rewardtype == ServerCommon.RewardType.Coin)
					{
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 230, List_cheerReward[i].v1);
					}
					else
					{
						item_1.transform.FindChild("item_name").GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 18, List_cheerReward[i].v1);
					}												
				}
			}
		}
	}
}
