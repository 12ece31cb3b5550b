/*
 * Each frame places Thumb along one axis: rate 0.5 with length 300 puts it at y -150 when
 * vertical, or at x 150 when horizontal.
 */
using UnityEngine;

public class ScrollBar : ScriptBase
{
	public bool vertical = true;
	public float length = 300f;
	public float rate;

	Link<Transform> thumb = new Link<Transform>("Thumb");

	void Update()
	{
		Transform t = Get(thumb);
		Vector3 pos = t.localPosition;
		float offset = Mathf.Clamp01(rate) * length;
		if (vertical)
		{
			pos.y = -offset;
		}
		else
		{
			pos.x = offset;
		}
		t.localPosition = pos;
	}
}
