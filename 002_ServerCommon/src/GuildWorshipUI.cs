/*
 * Runs the guild admiration panel: it lists the guild members the player may still admire, shows
 * the free and paid reward icons and amounts, and counts down to the next admiration while none
 * remain. Init takes the server's journal result, builds the grid, then draws the background and
 * sets each item's state. Update reads and changes the remaining count and seconds kept in
 * enterResult. A grid item reports an admiration through RenewGrid, which spends a count, restarts
 * the countdown and removes that item, redrawing once it is gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ServerCommon.DataTables;
using ServerCommon.Guild;
using System;

public class GuildWorshipUI : MonoBehaviour {
    [SerializeField]
    private GameObject gGridParent;
    [SerializeField]
    private GameObject gGridObj;
    [SerializeField]
    private GameObject gState;
    [SerializeField]
    private UILabel lbWorshipCount;
    [SerializeField]
    private UILabel txFreeWorshipValue;
    [SerializeField]
    private UILabel txPayWorshipValue;
    [SerializeField]
    private UILabel lbCompensation;
    [SerializeField]
    private UITexture txFreeWorshipValueType;
    [SerializeField]
    private UITexture txPayWorshipValueType;
    [SerializeField]
    private UITexture txUserIcon;
    [SerializeField]
    private UILabel lbUserName;
    private GuildAdmiration_GetJournalListResultParameter enterResult;
    private List<WorshipGrid> liWorshipGrid = new List<WorshipGrid>();
    private GuildAdmirationTable guildAdmirationTable;
    private bool isEnter;
    private UIController uIController;
    private ASSET_TYPE assetType = ASSET_TYPE.ASSET_ICON_128;
    /// <summary>
    /// tempTime carries the fraction of a second not yet taken off the countdown, and temp is the
    /// time of the last measurement.
    /// </summary>
    private float tempTime;
    private DateTime temp;

    void Update()
    {
        if (enterResult.remainCnt <= 0)
        {
            lbWorshipCount.text = SSLocalization.Format("specialDungeon", 22, GetRemainTime());
            // Only whole seconds leave remainTimesec. For example, frames of 0.7 s and 0.6 s make
            // tempTime 1.3, so 1 is subtracted and 0.3 is kept for later frames.
            tempTime += (float)(DateTime.Now - temp).TotalSeconds;
            temp = DateTime.Now;
            var tempTemp = Mathf.FloorToInt(tempTime);
            tempTime -= tempTemp;
            enterResult.remainTimesec -= tempTemp;
            // Once the countdown drops below zero, one count is restored locally and the
            // background and item states are redrawn.
            if (enterResult.remainTimesec < 0)
            {
                enterResult.remainCnt++;
                InitBG();
                CheckGrid();
            }
        }
    }

    public void Init(GuildAdmiration_GetJournalListResultParameter enterResult)
    {
        this.enterResult = enterResult;
        InitGrid();
        InitBG();
        CheckGrid();
    }

    private void InitBG()
    {
        // Icons come from the first free and pay rows of the admiration table, and their v1 values
        // are shown as the amounts.
        txFreeWorshipValueType.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[(int)assetType].Load(GetIcon(guildAdmirationTable.free[0].RewardType));
        txFreeWorshipValueType.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

        txPayWorshipValueType.mainTexture = (Texture2D)ManagerCS.instance.Asset_Datas[(int)assetType].Load(GetIcon(guildAdmirationTable.pay[0].RewardType));
        txPayWorshipValueType.transform.FindChild("back").GetComponent<UISprite>().color = DefineClass.DEFAULT_BGCOLOR;

        txFreeWorshipValue.text = string.Format("x{0}", guildAdmirationTable.free[0].v1);
        txPayWorshipValue.text = string.Format("x{0}", guildAdmirationTable.pay[0].v1);
        // With no count left, temp is restarted here so that Update measures elapsed time from
        // this moment.
        if (enterResult.remainCnt <= 0)
            temp = DateTime.Now;
        else
            lbWorshipCount.text = SSLocalization.Format("GuildUI", 241, enterResult.remainCnt);
        lbCompensation.text = SSLocalization.Format("GuildUI", 240, GetGuildAdmirationTable().free[1].v1);

        // gState is shown only when the grid has no child items left.
        SetState(!IsWorshipState());
    }

    private void InitGrid()
    {
        guildAdmirationTable = TableManagerCS.instance.GuildAdmirationTable;
        var myGuildInfo = GetUIController().GetMyGuildInfoResult;
        var temp = 0;
        // temp counts the items added so far, so liWorshipGrid[temp] is always the item that was
        // just created. Each item shows the amount and reward type from the third pay row.
        for (int i = 0; i < myGuildInfo.memberList.Count; i++)
        {
            if (IsWorshipMember(myGuildInfo.memberList[i]))
            {
                liWorshipGrid.Add(NGUITools.AddChild(gGridParent, gGridObj).GetComponent<WorshipGrid>());
                liWorshipGrid[temp].Init(myGuildInfo.memberList[i].accidx, myGuildInfo.memberList[i].userLv.ToString(), myGuildInfo.memberList[i].nickname, 
                    myGuildInfo.memberList[i].leaderHeroIdx, myGuildInfo.memberList[i].leaderHero_cosidx, guildAdmirationTable.pay[2].v1.ToString(), guildAdmirationTable.pay[2].RewardType, this);
                temp++;
            }
        }

        gGridParent.GetComponent<UIGrid>().Reposition();
    }

    private void InitResultPopup(string icon, string name)
    {
        var popup = PopupManager.instance.MakeWorshipResult();
        popup.Init(SSLocalization.Format("GuildUI", 252, name), icon);
    }

    private void SetState(bool state)
    {
        gState.SetActive(state);        
    }

    public void SetRemainTime(int time)
    {
        enterResult.remainTimesec = time;
    }

    public UIController GetUIController()
    {
        if (uIController == null)
            uIController = GameObject.Find("UIObject").GetComponent<UIController>();
        return uIController;
    }

    /// <summary>
    /// Only the hours, minutes and seconds parts are used, so 3725 seconds gives 01:02:05, and any
    /// whole days would be dropped.
    /// </summary>
    private string GetRemainTime()
    {
        TimeSpan remain = TimeSpan.FromSeconds(enterResult.remainTimesec);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", remain.Hours, remain.Minutes, remain.Seconds);
    }

    /// <summary>
    /// Reward types not listed here give an empty icon name.
    /// </summary>
    private string GetIcon(ServerCommon.RewardType type)
    {
        string icon = string.Empty;
        switch (type)
        {
            case ServerCommon.RewardType.DPlayPoint:
                icon = "key_e_i";
                break;
            case ServerCommon.RewardType.Gems:
                icon = "dia_e_i";
                break;
            case ServerCommon.RewardType.Gold:
                icon = "gold_e_i";
                break;
            case ServerCommon.RewardType.Ruby:
                icon = "ruby_e_i";
                break;
        }
        return icon;
    }

    public GuildAdmirationTable GetGuildAdmirationTable()
    {
        return guildAdmirationTable;
    }

    private bool IsWorshipState()
    {
        if (gGridParent.transform.childCount != 0) return true;
        else return false;
    }

    /// <summary>
    /// A member is left out if their level is below the player's current level, if they are the
    /// player, or if their account index is already in admirationList.
    /// </summary>
    private bool IsWorshipMember(GuildMemberFullInfo info)
    {
        if (info.userLv < GetUIController().GetEnterLobby.curPlayerLevelInfo.curLv) return false;
        if (info.accidx == GetUIController().GetEnterLobby.primeInfo.accidx) return false;
        for (int i = 0; i < enterResult.admirationList.Count; i++)
        {
            if (enterResult.admirationList[i].value == info.accidx) return false;
        }
        return true;
    }

    private void CheckGrid()
    {
        // Destroyed items compare equal to null in Unity and are dropped from the list before
        // their states are set.
        for (int i = 0; i < liWorshipGrid.Count; i++)
        {
            if (liWorshipGrid[i] == null)
                liWorshipGrid.Remove(liWorshipGrid[i]);
        }
        for (int i = 0; i < liWorshipGrid.Count; i++)
        {
            if (enterResult.remainCnt <= 0)
                liWorshipGrid[i].SetEnable(true);
            else
                liWorshipGrid[i].SetEnable(false);
        }
    }

    /// <summary>
    /// Called by a grid item after an admiration. remainTime becomes the new countdown, and temp
    /// resets the clock that Update measures from.
    /// </summary>
    public void RenewGrid(GameObject gridObj, string icon, string name, int remainTime)
    {
        enterResult.remainCnt--;
        StartCoroutine(CheckActiveGrid(gridObj, icon, name));
        temp = DateTime.Now;
        enterResult.remainTimesec = remainTime;
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the loop yields until gridObj compares
    /// null. Only then do IsWorshipState, Reposition and the scroll reset no longer see the removed
    /// child.
    /// </summary>
    private IEnumerator CheckActiveGrid(GameObject gridObj, string icon, string name)
    {
        Destroy(gridObj);

        InitResultPopup(icon, name);
        while (true)
        {
            if (gridObj == null)
            {
                InitBG();
                CheckGrid();

                gGridParent.GetComponent<UIGrid>().Reposition();
                gGridParent.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                break;
            }
            else
            {
                yield return null;
            }
        }
    }
}
