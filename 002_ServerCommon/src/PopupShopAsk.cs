/*
 * Confirmation popup for a store purchase. Awake reads the selected product from the current store
 * screen and clears its pick count. OK sends the store request for that product, runs the optional
 * callback and closes, while Close runs only the cancel callback and closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupShopAsk : MonoBehaviour
{
	public UILabel ContentLabel;

	private Popup popup					= null;

	private delegatePopupMessage okDlg	= null;
	private delegatePopupMessage clrDlg	= null;

	private UIController _uiController = null;
	private RenewalStoreUI _uiStore = null;

	private RenewalStoreUI.ProductInfo info = null;
	private List<object> revPacketList = new List<object>();
	private void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		_uiStore = _uiController.CurStateObject.GetComponent<RenewalStoreUI>();
		info = _uiStore.GetProductInfo();
		_uiStore.ClearPickCount();
	}
		
	public void Init(Popup _popup, string _content, delegatePopupMessage _okdlg, delegatePopupMessage _clrdlg)
	{
		popup = _popup;

		okDlg = _okdlg;
		clrDlg = _clrdlg;

		ContentLabel.text = _content;
	}

	public void SelectOkBtn()
	{
		// The store request goes out before the caller's OK callback runs.
		_uiStore.ReceivePacket(info.FunType);

		if(okDlg != null)	okDlg();

		popup.PressOKBtn();
	}

	public void SelectCloseBtn()
	{
		if(clrDlg != null)	clrDlg();

		popup.PressCloseBtn();
	}
}
