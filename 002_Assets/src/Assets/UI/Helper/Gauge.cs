/*
 * Draws a horizontal bar whose fill is the sliced sprite's x scale, set to the initial scale times
 * the rate, plus an optional damage segment shown for a given time just past the fill's end.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSlicedSprite))]
public class Gauge : MonoBehaviour
{
	public GameObject bg;
	public tk2dSlicedSprite damageGauge;
	public float  remainDamageEffectTime;
	public float damageRate;

	tk2dSlicedSprite sprite;
	public float maxWidth;
	
	public float rate;

	void Awake()
	{
		sprite = GetComponent<tk2dSlicedSprite>();
		maxWidth = sprite.scale.x;
	}

	void Start()
	{
		// Sets rate to -1 so the next SetRate with any real rate rescales the sprite.
		rate = -1;
	}

	public void SetRate(float rate)
	{
		if(this.rate == rate)
		{
			return;
		}

		this.rate = rate;
		sprite.scale = new Vector3(maxWidth * this.rate, sprite.scale.y, sprite.scale.z);
	}

	public void SetDamage(float damageRate, float time)
	{
		remainDamageEffectTime = time;
		this.damageRate = damageRate;
	}

	public void Update()
	{
		if(damageGauge != null)
		{
			bool damageGaugeActive;
			if(remainDamageEffectTime > 0f)
			{
				damageGaugeActive = true;
				remainDamageEffectTime -= yTime.deltaTime;
				Vector3  pos = damageGauge.transform.localPosition;
				// Places the damage segment at the current fill's right edge, with a width
				// proportional to damageRate.
				pos.x = sprite.dimensions.x * sprite.scale.x;

				damageGauge.transform.localPosition = pos;

				damageGauge.dimensions = new Vector2(maxWidth * damageRate, damageGauge.dimensions.y);
			}
			else
			{
				damageGaugeActive = false;
			}
			if(damageGaugeActive != damageGauge.renderer.enabled)
			{
				damageGauge.renderer.enabled = damageGaugeActive;
			}
		}
	}
}
