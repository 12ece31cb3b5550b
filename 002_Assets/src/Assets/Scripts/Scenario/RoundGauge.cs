/*
 * Shows a rate clamped to 0..1 by turning the Fill child; for example, 0.25 gives a -90 degree
 * turn about z.
 */
using UnityEngine;

public class RoundGauge : ScriptBase
{
	Link<Transform> fill = new Link<Transform>("Fill");

	float rate;

	public float Rate
	{
		get { return rate; }
		set
		{
			rate = Mathf.Clamp01(value);
			Get(fill).localRotation = Quaternion.Euler(0f, 0f, -360f * rate);
		}
	}
}
