/*
 * A confirmation popup for spending mileage on a box. Init takes a product row and shows its icon
 * and a localized text with the mileage cost and grade, and the OK button hands the exchange
 * request to the store screen.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;

public class PopupShopMileageAsk : MonoBehaviour
{
	public	UISprite					BoxImg;
	public	UILabel						BoxExplainLabel;
	private	Popup						popup;
	private	ShopExMileageTable.ProductInfo	info;
	private	UIController			_uiContoller;
	private RenewalStoreUI			_uiStore;
	
	void Awake()
	{
		_uiContoller					= GameObject.Find("UIObject").GetComponent<UIController>();
		// The store UI is read from whichever state object is current when Awake runs.
		_uiStore						= _uiContoller.CurStateObject.GetComponent<RenewalStoreUI>();
	}

	public void	Init(Popup _popup, ShopExMileageTable.ProductInfo _info)
	{
		popup							= _popup;
		info							= _info;

		setUI();
	}

	void setUI()
	{
		// A null product closes the popup at once without filling the UI.
		if(info == null)
		{
			SelectCloseBtn();
			return;
		}

		BoxImg.spriteName				= info.iconName;
		string _grade					= string.Empty;
		// Grades other than S, A and B leave the grade text empty.
		switch( info.Grade )
		{
		case ShopExMileageTable.ProductGrade.S:	_grade = SSLocalization.Format("Shop", 298);	break;
		case ShopExMileageTable.ProductGrade.A:	_grade = SSLocalization.Format("Shop", 299);	break;
		case ShopExMileageTable.ProductGrade.B:	_grade = SSLocalization.Format("Shop", 300);	break;
		}
		// The cost is formatted with thousand separators, so 12500 shows as 12,500.
		string _str						= SSLocalization.Format("Shop", 314, info.spend_mileage.ToString("#,##0"), _grade);
		BoxExplainLabel.text			= _str;
	}

	/**
	 * 확인 버튼
	 */
	public void SelectPurchaseBtn()
	{
		// Resets the store's wait timer before handing it the exchange request packet type, then
		// closes through the OK path.
		_uiStore.Popup_WaitTime			= 0.0f;
		_uiStore.ReceivePacket( PacketType.ExchangeMileageBoxRequest );
		popup.PressOKBtn();
	}

	public void SelectCloseBtn()
	{
		popup.PressCloseBtn();
	}
}
