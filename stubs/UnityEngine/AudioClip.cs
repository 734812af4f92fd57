// Stand-in for the engine's UnityEngine.AudioClip: a sound asset; no sound is played here.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }
}
