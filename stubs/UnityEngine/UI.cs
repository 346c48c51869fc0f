// Stand-in for Unity's UI, EventSystems, Audio and SceneManagement namespaces (not rebuilt here),
// with only the members that the game's scripts call. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color color;
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera);
	}

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		/// <summary>Asked for the vertices by the renderer, which is not rebuilt here.</summary>
		protected virtual void OnFillVBO (List<UIVertex> vbo)
		{
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Keeps the floats it was told.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();

		public bool SetFloat (string name, float value)
		{
			floats [name] = value;
			return true;
		}

		public bool GetFloat (string name, out float value) { return floats.TryGetValue (name, out value); }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scene registry (host only): Application.LoadLevel runs the builder registered under a name.</summary>
	public static class SceneRegistry
	{
		public static void Register (string name, System.Action build) { Engine.scenes [name] = build; }
	}
}
