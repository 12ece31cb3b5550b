/// <summary>
/// Pairs an integer flag with tag strings; GetLogInfos returns one shared static array, which
/// starts empty.
/// </summary>
public class LogInfo
{
    int flag;
    public string[] tags;

    static LogInfo[] logInfos = new LogInfo[0];

    public LogInfo(int flag, params string[] tags)
    {
        this.flag = flag;
        this.tags = tags;
    }

    public int GetFlag()
    {
        return flag;
    }

    public static LogInfo[] GetLogInfos()
    {
        return logInfos;
    }
}
