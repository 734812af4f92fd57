/*
 * Shows the reward from a single store purchase, whether gold, points, a hero or equipment, along
 * with the price or free label for buying again. Init calls setUI, which reads the product, the
 * shop row, the reward and the free flag from the store screen and fills the view at once. When
 * the product has a free cooldown, Update checks the store's restricted product list every frame.
 * It switches the price to the free label the first time the remaining seconds reach zero.
 * SetRePurchaseUI refills the view for a repeat purchase.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupShopResultItem : MonoBehaviour {
	
	public UILabel ValueLabel;
	public UISprite ItemImg;
	
	public GameObject HeroObj;
	public IconManage HeroIconManage;
	
	public GameObject EquipObj;
	public IconManage EquipIconManage;
	
	public GameObject[] GradeEffectObjs;
	
	public UILabel PriceValueLabel;
	public UISprite PriceIconImg;
	public GameObject SaleObj;
	public UILabel SaleValueLabel;
	public UILabel FreeValueLabel;
	
	private Popup popup;
	
	private RewardValueDesc desc;
	private RenewalStoreUI.ProductInfo info;
	
	private ShopExTable.EquipInfo equipShopInfo = new ShopExTable.EquipInfo();
	
	private bool bFree;
	/// <summary>
	/// Set when the shop table row has a positive free cooldown; it enables the per-frame check in
	/// Update.
	/// </summary>
	private bool bHaveFreeTime;
	/// <summary>
	/// Set once the free label is shown, so the switch happens only once per setUI.
	/// </summary>
	private bool bCheckFreeTime;
	
	private UIController _uiContoller;
    private RenewalStoreUI _uiStore;
	
	private void Awake()
	{
		_uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
        _uiStore = _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
	}
	
	private void Update()
	{
		if(bHaveFreeTime == true)
		{
			ServerCommon.RenewShop.ShopRestrictProductInfo productInfo = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == info.pIdx);
			if(productInfo != null)
			{					
			    // A product missing from the restricted list, or one with time remaining, keeps
			    // its normal price.
			    if(productInfo.remainsec <= 0)
				{
					if(bCheckFreeTime)
						return;
					
					setRePurchaseFreePrice();
				}
			}
		}
	}
	
	public void Init(Popup _popup)
	{
		popup = _popup;
		
		setUI();
	}

	private void setUI()
	{
		info = _uiStore.GetProductInfo();
		
		equipShopInfo = TableManagerCS.instance.ShopExTable.equip.Find(row => row.pIdx == info.pIdx);
		
		desc = _uiStore.PopupShopResultItem_RewardDesc;
		bFree = _uiStore.bPopupShopResultItem_Free;
		
		bHaveFreeTime = false;
		if(equipShopInfo != null && equipShopInfo.freeCoolTimeMins > 0)
			bHaveFreeTime = true;
		// Reset here so a repeat purchase can show the free label again.
		bCheckFreeTime = false;
		
		setShopResultItem();
	}
	
	private void setShopResultItem()
	{
		ValueLabel.gameObject.SetActive(true);
		ItemImg.gameObject.SetActive(false);
		HeroObj.SetActive(false);
		EquipObj.SetActive(false);
		
		// eEffect.Max is 2, so GradeEffectObjs needs at least two entries.
		for(int i=0; i<(int)eEffect.Max; i++)
		GradeEffectObjs[i].SetActive(false);

		setPrice();
		
		SoundPlay.instance.Play(SOUND_LIST.PICK_ITEM_REWARD, SOUND_TYPE.EFFECT_TYPE);
		
		// Gold, points and heroes use the lower effect. Only equipment at or above
		// StoreResultItemEffectEquipGrade gets the higher one.
		switch (desc.type)
		{
		case ServerCommon.RewardType.Gold:
			ItemImg.spriteName = TableManagerCS.instance.FindIconName(desc, false);
			ItemImg.MakePixelPerfect();
			ItemImg.gameObject.SetActive(true);
			// v1 is the amount for gold and points, but the hero or equipment index in the other
			// cases.
			ValueLabel.text = string.Format(SSLocalization.Get(LocalFile.Shop, 22), desc.v1);
			GradeEffectObjs[(int)eEffect.Grade_1_4_Type].SetActive(true);
			break;
		case ServerCommon.RewardType.DPlayPoint:
			ItemImg.spriteName = TableManagerCS.instance.FindIconName(desc, false);
			ItemImg.MakePixelPerfect();
			ItemImg.gameObject.SetActive(true);
			ValueLabel.text = string.Format(SSLocalization.Get(LocalFile.Shop, 23), desc.v1);
			GradeEffectObjs[(int)eEffect.Grade_1_4_Type].SetActive(true);
			break;
		case ServerCommon.RewardType.Hero:
			ValueLabel.gameObject.SetActive(false);
			
			HeroIconManage.Init();
			HeroIconManage.SetLabel(desc.v1 , 0, 0, 0, 0, false, null);
			HeroObj.SetActive(true);
			
			GradeEffectObjs[(int)eEffect.Grade_1_4_Type].SetActive(true);
			break;
		case ServerCommon.RewardType.Equip:
			// The equipment index must exist in EquipItemTable, because its name and grade are
			// read without a check.
			ServerCommon.DataTables.EquipItemAbility equipItemBase = TableManagerCS.instance.EquipItemTable.FindAbility(desc.v1);
			
			ValueLabel.text = equipItemBase.names;
			
			EquipIconManage.SetEquipIcon(desc.v1);
			EquipObj.SetActive(true);
			
			
			if(equipItemBase.grade >= GameConstraints.StoreResultItemEffectEquipGrade)
			{
				GradeEffectObjs[(int)eEffect.Grade_5_6_Type].SetActive(true);
			}
			else
			{
				GradeEffectObjs[(int)eEffect.Grade_1_4_Type].SetActive(true);
			}
			
			break;
		}
		
		ManagerCS.instance.RenewalGuideQuestUpdate();
		ManagerCS.instance.MissionNoticePopup();
	}
	
	private void setRePurchaseFreePrice()
	{
		bCheckFreeTime = true;
		PriceValueLabel.gameObject.SetActive(false);
		SaleObj.SetActive(false);
		
		FreeValueLabel.text = string.Format("[b]{0}", SSLocalization.Format(LocalFile.Shop, 59));
		FreeValueLabel.gameObject.SetActive(true);
	}
	
	private void setPrice()
	{
		FreeValueLabel.gameObject.SetActive(false);
		
		if(bFree == true)
		{
			PriceValueLabel.gameObject.SetActive(false);
			SaleObj.SetActive(false);
		}
		else
		{
			int _cost = 0;
			
			// A positive discount uses the sale price and shows the sale badge; otherwise the base
			// spend value is shown.
			if(info.dcpercent > 0)
			{
				_cost = info.salesSpendValue;
				SaleObj.SetActive(true);
			}
			else
			{
				_cost = info.spend_v1;
				SaleObj.SetActive(false);
			}
			
			PriceValueLabel.text = string.Format("{0}", _cost);
			PriceValueLabel.gameObject.SetActive(true);
			PriceIconImg.spriteName = TableManagerCS.instance.FindIconName(info.SpendType);
			PriceIconImg.MakePixelPerfect();
			// The discount text is set here, but the label itself is not toggled.
			SaleValueLabel.text = SSLocalization.Format(LocalFile.Shop, 316, new object[]{info.dcpercent});
		}
	}

	private enum eEffect
	{
		Grade_1_4_Type = 0, 
	    Grade_5_6_Type,
	    
	    Max
	};
	
	public void SetRePurchaseUI()
	{
		setUI();
	}
	
	public void SelectRePurchaseBtn()
	{
		_uiStore.Popup_WaitTime = 0.0f;
		_uiStore.ReceivePacket(info.FunType);
	}
	
	
	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
