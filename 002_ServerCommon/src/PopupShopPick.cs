/*
 * Builds a store draw popup that fills a scrolling grid with sample icons for the product being
 * bought and keeps the grid scrolling left every frame. Awake reads the current product from the
 * store screen, resets its pick count and connection flag, and builds the list. Init then supplies
 * the popup and title. While the store's bShopPurchaseConnect flag is set, Update speeds the
 * scroll up to a cap and leaves the pick effect visible. Once the flag clears, the speed and the
 * effect reset. Both buttons are ignored while that flag is set.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Tutorials;

public class PopupShopPick : MonoBehaviour {
	public UILabel TitleLabel;
	public GameObject PickEffectObj;
	public UIScrollView ScrollView;
	public UIGrid Grid;
	public UIWrapContent WrapContent;
	public float ScrollSpeed;
	public float MaxScrollSpeed;

	private Popup popup;
	/// <summary>
	/// Product chosen on the store screen; its FunType picks which table feeds the grid and which
	/// request the draw button sends.
	/// </summary>
	private RenewalStoreUI.ProductInfo info;
	
    private UIController _uiContoller;
    private RenewalStoreUI _uiStore;

	/// <summary>
	/// Current per-frame scroll step, kept between ScrollSpeed and MaxScrollSpeed by
	/// updateShowPickScroll.
	/// </summary>
	private float scrollMoveSpeed;

    private void Awake()
    {
        _uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
        _uiStore = _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
		
		info = _uiStore.GetProductInfo();
		
		_uiStore.ClearPickCount();
		
		// Starting with the flag cleared lets both buttons respond and keeps the scroll at its
		// base speed.
		_uiStore.bShopPurchaseConnect = (false);
		
		initScrollMoveSpeed();
		
		setShowPickList();
    }
	
	private void Update() 
	{
		updateShowPickScroll();
	}
	
	public void Init(Popup _popup, string _title)
	{
		popup = _popup;
		
		TitleLabel.text = _title;
	}
	
	private void setShowPickList()
	{
		List<int> showList = new List<int>();

		// Hero draws share one loop and differ only in which PickHeroTable list supplies the
		// candidate indices. Pet and equipment draws have their own branches, and any other
		// FunType leaves the grid empty.
		switch (info.FunType)
		{	
		case PacketType.PickRandomHeroByGemRequestParameter:
		case PacketType.PickRandomHeroByGoldRequestParameter:
		case PacketType.PickRandomMidRangeHeroByGoldRequestParameter:
		case PacketType.PickRandomHeroContinueByGemsRequestParameter:
		case PacketType.PickRandomHeroBestByGemsRequestParameter:
			showList.Clear();
			if(info.FunType == PacketType.PickRandomHeroByGemRequestParameter || info.FunType == PacketType.PickRandomHeroContinueByGemsRequestParameter)
			{
				showList = TableManagerCS.instance.PickHeroTable.ChooseRandFromGemList(20);
			}
			else if (info.FunType == PacketType.PickRandomMidRangeHeroByGoldRequestParameter)
			{
				showList = TableManagerCS.instance.PickHeroTable.ChooseRandFromMidRangeGoldList(20);
			}
			else if (info.FunType == PacketType.PickRandomHeroBestByGemsRequestParameter)
			{
				showList = TableManagerCS.instance.PickHeroTable.ChooseRandFromBestHeroList(20);
			}
			else
			{
				showList = TableManagerCS.instance.PickHeroTable.ChooseRandFromGoldList(20);
			}
			

			// Creates 19 icons, each taking a random entry and removing it so it is not drawn
			// again; the candidate list must hold at least 19 entries, because an empty list makes
			// the index lookup throw.
			for (int i = 1; i < 20; i++) 
			{							
				GameObject iconObj = NGUITools.AddChild(Grid.gameObject, ManagerCS.instance.IconHero);
				// Collider and button are disabled so the sample icons cannot be clicked.
				iconObj.GetComponent<BoxCollider>().enabled = false;
				iconObj.GetComponent<UIButton>().enabled = false;
				
				int isLevel = showList[Random.Range(0, showList.Count)];
				// Remove drops only the first matching value, so a value listed twice can still
				// appear twice.
				showList.Remove(isLevel);

				HeroCompanion hero = new HeroCompanion();
				hero.idx = isLevel;
				hero.lv = (1);
				
				NewIconManage icon = iconObj.GetComponent<NewIconManage>();
				
				icon.SetHero(hero, 0.0f, false, false, false, false);
				icon.SetStorePickMode(NewIconManage.eIconMode.Hero);
			}
			
			// Resetting and re-sorting after every child exists lets the wrap content lay out the
			// new icons from the start position.
			ScrollView.ResetPosition();
			WrapContent.SortBasedOnScrollMovement();
			break;
		case PacketType.Pet_BuyRandomPetByGems_Request:
			showList.Clear();
			if(info.FunType == PacketType.Pet_BuyRandomPetByGems_Request)
			{
				showList = TableManagerCS.instance.PickPetTable.ChooseRandFromGemList(15);
			}
			else
			{
				showList = TableManagerCS.instance.PickPetTable.ChooseRandFromGemList(15);
			}
			

			for (int i = 0; i < showList.Count; i++) 
			{							
				GameObject iconObj = NGUITools.AddChild(Grid.gameObject, ManagerCS.instance.IconHero);
				iconObj.GetComponent<BoxCollider>().enabled = false;
				iconObj.GetComponent<UIButton>().enabled = false;
				
				int isLevel = showList[Random.Range(0, showList.Count)];
				showList.Remove(isLevel);
				
				ServerCommon.Pets.PetCompanion pet = new ServerCommon.Pets.PetCompanion();
				pet.idx = isLevel;
				pet.lv = (1);
				
				NewIconManage icon = iconObj.GetComponent<NewIconManage>();
				
				icon.SetPet(pet, 0.0f, false, false);
				icon.SetStorePickMode(NewIconManage.eIconMode.Pet);
			}
			ScrollView.ResetPosition();
			WrapContent.SortBasedOnScrollMovement();
			break;
		case PacketType.BuyRandomEquipByGemRequestParameter:
		case PacketType.BuyRandomEquipByGoldRequestParameter:
			showList.Clear();
			if(info.FunType == PacketType.BuyRandomEquipByGemRequestParameter)
			{
				showList = TableManagerCS.instance.PickEquipTable.ChooseRandFromGemList(20);
			}
			else
			{
				showList = TableManagerCS.instance.PickEquipTable.ChooseRandFromGoldList(20);
			}
			

			// One store icon prefab is loaded once and cloned for every equipment entry.
			GameObject iconStore = Resmanager.Load("UI/Icon/New_IconStore", "prefab") as GameObject;
			
			EquipItemAbility _item = null;
			
			GameObject newObj = null;        
			for (int i = 1; i < 20; i++) 
			{							
				int level = showList[Random.Range(0, showList.Count)];
				showList.Remove(level);
				// Indices with no EquipItemTable entry are skipped, so fewer than 19 equipment
				// icons may appear.
				_item = TableManagerCS.instance.EquipItemTable.FindAbility(level);
				if (_item != null)
				{
					newObj = NGUITools.AddChild(Grid.gameObject, iconStore);
					setStoreEquipIcon(newObj.transform, _item);
				}
			}
			ScrollView.ResetPosition();
			WrapContent.SortBasedOnScrollMovement();
			break;			
		default:
			break;
		}


	}

	/// <summary>
	/// While a purchase is pending, the step grows by 1 each frame up to MaxScrollSpeed; with
	/// ScrollSpeed 2 and MaxScrollSpeed 10 it reaches the cap on the eighth frame. Otherwise it
	/// snaps back to ScrollSpeed every frame. The step is per frame and is not scaled by elapsed
	/// time.
	/// </summary>
	private void updateShowPickScroll()
	{
		if(_uiStore.bShopPurchaseConnect)
		{
			scrollMoveSpeed += 1;
			if(scrollMoveSpeed > MaxScrollSpeed)
				scrollMoveSpeed = MaxScrollSpeed;
		}
		else
			initScrollMoveSpeed();
		
		ScrollView.MoveRelative(Vector3.left * scrollMoveSpeed);
	}

	/// <summary>
	/// Expects the prefab root to carry a UISprite and an IconLoad, and to have children named star
	/// and name; the item grade drives both the star sprite and the background colour.
	/// </summary>
	private void setStoreEquipIcon(Transform _trans, EquipItemAbility _item)
	{
		UISprite bgImg = _trans.GetComponent<UISprite>();
		UISprite starGradeImg = _trans.FindChild("star").GetComponent<UISprite>();
		UILabel nameLabel = _trans.FindChild("name").GetComponent<UILabel>();
		IconLoad iLoad = _trans.GetComponent<IconLoad>();
		
		nameLabel.text = _item.names;
		starGradeImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Item, _item.grade);
        starGradeImg.MakePixelPerfect();
        starGradeImg.transform.localScale = DefineClass.VECTOR_06;
		bgImg.color = DefineClass.getEquipBackColor(_item.grade);
		iLoad.LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, _item.g_index);
	}

	/// <summary>
	/// Also hides the pick effect. Update calls this every frame while no purchase is pending, so
	/// the effect stays visible only during one.
	/// </summary>
	private void initScrollMoveSpeed()
	{
		scrollMoveSpeed = ScrollSpeed;
		PickEffectObj.SetActive(false);
	}
	
	/// <summary>
	/// The effect lasts only while bShopPurchaseConnect is set, because Update otherwise hides it
	/// again on the next frame.
	/// </summary>
	public void SetPickEffect()
	{
		PickEffectObj.SetActive(true);		
	}
	
	public void SelectDrawBtn()
	{
		if(_uiStore.bShopPurchaseConnect == true)
			return;
		_uiStore.Popup_WaitTime = 2f; //뽑기할 때 기다리는 시간
		// The request kind comes from the product's FunType, so this sends the same draw the popup
		// was opened for.
		_uiStore.ReceivePacket(info.FunType);
	}
	
	public void SelectCloseBtn()
	{
		if(_uiStore.bShopPurchaseConnect == true)
			return;
		
		// During the gem hero draw tutorial the popup cannot be closed.
		if(TutorialManager.instance.CurrentTutorial == TutorialID.PickRandomHeroByGem)
		   return;
		popup.PressCloseBtn();
	}
}
