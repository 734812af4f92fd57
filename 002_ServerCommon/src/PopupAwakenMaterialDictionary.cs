/*
 * Builds a read-only list of the player's heroes that qualify for awakening or super awakening,
 * each with gauges showing how much of every required hero material they own. Init stores the
 * mode, and setUI calls one of two parallel builders. Each builder filters the owned heroes, adds
 * one row per distinct base hero, and fills that row's material slots from the matching cost
 * table. Clicking a material icon shows its name in a tooltip registered on UIController, which
 * keeps one tooltip open at a time. While this popup is open, the BlackPlain of the hero-material
 * buy popup is hidden; closing this popup shows it again.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.AwakeningTable;
using static ServerCommon.DataTables.SuperAwakeningTable;

public class PopupAwakenMaterialDictionary : MonoBehaviour
{
	public enum AwakenMaterialDicType
	{
		None,
		Awaken,
		SuperAwaken
	}

	/// <summary>
	/// Pairs a hero base with the index of the awakening rule that lists its costs.
	/// </summary>
	private class RuleHeroBases
	{
		public int ruleIdx;

		public ServerCommon.DataTables.HeroBases bases = new ServerCommon.DataTables.HeroBases();
	}

	public UILabel TitleLabel;

	public UILabel NoticeLabel;

	public GameObject NoticeObj;

	public UIScrollView MaterialScrollView;

	public UIGrid MaterialGrid;

	/// <summary>
	/// The row and icon prefabs are loaded on first use and reused for later rows.
	/// </summary>
	private GameObject tAwakenMaterialDictionaryList;

	private GameObject tIconGauge;

	private Popup popup;

	private UIController _uiController;

	private AwakenMaterialDicType _AwakenMaterialDicType;

	private void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	public void Init(Popup _popup, AwakenMaterialDicType _type)
	{
		popup = _popup;
		_AwakenMaterialDicType = _type;
		setUI();
	}

	public void SelectCloseBtn()
	{
		// If the hero-material buy popup is still open, its dim layer, which setUI turned off, is
		// shown again.
		Popup popup = PopupManager.instance.GetPopup(PopupType.BUYPOPUPHEROMATERIAL);
		if (popup != null)
		{
			popup.BlackPlain.SetActive(true);
		}
		this.popup.PressCloseBtn();
	}

	private void setUI()
	{
		// None builds no list, but the BlackPlain change below still runs.
		switch (_AwakenMaterialDicType)
		{
		case AwakenMaterialDicType.Awaken:
			setAwakenHeroList();
			break;
		case AwakenMaterialDicType.SuperAwaken:
			setSuperAwakenHeroList();
			break;
		}
		Popup popup = PopupManager.instance.GetPopup(PopupType.BUYPOPUPHEROMATERIAL);
		if (popup != null)
		{
			popup.BlackPlain.SetActive(false);
		}
	}

	private void setAwakenHeroList()
	{
		TitleLabel.text = SSLocalization.Format("Shop", 209);
		NoticeLabel.text = SSLocalization.Format("Shop", 210);
		NoticeObj.SetActive(false);
		List<RuleHeroBases> list = new List<RuleHeroBases>();
		List<HeroCompanion> list2 = new List<HeroCompanion>();
		// Level and entry step are checked on the owned heroes here; grade comes from the base
		// table inside the loop.
		list2 = _uiController.GetHeroList.heroes.FindAll((HeroCompanion row) => row.entStep >= GameConstraints.AwakenAbleHeroEntStep && row.lv >= GameConstraints.AwakenAbleHeroLv);
		if (list2 == null)
		{
			NoticeObj.SetActive(true);
			return;
		}
		for (int i = 0; i < list2.Count; i++)
		{
			ServerCommon.DataTables.HeroBases heroBases = TableManagerCS.instance.HeroTable.FindHeroBase(list2[i].idx);
			// A hero is added only if its base grade matches exactly, an awakening rule exists for
			// it, it is not on the shop's hidden list, and the same base hero is not already
			// listed. Owning two copies of a hero therefore gives one row.
			if (heroBases != null && heroBases.grade == GameConstraints.AwakenAbleHeroGrade)
			{
				ServerCommon.DataTables.AwakeningTable.Rules rules = TableManagerCS.instance.AwakeningTable.rules.Find((ServerCommon.DataTables.AwakeningTable.Rules row) => row.heroidx == heroBases.uidx);
				if (rules != null && !TableManagerCS.instance.ShopBuyPopupTable.HideHeroList.Contains(heroBases.uidx) && list.Find((RuleHeroBases row) => row.bases.uidx == heroBases.uidx) == null)
				{
					RuleHeroBases item = new RuleHeroBases
					{
						bases = heroBases,
						ruleIdx = rules.idx
					};
					list.Add(item);
				}
			}
		}
		// When no hero qualifies, the notice is shown instead of an empty grid.
		if (list.Count <= 0)
		{
			NoticeObj.SetActive(true);
			return;
		}
		if (tAwakenMaterialDictionaryList == null)
		{
			tAwakenMaterialDictionaryList = (Resmanager.Load("UI/ListItem/AwakenMaterialDictionaryList", "prefab") as GameObject);
		}
		Transform transform = null;
		for (int j = 0; j < list.Count; j++)
		{
			transform = NGUITools.AddChild(MaterialGrid.gameObject, tAwakenMaterialDictionaryList).transform;
			// Each row is named by its base hero id.
			transform.name = $"{list[j].bases.uidx}";
			transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, list[j].bases.g_index);
			transform.FindChild("photo/back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(list[j].bases.grade);
			UISprite component = transform.FindChild("star").GetComponent<UISprite>();
			component.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, list[j].bases.grade);
			component.MakePixelPerfect();
			component.transform.localScale = DefineClass.VECTOR_06;
			setAwakenMaterialList(transform, list[j].ruleIdx);
		}
	}

	private void setAwakenMaterialList(Transform _trans, int _ruleIdx)
	{
		// All cost rows for a rule share its idx. Only HeroMaterial rows get an icon; other cost
		// types are skipped.
		List<ServerCommon.DataTables.AwakeningTable.Cost> tList = TableManagerCS.instance.AwakeningTable.cost.FindAll((ServerCommon.DataTables.AwakeningTable.Cost row) => row.idx == _ruleIdx);
		List<ServerCommon.DataTables.AwakeningTable.Cost> mat = tList.FindAll((ServerCommon.DataTables.AwakeningTable.Cost row) => row.rewardtype == RewardType.HeroMaterial);
		if (tIconGauge == null)
		{
			tIconGauge = (Resmanager.Load("UI/Icon/IconGauge", "prefab") as GameObject);
		}
		Transform transform = null;
		for (int i = 0; i < mat.Count; i++)
		{
			// The i-th material goes into the row's slot Grid/{i+1} and uses tooltip/{i+1}. The
			// row prefab therefore needs a slot and a tooltip for every material the rule lists.
			transform = NGUITools.AddChild(_trans.FindChild($"Grid/{i + 1}").gameObject, tIconGauge).transform;
			// Lets a drag that starts on an icon scroll the outer list.
			transform.gameObject.AddComponent<UIDragScrollView>().scrollView = MaterialScrollView;
			// Passing true includes inactive children, so every part of the icon, hidden ones too,
			// moves to layer 8.
			Transform[] componentsInChildren = transform.GetComponentsInChildren<Transform>(true);
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				componentsInChildren[j].gameObject.layer = 8;
			}
			ItemArticle itemArticle = _uiController.GetEnterLobby.heroMaterialList.Find((ItemArticle row) => row.idx == mat[i].v1);
			// A material the player owns none of shows 0 against the required amount. Otherwise,
			// owning 3 of 10 reads 3/10 with the bar at 0.3.
			if (itemArticle == null)
			{
				transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = $"0/{mat[i].v2}";
				transform.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = 0f;
			}
			else
			{
				transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = $"{itemArticle.cnt}/{mat[i].v2}";
				transform.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = (float)itemArticle.cnt / (float)mat[i].v2;
			}
			transform.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(mat[i].v1).g_index);
			// These are copied into locals so each click handler keeps its own material and
			// tooltip. The loop variable i is shared by all iterations and would hold the final
			// count by the time a click runs.
			ServerCommon.DataTables.AwakeningTable.Cost tmp = mat[i];
			GameObject tooltip = _trans.FindChild("tooltip/" + (i + 1)).gameObject;
			// Clearing first leaves each icon with exactly one click handler.
			transform.GetComponent<UIEventTrigger>().onClick.Clear();
			transform.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate
			{
				tooltip.GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(tmp.v1).itmnames;
				setMakeStoreBuyPopupInDictionaryToolTip(tooltip);
			}));
		}
	}

	private void setSuperAwakenHeroList()
	{
		TitleLabel.text = SSLocalization.Format("Shop", 343);
		// The notice text is filled with the grade, level and entry-step limits for super
		// awakening.
		NoticeLabel.text = SSLocalization.Format("Shop", 344, GameConstraints.SuperAwakenAbleHeroGrade, GameConstraints.SuperAwakenAbleHeroLv, GameConstraints.SuperAwakenAbleHeroEntStep);
		NoticeObj.SetActive(false);
		List<RuleHeroBases> list = new List<RuleHeroBases>();
		List<HeroCompanion> list2 = new List<HeroCompanion>();
		// Uses the same filter and row building as setAwakenHeroList, but with the super awakening
		// limits and rule table.
		list2 = _uiController.GetHeroList.heroes.FindAll((HeroCompanion row) => row.entStep >= GameConstraints.SuperAwakenAbleHeroEntStep && row.lv >= GameConstraints.SuperAwakenAbleHeroLv);
		if (list2 == null)
		{
			NoticeObj.SetActive(true);
			return;
		}
		for (int i = 0; i < list2.Count; i++)
		{
			ServerCommon.DataTables.HeroBases heroBases = TableManagerCS.instance.HeroTable.FindHeroBase(list2[i].idx);
			if (heroBases != null && heroBases.grade == GameConstraints.SuperAwakenAbleHeroGrade)
			{
				ServerCommon.DataTables.SuperAwakeningTable.Rules rules = TableManagerCS.instance.SuperAwakeningTable.rules.Find((ServerCommon.DataTables.SuperAwakeningTable.Rules row) => row.heroidx == heroBases.uidx);
				if (rules != null && !TableManagerCS.instance.ShopBuyPopupTable.HideHeroList.Contains(heroBases.uidx) && list.Find((RuleHeroBases row) => row.bases.uidx == heroBases.uidx) == null)
				{
					RuleHeroBases item = new RuleHeroBases
					{
						bases = heroBases,
						ruleIdx = rules.idx
					};
					list.Add(item);
				}
			}
		}
		if (list.Count <= 0)
		{
			NoticeObj.SetActive(true);
			return;
		}
		if (tAwakenMaterialDictionaryList == null)
		{
			tAwakenMaterialDictionaryList = (Resmanager.Load("UI/ListItem/AwakenMaterialDictionaryList", "prefab") as GameObject);
		}
		Transform transform = null;
		for (int j = 0; j < list.Count; j++)
		{
			transform = NGUITools.AddChild(MaterialGrid.gameObject, tAwakenMaterialDictionaryList).transform;
			transform.name = $"{list[j].bases.uidx}";
			transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, list[j].bases.g_index);
			transform.FindChild("photo/back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(list[j].bases.grade);
			UISprite component = transform.FindChild("star").GetComponent<UISprite>();
			component.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, list[j].bases.grade);
			component.MakePixelPerfect();
			component.transform.localScale = DefineClass.VECTOR_06;
			setSuperAwakenMaterialList(transform, list[j].ruleIdx);
		}
	}

	private void setSuperAwakenMaterialList(Transform _trans, int _ruleIdx)
	{
		List<ServerCommon.DataTables.SuperAwakeningTable.Cost> tList = TableManagerCS.instance.SuperAwakeningTable.cost.FindAll((ServerCommon.DataTables.SuperAwakeningTable.Cost row) => row.idx == _ruleIdx);
		List<ServerCommon.DataTables.SuperAwakeningTable.Cost> mat = tList.FindAll((ServerCommon.DataTables.SuperAwakeningTable.Cost row) => row.rewardtype == RewardType.HeroMaterial);
		if (tIconGauge == null)
		{
			tIconGauge = (Resmanager.Load("UI/Icon/IconGauge", "prefab") as GameObject);
		}
		Transform transform = null;
		for (int i = 0; i < mat.Count; i++)
		{
			transform = NGUITools.AddChild(_trans.FindChild($"Grid/{i + 1}").gameObject, tIconGauge).transform;
			// Unlike in the awaken list, each icon here is named after its cost row idx, which the
			// filter above makes equal to the rule index.
			transform.name = $"{mat[i].idx}";
			transform.gameObject.AddComponent<UIDragScrollView>().scrollView = MaterialScrollView;
			Transform[] componentsInChildren = transform.GetComponentsInChildren<Transform>(true);
			for (int j = 0; j < componentsInChildren.Length; j++)
			{
				componentsInChildren[j].gameObject.layer = 8;
			}
			ItemArticle itemArticle = _uiController.GetEnterLobby.heroMaterialList.Find((ItemArticle row) => row.idx == mat[i].v1);
			if (itemArticle == null)
			{
				transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = $"0/{mat[i].v2}";
				transform.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = 0f;
			}
			else
			{
				transform.FindChild("IconBack/gauge/value").GetComponent<UILabel>().text = $"{itemArticle.cnt}/{mat[i].v2}";
				transform.FindChild("IconBack/gauge").GetComponent<UIProgressBar>().value = (float)itemArticle.cnt / (float)mat[i].v2;
			}
			transform.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_ITEM, TableManagerCS.instance.ItemTable.Find(mat[i].v1).g_index);
			ServerCommon.DataTables.SuperAwakeningTable.Cost tmp = mat[i];
			GameObject tooltip = _trans.FindChild("tooltip/" + (i + 1)).gameObject;
			transform.GetComponent<UIEventTrigger>().onClick.Clear();
			transform.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(delegate
			{
				tooltip.GetComponent<UILabel>().text = TableManagerCS.instance.ItemTable.Find(tmp.v1).itmnames;
				setMakeStoreBuyPopupInDictionaryToolTip(tooltip);
			}));
		}
	}

	private void setMakeStoreBuyPopupInDictionaryToolTip(GameObject _obj)
	{
		// Hides whichever tooltip was open before, resets the tooltip timer on UIController and
		// registers this tooltip as current. At most one tooltip from these handlers is visible at
		// a time.
		if (_uiController.BuyPopupInDictionaryToolTip != null)
		{
			_uiController.BuyPopupInDictionaryToolTip.SetActive(false);
		}
		_uiController.BuyPopupInDictionaryToolTipTime = 0f;
		_uiController.BuyPopupInDictionaryToolTip = _obj;
		_obj.SetActive(true);
	}
}
