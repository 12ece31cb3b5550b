// Stand-in for 2D Toolkit's tk2dSlicedSprite: a sprite that also keeps its dimensions; nothing is drawn.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField]
    Vector2 _dimensions = new Vector2(50.0f, 50.0f);

    public Vector2 dimensions
    {
        get { return _dimensions; }
        set { _dimensions = value; }
    }
}
