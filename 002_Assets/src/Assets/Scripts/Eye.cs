/*
 * Moves an eye in local space toward the direction of a world point, at most 5 units from its rest
 * position, then holds it there and brings it back.
 */
using UnityEngine;

public class Eye : MonoBehaviour
{
    float radius = 5;
    bool looking;
    Vector3 centerPos;
    Vector3 startPos;
    Vector3 targetPos;

    float elapsed;

    float duration_start;
    float duration_looking;
    float duration_return;
	// Use this for initialization
	void Start () {
        // The rest position is captured once; LookAt and the return phase aim back to it.
        centerPos = transform.localPosition;
	}

    public bool Looking
    {
        get {
            return looking;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (!looking)
            return;

        elapsed += Time.deltaTime;

        // Phases: with durations 0.1, 1.0 and 0.2, the eye moves out until 0.1 s, holds until 1.1
        // s, returns until 1.3 s, and then stops looking.
        var remain = elapsed;


        if (remain < duration_start)
        {
            var rate = elapsed / duration_start;
            transform.localPosition = Vector3.Lerp(startPos, targetPos, rate);
            return;
        }

        remain -= duration_start;

        if(remain < duration_looking)
        {
            transform.localPosition = targetPos;
            return;
        }

        remain -= duration_looking;

        if(remain < duration_return)
        {
            var rate = remain / duration_return;
            transform.localPosition = Vector3.Lerp(targetPos, centerPos, rate);
            return;
        }

        transform.localPosition = centerPos;
        looking = false;
	}

    public void LookAt(Vector3 pos , float duration_start , float duration_looking , float duration_return)
    {
        looking = true;

        // The direction is measured from the parent; a point exactly at the parent normalizes to
        // zero, so the target is the rest position.
        var dir = (pos - transform.parent.position).normalized;

        startPos = transform.localPosition;
        targetPos = dir * radius + centerPos;
        // Only x and y change; the eye keeps its depth.
        targetPos.z = startPos.z;

        this.duration_start = duration_start;
        this.duration_looking = duration_looking;
        this.duration_return = duration_return;
        elapsed = 0;
    }
}
