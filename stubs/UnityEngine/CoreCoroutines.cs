/*
 * Stands in for Unity's coroutine types: YieldInstruction, Coroutine, CustomYieldInstruction
 * (keepWaiting) and AsyncOperation (isDone, progress). The frame loop in CoreEngine.cs resumes a
 * coroutine when what it yielded is done.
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
        internal readonly System.Collections.Generic.List<IEnumerator> m_Stack = new System.Collections.Generic.List<IEnumerator>();
        internal object m_Waiting;
        internal int m_ResumeFrame;
        internal bool m_Done;

        internal Coroutine()
        {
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

    // A derived operation sets isDone and progress, or overrides isDone.
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }
}
