/*
 * Drives the team-setup screen shown before entering a special hero dungeon. It lists the heroes
 * the dungeon allows, lets the player fill five hero slots and one pet slot from owned heroes and
 * pets, and sends the chosen team to the server. Start builds everything in a fixed order after
 * SetStageData has supplied the dungeon index and record: the allowed-hero strip, the saved deck
 * from PlayerPrefs, then the owned hero and pet grids and the slot icons. The teamSlot array and
 * petSlot are the shared state; each click handler updates them together with the Check, off and
 * un markers on the icons, then writes them back through saveData. EXDungeonStart packs the team
 * into a request, and NetworkRev waits for the reply before loading the game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ServerCommon;
using Newtonsoft.Json;
using ServerCommon.DataTables.Pets;
using ServerCommon.DataTables;
using static ServerCommon.DataTables.ExHeroDungeonTable;
using ServerCommon.Guild;
using ServerCommon.SpecialDungeon;
using ServerCommon.Pets;

public class ExHeroDungeonReadyUI : MonoBehaviour
{
    /// <summary>
    /// Found on the "UIObject" scene object in Start. It supplies the lobby data (heroes, pets,
    /// buffs, runes, costumes) and the screen navigation used here.
    /// </summary>
    private UIController _uiController;

    public GameObject HeroIconObj;
    public GameObject[] TeamList;
    /// <summary>
    /// Five team slots, indexed 0 to 4; a null entry is an empty slot. Each filled entry is one of
    /// the player's owned heroes, matched by manidx. TeamList holds the matching slot buttons and
    /// is indexed in step with this array, so it must not be longer than five.
    /// </summary>
    HeroCompanion[] teamSlot;

    public GameObject petIcon;
    /// <summary>
    /// The single pet slot; null when empty. It is set from the save data in
    /// LoadExHeroDungeonReadyData and changed by the pet click handlers.
    /// </summary>
    PetCompanion petSlot;

    public UIGrid RightHeroGrid;
    public UIScrollView HeroScrollView;
    public UIScrollView PetScrollView;

    public UIGrid BottomHeroGrid;
    public UIGrid BottomPetGrid;
    /// <summary>
    /// Local position of the bottom hero grid at start-up. SettingTab moves the active grid to this
    /// spot and pushes the other one away.
    /// </summary>
    Vector3 GridBasePos;

    public GameObject NoHeroLabel;
    /// <summary>
    /// True when no owned hero matches the dungeon's allowed list; it shows NoHeroLabel while the
    /// hero tab is active.
    /// </summary>
    private bool bNoHaveHero;

    public GameObject NoPetLabel;
    private bool bNoHavePet;

    public GameObject HeroBtnOn;
    public GameObject HeroBtnOff;
    public GameObject PetBtnOn;
    public GameObject PetBtnOff;

    public UIButton AutoTeamSettingBtn;

    public UILabel EnterCountLabel;

    /// <summary>
    /// Heroes this dungeon permits, taken from ExHeroDungeonTable. Only owned heroes whose idx
    /// appears here are offered.
    /// </summary>
    List<AvailableHero> availableHeroList;
    /// <summary>
    /// Owned heroes filtered by availableHeroList and sorted for display. The bottom hero grid is
    /// built in this order, one icon per entry.
    /// </summary>
    List<HeroCompanion> retentionHeroList;
    List<PetCompanion> petList;

    /// <summary>
    /// Deck persisted per login, account and dungeon. Its teamSlot and petSlot are overwritten from
    /// the live slots after every change.
    /// </summary>
    ExHeroDungeonReadySaveData saveData;

    int exDungeonIdx;

    HeroDungonRecord exStageInfo;

    /// <summary>
    /// Reused request payload, cleared and refilled on each start attempt.
    /// </summary>
    List<object> packet;

    /// <summary>
    /// Raw reply text from the server. Null means no reply has arrived yet, which is the condition
    /// NetworkRev polls.
    /// </summary>
    string revParam = null;

    TabType CurrentTabType;

    /// <summary>
    /// Per-hero scoring record used only by the auto team builder. idx is the HeroTable key shared
    /// by every copy of a character, while manidx tells owned copies apart.
    /// </summary>
    class AutoTeamAbil
    {
        public long manidx;
        public int idx;
        public int statScore;
        public int supportScore;
        public HeroCombatRoleType roleType;
    }

    /// <summary>
    /// Creates the lists and the five empty slots before Init, because Init's loaders fill teamSlot
    /// and retentionHeroList in place. SetStageData must have run first, since Init reads
    /// exStageInfo straight away.
    /// </summary>
    void Start ()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        availableHeroList = new List<AvailableHero>();
        retentionHeroList = new List<HeroCompanion>();

        teamSlot = new HeroCompanion[5];

        packet = new List<object>();
        revParam = null;

        Init();
    }

    /// <summary>
    /// Order matters here. LoadExHeroDungeonReadyData needs availableHeroList from
    /// InitAvailableHeroUI to validate saved heroes. It must also come before the retention and
    /// setting steps, which read teamSlot, petSlot and saveData for sorting and Check marks.
    /// SettingTab is forced because InitReadyUI already set the current tab to HERO, which would
    /// otherwise make it return early.
    /// </summary>
    void Init()
    {
        InitReadyUI();
        InitAvailableHeroUI();           //입장할 수 있는 영웅 리스트 세팅
		LoadExHeroDungeonReadyData();    //저장되어있는 덱(이 던전을 저번에 입장할 때 구성했던 덱)을 가져온다(불러오는 플레이어 인덱스까지 체크해서)
        InitRetentionHeroUI();           //보관함 영웅 UI세팅
        InitSettingHeroUI();             //슬롯에 있는 영웅 UI세팅
        InitRetentionPetUI();            //펫 UI 세팅
        InitSettingPetUI();              //슬롯에 팻 UI 세팅
        SettingTab(TabType.HERO, true);
        InitAutoSettingUI();             //자동 배치 세팅

        StartCoroutine(SetBackBtn());
    }

    void InitReadyUI()
    {
        // Remaining entries are clamped at zero; for example, maxentercnt 3 with entercnt 5 shows
        // 0 of 3 rather than -2.
        EnterCountLabel.text = SSLocalization.Format("specialDungeon", 60, exStageInfo.maxentercnt - exStageInfo.entercnt < 0 ? 0 : exStageInfo.maxentercnt - exStageInfo.entercnt, exStageInfo.maxentercnt);
    
        GridBasePos = BottomHeroGrid.transform.localPosition;

        CurrentTabType = TabType.HERO;
    }

    /// <summary>
    /// Builds the read-only strip of allowed heroes from table data alone. These icons carry no
    /// level or owner and get no click handler.
    /// </summary>
    void InitAvailableHeroUI()
    {
        availableHeroList = TableManagerCS.instance.ExHeroDungeonTable.GetAvailableHero(exStageInfo.didx);

        for (int i = 0; i < availableHeroList.Count; ++i)
        {
            GameObject recv_tmp = NGUITools.AddChild(RightHeroGrid.gameObject, HeroIconObj);
            // No owned copy exists for these icons, so 0 is passed as the costume index below.
            HeroBases Hbases = TableManagerCS.instance.HeroTable.FindHeroBase(availableHeroList[i].heroidx);

            //출력할 Hero Icon 초기화
            InitHeroIcon(recv_tmp, Hbases, 0);
        }
    }

    /// <summary>
    /// The nested match keeps every owned copy of an allowed character, so two owned copies of one
    /// hero both appear in the grid.
    /// </summary>
    void InitRetentionHeroUI()
    {
        for (int i = 0; i < availableHeroList.Count; ++i)
        {
            for (int j = 0; j < _uiController.GetEnterLobby.heroes.Count; ++j)
            {
                if (availableHeroList[i].heroidx == _uiController.GetEnterLobby.heroes[j].idx)
                {
                    retentionHeroList.Add(_uiController.GetEnterLobby.heroes[j]);
                }
            }
        }

        // Checked before sorting. An empty list also disables the auto setup button in
        // InitAutoSettingUI.
        bNoHaveHero = retentionHeroList.Count == 0;

        // Comparator order: heroes in a saved slot first, then by slot position, then grade high
        // to low, level high to low, entStep high to low, idx low to high, and manidx low to high.
        // For example, a hero in saved slot 2 comes before one in slot 4, and both precede
        // unslotted heroes. Between two unslotted heroes of grade 5 and grade 4, the grade 5 hero
        // comes first.
        retentionHeroList.Sort((a, b) =>
        {
            bool bfound_a = false;
            bool bfound_b = false;
            int a_result = -1, b_result = -1;
            int a_grade = TableManagerCS.instance.HeroTable.GetGrade(a.idx);
            int b_grade = TableManagerCS.instance.HeroTable.GetGrade(b.idx);

            for (int i = 0; i < saveData.teamSlot.Length; ++i)
            {
                if (saveData.teamSlot[i] != null)
                {
                    if (saveData.teamSlot[i].manidx.Equals(a.manidx))
                    {
                        bfound_a = true;
                        a_result = i;
                    }
                    if (saveData.teamSlot[i].manidx.Equals(b.manidx))
                    {
                        bfound_b = true;
                        b_result = i;
                    }
                }
            }

            // When neither hero is slotted, a_result and b_result are both -1, so the comparison
            // falls through to grade.
            if (bfound_a.Equals(bfound_b))
            {
                if (a_result.Equals(b_result))
                {
                    if (a_grade.Equals(b_grade))
                    {
                        if (a.lv.Equals(b.lv))
                        {
                            if (a.entStep.Equals(b.entStep))
                            {
                                if (a.idx.Equals(b.idx))
                                    return a.manidx.CompareTo(b.manidx);
                                else
                                    return a.idx.CompareTo(b.idx);
                            }
                            else
                                return -a.entStep.CompareTo(b.entStep);
                        }
                        else
                            return -a.lv.CompareTo(b.lv);
                    }
                    else
                        return -(a_grade.CompareTo(b_grade));
                }
                else
                    return a_result.CompareTo(b_result);
            }
            else
                return -(bfound_a.CompareTo(bfound_b));
        });

        for (int i = 0; i < retentionHeroList.Count; ++i)
        {
            // SetRetentionHeroIcon renames each icon to its hero's manidx. Every handler later
            // parses the name back to find the hero.
            GameObject recv_tmp = NGUITools.AddChild(BottomHeroGrid.gameObject, HeroIconObj);
            SetRetentionHeroIcon(recv_tmp, retentionHeroList[i]);
            EventDelegate.Set(recv_tmp.transform.GetComponent<UIButton>().onClick, SelectHeroIconBtn);
        }

        // Once the grid exists, the other copies of each slotted character are marked as
        // unavailable.
        for (int i = 0; i < teamSlot.Length; ++i )
        {
            if (teamSlot[i] != null)
                OnRepeatHeroSet(teamSlot[i]);
        }
    }

    /// <summary>
    /// Shows the "un" marker on every grid icon that is another copy (same idx, different manidx)
    /// of the given hero, so one character cannot fill two slots. The slotted copy itself is
    /// skipped. Heroes are resolved through GetHeroList rather than the lobby list.
    /// </summary>
    void OnRepeatHeroSet(HeroCompanion hero)
    {
        GameObject obj = null;

        for (int i = 0; i < BottomHeroGrid.transform.childCount; ++i)
        {
            obj = BottomHeroGrid.GetChild(i).gameObject;

            if (SearchHSIdx(int.Parse(obj.name)).idx == hero.idx && int.Parse(obj.name) != hero.manidx)
            {
                obj.transform.FindChild("un").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Clears "un" on every copy of the character, including the slotted copy, once it leaves its
    /// slot.
    /// </summary>
    void OffRepeatHeroSet(int heroIdx)
    {
        GameObject obj = null;

        for (int i = 0; i < BottomHeroGrid.transform.childCount; ++i)
        {
            obj = BottomHeroGrid.GetChild(i).gameObject;

            if (SearchHSIdx(int.Parse(obj.name)).idx == heroIdx)
            {
                obj.transform.FindChild("un").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Filled slots show their hero icon with the "off" overlay hidden; empty slots show "off".
    /// Every slot button gets the same handler, which works out its slot from the button name.
    /// </summary>
    void InitSettingHeroUI()
    {
        for (int i = 0; i < TeamList.Length; ++i)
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

    /// <summary>
    /// Auto setup needs at least one eligible owned hero. With none, the button is disabled and no
    /// handler is attached.
    /// </summary>
    void InitAutoSettingUI()
    {
        if (retentionHeroList.Count > 0)
        {
            AutoTeamSettingBtn.isEnabled = true;
            EventDelegate.Set(AutoTeamSettingBtn.onClick, SelectAutoTeamSettingBtn);
        }
        else
            AutoTeamSettingBtn.isEnabled = false;
    }

    /// <summary>
    /// Clicking a filled slot empties it. Slot buttons are named 1 to 5, so a button named "3" maps
    /// to teamSlot[2]. A click on an empty slot is ignored.
    /// </summary>
    void SelectSettingHeroBtn() //여기서 출력하는 영웅은 보관함에 있는 영웅들이여야함
    {
        int idx = int.Parse(UIButton.current.name);
        if (teamSlot[idx - 1] == null)
        {
            return;
        }

        // Taken before the slot is cleared, because the un markers for this character must be
        // removed afterwards.
        int heroidx = teamSlot[idx - 1].idx;
        GameObject obj = null;

        for(int i=0; i<BottomHeroGrid.transform.childCount; ++i)
        {
            obj = BottomHeroGrid.GetChild(i).gameObject;

            // The slot is cleared inside this match, so it changes only when the grid icon with
            // the slot's manidx is found.
            if (int.Parse(obj.name) == teamSlot[idx - 1].manidx)
            {
                obj.transform.FindChild("Check").gameObject.SetActive(false);
                TeamList[idx - 1].transform.FindChild("off").gameObject.SetActive(true);
                teamSlot[idx - 1] = null;

                break;
            }
        }

        OffRepeatHeroSet(heroidx);

        // This assigns the same array, not a copy, so later slot edits also reach saveData before
        // the next save.
        saveData.teamSlot = teamSlot;
        SaveExHeroDungeonReadyData();
    }

    /// <summary>
    /// Toggles a grid hero. A checked hero is pulled from its slot, and an unchecked one goes into
    /// the first empty slot. When all five slots are full, nothing is placed and the icon stays
    /// unchecked.
    /// </summary>
    void SelectHeroIconBtn()
    {
        //클릭한 보관함 영웅에 "un"(다른 슬롯에 들어가 있음)이 활성화 되어 있다면 슬롯에 추가를 안시킴
        if (UIButton.current.gameObject.transform.FindChild("un").gameObject.activeSelf)
            return;

        // The icon name holds the hero's manidx.
        int idx = int.Parse(UIButton.current.gameObject.name);
        HeroCompanion sloteHero = null;

        for (int i = 0; i < retentionHeroList.Count; ++i)
        {
            if (retentionHeroList[i].manidx == idx)
            {
                sloteHero = retentionHeroList[i];
                break;
            }
        }
        
        // A visible Check means the hero already occupies a slot.
        if (UIButton.current.gameObject.transform.FindChild("Check").gameObject.activeSelf)
        {
            for (int i = 0; i < teamSlot.Count(); ++i)
            {
                if(teamSlot[i] != null && teamSlot[i].manidx == sloteHero.manidx)
                {
                    teamSlot[i] = null;
                    TeamList[i].transform.FindChild("off").gameObject.SetActive(true);
                    UIButton.current.gameObject.transform.FindChild("Check").gameObject.SetActive(false);

                    OffRepeatHeroSet(sloteHero.idx);
                    break;
                }
            }
        }
        else
        {
            // Fills the lowest empty index; for example, with slots 0 and 2 filled and slot 1
            // empty, the hero goes into slot 1.
            for (int i = 0; i < teamSlot.Count(); ++i)
            {
                if (teamSlot[i] == null)
                {
                    teamSlot[i] = sloteHero;
                    TeamList[i].transform.FindChild("off").gameObject.SetActive(false);
                    SetSettingHeroIcon(TeamList[i], sloteHero);
                    
                    UIButton.current.gameObject.transform.FindChild("Check").gameObject.SetActive(true);

                    OnRepeatHeroSet(sloteHero);
                    break;
                }
            }
        }

        saveData.teamSlot = teamSlot;
        SaveExHeroDungeonReadyData();
    }

    /// <summary>
    /// Resets an icon to its plain table look: it hides every state marker, then sets the photo,
    /// the star sprite and the background color, both by grade. A non-empty costume icon name
    /// replaces the base g_index picture. Callers add level and entStep afterwards.
    /// </summary>
    void InitHeroIcon(GameObject obj, HeroBases hero, long _cosmanidx)
    {
        Transform trans = obj.transform;

        trans.FindChild("off").gameObject.SetActive(false);
        trans.FindChild("Check").gameObject.SetActive(false);

        trans.FindChild("Lv").gameObject.SetActive(false);
        trans.FindChild("Strong").gameObject.SetActive(false);
        trans.FindChild("un").gameObject.SetActive(false);

        string costumeIcon = ManagerCS.instance.GetHeroCostumeIcon(hero.uidx, 0, _cosmanidx);
        string iconName = string.Empty;
        if( costumeIcon != string.Empty )
        {
            iconName = costumeIcon;
        }
        else
        {
            iconName = hero.g_index;
        }

        // Pictures are loaded from the asset bundle held at this fixed index of Asset_Datas.
        trans.FindChild("photo").GetComponent<UITexture>().mainTexture = LoadImageToAsset(ManagerCS.instance.Asset_Datas[78], iconName);

        UISprite star = trans.FindChild("star/Star").GetComponent<UISprite>();
        // The sprite name is built from the grade; for example, grade 4 uses "team_star_4".
        star.spriteName = string.Format("team_star_{0}", hero.grade);
        star.MakePixelPerfect();

        UISprite IconBack = trans.FindChild("iconback").GetComponent<UISprite>();
        IconBack.color = DefineClass.getHeroBackColor(hero.grade);
    }

    /// <summary>
    /// Renames the icon to the hero's manidx, which all click handlers rely on. Level is always
    /// shown, and the entStep label appears only when it is non-zero. Check is set when the hero
    /// currently occupies any slot.
    /// </summary>
    void SetRetentionHeroIcon(GameObject obj, HeroCompanion hero)
    {
        Transform trans = obj.transform;
        trans.name = hero.manidx.ToString();     

        HeroBases Hbases = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx);

        //출력할 Hero Icon 초기화
        InitHeroIcon(obj, Hbases, hero.cosmanidx);

        //보유하고 있는 (레벨,성장)세팅
        trans.FindChild("Lv").gameObject.SetActive(true);
        trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, hero.lv);

        // With entStep 0, "Strong" stays hidden because InitHeroIcon just turned it off; entStep 3
        // shows "+ 3".
        if (hero.entStep != 0)
        {
            trans.FindChild("Strong").gameObject.SetActive(true);
            trans.FindChild("Strong").GetComponent<UILabel>().text = "+ " + hero.entStep;
        }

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
    /// Gives slot buttons the same look as a grid icon, but without the rename or Check handling,
    /// because slot buttons keep their numeric names.
    /// </summary>
    void SetSettingHeroIcon(GameObject obj, HeroCompanion hero)
    {
        Transform trans = obj.transform;

        HeroBases Hbases = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx);

        //출력할 Hero Icon 초기화
        InitHeroIcon(obj, Hbases, hero.cosmanidx);

        //보유하고 있는 (레벨,성장)세팅
        trans.FindChild("Lv").gameObject.SetActive(true);
        trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, hero.lv);

        if (hero.entStep != 0)
        {
            trans.FindChild("Strong").gameObject.SetActive(true);
            trans.FindChild("Strong").GetComponent<UILabel>().text = "+ " + hero.entStep;
        }
    }

    /// <summary>
    /// Builds the pet grid from every owned pet; unlike heroes, pets are not filtered by the
    /// dungeon. Pet icons reuse the hero icon prefab.
    /// </summary>
    void InitRetentionPetUI()
    {
        petList = _uiController.GetEnterLobby.petList;

        bNoHavePet = petList.Count == 0;

        // Puts the saved pet first, then sorts by grade high to low, level high to low, entStep
        // high to low, and idx low to high. When no pet was saved, saveData.petSlot is null and
        // only the later keys apply.
        petList.Sort((a, b) => {
            bool bA = false; bool bB = false;

            if (saveData.petSlot != null)
            {
                bA = (saveData.petSlot.manidx == a.manidx);
                bB = (saveData.petSlot.manidx == b.manidx);
            }

            if (!bA && bB)  return 1;
            if (bA && !bB)  return -1;
            int a_grade = TableManagerCS.instance.PetTable.FindPetBase(a.idx).grade; int b_grade = TableManagerCS.instance.PetTable.FindPetBase(b.idx).grade;
            if (a_grade < b_grade)  return 1;
            if (a_grade > b_grade)  return -1;
            if (a.lv < b.lv)        return 1;
            if (a.lv > b.lv)        return -1;
            if (a.entStep < b.entStep) return 1;
            if (a.entStep > b.entStep) return -1;
            if (a.idx > b.idx)      return 1;
            if (a.idx < b.idx)      return -1;
            return 0;
        });

        for (int i = 0; i < petList.Count; ++i)
        {
            GameObject recv_tmp = NGUITools.AddChild(BottomPetGrid.gameObject, HeroIconObj);
            SetPetIcon(recv_tmp, petList[i]);
            EventDelegate.Set(recv_tmp.transform.GetComponent<UIButton>().onClick, SelectPetIconBtn);
        }
    }
    /// <summary>
    /// Follows the same pattern as InitSettingHeroUI, for the single pet slot.
    /// </summary>
    void InitSettingPetUI()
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

    /// <summary>
    /// Clicking the filled pet slot empties it and unchecks the pet's grid icon. As with hero
    /// slots, the slot is cleared only when that icon is found.
    /// </summary>
    void SelectSettingPetBtn()
    {
        if (petSlot == null)
            return;

        GameObject obj;
        int idx = petSlot.idx;

        for (int i = 0; i < BottomPetGrid.transform.childCount; ++i)
        {
            obj = BottomPetGrid.GetChild(i).gameObject;

            if (int.Parse(obj.name) == petSlot.manidx)
            {
                obj.transform.FindChild("Check").gameObject.SetActive(false);
                petIcon.transform.FindChild("off").gameObject.SetActive(true);
                petSlot = null;

                break;
            }
        }

        saveData.petSlot = petSlot;
        SaveExHeroDungeonReadyData();
    }

    /// <summary>
    /// Toggles a grid pet. Clicking the checked pet empties the slot, and clicking another pet
    /// replaces the current one, so at most one grid pet carries a Check.
    /// </summary>
    void SelectPetIconBtn()
    {
        if (UIButton.current.gameObject.transform.FindChild("un").gameObject.activeSelf)
            return;

        int idx = int.Parse(UIButton.current.gameObject.name);
        PetCompanion sloteHero = null;

        for (int i = 0; i < petList.Count; i++)
        {
            if (petList[i].manidx == idx)
            {
                sloteHero = petList[i];
                break;
            }
        }

        if (UIButton.current.gameObject.transform.FindChild("Check").gameObject.activeSelf)
        {
            if (petSlot != null && petSlot.manidx == sloteHero.manidx)
            {
                petSlot = null;
                petIcon.transform.FindChild("off").gameObject.SetActive(true);
                UIButton.current.gameObject.transform.FindChild("Check").gameObject.SetActive(false);
            }
        }
        else
        {
            // The previously slotted pet is unchecked before the new one takes its place.
            if (petSlot != null)
            {
                GameObject obj;

                for (int i = 0; i < BottomPetGrid.transform.childCount; ++i)
                {
                    obj = BottomPetGrid.GetChild(i).gameObject;

                    if (int.Parse(obj.name) == petSlot.manidx)
                    {
                        obj.transform.FindChild("Check").gameObject.SetActive(false);
                        break;
                    }
                }
            }

            petSlot = sloteHero;
            petIcon.transform.FindChild("off").gameObject.SetActive(false);
            SetSettingPetIcon(petIcon, sloteHero);

            UIButton.current.gameObject.transform.FindChild("Check").gameObject.SetActive(true);
        }

        saveData.petSlot = petSlot;
        SaveExHeroDungeonReadyData();
    }

    /// <summary>
    /// Builds a grid pet icon named by manidx. Unlike hero icons, the state markers are not reset
    /// here, and the Strong label stays visible with empty text at entStep 0. Check is set when
    /// this pet is the current petSlot, so petSlot must be loaded before the grid is built.
    /// </summary>
    void SetPetIcon(GameObject obj, PetCompanion pet)
    {
        Transform trans = obj.transform;
        trans.name = pet.manidx.ToString();

        PetPrime UbasPet = TableManagerCS.instance.PetTable.FindPetBase(pet.idx);

        trans.FindChild("photo").GetComponent<UITexture>().mainTexture = LoadImageToAsset(ManagerCS.instance.Asset_Datas[78], UbasPet.g_index);

        UISprite star = trans.FindChild("star/Star").GetComponent<UISprite>();
        star.spriteName = string.Format("team_star_{0}", UbasPet.grade);
        star.MakePixelPerfect();

        UISprite IconBack = trans.FindChild("iconback").GetComponent<UISprite>();
        IconBack.color = DefineClass.getHeroBackColor(UbasPet.grade);

        //보유하고 있는 (레벨,성장)세팅
        trans.FindChild("Lv").gameObject.SetActive(true);
        trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, pet.lv);

        
        if (pet.entStep.Equals(0))
        {
            trans.FindChild("Strong").gameObject.SetActive(true);
            trans.FindChild("Strong").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            trans.FindChild("Strong").gameObject.SetActive(true);
            trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+ {0}", pet.entStep);
        }

        if(petSlot != null && petSlot.manidx == pet.manidx)
        {
            obj.transform.FindChild("Check").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Slot version of the pet icon. It resets off, Check and un first, then fills the picture,
    /// stars, level and entStep the same way as the grid icon.
    /// </summary>
    void SetSettingPetIcon(GameObject obj, PetCompanion pet)
    {
        Transform trans = obj.transform;

        //출력할 Pet Icon 초기화
        PetPrime UbasPet = TableManagerCS.instance.PetTable.FindPetBase(pet.idx);

        trans.FindChild("off").gameObject.SetActive(false);
        trans.FindChild("Check").gameObject.SetActive(false);
        trans.FindChild("un").gameObject.SetActive(false);

        trans.FindChild("photo").GetComponent<UITexture>().mainTexture = LoadImageToAsset(ManagerCS.instance.Asset_Datas[78], UbasPet.g_index);

        UISprite star = trans.FindChild("star/Star").GetComponent<UISprite>();
        star.spriteName = string.Format("team_star_{0}", UbasPet.grade);
        star.MakePixelPerfect();

        UISprite IconBack = trans.FindChild("iconback").GetComponent<UISprite>();
        IconBack.color = DefineClass.getHeroBackColor(UbasPet.grade);

        //보유하고 있는 (레벨,성장)세팅
        trans.FindChild("Lv").gameObject.SetActive(true);
        trans.FindChild("Lv").GetComponent<UILabel>().text = SSLocalization.Format("heroInfo", 1, pet.lv);
        if (pet.entStep.Equals(0))
        {
            trans.FindChild("Strong").gameObject.SetActive(true);
            trans.FindChild("Strong").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            trans.FindChild("Strong").gameObject.SetActive(true);
            trans.FindChild("Strong").GetComponent<UILabel>().text = string.Format("+ {0}", pet.entStep);
        }
    }


    /// <summary>
    /// Public entry points for the two tab buttons.
    /// </summary>
    public void SelectHeroTab()
    {
        SettingTab(TabType.HERO);
    }
    public void SelectPetTab()
    {
        SettingTab(TabType.PET);
    }

    /// <summary>
    /// Switches between the hero and pet grids by moving the inactive one to z 10000 instead of
    /// disabling it, and flips the on/off button art. Each empty-list label shows only on its own
    /// tab. A repeat click on the current tab does nothing unless forced.
    /// </summary>
    void SettingTab(TabType _type, bool _force = false)
    {
        if( CurrentTabType == _type && !_force)
            return;

        CurrentTabType = _type;

        //HeroGrid 세팅
        BottomHeroGrid.transform.localPosition = _type == TabType.HERO ? GridBasePos : new Vector3(0f, 0f, 10000f);
        HeroBtnOn.SetActive(_type == TabType.HERO);
        HeroBtnOff.SetActive(_type != TabType.HERO);
        NoHeroLabel.SetActive(_type == TabType.HERO && bNoHaveHero);

        //PetGrid 세팅
        BottomPetGrid.transform.localPosition = _type == TabType.PET ? GridBasePos : new Vector3(0f, 0f, 10000f);
        PetBtnOn.SetActive(_type == TabType.PET);
        PetBtnOff.SetActive(_type != TabType.PET);
        NoPetLabel.SetActive(_type == TabType.PET && bNoHavePet);
    }

    /// <summary>
    /// Blocks entry with a popup when no entries remain. Otherwise it sends the start request and
    /// begins waiting for the reply.
    /// </summary>
    public void EXDungeonStart()
    {
        //입장 가능횟수 체크
        if (exStageInfo.maxentercnt - exStageInfo.entercnt <= 0)
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("specialDungeon", 66));
        else
        {
            packet.Clear();
            // The payload order is the dungeon didx, BGM index 0, then the squad parameter.
            packet.Add(exStageInfo.didx);
            packet.Add(0);  //BGM Idx
            
            TeamSquadParameter param = new TeamSquadParameter();

            // The request carries a single squad, numbered 1.
            param.teamidx = 1;
            List<TeamSquadParameter.TeamNode> teamList = new List<TeamSquadParameter.TeamNode>();

            // All five slots are sent, numbered 1 to 5. An empty slot's node keeps its default
            // hsidx.
            for (int i=0;  i < teamSlot.Length; ++i)
            {
                TeamSquadParameter.TeamNode tmpnode = new TeamSquadParameter.TeamNode();
                tmpnode.slotidx = i + 1;

                if(teamSlot[i] != null)
                    tmpnode.hsidx = teamSlot[i].manidx;

                teamList.Add(tmpnode);
            }

            param.herolist = teamList;

            List<TeamSquadParameter.TeamNode> petlist = new List<TeamSquadParameter.TeamNode>();
            // The pet list holds one node with slot 1 when a pet is chosen, and is empty
            // otherwise.
            if (petSlot != null)
            {
                TeamSquadParameter.TeamNode tmpnode = new TeamSquadParameter.TeamNode();
                tmpnode.hsidx = petSlot.manidx;
                tmpnode.slotidx = 1;

                petlist.Add(tmpnode);
            }

            param.petList = petlist;

            packet.Add(param);

            NetworkCS.instance.Connect(PacketType.StartExHeroDungeonRequestParameter, packet, RevDelegate);
            // RevDelegate stores the reply text, and this coroutine polls for it.
            StartCoroutine(NetworkRev(PacketType.StartExHeroDungeonRequestParameter));
        }
    }

    /// <summary>
    /// Builds a team automatically. It clears every slot and marker, scores each eligible hero, and
    /// puts the highest statScore in slot 0 as leader. It then fills slots 1 to 3 with the best
    /// supportScore heroes and picks the last slot by role. No character idx appears twice in the
    /// result.
    /// </summary>
    void SelectAutoTeamSettingBtn()
    {
        if (retentionHeroList.Count <= 0)
            return;

        List<AutoTeamAbil> tmpHeroList = new List<AutoTeamAbil>();

        for (int i=0; i<TeamList.Length; ++i)
        {
            TeamList[i].transform.FindChild("off").gameObject.SetActive(true);
            teamSlot[i] = null;
        }

        for (int i=0; i<BottomHeroGrid.transform.childCount; ++i)
        {
            GameObject obj = BottomHeroGrid.GetChild(i).gameObject;
            obj.transform.FindChild("Check").gameObject.SetActive(false);
            obj.transform.FindChild("un").gameObject.SetActive(false);
        }

        for (int i=0; i<retentionHeroList.Count; ++i)
        {
            tmpHeroList.Add(GetTotalHeroStatScore(retentionHeroList[i]));
        }

        // Sorts statScore high to low, with ties broken by idx and then manidx low to high, so the
        // leader choice is deterministic. For example, scores of 9000 and 8500 make the 9000 hero
        // the leader.
        tmpHeroList.Sort((a, b) => {
            if (a.statScore.Equals(b.statScore))
            {
                if (a.idx.Equals(b.idx))
                    return a.manidx.CompareTo(b.manidx);
                else
                    return a.idx.CompareTo(b.idx);
            }
            else
                return -a.statScore.CompareTo(b.statScore);
        });

        //리더 캐릭터 선정(가장 높은 스탯 수치)
        AutoTeamAbil leader = tmpHeroList[0];
        // Maps the score record back to the owned hero by manidx.
        teamSlot[0] = retentionHeroList.Find((row) => { return row.manidx == leader.manidx; });
        tmpHeroList.Remove(leader);

        //리더와 더불어 같은 캐릭터는 후위에서 삭제
        for (int i=0; i<tmpHeroList.Count; ++i)
        {
            // Other copies of the leader's character are dropped from the candidates.
            if (leader.idx == tmpHeroList[i].idx)
            {
                tmpHeroList[i] = null;
            }
        }

        // Each pass removes one null. Walking backwards keeps i inside the list as it shrinks.
        for (int i= tmpHeroList.Count - 1; i >= 0; --i)
        {
            if (tmpHeroList[i] == null)
                tmpHeroList.Remove(tmpHeroList[i]);
        }

        //후위에서 동일한 캐릭터가 삭제되다 보니 리더만 남았을 경우 체크합니다
        if (tmpHeroList.Count <= 0)
        {
            // When only the leader's character was eligible, the team is just the leader in slot
            // 0, and the method saves and returns. The grid is not re-sorted on this path.
            TeamList[0].transform.FindChild("off").gameObject.SetActive(false);
            SetSettingHeroIcon(TeamList[0], teamSlot[0]);   //리더 슬롯에 리더 캐릭터 설정

            OnRepeatHeroSet(teamSlot[0]);          

            for (int i = 0; i < BottomHeroGrid.transform.childCount; ++i)
            {
                GameObject tmpCheck = BottomHeroGrid.GetChild(i).gameObject;  //선택된 영웅 확인 체크
                if( int.Parse(tmpCheck.name) == teamSlot[0].manidx)
                    tmpCheck.transform.FindChild("Check").gameObject.SetActive(true);
            }

            saveData.teamSlot = teamSlot;
            SaveExHeroDungeonReadyData();

            return;
        }

        //동일 선택 캐릭터를 걸러낸 파티원 리스트의 캐릭터 갯수가 0보다 많을 경우 서포터 점수 기준으로 자동세팅 진행~

        //리스트 정렬 전, 리더와 같은 캐릭터가 거르려고 했더니 서포트 점수에 영향을 줄 정도로 스탯이 큰 엄청난 수치의 변수 목록들이 필요했음
        //어짜피 같은 캐릭터라고 판단해서 서포터 점수 순 정렬 후 겹치는 캐릭터 판별하여 거르기로 결정
        tmpHeroList.Sort((a, b) =>
        {
            // Groups candidates by idx, with the highest supportScore first inside each group.
            // Equal support returns 1, which leaves the order of tied copies to the sort.
            if (a.idx.Equals(b.idx))
            {
                if (a.supportScore.Equals(b.supportScore))
                    return 1;
                else
                    return -a.supportScore.CompareTo(b.supportScore);
            }
            else
                return a.idx.CompareTo(b.idx);
        });

        // With each group adjacent, every entry after the first of its idx run is nulled, keeping
        // one copy per character. For example, the idx sequence 7, 7, 9 keeps the first 7 and the
        // 9.
        int _idx = tmpHeroList[0].idx;
        for(int i=1; i<tmpHeroList.Count; ++i)
        {
            if (tmpHeroList[i] != null)
            {
                if (_idx == tmpHeroList[i].idx)
                    tmpHeroList[i] = null;
                else
                    _idx = tmpHeroList[i].idx;
            }
        }

        for (int i = tmpHeroList.Count - 1; i >= 0; --i)
        {
            if (tmpHeroList[i] == null)
                tmpHeroList.Remove(tmpHeroList[i]);
        }

        // Final ranking across characters, by supportScore high to low.
        tmpHeroList.Sort((a, b) =>
        {
            if (a.supportScore.Equals(b.supportScore))
                return 1;
            else
                return -a.supportScore.CompareTo(b.supportScore);   
        });

        //리더 다음 슬롯부터 배치 시작(2번째 슬롯부터 서포터 우선으로 설정)
        int idx = 1;
        // Slots 1 to 3 take the top candidates. idx stops below teamSlot.Length - 1, which is 4,
        // so the last slot is left for the role rule. For example, with six candidates, the first
        // three go to slots 1, 2 and 3, and three remain.
        for (int i=0; i<tmpHeroList.Count; ++i)
        {
            if( idx < (teamSlot.Length - 1))            //현재 슬롯이 마지막 슬롯이 될 수 없으니 마지막 슬롯 전까지 서포터 우선으로 세팅
            {
                if (tmpHeroList[i] != null)
                {
                    teamSlot[idx] = retentionHeroList.Find((row) => { return row.manidx == tmpHeroList[i].manidx; });
                    tmpHeroList[i] = null;
                    ++idx;
                }
            }
        }

        //마지막 팀원 슬롯 설정(서포터가 리더일 경우만 공격형 뽑기)
        if (leader.roleType == HeroCombatRoleType.sup)
        {
            // A support-role leader takes the next remaining candidate, whatever its role.
            for (int i=0; i< tmpHeroList.Count; ++i)
            {
                if (tmpHeroList[i] != null)
                {
                    teamSlot[idx] = retentionHeroList.Find((row) => { return row.manidx == tmpHeroList[i].manidx; });
                    tmpHeroList[i] = null;

                    break;
                }
            }
        }
        else
        {
            // Otherwise, the first remaining support-role candidate in support order is preferred,
            // and the next remaining candidate of any role is the fallback. With three or fewer
            // candidates, all were used above, so the last slot stays empty.
            bool _bCheck = false;
            for (int i=0; i<tmpHeroList.Count; ++i)
            {
                if (tmpHeroList[i] != null && tmpHeroList[i].roleType == HeroCombatRoleType.sup)
                {
                    teamSlot[idx] = retentionHeroList.Find((row) => { return row.manidx == tmpHeroList[i].manidx; });
                    tmpHeroList[i] = null;
                    
                    _bCheck = true;
                    break;
                }
            }

            if(!_bCheck)
            {
                for (int i=0; i<tmpHeroList.Count; ++i)
                {
                    if (tmpHeroList[i] != null)
                    {
                        teamSlot[idx] = retentionHeroList.Find((row) => { return row.manidx == tmpHeroList[i].manidx; });
                        tmpHeroList[i] = null;
                        
                        break;
                    }
                }
            }
        }      
        
        tmpHeroList.Clear();

        // Redraws the slots, Check marks and un markers from the new team.
        for (int i = 0; i < TeamList.Length; ++i)
        {
            if (teamSlot[i] != null)
            {
                TeamList[i].transform.FindChild("off").gameObject.SetActive(false);
                SetSettingHeroIcon(TeamList[i], teamSlot[i]);

                OnRepeatHeroSet(teamSlot[i]);

                for (int j = 0; j < BottomHeroGrid.transform.childCount; ++j)
                {
                    GameObject tmpCheck = BottomHeroGrid.GetChild(j).gameObject;  //선택된 영웅 확인 체크
                    if (int.Parse(tmpCheck.name) == teamSlot[i].manidx)
                        tmpCheck.transform.FindChild("Check").gameObject.SetActive(true);
                }

            }
        }

        saveData.teamSlot = teamSlot;
        SaveExHeroDungeonReadyData();

        // Re-sorts the grid once with the same ordering as InitRetentionHeroUI, so the new team
        // moves to the front. saveData.teamSlot is assigned above because this comparator reads
        // it. Sorting is switched back to None once Reposition has applied the custom order.
        BottomHeroGrid.sorting = UIGrid.Sorting.Custom;

        BottomHeroGrid.onCustomSort = (transA, transB) =>
        {
            // Grid icon names hold the manidx, parsed here as a long.
            long manidx_a = long.Parse(transA.name);
            long manidx_b = long.Parse(transB.name);

            HeroCompanion a = SearchHSIdx(manidx_a);
            HeroCompanion b = SearchHSIdx(manidx_b);

            bool bfound_a = false;
            bool bfound_b = false;
            int a_result = -1, b_result = -1;
            int a_grade = TableManagerCS.instance.HeroTable.GetGrade(a.idx);
            int b_grade = TableManagerCS.instance.HeroTable.GetGrade(b.idx);

            for (int i = 0; i < saveData.teamSlot.Length; ++i)
            {
                if (saveData.teamSlot[i] != null)
                {
                    if (saveData.teamSlot[i].manidx.Equals(manidx_a))
                    {
                        bfound_a = true;
                        a_result = i;
                    }
                    if (saveData.teamSlot[i].manidx.Equals(manidx_b))
                    {
                        bfound_b = true;
                        b_result = i;
                    }
                }
            }

            if (bfound_a.Equals(bfound_b))
            {
                if (a_result.Equals(b_result))
                {
                    if (a_grade.Equals(b_grade))
                    {
                        if (a.lv.Equals(b.lv))
                        {
                            if (a.entStep.Equals(b.entStep))
                            {
                                if (a.idx.Equals(b.idx))
                                    return a.manidx.CompareTo(b.manidx);
                                else
                                    return a.idx.CompareTo(b.idx);
                            }
                            else
                                return -a.entStep.CompareTo(b.entStep);
                        }
                        else
                            return -a.lv.CompareTo(b.lv);
                    }
                    else
                        return -(a_grade.CompareTo(b_grade));
                }
                else
                    return a_result.CompareTo(b_result);
            }
            else
                return -(bfound_a.CompareTo(bfound_b));
        };

        BottomHeroGrid.Reposition();
        BottomHeroGrid.sorting = UIGrid.Sorting.None;
    }

    /// <summary>
    /// Collects the buffs that apply to the hero and asks HeroTable.GetAbilityEx to fill heroabil
    /// and addabil. It then turns the results into a stat score and a support score.
    /// </summary>
    private AutoTeamAbil GetTotalHeroStatScore(HeroCompanion hero)
    {
        CombatUnitAbilities heroabil = new CombatUnitAbilities();
        CombatUnitAbilities addabil = new CombatUnitAbilities();
        TeamBuffInfo teambuff = new TeamBuffInfo();
        RoleTypeBuffInfo roletypebuff = new RoleTypeBuffInfo();
        CombatUnitAbilityMods monthheromod = new CombatUnitAbilityMods();
        CombatUnitAbilities monthheroabil = new CombatUnitAbilities();
        CombatUnitAbilities extraabil = new CombatUnitAbilities();
        SupportPassiveBuff sprtbuff = new SupportPassiveBuff();

        // Month-hero mods and abilities are used only when the hero's idx appears in the list;
        // otherwise the empty defaults are passed in.
        if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null)
        {
            foreach (var row in _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList)
            {
                if (hero.idx == row.value)
                {
                    monthheromod = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;

                    if (_uiController.GetEnterLobby.monthOfHeroInfo.cua != null)
                    {
                        monthheroabil = _uiController.GetEnterLobby.monthOfHeroInfo.cua;
                    }
                }
            }
        }

        CombatUnitAbilities guildbuff_cua = new CombatUnitAbilities();
        CombatUnitAbilityMods guildbuff_mod = new CombatUnitAbilityMods();
        HeroCombatRoleType roletype = TableManagerCS.instance.HeroTable.FindHeroBase(hero.idx).HEROTYPE;

        //길드 버프 정보
        GuildBuffProcessor buffproc;

        // Only guild buffs whose processor matches the hero's role type add to the guild ability
        // and mod totals.
        foreach (GuildBuffPrimeDesc buff in _uiController.GetEnterLobby.activatedguildbuffList)
        {
            buffproc = TableManagerCS.instance.GuildTable.FindGuildBuffDesc(buff.buffidx, buff.bufflv).processor;
            if (buffproc != null && buffproc.IsMatch(roletype))
            {
                if (buffproc.cua != null)
                {
                    guildbuff_cua.Add(buffproc.cua);
                }

                if (buffproc.mod != null)
                {
                    guildbuff_mod.Add(buffproc.mod);
                }
            }
        }

        CombatUnitAbilities runcua = new CombatUnitAbilities();

        //룬 세팅까지 끝난 값들
        TableManagerCS.instance.HeroTable.GetAbilityEx(hero, heroabil, addabil, teambuff, roletypebuff,
            monthheromod, monthheroabil, guildbuff_cua, guildbuff_mod, runcua,
            TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, _uiController.GetEnterLobby.runes,
            extraabil, sprtbuff, _uiController.GetEnterLobby.costumeList, null, null, null, null, 0);

        // Each stat is the base value plus the added value, and statScore is their plain sum. For
        // example, atk 800, def 400 and HP 5000 give 6200.
        int atkStat = heroabil.atkPW + addabil.atkPW;
        int defStat = heroabil.defPW + addabil.defPW;
        int maxHpStat = heroabil.maxHp + addabil.maxHp;
        int stateScore = atkStat + defStat + maxHpStat;

        SupportPassiveBuff sprtpassive_buff = TableManagerCS.instance.HeroTable.FindSprtPassiveBuff(hero.idx);
        // Integer math weighted by the hero's support passive rates, with the attack and HP parts
        // divided by 7 and 30. For example, atk 700 at rate 2 gives 200, def 300 at rate 1 gives
        // 300, and HP 3000 at rate 1 gives 100, for a total of 600. Truncation drops fractions, so
        // atk 10 at rate 1 adds only 1.
        int supportScore = (atkStat * sprtpassive_buff.IncRateAtkPow) / 7 + (defStat * sprtpassive_buff.IncRateDefPow) + (maxHpStat * sprtpassive_buff.IncRateMaxHP) / 30;

        return new AutoTeamAbil()
        {
            manidx = hero.manidx,
            idx = hero.idx,
            statScore = stateScore,
            supportScore = supportScore,
            roleType = roletype,
        };
    }

    /// <summary>
    /// Serializes saveData to JSON in PlayerPrefs under a key built from the login index, account
    /// index and dungeon index. Each account therefore keeps a separate deck for each dungeon.
    /// </summary>
    void SaveExHeroDungeonReadyData()
    {
        //저장키 ExHeroDungeonReady_로그인인덱스_유저계정인덱스_던전인덱스
        string key = string.Format("ExHeroDungeonReady_{0}_{1}_{2}", ApplicationData.loginIndex, ManagerCS.instance.UserData.accidx, exDungeonIdx);

        string saveStr = JsonConvert.SerializeObject(saveData);

        PlayerPrefs.SetString(key, saveStr);
    }

    /// <summary>
    /// Reads the same key. When nothing deserializes, a fresh save object is used and all slots
    /// stay empty.
    /// </summary>
    void LoadExHeroDungeonReadyData()
    {
        //로그인인덱스_유저계정인덱스_던전인덱스
        string key = string.Format("ExHeroDungeonReady_{0}_{1}_{2}", ApplicationData.loginIndex, ManagerCS.instance.UserData.accidx, exDungeonIdx);

        string loadStr = PlayerPrefs.GetString(key);

        saveData = JsonConvert.DeserializeObject<ExHeroDungeonReadySaveData>(loadStr);

        if (saveData == null)
            saveData = new ExHeroDungeonReadySaveData();
        else
        {
            // A saved hero is restored only if its character is still allowed here and the exact
            // owned copy (same manidx) is still in the lobby list. Otherwise that slot stays
            // empty; for example, a saved copy that is no longer owned leaves a gap.
            for (int i = 0; i < saveData.teamSlot.Length; ++i)
            {
                teamSlot[i] = null;

                if (saveData.teamSlot[i] != null)
                {
                    if (availableHeroList.Find(row => row.heroidx == saveData.teamSlot[i].idx) != null)
                    {
                        List<HeroCompanion> findList = _uiController.GetEnterLobby.heroes.FindAll(row => row.idx == saveData.teamSlot[i].idx);

                        for (int j = 0; j < findList.Count; ++j)
                        {
                            if (findList[j] != null && findList[j].manidx == saveData.teamSlot[i].manidx)
                            {
                                teamSlot[i] = findList[j];
                                break;
                            }
                        }
                    }
                }
            }

            // The pet is restored by manidx alone, with no dungeon check, because pets are not
            // filtered.
            if (saveData.petSlot != null)
            {
                List<PetCompanion> findPetList = _uiController.GetEnterLobby.petList.FindAll(row => row.idx == saveData.petSlot.idx);

                for (int i = 0; i < findPetList.Count; ++i)
                {
                    if (findPetList[i] != null && findPetList[i].manidx == saveData.petSlot.manidx)
                    {
                        petSlot = findPetList[i];
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds an owned hero by manidx in GetHeroList and returns null when none matches.
    /// </summary>
    HeroCompanion SearchHSIdx(long hsidx)
    {
        return _uiController.GetHeroList.heroes.Find(row => row.manidx == hsidx);
    }

    /// <summary>
    /// Finds a pet by manidx in the lobby pet list.
    /// </summary>
    PetCompanion SearchPetIdx(long petidx)
    {
        return _uiController.GetEnterLobby.petList.Find(row => row.manidx == petidx);
    }

    /// <summary>
    /// Loads a named texture from the given WWW's asset bundle. Returns null when the bundle has no
    /// asset with that name.
    /// </summary>
    Texture2D LoadImageToAsset(WWW asset, string name)
    {
        Texture2D texture = (Texture2D)asset.assetBundle.Load(name);

        if (texture != null)
            return texture;

        return null;
    }

    /// <summary>
    /// Network callback; storing the reply ends NetworkRev's wait.
    /// </summary>
    void RevDelegate(ref string param)
    {
        revParam = param;
    }

    /// <summary>
    /// Waits one frame at a time until RevDelegate delivers a reply, and continues only when
    /// NetworkCS.CheckNetworkError returns true. revParam is reset at the end either way, so the
    /// next request waits afresh.
    /// </summary>
    IEnumerator NetworkRev(PacketType pType)
    {
        do
        {
            yield return null;
        }
        while (revParam == null);

        if (NetworkCS.CheckNetworkError())
        {
            switch (pType)
            {
                case PacketType.StartExHeroDungeonRequestParameter:
                    {
                        StartExHeroDungeonResultParameter res = JsonConvert.DeserializeObject<StartExHeroDungeonResultParameter>(revParam);

                        // The ticket and clear code from the reply are stored on ManagerCS before
                        // the receivers run.
                        ManagerCS.instance.dticket = res.dticket;
                        ManagerCS.instance.clrcode = res.clrcode;

                        ManagerCS.instance.Recv_ExDungeonInfo(res);
                        ManagerCS.instance.Recv_ExPlayerDataInfo(res);
                        ManagerCS.instance.Recv_ExPetDataInfo(res);
                        ManagerCS.instance.Recv_ExRewardDataInfo(res.clrreward);
                        ManagerCS.instance.InitInGameSetting(GAME_TYPE.EXHERODUNGEON_GAME_TYPE);

                        //경험치 포션 적용여부 체크(true면 포션 적용 중임)
                        ManagerCS.instance.bUsedExpPotion = false;

                        // A value of 1 in the first player buff sets the experience potion flag.
                        // With no buffs, the flag stays false.
                        if (res.playerbufflist.Count > 0)
                        {
                            ManagerCS.instance.bUsedExpPotion = res.playerbufflist[0].value == 1 ? true : false;
                        }

                        // Loads the scene listed first in SceneInfo_List.
                        StartCoroutine(ManagerCS.instance.CorutineLoadLevel(ManagerCS.instance.SceneInfo_List[0].SceneName, 0));

                        break;
                    }
            }
        }
        revParam = null;
    }

    /// <summary>
    /// Must run before Start. param[0] is the dungeon index used in the save key, and param[1] is
    /// the stage record read by Init. The casts throw if the list holds other types.
    /// </summary>
    public void SetStageData(List<object> param)
    {
        exDungeonIdx = (int)param[0];
        exStageInfo = (ServerCommon.SpecialDungeon.HeroDungonRecord)param[1];
    }

    /// <summary>
    /// Ignored while a tutorial runs. An active chat escape flag is consumed instead of leaving the
    /// screen.
    /// </summary>
    public void SelectEscapeBtn()
    {
        if (TutorialManager.instance.CurrentTutorial != ServerCommon.Tutorials.TutorialID.None)
            return;

        if (_uiController != null && _uiController.GetChatUIEscapeFlag())
        {
            _uiController.SetChatUIEscapeFlag(false);
            return;
        }

        SelectBackBtn();
    }

    /// <summary>
    /// Waits one frame, then replaces every handler on the shared back button with SelectBackBtn.
    /// </summary>
    IEnumerator SetBackBtn()
    {
        yield return null;

        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    /// <summary>
    /// Closes small popups, then goes to the special dungeon UI when the top of the UI history is
    /// None. Otherwise it returns to the previous UI.
    /// </summary>
    public void SelectBackBtn()
    {
        PopupManager.instance.RemoveSmallPops();
        if (_uiController.PreState.Peek().Equals(UIState.None))
        {
            _uiController.ChangeUI2(UIState.SpecialDungeon, true);
        }
        else
            _uiController.PopUI();
    }

    /// <summary>
    /// Selects which grid SettingTab shows.
    /// </summary>
    private enum TabType
    {
        HERO,
        PET,
    }
}
