/*
 * Builds the pre-battle screen for one dungeon group: it shows the heroes the group allows, lists
 * the owned heroes that match them and all owned pets, lets the player fill the hero slots and one
 * pet slot, then checks costs and capacity and sends the start request. Start allocates the shared
 * arrays. Init must run InitAvailableHeroUI before LoadDimensionDungeonReadyData, which drops
 * saved heroes missing from availableHeroList, and loading must come before the list builders
 * because their sorts read saveData. Every slot change copies teamSlot or petSlot into saveData
 * and writes it to PlayerPrefs. Grid icons are named by each companion's manidx, which the click
 * handlers parse back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.DataTables.Pets;
using ServerCommon.Pets;
using ServerCommon.Tutorials;
using ServerCommon.VortexDungeon;

/// <summary>
/// 던전 Ready UI
/// </summary>
public class DimensionDungeonReadyUI : MonoBehaviour
{
	/// <summary>
	/// Per-hero scores used only by the auto team builder: statScore picks the leader, supportScore
	/// ranks the remaining candidates, and manidx links an entry back to its hero in
	/// retentionHeroList.
	/// </summary>
	private class AutoTeamAbil	{
		public long manidx;
		public int idx;
		public int statScore;
		public int supportScore;
		/// <summary>
		/// Read for the leader and for the last slot, which prefers a hero whose role is sup when
		/// the leader is not one.
		/// </summary>
		public HeroCombatRoleType roleType;
	}

	/// <summary>
	/// Found through the object named UIObject in Start; it supplies the lobby data (heroes, pets,
	/// capacities), the currency object and screen navigation.
	/// </summary>
	private UIController _uiController;
	/// <summary>
	/// 영웅 아이콘 원본 오브젝트
	/// </summary>
	public GameObject HeroIconObj;

	/// <summary>
	/// Selects which bottom grid is shown; SettingTab switches between the two values.
	/// </summary>
	private enum TabType
	{
		HERO,
		PET
	}

	/// <summary>
	/// 출전 가능한 슬롯
	/// </summary>
	public GameObject[]	TeamList;

	/// <summary>
	/// 데이터를 담는 변수
	/// </summary>
	private HeroCompanion[]	teamSlot;

	/// <summary>
	/// 펫 아이콘 원본 오브젝트
	/// </summary>
	public GameObject petIcon;

	/// <summary>
	/// 데이터를 담는 변수
	/// </summary>
	private PetCompanion petSlot;

	/// <summary>
	/// 영웅 Grid
	/// </summary>
	public UIGrid RightHeroGrid;

	/// <summary>
	/// 영웅 Scroll
	/// </summary>
	public UIScrollView HeroScrollView;

	/// <summary>
	/// 펫 Scroll
	/// </summary>
	public UIScrollView PetScrollView;

	/// <summary>
	/// 리스팅될 Hero Grid(Bottom)
	/// </summary>
	public UIGrid BottomHeroGrid;

	/// <summary>
	/// 리스팅될 Pet Grid(Bottom)
	/// </summary>
	public UIGrid BottomPetGrid;

	/// <summary>
	/// 초기 grid 포지션
	/// </summary>
	Vector3	GridBasePos;

	/// <summary>
	/// 등록된 영웅 없음 표시
	/// </summary>
	public GameObject NoHeroLabel;

	/// <summary>
	/// 영웅 보유 유무
	/// </summary>
	bool	bNoHaveHero;

	/// <summary>
	/// 등록된 펫 없음 표시
	/// </summary>
	public GameObject NoPetLabel;

	/// <summary>
	/// 펫 보유 유무
	/// </summary>
	bool bNoHavePet;

	/// <summary>
	/// 히어로 탭 버튼 on/off
	/// </summary>
	public GameObject HeroBtnOn;
	/// <summary>
	/// Shown while the pet tab is active; SettingTab always sets it opposite to HeroBtnOn.
	/// </summary>
	public GameObject HeroBtnOff;

	/// <summary>
	/// 펫 탭 버튼 on/off
	/// </summary>
	public GameObject PetBtnOn;
	/// <summary>
	/// Shown while the hero tab is active; kept opposite to PetBtnOn.
	/// </summary>
	public GameObject PetBtnOff;

	/// <summary>
	/// 오토 설정 버튼
	/// </summary>
	public UIButton	AutoTeamSettingBtn;

	/// <summary>
	/// 사용 가능한 영웅 표시 라벨
	/// </summary>
	public UILabel AvailableTitleLabel;

	/// <summary>
	/// 사용할 입장권 표시 라벨
	/// </summary>
	public UILabel UseKeyTicketLabel;

	/// <summary>
	/// 출장 영웅 슬롯 데이터
	/// </summary>
	private List<ServerCommon.DataTables.VortexDungeonTable.HeroReqInfo>	availableHeroList;

	/// <summary>
	/// 보유중인 영웅 필터링 리스트
	/// </summary>
	private List<HeroCompanion>	retentionHeroList;

	/// <summary>
	///  보유중인 펫 목록
	/// </summary>
	private List<PetCompanion>	petList;

	/// <summary>
	/// 저장될 슬롯 데이터
	/// </summary>
	private DimensionDungeonReadySaveData saveData;

	/// <summary>
	/// 현재 소유한 티켓 수
	/// </summary>
	private int		curTicket;

	/// <summary>
	/// 네트워크 처리용
	/// </summary>
	private List<object>	packet;
	/// <summary>
	/// Null while a reply is awaited. RevDelegate stores the response text here and NetworkRev sets
	/// it back to null after handling, and both request types share this one field.
	/// </summary>
	private string			revParam;

	/// <summary>
	/// 현재 탭
	/// </summary>
	TabType	CurrentTabType;

	/// <summary>
	/// Allocates the lists and the five-entry teamSlot before Init, because
	/// LoadDimensionDungeonReadyData writes into teamSlot by index. TeamList is walked with the
	/// same counter as teamSlot in several places, so it must not hold more entries than teamSlot.
	/// </summary>
	private void Start()
	{
		_uiController = GameObject.Find("UIObject").GetComponent<UIController>();

		availableHeroList = new List<ServerCommon.DataTables.VortexDungeonTable.HeroReqInfo>();
		retentionHeroList = new List<HeroCompanion>();
		teamSlot = new HeroCompanion[5];

		packet = new List<object>();
		revParam = null;

		// Starts the ready-screen tutorial only when it is not yet recorded as done.
		if (TutorialManager.instance.CheckTutorial(TutorialID.VortexDungeon_Ready) == false)
		{
			TutorialManager.instance.StartTutorial(TutorialID.VortexDungeon_Ready, null);
		}

		Init();
	}

	private void Init()
	{
		InitDimensionUI();

		InitAvailableHeroUI();

		LoadDimensionDungeonReadyData();

		InitRetentionHeroUI();
		InitSettingHeroUI();

		InitRetentionPetUI();
		InitSettingPetUI();

		SettingTab(TabType.HERO, true);
		// Runs after InitRetentionHeroUI so the button is enabled only when at least one matching
		// hero is owned.
		InitAutoSettingUI();

		// The coroutine rebinds the shared back button one frame later.
		StartCoroutine(SetBackBtn());
	}

	/// <summary>
	/// Reads the selected group and level from ManagerCS to set the title and key cost. It also
	/// records the hero grid position that SettingTab reuses for both grids.
	/// </summary>
	private void InitDimensionUI()
	{
		int GroupIdx = ManagerCS.instance.SelectVortexgIdx;

		int Idx = ManagerCS.instance.SelectVortexlIdx;

		ServerCommon.DataTables.VortexDungeonTable.GroupInfo gInfo = TableManagerCS.instance.VortexDungeonTable.groupList.Find(row => row.gIdx.Equals(GroupIdx));
		ServerCommon.DataTables.VortexDungeonTable.LevelInfo lInfo = TableManagerCS.instance.VortexDungeonTable.GetLevelInfo(GroupIdx, Idx);

		gameObject.GetComponent<TopUI>().SetTitle(SSLocalization.Format("specialDungeon", gInfo.titleCSV),
												  SSLocalization.Format("specialDungeon", lInfo.difficult_CSV));

		//! 사용 열쇠 갯수 세팅
		ServerCommon.DataTables.VortexDungeonTable.LevelInfo info = TableManagerCS.instance.VortexDungeonTable.GetLevelInfo(ManagerCS.instance.SelectVortexgIdx, ManagerCS.instance.SelectVortexlIdx);
		// Shown as a negative cost: a needKey of 2 displays "-2".
		UseKeyTicketLabel.text = (info.needKey * -1).ToString();

		// Captured here, before any tab switch can move the grid away to z 10000.
		GridBasePos = BottomHeroGrid.transform.localPosition;

		//! 탭 초기화는 영웅 탭 부터
		CurrentTabType = TabType.HERO;
	}

	/// <summary>
	/// Fills the right grid with a plain icon for each hero index the group allows. These icons get
	/// no click handler and no level label. availableHeroList also drives the retention filter and
	/// the check made on load.
	/// </summary>
	private void InitAvailableHeroUI()
	{
		ServerCommon.DataTables.VortexDungeonTable.GroupInfo info = TableManagerCS.instance.VortexDungeonTable.groupList.Find(row => row.gIdx.Equals((int)ManagerCS.instance.SelectVortexgIdx));
		AvailableTitleLabel.text =SSLocalization.Format("specialDungeon", info.herolimitCSV);

		availableHeroList = TableManagerCS.instance.VortexDungeonTable.GetAvailableHeroList((int)ManagerCS.instance.SelectVortexgIdx);

		for (int i = 0; i < availableHeroList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(RightHeroGrid.gameObject, HeroIconObj);
			ServerCommon.DataTables.HeroBases pBase = TableManagerCS.instance.HeroTable.FindHeroBase(availableHeroList[i].heroIdx);
			// Passes 0 as the costume id and no companion data, so the star sprite comes from the
			// base grade only.
			InitHeroIcon(obj, pBase, 0);
		}
	}

	/// <summary>
	/// Builds the bottom hero grid from owned heroes that the group allows, sorted so that saved
	/// slot members lead.
	/// </summary>
	private void InitRetentionHeroUI()
	{
		//! 이 던전으로 출전 가능한 영웅으로 리스팅 필터
		for (int i = 0; i < availableHeroList.Count; ++i)
		{
			// Nested scan over allowed indexes and owned heroes. Every owned copy of an allowed
			// hero kind is kept, so two owned heroes with the same idx both appear.
			for (int j = 0; j < _uiController.GetEnterLobby.heroes.Count; ++j)
			{
				if (availableHeroList[i].heroIdx == _uiController.GetEnterLobby.heroes[j].idx)
				{
					retentionHeroList.Add(_uiController.GetEnterLobby.heroes[j]);
				}
			}
		}

		// Read by SettingTab to show NoHeroLabel on the hero tab.
		bNoHaveHero = (retentionHeroList.Count == 0) ? true : false;

		//! 등급, 레벨, 성장, 고유idx
		retentionHeroList.Sort((a, b) =>
							   {
									// Order: heroes found in saveData first, by their saved slot,
									// then grade, level and entStep descending, then idx and
									// manidx ascending. For example, a hero saved in slot 2 sorts
									// before every unsaved hero and after one saved in slot 0.
									bool aSlot = false;
									bool bSlot = false;

									int a_saveOrder = -1;
									int b_saveOrder = -1;

									int a_grade = TableManagerCS.instance.HeroTable.GetGrade(a.idx);
									int b_grade = TableManagerCS.instance.HeroTable.GetGrade(b.idx);

									for (int i = 0; i < saveData.teamSlot.Length; ++i)
									{
										if (saveData.teamSlot[i] != null)
										{
											if (saveData.teamSlot[i].manidx.Equals(a.manidx))
											{
												aSlot = true;
												a_saveOrder = i;
											}

											if (saveData.teamSlot[i].manidx.Equals(b.manidx))
											{
												bSlot = true;
												b_saveOrder = i;
											}
										}
									}

									// -aSlot.CompareTo(bSlot) gives -1 when only a is saved, which
									// puts saved heroes in front.
									if (aSlot != bSlot)
										return -aSlot.CompareTo(bSlot);
									// Two unsaved heroes both keep -1 here and fall through to the
									// grade comparison.
									if (a_saveOrder != b_saveOrder)
										return a_saveOrder.CompareTo(b_saveOrder);
									if (a_grade != b_grade)
										return -a_grade.CompareTo(b_grade);
									if (a.lv != b.lv)
										return -a.lv.CompareTo(b.lv);
									if (a.entStep != b.entStep)
										return -a.entStep.CompareTo(b.entStep);
									if (a.idx != b.idx)
										return a.idx.CompareTo(b.idx);
									return a.manidx.CompareTo(b.manidx);
							   });

		// SetRetentionHeroIcon names each icon with the hero's manidx, which SelectHeroIconBtn and
		// OnRepeatHeroSet parse later.
		for (int i = 0; i < retentionHeroList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(BottomHeroGrid.gameObject, HeroIconObj);
			SetRetentionHeroIcon(obj, retentionHeroList[i]);
			EventDelegate.Set(obj.transform.GetComponent<UIButton>().onClick, SelectHeroIconBtn);
		}

		// Greys out the other copies of each hero already in a slot. teamSlot was filled by
		// LoadDimensionDungeonReadyData before this runs.
		for (int i = 0; i < teamSlot.Length; ++i)
		{
			if (teamSlot[i] != null)
				OnRepeatHeroSet(teamSlot[i]);
		}	
	}

	//! 중복된 슬롯 갯수만 띄워주자. 여러개면 여러개 모두 띄운다.
	private void OnRepeatHeroSet(HeroCompanion hero)
	{
		// Puts the un overlay on every grid icon that shares hero.idx, except the placed instance
		// itself. SelectHeroIconBtn ignores clicks on icons showing un, so each hero kind can
		// occupy only one slot at a time.
		GameObject retentionItem = null;

		for (int i = 0; i < BottomHeroGrid.transform.childCount; ++i)
		{
			retentionItem = BottomHeroGrid.GetChild(i).gameObject;
			// SearchHSIdx turns the manidx stored in the icon name into a hero so its idx can be
			// compared.
			if (SearchHSIdx(int.Parse(retentionItem.name)).idx == hero.idx)
			{
				if (int.Parse(retentionItem.name) != hero.manidx)
				{
					retentionItem.transform.FindChild("un").gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Clears un on every grid icon with this hero idx, including the one just freed, so all copies
	/// become selectable again.
	/// </summary>
	private void OffRepeatHeroSet(int heroIdx)
	{
		GameObject retentionItem = null;

		for (int i = 0; i < BottomHeroGrid.transform.childCount; i++)
		{
			retentionItem = BottomHeroGrid.GetChild(i).gameObject;
			if (SearchHSIdx(int.Parse(retentionItem.name)).idx == heroIdx)
			{
				retentionItem.transform.FindChild("un").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows or blanks each top slot from teamSlot and binds each slot button to
	/// SelectSettingHeroBtn, which reads the button name as a 1-based slot number.
	/// </summary>
	private void InitSettingHeroUI()
	{
		for (int i = 0; i < TeamList.Length; i++)
		{
			if (teamSlot[i] != null)
			{
				TeamList[i].transform.FindChild("off").gameObject.SetActive(false);
				SetSettingHeroIcon(TeamList[i], teamSlot[i]);
			}
			else
			{
				TeamList[i].transform.FindChild("off").gameObject.SetActive(true);
				teamSlot[i] = null;
			}
			EventDelegate.Set(TeamList[i].transform.GetComponent<UIButton>().onClick, SelectSettingHeroBtn);
		}
	}

	private void InitAutoSettingUI()
	{
		if (retentionHeroList.Count <= 0)
		{
			AutoTeamSettingBtn.isEnabled = false;
		}
		else
		{
			AutoTeamSettingBtn.isEnabled = true;
			EventDelegate.Set(AutoTeamSettingBtn.onClick, SelectAutoTeamSettingBtn);
		}
	}

	//! 설정된 영웅 해제
	private void SelectSettingHeroBtn()
	{
		// Slot buttons are named by their 1-based position, so a button named 3 clears
		// teamSlot[2].
		int teamIdx = int.Parse(UIButton.current.name);

		if (teamSlot[teamIdx - 1] == null)
		{
			return;
		}

		// Read before the slot is cleared, because OffRepeatHeroSet needs the idx afterwards.
		int heroIdx = teamSlot[teamIdx - 1].idx;
		
		//! 원본 리스트에서 체크 해제및 위치 이동
		GameObject retentionItem = null;

		for (int i = 0; i < BottomHeroGrid.transform.childCount; ++i)
		{
			retentionItem = BottomHeroGrid.GetChild(i).gameObject;
			// Check, off and the slot itself are cleared only when the grid icon named with this
			// hero's manidx is found.
			if (int.Parse(retentionItem.name) == teamSlot[teamIdx - 1].manidx)
			{
				retentionItem.transform.FindChild("Check").gameObject.SetActive(false);
				TeamList[teamIdx - 1].transform.FindChild("off").gameObject.SetActive(true);

				teamSlot[teamIdx - 1] = null;

				break;
			}
		}

		OffRepeatHeroSet(heroIdx);

		// Every change is persisted immediately rather than when the screen is left.
		saveData.teamSlot = teamSlot;
		SaveDimensionDungeonReadyData();
	}

	//! 출전 영웅 리스트에서 영웅 선택후 설정
	private void SelectHeroIconBtn()
	{
		// UIButton.current is the button NGUI is dispatching this click for; its name holds the
		// hero's manidx.
		GameObject btn = UIButton.current.gameObject;
		// An icon showing un belongs to a hero kind already placed through another copy, so the
		// click is ignored.
		if (btn.transform.FindChild("un").gameObject.activeSelf)
		{
			return;
		}

		int manidx = int.Parse(btn.name);

		// The hero is looked up in retentionHeroList, so only heroes allowed by this group can be
		// placed.
		HeroCompanion hero = null;
		for (int i = 0; i < retentionHeroList.Count; ++i)
		{
			if (retentionHeroList[i].manidx == manidx)
			{
				hero = retentionHeroList[i];
				break;
			}
		}

		//! 선택해제
		if (btn.transform.FindChild("Check").gameObject.activeSelf)
		{
			// Deselect: find the slot that holds this exact instance, empty it, and free all
			// copies of its idx.
			for (int i = 0; i < teamSlot.Count(); ++i)
			{
				if (teamSlot[i] != null && teamSlot[i].manidx == hero.manidx)
				{
					teamSlot[i] = null;
					TeamList[i].transform.FindChild("off").gameObject.SetActive(true);

					btn.transform.FindChild("Check").gameObject.SetActive(false);
					OffRepeatHeroSet(hero.idx);
					break;
				}
			}
		}
		//! 선택
		else
		{
			// Select: the hero goes into the first empty slot counting from slot 0. When every
			// slot is full the loop places nothing and the icon stays unchecked.
			for (int i = 0; i < teamSlot.Count(); ++i)
			{
				if (teamSlot[i] == null)
				{
					teamSlot[i] = hero;

					TeamList[i].transform.FindChild("off").gameObject.SetActive(false);
					SetSettingHeroIcon(TeamList[i], hero);

					btn.transform.FindChild("Check").gameObject.SetActive(true);
					OnRepeatHeroSet(hero);
					break;
				}
			}
		}

		// Saved on every click, even one that changed nothing, such as a click with all slots
		// full.
		saveData.teamSlot = teamSlot;

		SaveDimensionDungeonReadyData();
	}

	/// <summary>
	/// Hides every overlay, then draws the art, the star and the background colour; callers switch
	/// back on the parts they need. The costume icon is used when ManagerCS returns a non-empty
	/// name, otherwise the base g_index.
	/// </summary>
	private void InitHeroIcon(GameObject obj, HeroBases hero, long _cosmanidx, HeroCompanion heroCompanionData = null)
	{
		Transform trans = obj.transform;

		trans.FindChild("off").gameObject.SetActive(false);
		trans.FindChild("Check").gameObject.SetActive(false);
		trans.FindChild("Lv").gameObject.SetActive(false);
		trans.FindChild("Strong").gameObject.SetActive(false);
        trans.FindChild("specialpowerLv").gameObject.SetActive(false);
        trans.FindChild("un").gameObject.SetActive(false);

        string costumeIcon = ManagerCS.instance.GetHeroCostumeIcon(hero.uidx, 0, _cosmanidx);
        string iconResName = string.Empty;
        if (costumeIcon != string.Empty)
        {
            iconResName = costumeIcon;
        }
        else
        {
            iconResName = hero.g_index;
        }

        trans.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, iconResName);

		UISprite sprite1 = trans.FindChild("star/Star").GetComponent<UISprite>();
		sprite1.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, hero.grade);
		// With owned-hero data the star sprite also depends on maxlv through the transcendence
		// check; icons drawn only from the table use grade alone.
		if(heroCompanionData != null)
			sprite1.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, heroCompanionData.maxlv, hero.grade);
		sprite1.MakePixelPerfect();

		UISprite color = trans.FindChild("iconback").GetComponent<UISprite>();
		color.color = DefineClass.getHeroBackColor(hero.grade);

	}

	//! 현재 보유중인 영웅
	private void SetRetentionHeroIcon(GameObject obj, HeroCompanion hero)
	{
		// Draws an owned hero in the bottom grid and sets Check when that instance sits in a slot.
		Transform trans = obj.transform;
		// Naming the object by manidx is what ties a grid icon back to its hero in every later
		// lookup.
		trans.name = hero.manidx.ToString();

		HeroBases pBase = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx);
		InitHeroIcon(obj, pBase, hero.cosmanidx, hero);

		trans.FindChild("Lv").gameObject.SetActive(true);
		trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, hero.lv);

        // When specialStep is positive, Strong hides and specialpowerLv shows entStep +
        // specialStep, so entStep 3 and specialStep 2 show 5. Otherwise Strong shows +3 for
        // entStep 3 and is hidden at 0.
        if (hero.specialStep > 0)
        {
            trans.FindChild("Strong").gameObject.SetActive(false);
            trans.FindChild("specialpowerLv").gameObject.SetActive(true);
            trans.FindChild("specialpowerLv").GetComponent<UILabel>().text = (hero.entStep + hero.specialStep).ToString();
        }
        else
        {
            trans.FindChild("specialpowerLv").gameObject.SetActive(false);
            if (hero.entStep != 0)
            {
                trans.FindChild("Strong").gameObject.SetActive(true);
                trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", hero.entStep);
            }
            else
            {
                trans.FindChild("Strong").gameObject.SetActive(false);
            }
        }

		// Check follows teamSlot, which is loaded before this list is built.
		for (int i = 0; i < teamSlot.Length; ++i)
		{
			if (teamSlot[i] != null && teamSlot[i].manidx == hero.manidx)
			{
				obj.transform.FindChild("Check").gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Same drawing as the grid icon but for a top slot: the object keeps its slot-number name and
	/// never gets Check here.
	/// </summary>
	private void SetSettingHeroIcon(GameObject obj, HeroCompanion hero)
	{
		Transform trans = obj.transform;

		HeroBases pBase = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx);
		InitHeroIcon(obj, pBase, hero.cosmanidx, hero);
        trans.FindChild("Lv").gameObject.SetActive(true);
        trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, hero.lv);

        if (hero.specialStep > 0)
        {
            trans.FindChild("Strong").gameObject.SetActive(false);
            trans.FindChild("specialpowerLv").gameObject.SetActive(true);
            trans.FindChild("specialpowerLv").GetComponent<UILabel>().text = (hero.entStep + hero.specialStep).ToString();
        }
        else
        {
            trans.FindChild("specialpowerLv").gameObject.SetActive(false);
            if (hero.entStep != 0)
            {
                trans.FindChild("Strong").gameObject.SetActive(true);
                trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", hero.entStep);
            }
            else
            {
                trans.FindChild("Strong").gameObject.SetActive(false);
            }
        }

	}

	#region Pets
	/// <summary>
	/// Lists every owned pet in the bottom pet grid using the hero icon prefab. Unlike heroes, pets
	/// are not filtered by the group.
	/// </summary>
	private void InitRetentionPetUI()
	{
		petList = _uiController.GetEnterLobby.petList;

		bNoHavePet = (petList.Count == 0) ? true : false;

		//! 등급, 레벨, 성장, 고유idx
		petList.Sort((a, b) =>
					 {
						 // Order: the saved pet first, then grade, level and entStep descending,
						 // then idx ascending; a tie on all of these returns 0.
						 bool petSlot_a = false;
						 bool petSlot_b = false;

						 // With no saved pet both flags stay false, and ordering starts at grade.
						 if (saveData.petSlot != null)
						 {
							 petSlot_a = saveData.petSlot.manidx == a.manidx;
							 petSlot_b = saveData.petSlot.manidx == b.manidx;
						 }

						 if (!petSlot_a && petSlot_b)
							 return 1;
						 if (petSlot_a && !petSlot_b)
							 return -1;

						 int gradeA = TableManagerCS.instance.PetTable.FindPetBase(a.idx).grade;
						 int gradeB = TableManagerCS.instance.PetTable.FindPetBase(b.idx).grade;

						 if (gradeA < gradeB)
							 return 1;
						 if (gradeA > gradeB)
							 return -1;
						 if (a.lv < b.lv)
							 return 1;
						 if (a.lv > b.lv)
							 return -1;
						 if (a.entStep < b.entStep)
							 return 1;
						 if (a.entStep > b.entStep)
							 return -1;
						 if (a.idx > b.idx)
							 return 1;
						 if (a.idx < b.idx)
							 return -1;
						 return 0;
					 });

		// Icon names are the pet manidx, set in SetPetIcon, which SelectPetIconBtn parses back.
		for (int i = 0; i < petList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(BottomPetGrid.gameObject, HeroIconObj);
			SetPetIcon(obj, petList[i]);
			EventDelegate.Set(obj.transform.GetComponent<UIButton>().onClick, SelectPetIconBtn);
		}
	}

	/// <summary>
	/// petSlot was restored by LoadDimensionDungeonReadyData. The single petIcon slot shows that
	/// pet or its off state, and its button releases the pet.
	/// </summary>
	private void InitSettingPetUI()
	{
		if (petSlot != null)
		{
			petIcon.transform.FindChild("off").gameObject.SetActive(false);
			SetSettingPetIcon(petIcon, petSlot);
		}
		else
		{
			petIcon.transform.FindChild("off").gameObject.SetActive(true);
			petSlot = null;
		}

		EventDelegate.Set(petIcon.transform.GetComponent<UIButton>().onClick, SelectSettingPetBtn);
	}

	//! 설정된 펫 해제
	private void SelectSettingPetBtn()
	{
		// Nothing to release when the slot is empty.
		if (petSlot == null)
		{
			return;
		}

		int petIdx = petSlot.idx;

		//! 원본 리스트에서 체크 해제및 위치 이동
		GameObject retentionItem = null;

		// As with heroes, the slot is cleared only inside the match on the grid icon's manidx.
		for (int j = 0; j < BottomPetGrid.transform.childCount; ++j)
		{
			retentionItem = BottomPetGrid.GetChild(j).gameObject;
			if (int.Parse(retentionItem.name) == petSlot.manidx)
			{
				retentionItem.transform.FindChild("Check").gameObject.SetActive(false);

				petIcon.transform.FindChild("off").gameObject.SetActive(true);

				petSlot = null;

				break;
			}
		}

		saveData.petSlot = petSlot;

		SaveDimensionDungeonReadyData();
	}

	//! 출전 펫 선택후 설정
	private void SelectPetIconBtn()
	{
		// The button name is the pet manidx that SetPetIcon wrote.
		GameObject btn = UIButton.current.gameObject;

		int	petidx = int.Parse(btn.name);

		PetCompanion pet = null;
		for (int i = 0; i < petList.Count; ++i)
		{
			if (petList[i].manidx == petidx)
			{
				pet = petList[i];
				break;
			}
		}

		//! 선택해제
		if (btn.transform.FindChild("Check").gameObject.activeSelf)
		{
			// Deselect only when this pet is the one in the slot.
			if (petSlot != null && petSlot.manidx == pet.manidx)
			{
				petSlot = null;
				petIcon.transform.FindChild("off").gameObject.SetActive(true);

				btn.transform.FindChild("Check").gameObject.SetActive(false);
			}
		}
		//! 선택
		else
		{
			// Selecting replaces any current pet: the old pet's grid icon loses Check before the
			// new pet takes the one slot.
			if (petSlot != null)
			{
				GameObject retentionItem;

				for (int i = 0; i < BottomPetGrid.transform.childCount; ++i)
				{
					retentionItem = BottomPetGrid.GetChild(i).gameObject;
					if (int.Parse(retentionItem.name) == petSlot.manidx)
					{
						retentionItem.transform.FindChild("Check").gameObject.SetActive(false);
						break;
					}
				}
			}

			petSlot = pet;

			petIcon.transform.FindChild("off").gameObject.SetActive(false);
			SetSettingPetIcon(petIcon, pet);
			btn.transform.FindChild("Check").gameObject.SetActive(true);
		}

		saveData.petSlot = petSlot;

		SaveDimensionDungeonReadyData();
	}

	/// <summary>
	/// Draws an owned pet for the grid, always using the transcendence star variant with maxlv, and
	/// sets Check when it is the slotted pet.
	/// </summary>
	private void SetPetIcon(GameObject obj, PetCompanion pet)
	{
		Transform trans = obj.transform;
		trans.name = pet.manidx.ToString();

		PetPrime pBase = TableManagerCS.instance.PetTable.FindPetBase(pet.idx);

		trans.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, pBase.g_index);

		UISprite sprite1 = trans.FindChild("star/Star").GetComponent<UISprite>();
		sprite1.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, pet.maxlv, pBase.grade);
		sprite1.MakePixelPerfect();

		UISprite colorPanel1 = trans.FindChild("iconback").GetComponent<UISprite>();
		colorPanel1.color = DefineClass.getPetBackColor(pBase.grade);

		//! 펫 레벨
		trans.FindChild("Lv").gameObject.SetActive(true);
		trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, pet.lv);

		//! + 성장표시
		if (pet.entStep == 0)
		{
			trans.FindChild("Strong").gameObject.SetActive(false);
		}
		else
		{
			trans.FindChild("Strong").gameObject.SetActive(true);
			trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", pet.entStep);
		}

		if (petSlot != null)
		{
			if (petSlot.manidx == pet.manidx)
			{
				obj.transform.FindChild("Check").gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Draws the slotted pet into petIcon and hides off, Check and un, so the slot never shows
	/// selection overlays.
	/// </summary>
	private void SetSettingPetIcon(GameObject obj, PetCompanion pet)
	{
		Transform trans = obj.transform;

		PetPrime pBase = TableManagerCS.instance.PetTable.FindPetBase(pet.idx);

		trans.FindChild("off").gameObject.SetActive(false);
		trans.FindChild("Check").gameObject.SetActive(false);
		trans.FindChild("un").gameObject.SetActive(false);
		trans.FindChild("photo").GetComponent<UITexture>().mainTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, pBase.g_index);
		
		UISprite sprite1 = trans.FindChild("star/Star").GetComponent<UISprite>();
		sprite1.spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Pet, pet.maxlv, pBase.grade);
		sprite1.MakePixelPerfect();

		UISprite colorPanel1 = trans.FindChild("iconback").GetComponent<UISprite>();
		colorPanel1.color = DefineClass.getPetBackColor(pBase.grade);

		//! 펫 레벨
		trans.FindChild("Lv").gameObject.SetActive(true);
		trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, pet.lv);

		//! + 성장표시
		if (pet.entStep == 0)
		{
			trans.FindChild("Strong").gameObject.SetActive(false);
		}
		else
		{
			trans.FindChild("Strong").gameObject.SetActive(true);
			trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+{0}", pet.entStep);
		}

	}
#endregion

	/// <summary>
	/// 히어로 탭으로 설정
	/// </summary>
	public void SelectHeroTab()
	{
		SettingTab(TabType.HERO);
	}

	/// <summary>
	/// 펫 탭으로 설정
	/// </summary>
	public void SelectPetTab()
	{
		SettingTab(TabType.PET);
	}

	/// <summary>
	/// 탭 설정 함수
	/// 같은탭 선택에 예외
	/// </summary>
	/// <param name="_type">설정할 탭 타입</param>
	private void SettingTab(TabType _type, bool _force = false)
	{
		// Clicking the active tab again does nothing unless _force is set. Init needs _force
		// because CurrentTabType already starts as HERO, and an unforced call would skip all
		// positioning.
		if (CurrentTabType == _type && _force == false)
			return;

		// The hidden grid is not disabled but moved to local z 10000. The shown grid returns to
		// GridBasePos, the hero grid's starting position, which both grids share.
		CurrentTabType = _type;

		//! 보유영웅 루트 오브젝트		
		BottomHeroGrid.transform.localPosition = (_type == TabType.HERO) ? GridBasePos : new Vector3(0, 0, 10000);
		HeroBtnOn.SetActive(_type == TabType.HERO);
		HeroBtnOff.SetActive(_type != TabType.HERO);
		// The empty-list label shows only on its own tab, and only when that list had no entries.
		NoHeroLabel.SetActive(_type == TabType.HERO && bNoHaveHero == true);

		//! 보유펫 루트 오브젝트
		BottomPetGrid.transform.localPosition = (_type == TabType.PET) ? GridBasePos : new Vector3(0, 0, 10000);
		PetBtnOn.SetActive(_type == TabType.PET);
		PetBtnOff.SetActive(_type != TabType.PET);
		NoPetLabel.SetActive(_type == TabType.PET && bNoHavePet == true);
	}

	/// <summary>
	/// 차원 던전 시작
	/// </summary>
	public void DimensionDungeonStart()
	{
		//! 출전 인원의 갯수가 없다면
		int nSetCount = 0;
		// Counts empty slots; when every slot is empty a popup stops the start. For example, with
		// 5 slots and none filled, nSetCount reaches 5.
		for (int i = 0; i < teamSlot.Length; ++i)
		{
			if (teamSlot[i] == null)
				++nSetCount;
		}
		if (nSetCount >= teamSlot.Length)
		{
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("specialDungeon", 80), null, null, new Vector3(), 3.0f, -1);
			return;
		}

		//! 영웅을 기본적으로 한명 이상 포함해야 한다.
		if (teamSlot[0] == null)
		{
			// Slot 0 is the leader slot. The select handler and the auto builder fill it first,
			// but releasing a slot by hand can leave it empty while later slots stay filled.
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("specialDungeon", 82), null, null, new Vector3(), 3.0f, -1);
			return;
		}

		int remainCost = 0;

		int GroupIdx = ManagerCS.instance.SelectVortexgIdx;
		int LevelIdx = ManagerCS.instance.SelectVortexlIdx;

		ServerCommon.DataTables.VortexDungeonTable.LevelInfo LevelData = TableManagerCS.instance.VortexDungeonTable.GetLevelInfo(GroupIdx, LevelIdx);

		// needKey from the level row is compared with RefTimer.CurrentPlay. When the current
		// amount is lower, a key purchase popup is offered instead of starting.
		remainCost = LevelData.needKey;

		//! 구매 정보 가져오기
		if (_uiController._FinaceObject.RefTimer.CurrentPlay < remainCost)
		{
			ServerCommon.DataTables.DirectBuyTable.BuyKeyInfo buyInfo = TableManagerCS.instance.DirectBuyTable.buykey.Find(row => row.initcnt == _uiController.GetEnterLobby.nextbuykeyinfo.buycnt);
			if (buyInfo == null)
				buyInfo = TableManagerCS.instance.DirectBuyTable.buykey[TableManagerCS.instance.DirectBuyTable.buykey.Count - 1];
			int nKeys = buyInfo.keys;
			int nDefDia = buyInfo.defalutdia;
			int nSpendDia = buyInfo.spenddia;
			
			// Once the buy count reaches the table row count the last price tier is quoted, with
			// no default-price figure. When no row matches the current count, the last row is used.
			if (_uiController.GetEnterLobby.nextbuykeyinfo.buycnt >=
				TableManagerCS.instance.DirectBuyTable.buykey.Count)
			{
				string notice = SSLocalization.Format("battleReady", 86, nKeys, nSpendDia);

				/* 일일 구매 가능 수량 status 10206 */
				ProtocolDailyActiveLimitContext status10206 = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter);
				// The daily purchase count line is appended only when a limit record exists.
				if (status10206 != null)
				{
					notice += "\n" + SSLocalization.Format("mainlobby", 638, status10206.cur, status10206.max);
				}

				// Choosing OK calls BuyKeyDlg. Either way the start attempt ends here, and the
				// player must press start again after buying.
				PopupManager.instance.MakePopup(PopupType.OKCLR, notice, new delegatePopupMessage(BuyKeyDlg), null, new Vector3(), 3.0f, -1);
			}
			else
			{
				string notice = SSLocalization.Format("battleReady", 84, nKeys, nDefDia, nSpendDia);
																				  
				/* 일일 구매 가능 수량 status 10206 */
				ProtocolDailyActiveLimitContext status10206 = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter);
				if (status10206 != null)
				{
					notice += "\n" + SSLocalization.Format("mainlobby", 638, status10206.cur, status10206.max);
				}

				PopupManager.instance.MakePopup(PopupType.OKCLR, notice, new delegatePopupMessage(BuyKeyDlg), null, new Vector3(), 3.0f, -1);
			}
			return;
		}

		//! 티켓이 부족.
		curTicket = ManagerCS.instance.VortexRemainEnterCount;

		// Remaining entries are checked only after the key check; zero or fewer block the start
		// with a popup.
		if (curTicket <= 0)
		{			
			PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("specialDungeon", 66), null, null, new Vector3(), 3.0f, -1);
			return;
		}

		int GIdx = ManagerCS.instance.SelectVortexgIdx;
		
		//! 가방 용량부족
		ServerCommon.DataTables.VortexDungeonTable.GroupInfo gInfo = TableManagerCS.instance.VortexDungeonTable.groupList.Find(row => row.gIdx == GIdx);
		// An unknown group stops silently, without a popup.
		if (gInfo == null)
		{
			return;
		}

		// The group's reward type selects which inventory must have room. Each full case offers to
		// go manage that inventory or to start anyway through DimensionRealStart.
		if (gInfo.getRewardtype == 1)   // 영웅
		{
			if (_uiController.GetHeroList.heroes.Count >= _uiController.GetHeroList.heroMaxCapacity)
			{
				PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR,
														 SSLocalization.Get("battleReady", 37),
														 SSLocalization.Get("battleReady", 118),
														 SSLocalization.Get("battleReady", 60),
														 () => { TeamManagementBtn(); }, () => { DimensionRealStart(); });
				return;
			}
		}
		else if (gInfo.getRewardtype == 2)   // 장비
		{
			// Items need a margin of two: with itemMaxCapacity 100, the warning appears from 98
			// items.
			if (_uiController.GetEnterLobby.items.Count >= _uiController.GetEnterLobby.itemMaxCapacity - 2)
			{
				PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR,
														 SSLocalization.Get("battleReady", 38),
														 SSLocalization.Get("battleReady", 117),
														 SSLocalization.Get("battleReady", 60),
														 () => { EquipBtn(); }, () => { DimensionRealStart(); });
				return;
			}
		}
		else if (gInfo.getRewardtype == 23) // 룬
		{
			if (ManagerCS.instance.GetRuneInventoryCount() >= _uiController.GetEnterLobby.runeMaxCapacity)
			{
				PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR,
														 SSLocalization.Get("battleReady", 82),
														 SSLocalization.Get("battleReady", 117),
														 SSLocalization.Get("battleReady", 60),
														 () => { EquipBtn(); }, () => { DimensionRealStart(); });
				return;
			}
		}
		else if (gInfo.getRewardtype == 39)   // 펫
		{
			if (_uiController.GetEnterLobby.petList.Count >= _uiController.GetEnterLobby.petMaxCapacity)
			{
				PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR,
														 SSLocalization.Get("battleReady", 126),
														 SSLocalization.Get("battleReady", 118),
														 SSLocalization.Get("battleReady", 60),
														 () => { TeamManagementBtn(); }, () => { DimensionRealStart(); });
				return;
			}
		}
		else if (gInfo.getRewardtype == 42)   // 보석
		{
			if (_uiController.GetEnterLobby.jewellist.Count >= _uiController.GetEnterLobby.jewelMaxCapacity)
			{
				PopupManager.instance.MakeOkButtonTriple(PopupType.OKCLR,
														 SSLocalization.Get("battleReady", 133),
														 SSLocalization.Get("battleReady", 117),
														 SSLocalization.Get("battleReady", 60),
														 () => { EquipBtn(); }, () => { DimensionRealStart(); });
				return;
			}
		}

		// Reached only when no capacity warning applied.
		DimensionRealStart();
	}

	/// <summary>
	/// Also the manage choice in the hero and pet capacity popups.
	/// </summary>
	public void TeamManagementBtn()
	{
		_uiController.ChangeUI2(UIState.TeamManagement);
	}

	public void EquipBtn()
	{
		_uiController.ChangeUI2(UIState.EquipEX);
	}

	/// <summary>
	/// Sends the start request. The packet holds, in order, 0, the group index, the level index,
	/// one team node per slot, and zero or one pet node.
	/// </summary>
	private void DimensionRealStart()
	{
		//! 던전 시작.
		packet.Clear();
		packet.Add(0);
		packet.Add((int)ManagerCS.instance.SelectVortexgIdx);
		packet.Add(ManagerCS.instance.SelectVortexlIdx);
		
		var teamSlotList = new List<TeamSquadParameter.TeamNode>();
		for (int i = 0; i < teamSlot.Length; i++)
		{
			var slot = new TeamSquadParameter.TeamNode();
			// Slot numbers are 1-based. An empty slot still gets a node, with hsidx left at its
			// default, so the list length always equals teamSlot.Length.
			slot.slotidx = i + 1;
			if (teamSlot[i] != null)
			{
				slot.hsidx = teamSlot[i].manidx;
			}

			teamSlotList.Add(slot);
		}

		var petSlotList = new List<TeamSquadParameter.TeamNode>();
		if (petSlot != null)
		{
			var slot = new TeamSquadParameter.TeamNode();
			slot.hsidx = petSlot.manidx;
			slot.slotidx = 1;
			petSlotList.Add(slot);
		}

		packet.Add(teamSlotList);
		packet.Add(petSlotList);

		NetworkCS.instance.Connect(PacketType.VortexDungeon_StartGameRequestParameter, packet, RevDelegate, false);
		// Waits in a coroutine for the reply that RevDelegate stores.
		StartCoroutine(NetworkRev(PacketType.VortexDungeon_StartGameRequestParameter));
	}

	/// <summary>
	/// 영웅 자동 설정 이벤트
	/// 1. 전체 영웅 능력치 상위 설정
	/// 2. 중복 제거
	/// 3. 서포터 타입 영웅을 2번째로 이동, 없을 시 아무나
	/// 4. 나머지 순서대로 입력
	/// 5. 리더가 서포터일 경우 강제 제거할 서포터보다 낮은 값의 능력치 영웅이 있는 지 확인, 있으면 그 영웅 제거
	/// </summary>
	void SelectAutoTeamSettingBtn()
	{
		// Rebuilds the team from scratch: every slot and every grid overlay is cleared first, so
		// the new team does not mix with the old one.
		if (retentionHeroList.Count <= 0)
		{
			return;
		}
		List<AutoTeamAbil> tmpHeroList = new List<AutoTeamAbil>();
		for (int i = 0; i < TeamList.Length;i++ )
		{
			TeamList[i].transform.FindChild("off").gameObject.SetActive(true);
			teamSlot[i] = null;
		}

		for (int i = 0; i < BottomHeroGrid.transform.childCount; ++i)
		{
			GameObject retentionItem = BottomHeroGrid.GetChild(i).gameObject;
			retentionItem.transform.FindChild("Check").gameObject.SetActive(false);
			retentionItem.transform.FindChild("un").gameObject.SetActive(false);
		}
		
		
		for(int i = 0; i < retentionHeroList.Count;i++)
		{
			// One score record per eligible owned hero, duplicate copies of one idx included.
			tmpHeroList.Add(GetTotalHeroStatScore(retentionHeroList[i]));
		}

		// Highest statScore first, ties broken by idx then manidx, so the strongest single
		// instance becomes leader.
		tmpHeroList.Sort((a, b) =>
						 {
							 if (a.statScore != b.statScore)
								 return -a.statScore.CompareTo(b.statScore);
							 if (a.idx != b.idx)
								 return a.idx.CompareTo(b.idx);
							 return a.manidx.CompareTo(b.manidx);
						 });

		AutoTeamAbil leader = tmpHeroList[0];

		teamSlot[0] = retentionHeroList.Find(row => row.manidx == leader.manidx);
		tmpHeroList.Remove(leader);

		// Other copies of the leader's idx are dropped: first set to null, then removed back to
		// front so the remaining indexes stay valid.
		for (int j = 0; j < tmpHeroList.Count;j++ )
		{
			if(leader.idx == tmpHeroList[j].idx)
			{
				tmpHeroList[j] = null;
			}	
		}
		for (int k = tmpHeroList.Count - 1; k >= 0; k--)
		{
			if (tmpHeroList[k] == null)
			{
				tmpHeroList.Remove(tmpHeroList[k]);
			}
		}

		// Only copies of the leader existed, so the team is the leader alone in slot 0.
		if(tmpHeroList.Count <= 0)
		{
			TeamList[0].transform.FindChild("off").gameObject.SetActive(false);
			SetSettingHeroIcon(TeamList[0], teamSlot[0]);
			OnRepeatHeroSet(teamSlot[0]);
			for (int k = 0; k < BottomHeroGrid.transform.childCount; ++k)
			{
				GameObject retentionItem = BottomHeroGrid.GetChild(k).gameObject;
				if(int.Parse(retentionItem.name) == teamSlot[0].manidx)
				{
					retentionItem.transform.FindChild("Check").gameObject.SetActive(true);
				}
			}
			saveData.teamSlot = teamSlot;
			SaveDimensionDungeonReadyData();
			return;
		}
		
		// Groups entries by idx, with the highest supportScore first in each group, so the pass
		// below keeps one best-support instance per hero kind.
		tmpHeroList.Sort((a, b) =>
						 {
							 if (a.idx != b.idx)
								 return a.idx.CompareTo(b.idx);
							 if (a.supportScore == b.supportScore)
								 return 1;
							 return -a.supportScore.CompareTo(b.supportScore);
						 });

		// Each entry whose idx equals the last kept one is nulled; an idx order of 4, 4, 7 keeps
		// the first 4 and the 7.
		int heroidx = tmpHeroList[0].idx;

		for (int j = 1; j < tmpHeroList.Count; j++)
		{
			if (tmpHeroList[j] != null)
			{
				if (heroidx == tmpHeroList[j].idx)
				{
					tmpHeroList[j] = null;
				}
				else
				{
					heroidx = tmpHeroList[j].idx;
				}	
			}
			
		}

		for (int k = tmpHeroList.Count - 1; k >= 0; k--)
		{
			if (tmpHeroList[k] == null)
			{
				tmpHeroList.Remove(tmpHeroList[k]);
			}
		}
	
		// The remaining unique heroes are ranked by supportScore, highest first.
		tmpHeroList.Sort((a, b) =>
						 {
							 if (a.supportScore == b.supportScore)
								 return 1;
							 return -a.supportScore.CompareTo(b.supportScore);
						 });

		// Slots from 1 up to, but not including, the last are filled in support order; with five
		// slots that is slots 1, 2 and 3.
		int teamSlotCnt = 1;

		for (int i = 0; i < tmpHeroList.Count; i++ )
		{
			if(teamSlotCnt < teamSlot.Length - 1 && tmpHeroList[i] != null)
			{
				teamSlot[teamSlotCnt] = retentionHeroList.Find(row => row.manidx == tmpHeroList[i].manidx);
				tmpHeroList[i] = null;
				teamSlotCnt++;
			}
		}

		// The next slot (index 4 when slots 1 to 3 filled) goes to the next ranked hero if the
		// leader's role is sup. Otherwise it goes to the best-ranked remaining sup hero, or
		// failing that the next ranked one. When no candidates are left, every entry is already
		// null and nothing is added.
		if (leader.roleType == HeroCombatRoleType.sup)
		{
			for (int i = 0; i < tmpHeroList.Count; i++)
			{
				if (tmpHeroList[i] != null)
				{
					teamSlot[teamSlotCnt] = retentionHeroList.Find(row => row.manidx == tmpHeroList[i].manidx);
					tmpHeroList[i] = null;
					break;
				}
			}
		}
		else
		{
			bool isSupporter = false;
			for (int i = 0; i < tmpHeroList.Count; i++)
			{
				if (tmpHeroList[i] != null && tmpHeroList[i].roleType == HeroCombatRoleType.sup)
				{
					teamSlot[teamSlotCnt] = retentionHeroList.Find(row => row.manidx == tmpHeroList[i].manidx);
					tmpHeroList[i] = null;
					isSupporter = true;
					break;
				}
			}
			if (isSupporter == false)
			{
				for (int i = 0; i < tmpHeroList.Count; i++)
				{
					if (tmpHeroList[i] != null)
					{
						teamSlot[teamSlotCnt] = retentionHeroList.Find(row => row.manidx == tmpHeroList[i].manidx);
						tmpHeroList[i] = null;
						break;
					}
				}
			}
		}
		tmpHeroList.Clear();
		
		// Redraws each filled slot, greys the other copies of each placed hero and checks its grid
		// icon.
		for (int i = 0; i < TeamList.Length; i++)
		{
			if (teamSlot[i] != null)
			{
				TeamList[i].transform.FindChild("off").gameObject.SetActive(false);
				SetSettingHeroIcon(TeamList[i], teamSlot[i]);
				OnRepeatHeroSet(teamSlot[i]);
				for (int j = 0; j < BottomHeroGrid.transform.childCount; ++j)
				{
					GameObject retentionItem = BottomHeroGrid.GetChild(j).gameObject;
					if (int.Parse(retentionItem.name) == teamSlot[i].manidx)
					{
						retentionItem.transform.FindChild("Check").gameObject.SetActive(true);
					}
				}
			}
		}

		saveData.teamSlot = teamSlot;

		SaveDimensionDungeonReadyData();
		// The grid is re-sorted once using the same order as InitRetentionHeroUI, now with the new
		// saveData. Sorting is then set back to None, so later Reposition calls keep this order.
		BottomHeroGrid.sorting = UIGrid.Sorting.Custom;
		BottomHeroGrid.onCustomSort = (a, b) =>
		{
			long a_id = long.Parse(a.name);
			long b_id = long.Parse(b.name);
			// Icons are resolved through GetHeroList by the manidx in their names.
			HeroCompanion heroA = SearchHSIdx(a_id);
			HeroCompanion heroB = SearchHSIdx(b_id);
			bool aSlot = false;
			bool bSlot = false;

			int a_saveOrder = -1;
			int b_saveOrder = -1;

			int a_grade = TableManagerCS.instance.HeroTable.GetGrade(heroA.idx);
			int b_grade = TableManagerCS.instance.HeroTable.GetGrade(heroB.idx);

			for (int i = 0; i < saveData.teamSlot.Length; ++i)
			{
				if (saveData.teamSlot[i] != null)
				{
					if (saveData.teamSlot[i].manidx.Equals(a_id))
					{
						aSlot = true;
						a_saveOrder = i;
					}

					if (saveData.teamSlot[i].manidx.Equals(b_id))
					{
						bSlot = true;
						b_saveOrder = i;
					}
				}
			}

			if (aSlot != bSlot)
				return -aSlot.CompareTo(bSlot);
			if (a_saveOrder != b_saveOrder)
				return a_saveOrder.CompareTo(b_saveOrder);
			if (a_grade != b_grade)
				return -a_grade.CompareTo(b_grade);
			if (heroA.lv != heroB.lv)
				return -heroA.lv.CompareTo(heroB.lv);
			if (heroA.entStep != heroB.entStep)
				return -heroA.entStep.CompareTo(heroB.entStep);
			if (heroA.idx != heroB.idx)
				return heroA.idx.CompareTo(heroB.idx);
			return heroA.manidx.CompareTo(heroB.manidx);
		};
		BottomHeroGrid.Reposition();
		BottomHeroGrid.sorting = UIGrid.Sorting.None;
	}

	/// <summary>
	/// Scores one hero for the auto builder. It gathers month-of-hero and guild buff inputs, lets
	/// HeroTable.GetAbilityEx fill the ability objects, then sums attack, defence and HP from the
	/// DB buff and equipment-set parts.
	/// </summary>
	AutoTeamAbil GetTotalHeroStatScore(HeroCompanion hero)
	{
		AutoTeamAbil returnData = new AutoTeamAbil();

		CombatUnitAbilities caBuffFromDB = new CombatUnitAbilities();
		CombatUnitAbilities caEquipSet = new CombatUnitAbilities();
		TeamBuffInfo teamBuff = new TeamBuffInfo();	//! 팀 버프 합산치 
		RoleTypeBuffInfo roleBuff = new RoleTypeBuffInfo();	//! 자신의 타입 버프
		CombatUnitAbilityMods monthOfHero = new CombatUnitAbilityMods();
		//! 영웅 월 이벤트 정보 저장
		CombatUnitAbilities monthOfHero_cuabilityNum = new CombatUnitAbilities();
		CombatUnitAbilities monthOfHero_cuabilityRate = new CombatUnitAbilities();
		SupportPassiveBuff supportPassive = new SupportPassiveBuff();
		CombatUnitAbilities caEventGuildRate = new CombatUnitAbilities();
		CombatUnitAbilityMods modEventGuildRate = new CombatUnitAbilityMods();


		// Month-of-hero modifiers apply only when this hero's idx is in the event list.
		if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
		{
			for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
			{
				if (hero.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
				{
					monthOfHero = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;

					if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
					{
						monthOfHero_cuabilityRate = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
					}
				}
			}
		}

		HeroCombatRoleType roleType = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx).HEROTYPE;

		GuildBuffProcessor buff = null;

		//! 길드 보정 시작
		for (int j = 0; j < _uiController.GetEnterLobby.activatedguildbuffList.Count; j++)
		{
			// Every activated guild buff whose processor matches the hero's role adds its cua and
			// mod into the guild totals passed on below.
			buff = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(
				_uiController.GetEnterLobby.activatedguildbuffList[j].buffidx, 
				_uiController.GetEnterLobby.activatedguildbuffList[j].bufflv).processor;

			if (buff != null && buff.IsMatch(roleType))
			{
				if (buff.cua != null)
				{
					caEventGuildRate.Add(buff.cua);
				}

				if (buff.mod != null)
				{
					modEventGuildRate.Add(buff.mod);
				}
			}
		}

		//! 히어로 보유 능력치 반환용 테이블 함수, 여러 데이터 수렴함
		CombatUnitAbilities tmpOutFinalAbility = new CombatUnitAbilities();
		CombatUnitAbilityMods tmpModForDev = new CombatUnitAbilityMods();
		CombatUnitAbilities tmpRateForDev = new CombatUnitAbilities();

		// The empty objects passed in are filled by GetAbilityEx; only caBuffFromDB and caEquipSet
		// are read afterwards.
		TableManagerCS.instance.HeroTable.GetAbilityEx(
			hero,
			caBuffFromDB,
			caEquipSet,
			teamBuff,
			monthOfHero,
			monthOfHero_cuabilityRate,
			caEventGuildRate,
			modEventGuildRate,
			tmpOutFinalAbility,
			tmpModForDev,
			tmpRateForDev,
			TableManagerCS.instance.EquipItemTable,
			TableManagerCS.instance.SetItemTable,
			TableManagerCS.instance.JewelTable,
			_uiController.GetEnterLobby.runes,
			monthOfHero_cuabilityNum,
			supportPassive,
			_uiController.GetEnterLobby.costumeList,
			null,
			null,
			null,
			null,
			0);
		//! 이 이상의 코드는 조작 금지

		int attack = caBuffFromDB.atkPW + caEquipSet.atkPW;
		int defence = caBuffFromDB.defPW + caEquipSet.defPW;
		int hp = caBuffFromDB.maxHp + caEquipSet.maxHp;
		// For example, atk 700 + def 300 + HP 3000 gives a statScore of 4000.
		int totalStat = attack + defence + hp;

		SupportPassiveBuff supportCoefficient = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(hero.idx);
		// Integer arithmetic with the hero's support coefficients. Atk 700, def 300 and HP 3000
		// with coefficients 1, 2 and 3 give 700/7 + 600 + 9000/30 = 100 + 600 + 300 = 1000.
		int supportStat = (attack * supportCoefficient.IncRateAtkPow) / 7 + (defence * supportCoefficient.IncRateDefPow) + (hp * supportCoefficient.IncRateMaxHP) / 30;

		returnData.manidx = hero.manidx;
		returnData.idx = hero.idx;
		returnData.statScore = totalStat;
		returnData.supportScore = supportStat;
		returnData.roleType = roleType;
		
		return returnData;
	}

	/// <summary>
	/// The key combines the login index, the account index and the group index, so each account
	/// keeps one saved team per group.
	/// </summary>
	private void SaveDimensionDungeonReadyData()
	{
		string myKey = "_DimensionDungeonReady_" + ApplicationData.loginIndex + "_" +
			ManagerCS.instance.UserData.accidx + "_" + ManagerCS.instance.SelectVortexgIdx;
		// The whole saveData, hero slots and pet slot together, is rewritten as JSON on each save.
		string json = JsonConvert.SerializeObject(saveData);
		PlayerPrefs.SetString(myKey, json);
	}

	/// <summary>
	/// 데이터를 불러온 후 정렬된 리스트에 접근할 때 선택지가 달라지는 버그가 있어 수정함
	/// find로 클래스 참조
	/// </summary>
	private void LoadDimensionDungeonReadyData()
	{
		string myKey = "_DimensionDungeonReady_" + ApplicationData.loginIndex + "_" +
			ManagerCS.instance.UserData.accidx + "_" + ManagerCS.instance.SelectVortexgIdx;
		string json = PlayerPrefs.GetString(myKey);
		// When nothing deserializes, a new empty saveData is used and the slots stay as Start left
		// them.
		saveData = JsonConvert.DeserializeObject<DimensionDungeonReadySaveData>(json);

		if(saveData == null)
		{
			saveData = new DimensionDungeonReadySaveData();
			return;
		}

		//! 영웅은 중복된 인덱스가 많으므로 고유값을 통해 찾아야 편하다.
		for (int i = 0; i < saveData.teamSlot.Length; ++i)
		{
			// Slots are restored index for index. A saved hero stays only if its idx is still
			// allowed and an owned hero with the same manidx exists; otherwise the slot is left
			// null.
			teamSlot[i] = null;
			if(saveData.teamSlot[i] != null)
			{
				//! 출전 설정을 저장하고 출전 조건이 바뀌어 선택할 수 없다면 슬롯에서 제거한다. 
				if(availableHeroList.Find(row => row.heroIdx == saveData.teamSlot[i].idx) != null)
				{
					// Matching on manidx among all copies of that idx restores the exact saved
					// instance, not just any hero of that kind.
					List<HeroCompanion> result = _uiController.GetEnterLobby.heroes.FindAll(row => row.idx == saveData.teamSlot[i].idx);
					for(int j = 0; j < result.Count; ++j)
					{
						if (result[j] != null && result[j].manidx == saveData.teamSlot[i].manidx)
						{
							teamSlot[i] = result[j];

							break;
						}
					}
				}
			}
		}

		//! 팻이 설정되어 있다면
		if(saveData.petSlot != null)
		{
			// The pet is restored only when an owned pet with the saved idx and manidx remains;
			// otherwise petSlot stays null.
			List<PetCompanion> result = _uiController.GetEnterLobby.petList.FindAll(row => row.idx == saveData.petSlot.idx);

			for(int i = 0; i < result.Count; ++i)
			{
				if(result[i] != null && result[i].manidx == saveData.petSlot.manidx)
				{
					petSlot = result[i];

					break;
				}
			}
		}
	}

	/// <summary>
	/// 오브시안 입장티케 구매
	/// </summary>
	private void BuyKeyDlg()
	{
		// Buys keys with no parameters; NetworkRev applies the reply to finance and to the next
		// price tier.
		packet.Clear();

		NetworkCS.instance.Connect(PacketType.DirectBuyKeyRequestParameter, null, RevDelegate, false);
		StartCoroutine(NetworkRev(PacketType.DirectBuyKeyRequestParameter));
	}

	/// <summary>
	/// 차원던전 스테이지 테이블 인덱스 계산 함수
	/// </summary>
	/// <param name="area">차원던전 단계</param>
	/// <param name="stage">던전 내 스테이지</param>
	/// <returns></returns>
	private int CalcDimensionStageNumber(int area, int stage)
	{
		// For example, area 3, stage 5 gives 5 + 12 * 2 = 29.
		stage += 12 * (area - 1);
		return stage;
	}

	private HeroCompanion SearchHSIdx(long hsidx)
	{
		// Searches GetHeroList rather than the lobby hero list the grid was built from, and
		// returns null when no hero has that manidx.
		return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
	}

	private PetCompanion SearchPetIdx(long petidx)
	{
		// Looks up an owned pet by manidx and returns null when none matches.
		return _uiController.GetEnterLobby.petList.Find(row => row.manidx == petidx);
	}

	private void RevDelegate(ref string param)
	{
		// Callback for NetworkCS.Connect; storing a non-null string ends the wait in NetworkRev.
		revParam = param;
	}

	private IEnumerator NetworkRev(PacketType pType)
	{
		// Yields one frame at a time until the reply arrives, with no timeout.
		do
		{
			yield return null;
		}
		while (revParam == null);

		// Results are parsed only when CheckNetworkError returns true, but revParam is reset at
		// the end in either case.
		if (NetworkCS.CheckNetworkError() == true)
		{
			switch (pType)
			{
			case PacketType.VortexDungeon_StartGameRequestParameter:
				{
					VortexDungeon_StartGameResultParameter res = JsonConvert.DeserializeObject<VortexDungeon_StartGameResultParameter>(revParam);

					ManagerCS.instance.dticket = res.dticket;
					ManagerCS.instance.clrcode = res.clrcode;

					ManagerCS.instance.Recv_DimensionDungeonInfo(res);
					ManagerCS.instance.Recv_DimensionPlayerDataInfo(res);
					ManagerCS.instance.Recv_DimensionPetDataInfo(res);
					ManagerCS.instance.Recv_DimensionDataInfo(res);

					// The in-game state is built from the result before the scene load starts.
					ManagerCS.instance.InitInGameSetting(GAME_TYPE.DIMENSIONDUNGEON_GAME_TYPE);

					ManagerCS.instance.bUsedHeroExpPotion = false;
					ManagerCS.instance.bUsedPlayerExpPotion = false;

					if (res.playerbufflist.Count > 0)
					{
						// The two potion flags are set by the presence of buff entries with value
						// 1 and value 2 in the result.
						ManagerCS.instance.bUsedHeroExpPotion = (res.playerbufflist.Find(row => row.value == 1) != null) ? true : false;
						ManagerCS.instance.bUsedPlayerExpPotion = (res.playerbufflist.Find(row => row.value == 2) != null) ? true : false;
					}

					// Auto goblin mode is on for any stored value except "False", which is also
					// the default when nothing is stored.
					ManagerCS.instance.IsAutoGoblinMode = (PlayerPrefs.GetString("InGameGoblinTarget", "False").Equals("False")) == false;

					// Loads the first scene listed in SceneInfo_List.
					StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName));
				}
				break;

			case PacketType.DirectBuyKeyRequestParameter:
				{
					DirectBuyKeyResultParameter res = JsonConvert.DeserializeObject<DirectBuyKeyResultParameter>(revParam);
					// Next purchase info and finance are replaced, so the next key check uses the
					// new price tier and balance.
					_uiController.GetEnterLobby.nextbuykeyinfo = res.nextbuyinfo;

					NetworkCS.ReceivedFinaceTimer = DateTime.Now;
					_uiController.GetEnterLobby.finance = res.finance;
					_uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(res.finance);

					//! 제한된 횟수에 도달했을 경우 버튼을 막아 버린다.
					ManagerCS.instance.UpdateActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter, res.limit);
				}
				break;

			default:
				break;
			}
		}

		revParam = null;
	}

	public void SelectEscapeBtn()
	{
		// Escape does nothing while any tutorial runs, and it only clears the chat flag when chat
		// had claimed the press.
		if (TutorialManager.instance.CurrentTutorial != TutorialID.None) return;

		if (_uiController != null && _uiController.GetChatUIEscapeFlag())
		{
			_uiController.SetChatUIEscapeFlag(false);
			return;
		}

		SelectBackBtn();
	}

	IEnumerator SetBackBtn()
	{
		// Waits one frame, then replaces every handler on the shared back button with
		// SelectBackBtn.
		yield return null;
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
	}

	public void SelectBackBtn()
	{
		PopupManager.instance.RemoveSmallPops();

		// When the top of PreState is the default UIState, the screen goes to the dungeon lobby
		// instead of popping.
		if (_uiController.PreState.Peek() == default(UIState))
		{
			_uiController.ChangeUI2(UIState.VortexDungeonLobby, true);
			return;
		}

		_uiController.PopUI();
	}

	/// <summary>
	/// Alternate setup for continent areas. It runs the same steps in the same order as Init, but
	/// with the continent title and the area-based hero list.
	/// </summary>
	private void InitContinentDimension()
	{
		InitContinentDimensionUI();

		InitContinentDimensionAvailableHeroUI();

		LoadDimensionDungeonReadyData();

		InitRetentionHeroUI();
		InitSettingHeroUI();

		InitRetentionPetUI();
		InitSettingPetUI();

		SettingTab(TabType.HERO, true);
		InitAutoSettingUI();

		StartCoroutine(SetBackBtn());
	}

	private void InitContinentDimensionUI()
	{
		// The title key depends on which of the four enum areas matches, and the subtitle shows
		// the area and local stage: an area value of 2 with local stage 5 shows "[b]2-5". Any
		// other area leaves the title unchanged.
		int area = ManagerCS.instance.GetDimensionArea(true);
		switch ((eContinentArea)area)
		{
			case eContinentArea.AREA1:
				gameObject.GetComponent<TopUI>().SetTitle(SSLocalization.Get("Map", 81),
					string.Format("[b]{0}-{1}", area, ManagerCS.instance.GetDimensionLocalStageIdx()));
				break;
			case eContinentArea.AREA2:
				gameObject.GetComponent<TopUI>().SetTitle(SSLocalization.Get("Map", 82),
					string.Format("[b]{0}-{1}", area, ManagerCS.instance.GetDimensionLocalStageIdx()));
				break;
			case eContinentArea.AREA3:
				gameObject.GetComponent<TopUI>().SetTitle(SSLocalization.Get("Map", 83),
					string.Format("[b]{0}-{1}", area, ManagerCS.instance.GetDimensionLocalStageIdx()));
				break;
			case eContinentArea.AREA4:
				gameObject.GetComponent<TopUI>().SetTitle(SSLocalization.Get("Map", 84),
					string.Format("[b]{0}-{1}", area, ManagerCS.instance.GetDimensionLocalStageIdx()));
				break;
			default:
				break;
		}
		
		// The key cost comes from the level row matching SelectDimensionStageIdx and is shown
		// negated, as in InitDimensionUI.
		ServerCommon.DataTables.VortexDungeonTable.LevelInfo info = TableManagerCS.instance.VortexDungeonTable.levelList.Find(row => row.lIdx == ManagerCS.instance.SelectDimensionStageIdx);		
		UseKeyTicketLabel.text = (info.needKey * -1).ToString();

		GridBasePos = BottomHeroGrid.transform.localPosition;

		//! 탭 초기화는 영웅 탭 부터
		CurrentTabType = TabType.HERO;
	}

	/// <summary>
	/// 대륙 월드 던전 스테이지 테이블 인덱스 계산 함수
	/// </summary>
	/// <param name="area">월드 서브 지역</param>
	/// <param name="stage">해당 영역 내 스테이지</param>
	/// <returns></returns>
	private int CalcContinentWorldDimensionStageNumber(int area, int stage)
	{
		// For example, area 2, stage 3 gives 3 + 72 + 10 * 1 = 85.
		stage += 12 * 6;					// 기존 대륙 영역 스테이지 수
		area -= 1;
		stage += 10 * area;    // 한 영역당 10개의 스테이지로 고정
		return stage;
	}

	private void InitContinentDimensionAvailableHeroUI()
	{
		int area = ManagerCS.instance.GetDimensionArea();
		
		// The label uses the area shifted down by 6, while GetAvailableHeroList below receives the
		// unshifted area.
		area -= 6;		// 차원 던전 영역만 가져온다.
		switch ((eContinentArea)area)
		{
			case eContinentArea.AREA1:
				AvailableTitleLabel.text = SSLocalization.Format("specialDungeon", 181);
				break;
			case eContinentArea.AREA2:
				AvailableTitleLabel.text = SSLocalization.Format("specialDungeon", 182);
				break;
			case eContinentArea.AREA3:
				AvailableTitleLabel.text = SSLocalization.Format("specialDungeon", 183);
				break;
			case eContinentArea.AREA4:
				AvailableTitleLabel.text = SSLocalization.Format("specialDungeon", 184);
				break;
			default:
				break;
		}

		availableHeroList = TableManagerCS.instance.VortexDungeonTable.GetAvailableHeroList((int)ManagerCS.instance.GetDimensionArea());

		for (int i = 0; i < availableHeroList.Count; ++i)
		{
			GameObject obj = NGUITools.AddChild(RightHeroGrid.gameObject, HeroIconObj);
			ServerCommon.DataTables.HeroBases pBase = TableManagerCS.instance.HeroTable.FindHeroBase(availableHeroList[i].heroIdx);
			// Same table-only icons as InitAvailableHeroUI, with no click handler.
			InitHeroIcon(obj, pBase, 0);
		}
	}
}
