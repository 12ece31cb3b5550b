/*
 * Makes an object wander near where it started. A coroutine picks random targets within radius of
 * the start position and moves toward each at moveSpeed; when one is reached it picks another,
 * with no end.
 */
using UnityEngine;
using System.Collections;

public class MoveAround : MonoBehaviour
{
    public float radius = 100.0f;
    public float maxMoveDist = 30.0f;
    public float moveSpeed = 20.0f;

    void Start()
    {
        StartCoroutine(DoMoveAround());
    }

    IEnumerator DoMoveAround()
    {
        Vector3 initPosition = transform.position;
        while (true)
        {
            Vector3 targetPos = GetRandomPos(initPosition);
            
            while (false == MoveTo(targetPos))
            {
                yield return null;
            }
        }
    }

    Vector3 GetRandomPos(Vector3 initPosition)
    {
        Vector3 targetPos = initPosition + (Vector3)(Random.insideUnitCircle * radius);
        Vector3 diff = targetPos - transform.position;
        float mag = diff.magnitude;
        // Caps each leg at maxMoveDist: a target 50 units away with a cap of 30 is pulled in to 30
        // units along the same direction.
        if (mag > maxMoveDist) diff = diff * maxMoveDist / mag;
        return transform.position + diff;
    }

    bool MoveTo(Vector3 targetPos)
    {
        Vector3 diff = (targetPos - transform.position);
        float dist = this.moveSpeed * Time.deltaTime;
        float mag = diff.magnitude;
        
        // When this frame's step would pass the target, the object snaps to it and returns true so
        // the coroutine picks a new target.
        if (dist > mag)
        {
            transform.position = targetPos;
            return true;
        }

        transform.position = transform.position + diff * dist / mag;
        return false;
    }
}
