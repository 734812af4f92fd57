/*
 * Shows one reward row of a growth cash package and claims that reward from the server. A row is
 * filled by one of two SetListItem overloads: a preview form that only shows the reward, or a
 * claimable form that stores the take data, player level, callback and category. GetReward sends a
 * take request whose packet type depends on the category. The network callbacks only store the
 * response and raise a flag. Update then polls those flags each frame, refreshes the row, notifies
 * the owner through the delegate and bumps the lobby counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ServerCommon;
using ServerCommon.CashProduct;
using ServerCommon.DataTables;
using ServerCommon.RenewShop;
using ServerCommon.GrowthCashPackage;

public class GrowupPackageListItem : MonoBehaviour
{
    /// <summary>
    /// Called with the orderid of the reward that was just taken, so the owner can mark that entry
    /// as received.
    /// </summary>
    public delegate void GetRewardDelegate(int _orderid);

    /// <summary>
    /// Only the claimable overload sets this, so a row built by the preview overload leaves it null
    /// and GetReward sends nothing.
    /// </summary>
    private GrowthCashPackageRewardTakeDesc TakeRewardData = null;
    private GrowthProduct PackageInfoData = null;
    private int playerLv = 0;
    private CashProductCategory category;
    private GetRewardDelegate GetRewardDel = null;

    public UISprite icon;
    public UILabel itemName;
    public UILabel needLv;
    public UIButton rewardBtn;
    public GameObject rewardMask = null;
    public GameObject complete = null;

    /// <summary>
    /// Both checks run every frame because the network callbacks only set flags, and all UI work
    /// for a response happens here.
    /// </summary>
    void Update()
    {
        GrowthCashPackage_TakeUpdate();  
        GrowthCashPackage2_TakeUpdate();   
    }

    /// <summary>
    /// Preview form: no take data is kept, so the button stays disabled and masked whatever the
    /// player's level.
    /// </summary>
    public void SetListItem(GrowthProduct _info, ShopExGrowthPackageTable.RewardDesc _data)
    {
        icon.spriteName = TableManagerCS.instance.FindIconName((RewardType)_data.rewardtype, _data.v1, _data.v2, _data.v3, false);
        itemName.text = ManagerCS.instance.GetRewardExplain((RewardType)_data.rewardtype, _data.v1, _data.v2, _data.v3, false);        

        // A required level of 1 or below shows text 1005 with no number, while playerlv 5 shows
        // text 1006 formatted with 5.
        if (_data.playerlv <= 1)
            needLv.text = SSLocalization.Format("EventPackage", 1005);
        else
            needLv.text = SSLocalization.Format("EventPackage", 1006, _data.playerlv);

        rewardBtn.enabled = false;
        rewardMask.SetActive(true);
        complete.SetActive(false);
    }

    public void SetListItem(GrowthProduct _info, GrowthCashPackageRewardTakeDesc _data, int _playerLv, GetRewardDelegate _del, CashProductCategory _cate)
    {
        TakeRewardData = _data;
        PackageInfoData = _info;
        playerLv = _playerLv;
        GetRewardDel = _del;
        category = _cate;

        icon.spriteName = TableManagerCS.instance.FindIconName(_data.rewardtype, _data.v1, _data.v2, _data.v3, false);
        itemName.text = ManagerCS.instance.GetRewardExplain(_data.rewardtype, _data.v1, _data.v2, _data.v3, false);        

        if (_data.playerlevel <= 1)
            needLv.text = SSLocalization.Format("EventPackage", 1005);
        else
            needLv.text = SSLocalization.Format("EventPackage", 1006, _data.playerlevel);

        // The button is enabled when the player level is at least the required level. With a
        // required level of 10, level 10 enables it and level 9 masks it. The completion marker is
        // set separately from bTake.
        if (playerLv >= TakeRewardData.playerlevel)
        {
            rewardBtn.enabled = true;
            rewardMask.SetActive(false);
        }
        else
        {
            rewardBtn.enabled = false;
            rewardMask.SetActive(true);
        }
       
        complete.SetActive(_data.bTake);               
    }


    /// <summary>
    /// Sends nothing unless take data exists and is not yet taken. The request list order is
    /// pmanidx, evtidx, playerlevel, orderid. A category other than GrowthCash or GrowthCash2 sends
    /// nothing.
    /// </summary>
    public void GetReward()
    {
        if (TakeRewardData != null && TakeRewardData.bTake == false)
        {
            var list = new List<object>();
           
            list.Add(TakeRewardData.pmanidx);
            list.Add(TakeRewardData.evtidx);
            list.Add(TakeRewardData.playerlevel);
            list.Add(TakeRewardData.orderid);
            
            switch (category)
            {
                case CashProductCategory.GrowthCash:
                    {
                        NetworkCS.instance.Connect(PacketType.GrowthCashPackage_TakeRequestParameter, list, RevGetReward, false);
                    }
                    break;
                case CashProductCategory.GrowthCash2:
                    {
                        NetworkCS.instance.Connect(PacketType.GrowthCashPackage2_TakeRequestParameter, list, RevGetReward2, false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Filled by RevGetReward and read in GrowthCashPackage_TakeUpdate to copy growthpack2 into
    /// shared shop state.
    /// </summary>
    private GrowthCashPackage_TakeResultParameter GrowthCashPackage_TakeResult = null;
    private Boolean bGrowthCashPackage_TakeResult = false;

    /// <summary>
    /// Stores the parsed response and flags it, leaving all UI changes to the next Update.
    /// </summary>
    private void RevGetReward(ref string p)
    {
        GrowthCashPackage_TakeResult = JsonConvert.DeserializeObject<GrowthCashPackage_TakeResultParameter>(p);
        bGrowthCashPackage_TakeResult = true;
    }

    private void GrowthCashPackage_TakeUpdate()
    {
        if (bGrowthCashPackage_TakeResult == true)
        {
            // The flag is cleared before the error check, so each response is handled only once,
            // even when it fails.
            bGrowthCashPackage_TakeResult = false;

            if (NetworkCS.CheckNetworkError(null) == true)
            {
                rewardBtn.enabled = false;
                complete.SetActive(true);

                // Copies the server's growthpack2 value into the shared package shop product
                // state.
                ManagerCS.instance.PackageShopProduct.growthpack2 = GrowthCashPackage_TakeResult.growthpack2;

                // 받은 처리 했다고 표시.
                GetRewardDel(TakeRewardData.orderid);

                // 메거진 표시 숫자 넣기.
                GameObject obj = GameObject.Find("UIObject");
                if (obj != null)
                {
                    UIController uicontroller = obj.GetComponent<UIController>();

                    // Raises the lobby's new message count. The growth package reward mark is
                    // refreshed only while the UI is in the MainLobby state.
                    uicontroller.GetEnterLobby.newMsgCnt++;

                    if (uicontroller.State == (int)UIState.MainLobby)
                    {
                        LobbyUI lobby = uicontroller.MainLobbyObj.GetComponent<LobbyUI>();
                        lobby.PackageShop_GrowthPackageGetRewardMark();
                    }
                }

				Debug.Log("Get Reward Success");
            }
        }
    }

    private Boolean bGrowthCashPackage2_TakeResult = false;

    /// <summary>
    /// The GrowthCash2 callback does not parse the payload; it only raises its flag.
    /// </summary>
    private void RevGetReward2(ref string p)
    {
        bGrowthCashPackage2_TakeResult = true;
    }

    /// <summary>
    /// Follows the same success path as GrowthCashPackage_TakeUpdate but does not copy growthpack2.
    /// </summary>
    private void GrowthCashPackage2_TakeUpdate()
    {
        if (bGrowthCashPackage2_TakeResult == true)
        {
            bGrowthCashPackage2_TakeResult = false;

            if (NetworkCS.CheckNetworkError(null) == true)
            {
                rewardBtn.enabled = false;
                complete.SetActive(true);


                // 받은 처리 했다고 표시.
                GetRewardDel(TakeRewardData.orderid);

                // 메거진 표시 숫자 넣기.
                GameObject obj = GameObject.Find("UIObject");
                if (obj != null)
                {
                    UIController uicontroller = obj.GetComponent<UIController>();

                    uicontroller.GetEnterLobby.newMsgCnt++;

                    if (uicontroller.State == (int)UIState.MainLobby)
                    {
                        LobbyUI lobby = uicontroller.MainLobbyObj.GetComponent<LobbyUI>();
                        lobby.PackageShop_GrowthPackageGetRewardMark();
                    }
                }

				Debug.Log("Get Reward 2 Success");
            }
        }
    }
}
