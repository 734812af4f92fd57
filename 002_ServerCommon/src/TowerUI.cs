/*
 * Drives the tower-selection screen. It builds a scrolling column of floor rows for the chosen
 * tower category and shows the selected floor's monsters or boss, first-clear reward, friends and
 * hero pieces. Its buttons start combat, summon, visit or clover requests. Awake picks the first
 * category, SelectC or CalcArrow rebuild everything through InitTower, MoveScroll, SetMonsters and
 * SetBackGroundEffect, and OnFloorSelect re-runs only SetMonsters. Network callbacks only store a
 * parsed reply and raise a flag, which the matching handler called from Update consumes on a later
 * frame. CurrentCategory and CurentFloor are the shared selection that every request builder
 * reads.
 */
using UnityEngine;

#region
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.TowerRush;


#endregion

public class TowerUI : MonoBehaviour
{
	/// <summary>
	/// Grid of floor rows. Its parent holds the scroll view, whose localPosition drives the
	/// background offset in Update and the spring target in MoveScroll.
	/// </summary>
	public UIGrid FloorList;
	private UIController _uiController;
	/// <summary>
	/// Six monster slots for a normal floor. SetMonsters indexes 0 to 5, so this list needs at
	/// least six entries.
	/// </summary>
	public List< IconLoad > Monsters;
	public List< GameObject > CategoryBtn;
	public GameObject AwakenBack;

	/// <summary>
	/// Tower category currently shown. Its integer value indexes BossTimer and the title table, and
	/// minus one it indexes Backgroundtexture and the boss colour and text tables. Values above 4
	/// are the awaken towers, which mirror towers 1 to 4.
	/// </summary>
	private TowerCategory CurrentCategory;
	/// <summary>
	/// Floor last shown by SetMonsters, after clamping to the boss floor. Combat entry, the gem
	/// popup paths and the clover update all look up the floor row or gather list with it.
	/// </summary>
	private int CurentFloor;
	public UILabel TowerTitle;
	public GameObject BossObject;
	public GameObject NormalObject;
	public UIGrid PieceList;
	/// <summary>
	/// Large piece images. SelectC and CalcArrow write Piece[i] for every row of the piece table,
	/// so this list must be at least as long as that table.
	/// </summary>
	public List< UITexture > Piece;
	public GameObject PieceObject;
	public UILabel PieceCount;
	public UILabel RemainTime;
	public UIProgressBar BossHP;
	public UILabel BossHPLabel;
	public UISprite RewardIcon;
	public UILabel RewardValue;
	public UILabel TryCount;
	/// <summary>
	/// Last combat-ready reply, parsed in EnterTowerDlg and read in ReadyTowerRushCombatUpdate.
	/// </summary>
	private ServerCommon.TowerRush.ReadyTowerRushCombatResultParameter TowerData;
	/// <summary>
	/// Raised by EnterTowerDlg and cleared by ReadyTowerRushCombatUpdate, so each reply is handled
	/// once from Update.
	/// </summary>
	private bool bReadyTowerRushCombat;
	public UITexture BackgroundImg;
	private bool bSummonTowerHero;
	private ServerCommon.TowerRush.SummonTowerHeroResultParameter SummonTowerHeroResult;
	public GameObject SummonUIObject;
	public CharModelViewUI SummonMonsterView;
	public UISprite SummonStar;
	public UILabel SummonName;
	public GameObject PieceBoardLeft;
	public GameObject PieceBoardRight;
	public GameObject PieceBoardEffect;
	public CountRef TowerRef;
	/// <summary>
	/// One countdown per category, indexed by the category value. SetMonsters creates one the first
	/// time that category's boss floor is shown, and Update ticks it after that.
	/// </summary>
	public CountRef[] BossTimer = new CountRef[ 9 ];
	public List< Texture > Backgroundtexture;
	public GameObject RewardClear;
	public UISprite BossPic;
	public UIGrid FriendList;
	public GameObject FriendPopup;
	public IconLoad FriendPic;
	public UISprite FrienPicBack;
	public UILabel FriendName;
	public GameObject FriendPresentBlock;
	private  bool init = true;
	private bool bVisit;
	public UILabel BuffName;
	public UILabel BuffDay;
	public UILabel BuffExplain;
	public GameObject StartBtn;
	private bool bSendClover;
	private GiveCloverToFriendResultParameter GiveCloverToFriend;
	/// <summary>
	/// Friend chosen by OpenFriend. VisitFriend, VisitDlg and PresentFriend all read it, so they
	/// need OpenFriend to have run first.
	/// </summary>
	private TowerRushFriendDesc TowerRushFriendDesc;
	public GameObject BuffPanel;
	/// <summary>
	/// True while the awaken towers (categories above 4) are shown. SelectC only ever sets it to
	/// true; within this class, only CalcArrow switches it back off.
	/// </summary>
	public bool bAwakenMode;

	public GameObject LockObject;

	public GameObject PiecePanel;
	public GameObject AwakenBtn;
	public GameObject BackGroundEffect;
	public GameObject	TopEffect;
	public List< GameObject > ArrowObject;
	public GameObject SmokeEffect;
	/// <summary>
	/// Blocks repeat combat-entry presses. It is set when a request starts, cleared on each failure
	/// path, and stays set after success while the map loads.
	/// </summary>
	private bool holdbtn;

	private void Awake()
	{

		// Awake reads the UIController's tower-world and lobby results at once. An object named
		// UIObject with a UIController holding EnterTowerRushWorldResult must therefore exist
		// before this screen wakes.
		_uiController = GameObject.Find("UIObject").GetComponent < UIController >();
		// The side arrows that switch to awaken mode appear only when the content-limit list has
		// an entry for TOWER5.
		if( _uiController.EnterTowerRushWorldResult.contLimit.list.Find( row => row.cateid.Equals( ( int )TowerCategory.TOWER5 ) ) != null ) //임시처리
		{
			for( int i = 0; i < ArrowObject.Count; i++ )
			{
				ArrowObject[i].SetActive( true );
			}
		}
		// Category choice in priority order: a pending navigation value from the hero-material
		// screen; then the server's recent tower when no tower is remembered (-1); otherwise the
		// remembered tower.
		if( _uiController.HeroMaterialGoTowerNavi != 0 )
		{
			// The navigation value is offset by 996, so 997 gives category 1 and 1001 gives
			// category 5. It is reset to 0 so it applies only once.
			CurrentCategory = ( TowerCategory )( _uiController.HeroMaterialGoTowerNavi - 996 );
			_uiController.HeroMaterialGoTowerNavi = 0;
		}
		else if( ManagerCS.instance.SelectedTower == -1 )
		{
			CurrentCategory = ( TowerCategory )_uiController.EnterTowerRushWorldResult.recentTowerType;	
			// Remembering the tower makes a later reopen start on the same category, until
			// SelectBackBtn or a successful combat entry resets it to -1.
			ManagerCS.instance.SelectedTower = _uiController.EnterTowerRushWorldResult.recentTowerType;
		}
		else
			CurrentCategory = ( TowerCategory )ManagerCS.instance.SelectedTower;

		// SelectCategory rebuilds the screen for the chosen CurrentCategory; the piece popup it
		// leaves is hidden right after.
		SelectCategory();
		PieceObject.SetActive( false );
		// The buff panel shows only when the buff table has a row whose dayidx equals the server's
		// towerbuff_dayidx. That same row supplies the title, explanation and day text.
		if (TableManagerCS.instance.TowerWorldTable.buffList.Find(row => row.dayidx == _uiController.EnterTowerRushWorldResult.towerbuff_dayidx) == null)
		{
			BuffPanel.SetActive(false);
		}
		else
		{
			BuffPanel.SetActive(true);
			BuffName.text = TableManagerCS.instance.TowerWorldTable.buffList.Find(row => row.dayidx == _uiController.EnterTowerRushWorldResult.towerbuff_dayidx).title;
			BuffExplain.text = TableManagerCS.instance.TowerWorldTable.buffList.Find(row => row.dayidx == _uiController.EnterTowerRushWorldResult.towerbuff_dayidx).explain;
			BuffDay.text = TableManagerCS.instance.TowerWorldTable.buffList.Find(row => row.dayidx == _uiController.EnterTowerRushWorldResult.towerbuff_dayidx).dayLocalString;
		}

		if (TutorialManager.instance.CurrentTutorial == ServerCommon.Tutorials.TutorialID.TowerRush )
		{
			StoryBoard.instance.StartStory( 10010 ,"tutorial");
		}
		ManagerCS.instance.MissionNoticePopup();
	}

	private void Start()
	{
		StartCoroutine( SetBackBtn() );
	}

	private IEnumerator SetBackBtn()
	{
		yield return null; //이벤트 리스너 초기화보다 늦게 호출하도록 해서 강제 초기화 시킨 후에 설정
		// Clearing first removes every handler already on the shared back button, so a press calls
		// only SelectBackBtn.
		_uiController._FinaceObject.BackBtnObj.GetComponent< UIButton >().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent< UIButton >().onClick.Add( ( new EventDelegate( SelectBackBtn ) ) ); 
	}

	private void Update()
	{

		// Each of these consumes a flag raised by a network callback, so a reply is handled here
		// on a frame after it arrives.
		SendCloverUpdate();
		VisitUpdate();
		ReadyTowerRushCombatUpdate();
		SummonTowerHeroUpdate();


		// The background follows the list scroll at a reduced rate: y = (scrollY + 48) * 448 /
		// 2050 + 224. A scroll y of -48 puts it at 224, and 2002 puts it at 672.
		Vector3 v = BackgroundImg.transform.localPosition;
		v.y = ( FloorList.transform.parent.transform.localPosition.y + 48 ) * 448 / 2050 + 224;
		BackgroundImg.transform.localPosition = v;

		// Only categories whose boss floor has already been shown have a timer.
		if ( BossTimer[ ( int )CurrentCategory ] != null )
		{
			BossTimer[ ( int )CurrentCategory ].CounterUpdate();
			// Minutes use at least one digit and seconds always two, e.g. 3 and 7 give 3:07.
			string data = String.Format( "{0:0}:{1:00}", BossTimer[ ( int )CurrentCategory ].Minutes, BossTimer[ ( int )CurrentCategory ].Seconds );
			// A negative minute count means the countdown passed zero. The label freezes at 0:00,
			// and the cached record's boss HP is set to max, with the bar and label refreshed only
			// when HP was below max.
			if ( BossTimer[ ( int )CurrentCategory ].Minutes < 0 )
			{
				RemainTime.text = String.Format( SSLocalization.Get("towerReady",48) , "0:00" );
				TowerRushRecord record = _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )CurrentCategory ) );
				if ( record.bossinfo.curhp != record.bossinfo.maxhp )
				{
					record.bossinfo.curhp = record.bossinfo.maxhp;
					BossHP.value = ( float )record.bossinfo.curhp / ( float )record.bossinfo.maxhp;
					BossHPLabel.text = record.bossinfo.curhp + " / " + record.bossinfo.maxhp;
				}
			}
			else
			{
				RemainTime.text = String.Format( SSLocalization.Get("towerReady",48) , data );
			}
		}

		if ( init )
		{
			init = false;
		}
	}

	public void OpenPiece()
	{
		// Small popups are closed first so none stays open over the piece panel.
		PopupManager.instance.RemoveSmallPops();
		PieceObject.SetActive( true );
	}

	public void ClosePiece()
	{
		PieceObject.SetActive( false );
	}

	public void CloseGetPiece()
	{
		_uiController.ChangeUI2( UIState.Tower, true );
	}


	public void OnFloorSelect()
	{
		

		// Every floor row has a Select child. All of them are hidden before the clicked row's is
		// shown, so at most one stays marked.
		for ( int i = FloorList.transform.childCount ; i > 0  ; i-- )
		{
			FloorList.transform.GetChild( i - 1 ).FindChild( "Select" ).gameObject.SetActive( false );
		}
		UIButton.current.transform.FindChild( "Select" ).gameObject.SetActive( true );
		// Only rows built in InitTower's floor loop get this handler, and each is named by its
		// floor number, so the parse yields that floor.
		int floor = int.Parse( UIButton.current.transform.name );


		SetMonsters( CurrentCategory, floor );
	}



	/// <summary>
	/// Rebuilds the floor column for a category: ambient sound, a top cap row, then one row per
	/// floor from maxfloor down to 1 with friend icons, side markers and lock state, and finally
	/// every Select marker is cleared. Row names are floor numbers, which OnFloorSelect, MoveScroll
	/// and the Select lookups in SelectC and CalcArrow depend on.
	/// </summary>
	private void InitTower( TowerCategory category )
	{
		SoundAnnounce.instance.Stop();
		// Ambient loops are shared in pairs: tower 5 plays tower 1's sound, 6 plays 2's, 7 plays
		// 3's and 8 plays 4's.
		if ( category.Equals( TowerCategory.TOWER1 ) || category.Equals( TowerCategory.TOWER5) ) //화염탑
		{
			SoundAnnounce.instance.Play("E2020_Tower_Amb_fire");
		}
		else if ( category.Equals( TowerCategory.TOWER2 ) || category.Equals( TowerCategory.TOWER6) ) //심연탑
		{
			SoundAnnounce.instance.Play("Tower_Amb_despair");
		}
		else if ( category.Equals( TowerCategory.TOWER3 ) || category.Equals( TowerCategory.TOWER7) ) //혼돈
		{
			SoundAnnounce.instance.Play("Tower_Amb_chaos");
		}
		else if ( category.Equals( TowerCategory.TOWER4 ) || category.Equals( TowerCategory.TOWER8) ) //파멸탑
		{
			SoundAnnounce.instance.Play("Tower_Amb_ruin");
		}
		// Children are removed from the last index down, so a removal cannot shift the indexes
		// still to visit.
		for( int i = FloorList.transform.childCount ; i > 0 ; i-- )
		{
			NGUITools.Destroy( FloorList.transform.GetChild( i -1 ).gameObject );
		}

		GameObject TowerList = ( GameObject )Resmanager.Load( "UI/ListItem/New_TowerList" ,"prefab");
		// The first row added is a decoration cap with no floor label and no click handler. Its
		// sprites use the category number as prefix, e.g. 6_babel_top.
		GameObject tempobj   = NGUITools.AddChild( FloorList.gameObject, TowerList );
		tempobj.transform.FindChild( "UnLock" ).gameObject.SetActive( false );
		tempobj.transform.FindChild( "obj" ).GetComponent<UISprite>().enabled = false;
		tempobj.transform.FindChild("Deco" ).gameObject.SetActive(true);
		tempobj.transform.FindChild("Deco" ).localPosition =new Vector3(0, 181,0);
		tempobj.transform.FindChild("Deco/left" ).GetComponent<UISprite>().spriteName = ( ( int )CurrentCategory ) +"_babel_top";
		tempobj.transform.FindChild("Deco/left" ).GetComponent<UISprite>().MakePixelPerfect();
		tempobj.transform.FindChild("Deco/right" ).GetComponent<UISprite>().spriteName = ( ( int )CurrentCategory ) +"_babel_top";
		tempobj.transform.FindChild("Deco/right" ).GetComponent<UISprite>().MakePixelPerfect();

		// Only categories 5 to 8 get a top effect, and the render-queue link below runs only for
		// categories above 4, after TopEffect was set here.
		if ( category.Equals( TowerCategory.TOWER5 ) )
		{
			TopEffect = NGUITools.AddChild( tempobj, ( GameObject )Resmanager.Load( "UI/Tower_Effect/Tyrant/e_Top_Tyrant_FX" ,"prefab"));
		}
		else if ( category.Equals( TowerCategory.TOWER6 ) )
		{
			TopEffect = NGUITools.AddChild( tempobj, ( GameObject )Resmanager.Load( "UI/Tower_Effect/Despair/e_Top_Despair_FX" ,"prefab"));
		}
		else if ( category.Equals( TowerCategory.TOWER7 ) )
		{
			TopEffect = NGUITools.AddChild( tempobj, ( GameObject )Resmanager.Load( "UI/Tower_Effect/chaos/e_Top_chaos_FX" ,"prefab"));
		}
		else if ( category.Equals( TowerCategory.TOWER8 ) )
		{
			TopEffect = NGUITools.AddChild( tempobj, ( GameObject )Resmanager.Load( "UI/Tower_Effect/Demolish/e_Top_Demolish_FX" ,"prefab"));
		}
		// Ties the top effect's render queue to the cap row's left deco sprite.
		if ( ( int )category > 4 )
		{
			RenderQueueModifier renderQ = TopEffect.GetComponent<RenderQueueModifier>();
			renderQ.m_target = tempobj.transform.FindChild("Deco/left" ).GetComponent<UISprite>();
		}


		GameObject Friend = null;
		string iconname = null;


		// Rows are added from the top floor down, so with a maxfloor of 30 the first floor row
		// after the cap is 30 and the last is 1.
		for ( int i = TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )category )).maxfloor ; i > 0 ; i-- )
		{
			GameObject tempObj   = NGUITools.AddChild( FloorList.gameObject, TowerList );
			tempObj.transform.FindChild( "UnLock" ).FindChild( "FloorLabel" ).GetComponent<UILabel>().text = String.Format( SSLocalization.Get("towerReady",6) ,i );
			
			tempObj.transform.name = i.ToString();

			RewardType regtype = ( RewardType )Enum.Parse( typeof( RewardType ), TableManagerCS.instance.TowerWorldTable.GetFloorList( ( int )category ).Find(row => row.twfloor.Equals( i )).ecr_type );

			// Up to three friends gathered on this floor get an icon, placed in the row's child
			// slots named 1, 2 and 3. For example, two friends fill only slots 1 and 2.
			for ( int j = 0 ; j < 3 ; j++ )
			{
				if( _uiController.EnterTowerRushWorldResult.GatherList( (int)category, i ).Count >= j + 1 )
				{
					Friend = NGUITools.AddChild( tempObj.transform.FindChild( ( j + 1 ).ToString() ).gameObject , ( GameObject )Resmanager.Load( "UI/ListItem/New_TowerFriendList" ,"prefab") );
					iconname = ManagerCS.instance.GetHeroCostumeIcon( _uiController.EnterTowerRushWorldResult.GatherList( (int)category, i )[ j ].avataridx , _uiController.EnterTowerRushWorldResult.GatherList( (int)category, i )[ j ].leaderHero_cosidx, 0 );

					Friend.transform.FindChild( "photo" ).GetComponent< IconLoad >().LoadImageToAsset( ManagerCS.instance.Asset_Datas[(int)AssetBundleEnum.ICON] ,iconname );
					Friend.GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( _uiController.EnterTowerRushWorldResult.GatherList( (int)category, i )[ j ].avataridx ) );

				}
			}


			

			// Floor 1 carries the base decoration, using the category number as sprite prefix,
			// e.g. 2_babel.
			if ( i.Equals(1) )
			{
				tempObj.transform.FindChild("Deco" ).gameObject.SetActive(true);
				tempObj.transform.FindChild("Deco" ).localPosition =new Vector3(9,167,0);
				tempObj.transform.FindChild("Deco/left" ).GetComponent<UISprite>().spriteName = ( ( int )CurrentCategory ) +"_babel";
				tempObj.transform.FindChild("Deco/left" ).GetComponent<UISprite>().MakePixelPerfect();
				tempObj.transform.FindChild("Deco/right" ).GetComponent<UISprite>().spriteName = ( ( int )CurrentCategory ) +"_babel";
				tempObj.transform.FindChild("Deco/right" ).GetComponent<UISprite>().MakePixelPerfect();
			}

			// Side markers: Left appears on every third floor and Right on every fifth, so floor
			// 15 shows both and floor 9 shows only Left.
			if ( i % 3 == 0 )
			{
				tempObj.transform.FindChild( "Left" ).gameObject.SetActive( true );
			}
			if ( i % 5 == 0 )
			{
				tempObj.transform.FindChild( "Right" ).gameObject.SetActive( true );
			}

			tempObj.GetComponent< UIButton >().onClick.Add( new EventDelegate( OnFloorSelect ) );
			// Awaken categories draw rows with a different sprite.
			if ( ( int )category > 4 )
			{
				tempObj.transform.FindChild( "obj" ).GetComponent< UISprite >().spriteName = "babel_ui3";
			}
			else
				tempObj.transform.FindChild( "obj" ).GetComponent< UISprite >().spriteName = "babel_ui";

			// Lock rules, checked in order. An awaken row is locked while tower 4's record level
			// is below 25, and also while any of towers 1 to 4 is below 25. Otherwise a row is
			// open when the category's level is at least floor minus one and the player level
			// meets needUserLv. Locked rows swap UnLock for Lock and draw at half alpha.
			if ( ( int )category > 4 )
			{
				if ( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 4 )).lv < 25 )
				{
					tempObj.transform.FindChild( "UnLock" ).gameObject.SetActive( false );
					tempObj.transform.FindChild( "Lock" ).gameObject.SetActive( true );
					tempObj.transform.FindChild( "obj" ).GetComponent< UISprite >().color = new Color(1,1,1,0.5f);
					continue;
				}
			}
			if( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 1 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 2 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 3 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 4 )).lv < 25 )
			{
				if ( ( int )category > 4 )
				{
					tempObj.transform.FindChild( "UnLock" ).gameObject.SetActive( false );
					tempObj.transform.FindChild( "Lock" ).gameObject.SetActive( true );
					tempObj.transform.FindChild( "obj" ).GetComponent< UISprite >().color = new Color(1,1,1,0.5f);
					continue;
				}
			}
			// For example, with a record level of 7, floors 1 to 8 stay open and floor 9 and above
			// are locked.
			if ( ( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category )).lv >= ( i - 1 ) ) && ( TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )category )).needUserLv <= _uiController.GetEnterLobby.curPlayerLevelInfo.curLv ) ) // isunlock
			{
				continue;
			}
			tempObj.transform.FindChild( "UnLock" ).gameObject.SetActive( false );
			tempObj.transform.FindChild( "Lock" ).gameObject.SetActive( true );
			tempObj.transform.FindChild( "obj" ).GetComponent< UISprite >().color = new Color(1,1,1,0.5f);
		}

		// Reposition lays out the new rows. The Select markers are then cleared, so none shows
		// until SelectC, CalcArrow or a click marks one.
		FloorList.Reposition();
		for ( int i = FloorList.transform.childCount ; i > 0  ; i-- )
		{
			FloorList.transform.GetChild( i - 1 ).FindChild( "Select" ).gameObject.SetActive( false );
		}
		
	}


	/// <summary>
	/// Runs when the spring in MoveScroll finishes and applies a very small scroll amount to the
	/// list's scroll view.
	/// </summary>
	private void AA()
	{
		FloorList.transform.parent.GetComponent< UIScrollView >().Scroll( 0.01f );
	}




	/// <summary>
	/// Scrolls the floor list so that the row named idx sits at the scroll parent's origin. It
	/// waits one frame before reading row positions.
	/// </summary>
	private IEnumerator MoveScroll( TowerCategory category, int idx, float speed = 2000f )
	{
		yield return null;
		// Clamps to the top floor because no row is named above maxfloor. For example, a recent
		// level of 31 with maxfloor 30 scrolls to row 30.
		if ( idx >= TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )category )).maxfloor )
			idx = TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )category )).maxfloor;
		// The scroll parent springs toward the negated row position with strength 20000, which
		// brings that row to the origin; AA runs when the spring stops.
		SpringPosition.Begin( FloorList.transform.parent.gameObject , FloorList.transform.FindChild( idx.ToString() ).transform.localPosition * -1, 20000 ).onFinished = AA;
	}


	/// <summary>
	/// Fills the floor panel: boss or monster view, first-clear reward, cleared mark, start-button
	/// state and friend list. It also stores the final floor in CurentFloor, which later requests
	/// read.
	/// </summary>
	private  void SetMonsters( TowerCategory category, int floor  )
	{
		
		int[] Idx = new int[ 6 ];
		
		// Any floor at or above maxfloor is the boss floor and is clamped to maxfloor, so the
		// later table lookups and CurentFloor use the real top floor.
		if ( TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )category )).maxfloor <= floor )
		{
			floor = TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )category )).maxfloor;
			NormalObject.SetActive( false );
			BossObject.SetActive( true );
			// The HP bar is current over max as a fraction, e.g. 3000 of 12000 gives 0.25 and the
			// label 3000 / 12000.
			BossHP.value =( float )_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category) ).bossinfo.curhp / ( float )_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category) ).bossinfo.maxhp;
			BossHPLabel.text = _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category) ).bossinfo.curhp + " / " + _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category) ).bossinfo.maxhp;

			// The timer is created once per category, counting the server's seconds-to-full-HP
			// from now. Later visits keep the running countdown.
			if ( BossTimer[ ( int )CurrentCategory ] == null )
			{
				BossTimer[ ( int )CurrentCategory ]  = new CountRef();
				BossTimer[ ( int )CurrentCategory ].Init( DateTime.Now,_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category) ).bossinfo.remainsecsFullHp);
			}
			
			string data = "" + String.Format( "{0:0}" , BossTimer[ ( int )CurrentCategory ].Minutes) + ":" + String.Format( "{0:00}" , BossTimer[ ( int )CurrentCategory ].Seconds);
			RemainTime.text = String.Format( SSLocalization.Get("towerReady",48) , data );
			BossPic.spriteName = "i_boss_"+(int)category;
			BossPic.MakePixelPerfect();

			// The colour and text tables are indexed by category minus one, and entries 5 to 8
			// repeat 1 to 4. So category 6 uses the same gradient and string 44 as category 2.
			Color[] GradientColors = new Color[]{
				new Color(255f/255,58f/255,60f/255,255f/255),
				new Color(64f/255,209f/255,255f/255,255f/255),
				new Color(213f/255,255f/255,60f/255,255f/255),
				new Color(45f/255,229f/255,255f/255,255f/255),
				new Color(255f/255,58f/255,60f/255,255f/255),
				new Color(64f/255,209f/255,255f/255,255f/255),
				new Color(213f/255,255f/255,60f/255,255f/255),
				new Color(45f/255,229f/255,255f/255,255f/255)
			};

			int[] bossStrIdx = new int[]{
				43,
				44,
				45,
				46,
				43,
				44,
				45,
				46
			};
			
			GameObject tempObj = BossPic.transform.FindChild("1").gameObject;
			
			tempObj.GetComponent<UILabel>().gradientBottom = GradientColors[((int)CurrentCategory )-1];

			tempObj.GetComponent<UILabel>().text = SSLocalization.Get("towerReady",bossStrIdx[((int)CurrentCategory )-1] );
			
		}
		else
		{
			
			NormalObject.SetActive( true );
			BossObject.SetActive( false );
			// Normal floors list up to six monster ids, and a zero id leaves that slot hidden.
			Idx[ 0 ] = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)category ).Find(row => row.twfloor.Equals( floor )).monster1;
			Idx[ 1 ] = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)category ).Find(row => row.twfloor.Equals( floor )).monster2;
			Idx[ 2 ] = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)category ).Find(row => row.twfloor.Equals( floor )).monster3;
			Idx[ 3 ] = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)category ).Find(row => row.twfloor.Equals( floor )).monster4;
			Idx[ 4 ] = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)category ).Find(row => row.twfloor.Equals( floor )).monster5;
			Idx[ 5 ] = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)category ).Find(row => row.twfloor.Equals( floor )).monster6;

			for ( int i = 0 ; i < 6 ; i++ )
			{
				if ( Idx[ i ] != 0 )
				{
					Monsters[ i ].gameObject.SetActive( true );
					Monsters[ i ].LoadImageToAsset( ManagerCS.instance.Asset_Datas[(int)AssetBundleEnum.ICON], TableManagerCS.instance.HeroTable.GetResName( Idx[ i ] ) );
					// Awaken categories tint the monster back frame dark red; base categories use
					// a light tone.
					if ( ( int )category > 4 )
					{
						Monsters[ i ].transform.FindChild( "Sprite (backframe)" ).GetComponent<UISprite>().color = new Color(90f/255f,27f/255f,27f/255f);					
					}
					else
					{
						Monsters[ i ].transform.FindChild( "Sprite (backframe)" ).GetComponent<UISprite>().color = new Color(188f/255f,163f/255f,153f/255f);					
					}
				}
				else
				{
					Monsters[ i ].gameObject.SetActive( false );
				}
			}
		}

		// The first-clear reward type is a table string parsed into RewardType by name. The icon
		// comes from that type plus its two values, and the text comes from
		// GetTowerFloorFirstRewardValue.
		RewardType regtype = ( RewardType )Enum.Parse( typeof( RewardType ), TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)category ).Find(row => row.twfloor.Equals( floor )).fcr_type );

		RewardIcon.spriteName = TableManagerCS.instance.FindIconName( regtype, TableManagerCS.instance.TowerWorldTable.GetFloorList( ( int )category ).Find(row => row.twfloor.Equals( floor )).fcr_v1, TableManagerCS.instance.TowerWorldTable.GetFloorList( ( int )category ).Find(row => row.twfloor.Equals( floor )).fcr_v2 );
		RewardValue.text = TableManagerCS.instance.GetTowerFloorFirstRewardValue( ( int )category, floor );
		CurentFloor = floor;

		// The cleared mark shows once the record level reaches the floor. For example, level 10
		// marks floors 1 to 10 as cleared but not floor 11.
		if ( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category) ).lv < floor )
		{
			RewardClear.SetActive( false );
		}
		else
		{
			RewardClear.SetActive( true );
		}

		// The start button is hidden in three cases: the player level is below needUserLv; an
		// awaken tower is shown while any base tower is below 25; or the floor is more than one
		// above the record level (level 9 allows floor 10, not 11). Otherwise it shows the mode
		// icon and the ticket cost.
		if ( TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )category )).needUserLv > _uiController.GetEnterLobby.curPlayerLevelInfo.curLv ) // isunlock
		{
			StartBtn.SetActive( false );
		}
		else
		{
			if( ( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 1 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 2 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 3 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 4 )).lv < 25 ) &&
				( int )category > 4 )
			{
				StartBtn.SetActive( false );
			}
			else if ( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )category )).lv < ( floor - 1 ) ) // isunlock
			{
				StartBtn.SetActive( false );
			}
			else
			{
				if ( bAwakenMode )
				{
					StartBtn.transform.FindChild( "Icon" ).GetComponent<UISprite>().spriteName = "challenge_b_en2" ;
				}
				else
				{
					StartBtn.transform.FindChild( "Icon" ).GetComponent<UISprite>().spriteName = "challenge_b_en" ;
				}
ServerCommon.DataTables.TowerFloorDesc selecTowerFloorDesc = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)CurrentCategory ).Find(row => row.twfloor.Equals( CurentFloor ));

				// The ticket cost is shown with a minus sign, e.g. 2 becomes -2.
				StartBtn.transform.FindChild( "key/Label" ).GetComponent< UILabel >().text = "-" + selecTowerFloorDesc.ticket;

				StartBtn.SetActive( true );
			}
		}

		// The friend list is rebuilt from scratch for each floor shown.
		for( int i = FriendList.transform.childCount ; i > 0 ; i-- )
		{
			NGUITools.Destroy( FriendList.transform.GetChild( i - 1 ).gameObject );
		}

		List< TowerRushFriendDesc > List = _uiController.EnterTowerRushWorldResult.GatherList( (int)category, floor );

		if ( List != null )
		{
			Debug.Log( Newtonsoft.Json.JsonConvert.SerializeObject( List ) );
			foreach( TowerRushFriendDesc friend in List )
			{

				GameObject obj = NGUITools.AddChild( FriendList.gameObject, ( GameObject )Resmanager.Load( "UI/ListItem/New_TowerFriendList" ,"prefab") );
				
				string iconname = ManagerCS.instance.GetHeroCostumeIcon( friend.avataridx , friend.leaderHero_cosidx, 0 );
				obj.transform.FindChild( "photo" ).GetComponent< IconLoad >().LoadImageToAsset( ManagerCS.instance.Asset_Datas[(int)AssetBundleEnum.ICON] ,iconname );

				obj.GetComponent<UISprite>().color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( friend.avataridx ) );

				obj.GetComponent<UIEventTrigger>().onClick.Add( new EventDelegate( OpenFriend ) );
				// Each entry is named by account index and carries its friend record in
				// TowerFriendList.iconData, which OpenFriend reads back on click.
				obj.name = friend.accidx.ToString();

				obj.GetComponent< TowerFriendList >().iconData = friend;
			}
		}
		else
		{
			Debug.Log( "list null" );
		}
		
		FriendList.Reposition();
	}

	/// <summary>
	/// Full rebuild for a category picked by a button or restored in Awake. It sets awaken mode,
	/// highlights the category button and maps to the awaken category when needed. It then rebuilds
	/// floors, lock overlay, scroll, floor panel, title, pieces, background and awaken material
	/// panel.
	/// </summary>
	private void SelectC()
	{
		// Categories above 4 switch awaken mode on; nothing in this method switches it off.
		if( ( int )CurrentCategory > 4 )
		{
			bAwakenMode = true;
		}

		// All category buttons drop to y 170 with grey labels, and their Active sprite is white in
		// awaken mode and grey otherwise. The chosen one is then raised to 180 with a white label.
		for ( int i = 0 ; i < CategoryBtn.Count; i++ )
		{
			Vector3 v = CategoryBtn[ i ].transform.localPosition;
			v.y                                     = 170;
			CategoryBtn[ i ].transform.localPosition = v;
			CategoryBtn[ i ].transform.FindChild( "Active" ).GetComponent< UISprite >().color = ( bAwakenMode ? Color.white : DefineClass.getColor( 165, 165, 165, 255 ) );
			CategoryBtn[ i ].transform.FindChild( "Active/Label" ).GetComponent<UILabel>().color = DefineClass.getColor( 165, 165, 165, 255 );
		}

		if( bAwakenMode )
		{
			AwakenBack.SetActive(true);
		}
		else
			AwakenBack.SetActive(false);
		// With no trigger event, the button is found by position as (category - 1) % 4. So
		// category 6 highlights button index 1, the same button as category 2.
		if ( UIEventTrigger.current == null )
		{
			int btnIdx = ( ( int )CurrentCategory ) - 1;
			Vector3 v = CategoryBtn[ btnIdx % 4 ].transform.localPosition;
			v.y                                     = 180;
			CategoryBtn[ btnIdx % 4].transform.localPosition = v;
			CategoryBtn[ btnIdx % 4].transform.FindChild( "Active/Label" ).GetComponent< UILabel >().color = Color.white ;
		}
		else
		{


			// A clicked button's name holds its category number.
			CurrentCategory = ( TowerCategory )( Int32.Parse( UIEventTrigger.current.name ) );
			Vector3 v = UIEventTrigger.current.transform.localPosition;
			 v.y                                = 180;
			UIEventTrigger.current.transform.localPosition        = v ;
			UIEventTrigger.current.transform.FindChild( "Active/Label" ).GetComponent<UILabel>().color = Color.white ;
		}


		// In awaken mode a base category is shifted up by 4, so a click on a button named 2
		// becomes category 6.
		if( bAwakenMode && (int)CurrentCategory < 5 )
			CurrentCategory = ( TowerCategory )( (int)CurrentCategory +4);



		// The loading indicator stays on for the rebuild and is hidden at the end of this method.
		NetworkCS.instance.LoadProgress.SetActive( true );
		InitTower( CurrentCategory );


		// Lock overlay: with no content-limit entry it shows the coming-soon text; for an awaken
		// tower while any base tower is below 25 it shows notice 55; with a player level below
		// needUserLv it shows notice 58 with the required level; otherwise the overlay is hidden.
		if( _uiController.EnterTowerRushWorldResult.contLimit.list.Find(row => row.cateid.Equals((int)CurrentCategory)) == null )
		{
			LockObject.SetActive(true);
			LockObject.transform.FindChild("Coming_soon").gameObject.SetActive(true);
			LockObject.transform.FindChild("notice").gameObject.SetActive(false);
			LockObject.transform.FindChild("Coming_soon").GetComponent<UILabel>().text = SSLocalization.Get("towerready",59);
		}
		else
		{
			if( ( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 1 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 2 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 3 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 4 )).lv < 25 ) &&
				( int )CurrentCategory > 4 )
			{
				LockObject.SetActive(true);
				LockObject.transform.FindChild("Coming_soon").gameObject.SetActive(false);
				LockObject.transform.FindChild("notice").gameObject.SetActive(true);
				LockObject.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Get("towerready",55);
			}
			else if( TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( (int)CurrentCategory )).needUserLv > _uiController.GetEnterLobby.curPlayerLevelInfo.curLv )
			{
				LockObject.SetActive(true);
				LockObject.transform.FindChild("Coming_soon").gameObject.SetActive(false);
				LockObject.transform.FindChild("notice").gameObject.SetActive(true);
				LockObject.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("towerready",58, TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( (int)CurrentCategory )).needUserLv);
			}
			else
				LockObject.SetActive(false);
		}
		// The server's recent level for this category drives the scroll target, the floor panel
		// and the Select marker.
		int idx2 =            _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )CurrentCategory )).recentlv;

		StartCoroutine( MoveScroll( CurrentCategory, idx2 ) );

		SetMonsters( CurrentCategory, idx2 );
		// Title string ids indexed by the category value; index 0 comes before category 1.
		int[] nameIdx = new int[] {
			0,
			2,
			3,
			4,
			5,
			68,
			69,
			70,
			71
		};

		TowerTitle.text = SSLocalization.Get(  "towerReady" ,nameIdx[ ( int )CurrentCategory ] );
		PieceObject.SetActive( true );
		for ( int i = PieceList.transform.childCount ; i > 0 ; i-- )
		{
			NGUITools.Destroy( PieceList.GetChild( i - 1 ).gameObject );
		}

		// Backgroundtexture holds one texture per category, starting at category 1 in slot 0.
		BackgroundImg.mainTexture = Backgroundtexture[(int)CurrentCategory-1];

		int totalCount = 0;

		GameObject IconPrefab = ( GameObject )Resmanager.Load( "UI/Icon/New_IconTower" ,"prefab");
		// Awaken categories reuse their base tower's piece table and images, so category 7 reads
		// the pieces of tower 3.
		int idx = (int)CurrentCategory;
		if( ( int )CurrentCategory > 4 )
			idx     = ( ( int )CurrentCategory) - 4;
		List< ServerCommon.DataTables.TowerHeroPieceDesc > plist = TableManagerCS.instance.TowerWorldTable.GetTowerHeroPiceList( idx );
		for ( int i = 0 ; i < plist.Count ; i++ )
		{
			GameObject tempObj = NGUITools.AddChild( PieceList.gameObject, IconPrefab );
			// Piece sprites come in sets of five. The set number is i / 5 + 1 + (idx - 1) * 5,
			// written with two digits, and the part is i % 5 + 1. For idx 2 and i 7 that gives set
			// 07, part 3, sprite piece07_3.
			string capturelegend = String.Format( "{0:00}", ( i / 5 ) + 1 + ( idx - 1 ) * 5 );

			tempObj.GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
			tempObj.transform.FindChild( "Sprite" ).GetComponent< UISprite >().spriteName = "piece" + capturelegend + "_" + ( ( i % 5) + 1 );

			ItemArticle piece = _uiController.EnterTowerRushWorldResult.piecelist.Find(row => row.idx.Equals( plist[ i ].pieceid ));

			tempObj.transform.FindChild( "Sprite" ).GetComponent< UISprite >().MakePixelPerfect();
			// A missing piece hides its count label and shows the matching piece_x overlay; an
			// owned piece hides the overlay and shows its count.
			if ( piece == null )
			{
				tempObj.transform.FindChild( "Label" ).gameObject.SetActive( false );
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent<UISprite>().gameObject.SetActive( true );
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent< UISprite >().spriteName = "piece_x" + ( ( i % 5 ) + 1 );
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent< UISprite >().MakePixelPerfect();
			}
			else
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent<UISprite>().gameObject.SetActive( false );
			if ( piece != null )
			{
				tempObj.transform.FindChild( "Label" ).GetComponent<UILabel>().text = piece.cnt.ToString() ;
			}

			
			string legend = String.Format( "{0:00}",( i + 1 ) );

			// The large image path uses the tower number and the 1-based position, e.g. idx 2 and
			// i 0 give Tower/1/2_piece_01. Missing pieces draw with a grayscale shader, and only
			// owned ones add to totalCount.
			string path = "Tower/1/" + idx  + "_piece_" + legend;
			Piece[ i ].mainTexture =( Texture )UnityEngine.Resources.Load( path );

			if ( piece == null )
			{
				Piece[ i ].shader = Shader.Find( "Custom/grayscale" );
			}
			else
			{
				Piece[ i ].shader = Shader.Find( "Unlit/Transparent Colored" );
				totalCount++;
			}
		}

		// Shows owned over total, e.g. 3/10.
		PieceCount.text = totalCount.ToString() + "/" + plist.Count;
		PieceList.Reposition();
		PieceObject.SetActive( false );

		// Marks the floor the scroll moves to. idx2 is clamped to maxfloor for this lookup.
		FloorList.transform.FindChild(Math.Min( idx2, TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )CurrentCategory )).maxfloor ).ToString() ).FindChild("Select" ).gameObject.SetActive(true );

		SetBackGroundEffect();
		// Awaken towers fill six material rows from this category's towerevolinfo entries, so at
		// least six entries must exist. Each row shows the owned count from the lobby's hero
		// material list, or 0 when the material is absent. The panel children are named 1 to 6.
		if( ( int )CurrentCategory > 4 )
		{
			List< ServerCommon.DataTables.TowerEvolInfoDesc > evollist = new List<ServerCommon.DataTables.TowerEvolInfoDesc>();
			evollist = TableManagerCS.instance.TowerWorldTable.towerevolinfo.FindAll(row => row.twcate.Equals( (int) CurrentCategory ));

			AwakenBtn.SetActive(true);
			for( int i = 0; i < 6; i++ )
			{
				GameObject avObj = PiecePanel.transform.FindChild( ( i + 1 ).ToString() ).gameObject;
				avObj.transform.FindChild( "name" ).GetComponent< UILabel >().text = TableManagerCS.instance.ItemTable.Find( evollist[i].materialidx ).itmnames;
				avObj.transform.FindChild( "location" ).GetComponent< UILabel >().text = evollist[i].explain;
				if( _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx.Equals( evollist[i].materialidx )) != null )
					avObj.transform.FindChild( "value" ).GetComponent< UILabel >().text = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx.Equals( evollist[i].materialidx )).cnt.ToString();
				else
					avObj.transform.FindChild( "value" ).GetComponent< UILabel >().text = "0";


				avObj.transform.FindChild( "icon" ).GetComponent< IconLoad >().LoadImageToAsset( ManagerCS.instance.Asset_Datas[(int)AssetBundleEnum.ITEM], TableManagerCS.instance.ItemTable.Find( evollist[i].materialidx ).g_index );
			}

		}
		else
		{
			AwakenBtn.SetActive(false);
		}


		
		// The top bar title switches between two topUI strings by mode.
		if( bAwakenMode )
		{
			_uiController._FinaceObject.TitleText.text = SSLocalization.Get("topUI", 28);
		}
		else
		{
			_uiController._FinaceObject.TitleText.text = SSLocalization.Get("topUI", 8);
		}

		NetworkCS.instance.LoadProgress.SetActive( false );
		// Stored so that Awake reopens this category.
		ManagerCS.instance.SelectedTower = ( int )CurrentCategory;
	}

	/// <summary>
	/// Replaces the background effect. The previous effect is destroyed immediately. Categories 5
	/// to 8 then instantiate their own effect, parent it under this object and tie its render queue
	/// to the background image; base categories get no new effect.
	/// </summary>
	private void SetBackGroundEffect()
	{
		if( BackGroundEffect != null )
		{
			NGUITools.DestroyImmediate(BackGroundEffect);
		}
		
		if ( CurrentCategory.Equals( TowerCategory.TOWER5) ) //티라니
		{
			BackGroundEffect =	(GameObject)Instantiate(Resmanager.Load( "UI/Tower_Effect/Tyrant/Tyrant_Meteo" ,"prefab"));
		}
		else if ( CurrentCategory.Equals( TowerCategory.TOWER6) ) //학살
		{
			BackGroundEffect =	(GameObject)Instantiate(Resmanager.Load( "UI/Tower_Effect/Despair/Despair_Lightning" ,"prefab"));
		}
		else if ( CurrentCategory.Equals( TowerCategory.TOWER7) ) //붕괴
		{
			BackGroundEffect =	(GameObject)Instantiate(Resmanager.Load( "UI/Tower_Effect/chaos/chaos_Poison" ,"prefab"));
		}
		else if ( CurrentCategory.Equals( TowerCategory.TOWER8) ) //붕괴
		{
			BackGroundEffect =	(GameObject)Instantiate(Resmanager.Load( "UI/Tower_Effect/Demolish/Demolish_Smoke" ,"prefab"));
		}
		if ( ( int )CurrentCategory > 4 )
		{
			BackGroundEffect.transform.parent = this.gameObject.transform;
			BackGroundEffect.GetComponent<RenderQueueModifier>().m_target = BackgroundImg ;
		}

		
	}

	/// <summary>
	/// Entry point for the category buttons and Awake. A click on a button whose name equals the
	/// current category value returns without rebuilding. Button 2 while category 6 is shown does
	/// not match, so it rebuilds. Any other click plays the button sound before SelectC.
	/// </summary>
	public  void SelectCategory()
	{
		if( UIEventTrigger.current != null )
		{
			if( ( int )( CurrentCategory ) == Int32.Parse( UIEventTrigger.current.name ) )
				return;
			
			SoundPlay.instance.BtnSoundPlay();
		}
		SelectC();
	}

	/// <summary>
	/// Switches between the base and awaken sets, landing on tower 1 or tower 5, and rebuilds the
	/// screen much like SelectC, but evaluates the lock overlay before InitTower. flag records
	/// whether any lock condition matched, so the second lock check below does not hide an overlay
	/// set by the first.
	/// </summary>
	public void CalcArrow()
	{
		bool flag = false;
		
		// The toggle always lands on the first tower of the other set and sets awaken mode to
		// match.
		if ( ( int )CurrentCategory > 4 )
		{
			CurrentCategory = TowerCategory.TOWER1;
			bAwakenMode = false;

		}
		else
		{
			CurrentCategory = TowerCategory.TOWER5;
			bAwakenMode = true;
		}
		
		for ( int i = 0 ; i < CategoryBtn.Count; i++ )
		{
			Vector3 v = CategoryBtn[ i ].transform.localPosition;
			v.y                                     = 170;
			CategoryBtn[ i ].transform.localPosition = v;
			CategoryBtn[ i ].transform.FindChild( "Active" ).GetComponent< UISprite >().color = ( bAwakenMode ? Color.white : DefineClass.getColor( 165, 165, 165, 255 ) );
			CategoryBtn[ i ].transform.FindChild( "Active/Label" ).GetComponent<UILabel>().color = DefineClass.getColor( 165, 165, 165, 255 );
		}

		if( bAwakenMode )
		{
			AwakenBack.SetActive(true);
		}
		else
			AwakenBack.SetActive(false);
		if ( UIEventTrigger.current == null )
		{
			// Category 5 maps to button index 0, the same button as tower 1.
			int btnIdx = ( ( int )CurrentCategory ) - 1;
			Vector3 v = CategoryBtn[ btnIdx % 4 ].transform.localPosition;
			v.y                                     = 180;
			CategoryBtn[ btnIdx % 4].transform.localPosition = v;
			CategoryBtn[ btnIdx % 4].transform.FindChild( "Active/Label" ).GetComponent< UILabel >().color = Color.white ;
		}
		else
		{

			CurrentCategory = ( TowerCategory )( Int32.Parse( UIEventTrigger.current.name ) );
			Vector3 v = UIEventTrigger.current.transform.localPosition;
			v.y                                = 180;
			UIEventTrigger.current.transform.localPosition        = v ;
			UIEventTrigger.current.transform.FindChild( "Active/Label" ).GetComponent<UILabel>().color = Color.white ;
		}

		if( _uiController.EnterTowerRushWorldResult.contLimit.list.Find(row => row.cateid.Equals((int)CurrentCategory)) == null )
		{
			flag = true;
			LockObject.SetActive(true);
			LockObject.transform.FindChild("Coming_soon").gameObject.SetActive(true);
			LockObject.transform.FindChild("notice").gameObject.SetActive(false);
			LockObject.transform.FindChild("Coming_soon").GetComponent<UILabel>().text = SSLocalization.Get("towerready",59);
		}
		else
		{
			if( ( _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 1 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 2 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 3 )).lv < 25 ||
				_uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( 4 )).lv < 25 ) &&
				( int )CurrentCategory > 4 )
			{
				flag = true;
				LockObject.SetActive(true);
				LockObject.transform.FindChild("Coming_soon").gameObject.SetActive(false);
				LockObject.transform.FindChild("notice").gameObject.SetActive(true);
				LockObject.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Get("towerready",55);
			}
			else if( TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( (int)CurrentCategory )).needUserLv > _uiController.GetEnterLobby.curPlayerLevelInfo.curLv )
			{
				flag = true;
				LockObject.SetActive(true);
				LockObject.transform.FindChild("Coming_soon").gameObject.SetActive(false);
				LockObject.transform.FindChild("notice").gameObject.SetActive(true);
				LockObject.transform.FindChild("notice").GetComponent<UILabel>().text = SSLocalization.Format("towerready",58, TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( (int)CurrentCategory )).needUserLv);
			}
			else
				LockObject.SetActive(false);
		}

		InitTower( CurrentCategory );
		int idx2 =            _uiController.EnterTowerRushWorldResult.towerrecords.Find(row => row.tcate.Equals( ( int )CurrentCategory )).recentlv;

		StartCoroutine( MoveScroll( CurrentCategory, idx2 ) );

		SetMonsters( CurrentCategory, idx2 );
		int[] nameIdx = new int[] {
			0,
			2,
			3,
			4,
			5,
			68,
			69,
			70,
			71
		};

		TowerTitle.text = SSLocalization.Get(  "towerReady" ,nameIdx[ ( int )CurrentCategory ] );
		PieceObject.SetActive( true );
		for ( int i = PieceList.transform.childCount ; i > 0 ; i-- )
		{
			NGUITools.Destroy( PieceList.GetChild( i - 1 ).gameObject );
		}

		BackgroundImg.mainTexture = Backgroundtexture[(int)CurrentCategory-1];

		// Awaken categories subtract 4 to reach the base tower's piece table; idx below does the
		// same by checking bAwakenMode.
		List< ServerCommon.DataTables.TowerHeroPieceDesc > plist = TableManagerCS.instance.TowerWorldTable.GetTowerHeroPiceList( ( int )CurrentCategory > 4 ? ( int )CurrentCategory - 4 : ( int )CurrentCategory );
		int totalCount = 0;

		GameObject IconPrefab = ( GameObject )Resmanager.Load( "UI/Icon/New_IconTower" ,"prefab");
		int idx = (int)CurrentCategory;
		if( bAwakenMode )
			idx     = ( ( int )CurrentCategory) - 4;

		for ( int i = 0 ; i < plist.Count ; i++ )
		{
			GameObject tempObj = NGUITools.AddChild( PieceList.gameObject, IconPrefab );
			string capturelegend = String.Format( "{0:00}", ( i / 5 ) + 1 + ( idx - 1 ) * 5 );

			tempObj.GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;
			tempObj.transform.FindChild( "Sprite" ).GetComponent< UISprite >().spriteName = "piece" + capturelegend + "_" + ( ( i % 5) + 1 );

			ItemArticle piece = _uiController.EnterTowerRushWorldResult.piecelist.Find(row => row.idx.Equals( plist[ i ].pieceid ));

			tempObj.transform.FindChild( "Sprite" ).GetComponent< UISprite >().MakePixelPerfect();
			if ( piece == null )
			{
				tempObj.transform.FindChild( "Label" ).gameObject.SetActive( false );
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent<UISprite>().gameObject.SetActive( true );
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent< UISprite >().spriteName = "piece_x" + ( ( i % 5 ) + 1 );
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent< UISprite >().MakePixelPerfect();
			}
			else
				tempObj.transform.FindChild( "Sprite" ).FindChild( "Sprite" ).GetComponent<UISprite>().gameObject.SetActive( false );
			if ( piece != null )
			{
				tempObj.transform.FindChild( "Label" ).GetComponent<UILabel>().text = piece.cnt.ToString() ;
			}
			
			
			string legend = String.Format( "{0:00}",( i + 1 ) );
			
			string path = "Tower/1/" + idx  + "_piece_" + legend;
			Piece[ i ].mainTexture =( Texture )UnityEngine.Resources.Load( path );
			
			if ( piece == null )
			{
				Piece[ i ].shader = Shader.Find( "Custom/grayscale" );
			}
			else
			{
				Piece[ i ].shader = Shader.Find( "Unlit/Transparent Colored" );
				totalCount++;
			}
			
			
		}
		
		PieceCount.text = totalCount.ToString() + "/" + plist.Count;
		PieceList.Reposition();
		PieceObject.SetActive( false );

		FloorList.transform.FindChild(Math.Min( idx2, TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( ( int )CurrentCategory )).maxfloor ).ToString() ).FindChild("Select" ).gameObject.SetActive(true );



			// Second lock pass: it rewrites only the Coming_soon label and hides the overlay only
			// when the first pass set no lock.
			if( _uiController.EnterTowerRushWorldResult.contLimit.list.Find(row => row.cateid.Equals((int)CurrentCategory)) == null )
			{
				flag = true;
				LockObject.SetActive(true);
				LockObject.transform.FindChild("Coming_soon").GetComponent<UILabel>().text = SSLocalization.Format("towerready",59);
			}
			else if( TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( (int)CurrentCategory )).needUserLv > _uiController.GetEnterLobby.curPlayerLevelInfo.curLv )
			{
				flag = true;
				LockObject.SetActive(true);
				LockObject.transform.FindChild("Coming_soon").GetComponent<UILabel>().text = SSLocalization.Format("towerready",58, TableManagerCS.instance.TowerWorldTable.towercatelist.Find(row => row.cateid.Equals( (int)CurrentCategory )).needUserLv);
			}
			else if ( flag == false )
			{
				LockObject.SetActive(false);
			}




		SetBackGroundEffect();


		if( ( int )CurrentCategory > 4 )
		{
			List< ServerCommon.DataTables.TowerEvolInfoDesc > evollist = new List<ServerCommon.DataTables.TowerEvolInfoDesc>();
			evollist = TableManagerCS.instance.TowerWorldTable.towerevolinfo.FindAll(row => row.twcate.Equals( (int) CurrentCategory ));
			AwakenBtn.SetActive(true);
			for( int i = 0; i < 6; i++ )
			{
				GameObject avObj = PiecePanel.transform.FindChild( ( i + 1 ).ToString() ).gameObject;
				avObj.transform.FindChild( "name" ).GetComponent< UILabel >().text = TableManagerCS.instance.ItemTable.Find( evollist[i].materialidx ).itmnames;
				avObj.transform.FindChild( "location" ).GetComponent< UILabel >().text = evollist[i].explain;
				if( _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx.Equals( evollist[i].materialidx )) != null )
					avObj.transform.FindChild( "value" ).GetComponent< UILabel >().text = _uiController.GetEnterLobby.heroMaterialList.Find(row => row.idx.Equals( evollist[i].materialidx )).cnt.ToString();
				else
					avObj.transform.FindChild( "value" ).GetComponent< UILabel >().text = "0";


				avObj.transform.FindChild( "icon" ).GetComponent< IconLoad >().LoadImageToAsset( ManagerCS.instance.Asset_Datas[(int)AssetBundleEnum.ITEM], TableManagerCS.instance.ItemTable.Find( evollist[i].materialidx ).g_index );
				
			}
			
		}
		else
		{
			AwakenBtn.SetActive(false);
		}
		
		
		
		if( bAwakenMode )
		{
			_uiController._FinaceObject.TitleText.text = SSLocalization.Get("topUI", 28);
		}
		else
		{
			_uiController._FinaceObject.TitleText.text = SSLocalization.Get("topUI", 8);
		}
		
		NetworkCS.instance.LoadProgress.SetActive( false );
		ManagerCS.instance.SelectedTower = ( int )CurrentCategory;
	}

	/// <summary>
	/// Disables input on this screen's UICamera so no clicks reach it during the switch;
	/// FinishedChangeEffect turns input back on. The switch itself runs in ActiveArrow.
	/// </summary>
	public void SelectArrow()
	{

		base.gameObject.transform.FindChild("Camera").GetComponent<UICamera>().enabled=false;
		StartCoroutine(ActiveArrow());
	}

	public void FinishedChangeEffect()
	{
		base.gameObject.transform.FindChild("Camera").GetComponent<UICamera>().enabled=true;
	}

	/// <summary>
	/// Restarts every alpha and position tween under the smoke effect from its beginning, waits 1.5
	/// seconds, then calls CalcArrow to rebuild for the other set.
	/// </summary>
	private IEnumerator ActiveArrow()
	{
		SmokeEffect.SetActive(true);
		TweenAlpha[] alpha = SmokeEffect.GetComponentsInChildren<TweenAlpha>();
		for( int i = 0; i < alpha.Length; i++ )
		{
			alpha[i].ResetToBeginning();
			alpha[i].PlayForward();
		}

		TweenPosition[] pos = SmokeEffect.GetComponentsInChildren<TweenPosition>();
		for( int i = 0; i < pos.Length; i++ )
		{
			pos[i].ResetToBeginning();
			pos[i].PlayForward();
		}

		yield return new WaitForSeconds(1.5f);

		CalcArrow();

	}

	public void TeamManagementBtn()
	{
		_uiController.ChangeUI2( UIState.TeamManagement, false );
	}

	public void EquipBtn()
	{
		_uiController.ChangeUI2(UIState.EquipEX, false);
	}

	/// <summary>
	/// Clears the remembered tower to -1 so the next Awake starts from the server's recent tower.
	/// Returns to Battle when the previous UI state on the stack is Battle, and otherwise pops one
	/// UI state.
	/// </summary>
	public void SelectBackBtn()
	{
		PopupManager.instance.RemoveSmallPops();
		ManagerCS.instance.SelectedTower = -1;
		if( (int)_uiController.PreState.Peek () == (int)UIState.Battle )
			_uiController.ChangeUI2( UIState.Battle, true );
		else
			_uiController.PopUI();
	}

	/// <summary>
	/// Starts combat on CurentFloor of CurrentCategory. It does nothing during a tutorial whose
	/// storyIdx is below 5, or while holdbtn is set.
	/// </summary>
	public void EnterTowerBtn()
	{
		if ( TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None && StoryBoard.instance.storyIdx < 5 )
		{
			return;
		}
		if ( holdbtn ) return;
		holdbtn = true;
		ServerCommon.DataTables.TowerFloorDesc selecTowerFloorDesc = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)CurrentCategory ).Find(row => row.twfloor.Equals( CurentFloor ));

		// With fewer plays left than the floor's ticket cost, a popup offers the floor's gem price
		// instead, and confirming goes to OfflineCheckDlg.
		if ( _uiController._FinaceObject.TowerTimer.CurrentPlay < selecTowerFloorDesc.ticket )
		{
			PopupManager.instance.MakePopup( PopupType.OKCLR, String.Format( SSLocalization.Get("towerReady",39), selecTowerFloorDesc.gem ), OfflineCheckDlg );
			holdbtn = false;
		}
		
		else
		{
			// Request payload order: floor, category, false, false, team index. NotEnoughTowerDlg
			// sends the same list with true in third place.
			List< object > senddatalist = new List< object >();
			senddatalist.Add( CurentFloor );
			senddatalist.Add( (int)CurrentCategory );
			senddatalist.Add( false);
			senddatalist.Add( false );

			senddatalist.Add( _uiController.GetEnterLobby.usingTeamIdx );

			NetworkCS.instance.Connect( PacketType.ReadyTowerRushCombatRequestParameter, senddatalist, EnterTowerDlg );
		}
			
	}
	
	
	/// <summary>
	/// Called when the gem popup is confirmed. With cash below the floor's gem price it offers the
	/// store; otherwise it sends the request through NotEnoughTowerDlg.
	/// </summary>
	private void OfflineCheckDlg()
	{
		ServerCommon.DataTables.TowerFloorDesc selecTowerFloorDesc = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)CurrentCategory ).Find(row => row.twfloor.Equals( CurentFloor ));

		if ( _uiController._FinaceObject._Finance.cash < selecTowerFloorDesc.gem )
		{
			PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Get("arenaReady",13), _uiController._FinaceObject.GoStoreDia );
			
		}
		else
		{
			NotEnoughTowerDlg();
		}
	}
	/// <summary>
	/// Network callback: it only stores the parsed reply and raises the flag, and the rest of the
	/// work happens in ReadyTowerRushCombatUpdate from Update.
	/// </summary>
	private void EnterTowerDlg( ref string obj )
	{
		TowerData = JsonConvert.DeserializeObject< ReadyTowerRushCombatResultParameter >( obj );
		
		bReadyTowerRushCombat = true;
	}
	
	/// <summary>
	/// Specific error codes are checked before the general CheckNetworkError. A ticket shortage
	/// offers the gem price again, a gem shortage offers the store, and any other error just
	/// releases holdbtn. On success, the reply fills dungeon, player and pet data, the game type is
	/// set, the remembered tower is cleared and the reply's map is loaded.
	/// </summary>
	private void ReadyTowerRushCombatUpdate()
	{
		if ( bReadyTowerRushCombat )
		{
			// Clearing the flag first makes each reply handled once.
			bReadyTowerRushCombat = false;
			if ( NetworkCS.ResultValue == ( int )ServerCommon.ErrorCode.NotEnoughTowerTicket )
			{
				ServerCommon.DataTables.TowerFloorDesc selecTowerFloorDesc = TableManagerCS.instance.TowerWorldTable.GetFloorList( (int)CurrentCategory ).Find(row => row.twfloor.Equals( CurentFloor ));

				PopupManager.instance.MakePopup( PopupType.OKCLR, String.Format( SSLocalization.Get("towerReady",39), selecTowerFloorDesc.gem ),  NotEnoughTowerDlg );

				holdbtn = false;
			}
			else if ( NetworkCS.ResultValue == ( int )ServerCommon.ErrorCode.NotEnoughGem )
			{
				string m = SSLocalization.Get("arenaReady",13);
				PopupManager.instance.MakePopup( PopupType.OKCLR, m, _uiController._FinaceObject.GoStoreDia );
				
				holdbtn = false;
			}
			else if ( NetworkCS.CheckNetworkError() )
			{
				ManagerCS.instance.Recv_TowerRushDungeonInfo(TowerData);
				ManagerCS.instance.Recv_TowerRushPlayerDataInfo(TowerData);
				ManagerCS.instance.Recv_TowerRushPetDataInfo(TowerData);
				
				ManagerCS.instance.InitInGameSetting( GAME_TYPE.TOWERRUSH_GAME_TYPE );
				ManagerCS.instance.SelectedTower = -1;
				StartCoroutine( ManagerCS.instance.CorutineLoadLevel( TowerData.mapresname ) );
			}
			else
			{
				holdbtn = false;
			}
		}
		
	}

	/// <summary>
	/// Sets holdbtn itself because it is reached from a popup after holdbtn has already been
	/// released.
	/// </summary>
	private void NotEnoughTowerDlg()
	{
		holdbtn = true;
		List< object > senddatalist = new List< object >();
		senddatalist.Add( CurentFloor );
		senddatalist.Add( ( int )CurrentCategory );
		senddatalist.Add(true );
		senddatalist.Add( false );

		senddatalist.Add( _uiController.GetEnterLobby.usingTeamIdx );

		NetworkCS.instance.Connect( PacketType.ReadyTowerRushCombatRequestParameter, senddatalist, EnterTowerDlg );
	}

	/// <summary>
	/// Requests a hero summon from the collected pieces of CurrentCategory. Every piece in the
	/// category's table must be owned: 9 owned of 10 shows the not-collected popup. A full hero
	/// list offers team management instead. The payload is the category followed by the owned
	/// ItemArticle list.
	/// </summary>
	public void GetBossBtn()
	{
		List<object> senddatalist = new List<object>();

		senddatalist.Add( ( int ) CurrentCategory );
		List< ServerCommon.DataTables.TowerHeroPieceDesc > piecelist = TableManagerCS.instance.TowerWorldTable.GetTowerHeroPiceList( ( int ) CurrentCategory );
		List< ItemArticle > usingpieceidxlist = new List<ItemArticle>();
		
		foreach( ServerCommon.DataTables.TowerHeroPieceDesc row in piecelist )
		{
			ItemArticle tempItemArticle = _uiController.EnterTowerRushWorldResult.piecelist.Find(pieces => pieces.idx.Equals( row.pieceid ));
			if( tempItemArticle != null )
			{
				usingpieceidxlist.Add( tempItemArticle );
			}
		}
		
		Debug.Log( "piececount : " + piecelist.Count.ToString() );
		Debug.Log( "piecelistcount : " + usingpieceidxlist.Count.ToString() );

		if ( piecelist.Count > usingpieceidxlist.Count ) //조각이 모이지 않았을경우.
		{
			PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Get("towerReady",40));
			return;
		}

		if( _uiController.GetHeroList.heroes.Count >= _uiController.GetHeroList.heroMaxCapacity ) // 히어로 보유 공간 충분하지 않을경우.
		{
			PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Get("Mail",19), _uiController._FinaceObject.GoTeamManagement );
			return;
		}
		
		senddatalist.Add( usingpieceidxlist );
		NetworkCS.instance.Connect( PacketType.SummonTowerHeroRequestParameter, senddatalist, SummonTowerHeroDlg );
	}
	
	/// <summary>
	/// Network callback: stores the summon reply and raises the flag that SummonTowerHeroUpdate
	/// consumes from Update.
	/// </summary>
	private void SummonTowerHeroDlg ( ref string obj )
	{
		SummonTowerHeroResult = JsonConvert.DeserializeObject< SummonTowerHeroResultParameter >( obj );
		bSummonTowerHero      = true;
	}
	/// <summary>
	/// On success the effect sequence starts and the reply's added hero is passed to the
	/// UIController's GetHero.
	/// </summary>
	private void SummonTowerHeroUpdate()
	{
		if ( bSummonTowerHero )
		{
			bSummonTowerHero = false;
			if ( NetworkCS.CheckNetworkError() )
			{
				PlaySummonEffect();
				_uiController.GetHero(SummonTowerHeroResult.addhero);
			}
		}
		
	}
	/// <summary>
	/// Deactivating and then reactivating the board effect restarts it. The left board then bounces
	/// to the origin over 1.75 seconds, and Summon runs when that tween finishes.
	/// </summary>
	private void PlaySummonEffect()
	{
		PieceBoardRight.SetActive( false );
		
		PieceBoardEffect.gameObject.SetActive( false );
		PieceBoardEffect.gameObject.SetActive( true );
		
		TweenPosition tp = TweenPosition.Begin( PieceBoardLeft , 1.75f , new Vector3( 0, 0 , 0 ) );
		tp.method = UITweener.Method.BounceIn;
		tp.AddOnFinished(new	EventDelegate(Summon));
	}
	/// <summary>
	/// Shows the summoned hero's model, a star sprite named from its grade plus _star, and its
	/// name, all from the reply's heroidx. It then continues in SummonAni1 with no delay.
	/// </summary>
	private void Summon()
	{
		int idx = SummonTowerHeroResult.heroidx;
		
		SummonMonsterView.gameObject.SetActive( true );
		SummonMonsterView.MakeModel( idx , 0 , 0 );
		SummonStar.spriteName = TableManagerCS.instance.HeroTable.GetGrade( idx ) + "_star";
		SummonStar.MakePixelPerfect();
		SummonName.text = TableManagerCS.instance.HeroTable.GetHeroName( idx );
		
		StartCoroutine( SummonAni1( .0f ) );
	}

	/// <summary>
	/// Announces the hero through the chat server, shows the stars, stops the board effect and
	/// checks mission notices.
	/// </summary>
	private IEnumerator SummonAni1( float sec )
	{
		yield return new WaitForSeconds( sec );
		NetworkCS.ChatServer.BroadCastGetHeroByTowerHero(SummonTowerHeroResult.heroidx);
		SummonStar.gameObject.SetActive( true );
		PieceBoardEffect.gameObject.SetActive( false );
		ManagerCS.instance.MissionNoticePopup();
	}
	/// <summary>
	/// Reads the friend record stored on the clicked list entry and keeps it in TowerRushFriendDesc
	/// for the visit and clover actions. The present block is shown when bCanGiveClover is false.
	/// </summary>
	public void OpenFriend()
	{
		TowerRushFriendDesc = UIEventTrigger.current.GetComponent<TowerFriendList>().iconData;
		FriendName.text = TowerRushFriendDesc.nickname ;
		string iconname = ManagerCS.instance.GetHeroCostumeIcon( TowerRushFriendDesc.avataridx , TowerRushFriendDesc.leaderHero_cosidx, 0 );
		FriendPic.LoadImageToAsset( ManagerCS.instance.Asset_Datas[(int)AssetBundleEnum.ICON] ,iconname );
		FrienPicBack.color = DefineClass.getHeroBackColor( TableManagerCS.instance.HeroTable.GetGrade( TowerRushFriendDesc.avataridx ) );
		FriendPresentBlock.SetActive( !TowerRushFriendDesc.bCanGiveClover );
		FriendPopup.SetActive( true );
	}
	
	public void CloseFriend()
	{
		FriendPopup.SetActive( false );
	}

	/// <summary>
	/// Asks for confirmation using the friend's nickname; VisitDlg runs on OK.
	/// </summary>
	public void VisitFriend()
	{
		string text = TowerRushFriendDesc.nickname;
    
		string m = String.Format( SSLocalization.Get("towerReady",51) , text );
		PopupManager.instance.MakePopup( PopupType.OKCLR, m, VisitDlg );
	}
	
	
	/// <summary>
	/// Requests the friend's lobby by account index, with false as the second value. VisitNetDlg
	/// stores the reply on the UIController, and VisitUpdate applies the friend's costumes before
	/// opening FriendLobby.
	/// </summary>
	private void VisitDlg()
	{
		List< object > senddatalist = new List<object>();
		senddatalist.Add( TowerRushFriendDesc.accidx );
		senddatalist.Add( false );
		
		NetworkCS.instance.Connect( PacketType.GetPlayerLobbyInfoRequestParameter, senddatalist, VisitNetDlg );
	}

	/// <summary>
	/// Network callback: stores the lobby reply and raises bVisit for VisitUpdate.
	/// </summary>
	private void VisitNetDlg( ref string p )
	{
		_uiController.GetPlayerLobbyInfo = JsonConvert.DeserializeObject< GetPlayerLobbyInfoResultParameter >( p );
		
		bVisit = true;
	}

	private void VisitUpdate()
	{
		if ( bVisit )
		{
			bVisit = false;
			if ( NetworkCS.CheckNetworkError() )
			{
				ManagerCS.instance.SetFriendCostumeArticle( _uiController.GetPlayerLobbyInfo.costumeList );
				_uiController.ChangeUI2( UIState.FriendLobby, false );
			}
		}
	}

	/// <summary>
	/// Sends a clover to the chosen friend using their account index and friend category;
	/// SendCloverDlg receives the reply.
	/// </summary>
	public void PresentFriend()
	{
		List<object> senddatalist = new List<object>();
		senddatalist.Add( TowerRushFriendDesc.accidx );
		senddatalist.Add( TowerRushFriendDesc.friendcate );
		
		NetworkCS.instance.Connect( PacketType.GiveCloverToFriendRequestParameter, senddatalist, SendCloverDlg );
	}
	
	private void SendCloverDlg( ref string p )
	{
		GiveCloverToFriend = JsonConvert.DeserializeObject< GiveCloverToFriendResultParameter >( p );
		bSendClover = true;
	}

	/// <summary>
	/// On success, the friend in the gather list for the current category and CurentFloor whose
	/// account index matches the reply is marked as unable to receive another clover. Reopening
	/// that friend's popup therefore keeps the present block shown.
	/// </summary>
	private void SendCloverUpdate()
	{
		if ( bSendClover )
		{
			bSendClover = false;
			if ( NetworkCS.CheckNetworkError() )
			{
				_uiController.EnterTowerRushWorldResult.GatherList((int)CurrentCategory,CurentFloor).Find(row => row.accidx.Equals( GiveCloverToFriend.accidx )).bCanGiveClover = false;
				FriendPresentBlock.SetActive( true );
			}
		}
	}
	
	public void PieceOpenBtn()
	{
		PiecePanel.SetActive( true );
	}

	public void PieceCloseBtn()
	{
		PiecePanel.SetActive( false );
	}
	
}
