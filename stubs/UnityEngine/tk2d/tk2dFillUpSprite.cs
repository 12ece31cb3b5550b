// Stand-in for the game's 2D Toolkit fill-up sprite: keeps the filled share (Rate, 0 to 1) the game sets; nothing is drawn.
using System;
using UnityEngine;

public class tk2dFillUpSprite : tk2dSprite
{
    [SerializeField]
    float rate = 1.0f;

    public float Rate
    {
        get { return rate; }
        set { rate = float.IsNaN(value) ? 0.0f : Math.Clamp(value, 0.0f, 1.0f); }
    }
}
