// Part of the Unity engine stand-in: components (Component, Behaviour, MonoBehaviour) with coroutines and timed invokes.
using System;
using System.Collections;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

        internal override string GetName() => m_gameObject != null ? m_gameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_gameObject != null) m_gameObject.name = value; else base.SetName(value); }

        // called right after the component is attached to its GameObject
        internal virtual void OnAdded() { }
        // called when the component (or its GameObject) is destroyed
        internal virtual void OnRemoved() { }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
    }

    public partial class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_gameObject != null) mb.RefreshState();
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_enabledNotified;

        // Awake / OnEnable / OnDisable as the object's active state and this component's enabled flag change.
        internal void RefreshState()
        {
            if (Runtime.s_suspendAwake > 0 || m_destroyed || m_gameObject == null || !m_gameObject.IsLive) return;
            bool active = m_gameObject.activeInHierarchy;
            if (active && !m_awoken)
            {
                m_awoken = true;
                Messages.Call(this, "Awake");
                if (m_destroyed || !m_gameObject.activeInHierarchy) return;
            }
            bool on = active && enabled;
            if (on && !m_enabledNotified)
            {
                m_enabledNotified = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!on && m_enabledNotified)
            {
                m_enabledNotified = false;
                Messages.Call(this, "OnDisable");
            }
            if (!active) Runtime.StopCoroutines(this, null);
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject == null || !m_gameObject.activeInHierarchy || m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Runtime.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Runtime.StopCoroutines(this, s => s == routine.m_state); }
        public void StopAllCoroutines() => Runtime.StopCoroutines(this, null);

        // ---- invokes ----
        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, -1f);
        /// <summary>
        /// The repeat rate is passed on unchecked here, while Unity's InvokeRepeating throws when
        /// the rate is not larger than 0.00001.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);
    }
}
