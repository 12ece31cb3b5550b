/// <summary>
/// Shorthand that lets callers name only T for SingletonWithCreate&lt;T,
/// SingletonCreatorDontDestroy&lt;T&gt;&gt;.instance.
/// </summary>
public static class SingletonWithCreate<T> where T : SingletonWithCreate<T, SingletonCreatorDontDestroy<T>>
{
    public static T instance
    {
        get { return SingletonWithCreate<T, SingletonCreatorDontDestroy<T>>.instance; }
    }
}
