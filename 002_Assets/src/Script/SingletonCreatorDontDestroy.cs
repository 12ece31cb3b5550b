/*
 * Creates a new GameObject named after T with a T attached, marks it to survive scene loads, and
 * returns that T.
 */
using UnityEngine;

public class SingletonCreatorDontDestroy<T> : ICreateDelegator<T> where T : Component
{
    public T Create()
    {
        GameObject go = new GameObject(typeof(T).Name, new[] { typeof(T) });
        Object.DontDestroyOnLoad(go);
        return go.GetComponent<T>();
    }
}
