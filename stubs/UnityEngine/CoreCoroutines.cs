/*
 * Stands in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds (scaled game
 * time), CustomYieldInstruction (keepWaiting) and AsyncOperation (isDone, progress). The frame
 * loop in Engine.cs resumes a coroutine when what it yielded is done.
 */
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly System.Collections.Generic.List<IEnumerator> m_Stack = new System.Collections.Generic.List<IEnumerator>();
        internal object m_Waiting;
        internal double m_ResumeTime;
        internal int m_ResumeFrame;
        internal bool m_Done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // A derived operation either sets isDone / progress or overrides their getters.
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }

        public virtual float progress { get; internal set; }
    }
}
