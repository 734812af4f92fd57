/*
 * Fills one popup's shared slot fields (SetItemPos, MakeMaterialRes, SubText, ItemToolTips,
 * PopupText, SetInfo) with content for one popup kind, and handles its buttons. The kinds are
 * rewards, hero and pet fusion, enchant and evolution confirmations, level-up notices, event sale
 * offers and guild visits. Each Set method assumes the prefab wires those slots the way it indexes
 * them, so a method only works on the prefab built for it. The reward and level-up setups also
 * stack the popup: they push it back in z by the count of open popups, add it to
 * PopupManager.CurrentPops and call SortCamera. The Press methods run the stored Btn1Dlg or
 * Btn2Dlg delegate first, then remove the popup unless a flag or the popup type keeps it open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ServerCommon.DataTables;
using ServerCommon;
using ServerCommon.CashProduct;
using ServerCommon.Guild;
using ServerCommon.Pets;

public partial class Popup : MonoBehaviour {

	/// <summary>
	/// Branches on six reward types and leaves every slot untouched for any other type, though the
	/// popup is still registered. Slot roles: 0 heading label, 1 icon texture, 2 name or amount
	/// label, 3 grade star sprite, 4 background sprite.
	/// </summary>
	public void SetGetRewardPopup(ServerCommon.RewardValueDesc reward)
	{		
		// Depth grows with the stack: with two popups already open, z = (2 + 1) * -5 = -15, five
		// units past the previous popup.
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		_PType = PopupType.GETREWARD;

		// v1 is a table index for Hero, Equip and RandomCoupon, but a plain amount for Gold, Gems
		// and DPlayPoint, where it is only fed into the localized text.
		int idx = reward.v1;

		//보상
		if(reward.type == ServerCommon.RewardType.Hero)
		{
			SetItemPos[0].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 47);

			// The hero's icon resource name comes from the hero table entry at idx.
			SetItemPos[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(idx));
			SetItemPos[2].GetComponent<UILabel>().text = TableManagerCS.instance.HeroTable.GetHeroName(idx);

			// Grade picks both the star sprite and, further down, the background tint for slot 4.
			int heroGrade = TableManagerCS.instance.HeroTable.GetGrade(idx);
			SetItemPos[3].GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, heroGrade);
			// MakePixelPerfect resets the sprite to its native size, so the shared scale has to be
			// applied after it.
			SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
			SetItemPos[3].transform.localScale = DefineClass.VECTOR_06;

			SetItemPos[4].GetComponent<UISprite>().color = DefineClass.getHeroBackColor(heroGrade);

			PopupText.text = SSLocalization.Format("popupCS", 19);

		}
		else if(reward.type == ServerCommon.RewardType.Equip)
		{
			SetItemPos[0].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 58);
			
			// The equip row is looked up three times with the same idx, for icon, name and grade.
			SetItemPos[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.EquipItemTable.FindAbility(idx).g_index);
			SetItemPos[2].GetComponent<UILabel>().text = TableManagerCS.instance.EquipItemTable.FindAbility(idx).names;
			int itemGrade = TableManagerCS.instance.EquipItemTable.FindAbility(idx).grade;
			SetItemPos[3].GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, itemGrade);
			SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
			SetItemPos[3].transform.localScale = DefineClass.VECTOR_06;

			SetItemPos[4].GetComponent<UISprite>().color = DefineClass.getEquipBackColor(itemGrade);

			PopupText.text = SSLocalization.Format("popupCS", 20);
		}
		else if(reward.type == ServerCommon.RewardType.Gold)
		{
			SetItemPos[0].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 59);
			
			// Currency rewards move the icon up to local (0, 24, 0) and centre the amount label,
			// since they have no grade stars.
			SetItemPos[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "gold_e_i");
			SetItemPos[1].transform.localPosition = new Vector3(0f, 24f, 0f);

			// The amount is inserted into the localized format, so v1 = 500 shows 500 in the
			// label.
			SetItemPos[2].GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 21, idx);
			SetItemPos[2].transform.localPosition = Vector3.zero;

			// Currency and coupon rewards hide the star slot and use the default background color.
			SetItemPos[3].SetActive(false);

			SetItemPos[4].GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

			PopupText.text = SSLocalization.Format("popupCS", 22);

		}else if(reward.type == ServerCommon.RewardType.Gems)
		{
			SetItemPos[0].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 60);
			
			SetItemPos[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "dia_e_i");
			SetItemPos[1].transform.localPosition = new Vector3(0f, 24f, 0f);

			SetItemPos[2].GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 23, idx);
			SetItemPos[2].transform.localPosition = Vector3.zero;

			SetItemPos[3].SetActive(false);

			SetItemPos[4].GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

			PopupText.text = SSLocalization.Format("popupCS", 22);
			
		}else if(reward.type == ServerCommon.RewardType.DPlayPoint)
		{
			SetItemPos[0].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 61);
			
			SetItemPos[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "key_e_i");
			SetItemPos[1].transform.localPosition = new Vector3(0f, 24f, 0f);
			
			SetItemPos[2].GetComponent<UILabel>().text = SSLocalization.Format("popupCS", 24, idx);
			SetItemPos[2].transform.localPosition = Vector3.zero;
			
			SetItemPos[3].SetActive(false);

			SetItemPos[4].GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

			PopupText.text = SSLocalization.Format("popupCS", 22);
			
		}else if(reward.type == ServerCommon.RewardType.RandomCoupon)
		{
			SetItemPos[0].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 49);

			// The coupon row is the first whose uidx equals v1; icon and name come from that row,
			// searched twice.
			string iconIndex = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == idx).g_index;
			SetItemPos[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconIndex);
			
			SetItemPos[2].GetComponent<UILabel>().text = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == idx).names;
			SetItemPos[2].transform.localPosition = Vector3.zero;

			SetItemPos[3].SetActive(false);

			SetItemPos[4].GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

			PopupText.text = SSLocalization.Format("popupCS", 25);
		}

		// Registration and camera sorting come after all content is set, and only this reward path
		// and the level-up path do it here.
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Shows the two heroes to be fused and the fusion cost; the cost is only computed when bsuper
	/// is true.
	/// </summary>
	public void SetFusionReady(ServerCommon.HeroCompanion _left, ServerCommon.HeroCompanion _right, bool bsuper = false)
	{
		// left icon
		GameObject leftIcon = NGUITools.AddChild(SetItemPos[0], ManagerCS.instance.IconHero);
		leftIcon.GetComponent<NewIconManage>().SetHero(_left, 0.8f);
		leftIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		// With its collider off, the NGUI button counts as disabled, so the disabled tint is set
		// to white to keep the icon untinted.
		leftIcon.GetComponent<BoxCollider>().enabled = false;
		leftIcon.GetComponent<UIButton>().disabledColor = Color.white;

		// The left hero's marker appears only when any of wpnidx, amridx or asr1idx is nonzero and
		// bsuper is false.
		if(_left.wpnidx() != 0 || _left.amridx() != 0 || _left.asr1idx() != 0)
		{	
			if(!bsuper)
			{
				MakeMaterialRes[0].SetActive(true);
			}
		}

		//right icon
		GameObject rightIcon = NGUITools.AddChild(SetItemPos[1], ManagerCS.instance.IconHero);
		rightIcon.GetComponent<NewIconManage>().SetHero(_right, 0.8f);
		rightIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		rightIcon.GetComponent<BoxCollider>().enabled = false;
		rightIcon.GetComponent<UIButton>().disabledColor = Color.white;

		// The right hero's marker ignores bsuper and depends only on its own three indices.
		if(_right.wpnidx() != 0 || _right.amridx() != 0 || _right.asr1idx() != 0)
		{
			MakeMaterialRes[1].SetActive(true);
		}

		//cost
		int iPrice = 0;
		// The base price comes from the hero table for the left hero's idx and entStep, written
		// into iPrice by ref.
		TableManagerCS.instance.HeroTable.GetNeedSuperEnchantPrice(_left.idx, _left.entStep, ref iPrice);

		int iNeedGold = 0;

		// Outside super mode no discount lookup happens and iNeedGold stays 0, so the label ends
		// up as "[b]0".
		if(bsuper)
		{
			ManagerCS.instance.SetDiscountEventInfo(ServerCommon.DiscountCategory.HERO, ServerCommon.PacketType.SuperEnchantingHeroRequestParameter, false);
			ManagerCS.instance.SetDiscountEventTooltip(transform.FindChild ("Camera/Anchor/Panel/Sprite (pop-up-frame)/discount").gameObject, false);
			iNeedGold = ManagerCS.instance.GetDiscountPrice(iPrice);
			ManagerCS.instance.SetDiscountEventLabel(PopupText, iNeedGold, iPrice);
		}

		if(PopupText != null)
		{
			// The leading [b] is NGUI bold markup before the amount.
			PopupText.text = "[b]" + iNeedGold;
		}
	}

	/// <summary>
	/// Same two non-interactive hero icons as fusion, without material markers, plus the maximum
	/// special enchant level and a discounted cost.
	/// </summary>
	public void SetSpecialEnchantReady(ServerCommon.HeroCompanion _left, ServerCommon.HeroCompanion _right)
	{			
		// left icon
		GameObject leftIcon = NGUITools.AddChild(SetItemPos[0], ManagerCS.instance.IconHero);
		leftIcon.GetComponent<NewIconManage>().SetHero(_left, 0.8f);
		leftIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		leftIcon.GetComponent<BoxCollider>().enabled = false;
		leftIcon.GetComponent<UIButton>().disabledColor = Color.white;

		
		//right icon
		GameObject rightIcon = NGUITools.AddChild(SetItemPos[1], ManagerCS.instance.IconHero);
		rightIcon.GetComponent<NewIconManage>().SetHero(_right, 0.8f);
		rightIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		rightIcon.GetComponent<BoxCollider>().enabled = false;
		rightIcon.GetComponent<UIButton>().disabledColor = Color.white;

		// Guarded because the prefab may have no SubText entries or an unset first one.
		if(SubText.Length > 0 && SubText[0] != null){
			SubText[0].text = SSLocalization.Format("heroUpgrade", 65, TableManagerCS.instance.SpecialEnchantingTable.GetMaxEnchantLevel());
		}

		//cost
		int iPrice = 0;
		// The cost is for the step after the left hero's current specialStep; with no such row the
		// price stays 0.
		ServerCommon.DataTables.SpecialEnchantingTable.SpecialEnchantStat pStat = TableManagerCS.instance.SpecialEnchantingTable.GetNextEnchantStat(_left.specialStep);
		if(pStat != null)
		{
			iPrice = pStat.spendgold;
		}
		int iNeedGold = 0;
		// Discount info is set up for the special enchant request before the discounted price is
		// read.
		ManagerCS.instance.SetDiscountEventInfo(ServerCommon.DiscountCategory.HERO, ServerCommon.PacketType.SpecialEnchantingHeroRequestParameter, false);
		ManagerCS.instance.SetDiscountEventTooltip(transform.FindChild ("Camera/Anchor/Panel/Sprite (pop-up-frame)/discount").gameObject, false);
		iNeedGold = ManagerCS.instance.GetDiscountPrice(iPrice);
		ManagerCS.instance.SetDiscountEventLabel(PopupText, iNeedGold, iPrice);
		if(PopupText != null)
		{
			PopupText.text = "[b]" + iNeedGold;
		}
	}

	/// <summary>
	/// Shows the two source heroes, a preview of the hero they evolve into, the evolution cost and
	/// the daily usage limit.
	/// </summary>
	public void SetEvolutionReady(ServerCommon.HeroCompanion _left, ServerCommon.HeroCompanion _right)
	{	
		// left icon
		GameObject leftIcon = NGUITools.AddChild(SetItemPos[0], ManagerCS.instance.IconHero);
		leftIcon.GetComponent<NewIconManage>().SetHero(_left, 0.8f);
		leftIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		leftIcon.GetComponent<BoxCollider>().enabled = false;
		leftIcon.GetComponent<UIButton>().disabledColor = Color.white;
		
		if(_left.wpnidx() != 0 || _left.amridx() != 0 || _left.asr1idx() != 0)
		{
			MakeMaterialRes[0].SetActive(true);
		}
		
		//right icon
		GameObject rightIcon = NGUITools.AddChild(SetItemPos[1], ManagerCS.instance.IconHero);
		rightIcon.GetComponent<NewIconManage>().SetHero(_right, 0.8f);
		rightIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		rightIcon.GetComponent<BoxCollider>().enabled = false;
		rightIcon.GetComponent<UIButton>().disabledColor = Color.white;

		if(_right.wpnidx() != 0 || _right.amridx() != 0 || _right.asr1idx() != 0)
		{
			MakeMaterialRes[1].SetActive(true);
		}
		
		//next icon
		ServerCommon.DataTables.Evolution pEvolutionData = TableManagerCS.instance.HeroFusionTable.Evolution.Find(row => row.heroidx == _left.idx);
		if(pEvolutionData != null){
			// The preview is a fresh companion at level 1 and entStep 0, drawn on the icon already
			// living in slot 2 rather than a spawned one.
			ServerCommon.HeroCompanion pNextHeroCom = new ServerCommon.HeroCompanion();
			pNextHeroCom.idx     = pEvolutionData.nextheroidx;
			pNextHeroCom.lv      = 1;
			pNextHeroCom.entStep = 0;
			SetItemPos[2].GetComponent<NewIconManage>().SetHero(pNextHeroCom, 0.8f);
			SetItemPos[2].GetComponent<NewIconManage>().SetState(IconState.None);
			SetItemPos[2].GetComponent<BoxCollider>().enabled = false;
			SetItemPos[2].GetComponent<UIButton>().disabledColor = Color.white;
			HeroBases pHeroBaseData = TableManagerCS.instance.HeroTable.FindHeroBase(_left.idx);
			// Only types 3, 5 and 22 map to a currency sprite; any other value leaves slot 3's
			// sprite unchanged.
			if(pEvolutionData.evolutionprice_type == 3)
			{
				//gold
				SetItemPos[3].GetComponent<UISprite>().spriteName = "top_gold";
				SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
			}else if(pEvolutionData.evolutionprice_type == 5)
			{
				//dia
				SetItemPos[3].GetComponent<UISprite>().spriteName = "top_dia";
				SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
			}else if(pEvolutionData.evolutionprice_type == 22)
			{
				//dplay
				SetItemPos[3].GetComponent<UISprite>().spriteName = "top_ruby";
				SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
			}

			// The discount is applied to evolutionprice_v1 and the result shown in bold.
			int iPrice = pEvolutionData.evolutionprice_v1;
			int iNeedGold = 0;
			iNeedGold = ManagerCS.instance.GetDiscountPrice(iPrice);
			ManagerCS.instance.SetDiscountEventLabel(PopupText, iNeedGold, iPrice);

			ManagerCS.instance.SetDiscountEventTooltip(transform.FindChild ("Camera/Anchor/Panel/Sprite (pop-up-frame)/discount").gameObject, false);
			if(PopupText != null)
			{
				PopupText.text = "[b]" + iNeedGold;
			}

		}

		// When limit info exists, slot 4 shows the current and maximum counts, for example cur 2
		// and max 5; otherwise slot 4 is hidden.
		ProtocolDailyActiveLimitContext pActiveLimitInfo = ManagerCS.instance.GetActiveLimitInfo(ServerCommon.PacketType.EvolutionHeroRequestParameter);
		if(pActiveLimitInfo != null)
		{
			SetItemPos[4].SetActive(true);
			SetItemPos[4].GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 638, pActiveLimitInfo.cur, pActiveLimitInfo.max);
		}
		else
		{
			SetItemPos[4].SetActive(false);
		}
	}

	/// <summary>
	/// Shows the two pets to fuse, using the hero icon prefab with SetPet; no cost or markers are
	/// set.
	/// </summary>
	public void SetPetFusionReady(ServerCommon.Pets.PetCompanion _left, ServerCommon.Pets.PetCompanion _right, bool bsuper = false)
	{
		// left icon
		GameObject leftIcon = NGUITools.AddChild(SetItemPos[0], ManagerCS.instance.IconHero);
		leftIcon.GetComponent<NewIconManage>().SetPet(_left, 0.8f);
		leftIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		leftIcon.GetComponent<BoxCollider>().enabled = false;
		leftIcon.GetComponent<UIButton>().disabledColor = Color.white;
		
		//right icon
		GameObject rightIcon = NGUITools.AddChild(SetItemPos[1], ManagerCS.instance.IconHero);
		rightIcon.GetComponent<NewIconManage>().SetPet(_right, 0.8f);
		rightIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		rightIcon.GetComponent<BoxCollider>().enabled = false;
		rightIcon.GetComponent<UIButton>().disabledColor = Color.white;
	}

	/// <summary>
	/// Shows the two source pets, the pet they evolve into and the evolution cost from the grade
	/// rule.
	/// </summary>
	public void SetPetEvolutionReady(ServerCommon.Pets.PetCompanion _left, ServerCommon.Pets.PetCompanion _right)
	{	
		// The icon prefab is loaded from a resource path here, not taken from ManagerCS.IconHero.
		GameObject tPet = Resmanager.Load("UI/Icon/IconHero", "prefab") as GameObject;

		// left icon
		GameObject leftIcon = NGUITools.AddChild(SetItemPos[0], tPet);
		leftIcon.GetComponent<NewIconManage>().SetPet(_left, 0.8f);
		leftIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		leftIcon.GetComponent<BoxCollider>().enabled = false;
		leftIcon.GetComponent<UIButton>().disabledColor = Color.white;
		
		//right icon
		GameObject rightIcon = NGUITools.AddChild(SetItemPos[1], tPet);
		rightIcon.GetComponent<NewIconManage>().SetPet(_right, 0.8f);
		rightIcon.GetComponent<NewIconManage>().SetState(IconState.None);
		rightIcon.GetComponent<BoxCollider>().enabled = false;
		rightIcon.GetComponent<UIButton>().disabledColor = Color.white;
		
		//nextpetidx icon
		ServerCommon.DataTables.Pets.PetEvolutionInfo pEvolutionData = TableManagerCS.instance.PetFusionTable.evolution.Find(row => row.petidx == _left.idx);
		if(pEvolutionData != null){
			ServerCommon.Pets.PetCompanion petCompa = new ServerCommon.Pets.PetCompanion();
			petCompa.idx = pEvolutionData.nextpetidx;
			petCompa.lv  = 1;
			petCompa.entStep = 0;
			SetItemPos[2].GetComponent<NewIconManage>().SetPet(petCompa, 0.8f);
			SetItemPos[2].GetComponent<NewIconManage>().SetState(IconState.None);
			SetItemPos[2].GetComponent<BoxCollider>().enabled = false;
			SetItemPos[2].GetComponent<UIButton>().disabledColor = Color.white;
			// Price type and amount come from the rule row whose rulegrade equals the left pet's
			// base grade, so both lookups must succeed before slot 3 or the label change.
			ServerCommon.DataTables.Pets.PetPrime pHeroBaseData = TableManagerCS.instance.PetTable.FindPetBase(_left.idx);
			if(pHeroBaseData != null)
			{
				ServerCommon.DataTables.Pets.PetRulesInfo ruleStat = TableManagerCS.instance.PetFusionTable.rules.Find(row => row.rulegrade == pHeroBaseData.grade);
				if(ruleStat != null)
				{
					if(ruleStat.evolutionprice_type == 3)
					{
						//gold
						SetItemPos[3].GetComponent<UISprite>().spriteName = "top_gold";
						SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
					}else if(ruleStat.evolutionprice_type == 5)
					{
						//dia
						SetItemPos[3].GetComponent<UISprite>().spriteName = "top_dia";
						SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
					}else if(ruleStat.evolutionprice_type == 22)
					{
						//dplay
						SetItemPos[3].GetComponent<UISprite>().spriteName = "top_ruby";
						SetItemPos[3].GetComponent<UISprite>().MakePixelPerfect();
					}
					
					// The pet price is shown as it is, with no discount applied.
					int iPrice = ruleStat.evolutionprice_v1;
					if(PopupText != null)
					{
						PopupText.text = "[b]" + iPrice;
					}
				}
			}		
		}
	}

	/// <summary>
	/// Shows the level reached, the gem and key amounts granted and the level's comment, and binds
	/// okdlg to the OK button.
	/// </summary>
	public void SetUserLevelUPPopup(PopupType type, int targetlv, int getdia, int getkey, delegatePopupMessage okdlg)
	{		
		transform.position = new Vector3(transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5f);
		_PType = type;
		
		if(ItemToolTips != null)
		{
			// Labels 0 and 1 show the old and new level, for example targetlv 10 shows 9 and 10.
			ItemToolTips[0].text = (targetlv - 1).ToString();
			ItemToolTips[1].text = targetlv.ToString();

			// A zero gem amount hides label 3 entirely.
			if(getdia == 0)
			{
				ItemToolTips[3].gameObject.SetActive(false);
			}else{
				ItemToolTips[3].text = SSLocalization.Format("popupCS", 26, getdia);
			}

			// With no keys, the gem label takes the key label's position before the key label is
			// hidden, so the remaining line fills the gap.
			if(getkey == 0)
			{
				ItemToolTips[3].transform.localPosition = ItemToolTips[2].transform.localPosition;
				ItemToolTips[2].gameObject.SetActive(false);
			}else{
				ItemToolTips[2].text = SSLocalization.Format("popupCS", 26, getkey);
			}
			// The comment comes from the first level row whose uLv equals targetlv.
			ItemToolTips[4].text = TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == targetlv).comment;
		}

		Btn1Dlg = okdlg;
		// Clearing Btn2Dlg means a cancel press only removes the popup.
		Btn2Dlg = null;

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
		SoundPlay.instance.Play(95, SOUND_TYPE.EFFECT_TYPE);
	}

	/// <summary>
	/// Fills an event sale popup with validity and remaining count for count-limited sales, wires
	/// the close button and prints store prices per product.
	/// </summary>
	public void SetEventPackagePopup(List<ServerCommon.CashProduct.EventCashProductDesc> productlist, ServerCommon.CashProduct.EventCashProductSaleDesc desc)
	{
		string strCount = string.Empty;
		TimeSpan tTimeSpan = new TimeSpan();
		// Only these two sale types get a count and a timer; for others strCount stays empty and
		// both SubText labels stay hidden.
		if(desc.types == ServerCommon.CashProduct.EventCashProductSaleType.ItemBuyCountLimit ||
		   desc.types == ServerCommon.CashProduct.EventCashProductSaleType.TotalBuyCountLimit_3Way)
		{
			// The remaining count is buymax minus my_buycnt, for example 3 - 1 = 2.
			strCount = SSLocalization.Format("popupCS", 27, desc.buymax - desc.my_buycnt);

			// Seconds are split into days, hours and minutes: 90061 seconds gives 1 day, 1 hour
			// and 1 minute.
			tTimeSpan = new TimeSpan(0, 0, 0, desc.remaintimesec);
			var updateTimer = gameObject.AddComponent<UpdateTimer>();
			updateTimer.CoolTime = desc.remaintimesec;
			updateTimer.TimeLabel = SubText[0];
		}

		// Both labels are hidden first and reshown only when a count string was built.
		SubText[0].gameObject.SetActive(false);
		SubText[1].gameObject.SetActive(false);

		if(!string.IsNullOrEmpty(strCount))
		{
			SubText[0].gameObject.SetActive(true);
			SubText[1].gameObject.SetActive(true);

			string strDis = string.Empty;
			strDis = SSLocalization.Format("popupCS", 29, tTimeSpan.Days, tTimeSpan.Hours, tTimeSpan.Minutes);
			SubText[0].text = strDis; //Validity Period
			SubText[1].text = strCount; //Purchaseable Count
		}

		// When the lobby UI component is missing, the method logs and returns before the close
		// button and prices are set.
		LobbyUI pLobbyUI = GameObject.Find("UIObject").GetComponent<UIController>().MainLobbyObj.GetComponent<LobbyUI>();
		if(pLobbyUI == null)
		{
			Debug.Log("Not lobby");
			return;
		}

		for(int i = 0; i < MakeMaterialRes[0].transform.childCount-1; i++)
		{
			if(MakeMaterialRes[0].transform.FindChild((i+1).ToString()).GetComponent<UIButton>() != null)
			{
			}
		}
		// Clicking close unloads the texture shown on the img object beside MakeMaterialRes[0].
		EventDelegate.Add(MakeMaterialRes[0].transform.FindChild("close").GetComponent<UIButton>().onClick, () => { Resources.UnloadAsset(MakeMaterialRes[0].transform.parent.FindChild("img").GetComponent<UITexture>().mainTexture); });

		SetInfo.transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("EventPackage", 8);
		SetInfo.transform.FindChild("time").GetComponent<UILabel>().text = SSLocalization.Format("EventPackage", 35);
		// Product i writes into slot i, so SetItemPos needs at least as many entries as
		// productlist; element 1 of the InAppList entry is shown as the price, and products not in
		// the list keep the prefab text.
		for(int i = 0; i < productlist.Count; i++)
		{
			string[] strLoad;
			string strProductKey = productlist[i].productid;
			if(ApplicationData.InAppList.TryGetValue(strProductKey, out strLoad))
			{
				SetItemPos[i].transform.FindChild("price1").GetComponent<UILabel>().text = strLoad[1];
			}
		}
	}

	/// <summary>
	/// Starts a timer and duration text when SubText[0] exists, and prints a price only for two
	/// named image layouts.
	/// </summary>
	public void SetEventGuerillaPopup(ServerCommon.CashProduct.EventCashProductDesc info, ServerCommon.CashProduct.EventCashProductSaleDesc desc)
	{
		Debug.Log("desc.imageurl : " + desc.imageurl);
		if(SubText[0] != null)
		{
			var updateTimer = gameObject.AddComponent<UpdateTimer>();
			updateTimer.CoolTime = desc.remaintimesec;
			updateTimer.TimeLabel = SubText[0];
			TimeSpan tTimeSpan = new TimeSpan(0, 0, 0, desc.remaintimesec);
			string strDis = string.Empty;
			strDis = SSLocalization.Format("popupCS", 29, tTimeSpan.Days, tTimeSpan.Hours, tTimeSpan.Minutes);
			SubText[0].text = strDis;
		}
		if(desc.imageurl == "PopupEventGuerillaStore01" || desc.imageurl == "PopupEventGuerillaStore02")
		{
			string strValue = string.Empty;
			string[] strLoad;
			string strProductKey = info.productid;
			// When the product id is not in InAppList, strValue stays empty and the price text is
			// formatted with an empty value.
			if(ApplicationData.InAppList.TryGetValue(strProductKey, out strLoad))
			{
				strValue = strLoad[1];
			}
			SetInfo.transform.FindChild("price").GetComponent<UILabel>().text = SSLocalization.Format("EventPackage", 2, strValue);
		}
	}

	/// <summary>
	/// Loads the sale image named by imageurl into SetInfo's texture and hides SubText[0].
	/// </summary>
	public void SetEventGuerillaPopup2(ServerCommon.CashProduct.EventCashProductSaleDesc desc)
	{
		UITexture pTexture = SetInfo.GetComponent<UITexture>();
		pTexture.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[126].Load(desc.imageurl);

		// When no texture loads, the popup removes itself and returns, so callers should not rely
		// on it still being open.
		if(pTexture.mainTexture == null)
		{
			RemovePop();
			return;
		}

		SubText[0].gameObject.SetActive(false);
	}

	/// <summary>
	/// Same image load and self-removal as SetEventGuerillaPopup2, but it sizes the texture to its
	/// native pixels instead of hiding a label.
	/// </summary>
	public void SetEventGuerillaPopup3(ServerCommon.CashProduct.EventCashProductSaleDesc desc)
	{
		UITexture pTexture = SetInfo.GetComponent<UITexture>();
		pTexture.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[126].Load(desc.imageurl);
		
		if(pTexture.mainTexture == null)
		{
			RemovePop();
			return;
		}

		pTexture.MakePixelPerfect();
	}

	/// <summary>
	/// Only renames this popup's GameObject; no content is set.
	/// </summary>
	public void SetGuildDelegatePopup()
	{
		name = "Popupdelegate";
	}

	/// <summary>
	/// Fills the guild summary, join type and one member row per member, for example 12/30 when 12
	/// of 30 places are taken.
	/// </summary>
	public void SetGuildVisitPopup(ServerCommon.Guild.GetGuildVisibleInfoResultParameter info)
	{
		PopupText.text = info.memberList.Count + "/" + info.guildPrimeInfo.maxMembers;
		
		SetItemPos[0].transform.FindChild("guildname").GetComponent<UILabel>().text = info.guildPrimeInfo.name;
		SetItemPos[0].transform.FindChild("guildmastername").GetComponent<UILabel>().text = info.guildPrimeInfo.gm_nickname;
		// The emblem sprite name is the prefix plus the emblem number, for example guild_emblem3,
		// shrunk to 0.38 after native sizing.
		SetItemPos[0].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "guild_emblem" + info.guildPrimeInfo.emblem;
		SetItemPos[0].transform.FindChild("Sprite").GetComponent<UISprite>().MakePixelPerfect();
		SetItemPos[0].transform.FindChild("Sprite").localScale = new Vector3(0.38f, 0.38f, 1f);
		
		SetItemPos[1].transform.FindChild("name").GetComponent<UILabel>().text = info.guildPrimeInfo.introstr;
		
		// Free join type takes one pair of localized texts; every other join type takes the second
		// pair.
		if(info.guildPrimeInfo.jointype == ServerCommon.Guild.GuildJoinType.Free)
		{
			SetItemPos[2].transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 25);
			SetItemPos[2].transform.FindChild("name").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 110);
		}
		else
		{	
			SetItemPos[2].transform.FindChild("title").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 26);
			SetItemPos[2].transform.FindChild("name").GetComponent<UILabel>().text = SSLocalization.Format("GuildUI", 111);
		}
		
		GameObject memberinfo = (GameObject)Resmanager.Load("UI/ListItem/New_GuildVisitMemberInfo", "prefab");
		GameObject ginfo = null;
		// Each member row is a new child of the scroll grid; the master marker shows only on the
		// row whose accidx equals gm_accidx.
		for(int i = 0; i < info.memberList.Count; i++)
		{
			ginfo = NGUITools.AddChild(SetItemPos[3].transform.FindChild("friendScroll/Grid").gameObject, memberinfo);
			ginfo.transform.FindChild("Lv").GetComponent<UILabel>().text = "Lv" + info.memberList[i].userLv;
			ginfo.transform.FindChild("Name").GetComponent<UILabel>().text = info.memberList[i].nickname;
			ginfo.transform.FindChild("Sprite/Texture").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, TableManagerCS.instance.HeroTable.GetResName(info.memberList[i].leaderHeroIdx));
			
			if(info.guildPrimeInfo.gm_accidx == info.memberList[i].accidx)
			{
				ginfo.transform.FindChild("master").gameObject.SetActive(true);
			}
			else
			{
				ginfo.transform.FindChild("master").gameObject.SetActive(false);
			}
			
			// Each row's button calls VisitFriend on the object named GuildUILobby(Clone), which
			// must exist when this runs.
			ginfo.transform.FindChild("button").GetComponent<UIButton>().onClick.Add(new EventDelegate(GameObject.Find("GuildUILobby(Clone)").GetComponent<GuildUILobby>().VisitFriend));
			
			// The current user's own row has its visit button hidden.
			if(NetworkCS.UserAccount.pid == info.memberList[i].accidx)
			{
				ginfo.transform.FindChild("button").gameObject.SetActive(false);
			}
			// The row is named after the member's accidx.
			ginfo.name = info.memberList[i].accidx.ToString();
		}
	}

	/// <summary>
	/// The OK delegate runs before removal; bDontDestroy keeps the popup open after it.
	/// </summary>
	public void PressOKBtn()
	{
		if (Btn1Dlg != null) 
		{
			Btn1Dlg();
		}

		if (!bDontDestroy)
		{
			RemovePop();
		}

	}

	/// <summary>
	/// Runs the second delegate and always removes the popup, whatever its type.
	/// </summary>
	public void PressOKCLRBtn()
	{
		if (Btn2Dlg != null) 
		{
			Btn2Dlg();
		}

	   RemovePop();

	}

	public void PressCLRBtn()
	{
		if (Btn2Dlg != null) 
		{
			Btn2Dlg();
		}
		// Material, hero material and item sell popups stay open after cancel; all other types are
		// removed.
		if(_PType != PopupType.MATERIALITEM && _PType != PopupType.ITEMSELL && _PType != PopupType.HEROMATERIALITEM)
		{
			RemovePop();
		}
	}
}
