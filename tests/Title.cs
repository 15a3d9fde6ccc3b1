/*
 * Plays the game from launch the way a player would, typing button commands and waiting in game
 * time, and checks the screen text, the active scene, the values on the value holder and the lines
 * the game prints. Data saved before a launch, and a second launch within the same test, check
 * what is kept between runs. The later tests call the holder, menu, canvas and platformer directly
 * to pin down the rules under those flows: saving by field name, time stamps, ad cooldowns, layout
 * by aspect and canvas render mode. Stamp rebuilds the game's time stamp format so that expected
 * values can be computed from DateTime.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The title, menu, shop, ads, leaderboard and saves, from the start as the player types.
public class Title : EngineTest
{
	/// <summary>
	/// With no save, the wallet shows 6 coins and runCount is 1. The 2 coins taken before quitting
	/// and the counter both carry into the second launch.
	/// </summary>
	[Fact]
	public void LaunchShowsTheTitleAndCountsRuns()
	{
		Launch();
		Assert.Equal("SceneTitle", SceneName());
		string screen = Shown();
		Assert.Contains("/logo: [logo]", screen);
		Assert.Contains("/touchTheScreen: [touchTheScreen]", screen);
		Assert.Contains("dispCoin/EJT: \"C O I N S : 6\"", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("runCount"));
		Type("title 12356", "title 6548");
		Assert.Contains("achievement/EJT_achieve_0: \"N O N E\"", Shown());
		Holder().SubCoins(2);
		Type("quit");

		Launch();
		Assert.Equal(2, PlayerPrefs.GetInt("runCount"));
		Assert.Contains("\"C O I N S : 4\"", Shown());
	}

	/// <summary>
	/// With stage 3 cleared, the achievements name stage 4 as the next one, and the stage list
	/// offers stages 2 to 30 in order, which is 29 buttons.
	/// </summary>
	[Fact]
	public void TitlePanelsOpenAndGoBack()
	{
		Saved("clearedStageNum", 3);
		Launch();
		Type("title 12356");
		string root = Shown();
		for (int i = 0; i < 6; i++) {
			Assert.Contains("rootMenu/EJT_title_" + i + ":", root);
		}
		Type("title 55695");
		Assert.Contains("[touchTheScreen]", Shown());

		Type("title 12356", "title 6548");
		string achievements = Shown();
		Assert.Contains("achievement/EJT_achieve_0: \"S T A G E  4\"", achievements);
		Assert.Contains("achievement/EJT_achieve_1: \"NAILS\"", achievements);
		Type("title 32269");
		Assert.Contains("rootMenu/EJT_title_0", Shown());

		Type("title 6589");
		string[] stages = Shown().Split('\n').Where(l => l.Contains("Pf_Bt_select(Clone)/EJT:")).ToArray();
		Assert.Equal(29, stages.Length);
		Assert.EndsWith("\"S T A G E  2\"", stages[0]);
		Assert.EndsWith("\"S T A G E  30\"", stages[28]);
		// Stage 5 lies beyond the next stage to clear, so half a second later the title is still
		// active.
		Type("stage 5");
		EngineLoop.Run(0.5f);
		Assert.Equal("SceneTitle", SceneName());
		Type("title 99675");
		Assert.Contains("[touchTheScreen]", Shown());
	}

	/// <summary>
	/// Play started from the title leaves the 6 coins and sets gameType 0, while a chosen stage
	/// takes one coin (6 to 5). With no coins the choice stays on the title and raises the no-money
	/// cut-in, and the last path starts gameType 1.
	/// </summary>
	[Fact]
	public void StartingPlayCostsWhatTheButtonSays()
	{
		Launch();
		Type("title 23652");
		EngineLoop.Run(1f);
		Assert.Equal("ScenePlay", SceneName());
		Assert.Equal(6, Holder().coins);
		Assert.Equal(0, Holder().gameType);

		Saved("clearedStageNum", 3);
		Launch();
		Type("title 6589", "stage 4");
		EngineLoop.Run(1f);
		Assert.Equal("ScenePlay", SceneName());
		Assert.Equal(4, Holder().stageNum);
		Assert.Equal(5, Holder().coins);

		Saved("coins", 0);
		Launch();
		Type("title 6589", "stage 2");
		EngineLoop.Run(1f);
		Assert.Equal("SceneTitle", SceneName());
		Assert.True(Holder().open_cutIn_nomoney);

		Launch();
		Type("menu 11256", "title 94527");
		EngineLoop.Run(1f);
		Assert.Equal("ScenePlay", SceneName());
		Assert.Equal(1, Holder().gameType);
	}

	/// <summary>
	/// Each link prints a "[url]" line. Two buttons share each of the first two addresses, hence
	/// the counts of 2, and after the language toggle the same button opens a different address.
	/// </summary>
	[Fact]
	public void LinksOpenTheAddressForTheLanguage()
	{
		Launch();
		Type("title 11258", "menu 54717", "title 33265", "menu 455664", "title 40557");
		string printed = output.ToString();
		Assert.Equal(2, printed.Split('\n').Count(l => l == "[url] http://www.games-studio.example/batS/howto/howtoe.html"));
		Assert.Equal(2, printed.Split('\n').Count(l => l == "[url] http://games-studio.example/apps/android_e.html"));
		Assert.Contains("[url] http://games-studio.example/indexe.html", printed);

		Type("menu 87221", "title 33265");
		Assert.Contains("[url] http://games-studio.example/apps/android_j.html", output.ToString());
	}

	[Fact]
	public void PauseMenuStopsTimeAndKeepsItsSettings()
	{
		Launch();
		// Pausing stops time; the sound button then mutes to volume 0 and turns its base red, and
		// a second press followed by a volume of 0.8 is saved when the pause closes.
		Type("menu 5486");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Holder().open_menu_pause);
		Type("menu 12365");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), Menu().transform.Find("cPanel/bt_snd_base").GetComponent<Image>().color);
		Type("menu 12365", "volume 0.8");
		Assert.Equal(0.8f, AudioListener.volume);
		Type("menu 5486");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("soundVolume"));

		// This command flips the saved language from 0 to 1 and back, and the pause menu and title
		// labels change with it.
		Type("menu 87221");
		Type("menu 5486");
		Assert.Contains("menu/bt_title/EJT: \"タ イ ト ル に 戻 る\"", Shown());
		Type("menu 5486");
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Type("title 12356");
		Assert.Contains("rootMenu/EJT_title_0: \"ストーリーモード\"", Shown());
		Type("menu 87221");
		Assert.Equal(0, PlayerPrefs.GetInt("language"));

		// The same command returns to the title both from the title screen and from a paused play
		// scene.
		Type("menu 59844");
		Assert.Contains("[touchTheScreen]", Shown());
		Type("title 23652");
		EngineLoop.Run(1f);
		Type("menu 5486", "menu 59844");
		EngineLoop.Run(1f);
		Assert.Equal("SceneTitle", SceneName());

		Holder().coins = 9;
		Type("menu 91439");
		Assert.True(EngineLoop.quit);
		// The coins set just before quitting are read back after PlayerPrefs.Reset, so the test
		// takes quitting as having saved them.
		PlayerPrefs.Reset();
		Assert.Equal(9, PlayerPrefs.GetInt("coins"));
	}

	/// <summary>
	/// After a sub BGM has taken the source, asking again for the stage BGM must still play it, so
	/// the last printed line is a play of that clip.
	/// </summary>
	[Fact]
	public void TheBgmAskedForAgainTakesBackTheSourceFromASubBgm()
	{
		Launch();
		Type("title 23652", "wait 1");
		CS_SoundMachine sound = GameObject.FindWithTag("SoundMachine").GetComponent<CS_SoundMachine>();
		AudioClip stage = sound.pBGM;
		sound.PlaySubBGM(new AudioClip { name = "Jingle_sub" });
		sound.PlayBGM(stage);
		Assert.EndsWith("[sound] play " + stage.name, output.ToString().TrimEnd());
	}

	[Fact]
	public void GoingToTheBackgroundSavesTheSpentCoin()
	{
		Saved("clearedStageNum", 1);
		Launch();
		Type("title 6589", "stage 1", "wait 1");
		Assert.Equal(5, Holder().coins);
		// Deleting the file first means the check can pass only if going to the background writes
		// it again; each saved line holds the key, the type and the value, separated by tabs.
		File.Delete(PlayerPrefs.path);
		Type("background");
		Assert.Contains("coins\tint\t5\n", File.ReadAllText(PlayerPrefs.path));
	}

	/// <summary>
	/// The store holds nothing, so both purchases fail: coins and adState stay as they were,
	/// purchaseFailedEvent is printed, and closing the shop restores time.
	/// </summary>
	[Fact]
	public void ShopPurchasesStayUnpaidAtTheStore()
	{
		Launch();
		Type("menu 66447");
		Assert.True(Holder().open_shopping);
		Assert.Equal(0f, Time.timeScale);
		Type("menu 77482", "wait 1", "menu 11499", "wait 1");
		Assert.Equal(6, Holder().coins);
		Assert.Equal(0, Holder().adState);
		Assert.Contains("purchaseFailedEvent", output.ToString());
		Type("menu 43329");
		Assert.False(Holder().open_shopping);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// The store holds the second consumable, so buying it adds 150 coins (6 to 156) and opens a
	/// cut-in that its own button closes.
	/// </summary>
	[Fact]
	public void ShopPurchaseThatTheStoreHoldsAddsCoins()
	{
		Launch();
		Prime31.GoogleIAB.Store.Add(Scenes.CONSUMABLES[1]);
		Type("menu 66447", "menu 47851", "wait 1");
		Assert.Equal(156, Holder().coins);
		Assert.True(Holder().open_cutIn_addcoins);
		Type("menu 72419");
		Assert.False(Holder().open_cutIn_addcoins);
	}

	/// <summary>
	/// In the same run the removal sets adState 1, destroys the banner and hides the shop's ad
	/// item; the next launch reads adState 2 and keeps no height for a banner.
	/// </summary>
	[Fact]
	public void AdRemovalFreesTheBannerSpaceAtTheNextLaunch()
	{
		Launch();
		Prime31.GoogleIAB.Store.Add(Scenes.REMOVE_ADS);
		Type("menu 66447", "menu 11499", "wait 1");
		Assert.Equal(1, Holder().adState);
		Assert.Contains("Ad banner destroyed", output.ToString());
		Assert.True(Holder().open_cutIn_noad);
		Type("menu 65228");
		Assert.False(Menu().transform.Find("shop/item_3").gameObject.activeSelf);

		Launch();
		Assert.Equal(2, Holder().adState);
		Assert.Equal(0f, Holder().adHeight);
	}

	/// <summary>
	/// A saved bonus day older than the current one offers the bonus at launch, and accepting it
	/// adds 3 coins (10 to 13) and closes the cut-in.
	/// </summary>
	[Fact]
	public void DailyBonusIsOfferedOnALaterDay()
	{
		Saved("lastDay_bonusCoin", 1001);
		Saved("coins", 10);
		Launch();
		Assert.True(Holder().open_cutIn_bonus);
		Assert.Contains("\"Adding 3 coins to your wallet as a dayly bonus.\"", Shown());
		Type("menu 23663");
		Assert.Equal(13, Holder().coins);
		Assert.False(Holder().open_cutIn_bonus);
	}

	/// <summary>
	/// With no coins, choosing a stage offers an ad instead of play. No reward time has been saved,
	/// so the button reads Watch Ads at once, and 0.2 seconds after watching, one coin is paid.
	/// </summary>
	[Fact]
	public void RewardedVideoGivesACoinAfterTheCooldown()
	{
		Saved("coins", 0);
		Saved("clearedStageNum", 0);
		Launch();
		Type("title 6589", "stage 1");
		Assert.Contains("bt_ad/EJT: \"Watch Ads\"", Shown());
		Type("menu 63995", "wait 0.2");
		Assert.Equal(1, Holder().coins);
		Assert.True(Holder().open_cutIn_reward);
		Type("menu 22974");
		Assert.False(Holder().open_cutIn_reward);
	}

	/// <summary>
	/// With one play counted and stage 2 cleared, the first call shows an ad and a second call 0.2
	/// seconds later does not; with only stage 1 cleared, none is shown. The output is split on the
	/// load-scene line so that only the second launch is searched.
	/// </summary>
	[Fact]
	public void InterstitialShowsOnlyWhenAllowedAndNotTooSoon()
	{
		Saved("playcount_0", 1);
		Saved("clearedStageNum", 2);
		Launch();
		Platformer().ShowInterstitial();
		EngineLoop.Run(0.2f);
		Platformer().ShowInterstitial();
		Assert.Equal(1, output.ToString().Split('\n').Count(l => l == "Ad interstitial shown"));

		Saved("clearedStageNum", 1);
		Launch();
		Platformer().ShowInterstitial();
		Assert.DoesNotContain("Ad interstitial shown", output.ToString().Split("[scene] SceneLoad").Last());
	}

	[Fact]
	public void LeaderboardSignsInAndShowsTheChallengeBoard()
	{
		Launch();
		Type("title 53988", "wait 0.2");
		Assert.Contains("Leaderboard " + GPGSIds.leaderboard_challenge_mode + ":", output.ToString());
	}

	/// <summary>
	/// The cases fit an 800 by 1200 layout centred on the screen: a width of 1080 scales it by 1.35
	/// to 1620 tall, leaving (1920 - 1620) / 2 = 150 above, and a 1200 square fits it 800 wide,
	/// leaving 200 on each side.
	/// </summary>
	[Theory]
	[InlineData(800, 1200, 0, 0f, 0f)]
	[InlineData(1080, 1920, 1, 0f, 150f)]
	[InlineData(1200, 1200, 2, 200f, 0f)]
	public void LayoutFollowsTheAspect(int theWidth, int theHeight, int theTateyoko, float theOffsetX, float theOffsetY)
	{
		Launch(theWidth, theHeight);
		CS_ValueHolder holder = Holder();
		Assert.Equal(theTateyoko, holder.tateyoko);
		Assert.Equal(theOffsetX, holder.offsetX);
		Assert.Equal(theOffsetY, holder.offsetY);
		// The bottom line is the higher of the screen edge above the ad banner and the bottom of
		// the scaled layout; the camera moves only along the axis that has the margin.
		float bottom = Mathf.Min(theHeight - holder.adHeight, holder.offsetY + 1200 * holder.Hi_h);
		Assert.Equal(bottom, holder.bottomLine, 3);
		Rect rect = GameObject.Find("Main Camera").GetComponent<Camera>().pixelRect;
		Assert.Equal(theTateyoko == 1 ? theOffsetY : 0f, rect.y);
		Assert.Equal(theTateyoko == 2 ? theOffsetX : 0f, rect.x);
		// Menu and title items are placed relative to the logical bottom line, so they follow the
		// space left by the banner.
		Assert.Equal(600 - holder.logicalBottomLine, Menu().transform.Find("dispCoin").localPosition.y);
		Assert.Equal(710 - holder.logicalBottomLine, Canvas().pGUI_Title.transform.Find("copyright").localPosition.y);
	}

	/// <summary>
	/// A version 100 save with ad 0 migrates to adState 2 and version 101, and the banner then
	/// takes no height.
	/// </summary>
	[Fact]
	public void OldSavesMoveToAdState()
	{
		Saved("svVersion", 100);
		Saved("ad", 0);
		Launch();
		Assert.Equal(2, Holder().adState);
		Assert.Equal(101, PlayerPrefs.GetInt("svVersion"));
		Assert.Equal(0f, Holder().adHeight);
	}

	static CS_Canvas Canvas() { return GameObject.FindWithTag("Canvas").GetComponent<CS_Canvas>(); }

	// ===== the rules under these jobs

	static int Stamp(DateTime theTime, bool theSec)
	{
		// For example, year digits 7 on day 45 at 13:07:09 give 7045, then 70451307 for minutes;
		// with seconds the year is dropped, giving 451307 and then 45130709.
		int value = (theSec ? 0 : theTime.Year % 100) * 1000 + theTime.DayOfYear;
		value = (value * 100 + theTime.Hour) * 100 + theTime.Minute;
		return theSec ? value * 100 + theTime.Second : value;
	}

	/// <summary>
	/// SetPlayerPrefs looks the value up by exact field name: int, float and bool (saved as 0) are
	/// written, and a name that differs in case writes nothing. The time stamps are checked against
	/// both ends of the call so that a minute or second turning over in between still passes.
	/// </summary>
	[Fact]
	public void ValueHolderSavesUnderTheFieldNamesAndStampsTime()
	{
		Launch();
		CS_ValueHolder holder = Holder();
		holder.highScore_1 = 4321;
		holder.soundVolume = 0.25f;
		holder.toggleSound = false;
		holder.SetPlayerPrefs("highScore_1");
		holder.SetPlayerPrefs("soundVolume");
		holder.SetPlayerPrefs("toggleSound");
		holder.SetPlayerPrefs("highscore_1");
		Assert.Equal(4321, PlayerPrefs.GetInt("highScore_1"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("soundVolume"));
		Assert.Equal(0, PlayerPrefs.GetInt("toggleSound", 1));
		Assert.False(PlayerPrefs.HasKey("highscore_1"));

		DateTime before = DateTime.Now;
		int minutes = holder.GetNowTime(false);
		int seconds = holder.GetNowTime(true);
		DateTime after = DateTime.Now;
		Assert.Contains(minutes, new[] { Stamp(before, false), Stamp(after, false) });
		Assert.Contains(seconds, new[] { Stamp(before, true), Stamp(after, true) });
	}

	/// <summary>
	/// A negative number gives an empty string.
	/// </summary>
	[Fact]
	public void SpacedNumPutsASpaceBetweenDigits()
	{
		Launch();
		Assert.Equal("0", Menu().SpacedNum(0));
		Assert.Equal("3 0 5", Menu().SpacedNum(305));
		Assert.Equal("", Menu().SpacedNum(-7));
	}

	/// <summary>
	/// 120 seconds after a reward, the button shows 179 to 181 seconds left, the range covering a
	/// second that ticks over; the label holds an escaped \n, matched as a literal backslash and n.
	/// A reward a day old shows Watch Ads.
	/// </summary>
	[Fact]
	public void RewardCooldownCountsFromTheLastReward()
	{
		Saved("lastTime_adRewarded", Stamp(DateTime.Now.AddSeconds(-120), true));
		Launch();
		Menu().OpenPopUp(2);
		string label = Shown().Split('\n').Single(l => l.Contains("bt_ad/EJT"));
		Assert.Matches("Wait 1(79|80|81)\\\\nSeconds", label);
		Menu().ClosePopUp(2);

		Holder().lastTime_adRewarded = Stamp(DateTime.Now.AddDays(-1), true);
		Menu().OpenPopUp(2);
		Assert.Contains("bt_ad/EJT: \"Watch Ads\"", Shown());
	}

	/// <summary>
	/// The private adTimeStamp is set by reflection. A stamp 20 minutes back is too soon and 22
	/// minutes is enough, and with adState 1 even a day-old stamp shows nothing, so exactly one
	/// shown line remains.
	/// </summary>
	[Fact]
	public void InterstitialWaitsMoreThanTwentyMinutes()
	{
		Saved("playcount_1", 3);
		Launch();
		Holder().gameType = 1;
		FieldInfo stamp = typeof(CS_Platformer).GetField("adTimeStamp", BindingFlags.Instance | BindingFlags.NonPublic);
		stamp.SetValue(Platformer(), Stamp(DateTime.Now.AddMinutes(-20), false));
		Platformer().ShowInterstitial();
		Assert.DoesNotContain("Ad interstitial shown", output.ToString());
		stamp.SetValue(Platformer(), Stamp(DateTime.Now.AddMinutes(-22), false));
		Platformer().ShowInterstitial();
		Assert.Contains("Ad interstitial shown", output.ToString());

		Holder().adState = 1;
		stamp.SetValue(Platformer(), Stamp(DateTime.Now.AddDays(-1), false));
		EngineLoop.Run(0.2f);
		Platformer().ShowInterstitial();
		Assert.Single(output.ToString().Split('\n'), l => l == "Ad interstitial shown");
	}

	/// <summary>
	/// Outside play the canvas switches to camera mode on the main camera and back; in the play
	/// scene the request is ignored and the canvas stays in overlay.
	/// </summary>
	[Fact]
	public void CanvasSwitchesRenderModeOutsidePlayOnly()
	{
		Launch();
		Canvas canvas = Canvas().GetComponent<Canvas>();
		Canvas().SwitchRenderModeToSSC(true);
		Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
		Assert.Same(GameObject.FindWithTag("MainCamera").GetComponent<Camera>(), canvas.worldCamera);
		Canvas().SwitchRenderModeToSSC(false);
		Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);

		Type("title 23652", "wait 1");
		Canvas().SwitchRenderModeToSSC(true);
		Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.renderMode);
	}

}
