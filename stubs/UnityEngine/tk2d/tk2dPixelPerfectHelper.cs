// Stand-in for 2D Toolkit's tk2dPixelPerfectHelper: the scene's instance with its scale factors and the perspective scale formula.
using UnityEngine;

public class tk2dPixelPerfectHelper : MonoBehaviour
{
    public static tk2dPixelPerfectHelper inst;

    public bool CameraIsOrtho = true;
    public float scaleK = 1.0f;
    public float scaleD = 0.0f;

    void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        if (inst == this)
        {
            inst = null;
        }
    }

    /// <summary>
    /// A zero screen height counts as 1 here, so the result stays finite. tk2d divides by
    /// Screen.height directly.
    /// </summary>
    public static float CalculateScaleForPerspectiveCamera(float fov, float zdist)
    {
        float height = Screen.height > 0 ? Screen.height : 1.0f;
        return 2.0f * zdist * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) / height;
    }
}
