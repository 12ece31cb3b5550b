// Stand-in for the OMG sign-in SDK behind the device's "loginOMG" call: signs in this device's one local user and answers the game's Device object as the native side would.
namespace UnityEngine
{
    public static class OMGSignIn
    {
        internal static void Answer(string methodName)
        {
            if (methodName != "loginOMG")
            {
                return;
            }
            GameObject device = GameObject.Find("Device");
            if (device != null)
            {
                device.SendMessage("OMGComplete", SystemInfo.deviceUniqueIdentifier + ";;omg-" + SystemInfo.deviceUniqueIdentifier + ";;;;");
            }
        }
    }
}
