using UnityEngine;

public class LobbyUI : MonoBehaviour
{
}
