using System;
using System.Collections.Generic;
using ServerCommon;

public partial class NetworkReceive
{
    /// <summary>
    /// The finance a reply carries becomes NetworkCS.FinaceData; isFinaceChange tells the top bar
    /// to show it. A reply without one leaves both alone.
    /// </summary>
    private void SetReceiveFinaceDataToUI(FinanceParameter _finance)
    {
        if (_finance == null)
        {
            return;
        }
        NetworkCS.FinaceData = _finance;
        NetworkCS.ReceivedFinaceTimer = DateTime.Now;
        NetworkCS.isFinaceChange = true;
    }

    /// <summary>
    /// The world-arena honor point a reply carries goes into NetworkCS.ArenaFinaceData.
    /// </summary>
    private void SetReceiveFinaceHonorPointToUI(int _honorPoint)
    {
        if (NetworkCS.ArenaFinaceData == null)
        {
            NetworkCS.ArenaFinaceData = new ServerCommon.WorldArena.WorldArenaFinanceParameter();
        }
        NetworkCS.ArenaFinaceData.worldArenaHonorPoint = _honorPoint;
        NetworkCS.isFinaceChange = true;
    }

    /// <summary>
    /// Missions a reply reports as done are added to NetworkCS.MissionData, which the screens show
    /// and then clear.
    /// </summary>
    private void SetReceiveMissionDataToUI(List<Numeric32> _param)
    {
        if (_param == null)
        {
            return;
        }
        NetworkCS.MissionData.AddRange(_param);
    }
}
