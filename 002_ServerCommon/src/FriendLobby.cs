/*
 * Shows another player's lobby during a visit. Awake picks a day or night background prefab and
 * its matching effect prefab. SetLobby sets the buttons, arena mark, portrait and labels from
 * _uiController.GetPlayerLobbyInfo. Each button sends a request through NetworkCS with a callback
 * that only deserializes the JSON reply into a field and raises a flag. Update polls those flags
 * each frame, clears each one, and applies the result to the buttons and the shared lobby info
 * only when NetworkCS.CheckNetworkError returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

using ServerCommon;
using ServerCommon.DataTables;

public class FriendLobby : MonoBehaviour
{
	private UIController _uiController;
	
	public IconLoad Pic;
	public UISprite _UserNoPic; 
	public GameObject AddFriendBtn;
	public GameObject AcceptFriendBtn;
	public GameObject SendCloverBtn;

	private GiveCloverToFriendResultParameter GiveCloverToFriend;

	private bool bReply;
	private ReplyGameFriendInvitationResultParameter ReplyGameFriendInvitation;
	private InviteGameFriendResultParameter InviteGameFriend;

	public UILabel friendLv;
	public UILabel friendName;
	
	private bool bGetFriendsHeroList;
	private bool bSendClover;
	private bool bSendFriend;
	
	public UILabel TopTitle;
	public GameObject ArenaMark;

	public GameObject BackgroundObject;
	public GameObject BackgroundEffectPosition;

	private GameObject LobbyBG;
	private GameObject LobbyEffect;

	void Awake()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		string bgPath = string.Empty;
		// A LobbyBGType below 4 chooses day or night from the local clock and plays the matching
		// ambient sound. Any other value always uses the day background and plays no ambient
		// sound.
		if( GameConstraints.LobbyBGType < 4 )
		{
			// Hours 6 through 17 count as day, so 17:59 gives day and 18:00 gives night.
			if( System.DateTime.Now.Hour >= 6 && System.DateTime.Now.Hour < 18)
			{
				bgPath = "UI_Image/LobbyImage/"+ GameConstraints.DayBGName;
				SoundAnnounce.instance.Play("E2018_UI_Amb_day");
			}
			else
			{
				bgPath = "UI_Image/LobbyImage/"+ GameConstraints.NightBGName;
				SoundAnnounce.instance.Play("E2019_UI_Amb_night");
			}
		}
		else
		{
			bgPath = "UI_Image/LobbyImage/"+ GameConstraints.DayBGName;
		}

		if( LobbyBG == null )
		{
			LobbyBG = Instantiate(Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, bgPath, "prefab")) as GameObject;

			// The prefab is parented first and its local transform is then reset, so it sits at
			// the container's origin with unit scale whatever the prefab stored.
			LobbyBG.transform.parent = this.BackgroundObject.transform;
			LobbyBG.transform.localPosition = Vector3.zero;
			LobbyBG.transform.localRotation = Quaternion.identity;
			LobbyBG.transform.localScale = Vector3.one;
		}
		else
		{
			// Only the last path segment is compared. Unity names instances after their prefab, so
			// a background already built from the same asset contains that segment and is kept.
			string[] parseVal = bgPath.Split( '/' );
			if( LobbyBG.gameObject.name.Contains( parseVal[parseVal.Length-1] ) == false )
			{
				// Detaching before DestroyImmediate takes the old background out of
				// BackgroundObject's hierarchy before the replacement is added.
				LobbyBG.transform.parent = null;
				DestroyImmediate( LobbyBG );
				LobbyBG = Instantiate(Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, bgPath, "prefab")) as GameObject;

				LobbyBG.transform.parent = this.BackgroundObject.transform;
				LobbyBG.transform.localPosition = Vector3.zero;
				LobbyBG.transform.localRotation = Quaternion.identity;
				LobbyBG.transform.localScale = Vector3.one;
			}
		}

		if( LobbyEffect == null )
		{
			// The effect prefab path is the background path plus "_effect", so each background
			// needs an effect asset stored beside it.
			LobbyEffect = Instantiate(Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, bgPath+"_effect", "prefab")) as GameObject;
			
			LobbyEffect.transform.parent = this.BackgroundEffectPosition.transform;
			LobbyEffect.transform.localPosition = Vector3.zero;
			LobbyEffect.transform.localRotation = Quaternion.identity;
			LobbyEffect.transform.localScale = Vector3.one;
		}
		else
		{
			string[] parseVal = bgPath.Split( '/' );
			// An effect instance built for the same background has a name that contains the
			// background's last segment, so this check keeps it and replaces any other.
			if( LobbyEffect.gameObject.name.Contains( parseVal[parseVal.Length-1] ) == false )
			{
				LobbyEffect.transform.parent = null;
				DestroyImmediate( LobbyEffect );
				LobbyEffect = Instantiate(Resmanager.AssetLoad(ASSET_TYPE.UI_IMAGE, bgPath+"_effect", "prefab")) as GameObject;
				
				LobbyEffect.transform.parent = this.BackgroundEffectPosition.transform;
				LobbyEffect.transform.localPosition = Vector3.zero;
				LobbyEffect.transform.localRotation = Quaternion.identity;
				LobbyEffect.transform.localScale = Vector3.one;
			}
		}
	}

	void Update()
	{
		// Network callbacks only store data and set flags, and every UI and state change happens
		// here on the main loop.
		GetFriendsHeroListUpdate();
		SendCloverUpdate();
		SendFriendUpdate();
		UpdateReply();
	}

	void SendFriendUpdate()
	{
		if( bSendFriend )
		{
			// The flag is cleared before the error check, so a failed reply is dropped once and is
			// never retried.
			bSendFriend = false;
			
			if( NetworkCS.CheckNetworkError() == true )
			{
				// Recording the sent invitation makes a later SetLobby hide all three buttons for
				// this player.
				_uiController.GetPlayerLobbyInfo.bSendInvitation = true;

				AddFriendBtn.SetActive( false );
			}
		}
	}

	void GetFriendsHeroListUpdate()
	{
		if( bGetFriendsHeroList )
		{
			bGetFriendsHeroList = false;

			if( NetworkCS.CheckNetworkError() == true )
			{
				// The costume list is stored before switching to FriendTeamInfo.
				ManagerCS.instance.SetFriendCostumeArticle( _uiController.GetFriendsHeroList.costumeList );

				_uiController.ChangeUI( UIState.FriendTeamInfo);
			}
		}
	}
	
	void SendCloverUpdate()
	{
		if( bSendClover )
		{
			bSendClover = false;

			if(NetworkCS.CheckNetworkError() == true)
			{
				SendCloverBtn.SetActive( false );

				// The server's cooltime is copied to the lobby info, and SetLobby hides the clover
				// button while it is above zero.
				_uiController.GetPlayerLobbyInfo.clovercooltime = GiveCloverToFriend.cooltime;

				ManagerCS.instance.RenewalGuideQuestUpdate();
			}
		}
	}

	public void BackBtn()
	{
		_uiController.PopUI();
	}
	
	public void SetLobby()
	{
		TopTitle.text = SSLocalization.Format("friendVisit", 1);
		
		// The branches run in priority order: received invitation, then sent invitation, then
		// already a friend, then none. In the friend case SendCloverBtn is left alone here and is
		// decided by the cooltime check further down.
		if( _uiController.GetPlayerLobbyInfo.bRecvInvitation == true )
		{
			AcceptFriendBtn.SetActive( true );
			AddFriendBtn.SetActive( false );
			SendCloverBtn.SetActive( false );
		}
		else if( _uiController.GetPlayerLobbyInfo.bSendInvitation == true )
		{
			AcceptFriendBtn.SetActive( false );
			AddFriendBtn.SetActive( false );
			SendCloverBtn.SetActive( false );
		}
		else if( _uiController.GetPlayerLobbyInfo.bfriend == true)
		{
			AddFriendBtn.SetActive( false );
			AcceptFriendBtn.SetActive( false );
		}
		else
		{
			AddFriendBtn.SetActive( true );
			AcceptFriendBtn.SetActive( false );
			SendCloverBtn.SetActive( false );
		}
		
		WorldArenaRankTable.GradeInfo info = null;
		WorldArenaRankTable.RankInfo rankInfo = null;
		
		ArenaMark.SetActive(false);
		
		// The arena mark shows only when a grade entry matches the player's arenaGrade and its
		// gradechecklist entry has the PointAndRanking limit. The sprite name comes from that
		// grade's g_index. A grade with no checklist entry is skipped.
		for(int i = 0; i < TableManagerCS.instance.WorldArenaRankTable.grade.Count; ++i)
		{
			info = TableManagerCS.instance.WorldArenaRankTable.grade[i];
			
			if (info == null)
				continue;
			
			if ((int)_uiController.GetPlayerLobbyInfo.arenaGrade == info.grade)
			{
				rankInfo = TableManagerCS.instance.WorldArenaRankTable.gradechecklist.Find(x => x.grade == info.grade);
				
				if (rankInfo == null)
					continue;
				
				if ( rankInfo.Limit == eWorldArenaGradeLimit.PointAndRanking)
				{
					ArenaMark.SetActive(true);
					ArenaMark.GetComponent<UISprite>().spriteName = info.g_index;
					break;
				}
			}
		}

		if( _uiController.GetPlayerLobbyInfo.clovercooltime > 0 )
			SendCloverBtn.SetActive( false );

		// The no-picture sprite's object is passed to the loader only when one is assigned.
		if( _UserNoPic != null )
		{
			StartCoroutine(Pic.LoadImageWWW(_uiController.GetPlayerLobbyInfo.profileurl, _UserNoPic.gameObject));
		}
		else
		{
			StartCoroutine(Pic.LoadImageWWW(_uiController.GetPlayerLobbyInfo.profileurl, null));
		}
		
		friendName.text = _uiController.GetPlayerLobbyInfo.nickname;
		friendLv.text = SSLocalization.Format("friendVisit", 5,_uiController.GetPlayerLobbyInfo.ulv);
	}
	
	public void GetTeamInfo()
	{
		List<object> list = new List<object>();
		list.Add( _uiController.GetPlayerLobbyInfo.whoaccidx );
		// The request carries only the visited account's index. The reply arrives in
		// GetTeamInfoDlg.
		NetworkCS.instance.Connect(PacketType.GetFriendsHeroListRequestParameter, list, GetTeamInfoDlg, false);
	}
	
	void GetTeamInfoDlg( ref string p )
	{
		// The result is kept on _uiController, and GetFriendsHeroListUpdate later reads
		// costumeList from it.
		_uiController.GetFriendsHeroList = JsonConvert.DeserializeObject<GetFriendsHeroListResultParameter>(p);
		
		bGetFriendsHeroList = true;
	}
	
	public void SendClover()
	{
		List<object> list = new List<object>();
		list.Add( _uiController.GetPlayerLobbyInfo.whoaccidx );
		// The clover request sends the account index and then the friend category, in that order.
		list.Add( _uiController.GetPlayerLobbyInfo.friendcate );
		NetworkCS.instance.Connect(PacketType.GiveCloverToFriendRequestParameter, list, SendCloverDlg, false);
	}
	
	void SendCloverDlg( ref string p )
	{
		GiveCloverToFriend = JsonConvert.DeserializeObject<GiveCloverToFriendResultParameter>(p);
		
		bSendClover = true;
	}
	
	public void SendFriendRequestBtn()
	{
		string temp = SSLocalization.Format("friendVisit", 18, _uiController.GetPlayerLobbyInfo.nickname);
		// Confirming the popup runs SendRequstDlg, and no second callback is given.
		PopupManager.instance.MakePopup(PopupType.OKCLR, temp, SendRequstDlg, null, new Vector3(), 3.0f, -1);
	}
	
	void SendRequstDlg()
	{
		List<object> list = new List<object>();
		list.Add( _uiController.GetPlayerLobbyInfo.whoaccidx );
		NetworkCS.instance.Connect(PacketType.InviteGameFriendRequestParameter, list, SendFriendDlg, false);
	}
	
	void SendFriendDlg( ref string p )
	{
		InviteGameFriend = JsonConvert.DeserializeObject<InviteGameFriendResultParameter>(p);

		bSendFriend = true;
	}
	
	public void SendFriendAcceptBtn()
	{
		string temp = SSLocalization.Format("friendVisit", 19, _uiController.GetPlayerLobbyInfo.nickname);
		// The popup's first callback accepts the invitation and its second sends a rejection.
		PopupManager.instance.MakePopup(PopupType.OKCLR, temp, SendAcceptDlg, SendRejectDlg, new Vector3(), 3.0f, -1);
	}
	
	void SendAcceptDlg()
	{
		List<object> list = new List<object>();
		// Accept and reject use the same packet and callback and differ only in this leading
		// boolean.
		list.Add( true );
		list.Add( _uiController.GetPlayerLobbyInfo.whoaccidx );

		NetworkCS.instance.Connect(PacketType.ReplyGameFriendInvitationRequestParameter, list, SendReplyDlg, false);
	}

	void SendRejectDlg()
	{
		List<object> list = new List<object>();
		list.Add( false );
		list.Add( _uiController.GetPlayerLobbyInfo.whoaccidx );
		
		NetworkCS.instance.Connect(PacketType.ReplyGameFriendInvitationRequestParameter, list, SendReplyDlg, false);
	}

	void SendReplyDlg( ref string p )
	{
		ReplyGameFriendInvitation = JsonConvert.DeserializeObject<ReplyGameFriendInvitationResultParameter>(p);
		
		bReply = true;
	}

	void UpdateReply()
	{
		if( bReply == true )
		{
			bReply = false;

			if(NetworkCS.CheckNetworkError() == true)
			{
				// On acceptance the new friend is added to the cached friend list if that list is
				// loaded, and the pending invitation with the same accidx is removed. The lobby
				// info is marked as a friend and takes the clover cooltime from the reply.
				if( ReplyGameFriendInvitation.bAccept == true )
				{	
					// UIController에서 갖고 있는 친구정보리스트에 추가해준다
					if (_uiController.EnterFriendManagerResult != null) {
						_uiController.EnterFriendManagerResult.gamefriendlist.Add(ReplyGameFriendInvitation.addfriend);
					}
					
					// UIController에서 갖고 있는 친구수락 alarm 데이터 제외
					if (_uiController.GetGameFriendDominionResult != null) {
						FriendMngUnfriendUserNode findnode = _uiController.GetGameFriendDominionResult.invitationlist.Find(row=> row.accidx == ReplyGameFriendInvitation.addfriend.accidx);
						if (findnode != null) {
							_uiController.GetGameFriendDominionResult.invitationlist.Remove(findnode);
						}
					}

					AcceptFriendBtn.SetActive( false );
					_uiController.GetPlayerLobbyInfo.bfriend = true;
					_uiController.GetPlayerLobbyInfo.bRecvInvitation = false;
					_uiController.GetPlayerLobbyInfo.bSendInvitation = false;
					_uiController.GetPlayerLobbyInfo.clovercooltime = ReplyGameFriendInvitation.addfriend.giveCloverCoolTime;
				}
				else
				{
					// UIController에서 갖고 있는 친구수락 alarm 데이터 제외
					if (_uiController.GetGameFriendDominionResult != null) {
						FriendMngUnfriendUserNode findnode = _uiController.GetGameFriendDominionResult.invitationlist.Find(row=> row.accidx == ReplyGameFriendInvitation.addfriend.accidx);
						if (findnode != null) {
							_uiController.GetGameFriendDominionResult.invitationlist.Remove(findnode);
						}
					}

					AddFriendBtn.SetActive( true );
					AcceptFriendBtn.SetActive( false );

					_uiController.GetPlayerLobbyInfo.bfriend = false;
					_uiController.GetPlayerLobbyInfo.bRecvInvitation = false;
					_uiController.GetPlayerLobbyInfo.bSendInvitation = false;
				}
			}
		}
	}
	
	public void SelectArenaMarkBtn()
	{
		// The grade is cast to int, as in SetLobby's table lookup.
		PopupManager.instance.MakeArenaGradeInfo((int)_uiController.GetPlayerLobbyInfo.arenaGrade);
	}
}
