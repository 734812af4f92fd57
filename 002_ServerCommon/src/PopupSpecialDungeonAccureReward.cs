/*
 * Lists the accumulated rewards of the awakening or super-awakening special dungeon, lets the
 * player pick one and claims it from the server. Init stores the dungeon type, and setUI builds
 * one icon per table row under MaterialGrid, naming each by its 1-based index and keeping a
 * parallel AccureRewardItem list. selectIndex holds the choice, with 0 meaning none; SelectOkBtn
 * sends the chosen row's reward and sets bHoldBtn. Each network callback only parses the reply and
 * raises a flag, and Update applies the result on a later frame.
 */
using ServerCommon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupSpecialDungeonAccureReward : MonoBehaviour
{
    public UIScrollView MaterialScrollView;
    public UIGrid MaterialGrid;
    public GameObject UnOkObj;
    private Popup popup;

    /// <summary>
    /// Pairs an icon with the reward it stands for; its position in AccureRewardItemPrefabList is
    /// the icon's index minus one.
    /// </summary>
    private class AccureRewardItem
    {
        public Transform prefab;
        public RewardValueDesc rewardDesc = new RewardValueDesc();
        public GameObject selectObj;
    }

    /// <summary>
    /// Index is 0, the position of the number among the name parts split on '_'.
    /// </summary>
    private enum eItemNameRule
    {
        Index
    }

    private UIController _uiController;

    /// <summary>
    /// 1-based position in AccureRewardItemPrefabList, with 0 meaning nothing is selected.
    /// </summary>
    private int selectIndex = 0;

    private SpecialDungeonLobbyUI.eDungeonType _DungeonType;

    /// <summary>
    /// Written by the awakening callback and read by AwakeningDungeonAccumulateReward_TakeUpdate
    /// once the flag below is raised.
    /// </summary>
    private AwakeningDungeonAccumulateReward_TakeResultParameter AwakeningDungeonAccumulateReward_TakeResult; 
    private bool bAwakeningDungeonAccumulateReward_TakeResult = false;

    private SuperAwakeningDungeonAccumulateReward_TakeResultParameter SuperAwakeningDungeonAccumulateReward_TakeResult; 
    private bool bSuperAwakeningDungeonAccumulateReward_TakeResult = false;

    /// <summary>
    /// Set when a claim is sent and cleared only when the reply fails, so a second tap cannot send
    /// a duplicate request while one is pending.
    /// </summary>
    private bool bHoldBtn = false;

    /// <summary>
    /// With "{0}", each icon name is just its zero-padded index, which selectAccureRewardItemBtn
    /// parses back.
    /// </summary>
    private string strItemNameRuleFormat = "{0}";

    private List<AccureRewardItem> AccureRewardItemPrefabList = new List<AccureRewardItem>();

    /// <summary>
    /// Names such as 003 contain no underscore, so Split returns a single element holding the whole
    /// name.
    /// </summary>
    private string[] getItemName(string _name)
    {
        return _name.Split('_');
    }

    // Use this for initialization
    void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both handlers run every frame but act only while their result flag is set.
        AwakeningDungeonAccumulateReward_TakeUpdate();
        SuperAwakeningDungeonAccumulateReward_TakeUpdate();
    }

    public void Init(Popup _popup, SpecialDungeonLobbyUI.eDungeonType _type)
    {
        popup = _popup;
        _DungeonType = _type;
        setUI();
    }

    private void setUI()
    {
        AccureRewardItemPrefabList.Clear();

        switch (_DungeonType)
        {
            case SpecialDungeonLobbyUI.eDungeonType.Awaken:
                {
                    // Builds one icon per awakening table row; the super-awakening case below does
                    // the same from its own table.
                    for (int i = 0; i < TableManagerCS.instance.AwakeningDungeonTable.accurereward.Count; ++i)
                    {
                        Transform IconObj = NGUITools.AddChild(MaterialGrid.gameObject, ManagerCS.instance.IconC).transform;
                        // Row 0 becomes icon 001 and row 11 becomes 012, keeping names 1-based to
                        // match selectIndex.
                        IconObj.name = string.Format(strItemNameRuleFormat, (i + 1).ToString("000"));

                        ItemArticle item = new ItemArticle();
                        item.idx = TableManagerCS.instance.AwakeningDungeonTable.accurereward[i].v1;
                        // A count of 1 is used only to draw the icon; the claim sends rewardDesc
                        // built from the table row.
                        item.cnt = 1;

                        IconObj.GetComponent<IconManage>().SetIconMaterialLabel2(item, true);

                        UIEventTrigger eventTrigger = IconObj.GetComponent<UIEventTrigger>();
                        // Clearing before Set leaves exactly one click handler on the icon.
                        eventTrigger.onClick.Clear();
                        EventDelegate.Set(eventTrigger.onClick, () =>
                        {
                            selectAccureRewardItemBtn();
                        });

                        AccureRewardItem AccureRewardItemPrefab = new AccureRewardItem();
                        AccureRewardItemPrefab.rewardDesc.type = TableManagerCS.instance.AwakeningDungeonTable.accurereward[i].Rewardtype;
                        AccureRewardItemPrefab.rewardDesc.v1 = TableManagerCS.instance.AwakeningDungeonTable.accurereward[i].v1;
                        AccureRewardItemPrefab.rewardDesc.v2 = TableManagerCS.instance.AwakeningDungeonTable.accurereward[i].v2;
                        AccureRewardItemPrefab.rewardDesc.v3 = TableManagerCS.instance.AwakeningDungeonTable.accurereward[i].v3;
                        AccureRewardItemPrefab.prefab = IconObj;
                        // The select frame is found by a fixed child path inside the icon prefab
                        // and toggled by setActiveAccureRewardItem.
                        AccureRewardItemPrefab.selectObj = IconObj.FindChild("Sprite (backframe)/CharIcon/select").gameObject;
                        AccureRewardItemPrefabList.Add(AccureRewardItemPrefab);
                    }
                }
                break;

            case SpecialDungeonLobbyUI.eDungeonType.SuperAwaken:
                {
                    for (int i = 0; i < TableManagerCS.instance.SuperAwakeningDungeonTable.accurereward.Count; ++i)
                    {
                        Transform IconObj = NGUITools.AddChild(MaterialGrid.gameObject, ManagerCS.instance.IconC).transform;
                        IconObj.name = string.Format(strItemNameRuleFormat, (i + 1).ToString("000"));

                        ItemArticle item = new ItemArticle();
                        item.idx = TableManagerCS.instance.SuperAwakeningDungeonTable.accurereward[i].v1;
                        item.cnt = 1;

                        IconObj.GetComponent<IconManage>().SetIconMaterialLabel2(item, true);

                        UIEventTrigger eventTrigger = IconObj.GetComponent<UIEventTrigger>();
                        eventTrigger.onClick.Clear();
                        EventDelegate.Set(eventTrigger.onClick, () =>
                        {
                            selectAccureRewardItemBtn();
                        });

                        AccureRewardItem AccureRewardItemPrefab = new AccureRewardItem();
                        AccureRewardItemPrefab.rewardDesc.type = TableManagerCS.instance.SuperAwakeningDungeonTable.accurereward[i].Rewardtype;
                        AccureRewardItemPrefab.rewardDesc.v1 = TableManagerCS.instance.SuperAwakeningDungeonTable.accurereward[i].v1;
                        AccureRewardItemPrefab.rewardDesc.v2 = TableManagerCS.instance.SuperAwakeningDungeonTable.accurereward[i].v2;
                        AccureRewardItemPrefab.rewardDesc.v3 = TableManagerCS.instance.SuperAwakeningDungeonTable.accurereward[i].v3;
                        AccureRewardItemPrefab.prefab = IconObj;
                        AccureRewardItemPrefab.selectObj = IconObj.FindChild("Sprite (backframe)/CharIcon/select").gameObject;
                        AccureRewardItemPrefabList.Add(AccureRewardItemPrefab);
                    }
                }
                break;
        }

        // Starts with the first reward selected.
        setActiveAccureRewardItem(1);
    }

    private void selectAccureRewardItemBtn()
    {
        Transform obj = UIEventTrigger.current.transform;
        string[] name = getItemName(obj.name);

        // Parses the number back from the icon name; for example, icon 004 gives 4.
        int selectItem = int.Parse(name[(int)eItemNameRule.Index]);

        // Tapping the selected icon again clears the choice: tapping 002 while 2 is selected sets
        // 0, which hides every frame and shows UnOkObj.
        if (selectItem == selectIndex)
        {
            selectItem = 0;
        }

        setActiveAccureRewardItem(selectItem);
    }

    private void setActiveAccureRewardItem(int _index)
    {
        selectIndex = _index;

        for (int i = 0; i < AccureRewardItemPrefabList.Count; ++i)
        {
            // Compares i + 1 because selectIndex is 1-based; index 0 therefore matches no icon.
            if (i + 1 == selectIndex)
            {
                AccureRewardItemPrefabList[i].selectObj.SetActive(true);
            }
            else
            {
                AccureRewardItemPrefabList[i].selectObj.SetActive(false);
            }
        }

        // UnOkObj is shown exactly when no reward is selected.
        if (selectIndex == 0)
        {
            UnOkObj.SetActive(true);
        }
        else
        {
            UnOkObj.SetActive(false);
        }
    }

    public void SelectDictionaryBtn()
    {
        switch (_DungeonType)
        {
            case SpecialDungeonLobbyUI.eDungeonType.Awaken:
                PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.Awaken);
                break;

            case SpecialDungeonLobbyUI.eDungeonType.SuperAwaken:
                PopupManager.instance.MakeAwakenMaterialDictionaryPopup(PopupAwakenMaterialDictionary.AwakenMaterialDicType.SuperAwaken);
                break;
        }
    }

    public void SelectOkBtn()
    {
        if (bHoldBtn)
        {
            return;
        }

        // Nothing is sent without a selection, and bHoldBtn stays clear.
        if (selectIndex <= 0)
        {
            return;
        }

        // Set before the request so repeated taps return early until the reply is handled.
        bHoldBtn = true;

        List<object> send = new List<object>();
        // The request carries the chosen row's reward description, taken from the list at
        // selectIndex - 1.
        send.Add(AccureRewardItemPrefabList[selectIndex - 1].rewardDesc);

        switch (_DungeonType)
        {
            case SpecialDungeonLobbyUI.eDungeonType.Awaken:
                {
                    NetworkCS.instance.Connect(PacketType.AwakeningDungeonAccumulateReward_TakeRequestParameter, send, new delegateReceiveMessage(AwakeningDungeonAccumulateReward_TakeDlg));
                }
                break;

            case SpecialDungeonLobbyUI.eDungeonType.SuperAwaken:
                {
                    NetworkCS.instance.Connect(PacketType.SuperAwakeningDungeonAccumulateReward_TakeRequestParameter, send, new delegateReceiveMessage(SuperAwakeningDungeonAccumulateReward_TakeDlg));
                }
                break;
        }
    }

    public void SelectCloseBtn()
    {
        popup.PressCloseBtn();
    }

    /// <summary>
    /// Runs when the reply arrives and only stores the parsed result and raises the flag; Update
    /// applies it on a later frame.
    /// </summary>
    private void AwakeningDungeonAccumulateReward_TakeDlg(ref string obj)
    {
        AwakeningDungeonAccumulateReward_TakeResult = JsonConvert.DeserializeObject<AwakeningDungeonAccumulateReward_TakeResultParameter>(obj);
        bAwakeningDungeonAccumulateReward_TakeResult = true;
    }
    private void AwakeningDungeonAccumulateReward_TakeUpdate()
    {
        if (bAwakeningDungeonAccumulateReward_TakeResult)
        {
            bAwakeningDungeonAccumulateReward_TakeResult = false;

            // A true result applies the reward; otherwise only bHoldBtn is released so the player
            // can try again.
            if (NetworkCS.CheckNetworkError())
            {
                _uiController.GetHeroMaterial(AwakeningDungeonAccumulateReward_TakeResult.sync_HeroMaterial);

                // The lobby's points are refreshed only when the special dungeon screen is the
                // current state.
                if (_uiController.State == UIState.SpecialDungeon)
                {
                    _uiController.CurStateObject.GetComponent<SpecialDungeonLobbyUI>()._AwakenSpecialDungeonLobby.SetAccurePoint(AwakeningDungeonAccumulateReward_TakeResult.point, AwakeningDungeonAccumulateReward_TakeResult.buypointmax);
                }

                // The popup closes before the result popup opens; bHoldBtn stays set since this
                // popup is done.
                SelectCloseBtn();
                PopupManager.instance.MakeSpecialDungeonAccureRewardOkPopup(AwakeningDungeonAccumulateReward_TakeResult.acRewardList);
            }
            else
            {
                bHoldBtn = false;
            }
        }
    }

    private void SuperAwakeningDungeonAccumulateReward_TakeDlg(ref string obj)
    {
        // Parses the super-awakening reply and raises its own flag, kept separate from the
        // awakening result.
        SuperAwakeningDungeonAccumulateReward_TakeResult = JsonConvert.DeserializeObject<SuperAwakeningDungeonAccumulateReward_TakeResultParameter>(obj);
        bSuperAwakeningDungeonAccumulateReward_TakeResult = true;
    }
    private void SuperAwakeningDungeonAccumulateReward_TakeUpdate()
    {
        if (bSuperAwakeningDungeonAccumulateReward_TakeResult)
        {
            bSuperAwakeningDungeonAccumulateReward_TakeResult = false;

            // Same handling as the awakening result, but it updates the super-awakening lobby and
            // releases bHoldBtn on failure.
            if (NetworkCS.CheckNetworkError())
            {
                _uiController.GetHeroMaterial(SuperAwakeningDungeonAccumulateReward_TakeResult.sync_HeroMaterial);

                if (_uiController.State == UIState.SpecialDungeon)
                {
                    _uiController.CurStateObject.GetComponent<SpecialDungeonLobbyUI>()._SuperAwakenSpecialDungeonLobby.SetAccurePoint(SuperAwakeningDungeonAccumulateReward_TakeResult.point, SuperAwakeningDungeonAccumulateReward_TakeResult.buypointmax);
                }

                SelectCloseBtn();
                PopupManager.instance.MakeSpecialDungeonAccureRewardOkPopup(SuperAwakeningDungeonAccumulateReward_TakeResult.acRewardList);
            }
            else
            {
                bHoldBtn = false;
            }
        }
    }
}
