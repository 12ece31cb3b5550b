/*
 * Removes its game object once a lifetime has elapsed, returning it to its pool when one is set
 * and destroying it otherwise. A zero duration is filled in at Start from the Animation clip, the
 * sprite sheet or the particle system. A tk2d animated sprite instead destroys the object from its
 * completion callback.
 */
using UnityEngine;

public class TimedDestroy : MonoBehaviour {
	public float duration;
	public float elapsed;
	
	void  Start () {
	    elapsed = 0;
		if (duration == 0) {
			if (animation != null) {
				duration = animation.clip.length;
			}
			else {
				SpriteSheet sheet = GetComponent<SpriteSheet>();
				ParticleSystem particle = GetComponent<ParticleSystem>();
				tk2dAnimatedSprite anim = GetComponent<tk2dAnimatedSprite>();
				if (sheet != null) {
					int cells = sheet._uvTieX * sheet._uvTieY; 
					// For example, a 4 by 4 sheet at 8 fps lasts 16 / 8 = 2 seconds.
					duration = cells / sheet._fps;
				} else if (particle != null) {
					duration = particle.duration + particle.startDelay + particle.startLifetime + 1f;
                } else if (anim != null) {
                    anim.animationCompleteDelegate += OnAnimSpriteCompleted;
                }	
			}
	    }
	}   
    
    void OnAnimSpriteCompleted(tk2dAnimatedSprite sprite, int clipId) {
        Destroy(gameObject);
    }
	
	void Update () {
		// A duration still 0, as in the tk2d case, never times out here.
		if (duration > 0) {
			elapsed += yTime.deltaTime;
				if (elapsed >= duration) {
				PoolDestruction poolDestruction = gameObject.GetComponent<PoolDestruction>();
				if (poolDestruction != null && poolDestruction.pool != null) {
					poolDestruction.DestroySelf();
				}
				else {
					Destroy (gameObject);
				}
			}
		}
	}
}
