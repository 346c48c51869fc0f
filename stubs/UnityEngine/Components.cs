// Stand-in for the Unity engine's built-in components and assets (not rebuilt here): renderers,
// sprites, audio, Animator and Camera. Nothing is drawn or played: each keeps what it was told.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>Host only: the unscaled size of what is drawn, in world units (one unit one pixel).</summary>
		public Vector2 size = new Vector2 (1, 1);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[System.NonSerialized] public bool isPlaying;
		[System.NonSerialized] public float delay;

		public void Play () { PlayDelayed (0f); }
		public void PlayDelayed (float delay) { this.delay = delay; isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		/// <summary>The triggers set so far, in order.</summary>
		[System.NonSerialized] public List<string> triggers = new List<string> ();
		[System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetTrigger (string name) { triggers.Add (name); }
		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { return bools.TryGetValue (name, out bool value) && value; }
	}

	/// <summary>Orthographic, one unit one pixel; its position is the screen centre.</summary>
	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectOfType<Camera> (); } }

		Vector3 Offset { get { return new Vector3 (Screen.width / 2f, Screen.height / 2f) - transform.position; } }
		public Vector3 WorldToScreenPoint (Vector3 position) { return position + Offset; }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return position - Offset; }
	}
}
