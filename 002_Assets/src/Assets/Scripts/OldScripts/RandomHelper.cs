/*
 * Rolls a random chance once per interval of accumulated frame time; Update returns true only on a
 * successful roll.
 */
using UnityEngine;

public class RandomHelper
{
	float interval;
	float rate;
	float elapsed;

	public RandomHelper(float interval, float rate)
	{
		this.interval = interval;
		this.rate = rate;
	}

	public bool Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < interval)
		{
			return false;
		}

		// Subtracting keeps the leftover: with interval 1, a 1.3 s frame leaves 0.3, so the next
		// roll comes after 0.7 s more.
		elapsed -= interval;
		return Random.value < rate;
	}
}
