/*
 * A board piece that sits in one grid cell, carries a Number and a BallKind, and shows one
 * character tile matching its current state. Update runs the timed kinds: a Boss may spawn a
 * random ball into an empty cell each frame, a Blink destroys itself when its countdown ends, and
 * a Bomb spawns three to seven balls and then destroys itself. After each spawn the GuidePath is
 * asked for an available move, and if there is none the board's game-over process starts. The
 * state setters call UpdateMaterial to choose the visible tile. DestroySelf clears the cell,
 * spawns pooled effects and releases attached objects. The static board and grid references are
 * shared by every ball.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Ball object can be located on the board grid.
/// Ball represents a number and/or a special ball by holding these objects internally.
/// </summary>
public class Ball : ScriptBase
{
    /// <summary>
    /// Grid column and row of this ball; SetPos writes them and moves the transform, and
    /// DestroySelf uses them to free the cell.
    /// </summary>
    public int PosIndexX;
    public int PosIndexY;

    /// <summary>
    /// For a normal ball this picks the tileBase entry in UpdateMaterial, and in DestroySelf it
    /// picks the poolExp entry.
    /// </summary>
    public int Number;
    public int MaxNumber = 10; // 다음번호 최대는 10

    private BallKind _ballKind;
    public BallKind ballKind { get{return _ballKind;} 
        set {
            _ballKind = value;
            UpdateMaterial();
        }
    }
    
    /// <summary>
    /// Board refers to this reference to adjust score.
    /// </summary>
    public static Board board;

    public GameObject[] expEffectPrefabs;
    public GameObject[] tileEffectPrefabs;

    public bool isghost = false;

    /// <summary>
    /// Indexed by Number in UpdateMaterial's last branch, so Number must stay below the eight
    /// entries listed here.
    /// </summary>
    public Link<BallCharacter>[] tileBase = new Link<BallCharacter>[]
    {
        new Link<BallCharacter>("Chrs/Tile_Chr_01"), new Link<BallCharacter>("Chrs/Tile_Chr_02"),
        new Link<BallCharacter>("Chrs/Tile_Chr_03"), new Link<BallCharacter>("Chrs/Tile_Chr_04"),
        new Link<BallCharacter>("Chrs/Tile_Chr_05"), new Link<BallCharacter>("Chrs/Tile_Chr_06"),
        new Link<BallCharacter>("Chrs/Tile_Chr_07"), new Link<BallCharacter>("Chrs/Tile_Chr_08"),
    };
    /// <summary>
    /// Special tiles; InitShowTile hides them all before UpdateMaterial shows exactly one tile.
    /// </summary>
    public Link<BallCharacter> feverTile = new Link<BallCharacter>("Chrs/Tile_Chr_09");
    public Link<BallCharacter> pausedTile = new Link<BallCharacter>("Chrs/Tile_Chr_99");
    public Link<BallCharacter> bossTile = new Link<BallCharacter>("Chrs/Tile_Chr_Boss01");
    public Link<BallCharacter> stoneTile = new Link<BallCharacter>("Chrs/Tile_Chr_Stone");
    public Link<BallCharacter> blinkTile = new Link<BallCharacter>("Chrs/Tile_Chr_Blink");
    public Link<BallCharacter> cuteTile = new Link<BallCharacter>("Chrs/Tile_Chr_Cute");
    public Link<BallCharacter> bombTile = new Link<BallCharacter>("Chrs/Tile_Chr_Bomb");

    /// <summary>
    /// Child transform that parents attached effects and specials and receives SetScale's scale;
    /// cached in Start or lazily in SetScale.
    /// </summary>
    private Transform chrs;

    public GameObject tileEffectPrefab;
    public GameObject tileComboPrefabs;
    public GameObject prefabCoin;

    /// <summary>
    /// Set by UpdateMaterial to the tile that is shown; SetExp forwards to it, so UpdateMaterial
    /// must have run at least once first.
    /// </summary>
    public BallCharacter curChr;

    static readonly string destroyMsg = "OnBallDestroyed";

    [SerializeField]
    tk2dAnimatedSprite twinkleAnimSprite;

    /// <summary>
    /// Only level 0 lets CanLevelUp succeed.
    /// </summary>
    int level;

    bool gameover = false;

    public Vector3 expTargetPos;

    int exp = 0;

    BallAnimation ballExp;

    GameObject specialAttached;
    GameObject effectAttached;

    /// <summary>
    /// bGhost is cleared by UpdateGhost once Time.time passes nextGhost; nextGhost is only read
    /// while bGhost is true.
    /// </summary>
    private bool bGhost = false;
    private float nextGhost = 0;

    /// <summary>
    /// blinkRemainTime is the reset value for curBlinkRemainTime, while bombRemainTime is itself
    /// the running bomb countdown.
    /// </summary>
    public float blinkRemainTime = 5f;
    public float bombRemainTime = 5f;
    public GameObject bombEffect;

    float curBlinkRemainTime = 5f;
    /// <summary>
    /// Set when the bomb timer spawned balls, so that DestroySelf also plays bombEffect; cleared
    /// there.
    /// </summary>
    bool bombauto = false;

    /// <summary>
    /// Resets the blink countdown and, for a bomb, draws a fuse of 5 + 1.5 × an integer from 0 to
    /// 6, which gives 5 to 14 seconds; a draw of 4 gives 11 seconds.
    /// </summary>
    public void ballRefresh()
    {
        curBlinkRemainTime = blinkRemainTime;

        if (BallKind.Bomb == ballKind)
        {
            var oranum = UnityEngine.Random.Range(0, 7);
            bombRemainTime = 5.0f + 1.5f * oranum;
        }
    }

    private void Awake()
    {

    }
    
    // Use this for initialization
    void Start () {

        // Exp effects spawned in DestroySelf fly toward this position.
        expTargetPos = Milk.instance.transform.position;

        specialAttached = null;

        chrs = Get("Chrs").transform;
    }
    
    // Update is called once per frame
    void Update () {

        // Checked every frame, so grid.createballBoss is a chance per frame. Spawning pauses
        // during fever, during stopped time and outside play.
        if (BallKind.Boss == ballKind && Board.instance.feverMode != (int)Board.FeverMode.On
            && !Board.instance.IsTimeStopped() && Board.instance.IsPlaying() && UnityHelperStatic.RandomTest(grid.createballBoss))
        {
            Point p;
            // With no empty cell, nothing spawns, but the move check below still runs.
            if (grid.FindEmpty(out p, null) == true)
            {
                SetExp(Exp.Action);
                Ball ball = grid.CreateRandomBall(p.x, p.y);
                // The new ball starts at the boss's position and tweens into its own cell.
                ball.MoveTo(transform.position);
                grid.GetComponent<GuidePath>().ResetTimer();//보스타일은 볼이생성될때마다 코인찾기 타이머를 리셋
            }
            if (!grid.GetComponent<GuidePath>().FindAvailable())
            {
                Board.instance.GameOverProcess();
            }
        }

        // Ghost expiry runs for every kind.
        UpdateGhost();

        if (BallKind.Blink == ballKind && !Board.instance.IsTimeStopped() && Board.instance.feverMode != (int)Board.FeverMode.On && Board.instance.IsPlaying())
        {

            // Blink countdown only advances under the same play, fever and time-stop conditions as
            // the boss spawning.
            curBlinkRemainTime -= Time.deltaTime;

            if (curBlinkRemainTime <= 0f)
            {
                DestroySelf();
            }
        }

        if (BallKind.Bomb == ballKind && !Board.instance.IsTimeStopped() && Board.instance.feverMode != (int)Board.FeverMode.On && Board.instance.IsPlaying())
        {
            bombRemainTime -= Time.deltaTime;

            if (bombRemainTime <= 0.0f
                && Board.instance.IsPlaying())
            {
                // Integer range 3 to 7 cells requested; the bomb's own cell is skipped if it is
                // returned.
                int oranum = UnityEngine.Random.Range(3, 8);
                List<Point> EmptyList = grid.GetRandomEmptyPoints(oranum);

                foreach(var empty in EmptyList)
                {
                    if(empty.x == PosIndexX && empty.y == PosIndexY)
                    {
                        continue;
                    }
                    Ball ball = grid.CreateRandomBall(empty.x, empty.y);
                    ball.MoveTo(transform.position);
                    grid.GetComponent<GuidePath>().ResetTimer();//폭탄은볼이생성될때마다 코인찾기 타이머를 리셋
                    bombauto = true;
                    // The move check runs after each spawned ball, so game over can start while
                    // the bomb is still spawning.
                    if (!grid.GetComponent<GuidePath>().FindAvailable())
                    {
                        Board.instance.GameOverProcess();
                    }
                }

                DestroySelf();
                // DestroySelf has already run; the timer is reset to 5 for the next time this
                // object is used.
                bombRemainTime = 5.0f;
            }
        }
    }

    public void Twinkle()
    {
    }

    /// <summary>
    /// Shows the ghost (paused) tile for rate seconds from now.
    /// </summary>
    public void SetGhost(float rate)
    {
        bGhost = true;
        nextGhost = Time.time + rate;
        UpdateMaterial();
    }

    public void DisableGhost(float rate)
    {
        bGhost = false;
        nextGhost = Time.time + rate;
        UpdateMaterial();
    }

    /// <summary>
    /// Clears ghost mode once the deadline passes and re-renders.
    /// </summary>
    private void UpdateGhost()
    {
        if (bGhost == true)
        {
            bool endGhost = Time.time > nextGhost;
            if (endGhost)
            {
                bGhost = false;
                UpdateMaterial();
            }
        }
    }

    public enum BallKind
    {
        Normal,
        Boss,
        Stone,
        Bomb,
        Blink,
        Cute,

        Ghost,

        Max
    }

    public override void DestroySelf()
    {
        bGhost = false;//풀로 돌아가면 항상 고스트를 해제함

        // The cell is freed before the effects spawn, so the grid no longer holds this ball.
        grid.Remove(PosIndexX, PosIndexY);

        var dissolvePos = transform.position;
        dissolvePos.z -= 20;
        // Effects are placed 20 units along z from the ball.
        Board.instance.poolTileTemp.Spawn(dissolvePos, Quaternion.AngleAxis(0, Vector3.right), transform.localScale);

        // The combo effect appears only while the board's combo count is above 1.
        if (Board.instance.comboCount > 1)
        {
            Board.instance.poolCombo.Spawn(dissolvePos, Quaternion.identity, transform.localScale);
        }

        GameObject effect = Board.instance.poolExp[Number].Spawn(dissolvePos, Quaternion.identity, transform.localScale);
        if (null != specialAttached)
        {
            // Attached objects are moved to the ball's parent before the ball is pooled or
            // destroyed, then told which cell they left.
            specialAttached.transform.parent = transform.parent;
            specialAttached.SendMessage(destroyMsg, new Point(PosIndexX, PosIndexY));
            specialAttached = null;
        }

        if (null != effectAttached)
        {
            effectAttached.transform.parent = transform.parent;
            effectAttached.SendMessage(destroyMsg, new Point(PosIndexX, PosIndexY));
            effectAttached = null;
        }


        // The ball itself is released only in this branch, so it depends on poolExp returning an
        // object.
        if (effect != null)
        {
            var expeffect = effect.GetComponent<ExpEffect>();

            if (expeffect != null)
            {
                expeffect.target = expTargetPos;
            }
            // Balls with a PoolDestruction go back to the pool; others are destroyed outright.
            PoolDestruction poolDestruction = GetComponent<PoolDestruction>();
            if(null == poolDestruction)
            {
                Destroy(gameObject);
            }
            else
            {
                poolDestruction.DestroySelf();
            }
        }

        // The bomb effect plays only when the bomb went off from its timer, not when it was
        // removed in another way.
        if (true == (ballKind == BallKind.Bomb) && true == bombauto)
        {
            grid.SpawnEffectOnTouchPos(PosIndexX, PosIndexY, -20, bombEffect);
            bombauto = false;
        }
    }

    /// <summary>
    /// The range is capped by MaxNumber: maxBallKind 5 gives Number 0 to 4, and maxBallKind 15 is
    /// capped to 10 and gives 0 to 9.
    /// </summary>
    public void SelectRandomNumber(int maxBallKind)
    {
        var kind = Mathf.Min(maxBallKind, MaxNumber);
        Number = UnityEngine.Random.Range(0, kind);
        UpdateMaterial();
    }

    /// <summary>
    /// Hides every tile that is currently active, so the next Show leaves exactly one visible.
    /// </summary>
    void InitShowTile()
    {
        if (this.Get(feverTile).gameObject.activeSelf)
            this.Show(feverTile, false);

        if (this.Get(bossTile).gameObject.activeSelf)
            this.Show(bossTile, false);

        if (this.Get(stoneTile).gameObject.activeSelf)
            this.Show(stoneTile, false);

        if (this.Get(pausedTile).gameObject.activeSelf)
            this.Show(pausedTile, false);

        if (this.Get(cuteTile).gameObject.activeSelf)
            this.Show(cuteTile, false);

        if (this.Get(bombTile).gameObject.activeSelf)
        {
            this.Show(bombTile, false);
        }

        if (this.Get(blinkTile).gameObject.activeSelf)
        {
            this.Show(blinkTile, false);
        }

        foreach (var one in tileBase)
        {
            if (this.Get(one).gameObject.activeSelf == true)
                this.Show(one, false);
        }
    }

    /// <summary>
    /// Chooses the tile by priority: paused or game over, then fever, ghost, boss, stone, bomb,
    /// blink, cute, and finally the numbered tile. A boss during fever therefore shows the fever
    /// tile, and a ghost shows the paused tile with isghost set.
    /// </summary>
    public void UpdateMaterial()
    {
        InitShowTile();

        isghost = false;

        if (true == Board.instance.paused || gameover)
        {
            this.Show(pausedTile, true);
            curChr = this.Get(this.pausedTile);
        }
        else if(Board.instance.feverMode == (int)Board.FeverMode.On)
        {
            this.Show(feverTile, true);
            curChr = this.Get(this.feverTile);
        }
        else if(bGhost == true)
        {
            isghost = true;

            this.Show(pausedTile, true);
            curChr = this.Get(this.pausedTile);
        }
        else if(BallKind.Boss == ballKind)
        {
            this.Show(bossTile, true);
            curChr = this.Get(this.bossTile);
        }
        else if(BallKind.Stone == ballKind)
        {
            this.Show(stoneTile, true);
            curChr = this.Get(this.stoneTile);
        }
        else if(BallKind.Bomb == ballKind)
        {
            this.Show(bombTile, true);
            curChr = this.Get(this.bombTile);
        }
        else if (BallKind.Blink == ballKind)
        {
            this.Show(blinkTile, true);
            curChr = this.Get(this.blinkTile);
        }
        else if (BallKind.Cute == ballKind)
        {
            this.Show(cuteTile, true);
            curChr = this.Get(this.cuteTile);
        }
        else
        {
            this.Show(tileBase[Number], true);
            curChr = this.Get(this.tileBase[Number]);
        }
    }

    private Vector3 CalcBallPosition()
    {
        // Balls are placed at z -100 in the cell's position.
        Vector3 ballPos = grid.IndexToPos(PosIndexX, PosIndexY, -100);
        return ballPos;
    }

    /// <summary>
    /// Moves only the ball; the grid's own record of the cell is not touched here.
    /// </summary>
    internal void SetPos(int indexX, int indexY)
    {
        PosIndexX = indexX;
        PosIndexY = indexY;

        Vector3 ballPos = CalcBallPosition();
        transform.position = ballPos;

    }

    /// <summary>
    /// Attach an effect as a child object. do not own
    /// </summary>
    public void AttachEffect(GameObject effect)
    {
        // Only the first effect is kept; later calls are ignored until DestroySelf clears
        // effectAttached.
        if(null != effect && null == effectAttached)
        {
            var effectTrans = effect.transform;
            var pos = transform.position;
            pos.z -= 30;
            effectTrans.position = pos;
            effectTrans.parent = chrs;

            effectAttached = effect;
        }
    }

    /// <summary>
    /// Attach a special as a child object. do not own
    /// </summary>
    public void AttachSpecial(GameObject special)
    {
        // Unlike AttachEffect, a new special replaces the stored one.
        if (null != special)
        {
            var effectTrans = special.transform;
            var pos = transform.position;
            pos.z -= 30;

            effectTrans.position = pos;
            effectTrans.parent = chrs;

            specialAttached = special;
        }
    }

    /// <summary>
    /// dettach.
    /// </summary>
    public void DettachSpecial(GameObject special)
    {
        if (null != special)
        {
            specialAttached.transform.parent = transform.parent;
            specialAttached.SendMessage(destroyMsg, new Point(PosIndexX, PosIndexY));
        }
    }

    public void Shake()
    {
        // Shakes by up to 10 units on x and y for 0.2 seconds.
        iTween.ShakePosition(this.gameObject, new Vector3(10, 10), 0.2f);
    }


    public bool HasSpecial()
    {
        return null != specialAttached;
    }


    public void SetLevel(int level)
    {
        this.level = level;
        UpdateMaterial();
    }

    public bool CanLevelUp()
    {
        // Only a normal ball at level 0 can level up, so a ball levels up at most once.
        return BallKind.Normal == ballKind && 0 == level;
    }

    public void LevelUp()
    {
        SetLevel(level + 1);
    }

    public void SetGameOver(bool val)
    {
        gameover = val;
        UpdateMaterial();
    }

    /// <summary>
    /// Values index BallCharacter's expression table, so Max is not a valid expression.
    /// </summary>
    public enum Exp
    {
        Usual,
        Success,
        Failed,
        Combo,
        Action,
        Max
    }

    /// <summary>
    /// The expression goes to the current tile first; UpdateMaterial may then switch curChr to
    /// another tile.
    /// </summary>
    internal void SetExp(Exp p)
    {
        curChr.SetExp(p);
        exp = (int)p;
        UpdateMaterial();
    }

    internal void SetScale(Vector3 ballScale)
    {
        // SetScale can run before Start, so chrs is looked up here when it is not cached yet.
        if(chrs == null)
        {
            chrs = Get("Chrs").transform;
        }

        chrs.localScale = ballScale;
    }

    public override string ToString()
    {
        return string.Format( "Ball=(idx={0},{1} number={2}, special={3})", PosIndexX, PosIndexY, Number,
            null != specialAttached ? specialAttached.name : "none");
    }

    internal GameObject GetSpecial()
    {
        return specialAttached;
    }

    internal void TurnOffSounds()
    {
        var sources = GetComponentsInChildren<AudioSource>();
        foreach (var s in sources)
            s.Stop();
    }

    /// <summary>
    /// Shared by every ball and must be set before Update or DestroySelf run.
    /// </summary>
    public static Grid grid;

    /// <summary>
    /// Jumps to origin, then tweens back to where the ball was over 0.5 s with a bounce ease.
    /// </summary>
    public void MoveTo(Vector3 origin)
    {
        Vector3 remain = transform.position;
        transform.position = origin;
        iTween.MoveTo(gameObject, iTween.Hash("position", remain , "easetype" , iTween.EaseType.easeInOutBounce, "time" , 0.5f));
    }
}
