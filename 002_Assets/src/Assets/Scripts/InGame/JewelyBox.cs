/*
 * Coin collector: EatCoin credits a coin's value to the board, plays the CoinEat clip and destroys
 * the coin object. instance finds the scene object on first access and caches it.
 */
using UnityEngine;

public class JewelyBox : MonoBehaviour
{
	tk2dAnimatedSprite spriteAnim;
    static private JewelyBox s_instance = null;
    static public JewelyBox instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(JewelyBox)) as JewelyBox;

                if (null == s_instance)
                {
                    Logger.Log("Fail to get JewelyBox Instance");
                }
            }

            return s_instance;
        }
    }

	// Use this for initialization
	void Start () 
	{
        // Clearing the cache makes the next access to instance run FindObjectOfType again.
        s_instance = null;
        spriteAnim = GetComponent<tk2dAnimatedSprite>();

	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    #region "Event"

    public void EatCoin(Coin coin)
    {
        Board.instance.AddCoin(coin.coinValue);
        PlayEatAnimation();
        
        Destroy(coin.gameObject);
    }

    public void PlayEatAnimation()
    {
        spriteAnim.Play("CoinEat");
    }

    #endregion
}
