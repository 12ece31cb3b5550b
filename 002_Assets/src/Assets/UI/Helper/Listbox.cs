/*
 * Keeps child items in a list and, on Commit, lines up the active ones spacing apart. Null or
 * inactive items take no slot, so Commit must run again after items are added or toggled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Listbox : MonoBehaviour
{
	public Vector2 spacing = new Vector2(0f, -120f);
	public List<GameObject> listItems = new List<GameObject>();

	public void Clear()
	{
		foreach (GameObject item in listItems)
		{
			if (item != null)
			{
				// The item is detached first because Destroy takes effect later in the frame.
				item.transform.parent = null;
				Destroy(item);
			}
		}
		listItems.Clear();
	}

	public void AddItem(GameObject item)
	{
		Vector3 scale = item.transform.localScale;
		item.transform.parent = transform;
		item.transform.localScale = scale;
		listItems.Add(item);
	}

	public void Commit()
	{
		int index = 0;
		foreach (GameObject item in listItems)
		{
			if (item == null || !item.activeSelf)
			{
				continue;
			}
			Vector3 pos = item.transform.localPosition;
			// With spacing (0, -120), the third active item (index 2) goes to (0, -240), and z
			// stays as it was.
			pos.x = spacing.x * index;
			pos.y = spacing.y * index;
			item.transform.localPosition = pos;
			++index;
		}
	}
}
