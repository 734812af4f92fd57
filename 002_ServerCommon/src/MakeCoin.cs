using UnityEngine;
using ServerCommon;
using ServerCommon.RoomContents.BossRaid;

using CSBossRaidSkillEffectInfoListIterator =
ServerCommon.LinkListIterator<ServerCommon.DataTables.BossRaidBaseTable.BossRaidSkillEffectInfo>;

public class MakeCoin : MonoBehaviour
{
}
