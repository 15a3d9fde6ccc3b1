/*
 * Runs the flow of play: StartStage picks one row of STAGETABLE into pRow, and FixedUpdate then
 * steps gameState, calling Play on each fixed step in PLAYING or PHASE_START so aliens, slots,
 * planets, animals and items spawn and fire is ordered, each on its own timer. Kill reports arrive
 * through EnemyDied, AnimalDied and PlanetDied, which add score and feed CountKill. In story mode
 * a met quota or a dead planet leads to ClearStage; in challenge mode a full wave sets pNextWave,
 * and the next Play starts the following row. SetGameState changes gameState, zeroes pTimer_state
 * and tells the display, and the clear and ending states then advance by time in FixedUpdate.
 * gValueHolder.gameType 0 selects story behaviour.
 */
using UnityEngine;

/// <summary>
/// Directs play in ScenePlay: starts stages (story) and waves (challenge), makes aliens, slots,
/// planets, animals and items from the stage table, orders fire, scores kills, and runs the clear,
/// the game over and the ending. gameState is read by many other classes, so every state name here
/// must match the names they compare against.
/// </summary>
public class CS_GameManager : MonoBehaviour {

	/// <summary>
	/// DropItem instantiates this template, and pItem holds the live copy, so the manager drops a
	/// new item only when none of its own is still out.
	/// </summary>
	public GameObject		Pf_Item;
	/// <summary>
	/// This crowd is spawned at the Earth's position when ENDING_5 starts and is kept in
	/// pEndPeople, so CREDIT_0 can start its animation and GameInit can erase it.
	/// </summary>
	public GameObject		Pf_EndPeople;

	/// <summary>
	/// GetBGM picks stage_0 for rows below 15 and stage_1 from row 15 on, and boss for story rows
	/// that have a planet; BGM_ending starts at CREDIT_0.
	/// </summary>
	public AudioClip		BGM_stage_0;
	public AudioClip		BGM_stage_1;
	public AudioClip		BGM_boss;
	public AudioClip		BGM_ending;

	// 宇宙人の出現ゾーン（上方のY）
	public const int		APPEAR_UE_Y			= 1300;

	// 各状態の長さ（秒）
	public const float		TIME_STAGE_START	= 3.5f;
	/// <summary>
	/// Challenge waves open in PHASE_START for this long while Play keeps running, whereas story
	/// stages wait TIME_STAGE_START in STAGE_START with nothing spawning.
	/// </summary>
	public const float		TIME_PHASE_START	= 3.0f;
	public const float		TIME_CLEAR_1		= 2.5f;
	/// <summary>
	/// STAGE_CLEAR_2 ends once nothing killable is left, but never before MIN seconds and never
	/// after MAX seconds.
	/// </summary>
	public const float		TIME_CLEAR_2_MIN	= 1.0f;
	public const float		TIME_CLEAR_2_MAX	= 10.0f;

	// 出現の間隔（秒）
	public const float		INTERVAL_MAKE		= 1.0f;
	/// <summary>
	/// The animal and slot intervals are seconds of an empty field before a new group or pattern
	/// comes; CLIP is the period of the off-screen sweep.
	/// </summary>
	public const float		INTERVAL_ANIMAL		= 3.0f;
	public const float		INTERVAL_SLOT		= 2.0f;
	public const float		INTERVAL_CLIP		= 5.0f;
	/// <summary>
	/// Each item check draws a new wait in this range; a drop is skipped, not delayed, while an
	/// item is still out.
	/// </summary>
	public const float		INTERVAL_ITEM_MIN	= 15.0f;
	public const float		INTERVAL_ITEM_MAX	= 25.0f;

	[HideInInspector]
	public int				score;
	[HideInInspector]
	public string			gameState;
	[HideInInspector]
	public bool				highScoreRenewed;
	[HideInInspector]
	public int				quota;
	[HideInInspector]
	public int				defaultQuota;

	private CS_ValueHolder		gValueHolder;
	private CS_SoundMachine		gSoundMachine;
	private CS_Platformer		gPlatformer;
	private CS_GUI_Menu			gMenu;
	private CS_GUI_Display		gDisplay;
	private CS_EnemyManager		gEnemyManager;
	private CS_TorpedoManager	gTorpedoManager;
	private CS_ExplosionManager	gExplosionManager;
	private CS_EffectManager	gEffectManager;
	private CS_Earth			gEarth;
	private CS_Bat				gBat;
	private GameObject			gCamera;

	private int				pRow;				// ステージ表の行
	/// <summary>
	/// Seconds spent in the current gameState; SetGameState sets it to 0 and FixedUpdate adds
	/// fixedDeltaTime.
	/// </summary>
	private float			pTimer_state;
	/// <summary>
	/// pTimer_make paces spawn attempts, while pTimer_sinceMake counts from the last alien actually
	/// made and gates the clip sweep in Play.
	/// </summary>
	private float			pTimer_make;
	private float			pTimer_sinceMake;
	private float			pTimer_fire;
	private float			pTimer_animal;
	private float			pTimer_slot;
	private float			pTimer_clip;
	/// <summary>
	/// StartStage does not reset this, so the item wait runs on across stages and waves; only
	/// GameInit restarts it.
	/// </summary>
	private float			pTimer_item;
	private float			pItemInterval;
	private int				pWaveKills;			// チャレンジ：このウェイブで倒した数
	private bool			pNextWave;
	/// <summary>
	/// Makes MakePlanet run once per stage; StartStage clears it.
	/// </summary>
	private bool			pPlanetMade;
	/// <summary>
	/// This stays false until the first pattern of the stage is laid out, which lets that first
	/// RollOut skip the INTERVAL_SLOT wait.
	/// </summary>
	private bool			pSlotRolled;
	private int				pMessageKind;		// 次のUpdateで出すメッセージ、-1でなし
	private CS_Item			pItem;
	private CS_EndPeople	pEndPeople;


	// =================================
	// ステージ表
	//
	// QUOTA:		ノルマ。惑星のある行では惑星がノルマ（1）で、この値はチャレンジのウェイブの長さ
	// KIND/LEVEL:	宇宙人A、B（B は -1 でなし）。スロットに入るのはAで、種類0か1、レベル2まで
	// NUM:			同時に出る宇宙人の数
	// SLOT:		RollOutSlots のパターン、-1でなし
	// PLANET:		惑星のレベル、-1でなし（ストーリーのみ）
	// ANIMAL:		動物のタイプ、-1でなし（2は父と子、3は母と赤ん坊、4は母だけ）
	// INTERVAL:	発射命令の間隔（0.1秒）
	// CURVE:		カーブ弾の割合（%）
	//
	private const int		T_QUOTA		= 0;
	/// <summary>
	/// Column indices into STAGETABLE, read through Tb for the current pRow.
	/// </summary>
	private const int		T_KIND_A	= 1;
	private const int		T_LEVEL_A	= 2;
	private const int		T_KIND_B	= 3;
	private const int		T_LEVEL_B	= 4;
	private const int		T_NUM		= 5;
	private const int		T_SLOT		= 6;
	private const int		T_PLANET	= 7;
	private const int		T_ANIMAL	= 8;
	private const int		T_INTERVAL	= 9;
	private const int		T_CURVE		= 10;

	/// <summary>
	/// Row 0, for example, has INTV 30, so an order comes every 3.0 s, and CURVE 0, so every shot
	/// is straight. Row 9 has a planet at level 0, so its story quota is 1, and its QUOTA of 16 is
	/// used only as the challenge wave length.
	/// </summary>
	private static readonly int[,] STAGETABLE	= new int[,] {
	//	QUOTA	KA	LA	KB	LB	NUM	SLOT	PLNT	ANML	INTV	CURVE
		{ 10,	0,	0,	-1,	-1,	3,	-1,		-1,		-1,		30,		0 },	// 0
		{ 12,	0,	0,	0,	1,	4,	-1,		-1,		-1,		28,		0 },	// 1
		{ 14,	0,	1,	-1,	-1,	3,	10,		-1,		-1,		26,		10 },	// 2	上から3体
		{ 15,	1,	0,	0,	1,	4,	-1,		-1,		-1,		26,		10 },	// 3	岩
		{ 10,	0,	0,	-1,	-1,	2,	-1,		-1,		0,		30,		0 },	// 4	動物
		{ 18,	0,	1,	2,	0,	5,	-1,		-1,		-1,		25,		20 },	// 5
		{ 18,	1,	0,	1,	1,	5,	-1,		-1,		-1,		25,		10 },	// 6	岩と煙幕
		{ 18,	0,	1,	0,	2,	5,	1,		-1,		-1,		24,		20 },	// 7	スロット1つ
		{ 20,	0,	2,	-1,	-1,	6,	0,		-1,		-1,		24,		20 },	// 8	5列4段
		{ 16,	0,	1,	1,	0,	4,	-1,		0,		0,		25,		20 },	// 9	惑星0
		{ 22,	2,	0,	0,	1,	5,	-1,		-1,		-1,		22,		20 },	// 10
		{ 22,	0,	2,	1,	1,	6,	2,		-1,		-1,		22,		25 },	// 11	地球のまわりに10体
		{ 24,	0,	1,	2,	1,	6,	-1,		-1,		-1,		22,		30 },	// 12
		{ 24,	1,	1,	1,	2,	5,	-1,		-1,		-1,		24,		20 },	// 13	レーザー
		{ 12,	0,	1,	-1,	-1,	3,	-1,		-1,		1,		25,		20 },	// 14	動物
		{ 26,	0,	2,	0,	3,	6,	11,		-1,		-1,		20,		30 },	// 15	横スクロール
		{ 26,	1,	0,	2,	1,	6,	3,		-1,		-1,		20,		30 },	// 16	地球のまわりに16体
		{ 14,	0,	2,	-1,	-1,	4,	-1,		-1,		2,		22,		30 },	// 17	父と子
		{ 28,	0,	2,	2,	2,	6,	12,		-1,		-1,		20,		35 },	// 18	左右にスライド
		{ 26,	0,	2,	1,	1,	5,	-1,		1,		-1,		20,		30 },	// 19	惑星1
		{ 30,	1,	1,	0,	3,	7,	4,		-1,		-1,		18,		35 },	// 20	上空に20体
		{ 30,	2,	2,	0,	2,	6,	-1,		-1,		-1,		18,		40 },	// 21
		{ 30,	0,	2,	1,	2,	7,	5,		-1,		-1,		18,		40 },	// 22	地球の上に16体
		{ 32,	0,	3,	2,	1,	7,	-1,		-1,		-1,		16,		40 },	// 23
		{ 16,	0,	2,	-1,	-1,	4,	-1,		-1,		4,		20,		35 },	// 24	母
		{ 34,	1,	2,	0,	3,	7,	0,		-1,		-1,		16,		45 },	// 25
		{ 34,	0,	2,	1,	1,	8,	2,		-1,		-1,		15,		45 },	// 26
		{ 36,	2,	2,	0,	3,	8,	-1,		-1,		-1,		14,		50 },	// 27
		{ 18,	0,	3,	-1,	-1,	5,	-1,		-1,		3,		15,		50 },	// 28	母と赤ん坊
		{ 36,	0,	3,	2,	2,	6,	-1,		2,		-1,		14,		50 },	// 29	惑星2
	};

	// エンディングの順番と長さ（秒）
	private static readonly string[] ENDINGSTATE	= new string[] {
		"ENDING_0", "ENDING_1", "ENDING_2", "ENDING_3", "ENDING_5", "CREDIT_0", "CREDIT_1", "CREDIT_2", "STAGE_CLEAR_3"
	};


	/// <summary>
	/// ENDINGTIME[i] is how long ENDINGSTATE[i] lasts before FixedUpdate moves on to ENDINGSTATE[i
	/// + 1]. For example, ENDING_0 lasts 3.0 s and CREDIT_2 lasts 5.0 s. The last state,
	/// STAGE_CLEAR_3, has no time entry, so it stays.
	/// </summary>
	private static readonly float[] ENDINGTIME		= new float[] {
		3.0f, 4.0f, 4.0f, 3.0f, 3.0f, 4.0f, 4.0f, 5.0f
	};

	void Awake () {
		this.gameState		= string.Empty;
		// -1 means no message is pending for Update.
		this.pMessageKind	= -1;
	} // end of Awake

	void Start () {
		// タグで探すもの（シーンをまたいで残る）
		this.gValueHolder	= GameObject.FindWithTag ("ValueHolder").GetComponent<CS_ValueHolder> ();
		this.gSoundMachine	= GameObject.FindWithTag ("SoundMachine").GetComponent<CS_SoundMachine> ();
		this.gPlatformer	= GameObject.FindWithTag ("Platformer").GetComponent<CS_Platformer> ();
		this.gMenu			= GameObject.FindWithTag ("Menu").GetComponent<CS_GUI_Menu> ();
		// 得点表示はカンバスがシーンのロード時に作ったもの
		this.gDisplay		= GameObject.FindWithTag ("Canvas").GetComponent<CS_Canvas> ().pGUI_Display;

		// 名前で探すもの（このシーンのもの）
		this.gEnemyManager		= GameObject.Find ("EnemyManager").GetComponent<CS_EnemyManager> ();
		this.gTorpedoManager	= GameObject.Find ("TorpedoManager").GetComponent<CS_TorpedoManager> ();
		this.gExplosionManager	= GameObject.Find ("ExplosionManager").GetComponent<CS_ExplosionManager> ();
		this.gEffectManager		= GameObject.Find ("EffectManager").GetComponent<CS_EffectManager> ();
		this.gEarth				= GameObject.Find ("Earth").GetComponent<CS_Earth> ();
		this.gBat				= GameObject.Find ("Bat").GetComponent<CS_Bat> ();
		this.gCamera			= GameObject.Find ("Main Camera");

		// Start always begins a fresh game, which counts a play and sets score to 0.
		this.GameInit (false);

	} // end of Start


	// =================================
	// ゲームの初期化
	// theContinue: true ならゲームオーバーからのコンティニューでスコアを引き継ぐ
	//
	public void GameInit ( bool theContinue ) {
		// A continue keeps score and the play count; everything after this block is reset in both
		// cases.
		if (!theContinue) {
			this.score	= 0;
			if (this.gValueHolder.gameType == 0) {
				this.gValueHolder.playcount_0++;
				this.gValueHolder.SetPlayerPrefs ("playcount_0");
			} else {
				this.gValueHolder.playcount_1++;
				this.gValueHolder.SetPlayerPrefs ("playcount_1");
			}
			PlayerPrefs.Save ();
		}
		this.highScoreRenewed	= false;

		// 場の掃除。アイテムは Erase から NullItem が呼ばれる
		if (this.pItem != null) {
			this.pItem.Erase ();
		}
		if (this.pEndPeople != null) {
			this.pEndPeople.Erase ();
			this.pEndPeople	= null;
		}
		// Resets every manager plus the Earth and the bat, whereas StageInit resets only enemies
		// and torpedoes.
		this.gEnemyManager.Reset ();
		this.gTorpedoManager.Reset ();
		this.gExplosionManager.Reset ();
		this.gEffectManager.Reset ();
		this.gEarth.Reset ();
		this.gBat.Reset ();

		this.gDisplay.GameInit ();
		this.gMenu.SetButtons ("play");

		this.pTimer_item	= 0f;
		// The item wait restarts here and nowhere else between stages.
		this.pItemInterval	= Random.Range (INTERVAL_ITEM_MIN, INTERVAL_ITEM_MAX);

		this.StartStage ();

	} // end of GameInit


	// =================================
	// 次のステージへ（ストーリー、表示の次へボタンから）
	//
	public void StageInit () {
		// stageNum must move on before StartStage reads its row, or the same stage would repeat.
		this.gValueHolder.stageNum++;

		// 前のステージの残り（飛び去った惑星、スロット、岩）を片付ける
		this.gEnemyManager.Reset ();
		this.gTorpedoManager.Reset ();

		this.StartStage ();

	} // end of StageInit


	// =================================
	// ステージ（ウェイブ）の開始
	//
	private void StartStage () {
		// GetRow maps stageNum to a table row, so every Tb call below reads the new stage.
		this.pRow	= this.GetRow ();

		// ノルマ。チャレンジは -1 で「?」と表示される
		if (this.gValueHolder.gameType == 0) {
			// In story mode a planet row needs only the planet: quota 1, which PlanetDied sets to
			// 0.
			if (0 <= this.Tb (T_PLANET)) {
				this.defaultQuota	= 1;
			} else {
				this.defaultQuota	= this.Tb (T_QUOTA);
			}
		} else {
			this.defaultQuota	= -1;
		}
		this.quota	= this.defaultQuota;

		this.pWaveKills		= 0;
		this.pNextWave		= false;
		this.pPlanetMade	= false;
		this.pSlotRolled	= false;
		this.pTimer_make	= INTERVAL_MAKE;	// 最初の1体はすぐに
		this.pTimer_sinceMake	= 0f;
		this.pTimer_fire	= 0f;
		// Because the timer starts at INTERVAL_ANIMAL, the first group comes on the first Play
		// step where no killable animal is alive.
		this.pTimer_animal	= INTERVAL_ANIMAL;
		this.pTimer_slot	= 0f;
		this.pTimer_clip	= 0f;

		// 前のウェイブのスロットは外す。載っていた宇宙人は自由になる
		this.gEnemyManager.ClearSlotList ();
		this.gEnemyManager.SetEnemyZone (APPEAR_UE_Y);

		if (this.gValueHolder.gameType == 0) {
			this.SetGameState ("STAGE_START");
			// Story mode records the last stage played and saves it at once.
			this.gValueHolder.lastPlayedStage	= this.gValueHolder.stageNum;
			this.gValueHolder.SetPlayerPrefs ("lastPlayedStage");
			PlayerPrefs.Save ();
		} else {
			this.SetGameState ("PHASE_START");
		}
		this.gDisplay.RefreshStage ();
		this.gDisplay.RefreshQuota ();

		this.gSoundMachine.PlayBGM (this.GetBGM ());

	} // end of StartStage


	// =================================
	// 状態の変更
	// 地球からは GAME_OVER が来る。チャレンジでは GAME_OVER_B になる
	//
	public void SetGameState ( string theState ) {
		if (theState == "GAME_OVER") {
			// A GAME_OVER that arrives while already in either game-over state is dropped, so the
			// record save and menu change run once.
			if (this.IsOver ()) {
				return;
			}
			if (this.gValueHolder.gameType == 1) {
				theState	= "GAME_OVER_B";
			}
		}

		this.gameState		= theState;
		this.pTimer_state	= 0f;

		switch (theState) {
		case "STAGE_START":
			this.gDisplay.SetState (theState);
			// Update shows these message kinds on its next frame: 10 for story start, 20 for wave
			// start, 11 for clear and 12 for game over.
			this.pMessageKind	= 10;
			break;

		case "PHASE_START":
			this.gDisplay.SetState (theState);
			this.pMessageKind	= 20;
			break;

		case "STAGE_CLEAR_1":
			// The display gets the plain STAGE_CLEAR name, not the numbered step.
			this.gDisplay.SetState ("STAGE_CLEAR");
			this.pMessageKind	= 11;
			break;

		case "STAGE_CLEAR_2":
			// ---------------------------------
			// 残りはエネミーマネージャが片付ける。表示はそのまま
			break;

		case "STAGE_CLEAR_3":
			// 掃除の得点も入ったので、ハイスコアをもう一度記録
			this.SaveHighScore_0 ();
			this.gDisplay.SetState (theState);
			this.gEffectManager.ExitAll ();
			break;

		case "GAME_OVER":
			// ---------------------------------
			// ストーリー
			this.SaveHighScore_0 ();
			this.gDisplay.SetState (theState);
			this.GameOverCommon ();
			break;

		case "GAME_OVER_B":
			// ---------------------------------
			// チャレンジ：記録更新なら表示が知らせる
			this.highScoreRenewed	= this.gValueHolder.highScore_1 < this.score;
			if (this.highScoreRenewed) {
				this.gValueHolder.highScore_1	= this.score;
				this.gValueHolder.SetPlayerPrefs ("highScore_1");
				PlayerPrefs.Save ();
			}
			this.gDisplay.SetState (theState);
			this.GameOverCommon ();
			break;

		case "ENDING_5":
			// ---------------------------------
			// 惑星の最後の大爆発、群衆の登場。表示は ENDING_3 のまま
			if (this.gEnemyManager.planet != null) {
				this.gEnemyManager.planet.SetState (CS_Planet.EXPLODE);
			}
			// The crowd spawns at the Earth's position; its animation waits for CREDIT_0.
			GameObject thePeopleObject	= Instantiate (
				this.Pf_EndPeople,
				this.gEarth.transform.position,
				Quaternion.identity
			);
			this.pEndPeople	= thePeopleObject.GetComponent<CS_EndPeople> ();
			break;

		case "CREDIT_0":
			// 群衆の Start は済んでいるので、ここで歓声を始める
			this.gDisplay.SetState (theState);
			if (this.pEndPeople != null) {
				this.pEndPeople.BeginAnimation ();
			}
			this.gSoundMachine.PlayBGM (this.BGM_ending);
			break;

		default:
			// PLAYING, ENDING_0-3, CREDIT_1-2
			this.gDisplay.SetState (theState);
			break;
		}

	} // end of SetGameState

	private void GameOverCommon () {
		this.pMessageKind	= 12;
		this.gMenu.SetButtons ("over");
		// 地表爆発の爆風に巻き込まれないように岩を剥がす
		this.gEnemyManager.DetachAllTheRocks ();
		this.gSoundMachine.FadeBGM ();
	}

	// ストーリーのハイスコア
	private void SaveHighScore_0 () {
		// The compare is strict. This runs at clear, at STAGE_CLEAR_3 and at the story game over,
		// so a record is saved as soon as it is passed.
		if (this.gValueHolder.highScore_0 < this.score) {
			this.gValueHolder.highScore_0	= this.score;
			this.gValueHolder.SetPlayerPrefs ("highScore_0");
			PlayerPrefs.Save ();
		}
	}

	private bool IsOver () {
		return (this.gameState == "GAME_OVER" || this.gameState == "GAME_OVER_B");
	}


	// =================================
	// ステージクリア（ストーリー）
	//
	private void ClearStage () {
		// 記録
		if (this.gValueHolder.clearedStageNum < this.gValueHolder.stageNum) {
			// The value is only ever raised, so replaying an earlier stage keeps the furthest
			// clear.
			this.gValueHolder.clearedStageNum	= this.gValueHolder.stageNum;
			this.gValueHolder.SetPlayerPrefs ("clearedStageNum");
		}
		PlayerPrefs.Save ();
		this.SaveHighScore_0 ();

		this.gSoundMachine.FadeBGM ();

		// 最終ステージはエンディングから
		if (this.gValueHolder.stageNum == CS_ValueHolder.STAGEMAX - 1) {
			// The last stage runs through the timed ENDINGSTATE chain and ends in STAGE_CLEAR_3,
			// skipping STAGE_CLEAR_1 and STAGE_CLEAR_2.
			this.SetGameState ("ENDING_0");
		} else {
			this.SetGameState ("STAGE_CLEAR_1");
		}
	} // end of ClearStage


	// =================================
	// 更新
	//
	void Update () {
		// メッセージは全員の Start の後で出す（エフェクトマネージャの Reset に消されないように）
		if (0 <= this.pMessageKind) {
			// The effect is made as a child of the camera transform; the kind is reset so it is
			// made only once.
			this.gEffectManager.MakeEffectUnderParent (this.pMessageKind, this.gCamera.transform);
			this.pMessageKind	= -1;
		}
	} // end of Update

	void FixedUpdate () {
		this.pTimer_state	+= Time.fixedDeltaTime;

		switch (this.gameState) {
		case "STAGE_START":
			// STAGE_START spawns nothing; play begins 3.5 s in, when PLAYING is set.
			if (TIME_STAGE_START <= this.pTimer_state) {
				this.SetGameState ("PLAYING");
			}
			break;

		case "PHASE_START":
			// ウェイブの合間も戦いは続く
			this.Play ();
			// Play can start the next wave through StartStage, which sets PHASE_START again and
			// zeroes pTimer_state, so this check reads the state and timer as Play left them.
			if (this.gameState == "PHASE_START" && TIME_PHASE_START <= this.pTimer_state) {
				this.SetGameState ("PLAYING");
			}
			break;

		case "PLAYING":
			this.Play ();
			break;

		case "STAGE_CLEAR_1":
			if (TIME_CLEAR_1 <= this.pTimer_state) {
				this.SetGameState ("STAGE_CLEAR_2");
			}
			break;

		case "STAGE_CLEAR_2":
			// 全部片付いたら（長くても TIME_CLEAR_2_MAX で）次へ
			if (TIME_CLEAR_2_MAX <= this.pTimer_state ||
				(TIME_CLEAR_2_MIN <= this.pTimer_state && this.GetDiableNum () == 0)) {
				// With MIN 1.0 and MAX 10.0, a field already empty at 0.4 s still waits until 1.0
				// s, and a field never emptied moves on at 10.0 s.
				this.SetGameState ("STAGE_CLEAR_3");
			}
			break;

		default:
			// ---------------------------------
			// エンディング
			for (int i = 0; i < ENDINGTIME.Length; i++) {
				// The loop stops at ENDINGTIME.Length, so i + 1 stays inside ENDINGSTATE. States
				// not listed, such as STAGE_CLEAR_3 or the game-over states, fall through with no
				// change.
				if (this.gameState == ENDINGSTATE [i]) {
					if (ENDINGTIME [i] <= this.pTimer_state) {
						this.SetGameState (ENDINGSTATE [i + 1]);
					}
					break;
				}
			}
			break;
		}

	} // end of FixedUpdate


	// =================================
	// プレイ中
	//
	private void Play () {
		float dt	= Time.fixedDeltaTime;

		// チャレンジ：ウェイブを倒したら次のウェイブ
		if (this.pNextWave) {
			// Challenge mode moves to the next stageNum, and with it the next row; the return
			// means nothing else spawns on this step.
			this.gValueHolder.stageNum++;
			this.StartStage ();
			return;
		}

		// 惑星（ストーリーのみ）
		if (this.gValueHolder.gameType == 0 && 0 <= this.Tb (T_PLANET) && !this.pPlanetMade) {
			// Story mode only; the PLANET column is ignored in challenge mode.
			this.gEnemyManager.MakePlanet (this.Tb (T_PLANET));
			this.pPlanetMade	= true;
		}

		// スロット。消えていくパターンは無くなったら並べ直す
		if (0 <= this.Tb (T_SLOT) && this.gEnemyManager.slotList.Count == 0) {
			// This timer runs only while no slots are out. The first pattern of a stage comes at
			// once; later ones come after INTERVAL_SLOT seconds with the field empty.
			this.pTimer_slot	+= dt;
			if (!this.pSlotRolled || INTERVAL_SLOT <= this.pTimer_slot) {
				this.RollOut (this.Tb (T_SLOT));
				this.pSlotRolled	= true;
				this.pTimer_slot	= 0f;
			}
		}

		// 宇宙人
		this.pTimer_make		+= dt;
		this.pTimer_sinceMake	+= dt;
		// MakeAliens may make nothing, for example when NUM aliens are already out, but the timer
		// resets anyway, so attempts come once per second.
		if (INTERVAL_MAKE <= this.pTimer_make) {
			this.pTimer_make	= 0f;
			this.MakeAliens ();
		}

		// 動物。群れが全滅したら次の群れ
		if (0 <= this.Tb (T_ANIMAL) && this.GetAnimalNum () == 0) {
			// This runs only while no killable animal is left, so a new group waits 3 s after the
			// last one is finished.
			this.pTimer_animal	+= dt;
			if (INTERVAL_ANIMAL <= this.pTimer_animal) {
				this.pTimer_animal	= 0f;
				this.MakeAnimals (this.Tb (T_ANIMAL));
			}
		}

		// 発射命令
		this.pTimer_fire	+= dt;
		// INTERVAL is in tenths of a second: 30 gives an order every 3.0 s, and 14 gives one every
		// 1.4 s.
		if (this.Tb (T_INTERVAL) * 0.1f <= this.pTimer_fire) {
			this.pTimer_fire	= 0f;
			this.OrderFire ();
		}

		// アイテム。出ていないときだけ
		this.pTimer_item	+= dt;
		if (this.pItemInterval <= this.pTimer_item) {
			this.pTimer_item	= 0f;
			// The wait is redrawn even while an item is still out, so that turn is lost rather
			// than queued.
			this.pItemInterval	= Random.Range (INTERVAL_ITEM_MIN, INTERVAL_ITEM_MAX);
			if (this.pItem == null) {
				this.DropItem ();
			}
		}

		// 画面外に出たまま戻らない宇宙人を消す
		// スロットは画面外を回るので除く。上から来たばかりの宇宙人も画面外なので、しばらく誰も出ていない時だけ
		this.pTimer_clip	+= dt;
		if (INTERVAL_CLIP <= this.pTimer_clip) {
			this.pTimer_clip	= 0f;
			// The sweep runs only on slotless rows, and only when 3 s have passed since the last
			// alien was made.
			if (this.Tb (T_SLOT) < 0 && 3.0f <= this.pTimer_sinceMake) {
				this.gEnemyManager.ClipAllEnemies ();
			}
		}

	} // end of Play


	// =================================
	// 宇宙人の発生
	//
	private void MakeAliens () {
		// The NUM column caps how many aliens are alive at once; row 0 allows 3.
		if (this.Tb (T_NUM) <= this.gEnemyManager.GetEnemyNum (-1, -1, 0, true)) {
			return;
		}

		// When the row has a B, it is chosen half the time.
		bool useB	= (0 <= this.Tb (T_KIND_B) && Random.value < 0.5f);

		if (0 <= this.Tb (T_SLOT)) {
			// ---------------------------------
			// スロットにはAが入る。Bは自由に飛ぶ
			int slotNum	= this.gEnemyManager.GetVacantSlotNum ();
			// A vacant slot gets A unless B was chosen and a further 60% roll passes. With a B
			// present, A fills the slot 70% of the time (1 - 0.5 × 0.6).
			if (0 <= slotNum && !(useB && Random.value < 0.6f)) {
				// 落ちてくるスロットには直接つける
				int appearFrom	= Random.Range (0, 3);
				// Pattern 10 uses entry 10 instead of a random entry from 0 to 2.
				if (this.Tb (T_SLOT) == 10) {
					appearFrom	= 10;
				}
				this.gEnemyManager.MakeEnemyForSlot (this.Tb (T_KIND_A), this.Tb (T_LEVEL_A), slotNum, appearFrom);
				this.pTimer_sinceMake	= 0f;
			} else if (0 <= this.Tb (T_KIND_B)) {
				this.MakeFreeAlien (this.Tb (T_KIND_B), this.Tb (T_LEVEL_B));
			}
		} else if (useB) {
			this.MakeFreeAlien (this.Tb (T_KIND_B), this.Tb (T_LEVEL_B));
		} else {
			this.MakeFreeAlien (this.Tb (T_KIND_A), this.Tb (T_LEVEL_A));
		}
	} // end of MakeAliens

	// 上方、奥、手前から、ねらいうちの帯へ
	private void MakeFreeAlien ( int theKind, int theLevel ) {
		float	upper	= this.gEnemyManager.homingUpperLimit;
		float	lower	= this.gEnemyManager.homingLowerLimit;
		// The destination x lies in [-350, 350), y lies between the homing limits, and z is 0.
		Vector3 theDestination	= new Vector3 (Random.value * 700f - 350f, lower + Random.value * (upper - lower), 0f);
		Vector3 thePosition		= theDestination;

		if (theKind == 2) {
			// ANEMONE は見えないまま目的地で待つ。発射命令で浮上する
		} else {
			// Random.Range with ints returns 0, 1 or 2, so the three entries are equally likely.
			switch (Random.Range (0, 3)) {
			case 0:
				// 上方（Z=0 なのでそのままホーミング）
				thePosition.y	= this.gEnemyManager.appearUeY;
				break;

			case 1:
				// 奥
				thePosition.z	= this.gEnemyManager.appearOkuZ;
				break;

			default:
				// 手前：カメラと目的地を結ぶ線の上なので画面内に見える
				Vector3 camPosition	= this.gCamera.transform.position;
				// The start point is one eighth of the way from the camera to the destination,
				// then moved to appearTemaeZ. For example, with the camera at x 0, a destination
				// at x 320 starts at x 40.
				thePosition	= camPosition + (theDestination - camPosition) / 8.0f;
				thePosition.z	= this.gEnemyManager.appearTemaeZ;
				break;
			}
		}

		this.gEnemyManager.MakeEnemy (theKind, theLevel, thePosition, theDestination);
		this.pTimer_sinceMake	= 0f;
	} // end of MakeFreeAlien


	// =================================
	// スロットの展開
	//
	private void RollOut ( int thePattern ) {
		// Patterns 1, 11 and 12 pass their own last three numbers; every other pattern passes
		// zeros.
		switch (thePattern) {
		case 1:
			// 1つだけ
			this.gEnemyManager.RollOutSlots (1, 0, 0, 0, 0f, 900f, 0f);
			break;

		case 11:
			// 画面の端から端へ
			float side	= (Random.value < 0.5f) ? -1f : 1f;
			// side picks -1 or 1 at random and flips the sign of the first and last of the three
			// numbers; the middle one lies between 700 and 900.
			this.gEnemyManager.RollOutSlots (11, 0, 0, 0, -700f * side, 700f + Random.value * 200f, 150f * side);
			break;

		case 12:
			// 左右にスライド
			this.gEnemyManager.RollOutSlots (12, 0, 0, 0, 0f, 800f, 120f);
			break;

		default:
			this.gEnemyManager.RollOutSlots (thePattern, 0, 0, 0, 0f, 0f, 0f);
			break;
		}
	} // end of RollOut


	// =================================
	// 動物の発生
	// 子も赤ん坊も animalList[0] を親にするので、親から先に作る
	//
	private void MakeAnimals ( int theType ) {
		switch (theType) {
		case 2:
			// 父と子
			this.gEnemyManager.MakeAnimal (1);
			for (int i = 0; i < 3; i++) {
				this.gEnemyManager.MakeAnimal (2);
			}
			break;

		case 3:
			// 母と赤ん坊1列
			this.gEnemyManager.MakeAnimal (4);
			// Each baby gets its column index, from 0 up to BABYCOLUMN - 1.
			for (int i = 0; i < CS_EnemyManager.BABYCOLUMN; i++) {
				this.gEnemyManager.MakeAnimal (3, i);
			}
			break;

		default:
			this.gEnemyManager.MakeAnimal (theType);
			break;
		}
	} // end of MakeAnimals


	// =================================
	// 発射命令
	//
	private void OrderFire () {
		CS_Enemy theEnemyController	= this.gEnemyManager.GetRandomEnemy (-1, true, 0);
		if (theEnemyController != null) {
			theEnemyController.Fire (this.GetFireKind ());
		}

		// 惑星も撃つ。レーザーは惑星が下や上を向いている時だけ出る
		CS_Planet thePlanet	= this.gEnemyManager.planet;
		// The planet is asked to fire only while it has life and is past APPEARING. Its fire kind
		// is rolled separately from the alien's.
		if (thePlanet != null && 0 < thePlanet.life && thePlanet.state != CS_Planet.APPEARING) {
			thePlanet.Fire (CS_Planet.TAMASPEED_0, this.GetFireKind ());
			thePlanet.FireLazer ();
		}
	} // end of OrderFire

	// 0: ストレート、1: カーブ
	private int GetFireKind () {
		// Random.value × 100 lies in [0, 100), so CURVE 0 never curves and CURVE 30 curves about
		// 30% of shots.
		if (Random.value * 100f < this.Tb (T_CURVE)) {
			return 1;
		}
		return 0;
	}


	// =================================
	// アイテムを落とす
	//
	private void DropItem () {
		// The item appears at an x in [-250, 250) and y 1100 (200 below APPEAR_UE_Y), falling at
		// 80 per second with a sideways drift in [-50, 50).
		GameObject theItemObject	= Instantiate (
			this.Pf_Item,
			new Vector3 (Random.value * 500f - 250f, APPEAR_UE_Y - 200, 0f),
			Quaternion.identity
		);

		this.pItem	= theItemObject.GetComponent<CS_Item> ();
		theItemObject.GetComponent<Rigidbody> ().velocity	= new Vector3 (Random.value * 100f - 50f, -80f, 0f);
	} // end of DropItem

	// アイテムが消える時に呼ばれる
	public void NullItem () {
		this.pItem	= null;
	}


	// =================================
	// 撃破
	// theOccasion: 0 バットで返した魚雷、1 バット、2 その他の魚雷、3 クリア時の掃除
	// theBonus: 発射体勢中に倒した
	//
	public void EnemyDied ( int thePoint, int theOccasion, bool theBonus, Vector3 thePosition ) {
		// Kills after game over add no score.
		if (this.IsOver ()) {
			return;
		}

		// Each condition doubles the points, so a returned-torpedo kill in firing stance scores
		// ×4: 100 points become 400. Occasions 1 and 2 alone score ×1.
		int magnification	= 1;
		if (theOccasion == 0) {
			magnification	*= 2;
		}
		if (theBonus) {
			magnification	*= 2;
		}
		this.score	+= thePoint * magnification;
		this.gEffectManager.MakeFloatingScore (thePosition, thePoint, magnification);

		// Sweep kills at clear still score but do not count toward the quota or the wave.
		if (theOccasion != 3) {
			this.CountKill ();
		}
	} // end of EnemyDied

	public void AnimalDied ( int theType, Vector3 thePosition ) {
		if (this.IsOver ()) {
			return;
		}

		// An unknown type scores 0 but still counts as a kill.
		int thePoint	= 0;
		switch (theType) {
		case 0:	thePoint	= CS_EnemyManager.POINT_ANIMAL_0;	break;
		case 1:	thePoint	= CS_EnemyManager.POINT_ANIMAL_1;	break;
		case 2:	thePoint	= CS_EnemyManager.POINT_ANIMAL_2;	break;
		case 3:	thePoint	= CS_EnemyManager.POINT_ANIMAL_3;	break;
		case 4:	thePoint	= CS_EnemyManager.POINT_ANIMAL_4;	break;
		}
		this.score	+= thePoint;
		this.gEffectManager.MakeFloatingScore (thePosition, thePoint, 1);

		this.CountKill ();
	} // end of AnimalDied

	// 惑星は PLAYING の時だけ死ぬ。惑星のステージはこれでクリア
	public void PlanetDied () {
		if (this.IsOver ()) {
			return;
		}

		this.score	+= CS_EnemyManager.POINT_PLANET;
		// Score is added even if the planet object is gone; only the floating number needs the
		// object.
		if (this.gEnemyManager.planet != null) {
			this.gEffectManager.MakeFloatingScore (this.gEnemyManager.planet.transform.position, CS_EnemyManager.POINT_PLANET, 1);
		}

		// Clears only in story mode, in PLAYING and on a planet row; a planet killed at any other
		// time just scores.
		if (this.gValueHolder.gameType == 0 && this.gameState == "PLAYING" && 0 <= this.Tb (T_PLANET)) {
			this.quota	= 0;
			this.gDisplay.RefreshQuota ();
			this.ClearStage ();
		}
	} // end of PlanetDied

	// ノルマ（ストーリー）とウェイブ（チャレンジ）を数える
	private void CountKill () {
		if (this.gValueHolder.gameType == 0) {
			// 惑星のステージでは惑星だけがノルマ
			if (this.gameState == "PLAYING" && this.Tb (T_PLANET) < 0 && 0 < this.quota) {
				// ClearStage leaves PLAYING, so any kills after the clear no longer count.
				this.quota--;
				this.gDisplay.RefreshQuota ();
				if (this.quota <= 0) {
					this.ClearStage ();
				}
			}
		} else if (this.gameState == "PLAYING" || this.gameState == "PHASE_START") {
			// 次のウェイブへの切り替えは FixedUpdate で（宇宙人の Die の途中なので）
			this.pWaveKills++;
			// The challenge wave length is the QUOTA column, so row 0 ends after 10 kills,
			// including kills made during PHASE_START.
			if (this.Tb (T_QUOTA) <= this.pWaveKills) {
				this.pNextWave	= true;
			}
		}
	} // end of CountKill


	// =================================
	// 言語の切り替え
	// HUD の文字は表示が直すので、ここはメッセージの文章を直す
	// ポーズ中なら、メニューを閉じた時の RestoreElements で直る
	//
	public void SetEJ () {
		this.gDisplay.RefreshStage ();
		this.gDisplay.RefreshQuota ();

		// While the pause menu is open, the message is left as it is.
		if (!this.gValueHolder.open_menu_pause) {
			switch (this.gameState) {
			case "STAGE_START":
			case "GAME_OVER":
			case "ENDING_1":
			case "ENDING_2":
			case "ENDING_3":
			case "CREDIT_0":
			case "CREDIT_1":
			case "CREDIT_2":
				this.gDisplay.SetState (this.gameState);
				break;
			}
		}
	} // end of SetEJ


	// =================================
	// 下請け
	//

	// ステージ表の行。チャレンジは30を越えたら後半の10行を繰り返す
	private int GetRow () {
		int theRow	= this.gValueHolder.stageNum;
		if (this.gValueHolder.gameType != 0 && CS_ValueHolder.STAGEMAX <= theRow) {
			// Past the table, challenge mode cycles rows 20 to 29: stageNum STAGEMAX gives row 20,
			// and STAGEMAX + 13 gives row 23.
			theRow	= 20 + (theRow - CS_ValueHolder.STAGEMAX) % 10;
		}
		// The clamp keeps story stageNum, and any negative value, inside the table.
		return Mathf.Clamp (theRow, 0, CS_ValueHolder.STAGEMAX - 1);
	}

	private int Tb ( int theColumn ) {
		return STAGETABLE [this.pRow, theColumn];
	}

	private AudioClip GetBGM () {
		if (this.gValueHolder.gameType == 0 && 0 <= this.Tb (T_PLANET)) {
			return this.BGM_boss;
		}
		if (this.pRow < 15) {
			return this.BGM_stage_0;
		}
		return this.BGM_stage_1;
	}

	// まだ倒せる動物の数（死にかけは数えない）
	private int GetAnimalNum () {
		int i	= 0;
		foreach (GameObject theAnimalObject in this.gEnemyManager.animalList) {
			// IsDiable leaves dying animals out, so a group that is only finishing its death
			// counts as gone.
			if (theAnimalObject.GetComponent<CS_Animal> ().IsDiable ()) {
				i++;
			}
		}
		return i;
	}

	// クリア時の掃除が残っている数
	private int GetDiableNum () {
		// Zero lets STAGE_CLEAR_2 end early.
		return this.gEnemyManager.GetEnemyNum (-1, -1, 0, true) + this.GetAnimalNum ();
	}

} // end of GameManager
