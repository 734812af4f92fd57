/*
 * Runs a settings panel whose tabs are filled from PlayerPrefs when Start runs; NGUI callbacks
 * then write each change back to PlayerPrefs and pass it on to the sound, quality, push and
 * platform modules. Booleans are stored as the strings that bool.ToString produces and are read
 * back by comparing with "True". A server switch goes from ChangeBtn, through an optional network
 * check that Update picks up, to a confirmation popup, and ChangeOKBtn then saves the chosen index
 * and restarts the game. Update treats Escape as a back key and closes the toast after a fixed
 * time. A three-button tap sequence and a typed code lead to a second server-switch path.
 */
using ServerCommon;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

public class GameConfiguration : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Flags for the tap-sequence buttons named "1" to "3". Each flag is indexed by the button name
    /// minus one, and all flags go back to false whenever "1" is tapped before all three are set.
    /// </summary>
    private bool[] activecode = new bool[3];
	/// <summary>
	/// Index 1 is the night-push row, which is shown only when the client language is KR.
	/// </summary>
	public GameObject[] PushObjs;
	/// <summary>
	/// Indexed by NoticePushType: 0 is the notice toggle and 1 is the night toggle.
	/// </summary>
	public UIToggle[] PushToggles;
	public GameObject ToastPopup;
	public UILabel ToastLabel;
	public UILabel RECLabel;
    
    /// <summary>
    /// Compared with code in SubmitServerSelect. The server choice there is applied only when the
    /// two are equal.
    /// </summary>
    protected int secretcode = 24860349;
    private int maxserver = 5;
    /// <summary>
    /// Blocks repeated logout taps. Only InitConfig clears it, so each panel instance makes at most
    /// one logout call.
    /// </summary>
    private bool touchLogoutbtn; 
	/// <summary>
	/// Last number parsed from the code input. It stays 0 until SubmitSecretCode runs.
	/// </summary>
	private int code = 0;
    /// <summary>
    /// Language key that is picked but not yet saved. SelectChangeLanguageBtn writes it to
    /// PlayerPrefs.
    /// </summary>
    private string ConfigLanguage = string.Empty;
    /// <summary>
    /// Name of the last server button pressed. ChangeServerPopup reads it later, possibly several
    /// frames later when the network check is in between.
    /// </summary>
    private string ServerButtonName = string.Empty;
    private bool isIntroActive;
	/// <summary>
	/// While this is set, Escape closes the alarm help popup before it does anything else.
	/// </summary>
	private bool isAlarmHelpPopup;
	/// <summary>
	/// Filled only when an AlarmTab child exists. SendHiveAllPush uses TryGetValue, so keys that
	/// are missing are skipped.
	/// </summary>
	private Dictionary<ManagerCS.LocalPushKeyType, UIToggle> PushToggleDic;

	private void Start()
	{
		// Snapshot of the login index when the panel opens. It marks the current server in the
		// server list and lets ChangeServerPopup skip picking the same server again.
		CurServerIdx = ApplicationData.loginIndex;

		activecode = new bool[3];
		code = 0;
		
		// The dictionary is built before InitConfig so that it is ready before any push callback
		// can run.
		PushToggleDic = new Dictionary<ManagerCS.LocalPushKeyType, UIToggle>();
		Transform AlarmTab = transform.FindChild("AlarmTab");
		if(AlarmTab != null)
		{
			PushToggleDic.Add(ManagerCS.LocalPushKeyType.AdventureKey, AlarmTab.FindChild("adventure_key").GetComponent<UIToggle>());
			PushToggleDic.Add(ManagerCS.LocalPushKeyType.TowerKey, AlarmTab.FindChild("tower_key").GetComponent<UIToggle>());
			PushToggleDic.Add(ManagerCS.LocalPushKeyType.ArenaKey, AlarmTab.FindChild("arena_key").GetComponent<UIToggle>());
			PushToggleDic.Add(ManagerCS.LocalPushKeyType.BossRaidTime, AlarmTab.FindChild("bossraid_time").GetComponent<UIToggle>());
		}

        // Loads every tab's widgets from PlayerPrefs before the China-only button hiding below.
        InitConfig();
        if (transform.FindChild("AccountTab/makerbtn") != null)
        {
            MakeBtnObj = transform.FindChild("AccountTab/makerbtn").gameObject;
        }
        if (transform.FindChild("AccountTab/introbtn") != null)
        {
            IntroBtnObj = transform.FindChild("AccountTab/introbtn").gameObject;
        }
        // Login index 4 hides both the credits button and the intro movie button. Either one may
        // be missing from the hierarchy, hence the null checks.
        if (ApplicationData.loginIndex == 4 /* China */)
        {
            if (MakeBtnObj != null)
            {
                MakeBtnObj.SetActive(false);
            }
            if (IntroBtnObj != null)
            {
                IntroBtnObj.SetActive(false);
            }
        }
	}

	/// <summary>
	/// Escape checks run in a fixed order, and any early return exits the whole method. On that
	/// frame the toast timer and the network-flag poll are skipped as well.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
			{
				return;
			}

			if (!ManagerCS.instance.bGuideQuestEscapePossible())
			{
				return;
			}

			// 튜토리얼 초기화 씬을 뛰어 넘지 못하도록 예외처리
			if(GameObject.Find("LoadScene") != null)
			{
				Debug.Log("d");
				// Clears input so other components don't also react to this Escape press while the
				// loading scene exists.
				Input.ResetInputAxes();
				return;
			}

			// 푸쉬 알람에 대한 상세 설명 닫기
			if (isAlarmHelpPopup)
			{
				SelectClosePushDetailHelp();
				return;
			}

			// Escape does something here only when a credit child exists. Open credits are closed
			// first. Otherwise a visible Restart prompt restarts the game, and if neither applies
			// the panel is destroyed.
			if (transform.FindChild("credit") != null)
			{
				Input.ResetInputAxes();

				if (transform.FindChild("credit").gameObject.activeInHierarchy)
				{
					SelectCloseMakerBtn();
				}
				else if (transform.FindChild("Restart") != null)
				{
					if (transform.FindChild("Restart").gameObject.activeInHierarchy)
					{
						SelectRestartBtn();
					}
					else
					{
						SelectCloseBtn();
					}
				}
			}
		}

		// The toast stays up for GameConstraints.PushToastRemoveTime seconds, counted by adding
		// deltaTime each frame. For example, if the limit were 2 at 60 fps, it would close after
		// about 120 frames.
		if (bToastOpen)
		{
			fToastTime += Time.deltaTime;
			
			if (fToastTime >= GameConstraints.PushToastRemoveTime)
			{
				CloseToastPopup();
			}
		}
		
		// Polls the flag that the network callback in GetCheckChinaIPWithNicknameDlg sets, so the
		// popup is built from Update.
		UpdateCheckChinaIPWithNickname();
	}

	private void InitConfig()
	{
        // Credit Show Defult : false
        Transform CreditObj = transform.FindChild("credit");
        if (CreditObj != null)
        {
            // Records where the container is now as the tween's start, so that ResetToBeginning in
            // SelectMakerBtn always scrolls back to this spot. This must happen before the credit
            // object is deactivated.
            TweenPosition CreditTween = transform.FindChild("credit/Scroll View/Container").GetComponent<TweenPosition>();
            CreditTween.SetStartToCurrentValue();			
            transform.FindChild("credit").gameObject.SetActive(false);
        }

        // When ManagerCS has no LeaderObject, all four tabs are loaded. Otherwise only the sound
        // tab is loaded.
        if (ManagerCS.instance.LeaderObject == null)
        {
            InitAccountTab();
            InitGameConfigTab();
            InitPushDetailTab();
            InitSoundTab();
        }
        else
        {
            InitSoundTab();
        }

		// A freshly opened panel always allows one logout attempt.
		this.touchLogoutbtn = false;
	}

	/// <summary>
	/// Fills the account tab: profile photo, nicknames, version, support contact, CS code and
	/// whether the logout button is shown.
	/// </summary>
	private void InitAccountTab()
    {
		Transform infoTempObj = transform.FindChild("AccountTab/info");

		UITexture photo = infoTempObj.FindChild("photo").GetComponent<UITexture>();
		UILabel hiveIDLabel = infoTempObj.FindChild("hiveID").GetComponent<UILabel>();
		UILabel gameIDLabel = infoTempObj.FindChild("gameID").GetComponent<UILabel>();
		UILabel versionLabel = infoTempObj.FindChild("ver").GetComponent<UILabel>();
		UILabel supportLabel = infoTempObj.FindChild("support").GetComponent<UILabel>();

        UILabel CScodeLabel = infoTempObj.FindChild("CScode").GetComponent<UILabel>();
		// The server-name label is optional. Login indices not listed in the switch leave its text
		// unchanged.
		if(infoTempObj.FindChild("global") != null){
			UILabel globalLabel = infoTempObj.FindChild("global").GetComponent<UILabel>();
            globalLabel.gameObject.SetActive(true);
            switch ( (SoulSeekerServerType) ApplicationData.loginIndex )
            {
                case SoulSeekerServerType.Korea:
                    globalLabel.text = SSLocalization.Format("severSelect", 12) + " (" + SSLocalization.Format("severSelect", 4) + ")";
                    break;

                case SoulSeekerServerType.Global:
                    globalLabel.text = SSLocalization.Format("severSelect", 12) + " (" + SSLocalization.Format("severSelect", 3) + ")";
                    break;

                case SoulSeekerServerType.Asia:
                    globalLabel.text = SSLocalization.Format("severSelect", 12) + " (" + SSLocalization.Format("severSelect", 9) + ")";
                    break;

                case SoulSeekerServerType.China:
                    globalLabel.text = SSLocalization.Format("severSelect", 12) + " (" + SSLocalization.Format("severSelect", 10) + ")";
                    break;

                case SoulSeekerServerType.WorldIntegration:
                    globalLabel.text = SSLocalization.Format("severSelect", 13);
                    break;

                case SoulSeekerServerType.WorldIntegration_Armes:
                    globalLabel.text = SSLocalization.Format("severSelect", 15);
                    break;
            }
        }
		// With a photo URL, the texture is downloaded in a coroutine. Otherwise the photo is the
		// costume icon of the hero in slot 1 of the team whose teamidx equals usingTeamIdx, and
		// that hero is looked up in the hero list by manidx.
		if (!string.IsNullOrEmpty(ApplicationData.HivePhotoUrl))
		{
			StartCoroutine(GetPhoto(ApplicationData.HivePhotoUrl, photo));
		}
		else
		{
            GameObject a_GameObj = GameObject.Find("UIObject");

            if (a_GameObj != null)
            {
                UIController ui = a_GameObj.GetComponent<UIController>();

                long uidx = ui.GetHeroList.teams.Find(row => row.teamidx == ui.GetEnterLobby.usingTeamIdx).herolist.Find(row => row.slotidx == 1).hsidx;
                HeroCompanion a_Hero = ui.GetHeroList.heroes.Find(row => row.manidx == uidx);
                string sheroimg= ManagerCS.instance.GetHeroCostumeIcon(a_Hero.idx, 0, a_Hero.cosmanidx);
                photo.mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, sheroimg);

            }
		}
		hiveIDLabel.text = ApplicationData.HiveNickName;
		gameIDLabel.text = NetworkCS.UserNickName;

		// Commercial builds show ApplicationData.GameVersion. Every other server selection shows
		// SceneStarter.GameVersion.
		if(SceneStarter.sGameServer == SceneStarter.SelectServer.Commercial_Server)
		{
			versionLabel.text = SSLocalization.Format("game_set", 4, ApplicationData.GameVersion);
		}
		else
		{
			versionLabel.text = SSLocalization.Format("game_set", 4, SceneStarter.GameVersion);
		}

		// The support contact is chosen by client language. Any language not listed gets the
		// default address.
		switch (ApplicationData.ClientLanguage)
		{
			case "KR":
				supportLabel.text = "support@game-support.example";
				break;

			case "JP":
				supportLabel.text = "infojp@game-support.example";
				break;

			case "CN":
				supportLabel.text = "info@game-support-cn.example";
				break;

			case "TW":
				supportLabel.text = "infotw@game-support.example";
				break;

			default:
				supportLabel.text = "info@game-support.example";
				break;
		}

		// Shows "-" when no HiveVid is available.
		CScodeLabel.text = !string.IsNullOrEmpty(ApplicationData.HiveVid) ? ApplicationData.HiveVid : "-";

        GameObject logoutbtnObj = transform.FindChild("AccountTab/logoutbtn").gameObject;
        // The guest-login flag is stored as the string "True". When it is set, the logout button
        // is hidden.
        string a_G = PlayerPrefs.GetString("bC2sGuestLogin", "False");
        if (a_G.Equals("True"))
        {
            logoutbtnObj.SetActive(false);
        }
        else
        {
            logoutbtnObj.SetActive(true);
        }
	}

	/// <summary>
	/// Waits until the download finishes, then assigns the texture. The using block disposes the
	/// WWW object after the assignment.
	/// </summary>
	private IEnumerator GetPhoto(string url, UITexture tex)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;
			tex.mainTexture = www.texture;
		}
	}

	/// <summary>
	/// Every toggle here is read from a string pref. Each default supplies the value that applies
	/// before the user ever changes that setting.
	/// </summary>
	private void InitGameConfigTab()
	{
		Transform ConfigTabObj = transform.FindChild("ConfigTab");

		UIToggle high = ConfigTabObj.FindChild("high").GetComponent<UIToggle>();
		UIToggle low = ConfigTabObj.FindChild("low").GetComponent<UIToggle>();
		UIToggle camera = ConfigTabObj.FindChild("camera").GetComponent<UIToggle>();
		UIToggle screen = ConfigTabObj.FindChild("screen").GetComponent<UIToggle>();
		UIToggle GFocur = ConfigTabObj.FindChild("GoblinFocus").GetComponent<UIToggle>();
        UIToggle recording = ConfigTabObj.FindChild("record").GetComponent<UIToggle>();
		if(ConfigTabObj.FindChild("guildRaid") != null)
		{
			UIToggle guildRaidUI = ConfigTabObj.FindChild("guildRaid").GetComponent<UIToggle>();
			// The guild raid toggle is optional and is read only when the child exists.
			guildRaidUI.value = PlayerPrefs.GetString("GuildRaidUIBtn", "False").Equals("True") ? true : false;
		}

		high.value = PlayerPrefs.GetString("GameFrameHigh", "True").Equals("True") ? true : false;
		low.value = PlayerPrefs.GetString("GameFrameLow", "True").Equals("True") ? true : false;
		camera.value = PlayerPrefs.GetString("GameCameraAction", "True").Equals("True") ? true : false;
		screen.value = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? true : false;
		GFocur.value = PlayerPrefs.GetString("InGameGoblinTarget", "False").Equals("True") ? true : false;

        // The recording toggle and its label are hidden for login index 4 or the KR language.
        if (ApplicationData.loginIndex == 4 || ApplicationData.ClientLanguage.Equals("KR")) // 중국. 한국(kakao에 on/off ui 숨기기 이슈가있음) 모두 숨김.
        {
            recording.gameObject.SetActive(false);
            RECLabel.gameObject.SetActive(false);
        }
        else
        {
            // The default "false" never equals "True", so a missing key reads as off.
            recording.value = PlayerPrefs.GetString("EveryPlay", "false").Equals("True") ? true : false;
        }
	}

	/// <summary>
	/// The "push" child is the master push toggle, and it is stored under GamePush.
	/// </summary>
	private void InitPushDetailTab()
	{
		Transform PushDetailObj = transform.FindChild("AlarmTab");

		UIToggle adventure_key = PushDetailObj.FindChild("adventure_key").GetComponent<UIToggle>();	// 모험 채비
		UIToggle tower_key = PushDetailObj.FindChild("tower_key").GetComponent<UIToggle>();			// 타워 채비
		UIToggle arena_key = PushDetailObj.FindChild("arena_key").GetComponent<UIToggle>();			// 투기장 채비
		UIToggle bossraid_time = PushDetailObj.FindChild("bossraid_time").GetComponent<UIToggle>();	// 토벌 시간
		UIToggle guildraid_time = PushDetailObj.FindChild("push").GetComponent<UIToggle>();	        // 전체 푸쉬
        
		adventure_key.value = PlayerPrefs.GetString("GameAdventure_Key", "True").Equals("True") ? true : false;
		tower_key.value = PlayerPrefs.GetString("GameTower_Key", "True").Equals("True") ? true : false;
		arena_key.value = PlayerPrefs.GetString("GameArena_Key", "True").Equals("True") ? true : false;
		bossraid_time.value = PlayerPrefs.GetString("GameBossRaid_Time", "True").Equals("True") ? true : false; 

        // The notice toggle is always loaded. The night toggle's row is shown and loaded only for
        // KR.
        PushToggles[0].value = PlayerPrefs.GetString("NoticePush", "True").Equals("True") ? true : false;
        if (ApplicationData.ClientLanguage.Equals("KR"))
        {
            PushObjs[1].SetActive(true);

            PushToggles[1].value = PlayerPrefs.GetString("NightPush", "False").Equals("True") ? true : false;
        }
        else
        {
            PushObjs[1].SetActive(false);
        }

		guildraid_time.value = PlayerPrefs.GetString("GamePush", "True").Equals("True") ? true : false;
	}

	/// <summary>
	/// Volumes are stored as floats, with defaults of 0.7 for BGM and 1.0 for sound effects.
	/// </summary>
	private void InitSoundTab()
	{
		Transform SoundTabObj = transform.FindChild("SoundTab");

		UIToggle bgm_mute = SoundTabObj.FindChild("bgm/mute").GetComponent<UIToggle>();
		UIToggle se_mute = SoundTabObj.FindChild("se/mute").GetComponent<UIToggle>();
		UISlider bgm_volume = SoundTabObj.FindChild("bgm/vol").GetComponent<UISlider>();
		UISlider se_volume = SoundTabObj.FindChild("se/vol").GetComponent<UISlider>();
		UIToggle vibrate = SoundTabObj.FindChild("vibration").GetComponent<UIToggle>();

		bgm_mute.value = PlayerPrefs.GetString("GameBgmMute", "False").Equals("True") ? true : false;
		se_mute.value = PlayerPrefs.GetString("GameSeMute", "False").Equals("True") ? true : false;
		bgm_volume.value = PlayerPrefs.GetFloat("GameBgmVolume", 0.7f);
		se_volume.value = PlayerPrefs.GetFloat("GameSeVolume", 1.0f);
		vibrate.value = PlayerPrefs.GetString("GameVibration", "True").Equals("True") ? true : false;
	}

	/// <summary>
	/// Destroying the object discards all panel state. Opening the panel again runs Start and
	/// reloads everything.
	/// </summary>
	public void SelectCloseBtn()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// saveC2sApi is set to the API about to be called before each C2SModule call. On failure the
	/// error is only logged.
	/// </summary>
	public void SelectHiveHomeBtn()
	{
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		parameter["type"] = "home";
		ApplicationData.saveC2sApi = C2SModule.Api.SNS;
		C2SModule.Error error;
		if (!C2SModule.Sns.Show(parameter, out error))
		{
			CommonModuleDelegate.Log(error);
		}
	}

	public void SelectFacebookBtn()
	{
		

	}

	/// <summary>
	/// Turns the credits on and replays the scroll from the start position that InitConfig
	/// recorded. When the tween ends, onMoveFinished hides the credits.
	/// </summary>
	public void SelectMakerBtn()
	{
        transform.FindChild("credit").gameObject.SetActive(true);
        Debug.Log(transform.FindChild("credit/Scroll View/Container").localPosition);
        TweenPosition CreditTween = transform.FindChild("credit/Scroll View/Container").GetComponent<TweenPosition>();
        CreditTween.ResetToBeginning();
        CreditTween.PlayForward();
        CreditTween.SetOnFinished(onMoveFinished);
        CreditTween.delay = 1F;
	}
    /// <summary>
    /// Tween completion callback that ends the credits the same way the close button does.
    /// </summary>
    private void onMoveFinished()
    {
        TweenPosition CreditTween = transform.FindChild("credit/Scroll View/Container").GetComponent<TweenPosition>();
        SelectCloseMakerBtn();
    }
	public void SelectCloseMakerBtn()
	{		
        transform.FindChild("credit").gameObject.SetActive(false);
	}

	public void SelectHiveBtn()
	{
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		parameter["type"] = "home";
		ApplicationData.saveC2sApi = C2SModule.Api.SNS;
		C2SModule.Error error;
		if (!C2SModule.Sns.Show(parameter, out error))
		{
			CommonModuleDelegate.Log(error);
		}
	}

	/// <summary>
	/// The guard is set before the call, so a logout that fails also blocks further taps until the
	/// panel is reopened.
	/// </summary>
	public void SelectLogoutBtn() 
	{
		if (this.touchLogoutbtn)
		{
			return;
		}

		this.touchLogoutbtn = true;
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		ApplicationData.saveC2sApi = C2SModule.Api.LOGOUT;
		C2SModule.Error error;
		if (!C2SModule.Sns.Logout(parameter, out error))
		{
			CommonModuleDelegate.Log(error);
		}
	}

	/// <summary>
	/// Login indices 1 to 6 each add a JSON server tag. For example, index 3 gives
	/// {"server":"asia"}. Any other index sends an empty additionalInfo string.
	/// </summary>
	public void SelectNoticeBtn()
	{
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		parameter["type"] = "notice";
		parameter["forced"] = true;
		string addionalStr = string.Empty;
		switch(ApplicationData.loginIndex)
		{
		case 1:
			addionalStr = "{\"server\":\"kor\"}";
			break;
		case 2:
			addionalStr = "{\"server\":\"global\"}";
			break;
		case 3:
			addionalStr = "{\"server\":\"asia\"}";
			break;
		case 4:
			addionalStr = "{\"server\":\"china\"}";
			break;
		case 5:
			addionalStr = "{\"server\":\"global-2\"}";
			break;
		case 6:
			addionalStr = "{\"server\":\"global-3\"}";
			break;
		}
		parameter["additionalInfo"] = addionalStr;
		ApplicationData.saveC2sApi = C2SModule.Api.PROMOTION;
		C2SModule.Error error;
		if (!C2SModule.Promotion.Show(parameter, out error))
		{
			CommonModuleDelegate.Log(error);
		}
	}

	public void SelectProvisionBtn()
	{
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		parameter["type"] = "terms";
		ApplicationData.saveC2sApi = C2SModule.Api.SOCIAL;
		C2SModule.Error error;
		if (!C2SModule.Social.Show(parameter, out error))
		{
			CommonModuleDelegate.Log(error);
		}
	}

	public void SelectManToManBtn()
	{
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		parameter["type"] = "inquiry";
		ApplicationData.saveC2sApi = C2SModule.Api.SNS;
		C2SModule.Error error;
		if (!C2SModule.Sns.Show(parameter, out error))
		{
			CommonModuleDelegate.Log(error);
		}
	}

	/// <summary>
	/// One handler shared by many toggles. The case is chosen by the toggle's GameObject name, so
	/// renaming a toggle in the hierarchy breaks its case, and names that aren't listed are
	/// ignored.
	/// </summary>
	public void SelectConfigCheckBtn()
	{
		var p = UIToggle.current.name;

		switch (p)
		{
			case "vibration":
				PlayerPrefs.SetString("GameVibration", UIToggle.current.value.ToString());
				break;

			case "high":
				PlayerPrefs.SetString("GameFrameHigh", UIToggle.current.value.ToString());
				// The high setting uses two-bone skinning and a 60 fps target. Otherwise it uses
				// one bone and 30 fps.
				QualitySettings.blendWeights = UIToggle.current.value ? BlendWeights.TwoBones : BlendWeights.OneBone;
				Application.targetFrameRate = UIToggle.current.value ? 60 : 30;
				// vSyncCount must be 0 for Unity to honour targetFrameRate.
				QualitySettings.vSyncCount = 0;
				break;

			case "low":
				PlayerPrefs.SetString("GameFrameLow", UIToggle.current.value.ToString());
				break;

			case "camera":
				PlayerPrefs.SetString("GameCameraAction", UIToggle.current.value.ToString());
				break;

			case "screen":
				PlayerPrefs.SetString("GameScreenSaver", UIToggle.current.value.ToString());
				// When on, the screen never sleeps. When off, the timeout goes back to the
				// device's system setting.
				Screen.sleepTimeout = UIToggle.current.value ? (int)SleepTimeout.NeverSleep : (int)SleepTimeout.SystemSetting;
				break;

			case "GoblinFocus":
				PlayerPrefs.SetString("InGameGoblinTarget", UIToggle.current.value.ToString());
				break;
			case "push":
				// isInitAllPush starts false for each panel instance. The first "push" callback
				// therefore only sends the all-push setting, and later callbacks also reset notice
				// push and show a toast.
				if (!isInitAllPush)
				{
					isInitAllPush = true;

					SendHiveAllPush(UIToggle.current.value);
				}
				else
					ControlPushAllAlarm(UIToggle.current.value);
				break;
            case "record":
                PlayerPrefs.SetString("EveryPlay", UIToggle.current.value.ToString());
                // Turning recording off hides the recording object and turning it on shows it.
                // Either way the choice is saved first.
                if (!UIToggle.current.value)
                {
                    ManagerCS.instance.HidePlayRECObj();
                }
                else
                {
                    ManagerCS.instance.ShowPlayRECObj();
                }
                break;
		}
	}

	/// <summary>
	/// Turning a key alarm off cancels its local push right away. Turning it on only saves the
	/// preference.
	/// </summary>
	public void SelectAdventureKey()
	{
		PlayerPrefs.SetString("GameAdventure_Key", UIToggle.current.value.ToString());

		if (!UIToggle.current.value)
		{
			ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.AdventureKey);
		}
	}

	public void SelectTowerKey()
	{
		PlayerPrefs.SetString("GameTower_Key", UIToggle.current.value.ToString());

		if (!UIToggle.current.value)
		{
			ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.TowerKey);
		}
	}

	public void SelectArenaKey()
	{
		PlayerPrefs.SetString("GameArena_Key", UIToggle.current.value.ToString());

		if (!UIToggle.current.value)
		{
			ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.ArenaKey);
		}
	}

	public void SelectWarPointKey()
	{
		PlayerPrefs.SetString("GameWarPoint_Key", UIToggle.current.value.ToString());

		if (!UIToggle.current.value)
		{
			ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.WarPointKey);
		}
	}

	public void SelectBossRaidTime()
	{
		PlayerPrefs.SetString("GameBossRaid_Time", UIToggle.current.value.ToString());

		if (!UIToggle.current.value)
		{
			ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.BossRaidTime);
		}
	}

	/// <summary>
	/// Works only while master push (GamePush) is on. It flips the saved NoticePush value instead
	/// of reading the toggle. For example, a stored "True" leads to ControlPushNoticeAlarm(false),
	/// which also turns night push off.
	/// </summary>
	public void SelectNoticeAlarm()
	{
		if (PlayerPrefs.GetString("GamePush", "True").Equals("True") == false)
			return;

		var isNoticePush = PlayerPrefs.GetString("NoticePush", "True").Equals("True") ? true : false;
		ControlPushNoticeAlarm(!isNoticePush);
	}

	/// <summary>
	/// Works only while notice push is on. It flips the saved NightPush value and keeps the notice
	/// setting as it is.
	/// </summary>
	public void SelectNightAlarm()
	{
		if (PlayerPrefs.GetString("NoticePush", "True").Equals("True") == false)
			return;

        var isNightPush = PlayerPrefs.GetString("NightPush", "False").Equals("True") ? true : false;
        ControlPushNightAlarm(!isNightPush);
	}

	/// <summary>
	/// Closes any toast first so it can't sit over the help popup. Then every tweener under the
	/// popup is rewound and played.
	/// </summary>
	public void SelectOpenPushDetailHelp()
	{
		CloseToastPopup();

		isAlarmHelpPopup = true;
		
		var HelpObj = transform.FindChild("AlarmHelpPopup");
		
		HelpObj.gameObject.SetActive(true);
		
		var Tweeners = HelpObj.GetComponentsInChildren<UITweener>();
		
		for(int i = 0; i < Tweeners.Length; i++)
		{
			Tweeners[i].ResetToBeginning();
			Tweeners[i].PlayForward();
		}
	}

	public void SelectClosePushDetailHelp()
	{
		isAlarmHelpPopup = false;
		transform.FindChild("AlarmHelpPopup").gameObject.SetActive(false);
	}

	/// <summary>
	/// Steps the slider by 0.1. NGUI sliders clamp their value to the range 0 to 1.
	/// </summary>
	public void SelectBgmLowBtn()
	{
		var vol = transform.FindChild("SoundTab/bgm/vol").GetComponent<UISlider>();
		vol.value -= 0.1f;
	}

	public void SelectBgmHighBtn()
	{
		var vol = transform.FindChild("SoundTab/bgm/vol").GetComponent<UISlider>();
		vol.value += 0.1f;
	}

	/// <summary>
	/// The BGM volume is applied to both background music and announcements, and the value is taken
	/// from whichever progress bar raised the event.
	/// </summary>
	public void ChangeBgmVolume()
	{
		PlayerPrefs.SetFloat("GameBgmVolume", UIProgressBar.current.value);

		SoundBGM.instance.SetVolume(UIProgressBar.current.value);
		SoundAnnounce.instance.SetVolume(UIProgressBar.current.value);
	}

	/// <summary>
	/// The BGM mute likewise applies to both music and announcements.
	/// </summary>
	public void SelectBgmMuteBtn()
	{
		PlayerPrefs.SetString("GameBgmMute", UIToggle.current.value.ToString());

		SoundBGM.instance.SetMute(UIToggle.current.value);
		SoundAnnounce.instance.SetMute(UIToggle.current.value);
	}

	public void SelectSeLowBtn()
	{
		var vol = transform.FindChild("SoundTab/se/vol").GetComponent<UISlider>();
		vol.value -= 0.1f;
	}

	public void SelectSeHighBtn()
	{
		var vol = transform.FindChild("SoundTab/se/vol").GetComponent<UISlider>();
		vol.value += 0.1f;
	}

	/// <summary>
	/// Sound-effect volume goes only to SoundPlay.
	/// </summary>
	public void ChangeSeVolume()
	{
		PlayerPrefs.SetFloat("GameSeVolume", UIProgressBar.current.value);

		SoundPlay.instance.SetVolume(UIProgressBar.current.value);
	}

	public void SelectSeMuteBtn()
	{
		PlayerPrefs.SetString("GameSeMute", UIToggle.current.value.ToString());

		SoundPlay.instance.SetMute(UIToggle.current.value);
	}
	
	/// <summary>
	/// Button names must be "1", "2" or "3". Traced from all false: tap 1 resets the flags and sets
	/// flag 0, taps 2 and 3 set flags 1 and 2, and a second tap of 1 finds all three set and opens
	/// the selector. Tapping 1 with any flag unset starts the sequence over.
	/// </summary>
	public void SelectSecretCode()
	{
		if(UIButton.current.name == "1")
		{
		   bool isEnd = true;
		   for(int i=0; i < activecode.Length; i++)
		   {
				if(!activecode[i])
				{
					isEnd = false;
					activecode = new bool[3];
					break;
				}
		   }
		   if(isEnd)
		   {
				OpenServerSelecter();
		   }
		}
		activecode[int.Parse(UIButton.current.name) -1] = true;
	}

    private void OpenServerSelecter()
    {
        transform.FindChild("ServerSelecter").gameObject.SetActive(true);
	}

	/// <summary>
	/// int.Parse throws on text that isn't a number, and in that case code keeps its previous
	/// value.
	/// </summary>
	public void SubmitSecretCode()
	{
		code = int.Parse(UIInput.current.value);
	}

	/// <summary>
	/// The server index is the selected item's position plus one, so the third list item gives 3.
	/// The index is saved, the server type is mapped and stored as 0, 1 or 2, and the game
	/// restarts.
	/// </summary>
	public void SubmitServerSelect()
	{
		if(code.Equals(secretcode))
		{
			int serverIdx = UIPopupList.current.items.IndexOf(UIPopupList.current.value) +1;
			Debug.LogError (serverIdx);
            ApplicationData.bServerReselect = true;
            PlayerPrefs.SetInt( "ServerReselect", 1 );
			ApplicationData.loginIndex = serverIdx;
			PlayerPrefs.SetInt("loginIndex", serverIdx);
			// sJoinServer is overwritten only when it is not already ServerJoin_Default.
			if(SceneStarter.sJoinServer != SceneStarter.ClientJoinServer.ServerJoin_Default)
			{
				SceneStarter.sJoinServer = (SceneStarter.ClientJoinServer)serverIdx;
			}

            switch ((SoulSeekerServerType)ApplicationData.loginIndex)
            {
                case SoulSeekerServerType.Korea:
                case SoulSeekerServerType.Global:
                case SoulSeekerServerType.Asia:
                case SoulSeekerServerType.China:
                    ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.HELCARDIZ;
                    PlayerPrefs.SetInt("ServerType", 0);
                    break;

                case SoulSeekerServerType.WorldIntegration:
                    ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.SAHAKAN;
                    PlayerPrefs.SetInt("ServerType", 1);
                    break;

                case SoulSeekerServerType.WorldIntegration_Armes:
                    ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.ARMES;
                    PlayerPrefs.SetInt("ServerType", 2);
                    break;
            }

            ManagerCS.instance.RestartGame(true, true);
		}
	}

    private int CurServerIdx;

    /// <summary>
    /// The children of "server" are named by server index. Only the child whose name matches
    /// CurServerIdx gets its Select marker turned on.
    /// </summary>
    public void ActiveSeverSelectPopup()
    {
        GameObject ServerSelectObj = transform.FindChild("server").gameObject;
        ServerSelectObj.SetActive(true);

        for (int i = 0; i < ServerSelectObj.transform.childCount; ++i)
        {
            if (ServerSelectObj.transform.GetChild(i).name == CurServerIdx.ToString())
            {
                ServerSelectObj.transform.GetChild(i).FindChild("Select").gameObject.SetActive(true);
                break;
            }
        }
    }

    public void InactiveSeverSelectPopup()
    {
        transform.FindChild("server").gameObject.SetActive(false);
    }

    private int ServerIdx;

    /// <summary>
    /// Button "5" first sends a network request, and its callback continues the flow. Every other
    /// button goes straight to the confirmation popup.
    /// </summary>
    public void ChangeBtn()
    {
        ServerButtonName = UIButton.current.name;
        if( ServerButtonName.Equals("5") )
        {
            NetworkCS.instance.Connect(PacketType.CheckChinaIPWithNicknameRequestParameter, null, GetCheckChinaIPWithNicknameDlg, false );
        }
        else
        {
            ChangeServerPopup();
        }
    }

    private bool bCheckChinaIPWithNickname;

    /// <summary>
    /// The response text is not inspected, so any reply that reaches this callback moves on to the
    /// popup on the next Update.
    /// </summary>
    private void GetCheckChinaIPWithNicknameDlg(ref string p)
    {
        bCheckChinaIPWithNickname = true;
    }

    private void UpdateCheckChinaIPWithNickname()
    {
        if( bCheckChinaIPWithNickname )
        {
            bCheckChinaIPWithNickname = false;
            ChangeServerPopup();
        }
    }

    /// <summary>
    /// serverNum is the localization index for the chosen server's name. For example, button "3"
    /// gives index 9. A button name that isn't listed leaves it at 0.
    /// </summary>
    private void ChangeServerPopup()
    {
        int serverNum = 0;
        switch (ServerButtonName)
        {
            case "1":
                serverNum = 4;
                break;
            case "2":
                serverNum = 3;
                break;
            case "3":
                serverNum = 9;
                break;
            case "4":
                serverNum = 10;
                break;
            case "5":
                serverNum = 11;
                break;
            case "6":
                serverNum = 15;
                break;
        }

        // Names that aren't numeric do nothing. A GUEST nickname gets a login prompt instead of
        // the switch, and picking the current server does nothing.
        if (int.TryParse(ServerButtonName, out ServerIdx))
        {
            if (ApplicationData.HiveNickName == "GUEST")
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("severSelect", 7), HiveOKBtn);
            }
            else if (CurServerIdx != ServerIdx)
            {
                PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("severSelect", 8, SSLocalization.Format("severSelect", serverNum)), ChangeOKBtn);
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// Confirmation handler. It saves the new index and reselect flag, maps and stores the server
    /// type, then restarts.
    /// </summary>
    private void ChangeOKBtn()
    {
        ApplicationData.bServerReselect = true;
        PlayerPrefs.SetInt( "ServerReselect", 1 );
        ApplicationData.loginIndex = ServerIdx;
        PlayerPrefs.SetInt("loginIndex", ServerIdx);
        if (SceneStarter.sJoinServer != SceneStarter.ClientJoinServer.ServerJoin_Default)
        {
            SceneStarter.sJoinServer = (SceneStarter.ClientJoinServer)ServerIdx;
        }

        if (ApplicationData.loginIndex == 4) // 중국서버는 REC 사용안함. 고정.
        {
            ManagerCS.instance.HidePlayRECObj();
        }

        switch ((SoulSeekerServerType)ApplicationData.loginIndex)
        {
            case SoulSeekerServerType.Korea:
            case SoulSeekerServerType.Global:
            case SoulSeekerServerType.Asia:
            case SoulSeekerServerType.China:
                ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.HELCARDIZ;
                PlayerPrefs.SetInt( "ServerType", 0 );
                break;

            case SoulSeekerServerType.WorldIntegration:
                ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.SAHAKAN;
                PlayerPrefs.SetInt( "ServerType", 1 );
                break;

            case SoulSeekerServerType.WorldIntegration_Armes:
                ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.ARMES;
                PlayerPrefs.SetInt( "ServerType", 2 );
                break;
        }

		// The guide quest flag is cleared before restarting.
		ManagerCS.instance.bNewGuideQuest = false;
		ManagerCS.instance.RestartGame(true, true);
    }

    /// <summary>
    /// Starts the lobby's login flow and then closes this panel.
    /// </summary>
    private void HiveOKBtn()
    {
        GameObject mainObj = GameObject.Find("UIObject");
        UIController controller = mainObj.GetComponent<UIController>();
        controller.MainLobbyObj.GetComponent<LobbyUI>().SelectLoginBtn2();
        SelectCloseBtn();
    }

	/// <summary>
	/// The platform callback is empty, and the toggles and prefs below are updated whether or not
	/// the call succeeds.
	/// </summary>
	private void SendHiveNoticePush(bool _notice, bool _night)
	{
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		parameter["useNotice"] = _notice;
        parameter["useNight"] = _night;

		ApplicationData.saveC2sApi = C2SModule.Api.PUSH;
		C2SModule.Error error = default(C2SModule.Error);
		if (!C2SModule.Push.Description(parameter, ref error, (reArg, userError) =>
		{
		}))
		{
			CommonModuleDelegate.Log(error);
		}

		// Keeps the toggles matched to the values just sent, using NoticePushType as the array
		// index.
		PushToggles[(int)NoticePushType.Notice].value = _notice;
        PushToggles[(int)NoticePushType.Night].value = _night;

		PlayerPrefs.SetString("NoticePush", _notice.ToString());
        PlayerPrefs.SetString("NightPush", _night.ToString());
	}

	/// <summary>
	/// The parameters are read from UIToggle.current, so this method expects to run inside a toggle
	/// callback.
	/// </summary>
	private void SendHiveAllPush(bool _all)
	{
		C2SModule.Parameter parameter = new C2SModule.Parameter();
		parameter["usePush"] = UIToggle.current.value;
		parameter["sound"] = UIToggle.current.value;
		parameter["vibrate"] = UIToggle.current.value;
		parameter["operationGCM"] = UIToggle.current.value;
		parameter["operationLocal"] = UIToggle.current.value;

		ApplicationData.saveC2sApi = C2SModule.Api.PUSH;
		C2SModule.Error error = default(C2SModule.Error);
		if (!C2SModule.Push.Description(parameter, ref error, (reArg, userError) =>
		{
		}))
		{
			CommonModuleDelegate.Log(error);
		}

		// Turning master push off also switches off each of the four key alarms that is on. Each
		// one has its toggle cleared, its local push cancelled and its pref saved.
		if (!_all)
		{
			var adventureToggle = new UIToggle();
			
			if (PushToggleDic.TryGetValue(ManagerCS.LocalPushKeyType.AdventureKey, out adventureToggle))
			{
				if (adventureToggle.value)
				{
					adventureToggle.value = false;
					
					ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.AdventureKey);
					
					PlayerPrefs.SetString("GameAdventure_Key", adventureToggle.value.ToString());
				}
			}
			
			var towerToggle = new UIToggle();
			
			if (PushToggleDic.TryGetValue(ManagerCS.LocalPushKeyType.TowerKey, out towerToggle))
			{
				if (towerToggle.value)
				{
					towerToggle.value = false;
					
					ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.TowerKey);
					
					PlayerPrefs.SetString("GameTower_Key", towerToggle.value.ToString());
				}
			}
			
			var arenaToggle = new UIToggle();
			
			if (PushToggleDic.TryGetValue(ManagerCS.LocalPushKeyType.ArenaKey, out arenaToggle))
			{
				if (arenaToggle.value)
				{
					arenaToggle.value = false;
					
					ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.ArenaKey);
					
					PlayerPrefs.SetString("GameArena_Key", arenaToggle.value.ToString());
				}
			}
			
			var bossraidToggle = new UIToggle();
			
			if (PushToggleDic.TryGetValue(ManagerCS.LocalPushKeyType.BossRaidTime, out bossraidToggle))
			{
				if (bossraidToggle.value)
				{
					bossraidToggle.value = false;
					
					ManagerCS.instance.UnRegistKeyLocalPush(ManagerCS.LocalPushKeyType.BossRaidTime);
					
					PlayerPrefs.SetString("GameBossRaid_Time", bossraidToggle.value.ToString());
				}
			}
		}

		// Saved last, after any key alarms have been switched off.
		PlayerPrefs.SetString("GamePush", _all.ToString());
	}

    private bool isInitAllPush;

	/// <summary>
	/// Master push also sets notice push to the same value and always turns night push off. A toast
	/// then shows today's date.
	/// </summary>
	private void ControlPushAllAlarm(bool _all)
	{
        SendHiveAllPush(_all);

		SendHiveNoticePush(_all, false); //_all이 켜지면 notice push 도 켜고, 끄면 notice push 도 끄기

        DateTime systemTime = System.DateTime.Now;

        if (_all)
        {
			OpenToastPopup(SSLocalization.Format("game_set", 51, systemTime.Year, systemTime.Month, systemTime.Day));
        }
        else
        {
			OpenToastPopup(SSLocalization.Format("game_set", 52, systemTime.Year, systemTime.Month, systemTime.Day));
        }
	}

	/// <summary>
	/// The toast text is picked by the new state, and the current year, month and day are formatted
	/// into it.
	/// </summary>
	private void ControlPushNoticeAlarm(bool _notice)
	{
		SendHiveNoticePush(_notice, false); //푸쉬를 끄면 NightPush 는 무조건 끈다.

        DateTime systemTime = System.DateTime.Now;

        if (_notice)
        {
			OpenToastPopup(SSLocalization.Format("game_set", 53, systemTime.Year, systemTime.Month, systemTime.Day));
        }
        else
        {
			OpenToastPopup(SSLocalization.Format("game_set", 54, systemTime.Year, systemTime.Month, systemTime.Day));
        }
	}

    /// <summary>
    /// Keeps the stored notice setting and changes only the night flag.
    /// </summary>
    private void ControlPushNightAlarm(bool _night)
    {
        var noticePush = PlayerPrefs.GetString("NoticePush", "True").Equals("True") ? true : false;

        SendHiveNoticePush(noticePush, _night);

        DateTime systemTime = System.DateTime.Now;

        if (_night)
        {
            OpenToastPopup(SSLocalization.Format("game_set", 55, systemTime.Year, systemTime.Month, systemTime.Day));
        }
        else
        {
            OpenToastPopup(SSLocalization.Format("game_set", 56, systemTime.Year, systemTime.Month, systemTime.Day));
        }
    }

	private float fToastTime;
	private bool bToastOpen;

	/// <summary>
	/// Restarts the timer so each new message gets the full display time.
	/// </summary>
	private void OpenToastPopup(string _context)
	{
		fToastTime = 0;
		bToastOpen = true;
		
		ToastLabel.text = _context;
		
		ToastPopup.SetActive(true);
	}

	private void CloseToastPopup()
	{
		fToastTime = 0;
		bToastOpen = false;
		
		ToastPopup.SetActive(false);
	}

	/// <summary>
	/// Values index PushToggles. Max marks the count.
	/// </summary>
	public enum NoticePushType
	{
		Notice,
        Night,
		Max,
	}

    public void SelectLanguagePopup()
    {
		// lang 셋팅 저장하기 전까지는 선택해도 임시로 저장.
        transform.FindChild("LanguageSetting2").gameObject.SetActive(true);
        // The saved key, or "NONE" when there isn't one, must name a child toggle under
        // LanguageSetting2, because that child is marked active.
        ConfigLanguage = PlayerPrefs.GetString("ConfigLanguage", "NONE");
        transform.FindChild("LanguageSetting2/" + ConfigLanguage).GetComponent<UIToggle>().startsActive = true;
        transform.FindChild("LanguageSetting2/" + ConfigLanguage).GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Only the toggle being switched on records its name, so the toggle being switched off in the
    /// same group doesn't overwrite the choice.
    /// </summary>
    public void CheckChangeLanguage()
    {
        string p = UIToggle.current.name;
        if (UIToggle.current.value)
        {
            ConfigLanguage = p;
        }
    }

    /// <summary>
    /// The saved value is read before anything is written. The Restart prompt appears only when the
    /// choice really differs, and while it is visible Escape restarts the game.
    /// </summary>
    public void SelectChangeLanguageBtn()
    {
        string selLanguage = PlayerPrefs.GetString("ConfigLanguage", "NONE");

        SelectCloseLanguageBtn();

        if (!selLanguage.Equals(ConfigLanguage))
        {
            PlayerPrefs.SetString("ConfigLanguage", ConfigLanguage);

            transform.FindChild("Restart").gameObject.SetActive(true);
        }
    }

    public void SelectRestartBtn()
    {
        ManagerCS.instance.RestartGame(true, true);
    }

    /// <summary>
    /// Both language popups are closed if they are active.
    /// </summary>
    public void SelectCloseLanguageBtn()
    {
        if (transform.FindChild("LanguageSetting").gameObject.activeInHierarchy)
        {
            transform.FindChild("LanguageSetting").gameObject.SetActive(false);
        }
        if (transform.FindChild("LanguageSetting2").gameObject.activeInHierarchy)
        {
            transform.FindChild("LanguageSetting2").gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// The guard stops overlapping playback. Only PlayMovie clears it, after it finds the cached
	/// file and playback returns.
	/// </summary>
	public void SelectIntroMovieBtn()
	{
        if (isIntroActive)
        {
            return;    
        }

        ShowIntroMovie();
        isIntroActive = true;
	}

	private void ShowIntroMovie()
	{
		StartCoroutine( PlayMovie( ManagerCS.instance.GetIntroName(eIntroType.LOBBY_MOVIE) ) );
	}
	
	private IEnumerator PlayMovie( string _introName )
	{
		if( File.Exists( Application.temporaryCachePath + "/" + _introName ) )
		{
			Handheld.PlayFullScreenMovie("file://"  + Application.temporaryCachePath + "/" + _introName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
			yield return null;
			
			isIntroActive = false;
		}
		
		yield return null;
	}

    /// <summary>
    /// Both are looked up in Start and stay null when the child doesn't exist.
    /// </summary>
    private GameObject MakeBtnObj;
    private GameObject IntroBtnObj;
}
