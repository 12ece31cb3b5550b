/*
 * Moves an effect object along a curved path to target. It then destroys the object after
 * stayDuration, or stops there if stayDuration is negative. A static counter goes up on each Go
 * and down on each destruction, so IsExpEffectEmpty tells callers whether any effects are still in
 * flight.
 */
using System;
using UnityEngine;

public class ExpEffect : MonoBehaviour
{
	public delegate void OnDestroyType();

	public float moveDuration3 = 1f;

	public float stayDuration = 0.3f;

	private float elapsed;

	private bool moving;

	private Vector3 startpos;

	public Vector3 target;

	public Vector3[] path;

	public float curveDistMin = 30f;

	public float curveDistMax = 60f;

	private float rate;

	public bool autoGo = true;

	public ExpEffect.OnDestroyType OnDestroy;

	public int pathnum = 1;

	public bool easeSquare = true;

	private static int effectNum;

	public static void Init()
	{
		effectNum = 0;
	}

	public static bool IsExpEffectEmpty()
	{
		return effectNum == 0;
	}

	private void Start()
	{
		// The path is allocated here, so when autoGo is off, Go must not run before Start.
		path = new Vector3[2 + pathnum];
		if (autoGo)
		{
			Go();
		}
	}

	public void Go()
	{
		elapsed = 0f;
		moving = true;
		effectNum++;
		int lastIndex = pathnum + 1;
		Vector3 direction = (target - base.transform.position).normalized;
		Vector3 side = new Vector3(-direction.y, direction.x, 0f);
		// Randomly picks which side of the straight line the first bend goes to; each later bend
		// switches to the other side.
		side *= ((!(UnityEngine.Random.value > 0.5)) ? 1f : (-1f));
		path[0] = base.transform.position;
		for (int i = 0; i < pathnum; i++)
		{
			Vector3 point = Vector3.Lerp(base.transform.position, target, (i + 1) / (pathnum + 1f));
			point += side * UnityEngine.Random.Range(curveDistMin, curveDistMax);
			path[i + 1] = point;
			path[i + 1].z = path[0].z;
			side *= -1f;
		}
		path[lastIndex] = target;
		path[lastIndex].z = path[0].z;
	}

	private void Update()
	{
		if (!moving)
		{
			return;
		}
		elapsed += yTime.deltaTime;
		rate = Mathf.Clamp01(elapsed / moveDuration3);
		if (easeSquare)
		{
			// Squaring the rate eases in, so at half the duration the object is a quarter of the
			// way along the path.
			rate *= rate;
		}
		iTween.PutOnPath(base.gameObject, path, rate);
		if (stayDuration >= 0f)
		{
			if (elapsed - moveDuration3 > stayDuration)
			{
				effectNum--;
				if (OnDestroy != null)
				{
					OnDestroy();
				}
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else if (elapsed > moveDuration3)
		{
			moving = false;
		}
	}

	public bool IsMoving()
	{
		return moving;
	}
}
