/*
 * Builds and fills the guild-war lobby popups: the member ranking list, the season ranking popup
 * with its tabs and league picker, the guild visit panel, the jump to a member's lobby, and the
 * battle record popup. Network callbacks only deserialize the JSON reply into a field and raise a
 * flag. The polling methods (UpdateMemberRankings, GetGuildVisibleInfoUpdate, VisitUpdate) clear
 * that flag and build the UI only when NetworkCS.CheckNetworkError(null) returns true. Tab and
 * league state is shared between the click handlers through CurrentSelectedRanking and
 * CurrentSelectedLeague. Rows carry ids in their GameObject names, and later clicks parse those
 * names back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ServerCommon;
using ServerCommon.Guild;
using Newtonsoft.Json;
using ServerCommon.GuildConquest.GuildWar;
using ServerCommon.WorldGuildWar;

public partial class GuildWarLobby : MonoBehaviour {

	#region ランキング
	/// <summary>
	/// Polls for a pending member-ranking reply. While bRefreshHold is set and RefreshTime is at
	/// least 1, each call subtracts Time.deltaTime and clears bGetGuildWarMemberRankings, so a
	/// reply flagged during the hold is dropped before it is read. Once RefreshTime falls below 1,
	/// both are reset. After a built list, RefreshTime starts at 10, so the hold lasts about 9
	/// seconds of summed frame time.
	/// </summary>
	void UpdateMemberRankings( )
	{
		if( bRefreshHold )
		{
			if( RefreshTime >= 1f )
			{
				RefreshTime -= Time.deltaTime;
				bGetGuildWarMemberRankings = false;
			}
			else
			{
				RefreshTime = 0f;
				bRefreshHold = false;
			}
		}

		if( bGetGuildWarMemberRankings )
		{
			bGetGuildWarMemberRankings = false;
			if( NetworkCS.CheckNetworkError( null ) )
			{
				RefreshTime							= 10f;
				bRefreshHold						= true;

				bool bMyRanking	= false;

				// The ranking popup must already be open under the current state object as
				// "New_Ranking(Clone)". The list is rebuilt inside its second panel.
				Transform popup		= _uiController.CurStateObject.transform.FindChild( "New_Ranking(Clone)" ).transform; 
				Transform grid		= popup.FindChild( "2/Box/Scroll View/Grid" ).transform;

				GameObject memberObject = Resmanager.Load( "UI/ListItem/New_GuildWarRanking2" , "prefab" ) as GameObject;

				// Removes the old rows by counting down from childCount, so each GetChild index
				// stays inside the original range while children are removed.
				for( int i = grid.childCount; i > 0; i-- ) { NGUITools.Destroy( grid.GetChild( i - 1 ).gameObject ); }

				string iconPath = null;

				for( int i = 0; i < GetGuildWarMemberRankings.rankings.Count; i++ )
				{
					GameObject memberSlot = NGUITools.AddChild( popup.FindChild( "2/Box/Scroll View/Grid" ).gameObject , memberObject );

					iconPath = ManagerCS.instance.GetHeroCostumeIcon( GetGuildWarMemberRankings.rankings[i].lhidx , GetGuildWarMemberRankings.rankings[i].leaderHero_cosidx , 0 );
					memberSlot.transform.FindChild( "Sprite" ).GetComponent<IconLoad>().LoadImageToAsset( ASSET_TYPE.ASSET_ICON_128 , iconPath );
					// The icon background tint comes from the grade of the leader hero index
					// (lhidx), looked up in HeroTable.
					memberSlot.transform.FindChild( "Sprite" ).GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( GetGuildWarMemberRankings.rankings[i].lhidx ) );

					memberSlot.transform.FindChild( "guild" ).GetComponent<UILabel>().text	= SSLocalization.Format( "popupCS" , 41 , GetGuildWarMemberRankings.rankings[i].ulv );
					memberSlot.transform.FindChild( "name" ).GetComponent<UILabel>().text	= GetGuildWarMemberRankings.rankings[i].nickName.ToString();
					if( GetGuildWarMemberRankings.rankings[i].mg == ServerCommon.Guild.GuildMemberGrade.Master ) {	memberSlot.transform.FindChild( "master" ).gameObject.SetActive( true ); }
					else																						{	memberSlot.transform.FindChild( "master" ).gameObject.SetActive( false ); }
					memberSlot.transform.FindChild( "value1" ).GetComponent<UILabel>().text		= SSLocalization.Get( "GuildPvp" , 73 ) + " " + GetGuildWarMemberRankings.rankings[i].wp;
					// Shows the rank and rate with one decimal. For example, rankNo 3 and wpRate
					// 12.34 give "3(12.3%)".
					memberSlot.transform.FindChild( "value2" ).GetComponent<UILabel>().text		= GetGuildWarMemberRankings.rankings[i].rankNo + "(" + GetGuildWarMemberRankings.rankings[i].wpRate.ToString( "0.0" ) + "%)";
						
					// A row whose accidx equals the local account also fills the fixed header row
					// under "2/Sprite". If several rows match, the last one wins.
					if( GetGuildWarMemberRankings.rankings[i].accidx == ManagerCS.instance.UserData.accidx )
					{
						popup.FindChild( "2/Sprite/name" ).GetComponent<UILabel>().text		= GetGuildWarMemberRankings.rankings[i].nickName;
						popup.FindChild( "2/Sprite/value1" ).GetComponent<UILabel>().text	= SSLocalization.Get( "GuildPvp" , 73 ) + " " + GetGuildWarMemberRankings.rankings[i].wp;
						popup.FindChild( "2/Sprite/value2" ).GetComponent<UILabel>().text	= GetGuildWarMemberRankings.rankings[i].rankNo + "(" + GetGuildWarMemberRankings.rankings[i].wpRate.ToString( "0.0" ) + "%)";
						bMyRanking = true;
					}
				}
				// When the local account is not in the list, the header shows the user's nickname
				// with zero points and "0(0%)".
				if( bMyRanking == false )
				{
					popup.FindChild( "2/Sprite/name" ).GetComponent<UILabel>().text		= ManagerCS.instance.UserData.nickname;
					popup.FindChild( "2/Sprite/value1" ).GetComponent<UILabel>().text	= SSLocalization.Get( "GuildPvp" , 73 ) + " " + 0;
					popup.FindChild( "2/Sprite/value2" ).GetComponent<UILabel>().text	= 0 + "(" + 0 + "%)";
				}
			
				// Resets the scroll view first, then asks the grid to lay out the new children on
				// its next update.
				grid.parent.GetComponent<UIScrollView>().ResetPosition();
				grid.GetComponent<UIGrid>().repositionNow  = true;

				SetLeagueActive( popup , false );
			}
		}
	}
	#endregion

	#region 길드순위
	/// <summary>
	/// Fills the season ranking popup from the server result: guild rows in panel 1, member rows in
	/// panel 2, and the remaining time in panels 1 and 3. CurrentSelectedRanking starts at 0, so
	/// the first click on any tab is handled. The tab handlers use 1 for weekly, 2 for reward and 3
	/// for contribute. Each handler returns early if its tab is already selected, so repeated
	/// clicks do nothing.
	/// </summary>
	void OpenRankingPopup( WGW_GetGuildWarSeasonRankingsResultParameter res )
	{
		Transform popup = MakePopup( ePopup.RANKING );
		if( popup == null ) { return; }

		CurrentSelectedRanking	= 0;

		EventDelegate.Set( popup.FindChild( "weekly" ).GetComponent<UIEventTrigger>().onClick , delegate {
			if( CurrentSelectedRanking == 1 ) { return; }
			CurrentSelectedRanking	= 1;
			
			if( CurrentSelectedRanking != 0 ) { SoundPlay.instance.BtnSoundPlay(); }
			// Hides the small "pop" child under the refresh button of the ranking popup whenever
			// the tab changes.
			_transform.FindChild("New_Ranking(Clone)/2/refresh/panel/pop").gameObject.SetActive(false);

			PushRankingIdx( popup , CurrentSelectedLeague );
			PopupManager.instance.RemoveSmallPops();
		} );

		EventDelegate.Set( popup.FindChild( "contribute" ).GetComponent<UIEventTrigger>().onClick , delegate {
			if( CurrentSelectedRanking == 3 ) { return; }
			CurrentSelectedRanking	= 3;

			SoundPlay.instance.BtnSoundPlay();
			_transform.FindChild("New_Ranking(Clone)/2/refresh/panel/pop").gameObject.SetActive(false);

			// The contribute tab does not call PushRankingIdx, unlike the weekly and reward tabs.
			// It passes false to SetLeagueActive, the same call the member list rebuild makes.
			SetLeagueActive( popup , false );
			PopupManager.instance.RemoveSmallPops();
		} );

		
		EventDelegate.Set( popup.FindChild( "reward" ).GetComponent<UIEventTrigger>().onClick , delegate {
			if( CurrentSelectedRanking == 2 ) { return; }
			CurrentSelectedRanking	= 2;
			
			SoundPlay.instance.BtnSoundPlay();
			_transform.FindChild("New_Ranking(Clone)/2/refresh/panel/pop").gameObject.SetActive(false);

			PushRankingIdx( popup , CurrentSelectedLeague );
			PopupManager.instance.RemoveSmallPops();
		} );

		EventDelegate.Set( popup.FindChild( "2/refresh" ).GetComponent<UIButton>().onClick , delegate {
			RefreshPointList();

			PopupManager.instance.RemoveSmallPops();
		} );


		// The selected league starts as the lobby's WarType. The weekly and reward tabs pass this
		// value to PushRankingIdx.
		CurrentSelectedLeague	= guildWarLobby.WarType;
		SetLeagueIdx( popup , guildWarLobby.WarType );

		// guildWarRemaining is read as seconds. For example, 200000 s gives 2 days and 7 hours, so
		// format 92 gets (2, 7). 5000 s gives 0 days, so format 121 gets 1 hour and 23 minutes.
		System.TimeSpan remainingTime = new TimeSpan(0, 0, guildWarLobby.guildWarRemaining);
		if( remainingTime.Days > 0 )
		{
			popup.FindChild( "1/time/Label" ).GetComponent<UILabel>().text = SSLocalization.Format( "GuildPvp" , 92 , remainingTime.Days , remainingTime.Hours );
			popup.FindChild( "3/time/Label" ).GetComponent<UILabel>().text = SSLocalization.Format( "GuildPvp" , 92 , remainingTime.Days , remainingTime.Hours );
		}
		else
		{
			popup.FindChild( "1/time/Label" ).GetComponent<UILabel>().text = SSLocalization.Format( "GuildPvp" , 121 , remainingTime.Hours , remainingTime.Minutes );
			popup.FindChild( "3/time/Label" ).GetComponent<UILabel>().text = SSLocalization.Format( "GuildPvp" , 121 , remainingTime.Hours , remainingTime.Minutes );
		}

		// The league picker is wired only when the lobby has more than one league category.
		// Otherwise its arrow sprite is hidden.
		if( guildWarLobby.leagueCateList.Count > 1 )
		{
			EventDelegate.Set( popup.FindChild( "leagueselect/league" ).GetComponent<UIButton>().onClick , delegate { 
				PushRankingPop( popup );
			} );

			// League entries are named 10, 20, 30… (i * 10). colors holds three tags, so
			// leaguelist needs at most three entries to index colors[i - 1].
			for( int i = 1; i <= TableManagerCS.instance.GuildWarTable.leaguelist.Count; ++i )
			{
				string[] colors = { "[fe9b00]" , "[dc5600]" , "[bc1212]" };
				int idx = i * 10;
				popup.FindChild( "leagueselect/league/list/" + idx ).gameObject.SetActive( true );
				popup.FindChild( "leagueselect/league/list/" + idx + "/Label" ).GetComponent<UILabel>().text = colors[i - 1] + SSLocalization.Format( "GuildPvp" , 17 , idx , idx );
				// Every league entry is shown, but only leagues that appear in leagueCateList get
				// a click handler. That handler passes -1 to PushRankingIdx.
				if( guildWarLobby.leagueCateList.Find( row => row.leagueCate == idx ) != null )
				{
					EventDelegate.Set( popup.FindChild( "leagueselect/league/list/" + idx ).GetComponent<UIButton>().onClick , delegate { 
						PushRankingPop( popup );
						PushRankingIdx( popup , -1 );
					} );
				}
			}
		}
		else
		{
			popup.FindChild( "leagueselect/league/Sprite" ).gameObject.SetActive( false );
		}

		GameObject groupObject						= Resmanager.Load( "UI/ListItem/New_GuildWarRanking1" , "prefab" ) as GameObject;
		GameObject memberObject						= Resmanager.Load( "UI/ListItem/New_GuildWarRanking2" , "prefab" ) as GameObject;

		UIButton closeBtn							= popup.FindChild( "close" ).GetComponent<UIButton>();
		EventDelegate.Callback Down					= SelectCloseBtn;
		EventDelegate.Set( closeBtn.onClick , Down );

		// Adds an event trigger to panel 3's box at runtime, so that selecting the box closes any
		// small popups.
		popup.FindChild( "3/Box" ).gameObject.AddComponent<UIEventTrigger>();
		EventDelegate.Set( popup.FindChild( "3/Box" ).gameObject.GetComponent<UIEventTrigger>().onSelect , delegate {
			PopupManager.instance.RemoveSmallPops();
		} );

		for( int i = 0; i < res.rankings.Count; i++ )
		{
			GameObject groupSlot = NGUITools.AddChild( popup.FindChild( "1/Box/Scroll View/Grid" ).gameObject , groupObject );
			groupSlot.transform.FindChild( "guild" ).GetComponent<UILabel>().text 		= res.rankings[i].guildName;
			groupSlot.transform.FindChild( "value1" ).GetComponent<UILabel>().text 		= res.rankings[i].rankPoint.ToString();
			groupSlot.transform.FindChild( "value2" ).GetComponent<UILabel>().text 		= res.rankings[i].rankNo + "(" + res.rankings[i].rankRate.ToString( "0.0" ) + "%)";
			groupSlot.transform.FindChild( "GuildLeader" ).GetComponent<IconLoad>().LoadImageToAsset( ASSET_TYPE.ASSET_ICON_128 , TableManagerCS.instance.HeroTable.GetResName( res.rankings[i].lhidx ) );
			groupSlot.transform.FindChild( "GuildLeader" ).GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( res.rankings[i].lhidx ) );

			groupSlot.transform.FindChild( "server/server_name" ).GetComponent<UILabel>().text	= GetServerInitial( res.rankings[i].srvid );

			// The handler reads the guild index from the clicked button's name when the click
			// happens. The rename just below is therefore in place by then. The request's reply
			// goes to GetGuildVisibleInfoDlg.
			EventDelegate.Set( groupSlot.transform.FindChild( "btn" ).GetComponent<UIButton>().onClick , delegate {
				List<object> detailInfo = new List<object>();
				detailInfo.Add( int.Parse( UIButton.current.name ) );
				NetworkCS.instance.Connect( PacketType.GetGuildVisibleInfoRequestParameter, 
				                           detailInfo, 
				                           GetGuildVisibleInfoDlg, false );
			} );
			// Stores guildidx as the button name. int.Parse above needs this value to fit in an
			// int.
			groupSlot.transform.FindChild( "btn" ).name = res.rankings[i].guildidx + "";
		}

		// The "1/label" child is shown only when there are no guild rankings.
		if( res.rankings.Count == 0 ) { popup.FindChild( "1/label" ).gameObject.SetActive( true ); }
		else { popup.FindChild( "1/label" ).gameObject.SetActive( false ); }

		bool bMyRanking		= false;
		string iconPath		= null;
		// Builds member rows the same way as UpdateMemberRankings, but from res.memberRankings and
		// without clearing the grid first.
		for( int i = 0; i < res.memberRankings.Count; i++ )
		{
			GameObject memberSlot = NGUITools.AddChild( popup.FindChild( "2/Box/Scroll View/Grid" ).gameObject , memberObject );

			iconPath = ManagerCS.instance.GetHeroCostumeIcon( res.memberRankings[i].lhidx , res.memberRankings[i].leaderHero_cosidx , 0 );
			memberSlot.transform.FindChild( "Sprite" ).GetComponent<IconLoad>().LoadImageToAsset( ASSET_TYPE.ASSET_ICON_128 , iconPath );
			memberSlot.transform.FindChild( "Sprite" ).GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( res.memberRankings[i].lhidx ) );

			memberSlot.transform.FindChild( "guild" ).GetComponent<UILabel>().text	= SSLocalization.Format( "popupCS" , 41 , res.memberRankings[i].ulv );
			memberSlot.transform.FindChild( "name" ).GetComponent<UILabel>().text	= res.memberRankings[i].nickName.ToString();
			if( res.memberRankings[i].mg == ServerCommon.Guild.GuildMemberGrade.Master ) {	memberSlot.transform.FindChild( "master" ).gameObject.SetActive( true ); }
			else																		{	memberSlot.transform.FindChild( "master" ).gameObject.SetActive( false ); }
			memberSlot.transform.FindChild( "value1" ).GetComponent<UILabel>().text		= SSLocalization.Get( "GuildPvp" , 73 ) + " " + res.memberRankings[i].wp;
			memberSlot.transform.FindChild( "value2" ).GetComponent<UILabel>().text		= res.memberRankings[i].rankNo + "(" + res.memberRankings[i].wpRate.ToString( "0.0" ) + "%)";
			
			if( res.memberRankings[i].accidx == ManagerCS.instance.UserData.accidx )
			{
				popup.FindChild( "2/Sprite/name" ).GetComponent<UILabel>().text		= res.memberRankings[i].nickName;
				popup.FindChild( "2/Sprite/value1" ).GetComponent<UILabel>().text	= SSLocalization.Get( "GuildPvp" , 73 ) + " " + res.memberRankings[i].wp;
				popup.FindChild( "2/Sprite/value2" ).GetComponent<UILabel>().text	= res.memberRankings[i].rankNo + "(" + res.memberRankings[i].wpRate.ToString( "0.0" ) + "%)";
				bMyRanking = true;
			}
		}

		if( bMyRanking == false )
		{
			popup.FindChild( "2/Sprite/name" ).GetComponent<UILabel>().text		= ManagerCS.instance.UserData.nickname;
			popup.FindChild( "2/Sprite/value1" ).GetComponent<UILabel>().text	= SSLocalization.Get( "GuildPvp" , 73 ) + " " + 0;
			popup.FindChild( "2/Sprite/value2" ).GetComponent<UILabel>().text	= 0 + "(" + 0 + "%)";
		}
	}
	#endregion
	#region 방문
	/// <summary>
	/// Network callback for the guild visit info. It stores the parsed result and raises
	/// bGetGuildVisibleInfo, and GetGuildVisibleInfoUpdate builds the panel later.
	/// </summary>
	void GetGuildVisibleInfoDlg( ref string p )
	{
		GetGuildVisibleInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<ServerCommon.Guild.GetGuildVisibleInfoResultParameter>( p );
		bGetGuildVisibleInfo = true;
	}
	/// <summary>
	/// Clears the flag before checking the error state, so each reply is handled at most once,
	/// whether or not it succeeded.
	/// </summary>
	void GetGuildVisibleInfoUpdate()
	{
		if( bGetGuildVisibleInfo )
		{
			bGetGuildVisibleInfo				= false;
			
			if( NetworkCS.CheckNetworkError( null ) )
			{
				SetGuildVisitPopup( GetGuildVisibleInfo );
			}
		}
	}
	/// <summary>
	/// Clears bVisitPoupOpen and hides the VisitPanel that SetGuildVisitPopup opened.
	/// </summary>
	public void CloseVisitPopup()
	{
		bVisitPoupOpen			= false;
		_uiController.CurStateObject.transform.FindChild( "VisitPanel" ).gameObject.SetActive( false );
	}
	/// <summary>
	/// Fills VisitPanel from the visit info: the header (t[0]), the introduction text (t[1]), the
	/// join-type labels (t[2]), and one row per entry in memberListEx. It sets bVisitPoupOpen,
	/// which CloseVisitPopup clears.
	/// </summary>
	void SetGuildVisitPopup( ServerCommon.Guild.GetGuildVisibleInfoResultParameter info )
	{
		bVisitPoupOpen			= true;
		GameObject visitPanel			= _uiController.CurStateObject.transform.FindChild( "VisitPanel" ).gameObject;
		GameObject popup				= visitPanel.transform.FindChild( "Sprite" ).gameObject;
		UILabel memberCount				= popup.transform.FindChild( "Label" ).GetComponent<UILabel>();
		UIGrid grid						= popup.transform.FindChild( "list/friendScroll/Grid" ).GetComponent<UIGrid>();
		GameObject[] t					= new GameObject[3];
		t[0] = popup.transform.FindChild( "up" ).gameObject;
		t[1] = popup.transform.FindChild( "Introduce" ).gameObject;
		t[2] = popup.transform.FindChild( "type" ).gameObject;
		
		visitPanel.SetActive( true );
		// The count uses memberList, while the rows below come from memberListEx. For example, 12
		// members and a maximum of 30 show "12/30".
		memberCount.text		= info.memberList.Count + "/" + info.guildPrimeInfo.maxMembers;
		t [0].transform.FindChild( "guildlevel" ).GetComponent<UILabel>().text		= SSLocalization.Format( "GuildUI" , 231 , info.guildPrimeInfo.curlv );
		t [0].transform.FindChild( "guildname" ).GetComponent<UILabel>().text		= info.guildPrimeInfo.name;
		t [0].transform.FindChild( "guildmastername" ).GetComponent<UILabel>().text	= info.guildPrimeInfo.gm_nickname;
		// The emblem sprite name is "guild_emblem" plus the emblem number. MakePixelPerfect sets
		// the sprite to its native size before the fixed 0.38 scale is applied.
		t [0].transform.FindChild( "Sprite" ).GetComponent<UISprite>().spriteName	= "guild_emblem" + info.guildPrimeInfo.emblem;
		t [0].transform.FindChild( "Sprite" ).GetComponent<UISprite>().MakePixelPerfect();
		t[0].transform.FindChild( "Sprite" ).localScale = new Vector3( 0.38f , 0.38f , 1f );
		t [1].transform.FindChild( "name" ).GetComponent<UILabel>().text			= info.guildPrimeInfo.introstr;

		// A jointype of 0 selects text pair 25/110. Any other value selects 26/111.
		if( info.guildPrimeInfo.jointype == 0 ) 
		{
			t [2].transform.FindChild( "title" ).GetComponent<UILabel>().text			= SSLocalization.Format( "GuildUI" , 25 );
			t [2].transform.FindChild( "name" ).GetComponent<UILabel>().text			= SSLocalization.Format( "GuildUI" , 110 );
		}
		else
		{
			t [2].transform.FindChild( "title" ).GetComponent<UILabel>().text			= SSLocalization.Format( "GuildUI" , 26 );
			t [2].transform.FindChild( "name" ).GetComponent<UILabel>().text			= SSLocalization.Format( "GuildUI" , 111 );
		}

		Transform gridFrame				= grid.transform;
		
		for( int i = gridFrame.childCount; i > 0; i-- )
		{
			NGUITools.Destroy( gridFrame.GetChild( i - 1 ).gameObject );
		}
		
		GameObject memberObject			= Resmanager.Load( "UI/ListItem/New_GuildVisitMemberInfo" , "prefab" ) as GameObject;
		
		string iconPath 					= null;
		GameObject data						= null;
		for( int i = 0; i < info.memberListEx.Count; i++ )
		{
			data = NGUITools.AddChild( grid.gameObject, memberObject );
			data.transform.FindChild( "Lv" ).GetComponent<UILabel>().text			= SSLocalization.Format( "popupCS" , 41 , info.memberListEx[i].userLv );
			data.transform.FindChild( "Name" ).GetComponent<UILabel>().text			= info.memberListEx[i].nickname;
			// Time since the member last played, measured against local DateTime.Now. Whole days
			// are shown if there are any, otherwise hours, otherwise minutes. For example, 1 day 3
			// hours shows 1 day, 2h40m shows 2 hours, and 45 minutes shows 45.
			TimeSpan time							= DateTime.Now.Subtract( info.memberListEx[i].recentPlayTime );
			string timeString						= string.Empty;
			
			if( time.Days > 0 ) 	{ timeString		= SSLocalization.Format( "GuildUI" , 116 , time.Days ); }
			else if( time.Hours > 0 ) 				{ timeString		= SSLocalization.Format( "GuildUI" , 117 , time.Hours ); }
			else 									{ timeString		= SSLocalization.Format( "GuildUI" , 118 , time.Minutes ); }
			data.transform.FindChild( "Time" ).GetComponent<UILabel>().text		= timeString;
			iconPath = ManagerCS.instance.GetHeroCostumeIcon( info.memberListEx[i].leaderHeroIdx , info.memberListEx[i].leaderHero_cosidx , 0 );
			data.transform.FindChild( "Sprite/Texture" ).GetComponent<UITexture>().mainTexture	= Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_128 , iconPath );
			
			// The master marker is set by comparing each member's account with the guild master's
			// gm_accidx, not by the member's grade.
			if( info.guildPrimeInfo.gm_accidx == info.memberListEx[i].accidx )
			{
				data.transform.FindChild( "master" ).gameObject.SetActive( true );
			}
			else
			{
				data.transform.FindChild( "master" ).gameObject.SetActive( false );
			}
			
			// The elder marker is switched on for the Elder grade and off for the Member grade.
			if( info.memberListEx[i].mgrade == ServerCommon.Guild.GuildMemberGrade.Elder )
			{
				data.transform.FindChild( "elder" ).gameObject.SetActive( true );
			}
			else if( info.memberListEx[i].mgrade == ServerCommon.Guild.GuildMemberGrade.Member )
			{
				data.transform.FindChild( "elder" ).gameObject.SetActive( false );
			}
			
			// The row's button is deactivated for every member row.
			data.transform.FindChild( "button" ).GetComponent<UIButton>().gameObject.SetActive( false );
			if( NetworkCS.UserAccount.pid == info.memberListEx[i].accidx ) { data.transform.FindChild( "button" ).gameObject.SetActive( false ); }
			
			// The row is named by the member's accidx. VisitFriend reads this name back through
			// the clicked button's parent.
			data.name	= info.memberListEx[i].accidx + "";
			
			UITexture flag = data.transform.FindChild( "flag" ).GetComponent<UITexture>();
			// The country flag texture is filled by a coroutine that runs on this MonoBehaviour.
			StartCoroutine( ManagerCS.instance.GetCountryFlag( info.memberListEx[i].contrycode , flag ) );
		}
		grid.repositionNow = true;
	}

	/// <summary>
	/// Reads the member's account id from the name of the clicked button's parent, which
	/// SetGuildVisitPopup set, and parses it as a long. It then requests that player's lobby info
	/// with false as the second parameter. The reply goes to VisitNetDlg.
	/// </summary>
	public void VisitFriend()
	{
		List<object> list = new List<object>();
		list.Add( long.Parse( UIButton.current.transform.parent.name ) );
		list.Add( false );
		NetworkCS.instance.Connect( PacketType.GetPlayerLobbyInfoRequestParameter , list , VisitNetDlg , false );
	}
	
	/// <summary>
	/// Stores the parsed lobby info on the UI controller rather than on this class, because
	/// VisitUpdate and the FriendLobby state read it from there.
	/// </summary>
	void VisitNetDlg( ref string p )
	{
		_uiController.GetPlayerLobbyInfo = JsonConvert.DeserializeObject<ServerCommon.GetPlayerLobbyInfoResultParameter>( p );
		bVisit = true;
	}
	
	/// <summary>
	/// When the visit reply is pending and passes the error check, it applies the friend's costume
	/// list and calls SetBackUP before switching the UI to the FriendLobby state.
	/// </summary>
	void VisitUpdate()
	{
		if( bVisit )
		{
			bVisit = false;
			if( NetworkCS.CheckNetworkError( null ) )
			{
				ManagerCS.instance.SetFriendCostumeArticle(_uiController.GetPlayerLobbyInfo.costumeList);
				_uiController.SetBackUP();
				_uiController.ChangeUI2(UIState.FriendLobby , false);
			}
		}
	}
	#endregion

	#region 전적조회
	/// <summary>
	/// Chooses one of three outcomes. On a preparations day it shows an OK popup (text 117). If the
	/// guild took part, it builds the record popup. Otherwise it shows an OK popup (text 114).
	/// </summary>
	void OpenRecordPopup()
	{
		if( guildWarLobby.bPreparationsDay )
		{
			PopupManager.instance.MakePopup( PopupType.OK , SSLocalization.Format( "GuildPvp" , 117 ) );
		}
		else if( guildWarLobby.bParticipation == true )
		{
			Transform popup		= MakePopup( ePopup.RECORD );
			if( popup == null ) { return; }

			Transform tabFrame = popup.FindChild( "Tab" );
			if( tabFrame != null )
			{
				for( int i = 0; i < tabFrame.childCount; i++ )
				{
					UIEventTrigger trigger = tabFrame.GetChild( i ).GetComponent<UIEventTrigger>();

					if( trigger != null )
					{
						// Each tab's GameObject name is parsed as an eWarRecord member at click
						// time. A name that is not an enum member makes Enum.Parse throw.
						EventDelegate.Set(trigger.onClick , delegate { SelectRecordPopupTab( (eWarRecord)Enum.Parse( typeof( eWarRecord ) , UIEventTrigger.current.name ) ); } );
					}
				}

				// Marks the first tab as the one that starts toggled on.
				popup.FindChild( "Tab" ).GetChild( 0 ).GetComponent<UIToggle>().startsActive = true;
			}

			Transform refreshBtn = popup.FindChild( "panel/refresh" );
			Transform refreshPop = refreshBtn.FindChild( "pop" );
			refreshPop.gameObject.SetActive( false );
			if( refreshBtn != null && refreshPop != null )
			{
				// Each refresh click creates a new coroutine from SelectRecordPopupRefresh, keeps
				// it in recordRefreshBtn, and starts it.
				EventDelegate.Set( refreshBtn.GetComponent<UIButton>().onClick , delegate { recordRefreshBtn = SelectRecordPopupRefresh(); StartCoroutine( recordRefreshBtn ); } );
			}

			// The refresh timer coroutine is created and started only while recordRefreshTimer is
			// null. Reopening the popup while the field is still set does not start a second
			// timer.
			if( recordRefreshTimer == null )
			{
				SetRecordRefreshTimer();
				StartCoroutine( recordRefreshTimer );
			}


			UIButton closeBtn = popup.FindChild( "close" ).GetComponent<UIButton>();
			if( closeBtn != null )
			{
				EventDelegate.Callback SelectCancelBtn = SelectCloseBtn;
				EventDelegate.Set( closeBtn.onClick , SelectCancelBtn );
			}

			// The bottom bar shows the guild's name and the lobby's guildScore. Each child is
			// filled only if it exists.
			Transform givePointFrame = popup.FindChild( "bottom/Sprite" );
			if( givePointFrame != null )
			{
				Transform guildName = givePointFrame.FindChild( "name" );
				Transform guildPoint = givePointFrame.FindChild( "value1" );

				if( guildName != null )
				{
					guildName.GetComponent<UILabel>().text = guildInfo.name;
				}

				if( guildPoint != null )
				{
					guildPoint.GetComponent<UILabel>().text = guildWarLobby.guildScore.ToString();
				}
			}

			// Fills the guild-attack list into the scroll view's first child. It then deactivates
			// the popup and selects the guild-attack tab, in that order.
			SetRecordPopupScrollViewInLabel( eWarRecord.GUILD_ATTACK , popup.FindChild( "Scroll View" ).GetChild( 0 ) );
			popup.gameObject.SetActive( false );

			SelectRecordPopupTab( eWarRecord.GUILD_ATTACK );
		}
		else
		{
			PopupManager.instance.MakePopup( PopupType.OK , SSLocalization.Format( "GuildPvp" , 114 ) );
		}
	}
	#endregion
}
