// Part of the Unity engine stand-in: calls script messages (Awake, Update, SendMessage targets...) by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

        // the methods of that name on the runtime type and its base types, most derived first
        static MethodInfo[] Find(Type type, string name)
        {
            if (s_cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            found = list.ToArray();
            s_cache[(type, name)] = found;
            return found;
        }

        internal static object Invoke(MonoBehaviour mb, string name, object arg, bool hasArg, out bool found)
        {
            MethodInfo pick = null;
            foreach (MethodInfo m in Find(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasArg && ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (arg == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(arg)) { pick = m; break; }
                }
                else if (ps.Length == 0 && pick == null) { pick = m; if (!hasArg) break; }
            }
            found = pick != null;
            if (pick == null) return null;
            try
            {
                return pick.Invoke(mb, pick.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // calls the message; a message written as a coroutine (returns IEnumerator) is started as one
        internal static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            object r = Invoke(mb, name, arg, hasArg, out bool found);
            // Any message whose method returns an IEnumerator is started as a coroutine here,
            // Awake and Update included, whereas Unity lets only Start and some event messages act
            // as coroutines, not Awake or Update.
            if (r is IEnumerator e && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Runtime.StartCoroutine(mb, e);
            return found;
        }

        internal static void Call(MonoBehaviour mb, string name) => Send(mb, name, null, false);
        internal static void Call(MonoBehaviour mb, string name, object arg) => Send(mb, name, arg, true);
    }
}
