/*
 * Runs a PvP battle scene in one of three modes (normal arena, guild war or arena tournament),
 * chosen by the global manager's GameType. Start sets up the cameras, runs a mode-specific init
 * (teams, pets, timer, UI), then a play step that chains coroutines: match or round info, a start
 * effect, then CorutineGameReady, which sets IsStart, plays the intro camera animation and hands
 * the view back to the main camera. Update does nothing until Start has finished, then runs skill
 * ordering, cooldowns, result checks, timer, HP gauges and camera each frame, and handles the back
 * key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.WorldArena;
using ServerCommon.GuildConquest.GuildWar;
using ServerCommon.ArenaTournament;


using Soccer;


using CodeStage.AntiCheat.ObscuredTypes;


public partial class PvpManager : MonoBehaviour {
	/// <summary>
	/// Main camera; InitCameraObject disables it for the intro and CorutineGameReady enables it
	/// again.
	/// </summary>
	[HideInInspector]
	public Camera pMainCamera;
	Camera pSubCamera;
	
	/// <summary>
	/// Fetched from the main camera at the top of CorutineResetCameraTarget; that step runs before
	/// the coroutine's first yield, so it is already set when InitCameraObject uses it just after
	/// starting that coroutine.
	/// </summary>
	CameraAction pCameraAction;
	
	/// <summary>
	/// Intro camera instance; it is destroyed at the end of the game-ready sequence, so later code
	/// must not expect it to exist.
	/// </summary>
	GameObject EventCameraObject;
	
	public AreaInfo curAreaInfo;
	public GameObject LeaderObject;

	public GameObject[] MyTeam;
	public GameObject[] MyPet;
	public GameObject[] EnemyTeam;
	public GameObject[] EnemyPet;

	float StartCameraDistance;
	float StartCameraV;

	/// <summary>
	/// Both are set to the mode's match length during init; GetPvpStartTime exposes the start
	/// value.
	/// </summary>
	Figo PvpStartTime = 0.0f;
	Figo PvpPlayTime = 0.0f;

	bool bEndArena = false;
	bool bEndGuildPvp = false;

	Inzaghi MyTeam_Hp = 0;
	Inzaghi MyTeam_MaxHp = 0;
	
	Inzaghi EnemyTeam_Hp = 0;
	Inzaghi EnemyTeam_MaxHp = 0;
	
	float posSpace = 15.0f;
	float posGuildSpace = 20.0f;

	float NavRadius = 0.4f;

	public GameObject FadeInOutObject;

	List<object> packet = new List<object>();
	
	WorldArena_EndResultInfo EndArenaMatchRes=null;

	List<LoadCharacter> list_LoadMyChar = new List<LoadCharacter>();
	List<LoadCharacter> list_LoadEnemyChar = new List<LoadCharacter>();
	List<RoundCombatResultDesc> list_Rounds = new List<RoundCombatResultDesc>();

	public GameObject InGamePanel;
	public GameObject MatchInfoPanel;
	public GameObject ResultPanel;
	public GameObject[] SkillBtns;
	public GameObject[] SkillNonBtns;

	public Transform ArenaBuff;
	string RevParam;
	
	/// <summary>
	/// False during init; CorutineGameReady sets it 1.9 s after it starts.
	/// </summary>
	bool IsStart = false;
	
	TweenAlpha TweenAlphaComponent;

	float StartCameraZoomSpeed = 0.4f;
	
	/// <summary>
	/// Gates Update, so no per-frame logic runs before Start has built the teams.
	/// </summary>
	bool IsManagerStart = false;
	[HideInInspector]
	public bool IsAutoMode = false;
	
	[HideInInspector]
	public bool IsMyTeamTotalCoolTime = false;
	float MyTeamTotalCoolStartTime = 0.0f;
	
	[HideInInspector]
	public bool IsEnemyTeamTotalCoolTime = false;
	float EnemyTeamTotalCoolStartTime = 0.0f;
	
	public GameObject ArenaRevenge;
	public GameObject[] MyState;
	public GameObject[] EnemyState;
	
	/// <summary>
	/// Starts at 0; LoadGuildPvpResource raises it to 1 before InitGuildPvp reads it. Above 1, the
	/// intro waits are shorter.
	/// </summary>
	int CurrentRoundCnt = 0;
	bool bGoNextRound = false;
	/// <summary>
	/// For guild war, this is the number of squads in the start-combat result, one per round.
	/// </summary>
	int MaxRound = 0;

	[HideInInspector]
	public bool ReturnMove = false;

	/// <summary>
	/// Copied from the manager in PlayPvp; the start position and once flags sit beside each order
	/// list.
	/// </summary>
	bool bCustomSkillOrder = false;
	List<int> CustomSkillOrder = new List<int>();
	int CustomStartPos = 0;
	bool bOrderOnce = false;

	bool bEnemyCustomSkillOrder = false;
	List<int> EnemyCustomSkillOrder = new List<int>();
	int EnemyCustomStartPos = 0;
	bool bEnemyOrderOnce = false;

	List<PvpAction> EnemyEyeCatchingSkillType_List = new List<PvpAction>();	//필살기 관련 - PvpCode 때문에 public이 아님
	List<PvpAction> MyEyeCatchingSkillType_List = new List<PvpAction>();	//내 필살기 관련 - PvpCode 때문에 public이 아님

	TestKeycord testKeyCord;

	bool isWin = false;

	bool bGoLobby = false;
	bool bGoGuildPvp = false;

	bool bArenaTournamentRoundEnd = false;
	ArenaTournamentEndCombatResultParameter ArenaTournamentEndParm;
	List<TournamentRoundResult> MyTournamentResultInfo = new List<TournamentRoundResult>();
	List<TournamentRoundResult> EnemyTournamentResultInfo = new List<TournamentRoundResult>();

	public UISprite[] Primary2TimeSprite;
	public GameObject[] AwakenPrimary2SkillBtnEff;
	public IconLoad[] AwakenPrimarySkillIcon;
	
	
	public GameObject[] Lock_ChainObj;


	//전투 통계
	#region Battle Info. Class
	public GameObject ArenaResultMyInfoObj;
	public GameObject ArenaResultEnemyInfoObj;

	BattleInfoStatisticsStateTeamInfo StatisticsStateTeamInfo;

	List<StatisticsHeroInfo> MyHeroInfo;
	List<StatisticsHeroInfo> EnemyHeroInfo;
	#endregion
	GameObject NewIcon;//new 아이콘

	int EnemyTeamPoint;
	int MyTeamPoint;


	
	// Use this for initialization
	void Start () {
		// Keeps the device screen on for the whole battle.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		ManagerCS.instance.ResetHeroAssetData();

		ManagerCS.instance.PlayBgmNumber = 1;
		SoundBGM.instance.Play(ManagerCS.instance.PlayBgmNumber);

		InitCameraObject();

		// The first chain picks the init for the mode, and the second picks the play step. Arena
		// tournament also uses PlayGuildPvp.
		if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE) {
			IsAutoMode = true;
			InitPvp();
		} else if(ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE) {
			IsAutoMode = true;
			ArenaBuff.gameObject.SetActive(false);
            LoadGuildPvpResource();
            InitGuildPvp();
        } else if(ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE) {
            IsAutoMode = true;
            ArenaBuff.gameObject.SetActive(false);
			InitArenaTournamentResource();
			InitArenaTournamentPvp();
		}
		
		if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE) {
			PlayPvp();
		} else if(ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE) {
			PlayGuildPvp();
        } else if(ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE) {
			PlayGuildPvp();
		}
		
		//원스톤 스킬 초기화
		for(int i = 0; i < AwakenPrimary2SkillBtnEff.Length; i++) {
			DeActiveAwakenPrimary2SkillBtnEff(i);
        }
		SuperAwakenPrimarySkillIconAllOff();


		// Set only after init and play have started, so Update's per-frame checks never see
		// unbuilt teams.
		IsManagerStart = true;
		
		//치팅 테스트
		ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
		ObscuredByte.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
		ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
		ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
		ObscuredBool.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
		ObscuredString.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999).ToString());

		// Keeps re-keying for as long as this component runs its coroutines.
		StartCoroutine(UpdateCryptoKey());
	}
	/// <summary>
	/// Loops forever. WaitForSeconds uses scaled time, so re-keying stops while timeScale is 0, for
	/// example while the exit popup is open.
	/// </summary>
	IEnumerator UpdateCryptoKey () {
		while(true) {
			ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
			ObscuredByte.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
			ObscuredFloat.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
			ObscuredLong.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999));
			ObscuredBool.SetNewCryptoKey((byte)UnityEngine.Random.Range(1000, 9999999));
			ObscuredString.SetNewCryptoKey(UnityEngine.Random.Range(1000, 9999999).ToString());

			yield return new WaitForSeconds(2.5f);
		}
	}

	public Figo GetPvpStartTime (){
		return PvpStartTime;
	}
	
	void Awake () {
		
	}
	
	/// <summary>
	/// Takes the custom skill orders for both teams from the manager, then gives the manager fresh
	/// empty lists and clears its flags. The match keeps the old list objects, and the next match
	/// starts with no custom order unless one is set again.
	/// </summary>
	public void PlayPvp()
	{
		SetGameReady();
		
		MatchInfoPanel.SetActive(true);
		StartCoroutine(SetPvpMatchInfo());
		
		bCustomSkillOrder = ManagerCS.instance.bPvpCustomSkillOrder;
		CustomSkillOrder = ManagerCS.instance.PvpCustomSkillOrder;
		ManagerCS.instance.bPvpCustomSkillOrder = false;
		ManagerCS.instance.PvpCustomSkillOrder = new List<int>();

		
		bEnemyCustomSkillOrder = ManagerCS.instance.bPvpEnemyCustomSkillOrder;
		EnemyCustomSkillOrder = ManagerCS.instance.PvpEnemyCustomSkillOrder;
		ManagerCS.instance.bPvpEnemyCustomSkillOrder = false;
		ManagerCS.instance.PvpEnemyCustomSkillOrder = new List<int>();
		
		Debug.LogWarning("-- 스킬 순서 세팅 --");
		Debug.LogWarning("Myteam:"+bCustomSkillOrder);
		for(int i=0; i<CustomSkillOrder.Count; i++){
			Debug.LogWarning(i+":"+CustomSkillOrder[i]);
		}
		Debug.LogWarning("Enemyteam:"+bEnemyCustomSkillOrder);
		for(int i=0; i<EnemyCustomSkillOrder.Count; i++){
			Debug.LogWarning(i+":"+EnemyCustomSkillOrder[i]);
		}
	}
	
	/// <summary>
	/// Shows no match info panel; it goes straight to the round banner and ready sequence. Arena
	/// tournament uses it too.
	/// </summary>
	void PlayGuildPvp()
	{
		SetGameReady();
		StartCoroutine(SetGuildPvpRoundInfo());
	}
	
	/// <summary>
	/// Result checks run before the timer and HP gauge updates in each frame.
	/// </summary>
	void Update () {
		if(!IsManagerStart)
			return;

		UpdateSkillOrder();	
		
		UpdateCustomSkillOrder();
		
		CheckNaturalRecoveryChargeBP();
		
		UpdateCoolTime();

		CheckAutoModePrimary2SkillActive();
		
		UpdateCheckResult();
		UpdateCheckGuildResult();
		UpdatePvpTime();
		
		UpdateHpGauge();
		
		UpdateCamera();

		UpdateEyeCatchingSkillEnd();
		
		UpdateCheckEndArenaTournamentRound();
		
		// Back key priority: while a "LoadScene" object exists the input is swallowed; next, an
		// open REC error popup is confirmed; next, open popups are closed and time resumes;
		// otherwise, if no result is shown, an exit confirmation opens and time is frozen. Cancel
		// calls RestoreScale.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(GameObject.Find("LoadScene") != null) {
				Input.ResetInputAxes();
			} else {
				if(ManagerCS.instance.GetPlayRECObj() != null) {
					PlayRECFunction tmpPRF = ManagerCS.instance.GetPlayRECObj().GetComponent<PlayRECFunction>();
					if(tmpPRF != null) {
						if(tmpPRF.ErrorPopup != null) {
							tmpPRF.OkBtn();
							return;
						}
					}
				}

					if(PopupManager.CurrentPops.Count > 0) {
						Input.ResetInputAxes();
						PopupManager.instance.RemoveAllPops();
						RestoreScale();
					} else {
						if(ResultPanel.activeInHierarchy == false) {
							Input.ResetInputAxes();
							PopupManager.instance.MakePopup(PopupType.OKCLRMOREGAME, SSLocalization.Format("InArena", 16), ExitGame, RestoreScale);
							Time.timeScale = 0.0f;
						}
					}

			}
		}
	}

	void ExitGame()
	{
		ManagerCS.ExitGame();
	}

	void RestoreScale()
	{
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Pausing the app freezes game time, and resuming always sets it back to 1.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{	
		if(pauseStatus)
		{
			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}
	
	/// <summary>
	/// Reads MaxRound from the squad count and moves the round counter to 1 before InitGuildPvp
	/// uses it. It fills in name, costume icon and flag for both sides; the flags load in
	/// coroutines, so they can appear a little later.
	/// </summary>
	void LoadGuildPvpResource()
	{
		MaxRound = ManagerCS.instance.StartCombatInGuildWarResult.mySquadinfo.list.Count;
		
		CurrentRoundCnt++;
		
		GameObject tMyInfo = InGamePanel.transform.FindChild("anchor/MyTeam").gameObject;
		tMyInfo.transform.FindChild("name").GetComponent<UILabel>().text = ManagerCS.instance.GuildWarInGameMyInfo.nickName;
		string temCheckIconName = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.GuildWarInGameMyInfo.idx, ManagerCS.instance.GuildWarInGameMyInfo.cosIdx, 0);

		tMyInfo.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, temCheckIconName);
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.GuildWarInGameMyInfo.country , tMyInfo.transform.FindChild("flag").GetComponent<UITexture>()));

		GameObject tEnemyInfo = InGamePanel.transform.FindChild("anchor/MatchTeam").gameObject;
		tEnemyInfo.transform.FindChild("name").GetComponent<UILabel>().text = ManagerCS.instance.GuildWarInGameEnemyInfo.nickName;
		string tEnemyIconName = ManagerCS.instance.GetHeroCostumeIcon(ManagerCS.instance.GuildWarInGameEnemyInfo.idx, ManagerCS.instance.GuildWarInGameEnemyInfo.cosIdx, 0);
		tEnemyInfo.transform.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, tEnemyIconName);
		StartCoroutine(ManagerCS.instance.GetCountryFlag(ManagerCS.instance.GuildWarInGameEnemyInfo.country , tEnemyInfo.transform.FindChild("flag").GetComponent<UITexture>()));
	}
	
	/// <summary>
	/// The buff panel shows only when the manager holds a buff and the table has a row with the
	/// same buffidx; its attack, defense and HP rates fill the labels. NewIcon is loaded before the
	/// team setup and cleared afterwards, so it exists only during init.
	/// </summary>
	void InitPvp()
	{
		IsStart = false;

		NewIcon = Resmanager.Load("UI/Icon/New_Icon", "prefab") as GameObject;
		if(ManagerCS.instance.ArenaBuff != null) {
			WorldArenaInfoTable.BuffInfo tempData = TableManagerCS.instance.WorldArenaInfoTable.arenabufflist.Find(
				delegate(WorldArenaInfoTable.BuffInfo row) {
				return  row.buffidx == ManagerCS.instance.ArenaBuff.buffidx;
			});

			if(tempData != null) {
				ArenaBuff.FindChild("attak/percent").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 160, tempData.atkRate);
				ArenaBuff.FindChild("defense/percent").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 160, tempData.defRate);
				ArenaBuff.FindChild("strength/percent").GetComponent<UILabel>().text = SSLocalization.Format("Arena", 160, tempData.hpRate);

				ArenaBuff.gameObject.SetActive(true);
			} else {
				ArenaBuff.gameObject.SetActive(false);
			}

		} else {
			ArenaBuff.gameObject.SetActive(false);
		}

		InitMyTeam();
		InitMyPet();
		
		InitEnemyTeam();
		InitEnemyPet();
		
		// The match length comes from the NormalPVP constant, cast to float.
		PvpPlayTime = (float)GameConstraints.NormalPVP;
		PvpStartTime = PvpPlayTime;
		
		SetTimerText();

		NewIcon = null;
	}

	/// <summary>
	/// The current round number picks which squad each side fields.
	/// </summary>
	void InitGuildPvp()
	{
		IsStart = false;
		
		PvpPlayTime = (float)GameConstraints.GuildPVP;
		PvpStartTime = PvpPlayTime;
		
		SetTimerText();

		InGamePanel.transform.FindChild("anchor/Round").GetComponent<UILabel>().text = SSLocalization.Format("InGuildPvp", 17, CurrentRoundCnt);

		InitGuildMyTeam(CurrentRoundCnt);
		InitGuildMyPet(CurrentRoundCnt);
		
		InitGuildEnemyTeam(CurrentRoundCnt);
		InitGuildEnemyPet(CurrentRoundCnt);
	}

	#region Visual Function

	/// <summary>
	/// Shows the match info panel for 2.3 s, then starts the combat start effect and the ready
	/// sequence together.
	/// </summary>
	IEnumerator SetPvpMatchInfo()
	{
		yield return new WaitForSeconds(2.3f);
		MatchInfoPanel.SetActive(false);
		
		StartCoroutine(CorutineEffect("Prefab/Etc/e_arena_combat_start", 0.0f));

		StartCoroutine(CorutineGameReady());
	}

	/// <summary>
	/// After 0.5 s it shows the round banner and starts the ready sequence.
	/// </summary>
	IEnumerator SetGuildPvpRoundInfo()
	{
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(CorutineEffect("Prefab/Etc/GuildWarRound", 0.0f));
		
		StartCoroutine(CorutineGameReady());
	}
	
	/// <summary>
	/// Normal PvP timeline: 1.9 s to IsStart, 0.5 s to ResetGameReady, 2.2 s to camera handover,
	/// 4.6 s in all. Guild war and tournament wait 1.5 s before ResetGameReady in round 1 and 0.5 s
	/// after that, so 1.9 + 1.5 + 1.5 = 4.9 s, then 3.9 s.
	/// </summary>
	IEnumerator CorutineGameReady()
	{
		if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE) {
			yield return new WaitForSeconds(1.9f);
			
			IsStart = true;
			
			EventCameraObject.GetComponentInChildren<Animation>().Play();

			yield return new WaitForSeconds(0.5f);
			
			ResetGameReady();

			yield return new WaitForSeconds(2.2f);
			
			pMainCamera.enabled = true;
			pSubCamera.enabled = true;
			
			// Same settings UpdateCamera re-issues each frame in normal PvP: 4 units farther and 7
			// lower on V than the area defaults.
			pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance+4.0f, curAreaInfo.Camera_H, curAreaInfo.Camera_V - 7.0f, 0.1f, 0.3f, true);
			
			Destroy(EventCameraObject);
		} else if(ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE) {
			yield return new WaitForSeconds(1.9f);
			
			IsStart = true;
			
			EventCameraObject.GetComponentInChildren<Animation>().Play();
			
			if(CurrentRoundCnt > 1) {
				yield return new WaitForSeconds(0.5f);
			} else {
				yield return new WaitForSeconds(1.5f);
			}
			
			ResetGameReady();
			
			yield return new WaitForSeconds(1.5f);
			
			pMainCamera.enabled = true;
			pSubCamera.enabled = true;
			
			pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance, curAreaInfo.Camera_H, curAreaInfo.Camera_V, 0.1f, 0.3f, true);
			
			if(EventCameraObject != null) {
				Destroy(EventCameraObject);
			}
		} else if(ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE) {
			yield return new WaitForSeconds(1.9f);
			
			IsStart = true;
			
			EventCameraObject.GetComponentInChildren<Animation>().Play();
			
			if(CurrentRoundCnt > 1) {
				yield return new WaitForSeconds(0.5f);
			} else {
				yield return new WaitForSeconds(1.5f);
			}
			
			// Tournament sets no new camera info here; the camera keeps what it had.
			ResetGameReady();
			
			yield return new WaitForSeconds(1.5f);
			
			pMainCamera.enabled = true;
			pSubCamera.enabled = true;

			if(EventCameraObject != null) {
				Destroy(EventCameraObject);
			}
		}
	}
	
	/// <summary>
	/// For the round banner, the label is written on the loaded prefab itself before cloning, so
	/// the clone shows the current round.
	/// </summary>
	IEnumerator CorutineEffect(string _ResourceName, float _DelayTime)
	{
		yield return new WaitForSeconds(_DelayTime);
		
		GameObject temObject = Resources.Load(_ResourceName) as GameObject;
		if(_ResourceName.Equals("Prefab/Etc/GuildWarRound")){
			temObject.transform.FindChild("RoundCount").GetComponent<UILabel>().text = SSLocalization.Format("InGuildPvp", 17, CurrentRoundCnt);
		}
		// The prefab's position and scale are saved and then set again as local values, because
		// setting transform.parent keeps the world position.
		Vector3 temPos = temObject.transform.position;
		Vector3 temScale = temObject.transform.localScale;
		GameObject temGameobject = Instantiate(temObject) as GameObject;
		
		temGameobject.transform.parent = GameObject.Find("WarningCamera").transform;
		
		temGameobject.transform.localPosition = temPos;
		temGameobject.transform.localScale = temScale;
	}
	
	#endregion
	
	#region Camera Setting
	
	/// <summary>
	/// Returns early if the map is already in the scene. Otherwise the first map folder whose name
	/// appears in the loaded scene name and whose resource loads wins; the clone is renamed without
	/// "(Clone)".
	/// </summary>
	void LoadMapInfo()
	{
		if(GameObject.Find("AreaCameraList") != null) {
			return;
		}

		GameObject tempMap = null;
		string temResourceName = null;
		int Idx = 0;

		for(int i = 0; i < ManagerCS.instance.MapFolders.Length; i++) {
			Idx = Application.loadedLevelName.IndexOf(ManagerCS.instance.MapFolders[i]);
			if (Idx > -1) {
				temResourceName = "Map/" + ManagerCS.instance.MapFolders[i] + "/" + Application.loadedLevelName;
				tempMap = Resources.Load(temResourceName) as GameObject;
				if (tempMap != null)
					break;
			}

		}

		GameObject temGameObject = Instantiate(tempMap) as GameObject;
		temGameObject.name = temGameObject.name.Replace("(Clone)", string.Empty);
		temGameObject.name = temGameObject.name.Trim();
	}

	/// <summary>
	/// Reuses the scene's "Main Camera" or builds one from a prefab. Guild war and tournament set
	/// position (0, 9, 18.7), rotation (24, 180, 0) and a field of view of 45 on both cameras.
	/// </summary>
	void InitCameraObject()
	{
		GameObject temObject = GameObject.Find("Main Camera");
		
		if(temObject == null) {
			
			GameObject LoadCameraObject = Resources.Load("Prefab/Etc/Main Camera") as GameObject;
			temObject = Instantiate(LoadCameraObject) as GameObject;
			temObject.name = temObject.name.Replace("(Clone)", string.Empty);
			temObject.name = temObject.name.Trim();
			
			if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE) {
				temObject.transform.position = new Vector3(27.0f, 47.0f, 0.0f);
			} else if(ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE){
				temObject.transform.position = new Vector3(0.0f, 9.0f, 18.7f);
				temObject.transform.rotation = Quaternion.Euler(24.0f, 180.0f, 0.0f);
				temObject.transform.GetComponent<Camera>().fieldOfView = 45.0f;
				temObject.transform.FindChild("SubCamera").GetComponent<Camera>().fieldOfView = 45.0f;
			} else if(ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE){
				temObject.transform.position = new Vector3(0.0f, 9.0f, 18.7f);
				temObject.transform.rotation = Quaternion.Euler(24.0f, 180.0f, 0.0f);
				temObject.transform.GetComponent<Camera>().fieldOfView = 45.0f;
				temObject.transform.FindChild("SubCamera").GetComponent<Camera>().fieldOfView = 45.0f;
			}
		}
		
		if (temObject != null) {
			pMainCamera = temObject.GetComponent<Camera>();
			pSubCamera = temObject.transform.FindChild("SubCamera").GetComponent<Camera>();
			
			StartCoroutine(CorutineResetCameraTarget(0.0f));
		}
		
		//already exist area info
		if(curAreaInfo == null)
		{
			// Falls back to the AreaInfo on this object. Normal PvP first aims a quarter of
			// StartCameraDistance closer than the area distance.
			curAreaInfo = gameObject.GetComponent<AreaInfo>();
			
			if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE) {
				pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance - (StartCameraDistance/4), curAreaInfo.Camera_H, curAreaInfo.Camera_V, 0.001f, StartCameraZoomSpeed, false);
			}
		}

		// Tournament reuses the guild war intro camera prefab. The sub camera is turned off until
		// the intro ends.
		if(EventCameraObject == null)
		{
			if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE) {
				EventCameraObject = Resources.Load("Re_Effect/event/PVP_Camera") as GameObject;
				pSubCamera.enabled = false;
			} else if(ManagerCS.instance.GameType == GAME_TYPE.GUILDPVP_GAME_TYPE) {
				EventCameraObject = Resources.Load("Re_Effect/event/GuildPVP_Camera") as GameObject;
				pSubCamera.enabled = false;
			} else if(ManagerCS.instance.GameType == GAME_TYPE.ARENATOURNAMENT_GAME_TYPE) {
				EventCameraObject = Resources.Load("Re_Effect/event/GuildPVP_Camera") as GameObject;
				pSubCamera.enabled = false;
			}
			EventCameraObject = Instantiate(EventCameraObject) as GameObject;
		}
		
		// The intro animation waits, stopped, with the main camera off, until CorutineGameReady
		// plays it.
		EventCameraObject.GetComponentInChildren<Animation>().Stop();
		pMainCamera.enabled = false;
	}
	
	/// <summary>
	/// Reuses a scene object named "PVPCamera_Target" or creates one at height 1 for normal PvP and
	/// 0.68 for the other modes, then makes it both the camera target and the look target.
	/// </summary>
	public IEnumerator CorutineResetCameraTarget(float _WaitTime)
	{
		if(pCameraAction == null){
			pCameraAction = pMainCamera.GetComponent<CameraAction>();
		}
		yield return new WaitForSeconds(_WaitTime);
		
		GameObject _pObject = null;
		if(GameObject.Find("PVPCamera_Target") == null) {	
			_pObject = new GameObject();
			
			if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE) {
				_pObject.name = "PVPCamera_Target";
				_pObject.transform.position = new Vector3(0.0f, 1.0f, 0.0f);
			} else {
				_pObject.name = "PVPCamera_Target";
				_pObject.transform.position = new Vector3(0.0f, 0.68f, 0.0f);
			}
		} else {
			_pObject = GameObject.Find("PVPCamera_Target");
		}
		
		pCameraAction.SetCamera_OneTarget(_pObject);
		pCameraAction.SetLeaderLookTransform(_pObject);
	}
	
	/// <summary>
	/// Only in normal PvP and only while the main camera is on: it re-issues the post-intro camera
	/// settings each frame, holding the view in place.
	/// </summary>
	void UpdateCamera()
	{
		if(ManagerCS.instance.GameType == GAME_TYPE.PVP_GAME_TYPE){
			if(pMainCamera.enabled) {
				pCameraAction.SetNextCameraInfo(curAreaInfo.Camera_Distance+4.0f, curAreaInfo.Camera_H, curAreaInfo.Camera_V - 7.0f, 0.1f, 0.3f, true);
			}
		}
	}
	#endregion
	#region Formation
	/// <summary>
	/// idx 5 or more selects "formationGuild"; idx 0 or less becomes 1. So 3 gives "formation3", 0
	/// gives "formation1" and 7 gives "formationGuild". Each child's local position fills one of
	/// six slots, and unused slots stay Vector3.zero; the group must have no more than six
	/// children.
	/// </summary>
	private Vector3[] GetPvpFormation(int idx) {
		
		Vector3[] tem = new Vector3[6];
		
		GameObject _Formation = (GameObject)Resources.Load("Prefab/PvpFormation");
		
		string formationString = string.Empty;
		
		if(idx >= 5) {
			formationString = "formationGuild";
		} else {
			if(idx <= 0) {
				idx = 1;
			}
			
			formationString = "formation"+idx;
		}
		
		for(int i=0; i<_Formation.transform.FindChild(formationString).childCount; i++) {
			tem[i] = _Formation.transform.FindChild(formationString).GetChild(i).transform.localPosition;
		}
		
		return tem;
	}
	#endregion
}
