using UnityEngine;
using ServerCommon.RealTimeArena;

/// <summary>
/// The result panel of a real-time arena match: it takes the server's final notification and
/// picks out the player's own row and the opponent's by user id.
/// </summary>
public class RealTimeArenaResult : MonoBehaviour
{
    private CombatResultNotification ResultNotification;
    private RealTimeArenaUserResultInfo MyResult;
    private RealTimeArenaUserResultInfo EnemyResult;

    public void SetInfo(CombatResultNotification _ResultNotification, RealTimeArenaManager.RTA_PlayerBasicInfo _PlayerBasicInfo)
    {
        ResultNotification = _ResultNotification;
        MyResult = null;
        EnemyResult = null;

        if (ResultNotification == null)
            return;

        for (int i = 0; i < ResultNotification.userResultList.Count; i++)
        {
            RealTimeArenaUserResultInfo info = ResultNotification.userResultList[i];
            if (_PlayerBasicInfo.MyUserEqual(info.userInfo))
                MyResult = info;
            else if (_PlayerBasicInfo.EnemyUserEqual(info.userInfo))
                EnemyResult = info;
        }
    }
}
