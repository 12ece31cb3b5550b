/*
 * Runs one play session of a tile-touch board game as a Unity component. Start wires up the
 * sibling Grid, GuidePath, Mode and AutoBot components and the effect pools, then StartTutorial
 * runs Init and waits for help dialogs and the countdown before it calls Resume. Each frame,
 * Update drains the stage timer, reads taps and times combos and fever. A tap on a cell with no
 * stacked ball asks Grid.CheckSuccess which of up to four candidate balls succeed: those are
 * destroyed for score and combo, and repeated misses cost time. When CheckStageClear finds no
 * successful cell, DoStageClear empties the board and builds the next stage; when time runs out
 * after the single offer of more time, DoGameOver records best scores and RequestGameOver reports
 * the result to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Scene-wide controller that Ball reaches through the static Ball.board and Ball.grid set in
/// Start, and other code through Board.instance.
/// </summary>
public class Board : ScriptBase {
	/// <summary>
	/// Plays its clip once each time the stage timer falls below the standard threshold in seconds.
	/// </summary>
	private class HurrySound {
		float remainTime;
		public AudioClip clip;
		public float standard = 10f;

		public HurrySound( float s, AudioClip clip ) {
			standard = s;
			this.clip = clip;
		}

		/// <summary>
		/// The sound fires only when the previous call saw more than standard and this call sees
		/// less. With standard 10, going from 10.02 to 9.99 plays it once. The stored time starts
		/// at 0, so the first call never plays. If ExtendTime lifts the timer back above 10, the
		/// clip can play again on the next fall.
		/// </summary>
		public void Update( AudioSource audio, float t ) {
			if( remainTime > standard && t < standard ) {
				audio.PlayOneShot( clip, AudioListener.volume );
			}

			remainTime = t;
		}
	}

	/// <summary>
	/// Returns -1 or 0 at random, since Random.Range with ints excludes the upper bound.
	/// BallLevelUp sorts with it only to pick an arbitrary first element.
	/// </summary>
	class RandomComparer : IComparer<Ball> {
		public int Compare( Ball x, Ball y ) {
			return UnityEngine.Random.Range( 0, 2 ) - 1;
		}
    }
    public GameObject lastPang;
    public GameObject AlertMother;
    public GameObject AlertSton;
    public GameObject AlertGhost;
    public GameObject AlertBomb;
    public GameObject AlertCute;
    public GameObject AlertChance;
    public GameObject AlertAll;

	// Skill
	public enum Skill {
		None = -1,
		TimeExpand = 0,
		Cross,
		Mirror,
		FireStaff,
		MagicBook,
	}
	
	public int feverMode = 0;		//0 = feverMode아님, 1 = fever, 2= special item 5번
	/// <summary>
	/// The values stored in the int field feverMode. TimeStop is set only from Off, by
	/// StopTimerFevergauge. AddComboCount ignores hits while the mode is TimeStop.
	/// </summary>
	public enum FeverMode {
		Off = 0,
		On = 1,
		TimeStop = 2,
	}
	public GameObject milkEye;

	/// <summary>
	/// Filled in Start with two thresholds, 15 and 10 seconds, and updated every frame in Update
	/// with the current remainTime.
	/// </summary>
	List<HurrySound> hurrySounds = new List<HurrySound>();
	/// <summary>
	/// Scratch list shared by CheckStageClear, ProcessNone and BallLevelUp. Grid.CheckSuccess
	/// receives it, and BallLevelUp clears and refills it, so its contents only mean something
	/// right after the call that filled it.
	/// </summary>
	List<Ball> balls = new List<Ball>();
	float flowerRate = 0.03f;
	/// <summary>
	/// Length of a fever in seconds. Fever resets it to 3.5, and StopTimerFevergauge replaces it
	/// with the time-stop length, so the fever gauge rate always divides by the current mode's
	/// length.
	/// </summary>
	float feverTime = 3.5f;
	/// <summary>
	/// Seconds left in the current fever or time-stop gauge. Update counts it down and calls
	/// FeverEnd at zero.
	/// </summary>
	float feverremain;
	/// <summary>
	/// Seconds left before the running combo ends. AddComboCount resets it to comboLimitTime on
	/// each success.
	/// </summary>
	float comboRemainTime = 3f;
	public float comboLimitTime;
	int accumComboCount = 0;
	
	public int minLinkedNum = 3;
	public int MaxComboBonus = 8;
	
	public int stage = 1;
	
	public float bonusTimePerBall = 0.5f;
	/// <summary>
	/// Number of consecutive misses that cost no time. With 1, the second miss in a row is the
	/// first to take penaltyTime off the clock.
	/// </summary>
	public int failAllowedCount = 1;
	public float penaltyTime = 3f;
	public float endEffectTime = 1.5f;
	public float coinChance = 0.1f;
	public float coinChance_ch = 0.5f;
	public float skillDelay_FireStaff = 0.5f;
	public float skillDelay_Mirror = 0.5f;
	public float skillDelay_Cross = 0.5f;
	/// <summary>
	/// Below this many seconds, Update turns on the time alert, which speeds up the music and
	/// starts ball level-ups.
	/// </summary>
	public float timeAlertStandard = 15f;
	bool stageClear = false;
	/// <summary>
	/// Ensures the more-time dialog is offered at most once per run. Init clears it.
	/// </summary>
	bool askedMoreTime = false;
	
	public GameObject gameOverDlg = null;
	public GameObject moreTimeDlg = null;
	public GameObject helpDlg = null;
	public GameObject helpDlg_Ch = null;
	public TimeGauge timeGauge = null;

	public GameObject[] soundEffects;


	public Transform startPos;
	public Transform endPos;

	public int flower = 0;
	public int comboCount = 0;
	public float remainTime;
	public float totalTime;
	int failCount = 0;
	
	/// <summary>
	/// Lets Update apply the StartWithFever item on the first playable frame only.
	/// </summary>
	bool firstPlaying = true;

	public bool paused = false;

	public GameObject pauseBtn;

	public delegate void OnStateChangedType( bool paused );
	public OnStateChangedType OnStateChanged;

	public delegate void OnStageClearType();
	public OnStageClearType OnStageClear;

	public delegate void OnGameOverType();
	public OnGameOverType OnGameOver;

	public GameObject blurEffect;

	public Animation timeWarningWatchAnim = null;
	public Animation timeWarningStickAnim = null;
	public GameObject timeWarningEffect = null;
	public GameObject timeUpEffect = null;
	public GameObject clearEffect = null;
	public GameObject clearDotEffect = null;

	public GameObject nextEffect = null;
	public GameObject text01Effect = null;


	public Countdown countdown = null;
    public GameObject highscore;
    public GameObject touchEffect = null;
	public GameObject touchFailEffect = null;
	public GameObject tilePathEffect = null;
	public GameObject coinPrefab = null;
	public GameObject backEffect = null;

	public Combo combo = null;

	public Numbers scoreText = null;
    public Numbers stagetimeText = null;
    public int stageTime;
    public int newscore;

	public ColorAnimation touchFailBackSprite;

	public GameObject timeAlertEffect = null;
	public Transform timeAlertEffectPos;
	public GameObject timeExtendEffect = null;

	public GameObject skillEffect_Cross_h;
	public GameObject skillEffect_Cross_v;

	GameObjectPool poolPath;
	GameObjectPool poolFail;
	GameObjectPool poolTouch;
	GameObjectPool poolCoin;
	public GameObjectPool poolEffectRemoveGhost;
	public GameObjectPool poolEffectRemoveMob;
	public GameObjectPool poolEffectAngelMark;

	public GameObjectPool[] poolExp;	// by Kind
	public GameObjectPool[] poolTile;	// by Stack
	public GameObjectPool poolCombo;
	public GameObjectPool poolTileTemp;

	public Character chr = null;
	public KingCharacter king = null;
	public PetSlot pet = null;
	public float petexpcal = 0f;
	
	public bool fevercoindettatch = false;
	public int fevercount = 0;
	public bool feverCoinmode = false;

	private Link<Transform> itemspecial = new Link<Transform>( "GUI/ItemS" );
	private Link<UITextMesh> itemspecial4count = new Link<UITextMesh>( "GUI/ItemS/Btns/ItemS_04/Count" );

	public bool nextGo = false;
	public int highcombo = 0;

	public GameObject feverBg;
	public FeverGauge feverFlower;
	public GameObject feverUsual;
	public GameObject feverEff;
	public GameObject feverGauge;

	public AudioClip sndTouchTileExplore;
	public AudioClip sndCombo1;
	public AudioClip sndCombo2;
	public AudioClip sndCombo3;
	public AudioClip sndCombo4;
	public AudioClip sndCombo5;
	public AudioClip sndSkill1;
	public AudioClip sndSkill2;
	public AudioClip sndSkill3;
	public AudioClip sndSkill4;
	public AudioClip sndSkill5;
	public AudioClip sndSkillEyap;
	public AudioClip sndSuccess01;
	public AudioClip sndSuccess02;
	public AudioClip sndSuccess03;
	public AudioClip sndSuccessTxt01;
	public AudioClip sndSuccessTxt02;
	public AudioClip sndSuccessTxt03;
	public AudioClip sndFail01;
	public AudioClip sndFail02;
	public AudioClip sndFail03;
	public AudioClip sndFailNothere;
	public AudioClip sndHurry01;
	public AudioClip sndHurry02;
	public AudioClip sndNext01;
	public AudioClip sndNext02;
	public AudioClip[] EnemyFail;
	public AudioSource[] BGM_GameIns;
	AudioSource BGM_GameIn;

	public GameObject Top_02;
	public GameObject SpItems;

	/// <summary>
	/// Real-time stamp of the last accepted press, used by UpdateInput to ignore presses closer
	/// than 0.1 seconds apart.
	/// </summary>
	float lastDownTime;
	/// <summary>
	/// World position of the last successful tap, pulled 20 units toward the camera. DestroyBall
	/// hands it to each ball as its explosion target.
	/// </summary>
	public Vector3 lastTouchPos;
	/// <summary>
	/// Set by DestroyBall so the next playable Update frame runs CheckStageClear once and then
	/// clears the flag.
	/// </summary>
	bool ballDestroyed;

	Grid grid;
	GuidePath guidePath;
	Mode mode;
	AutoBot autoBot;

	static Board s_instance = null;
	/// <summary>
	/// Lazily finds the scene's Board and caches it. If none exists it logs and returns null, and
	/// it searches again on the next access.
	/// </summary>
	public static Board instance {
		get {
			if( null == s_instance ) {
				s_instance = FindObjectOfType( typeof( Board ) ) as Board;
				if( null == s_instance ) {
					Logger.Log( "Fail to get Manager Instance" );
				}
			}
			return s_instance;
		}
	}

	public Grid Grid {
		get { return grid; }
	}
	
	/// <summary>
	/// Builds one pool per prefab, unless the array already exists; an existing array is left
	/// untouched even when the prefab list changes. The array is passed by ref so the caller's
	/// field receives the new array.
	/// </summary>
	void CreatePools( bool usepool, ref GameObjectPool[] pools, GameObject[] prefabs, int capacity ) {
		if( pools != null ) {
			return;
		}
		
		pools = new GameObjectPool[ prefabs.Length ];
		
		for( int i = 0; i < prefabs.Length; ++i ) {
			pools[ i ] = new GameObjectPool( usepool, prefabs[ i ], capacity );
		}
	}

	/// <summary>
	/// Creates the pool only once; later calls keep the existing pool, so Init and NextStageInit
	/// can call CreatePools every stage.
	/// </summary>
	void CreatePool( bool usepool, ref GameObjectPool pool, GameObject prefab, int capacity ) {
		if( pool != null ) {
			return;
		}

		pool = new GameObjectPool( usepool, prefab, capacity );
	}


	void Awake() {
	}

	/// <summary>
	/// XOR key for score and coin. ChangeCheckSum re-randomizes it every 0.4 seconds, re-encoding
	/// both values so the getters keep returning the same numbers.
	/// </summary>
	int checksum = 0;
	int _score;
	int _coin;
	/// <summary>
	/// The getter and setter both XOR with checksum, so _score never holds the plain score. Always
	/// read and write through this property, never through _score.
	/// </summary>
	public int score { 
		get { return _score ^ checksum; } 
		set { _score = value ^ checksum; }
	}
	public int coin {
		get { return _coin ^ checksum; } 
		set { _coin = value ^ checksum; }
	}

	/// <summary>
	/// Order matters: the checksum is set before coin and score are written, and the Grid and
	/// static Ball links must exist before StartTutorial calls Init and grid.SetUp.
	/// </summary>
	void Start() {
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		ChangeCheckSum();
		
		coin = 0;
		score = 0;
		StartCoroutine( UpdateCheckSum() );
		
		// Two warnings: sndHurry01 when the clock crosses 15 seconds and sndHurry02 when it
		// crosses 10 seconds.
		hurrySounds.Add( new HurrySound( 15, sndHurry01 ) );
		hurrySounds.Add( new HurrySound( 10, sndHurry02 ) );
		
		grid = GetComponent< Grid >();
		guidePath = GetComponent< GuidePath >();
		mode = GetComponent< Mode >();
		autoBot = GetComponent< AutoBot >();
		// Static links let every Ball reach the grid and this board without a lookup.
		Ball.grid = grid;

		Dialog.CloseAll();
		
		poolFail = new GameObjectPool( false, touchFailEffect, 5 );
		poolPath = new GameObjectPool( false, tilePathEffect, 20 );
		poolTouch = new GameObjectPool( false, touchEffect, 5 );
		poolCoin = new GameObjectPool( false, coinPrefab, 5 );
		
		LoadEffectResources();

		Ball.board = this;

		StartCoroutine( StartTutorial() );
	}

	/// <summary>
	/// /// Effect
	/// </summary>
	void LoadEffectResources() {
		GameObject Eff_Items2 = (GameObject)Resources.Load( "Effect/Eff_Items2", typeof( GameObject ) );
		poolEffectRemoveGhost = new GameObjectPool( false, Eff_Items2, 5 );
		GameObject Eff_Items5_target = (GameObject)Resources.Load( "Effect/Eff_Items5_target", typeof( GameObject ) );
		poolEffectRemoveMob = new GameObjectPool( false, Eff_Items5_target, 5 );
		GameObject Eff_Items4_target = (GameObject)Resources.Load( "Effect/Eff_Items4_target", typeof( GameObject ) );
		poolEffectAngelMark = new GameObjectPool( false, Eff_Items4_target, 5 );
	}

	/// <summary>
	/// Starting sequence: reset state and build the grid, start the zoom-in, and show a help dialog
	/// on the first game or when Help is set. Then wait until no dialog is open and IsPlaying
	/// reports the countdown done. Balls stay hidden while the help dialog is up and are shown just
	/// before Resume.
	/// </summary>
	private IEnumerator StartTutorial() {
		Init();
		grid.SetUp();

		StartCoroutine( StartEffect() );

		// FirstHelp_Game clears both flags, so the help shows only once; Help alone stays set
		// here. Chinese language settings get their own help dialog.
		if( GameManager.instance.FirstHelp_Game || GameManager.instance.Help ) {
			if( GameManager.instance.FirstHelp_Game ) {
				GameManager.instance.FirstHelp_Game = false;
				GameManager.instance.Help = false;
			}
			grid.ShowBalls( false );
			if( LocalSettings.localLanguage == LocalSettings.LOCAL.CH ) {
				Dialog.DoModal( helpDlg_Ch );
            } else {
				Dialog.DoModal( helpDlg );
            }
        } else {
            Dialog.Close( helpDlg_Ch );
            Dialog.Close( helpDlg );
        }


		// IsPlaying is false until the countdown finishes, so this loop also covers the countdown
		// after the dialog closes.
		while( Dialog.IsDialogOn() || !IsPlaying() ) {
			yield return null;
		}

		InitSpItems();
		grid.ShowBalls( true );

		Resume();

		// 시작부터 끝난 경우가 있다.
		if( CheckStageClear() ) {
			StageClear();
		}
	}

	/// <summary>
	/// Restarts the run in place: the same state reset and grid rebuild as the first start, without
	/// the help dialog or the countdown wait.
	/// </summary>
	internal void Retry() {
		Init();
		grid.SetUp();
		Resume();
	}

	/// <summary>
	/// Enables each special-item button only if GameManager reports that item's function as in use
	/// for this game.
	/// </summary>
	private void InitSpItems() {
		SpItems.SetActive( true );

		var spitems = SpItems.GetComponentsInChildren< GameSpItemBtn >();
		foreach( var item in spitems ) {
			if( GameManager.instance.IsUsingItem( item.itemData.FuncItemType ) ) {
				item.Enable();
            } else {
				item.Disable();
            }
        }
    }

	/// <summary>
	/// Resets per-run state: picks a random background track from BGM_GameIns, which must not be
	/// empty; returns to stage 1; zeroes coin, score and combo; hides clear effects; builds pools;
	/// and sets the clock. It must run before grid.SetUp, which callers do next.
	/// </summary>
	internal void Init() {
		int audioIndex = UnityEngine.Random.Range( 0, BGM_GameIns.Length );
		BGM_GameIn = BGM_GameIns[ audioIndex ];
		BGM_GameIn.pitch = 1f;

		guidePath.ResetTimer();

		askedMoreTime = false;
		stage = 1;
		coin = 0;
		countdown.Reset();
		ExpEffect.Init();
		stageClear = false;
		
		timeUpEffect.SetActive( false );
		clearEffect.SetActive( false );
		clearDotEffect.SetActive( false );

		EndCombo();
		
		score = 0;
		scoreText.SetNumberImmediately( score );
		
		chr.GameStart();

		GameManager.instance.gameover = false;
		
		CreatePools();
		SetUpRemainTime();

		SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.PlayBGM( BGM_GameIn );
	}

	/// <summary>
	/// The clock is 60 seconds, or 65 with the MoreTime item. StartWithBonus sets the score to
	/// 100000 after Init has already shown 0, so the display catches up at the next AddScore.
	/// </summary>
	private void SetUpRemainTime() {
		totalTime = 60;
		if( GameManager.instance.IsUsingItem( DalleRix.FuncItemType.MoreTime ) ) {
			totalTime += 5;
		}
		if( GameManager.instance.IsUsingItem( DalleRix.FuncItemType.StartWithBonus ) ) {
			score = 100000;
		}
		remainTime = totalTime;
	}

	/// <summary>
	/// Pools for explosion, combo and temporary tile effects are taken from the grid's ball prefab.
	/// The CreatePool helpers skip any pool that already exists.
	/// </summary>
	private void CreatePools() {
		Ball ball = grid.ballPrefab.GetComponent<Ball>();
		CreatePools( 
			false, 
			ref poolExp, 
			ball.expEffectPrefabs,
			5
			);
		CreatePool( false, ref poolCombo, ball.tileComboPrefabs, 5 );
		CreatePool( false, ref poolTileTemp, ball.tileEffectPrefab, 5 );
	}

	
	/// <summary>
	/// Per-frame loop. The time alert is checked even while paused. A newly open dialog pauses the
	/// game, and a closed one resumes it and skips the rest of that frame. Timer, input and combo
	/// logic run only while IsPlaying is true.
	/// </summary>
	void Update() {
		SetTimeAlert( remainTime < timeAlertStandard );

		// Dialog.IsDialogOn is the single source of pause state: Pause and Resume are called here
		// whenever paused disagrees with it.
		if( Dialog.IsDialogOn() && !paused ) {
			Pause();
        }

		if( !Dialog.IsDialogOn() && paused ) {
			Resume();
			return;
		}

		float deltaTime = yTime.deltaTime;

		if( !IsPlaying() ) {
			return;
		}

		// Runs on the first playable frame rather than in Init, so the fever from StartWithFever
		// begins after the countdown.
		if( firstPlaying ) {
			if( GameManager.instance.IsUsingItem( DalleRix.FuncItemType.StartWithFever ) ) {
				Fever();
			}
			firstPlaying = false;
		}

		timeGauge.SetRate( remainTime / totalTime );

		// CheckStageClear runs once per frame in which a ball was destroyed, not on every frame.
		if( ballDestroyed ) {
			if( CheckStageClear() ) {
				StageClear();
			}

			ballDestroyed = false;
		}

		// Input and combo timing stop once the clock reaches 0. The displayed time is truncated,
		// so 4.9 seconds shows as 4.
		if( remainTime > 0 ) {
			UpdateInput( deltaTime );
			UpdateComboTimer( deltaTime );
			UpdateComboFont( deltaTime );

			remainTime -= deltaTime;

			stageTime = (int)remainTime;
			stagetimeText.SetNumber( stageTime );
		}
		
		// The clamp makes remainTime exactly 0 on timeout, which the equality test below relies
		// on, and caps it at totalTime after penalties or extensions.
		remainTime = Mathf.Clamp( remainTime, 0, totalTime );
		timeGauge.SetRate( remainTime / totalTime );

		
		// On the first timeout, the more-time dialog is shown once. On later frames, once that
		// dialog is inactive again, GameOverProcess runs. It sets gameover, so IsPlaying then
		// returns early and this branch does not repeat.
		if( remainTime == 0 && !stageClear ) {
			if( !askedMoreTime ) {
				askedMoreTime = true;

				moreTimeDlg.SetActive( true );
			}
			else {
				if( !moreTimeDlg.activeSelf ) {
					GameOverProcess();
				}
			}
		}
		
		// Passes the clamped time, so a timer jumping from 16 to 9 after a penalty still crosses
		// both thresholds in the same frame.
		foreach( HurrySound hurrySound in hurrySounds ) {
			hurrySound.Update( audio, remainTime );
		}
		
		// Counts down either a fever or a time-stop gauge. At zero, FeverEnd turns the mode Off,
		// and CheckOtherMode switches to the time-stop gauge if Mode is still running.
		if( feverMode != (int)FeverMode.Off ) {
			feverremain -= yTime.deltaTime;
			if( feverremain <= 0 ) {
				FeverEnd();
				CheckOtherMode();
			}
			else {
				float rate = feverremain / feverTime;
				feverFlower.SetRate( rate );
			}
		}
		if( remainTime < totalTime ) {
			Top_02.SetActive( true );
		}

		// While Mode's time stop runs, the clock is overwritten each frame by Mode's saved time,
		// which cancels the decrement above. The fever gauge follows Mode's rate unless a real
		// fever is on.
		if( mode.IsModeSatrt() ) {
			remainTime = mode.GetRemainTime();
			if( feverMode != (int)FeverMode.On ) {
				feverFlower.SetRate( mode.fRate() );
			}
		}
	}

	/// <summary>
	/// Play is live only when the game is not over, no stage clear is in progress, no dialog is
	/// open, the countdown has finished and the game is not paused.
	/// </summary>
	public bool IsPlaying() {
		if( GameManager.instance.gameover || stageClear || Dialog.IsDialogOn() || !countdown.IsDone() || paused ) {
			return false;
		}

		return true;
	}

	void ShowTimeAlertEffect() {
		GameObject fx = (GameObject)Instantiate( timeAlertEffect );
		fx.transform.position = timeAlertEffectPos.position;
		fx.transform.rotation = timeAlertEffectPos.rotation;
		fx.transform.localScale = timeAlertEffectPos.localScale;
	}

	/// <summary>
	/// stageClear is set first so IsPlaying stops input and the timer while the clear coroutine
	/// runs. Listeners hear about the clear before the board is emptied.
	/// </summary>
	public void StageClear() {
		stageClear = true;
		if( OnStageClear != null ) {
			OnStageClear();
		}
		StartCoroutine( DoStageClear() );
	}

	/// <summary>
	/// Sets the flag that ends the stage-alert wait in DoStageClear early.
	/// </summary>
	private void BtnNextGo_Pressed() {
		nextGo = true;
    }

	/// <summary>
	/// Destroys every remaining stacked ball, 0.1 seconds apart. On stages 3, 6, 8, 10, 12, 14, 16
	/// and 18 it plays the clear effect for 1.5 seconds. Stages 8 to 18 also show a themed alert
	/// until nextGo is set or a timeout passes, and every listed stage ends with the next-stage
	/// banner.
	/// </summary>
	IEnumerator DoStageClear() {
		timeWarningEffect.SetActive( false );
		timeAlertEffect.SetActive( false );

		/// Ball
		for( int x = 0; x < grid.NumX; ++x ) {
			for( int y = 0; y < grid.NumY; ++y ) {
				Ball ball = grid.GetStackedBall( x, y );
				if( ball != null ) {
					DestroyBall( ball );

					yield return new WaitForSeconds( 0.1f );
				}
			}
		}

		// The two branches differ only in how long the alert waits: 3 seconds on the China
		// platform, 5 seconds elsewhere.
		if( PlatformSetting.currentPlatform == PlatformSetting.PLATFORM.CHINA ) {
			if( stage == 3 || stage == 6 || stage == 8 || stage == 10 || stage == 12 || stage == 14 || stage == 16 || stage == 18 ) {
				clearEffect.SetActive( true );
				clearDotEffect.SetActive( true );
				yield return new WaitForSeconds( 1.5f );
				clearDotEffect.SetActive( false );
				clearEffect.SetActive( false );
				// Waits for BtnNextGo_Pressed or the timeout, accumulating Time.deltaTime, then
				// clears nextGo so the next clear starts fresh.
				if( stage == 8 ) {
					AlertSton.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 3f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertSton.SetActive( false );
				}
				else if( stage == 10 ) {
					AlertMother.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 3f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertMother.SetActive( false );
				}
				else if( stage == 12 ) {
					AlertGhost.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 3f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertGhost.SetActive( false );
				}
				else if( stage == 14 ) {
					AlertBomb.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 3f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertBomb.SetActive( false );
				}
				else if( stage == 16 ) {
					AlertCute.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 3f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertCute.SetActive( false );
				}
				else if( stage == 18 ) {
					AlertChance.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 3f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertChance.SetActive( false );
				}
				nextEffect.SetActive( true );
				text01Effect.SetActive( true );
				yield return new WaitForSeconds( 1.5f );
				nextEffect.SetActive( false );
				text01Effect.SetActive( false );
			}
		}
		else {
			if( stage == 3 || stage == 6 || stage == 8 || stage == 10 || stage == 12 || stage == 14 || stage == 16 || stage == 18 ) {
				clearEffect.SetActive( true );
				clearDotEffect.SetActive( true );
				yield return new WaitForSeconds( 1.5f );
				clearDotEffect.SetActive( false );
				clearEffect.SetActive( false );
				if( stage == 8 ) {
					AlertSton.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 5f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertSton.SetActive( false );
				}
				else if( stage == 10 ) {
					AlertMother.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 5f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertMother.SetActive( false );
				}
				else if( stage == 12 ) {
					AlertGhost.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 5f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertGhost.SetActive( false );
				}
				else if( stage == 14 ) {
					AlertBomb.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 5f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertBomb.SetActive( false );
				}
				else if( stage == 16 ) {
					AlertCute.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 5f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertCute.SetActive( false );
				}
				else if( stage == 18 ) {
					AlertChance.SetActive( true );
					float timeCheck = 0f;
					while( !nextGo ) {
						timeCheck += Time.deltaTime;
						if( timeCheck > 5f ) {
							nextGo = true;
							timeCheck = 0f;
						}
						else {
							yield return null;
						}
					}
					nextGo = false;
					AlertChance.SetActive( false );
				}
				nextEffect.SetActive( true );
				text01Effect.SetActive( true );
				yield return new WaitForSeconds( 1.5f );
				nextEffect.SetActive( false );
				text01Effect.SetActive( false );
			}
		}
		// Reached on every stage, including those without effects, so the grid is rebuilt once the
		// board is empty.
		NextStageInit();
	}

	/// <summary>
	/// Counts empty cells, and only when every cell is empty does it advance the stage, rebuild the
	/// grid and pools, and check for an immediate clear. stageClear is reset either way, so play
	/// resumes on the same grid if any ball is still stacked.
	/// </summary>
	void NextStageInit() {
		guidePath.ResetTimer();
		
		stageClear = false;
		
		int empty = 0;
		
		for( int i = 0; i < grid.NumX; ++i ) {
			for( int j = 0; j < grid.NumY; ++j ) {
				Ball ball = grid.GetStackedBall( i, j );
				if( ball == null ) {
					++empty;
				}
			}
		}
		
		// For example, on a 6 by 6 grid, empty must reach 36 before the stage counter moves.
		if( grid.NumX * grid.NumY == empty ) {
			++stage;
			grid.SetUp();
			CreatePools();

			if( CheckStageClear() ) {
				StageClear();
			}
		}
	}

	/// <summary>
	/// Returns false as soon as Grid.CheckSuccess, in its checking mode, accepts any cell, and
	/// returns true only when every cell fails. An empty grid of size 0 returns true.
	/// </summary>
	bool CheckStageClear() {
		Grid.DirFlag dirFlag;
		for( int i = 0; i < grid.NumX; ++i ) {
			for( int j = 0; j < grid.NumY; ++j ) {
				if( grid.CheckSuccess( i, j, balls, out dirFlag, true ) ) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Accepts a "movedown" press only when more than 0.1 real seconds have passed since the last
	/// one. Presses inside the grid start ProcessNone as a coroutine, and the time stamp updates
	/// even for presses outside the grid.
	/// </summary>
	void UpdateInput( float deltaTime ) {
		if( Time.realtimeSinceStartup - lastDownTime > 0.1f && Input.GetButtonDown( "movedown" ) ) {
			int ix, iy;
			if( GetMouseIndex( out ix, out iy ) ) {
				StartCoroutine( ProcessNone( ix, iy ) );
			}
			
			lastDownTime = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Marks the game over, which halts Update through IsPlaying. It then plays the fail poses,
	/// notifies listeners, hides the time warnings, stops the music and starts the result
	/// coroutine.
	/// </summary>
	public void GameOverProcess() {
		GameManager.instance.gameover = true;
		chr.GameOver();
		if( pet != null ) {
			pet.Fail();
		}

		if( OnGameOver != null ) {
			OnGameOver();
		}

		timeWarningEffect.SetActive( false );
		timeAlertEffect.SetActive( false );

		SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.StopBGM( BGM_GameIn );

		StartCoroutine( DoGameOver() );
	}

	/// <summary>
	/// Settles the run once skill effects finish. It updates local best records for the current
	/// game mode, fills the game-over dialog from GameManager, counts daily-mission progress and
	/// sends the result to the server. Under system maintenance it skips all of that, shows a
	/// message and switches scenes.
	/// </summary>
	IEnumerator DoGameOver() {
		GameOver gameOver = gameOverDlg.GetComponent<GameOver>();
        var myInfo = GameManager.instance.myInfo;
        var petid = GameManager.instance.selectedPet;
        var petnumhighscore = "";
        
		if( GameManager.instance.system_maintenance == false ) {

			// Only for challenge games. When the award message carries a coupon, its other fields
			// are blanked, and the final score is written in either case.
			if( GameManager.instance.firstchallange != 0 ) {
				var awardmsg = GameManager.instance.acceptsendinfo.awardmessage;
				if( awardmsg.coupon > 0 ) {
					awardmsg.uid = 0;
					awardmsg.from = "";
					awardmsg.message = "";
					awardmsg.subject = "";
					awardmsg.score = 0;
					awardmsg.petname = "";
					awardmsg.petid = 0;
					awardmsg.level = 0;
					awardmsg.serveraddr = "";
					awardmsg.openyn = "";
					awardmsg.registdt = "";
					awardmsg.petimg = null;
				}
				awardmsg.score = score;
			}

			MsgBox.ClosePopUp();

			/// Spawn 중인 것[Special]이 있는 동안 대기
			while( IsSkillEffecting() ) {
				yield return null;
			}

			var gm = GameManager.instance;
			var userId = GameManager.GetUserID();

			// A new record here is judged by stage reached, not by score. Reaching a higher stage
			// stores both this run's score and its stage as the new record.
			if( gm.gamemode == GameManager.GameMode.TimeAttack ) {
				if( stage > myInfo.highstage1fail ) {
					bool gameresults = true;
					if( gameresults ) {
						myInfo.highscore1fail = score;
						myInfo.highstage1fail = stage;

						// With a pet selected, newscore is the margin over the pet's best. For
						// example, score 50000 against a pet best of 30000 gives newscore 20000,
						// and 50000 becomes the new best; otherwise newscore is 0.
						if( petid != 0 ) {
							var pet = gm.SelectedPet;
							if( pet != null ) {
								if( score > pet.highscore1fail ) {
									// 실제로 기록한 점수
									newscore = score - pet.highscore1fail;

									// 점수 변경
									pet.highscore1fail = score;
								}
								else {
									newscore = 0;
								}
							}
							else {
								newscore = 0;
							}
						}

					}
					petnumhighscore = gm.processpethighscore1fail;
					//결과 확인 끝
				}
				else {
					MainMenuGUI.servermsg = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.servermsg;
					gameOver.couponCount = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.couponserver;
					gameOver.levelUp = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.levelup;
					gameOver.nam = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.namserver;
					if( LocalSettings.localLanguage != LocalSettings.LOCAL.CH ) { 
					if( gameOver.levelUp ) {
						if( myInfo.level == 1 ) {
							SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.reveiwpopup = 1;
							SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.SaveData();
						}
					}
					}
				}
				gameOver.Refresh();

				SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.hasPeriodItem_05 = false;
			}
			else if( gm.gamemode == GameManager.GameMode.SurvivalMode ) {
				// bestscore is captured before hscore is overwritten, so the margin below is
				// measured against the old best.
				var bestscore = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.hscore;
				// A new best reports only the improvement: 120000 against a best of 100000 gives
				// newscore 20000. It also records the stage and starts the score upload through
				// EndScoreServer.
				if( score > GameManager.instance.hscore ) {
					bool gameresults = true;
					if( gameresults ) {
						newscore = score - bestscore;
						SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.hscore = score;
						GameManager.instance.maxstage = stage;
						GameManager.instance.processnewscore = true;

						GameManager.instance.EndScoreServer();
                       
						petnumhighscore = gm.processpethighscore;

					}
					MainMenuGUI.servermsg = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.servermsg;
					gameOver.couponCount = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.couponserver;
					gameOver.levelUp = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.levelup;
					gameOver.nam = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.namserver;
					if( LocalSettings.localLanguage != LocalSettings.LOCAL.CH ) { 
					if( gameOver.levelUp ) {
						if( myInfo.level == 1 ) {
							SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.reveiwpopup = 1;
							SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.SaveData();
						}
					}
					}
				}
				else {
					// Not a new best, so no score gain is reported, and the dialog is refreshed at
					// once with the values GameManager already holds.
					newscore = 0;
					gameOver.couponCount = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.couponserver;
					gameOver.levelUp = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.levelup;
					gameOver.nam = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.namserver;
					gameOver.Refresh();

					MainMenuGUI.servermsg = SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.servermsg;
					if( LocalSettings.localLanguage != LocalSettings.LOCAL.CH ) { 
					if( gameOver.levelUp ) {
						if( myInfo.level == 1 ) {
							SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.reveiwpopup = 1;
							SingletonWithCreate< GameManager, SingletonCreatorDontDestroy< GameManager > >.instance.SaveData();
						}
					}
					}
				}

				SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.hasPeriodItem_05 = false;
			}
			else {
				UnityEngine.Debug.LogError( "ERROR!" );
			}
            // Both run in every non-maintenance path, after newscore has been settled above,
            // because both send newscore rather than the total score.
            var petid_int = gm.selectedPet;
            DailyMissionCount(petid_int);           
			
			RequestGameOver(petnumhighscore, petid_int);

			// Logs a summary for about one in ten games, and only for user ids above 3000.
			if( myInfo.userid > 3000 ) {
				if( 0 == UnityEngine.Random.Range( 0, 10 ) ) {
					UnityEngine.Debug.Log( "score : " + score + "   stage : " + stage + "   coin : " + coin + "   hp : " + myInfo.life );
				}
			}
		}
		else {
			// Under maintenance no result is sent; the player sees a notice and the next scene is
			// set.
			SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.launchoptionChecked = true;
			MsgBox.ShowOk( "@systemmaintenance02", null, "badfont1616y", null );
			SceneNavigator.instance.currentScene = "ArrowmakeChoiceGame";
		}
	}

    /// <summary>
    /// Adds newscore as mission points and records a play, whether a pet was used (petid not 0),
    /// the stage reached and the coins earned. It does nothing if no daily mission info is loaded.
    /// </summary>
    private void DailyMissionCount(long petid)
    {
        if(SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.dailymissionInfo != null) {
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.dailymissionInfo.AddPoint(newscore);
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.dailymissionInfo.AddPlayWithPetCount(true);
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.dailymissionInfo.AddPlayCount(petid == 0 ? false : true);
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.dailymissionInfo.SetStage(stage);
            SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.dailymissionInfo.SetCoin(coin);
        }
    }

    /// <summary>
    /// Fetches fresh daily mission state after a game result is accepted; errors are ignored.
    /// </summary>
    private void RequestDailymissioncheck() {
        Request<DalleRix.CheckdailymissionResponse>(null, new Req("account/Checkdailymission"),
            (res) =>
            {
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.UpdateMissionInfo(res.dailymissioninfo);
            },
            (err) =>
            {
            });
    }

    /// <summary>
    /// Posts the run to "mp/gameresult". On success, the response updates messages, challenges, pet
    /// info and the player record, and also the game-over dialog. On failure, the dialog is zeroed,
    /// score is reset to 0 and a message is shown for each recognized error code.
    /// </summary>
    private void RequestGameOver(string petnumhighscore, long petid) {        
        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.hasPeriodItem_05 = false;
        GameOver gameOver = gameOverDlg.GetComponent<GameOver>();
        var myInfo = GameManager.instance.myInfo;
        // The "score" field carries newscore, the gain over the previous best, while stage is sent
        // both as "stage" and as "totStage".
        Request<DalleRix.GameResultResponse>(null, new Req("mp/gameresult",
                "score", newscore.ToString(),
                "stage", stage.ToString(),
                "coin", coin.ToString(),
                "totStage", stage.ToString(),
                "pet_highscore", petnumhighscore,
                "petid", petid.ToString(),
                "pet_exp", petexpcal.ToString(),
                "friendscount", (SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.ranking_friends.Count).ToString(),
                "pet1", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetPetLevel(0).ToString(),
                "pet2", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetPetLevel(1).ToString(),
                "pet3", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetPetLevel(2).ToString(),
                "pet4", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetPetLevel(3).ToString(),
                "pet5", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.GetPetLevel(4).ToString(),
                // challange
                "challageruserid", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.challangeruserid,
                "accepteruserid", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.accepteruserid,
                "challangerscore", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.challangerscore,
                "accepterscore", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.accepterscore,
                "firstchallange", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.firstchallange,
                "gametype", SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.gametype,
                "highcombo", highcombo
            ), (res) =>
            {
                // Applies server state before filling the dialog, then runs the same level-1
                // review prompt rule used in DoGameOver, and finally refreshes daily missions.
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.messages = res.messageList;
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.challangeLists = res.challangeList;
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.processingChallangeList();
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.adminAlertC = 2;
                // util pet Detail info
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.UpdatePetInfo(res.petInfo);
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.NotifyMyInfoChanged();
                SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.ApplyResult(res);
                gameOver.couponCount = res.coupon;
                gameOver.levelUp = res.levelup;
                gameOver.nam = res.nam;
                MainMenuGUI.servermsg = res.servermsg;
                if (LocalSettings.localLanguage != LocalSettings.LOCAL.CH)
                {
                    if (gameOver.levelUp && myInfo.level == 1)
                    {
                        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.reveiwpopup = 1;
                        SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.SaveData();
                    }
                }
                RequestDailymissioncheck();
            }, (err) =>
            {
                // Error codes not listed below change the dialog and score but show no message.
                gameOver.couponCount = 0;
                gameOver.levelUp = false;
                gameOver.nam = 0;
                score = 0;
                if (err.res == "ERROR INVALIDUSER")
                {
                    MsgBox.ShowOk("@gameresulterror01", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDGAMESTART")
                {
                    MsgBox.ShowOk("@gameresulterror02", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDREQUESTTERM")
                {
                    MsgBox.ShowOk("@gameresulterror03", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDCOIN")
                {
                    MsgBox.ShowOk("@gameresulterror04", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDSCORE")
                {
                    MsgBox.ShowOk("@gameresulterror05", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDTOTALSTAGE")
                {
                    MsgBox.ShowOk("@gameresulterror06", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDPETEXP")
                {
                    MsgBox.ShowOk("@gameresulterror07", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDGAMETIME")
                {
                    MsgBox.ShowOk("@gameresulterror08", null, "badgard", null);
                }
                else if (err.res == "ERROR INVALIDCOUPON")
                {
                    MsgBox.ShowOk("@gameresulterror09", null, "badgard", null);
                }
            }
        );
    }

	/// <summary>
	/// Looks up the top ball at a cell. Returns false for an empty cell; otherwise destroys it and
	/// returns true.
	/// </summary>
	public bool DestroyBall( int ix, int iy ) {
		Ball ball = grid.GetStackedBall( ix, iy );
		if( ball == null ) {
			return false;
		}

		DestroyBall( ball );

		return true;
	}

	/// <summary>
	/// Starts the ball's own destruction, plays the explosion sound and adds score by kind. Returns
	/// false only for a null ball.
	/// </summary>
	public bool DestroyBall( Ball ball ) {
		if( ball == null ) {
			return false;
		}

		// Must be set before DestroySelf, so the explosion heads toward the last successful tap.
		ball.expTargetPos = lastTouchPos;
		ball.DestroySelf();

		// Update tests for a stage clear on its next playable frame.
		ballDestroyed = true;

		if( sndTouchTileExplore != null ) {
			if( sndTouchTileExplore.isReadyToPlay ) {
				audio.PlayOneShot( sndTouchTileExplore, AudioListener.volume );
			}
		}

		// Bonuses stack: 120 per ball with PlusTileScore, plus 4000 for a Boss, 3000 for a Stone,
		// 15000 for a Bomb or Cute and 20000 for a Blink, plus 10000 more for a ghost. For
		// example, a ghost Bomb with PlusTileScore adds 120 + 15000 + 10000 = 25120.
		if( GameManager.instance.IsUsingItem( DalleRix.FuncItemType.PlusTileScore ) ) {
			AddScore( 120, true );
		}

		if( ball.ballKind == Ball.BallKind.Boss ) {
			AddScore( 4000, true );
		}
		else if( ball.ballKind == Ball.BallKind.Stone ) {
			AddScore( 3000, true );
		}
		else if( ball.ballKind == Ball.BallKind.Bomb ) {
			AddScore( 15000, true );
		}
		else if( ball.ballKind == Ball.BallKind.Cute ) {
			AddScore( 15000, true );
		}
		else if( ball.ballKind == Ball.BallKind.Blink ) {
			AddScore( 20000, true );
		}

		if( ball.isghost ) {
			AddScore( 10000, true );
		}

		return true;
	}

	void OnGUI() {
	}
	
	/// <summary>
	/// Casts from the main camera through the pointer and converts the ray origin to grid indexes.
	/// Returns false when either index lies outside the grid, and the outputs are still written in
	/// that case.
	/// </summary>
	bool GetMouseIndex( out int ix, out int iy ) {
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		grid.PosToIndex( ray.origin, out ix, out iy );
		
		if( ix < 0 || ix >= grid.NumX ) {
			return false;
		}
		
		if( iy < 0 || iy >= grid.NumY ) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Writes through the score property, so the value stays encoded with checksum, then updates
	/// the score display.
	/// </summary>
	public void AddScore( int val, bool exp ) {
		score += val;
		scoreText.SetNumber( score );
	}
	
	/// <summary>
	/// Counts one successful tap into the running combo. It plays combo sounds, shortens the combo
	/// window, feeds the pet, adds a combo score that grows with the count, and starts fever at the
	/// seventh hit. Hits during the TimeStop mode are ignored entirely.
	/// </summary>
	void AddComboCount( bool skill ) {
		if( feverMode == (int)FeverMode.Off || feverMode == (int)FeverMode.On ) {
			float comboApplyNum = 0f;		//콤보계수
			float comboCountapplyNum = 0f;	//콤보계수*기본점수
			int comboScore = 0;		//획득점수
			int randomsound = 0;
			comboCount++;
			if( comboCount > highcombo ) {
				highcombo = comboCount;
			}
			// The first hit has a one-in-three chance of a voice line. Hits 2 to 5 each have their
			// own clip and later hits reuse sndCombo5, while text sounds play at 4, 5 and from 6
			// on.
			if( comboCount == 1 ) {
				randomsound = UnityEngine.Random.Range( 0, 3 );
				if( randomsound == 1 ) {
					audio.PlayOneShot( sndSuccess01, AudioListener.volume );
				}
			}
			if( comboCount == 2 ) {
				audio.PlayOneShot( sndCombo1, AudioListener.volume );
			}
			if( comboCount == 3 ) {
				audio.PlayOneShot( sndCombo2, AudioListener.volume );
			}
			if( comboCount == 4 ) {
				audio.PlayOneShot( sndCombo3, AudioListener.volume );
			}
			if( comboCount == 5 ) {
				audio.PlayOneShot( sndCombo4, AudioListener.volume );
			}
			if( comboCount > 5 ) {
				audio.PlayOneShot( sndCombo5, AudioListener.volume );
			}
			if( comboCount == 4 ) {
				audio.PlayOneShot( sndSuccessTxt01, AudioListener.volume );
			}
			if( comboCount == 5 ) {
				audio.PlayOneShot( sndSuccessTxt02, AudioListener.volume );
			}
			if( comboCount >= 6 ) {
				audio.PlayOneShot( sndSuccessTxt03, AudioListener.volume );
			}
			// The window is 4 - log base 1.9 of the count: 4 seconds at 1 hit, about 2.92 at 2 and
			// about 0.58 at 9, then a flat 0.5 from the 10th hit. PlusComboTime stretches it by 10
			// percent.
			if( comboCount > 9 ) {
				comboLimitTime = 0.5f;
			}
			else {
				comboLimitTime = 4f - Mathf.Log( comboCount, 1.9f );		//9까지는 4-로그계산, 10회 이상은 0.5초
			}
			if( GameManager.instance.IsUsingItem( DalleRix.FuncItemType.PlusComboTime ) ) {
				comboLimitTime *= 1.1f;
			}
			
			comboRemainTime = comboLimitTime;
			
			// The pet earns 10 points per hit, or 20 with hasPeriodItem_05.
			if( pet != null ) {
				float petpoint = 10f;
				if( SingletonWithCreate<GameManager, SingletonCreatorDontDestroy<GameManager>>.instance.hasPeriodItem_05 ) {
					petpoint = 20f;
				}
				pet.AddPoint( petpoint );
			}
			bool print = !skill;
			
			// Score is 5 * floor((count + 100) ^ (count ^ 0.234)). At count 1 this is 5 * 101 =
			// 505; at count 2 the exponent is about 1.176 and the power about 230, giving 1150.
			comboApplyNum =  Mathf.Pow( comboCount, 0.234f );
			comboCountapplyNum = Mathf.Pow( comboCount + 100, comboApplyNum );	
			comboScore =5 * (int) comboCountapplyNum;
			
			AddScore( comboScore, print );
			// Exactly the seventh hit triggers fever; Fever does nothing if one is already on.
			if( comboCount == 7 ) {

				Fever();
			}
		}
	}

	/// <summary>
	/// Ends the combo when its window runs out. The timer is clamped at 0 so it does not keep going
	/// negative between combos.
	/// </summary>
	void UpdateComboTimer( float deltaTime ) {
		comboRemainTime -= deltaTime;
		
		if( comboRemainTime <= 0 ) {
			comboRemainTime = 0;
			
			if( comboCount > 0 ) {
				EndCombo();
			}
		}
	}
	
	/// <summary>
	/// Adds the finished combo's hits minus one to accumComboCount, then resets the count so the
	/// next success starts again at 1.
	/// </summary>
	void EndCombo() {
		accumComboCount += comboCount - 1;
		comboCount = 0;
	}

	void UpdateComboFont( float deltaTime ) {
	}
	
	/// <summary>
	/// Handles one tap at a grid cell. A cell holding a stacked ball gets only the test changes and
	/// any flower touch. An empty cell is checked by Grid.CheckSuccess: a success destroys the
	/// flagged candidate balls and scores a combo hit, while a miss that touched no flower shakes
	/// the candidates and applies miss penalties.
	/// </summary>
	public IEnumerator ProcessNone( int ix, int iy ) {
		Ball pickedBall = grid.GetStackedBall( ix, iy );
		if( pickedBall != null ) {
			// spawn special balls for testing
			if( testSpecial != null ) {
				GameObject special = Instantiate( testSpecial, pickedBall.transform.position, pickedBall.transform.rotation ) as GameObject;
				pickedBall.AttachSpecial( special );
			}
			// As long as testBallKind is anything but Normal, tapping a stacked ball turns it into
			// that kind; the field's declared default is Bomb.
			if( testBallKind != Ball.BallKind.Normal ) {
				pickedBall.ballKind = testBallKind;
				pickedBall.UpdateMaterial();
			}
		}

		// Evaluated for every tap; a flower touch only matters below, where it spares a miss from
		// being counted.
		bool touchFlowers = grid.TouchFlower( new Point( ix, iy ) );

		if( pickedBall == null ) {
			Grid.DirFlag flag;
			// Fills balls with the candidates and flag with one bit per candidate; any set bit
			// means success.
			grid.CheckSuccess( ix, iy, balls, out flag, false );

			bool success = !flag.IsNone();

			// The path effect spawns on success, and also on a miss when the touchEffect prefab is
			// unassigned.
			if( !touchEffect || success ) {
				grid.SpawnPathEffect( ix, iy, 0, poolPath );
            }	

			if( success ) {
				// A success clears the miss streak, so the next miss is free again when
				// failAllowedCount is 1.
				failCount = 0;

				lastTouchPos = grid.IndexToPos( ix, iy, -20 );

				// Destroy balls
				int cnt = 0;
				// Indexes 0 to 3 pair each candidate with the matching bit of flag; empty slots
				// are skipped.
				for( int i = 0; i < 4; ++i ) {
					Ball ball = balls[ i ];

					if( ball == null ) {
						continue;
					}

					if( flag.Get( i ) ) {
						DestroyBall( ball );
						++cnt;
					}
				}

				grid.SpawnEffectOnTouchPos( ix, iy, 0, poolTouch );
				
				// The combo flag is read before AddComboCount increments the count, so it is true
				// from the third consecutive success.
				OnSuccessTile( comboCount > 1, ix, iy );

				AddComboCount( true );

				// Read after the increment, so the combo number appears from the second
				// consecutive success.
				if( comboCount > 1 ) {
					Vector3 pos = grid.IndexToPos( ix, iy, -200 );
					combo.Show( pos, comboCount );
				}
				if( UnityEngine.Random.value < flowerRate ) {
				}
			}
			else if( !touchFlowers ) {
                // A miss shakes every candidate ball around the tapped cell.
                for( int i = 0; i < 4; ++i ) {
                    Ball ball = balls[ i ];

                    if( ball == null ) {
                        continue;
                    }

					// 실패한 경우
					ball.Shake();
					// A Cute candidate is destroyed on a miss, with its score bonus, and a Boss
					// ball is created at the same index.
					if( ball.ballKind == Ball.BallKind.Cute ) {
						DestroyBall( ball );
						grid.CreateBall(
							// 기존 ball 위치
							ball.PosIndexX,
							ball.PosIndexY, 
							Ball.BallKind.Boss,
							0
							);
					}
				}

				// Any miss ends the running combo.
				EndCombo();
				grid.SpawnEffectOnTouchPos( ix, iy, 0, poolFail );
				touchFailBackSprite.Play();
				OnFailedTile();
				if( pet != null ) {
					pet.Fail();
				}

				chr.TileFail();

				// With failAllowedCount 1 and penaltyTime 3, the first miss is free and each
				// further miss in a row costs 3 seconds, or 2.4 with MinusPenaltyTime. No time is
				// taken while a fever is on.
				failCount++;
				if( failCount > failAllowedCount && feverMode != (int)FeverMode.On ) {
					if( GameManager.instance.IsUsingItem( DalleRix.FuncItemType.MinusPenaltyTime ) ) {
						remainTime -= penaltyTime * 0.8f;
					}
					else {
						remainTime -= penaltyTime;
					}
				}

				timeGauge.PlayAni();

				// The fail clip escalates from the first to the third miss and repeats the third
				// from then on. A random EnemyFail clip also plays on every miss, because
				// failCount has just been incremented.
				if( failCount == 1 ) {
					audio.PlayOneShot( sndFail01, AudioListener.volume );
				}
				if( failCount == 2 ) {
					audio.PlayOneShot( sndFail02, AudioListener.volume );
				}
				if( failCount > 2 ) {
					audio.PlayOneShot( sndFail03, AudioListener.volume );
				}

				AudioClip clip = EnemyFail[ UnityEngine.Random.Range( 0, EnemyFail.Length ) ];
				if( failCount > 0 ) {
					audio.PlayOneShot( clip, AudioListener.volume );
				}

				// Vibration length comes from the combo object, keyed by the length of the miss
				// streak.
				if( failCount >= 1 ) {
					SingletonWithCreate<Device, SingletonCreatorDontDestroy<Device>>.instance.Vibrate( combo.GetVibrateDurationInMs( failCount ) );
				}
			}
		}

		yield return 0;
	}

	/// <summary>
	/// Success side effects: grid, pet and character reactions, then a chance of a coin on a random
	/// ball. The chance is 0.1, or coinChance_ch (0.5) under the Chinese language setting. The
	/// guide path timer also restarts.
	/// </summary>
	void OnSuccessTile( bool combo, int ix, int iy ) {
		grid.OnSuccessTile( combo, ix, iy );
		if( pet != null ) {
			pet.Success();
		}

		chr.TileSuccess();
		king.TileSuccess();

		float chance = coinChance;
		if( LocalSettings.localLanguage == LocalSettings.LOCAL.CH ) {
			chance = this.coinChance_ch;
		}
		if( UnityEngine.Random.value < chance ) {
			coinaddtile();
		}
		guidePath.ResetTimer();
	}

	/// <summary>
	/// Spawns a coin from the pool scaled to the random ball and attaches it to that ball; does
	/// nothing when the grid returns no ball.
	/// </summary>
	void coinaddtile() {
		Ball ball = grid.GetRandomBall();
		if( ball ) {
			GameObject obj = poolCoin.Spawn( Vector3.zero, Quaternion.identity, ball.transform.localScale );
			ball.AttachSpecial( obj );
		}
	}

	void OnFailedTile() {
		grid.OnFailedTile();
	}

	/// <summary>
	/// Returns the unit step that moves src toward dest: -1, 0 or 1.
	/// </summary>
	int getStep( int src, int dest )
	{
		if( src == dest )
		{
			return 0;
		}
		else if( src > dest )
		{
			return -1;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Spawns path effects along a straight run, excluding the start cell. From (0,0) to (3,0), the
	/// steps are 3 and stepX is 1, so effects appear at (1,0), (2,0) and (3,0).
	/// </summary>
	void SpawnPathEffect( int ix, int iy, int ix2, int iy2 )
	{
		int stepX = getStep( ix, ix2 );
		int stepY = getStep( iy, iy2 );
		int step = Mathf.Abs( ix2 - ix ) + Mathf.Abs( iy2 - iy );

		for( int i = 1; i <= step; ++i )
		{
			int ix3 = ix + stepX * i;
			int iy3 = iy + stepY * i;

			grid.SpawnEffectOnTouchPos( ix3,iy3,0, poolPath );

		}
	}

	/// <summary>
	/// Adds time to the clock. Outside Survival mode it also shows the extend effect, parented at
	/// the alert position, and plays sndSkill1.
	/// </summary>
	internal void ExtendTime( float time ) {
		if( GameManager.instance.gamemode != GameManager.GameMode.SurvivalMode ) {
			GameObject fx = (GameObject)Instantiate( timeExtendEffect );
			fx.transform.position = timeAlertEffectPos.position;
			fx.transform.rotation = timeAlertEffectPos.rotation;
			fx.transform.localScale = timeAlertEffectPos.localScale;
			fx.transform.parent = timeAlertEffectPos;
			audio.PlayOneShot( sndSkill1, AudioListener.volume );
		}

		// Capped at totalTime: 58 + 5 on a 60-second clock gives 60, not 63.
		remainTime = Mathf.Min( remainTime + time, totalTime );
		timeGauge.PlayAni();
	}

	/// <summary>
	/// Plays the skill sound and yields once.
	/// </summary>
	IEnumerator ProcessMagicBook( int ix, int iy )
	{
		audio.PlayOneShot( sndSkill5, AudioListener.volume );		
		yield return 0;
	}

	/// <summary>
	/// Clears paused, refreshes every stacked ball's material so the balls redraw for the unpaused
	/// state, and notifies listeners with false.
	/// </summary>
	internal void Resume() {
		paused = false;
		for( int i = 0; i < grid.NumX; ++i ) {
			for( int j = 0; j < grid.NumY; ++j ) {
				Ball ball = grid.GetStackedBall( i, j );
				if( ball ) {
					ball.UpdateMaterial();
				}
			}
		}
		if( OnStateChanged != null ) {
			OnStateChanged( false );
		}
	}

	/// <summary>
	/// Sets paused, refreshes every ball's material and notifies listeners with true. Update calls
	/// this whenever a dialog opens.
	/// </summary>
	internal void Pause() {
		bool gameover = GameManager.instance.gameover; // trick
		if( !gameover ) {
		}
		paused = true;
		for( int i = 0; i < grid.NumX; ++i ) {
			for( int j = 0; j < grid.NumY; ++j ) {
				Ball ball = grid.GetStackedBall( i, j );
				if( ball ) {
					ball.UpdateMaterial();
				}
			}
		}
		if( OnStateChanged != null ) {
			OnStateChanged( true );
		}
	}
	
	
	/// <summary>
	/// Intro zoom on the board's parent transform: the scale holds at 0.6 for 1 second, then rises
	/// linearly to 1 over the next second. Time does not advance while a dialog is open, so the
	/// zoom waits behind the help dialog.
	/// </summary>
	IEnumerator StartEffect() {
		float zoomout_duration = 1.0f;
		float zoomout_scale = 0.6f;
		float zoomin_duration = 1.0f;

		Transform anchor = transform.parent;
		
		float elapsed = 0;

		while( true ) {
			if( Dialog.IsDialogOn() ) {
				yield return null;
				continue;
			}

			elapsed += Time.deltaTime;
			// For example, at elapsed 1.5 the blend is (1.5 - 1) / 1 = 0.5, so the scale is 0.8;
			// before 1 second the clamp holds it at 0.6.
			float scale = Mathf.Lerp( zoomout_scale, 1, Mathf.Clamp01( ( elapsed - zoomout_duration ) / zoomin_duration ) );
			anchor.localScale = new Vector3( scale, scale, scale );
			if( elapsed >= zoomin_duration + zoomout_duration ) {
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Skill entry point for adding time; it goes through ExtendTime, so the same cap and effect
	/// apply.
	/// </summary>
	internal void SkillTime( float time ) {
		ExtendTime( time );
	}

	internal void AddCoin( int p ) {
		coin += p;
	}

	/// <summary>
	/// Last applied alert state, so SetTimeAlert acts only when the state changes.
	/// </summary>
	bool timeAlerting = false;

	/// <summary>
	/// Runs only on a change of state. Entering the alert plays the warning animations, raises the
	/// music pitch to 1.2 and starts BallLevelUp. Leaving it restores the idle animations and pitch
	/// 1 and resets every ball to level 0.
	/// </summary>
	void SetTimeAlert( bool val ) {
		if( timeAlerting == val ) {
			return;
		}

		timeAlerting = val;

		if( timeAlerting ) {
			timeWarningWatchAnim.Play( "TimeWarningClock_02" );
			timeWarningStickAnim.Play( "TimeWarningStick_02" );
			timeWarningEffect.SetActive( true );
			BGM_GameIn.pitch = 1.2f;
			StartCoroutine( BallLevelUp() );
		}
		else {
			timeWarningWatchAnim.Stop();
			timeWarningWatchAnim.PlayQueued( "TimeWarningClock_01" );
			timeWarningStickAnim.Stop();
			timeWarningStickAnim.PlayQueued( "TimeWarningStick_01" );
			timeWarningEffect.SetActive( false );
			BGM_GameIn.pitch = 1f;

			grid.ForEachBalls( ball => {
				ball.SetLevel( 0 );
			});
		}
	}

	/// <summary>
	/// While the alert stays on, levels up one randomly chosen ball that can level up, then waits
	/// 0.2 seconds; with none eligible it checks again next frame. The loop ends on its own once
	/// timeAlerting turns false.
	/// </summary>
	IEnumerator BallLevelUp() {
		while( timeAlerting ) {

			balls.Clear();
			
			for( int x = 0; x < grid.NumX; ++x ) {
				for( int y = 0; y < grid.NumY; ++y ) {
					Ball ball = grid.GetStackedBall( x, y );
					if( ball == null ) {
						continue;
					}

					if( !ball.CanLevelUp() ) {
						continue;
                    }
					balls.Add( ball );
				}
			}
			
			if( balls.Count > 0 ) {
				balls.Sort( new RandomComparer() );
				
				Ball ball = balls[ 0 ];
				ball.LevelUp();
				
				yield return new WaitForSeconds( 0.2f );
			}
			else {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Starts a 3.5-second fever unless one is already on. It refreshes ball materials, swaps the
	/// gauge visuals, sets pitch 1.1 and plays the character and pet reactions. Starting from
	/// TimeStop replaces that gauge with the fever timer.
	/// </summary>
	void Fever() {
		if( feverMode != (int)FeverMode.On ) {
			feverMode = (int)FeverMode.On;
			grid.ForEachBalls( ball => {
				ball.UpdateMaterial();
			});
			feverTime = 3.5f;
			feverremain = feverTime;
			feverBg.SetActive( true );
			feverFlower.gameObject.SetActive( true );
			feverUsual.SetActive( false );
			feverEff.SetActive( true );
			feverGauge.SetActive( true );
			BGM_GameIn.pitch = 1.1f;

			chr.Fever();
			if( pet != null ) {
				pet.Fever();
			}
			// Every third fever turns on coin mode: each stacked ball without a special gets a
			// pooled coin, and the counter restarts.
			fevercount++;
			if( fevercount == 3 ) {
				feverCoinmode = true;
				fevercount = 0;
				for( int x = 0; x < grid.NumX; ++x ) {
					for( int y = 0; y < grid.NumY; ++y ) {
						Ball ball = grid.GetStackedBall( x, y );
						if( ball && !ball.HasSpecial() ) {
							GameObject obj = poolCoin.Spawn( Vector3.zero, Quaternion.identity, ball.transform.localScale );
							ball.AttachSpecial( obj );
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns to normal play: materials, visuals and pitch reset, then a stage-clear check, since
	/// balls destroyed during the fever may have left no successful cell.
	/// </summary>
	void FeverEnd() {
		feverMode = (int)FeverMode.Off;
		grid.ForEachBalls( ball => {
			ball.UpdateMaterial();
		});
		feverBg.SetActive( false );
		feverFlower.gameObject.SetActive( false );
		feverUsual.SetActive( true );
		feverEff.SetActive( false );
		feverGauge.SetActive( false );
		BGM_GameIn.pitch = 1f;
		// ballDestroyed is cleared right after, so Update does not repeat this check on the next
		// frame.
		if( CheckStageClear() ) {
			StageClear();
			
		}
		ballDestroyed = false;
		guidePath.ResetTimer();

		if( pet != null ) {
			pet.Idle();
		}

		// Ends coin mode: for every ball that still has a special, a pooled coin is spawned and
		// passed to DettachSpecial, and fevercoindettatch is set.
		if( feverCoinmode ) {
			feverCoinmode = false;
			for( int x = 0; x < grid.NumX; ++x ) {
				for( int y = 0; y < grid.NumY; ++y ) {
					Ball ball = grid.GetStackedBall( x, y );
					if( ball && ball.HasSpecial() ) {
						fevercoindettatch = true;
						GameObject obj = poolCoin.Spawn( Vector3.zero, Quaternion.identity, ball.transform.localScale );
						ball.DettachSpecial( obj );
					}
				}
			}
		}
	}

	/// <summary>
	/// Live skill effect objects. DoGameOver waits until all of them are gone.
	/// </summary>
	List< GameObject > skillEffecting = new List< GameObject >();
	public void AddSkillEffecting( GameObject skill ) {
		skillEffecting.Add( skill );
	}

	/// <summary>
	/// Prunes entries whose objects have been destroyed, which compare equal to null under Unity,
	/// walking backwards so RemoveAt does not skip items. Returns true while any remain.
	/// </summary>
	public bool IsSkillEffecting() {
		for( int i = skillEffecting.Count - 1; i >= 0; --i ) {
			GameObject effect = skillEffecting[ i ];
			if( effect == null ) {
				skillEffecting.RemoveAt( i );
			}
		}
		return skillEffecting.Count > 0;
	}

	/// <summary>
	/// Re-keys score and coin every 0.4 seconds for as long as the board exists.
	/// </summary>
	IEnumerator UpdateCheckSum()
	{
		while( true )
		{
			ChangeCheckSum();
			yield return new WaitForSeconds( 0.4f );
		}
	}

	/// <summary>
	/// Reads the plain values with the old key before picking a new one, then writes them back
	/// under the new key. For example, score 100 under key 5 is stored as 97 and reads back as 100
	/// under any key. Changing the key first would corrupt both values.
	/// </summary>
	void ChangeCheckSum()
	{
		int t_coin = coin;
		int t_score = score;
		
		checksum = (int)( UnityEngine.Random.value * 10000000 );
		
		coin = t_coin;
		score = t_score;
	}

	//Test
	public Ball.BallKind testBallKind = Ball.BallKind.Bomb;
	public GameObject testSpecial;
	
    /// <summary>
    /// Dispatches a special item by its function type. StopTime starts a 20-second Mode time stop,
    /// only when none is running, and switches the fever gauge to it. Item types not listed do
    /// nothing here.
    /// </summary>
    public void UseSpItems( DalleRix.ItemDB.ItemData itemData, Transform trans ) {
		if( itemData.FuncItemType == DalleRix.FuncItemType.Bomb ) {
			StartCoroutine( Bomb( trans ) );
		} else if( itemData.FuncItemType == DalleRix.FuncItemType.RemoveGhost ) {
			StartCoroutine( DisableGhost() );
        } else if( itemData.FuncItemType == DalleRix.FuncItemType.StopTime ) {
			if( !IsTimeStopped() ) {
				mode.ModeStart( 20.0f, trans, remainTime );
				StopTimerFevergauge();
			}
        } else if (itemData.FuncItemType == DalleRix.FuncItemType.Angel) {
			autoBot.SetAngel( trans );
		} else if( itemData.FuncItemType == DalleRix.FuncItemType.RemoveMob ) {
			StartCoroutine( DisableMob() );
		}
    }

    /// <summary>
    /// Shows the item effect flying to screen centre in 0.5 seconds and restarts the guide timer.
    /// About 0.8 seconds later it runs Grid.Bomb, then 0.8 seconds after that it checks whether the
    /// stage is cleared.
    /// </summary>
    private IEnumerator Bomb(Transform trans)
    {
        Singleton<Sounds>.instance.Play("Eff_SkillAppear");
        var eff = Factory.Create( "Effect/Eff_Items1", trans, Vector3.zero, Quaternion.identity, Vector3.one, true);
        var scpos = new Vector3(Screen.width/2, Screen.height/2,0);
        var pos = Camera.main.ScreenPointToRay(scpos).origin;
        pos.z = -200;
        iTween.MoveTo(eff, iTween.Hash(
            "position", pos, "easetype", iTween.EaseType.linear, "time",0.5f));
        guidePath.ResetTimer();

        yield return new WaitForSeconds( 0.8f );
        Grid.Bomb();
        yield return new WaitForSeconds( 0.8f );

        if( CheckStageClear() ) {
            StageClear();
        }
    }

	/// <summary>
	/// Removes ghosts through the grid and finishes after one frame.
	/// </summary>
	private IEnumerator DisableGhost() {
		Grid.RemoveGhost();
		yield return null;
	}

	/// <summary>
	/// Gives the grid a one-second lead between its preDisableMob and DisableMob steps.
	/// </summary>
	private IEnumerator DisableMob()
	{
		Grid.preDisableMob();
		yield return new WaitForSeconds( 1.0f );
		Grid.DisableMob();
	}

	/// <summary>
	/// True while Mode's time stop is running.
	/// </summary>
	public bool IsTimeStopped() {
		return mode.IsModeSatrt();
	}

	/// <summary>
	/// Called after a fever ends, so a time stop that started during the fever takes over the
	/// gauge.
	/// </summary>
	void CheckOtherMode() {
		if( IsTimeStopped() ) {
			StopTimerFevergauge();
		}
	}

	/// <summary>
	/// Only from Off: the gauge length becomes Mode's remaining time, so Update's countdown ends
	/// the TimeStop mode together with the time stop. A running fever is left alone, and
	/// CheckOtherMode retries once it ends.
	/// </summary>
	void StopTimerFevergauge() {
		if( feverMode == (int)FeverMode.Off ) {
			feverMode = (int)FeverMode.TimeStop;
			feverTime = mode.fremainTime();
			feverremain = feverTime;
			feverFlower.gameObject.SetActive( true );
			feverUsual.SetActive( false );
		}
	}
}
