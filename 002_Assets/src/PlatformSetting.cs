/*
 * Holds a static, shared choice among three platform values, defaulting to CHINA.
 */
using UnityEngine;
 
// <summary>
// Platformsettinginfo
// </summary>
public class PlatformSetting : MonoBehaviour
{
    public enum PLATFORM
    {
        DALNOTIA,
        KAKAO,
        CHINA,
    }
    public static PLATFORM currentPlatform = PLATFORM.CHINA;
}
