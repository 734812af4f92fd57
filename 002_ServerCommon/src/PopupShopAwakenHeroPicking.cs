/*
 * Shows an awakening-hero package, where the player picks one hero from a list before buying. Init
 * turns each hero index of the product into a table row, builds one clickable icon per hero (named
 * by its uidx) and one row per bonus reward, then draws the title, buy count, model, type icons,
 * skills and price for the first hero. Clicking an icon parses its name back to a uidx, marks that
 * icon and redraws for that hero. Purchase asks for confirmation and, on OK, hands the chosen hero
 * to the package shop popup and closes. The detail buttons open small skill popups, the passive
 * list, the synastry popup or a detail popup.
 */
using System.Collections.Generic;
using ServerCommon;
using UnityEngine;
using CashProduct = ServerCommon.CashProduct;
using DataTables = ServerCommon.DataTables;

public class PopupShopAwakenHeroPicking : MonoBehaviour
{
	#region PopupShopAwakenHeroPicking : UpdatePopup
	public UILabel		TitleLabel;
	public UILabel		BuyCountLabel;

	public UILabel		HeroNameLabel;
	public UIGrid		TypeGrid;
	public UISprite[]	TypeIconImgs;

	public CharModelViewUI CharacterModel;
	public UIGrid SkillGrid;
	public UITexture[] SkillIconImgs;

	public UIScrollView HeroScrollView;
	public UIGrid		HeroGrid;
	public UIScrollView BonusScrollView;
	public UIGrid		BonusGrid;

	public UILabel		PriceLabel;

	public Transform BonusPivotCenter;
	public Transform BonusPivotTopLeft;

	/// <summary>
	/// Indexes into TypeIconImgs, which needs at least three entries.
	/// </summary>
	private enum eTypeIcon : int
	{
		Type			= 0,
		Race				,
		Synastry			,
	}

	private Popup popup							= null;	

	/// <summary>
	/// Prefab caches, loaded on first use by the list builders.
	/// </summary>
	private GameObject tIconShopAwakenHeroPick	= null;
	private GameObject tShopAwakenPickBonusList	= null;

	private UIController _uiContoller = null;
	private PopupPackageShop _PackageShop = null;

	private ReformCashShopOrderInfo info = new ReformCashShopOrderInfo();
	private CashProduct.AwakeningHeroCashProduct productDesc = new CashProduct.AwakeningHeroCashProduct();
	private DataTables.HeroBases selectHeroBase = new DataTables.HeroBases();
	private List<DataTables.HeroBases> herobaselist = new List<DataTables.HeroBases>();
	private List<RewardValueDesc> bonuslist = new List<RewardValueDesc>();

	private void Awake()
	{
		_uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
		// Needs the PackageShop popup to exist already, because the purchase is forwarded to it.
		_PackageShop = PopupManager.instance.GetPopup(PopupType.PackageShop).GetComponent<PopupPackageShop>();
	}

	public void Init(Popup _popup, ReformCashShopOrderInfo _info, CashProduct.AwakeningHeroCashProduct _product)
	{
		popup 		= _popup;
		info		= _info;
		productDesc = _product;

		List<int> herolist = productDesc.heroidxlist;
		// One row per index, in product order; a repeated index adds a repeated row and icon.
		for ( int i = 0; i < herolist.Count; ++i)
		{
			DataTables.HeroBases herobase = TableManagerCS.instance.HeroTable.FindHeroBase(herolist[i]);
			herobaselist.Add(herobase);
		}
		bonuslist = productDesc.rlist;

		// heroidxlist must hold at least one index; the first hero is the default selection.
		selectHeroBase = herobaselist[0];

		// Icons are built before setUI because selectHeroList marks the selection among HeroGrid's
		// children.
		setHeroListUI();
		setBonusListUI();
		setUI();
		setPriceUI();
	}

	private void setCharacterView()
	{
		CharacterModel.DestroyModel();
		CharacterModel.MakeSimpleModel(selectHeroBase.uidx, 0, 0, null, LOBBY_ANIMATION_TYPE.LOBBY_BATTLEIDLE_TYPE);
	}

	private void setUI()
	{
		TitleLabel.text 	= SSLocalization.Format("newShop", info.t_csv);		
		BuyCountLabel.text 	= SSLocalization.Format("Shop", 355, productDesc.buycnt, productDesc.buycntmax);
		// Marks the icon and reassigns selectHeroBase from herobaselist before the model and text
		// are drawn.
		selectHeroList(selectHeroBase.uidx);
		setCharacterView();

		setHeroInfoUI();
		setSkillUI();
	}

	private void setHeroInfoUI()
	{
		HeroNameLabel.text = selectHeroBase.heroname;
		TypeIconImgs[(int)eTypeIcon.Type].spriteName 	= TableManagerCS.instance.FindIconType(selectHeroBase.HEROTYPE);
		TypeIconImgs[(int)eTypeIcon.Race].spriteName 	= TableManagerCS.instance.FindIconMode(selectHeroBase.race);
		// The synastry icon shows only for a nonzero hero_synastry; Reposition closes the gap when
		// it is hidden.
		TypeIconImgs[(int)eTypeIcon.Synastry].gameObject.SetActive(false);
		if(selectHeroBase.hero_synastry != 0)
		{
			TypeIconImgs[(int)eTypeIcon.Synastry].spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(selectHeroBase.hero_synastry);
			TypeIconImgs[(int)eTypeIcon.Synastry].gameObject.SetActive(true);
		}		
		TypeGrid.Reposition();	
	}

	private void setSkillUI()
	{
		DataTables.SkillDesc sd		= null;
		DataTables.SkillOptionDesc od	= null;

		// Find fills sd and od by ref; only the option's g_index is used for the icon.
		TableManagerCS.instance.SkillPrimaryHeroTable.Find(selectHeroBase.skillprimary, ref sd, ref od);
		SkillIconImgs[0].mainTexture		= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, od.g_index);

		TableManagerCS.instance.SkillSecondaryHeroTable.Find(selectHeroBase.skillsecondary, ref sd, ref od);
		SkillIconImgs[1].mainTexture 	= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, od.g_index);

		// The third icon is the hero's support passive buff icon.
		SkillIconImgs[2].mainTexture		= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(selectHeroBase.uidx).bufficon);

		SkillIconImgs[3].gameObject.SetActive(false);
		// Grade 7 and up shows a fourth icon with a fixed default passive skill image.
		if(selectHeroBase.grade >= 7)
		{
			SkillIconImgs[3].gameObject.SetActive(true);
			SkillIconImgs[3].mainTexture 	= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
		}		
		SkillGrid.Reposition();
	}

	private void setHeroListUI()
	{
		if (tIconShopAwakenHeroPick == null)	tIconShopAwakenHeroPick = Resmanager.Load("UI/Icon/IconShopAwakenHeroPick", "prefab") as GameObject;

		Transform tfObj = null;
		for ( int i = 0; i < herobaselist.Count; ++i)
		{
			tfObj = NGUITools.AddChild(HeroGrid.gameObject, tIconShopAwakenHeroPick).transform;
			// The name is the uidx as text, read back with int.Parse. Alphabetic sorting compares
			// that text, so "1200" sorts before "300".
			tfObj.name = string.Format("{0}", herobaselist[i].uidx);
			tfObj.FindChild("back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(herobaselist[i].grade);
			tfObj.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, herobaselist[i].g_index);
			tfObj.FindChild("back/star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, herobaselist[i].grade);
			tfObj.FindChild("back/star").GetComponent<UISprite>().MakePixelPerfect();
			tfObj.FindChild("back/star").GetComponent<UISprite>().transform.localScale = DefineClass.VECTOR_06;
			// Clearing before Set leaves one click handler per icon.
			tfObj.GetComponent<UIEventTrigger>().onClick.Clear();
			EventDelegate.Set(tfObj.GetComponent<UIEventTrigger>().onClick, () => {
				selectHeroListBtn();});
			tfObj.FindChild("back/select").gameObject.SetActive(false);
		}
		HeroGrid.sorting = UIGrid.Sorting.Alphabetic;
		HeroGrid.Reposition();

	}

	private void setBonusListUI()
	{
		if (tShopAwakenPickBonusList == null)	tShopAwakenPickBonusList = Resmanager.Load("UI/ListItem/ShopAwakenPickBonusList", "prefab") as GameObject;

		Transform tfObj = null;
		for ( int i = 0; i < bonuslist.Count; ++i)
		{
			tfObj = NGUITools.AddChild(BonusGrid.gameObject, tShopAwakenPickBonusList).transform;
			// Names are 1-based positions used for alphabetic sorting, so with ten or more bonuses
			// "10" sorts before "2".
			tfObj.name = string.Format("{0}", i+1);
			tfObj.FindChild("icon").GetComponent<UISprite>().spriteName	= TableManagerCS.instance.FindIconName(bonuslist[i].type, bonuslist[i].v1, bonuslist[i].v2, bonuslist[i].v3, false);
			tfObj.FindChild("explain").GetComponent<UILabel>().text		= ManagerCS.instance.GetRewardExplain(bonuslist[i].type, bonuslist[i].v1, bonuslist[i].v2, bonuslist[i].v3, false);
		}

		// Four or more bonuses align from the top-left pivot; three or fewer, for example, are
		// centered.
		if(bonuslist.Count >= 4)
		{
			BonusGrid.transform.localPosition = new Vector3(BonusPivotTopLeft.localPosition.x,BonusGrid.transform.localPosition.y,BonusGrid.transform.localPosition.z);
			BonusGrid.pivot = UIWidget.Pivot.TopLeft;
		}
		else
		{
			BonusGrid.transform.localPosition = new Vector3(BonusPivotCenter.localPosition.x,BonusGrid.transform.localPosition.y,BonusGrid.transform.localPosition.z);
			BonusGrid.pivot = UIWidget.Pivot.Center;
		}

		BonusGrid.sorting = UIGrid.Sorting.Alphabetic;
		BonusGrid.Reposition();
	}

	private void setPriceUI()
	{
		PriceLabel.text = ManagerCS.instance.GetCashPrice(productDesc.productid);
	}
	#endregion

	#region PopupShopAwakenHeroPicking : ButtonAction
	/// <summary>
	/// UIEventTrigger.current is the clicked icon. setUI repeats the selection with the same uidx
	/// and then redraws everything for that hero.
	/// </summary>
	private void selectHeroListBtn()
	{
		PopupManager.instance.RemoveSmallPops();

		Transform tfObj = UIEventTrigger.current.transform;
		int heroidx = int.Parse(tfObj.name);
		selectHeroList(heroidx);
		setUI();
	}

	/// <summary>
	/// One pass over the icons: the matching one shows its select mark and the rest hide it.
	/// selectHeroBase becomes the first list row with that uidx. If no icon matches, the selection
	/// stays as it was.
	/// </summary>
	private void selectHeroList(int _idx)
	{
		Transform tfObj		= null;
		GameObject goSelect	= null;
		for ( int i = 0; i < HeroGrid.transform.childCount; ++i)
		{
			tfObj = HeroGrid.transform.GetChild(i);
			goSelect = tfObj.FindChild("back/select").gameObject;

			if(int.Parse(tfObj.name) == _idx)
			{
				// The active checks skip SetActive calls that would change nothing.
				if(goSelect.activeInHierarchy == false)
				{
					goSelect.SetActive(true);
				}
				selectHeroBase = herobaselist.Find(row => row.uidx == _idx);
			}
			else
			{
				if(goSelect.activeInHierarchy == true)
				{
					goSelect.SetActive(false);
				}
			}
		}
	}

	public void SelectPurchaseBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		string content = SSLocalization.Format("Shop", 40, SSLocalization.Get("newShop", info.t_csv));
		// PackagePurchase runs only if the player confirms with OK.
		PopupManager.instance.MakePopup(PopupType.OKCLR, content, PackagePurchase);
	}

	private void PackagePurchase()
	{
		// The package shop takes over the purchase with the chosen hero; this popup then closes.
		_PackageShop.AwakenHeroPrepare(selectHeroBase);
		popup.PressCloseBtn();
	}

	public void SelectCloseBtn()
	{
		PopupManager.instance.RemoveSmallPops();

		popup.PressCloseBtn();
	}
	#endregion

	#region PopupShopAwakenHeroPicking : Detail
	public void SelectSynastryPopupBtn()
	{
		// The synastry popup opens only for heroes with a nonzero synastry.
		if(selectHeroBase.hero_synastry != 0)
		{
			PopupManager.instance.RemoveSmallPops();
			PopupManager.instance.MakeSynastryPopup();
		}
	}
	
	public void SelectSkillBtn()
	{
		DataTables.SkillDesc sd		= null;
		DataTables.SkillOptionDesc od	= null;

		TableManagerCS.instance.SkillPrimaryHeroTable.Find(selectHeroBase.skillprimary, ref sd, ref od);
		string explain = sd.explain;
		string skillname = sd.skillname;
		string coolname = string.Empty;
		// A cooldown tag is added only for a positive skillcool.
		if(selectHeroBase.skillcool > 0)
		{
			coolname = string.Format("[{0}]", SSLocalization.Format("Dictionary", 18, selectHeroBase.skillcool));
		}
		
		// The small popup is anchored at the clicked button, offset by (0.1, 0.2).
		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP,
		                                          skillname,
		                                          coolname,
		                                          explain,
		                                          transform.position,
		                                          UIEventTrigger.current.transform.position + new Vector3(0.1f,0.2f,0));
	}
	
	public void SelectAddBtn()
	{
		DataTables.SkillDesc sd		= null;
		DataTables.SkillOptionDesc od	= null;
		
		TableManagerCS.instance.SkillSecondaryHeroTable.Find(selectHeroBase.skillsecondary, ref sd, ref od);
		string explain = sd.explain;
		string skillname = sd.skillname;
		// The secondary skill popup has no cooldown text.
		string coolname = string.Empty;
		
		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP,
		                                          skillname,
		                                          coolname,
		                                          explain,
		                                          transform.position,
		                                          UIEventTrigger.current.transform.position + new Vector3(0.1f,0.2f,0));
	}
	
	public void SelectSupportBtn()
	{
		// Text comes from the hero's support passive buff, and the title from a fixed localized
		// entry.
		string explain = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(selectHeroBase.uidx).explain;
		string skillname = SSLocalization.Get("Dictionary", 33);
		string coolname = " ";
		
		PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP,
		                                          skillname,
		                                          coolname,
		                                          explain,
		                                          transform.position,
		                                          UIEventTrigger.current.transform.position + new Vector3(0.1f,0.2f,0));
	}
	
	public void SelectPassiveBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		PopupManager.instance.MakePassiveSkillListPopup();
	}
	
	public void SelectDetailBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		PopupManager.instance.MakeShopAwakenHeroPickingDetailInfoPopup(selectHeroBase);
		// Hides this popup instead of closing it, so the selection is kept for when it is shown
		// again.
		popup.gameObject.SetActive (false);
	}
	#endregion
}
