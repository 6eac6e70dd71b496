// Stand-in for the Unity player loop, which the player drives: loading the scene, the script
// lifecycle (Awake, OnEnable, Start, FixedUpdate, the 2D physics step, Update, OnDisable,
// OnApplicationQuit), delayed destruction and a clean slate between runs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// Exceptions thrown by scripts: logged and survived, as Unity does.
		/// </summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static bool IsLoaded { get; private set; }

		public static bool QuitRequested { get; internal set; }

		internal static float time;

		/// <summary>
		/// Prefabs are assets: not in the scene, not found by tag, no lifecycle.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			MakePrefab(prefab);
			return prefab;
		}

		internal static void MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			scene.Remove(go);
			foreach (Component component in go.components)
				Unregister(component);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		internal static void Register(Component component)
		{
			if (component.gameObject.isPrefab)
				return;
			if (component is MonoBehaviour)
				behaviours.Add((MonoBehaviour)component);
			if (component is Collider2D)
				colliders.Add((Collider2D)component);
			if (component is Rigidbody2D)
				bodies.Add((Rigidbody2D)component);
		}

		static void Unregister(Component component)
		{
			if (component is MonoBehaviour)
				behaviours.Remove((MonoBehaviour)component);
			if (component is Collider2D)
				colliders.Remove((Collider2D)component);
			if (component is Rigidbody2D)
				bodies.Remove((Rigidbody2D)component);
		}

		internal static GameObject[] FindWithTag(string tag)
		{
			return scene.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		/// <summary>
		/// Wakes every active object of the built scene, in the order the objects were made.
		/// </summary>
		public static void LoadScene()
		{
			IsLoaded = true;
			Screen.Apply();
			foreach (GameObject go in scene.ToArray()) {
				if (go.transform.parent == null && go.activeInHierarchy)
					Activate(go);
			}
		}

		internal static void Wake(Component component)
		{
			MonoBehaviour script = component as MonoBehaviour;
			if (!IsLoaded || script == null || component.gameObject.isPrefab || component.destroyed)
				return;
			if (!script.awoken) {
				script.awoken = true;
				Send(script, "Awake", null);
			}
			if (script.enabled && !script.enableCalled && !script.destroyed && script.gameObject.activeInHierarchy) {
				script.enableCalled = true;
				Send(script, "OnEnable", null);
			}
		}

		internal static void Activate(GameObject go)
		{
			if (!IsLoaded || go.isPrefab)
				return;
			foreach (Component component in go.components.ToArray())
				Wake(component);
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf && go.activeInHierarchy)
					Activate(child.gameObject);
			}
		}

		static void Disable(Component component)
		{
			if (component.enableCalled) {
				component.enableCalled = false;
				Send(component as MonoBehaviour, "OnDisable", null);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component component in go.components.ToArray())
				Disable(component);
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf)
					Deactivate(child.gameObject);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go != null && delay <= 0)
				go.dying = true;
			destroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			// No OnDestroy message is sent here, either to a destroyed component or to the scripts
			// of a destroyed object, whereas Unity calls OnDestroy in both cases on scripts that
			// were awoken.
			Component component = obj as Component;
			if (component != null) {
				Disable(component);
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				Unregister(component);
				return;
			}
			GameObject go = (GameObject)obj;
			if (go.activeInHierarchy)
				Deactivate(go);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			Erase(go);
		}

		static void Erase(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
			foreach (Component component in go.components) {
				component.destroyed = true;
				Unregister(component);
			}
			foreach (Transform child in go.transform.children)
				Erase(child.gameObject);
		}

		static bool Runs(MonoBehaviour script)
		{
			return script.started && script.enabled && !script.destroyed && script.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// One frame of 0.02 s: Start for scripts that have not started, FixedUpdate, the physics
		/// step, the input events (as the event system delivers them), Update, then the destroys that
		/// are due and a pending resolution change.
		/// </summary>
		public static void Frame(Action inputEvents = null)
		{
			bool startedOne = true;
			while (startedOne) {
				startedOne = false;
				for (int i = 0; i < behaviours.Count; i++) {
					MonoBehaviour script = behaviours[i];
					if (!script.started && script.awoken && script.enabled && !script.destroyed && script.gameObject.activeInHierarchy) {
						script.started = true;
						startedOne = true;
						Send(script, "Start", null);
					}
				}
			}
			// FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
			// as many fixed steps as the elapsed time calls for, sometimes none and sometimes
			// several.
			foreach (MonoBehaviour script in behaviours.ToArray()) {
				if (Runs(script))
					Send(script, "FixedUpdate", null);
			}
			Physics2D.Step();
			if (inputEvents != null)
				Guard(inputEvents);
			foreach (MonoBehaviour script in behaviours.ToArray()) {
				if (Runs(script))
					Send(script, "Update", null);
			}
			time += Time.deltaTime;
			Predicate<KeyValuePair<Object, float>> isDue = d => d.Value <= time + 0.0001f;
			List<KeyValuePair<Object, float>> due = destroys.FindAll(isDue);
			destroys.RemoveAll(isDue);
			foreach (KeyValuePair<Object, float> d in due)
				DestroyNow(d.Key);
			Screen.Apply();
		}

		/// <summary>
		/// What Unity does as the application closes: OnApplicationQuit, then the saved prefs written.
		/// </summary>
		public static void Quit()
		{
			foreach (MonoBehaviour script in behaviours.ToArray()) {
				if (script.awoken && script.gameObject.activeInHierarchy)
					Send(script, "OnApplicationQuit", null);
			}
			// Unlike Unity, no OnDisable or OnDestroy follows OnApplicationQuit here, and the
			// scripts stay registered until Reset.
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Destroys the whole scene and forgets the engine's state, so the next scene starts afresh.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) {
				if (go.transform.parent == null)
					DestroyNow(go);
			}
			scene.Clear();
			behaviours.Clear();
			colliders.Clear();
			bodies.Clear();
			destroys.Clear();
			Errors.Clear();
			Physics2D.touching.Clear();
			Input.touches = new Touch[0];
			Input.heldKeys.Clear();
			PlayerPrefs.Unload();
			ChartboostSDK.Chartboost.Reset();
			IsLoaded = false;
			QuitRequested = false;
			time = 0;
		}

		internal static void Send(MonoBehaviour script, string message, object argument)
		{
			if (script == null)
				return;
			Type type = script.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				method = FindMessage(type, message, argument == null ? 0 : 1);
				messages[key] = method;
			}
			if (method == null)
				return;
			Guard(() => method.Invoke(script, argument == null ? null : new object[] { argument }));
		}

		/// <summary>
		/// The most derived declaration wins, public or not.
		/// </summary>
		static MethodInfo FindMessage(Type type, string message, int parameters)
		{
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (method.Name == message && method.GetParameters().Length == parameters)
						return method;
				}
			}
			return null;
		}

		static void Guard(Action action)
		{
			try {
				action();
			} catch (Exception e) {
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Errors.Add(inner);
				Debug.Log(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
		}
	}
}
