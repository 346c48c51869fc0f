// Replacement for a screen-measuring helper that came with the project's engine assets (its source
// is not here): the box in screen pixels around an object's renderers, through Camera.main.
using UnityEngine;

public static class PreviewScreenUtil
{
	public static Rect getObjectBounds (GameObject gameObject)
	{
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer> ()) {
			Vector3 half = Vector3.Scale (renderer.transform.lossyScale, renderer.size) * 0.5f;
			Vector3 low = Camera.main.WorldToScreenPoint (renderer.transform.position - half);
			Vector3 high = Camera.main.WorldToScreenPoint (renderer.transform.position + half);
			minX = Mathf.Min (minX, Mathf.Min (low.x, high.x));
			maxX = Mathf.Max (maxX, Mathf.Max (low.x, high.x));
			minY = Mathf.Min (minY, Mathf.Min (low.y, high.y));
			maxY = Mathf.Max (maxY, Mathf.Max (low.y, high.y));
		}
		return minX > maxX ? new Rect () : new Rect (minX, minY, maxX - minX, maxY - minY);
	}
}
