// Stand-in for NGUI's UIFont: a bitmap font asset.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
