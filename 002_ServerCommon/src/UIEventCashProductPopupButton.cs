using UnityEngine;

/// <summary>
/// The popup that offers an event cash product (a guerrilla pack or the premium sale).
/// PopupManager.MakeEventCashProductPopup gives it; StoreUI fills its texts, timer and buttons
/// through SetEventCashProductPopup, the same as for any other Popup.
/// </summary>
public class UIEventCashProductPopupButton : Popup
{
}
