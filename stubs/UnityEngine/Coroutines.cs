// Part of the Unity engine stand-in: what a coroutine may yield (YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation...).
using System.Collections;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    // Resumes the coroutine once keepWaiting turns false (checked once a frame).
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Handle of a running coroutine; yielding it waits until that coroutine ends.
    public sealed partial class Coroutine : YieldInstruction
    {
        internal CoroutineState m_state;
        internal Coroutine(CoroutineState state) { m_state = state; }
    }

    // An operation that finishes later (scene loads here; web requests extend it). Coroutines wait while isDone is false.
    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        bool m_allowSceneActivation = true;

        public virtual bool isDone => m_isDone;
        public virtual bool allowSceneActivation { get => m_allowSceneActivation; set => m_allowSceneActivation = value; }

        // marks the operation finished
        protected internal void SetDone() => m_isDone = true;
    }
}
