/*
 * A Unity NGUI component that runs a three-tab friend screen: invite-reward missions, the game
 * friend list, and a find tab with pending invitations and recommendations. It reads the friend
 * lists cached on the UIController, builds list rows from prefabs and names each row after the
 * account index, so button handlers can find their target through the parent name of
 * UIButton.current. Confirmable actions store a packet type and arguments in shared fields and
 * open a popup, and SelectEnterPopupBtn sends them. Each reply arrives through RevDelegate into
 * RevParam, and the NetworkRev coroutine polls it, updates the cached lists and rebuilds the
 * affected grid. Facebook calls run as a chain through HiveCallBack, which only accepts the api
 * stored in ApplicationData.saveC2sApi.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using C2SModule;
using ServerCommon;
using DataTables = ServerCommon.DataTables;


public class FriendManagement : MonoBehaviour
{
	/// <summary>
	/// Looked up in Start. Its EnterFriendManagerResult and GetGameFriendDominionResult hold every
	/// list this screen shows, and handlers change them in place.
	/// </summary>
	UIController _uiController;
	
	/// <summary>
	/// TabBtns and TabPanels are indexed by eFMTabs values. Each button needs "active" and
	/// "inactive" children.
	/// </summary>
	public GameObject[] TabBtns;
	public GameObject[] TabPanels;
	/// <summary>
	/// Indexed by eGridList values, so four grids are expected: invite missions, game friends,
	/// waiting invitations and recommendations.
	/// </summary>
	public UIGrid[] Grids;
	public GameObject PopupPanel;
	public GameObject MessagePanel;
	public GameObject NoticePanel;
	
	/// <summary>
	/// Read only in NetworkRev's error branch. While it is true, a failed reply sets bSendClover
	/// instead of showing a network error.
	/// </summary>
	public bool bSendCloverAll;
	/// <summary>
	/// Handshake flag for SendCloverAll. A successful GiveCloverToFriend reply sets it, and the
	/// coroutine clears it before each send.
	/// </summary>
	private bool bSendClover;

	/// <summary>
	/// Work list for GetPhoto. Each entry caches its downloaded texture in img, so a second pass
	/// does no new download.
	/// </summary>
	private List<FriendPhotoList> photolist;

	/// <summary>
	/// Set by SetPopup, SetMessage and SetNotice, and cleared when they close. While it is true,
	/// Update ignores Escape.
	/// </summary>
	private bool bOpenPopup; 

	/// <summary>
	/// Holds unscaled seconds toward the next one-second cooltime tick. Subtracting rather than
	/// zeroing keeps the leftover fraction.
	/// </summary>
	float CloverTimer = 0;
	
	public enum eFMTabs
	{
		INVITE = 0,
		GAMELIST = 1,
		FIND = 2,
	}
	/// <summary>
	/// Starts at INVITE, the enum's zero value, until Start forces GAMELIST.
	/// </summary>
	private eFMTabs _fmtab;

	/// <summary>
	/// Makes the invite mission rows get built only once for each instance of the component.
	/// </summary>
	bool bInviteListInit;
	
	/// <summary>
	/// WAIT equals FIND (2), so TabPanels[(int)eGridList.WAIT] is the find tab's panel.
	/// </summary>
	private enum eGridList
	{
		INVITE = 0,
		GAMELIST = 1,
		WAIT = 2,
		RECOMMEND = 3,
	}

	private class FriendPhotoList
	{
		public string url;
		public Texture2D img;
		public UITexture photo;
	}

	private class InviteList
	{
		public string objName;
		public string iconName;
		public string nickName;
		public string url;
	}
	
	/// <summary>
	/// All three panels start hidden. If the UIObject lookup fails, the exception is only logged
	/// and _uiController stays null.
	/// </summary>
	void Start()
	{
		// UI Controller
		try
		{
			_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		}
		catch(System.Exception e)
		{
			Debug.Log(e);
		}
		
		PopupPanel.SetActive(false);
		MessagePanel.SetActive(false);
		NoticePanel.SetActive(false);
		
		bOpenPopup = false;

		photolist = new List<FriendPhotoList>();	
		
		// Forced, so the game list is built and no button sound plays on entry.
		SetFMTab(eFMTabs.GAMELIST, true);

		// Routes C2SModule results to HiveCallBack for as long as this screen is active.
		CommonModuleDelegate.SetCachedCallback(HiveCallBack);

		// Waits one frame, then replaces the shared back button's handlers so that only
		// SelectBackBtn answers.
		StartCoroutine( SetBackBtn() );
	}

	private IEnumerator SetBackBtn()
	{
		yield return null;
		// Clearing before adding removes any earlier screen's handler from the shared button.
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(SelectBackBtn)));
	}
	
	/// <summary>
	/// Escape is handled in this order: it is ignored during a tutorial or when the guide quest
	/// forbids it, and it only closes the chat UI if the chat flag is set. Otherwise it acts like
	/// the back button.
	/// </summary>
	void Update()
	{
		if(!bOpenPopup && Input.GetKeyDown(KeyCode.Escape))
		{			
			if( TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None )
				return;

			if(!ManagerCS.instance.bGuideQuestEscapePossible())
				return;
				
			if(_uiController != null && _uiController.GetChatUIEscapeFlag())
			{
				_uiController.SetChatUIEscapeFlag( false );
				return;
			}
			
			SelectBackBtn();
		}
		
		UpdateCloverCooltimer();
	}
	
	/// <summary>
	/// Runs at most one tick per frame. Example: frame times of 0.6s and 0.5s make 1.1, so every
	/// cached cooltime in both friend lists drops by 1 and 0.1 carries over. Cooltimes keep falling
	/// below zero, and SelectSendCloverAll treats any value of 0 or less as ready.
	/// </summary>
	void UpdateCloverCooltimer()
	{
		CloverTimer += Time.unscaledDeltaTime;
		
		if(CloverTimer >= 1f)
		{
			for(int i = 0; i < _uiController.EnterFriendManagerResult.socialfriendlist.Count; i++)
			{
				_uiController.EnterFriendManagerResult.socialfriendlist[i].giveCloverCoolTime--;
			}
			
			for(int i = 0; i < _uiController.EnterFriendManagerResult.gamefriendlist.Count; i++)
			{
				_uiController.EnterFriendManagerResult.gamefriendlist[i].giveCloverCoolTime--;
			}
			CloverTimer -= 1f;
		}
	}
	
	/// <summary>
	/// Selecting the current tab again does nothing unless it is forced. Forced calls rebuild the
	/// tab silently, because the sound plays only for unforced calls.
	/// </summary>
	void SetFMTab(eFMTabs tab, bool bforced = false)
	{
		if( _fmtab == tab && bforced == false )
			return;
		
		if( bforced == false )
			SoundPlay.instance.BtnSoundPlay();

		_fmtab = tab;
		
		int right = (int)tab;
		
		// Hides every panel and marks every button inactive first, so exactly one tab ends up
		// shown.
		for(int i = 0; i < TabBtns.Length; i++)
		{
			TabPanels[i].SetActive(false);
			TabBtns[i].transform.FindChild("active").gameObject.SetActive(false);
			TabBtns[i].transform.FindChild("inactive").gameObject.SetActive(true);
		}
		
		TabBtns[right].transform.FindChild("active").gameObject.SetActive(true);
		TabBtns[right].transform.FindChild("inactive").gameObject.SetActive(false);
		TabPanels[right].SetActive(true);

		// When loginIndex is 4, the invite tab, its button and the "base/facebook" object are
		// hidden again on every tab switch.
		if(ApplicationData.loginIndex == 4)
		{
			TabPanels[0].SetActive(false);
			
			TabBtns[0].gameObject.SetActive(false);
			
			this.transform.FindChild("base/facebook").gameObject.SetActive(false);
		}
		
		SetList(tab);
	}
	
	/// <summary>
	/// Fills the chosen tab from the cached lists. Grids are cleared only for the two find-tab
	/// lists.
	/// </summary>
	void SetList(eFMTabs tab)
	{
		switch(tab)
		{
		case eFMTabs.INVITE:
			// The mission count label is refreshed on every visit, even though the rows below are
			// built only once.
			Grids[0].transform.FindChild("MissionRewardExplain/count").GetComponent<UILabel>().text 
				= SSLocalization.Format("friendManagement", 62, _uiController.EnterFriendManagerResult.fbStatus.missionSuccessCnt);
			
			if( bInviteListInit == false )
			{
				bInviteListInit = true;
				
				var accept_reward = TableManagerCS.instance.FacebookInviteInfoTable.GetAcceptReward();
				Transform tfAcceptReward = Grids[0].transform.FindChild( "AcceptReward" );
				tfAcceptReward.FindChild("explain").GetComponent<UILabel>().text 
					= SSLocalization.Get( "friendManagement", TableManagerCS.instance.FacebookInviteInfoTable.GetAcceptRewardExplainIdx() );
				tfAcceptReward.FindChild("reward_icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName( accept_reward, false );
				tfAcceptReward.FindChild("reward_explain").GetComponent<UILabel>().text 
					= ManagerCS.instance.GetRewardExplain( accept_reward );
				
				// One row per missionrwd entry. The check marks reflect missionSuccessCnt at build
				// time and are not refreshed later.
				GameObject obj = (GameObject)Resmanager.Load( "UI/ListItem/New_FriendInviteList", "prefab" );
				var list = TableManagerCS.instance.FacebookInviteInfoTable.missionrwd;
				for( int i = 0; i < list.Count; ++i )
				{
					GameObject missionObj = NGUITools.AddChild( Grids[0].gameObject, obj );
					SetFBRewardListObj( missionObj, list[i], _uiController.EnterFriendManagerResult.fbStatus.missionSuccessCnt );
				}
				Grids[0].Reposition();
				Grids[0].transform.parent.GetComponent< UIScrollView >().ResetPosition();
			}

			break;
		case eFMTabs.GAMELIST:			
			var gamefriendlist = _uiController.EnterFriendManagerResult.gamefriendlist;
			// The label shows the cached friend count against a fixed 50.
			TabPanels[(int)eGridList.GAMELIST].transform.FindChild("num").GetComponent<UILabel>().text = gamefriendlist.Count + " / 50";
			
			GameObject friendObj = (GameObject)Resmanager.Load("UI/ListItem/New_GameFriend", "prefab");
			
				// 리스트 생성
				if(Grids[(int)eGridList.GAMELIST].transform.childCount <= 0)
				{
					// First build: the grid is empty, so each friend gets a new row with delete
					// and visit handlers and a clover timer whose callback is the gift handler.
					for(int i = 0; i < gamefriendlist.Count; i++)
					{
						GameObject obj = NGUITools.AddChild(Grids[(int)eGridList.GAMELIST].gameObject, friendObj);
						
						SetListObj(obj, gamefriendlist[i]);
						
						UIButton btn = obj.transform.FindChild("delete").GetComponent<UIButton>();
						EventDelegate.Add(btn.onClick, new EventDelegate.Callback(SelectDeleteFriendBtn));
						
						btn = obj.transform.FindChild("visit").GetComponent<UIButton>();
						EventDelegate.Add(btn.onClick, new EventDelegate.Callback(SelectGamefriendVisitBtn));

						UpdateCloverTimer ut_cTimer = obj.AddComponent<UpdateCloverTimer>();
						ut_cTimer.CoolTime = gamefriendlist[i].giveCloverCoolTime;
						ut_cTimer.mCallback = SelectGamefriendGiftBtn;
					}
				}
				else
				{
					// Later builds match rows by name (accidx). Missing rows are created, and
					// existing ones get their text refreshed and their timer reset. Rows for
					// removed friends are not deleted here, so the break-friend path destroys its
					// row before calling.
					for(int i = 0; i < gamefriendlist.Count; i++)
					{
						Transform childTrans = Grids[(int)eGridList.GAMELIST].transform.FindChild(gamefriendlist[i].accidx.ToString());
						if(childTrans == null)
						{
							GameObject obj = NGUITools.AddChild(Grids[(int)eGridList.GAMELIST].gameObject, friendObj);
							
							SetListObj(obj, gamefriendlist[i]);
							
							UIButton btn = obj.transform.FindChild("delete").GetComponent<UIButton>();
							EventDelegate.Add(btn.onClick, new EventDelegate.Callback(SelectDeleteFriendBtn));
							
							btn = obj.transform.FindChild("visit").GetComponent<UIButton>();
							EventDelegate.Add(btn.onClick, new EventDelegate.Callback(SelectGamefriendVisitBtn));

							UpdateCloverTimer ut_cTimer = obj.AddComponent<UpdateCloverTimer>();
							ut_cTimer.CoolTime = gamefriendlist[i].giveCloverCoolTime;
							ut_cTimer.mCallback = SelectGamefriendGiftBtn;
						}
						else
						{
							GameObject obj = Grids[(int)eGridList.GAMELIST].transform.FindChild(gamefriendlist[i].accidx.ToString()).gameObject;
							
							SetListObj(obj, gamefriendlist[i]);
							
							UpdateCloverTimer ut_cTimer = obj.GetComponent<UpdateCloverTimer>();
							ut_cTimer.CoolTime = gamefriendlist[i].giveCloverCoolTime;
							ut_cTimer.mCallback = SelectGamefriendGiftBtn;
						}
					}
				}
			
			// Unlike the find-tab grids, the scroll position is not reset here, so rebuilds keep
			// the view where the user left it.
			Grids[(int)eGridList.GAMELIST].Reposition();

			break;
		case eFMTabs.FIND:
			SetWaitList();
			SetRecommendList();
			break;
		}
	}
	
	/// <summary>
	/// A full rebuild: it destroys all waiting rows, then creates one per entry in invitationlist.
	/// </summary>
	void SetWaitList()
	{
		//기존 대기 리스트 정리
		for(int i = Grids[(int)eGridList.WAIT].transform.childCount; i > 0; --i)
		{
			// Walks from the last child down to index 0 and destroys each one in turn.
			NGUITools.Destroy(Grids[(int)eGridList.WAIT].transform.GetChild(i - 1).gameObject);
		}
		
		// 대기 리스트 생성

		var waitlist = _uiController.GetGameFriendDominionResult.invitationlist;
		
		// Shows the waiting count over a fixed 50, on the find panel (WAIT and FIND share index
		// 2).
		TabPanels[(int)eGridList.WAIT].transform.FindChild("num").GetComponent<UILabel>().text = waitlist.Count + " / 50";
		
		GameObject waitObj = (GameObject)Resmanager.Load("UI/ListItem/New_WaitFriend", "prefab");
		
		for(int i = 0; i < waitlist.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(Grids[(int)eGridList.WAIT].gameObject, waitObj);
			
			SetListObj(obj, waitlist[i] );
			
			UIButton btn = obj.transform.FindChild("delete").GetComponent<UIButton>();
			EventDelegate.Add(btn.onClick, new EventDelegate.Callback(SelectDeleteInviteBtn));
			
			btn = obj.transform.FindChild("accept").GetComponent<UIButton>();
			EventDelegate.Add(btn.onClick, new EventDelegate.Callback(SelectAcceptFriendBtn));
		}
		
		Grids[(int)eGridList.WAIT].Reposition();
		Grids[(int)eGridList.WAIT].transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	/// <summary>
	/// A full rebuild of the recommendation grid from recommlist. Search results also arrive
	/// through recommlist, so they are shown here too.
	/// </summary>
	void SetRecommendList()
	{
		// 기존 리스트 정리
		for(int i = Grids[(int)eGridList.RECOMMEND].transform.childCount; i > 0; --i)
		{
			NGUITools.Destroy(Grids[(int)eGridList.RECOMMEND].transform.GetChild(i - 1).gameObject);
		}

		// 추천 리스트 생성

		var recommendlist = _uiController.GetGameFriendDominionResult.recommlist;
		
		GameObject recommendObj = (GameObject)Resmanager.Load("UI/ListItem/New_RecommendFriend", "prefab");
		
		for(int i = 0; i < recommendlist.Count; i++)
		{
			GameObject obj = NGUITools.AddChild(Grids[(int)eGridList.RECOMMEND].gameObject, recommendObj);
			
			SetListObj(obj, recommendlist[i]);
			
			UIButton btn = obj.transform.FindChild("request").GetComponent<UIButton>();
			EventDelegate.Add(btn.onClick, new EventDelegate.Callback(SelectRequestFriendBtn));
		}		
		
		Grids[(int)eGridList.RECOMMEND].Reposition();
		Grids[(int)eGridList.RECOMMEND].transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	/// <summary>
	/// Copies a non-friend node into a FriendMngUserDesc (avataridx becomes profile_idx), so one
	/// row filler serves friends, invitations and recommendations.
	/// </summary>
	void SetListObj(GameObject obj, ServerCommon.FriendMngUnfriendUserNode node)
	{
		ServerCommon.FriendMngUserDesc desc = new ServerCommon.FriendMngUserDesc();
		
		desc.accidx = node.accidx;
		desc.nickname = node.nickname;
		desc.profile_idx = node.avataridx;
		desc.recentPlayTime = node.recenttime;
		desc.leaderHero_cosidx = node.leaderHero_cosidx;
		
		SetListObj(obj, desc );
	}
	
	void SetListObj(GameObject obj, ServerCommon.FriendMngUserDesc desc)	
	{
		// The row name is the account index. Handlers parse it back with long.Parse, and the game
		// list matches rows by it.
		obj.name = desc.accidx.ToString();
		
		string icon = string.Empty;
		
		// 사진 세팅		
		UITexture photo = obj.transform.FindChild("photo").GetComponent<UITexture>();
		
		// With profile_idx 0, the photo, background and grade colour are left as the prefab has
		// them.
		if(desc.profile_idx != 0)
		{
			icon = ManagerCS.instance.GetHeroCostumeIcon(desc.profile_idx, desc.leaderHero_cosidx, 0L);
			
			photo.mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, icon);
			
			UISprite iconback =  obj.transform.FindChild("iconback").GetComponent<UISprite>();
			iconback.color = DefineClass.getHeroBackColor(TableManagerCS.instance.HeroTable.GetGrade(desc.profile_idx));
			
			// Grades up to 5, grade 6 and grade 7 each get a fixed colour. Any other grade keeps
			// the sprite's current colour.
			if(TableManagerCS.instance.HeroTable.GetGrade(desc.profile_idx) <= 5)
			{
				obj.transform.FindChild("grade").GetComponent<UISprite>().color = DefineClass.getColor((byte)248, (byte)153, (byte)136, (byte)255);
			}
			else if(TableManagerCS.instance.HeroTable.GetGrade(desc.profile_idx) == 6)
			{
				obj.transform.FindChild("grade").GetComponent<UISprite>().color = DefineClass.getColor((byte)255, (byte)228, (byte)124, (byte)255);
			}
			else if(TableManagerCS.instance.HeroTable.GetGrade(desc.profile_idx) == 7)
			{
				obj.transform.FindChild("grade").GetComponent<UISprite>().color = DefineClass.getColor((byte)246, (byte)239, (byte)211, (byte)255);
			}
		}

		// 이름 세팅
		UILabel nick = obj.transform.FindChild("name").GetComponent<UILabel>();
		nick.text = desc.nickname;
		
		// 마지막 접속시간 세팅
		UILabel time = obj.transform.FindChild("time").GetComponent<UILabel>();
		// The age is measured from local DateTime.Now. Example: 1 day 3 hours shows 1 through
		// format 17, 2h15m shows 2 and 15 through format 16, and 40 minutes shows 40 through
		// format 15.
		System.TimeSpan timespan = DateTime.Now.Subtract(desc.recentPlayTime);
		
		if(timespan.Days > 0)
		{
			time.text = string.Format(SSLocalization.Get("friendManagement", 17), timespan.Days);
		}
		else if(timespan.Hours > 0)
		{
			time.text = string.Format(SSLocalization.Get("friendManagement", 16), timespan.Hours, timespan.Minutes);
		}
		else
		{
			time.text = string.Format(SSLocalization.Get("friendManagement", 15), timespan.Minutes);
		}
	}

	/// <summary>
	/// Fills one invite mission row. The check is shown when the mission's missionCount is at most
	/// _missionCnt. For example, a required count of 3 with 5 successes shows it.
	/// </summary>
	void SetFBRewardListObj( GameObject _obj,
	                         DataTables.FacebookInviteInfoTable.MissionReward _reward,
	                         int _missionCnt )
	{
		UILabel tmpLabel = _obj.transform.FindChild("explain").GetComponent<UILabel>();
		// The reward's csv field serves as the localization index of its description.
		tmpLabel.text = SSLocalization.Format("friendManagement", _reward.csv, _reward.missionCount);
		
		RewardValueDesc tmpDesc = new RewardValueDesc(_reward.rwdtype, _reward.v1, _reward.v2, _reward.v3);
		
		UISprite tempSprite = _obj.transform.FindChild("reward_icon").GetComponent<UISprite>();
		tempSprite.spriteName = TableManagerCS.instance.FindIconName( tmpDesc, false );
		_obj.transform.FindChild("reward_explain").GetComponent<UILabel>().text = ManagerCS.instance.GetRewardExplain( tmpDesc );

		_obj.transform.FindChild( "check" ).gameObject.SetActive( (_reward.missionCount <= _missionCnt) );
	}
	
	/// <summary>
	/// This is the confirm popup. Its OK button sends whatever request the caller stored in
	/// packetType and packet.
	/// </summary>
	void SetPopup(string text)
	{
		PopupPanel.SetActive(true);
		bOpenPopup = true;
		
		PopupPanel.transform.FindChild("Label").GetComponent<UILabel>().text = text;
	}
	
	/// <summary>
	/// This is the progress message shown by SendCloverAll, and it is hidden by CloseMessage.
	/// </summary>
	void SetMessage(string text)
	{
		MessagePanel.SetActive(true);
		bOpenPopup = true;
		
		MessagePanel.transform.FindChild("Label").GetComponent<UILabel>().text = text;
	}
	
	void CloseMessage()
	{
		MessagePanel.SetActive(false);
		bOpenPopup = false;
	}
	
	/// <summary>
	/// An information notice with no stored request, closed by SelectCloseNotice.
	/// </summary>
	void SetNotice(string text)
	{
		NoticePanel.SetActive(true);
		bOpenPopup = true;
		
		NoticePanel.transform.FindChild("Label").GetComponent<UILabel>().text = text;
	}
	
	public void SelectCloseNotice()
	{
		NoticePanel.SetActive(false);
		bOpenPopup = false;
	}
	
	/// <summary>
	/// Waits for the download, then puts the result on the texture. The WWW object is disposed when
	/// the using block ends.
	/// </summary>
	IEnumerator LoadImageFromUrl(string url, UITexture photo)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;

			photo.mainTexture = www.texture;
		}
	}
	/// <summary>
	/// Handles one photolist entry per frame. It reuses a cached img if there is one; otherwise it
	/// downloads from url and caches the texture. Entries with neither are skipped.
	/// </summary>
	[System.Reflection.Obfuscation(Feature = "renaming")]
	IEnumerator GetPhoto()
	{
		for(int i = 0; i < photolist.Count; i++)
		{
			if(photolist[i].img != null)
			{
				photolist[i].photo.mainTexture = (Texture)photolist[i].img;
			}
			else
			{
				if(!string.IsNullOrEmpty(photolist[i].url))
				{				
					using(WWW www = new WWW(photolist[i].url))
					{
						yield return www;
						
						photolist[i].img = www.texture;
						photolist[i].photo.mainTexture = (Texture)www.texture;
					}
				}
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// The clicked button's name must exactly match an eFMTabs member (INVITE, GAMELIST, FIND), or
	/// Enum.Parse throws.
	/// </summary>
	public void SelectTabBtn()
	{
		eFMTabs type = (eFMTabs)Enum.Parse(typeof(eFMTabs), UIButton.current.name);
		
		SetFMTab(type, false);
	}
	
	public void SelectBackBtn()
	{
		_uiController.PopUI();
	}
	
	/// <summary>
	/// Stores UI_SnsClick before the call so that HiveCallBack accepts the reply, which then goes
	/// on to request the SNS user.
	/// </summary>
	public void SelectHiveBtn()
	{
		ApplicationData.saveC2sApi = C2SModule.Api.UI_SnsClick;
		C2SModule.Parameter arg = new C2SModule.Parameter();
		arg["type"] = "home";

		Error error;
		if (C2SModule.Sns.Show (arg, out error) == false)
		{
			CommonModuleDelegate.Log(error);
		}
	}
	
	/// <summary>
	/// Only the GAMELIST tab gives a list, with category 1. On other tabs the list stays empty and
	/// the notice is shown. Example: cooltimes 0, 120 and -3 send two entries in one request, with
	/// no confirm popup.
	/// </summary>
	public void SelectSendCloverAll()
	{
		int category= 0;
		List<ServerCommon.FriendMngUserDesc> list = new List<ServerCommon.FriendMngUserDesc>();
		
		if(_fmtab == eFMTabs.GAMELIST)
		{
			category = 1;
			list = _uiController.EnterFriendManagerResult.gamefriendlist;
		}
		
		List<ServerCommon.GiveCloverToFriendListRequestParameter.CloverFriendSendInfo>  reqList
			= new List<ServerCommon.GiveCloverToFriendListRequestParameter.CloverFriendSendInfo>();
		for( int i = 0; i < list.Count; ++i )
		{
			if( list[i].giveCloverCoolTime <= 0 )
			{
				var cloverParam = new ServerCommon.GiveCloverToFriendListRequestParameter.CloverFriendSendInfo();
				cloverParam.whoaccidx = list[i].accidx;
				cloverParam.category = category;
				reqList.Add( cloverParam );
			}
		}
		
		if( reqList.Count < 1 )
		{
			SetNotice( SSLocalization.Get("friendManagement", 40) );
			return;
		}
		
		// packet is shared with the confirm flow, so this replaces any arguments stored there for
		// a confirm.
		this.packet.Clear();
		this.packet.Add( reqList );
		NetworkCS.instance.Connect( ServerCommon.PacketType.GiveCloverToFriendListRequestParameter , packet, RevDelegate, false );
		StartCoroutine(NetworkRev(PacketType.GiveCloverToFriendListRequestParameter));
	}
	
	/// <summary>
	/// Sends one clover at a time. Before each friend it waits until bSendClover is true, so
	/// whoever starts it must set the flag first. It shows a message, waits one second, clears the
	/// flag and sends. NetworkRev sets the flag again after a reply, or after an error while
	/// bSendCloverAll is true.
	/// </summary>
	IEnumerator SendCloverAll()
	{
		List<ServerCommon.FriendMngUserDesc> friendlist = new List<ServerCommon.FriendMngUserDesc>();
		
		if(_fmtab == eFMTabs.GAMELIST)
			friendlist = _uiController.EnterFriendManagerResult.gamefriendlist;
		
		for(int i = 0; i < friendlist.Count; i++)
		{
			do
			{
				yield return null;
			} while(!bSendClover);
			
			if(friendlist[i].giveCloverCoolTime <= 0)
			{
				string str = string.Format(SSLocalization.Get("friendManagement", 10), friendlist[i].nickname) + "\n\n" + SSLocalization.Get("friendManagement", 11);
				SetMessage(str);

				yield return new WaitForSeconds(1f);

				bSendClover = false;
				
				packetType = ServerCommon.PacketType.GiveCloverToFriendRequestParameter;
				packet.Clear();
				packet.Add(friendlist[i].accidx);
				// The category argument is added only for the game list, to match the
				// single-friend gift request.
				if( _fmtab == eFMTabs.GAMELIST )
				packet.Add( 1 );
				NetworkCS.instance.Connect( packetType, packet, RevDelegate, false );
				StartCoroutine(NetworkRev(packetType));
			}
		}
		
		// Waits for the last reply, then closes the message and resets both flags.
		do
		{
			yield return null;
		} while(!bSendClover);
		
		CloseMessage();
		bSendCloverAll = false;
		bSendClover = false;
	}
	
	/// <summary>
	/// Starts the Facebook chain: user, then friends, then the friend manager request, then the
	/// invite dialog.
	/// </summary>
	public void SelectFacebookInviteBtn()
	{
		Facebook_SnsUser();
	}
	
	/// <summary>
	/// Finds the friend by the row's account index (Find returns null if it is absent). It then
	/// opens a confirm popup and stores a BreakGameFriend request with that index. Nothing is sent
	/// until OK is pressed.
	/// </summary>
	void SelectDeleteFriendBtn()
	{
		var gamefriendlist = _uiController.EnterFriendManagerResult.gamefriendlist;
		string friendname = gamefriendlist.Find(row => (row.accidx == long.Parse(UIButton.current.transform.parent.name))).nickname;
		
		string str = string.Format(SSLocalization.Get("friendManagement", 18), friendname);
		SetPopup(str);
		
		packetType = ServerCommon.PacketType.BreakGameFriendRequestParameter;
		packet.Clear();
		
		packet.Add((long.Parse(UIButton.current.transform.parent.name)));
	}
	
	/// <summary>
	/// Stores a lobby-info request (account index, then false) to run after the visit popup is
	/// confirmed.
	/// </summary>
	void SelectGamefriendVisitBtn()
	{
		var gamefriendlist = _uiController.EnterFriendManagerResult.gamefriendlist;
		string friendname = gamefriendlist.Find(row => (row.accidx == long.Parse(UIButton.current.transform.parent.name))).nickname;
		
		string str = string.Format(SSLocalization.Get("friendManagement", 19), friendname);
		SetPopup(str);
		
		packetType = ServerCommon.PacketType.GetPlayerLobbyInfoRequestParameter;
		packet.Clear();
		packet.Add((long.Parse(UIButton.current.transform.parent.name)));
		packet.Add( false );
	}
	
	/// <summary>
	/// Sends right away with no popup. It relies on UIButton.current, so it must run during a click
	/// on a child of a friend row.
	/// </summary>
	void SelectGamefriendGiftBtn()
	{
		packetType = ServerCommon.PacketType.GiveCloverToFriendRequestParameter;
		
		packet.Clear();
		packet.Add((long.Parse(UIButton.current.transform.parent.name)));
		packet.Add( 1 );
		NetworkCS.instance.Connect( packetType, packet, RevDelegate, false );
		StartCoroutine(NetworkRev(packetType));
	}
	
	/// <summary>
	/// Stores a reply to the invitation. Here the boolean comes before the account index; false
	/// declines.
	/// </summary>
	void SelectDeleteInviteBtn()
	{
		var waitlist = _uiController.GetGameFriendDominionResult.invitationlist;
		string waitname = waitlist.Find(row => (row.accidx == long.Parse(UIButton.current.transform.parent.name))).nickname;
		
		string str = string.Format(SSLocalization.Get("friendManagement", 24), waitname);
		SetPopup(str);
		
		packetType = ServerCommon.PacketType.ReplyGameFriendInvitationRequestParameter;
		packet.Clear();
		packet.Add(false);
		packet.Add((long.Parse(UIButton.current.transform.parent.name)));
	}
	
	/// <summary>
	/// Same packet shape as declining, but true accepts.
	/// </summary>
	void SelectAcceptFriendBtn()
	{
		var waitlist = _uiController.GetGameFriendDominionResult.invitationlist;
		string friendname = waitlist.Find(row => (row.accidx == long.Parse(UIButton.current.transform.parent.name))).nickname;
		
		string str = string.Format(SSLocalization.Get("friendManagement", 25), friendname);
		SetPopup(str);
		
		Debug.Log(long.Parse(UIButton.current.transform.parent.name));
		
		packetType = ServerCommon.PacketType.ReplyGameFriendInvitationRequestParameter;
		packet.Clear();
		packet.Add(true);
		packet.Add((long.Parse(UIButton.current.transform.parent.name)));
	}
	
	/// <summary>
	/// Stores an invite request to the recommended user, sent on confirm.
	/// </summary>
	void SelectRequestFriendBtn()
	{
		var recommendlist = _uiController.GetGameFriendDominionResult.recommlist;
		string friendname = recommendlist.Find(row => (row.accidx == long.Parse(UIButton.current.transform.parent.name))).nickname;
		
		string str = string.Format(SSLocalization.Get("friendManagement", 26), friendname);
		SetPopup(str);
		
		packetType = ServerCommon.PacketType.InviteGameFriendRequestParameter;
		packet.Clear();
		packet.Add((long.Parse(UIButton.current.transform.parent.name)));
	}
	
	/// <summary>
	/// Sends with an empty packet. The reply replaces the cached waiting and recommendation lists.
	/// </summary>
	public void SelectRefreshBtn()
	{
		packetType = ServerCommon.PacketType.GetGameFriendDominionRequestParameter;
		packet.Clear();
		
		NetworkCS.instance.Connect( packetType, packet, RevDelegate, false );
		StartCoroutine(NetworkRev(packetType));
	}
	
	/// <summary>
	/// Input with a space, or a name the abuse filter flags, clears the field and shows the same
	/// popup. Otherwise the label text is sent as the search term.
	/// </summary>
	public void SelectFindFriendBtn()
	{
		if(!string.IsNullOrEmpty(UIInput.current.value))
		{
			string edtValue = UIInput.current.value.ToLower();
			
			if(UIInput.current.value.Contains(" ")) 
			{
				PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format("GuildRaidUI",124), null, null, Vector3.zero, 3f, -1 );
				UIInput.current.value = string.Empty;
				UIInput.current.isSelected = false;
			}
			else if(TableManagerCS.instance.AbuseTextFilterTable.ContainsAbuseTextOfName(UIInput.current.label.text) == false )
			{

				packetType = ServerCommon.PacketType.SearchUserRequestParameter;
				packet.Clear();
				
				packet.Add(UIInput.current.label.text);
				
				NetworkCS.instance.Connect( packetType, packet, RevDelegate, false );
				StartCoroutine(NetworkRev(packetType));
			}
			else
			{
				PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format("GuildRaidUI",124), null, null, Vector3.zero, 3f, -1 );

				UIInput.current.value = string.Empty;
				UIInput.current.isSelected = false;
			}	
		}
	}
	
	/// <summary>
	/// Holds the request waiting for confirmation. CommonErrorResultParameter marks that nothing is
	/// waiting.
	/// </summary>
	PacketType packetType;
	/// <summary>
	/// One argument list reused by every request this screen sends. Each sender clears it first.
	/// </summary>
	List<object> packet = new List<object>();
	C2SModule.Parameter C2Sarg = new C2SModule.Parameter();
	
	/// <summary>
	/// Sends the stored request unless it is the empty marker, then closes the popup either way.
	/// </summary>
	public void SelectEnterPopupBtn()
	{
		if(this.packetType != PacketType.CommonErrorResultParameter)
		{
				NetworkCS.instance.Connect( this.packetType, packet, RevDelegate, false );
				StartCoroutine(NetworkRev(this.packetType));
		}
		PopupPanel.SetActive(false);
		
		bOpenPopup = false;
	}
	
	/// <summary>
	/// Resets to the empty marker and clears the arguments, so a later OK cannot resend a cancelled
	/// action.
	/// </summary>
	public void SelectClosePopupBtn()
	{
			packetType = ServerCommon.PacketType.CommonErrorResultParameter;
			packet.Clear();
		
		PopupPanel.SetActive(false);
		
		bOpenPopup = false;
	}
	
	/// <summary>
	/// A single slot for the raw reply. Null means no reply yet, and every NetworkRev coroutine
	/// polls this same field.
	/// </summary>
	string RevParam;
	void RevDelegate(ref string param)
	{
		this.RevParam = param;
	}
	
	/// <summary>
	/// Waits each frame until a reply lands, then handles it according to the type passed in by the
	/// caller. It clears RevParam at the end so the next request waits for fresh data.
	/// </summary>
	IEnumerator NetworkRev(ServerCommon.PacketType pType)
	{
		while(this.RevParam == null)
		{
			yield return null;
		}

		// 결과 처리
		if( NetworkCS.ResultValue == (int)ServerCommon.ErrorCode.Success )
		{
			// Each case deserializes its own result type from RevParam and changes the
			// UIController's cached lists in place.
			switch(pType)
			{
			case ServerCommon.PacketType.BreakGameFriendRequestParameter:
				ServerCommon.BreakGameFriendResultParameter param1;
				param1 = JsonConvert.DeserializeObject<ServerCommon.BreakGameFriendResultParameter>(this.RevParam);
				
				// Removes the friend from the cache and destroys its row first, because SetList
				// only adds or refreshes rows. SetList then updates the count.
				ServerCommon.FriendMngUserDesc FriendDesc_0 = _uiController.EnterFriendManagerResult.gamefriendlist.Find(row => (row.accidx == param1.targetaccidx));
				_uiController.EnterFriendManagerResult.gamefriendlist.Remove(FriendDesc_0);
				
				NGUITools.Destroy(Grids[(int)eGridList.GAMELIST].transform.FindChild(FriendDesc_0.accidx.ToString()).gameObject );
				
				SetList(eFMTabs.GAMELIST);
				
				break;
			case ServerCommon.PacketType.ReplyGameFriendInvitationRequestParameter:
				ServerCommon.ReplyGameFriendInvitationResultParameter param2;
				param2 = JsonConvert.DeserializeObject<ServerCommon.ReplyGameFriendInvitationResultParameter>(this.RevParam);
				
				// Both branches remove the invitation by addfriend's account index. Only accepting
				// adds to the game list, whose grid is refreshed the next time that tab is built.
				if(param2.bAccept == true)
				{
					_uiController.EnterFriendManagerResult.gamefriendlist.Add(param2.addfriend);
					
					ServerCommon.FriendMngUnfriendUserNode FriendNode_1;
					FriendNode_1 = _uiController.GetGameFriendDominionResult.invitationlist.Find(row => (row.accidx == param2.addfriend.accidx));
					_uiController.GetGameFriendDominionResult.invitationlist.Remove(FriendNode_1);
				}
				else
				{
					ServerCommon.FriendMngUnfriendUserNode FriendDesc_2;
					FriendDesc_2 = _uiController.GetGameFriendDominionResult.invitationlist.Find(row => (row.accidx == param2.addfriend.accidx));
					_uiController.GetGameFriendDominionResult.invitationlist.Remove(FriendDesc_2);
				}
				
				SetWaitList();
				
				break;
			case ServerCommon.PacketType.GetGameFriendDominionRequestParameter:
				if( NetworkCS.ResultValue == (int)ServerCommon.ErrorCode.Success )
					_uiController.GetGameFriendDominionResult = JsonConvert.DeserializeObject<ServerCommon.GetGameFriendDominionResultParameter>(this.RevParam);
				
				SetWaitList();
				SetRecommendList();
				
				break;
			case ServerCommon.PacketType.SearchUserRequestParameter:
				ServerCommon.SearchUserResultParameter param3;				
				param3 = JsonConvert.DeserializeObject<ServerCommon.SearchUserResultParameter>(this.RevParam);
				// Search results replace the recommendation list, so the find tab shows matches in
				// place of recommendations.
				_uiController.GetGameFriendDominionResult.recommlist = param3.userinfolist;
				
				SetRecommendList();
				
				break;
			case ServerCommon.PacketType.GiveCloverToFriendRequestParameter:
				ServerCommon.GiveCloverToFriendResultParameter param4;
				param4 = JsonConvert.DeserializeObject<ServerCommon.GiveCloverToFriendResultParameter>(this.RevParam);
				
				bool bGameFriend = false;
				// Looks in the social list first, then falls back to the game list. Only a game
				// friend triggers a rebuild of the game list.
				List<ServerCommon.FriendMngUserDesc> friendlist = _uiController.EnterFriendManagerResult.socialfriendlist;
				ServerCommon.FriendMngUserDesc FriendDesc_3 = friendlist.Find(row => (row.accidx == param4.accidx));
				
				if(FriendDesc_3 == null)
				{
					friendlist = _uiController.EnterFriendManagerResult.gamefriendlist;
					
					FriendDesc_3 = friendlist.Find(row => (row.accidx == param4.accidx));
					
					bGameFriend = true;
				}
				
				FriendDesc_3.giveCloverCoolTime = param4.cooltime;
				
				if(bGameFriend == true)
				{
					SetList(eFMTabs.GAMELIST);
				}
				
				// Tells a waiting SendCloverAll loop that it may send the next clover.
				bSendClover = true;
				
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
				
				break;
			case ServerCommon.PacketType.InviteGameFriendRequestParameter:
				ServerCommon.InviteGameFriendResultParameter param5;
				param5 = JsonConvert.DeserializeObject<ServerCommon.InviteGameFriendResultParameter>(this.RevParam);
				
				ServerCommon.FriendMngUnfriendUserNode FriendNode_5;
				FriendNode_5 = _uiController.GetGameFriendDominionResult.recommlist.Find(row => (row.accidx == param5.targetaccidx));
				_uiController.GetGameFriendDominionResult.recommlist.Remove(FriendNode_5);
				
				SetRecommendList();
				
				ManagerCS.instance.RenewalGuideQuestUpdate();
				
				break;

			case ServerCommon.PacketType.GetPlayerLobbyInfoRequestParameter:

				// Stores the friend's lobby data and costume articles, then switches to the
				// FriendLobby screen.
				_uiController.GetPlayerLobbyInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<GetPlayerLobbyInfoResultParameter>( this.RevParam );
                
				ManagerCS.instance.SetFriendCostumeArticle(_uiController.GetPlayerLobbyInfo.costumeList);
				
				_uiController.ChangeUI( UIState.FriendLobby );	
				break;

			case ServerCommon.PacketType.GiveCloverToFriendListRequestParameter:
				ServerCommon.GiveCloverToFriendListResultParameter param6;
				param6 = JsonConvert.DeserializeObject<ServerCommon.GiveCloverToFriendListResultParameter>(this.RevParam);
				
				List<ServerCommon.FriendMngUserDesc>  userList = _uiController.EnterFriendManagerResult.gamefriendlist;
				// Applies the server's new cooltime to each friend returned. Accounts not in the
				// cached game list are skipped.
				for( int i = 0; i < param6.list.Count; ++i )
				{
					ServerCommon.FriendMngUserDesc user = userList.Find(row => (row.accidx == param6.list[i].accidx));
					if( user == null )
						continue;

					user.giveCloverCoolTime = param6.list[i].cooltime;					
				}
				
				SetList(eFMTabs.GAMELIST );
				
				ManagerCS.instance.RenewalGuideQuestUpdate();
				ManagerCS.instance.MissionNoticePopup();
				
				break;
			case ServerCommon.PacketType.EnterFriendManagerRequestParameter:
				// Replaces the whole friend manager cache, then opens the Facebook invite dialog.
				_uiController.EnterFriendManagerResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.EnterFriendManagerResultParameter>(this.RevParam);
				Facebook_SnsMessage();
				break;
			case ServerCommon.PacketType.FaceBook_AddInvitationLogRequestParameter:
				Debug.LogError("Send FaceBook_AddInvitationLogRequestParameter");
				break;
				
			}
		}
		else
		{
			// During a send-all, an error counts as a finished step so the loop goes on. Otherwise
			// the shared network error check runs.
			if(bSendCloverAll == true)
			{
				bSendClover = true;
			}
			else
			{
				NetworkCS.CheckNetworkError(null);
			}
		}
		
		this.RevParam = null;
	}


	/// <summary>
	/// Error results are logged and dropped, and a reply whose api differs from saveC2sApi is
	/// ignored. Each step of the chain therefore stores its api before making the call.
	/// </summary>
	private void HiveCallBack(C2SModule.Api api,
	                          C2SModule.Parameter arg,
	                          Error error) {
		
		if (error != null) {
			CommonModuleDelegate.Log(error);
			return;
		}
		
		// If different request, ignore it.
		if (api != ApplicationData.saveC2sApi) {
			return;
		}
		
		switch (api) {
		case C2SModule.Api.UI_SnsClick:
			// Chains from the SNS button to a user request with fresh, empty arguments.
			arg = new C2SModule.Parameter();
			ApplicationData.saveC2sApi = C2SModule.Api.Sns_User;
			if( C2SModule.Sns.User(arg,out error) == false )
				Debug.Log("C2SModule.Sns.User error------------");
			break;
		case C2SModule.Api.Sns_User:
			if (arg.ContainsKey("service") &&
			    ((string)arg["service"]).Equals("facebook")) {
				Debug.Log ("Sns_User/service : [" + arg["service"] + "]");
				Debug.Log ("Sns_User/appid : " + arg["uid"]);

				// Stores the Facebook app-scoped user id and marks the Facebook login before
				// asking for received invites.
				ManagerCS.instance.MyAppScopeID = arg["uid"].ToString();
				ManagerCS.instance.bFacebookLogIn = true;

				Facebook_SnsFriends();
			}	
			break;
		case C2SModule.Api.Sns_Friends:
			if (arg.ContainsKey("service") &&
			    ((string)arg["service"]).Equals("facebook")) {
				
				Debug.Log ("Sns_Friends/service : [" + arg["service"] + "]");

				// Reads only the first received invite and stores its sender's id.
				List<object> tmp1 = arg["receivedInvite"] as List<object>;

				if( tmp1.Count > 0 )
				{

					Dictionary<string, object> tmp2 = tmp1[0] as Dictionary<string, object>;
				
					Dictionary<string, object> from = tmp2["from"] as Dictionary<string, object>;
					Debug.LogError ("Sns_Friends/id : " + from["id"]);
					ManagerCS.instance.InviteAppScopeID = from["id"].ToString();
				}
				
			}

			// Sent for every Sns_Friends reply, even when the service is not facebook. Its handler
			// then opens the invite dialog.
			NetworkCS.instance.Connect( ServerCommon.PacketType.EnterFriendManagerRequestParameter, null, RevDelegate, false );
			StartCoroutine(NetworkRev(ServerCommon.PacketType.EnterFriendManagerRequestParameter));
			break;
		case C2SModule.Api.Sns_Invite:
			// Converts each invited id to a string and logs the whole set to the server in one
			// request.
			if (arg.ContainsKey("facebookId")) {
				List<object> ids = arg["facebookId"] as List<object>;

				packet.Clear();
				for( int i = 0; i < ids.Count; ++i )
				{
					packet.Add( ids[i].ToString() );
					Debug.LogError( ids[i].ToString() );
				}

				NetworkCS.instance.Connect( ServerCommon.PacketType.FaceBook_AddInvitationLogRequestParameter, packet, RevDelegate, false );
				StartCoroutine(NetworkRev(ServerCommon.PacketType.FaceBook_AddInvitationLogRequestParameter));
			}
			break;
		}
	}
	
	/// <summary>
	/// Stores Sns_User first so HiveCallBack accepts the reply. A failed call is logged and the
	/// chain stops.
	/// </summary>
	private void Facebook_SnsUser() {
		
		C2SModule.Parameter arg = new C2SModule.Parameter();
		arg["type"] = "facebook";	// Login platform type (facebook / twitter / zalo / qq / line / kakao / rakuten)
		
		// Save the request to separate.
		ApplicationData.saveC2sApi = C2SModule.Api.Sns_User;
		
		// Request the user information of Sns (General API).
		C2SModule.Error error;
		if (C2SModule.Sns.User (arg, out error) == false) {
			Debug.LogError ("S2SModule.Sns.User Error : " + error);
			return;
		}
	}
	
	/// <summary>
	/// Requests received invites, limited to 1, which matches HiveCallBack reading only the first
	/// entry.
	/// </summary>
	private void Facebook_SnsFriends() {

		Parameter arg = new Parameter();
		arg["type"] = "receivedInvite";
		arg["service"] = "facebook";	// Login platform type (facebook / twitter / zalo / qq / line / kakao / rakuten)
		arg["limit"] = 1;				// 요청을 보내야할 친구의 수 Limit

		ApplicationData.saveC2sApi = Api.Sns_Friends;
		
		Error error;
		if (Sns.Friends (arg, out error) == false) {
			Debug.LogError ("C2SModule.Sns.Friends Error : " + error);
			return;
		}
	}

	/// <summary>
	/// Opens the invite dialog. Its Sns_Invite reply carries the chosen facebookId list that
	/// HiveCallBack sends to the server.
	/// </summary>
	private void Facebook_SnsMessage() {

		
		Parameter arg = new Parameter();
		arg["type"] = "inviteDialog";
		arg["service"] = "facebook";	// Login platform type (facebook / twitter / zalo / qq / line / kakao / rakuten)
		arg["message"] = "Test Invite Message";

		ApplicationData.saveC2sApi = Api.Sns_Invite;
		Error error;
		
		if (Sns.Message (arg, out error) == false) {
			Debug.LogError ("C2SModule.Sns.Message Error : " + error);
			return;
		}
	}
}
