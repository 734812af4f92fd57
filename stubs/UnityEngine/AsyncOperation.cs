// Stand-in for the engine's UnityEngine.AsyncOperation: an operation that is done once its scene load (or other work) has taken effect.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;

        internal AsyncOperation(bool done) { m_Done = done; }

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0.9f; } }
    }
}
