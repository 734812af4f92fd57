using UnityEngine;

public class AwakeningEquipShopUI : MonoBehaviour
{
}
