/*
 * Sets up the growth room screen. On Awake it reads the stored enter result and the shared timer
 * list, starts the ticket timer, and gives each room object its matching slot and a countdown from
 * the slot's remaining seconds. On Start, after one frame, it replaces the shared back button's
 * click handlers with this screen's own handler.
 */
using System.Collections;
using System.Collections.Generic;
using ServerCommon;
using Newtonsoft.Json;
using UnityEngine;
using GrowthRoom = ServerCommon.GrowthRoom;

public class GrowthRoomUI : MonoBehaviour
{
    private UIController _uiController = null;

    private GrowthRoom.GrowthRoom_EnterResultParameter GrowthRoomEnter = null;

    public GrowthRoomObject[] RoomObj;

    private List<CountRef> GrowthTimer = null;

    //----------------------------------------------
    private void Awake()
    {
        _uiController = GameObject.Find("UIObject").GetComponent<UIController>();

        Init();
    }

    private void Start()
    {
        StartCoroutine(SetBackBtn());
    }

    private void Init()
    {
        GrowthRoomEnter = _uiController.GrowthRoom_EnterResult;
        GrowthTimer = ManagerCS.instance.GetGrowthRoomTimerList;     

        _uiController._FinaceObject.SetGrowthTicketTimer(GrowthRoomEnter.ticketcnt, GrowthRoomEnter.remaintimesec);

        for (int i = 0; i < RoomObj.Length; i++)
        {
            // Slot i is matched by slotno, so the RoomObj array order must follow the server's
            // slot numbers starting at 0.
            var slot = GrowthRoomEnter.slots.Find(row => row.slotno == i);
            //성장실에 전투 복귀 시간 셋팅
            ManagerCS.instance.SetGrowthRoomTimer(slot.slotno, slot.remainTimeSec);
            
            RoomObj[i].SetRoomObj(slot, i);
        }

    }

    private void SlotContextRefresh(List<GrowthRoomSlotContext> _slots)
    {
        _uiController.GrowthRoom_EnterResult.slots = _slots;
        // Init runs again on the new slots, resetting every room's timer and view.
        Init();
    }
    
    public void SelectGuideBtn()
    {
        PopupManager.instance.MakeGrowthGuidePopup();
    }

    IEnumerator SetBackBtn()
    {
        // Waiting one frame lets the back button's handlers be replaced only after other
        // components' setup has run.
        yield return null;
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Clear();
        _uiController._FinaceObject.BackBtnObj.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectBackBtn));
    }

    public void SelectBackBtn()
    {
        // Sets the shared flag before PopUI leaves this screen.
        ManagerCS.instance.bOpenContentsPopup = true;
        _uiController.PopUI();
    }

}
