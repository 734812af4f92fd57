/*
 * Shows the result of a mileage box exchange. It finds the product by the result's box index,
 * closes if none matches, and otherwise displays the first received reward's icon and text with
 * the product grade.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.RenewShop;

public class PopupShopMileageResult : MonoBehaviour
{
	public	UISprite					RewardImg;
	public	UILabel						RewardExplainLabel;
	private	Popup						popup;
	private	ExchangeMileageBoxResult	res;

	public void	Init(Popup _popup, ExchangeMileageBoxResult _res)
	{
		popup							= _popup;
		res								= _res;

		setUI();
	}
	
	void setUI()
	{
		ShopExMileageTable.ProductInfo _info	= TableManagerCS.instance.ShopExMileageTable.products.Find(row => row.boxidx == res.boxidx);
		if(_info == null)
		{
			popup.PressCloseBtn();
			return;
		}

		string icon						= string.Empty;
		string explain					= string.Empty;
		// Only the first reward is shown; with no rewards, the icon and text stay empty.
		for( int i=0; res.takeproducts != null && i<res.takeproducts.Count; i++ )
		{
			if(res.takeproducts != null)
			{
				icon					= TableManagerCS.instance.FindIconName(res.takeproducts[i]);
				explain					= ManagerCS.instance.GetRewardExplain(res.takeproducts[i].type, res.takeproducts[i].v1, res.takeproducts[i].v2, res.takeproducts[i].v3);
				break;
			}
		}

		string _grade					= string.Empty;
		// Grades other than S, A and B give an empty grade text.
		switch( _info.Grade )
		{
		case ShopExMileageTable.ProductGrade.S:	_grade = SSLocalization.Format("Shop", 298);	break;
		case ShopExMileageTable.ProductGrade.A:	_grade = SSLocalization.Format("Shop", 299);	break;
		case ShopExMileageTable.ProductGrade.B:	_grade = SSLocalization.Format("Shop", 300);	break;
		}
		RewardImg.spriteName			= icon;
		RewardExplainLabel.text			= SSLocalization.Format("Shop", 317, _grade, explain);
	}

	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
