using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.BossRaid;
using ServerCommon.Chattings;

/// <summary>
/// The boss raid's waiting screen (UIState.BossRaidReady). From here the player joins a room
/// announced in chat: the game server is asked to join that room, then the room server is
/// connected and the party screen opens. While that runs the screen is searching.
/// </summary>
public class BossRaidReady : MonoBehaviour
{
    private UIController _uiController;
    private bool bSearching = false;
    private string RevParam = default(string);

    private void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    /// <summary>
    /// Joins the room of a chat shout, with the role the player plays. A second call while a join
    /// is still searching does nothing.
    /// </summary>
    public void SelectJoinRaidOnChat(BroadCastBossRaidRoomShoutNotificationParameter notification)
    {
        if (bSearching)
            return;
        bSearching = true;

        if (_uiController == null)
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        List<object> packet = new List<object>();
        packet.Add(notification.roomno);
        packet.Add((int)_uiController.BossRaidUIUserData.roleType);
        packet.Add(string.Empty);

        RevParam = default(string);
        NetworkCS.instance.Connect(PacketType.BossRaid_DirectJoinPartyRequestParameter, packet, RevDelegate);
        StartCoroutine(networkRev());
    }

    /// <summary>
    /// Waits for the join reply; a joined room is then connected on the room server.
    /// </summary>
    IEnumerator networkRev()
    {
        do
        {
            yield return null;
        } while (RevParam == default(string) && bSearching);

        if (bSearching == false)
            yield break;

        if (NetworkCS.ResultValue == (int)PacketResult.Success)
        {
            BossRaid_DirectJoinPartyResultParameter res = Newtonsoft.Json.JsonConvert.DeserializeObject<BossRaid_DirectJoinPartyResultParameter>(RevParam);
            _uiController.BossRaid_DirectJoinPartyResult = res;
            RevParam = default(string);
            StartCoroutine(MOConnection.instance.ConnectMOServer(res.roomInfo, EnterParty, exitSearchingPopup));
        }
        else
        {
            RevParam = default(string);
            NetworkCS.CheckNetworkError();
            exitSearchingPopup();
        }
    }

    private void EnterParty()
    {
        bSearching = false;
        _uiController.ChangeUI2(UIState.BossRaidParty);
    }

    /// <summary>
    /// Ends the search: a join whose reply has not come yet is dropped, and the screen takes
    /// new requests again.
    /// </summary>
    public void exitSearchingPopup()
    {
        bSearching = false;
        RevParam = default(string);
    }
}
