/*
 * Builds and drives four guild war lobby popups: a four-tab war record list, a reward check popup,
 * a four-page guide and a guild member list. Record replies are kept as result objects in
 * recordResultList, indexed by the eWarRecord value. A tab's grid is filled from its slot once.
 * The server is asked for a slot only while it is empty. The refresh coroutine clears all grids
 * and slots, requests the four histories one after another, then starts a countdown that allows
 * the next refresh. Every request reuses the shared packet list, which is cleared before its
 * arguments are added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.Guild;
using ServerCommon.GuildConquest.GuildWar;
using ServerCommon.WorldGuildWar;

public partial class GuildWarLobby : MonoBehaviour {

	#region record - popup
	/// <summary>
	/// Adds one row per history entry to the "Scroll View" child whose index equals the eType
	/// value, so that view's children must be ordered like eWarRecord. The guild tabs use the
	/// New_GuildWarRecord1 prefab and the member tabs use New_GuildWarRecord2. It then sets the
	/// empty-list label, repositions the grid and shows the popup if it is hidden.
	/// </summary>
	private void UpdateRecordPopupGrid( eWarRecord eType ) {
		Transform popup = MakePopup( ePopup.RECORD );
		if( popup == null )
			return;

		GameObject popupobj = popup.gameObject;
		Transform compa = popupobj.transform;
		Transform scrollview = popupobj.transform.FindChild( "Scroll View" );

		GameObject itemobj = (GameObject)Resmanager.Load( "UI/ListItem/New_GuildWarRecord1" , "prefab" );
		GameObject itemobj2 = (GameObject)Resmanager.Load( "UI/ListItem/New_GuildWarRecord2" , "prefab" );

		if( eType == eWarRecord.GUILD_ATTACK || eType == eWarRecord.GUILD_DEFENCE ) {
			List<GuildWarfareHistoryDesc> allres = new List<GuildWarfareHistoryDesc>();
			GuildRankNodeDesc myRank = null;
			// The slot is cast with "as", so it must hold the result type that matches the tab.
			// SelectRecordPopupTab only calls this method after it has checked that the slot is
			// not null.
			object getparam = recordResultList[ ( int )eType ];
			if( eType == eWarRecord.GUILD_ATTACK ) {
				WGW_GetGuildWarfareHistoryAsInvaderResultParameter atk = getparam as WGW_GetGuildWarfareHistoryAsInvaderResultParameter;
				allres = atk.histories;
				myRank = atk.myGuildRankInfo;
			}
			else {
				WGW_GetGuildWarfareHistoryAsDefenderResultParameter def = getparam as WGW_GetGuildWarfareHistoryAsDefenderResultParameter;
				allres = def.histories;
			}
			
			// Only the attacker result carries myGuildRankInfo, so the rank line is written for
			// that tab alone. For example, rankNo 12 and rankRate 3.456 give "12(3.5%)", because
			// "0.0" rounds to one decimal.
			if( eType == eWarRecord.GUILD_ATTACK ) {
				Transform myRankTrans = compa.FindChild( "bottom/Sprite" );
				Transform rankValueTrans = myRankTrans.FindChild( "value2" );
				if( rankValueTrans != null )
					rankValueTrans.GetComponent<UILabel>().text = myRank.rankNo + "(" + myRank.rankRate.ToString("0.0") + "%)";
			}

			GuildWarfareHistoryDesc each = null;
			GameObject obj = null;
			Transform getOwn1 = null;
			Transform getOwnServer1 = null;
			Transform getOwnTexture1 = null;
			Transform getEnemy1 = null;
			Transform getEnemyServer1 = null;
			Transform getEnemyTexture1 = null;
			Transform getSprite = null;
			Transform getValue = null;
			for( int i=0; i<allres.Count; i++ ) {
				each = allres[i];
				// AddChild appends the new row under the grid for this tab and uses itemobj as the
				// template.
				obj =  NGUITools.AddChild( scrollview.GetChild( ( int )eType ).gameObject , itemobj );
				getOwn1 = obj.transform.FindChild( "guild1" );
				getOwnServer1 = obj.transform.FindChild ("server1/server_name");
				getOwnTexture1 = obj.transform.FindChild( "photo1" );
				getEnemy1 = obj.transform.FindChild( "guild2" );
				getEnemyServer1 = obj.transform.FindChild( "server2/server_name" );
				getEnemyTexture1 = obj.transform.FindChild( "photo2" );
				getSprite = obj.transform.FindChild( "result/Sprite" );
				getValue = obj.transform.FindChild( "result/value1" );

				getOwn1.GetComponent<UILabel>().text = each.atkinfo.gname;
				getOwnServer1.GetComponent<UILabel> ().text = GetServerInitial (each.atkinfo.srvid);
				getOwnTexture1.GetComponent<IconLoad >().ut.enabled = true;
				// The icon is the base entry of the guild's leader hero, found by mleaderidx in
				// HeroTable. The frame colour on the next statement follows the grade of the same
				// hero.
				getOwnTexture1.GetComponent<IconLoad>().LoadImageToAsset( ASSET_TYPE.ASSET_ICON_128 , TableManagerCS.instance.HeroTable.FindHeroBase( each.atkinfo.mleaderidx ).g_index );

				getOwnTexture1.GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( each.atkinfo.mleaderidx ) );

				getEnemy1.GetComponent<UILabel>().text = each.definfo.gname;
				getEnemyServer1.GetComponent<UILabel> ().text = GetServerInitial (each.definfo.srvid);
				getEnemyTexture1.GetComponent<IconLoad >().ut.enabled = true;
				getEnemyTexture1.GetComponent<IconLoad>().LoadImageToAsset( ASSET_TYPE.ASSET_ICON_128 , TableManagerCS.instance.HeroTable.FindHeroBase( each.definfo.mleaderidx ).g_index );
				
				getEnemyTexture1.GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( each.definfo.mleaderidx ) );

				string spriteName = string.Empty;
				// A warresult of 1 picks the win sprite and 2 picks the lose sprite. Any other
				// value leaves the sprite name empty. A loginIndex of 4 selects the "_panho"
				// variant of each sprite.
				if ( each.warresult == 1 ) {
					spriteName = ApplicationData.loginIndex != 4 ? "guildPVP_win" : "guildPVP_win_panho";
				}
				else if ( each.warresult == 2 ) {
					spriteName = ApplicationData.loginIndex != 4 ? "guildPVP_lose" : "guildPVP_lose_panho";
				}
				getSprite.GetComponent<UISprite>().spriteName = spriteName;
				getSprite.GetComponent<UISprite>().MakePixelPerfect();

				// A zero or positive change gets an explicit plus sign, so 15 shows "+15" and 0
				// shows "+0". A negative value such as -7 already carries its minus from ToString.
				if ( each.changepoint >= 0 ) {
					getValue.GetComponent<UILabel>().text = "+" + each.changepoint.ToString();
				}
				else {
					getValue.GetComponent<UILabel>().text = each.changepoint.ToString();
				}
			}

		}
		else if( eType == eWarRecord.MEMBER_ATTACK || eType == eWarRecord.MEMBER_DEFENCE ) {
			List<GuildWarMemberCombatHistoryDesc> allres = new List<GuildWarMemberCombatHistoryDesc>();
			object getparam = recordResultList[ ( int )eType ];
			if( eType == eWarRecord.MEMBER_ATTACK ) {
				WGW_GetGuildWarMemberAttackHistoryResultParameter atk = getparam as WGW_GetGuildWarMemberAttackHistoryResultParameter;
				allres = atk.histories;
			}
			else {
				WGW_GetGuildWarMemberDefenceHistoryResultParameter def = getparam as WGW_GetGuildWarMemberDefenceHistoryResultParameter;
				allres = def.histories;
			}
			

			GuildWarMemberCombatHistoryDesc each = null;
			GameObject obj = null;
			Transform getOwn1 = null;
			Transform getOwnServer1 = null;
			Transform getOwnLv1 = null;
			Transform getOwnTexture1 = null;
			Transform getEnemy1 = null;
			Transform getEnemyServer1 = null;
			Transform getEnemyLv1 = null;
			Transform getEnemyTexture1 = null;
			Transform getSprite = null;
			// This list is reused for every row and cleared at the start of each one, so it only
			// ever holds the star transforms of the current row.
			List<Transform> getStar = new List<Transform>();
			
			string path = string.Empty;
			string spriteName = string.Empty;
			int rCnt = 0;

			for ( int i=0; i<allres.Count; i++ ) {
				each = allres[i];
				obj =  NGUITools.AddChild( scrollview.GetChild( (int)eType ).gameObject , itemobj2 );
				getOwn1 = obj.transform.FindChild( "guild1" );
				getOwnServer1 = obj.transform.FindChild( "server1/server_name" );
				getOwnLv1 = obj.transform.FindChild( "LV1" );
				getOwnTexture1 = obj.transform.FindChild( "photo1" );
				getEnemy1 = obj.transform.FindChild( "guild2" );
				getEnemyServer1 = obj.transform.FindChild( "server2/server_name" );
				getEnemyLv1 = obj.transform.FindChild( "LV2" );
				getEnemyTexture1 = obj.transform.FindChild( "photo2" );
				getSprite = obj.transform.FindChild( "result/Sprite" );
				getStar.Clear();

				getOwn1.GetComponent<UILabel>().text = each.atkinfo.nick;
				getOwnServer1.GetComponent<UILabel> ().text = GetServerInitial (each.atkinfo.srvid);
				// The level is formatted through entry 2 of the "mainlobby" localization set, with
				// uLv as its argument.
				getOwnLv1.GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", (int)2, each.atkinfo.uLv) ;
	

				// Member rows take the leader hero's costume icon path from lHIdx and
				// leaderHero_cosidx, while guild rows use the hero table's base entry.
				path = ManagerCS.instance.GetHeroCostumeIcon ( each.atkinfo.lHIdx, each.atkinfo.leaderHero_cosidx, 0 );
				getOwnTexture1.GetComponent<IconLoad >().ut.enabled = true;
				getOwnTexture1.GetComponent<IconLoad>().LoadImageToAsset( ASSET_TYPE.ASSET_ICON_128 ,path );
				getOwnTexture1.GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( each.atkinfo.lHIdx ) );
				
				getEnemy1.GetComponent<UILabel>().text = each.definfo.nick;
				getEnemyServer1.GetComponent<UILabel> ().text = GetServerInitial (each.definfo.srvid);
				getEnemyLv1.GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", (int)2, each.definfo.uLv) ;


				path = ManagerCS.instance.GetHeroCostumeIcon ( each.definfo.lHIdx, each.definfo.leaderHero_cosidx, 0 );
				getEnemyTexture1.GetComponent<IconLoad >().ut.enabled = true;
				getEnemyTexture1.GetComponent<IconLoad>().LoadImageToAsset( ASSET_TYPE.ASSET_ICON_128,path );
				getEnemyTexture1.GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( each.definfo.lHIdx ) );

				
				// Any result other than Win or Lose falls through to the draw sprite, so member
				// rows always get a sprite name.
				if ( each.comRes == ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Win ) {
					spriteName = ApplicationData.loginIndex != 4 ? "guildPVP_win" : "guildPVP_win_panho";
				}
				else if ( each.comRes == ServerCommon.GuildConquest.GuildWar.MemberCombatResult.Lose ) {
					spriteName = ApplicationData.loginIndex != 4 ? "guildPVP_lose" : "guildPVP_lose_panho";
				}
				else {
					spriteName = ApplicationData.loginIndex != 4 ? "guildPVP_draw" : "guildPVP_draw_panho";
				}
				getSprite.GetComponent<UISprite>().spriteName = spriteName;
				getSprite.GetComponent<UISprite>().MakePixelPerfect();

				// Collects star1 to star3 under "result". A missing star child is stored as null
				// and skipped by the next loop.
				for( int j=1; j<4; j++ ) {
					getStar.Add( obj.transform.FindChild( "result/" + "star" + j ) ); 
				}
				// The first "point" stars switch to the big star sprite, and the rest keep their
				// prefab sprite. For example, point 2 lights star1 and star2 and leaves star3
				// unchanged.
				rCnt = each.point;
				for( int t=0; t<rCnt; t++ ) {
					if( getStar[t] == null ) 
						continue;
					getStar[t].GetComponent<UISprite>().spriteName = "guildPVP_star_big";
				}
			}
		}

		// This runs after the rows are added, so the empty-list message appears only for a tab
		// whose history came back empty.
		SetRecordPopupScrollViewInLabel ( eType , scrollview.GetChild( ( int )eType ) );

		scrollview.GetChild( ( int )eType ).GetComponent<UIGrid>().Reposition();	
		if( popupobj.gameObject.activeSelf == false ) {
			popupobj.gameObject.SetActive( true );
		}		
	}

	/// <summary>
	/// A button sound plays only when the tab actually changes. If the tab's data is cached, the
	/// grid is built only while it has no children, so revisiting a tab does not duplicate rows.
	/// Otherwise, the history request for that tab is sent with the guild index.
	/// </summary>
	private void SelectRecordPopupTab( eWarRecord tab ) {
		Transform popup = MakePopup( ePopup.RECORD );
		if( popup == null )
			return;

		if( currentWarRecord != tab ) {
			currentWarRecord = tab;
			SoundPlay.instance.BtnSoundPlay ();
		}

		if( recordResultList[ ( int )tab ] != null ) {
			Transform scrollview = popup.FindChild( "Scroll View" );
			Transform grid = scrollview.GetChild( ( int )tab );
			if( grid.childCount == 0 ) {
				UpdateRecordPopupGrid( tab );
			}
			SetRecordPopupScrollViewInLabel( tab , grid.transform );

			// Resetting the scroll position and repositioning the grid shows the selected tab's
			// rows from the top.
			scrollview.GetComponent<UIScrollView>().ResetPosition ();
			grid.GetComponent<UIGrid>().Reposition();
		}
		else {
			switch( tab ) {
			case eWarRecord.GUILD_ATTACK:
				packet.Clear();
				packet.Add( guildInfo.guildIdx );
				GuildWarUINetwork( ServerCommon.PacketType.WGW_GetGuildWarfareHistoryAsInvaderRequestParameter , packet );
				break;
			case eWarRecord.GUILD_DEFENCE:
				packet.Clear();
				packet.Add( guildInfo.guildIdx );
				GuildWarUINetwork( ServerCommon.PacketType.WGW_GetGuildWarfareHistoryAsDefenderRequestParameter , packet );
				break;
			case eWarRecord.MEMBER_ATTACK:
				packet.Clear();
				packet.Add( guildInfo.guildIdx );
				GuildWarUINetwork( ServerCommon.PacketType.WGW_GetGuildWarMemberAttackHistoryRequestParameter , packet );
				break;
			case eWarRecord.MEMBER_DEFENCE:
				packet.Clear();
				packet.Add( guildInfo.guildIdx );
				GuildWarUINetwork( ServerCommon.PacketType.WGW_GetGuildWarMemberDefenceHistoryRequestParameter , packet );
				break;
			}
		}
	}

	/// <summary>
	/// This coroutine runs only while bRecordRefresh is true. When it is false, it replays the fade
	/// tween on the "pop" notice and hides that notice once the tween finishes. In both branches it
	/// ends by stopping the recordRefreshBtn coroutine.
	/// </summary>
	private IEnumerator SelectRecordPopupRefresh() {
		Transform popup = MakePopup( ePopup.RECORD );
		if( popup != null ) {
			Transform refresh = popup.FindChild( "panel/refresh" );
			Transform refinfo = refresh.FindChild( "pop" );
			Transform lbltrans = popup.transform.FindChild( "Sprite/label" );
			UILabel lbl = lbltrans.GetComponent<UILabel>();
			if( bRecordRefresh ) {
				bRecordRefresh = false;
				Debug.Log( "REFRESH!!" );

				Transform scroll = popup.transform.FindChild( "Scroll View" );
				if( scroll != null ) {
					// Walks every grid and every row from the last index down and destroys each
					// row, so that each tab is rebuilt from fresh data.
					for( int i=scroll.childCount; i>0; i-- ) {
						for( int j=scroll.GetChild( i-1 ).childCount; j>0; j-- ) {
							Destroy( scroll.GetChild( i-1 ).GetChild( j-1 ).gameObject );
						}
					}
				}

				// Creates four empty slots, one per eWarRecord value. Each wait loop below resumes
				// only after its slot becomes non-null. The requests therefore go out strictly in
				// this order: guild attack, guild defence, member attack, member defence.
				recordResultList = new object[4];
				packet.Clear();
				packet.Add( guildInfo.guildIdx );
				NetworkCS.instance.Connect( ServerCommon.PacketType.WGW_GetGuildWarfareHistoryAsInvaderRequestParameter , packet , new delegateReceiveMessage( RevDelegate ) , false );
				StartCoroutine( NetworkRev( ServerCommon.PacketType.WGW_GetGuildWarfareHistoryAsInvaderRequestParameter ) );
				// Clears the empty-list message while a request is pending.
				if( lbl != null )
					lbl.text = string.Empty;
				while( recordResultList[ ( int )eWarRecord.GUILD_ATTACK ] == null ) yield return null;

				NetworkCS.instance.Connect( ServerCommon.PacketType.WGW_GetGuildWarfareHistoryAsDefenderRequestParameter , packet , new delegateReceiveMessage( RevDelegate ) , false );
				StartCoroutine( NetworkRev( ServerCommon.PacketType.WGW_GetGuildWarfareHistoryAsDefenderRequestParameter ) );
				if( lbl != null )
					lbl.text = string.Empty;
				while( recordResultList[ ( int )eWarRecord.GUILD_DEFENCE ] == null ) yield return null;

				NetworkCS.instance.Connect( ServerCommon.PacketType.WGW_GetGuildWarMemberAttackHistoryRequestParameter , packet , new delegateReceiveMessage( RevDelegate ) , false );
				StartCoroutine( NetworkRev( ServerCommon.PacketType.WGW_GetGuildWarMemberAttackHistoryRequestParameter ) );
				if( lbl != null )
					lbl.text = string.Empty;
				while( recordResultList[ ( int )eWarRecord.MEMBER_ATTACK ] == null ) yield return null;

				NetworkCS.instance.Connect( ServerCommon.PacketType.WGW_GetGuildWarMemberDefenceHistoryRequestParameter , packet , new delegateReceiveMessage( RevDelegate ) , false );
				StartCoroutine( NetworkRev( ServerCommon.PacketType.WGW_GetGuildWarMemberDefenceHistoryRequestParameter ) );
				if( lbl != null )
					lbl.text = string.Empty;
				while( recordResultList[ ( int )eWarRecord.MEMBER_DEFENCE ] == null ) yield return null;

				// Starts from the scroll view itself and keeps the last active child, which is the
				// grid of the visible tab.
				GameObject grids = scroll.gameObject;
				{
					int i;
					for( i=0; i<scroll.childCount; i++ ) {
						if( scroll.GetChild( i ).gameObject.activeSelf ) {
							grids = scroll.GetChild( i ).gameObject;
						}
					}
				}
				
				// Grid names are "Grid" followed by a one-based number, so "Grid3" gives 3 - 1 =
				// 2, which is cast to the eWarRecord value 2.
				int iTab = int.Parse( grids.name.Replace( "Grid" , string.Empty ) ) - 1;
				eWarRecord eTab = ( eWarRecord )iTab;
				SetRecordPopupScrollViewInLabel( eTab , grids.transform );
				
				// The countdown's callback sets bRecordRefresh back to true, so another refresh
				// only runs once the countdown has finished.
				SetRecordRefreshTimer();
				StartCoroutine( recordRefreshTimer );
			}
			else {
				TweenAlpha tween = refinfo.GetComponent<TweenAlpha>();
				if( tween != null ) {
					refinfo.gameObject.SetActive( true );
					tween.ResetToBeginning();
					tween.PlayForward();
					tween.SetOnFinished( (  )=>{
						refinfo.gameObject.SetActive( false );
					});
				}
			}
			StopCoroutine( recordRefreshBtn );
		}
	}

	/// <summary>
	/// The timer coroutine is stored in recordRefreshTimer so that its own callback can stop it and
	/// the refresh coroutine can start it.
	/// </summary>
	private void SetRecordRefreshTimer() {
		recordRefreshTimer = SetCountTimer ( null , 10 , 0 , 
			()=>{
				Debug.Log( "Refresh Count is Done" );
				bRecordRefresh = true;
				StopCoroutine( recordRefreshTimer );
			} );
	}

	/// <summary>
	/// Shows GuildPvp message 111 for the two attack tabs and 112 for the two defence tabs, but
	/// only while the given grid has no rows. Otherwise the label is cleared. It returns without
	/// change if the popup, the label transform or the UILabel component is missing.
	/// </summary>
	private void SetRecordPopupScrollViewInLabel( eWarRecord eTab , Transform tParent ) {
		Transform popup = MakePopup( ePopup.RECORD );
		if( popup == null )
			return;

		string text = string.Empty;

		Transform trans = popup.FindChild( "Sprite/label" );
		if ( trans == null )
			return;

		UILabel lbl = trans.GetComponent<UILabel>();
		if( lbl == null )
			return;
		
		if( eTab == eWarRecord.GUILD_ATTACK || eTab == eWarRecord.MEMBER_ATTACK ) {
			text = SSLocalization.Format( "GuildPvp" , 111 );
		}
		else {
			text = SSLocalization.Format( "GuildPvp" , 112 );
		}
		
		if( tParent.childCount != 0 ) {
			lbl.text = string.Empty;
		}
		else {
			lbl.text = text;
		}
	}
	#endregion

	#region reward - popup
	public void SelectGuildWarRewardBtn( )
	{
		// The request carries no arguments and asks the server which rewards can be taken.
		packet.Clear();
		GuildWarUINetwork( ServerCommon.PacketType.WGW_CheckTakableRewardsRequestParameter, packet );
	}

	/// <summary>
	/// Stores the popup and the reply in fields that RewardImgSetting reads, so those fields must
	/// be set before it runs. EventDelegate.Set replaces each button's handlers, so reopening the
	/// popup does not stack them.
	/// </summary>
	public void OpenGuildWarRewardPopup( ServerCommon.WorldGuildWar.WGW_CheckTakableRewardsResultParameter data )
	{
		checkRewardPopup = MakePopup( ePopup.REWARD );
		if( checkRewardPopup == null )
			return;

		checkRewardData = data;

		RewardImgSetting();

		UIButton btn = null;
		btn = checkRewardPopup.FindChild( "back1/button" ).GetComponent<UIButton>();
		EventDelegate.Set( btn.onClick, delegate()
		                  {
			GetGuildWarfareReward();
		} );
		
		btn = checkRewardPopup.FindChild( "back2/button" ).GetComponent<UIButton>();
		EventDelegate.Set( btn.onClick, delegate()
		                  {
			GetGuildSeasonReward();
		} );

		btn = checkRewardPopup.FindChild( "close" ).GetComponent<UIButton>();
		EventDelegate.Set( btn.onClick, delegate()
		                  {
			SelectCloseBtn();
		} );
	}

	// Image Setting
	private void RewardImgSetting()
	{
		bool bResult = false;
		GameObject obj = null;
		GameObject noObj = null;
		GameObject blackObj = null;

		// A warfare reward count above zero shows the reward image and hides both the no-reward
		// mark and the button's black overlay. A count of zero or below does the reverse.
		bResult = checkRewardData.wRCnt > 0;
		obj = checkRewardPopup.FindChild( "back1/image" ).gameObject;
		noObj = checkRewardPopup.FindChild ("back1/no_reward").gameObject;
		blackObj = checkRewardPopup.FindChild( "back1/button/black" ).gameObject;

		obj.SetActive( bResult );
		noObj.SetActive ( !bResult );
		blackObj.SetActive( !bResult );

		// The season reward section applies the same rule to sRCnt under "back2".
		bResult = checkRewardData.sRCnt > 0;
		obj = checkRewardPopup.FindChild( "back2/image" ).gameObject;
		noObj = checkRewardPopup.FindChild ("back2/no_reward").gameObject;
		blackObj = checkRewardPopup.FindChild( "back2/button/black" ).gameObject;
		
		obj.SetActive( bResult );
		noObj.SetActive ( !bResult );
		blackObj.SetActive( !bResult );
	}

	public void GetGuildWarfareReward()
	{
		packet.Clear();
		// This request sends NetworkCS.iGuildIdx, while the record requests use
		// guildInfo.guildIdx.
		packet.Add (NetworkCS.iGuildIdx);
		GuildWarUINetwork( ServerCommon.PacketType.WGW_TakeGuildWarfareRewardRequestParameter, packet );
	}

	public void GetGuildSeasonReward()
	{
		packet.Clear();
		// The season reward request is sent with an empty packet.
		GuildWarUINetwork( ServerCommon.PacketType.TakeGuildWarSeasonRewardRequestParameter, packet );
	}
	#endregion

	#region guide - popup
	/// <summary>
	/// Fills four pages from entries 0 to 3 of guildWarInfo. The children must be named title1 to
	/// title4, "1" to "4" and "1btn" to "4btn". Changing a page's toggle resets that page's scroll
	/// view to its start.
	/// </summary>
	private void OpenGuidePopup() {
		Transform popup = MakePopup( ePopup.GUIDE );
		if( popup == null )
			return;

		for( int i=0; i<4; i++ ) {
			ServerCommon.DataTables.GuildWarInfo info = TableManagerCS.instance.ClientMessageTable.guildWarInfo[i];

			UILabel title = popup.FindChild( "title" + ( i + 1 ) ).GetComponent<UILabel>();
			title.text = info.title;
			UILabel content = popup.FindChild( ( i+1 ) + "/Label" ).GetComponent<UILabel>();
			content.text = info.explain;
			Transform scroll = popup.FindChild( ( i+1 ).ToString() );

			UIToggle button = popup.FindChild( ( i+1 ) + "btn" ).GetComponent<UIToggle>();
			EventDelegate.Add ( button.onChange , 
			                   ()=>{
				scroll.GetComponent<UIScrollView>().ResetPosition();
			} );
		}

		UIButton ltbtn = popup.FindChild( "left" ).GetComponent<UIButton>();
		UIButton gtbtn = popup.FindChild( "right" ).GetComponent<UIButton>();

		EventDelegate.Set( ltbtn.onClick , 
		                  ()=>{
			// Takes the first active page. If no page is active, it falls back to page 0.
			int save = 0;
			for( int i=0; i<4; i++ ) {
				if( popup.FindChild( ( i+1 ).ToString() ).gameObject.activeSelf ) {
					save = i;
					break;
				}
			}

			// Adding 3 before the modulo keeps the index from going negative, so page 0 wraps to
			// (0 + 3) % 4 = 3, the last page. Turning that toggle on selects the page.
			save = ( save + 4 - 1 ) % 4;
			popup.FindChild( ( save+1 ) + "btn" ).GetComponent<UIToggle>().value = true;
		} );

		EventDelegate.Set( gtbtn.onClick , 
		                  ()=>{
			int save = 0;
			for( int i=0; i<4; i++ ) {
				if( popup.FindChild( ( i+1 ).ToString() ).gameObject.activeSelf ) {
					save = i;
					break;
				}
			}
			
			// Moves one page forward, and page 3 wraps to (3 + 1) % 4 = 0.
			save = ( save + 1 ) % 4;
			popup.FindChild( ( save+1 ) + "btn" ).GetComponent<UIToggle>().value = true;
		} );

		UIButton exit = popup.FindChild( "close" ).GetComponent<UIButton>();
		EventDelegate.Set( exit.onClick, SelectCloseBtn );
	}
	#endregion

	#region guild info - popup
	/// <summary>
	/// Shows the guild header and every member from the attacker list reply. It sorts the members
	/// and rebuilds the grid on each call.
	/// </summary>
	private void OpenGuildInfoPopup( WGW_GetGuildWarAttackerListResultParameter res ) {
		Transform popup = MakePopup( ePopup.GUILDINFO );
		if( popup == null )
			return;

		popup.FindChild ("icon").GetComponent<UISprite>().spriteName = "guild_emblem" + guildInfo.emblem;
		popup.FindChild ("name").GetComponent<UILabel>().text = string.Format( "{0} ({1}/{2})" , guildInfo.name , guildInfo.curmember, guildInfo.maxMembers );
		popup.FindChild ("server/server_name").GetComponent<UILabel>().text = GetServerInitial ( guildWarLobby.srvid );

		int totalcount = 0;
		int maxcount = 0;
		// Sums the remaining and maximum attacks of all members. For example, members with 2/2,
		// 1/2 and 0/2 show "3/6". The label is hidden when the maximum total is zero, which
		// includes a list with no members.
		for ( int i=0; i<res.members.Count; i++ ) {
			totalcount += res.members[i].curatkcnt;
			maxcount += res.members[i].maxatkcnt;
		}
		if( maxcount == 0 ) {
			popup.FindChild( "count" ).gameObject.SetActive( false );
		}
		else {
			popup.FindChild( "count" ).gameObject.SetActive( true );
			popup.FindChild( "count" ).GetComponent<UILabel>().text = string.Format( "{0}/{1}" , totalcount , maxcount );
		}

		Transform grid = popup.FindChild ("Scroll View/Grid");

		// The guild master comes first, then elders, then members. Within a grade, higher level
		// comes first, and at equal level a member with a defence set comes first. Two masters
		// compare as equal.
		res.members.Sort ((a, b) => 
		                  {
			if( a.mg == GuildMemberGrade.Master ) return b.mg == GuildMemberGrade.Master ? 0 : -1;
			if( b.mg == GuildMemberGrade.Master ) return 1;
			if( a.mg == GuildMemberGrade.Elder && b.mg == GuildMemberGrade.Member ) return -1;
			if( a.mg == GuildMemberGrade.Member && b.mg == GuildMemberGrade.Elder ) return 1;

			if( a.ulv.CompareTo (b.ulv) == 0 && a.bDefenceSetup && !b.bDefenceSetup ) return -1;

			// The comparison is negated to sort levels in descending order: 50 against 40 compares
			// as 1, returns -1, and so the level 50 member comes first.
			return -a.ulv.CompareTo(b.ulv);
		}); 

		// Destroy Child
		for (int i=grid.childCount; i>0; --i) {
			NGUITools.Destroy (grid.GetChild (i - 1).gameObject);
		}

		// Each row is made from the New_GuildWarMemberInfo prefab and filled by SetGuildInfoObj.
		GameObject itemobj = (GameObject)Resmanager.Load ("UI/ListItem/New_GuildWarMemberInfo", "prefab");
		for ( int i=0; i<res.members.Count; i++ ) {
			GameObject obj = NGUITools.AddChild( grid.gameObject , itemobj );
			SetGuildInfoObj( obj , res.members[i] );
		}

		UIButton exit = popup.FindChild( "close" ).GetComponent<UIButton>();
		EventDelegate.Set( exit.onClick, SelectCloseBtn );
	}

	/// <summary>
	/// Fills one member row with level, name, leader hero icon, grade mark and remaining attacks,
	/// and makes the row request that member's defence team when clicked.
	/// </summary>
	private void SetGuildInfoObj( GameObject obj , WGW_GetGuildWarAttackerListResultParameter.MemberNode node )
	{
		Transform trans = obj.transform;
		string path = string.Empty;

		trans.FindChild( "Lv" ).GetComponent<UILabel>().text = SSLocalization.Format( "popupCS" , 41 , node.ulv );
		trans.FindChild( "Name" ).GetComponent<UILabel>().text = node.nickname;

		// A leader index of 0 skips the icon and its frame colour, so the prefab's defaults
		// remain.
		if( node.lhidx != 0 ) {
			path = ManagerCS.instance.GetHeroCostumeIcon ( node.lhidx, node.leaderHero_cosidx, 0 );
			trans.FindChild( "Texture" ).GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_128 , path );
			trans.FindChild( "iconback" ).GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( node.lhidx ) );
		}

		string masterpath = string.Empty;
		// Only the master and elder grades get a mark. Any other grade sets an empty sprite name.
		if( node.mg == GuildMemberGrade.Master ) {
			masterpath = "guildmaster_i";
		}
		else if( node.mg == GuildMemberGrade.Elder ) {
			masterpath = "subguildmaster_i";
		}
		trans.FindChild( "master" ).GetComponent<UISprite>().spriteName = masterpath;

		// Only invaders show the two attack marks. With 2 attacks left, both marks use
		// "guildPVP_remain_i". With 1 left, the first mark switches to "guildPVP_remain_i2". With
		// any other count, both marks use "i2". Non-invaders have both marks hidden.
		if ( node.bInvader ) {
			if( node.curatkcnt == 2 ) {
				trans.FindChild( "1" ).GetComponent<UISprite>().spriteName = "guildPVP_remain_i";
				trans.FindChild( "2" ).GetComponent<UISprite>().spriteName = "guildPVP_remain_i";
			}
			else if ( node.curatkcnt == 1 ) {
				trans.FindChild( "1" ).GetComponent<UISprite>().spriteName = "guildPVP_remain_i2";
				trans.FindChild( "2" ).GetComponent<UISprite>().spriteName = "guildPVP_remain_i";
			}
			else {
				trans.FindChild( "1" ).GetComponent<UISprite>().spriteName = "guildPVP_remain_i2";
				trans.FindChild( "2" ).GetComponent<UISprite>().spriteName = "guildPVP_remain_i2";
			}
		}
		else
		{
			trans.FindChild( "1" ).gameObject.SetActive(false);
			trans.FindChild( "2" ).gameObject.SetActive(false);
		}

		// The handler captures this row's node, so a click sends that member's account index with
		// the defence team request.
		EventDelegate.Set( obj.transform.FindChild( "button" ).GetComponent<UIButton>().onClick , delegate()
		{
			packet.Clear ();
			packet.Add (node.accidx);
			NetworkCS.instance.Connect ( ServerCommon.PacketType.WGW_GetGuildWarDefenceTeamRequestParameter , packet , new delegateReceiveMessage( RevDelegate ) , false );
			StartCoroutine( NetworkRev( ServerCommon.PacketType.WGW_GetGuildWarDefenceTeamRequestParameter ) );
		} );
	}
	#endregion
	
}
