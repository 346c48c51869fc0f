/*
 * Picks a corner sprite from the array for that corner by color index. Top corners are shifted to
 * y = -7.5 and bottom corners to y = 7.5. Visibility is toggled through the renderer color.
 */
using UnityEngine;

public class PanelCorner : MonoBehaviour {
	public Sprite[] typeSpritesLT;
	public Sprite[] typeSpritesRT;
	public Sprite[] typeSpritesLB;
	public Sprite[] typeSpritesRB;
	
	public SpriteRenderer panelCornerSprite;

	public enum CornerId {
		LeftTop,
		RightTop,
		LeftBottom,
		RightBottom
	}

	/// <summary>
	/// color must be a valid index into the array for the chosen corner; a cornerId outside the
	/// four cases changes nothing.
	/// </summary>
	public void Layout(CornerId cornerId, int color) {
		switch (cornerId) {
		case CornerId.LeftTop:
			panelCornerSprite.sprite = typeSpritesLT[color];
			panelCornerSprite.transform.localPosition = new Vector3(0.0f, -7.5f);
			break;
		case CornerId.RightTop:
			panelCornerSprite.sprite = typeSpritesRT[color];
			panelCornerSprite.transform.localPosition = new Vector3(0.0f, -7.5f);
			break;
		case CornerId.LeftBottom:
			panelCornerSprite.sprite = typeSpritesLB[color];
			panelCornerSprite.transform.localPosition = new Vector3(0.0f, 7.5f);
			break;
		case CornerId.RightBottom:
			panelCornerSprite.sprite = typeSpritesRB[color];
			panelCornerSprite.transform.localPosition = new Vector3(0.0f, 7.5f);
			break;
		}
	}

	public bool visible {
		// Reads true only when alpha is exactly 1, which the white setter produces.
		get { return panelCornerSprite.color.a == 1.0f; }
		set { panelCornerSprite.color = value ? Color.white : Color.clear; }
	}
}
