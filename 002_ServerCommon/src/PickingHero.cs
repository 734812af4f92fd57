/*
 * Lets the player pick one hero from the list of rewards in an optional coupon and sends the
 * choice to the post box. InitPickingHero builds one icon per reward, named after the hero index,
 * and each icon click goes to SelectHeroIcon, which recovers that index from the clicked button's
 * name and marks it as the selection. OpenPickPopup shows a confirmation with the chosen hero, and
 * SelectGetHero passes the message index and the matching reward to PostBoxUI before closing. The
 * back button first closes the confirmation if it is open, and closes the whole popup otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PickingHero : MonoBehaviour {
    
    public GameObject PickPopup;
    public UILabel PickPopupLabel;
    public UIGrid HeroGrid;
    public NewIconManage ShownIcon;
    public NewIconManage ShownPopIcon;

    private UIController _uiController;

    private List<ServerCommon.DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc> HeroList = new List<ServerCommon.DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc>();

    /// <summary>
    /// Hero index of the current selection; 0 means nothing is selected yet.
    /// </summary>
    int SelectedIcon;
    long msgIdx;
    bool bPopup;
    /// <summary>
    /// Holds the master row from the last loop pass with a nonzero v2, and the preview icons take
    /// their level from it whichever hero is selected.
    /// </summary>
    ServerCommon.DataTables.MasterHeroTable.BaseInfo Masterinfo;

    // Use this for initialization
    public void InitPickingHero(long midx, List<ServerCommon.DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc> _conList)
    {
        msgIdx = midx;
        HeroList = _conList;
        // The back handler is hooked up before the empty check, so it still works when the list
        // has no entries.
        GetComponent<Popup>().Btn3Dlg = SelectBackBtn;
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        if (HeroList.Count <= 0)
            return;
        ShownIcon.gameObject.SetActive(false);
        for (int i = 0; i < HeroList.Count; ++i)
        {
            GameObject _icon = NGUITools.AddChild(HeroGrid.gameObject, ManagerCS.instance.IconHero);
            // The icon's name carries the hero index; SelectHeroIcon parses it back and FindChild
            // uses it to find the previously selected icon.
            _icon.name = Convert.ToString(HeroList[i].v1);
            ServerCommon.HeroCompanion _heromini = new ServerCommon.HeroCompanion();
            _heromini.idx = HeroList[i].v1;
            // A v2 of 0 means level 1; otherwise v2 is looked up as a master step uidx, whose
            // level is used, and a failed lookup falls back to level 1 with an error log.
            if (HeroList[i].v2 == 0)
                _heromini.lv = 1;
            else
            {
                Masterinfo = TableManagerCS.instance.MasterHeroTable.mastersteplist.Find(row => row.uidx == HeroList[i].v2);
                if (Masterinfo != null)
                    _heromini.lv = Masterinfo.level;
                else
                {
                    _heromini.lv = 1;
                    Debug.LogError("MasterInfo Null Error");
                }
            }
            _icon.GetComponent<NewIconManage>().SetHero(_heromini, 0, false, false,false,false);
            // Clearing onClick first leaves SelectHeroIcon as the only click handler on the icon.
            _icon.transform.GetComponent<UIButton>().onClick.Clear();
            _icon.transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectHeroIcon));
            _icon.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        }
    }

    public void OpenPickPopup()
    {
        // Nothing opens until an icon has been selected, and bPopup stops a second open while the
        // confirmation is already showing.
        if (SelectedIcon <= 0)
            return;
        if (bPopup)
            return;
        else
            bPopup = true;

        ServerCommon.HeroCompanion _heromini = new ServerCommon.HeroCompanion();
        _heromini.idx = SelectedIcon;
        if (Masterinfo != null)
            _heromini.lv = Masterinfo.level;
        else
            _heromini.lv = 1;
        ShownPopIcon.SetHero(_heromini, 0f, false, false,false,false);
        PickPopupLabel.text = TableManagerCS.instance.HeroTable.FindHeroBase(SelectedIcon).heroname;
        PickPopup.SetActive(true);
    }
    public void ClosePickPopup()
    {
        if (!bPopup)
            return;
        else
            bPopup = false;
        PickPopup.SetActive(false);
    }
    public void SelectGetHero()
    {
        // With no selection, or an index that is not in the list, this finds nothing and no
        // request is sent.
        ServerCommon.DataTable_GetOptionalCouponDetailInfoResultParameter.OptionalCouponRewardDesc temp = HeroList.Find(row => row.v1 == SelectedIcon);
        if (temp == null)
            return;
        ServerCommon.RewardValueDesc Reward = new ServerCommon.RewardValueDesc();
        Reward.type = temp.type;
        Reward.v1 = temp.v1;
        Reward.v2 = temp.v2;
        Reward.v3 = temp.v3;
        // PostBoxUI.PickingNetwork receives the message index first and the reward second.
        List<object> datas = new List<object>();
        datas.Add(msgIdx);
        datas.Add(Reward);
        _uiController.CurStateObject.GetComponent<PostBoxUI>().PickingNetwork(datas);
        closePopup();
    }
    public void SelectBackBtn()
    {
        if(bPopup)
            ClosePickPopup();
        else
            closePopup();
    }
    public void SelectPopularBtn()
    {
        _uiController.ChangeUI2(UIState.HeroPopularity,false);
    }

    private void closePopup()
    {
        // Resetting PrevPostBoxManidx to 0 happens before the popup is removed, on both the
        // confirm and the back paths.
        _uiController.PrevPostBoxManidx = 0;
        GetComponent<Popup>().RemovePop();
    }
    private void SelectHeroIcon()
    {
        // The button's name is the hero index assigned in InitPickingHero; clicking the icon that
        // is already selected changes nothing.
        int _idx = Convert.ToInt16(UIButton.current.name);
        if (SelectedIcon != _idx)
        {
            if (SelectedIcon != 0)
            {
                // The ribbon on the old selection is hidden so that only one icon shows it at a
                // time.
                Transform _trans = HeroGrid.transform.FindChild(Convert.ToString(SelectedIcon));
                _trans.FindChild("back/ribon").gameObject.SetActive(false);
            }
            SelectedIcon = _idx;
            UIButton.current.transform.FindChild("back/ribon").gameObject.SetActive(true);
            UIButton.current.transform.FindChild("back/ribon/state").GetComponent<UILabel>().text = SSLocalization.Get("heroUpgrade", 5);
            ServerCommon.HeroCompanion _heromini = new ServerCommon.HeroCompanion();
            _heromini.idx = SelectedIcon;
            if (Masterinfo != null)
                _heromini.lv = Masterinfo.level;
            else
                _heromini.lv = 1;
            ShownIcon.SetHero(_heromini, 0f, false, false,false,false);
            ShownIcon.gameObject.SetActive(true);
        }
    }
}
