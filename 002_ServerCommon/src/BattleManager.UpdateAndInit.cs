/*
 * Runs the battle scene's per-frame logic and sets up the scene's camera, heroes, pets and music.
 * Update returns early for several states, then runs either the MO dungeon branch or the general
 * branch. NetworkRev is a coroutine that waits until RevDelegate stores a reply in RevParam,
 * handles it by packet type, and then clears RevParam. Defense combos move from SetComboCnt
 * through UpdateComboCount to CalcComboScore, and the shown score is tweened toward the stored
 * score. The init methods read shared data from ManagerCS.instance and fill LeaderList,
 * SupportList and PetList, and pet skills apply only to heroes already in those lists.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using ServerCommon.DataTables;
using ServerCommon;
using ServerCommon.Guild;
using ServerCommon.GuildConquest;
using Newtonsoft.Json;

public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// The order of these checks matters, because each early return skips everything below it for
	/// this frame.
	/// </summary>
	void Update()
	{
		if(TurnGuildTowerBossEx == true)
		{
			return;
		}
		
		if(IsManagerEnd == true)
		{
			return;
		}

		// The joypad is created on the first frame it is found missing, and again on any later
		// frame where it has become null.
		if(pJoyPad == null)
		{
			InitJoyPad();
		}

		
		UpdateAreaInfo();

		// The rest of the frame is skipped only when event mode is on and UpdateEventMode reports
		// true.
		if(IsEventMode == true && UpdateEventMode() == true)
		{
			return;
		}

		UpdateGameReady();

		CheckNaturalRecoveryChargeBP();
		UpdateCoolTime();
		CheckAutoModePrimary2SkillActive();

		// In test mode only the boss raid skill data is set, so the swap button colour and all
		// game-type updates are skipped.
		if(TestMode == true)
		{
			SetTestBossRaidSkillData();
			return;
		}

		UpdateSwapBtnColor();

		
		// This branch always returns, so the gauge, clear and fail checks and end-of-dungeon
		// updates below never run for this game type. UpdatePlayTime and ChatUpdate appear in both
		// branches, so each still runs once per frame.
		if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			UpdateMoState();

			UpdatePingCheck();
			UpdateItemCoolTime();
			UpdateRaidSkillCoolTime();
			UpdateBossRaidProjecTile();
			
			UpdateMoEffectData();
			UpdatePlayTime();
			
			ChatUpdate();

			UpdateBossRaidRefresh();
			UpdateRefreshEndCombat();
			UpdateBossRaidTryAgainPlay();
			UpdateBossRaidCheckTryAgainPlay();

			// esc 누른상태에서 녹화중 화면 표시가 뜨면 esc누른상태를 끝으로 만들어준다.
			if (Input.GetKeyDown (KeyCode.Escape))
			{
				// OkBtn is reached only when the record object, its PlayRECFunction component and
				// an open ErrorPopup all exist.
				if(ManagerCS.instance.GetPlayRECObj() != null)
				{
					PlayRECFunction pPlayRECScript = ManagerCS.instance.GetPlayRECObj().GetComponent<PlayRECFunction>();
					if(pPlayRECScript != null)
					{
						if(pPlayRECScript.ErrorPopup != null)
						{
							pPlayRECScript.OkBtn();
						}
					}
				}
			}
			return;
		}

		Update_Gauge();

		UpdateBossHpGauge();
		
		UpdateGuildTowerBossDamageUpdate();
		UpdateGuildTowerBossExMode();

		UpdateMonsterNavigation();
		UpdateMonsterList();
		UpdateEndTutorialBasicGame();
		UpdateOneMoreAdventureReward();
		UpdateFriendTime();
		UpdateTowerRushTime();
		UpdateTakeItemInfo();
		UpdateGainGold();

		// Clear and fail checks are skipped while time is frozen, such as after OnApplicationPause
		// sets timeScale to 0.
		if (Time.timeScale != 0.0f) {
			SetGameClear ();
			SetGameFail ();
		}


		UpdateDevilGate();
		UpdateGameContinue();
		UpdateRebornRes();
		UpdateEndDungeon();
		UpdateEndTowerDungeon();
		UpdateEndGuildTowerDungeon();
		UpdateEndAwakenSpecialDungeon();
		UpdateEndSuperAwakenSpecialDungeon();
		UpdateEndVortexDungeon();
		UpdateEndTwistDungeon();

		UpdateComboCount();
		UpdateDefenseScore();
		UpdateEndDefense();

		UpdatePlayTime();

		ChatUpdate();
		UpdateTwistDungeonTimeAttack();
	}

	/// <summary>
	/// This is the receive callback whose value NetworkRev waits for; a non-null string ends that
	/// wait.
	/// </summary>
	void RevDelegate(ref string param)
	{
		RevParam = param;
	}
	
	/// <summary>
	/// The do-while yields at least one frame, then keeps yielding until RevParam is set. The
	/// result code is read from NetworkCS.ResultValue, not from the reply text.
	/// </summary>
	IEnumerator NetworkRev(ServerCommon.PacketType pType)
	{	
		do{
			yield return null;
		}while(RevParam == null);
		
		// Zero takes the success path, and the reply is deserialized into the result type that
		// matches the request.
		if(NetworkCS.ResultValue == 0)
		{
			switch(pType)
			{
				case ServerCommon.PacketType.StartGuildRaidCombatRequestParameter :
					StartGuildRaidCombatResultParameter res = JsonConvert.DeserializeObject<StartGuildRaidCombatResultParameter>(RevParam);
					// The guild tower entry combines the server result with guild index,
					// difficulty, boss buff and team index already held by ManagerCS.
					ManagerCS.instance.EnterInGameGuildTower(ManagerCS.instance.GuildIdx, ManagerCS.instance.GuildTowerInfo.difficult, ManagerCS.instance.GuildTowerBossBuff, res, ManagerCS.instance.UsingTeamIdx);
				break;
				case ServerCommon.PacketType.DirectBuyBossRaidTicketRequestParameter :
					DirectBuyBossRaidTicketResultParameter param = JsonConvert.DeserializeObject<DirectBuyBossRaidTicketResultParameter>(RevParam);
					ManagerCS.instance.BossRaidNextBuyTicketInfo = param.nextbuyinfo;
					// The popup shows the ticket count returned by the server, and the next
					// purchase info is stored for the following buy.
					PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 266, param.bossRaidCurTicket), null, null, Vector3.zero, 3.0f, -1);
				break;
			}
		}
		else
		{
			switch(pType)
			{
				case ServerCommon.PacketType.StartGuildRaidCombatRequestParameter :
					// Codes 1001 and 195 each show their own popup whose button calls
					// SelectLobbyBtn, and any other code goes to the generic network error check.
					if(NetworkCS.ResultValue == 1001)
					{
						// 재개방 요청에서 실패 하면
						// 보상 받을 수 없어요 알림
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildRaidUI", 104), SelectLobbyBtn, null, Vector3.zero, 3.0f, -1);
					}
					else if(NetworkCS.ResultValue == 195)
					{
						// 길드가 해산되었습니다.
						PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("GuildUI", 232), SelectLobbyBtn, null, Vector3.zero, 3.0f, -1);
					}
					else
						NetworkCS.CheckNetworkError();
				break;
				case ServerCommon.PacketType.DirectBuyBossRaidTicketRequestParameter :
					// The ticket-buy flag is reset only on failure, then the generic error
					// handling runs.
					bBuyMoTicketBtn = false;
					NetworkCS.CheckNetworkError();
				break;
				default :
					NetworkCS.CheckNetworkError();
				break;
			}
		}
		
		// Clearing is needed so the next NetworkRev call waits for a new reply; otherwise its loop
		// would end after one frame on this old string.
		RevParam = null;
	}

	/// <summary>
	/// Play time grows only while the game is neither in its ready phase nor ended. clrtimesecs is
	/// nullable, so nothing is added while it is null, but UpdateMORemainTime still runs.
	/// </summary>
	void UpdatePlayTime()
	{
		if(IsGameReady == true)
		{
			return;
		}
		
		if(IsGameEndState() == true)
		{
			return;
		}
		
		if(ManagerCS.instance.clrtimesecs != null)
		{
			ManagerCS.instance.clrtimesecs += Time.deltaTime;
		}
		
		UpdateMORemainTime();
	}

	#region 디펜스 점수관련

	/// <summary>
	/// The label shows tmpDefenseScore, the tweened display value, so it can trail the stored
	/// record score for up to the tween's one second.
	/// </summary>
	void UpdateDefenseScore()
	{
		if(ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
		{
			UILabel score = DefenseInfo_UI[0].transform.FindChild("score").GetComponent<UILabel>();
			score.text = SSLocalization.Format("InDefense", 2, tmpDefenseScore);
		}
	}

	/// <summary>
	/// The tween runs from the currently shown score to the stored score over 1 second. iTween
	/// calls the method named in "onupdate" by its string name, so renaming UpdateTweenValue breaks
	/// the animation.
	/// </summary>
	public void AniDefenseScore()
	{
		int newDefenseScore = ManagerCS.instance.DefenseRecord.scores;

		iTween.ValueTo(gameObject,
			iTween.Hash("from", tmpDefenseScore, "to", newDefenseScore, "time", 1.0f,
			            "onupdate", "UpdateTweenValue"));
	}

	/// <summary>
	/// This hides the given effect after a delay and is started from the tween finish callbacks.
	/// </summary>
	IEnumerator OffComboEff(GameObject eff, float time)
	{
		yield return new WaitForSeconds(time);
		
		eff.SetActive(false);
	}

	/// <summary>
	/// This is the tween step target; each value it receives becomes the score shown on the next
	/// UpdateDefenseScore.
	/// </summary>
	void UpdateTweenValue(int value)
	{
		tmpDefenseScore = value;
	}
	
	/// <summary>
	/// While a combo is active, any change in ComboCnt restarts the hold timer. Once the count
	/// stays the same for ComboMaintainTime seconds, CalcComboScore banks it and sets IsCombo to
	/// false, so on the next frame the else branch zeroes the counters.
	/// </summary>
	void UpdateComboCount()
	{
		if(ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
		{
			if(IsCombo == true)
			{
				if(ComboCnt != ComboCntBefore)
				{
					ComboTime = 0f;
					SetComboCountUI(ComboCnt, ComboCntBefore);
					ComboCntBefore = ComboCnt;
				}
				else
				{
					ComboTime += Time.deltaTime;
					if(ComboTime >= ComboMaintainTime)
					{
						CalcComboScore();
						AniDefenseScore();
					}
				}
			}
			else
			{
				ComboCnt = 0;
				ComboCntBefore = 0;
				ComboTime = 0f;
				SetComboCountUI(ComboCnt, ComboCntBefore);
			}
		}
	}

	/// <summary>
	/// ComboTime counts up toward ComboMaintainTime, so adding time here makes the combo pay out
	/// sooner, and it has no effect outside a combo.
	/// </summary>
	public void AddComboTime(float time)
	{
		if(IsCombo == true)
		{
			ComboTime += time;
		}
	}

	/// <summary>
	/// The first hit is not counted, so a ComboCnt of 0 or 1 returns without resetting the combo
	/// state. Example: ComboCnt 11 gives comboCount 10 and round(100 * 1.45) = 145; ComboCnt 151
	/// gives 150 * 60 = 9000; ComboCnt 250 gives 249 * 70 = 17430.
	/// </summary>
	public void CalcComboScore()
	{
		float comboCount = ComboCnt-1;
		if(comboCount <= 0)
			return;

		int calcAddScore = 0;
			if(comboCount < 100)
				calcAddScore = (int)Mathf.Round( (comboCount*10) * (1f+((comboCount-1)/20)) );
			else if(comboCount < 200)
				calcAddScore = (int)(comboCount) * 60;
			else
				calcAddScore = (int)(comboCount) * 70;
			
			AddDefenseScore( calcAddScore );
			AddDefenseComboScore( calcAddScore );

		// Set replaces the onFinished handlers instead of adding one, so repeated payouts do not
		// stack extra hide coroutines.
		GameObject e_score_move = DefenseInfo_UI[0].transform.FindChild("e_score_move").gameObject;
		e_score_move.SetActive(true);
		e_score_move.GetComponent<UIPlayTween>().Play(true);

		EventDelegate.Set(e_score_move.GetComponent<UIPlayTween>().onFinished, delegate() {
			StartCoroutine( OffComboEff(e_score_move, 1.0f) );
		});

		// The record keeps only the best combo length, measured as ComboCnt-1 like the score.
		if(ManagerCS.instance.DefenseRecord.combo < ComboCnt-1)
			ManagerCS.instance.DefenseRecord.combo = ComboCnt-1;

		IsCombo = false;
		ComboCnt = 0;
		ComboCntBefore = 0;
		ComboTime = 0f;
		SetComboCountUI(ComboCnt, ComboCntBefore);
	}

	/// <summary>
	/// The total is held at 1999999999. Example: 1999999000 + 5000 stores 1999999999 instead of the
	/// sum.
	/// </summary>
	public void AddDefenseScore(int addScore)
	{
		if( (ManagerCS.instance.DefenseRecord.scores+addScore) >= 1999999999)
			ManagerCS.instance.DefenseRecord.scores = 1999999999;
		else
			ManagerCS.instance.DefenseRecord.scores += addScore;
	}

	public void AddDefensePhaseScore(int score)
	{
		ManagerCS.instance.CurDefensePhaseScore += score;
	}
	public void AddDefenseRoundScore(int score)
	{
		ManagerCS.instance.CurDefenseRoundScore += score;
	}
	public void AddDefenseComboScore(int score)
	{
		ManagerCS.instance.CurDefenseComboScore += score;
	}

	/// <summary>
	/// Each hit starts or extends the combo, and UpdateComboCount notices the changed count on the
	/// next frame.
	/// </summary>
	public void SetComboCnt(int cnt)
	{
		IsCombo = true;
		ComboCnt += cnt;
	}

	/// <summary>
	/// The combo panel is hidden for counts of 1 or less because the displayed number is cnt-1. The
	/// "+N" preview repeats the CalcComboScore formula, so a change to one formula must be made in
	/// both.
	/// </summary>
	void SetComboCountUI(int cnt, int cntBefore)
	{
		Transform TransFrom = DefenseInfo_UI[0].transform.FindChild("combo");
		if(cnt <= 1)
		{
			TransFrom.gameObject.SetActive(false);
		}
		else
		{
			TransFrom.gameObject.SetActive(true);
			UILabel comboCnt = TransFrom.FindChild("Label").GetComponent<UILabel>();
			comboCnt.text = (cnt-1).ToString("#,###");
			TransFrom.GetComponent<UIPlayTween>().Play(true);

			// 콤보 증가수치 추가
			float comboCount = cnt -1;
			
			int calcAddScore = 0;
			if(comboCount < 100)
				calcAddScore = (int)Mathf.Round( (comboCount*10) * (1f+((comboCount-1)/20)) );
			else if(comboCount < 200)
				calcAddScore = (int)(comboCount) * 60;
			else
				calcAddScore = (int)(comboCount) * 70;

			UILabel addScore = TransFrom.FindChild("add").GetComponent<UILabel>();
			addScore.text = "+"+calcAddScore;

			bool oorEff = false;

			// The previous count is held at 0 or above so that a starting count of 0 does not give
			// "-1".
			int cntTmp1 = (cnt-1);
			int cntTmp2 = 	(cntBefore-1 >= 0) ? (cntBefore-1) : 0;

			char[] cntCheck = cntTmp1.ToString().ToCharArray();
			char[] cntBeforeCheck = cntTmp2.ToString().ToCharArray();

			//10콤보가 되면 일정 연출 나옴.. 처음 10콤보 연출 부터 체크하기 위한 Before체크임
			if(cntBeforeCheck.Length >= 2)
			{
				// The tens digit is compared, that is the second character from the right.
				// Example: going from 19 to 20 compares '1' with '2' and plays the effect, while
				// going from 12 to 13 does not.
				if(cntBeforeCheck[cntBeforeCheck.Length-2] !=  cntCheck[cntCheck.Length-2])
				{
					oorEff = true;
				}
			}
			else if(cntBeforeCheck.Length < 2)
			{
				// The previous value had one digit, so the effect plays the first time the count
				// reaches two digits, for example going from 9 to 10.
				if(cntCheck.Length >= 2)
				{
					oorEff = true;
				}
			}

			if(oorEff == true)
			{
				GameObject die_combo_eff = DefenseInfo_UI[0].transform.FindChild("10combo").gameObject;
				die_combo_eff.SetActive(true);
				die_combo_eff.GetComponent<UIPlayTween>().Play(true);

				EventDelegate.Set(die_combo_eff.GetComponent<UIPlayTween>().onFinished, delegate() {
					StartCoroutine( OffComboEff(die_combo_eff, 1.0f) );
				});
			}
		}
	}

	/// <summary>
	/// The label joins the localized phase text and round text with a single space.
	/// </summary>
	public void SetRoundUI()
	{
		UILabel Round = DefenseInfo_UI[0].transform.FindChild("round").GetComponent<UILabel>();
		Round.text = SSLocalization.Format("InDefense", 16, ManagerCS.instance.DefenseRecord.phase) +" "+ SSLocalization.Format("InDefense", 17, ManagerCS.instance.DefenseRecord.round);
	}

	#endregion


	/// <summary>
	/// References are dropped and the lists are cleared, then monster resources are unloaded.
	/// Time.timeScale is global, so it is set back to 1 to keep a paused state from carrying into
	/// the next scene.
	/// </summary>
	void OnDestroy()
	{
		TestObjectPrefab 			= null;
		TestObjectCustom 			= null;
		TestMonster = null;
		GamePauseUI 				= null;
		InGameUI 					= null;
		PortalObjectManager 		= null;
		curAreaInfo 				= null;

		SkillIcon					= null;
		AwakenPrimarySkillIcon		= null;
		SkillTimerImage				= null;
		SkillPrimary2TimerImage		= null;
		SkillTimerText				= null;

		pMainCamera					= null;
		LeaderCameraTarget			= null;

		SupportList.Clear();
		PetList.Clear();
		
		TresureBoxList.Clear();
		pMobPatternManager			= null;
		
		UnLoadMonsterResource();
		
		Debug.LogError ("---------------- destroy end -----------------------");

		pCameraAction 		= null;
		
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Pausing freezes time and stops music. Resuming restores time, then restarts music when a
	/// tutorial is running, or calls SetPause when none is.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus == true)
		{
			Time.timeScale = 0f;
			SoundBGM.instance.Stop();
		}
		else
		{
			Time.timeScale = 1.0f;
			if(TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
				SoundBGM.instance.Play(ManagerCS.instance.PlayBgmNumber);
			else
				SetPause();
		}
	}

	/// <summary>
	/// The first MapFolders entry whose name appears anywhere in the loaded scene name is used, so
	/// the order of the entries decides which folder wins. For folder F and scene S the resource
	/// path is "Map/F/S".
	/// </summary>
	void LoadMapInfo()
	{
		if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
		{
			// mo 던전 일때만 로딩 된 맵으로 간다.
			return;
		}
		
		UnityEngine.Object pObj = null;
		
		string PathInfo 	= null;
		int TexIndex 		= 0;
		for(int i = 0, iMax = ManagerCS.instance.MapFolders.Length;i < iMax;i++)
		{
			TexIndex = Application.loadedLevelName.IndexOf(ManagerCS.instance.MapFolders[i]);
			if(TexIndex > -1)
			{
				PathInfo = "Map/"+ManagerCS.instance.MapFolders[i]+"/"+Application.loadedLevelName;
				pObj = Resources.Load(PathInfo);
				Debug.Log ("Load Scene Name = "+PathInfo);
				break;
			}
		}
		
		// The managers come from the loaded map prefab when it exists. Otherwise they are found
		// through scene objects by name, and the trap manager is also read from
		// "MonsterPatternList".
		if(pObj != null)
		{
			GameObject pMapCtrlInfo 	= GameObject.Instantiate(pObj) as GameObject;
			pMobPatternManager 			= pMapCtrlInfo.GetComponentInChildren<MobPatternManager> ();
			PortalObjectManager 		= pMapCtrlInfo.GetComponentInChildren<PortalManager> ();
			TrapObjectManager 			= pMapCtrlInfo.GetComponentInChildren<TrapPatternManager> ();
		}
		else
		{
			Debug.LogError("_temInfoResource Null Error : "+PathInfo);
			pMobPatternManager 			= GameObject.Find ("MonsterPatternList").GetComponent<MobPatternManager> ();
			PortalObjectManager 		= GameObject.Find ("PortalObjectList").GetComponent<PortalManager> ();
			TrapObjectManager 			= GameObject.Find ("MonsterPatternList").GetComponent<TrapPatternManager> ();
		}
		
		// In test mode, a scene name containing "_1" selects test map position 1, and any other
		// name selects 0.
		if(TestMode == true)
		{
			TexIndex = Application.loadedLevelName.IndexOf("_1");
			if(TexIndex > -1)
			{
				TestMapPositionNum = 1;
			}
			else
			{
				TestMapPositionNum = 0;
			}
		}
	}
	
	void InitMainCamera()
	{		
		// An existing "Main Camera" is reused. A newly made one has "(Clone)" removed from its
		// name so that later lookups by that name still find it.
		GameObject pCameraObj = GameObject.Find ("Main Camera");
		if(pCameraObj == null)
		{
			UnityEngine.Object pObj 		= null;
			pObj = ManagerCS.instance.LoadInGameResource("Prefab/Etc/Main Camera");
			pCameraObj 		= GameObject.Instantiate(pObj) as GameObject;
			pCameraObj.transform.position	=	Vector3.zero;
			pCameraObj.name	=	pCameraObj.name.Replace("(Clone)", string.Empty);
			pCameraObj.name	=	pCameraObj.name.Trim();
		}

		pMainCamera 	= pCameraObj.GetComponent<Camera>();
		pCameraAction 	= pMainCamera.GetComponent<CameraAction>();
		if(PortalObjectManager != null)
		{																
			Vector3 TargetPos = PortalObjectManager.PortalCollider_1.gameObject.transform.position;
			
			if(ManagerCS.instance.MaxSceneNumber > 0 && ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 0)
			{
				TargetPos = PortalObjectManager.PortalCollider_2.gameObject.transform.position;
			}
			
			// The camera is placed at the midpoint between the two portal colliders, 2 units above
			// it.
			TargetPos = (PortalObjectManager.PortalCollider_1.gameObject.transform.position + 
			             PortalObjectManager.PortalCollider_2.gameObject.transform.position) / 2f;


			pCameraObj.transform.position = TargetPos + (Vector3.up*2.0f);
		}


		if(TestMode == true)
		{
			Vector3 TargetPos = (PortalObjectManager.PortalCollider_1.gameObject.transform.position + 
			                     PortalObjectManager.PortalCollider_2.gameObject.transform.position) / 2f;
			
			pCameraObj.transform.position = TargetPos + (Vector3.up * 2.0f);
		}


		string SceneName = Application.loadedLevelName;
		// Only scenes whose name contains this text get the snow effect, attached to the camera at
		// local (0, -2.5, 0) and turned 90 degrees about X. In all other scenes SnowEffectObject
		// is set to null.
		if(SceneName.Contains("Event_Dungeon_Christmas"))
		{
			GameObject obj = ManagerCS.instance.LoadInGameResource("Re_Effect/snow/e_snow") as GameObject;
			SnowEffectObject = GameObject.Instantiate(obj) as GameObject;
			SnowEffectObject.transform.parent = pMainCamera.gameObject.transform;
			SnowEffectObject.transform.localPosition = new Vector3(0, -2.5f, 0);
			SnowEffectObject.transform.rotation = Quaternion.Euler(new Vector3(90f, 0, 0));
		}
		else
		{
			SnowEffectObject = null;
		}
	}
	
	/// <summary>
	/// The leader starts at portal 1, or at portal 2 when the scene list is non-empty and the
	/// current scene's StartPositionType is 1. Under FRIEND_TYPE recall, the true flag,
	/// LeaderObject, skill button and camera target go to LFData[1] in InitFriendLoad instead of
	/// here.
	/// </summary>
	void InitLeaderLoad()
	{		
		if(TestMode == true)
		{
			return;
		}
		
		Transform TargetPos = PortalObjectManager.PortalCollider_1.gameObject.transform;
		
		if(ManagerCS.instance.MaxSceneNumber > 0 && ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 1)
		{
			TargetPos = PortalObjectManager.PortalCollider_2.gameObject.transform;
		}

		GameObject 		pObj = null;
		GameObject 		pUnitObj = null;
		GameObject 		TargetRes = null;
		GameObject 		TargetRes_Cos = null;
		LeaderAction 	pLeaderAction = null;
		
		TargetRes 		= ManagerCS.instance.LFData[0].PrefabData;
		pUnitObj 		= ManagerCS.instance.LFData[0].ResourceData;
		TargetRes_Cos 	= ManagerCS.instance.LFData[0].CostumeData;

		pObj 			= GameObject.Instantiate(TargetRes, TargetPos.position, TargetPos.rotation) as GameObject;
		pLeaderAction 	= pObj.GetComponent<LeaderAction>();
		LeaderList.Add(pObj);

		if(ManagerCS.instance.RecallType == HERO_RECALL_TYPE.FRIEND_TYPE)
		{
			pLeaderAction.InitLeaderAction(1000, false, pUnitObj, TargetRes_Cos, ManagerCS.instance.LFData[0], true, false);
		}
		else
		{
			pLeaderAction.InitLeaderAction(1000, true, pUnitObj, TargetRes_Cos, ManagerCS.instance.LFData[0], true, false);
			ManagerCS.instance.LeaderObject = pObj;
			LoadLeaderSkillButtonImage(ManagerCS.instance.LFData[0].Index);
			InitPlayerCameraTartget();
			if(IsEventMode == false)
			{
				pLeaderAction.SetReloadObjects();
			}
		}
		
		// The warp effect is parented under LeaderList[0] and left inactive, and
		// MoveLeaderPositionEffect later finds it by its "(Clone)" name.
		GameObject obj = GameObject.Instantiate( ManagerCS.instance.LoadInGameResource("Re_Effect/event/e_defense_warp")) as GameObject;
		obj.transform.parent = LeaderList[0].transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(false);
	}

	/// <summary>
	/// Turning the effect off and then on again restarts it even if it is still playing.
	/// </summary>
	public void MoveLeaderPositionEffect()
	{
		Transform obj = LeaderList[0].transform.FindChild("e_defense_warp(Clone)");
		if(obj != null)
		{
			obj.gameObject.SetActive(false);
			obj.gameObject.SetActive(true);
		}
	}

	//일부 게임(듀얼, 타임어택 등등)이  Awake 에 로드하고 있었던 위치 저장해 줌
	public void InitLeaderPosition()
	{
		Transform 		TargetPos = PortalObjectManager.PortalCollider_1.gameObject.transform;

		if(ManagerCS.instance.MaxSceneNumber > 0 && ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 1)
		{
			TargetPos = PortalObjectManager.PortalCollider_2.gameObject.transform;
		}

		// Twist dungeons always use portal 2, whatever StartPositionType says.
		if(ManagerCS.instance.GameType == GAME_TYPE.TWISTDUNGEON_GAME_TYPE)
		{
			TargetPos = PortalObjectManager.PortalCollider_2.gameObject.transform;

			LeaderList[0].transform.position = TargetPos.position;
			LeaderList[0].transform.rotation = TargetPos.rotation;
		}
		else
		{
			LeaderList[0].transform.position 	= TargetPos.position;
			LeaderList[0].transform.rotation 	= TargetPos.rotation;
		}

	}
	
	/// <summary>
	/// An index of 0 in LFData[1] means there is no friend, so nothing is spawned and LeaderList
	/// keeps a single entry.
	/// </summary>
	void InitFriendLoad()
	{
		if(ManagerCS.instance.LFData[1].Index == 0)
			return;
		
		
		GameObject 		pObj = null;
		GameObject 		pUnitObj = null;
		GameObject 		TargetRes = null;
		GameObject 		TargetRes_Cos = null;
		LeaderAction 	pLeaderAction = null;
		
		
		Transform		TargetPos = PortalObjectManager.PortalCollider_1.gameObject.transform;
		
		if(ManagerCS.instance.MaxSceneNumber > 0 && ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].StartPositionType == 1)
		{
			TargetPos = PortalObjectManager.PortalCollider_2.gameObject.transform;
		}
		
		TargetRes 		= ManagerCS.instance.LFData[1].PrefabData;
		pUnitObj 		= ManagerCS.instance.LFData[1].ResourceData;
		TargetRes_Cos 	= ManagerCS.instance.LFData[1].CostumeData;

		pObj 			= GameObject.Instantiate(TargetRes, TargetPos.position, TargetPos.rotation) as GameObject;
		pLeaderAction 	= pObj.GetComponent<LeaderAction>();
		LeaderList.Add(pObj);
		
		
		if(ManagerCS.instance.RecallType == HERO_RECALL_TYPE.FRIEND_TYPE)
		{
			pLeaderAction.InitLeaderAction(1001, true, pUnitObj, TargetRes_Cos, ManagerCS.instance.LFData[1], true, false);
			ManagerCS.instance.LeaderObject = pObj;
			LoadLeaderSkillButtonImage(ManagerCS.instance.LFData[1].Index);
			InitPlayerCameraTartget();
			if(IsEventMode == false)
			{
				pLeaderAction.SetReloadObjects();
			}
		}
		else
		{
			pLeaderAction.InitLeaderAction(1001, false, pUnitObj, TargetRes_Cos, ManagerCS.instance.LFData[1], true, false);
		}
	}
	
	/// <summary>
	/// The call is forwarded only to the first leader, and only if it exists and has a
	/// LeaderAction.
	/// </summary>
	public void BeforeInPortal()
	{
		if(LeaderList.Count > 0 && LeaderList[0] != null)
		{
			LeaderAction pLeaderAction = LeaderList[0].GetComponent<LeaderAction>();
			if(pLeaderAction != null)
			{
				pLeaderAction.BeforeInPortal();
			}
		}
	}

	/// <summary>
	/// Skill slots from 1 upward are hidden first and slot 0 is left alone. Supporter j then uses
	/// UI slot j+1, and supporters whose IsSetOn is false keep their slot hidden.
	/// </summary>
	void InitSupporterLoad()
	{
		if(TestMode == true)
			return;
		
		GameObject 		pObj = null;
		
		GameObject 		TargetRes = null;
		GameObject 		pUnitObj = null;
		GameObject 		TargetRes_Cos = null;
		SupporterAction pSupporterAction = null;

		SkillDesc pSkillDesc = null;
		SkillOptionDesc pSkillOptionDesc = null;
		int Skill_Idx = 0;
		string PathInfo = null;
		
		int i = 1;
		int length = SkillIcon.Length;
		for(;i < length;++i)
		{
			SkillIcon[i].gameObject.SetActive(false);
			AwakenPrimarySkillIcon[i].gameObject.SetActive(false);
		}
		

		for(int j = 0, jMax = ManagerCS.instance.SupporterData.Length;j < jMax;j++)
		{
			if(ManagerCS.instance.SupporterData[j].IsSetOn == false)
				continue;
			

			TargetRes 		= ManagerCS.instance.SupporterData[j].PrefabData;
			pUnitObj 		= ManagerCS.instance.SupporterData[j].ResourceData;
			TargetRes_Cos 	= ManagerCS.instance.SupporterData[j].CostumeData;

			pObj 			= GameObject.Instantiate(TargetRes) as GameObject;
			pSupporterAction = pObj.GetComponent<SupporterAction>();
			pSupporterAction.InitSupporterAction(j, pUnitObj, TargetRes_Cos, ManagerCS.instance.SupporterData[j], false, false);
			SupportList.Add(pObj);


			SkillEff1[j + 1].SetActive(false);
			AwakenPrimary2SkillBtnEff[j + 1].SetActive(false);
			SkillEff3[j + 1].SetActive(false);

			pSkillDesc = null;
			pSkillOptionDesc = null;

			HeroBases pHero = TableManagerCS.instance.HeroTable.FindHeroBase(ManagerCS.instance.SupporterData[j].Index);
			
			Skill_Idx = pHero.skillprimary;
			TableManagerCS.instance.SkillPrimaryHeroTable.Find(Skill_Idx, ref pSkillDesc, ref pSkillOptionDesc);

			SkillIcon[j + 1].gameObject.SetActive(true);
			SkillIcon[j + 1].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, pSkillOptionDesc.g_index);
			PathInfo = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.SupporterData[j].Index, 0, ManagerCS.instance.SupporterData[j].CostumeManidx);
			SkillIcon[j + 1].transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, PathInfo);

			
			// Heroes above grade 7 get their second primary skill icon loaded but kept hidden with
			// the lock off. Lower grades show the lock instead.
			int grade = pHero.grade;
			if(grade > 7)
			{
				pSkillDesc = null;
				pSkillOptionDesc = null;
				
				int Skill_Idx2 = 0;
				
				Skill_Idx2 = pHero.skillprimary2;
				TableManagerCS.instance.SkillPrimaryHeroTable2.Find(Skill_Idx2, ref pSkillDesc, ref pSkillOptionDesc);
				
				AwakenPrimarySkillIcon[j + 1].LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, pSkillOptionDesc.g_index);

				AwakenPrimarySkillIcon[j + 1].gameObject.SetActive(false);
				AwakenPrimarySkillIcon[j + 1].transform.FindChild("lock").gameObject.SetActive(false);
			}
			else
			{
				AwakenPrimarySkillIcon[j + 1].transform.FindChild("lock").gameObject.SetActive(true);
			}

			SkillIcon[j + 1].transform.FindChild("photo").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_128, PathInfo);
		}
	}
	
	/// <summary>
	/// SetPetEtcSkill applies pet skills only to heroes already in LeaderList and SupportList, so
	/// pets must be loaded after leaders, friend and supporters.
	/// </summary>
	void InitPetLoad()
	{
		if (TestMode == true)
			return;

		GameObject 		pObj = null;
		
		GameObject 		TargetRes = null;
		GameObject 		pUnitObj = null;
		GameObject 		TargetRes_Cos = null;
		SupporterAction pSupporterAction = null;


		for(int j = 0; j < ManagerCS.instance.PetData.Count; j++)
		{

			TargetRes 		=	ManagerCS.instance.PetData[j].PrefabData;
			pUnitObj 		=	ManagerCS.instance.PetData[j].ResourceData;
			TargetRes_Cos 	=	ManagerCS.instance.PetData[j].CostumeData;

			pObj 			= 	GameObject.Instantiate(TargetRes) as GameObject;
			pSupporterAction = pObj.GetComponent<SupporterAction>();
			pSupporterAction.InitPetAction(0, pUnitObj, TargetRes_Cos, ManagerCS.instance.PetData[j], false, false);
			SetPetEtcSkill(ManagerCS.instance.PetData[j]);
			
			PetList.Add(pObj);
		}
	}

	// 펫 버프 스킬과 각성 스킬을 리더와 서포터에게 적용한다
	void SetPetEtcSkill(PlayersData _data)
	{
		// Every pet adds its buff and awaken skills to every leader and supporter, so with two
		// pets each hero receives both pets' skills.
		LeaderAction pLeaderAction = null;
		for(int i = 0; i < LeaderList.Count; i++)
		{
			pLeaderAction = LeaderList[i].GetComponent<LeaderAction>();
			if(pLeaderAction != null)
			{
				pLeaderAction.AddPetBuffSkill(_data.PetBuffSkillData);
				pLeaderAction.AddPetAwakenSkill(_data.AwakenPetSkillDataList);
			}
		}

		SupporterAction pSupporterAction = null;
		for(int i = 0; i < SupportList.Count; i++)
		{
			pSupporterAction = SupportList[i].GetComponent<SupporterAction>();
			if(pSupporterAction != null)
			{
				pSupporterAction.AddPetBuffSkill(_data.PetBuffSkillData);
				pSupporterAction.AddPetAwakenSkill(_data.AwakenPetSkillDataList);
			}
		}
	}

	/// <summary>
	/// Defense picks a random track from 0 to 6, because the integer Range excludes its upper
	/// bound. For MO, boss type 1 gives track 22. Music is started only if nothing is already
	/// playing.
	/// </summary>
	void InitBGM()
	{
		if(TestMode != true && IsEventMode != true)
		{
			if(ManagerCS.instance.GameType == GAME_TYPE.DEFENSE_GAME_TYPE)
			{
				ManagerCS.instance.PlayBgmNumber = UnityEngine.Random.Range(0, 7);
			}
			else if(ManagerCS.instance.GameType == GAME_TYPE.MODUNGEON_GAME_TYPE)
			{
				int bossType = ManagerCS.instance.GetBossRaidBossType() - 1;
				ManagerCS.instance.PlayBgmNumber = 22 + bossType; //BGMManager.cs을 보면 bgm - 1 이라 22 시작임
			}
			else if(ManagerCS.instance.SceneInfo_List != null)
			{
				ManagerCS.instance.PlayBgmNumber = SoundBGM.instance.GetBgmNumber(ManagerCS.instance.SceneInfo_List[ManagerCS.instance.CurrentSceneNumber].SceneName);
			}

			if( SoundBGM.instance.IsPlaying() == false )
			{
				SoundBGM.instance.Play(ManagerCS.instance.PlayBgmNumber);
			}
		}
	}
}
