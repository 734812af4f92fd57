/*
 * Drives a boss raid team-setting screen. It shows one independent team (a leader slot, two member
 * slots and one pet slot) or a separate supporter team, next to scrollable hero and pet storage
 * grids from which the player fills those slots. Awake rebuilds the local slot arrays from the
 * raid entry result and hero lists held by the shared UIController, then reopens the tab saved in
 * PlayerPrefs. Start fills the storage grids and picks a storage tab. Assigning a unit takes two
 * taps: a storage icon arms the slot arrows, then a slot icon sends an equip or unequip request,
 * and the networkRev coroutine writes the reply back into the shared lists and redraws. Leaving
 * sends the chosen team index, and Update polls for that reply before popping the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.BossRaid;
using ServerCommon.Pets;
using ServerCommon.Guild;
using System.Linq;

/// <summary>
/// Every public array and object here is only read, never filled, by this class, so all of them
/// must be wired before Awake runs, because Awake already calls setTeamState, which indexes
/// SectionToggle, HeroesToggle and the storage labels.
/// </summary>
public class BossRaidTeamSetting : MonoBehaviour
{
    /// <summary>
    /// 팀 세팅 섹션 보기 
    /// </summary>
    public GameObject[] SectionToggle;
    /// <summary>
    /// One toggle object per independent team, indexed by team number minus one in setTeamState;
    /// that method hides all of them and then shows the one for the current team.
    /// </summary>
    public GameObject[] HeroesToggle;
    /// <summary>
    /// Shown only while the supporter team is the current selection; setTeamState hides it for
    /// every independent team.
    /// </summary>
    public GameObject SupportersToggle;

    /// <summary>
    /// Looked up by the object name "UIObject" in Awake. It owns the hero list, lobby data and raid
    /// entry result that this screen reads, and several of those lists are modified in place here.
    /// </summary>
    private UIController _uiController;

    /// <summary>
    /// TeamSet Info
    /// </summary>
    private BossRaidTeamInfo BossRaidHeroesInfo;
    /// <summary>
    /// Slot-indexed copy of the current team: index 0 is the leader and 1 and 2 are members,
    /// matching eHeroIcon. A freshly constructed HeroCompanion, whose idx is 0, marks an empty
    /// slot, and many checks below test idx != 0.
    /// </summary>
    private HeroCompanion[] CurHeroesCompanionList;
    /// <summary>
    /// Pet slots for the current team, indexed by ePetIcon; an entry with idx 0 is an empty slot.
    /// </summary>
    private PetCompanion[] CurPetsCompanionList;
    /// <summary>
    /// Entry i mirrors supportors[i] of the raid entry result. Supporter icon names are one-based,
    /// so the handlers subtract one before indexing this array.
    /// </summary>
    private HeroCompanion[] CurSupportersCompanionList;
    #region >>> TeamSetIcon info >>>
    /// <summary>
    /// Values double as slot indices into the hero arrays and, after adding one, as the one-based
    /// slot number sent in requests; MAX is the slot count, 3.
    /// </summary>
    public enum eHeroIcon { LEADER = 0, SUPPORTER_1, SUPPORTER_2, MAX }
    public NewIconManage[] HeroesIconManage;
    public GameObject[] HeroesIconArrow;
    public GameObject[] HeroIconNoImg;
    /// <summary>
    /// Slot of the last tapped team icon. networkRev reads it when the reply arrives to decide
    /// which slot to overwrite, so it has to still name the requested slot at that moment.
    /// </summary>
    private eHeroIcon HeroesIconType;
    #endregion

    #region >>> TeamSetSkill Info >>>
    public GameObject LeaderSkillInfo;
    public GameObject[] SupporterSkillInfo;
    #endregion

    #region >>> ability >>>
    /// <summary>
    /// Filled by setHeroesAbility in this order: 0 attack, 1 defence, 2 max HP, each showing the
    /// leader's total.
    /// </summary>
    public UILabel[] TeamLeaderAbilityLabels;
    /// <summary>
    /// Same order as TeamLeaderAbilityLabels, but showing only the support-derived bonus with a
    /// leading plus sign.
    /// </summary>
    public UILabel[] TeamSupporterAbilityLabel;
    #endregion

    #region >>> SupporterObject >>>
    public NewIconManage[] SupportersIconManage;
    public GameObject[] SupportersIconArrow;
    /// <summary>
    /// Filled by setSupportersAbility: 0 skill power rate, 1 heal rate, 2 defence rate.
    /// </summary>
    public UILabel[] SupportersAbilityLabel;
    #endregion


    #region >>> PetObject >>>
    /// <summary>
    /// Only one pet slot exists; MAX is the count used by setPetIcon's loop.
    /// </summary>
    public enum ePetIcon { PET1 = 0, MAX }
    public NewIconManage[] PetsIconManage;
    public GameObject[] PetsIconArrow;
    public GameObject[] PetIconNoImg;
    /// <summary>
    /// Pet slot of the last request; networkRev reads it when the join or disjoin reply arrives.
    /// </summary>
    private ePetIcon PetsIconType;
    #endregion

    #region >>> Hero Storage >>>
    /// <summary>
    /// The storage arrays in this region are indexed by eStorageSectionState minus one, so 0 is the
    /// hero tab and 1 is the pet tab.
    /// </summary>
    public GameObject[] StorageToggleOnObjs;
    public GameObject[] StorageToggleOffObjs;
    public GameObject[] StorageTabObjs;
    public GameObject[] StorageObjs;
    public UILabel[] StorageExplainLabels;
    public UIScrollView[] StorageScrollViews;
    public UIGrid[] StorageGrids;
    public UIReuseGrid HeroGrid;
    public UIReuseGrid PetGrid;
    #endregion

    #region >>> spt info >>>
    /// <summary>
    /// Summed supporter bonus rates. setSupportersAbility rebuilds it and setHeroesAbility reads
    /// it, so the supporter sum has to be current before the leader's stats are drawn; Awake keeps
    /// that order.
    /// </summary>
    private BossRaidBaseTable.SupportersInfo SupportersAbilityInfo = new BossRaidBaseTable.SupportersInfo();
    #endregion

    /// <summary>
    /// Shared argument list for every request. Each sender clears it first and then adds the values
    /// in the order the request expects.
    /// </summary>
    private List<object> packet = new List<object>();
    /// <summary>
    /// Manidx values of heroes kept out of the hero storage grid; setHeroStorage adds every lobby
    /// hero whose c_grade is below 5.
    /// </summary>
    private List<long> ignoreList = new List<long>();
    /// <summary>
    /// True while a storage hero is armed and the slot arrows are visible. The hero and supporter
    /// slot handlers branch on it to send an equip instead of an unequip. It is changed only
    /// through setVisibleHeroStorageIconArrow, which keeps it in step with selectHeroManIdx.
    /// </summary>
    private bool bSelectListHeroIcon = false;
    /// <summary>
    /// Manidx of the armed storage hero; 0 when nothing is armed.
    /// </summary>
    private long selectHeroManIdx = 0;
    /// <summary>
    /// One-based supporter slot parsed from the tapped icon's name; networkRev uses it minus one
    /// when the supporter reply arrives.
    /// </summary>
    private int SupportersIconIdx = 0;
    public GameObject[] SupportersIconNoImg;

    /// <summary>
    /// Set in several places: setPets sets it when the team has a pet, and the pet handlers
    /// recompute it on each tap from whether the pet slot's "card" child is active.
    /// </summary>
    private bool bSelectListPetIcon = false;
    /// <summary>
    /// Manidx of the pet last sent in a join request, or 0 after a disjoin.
    /// </summary>
    private long selectPetManIdx = 0;

    /// <summary>
    /// Child indices of each SupporterSkillInfo object: FIRST holds the primary skill icon and
    /// SECOND the primary2 icon.
    /// </summary>
    public enum eSupporterSkillInfo { FIRST, SECOND }
    /// <summary>
    /// Indices into SectionToggle; setTeamState shows exactly one of the two sections.
    /// </summary>
    public enum eToggleSectionState { HERO_SECTION, SUPPORTER_SECTION }
    /// <summary>
    /// None and Normal are both 0, Hero is 1 and Pet is 2, and Max equals Pet. Because of this, the
    /// loop up to Max in setStorageState visits both tabs, and subtracting one from a state gives
    /// its array index.
    /// </summary>
    public enum eStorageSectionState { None, Normal = None, Hero, Pet, Max = eStorageSectionState.Pet }

    /// <summary>
    /// Team currently shown. Independent teams are numbered from 1 (HeroesToggle uses the value
    /// minus one), and SUPPORTERS selects the supporter section.
    /// </summary>
    private RaidTeamSelectState CurrToggleState;
    /// <summary>
    /// Team shown before the last switch. When the supporter section is open, this is the
    /// independent team reported to the server on leaving.
    /// </summary>
    private RaidTeamSelectState PrevToggleState;
    /// <summary>
    /// Starts at None so the first setStorageState call, from Start, plays no click sound.
    /// </summary>
    private eStorageSectionState _StorageSectionState = eStorageSectionState.None;
    /// <summary>
    /// Reply to the leave request, parsed inside the network callback; the flag below tells Update
    /// that a reply is waiting.
    /// </summary>
    private BossRaid_BossRaidSetUsingTeamResultParameter BossRaid_BossRaidSetUsingTeamResult;
    private bool bBossRaid_BossRaidSetUsingTeamResult = false;
    /// <summary>
    /// Set by the team and supporter button handlers just before selectToggleState, so the click
    /// sound plays only for user taps and not for programmatic switches.
    /// </summary>
    private bool bTeamToggleSelect = false;

    /// <summary>
    /// Scratch fields reused by the two comparers to hold the icon components of the pair being
    /// compared.
    /// </summary>
    private NewIconManage onlySortTemp1;
    private NewIconManage onlySortTemp2;
    #region >>> Network
    /// <summary>
    /// Raw reply text stored by RevDelegate. networkRev waits while it is null and sets it back to
    /// null when done, so only one slot request's reply is tracked at a time.
    /// </summary>
    private string RevParam;
    /// <summary>
    /// Callback passed to every slot request; it only stores the text, and parsing happens later in
    /// networkRev.
    /// </summary>
    void RevDelegate(ref string param)
    {
        RevParam = param;
    }

    /// <summary>
    /// Callback for the leave request. It deserializes the reply and raises the flag; Update then
    /// runs the follow-up through BossRaid_BossRaidSetUsingTeamReceive.
    /// </summary>
    void BossRaid_BossRaidSetUsingTeamDig(ref string obj)
    {
        BossRaid_BossRaidSetUsingTeamResult = JsonConvert.DeserializeObject<BossRaid_BossRaidSetUsingTeamResultParameter>(obj);
        bBossRaid_BossRaidSetUsingTeamResult = true;
    }

    /// <summary>
    /// Runs every frame from Update but acts once per reply, because it clears the flag before
    /// anything else. It returns early on a network error; otherwise it records the last used team
    /// in the shared raid entry result, shows the loading indicator and pops this UI.
    /// </summary>
    void BossRaid_BossRaidSetUsingTeamReceive()
    {
        if (bBossRaid_BossRaidSetUsingTeamResult == false)
            return;
        bBossRaid_BossRaidSetUsingTeamResult = false;

        if(NetworkCS.CheckNetworkError(null) == false)
            return;

        // With the supporter section open, the remembered team is the independent team viewed
        // before it, the same value SelectBackBtn sent.
        if(CurrToggleState == RaidTeamSelectState.SUPPORTERS)
        {
            _uiController.BossRaid_EnterBossRaidResult.lastUsingTeamidx = (int)PrevToggleState;
        }
        else
        {
            _uiController.BossRaid_EnterBossRaidResult.lastUsingTeamidx = (int)CurrToggleState;
        }

        NetworkCS.instance.LoadProgress.SetActive(true);
        _uiController.PopUI();
    }
    #endregion

    /// <summary>
    /// Sizes the slot arrays from GameConstraints and restores the saved team. PlayerPrefs.GetInt
    /// returns 0 for a missing key, and 0 is turned into team 1, so a first visit opens team 1.
    /// </summary>
    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        CurHeroesCompanionList = new HeroCompanion[GameConstraints.BossRaid_MaxTeamSlotCnt];
        CurPetsCompanionList = new PetCompanion[GameConstraints.BossRaid_MaxPetsSlotCnt];
        CurSupportersCompanionList = new HeroCompanion[GameConstraints.BossRaid_MaxSupportersSlotCnt];

        int idx = PlayerPrefs.GetInt("BossRaidTeamIdx");
        if(idx == 0)
            idx = 1;

        // 서포터에서 돌아왔을때
        if(idx == 4)
        {
            PrevToggleState = (RaidTeamSelectState)_uiController.BossRaid_EnterBossRaidResult.lastUsingTeamidx;
            setHeroes(PrevToggleState);
            setPets(PrevToggleState);
        }
        else
        {
            PrevToggleState = CurrToggleState;
        }
        // Supporters are loaded and their rates summed before setTeamState, because drawing an
        // independent team calls setHeroesAbility, which reads SupportersAbilityInfo.
        CurrToggleState = (RaidTeamSelectState)idx;
        setSupporters();
        setSupportersAbility();
        setTeamState(CurrToggleState);
    }

    /// <summary>
    /// Builds both storage grids, then opens the storage tab remembered in the UIController and
    /// resets that memory to None so it applies once; with nothing remembered it opens the hero
    /// tab. It then rebinds the back button and starts the team-setting tutorial if it is not yet
    /// done.
    /// </summary>
    void Start()
    {
        setHeroStorage();
        setPetStorage();

        // 들어왔던 탭으로 해둔다.
        if (_uiController.BossRaidTeamSettingStorageState > eStorageSectionState.None)
        {
            switch (_uiController.BossRaidTeamSettingStorageState)
            {
                case eStorageSectionState.Hero:
                    SelectHeroStorageToggleBtn();
                    break;
                case eStorageSectionState.Pet:
                    SelectPetStorageToggleBtn();
                    break;
            }
            _uiController.BossRaidTeamSettingStorageState = eStorageSectionState.None;
        }
        else
        {
            SelectHeroStorageToggleBtn();
        }

        StartCoroutine(SetBackBtn());

        if (!TutorialManager.instance.CheckTutorial(ServerCommon.Tutorials.TutorialID.BossRaid_TeamSetting))
        {
            TutorialManager.instance.StartTutorial(ServerCommon.Tutorials.TutorialID.BossRaid_TeamSetting);
        }
    }

    /// <summary>
    /// Escape is ignored while any tutorial runs. If the chat UI has claimed the escape, only that
    /// flag is cleared; otherwise Escape leaves through SelectBackBtn. The leave reply is polled
    /// only on frames without an Escape press.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
                return;

            if (_uiController != null && _uiController.GetChatUIEscapeFlag())
            {
                _uiController.SetChatUIEscapeFlag(false);
            }
            else
            {
                SelectBackBtn();
            }
            return;
        }

        BossRaid_BossRaidSetUsingTeamReceive();
    }

    /// <summary>
    /// Waits one frame, then removes every onClick handler from the shared back button and adds
    /// SelectBackBtn, so the on-screen back button and Escape leave through the same path.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;

        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// Sends the team to use on leaving. While the supporter section is open, that is the
    /// independent team seen before it. The reply comes back through
    /// BossRaid_BossRaidSetUsingTeamDig and is finished by Update.
    /// </summary>
    public void SelectBackBtn()
    {
        packet.Clear();
        if( CurrToggleState == RaidTeamSelectState.SUPPORTERS)
        {
            packet.Add(PrevToggleState);
        }
        else
        {
            packet.Add(CurrToggleState);
        }
        NetworkCS.instance.Connect(PacketType.BossRaid_BossRaidSetUsingTeamRequestParameter, packet, BossRaid_BossRaidSetUsingTeamDig);
    }

    /// <summary>
    /// The tapped trigger's object name must be the team number as digits; int.Parse throws on any
    /// other name.
    /// </summary>
    public void SelectTeamBtn()
    {
        int num = int.Parse(UIEventTrigger.current.name);
        bTeamToggleSelect = true;
        selectToggleState((RaidTeamSelectState)num);
    }

    /// <summary>
    /// Same parsing as SelectTeamBtn; the tapped supporter button's name gives the state value to
    /// switch to.
    /// </summary>
    public void SelectSupportersBtn()
    {
        int num = int.Parse(UIEventTrigger.current.name);
        bTeamToggleSelect = true;
        selectToggleState((RaidTeamSelectState)num);
    }

    public void SelectHelpBtn()
    {
        PopupManager.instance.MakeRefina_HelpPopup(SSLocalization.Format("BossRaidUI", 180));
    }

    public void SelectTeamManagementBtn()
    {
        _uiController.ChangeUI2(UIState.TeamManagement, false);
    }

    /// <summary>
    /// Opens the equipment screen. If the leader slot is filled, it passes the leader's manidx with
    /// the detail-entry flag set; otherwise the index is 0 and the flag is false.
    /// </summary>
    public void SelectEquipEXBtn()
    {
        _uiController.CurrentSelectUIdx = 0;
        _uiController.bDetailEntryEquip = false;
        if (CurHeroesCompanionList[0].idx != 0)
        {
            _uiController.bDetailEntryEquip = true;
            _uiController.CurrentSelectUIdx = CurHeroesCompanionList[0].manidx;
        }
        _uiController.ChangeUI2(UIState.EquipEX, false);
    }

    public void SelectHeroStorageToggleBtn()
    {
        setStorageState(eStorageSectionState.Hero);
    }

    public void SelectPetStorageToggleBtn()
    {
        setStorageState(eStorageSectionState.Pet);
    }

    /// <summary>
    /// First tap of a hero assignment: arms a storage hero so that a following slot tap equips it.
    /// Cells with manidx 0 are ignored, tapping the armed hero again disarms it, and while another
    /// hero is armed further taps are ignored until it is disarmed. If no hero matches the manidx,
    /// heroInfo stays an empty companion.
    /// </summary>
    private void selectHeroStorageIconBtn()
    {
        long manidx = UIButton.current.GetComponent<NewIconManage>().heroManidx;
        if(manidx == 0)
            return;

        if(selectHeroManIdx == manidx)
        {
            setVisibleHeroStorageIconArrow(false);
            return;
        }

        if(bSelectListHeroIcon == true)
            return;

        HeroCompanion heroInfo = new HeroCompanion();
        for(int i = 0; i < _uiController.GetHeroList.heroes.Count; ++i)
        {
            if(manidx == _uiController.GetHeroList.heroes[i].manidx)
            {
                heroInfo = _uiController.GetHeroList.heroes[i];
                break;
            }
        }
        // 중복된 Hero 불가능하게
        if (CurrToggleState == RaidTeamSelectState.SUPPORTERS )
        {
            // 서포터팀에 이미 있는경우
            for (int i = 0; i < CurSupportersCompanionList.Length; ++i)
            {
                if (CurSupportersCompanionList[i].manidx == heroInfo.manidx)
                {
                    setVisibleHeroStorageIconArrow(false);
                    return;
                }
            }

            // 독립팀에 이미 있는경우(슬롯별 중복검사)
            for (int i = _uiController.BossRaid_EnterBossRaidResult.teamlist.Count - 1; i >= 0; --i)
            {
                for (int j = 0; j < _uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamlist.Count; ++j)
                {
                    if (heroInfo.manidx == _uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamlist[j].heromanidx)
                    {
                        setVisibleHeroStorageIconArrow(false);
                        return;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < CurSupportersCompanionList.Length; ++i)
            {
                if (CurSupportersCompanionList[i].manidx == manidx)
                {
                    setVisibleHeroStorageIconArrow(false);
                    return;
                }
            }
            // 독립팀에 이미 있는경우
            for(int i = 0; i < CurHeroesCompanionList.Length; ++i)
            {
                if(CurHeroesCompanionList[i].manidx == heroInfo.manidx)
                {
                    setVisibleHeroStorageIconArrow(false);
                    return;
                }
                
                if(CurHeroesCompanionList[i].idx == heroInfo.idx)
                {
                    setVisibleHeroStorageIconArrow(false);
                    PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("BossRaidUI", 79));
                    return;
                }
            }
        }

        // All checks passed: remember the hero and show the slot arrows so the next slot tap sends
        // the equip.
        selectHeroManIdx = manidx;
        setVisibleHeroStorageIconArrow(true);
    }

    /// <summary>
    /// Storage tap for pets, which sends a request at once instead of arming. The flag is first
    /// derived from the pet slot's "card" child: visible gives false, hidden gives true. If the
    /// tapped pet is the one already in slot 0, a true flag with a filled slot sends a disjoin and
    /// a false flag sends a join. Every other case joins the tapped pet into the current pet slot.
    /// </summary>
    private void selectPetStorageIconBtn()
    {
        long manidx = UIButton.current.GetComponent<NewIconManage>().petManidx;

        if (PetsIconManage[0].transform.FindChild("card").gameObject.activeSelf == true)
        {
            bSelectListPetIcon = false;
        }
        else
        {
            bSelectListPetIcon = true;
        }

        if (manidx == 0)
            return;

        if (PetsIconManage[0].petManidx == manidx)
        {
            if (bSelectListPetIcon == true)
            {
                if (CurPetsCompanionList[(int)PetsIconType].idx != 0)
                {
                    // 해제하고
                    selectPetManIdx = 0;
                    packet.Clear();
                    packet.Add(CurrToggleState);
                    // Pet slot numbers in requests are one-based, so slot 0 is sent as 1.
                    packet.Add(PetsIconType + 1);
                    NetworkCS.instance.Connect(PacketType.BossRaid_DisjoinPet_BossRaidTeamRequestParameter, packet, RevDelegate);
                    StartCoroutine(networkRev(PacketType.BossRaid_DisjoinPet_BossRaidTeamRequestParameter));

                    // 바로 바꿀 수 없도록 처리.
                    bSelectListPetIcon = false;
                    return;
                }
            }
            else
            {
                selectPetManIdx = manidx;
                packet.Clear();
                packet.Add(CurrToggleState);
                packet.Add(PetsIconType + 1);
                packet.Add(selectPetManIdx);
                NetworkCS.instance.Connect(PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter, packet, RevDelegate);
                StartCoroutine(networkRev(PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter));

                // 바로 바꿀 수 없도록 처리.
                bSelectListPetIcon = true;
                return;
            }
        }

        selectPetManIdx = manidx;
        packet.Clear();
        packet.Add(CurrToggleState);
        packet.Add(PetsIconType + 1);
        packet.Add(selectPetManIdx);
        NetworkCS.instance.Connect(PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter, packet, RevDelegate);
        StartCoroutine(networkRev(PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter));

        // 바로 바꿀 수 없도록 처리.
        bSelectListPetIcon = true;
    }

    /// <summary>
    /// Team slot tap. Icon names are set to "0".."2" by setHeroIcon, so the parsed number is the
    /// slot. With a hero armed it requests equipping that hero into the slot, sending the one-based
    /// slot. With nothing armed it requests an unequip, but only if the slot is filled; an empty
    /// slot tap does nothing.
    /// </summary>
    private void selectHeroesIconBtn()
    {
        int num = int.Parse(UIButton.current.name);

        HeroesIconType = (eHeroIcon)num;

        if (bSelectListHeroIcon == true )
        {
            packet.Clear();
            packet.Add(CurrToggleState);
            packet.Add(HeroesIconType + 1);
            packet.Add(selectHeroManIdx);
            NetworkCS.instance.Connect(PacketType.BossRaid_BossRaidEquipTeamInHeroRequestParameter, packet, RevDelegate);
            StartCoroutine(networkRev(PacketType.BossRaid_BossRaidEquipTeamInHeroRequestParameter));
        }
        else
        {
            // 영웅이 없을 경우 탈착 불가능
            if(CurHeroesCompanionList[(int)HeroesIconType].idx != 0)
            {
                packet.Clear();
                packet.Add(CurrToggleState); 
                packet.Add(HeroesIconType + 1);
                NetworkCS.instance.Connect(PacketType.BossRaid_BossRaidUnEquipTeamInHeroRequestParameter, packet, RevDelegate);
                StartCoroutine(networkRev(PacketType.BossRaid_BossRaidUnEquipTeamInHeroRequestParameter));
            }
        }
    }

    /// <summary>
    /// Supporter slot tap with the same equip or unequip branching as the team slots. Here the
    /// request identifies the slot by the manidx stored in that supporter entry of the raid entry
    /// result, not by a team and slot number. The icon names are not set in this class and must
    /// already be "1", "2" and so on.
    /// </summary>
    private void selectSupportersIconBtn()
    {
        int num = int.Parse(UIButton.current.name);
        SupportersIconIdx = num;

        if (bSelectListHeroIcon == true)
        {
            packet.Clear();
            packet.Add(_uiController.BossRaid_EnterBossRaidResult.supportors[SupportersIconIdx - 1].manidx);
            packet.Add(selectHeroManIdx);
            NetworkCS.instance.Connect(PacketType.BossRaid_BossRaidSupportsEquipRequestParameter, packet, RevDelegate);
            StartCoroutine(networkRev(PacketType.BossRaid_BossRaidSupportsEquipRequestParameter));
        }
        else
        {
            // 영웅이 없을 경우 탈착 불가능
            if (CurSupportersCompanionList[SupportersIconIdx - 1].idx != 0)
            {
                packet.Clear();
                packet.Add(_uiController.BossRaid_EnterBossRaidResult.supportors[SupportersIconIdx - 1].manidx);
                NetworkCS.instance.Connect(PacketType.BossRaid_BossRaidSupportsUnEquipRequestParameter, packet, RevDelegate);
                StartCoroutine(networkRev(PacketType.BossRaid_BossRaidSupportsUnEquipRequestParameter));
            }
        }
    }
    #region >>> PetIconObject >>>
    /// <summary>
    /// Pet slot tap, which can only remove a pet. It recomputes the flag from the "card" child and
    /// sends a disjoin only when the flag is true and the slot holds a pet; otherwise it only
    /// records the tapped slot.
    /// </summary>
    private void selectPetsIconBtn()
    {
        if (PetsIconManage[0].transform.FindChild("card").gameObject.activeSelf == true)
        {
            bSelectListPetIcon = false;
        }
        else
        {
            bSelectListPetIcon = true;
        }

        int num = int.Parse(UIButton.current.name);
        PetsIconType = (ePetIcon)num;

        if (bSelectListPetIcon == true && CurPetsCompanionList[(int)PetsIconType].idx != 0)
        {
            //해제만
            selectPetManIdx = 0;
            packet.Clear();
            packet.Add(CurrToggleState);
            packet.Add(PetsIconType + 1);
            NetworkCS.instance.Connect(PacketType.BossRaid_DisjoinPet_BossRaidTeamRequestParameter, packet, RevDelegate);
            StartCoroutine(networkRev(PacketType.BossRaid_DisjoinPet_BossRaidTeamRequestParameter));

            // 해제하고 selectlist상태로 둔다.
            bSelectListPetIcon = false;
        }
    }
    #endregion
    #region >>> SkillInfoObject >>>
    /// <summary>
    /// Skill tooltip for the leader. The tapped trigger's name selects the skill: 1 is the primary
    /// skill with a cooldown line when skillcool is above 0, 2 is the secondary skill shown with a
    /// fixed localized text, and 3 is primary2. A failed table lookup logs an error and shows no
    /// popup.
    /// </summary>
    private void selectLeaderSkillExplainBtn()
    {
        int num = int.Parse(UIEventTrigger.current.name);

        HeroBases heroBaseData = TableManagerCS.instance.HeroTable.FindHeroBase(HeroesIconManage[0].heroCompanionData.idx) as HeroBases;

        string titleStr = string.Empty;
        string descriptionStr = string.Empty;
        string infoStr = string.Empty;

        switch (num)
        {
            case 1:
                {
                    SkillDesc skillPrimaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;


                    if (!TableManagerCS.instance.SkillPrimaryHeroTable.Find(heroBaseData.skillprimary, ref skillPrimaryHeroData, ref skillOptionData))
                    {
                        Debug.LogError("[Error] BossRaidTeamSetting selectLeaderSkillExplainBtn SkillPrimaryHeroTable is null");
                        return;
                    }

                    titleStr = skillPrimaryHeroData.skillname;
                    descriptionStr = skillPrimaryHeroData.explain;

                    // With skillcool 0 or below, infoStr stays empty and the popup shows no
                    // cooldown line.
                    if (heroBaseData.skillcool > 0)
                    {
                        infoStr = SSLocalization.Format("heroInfo", 45, heroBaseData.skillcool);
                    }

                    SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0);
                    PopupManager.instance.MakeSmallPopupSkill(
                        PopupType.SMALLPOP,
                        titleStr, infoStr, descriptionStr, transform.position,
                        UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f), 1.0f);
                }
                break;

            // 연합스킬
            case 2:
                {
                    SkillDesc skillSecondaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;
                    
                    if (!TableManagerCS.instance.SkillSecondaryHeroTable.Find(heroBaseData.skillsecondary, ref skillSecondaryHeroData, ref skillOptionData))
                    {
                        Debug.LogError("[Error] BossRaidTeamSetting selectLeaderSkillExplainBtn SkillSecondaryHeroTable is null");
                        return;
                    }

                    titleStr = skillSecondaryHeroData.skillname;
                    descriptionStr = SSLocalization.Format("BossRaidUI", 204);

                    SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0);
                    PopupManager.instance.MakePopup(
                        PopupType.SMALLPOP,
                        descriptionStr, null, null, 
                        UIEventTrigger.current.transform.position + new Vector3(0.3f, -0.07f), 1.0f);
                }
                break;

            case 3:
                {
                    SkillDesc skillPrimaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;

                    if (!TableManagerCS.instance.SkillPrimaryHeroTable2.Find(heroBaseData.skillprimary2, ref skillPrimaryHeroData, ref skillOptionData))
                    {
                        Debug.LogError("[Error] BossRaidTeamSetting selectLeaderSkillExplainBtn SkillPrimaryHeroTable is null");
                        return;
                    }

                    titleStr = skillPrimaryHeroData.skillname;
                    descriptionStr = skillPrimaryHeroData.explain;

                    SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0);
                    PopupManager.instance.MakeSmallPopupSkill(
                        PopupType.SMALLPOP,
                        titleStr, infoStr, descriptionStr, transform.position,
                        UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f), 1.0f);
                }
                break;
        }
    }


    /// <summary>
    /// Skill tooltip for the two member slots of an independent team. The parent object name
    /// "Suppoter1" or "Suppoter2" maps to member slot 1 or 2 of HeroesIconManage; any other parent
    /// leaves the index at -1 and nothing happens.
    /// </summary>
    private void selectSupporterSkillExplainBtn()
    {
        int supporterIdx = -1;
        Transform objTransform = UIEventTrigger.current.transform.parent;
        switch (objTransform.name)
        {
            case "Suppoter1":
                supporterIdx = 1;
                break;
            case "Suppoter2":
                supporterIdx = 2;
                break;
        }

        if (supporterIdx > 0)
        {
            HeroBases heroBaseData = TableManagerCS.instance.HeroTable.FindHeroBase(HeroesIconManage[supporterIdx].heroCompanionData.idx) as HeroBases;

            string titleStr = string.Empty;
            string descriptionStr = string.Empty;
            string infoStr = string.Empty;

            SkillDesc skillDescData = null;
            SkillOptionDesc skillOptionData = null;

            // Trigger name 1 shows the primary skill with the cooldown line, and 2 shows primary2.
            // Any other name leaves bSuccess false, so the error is logged and no popup appears.
            int skillSlotIdx = int.Parse(UIEventTrigger.current.name);
            bool bSuccess = false;
            switch (skillSlotIdx)
            {
                case 1:
                    {
                        bSuccess = TableManagerCS.instance.SkillPrimaryHeroTable.Find(heroBaseData.skillprimary, ref skillDescData, ref skillOptionData);
                        if (heroBaseData.skillcool > 0)
                        {
                            infoStr = SSLocalization.Format("heroInfo", 45, heroBaseData.skillcool);
                        }
                    }
                    break;
                case 2:
                    {
                        bSuccess = TableManagerCS.instance.SkillPrimaryHeroTable2.Find(heroBaseData.skillprimary2, ref skillDescData, ref skillOptionData);
                    }
                    break;
            }

            if (!bSuccess)
            {
                Debug.LogError("[Error] BossRaidTeamSetting selectLeaderSkillExplainBtn SkillPrimaryHeroTable is null");
                return;
            }

            titleStr = skillDescData.skillname;
            descriptionStr = skillDescData.explain;

            SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0);
            PopupManager.instance.MakeSmallPopupSkill(
                PopupType.SMALLPOP,
                titleStr, infoStr, descriptionStr, transform.position,
                UIEventTrigger.current.transform.position + new Vector3(-0.2f, 0.2f), 1.0f);
        }
    }
    #endregion

    #region >>> Storage
    /// <summary>
    /// Switches the storage tab. Asking for the current state does nothing, the click sound is
    /// skipped only on the first call, and any armed hero is disarmed. The loop walks both tabs;
    /// for example, with Pet (2), i = 0 hides the hero tab and StorageObjs[0], and i = 1 shows the
    /// pet tab and StorageObjs[1].
    /// </summary>
    private void setStorageState(eStorageSectionState _state)
    {
        if (_state == _StorageSectionState)
            return;

        if (_StorageSectionState != eStorageSectionState.None)
            SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0);

        _StorageSectionState = _state;

        setAllVisibleStorageIconArrow(false);

        int idx = (int)eStorageSectionState.Max;
        for (int i = 0; i < idx; ++i)
        {
            if (_StorageSectionState == eStorageSectionState.Hero + i)
            {
                setVisibleStorageTab(eStorageSectionState.Hero + i, true);
                StorageObjs[i].SetActive(true);
            }
            else
            {
                setVisibleStorageTab(eStorageSectionState.Hero + i, false);
                StorageObjs[i].SetActive(false);
            }
        }

        switch(_state)
        {
            case eStorageSectionState.Hero:
                sortHeroStorageList();
                break;
            case eStorageSectionState.Pet:
                sortPetStorageList();
                // The pet tab's explanation label is set each time that tab is opened.
                StorageExplainLabels[(int)eStorageSectionState.Pet - 1].text = SSLocalization.Format("BossRaidUI", 277);
                break;
        }
    }

    /// <summary>
    /// Enables or disables the tab's BoxCollider so it can or cannot be tapped; setTeamState uses
    /// this to lock the pet tab while the supporter section is open.
    /// </summary>
    private void setColliderStorageTab(eStorageSectionState _state, bool _bCollider)
    {
        if(_bCollider == true)
        {
            StorageTabObjs[(int)_state - 1].GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            StorageTabObjs[(int)_state - 1].GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Each tab has an on object and an off object that are always set opposite to each other.
    /// </summary>
    private void setVisibleStorageTab(eStorageSectionState _state, bool _bVisible)
    {
        StorageToggleOnObjs[(int)_state - 1].SetActive(_bVisible);
        StorageToggleOffObjs[(int)_state - 1].SetActive(!_bVisible);
    }

    /// <summary>
    /// Refreshes each lobby hero's c_state first, so cells built here reflect current team
    /// membership. It then drops heroes below c_grade 5, sorts the list, adds one cell per
    /// remaining hero and binds every cell button to the storage handler. EventDelegate.Set
    /// replaces any earlier binding, so repeated rebuilds do not stack handlers.
    /// </summary>
    private void setHeroStorage()
    {

        SetCState();

        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; ++i )
        {
            if (_uiController.GetEnterLobby.heroes[i].c_grade < 5)
                ignoreList.Add(_uiController.GetEnterLobby.heroes[i].manidx);
        }

        HeroGrid.ClearItem(false);
        _uiController.SortHero();
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            if(ignoreList.Contains(_uiController.GetEnterLobby.heroes[i].manidx) == false)
            {
                ItemCellData itemData = new ItemCellData();
                itemData.heroCompanionData = _uiController.GetEnterLobby.heroes[i];
                itemData.uiState = 2;
                HeroGrid.AddItem(itemData, false);
            }
        }
        HeroGrid.UpdateAllCellData();

        UIButton[] btns = HeroGrid.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < btns.Length; i++)
        {
            EventDelegate.Set(btns[i].onClick, selectHeroStorageIconBtn);
        }
    }

    /// <summary>
    /// Pet counterpart of setHeroStorage: refreshes pet c_state, sorts, adds every lobby pet
    /// without filtering, and binds each cell button to selectPetStorageIconBtn.
    /// </summary>
    private void setPetStorage()
    {
        SetPetCState();

        PetGrid.ClearItem(false);

        _uiController.SortPet();

        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; i++)
        {
            ItemCellData itemData = new ItemCellData();
            itemData.petCompanionData = _uiController.GetEnterLobby.petList[i];
            itemData.uiState = 2;
            PetGrid.AddItem(itemData, false);
        }
        PetGrid.UpdateAllCellData();

        // 버튼 
        UIButton[] btns = PetGrid.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < btns.Length; i++)
        {
            EventDelegate.Set(btns[i].onClick, selectPetStorageIconBtn);
        }
    }

    #endregion

    /// <summary>
    /// Switching to the state already shown does nothing. Otherwise the outgoing state becomes
    /// PrevToggleState, which is SUPPORTERS when leaving that section; setTeamState relies on that
    /// to unlock the pet tab. Entering the supporter section forces the hero storage tab, because
    /// the pet tab is locked there.
    /// </summary>
    private void selectToggleState(RaidTeamSelectState _state)
    {
        if (CurrToggleState == _state)
            return;

        PrevToggleState = CurrToggleState;
        CurrToggleState = _state;

        if(bTeamToggleSelect)
        {
            SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE, 0);
            bTeamToggleSelect = false;
        }

        setTeamState(CurrToggleState);
        if(CurrToggleState == RaidTeamSelectState.SUPPORTERS)
        {
            SelectHeroStorageToggleBtn();
        }
    }

    /// <summary>
    /// Redraws the screen for a team or the supporter section. Every team toggle is hidden first so
    /// only one stays visible. It always disarms any armed hero and saves the state to PlayerPrefs,
    /// which Awake reads on the next open.
    /// </summary>
    private void setTeamState(RaidTeamSelectState _state)
    {
        for(int i = 0 ; i < HeroesToggle.Length; i++)
        {
            HeroesToggle[i].SetActive(false);
        }
        SupportersToggle.SetActive(false);

        if (_state == RaidTeamSelectState.SUPPORTERS)
        {
            SectionToggle[(int)eToggleSectionState.HERO_SECTION].SetActive(false);
            SectionToggle[(int)eToggleSectionState.SUPPORTER_SECTION].SetActive(true);

            SupportersToggle.SetActive(true);

            setSupportersIcon();
            setSupportersAbility();

            // Pets cannot join the supporter team, so the pet tab stops taking taps here.
            setColliderStorageTab(eStorageSectionState.Pet, false);
            sortHeroStorageList();

            StorageExplainLabels[(int)eStorageSectionState.Hero - 1].text = SSLocalization.Format("BossRaidUI", 223);
            
        }
        else
        {
            SectionToggle[(int)eToggleSectionState.HERO_SECTION].SetActive(true);
            SectionToggle[(int)eToggleSectionState.SUPPORTER_SECTION].SetActive(false);

            // Team numbers start at 1, so team 1 uses HeroesToggle[0].
            HeroesToggle[(int)_state - 1].SetActive(true);
            // setHeroes runs before setPets, because setPets reuses the BossRaidHeroesInfo that
            // setHeroes just selected. Slot data must be loaded before the icon and ability
            // methods read the arrays.
            setHeroes(_state);
            setHeroIcon();
            setHeroesAbility();

            setPets(_state);
            setPetIcon();


            // Only the supporter branch disables the pet tab, so it is re-enabled only when coming
            // back from there.
            if (PrevToggleState == RaidTeamSelectState.SUPPORTERS)
                setColliderStorageTab(eStorageSectionState.Pet, true);

            sortHeroStorageList();
            
            StorageExplainLabels[(int)eStorageSectionState.Hero - 1].text = SSLocalization.Format("BossRaidUI", 206);


            // Recorded in the shared raid entry result so that leaving or reopening the screen can
            // return to this team.
            _uiController.BossRaid_EnterBossRaidResult.lastUsingTeamidx = (int)_state;
        }



        
        setVisibleHeroStorageIconArrow(false);
        PlayerPrefs.SetInt("BossRaidTeamIdx", (int)_state);
    }

    /// <summary>
    /// Finds the team whose teamidx matches the state and caches it as BossRaidHeroesInfo. If no
    /// team matches, the previously cached team stays; the error is logged only when nothing was
    /// ever cached. Slots are cleared, then slot i takes the hero whose manidx matches teamlist[i],
    /// and heroes missing from the hero list leave their slot empty.
    /// </summary>
    private void setHeroes(RaidTeamSelectState _state)
    {
        for (int i = 0; i < _uiController.BossRaid_EnterBossRaidResult.teamlist.Count; ++i)
        {
            if(_uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamidx == (int)_state)
            {
                BossRaidHeroesInfo = _uiController.BossRaid_EnterBossRaidResult.teamlist[i];
                break;
            }
        }

        if(BossRaidHeroesInfo == null)
        {
            Debug.LogError("[Error] BossRaidTeamSetting setLeader BossRaidHeroesInfo is null");
            return;
        }

        for (int i = 0; i < CurHeroesCompanionList.Length; ++i)
        {
            CurHeroesCompanionList[i] = new HeroCompanion();
        }

        for (int i = 0; i < BossRaidHeroesInfo.teamlist.Count; ++i)
        {
            for(int j = 0; j < _uiController.GetHeroList.heroes.Count; ++j)
            {
                if(BossRaidHeroesInfo.teamlist[i].heromanidx == _uiController.GetHeroList.heroes[j].manidx)
                {
                    CurHeroesCompanionList[i] = _uiController.GetHeroList.heroes[j];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Uses the team already cached by setHeroes and searches only when none is cached. It resets
    /// the pet slots and fills them from the team's pet list by manidx; bSelectListPetIcon ends
    /// true only if at least one pet was found.
    /// </summary>
    private void setPets(RaidTeamSelectState _state)
    {
        if (BossRaidHeroesInfo == null)
        {
            for (int i = 0; i < _uiController.BossRaid_EnterBossRaidResult.teamlist.Count; ++i)
            {
                if (_uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamidx == (int)_state)
                {
                    BossRaidHeroesInfo = _uiController.BossRaid_EnterBossRaidResult.teamlist[i];
                    break;
                }
            }
        }

        if (BossRaidHeroesInfo == null)
        {
            Debug.LogError("[Error] BossRaidTeamSetting setLeader BossRaidHeroesInfo is null");
            return;
        }

        for (int i = 0; i < CurPetsCompanionList.Length; ++i)
        {
            CurPetsCompanionList[i] = new PetCompanion();
        }
        bSelectListPetIcon = false;
        for (int i = 0; i < BossRaidHeroesInfo.petlist.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.petList.Count; ++j)
            {
                if (BossRaidHeroesInfo.petlist[i].heromanidx == _uiController.GetEnterLobby.petList[j].manidx)
                {
                    CurPetsCompanionList[i] = _uiController.GetEnterLobby.petList[j];
                    bSelectListPetIcon = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the supporter slots from supportors in the raid entry result, matching heroes by
    /// manidx. Entries without a matching hero stay as empty companions with idx 0.
    /// </summary>
    private void setSupporters()
    {
        for (int i = 0; i < CurSupportersCompanionList.Length; ++i)
        {
            CurSupportersCompanionList[i] = new HeroCompanion();
        }
        for (int i = 0; i < _uiController.BossRaid_EnterBossRaidResult.supportors.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetHeroList.heroes.Count; ++j)
            {
                if (_uiController.BossRaid_EnterBossRaidResult.supportors[i].heromanidx == _uiController.GetHeroList.heroes[j].manidx)
                {
                    CurSupportersCompanionList[i] = _uiController.GetHeroList.heroes[j];
                    break;
                }
            }
        }
    }

    private void sortHeroStorageList()
    {

    }

    private void sortPetStorageList()
    {

    }

    /// <summary>
    /// Renames each team icon to its slot number so selectHeroesIconBtn can parse it, replaces its
    /// click handler and redraws the slot.
    /// </summary>
    private void setHeroIcon()
    {

        for (int i = 0; i < (int)eHeroIcon.MAX; ++i)
        {
            HeroesIconManage[i].name = i.ToString();
            HeroesIconManage[i].GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(HeroesIconManage[i].GetComponent<UIButton>().onClick, selectHeroesIconBtn);
            setHeroDetails((eHeroIcon)i);
        }
    }

    /// <summary>
    /// Same setup for the single pet slot, named "0" and bound to selectPetsIconBtn.
    /// </summary>
    private void setPetIcon()
    {
        for (int i = 0; i < (int)ePetIcon.MAX; ++i)
        {
            PetsIconManage[i].name = i.ToString();
            PetsIconManage[i].GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(PetsIconManage[i].GetComponent<UIButton>().onClick, selectPetsIconBtn);
            setPetDetails((ePetIcon)i);
        }
    }

    

    /// <summary>
    /// Rebinds and redraws every supporter icon; unlike the team icons, their names are left as
    /// they are.
    /// </summary>
    private void setSupportersIcon()
    {
        for (int i = 0; i < SupportersIconManage.Length; ++i)
        {
            SupportersIconManage[i].GetComponent<UIButton>().onClick.Clear();
            EventDelegate.Set(SupportersIconManage[i].GetComponent<UIButton>().onClick, selectSupportersIconBtn);
            setSupporterDetails(i);
        }
    }

    /// <summary>
    /// Computes and shows the leader's attack, defence and HP. GetAbilityEx fills the leader's base
    /// and member stats, and GetLeaderStatBySupportsEx returns the support-derived bonus. atk, def
    /// and maxHp sum the bonus terms and are used only for their sign, which picks the label's
    /// markup colour. With an empty leader slot they stay 0 and the labels show the unfilled
    /// ability objects.
    /// </summary>
    private void setHeroesAbility()
    {
        HeroCompanion LeaderData = CurHeroesCompanionList[0];
        CombatUnitAbilities leaderBaseAbilityInfo = new CombatUnitAbilities();
        CombatUnitAbilities leaderMemberAbilityInfo = new CombatUnitAbilities();
        CombatUnitAbilities leaderMemberAbilityInfoBuffState = new CombatUnitAbilities();
        float atk = 0f;
        float def = 0f;
        float maxHp = 0f;

        #region >>> 리더 본인 능력치 구하기 >>>

        if (LeaderData.idx != 0)
        {
            // The leader counts as a monthly hero when its idx appears in the lobby's monthly hero
            // list; only then are that list's modifier and ability values used, otherwise both
            // stay empty.
            bool isMonthlyHero = false;

            if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
            {
                for (int i = 0; i < _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Count; i++)
                {
                    if (LeaderData.idx == _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList[i].value)
                    {
                        isMonthlyHero = true;

                        break;
                    }
                }
            }
            CombatUnitAbilityMods inMonthOfHeroCUAMod = new CombatUnitAbilityMods();
            CombatUnitAbilities inMonthOfHeroCUA = new CombatUnitAbilities();

            if (isMonthlyHero == true)
            {
                if (_uiController.GetEnterLobby.monthOfHeroInfo.modInfo != null)
                    inMonthOfHeroCUAMod = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
                if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
                    inMonthOfHeroCUA = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
            }

            CombatUnitAbilities guildBuffCUA = new CombatUnitAbilities();
            CombatUnitAbilityMods guildBuffCUAMod = new CombatUnitAbilityMods();

            HeroCombatRoleType leaderRoleType = TableManagerCS.instance.HeroTable.FindHeroBase(LeaderData.idx).HEROTYPE;

            GuildBuffProcessor tempBuffProc = null;
            GuildBuffPrimeDesc guildBuffInfo = null;

            // Only activated guild buffs whose processor matches the leader's combat role are
            // added, both flat values and rate modifiers.
            for (int i = 0; i < _uiController.GetEnterLobby.activatedguildbuffList.Count; i++)
            {
                guildBuffInfo = _uiController.GetEnterLobby.activatedguildbuffList[i];
                tempBuffProc = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(guildBuffInfo.buffidx, guildBuffInfo.bufflv).processor;
                if (tempBuffProc != null && tempBuffProc.IsMatch(leaderRoleType))
                {
                    if (tempBuffProc.cua != null)
                        guildBuffCUA.Add(tempBuffProc.cua);
                    if (tempBuffProc.mod != null)
                        guildBuffCUAMod.Add(tempBuffProc.mod);
                }
            }
            
            CombatUnitAbilities teamSetAbilities = new CombatUnitAbilities();
            CombatUnitAbilityMods teamSetAbilitiesMod = new CombatUnitAbilityMods();
            CombatUnitAbilities costumeAbilities = new CombatUnitAbilities();
            SupportPassiveBuff leaderMemberSpt = new SupportPassiveBuff();
            
            TableManagerCS.instance.HeroTable.GetAbilityEx(LeaderData,
                                            leaderBaseAbilityInfo,
                                            leaderMemberAbilityInfo,
                                            null,
                                            inMonthOfHeroCUAMod,
                                            inMonthOfHeroCUA,
                                            guildBuffCUA,
                                            guildBuffCUAMod,
                                            teamSetAbilities,
                                            teamSetAbilitiesMod,
                                            null,
                                            TableManagerCS.instance.EquipItemTable,
                                            TableManagerCS.instance.SetItemTable,
                                            TableManagerCS.instance.JewelTable,
                                            _uiController.GetEnterLobby.runes,
                                            costumeAbilities,
                                            leaderMemberSpt,
                                            _uiController.GetEnterLobby.costumeList
                                            );
            #endregion

            #region >>> 서포터 능력치 구하기 >>>
            // The supporter count passed in comes from the player level table row whose level
            // equals the player's current level.
            leaderMemberAbilityInfoBuffState = TableManagerCS.instance.HeroTable.GetLeaderStatBySupportsEx(CurHeroesCompanionList.ToList(),
                                                                                                            _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList,
                                                                                                            _uiController.GetEnterLobby.activatedguildbuffList,
                                                                                                            TableManagerCS.instance.PlayerStatusTable.levellist.Find(row => row.uLv == _uiController.GetEnterLobby.curPlayerLevelInfo.curLv).sprtCnt,
                                                                                                            TableManagerCS.instance.EquipItemTable,
                                                                                                            TableManagerCS.instance.SetItemTable,
                                                                                                            TableManagerCS.instance.JewelTable,
                                                                                                            null,
                                                                                                            _uiController.GetEnterLobby.monthOfHeroInfo.modInfo,
                                                                                                            _uiController.GetEnterLobby.monthOfHeroInfo.cua,
                                                                                                            _uiController.GetEnterLobby.runes,
                                                                                                            _uiController.GetEnterLobby.costumeList,
                                                                                                             null,
                                                                                                             null,
                                                                                                             null,
                                                                                                            SupportersAbilityInfo,
                                                                                                            true);
            #endregion


            #region >>> 의상 능력 >>>
            CostumeStatDesc curCostumeStat = TableManagerCS.instance.HeroTable.GetCostumeAbility(LeaderData, _uiController.GetEnterLobby.costumeList);

            // The supporters' defence rate counts toward the leader's def total only when at least
            // one member slot (1 or 2) holds a hero.
            bool isHeroMember = false;
            for (int i = 1; i < (int)eHeroIcon.MAX; ++i)
            {
                if (CurHeroesCompanionList[i].idx != 0)
                {
                    isHeroMember = true;
                    break;
                }
            }

            int addSptAbilitySum = 0;

            if (isHeroMember)
            {
                addSptAbilitySum = SupportersAbilityInfo.defPWRate;
            }
            #endregion

            //공/방/체
            atk = leaderMemberAbilityInfoBuffState.atkPW + inMonthOfHeroCUAMod.atkPWRate + inMonthOfHeroCUA.atkPW + guildBuffCUAMod.atkPWRate
                + guildBuffCUA.atkPW + teamSetAbilitiesMod.atkPWRate + teamSetAbilities.atkPW + curCostumeStat.atkRate;
            def = leaderMemberAbilityInfoBuffState.defPW + inMonthOfHeroCUAMod.defPWRate + inMonthOfHeroCUA.defPW + guildBuffCUAMod.defPWRate
                       + guildBuffCUA.defPW + teamSetAbilitiesMod.defPWRate + teamSetAbilities.defPW + curCostumeStat.defRate + addSptAbilitySum;
            maxHp = leaderMemberAbilityInfoBuffState.maxHp + inMonthOfHeroCUAMod.maxHPRate + inMonthOfHeroCUA.maxHp + guildBuffCUAMod.maxHPRate
                        + guildBuffCUA.maxHp + teamSetAbilitiesMod.maxHPRate + teamSetAbilities.maxHp + curCostumeStat.hpRate;
        }
        #region >>> ability >>>
        // A positive bonus total shows base plus member plus support in one markup colour and a
        // negative total in another. A zero total shows only base plus member without markup. For
        // example, if every bonus term is 0, the attack label shows only
        // leaderBaseAbilityInfo.atkPW plus leaderMemberAbilityInfo.atkPW.
        if (atk > 0)
        {
            TeamLeaderAbilityLabels[0].text = string.Format("[A0FF30]{0}[-]", leaderBaseAbilityInfo.atkPW + leaderMemberAbilityInfoBuffState.atkPW + leaderMemberAbilityInfo.atkPW);//base + spt
        }
        else if (atk < 0)
        {
            TeamLeaderAbilityLabels[0].text = string.Format("[BF1915]{0}[-]", leaderBaseAbilityInfo.atkPW + leaderMemberAbilityInfoBuffState.atkPW + leaderMemberAbilityInfo.atkPW);//base + spt
        }
        else
        {
            TeamLeaderAbilityLabels[0].text = string.Format("{0}", leaderBaseAbilityInfo.atkPW + leaderMemberAbilityInfo.atkPW);//base
        }

        if (def > 0)
        {
            TeamLeaderAbilityLabels[1].text = string.Format("[A0FF30]{0}[-]", leaderBaseAbilityInfo.defPW + leaderMemberAbilityInfoBuffState.defPW + leaderMemberAbilityInfo.defPW);//base + spt
        }
        else if (def < 0)
        {
            TeamLeaderAbilityLabels[1].text = string.Format("[BF1915]{0}[-]", leaderBaseAbilityInfo.defPW + leaderMemberAbilityInfoBuffState.defPW + leaderMemberAbilityInfo.defPW);//base + spt
        }
        else
        {
            TeamLeaderAbilityLabels[1].text = string.Format("{0}", leaderBaseAbilityInfo.defPW + leaderMemberAbilityInfo.defPW);//base
        }

        if (maxHp > 0)
        {
            TeamLeaderAbilityLabels[2].text = string.Format("[A0FF30]{0}[-]", leaderBaseAbilityInfo.maxHp + leaderMemberAbilityInfoBuffState.maxHp + leaderMemberAbilityInfo.maxHp);//base + spt
        }
        else if (maxHp < 0)
        {
            TeamLeaderAbilityLabels[2].text = string.Format("[BF1915]{0}[-]", leaderBaseAbilityInfo.maxHp + leaderMemberAbilityInfoBuffState.maxHp + leaderMemberAbilityInfo.maxHp);//base + spt
        }
        else
        {
            TeamLeaderAbilityLabels[2].text = string.Format("{0}", leaderBaseAbilityInfo.maxHp + leaderMemberAbilityInfo.maxHp);//base 
        }


        TeamSupporterAbilityLabel[0].text = string.Format("+{0}", leaderMemberAbilityInfoBuffState.atkPW);
        TeamSupporterAbilityLabel[1].text = string.Format("+{0}", leaderMemberAbilityInfoBuffState.defPW);
        TeamSupporterAbilityLabel[2].text = string.Format("+{0}", leaderMemberAbilityInfoBuffState.maxHp);
        #endregion
    }

    /// <summary>
    /// Rebuilds SupportersAbilityInfo from scratch. Supporters below
    /// GameConstraints.BossRaid_TeamSettingSupporters_MinGrade add nothing. Each other supporter
    /// adds the rate of its grade and role: attack adds skill power, defence adds defence, support
    /// adds heal, and the all role adds all three. For example, two qualifying defence supporters
    /// with defPWRate 5 each give 10.
    /// </summary>
    private void setSupportersAbility()
    {
        int supporterMemberRank = 0;
        HeroCombatRoleType supporterMemberHeroType = HeroCombatRoleType.none;

        SupportersAbilityInfo = new BossRaidBaseTable.SupportersInfo();

        BossRaidBaseTable.SupportersInfo supporterTempSpt = null;

        for (int i = 0; i < CurSupportersCompanionList.Length; ++i)
        {
            if (CurSupportersCompanionList[i].idx != 0)
            {
                supporterMemberRank = TableManagerCS.instance.HeroTable.FindHeroBase(CurSupportersCompanionList[i].idx).grade;
                if (supporterMemberRank >= GameConstraints.BossRaid_TeamSettingSupporters_MinGrade)
                {
                    supporterMemberHeroType = TableManagerCS.instance.HeroTable.FindHeroBase(CurSupportersCompanionList[i].idx).HEROTYPE;
                    supporterTempSpt = TableManagerCS.instance.BossRaidBaseTable.FindSupporterInfo(supporterMemberRank, supporterMemberHeroType);
                    switch (supporterMemberHeroType)
                    {
                        case HeroCombatRoleType.atk:
                            SupportersAbilityInfo.skillPWRate += supporterTempSpt.skillPWRate;
                            break;
                        case HeroCombatRoleType.def:
                            SupportersAbilityInfo.defPWRate += supporterTempSpt.defPWRate;
                            break;
                        case HeroCombatRoleType.sup:
                            SupportersAbilityInfo.healPWRate += supporterTempSpt.healPWRate;
                            break;
                        case HeroCombatRoleType.all:
                            SupportersAbilityInfo.skillPWRate += supporterTempSpt.skillPWRate;
                            SupportersAbilityInfo.defPWRate += supporterTempSpt.defPWRate;
                            SupportersAbilityInfo.healPWRate += supporterTempSpt.healPWRate;
                            break;
                    }
                }
            }
        }

        #region >>> ability >>>
        SupportersAbilityLabel[0].text = SSLocalization.Format("BossRaidUI", 89, SupportersAbilityInfo.skillPWRate);
        SupportersAbilityLabel[1].text = SSLocalization.Format("BossRaidUI", 90, SupportersAbilityInfo.healPWRate);
        SupportersAbilityLabel[2].text = SSLocalization.Format("BossRaidUI", 91, SupportersAbilityInfo.defPWRate);
        #endregion
    }

    /// <summary>
    /// Redraws one team slot. A filled slot loads the hero icon and the skill icons with their
    /// tooltip and deselect handlers; the leader uses LeaderSkillInfo children 1 to 3, and members
    /// use SupporterSkillInfo[slot - 1]. A slot without primary2 shows a lock that opens a fixed
    /// popup. An empty slot shows the no-image object, releases skill textures and clears their
    /// handlers. Both cases toggle the monthly-hero line.
    /// </summary>
    private void setHeroDetails(eHeroIcon _type)
    {
        if (_type == eHeroIcon.LEADER)
        {
            // Locks are cleared before the leader's skills are drawn, and each skill branch below
            // sets its own lock state again.
            LeaderSkillInfo.transform.FindChild("1/lock").gameObject.SetActive(false);
            LeaderSkillInfo.transform.FindChild("2/lock").gameObject.SetActive(false);
            LeaderSkillInfo.transform.FindChild("3/lock").gameObject.SetActive(false);
        }

        if (CurHeroesCompanionList[(int)_type].idx != 0)
        {
            HeroIconNoImg[(int)_type].SetActive(false);
            HeroesIconManage[(int)_type].SetHero(CurHeroesCompanionList[(int)_type], 0f, false, true);

            HeroBases heroBaseData = TableManagerCS.instance.HeroTable.FindHeroBase(HeroesIconManage[(int)_type].heroCompanionData.idx) as HeroBases;

            if (_type == eHeroIcon.LEADER)
            {
                if(heroBaseData.skillprimary != 0)
                {
                    LeaderSkillInfo.transform.FindChild("1/lock").gameObject.SetActive(false);

                    SkillDesc skillPrimaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;
                     TableManagerCS.instance.SkillPrimaryHeroTable.Find(heroBaseData.skillprimary, ref skillPrimaryHeroData, ref skillOptionData);
                     LeaderSkillInfo.transform.FindChild(1.ToString()).GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOptionData.g_index);
                     LeaderSkillInfo.transform.FindChild(1.ToString()).GetComponent<UIEventTrigger>().onClick.Clear();
                     EventDelegate.Set(LeaderSkillInfo.transform.FindChild(1.ToString()).GetComponent<UIEventTrigger>().onClick, selectLeaderSkillExplainBtn);
                     LeaderSkillInfo.transform.FindChild(1.ToString()).GetComponent<UIEventTrigger>().onDeselect.Clear();
                     EventDelegate.Set(LeaderSkillInfo.transform.FindChild(1.ToString()).GetComponent<UIEventTrigger>().onDeselect, PopupManager.instance.RemoveSmallPops);                     
                }

                if(heroBaseData.skillsecondary != 0)
                {
                    LeaderSkillInfo.transform.FindChild("2/lock").gameObject.SetActive(true);

                    SkillDesc skillSecondaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;
                    TableManagerCS.instance.SkillSecondaryHeroTable.Find(heroBaseData.skillsecondary, ref skillSecondaryHeroData, ref skillOptionData);
                    LeaderSkillInfo.transform.FindChild(2.ToString()).GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOptionData.g_index);
                    LeaderSkillInfo.transform.FindChild(2.ToString()).GetComponent<UIEventTrigger>().onClick.Clear();
                     EventDelegate.Set(LeaderSkillInfo.transform.FindChild(2.ToString()).GetComponent<UIEventTrigger>().onClick, selectLeaderSkillExplainBtn);
                    LeaderSkillInfo.transform.FindChild(2.ToString()).GetComponent<UIEventTrigger>().onDeselect.Clear();
                     EventDelegate.Set(LeaderSkillInfo.transform.FindChild(2.ToString()).GetComponent<UIEventTrigger>().onDeselect, PopupManager.instance.RemoveSmallPops);
                }

                if(heroBaseData.skillprimary2 != 0)
                {
                    SkillDesc skillPrimaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;
                    TableManagerCS.instance.SkillPrimaryHeroTable2.Find(heroBaseData.skillprimary2, ref skillPrimaryHeroData, ref skillOptionData);
                    LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOptionData.g_index);
                    LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onClick.Clear();
                     EventDelegate.Set(LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onClick, selectLeaderSkillExplainBtn);
                     LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onDeselect.Clear();
                    EventDelegate.Set(LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onDeselect, PopupManager.instance.RemoveSmallPops);
                }
                else
                {
                    LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<IconLoad>().ReleaseTexture();
                    LeaderSkillInfo.transform.FindChild("3/lock").gameObject.SetActive(true);
                    LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onClick.Clear();
                    EventDelegate.Set(LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onClick,
                    () =>
                    {
                        PopupManager.instance.MakePopup(
                            PopupType.SMALLPOP2,
                            SSLocalization.Format("Hero_Equip", 102), null, null,
                            UIEventTrigger.current.transform.position + new Vector3(0.7f, -0.05f), 1.0f);
                    });
                    LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onDeselect.Clear();
                    EventDelegate.Set(LeaderSkillInfo.transform.FindChild(3.ToString()).GetComponent<UIEventTrigger>().onDeselect, PopupManager.instance.RemoveSmallPops);
                }

                // setActive hides or shows by shifting the object's z position, not by
                // deactivating it.
                setActive(HeroesIconManage[(int)_type].StateSprite.gameObject, true);

                // The monthly-hero line is shown when the slot hero's idx is in the lobby's
                // monthly hero list.
                if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Find(row => row.value == CurHeroesCompanionList[(int)_type].idx) != null)
                {
                    GameObject monthLine = HeroesIconManage[(int)_type].transform.FindChild("back/HeroMonthLine").gameObject;
                    monthLine.SetActive(true);
                }
                else
                {
                    GameObject monthLine = HeroesIconManage[(int)_type].transform.FindChild("back/HeroMonthLine").gameObject;
                    monthLine.SetActive(false);
                }
            }
            else
            {
                // skill
                if (heroBaseData.skillprimary != 0)
                {
                    SkillDesc skillPrimaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;
                    TableManagerCS.instance.SkillPrimaryHeroTable.Find(heroBaseData.skillprimary, ref skillPrimaryHeroData, ref skillOptionData);
                    Transform icon = SupporterSkillInfo[(int)_type - 1].transform.GetChild((int)eSupporterSkillInfo.FIRST);
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOptionData.g_index);
                     icon.GetComponent<UIEventTrigger>().onClick.Clear();
                     EventDelegate.Set(icon.GetComponent<UIEventTrigger>().onClick, selectSupporterSkillExplainBtn);
                     icon.GetComponent<UIEventTrigger>().onDeselect.Clear();
                    EventDelegate.Set(icon.GetComponent<UIEventTrigger>().onDeselect, PopupManager.instance.RemoveSmallPops);
                    setActive(icon.transform.FindChild("None").gameObject, false);
                }

                if (heroBaseData.skillprimary2 != 0)
                {
                    SkillDesc skillPrimaryHeroData = null;
                    SkillOptionDesc skillOptionData = null;
                    TableManagerCS.instance.SkillPrimaryHeroTable2.Find(heroBaseData.skillprimary2, ref skillPrimaryHeroData, ref skillOptionData);
                    Transform icon = SupporterSkillInfo[(int)_type - 1].transform.GetChild((int)eSupporterSkillInfo.SECOND);
                    icon.GetComponent<IconLoad>().LoadImageToAsset(ASSET_TYPE.ASSET_ICON_SKILL, skillOptionData.g_index);
                    icon.GetComponent<UIEventTrigger>().onClick.Clear();
                     EventDelegate.Set(icon.GetComponent<UIEventTrigger>().onClick, selectSupporterSkillExplainBtn);
                     icon.GetComponent<UIEventTrigger>().onDeselect.Clear();
                    EventDelegate.Set(icon.GetComponent<UIEventTrigger>().onDeselect, PopupManager.instance.RemoveSmallPops);
                    setActive(icon.transform.FindChild("None").gameObject, false);
                    icon.transform.FindChild("lock").gameObject.SetActive(false);
                }
                else
                {
                    Transform icon = SupporterSkillInfo[(int)_type - 1].transform.GetChild((int)eSupporterSkillInfo.SECOND);
                    setActive(icon.transform.FindChild("None").gameObject, false);
                    icon.transform.FindChild("lock").gameObject.SetActive(true);
                    icon.GetComponent<UIEventTrigger>().onClick.Clear();
                     EventDelegate.Set(icon.GetComponent<UIEventTrigger>().onClick,
                    () =>
                    {
                        PopupManager.instance.MakePopup(
                            PopupType.SMALLPOP2,
                            SSLocalization.Format("Hero_Equip", 102), null, null,
                            UIEventTrigger.current.transform.position + new Vector3(0.7f, -0.05f), 1.0f);
                    });
                    icon.GetComponent<UIEventTrigger>().onDeselect.Clear();
                    EventDelegate.Set(icon.GetComponent<UIEventTrigger>().onDeselect, PopupManager.instance.RemoveSmallPops);
                }

                if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Find(row => row.value == CurHeroesCompanionList[(int)_type].idx) != null)
                {
                    GameObject monthLine = HeroesIconManage[(int)_type].transform.FindChild("back/HeroMonthLine").gameObject;
                    monthLine.SetActive(true);
                }
                else
                {
                    GameObject monthLine = HeroesIconManage[(int)_type].transform.FindChild("back/HeroMonthLine").gameObject;
                    monthLine.SetActive(false);
                }
            }
        }
        else
        {
            HeroIconNoImg[(int)_type].SetActive(true);
            if (_type == eHeroIcon.LEADER)
            {    
                LeaderSkillInfo.transform.FindChild("1/None").gameObject .SetActive(true);
                LeaderSkillInfo.transform.FindChild("2/None").gameObject.SetActive(true);
                LeaderSkillInfo.transform.FindChild("3/None").gameObject.SetActive(true);
                HeroesIconManage[(int)_type].StateSprite.gameObject.SetActive(false);
                LeaderSkillInfo.transform.FindChild("1").GetComponent<IconLoad>().ReleaseTexture();
                LeaderSkillInfo.transform.FindChild("2").GetComponent<IconLoad>().ReleaseTexture();
                LeaderSkillInfo.transform.FindChild("3").GetComponent<IconLoad>().ReleaseTexture();
                LeaderSkillInfo.transform.FindChild("1").GetComponent<UIEventTrigger>().onClick.Clear();
                LeaderSkillInfo.transform.FindChild("1").GetComponent<UIEventTrigger>().onDeselect.Clear();
                LeaderSkillInfo.transform.FindChild("2").GetComponent<UIEventTrigger>().onClick.Clear();
                LeaderSkillInfo.transform.FindChild("2").GetComponent<UIEventTrigger>().onDeselect.Clear();
                LeaderSkillInfo.transform.FindChild("3").GetComponent<UIEventTrigger>().onClick.Clear();             
                LeaderSkillInfo.transform.FindChild("3").GetComponent<UIEventTrigger>().onDeselect.Clear();
            }
            else
            {    
                Transform primaryIcon = SupporterSkillInfo[(int)_type - 1].transform.GetChild((int)eSupporterSkillInfo.FIRST);
                Transform secondaryIcon = SupporterSkillInfo[(int)_type - 1].transform.GetChild((int)eSupporterSkillInfo.SECOND);
                
                primaryIcon.GetComponent<IconLoad>().ReleaseTexture();
                setActive(primaryIcon.transform.FindChild("None").gameObject, true);
                primaryIcon.GetComponent<UIEventTrigger>().onClick.Clear();
                primaryIcon.GetComponent<UIEventTrigger>().onDeselect.Clear();

                secondaryIcon.GetComponent<IconLoad>().ReleaseTexture();
                setActive(secondaryIcon.transform.FindChild("None").gameObject, true);
                secondaryIcon.transform.FindChild("lock").gameObject.SetActive(false);
                secondaryIcon.GetComponent<UIEventTrigger>().onClick.Clear();
                secondaryIcon.GetComponent<UIEventTrigger>().onDeselect.Clear();
            }

            HeroesIconManage[(int)_type].StateSprite.gameObject.SetActive(false);
            GameObject monthLine = HeroesIconManage[(int)_type].transform.FindChild("back/HeroMonthLine").gameObject;
            monthLine.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the pet icon for a filled slot, or the no-image object for an empty one.
    /// </summary>
    private void setPetDetails(ePetIcon _type)
    {
        if (CurPetsCompanionList[(int)_type].idx != 0)
        {
            PetsIconManage[(int)_type].SetPet(CurPetsCompanionList[(int)_type], 0f, false, true);
            PetIconNoImg[(int)_type].SetActive(false);
        }
        else
        {
            
            PetIconNoImg[(int)_type].SetActive(true);
        }
    }

    /// <summary>
    /// Redraws a supporter slot from its zero-based index; an empty slot also hides the monthly
    /// line.
    /// </summary>
    private void setSupporterDetails(int _num)
    {
        if (CurSupportersCompanionList[_num].idx != 0)
        {
            SupportersIconManage[_num].SetHero(CurSupportersCompanionList[_num], 0, false, true);
            SupportersIconNoImg[_num].SetActive(false);
        }
        else
        {
            SupportersIconManage[_num].monthLine.SetActive(false);
            SupportersIconNoImg[_num].SetActive(true);
        }
    }

    /// <summary>
    /// Runs after a team slot reply: redraws the slot and leader stats, then rebuilds the hero
    /// storage so each cell's state reflects the new team.
    /// </summary>
    private void equipHero(eHeroIcon _type)
    {
        setHeroDetails(_type);
        setHeroesAbility();
        sortHeroStorageList();

        setHeroStorage();
    }

    /// <summary>
    /// Pet counterpart of equipHero, rebuilding the pet storage after the slot redraw.
    /// </summary>
    private void equipPet(ePetIcon _type)
    {
        setPetDetails(_type);
        sortPetStorageList();

        setPetStorage();
    }

    /// <summary>
    /// Supporter counterpart: redraws the slot, re-sums the supporter rates, and rebuilds the hero
    /// storage.
    /// </summary>
    private void equipSupporter(int _num)
    {
        setSupporterDetails(_num);
        setSupportersAbility();
        sortHeroStorageList();

        setHeroStorage();
    }

    /// <summary>
    /// Waits at least one frame and then until RevDelegate stores the reply. When
    /// NetworkCS.ResultValue is 0 it parses the reply for the request type and writes the server's
    /// slot into the cached list at the slot recorded before sending. It then finds the matching
    /// local companion and redraws that slot. On failure, equip-type requests disarm the storage
    /// arrows and the network error is shown. RevParam is always cleared at the end.
    /// </summary>
    private IEnumerator networkRev(PacketType _pType)
    {
        do { yield return null; } while (RevParam == null);

        if (NetworkCS.ResultValue == 0)
        {
            switch (_pType)
            {
                case PacketType.BossRaid_BossRaidEquipTeamInHeroRequestParameter:
                    {
                        BossRaid_BossRaidEquipTeamInHeroResultParameter res =
                            JsonConvert.DeserializeObject<BossRaid_BossRaidEquipTeamInHeroResultParameter>(RevParam);

                        setVisibleHeroStorageIconArrow(false);

                        // BossRaidHeroesInfo is an element of the shared raid entry result's team
                        // list, so this write also updates the UIController's copy that SetCState
                        // reads during the storage rebuild.
                        BossRaidHeroesInfo.teamlist[(int)HeroesIconType] = res.syncteamSlot;

                        for (int i = 0; i < _uiController.GetHeroList.heroes.Count; ++i)
                        {
                            if (BossRaidHeroesInfo.teamlist[(int)HeroesIconType].heromanidx == _uiController.GetHeroList.heroes[i].manidx)
                            {
                                CurHeroesCompanionList[(int)HeroesIconType] = _uiController.GetHeroList.heroes[i];
                                break;
                            }
                        }

                        equipHero(HeroesIconType);
                    }
                    break;
                case PacketType.BossRaid_BossRaidUnEquipTeamInHeroRequestParameter:
                    {
                        BossRaid_BossRaidUnEquipTeamInHeroResultParameter res =
                            JsonConvert.DeserializeObject<BossRaid_BossRaidUnEquipTeamInHeroResultParameter>(RevParam);
                        BossRaidHeroesInfo.teamlist[(int)HeroesIconType] = res.syncteamSlot;

                        // After an unequip the slot becomes an empty companion (idx 0), which
                        // equipHero draws as an empty slot.
                        CurHeroesCompanionList[(int)HeroesIconType] = new HeroCompanion();
                        equipHero(HeroesIconType);
                    }
                    break;
                case PacketType.BossRaid_BossRaidSupportsEquipRequestParameter:
                    {
                        BossRaid_BossRaidSupportsEquipResultParameter res =
                            JsonConvert.DeserializeObject<BossRaid_BossRaidSupportsEquipResultParameter>(RevParam);

                        setVisibleHeroStorageIconArrow(false);

                        // Supporter replies go straight into the shared supportors list, one-based
                        // icon index minus one.
                        _uiController.BossRaid_EnterBossRaidResult.supportors[SupportersIconIdx - 1] = res.syncSlot;

                        for (int i = 0; i < _uiController.GetHeroList.heroes.Count; ++i)
                        {
                            if (_uiController.BossRaid_EnterBossRaidResult.supportors[SupportersIconIdx - 1].heromanidx == _uiController.GetHeroList.heroes[i].manidx)
                            {
                                CurSupportersCompanionList[SupportersIconIdx - 1] = _uiController.GetHeroList.heroes[i];
                                break;
                            }
                        }

                        equipSupporter(SupportersIconIdx - 1);
                    }
                    break;
                case PacketType.BossRaid_BossRaidSupportsUnEquipRequestParameter:
                    {
                        BossRaid_BossRaidSupportsUnEquipResultParameter res =
                            JsonConvert.DeserializeObject<BossRaid_BossRaidSupportsUnEquipResultParameter>(RevParam);

                        _uiController.BossRaid_EnterBossRaidResult.supportors[SupportersIconIdx - 1] = res.syncSlot;

                        CurSupportersCompanionList[SupportersIconIdx - 1] = new HeroCompanion();
                        equipSupporter(SupportersIconIdx - 1);
                    }
                    break;
                case PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter:
                    {
                        BossRaid_JoinPet_BossRaidTeamResultParameter res =
                            JsonConvert.DeserializeObject<BossRaid_JoinPet_BossRaidTeamResultParameter>(RevParam);

                        BossRaidHeroesInfo.petlist[(int)PetsIconType] = res.syncteamSlot;

                        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; ++i)
                        {
                            if (BossRaidHeroesInfo.petlist[(int)PetsIconType].heromanidx == _uiController.GetEnterLobby.petList[i].manidx)
                            {
                                CurPetsCompanionList[(int)PetsIconType] = _uiController.GetEnterLobby.petList[i];
                                break;
                            }
                        }

                        equipPet(PetsIconType);
                    }
                    break;
                case PacketType.BossRaid_DisjoinPet_BossRaidTeamRequestParameter:
                    {
                        BossRaid_DisjoinPet_BossRaidTeamResultParameter res =
                            JsonConvert.DeserializeObject<BossRaid_DisjoinPet_BossRaidTeamResultParameter>(RevParam);

                        BossRaidHeroesInfo.petlist[(int)PetsIconType] = res.syncteamSlot;

                        CurPetsCompanionList[(int)PetsIconType] = new PetCompanion();
                        equipPet(PetsIconType);
                    }
                    break;
            }
        }
        else
        {
            switch (_pType)
            {
                case PacketType.BossRaid_BossRaidEquipTeamInHeroRequestParameter:
                case PacketType.BossRaid_BossRaidSupportsEquipRequestParameter:
                case PacketType.BossRaid_JoinPet_BossRaidTeamRequestParameter:
			        // A failed equip or join clears the armed hero so the next slot tap does not
			        // resend the same request.
			        setAllVisibleStorageIconArrow(false);
                    break;
            }

            NetworkCS.CheckNetworkError(null);
        }
        RevParam = null;
    }

    /// <summary>
    /// Delegates only to the hero arrows; pet selection uses no arrows.
    /// </summary>
    private void setAllVisibleStorageIconArrow(bool _bVisible)
    {
        setVisibleHeroStorageIconArrow(_bVisible);
    }

    /// <summary>
    /// Keeps the armed flag and selectHeroManIdx in step: hiding the arrows also forgets the armed
    /// hero. Only the arrows of the section currently shown are changed.
    /// </summary>
    private void setVisibleHeroStorageIconArrow(bool _bVisible)
    {
        bSelectListHeroIcon = _bVisible;
        if (bSelectListHeroIcon == false)
        {
            selectHeroManIdx = 0;
        }
        if (CurrToggleState == RaidTeamSelectState.SUPPORTERS)
        {
            for (int i = 0; i < SupportersIconArrow.Length; ++i)
            {
                SupportersIconArrow[i].SetActive(_bVisible);
            }
        }
        else
        {
            for (int i = 0; i < HeroesIconArrow.Length; ++i)
            {
                HeroesIconArrow[i].SetActive(_bVisible);
            }
        }
    }

    #region >>> Comparer >>>
    /// <summary>
    /// Sort order for hero icons. Icons in the same state order by grade, level and entStep, each
    /// highest first, then by idx and manidx, lowest first. Icons in different states order by
    /// state ascending, unless either one is in the isNext state; then the order is reversed. For
    /// example, two same-state heroes of grade 5 and 4 put the grade 5 hero first.
    /// </summary>
    private int SortByHero(Transform a, Transform b)
    {
        onlySortTemp1 = a.GetComponent<NewIconManage>();
        onlySortTemp2 = b.GetComponent<NewIconManage>();

        if (onlySortTemp1._State.Equals( onlySortTemp2._State))
        {
            if (onlySortTemp1.heroBaseData.grade.Equals(onlySortTemp2.heroBaseData.grade))
            {
                if (onlySortTemp1.heroCompanionData.lv.Equals(onlySortTemp2.heroCompanionData.lv))
                {           
                        if (onlySortTemp1.heroCompanionData.entStep.Equals(onlySortTemp2.heroCompanionData.entStep))
                        {
                            if (onlySortTemp1.heroCompanionData.idx.Equals(onlySortTemp2.heroCompanionData.idx))
                            {
                                return onlySortTemp1.heroCompanionData.manidx.CompareTo(onlySortTemp2.heroCompanionData.manidx);
                            }
                            else
                            {
                                return onlySortTemp1.heroCompanionData.idx.CompareTo(onlySortTemp2.heroCompanionData.idx);
                            }
                        }
                        else
                        {
                            return -onlySortTemp1.heroCompanionData.entStep.CompareTo(onlySortTemp2.heroCompanionData.entStep);
                        }                                    
                }
                else
                {
                    return -onlySortTemp1.heroCompanionData.lv.CompareTo(onlySortTemp2.heroCompanionData.lv);
                }
            }
            else
            {
                return -onlySortTemp1.heroBaseData.grade.CompareTo(onlySortTemp2.heroBaseData.grade);
            }
        }
        else
        {
            if(onlySortTemp1._State == (IconState)eCardState.isNext)
            {
                return -onlySortTemp1._State.CompareTo(onlySortTemp2._State);
            }
            else if(onlySortTemp2._State == (IconState)eCardState.isNext)
            {
                return -onlySortTemp1._State.CompareTo(onlySortTemp2._State);
            }

            return onlySortTemp1._State.CompareTo(onlySortTemp2._State);
        }
    }

    /// <summary>
    /// Same ordering as SortByHero, using the pet base grade and pet companion fields.
    /// </summary>
    private int SortByPet(Transform a, Transform b)
    {
        onlySortTemp1 = a.GetComponent<NewIconManage>();
        onlySortTemp2 = b.GetComponent<NewIconManage>();

        if (onlySortTemp1._State.Equals(onlySortTemp2._State))
        {
            if (onlySortTemp1.petBaseData.grade.Equals(onlySortTemp2.petBaseData.grade))
            {
                if (onlySortTemp1.petCompanionData.lv.Equals(onlySortTemp2.petCompanionData.lv))
                {
                    if (onlySortTemp1.petCompanionData.entStep.Equals(onlySortTemp2.petCompanionData.entStep))
                    {
                        if (onlySortTemp1.petCompanionData.idx.Equals(onlySortTemp2.petCompanionData.idx))
                        {
                            return onlySortTemp1.petCompanionData.manidx.CompareTo(onlySortTemp2.petCompanionData.manidx);
                        }
                        else
                        {
                            return onlySortTemp1.petCompanionData.idx.CompareTo(onlySortTemp2.petCompanionData.idx);
                        }
                    }
                    else
                    {
                        return -onlySortTemp1.petCompanionData.entStep.CompareTo(onlySortTemp2.petCompanionData.entStep);
                    }
                }
                else
                {
                    return -onlySortTemp1.petCompanionData.lv.CompareTo(onlySortTemp2.petCompanionData.lv);
                }
            }
            else
            {
                return -onlySortTemp1.petBaseData.grade.CompareTo(onlySortTemp2.petBaseData.grade);
            }
        }
        else
        {
            if (onlySortTemp1._State == (IconState)eCardState.isNext)
            {
                return -onlySortTemp1._State.CompareTo(onlySortTemp2._State);
            }
            else if (onlySortTemp2._State == (IconState)eCardState.isNext)
            {
                return -onlySortTemp1._State.CompareTo(onlySortTemp2._State);
            }

            return onlySortTemp1._State.CompareTo(onlySortTemp2._State);
        }
    }
    #endregion

    /// <summary>
    /// Hides by moving the object 10000 units back on z and shows by moving it forward again. The
    /// thresholds make repeated calls do nothing: hiding moves only objects with z at or above 0,
    /// and showing moves only objects with z at or below -10000. For example, z 0 becomes -10000
    /// and then 0 again.
    /// </summary>
    private void setActive(GameObject _obj, bool _bActive)
    {
        if (_bActive == true)
        {
            if (_obj.transform.localPosition.z <= -10000f)
            {
                _obj.transform.localPosition += new Vector3(0f, 0f, 10000f);
            }
        }
        else
        {
            if (_obj.transform.localPosition.z >= 0f)
            {
                _obj.transform.localPosition += new Vector3(0f, 0f, -10000f);
            }
        }
    }

    /// <summary>
    /// Marks each lobby hero's c_state: first all are set to Normal, then heroes in a team get
    /// StoryDungeon01 plus teamidx minus one (team 2 gives StoryDungeon01 + 1). Supporters get
    /// BossRaidSupporter last, so that mark wins for a hero listed in both. Teams are walked from
    /// the end of the list, so an earlier list entry overwrites a later one for the same hero.
    /// </summary>
    public void SetCState()
    {
        for (int i = 0; i < _uiController.GetEnterLobby.heroes.Count; i++)
        {
            _uiController.GetEnterLobby.heroes[i].c_state = (byte)HeroCompanionState.Normal;
        }

        HeroCompanion temp = null;
        for (int i = _uiController.BossRaid_EnterBossRaidResult.teamlist.Count - 1; i >= 0; --i)
        {
            for (int j = _uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamlist.Count - 1; j >= 0; --j)
            {
                if (_uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamlist[j].heromanidx != 0)
                {
                    temp = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == _uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamlist[j].heromanidx);
                    if (temp != null)
                    {
                        temp.c_state = (byte)(HeroCompanionState.StoryDungeon01 + _uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamidx - 1);
                    }
                }
            }
        }

        HeroCompanion temp2 = null;
        for (int i = 0; i < _uiController.BossRaid_EnterBossRaidResult.supportors.Count; i++)
        {
            if (_uiController.BossRaid_EnterBossRaidResult.supportors[i].heromanidx != 0)
            {
                temp2 = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == _uiController.BossRaid_EnterBossRaidResult.supportors[i].heromanidx);
                if (temp2 != null)
                {
                    temp2.c_state = (byte)HeroCompanionState.BossRaidSupporter;
                }
            }
        }
    }

    /// <summary>
    /// Pet counterpart of SetCState: every pet is reset to Normal, then pets in a team get the
    /// state derived from that team's index; supporters play no part for pets.
    /// </summary>
    public void SetPetCState()
    {
        for (int i = 0; i < _uiController.GetEnterLobby.petList.Count; i++)
        {
            _uiController.GetEnterLobby.petList[i].c_state = (byte)HeroCompanionState.Normal;
        }

        PetCompanion temp = null;
        for (int i = _uiController.BossRaid_EnterBossRaidResult.teamlist.Count - 1; i >= 0; --i)
        {
            for (int j = _uiController.BossRaid_EnterBossRaidResult.teamlist[i].petlist.Count - 1; j >= 0; --j)
            {
                if (_uiController.BossRaid_EnterBossRaidResult.teamlist[i].petlist[j].heromanidx != 0)
                {
                    temp = _uiController.GetEnterLobby.petList.Find(row => row.manidx == _uiController.BossRaid_EnterBossRaidResult.teamlist[i].petlist[j].heromanidx);
                    if (temp != null)
                    {
                        temp.c_state = (byte)(HeroCompanionState.StoryDungeon01 + _uiController.BossRaid_EnterBossRaidResult.teamlist[i].teamidx - 1);
                    }
                }
            }
        }

       
    }
}
