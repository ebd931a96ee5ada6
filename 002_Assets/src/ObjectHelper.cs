/*
 * Destroys a Unity object through Loom's main-thread queue; the null check runs later, when the
 * queued action executes.
 */
using UnityEngine;
using System;

public class ObjectHelper
{
    public ObjectHelper()
    {
    }

    public static void DestroyObject(UnityEngine.Object obj)
    {
        Loom.QueueOnMainThread(() =>
        {
            if (obj != null) UnityEngine.Object.Destroy(obj);
        });
    }
}
