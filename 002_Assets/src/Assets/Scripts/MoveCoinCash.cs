/*
 * Flying coin or cash animation. Builder loads the prefab once, caches it and instantiates a copy.
 * initEffect plays the move clip for the chosen type at playRate, using the R variant when
 * bReserve is set. It then shows the matching child and plays one of five sound clips on it.
 * endOfAnimation spawns the landing effect at the current position and destroys this object.
 */
using UnityEngine;

public class MoveCoinCash : MonoBehaviour
{
    public enum eCoinCashType
    {
        coin,
        cash
    }

    /// <summary>
    /// Shared by all instances and loaded from Resources on the first Builder call.
    /// </summary>
    static private GameObject prefabMoveCoinCash = null;
	// Use this for initialization
	void Start()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
	
    static public MoveCoinCash Builder()
    {
        if (null == prefabMoveCoinCash)
        {
            prefabMoveCoinCash = Resources.Load("MoveCoinCashEffect") as GameObject;
        }

        GameObject moveCoinCash = Instantiate(prefabMoveCoinCash) as GameObject;
        return moveCoinCash.GetComponent<MoveCoinCash>();
    }

    public void initEffect(eCoinCashType type, bool bReserve = false, float playRate = 1)
    {
        Animation soundAni = null;
        if (eCoinCashType.coin == type)
        {
            Animation ani = GetComponent<Animation>();
            if (bReserve)
            {
                ani["Ani_MoveCoinR"].speed = playRate;
                ani.Play("Ani_MoveCoinR");
            }
            else
            {
                ani["Ani_MoveCoin"].speed = playRate;
                ani.Play("Ani_MoveCoin");
            }
            // Both children, Cash and Coin, must exist; only the one matching the type stays
            // active.
            GameObject goCash = transform.FindChild("Cash").gameObject;
            GameObject goCoin = transform.FindChild("Coin").gameObject;

            goCash.SetActive(false);
            goCoin.SetActive(true);

            // The sound clip plays on whichever child was just turned on.
            soundAni = goCoin.GetComponent<Animation>();
        }
        else if (eCoinCashType.cash == type)
        {
            Animation ani = GetComponent<Animation>();
            if (bReserve)
            {
                ani["Ani_MoveCashR"].speed = playRate;
                ani.Play("Ani_MoveCashR");
            }
            else
            {
                ani["Ani_MoveCash"].speed = playRate;
                ani.Play("Ani_MoveCash");
            }
            GameObject goCash = transform.FindChild("Cash").gameObject;
            GameObject goCoin = transform.FindChild("Coin").gameObject;

            goCash.SetActive(true);
            goCoin.SetActive(false);

            soundAni = goCash.GetComponent<Animation>();
        }

        // Range(0, 10) gives 0–9, so % 5 maps two values to each case; for example, 3 and 8 both
        // pick Ani_Coin_4.
        int rand = UnityEngine.Random.Range(0, 10) % 5;
        string soundAnimName = string.Empty;
        switch (rand)
        {
            case 0:
                soundAnimName = "Ani_Coin_1";
                break;
            case 1:
                soundAnimName = "Ani_Coin_2";
                break;
            case 2:
                soundAnimName = "Ani_Coin_3";
                break;
            case 3:
                soundAnimName = "Ani_Coin_4";
                break;
            case 4:
                soundAnimName = "Ani_Coin_5";
                break;
        }
        // playRate scales the sound clip as well as the move clip.
        soundAni[soundAnimName].speed = playRate;
        soundAni.Play(soundAnimName);
    }

    public void endOfAnimation()
    {
        MoveCoinCashEffect.Builder(transform.position);
        Destroy(this.transform.gameObject);
    }
}
