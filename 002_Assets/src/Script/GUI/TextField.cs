/*
 * Copies each assigned text into the first UITextMesh beneath it, inactive ones included, and
 * keeps one static focused field.
 */
using UnityEngine;

public class TextField : MonoBehaviour
{
	public static TextField focused;

	string _text = string.Empty;

	public string text
	{
		get { return _text; }
		set
		{
			// Null becomes empty, so the getter never returns null.
			_text = value ?? string.Empty;
			UITextMesh textMesh = GetComponentInChildren<UITextMesh>(true);
			if (textMesh != null)
			{
				textMesh.text = _text;
				textMesh.Commit();
			}
		}
	}

	public void SetFocused()
	{
		focused = this;
	}
}
