using ServerCommon;
using ServerCommon.Encryption;
using Newtonsoft.Json;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Text;
using UnityEngine;
using Encryption = ServerCommon.Encryption;
using Enums = ServerCommon.Enums;

public class Title : MonoBehaviour
{
	[DllImport("__Internal")]
	private static extern string GetCheckSum();

	#region Extension
	public UIProgressBar DataTotalDownProgress;
	public UIProgressBar DataDownProgress;

	public UILabel GameVer;
	public UILabel CopyVer;//저작권
	public UILabel StateLabel;

	private bool bCheckabsProgram = false;
	private List<string> absProgramList = null;
	private string RevParam;

	private List<object> packet = new List<object>();

	private string UpdateURL;
	private bool bReadyToLogin = false;
	private bool bReadyToStart = false;
	private bool bReadyToDestroy = false;

	public GameObject ErrorPopup;
	public GameObject NoticePopup;
	public GameObject GlobalLogo;
	public GameObject ChinaLogo;
	public GameObject TaiwanLogo;
	public GameObject ChinaApproval;
	public GameObject ChinaApproval2;

	private bool bNextScene = false;

	private bool bGuestLogin = true;

	private bool bStartRestore = false;
	float RestoreTimer = 0;
	readonly float RestoreMaxTime = 30;

	bool IsPauseStart = false;
	bool IsHiveInit = false;
	float PauseTime = 0;

	string DeepLinkUrl = string.Empty;
	bool bUsingTestServer = true;
	bool bShowLog = true;

	private void Awake()
	{
		ChinaApproval.SetActive(false);
		ChinaApproval2.SetActive(false);
		if(ChinaLogo != null && TaiwanLogo != null)
		{
			if (ApplicationData.ClientLanguage.Equals("CN"))
			{
				GlobalLogo.SetActive(false);
				TaiwanLogo.SetActive(false);
				ChinaApproval.SetActive(true);
				ChinaApproval2.SetActive(true);
			}
			else if (ApplicationData.ClientLanguage.Equals("TW"))
			{
				GlobalLogo.SetActive(false);
				ChinaLogo.SetActive(false);
			}
			else
			{
				ChinaLogo.SetActive(false);
				TaiwanLogo.SetActive(false);
			}
		}
		else
		{
			ChinaLogo.SetActive(false);
			TaiwanLogo.SetActive(false);
		}

		StopCoroutine("TitleRoutine");
	}

	private void OnApplicationPause(bool _IsPause)
	{
		if (!_IsPause)
		{
			if (ApplicationData.saveC2sApi == C2SModule.Api.SNS_INITIALIZE && IsHiveInit)
			{
				IsPauseStart = true;
				PauseTime = 0;
			}
		}
	}
	#endregion

	private void Start()
	{
		PlayerPrefs.SetInt("bPurchaseInfo", 1);//레스토어 되었는지에 대한 값

		bPromotionCode = false;
		PromotionDia = 0;

		IsTimeOutError = false;

		Caching.maximumAvailableDiskSpace = 768 * 1024 * 1000;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//	초기 상태 사운드 재생
		SoundBGM.instance.PlayResources("title_bg");

		ManagerCS.instance.InappRestoreText = string.Empty;

		#region 버전 표시
		if (SceneStarter.sGameServer == SceneStarter.SelectServer.Commercial_Server)
		{
			GameVer.text = string.Empty;
			CopyVer.text = ApplicationData.GameVersion;
		}
		else
		{
			string _Server = ShowSelectServer();
			GameVer.text = SceneStarter.GameVersion + _Server;

			if (SceneStarter.bVideoMode)
			{
				GameVer.gameObject.SetActive(false);
			}

			CopyVer.text = SceneStarter.GameVersion;
		}
		#endregion

		bCheckabsProgram = false;
		bReadyToLogin = false;
		bReadyToStart = false;
		DataDownProgress.gameObject.SetActive(false);
		BreakCnt = 0;
		CloseNoticePopup();
		CloseErrorPopup();

		UpdateURL = "https://update.example/b?i=8584&g=8585&gc=8586";
		SetStateLabel(0, -1);

		ManagerCS.instance.InitLocalPushValues();

		#region 게임 시작
		StartCoroutine(GameStart(2.5f));
		#endregion

		StartCoroutine(TitleStep());
	}

	public IEnumerator GameStart(float sec)
	{
		yield return new WaitForSeconds(sec);

		SetStateLabel(6, -1);

		bUsingTestServer = SceneStarter.bUsingTestServer;
		bShowLog = SceneStarter.bShowLog;

		if (ApplicationData.bC2SModuleInitialize == false)
		{
			CommonModuleDelegate.Initialize(HiveCallBack, bUsingTestServer, bShowLog);
			ApplicationData.bC2SModuleInitialize = true;

			IsHiveInit = true;
		}
		//게임 로드를 다시 한 경우
		else
		{
			CommonModuleDelegate.SetCachedCallback(HiveCallBack);

			string _CheckerServerIP = string.Empty;
			int _CheckerPort = 0;

			GetCheckServerIPAndPORT(out _CheckerServerIP, out _CheckerPort);

			NetworkCS.instance.Connect2(PacketType.CheckServiceStatusRequestParameter, null, new delegateReceiveMessage(RevDelegate), _CheckerServerIP, _CheckerPort);
			StartCoroutine(NetworkRev(PacketType.CheckServiceStatusRequestParameter));
			Debug.LogWarning("GameStart() init:True GameServer:" + SceneStarter.sGameServer + " CheckServiceIP:" + _CheckerServerIP + " Port:" + _CheckerPort);
		}
	}

	private IEnumerator TitleStep()
	{
		//업데이트 완료를 기다린다.
		while (!bNextScene) yield return null;

		if (bReadyToStart)
		{
			bReadyToStart = false;
			bNextScene = true;

			ShowIntroMovie();
		}
	}

	void ShowIntroMovie()
	{
		string viewIntro = PlayerPrefs.GetString("ViewIntro", "false");

		if (viewIntro.Equals("false"))
		{
			StartCoroutine(PlayMovie());
			PlayerPrefs.SetString("ViewIntro", "true");
		}
		else
		{
			PlayerPrefs.SetInt("bPurchaseInfo", 1);
			CheckInappRestore();
		}
	}

	IEnumerator PlayMovie()
	{
		if (File.Exists(Application.temporaryCachePath + "/" + ManagerCS.instance.GetIntroName(eIntroType.TITLE_MOVIE)))
			Handheld.PlayFullScreenMovie("file://" + Application.temporaryCachePath + "/" + ManagerCS.instance.GetIntroName(eIntroType.TITLE_MOVIE), Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);

		yield return null;
		PlayerPrefs.SetInt("bPurchaseInfo", 1);
		CheckInappRestore();
	}

	void CheckInappRestore()
	{
		Debug.Log("CheckInappRestore : " + PlayerPrefs.GetInt("bPurchaseInfo", 0));

		if (PlayerPrefs.GetInt("bPurchaseInfo", 0) == 0)
		{
			LoadUIObject();
		}
		else
		{
			bStartRestore = true; RestoreTimer = 0;

            SetStateLabel(9, 1);
			StateLabel.GetComponent<TweenAlpha>().enabled = false;
			StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;

			C2SModule.Parameter param = new C2SModule.Parameter();
			ApplicationData.saveC2sApi = C2SModule.Api.INAPP_RESTORE;
			C2SModule.Error error;
			if (!C2SModule.Inapp.Restore(param, out error))
			{
				CommonModuleDelegate.Log(error);

				LoadUIObject();
			}
			else
			{
                NetworkCS.instance.LoadProgress.SetActive(true);
			}
		}
	}

	void Update()
	{
		if (IsPauseStart)
		{
			if (!string.IsNullOrEmpty(ApplicationData.Hivedid))
			{
				IsPauseStart = false;
				return;
			}

			if (PauseTime > 50)
			{
				IsPauseStart = false;

				string _Message = SSLocalization.Format("title", 26);

				OpenErrorPopup(_Message, () =>
				{
					Application.Quit();
				});
			}
			else
			{
				PauseTime += Time.deltaTime;
			}
		}


		if (!bCheckabsProgram)
		{
			if (absProgramList != null)
			{
				bCheckabsProgram = true;

				bool bDismissApp = false;
#if !UNITY_EDITOR && UNITY_ANDROID
				using (AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager"))
					{
						//앱 타입체크를 밑에서 퉁친다..
						for (int i = 0; i < absProgramList.Count; i++)
						{
							try
							{
								AndroidJavaObject obj = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[] { absProgramList[i] });

								if (obj != null)
								{
									bDismissApp = true;
									break;
								}
							}
							catch (Exception) { }
						}
					}
				}
#endif

				if (bDismissApp)
				{
					StopCoroutine("TitleRoutine");

					string _Message = SSLocalization.Format("title", 14);

					OpenErrorPopup(_Message, Application.Quit);
				}
			}
		}

		UpdateRestoreTimer();
	}

	void UpdateRestoreTimer()
	{
		if (bStartRestore)
		{
			RestoreTimer += Time.deltaTime;
			if (RestoreTimer > RestoreMaxTime)
			{
				PlayerPrefs.SetInt("bPurchaseInfo", 0);
				bStartRestore = false;
				bReadyToStart = true;
				bNextScene = true;

				Debug.LogError("SetBool 2");

				LoadUIObject();
			}
		}
	}

	[System.Reflection.Obfuscation(Feature = "renaming")]
	private IEnumerator TitleRoutine()
	{
		Screen.sleepTimeout = PlayerPrefs.GetString("GameScreenSaver", "False").Equals("True") ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;

		//	에러팝업 창 떠있는 동안 대기.
		while (CheckErrorPopup()) yield return null;

		//.. updating!
		SetStateLabel(1, -1);
		yield return null;

		string saveListText = null;

		string _tempwww = string.Empty;
		string _tempHttp = string.Empty;
		string _tempJson = string.Empty;

		switch (SceneStarter.sGameServer)
		{
			case SceneStarter.SelectServer.Developer_Server:
				_tempHttp = "http://";
				break;
			case SceneStarter.SelectServer.QA_Server:
			case SceneStarter.SelectServer.Commercial_Server:
				_tempHttp = "https://";
				break;
		}


		_tempJson = "/AssetList.xlsx.json";
		_tempwww = _tempHttp + NetworkCS.instance.serverCDNip + _tempJson;

		if (SceneStarter.sGameServer != SceneStarter.SelectServer.Commercial_Server)
		{
			int randNum = UnityEngine.Random.Range(1000, 10000);

			_tempwww = _tempwww + "?nocache=" + randNum;

			Debug.LogWarning("WWW : " + _tempwww);
		}

		using (WWW www = new WWW(_tempwww))
		{
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				TableManagerCS.instance.AssetListTable = JsonConvert.DeserializeObject<AssetListTable>(www.text);

				var _tempTable = JsonConvert.DeserializeObject<AssetListTable>(www.text);

				for (int i = 0; i < _tempTable.list.Count; i++)
					_tempTable.list[i].assetname = "";

				saveListText = JsonConvert.SerializeObject(_tempTable);
			}
			else
			{
				string _ErrorMessage = SSLocalization.Format("title", 17) + " (02)";

				OpenErrorPopup(_ErrorMessage, () => { ManagerCS.instance.RestartGame(false, false); });
				yield break;
			}
		}

		Debug.LogWarning("------- 파일 다운로드 체크 시작 --------");

		int totalAssets = 0;
		int updateAsset=0;
		int _TotalAssetCount = TableManagerCS.instance.AssetListTable.list.Count;

		List<int> updateNumberList = new List<int>();

		AssetListTable.Node str = null;

		//저장된 파일이 있을 경우
		string _path = ManagerCS.instance.GetPath();
		if (File.Exists(_path + "/" + "AList"))
		{
			string _tempText = File.ReadAllText(_path + "/" + "AList");
			_tempText = NetworkCS.GlobalCryption.Decrypt(_tempText);
			AssetListTable _saveFileTable = JsonConvert.DeserializeObject<AssetListTable>(_tempText);
			AssetListTable.Node str2 = null;

			for (int i = 0; i < _TotalAssetCount; i++)
			{
				if ((i >= 85) && (i <= 88)) continue;		//Resource,ResourceLobby파일은 걸러준다.
				if (i >= 120) continue;						//WorldMapData는 그냥 캐싱이다
				
				str = TableManagerCS.instance.AssetListTable.list[i];
				if (str.assetname.Contains("Resources")) continue;

				//파일이 없거나 버전이 다를경우 추가
				if (!File.Exists(_path + "/" + str.keystring))
				{
					totalAssets++;
					updateNumberList.Add(i);

					Debug.LogWarning(i + " 파일이 없음");
					continue;
				}
				else
				{
					str2 = _saveFileTable.list.Find((row) => row.keystring == str.keystring);
					if (str2 != null)
					{
						if (!str2.version.Equals(str.version))
						{
							totalAssets++;
							updateNumberList.Add(i);

							Debug.LogWarning(i + " 버전이 맞지 않음");
							continue;
						}
					}
					else
					{
						totalAssets++;
						updateNumberList.Add(i);

						Debug.LogWarning(i + " 리스트 테이블을 찾을수 없음");
						continue;
					}
				}
			}
		}
		else
		{
			for (int i = 0; i < _TotalAssetCount; i++)
			{
				if ((i >= 85) && (i <= 88)) continue;		//Resource,ResourceLobby파일은 걸러준다.
				if (i >= 120) continue;						//WorldMapData는 그냥 캐싱이다

				str = TableManagerCS.instance.AssetListTable.list[i];
				if (str.assetname.Contains("Resources")) continue;

				totalAssets++;
				updateNumberList.Add(i);

				Debug.LogWarning(i + " 신규 다운로드 파일");
			}
		}

		for (int i = 0; i < _TotalAssetCount; i++)
		{
			//리소스와 리소스로비 이후 파일만 찾는다 85이후에 파일을 의미한다.
			if (i < 85) continue;
			if (i > 88 && i < 120) continue;

			while (!Caching.ready)
				yield return null;

			str = TableManagerCS.instance.AssetListTable.list[i];

			if (!Caching.IsVersionCached(str.assetname, str.version))
			{
				totalAssets++;
				Debug.LogWarning(i + " 캐싱 리스트로 관리되는 파일");
			}
		}

		Debug.LogWarning("<< 다운받아야할 파일 갯수 : " + totalAssets + "개 >>");

		//	전체 리스트가 존재 하지 않을 경우, 혹은 다운로드 해야할 리소스 개수가 1개라도 있을 경우.
		if (ManagerCS.instance.Asset_Datas == null || totalAssets > 0)
		{
			if (totalAssets != 0 && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				string _ErrorMessage = SSLocalization.Format("title", 16);

				OpenErrorPopup(_ErrorMessage,null);
			}

			while (CheckErrorPopup()) yield return null;

			StartCoroutine("RotateUpdateText");
			yield return null;

			DataDownProgress.value = 0;
			DataDownProgress.gameObject.SetActive(false);
			DataTotalDownProgress.value = 0;
			DataTotalDownProgress.gameObject.SetActive(false);

			if (ManagerCS.instance.Asset_Datas == null)
				ManagerCS.instance.Asset_Datas = new AssetBundle[TableManagerCS.instance.AssetListTable.list.Count];

			float waittime = 0;
			float tmpprogress_float;

			string _AssetName;

			//업데이트 목록파일 갱신
			if (File.Exists(_path + "/" + "AList"))
			{
				//갱신 하기전에 업데이트 목록 파일을 지운다.
				File.Delete(_path + "/" + "AList");
			}

			int _Count = updateNumberList.Count;

			//리소스와 리소스로비 파일 이전까지만 찾는다.
			for (int i = 0; i < _Count; i++)
			{
				str = TableManagerCS.instance.AssetListTable.list[updateNumberList[i]];
				waittime = 0f;
				tmpprogress_float = 0;
				_AssetName = str.assetname.Trim();
				using (WWW dn = new WWW(_AssetName))
				{
					while (!dn.isDone)
					{
						if (!string.IsNullOrEmpty(dn.error))
						{
							Debug.LogError(i + " DownLoad Error :" + dn.error);

							string _ErrorMessage = string.Empty;

							if (SceneStarter.sGameServer == SceneStarter.SelectServer.QA_Server)
							{
								_ErrorMessage = SSLocalization.Format("title", 17) + " (010)" + dn.error;
							}
							else
							{
								_ErrorMessage = SSLocalization.Format("title", 17) + " (010)";
							}

							StopCoroutine("TitleRoutine");
							OpenErrorPopup(_ErrorMessage, () =>
							{
								ManagerCS.instance.RestartGame(false, false);

							});
							yield break;
						}

						if (dn.progress > 0f && dn.progress <= 1f)
						{
							DataDownProgress.value = dn.progress;

							DataDownProgress.gameObject.SetActive(true);

							DataTotalDownProgress.value = (updateAsset + dn.progress) / totalAssets;

							DataTotalDownProgress.gameObject.SetActive(true);
						}

						if (dn.progress == tmpprogress_float)
						{
							waittime += Time.deltaTime;
							if (waittime > 60f)
							{
								if (dn.assetBundle != null)
									dn.assetBundle.Unload( true);

								string _ErrorMessage = SSLocalization.Format("title", 17) + " (03)";

								StopCoroutine("TitleRoutine");

								OpenErrorPopup(_ErrorMessage,
									() =>
									{
										ManagerCS.instance.RestartGame(false, false);
									});
								yield break;
							}
						}
						else
						{
							waittime = 0;
							tmpprogress_float = dn.progress;
						}
						yield return null;
					}

					yield return dn;


					if (dn.assetBundle == null)
					{
						Debug.LogError(updateNumberList[i] + " : DownLoad Error");

						string _ErrorMessage = string.Empty;

						if (SceneStarter.sGameServer == SceneStarter.SelectServer.QA_Server)
						{
							_ErrorMessage = SSLocalization.Format("title", 17) + " (020)" + dn.error;
						}
						else
						{
							_ErrorMessage = SSLocalization.Format("title", 17) + " (020)";
						}

						StopCoroutine("TitleRoutine");

						OpenErrorPopup(_ErrorMessage,
							() =>
							{
								ManagerCS.instance.RestartGame(false, false);
							});
						yield break;
					}
					DataDownProgress.value = 1;

					yield return null;

					updateAsset++;

					ManagerCS.instance.SaveAssetFile(dn.bytes, str.keystring);
					dn.assetBundle.Unload(true);
					Resources.UnloadUnusedAssets();

					Debug.LogWarning("file down save : " + updateNumberList[i] + "::" + _AssetName);
				}
			}

			// The new list is saved only once every listed file is downloaded, so a download that
			// fails leaves no list and the next start fetches the files again.
			//Json형태의 스트링을 인코딩해준다.
			saveListText = NetworkCS.GlobalCryption.Encrypt(saveListText);
			File.WriteAllText(_path + "/" + "AList", saveListText);

			bool bDownload = false;

			//리소스와 리소스로비 이후 파일만 찾는다
			for (int i = 0; i < _TotalAssetCount; i++)
			{
				//리스와 로비 이후 파일만 찾는다.
				if (i < 85) continue;			//리소스로비 이후 파일
				if (i > 88 && i < 120) continue;

				while (!Caching.ready)
					yield return null;

				waittime = 0f;
				tmpprogress_float = 0;

				str = TableManagerCS.instance.AssetListTable.list[i];

				//이미 해당 버전이 캐싱되어 있는 경우
				if (Caching.IsVersionCached(str.assetname, str.version))
				{
					Caching.MarkAsUsed(str.assetname, str.version);

					bDownload = false;
				}
				else
				{
					bDownload = true;
				}

				_AssetName = ManagerCS.instance.GetFileAssetDataPathLocation(str.assetname);
				using (WWW dn = WWW.LoadFromCacheOrDownload(_AssetName, str.version))
				{
					while (!dn.isDone)
					{
						if (!string.IsNullOrEmpty(dn.error))
						{
							Debug.LogError(_AssetName + " DownLoad Error : " + dn.error);

							string _ErrorMessage = string.Empty;

							if (SceneStarter.sGameServer == SceneStarter.SelectServer.QA_Server)
							{
								_ErrorMessage = SSLocalization.Format("title", 17) + " (010)" + dn.error;
							}
							else
							{
								_ErrorMessage = SSLocalization.Format("title", 17) + " (010)";
							}

							StopCoroutine("TitleRoutine");
							OpenErrorPopup(_ErrorMessage, () =>
								{
									ManagerCS.instance.RestartGame(false, false);

								});
							yield break;
						}

						if (bDownload)
						{
							DataDownProgress.value = dn.progress;

							DataDownProgress.gameObject.SetActive(true);

							DataTotalDownProgress.value = (updateAsset + dn.progress) / totalAssets;

							DataTotalDownProgress.gameObject.SetActive(true);
						}

						if (dn.progress == tmpprogress_float)
						{
							waittime += Time.deltaTime;
							if (waittime > 60f)
							{
								if (dn.assetBundle != null)
									dn.assetBundle.Unload( true);
								string _ErrorMessage = SSLocalization.Format("title", 17) + " (03)";

								StopCoroutine("TitleRoutine");
								OpenErrorPopup(_ErrorMessage,
									() =>
									{
										ManagerCS.instance.RestartGame(false, false);
									});
								yield break;
							}
						}
						else
						{
							waittime = 0;
							tmpprogress_float = dn.progress;
						}

						yield return null;
					}

					yield return dn;

					if (!string.IsNullOrEmpty(dn.error))
					{
						Debug.LogError("Down ERROR (011) : " + dn.error);

						string _ErrorMessage = SSLocalization.Format("title", 17) + " (011)";

						StopCoroutine("TitleRoutine");
						OpenErrorPopup(_ErrorMessage, () =>
							{
								ManagerCS.instance.RestartGame(false, false);

							});
						yield break;
					}

					if (bDownload)
					{
						DataDownProgress.value = 1;

						yield return null;

						updateAsset++;

						Debug.LogWarning(i + "<< DataTotalDownProgress.value : " + DataTotalDownProgress.value + " _AssetName: " + _AssetName + " updateAsset :" + updateAsset + " totalAssets:" + totalAssets);
					}

					ManagerCS.instance.Asset_Datas[i] = null;
					ManagerCS.instance.Asset_Datas[i] = dn.assetBundle;

					if (i == 88)
					{
						// DataBase 테이블은 항상 최신 버전으로 가져온다.
						StartCoroutine(LoadDataBaseTable());
					}
				}
			}

			StopCoroutine("RotateUpdateText");
			DataDownProgress.gameObject.SetActive(false);
			DataTotalDownProgress.gameObject.SetActive(false);
		}

		SetStateLabel(6, -1);
		yield return null;

		#region 인트로 파일에 관한 처리
		string isview = PlayerPrefs.GetString("ViewIntro", "false");
		if (isview.Equals("false"))
		{
			StartCoroutine(CoroutineLoadIntroFile(ManagerCS.instance.GetIntroName(eIntroType.TITLE_MOVIE)));
		}
		else
		{
			DestroyIntroFile(eIntroType.TITLE_MOVIE);
		}

		StartCoroutine(CoroutineLoadIntroFile(ManagerCS.instance.GetIntroName(eIntroType.LOBBY_MOVIE)));
		DestroyIntroFile(eIntroType.LOBBY_MOVIE);
		#endregion

		//게임밸런스 테이블 딕셔너리로 추가해주기
		ServerCommon.GameConstraints.GameConstraintsLoader GSLoader = JsonConvert.DeserializeObject<ServerCommon.GameConstraints.GameConstraintsLoader>(ManagerCS.instance.Asset_Datas[88].Load("DataTable_Constraints.xlsx").ToString());
		GSLoader.MappingToGameConstraints();

		if (ManagerCS.instance.Asset_Datas.Length > 129 && ManagerCS.instance.Asset_Datas[129] != null)
			SSLocalization.SetAssetLocalizeFile(ManagerCS.instance.Asset_Datas[129]);

		#region 아이콘 로드
		ManagerCS.instance.LoadIconObject();
		#endregion

		#region 구글플레이 게임 서비스 ( GPGS )
		bool WaitGooglePlay = true;

		switch (ApplicationData.saveC2sApi)
		{
			case C2SModule.Api.SNS_INITIALIZE:
			default:
				if (ApplicationData.loginIndex == 4)
				{
					WaitGooglePlay = false;
				}
				else if (ServerCommon.GameConstraints.bUseGPGS > 0)
				{
					PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
						.EnableSavedGames()
						.Build();

					PlayGamesPlatform.InitializeInstance(config);
					PlayGamesPlatform.DebugLogEnabled = bShowLog;

					PlayGamesPlatform.Activate();

					if (!Social.localUser.authenticated)
					{
						if (PlayerPrefs.GetInt("FIRSTGOOGLEPLAYLOGIN", 0).Equals(0))
						{
							PlayerPrefs.SetInt("FIRSTGOOGLEPLAYLOGIN", 1);
							Social.localUser.Authenticate((success) =>
							{
								WaitGooglePlay = false;
								if (success)
								{
									PlayerPrefs.SetInt("GOOGLEPLAYLOGIN", 1);
									Debug.Log("Google login success!!!");
								}
							});
						}
						else if (PlayerPrefs.GetInt("GOOGLEPLAYLOGIN", 0).Equals(1))
						{
							Social.localUser.Authenticate((success) =>
							{
								WaitGooglePlay = false;
								if (success)
								{
									PlayerPrefs.SetInt("GOOGLEPLAYLOGIN", 1);
									Debug.Log("Google login success!!!");
								}
							});
						}
						else
						{
							WaitGooglePlay = false;
						}
					}
					else
					{
						WaitGooglePlay = false;
					}
				}
				else
				{
					WaitGooglePlay = false;
				}
				break;
		}
		#endregion

		//여기서 대기하는 이유는 하이브 처리를 하기 위함
		while (WaitGooglePlay) yield return null;

		if (SceneStarter.bForcedGuestLogin)
		{
			Debug.Log("SceneStarter.bForcedGuestLogin----------" + SceneStarter.bForcedGuestLogin);
			bGuestLogin = true;

			C2SModule.Parameter param = new C2SModule.Parameter();
			param["type"] = "guest";
			ApplicationData.saveC2sApi = C2SModule.Api.SNS_LOGIN;
			C2SModule.Error error;
			if (!C2SModule.Sns.Login(param, out error))
			{
				CommonModuleDelegate.Log(error);
			}
			else
			{
                NetworkCS.instance.LoadProgress.SetActive(true);
			}
		}
		else
		{
			switch (AccountState)
			{
				case Initialize_AccountInfo.Exist_BeforeHiveLoginData:
					{
						HiveLoginPopup();
					}
					break;
				case Initialize_AccountInfo.Exist_BeforeGuestLoginData:
				case Initialize_AccountInfo.First_Login:
					{
						NetworkCS.instance.Connect2(PacketType.LimitGuestUser_GetRequestParameter, null, new delegateReceiveMessage(RevDelegate), false);
						StartCoroutine(NetworkRev(PacketType.LimitGuestUser_GetRequestParameter));
					}
					break;
				default:
					{
						AccountState = Initialize_AccountInfo.Exist_BeforeHiveLoginData;
						HiveLoginPopup();
						Debug.LogError("AccountState Is None");
					}
					break;
			}
		}		
	}

	private void SetStateLabel(int key, float alpha = -1f)
	{
		string _State = string.Empty;

		if (key != 0)
        {
        		_State = SSLocalization.Get("title", key.ToString());
        }
		
		StateLabel.text = _State;
		StateLabel.transform.GetChild(0).GetComponent<UILabel>().text = _State;

		if (alpha != -1f)
		{
			StateLabel.alpha = alpha;
			StateLabel.transform.GetChild(0).GetComponent<UILabel>().alpha = alpha;
		}
	}

	[System.Reflection.Obfuscation(Feature = "renaming")]
	private IEnumerator RotateUpdateText()
	{
		//	에러가 발생하여 게임을 초기화 해야 할 경우 멈춘다.
		while (!bReadyToDestroy)
		{
			SetStateLabel(UnityEngine.Random.Range(2, 6), -1f);
			yield return new WaitForSeconds(3f);
		}
	}
	
	private void ShowNotice()
	{
		C2SModule.Parameter param = new C2SModule.Parameter();
		param["type"] = "fullBanner";
		Dictionary<string, string> kvp = new Dictionary<string, string>();
		switch (ApplicationData.loginIndex)
		{
			case 1:
				kvp.Add("server", "kor");
				break;
			case 2:
				kvp.Add("server", "global");
				break;
			case 3:
				kvp.Add("server", "asia");
				break;
			case 4:
				kvp.Add("server", "china");
				break;
			case 5:
				kvp.Add("server", "global-2");
				break;
		}

		kvp.Add("character", "0");

		string jsonStr = JsonConvert.SerializeObject(kvp);
		param["additionalInfo"] = jsonStr;
		ApplicationData.saveC2sApi = C2SModule.Api.PROMOTION_SHOW;
		C2SModule.Error error;
		if (!C2SModule.Promotion.Show(param, out error))
		{
			CommonModuleDelegate.Log(error);

			//에러시 로비로 넘어감.
			bReadyToStart = true;
			bNextScene = true;

			SetStateLabel(8, 1);
			StateLabel.GetComponent<TweenAlpha>().enabled = false;
			StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
		}
		else
		{
            NetworkCS.instance.LoadProgress.SetActive(true);
		}
	}

	private IEnumerator CoroutineLoadIntroFile(string _introname)
	{
		if (!File.Exists(Application.temporaryCachePath + "/" + _introname))
		{
			WWW moviedn;
			do
			{
				string _tempwww = string.Empty;

				switch (SceneStarter.sGameServer)
				{
					case SceneStarter.SelectServer.Developer_Server:
						_tempwww = "http://" + NetworkCS.instance.serverCDNip;
						break;

					case SceneStarter.SelectServer.QA_Server:
					case SceneStarter.SelectServer.Commercial_Server:
						_tempwww = "https://" + NetworkCS.instance.serverCDNip;
						break;
				}

				moviedn = new WWW(_tempwww + "/" + _introname);

				while (!moviedn.isDone)
					yield return null;
			} while (!string.IsNullOrEmpty(moviedn.error));

			if (moviedn.bytesDownloaded > 0)
			{
				File.WriteAllBytes(Application.temporaryCachePath + "/" + _introname, moviedn.bytes);
			}

			moviedn.Dispose();
		}
	}

	private void DestroyIntroFile(eIntroType _type)
	{
		string _Name = ManagerCS.instance.GetIntroName(_type);

		if ((int)_type == (int)eIntroType.TITLE_MOVIE)
		{
			for (int i = 0; i < ManagerCS.instance.TitleIntroNameArray.Length; i++)
			{
				if (File.Exists(Application.temporaryCachePath + "/" + ManagerCS.instance.TitleIntroNameArray[i]))
				{
					File.Delete(Application.temporaryCachePath + "/" + ManagerCS.instance.TitleIntroNameArray[i]);
				}
			}
		}
		else if (_type == eIntroType.LOBBY_MOVIE)
		{
			for (int i = 0; i < ManagerCS.instance.LobbyIntroNameArray.Length; i++)
			{
				if (ManagerCS.instance.LobbyIntroNameArray[i].Equals(_Name)) continue;

				if (File.Exists(Application.temporaryCachePath + "/" + ManagerCS.instance.LobbyIntroNameArray[i]))
				{
					File.Delete(Application.temporaryCachePath + "/" + ManagerCS.instance.LobbyIntroNameArray[i]);
				}
			}
		}
	}

	#region LoadUIObject
	void LoadUIObject()
	{
		PlayerPrefs.SetString("bC2sGuestLogin", bGuestLogin.ToString());

		SetReadyToDestroy();
	}

	IEnumerator _LoadUIObject()
	{
		while (!bNextScene) yield return null;
		yield return null;

		SetStateLabel(8, -1);

		if (GameObject.Find("UIObject") == null)
		{
			GameObject go = Instantiate(Resmanager.Load("UI/UIObject", "prefab")) as GameObject;
			go.GetComponent<UIController>().TitleObject = gameObject;
			go.name = go.name.Replace("(Clone)", string.Empty);
		}

		PlayerPrefs.SetString("bC2sGuestLogin", bGuestLogin.ToString());
	}
	#endregion

	#region Popup


	public void OpenErrorPopup(string text, EventDelegate.Callback callback = null)
	{
		if (ErrorPopup.activeSelf)
			return;

		ErrorPopup.SetActive(true);
		ErrorPopup.transform.FindChild("Label").GetComponent<UILabel>().text = text;

		UIButton btn = ErrorPopup.transform.FindChild("btn").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, new EventDelegate.Callback(CloseErrorPopup));

		if (callback != null)
			EventDelegate.Add(btn.onClick, callback);
	}

	public void CloseErrorPopup()
	{
		ErrorPopup.SetActive(false);
	}

	private bool CheckErrorPopup()
	{
		return ErrorPopup.activeSelf;
	}

	public void OpenNoticePopup(string text, EventDelegate.Callback callback = null)
	{
		if (NoticePopup.activeSelf) return;

		NoticePopup.SetActive(true);

		if (string.IsNullOrEmpty(text))
		{
			NoticePopup.transform.FindChild("RemainTimeSprite").gameObject.SetActive(false);
			NoticePopup.transform.FindChild("RemainTimeSprite/Label").GetComponent<UILabel>().text = string.Empty;
		}
		else
		{
			NoticePopup.transform.FindChild("RemainTimeSprite").gameObject.SetActive(true);
			NoticePopup.transform.FindChild("RemainTimeSprite/Label").GetComponent<UILabel>().text = text;
		}

		UIButton btn = NoticePopup.transform.FindChild("btn").GetComponent<UIButton>();

		if (callback != null)
			EventDelegate.Set(btn.onClick, callback);
	}

	public void CloseNoticePopup()
	{
		NoticePopup.SetActive(false);
	}

	public void SelectUpdateBtn()
	{
		Application.OpenURL(UpdateURL);
	}

	int BreakCnt = 0;
	bool IsTimeOutError = false;
	Encryption.SecurityNode node;

	bool bPromotionCode = false;
	int PromotionDia = 0;

	PacketType AllMaintainPacketType = PacketType.CheckServiceStatusRequestParameter;

	public void BreakNoticeBtn1()
	{
		BreakCnt++;
		if (BreakCnt > 10)
			BreakCnt = 0;
	}

	public void BreakNoticeBtn2()
	{
		if (BreakCnt < 10)
		{
			//팝업창을 닫기 때문에 KEY값은 초기화
			BreakCnt = 0;
			return;
		}

		CloseNoticePopup();

		if (AllMaintainPacketType == PacketType.CheckServiceStatusRequestParameter)
		{
			if (PlayerPrefs.GetInt("ServerReselect", 0) == 0)
			{
				string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
				int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);

				NetworkCS.instance.Connect2(PacketType.CheckChinaIPRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
				StartCoroutine(NetworkRev(PacketType.CheckChinaIPRequestParameter));
			}
			else
			{
				SelectedServer();
			}
			IsTimeOutError = true;
		}
		else if (AllMaintainPacketType == PacketType.C2SHive_LogInRequestParameter)
		{
			ShowNotice();
		}
		else
		{
			bUsingTestServer = SceneStarter.bUsingTestServer;
			bShowLog = SceneStarter.bShowLog;

			if (ApplicationData.bC2SModuleInitialize == false)
			{
				CommonModuleDelegate.Initialize(HiveCallBack, bUsingTestServer, bShowLog);
				ApplicationData.bC2SModuleInitialize = true;

				IsHiveInit = true;
			}
			//게임 로드를 다시 한 경우
			else
			{
				CommonModuleDelegate.SetCachedCallback(HiveCallBack);

				string _CheckerServerIP = string.Empty;
				int _CheckerPort = 0;

				GetCheckServerIPAndPORT(out _CheckerServerIP, out _CheckerPort);

				NetworkCS.instance.Connect2(PacketType.CheckServiceStatusRequestParameter, null, new delegateReceiveMessage(RevDelegate), _CheckerServerIP, _CheckerPort);
				StartCoroutine(NetworkRev(PacketType.CheckServiceStatusRequestParameter));
			}
		}
	}

	void InitSeverType()
	{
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
	}

	string ShowSelectServer()
	{
		string _ServerText = string.Empty;

		if (SceneStarter.sGameServer == SceneStarter.SelectServer.Commercial_Server)
			return _ServerText;

		switch (ApplicationData.loginIndex)
		{
			case ((int)SoulSeekerServerType.Korea):
				_ServerText = " <Korea>";
				break;
			case ((int)SoulSeekerServerType.Global):
				_ServerText = " <Global>";
				break;
			case ((int)SoulSeekerServerType.Asia):
				_ServerText = " <Asia>";
				break;
			case ((int)SoulSeekerServerType.China):
				_ServerText = " <China>";
				break;
		}
		return _ServerText;
	}

	void GetCheckServerIPAndPORT(out string _CheckerServerIP, out int _CheckerPort)
	{
		// The server setting (GAME_SERVER_PORT) points the check server at this machine.
		if (ApplicationData.TryGetServerSetting(out _CheckerServerIP, out _CheckerPort))
			return;
		if (SceneStarter.sGameServer == SceneStarter.SelectServer.Commercial_Server)
		{
			_CheckerServerIP = "notice.gameserver.example";
			_CheckerPort = 33101;
		}
		else if (SceneStarter.sGameServer == SceneStarter.SelectServer.QA_Server)
		{
			_CheckerServerIP = "qa.gameserver.example";
			_CheckerPort = 23002;
		}
		else
		{
			_CheckerServerIP = "dev.gameserver.example";
			_CheckerPort = 33001;
		}
	}

	IEnumerator CoroutineServerinfo()
	{
		string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
		int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);
		SetStateLabel(7, -1);
		StateLabel.GetComponent<TweenAlpha>().PlayForward();
		StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		EnterTitleBtn.onClick.Clear();
		EventDelegate.Add(EnterTitleBtn.onClick, PressFirstServerSelect);

		while (true)
		{
			if (bCreateSelectServerObj == false)
				yield return null;
			else if (ServerSelectObj.GetComponent<SelectServerUI>().SelectServerID == -1)
				yield return null;
			else
				break;
		}

		int ServerID = ServerSelectObj.GetComponent<SelectServerUI>().SelectServerID;

		if (ServerID >= 5)
		{
			InitSeverType();

			NetworkCS.instance.Connect2(PacketType.GetServiceInfoRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
			StartCoroutine(NetworkRev(PacketType.GetServiceInfoRequestParameter));
			PlayerPrefs.SetInt("loginIndex", ServerID);
			PlayerPrefs.SetInt("ServerReselect", 1);
		}
		else
		{
			NetworkCS.instance.Connect2(PacketType.DecisionGeoIPRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
			StartCoroutine(NetworkRev(PacketType.DecisionGeoIPRequestParameter));
		}

		Destroy(ServerSelectObj);

		Debug.LogWarning("CheckServiceStatusRequestParameter IP : " + serverip + " Port:" + severport);
	}

	void SelectedServer()
	{
		string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
		int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);

		ServerInfoSetting();
		InitSeverType();

		NetworkCS.instance.Connect2(PacketType.GetServiceInfoRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
		StartCoroutine(NetworkRev(PacketType.GetServiceInfoRequestParameter));
	}

	void GuestAccount()
	{
		bGuestLogin = true;

		C2SModule.Parameter param = new C2SModule.Parameter();
		param["type"] = "guest";
		ApplicationData.saveC2sApi = C2SModule.Api.SNS_LOGIN;
		C2SModule.Error error;
		if (!C2SModule.Sns.Login(param, out error))
		{
			CommonModuleDelegate.Log(error);
		}
		else
		{
            NetworkCS.instance.LoadProgress.SetActive(true);
		}
	}

	void HiveLoginPopup()
	{
		bGuestLogin = false;

		ApplicationData.saveC2sApi = C2SModule.Api.SNS_LOGIN;
		C2SModule.Error error;
		if (!C2SModule.Sns.Login(null, out error))
		{
			CommonModuleDelegate.Log(error);
		}
		else
		{
            NetworkCS.instance.LoadProgress.SetActive(true);
		}
	}
	#endregion

	#region CSharp
	public void ReStartCheckService()
	{
		string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
		int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);

		ServerInfoSetting();
		if (PlayerPrefs.GetInt("ServerReselect", 0) == 0)
		{
			NetworkCS.instance.Connect2(PacketType.DecisionGeoIPRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
			StartCoroutine(NetworkRev(PacketType.DecisionGeoIPRequestParameter));
		}
		else
		{
			NetworkCS.instance.Connect2(PacketType.GetServiceInfoRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
			StartCoroutine(NetworkRev(PacketType.GetServiceInfoRequestParameter));
		}


		Debug.LogWarning("--- ReStartCheckService() Start ----");
	}

	public void SetReadyToDestroy()
	{
		Debug.LogWarning("SetReadyToDestroy() ----Press Any Key----");

		bReadyToDestroy = true;
		SetStateLabel(7, -1);
		StateLabel.GetComponent<TweenAlpha>().PlayForward();
		StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
		EnterTitleBtn.onClick.Clear();
		EventDelegate.Add(EnterTitleBtn.onClick, PressAnyKeyBtn);
	}

	private void RevDelegate(ref string param)
	{
		RevParam = param;
	}

	private IEnumerator NetworkRev(PacketType pType)
	{
		float waittime = 0f;
		bool timeout = false;
		do
		{
			yield return null;
			waittime += Time.deltaTime;
			if (waittime > ManagerCS.NetworkWaitTime)
				timeout = true;
		} while (RevParam == null && !timeout);

		if (timeout)
		{
			RevParam = null;
			yield break;
		}

		if (NetworkCS.ResultValue == 0)
		{
			Debug.LogWarning("<< Title NetworeRev Success >> Packet Type : " + pType);

			switch (pType)
			{
				case PacketType.CheckServiceStatusRequestParameter:
					var checkRes = JsonConvert.DeserializeObject<CheckServiceStatusResultParameter>(RevParam);

					bool _IsSet = false;

					if (checkRes.bAllMaintain)
					{
						string _Notice = string.Empty;

						if ((checkRes.AllMaintainInfo.maintain_endTime - checkRes.AllMaintainInfo.maintain_startTime).TotalSeconds > 0)
						{
							TimeSpan time = new TimeSpan(0, 0, checkRes.AllMaintainInfo.Maintain_RemainTimeSec);
							_Notice = SSLocalization.Format("title", 25, time.Hours, time.Minutes);
						}

						OpenNoticePopup(_Notice, () =>
						{
							Application.Quit();
						});


						AllMaintainPacketType = pType;
						_IsSet = true;
					}

					if (IsTimeOutError == true)
					{
						_IsSet = true;
					}

					if (_IsSet == false)
					{
						//서버 선택을 하지 않을시
						if (PlayerPrefs.GetInt("ServerReselect", 0) == 0)
						{
							string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
							int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);

							NetworkCS.instance.Connect2(PacketType.CheckChinaIPRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
							StartCoroutine(NetworkRev(PacketType.CheckChinaIPRequestParameter));
						}
						else
						{
							SelectedServer();
						}
						IsTimeOutError = true;
					}
					break;
				case PacketType.DecisionGeoIPRequestParameter:
					DecisionGeoIPResultParameter SetServerInfo = JsonConvert.DeserializeObject<DecisionGeoIPResultParameter>(RevParam);

					ApplicationData.bKor = SetServerInfo.bKor;
					ApplicationData.bKorIp = SetServerInfo.bKorIP;

					if (SceneStarter.sJoinServer == 0)
					{
						ApplicationData.loginIndex = SetServerInfo.loginIndex;
						PlayerPrefs.SetInt("loginIndex", ApplicationData.loginIndex);
					}

					PlayerPrefs.SetInt("ServerReselect", 1);
					
					NetworkCS.instance.serverip = ApplicationData.GetLoginServerIP(ApplicationData.loginIndex);
					NetworkCS.instance.severport = ApplicationData.GetLoginServerPort(ApplicationData.loginIndex);
					NetworkCS.instance.serverCDNip = SetServerInfo.cdnurl;

					PlayerPrefs.SetInt("SettingGeoIP", 1);

					if (SetServerInfo == null)
						Debug.Log("NULL EXCEPTION ::: Ressponse");

					node = SetServerInfo.node;

					if (SetServerInfo.bRedirect == true)
					{
						bRedirect = SetServerInfo.bRedirect;
						NetworkCS.instance.serverip = SetServerInfo.login_ip;
						NetworkCS.instance.severport = SetServerInfo.login_port;
					}

					Debug.LogWarning("<< DecisionGeoIPRequestParameter index:" + ApplicationData.loginIndex + " IP =" + NetworkCS.instance.serverip + " Port =" + NetworkCS.instance.severport);
					Debug.LogWarning("<< DecisionGeoIPRequestParameter CDN IP = " + SetServerInfo.cdnurl);
					absProgramList = SetServerInfo.absProgramList;

					if (SetServerInfo.bNeedUpdate)
					{
						UpdateURL = SetServerInfo.updateURL;

						string _Notice = SSLocalization.Format("title", 12);

						OpenErrorPopup(_Notice, SelectUpdateBtn);
					}
					else if (SetServerInfo.bNotice)
					{
						string _Notice = string.Empty;

						if ((SetServerInfo.endTime - SetServerInfo.startTime).TotalSeconds > 0)
						{
							TimeSpan time = new TimeSpan(0, 0, SetServerInfo.RemainTimeSec);
							_Notice = SSLocalization.Format("title", 25, time.Hours, time.Minutes);
						}

						OpenNoticePopup(_Notice, () =>
						{
							Application.Quit();
						});

						AllMaintainPacketType = pType;
					}
					else
					{
						StartCoroutine("TitleRoutine");
					}


					if (SceneStarter.sGameServer != SceneStarter.SelectServer.Commercial_Server)
					{
						string _server = ShowSelectServer();
						GameVer.text = SceneStarter.GameVersion + _server;
					}
					break;
				case PacketType.GetServiceInfoRequestParameter:
					GetServiceInfoResultParameter SetServerInfo2 = JsonConvert.DeserializeObject<GetServiceInfoResultParameter>(RevParam);

					ApplicationData.bKor = SetServerInfo2.bKor;
					ApplicationData.bKorIp = SetServerInfo2.bKorIP;

					if (SetServerInfo2 == null)
						Debug.Log("NULL EXCEPTION ::: Ressponse");

					node = SetServerInfo2.node;

					if (SceneStarter.sJoinServer == 0)
					{
						ApplicationData.loginIndex = SetServerInfo2.serverid;
					}

					NetworkCS.instance.serverip = ApplicationData.GetLoginServerIP(ApplicationData.loginIndex);
					NetworkCS.instance.severport = ApplicationData.GetLoginServerPort(ApplicationData.loginIndex);
					NetworkCS.instance.serverCDNip = SetServerInfo2.cdnurl;

					if (SetServerInfo2.bRedirect == true)
					{
						NetworkCS.instance.serverip = SetServerInfo2.login_ip;
						NetworkCS.instance.severport = SetServerInfo2.login_port;
					}

					Debug.LogWarning("<< GetServiceInfoRequestParameter index:" + ApplicationData.loginIndex + " IP =" + NetworkCS.instance.serverip + " Port =" + NetworkCS.instance.severport);
					Debug.LogWarning("<< GetServiceInfoRequestParameter CDN IP =" + NetworkCS.instance.serverCDNip);
					absProgramList = SetServerInfo2.absProgramList;

					if (SetServerInfo2.bNeedUpdate)
					{
						UpdateURL = SetServerInfo2.updateURL;

						string _Notice = SSLocalization.Format("title", 12);

						OpenErrorPopup(_Notice, SelectUpdateBtn);
					}
					else if (SetServerInfo2.bNotice)
					{
						string _Notice = string.Empty;

						if ((SetServerInfo2.endTime - SetServerInfo2.startTime).TotalSeconds > 0)
						{
							TimeSpan time = new TimeSpan(0, 0, SetServerInfo2.RemainTimeSec);
							_Notice = SSLocalization.Format("title", 25, time.Hours, time.Minutes);
						}

						OpenNoticePopup(_Notice, () =>
						{
							Application.Quit();
						});

						AllMaintainPacketType = pType;
					}
					else
					{
						StartCoroutine("TitleRoutine");
					}
					break;
				case PacketType.C2SHive_TransCheckRequestParameter:
					var TransCheckRes = JsonConvert.DeserializeObject<C2SHive_TransCheckResultParameter>(RevParam);


					if (TransCheckRes.bExistHubUID)
					{
						C2SModule.Parameter argCurrent = new C2SModule.Parameter();
						argCurrent["vid"] = TransCheckRes.currentInfo.vid;
						var currentData = new C2SModule.Parameter();
						currentData["Name"] = TransCheckRes.currentInfo.nickname;
						currentData["Level"] = TransCheckRes.currentInfo.plv;
						argCurrent["data"] = currentData;

						C2SModule.Parameter argUsed = new C2SModule.Parameter();
						argUsed["vid"] = TransCheckRes.changeInfo.vid;
						var usedData = new C2SModule.Parameter();
						usedData["Name"] = TransCheckRes.changeInfo.nickname;
						usedData["Level"] = TransCheckRes.changeInfo.plv;
						argUsed["data"] = usedData;

						C2SModule.Parameter param = new C2SModule.Parameter();
						param["type"] = "select";
						param["currentVidData"] = argCurrent;
						param["usedVidData"] = argUsed;
						ApplicationData.saveC2sApi = C2SModule.Api.SNS_LOGIN;
						C2SModule.Error error;
						if (!C2SModule.Sns.Login(param, out error))
						{
							CommonModuleDelegate.Log(error);
						}
						else
						{
							NetworkCS.instance.LoadProgress.SetActive(true);
						}
					}
					else
					{
						packet.Clear();
						packet.Add(ApplicationData.Hivedid);
						packet.Add(current_vid);
						packet.Add(change_vid);
						packet.Add(false);
						packet.Add(false);
						NetworkCS.instance.Connect2(PacketType.C2SHive_TransAcceptRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
						StartCoroutine(NetworkRev(PacketType.C2SHive_TransAcceptRequestParameter));
					}
					break;
				case PacketType.C2SHive_TransAcceptRequestParameter:
					Debug.LogWarning("바인드완료");
					bExistData = false;
					ManagerCS.instance.LimitGuestUser_ResultData = null;
					ApplicationData.bHiveLogin = true;
					HiveLoginPopup();
					break;
				case PacketType.C2SHive_LogInRequestParameter:
					var resultParm = JsonConvert.DeserializeObject<C2SHive_LogInResultParameter>(RevParam);

					if (resultParm.bMaintain)
					{
						string _Notice = string.Empty;

						if ((resultParm.maintainInfo.end - resultParm.maintainInfo.start).TotalSeconds > 0)
						{
							TimeSpan time = new TimeSpan(0, 0, resultParm.maintainInfo.remainTimeSecs);
							_Notice = SSLocalization.Format("title", 25, time.Hours, time.Minutes);
						}

						OpenNoticePopup(_Notice, () =>
						{
							Application.Quit();
						});

						AllMaintainPacketType = pType;
					}
					else
					{
						NetworkCS.UserAccount.ctoken = resultParm.ctoken;
						NetworkCS.UserAccount.pid = resultParm.pid;
						NetworkCS.UserNickName = resultParm.nickname;

						NetworkCS.VariationProcessData = resultParm.gstate;
						ManagerCS.instance.eLoginState = Login_State.None;

						//신규 유저만 튜토리얼
						if (resultParm.tutoriallist.Find((row) => { return row.bDone == false; }) != null)
						{
							TutorialManager.instance.tutoriallist = resultParm.tutoriallist;
						}

						NetworkCS.instance.serverip = resultParm.gameserver_ip;
						NetworkCS.instance.severport = resultParm.gameserver_port;
						string settingHost;
						int settingPort;
						if (ApplicationData.TryGetServerSetting(out settingHost, out settingPort))
						{
							// The server setting (GAME_SERVER_PORT) keeps the game server on this machine.
							NetworkCS.instance.serverip = settingHost;
							NetworkCS.instance.severport = settingPort;
						}

						Debug.LogWarning("C2SHive_LogInRequestParameter :: Server IP :" + NetworkCS.instance.serverip + "  Port:" + NetworkCS.instance.severport);

						ShowNotice();
						ManagerCS.instance.firstEnterLobby = true;

						MainTime = NetworkCS.GlobalCryption.Decrypt(resultParm.mainTime);
						AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
						if (MainTime != null)
						{
							activity.Call("SetCookie", MainTime);
						}
						ManagerCS.instance.receiveEnterLobby = activity.Call<string>("GetCookie");
						// android Cookie

						ApplicationData.bHiveLogin = true;
					}
					break;
				case PacketType.ConfirmPurchaseCashProductRequestParameter:
					var ConfirmPurchaseCashProductRes = JsonConvert.DeserializeObject<ConfirmPurchaseCashProductResultParameter>(RevParam);
					{
						string _Text = string.Empty;

						if (ConfirmPurchaseCashProductRes.bGooglePromoCode == true)
						{
							PromotionDia += ConfirmPurchaseCashProductRes.addDia;
							_Text = SSLocalization.Format("mainlobby", 82);
						}
						else
						{
							_Text = SSLocalization.Format("title", 18);
						}

						ManagerCS.instance.InappRestoreText = _Text;
					}
					ApplicationData.saveC2sApi = C2SModule.Api.INAPP_FINISH;
					C2SModule.Parameter inapp_arg = new C2SModule.Parameter();
					inapp_arg["isPurchaseSuccess"] = true;
					{
						C2SModule.Error error;
						if (!C2SModule.Inapp.Finish(inapp_arg, out error))
						{
							CommonModuleDelegate.Log(error);
						}
						else
						{
							NetworkCS.instance.LoadProgress.SetActive(true);
						}
					}
					break;
				case PacketType.CheckChinaIPRequestParameter:
					CheckChinaIPResultParameter result = JsonConvert.DeserializeObject<CheckChinaIPResultParameter>(RevParam);
					Debug.LogWarning("CheckChinaIPRequestParameter Result ::: " + result.bCheck);
					if (result.bCheck == true)
					{
						string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
						int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);
						NetworkCS.instance.Connect2(PacketType.DecisionGeoIPRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
						StartCoroutine(NetworkRev(PacketType.DecisionGeoIPRequestParameter));
					}
					else
					{
						StartCoroutine(CoroutineServerinfo());
					}
					break;
				case PacketType.LimitGuestUser_GetRequestParameter:
					ManagerCS.instance.LimitGuestUser_ResultData = JsonConvert.DeserializeObject<LimitGuestUser_GetResultParameter>(RevParam);

					if(ManagerCS.instance.LimitGuestUser_ResultData == null)
					{
						Debug.LogError("ManagerCS.instance.LimitGuestUser_ResultData null");
					}

					switch ((ServerCommon.Enums.LimitGuestUser)ManagerCS.instance.LimitGuestUser_ResultData.LimitGuestUserState)
					{
						case Enums.LimitGuestUser.None:
							Debug.LogError("LimitGuestUser.None");
							GuestAccount();
							break;
						case Enums.LimitGuestUser.PlanA:
						case Enums.LimitGuestUser.PlanB:
							Debug.LogError("LimitGuestUser.PlanA || PlanB");
							HiveLoginPopup();
							break;
					}
					break;
			}
			RevParam = null;

			yield break;
		}

		Debug.LogWarning("<<Title NetworkRev Error>> packet type = " + pType);
		Debug.LogWarning("SoulSeeker : Title " + pType + "    " + (ErrorCode)NetworkCS.ResultValue);

		switch (pType)
		{
			case PacketType.CheckServiceStatusRequestParameter:
				if (IsTimeOutError == false)
				{
					//서버 선택을 하지 않을시
					if (PlayerPrefs.GetInt("ServerReselect", 0) == 0)
					{
						string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
						int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);

						NetworkCS.instance.Connect2(PacketType.CheckChinaIPRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
						StartCoroutine(NetworkRev(PacketType.CheckChinaIPRequestParameter));
					}
					else
					{
						SelectedServer();
					}
					IsTimeOutError = true;
				}
				break;
			case PacketType.DecisionGeoIPRequestParameter:
			case PacketType.GetServiceInfoRequestParameter:
				if (NetworkCS.ResultValue == 4)
				{
					string _Notice = SSLocalization.Format("title", 12);

					OpenErrorPopup(_Notice, SelectUpdateBtn);
				}
				else if (NetworkCS.ResultValue == 10)
				{
					string _Notice = SSLocalization.Format("title", 17) + " (" + NetworkCS.ResultValue + ")";

					OpenErrorPopup(_Notice, () =>
					{
						ManagerCS.instance.RestartGame(false, false);
					});
				}
				else
				{
					string _Notice = SSLocalization.Format("title", 17) + " (" + NetworkCS.ResultValue + ")";

					OpenErrorPopup(_Notice, () =>
					{
						string serverip = ApplicationData.GetLoginServerIP((int)SoulSeekerServerType.Global);
						int severport = ApplicationData.GetLoginServerPort((int)SoulSeekerServerType.Global);

						if (pType == PacketType.DecisionGeoIPRequestParameter)
						{
							NetworkCS.instance.Connect2(PacketType.DecisionGeoIPRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
							StartCoroutine(NetworkRev(PacketType.DecisionGeoIPRequestParameter));
						}
						else if (pType == PacketType.GetServiceInfoRequestParameter)
						{
							NetworkCS.instance.Connect2(PacketType.GetServiceInfoRequestParameter, null, new delegateReceiveMessage(RevDelegate), serverip, severport);
							StartCoroutine(NetworkRev(PacketType.GetServiceInfoRequestParameter));
						}
					});
				}
				break;
			case PacketType.C2SHive_LogInRequestParameter:
				if (NetworkCS.ResultValue == 10)
				{
					string _Notice = SSLocalization.Format("title", 26);
					OpenErrorPopup(_Notice, () =>
					{
						Application.Quit();
					});
				}
				else
				{
					Debug.LogWarning("C2SHive_LogInRequestParameter ERROR! ---- Press Any Key ----");

					string _Notice = SSLocalization.Format("title", 17) + " (" + NetworkCS.ResultValue + ")";

					OpenErrorPopup(_Notice, null);

					SetStateLabel(7, -1);
					StateLabel.GetComponent<TweenAlpha>().PlayForward();
					StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
					EnterTitleBtn.onClick.Clear();
					EventDelegate.Add(EnterTitleBtn.onClick, PressAnyKeyBtn);

					bReadyToLogin = true;
				}
				break;
			case PacketType.ConfirmPurchaseCashProductRequestParameter:
				Debug.Log("PacketType.ConfirmPurchaseCashProductRequestParameter + " + NetworkCS.ResultValue);
				//.. C2SModule.Inapp.Finish
				ApplicationData.saveC2sApi = C2SModule.Api.INAPP_FINISH;
				C2SModule.Parameter inapp_arg = new C2SModule.Parameter();
				inapp_arg["isPurchaseSuccess"] = false;
				C2SModule.Error error;
				if (!C2SModule.Inapp.Finish(inapp_arg, out error))
				{
					CommonModuleDelegate.Log(error);
				}
				else
				{
                    NetworkCS.instance.LoadProgress.SetActive(true);
				}
				break;
			default:
				//강제 업데이트
				if (NetworkCS.ResultValue == 4)
				{
					string _Notice = SSLocalization.Format("title", 12);

					OpenErrorPopup(_Notice, SelectUpdateBtn);
				}
				else
				{
					string _Notice = SSLocalization.Format("title", 17) + " (" + NetworkCS.ResultValue + ")";
					OpenErrorPopup(_Notice, () =>
					{
						ManagerCS.instance.RestartGame(false, false);
					});
				}
				break;
		}
		RevParam = null;
	}



	//----------------- 하이브 콜백----------------

	private void HiveCallBack(C2SModule.Api api, C2SModule.Parameter arg, C2SModule.Error error)
	{
        NetworkCS.instance.LoadProgress.SetActive(false);
		Debug.Log("HiveCallBack----------------------------------");
		CommonModuleDelegate.Log("api => " + api.ToString());
		CommonModuleDelegate.Log(arg != null ? string.Join(", ", new List<string>(((Dictionary<string, object>)arg).Keys).ToArray()) : "null");
		CommonModuleDelegate.Log(error);
		Debug.Log("HiveCallBack----------------------------------end");

		if (error != null && CommonModuleDelegate.CheckPGSInappError(error) == false)
		{
			if (api == C2SModule.Api.SNS_LOGIN)
			{
				bReadyToLogin = true;

				if (string.IsNullOrEmpty(ApplicationData.Hivedid))
				{
					string _ErrorMessage = SSLocalization.Format("title", 17) + " (04)";

					OpenErrorPopup(_ErrorMessage, null);

					SetStateLabel(7, -1);
					StateLabel.GetComponent<TweenAlpha>().PlayForward();
					StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
					EnterTitleBtn.onClick.Clear();
					EventDelegate.Add(EnterTitleBtn.onClick, PressAnyKeyBtn);
				}
				else
				{
					MakeLoginBox();
				}
			}
			else if (api == C2SModule.Api.PLATFORM_FRIENDS)
			{
				SetStateLabel(10, 1);

				C2SModule.Parameter param = new C2SModule.Parameter();
				ApplicationData.saveC2sApi = C2SModule.Api.PLATFORM_FRIENDS;
				if (!C2SModule.Sns.Friends(param, out error))
				{
					CommonModuleDelegate.Log(error);
				}
				else
				{
                    NetworkCS.instance.LoadProgress.SetActive(true);
				}
			}
			else if (api == C2SModule.Api.PROMOTION_SHOW)
			{
				//프로모션에러시에는 로비로 넘어감.
				bReadyToStart = true;
				bNextScene = true;
				SetStateLabel(8, 1);
				StateLabel.GetComponent<TweenAlpha>().enabled = false;
				StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
			}
			else if (api == C2SModule.Api.INAPP_RESTORE)
			{
				Debug.LogError("SetBool 3");
				LoadUIObject();
			}

            CommonModuleDelegate.Log(error);
			return;
		}
        
		if (api != ApplicationData.saveC2sApi)
			return;
        
		switch (api)
		{
			case C2SModule.Api.SNS_INITIALIZE:
				Debug.LogWarning("C2SModule.Api.Social_Initialize Complete");
				Debug.LogWarning("C2SModule.Api.Social_Initialize Hive Did : " + (string)arg["did"]);

				ApplicationData.Hivedid = (string)arg["did"];

				#region 계정정보 관련..
				if (((Dictionary<string, object>)arg).ContainsKey("autoLoginType"))
				{
					//게스트 or Hive 접속기록이있음
					Debug.LogError("autoLoginType키 존재 게스트 or Hive 접속기록이있음");
					var loginType = arg["autoLoginType"] as string;
					if (loginType != null && loginType.Equals("platform"))
					{
						//Hive계정으로 접속이있었다. (무조건 하이브창)
						Debug.LogError("Hive계정으로 접속이있었다. (무조건 하이브창)");
						AccountState = Initialize_AccountInfo.Exist_BeforeHiveLoginData;

					}
					else if (loginType != null && loginType.Equals("guest"))
					{
						//Guest계정으로 접속이있었다.(기존계정 존재)
						Debug.LogError("Guest계정으로 접속이있었다.(기존계정 존재)");
						AccountState = Initialize_AccountInfo.Exist_BeforeGuestLoginData;

					}
					else if (loginType != null && loginType.Equals("authorized"))
					{
						//하이브유저가로그아웃한경우 ("authorized"임 무조건 하이브창)
						Debug.LogError("하이브유저가로그아웃한경우 (무조건 하이브창)");
						AccountState = Initialize_AccountInfo.Exist_BeforeHiveLoginData;
					}
					else
					{
						//첫설치후실행 (정책에따라 게스트 or 하이브 로그인 팝업)
						Debug.LogError("첫설치후실행 (정책에따라 게스트 or 하이브 로그인");
						AccountState = Initialize_AccountInfo.First_Login;
					}
				}
				else
				{
					//완전 처음접속
					Debug.LogError("완전 처음접속");
					if ((bool)arg["isAuthorized"])
					{
						//하이브유저로로그인한적이있다.(첫설치! 하이브창)
						Debug.LogError("하이브유저로로그인한적이있다.(첫설치! 하이브창)");
						AccountState = Initialize_AccountInfo.Exist_BeforeHiveLoginData;
					}
					else
					{
						//하이브유저로로그인한적이없다.(첫설치! 정책에따라 게스트 or 하이브 로그인 창)
						Debug.LogError("하이브유저로로그인한적이없다.(첫설치! 정책에따라 게스트 or 하이브 로그인");
						AccountState = Initialize_AccountInfo.First_Login;

					}
				}
				#endregion

				IsPauseStart = false;
				PauseTime = 0;
				IsHiveInit = false;

				string _CheckerServerIP = string.Empty;
				int _CheckerPort = 0;

				GetCheckServerIPAndPORT(out _CheckerServerIP, out _CheckerPort);

				NetworkCS.instance.Connect2(PacketType.CheckServiceStatusRequestParameter, null, new delegateReceiveMessage(RevDelegate), _CheckerServerIP, _CheckerPort);
				StartCoroutine(NetworkRev(PacketType.CheckServiceStatusRequestParameter));
				break;
			case C2SModule.Api.SNS_LOGIN:
				{
					string MaintenanceText = string.Empty;
					if (((Dictionary<string, object>)arg).ContainsKey("type"))
					{

						var type = arg["type"] as string;
						if (type != null && type.Equals("select"))
						{
							//1, 너와나의 select
							Debug.LogError("너와나의Select");
							bExistData = true;
							MaintenanceText = ApplicationData.Hivedid;
							current_vid = (string)arg["currentVid"];
							change_vid = (string)arg["usedVid"];

							//패킷 보낼꺼
							packet.Clear();
							packet.Add(MaintenanceText);
							packet.Add(current_vid);
							packet.Add(change_vid);

							NetworkCS.instance.Connect2(PacketType.C2SHive_TransCheckRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
							StartCoroutine(NetworkRev(PacketType.C2SHive_TransCheckRequestParameter));
							break;
						}
					}
					else if (bExistData)
					{
						Debug.LogWarning("기존데이터가있다");

						packet.Clear();
						packet.Add(ApplicationData.Hivedid);
						packet.Add(current_vid);
						packet.Add(change_vid);

						if (change_vid.Equals((string)arg["vid"]))
						{
							packet.Add(true);
							packet.Add(true);
						}
						else
						{
							packet.Add(true);

							packet.Add(false);
						}

						NetworkCS.instance.Connect2(PacketType.C2SHive_TransAcceptRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
						StartCoroutine(NetworkRev(PacketType.C2SHive_TransAcceptRequestParameter));
						break;
					}



					var hiveLoginType = C2SModule.Sns.GetLoginType();
					Debug.Log("loginType ------------ " + hiveLoginType);
					string pname = "com.galrarex.soulcollector.normal.freefull.google.global.android.common";
					int pid = 1002;
					MaintenanceText = ApplicationData.Hivedid;  //	INIT 에서 받아온 DID

					string GPGSID = (string)arg["vid"];     //	로그인 후 받아온 VID
					ApplicationData.HiveVid = (string)arg["vid"];   //	HIVE 계정의 VID
					string iosID = string.Empty;
					if (!hiveLoginType.Equals("guest"))
					{
						iosID = (string)arg["uid"];   //	로그인 후 받아온 UID
						ApplicationData.HiveUid = (string)arg["uid"];   //	HIVE 계정의 UID
					}

					string _ClientSessionkey = (string)arg["sessionToken"];
					bool _IsGuest = bGuestLogin;
					string _NetGUID = Guid.NewGuid().ToString();
					string _AppVersion = "1.0.0";

					string _DRMCheckSumL = string.Empty;
					int _SymbolKey1 = 0;

					_SymbolKey1 = 1;
					pname = "com.galrarex.soulcollector.normal.freefull.google.global.android.common";
					_SymbolKey1 = 1;

					packet.Clear();
					packet.Add(pname);
					packet.Add(pid);
					packet.Add(MaintenanceText);
					packet.Add(GPGSID);
					packet.Add(iosID);
					packet.Add(_ClientSessionkey);
					packet.Add(_IsGuest);
					packet.Add(_NetGUID);
					packet.Add(_AppVersion);
					packet.Add(_DRMCheckSumL);
					packet.Add(_SymbolKey1);
					packet.Add(bUsingTestServer);

					AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
					string md5 = activity.Call<string>("GetCode");
					packet.Add(md5);

					Encryption.SecurityNode node = GetNode();

					if (node != null)
					{
						if (!string.IsNullOrEmpty(node.key) && !string.IsNullOrEmpty(node.iv))
						{
							FileEncryptNode FEncode = new FileEncryptNode();
							string _checkLEncode = string.Empty;
							string _checkDEncode = string.Empty;

							try
							{
								{
									string _checkL = activity.Call<string>("GetFileCheckSum"); // 자바 파일 체크
									string _checkD = activity.Call<string>("GetDexFileCheckSum");

									MyServerLibCP4.Cryption crypto = new MyServerLibCP4.Cryption(node.key, node.iv);

									_checkLEncode = crypto.Encrypt(_checkL);
									_checkDEncode = crypto.Encrypt(_checkD);
								}
							}
							catch (Exception exp) { Debug.Log("Exception :: " + exp.Message); }

							FEncode.checkL = _checkLEncode;
							FEncode.checkD = _checkDEncode;

							packet.Add(FEncode);
						}
						else
						{
							packet.Add(string.Empty);
						}
					}
					else
					{
						Debug.Log("NODE NULL");

						packet.Add(string.Empty);
					}

					activity.Call("SetClient", "VID:" + GPGSID);
					ApplicationData.Sessionkey = _ClientSessionkey;

					if (bGuestLogin)
					{
						Debug.LogWarning("게스트로그인을해야한다");

						packet.Add(string.Empty);
						NetworkCS.instance.Connect2(PacketType.C2SHive_LogInRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
						StartCoroutine(NetworkRev(PacketType.C2SHive_LogInRequestParameter));
					}
					else
					{
						Debug.LogWarning("하이브로그인을해야한다");
						Debug.Log("C2SModule.Sns.User------------");
						//사용자의 닉네임, 프로필이미지 등을 확인하기 위함.
						C2SModule.Parameter param = new C2SModule.Parameter();
						ApplicationData.saveC2sApi = C2SModule.Api.PLATFORM_USER;
						if (!C2SModule.Sns.User(param, out error))
						{
							Debug.Log("C2SModule.Sns.User error------------");
							CommonModuleDelegate.Log(error);
						}
						else
						{
                            NetworkCS.instance.LoadProgress.SetActive(true);
						}
					}

					ManagerCS.instance.UnRegistAllLocalPush();
				}
				break;
			case C2SModule.Api.PLATFORM_USER:
				//프사의 로컬 주소를 가족꼬.
				var list = arg["list"] as List<object>;
				var userInfo = list[0] as Dictionary<string, object>;
				ApplicationData.HiveNickName = (string)userInfo["nickName"];
				ApplicationData.HivePhotoUrl = (string)userInfo["profileImageURL"];
				if (userInfo.ContainsKey("country"))
				{
					packet.Add((string)userInfo["country"]);
					ApplicationData.HiveCountryFlag = (string)userInfo["country"];
				}
				else
				{
					packet.Add(string.Empty);
				}

				ManagerCS.instance.LimitGuestUser_ResultData = null;
				NetworkCS.instance.Connect2(PacketType.C2SHive_LogInRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
				StartCoroutine(NetworkRev(PacketType.C2SHive_LogInRequestParameter));

				break;
			case C2SModule.Api.PROMOTION_SHOW:
				//프로모션 창을 열고 정상적으로 닫음...
				bReadyToStart = true;
				bNextScene = true;

				SetStateLabel(8, 1);
				StateLabel.GetComponent<TweenAlpha>().enabled = false;
				StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
				break;
			case C2SModule.Api.INAPP_RESTORE:
				Debug.Log("C2SModule.Api.Inapp_Restore -------------------- ");
				if (arg == null)
				{
					bStartRestore = false; RestoreTimer = 0;
					PlayerPrefs.SetInt("bPurchaseInfo", 0);
					Debug.LogError("SetBool 4");

					LoadUIObject();
				}
				else
				{
					if (((Dictionary<string, object>)arg).ContainsKey("receipt"))
					{
						string pid8 = (string)arg["pid"];
						Debug.Log("pid --------------" + pid8);
						string transactionId = string.Empty;
						var receiptDic = arg["receipt"] as Dictionary<string, object>;
						string reciptText = string.Empty;
						string reciptSignature = string.Empty;

						transactionId = (string)arg["transactionId"];
						Debug.Log("transactionId --------------" + transactionId);

						reciptText = (string)receiptDic["GOOGLEPLAY_RECEIPT"];
						Debug.Log("receipt ------------:" + (string.IsNullOrEmpty(reciptText) ? 0 : reciptText.Length));
						reciptSignature = (string)receiptDic["GOOGLEPLAY_SIGNATURE"];
						Debug.Log("signature ------------:" + (string.IsNullOrEmpty(reciptSignature) ? 0 : reciptSignature.Length));

						ApplicationData.PartyTrackSendPayment(pid8);
						//서버에 검증을 시도
						packet.Clear();
						packet.Add(true);
						packet.Add(pid8);
						packet.Add("0");//productMarketID
						packet.Add(reciptText);
						packet.Add(reciptSignature);
						packet.Add(transactionId);

						packet.Add(CheckGooglePromoCode(pid8));

						NetworkCS.instance.Connect2(PacketType.ConfirmPurchaseCashProductRequestParameter, packet, new delegateReceiveMessage(RevDelegate), false);
						StartCoroutine(NetworkRev(PacketType.ConfirmPurchaseCashProductRequestParameter));
					}
					else
					{
						//없으면 바로 통보로비
						bStartRestore = false; RestoreTimer = 0;
						PlayerPrefs.SetInt("bPurchaseInfo", 0);
						Debug.LogError("SetBool 5");

						LoadUIObject();
					}
				}
				break;
			case C2SModule.Api.INAPP_FINISH:
				bStartRestore = false; RestoreTimer = 0;
				if (bPromotionCode == true)
				{
					PlayerPrefs.SetInt("bPurchaseInfo", 1);

					CheckInappRestore();
				}
				else
				{
					PlayerPrefs.SetInt("bPurchaseInfo", 0);

					//없으면 바로 통보로비
					bReadyToStart = true;
					bNextScene = true;

					Debug.LogError("SetBool 6");

					LoadUIObject();
				}

				break;
		}
	}

	private Encryption.SecurityNode GetNode()
	{
		return node;
	}

	bool CheckGooglePromoCode(string pid)
	{
		var googlePromoCode = new List<string>()
		{
			"com.galrarex.soulcollector.normal.freefull.google.global.android.common.promocode01"
		};

		var foundItem = googlePromoCode.Find((string row) =>
		{
			return row == pid;
		});

		if (foundItem != null)
		{
			bPromotionCode = true;
			return true;
		}

		bPromotionCode = false;
		return false;
	}

	private IEnumerator LoadDataBaseTable()
	{
		NetworkCS.instance.LoadProgress.SetActive(true);//로딩

		yield return TableManagerCS.instance.HeroTable;                     // Hero 정보 테이블
		yield return TableManagerCS.instance.EquipItemTable;                // Weapon 정보 테이블
		yield return TableManagerCS.instance.SkillPrimaryHeroTable;         // SkillPrimaryHero 정보 테이블
		yield return TableManagerCS.instance.SkillPrimaryMonsterTable;      // SkillPrimaryMonster 정보 테이블
		yield return TableManagerCS.instance.SkillSecondaryHeroTable;       // SkillSecondaryHero 정보 테이블
		yield return TableManagerCS.instance.SkillSecondaryMonsterTable;    // SkillSecondaryMonster 정보 테이블
		yield return TableManagerCS.instance.RuneTable;                     // Rune 정보 테이블
		yield return TableManagerCS.instance.RuneRareRulesTable;            // Rune rarerule 정보 테이블
		yield return TableManagerCS.instance.AdventureLevelRewardTable;     // AdventureLevel 정보 테이블
		yield return TableManagerCS.instance.PlayerStatusTable;             // Level 정보 테이블
		yield return TableManagerCS.instance.SetItemTable;                  // SetItem 정보 테이블
		yield return TableManagerCS.instance.JewelTable;                    // Jewel 정보 테이블
		yield return TableManagerCS.instance.GuildTable;                    //길드 테이블
		yield return TableManagerCS.instance.CostumeStatTable;
		yield return TableManagerCS.instance.GrowthRoomTable;
		yield return TableManagerCS.instance.SkillThirdTable;
		yield return TableManagerCS.instance.ItemTable;
		yield return TableManagerCS.instance.WorldMapTable;

		NetworkCS.instance.LoadProgress.SetActive(false);
	}

	private void ServerInfoSetting()
	{
		//자동 서버모드
		if ((int)SceneStarter.sJoinServer == 0)
		{
			ApplicationData.loginIndex = PlayerPrefs.GetInt("loginIndex", (int)SoulSeekerServerType.Global);
			ApplicationData.eSeverType = (ApplicationData.SERVER_TYPE)PlayerPrefs.GetInt("ServerType", (int)ApplicationData.SERVER_TYPE.HELCARDIZ);
		}
		//자동 서버모드 아닐때
		else
		{
			ApplicationData.loginIndex = (int)SceneStarter.sJoinServer;

			switch ((SoulSeekerServerType)ApplicationData.loginIndex)
			{
				case SoulSeekerServerType.Korea:
				case SoulSeekerServerType.Global:
				case SoulSeekerServerType.Asia:
				case SoulSeekerServerType.China:
					ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.HELCARDIZ;
					break;
				case SoulSeekerServerType.WorldIntegration:
					ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.SAHAKAN;
					break;
				case SoulSeekerServerType.WorldIntegration_Armes:
					ApplicationData.eSeverType = ApplicationData.SERVER_TYPE.ARMES;
					break;
			}
		}
	}
	#endregion


	#region 서버 선택
	public UIButton EnterTitleBtn;
	private GameObject ServerSelectObj;
	private bool bCreateSelectServerObj = false;
	string MainTime;
	private bool bRedirect = false;
	private bool bGuestBlock = false;
	private bool bExistData = false;
	private Initialize_AccountInfo AccountState;
	private string current_vid = string.Empty;
	private string change_vid = string.Empty;

	private enum Initialize_AccountInfo
	{
		None,
		First_Login,
		Exist_BeforeGuestLoginData,
		Exist_BeforeHiveLoginData
	}

	public void PressAnyKeyBtn()
	{
		MakeLoginBox();

		if (bReadyToDestroy)
			StartCoroutine(StartScene());
	}

	public void PressFirstServerSelect()
	{
		if (ServerSelectObj == null)
			ServerSelectObj = Instantiate(Resources.Load("Prefab/New_SelectServer")) as GameObject;

		StateLabel.alpha = 1;
		StateLabel.transform.GetChild(0).GetComponent<UILabel>().alpha = 1;
		StateLabel.GetComponent<TweenAlpha>().enabled = false;
		StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;

		bCreateSelectServerObj = true;
		EnterTitleBtn.onClick.Clear();
	}

	private IEnumerator StartScene()
	{
        if (GameObject.Find("LoadScene"))
            yield break;

        //UI 씬 준비
        GameObject obj = Instantiate(Resmanager.Load("UI/Lobby/LoadScene", "prefab")) as GameObject;

        yield return null;

        DestroyIntroFile(eIntroType.TITLE_MOVIE);

		SoundBGM.instance.Stop();
		SoundAnnounce.instance.Stop();
		SoundPlay.instance.Stop();

		Resources.UnloadAsset(GlobalLogo.transform.FindChild("e_Logo/Logo_Main").GetComponent<UISprite>().mainTexture);
		Resources.UnloadAsset(StateLabel.transform.parent.parent.FindChild("Title").GetComponent<UITexture>().mainTexture);

		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
		Application.LoadLevelAdditiveAsync("Storage");
    }

    private IEnumerator DestroyObj()
	{
		yield return null;
		DestroyIntroFile(eIntroType.TITLE_MOVIE);
		Resources.UnloadAsset(GlobalLogo.transform.FindChild("e_Logo/Logo_Main").GetComponent<UISprite>().mainTexture);
		Resources.UnloadAsset(StateLabel.transform.parent.parent.FindChild("Title").GetComponent<UITexture>().mainTexture);
		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}

	private void MakeLoginBox()
	{
		if (bReadyToLogin)
		{
			bReadyToLogin = false;
			SetStateLabel(8, 1);
			StateLabel.GetComponent<TweenAlpha>().enabled = false;
			StateLabel.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;

			if (ManagerCS.instance.LimitGuestUser_ResultData == null)
			{
				HiveLoginPopup();
			}
			else
			{
				switch ((ServerCommon.Enums.LimitGuestUser)ManagerCS.instance.LimitGuestUser_ResultData.LimitGuestUserState)
				{
					case Enums.LimitGuestUser.None:
						GuestAccount();
						break;

					case Enums.LimitGuestUser.PlanA:
					case Enums.LimitGuestUser.PlanB:
						if (AccountState == Initialize_AccountInfo.First_Login)
						{
							HiveLoginPopup();
						}
						else if (AccountState == Initialize_AccountInfo.Exist_BeforeGuestLoginData)
						{
							GuestAccount();
						}
						break;
				}
			}
		}
	}
	#endregion
}
