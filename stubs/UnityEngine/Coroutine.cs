// Stand-in for the engine's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // A running coroutine: its routine, what it waits on, and whether it has finished.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal object m_Waiting;        // the last yielded value
        internal int m_YieldFrame;        // frame of the last yield
        internal float m_ResumeTime;      // for WaitForSeconds

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
