/*
 * Shows the hero won from a single store draw: a 3D model, its name and grade, then the price or
 * free label for buying again. Init calls setUI, which reads the product and the won hero from the
 * store screen, blocks touches, plays a grade sound and sets a flag. The next Update clears that
 * flag and starts the reveal coroutine. The coroutine hides the buttons, waits, builds the model,
 * then shows the price, name and grade and lifts the touch block. SetRePurchaseUI reruns the same
 * sequence for a repeat draw.
 */
using UnityEngine;
using System.Collections;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;

public class PopupShopResultHero : MonoBehaviour {
	
	public UISprite GradeImg;
	public UILabel NameLabel;
	
	public CharModelViewUI CharacterModel;
	
	public GameObject[] EffectObjs;
	
	public UILabel PriceValueLabel;
	public UISprite PriceImg;
	public GameObject SaleObj;
	public UILabel SaleValueLabel;
	public UILabel FreeValueLabel;
	
	private Popup popup;
	
	private HeroCompanion heroCompanion = new HeroCompanion();
	private HeroBases heroBase = new HeroBases();
	
	private RenewalStoreUI.ProductInfo info = new RenewalStoreUI.ProductInfo();
	/// <summary>
	/// These defaults are replaced by setUI; heroShopInfo can become null when the shop table has
	/// no row for the product.
	/// </summary>
	private ShopExTable.HeroInfo heroShopInfo = new ShopExTable.HeroInfo();
	
	private bool bFree;
	/// <summary>
	/// True from setUI until the reveal finishes; while set, both buttons do nothing.
	/// </summary>
	private bool bTouchBlock;
	/// <summary>
	/// Defers building the model to the Update after setUI.
	/// </summary>
	private bool bCharacterLoad;
	
	private UIController _uiContoller;
    private RenewalStoreUI _uiStore;
	
	private void Awake()
	{
		_uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
        _uiStore = _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
	}

	private void Update()
	{
		if(bCharacterLoad == true)
		{
			bCharacterLoad = false;
			ManagerCS.instance.RenewalGuideQuestUpdate();
			setCharacterView();
		}
	}
	
	/// <summary>
	/// Looks up the product's restricted entry, and when its remaining seconds are zero or less
	/// shows the rebuy as free. Despite the name, it runs once per reveal from MakeHeroInfo, not
	/// every frame.
	/// </summary>
	private void UpdateCheckFreeTime ( )
	{  
		ServerCommon.RenewShop.ShopRestrictProductInfo productInfo = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == info.pIdx);
		if(productInfo != null)
		{
			if(productInfo.remainsec <= 0)
			{
				setRePurchaseFreePrice();
			}
		}
	}
	
	public void Init(Popup _popup)
	{
		popup = _popup;
		
		setUI();
	}
	
	private void setCharacterView()
	{
        CharacterModel.DestroyModel();
        // Children are destroyed from the last index down so each index stays valid during the
        // loop.
        for (int i = CharacterModel.CharPosition.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(CharacterModel.CharPosition.transform.GetChild(i).gameObject);
        }

		// Grades up to 4 reveal at once, while higher grades wait 2 seconds. With the half wait
		// inside MakeHeroInfo, a grade 5 hero shows its buttons after about 3 seconds.
		if (heroBase.grade <= 4)
        {
            StartCoroutine(MakeHeroInfo(0f));
        }
        else
        {
            StartCoroutine(MakeHeroInfo(2.0f));
        }
	}
	
	private void setUI()
	{
		info = _uiStore.GetProductInfo();
		
		heroShopInfo = TableManagerCS.instance.ShopExTable.hero.Find(row => row.pIdx == info.pIdx);
		
		heroCompanion = _uiStore.PopupShopResultHero_AddHero;
		heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(heroCompanion.idx);
		
		bFree = _uiStore.bPopupShopResultHero_Free;
		
		bTouchBlock = true;
		
		GradeImg.gameObject.SetActive(false);
		NameLabel.gameObject.SetActive(false);
		// eEffect.Max is 2, so EffectObjs needs at least two entries.
		for(int i=0; i<(int)eEffect.Max; i++)
		EffectObjs[i].SetActive(false);
		
		if(heroBase.grade <= 4)
		{
			SoundPlay.instance.Play(SOUND_LIST.PICK_4STAR_HERO_1, SOUND_TYPE.EFFECT_TYPE);
		}
		else 
		{
			SoundPlay.instance.Play(SOUND_LIST.PICK_5STAR_HERO_1, SOUND_TYPE.EFFECT_TYPE);
			EffectObjs[(int)eEffect.EffectHeroGrade5_6].SetActive(true);
		}
		
		bCharacterLoad = true;
	}
	
	private void setRePurchaseFreePrice()
	{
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
			// spend value is shown. The discount label is set and shown either way.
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
			PriceImg.spriteName = TableManagerCS.instance.FindIconName(info.SpendType);
			PriceImg.MakePixelPerfect();
			
			SaleValueLabel.gameObject.SetActive(true);
			SaleValueLabel.text = SSLocalization.Format(LocalFile.Shop, 316, new object[]{info.dcpercent});
		}
	}
	
	private IEnumerator MakeHeroInfo(float time)
	{
		GameObject CloseBtn = this.transform.FindChild("Camera/Anchor/Panel/top/close").gameObject;
		CloseBtn.SetActive(false);
		SaleObj.SetActive(false);
		FreeValueLabel.gameObject.SetActive(false);
		PriceValueLabel.gameObject.SetActive(false);
		SaleValueLabel.gameObject.SetActive(false);
		
		
		GameObject TitleObj = this.transform.FindChild("3dCamera/Anchor/Panel/title").gameObject;
		TitleObj.SetActive(false);
		
		yield return new WaitForSeconds(time);
		
		CharacterModel.DestroyModel();
		for (int i = CharacterModel.CharPosition.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(CharacterModel.CharPosition.transform.GetChild(i).gameObject);
		}
		
		// Destroy only takes effect at the end of a frame, so waiting one frame lets the old
		// children go before the new model is made.
		yield return null;
		
		CharacterModel.MakeSimpleModel(heroBase.uidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		yield return new WaitForSeconds(time * 0.5f);

		setPrice();
		
		// The free-time check runs only for products with a free cooldown.
		if(heroShopInfo != null && heroShopInfo.freeCoolTimeMins > 0)
			UpdateCheckFreeTime();
		
		CloseBtn.SetActive(true);
		TitleObj.SetActive(true);
		NameLabel.text = heroBase.heroname;
		NameLabel.gameObject.SetActive(true);
		
		GradeImg.gameObject.SetActive(true);
		GradeImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, heroBase.grade);
		GradeImg.MakePixelPerfect();
		
		bTouchBlock = false;
		ManagerCS.instance.MissionNoticePopup();
	}	
	
	private enum eEffect
	{
		EffectHeroGrade1_4 = 0, 
	    EffectHeroGrade5_6,
	    
	    Max
	};
	
	public void SetRePurchaseUI()
	{
		setUI();
	}
	
	public void SelectRePurchaseBtn()
	{
		if(bTouchBlock == true)
			return;
		
		// Repeat draws from this popup use no wait time, unlike the 2 seconds set by the pick
		// popup.
		_uiStore.Popup_WaitTime = 0.0f;
		_uiStore.ReceivePacket(info.FunType);
	}
	
	
	public void SelectCloseBtn()
	{
		if(bTouchBlock == true)
			return;
		
		// During the gem hero draw tutorial the result popup cannot be closed.
		if(TutorialManager.instance.CurrentTutorial == TutorialID.PickRandomHeroByGem)
		   return;
		   
		popup.PressCloseBtn();
	}
}
