using UnityEngine;

public class PostBoxUI : MonoBehaviour
{
}
