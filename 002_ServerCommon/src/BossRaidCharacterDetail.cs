/*
 * Shows a Boss Raid shop hero's detail screen and handles buying that hero with soul pieces. Init
 * builds the model and calls setHeroInfo, which reads the hero row from the tables, fills the
 * labels and skill icons, and ends by calling setHeroAbility. The level and enchant buttons change
 * nUpgradeHeroLevel or nUpgradeEnchantLevel and call setHeroAbility again to recompute the stats.
 * A purchase passes through SelectBuyHeroBtn's checks and a confirm popup to buyBossRaidHero.
 * RevDelegate stores the server reply in RevParam, and the networkRev coroutine reads and handles
 * it. The skill explain popup is closed by a timer in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.BossRaid;
using ServerCommon.DataTables;
using PassiveBuffDescs = ServerCommon.DataTables.SupportPassiveBuff;
using Newtonsoft.Json;

public class BossRaidCharacterDetail : MonoBehaviour 
{
	// 액티브 타입
	public enum eSkillType
	{
		NONE				= 0,
		SKILL				= 1,
		ADD_EFFECT			= 2,
		SUPPORTER			= 3,
		PASSVIE				= 4,
	}

	// 능력치 타입
	public enum eAbilityType
	{
		ATK_POWER			= 0,
		DEFENCE				= 1,
		HP					= 2,
		ATK_SPEED			= 3,
		MOVE_SPEED			= 4,
		CRITICAL			= 5,
	}

	/// <summary>
	/// HeroIdx, CostumeIdx, SoulPieceItem and SoulPieceData are all read by Init and setHeroInfo,
	/// so whoever creates this screen must assign them before calling Init.
	/// </summary>
	[HideInInspector]
	public BossRaidHeroStore BossRaidHeroStore;
	[HideInInspector] 
	public int HeroIdx;
	[HideInInspector] 
	public long CostumeIdx;
	[HideInInspector] 
	public ItemArticle SoulPieceItem;
	[HideInInspector]
	public BossRaidSeasonTable.ProductInfo SoulPieceData;

	public CharModelViewUI ModelView;

	public UILabel HeroNickNameLabel;
	public GameObject MonthOfEvent;
	public UISprite HeroGradeSprite;
	public UISprite HeroTypeSprite;
	public UILabel HeroTypeLabel;
	public UISprite HeroRaceSprite;
	public UILabel HeroRaceLabel;
	public UILabel HeroLvLabel;
	public UILabel UpgradeLvLabel;
	public UISprite UpgradeLvSprite;
	public GameObject TranscendenceEffect;
	public GameObject EvolutionEffect;
	/// <summary>
	/// Indexed 0 to 5 in the order attack, defence, HP, attack speed, move speed, critical,
	/// matching the assignments in setHeroAbility.
	/// </summary>
	public UILabel[] AbilityLabels;

	public UIGrid SkillGrid;
	/// <summary>
	/// Slots 0 to 2 hold the primary skill, secondary skill and supporter buff icons; slot 3 is
	/// shown only for grade 7 or higher.
	/// </summary>
	public GameObject[] SkillObjs;
	public UIEventTrigger[] SkillBtns;

	public UITexture BuyTypeTexture;
	public UILabel BuyEnoughPieceLabel;
	public GameObject BuyBtn;

	public GameObject SynastryBtn;

	private HeroBases HeroBase;

	// 월의 Hero
	private bool bMonthHero;

	// 초월단계
	private int nUpgradeEnchantLevel;
	// 레벨
	private int nUpgradeHeroLevel;
	// 최대 초월단계
	private int nUpgradeEnchantMaxLevel;

	// 스킬 설명 팝업동작용 변수
	private bool bSkillExplainSmallPopup;
	/// <summary>
	/// Seconds the skill explain popup stays open before Update closes it.
	/// </summary>
	private float fSkillExplainCloseTime = 1f;
	private float fSkillExplainTickTime;
	private eSkillType SkillSelectExplainType;

	private int SynastryType;

	private UIController _uiController;
	// 보유하고 있는 패시브 버튼 프리팹
	private GameObject tPassiveDic;

	/// <summary>
	/// Raw JSON reply written by RevDelegate; null means no reply yet, and networkRev sets it back
	/// to null after handling one.
	/// </summary>
	private string RevParam;

	/// <summary>
	/// Argument list reused for every request; it is cleared before each send.
	/// </summary>
	private List<object> packet = new List<object>();

	/// <summary>
	/// Network callback that only stores the reply; networkRev polls RevParam for it.
	/// </summary>
	void RevDelegate( ref string param )
	{
		RevParam = param;
	}

	void Update()
	{
		// While the explain popup is open, frame time is added up and the popup closes once it
		// reaches fSkillExplainCloseTime, 1 second by default.
		if( bSkillExplainSmallPopup )
		{
			fSkillExplainTickTime += Time.deltaTime;
			if( fSkillExplainTickTime >= fSkillExplainCloseTime )
			{
				selectCloseSkillExplainBtn();
			}
		}
	}

	/// <summary>
	/// Hides this screen, clears the controller's detail-open flag and shop index, and
	/// re-initialises the hero store so it is shown again.
	/// </summary>
	public void SelectBackBtn()
	{
		closeCharacterDetail();

		_uiController.bBossRaidCharaterDetailsOpen = false;
		_uiController.nBossRaidCharaterDetailsShopIdx = 0;
		BossRaidHeroStore.gameObject.SetActive( true );
		BossRaidHeroStore.Init();		
	}

	public void Init()
	{
		// Requires a scene object named UIObject that carries a UIController.
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();
		tPassiveDic = Resmanager.Load( "UI/ListItem/New_PassiveSkillList", "prefab" ) as GameObject;

		_uiController.bBossRaidCharaterDetailsOpen = false;
		_uiController.nBossRaidCharaterDetailsShopIdx = 0;

		// 초월단계 초기화
		nUpgradeEnchantLevel = 0;
		bMonthHero = false;

		// The model is built before setHeroInfo, which returns early on a missing hero row and
		// leaves the labels unset.
		ModelView.MakeModel( HeroIdx, 0, CostumeIdx, false );
		setHeroInfo();
	}

	// 강화 단계 감소
	public void SelectPrevGradeBtn()
	{
		nUpgradeEnchantLevel--;
		// The enchant level is clamped to the range 0 to nUpgradeEnchantMaxLevel; setHeroInfo sets
		// the maximum.
		if( nUpgradeEnchantLevel <= 0 )
			nUpgradeEnchantLevel = 0;

		setHeroAbility( HeroBase.uidx, nUpgradeHeroLevel );
	}

	// 강화 단계 증가
	public void SelectNextGradeBtn()
	{
		nUpgradeEnchantLevel++;
		if( nUpgradeEnchantLevel >= nUpgradeEnchantMaxLevel )
			nUpgradeEnchantLevel = nUpgradeEnchantMaxLevel;

		setHeroAbility( HeroBase.uidx, nUpgradeHeroLevel );
	}

	// 레벨 증가
	public void SelectLvUpBtn()
	{
		// The raw incremented value is passed in, but setHeroAbility clamps it and writes the
		// clamped value back to nUpgradeHeroLevel, so pressing past a limit does not build up.
		setHeroAbility( HeroBase.uidx, ++nUpgradeHeroLevel );
	}

	// 레벨 감소
	public void SelectLvDownBtn()
	{
		setHeroAbility( HeroBase.uidx, --nUpgradeHeroLevel );
	}

	// 영웅 구매
	public void SelectBuyHeroBtn()
	{
		// Checks run in order: too few soul pieces shows a notice, a full hero list offers a jump
		// to team management, and otherwise a confirm popup appears whose OK calls
		// buyBossRaidHero.
		if( SoulPieceItem.cnt < SoulPieceData.spend_v2 )
		{
			PopupManager.instance.MakePopup( PopupType.OK, SSLocalization.Format("BossRaidUI",119),
											 null, null, Vector3.zero, 3f, -1 );
			return;
		}

		if( _uiController.GetHeroList.heroes.Count >= _uiController.GetHeroList.heroMaxCapacity )
		{
			PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Format("BossRaidUI",120),
											 selectChangeTeamManagerMentUI, null, Vector3.zero, 3f, -1 );
			return;
		}

		PopupManager.instance.MakePopup( PopupType.OKCLR, SSLocalization.Format("BossRaidUI",244,
		                                                                       SoulPieceData.spend_v2, HeroBase.grade, HeroBase.heroname ),
		                                 buyBossRaidHero, null, Vector3.zero, 3f, -1 );
	}

	// 영웅 구매 요청
	void buyBossRaidHero()
	{
		// BossRaidStore 구매
		packet.Clear();
		// The request carries the season product index followed by the shop index; networkRev
		// picks up the reply.
		packet.Add(_uiController.BossRaid_GetBossRaidSeasonInfoResult.productidx);
		packet.Add(SoulPieceData.shopidx);
		NetworkCS.instance.Connect(PacketType.BossRaid_BuyBossRaidShopRequestParameter, packet, RevDelegate, false);
		StartCoroutine(networkRev(PacketType.BossRaid_BuyBossRaidShopRequestParameter));
	}

	// 패시브 팝업 열기
	public void SelectOpenPassivePopupBtn()
	{
		// Closes any open small popup, such as a skill explanation, before the passive list opens.
		PopupManager.instance.RemoveSmallPops();

		PopupManager.instance.MakePassiveSkillListPopup();
	}

	// 팀 구성 화면으로 이동하기 전에 닫아준다.
	void selectChangeTeamManagerMentUI()
	{
		// Unlike SelectBackBtn, this leaves the controller's detail flag set and the shop index
		// recorded, then destroys this object and switches to team management.
		closeCharacterDetail();

		NGUITools.Destroy( gameObject );

		_uiController.bBossRaidCharaterDetailsOpen = true;
		_uiController.nBossRaidCharaterDetailsShopIdx = SoulPieceData.shopidx;
		_uiController.ChangeUI2(UIState.TeamManagement);
	}

	// 액티브
	void selectCloseAllSmallPopup()
	{
		selectCloseSkillExplainBtn();
	}

	void selectOpenSkillExplainBtn()
	{
		// The clicked trigger's object name must parse as an integer, or int.Parse throws. Each
		// case fills the title and description from the tables. Cooldown text is built only for
		// the primary skill, and it becomes a single space when skillcool is 0.
		int nIdx = int.Parse( UIEventTrigger.current.name );
		if( nIdx == (int)SkillSelectExplainType )
			return;

		// Restarts the auto-close timer that Update checks.
		bSkillExplainSmallPopup = true;
		fSkillExplainTickTime = 0;

		string sDescStr = string.Empty;
		string sTitleStr = string.Empty;
		string sCoolTime = string.Empty;

		switch( (eSkillType)nIdx )
		{
		case eSkillType.SKILL:
			SkillDesc sSkill = null;
			SkillOptionDesc sSkillOption = null;
			TableManagerCS.instance.SkillPrimaryHeroTable.Find( HeroBase.skillprimary, ref sSkill, ref sSkillOption );

			sDescStr = sSkill.explain;
			sTitleStr = sSkill.skillname;
			sCoolTime = "["+string.Format( SSLocalization.Get("Dictionary",18), HeroBase.skillcool )+"]";
			if( HeroBase.skillcool == 0 )
				sCoolTime = " ";
			break;

		case eSkillType.ADD_EFFECT:
			SkillDesc sSkill1 = null;
			SkillOptionDesc sSkillOption1 = null;
			TableManagerCS.instance.SkillSecondaryHeroTable.Find( HeroBase.skillsecondary, ref sSkill1, ref sSkillOption1 );

			sDescStr = sSkill1.explain;
			sTitleStr = sSkill1.skillname;
			break;

		case eSkillType.SUPPORTER:
			PassiveBuffDescs sPassiveBuff = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff( HeroBase.uidx );

			sDescStr = sPassiveBuff.explain;
			sTitleStr = SSLocalization.Get("Dictionary", 33);
			break;
		}

		// The popup is placed using this screen's position and the clicked button's position
		// shifted by -1 on x and +0.2 on y.
		PopupManager.instance.MakeSmallPopupSkill( PopupType.SMALLPOP, sTitleStr, sCoolTime, sDescStr,
													this.transform.position, UIEventTrigger.current.transform.position+new Vector3(-1f,0.2f,0f), 3f );
	}

	void selectCloseSkillExplainBtn()
	{
		// Clears the timer state so Update stops counting, then removes the popup.
		bSkillExplainSmallPopup = false;
		fSkillExplainTickTime = 0;
		SkillSelectExplainType = eSkillType.NONE;
		PopupManager.instance.RemoveSmallPops();
	}

	void setHeroInfo()
	{
		// 용병정보 출력
		HeroBase = TableManagerCS.instance.HeroTable.FindHeroBase( HeroIdx );
		// Everything below depends on HeroBase; a missing row logs an error and returns before any
		// label is filled.
		if( HeroBase == null )
		{
			Debug.LogError( "[Error] BossRaidCharacterDetail setHeroInfo HeroBase is null" );
			return;
		}

		// 총 초월단계
		nUpgradeEnchantMaxLevel = TableManagerCS.instance.HeroTable.GetHeroMaxEnchantLevel( HeroBase.uidx );

		// 기본으로 0을 입력한다.
		nUpgradeHeroLevel = 0;

		// The level bonus starts at 0, so this label first shows the table's maxlevel.
		HeroNickNameLabel.text = HeroBase.heroname;
		HeroGradeSprite.spriteName = DefineClass.getStarSpriteName( DefineClass.ProductType.Hero, HeroBase.grade );
		HeroGradeSprite.MakePixelPerfect();
		HeroTypeLabel.text = TableManagerCS.instance.FindIconTypeStr( HeroBase.uidx );
		HeroTypeSprite.spriteName = TableManagerCS.instance.FindIconType( HeroBase.uidx );
		HeroTypeSprite.MakePixelPerfect();
		HeroRaceLabel.text = TableManagerCS.instance.FindIconModeStr( HeroBase.uidx );
		HeroRaceSprite.spriteName = TableManagerCS.instance.FindIconMode( HeroBase.uidx );
		HeroRaceSprite.MakePixelPerfect();
		HeroLvLabel.text = SSLocalization.Format("BossRaidUI",45,HeroBase.maxlevel);

		// The hero is marked as a hero of the month if its uidx is in the lobby's list;
		// setHeroAbility then applies that bonus and tints the stats.
		if( _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null )
		{
			for( int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++ )
			{
				if( HeroBase.uidx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value )
				{
					bMonthHero = true;
					break;
				}
			}
		}

		if( bMonthHero )
			MonthOfEvent.SetActive( true );
		else 
			MonthOfEvent.SetActive( false );

		string sIconName = string.Empty;
		SkillDesc sSkillDesc = null;
		SkillOptionDesc sSkillOption = null;

		// 주동
		TableManagerCS.instance.SkillPrimaryHeroTable.Find( HeroBase.skillprimary, ref sSkillDesc, ref sSkillOption );
		sIconName = sSkillOption.g_index;
		SkillObjs[0].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_SKILL, sIconName );
		SkillBtns[0].onClick.Clear();
		EventDelegate.Set( SkillBtns[0].onClick, selectOpenSkillExplainBtn );
		SkillBtns[0].onDeselect.Clear();
		EventDelegate.Set( SkillBtns[0].onDeselect, selectCloseSkillExplainBtn );

		// 보조
		TableManagerCS.instance.SkillSecondaryHeroTable.Find( HeroBase.skillsecondary, ref sSkillDesc, ref sSkillOption );
		sIconName = sSkillOption.g_index;
		SkillObjs[1].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_SKILL, sIconName );
		SkillBtns[1].onClick.Clear();
		EventDelegate.Set( SkillBtns[1].onClick, selectOpenSkillExplainBtn );
		SkillBtns[1].onDeselect.Clear();
		EventDelegate.Set( SkillBtns[1].onDeselect, selectCloseSkillExplainBtn );

		// 서포터
		PassiveBuffDescs sPassiveBuff = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff( HeroBase.uidx );
		sIconName = sPassiveBuff.bufficon;
		SkillObjs[2].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_SKILL, sIconName );
		SkillBtns[2].onClick.Clear();
		EventDelegate.Set( SkillBtns[2].onClick, selectOpenSkillExplainBtn );
		SkillBtns[2].onDeselect.Clear();
		EventDelegate.Set( SkillBtns[2].onDeselect, selectCloseSkillExplainBtn );

		// 패시브 7성 이상부터
		if( HeroBase.grade >= 7 )
		{
			// Slot 3 gets a fixed default passive icon, and no click handler is bound here.
			SkillObjs[3].GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default" );
			SkillObjs[3].SetActive( true );
		}
		else
			SkillObjs[3].SetActive( false );

		// Repositions the grid after slot 3 is toggled, so the grid closes the gap.
		SkillGrid.Reposition();


		// The button is hidden first and shown only when the hero has a nonzero synastry id.
		SynastryBtn.SetActive( false );
		if( HeroBase.hero_synastry != 0 )
		{
			SynastryBtn.SetActive( true );
			SynastryBtn.GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName( HeroBase.hero_synastry );
			SynastryBtn.transform.FindChild( "Label" ).GetComponent<UILabel>().text = TableManagerCS.instance.HeroSynastryTable.GetSynastryData( HeroBase.hero_synastry ).name;

			EventDelegate.Add( SynastryBtn.GetComponent<UIEventTrigger>().onClick, delegate(){
				PopupManager.instance.MakeSynastryPopup();
			});
		}

		// 영웅 조각 설정
		setHeroPiece( SoulPieceItem );

		// 단련 정보 출력 - 필수로 출력해야함.
		setHeroAbility( HeroBase.uidx );
	}

	/// <summary>
	/// Builds a HeroCompanion from the given index, the clamped level bonus and the current enchant
	/// step, then asks the hero table for the total abilities.
	/// </summary>
	void setHeroAbility( int _idx, int nSumLv=0 )
	{
		// 계산 조건 설정
		HeroCompanion tHeroCom = new HeroCompanion();
		tHeroCom.idx = _idx;

		// 레벨
		int nUpgradeLv = GameConstraints.LimitHeroMaxLv-GameConstraints.HeroNormalMaxLevel;
		// Clamp rule: a negative value becomes 0, and anything above the gap between
		// LimitHeroMaxLv and HeroNormalMaxLevel is capped to that gap; otherwise grades below 6
		// get 0. For example, if the gap were 10, a request of 12 stores 10 and the label shows
		// maxlevel + 10.
		if( 0 > nSumLv )
			nSumLv = 0;
		else if( nSumLv > nUpgradeLv )
			nSumLv = nUpgradeLv;
		else if( HeroBase.grade < 6 )
			nSumLv = 0;

		//강화정보
		nUpgradeHeroLevel = nSumLv;
		tHeroCom.lv = HeroBase.maxlevel+nSumLv;
		HeroLvLabel.text = SSLocalization.Format("BossRaidUI",45,tHeroCom.lv);

		// 초월단계
		tHeroCom.entStep = nUpgradeEnchantLevel;

		// 용병 추가 정보계산 이펙트
		CombatUnitAbilityMods tMods = new CombatUnitAbilityMods();
		CombatUnitAbilities tMonthCUA = new CombatUnitAbilities();
		// Month bonuses replace the empty defaults only when the lobby data has them; otherwise
		// empty mods and abilities are passed to GetTotalAbilityEx.
		if( bMonthHero )
		{
			if( _uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null )
			{
				tMods = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
			}

			if( _uiController.GetEnterLobby.monthOfHeroInfo.cua != null )
			{
				tMonthCUA = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
			}
		}

		// 투자 얻는 정보
		CombatUnitAbilities tCUA = TableManagerCS.instance.HeroTable.GetTotalAbilityEx( 
			tHeroCom, null, tMods, tMonthCUA, null,
			null, null, null, null, null,
			null, null, null,
			TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable );

		// For month heroes, the first three stats get NGUI's [A0FF30] colour tag, and the rest
		// stay plain.
		if( bMonthHero )
		{
			AbilityLabels[0].text = "[A0FF30]"+tCUA.atkPW.ToString();
			AbilityLabels[1].text = "[A0FF30]"+tCUA.defPW.ToString();
			AbilityLabels[2].text = "[A0FF30]"+tCUA.maxHp.ToString();
			AbilityLabels[3].text = tCUA.atkSPD.ToString();
			AbilityLabels[4].text = tCUA.movSPD.ToString();
			AbilityLabels[5].text = tCUA.criC.ToString();
		}
		else
		{
			AbilityLabels[0].text = tCUA.atkPW.ToString();
			AbilityLabels[1].text = tCUA.defPW.ToString();
			AbilityLabels[2].text = tCUA.maxHp.ToString();
			AbilityLabels[3].text = tCUA.atkSPD.ToString();
			AbilityLabels[4].text = tCUA.movSPD.ToString();
			AbilityLabels[5].text = tCUA.criC.ToString();
		}

		// 초월정보
		// 슈퍼강화 상태가 아닐 경우
		UpgradeLvSprite.color = new Color( 49.0f/255.0f, 34.0f/255.0f, 18.0f/255.0f );
		UpgradeLvLabel.text = SSLocalization.Format("Dictionary", 20, nUpgradeEnchantLevel );
		UpgradeLvLabel.gradientTop = new Color32( 254, 217, 107, 255 );
		UpgradeLvLabel.gradientBottom = new Color32( 254, 217, 107, 255 );
		// 슈퍼강화 상태일 경우
		if( TableManagerCS.instance.HeroTable.IsSuperEnchantState( HeroBase.uidx, nUpgradeEnchantLevel ) )
		{
			// Super enchant shows the transcendence effect and switches to text key 21 with warmer
			// colours in place of the defaults set just above.
			TranscendenceEffect.SetActive( true );
			UpgradeLvSprite.color = new Color( 69.0f/255.0f, 29.0f/255.0f, 20.0f/255.0f );
			UpgradeLvLabel.text = SSLocalization.Format("Dictionary", 21, nUpgradeEnchantLevel );
			UpgradeLvLabel.gradientTop = new Color32( 255, 159, 82, 255 );
			UpgradeLvLabel.gradientBottom = new Color32( 248, 47, 0, 255 );
		}
		else
		{
			TranscendenceEffect.SetActive( false );
		}

		// 용병 진화 정보
		if( HeroBase.grade >= 7 )
		{
			// For grade 7 or higher this overrides the block above: the transcendence effect is
			// always hidden and the evolution effect is shown.
			TranscendenceEffect.SetActive( false );
			EvolutionEffect.SetActive( true );
		}
		else
		{
			EvolutionEffect.SetActive( false );
		}
	}

	/// <summary>
	/// Looks up the piece's item row for its icon and shows the owned count against spend_v2.
	/// </summary>
	void setHeroPiece( ItemArticle _item )
	{
		Item item = TableManagerCS.instance.ItemTable.Find( _item.idx );

		BuyTypeTexture.mainTexture = Resmanager.LoadTextureToAsset( ASSET_TYPE.ASSET_ICON_ITEM, item.g_index );
		BuyEnoughPieceLabel.text = SSLocalization.Format("BossRaidUI",118,_item.cnt,SoulPieceData.spend_v2);
	}

	void closeCharacterDetail()
	{
		// Closing order: destroy the model, close the explain popup, then deactivate this object.
		ModelView.DestroyModel();
		selectCloseAllSmallPopup();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits one frame at a time until RevDelegate fills RevParam. A ResultValue of 0 counts as
	/// success; any other value goes to CheckNetworkError.
	/// </summary>
	IEnumerator networkRev( PacketType _pType )
	{
		while(true)
		{
			yield return null;
			if( RevParam != null )
				break;
		}
		
		if( NetworkCS.ResultValue == 0 )
		{
			switch (_pType)
			{
			// BossRaid 스토어 구매
			case PacketType.BossRaid_BuyBossRaidShopRequestParameter:
				BossRaid_BuyBossRaidShopResultParameter sResParam = JsonConvert.DeserializeObject<BossRaid_BuyBossRaidShopResultParameter>(RevParam);

				// 가진 스토어 품목 갱신
				for( int i = 0; i < _uiController.BossRaid_EnterBossRaidShopResult.herosoullist.Count; i++ )
				{
					// The matching soul piece entry in the shop list and the local copy are both
					// replaced with the server's updated value, and then the count label is
					// refreshed.
					if( _uiController.BossRaid_EnterBossRaidShopResult.herosoullist[i].idx == SoulPieceItem.idx )
					{
						_uiController.BossRaid_EnterBossRaidShopResult.herosoullist[i] = sResParam.spendHeroSoul;
						SoulPieceItem = sResParam.spendHeroSoul;

						// 영웅 조각 설정
						setHeroPiece( SoulPieceItem );
						break;
					}
				}

				// 얻은 아이템 삽입
				if( sResParam.syncHero != null )
				{
					_uiController.GetHero( sResParam.syncHero );
					NetworkCS.ChatServer.BroadCastGetHeroByBossRaidStore( sResParam.syncHero.idx );
				}

				// An item is added only when the reply has one with a nonzero idx.
				if( sResParam.syncItem != null && sResParam.syncItem.idx != 0 )
				{
					_uiController.GetEquipItem( sResParam.syncItem );
				}

				PopupManager.instance.MakeShopResultHeroPopup( PopupResultGetHero.CallUIState.RaidHeroShop, sResParam.syncHero );
				break;
			}
		}
		else
		{
			NetworkCS.CheckNetworkError();
		}
		
		// Cleared so that the next request's poll waits for a new reply.
		RevParam = null;
	}
}
