// Stand-in for the engine's standard-assets image effect GrayscaleEffect: a camera component switched on and off; nothing is drawn.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
