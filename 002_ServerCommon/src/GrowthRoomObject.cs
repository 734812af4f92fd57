/*
 * Drives one growth room slot in the lobby: SetRoomObj takes a slot and its index, finds the hero
 * in it, and SetRoomState switches among the empty, growing and done views. Update counts down the
 * shared room timer, refreshes the boost cost popup once a second, and switches to the done view
 * when time runs out. The boost, cancel and complete buttons each send a request with the room
 * index. Each network callback only stores the parsed result and raises a flag, and the matching
 * Receive method handles it on a later Update. Each handler copies the returned slot list into the
 * shared enter result and reapplies this room's state.
 */
using System.Collections.Generic;
using ServerCommon;
using ServerCommon.Enums;
using Newtonsoft.Json;
using System;
using UnityEngine;
using GrowthRoom = ServerCommon.GrowthRoom;

public class GrowthRoomObject : MonoBehaviour
{
    /// <summary>
    /// Heroes below this grade are skipped when checking whether any hero can enter a room.
    /// </summary>
    const int GROWTH_MIN_GRADE = 6;

    private UIController _uiController = null;

    /// <summary>
    /// Stays -1 until SetRoomObj assigns the slot index, which is also the key for the shared timer
    /// in ManagerCS.
    /// </summary>
    private int RoomIdx = -1;
    private GrowthRoomSlotContext SlotData = null;
    private HeroCompanion HeroData = null;

    private bool bMoveTimer = false;
    /// <summary>
    /// Starts at 1 so the first Update that runs the countdown refreshes an open boost popup at
    /// once instead of one second later.
    /// </summary>
    private float timer = 1f;
    /// <summary>
    /// Shared countdown fetched from ManagerCS for this room; null when the room is not growing or
    /// no timer is registered.
    /// </summary>
    private CountRef GrowthTimer = null;
    private RewardValueDesc CostInfo = null;

    private string LimitCountText = string.Empty;
    private string Heroname = string.Empty;

    /// <summary>
    /// Each result field pairs with a flag: the network callback fills the result and sets the
    /// flag, and the matching Receive method clears the flag and applies the result.
    /// </summary>
    private GrowthRoom.GrowthRoom_ForceDoneResultParameter GrowthRoom_ForceDoneResult = null;
    private bool bGrowthRoom_ForceDoneResult = false;
    private GrowthRoom.GrowthRoom_CancelResultParameter GrowthRoom_CancelResult = null;
    private bool bGrowthRoom_CancelResult = false;
    private GrowthRoom.GrowthRoom_DoneResultParameter GrowthRoom_DoneResult = null;
    private bool bGrowthRoom_DoneResult = false;

    /// <summary>
    /// Request parameter list reused by every request; it is cleared and refilled with the room
    /// index before each send.
    /// </summary>
    private List<object> param = new List<object>();

    //-------------------------------------------------
    public GameObject WaitModeObj = null;
    public GameObject GrowthModeObj = null;
    public GameObject CompleteModeObj = null;

    public CharModelViewUI CharacterModelView = null;
    public UILabel GrowthTimeText = null;

    private Popup BoostPopup = null;
    bool bOpenBoostPopup = false;

    TimeSpan ts;
    string timetext;

    //---------------------------------------------------
    protected void Update()
    {
        
        // Pending server results are applied here first, so a state change from a response takes
        // effect before the timer logic below.
        BoostReceive();
        CancelReceive();
        CompleteReceive();

        if (bMoveTimer)
        {            
            timer += Time.deltaTime;
            // Popup refresh is limited to once per second; the accumulator resets to 0 rather than
            // subtracting 1, so the leftover fraction of a frame is dropped.
            if (timer >= 1f)
            {
                timer = 0;
                if (bOpenBoostPopup)
                {
                    if (BoostPopup != null)
                    {
                        // If the growth ended while the boost popup is open, the popup is closed
                        // and the player is told instead of being shown a cost for zero seconds.
                        if (GrowthTimer == null || GrowthTimer.TotalSeconds <= 0)
                        {
                            bOpenBoostPopup = false;
                            BoostPopup.PressCloseBtn();
                            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 653, Heroname));
                            return;
                        }

                        // Boost cost depends on remaining seconds, so it is recalculated each
                        // second to keep the popup's price and time text current.
                        CostInfo = TableManagerCS.instance.GrowthRoomTable.GetBoostCost(GrowthTimer.TotalSeconds);
                        BoostPopup.SetGrowthBoostCost(SSLocalization.Format("mainlobby", 605, CostInfo.v1, Heroname, GetTimeText(GrowthTimer.TotalSeconds))+ LimitCountText, CostInfo.type, CostInfo.v1);
                    }
                    else
                    {
                        bOpenBoostPopup = false;                        
                    }
                }
            }

           
            if (GrowthTimer != null)
            {
                // Once the countdown reaches zero the view switches to Done, which sets
                // GrowthTimer to null, so this branch stops running on later frames.
                if (GrowthTimer.TotalSeconds <= 0)
                {
                    SetRoomState(GrowthRoomSlotState.Done);
                    return;
                }

                GrowthTimeText.text = SSLocalization.Format("mainlobby", 601, GetTimeText(GrowthTimer.TotalSeconds));
                
            }
               
        }
    }

    public void SetRoomObj(GrowthRoomSlotContext _slot, int _roomidx)
    {
        // The controller is found by the scene object name "UIObject" only on the first call and
        // kept for later calls.
        if(_uiController == null)
        {
            _uiController = GameObject.Find("UIObject").GetComponent<UIController>();
        }

        RoomIdx = _roomidx;
        SlotData = _slot;

        // A null slot means the room is empty, so the wait view is shown and the hero lookup is
        // skipped.
        if(_slot == null)
        {            
            SetRoomState(GrowthRoomSlotState.None);
            return;
        }

        // The hero is matched by manidx against the lobby hero list; if none matches, HeroData
        // stays null and no model or name is set.
        HeroData = _uiController.GetEnterLobby.heroes.Find(row => row.manidx == SlotData.hero_manidx);
        if (HeroData != null)
        {
            Heroname = TableManagerCS.instance.HeroTable.FindHeroBase(HeroData.idx).heroname;
        }

        SetRoomState(SlotData.state);
    }

    void SetRoomState(GrowthRoomSlotState _state)
    {
        // Exactly one of the three mode objects is active for a given state; the character model
        // is shown for both Growth and Done.
        WaitModeObj.SetActive(_state == GrowthRoomSlotState.None);
        GrowthModeObj.SetActive(_state == GrowthRoomSlotState.Growth);
        CompleteModeObj.SetActive(_state == GrowthRoomSlotState.Done);

        //모델오브젝트 셋팅
        CharacterModelView.gameObject.SetActive(_state != GrowthRoomSlotState.None);

        switch (_state)
        {
            case GrowthRoomSlotState.None:
                // Leaving a room empty drops the model, stops the countdown and removes this
                // room's entry from the shared timer list.
                CharacterModelView.DestroyModel();
                CharacterModelView.bLoad = false;
                bMoveTimer = false;
                GrowthTimer = null;
                ManagerCS.instance.RemoveGrowthRoomTimer(RoomIdx);
                break;
            case GrowthRoomSlotState.Growth:
                // bLoad prevents rebuilding the model when moving from Growth to Done while the
                // model is already shown.
                if (!CharacterModelView.bLoad)
                {
                    if(HeroData != null)
                    {
                        CharacterModelView.MakeSimpleModel(HeroData.idx, HeroData.costidx, HeroData.cosmanidx, null);
                    }                    
                }
                GrowthTimer = ManagerCS.instance.GetGrowthRoomTimer(RoomIdx);
                if (GrowthTimer != null)
                {
                    // The countdown runs only when ManagerCS has a timer for this room index.
                    bMoveTimer = true;
                }
                break;
            case GrowthRoomSlotState.Done:
                if (!CharacterModelView.bLoad)
                {
                    if (HeroData != null)
                    {
                        CharacterModelView.MakeSimpleModel(HeroData.idx, HeroData.costidx, HeroData.cosmanidx, null);
                    }
                }
                GrowthTimer = null;
                break;
        }
    }

    public void SelectEnterRoomBtn()
    {
        // Set to true if at least one hero has grade 6 or more and is not already in any room
        // slot; only then does the enter popup open.
        bool temp = false;

        var heros = _uiController.GetHeroList.heroes;
        for (int i = 0; i < heros.Count; i++)
        {
            if (heros[i].c_grade < GROWTH_MIN_GRADE)
                continue;
            
            if (CheckGrowingHero(heros[i].manidx))
                continue;

            temp = true;
        }
        if (temp)
        {
            PopupManager.instance.MakeGrowthRoomEnterPopup(RoomIdx);
        }
        else
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Get("mainlobby", 613));
        }        
    }

    private bool CheckGrowingHero(long _manidx)
    {        
        // Looks through all rooms' slots in the shared enter result, not just this one, so a hero
        // growing in another room counts as busy.
        var slot = _uiController.GrowthRoom_EnterResult.slots.Find(row => row.hero_manidx == _manidx);
        if (slot == null)
            return false;
        else
            return true;
    }

    public void SelectBoostBtn()
    {
        // A new popup is created from the prefab on each press; Update keeps a reference to it to
        // refresh its cost text.
        BoostPopup = (Instantiate(Resmanager.Load("UI/Popup/New_PopupCheckCost", "prefab")) as GameObject).GetComponent<Popup>();

        CostInfo = TableManagerCS.instance.GrowthRoomTable.GetBoostCost(GrowthTimer.TotalSeconds);
        LimitCountText = string.Empty;
        var limitinfo = ManagerCS.instance.GetActiveLimitInfo(PacketType.GrowthRoom_ForceDoneRequestParameter);
        if(limitinfo != null)
        {
            // When the boost request has an active usage limit, a second line showing the current
            // and maximum counts is added to the popup message.
            LimitCountText = "\n"+SSLocalization.Format("mainlobby",638,limitinfo.cur, limitinfo.max);
        }


        BoostPopup.SetCheckCostPopup(SSLocalization.Format("mainlobby", 605, CostInfo.v1, Heroname, GetTimeText(GrowthTimer.TotalSeconds)) + LimitCountText, Boost, CostInfo.type, CostInfo.v1);
        bOpenBoostPopup = true;
    }

    private void Boost()
    {
        // Checked again on confirm because the timer may have run out while the popup was open.
        if (GrowthTimer.TotalSeconds <= 0)
        {
            PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 607, Heroname));
            return;
        }        

        // No request is sent if the player cannot pay the current boost cost.
        if (!ManagerCS.instance.CheckEnoughCost(CostInfo.type, CostInfo.v1))
            return;
        

        param.Clear();
        param.Add(RoomIdx);
        
        NetworkCS.instance.Connect(PacketType.GrowthRoom_ForceDoneRequestParameter, param, BoostDlg);
    }

    private void BoostDlg(ref string data)
    {
        GrowthRoom_ForceDoneResult = JsonConvert.DeserializeObject<GrowthRoom.GrowthRoom_ForceDoneResultParameter>(data);

        bGrowthRoom_ForceDoneResult = true;
    }
    private void BoostReceive()
    {
        if(bGrowthRoom_ForceDoneResult)
        {
            bGrowthRoom_ForceDoneResult = false;
            if (NetworkCS.CheckNetworkError())
            {
                ManagerCS.instance.UpdateActiveLimitInfo(PacketType.GrowthRoom_ForceDoneRequestParameter, GrowthRoom_ForceDoneResult.limit);

                // The popup compares HeroData's growth with update_hero's growth, so it is built
                // before SetHero stores the updated hero.
                PopupManager.instance.MakeGrowthCompletePopup(HeroData, HeroData.GetHeroGrowth(), GrowthRoom_ForceDoneResult.update_hero.GetHeroGrowth());

                _uiController.SetHero(GrowthRoom_ForceDoneResult.update_hero.manidx, GrowthRoom_ForceDoneResult.update_hero);
                // The shared slot list is replaced so other rooms and the enter check see the
                // server's new state.
                _uiController.GrowthRoom_EnterResult.slots = GrowthRoom_ForceDoneResult.slots;                

                ManagerCS.instance.RemoveGrowthRoomTimer(RoomIdx);

                // This room's slot is found by slotno equal to RoomIdx, and its returned state
                // decides which view is shown.
                SlotData = GrowthRoom_ForceDoneResult.slots.Find(row => row.slotno == RoomIdx);
                SetRoomState(SlotData.state);
            }
        }
    }
    //-------------------------------------------------
    public void SelectCancelBtn()
    {
        PopupManager.instance.MakePopup(PopupType.OKCLR, SSLocalization.Format("mainlobby", 606, Heroname, GameConstraints.GrowthRoom_CancelRefundPercent), Cancel);
    }

    private void Cancel()
    {
        param.Clear();
        param.Add(RoomIdx);

        NetworkCS.instance.Connect(PacketType.GrowthRoom_CancelRequestParameter, param, CancelDlg);
    }

    private void CancelDlg(ref string data)
    {
        GrowthRoom_CancelResult = JsonConvert.DeserializeObject<GrowthRoom.GrowthRoom_CancelResultParameter>(data);

        bGrowthRoom_CancelResult = true;
    }
    private void CancelReceive()
    {
        if (bGrowthRoom_CancelResult)
        {
            bGrowthRoom_CancelResult = false;
            if (NetworkCS.CheckNetworkError())
            {
                PopupManager.instance.MakePopup(PopupType.OK, SSLocalization.Format("mainlobby", 619, Heroname));

                _uiController.GrowthRoom_EnterResult.slots = GrowthRoom_CancelResult.slots;
                ManagerCS.instance.RemoveGrowthRoomTimer(RoomIdx);
                SlotData = GrowthRoom_CancelResult.slots.Find(row => row.slotno == RoomIdx);
                SetRoomState(SlotData.state);
                // Cleared after the state switch because the cancelled hero has left the room.
                HeroData = null;
            }
        }
    }
    //-------------------------------------------------
    public void SelectCompleteBtn()
    {
        param.Clear();
        param.Add(RoomIdx);

        NetworkCS.instance.Connect(PacketType.GrowthRoom_DoneRequestParameter, param, CompleteDlg);
    }

    private void CompleteDlg(ref string data)
    {
        GrowthRoom_DoneResult = JsonConvert.DeserializeObject<GrowthRoom.GrowthRoom_DoneResultParameter>(data);

        bGrowthRoom_DoneResult = true;
    }
    private void CompleteReceive()
    {
        if (bGrowthRoom_DoneResult)
        {
            bGrowthRoom_DoneResult = false;
            if (NetworkCS.CheckNetworkError())
            {
                PopupManager.instance.MakeGrowthCompletePopup(HeroData, HeroData.GetHeroGrowth(), GrowthRoom_DoneResult.update_hero.GetHeroGrowth());

                _uiController.SetHero(GrowthRoom_DoneResult.update_hero.manidx, GrowthRoom_DoneResult.update_hero);
                _uiController.GrowthRoom_EnterResult.slots = GrowthRoom_DoneResult.slots;
                SlotData = GrowthRoom_DoneResult.slots.Find(row => row.slotno == RoomIdx);
                SetRoomState(SlotData.state);
            }
        }
    }
    //-------------------------------------------------
    public void SelectGrowthInfoBtn()
    {
        // Shows the hero's growth values before and after, taken from the slot data sent by the
        // server.
        PopupManager.instance.MakeGrowthInfoPopup(HeroData, SlotData.data.before, SlotData.data.after);
    }

    /// <summary>
    /// Picks the format by the largest nonzero unit and shows that unit with the next smaller one,
    /// e.g. 3725 seconds gives 1 hour and 2 minutes, and 90000 seconds gives 1 day and 1 hour;
    /// under a minute, only seconds are shown.
    /// </summary>
    private string GetTimeText(int _sec)
    {
        timetext = string.Empty;

        ts = new TimeSpan(0, 0, _sec);

        if (ts.Days >= 1)
        {
            timetext = SSLocalization.Format("mainlobby", 597, ts.Days, ts.Hours);
        }
        else if (ts.Hours >= 1)
        {
            timetext = SSLocalization.Format("mainlobby", 598, ts.Hours, ts.Minutes);
        }
        else if (ts.Minutes >= 1)
        {
            timetext = SSLocalization.Format("mainlobby", 599, ts.Minutes, ts.Seconds);
        }
        else
        {
            timetext = SSLocalization.Format("mainlobby", 600, ts.Seconds);
        }
        
        return timetext;
    }
}
