/*
 * Static registry of named events. Each class maps a name to one multicast delegate. AddListener
 * combines handlers into it, RemoveListener subtracts them, and Broadcast calls them synchronously
 * in the order they were added. Every generic type argument list gets its own table, so
 * Messenger<string> and Messenger<int> listeners never see each other's broadcasts.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named events. Each form (no argument, one, three) keeps its own listeners, so a name may be
/// broadcast in more than one form. A broadcast with no listener does nothing.
/// </summary>
public static class Messenger
{
    private static Dictionary<string, Action> eventTable = new Dictionary<string, Action>();

    public static void AddListener(string eventType, Action handler)
    {
        Action listeners;
        // For an unknown name, TryGetValue leaves listeners null, and null plus a handler is just
        // that handler, so the first add needs no special case.
        eventTable.TryGetValue(eventType, out listeners);
        eventTable[eventType] = listeners + handler;
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        Action listeners;
        if (eventTable.TryGetValue(eventType, out listeners))
        {
            // Subtraction removes one matching handler, so a handler added twice must be removed
            // twice. Removing the last handler stores null under the name, which Broadcast skips.
            eventTable[eventType] = listeners - handler;
        }
    }

    public static void Broadcast(string eventType)
    {
        Action listeners;
        if (eventTable.TryGetValue(eventType, out listeners) && listeners != null)
        {
            // Delegates are immutable, so a handler that removes listeners during the call, as
            // BundleLoadItem does, does not stop the rest of this invocation list.
            listeners();
        }
    }
}

/// <summary>
/// One-argument form, used with string paths by the bundle load items.
/// </summary>
public static class Messenger<T>
{
    private static Dictionary<string, Action<T>> eventTable = new Dictionary<string, Action<T>>();

    public static void AddListener(string eventType, Action<T> handler)
    {
        Action<T> listeners;
        eventTable.TryGetValue(eventType, out listeners);
        eventTable[eventType] = listeners + handler;
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        Action<T> listeners;
        if (eventTable.TryGetValue(eventType, out listeners))
        {
            eventTable[eventType] = listeners - handler;
        }
    }

    public static void Broadcast(string eventType, T arg1)
    {
        Action<T> listeners;
        if (eventTable.TryGetValue(eventType, out listeners) && listeners != null)
        {
            listeners(arg1);
        }
    }
}

/// <summary>
/// Three-argument form, with its own table for each combination of types.
/// </summary>
public static class Messenger<T, U, V>
{
    private static Dictionary<string, Action<T, U, V>> eventTable = new Dictionary<string, Action<T, U, V>>();

    public static void AddListener(string eventType, Action<T, U, V> handler)
    {
        Action<T, U, V> listeners;
        eventTable.TryGetValue(eventType, out listeners);
        eventTable[eventType] = listeners + handler;
    }

    public static void RemoveListener(string eventType, Action<T, U, V> handler)
    {
        Action<T, U, V> listeners;
        if (eventTable.TryGetValue(eventType, out listeners))
        {
            eventTable[eventType] = listeners - handler;
        }
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Action<T, U, V> listeners;
        if (eventTable.TryGetValue(eventType, out listeners) && listeners != null)
        {
            listeners(arg1, arg2, arg3);
        }
    }
}
