/*
 * Runs the special enhancement screen, where a target hero is upgraded by using up a second hero
 * as material. Init fills the material grid from the lobby hero list, and SelectMaterialIcon
 * toggles the chosen material and shows its model. The start button opens a ready popup whose
 * confirm callback checks the gold cost, locks the UI, checks for team edits against a stored
 * snapshot and sends the request. The network callback only stores the parsed result and raises a
 * flag, which Update polls to play effects, show the outcome popup and unlock.
 * bSpecialEnchantTouch blocks the start button while a request is in flight.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ServerCommon;

public class SpecialPowerUpUI : MonoBehaviour
{
    private UIController _uiController;
    public CharModelViewUI _ModelViewLeft;
    public CharModelViewUI _ModelViewRight;
    public GameObject LeftStars;
    public GameObject RightStars;
    public GameObject[] FusionEffect;
    public GameObject[] FusionAni;
    public GameObject HoldCollider;
    public UIReuseGrid HeroGrid;
    public UILabel EnchantSuccessRate;

    /// <summary>
    /// manidx of the target hero, used as the key to find it in the controller's hero lists; set it
    /// before calling Init or CheckSetHero.
    /// </summary>
    [HideInInspector]
    public long uidx;
    [HideInInspector]
    public int idx;
    /// <summary>
    /// Icon of the selected material hero, or null when none is chosen; the start button refuses to
    /// proceed while it is null.
    /// </summary>
    [HideInInspector]
    public NewIconManage CurrentSelectIcon;

    private void Awake()
    {
		// The controller is found by object name each time the screen is created. The start button
		// is enabled and the global lock is cleared, so a new screen never begins locked.
		this._uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        this.HoldCollider.SetActive(false);
        this.bSpecialEnchantTouch = true;

        ManagerCS.instance.IsLock = false;
	}

    private void Start()
    {
        // The coroutine yields once, so the back button is rebound on the next frame, after this
        // frame's Start calls.
        StartCoroutine(SetBackBtn());
    }

    private IEnumerator SetBackBtn()
    {
        yield return null;
		// Clearing first leaves SelectBackBtn as the only click handler on the shared back button.
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
		_uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

	public void SelectBackBtn()
	{
		PopupManager.instance.RemoveSmallPops ();
		_uiController.PopUI();
	}

    private void Update()
    {
        // Polled every frame because the network callback only sets a flag; the UI work happens
        // here on the main loop.
        Receive_SpecialEnchantingHero();
	}

    public void Init()
	{
		HeroCompanion hero = this._uiController.GetEnterLobby.heroes.Find(row => row.manidx == this.uidx);
        // The grade is read from the hero table and stored on the hero, then used to pick which
        // hero idx values are allowed as materials.
        hero.c_grade = TableManagerCS.instance.HeroTable.GetGrade(hero.idx);
        // With no next stat, such as past the last step, Init returns before the grid is rebuilt.
        ServerCommon.DataTables.SpecialEnchantingTable.SpecialEnchantStat nextStat = TableManagerCS.instance.SpecialEnchantingTable.GetNextEnchantStat(hero.specialStep);
        if (nextStat == null)
        {
            return;
        }

        this.EnchantSuccessRate.text = SSLocalization.Format("heroUpgrade", 70, nextStat.rate, hero.specialrate);
        List<long> removeList = new List<long>();
        // The target itself is always excluded, so it cannot be its own material.
        removeList.Add(this.uidx);

        // 재배치 될 영웅은 목록에서 지움
        List<int> heroIdxList = TableManagerCS.instance.SpecialEnchantingTable.GetMaterialHeroidxList(hero.c_grade);
        // A hero is dropped if its idx is not a material for this grade, its c_state is non-zero,
        // it is locked (c_lock == 1) or it is growing. For example, a hero with a valid idx but
        // c_lock 1 is still removed.
        for (int i = 0; i < this._uiController.GetEnterLobby.heroes.Count; ++i)
        {
            if (!heroIdxList.Contains(this._uiController.GetEnterLobby.heroes[i].idx))
            {
                removeList.Add(this._uiController.GetEnterLobby.heroes[i].manidx);
            }
            else if (_uiController.GetEnterLobby.heroes[i].c_state != 0)    
            {
                removeList.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            }
            else if (_uiController.GetEnterLobby.heroes[i].c_lock == 1)     // 잠금처리
            {
                removeList.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            }
            else if (ManagerCS.instance.CheckGrowingHero(_uiController.GetEnterLobby.heroes[i].manidx))
            {
                removeList.Add(_uiController.GetEnterLobby.heroes[i].manidx);
            }
        }

		this.HeroGrid.ClearItem();
        // Sorting happens after removeList is built; that does no harm because removal is keyed by
        // manidx, not position. Index is the position in the sorted list.
        this._uiController.SortHero();
        for (int i = 0; i < this._uiController.GetEnterLobby.heroes.Count; ++i)
        {
            if (!removeList.Contains(this._uiController.GetEnterLobby.heroes[i].manidx))
            {
                ItemCellData itemCellData = new ItemCellData();
                itemCellData.heroCompanionData = this._uiController.GetEnterLobby.heroes[i];
                itemCellData.Index = i;
                this.HeroGrid.AddItem(itemCellData);
            }
        }
        this.HeroGrid.UpdateAllCellData();

		// Handlers are attached to the cells that exist after UpdateAllCellData; EventDelegate.Set
		// replaces any earlier handler, so calling Init again does not stack clicks.
		UIButton[] buttons = this.HeroGrid.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < buttons.Length; ++i)
		{
			EventDelegate.Set(buttons[i].onClick, SelectMaterialIcon);
		}
	}

    public void StartSpecialPowerUpBtn()
    {
        if (this.bSpecialEnchantTouch)
        {
            if (this.CurrentSelectIcon == null)
            {
                // The hint popup appears just above the pressed button.
                PopupManager.instance.MakePopup(PopupType.SMALLPOP, SSLocalization.Format("Hero_Equip", 68), null, null, UIButton.current.transform.position + new Vector3(0.0f, 0.2f, 0.0f));
                return;
            }

            HeroCompanion target = this._uiController.GetHeroList.heroes.Find(row => row.manidx == this.uidx);
            HeroCompanion material = this._uiController.GetHeroList.heroes.Find(row => row.manidx == this.CurrentSelectIcon.heroCompanionData.manidx);
            PopupManager.instance.MakeSpecialPowerUpReadyPopup(target, material, ReadyPopDlg);
        }
    }

    private void ReadyPopDlg()
    {
        HeroCompanion targetHero = this._uiController.GetHeroList.heroes.Find(row => row.manidx == this.uidx);
		if (targetHero == null) {
			return;
		}

        // The stat row is the one whose level is specialStep + 1, which means the next step.
        ServerCommon.DataTables.SpecialEnchantingTable.SpecialEnchantStat enchantStat = TableManagerCS.instance.SpecialEnchantingTable.enchantstats.Find(row => row.level == targetHero.specialStep + 1);
        if (enchantStat == null)
        {
            return;
        }
        // The discount is applied before the gold check. If gold is short, it returns before
        // anything is locked.
        long cost_i64 = ManagerCS.instance.GetDiscountPrice(enchantStat.spendgold);
        if (!ManagerCS.instance.CheckEnoughCost(RewardType.Gold, cost_i64))
        {
            return;
        }

        // Parameter order: target manidx, material manidx, team-changed flag, the teams (or null)
        // and usingTeamIdx.
        List<object> param = new List<object>();
        param.Add(this.uidx);
        param.Add(this.CurrentSelectIcon.heroCompanionData.manidx);
        // Back button, top UI, touch blocker and global lock are all held until the result is
        // handled.
        this._uiController.BackBtnHold = true;
		this._uiController.TopUIBtnHold = true;
        this.HoldCollider.SetActive(true);
		ManagerCS.instance.IsLock = true;
        this.bSpecialEnchantTouch = false;

        // 팀 편집 내용이 바뀌었는지 확인
        this._uiController.bTeamManagementBackKeyNetworkCheck = false;

        // Each team's hero slots are compared by hsidx with the snapshot at the same index. Any
        // mismatch marks the teams as changed.
        for (int i = 0; i < this._uiController.GetEnterLobby.teams.Count; ++i)
        {
            for (int j = 0; j < this._uiController.GetEnterLobby.teams[i].herolist.Count; ++j)
            {
                if (this._uiController.GetEnterLobby.teams[i].herolist[j].hsidx != this._uiController.teamManagementBeforeTeamSquad[i].herolist[j].hsidx)
                {
                    this._uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }

        // Pet slots are checked the same way, but the loop stops once a change is already found.
        for (int i = 0; i < this._uiController.GetEnterLobby.teams.Count; ++i)
        {
            if (this._uiController.bTeamManagementBackKeyNetworkCheck)
                break;
            for (int j = 0; j < this._uiController.GetEnterLobby.teams[i].petList.Count; ++j)
            {
                if (this._uiController.GetEnterLobby.teams[i].petList[j].hsidx != this._uiController.teamManagementBeforeTeamSquad[i].petList[j].hsidx)
                {
                    this._uiController.bTeamManagementBackKeyNetworkCheck = true;
                    break;
                }
            }
        }
        // A snapshot team index of -1 skips this check. Otherwise, switching the active team alone
        // also counts as a change.
        if (!_uiController.teamManagementBeforeUsingTeamIdx.Equals(-1) && !this._uiController.bTeamManagementBackKeyNetworkCheck && this._uiController.GetEnterLobby.usingTeamIdx != this._uiController.teamManagementBeforeUsingTeamIdx)
        {
            this._uiController.bTeamManagementBackKeyNetworkCheck = true;
        }

        if (this._uiController.bTeamManagementBackKeyNetworkCheck)
        {
            param.Add(true);
            param.Add(this._uiController.GetEnterLobby.teams);
            param.Add(this._uiController.GetEnterLobby.usingTeamIdx);
        }
        else
        {
            param.Add(false);
            param.Add(null);
            param.Add(this._uiController.GetEnterLobby.usingTeamIdx);
        }

        NetworkConnection.instance.NetCommand(PacketType.SpecialEnchantingHeroRequestParameter, param, SpecialEnchantingHeroDlg, false);
    }

    private ServerCommon.SpecialEnchantingHeroResultParameter SpecialEnchantingHeroResult;
    private void SpecialEnchantingHeroDlg(ref string data)
    {
		// Only stores the result and sets a flag; Receive_SpecialEnchantingHero consumes it on the
		// next Update.
		this.SpecialEnchantingHeroResult = JsonConvert.DeserializeObject<ServerCommon.SpecialEnchantingHeroResultParameter>(data);
        this.bSpecialEnchantingHeroResult = true;
	}

    private bool bSpecialEnchantingHeroResult = false;
    private bool bSpecialEnchantTouch = false;
    private void Receive_SpecialEnchantingHero()
    {
        if (this.bSpecialEnchantingHeroResult == true)
        {
            // The flag is cleared first, so each response is handled once.
            this.bSpecialEnchantingHeroResult = false;
            this.bSpecialEnchantTouch = false;

            // The apply path runs only when CheckNetworkError returns true; otherwise everything
            // is unlocked and the start button is enabled again.
            if (NetworkCS.CheckNetworkError() == true)
            {
                // If IsDiscountEventSync returns false, the result is not applied and the UI is
                // unlocked.
                if (ManagerCS.instance.IsDiscountEventSync(DiscountCategory.HERO, PacketType.SpecialEnchantingHeroRequestParameter, this.SpecialEnchantingHeroResult.bSync, this.SpecialEnchantingHeroResult.dfInfo) == true)
                {
                    // The consumed material heroes are removed and the target is replaced by its
                    // post-enhancement data.
                    this._uiController.RemoveHeros(this.SpecialEnchantingHeroResult.erasedheromanidx);
                    this._uiController.SetHero(this.SpecialEnchantingHeroResult.hero_previnfo.manidx, this.SpecialEnchantingHeroResult.hero_postinfo);
                    for (int i = 0; i < this.FusionEffect.Length; ++i)
                    {
                        // Turning the effect off and back on restarts it. FusionAni is indexed by
                        // the same i, so it needs at least as many entries as FusionEffect.
                        this.FusionEffect[i].SetActive(false);
                        this.FusionEffect[i].SetActive(true);
                        this.FusionAni[i].GetComponent<Spin>().enabled = true;
                        this.FusionAni[i].GetComponent<TweenScale>().enabled = true;
                    }

                    // The outcome popup waits 2.3 seconds so the fusion effect can play, and the
                    // UI stays locked until then.
                    StartCoroutine(MakeSuccessPopup(2.3f, this.SpecialEnchantingHeroResult.bSuccess));

                    // 가이드 퀘스트 갱신
                    ManagerCS.instance.RenewalGuideQuestUpdate();
                }
                else
                {
                    this.bSpecialEnchantTouch = true;
                    this._uiController.BackBtnHold = false;
                    this._uiController.TopUIBtnHold = false;
                    this.HoldCollider.SetActive(false);
                    ManagerCS.instance.IsLock = false;
                }
            }
            else
            {
                this.bSpecialEnchantTouch = true;
                this._uiController.BackBtnHold = false;
                this._uiController.TopUIBtnHold = false;
                this.HoldCollider.SetActive(false);
                ManagerCS.instance.IsLock = false;
            }
        }
    }

    private IEnumerator MakeSuccessPopup(float sec, bool bSuccess)
    {
        yield return new WaitForSeconds(sec);

        if (bSuccess)
        {
            // Both outcome popups close with SelectBackBtn, which leaves this screen.
            PopupManager.instance.MakeSpecialPowerUpPopup(this.SpecialEnchantingHeroResult.hero_previnfo, this.SpecialEnchantingHeroResult.hero_postinfo, SelectBackBtn);
        }
        else
        {
            PopupManager.instance.MakeSpecialPowerUpFailPopup(this.SpecialEnchantingHeroResult.hero_postinfo.specialStep, this.SpecialEnchantingHeroResult.hero_postinfo.specialrate, SelectBackBtn);
        }

        // Unlocking happens only after the popup is created, so input stays blocked for the whole
        // delay.
        this.bSpecialEnchantTouch = true;
        this._uiController.BackBtnHold = false;
        this._uiController.TopUIBtnHold = false;
        this.HoldCollider.SetActive(false);
        ManagerCS.instance.IsLock = false;
    }

    public void CheckSetHero()
	{
		// The left star sprite is derived from the target's maxlv and c_grade; it is hidden when
		// the target is not in the list.
		HeroCompanion hero = this._uiController.GetHeroList.heroes.Find(row => row.manidx == this.uidx);
        if (hero != null)
        {
            this.LeftStars.SetActive(true);
            this.LeftStars.GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, hero.maxlv, hero.c_grade);
            this.LeftStars.GetComponent<UISprite>().MakePixelPerfect();
        }
        else
        {
            this.LeftStars.SetActive(false);
        }
    }

    public void SelectMaterialIcon()
    {
        // Clicking the selected icon again deselects it, clears the right model and hides its
        // stars.
        if (this.CurrentSelectIcon == UIButton.current.GetComponent<NewIconManage>())
        {
            this.CurrentSelectIcon.SetState(IconState.None, false, false);
            this.CurrentSelectIcon = null;
            this._ModelViewRight.DestroyModel();
            this.RightStars.SetActive(false);
            this.RightStars.GetComponent<UISprite>().MakePixelPerfect();
            return;
        }


        if (this.CurrentSelectIcon != null)
        {
            // Only one material can be selected, so the previous icon is reset first.
            this.CurrentSelectIcon.SetState(IconState.None, false, false);
        }

        this.CurrentSelectIcon = UIButton.current.GetComponent<NewIconManage>();
        HeroCompanion hero = this.CurrentSelectIcon.m_heroCompanionData;
        this.RightStars.SetActive(true);
        // The stars are shown even when the icon has no hero data; in that case the sprite keeps
        // its previous name.
        if (hero != null)
        {
            this.RightStars.GetComponent<UISprite>().spriteName = DefineClass.GetTranscendenceStarCheck(DefineClass.ProductType.Hero, hero.maxlv, hero.c_grade);
        }
        this.RightStars.GetComponent<UISprite>().MakePixelPerfect();
        this._ModelViewRight.DestroyModel();
		this.CurrentSelectIcon.SetState(IconState.PowerUP, false, false);
		// The model is built from the icon's heroCompanionData idx and costume fields.
		this._ModelViewRight.MakeSimpleModel(this.CurrentSelectIcon.heroCompanionData.idx, this.CurrentSelectIcon.heroCompanionData.costidx, this.CurrentSelectIcon.heroCompanionData.cosmanidx);
	}
}
