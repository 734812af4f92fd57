/*
 * A mileage help popup showing the player's mileage points, an explanation built from two mileage
 * rates, and, for each shop product, its icon, grade title, cost and a grid of reward rows. setUI
 * walks the products in orderid order and calls setRewardList for each one, which adds one row per
 * matching drop entry from a cached prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupShopMileageHelp : MonoBehaviour
{
	public	UILabel							PointLabel;
	public	UILabel							ExplainLabel;
	public	UISprite[]						IconImgs;
	public	UILabel[]						IconTitleLabels;
	public	UILabel[]						IconMileageLabels;
	public	UIScrollView[]					IconScrollViews;
	public	UIGrid[]						IconGrids;
	private	Popup							popup;
	private	ShopExMileageTable.MileageInfo 	diaValueInfo;
	private	ShopExMileageTable.MileageInfo 	rubyValueInfo;
	private	UIController					_uiContoller;
	/// <summary>
	/// Prefab cache loaded on first use by setRewardList and shared by all the grids.
	/// </summary>
	private	GameObject						tStoreMileageRewardList;

	void Awake()
	{
		_uiContoller					= GameObject.Find("UIObject").GetComponent<UIController>();
	}

	public void	Init(Popup _popup)
	{
		popup							= _popup;
		// Entry 0 is read as the diamond rate and entry 1 as the ruby rate, so the table needs at
		// least two entries.
		diaValueInfo					= TableManagerCS.instance.ShopExMileageTable.mileageinfo[0];
		rubyValueInfo					= TableManagerCS.instance.ShopExMileageTable.mileageinfo[1];

		setUI();
	}
	
	void setUI()
	{
		PointLabel.text = string.Format("{0}", _uiContoller.GetEnterLobby.shop_mileagePoint.ToString( "#,##0" ));
		ExplainLabel.text				= SSLocalization.Format("Shop", 297, diaValueInfo.accpoint, rubyValueInfo.accpoint);

		List<ShopExMileageTable.ProductInfo> products			= TableManagerCS.instance.ShopExMileageTable.products;
		// Sorts the table's own list in place, so any other reader of products also sees orderid
		// order afterwards.
		products.Sort(delegate (ShopExMileageTable.ProductInfo a, ShopExMileageTable.ProductInfo b) { return a.orderid.CompareTo(b.orderid); });

		ShopExMileageTable.ProductInfo	_info					= null;
		// Product i fills slot i of every Icon array, so each array needs at least as many entries
		// as there are products.
		for( int i=0; i<products.Count; i++ )
		{
			_info						= products[i];
			IconImgs[i].spriteName		= _info.iconName;
			string _grade				= string.Empty;
			switch( _info.Grade )
			{
			case ShopExMileageTable.ProductGrade.S:	_grade			= SSLocalization.Format("Shop", 298);	break;
			case ShopExMileageTable.ProductGrade.A:	_grade			= SSLocalization.Format("Shop", 299);	break;
			case ShopExMileageTable.ProductGrade.B:	_grade			= SSLocalization.Format("Shop", 300);	break;
			}
			
			IconTitleLabels[i].text		= SSLocalization.Format("Shop", 313, _grade);
			IconMileageLabels[i].text	= SSLocalization.Format("Shop", 301, _info.spend_mileage.ToString("#,##0"));

			setRewardList(IconGrids[i], _info);
		}
	}

	private	void setRewardList(UIGrid _grid, ShopExMileageTable.ProductInfo _info)
	{
		// Every drop row that shares the product's dropidx becomes an entry; with no match, the
		// grid stays empty.
		List<ShopExMileageTable.DropListInfo>	_droplist	= TableManagerCS.instance.ShopExMileageTable.droplist.FindAll(row => row.dropidx == _info.dropidx);

		if(tStoreMileageRewardList == null)
		{
			tStoreMileageRewardList = Resmanager.Load("UI/ListItem/ShopMileageRewardList", "prefab") as GameObject;
		}

		GameObject obj											= null;
		for(int i = 0; i < _droplist.Count; ++i)
		{
			obj													= NGUITools.AddChild(_grid.gameObject, tStoreMileageRewardList);
			obj.transform.FindChild("Sprite/icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName(_droplist[i].RewardType, _droplist[i].v1, _droplist[i].v2, _droplist[i].v3);
			obj.transform.FindChild("explain").GetComponent<UILabel>().text	= ManagerCS.instance.GetRewardExplain(_droplist[i].RewardType, _droplist[i].v1, _droplist[i].v2, _droplist[i].v3);
		}
		// Repositions once, after all the children are added.
		_grid.Reposition();
	}

	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
