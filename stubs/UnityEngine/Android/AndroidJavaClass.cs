// Stand-in for Unity's AndroidJavaClass: a device class whose static calls are recorded like AndroidJavaObject's.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
