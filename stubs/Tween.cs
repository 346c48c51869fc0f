// Replacement for the tween library's Transform extensions (not served by any registry): each
// moves a property linearly over a duration of game time, frame by frame; a new tween on the same
// transform and property replaces the running one.
using System;
using UnityEngine;

public static class TransformTweenExtensions
{
	public static void positionTo (this Transform transform, float duration, Vector3 end)
	{
		Tween (transform, "position", duration, end, () => transform.position, v => transform.position = v);
	}

	public static void localPositionTo (this Transform transform, float duration, Vector3 end)
	{
		Tween (transform, "localPosition", duration, end, () => transform.localPosition, v => transform.localPosition = v);
	}

	public static void scaleTo (this Transform transform, float duration, Vector3 end)
	{
		Tween (transform, "localScale", duration, end, () => transform.localScale, v => transform.localScale = v);
	}

	static void Tween (Transform transform, string property, float duration, Vector3 end, Func<Vector3> get, Action<Vector3> set)
	{
		Vector3 start = get ();
		float elapsed = 0f;
		Engine.animations [Tuple.Create (transform, property)] = deltaTime => {
			if (!transform) {
				return false;
			}
			elapsed += deltaTime;
			float done = duration <= 0f ? 1f : Mathf.Min (1f, elapsed / duration);
			set (start + (end - start) * done);
			return done < 1f;
		};
	}
}
