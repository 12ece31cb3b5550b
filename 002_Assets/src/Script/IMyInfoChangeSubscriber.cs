/// <summary>
/// Declares a single parameterless callback, OnMyInfoChanged, for implementers to define.
/// </summary>
public interface IMyInfoChangeSubscriber
{
    void OnMyInfoChanged();
}
