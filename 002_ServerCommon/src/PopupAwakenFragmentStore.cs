/*
 * Runs the awakening-fragment shop popup. The player picks a fragment product from the
 * Shop_AwakeningEquip fragment table, steps the amount up or down, and sees the price and their
 * balance in the paying currency. Init fills each icon from the table, then setFragmentTypeState
 * selects a product, resets the amount to one step and calls setFragmentPopupReward to price it.
 * The selected type, amount and price are held in fields shared by the step buttons and
 * SelectPurchaseBtn, which passes them to the confirmation popup. Fragment type n maps to icon n-1
 * and to table row n-1.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.ItemTable;
using static ServerCommon.DataTables.Shop_AwakeningEquip;

public class PopupAwakenFragmentStore : MonoBehaviour
{
	public Transform[] FragmentIcons;

	public UISprite FragmentHaveSprite;

	public UILabel FragmentHaveLabel;

	public UISprite FragmentBuySprite;

	public UILabel FragmentBuyLabel;

	public UILabel FragmentCntLabel;

	private Popup popup;

	private int fragmentCntValue;

	private int fragmentBuyValue;

	private UIController _uiContoller;

	private UIFinaceController _uiFinanceController;

	/// <summary>
	/// Product row priced most recently; it is handed to the confirmation popup on purchase.
	/// </summary>
	private FragmentList tmpFragmentProduct;

	/// <summary>
	/// Starts at 0, meaning nothing is selected yet; a real selection is a 1-based index into the
	/// fragment table.
	/// </summary>
	private eFragmentType _SelectBuyFragmentType;

	private void Awake()
	{
		_uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
		_uiFinanceController = _uiContoller._FinaceObject;
	}

	public void Init(Popup _popup, eFragmentType _type)
	{
		popup = _popup;
		initFragmentPopup(_type);
	}

	private void initFragmentPopup(eFragmentType _type)
	{
		List<FragmentList> fragmentShop = TableManagerCS.instance.Shop_AwakeningEquip.FragmentShop;
		// Icon i shows table row i, so FragmentIcons needs at least as many entries as the table
		// has rows. A row whose item is not found leaves its icon unchanged.
		for (int i = 0; i < fragmentShop.Count; i++)
		{
			Item item = TableManagerCS.instance.ItemTable.Find(fragmentShop[i].itemidx);
			if (item != null)
			{
				FragmentIcons[i].FindChild("item").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_ITEM, item.g_index);
				FragmentIcons[i].FindChild("item/back").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
				FragmentIcons[i].FindChild("name").GetComponent<UILabel>().text = item.itmnames;
			}
		}
		setFragmentTypeState(_type);
	}

	private void setFragmentPopupReward(FragmentList product)
	{
		tmpFragmentProduct = product;
		SetFinanceData(_SelectBuyFragmentType, _uiFinanceController._Finance);
		string text = TableManagerCS.instance.FindIconName(product.rewardtype);
		FragmentHaveSprite.spriteName = text;
		FragmentHaveSprite.MakePixelPerfect();
		// The price scales with the number of buycnt steps bought. With v1 = 50 and buycnt = 10,
		// an amount of 30 costs 50 * 30 / 10 = 150; integer division drops any remainder.
		fragmentBuyValue = product.v1 * fragmentCntValue / product.buycnt;
		FragmentBuyLabel.text = $"[b]{fragmentBuyValue}[/b]";
		FragmentBuySprite.spriteName = text;
		FragmentBuySprite.MakePixelPerfect();
	}

	private void setFragmentTypeState(eFragmentType _type)
	{
		// Picking the current type again does nothing, so the amount the player stepped to is
		// kept.
		if (_SelectBuyFragmentType == _type)
		{
			return;
		}
		// The sound plays only when switching away from an earlier choice, not on the first
		// selection made through Init.
		if (_SelectBuyFragmentType != 0)
		{
			SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0f);
		}
		_SelectBuyFragmentType = _type;
		for (int i = 0; i < FragmentIcons.Length; i++)
		{
			if ((int)_SelectBuyFragmentType == i + 1)
			{
				FragmentIcons[i].FindChild("select").gameObject.SetActive(true);
			}
			else
			{
				FragmentIcons[i].FindChild("select").gameObject.SetActive(false);
			}
		}
		FragmentList fragmentList = TableManagerCS.instance.Shop_AwakeningEquip.FragmentShop[(int)_SelectBuyFragmentType - 1];
		// Changing product resets the amount to one buy step.
		fragmentCntValue = fragmentList.buycnt;
		FragmentCntLabel.text = $"{fragmentCntValue}";
		setFragmentPopupReward(fragmentList);
	}

	public void SetFinanceData(eFragmentType _type, FinanceParameter _finance)
	{
		FragmentList fragmentList = TableManagerCS.instance.Shop_AwakeningEquip.FragmentShop[(int)_type - 1];
		// Gems are read from the cash balance; any other reward type leaves the label as it was.
		if (fragmentList.rewardtype == RewardType.Gold)
		{
			FragmentHaveLabel.text = $"{_finance.gold}";
		}
		else if (fragmentList.rewardtype == RewardType.Gems)
		{
			FragmentHaveLabel.text = $"{_finance.cash}";
		}
		else if (fragmentList.rewardtype == RewardType.Ruby)
		{
			FragmentHaveLabel.text = $"{_finance.ruby}";
		}
		FragmentHaveSprite.spriteName = TableManagerCS.instance.FindIconName(fragmentList.rewardtype);
		FragmentHaveSprite.MakePixelPerfect();
	}

	public void SelectFragmentTypeBtn()
	{
		Transform transform = UIButton.current.transform;
		// A click on the icon that is already selected is ignored. The button's object name must
		// parse to the fragment type number, or int.Parse throws.
		if (!(transform == null) && !transform.FindChild("select").gameObject.activeInHierarchy)
		{
			int num = int.Parse(UIButton.current.name);
			setFragmentTypeState((eFragmentType)num);
		}
	}

	public void SelectFragmentIncCnt()
	{
		FragmentList fragmentList = TableManagerCS.instance.Shop_AwakeningEquip.FragmentShop[(int)_SelectBuyFragmentType - 1];
		if (fragmentList != null)
		{
			// Stepping wraps around: at or above buymax the amount goes back to one step, priced
			// at v1. With buycnt 10, buymax 30 and v1 50, the amount goes 10 → 20 (100) → 30 (150)
			// → 10 (50).
			if (fragmentCntValue >= fragmentList.buymax)
			{
				fragmentCntValue = fragmentList.buycnt;
				fragmentBuyValue = fragmentList.v1 * fragmentList.buycnt / fragmentList.buycnt;
			}
			else
			{
				fragmentCntValue += fragmentList.buycnt;
				fragmentBuyValue = fragmentCntValue * fragmentList.v1 / fragmentList.buycnt;
			}
			FragmentCntLabel.text = $"{fragmentCntValue}";
			FragmentBuyLabel.text = $"[b]{fragmentBuyValue}[/b]";
		}
	}

	public void SelectFragmentDecCnt()
	{
		FragmentList fragmentList = TableManagerCS.instance.Shop_AwakeningEquip.FragmentShop[(int)_SelectBuyFragmentType - 1];
		if (fragmentList != null)
		{
			// Works like increment in reverse: at or below one step the amount jumps to buymax.
			// With buycnt 10, buymax 30 and v1 50, the amount goes from 10 to 30 at a price of
			// 150.
			if (fragmentCntValue <= fragmentList.buycnt)
			{
				fragmentCntValue = fragmentList.buymax;
				fragmentBuyValue = fragmentList.v1 * fragmentList.buymax / fragmentList.buycnt;
			}
			else
			{
				fragmentCntValue -= fragmentList.buycnt;
				fragmentBuyValue = fragmentCntValue * fragmentList.v1 / fragmentList.buycnt;
			}
			FragmentCntLabel.text = $"{fragmentCntValue}";
			FragmentBuyLabel.text = $"[b]{fragmentBuyValue}[/b]";
		}
	}

	public void SelectPurchaseBtn()
	{
		// Passes on the values left by the last select or step; nothing is recomputed here.
		PopupManager.instance.MakeAwakenFragmentBuyPopup(tmpFragmentProduct, _SelectBuyFragmentType, fragmentBuyValue, fragmentCntValue);
	}

	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
