// Stand-in for 2D Toolkit's tk2dButton: Press() does what a tap does: shows the down sprite and sends messageName to targetObject by SendMessage.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    [HideInInspector]
    public GameObject targetObject;
    public string messageName = string.Empty;
    public string buttonDownSprite = string.Empty;
    public string buttonUpSprite = string.Empty;

    public string MessageToSend
    {
        get { return string.IsNullOrEmpty(messageName) ? gameObject.name + "_Pressed" : messageName; }
    }

    public void Press()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        int shown = sprite != null ? sprite.spriteId : 0;
        if (sprite != null && !string.IsNullOrEmpty(buttonDownSprite))
        {
            sprite.SetSprite(buttonDownSprite);
        }
        if (targetObject != null)
        {
            targetObject.SendMessage(MessageToSend, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards(MessageToSend, SendMessageOptions.DontRequireReceiver);
        }
        if (sprite != null)
        {
            if (string.IsNullOrEmpty(buttonUpSprite))
            {
                sprite.spriteId = shown;
            }
            else
            {
                sprite.SetSprite(buttonUpSprite);
            }
        }
    }
}
