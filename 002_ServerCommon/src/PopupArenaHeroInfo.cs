/*
 * Shows one arena hero's details in a popup: name, type and race icons, level, enhancement step,
 * computed attack, defense and HP, a skill icon grid laid out by grade, a 3D model and an optional
 * synastry tooltip. Awake caches the UIController and the grid's starting position, and both must
 * exist before Init. Init stores the popup, the hero table row and the team node, then setHeroInfo
 * fills the panel and creates six hidden skill-detail popups. OpenSkillBtn fills and shows one of
 * them for the clicked icon. CloseSkillBtn hides them all, and Update calls it once HideTime has
 * passed, sharing bActive and fTimerForHide with both.
 */
using System.Collections.Generic;

using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.WorldArena;

public class PopupArenaHeroInfo : MonoBehaviour 
{
    /// <summary>
    /// Hero model viewer; setHeroInfo destroys its current model before building a new one so
    /// repeated Init calls do not leave stacked models.
    /// </summary>
    public CharModelViewUI  ModelView;

    public Transform        Panel;
    public UILabel          LevelLabel;
    public UILabel          UpgradeLabel;
    public GameObject       SpecialEnchantObj;
    public UILabel          SpecialEnchantLabel;

    /// <summary>
    /// Detail popups indexed by skill number minus one: 0 primary1, 1 secondary, 2 support, 3
    /// passive1, 4 primary2, 5 passive2. Elements stay null until setHeroInfo instantiates them, so
    /// CloseSkillBtn and SelectCloseBtn need Init to have run first.
    /// </summary>
    GameObject[] SkillPopup = new GameObject[6];
    /// <summary>
    /// Seconds an opened skill popup stays visible before Update hides it.
    /// </summary>
    public float HideTime = 3.0f;
    /// <summary>
    /// True from OpenSkillBtn until CloseSkillBtn; while true, Update adds frame time to
    /// fTimerForHide.
    /// </summary>
    bool bActive = false;
    float fTimerForHide = 0.0f;

    int SynastryType;

    /// <summary>
    /// Cached in Awake; supplies the hero list and the lobby's month-of-hero data read in
    /// setHeroInfo.
    /// </summary>
    UIController _uiController;

    /// <summary>
    /// Parent popup; SelectCloseBtn asks it to close.
    /// </summary>
    Popup           Popup;

    /// <summary>
    /// Static table row for the shown hero (name, ids, grade, skill ids, synastry); heroNode holds
    /// per-hero progress such as level and enhancement steps.
    /// </summary>
    HeroBases heroBases;
    WorldArenaTeamOverviewNode heroNode;

    public Transform        SynastryTooltip;
    /// <summary>
    /// Cleared by Init so the tooltip content is filled again for the newly shown hero on its first
    /// open.
    /// </summary>
    bool bSynastryTooltipInit;

    /// <summary>
    /// Grid position captured in Awake; setHeroInfo restores it before applying grade offsets, so
    /// the grade-7 shift does not build up across repeated Init calls.
    /// </summary>
    Vector3 FirstHeroPopupGridPos;

    /// <summary>
    /// Returns the first entry in the controller's hero list whose manidx matches the given value.
    /// </summary>
    HeroCompanion searchHSIdx(long hsidx)
    {
        HeroCompanion _hcomp = _uiController.GetHeroList.heroes.Find( row => row.manidx == hsidx );
        return _hcomp;
    }
    /// <summary>
    /// Looks up a hero table row by index through the shared TableManagerCS instance.
    /// </summary>
    HeroBases searchHeroBases(int _idx)
    {
        HeroBases _hbase = TableManagerCS.instance.HeroTable.FindHeroBase( _idx);
        return _hbase;
    }

    /// <summary>
    /// If no "UIObject" exists, or it has no UIController, the exception is swallowed and
    /// _uiController stays null; setHeroInfo dereferences it, so that object must be present.
    /// </summary>
    void Awake()
    {
        try {
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        } catch (System.Exception) {
        }

        FirstHeroPopupGridPos = Panel.FindChild("Skill/Grid").transform.localPosition;
    }
                         
    /// <summary>
    /// Hides the skill popups, destroys all six instances and then closes the parent popup. Unity's
    /// Destroy takes effect at the end of the frame.
    /// </summary>
    public void SelectCloseBtn()
    {
        CloseSkillBtn();
        for (int i = 0; i < SkillPopup.Length; i++) {
            Destroy(SkillPopup[i]);
        }
        Popup.PressCloseBtn();
    }

    /// <summary>
    /// Auto-hide timer. For example, with HideTime 3, the first frame whose summed deltaTime
    /// exceeds 3 calls CloseSkillBtn. That resets the timer and clears bActive, so counting stops
    /// until the next OpenSkillBtn.
    /// </summary>
    void Update() 
    {
        if (bActive) {
            fTimerForHide += Time.deltaTime;
            if (fTimerForHide > HideTime) {
                CloseSkillBtn();
            }
        }
    }
    /// <summary>
    /// Fields are assigned before setHeroInfo because it reads heroBases and heroNode directly.
    /// </summary>
    public void Init(Popup _popup, HeroBases _herobase, WorldArenaTeamOverviewNode _node) 
    {
        Popup           = _popup;
        heroBases       = _herobase;
        heroNode        = _node;

        bSynastryTooltipInit = false;

        setHeroInfo();
    }
    void setHeroInfo() 
    { 
        // One prefab load, then six instances, each hidden until OpenSkillBtn shows one.
        GameObject _tIco = Resmanager.Load("UI/Popup/New_HeroMonthSkillPopup", "prefab") as GameObject;
        for (int i = 0; i < SkillPopup.Length; i++ ) {
            SkillPopup[i] = Instantiate(_tIco) as GameObject;
            SkillPopup[i].SetActive(false);
        }

        Panel.FindChild("name").GetComponent<UILabel>().text = heroBases.heroname;

        // Type
        Panel.FindChild("type/icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(heroBases.uidx);
        Panel.FindChild("type/name").GetComponent<UILabel>().text = TableManagerCS.instance.FindIconTypeStr(heroBases.uidx);

       // Mode
        Panel.FindChild("race/icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconMode(heroBases.uidx);
        Panel.FindChild("race/name").GetComponent<UILabel>().text = TableManagerCS.instance.FindIconModeStr(heroBases.uidx);

        LevelLabel.text = SSLocalization.Format("Arena", 190, heroNode.lv);

        // With a special step, only the special label is shown, holding the combined step. For
        // example, entstep 10 and specialstep 2 display "12". Otherwise the upgrade label shows
        // entstep through a localized format.
        if ( heroNode.specialstep > 0 ) {
            UpgradeLabel.gameObject.SetActive(false);
            SpecialEnchantObj.SetActive(true);

            SpecialEnchantLabel.text = (heroNode.entstep + heroNode.specialstep).ToString();
        } else {

            UpgradeLabel.gameObject.SetActive(true);
            SpecialEnchantObj.SetActive(false);

            UpgradeLabel.text = SSLocalization.Format("Arena", 189, heroNode.entstep);
        }

        // Temporary companion built from the node's fields so the ability calculation works from
        // the arena snapshot values.
        HeroCompanion hero = new HeroCompanion();
        hero.idx = heroNode.heroidx;
        hero.lv = heroNode.lv;
        hero.entStep = heroNode.entstep;
        hero.specialStep = heroNode.specialstep;

        //MonthOfHero 計算
        CombatUnitAbilityMods _monthModInfo = new CombatUnitAbilityMods();
        // These stay as empty defaults unless the hero appears in the lobby's month-of-hero list,
        // in which case the shared month mods and abilities replace them.
        CombatUnitAbilities _monthcua = new CombatUnitAbilities();

        // The month marker starts hidden and is shown only when heroIdList has an entry whose
        // value equals this hero's uidx.
        Panel.FindChild("month").gameObject.SetActive(false);
        if (_uiController.GetEnterLobby.monthOfHeroInfo != null ) {
            if (_uiController.GetEnterLobby.monthOfHeroInfo.heroIdList != null ) {
                var _find = _uiController.GetEnterLobby.monthOfHeroInfo.heroIdList.Find(row => row.value == heroBases.uidx);
                if (_find != null ) {
                    _monthModInfo = _uiController.GetEnterLobby.monthOfHeroInfo.modInfo;
                    _monthcua = _uiController.GetEnterLobby.monthOfHeroInfo.cua;

                    Panel.FindChild("month").gameObject.SetActive(true);
                }
            }
        }
        // cua and mod are passed into GetTotalAbilityEx, and their fields are read after the call,
        // together with the month values, to decide stat highlighting. The returned _tCua supplies
        // the displayed numbers.
        CombatUnitAbilities cua = new CombatUnitAbilities();
        CombatUnitAbilityMods mod = new CombatUnitAbilityMods();
        CombatUnitAbilities _tCua = TableManagerCS.instance.HeroTable.GetTotalAbilityEx(hero, null, _monthModInfo, _monthcua, null, null, cua, mod, null, null, null, null, null, 
                                                                                        TableManagerCS.instance.EquipItemTable, TableManagerCS.instance.SetItemTable, TableManagerCS.instance.JewelTable);
        // Each bonus total adds a rate from the month mods, a flat value from the month abilities,
        // and the cua and mod values. If the total is above zero, the number gets the NGUI colour
        // tag [A0FF30]. For example, atkPWRate 0.1 with the others 0 gives 0.1, so attack is
        // tinted. A total of zero or less shows the plain number.
        float _pwMod = _monthModInfo.atkPWRate + _monthcua.atkPW + cua.atkPW + mod.atkPWRate;
        float _dpwMod = _monthModInfo.defPWRate + _monthcua.defPW + cua.defPW + mod.defPWRate;
        float _hpMod = _monthModInfo.maxHPRate + _monthcua.maxHp + cua.maxHp + mod.maxHPRate;
        if (  _pwMod <= 0f ) {
            Panel.FindChild("Data/Att").GetComponent<UILabel>().text = _tCua.atkPW.ToString();
        } else {
            Panel.FindChild("Data/Att").GetComponent<UILabel>().text = "[A0FF30]" + _tCua.atkPW.ToString();
        }
        if ( _dpwMod <= 0f ) {
            Panel.FindChild("Data/Def").GetComponent<UILabel>().text = _tCua.defPW.ToString();
        } else {
            Panel.FindChild("Data/Def").GetComponent<UILabel>().text = "[A0FF30]" + _tCua.defPW.ToString();
        }
        if ( _hpMod <= 0f ) {
            Panel.FindChild("Data/HP").GetComponent<UILabel>().text = _tCua.maxHp.ToString();
        } else {
            Panel.FindChild("Data/HP").GetComponent<UILabel>().text = "[A0FF30]" + _tCua.maxHp.ToString();
        }


        UIGrid _grid = Panel.FindChild("Skill/Grid").GetComponent<UIGrid>();

        // Find fills both outputs; only _option.g_index is used here, as the icon asset name.
        SkillDesc _skillIndex = null;
        SkillOptionDesc _option = null;
        TableManagerCS.instance.SkillPrimaryHeroTable.Find(heroBases.skillprimary, out _skillIndex, out _option);
        var skillPrimaryTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _option.g_index);
        var skillPrimary = _grid.transform.FindChild("SkillPrimary1").GetComponent<UITexture>();
        skillPrimary.mainTexture = skillPrimaryTexture;

        TableManagerCS.instance.SkillSecondaryHeroTable.Find(heroBases.skillsecondary, out _skillIndex, out _option);
        var skillSecondaryTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _option.g_index);
        var skillSecondary = _grid.transform.FindChild("SkillSecondary").GetComponent<UITexture>();
        skillSecondary.mainTexture = skillSecondaryTexture;

        // The support icon comes from the hero's passive buff row (bufficon) rather than from a
        // skill table.
        var skillSupportTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, TableManagerCS.instance.HeroTable.FindSprtPassiveBuff( heroBases.uidx ).bufficon);
        var skillSupport = _grid.transform.FindChild("SkillSupport").GetComponent<UITexture>();
        skillSupport.mainTexture = skillSupportTexture;

         // Resets position and a three-per-line layout before the grade branches adjust them.
         _grid.transform.localPosition = FirstHeroPopupGridPos;
         _grid.maxPerLine = 3;

        // Grade 6 or lower: primary2 and both passives are hidden, leaving primary1, secondary and
        // support.
        if ( heroBases.grade <= 6 ) {
            _grid.transform.FindChild("SkillPrimary2").gameObject.SetActive(false);
            _grid.transform.FindChild("SkillPassive1").gameObject.SetActive(false);
            _grid.transform.FindChild("SkillPassive2").gameObject.SetActive(false);
        } else if (heroBases.grade == 7 ) {
            // Grade 7 shows four icons in one row, so the grid moves left by half an icon width to
            // stay centred. For example, an icon localSize.x of 100 moves the grid x down by 50.
            // Passive1 gets the default "PS00_Default" icon.
            Vector3 _tPos = FirstHeroPopupGridPos; 
            _tPos.x -= skillPrimary.localSize.x * 0.5f;
            _grid.transform.localPosition = _tPos ;
            _grid.maxPerLine = 4;
            _grid.transform.FindChild("SkillPassive1").gameObject.SetActive(true);
            _grid.transform.FindChild("SkillPassive2").gameObject.SetActive(false);
            _grid.transform.FindChild("SkillPrimary2").gameObject.SetActive(false);

            var skillPassiveTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
            var skillPassive = _grid.transform.FindChild("SkillPassive1").GetComponent<UITexture>();
            skillPassive.mainTexture = skillPassiveTexture;
        } else if ( heroBases.grade > 7 ) {
            // Above grade 7, all six icons show at three per line. Both passives use the default
            // icon, and primary2 comes from the second primary table.
            _grid.transform.localPosition = FirstHeroPopupGridPos ;
            _grid.maxPerLine = 3;

            _grid.transform.FindChild("SkillPassive1").gameObject.SetActive(true);
            _grid.transform.FindChild("SkillPassive2").gameObject.SetActive(true);
            _grid.transform.FindChild("SkillPrimary2").gameObject.SetActive(true);
            var skillPassiveTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
            var skillPassive = _grid.transform.FindChild("SkillPassive1").GetComponent<UITexture>();
            skillPassive.mainTexture = skillPassiveTexture;

            var skillPassiveTexture2 = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, "PS00_Default");
            var skillPassive2 = _grid.transform.FindChild("SkillPassive2").GetComponent<UITexture>();
            skillPassive2.mainTexture = skillPassiveTexture2;

            TableManagerCS.instance.SkillPrimaryHeroTable2.Find(heroBases.skillprimary2, out _skillIndex, out _option);
            var skill2PrimaryTexture = Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_SKILL, _option.g_index);
            var skill2Primary = _grid.transform.FindChild("SkillPrimary2").GetComponent<UITexture>();
            skill2Primary.mainTexture = skill2PrimaryTexture;
        }

        // Re-lays out the grid after the visibility and maxPerLine changes above.
        _grid.Reposition();

        ModelView.DestroyModel();
        ModelView.MakeSimpleModel(heroBases.uidx, 0, 0L, null, LOBBY_ANIMATION_TYPE.LOBBY_IDLE_IMM_TYPE);

        // The synastry row starts hidden and is shown only when hero_synastry is not
        // HERO_SYNASTRY_NONE. Clicking it opens the tooltip for that synastry type.
        Transform _synastry = Panel.FindChild("Synastry");
        _synastry.gameObject.SetActive(false);

        if ( heroBases.hero_synastry != (int)HERO_SYNASTRY_TYPE.HERO_SYNASTRY_NONE ) {
            _synastry.gameObject.SetActive(true);

            _synastry.FindChild("icon").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(heroBases.hero_synastry);
            _synastry.FindChild("name").GetComponent<UILabel>().text = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(heroBases.hero_synastry).name;
            EventDelegate.Add(_synastry.GetComponent<UIEventTrigger>().onClick, () => OpenSynastryTooltip((int)heroBases.hero_synastry) );
        }
    }
    /// <summary>
    /// Shows the tooltip on every call, but fills its content only on the first call after Init,
    /// when bSynastryTooltipInit is still false.
    /// </summary>
    void OpenSynastryTooltip(int _synastryType)
    {
        SynastryTooltip.gameObject.SetActive(true);
        if ( bSynastryTooltipInit == false ) {
            bSynastryTooltipInit = true;


            HeroSynastryTable.SynastryData synastry_data = TableManagerCS.instance.HeroSynastryTable.GetSynastryData(_synastryType);
            HeroSynastryTable.HeroSynastryData estimate_data = TableManagerCS.instance.HeroSynastryTable.GetHeroSynastryData(_synastryType);
            
            // Up to three group members fill icon1 to icon3, bounded by both the sprite count and
            // the list size. With a two-entry group, icon3 keeps whatever it showed before.
            List<HeroSynastryTable.SynastryData> group_list = TableManagerCS.instance.HeroSynastryTable.GetSynastryGroupList(synastry_data.synastry_group);

            UISprite[] sprites = {  SynastryTooltip.FindChild("icon1").GetComponent<UISprite>(), 
                                        SynastryTooltip.FindChild("icon2").GetComponent<UISprite>(), 
                                        SynastryTooltip.FindChild("icon3").GetComponent<UISprite>() };
            string labelName = "Label";
            string format = "[b]{0}";
            for( int i = 0; i < sprites.Length && i < group_list.Count; ++i )
            {
                sprites[i].spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(group_list[i].synastry_type);
                sprites[i].transform.FindChild(labelName).GetComponent<UILabel>().text = string.Format(format, group_list[i].name);
            }

            string groupName = "TeamBuff";

            // The first two texts show this synastry's damage-up and damage-down values through
            // localized formats; the last two are fixed localized lines in bold.
            SynastryTooltip.FindChild("text1").GetComponent<UILabel>().text = SSLocalization.Format(groupName, 18, estimate_data.dmg_up);

            SynastryTooltip.FindChild("text2").GetComponent<UILabel>().text = SSLocalization.Format(groupName, 19, estimate_data.dmg_down);

            SynastryTooltip.FindChild("text3").GetComponent<UILabel>().text = string.Format(format, SSLocalization.Format(groupName, 58));

            SynastryTooltip.FindChild("text4").GetComponent<UILabel>().text = string.Format(format, SSLocalization.Format(groupName, 59));
            
            // Clicking the mask hides the tooltip. This handler is registered inside the
            // first-fill block, not on every open.
            EventDelegate.Add( SynastryTooltip.FindChild("Mask").GetComponent<UIEventTrigger>().onClick, ()=>{
                SynastryTooltip.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Called from a grid icon's UIEventTrigger. The trigger's object name maps to skill numbers 1
    /// to 6, which index SkillPopup as number minus one. CloseSkillBtn runs first, so only one
    /// detail popup is visible at a time.
    /// </summary>
    public void OpenSkillBtn() 
    {
        CloseSkillBtn();
        int _skillNum = 0;
        switch ( UIEventTrigger.current.name ) {
        case "SkillPrimary1":
            _skillNum =  1;
            break;
        case "SkillSecondary":
            _skillNum =  2;
            break;
        case "SkillSupport":
            _skillNum =  3;
            break;
        case "SkillPassive1":
            _skillNum =  4;
            break;
        case "SkillPrimary2":
            _skillNum =  5;
            break;
        case "SkillPassive2":
            _skillNum = 6;
            break;
        }
        // When the hero has no primary or no secondary skill id (0), clicking that icon leaves
        // every popup hidden and the timer inactive.
        if ( heroBases.skillprimary == 0 && _skillNum == 1) {
            return;
        }
        if ( heroBases.skillsecondary == 0 && _skillNum == 2) {
            return;
        }

        // Set before filling so Update starts counting toward HideTime.
        bActive = true;
        // Passive1 uses fixed localized title and explanation text, with the bottom label blanked.
        if ( _skillNum == 4 ) {
            string explain =  SSLocalization.Format("mainlobby", 199);
            string skillname =  SSLocalization.Format("mainlobby", 198);
            string _t = " ";
            SkillPopup[_skillNum -1].SetActive(true);
            // Places the panel at the clicked icon's world x and y, keeps the popup's own z, then
            // offsets it by (-1, 0.2).
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel").position = new Vector3(UIEventTrigger.current.transform.position.x, UIEventTrigger.current.transform.position.y, 
                                                                                                        SkillPopup[_skillNum -1].transform.position.z) + new Vector3( -1f, 0.2f, 0f);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = skillname;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = explain;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = _t;
        } else if ( _skillNum == 3 ) {
            string explain =  TableManagerCS.instance.HeroTable.FindSprtPassiveBuff( heroBases.uidx ).explain;
            string skillname =  SSLocalization.Format("chat", 35);
            string _t = " ";
            SkillPopup[_skillNum -1].SetActive(true);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel").position = new Vector3(UIEventTrigger.current.transform.position.x, UIEventTrigger.current.transform.position.y, 
                                                                                                        SkillPopup[_skillNum -1].transform.position.z) + new Vector3( -1f, 0.2f, 0f);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = skillname;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = explain;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = _t;
        } else if ( _skillNum == 6 ) {
            string skillname =  SSLocalization.Format("mainlobby", 536);
            string explain =  SSLocalization.Format("mainlobby", 537);
            string _t = " ";
            SkillPopup[_skillNum -1].SetActive(true);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel").position = new Vector3(UIEventTrigger.current.transform.position.x, UIEventTrigger.current.transform.position.y, 
                                                                                                        SkillPopup[_skillNum -1].transform.position.z) + new Vector3( -1f, 0.2f, 0f);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = skillname;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = explain;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = _t;

        } else {
            // Numbers 1, 2 and 5 read their name and explanation from the matching skill table.
            SkillDesc Index = null;
            SkillOptionDesc Option = null;
            
            if ( _skillNum == 1) {
                TableManagerCS.instance.SkillPrimaryHeroTable.Find(heroBases.skillprimary, out Index, out Option);
            } else if (_skillNum == 2) {
                TableManagerCS.instance.SkillSecondaryHeroTable.Find(heroBases.skillsecondary, out Index, out Option);
            } else if (_skillNum == 5) {
                TableManagerCS.instance.SkillPrimaryHeroTable2.Find(heroBases.skillprimary2, out Index, out Option);
            }
            string explain = Index.explain;
            string skillname = Index.skillname;
            // The cooldown line shows only for primary1 when skillcool is nonzero. For example,
            // skillcool 0 gives " ", and secondary and primary2 always get " ".
            string Cool = SSLocalization.Format("chat", 17, heroBases.skillcool);
            if ( heroBases.skillcool == 0 ) {
                Cool = " ";
            }
            if ( _skillNum == 2 || _skillNum == 5 ) {
                Cool = " ";
            }

            SkillPopup[_skillNum -1].SetActive(true);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel").position = new Vector3(UIEventTrigger.current.transform.position.x, UIEventTrigger.current.transform.position.y, 
                                                                                                        SkillPopup[_skillNum -1].transform.position.z) + new Vector3( -1f, 0.2f, 0f);

            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill").gameObject.SetActive(true);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/none").gameObject.SetActive(false);
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Title").GetComponent<UILabel>().text = skillname;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Explain").GetComponent<UILabel>().text = explain;
            SkillPopup[_skillNum -1].transform.FindChild("Camera/Anchor/Panel/skill/Label").GetComponent<UILabel>().text = Cool;
        }
     }

     /// <summary>
     /// Resets the auto-hide timer, clears bActive and hides all six popups. Called by
     /// OpenSkillBtn, Update and SelectCloseBtn.
     /// </summary>
     public void CloseSkillBtn() 
     {
         fTimerForHide = 0.0f;

         bActive = false;
        for (int i = 0; i < SkillPopup.Length; i++) {
            SkillPopup[i].SetActive(false);
        }
     }
}
