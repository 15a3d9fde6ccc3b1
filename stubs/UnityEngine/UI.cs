// Stand-in for the Unity engine: UI (RectTransform, Canvas, RenderMode, Text, Image, Slider) and ScreenReader, which prints what a player would read.
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition = Vector2.zero;
		public Vector2 sizeDelta = Vector2.zero;
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera;
	}

	// The screen: every active enabled Text with its text and every active enabled Image's sprite name, in
	// hierarchy order, one line each, with the path of names from the root.
	public static class ScreenReader
	{
		public static string Read()
		{
			var sb = new StringBuilder();
			foreach (GameObject go in EngineLoop.Live()) {
				if (go.transform.parent == null) {
					Visit(go.transform, go.name, sb);
				}
			}
			return sb.ToString();
		}

		static void Visit(Transform t, string path, StringBuilder sb)
		{
			GameObject go = t.gameObject;
			if (!go.activeSelf || go.destroyed) {
				return;
			}
			foreach (Component c in go.components) {
				if (c is Text text && text.enabled && text.text.Length > 0) {
					sb.Append(path).Append(": \"").Append(text.text.Replace("\r", "\\r").Replace("\n", "\\n")).Append("\"\n");
				} else if (c is Image image && image.enabled && image.sprite != null) {
					sb.Append(path).Append(": [").Append(image.sprite.name).Append("]\n");
				}
			}
			foreach (Transform child in new List<Transform>(t.children)) {
				Visit(child, path + "/" + child.gameObject.name, sb);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string pText = "";

		public string text { get { return pText; } set { pText = value ?? ""; } }
		public int fontSize = 14;
		public float lineSpacing = 1f;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Slider : Behaviour
	{
		float pValue;

		public float value { get { return pValue; } set { pValue = Mathf.Clamp01(value); } }
	}
}
