/*
 * Drives the NGUI chat window. Update drains NetworkCS's received chat queue into either the
 * normal or the guild grid through PushMessage. PushMessage picks a row prefab for each message
 * type, fills in the sender name, arena grade mark and country flag, and names the row by tick
 * count so that alphabetic grid sorting keeps arrival order. Notices are rebuilt into their own
 * grid and shown one at a time in banner modules by a coroutine, while the chat panels' clip
 * regions shrink to leave room for them. Tapping a row opens an account, hero, pet or equipment
 * popup; these store the tapped ids in fields that later buttons read. A per-player ban list, kept
 * in PlayerPrefs as base64 JSON, drops messages from banned senders.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.Pets;

/// <summary>
/// Relies on many inspector-assigned references, and Awake and Start also find children by fixed
/// hierarchy paths, so renaming those children in the prefab breaks the lookups with null
/// references.
/// </summary>
public class ChatUI : MonoBehaviour {
	public UIInput mInput;
	public UIInput mGuildInput;
	public UIGrid ChatList;
	public UIGrid GuildChatList;
	/// <summary>
	/// Not exposed in the inspector; Start finds it under Panel/NoticeDraggablePanel/Grid, so the
	/// notice builders and CalcChatPanelClip need Start to have run first.
	/// </summary>
	UIGrid NoticeChatGrid;

	public UIInput ChannelInput;
	public UILabel TopNoticeText;
    public UILabel TopGuildNoticeText;
    public UILabel ChannelText;
	
	public GameObject MainModule;
	public GameObject NoticeModule;
	public GameObject GuildNoticeModule;
    public UILabel NoticeText;
    public UILabel GuildNoticeText;
	/// <summary>
	/// Track which banner module is showing; NoticeModuleUpdate switches between them and
	/// LastNoticeDeActive clears both.
	/// </summary>
	bool NoticeActive = false;
    bool GuildNoticeActive = false;
	
    public GameObject HeroPopup;
	public GameObject PetPopup;
    public GameObject AccountPopup;
    public GameObject ItemPopup;
	public CharModelViewUI ModelView;
	public CharModelViewUI ModelPetView;
	
	/// <summary>
	/// Hold the ids of the last tapped chat row. AccountInfo, HeroInfo, EquipInfo and PetInfo set
	/// them, and VisitFriend, AddFriendBtn, BanUserBtn and SkillBtn read them later, so those
	/// buttons act on whichever row was opened most recently. heroidx also holds an equipment id
	/// after EquipInfo.
	/// </summary>
	int heroidx = 0;
	int petidx = 0;
	Int64 accidx = 0;
	string usernick = "";
    int passiveid = 0;
    int passiveid2 = 0;
	/// <summary>
	/// Set by network callbacks and consumed once by VisitUpdate and SendFriendUpdate from Update,
	/// so the follow-up UI work runs on the next frame after the reply arrives.
	/// </summary>
	bool bVisit = false;
	bool bSendFriend = false;
	
	/// <summary>
	/// Row prefabs, loaded on first use by PushMessage or the notice builders and reused for every
	/// later row of that kind.
	/// </summary>
	private GameObject tChatNormalMessage;
	private GameObject tChatNoticeMessage;
    private GameObject tChatItemMessage;
	private GameObject tChatHeroMessage;
    private GameObject tChatPetMessage;
	
    /// <summary>
    /// NGUI color tags; names wrapped in redcolor are closed with "[-]" so the color does not run
    /// into following text.
    /// </summary>
    string redcolor = "[FF2F2A]";
    string magentacolor = "[FF1CB1]";
	
	/// <summary>
	/// Vertical offset each new row gets through Translate, scaled by this object's y scale, before
	/// the grid's Reposition places it.
	/// </summary>
	float space = 40;
	
	/// <summary>
	/// Skill grid position captured in Start so HeroInfo can undo the half-icon shift it applies
	/// for grade 7 heroes when a different hero is opened.
	/// </summary>
	Vector3 FirstHeroPopupGridPos;

    int SynastryType;

    /// <summary>
    /// Scratch fields shared by every branch of PushMessage; after a call they hold only the values
    /// for the last message handled.
    /// </summary>
    UIGrid TargetGrid;
    GameObject obj;
    UITexture flagtex;
    ServerCommon.DataTables.WorldArenaRankTable.GradeInfo gradeInfo;
    ServerCommon.DataTables.WorldArenaRankTable.RankInfo rankInfo;
    string countrycode;

    /// <summary>
    /// Normal and guild versions of the existing-server and integration-server buttons, plus the
    /// integration world dropdown; all are cached in Awake and toggled by InitServerSelectBtn,
    /// GuildBtn and the world selection handlers.
    /// </summary>
    GameObject ExistingServerBtnObj;
    GameObject IntegrationServerBtnObj;
    GameObject GuildExistingServerBtnObj;
    GameObject GuildIntegrationServerBtnObj;
    GameObject ServerSelectListObj;
	
    UIController _uiController;
    /// <summary>
    /// When the cache field is null, searches for "UIObject" on every access without storing the
    /// result, and yields null if that object is absent. Only VisitFriend fills the cache.
    /// </summary>
    UIController getUiController {get{if( _uiController == null && GameObject.Find("UIObject") != null){ return GameObject.Find("UIObject").GetComponent<UIController>();}else{ return _uiController;}  } }
    
	void Awake()
	{
            // Finds the server selection buttons by path once; the dropdown list is a child of the
            // integration button, so that button must exist first.
            ExistingServerBtnObj = transform.FindChild("Panel/NormalObj/btn1").gameObject;
            IntegrationServerBtnObj = transform.FindChild("Panel/NormalObj/Global").gameObject;
            GuildExistingServerBtnObj = transform.FindChild("Panel/GuildObj/btn1").gameObject;
            GuildIntegrationServerBtnObj = transform.FindChild("Panel/GuildObj/Global").gameObject;
            ServerSelectListObj = IntegrationServerBtnObj.transform.FindChild("Global_list").gameObject;
	}
	// Use this for initialization
	void Start () {
        // Keeps the normal chat input to a single line so Enter submits instead of wrapping.
        mInput.label.maxLineCount = 1;
        // Makes the background sprite 500 units taller than the UIRoot's active height, so it
        // still covers the screen when Update lifts it above the on-screen keyboard.
        ChatPanel.height = this.GetComponent<UIRoot>().activeHeight + 500;
        // Saved so Update can put the panel back once the touch keyboard hides.
        ChatPanelBasePos = ChatPanel.transform.localPosition;
        // Loading here fills NetworkCS.BanList before any message reaches PushMessage, which
        // filters against it.
        LoadBanList();
		FirstHeroPopupGridPos = HeroPopup.transform.FindChild("Panel/Skill/Grid").localPosition;
		NoticeChatGrid = transform.FindChild("Panel/NoticeDraggablePanel/Grid").GetComponent<UIGrid>();
	}

    void OnApplicationFocus()
    {
        // Sends the chat login again with the current token, nickname, country flag, both arena
        // values and guild index, then marks both grids to reposition on their next update.
        // Skipped when no chat server connection object exists.
        if (NetworkCS.ChatServer != null)
        {
            NetworkCS.ChatServer.LogIn(NetworkCS.UserAccount.ctoken, NetworkCS.UserNickName, ApplicationData.HiveCountryFlag, ManagerCS.instance.UserArena, ManagerCS.instance.UserArena_ex, NetworkCS.iGuildIdx, false);
        }

        if (ChatList != null)
        {
            ChatList.repositionNow = true;
        }

        if (GuildChatList != null)
        {
            GuildChatList.repositionNow = true;
        }
    }
	
	/// <summary>
	/// Queue length read at the start of the frame; only that many messages are dequeued, so
	/// messages that arrive during the loop wait for the next frame.
	/// </summary>
	int MsgQueueCount = 0;
	// Update is called once per frame
	void Update () {
        // While the window is open, every queued message is turned into a row, and ResetGrid then
        // trims and re-sorts once for the whole batch.
        MsgQueueCount = NetworkCS.ReceiveChatMessage.Count;
	    if( MainModule.activeInHierarchy == true )
	    {
		    if(MsgQueueCount > 0) {
				for(int i=0; i<MsgQueueCount; i++)
                {
                    PushMessage(NetworkCS.ReceiveChatMessage.Dequeue());
                }

			    ResetGrid();
			}
	    }
        else if(MsgQueueCount > ServerCommon.GameConstraints.CharNormalMaxListCount)
        {
			// While the window is closed, at most one front message is dropped per frame, and only
			// once the queue is over the normal list cap. With three over the cap, three frames
			// each drop one and the queue settles at the cap.
			NetworkCS.ReceiveChatMessage.Dequeue();
        }
	    
	    // The network side raises this flag; it is cleared before the rebuild so one notice causes
	    // one rebuild.
	    if( NetworkCS.bNewNoticeMessage == true) 
	    {
		    NetworkCS.bNewNoticeMessage = false;
			AddNoticeChatMessage();
	    }
	    
	    // NoticeModuleUpdate sets bLastNotice after it has shown its last banner; this starts the
	    // 5-second timer that hides both banners.
	    if( bLastNotice == true )
	    {
		    bLastNotice = false;
			StartCoroutine(LastNoticeDeActive(5f));
	    }

	    // Both run every frame but do nothing until their network callbacks have set bVisit or
	    // bSendFriend.
	    VisitUpdate();
		SendFriendUpdate();

        // Escape is handled here only when no object named "UIObject" exists in the scene.
        if (Input.GetKeyUp(KeyCode.Escape) && GameObject.Find("UIObject") == null)
        {
            EscapeUpdate();
        }

		// Lifts the chat panel by the reported keyboard height every frame while the keyboard is
		// shown, and puts it back at the position saved in Start once the keyboard hides.
		if(UnityEngine.TouchScreenKeyboard.visible)
		{
			Debug.Log("TouchScreenKeyboard.area.height : " + TouchScreenKeyboard.area.height);
			ChatPanel.transform.localPosition = new Vector3(0, TouchScreenKeyboard.area.height, 0);
		}
		else
		{
			ChatPanel.transform.localPosition = ChatPanelBasePos;
		}
	}

    public void EscapeUpdate()
    {
        // Escape does nothing while the chat window is hidden.
        if (!MainModule.activeInHierarchy) return;
        // Open popups take priority. In the listed PVP, guild war, tournament result and real-time
        // arena screens, Escape is left alone. The costume screen closes the chat window only.
        // Anywhere else, every popup is removed.
        if (PopupManager.CurrentPops.Count > 0)
        {
            if (GameObject.Find("New_PVP_UI") != null)
            {
                return;
            }
            if (GameObject.Find("New_GuildWar_UI") != null)
            {
                return;
            }
            if (GameObject.Find("New_ArenaTournamentResultUI") != null)
            {
                return;
            }
            if (GameObject.Find("New_RealTimeArenaInGameUI") != null)
            {
                return;
            }
            if (GameObject.Find("New_Costume2(Clone)") != null)
            {
                // ResetInputAxes clears the key state for the rest of the frame, so other scripts
                // reading Escape in the same frame do not act on it a second time.
                Input.ResetInputAxes();
                CloseBtn();
                return;
            }
            Input.ResetInputAxes();
            PopupManager.instance.RemoveAllPops();
        }
        else if (HeroPopup.activeInHierarchy == true)
        {
            // Without popups, the first visible chat sub-popup closes, in the order hero, pet,
            // account, item, ban list. Only when none of them is open does Escape close the whole
            // window.
            Input.ResetInputAxes();
            CloseHeroInfo();
        }
        else if (PetPopup.activeInHierarchy == true)
        {
            Input.ResetInputAxes();
            ClosePetInfo();
        }
        else if (AccountPopup.activeInHierarchy == true)
        {
            Input.ResetInputAxes();
            CloseAccountInfo();
        }
        else if (ItemPopup.activeInHierarchy == true)
        {
            Input.ResetInputAxes();
            CloseEquipInfo();
        }
        else if(BanList.activeInHierarchy == true)
        {
            Input.ResetInputAxes();
            BanListCloseBtn();
        }
        else
        {
            Input.ResetInputAxes();
            CloseBtn();
        }
    }
	
	public void OnSubmit()
	{		
        // Submitting while the window is hidden only clears and deselects the input; nothing is
        // sent.
        if (isOnChat() == false)
        {
            mInput.value = string.Empty;
            mInput.isSelected = false;
            return;
        }
		
		if(ChatList != null)
		{
            Debug.Log("UIInput.current.value-------- " + UIInput.current.value);

            if (string.IsNullOrEmpty(mInput.value) == false)
            {
                // Emoji text is never sent. A local system row with the localized "chat" 11 string
                // goes into the grid instead, and the input is cleared.
                char[] emoticon = mInput.value.ToArray();

                if (CheckEmoticon(emoticon))
                {
                    ChatMessage _msg = new ChatMessage();
                    _msg.Type = ChatMessage.ChatType.ChatSystem;
                    _msg.Text = SSLocalization.Format("chat", 11);
                    PushMessage(_msg);
                    ResetGrid();
                    mInput.value = string.Empty;
                    mInput.isSelected = false;
                    return;
                }

                // The abuse filter rewrites the input field itself before sending, so the filtered
                // text is what goes to the server.
                mInput.value = TableManagerCS.instance.AbuseTextFilterTable.ChangeAbuseTextOfChatText(mInput.value);
			    NetworkCS.ChatServer.SendChatMsg(mInput.value);
			
                mInput.value = string.Empty;
                mInput.isSelected = false;
            }
		}
	}

    private bool CheckEmoticon(char[] str)
    {
        if (GameConstraints.Chat_Emoji == 0)
        {
            return false;
        }
        for (int i = 0; i < str.Length; ++i)
        {
            if (str[i] == '\uD83D')
            {
                return true;
            }
            if (str[i] == '\uD83C')
            {
                return true;
            }
            if (str[i] == '\uFE0F')
            {
                return true;
            }
            if (str[i] == '\u20E3')
            {
                return true;
            }
        }
        return false;
    }
    public void OnGuildSubmit()
    {
        // Guild chat sends the abuse-filtered text directly, without the emoji check that OnSubmit
        // applies.
        if (isOnChat() == false) return;

        if (GuildChatList != null)
        {
            Debug.Log("UIInput.current.value-------- " + UIInput.current.value);

            if (string.IsNullOrEmpty(mGuildInput.value) == false)
            {
                mGuildInput.value = TableManagerCS.instance.AbuseTextFilterTable.ChangeAbuseTextOfChatText(mGuildInput.value);
                NetworkCS.ChatServer.SendGuildChatMsg(mGuildInput.value);

                mGuildInput.value = string.Empty;
                mGuildInput.isSelected = false;
            }
        }
    }
	
	public void VisitFriend()
	{
		// Caches the controller in _uiController, which VisitNetDlg and VisitUpdate later read, so
		// this must run before the reply arrives.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		if(_uiController == null)
			return;
				
		List<object> pList = new List<object>();

		// The request takes the target account id from the last opened account popup, followed by
		// a false flag.
		pList.Add (accidx);
        pList.Add(false);
				
		NetworkCS.instance.Connect(PacketType.GetPlayerLobbyInfoRequestParameter, pList, VisitNetDlg,false);
	}
	private void VisitNetDlg(ref string p)
    {
		// The reply is only stored on the controller and flagged; VisitUpdate does the screen
		// change in a later Update.
		_uiController.GetPlayerLobbyInfo =
		    JsonConvert.DeserializeObject<GetPlayerLobbyInfoResultParameter>(p);
		bVisit = true;
	}
	void VisitUpdate()
	{
		if(bVisit)
		{
			bVisit = false;
			// On a network error the flag is still cleared, so a failed reply is dropped rather
			// than retried.
			if (NetworkCS.CheckNetworkError() == false) return;

            CloseAccountInfo();
            CloseBtn();
            
			// Costumes from the reply are handed to ManagerCS before the friend lobby UI opens.
			ManagerCS.instance.SetFriendCostumeArticle(_uiController.GetPlayerLobbyInfo.costumeList);

			_uiController.ChangeUI2(UIState.FriendLobby, false);
		}
	}

	public void AddFriendBtn()
	{
		List<object> pList = new List<object>();
		// Sends a friend invite to accidx, which AccountInfo set when the account popup was
		// opened; the reply is handled in SendFriendUpdate.
		pList.Add (accidx);
		
		NetworkCS.instance.Connect(PacketType.InviteGameFriendRequestParameter, pList, SendFriendDlg,false);
	}

    // ban list
    public void LoadBanList()
    {
        // The list is stored as UTF-8 JSON inside a base64 string under the "banlist" PlayerPrefs
        // key; SaveBanList writes the same format.
        string b64data = PlayerPrefs.GetString("banlist");
        byte[] data = Convert.FromBase64String(b64data);
        string json = System.Text.Encoding.UTF8.GetString(data);
        NetworkCS.BanList = JsonConvert.DeserializeObject<List<BanData>>(json);
        // Text that deserializes to null gives an empty list, so later Find and FindAll calls have
        // a list to work on.
        if (NetworkCS.BanList==null) {
            NetworkCS.BanList = new List<BanData>();
        }

        // The ban list object must be assigned before Start runs this, because the grid is looked
        // up under it.
        UIGrid grid = BanList.transform.FindChild("black/board/Scroll View/Grid").GetComponent<UIGrid>();
        grid.Reposition();
    }

    public void SaveBanList()
    {
        // Saves the whole list, including other servers' and other local accounts' entries, which
        // BanListBtn filters out only when showing it.
        string json = JsonConvert.SerializeObject(NetworkCS.BanList);
        string b64data = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));
        PlayerPrefs.SetString("banlist", b64data);

        UIGrid grid = BanList.transform.FindChild("black/board/Scroll View/Grid").GetComponent<UIGrid>();
        grid.Reposition();
    }

    public void BanUserBtn()
    {
        // An entry counts only if it matches the target account, the current login server and the
        // local player's pid; the same user can be banned separately on another server or by
        // another local account.
        BanData t = NetworkCS.BanList.Find(row => row.accidx == accidx && row.server == ApplicationData.loginIndex && row.myaccidx == NetworkCS.UserAccount.pid);
        if (t != null)
        {
            // already banned
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("chat", 54), CloseAccountInfo, null);
            return;
        }

        // pop up ban menu
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("chat", 53, usernick), () =>
        {
            // if OK
            Int64 target = accidx;
            // Inside the confirm callback, accidx is read when OK is pressed, and the list is
            // reloaded from PlayerPrefs first, so the duplicate check runs against the stored copy
            // before the new entry is added and saved.
            LoadBanList();
            if (NetworkCS.BanList.Find(row => row.accidx == target && row.server == ApplicationData.loginIndex && row.myaccidx == NetworkCS.UserAccount.pid) == null)
            {
                BanData b = new BanData();
                b.accidx = target;
                b.nickname = usernick;
                b.server = ApplicationData.loginIndex;
                b.myaccidx = NetworkCS.UserAccount.pid;
                NetworkCS.BanList.Add(b);
            }
            SaveBanList();
            CloseAccountInfo();
        }, null);
    }

	public GameObject BanListBtnObj;
    public GameObject BanList;
    bool bLoadBanListToGrid = false;
    public void BanListBtn()
    {
        StartCoroutine(SetBanList());
    }

    IEnumerator SetBanList()
    {
        // Activated before the rebuild so the grid and its new rows exist in an active hierarchy
        // when Reposition runs.
        BanList.SetActive(true);

        UIGrid grid = BanList.transform.FindChild("black/board/Scroll View/Grid").GetComponent<UIGrid>();

        List<Transform> objs = grid.GetChildList();
	    if (objs.Count > 0)
	    {
		    // Old rows are destroyed from last to first, then a frame is awaited so the grid no
		    // longer lists them when new rows are added.
		    for (int i = objs.Count; i > 0; i--)
		    {
			    NGUITools.DestroyImmediate(objs[i - 1].gameObject);
		    }
	    }
        yield return null;
        
        GameObject ban = Resmanager.Load("UI/ListItem/New_ChatBanList", "prefab") as GameObject;

        for(int i = 0; i < NetworkCS.BanList.Count; i++)
        {
            // Only entries for the current login server and the local player's pid become rows.
            if (NetworkCS.BanList[i].server != ApplicationData.loginIndex) continue;
            if (NetworkCS.BanList[i].myaccidx != NetworkCS.UserAccount.pid) continue;

            GameObject obj = NGUITools.AddChild(grid.gameObject, ban);
            obj.transform.FindChild("name").GetComponent<UILabel>().text = NetworkCS.BanList[i].nickname;
            // The row name holds the entry's JSON, which BanListDeleteBtn deserializes to know
            // which entry a checked row stands for.
            obj.name = JsonConvert.SerializeObject(NetworkCS.BanList[i]);
        }
        // Waits a frame after adding rows so they are in place before the grid is positioned.
        yield return null;
        grid.Reposition();
    }

    public void BanListCloseBtn()
    {
        // The ban list button is shown when the local player has entries on any server, even
        // though the list shows only the current server's.
        if (NetworkCS.BanList.FindAll(row => row.myaccidx == NetworkCS.UserAccount.pid).Count > 0)
        {
            BanListBtnObj.SetActive(true);
        }
        else
        {
            BanListBtnObj.SetActive(false);
        }

        BanList.SetActive(false);
    }
    public void BanListDeleteBtn()
    {
        UIGrid grid = BanList.transform.FindChild("black/board/Scroll View/Grid").GetComponent<UIGrid>();
	    List<Transform> objs = grid.GetChildList();
	    for (int i = 0; i < objs.Count; i++)
	    {
		    // Each row with a ticked check box is removed from both the list and the grid. The
		    // match uses account id and server only, so the first entry with those two values is
		    // removed whichever local account added it.
		    if (objs[i].FindChild("check_box").GetComponent<UIToggle>().value == true)
		    {
                // Reads back the JSON that SetBanList stored in the row name.
                BanData target = JsonConvert.DeserializeObject<BanData>(objs[i].name);
                if (NetworkCS.BanList.Find(row =>row.accidx == target.accidx && row.server == target.server) != null)
                {
                    NetworkCS.BanList.Remove(NetworkCS.BanList.Find(row =>row.accidx == target.accidx && row.server == target.server));
                    NGUITools.DestroyImmediate(objs[i].gameObject);
                }
		    }
	    }
        grid.Reposition();

        // The remaining list is written back to PlayerPrefs right away.
        SaveBanList();
    }
    // ban list end

	void SendFriendDlg(ref string p)
    {
		// The reply text is ignored; only the flag is set, and SendFriendUpdate reads the network
		// error state.
		bSendFriend = true;
	}
	void SendFriendUpdate()
	{
		if(bSendFriend)
		{
			bSendFriend = false;
            if (NetworkCS.CheckNetworkError() == false) return;

            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("chat", 12));

            // After a successful invite, the guide quest state is refreshed after the confirmation
            // popup opens.
            ManagerCS.instance.RenewalGuideQuestUpdate();
        }
	}
	
	void AccountInfo()
	{
		// Tapping one's own row does nothing; the popup also stays closed when no "UIObject"
		// exists or while an "MOConnection" object is present.
		if(ManagerCS.instance.UserData.accidx == UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.accidx) return;
		if(GameObject.Find("UIObject") == null) return;
		if(GameObject.Find("MOConnection") != null) return;
        
        // The tapped row is found as the parent of the trigger that raised the current event, so
        // this only works as an event handler on a row's AccountInfo child.
        AccountPopup.SetActive(true);
		AccountPopup.transform.FindChild("Name").GetComponent<UILabel>().text = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.Name;
		// Stores the tapped account id and nickname for the visit, friend and ban buttons.
		accidx = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.accidx;
		usernick = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.Name;
	}
	
	public void CloseAccountInfo()
	{
        // Refreshes the ban list button on close, since BanUserBtn may have just added the first
        // entry.
        if (NetworkCS.BanList.FindAll(row => row.myaccidx == NetworkCS.UserAccount.pid).Count > 0)
        {
            BanListBtnObj.SetActive(true);
        }
        else
        {
            BanListBtnObj.SetActive(false);
        }

        AccountPopup.SetActive(false);
	}

    void EquipInfo()
    {
        // The message's HeroIdx field holds the equipment id for equipment rows; it is kept in
        // heroidx.
        heroidx = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.HeroIdx;
        accidx = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.accidx;
        ItemPopup.SetActive(true);
        ItemPopup.transform.FindChild("Name").GetComponent<UILabel>().text = TableManagerCS.instance.EquipItemTable.FindAbility(heroidx).names;

        // The "■" bullet is stripped from the prime option tooltip and from each sub option line.
        string PrimeOpt = TableManagerCS.instance.EquipItemTable.FindAbility(heroidx).GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable).Replace("■", string.Empty);
        List<string> SubOpts = TableManagerCS.instance.EquipItemTable.FindAbility(heroidx).GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);

        ItemPopup.transform.FindChild("MainOption").GetComponent<UILabel>().text = PrimeOpt;
        ItemPopup.transform.FindChild("IconC").GetComponent<IconManage>().SetEquipIcon(heroidx);

        // Indexed by the item's equiptype cast to int: 0 gives an empty label, 1 to 3 give the
        // localized "chat" 13 to 15 names, and 4 gives "Error".
        string[] strType = { "", SSLocalization.Format("chat", 13), SSLocalization.Format("chat", 14), SSLocalization.Format("chat", 15), "Error" };
        ItemPopup.transform.FindChild("Type").GetComponent<UILabel>().text = strType[(int)TableManagerCS.instance.EquipItemTable.FindAbility(heroidx).equiptype];

        // Four sub option labels exist. An item with two sub options fills SubOption1 and
        // SubOption2 and hides SubOption3 and SubOption4.
        for (int i = 0; i < 4; i++)
        {
            UILabel sub = ItemPopup.transform.FindChild("Sub/SubOption" + (i + 1)).GetComponent<UILabel>();
            if (i < SubOpts.Count) // 서브옵션을 가진 장비의 경우
            {
                sub.gameObject.SetActive(true);
                sub.text = SubOpts[i].Replace("■", string.Empty);
            }
            else // 서브옵션이 없는 경우
            {
                sub.gameObject.SetActive(false);
            }
        }
    }

    public void CloseEquipInfo()
    {
        ItemPopup.SetActive(false);
    }
	
	void HeroInfo()
	{
        // Returns before the popup opens when no UIController can be found, since the month-hero
        // event data comes from its lobby info.
        if (getUiController == null) return;

        HeroPopup.SetActive(true);
        heroidx = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.HeroIdx;
        accidx = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.accidx;
        HeroPopup.transform.FindChild("Panel/Name").GetComponent<UILabel>().text = TableManagerCS.instance.HeroTable.GetHeroName(heroidx);
        HeroPopup.transform.FindChild("Panel/TypeSprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(heroidx);		
		HeroPopup.transform.FindChild("Panel/TypeLabel").GetComponent<UILabel>().text = TableManagerCS.instance.FindIconTypeStr(heroidx);		
		HeroPopup.transform.FindChild("Panel/Type2Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconMode(heroidx);				
		HeroPopup.transform.FindChild("Panel/Type2Label").GetComponent<UILabel>().text = TableManagerCS.instance.FindIconModeStr(heroidx);		
		
		// Stats are calculated for a new companion at the hero's table max level, not at the level
		// the sender's hero had.
		HeroBases _HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(heroidx);
		HeroCompanion _hero = new HeroCompanion();
		_hero.idx = heroidx;
		_hero.lv = _HeroBase.maxlevel;

		bool bEvent = false;
		
		EventHeroMonth.SetActive(false);
		
		// A hero in the month-of-hero list turns on the event badge and switches the stats to the
		// event modifiers below.
		if(getUiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
		{
			for(int i=0; i<getUiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
			{
				if(_hero.idx == getUiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
				{
					bEvent = true;
					EventHeroMonth.SetActive(true);
					break;
				}
			}
		}
		
		CombatUnitAbilityMods _modInfo = new CombatUnitAbilityMods();
        CombatUnitAbilities _cua = new CombatUnitAbilities();

		// Event modifiers replace the empty defaults only when the lobby provides them; otherwise
		// the empty objects made above are used.
		if(bEvent)
		{
			if(getUiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
			    _modInfo = getUiController.GetEnterLobby.monthOfHeroInfo.modInfo;
			if(getUiController.GetEnterLobby.monthOfHeroInfo.cua != null)
			    _cua = getUiController.GetEnterLobby.monthOfHeroInfo.cua;
		}

        // Only the hero, the event modifier objects and the equipment, set item and jewel tables
        // are supplied; all the other inputs are passed as null.
        CombatUnitAbilities _Abilities = TableManagerCS.instance.HeroTable.GetTotalAbilityEx(_hero, null, _modInfo, _cua, null, null, null, null, null, null,null, null, null, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable);

		// The event stats get an NGUI color tag prefix so they stand apart from normal values.
		if(bEvent)
		{
			HeroPopup.transform.FindChild("Panel/Data/Att").GetComponent<UILabel>().text = "[A0FF30]" + _Abilities.atkPW.ToString();
			HeroPopup.transform.FindChild("Panel/Data/Def").GetComponent<UILabel>().text = "[A0FF30]" + _Abilities.defPW.ToString();
			HeroPopup.transform.FindChild("Panel/Data/HP").GetComponent<UILabel>().text = "[A0FF30]" + _Abilities.maxHp.ToString();
		}
		else
		{
			HeroPopup.transform.FindChild("Panel/Data/Att").GetComponent<UILabel>().text = _Abilities.atkPW.ToString();
			HeroPopup.transform.FindChild("Panel/Data/Def").GetComponent<UILabel>().text = _Abilities.defPW.ToString();
			HeroPopup.transform.FindChild("Panel/Data/HP").GetComponent<UILabel>().text = _Abilities.maxHp.ToString();
		}
		
		UIGrid grid = HeroPopup.transform.FindChild("Panel/Skill/Grid").GetComponent<UIGrid>();

		SkillDesc primarySkillData = null; 
		SkillOptionDesc primarySkillOpt = null; 
		// The out values are read without a null check, so a skill id missing from the table stops
		// the method here.
		TableManagerCS.instance.SkillPrimaryHeroTable.Find(_HeroBase.skillprimary, out primarySkillData, out primarySkillOpt);

		Texture2D tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, primarySkillOpt.g_index);
        UITexture _Skill1 = grid.transform.FindChild("SkillPrimary1").GetComponent<UITexture>();
		_Skill1.mainTexture = tex2D;
		
		SkillDesc secondarySkillData = null; 
		SkillOptionDesc secondarySkillOpt = null; 
		TableManagerCS.instance.SkillSecondaryHeroTable.Find(_HeroBase.skillsecondary, out secondarySkillData, out secondarySkillOpt);
		
		tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, secondarySkillOpt.g_index);
        UITexture _Skill2 = grid.transform.FindChild("SkillSecondary").GetComponent<UITexture>();
		_Skill2.mainTexture = tex2D;
		
		tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(heroidx).bufficon);
        UITexture _SkillSupport = grid.transform.FindChild("SkillSupport").GetComponent<UITexture>();
		_SkillSupport.mainTexture = tex2D;
		
		// Resets position and column count each time, undoing the grade 7 layout from a previously
		// opened hero.
		grid.transform.localPosition = FirstHeroPopupGridPos;
		grid.maxPerLine = 3;
		
		// Grade 6 and below show only primary, secondary and support icons, in three columns.
		if(TableManagerCS.instance.HeroTable.GetGrade(heroidx) <= 6)
		{
            grid.transform.FindChild("SkillPrimary2").gameObject.SetActive(false);
            grid.transform.FindChild("SkillPassive1").gameObject.SetActive(false);
            grid.transform.FindChild("SkillPassive2").gameObject.SetActive(false);
		}
		else if(TableManagerCS.instance.HeroTable.GetGrade(heroidx) == 7)
		{
			// Grade 7 adds one passive icon and moves to four columns, shifting the grid left by
			// half a skill icon width to keep it centred; with an 80-unit icon the grid moves 40
			// units left.
			Vector3 tPos = FirstHeroPopupGridPos;
			tPos.x -= (_Skill1.localSize.x * 0.5f);
            grid.transform.localPosition = tPos;
			grid.maxPerLine = 4;
			
            grid.transform.FindChild("SkillPassive1").gameObject.SetActive(true);
            grid.transform.FindChild("SkillPassive2").gameObject.SetActive(false);
            grid.transform.FindChild("SkillPrimary2").gameObject.SetActive(false);

			// The passive id comes from the tapped chat message and is kept in passiveid for
			// SkillBtn's tooltip.
			passiveid = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.PassiveSkill1;
			tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.SkillThirdTable.skillList.Find(row=>row.uidx == passiveid).g_idx);
            UITexture _SkillPassive1 = grid.transform.FindChild("SkillPassive1").GetComponent<UITexture>();
			_SkillPassive1.mainTexture = tex2D;
		}
		else if(TableManagerCS.instance.HeroTable.GetGrade(heroidx) > 7)
		{
            // Above grade 7 all six icons show in two rows of three, so the unshifted position is
            // used; both passive ids and the second primary skill are loaded.
            grid.transform.localPosition = FirstHeroPopupGridPos;
			grid.maxPerLine = 3;

            grid.transform.FindChild("SkillPassive1").gameObject.SetActive(true);
            grid.transform.FindChild("SkillPassive2").gameObject.SetActive(true);
            grid.transform.FindChild("SkillPrimary2").gameObject.SetActive(true);

            passiveid = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.PassiveSkill1;
            tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.SkillThirdTable.skillList.Find(row=>row.uidx == passiveid).g_idx);
            UITexture _SkillPassive1 = grid.transform.FindChild("SkillPassive1").GetComponent<UITexture>();
            _SkillPassive1.mainTexture = tex2D;

            passiveid2 = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.PassiveSkill2;
            tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.SkillThirdTable.skillList.Find(row=>row.uidx == passiveid2).g_idx);
            UITexture _SkillPassive2 = grid.transform.FindChild("SkillPassive2").GetComponent<UITexture>();
            _SkillPassive2.mainTexture = tex2D;
			
			SkillDesc primarySkillData2 = null; 
			SkillOptionDesc primarySkillOpt2 = null; 
			TableManagerCS.instance.SkillPrimaryHeroTable2.Find(_HeroBase.skillprimary2, out primarySkillData2, out primarySkillOpt2);
			
			tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, primarySkillOpt2.g_index);
            UITexture _Skill3 = grid.transform.FindChild("SkillPrimary2").GetComponent<UITexture>();
			_Skill3.mainTexture = tex2D;
		}
		
		
		grid.Reposition();
		
		// The 3D preview is rebuilt for every opened hero so the old model does not stay.
		ModelView.DestroyModel();			
		ModelView.MakeSimpleModel(heroidx, 0,0);

        {
            var synastryButton = HeroPopup.transform.FindChild("Panel/synastryBtn");
            synastryButton.gameObject.SetActive(false);

            // The synastry button appears only for heroes whose hero_synastry is non-zero, with
            // its icon and name taken from the synastry table.
            if (_HeroBase.hero_synastry != 0)
            {
                synastryButton.gameObject.SetActive(true);
                synastryButton.GetComponent<UISprite>().spriteName
                    = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(_HeroBase.hero_synastry);
                synastryButton.FindChild("Label").GetComponent<UILabel>().text
                    = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(_HeroBase.hero_synastry).name;

                // The click handler is added each time this branch runs for a hero.
                EventDelegate.Add(synastryButton.GetComponent<UIEventTrigger>().onClick, () => 
                {
                    PopupManager.instance.MakeSynastryPopup();
                });
            }
        }
	}
	void PetInfo()
	{
        if (getUiController == null) return;

		// Both ids come from the tapped row; an unknown pet id returns before the popup opens.
		petidx = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.PetIdx;
		accidx = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.accidx;

		var pet = TableManagerCS.instance.PetTable.FindPetBase(petidx);
        if(pet == null) return;

        PetPopup.SetActive(true);

		PetPopup.transform.FindChild("Panel/Name").GetComponent<UILabel>().text = pet.name;
		
		PetCompanion pCompanion = new PetCompanion();
        pCompanion.idx = pet.uidx;
        // Stats are shown for the pet at its table max level.
        pCompanion.lv = pet.maxLV;

        var cua = new CombatUnitAbilities();
        TableManagerCS.instance.PetTable.GetAbility(pCompanion, cua);

		PetPopup.transform.FindChild("Panel/Data/Att").GetComponent<UILabel>().text = string.Format("{0}",cua.atkPW);
        PetPopup.transform.FindChild("Panel/Data/AttSpeed").GetComponent<UILabel>().text = string.Format("{0}",cua.atkSPD);
        PetPopup.transform.FindChild("Panel/Data/Cri").GetComponent<UILabel>().text = string.Format("{0}", cua.criC);

		#region Primary Skill
		{
			var skillPrime = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(pet.skillprimary);

			Texture2D tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillPrime.g_index);
            Transform tras1 = PetPopup.transform.FindChild("Panel/Skill/Grid/Skill1");
			UITexture _Skill1 = tras1.GetComponent<UITexture>();
			_Skill1.mainTexture = tex2D;
			
            // Each skill button's onClick is cleared and set again, so a tap runs only the handler
            // for the pet shown now; the lambdas capture this call's pet and skill data.
            tras1.GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(tras1.GetComponent<UIButton>().onClick, () =>
            {
                SelectPetSkillIconTouch(PetSkill.Primary, pet, skillPrime);
            });
		}
		#endregion

		#region Secondary Skill
		{
			// A pet without a secondary skill shows the "PS00_Default" icon, and its tap handler
			// gets a null ability, which SelectPetSkillIconTouch answers with a generic message.
			if(pet.skillsecondary > 0 )
			{
				var skillSecondary = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityPrime(pet.skillsecondary);
				Texture2D tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillSecondary.g_index);
                Transform tras2 = PetPopup.transform.FindChild("Panel/Skill/Grid/Skill2");
                UITexture _Skill2 = tras2.GetComponent<UITexture>();
				_Skill2.mainTexture = tex2D;

                tras2.GetComponent<UIButton>().onClick.Clear();
                EventDelegate.Set(tras2.GetComponent<UIButton>().onClick, () =>
                {
                    SelectPetSkillIconTouch(PetSkill.Secondary, pet, skillSecondary);
                });
			}
			else
			{
				Texture2D tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
                Transform tras2 = PetPopup.transform.FindChild("Panel/Skill/Grid/Skill2");
                UITexture _Skill2 = PetPopup.transform.FindChild("Panel/Skill/Grid/Skill2").GetComponent<UITexture>();
                _Skill2.mainTexture = tex2D;

                tras2.GetComponent<UIButton>().onClick.Clear();
                EventDelegate.Set(tras2.GetComponent<UIButton>().onClick, () =>
                {
                    SelectPetSkillIconTouch(PetSkill.Secondary, pet, null);
                });
			}
		}
		#endregion

		#region Passive Skill

		bool CheckAwaken = false;
        int PassiveSkill1 = 0;
        int PassiveSkill2 = 0;
		// The awakened passive icons show only when the pet's grade passes the awaken check and
		// the message carries two non-zero passive ids; otherwise both icons are hidden.
		if(TableManagerCS.instance.PetTable.CheckAwakenGrade(pet.grade))
		{
            PassiveSkill1 = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.PassiveSkill1;
            PassiveSkill2 = UIEventTrigger.current.transform.parent.GetComponent<ChatObject>()._ChatMessage.PassiveSkill2;
			if(PassiveSkill1 > 0 && PassiveSkill2 > 0)
			{
				CheckAwaken = true;
			}
		}

		if(CheckAwaken)
		{
            // Both awakened skills are looked up in the pet third-skill table by the ids from the
            // message, and their handlers pass those ids as AwakenSkillIdx.
            var skillInfo = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(PassiveSkill1);
            Texture2D tex2D = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillInfo.g_idx);
            Transform tras3 = PetPopup.transform.FindChild("Panel/Skill/Grid/AwakenSkill1");
            tras3.gameObject.SetActive(true);
            UITexture _Skill3 = PetPopup.transform.FindChild("Panel/Skill/Grid/AwakenSkill1").GetComponent<UITexture>();            
			_Skill3.mainTexture = tex2D;
            tras3.GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(tras3.GetComponent<UIButton>().onClick, () =>
            {
                SelectPetSkillIconTouch(PetSkill.PassiveSkill1, pet, null, PassiveSkill1);
            });

            var skillInfo2 = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(PassiveSkill2);
            Texture2D tex2D2 = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillInfo2.g_idx);
            Transform tras4 = PetPopup.transform.FindChild("Panel/Skill/Grid/AwakenSkill2");
            tras4.gameObject.SetActive(true);
            UITexture _Skill4 = PetPopup.transform.FindChild("Panel/Skill/Grid/AwakenSkill2").GetComponent<UITexture>();
			_Skill4.mainTexture = tex2D2;
            tras4.GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(tras4.GetComponent<UIButton>().onClick, () =>
            {
                SelectPetSkillIconTouch(PetSkill.PassiveSkill2, pet, null, PassiveSkill2);
            });
		}
		else
		{
            PetPopup.transform.FindChild("Panel/Skill/Grid/AwakenSkill1").gameObject.SetActive(false);
            PetPopup.transform.FindChild("Panel/Skill/Grid/AwakenSkill2").gameObject.SetActive(false);
		}
		#endregion

        // Repositioned after the awaken icons are shown or hidden so the visible icons close up.
        UIGrid grid = PetPopup.transform.FindChild("Panel/Skill/Grid").GetComponent<UIGrid>();
		grid.Reposition();
		
		// The pet preview is destroyed and rebuilt from the pet's uidx, as with the hero preview.
		ModelPetView.DestroyModel();			
		ModelPetView.MakePetSimpleModel(pet.uidx, 0,0);
	}
	
	public void SkillBtn()
	{
		int type = 0;
		// The pressed button's object name picks the skill: 1 primary, 2 secondary, 3 support, 4
		// first passive, 5 second primary, 6 second passive. Any other name leaves 0 and reaches
		// the table lookup with no skill chosen.
		if(UIButton.current.name == "SkillPrimary1")
		{
			type = 1;
		}
		else if(UIButton.current.name == "SkillSecondary")
		{
			type = 2;
		}
		else if(UIButton.current.name == "SkillSupport")
		{
			type = 3;
		}
		else if(UIButton.current.name == "SkillPassive1")
		{
			type = 4;
		}
		else if(UIButton.current.name == "SkillPrimary2")
		{
			type = 5;
		}
        else if (UIButton.current.name == "SkillPassive2")
        {
            type = 6;
        }

		// A hero whose table entry has no primary or secondary skill shows no tooltip for that
		// button.
		if(TableManagerCS.instance.HeroTable.FindHeroBase(heroidx).skillprimary == 0 && type == 1) return;
		if(TableManagerCS.instance.HeroTable.FindHeroBase(heroidx).skillsecondary == 0 && type == 2)return;
		
		// The support tooltip takes its text from the hero's support passive buff and a localized
		// title, with a blank line for cooldown.
		if(type == 3)
		{
			string explain = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(heroidx).explain;
			string tTitle = SSLocalization.Format("chat", 35);
			string tLine = " ";

			PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, tTitle, tLine, explain, this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
		}
		else if(type == 4)
		{
			// The passive tooltips use passiveid or passiveid2, which HeroInfo set from the tapped
			// message, so they show the passives of the last opened hero.
			string explain = TableManagerCS.instance.SkillThirdTable.explain.Find(row=>row.uidx == passiveid).explain;
            string tTitle = TableManagerCS.instance.SkillThirdTable.skillList.Find(row=>row.uidx == passiveid).explain;
            string tLine = " ";

            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, tTitle, tLine, explain, this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
		}
        else if (type == 6)
        {
            string explain = TableManagerCS.instance.SkillThirdTable.explain.Find(row => row.uidx == passiveid2).explain;
            string tTitle = TableManagerCS.instance.SkillThirdTable.skillList.Find(row => row.uidx == passiveid2).explain;
            string tLine = " ";

            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, tTitle, tLine, explain, this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
        }
		else
		{
			SkillDesc tSkillData = null; 
			SkillOptionDesc tSkillOpt = null;
			
			if(type == 1){
				TableManagerCS.instance.SkillPrimaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(heroidx).skillprimary, out tSkillData, out tSkillOpt);
			}
			else if(type == 2){
				TableManagerCS.instance.SkillSecondaryHeroTable.Find(TableManagerCS.instance.HeroTable.FindHeroBase(heroidx).skillsecondary, out tSkillData, out tSkillOpt);
			}
			else if(type == 5){
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(TableManagerCS.instance.HeroTable.FindHeroBase(heroidx).skillprimary2, out tSkillData, out tSkillOpt);
			}
			
			string explain = tSkillData.explain;
            string tTitle = tSkillData.skillname;
            // Cooldown text is shown only for the first primary skill with a non-zero skillcool;
            // secondary and second-primary tooltips always get a blank line. A skillcool of 12
            // gives the "chat" 17 string formatted with 12.
            string tLine = SSLocalization.Format("chat", 17, TableManagerCS.instance.HeroTable.FindHeroBase(heroidx).skillcool);
            if (TableManagerCS.instance.HeroTable.FindHeroBase(heroidx).skillcool == 0)
            {
                tLine = " ";
            }
			if(type == 2 || type == 5)
			{
                tLine = " ";
			}
			
            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, tTitle, tLine, explain, this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
		}
	}

    enum PetSkill
    {
        Primary,
        Secondary,
        PassiveSkill1,
        PassiveSkill2
    }

    enum eChatMode
    {
        None,
        Normal,
        Guild
    }

    /// <summary>
    /// Opens the small tooltip next to the pressed pet skill button. Primary and secondary use the
    /// ability title and explanation from the pet abilities table; the awakened passives parse name
    /// and explanation from the CSV fields of the entry found by AwakenSkillIdx.
    /// </summary>
    void SelectPetSkillIconTouch(PetSkill _skill, PetPrime _prime, PetAbilityPrime _ability, int AwakenSkillIdx = 0)
    {
        switch (_skill)
        {
		    case PetSkill.Primary:
            {
				// A missing ability gives no tooltip at all.
				if (_ability == null)
					return;

			    string strInfo = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain(_prime.skillprimary);
                PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, _ability.title, string.Empty, strInfo, this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
            }
		    break;
		    case PetSkill.Secondary:
		    {

			    // With no secondary skill, the localized "heroInfo" 95 message is shown instead.
			    if(_prime.skillsecondary > 0)
			    {
					if (_ability == null)
						return;

					string strInfo = TableManagerCS.instance.PetAbilitiesTable.GetPetAbilityExplain(_prime.skillsecondary);
                    PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, _ability.title, string.Empty, strInfo, this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
			    }
			    else
			    {
                    PopupManager.instance.MakeBasicSmallPopup(PopupType.SMALLPOP, SSLocalization.Format("heroInfo", 95), this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
			    }
		    }
		    break;
        case PetSkill.PassiveSkill1:
        case PetSkill.PassiveSkill2:
        {
			var skillInfo = TableManagerCS.instance.PetSkillThirdTable.FindSkillData(AwakenSkillIdx);
            string strInfo = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(skillInfo.explain_csv);
            string strTitle = TableManagerCS.instance.PetSkillThirdTable.ParseCSVToString(skillInfo.name_csv);

            PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, strTitle, string.Empty, strInfo, this.transform.position, UIButton.current.transform.position + new Vector3(-1, 0.2f, 0), 1);
        }
        break;
        }
    }
	public void CloseHeroInfo()
	{
        // Small skill tooltips are removed together with the popup so none stay on screen.
        PopupManager.instance.RemoveSmallPops();
		HeroPopup.SetActive(false);
	}
	public void ClosePetInfo()
	{
        PopupManager.instance.RemoveSmallPops();
		PetPopup.SetActive(false);
	}

	string GetChatGradeColor(int _grade)
	{
		// Unknown chat grades fall back to the white tag; otherwise the grade row's color tag is
		// used, and PushMessage closes it with "[-]".
		string color = "[FFFFFF]";
		
        ServerCommon.DataTables.WorldArenaRankTable.ChatGradeInfo tempItem = TableManagerCS.instance.WorldArenaRankTable.gradechat.Find(row => row.chatgrade == _grade);
		  if( tempItem != null) {
				color = tempItem.color;
		  }

		return color;
	}

    public int GetCode()
    {
        // Maps ServerCommonProperties.country to a number that PushMessage adds to GetMsgType's
        // offset to find a chat table row; unlisted countries use the same value as "US".
        switch (ServerCommonProperties.country)
        {
            case "KR":
                return 1;
            case "US":
                return 2;
            case "JP":
                return 3;
            case "CN":
                return 4;
            case "TW":
                return 5;
            case "DE":
                return 7;
            case "FR":
                return 6;
            case "RU":
                return 8;
            case "ES":
                return 9;
            case "PT":
                return 10;
            case "ID":
                return 11;
            case "VN":
                return 12;
            case "IR":
                return 13;
            case "MY":
                return 14;
            default:
                return 2;
        }

    }

    public int GetMsgType(ChatMessage.ChatType _type)
    {
        // Offsets in steps of 100 for each announcement type, with 100 for any type not listed.
        // Added to GetCode, "JP" with ChatHero gives 3 + 700 = 703, the uidx of the chat table row
        // that supplies the localized sentence parts.
        switch (_type)
        {
            case ChatMessage.ChatType.ChatEquipByCoupon:
                return 200;
            case ChatMessage.ChatType.ChatAdventureRewardHero:
                return 300;
            case ChatMessage.ChatType.ChatAdventureRewardEquip:
                return 400;
            case ChatMessage.ChatType.ChatMakeEquip:
                return 500;
            case ChatMessage.ChatType.ChatFusionHero:
                return 600;
            case ChatMessage.ChatType.ChatHero:
                return 700;
            case ChatMessage.ChatType.ChatEquip:
                return 800;
            case ChatMessage.ChatType.ChatTowerCoupon:
                return 900;
            case ChatMessage.ChatType.ChatAwaken:                
                return 1000;
            case ChatMessage.ChatType.ChatEvolution:                
                return 1100;
            case ChatMessage.ChatType.ChatGetItem:
                return 1200;
            case ChatMessage.ChatType.ChatBossRaidGetHeroByStore:
                return 1300;
            case ChatMessage.ChatType.ChatPet:
                return 1400;
            case ChatMessage.ChatType.ChatAdventureRewardPet:
                return 1500;
            case ChatMessage.ChatType.ChatFusionPet:
                return 1600;
            case ChatMessage.ChatType.ChatHeroSuperAwaken:
                return 1700;
            default:
                return 100;
        }
    }
	
	void NewNoticeChatMessage()
	{
        // Rebuilds the notice grid from scratch: every existing row is destroyed, then one row is
        // made for each stored notice.
        if (tChatNoticeMessage == null)
		{
			tChatNoticeMessage = Resmanager.Load("UI/ListItem/New_ChatNoticeMessage", "prefab") as GameObject;
		}

        //리셋
        var NoticeGridItems = NoticeChatGrid.GetChildList();
        // Destroys from the end of the child list; NGUITools.Destroy may finish the removal later,
        // so the grid can still list them briefly.
        for(int i = NoticeGridItems.Count - 1; i >= 0; --i)
        {
            NGUITools.Destroy(NoticeGridItems[i].gameObject);
        }

        // Walks the stored notices from last to first, adding rows in that order.
        for (int i = NetworkCS.ReceiveNoticeMessage.Count - 1; i >= 0; --i)
        {
            obj = NGUITools.AddChild(NoticeChatGrid.gameObject, tChatNoticeMessage);
            // Each notice row gets the same upward offset as chat rows before the grid positions
            // it.
            obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);

            if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNoticeGuild)
            {
                // The row name records the notice type; any other type keeps the prefab's label
                // and name.
                obj.name = "10000";
                obj.transform.FindChild("Name").GetComponent<UILabel>().text = SSLocalization.Format("chat", 40, NetworkCS.ReceiveNoticeMessage[i].Text);
                // 공지 메시지1
            }
            else if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNormalNotice)
            {
                obj.name = "1000";
                obj.transform.FindChild("Name").GetComponent<UILabel>().text = SSLocalization.Format("chat", 19, NetworkCS.ReceiveNoticeMessage[i].Text);
                // 공지 메시지2
            }
            else if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNotice)
            {
                obj.name = "100";
                obj.transform.FindChild("Name").GetComponent<UILabel>().text = SSLocalization.Format("chat", 68, NetworkCS.ReceiveNoticeMessage[i].Text);
                // 공지 메시지3
            }
        }
        // The chat panels' clip regions shrink by the notice count, so the clip must be
        // recalculated after every rebuild.
        CalcChatPanelClip();
	}

	void AddNoticeChatMessage()
	{
        // The notice grid is rebuilt only while the window is open, but the banner coroutine below
        // restarts even when it is closed.
        if (MainModule.activeSelf == true )
        {
            if (tChatNoticeMessage == null)
            {
                tChatNoticeMessage = Resmanager.Load("UI/ListItem/New_ChatNoticeMessage", "prefab") as GameObject;
            }

            //리셋
            var NoticeGridItems = NoticeChatGrid.GetChildList();
            for (int i = NoticeGridItems.Count - 1; i >= 0; --i)
            {
                NGUITools.Destroy(NoticeGridItems[i].gameObject);
            }

            for (int i = NetworkCS.ReceiveNoticeMessage.Count - 1; i >= 0; --i)
            {
                obj = NGUITools.AddChild(NoticeChatGrid.gameObject, tChatNoticeMessage);
                obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);

                if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNoticeGuild)
                {
                    obj.name = "10000";
                    obj.transform.FindChild("Name").GetComponent<UILabel>().text = SSLocalization.Format("chat", 40, NetworkCS.ReceiveNoticeMessage[i].Text);
                    // 공지 메시지1
                }
                else if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNormalNotice)
                {
                    obj.name = "1000";
                    obj.transform.FindChild("Name").GetComponent<UILabel>().text = SSLocalization.Format("chat", 19, NetworkCS.ReceiveNoticeMessage[i].Text);
                    // 공지 메시지2
                }
                else if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNotice)
                {
                    obj.name = "100";
                    obj.transform.FindChild("Name").GetComponent<UILabel>().text = SSLocalization.Format("chat", 68, NetworkCS.ReceiveNoticeMessage[i].Text);
                    // 공지 메시지3
                }
            }
            CalcChatPanelClip();
        }

        {
            // Both flags are cleared before the restart so the new run shows its first banner at
            // once and Update does not start the hide timer from an earlier run.
            bNoticeModuleOn = false;
            bLastNotice = false;
            StopCoroutine(NoticeModuleUpdate());
            StartCoroutine(NoticeModuleUpdate());
        }
	}
	
	bool bNoticeModuleOn = false;
	bool bLastNotice = false;
	public void PushMessage(ChatMessage msg)
	{
        // Messages from senders the local player banned on this server are dropped before any row
        // is built.
        if (NetworkCS.BanList.Find(row => row.accidx == msg.accidx && row.server == ApplicationData.loginIndex && row.myaccidx == NetworkCS.UserAccount.pid) != null)
        {
            return;
        }

        // Non-guild messages go to the normal grid and, when they carry a non-zero channel, update
        // the channel label with it; guild messages go to the guild grid.
        if (msg.bGuild == false)
        {
            TargetGrid = ChatList; // 현재 보여지는 채팅 창 정보를 받아옴
            if (msg.channelidx != 0)
            {
                ChannelText.text = SSLocalization.Format("chat", 1, msg.channelidx);
            }
        }
        else
        {
            TargetGrid = GuildChatList;
        }

        // Plain chat rows keep a copy of the message on their ChatObject so AccountInfo can read
        // the sender later.
        if (msg.Type == ChatMessage.ChatType.ChatNormal)
		{
			if(tChatNormalMessage == null)
			{
				tChatNormalMessage = Resmanager.Load("UI/ListItem/New_ChatNormalMessage", "prefab") as GameObject;
			}
			obj = NGUITools.AddChild(TargetGrid.gameObject, tChatNormalMessage);

            // 일반 채팅 정보 설정
            obj.GetComponent<ChatObject>()._ChatMessage.SetChatMessage(msg);
            obj.transform.FindChild("Name").GetComponent<UILabel>().text = msg.Name;
			// The text is colored by the sender's chat grade (ArenaExIdx), while the mark below
			// uses ArenaIdx.
			obj.transform.FindChild("Message").GetComponent<UILabel>().text = GetChatGradeColor(msg.ArenaExIdx) + msg.Text + "[-]";
            obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);

            // 계급관련 설정
		    gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find(row => row.grade == msg.ArenaIdx); // 업데이트(5/19)
	  		// No arena grade row, or grade 201, 101 or 1, hides the mark and moves the flag 40
	  		// units left into the freed space. Other grades show the grade sprite, with the
	  		// champion overlay only when the grade equals the table's max rank grade.
	  		if( gradeInfo == null ) {
                obj.transform.FindChild("Mark").gameObject.SetActive(false);

                // 오브젝트 위치 중앙화
                obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
		  	} else {
			    if ( gradeInfo.grade != 201 && gradeInfo.grade != 101 && gradeInfo.grade != 1 ) {
                    obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = gradeInfo.g_index;

                    if(gradeInfo.grade == TableManagerCS.instance.WorldArenaRankTable.GetArenaRankMaxRankInfo().grade)
                    {
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(true);
                    }else{
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(false);
                    }
			    	
			    }else{
                    obj.transform.FindChild("Mark").gameObject.SetActive(false);

                    // 오브젝트 위치 중앙화
                    obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
			  	}
            }
			
			// Naming rows by DateTime ticks lets the grid's alphabetic sort in ResetGrid put them
			// in arrival order, provided the tick strings have the same number of digits.
			obj.name = System.DateTime.Now.Ticks.ToString();
			obj.transform.FindChild("AccountInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(AccountInfo));

			// The flag texture loads in a coroutine, so it may appear a few frames after the row.
			flagtex = obj.transform.FindChild("flag").GetComponent<UITexture>();
            countrycode = msg.contrycode;
			StartCoroutine(ManagerCS.instance.GetCountryFlag(countrycode, flagtex));
		}
		else if(msg.Type == ChatMessage.ChatType.ChatSystem || msg.Type == ChatMessage.ChatType.ChatSystemChannelMove || msg.Type == ChatMessage.ChatType.ChatChangeWorld)
		{
			// System, channel-move and world-change messages use the notice prefab, show only the
			// text, and are not tappable.
			if(tChatNoticeMessage == null)
			{
				tChatNoticeMessage = Resmanager.Load("UI/ListItem/New_ChatNoticeMessage", "prefab") as GameObject;
			}
			obj = NGUITools.AddChild(TargetGrid.gameObject, tChatNoticeMessage);

			
			obj.transform.FindChild("Name").GetComponent<UILabel>().text = msg.Text; // 공지 메시지4
			obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);
			obj.name = System.DateTime.Now.Ticks.ToString();

            // For channel moves and world changes, the message's Name field carries the new
            // channel label text.
            if (msg.Type == ChatMessage.ChatType.ChatSystemChannelMove)
            {
                ChannelText.text = msg.Name;  // 채널이 바뀌면 텍스트로 공지
            }
            else if ( msg.Type == ChatMessage.ChatType.ChatChangeWorld)
            {
                ChannelText.text = msg.Name;  // 채널이 바뀌면 텍스트로 공지
            }
		}
		else if ( msg.Type == ChatMessage.ChatType.ChatGetItem ) // 랜덤상자 사용 결과 설정
		{
            // Item announcements use msg.HeroIdx as the random coupon id for the item name shown.
            if (tChatItemMessage == null)
            {
                tChatItemMessage = Resmanager.Load("UI/ListItem/New_ChatItemMessage", "prefab") as GameObject;
            }

            obj = NGUITools.AddChild(TargetGrid.gameObject, tChatItemMessage);

            // 일반 채팅 정보 설정
            obj.GetComponent<ChatObject>()._ChatMessage.SetChatMessage(msg);
            obj.transform.FindChild("Name").GetComponent<UILabel>().text = redcolor + "\"" + msg.Name + "\"[-]";
            obj.transform.FindChild("MonLabel").GetComponent<UILabel>().text = TableManagerCS.instance.RandomCouponTable.couponlist.Find(row => row.uidx == msg.HeroIdx).names;

            // The localized sentence comes in three parts, gap, honor and route, from the chat
            // table row at GetCode plus GetMsgType; a missing row stops the method at the next
            // line.
            int iLangIdx = GetCode() + GetMsgType(msg.Type);
            ChatInfo tChartTable = TableManagerCS.instance.ChatTable.chat.Find(row => row.uidx == iLangIdx);
            obj.transform.FindChild("PreText").GetComponent<UILabel>().text = tChartTable.gap.Replace("▲", string.Empty);
            obj.transform.FindChild("MidText").GetComponent<UILabel>().text = tChartTable.honor;
            obj.transform.FindChild("Message").GetComponent<UILabel>().text = tChartTable.route;

            // 계급관련 설정
		    gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find(row => row.grade == msg.ArenaIdx); // 업데이트(5/19)
	  		if( gradeInfo == null ) {
                obj.transform.FindChild("Mark").gameObject.SetActive(false);
                obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
		  	} else {
			    if ( gradeInfo.grade != 201 && gradeInfo.grade != 101 && gradeInfo.grade != 1 ) {
                    obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = gradeInfo.g_index;
					if(gradeInfo.grade == TableManagerCS.instance.WorldArenaRankTable.GetArenaRankMaxRankInfo().grade)
                    {
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(true);
                    }else{
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(false);
                    }
			    }else{
					obj.transform.FindChild("Mark").gameObject.SetActive(false);
					obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
			  	}
			}
			
			obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);

            obj.name = System.DateTime.Now.Ticks.ToString();
			obj.transform.FindChild("AccountInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(AccountInfo));
			
			flagtex = obj.transform.FindChild("flag").GetComponent<UITexture>();
            countrycode = msg.contrycode;
			StartCoroutine(ManagerCS.instance.GetCountryFlag(countrycode, flagtex));
		}
		else if(msg.Type == ChatMessage.ChatType.ChatHero || msg.Type == ChatMessage.ChatType.ChatHeroByCoupon || msg.Type == ChatMessage.ChatType.ChatFusionHero ||
            msg.Type == ChatMessage.ChatType.ChatAdventureRewardHero || msg.Type == ChatMessage.ChatType.ChatTowerCoupon || msg.Type == ChatMessage.ChatType.ChatAwaken ||
            msg.Type == ChatMessage.ChatType.ChatEvolution || msg.Type == ChatMessage.ChatType.ChatBossRaidGetHeroByStore || msg.Type == ChatMessage.ChatType.ChatHeroSuperAwaken)
		{
			// Hero announcements share one prefab for all nine listed types; only the chat table
			// sentence differs by type.
			if(tChatHeroMessage == null)
			{
				tChatHeroMessage = Resmanager.Load("UI/ListItem/New_ChatHeroMessage", "prefab") as GameObject;
			}
			obj = NGUITools.AddChild(TargetGrid.gameObject, tChatHeroMessage);

            // 일반 채팅 정보 설정
            obj.GetComponent<ChatObject>()._ChatMessage.SetChatMessage(msg);

            // 영웅 관련 설정
            // 오브젝트 스프라이트
            UISprite sprite_ = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
            UILabel label_ = obj.transform.FindChild("Message").GetComponent<UILabel>();
            // The grade frame is sized pixel-perfect, then anchored from the left with a margin of
            // 3, and the text starts 3 units after it. A 50-wide sprite gets left 3 and right 53,
            // and the label's left anchor becomes 56.
            int margin = 3;
            int heroGrade = TableManagerCS.instance.HeroTable.GetGrade(msg.HeroIdx);
            Debug.Log("TableManagerCS.instance.HeroTable.GetGrade(msg.HeroIdx) : [" + heroGrade + "]");
            sprite_.spriteName = string.Format("s{0}_b", heroGrade);
            sprite_.MakePixelPerfect();
            sprite_.leftAnchor.absolute = margin;
            sprite_.rightAnchor.absolute = margin + (int)sprite_.localSize.x;
            label_.leftAnchor.absolute = margin + sprite_.rightAnchor.absolute;

            obj.transform.FindChild("Name").GetComponent<UILabel>().text = redcolor + "\"" + msg.Name + "\"[-]";
            obj.transform.FindChild("MonLabel").GetComponent<UILabel>().text = TableManagerCS.instance.HeroTable.GetHeroName(msg.HeroIdx);

            int iLangIdx = GetCode() + GetMsgType(msg.Type);
            ChatInfo tChartTable = TableManagerCS.instance.ChatTable.chat.Find(row => row.uidx == iLangIdx);
            obj.transform.FindChild("PreText").GetComponent<UILabel>().text = tChartTable.gap.Replace("▲", string.Empty);
            obj.transform.FindChild("MidText").GetComponent<UILabel>().text = tChartTable.honor;
            obj.transform.FindChild("Message").GetComponent<UILabel>().text = tChartTable.route;

            // 계급관련 설정
			gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find(row=>row.grade == msg.ArenaIdx); // 업데이트(5/19)
		    if( gradeInfo == null ) {
				obj.transform.FindChild("Mark").gameObject.SetActive(false);
                obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
			} else {
                // Read from the grade check list but not used for the row's layout.
                rankInfo = TableManagerCS.instance.WorldArenaRankTable.gradechecklist.Find(row => row.grade == gradeInfo.grade);
				if( gradeInfo.grade != 201 && gradeInfo.grade != 101 && gradeInfo.grade != 1){
					obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = gradeInfo.g_index;

                    if (gradeInfo.grade == TableManagerCS.instance.WorldArenaRankTable.GetArenaRankMaxRankInfo().grade)
                    {
					    obj.transform.FindChild("Mark/champion").gameObject.SetActive(true);
                    }else{
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(false);
                    }
                }
				else
				{
					obj.transform.FindChild("Mark").gameObject.SetActive(false);
					obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
				}
			}
				
			obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);
			obj.name = System.DateTime.Now.Ticks.ToString();
			obj.transform.FindChild("HeroInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(HeroInfo));
			obj.transform.FindChild("AccountInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(AccountInfo));
			
			flagtex = obj.transform.FindChild("flag").GetComponent<UITexture>();
            countrycode = msg.contrycode;
	   	    StartCoroutine(ManagerCS.instance.GetCountryFlag(countrycode, flagtex));
		}
		else if(msg.Type == ChatMessage.ChatType.ChatEquip || msg.Type == ChatMessage.ChatType.ChatMakeEquip || msg.Type == ChatMessage.ChatType.ChatAdventureRewardEquip || msg.Type == ChatMessage.ChatType.ChatEquipByCoupon)
		{
            // Equipment announcements reuse the hero prefab, with the frame taken from the
            // equipment grade and the tap handler opening EquipInfo instead of HeroInfo.
            if (tChatHeroMessage == null)
            {
                tChatHeroMessage = Resmanager.Load("UI/ListItem/New_ChatHeroMessage", "prefab") as GameObject;
            }
            obj = NGUITools.AddChild(TargetGrid.gameObject, tChatHeroMessage);

            // 일반 채팅 정보 설정
            obj.GetComponent<ChatObject>()._ChatMessage.SetChatMessage(msg);

            // 장비 관련 설정
            // 오브젝트 스프라이트
            UISprite sprite_ = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
            UILabel label_ = obj.transform.FindChild("Message").GetComponent<UILabel>();
            int margin = 3;
            int heroGrade = TableManagerCS.instance.EquipItemTable.FindAbility(msg.HeroIdx).grade;
            Debug.Log("TableManagerCS.instance.EquipItemTable.FindAbility(msg.HeroIdx).grade : [" + heroGrade + "]");
            sprite_.spriteName = string.Format("s{0}_b", heroGrade);
            sprite_.MakePixelPerfect();
            sprite_.leftAnchor.absolute = margin;
            sprite_.rightAnchor.absolute = margin + (int)sprite_.localSize.x;
            label_.leftAnchor.absolute = margin + sprite_.rightAnchor.absolute;

            obj.transform.FindChild("Name").GetComponent<UILabel>().text = string.Empty + redcolor + "\"" + msg.Name + "\"[-]";
            obj.transform.FindChild("MonLabel").GetComponent<UILabel>().text = TableManagerCS.instance.EquipItemTable.FindAbility( msg.HeroIdx ).names;

            int iLangIdx = GetCode() + GetMsgType(msg.Type);
            ChatInfo tChartTable = TableManagerCS.instance.ChatTable.chat.Find(row => row.uidx == iLangIdx);
            obj.transform.FindChild("PreText").GetComponent<UILabel>().text = tChartTable.gap.Replace("▲", string.Empty);
            obj.transform.FindChild("MidText").GetComponent<UILabel>().text = tChartTable.honor;
            obj.transform.FindChild("Message").GetComponent<UILabel>().text = tChartTable.route;
            
            // 계급관련 설정
		    gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find(row=>row.grade == msg.ArenaIdx); // 업데이트(5/19)
	  		if( gradeInfo == null ) {
				obj.transform.FindChild("Mark").gameObject.SetActive(false);
                obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
		  	} else {
			    if ( gradeInfo.grade != 201 && gradeInfo.grade != 101 && gradeInfo.grade != 1 ) { 
	                obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = gradeInfo.g_index;
					if(gradeInfo.grade == TableManagerCS.instance.WorldArenaRankTable.GetArenaRankMaxRankInfo().grade)
                    {
					    obj.transform.FindChild("Mark/champion").gameObject.SetActive(true);
                    }else{
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(false);
                    }
			    }else{
					obj.transform.FindChild("Mark").gameObject.SetActive(false);
					obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
			  	}
			}
			
			obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);
			obj.name = System.DateTime.Now.Ticks.ToString();

            obj.transform.FindChild("HeroInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(EquipInfo));
			obj.transform.FindChild("AccountInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(AccountInfo));
			
			flagtex = obj.transform.FindChild("flag").GetComponent<UITexture>();
            countrycode = msg.contrycode;
	   	    StartCoroutine(ManagerCS.instance.GetCountryFlag(countrycode, flagtex));
		}
        else if (msg.Type == ChatMessage.ChatType.ChatBossRaidPromotion)
        {
            // Raid promotion rows need the UIController; without one the message is dropped before
            // any row is made.
            if (getUiController == null) return;
            if (tChatNormalMessage == null)
            {
                tChatNormalMessage = Resmanager.Load("UI/ListItem/New_ChatNormalMessage", "prefab") as GameObject;
            }
            obj = NGUITools.AddChild(TargetGrid.gameObject, tChatNormalMessage);

            // 일반 채팅 정보 설정
            obj.GetComponent<ChatObject>()._ChatMessage.SetChatMessage(msg);
            obj.transform.FindChild("Name").GetComponent<UILabel>().text = msg.Name;
            obj.transform.FindChild("Message").GetComponent<UILabel>().text = msg.Text;
            obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);

            // 계급관련 설정
            gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find(row => row.grade == msg.ArenaIdx); // 업데이트(5/19)
            if (gradeInfo == null)
            {
                obj.transform.FindChild("Mark").gameObject.SetActive(false);

                // 오브젝트 위치 중앙화
                obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
            }
            else
            {
                if (gradeInfo.grade != 201 && gradeInfo.grade != 101 && gradeInfo.grade != 1)
                {
                    obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = gradeInfo.g_index;

                    if (gradeInfo.grade == TableManagerCS.instance.WorldArenaRankTable.GetArenaRankMaxRankInfo().grade)
                    {
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(true);
                    }
                    else
                    {
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(false);
                    }

                }
                else
                {
                    obj.transform.FindChild("Mark").gameObject.SetActive(false);

                    // 오브젝트 위치 중앙화
                    obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
                }
            }

            obj.name = System.DateTime.Now.Ticks.ToString();
            obj.transform.FindChild("AccountInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(AccountInfo));

            // The message label gets a collider matched to its widget and a JoinRaidOnChat
            // component, making the text itself tappable.
            GameObject msgobj = obj.transform.FindChild("Message").gameObject;
            NGUITools.AddWidgetCollider(msgobj);
            msgobj.AddComponent<JoinRaidOnChat>();

            flagtex = obj.transform.FindChild("flag").GetComponent<UITexture>();
            countrycode = msg.contrycode;
            StartCoroutine(ManagerCS.instance.GetCountryFlag(countrycode, flagtex));
        }
        else if(msg.Type == ChatMessage.ChatType.ChatPet || msg.Type == ChatMessage.ChatType.ChatAdventureRewardPet || msg.Type == ChatMessage.ChatType.ChatFusionPet)
        {
            // Pet announcements use the pet prefab, with a grade frame named "s{grade}_pet" and a
            // tap handler that opens PetInfo.
            if (tChatPetMessage == null)
            {
                tChatPetMessage = Resmanager.Load("UI/ListItem/New_ChatPetMessage", "prefab") as GameObject;
            }
            obj = NGUITools.AddChild(TargetGrid.gameObject, tChatPetMessage);

            // 일반 채팅 정보 설정
            obj.GetComponent<ChatObject>()._ChatMessage.SetChatMessage(msg);

            // 펫 관련 설정
            UISprite tSprite = obj.transform.FindChild("Sprite").GetComponent<UISprite>();
            UILabel tText = obj.transform.FindChild("Message").GetComponent<UILabel>();
            int margin = 3;

            var petInfo = TableManagerCS.instance.PetTable.FindPetBase(msg.PetIdx);
            // This check runs after the row has been added to the grid.
            if(petInfo == null) return;

            int iLangIdx = GetCode() + GetMsgType(msg.Type);
            ChatInfo tChartTable = TableManagerCS.instance.ChatTable.chat.Find(row => row.uidx == iLangIdx);
            
            tSprite.spriteName = string.Format("s{0}_pet", petInfo.grade);
            tSprite.MakePixelPerfect();
            tSprite.leftAnchor.absolute = margin; 
            tSprite.rightAnchor.absolute = margin + (int)tSprite.localSize.x;
            tText.leftAnchor.absolute = margin + tSprite.rightAnchor.absolute;

            obj.transform.FindChild("Name").GetComponent<UILabel>().text = redcolor + "\"" + msg.Name + "\"[-]";
            obj.transform.FindChild("MonLabel").GetComponent<UILabel>().text = petInfo.name;
            obj.transform.FindChild("PreText").GetComponent<UILabel>().text = tChartTable.gap.Replace("▲", string.Empty);
            obj.transform.FindChild("MidText").GetComponent<UILabel>().text = tChartTable.honor;
            obj.transform.FindChild("Message").GetComponent<UILabel>().text = tChartTable.route;

			gradeInfo = TableManagerCS.instance.WorldArenaRankTable.grade.Find(row=>row.grade == msg.ArenaIdx); // 업데이트(5/19)
		    if( gradeInfo == null ) {
				obj.transform.FindChild("Mark").gameObject.SetActive(false);
                obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
			} else {
			    if ( gradeInfo.grade != 201 && gradeInfo.grade != 101 && gradeInfo.grade != 1 ) { 
	                obj.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = gradeInfo.g_index;
					if(gradeInfo.grade == TableManagerCS.instance.WorldArenaRankTable.GetArenaRankMaxRankInfo().grade)
                    {
					    obj.transform.FindChild("Mark/champion").gameObject.SetActive(true);
                    }else{
                        obj.transform.FindChild("Mark/champion").gameObject.SetActive(false);
                    }
			    }else{
					obj.transform.FindChild("Mark").gameObject.SetActive(false);
					obj.transform.FindChild("flag").transform.localPosition = obj.transform.FindChild("flag").transform.localPosition + new Vector3(-40, 0, 0);
			  	}
			}
			
			obj.gameObject.transform.Translate(0, space * transform.localScale.y, 0);
			obj.name = System.DateTime.Now.Ticks.ToString();
			obj.transform.FindChild("PetInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(PetInfo));
			obj.transform.FindChild("AccountInfo").GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(AccountInfo));
			
			flagtex = obj.transform.FindChild("flag").GetComponent<UITexture>();
            countrycode = msg.contrycode;
			StartCoroutine(ManagerCS.instance.GetCountryFlag(countrycode, flagtex));
		}
	}

	void ResetGrid()
	{
		// Trims both lists to their caps before sorting, so the positions computed afterwards
		// cover only the rows that remain.
		CheckChatLength();
		CheckChatLength2();
        CalcChatPanelClip();
		ChatList.sorting = UIGrid.Sorting.Alphabetic;
		ChatList.Reposition();
		GuildChatList.sorting = UIGrid.Sorting.Alphabetic;
		GuildChatList.Reposition();
	}

	void CheckChatLength()
	{
		// Keeps at most the normal cap of rows, removing from the front of the child list. With a
		// cap of 50 and 53 rows, indices 0 to 2 are destroyed.
		var chatlist = ChatList.GetChildList();
		int total = chatlist.Count;
		int cnt = GameConstraints.CharNormalMaxListCount;
		if(total > cnt)
		{
			for(int i=0; i<total-cnt; i++)
			{
				if(chatlist[i] != null)
				{
					// Each row is detached before DestroyImmediate so it leaves the grid's
					// hierarchy at once.
					chatlist[i].parent = null;
					DestroyImmediate(chatlist[i].gameObject);
				}
			}
		}
	}
	/// <summary>
	/// Same trimming for the guild grid, using the guild cap.
	/// </summary>
	void CheckChatLength2()
	{
		var chatlist = GuildChatList.GetChildList();
		int total = chatlist.Count;
        int cnt = GameConstraints.CharGuildMaxListCount;
		if(total > cnt)
		{
			for(int i=0; i<total-cnt; i++)
			{
				if(chatlist[i] != null)
				{
                    chatlist[i].parent = null;
					DestroyImmediate(chatlist[i].gameObject);
				}
			}
		}
	}
	
	IEnumerator NoticeModuleUpdate()
	{
        float _Timer = 0;
		// Plain ChatNotice entries never get a banner; they show only as rows in the notice grid.
		for(int i=0; i<NetworkCS.ReceiveNoticeMessage.Count; i++)
		{
            if (NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNotice) continue;
	        
			// A notice is skipped when a shown entry of the same type has the same NotiManIdx, so
			// each notice gets one banner during the session.
			List<ChatMessage> ChatTypeList = NetworkCS.NoticeModuleList.FindAll(row => row.Type == NetworkCS.ReceiveNoticeMessage[i].Type);
	        bool bAlreadyShow = false;
	        if(ChatTypeList != null)
	        {
		        for(int j=0; j<ChatTypeList.Count; j++)
		        {
	                {
				        if(ChatTypeList[j].NotiManIdx == NetworkCS.ReceiveNoticeMessage[i].NotiManIdx)
				        {
                            bAlreadyShow = true;
                            break;
				        }
	                }
		        }
	        }
	        if(bAlreadyShow == true)
	        {
                continue;
	        }
	        // While a banner is up, waits up to 5 seconds of accumulated frame time before showing
	        // the next. Three new notices show at about 0, 5 and 10 seconds, and the hide timer
	        // then clears the last one 5 seconds later.
	        if(bNoticeModuleOn == true)
	        {
		        while(bNoticeModuleOn == true)
		        {
	                _Timer += Time.deltaTime;
	                if( _Timer > 5f)
	                {
	                    _Timer = 0;
	                    bNoticeModuleOn = false;
				        break;
	                }
				    yield return null;
		        }
	        }
	        // Marked as shown before the banner is set, so a restart of this coroutine skips it.
	        bNoticeModuleOn = true;
			NetworkCS.NoticeModuleList.Add (NetworkCS.ReceiveNoticeMessage[i]);
				
			{
				// A guild notice hides the normal banner only while the guild chat tab is active,
				// and tells the UIController that the guild banner is open.
				if(NetworkCS.ReceiveNoticeMessage[i].Type == ChatMessage.ChatType.ChatNoticeGuild)
				{
                    if (GuildChatObj.activeInHierarchy == true)
                    {
                        NoticeActive = false;
                        NoticeModule.SetActive(false);
                    }
					GuildNoticeActive = true;
					GuildNoticeModule.SetActive(true);
                    GuildNoticeText.text = SSLocalization.Format("chat", 39, NetworkCS.ReceiveNoticeMessage[i].Text);
                    if (getUiController != null)
                    {
                        getUiController.OpenGuildNotice = true;
                    }
				}
				else
				{
                    // Any other notice closes a visible guild banner first, then shows its own
                    // text in the normal banner.
                    if (GuildNoticeActive == true)
                    {
                        GuildNoticeActive = false;
                        if (getUiController != null)
                        {
                            getUiController.OpenGuildNotice = false;
                        }
                        GuildNoticeModule.SetActive(false);
                    }
					NoticeActive = true;
					NoticeModule.SetActive(true);
					NoticeText.text = NetworkCS.ReceiveNoticeMessage[i].Text;
				}
			}
			
		}
        // Signals Update to start LastNoticeDeActive once every notice has been shown or skipped.
        bLastNotice = true;
    }

	IEnumerator LastNoticeDeActive(float _Second)
	{
		// After the delay both banners close and the controller's guild banner flag is cleared,
		// whichever banner was showing.
		yield return new WaitForSeconds(_Second);
        {
            GuildNoticeActive = false;
            if (getUiController != null)
            {
                getUiController.OpenGuildNotice = false;
            }
            GuildNoticeModule.SetActive(false);
			NoticeActive = false;
			NoticeModule.SetActive(false);
		}
	}
	
	public void ClearChatGrid()
	{
		//리셋
        var obj_ = ChatList.GetChildList();
        // Empties the normal grid; ClearChatGrid2 does the same for the guild grid.
        for(int i = 0; i < obj_.Count; ++i)
        {
            NGUITools.Destroy(obj_[i].gameObject);
        }
	}
	public void ClearChatGrid2()
	{
		//리셋
        var obj_ = GuildChatList.GetChildList();
        for(int i = 0; i < obj_.Count; ++i)
        {
            NGUITools.Destroy(obj_[i].gameObject);
        }
	}
	
	public bool isOnChat()
	{
		// The window counts as open when MainModule is active in the hierarchy, so an inactive
		// parent also counts as closed.
		return MainModule.activeInHierarchy;
	}
    /// <summary>
    /// The first CalcChatPanelClip call sets this and stores both panels' clip regions, which every
    /// later call starts from.
    /// </summary>
    private bool bFirstPanelRegion = false;
    public UISprite ChatPanel;
    Vector3 ChatPanelBasePos;
    Vector4 InitNormalPanelBaseClipRegion = new Vector4();
    Vector4 InitGuildPanelBaseClipRegion = new Vector4();
    /// <summary>
    /// Height in units that each notice row takes from the chat clip regions.
    /// </summary>
    int ObjectInterval = 40;
    void CalcChatPanelClip()
    {
        UIPanel NormalPanel = NormalChat.GetComponent<UIPanel>();
        UIPanel GuildPanel = GuildChat.GetComponent<UIPanel>();
        // Both panels are updated once before their clip regions are read, so the stored values
        // reflect their current layout.
        if (bFirstPanelRegion == false)
        {
            bFirstPanelRegion = true;

            NormalPanel.Update();       // 모든 계산을 끝낸 후 Update를 호출
            GuildPanel.Update();        // 모든 계산을 끝낸 후 Update를 호출
            InitNormalPanelBaseClipRegion = NormalPanel.baseClipRegion;
            InitGuildPanelBaseClipRegion = GuildPanel.baseClipRegion;
        }

        int iCnt = NetworkCS.ReceiveNoticeMessage.Count;
        {
            Vector4 commondata = InitNormalPanelBaseClipRegion;
            // With N notices, the clip center moves down by 20N and the height shrinks by 40N, so
            // the bottom edge stays put and the top drops by 40N. With two notices the top comes
            // down 80 units while the bottom is unchanged.
            commondata.y -= ObjectInterval * 0.5f * iCnt;
            commondata.w -= ObjectInterval * 1f * iCnt;

            NormalPanel.baseClipRegion = commondata;
        }

        {
            Vector4 commondata = InitGuildPanelBaseClipRegion;
            commondata.y -= ObjectInterval * 0.5f * iCnt;
            commondata.w -= ObjectInterval * 1f * iCnt;

            GuildPanel.baseClipRegion = commondata;
        }

        NoticeChatGrid.Reposition();
    }

    public GameObject NormalChat;
	public GameObject GuildChat;
	public GameObject NormalChatObj;
	public GameObject GuildChatObj;
    public GameObject EventHeroMonth;
    public bool EscapeFlag = false;

    public void OnChat(bool joypad=false)
	{
        // A player outside a guild who left the guild tab open is switched back to normal chat
        // before the window shows.
        if(NetworkCS.bGuildJoin == false)
        {
            if (GuildChat.activeInHierarchy == true)
            {
                NormalBtn();
            }
        }
		// Records whether the window was opened from the joypad so CloseBtn can turn the joypad
		// back on.
		bHideJoypad = joypad;
		MainModule.SetActive(true);
		
		// The notice grid is rebuilt on every opening, because AddNoticeChatMessage skips that
		// step while the window is closed.
		NewNoticeChatMessage();
		CheckChatLength();
		CheckChatLength2();
		CheckChat();
		// Panel refresh waits a frame so it runs after activation.
		StartCoroutine(Refresh());
        if (NetworkCS.BanList.FindAll(row => row.myaccidx == NetworkCS.UserAccount.pid).Count > 0)
        {
            BanListBtnObj.SetActive(true);
        }
        else
        {
            BanListBtnObj.SetActive(false);
        }

        EscapeFlag = true;

        UILabel nameLabel = IntegrationServerBtnObj.transform.FindChild("Global_btn1/on/Label").GetComponent<UILabel>();
        // Labels the integration world button for world indices 0 to 4; any other index keeps the
        // old label.
        switch (NetworkCS.Receiveworldidx)
        {
            case 0 : nameLabel.text = SSLocalization.Format("chat", 67); break;
            case 1: nameLabel.text = SSLocalization.Format("chat", 65); break;
            case 2: nameLabel.text = SSLocalization.Format("chat", 63); break;
            case 3: nameLabel.text = SSLocalization.Format("chat", 64); break;
            case 4: nameLabel.text = SSLocalization.Format("chat", 66); break;
        }

        // Puts the guide quest layer one depth below this UI's camera while chat is open; CloseBtn
        // sets it back to -1.
        Transform textarea_ = this.transform.FindChild("Camera");
        if (textarea_ != null)
        {
            Camera _camera = textarea_.GetComponent<Camera>();
            if (_camera != null)
            {
                RenewalGuideQuestUpdated.instance.SetCameraDepth(_camera.depth-1);
            }
        }
	}
	IEnumerator Refresh()
	{
        // Waits one frame so the newly active grids have positioned their rows before the clip is
        // recalculated and the panels are refreshed.
        yield return null;
        CalcChatPanelClip();
		ChatList.transform.parent.GetComponent<UIPanel>().Refresh();
		ChatList.GetComponent<UIWidget>().MakePixelPerfect();
		GuildChatList.transform.parent.GetComponent<UIPanel>().Refresh();
		GuildChatList.GetComponent<UIWidget>().MakePixelPerfect();
        NoticeChatGrid.transform.parent.GetComponent<UIPanel>().Refresh();
        NoticeChatGrid.GetComponent<UIWidget>().MakePixelPerfect();
    }
	public void CheckChat()
	{
		// Sorts both grids alphabetically, which orders rows by their tick names, and repositions
		// them.
		ChatList.sorting = UIGrid.Sorting.Alphabetic;
		ChatList.Reposition();
		GuildChatList.sorting = UIGrid.Sorting.Alphabetic;
		GuildChatList.Reposition();
	}
    public void SelectCloseBtn()
    {
        CloseBtn();
        // Unlike the other close paths, this also clears EscapeFlag, which OnChat sets.
        EscapeFlag = false;
    }
    bool bHideJoypad = false;
    public void CloseBtn()
	{
		// The joypad is reactivated only when the window was opened from it, using whichever of
		// the two BattleManager paths exists.
		if(bHideJoypad)
		{
			bHideJoypad = false;
            if (GameObject.Find("UI/BattleManager") != null)
            {
                GameObject.Find("UI/BattleManager").GetComponent<BattleManager>().ActiveJoypad();
            }else if (GameObject.Find("Defense_UI/BattleManager") != null)
            {
                GameObject.Find("Defense_UI/BattleManager").GetComponent<BattleManager>().ActiveJoypad();
            }
        }
		MainModule.SetActive(false);
        // Restores the guide quest camera depth that OnChat lowered.
        RenewalGuideQuestUpdated.instance.SetCameraDepth(-1);
    }

    public void TestBtn()
    {
    }

    public void ChangeChannelBtn()
    {
        if(string.IsNullOrEmpty(ChannelInput.value) == false)
        {
            Debug.Log(ChannelInput.value + " 채널 접속시도");
            NetworkCS.ChatServer.ChangeChatChannel(int.Parse(ChannelInput.value));
            ChannelInput.value = string.Empty;
            ChannelInput.isSelected = false;
        }
    }
    public void GuildBtn()
    {
        // The guild tab opens only for guild members.
        if (NetworkCS.bGuildJoin == false) return;

        TopNoticeText.gameObject.SetActive(false);
        NormalChat.SetActive(false);
	    NormalChatObj.SetActive(false);
        ExistingServerBtnObj.SetActive(false);
        IntegrationServerBtnObj.SetActive(false);
        TopGuildNoticeText.gameObject.SetActive(true);
        GuildChat.SetActive(true);
	    GuildChatObj.SetActive(true);
        // On login index 5 the guild tab shows the integration button, with its label copied from
        // the normal integration button; other logins show the existing-server button.
        if(ApplicationData.loginIndex == 5)
        {
            GuildExistingServerBtnObj.SetActive(false);
            GuildIntegrationServerBtnObj.SetActive(true);
            GuildIntegrationServerBtnObj.transform.FindChild("off/Label").GetComponent<UILabel>().text = IntegrationServerBtnObj.transform.FindChild("Global_btn1/on/Label").GetComponent<UILabel>().text;
        }else{
            GuildExistingServerBtnObj.SetActive(true);
            GuildIntegrationServerBtnObj.SetActive(false);
        }
        CheckChatLength();
        CheckChatLength2();
		CheckChat();
        StartCoroutine(Refresh());
    }

    public void NormalBtn()
    {
        // Switches to normal chat, then lets InitServerSelectBtn pick the server buttons for the
        // current login.
        TopGuildNoticeText.gameObject.SetActive(false);
        GuildChat.SetActive(false);
        GuildChatObj.SetActive(false);
        TopNoticeText.gameObject.SetActive(true);
        NormalChat.SetActive(true);
	    NormalChatObj.SetActive(true);
        InitServerSelectBtn();
        CheckChatLength();
        CheckChatLength2();
	    CheckChat();
        StartCoroutine(Refresh());
    }

    public void InitServerSelectBtn()
    {
        // Outside a guild both button pairs follow the login index. Inside a guild, the pair for
        // the tab that is not open is hidden, and with the guild tab open the normal chat object
        // is hidden too.
        if( NetworkCS.bGuildJoin == false)
        {
            if (ApplicationData.loginIndex == 5)
            {
                ExistingServerBtnObj.SetActive(false);
                IntegrationServerBtnObj.SetActive(true);
                GuildExistingServerBtnObj.SetActive(false);
                GuildIntegrationServerBtnObj.SetActive(true);
            }else{
                ExistingServerBtnObj.SetActive(true);
                IntegrationServerBtnObj.SetActive(false);
                GuildExistingServerBtnObj.SetActive(true);
                GuildIntegrationServerBtnObj.SetActive(false);
            }
        }else{
            if(GuildChat.activeSelf == true) //길드챗 켜져 있을 때
            {
                ExistingServerBtnObj.SetActive(false);
                IntegrationServerBtnObj.SetActive(false);
				NormalChatObj.SetActive(false);
				
                if (ApplicationData.loginIndex == 5)
                {
                    GuildExistingServerBtnObj.SetActive(false);
                    GuildIntegrationServerBtnObj.SetActive(true);
                    GuildIntegrationServerBtnObj.transform.FindChild("off/Label").GetComponent<UILabel>().text = IntegrationServerBtnObj.transform.FindChild("Global_btn1/on/Label").GetComponent<UILabel>().text;
                }else{
                    GuildExistingServerBtnObj.SetActive(true);
                    GuildIntegrationServerBtnObj.SetActive(false);
                }
            }else{           //일반 챗 켜져 있을 때
                if (ApplicationData.loginIndex == 5)
                {
                    ExistingServerBtnObj.SetActive(false);
                    IntegrationServerBtnObj.SetActive(true);
                    GuildExistingServerBtnObj.SetActive(false);
                    GuildIntegrationServerBtnObj.SetActive(true);
                }else{
                    ExistingServerBtnObj.SetActive(true);
                    IntegrationServerBtnObj.SetActive(false);
                    GuildExistingServerBtnObj.SetActive(true);
                    GuildIntegrationServerBtnObj.SetActive(false);
                }
            }

        }
    }

    public void NewServerOnOffBtn()
    {
        // Toggles the world dropdown, then sets the arrow sprite's rotation z component to 180 or
        // 0 to match.
        ServerSelectListObj.SetActive(!ServerSelectListObj.activeSelf);

        var rot = IntegrationServerBtnObj.transform.FindChild("Global_btn1/Sprite").rotation;
        if (ServerSelectListObj.activeSelf == true)
        {
            rot.z = 180;
        }
        else
        {
            rot.z = 0;
        }
        IntegrationServerBtnObj.transform.FindChild("Global_btn1/Sprite").rotation = rot;
    }

    public void SelectNewServerBtn()
    {
        // The pressed button's object name is the world index; picking the current world does
        // nothing.
        int idx = int.Parse(UIButton.current.name);
        
        if( NetworkCS.Receiveworldidx == idx)
        {
            return;
        }

        // Closes the dropdown and copies the picked world's label onto the button before the
        // change request is sent.
        NewServerOnOffBtn();
        
        IntegrationServerBtnObj.transform.FindChild("Global_btn1/on/Label").GetComponent<UILabel>().text = UIButton.current.transform.FindChild("Label").GetComponent<UILabel>().text;

        SelectChatWorldBtn(idx);
    }

    public void SelectChatWorldBtn(int _idx)
    {
        // Only sends the request; Receiveworldidx and the channel label change when the server's
        // reply comes back as a chat message.
        NetworkCS.ChatServer.ChangeChatWorld(_idx);
    }
}
