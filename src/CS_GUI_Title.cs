/*
 * Runs the title screen: it caches shared services and child panels, builds one stage button per
 * selectable stage, and switches between the title, root menu, stage select and achievement
 * panels. Button presses arrive as numeric codes in MessageReceiverFromButton, or as stage indices
 * in StageSelected. Both first check the value holder's overlay flags and do nothing while a shop,
 * pause menu, catalog or cut-in is open. Starting a stage writes the stage number, game type and
 * target scene into the shared value holder, then loads the SceneLoad scene. SetEJ fills every
 * label in either Japanese or English from the value holder's language setting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CS_GUI_Title : MonoBehaviour {
    /// <summary>
    /// Prefab cloned once per stage in Start; each clone must carry a CS_Bt_select component.
    /// </summary>
    public GameObject Pf_Bt_select;

    public AudioClip BGM_title;

    /// <summary>
    /// Sound effects played through the shared sound machine when menus open, close or a choice is
    /// made.
    /// </summary>
    public AudioClip IF_select;
    public AudioClip IF_open;
    public AudioClip If_close;

    /// <summary>
    /// Name of the current panel state, kept so RestoreElements can show the same panels again
    /// after HideElements.
    /// </summary>
    private string pState;
    private CS_ValueHolder gValueHolder;
    private CS_Platformer gPlatformer;
    private CS_SoundMachine gSoundMachine;
    private CS_GUI_Menu gMenu;
    private GameObject logo;
    private GameObject touchTheScreen;
    private GameObject rootMenu;
    private GameObject stageSelect;
    private GameObject stageSelect_content;
    private GameObject achievement;
    /// <summary>
    /// Button codes are handled only while this value is exactly zero.
    /// </summary>
    private float delayTimer;
    /// <summary>
    /// Counts down in Update; starts at zero, so the bonus check runs on the first frame with no
    /// overlay open.
    /// </summary>
    private float pBonusCheckTimer;
    /// <summary>
    /// One entry per stage, sized STAGEMAX. Slot 0 is never filled because stage 0 has its own
    /// first-stage button, so every loop over this array starts at 1.
    /// </summary>
    private GameObject[] btSelects;

    /// <summary>
    /// Looks up the value holder, platform layer, sound machine and menu by tag and caches their
    /// components. It also caches the title's child panels, so all of these are ready before Start
    /// and SetState use them.
    /// </summary>
    private void Awake() {
        GameObject tValueHolder = GameObject.FindWithTag("ValueHolder");
        if (tValueHolder == null) {
            print("WARNING:TitleManager CANNOT find ValueHolder!!!!!");
        }
        gValueHolder = tValueHolder.GetComponent<CS_ValueHolder>();

        GameObject tPlatformer = GameObject.FindWithTag("Platformer");
        if (tPlatformer == null) {
            print("WARNING:TitleManager CANNOT find Platformer!!!!!");
        }
        gPlatformer = tPlatformer.GetComponent<CS_Platformer>();

        GameObject tSoundMachine = GameObject.FindWithTag("SoundMachine");
        if (tSoundMachine == null) {
            print("WARNING:TitleManager CANNOT find SoundMachine!!!!!");
        }
        gSoundMachine = tSoundMachine.GetComponent<CS_SoundMachine>();

        GameObject tMenu = GameObject.FindWithTag("Menu");
        if (tMenu == null) {
            print("タイトル：メニューが見つからない。");
        }
        gMenu = tMenu.GetComponent<CS_GUI_Menu>();

        // Child paths are fixed names under this object's transform; renaming a child in the scene
        // breaks these lookups.
        logo = transform.Find("logo").gameObject;
        touchTheScreen = transform.Find("touchTheScreen").gameObject;
        rootMenu = transform.Find("rootMenu").gameObject;
        stageSelect = transform.Find("stageSelect").gameObject;
        // The stage buttons are parented to this scroll view content object in Start.
        stageSelect_content = stageSelect.transform.Find("Scroll View/Viewport/Content").gameObject;
        achievement = transform.Find("achievement").gameObject;
    }

    /// <summary>
    /// Builds the screen from saved progress, creates the stage buttons, sets the initial scroll
    /// position, applies the language texts, starts the title music and shows the title panel.
    /// </summary>
    private void Start () {
        // Resets the global time scale to normal, so time-based UI and timers run on the title
        // screen.
        Time.timeScale = 1f;

        transform.Find("achievement/EJT_highScore_0").GetComponent<Text>().text = "" + gValueHolder.highScore_0;
        transform.Find("achievement/EJT_highScore_1").GetComponent<Text>().text = "" + gValueHolder.highScore_1;

        // The achievement thumbnail shows the last cleared stage as a two-digit icon. For example,
        // clearedStageNum 7 loads "on/07", 12 loads "on/12", and -1 (nothing cleared) keeps
        // "off/00".
        string sStageString = "GUI/title/stageIcon/off/00";
        if (0 <= gValueHolder.clearedStageNum) {
            if (gValueHolder.clearedStageNum < 10) {
                sStageString = "GUI/title/stageIcon/on/0" + gValueHolder.clearedStageNum;
            } else {
                sStageString = "GUI/title/stageIcon/on/" + gValueHolder.clearedStageNum;
            }
        }
        transform.Find("achievement/stageThumbnail").GetComponent<Image>().sprite = Resources.Load<Sprite>(sStageString);

        // The first-stage thumbnail is drawn unlit only while no stage has been cleared.
        if (gValueHolder.clearedStageNum == -1) {
            stageSelect.transform.Find("stage1thumbnail").GetComponent<Image>().sprite
                = Resources.Load<Sprite>("GUI/title/stageIcon/off/00");
        } else {
            stageSelect.transform.Find("stage1thumbnail").GetComponent<Image>().sprite
                = Resources.Load<Sprite>("GUI/title/stageIcon/on/00");
        }

        // Fixes the scroll content to 600 by 3264 units so the button list scrolls within a known
        // range.
        RectTransform contentRect = stageSelect_content.GetComponent<RectTransform>();
        contentRect.sizeDelta = new Vector2(600, 3264f);
        // Buttons are created for stages 1 up to STAGEMAX - 1; SetParent with false keeps the
        // prefab's local layout instead of its world position.
        btSelects = new GameObject[CS_ValueHolder.STAGEMAX];
        for (int i = 1; i < CS_ValueHolder.STAGEMAX; i++) {
            btSelects[i] = Instantiate(Pf_Bt_select, new Vector3(0, 0, 0), Quaternion.identity);
            btSelects[i].transform.SetParent(stageSelect_content.transform, false);

            // Each button gets a config compared with the next playable stage, clearedStageNum +
            // 1. With clearedStageNum 4, stage 5 gets 1, stages 1 to 4 get 2, and stages 6 and
            // above get 0.
            var iStageConfig = 0;
            if (i == gValueHolder.clearedStageNum + 1)
            {
                iStageConfig = 1;
            } else if (i < gValueHolder.clearedStageNum + 1)
            {
                iStageConfig = 2;
            }

            var btSelect = btSelects[i].GetComponent<CS_Bt_select>();
            btSelect.Init(this, i, iStageConfig);
        }

        // The list is scrolled so the last played stage sits about four rows below the top. If no
        // stage has been played yet (a negative lastPlayedStage), the last cleared stage is used
        // instead.
        int iDefalutPosition;
        if (gValueHolder.lastPlayedStage < 0)
        {
            iDefalutPosition = gValueHolder.clearedStageNum - 4;
        } else
        {
            iDefalutPosition = gValueHolder.lastPlayedStage - 4;
        }

        // Each row is treated as 140 units. lastPlayedStage 10 gives (10 - 4) * 140 = 840, and
        // lastPlayedStage -1 with clearedStageNum -1 gives -700, which the next check clamps to 0.
        iDefalutPosition *= 140;

        if (iDefalutPosition < 0)
        {
            iDefalutPosition = 0;
        }

        // Upper scroll limit. Stage 40 would give 36 * 140 = 5040, which is clamped down to 3540.
        int iMaxMovement = 3540;

        if (iMaxMovement < iDefalutPosition) {
            iDefalutPosition = iMaxMovement;
        }

        contentRect.anchoredPosition = new Vector2(0, iDefalutPosition);

        // Must run after the buttons exist, because SetEJ reads every filled slot of btSelects.
        SetEJ();
        gSoundMachine.PlayJingle(BGM_title);
        SetState("touchTheScreen");

        GameObject Copyright = transform.Find("copyright").gameObject;
        if (gValueHolder.adState < 2) {
            Copyright.transform.localPosition = new Vector3(
                Copyright.transform.localPosition.x,
                710 - gValueHolder.logicalBottomLine,
                Copyright.transform.localPosition.z);
        } else {
            Copyright.transform.localPosition = new Vector3(Copyright.transform.localPosition.x, -490, Copyright.transform.localPosition.z);
        }
	}

    /// <summary>
    /// Does nothing while any overlay flag is set, which also pauses the bonus countdown. Otherwise
    /// it asks the value holder to check bonuses every half second.
    /// </summary>
    private void Update () {
        if (gValueHolder.open_shopping) return;
        if (gValueHolder.open_menu_pause) return;
        if (gValueHolder.open_catalog) return;
        if (gValueHolder.open_cutIn_nomoney) return;
        if (gValueHolder.open_cutIn_noad) return;
        if (gValueHolder.open_cutIn_addcoins) return;
        if (gValueHolder.open_cutIn_bonus) return;
        if (gValueHolder.open_cutIn_reward) return;

        // Resetting to 0.5 rather than subtracting keeps one check per interval even after a long
        // frame.
        pBonusCheckTimer -= Time.deltaTime;
        if (pBonusCheckTimer <= 0)
        {
            pBonusCheckTimer = 0.5f;
            gValueHolder.CheckBonus();
        }
    }

    /// <summary>
    /// Stores the state, hides all five panels and then shows only those that belong to the new
    /// state. A name matching no case, including null, leaves every panel hidden.
    /// </summary>
    public void SetState(string theState)
    {
        pState = theState;
        
        // Hiding everything first means the switch only has to enable panels; nothing from the
        // previous state stays visible.
        logo.SetActive(false);
        touchTheScreen.SetActive(false);
        rootMenu.SetActive(false);
        stageSelect.SetActive(false);
        achievement.SetActive(false);

        switch (pState)
        {
            case "touchTheScreen":
                logo.SetActive(true);
                touchTheScreen.SetActive(true);
                transform.Find("copyright").gameObject.SetActive(true);
                break;
            case "rootMenu":
                rootMenu.SetActive(true);
                transform.Find("copyright").gameObject.SetActive(false);
                break;
            case "stageSelect":
                stageSelect.SetActive(true);
                break;
            case "achievement":
                achievement.SetActive(true);
                break;
        }

    }

    public void HideElements()
    {
        logo.SetActive(false);
        touchTheScreen.SetActive(false);
        rootMenu.SetActive(false);
        stageSelect.SetActive(false);
        achievement.SetActive(false);
        transform.Find("copyright").gameObject.SetActive(false);
    }

    /// <summary>
    /// Pair with HideElements: reapplies the saved state through SetState. If called before Start
    /// has set a state, pState is null and all panels stay hidden.
    /// </summary>
    public void RestoreElements()
    {
        SetState(pState);
    }

    /// <summary>
    /// Dispatches a button code to its action. It is ignored while any overlay flag is set or
    /// delayTimer is non-zero, and codes with no matching case do nothing.
    /// </summary>
    public void MessageReceiverFromButton(int theValue)
    {
        if (gValueHolder.open_menu_pause) return;
        if (gValueHolder.open_cutIn_nomoney) return;
        if (gValueHolder.open_cutIn_noad) return;
        if (gValueHolder.open_cutIn_addcoins) return;
        if (gValueHolder.open_cutIn_bonus) return;
        if (gValueHolder.open_catalog) return;
        if (gValueHolder.open_shopping) return;
        if (gValueHolder.open_cutIn_reward) return;

        if (delayTimer == 0) {
            switch (theValue) {
                case 12356:
                    SetState("rootMenu");
                    gSoundMachine.PlaySE(IF_open);
                    break;
                case 55695:                                 //Back
                    SetState("touchTheScreen");
                    gSoundMachine.PlaySE(If_close);
                    break;
                case 99675:                                 //Back
                    gSoundMachine.PlaySE(If_close);
                    SetState("touchTheScreen");
                    break;
                case 6589:
                    gSoundMachine.PlaySE(IF_open);
                    SetState("stageSelect");
                    break;
                // Sets game type 1 and starts stage 0. SubCoins is called with 0, so this path
                // spends no coins.
                case 94527:
                    gValueHolder.gameType = 1;
                    if (0 <= gValueHolder.coins)
                    {
                        gValueHolder.SubCoins(0);
                        gSoundMachine.PlaySE(IF_select);
                        gValueHolder.stageNum = 0;

                        // An interstitial is requested before leaving the title, the same as for
                        // stage 0 in StageSelected.
                        gPlatformer.ShowInterstitial();

                        // The target scene name is stored in the value holder before SceneLoad is
                        // loaded.
                        gValueHolder.loadingSceneName = "ScenePlay";
                        SceneManager.LoadScene("SceneLoad");
                    }
                    else
                    {
                        gMenu.OpenPopUp(2);
                    }
                    break;
                case 6548:
                    gSoundMachine.PlaySE(IF_open);
                    SetState("achievement");
                    break;
                case 11258:
                    gSoundMachine.PlaySE(IF_select);
                    // instcount is set to 4, written to player prefs and saved before the browser
                    // page opens.
                    gValueHolder.instcount = 4;
                    gValueHolder.SetPlayerPrefs("instcount");
                    gValueHolder.SaveEverything();

                    // Language 0 opens the English page; any other value opens the other-language
                    // page.
                    if (gValueHolder.language == 0) {
                        Application.OpenURL("http://www.games-studio.example/batS/howto/howtoe.html");
                    } else {
                        Application.OpenURL("http://www.games-studio.example/batS/howto/howtoj.html");
                    }
                    break;
                case 33265: //moregames
                    gSoundMachine.PlaySE(IF_select);
                    gValueHolder.SaveEverything();
                    // Chooses the page by language (0 or other) and then by the platform string;
                    // an unknown platform gets the general index page.
                    if (gValueHolder.language == 0)
                    {
                        if (gPlatformer.platform == "android") {
                            Application.OpenURL("http://games-studio.example/apps/android_e.html");
                        } else if (gPlatformer.platform == "ios") {
                            Application.OpenURL("http://games-studio.example/apps/ios_e.html");
                        } else if (gPlatformer.platform == "amazon") {
                            Application.OpenURL("http://games-studio.example/apps/amazon_e.html");
                        } else {
                            Application.OpenURL("http://games-studio.example/apps/indexe.html");
                        }
                    }
                    else {
                        if (gPlatformer.platform == "android") {
                            Application.OpenURL("http://games-studio.example/apps/android_j.html");
                        } else if (gPlatformer.platform == "ios") {
                            Application.OpenURL("http://games-studio.example/apps/ios_j.html");
                        } else if (gPlatformer.platform == "amazon") {
                            Application.OpenURL("http://games-studio.example/apps/amazon_j.html");
                        }
                        else
                        {
                            Application.OpenURL("http://games-studio.example/apps/index.html");
                        }
                    }
                    break;
                case 64487: //from howto back to rootmenu
                    gSoundMachine.PlaySE(If_close);
                    SetState("rootMenu");
                    break;
                case 32269: //from achivement back to rootmenu
                    gSoundMachine.PlaySE(If_close);
                    SetState("rootMenu");
                    break;
                case 23652: //stage sel
                    // Starts stage 0 through the same path as the stage list, including the
                    // overlay checks and the free coin rule.
                    StageSelected(0);
                    break;
                case 53988: //leaderboard
                    gSoundMachine.PlaySE(IF_select);
                    gPlatformer.OpenHighScore(0);
                    break;
                
                case 40557: //company site
                    gSoundMachine.PlaySE(IF_select);
                    gValueHolder.SaveEverything();
                    // Saves all progress before opening the external browser page.
                    if (gValueHolder.language == 0)
                    {
                        Application.OpenURL("http://games-studio.example/indexe.html");
                    }
                    else
                    {
                        Application.OpenURL("http://games-studio.example/");
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Starts the chosen story stage. Stage 0 costs nothing, and any other stage needs at least one
    /// coin. When the player cannot pay, popup 2 opens and no scene loads.
    /// </summary>
    public void StageSelected(int theIndex)
    {
        if (gValueHolder.open_menu_pause) return;
        if (gValueHolder.open_cutIn_nomoney) return;
        if (gValueHolder.open_cutIn_noad) return;
        if (gValueHolder.open_cutIn_addcoins) return;
        if (gValueHolder.open_cutIn_bonus) return;
        if (gValueHolder.open_catalog) return;
        if (gValueHolder.open_shopping) return;
        if (gValueHolder.open_cutIn_reward) return;

        // Game type 0 marks a stage picked here, unlike the type 1 set by button code 94527.
        gValueHolder.gameType = 0;
        bool bSpend = false;
        // For index 0 the check compares coins against zero and subtracts nothing, so this branch
        // takes no coins.
        if (theIndex == 0) {
            if (0 <= gValueHolder.coins)
            {
                gValueHolder.SubCoins(0);
                bSpend = true;
            }
            else
            {
                gMenu.OpenPopUp(2);
            }
        } else {
            // Any other index needs at least one coin, and exactly one is taken.
            if (1 <= gValueHolder.coins) {
                gValueHolder.SubCoins(1);
                bSpend = true;
            } else {
                gMenu.OpenPopUp(2);
            }
        }

        // The stage number, sound and scene change happen only after a successful payment.
        if (bSpend) {
            gSoundMachine.PlaySE(IF_select);
            gValueHolder.stageNum = theIndex;

            // The interstitial is requested only when starting from stage 0.
            if (gValueHolder.stageNum == 0)
            {
                gPlatformer.ShowInterstitial();
            }

            gValueHolder.loadingSceneName = "ScenePlay";
            SceneManager.LoadScene("SceneLoad");
        }
    }

    /// <summary>
    /// Applies the current language to the stage buttons and to every label on the root menu, stage
    /// select and achievement panels. It also swaps the logo and touch-screen image, so it can be
    /// called again to redraw the screen after the language changes.
    /// </summary>
    public void SetEJ()
    {
        // Starts at 1 because slot 0 of btSelects is never filled.
        for (int i = 1; i < btSelects.Length; i++)
        {
            btSelects[i].GetComponent<CS_Bt_select>().SetEJ(gValueHolder.language);
        }

        string tString;

        // The challenge rank is the high score in thousands, rounded down. A score of 12345 gives
        // 12345 - 345 = 12000, then 12.
        int iRankTemp = gValueHolder.highScore_1 % 1000;
        iRankTemp = gValueHolder.highScore_1 - iRankTemp;
        iRankTemp /= 1000;

        // Caps the rank at the last entry of the English rank table, so very high scores show the
        // top rank.
        if (gValueHolder.rankString_E.Length - 1 < iRankTemp) {
            iRankTemp = gValueHolder.rankString_E.Length - 1;
        }

        // Language 1 selects the Japanese texts; any other value falls through to the English
        // branch.
        if (gValueHolder.language == 1) {

            rootMenu.transform.Find("EJT_title_0").GetComponent<Text>().fontSize = 38;
            rootMenu.transform.Find("EJT_title_1").GetComponent<Text>().fontSize = 38;
            rootMenu.transform.Find("EJT_title_2").GetComponent<Text>().fontSize = 38;
            rootMenu.transform.Find("EJT_title_3").GetComponent<Text>().fontSize = 38;
            rootMenu.transform.Find("EJT_title_4").GetComponent<Text>().fontSize = 38;

            rootMenu.transform.Find("EJT_desctiption_0").GetComponent<Text>().fontSize = 23;
            rootMenu.transform.Find("EJT_desctiption_1").GetComponent<Text>().fontSize = 23;
            rootMenu.transform.Find("EJT_desctiption_2").GetComponent<Text>().fontSize = 23;
            rootMenu.transform.Find("EJT_desctiption_3").GetComponent<Text>().fontSize = 23;
            rootMenu.transform.Find("EJT_desctiption_4").GetComponent<Text>().fontSize = 23;

            rootMenu.transform.Find("EJT_title_0").GetComponent<Text>().text = "ストーリーモード";
            rootMenu.transform.Find("EJT_desctiption_0").GetComponent<Text>().text = "多彩な30ステージを、\nエンディングまで闘い抜こう。";
            rootMenu.transform.Find("EJT_title_1").GetComponent<Text>().text = "チャレンジ\nモード";
            rootMenu.transform.Find("EJT_desctiption_1").GetComponent<Text>().text = "無限に続くステージで、スコアアタックに挑戦！";
            rootMenu.transform.Find("EJT_title_2").GetComponent<Text>().text = "実績";
            rootMenu.transform.Find("EJT_desctiption_2").GetComponent<Text>().text = "地球防衛の記録";
            rootMenu.transform.Find("EJT_title_3").GetComponent<Text>().text = "遊び方";
            rootMenu.transform.Find("EJT_desctiption_3").GetComponent<Text>().text = "ゲームの詳しい説明";
            rootMenu.transform.Find("EJT_title_4").GetComponent<Text>().text = "他のゲーム";
            rootMenu.transform.Find("EJT_desctiption_4").GetComponent<Text>().text = "弊社の他のゲームアプリのご紹介";

            rootMenu.transform.Find("EJT_title_5").GetComponent<Text>().fontSize = 32;
            rootMenu.transform.Find("EJT_title_5").GetComponent<Text>().text = "も ど る";

            rootMenu.transform.Find("EJT_coin_1").GetComponent<Text>().fontSize = 28;
            rootMenu.transform.Find("EJT_coin_1").GetComponent<Text>().text = "コイン " + 0 + " 枚";

            stageSelect.transform.Find("EJT_title_0").GetComponent<Text>().fontSize = 36;
            stageSelect.transform.Find("EJT_title_0").GetComponent<Text>().text = "はじめから";

            stageSelect.transform.Find("EJT_title_1").GetComponent<Text>().fontSize = 36;
            stageSelect.transform.Find("EJT_title_1").GetComponent<Text>().text = "ステージセレクト";

            stageSelect.transform.Find("EJT_title_2").GetComponent<Text>().fontSize = 32;
            stageSelect.transform.Find("EJT_title_2").GetComponent<Text>().text = "も ど る";

            stageSelect.transform.Find("EJT_coin_0").GetComponent<Text>().fontSize = 28;
            stageSelect.transform.Find("EJT_coin_0").GetComponent<Text>().text = "コイン " + 0 + " 枚";

            stageSelect.transform.Find("EJT_coin_1").GetComponent<Text>().fontSize = 28;
            stageSelect.transform.Find("EJT_coin_1").GetComponent<Text>().text = "コイン " + 1 + " 枚";

            stageSelect.transform.Find("EJT_desctiption_0").GetComponent<Text>().fontSize = 21;
            stageSelect.transform.Find("EJT_desctiption_0").GetComponent<Text>().text = "ステージ１から始めます。\nコインを消費せず、\n何度でも遊べます。";

            stageSelect.transform.Find("EJT_desctiption_1").GetComponent<Text>().fontSize = 21;
            stageSelect.transform.Find("EJT_desctiption_1").GetComponent<Text>().text = "クリアしたステージの次の番号まで\n選ぶことができます。";

            achievement.transform.Find("EJT_title_0").GetComponent<Text>().fontSize = 32;
            achievement.transform.Find("EJT_title_0").GetComponent<Text>().text = "ス ト ー リ ー モ ー ド";

            achievement.transform.Find("EJT_subTitle_0A").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_0A").GetComponent<Text>().text = "ハ イ ス コ ア";

            achievement.transform.Find("EJT_subTitle_0B").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_0B").GetComponent<Text>().text = "ク リ ア し た ス テ ー ジ";

            achievement.transform.Find("EJT_achieve_0").GetComponent<Text>().fontSize = 30;
            // clearedStageNum counts from 0, so 4 is shown as stage 5; -1 shows that no stage has
            // been cleared.
            if (gValueHolder.clearedStageNum == -1) {
                tString = @"なし";
            } else {
                tString = "ス テ ー ジ  " + (gValueHolder.clearedStageNum + 1);
            }
            achievement.transform.Find("EJT_achieve_0").GetComponent<Text>().text = tString;

            achievement.transform.Find("EJT_title_1").GetComponent<Text>().fontSize = 32;
            achievement.transform.Find("EJT_title_1").GetComponent<Text>().text = "チ ャ レ ン ジ モ ー ド";

            achievement.transform.Find("EJT_subTitle_1A").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_1A").GetComponent<Text>().text = "ハ イ ス コ ア";

            achievement.transform.Find("EJT_subTitle_1B").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_1B").GetComponent<Text>().text = "ラ ン ク";

            achievement.transform.Find("EJT_achieve_1").GetComponent<Text>().fontSize = 30;
            achievement.transform.Find("EJT_achieve_1").GetComponent<Text>().text = gValueHolder.rankString_J[iRankTemp];

            achievement.transform.Find("EJT_title_2").GetComponent<Text>().fontSize = 34;
            achievement.transform.Find("EJT_title_2").GetComponent<Text>().text = "ス コ ア\nボ ー ド 閲 覧";

            achievement.transform.Find("EJT_title_5").GetComponent<Text>().fontSize = 32;
            achievement.transform.Find("EJT_title_5").GetComponent<Text>().text = "も ど る";

            // Only one logo variant is active at a time, matching the language branch.
            logo.transform.Find("E").gameObject.SetActive(false);
            logo.transform.Find("J").gameObject.SetActive(true);

        } else {

            rootMenu.transform.Find("EJT_title_0").GetComponent<Text>().fontSize = 40;
            rootMenu.transform.Find("EJT_title_1").GetComponent<Text>().fontSize = 40;
            rootMenu.transform.Find("EJT_title_2").GetComponent<Text>().fontSize = 38;
            rootMenu.transform.Find("EJT_title_3").GetComponent<Text>().fontSize = 40;
            rootMenu.transform.Find("EJT_title_4").GetComponent<Text>().fontSize = 40;
            rootMenu.transform.Find("EJT_desctiption_0").GetComponent<Text>().fontSize = 24;
            rootMenu.transform.Find("EJT_desctiption_1").GetComponent<Text>().fontSize = 24;
            rootMenu.transform.Find("EJT_desctiption_2").GetComponent<Text>().fontSize = 24;
            rootMenu.transform.Find("EJT_desctiption_3").GetComponent<Text>().fontSize = 24;
            rootMenu.transform.Find("EJT_desctiption_4").GetComponent<Text>().fontSize = 24;

            rootMenu.transform.Find("EJT_title_0").GetComponent<Text>().text = "S T O R Y";
            rootMenu.transform.Find("EJT_desctiption_0").GetComponent<Text>().text = "Take part in the intergalactic battle\nbetween man and alien\nin all 30 levels!";
            rootMenu.transform.Find("EJT_title_1").GetComponent<Text>().text = "CHALLENGE";
            rootMenu.transform.Find("EJT_desctiption_1").GetComponent<Text>().text = "Go for the high score!";
            rootMenu.transform.Find("EJT_title_2").GetComponent<Text>().text = "ACHIEVEMENTS";
            rootMenu.transform.Find("EJT_desctiption_2").GetComponent<Text>().text = "View the fruits of your valiant efforts!";
            rootMenu.transform.Find("EJT_title_3").GetComponent<Text>().text = "HOW TO PLAY";
            rootMenu.transform.Find("EJT_desctiption_3").GetComponent<Text>().text = "Detailed explanation of the game.";
            rootMenu.transform.Find("EJT_title_4").GetComponent<Text>().text = "OTHER GAMES";
            rootMenu.transform.Find("EJT_desctiption_4").GetComponent<Text>().text = "View more games by MelroVia Co.!";
            
            rootMenu.transform.Find("EJT_title_5").GetComponent<Text>().fontSize = 34;
            rootMenu.transform.Find("EJT_title_5").GetComponent<Text>().text = "B A C K";

            rootMenu.transform.Find("EJT_coin_1").GetComponent<Text>().fontSize = 30;
            rootMenu.transform.Find("EJT_coin_1").GetComponent<Text>().text = "(FREE PLAY)";

            stageSelect.transform.Find("EJT_title_0").GetComponent<Text>().fontSize = 34;
            stageSelect.transform.Find("EJT_title_0").GetComponent<Text>().text = "Begin at\nthe First Stage";

            stageSelect.transform.Find("EJT_title_1").GetComponent<Text>().fontSize = 34;
            stageSelect.transform.Find("EJT_title_1").GetComponent<Text>().text = "Stage Selection";

            stageSelect.transform.Find("EJT_title_2").GetComponent<Text>().fontSize = 34;
            stageSelect.transform.Find("EJT_title_2").GetComponent<Text>().text = "B A C K";

            stageSelect.transform.Find("EJT_coin_0").GetComponent<Text>().fontSize = 30;
            stageSelect.transform.Find("EJT_coin_0").GetComponent<Text>().text = "FREE PLAY";

            stageSelect.transform.Find("EJT_coin_1").GetComponent<Text>().fontSize = 30;
            stageSelect.transform.Find("EJT_coin_1").GetComponent<Text>().text = "INSERT " + 1 + " COIN";

            stageSelect.transform.Find("EJT_desctiption_0").GetComponent<Text>().fontSize = 21;
            stageSelect.transform.Find("EJT_desctiption_0").GetComponent<Text>().text = "Start at the beginning - no Coins required.\nYou can start from here anytime.";

            stageSelect.transform.Find("EJT_desctiption_1").GetComponent<Text>().fontSize = 21;
            stageSelect.transform.Find("EJT_desctiption_1").GetComponent<Text>().text = "Pick a stage to play.\nYou can select until the next to your last cleared one.";

            achievement.transform.Find("EJT_title_0").GetComponent<Text>().fontSize = 36;
            achievement.transform.Find("EJT_title_0").GetComponent<Text>().text = "S T O R Y";

            achievement.transform.Find("EJT_subTitle_0A").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_0A").GetComponent<Text>().text = "H I G H  S C O R E";

            achievement.transform.Find("EJT_subTitle_0B").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_0B").GetComponent<Text>().text = "C L E A R E D  S T A G E";

            achievement.transform.Find("EJT_achieve_0").GetComponent<Text>().fontSize = 30;
            // Same rule as the Japanese branch: clearedStageNum 0 shows "S T A G E  1", and -1
            // shows the none text.
            if (gValueHolder.clearedStageNum == -1) {
                tString = "N O N E";
            } else {
                tString = "S T A G E  " + (gValueHolder.clearedStageNum + 1);
            }
            achievement.transform.Find("EJT_achieve_0").GetComponent<Text>().text = tString;

            achievement.transform.Find("EJT_title_1").GetComponent<Text>().fontSize = 36;
            achievement.transform.Find("EJT_title_1").GetComponent<Text>().text = "C H A L L E N G E";

            achievement.transform.Find("EJT_subTitle_1A").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_1A").GetComponent<Text>().text = "H I G H  S C O R E";

            achievement.transform.Find("EJT_subTitle_1B").GetComponent<Text>().fontSize = 23;
            achievement.transform.Find("EJT_subTitle_1B").GetComponent<Text>().text = "Y O U R  R A N K";

            achievement.transform.Find("EJT_achieve_1").GetComponent<Text>().fontSize = 30;
            achievement.transform.Find("EJT_achieve_1").GetComponent<Text>().text = gValueHolder.rankString_E[iRankTemp];

            achievement.transform.Find("EJT_title_2").GetComponent<Text>().fontSize = 34;
            achievement.transform.Find("EJT_title_2").GetComponent<Text>().text = "O P E N\nL E A D E R B O A R D";

            achievement.transform.Find("EJT_title_5").GetComponent<Text>().fontSize = 34;
            achievement.transform.Find("EJT_title_5").GetComponent<Text>().text = "B A C K";

            logo.transform.Find("E").gameObject.SetActive(true);
            logo.transform.Find("J").gameObject.SetActive(false);

        }
        // Replaces the touch-screen image with the language-specific sprite, giving
        // "GUI/title/j/touchscreen" or "GUI/title/e/touchscreen".
        StripAndSetSprite(touchTheScreen, "EJI", "GUI/title/", "touchscreen");
    }

    /// <summary>
    /// Unloads the image's current sprite asset, then loads the sprite for the current language
    /// from the base path plus "j/" for language 1 or "e/" otherwise, plus the file name.
    /// </summary>
    private void StripAndSetSprite (GameObject theGameObject, string thePath, string theResourcePath0, string theResourcePath1) {
        Image image = theGameObject.transform.Find(thePath).GetComponent<Image>();
        var temp = image.sprite;
        // The image stops referencing the old sprite before that asset is unloaded.
        image.sprite = null;
        Resources.UnloadAsset(temp);
 
        if (gValueHolder.language == 1) {
            image.sprite = Resources.Load<Sprite>(theResourcePath0 + "j/" + theResourcePath1);
        } else {
            image.sprite = Resources.Load<Sprite>(theResourcePath0 + "e/" + theResourcePath1);
        }
    }

    /// <summary>
    /// Destroys this GameObject, and with it all the child panels and the stage buttons parented
    /// under it.
    /// </summary>
    public void DeleteMe() {
        Destroy(gameObject);
    }

}
