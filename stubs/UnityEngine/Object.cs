// Stand-in for the Unity engine (not rebuilt here): Object, GameObject, Component, Transform and
// MonoBehaviour, with only the members that the game's scripts call, plus AddComponent for the host.
// The world they live in and the frame loop are in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b) { return IsNull (a) || IsNull (b) ? IsNull (a) && IsNull (b) : ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override string ToString () { return name; }

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone (original); }
		public static Object Instantiate (Object original) { return Engine.Clone (original); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone (original);
			((copy as GameObject) ?? ((Component)copy).gameObject).transform.position = position;
			return copy;
		}

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (obj) Engine.destroys.Add (new KeyValuePair<Object, double> (obj, Engine.time + t)); }
		public static void DestroyImmediate (Object obj) { Engine.DestroyNow (obj); }

		public static Object FindObjectOfType (Type type) { return Engine.Find (type).FirstOrDefault (); }
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof(T)); }
		public static T[] FindObjectsOfType<T> () where T : Object { return Engine.Find (typeof(T)).Cast<T> ().ToArray (); }

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = (target as GameObject) ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal readonly bool live;
		internal bool keep;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			live = Engine.assetDepth == 0;
			if (live) {
				Engine.live.Add (this);
			}
			AddComponent (typeof(Transform));
		}

		public Transform transform { get { return (Transform)components [0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public static GameObject Find (string name) { return Engine.live.FirstOrDefault (g => g.activeInHierarchy && g.name == name); }

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T[] GetComponentsInChildren<T> ()
		{
			if (!activeInHierarchy) {
				return new T[0];
			}
			return components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public void SetActive (bool value)
		{
			// Only the flag changes here, and deactivation drops the coroutines of owners that are
			// no longer active in the hierarchy, unlike Unity, which also calls OnDisable and
			// OnEnable on the object's scripts.
			activeSelf = value;
			if (!value) {
				Engine.coroutines.RemoveAll (c => !c.owner.gameObject.activeInHierarchy);
			}
		}

		/// <summary>Host only: the game's scripts never call this.</summary>
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type type)
		{
			Component component = (Component)Activator.CreateInstance (type, true);
			component.gameObject = this;
			components.Add (component);
			// Awake waits for the next Engine.Step in this stub, unlike Unity, which runs Awake
			// inside AddComponent when the object is active.
			if (live && component is MonoBehaviour) {
				Engine.pending.Add ((MonoBehaviour)component);
			}
			return component;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;

		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
	}

	public class Transform : Component
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent (value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public int GetSiblingIndex () { return parentTransform == null ? 0 : parentTransform.children.IndexOf (this); }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }

		/// <summary>World position: the parent's position plus its scale times the local position (no rotation).</summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale (parentTransform.lossyScale, localPosition); }
			set {
				if (parentTransform == null) {
					localPosition = value;
					return;
				}
				Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
				localPosition = new Vector3 (scale.x == 0 ? 0 : offset.x / scale.x, scale.y == 0 ? 0 : offset.y / scale.y, scale.z == 0 ? 0 : offset.z / scale.z);
			}
		}

		/// <summary>Keeps the world position, as the engine does.</summary>
		public void SetParent (Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add (this);
			}
			position = world;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it calls no OnEnable or OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine (this, routine);
			Engine.coroutines.Add (coroutine);
			coroutine.Resume ();
			return coroutine;
		}

		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		public Coroutine StartCoroutine (string methodName, object value)
		{
			var method = Engine.FindMethod (GetType (), methodName, value == null ? 0 : 1);
			return StartCoroutine ((IEnumerator)method.Invoke (this, value == null ? null : new[] { value }));
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A running coroutine: what it waits for, and whether it has ended.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		object waitingFor;
		double resumeAt;
		int yieldFrame;
		internal bool done;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Resume ()
		{
			if (!routine.MoveNext ()) {
				done = true;
				Engine.coroutines.Remove (this);
				return;
			}
			waitingFor = routine.Current;
			yieldFrame = Engine.frame;
			WaitForSeconds wait = waitingFor as WaitForSeconds;
			resumeAt = Engine.time + (wait == null ? 0 : wait.seconds);
		}

		internal bool Ready (bool endOfFrame)
		{
			if (waitingFor is WaitForEndOfFrame) {
				return endOfFrame;
			}
			if (endOfFrame) {
				return false;
			}
			Coroutine other = waitingFor as Coroutine;
			if (other != null) {
				return other.done;
			}
			return Engine.frame > yieldFrame && Engine.time >= resumeAt - 1e-6;
		}
	}
}
