/*
 * Lets the player pick one of the held-back dungeon clear rewards, or give them all up, and sends
 * either choice to the server. Init stores the reward info and builds the cards through setUI.
 * Each choose button reads the reward idx from its parent card's name and sends a choose request
 * for the current dungeon mode. The close button asks for confirmation first and then sends a
 * delete request. Network callbacks only deserialize the reply and raise a flag; Update polls the
 * three flags every frame, so the replies are handled in the main loop, where hero materials are
 * synced and popups are closed.
 */
using System.Collections.Generic;
using ServerCommon.DataTables;
using UnityEngine;
using ServerCommon;

using GameTable = ServerCommon.DataTables;

/// <summary>
/// Popupspecialdungeonexitrecountreward에 사용되는 클래스.
/// </summary>
public class PopupSpecialDungeonExitReCountReward : MonoBehaviour
{
    /// <summary>
    /// The title label.
    /// </summary>
    public UILabel TitleLabel;
    /// <summary>
    /// The explain label.
    /// </summary>
    public UILabel ExplainLabel;

    /// <summary>
    /// The card icon managers.
    /// </summary>
    public IconManage[] CardIconManagers;
    /// <summary>
    /// The choose U i buttons.
    /// </summary>
    public UIButton[] ChooseUIButtons;
    /// <summary>
    /// The reward value labels.
    /// </summary>
    public UILabel[] RewardValueLabels;

    private Popup popup;
    private UIController _uiContoller;
    /// <summary>
    /// Dungeon index from Init; it selects this dungeon's bonus numbers and table explanation.
    /// </summary>
    private int nDidx;

    #region protocol 
    // 1. 
    private AwakeningDungeon_ChooseClrRewardsResultParameter AwakeningDungeon_ChooseClrRewardsResult;
    /// <summary>
    /// Raised by the network callback and lowered by the matching update method, which then handles
    /// the stored result once.
    /// </summary>
    private bool bAwakeningDungeon_ChooseClrRewardsResult;

    // 2. 
    private SuperAwakeningDungeon_ChooseClrRewardsResultParameter SuperAwakeningDungeon_ChooseClrRewardsResult;
    private bool bSuperAwakeningDungeon_ChooseClrRewardsResult;

    // 3.
    private AwakeningDungeon_DeleteClrRewardsResultParameter AwakeningDungeon_DeleteClrRewardsResult;
    private bool bAwakeningDungeon_DeleteClrRewardsResult;
    #endregion

    /// <summary>
    /// The DungeonMode.
    /// </summary>
    private ServerCommon.Enums.DungeonMode _DungeonMode = ServerCommon.Enums.DungeonMode.AwakeningDungeon;

    /// <summary>
    /// The clr reward list.
    /// </summary>
    private List<ServerCommon.SpecialDungeon.AwakeningDungeonClrReward> clrRewardList = new List<ServerCommon.SpecialDungeon.AwakeningDungeonClrReward>();

    /// <summary>
    /// Awake 이벤트 처리.
    /// </summary>
    void Awake()
    {
        _uiContoller = GameObject.Find("UIObject").GetComponent<UIController>();
    }

    /// <summary>
    /// Update 이벤트 처리.
    /// </summary>
    void Update()
    {
        // Each check acts only while its flag is up.
        AwakeningDungeon_ChooseClrRewardsUpdate();
        SuperAwakeningDungeon_ChooseClrRewardsUpdate();
        AwakeningDungeon_DeleteClrRewardsUpdate();
    }

    /// <summary>
    /// Set when a choose request is sent; cleared when the reply reports a network error.
    /// </summary>
    private bool bChooseBtn;
    private bool bEvent;

    /// <summary>
    /// Init 이벤트 처리.
    /// </summary>
    public void Init(Popup _popup, ServerCommon.SpecialDungeon.AwakeningDungonClrRewardInfo _rewardInfo)
    {
        popup = _popup;

        _DungeonMode = _rewardInfo.dmode;
        clrRewardList = _rewardInfo.clrreward;
        nDidx = _rewardInfo.didx;
        // Any positive bEvent counts as an event; 0 or less does not.
        if (_rewardInfo.bEvent <= 0)
        {
            bEvent = false;
        }
        else
        {
            bEvent = true;
        }

         setUI();
    }


    /// <summary>
    /// Select확인 이벤트 처리.
    /// </summary>
    public void SelectCloseBtn()
    {
        // The delete request goes out only from the confirmation popup's callback, not from this
        // button directly.
        PopupManager.instance.MakePopup(PopupType.OKCLR, 
            SSLocalization.Format("specialDungeon", 103), sendDeleteRewardChoose, null);
    }

    private void setUI()
    {
        // The title and explanation depend on the mode and the event flag; other modes leave both
        // labels unchanged.
        switch (_DungeonMode)
        {
            case ServerCommon.Enums.DungeonMode.AwakeningDungeon:
                TitleLabel.text = SSLocalization.Format("specialDungeon", 97);
                if (bEvent)
                {
                    ExplainLabel.text = SSLocalization.Format("specialDungeon", 258);
                }
                else
                {
                    ExplainLabel.text = SSLocalization.Format("specialDungeon", 98);
                }
                
                break;
            case ServerCommon.Enums.DungeonMode.SuperAwakeningDungeon:
                TitleLabel.text = SSLocalization.Format("specialDungeon", 254);
                if (bEvent)
                {
                    ExplainLabel.text = SSLocalization.Format("specialDungeon", 259);
                }
                else
                {
                    ExplainLabel.text = SSLocalization.Format("specialDungeon", 255);
                }
                
                break;
        }

        // Each clear reward is copied into a drop node desc, the form SetCardLabel takes; the
        // order matches clrRewardList, so index i means the same reward in both lists.
        List<ServerCommon.RewardDropNodeDesc> cardList = new List<RewardDropNodeDesc>();

        for (int i = 0; i < clrRewardList.Count; i++)
        {
            ServerCommon.RewardDropNodeDesc cardDesc = new ServerCommon.RewardDropNodeDesc();

            cardDesc.type = clrRewardList[i].reward.type;
            cardDesc.v1 = clrRewardList[i].reward.v1;
            cardDesc.v2 = clrRewardList[i].reward.v2;
            cardDesc.v3 = clrRewardList[i].reward.v3;

            cardList.Add(cardDesc);
        }

        // This dungeon's bonus numbers; null when the entry info has no row for nDidx.
        ServerCommon.SpecialDungeon.AwakeningDungeonNumberInfo curInfo = ManagerCS.instance.EnterSpecialDungeonsInfo.ADNumberInfos.Find(row => row.didx == nDidx);

        for (int i = 0; i < cardList.Count; i++)
        {
            // Rewards beyond the number of card slots are not shown; e.g. with five rewards and
            // four cards, the first four are shown.
            if (i >= CardIconManagers.Length)
            {
                continue;
            }

            // The card's name holds the reward idx, which selectRewardChooseBtn parses to build
            // the request.
            CardIconManagers[i].name = string.Format("{0}", clrRewardList[i].idx);

            CardIconManagers[i].SetCardLabel(cardList[i]);

            ChooseUIButtons[i].onClick.Clear();
            EventDelegate.Set(ChooseUIButtons[i].onClick, new EventDelegate.Callback(selectRewardChooseBtn));

            // Only hero-material cards show a value label. During an event, equal v1 and v2 use
            // text 245 with one value and unequal ones use text 244 with both; otherwise the label
            // shows the dungeon table's explanation, called with its second argument true.
            if (cardList[i].type == ServerCommon.RewardType.HeroMaterial)
            {
                switch (_DungeonMode)
                {
                    case ServerCommon.Enums.DungeonMode.AwakeningDungeon:
                        if (bEvent)
                        {
                            if (curInfo != null)
                            {
                                if (curInfo.v1 == curInfo.v2)
                                {
                                    RewardValueLabels[i].text = SSLocalization.Format("specialDungeon", 245, curInfo.v1);
                                }
                                else
                                {
                                    RewardValueLabels[i].text = SSLocalization.Format("specialDungeon", 244, curInfo.v1, curInfo.v2);
                                }
                            }
                        }
                        else
                        {
                            RewardValueLabels[i].text = TableManagerCS.instance.AwakeningDungeonTable.GetRewardExplain(nDidx, true);
                        }
                        break;
                    case ServerCommon.Enums.DungeonMode.SuperAwakeningDungeon:
                        if (bEvent)
                        {
                            if (curInfo != null)
                            {
                                if (curInfo.v1 == curInfo.v2)
                                {
                                    RewardValueLabels[i].text = SSLocalization.Format("specialDungeon", 245, curInfo.v1);
                                }
                                else
                                {
                                    RewardValueLabels[i].text = SSLocalization.Format("specialDungeon", 244, curInfo.v1, curInfo.v2);
                                }
                            }
                        }
                        else
                        {
                            RewardValueLabels[i].text = TableManagerCS.instance.SuperAwakeningDungeonTable.GetRewardExplain(nDidx, true);
                        }
                        break;
                }

                RewardValueLabels[i].gameObject.SetActive(true);
            }
            else
            {
                RewardValueLabels[i].gameObject.SetActive(false);
            }
            
        }
    
     
    }

    /// <summary>
    /// Selects the reward choose button.
    /// </summary>
    private void selectRewardChooseBtn()
    {
        // The button sits under its card, so the parent's name is the reward idx set in setUI;
        // e.g. a card named "12" sends a choose request for 12.
        Transform btnTransform = UIButton.current.transform.parent;

        if (btnTransform == null)
        {
            return;
        }

        int nIdx = int.Parse(btnTransform.name);

        // Other dungeon modes send nothing.
        switch (_DungeonMode)
        {
            case ServerCommon.Enums.DungeonMode.AwakeningDungeon:
                sendAwakeningRewardChoose(nIdx);
                break;
            case ServerCommon.Enums.DungeonMode.SuperAwakeningDungeon:
                sendSuperAwakeningRewardChoose(nIdx);
                break;
        }
    
    }

    // 1. 
    /// <summary>
    /// Sends the awakening reward choose.
    /// </summary>
    /// <param name="_idx">_idx.</param>
    private void sendAwakeningRewardChoose(int _idx)
    {
        bChooseBtn = true;
        List<object> list = new List<object>();
        list.Add(_idx);
        // The request carries only the chosen idx; the reply arrives in
        // AwakeningDungeon_ChooseClrRewardsDlg.
        NetworkCS.instance.Connect(PacketType.AwakeningDungeon_ChooseClrRewardsRequestParameter, list, AwakeningDungeon_ChooseClrRewardsDlg, false);
    }

    // 2.
    /// <summary>
    /// Sends the super awakening reward choose.
    /// </summary>
    /// <param name="_idx">_idx.</param>
    private void sendSuperAwakeningRewardChoose(int _idx)
    {
        bChooseBtn = true;
        List<object> list = new List<object>();
        list.Add(_idx);
        // Same request shape as the awakening one; the reply arrives in
        // SuperAwakeningDungeon_ChooseClrRewardsDlg.
        NetworkCS.instance.Connect(PacketType.SuperAwakeningDungeon_ChooseClrRewardsRequestParameter, list, SuperAwakeningDungeon_ChooseClrRewardsDlg, false);
    }

    // 3.
    /// <summary>
    /// Sends the delete reward choose.
    /// </summary>
    private void sendDeleteRewardChoose()
    {
        // The delete request has no parameters and uses the awakening packet in either dungeon
        // mode.
        NetworkCS.instance.Connect(PacketType.AwakeningDungeon_DeleteClrRewardsRequestParameter, null, AwakeningDungeon_DeleteClrRewardsDlg, false);
    }


    // 1. 
    // string : AwakeningDungeon_ChooseClrRewardsResultParameter.c#
    private void AwakeningDungeon_ChooseClrRewardsDlg(ref string p)
    {
        // Only stores the parsed reply and raises the flag; the next Update handles it in
        // AwakeningDungeon_ChooseClrRewardsUpdate.
        AwakeningDungeon_ChooseClrRewardsResult = Newtonsoft.Json.JsonConvert.DeserializeObject<AwakeningDungeon_ChooseClrRewardsResultParameter>(p);
        bAwakeningDungeon_ChooseClrRewardsResult = true;
    }
    // main update
    private void AwakeningDungeon_ChooseClrRewardsUpdate()
    {
        if (bAwakeningDungeon_ChooseClrRewardsResult == true)
        {
            // The flag is lowered first, so each reply is handled once.
            bAwakeningDungeon_ChooseClrRewardsResult = false;

            // A true result takes the success path; otherwise only bChooseBtn is cleared.
            if( NetworkCS.CheckNetworkError() == true ) 
            {
                // UI갱신.
                _uiContoller.GetHeroMaterial(AwakeningDungeon_ChooseClrRewardsResult.sync_HeroMaterial);

                ServerCommon.DataTables.Item itemInfo = null;
                // Only the last synced hero material's item entry survives this loop, and only the
                // last clear reward survives the next one; the message names that item and shows
                // the reward's v2.
                for (int i = 0; i < AwakeningDungeon_ChooseClrRewardsResult.sync_HeroMaterial.Count; i ++ )
                {
                    itemInfo = TableManagerCS.instance.ItemTable.Find(
                        AwakeningDungeon_ChooseClrRewardsResult.sync_HeroMaterial[i].idx);
                }

                ServerCommon.RewardValueDesc rewardInfo = null;
                for (int i = 0; i < AwakeningDungeon_ChooseClrRewardsResult.clrrewards.Count; i++)
                {
 		            rewardInfo = AwakeningDungeon_ChooseClrRewardsResult.clrrewards[i];
                }

                // If either list is empty, no message appears and the popup stays open.
                if (itemInfo != null && rewardInfo != null)
                {
                    PopupManager.instance.MakePopup(PopupType.OK,
SSLocalization.Format("specialDungeon", 185, itemInfo.itmnames, rewardInfo.v2), null, null);

                    popup.PressCloseBtn();
                }
            }
            else
			{
                bChooseBtn = false;
			}
        }
    }

    // 2. 
    // string : SuperAwakeningDungeon_ChooseClrRewardsResultParameter.c#
    private void SuperAwakeningDungeon_ChooseClrRewardsDlg(ref string p)
    {
        SuperAwakeningDungeon_ChooseClrRewardsResult = Newtonsoft.Json.JsonConvert.DeserializeObject<SuperAwakeningDungeon_ChooseClrRewardsResultParameter>(p);
        bSuperAwakeningDungeon_ChooseClrRewardsResult = true;
    }
    // main update
    private void SuperAwakeningDungeon_ChooseClrRewardsUpdate()
    {
        // Follows the same steps as the awakening reply, but reads the result's reward list from
        // clrreward instead of clrrewards.
        if (bSuperAwakeningDungeon_ChooseClrRewardsResult == true)
        {
            bSuperAwakeningDungeon_ChooseClrRewardsResult = false;

            if (NetworkCS.CheckNetworkError())
            {
                // UI갱신.
                _uiContoller.GetHeroMaterial(SuperAwakeningDungeon_ChooseClrRewardsResult.sync_HeroMaterial);

                ServerCommon.DataTables.Item itemInfo = null;
                for (int i = 0; i < SuperAwakeningDungeon_ChooseClrRewardsResult.sync_HeroMaterial.Count; i++)
                {
                    itemInfo = TableManagerCS.instance.ItemTable.Find(
                        SuperAwakeningDungeon_ChooseClrRewardsResult.sync_HeroMaterial[i].idx);
                }

                ServerCommon.RewardValueDesc rewardInfo = null;
                for (int i = 0; i < SuperAwakeningDungeon_ChooseClrRewardsResult.clrreward.Count; i++)
                {
                    rewardInfo = SuperAwakeningDungeon_ChooseClrRewardsResult.clrreward[i];
                }

                if (itemInfo != null && rewardInfo != null)
                {
                    PopupManager.instance.MakePopup(PopupType.OK,
SSLocalization.Format("specialDungeon", 185, itemInfo.itmnames, rewardInfo.v2), null, null);

                    popup.PressCloseBtn();
                }
            }
            else
            {
                bChooseBtn = false;
            }
        }
    }

    // 3. 
    // string : AwakeningDungeon_DeleteClrRewardsResultParameter.c#
    private void AwakeningDungeon_DeleteClrRewardsDlg(ref string p)
    {
        AwakeningDungeon_DeleteClrRewardsResult = Newtonsoft.Json.JsonConvert.DeserializeObject<AwakeningDungeon_DeleteClrRewardsResultParameter>(p);
        bAwakeningDungeon_DeleteClrRewardsResult = true;
    }
    // main update
    private void AwakeningDungeon_DeleteClrRewardsUpdate()
    {
        if (bAwakeningDungeon_DeleteClrRewardsResult == true)
        {
            bAwakeningDungeon_DeleteClrRewardsResult = false;

            // On success the controller's entry result is marked as having no remaining clear
            // reward, and every open popup is removed, this one included.
            if (NetworkCS.CheckNetworkError())
            {
                _uiContoller.EnterSpecialDungeonModeResult.ADRewardInfo.bRemain = false;

                PopupManager.instance.RemoveAllPops();
            }
        }
    }
}
