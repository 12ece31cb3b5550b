// Stand-in for 2D Toolkit's tk2dCamera: only the instance in the scene (inst); nothing is rendered.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public static tk2dCamera inst;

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
}
