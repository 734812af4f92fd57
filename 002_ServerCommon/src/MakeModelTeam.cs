using UnityEngine;

public class MakeModelTeam : MonoBehaviour
{
}
