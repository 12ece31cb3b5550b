/// <summary>
/// Holds the bundle version string in a public, writable static field.
/// </summary>
public static class CurrentBundleVersion
{
    public static string version = "1.0.0";
}
