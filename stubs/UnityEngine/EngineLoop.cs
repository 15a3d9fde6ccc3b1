// Stand-in for the Unity engine: the frame loop, the lifecycle messages and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FRAME = 1f / 60f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> timed = new List<KeyValuePair<float, Object>>();
		static List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static float fixedAccumulator;

		public static bool quit;

		public static void Later(Action action) { later.Add(action); }

		// A template for a prefab: outside the scene, never woken, not findable.
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.template = true;
			return go;
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FRAME);
			for (int i = 0; i < frames && !quit; i++) {
				Frame();
			}
		}

		public static void Frame()
		{
			// Each frame adds exactly 1/60 s, so realtimeSinceStartup and deltaTime follow the
			// count of frames; in Unity they follow the real clock and the real length of each
			// frame.
			Time.realtimeSinceStartup += FRAME;
			Time.deltaTime = FRAME * Time.timeScale;

			List<Action> now = later;
			later = new List<Action>();
			foreach (Action a in now) {
				Guard(a);
			}
			// Destroys asked for by input between frames land before the frame, as the engine's end of that frame would.
			DestroyPending();
			SceneManager.LoadPending();

			fixedAccumulator += Time.deltaTime;
			while (Time.fixedDeltaTime <= fixedAccumulator + 1e-6f && 0f < Time.timeScale) {
				fixedAccumulator -= Time.fixedDeltaTime;
				StartPending();
				Each("FixedUpdate");
				Guard(() => Physics.Step(Time.fixedDeltaTime));
			}
			Time.time += Time.deltaTime;
			StartPending();
			Each("Update");
			foreach (GameObject go in Live().Where(o => o.activeInHierarchy)) {
				foreach (Animator animator in go.components.OfType<Animator>().Where(a => a.enabled).ToList()) {
					animator.Step(Time.deltaTime);
				}
			}
			Each("LateUpdate");
			foreach (var pair in timed.Where(p => p.Key <= Time.time).ToList()) {
				timed.Remove(pair);
				Object.Destroy(pair.Value);
			}
			DestroyPending();
		}

		// ===== the lifecycle
		internal static IEnumerable<GameObject> Live()
		{
			return objects.Where(o => !o.destroyed && !o.IsTemplate).ToList();
		}

		internal static void Prepare(MonoBehaviour mb)
		{
			if (!behaviours.Contains(mb)) {
				behaviours.Add(mb);
			}
		}

		// Awake and OnEnable of the object's behaviours and its children's, parents first.
		internal static void Wake(GameObject go)
		{
			if (building || go.IsTemplate || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToList()) {
				if (c is MonoBehaviour mb && !mb.destroyed) {
					Prepare(mb);
					if (!mb.awoken) {
						mb.awoken = true;
						Call(mb, "Awake");
						if (mb.pEnabled) {
							Call(mb, "OnEnable");
						}
					} else if (mb.pEnabled) {
						Call(mb, "OnEnable");
					}
				}
			}
			foreach (Transform child in go.transform.children.ToList()) {
				if (child.gameObject.pActiveSelf) {
					Wake(child.gameObject);
				}
			}
		}

		internal static void Disable(GameObject go)
		{
			foreach (Component c in go.components.ToList()) {
				if (c is MonoBehaviour mb && mb.awoken && mb.pEnabled && !mb.destroyed) {
					Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToList()) {
				if (child.gameObject.pActiveSelf) {
					Disable(child.gameObject);
				}
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.pEnabled && mb.gameObject.activeInHierarchy;
		}

		static void StartPending()
		{
			foreach (MonoBehaviour mb in behaviours.ToList()) {
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToList()) {
				if (mb.started && Runs(mb)) {
					Call(mb, method);
				}
			}
		}

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) {
				return m;
			}
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			}
			methods[(type, name)] = m;
			return m;
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) {
				return false;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			Guard(() => m.Invoke(mb, args));
			return true;
		}

		// SendMessage: every behaviour of the object that has the method.
		internal static void Send(GameObject go, string method, object arg)
		{
			foreach (Component c in go.components.ToList()) {
				if (c is MonoBehaviour mb && !mb.destroyed) {
					Call(mb, method, arg);
				}
			}
		}

		// The engine logs an exception from a script and goes on with the frame.
		static void Guard(Action a)
		{
			try {
				a();
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			} catch (Exception e) {
				Report(e);
			}
		}
		public static readonly List<Exception> errors = new List<Exception>();
		static void Report(Exception e)
		{
			errors.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ===== destroying
		static void DestroyPending()
		{
			while (toDestroy.Count > 0) {
				List<Object> now = toDestroy.ToList();
				toDestroy.Clear();
				foreach (Object o in now) {
					DestroyNow(o);
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) {
				return;
			}
			if (o is GameObject go) {
				if (go.activeInHierarchy) {
					Disable(go);
				}
				DestroyTree(go);
				go.transform.SetParent(null, false);
			} else if (o is Component c) {
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.pEnabled && c.gameObject.activeInHierarchy) {
						Call(mb, "OnDisable");
					}
					Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				behaviours.Remove(c as MonoBehaviour);
			} else {
				o.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToList()) {
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) {
					Call(mb, "OnDestroy");
				}
			}
			foreach (Transform child in go.transform.children.ToList()) {
				DestroyTree(child.gameObject);
			}
			foreach (Component c in go.components) {
				c.destroyed = true;
				behaviours.Remove(c as MonoBehaviour);
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// ===== scenes
		internal static void Build(Action builder)
		{
			building = true;
			var before = new HashSet<GameObject>(objects);
			try {
				builder();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.Where(o => !before.Contains(o) && o.transform.parent == null && !o.IsTemplate).ToList()) {
				Wake(go);
			}
		}

		internal static void Unload()
		{
			foreach (GameObject go in Live().Where(o => o.transform.parent == null && !o.keepOnLoad)) {
				DestroyNow(go);
			}
		}

		// A fresh engine for a test: every object gone, time at 0, builders and static events cleared.
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) {
				DestroyNow(go);
			}
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			timed.Clear();
			later.Clear();
			errors.Clear();
			quit = false;
			fixedAccumulator = 0f;
			Time.Reset();
			SceneManager.Reset();
			PlayerPrefs.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			Social.Active = null;
			Physics.Reset();
		}
	}
}
