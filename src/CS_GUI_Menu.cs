/*
 * Drives a pause menu that persists across scenes, along with a coin display, a shop and a set of
 * pop-up cut-ins, all fed by one integer-coded button handler. State is shared through the value
 * holder: its open_* flags record which layer is showing, and they decide which button codes take
 * effect and which layer is hidden or restored when a pop-up opens or closes. Pausing, the shop
 * and returning to the title switch Time.timeScale, and pause changes are broadcast to every
 * GameObject. Awake must run before Start, because Start uses the child panels Awake looks up.
 * SetEJ rebuilds every label whenever the language changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CS_GUI_Menu : MonoBehaviour {

	/// <summary>
	/// Public clips are serialized Unity fields; each is handed to the sound machine's PlaySE by
	/// the handlers below.
	/// </summary>
	public AudioClip If_select;
	public AudioClip If_open;
	public AudioClip If_close;
	public AudioClip If_purchase;
	public AudioClip If_error;
	public AudioClip IF_start;
	public AudioClip IF_restart;
	public AudioClip Jingle_pause;

	/// <summary>
	/// Seconds left before the rewarded-ad button in the no-money cut-in can be used, where zero
	/// means ready; OpenPopUp sets it and Update counts it down.
	/// </summary>
	private float rewardTimer = 0f;

	/// <summary>
	/// Last Time.realtimeSinceStartup sample for the countdown; OpenPopUp sets it just before
	/// counting starts, so the first Update step is not measured from an older moment.
	/// </summary>
	private float pRealtimeSinceStarup = 0f;



	/// <summary>
	/// These four components are found by tag in Start, so any method that uses them must run after
	/// Start.
	/// </summary>
	CS_ValueHolder gValueHolder;
	CS_Platformer gPlatformer;
	CS_SoundMachine gSoundMachine;
	CS_Canvas gCanvas;

	GameObject dispCoin;
	GameObject cPanel;//現在の状況のボタン

	GameObject menu;
	GameObject cutIn_noad;
	GameObject cutIn_addcoins;
	GameObject cutIn_nomoney;
	GameObject cutIn_bonus;
	GameObject cutIn_reward;
	GameObject shop;

	Slider slider_sound;



	void Awake (){
		// Keeps this menu alive across SceneManager.LoadScene calls, so one instance serves the
		// title, loading and play scenes.
		DontDestroyOnLoad(transform.gameObject);

		//----

		dispCoin = transform.Find("dispCoin").gameObject;

		// Lookups go by fixed child names in the hierarchy; transform.Find returns null for a
		// missing child and .gameObject then throws, so renaming a child breaks Awake.
		cPanel = transform.Find("cPanel").gameObject;

		menu = transform.Find("menu").gameObject;
		cutIn_noad = transform.Find("cutIn_noad").gameObject;
		cutIn_addcoins = transform.Find("cutIn_addcoins").gameObject;
		cutIn_nomoney = transform.Find("cutIn_nomoney").gameObject;
		cutIn_bonus = transform.Find("cutIn_bonus").gameObject;
		cutIn_reward = transform.Find("cutIn_reward").gameObject;
		shop = transform.Find("shop").gameObject;

		//----
		GameObject helper = transform.Find("menu/slider_sound").gameObject;
		slider_sound = helper.GetComponent<Slider>();
		
		// The shop's item_4 entry starts deactivated, though SetEJ still fills its texts.
		helper = transform.Find("shop/item_4").gameObject;
		helper.SetActive(false);
		
	}
	

	
	void Start () {
		
		//バリューホルダーを探す
		//変数から消してもいいはず
		GameObject helper = GameObject.FindWithTag("ValueHolder");
		// A missing tag only prints a message and leaves the field null; the rest of the class
		// expects all four components to be found.
		if(helper == null){
			print("Menu:バリューホルダが見つからないよ！");
		}else{
			gValueHolder = helper.GetComponent<CS_ValueHolder>();
		}
		//プラットフォーマーを探す
		helper = GameObject.FindWithTag("Platformer");
		if(helper == null){
			print("Menu:プラットフォーマーが見つからないよ！");
		}else{
			gPlatformer = helper.GetComponent<CS_Platformer>();
		}
		//サウンドマシーン
		helper = GameObject.FindWithTag("SoundMachine");
		if(helper == null){
			print("Menu:サウンドマシーンが見つからないよ！");
		}else{
			gSoundMachine = helper.GetComponent<CS_SoundMachine>();
		}
		//カンバス
		helper = GameObject.FindWithTag("Canvas");
		if(helper == null){
			print("Menu:カンバスが見つからないよ！");
		}else{
			gCanvas = helper.GetComponent<CS_Canvas>();
		}


		//----
		if(gValueHolder.adState < 2){
			// Coin display placement depends on adState: below 2 it sits at 600 minus
			// logicalBottomLine, so a bottom line of 100 gives y = 500; otherwise it moves to y =
			// -600.
			dispCoin.transform.localPosition = new Vector3(dispCoin.transform.localPosition.x, 600 - gValueHolder.logicalBottomLine, dispCoin.transform.localPosition.z);
		}else{
			dispCoin.transform.localPosition = new Vector3(dispCoin.transform.localPosition.x, -600, dispCoin.transform.localPosition.z);
		}
		// SetEJ ends with RefreshCoins, so this also fills the coin label.
		SetEJ();

		//ボタンの設定
		SetButtons("clear");
		
		// SetButtons already hides the no-ad, add-coins and no-money cut-ins; these lines also
		// cover bonus and reward, so every pop-up starts closed.
		cutIn_noad.SetActive(false);
		cutIn_addcoins.SetActive(false);
		cutIn_nomoney.SetActive(false);
		cutIn_bonus.SetActive(false);
		cutIn_reward.SetActive(false);

		SetSound();
		SetEntitleButtons();

		// Syncs the slider to the stored volume; SliderValueChanged only acts when the slider
		// differs from soundVolume, so this value counts as unchanged there.
		slider_sound.value = gValueHolder.soundVolume;
	}
	
	void Update () {

		// The cooldown only advances while the no-money cut-in flag is set; closing it freezes
		// rewardTimer until OpenPopUp recomputes it on the next opening.
		if(gValueHolder.open_cutIn_nomoney){
			if(0 < rewardTimer){
				// Real time keeps the countdown running even after OpenShop has set Time.timeScale
				// to 0 on top of this cut-in, while the cut-in's flag stays set.
				float dT = Time.realtimeSinceStartup - pRealtimeSinceStarup;
				pRealtimeSinceStarup = Time.realtimeSinceStartup;
				rewardTimer -= dT;
				// Clamping at zero lets SetRewardDisplay switch to the ready label, and it stops
				// further counting because the outer check fails.
				if(rewardTimer <= 0){
					rewardTimer = 0;
				}
				// The label is rewritten every frame with the seconds rounded up.
				SetRewardDisplay();
			}
		}




		
	}
	void OnDisable(){
	}


	
	/// <summary>
	/// Codes pass through three switches in turn. The first handles menu and cPanel buttons and is
	/// skipped while any shop, catalog or cut-in flag is set. The second handles shop buttons and
	/// is skipped only by the catalog and by the no-ad, add-coins, bonus and reward cut-ins. The
	/// third handles pop-up buttons, and each of its cases checks its own flag. All case labels are
	/// distinct, so at most one case acts per call.
	/// </summary>
	public void MessageReceiverFromButton(int theValue){

		bool anyway = false;//どんなことがあってもパネルを開かないように

		if(gValueHolder.open_shopping){anyway = true;}
		else if(gValueHolder.open_catalog){anyway = true;}
		else if(gValueHolder.open_cutIn_nomoney){anyway = true;}
		else if(gValueHolder.open_cutIn_noad){anyway = true;}
		else if(gValueHolder.open_cutIn_addcoins){anyway = true;}
		else if(gValueHolder.open_cutIn_bonus){anyway = true;}
		else if(gValueHolder.open_cutIn_reward){anyway = true;}

		if(anyway == false){
			switch (theValue) {
			case 12365://サウンドオンオフ
				// SetSound reads toggleSound, so it must run after the flip and the mute toggle.
				gValueHolder.toggleSound = !gValueHolder.toggleSound;
				gValueHolder.SetPlayerPrefs("toggleSound");
				gSoundMachine.ToggleMute();
				SetSound();
				break;
			// Both codes land in ToggleMenu, which decides between opening and closing from
			// open_menu_pause, not from which code arrived.
			case 5486://menu button ON
			case 33264://menu button OFF
				ToggleMenu();
				break;
			case 19595://コインの数を押したボタン
				
				break;
			case 54717://遊び方
				gSoundMachine.PlaySE(If_select);
				// Writes instcount as 4 and saves everything before Application.OpenURL, which on
				// mobile can send the app to the background.
				gValueHolder.instcount = 4;
				gValueHolder.SetPlayerPrefs("instcount");
				FixSliderValue();
				gValueHolder.SaveEverything();
				// This chooses by language == 0, while SetEJ tests language == 1, so page and
				// labels agree only for the values 0 and 1.
				if(gValueHolder.language == 0){
					Application.OpenURL("http://www.games-studio.example/batS/howto/howtoe.html");
				}else{
					Application.OpenURL("http://www.games-studio.example/batS/howto/howtoj.html");
				}
				break;
			case 59844://タイトルに戻る
				
				FixSliderValue();
				
				// Closes the pause like ToggleMenu does, but without its sounds, its element
				// restore or its OnTogglePause broadcast.
				gValueHolder.open_menu_pause = false;
				menu.SetActive(false);
				
				gValueHolder.togglePause = gValueHolder.open_menu_pause;
				//pauseを順に反映させる
				if(SceneManager.GetActiveScene().name == "ScenePlay"){
					Time.timeScale = gValueHolder.timeScale;
				}else{
					Time.timeScale = 1;
				}
				
				if(SceneManager.GetActiveScene().name == "ScenePlay"){
					gValueHolder.SaveEverything();
				}
				
				// On the title scene the menu only resets the title GUI state. From any other
				// scene it sets loadingSceneName and loads SceneLoad, which carries the target
				// name.
				if(SceneManager.GetActiveScene().name == "SceneTitle"){
					if(gCanvas.pGUI_Title != null){
						gCanvas.pGUI_Title.SetState("touchTheScreen");
					}
				}else{
					gSoundMachine.PlaySE(If_select);
					gValueHolder.loadingSceneName = "SceneTitle";
					SceneManager.LoadScene("SceneLoad");
				}


				break;
			// Guards the open because OpenShop itself does not check whether the shop is already
			// showing.
			case 66447:

					FixSliderValue();

					if(!gValueHolder.open_shopping){
						OpenShop();
					}

				break;
			case 455664://他のゲーム
				gSoundMachine.PlaySE(If_select);
				FixSliderValue();
				gValueHolder.SaveEverything();	


				// The page is chosen first by language == 0, then by the platform string android,
				// ios or amazon, with a fallback page for any other platform.
				if(gValueHolder.language == 0){
					if(gPlatformer.platform == "android"){
						Application.OpenURL("http://games-studio.example/apps/android_e.html");
					}else if(gPlatformer.platform == "ios"){
						Application.OpenURL("http://games-studio.example/apps/ios_e.html");
					}else if(gPlatformer.platform == "amazon"){
						Application.OpenURL("http://games-studio.example/apps/amazon_e.html");
					}else{
						Application.OpenURL("http://games-studio.example/apps/indexe.html");
					}
				}else{
					if(gPlatformer.platform == "android"){
						Application.OpenURL("http://games-studio.example/apps/android_j.html");
					}else if(gPlatformer.platform == "ios"){
						Application.OpenURL("http://games-studio.example/apps/ios_j.html");
					}else if(gPlatformer.platform == "amazon"){
						Application.OpenURL("http://games-studio.example/apps/amazon_j.html");
					}else{
						Application.OpenURL("http://games-studio.example/apps/index.html");
					}
				}

				break;
			case 87221://言語の切り替え
				gSoundMachine.PlaySE(If_select);
				// A language of 0 becomes 1, and any other value becomes 0.
				if(gValueHolder.language == 0){
					gValueHolder.language = 1;
				}else{
					gValueHolder.language = 0;
				}
				gValueHolder.SetPlayerPrefs("language");



				// Refreshes this menu's labels first, then the title GUI if it exists, otherwise
				// the play display, and in ScenePlay also the game manager's texts.
				SetEJ();
				
				if(gCanvas.pGUI_Title != null){
					gCanvas.pGUI_Title.SetEJ();
				}else if(gCanvas.pGUI_Display != null){
					gCanvas.pGUI_Display.SetEJ();
				}



				if(SceneManager.GetActiveScene().name == "ScenePlay"){//ゲーム画面の日本語対応
					GameObject helper = GameObject.Find("GameManager");
					if(helper == null){
						print("gGameManagerが見つからない！:Menu");
					}
					helper.GetComponent<CS_GameManager>().SetEJ();
				}
				break;
			case 91439://quit the app



					// Quit only acts on android and amazon; on any other platform this code does
					// nothing.
					if(gPlatformer.platform == "android" || gPlatformer.platform == "amazon"){
						gSoundMachine.PlaySE(If_select);
						FixSliderValue();
						gValueHolder.SaveEverything();
						Application.Quit();
					}

				
				break;
			default:
				
				break;
			}
		}

		// Second gate: shop buttons stay usable while the shop or the no-money cut-in is open, and
		// the purchase cases also require open_shopping.
		anyway = false;
		//強制的に閉じる
		
		if(gValueHolder.open_catalog){anyway = true;}
		else if(gValueHolder.open_cutIn_noad){anyway = true;}
		else if(gValueHolder.open_cutIn_addcoins){anyway = true;}
		else if(gValueHolder.open_cutIn_bonus){anyway = true;}
		else if(gValueHolder.open_cutIn_reward){anyway = true;}

		if(anyway == false){
			switch (theValue) {
			case 43329:
				// CloseShop checks open_shopping itself, so this code has no effect when the shop
				// is closed.
				CloseShop();
				break;
			case 77482:
				// The three consumable codes call PurchaseProduct(true, 0), (true, 1) and (true,
				// 2), matching shop items 0 to 2, whose prices SetIABInformations fills.
				if(gValueHolder.open_shopping){
					gSoundMachine.PlaySE(If_select);
					gValueHolder.PurchaseProduct(true,0);
				}
				break;
			case 47851:
				if(gValueHolder.open_shopping){
					gSoundMachine.PlaySE(If_select);
					gValueHolder.PurchaseProduct(true,1);
				}
				break;
			case 93536:
				if(gValueHolder.open_shopping){
					gSoundMachine.PlaySE(If_select);
					gValueHolder.PurchaseProduct(true,2);
				}
				break;
			case 11499:
				// The non-consumable purchase needs adState 0, the same condition under which
				// SetEntitleButtons shows item_3.
				if(gValueHolder.open_shopping && (gValueHolder.adState == 0)){
					gSoundMachine.PlaySE(If_select);
					gValueHolder.PurchaseProduct(false,0);
				}
				break;
			case 33365:
				if(gValueHolder.open_shopping){
					gSoundMachine.PlaySE(If_select);
					gValueHolder.RestorePurchase();
				}
				break;
			}
		}	

		// The third switch runs whatever flags are set; each case checks the flag of its own
		// pop-up, so a code arriving while that pop-up is closed does nothing.
		switch (theValue) {
		
		case 65228:
			if(gValueHolder.open_cutIn_noad){ClosePopUp(1);}
			break;
		case 72419:
			if(gValueHolder.open_cutIn_addcoins){ClosePopUp(0);}
			break;
		case 22974:
			if(gValueHolder.open_cutIn_reward){ClosePopUp(4);}
			break;
			
		case 11256:
			if(gValueHolder.open_cutIn_nomoney){ClosePopUp(2);}
			break;
		case 63995://視聴券を使ってショップへのボタンを押したとき：お金入れたいから
			if(gValueHolder.open_cutIn_nomoney){
				// The ad is shown only when the cooldown has reached zero and the platform reports
				// a loaded ad, and the cut-in is closed before it shows; otherwise the press does
				// nothing.
				if(rewardTimer <= 0){
					if(gPlatformer.IsRewardedAdLoaded()){
						ClosePopUp(2);
						gPlatformer.ShowRewardedAd();
					}
				}
			}
			break;
		case 44169://お金が足りないメッセージのコインの買い物へのボタンを押したとき
			// OpenShop hides the no-money cut-in but leaves its flag set, so CloseShop can bring
			// it back.
			if(gValueHolder.open_shopping){
				
			}else{
				OpenShop();
			}
			break;
		case 84225://コインが足りないときの「最初から」を押したとき
			// Restarts at stage 0: in ScenePlay the game manager reinitializes in place, and from
			// any other scene ScenePlay is loaded through SceneLoad.
			if(gValueHolder.open_cutIn_nomoney){
				ClosePopUp(2);
				if(SceneManager.GetActiveScene().name == "ScenePlay"){
					gValueHolder.stageNum = 0;
					GameObject.Find("GameManager").GetComponent<CS_GameManager>().GameInit(false);
					gSoundMachine.PlaySE(IF_restart);
				}else{
					gValueHolder.stageNum = 0;
					gSoundMachine.PlaySE(IF_start);
					gValueHolder.loadingSceneName = "ScenePlay";
					SceneManager.LoadScene("SceneLoad");
				}
			}
			break;
		case 23663:
			if(gValueHolder.open_cutIn_bonus){ClosePopUp(3);}
			break;
		default:
			
			break;
		}
		

	}

	/// <summary>
	/// Live slider handler in which only ID 0 does anything. A new volume reaches AudioListener
	/// only while sound is on, and it is written to prefs later by FixSliderValue.
	/// </summary>
	public void SliderValueChanged(int theID){
		switch (theID) {
		case 0://sound volume
			float helperSound = slider_sound.value;
			if(helperSound != gValueHolder.soundVolume){
				gValueHolder.soundVolume = helperSound;
				if(gValueHolder.toggleSound){
					AudioListener.volume = gValueHolder.soundVolume;
				}
			}
			
			break;
		case 1:
			
			break;
		case 2:
			
			break;
		}
	}

	//その他設定項目の変更値を保存する
	private void FixSliderValue(){
		// Called before closing the menu, opening the shop, opening links, returning to the title
		// or quitting, so slider changes made since the last save are stored at those points.
		gValueHolder.SetPlayerPrefs("soundVolume");
		gValueHolder.SetPlayerPrefs("cameraSpdCoefficient");
		gValueHolder.SetPlayerPrefs("timeScaleCoefficient");
	}

	//メニューのオンオフ
	private void ToggleMenu(){
		//隠すパネルを判断
		string gameState = string.Empty;
		// gameState stays empty outside ScenePlay, so there the PAUSE_WIN check never matches.
		if(SceneManager.GetActiveScene().name == "ScenePlay"){
			GameObject helper = GameObject.Find("GameManager");
			if(helper == null){
				print("gGameManagerが見つからない！:Menu");
			}else{
				gameState = helper.GetComponent<CS_GameManager>().gameState;
			}
		}
		
		// In PAUSE_WIN nothing opens or closes, but togglePause is still reassigned and broadcast
		// below.
		if(gameState == "PAUSE_WIN"){
			
		}else if(gValueHolder.open_menu_pause){//if pause is on, menu will close
			menu.SetActive(false);
			
			gValueHolder.open_menu_pause = false;
			//pauseを順に反映させる
			if(SceneManager.GetActiveScene().name == "SceneTitle"){
				Time.timeScale = 1;
			}else{
				Time.timeScale = gValueHolder.timeScale;
			}
			
			
			FixSliderValue();
			
			gSoundMachine.PlaySE(If_close);
			gSoundMachine.RetrieveBGM();
			gSoundMachine.RetrieveLoop();
			
			if(gCanvas.pGUI_Title != null){
				gCanvas.pGUI_Title.RestoreElements();
			}
			if(gCanvas.pGUI_Display != null){
				gCanvas.pGUI_Display.RestoreElements();
			}
			
			// Opening the menu always shows the coin display, so it is hidden again on close
			// during these active play states.
			switch (gameState) {
			case "STAGE_START":
			case "PLAYING":
			case "STAGE_CLEAR_1":
			case "STAGE_CLEAR_2":
			case "STAGE_CLEAR_3":
				dispCoin.SetActive(false);
				break;
			default:
				
				break;
			}
			
			
		}else{//if pause is off, menu will open
			menu.SetActive(true);
			gValueHolder.open_menu_pause = true;
			// Setting timeScale to 0 freezes scaled time. BGM and the loop are paused only on the
			// title scene, yet closing resumes them in every scene.
			Time.timeScale = 0;
			gSoundMachine.PlaySE(Jingle_pause);
			if(SceneManager.GetActiveScene().name == "SceneTitle"){
				gSoundMachine.PauseBGM();
				gSoundMachine.PauseLoop();
			}
			
			if(gCanvas.pGUI_Title != null){
				gCanvas.pGUI_Title.HideElements();
			}
			if(gCanvas.pGUI_Display != null){
				gCanvas.pGUI_Display.HideElements();
			}
			
			dispCoin.SetActive(true);
		}
		
		gValueHolder.togglePause = gValueHolder.open_menu_pause;
		//pauseを順に反映させる
		
		Object[] messageSendTargets = FindObjectsOfType ( typeof ( GameObject ));
		foreach( GameObject g in messageSendTargets ){
			g.SendMessage ( "OnTogglePause" , gValueHolder.togglePause,SendMessageOptions.DontRequireReceiver);
		}
		
		
	}

	//コインの枚数を計算して文字を変える
	public void RefreshCoins(){
		// Language 1 uses the Japanese label at size 27, any other value the English one at 28;
		// for example, 1250 coins reads "C O I N S : 1 2 5 0".
		if(gValueHolder.language == 1){
			dispCoin.transform.Find("EJT").GetComponent<Text>().fontSize = 27;
			dispCoin.transform.Find("EJT").GetComponent<Text>().text = "コ イ ン : "+ SpacedNum(gValueHolder.coins);
		}else{
			dispCoin.transform.Find("EJT").GetComponent<Text>().fontSize = 28;
			dispCoin.transform.Find("EJT").GetComponent<Text>().text = "C O I N S : " + SpacedNum(gValueHolder.coins);
		}
	}
	#region "ポップアップ、カットイン"

	//ショップを開く
	public void OpenShop(){
		// Pauses music, freezes time and hides the menu or no-money cut-in underneath, but leaves
		// their flags set so CloseShop knows which layer to restore.
		gSoundMachine.PlaySE(If_open);
		gSoundMachine.PauseBGM();
		gSoundMachine.PauseLoop();


		gValueHolder.open_shopping = true;
		
		Time.timeScale = 0;
		
		if(gValueHolder.open_menu_pause){
			menu.SetActive(false);
		}
		if(gValueHolder.open_cutIn_nomoney){
			cutIn_nomoney.SetActive(false);
		}
		
		shop.SetActive(true);
	}

	//閉じる
	public void CloseShop(){
		// Restores one layer by priority: the pause menu (time stays frozen, music stays paused),
		// else the no-money cut-in (time resumes, music stays paused), else plain play (time and
		// music resume).
		if(gValueHolder.open_shopping){
			gSoundMachine.StopSubBGM();
			gSoundMachine.PlaySE(If_close);

			gValueHolder.open_shopping = false;//ショップ開いた時true

			shop.SetActive (false);

			if(gValueHolder.open_menu_pause){
				menu.SetActive(true);
			}else if(gValueHolder.open_cutIn_nomoney){
				cutIn_nomoney.SetActive(true);
				Time.timeScale = gValueHolder.timeScale;
			}else{
				Time.timeScale = gValueHolder.timeScale;
				
				gSoundMachine.RetrieveBGM();
				gSoundMachine.RetrieveLoop();
			}
		}
	}

	//指定した数のカットインを表示する
	//lastTime_adRewarded、現在時刻、セーブは報酬をもらうときに行われる。このメソッドではSetRewardDisplayだけ行う
	public void OpenPopUp(int theMessageType){
		
		switch (theMessageType) {
		case 0://コインの購入
			gValueHolder.open_cutIn_addcoins = true;
			cutIn_addcoins.SetActive(true);
			gSoundMachine.PlaySE(If_purchase);
			break;
		case 1://広告除去購入
			gValueHolder.open_cutIn_noad = true;
			cutIn_noad.SetActive(true);
			gSoundMachine.PlaySE(If_purchase);
			break;
		case 2://広告視聴リジェクト
			//一定時間待機させる
			if(gPlatformer.platform == "amazon"){
				// On amazon no cooldown is computed, and SetRewardDisplay hides the ad button
				// there.
				rewardTimer = 0;
			}else{
				int t0 = gValueHolder.lastTime_adRewarded;
				int t1= gValueHolder.GetNowTime(true);
				
				print("タイマー開始。tLastは " + t0 + " tNowは " + t1 );
				
				// Splits both timestamps into a day part (above six digits), hours, minutes and
				// seconds, then counts seconds elapsed, carrying day difference into hours.
				// Example: t0 = 12103045, t1 = 12103245 gives day 12 for both, hour 10 for both,
				// minutes 30 and 32, seconds 45 and 45, so secGap = 120.
				int hms0 = t0%1000000;
				int hms1 = t1%1000000;
				int day0 = (t0-hms0)/1000000;
				int day1 = (t1-hms1)/1000000;
				int dayGap;
				// dayGap is the absolute day difference, and each day of it adds 24 hours. For
				// example, day 12 at 23:59:00 and day 13 at 00:01:00 give hours1 = 24 and hourGap
				// = 1, then mins1 = 61 and minGap = 2, so secGap = 120.
				if(day1 < day0){
					dayGap = day0-day1;
				}else{
					dayGap = day1-day0;
				}
				
				int ms0 = hms0%10000;
				int ms1 =hms1%10000;
				int hour0 = (hms0-ms0)/10000;
				int hour1 = (hms1-ms1)/10000;
				int hours1 = hour1 + dayGap*24;
				int hourGap = hours1 - hour0;
				
				int sec0 = ms0%100;
				int sec1 = ms1%100;
				int min0 = (ms0-sec0)/100;
				int min1 = (ms1-sec1)/100;
				int mins1 = min1 + hourGap*60;
				int minGap = mins1 - min0;
				
				int secs1 = sec1 + minGap*60;
				int secGap = secs1 - sec0;
				
				// Remaining cooldown is REWARD_INTERVAL (300) seconds minus elapsed seconds; with
				// 120 elapsed the button waits 180 more seconds. A negative result is clamped to
				// zero so the ad can be watched at once.
				rewardTimer = CS_Platformer.REWARD_INTERVAL - secGap;
				if(rewardTimer <= 0){
					rewardTimer=0;
				}
				
				print("よって待機時間は" + rewardTimer);

				// Sets the countdown baseline just before Update starts subtracting real time.
				pRealtimeSinceStarup = Time.realtimeSinceStartup;
			}
			// The button label is set before the cut-in becomes visible, so it never shows stale
			// text.
			SetRewardDisplay();

			gValueHolder.open_cutIn_nomoney = true;
			cutIn_nomoney.SetActive(true);
			gSoundMachine.PlaySE(If_error);
			break;
		case 3://1日のボーナスコイン
			
			gValueHolder.open_cutIn_bonus = true;
			
			// The bonus texts are rebuilt here with the current bonus amount, because SetEJ wrote
			// whatever amount existed when it last ran.
			if(gValueHolder.language == 1){
				cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
				cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().text =	"日付が変わりました。";
				
				cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
				cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"ボーナスコインを\n" + gValueHolder.bonus + "枚追加します。";
			}else{
				cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
				cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().text =	"The date has changed.";
				
				cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
				cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().text = "Adding " + gValueHolder.bonus + " coins to your wallet as a dayly bonus.";
			}
			cutIn_bonus.SetActive(true);
			break;
		case 4:
			gValueHolder.open_cutIn_reward = true;
			cutIn_reward.SetActive(true);
			gSoundMachine.PlaySE(If_purchase);
			break;
		default:
			
			break;
		}
		
		
		// After a pop-up opens, at most one underlying layer is hidden, by priority: the shop,
		// then the pause menu, then the title GUI, then the play display.
		if(gValueHolder.open_shopping){
			shop.SetActive(false);
		}else if(gValueHolder.open_menu_pause){
			menu.SetActive(false);
		}else if(gCanvas.pGUI_Title != null){
			gCanvas.pGUI_Title.HideElements();
		}else if(gCanvas.pGUI_Display != null){
			gCanvas.pGUI_Display.HideElements();
		}
		
		
	}

	//指定したカットインを閉じる
	public void ClosePopUp(int theMessageType){

		// The close sound plays for every type, including unknown ones that reach default.
		gSoundMachine.PlaySE(If_close);

		switch (theMessageType) {
		case 0://コインの購入
			gValueHolder.open_cutIn_addcoins = false;
			cutIn_addcoins.SetActive(false);
			break;
		case 1://広告除去購入
			
			// Refreshing the entitlement buttons here hides item_3 once the no-ad purchase has
			// changed adState.
			SetEntitleButtons();

			gValueHolder.open_cutIn_noad = false;
			cutIn_noad.SetActive(false);
			break;
		case 2:
			gValueHolder.open_cutIn_nomoney = false;
			cutIn_nomoney.SetActive(false);
			break;
		case 3:
			gValueHolder.open_cutIn_bonus = false;
			cutIn_bonus.SetActive(false);
			
			// The daily bonus is granted when the cut-in is dismissed, not when it opens.
			gValueHolder.GiveBonus();
			break;
		case 4:
			gValueHolder.open_cutIn_reward = false;
			cutIn_reward.SetActive(false);
			break;
		default:
			
			break;
		}
		
		
		
		// Restores layers by the same priority as OpenPopUp, except that the play display is
		// restored whenever it exists, outside the else chain.
		if(gValueHolder.open_shopping){
			shop.SetActive(true);
		}else if(gValueHolder.open_menu_pause){
			menu.SetActive(true);
		}else if(gCanvas.pGUI_Title != null){
			gCanvas.pGUI_Title.RestoreElements();
		}
		
		if(gCanvas.pGUI_Display != null){
			gCanvas.pGUI_Display.RestoreElements();
		}		
	}

	//広告を表示するときの規制
	public void HideElements(){
		// These only toggle the pause menu, and only while its flag is set, so the menu comes back
		// after whatever hid it.
		if(gValueHolder.open_menu_pause){
			menu.SetActive(false);
		}
	}
	public void RestoreElements(){

		if(gValueHolder.open_menu_pause){
			menu.SetActive(true);
		}
	}

	#endregion

	#region "その他登録が必要なメソッド"

	//現在の状況で表示するボタンを選択する
	public void SetButtons(string theOccasion){
		
		// Picks the visibility of the coin display and cPanel per occasion, and an unknown string
		// leaves both untouched. It then deactivates the menu and three cut-ins without clearing
		// their open_* flags.
		switch (theOccasion) {
		case "clear":
			dispCoin.SetActive(false);
			cPanel.SetActive(false);
			break;
		case "title":
			dispCoin.SetActive(true);
			cPanel.SetActive(true);
			break;
		case "play":
			dispCoin.SetActive(false);
			cPanel.SetActive(true);
			break;
		case "over":
			dispCoin.SetActive(true);
			cPanel.SetActive(true);
			break;
		}
		
		menu.SetActive(false);
		
		cutIn_noad.SetActive(false);
		cutIn_addcoins.SetActive(false);
		cutIn_nomoney.SetActive(false);
	}
	
	/// <summary>
	/// Builds digits from the right with spaces between them, so 305 gives "5", then "0 5", then "3
	/// 0 5". Zero returns "0", and a negative number skips the loop and returns an empty string.
	/// </summary>
	public string SpacedNum(int theNum){
		string numText = string.Empty;
		//テキストの組み立て
		if(theNum == 0){
			numText = "0";
		}else{
			for(;0 < theNum;theNum/=10){
				int a = theNum % 10;//複製や入れ替えに使用する値は残しておく必要がある点
				if(numText == string.Empty){
					numText = string.Empty + a;
				}else{
					numText = string.Empty + a + " " + numText;
				}
				// Removing the last digit before the /= 10 in the loop header leaves an exact
				// multiple of ten to divide.
				theNum = theNum - a;
			}
		}
		return numText;
	}
	
	private void SetEJ(){
		// Language 1 selects the Japanese texts and font sizes and any other value the English
		// ones; every label is found by a fixed child path.
		if(gValueHolder.language == 1){
			
			cPanel.transform.Find("EJT_menu").GetComponent<Text>().fontSize = 20;
			cPanel.transform.Find("EJT_menu").GetComponent<Text>().text = "ポーズ\nメ ニ ュ ー";
			
			cPanel.transform.Find("EJT_sound").GetComponent<Text>().fontSize = 22;
			cPanel.transform.Find("EJT_sound").GetComponent<Text>().text = "音 声";
			
			menu.transform.Find("bt_title/EJT").GetComponent<Text>().fontSize = 30;
			menu.transform.Find("bt_title/EJT").GetComponent<Text>().text = "タ イ ト ル に 戻 る";
			menu.transform.Find("bt_howTo/EJT").GetComponent<Text>().fontSize = 30;
			menu.transform.Find("bt_howTo/EJT").GetComponent<Text>().text = "あ そ び か た";
			menu.transform.Find("bt_shop/EJT").GetComponent<Text>().fontSize = 30;
			menu.transform.Find("bt_shop/EJT").GetComponent<Text>().text = "シ ョ ッ プ";
			menu.transform.Find("bt_language/EJT").GetComponent<Text>().fontSize = 28;
			menu.transform.Find("bt_language/EJT").GetComponent<Text>().text = "SWITCH LANGUAGE\nTO ENGLISH";
			menu.transform.Find("slider_sound/EJT").GetComponent<Text>().fontSize = 26;
			menu.transform.Find("slider_sound/EJT").GetComponent<Text>().text = "音量";
			menu.transform.Find("bt_other/EJT").GetComponent<Text>().fontSize = 30;
			menu.transform.Find("bt_other/EJT").GetComponent<Text>().text = "他 の ゲ ー ム";
			menu.transform.Find("bt_quit/EJT").GetComponent<Text>().fontSize = 30;
			menu.transform.Find("bt_quit/EJT").GetComponent<Text>().text = "ア プ リ を 終 了";
			
			cutIn_noad.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_noad.transform.Find("EJT_title").GetComponent<Text>().text =	"広告表示を\n解除しました。";
			cutIn_noad.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_noad.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"アプリの次回起動時から、\n広告は表示されなくなります。";
			
			cutIn_addcoins.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_addcoins.transform.Find("EJT_title").GetComponent<Text>().text =	"コインを\n追加しました。";
			cutIn_addcoins.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_addcoins.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"お買い上げいただき、\nまことにありがとうございます。";
			
			
			cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().text =	"日付が変わりました。";
			cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"ボーナスコインを\n" + gValueHolder.bonus + "枚追加します。";
			
			cutIn_reward.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_reward.transform.Find("EJT_title").GetComponent<Text>().text =	"コインを\n追加しました。";
			cutIn_reward.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_reward.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"ご視聴ありがとうございました。";
			
			cutIn_nomoney.transform.Find("EJT_0").GetComponent<Text>().text =	"コインが足りません。";
			cutIn_nomoney.transform.Find("EJT_1").GetComponent<Text>().text =	"コインを増やすには";
			// The amounts in these messages come from CS_ValueHolder constants, so changing a
			// constant changes the text without editing here.
			cutIn_nomoney.transform.Find("EJT_2").GetComponent<Text>().text =	"コインは、毎日" + CS_ValueHolder.BONUS_DAILY + "枚、無料でもらえます。";
			cutIn_nomoney.transform.Find("EJT_3").GetComponent<Text>().fontSize = 32;
			cutIn_nomoney.transform.Find("EJT_3").GetComponent<Text>().text =	"コインをすぐに増やすには";
			cutIn_nomoney.transform.Find("EJT_4").GetComponent<Text>().text =	"右のボタンを押して、広告ムービーを視聴するたびに、" + CS_ValueHolder.REWARD_COINS_0 + "枚もらえます。";
			cutIn_nomoney.transform.Find("EJT_5").GetComponent<Text>().text =	"ショップでは、追加のコインを購入することができます。";
			cutIn_nomoney.transform.Find("EJT_6").GetComponent<Text>().text =	"上記のすべてがイヤ";
			cutIn_nomoney.transform.Find("EJT_7").GetComponent<Text>().text =	"ゲームを最初から始める場合、コインは必要ありません。";
			cutIn_nomoney.transform.Find("bt_shop/EJT").GetComponent<Text>().text = "ショップ";
			cutIn_nomoney.transform.Find("bt_restart/EJT").GetComponent<Text>().text = "最初から";
			
			shop.transform.Find("base/EJT").GetComponent<Text>().text = "ショップへようこそ";
			shop.transform.Find("item_0/img_btn/EJT").GetComponent<Text>().fontSize = 34;
			shop.transform.Find("item_0/img_btn/EJT").GetComponent<Text>().text = "コイン " + CS_ValueHolder.PURCHASE_COINS_0 + " 枚";
			shop.transform.Find("item_0/EJT").GetComponent<Text>().text = "コインを " + CS_ValueHolder.PURCHASE_COINS_0 + " 枚増やします。";
			shop.transform.Find("item_1/img_btn/EJT").GetComponent<Text>().fontSize = 34;
			shop.transform.Find("item_1/img_btn/EJT").GetComponent<Text>().text = "コイン " + CS_ValueHolder.PURCHASE_COINS_1 + " 枚";
			shop.transform.Find("item_1/EJT").GetComponent<Text>().text = "コインを " + CS_ValueHolder.PURCHASE_COINS_1 + " 枚増やします。";
			shop.transform.Find("item_2/img_btn/EJT").GetComponent<Text>().fontSize = 34;
			shop.transform.Find("item_2/img_btn/EJT").GetComponent<Text>().text = "コイン " + CS_ValueHolder.PURCHASE_COINS_2 + " 枚";
			shop.transform.Find("item_2/EJT").GetComponent<Text>().text = "コインを " + CS_ValueHolder.PURCHASE_COINS_2 + " 枚増やします。";
			shop.transform.Find("item_3/img_btn/EJT").GetComponent<Text>().fontSize = 34;
			shop.transform.Find("item_3/img_btn/EJT").GetComponent<Text>().text = "広告の削除";
			shop.transform.Find("item_3/EJT").GetComponent<Text>().text = "広告を消去し、プレイ画面を広げます。";
			shop.transform.Find("item_4/img_btn/EJT").GetComponent<Text>().text = "購入の\nリストア";
			shop.transform.Find("item_4/EJT").GetComponent<Text>().text = "機種変更や再インストール時、以前ご購入頂いた広告消去などを適用するには、このボタンを押して下さい。";
			

		}else{//ENGLISH FONT
		
			cPanel.transform.Find("EJT_menu").GetComponent<Text>().fontSize = 22;
			cPanel.transform.Find("EJT_menu").GetComponent<Text>().text = "P A U S E\nM E N U";
			
			cPanel.transform.Find("EJT_sound").GetComponent<Text>().fontSize = 20;
			cPanel.transform.Find("EJT_sound").GetComponent<Text>().text = "SOUND";
			
			menu.transform.Find("bt_title/EJT").GetComponent<Text>().fontSize = 32;
			menu.transform.Find("bt_title/EJT").GetComponent<Text>().text = "T I T L E  S C R E E N";
			menu.transform.Find("bt_howTo/EJT").GetComponent<Text>().fontSize = 32;
			menu.transform.Find("bt_howTo/EJT").GetComponent<Text>().text = "H O W  T O  P L A Y";
			menu.transform.Find("bt_shop/EJT").GetComponent<Text>().fontSize = 32;
			menu.transform.Find("bt_shop/EJT").GetComponent<Text>().text = "S H O P";
			menu.transform.Find("bt_language/EJT").GetComponent<Text>().fontSize = 30;
			menu.transform.Find("bt_language/EJT").GetComponent<Text>().text = "日 本 語 に す る";
			menu.transform.Find("slider_sound/EJT").GetComponent<Text>().fontSize = 24;
			menu.transform.Find("slider_sound/EJT").GetComponent<Text>().text = "S O U N D\nV O L U M E";
			menu.transform.Find("bt_other/EJT").GetComponent<Text>().fontSize = 32;
			menu.transform.Find("bt_other/EJT").GetComponent<Text>().text = "O T H E R  G A M E S";
			menu.transform.Find("bt_quit/EJT").GetComponent<Text>().fontSize = 32;
			menu.transform.Find("bt_quit/EJT").GetComponent<Text>().text = "Q U I T  A P P";
			
			cutIn_noad.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_noad.transform.Find("EJT_title").GetComponent<Text>().text =	"Ads are now disabled.";
			cutIn_noad.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_noad.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"We reccommend you restart the app for the effect to take place.";
			
			cutIn_addcoins.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_addcoins.transform.Find("EJT_title").GetComponent<Text>().text =	"Coins succesfully purchased.";
			cutIn_addcoins.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_addcoins.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"Thank you for your transaction.";
			
			cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_bonus.transform.Find("EJT_title").GetComponent<Text>().text =	"Welcome back to Cosmic Batter Defence!";
			cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_bonus.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"Here's " + gValueHolder.bonus + " free Coins as a Daily Bonus. ";
			
			cutIn_reward.transform.Find("EJT_title").GetComponent<Text>().fontSize = 40;
			cutIn_reward.transform.Find("EJT_title").GetComponent<Text>().text =	"You got your bonus.";
			cutIn_reward.transform.Find("EJT_desctiption").GetComponent<Text>().fontSize = 30;
			cutIn_reward.transform.Find("EJT_desctiption").GetComponent<Text>().text =	"Thank you for watching.";
			
			cutIn_nomoney.transform.Find("EJT_0").GetComponent<Text>().text =	"Not Enough Coins.";
			cutIn_nomoney.transform.Find("EJT_1").GetComponent<Text>().text =	"\"How do I get Coins?\"";
			cutIn_nomoney.transform.Find("EJT_2").GetComponent<Text>().text =	"You can get free " + CS_ValueHolder.BONUS_DAILY + " Coins for every passing day.";
			cutIn_nomoney.transform.Find("EJT_3").GetComponent<Text>().fontSize = 30;
			cutIn_nomoney.transform.Find("EJT_3").GetComponent<Text>().text =	"\"Can\'t I just get some Coins NOW?\"";
			cutIn_nomoney.transform.Find("EJT_4").GetComponent<Text>().text =	"Each time you watch an Ad movie by pressing the button in the right, you can get "+ CS_ValueHolder.REWARD_COINS_0 + " coin.";
			cutIn_nomoney.transform.Find("EJT_5").GetComponent<Text>().text =	"You can purchase some Coins at the Shop.";
			cutIn_nomoney.transform.Find("EJT_6").GetComponent<Text>().text =	"\"Forget it! I hate all above!\"";
			cutIn_nomoney.transform.Find("EJT_7").GetComponent<Text>().text =	"You're free to start from the first stage. That doesn\'t cost you any Coins.";
			cutIn_nomoney.transform.Find("bt_shop/EJT").GetComponent<Text>().text =	"Shop";
			cutIn_nomoney.transform.Find("bt_restart/EJT").GetComponent<Text>().text =	"Begin at the\nFirst Stage";
			
			shop.transform.Find("base/EJT").GetComponent<Text>().text = "Welcome to the Shop";
			shop.transform.Find("item_0/img_btn/EJT").GetComponent<Text>().fontSize = 40;
			shop.transform.Find("item_0/img_btn/EJT").GetComponent<Text>().text = "" + CS_ValueHolder.PURCHASE_COINS_0 + " Coins";
			shop.transform.Find("item_0/EJT").GetComponent<Text>().text = "Purchase " + CS_ValueHolder.PURCHASE_COINS_0 + " coins\nfor use in Cosmic Batter Defence.";
			shop.transform.Find("item_1/img_btn/EJT").GetComponent<Text>().fontSize = 40;
			shop.transform.Find("item_1/img_btn/EJT").GetComponent<Text>().text = "" + CS_ValueHolder.PURCHASE_COINS_1 + " Coins";
			shop.transform.Find("item_1/EJT").GetComponent<Text>().text = "Purchase " + CS_ValueHolder.PURCHASE_COINS_1 + " coins\nfor use in Cosmic Batter Defence.";
			shop.transform.Find("item_2/img_btn/EJT").GetComponent<Text>().fontSize = 40;
			shop.transform.Find("item_2/img_btn/EJT").GetComponent<Text>().text = "" + CS_ValueHolder.PURCHASE_COINS_2 + " Coins";
			shop.transform.Find("item_2/EJT").GetComponent<Text>().text = "Purchase " + CS_ValueHolder.PURCHASE_COINS_2 + " coins\nfor use in Cosmic Batter Defence.";
			shop.transform.Find("item_3/img_btn/EJT").GetComponent<Text>().fontSize = 40;
			shop.transform.Find("item_3/img_btn/EJT").GetComponent<Text>().text = "Ad Removal";
			shop.transform.Find("item_3/EJT").GetComponent<Text>().text = "Remove those pesky adverts permanently\nfor a small fee.";
			shop.transform.Find("item_4/img_btn/EJT").GetComponent<Text>().text = "Restore\nPurchases";
			shop.transform.Find("item_4/EJT").GetComponent<Text>().text = "Just re-installed?\nNo problem; click here to restore your previous purchases.";
			
		}
		
		// Refreshing the coin label last keeps it in the newly chosen language.
		RefreshCoins();
	}
	
	//画像を変える
	void StripAndSetSprite(GameObject theGameObject, string thePath, string theResourcePath0, string theResourcePath1){
		// Unloads the current sprite before loading the language variant from theResourcePath0 +
		// "j/" or "e/" + theResourcePath1; for example, "ui/" and "btn" give "ui/j/btn".
		Image image = theGameObject.transform.Find(thePath).GetComponent<Image>();
		Sprite oldSprite = image.sprite;
		image.sprite = null;
		Resources.UnloadAsset(oldSprite);
		if(gValueHolder.language == 1){
			image.sprite = Resources.Load<Sprite>(theResourcePath0 + "j/" + theResourcePath1);
		}else{
			image.sprite = Resources.Load<Sprite>(theResourcePath0 + "e/" + theResourcePath1);
		}
	}
	
	#endregion

#region "ユニークIDを使わないバージョン"

public void SetIABInformations(string[] thePriceList_consumable,string[] thePriceList_nonConsumable){
	
	// Items 0 to 2 take the first three consumable prices and item 3 the first non-consumable
	// price; a null entry blanks the label. The arrays need at least three and one elements.
	Text priceText = shop.transform.Find("item_0/img_btn/EJT_price").GetComponent<Text>();
	if(thePriceList_consumable[0] != null){
		
		priceText.text = thePriceList_consumable[0];
		
		
	}else{
		
		priceText.text = string.Empty;
	}
	
	priceText = shop.transform.Find("item_1/img_btn/EJT_price").GetComponent<Text>();
	if(thePriceList_consumable[1] != null){
		
		priceText.text = thePriceList_consumable[1];
		
	}else{
		
		priceText.text = string.Empty;
	}
	
	priceText = shop.transform.Find("item_2/img_btn/EJT_price").GetComponent<Text>();
	if(thePriceList_consumable[2] != null){
		
		priceText.text = thePriceList_consumable[2];
		
	}else{
		
		priceText.text = string.Empty;
	}
	
	priceText = shop.transform.Find("item_3/img_btn/EJT_price").GetComponent<Text>();
	if(thePriceList_nonConsumable[0] != null){
		
		priceText.text = thePriceList_nonConsumable[0];
		
	}else{
		
		priceText.text = string.Empty;
	}
}

#endregion


	
	//音のオンオフによって、ボタンの文字列・色を変える
	private void SetSound(){
		//音のオンオフによって、ボタンの文字列・色を変える
		Color theColor;
		Image baseImage = transform.Find("cPanel/bt_snd_base").GetComponent<Image>();
		Text soundText = cPanel.transform.Find("EJT_sound").GetComponent<Text>();

		// Sound on colors the button base and text green; sound off colors them red. The icon gets
		// a matching, partly transparent tint.
		if(gValueHolder.toggleSound){
			theColor = new Color(0.3867f,0.9850f,0.7520f,1.0f);
			transform.Find("cPanel/icon_parabola").GetComponent<Image>().color = new Color(0.38671875f,0.98046875f,0.74609375f,0.69921875f);
		}else{
			theColor = new Color(1.0f,0.0f,0.0f,1.0f);
			transform.Find("cPanel/icon_parabola").GetComponent<Image>().color = new Color(0.98046875f,0.0390625f,0.0390625f,0.69921875f);
		}
		baseImage.color = theColor;
		soundText.color = theColor;
	}
	
	public void SetEntitleButtons(){
		//広告の削除を見えなくする
		if(gValueHolder.adState == 0){
			shop.transform.Find("item_3").gameObject.SetActive(true);
		}else{
			shop.transform.Find("item_3").gameObject.SetActive(false);
		}
	}


	public void SetRewardDisplay(){



		// Checks run in order: amazon hides the ad text and button, a missing ad shows the
		// unavailable label, a finished cooldown shows the ready label, and otherwise the
		// remaining seconds are shown.
		if(gPlatformer.platform == "amazon"){
			cutIn_nomoney.transform.Find("EJT_4").gameObject.SetActive(false);
			cutIn_nomoney.transform.Find("bt_ad").gameObject.SetActive(false);
		}else if(!gPlatformer.IsRewardedAdLoaded()){
			if(gValueHolder.language == 1){
				cutIn_nomoney.transform.Find("bt_ad/EJT").GetComponent<Text>().text =	"現在、利用\nできません";
			}else{
				cutIn_nomoney.transform.Find("bt_ad/EJT").GetComponent<Text>().text =	"Out of Order\n for Now";
			}
		}else	if(rewardTimer <= 0){
			if(gValueHolder.language == 1){
				cutIn_nomoney.transform.Find("bt_ad/EJT").GetComponent<Text>().text =	"広告を見る";
			}else{
				cutIn_nomoney.transform.Find("bt_ad/EJT").GetComponent<Text>().text =	"Watch Ads";
			}
		}else{
			// Ceil rounds up, so 0.3 seconds left reads 1 and 179.2 reads 180; the English label
			// uses "Second" for 1 or less.
			int num = (int)Mathf.Ceil(rewardTimer);
			if(gValueHolder.language == 1){
				cutIn_nomoney.transform.Find("bt_ad/EJT").GetComponent<Text>().text = "あと " + num + " 秒"; 
			}else if(num <= 1){
				cutIn_nomoney.transform.Find("bt_ad/EJT").GetComponent<Text>().text = "Wait " + num + "\nSecond"; 
			}else{
				cutIn_nomoney.transform.Find("bt_ad/EJT").GetComponent<Text>().text = "Wait " + num + "\nSeconds"; 
			}
		}
	}


	
}
