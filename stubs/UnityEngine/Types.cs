// Stand-in for the Unity engine's value types and static helpers (not rebuilt here): vectors,
// colours, Rect, Mathf, Random, Time, Screen, Debug and the inspector attributes, with only the
// members that the game's scripts call, plus a few that the host sets (Random.InitState, Screen size).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }

		/// <summary>Reads RRGGBB or RRGGBBAA, with or without a leading '#'.</summary>
		public static bool TryParseHexString (string hex, out Color color)
		{
			color = white;
			hex = hex.TrimStart ('#');
			uint value;
			if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse (hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)) {
				return false;
			}
			if (hex.Length == 6) {
				value = (value << 8) | 0xFF;
			}
			color = new Color ((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
			return true;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static int Min (int a, int b) { return Math.Min (a, b); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static int Max (int a, int b) { return Math.Max (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		/// <summary>Seeds the generator, so a run can be repeated.</summary>
		public static void InitState (int seed) { random = new System.Random (seed); }
		/// <summary>An int from min to max - 1.</summary>
		public static int Range (int min, int max) { return max <= min ? min : random.Next (min, max); }
		public static float value { get { return (float)random.NextDouble (); } }
	}

	public static class Time
	{
		/// <summary>Fixed: every frame adds the same game time; nothing sleeps.</summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return (float)Engine.time; } }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	/// <summary>Logs go to standard error, so the screen on standard output stays readable.</summary>
	public static class Debug
	{
		public static void Log (object message) { Console.Error.WriteLine (message); }
		public static void LogError (object message) { Console.Error.WriteLine ("Error: " + message); }
	}

	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
