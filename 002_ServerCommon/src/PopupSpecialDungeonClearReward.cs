/*
 * Shows the clear rewards of one awakening or super-awakening dungeon as a row of selectable
 * icons, and puts the selected reward's item name and explanation in the title and explain labels.
 * Awake finds the UI controller and the event marker, and Init needs both. Init copies the dungeon
 * table's reward rows into rewardinfoList and sets the event marker and bonus text from the
 * controller's entry result. It then draws the icons and wires each shown trigger to
 * selectRewardItemBtn. Slots are addressed by a 1-based number stored in each trigger's name: the
 * click handler parses it back and setActiveRewardItem moves the highlight.
 */
using System;
using System.Collections.Generic;
using ServerCommon.DataTables;
using UnityEngine;
using ServerCommon;

using GameTable = ServerCommon.DataTables;

/// <summary>
/// Popupspecialdungeonclearreward에 사용되는 클래스.
/// </summary>
public class PopupSpecialDungeonClearReward : MonoBehaviour
{
    /// <summary>
    /// Positions inside a trigger name split on '_'; Index is part 0, which holds the slot number.
    /// </summary>
    private enum eItemNameRule
    {
        Index
    }

    /// <summary>
    /// One slot's reward row from the dungeon table, paired with the item table entry found by its
    /// v1.
    /// </summary>
    private class RewardInfo
    {
        public RewardValueDesc rewardDesc = new RewardValueDesc();
        public Item iteminfo = new Item();
    }

    /// <summary>
    /// The reward icon triggers.
    /// </summary>
    public UIEventTrigger[] RewardIconTriggers;
    /// <summary>
    /// The reward icon imgs.
    /// </summary>
    public Transform[] RewardIconImgs;
    /// <summary>
    /// The reward select objs.
    /// </summary>
    public GameObject[] RewardSelectObjs;
    /// <summary>
    /// The title label.
    /// </summary>
    public UILabel TitleLabel;
    /// <summary>
    /// The explain label.
    /// </summary>
    public UILabel ExplainLabel;
    /// <summary>
    /// The reward explain label.
    /// </summary>
    public UILabel RewardExplainLabel;

    private Popup popup;
    private UIController _uiContoller;

    /// <summary>
    /// Slot i pairs with RewardIconTriggers[i], RewardSelectObjs[i] and the 1-based slot number i +
    /// 1.
    /// </summary>
    private RewardInfo[] rewardinfoList;

    /// <summary>
    /// The select index.
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// The type of the _ dungeon.
    /// </summary>
    private SpecialDungeonLobbyUI.eDungeonType _DungeonType;

    private GameObject EventObj;

    /// <summary>
    /// Format for trigger names; with "{0}" the third trigger is named just "3".
    /// </summary>
    private string strItemNameRuleFormat = "{0}";

    /// <summary>
    /// A name without '_', such as "3", comes back as the one-element array {"3"}.
    /// </summary>
    private string[] getItemName(string _name)
    {
        return _name.Split('_');
    }

    /// <summary>
    /// Awake 이벤트 처리.
    /// </summary>
    void Awake()
    {
        _uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();

        // The event marker is found by child path once here; Init toggles it, so Awake must run
        // before Init.
        EventObj = transform.FindChild("Camera/Anchor/Panel/event").gameObject;
    }

    /// <summary>
    /// Init 이벤트 처리.
    /// </summary>
    public void Init(Popup _popup, SpecialDungeonLobbyUI.eDungeonType _type, int _didx)
    {
        popup = _popup;

        _DungeonType = _type;        

        // The slot count follows the number of triggers, not the number of reward rows.
        rewardinfoList = new RewardInfo[RewardIconTriggers.Length];

        EnterSpecialDungeonModeResultParameter EnterSpecialDungeonModeResult = null;

        // The entry result is optional; without it the event marker and the reward explanation are
        // left as they are.
        if (_uiContoller != null && _uiContoller.EnterSpecialDungeonModeResult != null)
        {
            EnterSpecialDungeonModeResult = _uiContoller.EnterSpecialDungeonModeResult;
        }

        switch (_DungeonType)
        {
            case SpecialDungeonLobbyUI.eDungeonType.Awaken:

                // A null list means there are no reward rows for this dungeon index; Init then
                // returns before any icon is drawn or any slot is selected.
                List<AwakeningDungeonTable.DungeonRewardInfo> Alist = TableManagerCS.instance.AwakeningDungeonTable.GetDungeonRewardList(_didx);
                if (Alist == null)
                {
                    return ;
                }
                for (int i = 0; i < Alist.Count; i++)
                {
                    rewardinfoList[i] = new RewardInfo();
                    rewardinfoList[i].rewardDesc.type = Alist[i].Rewardtype;
                    rewardinfoList[i].rewardDesc.v1 = Alist[i].v1;
                    rewardinfoList[i].rewardDesc.v2 = Alist[i].v2;
                    rewardinfoList[i].rewardDesc.v3 = Alist[i].v3;
                    rewardinfoList[i].iteminfo = new Item();
                }

                if (EnterSpecialDungeonModeResult != null)
                {
                    EventObj.SetActive(EnterSpecialDungeonModeResult.bADEvent);
                   
                    // During an event the text comes from this dungeon's number info: equal v1 and
                    // v2, e.g. 2 and 2, use text 243 with one value, while 2 and 3 use text 242
                    // with both; outside an event the table's explanation is shown.
                    if (EnterSpecialDungeonModeResult.bADEvent)
                    {
                        ServerCommon.SpecialDungeon.AwakeningDungeonNumberInfo curInfo = EnterSpecialDungeonModeResult.ADNumberInfos.Find(row => row.didx == _didx);
                        
                        if (curInfo != null)
                        {
                            if (curInfo.v1 == curInfo.v2)
                            {
                                RewardExplainLabel.text = SSLocalization.Format("specialDungeon", 243, curInfo.v1);
                            }
                            else
                            {
                                RewardExplainLabel.text = SSLocalization.Format("specialDungeon", 242, curInfo.v1, curInfo.v2);
                            }
                        }
                    }
                    else
                    {
                        RewardExplainLabel.text = TableManagerCS.instance.AwakeningDungeonTable.GetRewardExplain(_didx);
                    }
                }

                break;
            case SpecialDungeonLobbyUI.eDungeonType.SuperAwaken:

                List<SuperAwakeningDungeonTable.DungeonRewardInfo> Slist = TableManagerCS.instance.SuperAwakeningDungeonTable.GetDungeonRewardList(_didx);
                if (Slist == null)
                {
                    return;
                }
                for (int i = 0; i < Slist.Count; i++)
                {
                    rewardinfoList[i] = new RewardInfo();
                    rewardinfoList[i].rewardDesc.type = Slist[i].Rewardtype;
                    rewardinfoList[i].rewardDesc.v1 = Slist[i].v1;
                    rewardinfoList[i].rewardDesc.v2 = Slist[i].v2;
                    rewardinfoList[i].rewardDesc.v3 = Slist[i].v3;
                    rewardinfoList[i].iteminfo = new Item();
                }

                if (EnterSpecialDungeonModeResult != null)
                {
                    // The event marker follows the super-awakening flag bSADEvent, as does the text
                    // below, which reads the bonus from ADNumberInfos.
                    EventObj.SetActive(EnterSpecialDungeonModeResult.bSADEvent);
                    
                    if (EnterSpecialDungeonModeResult.bSADEvent)
                    {
                        ServerCommon.SpecialDungeon.AwakeningDungeonNumberInfo curInfo = EnterSpecialDungeonModeResult.ADNumberInfos.Find(row => row.didx == _didx);

                        if (curInfo != null)
                        {
                            if (curInfo.v1 == curInfo.v2)
                            {
                                RewardExplainLabel.text = SSLocalization.Format("specialDungeon", 243, curInfo.v1);
                            }
                            else
                            {
                                RewardExplainLabel.text = SSLocalization.Format("specialDungeon", 242, curInfo.v1, curInfo.v2);
                            }
                        }
                    }
                    else
                    {
                        RewardExplainLabel.text = TableManagerCS.instance.SuperAwakeningDungeonTable.GetRewardExplain(_didx);
                    }
                }
                
                break;
        }
               
        int cnt = 0;

        string strBtnImgName = string.Empty;
        string strIconName = string.Empty;

        for (int i = 0; i < rewardinfoList.Length; i++)
        {
            // Every trigger is named and unhighlighted, including slots of type None, which get no
            // icon and no click handler.
            RewardIconTriggers[i].name = string.Format(strItemNameRuleFormat, (i + 1).ToString());
            RewardSelectObjs[i].SetActive(false);

            if (rewardinfoList[i].rewardDesc.type == RewardType.None)
            {
                continue;
            }

            // Icon images are indexed by cnt, which counts only drawn rewards, so icons pack into
            // consecutive images while triggers keep slot i; e.g. with slot 0 of type None, slot
            // 1's icon goes to image 0.
            ManagerCS.instance.SetRewardIcon(RewardIconImgs[cnt], ref strBtnImgName, ref strIconName, rewardinfoList[i].rewardDesc.type,
                rewardinfoList[i].rewardDesc.v1, rewardinfoList[i].rewardDesc.v2, rewardinfoList[i].rewardDesc.v3);

            // The item entry is looked up by v1 whatever the reward type; its name and explanation
            // feed the labels in setActiveRewardItem.
            Item curItemInfo = TableManagerCS.instance.ItemTable.Find((int)rewardinfoList[i].rewardDesc.v1);
            rewardinfoList[i].iteminfo = curItemInfo;

            RewardIconTriggers[i].onClick.Clear();
            EventDelegate.Set(RewardIconTriggers[i].onClick, new EventDelegate.Callback(selectRewardItemBtn));

            cnt++;
        }

        // Slot 1 is selected by default; if its type is None nothing is selected and selectIndex
        // keeps its earlier value.
        setActiveRewardItem(1);
    }

    /// <summary>
    /// Selects the reward item button.
    /// </summary>
    private void selectRewardItemBtn()
    {
        // UIEventTrigger.current is the trigger raising this click, so its name carries the slot
        // number set in Init.
        Transform btnTransform = UIEventTrigger.current.transform;

        string[] iteminfoRule = getItemName(btnTransform.name);

        // Example: trigger "2" parses to index 2, which maps to rewardinfoList[1].
        int index = int.Parse(iteminfoRule[(int)eItemNameRule.Index]);

        // Clicking the slot that is already selected changes nothing.
        if (index == selectIndex)
        {
            return;
        }

        setActiveRewardItem(index);
    }

    /// <summary>
    /// Sets the active reward item.
    /// </summary>
    /// <param name="_index">_index.</param>
    private void setActiveRewardItem(int _index)
    {

        // A None slot cannot be selected; the call returns before selectIndex or any highlight
        // changes.
        if (rewardinfoList[(_index-1)].rewardDesc.type == RewardType.None)
        {
            return;
        }

        selectIndex = _index;

        // Only the selected slot gets its highlight; None slots and all other slots are turned
        // off.
        for (int i = 0; i < rewardinfoList.Length; i++)
        {
            if (rewardinfoList[i].rewardDesc.type == RewardType.None)
            {
                RewardSelectObjs[i].SetActive(false);
                continue;
            }
            else if (i + 1 == selectIndex)
            {
                RewardSelectObjs[i].SetActive(true);
            }
            else
            {
                RewardSelectObjs[i].SetActive(false);
            }
        }

        // The labels show the item entry that Init found by v1 for the selected slot.
        TitleLabel.text = rewardinfoList[selectIndex - 1].iteminfo.itmnames;
        ExplainLabel.text = rewardinfoList[selectIndex - 1].iteminfo.explains;
    }

    /// <summary>
    /// Select확인 이벤트 처리.
    /// </summary>
    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }
}
