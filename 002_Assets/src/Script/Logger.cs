/*
 * Singleton logger that filters by the bit flags of a LogInfo. The LogInfo overloads test the
 * console bit and route errors to Debug.LogError and other text to Log(string). Assert writes an
 * error for null or false but does not stop execution. Start builds one Flag per tag across all
 * LogInfo entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class Logger : SingletonWithCreate<Logger, SingletonCreatorDontDestroy<Logger>>
{
    public class Flag
    {
        int val;

        public int Get()
        {
            return val;
        }

        public void Set(int val)
        {
            this.val = val;
        }
    }

    public const int LogToConsole = 0x1;
    public const int LogToFile    = 0x2;

    public Dictionary<string, Flag> logByTag = new Dictionary<string, Flag>();

    public static void Log(string msg)
    {
    }

    public static void Assert(object val)
    {
        if (val == null)
        {
            Debug.LogError("Assertion Failed");
        }
    }

    public static void Assert(bool val)
    {
        if (!val)
        {
            Debug.LogError("Assertion Failed");
        }
    }

    public static void Error(LogInfo logInfo, string msg)
    {
        Log(logInfo, msg, true);
    }

    public static void Log(LogInfo logInfo, string msg)
    {
        Log(logInfo, msg, false);
    }

    public static void Log(LogInfo logInfo, string msg, bool error)
    {
        Logger log = Logger.instance;
        if (log.Check(logInfo, LogToConsole))
        {
            if (error)
            {
                Debug.LogError(msg);
            }
            else
            {
                Log(msg);
            }
        }
    }

    bool Check(LogInfo logInfo, int flag)
    {
        if (logInfo == null)
        {
            return true;
        }

        // A null LogInfo passes every check; otherwise the tested bit must be set. A flag of 3
        // passes both LogToConsole (1) and LogToFile (2), while 2 passes only LogToFile.
        return ((logInfo.GetFlag() & flag) != 0);
    }

    void Start()
    {
        ReloadLogInfos();
    }

    public void ReloadLogInfos()
    {
        LogInfo[] logInfos = LogInfo.GetLogInfos();
        foreach (LogInfo info in logInfos)
        {
            foreach (string tag in info.tags)
            {
                // A tag that is already present keeps its existing Flag, so repeated tags and
                // repeated reloads add nothing twice.
                if (!logByTag.ContainsKey(tag))
                {
                    logByTag.Add(tag, new Flag());
                }
            }
        }
    }
}
