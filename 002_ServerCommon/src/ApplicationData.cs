/*
 * Holds process-wide client state as static members: device and account identifiers, startup
 * flags, the chosen server type, login endpoints, the market type and the in-app product catalog.
 * Nothing here is synchronized, so every reader and writer shares the same values. Login endpoints
 * come from SetLoginServerList, which an environment setting can override, and GetLoginServerIP
 * and GetLoginServerPort read them by a one-based index. InitInapp first sets MarketType from a
 * stored preference and then loads the built-in fallback catalog. A later InitInappList call with
 * store data clears that catalog and rebuilds it, reformatting prices for a few currencies.
 */
using UnityEngine;
using System;
using ServerCommon;
using System.Collections.Generic;
using System.Security.Cryptography;

public class ApplicationData
{
	/// <summary>
	/// Parsed by GetVersionToInt, so it must keep exactly three dot-separated integer parts.
	/// </summary>
	public static string GameVersion = "0.0.1";
	public static MktType MarketType = MktType.GooglePlay;

	public static string Hivedid = string.Empty;
	public static string osversion = string.Empty;
	public static string phoneModel = string.Empty;
	public static string device = string.Empty;
	public static string country = string.Empty;
	public static string language = string.Empty;
	public static string Device_Language = string.Empty;
	public static string ClientLanguage = "KR";
	public static string Game_Language = string.Empty;
	public static string DeepLinkLanguageCode = string.Empty;
	public static string macAddr = string.Empty;
	public static string phoneNum = string.Empty;
	public static string android_id = string.Empty;
	public static string ip_address = string.Empty;

	/// <summary>
	/// These flags start false; code outside this class sets and reads them to track startup
	/// progress.
	/// </summary>
	public static bool bInitStart	= false;
	public static bool bC2SModuleInitialize	= false;//c2s모듈 초기화

	public static bool bHiveLogin	= false;
	public static string HiveNickName	= "GUEST";
	public static string HivePhotoUrl	= string.Empty;
	public static string Sessionkey	= string.Empty;

	public static string HiveVid	= string.Empty;
	public static string HiveUid	= string.Empty;

	public static string HiveCountryFlag = string.Empty;

	public static bool bInitIGW	= false;//인앱 초기화

	public static Dictionary<string, string[]> InAppList	= new Dictionary<string, string[]>();	// pid, 0-> localizedTitle, 1->formattedString,

	public static C2SModule.Api saveC2sApi = C2SModule.Api.NONE;

	public static bool	bInappPrepare	= false;	// 인앱세팅이 완료됨		
	public static bool bBinaryTableLoad	= false;	// 바이너리가 로드되어있는지 체크

	public static bool	bServerReselect	= false;	// 서버리스트를 다시 가져와 적용 했는지.

    public static bool bKor = false;                //국내유저인지
    public static bool bKorIp = false;              //국내 아이피인지
    public static int loginIndex = 0;           //로그인 선택 했던서버 인덱스

    /// <summary>
    /// The first three members take the implicit values 0, 1 and 2; NONE is set to 10 explicitly
    /// and is the default of eSeverType below.
    /// </summary>
    public enum SERVER_TYPE                         //어떤 서버로 붙어야 하는지
    {
        HELCARDIZ,
        SAHAKAN,
        ARMES,
        NONE = 10,
    };
    public static SERVER_TYPE eSeverType = SERVER_TYPE.NONE;


    /// <summary>
    /// Reads android.os.Build.VERSION.SDK_INT through the Java bridge and widens the int to float.
    /// The using block disposes the AndroidJavaClass handle after every read, so each access makes
    /// a fresh bridge call.
    /// </summary>
    public static float APILevel
	{
		get
		{
			using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
			{
				return version.GetStatic<int>("SDK_INT");
			}
		}
	}

	/// <summary>
	/// Formats whole hours, then minutes padded to two digits, dropping leftover seconds: 3725
	/// gives 3725/3600 = 1 and (3725%3600)/60 = 125/60 = 2, so "1:02". Hours are not wrapped at 24.
	/// </summary>
	public static string GetTimeString(int sec)
	{
		return	string.Format( "{0}:{1:D2}", sec/3600, (sec%3600)/60 );
	}

	/// <summary>
	/// string버전을 int형으로 변환후 리턴
	/// 정수에 부동소수점을 넣으면 비교할때 정확하지 않으므로...
	/// </summary>
	public static int GetVersionToInt()
	{
		// Throws IndexOutOfRangeException with fewer than three parts and FormatException on a
		// non-numeric part; extra parts are ignored.
		string[] strVer	= GameVersion.Split('.');
		// Each part gets three decimal digits, so "1.1.1" becomes 1001001 and "0.0.1" becomes 1.
		// Ordering holds only while the minor and patch parts stay below 1000.
		int nVer	= int.Parse(strVer[0])*1000000 + int.Parse(strVer[1])*1000 + int.Parse(strVer[2]);
		return nVer;
	}

	/// <summary>
	/// 베이직튜토리얼 버전 1001001이 현재 클라버전보다 작으면 check=true
	/// </summary>
	public static bool IsNewBasicTutorialVersion()
	{
		int nNowVer	= GetVersionToInt();
		// 1001001 is the packed form of "1.1.1", using the same layout as GetVersionToInt.
		int nLimitVer	= 1001001;

		bool bCheck	= false;
		// Strictly greater, so exactly 1.1.1 gives false; the default GameVersion "0.0.1" packs to
		// 1 and also gives false.
		if( nLimitVer < nNowVer)
			bCheck	= true;

		return bCheck;
	}

	/// <summary>
	/// Parallel arrays filled by SetLoginServerList; entry i-1 belongs to login index i. They stay
	/// null until that call.
	/// </summary>
	public static string[] Login_IpList;
	public static int[] Login_PortList;

	public static void SetLoginServerList(string[] IpList, int[] PortList)
	{
		// The caller's arrays are kept by reference when no override applies, so later changes to
		// them by the caller show up here.
		Login_IpList	= IpList;
		Login_PortList	= PortList;

		// A run or a test points every entry at one server (the stand-in, README) instead of the
		// names above; the caller's arrays are left as they are.
		string host;
		int port;
		// The override path reads IpList.Length and PortList.Length, so both arrays must be
		// non-null, and the new arrays keep those two lengths.
		if (TryGetServerSetting(out host, out port))
		{
			Login_IpList	= new string[IpList.Length];
			Login_PortList	= new int[PortList.Length];
			for (int i = 0; i < Login_IpList.Length; i++)
				Login_IpList[i] = host;
			for (int i = 0; i < Login_PortList.Length; i++)
				Login_PortList[i] = port;
		}
	}

	/// <summary>
	/// The server setting: GAME_SERVER_PORT, with GAME_SERVER_HOST (127.0.0.1 when unset). False
	/// when GAME_SERVER_PORT is unset or not a port number.
	/// </summary>
	public static bool TryGetServerSetting(out string host, out int port)
	{
		// host is always assigned, even when the method returns false because the port is bad.
		host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
		if (string.IsNullOrEmpty(host))
			host = "127.0.0.1";
		string portText = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		// A null or unset port makes TryParse fail, so the result is false. Only 1 through 65535
		// pass: "0" and "65536" give false, while "7000" gives true with port 7000.
		return int.TryParse(portText, out port) && port > 0 && port < 65536;
	}

	/// <summary>
	/// Indexes are one-based. An index of 0 logs a warning and is treated as 1, and an index past
	/// the list length throws IndexOutOfRangeException. Calling this before SetLoginServerList
	/// dereferences a null array.
	/// </summary>
	public static string GetLoginServerIP(int idx)
	{
		if(idx==0)
		{
			Debug.LogWarning("GetLoginServerIP Idx == 0");
			idx = 1;
		}

		// idx-1 converts the one-based index, so index 2 reads Login_IpList[1].
		return Login_IpList[idx-1];
	}

	/// <summary>
	/// Follows the same one-based rule and the same 0-to-1 fallback as GetLoginServerIP, so an IP
	/// and port fetched with the same index always come from the same entry.
	/// </summary>
	public static int GetLoginServerPort(int idx)
	{
		if(idx==0)
		{
			Debug.LogWarning("GetLoginServerPort Idx == 0");
			idx = 1;
		}
			
		return Login_PortList[idx-1];
	}

	public static void PartyTrackSendPayment(string pid)
	{
	}

	public static void InitInapp()
	{
		InitMarketType();
		// Passing null makes InitInappList take its fallback branch, so the catalog holds the
		// built-in entries until a call with store data replaces it.
		InitInappList(null);
	}

	/// <summary>
	/// A missing preference reads as 0 and selects GooglePlay; any other stored value selects the
	/// alternate market type.
	/// </summary>
	public static void InitMarketType()
	{
		// 구글인앱 랩비스토어 타입 체크
		if(PlayerPrefs.GetInt("bNorritecPurchase", 0).Equals(0))
			MarketType = MktType.GooglePlay;
		else
			MarketType = MktType.googleplay_norritec;
	}

	public static void SetMarketType(MktType type)
	{
		MarketType	= type;
	}

	public static void InitInappList( List<object> list)
	{
		// Guards against the public field having been set to null elsewhere; Clear below then
		// always starts from an empty catalog.
		if(InAppList == null)
			InAppList	= new Dictionary<string, string[]>();

		InAppList.Clear();
		// Both a null list and an empty list fall through to the fallback entries, so the catalog
		// is never left empty after this call.
		if(list != null && list.Count > 0)
		{
			for(int i=0; i<list.Count; i++)
			{
				// Each element must be a Dictionary<string, object>. Anything else gives null here
				// and then a NullReferenceException, and a missing key throws
				// KeyNotFoundException. Any exception leaves the catalog partly filled.
				Dictionary<string, object> item	= list[i] as Dictionary<string, object>;

				string pid	= (string)item["pid"];
				string formattedString	= (string)item["formattedString"];
				string localizedTitle	= (string)item["localizedTitle"];
				string localizedDescription	= (string)item["localizedDescription"];
				string currencyCode	= (string)item["currencyCode"];
				// The value is parsed as a long below, so the store value must print as an integer
				// number of micro-units.
				string amountMicros	= item["amountMicros"].ToString();

				if(currencyCode.Equals("KRW"))
				{
				// The division is integer division, so fractional currency units are dropped
				// before the float multiply. For example, amountMicros "1000000000" gives 1000,
				// times 1.1f gives 1100, which prints as "₩1,100".
				float fPrice	= (long.Parse(amountMicros) / 1000000);
				string strMoneySign	= "₩";
				fPrice = (fPrice * 1.1f);
				// The cast to long truncates instead of rounding, and "#,##0" inserts the current
				// culture's group separator.
				string strPrice		= ((long)fPrice).ToString("#,##0");
				formattedString = string.Format(strMoneySign + "{0}",strPrice);
				}
				else if(currencyCode.Equals("RUB"))
				{
					// Uses the same truncate, multiply and cast steps as the KRW branch, with the
					// factor 1.18f and the currency sign after the number.
					float fPrice	= (long.Parse(amountMicros) / 1000000);
                    string strMoneySign = "₽";
                    fPrice = (fPrice * 1.18f);
					string strPrice		= ((long)fPrice).ToString("#,##0");
					formattedString = string.Format("{0} " + strMoneySign ,strPrice);
				}
				else if(currencyCode.Equals("CNY"))
				{
					// CNY prices are truncated to whole units with no multiplier: "6000000" gives
					// 6 and the string "￥ 6".
					long fPrice	= (long.Parse(amountMicros) / 1000000);
					formattedString = "￥ " + fPrice;
				}

				// Each value is a two-element array of title then price string. Add throws
				// ArgumentException on a duplicate pid, which aborts the rest of the list.
				InAppList.Add(pid, new string[2]{ localizedTitle, formattedString});
			}
		}
		else
		{
			// 인앱리스트가 서버 다운으로인해 비어있을수 있으니 기본 목록을 넣는다.
			// 비어있을경우 인앱이 실패 됨
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond01", new string[2]{"다이아 한줌", "$2.99"});
			// Every key in this fallback list must be unique because Add throws on a repeat. The
			// prices are fixed dollar strings, whatever the device currency.
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond02", new string[2]{"다이아 묶음", "$4.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond03", new string[2]{"다이아 더미", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond04", new string[2]{"다이아 자루", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond05", new string[2]{"다이아 상자", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond06", new string[2]{"다이아 궤짝", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond07", new string[2]{"스페셜 상품_A 세트", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond08", new string[2]{"스페셜 상품_B 세트", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond09", new string[2]{"스페셜 상품_C 세트", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond10", new string[2]{"스페셜 상품_D 세트", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond11", new string[2]{"1+1 일반팩", "$2.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond12", new string[2]{"1+1 프리미엄팩", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond13", new string[2]{"한정상품_A 세트", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond14", new string[2]{"한정상품_B 세트", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond15", new string[2]{"한정상품_C 세트", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond16", new string[2]{"한정상품_D 세트", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond17", new string[2]{"프리미엄Ⅰ_세트", "$2.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond18", new string[2]{"프리미엄Ⅱ_세트", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond19", new string[2]{"프리미엄Ⅲ_세트", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond20", new string[2]{"프리미엄Ⅳ_세트", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond21", new string[2]{"프리미엄Ⅴ_세트", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond22", new string[2]{"28일의 선물", "$4.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond23", new string[2]{"업데이트기념패키지", "$8.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond24", new string[2]{"신규유저패키지", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond25", new string[2]{"중급유저패키지", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond26", new string[2]{"상급유저패키지", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond27", new string[2]{"초월재료 패키지A", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond28", new string[2]{"초월재료 패키지B", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond29", new string[2]{"초월재료 패키지C", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond30", new string[2]{"모험 패키지", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond31", new string[2]{"골드 패키지", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond32", new string[2]{"룬 패키지", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond33", new string[2]{"세트장비 패키지", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond34", new string[2]{"해츨링 패키지", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond35", new string[2]{"공격형 영웅 패키지", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond36", new string[2]{"방어형 영웅 패키지", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond37", new string[2]{"지원형 영웅 패키지", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond38", new string[2]{"만능형 영웅 패키지", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond39", new string[2]{"최상급 유저 패키지", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.diamond40", new string[2]{"성장 패키지", "$29.99"});
		
			// This entry's price string is "$0.00".
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.promocode1", new string[2]{"프로모", "$0.00"});




			// The pack entries are not in numeric order; pack35 through pack37 come before pack17.
			// Order does not matter for dictionary lookup, but each id must still appear only
			// once.
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack01", new string[2]{"룬 패키지 I", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack02", new string[2]{"룬 패키지 II", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack03", new string[2]{"룬 패키지 III", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack04", new string[2]{"루비 패키지 I", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack05", new string[2]{"루비 패키지 II", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack06", new string[2]{"루비 패키지 III", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack07", new string[2]{"영웅 패키지 I", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack08", new string[2]{"영웅 패키지 II", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack09", new string[2]{"영웅 패키지  III", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack10", new string[2]{"강화 패키지 I", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack11", new string[2]{"강화 패키지 II", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack12", new string[2]{"강화 패키지  III", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack13", new string[2]{"두근 두근 선물 상자", "$4.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack35", new string[2]{"초월재료 패키지_창조", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack36", new string[2]{"초월재료 패키지_파괴", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack37", new string[2]{"초월재료 패키지_평화", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack17", new string[2]{"6성 영웅 패키지", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack18", new string[2]{"초월 영웅 패키지", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack19", new string[2]{"28일의 선물 II", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack20", new string[2]{"다이아 더블 패키지 I", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack21", new string[2]{"다이아 더블 패키지 II", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack22", new string[2]{"다이아 더블 패키지 III", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack23", new string[2]{"루비 더블 패키지 I", "$9.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack24", new string[2]{"루비 더블 패키지 II", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack25", new string[2]{"루비 더블 패키지 III", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack26", new string[2]{"블랙 프라이데이 초월 재료 패키지_평화", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack27", new string[2]{"블랙 프라이데이 초월 재료 패키지_창조", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack28", new string[2]{"블랙 프라이데이 초월 재료 패키지_파괴", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack29", new string[2]{"각성 패키지 I", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack30", new string[2]{"각성 패키지 II", "$99.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack31", new string[2]{"성장패키지 II", "$49.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack32", new string[2]{"궁극 초월재료 패키지_창조", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack33", new string[2]{"궁극 초월재료 패키지_파괴", "$29.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack34", new string[2]{"궁극 초월재료 패키지_평화", "$29.99"});
			// The title contains a "$" character; it is a stored string only and is not used as a
			// format pattern.
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack38", new string[2]{"$1의 행복 패키지", "$0.99"});
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack39", new string[2]{"3주년 기념 6성 영웅 패키지", "$29.99"});
			// This is the last fallback entry. Any product id not listed here is absent from the
			// catalog until store data arrives.
			InAppList.Add("com.galrarex.soulcollector.normal.freefull.google.global.android.common.pack40", new string[2]{"3주년 기념 초월 영웅 패키지", "$49.99"});




		}
	}
}
