/*
 * Builds the hero mix screen from the recipe plan table and the plan list the controller received
 * from the server, then keeps a left-side board in step with the chosen main hero. Awake takes the
 * controller, the plan result and the icon prefab. Start fills the grids and restores a main hero
 * saved on the controller. Picking an icon copies it into MainIcon, redraws the board and saves a
 * snapshot back on the controller, so reopening the screen restores it. The board marks each
 * material slot filled when an owned hero, not yet used by another slot, can serve as that
 * material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.HeroAcensions;

public class HeroMixRenewalUI : MonoBehaviour
{
    /// <summary>
    /// Decides how a material slot is matched: Hero_Idx compares a hero's idx with Index,
    /// Hero_Grade compares its c_grade with Index, and Not_Material hides the slot.
    /// </summary>
    public enum HeroMaterialType
    {
        Hero_Idx,
        Hero_Grade,
        Not_Material,
    }
    
    public class HeroMixIconInfo
    {
        public int Index;
        public HeroMaterialType Type;
        public long SetOnManIdx;

        public HeroMixIconInfo (int _Index, HeroMaterialType _Type)
        {
            Index = _Index;
            Type = _Type;
            SetOnManIdx = 0;
        }
    }

    GameObject IconHeroMix;
    
    UIController _uiController;

    HeroAscension_GetPlanListResultParameter HeroMixEnterResult;

    public List<UIGrid> HeroGroupGrid = new List<UIGrid>();
    public HeroMixInfo MainIcon;

    public List<GameObject> SelectObjs = new List<GameObject>();
    public List<GameObject> DeSelectObjs = new List<GameObject>();

    public List<UIToggle> TabToggle = new List<UIToggle>();

    public GameObject MaterialAddBtn;

    /// <summary>
    /// Both colour arrays are indexed by MainIcon.MixGrade, so they cover grades 0 to 2 only.
    /// </summary>
    Color[] MainGradeBackColor = new Color[] { DefineClass.getColor(85, 20, 4), DefineClass.getColor(44, 15, 47), Color.white };

    Color[] MainGradeLabelColor = new Color[] { DefineClass.getColor(255, 218, 107), DefineClass.getColor(240, 180, 255), Color.white };
    
    void Awake()
    {
        // Awake runs before Start, so the controller, the plan result and the prefab are ready
        // when InitHeroMix reads them.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        HeroMixEnterResult = _uiController.heroMixListSettingResult;

        IconHeroMix = Resmanager.Load("UI/Icon/IconHeroMix", "prefab") as GameObject;
    }

    void Start()
    {
        InitHeroMix();
        StartCoroutine(SetBackBtn());
    }

    IEnumerator SetBackBtn()
    {
        // Waits one frame, then drops every handler on the top bar's back button and wires it to
        // SelectBackBtn, so back pops this screen.
        yield return null;
        _uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController.transform.FindChild("TopUI").GetComponent<UIFinaceController>().BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        _uiController.PopUI();
    }

    void InitHeroMix()
    {
        // Table plan i fills HeroGroupGrid[i], so the grid list needs at least as many entries as
        // the plan list. Each grid is renamed to its group idx. Every server plan entry with that
        // groupidx gets an icon, built from the table count, the server cnt, the 1-based position
        // x + 1 and the grade index i.
        List<HeroMixTable.recipePlanList> PlanList = TableManagerCS.instance.HeroMix_Table.RecipePlanList;

        for (int i = 0; i < PlanList.Count; i++)
        {
            int _idx = PlanList[i].heroGroupIdx;
            HeroGroupGrid[i].name = _idx.ToString();

            for (int x = 0; x < HeroMixEnterResult.planlist.Count; x++)
            {
                if (HeroMixEnterResult.planlist[x].groupidx == _idx)
                {
                    HeroMixInfo Icon = null;
                    Icon = NGUITools.AddChild(HeroGroupGrid[i].gameObject, IconHeroMix).GetComponent<HeroMixInfo>();
                    Icon.SetHero(HeroMixEnterResult.planlist[x].heroidx, PlanList[i].count, HeroMixEnterResult.planlist[x].cnt, (x + 1), i);
                    EventDelegate.Set(Icon.GetComponent<UIButton>().onClick, SelectHeroIcon);
                }
            }
        }
        // The dark overlay on the add button stays on unless a saved main hero is restored below.
        MaterialAddBtn.transform.FindChild("black").gameObject.SetActive(true);

        if(_uiController.HeroMix_MainHeroInfo != null)
        {            
            // Only the tab whose index equals the saved MixGrade is switched on. For example,
            // MixGrade 1 turns on TabToggle[1] and turns all other tabs off.
            for(int i = 0; i < TabToggle.Count; i++)
            {
                if(_uiController.HeroMix_MainHeroInfo.MixGrade == i)
                {
                    TabToggle[i].value = true;
                }
                else
                {
                    TabToggle[i].value = false;
                }
            }
            LeftBoard_SaveDataSetting();
            MaterialAddBtn.transform.FindChild("black").gameObject.SetActive(false);
        }
    }

    public void OpenHeroMixHelpPopup()
    {
        PopupManager.instance.MakeHeroMixHelpPopup();
    }

    public void SelectTab()
    {
        // UIToggle.current is the toggle that fired. The sound and the scroll reset run only for
        // the toggle going off, so one tab switch runs them once.
        if (!UIToggle.current.value)
        {
            SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

            HeroGroupGrid[0].GetComponentInParent<UIScrollView>().ResetPosition();
        }
    }

    public void SelectHeroIcon()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch(UIButton.current));

        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        HeroMixInfo info = UIButton.current.GetComponent<HeroMixInfo>();

        // Icons whose current count has reached their max, and the icon that is already the main
        // hero, are ignored.
        if (info.CurrentCount >= info.MaxCount)
            return;
        if (info.IconIdx == MainIcon.IconIdx)
            return;

        // An IconIdx above zero means a main hero is already chosen, so its old highlight is
        // cleared. The break leaves only the inner loop, so every grid is still searched.
        if (MainIcon.IconIdx > 0)
        {
            for (int i = 0; i < HeroGroupGrid.Count; i++)
            {
                for (int n = 0; n < HeroGroupGrid[i].transform.childCount; n++)
                {
                    HeroMixInfo icon = HeroGroupGrid[i].transform.GetChild(n).GetComponent<HeroMixInfo>();

                    if (icon.IconIdx == MainIcon.IconIdx)
                    {
                        icon.selectObj.gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }

        MainIcon.CopyFrom(info);
        info.selectObj.gameObject.SetActive(true);
        LeftBoard_Setting();

        // This snapshot is what InitHeroMix restores when the screen is opened again.
        _uiController.HeroMix_MainHeroInfo = new UIController.HeroMixMainInfo(MainIcon);
    }

    void SelectIconSetting()
    {
        if(MainIcon.IconIdx > 0)
        {
            // Only the grid for MainIcon.MixGrade is searched, because InitHeroMix put icons of
            // grade i into HeroGroupGrid[i].
            for (int i = 0; i < HeroGroupGrid[MainIcon.MixGrade].GetChildList().Count; i++)
            {
                HeroMixInfo icon = HeroGroupGrid[MainIcon.MixGrade].GetChild(i).GetComponent<HeroMixInfo>();

                if (icon.IconIdx == MainIcon.IconIdx)
                {                    
                    icon.selectObj.gameObject.SetActive(true);
                    break;
                }
            }
        }
    }

    void LeftBoard_SaveDataSetting()
    {
        // The order matters here: the saved data is copied into MainIcon first, then the board is
        // drawn, then the matching grid icon is highlighted.
        MainIcon.CopyFrom(_uiController.HeroMix_MainHeroInfo);
        LeftBoard_Setting();
        SelectIconSetting();
    }

    void LeftBoard_Setting()
    {
        MaterialAddBtn.transform.FindChild("black").gameObject.SetActive(false);
        
        bool isSelect = true;

        // An IconIdx of zero or below means nothing is chosen, so DeSelectObjs are shown instead
        // of SelectObjs.
        if(MainIcon.IconIdx <= 0)
        {
            isSelect = false;
        }

        for (int i = 0; i < SelectObjs.Count; i++)
        {
            SelectObjs[i].SetActive(isSelect);
        }

        for(int i = 0; i < DeSelectObjs.Count; i++)
        {
            DeSelectObjs[i].SetActive(!isSelect);
        }

        LeftBoard_MainHeroSetting();
        LeftBoard_MaterialSetting();
    }

    void LeftBoard_MainHeroSetting()
    {
        UIGrid NeedHero = SelectObjs[0].transform.FindChild("Grid").GetComponent<UIGrid>();
        // Hides surplus slots from the end. For example, 5 slots and 3 materials hides children 4
        // and 3. With no materials, nothing is hidden here. LeftBoard_MaterialSetting re-enables
        // the first slots, one per material.
        if (MainIcon.MaterialIdxs.Count > 0)
        {
            for (int i = NeedHero.GetChildList().Count - 1; i >= MainIcon.MaterialIdxs.Count; i--)
            {
                NeedHero.GetChild(i).gameObject.SetActive(false);
            }
        }

        SelectObjs[0].transform.FindChild("NameLabel").GetComponent<UILabel>().text = MainIcon.HeroBases.heroname;
        SelectObjs[0].transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 345, MainIcon.CurrentCount, MainIcon.MaxCount);
        SelectObjs[0].transform.FindChild("race").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconMode(MainIcon.HeroBases.race);
        SelectObjs[0].transform.FindChild("type/Sprite").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconType(MainIcon.HeroBases.HEROTYPE);
        SelectObjs[0].transform.FindChild("star").GetComponent<UISprite>().spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, MainIcon.HeroBases.grade);
        SelectObjs[0].transform.FindChild("star").GetComponent<UISprite>().MakePixelPerfect();

        // The grade text key is 346 + MixGrade, so grade 0 reads 346 and grade 2 reads 348.
        SelectObjs[2].GetComponent<UILabel>().text = SSLocalization.Format("heroEquip", 346 + MainIcon.MixGrade);
        SelectObjs[2].GetComponent<UILabel>().color = MainGradeLabelColor[MainIcon.MixGrade];
        SelectObjs[2].transform.FindChild("grade_back").GetComponent<UISprite>().color = MainGradeBackColor[MainIcon.MixGrade];
    }

    void LeftBoard_MaterialSetting()
    {
        UIGrid NeedHero = SelectObjs[0].transform.FindChild("Grid").GetComponent<UIGrid>();

        // Collects the hsidx of every hero in any team. Heroes in a team are not offered as
        // materials.
        List<long> Teams_Herolist = new List<long>();
        List<ServerCommon.TeamSquadParameter> teams = _uiController.GetHeroList.teams;
        for (int i = 0; i < teams.Count; i++)
        {
            for (int n = 0; n < teams[i].herolist.Count; n++)
            {
                Teams_Herolist.Add(teams[i].herolist[n].hsidx);
            }
        }

        // Holds the manidx of each hero already given to an earlier slot, so one hero fills at
        // most one slot.
        List<long> LineHeroList = new List<long>();

        for (int i = 0; i < MainIcon.MaterialIdxs.Count; i++)
        {
            NeedHero.GetChild(i).gameObject.SetActive(true);
            switch (MainIcon.MaterialIdxs[i].Type)
            {
                case HeroMaterialType.Hero_Idx:
                case HeroMaterialType.Hero_Grade:
                    List<ServerCommon.HeroCompanion> LineHeroInfo = null;

                    if (MainIcon.MaterialIdxs[i].Type == HeroMaterialType.Hero_Idx)
                    {
                        // Lists all owned heroes with this idx. The slot label shows that hero's
                        // name from the hero table.
                        LineHeroInfo = _uiController.GetEnterLobby.heroes.FindAll(row => row.idx == MainIcon.MaterialIdxs[i].Index);
                        HeroBases LineHeroBase = TableManagerCS.instance.HeroTable.FindHeroBase(MainIcon.MaterialIdxs[i].Index);
                        NeedHero.GetChild(i).FindChild("Label").GetComponent<UILabel>().text = LineHeroBase.heroname;
                    }
                    else
                    {
                        // Lists all owned heroes of this grade. The slot label shows the grade
                        // through a localized format.
                        LineHeroInfo = _uiController.GetEnterLobby.heroes.FindAll(row => row.c_grade == MainIcon.MaterialIdxs[i].Index);
                        NeedHero.GetChild(i).FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Format("mainlobby", 519, MainIcon.MaterialIdxs[i].Index);
                    }

                    if (LineHeroInfo == null)
                    {
                        NeedHero.GetChild(i).FindChild("fill").gameObject.SetActive(false);
                    }
                    else
                    {
                        // Walks backwards so that removing LeftHeroInfo[n] does not shift entries
                        // not yet visited. A hero is dropped if an earlier slot took it, if
                        // ManagerCS reports it as growing, or if it is in a team.
                        for (int n = LineHeroInfo.Count - 1; n >= 0; n--)
                        {
                            if (LineHeroList.Contains(LineHeroInfo[n].manidx))
                            {
                                LineHeroInfo.Remove(LineHeroInfo[n]);
                                continue;
                            }
                            if (ManagerCS.instance.CheckGrowingHero(LineHeroInfo[n].manidx))
                            {
                                LineHeroInfo.Remove(LineHeroInfo[n]);
                                continue;
                            }

                            if (Teams_Herolist.Contains(LineHeroInfo[n].manidx))
                            {
                                LineHeroInfo.Remove(LineHeroInfo[n]);
                                continue;
                            }
                        }

                        // Reserves the first remaining candidate. For example, if two slots both
                        // ask for grade 3 and two free grade-3 heroes exist, the first slot takes
                        // one hero and the second slot takes the other. A third such slot would
                        // stay unfilled.
                        if (LineHeroInfo.Count > 0)
                        {
                            NeedHero.GetChild(i).FindChild("fill").gameObject.SetActive(true);
                            LineHeroList.Add(LineHeroInfo[0].manidx);
                        }
                        else
                        {
                            NeedHero.GetChild(i).FindChild("fill").gameObject.SetActive(false);
                        }
                    }
                    break;

                // Not_Material slots are hidden even though the loop above turned them on.
                case HeroMaterialType.Not_Material:
                    NeedHero.GetChild(i).gameObject.SetActive(false);
                    break;
            }
        }
    }

    public void SelectMaterialAddBtn()
    {
        ManagerCS.instance.StartCoroutine(ManagerCS.instance.DoesNotSupportMultiTouch());

        SoundPlay.instance.Play(2024, SOUND_TYPE.EFFECT_TYPE);

        // Once the main hero's current count has reached its max, a message is shown and the
        // material screen is not opened.
        if (MainIcon.CurrentCount >= MainIcon.MaxCount)
        {
            PopupManager.instance.MakeBasicOKPopup(SSLocalization.Get("heroEquip", 348));
            return;
        }

        _uiController.ChangeUI(UIState.HeroMixMaterial);
    }
}
