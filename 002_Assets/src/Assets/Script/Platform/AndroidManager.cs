/*
 * Forwards a link, a message and a name from Unity to a Java method of the same name on the
 * current Android activity, through a singleton component.
 */
using UnityEngine;
using DalleRix;
using Unibill.Impl;
using AndroidJavaClass = UnityEngine.AndroidJavaClass;
using AndroidJavaObject = UnityEngine.AndroidJavaObject;

public class AndroidManager : Singleton<AndroidManager>
{
    // Use this for initialization
    void Start ()
    {
    }
    
    void AndroidLog(string a)
    {
        Logger.Log(a);
    }

    //Android 이외에는 지원시키지 않는다.
    public void SendKakaoLink(string url, string msg, string name)
    {
        Logger.Log("OnMouseDown");
        // Resolves the current activity through UnityPlayer's static field and calls its Java
        // method; both Java handles are disposed when the block ends.
        using (var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var curActivity = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            curActivity.Call("SendKakaoLink", url, msg, name);
        }
    }
}
