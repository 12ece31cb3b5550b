/*
 * Start runs as a coroutine that checks once per frame whether every particle system on the object
 * and its children has stopped, then destroys the object; the list of systems is gathered only
 * once.
 */
using UnityEngine;
using System.Collections;

public class TimedDestroy2 : MonoBehaviour {
    ParticleSystem[] particles;

    IEnumerator  Start () {
        particles = GetComponentsInChildren<ParticleSystem>();
        while (true) {
            bool allEnd = true;
            foreach(ParticleSystem p in particles) {
                if (p.isPlaying) {
                    allEnd = false;
                }
            }
            if (allEnd) {
                break;
            }
            yield return null;
        }
        Destroy (gameObject);
	}   
}
