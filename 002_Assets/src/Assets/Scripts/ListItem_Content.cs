/*
 * Puts the text into the first UITextMesh below this object, inactive ones included, and commits
 * it.
 */
using UnityEngine;

public class ListItem_Content : MonoBehaviour
{
	public void contentSet(string content)
	{
		UITextMesh text = GetComponentInChildren<UITextMesh>(true);
		text.text = content;
		text.Commit();
	}
}
