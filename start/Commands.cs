// The start: the player's typed commands, each done as the engine's input would do it.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>
	/// Returns null when no object carries the Canvas tag; Run treats that as nothing to press.
	/// </summary>
	static CS_Canvas Canvas()
	{
		GameObject canvas = GameObject.FindWithTag("Canvas");
		return canvas == null ? null : canvas.GetComponent<CS_Canvas>();
	}

	// One command line; false when it is not understood.
	public static bool Run(string theLine)
	{
		// Splits on any whitespace and drops empty pieces, so a blank line does nothing and still
		// succeeds.
		string[] words = theLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		CS_Canvas canvas = Canvas();
		// A missing argument reads as 0, so a bare "menu" presses button 0.
		string arg = words.Length < 2 ? "0" : words[1];
		switch (words[0]) {
			case "wait":
				// Invariant culture parses "0.5" the same way on every locale; a non-number throws
				// FormatException.
				EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
				return true;
			case "screen":
				Console.Write(ScreenReader.Read());
				return true;
			case "quit":
				Application.Quit();
				return true;
			case "background":
			case "foreground":
				// The phone sends the app away or brings it back: every script hears OnApplicationPause.
				foreach (GameObject go in EngineLoop.Live()) {
					EngineLoop.Send(go, "OnApplicationPause", words[0] == "background");
				}
				return true;
		}
		// The commands below press the UI, so they need the canvas; the ones above do not.
		if (canvas == null) {
			Console.WriteLine("(nothing on the screen to press yet)");
			return false;
		}
		switch (words[0]) {
			case "title":
				if (canvas.pGUI_Title == null) {
					return Missing("title");
				}
				canvas.pGUI_Title.MessageReceiverFromButton(int.Parse(arg));
				break;
			case "menu":
				canvas.pGUI_Menu.MessageReceiverFromButton(int.Parse(arg));
				break;
			case "display":
				if (canvas.pGUI_Display == null) {
					return Missing("display");
				}
				canvas.pGUI_Display.MessageReceivedFromButton(int.Parse(arg));
				break;
			case "stage":
				if (canvas.pGUI_Title == null) {
					return Missing("title");
				}
				Transform content = canvas.pGUI_Title.transform.Find("stageSelect/Scroll View/Viewport/Content");
				int index = int.Parse(arg);
				// Stage numbers are 1-based: stage 1 is child 0 of the list content.
				if (index < 1 || content.childCount < index) {
					return Missing("stage " + index);
				}
				content.GetChild(index - 1).GetComponent<CS_Bt_select>().MessageReceiverFromButton();
				break;
			case "volume":
				canvas.pGUI_Menu.transform.Find("menu/slider_sound").GetComponent<Slider>().value = float.Parse(arg, CultureInfo.InvariantCulture);
				// The slider value is set first, then the handler runs as if the player had moved
				// it.
				canvas.pGUI_Menu.SliderValueChanged(0);
				break;
			case "down":
			case "up":
				if (canvas.pGUI_Display == null) {
					return Missing("display");
				}
				if (words[0] == "down") {
					canvas.pGUI_Display.OnPointerDown();
				} else {
					canvas.pGUI_Display.OnPointerUp();
				}
				break;
			default:
				Console.WriteLine("unknown command: " + theLine);
				return false;
		}
		// One frame runs after each press so its effect shows before the next command; failed
		// commands return before reaching it.
		EngineLoop.Frame();
		return true;
	}

	static bool Missing(string thePanel)
	{
		Console.WriteLine("(no " + thePanel + " on the screen)");
		return false;
	}
}
