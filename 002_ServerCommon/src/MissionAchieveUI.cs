using UnityEngine;

public class MissionAchieveUI : MonoBehaviour
{
}
