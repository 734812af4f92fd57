// Stand-in for the publisher's C2SModule SDK: the object through which its answers reach the game, one frame after the call.
using System.Collections;
using UnityEngine;

namespace C2SModule
{
    public class CallbackReceiver : MonoBehaviour
    {
        internal IEnumerator DispatchNextFrame()
        {
            yield return null;
            Module.Dispatch();
        }
    }
}
