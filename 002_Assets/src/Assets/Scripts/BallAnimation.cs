/*
 * Drives a set of child Animation components and keeps only the selected child active. Each play
 * runs once at a random speed. The end is judged from elapsed time instead of Unity's own playing
 * flag. Build caches the children only once, on first Start, OnEnable or Invalidate.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ball animation.
/// </summary>
public class BallAnimation : MonoBehaviour
{
    List<Animation> anims;
    AnimationState curanimstate;
    float anitime;
    int curani = -1;
    public float speed_min = 0.9f;
    public float speed_max = 1.1f;
    public float rate = 0.3f;

    /// <summary>
    /// Returns early once built, so children added later are never picked up.
    /// </summary>
    void Build()
    {
		if(anims != null)
		{
			return ;
		}
        anims = new List<Animation>();

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            var anim = child.GetComponent<Animation>();
            if (anim != null)
            {
                anim.clip.wrapMode = WrapMode.Default;
                anims.Add(anim);
            }
        }
    }


    void Start()
    {
        Build();
        if (anims.Count != 0)
            PlayAni(0);
    }

    void OnEnable()
    {
        Build();
    }


    public void PlayRandomAni()
    {
        // With rate 0.3, a random index is drawn in 30% of calls, and that draw can still be 0;
        // otherwise the first child plays.
        var p = Random.value < rate ? GetRandomAni() : 0;
        PlayAni(p);
    }

    void PlayAni(int p)
    {
		if(anims == null)
		{
			return ;
		}

		// Out-of-range indexes are ignored and the current state is kept.
		if(anims.Count <= p)
		{
			return ;
		}

        var anim = anims[p];
        
        anim.Stop();
        anim.Play();
        curanimstate = anim[anim.clip.name];

        curanimstate.wrapMode = WrapMode.Once;
        // A speed between 0.9 and 1.1 stretches the play to between about 0.91 and 1.11 times the
        // clip length.
        curanimstate.speed = Random.Range(this.speed_min, this.speed_max);
        anitime = 0;

        // Child objects are toggled only when the index changes.
        if(curani != p)
        {
            curani = p;
            Invalidate();
        }
    }


    bool isPlaying()
    {
        if (curanimstate == null)
            return false;
        // A 1 s clip at speed 0.9 counts as playing until anitime reaches about 1.11 s.
        return anitime < curanimstate.length / curanimstate.speed;
    }

    int GetRandomAni()
    {
		if(anims == null)
		{
			return 0;
		}

        if (anims.Count <= 1)
            return 0;

        return Random.Range(0, anims.Count);
    }

    void Update()
    {
        anitime += Time.deltaTime;
    }



    void Invalidate()
    {
        Build();
        for(int i = 0; i < anims.Count; i++)
        {
            anims[i].gameObject.SetActive(i == curani);
        }
    }

    public bool IsAnimationEnd()
    {
        return !isPlaying();
    }
}
