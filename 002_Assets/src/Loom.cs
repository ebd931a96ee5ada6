using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on a worker thread and hands actions back to the main thread, where the runner made by
/// Initialize runs them in its next Update.
/// </summary>
public class Loom : MonoBehaviour
{
    private static Loom current = null;
    private static List<Action> actions = new List<Action>();
    private List<Action> currentActions = new List<Action>();

    /// <summary>
    /// Creates the runner once; it survives scene loads.
    /// </summary>
    public static void Initialize()
    {
        if (current == null)
        {
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            current = go.AddComponent<Loom>();
        }
    }

    public static void RunAsync(Action action)
    {
        ThreadPool.QueueUserWorkItem(state =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // An exception on the worker is logged like one on the main thread.
                QueueOnMainThread(() => Debug.LogException(e));
            }
        });
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (actions)
        {
            actions.Add(action);
        }
    }

    void Update()
    {
        // Actions queued while these run wait for the next frame.
        lock (actions)
        {
            currentActions.Clear();
            currentActions.AddRange(actions);
            actions.Clear();
        }
        foreach (Action action in currentActions)
        {
            action();
        }
    }
}
