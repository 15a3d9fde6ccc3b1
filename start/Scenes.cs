// The start: registers the game's three scenes with the engine stand-in and builds what SceneLoad and SceneTitle hold.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	// Product ids of the shop and the ad units, as the inspector would hold them.
	public static readonly string[] CONSUMABLES = { "coins_50", "coins_150", "coins_300" };
	public const string REMOVE_ADS = "remove_ads";

	// A fresh engine with the screen size, then the first scene, as the host opens it.
	public static void Launch(int theWidth, int theHeight)
	{
		// The screen size goes in before any scene is registered or built, so the first scene's
		// objects see the size passed on the command line (1080 by 1920 when none is given).
		Screen.width = theWidth;
		Screen.height = theHeight;
		Register();
		SceneManager.LoadScene("SceneLoad");
		// One frame runs here so that SceneLoad is up before Program reads the first typed
		// command.
		EngineLoop.Frame();
	}

	public static void Register()
	{
		// The ValueHolder and Canvas templates are made once per Register call; the closure below
		// hands the same two objects to every LoadManager that a later load of SceneLoad makes.
		GameObject valueHolder = ValueHolder();
		GameObject canvas = Canvas();
		SceneManager.AddBuilder("SceneLoad", () => {
			MainCamera();
			var load = new GameObject("LoadManager").AddComponent<CS_LoadManager>();
			load.Pf_ValueHolder = valueHolder;
			load.Pf_Canvas = canvas;
		});
		// SceneTitle starts with nothing but a camera.
		SceneManager.AddBuilder("SceneTitle", () => MainCamera());
		SceneManager.AddBuilder("ScenePlay", ScenePlay.Build);
	}

	public static GameObject MainCamera()
	{
		// The MainCamera tag is what lets camera lookups find this object; ScenePlay.Build moves
		// it and sets its field of view after this returns.
		var camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		camera.AddComponent<CS_Camera>();
		return camera;
	}

	static GameObject ValueHolder()
	{
		GameObject audioBox = Prefabs.Template("Pf_AudioSource_box", "Untagged", typeof(AudioSource));
		GameObject sound = Prefabs.Template("Pf_SoundMachine", "SoundMachine", typeof(CS_SoundMachine));
		sound.GetComponent<CS_SoundMachine>().Pf_AudioSource_box = audioBox;

		GameObject platformer = Prefabs.Template("Pf_Platformer", "Platformer", typeof(CS_Platformer),
			typeof(IABManager_ume), typeof(GameServiceManager_ume), typeof(AdMobManager));
		var iab = platformer.GetComponent<IABManager_ume>();
		iab.consumableNum = CONSUMABLES.Length;
		iab.consumable_00 = CONSUMABLES[0];
		iab.consumable_01 = CONSUMABLES[1];
		iab.consumable_02 = CONSUMABLES[2];
		// The count of 1 matches the single non-consumable id, REMOVE_ADS.
		iab.nonConsumableNum = 1;
		iab.nonConsumable_00 = REMOVE_ADS;
		var gameService = platformer.GetComponent<GameServiceManager_ume>();
		gameService.leaderBoardNum = 1;
		gameService.leaderBoardID_00 = GPGSIds.leaderboard_challenge_mode;

		GameObject valueHolder = Prefabs.Template("Pf_ValueHolder", "ValueHolder", typeof(CS_ValueHolder));
		var holder = valueHolder.GetComponent<CS_ValueHolder>();
		holder.Pf_platformer = platformer;
		holder.Pf_soundMachine = sound;
		return valueHolder;
	}

	static GameObject Canvas()
	{
		GameObject menu = Prefabs.Template("Pf_GUI_Menu", "Menu", typeof(CS_GUI_Menu));
		// The shop panel starts hidden.
		Prefabs.Child(menu, "shop").SetActive(false);

		GameObject button = Prefabs.Template("Pf_Bt_select", "Untagged", typeof(CS_Bt_select));
		GameObject title = Prefabs.Template("Pf_GUI_Title", "Untagged", typeof(CS_GUI_Title));
		title.GetComponent<CS_GUI_Title>().Pf_Bt_select = button;
		Prefabs.Picture(title, "logo");
		Prefabs.Picture(title, "touchTheScreen");

		GameObject display = Prefabs.Template("Pf_GUI_Display", "Untagged", typeof(CS_GUI_Display));
		// The ending message starts hidden.
		Prefabs.Child(display, "mes_ending").SetActive(false);

		// The canvas template holds the menu, title and display templates in its fields.
		GameObject canvas = Prefabs.Template("Pf_Canvas", "Canvas", typeof(Canvas), typeof(CS_Canvas));
		var theCanvas = canvas.GetComponent<CS_Canvas>();
		theCanvas.Pf_GUI_Menu = menu;
		theCanvas.Pf_GUI_Title = title;
		theCanvas.Pf_GUI_Display = display;
		return canvas;
	}
}
