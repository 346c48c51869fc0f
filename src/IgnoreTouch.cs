using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Button whose raycast filter always rejects hits, so pointer events pass through it.
/// </summary>
public class IgnoreTouch : Button , ICanvasRaycastFilter {

	public bool IsRaycastLocationValid (Vector2 sp, Camera eventCamera)
	{
		return false;
	}
}
