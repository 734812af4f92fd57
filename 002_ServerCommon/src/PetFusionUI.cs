using UnityEngine;

public class PetFusionUI : MonoBehaviour
{
}
