/*
 * Shows an integer that rolls from the value on screen to a new one over rollingTime. For example,
 * going from 100 to 200 with rollingTime 0.5 shows 150 after 0.25 seconds. Calling SetNumber
 * during a roll starts the new roll from the value shown, and SetNumberImmediately skips the roll.
 */
using UnityEngine;

public class Numbers : MonoBehaviour
{
	public float rollingTime = 0.5f;

	int number;
	float shown;
	float from;
	float elapsed;
	bool rolling;

	public void SetNumber(int val)
	{
		number = val;
		from = shown;
		elapsed = 0f;
		rolling = from != val;
		if (!rolling)
		{
			SetText(val);
		}
	}

	public void SetNumberImmediately(int val)
	{
		number = val;
		shown = val;
		rolling = false;
		SetText(val);
	}

	void Update()
	{
		if (!rolling)
		{
			return;
		}

		elapsed += Time.deltaTime;
		if (rollingTime <= 0f || elapsed >= rollingTime)
		{
			shown = number;
			rolling = false;
		}
		else
		{
			shown = Mathf.Lerp(from, number, elapsed / rollingTime);
		}
		SetText(Mathf.RoundToInt(shown));
	}

	void SetText(int val)
	{
		UITextMesh textMesh = GetComponentInChildren<UITextMesh>(true);
		textMesh.text = val.ToString();
		textMesh.Commit();
	}
}
