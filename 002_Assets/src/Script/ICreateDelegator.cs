/// <summary>
/// Factory with one method that builds a T; SingletonWithCreate makes a C and calls it when no
/// instance is found.
/// </summary>
public interface ICreateDelegator<T>
{
    T Create();
}
