/*
 * Drives the in-game HUD and message panels: it keeps the score, high score, stage and quota
 * labels current, and it shows or hides the stage-start, stage-clear, game-over, result and ending
 * panels as the game moves through named states. Another component calls SetState with a state
 * string, and SetState lays out the labels, fills them with text in the current language and
 * switches panels; RestoreElements replays the last state after HideElements has cleared the
 * screen. Update counts the shown score up toward the real score and runs down a short timer that
 * blocks button input. Button presses arrive as numeric codes in MessageReceivedFromButton, which
 * spends coins, restarts, advances the stage or leaves for the title scene. Shared game data is
 * read from the value holder and the game manager found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CS_GUI_Display : MonoBehaviour {

	// Public


	public AudioClip	IF_select;
	public AudioClip	IF_close;
	public AudioClip	IF_next;
	public AudioClip	Jingle_highscore;


	/// <summary>
	/// Last state passed to SetState, kept so RestoreElements can rebuild the same screen after
	/// HideElements.
	/// </summary>
	string				pState;

	// Private

	CS_ValueHolder		gValueHolder;
	CS_Platformer		gPlatformer;
	CS_SoundMachine		gSoundMachine;



	CS_GUI_Menu			gMenu;
	CS_GameManager		gGameManager;

	/// <summary>
	/// Child objects of this HUD, found by name in Awake; each panel is switched on and off as a
	/// whole by SetState and HideElements.
	/// </summary>
	GameObject			fullScreenButton;
	GameObject			mes_stageStart;
	GameObject			mes_stageClear;
	GameObject			mes_gameOver;
	GameObject			mes_gameOver_B;

	GameObject			mes_ending;


	

	/// <summary>
	/// Score currently printed on the HUD; Update raises it toward the game manager's score a few
	/// points per frame, so it can lag behind the real score.
	/// </summary>
	int pDispScore;
	/// <summary>
	/// Seconds left during which MessageReceivedFromButton ignores presses; the game-over states
	/// set it to 1 and Update counts it down to 0.
	/// </summary>
	float pTimer;

	// ==========
	// MonoBehaviours
	// ==========

	void Awake () {

		// Value holder, platform layer and sound machine are found by tag, the menu by tag too,
		// but the game manager by object name.
		GameObject _gv = GameObject.FindWithTag("ValueHolder");
		if (_gv == null) print ("WARNING:GUI_Displayy CANNOT find ValueHolder!!!!!");
		gValueHolder = _gv.GetComponent<CS_ValueHolder>();

		GameObject _gf = GameObject.FindWithTag("Platformer");
		if (_gf == null) print ("WARNING:GUI_Displayy CANNOT find Platformer!!!!!");
		gPlatformer = _gf.GetComponent<CS_Platformer>();
		
		GameObject _sm = GameObject.FindWithTag("SoundMachine");
		if (_sm == null) print ("WARNING:GUI_Displayy CANNOT find SoundMachine!!!!!");
		gSoundMachine = _sm.GetComponent<CS_SoundMachine>();

		GameObject _me = GameObject.FindWithTag("Menu");
		if (_me == null) print("GUI_Displayy：メニューが見つからない。");
		gMenu = _me.GetComponent<CS_GUI_Menu>();

		
		
		// If no GameManager object exists, gGameManager stays null and only a message is printed.
		GameObject _gm = GameObject.Find("GameManager");
		if (	_gm == null ) {
			print( "GUI_Displayy:ゲームマネージャが見つからないよ！" );
		}
		else {
			gGameManager = _gm.GetComponent<CS_GameManager>();
		}

		// Child names must match the scene hierarchy exactly, since transform.Find returns null
		// for a missing child and .gameObject would then throw.
		fullScreenButton = transform.Find("fullScreenButton").gameObject;
		mes_stageStart = transform.Find("mes_stageStart").gameObject;
		mes_stageClear = transform.Find("mes_stageClear").gameObject;
		mes_gameOver = transform.Find("mes_gameOver").gameObject;
		mes_gameOver_B = transform.Find("mes_gameOver_B").gameObject;

		mes_ending = transform.Find("mes_ending").gameObject;

		// Panels start hidden so nothing shows until SetState picks a state.
		fullScreenButton.SetActive(false);
		mes_stageStart.SetActive(false);
		mes_stageClear.SetActive(false);
		mes_gameOver.SetActive(false);
		mes_gameOver_B.SetActive(false);


	}


	/// <summary>
	/// Runs after every Awake in the scene, so the references found there, including the game
	/// manager read by SetMesGameOverB, are ready before SetEJ fills in the texts.
	/// </summary>
	void Start () {
		
		SetEJ();

		
	}

	/// <summary>
	/// Resets only the shown score to 0; the real score lives in the game manager, so Update will
	/// count up again from 0 to whatever it holds.
	/// </summary>
	public void GameInit() {

		pDispScore = 0;

	}


	/// <summary>
	/// Each call resets pTimer to 0 first, so only the game-over states that set it again block
	/// button input; an unknown state string changes nothing but the stored state and timer.
	/// </summary>
	public void SetState(string theState) {

		pState = theState;
		pTimer = 0;
		switch ( pState ) {
			// Stage start hides the high-score line and moves score, stage and quota up to fill
			// its place (y -40, -90, -136).
			case "STAGE_START":

				transform.Find("hiscore").gameObject.SetActive(false);
				transform.Find("score").GetComponent<RectTransform>().anchoredPosition = new Vector2( transform.Find("score").GetComponent<RectTransform>().anchoredPosition.x, -40.0f );
				transform.Find("stage").GetComponent<RectTransform>().anchoredPosition = new Vector2( transform.Find("stage").GetComponent<RectTransform>().anchoredPosition.x, -90.0f );
				transform.Find("quota").GetComponent<RectTransform>().anchoredPosition = new Vector2( transform.Find("quota").GetComponent<RectTransform>().anchoredPosition.x, -136.0f );

				// Language 1 uses smaller fonts and wider line spacing than the other language for
				// the same labels.
				if ( gValueHolder.language == 1 ) {

					transform.Find("score/Text").GetComponent<Text>().fontSize = 22;
					transform.Find("score/Text").GetComponent<Text>().text = "ス コ ア : " + SpacedNum( pDispScore );

					mes_stageStart.transform.Find("EJT_message").GetComponent<Text>().lineSpacing = 1.4f;
					mes_stageStart.transform.Find("EJT_message").GetComponent<Text>().fontSize = 44;
					
				}
				else {

					transform.Find("score/Text").GetComponent<Text>().fontSize = 24;
					transform.Find("score/Text").GetComponent<Text>().text = "S C O R E : " + SpacedNum( pDispScore );

					mes_stageStart.transform.Find("EJT_message").GetComponent<Text>().lineSpacing = 1.2f;
					mes_stageStart.transform.Find("EJT_message").GetComponent<Text>().fontSize = 46;
					
				}

				// Occasion 0 picks the greeting for the current stage number.
				mes_stageStart.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(0);

				fullScreenButton.SetActive(true);
				mes_stageStart.SetActive (true);
				mes_stageClear.SetActive(false);
				mes_gameOver.SetActive(false);
				mes_gameOver_B.SetActive(false);
				mes_ending.SetActive(false);
				break;

			// Phase start shows the high-score line at y -40 and pushes the other three labels
			// down by 30 (to -70, -120, -166); the stage-start panel is left as it is here and
			// closed by PLAYING.
			case "PHASE_START":

				transform.Find("hiscore").gameObject.SetActive(true);
				transform.Find("hiscore").GetComponent<RectTransform>().anchoredPosition = new Vector2( transform.Find("hiscore").GetComponent<RectTransform>().anchoredPosition.x, -40.0f );
				transform.Find("score").GetComponent<RectTransform>().anchoredPosition = new Vector2( transform.Find("score").GetComponent<RectTransform>().anchoredPosition.x, -70.0f );
				transform.Find("stage").GetComponent<RectTransform>().anchoredPosition = new Vector2( transform.Find("stage").GetComponent<RectTransform>().anchoredPosition.x, -120.0f );
				transform.Find("quota").GetComponent<RectTransform>().anchoredPosition = new Vector2( transform.Find("quota").GetComponent<RectTransform>().anchoredPosition.x, -166.0f );

				if ( gValueHolder.language == 1 ) {

					transform.Find("hiscore/Text").GetComponent<Text>().fontSize = 22;
					transform.Find("hiscore/Text").GetComponent<Text>().text = "ハ イ ス コ ア : " + SpacedNum( gValueHolder.highScore_1 );
					
					transform.Find("score/Text").GetComponent<Text>().fontSize = 22;
					transform.Find("score/Text").GetComponent<Text>().text = "ス コ ア : " + SpacedNum( pDispScore );
				}
				else {

					transform.Find("hiscore/Text").GetComponent<Text>().fontSize = 24;
					transform.Find("hiscore/Text").GetComponent<Text>().text = "H I - S C O R E : " + SpacedNum( gValueHolder.highScore_1 );

					transform.Find("score/Text").GetComponent<Text>().fontSize = 24;
					transform.Find("score/Text").GetComponent<Text>().text = "S C O R E : " + SpacedNum( pDispScore );

				}
				fullScreenButton.SetActive(true);
				
				mes_stageClear.SetActive(false);
				mes_gameOver.SetActive(false);
				mes_gameOver_B.SetActive(false);
				mes_ending.SetActive(false);


				break;

			// Entering play only closes the stage-start message; the other panels were already
			// hidden by the earlier state.
			case "PLAYING":

				mes_stageStart.SetActive (false);

				break;

			// First clear step shows the clear panel with its next button hidden; STAGE_CLEAR_3
			// later relabels and reveals it.
			case "STAGE_CLEAR":

				fullScreenButton.SetActive(false);

				mes_stageClear.transform.Find("bt_next").gameObject.SetActive(false);
				mes_stageClear.SetActive (true);
				
				
				break;

			case "STAGE_CLEAR_3":

				// Stage number 29 is treated as the last stage: the button reads as a return to
				// the title, matching the next-stage handler in MessageReceivedFromButton, which
				// loads the title scene for that same stage number.
				if ( gValueHolder.stageNum == 29 ) {

					if ( gValueHolder.language == 1 ) {

						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().fontSize = 28;
						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "タ イ ト ル\nに 戻 る";
								
					}
					else {

						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().fontSize = 30;
						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "T I T L E\nS C R E E N";
								
					}
				}
				else {

					if ( gValueHolder.language == 1 ) {

						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().fontSize = 28;
						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "次 の\nス テ ー ジ";
								
					}
					else {

						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().fontSize = 30;
						mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "N E X T\nS T A G E";
								
					}
				}

				

				mes_stageClear.transform.Find("bt_next").gameObject.SetActive(true);
				mes_stageClear.SetActive (true);
				break;
				

			case "GAME_OVER":

				// One second of button lockout so a tap still in progress when the panel opens
				// does not press one of its buttons.
				pTimer = 1.0f;

				fullScreenButton.SetActive(false);

				// Continuing costs one coin, except on stage number 0 where it is free;
				// MessageReceivedFromButton uses the same rule when charging.
				int _cost = 1;
				if ( gValueHolder.stageNum == 0 ) _cost = 0;

				if ( gValueHolder.language == 1 ) {	

					mes_gameOver.transform.Find("EJT_message").GetComponent<Text>().lineSpacing = 1.4f;
					mes_gameOver.transform.Find("EJT_message").GetComponent<Text>().fontSize = 44;

					mes_gameOver.transform.Find("bt_continue/EJT_1").GetComponent<Text>().text = "コ イ ン " + _cost + " 枚";
				}
				else {

					mes_gameOver.transform.Find("EJT_message").GetComponent<Text>().lineSpacing = 1.2f;
					mes_gameOver.transform.Find("EJT_message").GetComponent<Text>().fontSize = 46;

					string _ct;
					// Other-language cost text: 0 gives the free-play label, 1 the singular coin
					// label, larger values the plural label.
					if ( _cost == 0 ) _ct = "F R E E  P L A Y";
					else if ( _cost == 1 ) _ct = "" + _cost + "  C O I N";
					else _ct = "" + _cost + "  C O I N S";

					mes_gameOver.transform.Find("bt_continue/EJT_1").GetComponent<Text>().text = _ct;
				}



				mes_gameOver.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(1);

				mes_gameOver.SetActive (true);
				break;

			// Result screen: the jingle plays whenever this state is set with a renewed high
			// score, including when RestoreElements replays it.
			case "GAME_OVER_B":
				
				pTimer = 1.0f;
				if ( gGameManager.highScoreRenewed ) {
					gSoundMachine.PlayJingle( Jingle_highscore );
				}

				fullScreenButton.SetActive(false);

				// Score, rank and button texts are rebuilt here so they reflect the final score at
				// the moment the panel opens.
				SetMesGameOverB();
				
				
				mes_gameOver_B.SetActive (true);
				break;

			case "ENDING_0":

				mes_ending.SetActive(false);
				break;

			// Ending and credit states reuse the single ending panel, swapping only its message;
			// ENDING_1 also sets the font size and line spacing that the later steps keep.
			case "ENDING_1":

				fullScreenButton.SetActive(false);

				if ( gValueHolder.language == 1 ) {	

					mes_ending.transform.Find("EJT_message").GetComponent<Text>().lineSpacing = 1.4f;
					mes_ending.transform.Find("EJT_message").GetComponent<Text>().fontSize = 44;
					
				}
				else {

					mes_ending.transform.Find("EJT_message").GetComponent<Text>().lineSpacing = 1.2f;
					mes_ending.transform.Find("EJT_message").GetComponent<Text>().fontSize = 46;
				}

				mes_ending.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(10);
				mes_ending.SetActive (true);
				break;

			case "ENDING_2":
				

				mes_ending.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(11);
				mes_ending.SetActive (true);
				break;

			case "ENDING_3":
				

				mes_ending.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(12);
				mes_ending.SetActive (true);
				break;

			case "CREDIT_0":

				mes_ending.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(13);
				mes_ending.SetActive (true);
				break;

			case "CREDIT_1":

				mes_ending.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(14);
				mes_ending.SetActive (true);
				break;

			case "CREDIT_2":

				mes_ending.transform.Find("EJT_message").GetComponent<Text>().text = GetAlienMessage(15);
				mes_ending.SetActive (true);
				break;

		}

	}


	/// <summary>
	/// Hides every message panel without touching pState, so RestoreElements can bring the same
	/// screen back; HUD labels and the full-screen button are left as they are.
	/// </summary>
	public void HideElements () {

		mes_ending.SetActive (false);
		mes_stageStart.SetActive (false);
		mes_stageClear.SetActive(false);
		mes_gameOver.SetActive(false);
		mes_gameOver_B.SetActive(false);

	}


	/// <summary>
	/// Replaying SetState also resets pTimer and reruns its side effects, such as the high-score
	/// jingle in GAME_OVER_B.
	/// </summary>
	public void RestoreElements () {

		SetState( pState );


	}





	void Update () {

		// Counts up 3 points per frame and clamps to the target; for example shown 8 and real 10
		// gives 11, clamped to 10. The label is rewritten only while catching up, and a real score
		// below the shown one is never counted down.
		if ( pDispScore < gGameManager.score ) {

			pDispScore += 3;
			if ( gGameManager.score < pDispScore) pDispScore = gGameManager.score;


			if ( gValueHolder.language == 1 ) {

				transform.Find("score/Text").GetComponent<Text>().text = "ス コ ア : " + SpacedNum( pDispScore );


			}
			else {

				transform.Find("score/Text").GetComponent<Text>().text = "S C O R E : " + SpacedNum( pDispScore );

			}
			
		}


		// Counts the input lockout down by frame time and clamps at 0 so the check in
		// MessageReceivedFromButton becomes false exactly once it expires.
		if ( 0 < pTimer ) {
			pTimer -= Time.deltaTime;
			if ( pTimer <= 0 ) pTimer = 0;

		}

	}

	/// <summary>
	/// Presses are dropped while the pause menu or any listed cut-in is open, or while the lockout
	/// timer runs. The codes in the switch identify buttons; an unknown code does nothing.
	/// </summary>
	public void MessageReceivedFromButton (int theValue) {

		if ( gValueHolder.open_menu_pause ) return;

		if ( gValueHolder.open_cutIn_nomoney ) return;
		if ( gValueHolder.open_cutIn_noad ) return;
		if ( gValueHolder.open_cutIn_addcoins ) return;
		if ( gValueHolder.open_cutIn_bonus ) return;
		if ( gValueHolder.open_cutIn_reward ) return;

		if ( 0 < pTimer ) return;





		
		switch (theValue) {

			case 36629:	// continue

				int _cost = 1;
				if ( gValueHolder.stageNum == 0 ) _cost = 0;

				// The coin check uses the same cost rule as the GAME_OVER text; with too few coins
				// popup 2 opens instead and nothing is charged.
				if ( _cost <= gValueHolder.coins ) {
				
					gSoundMachine.PlaySE(IF_select);
						
					gValueHolder.SubCoins( _cost );

					// GameInit(true) is the continue path; the restart cases below call
					// GameInit(false) after setting the stage number to 0.
					gGameManager.GameInit(true);

				}
				else {
					
					gMenu.OpenPopUp(2);
					
				}
				break;
			case 77854:	// restart

				// Both restart buttons share this body: stage number reset to 0, an interstitial
				// requested from the platform layer, then the game re-initialised; the charge is 0
				// coins.
				if ( 0 <= gValueHolder.coins ) {
					
					gSoundMachine.PlaySE(IF_select);
						
					gValueHolder.SubCoins( 0 );
					gValueHolder.stageNum = 0;
					gPlatformer.ShowInterstitial();

					gGameManager.GameInit(false);
						
				}
				else {
					
					gMenu.OpenPopUp(2);
					
				}
				break;

			case 58364:	// restart B

				if ( 0 <= gValueHolder.coins ) {
					
					gSoundMachine.PlaySE(IF_select);
						
					gValueHolder.SubCoins( 0 );
					gValueHolder.stageNum = 0;
					gPlatformer.ShowInterstitial();

					gGameManager.GameInit(false);
						
				}
				else {
					
					gMenu.OpenPopUp(2);
					
				}
				break;

			case 45822:	// back to title

				gSoundMachine.PlaySE(IF_close);
				// The target scene name is stored in the value holder before switching to the
				// loading scene, so the value is in place when that scene starts.
				gValueHolder.loadingSceneName = "SceneTitle";
				SceneManager.LoadScene("SceneLoad");
				break;

			case 587644:	// register ranking

				// Sends the game manager's full score, not the shown count-up value, under board
				// index 0.
				gPlatformer.RegistScore(0, gGameManager.score);
				
				break;

			case 58854:	// next stage

				

				// On the last stage the next button returns to the title instead of starting
				// another stage.
				if ( gValueHolder.stageNum == 29 ) {

					gSoundMachine.PlaySE(IF_close);
					gValueHolder.loadingSceneName = "SceneTitle";
					SceneManager.LoadScene("SceneLoad");

				}
				else {

					gSoundMachine.PlaySE(IF_next);
					gGameManager.StageInit();

				}
				break;

			

		}
		

	}


	/// <summary>
	/// Applies the current language to every HUD label and panel button at once, then refreshes
	/// stage, quota and result texts; it can be called again after the language changes to relabel
	/// the whole display.
	/// </summary>
	public void SetEJ() {

		// Same continue-cost rule as GAME_OVER and the continue button: free on stage number 0,
		// otherwise one coin.
		int _cost = 1;
		if ( gValueHolder.stageNum == 0 ) _cost = 0;

		if ( gValueHolder.language == 1 ) {

			transform.Find("hiscore/Text").GetComponent<Text>().fontSize = 22;
			transform.Find("hiscore/Text").GetComponent<Text>().text = "ハ イ ス コ ア : " + SpacedNum( gValueHolder.highScore_1 );

			transform.Find("score/Text").GetComponent<Text>().fontSize = 22;
			transform.Find("score/Text").GetComponent<Text>().text = "ス コ ア : " + SpacedNum( pDispScore );

			transform.Find("stage/Text").GetComponent<Text>().fontSize = 28;
			RefreshStage();

			transform.Find("quota/Text").GetComponent<Text>().fontSize = 38;
			RefreshQuota();


			mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().fontSize = 28;

			if ( gValueHolder.stageNum == 29 ) {

				mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "タ イ ト ル\nに 戻 る";
							}
			else {

				mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "次 の\nス テ ー ジ";
							
			}


			mes_gameOver.transform.Find("bt_restart/EJT_0").GetComponent<Text>().fontSize = 28;
			mes_gameOver.transform.Find("bt_restart/EJT_0").GetComponent<Text>().text = "最 初\nか ら";

			mes_gameOver.transform.Find("bt_restart/EJT_1").GetComponent<Text>().fontSize = 22;
			mes_gameOver.transform.Find("bt_restart/EJT_1").GetComponent<Text>().text = "コ イ ン " + 0 + " 枚";

			mes_gameOver.transform.Find("bt_continue/EJT_0").GetComponent<Text>().fontSize = 28;
			mes_gameOver.transform.Find("bt_continue/EJT_0").GetComponent<Text>().text = "コ ン テ ィ ニ ュ ー";

			mes_gameOver.transform.Find("bt_continue/EJT_1").GetComponent<Text>().fontSize = 22;
			mes_gameOver.transform.Find("bt_continue/EJT_1").GetComponent<Text>().text = "コ イ ン " + _cost + " 枚";

			mes_gameOver.transform.Find("bt_title/EJT_0").GetComponent<Text>().fontSize = 28;
			mes_gameOver.transform.Find("bt_title/EJT_0").GetComponent<Text>().text = "タ イ ト ル\nに 戻 る";


			SetMesGameOverB();


		}
		else {

			transform.Find("hiscore/Text").GetComponent<Text>().fontSize = 24;
			transform.Find("hiscore/Text").GetComponent<Text>().text = "H I - S C O R E : " + SpacedNum( gValueHolder.highScore_1 );

			transform.Find("score/Text").GetComponent<Text>().fontSize = 24;
			transform.Find("score/Text").GetComponent<Text>().text = "S C O R E : " + SpacedNum( pDispScore );

			transform.Find("stage/Text").GetComponent<Text>().fontSize = 30;
			RefreshStage();

			transform.Find("quota/Text").GetComponent<Text>().fontSize = 40;
			RefreshQuota();


			// buttons

			mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().fontSize = 30;

			if ( gValueHolder.stageNum == 29 ) {

				mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "T I T L E\nS C R E E N";
							}
			else {

				mes_stageClear.transform.Find("bt_next/EJT").GetComponent<Text>().text = "N E X T\nS T A G E";
							
			}


			mes_gameOver.transform.Find("bt_restart/EJT_0").GetComponent<Text>().fontSize = 30;
			mes_gameOver.transform.Find("bt_restart/EJT_0").GetComponent<Text>().text = "BEGIN AT\nTHE FIRST STAGE";

			mes_gameOver.transform.Find("bt_restart/EJT_1").GetComponent<Text>().fontSize = 24;
			// The restart button always shows the free-play label, since restarts are charged 0
			// coins.
			string _ct = "F R E E  P L A Y";
			mes_gameOver.transform.Find("bt_restart/EJT_1").GetComponent<Text>().text = _ct;

			mes_gameOver.transform.Find("bt_continue/EJT_0").GetComponent<Text>().fontSize = 28;
			mes_gameOver.transform.Find("bt_continue/EJT_0").GetComponent<Text>().text = "C O N T I N U E";

			mes_gameOver.transform.Find("bt_continue/EJT_1").GetComponent<Text>().fontSize = 24;
			
			if ( _cost == 0 ) _ct = "F R E E  P L A Y";
			else if ( _cost == 1 ) _ct = "" + _cost + "  C O I N";
			else _ct = "" + _cost + "  C O I N S";

			mes_gameOver.transform.Find("bt_continue/EJT_1").GetComponent<Text>().text = _ct;

			mes_gameOver.transform.Find("bt_title/EJT_0").GetComponent<Text>().fontSize = 30;
			mes_gameOver.transform.Find("bt_title/EJT_0").GetComponent<Text>().text = "T I T L E\nS C R E E N";


			SetMesGameOverB();
			

		}

		
		


	}



	/// <summary>
	/// Swaps an Image's sprite for the language variant: the old sprite is detached and unloaded
	/// first, then a new one is loaded from theResourcePath0 plus "j/" for language 1 or "e/"
	/// otherwise, plus theResourcePath1. For example "img/" and "title" give "img/j/title" or
	/// "img/e/title".
	/// </summary>
	private void StripAndSetSprite(GameObject theGameObject, string thePath, string theResourcePath0, string theResourcePath1) {

		Image _img = theGameObject.transform.Find(thePath).GetComponent<Image>();

		
		
		Sprite _spOld = _img.sprite;
		// The sprite reference is cleared before unloading so the Image does not keep pointing at
		// the unloaded asset.
		_img.sprite = null;
		Resources.UnloadAsset(_spOld);
		
		
		if ( gValueHolder.language == 1 ) {
			
			_img.sprite = Resources.Load<Sprite>( theResourcePath0 + "j/" + theResourcePath1 );

		}
		else {
			
			_img.sprite = Resources.Load<Sprite>( theResourcePath0 + "e/" + theResourcePath1 );

		}

	}

	/// <summary>
	/// Fills the result panel from the game manager's final score and high-score flag; both SetEJ
	/// and GAME_OVER_B call it so the texts match the current language and score.
	/// </summary>
	private void SetMesGameOverB() {

		// The new-record label is visible only when the game manager reports a renewed high score.
		if ( gGameManager.highScoreRenewed ) {
			mes_gameOver_B.transform.Find("EJT_record").gameObject.SetActive(true);

		}
		else {
			mes_gameOver_B.transform.Find("EJT_record").gameObject.SetActive(false);
		}


        // Rank index is the score in whole thousands, capped at the last rank entry; for example a
        // score of 12345 gives 12345 - 345 = 12000, then 12, and with 10 ranks it is capped to 9.
        int _rankSel = gGameManager.score % 1000;
        _rankSel = gGameManager.score - _rankSel;
        _rankSel /= 1000;
        if (gValueHolder.rankString_E.Length -1 < _rankSel) _rankSel = gValueHolder.rankString_E.Length -1;
		

		if ( gValueHolder.language == 1 ) {
			
			mes_gameOver_B.transform.Find("EJT_score").GetComponent<Text>().lineSpacing = 1.2f;
			mes_gameOver_B.transform.Find("EJT_score").GetComponent<Text>().fontSize = 46;
			mes_gameOver_B.transform.Find("EJT_score").GetComponent<Text>().text = "ス コ ア : " + SpacedNum( gGameManager.score );

			mes_gameOver_B.transform.Find("EJT_rank").GetComponent<Text>().text = "ランク ： " + gValueHolder.rankString_J[_rankSel];

			mes_gameOver_B.transform.Find("bt_restart/EJT_0").GetComponent<Text>().fontSize = 28;
			mes_gameOver_B.transform.Find("bt_restart/EJT_0").GetComponent<Text>().text = "再 挑 戦 ！";

			mes_gameOver_B.transform.Find("bt_restart/EJT_1").GetComponent<Text>().fontSize = 22;
			mes_gameOver_B.transform.Find("bt_restart/EJT_1").GetComponent<Text>().text = "コ イ ン " + 0 + " 枚";

			mes_gameOver_B.transform.Find("bt_regist/EJT_0").GetComponent<Text>().fontSize = 28;
			mes_gameOver_B.transform.Find("bt_regist/EJT_0").GetComponent<Text>().text = "ス コ ア 送 信";

			mes_gameOver_B.transform.Find("bt_title/EJT_0").GetComponent<Text>().fontSize = 28;
			mes_gameOver_B.transform.Find("bt_title/EJT_0").GetComponent<Text>().text = "タ イ ト ル\nに 戻 る";

		}
		else {

			mes_gameOver_B.transform.Find("EJT_score").GetComponent<Text>().lineSpacing = 1.2f;
			mes_gameOver_B.transform.Find("EJT_score").GetComponent<Text>().fontSize = 46;
			mes_gameOver_B.transform.Find("EJT_score").GetComponent<Text>().text = "S C O R E : " + SpacedNum( gGameManager.score );

			mes_gameOver_B.transform.Find("EJT_rank").GetComponent<Text>().text = "RANK : " + gValueHolder.rankString_E[_rankSel];

			mes_gameOver_B.transform.Find("bt_restart/EJT_0").GetComponent<Text>().fontSize = 30;
			mes_gameOver_B.transform.Find("bt_restart/EJT_0").GetComponent<Text>().text = "T R Y\nA G A I N !";

			mes_gameOver_B.transform.Find("bt_restart/EJT_1").GetComponent<Text>().fontSize = 24;
			string _ct = "F R E E  P L A Y";
			mes_gameOver_B.transform.Find("bt_restart/EJT_1").GetComponent<Text>().text = _ct;

			mes_gameOver_B.transform.Find("bt_regist/EJT_0").GetComponent<Text>().fontSize = 30;
			mes_gameOver_B.transform.Find("bt_regist/EJT_0").GetComponent<Text>().text = "S E N D\nS C O R E";

			mes_gameOver_B.transform.Find("bt_title/EJT_0").GetComponent<Text>().fontSize = 30;
			mes_gameOver_B.transform.Find("bt_title/EJT_0").GetComponent<Text>().text = "T I T L E\nS C R E E N";

		}
	}


	// ==========
	// Public methods
	// ==========
	
	public void OnPointerDown () {	// called from GUI button

		
		// Press and release are forwarded to the CS_Bat on the object named Bat, found by name on
		// each call.
		GameObject.Find("Bat").GetComponent<CS_Bat>().OnPointerDown();
		
	}
	public void OnPointerUp () {	// called from GUI button
		
		
		GameObject.Find("Bat").GetComponent<CS_Bat>().OnPointerUp();
		
	}

	/// <summary>
	/// Shows remaining quota over the default quota, each digit spaced; a negative quota shows "?"
	/// instead. For example quota 3 and default 10 give "3 / 1 0".
	/// </summary>
	public void RefreshQuota () {

		string tString = "?";

		if ( 0 <= gGameManager.quota ) {

			tString = "" + SpacedNum( gGameManager.quota ) + " / " + SpacedNum( gGameManager.defaultQuota );

		}
		
		if ( gValueHolder.language == 1 ) {

			tString = "ノ ル マ : " + tString;
		
		}
		else {

			tString = "Q U O T A : " + tString;
		
		}

		transform.Find("quota/Text").GetComponent<Text>().text = tString;
	}
	

	/// <summary>
	/// The label shows stageNum plus 1, so stage number 0 reads as 1. Game type 0 uses the stage
	/// label; any other game type uses the wave label.
	/// </summary>
	public void RefreshStage() {
		
		int _stageNum = gValueHolder.stageNum + 1;
		
		
		if ( gValueHolder.gameType == 0 ) {

			if ( gValueHolder.language == 1 ) {

				transform.Find("stage/Text").GetComponent<Text>().text = "ス テ ー ジ : " + SpacedNum( _stageNum );
		
			}
			else {

			transform.Find("stage/Text").GetComponent<Text>().text = "S T A G E : " + SpacedNum( _stageNum );
		
			}
		}
		else {

			if ( gValueHolder.language == 1 ) {

				transform.Find("stage/Text").GetComponent<Text>().text = "ウ ェ イ ブ : " + SpacedNum( _stageNum );
		
			}
			else {

				transform.Find("stage/Text").GetComponent<Text>().text = "W A V E : " + SpacedNum( _stageNum );
		
			}
		}
	}

	/// <summary>
	/// Builds the decimal digits with a space between each, peeling off the last digit each pass:
	/// 120 gives "0", then "2 0", then "1 2 0". Zero is handled separately because the loop would
	/// not run for it; a negative number also skips the loop and returns an empty string.
	/// </summary>
	public string SpacedNum(int theNum) {

		string _st = string.Empty;

		if ( theNum == 0 ) {

			_st = "0";
		
		}
		else {

			while ( 0 < theNum ) {
			
				int tLast = theNum % 10;

			
			
				if ( _st == string.Empty ) {

					_st = "" + tLast;

				
				}
				else {

					_st = "" + tLast + " " + _st;

				}
				// Subtracting the last digit before dividing leaves an exact multiple of 10, so
				// the division drops that digit cleanly.
				theNum -= tLast;
				theNum /= 10;
			


			}
		
		}




		return	_st;
		
		
	}

	/// <summary>
	/// Returns the message text for an occasion in the current language: 0 picks by stage number, 1
	/// picks the game-over line by stage band, and 10 to 15 are fixed ending and credit lines. Any
	/// other occasion returns an empty string.
	/// </summary>
	string GetAlienMessage(int theOccasion) {
		
		
		string _st = string.Empty;

		if (theOccasion == 0) {
			

			// One greeting per stage number from 0 to 29; any other stage number falls to the
			// default text.
			switch (gValueHolder.stageNum ) {

				case 0:
					
					if ( gValueHolder.language == 1 ) {
						_st = "地球ノ皆サン、コンニチハ";
					}
					else {
						_st = "GREETINGS,\nTHE EARTH PEOPLE.";
					}

					break;
	
				case 1:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレハ、友達デス";
					}
					else {
						_st = "WE ARE YOUR FRIENDS.";
					}

					break;


				case 2:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレハ、平和ヲ愛シマス";
					}
					else {
						_st = "WE ARE\nPEACE LOVING PEOPLE.";
					}

					break;


				case 3:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレト、文化交流シマショウ";
					}
					else {
						_st = "LET US MAKE\nCULTURAL EXCHANGE.";
					}

					break;


				case 4:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレハ、野生動物ヲ保護シマス";
					}
					else {
						_st = "WE PROTECT WILD ANIMALS.";
					}

					break;


					case 5:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "戦争反対デス";
					}
					else {
						_st = "PACIFISM IS OUR PRINCIPLE.";
					}

					break;

					case 6:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "地球ノ皆サンニ、友好ノ贈リ物";
					}
					else {
						_st = "PLEASE RECEIVE\nOUR FRIENDLY GIFTS.";
					}

					break;

					case 7:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレヲ、誤解シナイデクダサイ";
					}
					else {
						_st = "DO NOT MISUNDERSTAND\nOUR INTENTION.";
					}

					break;

					case 8:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレノ誠意ヲ、信ジテ下サイ";
					}
					else {
						_st = "PLEASE BELIEVE\nOUR SINCERITY.";
					}

					break;

					case 9:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレノ星ニ、ゴ招待シマス";
					}
					else {
						_st = "WE INVITE YOU\nTO OUR HOME PLANET.";
					}

					break;

					case 10:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "無益ナ争イハ、ヨシマショウ";
					}
					else {
						_st = "LET US AVOID FUTILE COMBAT.";
					}

					break;
					

					case 11:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレハ、被害者デス";
					}
					else {
						_st = "WE ARE THE VICTIMS.";
					}

					break;


					case 12:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ドウカ皆サン、落チ着イテ";
					}
					else {
						_st = "PEOPLE, PLEASE CALM DOWN.";
					}

					break;


					case 13:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレハ、アナタガタノ非道ヲ\n許シマス";
					}
					else {
						_st = "WE WILL FORGIVE\nYOUR ATROCITIES.";
					}

					break;


					case 14:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "野生動物ノ脅威カラ、\nアナタガタヲ、守ッテアゲマス";
					}
					else {
						_st = "WE WILL PROTECT YOU\nFROM THE WILD ANIMALS.";
					}

					break;


					case 15:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "コレ以上ノ抵抗ハ、\n宣戦布告ト見ナシマス";
					}
					else {
						_st = "ANY FURTHER RESISTANCE IS CONSIDERED AS A DECLARATION OF WAR.";
					}

					break;

					case 16:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "抗戦ハ、逆効果デス";
					}
					else {
						_st = "YOUR RESISTANCE HAS\nAN ADVERSE EFFECT.";
					}

					break;

					case 17:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "降伏スレバ、危害ハ加エマセン";
					}
					else {
						_st = "NO HARM WILL BE ADDED\nIF YOU SURRENDER.";
					}

					break;

					case 18:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "滅亡シテシマウ前ニ、降伏シナサイ";
					}
					else {
						_st = "SURRENDER\nBEFORE YOU WILL BE EXTINCT.";
					}

					break;

					case 19:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレハ、コンナニモ強大デス";
					}
					else {
						_st = "SEE OUR MIGHTYNESS\nWITH YOUR EYES.";
					}

					break;

					case 20:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ワレワレノ忍耐モ、コレマデデス";
					}
					else {
						_st = "YOU HAVE STEPPED OVER\nOUR LIMIT OF PATIENCE.";
					}

					break;

					case 21:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "死ノ恐怖ヲ、味ワウガヨイ";
					}
					else {
						_st = "NOW,\nTASTE THE FEAR OF DEATH.";
					}

					break;

					case 22:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "諸君ノ末路ハ、\n他ノ星ヘノ見セシメダ";
					}
					else {
						_st = "YOUR FATE WILL BE\nA LESSON TO OTHER PLANETS.";
					}

					break;

					case 23:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ソロソロ本気出ス";
					}
					else {
						_st = "ALL YOUR BASE ARE\nBELONG TO US.";
					}

					break;

					case 24:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "我ガシモベ、＊＊＊＊タチヨ、\n地球人ドモヲ、皆殺シニセヨ";
					}
					else {
						_st = "NOW, MY FAITHFUL SERVANTS,\nOBLITERATE THEM ALL.";
					}

					break;

					case 25:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "ヨ、ヨクモ、\nカワイイ＊＊＊＊タチヲ、殺シタナ！";
					}
					else {
						_st = "YOU'VE KILLED MY PETS!\nDAMN YOU!";
					}

					break;

					case 26:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "コンナ星、モウ、イラナイ！\n壊シテシマエ！";
					}
					else {
						_st = "WE DON'T NEED SUCH A PLANET ANYMORE. WE WILL WRECK IT!";
					}

					break;

					case 27:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "イイ加減ニ＆％％！！！";
					}
					else {
						_st = "ALREADY ENOUGH OF\nYOU $&#@!";
					}

					break;

					case 28:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "じぇにふぁー！\nアア、じぇにふぁーガ死ヌナンテ…";
					}
					else {
						_st = "JENNIFER! OH MY POOR JENNIFER... SHE'S GONE!";
					}

					break;


					case 29:
			
					
					if ( gValueHolder.language == 1 ) {
						_st = "＄＆％＃”＃＄！！！";
					}
					else {
						_st = "$&%#\"#&!!!";
					}

					break;




					default:
						
						if ( gValueHolder.language == 1 ) {
							_st = "日本語の文章";
						}
						else {
							_st = "English Text";
						}
						break;





			}
			
		}
		else if (theOccasion == 1) {	// game over

			// Game-over line by stage band: stage numbers below 10, 10 to 19, and 20 or more.
			if ( gValueHolder.stageNum < 10 ) {

				if ( gValueHolder.language == 1 ) {
					_st = "アア、可哀想ナ地球ノ人タチ…";
				}
				else {
					_st = "OH, PATHETIC EARTHLINGS...";
				}

			}
			else if ( gValueHolder.stageNum < 20 ) {

				if ( gValueHolder.language == 1 ) {
					_st = "ダカラ降伏シロト、言ッタノニ…";
				}
				else {
					_st = "PITY, WE TOLD THEM TO SURRENDER...";
				}


			}
			else {

				if ( gValueHolder.language == 1 ) {
					_st = "思イ知ッタカ、コノ原始人ドモメ";
				}
				else {
					_st = "HOW ABOUT THAT?\nYOU PRIMITIVES.";
				}


			}

		}
		else if (theOccasion == 10) {

			if ( gValueHolder.language == 1 ) {
				_st = "じぇ、じぇにふぁー、\nマタ、会エタ…ネ…";
			}
			else {
				_st = "JENNIFER....WE MET AGAIN FINALLY, MY DEAR JENNIFER...";
			}

		}
		else if (theOccasion == 11) {

			if ( gValueHolder.language == 1 ) {
				_st = "キ…キミハ…イツダッテ、美シイ…";
			}
			else {
				_st = "B...BEAUTIFUL AS ALWAYS, YOU ARE...";
			}
			

			
		}
		else if (theOccasion == 12) {

			if ( gValueHolder.language == 1 ) {
				_st = "ウギャアアアァァ！";
			}
			else {
				_st = "AAHHHH!!";
			}
			

			
		}
		else if (theOccasion == 13) {	// application name

			if ( gValueHolder.language == 1 ) {
				_st = "地球防衛バット";
			}
			else {
				_st = "COSMIC BATTER DEFENCE";
			}
			

			
		}
		else if (theOccasion == 14) {	// application copyright

			if ( gValueHolder.language == 1 ) {
				_st = "(C)2002 2017 有限会社サンプルゲームス";
			}
			else {
				_st = "(C)2002 2017 Sample Games Co.";
			}
			

			
		}

		else if (theOccasion == 15) {

			if ( gValueHolder.language == 1 ) {
				_st = "Thank You for Playing.";
			}
			else {
				_st = "Thank You for Playing.";
			}
			

			
		}







		return _st;

	}


		/// <summary>
		/// Draws a number with one sprite per child named keta_0, keta_1, and so on, where keta_0
		/// holds the ones digit. Only theKeta digits are drawn, so higher digits of a wider number
		/// are lost. Once the remaining number reaches 0, every further position is a leading zero:
		/// it gets the zero sprite if phillZero is set, otherwise it is hidden.
		/// </summary>
		public void DspNumber(int theKeta, int theNum, GameObject theTarget, Sprite[] theNumArray, bool phillZero) {

		bool isLeadByZero = false;

		for (int i = 0; i < theKeta; i++) {
		
			
			
			
			// Digits come out lowest first; theNumArray must hold sprites indexed 0 to 9.
			int NthDigit = theNum % 10;
		
			theNum -= NthDigit;
			theNum /= 10;

		
			GameObject tGameObject = theTarget.transform.Find("keta_"+ i).gameObject;
			tGameObject.SetActive(true);
		
			Image tImg = tGameObject.GetComponent<Image>();
			

			// Example with theKeta 4, theNum 52, phillZero false: keta_0 shows 2, keta_1 shows 5
			// and sets the flag, keta_2 and keta_3 are hidden. A value of 0 still shows a single
			// zero in keta_0 because the flag is only set after drawing.
			if ( isLeadByZero ) {
				


				if ( phillZero ) {

					tImg.sprite = theNumArray[0];
				}
				else {

					tGameObject.SetActive(false);
				}

			}
			else {
				tImg.sprite = theNumArray[NthDigit];
			}
			

			if ( theNum == 0 ) {
				isLeadByZero = true;
			}


			
		}




	}


	/// <summary>
	/// Destroys the whole GameObject this HUD is on, children included, not just this component.
	/// </summary>
	public void DeleteMe () {

		Destroy(this.gameObject);
		
	}





}
