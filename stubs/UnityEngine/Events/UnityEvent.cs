// Part of the Unity engine stand-in: callbacks (UnityAction, UnityEvent and its generic forms).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract partial class UnityEventBase
    {
        internal readonly List<Delegate> m_listeners = new List<Delegate>();

        internal void Add(Delegate d) { if (d != null) m_listeners.Add(d); }
        internal Delegate[] Snapshot() => m_listeners.ToArray();
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        // the game adds no listener to these in code, so none is called
        public void Invoke(T0 arg0) { }
    }
}
