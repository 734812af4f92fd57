/*
 * Runs the twist-dungeon squad screen: the player fills five hero slots and one pet slot for one
 * of several numbered teams, sees the leader's stats and skills, and starts a run. Awake builds
 * the slot icons and pet list from the server's dungeon-entry result held by the shared
 * UIController. Hero placement is a two-click exchange: a right-grid click sets State to
 * Pick.Right and shows arrows, then a left-slot click writes the hero into both the icon and that
 * team's settings entry. Network callbacks only store the parsed reply and raise a flag. Update
 * polls those flags each frame and chains the squad save into the start request and scene load.
 * After any squad change CalcAbility reruns, rebuilding the team lists that the stat labels and
 * skill icons read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Pets;
using ServerCommon.DataTables;
using HeroTeamBuff = ServerCommon.HeroTeamBuff;
using SpecialDungeon = ServerCommon.SpecialDungeon;
using Tutorials = ServerCommon.Tutorials;

public class SkewedDungeonSetting : MonoBehaviour
{
    [HideInInspector]
    public UIController _uiController;
    /// <summary>
    /// Right means a hero from the right-hand grid is being held, waiting for the player to click a
    /// left slot.
    /// </summary>
    public enum Pick { None, Right }
    /// <summary>
    /// Set only by SelectRightHeroIcon, and cleared on placement or when either grid tab is chosen.
    /// </summary>
    Pick State = Pick.None;

    [HideInInspector]
    public List<NewIconManage> HeroIconList = new List<NewIconManage>();
    /// <summary>
    /// Filled by SetIcons with one icon per lobby pet; the pet handlers find entries here by pet
    /// manidx.
    /// </summary>
    public List<NewIconManage> PetIconList = new List<NewIconManage>();

    public List<GameObject> TeamSquadPos;
    public List<GameObject> PetSquadPos;

    /// <summary>
    /// One arrow per hero slot, index-aligned with TeamSquadPos and TeamSquad.
    /// </summary>
    public List<GameObject> SelectArrow;
    public GameObject PetSelectArrow;
    public List<GameObject> CategoryBtn;
    public UIGrid ListGrid;
    public UIGrid PetListGrid;
    /// <summary>
    /// Team number counted from 1; Awake uses it as CategoryBtn[SelectTeamIdx - 1] and Update as
    /// settings[SelectTeamIdx - 1].
    /// </summary>
    public int SelectTeamIdx = 1;
    /// <summary>
    /// Icon prefab loaded once in Awake and instanced for every slot and pet-list entry.
    /// </summary>
    private GameObject tIcon = null;
    /// <summary>
    /// Star and name-label positions as saved in the prefab, so a hero-of-the-month upward offset
    /// can be undone when a slot is reused.
    /// </summary>
    private Vector3 vecIconStar = new Vector3();
    private Vector3 vecIconName = new Vector3();

    NewIconManage CurrentSelect;
	/// <summary>
	/// Slot i shows herolist[i] of the current team; null means the slot is empty, and the hero
	/// handlers test this before touching c_state.
	/// </summary>
	public NewIconManage[] TeamSquad = new NewIconManage[5];
    public NewIconManage[] PetSquad = new NewIconManage[1];

    /// <summary>
    /// Manidx of the hero held in Pick.Right, read when a left slot receives it.
    /// </summary>
    long CurrentSelectHeroManidx = 0;

    private bool isBackBtn = false;
    /// <summary>
    /// Written by the squad-save network callback and read in Update on a later frame.
    /// </summary>
    private TwistDungeon_TeamSquadSetupResultParameter TwistDungeon_TeamSquadSetupResult = null;
    /// <summary>
    /// Raised by the save sent from the back button; Update then leaves the screen.
    /// </summary>
    private bool bTwistDungeon_TeamSquadSetup = false;
    /// <summary>
    /// Raised by the save sent from StartBattle; Update then sends the start request.
    /// </summary>
    private bool bTwistDungeon_TeamSquadSetup2 = false;
    /// <summary>
    /// Start reply, read by Update once bTwistDungeon_Start is raised.
    /// </summary>
    private SpecialDungeon.TwistDungeon_StartResultParameter TwistDungeon_StartResult = null;
    private bool bTwistDungeon_Start = false;

    /// <summary>
    /// Countdown rebuilt in Awake from the server's remaining seconds and restarted by UpdateTimer
    /// when it runs out.
    /// </summary>
    public CountRef ResetTimer;
    public UILabel TimerLabel;

    public UILabel KeyLabel;

    /// <summary>
    /// Raised by the key-purchase callback and consumed in BuyKeyReceive on the next Update.
    /// </summary>
    bool bDirectBuyKeyResult = false;
    DirectBuyKeyResultParameter DirectBuyKeyResult = null;

    /// <summary>
    /// Its object name is parsed as the pet slot number, counted from 1.
    /// </summary>
    public GameObject PetIconTrans;

    /// <summary>
    /// Placeholder objects per hero slot, shown while that slot is empty.
    /// </summary>
    public GameObject[] HideIconObject;
    /// <summary>
    /// Placeholder objects per pet slot, shown while that slot is empty.
    /// </summary>
    public GameObject[] HidePetIconObject;

    [HideInInspector]
    public TeamBuffInfo cCurHeroBuffInfo = new TeamBuffInfo();

    [HideInInspector]
    public List<HeroBases> list_CurTeamHeroBases = new List<HeroBases>();
    [HideInInspector]
    public List<HeroCompanion> list_CurTeamHeroCompanion = new List<HeroCompanion>();

    public UILabel AttLabel;
    public UILabel DefLabel;
    public UILabel HPLabel;
    public UILabel AttSpLabel;
    public UILabel DefSpLabel;
    public UILabel HPSpLabel;

    /// <summary>
    /// The current team's herolist, set by SetCurrTeamHeroBase; SetAbility and SetSkillIcon read
    /// slot 1 from it.
    /// </summary>
    public List<TeamSquadParameter.TeamNode> setTeamlist;

    public GameObject SkillObj;
    public GameObject HeroOnObj;
    public GameObject HeroOffObj;
    public GameObject PetOnObj;
    public GameObject PetOffObj;

    public GameObject HeroGridBorad;
    public GameObject PetGridBorad;

    /// <summary>
    /// Right-hand hero grid rebuilt by Init; each cell's button is hooked to SelectRightHeroIcon.
    /// </summary>
    public UIReuseGrid HeroGrid;

    // Use this for initialization
    void Start()
    {
        // The ready-screen tutorial is started only when CheckTutorial does not return true.
        if (TutorialManager.instance.CheckTutorial(Tutorials.TutorialID.TwistDungeon_Ready) == true)
        {

        }
        else
        {
            TutorialManager.instance.StartTutorial(Tutorials.TutorialID.TwistDungeon_Ready);
        }
    }

    void Awake()
    {
        // Find by name returns null when no object is named UIObject, and GetComponent then
        // throws, so the scene must contain it.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        // The key cost is shown with a minus sign as the amount one run spends.
        KeyLabel.text = "-" + GameConstraints.TwistDungeon_SpendPlayingKey;

        tIcon = (GameObject)Resmanager.Load("UI/Icon/New_IconSkewed", "prefab");
        // Saved before any icon is shifted, so later slot refreshes can always restore the prefab
        // layout.
        vecIconStar = tIcon.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition;
        vecIconName = tIcon.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition;

        GameObject icon = null;
        // Reopens on the team last chosen, which SelectCategory stores back into the same result.
        SelectTeamIdx = _uiController.EnterSpecialDungeonModeResult.twistTeamIdx;

        ResetTimer = new CountRef();
        // The countdown starts from the server's remaining seconds; calling UpdateTimer at once
        // fills the label before the first frame draws.
        ResetTimer.Init(System.DateTime.Now, _uiController.EnterSpecialDungeonModeResult.remaintimesec, 0, 1, 0);
        UpdateTimer();

        // Team lookup is by teamidx. The entry must exist and its herolist and petList must have
        // at least as many entries as there are slot positions, or the indexing below throws.
        TeamSquadParameter teams = _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx);

        // Each slot gets its own icon instance whose click goes to SelectLeftHeroIcon with the
        // slot number taken from the parent object's name.
        for (int i = 0; i < TeamSquadPos.Count; ++i)
        {
            icon = NGUITools.AddChild(TeamSquadPos[i], tIcon);
			NewIconManage ni = icon.GetComponent<NewIconManage>();
            icon.AddComponent<UIEventTrigger>();
            icon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectLeftHeroIcon));

            // An hsidx of 0 marks an empty slot.
            if (teams.herolist[i].hsidx != 0)
            {
                // Heroes are matched by manidx. If none is found, the icon is left unset but the
                // placeholder is still hidden below.
                HeroCompanion hero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == teams.herolist[i].hsidx);
                if (hero != null)
                {
                    NewIconManage niH = (NewIconManage)ni;
                    niH.SetHero(hero);
                    // The month line and label positions are reset first, so the upward shift
                    // below is applied to the prefab positions and not added twice.
                    niH.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(false);
                    niH.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = vecIconName;
                    niH.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = vecIconStar;
                    // Heroes already listed in twistheros get the lock sprite; StartBattle refuses
                    // a team containing any of them.
                    if (_uiController.EnterSpecialDungeonModeResult.twistheros.Find(row => row.value == hero.manidx) != null)
                    {
                        niH.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(true);
                    }
                    else
                    {
                        niH.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(false);
                    }
                    TeamSquad[i] = niH;
                    // A hero whose idx is in the hero-of-the-month list has its name and star
                    // raised by 2 units and shows the month line. The loop stops at the first
                    // match.
                    if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
                    {
                        for (int j = 0; j < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; ++j)
                        {
                            if (hero.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[j].value)
                            {
                                niH.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = niH.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition + new Vector3(0, 2f);
                                niH.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = niH.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition + new Vector3(0, 2f);
                                niH.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(true);
                                break;
                            }
                        }
                    }
                }

                HideIconObject[i].SetActive(false);
            }
            else
            {
                ni.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(false);
                HideIconObject[i].SetActive(true);
            }
        }

        // The pet slot mirrors the hero slots, but a click on it releases the pet through
        // ReleasePetIcon instead of opening a pick.
        for (int i = 0; i < PetSquadPos.Count; ++i)
        {
            icon = NGUITools.AddChild(PetSquadPos[i], tIcon);
            NewIconManage nI = icon.GetComponent<NewIconManage>();
            icon.AddComponent<UIEventTrigger>();
            icon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(ReleasePetIcon));
            if (teams.petList[i].hsidx != 0)
            {
                PetCompanion pet = _uiController.GetEnterLobby.petList.Find(row => row.manidx == teams.petList[i].hsidx);
                if (pet != null)
                {
                    nI.SetPet(pet);
                    PetSquad[i] = nI;
                }

                HidePetIconObject[i].SetActive(false);
            }
            else
            {
                HidePetIconObject[i].SetActive(true);
            }
        }

        // SetIcons must run before SortPetIcons, which renames and orders the icons it creates.
        SetIcons();
        SortPetIcons();

        // The back button is rewired one frame later by the coroutine; CalcAbility then fills the
        // stat labels and skill icons for the loaded team.
        StartCoroutine(SetBackBtn());
        CalcAbility();

        // Turns on the category toggle for the loaded team; SelectTeamIdx must lie between 1 and
        // CategoryBtn.Count.
        CategoryBtn[SelectTeamIdx - 1].GetComponent<UIToggle>().value = true;
    }

    IEnumerator SetBackBtn()
    {
        // Waits one frame, then drops every listener on the shared back button and adds
        // SelectBackBtn, so a back press saves the squad first.
        yield return null;

        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        // The whole settings list, with every team, is sent; the reply is handled in Update, which
        // then leaves the screen.
        isBackBtn = true;

        List<object> lo = new List<object>();
        lo.Add(SelectTeamIdx);
        lo.Add(_uiController.EnterSpecialDungeonModeResult.settings);
        NetworkCS.instance.Connect(PacketType.TwistDungeon_TeamSquadSetupRequestParameter, lo, delegate (ref string p) {
            TwistDungeon_TeamSquadSetupResult = Newtonsoft.Json.JsonConvert.DeserializeObject<TwistDungeon_TeamSquadSetupResultParameter>(p);
            bTwistDungeon_TeamSquadSetup = true;
        });
    }

    // Update is called once per frame
    void Update()
    {
        // Each flag is cleared before handling, so a reply is processed exactly once even if the
        // handler fails.
        if (bTwistDungeon_TeamSquadSetup == true)
        {
            bTwistDungeon_TeamSquadSetup = false;
            if (NetworkCS.CheckNetworkError(null) == true)
            {
                // The server's copy of the settings replaces the local one before the screen
                // changes.
                _uiController.EnterSpecialDungeonModeResult.settings = TwistDungeon_TeamSquadSetupResult.settings;
                // When the screen below on the UI stack is the main lobby, the special-dungeon
                // lobby is opened with the Skewed type; otherwise the screen is popped.
                if (_uiController.PreState.Peek() == UIState.MainLobby)
                {
                    _uiController.SpecialDungeonType = SpecialDungeonLobbyUI.eDungeonType.Skewed;
                    _uiController.ChangeUI2(UIState.SpecialDungeon, true);
                }
                else
                {
                    _uiController.PopUI();
                }
            }
        }

        // Second stage of StartBattle: once the squad save succeeds, the start request is built
        // with 0, the chosen difficulty and the team number.
        if (bTwistDungeon_TeamSquadSetup2 == true)
        {
            bTwistDungeon_TeamSquadSetup2 = false;
            if (NetworkCS.CheckNetworkError(null) == true)
            {
                _uiController.EnterSpecialDungeonModeResult.settings = TwistDungeon_TeamSquadSetupResult.settings;

                List<object> lo = new List<object>();
                lo.Add(0);
                lo.Add(NetworkCS.iSkewedDiff);
                lo.Add(SelectTeamIdx);

                // Played heroes are rebuilt from settings[SelectTeamIdx - 1] by position, unlike
                // the teamidx lookups elsewhere, so entry k must hold team k + 1.
                ManagerCS.instance.TwistPlayedHeroes.Clear();
                for (int i = 0; i < _uiController.EnterSpecialDungeonModeResult.settings[SelectTeamIdx - 1].herolist.Count; ++i)
                {
                    // Heroes are looked up in GetHeroList here; slots whose manidx is not found
                    // there are left out of TwistPlayedHeroes.
                    HeroCompanion hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == _uiController.EnterSpecialDungeonModeResult.settings[SelectTeamIdx - 1].herolist[i].hsidx);
                    if (hero != null)
                    {
                        ManagerCS.instance.TwistPlayedHeroes.Add(hero);
                    }
                }

                NetworkCS.instance.Connect(PacketType.TwistDungeon_StartRequestParameter, lo, delegate (ref string p) {
                    TwistDungeon_StartResult = Newtonsoft.Json.JsonConvert.DeserializeObject<SpecialDungeon.TwistDungeon_StartResultParameter>(p);
                    bTwistDungeon_Start = true;
                });
            }
        }

        if (bTwistDungeon_Start == true)
        {
            bTwistDungeon_Start = false;
            if (NetworkCS.CheckNetworkError(null) == true)
            {
                // The map, player and pet data from the start reply are handed to ManagerCS before
                // the in-game setup for the twist game type, then the first scene in
                // SceneInfo_List is loaded.
                NetworkCS.instance.LoadProgress.SetActive(true);

                //Loading the level
                ManagerCS.instance.clrcode = TwistDungeon_StartResult.mapInfo.clrcode;
                ManagerCS.instance.Recv_TwistDungeonInfo(TwistDungeon_StartResult);
                ManagerCS.instance.Recv_TwistPlayerDataInfo(TwistDungeon_StartResult);
                ManagerCS.instance.Recv_TwistPetDataInfo(TwistDungeon_StartResult);
                ManagerCS.instance.InitInGameSetting(GAME_TYPE.TWISTDUNGEON_GAME_TYPE);
                ManagerCS.instance.bUsedHeroExpPotion = false;
                ManagerCS.instance.bUsedPlayerExpPotion = false;

                // Auto goblin mode is on for any stored value other than "False"; when nothing is
                // stored the default "False" turns it off.
                ManagerCS.instance.IsAutoGoblinMode = !PlayerPrefs.GetString("InGameGoblinTarget", "False").Equals("False");

                NetworkCS.instance.LoadProgress.SetActive(false);
                Debug.Log("Enter SceneName : " + ManagerCS.instance.SceneInfo_List[0].SceneName);
                StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName));
            }
        }
        // The timer and the key-purchase reply are serviced every frame regardless of the flags
        // above.
        UpdateTimer();
        BuyKeyReceive();
    }
    void UpdateTimer()
    {
        ResetTimer.CounterUpdate();
        // Minutes are split into hours and minutes: Minutes 135 with Seconds 7 formats as 2, 15,
        // 7. The label is written only when the text changes.
        string time = SSLocalization.Format("specialDungeon", 133, ResetTimer.Minutes / 60, ResetTimer.Minutes % 60, ResetTimer.Seconds);
        if (TimerLabel.text != time)
        {
            TimerLabel.text = time;
        }
        // When the countdown ends, the used-hero locks are cleared and a new 86400-second (one
        // day) countdown starts.
        if (ResetTimer.TotalSeconds <= 0)
        {
            ResetIcons();
            ResetTimer.Init(System.DateTime.Now, 86400, 0, 1, 0);
        }
    }

    /// <summary>
    /// Marks every lobby pet with its team: 0 when free, otherwise 11 + teamidx - 1, so team 3
    /// gives 13.
    /// </summary>
    public void SetPetCState()
    {
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
        {
            _uiController.GetEnterLobby.petList[i].c_state = 0;
        }

        if (_uiController.EnterSpecialDungeonModeResult != null)
        {
            // The loops run backwards, so a pet listed in several teams keeps the mark of the
            // lowest-index settings entry, which is written last.
            for (int i = _uiController.EnterSpecialDungeonModeResult.settings.Count - 1; i >= 0; --i)
            {
                for (int j = _uiController.EnterSpecialDungeonModeResult.settings[i].petList.Count - 1; j >= 0; --j)
                {
                    if (_uiController.EnterSpecialDungeonModeResult.settings[i].petList[j].hsidx != 0)
                    {
                        PetCompanion pet = _uiController.GetEnterLobby.petList.Find(row => row.manidx == _uiController.EnterSpecialDungeonModeResult.settings[i].petList[j].hsidx);
                        if (pet != null)
                            pet.c_state = 11 + _uiController.EnterSpecialDungeonModeResult.settings[i].teamidx - 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pet marks are refreshed before the list icons are built from them.
    /// </summary>
    public void SetIcons()
    {
        SetPetCState();

        GameObject icon = null;
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
        {
            // One list icon per lobby pet; the name "Z" is a placeholder that SortPetIcons
            // replaces.
            icon = NGUITools.AddChild(PetListGrid.gameObject, tIcon);
            icon.AddComponent<UIDragScrollView>();
            icon.GetComponent<NewIconManage>().SetPet(_uiController.GetEnterLobby.petList[i], 0);
            icon.name = "Z";
            PetIconList.Add(icon.GetComponent<NewIconManage>());
            icon.AddComponent<UIEventTrigger>();
            icon.GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectPetIcon));
        }

        // Each pet icon takes the state of the first team, in settings order, whose petList holds
        // its manidx; break stops at that team. Only the first five settings entries map to a
        // state.
        for (int i = 0; i < PetIconList.Count; ++i)
        {
            for (int j = 0; j < _uiController.EnterSpecialDungeonModeResult.settings.Count; ++j)
            {
                TeamSquadParameter team = _uiController.EnterSpecialDungeonModeResult.settings[j];
                TeamSquadParameter.TeamNode member = team.petList.Find(row => row.hsidx == PetIconList[i].petManidx);
                if (member != null)
                {
                    // Entry j is team j + 1: entry 0 gives TwistTeam1 and the name A, up to entry
                    // 4 giving TwistTeam5 and E.
                    if (j + 1 == 1)
                    {
                        PetIconList[i].SetState(IconState.TwistTeam1);
                        PetIconList[i].name = "A";
                    }
                    else if (j + 1 == 2)
                    {
                        PetIconList[i].SetState(IconState.TwistTeam2);
                        PetIconList[i].name = "B";
                    }
                    else if (j + 1 == 3)
                    {
                        PetIconList[i].SetState(IconState.TwistTeam3);
                        PetIconList[i].name = "C";
                    }
                    else if (j + 1 == 4)
                    {
                        PetIconList[i].SetState(IconState.TwistTeam4);
                        PetIconList[i].name = "D";
                    }
                    else if (j + 1 == 5)
                    {
                        PetIconList[i].SetState(IconState.TwistTeam5);
                        PetIconList[i].name = "E";
                    }
                    break;
                }
            }
        }
    }

	
	/// <summary>
	/// Refreshes the existing slot icons for team idx without creating new ones; the clone name is
	/// the one Unity gives the instances made in Awake.
	/// </summary>
	public void LoadTeam(int idx)
	{
		// The settings entry for idx must exist and hold at least five hero entries and one pet
		// entry.
		TeamSquadParameter teams = _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == idx);
		{
			for (int i = 0; i < 5; ++i)
			{
				NewIconManage ni = TeamSquadPos[i].transform.FindChild("New_IconSkewed(Clone)").GetComponent<NewIconManage>();
				// Same slot fill as Awake, except that empty slots also clear TeamSquad so the
				// previous team's icons are not kept.
				if (teams.herolist[i].hsidx != 0)
				{
					HeroCompanion hero = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == teams.herolist[i].hsidx);
					if (hero != null)
					{
						NewIconManage niH = (NewIconManage)ni;
						niH.SetHero(hero);
						niH.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(false);
						niH.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = vecIconName;
						niH.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = vecIconStar;
						if (_uiController.EnterSpecialDungeonModeResult.twistheros.Find(row => row.value == hero.manidx) != null)
						{
							niH.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(true);
						}
						else
						{
							niH.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(false);
						}
						TeamSquad[i] = niH;
						if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
						{
							for (int j = 0; j < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; ++j)
							{
								if (hero.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[j].value)
								{
									// A hero-of-the-month leader is raised by 2 units from the
									// just-restored prefab positions.
									niH.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = niH.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition + new Vector3(0, 2f);
									niH.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = niH.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition + new Vector3(0, 2f);
									niH.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(true);
									break;
								}
							}
						}
					}

					HideIconObject[i].SetActive(false);
				}
				else
				{
					ni.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(false);
					TeamSquad[i] = null;
					HideIconObject[i].SetActive(true);
				}
			}
		}

		{
			// Only one pet slot is refreshed.
			for (int i = 0; i < 1; ++i)
			{
				NewIconManage ni = PetSquadPos[i].transform.FindChild("New_IconSkewed(Clone)").GetComponent<NewIconManage>();
				if (teams.petList[i].hsidx != 0)
				{
					PetCompanion pet = _uiController.GetEnterLobby.petList.Find(row => row.manidx == teams.petList[i].hsidx);
					if (pet != null)
					{
						ni.SetPet(pet);
						PetSquad[i] = ni;
					}

					HidePetIconObject[i].SetActive(false);
				}
				else
				{
					PetSquad[i] = null;
					HidePetIconObject[i].SetActive(true);
				}
			}
		}

        // Stats and skills are recomputed for the newly loaded team.
        CalcAbility();
	}

    public void SelectLeftHeroIcon()
    {
        // The slot number comes from the parent object's name, counted from 1, so slot parents
        // must be named 1 to 5.
        int idx = int.Parse(UIEventTrigger.current.transform.parent.name);
        GameObject icon = UIEventTrigger.current.gameObject;
        // In pick mode, only a slot whose Select2 sprite is enabled accepts the held hero. Without
        // a pick, a click on a filled slot empties it, and a click on an empty slot only reruns
        // CalcAbility.
        if (State == Pick.Right)
        {
            if (UIEventTrigger.current.transform.parent.FindChild("Select2").GetComponent<UISprite>().enabled == true)
            {
				if (TeamSquad[idx - 1] != null)
                {
					// The hero being replaced gets c_state 0 before the new hero is placed.
					_uiController.GetEnterLobby.heroes.Find(row => row.manidx == TeamSquad[idx - 1].heroCompanionData.manidx).c_state = 0;
                }

                // The held hero comes from GetHeroList, while the replaced hero above is reset in
                // GetEnterLobby.
                HeroCompanion hero = _uiController.GetHeroList.heroes.Find(row => row.manidx == CurrentSelectHeroManidx);

				NewIconManage ni = icon.GetComponent<NewIconManage>();
				ni.SetHero(hero);
				TeamSquad[idx - 1] = ni;
				HideIconObject[idx - 1].SetActive(false);
                icon.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(false);
                icon.transform.FindChild("Sprite (name-frame)/NameLabel").localPosition = vecIconName;
                icon.transform.FindChild("Sprite (name-frame)/Sprite (1-star)").localPosition = vecIconStar;
                if (_uiController.EnterSpecialDungeonModeResult.twistheros.Find(row => row.value == hero.manidx) != null)
                {
                    icon.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(true);
                }
                else
                {
                    icon.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(false);
                }

				// The placement is written into the team settings, which are saved to the server
				// on back or start.
				_uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx).herolist[idx - 1].hsidx = hero.manidx; 
                NewIconManage ni2 = HeroIconList.Find(row => row.heroManidx == CurrentSelectHeroManidx);
                if (ni2 != null)
                    ni2.SetState((IconState)10 + SelectTeamIdx);

                // Pick mode ends and every arrow is hidden; ResetIcon then rebuilds the right grid
                // with fresh c_state marks.
                State = Pick.None;
                for (int i = 0; i < SelectArrow.Count; ++i)
                {
                    SelectArrow[i].GetComponent<UISprite>().enabled = false;
                }
                ResetIcon();
            }
        }
        else
        {
			if (TeamSquad[idx - 1] != null)
            {
				_uiController.GetEnterLobby.heroes.Find(row => row.manidx == TeamSquad[idx - 1].heroCompanionData.manidx).c_state = 0;
                // Clearing writes 0 into the settings slot, which marks it empty for every later
                // reader.
                _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx).herolist[idx - 1].hsidx = 0;

			    TeamSquad[idx - 1] = null;
			    HideIconObject[idx - 1].SetActive(true);

                // The cleared icon keeps its hero picture, but the lock and month line are hidden
                // while the placeholder is shown.
                icon.transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(false);
                icon.transform.FindChild("Sprite (backframe)/HeroMonthLine").gameObject.SetActive(false);
                ResetIcon();
            }
        }
		// Runs after either branch, and also when neither changed anything.
		CalcAbility();

        PopupManager.instance.RemoveSmallPops();
    }

    /// <summary>
    /// First click of the two-click placement. It only acts when no pick is held and the clicked
    /// icon's state is None, so heroes already marked for a team cannot be picked.
    /// </summary>
    void SelectRightHeroIcon()
    {
        NewIconManage obj = UIEventTrigger.current.GetComponent<NewIconManage>();
        if(State == Pick.None)
        {
			Debug.Log("obj._State : " + obj._State);
			if (obj._State != IconState.None)
			{
				return;
			}
            State = Pick.Right;
            CurrentSelectHeroManidx = obj.heroCompanionData.manidx;

            // flag is set when the team already holds a hero with the same idx as the clicked one.
            bool flag = false;
            for (int i = 0; i < TeamSquadPos.Count; ++i)
            {
                if (TeamSquad[i] != null && TeamSquad[i].heroCompanionData.idx == obj.heroCompanionData.idx) flag = true;
            }

            // When no hero with this idx is on the team, arrows show on every slot. Otherwise only
            // the slots holding that idx get arrows, so the new hero can only replace its
            // duplicate.
            if (!flag)
            {
                for (int i = 0; i < TeamSquadPos.Count; ++i)
                {   
                    if (TeamSquad[i] != null)
                    {
                        if (TeamSquad[i].heroCompanionData.manidx == obj.heroCompanionData.manidx)
                        {
                            SelectArrow[i].GetComponent<UISprite>().enabled = false;
                        }
                        else
                        {
                            SelectArrow[i].GetComponent<UISprite>().enabled = true;
                        }                        
                    }
                    else
                    {
                        SelectArrow[i].GetComponent<UISprite>().enabled = true;
                    }
                }
            }
            else
            {
                for (int i = 0; i < TeamSquadPos.Count; ++i)
                {
                    if (TeamSquad[i] != null && TeamSquad[i].heroCompanionData.idx == obj.heroCompanionData.idx) SelectArrow[i].GetComponent<UISprite>().enabled = true;
                }
            }
        }	
		// Runs whether or not a pick started.
		PopupManager.instance.RemoveSmallPops();
    }

    /// <summary>
    /// Toggles a list pet: one already marked for a team is removed from that team, and a free one
    /// is placed in the pet slot of the current team.
    /// </summary>
    void SelectPetIcon()
    {
        NewIconManage selectIcon = UIEventTrigger.current.GetComponent<NewIconManage>();
        PetCompanion pet = _uiController.GetEnterLobby.petList.Find(row => row.manidx == selectIcon.petCompanionData.manidx);

        // The pet slot number is parsed from PetIconTrans's name, counted from 1.
        int idx = int.Parse(PetIconTrans.name);
        if (selectIcon._State != IconState.None)
        {
            int teamIdx = 0;

            // The icon's state is turned back into a team number, so a pet shown as TwistTeam3 is
            // cleared from team 3 even if a different team is displayed.
            switch (selectIcon._State)
            {
                case IconState.TwistTeam1: teamIdx = 1; break;
                case IconState.TwistTeam2: teamIdx = 2; break;
                case IconState.TwistTeam3: teamIdx = 3; break;
                case IconState.TwistTeam4: teamIdx = 4; break;
                case IconState.TwistTeam5: teamIdx = 5; break;
            }

           
            _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == teamIdx).petList[idx - 1].hsidx = 0;
            selectIcon.SetState(IconState.None);

            // The slot icon is cleared only when it shows this pet on the current screen.
            if (PetSquad[idx - 1] != null && PetSquad[idx - 1].petManidx == selectIcon.petManidx)
            {
                PetSquad[idx - 1] = null;
                HidePetIconObject[idx - 1].SetActive(true);
            }
        }
        else
        {
            // A pet already in the slot is returned to the free list with state None and
            // placeholder name Z before the new one replaces it.
            if (PetSquad[idx - 1] != null)
            {
                PetIconList.Find(row => row.petCompanionData.manidx == PetSquad[idx - 1].petCompanionData.manidx).SetState(IconState.None);
                PetIconList.Find(row => row.petCompanionData.manidx == PetSquad[idx - 1].petCompanionData.manidx).name = "Z";
            }

            NewIconManage ni = PetIconTrans.transform.FindChild("New_IconSkewed(Clone)").GetComponent<NewIconManage>();
            ni.SetPet(pet);
            PetSquad[idx - 1] = ni;
            HidePetIconObject[idx - 1].SetActive(false);

            // Writes the pet into the current team's settings.
            _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx).petList[idx - 1].hsidx = pet.manidx;

            // The letters A to E match those SetIcons uses for teams 1 to 5.
            if (SelectTeamIdx == 1)
            {
                selectIcon.SetState(IconState.TwistTeam1);
                selectIcon.name = "A";
            }

            else if (SelectTeamIdx == 2)
            {
                selectIcon.SetState(IconState.TwistTeam2);
                selectIcon.name = "B";
            }
            else if (SelectTeamIdx == 3)
            {
                selectIcon.SetState(IconState.TwistTeam3);
                selectIcon.name = "C";
            }
            else if (SelectTeamIdx == 4)
            {
                selectIcon.SetState(IconState.TwistTeam4);
                selectIcon.name = "D";
            }
            else if (SelectTeamIdx == 5)
            {
                selectIcon.SetState(IconState.TwistTeam5);
                selectIcon.name = "E";
            }
        }
        // Sorting and a scroll reset follow both branches so the list order reflects the new
        // marks.
        SortPetIcons();

        PetListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// A click on the slot icon frees its pet; nothing happens when the slot is already empty.
    /// </summary>
    void ReleasePetIcon()
    {
        int idx = int.Parse(PetIconTrans.name);

        if (PetSquad[idx - 1] != null)
        {
            PetIconList.Find(row => row.petCompanionData.manidx == PetSquad[idx - 1].petCompanionData.manidx).SetState(IconState.None);
            PetIconList.Find(row => row.petCompanionData.manidx == PetSquad[idx - 1].petCompanionData.manidx).name = "Z";

            _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx).petList[idx - 1].hsidx = 0;

            PetSquad[idx - 1] = null;
            HidePetIconObject[idx - 1].SetActive(true);

            SortPetIcons();
            PetListGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    /// <summary>
    /// Orders the pet list by renaming each icon and letting UIGrid sort names alphabetically. Team
    /// pets come first in team order, with free pets (05_) last.
    /// </summary>
    void SortPetIcons()
    {
        string temp = string.Empty; //레벨
        string temp2 = string.Empty; // 등급
        string temp3 = string.Empty; // 장착유무
        string temp4 = "00_";

        NewIconManage ni = null;
        for (int i = 0; i < PetListGrid.transform.childCount; ++i)
        {
            ni = PetListGrid.transform.GetChild(i).GetComponent<NewIconManage>();
            // Subtracting from 100 makes higher levels and grades give smaller numbers, which sort
            // earlier while those numbers have the same digit count.
            temp = "_" + (100 - ni.petCompanionData.lv);
            temp2 = "_" + (100 - ni.petBaseData.grade);

            if (ni._State == IconState.TwistTeam1)
            {
                temp3 = "00_";
            }
            else if (ni._State == IconState.TwistTeam2)
            {
                temp3 = "01_";
            }
            else if (ni._State == IconState.TwistTeam3)
            {
                temp3 = "02_";
            }
            else if (ni._State == IconState.TwistTeam4)
            {
                temp3 = "03_";
            }
            else if (ni._State == IconState.TwistTeam5)
            {
                temp3 = "04_";
            }
            else
            {
                temp3 = "05_";
            }

            // For a team-2 pet of grade 5, level 30, idx 7 and manidx 123 the name becomes
            // 01_00__95_70_7_123. The idx and manidx keep names distinct.
            PetListGrid.transform.GetChild(i).gameObject.name = temp3 + temp4 + temp2 + temp + "_" + ni.petCompanionData.idx + "_" + ni.petCompanionData.manidx;
        }

        PetListGrid.sorting = UIGrid.Sorting.Alphabetic;
        PetListGrid.Reposition();
    }

    public void SelectCategory()
    {
        // The clicked category's object name is parsed as the team number, so the category objects
        // must be named 1 to 5.
        int idx = int.Parse(UIEventTrigger.current.name);
        SelectTeamIdx = idx;
        // Stored back into the shared result so the screen reopens on this team.
        _uiController.EnterSpecialDungeonModeResult.twistTeamIdx = idx;
        LoadTeam(idx);

        SortPetIcons();

        PopupManager.instance.RemoveSmallPops();
    }

    public void GoEquip()
    {
        _uiController.ChangeUI(UIState.EquipEX);
    }

	public void GoTeammanagement()
	{
		_uiController.ChangeUI(UIState.TeamManagement);
	}

    /// <summary>
    /// Starts a run only when slot 1 holds a hero, no team hero is in twistheros, and the finance
    /// timer shows enough play keys. Otherwise it shows an error or a key-purchase offer and
    /// returns.
    /// </summary>
    public void StartBattle()
    {
        bool bSelectTeam = true;
        List<TeamSquadParameter.TeamNode> teams = _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx).herolist;
        // The herolist must contain an entry with slotidx 1, or Find returns null and the test
        // throws.
        if (teams.Find(row => row.slotidx == 1).hsidx == 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ServerCommon.ErrorCode.TwistDungeon_EmptyLeader), null, null, Vector3.zero, 3f);
            return;
        }

        for (int i = 0; i < teams.Count; ++i)
        {
            // A single used hero blocks the whole team.
            if (_uiController.EnterSpecialDungeonModeResult.twistheros.Find(row => row.value == teams[i].hsidx) != null)
            {
                bSelectTeam = false;
                break;
            }
        }
        if (bSelectTeam == false)
        {
            PopupManager.instance.MakePopup(PopupType.OK, TableManagerCS.instance.ErrorMsgTable.Find(ServerCommon.ErrorCode.TwistDungeon_NotAllowedHero), null, null, Vector3.zero, 3f);
            return;
        }

        int needKey = ServerCommon.GameConstraints.TwistDungeon_SpendPlayingKey;
        // Too few keys opens a purchase popup whose callback is BuyKeyDlg; the run is not started,
        // so the player must press start again after buying.
        if (_uiController._FinaceObject.RefTimer.CurrentPlay < needKey)
        {
            // The price row is chosen by how many times keys have been bought. At the limit there
            // may be no row with that count, and the last row is then used.
            ServerCommon.DataTables.DirectBuyTable.BuyKeyInfo keyInfo = TableManagerCS.instance.DirectBuyTable.buykey.Find(row => row.initcnt == _uiController.GetEnterLobby.nextbuykeyinfo.buycnt);
            if (keyInfo == null)
            {
                keyInfo = TableManagerCS.instance.DirectBuyTable.buykey[TableManagerCS.instance.DirectBuyTable.buykey.Count - 1];
            }
            int getkeys = keyInfo.keys;
            int defalutCost = keyInfo.defalutdia;
            int buyKeyCost = keyInfo.spenddia;

            // At or past the purchase limit the message omits the default price. Both branches
            // append the server's current and maximum counts when limit info exists.
            if (_uiController.GetEnterLobby.nextbuykeyinfo.buycnt >= TableManagerCS.instance.DirectBuyTable.buykey.Count)
            {
                //최대 횟수
                string failmsg = SSLocalization.Format("battleReady", 86, getkeys, buyKeyCost);
                var active = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter);
                if(active != null)
                {
                    failmsg += "\n" + SSLocalization.Format("mainlobby", 638, active.cur, active.max);
                }
                PopupManager.instance.MakePopup(PopupType.OKCLR, failmsg, BuyKeyDlg);
            }
            else
            {
                string failmsg = SSLocalization.Format("battleReady", 84, getkeys, defalutCost, buyKeyCost);
                var active = ManagerCS.instance.GetActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter);
                if (active != null)
                {
                    failmsg += "\n" + SSLocalization.Format("mainlobby", 638, active.cur, active.max);
                }
                PopupManager.instance.MakePopup(PopupType.OKCLR, failmsg, BuyKeyDlg);
            }
        }
        else
        {
            // With enough keys the squad is saved first; Update sends the start request once
            // bTwistDungeon_TeamSquadSetup2 is raised.
            List<object> lo = new List<object>();
            lo.Add(SelectTeamIdx);
            lo.Add(_uiController.EnterSpecialDungeonModeResult.settings);
            NetworkCS.instance.Connect(PacketType.TwistDungeon_TeamSquadSetupRequestParameter, lo, delegate (ref string p) {
                TwistDungeon_TeamSquadSetupResult = Newtonsoft.Json.JsonConvert.DeserializeObject<TwistDungeon_TeamSquadSetupResultParameter>(p);
                bTwistDungeon_TeamSquadSetup2 = true;
            });

            // All listeners are removed from the pressed button, so further presses do nothing on
            // this screen.
            UIButton.current.onClick.Clear();
        }
    }

    /// <summary>
    /// The request carries no parameters; the reply is applied by BuyKeyReceive on a later frame.
    /// </summary>
    private void BuyKeyDlg() // CallBack
    {
        NetworkCS.instance.Connect(PacketType.DirectBuyKeyRequestParameter, null, delegate (ref string p) {
            DirectBuyKeyResult = Newtonsoft.Json.JsonConvert.DeserializeObject<DirectBuyKeyResultParameter>(p);
            bDirectBuyKeyResult = true;
        });
    }

    private void BuyKeyReceive()
    {
        if (bDirectBuyKeyResult == true)
        {
            bDirectBuyKeyResult = false;

            if (NetworkCS.CheckNetworkError(null) == true)
            {
                // The purchase count, finance and limit info are replaced with the server's
                // values. The receive time is stored alongside, and the finance display is
                // redrawn.
                _uiController.GetEnterLobby.nextbuykeyinfo = DirectBuyKeyResult.nextbuyinfo;

                NetworkCS.ReceivedFinaceTimer = System.DateTime.Now;
                _uiController.GetEnterLobby.finance = DirectBuyKeyResult.finance;
                _uiController._FinaceObject.GetComponent<UIFinaceController>().SetFinace(DirectBuyKeyResult.finance, false);

                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.DirectBuyKeyRequestParameter, DirectBuyKeyResult.limit);
            }
        }
    }

    /// <summary>
    /// Per-hero ability parts computed once in AutoTeamSetting and looked up again by manidx in the
    /// later scoring passes.
    /// </summary>
    class TmpBufAblility
    {
        public long manidx = 0;
        public CombatUnitAbilities basecombat = null;
        public CombatUnitAbilities equipcombat = null;
        public CombatUnitAbilities passiveStat = null;
        public CombatUnitAbilities runestat;
        public SupportPassiveBuff runesprbf = null;
        public SupportPassiveBuff passive = null;
    }

    /// <summary>
    /// Fills the current team automatically: the strongest free hero leads, the next four by
    /// support-weighted score fill slots 2 to 5 with no repeated idx, and a support hero is forced
    /// into slot 5 if none was chosen.
    /// </summary>
    public void AutoTeamSetting()
    {
        // Does nothing while a hero is held for placement, or when the player has at most one
        // hero.
        if (State != Pick.None)
        {
            return;
        }

        if (_uiController.GetHeroList.heroes.Count <= 1)
        {
            return;
        }

        TeamSquadParameter teams = _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx);

        // Every slot of the current team is emptied in settings, and the heroes it held get
        // c_state 0.
        for (int i = 0; i < teams.herolist.Count; i++)
        {
            teams.herolist[i].hsidx = 0;
            if (TeamSquad[i] != null)
            {
                _uiController.GetEnterLobby.heroes.Find(row => row.manidx == TeamSquad[i].heroCompanionData.manidx).c_state = 0;
            }
        }

        List<HeroCompanion> useableHeros = new List<HeroCompanion>();
        List<TmpBufAblility> bulist = new List<TmpBufAblility>();

        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i)
        {
            bool flag = false;

            // Heroes in twistheros, or on any other team, are left out of the candidates.
            if(_uiController.EnterSpecialDungeonModeResult.twistheros.Find(row=>row.value == _uiController.GetEnterLobby.heroes[i].manidx) != null)
            {
                continue;
            }

            for (int j = 0; j < _uiController.EnterSpecialDungeonModeResult.settings.Count; ++j)
            {
                if (_uiController.EnterSpecialDungeonModeResult.settings[j].teamidx == SelectTeamIdx) continue;

                if (_uiController.EnterSpecialDungeonModeResult.settings[j].herolist.Find(row => row.hsidx == _uiController.GetEnterLobby.heroes[i].manidx) != null)
                {
                    flag = true;
                }
            }
            if (!flag)
            {
                useableHeros.Add(_uiController.GetEnterLobby.heroes[i]);
            }
        }

        if (useableHeros.Count < 1)
        {
            return;
        }

        List<NewTeamManagement.tempCalc> calclist = new List<NewTeamManagement.tempCalc>();
        int archid = 0;
        int supchk = 0;

        List<int> slots = new List<int>();

        // 어빌 수치 산정 기준
        var _atkPWConst = 7f;
        var _defPWConst = 1f;
        var _maxHPConst = 30f;

        CombatUnitAbilities herostUn = new CombatUnitAbilities();
        CombatUnitAbilities heroeqUn = new CombatUnitAbilities();
        CombatUnitAbilities herospUn = new CombatUnitAbilities();
        CombatUnitAbilities heroruUn = new CombatUnitAbilities();
        SupportPassiveBuff herorsplu = new SupportPassiveBuff();
        SupportPassiveBuff sprtBuf = null;

        for (int i = 0; i < useableHeros.Count; ++i)
        {
            herostUn = new CombatUnitAbilities();
            heroeqUn = new CombatUnitAbilities();
            herospUn = new CombatUnitAbilities();
            heroruUn = new CombatUnitAbilities();
            herorsplu = new SupportPassiveBuff();

            // GetAbility fills the five fresh objects; they are kept in bulist so later passes
            // reuse them without a new call.
            TableManagerCS.instance.HeroTable.GetAbility(useableHeros[i], TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, herostUn, heroeqUn, herospUn, _uiController.GetEnterLobby.runes, heroruUn, herorsplu);

            sprtBuf = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(useableHeros[i].idx);

            var buobj = new TmpBufAblility();
            buobj.basecombat = herostUn;
            buobj.equipcombat = heroeqUn;
            buobj.passiveStat = herospUn;
            buobj.runestat = heroruUn;
            buobj.runesprbf = herorsplu;
            buobj.passive = sprtBuf;
            buobj.manidx = useableHeros[i].manidx;
            bulist.Add(buobj);

            float calcsum = ((herostUn.atkPW + heroeqUn.atkPW) / _atkPWConst +
                    (herostUn.defPW + heroeqUn.defPW) / _defPWConst +
                    (herostUn.maxHp + heroeqUn.maxHp) / _maxHPConst);

            NewTeamManagement.tempCalc tc = new NewTeamManagement.tempCalc();
            tc.calclong = useableHeros[i].manidx;
            tc.calcsum = calcsum;
            tc.calcint = useableHeros[i].idx;
            calclist.Add(tc);
        }
        // The comparison sorts from highest score to lowest; List.Sort may reorder heroes with
        // equal scores.
        calclist.Sort(delegate (NewTeamManagement.tempCalc x, NewTeamManagement.tempCalc y)
        {
            if (x.calcsum == y.calcsum)
            {
                return 0;
            }
            else if (x.calcsum < y.calcsum)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });

        if (calclist.Count > 0)
        {
            archid = calclist[0].calcint;
            // The top raw score takes slot 1; if that hero's role is sup, no support is forced
            // later.
            teams.herolist.Find(row => row.slotidx == 1).hsidx = calclist[0].calclong;
            slots.Add(calclist[0].calcint);

            var fidx = TableManagerCS.instance.HeroTable.FindHeroBase(archid);
            if (fidx.HEROTYPE == HeroCombatRoleType.sup)
            {
                supchk = 1;
            }
        }

        // Every candidate sharing the leader's idx is dropped, so the leader's type cannot fill
        // another slot.
        for (int i = useableHeros.Count - 1; i >= 0; --i)
        {
            if (useableHeros[i].idx == calclist[0].calcint)
            {
                useableHeros.Remove(useableHeros[i]);
            }
        }
        calclist = new List<NewTeamManagement.tempCalc>();
        for (int i = 0; i < useableHeros.Count; i++)
        {
            TmpBufAblility stUn = bulist.Find(row => row.manidx == useableHeros[i].manidx);
            // Second pass: each term of the raw score is multiplied by the hero's support passive
            // rate for that stat. A rate of 1.5 on attack turns 100 into 150.
            float calcsum = ((stUn.basecombat.atkPW + stUn.equipcombat.atkPW) / _atkPWConst * stUn.passive.IncRateAtkPow +
                (stUn.basecombat.defPW + stUn.equipcombat.defPW) / _defPWConst * stUn.passive.IncRateDefPow +
                (stUn.basecombat.maxHp + stUn.equipcombat.maxHp) / _maxHPConst * stUn.passive.IncRateMaxHP);

            NewTeamManagement.tempCalc tc = new NewTeamManagement.tempCalc();
            tc.calclong = useableHeros[i].manidx;
            tc.calcsum = calcsum;
            tc.calcint = useableHeros[i].idx;
            calclist.Add(tc);
        }
        calclist.Sort(delegate (NewTeamManagement.tempCalc x, NewTeamManagement.tempCalc y)
        {
            if (x.calcsum == y.calcsum)
            {
                return 0;
            }
            else if (x.calcsum < y.calcsum)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });

        int setcnt = 0;
        for (int i = 0; i < calclist.Count; ++i)
        {
            // slots holds idx values already placed, so each idx appears at most once in slots 2
            // to 5.
            if (slots.Contains(calclist[i].calcint)) continue;

            teams.herolist.Find(row => row.slotidx == 2 + setcnt).hsidx = calclist[i].calclong;
            slots.Add(calclist[i].calcint);
            var fidx = TableManagerCS.instance.HeroTable.FindHeroBase(calclist[i].calcint);
            if (fidx.HEROTYPE == HeroCombatRoleType.sup)
            {
                supchk = 1;
            }
            setcnt++;
            // Stops after four heroes, which fill slots 2 through 5.
            if (setcnt == 4) break;
        }

        // Since no placed hero has the sup role here, the grade-6-or-higher support candidates
        // below cannot already be on the team.
        if (supchk == 0)
        {
            for (int i = useableHeros.Count - 1; i >= 0; --i)
            {
                if (TableManagerCS.instance.HeroTable.GetGrade(useableHeros[i].idx) < 6)
                {
                    useableHeros.Remove(useableHeros[i]);
                }
                else
                {
                    if (TableManagerCS.instance.HeroTable.FindHeroBase(useableHeros[i].idx).HEROTYPE != HeroCombatRoleType.sup)
                    {
                        useableHeros.Remove(useableHeros[i]);
                    }
                }
            }
            calclist = new List<NewTeamManagement.tempCalc>();
            for (int i = 0; i < useableHeros.Count; i++)
            {
                TmpBufAblility stUn = bulist.Find(row => row.manidx == useableHeros[i].manidx);
                float calcsum = ((stUn.basecombat.atkPW + stUn.equipcombat.atkPW) / _atkPWConst * stUn.passive.IncRateAtkPow +
                    (stUn.basecombat.defPW + stUn.equipcombat.defPW) / _defPWConst * stUn.passive.IncRateDefPow +
                    (stUn.basecombat.maxHp + stUn.equipcombat.maxHp) / _maxHPConst * stUn.passive.IncRateMaxHP);

                NewTeamManagement.tempCalc tc = new NewTeamManagement.tempCalc();
                tc.calclong = useableHeros[i].manidx;
                tc.calcsum = calcsum;
                tc.calcint = useableHeros[i].idx;
                calclist.Add(tc);
            }
            if (calclist.Count > 0)
            {
                calclist.Sort(delegate (NewTeamManagement.tempCalc x, NewTeamManagement.tempCalc y)
                {
                    if (x.calcsum == y.calcsum)
                    {
                        return 0;
                    }
                    else if (x.calcsum < y.calcsum)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                });

                // The best-scoring support overwrites slot 5, replacing whatever the loop above
                // put there.
                teams.herolist.Find(row => row.slotidx == 5).hsidx = calclist[0].calclong;
            }
        }

        // The icons, pet order and right-grid marks are refreshed from the new settings.
        LoadTeam(SelectTeamIdx);

        SortPetIcons();

        ResetIcon();

        PopupManager.instance.RemoveSmallPops();
    }

    /// <summary>
    /// Daily reset when the countdown ends: twistheros is emptied, so StartBattle no longer blocks
    /// those heroes, and the lock sprites are cleared.
    /// </summary>
    void ResetIcons()
    {
        _uiController.EnterSpecialDungeonModeResult.twistheros = new List<Numeric64>();
        LoadTeam(SelectTeamIdx);
        for (int i = 0; i < HeroIconList.Count; ++i)
        {
            HeroIconList[i].transform.FindChild("Sprite (backframe)/lock").gameObject.SetActive(false);
        }

        SortPetIcons();
    }

    /// <summary>
    /// Empties every hero slot of the current team; its pet is left in place.
    /// </summary>
    public void SelectTeamSquadClear()
    {
        TeamSquadParameter teams = _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx);

		for (int i = 0; i < TeamSquad.Length; ++i)
        {
			if (TeamSquad[i] != null)
            {
				_uiController.GetEnterLobby.heroes.Find(row => row.manidx == TeamSquad[i].heroCompanionData.manidx).c_state = 0;
            }
        }

		for (int i = 0; i < teams.herolist.Count; ++i)
        {
            teams.herolist[i].hsidx = 0;
        }
        LoadTeam(SelectTeamIdx);

        SortPetIcons();

        ResetIcon();

        PopupManager.instance.RemoveSmallPops();
    }

    /// <summary>
    /// Shows the leader's attack, defense and HP. It reads setTeamlist, list_CurTeamHeroCompanion
    /// and cCurHeroBuffInfo, so SetSupporterAbility must run first, as CalcAbility does.
    /// </summary>
    private void SetAbility()
    {
        if (setTeamlist.Find(row => row.slotidx == 1).hsidx == 0)
        {
            AttLabel.text = "0";
            DefLabel.text = "0";
            HPLabel.text = "0";
            return;
        }

        HeroCompanion hbb = list_CurTeamHeroCompanion[0];

        CombatUnitAbilityMods md = new CombatUnitAbilityMods();
        CombatUnitAbilities cu = new CombatUnitAbilities();

        bool flag = false;
        // Month-of-hero modifiers apply only when the leader's idx is in the month list; otherwise
        // md and cu stay empty.
        if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
        {
            for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; ++i)
            {
                if (hbb.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
                {
                    flag = true;
                    break;
                }
            }
        }

        if (flag)
        {
            if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
            {
                md = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
            }

            if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
            {
                cu = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
            }
        }

        CombatUnitAbilities gcua = new CombatUnitAbilities();
        CombatUnitAbilityMods gmod = new CombatUnitAbilityMods();
        HeroCombatRoleType combatType = TableManagerCS.instance.HeroTable.FindHeroBase(hbb.idx).HEROTYPE;
        GuildBuffProcessor gbp = null;

        //길드버프 능력치
        for (int g = 0; g < _uiController.GetEnterLobby.activatedguildbuffList.Count; ++g)
        {
            gbp = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(_uiController.GetEnterLobby.activatedguildbuffList[g].buffidx, _uiController.GetEnterLobby.activatedguildbuffList[g].bufflv).processor;
            if (gbp != null)
            {
                if (gbp.IsMatch(combatType) == true)
                {
                    if (gbp.cua != null)
                    {
                        gcua.Add(gbp.cua);
                    }
                    if (gbp.mod != null)
                    {
                        gmod.Add(gbp.mod);
                    }
                }
            }
        }

        CombatUnitAbilities clcua = new CombatUnitAbilities();
        CombatUnitAbilityMods clmod = new CombatUnitAbilityMods();

        TeamBuffInfo tbi = new TeamBuffInfo();

        TableManagerCS.instance.TeamBuffTable.CopyFrom(tbi, cCurHeroBuffInfo);

        CombatUnitAbilities cuunon = new CombatUnitAbilities();
        CombatUnitAbilities cueeqp = new CombatUnitAbilities();
        CombatUnitAbilities cuspup = new CombatUnitAbilities();
        SupportPassiveBuff rspbf = new SupportPassiveBuff();
        var cosdesc = TableManagerCS.instance.HeroTable.GetCostumeAbility(hbb, _uiController.GetEnterLobby.costumeList);
        CombatUnitAbilities cosrun = new CombatUnitAbilities();
        // GetAbilityEx fills cuunon and cueeqp with base and equipment values, and cosrun with
        // rune values, from everything gathered above.
        TableManagerCS.instance.HeroTable.GetAbilityEx(hbb, cuunon, cueeqp, tbi, md, cu, gcua, gmod, clcua, clmod, cosrun, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, _uiController.GetEnterLobby.runes, cuspup, rspbf, _uiController.GetEnterLobby.costumeList, null, null, null, null);

        //챔피언 스탯 계산
        float atkpowerrate = (md.atkPWRate) + (cu.atkPW) + (gmod.atkPWRate) + (gcua.atkPW) + (clmod.atkPWRate) + (clcua.atkPW) + (tbi.AddAtkPow + tbi.IncRateAtkPow) + cosrun.atkPW + cosdesc.atkRate;
        float defpowerrate = (md.defPWRate) + (cu.defPW) + (gmod.defPWRate) + (gcua.defPW) + (clmod.defPWRate) + (clcua.defPW) + (tbi.AddDefPow + tbi.IncRateDefPow) + cosrun.defPW + cosdesc.defRate;
        float maxhprate = (md.maxHPRate) + (cu.maxHp) + (gmod.maxHPRate) + (gcua.maxHp) + (clmod.maxHPRate) + (clcua.maxHp) + (tbi.AddMaxLife + tbi.IncRateMaxHP) + cosrun.maxHp + cosdesc.hpRate;

        //지원유닛 능력치
        CombatUnitAbilities sprti = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(list_CurTeamHeroCompanion, _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList, _uiController.GetEnterLobby.activatedguildbuffList, TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, tbi, _uiController.GetEnterLobby.monthOfHeroInfo.modInfo, _uiController.GetEnterLobby.monthOfHeroInfo.cua, _uiController.GetEnterLobby.runes, _uiController.GetEnterLobby.costumeList, null, null, null, null);

        int sprAttPow = sprti.atkPW;
        int sprDefPow = sprti.defPW;
        int sprHpMax = sprti.maxHp;

        atkpowerrate += sprAttPow;
        defpowerrate += sprDefPow;
        maxhprate += sprHpMax;

        // Positive totals show green with the support bonus and negative ones red. At zero the
        // support bonus is left out: base 500, equipment 200 and support 80 give [A0FF30]780 when
        // positive.
        if (atkpowerrate > 0)
        {
            AttLabel.text = string.Format("[A0FF30]{0}", cuunon.atkPW + sprAttPow + cueeqp.atkPW);
        }
        else if (atkpowerrate < 0)
        {
            AttLabel.text = string.Format("[BF1915]{0}", cuunon.atkPW + sprAttPow + cueeqp.atkPW);
        }
        else
        {
            AttLabel.text = string.Format("{0}", cuunon.atkPW + cueeqp.atkPW);
        }

        if (defpowerrate > 0)
        {
            DefLabel.text = string.Format("[A0FF30]{0}", cuunon.defPW + sprDefPow + cueeqp.defPW);
        }
        else if (defpowerrate < 0)
        {
            DefLabel.text = string.Format("[BF1915]{0}", cuunon.defPW + sprDefPow + cueeqp.defPW);
        }
        else
        {
            DefLabel.text = string.Format("{0}", cuunon.defPW + cueeqp.defPW);
        }

        if (maxhprate > 0)
        {
            HPLabel.text = string.Format("[A0FF30]{0}", cuunon.maxHp + sprHpMax + cueeqp.maxHp);
        }
        else if (maxhprate < 0)
        {
            HPLabel.text = string.Format("[BF1915]{0}", cuunon.maxHp + sprHpMax + cueeqp.maxHp);
        }
        else
        {
            HPLabel.text = string.Format("{0}", cuunon.maxHp + cueeqp.maxHp);
        }
    }

    /// <summary>
    /// Falls back to a TeamBuffInfo with uidx -1 when no buff fits. Otherwise the first registered
    /// buff, in TB_reglist order, whose hero list the team covers is used.
    /// </summary>
    void CheckTeamBuff()
    {
        TeamBuffInfo tbi = new TeamBuffInfo();
        tbi.uidx = -1;
        cCurHeroBuffInfo = tbi;
        List<HeroTeamBuff.HeroTeamBuffDesc> herobufflist = _uiController.GetEnterLobby.TB_reglist;
        for (int i = 0; i < herobufflist.Count; i++)
        {
            if (SearchForHeroTeam(herobufflist[i].heroidxlist))
            {
                cCurHeroBuffInfo = TableManagerCS.instance.TeamBuffTable.CalcTeamBuffInfo(herobufflist[i].heroidxlist);
                break;
            }
        }
    }

    /// <summary>
    /// Returns true when every positive id in the list matches some current team hero's uidx.
    /// </summary>
    bool SearchForHeroTeam(List<int> _heroList)
    {
        int cnt = 0; //영웅간에 버프를 만족한 번호 검사
        int cnt2 = 0; //들어온 인덱스의 실제 길이
        // Only the first cnt2 entries are checked, so the positive ids must come before any zero
        // padding. A list with no positive entries gives cnt2 0 and matches any team.
        for (int i = 0; i < _heroList.Count; i++)
        {
            if (_heroList[i] > 0)
            {
                cnt2++;
            }
        }
        for (int i = 0; i < cnt2; i++)
        {
            for (int j = 0; j < list_CurTeamHeroBases.Count; j++)
            {
                // For the list [3, 8, 0] and a team with uidx 3, 8 and 12, cnt2 is 2, both ids
                // match, and the result is true.
                if (_heroList[i] == list_CurTeamHeroBases[j].uidx)
                {
                    cnt++;
                    break;
                }
            }
        }
        if (cnt == cnt2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds the current-team lists from settings, skipping empty slots; every filled manidx
    /// must exist in GetHeroList.heroes.
    /// </summary>
    void SetCurrTeamHeroBase()
    {
        list_CurTeamHeroBases.Clear();
        list_CurTeamHeroCompanion.Clear();
        setTeamlist = _uiController.EnterSpecialDungeonModeResult.settings.Find(row => row.teamidx == SelectTeamIdx).herolist;
        for (int i = 0; i < setTeamlist.Count; i++)
        {
            if (setTeamlist[i].hsidx == 0) continue;
            HeroCompanion hb = _uiController.GetHeroList.heroes.Find(row => row.manidx == setTeamlist[i].hsidx);
            list_CurTeamHeroBases.Add(TableManagerCS.instance.HeroTable.FindHeroBase(hb.idx));
            list_CurTeamHeroCompanion.Add(hb);
        }
    }

    /// <summary>
    /// First step of CalcAbility: it refreshes the team lists and team buff that SetAbility and
    /// SetSkillIcon then read, and shows the support bonus labels.
    /// </summary>
    void SetSupporterAbility()
    {
        SetCurrTeamHeroBase();
        CheckTeamBuff();
        TeamBuffInfo tbi = new TeamBuffInfo();
        TableManagerCS.instance.TeamBuffTable.CopyFrom(tbi, cCurHeroBuffInfo);

        // The support count comes from the player-level row for the current level, which must
        // exist.
        CombatUnitAbilities sprti = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(list_CurTeamHeroCompanion, _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList, _uiController.GetEnterLobby.activatedguildbuffList, TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt, TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable, tbi, _uiController.GetEnterLobby.monthOfHeroInfo.modInfo, _uiController.GetEnterLobby.monthOfHeroInfo.cua, _uiController.GetEnterLobby.runes, _uiController.GetEnterLobby.costumeList, null, null, null, null);

        AttSpLabel.text = string.Format("+{0}", sprti.atkPW);
        DefSpLabel.text = string.Format("+{0}", sprti.defPW);
        HPSpLabel.text = string.Format("+{0}", sprti.maxHp);
    }

    /// <summary>
    /// Shows the leader's three skills. With slot 1 empty, all three icons are released, locked and
    /// made unclickable.
    /// </summary>
    private void SetSkillIcon()
    {
        if (setTeamlist.Find(row => row.slotidx == 1).hsidx == 0)
        {
            for (int i = 0; i < 3; ++i)
            {
                SkillObj.transform.FindChild(string.Format("{0}", i + 1)).GetComponent<IconLoad>().ReleaseTexture();
                SkillObj.transform.FindChild(string.Format("lock{0}", i + 1)).gameObject.SetActive(true);
            }

            UIEventTrigger skill1 = SkillObj.transform.FindChild("1").GetComponent<UIEventTrigger>();
            skill1.onClick.Clear();
            UIEventTrigger skill2 = SkillObj.transform.FindChild("2").GetComponent<UIEventTrigger>();
            skill2.onClick.Clear();
            UIEventTrigger skill3 = SkillObj.transform.FindChild("3").GetComponent<UIEventTrigger>();
            skill3.onClick.Clear();

            return;
        }

        HeroCompanion hbb = list_CurTeamHeroCompanion[0];
        HeroBases hb = TableManagerCS.instance.HeroTable.FindHeroBase(hbb.idx);

        UIEventTrigger skill1Event = SkillObj.transform.FindChild("1").GetComponent<UIEventTrigger>();
        skill1Event.onClick.Clear();
        // Each present skill loads its icon, opens its description on click and unlocks. Only the
        // first skill shows a cooldown text, when skillcool is above 0.
        if (hb.skillprimary > 0)
        {
            SkillDesc sd = null;
            SkillOptionDesc sod = null;
            TableManagerCS.instance.SkillPrimaryHeroTable.Find(hb.skillprimary, ref sd, ref sod);

            SkillObj.transform.FindChild("1").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, sod.g_index);

            string cooltime = string.Empty;
            if (hb.skillcool > 0)
            {
                cooltime = SSLocalization.Format("Hero_Equip", 45, hb.skillcool);
            }

            EventDelegate.Set(skill1Event.onClick, delegate () {
                selectSkillExplainBtn(sd.skillname, cooltime, sd.explain);
            });
            SkillObj.transform.FindChild("lock1").gameObject.SetActive(false);
        }

        UIEventTrigger skill2Event = SkillObj.transform.FindChild("2").GetComponent<UIEventTrigger>();
        skill2Event.onClick.Clear();
        if (hb.skillsecondary > 0)
        {
            SkillDesc sd = null;
            SkillOptionDesc sod = null;
            TableManagerCS.instance.SkillSecondaryHeroTable.Find(hb.skillsecondary, ref sd, ref sod);

            SkillObj.transform.FindChild("2").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, sod.g_index);
            EventDelegate.Set(skill2Event.onClick, delegate () {
                selectSkillExplainBtn(sd.skillname, string.Empty, sd.explain);
            });
            SkillObj.transform.FindChild("lock2").gameObject.SetActive(false);
        }

        UIEventTrigger skill3Event = SkillObj.transform.FindChild("3").GetComponent<UIEventTrigger>();
        skill3Event.onClick.Clear();
        if (hb.skillprimary2 > 0)
        {
            SkillDesc sd = null;
            SkillOptionDesc sod = null;
            TableManagerCS.instance.SkillPrimaryHeroTable2.Find(hb.skillprimary2, ref sd, ref sod);

            SkillObj.transform.FindChild("3").GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, sod.g_index);
            EventDelegate.Set(skill3Event.onClick, delegate ()
            {
                selectSkillExplainBtn(sd.skillname, string.Empty, sd.explain);
            });
            SkillObj.transform.FindChild("lock3").gameObject.SetActive(false);
        }
        else
        {
            SkillObj.transform.FindChild("3").GetComponent<IconLoad>().ReleaseTexture();
            EventDelegate.Set(skill3Event.onClick, delegate ()
            {
                PopupManager.instance.MakePopup(PopupType.SMALLPOP2, SSLocalization.Format("Hero_Equip", 102), null, null, UIEventTrigger.current.transform.position + new Vector3(0.7f, -0.05f, 0f));
            });
            SkillObj.transform.FindChild("lock3").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Positions the popup from UIEventTrigger.current, so it must be called from inside a click
    /// handler.
    /// </summary>
    void selectSkillExplainBtn(string _skillName, string _coolTime, string _explain)
    {
        PopupManager.instance.MakeSmallPopupSkill(PopupType.SMALLPOP, _skillName, _coolTime, _explain, transform.position, UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.20f, 0f));
    }

    /// <summary>
    /// Order matters: SetSupporterAbility sets the lists the two later calls read.
    /// </summary>
    public void CalcAbility()
    {
        SetSupporterAbility();
        SetAbility();
        SetSkillIcon();
    }

    public void HelpBtn()
    {
        PopupManager.instance.MakeRefina_HelpPopup(TableManagerCS.instance.ClientMessageTable.clientmessage.Find(row => row.idx == 1).text);
    }

    /// <summary>
    /// Switching tabs also ends any pending hero pick and hides all arrows.
    /// </summary>
    public void HeroGridBtn()
    {
        HeroOnObj.SetActive(true);
        HeroOffObj.SetActive(false);
        PetOnObj.SetActive(false);
        PetOffObj.SetActive(true);

        HeroGridBorad.SetActive(true);
        PetGridBorad.SetActive(false);

        State = Pick.None;
        for (int i = 0; i < SelectArrow.Count; ++i)
        {
            SelectArrow[i].GetComponent<UISprite>().enabled = false;
        }

        PetSelectArrow.GetComponent<UISprite>().enabled = false;

        PopupManager.instance.RemoveSmallPops();
    }

    public void PetGridBtn()
    {
        HeroOnObj.SetActive(false);
        HeroOffObj.SetActive(true);
        PetOnObj.SetActive(true);
        PetOffObj.SetActive(false);

        HeroGridBorad.SetActive(false);
        PetGridBorad.SetActive(true);

        State = Pick.None;
        for (int i = 0; i < SelectArrow.Count; ++i)
        {
            SelectArrow[i].GetComponent<UISprite>().enabled = false;
        }

        PetSelectArrow.GetComponent<UISprite>().enabled = false;

        PopupManager.instance.RemoveSmallPops();
    }

    /// <summary>
    /// Marks every lobby hero with its team (11 + teamidx - 1, team 1 gives 11) and flags
    /// twistheros with c_used 1. Every filled manidx must exist in the lobby list.
    /// </summary>
    public void SetCState()
    {
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i)
        {
            _uiController.GetEnterLobby.heroes[i].c_state = 0;
        }

        // The loop runs forwards, so a hero in several teams keeps the mark of the last settings
        // entry.
        for (int i = 0; i < _uiController.EnterSpecialDungeonModeResult.settings.Count; ++i)
        {
			for (int j = 0; j < _uiController.EnterSpecialDungeonModeResult.settings[i].herolist.Count; ++j)
            {
                if (_uiController.EnterSpecialDungeonModeResult.settings[i].herolist[j].hsidx != 0)
                {
                    _uiController.GetEnterLobby.heroes.Find(row => row.manidx == _uiController.EnterSpecialDungeonModeResult.settings[i].herolist[j].hsidx).c_state = 11 + _uiController.EnterSpecialDungeonModeResult.settings[i].teamidx - 1;
                }
            }
        }

        // c_used is only set to 1 here, never cleared.
        for (int i=0;i<_uiController.EnterSpecialDungeonModeResult.twistheros.Count;++i)
        {
            _uiController.GetEnterLobby.heroes.Find(row => row.manidx == _uiController.EnterSpecialDungeonModeResult.twistheros[i].value).c_used = 1;
        }
    }

    /// <summary>
    /// Rebuilds the right-hand hero grid after refreshing c_state marks. The grid is cleared, the
    /// heroes sorted, and one cell added per hero with its list index.
    /// </summary>
    public void Init()
    {
        SetCState();

        HeroGrid.ClearItem(false);
        _uiController.SortHero();
        List<long> HeroIdx = new List<long>();
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i)
        {
            if (HeroIdx.Contains(_uiController.GetEnterLobby.heroes[i].manidx) == false)
            {
                ItemCellData icd = new ItemCellData();
                icd.heroCompanionData = _uiController.GetEnterLobby.heroes[i];
                icd.Index = i;
                icd.uiState = 1;
                HeroGrid.AddItem(icd, false);
            }
        }

        // Each grid button gets a trigger calling SelectRightHeroIcon; UpdateAllCellData then
        // redraws the cells.
        UIButton[] tt = HeroGrid.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < tt.Length; ++i)
        {
            tt[i].gameObject.AddComponent<UIEventTrigger>();
            tt[i].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(SelectRightHeroIcon));
        }

        HeroGrid.UpdateAllCellData();
    }

    /// <summary>
    /// Every squad change rebuilds the right grid through this call.
    /// </summary>
    void ResetIcon()
    {
        Init();
    }
}
