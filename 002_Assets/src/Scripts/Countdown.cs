/*
 * Steps through a sequence of objects, showing each one for its own time, and pauses while any
 * modal dialog is open. Reset shows the first element. Moving past the last element hides them all
 * and makes IsDone return true.
 */
using System.Collections;
using UnityEngine;

public class Countdown : MonoBehaviour
{
	[System.Serializable]
	public class Elem
	{
		public GameObject obj;

		public float time = 1f;
	}

	public Elem[] elems;

	public int curIndex;

	public float elapsed;

	public GameObject NoticeStage01;

	private void Start()
	{
		foreach (Elem elem in elems)
		{
			if (elem.obj != null)
			{
				elem.obj.SetActive(false);
			}
		}
	}

	public void Reset()
	{
		elapsed = 0;
		SetCurImg(0);
	}

	private void Update()
	{
		if (curIndex >= elems.Length)
		{
			return;
		}
		if (Dialog.IsDialogOn())
		{
			return;
		}
		elapsed += yTime.deltaTime;
		Elem elem = elems[curIndex];
		if (elem.time <= elapsed)
		{
			SetCurImg(curIndex + 1);
			// Subtracting instead of zeroing keeps the overshoot, so frame timing errors don't
			// build up across steps. At most one step happens per frame.
			elapsed -= elem.time;
		}
	}

	private void SetCurImg(int idx)
	{
		int i = 0;
		foreach (Elem elem in elems)
		{
			if (elem.obj != null)
			{
				bool isCurrent = i == idx;
				elem.obj.SetActive(isCurrent);
				Animation anim = elem.obj.GetComponent<Animation>();
				if (anim != null)
				{
					if (isCurrent)
					{
						anim.Play();
					}
					else
					{
						anim.Stop();
					}
				}
			}
			i++;
		}
		curIndex = idx;
	}

	public bool IsDone()
	{
		return curIndex >= elems.Length;
	}

	private IEnumerator tileNoticeStage1()
	{
		NoticeStage01.SetActive(true);
		yield return new WaitForSeconds(4f);
		NoticeStage01.SetActive(false);
	}
}
