/*
 * Buys a growth room ticket. BuyTicket checks the table cost against the player's balance and
 * sends the request; the network callback stores the parsed reply and raises a flag, and Update
 * applies the reply on a later frame. On success, the lobby's ticket count and refill timer are
 * updated, the popup closes and the purchase limit info is refreshed.
 */
using UnityEngine;

public class PopupBuyGrowthTicket : MonoBehaviour
{
	private UIController _uiController;

	private Popup Pop;

	private ServerCommon.GrowthRoom.GrowthRoom_BuyTicketResultParameter GrowthRoom_BuyTicketResult;

	private bool bGrowthRoom_BuyTicketResult;

	private void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
	}

	private void Update()
	{
		BuyTicketReceive();
	}

	public void Init(Popup _pop)
	{
		Pop = _pop;
	}

	public void BuyTicket()
	{
		ServerCommon.RewardValueDesc ticketCost = TableManagerCS.instance.GrowthRoomTable.GetTicketCost();
		// Nothing is sent when the player cannot pay; the request itself carries no parameters.
		if (ManagerCS.instance.CheckEnoughCost(ticketCost.type, ticketCost.v1))
		{
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			NetworkCS.instance.Connect(ServerCommon.PacketType.GrowthRoom_BuyTicketRequestParameter, list, BuyTicketDlg, false);
		}
	}

	private void BuyTicketDlg(ref string data)
	{
		GrowthRoom_BuyTicketResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.GrowthRoom.GrowthRoom_BuyTicketResultParameter>(data);
		bGrowthRoom_BuyTicketResult = true;
	}

	private void BuyTicketReceive()
	{
		if (!bGrowthRoom_BuyTicketResult)
		{
			return;
		}
		// The flag is cleared before the reply is handled, so each reply is applied only once.
		bGrowthRoom_BuyTicketResult = false;
		if (NetworkCS.CheckNetworkError(null))
		{
			_uiController.GrowthRoom_EnterResult.ticketcnt = GrowthRoom_BuyTicketResult.ticketcnt;
			_uiController._FinaceObject.SetGrowthTicketTimer(GrowthRoom_BuyTicketResult.ticketcnt, GrowthRoom_BuyTicketResult.remaintimesec);
			Pop.PressCloseBtn();
			ManagerCS.instance.UpdateActiveLimitInfo(ServerCommon.PacketType.GrowthRoom_BuyTicketRequestParameter, GrowthRoom_BuyTicketResult.limit);
		}
	}
}
