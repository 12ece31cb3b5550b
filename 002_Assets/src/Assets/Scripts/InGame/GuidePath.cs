/*
 * Shows a hint effect on a board cell where a move can succeed, once the player has been idle for
 * a while during play. Start sets the first countdown and creates the pool the hint effect comes
 * from. While Board reports play, Update counts down with yTime.deltaTime. When the countdown runs
 * out, it searches through FindAvailable if the balls list is empty, and otherwise redraws the
 * last hint. ResetTimer, called from outside, restarts the countdown and both speech timers and
 * removes the shown effect. The chosen cell is kept in ix/iy and exposed through GetXY.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuidePath : MonoBehaviour
{
	public float guideDelay = 5.0f;
	/// <summary>
	/// Used in place of guideDelay for players below level 10; guideDelayLevel applies it in Start.
	/// </summary>
	public int guideDelayLowlv = 3;
	public float showAgainDelay = 2;
	/// <summary>
	/// Seconds left until the next hint; a hint fires once it drops below zero.
	/// </summary>
	private float remain;
	
	private int ix;
	private int iy;
	private Grid grid;

    public GameObject guideCenterEffect;
    private GameObjectPool poolCenterPath;
	
	/// <summary>
	/// Passed to Grid.CheckSuccess; Update searches again only while this is empty, and ResetTimer
	/// clears it.
	/// </summary>
	private	 List<Ball> balls = new List<Ball>();

    /// <summary>
    /// Each of these two timers plays its warning line once, then is set to 0 so it stays silent
    /// until ResetTimer restores 3 and 5.
    /// </summary>
    private float kingSpeechRemain1 = 3;
    private float kingSpeechRemain2 = 5;

    private List< GameObject > effects = new List<GameObject>();

	// Use this for initialization
	private void Start () 
	{
		guideDelayLevel();
		if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.
			IsUsingItem(DalleRix.FuncItemType.QuickHint))
		{
			// The QuickHint item shortens the first wait to 70%; for example, 5 s becomes 3.5 s.
			remain = guideDelay * 0.7f;
		}
		else
		{
			remain = guideDelay;
		}

		grid = Board.instance.gameObject.GetComponent<Grid>();

        // Pool from which ShowGuide spawns the hint effect.
        poolCenterPath = new GameObjectPool(false, guideCenterEffect, 3, null, true);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(Board.instance.IsPlaying())
		{
			remain -= yTime.deltaTime;
            
			if(remain < 0)
			{
			    if (0 == balls.Count)
				{
					FindAndShowGuide();
				}
				else
				{
					ShowGuide();
				}
				// After every hint attempt, even one that found no cell, the wait restarts at
				// showAgainDelay instead of guideDelay.
				remain = showAgainDelay;
			}

            if (kingSpeechRemain1 > 0)
            {
                kingSpeechRemain1 -= yTime.deltaTime;
                if (kingSpeechRemain1 < 0)
                {
                    Sounds.instance.Play("Txt_King_Warning_01");
                    kingSpeechRemain1 = 0;
                }
            }

            if (kingSpeechRemain2 > 0)
            {
                kingSpeechRemain2 -= yTime.deltaTime;
                if (kingSpeechRemain2 < 0)
                {
                    Sounds.instance.Play("Txt_King_Warning_02");
                    kingSpeechRemain2 = 0;
                }
            }
		}
	}

    public void guideDelayLevel()
    {
        // This only lowers the delay; at level 10 or above the inspector value stays. It runs in
        // Start before remain is computed, so the low-level value takes effect at once.
        if(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.level < 10 )
        {
            guideDelay = guideDelayLowlv;
        }
    }
	
	public void ResetTimer()
	{
        // On player level 2 or below and stage 2 or below, the wait is cut to 60%; with guideDelay
        // 3 and QuickHint, that gives 3 × 0.7 × 0.6 = 1.26 s.
        if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.myInfo.level <= 2
            && Board.instance.stage <= 2)
        {
            float rate = 0.6f;

            if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.IsUsingItem(DalleRix.FuncItemType.QuickHint))
            {
                remain = guideDelay * 0.7f * rate;
            }
            else
            {
                remain = guideDelay * rate;
            }
        }
        else
        {
            if (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.IsUsingItem(DalleRix.FuncItemType.QuickHint))
            {
                remain = guideDelay * 0.7f;
            }
            else
            {
                remain = guideDelay;
            }
        }

		kingSpeechRemain1 = 3;
		kingSpeechRemain2 = 5;
		
		// Clearing balls makes the next expiry search afresh instead of redrawing the old cell.
		balls.Clear();
        ClearEffects();
	}
	
	public bool FindAvailable()
    {
        // Reset so GetXY returns (0,0) when no cell is found.
        ix = iy = 0;
		
		Grid.DirFlag result;
		
		//보드 중간에서부터 가이드 찾기
		int rx = Random.Range(0, grid.NumX);
		// The first pass covers only cells with i ≥ rx and j ≥ ry, because j restarts at ry on
		// every row. The second full scan from (0,0) reaches the rest, checking some cells a
		// second time.
		int ry = Random.Range(0, grid.NumY);

		for (int i = rx; i < grid.NumX; i++)
		{
			for (int j = ry; j < grid.NumY; j++)
			{
				if(grid.CheckSuccess(i, j, balls, out result, false))
				{
					ix = i;
					iy = j;
					return true;
				}
			}
		}

		for (int i = 0; i < grid.NumX; i++)
		{
			for (int j = 0; j < grid.NumY; j++)
			{
				if(grid.CheckSuccess(i, j, balls, out result, false))
				{
					ix = i;
					iy = j;
					return true;
				}
			}
		}
		
		return false;
	}
	
	void FindAndShowGuide()
	{
		if(FindAvailable())
		{
			ShowGuide();
		}
	}
	
	void ShowGuide()
	{
        // Only one hint is kept at a time: the previous one is ended before the new one is added.
        ClearEffects();
        effects.Add(grid.SpawnEffectOnTouchPos(ix, iy, -130, poolCenterPath));
	}

    void ClearEffects()
    {
        // Each effect must carry a PoolDestruction component, which ends it through DestroySelf.
        effects.ForEach(obj => { 
            obj.GetComponent<PoolDestruction>().DestroySelf(); 
        });
        effects.Clear();
    }

    public Vector2 GetXY()
    {
        return new Vector2(ix, iy);
    }

}
