using UnityEngine;

/// <summary>
/// Screen for checking a guild name and founding a guild; network replies are parsed on arrival and
/// acted on in Update.
/// </summary>
public class GuildCreate : MonoBehaviour {

    [HideInInspector]
    public UIController _uiController;

    public UILabel GuildName;
    public UILabel GuildIntroduce;

    ServerCommon.Guild.CheckGuildNameResultParameter CheckGuildNameResult;
    /// <summary>
    /// Set by the reply callback and cleared in Update, so each reply shows at most one popup.
    /// </summary>
    bool bCheckGuildName;

    ServerCommon.Guild.CreateGuildResultParameter CreateGuildResult;
    bool bCreateGuildResult;

    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }
	// Update is called once per frame
	void Update () {
        CheckGuildNameUpdate();
        GuildCreateUpdate();
	}

    public void CheckDuplecate()
    {
        // The server reads the name as the only parameter.
        System.Collections.Generic.List<System.Object> parameter = new System.Collections.Generic.List<System.Object>(); //파라미터 리스트 생성
        parameter.Add(GuildName.text);
        NetworkCS.instance.Connect(ServerCommon.PacketType.CheckGuildNameRequestParameter, parameter, CheckDlg); //패킷 보내기
    }

    void CheckDlg(ref string p) //패킷이 도착했을 때 string형으로 온 데이터를 원하는 객체로 리턴 한다. 
    {
        // The parsed result is stored before the flag is raised, so Update never sees the flag
        // without the result.
        this.CheckGuildNameResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Guild.CheckGuildNameResultParameter>(p);
        bCheckGuildName = true;
    }

    void CheckGuildNameUpdate()
    {
        if (bCheckGuildName)
        {
            // Cleared before showing the popup so the next frame does not repeat it.
            bCheckGuildName = false;

            if (NetworkCS.CheckNetworkError())
            {
                PopupManager.instance.MakePopup(PopupType.OK, "사용가능");
            }
        }
    }

    public void RecommandBtn()
    {
        _uiController.ChangeUI(UIState.GuildLobby, null, true);
    }

    public void MakeGuildBtn()
    {
        // The gold check happens before sending, so a short player gets the store popup and no
        // request goes out.
        if(_uiController._FinaceObject._Finance.gold < 50000)    //가지고 있는 골드가 5만
        {
            PopupManager.instance.MakePopup(PopupType.OKCLR, TableManagerCS.instance.GetErrorMsg(51), _uiController._FinaceObject.GoStoreGold);
            return;
        }

        System.Collections.Generic.List<System.Object> parameter = new System.Collections.Generic.List<System.Object>(); //파라미터 리스트 생성
        // Parameter order is name after the payment type and introduction last; the server reads
        // them by position.
        parameter.Add(1);   //골드로 생성
        parameter.Add(GuildName.text);  //길드명
        parameter.Add(GuildIntroduce.text); //길드 소개 메시지
        NetworkCS.instance.Connect(ServerCommon.PacketType.CreateGuildRequestParameter, parameter, CreateDlg); //패킷 보내기
    }

    void CreateDlg(ref string p) //패킷이 도착했을 때 string형으로 온 데이터를 원하는 객체로 리턴 한다. 
    {
        this.CreateGuildResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Guild.CreateGuildResultParameter>(p);
        bCreateGuildResult = true;
    }

    void GuildCreateUpdate()
    {
        if (bCreateGuildResult)
        {
            bCreateGuildResult = false;

            // The player is in the guild just founded (RevCreateGuild took the reply's finance): the guild lobby
            // opens as for a member.
            if (NetworkCS.CheckNetworkError())
            {
                NetworkCS.bGuildJoin = true;
                _uiController.GetEnterLobby.bJoinGuild = true;
                _uiController.GetEnterLobby.guildInfo = CreateGuildResult.guildinfo;
                _uiController.ChangeUI2(UIState.GuildLobby);
            }
        }
    }
}
