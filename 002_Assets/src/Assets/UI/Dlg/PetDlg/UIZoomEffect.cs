/*
 * Scales its transform between the scale it had at Awake and that scale times zoomOutScale, either
 * at once or through a coroutine. Each Zoom stops any zoom already running, so a zoom-in that is
 * interrupted never calls its onZoomIn.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIZoomEffect : MonoBehaviour
{
	public bool zoomIn = true;
	public float zoomInDuration = 0.5f;
	public float zoomOutDuration = 0.5f;
	public float zoomOutScale = 0.7f;

	Vector3 zoomInScale;

	void Awake()
	{
		zoomInScale = transform.localScale;
	}

	public void Zoom(bool zoomin, bool immediately, Action onZoomIn, Action onZoomOut)
	{
		StopAllCoroutines();
		zoomIn = zoomin;

		Vector3 target = zoomin ? zoomInScale : zoomInScale * zoomOutScale;
		// onZoomOut runs before shrinking starts, while onZoomIn runs only when growing ends.
		if (!zoomin && onZoomOut != null)
		{
			onZoomOut();
		}
		Action done = zoomin ? onZoomIn : null;

		if (immediately)
		{
			transform.localScale = target;
			if (done != null)
			{
				done();
			}
			return;
		}
		StartCoroutine(DoZoom(target, zoomin ? zoomInDuration : zoomOutDuration, done));
	}

	IEnumerator DoZoom(Vector3 target, float duration, Action done)
	{
		Vector3 start = transform.localScale;
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			transform.localScale = Vector3.Lerp(start, target, t / duration);
			yield return null;
		}
		transform.localScale = target;
		if (done != null)
		{
			done();
		}
	}
}
