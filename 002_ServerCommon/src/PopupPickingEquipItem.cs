/*
 * Shows an optional-coupon reward list as a grid of equipment icons, lets the player mark one of
 * them, and sends the chosen reward for a mail entry. Awake finds the UIController and loads the
 * icon prefab; Init stores the popup, the mail index and the list, then builds the grid. Clicks go
 * through setClickEquipItem, which toggles the single selection and the preview panel.
 * SelectPopupOkBtn turns that selection into a RewardValueDesc and hands it, with the mail index,
 * to the PostBoxUI of the current state object before closing the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerCommon;
using static ServerCommon.DataTable_GetOptionalCouponDetailInfoResultParameter;

public class PopupPickingEquipItem : MonoBehaviour {

    public Transform SelectItemTrans;
    public IconLoad SelectItemIconLoad;
    public UILabel SelectItemNameLabel;
    public UILabel ExplainLabel;
    public UIScrollView EquipItemScrollView;
    public UIGrid EquipItemGrid;

    List<OptionalCouponRewardDesc> equipPickList = new List<OptionalCouponRewardDesc>();
    GameObject tIconPickSetEquip;
    UIController _uiController;
    Popup popup;
    /// <summary>
    /// Null means nothing is picked; it is set and cleared in setUI and setClickEquipItem.
    /// </summary>
    OptionalCouponRewardDesc selectedEquipPick = null;
    /// <summary>
    /// Mail index, sent first in the request parameters.
    /// </summary>
    long msgIdx;

    //-------------------------------------------------------------------------------------------------

    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        tIconPickSetEquip = Resmanager.Load("UI/Icon/New_IconPickSetEquip", "prefab") as GameObject;
    }

    public void Init(Popup _popup, long _midx, List<OptionalCouponRewardDesc> _conList)
    {
        popup = _popup;
        msgIdx = _midx;
        // The list is kept by reference; only entries of type Equip get an icon, and each icon
        // keeps its own entry for clicks.
        equipPickList = _conList;
        setUI();
    }

    public void SelectPopupOkBtn()
    {
        // With nothing picked, a localized notice popup is shown and this popup stays open.
        if (selectedEquipPick == null)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("popupCS", 60), null, null, default(Vector3), 3f, -1);
            return;
        }
        bool result = _uiController._FinaceObject.IsItemCapacity();

        // When the capacity check returns false, nothing is sent and the popup is not closed, so
        // the player stays here.
        if (!result) return;

        RewardValueDesc selectedReward = new RewardValueDesc();
        selectedReward.type = selectedEquipPick.type;
        selectedReward.v1 = selectedEquipPick.v1;
        selectedReward.v2 = selectedEquipPick.v2;
        selectedReward.v3 = selectedEquipPick.v3;

        // PickingNetwork receives the values by position: index 0 is the mail index (a long),
        // index 1 the chosen reward.
        List<object> _params = new List<object>();
        _params.Add(msgIdx);
        _params.Add(selectedReward);

        _uiController.CurStateObject.GetComponent<PostBoxUI>().PickingNetwork(_params);

        SelectPopupCloseBtn();
    }

    public void SelectPopupCloseBtn()
    {
        // Closing, whether after a send or not, resets PrevPostBoxManidx to 0 before the Popup
        // closes.
        _uiController.PrevPostBoxManidx = 0;
        popup.PressCloseBtn();
    }

    void setUI()
    {
        // The preview and the selection are cleared first, so a freshly built grid starts with
        // nothing picked.
        SelectItemIconLoad.ReleaseTexture();
        SelectItemNameLabel.text = string.Empty;
        selectedEquipPick = null;

        string iconAtlasKey = string.Empty;
        string iconSpriteKey = string.Empty;

        int equipCount = 0;

        Transform tChild = null;

        for (int i = 0; i < equipPickList.Count; i++)
        {
            RewardType _reward = equipPickList[i].type;
            // Entries of any other reward type are skipped and are not counted in equipCount.
            if (_reward != RewardType.Equip) continue;

            tChild = NGUITools.AddChild(EquipItemGrid.gameObject, tIconPickSetEquip).transform;
            // The child is named after v1, which the grid uses for sorting. The click handler keeps
            // its own entry.
            tChild.name = equipPickList[i].v1.ToString();
            ManagerCS.instance.SetRewardIcon(tChild.FindChild("item"), ref iconAtlasKey, ref iconSpriteKey, equipPickList[i].type, equipPickList[i].v1, equipPickList[i].v2, equipPickList[i].v3);
            tChild.FindChild("name_back/name").GetComponent<UILabel>().text = ManagerCS.instance.GetRewardTitle(equipPickList[i].type, equipPickList[i].v1, equipPickList[i].v2, equipPickList[i].v3);
            tChild.FindChild("select").gameObject.SetActive(false);
            tChild.GetComponent<UIEventTrigger>().onClick.Clear();
            // Copying the entry into a local inside the loop gives each closure its own entry;
            // capturing i instead would give every handler the value i has after the loop ends.
            OptionalCouponRewardDesc tDesc = equipPickList[i];
            EventDelegate.Set(tChild.GetComponent<UIEventTrigger>().onClick, delegate{
                setClickEquipItem(UIEventTrigger.current.transform, tDesc);
            });

            equipCount++;
        }

        // Alphabetic sorting compares the v1 names as text, so for example "100" is placed before
        // "20".
        EquipItemGrid.sorting = UIGrid.Sorting.Alphabetic;
        EquipItemGrid.Reposition();

        // The explain text is formatted with the number of Equip entries actually shown.
        ExplainLabel.text = SSLocalization.Format("Mail", 31, equipCount);
    }

    void selectEquipItemBtn()
    {
        Transform tEvent = UIEventTrigger.current.transform;

        // The clicked object's name is the v1 written in setUI; List.Find returns the first entry
        // with that v1 if several share it, and nothing happens when none match.
        int idx = int.Parse(tEvent.name);
        OptionalCouponRewardDesc tDesc = equipPickList.Find(delegate(OptionalCouponRewardDesc row) {
            return row.v1 == idx;
        });

        if (tDesc == null) return;

        setClickEquipItem(tEvent, tDesc);
    }

    void setClickEquipItem(Transform _trans, OptionalCouponRewardDesc _desc)
    {
        // Clicking an item whose marker is on deselects it and clears the preview; clicking any
        // other item moves the selection there, so at most one marker is on.
        if (_trans.FindChild("select").gameObject.activeInHierarchy)
        {
            _trans.FindChild("select").gameObject.SetActive(false);

            SelectItemIconLoad.ReleaseTexture();
            SelectItemNameLabel.text = string.Empty;

            selectedEquipPick = null;

        }
        else
        {
            selectedEquipPick = _desc;

            Transform tChild = null;
            // Every marker in the grid is hidden before the clicked one is shown.
            for (int i = 0; i < EquipItemGrid.transform.childCount; i++)
            {
                tChild = EquipItemGrid.GetChild(i);
                if (tChild != null)
                {
                    tChild.FindChild("select").gameObject.SetActive(false);
                }
            }

            _trans.FindChild("select").gameObject.SetActive(true);

            string iconAtlasKey = string.Empty;
            string iconSpriteKey = string.Empty;
            ManagerCS.instance.SetRewardIcon(SelectItemTrans, ref iconAtlasKey, ref iconSpriteKey, selectedEquipPick.type, selectedEquipPick.v1, selectedEquipPick.v2, selectedEquipPick.v3);
            SelectItemNameLabel.text = ManagerCS.instance.GetRewardTitle(selectedEquipPick.type, selectedEquipPick.v1, selectedEquipPick.v2, selectedEquipPick.v3);
        }
    }
}
