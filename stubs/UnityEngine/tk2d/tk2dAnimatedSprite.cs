// Stand-in for 2D Toolkit's tk2dAnimatedSprite: a clip plays for clipTime seconds of simulated time, then completes and calls the delegate.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

    public tk2dSpriteAnimation anim = tk2dSpriteAnimation.Default;
    public int clipId;
    /// <summary>
    /// Every clip lasts this long and ends once. In 2D Toolkit, length comes from the clip's frames
    /// and fps, and looping clips repeat.
    /// </summary>
    public float clipTime = 0.5f;
    public AnimationCompleteDelegate animationCompleteDelegate;

    bool playing;
    float clipElapsed;

    public bool Playing
    {
        get { return playing; }
    }

    public string CurrentClipName
    {
        get { return anim.GetClipName(clipId); }
    }

    public void Play()
    {
        Play(clipId);
    }

    public void Play(string name)
    {
        Play(anim.GetClipIdByName(name));
    }

    public void Play(int id)
    {
        clipId = id;
        clipElapsed = 0.0f;
        playing = true;
    }

    public void Stop()
    {
        playing = false;
    }

    public bool IsPlaying(string name)
    {
        return playing && CurrentClipName == name;
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        clipElapsed += Time.deltaTime;
        if (clipElapsed >= clipTime)
        {
            playing = false;
            if (animationCompleteDelegate != null)
            {
                animationCompleteDelegate(this, clipId);
            }
        }
    }
}
