// Part of the Unity engine stand-in: Instantiate, which copies an object tree and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object Skip = new object();
        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_gameObject;
            if (src == null)
            {
                // This is a shallow copy: arrays, lists and other reference fields are shared with
                // the original, while Unity copies an asset's serialized data into new ones.
                var copy = (Object)s_memberwiseClone.Invoke(original, null);
                copy.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            Runtime.s_suspendAwake++;
            GameObject root;
            try
            {
                root = CloneTree(src, map, pairs);
                root.name = src.name + "(Clone)";
                Transform rt = root.m_transform, st = src.m_transform;
                if (position.HasValue)
                {
                    rt.SetParent(parent, false);
                    rt.position = position.Value;
                    rt.rotation = rotation ?? Quaternion.identity;
                }
                else if (parent != null && !worldSpace) rt.SetParent(parent, false);
                else
                {
                    rt.localPosition = st.position;
                    rt.localRotation = st.rotation;
                    if (parent != null) { rt.localScale = st.lossyScale; rt.SetParent(parent, true); }
                }
                foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
            }
            finally { Runtime.s_suspendAwake--; }
            Runtime.RefreshActive(root);
            return original is Component c ? (Object)map[c] : root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            if (src.m_transform is RectTransform srt)
            {
                go.m_transform.ConvertToRect();
                var drt = (RectTransform)go.m_transform;
                drt.anchorMin = srt.anchorMin; drt.anchorMax = srt.anchorMax; drt.pivot = srt.pivot;
                drt.sizeDelta = srt.sizeDelta;
                drt.anchoredPosition = srt.anchoredPosition;
            }
            go.m_transform.m_localPosition = src.m_transform.m_localPosition;
            go.m_transform.m_localRotation = src.m_transform.m_localRotation;
            go.m_transform.m_localScale = src.m_transform.m_localScale;
            map[src] = go;
            map[src.m_transform] = go.m_transform;
            foreach (Component sc in src.m_components)
            {
                if (sc is Transform || sc.m_destroyed) continue;
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_gameObject = go;
                go.m_components.Add(c);
                c.OnAdded();
                if (c is Behaviour b) b.enabled = ((Behaviour)sc).enabled;
                if (c is MonoBehaviour mb) Runtime.AddBehaviour(mb, false);
                map[sc] = c;
                pairs.Add(new KeyValuePair<Component, Component>(sc, c));
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                GameObject cc = CloneTree(child.m_gameObject, map, pairs);
                cc.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static bool IsEngineBase(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);

        // Copies what Unity would serialize: public fields of scripts; the engine components' own state.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && !IsEngineBase(t) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // Private script fields marked SerializeField are skipped here as well, while
                    // Unity copies them along with the public ones.
                    if (!engine && !f.IsPublic) continue;
                    object v = CloneValue(f.GetValue(src), f.FieldType, map, engine);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CloneValue(object v, Type declared, Dictionary<Object, Object> map, bool engine)
        {
            if (v == null) return null;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object m)) return m;
                // a renderer's own material is copied, as Unity gives each instance its own
                return engine && o is Material ? (Object)Clone(o, null, false, null, null) : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CloneValue(a.GetValue(i), t.GetElementType(), map, engine);
                    copy.SetValue(e == Skip ? a.GetValue(i) : e, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e = CloneValue(item, t.GetGenericArguments()[0], map, engine);
                    copy.Add(e == Skip ? item : e);
                }
                return copy;
            }
            if (v is Events.UnityEventBase ev)
            {
                // listeners on scripts of the copied tree (a prefab's own wiring) are bound to their copies; a listener
                // with arguments (a lambda) gets a copy of its captured values, pointing at the copied objects
                var copy = (Events.UnityEventBase)Activator.CreateInstance(t);
                // Unity copies only persistent, inspector-set listeners. Here every delegate is
                // weighed: those on copied objects or on closures are rebound to the copies, and
                // those on objects outside the tree or with no target (static methods) are left
                // out.
                foreach (Delegate d in ev.Snapshot())
                {
                    if (d.Target is Object target && map.TryGetValue(target, out Object m2)) copy.Add(Delegate.CreateDelegate(d.GetType(), m2, d.Method));
                    else if (d.Target != null && !(d.Target is Object))
                    {
                        object captured = s_memberwiseClone.Invoke(d.Target, null);
                        foreach (FieldInfo f in captured.GetType().GetFields(Flags))
                            if (f.GetValue(captured) is Object captive && map.TryGetValue(captive, out Object m3)) f.SetValue(captured, m3);
                        copy.Add(Delegate.CreateDelegate(d.GetType(), captured, d.Method));
                    }
                }
                return copy;
            }
            if (engine) return v;
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(Object).Assembly)
            {
                object copy = s_memberwiseClone.Invoke(v, null);
                CopyFields(v, copy, map);
                return copy;
            }
            return Skip;
        }
    }
}
