/// <summary>
/// Holds a name set at construction in a public, writable field.
/// </summary>
public class State
{
    public string name;

    public State(string name)
    {
        this.name = name;
    }
}
