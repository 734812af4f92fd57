/*
 * Shows the hero a player has just obtained: a grade-dependent sound and effect play first, and a
 * 3D model, name and star grade follow after a short delay. Init records which screen opened the
 * popup. For the store it pulls the product, hero and free flag from the current RenewalStoreUI.
 * For raid, tower-boss and goblin shops it uses the companion passed in. Both setup paths only
 * raise bCharacterLoad, so the next Update starts the reveal coroutine. bTouchBlock stays true
 * from setup until that coroutine ends, so the repurchase and close buttons ignore presses during
 * the reveal.
 */
using System.Collections;
using UnityEngine;

public class PopupResultGetHero : MonoBehaviour
{
	public UISprite GradeImg;
	public UILabel NameLabel;
	public CharModelViewUI CharacterModel;
	public GameObject[] EffectObjs;

	/// <summary>
	/// Tells which screen opened the popup; None and PostBox set nothing up in Init, so for them no
	/// effect or model appears.
	/// </summary>
	[HideInInspector]
	public enum CallUIState
	{
		None,
		Shop,
		PostBox,
		RaidHeroShop,
		TowerBossShop,
		GoblinShop,
	}
	/// <summary>
	/// Popup wrapper passed to Init; the close button closes through it.
	/// </summary>
	private Popup popup = null;
	private bool bTouchBlock = false;
	private bool bCharacterLoad = false;
	private UIController _uiContoller = null;
	#region PopupResultGetHero : ShowShopHero
	private CallUIState eCallState = CallUIState.None;

	/// <summary>
	/// These defaults keep the fields non-null until a setup method replaces them with table rows.
	/// </summary>
	private ServerCommon.HeroCompanion heroCompanion = new ServerCommon.HeroCompanion();
	private ServerCommon.DataTables.HeroBases heroBase = new ServerCommon.DataTables.HeroBases();
	
	private RenewalStoreUI.ProductInfo info	= new RenewalStoreUI.ProductInfo();
	private ServerCommon.DataTables.ShopExTable.HeroInfo heroShopInfo = new ServerCommon.DataTables.ShopExTable.HeroInfo();
	private RenewalStoreUI _uiStore = null;
	public UILabel PriceValueLabel;
	public UISprite PriceImg;
	public GameObject SaleObj;
	public UILabel SaleValueLabel;
	public UILabel FreeValueLabel;
	/// <summary>
	/// Indexes into EffectObjs; Max is the effect count, so EffectObjs needs at least two entries.
	/// </summary>
	enum eEffect {
		EffectHeroGrade1_4,
		EffectHeroGrade5_6,
		Max
	}
	/// <summary>
	/// Copied from the store in SetShopUI; when true, setPrice hides the price and sale display.
	/// </summary>
	private bool bFree = false;
	private void Awake() 
	{
		// Needs a scene object named "UIObject" with a UIController; Init uses it to reach the
		// store screen.
		_uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	private void Update() 
	{
		// The flag is cleared before setCharacterView runs, so each setup starts exactly one
		// reveal coroutine.
		if(bCharacterLoad)
		{
			bCharacterLoad = false;
			setCharacterView();
		}
	}

	/// <summary>
	/// Finds the cash product whose pidx matches the shown product; when its remaining seconds are
	/// zero or less, the free repurchase label replaces the price, and with no matching entry the
	/// price stays.
	/// </summary>
	private void UpdateCheckFreeTime()
	{
		var data = ManagerCS.instance.GetShopCashProduct.srpilist.Find(row => row.pidx == info.pIdx);
		if (data != null && data.remainsec <= 0)
		{
			setRePurchaseFreePrice();
		}
	}

	/// <summary>
	/// _heroCompanion is read only by the raid, tower-boss and goblin cases and must be non-null
	/// for them.
	/// </summary>
	public void Init(Popup _popup, CallUIState _CallState, ServerCommon.HeroCompanion _heroCompanion = null)
	{
		popup = _popup;
		eCallState = _CallState;

		switch (eCallState)
		{
		case CallUIState.None:
			break;
		case CallUIState.PostBox:
			break;
		case CallUIState.Shop:
			{
				// The store screen is expected to be the UIController's current state object when
				// the popup opens from the shop.
				_uiStore = _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
				SetShopUI();
			}
			break;
		case CallUIState.RaidHeroShop:
		case CallUIState.TowerBossShop:
		case CallUIState.GoblinShop:
			SetTowerBossAndRaidUI(_heroCompanion);
			break;
		}
	}

	private void setCharacterView()
	{
		CharacterModel.DestroyModel();
		// Clears any objects left under CharPosition along with the model, so a repurchase does
		// not stack models.
		for (int i = CharacterModel.CharPosition.transform.childCount-1; i >= 0; --i) Destroy(CharacterModel.CharPosition.transform.GetChild(i).gameObject);
		switch (eCallState)
		{
		case CallUIState.None:
			break;
		case CallUIState.PostBox:
			break;
		case CallUIState.Shop:
			{
				// Grades 1–4 start the reveal at once; higher grades pass 2, which the coroutine
				// waits before building the model and halves (1 s) after it.
				if(heroBase.grade <= 4)
				{
					StartCoroutine(MakeShopHeroInfo(0f));
				}
				else
				{
					StartCoroutine(MakeShopHeroInfo(2f));
				}
			}
			break;
		case CallUIState.RaidHeroShop:
		case CallUIState.TowerBossShop:
		case CallUIState.GoblinShop:
			{
				if(heroBase.grade <= 4)
				{
					StartCoroutine(MakeTowerBossAndRaidInfo(0f));
				}
				else
				{
					StartCoroutine(MakeTowerBossAndRaidInfo(2f));
				}
			}
			break;
		}
	}
	private void SetShopUI()
	{
		info = _uiStore.GetProductInfo();
		// Find leaves heroShopInfo null when no hero shop row has this pIdx; the free-time check
		// later tests for that.
		heroShopInfo = TableManagerCS.instance.ShopExTable.hero.Find(row => row.pIdx == info.pIdx);

		heroCompanion = _uiStore.PopupShopResultHero_AddHero;
		heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(heroCompanion.idx);
		bFree = _uiStore.bPopupShopResultHero_Free;

		bTouchBlock = true;

		GradeImg.gameObject.SetActive(false);
		NameLabel.gameObject.SetActive(false);
		for(int i = 0; i < (int)eEffect.Max; ++i)
		{
			EffectObjs[i].SetActive(false);
		}
		// Grade 4 or below plays sound 2032 with the low-grade effect; 5 and up plays 2031 with
		// the high-grade effect.
		if(heroBase.grade <= 4)
		{
			SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE);
			EffectObjs[(int)eEffect.EffectHeroGrade1_4].SetActive(true);
		}
		else
		{
			SoundPlay.instance.Play(2031, SOUND_TYPE.EFFECT_TYPE);
			EffectObjs[(int)eEffect.EffectHeroGrade5_6].SetActive(true);
		}
		// The model is built later, from Update, rather than inside this setup call.
		bCharacterLoad = true;
	}
	private void SetTowerBossAndRaidUI(ServerCommon.HeroCompanion _HeroCompanion)
	{
		heroCompanion = _HeroCompanion;
		heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(heroCompanion.idx);
		
		bTouchBlock = true;
		
		GradeImg.gameObject.SetActive(false);
		NameLabel.gameObject.SetActive(false);
		// These shops have no price, so all price, sale and free labels stay hidden for the whole
		// reveal.
		FreeValueLabel.gameObject.SetActive(false);
		PriceValueLabel.gameObject.SetActive(false);
		SaleObj.SetActive(false);

		for(int i = 0; i < (int)eEffect.Max; ++i)
		{
			EffectObjs[i].SetActive(false);
		}
		if(heroBase.grade <= 4)
		{
			SoundPlay.instance.Play(2032, SOUND_TYPE.EFFECT_TYPE);
			EffectObjs[(int)eEffect.EffectHeroGrade1_4].SetActive(true);
		}
		else
		{
			SoundPlay.instance.Play(2031, SOUND_TYPE.EFFECT_TYPE);
			EffectObjs[(int)eEffect.EffectHeroGrade5_6].SetActive(true);
		}
		bCharacterLoad = true;
	}

	/// <summary>
	/// Hides the paid price and sale badge and shows the localized free text instead.
	/// </summary>
	private void setRePurchaseFreePrice()
	{
		PriceValueLabel.gameObject.SetActive(false);
		SaleObj.SetActive(false);
		FreeValueLabel.text = string.Format("[b]{0}", SSLocalization.Format("Shop", 59));
		FreeValueLabel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Example: dcpercent 20 shows salesSpendValue with the sale badge, and dcpercent 0 shows
	/// spend_v1 without it. The currency icon comes from SpendType. SaleValueLabel is shown in both
	/// cases, with dcpercent in its text.
	/// </summary>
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
			int sPrice = 0;
			if(info.dcpercent > 0)
			{
				sPrice = info.salesSpendValue;
				SaleObj.SetActive(true);
			}
			else
			{
				sPrice = info.spend_v1;
				SaleObj.SetActive(false);
			}

			PriceValueLabel.text = string.Format("{0}", sPrice);
			PriceValueLabel.gameObject.SetActive(true);
			PriceImg.spriteName = TableManagerCS.instance.FindIconName(info.SpendType);
			PriceImg.MakePixelPerfect();
			SaleValueLabel.gameObject.SetActive(true);
			SaleValueLabel.text = SSLocalization.Format("Shop", 316, info.dcpercent);
		}
	}

	/// <summary>
	/// Trace for _time 2: close button, title and price hide, 2 s pass, one more frame, the model
	/// is built, 1 s passes, then price, name and grade appear and touches unblock. With _time 0
	/// all waits collapse to a few frames.
	/// </summary>
	private IEnumerator MakeShopHeroInfo(float _time)
	{
		GameObject CloseBtn = transform.FindChild("Camera/Anchor/Panel/top/close").gameObject;
		CloseBtn.SetActive(false);
		SaleObj.SetActive(false);
		FreeValueLabel.gameObject.SetActive(false);
		PriceValueLabel.gameObject.SetActive(false);
		SaleValueLabel.gameObject.SetActive(false);

		GameObject TitleObj = transform.FindChild("3dCamera/Anchor/Panel/title").gameObject;
		TitleObj.SetActive(false);

		CharacterModel.DestroyModel();
		for (int i = CharacterModel.CharPosition.transform.childCount-1; i >= 0; --i) Destroy(CharacterModel.CharPosition.transform.GetChild(i).gameObject);

		yield return new WaitForSeconds(_time);
		// Waits at least one frame after the destroy calls, which Unity carries out at the end of
		// a frame, before the new model is built.
		yield return null;

		CharacterModel.MakeSimpleModel(heroBase.uidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		yield return new WaitForSeconds(_time*0.5f);

		setPrice();
		// The free check runs after setPrice, because setPrice hides FreeValueLabel.
		if (heroShopInfo != null && heroShopInfo.freeCoolTimeMins > 0)
		{
			UpdateCheckFreeTime();
		}
		CloseBtn.SetActive(true);
		TitleObj.SetActive(true);        

        NameLabel.text = heroBase.heroname;
		NameLabel.gameObject.SetActive(true);
        GradeImg.gameObject.SetActive(true);
		GradeImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, heroBase.grade);
		GradeImg.MakePixelPerfect();
		
		// Only now do the repurchase and close buttons respond.
		bTouchBlock = false;

		ManagerCS.instance.RenewalGuideQuestUpdate();
		ManagerCS.instance.MissionNoticePopup();
    }

	/// <summary>
	/// Same reveal as the shop version, but with no wait before the model, only the halved wait
	/// after it, and no price display.
	/// </summary>
	private IEnumerator MakeTowerBossAndRaidInfo(float _Time)
	{
		GameObject CloseBtn = transform.FindChild("Camera/Anchor/Panel/top/close").gameObject;
		CloseBtn.SetActive(false);

		GameObject TitleObj = transform.FindChild("3dCamera/Anchor/Panel/title").gameObject;
		TitleObj.SetActive(false);

		CharacterModel.DestroyModel();
		for (int i = CharacterModel.CharPosition.transform.childCount-1; i >= 0; --i) Destroy(CharacterModel.CharPosition.transform.GetChild(i).gameObject);
		yield return null;
		CharacterModel.MakeSimpleModel(heroBase.uidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

		yield return new WaitForSeconds(_Time*0.5f);
		CloseBtn.SetActive(true);
		TitleObj.SetActive(true);        

        NameLabel.text = heroBase.heroname;
		NameLabel.gameObject.SetActive(true);
        GradeImg.gameObject.SetActive(true);
		GradeImg.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, heroBase.grade);
		GradeImg.MakePixelPerfect();
		
		bTouchBlock = false;

		ManagerCS.instance.RenewalGuideQuestUpdate();
		ManagerCS.instance.MissionNoticePopup();
	}
	
	/// <summary>
	/// Only the Shop state reruns its setup, replaying the effect and reveal for the newly bought
	/// hero; the other states change nothing.
	/// </summary>
	public void SetRePurchaseUI()
	{
		switch (eCallState)
		{
		case CallUIState.None:
			break;
		case CallUIState.PostBox:
			break;
		case CallUIState.Shop:
			SetShopUI();
			break;
		case CallUIState.RaidHeroShop:
			break;
		case CallUIState.TowerBossShop:
			break;
		}
	}


	/// <summary>
	/// Ignored during a reveal. It zeroes the store's popup wait and asks the store to act on the
	/// product's FunType; _uiStore is set only in the Shop state.
	/// </summary>
	public void SelectRePurchaseBtn()
	{
		if(bTouchBlock == true)
			return;

		_uiStore.Popup_WaitTime = 0f;
		_uiStore.ReceivePacket(info.FunType);

	}
	public void SelectCloseBtn()
	{
		if (bTouchBlock == true)
			return;

		// The popup also stays open while the PickRandomHeroByGem tutorial is current.
		if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.PickRandomHeroByGem)
			return;

		popup.PressCloseBtn();
	}
	#endregion
}
