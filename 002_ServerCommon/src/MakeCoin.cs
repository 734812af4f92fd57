/*
 * Declares MakeCoin as a MonoBehaviour with no members.
 */
using UnityEngine;
using ServerCommon;
using ServerCommon.RoomContents.BossRaid;


public class MakeCoin : MonoBehaviour
{
}
