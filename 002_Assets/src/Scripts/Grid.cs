/*
 * Keeps a rectangular board of Ball objects for a matching game, holding each ball both in a 2D
 * grid indexed by column and row and in a flat list, and maps grid indices to world positions
 * between the start and end markers. SetUp picks the board size for the stage, rescales balls and
 * background tiles, turns on special ball kinds with their spawn rates, scatters random balls and
 * adds bonus time. From an empty cell, CheckSuccess finds the nearest ball in each of four
 * directions and reports which pairs match, and SpawnPathEffect draws effects along those rays.
 * Update runs two timed behaviours, ghost marking and blink ball spawning, using rates chosen
 * during setup. Start must run before SetUp, because SetUp spawns from pools that Start builds.
 */
using System;
using System.Collections.Generic;
using DalleRix;
using UnityEngine;

public class Grid : ScriptBase 
{
	/// <summary>
	/// Board size for one stage and the chance that each cell starts with a ball; SetUp picks an
	/// entry by zero-based stage, clamped to the last entry.
	/// </summary>
	[Serializable]
	public class Setting
	{
		public int width;
		public int height;
		/// <summary>
		/// Probability in 0..1 that a cell is filled during the initial random scatter; 0.5 on a 6
		/// by 6 board gives about 18 balls on average.
		/// </summary>
		public float tileRate;
	}

	/// <summary>
	/// The order of these values is the index used by rots, dirs and the DirFlag bits; Max equals
	/// the count of four.
	/// </summary>
	public enum Dir
	{
		Up,
		Down,
		Left,
		Right,
		Max
	}

	/// <summary>
	/// Effect rotation per direction, indexed the same way as dirs, so entry i is the rotation
	/// SpawnPathEffect gives to effects laid along dirs[i].
	/// </summary>
	Quaternion[] rots = new Quaternion[4]
	{
		Quaternion.Euler (0, 270, 90),
		Quaternion.Euler (0, 90, 270),
		Quaternion.Euler (270, 0, 0 ),
		Quaternion.Euler (90, 0, 180 )
	};

	/// <summary>
	/// Bit set of directions, where bit n stands for direction index n; the default value has all
	/// bits clear, the same as None.
	/// </summary>
	public struct DirFlag
	{
		int flag;
		public DirFlag(int val)
		{
			flag = val;
		}
		/// <summary>
		/// Sets bits 0 through 27, which includes all four direction bits, so SpawnPathEffect walks
		/// every direction when given this value.
		/// </summary>
		public static DirFlag All = new DirFlag(0x0FFFFFFF);
		public static DirFlag None = new DirFlag(0);

		public void Set(Dir dir)
		{
			// The shift amount is masked to 0..31, so any direction value maps to one bit of the
			// 32-bit field.
			flag |= 1 << ((int)dir & 0x1F);
		}

		public void Set(int dir)
		{
			flag |= 1 << (dir & 0x1F);
		}

		public bool Get(Dir dir)
		{
			// The shift binds tighter than the AND, so only bit dir is tested.
			return (flag & 1 << (int)dir) != 0;
		}
		public bool Get(int dir)
		{
			return (flag & 1 << dir) != 0;
		}

		public bool IsNone()
		{
			// True when no direction bit is set; CheckSuccess uses this to decide whether any pair
			// matched.
			return flag == 0;
		}
	}
    //====================
    // variable
    //====================

	// Public public vairables
    public GameObject start;
    /// <summary>
    /// Together with start this bounds the board; the x and y differences between the two give the
    /// total board width and height, which are negative if end lies left of or below start.
    /// </summary>
    public GameObject end;
    public GameObject bgTileParent;
    public GameObject ballsParent;
    /// <summary>
    /// Background tile prefabs; SetUpBgTiles cycles through them cell by cell, and Start builds one
    /// pool for each.
    /// </summary>
    public GameObject[] bgPrefab;
    /// <summary>
    /// One entry per stage, read by SetUp and SetUpBgTiles; settings_ch is used when the platform
    /// is CHINA. Stages past the last entry reuse it, so with the default entries every stage from
    /// the fourth on is 7 by 7.
    /// </summary>
    public Setting[] settings = { new Setting { width = 6, height = 6, tileRate = 0.5f }, new Setting { width = 6, height = 6, tileRate = 0.6f }, new Setting { width = 6, height = 6, tileRate = 0.7f }, new Setting { width = 7, height = 7, tileRate = 0.6f } };
	public Setting[] settings_ch = { new Setting { width = 6, height = 6, tileRate = 0.5f }, new Setting { width = 6, height = 6, tileRate = 0.6f }, new Setting { width = 6, height = 6, tileRate = 0.7f }, new Setting { width = 7, height = 7, tileRate = 0.6f } };
	public GameObject flowerPrefab;
    public GameObject ballPrefab;
    public GameObject ballPrefabChina;
    /// <summary>
    /// Unscaled ball size; SetUp divides each board dimension by this size times the cell count to
    /// get ballScale.
    /// </summary>
    public float ballWidth = 100;
    public float ballHeight = 100;
    /// <summary>
    /// Unscaled tile size; dividing the board size by this times the cell count gives bgTileScale,
    /// and multiplying back gives the column and row size.
    /// </summary>
    public float bgTileWidth = 70;
    public float bgTileHeight = 70;
    public GameObjectPool poolBall;
    
    GameObjectPool[] poolBgTile;
    
	/// <summary>
	/// Current board size in cells, set from the stage setting by SetUp and SetUpBgTiles and used
	/// as the bound for every grid lookup.
	/// </summary>
	int numX;
	int numY;

	float startUpBallRate = 0.5f;

	/// <summary>
	/// Time.time after which UpdateGhostMode may mark the next ghost; the stage tables set it to 0
	/// so the first mark comes at once, and RemoveGhost pushes it 20 seconds ahead.
	/// </summary>
	float nextGhost = 0f;

	/// <summary>
	/// Turns the countdown in UpdateBlink on or off; only SetAvailableBlinkBall changes it.
	/// </summary>
	bool useBlinkTime = false;
	/// <summary>
	/// Cell that createBlink skips when it places blink balls.
	/// </summary>
	public int PosIndexX = 0;
	public int PosIndexY = 0;

	/// <summary>
	/// Placed balls indexed [x, y], with null for an empty cell. Reallocated on every SetUp, so it
	/// is null until the first SetUp.
	/// </summary>
	Ball[,] stackedBalls;

	float totalwidth = 0;
	float totalheight = 0;
	public Vector3 ballScale;
	Vector3 bgTileScale;
	/// <summary>
	/// Signed world size of one cell; SetUp sets it to board width divided by numX, and rowSize to
	/// board height divided by numY.
	/// </summary>
	float columnSize = 0;
	float rowSize = 0;

	/// <summary>
	/// World coordinates of the centres of the outermost cells, half a cell in from the markers;
	/// IndexToPos interpolates between them.
	/// </summary>
	float left = 0;
	float right = 0;
	float top = 0;
	float bottom = 0;

	/// <summary>
	/// Rate per kind, indexed by BallKind, where 0 switches a kind off. For Ghost only the test for
	/// a value above 0 matters, because CreateRandomBall never draws Ghost and UpdateGhostMode only
	/// calls IsAvailableSpecial.
	/// </summary>
	float[] avaiableSpecials = new float[(int)Ball.BallKind.Max];

	void SetAvailableSpecial(Ball.BallKind ballKind, float rate)
	{
		avaiableSpecials[(int)ballKind] = rate;
	}

	bool IsAvailableSpecial(Ball.BallKind ballKind)
	{
		return avaiableSpecials[(int)ballKind] > 0f;
	}

	bool CheckAvailableSpecial(Ball.BallKind ballKind)
	{
		return UnityHelperStatic.RandomTest(avaiableSpecials[(int)ballKind]);
	}

	/// <summary>
	/// FindGhostRate is the number of seconds between ghost marks and keepGhostRate is the value
	/// passed to Ball.SetGhost; the stage tables do not reset them, so a stage that leaves them
	/// alone keeps the previous stage's values.
	/// </summary>
	float FindGhostRate = 2f;
	float keepGhostRate = 1;

	/// <summary>
	/// Set per stage by the setup tables and, like the ghost rates, not reset between stages.
	/// </summary>
	public float createballBoss = 0.003f;

	/// <summary>
	/// nextBlinkRate is the interval in seconds, curNextBlinkRate the running countdown, and
	/// BlinkRate the chance at each expiry that blink balls appear.
	/// </summary>
	float nextBlinkRate = 10f;
	float curNextBlinkRate = 10f;
	float BlinkRate = 0.1f;
	
	public int NumX 
	{
		get { return numX; }
	}

	public int NumY 
	{
		get { return numY; }
	}
	
	public float Left
	{
		get { return left; }
	}

	public float Right
	{
		get { return right; }
	}
	
	public float Top
	{
		get { return top; }
	}

	public float Bottom
	{
		get { return bottom; }
	}

	/// <summary>
	/// Every ball placed through StackBall, in placement order; Bomb, RemoveGhost and the mob
	/// methods walk this list, while the grid-wide helpers walk stackedBalls.
	/// </summary>
	List<Ball> ballList = new List<Ball>();
	List<Flower> flowers = new List<Flower> ();
	/// <summary>
	/// Filled by SetUpBgTiles with each tile it spawns; the initial capacity of 150 is more than
	/// the 90 tiles, 10 rows of 9, that a 7 by 7 board produces.
	/// </summary>
	List<GameObject> spawnedBgTiles = new List<GameObject>(150);

    /// <summary>
    /// Upper bound given to Ball.SelectRandomNumber for normal balls; the setup tables reset it to
    /// 4 and then set it per stage.
    /// </summary>
    public int maxBallNumber
    {
        get;set;
    }

    //==================================
    // unity function(public)
    //==================================

    void Start()
    {
        // The ball prefab depends on the language setting, while SetUp picks its tables from the
        // platform setting; the two checks are independent.
        if(LocalSettings.localLanguage == LocalSettings.LOCAL.CH)
			poolBall = new GameObjectPool(true, ballPrefabChina, 40, null, true);
        else
			poolBall = new GameObjectPool(true, ballPrefab, 40, null, true);
        
		
        poolBall.PrePopulate(40);

		// One pool per background prefab, so SetUpBgTiles spawns prefab i from pool i and ClearBG
		// can unspawn all of them.
		poolBgTile = new GameObjectPool[bgPrefab.Length];
		
		for(int i = 0; i < bgPrefab.Length; ++i) {
        	poolBgTile[i] = new GameObjectPool(true, bgPrefab[i], 40, null, true);
        	poolBgTile[i].PrePopulate(40);
		}
    }

	void Update()
	{
		// Both updates return early unless Board reports that play is in progress.
		UpdateGhostMode();
		UpdateBlink ();
	}

	void UpdateGhostMode()
	{
		// Ghost marking runs only when the current stage gave Ghost a rate above 0.
		if (!Board.instance.IsPlaying () || !IsAvailableSpecial (Ball.BallKind.Ghost))
			return;

		if (Time.time > nextGhost)
		{
			// The deadline is reset before a ball is picked, so a frame with no eligible ball
			// still waits a full interval; FindGhostRate 0.5 gives at most two marks per second.
			nextGhost = Time.time + FindGhostRate;
			Ball ball = GetRandomBall2();
			if(ball) ball.SetGhost(keepGhostRate);
		}
	}
	
	void UpdateBlink()
	{
		// During fever mode and outside play the countdown is frozen rather than reset, so it
		// continues from where it stopped.
		if (!Board.instance.IsPlaying () || ( Board.instance.feverMode == (int)Board.FeverMode.On ) )
			return;

		if (!useBlinkTime)
			return;

		curNextBlinkRate -= Time.deltaTime;

		// With nextBlinkRate 2 and BlinkRate 0.3, every 2 seconds of play there is a 30 percent
		// chance that blink balls spawn.
		if(0 > curNextBlinkRate) {
			createBlink();
			curNextBlinkRate = nextBlinkRate;
		}
	}


	void createBlink() {
		float random = UnityEngine.Random.RandomRange(0, 1f);
		
		if(BlinkRate > random) {
			
			// The integer overload excludes the upper bound, so 1 to 6 cells are requested; fewer
			// come back when the board has fewer empty cells.
			int BlinkCreateNum = UnityEngine.Random.Range(1, 7);
			
			List<Point> emptyPoints = GetRandomEmptyPoints(BlinkCreateNum);
			
			foreach(Point p in emptyPoints) {
				// The reserved cell is skipped, so one ball fewer than requested may appear.
				if(( p.x == PosIndexX ) && ( p.y == PosIndexY ) )
					continue;
				
				CreateBall(p.x, p.y, Ball.BallKind.Blink, 1);
			
				// After each blink ball is placed, FindAvailable on this object's GuidePath
				// component is called, and a false result calls GameOverProcess.
				if(!GetComponent<GuidePath>().FindAvailable()) {
					Board.instance.GameOverProcess();
				}
			}
		}
		
	}

	public void Bomb() {
		Singleton<Sounds>.instance.Play("Bomb01");
		
		int currentCnt = ballList.Count;
		// Makes attempts on 90 percent of the list, rounded: 10 balls give 9 attempts, and an
		// empty list gives 0, so Random.Range is never called with an empty range here.
		int destroyCnt = Mathf.RoundToInt(currentCnt * 0.9f);

		for (int i = 0; i < destroyCnt; i++)
		{
			// The count is read again on each pass so the random index stays within the list's
			// current size.
			currentCnt = ballList.Count;

			// Each pass draws an index on its own, and a null or special slot still uses up one
			// attempt.
			int index = UnityEngine.Random.Range(0, currentCnt);

			if(ballList[index] == null)
				continue;

			// 강화구는 지우지 않음.
			if (ballList[index].HasSpecial())
				continue;

			// Every award below is doubled. With the bomb item active each ball scores a flat 240
			// whatever its kind; otherwise Boss scores 8000, Stone 6000, Bomb and Cute 30000,
			// Blink 40000 and any other kind 200.
			int multi = 2;

			if (GameManager.instance.IsUsingItem (FuncItemType.Bomb))
			{
				Board.instance.AddScore (120 * multi, true);
			}
			else if (ballList [index].ballKind == Ball.BallKind.Boss)
			{
				Board.instance.AddScore (4000 * multi, true);
			}
			else if (ballList [index].ballKind == Ball.BallKind.Stone)
			{
				Board.instance.AddScore (3000 * multi, true);
			}
			else if (ballList [index].ballKind == Ball.BallKind.Bomb)
			{
				Board.instance.AddScore (15000 * multi, true);
			}
			else if (ballList [index].ballKind == Ball.BallKind.Cute)
			{
				Board.instance.AddScore (15000 * multi, true);
			}
			else if (ballList [index].ballKind == Ball.BallKind.Blink)
			{
				Board.instance.AddScore (20000 * multi, true);
			}
			else
			{
				Board.instance.AddScore (100 * multi, true);
			}

			// A ghost adds 20000 on top of its kind score, including when the bomb item is active.
			if (ballList [index].isghost)
			{
				Board.instance.AddScore (10000 * multi, true);
			}

			ballList[index].DestroySelf();
		}

		Singleton<Sounds>.instance.Play("Eff_TileExplore");
	}

	public void RemoveGhost() {
		// Delays the next automatic ghost by 20 seconds, the same time that is passed to
		// DisableGhost below.
		nextGhost = Time.time + 20f;
		
		int currentCnt = ballList.Count; 

		for(int i = 0; i < currentCnt; ++i)
		{
			if (ballList[i] == null)
				continue;
			
			// 강화구는 지우지 않음.
			if (ballList[i].HasSpecial())
				continue;

			// Each cleared ghost gets its own effect and its own sound, so several ghosts play the
			// sound several times in one call.
			if(ballList[i].isghost) {
				GameObject eff = Board.instance.poolEffectRemoveGhost.Spawn(ballList[i].transform.position, Quaternion.identity, ballList[i].transform.localScale);
				ballList[i].AttachEffect(eff);

				ballList[i].DisableGhost(20f);
				Singleton<Sounds>.instance.Play("Eff_Skill3");
			}
		}
		
	}

	public void DisableMob() {
		int currentCnt = ballList.Count; 

		// i advances only when a slot is skipped or holds a non-boss, so after a boss is destroyed
		// the same index is read on the next pass. The loop makes exactly as many passes as the
		// list had entries at the start.
		int i = 0;

		for (int cnt = 0; cnt < currentCnt; ++cnt)
		{
			if (ballList[i] == null || ballList[i].HasSpecial())
			{
				i++;
				continue;
			}

			if(ballList[i].ballKind == Ball.BallKind.Boss) {
				// A destroyed boss scores 8000, the same as in Bomb.
				int multi = 2;
				Board.instance.AddScore (4000 * multi, true);
				ballList[i].DestroySelf();
				Singleton<Sounds>.instance.Play("Eff_TileExplore");
				Singleton<Sounds>.instance.Play("Pet01_PainBig_05");
			} else {
				i++;
			}
		}
		
	}

	/// <summary>
	/// Marks each non-special boss with the removal effect and sound without destroying it;
	/// DisableMob does the destroying.
	/// </summary>
	public void preDisableMob() {
		int currentCnt = ballList.Count; 
		
		for(int i = 0; i < currentCnt; ++i)
		{
			if (ballList[i] == null)
				continue;

			// 강화구는 지우지 않음.
			if (ballList[i].HasSpecial())
				continue;
			
			if(ballList[i].ballKind == Ball.BallKind.Boss) {
				GameObject eff = Board.instance.poolEffectRemoveMob.Spawn(ballList[i].transform.position, Quaternion.identity, ballList[i].transform.localScale);
				ballList[i].AttachEffect(eff);
				Singleton<Sounds>.instance.Play("Eff_SPI_Mother");
			}
		}	
	}

    public void SetUp()
	{
        // Board.stage counts from 1; subtracting 1 gives the zero-based index used for the setting
        // tables and for the reset check below.
        int stage = Board.instance.stage-1;
        Setting stageSetting = null;

        int index = 0;
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            // Board.stage 6 gives stage 5, clamped to index 3, which by default is the 7 by 7
            // entry with tileRate 0.6.
            index = Mathf.Min(stage, settings_ch.Length - 1);
            stageSetting = settings_ch[index];
        }
        else
        {
            index = Mathf.Min(stage, settings.Length - 1);
            stageSetting = settings[index];
        }
			
        // board init...
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            // The board is cleared only at zero-based stages 0, 3 and 6, and on other stages
            // existing balls and tiles stay in place. ClearStack must run here, before
            // stackedBalls is reallocated below, because it walks the old array.
            if (stage == 0 || stage == 3 || stage == 6)
            {
                ClearBG();
                ClearStack();
            }
        }
        else
        {
            if (stage == 0 || stage == 3 || stage == 6)
            {
                ClearBG();
                ClearStack();
            }
        }

        numY = stageSetting.height;
        numX = stageSetting.width;

        startUpBallRate = stageSetting.tileRate;

        // Reallocated on every call and sized to the new stage, so all bounds checks agree with
        // numX and numY.
        stackedBalls = new Ball[numX, numY];

        // scaling...
        // 좌/우 끝의 차이 / 오브젝트기준 폭 * 갯수
        // 상/하 끝의 차이 / 오브젝트 기준 폭 * 갯수
        totalwidth = end.transform.position.x - start.transform.position.x;
        // Both spans are signed; the scales take absolute values, while columnSize and rowSize
        // keep the sign.
        totalheight = end.transform.position.y - start.transform.position.y;

        // A board 6 units wide with ballWidth 100 and 6 columns gives an x scale of 6 / 600 =
        // 0.01.
        ballScale = new Vector3(Mathf.Abs(totalwidth / (ballWidth * (float)numX)),Mathf.Abs(totalheight / (ballHeight * (float)numY)),1 );

        float bgTileScaleWidth = totalwidth / (bgTileWidth * (float)numX);
        float bgTileScaleHeight = totalheight / (bgTileHeight * (float)numY);

        bgTileScale = new Vector3(Mathf.Abs(bgTileScaleWidth),Mathf.Abs(bgTileScaleHeight),1);

        // bgTileWidth cancels out, so columnSize equals totalwidth / numX and rowSize equals
        // totalheight / numY; a 6 unit wide board with 6 columns has columns 1 unit wide.
        columnSize = bgTileWidth * bgTileScaleWidth;
        rowSize = bgTileHeight * bgTileScaleHeight;

        // With start.x 0, end.x 6 and columnSize 1, left is 0.5 and right is 5.5, the centres of
        // the first and last columns.
        left = start.transform.position.x + columnSize * 0.5f;
        right = end.transform.position.x - columnSize * 0.5f;

        // top is measured from start and bottom from end, each moved half a row toward the middle;
        // because rowSize is signed this holds whichever marker is higher.
        top = start.transform.position.y + rowSize * 0.5f;
        bottom = end.transform.position.y - rowSize * 0.5f;

        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            // Background tiles are rebuilt on the same stages where ClearBG ran above.
            if (stage == 0 || stage == 3 || stage == 6)
                SetUpBgTiles();

            // The scatter has to follow the scaling above, because CreateBall applies ballScale to
            // every new ball.
            SetUpRandomBalls_CH();
            SetUpTime_CH();
        }
        else
        {
            if (stage == 0 || stage == 3 || stage == 6)
                SetUpBgTiles();

            SetUpRandomBalls();
            SetUpTime();
        }
    }

	void SetUpBgTiles()
	{
		// Repeats the stage lookup from SetUp so this method can size the tiles by itself; numX
		// and numY get the same values SetUp set.
		int stage = Board.instance.stage-1;
        Setting stageSetting = null;

        int index = 0;
        if (PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA)
        {
            index = Mathf.Min(stage, settings_ch.Length - 1);
            stageSetting = settings_ch[index];
        }
        else
        {
            index = Mathf.Min(stage, settings.Length - 1);
            stageSetting = settings[index];
        }

		ClearBG();
		
		numY = stageSetting.height;
		numX = stageSetting.width;
        
		// board init..f
		for(int j = -2; j <= numY; ++j)
        {
			// Each row starts one prefab further along than the row before, so with two prefabs
			// the tiles form a checkerboard; j + 2 is never negative because j starts at -2.
			int rotationIndex = (j + 2);
			
			for(int i = -1; i <= numX; ++i)
			{
				// The modulo keeps the index inside bgPrefab, so bgPrefab must not be empty.
				rotationIndex = rotationIndex % bgPrefab.Length;
				
				// IndexToPos extrapolates linearly for indices outside the grid, and z 100 puts
				// every tile at one fixed depth.
				GameObject bgTile = poolBgTile[rotationIndex].Spawn(IndexToPos(i,j,100), Quaternion.identity, bgTileScale);
				bgTile.transform.parent = bgTileParent.transform;
				
				
				spawnedBgTiles.Add(bgTile);
				
				rotationIndex++;
			}
		}
	}

    // 좌측 하단 0
    public Vector3 IndexToPos(int ix, int iy)
    {
        return IndexToPos(ix, iy, 0);
    }

    public Vector3 IndexToPos(int ix, int iy, float z)
    {
        // Linear map: ix 0 gives left and ix numX - 1 gives right, so with left 0.5, right 5.5 and
        // numX 6, ix 2 gives 2.5. The x step works out to columnSize and the y step to minus
        // rowSize. numX and numY must be at least 2, because the steps divide by numX - 1 and numY
        // - 1.
        Vector3 result = new Vector3(left + ix * (right - left) / (numX - 1), bottom + iy * (top - bottom) / (numY - 1), z);
        return result;
    }

    public void PosToIndex(Vector3 pos, out int ix, out int iy)
    {
		// Inverse of IndexToPos, rounding to the nearest cell: with left 0.5 and columnSize 1, x
		// 2.7 gives floor(2.7) = 2. The result is not clamped, so positions off the board give
		// indices outside the grid.
		ix = Mathf.FloorToInt((pos.x - left + columnSize/2)/columnSize);
		// The y step of IndexToPos is minus rowSize, so the floor comes out negative and the
		// leading minus restores iy: y = bottom - 3 * rowSize gives floor(-2.5) = -3, which
		// negates to 3.
		iy = -Mathf.FloorToInt((pos.y - bottom + rowSize/2)/rowSize);
    }

	void SetAvailableBlinkBall(bool use, float nextTime, float rate)
	{
		useBlinkTime = use;
		nextBlinkRate = nextTime;
		BlinkRate = rate;
		// Restarting the countdown puts the first blink check a full interval after setup.
		curNextBlinkRate = nextBlinkRate;
	}

	/// <summary>
	/// Same stage table as SetUpRandomBalls; SetUp calls this version on the CHINA platform.
	/// </summary>
	void SetUpRandomBalls_CH()
	{
        maxBallNumber = 4;
		// Every kind's rate is cleared first so only the kinds named by the current stage are
		// active; FindGhostRate, keepGhostRate and createballBoss are not cleared.
		for (int i = 0; i < avaiableSpecials.Length; ++i)
		{
			avaiableSpecials[i] = 0;
		}

		SetAvailableBlinkBall(false, 0, 0);

		// Board.stage is 1-based here. Every stage from 1 to 64 has a case, so default is reached
		// only below 1, where the reset values stay, or at 65 and above, where every special kind
		// is turned on.
		switch (Board.instance.stage)
		{
			case 1:
			maxBallNumber = 3;
			break;
			
			case 2:
			maxBallNumber = 3;
			break;
			
			case 3:
			maxBallNumber = 4;
			break;
			
			case 4:
			maxBallNumber = 3;
			break;

			case 5:
			maxBallNumber = 4;
			break;

			case 6:
			maxBallNumber = 5;
			break;

			case 7:
			maxBallNumber = 5;
			break;
			
			case 8:
			maxBallNumber = 6;
			break;
			
			case 9:
			case 10:
			// Stages 9 and 10 share the Stone rate and differ only in the number ceiling.
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);

			switch (Board.instance.stage)
			{
				case 9:
				maxBallNumber = 5;
				break;
				case 10:
				maxBallNumber = 6;
				break;
			}

			break;
			
			case 11:
			case 12:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.1f);
			switch (Board.instance.stage)
			{
				case 11:
				createballBoss = 0.0027f;
				maxBallNumber = 6;
				break;
				case 12:
				createballBoss = 0.0033f;
				maxBallNumber = 7;
				break;
			}
			break;
			
			case 13:
			case 14:
			// A Ghost rate of 1 only turns UpdateGhostMode on; the time between marks comes from
			// FindGhostRate, and keepGhostRate is passed to SetGhost.
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			switch (Board.instance.stage)
			{
				case 13:
				FindGhostRate = 1f;
				keepGhostRate = 2f;
				// Setting nextGhost to 0 lets the first ghost be marked on the first Update during
				// play.
				nextGhost = 0.0f;
				maxBallNumber = 7;
				break;
				case 14:
				FindGhostRate = 0.5f;
				keepGhostRate = 2.5f;
				nextGhost = 0.0f;
				maxBallNumber = 8;
				break;
			}
			break;
			
			case 15:
			case 16:
			switch (Board.instance.stage)
			{
				case 15:
				SetAvailableSpecial(Ball.BallKind.Bomb, 0.1f);
				maxBallNumber = 7;
				break;
				case 16:
				SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
				maxBallNumber = 8;
				break;
			}
			break;
			
			case 17:
			case 18:
			switch (Board.instance.stage)
			{
				case 17:
				SetAvailableSpecial(Ball.BallKind.Cute, 0.25f);
				createballBoss = 0.005f;
				maxBallNumber = 7;
				break;
				case 18:
				SetAvailableSpecial(Ball.BallKind.Cute, 0.3f);
				createballBoss = 0.008f;
				maxBallNumber = 8;
				break;
			}
			break;
			
			case 19:
			case 20:
			switch (Board.instance.stage)
			{
				case 19:
				SetAvailableSpecial(Ball.BallKind.Blink, 0.25f);
				// Blink balls come both from the initial scatter, at rate 0.25, and from the
				// timer, every 3 seconds with chance 0.3.
				SetAvailableBlinkBall(true, 3f, 0.3f);
				maxBallNumber = 6;
				break;
				case 20:
				SetAvailableSpecial(Ball.BallKind.Boss, 0.25f);
				SetAvailableSpecial(Ball.BallKind.Stone, 0.15f);
				createballBoss = 0.0035f;
				maxBallNumber = 6;
				break;
			}
			break;
			
			case 21:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Stone, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			maxBallNumber = 6;
			break;
			
			case 22:
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Stone, 0.15f);
			maxBallNumber = 6;
			break;

			case 23:
			maxBallNumber = 4;
			break;
			
			case 24:
			SetAvailableSpecial(Ball.BallKind.Blink, 0.3f);
			SetAvailableSpecial(Ball.BallKind.Stone, 0.15f);
			createballBoss = 0.009f;
			SetAvailableBlinkBall(true, 3f, 0.3f);
			maxBallNumber = 6;
			break;
			
			case 25:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.3f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			createballBoss = 0.007f;
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			maxBallNumber = 6;
			break;
			
			case 26:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.3f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.15f);
			createballBoss = 0.007f;
			maxBallNumber = 6;
			break;

			case 27:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.3f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.15f);
			createballBoss = 0.007f;
			maxBallNumber = 5;
			break;

			case 28:
			maxBallNumber = 6;
			break;
			
			case 29:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			maxBallNumber = 6;
			break;
			
			case 30:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0.0f;
			createballBoss = 0.007f;
			maxBallNumber = 6;
			break;

			case 31:
			// Ghost at 0.3 acts the same as 1.0, because for Ghost only a rate above 0 is tested.
			SetAvailableSpecial(Ball.BallKind.Ghost, 0.3f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;

			case 32:
			maxBallNumber = 8;
			break;
			
			case 33:
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.15f);
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 34:
			SetAvailableSpecial(Ball.BallKind.Cute, 0.3f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.15f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;

			case 35:
			maxBallNumber = 8;
			break;
			
			case 36:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;
			
			case 37:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 3;
			break;
			
			case 38:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 39:
			maxBallNumber = 5;
			break;
			
			case 40:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
			case 41:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 7;
			break;

			case 42:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;
			
			case 43:
			maxBallNumber = 8;
			break;
			
			case 44:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 45:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
			case 46:
			maxBallNumber = 8;
			break;
			
			case 47:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 48:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;
			
			case 49:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 50:
			SetAvailableSpecial(Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 51:
			maxBallNumber = 3;
			break;
			
			case 52:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 53:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 54:
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 55:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
			case 56:
			maxBallNumber = 5;
			break;
			
			case 57:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 58:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
			case 59:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 60:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 61:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
			case 62:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 63:
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.2f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall(true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
			case 64:
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.1f);
			createballBoss = 0.005f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 7;
			break;
			
			default:
			// Every stage from 1 to 64 has its own case, so this guard stops only stages below 1,
			// which keep the reset defaults.
			if (Board.instance.stage < 65)
				break;
			SetAvailableSpecial(Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial(Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Cute, 0.1f);
			SetAvailableSpecial(Ball.BallKind.Blink, 0.1f);
			// Stages from 65 on turn on all six special kinds and a blink timer of 3 seconds with
			// chance 0.1.
			SetAvailableBlinkBall(true, 3f, 0.1f);
			createballBoss = 0.005f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
		}

		for (int i = 0; i < NumX; i++)
		{
			for (int j = 0; j < NumY; j++)
			{
				// Each cell is tested on its own against tileRate, so the number of starting balls
				// varies from run to run; a 7 by 7 board at 0.6 averages about 29.
				if (UnityEngine.Random.value < startUpBallRate)
					CreateRandomBall(i, j);
			}
		}
	}

	/// <summary>
	/// Same table and fill as SetUpRandomBalls_CH, used on every platform other than CHINA; a
	/// change to stage balance has to be made in both.
	/// </summary>
	void SetUpRandomBalls ()
	{
		maxBallNumber = 4;
		for (int i = 0; i < avaiableSpecials.Length; ++i)
		{
			avaiableSpecials[i] = 0;
		}

		SetAvailableBlinkBall (false, 0, 0);

		switch (Board.instance.stage)
		{
		case 1:
			maxBallNumber = 3;
			break;
			
		case 2:
			maxBallNumber = 3;
			break;
			
		case 3:
			maxBallNumber = 4;
			break;
			
		case 4:
			maxBallNumber = 3;
			break;

		case 5:
			maxBallNumber = 4;
			break;

		case 6:
			maxBallNumber = 5;
			break;

		case 7:
			maxBallNumber = 5;
			break;
			
		case 8:
			maxBallNumber = 6;
			break;
			
		case 9:
		case 10:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			
			switch (Board.instance.stage)
			{
			case 9:
				maxBallNumber = 5;
				break;
			case 10:
				maxBallNumber = 6;
				break;
			}
			
			break;
			
		case 11:
		case 12:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.1f);
			switch (Board.instance.stage)
			{
			case 11:
				createballBoss = 0.0027f;
				maxBallNumber = 6;
				break;
			case 12:
				createballBoss = 0.0033f;
				maxBallNumber = 7;
				break;
			}
			break;
			
		case 13:
		case 14:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			switch (Board.instance.stage)
			{
			case 13:
				FindGhostRate = 1f;
				keepGhostRate = 2f;
				nextGhost = 0.0f;
				maxBallNumber = 7;
				break;
			case 14:
				FindGhostRate = 0.5f;
				keepGhostRate = 2.5f;
				nextGhost = 0.0f;
				maxBallNumber = 8;
				break;
			}
			break;
			
		case 15:
		case 16:
			switch (Board.instance.stage)
			{
			case 15:
				SetAvailableSpecial (Ball.BallKind.Bomb, 0.1f);
				maxBallNumber = 7;
				break;
			case 16:
				SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
				maxBallNumber = 8;
				break;
			}
			break;
			
		case 17:
		case 18:
			switch (Board.instance.stage)
			{
			case 17:
				SetAvailableSpecial (Ball.BallKind.Cute, 0.25f);
				createballBoss = 0.005f;
				maxBallNumber = 7;
				break;
			case 18:
				SetAvailableSpecial (Ball.BallKind.Cute, 0.3f);
				createballBoss = 0.008f;
				maxBallNumber = 8;
				break;
			}
			break;
			
		case 19:
		case 20:
			switch (Board.instance.stage)
			{
			case 19:
				SetAvailableSpecial (Ball.BallKind.Blink, 0.25f);
				SetAvailableBlinkBall (true, 3f, 0.3f);
				maxBallNumber = 6;
				break;
			case 20:
				SetAvailableSpecial (Ball.BallKind.Boss, 0.25f);
				SetAvailableSpecial (Ball.BallKind.Stone, 0.15f);
				createballBoss = 0.0035f;
				maxBallNumber = 6;
				break;
			}
			break;
			
		case 21:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Stone, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			maxBallNumber = 6;
			break;
			
		case 22:
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Stone, 0.15f);
			maxBallNumber = 6;
			break;
			
		case 23:
			maxBallNumber = 4;
			break;
			
		case 24:
			SetAvailableSpecial (Ball.BallKind.Blink, 0.3f);
			SetAvailableSpecial (Ball.BallKind.Stone, 0.15f);
			createballBoss = 0.009f;
			SetAvailableBlinkBall (true, 3f, 0.3f);
			maxBallNumber = 6;
			break;
			
		case 25:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.3f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			createballBoss = 0.007f;
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			maxBallNumber = 6;
			break;
			
		case 26:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.3f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.15f);
			createballBoss = 0.007f;
			maxBallNumber = 6;
			break;
			
		case 27:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.3f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.15f);
			createballBoss = 0.007f;
			maxBallNumber = 5;
			break;
			
		case 28:
			maxBallNumber = 6;
			break;
			
		case 29:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			maxBallNumber = 6;
			break;
			
		case 30:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0.0f;
			createballBoss = 0.007f;
			maxBallNumber = 6;
			break;
			
		case 31:
			SetAvailableSpecial (Ball.BallKind.Ghost, 0.3f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.15f);
			FindGhostRate = 0.5f;
			keepGhostRate = 2.5f;
			nextGhost = 0f;
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;
			
		case 32:
			maxBallNumber = 8;
			break;
			
		case 33:
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.15f);
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 34:
			SetAvailableSpecial (Ball.BallKind.Cute, 0.3f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.15f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 35:
			maxBallNumber = 8;
			break;
			
		case 36:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;
			
		case 37:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 3;
			break;
			
		case 38:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 39:
			maxBallNumber = 5;
			break;
			
		case 40:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
		case 41:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 7;
			break;
			
		case 42:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;
			
		case 43:
			maxBallNumber = 8;
			break;
			
		case 44:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 45:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
		case 46:
			maxBallNumber = 8;
			break;
			
		case 47:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 48:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			maxBallNumber = 8;
			break;
			
		case 49:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 50:
			SetAvailableSpecial (Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 51:
			maxBallNumber = 3;
			break;
			
		case 52:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 53:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 54:
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 55:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
		case 56:
			maxBallNumber = 5;
			break;
			
		case 57:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 58:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
		case 59:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 60:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 61:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
			
		case 62:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 63:
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.2f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.2f);
			createballBoss = 0.007f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			SetAvailableBlinkBall (true, 2f, 0.3f);
			maxBallNumber = 8;
			break;
			
		case 64:
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.1f);
			createballBoss = 0.005f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 7;
			break;
			
		default:
			if (Board.instance.stage < 65)
				break;
			SetAvailableSpecial (Ball.BallKind.Stone, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Ghost, 1.0f);
			SetAvailableSpecial (Ball.BallKind.Boss, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Bomb, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Cute, 0.1f);
			SetAvailableSpecial (Ball.BallKind.Blink, 0.1f);
			SetAvailableBlinkBall (true, 3f, 0.1f);
			createballBoss = 0.005f;
			FindGhostRate = 2f;
			keepGhostRate = 1f;
			nextGhost = 0f;
			maxBallNumber = 8;
			break;
		}

		for (int i = 0; i < NumX; i++)
		{
			for (int j = 0; j < NumY; j++)
			{
				if (UnityEngine.Random.value < startUpBallRate)
					CreateRandomBall (i, j);
			}
		}
	}

	/// <summary>
	/// Adds bonus seconds to Board.remainTime on the CHINA platform, on top of whatever time
	/// remains rather than replacing it.
	/// </summary>
	void SetUpTime_CH ()
	{
		switch (Board.instance.stage)
		{
			// Stage 1 adds nothing, and stages without a case, such as 20 to 24, fall to the
			// default of 10 seconds.
			case 1:
				break;
			case 2:
				Board.instance.remainTime += 7f;
				break;
			case 3:
				Board.instance.remainTime += 5f;
				break;
			case 4:
				Board.instance.remainTime += 15f;
				break;
			case 5:
				Board.instance.remainTime += 10f;
				break;
			case 6:
				Board.instance.remainTime += 7f;
				break;
			case 7:
				Board.instance.remainTime += 15f;
				break;
			case 8:
				Board.instance.remainTime += 10f;
				break;
			case 9:
				Board.instance.remainTime += 25f;
				break;
			case 10:
				Board.instance.remainTime += 15f;
				break;
			case 11:
				Board.instance.remainTime += 25f;
				break;
			case 12:
				Board.instance.remainTime += 15f;
				break;
			case 13:
				Board.instance.remainTime += 25f;
				break;
			case 14:
				Board.instance.remainTime += 15f;
				break;
			case 15:
				Board.instance.remainTime += 25f;
				break;
			case 16:
				Board.instance.remainTime += 15f;
				break;
			case 17:
				Board.instance.remainTime += 25f;
				break;
			case 18:
				Board.instance.remainTime += 15f;
				break;
			case 19:
			Board.instance.remainTime += 15f;
			break;
			case 25:
			Board.instance.remainTime += 15f;
			break;
			case 30:
			Board.instance.remainTime += 15f;
			break;
			case 35:
			Board.instance.remainTime += 15f;
			break;
			case 40:
			Board.instance.remainTime += 15f;
			break;
			case 45:
			Board.instance.remainTime += 15f;
			break;
			case 50:
			Board.instance.remainTime += 15f;
			break;
			case 55:
			Board.instance.remainTime += 15f;
			break;
			case 60:
			Board.instance.remainTime += 15f;
			break;
			case 65:
			Board.instance.remainTime += 15f;
			break;
			default:
				Board.instance.remainTime += 10f;
				break;
		}
	}

	/// <summary>
	/// Same shape as SetUpTime_CH but with smaller early bonuses, for example 5 seconds instead of
	/// 15 at stage 4.
	/// </summary>
	void SetUpTime()
	{
		switch (Board.instance.stage)
		{
			case 1:
					break;
			case 2:
					Board.instance.remainTime += 5f;
					break;
			case 3:
					Board.instance.remainTime += 3f;
					break;
			case 4:
					Board.instance.remainTime += 5f;
					break;
			case 5:
					Board.instance.remainTime += 5f;
					break;
			case 6:
					Board.instance.remainTime += 3f;
					break;
			case 7:
					Board.instance.remainTime += 5f;
					break;
			case 8:
					Board.instance.remainTime += 3f;
					break;
			case 9:
					Board.instance.remainTime += 10f;
					break;
			case 10:
					Board.instance.remainTime += 7f;
					break;
			case 11:
					Board.instance.remainTime += 15f;
					break;
			case 12:
					Board.instance.remainTime += 10f;
					break;
			case 13:
					Board.instance.remainTime += 20f;
					break;
			case 14:
					Board.instance.remainTime += 15f;
					break;
			case 15:
					Board.instance.remainTime += 20f;
					break;
			case 16:
					Board.instance.remainTime += 15f;
					break;
			case 17:
					Board.instance.remainTime += 20f;
					break;
			case 18:
					Board.instance.remainTime += 15f;
					break;
			case 19:
					Board.instance.remainTime += 15f;
					break;
			case 25:
					Board.instance.remainTime += 15f;
					break;
			case 30:
					Board.instance.remainTime += 15f;
					break;
			case 35:
					Board.instance.remainTime += 15f;
					break;
			case 40:
					Board.instance.remainTime += 15f;
					break;
			case 45:
					Board.instance.remainTime += 15f;
					break;
			case 50:
					Board.instance.remainTime += 15f;
					break;
			case 55:
					Board.instance.remainTime += 15f;
					break;
			case 60:
					Board.instance.remainTime += 15f;
					break;
			case 65:
					Board.instance.remainTime += 15f;
					break;
			default:
					Board.instance.remainTime += 10f;
					break;
		}
	}

    public Ball CreateRandomBall(int x, int y)
    {
		Ball.BallKind targetKind;

		// Kinds are tried in a fixed order, Boss, Stone, Blink, Cute, Bomb, and a later kind is
		// tried only when every earlier test fails. Taking each rate as a pass chance, Boss 0.2
		// and Bomb 0.2 give Bomb about 0.8 times 0.2 = 0.16. Ghost is never chosen here.
		if (CheckAvailableSpecial ( Ball.BallKind.Boss ))
            targetKind = Ball.BallKind.Boss;
        else if (CheckAvailableSpecial( Ball.BallKind.Stone ))
            targetKind = Ball.BallKind.Stone;
        else if (CheckAvailableSpecial( Ball.BallKind.Blink ))
            targetKind = Ball.BallKind.Blink;
        else if (CheckAvailableSpecial( Ball.BallKind.Cute ))
            targetKind = Ball.BallKind.Cute;
        else if (CheckAvailableSpecial( Ball.BallKind.Bomb ))
            targetKind = Ball.BallKind.Bomb;
        else // nothing...
            targetKind = Ball.BallKind.Normal;

        // The maxBallNumber property is passed in; CreateBall's parameter of the same name hides
        // it inside that method.
        return CreateBall(x, y, targetKind, maxBallNumber );
    }

    public Ball CreateBall(int x, int y, Ball.BallKind ballKind, int maxBallNumber)
    {
        // Balls come from the pool at the origin with unit scale; the scale is set below and the
        // cell is assigned in StackBall.
        GameObject newBallObj = poolBall.Spawn(Vector3.zero, Quaternion.identity, Vector3.one);
        newBallObj.transform.parent = ballsParent.transform;

        Ball newBall = newBallObj.GetComponent<Ball>();
        newBall.ballKind = ballKind;

        // Only normal balls draw a number; other kinds only refresh their material.
        if (ballKind == Ball.BallKind.Normal)
            newBall.SelectRandomNumber(maxBallNumber);
        else
            newBall.UpdateMaterial();
        
        

        newBall.ballRefresh();
        newBall.SetScale(ballScale);
        
        // StackBall writes both the grid and the list, so the caller must pass an empty cell: an
        // occupied cell is overwritten in stackedBalls while the earlier ball stays in ballList.
        StackBall(x, y, newBall);

        return newBall;
    }

	public void CreateFlower(int x, int y)
	{
		// Flowers are instantiated rather than pooled, placed at z -100 with the background tile
		// scale, and keep their cell for TouchFlower.
		GameObject newFlower = GameObject.Instantiate (flowerPrefab) as GameObject;
		Flower b = newFlower.GetComponent<Flower> ();

		b.transform.position = IndexToPos (x, y, -100); 
		b.transform.localScale = bgTileScale;

		b.pt = new Point (x, y);

		flowers.Add (b);
	}

	public bool TouchFlower(Point pt)
	{
		bool result = false;
		// Walking backwards lets RemoveAt run inside the loop without skipping entries; every
		// flower at the point is removed, and the result is true if at least one was.
		for (int i = flowers.Count - 1; i >= 0; --i)
		{
			Flower flower = flowers[i];
			if (flower.pt == pt)
			{
				flower.SendMessage("DestroySelf");
				result = true;

				flowers.RemoveAt(i);
			}
		}

		return result;
	}

	void ClearFlower()
	{
		foreach (Flower f in flowers)
		{
			// Flowers are destroyed outright, matching the way CreateFlower instantiates them.
			Destroy (f.gameObject);
		}
		flowers.Clear ();
	}

	void StackBall(int indexX, int indexY, Ball ball)
    {
		// The grid cell written below is read back from the ball's PosIndexX and PosIndexY after
		// SetPos, not taken straight from the arguments.
		ball.SetPos (indexX, indexY);
		stackedBalls[ball.PosIndexX, ball.PosIndexY] = ball;

		ballList.Add(ball);
	}

    void ClearStack()
	{
		// Null before the first SetUp, when there is nothing to clear.
		if (stackedBalls == null)
			return;

        Ball ball;
		Ball[,] temp = stackedBalls;
		int length1 = temp.GetLength (0);
		int length2 = temp.GetLength (1);

		for (int i = 0; i < length1; ++i)
		{
			for (int j = 0; j < length2; ++j)
			{
				ball = temp[i, j];
				if (ball == null) continue;

				// Each cell is cleared at the ball's own recorded position, and the ball objects
				// go through Destroy rather than being unspawned through poolBall; ballList is
				// emptied afterwards.
				stackedBalls[ball.PosIndexX, ball.PosIndexY] = null;
				Destroy(ball.gameObject);
			}
		}
        
        ballList.Clear();
    }

    public Ball GetStackedBall(Point p)
	{
		// Returns null for points off the board, so rays and neighbour checks can probe past the
		// edge.
		if (!IsValid (p)) {
			return null;
		}
		
		return stackedBalls [p.x, p.y];
	}

	public Ball GetStackedBall(int ix, int iy)
	{
		if (ix < 0 || iy < 0 || ix >= NumX || iy >= NumY)
		{
			return null;
		}

		return stackedBalls[ix, iy];
	}

	public Ball GetRandomBall2()
	{
		int count = ballList.Count;
		
		// Draws up to count random indices with replacement and returns the first non-null,
		// non-special ball; it can return null even when an eligible ball exists, and it returns
		// null for an empty list.
		for (int i = 0; i < count; ++i)
		{
			int index = UnityEngine.Random.Range(0, count);

			if(ballList[index] == null)
				continue;
			
			// 강화구는 지우지 않음.
			if (ballList[index].HasSpecial())
				continue;

			return ballList[index];
		}

		return null;
	}

	public Ball GetRandomBall()
	{
		// Scans the children of ballsParent rather than ballList: it starts at a random child,
		// walks to the end, then wraps from the first child, so it returns null only when no child
		// holds an eligible ball.
		Transform t = ballsParent.transform;
		int count = t.childCount;
		int index = UnityEngine.Random.Range(0, count);

		for (int i = index; i < count; ++i)
		{
			Ball ball = t.GetChild(i).GetComponent<Ball>();
			if(ball == null)
				continue;

			// 강화구는 지우지 않음.
			if (ball.HasSpecial())
				continue;

			return ball;
		}

		for (int i = 0; i < index; ++i)
		{
			Ball ball = t.GetChild(i).GetComponent<Ball>();
			if(ball == null)
				continue;
			
			// 강화구는 지우지 않음.
			if (ball.HasSpecial())
				continue;

			return ball;
		}

		return null;
	}

	/// <summary>
	/// Public entry for testing a touch at (ix, iy): balls receives the four ray results and flag
	/// receives the matched directions.
	/// </summary>
	public bool CheckSuccess(int ix, int iy, List<Ball> balls, out DirFlag flag, bool exceptBomb = false)
	{
		// flag is cleared first so callers get None whenever the touched cell is occupied; in that
		// case balls is left as it was passed in.
		flag = DirFlag.None;

		Ball started = GetStackedBall(ix, iy);
		if (started == null)
		{
			// Only an empty cell can succeed: the nearest ball in each direction is collected, and
			// the pairwise test decides which directions match.
			FindBallsInLine(ix, iy, balls);
			return (flag = CheckSuccess(balls, exceptBomb)).IsNone() == false;
		}

		return false;
	}

	/// <summary>
	/// Bounds test against the current board size.
	/// </summary>
	bool IsValid(Point p)
	{
		return (p.x >= 0 && p.x < NumX && p.y >= 0 && p.y < NumY);
	}

	/// <summary>
	/// Step for each direction, indexed like Dir, rots and the DirFlag bits.
	/// </summary>
	Point[] dirs = new Point[4] {
		new Point(0,-1),
		new Point(0,1),
		new Point(-1,0),
		new Point(1,0)
	};
	
	void FindBallsInLine(int ix, int iy, List<Ball> balls)
	{
		// The list always ends with exactly four entries in dirs order, with null where the ray
		// reaches the edge without meeting a ball, which is the form CheckSuccess(List, bool)
		// needs.
		balls.Clear();

		for (int i = 0; i < 4; ++i)
		{
			Point p = new Point(ix, iy);
			p.Add(dirs[i]);

			Ball ball = null;
			while (IsValid(p))
			{
				ball = GetStackedBall(p);
				if (ball != null) break;
				p.Add(dirs[i]);
			}
			balls.Add(ball);
		}
	}

    DirFlag CheckSuccess(List<Ball> balls, bool exceptBomb)
	{
		// Any list other than the four ray results gives no match.
		if (balls.Count != 4)
			return DirFlag.None;
		
		DirFlag dirFlag = new DirFlag();

		// Checks all six pairs of the four rays; when a pair matches, both of its direction bits
		// are set, so one ray can be counted through several pairs.
		for (int i = 0; i < 4; ++i)
		{
			Ball a = balls[i];
			for (int j = i+1; j < 4; ++j)
			{
				Ball b = balls[j];

				if (a == null || b == null)
					continue;

				{
					// In fever mode any two balls found match whatever their kinds, stones
					// included.
					if (Board.instance.feverMode == (int)Board.FeverMode.On)
					{
						dirFlag.Set (i);
						dirFlag.Set (j);

						continue;
					}

					// Outside fever mode a stone never matches.
					if (a.ballKind == Ball.BallKind.Stone || b.ballKind == Ball.BallKind.Stone)
						continue;

					// A special kind matches only its own kind, bombs only when exceptBomb is
					// false, and normal balls need equal Number. With Up and Left both normal 3,
					// Right a boss and Down empty, bits 0 and 2 are set.
					if (a.ballKind == Ball.BallKind.Boss && b.ballKind == Ball.BallKind.Boss)
					{
						dirFlag.Set (i);
						dirFlag.Set (j);
					}
					else if (a.ballKind == Ball.BallKind.Bomb && b.ballKind == Ball.BallKind.Bomb && ! exceptBomb)
					{
						dirFlag.Set (i);
						dirFlag.Set (j);
					}
					else if (a.ballKind == Ball.BallKind.Cute && b.ballKind == Ball.BallKind.Cute)
					{
						dirFlag.Set (i);
						dirFlag.Set (j);
					}
					else if (a.ballKind == Ball.BallKind.Blink && b.ballKind == Ball.BallKind.Blink)
					{
						dirFlag.Set (i);
						dirFlag.Set (j);
					}
					else if (a.ballKind == Ball.BallKind.Normal && b.ballKind == Ball.BallKind.Normal && a.Number == b.Number)
					{
						dirFlag.Set (i);
						dirFlag.Set (j);
					}
				}
			}
		}

		return dirFlag;
	}

    /// <summary>
    /// Passing DirFlag.All walks all four directions.
    /// </summary>
    public void SpawnPathEffect(int ix, int iy, float z, GameObjectPool pool, List<GameObject> results = null)
    {
        SpawnPathEffect(ix, iy, z, pool, results, DirFlag.All);
    }

    public void SpawnPathEffect(int ix, int iy, float z, GameObjectPool pool, List<GameObject> results, DirFlag flag)
    {
		// For each direction set in flag, spawns one rotated effect per cell from the neighbour
		// outward, including the cell of the first ball met, and then stops; with no ball in that
		// direction the path runs to the edge.
		for (int i = 0; i < 4; ++i)
		{
			if (flag.Get(i) == false) continue;

			Point p = new Point(ix, iy);
			p.Add(dirs[i]);

			while (IsValid(p))
			{
				GameObject effObj = SpawnEffectOnTouchPos(p.x, p.y, z, pool, rots[i]);
				if(results != null) results.Add(effObj);

				if (GetStackedBall(p) != null)
					break;

				p.Add(dirs[i]);
			}
		}
	}

	public GameObject SpawnEffectOnTouchPos(int ix, int iy, float z, GameObjectPool pool, Quaternion rot)
	{
		// z replaces the depth of the position, and pooled effects get the background tile scale.
		Vector3 v = IndexToPos (ix, iy);
		v.z = z;
		return pool.Spawn(v, rot, bgTileScale);
	}

	public GameObject SpawnEffectOnTouchPos(int ix, int iy, float z, GameObjectPool pool)
	{
		Vector3 v = IndexToPos(ix, iy);
		v.z = z;
		return pool.Spawn(v, Quaternion.identity, bgTileScale);
	}

	public GameObject SpawnEffectOnTouchPos(int ix, int iy, float z, GameObject prefab)
	{
		Vector3 v = IndexToPos (ix, iy);
		v.z = z;
		// Instantiated directly rather than pooled, keeping the prefab's own scale.
		return GameObject.Instantiate (prefab, v, Quaternion.identity) as GameObject;
	}

	void ClearBG()
    {
        // Needs the pools that Start builds; every tile spawned from them is unspawned.
        foreach(GameObjectPool p in poolBgTile)
            p.UnspawnAll();
    }

    public void OnSuccessTile(bool combo, int ix, int iy)
    {
        if(combo) {
			SetExp(Ball.Exp.Combo);
        }

        else {
			SetExp(Ball.Exp.Success);
        }
    }

    public void OnFailedTile()
    {
		SetExp(Ball.Exp.Failed);
    }

	public void SetExp(Ball.Exp exp)
	{
		// Applies the expression to every ball in the grid and skips empty cells.
		for (int i = 0; i < NumX; ++i)
		{
			for (int j = 0; j < NumY; ++j)
			{
				Ball ball = GetStackedBall(i, j);
				if (ball != null)
				{
					ball.SetExp(exp);
				}
			}
		}
	}
	
    public void Remove(int ix, int iy)
	{ 
		// Off-board indices are ignored.
		if (ix < 0 || iy < 0 || ix >= NumX || iy >= NumY)
			return;

		// Removes the ball from the list and the grid; its GameObject is not touched here.
		ballList.Remove (stackedBalls[ix, iy]);
		stackedBalls[ix, iy] = null;
	}
    
    public void ShowBalls(bool val)
    {
        // Only balls held in stackedBalls are toggled.
        for(int i=0; i<NumX; ++i)
        {
            for(int j=0; j<NumY; ++j)
            {
                Ball ball = GetStackedBall(i, j);
                if(ball != null)
                    ball.gameObject.SetActive(val);
            }
        }
    }

	public void ForEachBalls(BallFunc func)
    {
		// Visits cells column by column, x outer and y inner, and calls func only for occupied
		// cells.
		for(int i=0; i<NumX; ++i)
        {
            for(int j=0; j<NumY; ++j)
            {
                Ball ball = GetStackedBall(i, j);
				if (ball != null)
				{
					func(ball);
				}
            }
        }
    }


    /// <summary>
    /// Shared buffers reused by GetRandomBalls; the list returned is ballsToChange itself, so the
    /// next call clears and refills the list an earlier caller holds.
    /// </summary>
    List<Ball> ballsToChange = new List<Ball>();
    List<Ball> balls = new List<Ball>();
    public List<Ball> GetRandomBalls(int cnt)
    {
        balls.Clear();
        ballsToChange.Clear();

        ForEachBalls(AddToBalls);
        
        // Shuffling and then taking the first cnt gives a random sample without duplicates. The
        // count is checked after each add, so a cnt of 0 or less still returns one ball when any
        // exist.
        UnityHelperStatic.Shuffle(balls);
        
        foreach(Ball b in balls)
        {
            ballsToChange.Add(b);
            if(ballsToChange.Count >= cnt) break;
        }

        return ballsToChange;
    }

    public bool FindEmpty(out Point pt, List<Point> excepts = null)
    {
        // The random start only sets where the first pass begins, and that pass covers columns
        // from sx up and, in each, rows from sy up. On a 6 by 6 board with start (4, 3) it checks
        // 6 cells before the second pass scans the whole board from (0, 0).
        int sx = UnityEngine.Random.Range(0, NumX);
        int sy = UnityEngine.Random.Range(0, NumY);

        // 처음 점부터 체크하면서 빈공간을 찾음...
        for(int ix = sx; ix < NumX; ++ix)
        {
            for(int iy = sy; iy < NumY; ++iy)
            {
                if(GetStackedBall(ix, iy) == null)
                {
                    if(excepts == null || excepts.Exists(c => c.x == ix && c.y == iy) == false)
                    {
                        pt = new Point(ix, iy);
                        return true;
                    }
                }
            }
        }

        for(int ix = 0; ix < NumX; ++ix)
        {
            for(int iy = 0; iy < NumY; ++iy)
            {
                if(GetStackedBall(ix, iy) == null)
                {
                    if(excepts == null || excepts.Exists(c => c.x == ix && c.y == iy) == false)
                    {
                        pt = new Point(ix, iy);
                        return true;
                    }
                }
            }
        }
        // With no free cell outside excepts, pt is set to (0, 0) and false is returned.
        pt = new Point(0, 0);
        return false;
    }
        
    public List<Point> GetRandomEmptyPoints(int cnt)
    {
        List<Point> pts = new List<Point>();
        
        // Points already found are passed as exceptions so each point is distinct; the loop stops
        // early when the board runs out of empty cells, so the list can be shorter than cnt or
        // empty.
        for(int i=0; i<cnt; ++i)
        {
            Point pt;
            if(!FindEmpty(out pt, pts)) break;
            pts.Add(pt);
		}
        
        return pts;
	}
    
    /// <summary>
    /// Callback for ForEachBalls that fills the shared balls buffer.
    /// </summary>
    void AddToBalls(Ball ball) { balls.Add(ball); }

	/// <summary>
	/// Signature of the callback for each ball that ForEachBalls takes.
	/// </summary>
	public delegate void BallFunc(Ball ball);
}
