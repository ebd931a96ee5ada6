// Stand-in for the iTween tweening plug-in: one component per tween on the tweened object, advanced on engine time (every ease is linear).
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public partial class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInBack }

    // the game only passes none: a tween runs once
    public enum LoopType { none }

    private enum Kind { Move, Scale, Rotate, Fade }

    private Kind kind;
    private Hashtable args;
    private bool started, done, local;
    private float delay, duration, elapsed;
    // Move: the path walked; Scale and Rotate: from and to.
    private Vector3[] points;
    private float alphaFrom;
    private SpriteRenderer[] renderers;
    private float[] alphas;

    /// <summary>Key, value, key, value... into a Hashtable.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Keys: position or x/y/z, or path (Vector3[] or Transform[]) with movetopath; islocal.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

    /// <summary>Keys: scale or x/y/z (local scale).</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

    /// <summary>Keys: rotation or x/y/z, in Euler degrees; islocal.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

    /// <summary>Sets the sprites' alpha to the "alpha" key at once, then returns it to what it was.</summary>
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }

    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        target.transform.position = PointOnPath(path, percent);
    }

    /// <summary>The point at the given fraction (0..1) of the path's length, along straight segments.</summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        float remaining = Mathf.Clamp01(percent) * PathLength(path);
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Vector3.Distance(path[i - 1], path[i]);
            if (segment > 0 && remaining <= segment)
            {
                return Vector3.Lerp(path[i - 1], path[i], remaining / segment);
            }
            remaining -= segment;
        }
        return path[path.Length - 1];
    }

    private static float PathLength(Vector3[] path)
    {
        float length = 0;
        for (int i = 1; i < path.Length; i++)
        {
            length += Vector3.Distance(path[i - 1], path[i]);
        }
        return length;
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        // Keys are read without regard to case ("easeType" and "easetype" alike).
        var cleaned = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            cleaned[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        // A running tween of the same kind is replaced, unless it was started with the same arguments.
        foreach (var other in target.GetComponents<iTween>())
        {
            if (other.done || other.kind != kind)
            {
                continue;
            }
            if (SameArgs(other.args, cleaned))
            {
                return;
            }
            other.Finish(false);
        }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = cleaned;
        tween.delay = Float(cleaned, "delay", 0f);
        tween.local = cleaned["islocal"] is bool isLocal && isLocal;
        if (tween.delay <= 0)
        {
            tween.Begin();
        }
    }

    private static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in a)
        {
            if (!b.Contains(entry.Key) || !Equals(entry.Value, b[entry.Key]))
            {
                return false;
            }
        }
        return true;
    }

    private static float Float(Hashtable args, string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    /// <summary>The vector under key, else the current value with any x/y/z keys applied.</summary>
    private Vector3 Goal(string key, Vector3 current)
    {
        if (args[key] is Vector3 goal)
        {
            return goal;
        }
        return new Vector3(Float(args, "x", current.x), Float(args, "y", current.y), Float(args, "z", current.z));
    }

    private void Begin()
    {
        started = true;
        Transform t = transform;
        float length;
        switch (kind)
        {
            case Kind.Move:
                Vector3 from = local ? t.localPosition : t.position;
                Vector3[] path = null;
                if (args["path"] is Transform[] transforms)
                {
                    path = Array.ConvertAll(transforms, node => local ? node.localPosition : node.position);
                }
                else if (args["path"] is Vector3[] nodes)
                {
                    path = nodes;
                }
                if (path == null)
                {
                    points = new[] { from, Goal("position", from) };
                }
                else
                {
                    bool moveToPath = !(args["movetopath"] is bool flag) || flag;
                    points = moveToPath && path[0] != from ? Prepend(from, path) : path;
                }
                length = PathLength(points);
                break;
            case Kind.Scale:
                points = new[] { t.localScale, Goal("scale", t.localScale) };
                length = Vector3.Distance(points[0], points[1]);
                break;
            case Kind.Rotate:
                Vector3 angles = local ? t.localEulerAngles : t.eulerAngles;
                Vector3 to = Goal("rotation", angles);
                // Each angle turns the short way round.
                points = new[] { angles, angles + new Vector3(DeltaAngle(angles.x, to.x), DeltaAngle(angles.y, to.y), DeltaAngle(angles.z, to.z)) };
                length = Vector3.Distance(points[0], points[1]);
                break;
            default:
                renderers = GetComponentsInChildren<SpriteRenderer>();
                alphas = Array.ConvertAll(renderers, r => r.color.a);
                alphaFrom = Float(args, "alpha", 0f);
                length = 0;
                for (int i = 0; i < renderers.Length; i++)
                {
                    length = Math.Max(length, Math.Abs(alphas[i] - alphaFrom));
                }
                break;
        }
        duration = args.Contains("speed") ? length / Float(args, "speed", 1f) : Float(args, "time", 1f);
        Apply(0f);
    }

    private static Vector3[] Prepend(Vector3 first, Vector3[] rest)
    {
        var all = new Vector3[rest.Length + 1];
        all[0] = first;
        rest.CopyTo(all, 1);
        return all;
    }

    private static float DeltaAngle(float from, float to)
    {
        float delta = (to - from) % 360f;
        return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
    }

    private void Apply(float p)
    {
        Transform t = transform;
        switch (kind)
        {
            case Kind.Move:
                Vector3 position = PointOnPath(points, p);
                if (local) t.localPosition = position; else t.position = position;
                break;
            case Kind.Scale:
                t.localScale = Vector3.Lerp(points[0], points[1], p);
                break;
            case Kind.Rotate:
                Vector3 angles = Vector3.Lerp(points[0], points[1], p);
                if (local) t.localEulerAngles = angles; else t.eulerAngles = angles;
                break;
            default:
                for (int i = 0; i < renderers.Length; i++)
                {
                    Color color = renderers[i].color;
                    color.a = alphaFrom + (alphas[i] - alphaFrom) * p;
                    renderers[i].color = color;
                }
                break;
        }
    }

    private void Update()
    {
        if (done)
        {
            return;
        }
        if (!started)
        {
            delay -= Time.deltaTime;
            if (delay <= 0)
            {
                Begin();
            }
            return;
        }
        elapsed += Time.deltaTime;
        float p = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        Apply(p);
        if (p < 1f)
        {
            return;
        }
        Finish(true);
    }

    private void Finish(bool complete)
    {
        done = true;
        Destroy(this);
        if (complete)
        {
            Complete();
        }
    }

    /// <summary>
    /// oncomplete: a method name, sent with oncompleteparams to oncompletetarget (default: the tweened
    /// object; any other object has the method called on it directly), or a delegate called with the params.
    /// </summary>
    private void Complete()
    {
        object callback = args["oncomplete"];
        if (callback == null)
        {
            return;
        }
        object param = args["oncompleteparams"];
        if (callback is Delegate action)
        {
            action.DynamicInvoke(action.Method.GetParameters().Length == 0 ? null : new[] { param });
            return;
        }
        object target = args["oncompletetarget"] ?? gameObject;
        string name = callback.ToString();
        if (target is GameObject receiver)
        {
            // A target without such a method is passed over quietly.
            if (param == null) receiver.SendMessage(name, SendMessageOptions.DontRequireReceiver); else receiver.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
            return;
        }
        MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { param });
    }
}
