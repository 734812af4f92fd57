using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.BossRaid;
using ServerCommon.Chattings;
using ServerCommon.Enums;
using Newtonsoft.Json;

/// <summary>
/// The boss raid's waiting screen (UIState.BossRaidReady). From here the player creates a party
/// room, joins one the server picks (quick join) or joins a room announced in chat: the game
/// server is asked for the room, then the room server named in the reply's roomInfo is connected
/// and the party screen opens. While that runs the screen is searching. Its team button opens the
/// raid's team setting.
/// </summary>
public class BossRaidReady : MonoBehaviour
{
    private UIController _uiController;
    private bool bSearching = false;
    private string RevParam = default(string);
    /// <summary>
    /// Reads the pending request's reply: keeps it on the UIController and gives its roomInfo.
    /// </summary>
    private System.Func<string, BossRaidRoomDesc> RevRoomInfo;

    private void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    private UIController Controller
    {
        get
        {
            if (_uiController == null)
                _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
            return _uiController;
        }
    }

    /// <summary>
    /// Joins the room of a chat shout, with the role the player plays. A second call while a join
    /// is still searching does nothing.
    /// </summary>
    public void SelectJoinRaidOnChat(BroadCastBossRaidRoomShoutNotificationParameter notification)
    {
        List<object> packet = new List<object>();
        packet.Add(notification.roomno);
        packet.Add((int)Controller.BossRaidUIUserData.roleType);
        packet.Add(string.Empty);

        searchRoom(PacketType.BossRaid_DirectJoinPartyRequestParameter, packet, delegate (string param)
        {
            Controller.BossRaid_DirectJoinPartyResult = JsonConvert.DeserializeObject<BossRaid_DirectJoinPartyResultParameter>(param);
            return Controller.BossRaid_DirectJoinPartyResult.roomInfo;
        });
    }

    /// <summary>
    /// Creates a party room of the room type and difficulty chosen, open or kept by a password,
    /// with the role the player plays.
    /// </summary>
    public void SelectCreateRaidParty(BossRaidRoomType roomType, BossRaidDifficult difficult, bool bPrivateRoom, string password)
    {
        List<object> packet = new List<object>();
        packet.Add((int)roomType);
        packet.Add((int)Controller.BossRaidUIUserData.roleType);
        packet.Add(bPrivateRoom);
        packet.Add((int)difficult);
        packet.Add(password);

        searchRoom(PacketType.BossRaid_CreateRaidPartyRequestParameter, packet, delegate (string param)
        {
            Controller.BossRaid_CreateRaidPartyResult = JsonConvert.DeserializeObject<BossRaid_CreateRaidPartyResultParameter>(param);
            return Controller.BossRaid_CreateRaidPartyResult.roomInfo;
        });
    }

    /// <summary>
    /// Joins a room of the room type and difficulty chosen that the server picks, with the role
    /// the player plays.
    /// </summary>
    public void SelectQuickJoinParty(BossRaidRoomType roomType, BossRaidDifficult difficult)
    {
        List<object> packet = new List<object>();
        packet.Add((int)roomType);
        packet.Add((int)Controller.BossRaidUIUserData.roleType);
        packet.Add((int)difficult);

        searchRoom(PacketType.BossRaid_QuickJoinPartyRequestParameter, packet, delegate (string param)
        {
            Controller.BossRaid_QuickJoinPartyResult = JsonConvert.DeserializeObject<BossRaid_QuickJoinPartyResultParameter>(param);
            return Controller.BossRaid_QuickJoinPartyResult.roomInfo;
        });
    }

    /// <summary>
    /// Sends a room request unless one is still searching; revRoomInfo reads its reply.
    /// </summary>
    private void searchRoom(PacketType type, List<object> packet, System.Func<string, BossRaidRoomDesc> revRoomInfo)
    {
        if (bSearching)
            return;
        bSearching = true;

        RevParam = default(string);
        RevRoomInfo = revRoomInfo;
        NetworkCS.instance.Connect(type, packet, RevDelegate);
        StartCoroutine(networkRev());
    }

    /// <summary>
    /// Waits for the room's reply; its room is then connected on the room server.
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
            BossRaidRoomDesc roomInfo = RevRoomInfo(RevParam);
            RevParam = default(string);
            StartCoroutine(MOConnection.instance.ConnectMOServer(roomInfo, EnterParty, exitSearchingPopup));
        }
        else
        {
            RevParam = default(string);
            NetworkCS.CheckNetworkError();
            exitSearchingPopup();
        }
    }

    /// <summary>
    /// The team button: the raid's team setting, which saves the team in use and comes back here.
    /// </summary>
    public void SelectTeamSettingBtn()
    {
        Controller.ChangeUI2(UIState.BossRaidTeamSetting);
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
