/*
 * Lazy singleton: looks for an existing active T first and builds one with a new C only if none is
 * found. The result is cached in a static field, one for each closed T, C pair.
 */
using UnityEngine;

public class SingletonWithCreate<T, C> : ScriptBase
    where T : ScriptBase
    where C : ICreateDelegator<T>, new()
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
            if (_instance == null)
            {
                _instance = new C().Create();
            }
            return _instance;
        }
    }
}
