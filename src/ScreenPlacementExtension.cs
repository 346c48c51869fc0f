/*
 * Moves a Transform so it appears at one of nine screen anchors, offset by a pixel amount, while
 * keeping its depth from the camera. The GameObject and Transform overloads fill in a zero offset
 * and Camera.main when these are left out, and all of them forward to DoScreenPlacement. That
 * method turns the anchor plus offset into a screen pixel and maps it back to world space at the
 * target's depth.
 */
using UnityEngine;

public static class ScreenPlacementExtension
{
    /*
	 * 画面ピクセルに
	 * 上下左右四隅の置いて欲しい位置にターゲットを置き、
	 * そこから、どれだけ離すかを指定できる
	 * Extensionとして作成しているので
	 * Component.ScreenPlacement()で使用する
     */


    public static void ScreenPlacement(this GameObject target,ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main );
	}

	public static void ScreenPlacement(this GameObject target,ScreenPosition position, Camera renderingCamera )
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera );
	}

	public static void ScreenPlacement(this GameObject target,ScreenPosition position, Vector2 pixelsFromEdge )
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main );
	}

	public static void ScreenPlacement(this GameObject target,ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera )
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera );
	}
	
	public static void ScreenPlacement(this Transform target,ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main );
	}

	public static void ScreenPlacement(this Transform target,ScreenPosition position, Camera renderingCamera )
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera );
	}

	public static void ScreenPlacement(this Transform target,ScreenPosition position, Vector2 pixelsFromEdge )
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main );
	}

	public static void ScreenPlacement(this Transform target,ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera )
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera );
	}

	private static void DoScreenPlacement(this Transform target,ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 pos = Vector3.zero;

		// ScreenToWorldPoint takes z as a distance in front of the camera. With the camera at z
		// -10 and the target at z 0 this gives 10, so the target keeps its depth when the camera
		// faces along world z.
		float calcZ = - renderingCamera.transform.position.z + target.position.z; 

		// The x offset moves inward from the left edge, inward from the right edge, and rightward
		// from the middle. The y offset moves down from the top and middle rows and up from the
		// bottom row. For example, UpperRight with (10,20) on a 1080x1920 screen maps pixel
		// (1070,1900).
		switch(position)
		{
			case ScreenPosition.UpperLeft:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height-pixelsFromEdge.y, calcZ));
				break;

			case ScreenPosition.UpperMiddle:
				// Screen.width/2 is integer division, so a 1081-pixel width gives 540.
				pos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width/2+pixelsFromEdge.x, Screen.height-pixelsFromEdge.y , calcZ));
				break;

			case ScreenPosition.UpperRight:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width-pixelsFromEdge.x, Screen.height-pixelsFromEdge.y, calcZ));
				break;

			case ScreenPosition.Left:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, (Screen.height/2)-pixelsFromEdge.y, calcZ));
				break;

			case ScreenPosition.Middle:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2)+pixelsFromEdge.x, (Screen.height/2)-pixelsFromEdge.y, calcZ));
				break;

			case ScreenPosition.Right:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width-pixelsFromEdge.x, (Screen.height/2)-pixelsFromEdge.y, calcZ));
				break;

			case ScreenPosition.LowerLeft:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, calcZ));
				break;

			case ScreenPosition.LowerMiddle:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2)+pixelsFromEdge.x, pixelsFromEdge.y, calcZ));
				break;

			case ScreenPosition.LowerRight:
				pos = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width-pixelsFromEdge.x, pixelsFromEdge.y, calcZ));
				break;
		}

		// A position not handled by the switch leaves pos at zero and moves the target to the
		// world origin.
		target.transform.position = pos;
	}
}
