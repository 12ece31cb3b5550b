/*
 * coinValue is level + 1, so level 2 gives 3. When OnBallDestroyed arrives, the coin goes to
 * JewelyBox.EatCoin, or destroys itself if no JewelyBox exists.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
	public int coinValue = 1;

	public void SetLevel(int level)
	{
		coinValue = level + 1;
	}

	void OnBallDestroyed(Point pt)
	{
		JewelyBox box = JewelyBox.instance;
		if (box != null)
		{
			box.EatCoin(this);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
