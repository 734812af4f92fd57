using System.Security.Cryptography;
using UnityEngine;
using ServerCommon;
using ServerCommon.DataTables;
using ServerCommon.Enums;
using ServerCommon.CryptoAllEnum;
using ServerCommon.RoomContents.BossRaid;

public class MOManager : MonoBehaviour
{
}
