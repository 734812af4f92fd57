/*
 * Fills one row of a team-buff list for either of two sources: a player's saved team buff
 * (HeroTeamBuffDesc) or an achievable table entry (TeamBuffInfo). Each SetTeamBuffInfo overload
 * stores its data and callbacks, fills the hero icons, shows the computed stat bonuses, and picks
 * a TeamBuffState. SetButtonState then decides which button group is visible for that state. Both
 * overloads check each listed hero against the hero list held by the UIController. The Select*
 * handlers pass the stored data back through the delegates. A separate timer hides any hero name
 * box that was opened by a tap.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;

public class TeamBuffRenewalListItem : MonoBehaviour
{
    public delegate void ReturnDelegate_HeroTeamBuffDesc(ServerCommon.HeroTeamBuff.HeroTeamBuffDesc _buff);
    public delegate void ReturnDelegate_TeamBuffInfo(ServerCommon.DataTables.TeamBuffInfo _buff);

    [HideInInspector]
    public UIController _uiController;

    /// <summary>
    /// Each entry must have the children "NameBox", "Icon", "Back", "Star", "Synastry" and "Hide",
    /// because the methods below look them up by name with no null check.
    /// </summary>
    public GameObject[] HeroIcon;
    /// <summary>
    /// Seconds a name box stays open. Update compares the accumulated Time.deltaTime against this
    /// value.
    /// </summary>
    public float DestoryTime;
    private float fTimerForHide;
    private bool bActive;

    public ServerCommon.HeroTeamBuff.HeroTeamBuffDesc HeroTeamBuffDesc;
    public ServerCommon.DataTables.TeamBuffInfo TeamBuffInfo;

    /// <summary>
    /// Set by both SetTeamBuffInfo overloads, so it holds the uidx of whichever kind of data was
    /// loaded last.
    /// </summary>
    private long buffUidx;
    public long BuffUidx
    {
        get { return buffUidx; }
    }

    private TeamBuffState state;
    public TeamBuffState State
    {
        get { return state; }
    }

    private ReturnDelegate_HeroTeamBuffDesc AutoEquipDlg;
    private ReturnDelegate_HeroTeamBuffDesc DeleteDlg;
    private ReturnDelegate_HeroTeamBuffDesc EditDlg;
    private ReturnDelegate_TeamBuffInfo RegisterDlg;
    private ReturnDelegate_TeamBuffInfo GetRewardDlg;

    public UILabel TeamBuffName;
    public GameObject TeamBuffLockIcon;
    public GameObject SelectLine;
    public UILabel IncAtkRate;
    public UILabel IncDefRate;
    public UILabel IncMaxHPRate;
    public UILabel AddEffect;

    public GameObject MyTeamBuff_Btns;
    public UIButton AutoEquipBtn;
    public UIButton DeleteBtn;
    public UIButton EditBtn;

    public GameObject AchieveTeamBuff_Btns;
    public UIButton GetRewardBtn;
    public UIButton RegisterBtn;

    void Awake()
    {
        // The UIController is used by CheckHeroCabinet, so an object named "UIObject" must exist
        // before this component wakes.
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        for (int i = 0; i < HeroIcon.Length; i++)
        {
            HeroIcon[i].transform.FindChild("NameBox").gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (bActive)
        {
            fTimerForHide += Time.deltaTime;
            if (fTimerForHide > DestoryTime)
            {
                HideTeamHeroInfo();
            }
        }
    }

    public void OpenTeamHeroInfo()
    {
        // Closing every name box first and resetting the timer means only one box is open at a
        // time, and each tap starts a full DestoryTime again.
        HideTeamHeroInfo();
        for (int i = 0; i < HeroIcon.Length; i++)
        {
            // Matches the name of the object that raised the NGUI event against slot numbers
            // starting at 1. For example, an object named "2" opens HeroIcon[1]. If no name
            // matches, nothing opens and bActive stays false.
            if (UIEventTrigger.current.name.Equals((i + 1).ToString()))
            {
                HeroIcon[i].transform.FindChild("NameBox").gameObject.SetActive(true);
                bActive = true;
                break;
            }
        }
    }

    public void HideTeamHeroInfo()
    {
        fTimerForHide = 0f;
        bActive = false;
        for (int i = 0; i < HeroIcon.Length; i++)
        {
            HeroIcon[i].transform.FindChild("NameBox").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Used for the player's own buffs. The three delegates are stored here, and the matching
    /// Select*Btn handlers need them, so this overload must run before those buttons are clicked.
    /// </summary>
    public void SetTeamBuffInfo(ServerCommon.HeroTeamBuff.HeroTeamBuffDesc _teamBuff, ReturnDelegate_HeroTeamBuffDesc _autoEquipDlg, ReturnDelegate_HeroTeamBuffDesc _deleteDlg, ReturnDelegate_HeroTeamBuffDesc _editDlg, bool _bIsCurrentEquip = false)
    {
        HeroTeamBuffDesc = _teamBuff;
        buffUidx = _teamBuff.uidx;
        AutoEquipDlg = _autoEquipDlg;
        DeleteDlg = _deleteDlg;
        EditDlg = _editDlg;

        // A uidx of 0 has no table name, so a localized fallback label is used instead.
        if (_teamBuff.uidx == 0)
        {
            TeamBuffName.text = SSLocalization.Get("TeamBuff", 83);
        }
        else
        {
            TeamBuffName.text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffName(_teamBuff.uidx);
        }
        TeamBuffLockIcon.SetActive(false);

        SetHeroList(_teamBuff.heroidxlist);
        CalcTeamBuffStatus(_teamBuff.heroidxlist);

        // An equipped buff takes priority over the hero check. Otherwise auto-equip is offered
        // only when every listed hero is in the player's hero list.
        if (_bIsCurrentEquip)
        {
            SetButtonState(TeamBuffState.Equiped);
        }
        else if (CheckTeamBuffActive(_teamBuff.heroidxlist))
        {
            SetButtonState(TeamBuffState.PossibleAutoEquip);
        }
        else
        {
            SetButtonState(TeamBuffState.ImpossibleAutoEquip);
        }
    }

    public void SelectAutoEquipBtn()
    {
        AutoEquipDlg(HeroTeamBuffDesc);
    }

    public void SelectDeleteBtn()
    {
        DeleteDlg(HeroTeamBuffDesc);
    }

    public void SelectEditBtn()
    {
        EditDlg(HeroTeamBuffDesc);
    }

    /// <summary>
    /// Used for achievable table buffs. In the code, _bGetReward switches the row between the
    /// reward phase and the register phase, and _bRegister selects the Register state within the
    /// register phase.
    /// </summary>
    public void SetTeamBuffInfo(ServerCommon.DataTables.TeamBuffInfo _teamBuff, ReturnDelegate_TeamBuffInfo _getRewardDlg, ReturnDelegate_TeamBuffInfo _registerDlg, bool _bGetReward, bool _bRegister)
    {
        TeamBuffInfo = _teamBuff;
        buffUidx = _teamBuff.uidx;
        GetRewardDlg = _getRewardDlg;
        RegisterDlg = _registerDlg;

        TeamBuffName.text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffName(_teamBuff.uidx);

        SetHeroList(_teamBuff.clist);
        CalcTeamBuffStatus(_teamBuff.clist);

        // The hero check result is computed once and reused. When _bRegister is true it is
        // ignored.
        bool isActive = CheckTeamBuffActive(_teamBuff.clist);
        if (_bGetReward)
        {
            if (_bRegister)
            {
                SetButtonState(TeamBuffState.Register);
            }
            else if (isActive)
            {
                SetButtonState(TeamBuffState.PossibleRegister);
            }
            else
            {
                SetButtonState(TeamBuffState.ImpossibleRegister);
            }
        }
        else if (isActive)
        {
            SetButtonState(TeamBuffState.PossibleGetReward);
        }
        else
        {
            SetButtonState(TeamBuffState.ImpossibleGetReward);
        }
    }

    public void SelectGetRewardBtn()
    {
        GetRewardDlg(TeamBuffInfo);
    }

    public void SelectRegisterBtn()
    {
        RegisterDlg(TeamBuffInfo);
    }

    private void SetHeroList(List<int> _heroidxList)
    {
        for (int i = 0; i < HeroIcon.Length; i++)
        {
            // Slots past the end of the list, and entries of -1, hide the whole icon. For example,
            // with five icons and the list [12, 0, -1], slot 0 shows hero 12, slot 1 shows the
            // placeholder, and slots 2 to 4 are hidden.
            if (i >= _heroidxList.Count || _heroidxList[i] == -1)
            {
                HeroIcon[i].SetActive(false);
                continue;
            }

            Transform icon = HeroIcon[i].transform;
            // An entry of 0 gets the "00_none" texture, with its grade, star, synastry and hide
            // decorations turned off.
            if (_heroidxList[i] == 0)
            {
                icon.FindChild("Icon").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, "00_none");
                icon.FindChild("Back").gameObject.SetActive(false);
                icon.FindChild("Star").gameObject.SetActive(false);
                icon.FindChild("Synastry").gameObject.SetActive(false);
                icon.FindChild("Hide").gameObject.SetActive(false);
                icon.FindChild("NameBox").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 48);
            }
            else
            {
                // FindHeroBase's result is used without a null check, so every non-zero, non -1
                // index must exist in the hero table.
                ServerCommon.DataTables.HeroBases heroBase = TableManagerCS.instance.HeroTable.FindHeroBase(_heroidxList[i]);

                icon.FindChild("Icon").GetComponent<UITexture>().mainTexture = (Texture)Resmanager.LoadTextureToAsset(ASSET_TYPE.ASSET_ICON_128, heroBase.g_index);
                icon.FindChild("Back").GetComponent<UISprite>().color = DefineClass.getHeroBackColor(heroBase.grade);

                UISprite star = icon.FindChild("Star").GetComponent<UISprite>();
                star.spriteName = DefineClass.getStarSpriteName(DefineClass.ProductType.Hero, heroBase.grade);
                star.MakePixelPerfect();
                // MakePixelPerfect resets the sprite to its native size, so the scale is applied
                // after it.
                star.transform.localScale = DefineClass.VECTOR_05;

                icon.FindChild("Synastry").GetComponent<UISprite>().spriteName = TableManagerCS.instance.HeroSynastryTable.GetSynastryIconName(heroBase.hero_synastry);
                // The "Hide" overlay is shown when the hero is not in the player's hero list.
                icon.FindChild("Hide").gameObject.SetActive(!CheckHeroCabinet(_heroidxList[i]));
                icon.FindChild("NameBox").GetComponent<UILabel>().text = SSLocalization.Format("TeamBuff", 47, heroBase.grade, heroBase.heroname);
            }
        }
    }

    private void CalcTeamBuffStatus(List<int> _heroidxList)
    {
        // A temporary TeamBuffInfo carries the list into the table calculation. That call fills in
        // the IncRate fields by ref and returns an extra effect index.
        ServerCommon.DataTables.TeamBuffInfo buffInfo = new ServerCommon.DataTables.TeamBuffInfo();
        buffInfo.clist = _heroidxList;
        long effectIdx = TableManagerCS.instance.TeamBuffTable.CalcTeamBuffStatus(ref buffInfo);

        // Values below 100 are padded to two digits and the rest to three. For example, 5 gives
        // "05" and 150 gives "150".
        IncAtkRate.text = SSLocalization.Format("TeamBuff", 46, buffInfo.IncRateAtkPow < 100 ? buffInfo.IncRateAtkPow.ToString("00") : buffInfo.IncRateAtkPow.ToString("000"));
        IncDefRate.text = SSLocalization.Format("TeamBuff", 46, buffInfo.IncRateDefPow < 100 ? buffInfo.IncRateDefPow.ToString("00") : buffInfo.IncRateDefPow.ToString("000"));
        IncMaxHPRate.text = SSLocalization.Format("TeamBuff", 46, buffInfo.IncRateMaxHP < 100 ? buffInfo.IncRateMaxHP.ToString("00") : buffInfo.IncRateMaxHP.ToString("000"));

        // An effect index of 0 means no extra effect, so a localized fallback text is shown
        // instead of tooltip lines.
        if (effectIdx != 0)
        {
            AddEffect.text = TableManagerCS.instance.TeamBuffTable.GetHeroTeamBuffTooltipLines(effectIdx);
        }
        else
        {
            AddEffect.text = SSLocalization.Get("TeamBuff", 85);
        }
    }

    private bool CheckHeroCabinet(int _heroidx)
    {
        // This is a linear scan by idx over the controller's hero list, run once per slot and
        // again for the active check.
        List<HeroCompanion> heroes = _uiController.GetHeroList.heroes;
        for (int i = 0; i < heroes.Count; i++)
        {
            if (heroes[i].idx == _heroidx)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Slots marked -1 are skipped, so an empty list, or one made only of -1 entries, counts as
    /// active. The scan stops at the first hero not found.
    /// </summary>
    private bool CheckTeamBuffActive(List<int> _heroidxList)
    {
        for (int i = 0; i < _heroidxList.Count; i++)
        {
            if (_heroidxList[i] == -1)
            {
                continue;
            }

            if (!CheckHeroCabinet(_heroidxList[i]))
            {
                return false;
            }
        }
        return true;
    }

    public void SetButtonState(TeamBuffState _state)
    {
        // The state is stored before the switch. In the PossibleRegister downgrade, the recursive
        // call overwrites it with ImpossibleRegister.
        state = _state;
        switch (_state)
        {
            case TeamBuffState.Equiped:
            case TeamBuffState.PossibleAutoEquip:
            case TeamBuffState.ImpossibleAutoEquip:
                {
                    bool equiped = _state == TeamBuffState.Equiped;
                    MyTeamBuff_Btns.SetActive(true);
                    AchieveTeamBuff_Btns.SetActive(false);
                    AutoEquipBtn.transform.FindChild("Label").GetComponent<UILabel>().text = SSLocalization.Get("TeamBuff", equiped ? 96 : 69);
                    // The "un" overlay covers the auto-equip button for both Equiped and
                    // ImpossibleAutoEquip, leaving it clear only for PossibleAutoEquip.
                    AutoEquipBtn.transform.FindChild("un").gameObject.SetActive(_state != TeamBuffState.PossibleAutoEquip);
                    EditBtn.gameObject.SetActive(!equiped);
                    SelectLine.SetActive(equiped);
                }
                break;

            case TeamBuffState.PossibleRegister:
                // This re-checks the heroes, so callers that set PossibleRegister directly still
                // get ImpossibleRegister when a listed hero is not in the hero list. When
                // TeamBuffInfo is null, the check is skipped.
                if (TeamBuffInfo != null && !CheckTeamBuffActive(TeamBuffInfo.clist))
                {
                    SetButtonState(TeamBuffState.ImpossibleRegister);
                    return;
                }
                ShowRegisterButton(false);
                break;

            case TeamBuffState.Register:
            case TeamBuffState.ImpossibleRegister:
                // Register and ImpossibleRegister look the same: the register button is shown with
                // its "un" overlay.
                ShowRegisterButton(true);
                break;

            case TeamBuffState.PossibleGetReward:
                ShowGetRewardButton(false);
                break;

            case TeamBuffState.ImpossibleGetReward:
                ShowGetRewardButton(true);
                break;
        }
    }

    /// <summary>
    /// Switches the row to the register button of the achievement group. _disabled toggles the "un"
    /// overlay.
    /// </summary>
    private void ShowRegisterButton(bool _disabled)
    {
        // The name's position differs between the register and reward layouts. The reward layout
        // also shows the lock icon.
        TeamBuffName.transform.localPosition = new Vector3(-463f, 42f, 0f);
        TeamBuffLockIcon.SetActive(false);
        MyTeamBuff_Btns.SetActive(false);
        AchieveTeamBuff_Btns.SetActive(true);
        GetRewardBtn.gameObject.SetActive(false);
        RegisterBtn.gameObject.SetActive(true);
        RegisterBtn.transform.FindChild("un").gameObject.SetActive(_disabled);
        EditBtn.gameObject.SetActive(false);
        SelectLine.SetActive(false);
    }

    private void ShowGetRewardButton(bool _disabled)
    {
        TeamBuffName.transform.localPosition = new Vector3(-435f, 42f, 0f);
        TeamBuffLockIcon.SetActive(true);
        MyTeamBuff_Btns.SetActive(false);
        AchieveTeamBuff_Btns.SetActive(true);
        GetRewardBtn.gameObject.SetActive(true);
        RegisterBtn.gameObject.SetActive(false);
        GetRewardBtn.transform.FindChild("un").gameObject.SetActive(_disabled);
        // Reads the reward type and value from TeamBuffInfo, so the get-reward states need the
        // TeamBuffInfo overload to have run first.
        GetRewardBtn.transform.FindChild("rType").GetComponent<UISprite>().spriteName = TableManagerCS.instance.FindIconName((RewardType)TeamBuffInfo.rvd_t);
        GetRewardBtn.transform.FindChild("rValue").GetComponent<UILabel>().text = TeamBuffInfo.rvd_v1.ToString();
        EditBtn.gameObject.SetActive(false);
        SelectLine.SetActive(false);
    }
}
