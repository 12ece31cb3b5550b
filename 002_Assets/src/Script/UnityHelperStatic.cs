/*
 * Static helpers for Unity objects. They find children and components by path or name, find loaded
 * objects of a type, set activation after a delay, run random tests and shuffle lists, and save or
 * load textures under Application.persistentDataPath. The lookups that take a path all go through
 * Get, where an empty path means the owner itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class UnityHelperStatic
{
    public static void Get(Component owner, string path, out GameObject go)
    {
        // transform.Find follows a path of child names such as "A/B"; a bare name matches only
        // direct children.
        Transform tr = string.IsNullOrEmpty(path) ? owner.transform : owner.transform.Find(path);
        go = tr == null ? null : tr.gameObject;
    }

    public static void Get<T>(Component owner, string path, out T rt, bool error) where T : Component
    {
        GameObject go;
        Get(owner, path, out go);
        rt = go == null ? null : go.GetComponent<T>();
        if (rt == null && error)
        {
            Debug.LogError(owner.name + ": no " + typeof(T).Name + " at " + path);
        }
    }

    public static T GetChildComponent<T>(this Component owner) where T : Component
    {
        return owner.GetComponentInChildren<T>();
    }

    public static T GetChildComponent<T>(this Component owner, string path) where T : Component
    {
        T rt;
        Get<T>(owner, path, out rt, true);
        return rt;
    }

    public static T[] GetChildComponents<T>(Component owner) where T : Component
    {
        return owner.GetComponentsInChildren<T>(true);
    }

    public static GameObject GetChild(this Component owner, string path)
    {
        GameObject go;
        Get(owner, path, out go);
        return go;
    }

    public static T GetDialog<T>() where T : Component
    {
        T[] dialogs = GetObjectsInScene<T>();
        return dialogs.Length == 0 ? null : dialogs[0];
    }

    public static T[] GetObjectsInScene<T>() where T : Component
    {
        List<T> found = new List<T>();
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as prefabs, so
        // GetDialog's first match need not be a scene object.
        foreach (UnityEngine.Object obj in Resources.FindObjectsOfTypeAll(typeof(T)))
        {
            found.Add((T)obj);
        }
        return found.ToArray();
    }

    public static void ForEach(this Transform parent, Action<Transform> func)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            func(parent.GetChild(i));
        }
    }

    public static Transform FindChildRecursively(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            // The search is depth-first: each child is checked before its own children, and the
            // parent itself is never tested.
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChildRecursively(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static void SetActiveAfter(GameObject go, bool active, float delay)
    {
        // The coroutine runs on Factory.instance, so it stops if that object is disabled or
        // destroyed.
        Factory.instance.StartCoroutine(DoSetActiveAfter(go, active, delay));
    }

    static IEnumerator DoSetActiveAfter(GameObject go, bool active, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A GameObject destroyed during the wait compares equal to null and is skipped.
        if (go != null)
        {
            go.SetActive(active);
        }
    }

    public static bool RandomTest(float rate)
    {
        // A rate of 0.3 gives true on about 30% of calls, and a rate of 0 or less never does.
        return UnityEngine.Random.value < rate;
    }

    public static void Shuffle<T>(List<T> list)
    {
        // A Fisher-Yates shuffle: Range's upper bound is exclusive, so j falls in 0..i, and a list
        // of 0 or 1 items stays unchanged.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static Texture2D ReadTextureFromFile(string filename)
    {
        string path = Path.Combine(Application.persistentDataPath, filename);
        if (!File.Exists(path))
        {
            return null;
        }
        // LoadImage resizes the texture to match the image, so the 2x2 size is only a starting
        // value.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(File.ReadAllBytes(path));
        return tex;
    }

    public static void WriteTextureToFile(Texture2D tex, string filename)
    {
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), tex.EncodeToPNG());
    }
}
