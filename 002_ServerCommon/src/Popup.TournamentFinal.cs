/*
 * Fills the shared Popup component for four screens: an arena tournament result board, two pet
 * limit-break notices and an equipment item detail view. Each setter writes into widget arrays the
 * prefab supplies (SetItemPos, SubText, ItemToolTips and others), using SetItemPos slots
 * differently per screen. The tournament and equipment setters place the popup in depth from the
 * number of open popups, drop small popups, register this one in PopupManager.CurrentPops and
 * re-sort cameras; the pet setters do not touch PopupManager here. The tournament board then keeps
 * its own view state inside a click handler that swaps between the current season and earlier
 * seasons.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.DataTables.Pets;
using ServerCommon.Pets;

public partial class Popup : MonoBehaviour
{
	/// <summary>
	/// Builds the current season into SetItemPos[0] (podium for ranks 1 to 3) and SetItemPos[1]
	/// (scroll list for lower ranks), each earlier season into the PrevRoundResult child of
	/// SetItemPos[i], and uses SetItemPos[2] as the panel shown when there is no current season.
	/// The record button handler later switches between these; it treats only slots 0 and 1 as
	/// record columns.
	/// </summary>
	public void SetArenaTourmentFinalResultPopup( List<ServerCommon.ArenaTournament.ArenaTournamentSeasonHistory> PrevHistory, ServerCommon.ArenaTournament.ArenaTournamentSeasonHistory CurHistory, int CurSeasonNum )
	{
		// Depth is taken before this popup is registered: with two popups already open the z
		// becomes (2 + 1) * -5 = -15, one step of 5 beyond the previous popup.
		transform.position = new Vector3( transform.position.x, transform.position.y, (PopupManager.CurrentPops.Count + 1) * -5);

		// Both button callbacks are cleared; the only interaction this popup wires is the record
		// button handler added at the end.
		Btn1Dlg = null;
		Btn2Dlg = null;

		PopupManager.instance.RemoveSmallPops();

		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.BeforePopupHoldSortCamera();

		UIButton ViewBtn			= transform.FindChild("Camera/Anchor/Panel/board/record_btn").GetComponent<UIButton>();
		UILabel subtitlelb			= transform.FindChild("Camera/Anchor/Panel/board/subtitle").GetComponent<UILabel>();

		// The round prefab is a group heading with its own Grid child; basic-info rows are added
		// under that Grid, one per player.
		GameObject PrevListRoundItemPrefab	= (GameObject)Resmanager.Load( "UI/ListItem/New_ArenaTournamentRoundLabelList", "prefab" );
		GameObject PrevListOtherItemPrefab	= (GameObject)Resmanager.Load( "UI/ListItem/New_ArenaTournamentBasicInfoLabelList", "prefab" );

		// ListOtherItem holds the heading of the rank group being filled, so consecutive players
		// with the same rank share it.
		GameObject ListOtherItem			= null;
		GameObject ListPrevInfoItem			= null;
		

		
		subtitlelb.text = SSLocalization.Format("Arena", 304, CurSeasonNum);

		// True while the current season is on screen; the click closure captures this local and
		// flips it on each press.
		bool bNowResult						= true;
		ViewBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 302);

		if( CurHistory == null )
			SetItemPos[2].SetActive( true );
		else //CurHistory is not null
		{
			// Sorts in place, so the caller's list is reordered. Ascending rank keeps equal ranks
			// adjacent, which the group-heading logic below relies on when it compares each player
			// with the one before.
			CurHistory.playerlist.Sort(delegate(ServerCommon.ArenaTournament.ArenaTournamentSeasonPlayerInfo a, ServerCommon.ArenaTournament.ArenaTournamentSeasonPlayerInfo b)
			{
				if( a.rank < b.rank )
					return -1;
				else if( a.rank > b.rank )
					return 1;

				return a.rank.CompareTo(b.rank);
			});

			SetItemPos[0].transform.FindChild("CurRoundResult").gameObject.SetActive( true );
			SetItemPos[1].transform.FindChild("CurRoundResult").gameObject.SetActive( true );

			// Vertical layout counters: each player row takes 28 units and each heading 56.
			int ListOtherItemCnt			= 0;
			int ListRoundItemCnt			= 0;

			///////////////////////////////////////////////////
			//TopRank Setting
			for( int n = 1; n < 4; n++ )
			{
				// All three podium places start in the empty state, so a place no player fills
				// keeps showing the placeholder children.
				Transform usertf		= SetItemPos[0].transform.FindChild(string.Format("CurRoundResult/Grid/{0}/user", n));

				usertf.FindChild("icon").gameObject.SetActive(false);
				usertf.FindChild("flag").gameObject.SetActive(false);
				usertf.FindChild("level").gameObject.SetActive(false);
				usertf.FindChild("nickname").gameObject.SetActive(false);
				usertf.FindChild("un").gameObject.SetActive(true);
				usertf.FindChild("invalidity").gameObject.SetActive(true);
			}
			///////////////////////////////////////////////////
			///////////////////////////////////////////////////
			//Cur Setting
			for( int n = 0; n < CurHistory.playerlist.Count; n++ )
			{
				// A rank below 4 selects the podium child whose name is that rank number and
				// switches it from placeholder to filled.
				if( CurHistory.playerlist[n].rank < 4 )
				{
					Transform usertf		= SetItemPos[0].transform.FindChild(string.Format("CurRoundResult/Grid/{0}/user", CurHistory.playerlist[n].rank));

					usertf.FindChild("icon").gameObject.SetActive(true);
					usertf.FindChild("flag").gameObject.SetActive(true);
					usertf.FindChild("level").gameObject.SetActive(true);
					usertf.FindChild("nickname").gameObject.SetActive(true);
					usertf.FindChild("un").gameObject.SetActive(false);
					usertf.FindChild("invalidity").gameObject.SetActive(false);

					// The icon frame colour comes from the grade of the player's leader hero; the
					// picture is that hero's costume icon.
					int nHeroGrade			= TableManagerCS.instance.HeroTable.FindHeroBase( CurHistory.playerlist[n].leader_hidx).grade;
					usertf.FindChild("icon").GetComponent<UISprite>().color = DefineClass.getHeroBackColor( nHeroGrade );
					
					string strIconName = ManagerCS.instance.GetHeroCostumeIcon( CurHistory.playerlist[n].leader_hidx, CurHistory.playerlist[n].leader_costidx, 0);
					usertf.FindChild("icon/Texture").GetComponent<UITexture>().mainTexture		= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, strIconName);

					UITexture MyCountryFlag			= usertf.FindChild("flag").GetComponent<UITexture>();
					UITexture CashItemFlag			= usertf.FindChild("flag/flag").GetComponent<UITexture>();

					// The same country flag is fetched into two textures, the flag and its nested
					// flag child; the coroutines run on ManagerCS, not on this popup.
					ManagerCS.instance.StartCoroutine( ManagerCS.instance.GetCountryFlag( CurHistory.playerlist[n].contrycode, MyCountryFlag ) );
					ManagerCS.instance.StartCoroutine( ManagerCS.instance.GetCountryFlag( CurHistory.playerlist[n].contrycode, CashItemFlag ) );

					usertf.FindChild("level").GetComponent<UILabel>().text		= SSLocalization.Format("Arena", 148, CurHistory.playerlist[n].userlv);
					usertf.FindChild("nickname").GetComponent<UILabel>().text	= CurHistory.playerlist[n].nickname;
				}
				else
				{
					///////////////////////////////////////////////////////////////////
					//리스트 생성
					if( n == 0 )
					{
						// Reached only when the first sorted player already has rank 4 or more;
						// otherwise headings are made when the rank changes from the previous
						// player.
						ListOtherItem				= NGUITools.AddChild( SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View/Grid").gameObject, PrevListRoundItemPrefab);
						// The offset stacks everything placed so far: after one heading and two
						// rows the next heading sits 2 * 28 + 1 * 56 = 112 units lower.
						ListOtherItem.transform.localPosition	= new Vector3(ListOtherItem.transform.localPosition.x, ListOtherItem.transform.localPosition.y - ((ListOtherItemCnt) * 28) - (ListRoundItemCnt * 56) , ListOtherItem.transform.localPosition.z );
						ListRoundItemCnt++;
					}
					else if( n > 0 && CurHistory.playerlist[n].rank != CurHistory.playerlist[n-1].rank )
					{
						// Example with ranks 1,2,3,4,4,5: index 3 (rank 4) differs from rank 3 and
						// gets a heading, index 4 reuses it, index 5 (rank 5) opens a new one.
						ListOtherItem				= NGUITools.AddChild( SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View/Grid").gameObject, PrevListRoundItemPrefab);
						ListOtherItem.transform.localPosition	= new Vector3(ListOtherItem.transform.localPosition.x, ListOtherItem.transform.localPosition.y - ((ListOtherItemCnt) * 28) - (ListRoundItemCnt * 56) , ListOtherItem.transform.localPosition.z );
						ListRoundItemCnt++;
					}

					// Maps rank to a heading offset: rank 7 gives 205, rank 6 gives 206, rank 5
					// gives 207, rank 4 gives 208. Any other rank keeps i at 0 and uses the rank-7
					// key.
					int i	= 0;
					switch( CurHistory.playerlist[n].rank )
					{
					case 7:
						i	= 0;
						break;
					case 6:
						i	= 1;
						break;
					case 5:
						i	= 2;
						break;
					case 4:
						i	= 3;
						break;
					}

					if( ListOtherItem != null )
					{
						// The heading text is rewritten for every player of the group with the
						// same value.
						ListOtherItem.GetComponent<UILabel>().text			= string.Format("[{0}]", SSLocalization.Format("Arena", 205 + i));

						Transform Arenaparent								= ListOtherItem.transform.FindChild("Grid").gameObject.transform;
						
						// The row goes under the heading's own Grid, and Reposition then relays
						// that grid so rows of one group stack inside their heading.
						ListPrevInfoItem									= NGUITools.AddChild( Arenaparent.gameObject, PrevListOtherItemPrefab);
						
						if( ListPrevInfoItem != null )
						{
							ListPrevInfoItem.transform.FindChild("level").GetComponent<UILabel>().text		= SSLocalization.Format("Arena", 148, CurHistory.playerlist[n].userlv);
							ListPrevInfoItem.transform.FindChild("nickname").GetComponent<UILabel>().text	= CurHistory.playerlist[n].nickname;

							ListOtherItemCnt++;
						}

						Arenaparent.GetComponent<UIGrid>().Reposition();
					}
				}
			}

			// Compares the visible height of the scroll panel with the total content height, e.g.
			// three headings and five rows give 5 * 28 + 3 * 56 = 308.
			float TableParentSize	= SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View").GetComponent<UIPanel>().GetViewSize().y;
			float ItemListCnt		= (ListOtherItemCnt * 28.0f) + (ListRoundItemCnt * 56.0f);

			if( TableParentSize < ItemListCnt )
			{
				// The collider is centred half the content height below the grid: with the grid at
				// y 0 and 308 of content the centre y becomes -154.
				Vector3 center					=  SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View").GetComponent<BoxCollider>().center;
				center.y						= -(ItemListCnt * 0.5f) + SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View/Grid").localPosition.y;
				SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View").GetComponent<BoxCollider>().center	= center;

				Vector3 size					= SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View").GetComponent<BoxCollider>().size;
				// The collider height is set to the negated content height.
				size.y							= -ItemListCnt;
				SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View").GetComponent<BoxCollider>().size	= size;
			}
			else
			{
				// When everything fits, the scroll view's collider is switched off, so it takes no
				// input.
				SetItemPos[1].transform.FindChild("CurRoundResult/Scroll View").GetComponent<BoxCollider>().enabled = false;
			}
		}
		///////////////////////////////////////////////////
		///////////////////////////////////////////////////
		//Prev Setting
		Transform GridParent					= null;

		// Earlier seasons are sorted ascending by season number, so the oldest goes to slot 0.
		// Their panels are filled now but stay hidden until the record button is pressed.
		if( PrevHistory != null )
		{
			PrevHistory.Sort(delegate(ServerCommon.ArenaTournament.ArenaTournamentSeasonHistory a, ServerCommon.ArenaTournament.ArenaTournamentSeasonHistory b)
			{
				if( a.seasonno < b.seasonno )
					return -1;
				else if( a.seasonno > b.seasonno )
					return 1;
				
				return a.seasonno.CompareTo(b.seasonno);
			});

			for( int i = 0; i < PrevHistory.Count; i++ )
			{
				GridParent							= SetItemPos[i].transform.FindChild("PrevRoundResult/Grid").transform;

				// The column title shows that season's number.
				SetItemPos[i].transform.FindChild("PrevRoundResult/Label").GetComponent<UILabel>().text		= SSLocalization.Format("Arena", 305, PrevHistory[i].seasonno);

				// Sorted in place by rank, as for the current season.
				PrevHistory[i].playerlist.Sort(delegate(ServerCommon.ArenaTournament.ArenaTournamentSeasonPlayerInfo a, ServerCommon.ArenaTournament.ArenaTournamentSeasonPlayerInfo b)
				{
					if( a.rank < b.rank )
						return -1;
					else if( a.rank > b.rank )
						return 1;
					
					return a.rank.CompareTo(b.rank);
				});


				// Podium places of this column are reset to the placeholder state before filling,
				// as for the current season.
				for( int n = 1; n < 4; n++ )
				{
					Transform usertf		= SetItemPos[i].transform.FindChild(string.Format("PrevRoundResult/Grid/{0}/user", n));
					
					usertf.FindChild("icon").gameObject.SetActive(false);
					usertf.FindChild("flag").gameObject.SetActive(false);
					usertf.FindChild("level").gameObject.SetActive(false);
					usertf.FindChild("nickname").gameObject.SetActive(false);
					usertf.FindChild("un").gameObject.SetActive(true);
					usertf.FindChild("invalidity").gameObject.SetActive(true);
				}

				if( PrevHistory[i].playerlist.Count > 0 )
				{
					for( int n = 0; n < PrevHistory[i].playerlist.Count; n++ )
					{
						// Unlike the current season, every player here goes to the podium child
						// named by its rank; there is no list for lower ranks.
						Transform usertf		= GridParent.FindChild(string.Format("{0}/user", PrevHistory[i].playerlist[n].rank));
						
						usertf.FindChild("icon").gameObject.SetActive(true);
						usertf.FindChild("flag").gameObject.SetActive(true);
						usertf.FindChild("level").gameObject.SetActive(true);
						usertf.FindChild("nickname").gameObject.SetActive(true);
						usertf.FindChild("un").gameObject.SetActive(false);
						usertf.FindChild("invalidity").gameObject.SetActive(false);

						int nHeroGrade			= TableManagerCS.instance.HeroTable.FindHeroBase( PrevHistory[i].playerlist[n].leader_hidx).grade;
						usertf.FindChild("icon").GetComponent<UISprite>().color						= DefineClass.getHeroBackColor( nHeroGrade );
						
						string strIconName = ManagerCS.instance.GetHeroCostumeIcon( PrevHistory[i].playerlist[n].leader_hidx, PrevHistory[i].playerlist[n].leader_costidx, 0 );
						usertf.FindChild("icon/Texture").GetComponent<UITexture>().mainTexture		= Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, strIconName);
						
						UITexture MyCountryFlag			= usertf.FindChild("flag").GetComponent<UITexture>();
						UITexture CashItemFlag			= usertf.FindChild("flag/flag").GetComponent<UITexture>();
						
						ManagerCS.instance.StartCoroutine( ManagerCS.instance.GetCountryFlag( PrevHistory[i].playerlist[n].contrycode, MyCountryFlag ) );
						ManagerCS.instance.StartCoroutine( ManagerCS.instance.GetCountryFlag( PrevHistory[i].playerlist[n].contrycode, CashItemFlag ) );

						usertf.FindChild("level").GetComponent<UILabel>().text		= SSLocalization.Format("Arena", 148, PrevHistory[i].playerlist[n].userlv);
						usertf.FindChild("nickname").GetComponent<UILabel>().text	= PrevHistory[i].playerlist[n].nickname;
					}
				}
			}
		}
		///////////////////////////////////////////////////

		EventDelegate.Add( ViewBtn.onClick, delegate()
		{
			// Pressing while the current season is shown switches to the record view; pressing
			// again returns, and bNowResult flips at the end either way.
			if( bNowResult == true )
			{
				// Without any earlier-season list both columns show no_record and the no-current
				// panel is hidden too.
				if( PrevHistory == null )
				{
					for( int n = 0; n < 2; ++n )
					{
						SetItemPos[n].transform.FindChild("CurRoundResult").gameObject.SetActive( false );
						SetItemPos[n].transform.FindChild("PrevRoundResult").gameObject.SetActive( false );
						SetItemPos[n].transform.FindChild("no_record").gameObject.SetActive( true );
					}

					SetItemPos[2].gameObject.SetActive( false );
				}
				else
				{
					if( PrevHistory.Count <= 0 )
					{
						for( int n = 0; n < 2; ++n )
						{
							SetItemPos[n].transform.FindChild("no_record").gameObject.SetActive( true );
							SetItemPos[n].transform.FindChild("CurRoundResult").gameObject.SetActive( false );
							SetItemPos[n].transform.FindChild("PrevRoundResult").gameObject.SetActive( false );
						}
						
						SetItemPos[2].gameObject.SetActive( false );
					}
					else
					{
						// With records, the current panels are hidden and one column per earlier
						// season is shown; with a single earlier season, column 1 shows no_record
						// instead.
						for( int n = 0; n < 2; ++n )
						{
							SetItemPos[n].transform.FindChild("CurRoundResult").gameObject.SetActive( false );
						}
							
						for( int i = 0; i < PrevHistory.Count; ++i )
						{
							SetItemPos[i].transform.FindChild("PrevRoundResult").gameObject.SetActive( true );
							SetItemPos[i].transform.FindChild("no_record").gameObject.SetActive( false );
						}
						
						if( PrevHistory.Count < 2 )
						{
							SetItemPos[1].transform.FindChild("no_record").gameObject.SetActive( true );
						}

						SetItemPos[2].gameObject.SetActive( false );
					}
				}

				ViewBtn.transform.FindChild("Label").GetComponent<UILabel>().text 		= SSLocalization.Format("Arena", 303);
			}
			else
			{
				// Back to the current view: a null current season shows only the SetItemPos[2]
				// panel, otherwise both current panels return.
				if( CurHistory == null )
				{
					for( int n = 0; n < 2; ++n )
					{
						SetItemPos[n].transform.FindChild("CurRoundResult").gameObject.SetActive( false );
						SetItemPos[n].transform.FindChild("PrevRoundResult").gameObject.SetActive( false );
						SetItemPos[n].transform.FindChild("no_record").gameObject.SetActive( false );
					}
					
					SetItemPos[2].gameObject.SetActive( true );
				}
				else
				{
					for( int n = 0; n < 2; ++n )
					{
						SetItemPos[n].transform.FindChild("CurRoundResult").gameObject.SetActive( true );
						SetItemPos[n].transform.FindChild("PrevRoundResult").gameObject.SetActive( false );
						SetItemPos[n].transform.FindChild("no_record").gameObject.SetActive( false );
					}

					SetItemPos[2].gameObject.SetActive( false );
				}

				ViewBtn.transform.FindChild("Label").GetComponent<UILabel>().text 		= SSLocalization.Format("Arena", 302);
			}

			bNowResult									= !bNowResult;
			
			return;
		});
	}	

	/// <summary>
	/// Announces a raised pet level cap: OK runs PressOKBtn, a sound effect plays, and the texts
	/// show the reached stage and the companion's new maximum level.
	/// </summary>
	public void SetPetLimitUpPopup( int _nUpLimitStage, PetCompanion _companion )
	{
		Btn2Dlg = new delegatePopupMessage(PressOKBtn);

		SoundPlay.instance.Play(95, SOUND_TYPE.EFFECT_TYPE);

		SubText[0].text = SSLocalization.Format("heroUpgrade", 55, _nUpLimitStage ); //Lv.20 관계돌파
		SubText[1].text = SSLocalization.Format("heroUpgrade", 54, _companion.maxlv );
		
		// The glow object under the level text is switched on.
		GameObject EyeRayObj = SubText[1].transform.FindChild("e_ray").gameObject;
		
		if( EyeRayObj != null )
		{
			EyeRayObj.SetActive(true);
		}
		
		// The pet icon is scaled to 0.8 with its collider off; NGUI then treats the button as
		// disabled, and a white disabled colour keeps it untinted.
		GameObject heroicon		= NGUITools.AddChild( SetItemPos[0], (GameObject)ManagerCS.instance.IconHero);
		heroicon.GetComponent<NewIconManage>().SetPet( _companion, 0.8f );
		heroicon.GetComponent<NewIconManage>().SetState( IconState.None );
		heroicon.GetComponent<BoxCollider>().enabled	= false;
		heroicon.GetComponent<UIButton>().disabledColor	= Color.white;
	}

	/// <summary>
	/// Previews a limit break: current and next stage, current and next maximum level, the cost,
	/// and a before and after pet icon.
	/// </summary>
	public void SetPetPreLimitUPPopup( int _nFirstInLimitStage, int _nUpLimitStage, PetCompanion _companion, RewardType _valueType, int _value )
	{
		// Every text is blanked first, so slots this method does not set stay empty.
		for( int i = 0; i < SubText.Length; i++ )
			SubText[i].text = string.Empty;

		ServerCommon.DataTables.Pets.PetLimitBreakTable.LevelInfo petbreakinfo = null;

		// Picks table entry _nUpLimitStage - 1, e.g. stage 3 reads lvinfo[2]. The stage must lie
		// between 1 and the table count; otherwise petbreakinfo stays null and the reads of
		// upmaxlv below throw.
		for( int i = 0; i < TableManagerCS.instance.PetLimitBreakTable.lvinfo.Count; i++ )
		{
			if( i == _nUpLimitStage - 1 )
			{
				petbreakinfo	= TableManagerCS.instance.PetLimitBreakTable.lvinfo[i];
				break;
			}
		}

		SubText[0].text = SSLocalization.Format("heroUpgrade", 53, _nFirstInLimitStage ); //Lv.20 관계돌파
		SubText[1].text = SSLocalization.Format("heroUpgrade", 53, _nUpLimitStage );
		SubText[2].text = SSLocalization.Format("heroUpgrade", 54, _companion.maxlv );

		SubText[3].text = SSLocalization.Format("heroUpgrade", 54, petbreakinfo.upmaxlv );

		SubText[4].text = _value.ToString();
		// The last line shows the overall pet level limit from GameConstraints.
		SubText[5].text = SSLocalization.Format("heroUpgrade", 59, GameConstraints.Pet_LimitMaxLevel );

		// The cost icon follows the reward type; its amount is the plain number in SubText[4].
		ItemTopTipsArrow[0].spriteName							= TableManagerCS.instance.FindIconName( _valueType );

		GameObject heroicon		= NGUITools.AddChild( SetItemPos[0], (GameObject)ManagerCS.instance.IconHero);
		heroicon.GetComponent<NewIconManage>().SetPet( _companion, 0.8f );
		heroicon.GetComponent<NewIconManage>().SetState( IconState.None );
		heroicon.GetComponent<BoxCollider>().enabled	= false;
		heroicon.GetComponent<UIButton>().disabledColor	= Color.white;

		// A temporary companion shows the pet after the break: level and maximum both set to the
		// new cap, with idx and entStep copied so the icon depicts the same pet.
		PetCompanion tmpCompanion		= new PetCompanion();

		tmpCompanion.lv						= petbreakinfo.upmaxlv;
		tmpCompanion.maxlv					= petbreakinfo.upmaxlv;
		tmpCompanion.idx					= _companion.idx;
		tmpCompanion.entStep				= _companion.entStep;

		GameObject SecondHeroicon			= NGUITools.AddChild( SetItemPos[1], (GameObject)ManagerCS.instance.IconHero);
		SecondHeroicon.GetComponent<NewIconManage>().SetPet( tmpCompanion, 0.8f );
		SecondHeroicon.GetComponent<NewIconManage>().SetState( IconState.None );
		SecondHeroicon.GetComponent<BoxCollider>().enabled	= false;
		SecondHeroicon.GetComponent<UIButton>().disabledColor	= Color.white;

		// The discount tooltip under the popup frame is passed false.
		ManagerCS.instance.SetDiscountEventTooltip( transform.FindChild("Camera/Anchor/Panel/Sprite (pop-up-frame)/discount").gameObject, false );
	}

	/// <summary>
	/// Shows an equipment item: a fresh icon, stored item indices and ability row, and the filled
	/// text; then it clears button callbacks, registers the popup and re-sorts cameras.
	/// </summary>
	public void SetMakeEquipItemPopup(ServerCommon.DataTables.EquipItemAbility stat, delegatePopupMessage okdlg, delegatePopupMessage clrdlg, ServerCommon.EquipItemContext equip, bool bAwake = false)
	{
		// Depth is computed from the open-popup count before registration, as in the tournament
		// popup.
		this.transform.position					= new Vector3(this.transform.position.x, this.transform.position.y, (float)((PopupManager.CurrentPops.Count + 1) * -5));
		GameObject icon							= UnityEngine.Object.Instantiate(ManagerCS.instance.IconC) as GameObject;
		// After reparenting, local position and scale are reset so the icon sits at the anchor at
		// unit scale.
		icon.transform.parent					= this.ItemIconPos.transform;
		icon.transform.localPosition			= Vector3.zero;
		icon.transform.localScale				= Vector3.one;
		this.ItemIcon							= icon.GetComponent<IconManage>();
		this.ItemIcon.SetEquipIcon(equip, 0f);
		int idx									= equip.idx;
		this.ItemIdx							= idx;
		this.EquipItemManIdx					= equip.manidx;
		this.ItemAbility						= TableManagerCS.instance.EquipItemTable.FindAbility(idx);
		this.ItemName.text						= TableManagerCS.instance.EquipItemTable.FindAbility(idx).names;
		this.UpdateEquipItemData(idx);
		this.UpdateEquipItemText(this.ItemAbility);

		this.Btn1Dlg		= null;
		this.Btn2Dlg		= null;

		PopupManager.instance.RemoveSmallPops();
		PopupManager.CurrentPops.Add(this);
		PopupManager.instance.SortCamera();
	}

	/// <summary>
	/// Fills the stat lines, item type, awakening option and set section for item idx.
	/// </summary>
	public void UpdateEquipItemData(int idx)
	{
		// The text lines and their option indices are parallel lists matched by position; the
		// prime option is excluded here and placed in slot 4.
		List<string> lineList					= TableManagerCS.instance.EquipItemTable.FindAbility(idx).GetTooltipLinesExceptPrimeOpt(TableManagerCS.instance.EquipItemTable);
		List<int> lineIdxList					= TableManagerCS.instance.EquipItemTable.FindAbility(idx).GetTooltipLinesExceptPrimeOptIdx(TableManagerCS.instance.EquipItemTable);
		// A fresh array of 5 indices: slots 0 to 3 for ordinary lines, slot 4 for the prime
		// option, so at most four ordinary lines fit.
		this.ItemToolTipsIdx					= new int[5];
		for (int i = 0; i < lineList.Count; i++)
		{
			// Each line must contain the '■' separator: the part before it is the label, the part
			// after it the value.
			string[] array						= lineList[i].Split(new char[]
			{
				'■'
			});
			this.ItemToolTips[i].gameObject.SetActive(true);
			this.ItemToolTips[i].text			= array[0];
			this.ItemToolTipsValue[i].gameObject.SetActive(true);
			this.ItemToolTipsValue[i].text		= array[1];
			this.ItemToolTipsIdx[i]				= lineIdxList[i];
		}
		string text								= TableManagerCS.instance.EquipItemTable.FindAbility(idx).GetPrimeOptTooltip(TableManagerCS.instance.EquipItemTable);
		string[] array2							= text.Split(new char[]
		{
			'■'
		});
		this.ItemToolTips[4].gameObject.SetActive(true);
		this.ItemToolTips[4].text				= array2[0];
		this.ItemToolTipsValue[4].gameObject.SetActive(true);
		this.ItemToolTipsValue[4].text			= array2[1];
		// The prime option's index is found by matching the item's prime option name against the
		// option tooltip names.
		this.ItemToolTipsIdx[4]					= TableManagerCS.instance.EquipItemTable.optiontooltip.Find((ServerCommon.DataTables.OptionDesc row) => row.names == TableManagerCS.instance.EquipItemTable.FindAbility(idx).primeOptName).optidx;
		// Indexed by equiptype: 0 gives an empty label, 1 to 3 give popupCS 32 to 34, 4 gives
		// "Error"; e.g. equiptype 2 shows popupCS 33.
		string[] array3							= new string[]
		{
			string.Empty,
			SSLocalization.Format("popupCS", 32),
			SSLocalization.Format("popupCS", 33),
			SSLocalization.Format("popupCS", 34),
			"Error"
		};
		this.Itemtype.text			= array3[(int)TableManagerCS.instance.EquipItemTable.FindAbility(idx).equiptype];
		int itemgrade								= TableManagerCS.instance.EquipItemTable.FindAbility(idx).grade;
		List<int> lastIdxList						= null;
		ServerCommon.DataTables.SetItemEffect effectInfo			= null;
		// Fills lastIdxList and effectInfo by reference; both start null, and each is checked
		// before use below.
		TableManagerCS.instance.SetItemTable.Find(idx, ref lastIdxList, ref effectInfo, TableManagerCS.instance.EquipItemTable);

		// Only grade 7 items show an awakening option in SetItemPos[4]; it is hidden for other
		// grades and when awOptidx is 0.
		if( itemgrade == 7 )
		{
			int optionIdx		= TableManagerCS.instance.EquipItemTable.FindAbility( idx ).awOptidx;

			if( optionIdx == 0 )
			{
				SetItemPos[4].SetActive(false);
			}
			else
			{
				SetItemPos[4].transform.FindChild("name").GetComponent<UILabel>().text	= TableManagerCS.instance.AwakeningEquipOptionTable.explain.Find( (ServerCommon.DataTables.AwakeningEquipOptionTable.ExplainList row) => row.awOptidx == optionIdx ).name;
				SetItemPos[4].transform.FindChild("detail").GetComponent<UILabel>().text	= TableManagerCS.instance.AwakeningEquipOptionTable.GetExplains( optionIdx );
			}
		}
		else
		{
			SetItemPos[4].SetActive(false);
		}

		// The set section is built only while SetItemPos[0] has no children, so a repeated call
		// adds no second set of icons. The loop needs at least three entries in lastIdxList.
		if (lastIdxList != null && this.SetItemPos[0].transform.childCount <= 0)
		{
			this.SetInfo.SetActive(true);
			for (int j = 0; j < 3; j++)
			{
				GameObject itemicon						= NGUITools.AddChild(this.SetItemPos[j], ManagerCS.instance.IconC);
				itemicon.GetComponent<IconManage>().SetEquipIcon(lastIdxList[j], 0f);
			}
			if (itemgrade == 7)
			{
				// For grade 7 items the set's name is written into NeedGrade.
				int setidx								= TableManagerCS.instance.SetItemTable.SetItemIdx(idx);
				NeedGrade.text						= TableManagerCS.instance.SetItemTable.setinfo.Find((ServerCommon.DataTables.SetItemSetInfo row) => row.uidx == setidx).setname;
			}
			if (effectInfo != null)
			{
				List<string> explainLine			= effectInfo.GetTooltipLines(TableManagerCS.instance.EquipItemTable);
				// Each set effect line is split on the same separator into label and value,
				// filling SetItemToolTips slots in order.
				for (int k = 0; k < explainLine.Count; k++)
				{
					string[] tempExplainLine = explainLine[k].Split(new char[]
					{
						'■'
					});
					this.SetItemToolTips[k].gameObject.SetActive(true);
					this.SetItemToolTipsValue[k].gameObject.SetActive(true);
					this.SetItemToolTips[k].text				= tempExplainLine[0];
					this.SetItemToolTipsValue[k].text			= tempExplainLine[1];
				}
			}
		}
	}
}
