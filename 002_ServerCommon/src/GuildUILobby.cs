using UnityEngine;

public class GuildUILobby : MonoBehaviour
{
}
