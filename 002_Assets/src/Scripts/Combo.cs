/*
 * Pops up a combo count from 0 to 99 at a position for displayTime seconds. It uses one digit
 * sprite below 10 and two digit sprites otherwise, and it maps fail counts to vibration lengths.
 */
using UnityEngine;

public class Combo : MonoBehaviour
{
	public tk2dSprite num_0;

	public tk2dSprite num10;

	public tk2dSprite num01;

	public float displayTime = 1f;

	public float remainTime;

	public int[] vibrateDurationInMs = { 0, 100, 200, 300 };

	public float bigFontStandard = 11f;

	public float bigFontRate = 1.5f;

	private int[] spriteids = new int[10];

	public string sprite_prefix = "D_Num_Style04_";

	private void Start()
	{
		// Caches the sprite ids for digits 0 to 9 by name, so Show can index spriteids by digit.
		for (int i = 0; i < 10; i++)
		{
			spriteids[i] = num_0.GetSpriteIdByName(sprite_prefix + i);
		}
	}

	private void Update()
	{
		// Because remainTime starts at 0, an active object hides itself on its first Update until
		// Show is called.
		if (remainTime >= 0f)
		{
			remainTime -= yTime.deltaTime;
			if (remainTime <= 0f)
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	public void Show(Vector3 pos, int num)
	{
		base.gameObject.SetActive(true);
		num = Mathf.Clamp(num, 0, 99);
		base.transform.position = pos;
		remainTime = displayTime;
		if (num < 10)
		{
			num10.gameObject.SetActive(false);
			num01.gameObject.SetActive(false);
			num_0.gameObject.SetActive(true);
			num_0.spriteId = spriteids[num];
			if (num >= bigFontStandard)
			{
				num_0.scale = new Vector3(bigFontRate, bigFontRate, bigFontRate);
			}
			else
			{
				num_0.scale = new Vector3(1f, 1f, 1f);
			}
		}
		else
		{
			num_0.gameObject.SetActive(false);
			num10.gameObject.SetActive(true);
			num01.gameObject.SetActive(true);
			// For example, 37 sets num10 to digit 3 and num01 to digit 7.
			num10.spriteId = spriteids[num / 10];
			num01.spriteId = spriteids[num % 10];
			if (num >= bigFontStandard)
			{
				num10.scale = new Vector3(bigFontRate, bigFontRate, bigFontRate);
				num01.scale = new Vector3(bigFontRate, bigFontRate, bigFontRate);
			}
			else
			{
				num10.scale = new Vector3(1f, 1f, 1f);
				num01.scale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	public int GetVibrateDurationInMs(int failCount)
	{
		if (vibrateDurationInMs.Length == 0)
		{
			return 0;
		}
		// Fail counts past the end of the table reuse its last entry, so with the default table a
		// failCount of 5 gives 300 ms.
		return vibrateDurationInMs[Mathf.Min(failCount, vibrateDurationInMs.Length - 1)];
	}
}
