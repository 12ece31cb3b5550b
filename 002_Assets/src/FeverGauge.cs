/*
 * Collects the gauge's segment sprites into one list, ordered Top 0 to 29, Right 0 to 29, then
 * Bottom and Left counting down from 30 to 0. This gives a single sequence running around the
 * frame. Children that are not found are skipped. SetRate then shows a leading fraction of that
 * sequence and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class FeverGauge : ScriptBase
{
    List<tk2dAnimatedSprite> sprites = new List<tk2dAnimatedSprite>();


    void Start()
    {
        for (int i = 0; i < 30; i++)
        {
            string path = string.Format("Top/{0}", i);
            tk2dAnimatedSprite sprite = Get<tk2dAnimatedSprite>(path);
            if (sprite != null)
                sprites.Add(sprite);
        }
        for (int i = 0; i < 30; i++)
        {
            string path = string.Format("Right/{0}", i);
            tk2dAnimatedSprite sprite = Get<tk2dAnimatedSprite>(path);
            if (sprite != null)
                sprites.Add(sprite);
        }
        // Bottom and Left are read in reverse, and index 30 is included, so the sequence keeps
        // running around the frame instead of jumping back.
        for (int i = 30; i >= 0; i--)
        {
            string path = string.Format("Bottom/{0}", i);
            tk2dAnimatedSprite sprite = Get<tk2dAnimatedSprite>(path);
            if (sprite != null)
                sprites.Add(sprite);
        }
        for (int i = 30; i >= 0; i--)
        {
            string path = string.Format("Left/{0}", i);
            tk2dAnimatedSprite sprite = Get<tk2dAnimatedSprite>(path);
            if (sprite != null)
                sprites.Add(sprite);
        }
    }
	
	void Update() {

	}

    public void SetRate(float rate)
    {
        // The cast truncates the value. For example, 120 sprites at rate 0.5 gives 60, so sprites
        // 0 to 59 are shown; a rate of 1 shows all and a rate of 0 hides all.
        int index = (int)(sprites.Count * rate);
        for (int i = 0; i < sprites.Count; i++)
        {
            sprites[i].gameObject.SetActive( i < index );
        }
    }

}
