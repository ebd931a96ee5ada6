// Stand-in for the iTween path editor add-on: a named list of path nodes that iTween.GetPath finds by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class iTweenPath : MonoBehaviour
{
    private static readonly List<iTweenPath> enabledPaths = new List<iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    /// <summary>The nodes of the enabled path with that name (case ignored), or null.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        enabledPaths.RemoveAll(path => path == null);
        foreach (var path in enabledPaths)
        {
            if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
            {
                return path.nodes.ToArray();
            }
        }
        Debug.LogWarning("iTweenPath: no enabled path named " + requestedName);
        return null;
    }

    private void OnEnable()
    {
        if (!enabledPaths.Contains(this))
        {
            enabledPaths.Add(this);
        }
    }

    private void OnDisable()
    {
        enabledPaths.Remove(this);
    }
}
