// Stand-in for the Unity engine's runtime (not rebuilt here): the one static world of live objects,
// the frame loop, Instantiate's cloning, deferred destroys and scene loading. The game's scripts
// never call this class; the host (example/ and tests/) does: Reset, Step, RunUntilIdle, Asset,
// scenes and resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> live = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>> ();
		/// <summary>Running animations (tweens) by what they drive; each step returns false once it has ended.</summary>
		public static readonly Dictionary<object, Func<float, bool>> animations = new Dictionary<object, Func<float, bool>> ();
		/// <summary>Scene builders by scene name, run by Application.LoadLevel and LoadLevelAdditive.</summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		/// <summary>Assets that Resources.Load finds by path (prefabs, the audio mixer).</summary>
		public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		internal static int assetDepth;
		internal static string levelToLoad;
		internal static int frame;
		internal static double time;
		/// <summary>What the engine does after the frame's end-of-frame coroutines (a screenshot capture).</summary>
		internal static Action frameEnd;

		/// <summary>Builds an asset (a prefab): objects made inside get no lifecycle and no Find returns them.</summary>
		public static T Asset<T> (Func<T> build)
		{
			assetDepth++;
			try {
				return build ();
			} finally {
				assetDepth--;
			}
		}

		/// <summary>Destroys every live object and sets the clock back to 0.</summary>
		public static void Reset ()
		{
			foreach (GameObject go in live.ToList ()) {
				DestroyNow (go);
			}
			pending.Clear ();
			coroutines.Clear ();
			destroys.Clear ();
			animations.Clear ();
			levelToLoad = null;
			frameEnd = null;
			frame = 0;
			time = 0;
		}

		/// <summary>True while anything still moves or waits: new objects, coroutines, tweens, timed destroys, a scene load.</summary>
		public static bool Busy { get { return pending.Any (c => c.gameObject.activeInHierarchy) || coroutines.Count > 0 || animations.Count > 0 || destroys.Count > 0 || levelToLoad != null; } }

		/// <summary>Runs frames until nothing moves or waits, at most maxSeconds of game time.</summary>
		public static void RunUntilIdle (float maxSeconds = 60f, Action afterFrame = null)
		{
			double end = time + maxSeconds;
			do {
				Step ();
				if (afterFrame != null) {
					afterFrame ();
				}
			} while (Busy && time < end);
		}

		/// <summary>One frame in the engine's order.</summary>
		public static void Step ()
		{
			frame++;
			time += Time.deltaTime;
			RunPending ();
			foreach (MonoBehaviour behaviour in Running ()) {
				Call (behaviour, "FixedUpdate");
			}
			foreach (MonoBehaviour behaviour in Running ()) {
				Call (behaviour, "Update");
			}
			foreach (var animation in animations.ToList ()) {
				if (!animation.Value (Time.deltaTime)) {
					animations.Remove (animation.Key);
				}
			}
			ResumeCoroutines (false);
			ResumeCoroutines (true);
			Action end = frameEnd;
			frameEnd = null;
			if (end != null) {
				end ();
			}
			foreach (var destroy in destroys.ToList ()) {
				if (destroy.Value <= time + 1e-6) {
					destroys.Remove (destroy);
					DestroyNow (destroy.Key);
				}
			}
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				foreach (GameObject go in live.Where (g => g.transform.parent == null && !g.keep).ToList ()) {
					DestroyNow (go);
				}
				Application.loadedLevelName = level;
				scenes [level] ();
			}
		}

		/// <summary>All Awakes of the waiting objects (and of what their Awakes make), then their Starts; again while Start makes more.</summary>
		static void RunPending ()
		{
			var starting = new List<MonoBehaviour> ();
			do {
				List<MonoBehaviour> batch;
				while ((batch = pending.Where (c => c.gameObject.activeInHierarchy).ToList ()).Count > 0) {
					var inBatch = new HashSet<Component> (batch);
					pending.RemoveAll (inBatch.Contains);
					foreach (MonoBehaviour behaviour in batch.Where (b => !b.destroyed)) {
						behaviour.awoken = true;
						Call (behaviour, "Awake");
					}
					starting.AddRange (batch);
				}
				foreach (MonoBehaviour behaviour in starting.Where (b => !b.destroyed).ToList ()) {
					behaviour.started = true;
					object result = Call (behaviour, "Start");
					if (result is System.Collections.IEnumerator) {
						behaviour.StartCoroutine ((System.Collections.IEnumerator)result);
					}
				}
				starting.Clear ();
			} while (pending.Any (c => c.gameObject.activeInHierarchy));
		}

		static List<MonoBehaviour> Running ()
		{
			return live.Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<MonoBehaviour> ()).Where (b => b.started && b.enabled).ToList ();
		}

		static void ResumeCoroutines (bool endOfFrame)
		{
			foreach (Coroutine coroutine in coroutines.ToList ()) {
				if (coroutines.Contains (coroutine) && coroutine.Ready (endOfFrame)) {
					coroutine.Resume ();
				}
			}
		}

		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo> ();

		/// <summary>A method of the type or its bases, whatever its access, as the engine finds Awake, Start and coroutines by name.</summary>
		internal static MethodInfo FindMethod (Type type, string name, int parameterCount)
		{
			var key = Tuple.Create (type, name, parameterCount);
			if (!methods.TryGetValue (key, out var method)) {
				for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == parameterCount);
				}
				methods [key] = method;
			}
			return method;
		}

		static object Call (MonoBehaviour behaviour, string name)
		{
			MethodInfo method = FindMethod (behaviour.GetType (), name, 0);
			if (method == null) {
				return null;
			}
			try {
				return method.Invoke (behaviour, null);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
		}

		internal static IEnumerable<Object> Find (Type type)
		{
			foreach (GameObject go in live.Where (g => g.activeInHierarchy).ToList ()) {
				if (type == typeof(GameObject)) {
					yield return go;
				}
				foreach (Component component in go.components.Where (type.IsInstanceOfType)) {
					yield return component;
				}
			}
		}

		/// <summary>Destroys at once: children first, OnDestroy on each awoken script, then the object is gone.</summary>
		internal static void DestroyNow (Object obj)
		{
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToList ()) {
					DestroyNow (child.gameObject);
				}
				foreach (Component c in go.components.ToList ()) {
					Kill (c);
				}
				live.Remove (go);
				go.transform.parent = null;
			} else if (component is Transform) {
				DestroyNow (component.gameObject);
				return;
			} else if (component != null) {
				Kill (component);
				component.gameObject.components.Remove (component);
			}
			obj.destroyed = true;
		}

		static void Kill (Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && behaviour.awoken) {
				Call (behaviour, "OnDestroy");
			}
			component.destroyed = true;
			pending.Remove (behaviour);
			coroutines.RemoveAll (c => c.owner == component);
		}

		/// <summary>Clones the whole hierarchy; references that point inside the original point inside the clone.</summary>
		internal static Object Clone (Object original)
		{
			GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			CloneTree (source, null, map).name = source.name + "(Clone)";
			foreach (var pair in map.Where (p => p.Key is Component)) {
				for (Type t = pair.Key.GetType (); t != typeof(Component); t = t.BaseType) {
					bool engineType = t.Namespace != null && t.Namespace.StartsWith ("UnityEngine");
					foreach (FieldInfo field in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!field.IsNotSerialized && (field.IsPublic || engineType || field.IsDefined (typeof(SerializeField)))) {
							field.SetValue (pair.Value, Remap (field.GetValue (pair.Key), map));
						}
					}
				}
			}
			return map [original];
		}

		static GameObject CloneTree (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.name);
			copy.SetActive (source.activeSelf);
			copy.transform.parent = parent;
			map [source] = copy;
			map [source.transform] = copy.transform;
			foreach (Component component in source.components.Skip (1)) {
				map [component] = copy.AddComponent (component.GetType ());
			}
			foreach (Transform child in source.transform.children) {
				CloneTree (child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals (obj, null)) {
				return map.TryGetValue (obj, out var mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array == null) {
				return value;
			}
			Array copy = (Array)array.Clone ();
			for (int i = 0; i < copy.Length; i++) {
				copy.SetValue (Remap (copy.GetValue (i), map), i);
			}
			return copy;
		}
	}
}
