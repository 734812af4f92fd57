/*
 * Declares MOManager as a MonoBehaviour with no members.
 */
using System.Security.Cryptography;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.RoomContents.BossRaid;

public class MOManager : MonoBehaviour
{
}
