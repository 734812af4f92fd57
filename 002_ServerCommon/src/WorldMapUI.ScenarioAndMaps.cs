/*
 * Switches the world map screen between its four scenario maps and drives the sliding bottom bar
 * of scenario buttons. SetScenarioState is the entry point: it stores the chosen state on
 * ManagerCS, hides the other scenarios' objects, clamps a start level, builds the chosen map
 * through its Init or Create call, then shows and positions it and rebuilds the bottom bar and
 * area. Each Init method loads its map and UI prefabs only while the field is null but re-caches
 * child references on every call. Stages and coming-soon markers are created only while the stage
 * container is empty. The bottom bar's state lives in bWorldMapSelect and bOpenSlide, which
 * UpdateBottomTweenPos reads to choose between an instant snap, an open tween and a close tween.
 */
using UnityEngine;

public partial class WorldMapUI : MonoBehaviour
{
	private void SetScenarioState( ScenarioState _state )
	{
		// Stored first because InitBottomBtns and BottomBtnSort later read Scenario_State to find
		// the current button index.
		ManagerCS.instance.Scenario_State = _state;

		// Coming-soon markers and these dimension objects are hidden before any case runs, so
		// switching never leaves the previous state's markers visible.
		AllCommingSoonRemove();
		ContinentDimensionsActiveFalse();
		ArmesDimensionsActiveFalse();

		// canMaxLv caps the start level in every case except ARMES, which uses only its fixed cap.
		int tCanMaxLv = NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv;
		int tStartAreaLv = GetScenarioStartPos();

		switch( ManagerCS.instance.Scenario_State )
		{
		case ScenarioState.ARMES:
			// The other scenarios' objects are created lazily by their Init methods, so each may
			// still be null here; the chosen scenario's own objects are used without a check after
			// its Init or Create call.
			if( ContinentUI != null )
				ContinentUI.SetActive( false );
			if( ContinentMapPanel != null )
				ContinentMapPanel.transform.FindChild( "Floating Continent_1_map" ).gameObject.SetActive( false );
			if( SealUI != null )
				SealUI.SetActive( false );
			if( SealMapPanel != null )
				SealMapPanel.transform.FindChild( "Floating Seal_1_map" ).gameObject.SetActive( false );
			if( ForgottenIslandUI != null )
				ForgottenIslandUI.SetActive( false );
			if( ForgottenIslandMapPanel != null )
				ForgottenIslandMapPanel.transform.FindChild( "ForgottenIsland_1" ).gameObject.SetActive( false );

			AllDimensionsActiveFalse();

			// Only a fixed cap applies here; tCanMaxLv is not consulted for ARMES.
			if( tStartAreaLv > 215 )
				tStartAreaLv = 215;
			CurrentArea = CalcWorldArea( tStartAreaLv );
			CurrentLevel = CalcWorldLevel( tStartAreaLv );

			CreateArmesStage();

			ArmesWorldUI.SetActive( true );
			ArmesMapPanel.transform.FindChild( "worldmap" ).gameObject.SetActive( true );
			// Indexing with CurrentArea - 1 makes CurrentArea a 1-based area number. Moving the
			// panel by the negated marker position brings that area's marker to the panel parent's
			// origin when AreaPos sits at the panel's origin.
			ArmesMapPanel.transform.localPosition = ArmesAreaPos[CurrentArea - 1].transform.localPosition * -1f;

			ArmesLevelbtn.SetActive( true );
			ContinentLevelbtn.SetActive( false );
			SealLevelbtn.SetActive( false );
			ForgottenIslandLevelbtn.SetActive( false );
			
			InitTitleArmes();
			
			break;

		case ScenarioState.CONTINENT:
			if( ArmesMapPanel != null )
				ArmesMapPanel.transform.FindChild( "worldmap" ).gameObject.SetActive( false );
			if( ArmesWorldUI != null )
				ArmesWorldUI.SetActive( false );
			if( SealUI != null )
				SealUI.SetActive( false );
			if( SealMapPanel != null )
				SealMapPanel.transform.FindChild( "Floating Seal_1_map" ).gameObject.SetActive( false );
			if( ForgottenIslandUI != null )
				ForgottenIslandUI.SetActive( false );
			if( ForgottenIslandMapPanel != null )
				ForgottenIslandMapPanel.transform.FindChild( "ForgottenIsland_1" ).gameObject.SetActive( false );

			AllDimensionsActiveFalse();

			// Example: canMaxLv 280 and a start of 300 gives 279, which passes the 295 cap
			// unchanged; a start of 250 is left as is.
			if( tStartAreaLv >= tCanMaxLv )
				tStartAreaLv = tCanMaxLv - 1;
			if( tStartAreaLv > 295 )
				tStartAreaLv = 295;
			// ContinentAreaPos holds four entries, so CurrentArea must come out as 1 to 4 for the
			// clamped level or the positioning below goes out of range.
			CurrentArea = CalcWorldArea( tStartAreaLv );
			CurrentLevel = CalcWorldLevel( tStartAreaLv );

			InitContinentMap();

			ContinentUI.SetActive( true );
			ContinentMapPanel.transform.FindChild( "Floating Continent_1_map" ).gameObject.SetActive( true );
			ContinentMapPanel.transform.localPosition = ContinentAreaPos[CurrentArea - 1].transform.localPosition * -1f;
			ArmesLevelbtn.SetActive( false );
			SealLevelbtn.SetActive( false );
			ForgottenIslandLevelbtn.SetActive( false );
			ContinentLevelbtn.SetActive( true );
			
			InitTitleContinent();
			
			break;

		case ScenarioState.SEAL:
			if( ArmesWorldUI != null )
				ArmesWorldUI.SetActive( false );
			if( ArmesMapPanel != null )
				ArmesMapPanel.transform.FindChild( "worldmap" ).gameObject.SetActive( false );
			if( ContinentUI != null )
				ContinentUI.SetActive( false );
			if( ContinentMapPanel != null )
				ContinentMapPanel.transform.FindChild( "Floating Continent_1_map" ).gameObject.SetActive( false );
			if( ForgottenIslandUI != null )
				ForgottenIslandUI.SetActive( false );
			if( ForgottenIslandMapPanel != null )
				ForgottenIslandMapPanel.transform.FindChild( "ForgottenIsland_1" ).gameObject.SetActive( false );

			// Same two-step clamp as CONTINENT with 391 as the fixed cap. Unlike ARMES and
			// CONTINENT, this case does not call AllDimensionsActiveFalse.
			if( tStartAreaLv >= tCanMaxLv )
				tStartAreaLv = tCanMaxLv - 1;
			if( tStartAreaLv > 391 )
				tStartAreaLv = 391;
			CurrentArea = CalcWorldArea( tStartAreaLv );
			CurrentLevel = CalcWorldLevel( tStartAreaLv );

			InitSealMap();

			SealUI.SetActive( true );
			SealMapPanel.transform.FindChild( "Floating Seal_1_map" ).gameObject.SetActive( true );
			SealMapPanel.transform.localPosition = SealAreaPos[CurrentArea - 1].transform.localPosition * -1f;
			ArmesLevelbtn.SetActive( false );
			ContinentLevelbtn.SetActive( false );
			ForgottenIslandLevelbtn.SetActive( false );
			SealLevelbtn.SetActive( true );
			
			InitTitleSeal();
			
			break;

		case ScenarioState.FORGOTTEN_ISLAND:
			if( ArmesWorldUI != null )
				ArmesWorldUI.SetActive( false );
			if( ArmesMapPanel != null )
				ArmesMapPanel.transform.FindChild( "worldmap" ).gameObject.SetActive( false );
			if( ContinentUI != null )
				ContinentUI.SetActive( false );
			if( ContinentMapPanel != null )
				ContinentMapPanel.transform.FindChild( "Floating Continent_1_map" ).gameObject.SetActive( false );
			if( SealUI != null )
				SealUI.SetActive( false );
			if( SealMapPanel != null )
				SealMapPanel.transform.FindChild( "Floating Seal_1_map" ).gameObject.SetActive( false );

			// Same clamp pattern with 487 as the fixed cap.
			if( tStartAreaLv >= tCanMaxLv )
				tStartAreaLv = tCanMaxLv - 1;
			if( tStartAreaLv > 487 )
				tStartAreaLv = 487;
			CurrentArea = CalcWorldArea( tStartAreaLv );
			CurrentLevel = CalcWorldLevel( tStartAreaLv );

			InitForgottenIslandMap();

			ForgottenIslandUI.SetActive( true );
			ForgottenIslandMapPanel.transform.FindChild( "ForgottenIsland_1" ).gameObject.SetActive( true );
			ForgottenIslandMapPanel.transform.localPosition = ForgottenIslandAreaPos[CurrentArea - 1].transform.localPosition * -1f;
 			ArmesLevelbtn.SetActive( false );
			SealLevelbtn.SetActive( false ); ;
			ContinentLevelbtn.SetActive( false ); ;
			ForgottenIslandLevelbtn.SetActive( true );
			// The difficulty button and its hard/hell entries start hidden; the HARD and HELL cases
			// below show them again (Hell stays locked in SelectForgottenIslandLevel until 440
			// clears). Any other CurrentLevel leaves them hidden.
			ForgottenIslandLevelbtn.SetActive( false );
			ForgottenIslandLevelbtn.transform.FindChild( "list/hard" ).gameObject.SetActive( false );
			ForgottenIslandLevelbtn.transform.FindChild( "list/hell" ).gameObject.SetActive( false );
			// CurrentLevel is read as an eSealLevel, so the Forgotten Island difficulty controls
			// reuse the Seal difficulty values.
			switch( (eSealLevel)CurrentLevel )
			{
			case eSealLevel.HARD:
			case eSealLevel.HELL:
				ForgottenIslandLevelbtn.SetActive( true );
				ForgottenIslandLevelbtn.transform.FindChild( "list/hard" ).gameObject.SetActive( true );
				ForgottenIslandLevelbtn.transform.FindChild( "list/hell" ).gameObject.SetActive( true );
				break;
			}

			InitTitleForgottenIsland();
			
			break;
		}

		// Runs for every state, including values with no case above, which come straight here with
		// the previous CurrentArea and CurrentLevel.
		InitBottomBtns();
		
		GetComponent<TopUI>().SetTitle( SSLocalization.Format( "topUI", 5 ) , string.Empty );
		_uiController._FinaceObject.SetWidgetPosition( TopUIType.Title , new Vector3( -445f, 0f, 0f ), 250, 0, true);
		
		// InitArea runs last, after CurrentArea, CurrentLevel and the active map panel are all
		// set.
		InitArea();
	}

	/// <summary>
	/// Resets the screen to a blank state: existing map panels and scenario UIs are hidden, the
	/// bottom bar is shown with both of its button groups hidden, and every coming-soon marker is
	/// deactivated. The null checks skip objects the lazy Init methods have not made yet;
	/// DimensionImagePanel and BottomUI are used without a check.
	/// </summary>
	private void InitUI()
	{
		if( ContinentMapPanel != null )
			ContinentMapPanel.transform.FindChild( "Floating Continent_1_map" ).gameObject.SetActive( false );
		if( DimensionMap != null )
			DimensionMap.SetActive( false );
		
		DimensionImagePanel.SetActive( false );
		
		BottomUI.SetActive( true );
		BottomUI.transform.FindChild( "WorldMapBtns" ).gameObject.SetActive( false );
		BottomUI.transform.FindChild( "DimensionBtns" ).gameObject.SetActive( false );
		
		if( DimensionUI != null )
			DimensionUI.SetActive( false );
		
		if( ContinentUI != null )
			ContinentUI.SetActive( false );
		
		if( ArmesWorldUI != null )
			ArmesWorldUI.SetActive( false );
		if( ArmesMapPanel != null )
			ArmesMapPanel.transform.FindChild( "worldmap" ).gameObject.SetActive( false );
		
		if( SealMapPanel != null )
			SealMapPanel.transform.FindChild( "Floating Seal_1_map" ).gameObject.SetActive( false );
		if( SealUI != null )
			SealUI.SetActive( false );

		AllCommingSoonRemove();
	}

	/// <summary>
	/// Only deactivates the markers; the instances stay parented and listed, so later calls find
	/// the same objects. An empty list skips its loop. Seal and Forgotten Island instances can sit
	/// in both the hard and hell lists and are then set inactive twice.
	/// </summary>
	private void AllCommingSoonRemove()
	{
		for( int i=0; i<ContinentCommingSoonList.Count; i++ )
		{
			ContinentCommingSoonList[i].SetActive( false );
		}
		for( int i=0; i<SealHardCommingSoonList.Count; i++ )
		{
			SealHardCommingSoonList[i].SetActive( false );
		}
		for( int i=0; i<SealHellCommingSoonList.Count; i++ )
		{
			SealHellCommingSoonList[i].SetActive( false );
		}
		for( int i=0; i<ForgottenIslandHardCommingSoonList.Count; i++ )
		{
			ForgottenIslandHardCommingSoonList[i].SetActive( false );
		}
		for( int i=0; i<ForgottenIslandHellCommingSoonList.Count; i++ )
		{
			ForgottenIslandHellCommingSoonList[i].SetActive( false );
		}
	}

	private void InitDimensionMap()
	{
	}

	/// <summary>
	/// Prefabs are instantiated only when the field is still null, so repeated calls reuse one
	/// panel and one UI. The lookups that follow run on every call and refill the cached arrays,
	/// which expect children named 1 to 4 and boss1 to boss4; a missing child makes FindChild
	/// return null and the .gameObject access throws.
	/// </summary>
	private void InitContinentMap()
	{
		if( ContinentMapPanel == null )
			ContinentMapPanel = NGUITools.AddChild( gameObject, Resmanager.Load( "UI/WorldMap/New_continentMap", "prefab" ) as GameObject );
		if( ContinentUI == null )
			ContinentUI = NGUITools.AddChild( gameObject, Resmanager.Load( "UI/WorldMap/New_continentUI", "prefab" ) as GameObject );

		ContinentAreaPos = new GameObject[4];
		for( int i = 0; i < ContinentAreaPos.Length; i++ )
			ContinentAreaPos[i] = ContinentMapPanel.transform.FindChild( "AreaPos/" + (i + 1) ).gameObject;

		ContinentCommingSoon = new GameObject[4];
		for( int i=0; i<ContinentCommingSoon.Length; i++ )
			ContinentCommingSoon[i] = ContinentMapPanel.transform.FindChild( "coming_soon/coming_soon_"+(i+1) ).gameObject;

		ContinentStages = ContinentUI.transform.FindChild( "stages" ).gameObject;

		// EventDelegate.Set replaces the button's onClick list rather than adding to it, so
		// repeated calls do not stack handlers. Both arrows route to the same
		// SelectContinentMoveBtn.
		EventDelegate.Set(ContinentUI.transform.FindChild( "left" ).GetComponent<UIButton>().onClick, SelectContinentMoveBtn );
		EventDelegate.Set(ContinentUI.transform.FindChild( "right" ).GetComponent<UIButton>().onClick, SelectContinentMoveBtn );

		ContinentLeaderModel = ContinentUI.transform.FindChild( "leader" ).gameObject;
		ContinentBossModels = new GameObject[4];
		for( int i = 0; i < ContinentBossModels.Length; i++ )
			ContinentBossModels[i] = ContinentUI.transform.FindChild( "boss" + ( i + 1 ) ).gameObject;

		// Stages start hidden. The empty-container check means CreateContinentStage and the
		// coming-soon markers are made only while the stages object has no children.
		ContinentStages.SetActive( false );
		if( ContinentStages.transform.childCount <= 0 )
		{
			CreateContinentStage();

			// Markers are made only when canMaxLv is in [256, 296). The loop starts at tOpenIdx -
			// 1, so if CalcWorldArea returns 2 the anchors at indices 1, 2 and 3 get instances
			// named 2, 3 and 4, and area 1 gets none. Unlike the Seal and Forgotten Island ones,
			// these instances are not deactivated here.
			if( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv >= 256 &&
			   NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv < 296 )
			{
				int tOpenIdx = CalcWorldArea( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv );
				GameObject tInstance = null;
				tCommingSoon = Resmanager.Load( "UI/WorldMap/New_DimensionComing_Soon", "prefab" ) as GameObject;
				for( int i=(tOpenIdx-1); i<4; i++ )
				{
					tInstance = Instantiate( tCommingSoon ) as GameObject;
					tInstance.name = (i+1).ToString();
					// Zeroing the local position and setting unit scale after parenting makes each
					// instance sit on its coming_soon anchor.
					tInstance.transform.parent = ContinentCommingSoon[i].transform;
					tInstance.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					tInstance.transform.localRotation 	= new Quaternion(0f, 0f, 0f, 0f);
					tInstance.transform.localScale 		= Vector3.one;
					ContinentCommingSoonList.Add( tInstance );
				}
			}
		}
	}

	/// <summary>
	/// Follows the same lazy-load and re-cache pattern as InitContinentMap, but marker creation
	/// depends first on bContinentCommingSoon and then on canMaxLv, and hard and hell markers are
	/// tracked in separate lists.
	/// </summary>
	private void InitSealMap()
	{
		if( SealMapPanel == null )
			SealMapPanel = NGUITools.AddChild( gameObject, Resmanager.Load( "UI/WorldMap/New_SealMap", "prefab" ) as GameObject );
		if( SealUI == null )
			SealUI = NGUITools.AddChild( gameObject, Resmanager.Load( "UI/WorldMap/New_SealUI", "prefab" ) as GameObject );

		SealAreaPos = new GameObject[4];
		for( int i = 0; i < SealAreaPos.Length; i++ )
			SealAreaPos[i] = SealMapPanel.transform.FindChild( "AreaPos/" + (i + 1) ).gameObject;

		SealCommingSoon = new GameObject[4];
		for( int i=0; i<SealCommingSoon.Length; i++ )
			SealCommingSoon[i] = SealMapPanel.transform.FindChild( "coming_soon/coming_soon_"+(i+1) ).gameObject;

		SealStages = SealUI.transform.FindChild( "stages" ).gameObject;
		
		EventDelegate.Set(SealUI.transform.FindChild( "left" ).GetComponent<UIButton>().onClick, SelectSealMoveBtn );
		EventDelegate.Set(SealUI.transform.FindChild( "right" ).GetComponent<UIButton>().onClick, SelectSealMoveBtn );

		SealLeaderModel = SealUI.transform.FindChild( "leader" ).gameObject;
		SealBossModels = new GameObject[4];
		for( int i = 0; i < SealBossModels.Length; i++ )
			SealBossModels[i] = SealUI.transform.FindChild( "boss" + ( i + 1 ) ).gameObject;
		
		SealStages.SetActive( false );
		if( SealStages.transform.childCount <= 0 )
		{
			CreateSealStage();
			// When bContinentCommingSoon is set, all four anchors get a marker whatever canMaxLv
			// is, and the range checks below are skipped.
			if( bContinentCommingSoon )
			{
				GameObject tInstance = null;
				tCommingSoon = Resmanager.Load( "UI/WorldMap/New_DimensionComing_Soon", "prefab" ) as GameObject;
				for( int i=0; i<4; i++ )
				{
					tInstance = Instantiate( tCommingSoon ) as GameObject;
					tInstance.name = (i+1).ToString();
					tInstance.transform.parent = SealCommingSoon[i].transform;
					tInstance.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					tInstance.transform.localRotation 	= new Quaternion(0f, 0f, 0f, 0f);
					tInstance.transform.localScale 		= Vector3.one;
					// The same instance goes into both lists, so hiding or showing it through
					// either list affects the other.
					SealHardCommingSoonList.Add( tInstance );
					SealHellCommingSoonList.Add( tInstance );
				}
			}
			else if( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv >= 296 &&
			   		 NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv < 344 )
			{
				// Range [296, 344): markers from area tOpenIdx onward, added to both lists.
				int tOpenIdx = CalcWorldArea( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv );
				GameObject tInstance = null;
				tCommingSoon = Resmanager.Load( "UI/WorldMap/New_DimensionComing_Soon", "prefab" ) as GameObject;
				for( int i=(tOpenIdx-1); i<4; i++ )
				{
					tInstance = Instantiate( tCommingSoon ) as GameObject;
					tInstance.name = (i+1).ToString();
					tInstance.transform.parent = SealCommingSoon[i].transform;
					tInstance.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					tInstance.transform.localRotation 	= new Quaternion(0f, 0f, 0f, 0f);
					tInstance.transform.localScale 		= Vector3.one;
					SealHardCommingSoonList.Add( tInstance );
					SealHellCommingSoonList.Add( tInstance );
				}
			}
			else if( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv >= 344 &&
			   		 NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv < 392 )
			{
				// Range [344, 392): markers from area tOpenIdx onward go only to the hell list, so
				// SealHardCommingSoonList gets nothing from this branch. A canMaxLv of 392 or more
				// adds no markers here.
				int tOpenIdx = CalcWorldArea( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv );
				GameObject tInstance = null;
				tCommingSoon = Resmanager.Load( "UI/WorldMap/New_DimensionComing_Soon", "prefab" ) as GameObject;
				for( int i=(tOpenIdx-1); i<4; i++ )
				{
					tInstance = Instantiate( tCommingSoon ) as GameObject;
					tInstance.name = (i+1).ToString();
					tInstance.transform.parent = SealCommingSoon[i].transform;
					tInstance.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					tInstance.transform.localRotation 	= new Quaternion(0f, 0f, 0f, 0f);
					tInstance.transform.localScale 		= Vector3.one;
					SealHellCommingSoonList.Add( tInstance );
				}
			}
			// Every marker in both lists is hidden straight away; an object listed twice is
			// reached once per list.
			for( int i=0; i<SealHardCommingSoonList.Count; i++ )
			{
				SealHardCommingSoonList[i].SetActive( false );
			}
			for( int i=0; i<SealHellCommingSoonList.Count; i++ )
			{
				SealHellCommingSoonList[i].SetActive( false );
			}
		}
	}
	
	/// <summary>
	/// Mirrors InitSealMap with the Forgotten Island prefabs, anchors and lists. The ranges are
	/// [392, 440) for markers in both lists and [440, 488) for hell-only markers; a canMaxLv of 488
	/// or more adds none unless bContinentCommingSoon is set.
	/// </summary>
	private void InitForgottenIslandMap()
	{
		if( ForgottenIslandMapPanel == null )
			ForgottenIslandMapPanel = NGUITools.AddChild( gameObject, Resmanager.Load( "UI/WorldMap/New_ForgottenIsland", "prefab" ) as GameObject );
		if( ForgottenIslandUI == null )
			ForgottenIslandUI = NGUITools.AddChild( gameObject, Resmanager.Load( "UI/WorldMap/New_ForgottenIslandUI", "prefab" ) as GameObject );
		
		ForgottenIslandAreaPos = new GameObject[4];
		for( int i = 0; i < ForgottenIslandAreaPos.Length; i++ )
			ForgottenIslandAreaPos[i] = ForgottenIslandMapPanel.transform.FindChild( "AreaPos/" + (i + 1) ).gameObject;

		ForgottenIslandCommingSoon = new GameObject[4];
		for( int i=0; i<ForgottenIslandCommingSoon.Length; i++ )
			ForgottenIslandCommingSoon[i] = ForgottenIslandMapPanel.transform.FindChild( "coming_soon/coming_soon_"+(i+1) ).gameObject;
		
		ForgottenIslandStages = ForgottenIslandUI.transform.FindChild( "stages" ).gameObject;
		
		EventDelegate.Set(ForgottenIslandUI.transform.FindChild( "left" ).GetComponent<UIButton>().onClick, SelectForgottenIslandMoveBtn );
		EventDelegate.Set(ForgottenIslandUI.transform.FindChild( "right" ).GetComponent<UIButton>().onClick, SelectForgottenIslandMoveBtn );
		
		ForgottenIslandLeaderModel = ForgottenIslandUI.transform.FindChild( "leader" ).gameObject;
		ForgottenIslandBossModels = new GameObject[4];
		for( int i = 0; i < ForgottenIslandBossModels.Length; i++ )
			ForgottenIslandBossModels[i] = ForgottenIslandUI.transform.FindChild( "boss" + ( i + 1 ) ).gameObject;
		
		ForgottenIslandStages.SetActive( false );
		if( ForgottenIslandStages.transform.childCount <= 0 )
		{
			CreateForgottenIslandStage();
			if( bContinentCommingSoon )
			{
				GameObject tInstance = null;
				tCommingSoon = Resmanager.Load( "UI/WorldMap/New_DimensionComing_Soon", "prefab" ) as GameObject;
				for( int i=0; i<4; i++ )
				{
					tInstance = Instantiate( tCommingSoon ) as GameObject;
					tInstance.name = (i+1).ToString();
					tInstance.transform.parent = ForgottenIslandCommingSoon[i].transform;
					tInstance.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					tInstance.transform.localRotation 	= new Quaternion(0f, 0f, 0f, 0f);
					tInstance.transform.localScale 		= Vector3.one;
					ForgottenIslandHardCommingSoonList.Add( tInstance );
					ForgottenIslandHellCommingSoonList.Add( tInstance );
				}
			}
			else if( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv >= 392 &&
			   		 NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv < 440 )
			{
				int tOpenIdx = CalcWorldArea( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv );
				
				GameObject tInstance = null;
				tCommingSoon = Resmanager.Load( "UI/WorldMap/New_DimensionComing_Soon", "prefab" ) as GameObject;
				for( int i=(tOpenIdx-1); i<4; i++ )
				{
					tInstance = Instantiate( tCommingSoon ) as GameObject;
					tInstance.name = (i+1).ToString();
					tInstance.transform.parent = ForgottenIslandCommingSoon[i].transform;
					tInstance.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					tInstance.transform.localRotation 	= new Quaternion(0f, 0f, 0f, 0f);
					tInstance.transform.localScale 		= Vector3.one;
					ForgottenIslandHardCommingSoonList.Add( tInstance );
					ForgottenIslandHellCommingSoonList.Add( tInstance );
				}
			}
			else if( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv >= 440 &&
			   		 NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv < 488 )
			{
				int tOpenIdx = CalcWorldArea( NetworkStorageCS.GetEnterAdventureModeResult().canMaxLv );
				
				GameObject tInstance = null;
				tCommingSoon = Resmanager.Load( "UI/WorldMap/New_DimensionComing_Soon", "prefab" ) as GameObject;
				for( int i=(tOpenIdx-1); i<4; i++ )
				{
					tInstance = Instantiate( tCommingSoon ) as GameObject;
					tInstance.name = (i+1).ToString();
					tInstance.transform.parent = ForgottenIslandCommingSoon[i].transform;
					tInstance.transform.localPosition 	= new Vector3(0f, 0f, 0f);
					tInstance.transform.localRotation 	= new Quaternion(0f, 0f, 0f, 0f);
					tInstance.transform.localScale 		= Vector3.one;
					ForgottenIslandHellCommingSoonList.Add( tInstance );
				}
			}
			for( int i=0; i<ForgottenIslandHardCommingSoonList.Count; i++ )
			{
				ForgottenIslandHardCommingSoonList[i].SetActive( false );
			}
			for( int i=0; i<ForgottenIslandHellCommingSoonList.Count; i++ )
			{
				ForgottenIslandHellCommingSoonList[i].SetActive( false );
			}
		}
	}

	/// <summary>
	/// Hides the four bottom action buttons and sets bWorldMapSelect, so UpdateBottomTweenPos takes
	/// its snap branch once instead of tweening.
	/// </summary>
	private void InitBottomBtns()
	{
		tSpecialDungeonBtn.SetActive( false );
		tDimensionSwapBtn.SetActive( false );
		tScenarioBtn.SetActive( false );
		tDimensionBtn.SetActive( false );

		// Subtracting one turns the state enum into a 0-based button index; for example a state
		// value of 3 gives index 2.
		HideBottomScenarioBtns( ((int)ManagerCS.instance.Scenario_State) - 1 );

		bWorldMapSelect = true;
		UpdateBottomTweenPos();
	}
	
	/// <summary>
	/// Each call toggles bOpenSlide; the arrow sprite is unflipped while open and flipped
	/// vertically while closed. bWorldMapSelect is normally already false here, because the snap
	/// branch clears it, so UpdateBottomTweenPos plays the open or close tween.
	/// </summary>
	public void SelectSlideBtn()
	{
		bOpenSlide = !bOpenSlide;
		BottomSlideBtn.transform.FindChild( "direction" ).GetComponent<UISprite>().flip = bOpenSlide ? UIBasicSprite.Flip.Nothing : UIBasicSprite.Flip.Vertically;
		HideBottomScenarioBtns( ((int)ManagerCS.instance.Scenario_State) - 1 );
		UpdateBottomTweenPos();
	}
	
	/// <summary>
	/// Renames the scenario buttons, then asks the grid to reposition. With bInit each button i is
	/// named (i+1)*1000, giving 1000, 2000 and so on. Without it the current scenario's button is
	/// named 0 and its black child hidden; for example with a state value of 2, index 1 becomes 0
	/// while the others are named 1000, 3000 and 4000.
	/// </summary>
	private void BottomBtnSort( bool bInit = false )
	{
		if( bInit )
		{
			for( int i=0; i<BottomScenarioBtns.Length; i++ )
			{
				BottomScenarioBtns[i].name = ( (i+1) * 1000 ).ToString();
			}
		}
		else
		{
			for( int i=0; i<BottomScenarioBtns.Length; i++ )
			{
				if( i == ((int)ManagerCS.instance.Scenario_State) - 1 )
				{
					BottomScenarioBtns[i].name = "0";
					BottomScenarioBtns[i].transform.FindChild( "black" ).gameObject.SetActive( false );
				}
				else
				{
					BottomScenarioBtns[i].name = ( (i+1) * 1000 ).ToString();
				}
			}
		}
		BottomSlideObj.transform.FindChild( "Grid" ).GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Sizes come from the two sprite widths and the Grid's child count. The Grid needs at least
	/// one child, or the integer division below throws DivideByZeroException.
	/// </summary>
	private void UpdateBottomTweenPos()
	{
		int tSlideBtnWidth = BottomSlideBtn.GetComponent<UISprite>().width;
		int tSlideObjWidth = BottomSlideObj.GetComponent<UISprite>().width;
		int tSlideObjChildCnt = BottomSlideObj.transform.FindChild( "Grid" ).childCount;

		// Integer division: a width of 800, four children and a 60-wide button give 200 + 60 =
		// 260, and the closed position below becomes 800 - 260 = 540.
		int tSubValue = (tSlideObjWidth / tSlideObjChildCnt) + tSlideBtnWidth;

		tSlideObjWidth -= tSubValue;
		BoxCollider tBoxCollider = BottomSlideBtn.GetComponent<BoxCollider>();

		// First call after InitBottomBtns: clear the flag, put the current scenario's button
		// first, stop any running tween and snap straight to the closed position.
		if( bWorldMapSelect )
		{
			bWorldMapSelect = false;
			
			BottomBtnSort();
			BottomSlideObj.GetComponent<TweenPosition>().enabled = false;
			Vector3 tPos = BottomSlideObj.transform.localPosition;
			tPos.x = tSlideObjWidth;
			BottomSlideObj.transform.localPosition = tPos;

			tBoxCollider.size = new Vector3( tSubValue, BottomSlideBtn.GetComponent<BoxCollider>().size.y, BottomSlideBtn.GetComponent<BoxCollider>().size.z );
			// The center is minus half the width in integer math, so a width of 260 gives -130 and
			// the collider extends left from the button's origin.
			tBoxCollider.center = new Vector3( -(tSubValue/2), tBoxCollider.center.y, tBoxCollider.center.z );
		}
		else if( bOpenSlide )
		{
			// Open: restore the 1000-step names, tween x from the closed position to
			// -tSlideBtnWidth + 10 (a 60-wide button gives -50), and shrink the collider to the
			// button's own width.
			BottomBtnSort( bInit : true );

			Vector3 tFromPos = BottomSlideObj.transform.localPosition;
			tFromPos.x = tSlideObjWidth;
			
			Vector3 tToPos = BottomSlideObj.transform.localPosition;
			tToPos.x = ( -tSlideBtnWidth + 10 );
			BottomSlideObj.GetComponent<TweenPosition>().from = tFromPos;
			BottomSlideObj.GetComponent<TweenPosition>().to = tToPos;
			
			BottomSlideObj.GetComponent<TweenPosition>().ResetToBeginning();
			BottomSlideObj.GetComponent<TweenPosition>().PlayForward();
			
			tBoxCollider.size = new Vector3( tSlideBtnWidth, tBoxCollider.size.y, tBoxCollider.size.z );
			tBoxCollider.center = new Vector3( -(tSlideBtnWidth/2), tBoxCollider.center.y, tBoxCollider.center.z );
		}
		else
		{
			// Close: put the current scenario's button first again, tween from the bar's current
			// position back to the closed x, and widen the collider back to tSubValue.
			BottomBtnSort( bInit : false );

			Vector3 tFromPos = BottomSlideObj.transform.localPosition;
			tFromPos.x = tSlideObjWidth;
			
			Vector3 tToPos = BottomSlideObj.transform.localPosition;
			tToPos.x = tFromPos.x;
			
			BottomSlideObj.GetComponent<TweenPosition>().from = BottomSlideObj.transform.localPosition;
			BottomSlideObj.GetComponent<TweenPosition>().to = tToPos;
			BottomSlideObj.GetComponent<TweenPosition>().ResetToBeginning();
			BottomSlideObj.GetComponent<TweenPosition>().PlayForward();

			tBoxCollider.size = new Vector3( tSubValue, BottomSlideBtn.GetComponent<BoxCollider>().size.y, BottomSlideBtn.GetComponent<BoxCollider>().size.z );
			tBoxCollider.center = new Vector3( -(tSubValue/2), tBoxCollider.center.y, tBoxCollider.center.z );
		}
	}
}
