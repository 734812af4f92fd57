using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Text;
using System.Security.Cryptography;
using ServerCommon;

public class SceneStarter : MonoBehaviour
{
	public enum ClientJoinServer
	{
		NONE, 
		ServerJoin_Default = NONE,	// no join server forced: the player's pick stands
		KR,
		GLOBAL,
		ASIA,
		CHINA,
		WORLD_INTEGRATION,
		WorldIntegration_Armes
	};

	public enum ClientLanguage
	{
		KR,
		US,
		JP,
		CN,
		TW,
		DE,
		FR,
		RU,
		ES,
		PT
	}

	public enum SelectServer
	{
		Developer_Server = 0,
		QA_Server = 1,
		Commercial_Server = 2,
	}
	public static bool			bVideoMode				= false;			/// 켑쳐 모드

	public string				GameVer					= "0.0.1";			/// 전체 버전
	public string				QAVer					= "0";				/// QA 버전
	public string				MachineName				= string.Empty;
	public bool					BinaryTableLoad			= true;
	private bool				b_ForcedGuestLogin		= false;

	public static bool			bForcedGuestLogin		= false;

	public ClientJoinServer		JoinServer				= ClientJoinServer.NONE;

	public static ClientJoinServer	sJoinServer			= ClientJoinServer.NONE;

	public SelectServer			GameServer				= SelectServer.Developer_Server;

	public static SelectServer	sGameServer				= SelectServer.Developer_Server;

	public bool					HiveTestServer			= false;

	public static bool			bUsingTestServer		= false;

	public static bool			bDeepLinkTestServer		= false;

	public bool					VideoMode				= false;			/// 켑쳐 모드

	public bool					InGameNotRandomDamage	= false;			/// 공격 데미지를 항상 고정으로 셋팅
	public static bool			bInGameNotRandomDamage	= false;

	public bool					FileLogMode				= false;			/// FileLog Mode
	public static bool			bFileLogMode			= false;
	public bool					TutorialSkip			= false;
	public static string			GameVersion				= "0.0.0";
	public static string		Clone_MachineName		= string.Empty;

	[HideInInspector]
	public bool					ShowDebug				= false;
	public static bool			bShowLog				= true;
	[HideInInspector]
	public string				FilterString			= string.Empty;
	public bool					bReselect				= false;

	[DllImport("__Internal")]
	private static extern string GetContryCode();

	[DllImport("__Internal")]
	private static extern string GetLanguageCode();

	[DllImport("__Internal")]
	private static extern string GetLanguageCode2();

	[DllImport("__Internal")]
	extern static void _iosDoNotBackup( string folderName );


	void Awake()
	{
		if( GameServer == SelectServer.Commercial_Server ) {
			BinaryTableLoad = true;
		}

		Debug.bShowDebug			= this.ShowDebug;
		Debug.FilterString			= this.FilterString;
		Debug.FilterStrings			= this.FilterString.Split('|');

		// 중간에 서버 다시 선택을 할 경우에 중복 데이터 가져오는 부분 날림
		if( ApplicationData.bServerReselect ) {
			ManagerCS.instance.ResetAssetBundle();
			NetworkStorageCS.RemoveAllPreLoad();
			TableManagerCS.instance.DestroyInstance();

			GameObject aChatObj = GameObject.Find( "Chat" );
			if( aChatObj != null ) {
				Destroy( aChatObj );
			}

			ApplicationData.bServerReselect = false;
		}

		ManagerCS.instance.AttendanceSwitch = DateTime.MinValue;
	}

	// Use this for initialization
	void Start()
	{
		GameStart();
	}

	void GameStart()
	{
		if( ApplicationData.bInitIGW == false ) {
			ApplicationData.bInitIGW = true;
			ApplicationData.InitInapp();
			FileLog.Delete("SeekerLog.txt");
			FileLog.Delete("KeepAliveSeekerLog.txt");
		}

		if( sJoinServer == ClientJoinServer.NONE ) {
			sJoinServer = JoinServer;
		}

		if( bReselect == true ) {
			ApplicationData.bServerReselect = false;
			PlayerPrefs.SetInt( "ServerReselect", 0 );
		}

		ApplicationData.GameVersion			= this.GameVer;
		SceneStarter.bForcedGuestLogin		= false;
		TutorialManager.instance.bSkip		= TutorialSkip;
		ApplicationData.bBinaryTableLoad	= this.BinaryTableLoad;

#if UNITY_STANDALONE_WIN

		Screen.SetResolution(960, 640, true);
#endif

		Screen.fullScreen					= true; 
		sGameServer							= this.GameServer;

		if( this.GameServer == SelectServer.Commercial_Server ) {
			SceneStarter.GameVersion			= this.GameVer;
			this.HiveTestServer					= false;
			SceneStarter.bUsingTestServer		= this.HiveTestServer;
			SceneStarter.bDeepLinkTestServer	= this.HiveTestServer;
			SceneStarter.bShowLog				= false;
			this.MachineName					= string.Empty;
			SceneStarter.Clone_MachineName		= string.Empty;
			this.VideoMode						= false;				
			SceneStarter.bVideoMode				= false;								
			this.InGameNotRandomDamage			= false;				
			SceneStarter.bInGameNotRandomDamage	= this.InGameNotRandomDamage;						
			FileLogMode							= false;				
			SceneStarter.bFileLogMode			= this.FileLogMode;						
			sJoinServer							= ClientJoinServer.NONE;
			TutorialSkip						= false;
			TutorialManager.instance.bSkip		= TutorialSkip;
		}
		else if( this.GameServer == SelectServer.QA_Server ) {
			SceneStarter.GameVersion			= this.GameVer + "." + this.QAVer;
			SceneStarter.bUsingTestServer		= this.HiveTestServer;
			SceneStarter.bDeepLinkTestServer	= this.HiveTestServer;
			SceneStarter.bShowLog				= false;
			SceneStarter.bForcedGuestLogin		= this.b_ForcedGuestLogin;
			this.MachineName					= string.Empty;
			SceneStarter.Clone_MachineName		= string.Empty;
			SceneStarter.bVideoMode				= this.VideoMode;
			SceneStarter.bFileLogMode			= this.FileLogMode;
			SceneStarter.bInGameNotRandomDamage	= this.InGameNotRandomDamage;	
		}
		else {
			SceneStarter.GameVersion			= this.GameVer + "." + this.QAVer + " : Developer";
			SceneStarter.bUsingTestServer		= this.HiveTestServer;
			SceneStarter.bDeepLinkTestServer	= this.HiveTestServer;
			SceneStarter.bShowLog				= true;
			SceneStarter.bForcedGuestLogin		= this.b_ForcedGuestLogin;
			SceneStarter.Clone_MachineName		= this.MachineName;
			SceneStarter.bVideoMode				= this.VideoMode;
			SceneStarter.bInGameNotRandomDamage	= this.InGameNotRandomDamage;	
			SceneStarter.bFileLogMode			= this.FileLogMode;
		}

		if( bUsingTestServer == true )
		{
			SceneStarter.GameVersion += "_HiveTest";
		}

		if( ApplicationData.bInitStart ) {
			Application.LoadLevelAdditiveAsync( "Storage" );
			Destroy( this.gameObject );
			return;
		}

		SetFirstGameStart();
	}

	void SetFirstGameStart()
	{
		ManagerCS.instance.ResetAssetBundle();
		ApplicationData.bInitStart		= true;

		ApplicationData.phoneModel	= SystemInfo.deviceModel;
		ApplicationData.device		= SystemInfo.deviceModel;
		ApplicationData.osversion	= SystemInfo.operatingSystem;
		ApplicationData.ip_address	= Network.player.ipAddress;
		Debug.Log( "<< SceneStarter Client IP : " + ApplicationData.ip_address + " >>" );

#if UNITY_ANDROID
		using( AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity") )
		{
			using(AndroidJavaObject wifiManager = currentActivity.Call<AndroidJavaObject>("getSystemService", new object[] {"wifi"}))
			{
				var tempAddr = wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
				if( string.IsNullOrEmpty(tempAddr) == false ) {
					ApplicationData.macAddr = tempAddr;
				}
			}

			using( AndroidJavaObject localeObj = currentActivity.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration").Get<AndroidJavaObject>("locale"))
			{
				var tempLang = localeObj.Call<string>("getLanguage");
				if (string.IsNullOrEmpty(tempLang) == false) {
					ApplicationData.language = tempLang;
				}

				var tempCon = localeObj.Call<string>("getCountry");
				if (string.IsNullOrEmpty(tempCon) == false) {
					ApplicationData.country = tempCon;
				}
			}

			using (AndroidJavaObject resolverObj = currentActivity.Call<AndroidJavaObject>("getContentResolver"))
			{
				using (AndroidJavaClass sys = new AndroidJavaClass("android.provider.Settings$Secure"))
				{
					var and_id = sys.CallStatic<string>("getString", resolverObj, "android_id");
					if (string.IsNullOrEmpty(and_id) == false) {
						ApplicationData.android_id = and_id;
					}
				}
		    }
		}
#endif
#if UNITY_IOS
		ApplicationData.sLanguageCode = SceneStarter.GetLanguageCode();
		ApplicationData.language	= SceneStarter.GetLanguageCode2();
		ApplicationData.country		= SceneStarter.GetContryCode();

		Debug.Log("Dewvice Language Code : " + ApplicationData.language.ToString());
		Debug.Log("Dewvice Country Code : " + ApplicationData.country.ToString());
		Debug.Log("Dewvice Language Code : " + ApplicationData.sLanguageCode.ToString());
#endif
		ApplicationData.DeepLinkLanguageCode = ApplicationData.language;

		switch(ApplicationData.country) {
		case "KR":
		case "JP":
		case "CN":
		case "TW":
		case "DE":
		case "FR":
		case "RU":
		case "ES": // 스페인 코드
		case "PT": // 포르투갈 코드
			{
				ApplicationData.ClientLanguage = ApplicationData.country;
				ServerCommon.ServerCommonProperties.country = ApplicationData.country;
				break;
			}
		default:
			{
				ApplicationData.ClientLanguage = "US";
				ServerCommon.ServerCommonProperties.country = "US";
				break;
			}
		}

		string Language = PlayerPrefs.GetString("ConfigLanguage", "NONE");

		if( Language.Equals("NONE")){
			PlayerPrefs.SetString("ConfigLanguage", ApplicationData.ClientLanguage);
		}else{
			ApplicationData.ClientLanguage = Language;
			ServerCommon.ServerCommonProperties.country = Language;
		}

		
		switch(ApplicationData.ClientLanguage) {
		case "KR":   ApplicationData.Game_Language = "ko"; break;
		case "JP":   ApplicationData.Game_Language = "ja"; break;
		case "TW":   ApplicationData.Game_Language = "zh-hant"; break;
		case "CN":   ApplicationData.Game_Language = "zh-hans"; break;
		case "US":   ApplicationData.Game_Language = "en"; break;
		default:	 ApplicationData.Game_Language = ApplicationData.ClientLanguage.ToLower(); break;
		}



		switch(ApplicationData.language) {
		case "zh":   ApplicationData.Device_Language = ApplicationData.language; break;
		default:	 ApplicationData.Device_Language = ApplicationData.language; break;
		}

		Debug.Log("ApplicationData.country ------- " + ApplicationData.country);
		Debug.Log("ApplicationData.language ------ " + ApplicationData.language);
		Debug.Log("ApplicationData.DeepLinkLanguageCode --- " + ApplicationData.DeepLinkLanguageCode);
		Debug.Log("ApplicationData.ClientLanguage ------ " + ApplicationData.ClientLanguage);
		Debug.Log(ServerCommon.ServerCommonProperties.country);

		Instantiate( Resources.Load("Starter/Logo") );

		string[] ip;
		int[] port;

		if( this.GameServer == SelectServer.Commercial_Server ) {
			ip = new string[]	{ "soulc-hub.live.example", "soulcgb-hive-choose.live.example", "soulcsea-hive-choose.live2.example", "soulccn-hive-choose.live.example", 
								"soulcgb2-hive-choose.live.example", "soulcgb3-hive-choose.live2.example"};
			port = new int[]	{ 13001,				13000,												13000,										13000,										
								13000,										13000};
		}
		else if( this.GameServer == SelectServer.QA_Server ) {
			ip = new string[]	{ "soulc-qa-h.qa.example", "soulc-qa-h.qa.example", "soulc-qa-h.qa.example", "soulc-qa-h.qa.example", 
								"soulc-qa-h.qa.example", "soulc-qa-h.qa.example"};
			port = new int[]	{ 23001, 							23101,								23201,								23101,										
								23401,								23501};
		}
		else {
			ip = new string[]	{ "dev-server.example", "dev-server.example", "dev-server.example", "dev-server.example", 
								"dev-server.example",												"dev-server.example"};
			port = new int[]	{ 13001, 							13002,							13003,							13004,
								15001,																15001};
		}

		ApplicationData.SetLoginServerList( ip, port );
		ManagerCS.instance.SetFontData();
		Destroy( this.gameObject );

#if !UNITY_EDITOR		
#if UNITY_IPHONE
		_iosDoNotBackup(Application.persistentDataPath);
#endif
#endif
	}
}
