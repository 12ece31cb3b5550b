/*
 * Shows a life count as five heart slots and a number label, filling slots by index.
 */
using UnityEngine;

public class LifeBar : ScriptBase
{
	Link<Transform>[] hearts = {
		new Link<Transform>("Heart1"),
		new Link<Transform>("Heart2"),
		new Link<Transform>("Heart3"),
		new Link<Transform>("Heart4"),
		new Link<Transform>("Heart5"),
	};
	Link<UITextMesh> count = new Link<UITextMesh>("Count");

	public void Set(int life)
	{
		for (int i = 0; i < hearts.Length; i++)
		{
			// Heart i gets true only when i < life, so life 3 shows hearts 0 to 2, while life 7
			// shows all five and the label reads 7.
			Show(hearts[i], i < life);
		}
		Get(count).text = life.ToString();
		Get(count).Commit();
	}
}
