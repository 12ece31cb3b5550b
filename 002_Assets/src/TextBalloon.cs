/*
 * Shows a looked-up string at a position, then counts down duration in yTime and hides itself when
 * it reaches zero, so paused time doesn't count.
 */
using UnityEngine;

public class TextBalloon : ScriptBase
{
	Link<UITextMesh> text = new Link<UITextMesh>("Text");

	float remain;

	public void Show(Vector3 pos, string msg, float duration)
	{
		transform.position = pos;
		Get(text).text = STable.GetString(msg);
		Get(text).Commit();
		remain = duration;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		remain = 0f;
		gameObject.SetActive(false);
	}

	void Update()
	{
		// A remain of zero or below means no countdown, so Show with duration 0 stays visible
		// until Hide is called.
		if (remain <= 0f)
		{
			return;
		}

		remain -= yTime.deltaTime;
		if (remain <= 0f)
		{
			Hide();
		}
	}
}
