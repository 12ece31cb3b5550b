/*
 * Frame time that reads as zero while a Board instance exists and is paused.
 */
using UnityEngine;

public static class yTime
{
    public static float deltaTime
    {
        get { return (Board.instance != null && Board.instance.paused) ? 0 : Time.deltaTime; }
    }
}
