/*
 * Wraps static calls into the activity's Java class through AndroidJavaClass. These cover the
 * device token, phone numbers, messages and links, purchases, error reports and vibration. The
 * Java class handle is created on first use and then reused. Results come back either as return
 * values of the static calls or, for OMGComplete and OMGError, through the two public delegates.
 */
using System;
using UnityEngine;

public class Device : SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>
{
    public delegate void OMGDelegate(string res);

    public OMGDelegate onOMGCompleteEvent;
    public OMGDelegate onOMGErrorEvent;

    public string appUrl = "";
    public string succesed_tradeID;
    public string succesed_orderID;

    AndroidJavaClass activityClass;

    AndroidJavaClass activity
    {
        get { return activityClass ?? (activityClass = new AndroidJavaClass("com.lorlevia.miming.MainActivity")); }
    }

    public string devicetoken
    {
        // Asks the Java side again on every read; the token is not cached here.
        get { return activity.CallStatic<string>("getDeviceToken"); }
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Call9YouLogin()
    {
        activity.CallStatic("login9You");
        // The dialog opens as soon as the Java call returns.
        Dialog.DoModal(UnityHelperStatic.GetDialog<LogInID>());
    }

    void OMGComplete(string res)
    {
        if (onOMGCompleteEvent != null)
        {
            onOMGCompleteEvent(res);
        }
    }

    void OMGError(string res)
    {
        if (onOMGErrorEvent != null)
        {
            onOMGErrorEvent(res);
        }
    }

    public void GetFriendsPhoneNumber(Action<string> callback)
    {
        // The callback runs synchronously, and a null result from Java reaches it as an empty
        // string.
        callback(activity.CallStatic<string>("getFriendsPhoneNumber") ?? string.Empty);
    }

    public string GetPhoneNumber()
    {
        return activity.CallStatic<string>("getPhoneNumber");
    }

    public void UnregisterNotification()
    {
        activity.CallStatic("unregisterNotification");
    }

    public void SendSMS(string msg)
    {
        activity.CallStatic("sendSMS", msg);
    }

    public void SendKakaoLink(string msg, string app)
    {
        activity.CallStatic("sendKakaoLink", msg, app);
    }

    public void SendWeChatLink(string msg)
    {
        activity.CallStatic("sendWeChatLink", msg);
    }

    public void SendWeChatLinkWithImg()
    {
        activity.CallStatic("sendWeChatLinkWithImg");
    }

    public void BuyIAP(string sku, int count, Action<string, string> ok, Action fail)
    {
        string res = activity.CallStatic<string>("buyIAP", sku, count);
        // A null or empty reply counts as failure: fail runs, and the stored IDs keep their
        // earlier values.
        if (string.IsNullOrEmpty(res))
        {
            fail();
            return;
        }
        // The reply is split on ";;". For "a;;b;;c;;d", ok("a", "b") is called and "c" and "d" are
        // stored as the trade and order IDs; any missing field becomes an empty string.
        string[] fields = res.Split(new string[] { ";;" }, StringSplitOptions.None);
        succesed_tradeID = fields.Length > 2 ? fields[2] : "";
        succesed_orderID = fields.Length > 3 ? fields[3] : "";
        ok(fields[0], fields.Length > 1 ? fields[1] : "");
    }

    public void SendPaymentInfo(int price)
    {
        activity.CallStatic("sendPaymentInfo", price);
    }

    public void ReportError(string title, string msg, string tag)
    {
        activity.CallStatic("reportError", title, msg, tag);
    }

    public void Vibrate(int ms)
    {
        activity.CallStatic("vibrate", ms);
    }
}
