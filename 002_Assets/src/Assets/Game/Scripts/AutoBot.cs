/*
 * SetAngel spawns an effect under the given transform and starts Touch. Touch makes up to
 * touchCount automatic touches on the board, one after another, and waits for each touch's board
 * processing to finish before the next.
 */
using System.Collections;
using UnityEngine;

public class AutoBot : MonoBehaviour
{
	public int touchCount = 5;
	public float touchInterval = 0.5f;

	public void SetAngel(Transform trans)
	{
		Factory.Create("Effect/Eff_Items4", trans, Vector3.zero, Quaternion.identity, Vector3.one, true);
		StartCoroutine(Touch());
	}

	IEnumerator Touch()
	{
		Board board = Board.instance;
		GuidePath guide = GetComponent<GuidePath>();

		for (int i = 0; i < touchCount; ++i)
		{
			// Exits only when at least touchInterval has passed and the board is also playing.
			for (float t = 0f; t < touchInterval || !board.IsPlaying(); t += yTime.deltaTime)
			{
				yield return null;
			}

			if (!guide.FindAvailable())
			{
				continue;
			}

			Vector2 xy = guide.GetXY();
			board.Grid.SpawnEffectOnTouchPos((int)xy.x, (int)xy.y, -130, board.poolEffectAngelMark);
			yield return StartCoroutine(board.ProcessNone((int)xy.x, (int)xy.y));
		}
	}
}
