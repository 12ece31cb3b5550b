/*
 * Lazily finds an active T with FindObjectOfType and caches it; if none is found it returns null
 * and searches again on the next access.
 */
using UnityEngine;

public class Singleton<T> : ScriptBase where T : ScriptBase
{
    static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)Object.FindObjectOfType(typeof(T));
            }
            return _instance;
        }
    }
}
