/*
 * Drives the king sprite's animation. GameStart shows the default clip, and TileSuccess shows the
 * success clip for tileTime seconds. Update counts remainTime down and switches back to the
 * default clip when it runs out. Clip names come from imgs, indexed by ImageType.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dAnimatedSprite))]
public class KingCharacter : MonoBehaviour {

    private tk2dAnimatedSprite sprite;

    [System.Serializable]
    public class MinMax
    {
        public float min;
        public float max;

        /// <summary>
        /// The float overload of Random.Range can return both min and max.
        /// </summary>
        public float GetVal()
        {
            return Random.Range(min, max);
        }
    }
    private enum ImageType
    {
        Default,
        King_Success,
        Max
    }
    public float tileTime = 0.5f;

    public float remainTime = 0;

    public string curImg = null;

    //눈 관련
    public bool eyeclosed = false;
    public bool eyeclosable = false;
    public MinMax eyeCloseInterval;
    public MinMax eyeCloseDuration;
    public float eyeCloseDoubleRate = 0.1f;
    public float eyeCloseDoubleInterval = 0.1f;
    public GameObject[] eyeclosedObjs;

    /// <summary>
    /// Holds one clip name per ImageType entry; Max only sets the array size.
    /// </summary>
    public string[] imgs = new string[(int)ImageType.Max];
	
	void Awake()
	{
	    sprite = GetComponent<tk2dAnimatedSprite>();
	}

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (remainTime > 0)
        {
            remainTime -= yTime.deltaTime;
            if (remainTime <= 0)
            {
                SetImg(imgs[(int)ImageType.Default]);
            }
        }
	}

    void SetImg(string img)
    {
        // A time of -1 leaves remainTime non-positive, so Update never switches back and the clip
        // stays until the next call.
        SetImg(img, -1);
    }

    void SetImg(string img, float time)
    {
        remainTime = time;

        curImg = img;
        
        sprite.clipId = sprite.anim.GetClipIdByName(img);
        sprite.Play();

        // Recomputed on every switch: only the clip named "idle" allows eye closing.
        eyeclosable = curImg == "idle";
    }

    public void GameStart()
    {
        SetImg(imgs[(int)ImageType.Default]);
    }

    public void TileSuccess()
    {
        SetImg(imgs[(int)ImageType.King_Success], tileTime);
    }
}
