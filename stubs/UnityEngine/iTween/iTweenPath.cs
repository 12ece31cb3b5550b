// Stand-in for iTween's iTweenPath: a named list of nodes, known while enabled, that GetPath/GetPathReversed look up by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    static readonly List<iTweenPath> enabledPaths = new List<iTweenPath>();

    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        enabledPaths.Add(this);
    }

    void OnDisable()
    {
        enabledPaths.Remove(this);
    }

    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath path in enabledPaths)
        {
            if (string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
            {
                return path.nodes.ToArray();
            }
        }
        return null;
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] nodes = GetPath(requestedName);
        if (nodes != null)
        {
            Array.Reverse(nodes);
        }
        return nodes;
    }
}
