/*
 * Drives a character's tk2d sprite animation in reaction to game events. Each event picks a clip
 * name from imgs, indexed by ImageType, and plays it. Tile and fever reactions last tileTime
 * seconds before Update restores the default clip, while the start, clear and over clips stay
 * until replaced. Tile and fever reactions also hide the board's milkEye object for half a second.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(tk2dAnimatedSprite))]
public class Character : MonoBehaviour
{
	[System.Serializable]
	public class MinMax
	{
		public float min;

		public float max;

		public float GetVal()
		{
			return Random.Range(min, max);
		}
	}

	private enum ImageType
	{
		Default = 0,
		Fail = 1,
		Success = 2,
		GameClear = 3,
		GameOver = 4,
		Fever = 5,
		Max = 6
	}

	private tk2dAnimatedSprite sprite;

	public float tileTime = 0.5f;

	public float remainTime;

	/// <summary>
	/// The array is sized by ImageType.Max, so each of the six reactions gets one slot.
	/// </summary>
	public string[] imgs = new string[(int)ImageType.Max];

	public string curImg;

	public bool eyeclosed;

	public bool eyeclosable;

	public MinMax eyeCloseInterval;

	public MinMax eyeCloseDuration;

	public GameObject[] eyeclosedObjs;

	public float eyeCloseDoubleRate = 0.1f;

	public float eyeCloseDoubleInterval = 0.1f;

	private void Awake()
	{
		sprite = GetComponent<tk2dAnimatedSprite>();
	}

	private void Start()
	{
	}

	private void Update()
	{
		// A remainTime of -1, set by the one-argument SetImg, never counts down, so that clip
		// stays on screen.
		if (remainTime > 0f)
		{
			remainTime -= yTime.deltaTime;
			if (remainTime <= 0f)
			{
				SetImg(imgs[(int)ImageType.Default]);
			}
		}
	}

	private void SetImg(string img)
	{
		SetImg(img, -1f);
	}

	private void SetImg(string img, float time)
	{
		remainTime = time;
		curImg = img;
		sprite.clipId = sprite.anim.GetClipIdByName(img);
		sprite.Play();
		// Eye closing is allowed only while the current clip is named idle.
		eyeclosable = (curImg == "idle");
	}

	public void GameStart()
	{
		SetImg(imgs[(int)ImageType.Default]);
	}

	public void TileSuccess()
	{
		SetImg(imgs[(int)ImageType.Success], tileTime);
		StartCoroutine(milkeye());
	}

	public void TileFail()
	{
		SetImg(imgs[(int)ImageType.Fail], tileTime);
		StartCoroutine(milkeye());
	}

	public void Fever()
	{
		SetImg(imgs[(int)ImageType.Fever], tileTime);
		StartCoroutine(milkeye());
	}

	public void GameClear()
	{
		SetImg(imgs[(int)ImageType.GameClear]);
	}

	public void GameOver()
	{
		SetImg(imgs[(int)ImageType.GameOver]);
	}

	private IEnumerator milkeye()
	{
		Board.instance.milkEye.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		Board.instance.milkEye.SetActive(true);
	}

	/// <summary>
	/// Loops forever: it waits a random interval and closes the eyes for a random duration. With
	/// probability eyeCloseDoubleRate it blinks a second time after eyeCloseDoubleInterval.
	/// </summary>
	private IEnumerator RandomEyeClose()
	{
		while (true)
		{
			float interval = eyeCloseInterval.GetVal();
			yield return new WaitForSeconds(interval);
			eyeclosed = true;
			float duration = eyeCloseDuration.GetVal();
			yield return new WaitForSeconds(duration);
			eyeclosed = false;
			if (Random.value < eyeCloseDoubleRate)
			{
				yield return new WaitForSeconds(eyeCloseDoubleInterval);
				eyeclosed = true;
				float secondduration = eyeCloseDuration.GetVal();
				yield return new WaitForSeconds(secondduration);
				eyeclosed = false;
			}
		}
	}
}
