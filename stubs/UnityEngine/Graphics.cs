// Stand-in for the Unity engine: drawing (Texture, Sprite, Material, Renderer, Animator, ParticleSystem, GUITexture, Camera).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture() { }
	}

	public class Sprite : Object
	{
		public Sprite() { }
	}

	public class Material : Object
	{
		internal Renderer owner;
		internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color color = Color.white;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Texture mainTexture {
			get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; }
			set { textures["_MainTex"] = value; }
		}
		public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, t); }
	}

	// Slots hold shared materials; reading material/materials puts an instance owned by this renderer in the slot.
	public class Renderer : Component
	{
		Material[] slots = { new Material { name = "Default-Material" }, new Material { name = "Default-Material" } };

		public string sortingLayerName = "Default";
		public int sortingOrder;

		Material Own(int i)
		{
			Material m = slots[i];
			if (m != null && m.owner != this) {
				m = new Material(m) { name = m.name + " (Instance)", owner = this };
				slots[i] = m;
			}
			return m;
		}

		public Material material {
			get { return slots.Length == 0 ? null : Own(0); }
			set { sharedMaterial = value; }
		}
		public Material sharedMaterial {
			get { return slots.Length == 0 ? null : slots[0]; }
			set {
				if (slots.Length == 0) {
					slots = new Material[1];
				}
				slots[0] = value;
			}
		}
		public Material[] materials {
			get {
				for (int i = 0; i < slots.Length; i++) {
					Own(i);
				}
				return (Material[])slots.Clone();
			}
			set { slots = (Material[])value.Clone(); }
		}

		internal override void OnCloned(Func<object, object> remap) { slots = (Material[])slots.Clone(); }
	}

	// One state of the controller, as the start gives it: the layer that holds it, its clip's length, whether
	// it loops, its events, and for a loop the state that it moves on to at a loop's end once a bool is true.
	public class AnimatorState
	{
		public string name;
		public int layer;
		public float length;
		public bool loop;
		public bool isDefault;
		public AnimationEvent[] events = new AnimationEvent[0];
		public string next;
		public string nextWhen;
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public object parameter;

		public AnimationEvent(float theTime, string theFunctionName, object theParameter = null)
		{
			time = theTime;
			functionName = theFunctionName;
			parameter = theParameter;
		}
	}

	// It keeps the state asked for on each layer and the parameters. Given states, it plays them: each frame
	// after Update each layer moves on and the events that it passes go to the object's scripts.
	public class Animator : Behaviour
	{
		internal Dictionary<int, string> states = new Dictionary<int, string>();
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<string, AnimatorState> clips = new Dictionary<string, AnimatorState>();
		Dictionary<int, float> times = new Dictionary<int, float>();
		Dictionary<int, int> entries = new Dictionary<int, int>();

		public void AddState(AnimatorState state)
		{
			clips[state.name] = state;
			if (state.isDefault) {
				Enter(state.name, state.layer);
			}
		}

		void Enter(string stateName, int layer)
		{
			if (clips.TryGetValue(stateName, out AnimatorState clip)) {
				layer = clip.layer;
			}
			layer = layer < 0 ? 0 : layer;
			states[layer] = stateName;
			times[layer] = 0f;
			entries[layer] = entries.TryGetValue(layer, out int n) ? n + 1 : 1;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Enter(stateName, layer); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Enter(stateName, layer); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) { Enter(stateName, layer); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }

		// The engine's animation step. Events from t up to (not at) the layer's new time are sent; a clip that
		// does not loop stops after its end; an event that enters a state on the layer ends its step.
		internal void Step(float dt)
		{
			foreach (int layer in states.Keys.ToList()) {
				float left = dt;
				while (clips.TryGetValue(states[layer], out AnimatorState clip) && times[layer] <= clip.length) {
					float t = times[layer];
					float to = clip.loop ? Math.Min(t + left, clip.length) : t + left;
					if (to <= t) {
						break;
					}
					int entered = entries[layer];
					foreach (AnimationEvent e in clip.events) {
						if (t <= e.time && e.time < to) {
							EngineLoop.Send(gameObject, e.functionName, e.parameter);
							if (entries[layer] != entered) {
								break;
							}
						}
					}
					if (entries[layer] != entered) {
						break;
					}
					times[layer] = to;
					left -= to - t;
					if (clip.loop && clip.length <= to) {
						if (clip.next != null && parameters.TryGetValue(clip.nextWhen, out object on) && (bool)on) {
							Enter(clip.next, layer);
						} else {
							times[layer] = 0f;
						}
					}
				}
			}
		}

		internal override void OnCloned(Func<object, object> remap)
		{
			states = new Dictionary<int, string>(states);
			parameters = new Dictionary<string, object>(parameters);
			times = new Dictionary<int, float>(times);
			entries = new Dictionary<int, int>(entries);
		}
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 5f;
		public float startSize = 1f;
		public bool isPlaying { get; private set; }

		public void Play(bool withChildren = true) { Each(withChildren, p => p.isPlaying = true); }

		void Each(bool withChildren, Action<ParticleSystem> a)
		{
			if (!withChildren) {
				a(this);
				return;
			}
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) {
				a(p);
			}
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class Camera : Behaviour
	{
		Rect? pRect;
		float? pAspect;

		public float fieldOfView = 60f;

		public Rect pixelRect {
			get { return pRect ?? new Rect(0, 0, Screen.width, Screen.height); }
			set { pRect = value; }
		}
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect {
			get { return pAspect ?? pixelRect.width / pixelRect.height; }
			set { pAspect = value; }
		}

		// Perspective projection from the camera's transform (looking along its +Z) into its pixelRect;
		// z is the distance along the camera's forward axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float ndcX = v.x / (v.z * tanHalf * aspect);
			float ndcY = v.y / (v.z * tanHalf);
			Rect r = pixelRect;
			return new Vector3(r.x + (ndcX + 1f) * 0.5f * r.width, r.y + (ndcY + 1f) * 0.5f * r.height, v.z);
		}
	}
}
