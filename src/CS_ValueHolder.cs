/*
 * Holds app-wide settings, screen layout metrics and saved player data in one object that survives
 * scene loads. Awake finds or instantiates the platformer and sound machine by tag, looks up the
 * menu, migrates and loads values from PlayerPrefs, and then computes the layout; Update
 * recomputes the layout when the screen aspect changes. The coin, bonus and purchase methods
 * update fields, write them with SetPlayerPrefs and refresh the menu; PlayerPrefs.Save runs after
 * purchases and on pause or quit. The daily bonus takes two calls in order: CheckBonus computes
 * bonus and opens a popup, and GiveBonus later grants it.
 */
using UnityEngine;

public class CS_ValueHolder : MonoBehaviour {	// インスタンスは、gameObjectにぶら下げられる。
	
	public GameObject Pf_platformer;
	public GameObject Pf_soundMachine;
	public GameObject Pf_OnScreenCatalog;
	
	public Texture Mask;
	public AudioClip If_purchase;

	
	private CS_Platformer gPlatformer;
	private CS_SoundMachine gSoundMachine;
	private CS_GUI_Menu gGUI_Menu;

	/// <summary>
	/// Coin amounts for consumable product IDs 0, 1 and 2 in PurchaseSuccesful; REWARD_COINS_0 is
	/// the amount given per rewarded video.
	/// </summary>
	public const int PURCHASE_COINS_0 = 50;
	public const int PURCHASE_COINS_1 = 150;
	public const int PURCHASE_COINS_2 = 300;
	public const int REWARD_COINS_0 = 1;

	/// <summary>
	/// BONUS_FIRST is the coin count used when no coins are saved yet; the two daily values feed
	/// CheckBonus.
	/// </summary>
	public const int BONUS_FIRST = 6;
	public const int BONUS_DAILY = 3;
	public const int BONUS_DAILY_MAX = 50;
	
	public const int FEE_STORY_BEGIN = 0;
	public const int FEE_STORY_SELECT = 1;
	public const int FEE_STORY_CONTINUE = 1;
	public const int FEE_CHALLENGE = 0;

	/// <summary>
	/// A logical canvas of 800 by 1200 units, whose ratio of 1.5 equals initialAspect; BANNERHEIGHT
	/// is the banner's height in those units.
	/// </summary>
	public const float LOGICALWIDTH = 800.0f;
	public const float LOGICALHEIGHT = 1200.0f;
	public const int BANNERHEIGHT = 125;

	public const int STAGEMAX = 30;	// ストーリーモードのステージの最大

	// あとでProductManagerをつくって置くべき情報
	[HideInInspector] public float adHeight;		// AdMob広告に守られるスクリーンの.height；

	/// <summary>
	/// Pixels per logical unit, horizontally and vertically. The two are set equal, except when the
	/// screen ratio is exactly 1.5, where each is computed on its own.
	/// </summary>
	[HideInInspector] public float Hi_w;
	[HideInInspector] public float Hi_h;

	/// <summary>
	/// Pixel margins that center the logical canvas on the screen.
	/// </summary>
	[HideInInspector] public float offsetX;
	[HideInInspector] public float offsetY;

	/// <summary>
	/// aspect is Screen.height / Screen.width; tateyoko is 1 for taller screens, 2 for wider ones
	/// and 0 for an exact 1.5.
	/// </summary>
	[HideInInspector] public float aspect;
	[HideInInspector] public float initialAspect;
	[HideInInspector] public int tateyoko;

	[HideInInspector] public float bottomLine;				// 広告がない時の、iPhoneの画面の下端のスクリーンシェル座標。		Screen.height - AdMobHeight
	[HideInInspector] public int logicalBottomLine;			// 広告がない時の、onGUI座標の下端のy座標。											bottomline - offsetY / Hi_h

	/// <summary>
	/// The screen x of the canvas's right edge, equal to Screen.width minus offsetX.
	/// </summary>
	[HideInInspector] public float rightLine;

	/// <summary>
	/// Popup and overlay flags, all of them false after Awake.
	/// </summary>
	[HideInInspector] public bool open_shopping;
	[HideInInspector] public bool open_menu_pause;
	[HideInInspector] public bool open_catalog;
	[HideInInspector] public bool open_cutIn_nomoney;
	[HideInInspector] public bool open_cutIn_noad;
	[HideInInspector] public bool open_cutIn_addcoins;	
	[HideInInspector] public bool open_cutIn_bonus;	
	[HideInInspector] public bool open_cutIn_reward;	

	[HideInInspector] public bool togglePause;
	
	[HideInInspector] public string loadingSceneName;
	[HideInInspector] public float timeScale;

	[HideInInspector] public bool debug;
	[HideInInspector] public bool release;
	[HideInInspector] public bool screenshot;

	/// <summary>
	/// adState values seen here: 0 shows ads, 1 is set by the non-consumable purchase, and the next
	/// Awake turns 1 into 2. adHeight is 0 only from 2 upward.
	/// </summary>
	[HideInInspector] public int svVersion;
	[HideInInspector] public int adState;
	[HideInInspector] public int runCount;
	[HideInInspector] public int language;

	[HideInInspector] public bool toggleSound;
	[HideInInspector] public float soundVolume;

	[HideInInspector] public int coins;
	[HideInInspector] public int stageNum;
	
	[HideInInspector] public int clearedStageNum;	// ストーリーモードでクリアした事があるステージの数
	[HideInInspector] public int lastPlayedStage;	// 最後にクリアしたステージの番号
	[HideInInspector] public int highScore_0;	// 
	[HideInInspector] public int highScore_1;	// 
	[HideInInspector] public int playcount_0;	// 
	[HideInInspector] public int playcount_1;	// 
	
	[HideInInspector] public int instcount;		//

	[HideInInspector] public int lastDay_bonusCoin;		//
	[HideInInspector] public int bonus;
	[HideInInspector] public int lastTime_adRewarded;

	/// <summary>
	/// Rank names, index-aligned with rankString_J, so the same index names the same item in
	/// English and Japanese.
	/// </summary>
	public string[] rankString_E = new string[]{"NAILS",						// 爪
												"TEETH",						// 歯
												"FISTS",						// 拳
												"SEASHELLS",					// 貝殻
								                "ROCKS",						// 石
								                "A THIGHBONE",					// 大腿骨
								                "A POINTED WOODSTICK",			// とがった棒
								                "A PITFALL",					// 落とし穴
								                "A CLUB",						// 棍棒
								                "A STONE SPEAR",				// 石槍
								                "A STONE AXE",					// 石斧
								                "A BLOWGUN",					// 吹き矢
								                "A JAVELIN",					// 投げ槍
							                    "A BOOMERANG",					// ブーメラン
							                    "A BOW AND ARROWS",				// 弓矢
							                    "A HAMMER",						// ハンマー
							                    "AN IRON SPEAR",				// 鉄槍
							                    "AN IRON SWORD",				// 鉄剣
							                    "A WAR HORSE",					// 騎馬
							                    "A WAR ELEPHANT",				// 戦象
							                    "A CHARIOT",					// チャリオット
							                    "SHURIKENS",					// 手裏剣
													   	
							                    "A CROSS BOW",					// クロスボウ
							                    "A MATCHLOCK GUN",				// 火縄銃
							                    "A CANNON",						// 大砲
							                    "LAND MINES",					// 地雷
							                    "A MUSKET",						// マスケット銃
							                    "GRENADES",						// 手榴弾
							                    "A TRENCH MORTAR",				// 迫撃砲
							                    "A RIFLE",						// ライフル
							                    "A HANDGUN",					// 拳銃
							                    "A GATLING GUN",				// ガトリングガン
							                    "A SHOTGUN",					// ショットガン
							                    "A MACHINE GUN",				// 機関銃
							                    "AN ARMORED VEHICLE",			// 装甲車
							                    "A TANK",						// 戦車
							                    "A BATTLESHIP",					// 戦艦
							                    "POISON GAS",					// 毒ガス
							                    "A ROCKET LAUNCHER",			// ロケットランチャー
							                    "A FIGHTER AIRCRAFT",			// 戦闘機
							                    "A SUBMARINE",					// 潜水艦
							                    "A RAILWAY ARTILLERY",			// 列車砲
							                    "AN ATTACK HELICOPTER",			// 攻撃ヘリ
							                    "A BOMBER AIRCRAFT",			// 爆撃機
							                    "A BACTERIOLOGICAL WEAPON",		// 細菌兵器
							                    "A BALLISTIC MISSILE",			// 弾道ミサイル
							                    "A KILLER SATELITE",			// 攻撃衛星
							                    "A RAILGUN",					// レールガン
							                    "A LASER GUN",					// レーザー砲
							                    "A CHARGED PARTICLE CANNON",	// 荷電粒子砲
							                    "A TECTONIC WEAPON",			// 地震兵器
							                    "A PLASMA CANNON",				// プラズマ砲
							                    "A BLACK HOLE BOMB"				// ブラックホール爆弾
												};
	
	
	public string[] rankString_J = new string[]{"爪",						// 爪
												"歯",						// 歯
												"拳",						// 拳
												"貝殻",					// 貝殻
								                "石",						// 石
								                "大腿骨",					// 大腿骨
												"とがった棒",			// とがった棒
								                "落とし穴",					// 落とし穴
								                "棍棒",						// 棍棒
								                "石槍",				// 石槍
								                "石斧",					// 石斧
								                "吹き矢",					// 吹き矢
								                "投げ槍",					// 投げ槍
							                    "ブーメラン",					// ブーメラン
							                    "弓矢",				// 弓矢
							                    "ハンマー",						// ハンマー
							                    "鉄槍",				// 鉄槍
							                    "鉄剣",				// 鉄剣
							                    "騎馬",					// 騎馬
							                    "戦象",					// 戦象
							                    "チャリオット",					// チャリオット
							                    "手裏剣",					// 手裏剣
		
							                    "クロスボウ",					// クロスボウ
							                    "火縄銃",				// 火縄銃
							                    "大砲",						// 大砲
							                    "地雷",					// 地雷
							                   	"マスケット銃",					// マスケット銃
							                    "手榴弾",						// 手榴弾
							                    "迫撃砲",				// 迫撃砲
							                    "ライフル",						// ライフル
							                    "拳銃",					// 拳銃
							                    "ガトリング砲",				// ガトリングガン
							                    "ショットガン",					// ショットガン
							                    "機関銃",				// 機関銃
							                    "装甲車",			// 装甲車
							                    "戦車",						// 戦車
							                    "戦艦",					// 戦艦
							                    "毒ガス",					// 毒ガス
							                    "ロケットランチャー",			// ロケットランチャー
							                    "戦闘機",			// 戦闘機
							                    "潜水艦",					// 潜水艦
							                    "列車砲",			// 列車砲
							                    "攻撃ヘリ",			// 攻撃ヘリ
							                    "爆撃機",			// 爆撃機
							                    "細菌兵器",		// 細菌兵器
							                    "弾道ミサイル",			// 弾道ミサイル
							                    "攻撃衛星",			// 攻撃衛星
							                    "レールガン",					// レールガン
							                    "レーザー砲",					// レーザー砲
							                    "荷電粒子砲",	// 荷電粒子砲
							                    "地震兵器",			// 地震兵器
							                    "プラズマ砲",				// プラズマ砲
							                    "ブラックホール爆弾"				// ブラックホール爆弾
	};
	[HideInInspector] public int gameType;	// ストーリーモード：0　のんびりモード：1
	[HideInInspector] public int counter_interAd;
	
	
	void Awake () {	// 初期化はStart実行前に行われる。
		Application.runInBackground = false;
		// SleepTimeout.NeverSleep keeps the device screen from dimming or sleeping while the app
		// runs.
		DontDestroyOnLoad(transform.gameObject);	// 宇宙のプラットフォーマーも消えて欲しいよな
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		
		// プラットフォーマーを探してセット
		GameObject agm = GameObject.FindWithTag("Platformer");
		// A Platformer already tagged in the scene is reused; only when none is found is the
		// prefab instantiated at the origin. The sound machine below follows the same rule.
		if(agm == null){
			agm = Instantiate(Pf_platformer, new Vector3(0,0,0), Quaternion.identity);
		}
		gPlatformer = agm.GetComponent<CS_Platformer>();
		
		
		// サウンドマシンを探してセット
		agm = GameObject.FindWithTag("SoundMachine");
		if(agm == null){
			agm = Instantiate(Pf_soundMachine, new Vector3(0,0,0), Quaternion.identity);
		}
		gSoundMachine = agm.GetComponent<CS_SoundMachine>();
		
		
		// メニューを探してセット
		agm = GameObject.FindWithTag("Menu");
		// With no object tagged Menu, gGUI_Menu stays null, yet the coin, bonus, purchase and
		// reward methods all call through it.
		if(agm == null){
			print("バッリューホルダーがメニューを見つけられへんねん！");
		}else{
			gGUI_Menu = agm.GetComponent<CS_GUI_Menu>();
		}

		debug = false;				// false　or true
		
		release = true;				// false　or true

		screenshot = false;
				
		timeScale = 1.0f;

		// The default of 101 makes a missing key count as current, so the migration below runs
		// only when a saved svVersion is under 101.
		svVersion = PlayerPrefs.GetInt("svVersion", 101);

		int thisValue;	// タボーラ代入用
		if(svVersion < 101){	// 旧型コード　更新　トランスレート　した猿コードなら

			// adフラグを、adState に変えねばならなかった
			thisValue = PlayerPrefs.GetInt("ad",1);
			// An old "ad" value of 0 maps to adState 2, and any other value maps to 0. The result
			// is stored before svVersion, so the GetInt below reads it back.
			if(thisValue == 0){	// PlayerPrefsに記録がない時は１を出力するので大丈夫です
				adState = 2;
			}else{
				adState = 0;
			}
			SetPlayerPrefs("adState");
			

			svVersion = 101;
			SetPlayerPrefs("svVersion");
		}
		
		adState = PlayerPrefs.GetInt("adState", 0);
		
		// A state of 1 left by a purchase is promoted to 2 and saved, so the banner space is
		// dropped from this start on.
		if(adState == 1){
			adState = 2;
			SetPlayerPrefs("adState");
		}
		
		
		initialAspect = 1.5f;		// 広告が消える前の、デフォルトのアスペクト
		if(adState < 2){
			// The banner height scaled to pixels is 125 / 1200 of the screen height, for example
			// 250 on a 2400-pixel-tall screen. It must be set before AnalyseScreenInformation,
			// which subtracts it.
			adHeight = BANNERHEIGHT / LOGICALHEIGHT * Screen.height;
		}else{
			adHeight = 0;
		}

		AnalyseScreenInformation();
		
		// Incremented and stored on every launch.
		runCount = PlayerPrefs.GetInt("runCount", 0);
		runCount++;
		SetPlayerPrefs("runCount");
		
		string theSystemLanguage = Application.systemLanguage.ToString();
		// Only a Japanese system language makes 1 the default; a stored language value always
		// takes precedence.
		if(theSystemLanguage == "Japanese"){
			thisValue = 1;
		}else{
			thisValue = 0;
		}
		language = PlayerPrefs.GetInt("language", thisValue);

		int thisBool = PlayerPrefs.GetInt("toggleSound", 1);
		// Only a stored 1 means sound on, which matches SetPlayerPrefs writing 1 or 0.
		if(thisBool == 1){
			toggleSound = true;
		}else{
			toggleSound = false;
		}
		
		soundVolume = PlayerPrefs.GetFloat("soundVolume", 0.4f);

		coins = PlayerPrefs.GetInt("coins", BONUS_FIRST);
		
		// -1 marks that no stage has been cleared or played yet.
		clearedStageNum = PlayerPrefs.GetInt("clearedStageNum", -1);
		lastPlayedStage = PlayerPrefs.GetInt("lastPlayedStage", -1);
		highScore_0 = PlayerPrefs.GetInt("highScore_0", 0);
		highScore_1 = PlayerPrefs.GetInt("highScore_1", 0);
		stageNum = 0;

		playcount_0 = PlayerPrefs.GetInt("playcount_0", 0);
		playcount_1 = PlayerPrefs.GetInt("playcount_1", 0);

		// A lastDay_bonusCoin of 0 means no day is recorded, and CheckBonus tests for exactly
		// that.
		lastDay_bonusCoin = PlayerPrefs.GetInt("lastDay_bonusCoin", 0);
		lastTime_adRewarded = PlayerPrefs.GetInt("lastTime_adRewarded", 0);

		open_menu_pause = false;
		open_shopping = false;
		open_catalog = false;
		open_cutIn_nomoney = false;
		open_cutIn_noad = false;
		open_cutIn_addcoins = false;
		open_cutIn_bonus = false;
		open_cutIn_reward = false;
		
		counter_interAd = 0;

		loadingSceneName = "SceneTitle";

	}

	/// <summary>
	/// Fits the 800 by 1200 canvas inside the screen at one scale and centers it. A 1080 by 2340
	/// screen gives an aspect of 2.1667, above 1.5, so Hi_w = Hi_h = 1080 / 800 = 1.35 and offsetY
	/// = (2340 − 1620) / 2 = 360. A 1536 by 2048 screen gives 1.333, so Hi = 2048 / 1200 ≈ 1.707
	/// and offsetX = (1536 − 1365.33) / 2 ≈ 85.3.
	/// </summary>
	void AnalyseScreenInformation(){	// OnTrasnltation

		// アスペクト比が初期値より大きければ横が沢山ある
		aspect = (float)Screen.height / (float)Screen.width;

		// きっしり余裕を残さずに描画するにはoffsetが必要になる。offset=illiad.get_offset();
		if (initialAspect < aspect) {
			tateyoko = 1;
			offsetY = Screen.height - Screen.width * initialAspect;
			offsetY /= 2;
			offsetX = 0;
			Hi_w = Screen.width / LOGICALWIDTH;
			Hi_h = Hi_w;
			if(debug){
				print("TATENAGA"+aspect);
			}
		}else if(aspect < initialAspect){
			tateyoko = 2;
			offsetX = Screen.width - Screen.height / initialAspect;
			offsetX /= 2;
			offsetY = 0;
			Hi_h = Screen.height / LOGICALHEIGHT;
			Hi_w = Hi_h;
			if(debug){
				print("YOKONAGA"+aspect);
			}
		}else{	// ジャストサイズだと？
			tateyoko = 0;
			offsetX = 0;
			offsetY = 0;
			Hi_w = Screen.width / LOGICALWIDTH;
			Hi_h = Screen.height / LOGICALHEIGHT;
			if(debug){
				print("DONPISHA"+aspect);
			}
		}
		
		if(debug){
			print("offsetX:"+offsetX+" offsetY:"+offsetY);
		}
		
		
		
		
		// ボトムラインの処理（なんか長いなあ）
		float theScreenLogicalLimit = Screen.height - adHeight;	// ある場合はadの上端、ない場合はスクリーン座標の下端
		float theLogicalLimit = offsetY + LOGICALHEIGHT * Hi_h;	// ある場合はadもスクリーンも論理座標の下端、ない場合は調整不可能な論理座標の下端

		// bottomLine takes the smaller of the ad's top edge and the canvas bottom, in screen
		// pixels. On an 800 by 1200 screen with a banner, 1200 − 125 = 1075 is smaller, so
		// logicalBottomLine is 1075. On 1080 by 2340 with a banner, 2340 − 243.75 = 2096.25
		// exceeds the canvas bottom of 1980, so logicalBottomLine stays 1200.
		if(theScreenLogicalLimit <= theLogicalLimit){					// 広告があればbottomLineはscreenlimit
			bottomLine = theScreenLogicalLimit;
			logicalBottomLine = (int)((theScreenLogicalLimit - offsetY) / Hi_h);
		}else{															// 否ならtheLogicalLimit
			bottomLine = theLogicalLimit;									// （ので計算してない）
			logicalBottomLine = (int)LOGICALHEIGHT;
		}
		
		
		rightLine = Screen.width - offsetX;

	}

	
	// Update is called once per frame
	void Update () {	// 特にゲームには関係のない毎フレーム処理
	
		// Only a change in the height-to-width ratio triggers a recompute; a resize that keeps the
		// ratio does not.
		float tempAspect = (float)Screen.height / (float)Screen.width;
		if(tempAspect != aspect){
			// 必要な情報を全部取る
			aspect = tempAspect;
			AnalyseScreenInformation();
		}
	}
	

	void OnGUI(){
	}
	
	void OnApplicationPause(bool pause){
		print("ValueHolder:OnApplicationPauseが呼ばれました。pauseは"+pause);
		// Saving happens only when the app is paused; resuming does nothing.
		if(pause){
			
			print("OnApplicationPauseがよばれました");

			SaveEverything();
			
		}else{
			
		}
	}
	
	void OnApplicationQuit(){
		print("OnApplicationQuitがよばれました");

		SaveEverything();

	}
	
	/// <summary>
	/// Writes coins into PlayerPrefs and then flushes to disk every value previously set through
	/// SetPlayerPrefs.
	/// </summary>
	public void SaveEverything(){	// OnApplicationPause
		
		// これ一緒にやるだけで、スコアとコインが記録に残り、再開後も保持される。
		// 自動的に。
		SetPlayerPrefs("coins");
		PlayerPrefs.Save();
		
		
		print("アプリケーションポーズでPlayerPrefs.Saveをやりました");
		
	}
	
	
	/// <summary>
	/// Packs the clock into one int as YYDDDHHMM, where YY is the year mod 100 and DDD is the day
	/// of the year. With theSec, the year is dropped and seconds are appended as DDDHHMMSS; day 45
	/// at 9:30:15 gives ((45·100+9)·100+30)·100+15 = 45093015. The largest possible values still
	/// fit in an int.
	/// </summary>
	public int GetNowTime(bool theSec = false){	// theSecは、秒単位までほしい時だ
		int thisValue = 0;
		if(theSec){	
			thisValue = 0;
		}else{
			thisValue = System.DateTime.Now.Year;			// "2016年"を返す
			thisValue %= 100;
		}
		int thatValue = System.DateTime.Now.DayOfYear;			// (1-366)	
		thisValue *= 1000;
		thisValue += thatValue;

		thatValue = System.DateTime.Now.Hour;
		thisValue *= 100;
		thisValue += thatValue;
		thatValue = System.DateTime.Now.Minute;
		thisValue *= 100;
		thisValue += thatValue;
		
		if(theSec){	
			thatValue = System.DateTime.Now.Second;
			thisValue *= 100;
			thisValue += thatValue;
		}

		if(thisValue < 0){print("GetNowTime関数より:DATE IS MINUS");}
		
		return thisValue;
	}
	
	// 一日一回のボーナスコインチェック
	public void CheckBonus(){
		// 制限付きボーナスコイン
		int nowTime = System.DateTime.Now.Year;			// "2016年"を返す
		// The day key is YY·1000 + DDD, the date part of GetNowTime, so later days compare as
		// greater within a century.
		nowTime %= 100;
		int thatValue = System.DateTime.Now.DayOfYear;			// (1-366)	
		nowTime *= 1000;
		nowTime += thatValue;
		
		// lastDay_bonusCoinが記録されていないなら、今日の日付にしておく
		if(lastDay_bonusCoin == 0){
			// The first check only records today and offers nothing, so the earliest bonus comes
			// on a later day.
			lastDay_bonusCoin = nowTime;
			SetPlayerPrefs("lastDay_bonusCoin");
		}else{
			// A bonus is offered only on a later day than the last one recorded, and only while
			// coins are under BONUS_DAILY_MAX (50). The bonus is the shortfall up to it, capped at
			// BONUS_DAILY; for example, 48 coins gives 2 and 10 coins gives 3.
			if(lastDay_bonusCoin < nowTime && coins < BONUS_DAILY_MAX){	// 最後の日じゃないのに最後のボーナスのところから進んでいたら
				// 今日ボーナスコインを配っていなかったら、テーブルをオンにする
				// でもその前に
				bonus = BONUS_DAILY_MAX - coins;
				if(BONUS_DAILY <= bonus){
					bonus = BONUS_DAILY;
				}
				
				if(0 < bonus){
					// Popup 3 offers the bonus. Coins are granted only when GiveBonus runs
					// afterwards, and until then lastDay_bonusCoin stays unchanged.
					gGUI_Menu.OpenPopUp(3);	// 3番のポップアップを開く
				}
			}
		}
	}
	
	/// <summary>
	/// Grants whatever CheckBonus last stored in bonus and records today, so CheckBonus must run
	/// first; with bonus at 0, nothing happens.
	/// </summary>
	public void GiveBonus(){
		// 制限付きボーナスコイン
		int nowTime = System.DateTime.Now.Year;			// "2016年"を返す
		nowTime %= 100;
		int thatValue = System.DateTime.Now.DayOfYear;			// (1-366)	
		nowTime *= 1000;
		nowTime += thatValue;


		// ボーナスが出ていたらもらっていいよ
		if(0 < bonus){
			lastDay_bonusCoin = nowTime;
			SetPlayerPrefs("lastDay_bonusCoin");
			AddCoins(bonus);
			gSoundMachine.PlaySE(If_purchase);
		}
		
	}
	
	
	/// <summary>
	/// Writes one field under a key equal to its name, and an unlisted key writes nothing. It does
	/// not call PlayerPrefs.Save, so values reach disk through SaveEverything or PurchaseSuccesful.
	/// </summary>
	public void SetPlayerPrefs(string theKey){
		
		switch (theKey) {	// 文字列をもとに正常に保存できているか検査する時にエラー検知が効かない
			case "svVersion":
				PlayerPrefs.SetInt("svVersion", svVersion);
				break;			
			case "adState":
				PlayerPrefs.SetInt("adState", adState);
				break;			
			case "runCount":
				PlayerPrefs.SetInt("runCount", runCount);
				break;			
			case "language":
				PlayerPrefs.SetInt("language", language);
				break;			
			case "toggleSound":
				int thatValue = 0;
				if(toggleSound){
					thatValue = 1;
				}
				PlayerPrefs.SetInt("toggleSound", thatValue);
				break;			
			case "soundVolume":
				PlayerPrefs.SetFloat("soundVolume", soundVolume);
				break;			
			case "coins":
				PlayerPrefs.SetInt("coins", coins);
				break;			
			case "clearedStageNum":
				PlayerPrefs.SetInt("clearedStageNum", clearedStageNum);
				break;			
			case "lastPlayedStage":
				PlayerPrefs.SetInt("lastPlayedStage", lastPlayedStage);
				break;			
			case "highScore_0":
				PlayerPrefs.SetInt("highScore_0", highScore_0);
				break;			
			case "highScore_1":
				PlayerPrefs.SetInt("highScore_1", highScore_1);
				break;			
			case "playcount_0":
				PlayerPrefs.SetInt("playcount_0", playcount_0);
				break;			
			case "playcount_1":
				PlayerPrefs.SetInt("playcount_1", playcount_1);
				break;			
			case "lastDay_bonusCoin":
				PlayerPrefs.SetInt("lastDay_bonusCoin", lastDay_bonusCoin);
				break;
			case "lastTime_adRewarded":
				PlayerPrefs.SetInt("lastTime_adRewarded", lastTime_adRewarded);
				break;
		}
		
	}

	// 　コイン関係のメソッド
	
	public void PurchaseProduct(bool theConsumable, int theProductIDNum){	// Menuから呼ばれる
		gPlatformer.PurchaseProduct(theConsumable, theProductIDNum);	
	}
	
	public void RestorePurchase(){
		gPlatformer.RestoreCompletedTransactions();
	}

	/// <summary>
	/// Each coin change is stored with SetPlayerPrefs and shown through the menu's RefreshCoins,
	/// without flushing to disk.
	/// </summary>
	public void SubCoins(int theCoins){

		coins -= theCoins;
		SetPlayerPrefs("coins");

		gGUI_Menu.RefreshCoins();
		
	}
	
	public void AddCoins(int theCoins){

		coins += theCoins;
		SetPlayerPrefs("coins");
		
		gGUI_Menu.RefreshCoins();
		
	}
	
	/// <summary>
	/// Consumable IDs 0–2 add 50, 150 or 300 coins and open popup 0; other IDs do nothing.
	/// Non-consumable ID 0 sets adState 1, removes the banner and opens popup 1, but only while
	/// adState is 0, so a repeated purchase changes nothing. PlayerPrefs.Save runs in every case.
	/// </summary>
	public void PurchaseSuccesful(bool theConsumable, int theProductIDNum){
		if(theConsumable){
			switch (theProductIDNum) {
			case 0:
				AddCoins(PURCHASE_COINS_0);
				gGUI_Menu.OpenPopUp(0);
				break;
			case 1:
				AddCoins(PURCHASE_COINS_1);
				gGUI_Menu.OpenPopUp(0);
				break;
			case 2:
				AddCoins(PURCHASE_COINS_2);
				gGUI_Menu.OpenPopUp(0);
				break;
			}
		}else{	// 永続商品
			switch (theProductIDNum) {
			case 0:
				if(adState == 0){
					adState = 1;
					SetPlayerPrefs("adState");
					gPlatformer.EraseBanner();
					gGUI_Menu.OpenPopUp(1);
				}
				break;
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Passes the price lists straight to the menu.
	/// </summary>
	public void SetIABInformations(string[] thePriceList_consumable, string[] thePriceList_nonConsumable){
		gGUI_Menu.SetIABInformations(thePriceList_consumable, thePriceList_nonConsumable);
	}


	public void RewardBasedVideoRewarded(){
		
		// The reward is always REWARD_COINS_0 coins. The time is recorded in the seconds format of
		// GetNowTime.
		AddCoins(REWARD_COINS_0);
		lastTime_adRewarded = GetNowTime(true);
		SetPlayerPrefs("lastTime_adRewarded");
		
		print("バリューホルダです。リワードがきましたよん。記録した時刻は"+lastTime_adRewarded);
		
		// Popup 4 announces the reward after the coins are added and the time is stored.
		gGUI_Menu.OpenPopUp(4);

	}

	
}	// class CS_ValueHolder
