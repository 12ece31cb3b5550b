/*
 * After Play, fades the sprite's color from "from" to "to" over duration seconds. An elapsed value
 * of -1 marks it idle, and a duration of 0 or less jumps straight to "to".
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour
{
	public Color from = Color.white;
	public Color to = new Color(1f, 1f, 1f, 0f);
	public float duration = 0.3f;

	float elapsed = -1f;

	public void Play()
	{
		elapsed = 0f;
		Apply(0f);
	}

	void Update()
	{
		if (elapsed < 0f)
		{
			return;
		}

		elapsed += yTime.deltaTime;
		float t = duration > 0f ? elapsed / duration : 1f;
		if (t >= 1f)
		{
			elapsed = -1f;
			t = 1f;
		}
		Apply(t);
	}

	void Apply(float t)
	{
		GetComponent<tk2dBaseSprite>().color = Color.Lerp(from, to, t);
	}
}
