/*
 * One-shot landing effect: Builder instantiates the cached Eff_Coin prefab at a world position,
 * and each copy destroys itself after 1.1 seconds of Time.deltaTime.
 */
using UnityEngine;

public class MoveCoinCashEffect : MonoBehaviour
{
	static private GameObject prefabEffect = null;
	
	float timeToLive = 1.1f;
	private void Start()
	{

	}
	
	private void Update()
	{
		timeToLive -= Time.deltaTime;
		if(0 > timeToLive)
			Destroy(this.transform.gameObject);
	}
	
	static public void Builder(Vector3 worldPos)
	{
		if(null == prefabEffect)
        {
            prefabEffect = Resources.Load("Eff_Coin") as GameObject;
        }

        GameObject effect = Instantiate(prefabEffect) as GameObject;
        effect.transform.position = worldPos;
	}
}
