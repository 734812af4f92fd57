/*
 * Turns a clicked chat link into a boss raid join: the link text under the pointer is parsed as a
 * JSON room notification, and a confirm popup shows its room number. Confirming closes the chat
 * and hands the notification to the BossRaidReady screen. OnClick fills the shared fields that
 * JoinRaid later reads.
 */
using UnityEngine;
using ServerCommon.Chattings;
using Newtonsoft.Json;

public class JoinRaidOnChat : MonoBehaviour {

	private UIController _uiController;
	private ChatUI _chatUI;
	private BroadCastBossRaidRoomShoutNotificationParameter notification;

	private void OnClick() {
		UILabel label = GetComponent<UILabel>();
		if (label != null) {
			_chatUI = GameObject.Find("Chat").GetComponent<ChatUI>();
			
			if (GameObject.Find("UIObject") != null) {
				_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
				
				if (_uiController.State.Equals(UIState.BossRaidReady)) {
					string url = label.GetUrlAtPosition(UICamera.lastWorldPosition);
					// The link text itself is the JSON payload; a null result skips the popup.
					notification = JsonConvert.DeserializeObject<BroadCastBossRaidRoomShoutNotificationParameter>(url);
					
					if (notification != null) {
						PopupManager.instance.MakePopup (PopupType.OKCLR, SSLocalization.Format("BossRaidUI", 275, notification.roomno), 
						                                 JoinRaid, null, default(Vector3), 3.0f, -1);	
					}				
				} else {
					PopupManager.instance.MakePopup (PopupType.OK, SSLocalization.Format("BossRaidUI", 276), null, null,
				                                 default(Vector3), 3f, -1);
				}
			}
		}
	}
	
	private void JoinRaid() {
		// The state is checked again because the UI may leave BossRaidReady while the popup is
		// open.
		if (_uiController.State.Equals(UIState.BossRaidReady)) {
			BossRaidReady raidReady = _uiController.CurStateObject.GetComponent<BossRaidReady>();
			_chatUI.SelectCloseBtn();

			raidReady.SelectJoinRaidOnChat(notification);
		}
	}
}
