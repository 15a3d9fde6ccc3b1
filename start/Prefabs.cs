// The start: what the engine host's prefab files would hold, made as templates outside the scene.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
	// A template with the game's components; blank assets named after their fields.
	public static GameObject Template(string name, string tag, params Type[] components)
	{
		GameObject go = EngineLoop.Prefab(name);
		go.tag = tag;
		foreach (Type t in components) {
			Fill(go.AddComponent(t));
		}
		return go;
	}

	// A child of a template, or of a scene object, with its components.
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = parent.transform.Find(name).gameObject;
		foreach (Type t in components) {
			Fill(go.AddComponent(t));
		}
		return go;
	}

	// An image that the prefab shows from the start: a blank sprite named after the object.
	public static void Picture(GameObject parent, string path)
	{
		Image image = parent.transform.Find(path).GetComponent<Image>();
		image.sprite = new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) };
	}

	// Sounds, materials, textures and sprites left empty in a component come as blank assets named after the field.
	public static void Fill(Component component)
	{
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			if (f.GetValue(component) != null) {
				continue;
			}
			if (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Material) || f.FieldType == typeof(Texture)
				|| f.FieldType == typeof(Sprite)) {
				var asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
				asset.name = f.Name;
				f.SetValue(component, asset);
			}
		}
	}
}
