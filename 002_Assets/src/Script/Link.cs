/*
 * Caches the component of type T that UnityHelperStatic.Get finds at a path under an owner, so
 * repeated Access calls reuse it.
 */
using UnityEngine;

public class Link<T> where T : Component
{
    string path;
    Component owner;
    T target;

    public Link(string path)
    {
        this.path = path;
    }

    public T Access(Component owner)
    {
        // The lookup runs again for a different owner or while the cached target is null.
        if (this.owner != owner || target == null)
        {
            this.owner = owner;
            UnityHelperStatic.Get<T>(owner, path, out target, true);
        }
        return target;
    }

    /// <summary>
    /// Check always looks up afresh, passing false where Access passes true, and leaves the cache
    /// untouched.
    /// </summary>
    public bool Check(Component owner)
    {
        T found;
        UnityHelperStatic.Get<T>(owner, path, out found, false);
        return found != null;
    }
}
